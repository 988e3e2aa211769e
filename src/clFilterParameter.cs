/*
 * Carries a reference to a BaseObject together with an int Value and a bool Invert flag, and
 * persists them in four formats: a plain binary layout, a version-safe binary layout with
 * per-field keys and end offsets, a stream of 'O'/'P'/'E' items through
 * FileStringSaver/FileStringLoader, and a tagged text form through GStringWriter/GStringReader.
 * Every format stores the object reference in one of three shapes: absent, a static ID resolved
 * against the ClassCreator tables, or a hash key whose object body is written only at its first
 * occurrence per writer. Byte-array and file entry points write or skip a leading class-name
 * string; the stream-level methods expect it to be consumed already. The static constructor fills
 * the field-reader table that the version-safe reader dispatches through.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
	public class clFilterParameter : ISerializeBin
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so copies made with the copy constructor
		/// or Clone do not trigger it.
		/// </summary>
		public static Action<clFilterParameter> OnObjectCreated;

		/// <summary>
		/// Zero means no hash assigned yet; the HashID getter fills it on first read.
		/// </summary>
		private int hashID;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				// The copy constructor never sets hashID, so a clone gets its hash here on the
				// first read rather than at construction.
				if (this.hashID == 0) System.Threading.Interlocked.Exchange(ref this.hashID, ClassCreator.NewHash);
				return this.hashID;
			}
		}
		/// <summary>
		/// Set only by Deserialize when isStatic is true; a non-zero value is the key under which
		/// this instance is registered in ClassCreator.AllStaticObjects.
		/// </summary>
		public long clFilterParameter_ObjectID;
		public long Static_ObjectID
		{
			get
			{
				return this.clFilterParameter_ObjectID;
			}
		}

		public string EditorObjectName { get; set; }

		/// <summary>
		/// No copy, clear, serialize or load path in this class reads or writes this field.
		/// </summary>
		public clFilterParameter PrototypeObject = null;
		public BaseObject Object = null;
		public int Value = 0;
		public bool Invert = false;

		#region Constructors\Destructor	

		public clFilterParameter()
		{
			this.hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Empty virtual hooks; this class adds nothing to either list.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		} public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~clFilterParameter()
		{
		}

		#endregion		

		#region Clone

		/// <summary>
		/// Shares the same Object reference as the source, unlike the copy constructor, which
		/// copies non-static objects; hashID is not copied, and a null source leaves this instance
		/// unchanged.
		/// </summary>
		public void CopyFrom(clFilterParameter obj)
		{
			if (obj == null) return;	
			this.Object = obj.Object;
			this.Value = obj.Value;
			this.Invert = obj.Invert;
		}

		/// <summary>
		/// Keeps the shared reference when the object's static ID is registered in
		/// ClassCreator.StaticObjects and otherwise builds a separate copy through the BaseObject
		/// copy constructor, so edits to a clone's non-static object do not reach the source.
		/// </summary>
		public clFilterParameter(clFilterParameter obj)
		{
			if (obj == null) return;
			if(obj.Object != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Object.Static_ObjectID))
				{
					this.Object = obj.Object;
				} else
				{
					this.Object = new BaseObject(obj.Object);
				}
			} else this.Object = null;
			this.Value = obj.Value;
			this.Invert = obj.Invert;
		}

		/// <summary>
		/// Clears the referenced BaseObject in place rather than dropping the reference, so every
		/// holder of that same instance sees the change; Object must be non-null here.
		/// </summary>
		public void Clear()
		{
			Object.Clear();
			Value = 0;
			Invert = false;
		}

		public clFilterParameter Clone()
		{
		    return new clFilterParameter(this);
		}

		#endregion				

		#region Файлы

		#region Бинарное сохранение\загрузка c типом(для версионной совместимости)
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// The returned bytes start with the class-name string, which DeserializeBin(byte[]) and
		/// DeserializeObject(byte[]) skip.
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Layout: class-name string, object tag, Value as int32, Invert as bool. The tag is -1 for
		/// no object, -2 followed by an int64 static ID, or otherwise the object's HashID.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clFilterParameter");

			if (this.Object == null) bw.Write(-1);
			else
			if (this.Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Object.Static_ObjectID);
			}
			else
			{
					int key100 = this.Object.HashID;
					bw.Write(key100);
					// The writer's saved-object set makes a second reference to the same
					// BaseObject emit only its key, so the reader must resolve it from its own
					// read-object table.
					if (!bw.ContainSavedObject(key100))
					{
						bw.AddToSaveObject(key100);
						this.Object.SerializeBin(bw);
					}
			}

			bw.Write(Value);

			bw.Write(Invert);
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}


		/// <summary>
		/// Each field is written as two lookup keys, an int placeholder, then the payload; the
		/// placeholder is later overwritten with the position just past the payload so a reader can
		/// jump over a field it does not know.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clFilterParameter");
			bw.Write(3); // Кол-во полей
			
			
			// The first key comes from a numeric pair and the second from the field name and type;
			// the reader tries the first, then the second.
			bw.Write(Utils.GetHash(6626262888275993288L, 3279256004817334119L));
			bw.Write(Utils.GetHash("Object", "BaseObject"));
			int savePos000 = bw.Position;
			bw.Write(savePos000);
			if (this.Object == null) bw.Write(-1);
			else
			if (this.Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Object.Static_ObjectID);
			}
			else
			{
					int key001 = this.Object.HashID;
					bw.Write(key001);
					if (!bw.ContainSavedObject(key001))
					{
						bw.AddToSaveObject(key001);
						this.Object.SerializeBinVersionSafe(bw);
					}
			}

			// Seek back to the reserved slot, store the end position, then return to the end so
			// the next field appends after this one.
			int savePos002 = bw.Position;
			bw.Position = savePos000;
			bw.Write(savePos002);
			bw.Position = savePos002;
			
			bw.Write(Utils.GetHash(6914493338230678852L, 1L));
			bw.Write(Utils.GetHash("Value", "int"));
			int savePos003 = bw.Position;
			bw.Write(savePos003);
			bw.Write(Value);
			int savePos004 = bw.Position;
			bw.Position = savePos003;
			bw.Write(savePos004);
			bw.Position = savePos004;
			
			bw.Write(Utils.GetHash(861655456509814412L, 3L));
			bw.Write(Utils.GetHash("Invert", "bool"));
			int savePos005 = bw.Position;
			bw.Write(savePos005);
			bw.Write(Invert);
			int savePos006 = bw.Position;
			bw.Position = savePos005;
			bw.Write(savePos006);
			bw.Position = savePos006;
		}



		public void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Skips the class-name string that SerializeBin(byte[]) wrote before reading the fields.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
	
		public void DeserializeBinZip(byte[] data)
		{
			byte[] data2 = Utils.DecompressData(data);

			using (GBufferReader br = new GBufferReader(data2, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads in exactly the order SerializeBin(GBufferWriter) writes, minus the class name,
		/// which the caller must already have consumed.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int objHash0 = 0;
			objHash0 = br.ReadInt32();
			if (objHash0 == -1) this.Object = null;
			else
			if (objHash0 == -2)
			{
				long staticID0 = br.ReadInt64();
				// A static ID that is zero or not registered leaves Object null.
				if (staticID0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID0)) this.Object = (BaseObject)ClassCreator.StaticObjects[staticID0];
				else this.Object = null;

			}
			else
			if (br.ContainReadObject(objHash0)) this.Object = (BaseObject)br.GetReadObject(objHash0);
			else
			{
				// The class name read from the stream picks the type to create; the instance is
				// registered under its key before its fields are read, so a later reference to the
				// same key resolves to it.
				this.Object = ClassCreator.Create(br.ReadString()) as BaseObject;
				if (this.Object != null)
				{
					br.AddToReadObject(objHash0, this.Object);
					this.Object.DeserializeBin(br);
				}
			}

			Value = br.ReadInt32();

			Invert = br.ReadBool();
		}

		/// <summary>
		/// Skips the class-name header and returns a new instance filled by DeserializeBin.
		/// </summary>
		public static clFilterParameter DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static clFilterParameter DeserializeObject(GBufferReader br)
		{
			clFilterParameter obj = new clFilterParameter();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads a field count and that many fields. Any exception stops the loop, is logged
		/// through Error.AddError and yields false, while fields read before the failure keep their
		/// new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{	
			bool res = true;
			
			try
			{
				int count001 = br.ReadInt32();
				for (int i = 0; i < count001; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message, "");
			}
            return res;
		}

		private delegate void DReadclFilterParameterField(LogicEngine.GBufferReader br, LogicEngine.clFilterParameter obj);
		/// <summary>
		/// Maps each lookup key to the reader for one field; filled once by the static constructor.
		/// </summary>
		private static Dictionary<string, DReadclFilterParameterField> ReadField = new Dictionary<string, DReadclFilterParameterField>();

		/// <summary>
		/// Each reader is registered under both keys that SerializeBinVersionSafe writes for its
		/// field, so a field is found by either one.
		/// </summary>
		static clFilterParameter()
		{
			DReadclFilterParameterField readObject = (br, obj) => 
			{
				int objHash000 = 0;
				objHash000 = br.ReadInt32();
				if (objHash000 == -1) obj.Object = null;
				else
				if (objHash000 == -2)
				{
					long staticID000 = br.ReadInt64();
					if (staticID000 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID000)) obj.Object = (BaseObject)ClassCreator.StaticObjects[staticID000];
					else obj.Object = null;

				}
				else
				if (br.ContainReadObject(objHash000)) obj.Object = (BaseObject)br.GetReadObject(objHash000);
				else
				{
					obj.Object = ClassCreator.Create(br.ReadString()) as BaseObject;
					if (obj.Object != null)
					{
						br.AddToReadObject(objHash000, obj.Object);
						obj.Object.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash(6626262888275993288L, 3279256004817334119L)] = readObject;
			ReadField[Utils.GetHash("Object", "BaseObject")] = readObject;

			DReadclFilterParameterField readValue = (br, obj) => 
			{
				obj.Value = br.ReadInt32();
			};
			ReadField[Utils.GetHash(6914493338230678852L, 1L)] = readValue;
			ReadField[Utils.GetHash("Value", "int")] = readValue;

			DReadclFilterParameterField readInvert = (br, obj) => 
			{
				obj.Invert = br.ReadBool();
			};
			ReadField[Utils.GetHash(861655456509814412L, 3L)] = readInvert;
			ReadField[Utils.GetHash("Invert", "bool")] = readInvert;
		}

		/// <summary>
		/// Reads the two keys and the stored end offset, then tries the first key, then the second.
		/// When neither is registered, the reader jumps to the end offset so the next field still
		/// lines up; each failed lookup is logged.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashStr = br.ReadString();
			string hashName = br.ReadString();
			int idxField = br.ReadInt32();			

			if (ReadField.ContainsKey(hashStr)) ReadField[hashStr](br, this);
			else 
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clFilterParameter." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);	
				else 
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clFilterParameter." + hashName + " not found. Goto next field.", "");
					br.Position = idxField;
				}
			} 
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Skips the class-name header that SerializeBinVersionSafe(byte[]) wrote, then reads the
		/// counted fields.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
	
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data2 = Utils.DecompressData(data);

			using (GBufferReader br = new GBufferReader(data2, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clFilterParameter DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static clFilterParameter DeserializeObjectVersionSafe(GBufferReader br)
		{
			clFilterParameter obj = new clFilterParameter();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		#endregion

        #region ProgressCalc

        //Вычисление максимального размера массива байт для сохранения, при сериализации класса
        //объекты повторяющиеся не учитываются повторно
        public void CalcMaxSize(ProgressCalc pc)
        {
            // Counts items, not bytes, to match what Save emits: MaxValue++ for the open item,
            // IncMax(1) for each property item, and MaxValue++ for the end item. Example: Object
            // null, Value 5, Invert false gives MaxValue++, IncMax(1), MaxValue++.
            pc.MaxValue++;// идентификатор класса    
            if (Object != null)
            {

                if (Object.BaseObject_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // pc.ObjSet ensures a repeated object is counted once in full and afterwards
                    // as a single reference item, matching fs.ObjSet in Save.
                    if (!pc.ObjSet.Contains(Object.GetHashCode()))
                    {
                        pc.ObjSet.Add(Object.GetHashCode());
                        Object.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            if (Value != 0)
                pc.IncMax(1);
            if (Invert)
                pc.IncMax(1);
            pc.MaxValue++;
        }
        #endregion

        #region Сохранение\Загрузка в файл, через поток реализованный на строках

        //Сохранение из строк
        public void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before writing so the saver can report progress against it.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The root item carries class metadata because objID is non-empty; the hash text
                // is GetHashCode, which is HashID, cast to uint.
                this.Save(fs, "clFilterParameter", "2FF536F2970B6068", ((uint)this.GetHashCode()).ToString());
                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }

        //Сохранение из строк
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Same item stream as Save, but the FileStringSaver is built with the file name and
            // writes the file itself.
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clFilterParameter", "2FF536F2970B6068", ((uint)this.GetHashCode()).ToString());
            }
        }

		/// <summary>
		/// Emits an 'O' open item, 'P' items for properties, and an 'E' end item. Value is omitted
		/// when zero and Invert when false, so loading such a stream leaves those fields at
		/// whatever they held before.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID produces an open item without class or field metadata.
			if(objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2FF536F2970B6068", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Object != null)
			{

					if (Object.BaseObject_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "Object", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "5BF536FD4C0B62C8", StaticID = Object.BaseObject_ObjectID.ToString() });
					}
					else
					{
						// The first occurrence writes the full nested object with its hash; later
						// occurrences write only a 'P' item with the hash, which Load resolves
						// through sr.Objects.
						if (!fs.ObjSet.Contains(Object.GetHashCode()))
						{
							fs.ObjSet.Add(Object.GetHashCode());
							Object.Save(fs, "Object", "5BF536FD4C0B62C8", ((uint)Object.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Object", Hash = ((uint)Object.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "5BF536FD4C0B62C8" });
					}
			}
			if(Value != 0)
			fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "5FF5370E7B0B6544", Value = Value.ToString() });
			if(Invert)
			fs.Write(new FSItem('P') { Name = "Invert", FieldType = "Bool", FieldID = "0BF537128C0B668C", Value = Invert.ToString() });
			// The end item's FieldID is what the loader's skip loops and the caller's nested Load
			// watch for.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				using (var fs = new FileStringLoader(data, prg))
				{
					this.Load(fs);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}

		/// <summary>
		/// Consumes items until this object's 'E' item or end of file, dispatching on FieldID. An
		/// item with an unrecognised FieldID is read and ignored, and a nested object's items are
		/// consumed by its own Load.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var fsitem = sr.Read();
				if (fsitem.Mode == 'E')
					return;

				switch (fsitem.FieldID)
				{
				case "5BF536FD4C0B62C8":
					{
						var item = fsitem;
						// When the field ID matches but the type or class does not, the branch
						// below skips items up to the end item for this field ID.
						if (fsitem.FieldType == "Class" && fsitem.ClassID == "2D8241F64EB42F67")
						{
							if (item.Mode == 'E' && item.FieldID == "5BF536FD4C0B62C8")
							{
								//конец объекта
							}
							else
							{
								long StaticID = 0;
								uint key = 0;
								BaseObject obj = null;
								// A static ID that fails to parse leaves StaticID at 0, which
								// falls through to hash lookup.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out StaticID);
								if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
								{
									obj = (BaseObject)ClassCreator.StaticObjects[StaticID];
								}
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out key);
									if (key != 0 && sr.Exists(key))
										obj = (BaseObject)sr.Objects[key];
									else
									{
										// A 'P' item whose hash is unknown has no body, so obj
										// stays null. An 'O' item starts a nested object, which is
										// registered under its key before loading so later
										// references find it.
										if (item.Mode != 'P')
										{
											obj = new BaseObject();
											if (key != 0)
												sr.Objects[key] = obj;
											obj.Load(sr);
										}
									}
								}
								// Assigned even when obj is null, so an unresolved reference
								// clears any earlier Object.
								this.Object = obj;
							}
						}
						else
						{
							// This amounts to skipping unless the current item is already the end
							// item for this field ID.
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5BF536FD4C0B62C8"))
							{
								do
								{
									item = sr.Read();
								} while ((item.Mode != 'E' || item.FieldID != "5BF536FD4C0B62C8") && !sr.EndFile);
							}
						}
					}
					break;
				case "5FF5370E7B0B6544":
					{
						var item = fsitem;
						if (fsitem.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "5FF5370E7B0B6544")
							{
								//конец объекта
							}
							else
							{
								// Only present when Value was non-zero at save time.
								Value = item.AsInt();
							}
						}
						else
						{
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5FF5370E7B0B6544"))
							{
								do
								{
									item = sr.Read();
								} while ((item.Mode != 'E' || item.FieldID != "5FF5370E7B0B6544") && !sr.EndFile);
							}
						}
					}
					break;
				case "0BF537128C0B668C":
					{
						var item = fsitem;
						if (fsitem.FieldType == "Bool")
						{
							if (item.Mode == 'E' && item.FieldID == "0BF537128C0B668C")
							{
								//конец объекта
							}
							else
							{
								Invert = item.AsBool();
							}
						}
						else
						{
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0BF537128C0B668C"))
							{
								do
								{
									item = sr.Read();
								} while ((item.Mode != 'E' || item.FieldID != "0BF537128C0B668C") && !sr.EndFile);
							}
						}
					}
					break;
				}
			}
		}
		#endregion

        #region DataXmlSerializer

		/// <summary>
		/// Parses the text, takes the "clFilterParameter" child and applies it only if it has
		/// fields; the root is freed in the finally block whether or not the overlay succeeds.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var dataobj = sr.RootObject.ReadObject("clFilterParameter");
					try
					{
						if (dataobj != null && dataobj.Fields != null && dataobj.Fields.Count > 0)
						{
							this.LoadMod(dataobj);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Overlays only the entries present. For "Object", a "ValueID" resolves through
		/// AllStaticObjects, and an unknown ID leaves Object unchanged; without "ValueID" the child
		/// is applied to the current Object, which must then be non-null.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int omanager_hash0 = 0;
			long omanager_id0 = 0;
			ReadItem omanager_obj0 = null;
			if (sr.Exists("Object"))
			{
				omanager_obj0 = sr.ReadObject("Object");
				if (omanager_obj0 != null)
				{
					if (omanager_obj0.Exists("ValueID"))
					{
						omanager_id0 = omanager_obj0.ReadInt64("ValueID");
						if (omanager_id0 != 0 && ClassCreator.AllStaticObjects.ContainsKey(omanager_id0)) this.Object = (BaseObject)ClassCreator.AllStaticObjects[omanager_id0];
					}
					else
					{
						this.Object.LoadMod(omanager_obj0);
					}
				}
			}

			if (sr.Exists("Value"))
			{
				Value = sr.ReadInt32("Value");
			}

			if (sr.Exists("Invert"))
			{
				Invert = sr.ReadBoolean("Invert");
			}
		}

		/// <summary>
		/// Same parse and free wrapper as LoadMod(string), but it applies InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var dataobj = sr.RootObject.ReadObject("clFilterParameter");
					try
					{
						if (dataobj != null && dataobj.Fields != null && dataobj.Fields.Count > 0)
						{
							this.InitMod(dataobj);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only rebinds the Object reference through a "ValueID" found in AllStaticObjects; Value
		/// and Invert are never touched here.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int omanager_hash0 = 0;
			long omanager_id0 = 0;
			ReadItem omanager_obj0 = null;

			if (sr.Exists("Object"))
			{
				omanager_obj0 = sr.ReadObject("Object");
				if (omanager_obj0 != null)
				{
					if (omanager_obj0.Exists("ValueID"))
					{
						omanager_id0 = omanager_obj0.ReadInt64("ValueID");
						if (omanager_id0 != 0 && ClassCreator.AllStaticObjects.ContainsKey(omanager_id0)) this.Object = (BaseObject)ClassCreator.AllStaticObjects[omanager_id0];
					}
				}
			}

		}	
			
		/// <summary>
		/// An empty tag name falls back to "clFilterParameter"; the writer is disposed after its
		/// text is taken.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clFilterParameter";
			using (GStringWriter sw = new GStringWriter()) { this.Serialize(sw, tag_name); return sw.ToString(); }
		}
	
		/// <summary>
		/// Writes the ClassID field that Deserialize checks, then the object either as
		/// "Object.ObjectID" or as "Object.Hash" plus the nested object at its first occurrence;
		/// Value and Invert are always written.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clFilterParameter";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3455728704620814440);
			if (Object != null) 
			{
				if (Object.BaseObject_ObjectID != 0)
				{
					sw.WriteField("Object.ObjectID", Object.BaseObject_ObjectID);
				} 
				else
				{        
					sw.WriteField("Object.Hash", Object.GetHashCode());
					// The hash is added to sw.ObjSet only after the nested object has been
					// written.
					if (!sw.ObjSet.Contains(Object.GetHashCode()))
					{      
						Object.Serialize(sw, "Object");
						sw.ObjSet.Add(Object.GetHashCode());
					}
				}
			}

			sw.WriteField("Value", Value);

			sw.WriteField("Invert", Invert, false);

			sw.WriteEndObject(tag_name);
		}
	
		/// <summary>
		/// Returns null when there is no root or the tagged child is missing or has no fields. A
		/// ClassID mismatch still returns a new instance, left with default field values.
		/// </summary>
		public static clFilterParameter Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name == "") tag_name = "clFilterParameter";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var dataobj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (dataobj != null && dataobj.Fields != null && dataobj.Fields.Count > 0)
						{
							clFilterParameter res_obj = new clFilterParameter();
							long classId = dataobj.ReadInt64("ClassID");
							if (classId == 3455728704620814440) res_obj.Deserialize(dataobj, isStatic);						
							return res_obj;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Object is reset to null first, so input without any object entry yields null. With
		/// isStatic, a "StaticObjectID" registers this instance in AllStaticObjects unless that ID
		/// is already taken. A static ID resolves through StaticObjects; otherwise the hash is
		/// looked up in the reader's object table, or a new BaseObject is built from the "Object"
		/// child and stored under a non-zero hash.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic=false)
		{
			this.Object = null;
			if (sr != null)
			{
			int omanager_hash0 = 0;
			long omanager_id0 = 0;
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					this.clFilterParameter_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.clFilterParameter_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clFilterParameter_ObjectID)) ClassCreator.AllStaticObjects[this.clFilterParameter_ObjectID] = this;
				}

				if (sr.Exists("Object.ObjectID"))
				{
					omanager_id0 = sr.ReadInt64("Object.ObjectID");
					if (omanager_id0 != 0 && ClassCreator.StaticObjects.ContainsKey(omanager_id0)) this.Object = (BaseObject)ClassCreator.StaticObjects[omanager_id0];
				}
				else 
				if(sr.Exists("Object") || sr.Exists("Object.Hash"))
				{
					omanager_hash0 = sr.ReadInt32("Object.Hash");
					if (omanager_hash0 != 0 && (sr.StringReader.Exists(omanager_hash0)))
					{
						this.Object = (BaseObject)sr.StringReader.Objects[omanager_hash0];
					}
					else
					{
						this.Object = new BaseObject();
						ReadItem obj = sr.ReadObject("Object");
						this.Object.Deserialize(obj, isStatic);
						if (omanager_hash0 != 0) sr.StringReader.Objects[omanager_hash0] = this.Object;
					}
				}

				// Read unconditionally, unlike LoadMod, which touches only the entries that exist.
				Value = sr.ReadInt32("Value");

				Invert = sr.ReadBoolean("Invert");
			}
		}
		#endregion
		#endregion
	}
}
