/*
 * Holds a food report linking a clCharacter, a clItem and an Int32 Time, and moves it through four
 * persistence formats. These are a positional binary stream, a tagged binary stream whose fields
 * can be skipped or matched by either of two keys, a record format written by FileStringSaver and
 * read by FileStringLoader, and a text tree read through GStringReader. Each format stores a
 * nested object either as a static ID, resolved against ClassCreator's static tables, or as an
 * instance hash that is written in full only the first time. This lets shared and cyclic
 * references come back as one instance. Each writer and its reader must stay in step field by
 * field.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
namespace LogicEngine
{
	/// <summary>
	/// Hash identity is per instance: GetHashCode returns HashID, not a value derived from
	/// Character, Food or Time. So two reports with equal fields hash differently, and the
	/// hash-keyed tables in the serializers tell instances apart.
	/// </summary>
	public class clFoodReport : ISerializeBin
	{
		/// <summary>
		/// Raised by the parameterless constructor only, and so also by DeserializeObject,
		/// DeserializeObjectVersionSafe and Deserialize. The copy constructor and Clone never raise
		/// it.
		/// </summary>
		public static Action<clFoodReport> OnObjectCreated = null;
		public string EditorObjectName { get; set; }
		/// <summary>
		/// A nonzero value marks this report as a static object. Deserialize sets it from
		/// StaticObjectID when isStatic is true, and Static_ObjectID exposes it so that a holder
		/// can write the ID instead of the object, as this class does for Character and Food.
		/// </summary>
		public long clFoodReport_ObjectID = 0;
		public long Static_ObjectID
		{
			get 
			{
				return clFoodReport_ObjectID;
			}
		}
		public clFoodReport PrototypeObject = null;
		public clCharacter Character = null;
		public clItem Food = null;
		public Int32 Time = 0;
	
		/// <summary>
		/// Zero means not yet assigned. The parameterless constructor fills it at once, but the
		/// copy constructor does not, so a clone receives its value lazily on the first HashID
		/// read; Interlocked.Exchange makes that store atomic.
		/// </summary>
		private int hashID = 0;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				if (hashID == 0) Interlocked.Exchange(ref hashID, LogicEngine.ClassCreator.NewHash);
				return hashID;
			}
		}
	
		/// <summary>
		/// Maps a field key to the reader for that field in the tagged stream. Each reader is
		/// stored under two keys, one built from a pair of numbers and one from the field and type
		/// names, so DeserializeFieldVersionSafe can fall back from the first key to the second.
		/// </summary>
		private static Dictionary<string, DReadclFoodReportField> ReadField;
		private delegate void DReadclFoodReportField(GBufferReader br, clFoodReport obj);
		static clFoodReport()
		{
			ReadField = new Dictionary<string, DReadclFoodReportField>();
			DReadclFoodReportField func;

			// Reads a reference in the shape SerializeBinVersionSafe writes it. -1 is null, and -2
			// is followed by a static ID. A hash already seen in this stream returns the earlier
			// instance, and any other hash is followed by a type name that ClassCreator.Create
			// turns into a new object.
			ReadField[Utils.GetHash(7741183106598222927L, 8503402090408999174L)] = func = (GBufferReader br, clFoodReport obj) =>
			{
				int hashCode = 0;

				hashCode = br.ReadInt32();
				if (hashCode == -1) obj.Character = null;
				else if (hashCode == -2)
				{
					long static_id = br.ReadInt64();
					// A zero ID, or one not in ClassCreator.StaticObjects, gives null rather than
					// an error.
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Character = (clCharacter)ClassCreator.StaticObjects[static_id];
					else obj.Character = null;
				}
				else if (br.ContainReadObject(hashCode)) obj.Character = (clCharacter)br.GetReadObject(hashCode);
				else
				{
					obj.Character = ClassCreator.Create(br.ReadString()) as clCharacter;
					if(obj.Character!=null)
					{
						// The new object is registered under its hash before its own fields are
						// read, so a reference back to it from inside that data resolves to this
						// same instance instead of building another.
						br.AddToReadObject(hashCode, obj.Character);
						obj.Character.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Character", "clCharacter")] = func;
			ReadField[Utils.GetHash(5867685760983547419L, 6521831278073530071L)] = func = (GBufferReader br, clFoodReport obj) =>
			{
				int hashCode = 0;

				hashCode = br.ReadInt32();
				if (hashCode == -1) obj.Food = null;
				else if (hashCode == -2)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Food = (clItem)ClassCreator.StaticObjects[static_id];
					else obj.Food = null;
				}
				else if (br.ContainReadObject(hashCode)) obj.Food = (clItem)br.GetReadObject(hashCode);
				else
				{
					obj.Food = ClassCreator.Create(br.ReadString()) as clItem;
					if(obj.Food!=null)
					{
						br.AddToReadObject(hashCode, obj.Food);
						obj.Food.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Food", "clItem")] = func;
			// Time is a plain Int32 with no reference marker.
			ReadField[Utils.GetHash(967769424134848487L, 1L)] = func = (GBufferReader br, clFoodReport obj) =>
			{

				obj.Time = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Time", "int")] = func;
		}
	
		public clFoodReport()
		{
			// The hash is set before OnObjectCreated runs, so handlers already see a usable
			// HashID.
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
	
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}
	
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
	
	
		~clFoodReport()
		{
		}
		/// <summary>
		/// Shallow copy: afterwards both reports share the same Character and Food instances.
		/// </summary>
		public void CopyFrom(clFoodReport obj)
		{
			if (obj == null) return;
			this.Character = obj.Character;
			this.Food = obj.Food;
			this.Time = obj.Time;
		}
		/// <summary>
		/// A nested object whose Static_ObjectID is a key in ClassCreator.StaticObjects is shared;
		/// any other is duplicated through its own copy constructor. A null source leaves every
		/// field at its default, Time 0 and hash unassigned.
		/// </summary>
		public clFoodReport(clFoodReport obj)
		{
			if (obj == null) return;
			if (obj.Character != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
				{
					this.Character = obj.Character;
				}
				else
				{
					this.Character = new clCharacter(obj.Character);
				}
			}
			else
				this.Character = null;
			if (obj.Food != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Food.Static_ObjectID))
				{
					this.Food = obj.Food;
				}
				else
				{
					this.Food = new clItem(obj.Food);
				}
			}
			else
				this.Food = null;
			this.Time = obj.Time;
		}
		/// <summary>
		/// Expects Character and Food to be set. It clears the nested instances themselves rather
		/// than dropping the references, so any other holder of the same instances sees them
		/// cleared.
		/// </summary>
		public void Clear()
		{
			Character.Clear();
			Food.Clear();
			Time = 0;
		}
		public clFoodReport Clone()
		{
			return new clFoodReport(this);
		}
	
		#region Serialize BIN
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
	
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
	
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
		/// Positional layout with no field keys: Character, Food, Time. A reference is written as
		/// -1 for null, as -2 plus the ID when Static_ObjectID is nonzero, or as the instance hash.
		/// The hash is followed by the full object only the first time it appears in this writer.
		/// For example, if two reports sharing one Character are written to the same writer, the
		/// second writes only that hash.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
	        // The top-level readers in this class read and discard this name. For nested objects,
	        // the equivalent name is passed to ClassCreator.Create.
	        bw.Write("clFoodReport");
			if (this.Character == null) bw.Write(-1);
			else if (this.Character.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Character.Static_ObjectID);
			}
			else
			{
				int hashCode = this.Character.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					// Recorded before the nested write, so a path back to this object from inside
					// it writes only the hash instead of recursing.
					bw.AddToSaveObject(hashCode);
					this.Character.SerializeBin(bw);
				}
			}
			if (this.Food == null) bw.Write(-1);
			else if (this.Food.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Food.Static_ObjectID);
			}
			else
			{
				int hashCode = this.Food.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					this.Food.SerializeBin(bw);
				}
			}
			bw.Write(Time);

		}
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
	
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
		/// Tagged layout: the type name and a field count, then for each field a numeric key, a
		/// name-and-type key, an Int32 end offset and the data. The offset is known only after the
		/// data is written, so a placeholder at size_pos is patched afterwards. For example, if the
		/// placeholder sits at 40 and the data ends at 52, the writer seeks to 40, writes 52, then
		/// returns to 52.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
	        bw.Write("clFoodReport");
			// Must equal the number of field blocks below, because DeserializeBinVersionSafe reads
			// exactly this many.
			bw.Write(3);
			bw.Write(Utils.GetHash(7741183106598222927L, 8503402090408999174L));
			bw.Write(Utils.GetHash("Character", "clCharacter"));
			int size_pos = bw.Position;
			bw.Write(size_pos);
			int data_pos;
			if (this.Character == null) bw.Write(-1);
			else if (this.Character.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Character.Static_ObjectID);
			}
			else
			{
				int hashCode = this.Character.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					// Nested objects are written in their tagged form too, matching the ReadField
					// readers, which call DeserializeBinVersionSafe on them.
					this.Character.SerializeBinVersionSafe(bw);
				}
			}
			data_pos = bw.Position;
			bw.Position = size_pos;
			bw.Write(data_pos);
			// Without returning to data_pos, the next field's key would be written over the field
			// data just stored.
			bw.Position = data_pos;

			bw.Write(Utils.GetHash(5867685760983547419L, 6521831278073530071L));
			bw.Write(Utils.GetHash("Food", "clItem"));
			size_pos = bw.Position;
			bw.Write(size_pos);
			if (this.Food == null) bw.Write(-1);
			else if (this.Food.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Food.Static_ObjectID);
			}
			else
			{
				int hashCode = this.Food.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					this.Food.SerializeBinVersionSafe(bw);
				}
			}
			data_pos = bw.Position;
			bw.Position = size_pos;
			bw.Write(data_pos);
			bw.Position = data_pos;

			bw.Write(Utils.GetHash(967769424134848487L, 1L));
			bw.Write(Utils.GetHash("Time", "int"));
			size_pos = bw.Position;
			bw.Write(size_pos);
			bw.Write(Time);
			data_pos = bw.Position;
			bw.Position = size_pos;
			bw.Write(data_pos);
			bw.Position = data_pos;

		}
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and the current field values are kept; the other file
			// readers below behave the same way.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
	
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
	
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
			byte[] newData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(newData, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
	
		/// <summary>
		/// Mirrors SerializeBin field for field, and nested objects are read with their positional
		/// DeserializeBin. Data from SerializeBinVersionSafe cannot be read here.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int hashCode = 0;

			hashCode = br.ReadInt32();
			if (hashCode == -1) this.Character = null;
			else if (hashCode == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) this.Character = (clCharacter)ClassCreator.StaticObjects[static_id];
				else this.Character = null;
			}
			else if (br.ContainReadObject(hashCode)) this.Character = (clCharacter)br.GetReadObject(hashCode);
			else
			{
				this.Character = ClassCreator.Create(br.ReadString()) as clCharacter;
				if(this.Character!=null)
				{
					// Registered before its fields are read, as in the ReadField readers, so
					// cycles resolve to this instance.
					br.AddToReadObject(hashCode, this.Character);
					this.Character.DeserializeBin(br);
				}
			}
			hashCode = br.ReadInt32();
			if (hashCode == -1) this.Food = null;
			else if (hashCode == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) this.Food = (clItem)ClassCreator.StaticObjects[static_id];
				else this.Food = null;
			}
			else if (br.ContainReadObject(hashCode)) this.Food = (clItem)br.GetReadObject(hashCode);
			else
			{
				this.Food = ClassCreator.Create(br.ReadString()) as clItem;
				if(this.Food!=null)
				{
					br.AddToReadObject(hashCode, this.Food);
					this.Food.DeserializeBin(br);
				}
			}

			Time = br.ReadInt32();
		}
	
		public static clFoodReport DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clFoodReport.DeserializeObject(br);
			}
		}
	
		/// <summary>
		/// The caller must already have consumed the type name; the new instance raises
		/// OnObjectCreated before it is filled.
		/// </summary>
		public static clFoodReport DeserializeObject(GBufferReader br)
		{
			clFoodReport TmpFoodReport = new clFoodReport();
			TmpFoodReport.DeserializeBin(br);
			return TmpFoodReport;
		}
	
	
		#endregion
	
		#region Serialize Binary VersionSafe
		/// <summary>
		/// Десериализует запись текущего экземпляра объекта из потока
		/// с сохранением совместимости между разными версиями контента
		/// </summary>
		/// <param name="br">обрабатываемый поток</param>
		/// <returns>true если обработка прошла успешно</returns>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// An exception in any field is logged through Error.AddError and makes the result
			// false. Fields read before it keep their new values, and later fields are not read.
			bool isGood = true;
			try
			{
				// Blocks may arrive in any order or be missing, since each block names its own
				// field.
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				isGood = false;
				Error.AddError(ex.Message, "");
			}
			return isGood;
		}
	
		/// <summary>
		/// Десериализует поля текущего экземпляра объекта из потока
		/// с сохранением совместимости между разными версиями контента
		/// </summary>
		/// <param name="br">обрабатываемый поток</param>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			// Holds the end offset the writer patched in after the field data, not the field's
			// start.
			int startPos = br.ReadInt32();
			
			// A matched reader must consume exactly the field's data; the stored offset is used
			// only when the field is skipped.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clFoodReport." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clFoodReport." + hashName + " not found. Goto next field.", "");
					// Jumping to the stored end offset skips a field neither key recognises, so
					// data carrying unknown fields still loads and leaves the other fields
					// unchanged.
					br.Position = startPos;
				}
			}
		}
		/// <summary>
		/// Десериализует запись текущего экземпляра объекта из потока
		/// с сохранением совместимости между разными версиями контента из сжатого файла
		/// </summary>
		/// <param name="fileName">имя файла</param>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
	
		/// <summary>
		/// Десериализует запись текущего экземпляра объекта из потока
		/// с сохранением совместимости между разными версиями контента
		/// </summary>
		/// <param name="fileName">имя файла</param>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
	
		/// <summary>
		/// Десериализует запись текущего экземпляра объекта из потока
		/// с сохранением совместимости между разными версиями контента
		/// </summary>
		/// <param name="data">обрабатываемые данные</param>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
	
		/// <summary>
		/// Десериализует запись текущего экземпляра объекта из потока
		/// с сохранением совместимости между разными версиями контента
		/// </summary>
		/// <param name="data">обрабатываемые данные</param>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] newData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(newData, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
	
		public static clFoodReport DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clFoodReport.DeserializeObjectVersionSafe(br);
			}
		}
	
		/// <summary>
		/// The bool from DeserializeBinVersionSafe is not checked, so a partly read instance is
		/// still returned.
		/// </summary>
		public static clFoodReport DeserializeObjectVersionSafe(GBufferReader br)
		{
			clFoodReport TmpFoodReport = new clFoodReport();
			TmpFoodReport.DeserializeBinVersionSafe(br);
			return TmpFoodReport;
		}
		#endregion
		#region Save and Load
		/// <summary>
		/// Counts the records Save will emit so a ProgressCalc can size its range. It counts the
		/// opening 'O' and closing 'E', a single 'P' for each static or already-seen reference, a
		/// recursive count for each nested object written in full, and Time only when nonzero.
		/// pc.ObjSet does the job fs.ObjSet does in Save.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (this.Character != null)
			{
				if (this.Character.clCharacter_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!(pc.ObjSet.Contains(this.Character.GetHashCode())))
					{
						pc.ObjSet.Add(this.Character.GetHashCode());
						this.Character.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (this.Food != null)
			{
				if (this.Food.clItem_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!(pc.ObjSet.Contains(this.Food.GetHashCode())))
					{
						pc.ObjSet.Add(this.Food.GetHashCode());
						this.Food.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Time != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
	
		public void Save(string fileName, ProgressCalc prg = null)
		{
			// The count must be complete before the saver begins writing. Save builds the output
			// in memory and writes the file at the end, while SaveStr hands the file name to
			// FileStringSaver.
			if (prg != null) CalcMaxSize(prg);
			byte[] outdata = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The hash is cast to uint so it prints without a sign; a hash of -1 is written as
				// 4294967295.
				this.Save(fs, "clFoodReport", "1D6E34E24B0ABA82", ((uint)GetHashCode()).ToString(), "");
				outdata = fs.ToArray();
			}
			File.WriteAllBytes(fileName, outdata);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "clFoodReport", "1D6E34E24B0ABA82", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Writes an 'O' record, then for each reference either a 'P' record or a nested 'O'…'E'
		/// block. A 'P' record for Time follows only when Time is nonzero, then an 'E' closes the
		/// block. An empty objID gives a bare 'O' record without class and field IDs. A null
		/// reference writes nothing, so Load leaves that field as it was.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1D6E34E24B0ABA82", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (this.Character != null)
			{
				if (this.Character.clCharacter_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Character", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "6B6E35055A0ABC4F", StaticID = this.Character.clCharacter_ObjectID.ToString() });
				}
				else
				{
					if (!(fs.ObjSet.Contains(this.Character.GetHashCode())))
					{
						// Marked before the nested save, so a path back to this object from inside
						// it becomes a hash 'P' record instead of recursion.
						fs.ObjSet.Add(this.Character.GetHashCode());
						this.Character.Save(fs, "Character", "6B6E35055A0ABC4F", ((uint)this.Character.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)this.Character.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "6B6E35055A0ABC4F" });
				}
			}
			if (this.Food != null)
			{
				if (this.Food.clItem_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Food", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "516E351C7D0ABE1B", StaticID = this.Food.clItem_ObjectID.ToString() });
				}
				else
				{
					if (!(fs.ObjSet.Contains(this.Food.GetHashCode())))
					{
						fs.ObjSet.Add(this.Food.GetHashCode());
						this.Food.Save(fs, "Food", "516E351C7D0ABE1B", ((uint)this.Food.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Food", Hash = ((uint)this.Food.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "516E351C7D0ABE1B" });
				}
			}
			if (Time != 0) fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "0D6E3529EE0ABFE7", Value = Time.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
	
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] indata = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(indata, prg))
				{
					this.Load(fs);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads records until the 'E' that closes this object's block or the end of input,
		/// dispatching on FieldID. Records with an unknown FieldID are passed over one at a time.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fi = sr.Read();
				// Nested Load calls consume their own closing 'E', so the first 'E' reaching this
				// loop belongs to this object.
				if (fi.Mode == 'E') return;
				switch (fi.FieldID)
				{
					case "6B6E35055A0ABC4F":
						FSItem fics = fi;
						if (fi.FieldType == "Class" && fi.ClassID == "76022725F5247906")
						{
							if(fics.Mode=='E' && fics.FieldID=="6B6E35055A0ABC4F") {
								break; // no data
							}
							long char_static_id = 0;
							uint char_hashCode = 0;
							clCharacter TmpCharacter = null;
							// Resolution order: first a nonzero static ID found in
							// ClassCreator.StaticObjects, then a hash already loaded through this
							// loader. Only a record that opens a nested block, not a 'P'
							// reference, then creates a new clCharacter from the following
							// records. A 'P' whose hash is not yet loaded sets the field to null.
							if (!string.IsNullOrEmpty(fics.StaticID) && fics.StaticID != "0") long.TryParse(fics.StaticID, out char_static_id);
							if (char_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(char_static_id))
								TmpCharacter = (clCharacter)ClassCreator.StaticObjects[char_static_id];
							else
							{
								if (!string.IsNullOrEmpty(fics.Hash) && fics.Hash != "0") uint.TryParse(fics.Hash, out char_hashCode);
								if (char_hashCode != 0 && sr.Exists(char_hashCode))
									TmpCharacter = (clCharacter)sr.Objects[char_hashCode];
								else
								{
									if (fics.Mode != 'P')
									{
										TmpCharacter = new clCharacter();
										// Registered before loading, so references back to it
										// inside its block resolve to this instance; a zero hash
										// is not registered.
										if (char_hashCode != 0) sr.Objects[char_hashCode] = TmpCharacter;
										TmpCharacter.Load(sr);
									}
								}
							}
							this.Character = TmpCharacter;
						}
						else
						{
							// wait end
							if(fi.Mode=='E' && fi.FieldID=="6B6E35055A0ABC4F") {
								break; // no data
							}
							// On a mismatched type or class, records are dropped up to the 'E'
							// carrying this field ID or the end of input, skipping a foreign
							// nested block whole.
							do
							{
								fi = sr.Read();
							} while ((fi.Mode != 'E' || fi.FieldID != "6B6E35055A0ABC4F") && !sr.EndFile);
						}
						break;
					case "516E351C7D0ABE1B":
						FSItem fid = fi;
						if (fi.FieldType == "Class" && fi.ClassID == "5A8232FE469AC6D7")
						{
							if(fid.Mode=='E' && fid.FieldID=="516E351C7D0ABE1B") {
								break; // no data
							}
							long food_static_id = 0;
							uint food_hashCode = 0;
							clItem TmpFood = null;
							if (!string.IsNullOrEmpty(fid.StaticID) && fid.StaticID != "0") long.TryParse(fid.StaticID, out food_static_id);
							if (food_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(food_static_id))
								TmpFood = (clItem)ClassCreator.StaticObjects[food_static_id];
							else
							{
								if (!string.IsNullOrEmpty(fid.Hash) && fid.Hash != "0") uint.TryParse(fid.Hash, out food_hashCode);
								if (food_hashCode != 0 && sr.Exists(food_hashCode))
									TmpFood = (clItem)sr.Objects[food_hashCode];
								else
								{
									if (fid.Mode != 'P')
									{
										TmpFood = new clItem();
										if (food_hashCode != 0) sr.Objects[food_hashCode] = TmpFood;
										TmpFood.Load(sr);
									}
								}
							}
							this.Food = TmpFood;
						}
						else
						{
							// wait end
							if(fi.Mode=='E' && fi.FieldID=="516E351C7D0ABE1B") {
								break; // no data
							}
							do
							{
								fi = sr.Read();
							} while ((fi.Mode != 'E' || fi.FieldID != "516E351C7D0ABE1B") && !sr.EndFile);
						}
						break;
					case "0D6E3529EE0ABFE7":
						FSItem t = fi;
						if (fi.FieldType == "Int")
						{
							if(t.Mode=='E' && t.FieldID=="0D6E3529EE0ABFE7") {
								break; // no data
							}
							// When no Time record exists, Time keeps its current value; this is
							// how a zero Time round-trips, since Save omits it.
							this.Time = t.AsInt();
						}
						else
						{
							// wait end
							if(fi.Mode=='E' && fi.FieldID=="0D6E3529EE0ABFE7") {
								break; // no data
							}
							do
							{
								t = sr.Read();
							} while ((t.Mode != 'E' || t.FieldID != "0D6E3529EE0ABFE7") && !sr.EndFile);
						}
						break;
					default:
						break;
				}
			}
		}
	
		/// <summary>
		/// Applies the top-level clFoodReport object as a partial update when it has fields. The
		/// parsed tree is freed in every case, including when LoadMod throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("clFoodReport");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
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
		/// Changes only what the data names. A ValueID selects an object from
		/// ClassCreator.AllStaticObjects, and a zero or unknown ID leaves the field as it was. Time
		/// is set only when present.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int tmp_hashCode = 0;
			long tmp_static_id = 0;
			ReadItem ritem = null;
			if (sr.Exists("Character"))
			{
				ritem = sr.ReadObject("Character");
				if (ritem != null)
				{
					if (ritem.Exists("ValueID"))
					{
						tmp_static_id = ritem.ReadInt64("ValueID");
						if (tmp_static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmp_static_id))
							this.Character = (clCharacter)ClassCreator.AllStaticObjects[tmp_static_id];
					}
					else
					{
						// Without a ValueID, the nested fields are applied to the existing object.
						this.Character.LoadMod(ritem);
					}
				}
			}
			if (sr.Exists("Food"))
			{
				ritem = sr.ReadObject("Food");
				if (ritem != null)
				{
					if (ritem.Exists("ValueID"))
					{
						tmp_static_id = ritem.ReadInt64("ValueID");
						if (tmp_static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmp_static_id))
							this.Food = (clItem)ClassCreator.AllStaticObjects[tmp_static_id];
					}
					else
					{
						// As with Character, this requires Food to be non-null.
						this.Food.LoadMod(ritem);
					}
				}
			}
			if (sr.Exists("Time"))
			{
				this.Time = sr.ReadInt32("Time");
			}
		}
	
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("clFoodReport");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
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
		/// Narrower than LoadMod: only ValueID references are applied, nested field edits are
		/// ignored and Time is never read.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int tmp_hashCode = 0;
			long tmp_static_id = 0;
			ReadItem ritem = null;
			if (sr.Exists("Character"))
			{
				ritem = sr.ReadObject("Character");
				if (ritem != null)
				{
					if (ritem.Exists("ValueID"))
					{
						tmp_static_id = ritem.ReadInt64("ValueID");
						if (tmp_static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmp_static_id))
							this.Character = (clCharacter)ClassCreator.AllStaticObjects[tmp_static_id];
					}
				}
			}
			if (sr.Exists("Food"))
			{
				ritem = sr.ReadObject("Food");
				if (ritem != null)
				{
					if (ritem.Exists("ValueID"))
					{
						tmp_static_id = ritem.ReadInt64("ValueID");
						if (tmp_static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmp_static_id))
							this.Food = (clItem)ClassCreator.AllStaticObjects[tmp_static_id];
					}
				}
			}
		}
	
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clFoodReport";
			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
	
		/// <summary>
		/// Writes a ClassID constant that Deserialize checks. Each reference becomes X.ObjectID
		/// holding the static ID, or X.Hash plus, the first time that hash is met in sw.ObjSet, the
		/// object inline under tag X. Time is always written, unlike in Save.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clFoodReport";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
		    sw.WriteField("ClassID", 2120690621064329858L);
			if (this.Character != null)
			{
				if (this.Character.clCharacter_ObjectID != 0)
				{
					sw.WriteField("Character.ObjectID", this.Character.clCharacter_ObjectID);
				}
				else
				{
					// The hash precedes the inline object so Deserialize can register the instance
					// for later references to it.
					sw.WriteField("Character.Hash", this.Character.GetHashCode());
					if (!(sw.ObjSet.Contains(this.Character.GetHashCode())))
					{
						this.Character.Serialize(sw, "Character");
						sw.ObjSet.Add(this.Character.GetHashCode());
					}
				}
			}
			if (this.Food != null)
			{
				if (this.Food.clItem_ObjectID != 0)
				{
					sw.WriteField("Food.ObjectID", this.Food.clItem_ObjectID);
				}
				else
				{
					sw.WriteField("Food.Hash", this.Food.GetHashCode());
					if (!(sw.ObjSet.Contains(this.Food.GetHashCode())))
					{
						this.Food.Serialize(sw, "Food");
						sw.ObjSet.Add(this.Food.GetHashCode());
					}
				}
			}
			sw.WriteField("Time", this.Time);
			sw.WriteEndObject(tag_name);
		}
	
		/// <summary>
		/// Returns null when there is no root or the tag is missing or empty. A ClassID that does
		/// not match still returns a new, unfilled instance.
		/// </summary>
		public static clFoodReport Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clFoodReport";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							clFoodReport obj = new clFoodReport();
							long ClassIDTmp = item.ReadInt64("ClassID");
							if (ClassIDTmp == 2120690621064329858L)
								obj.Deserialize(item, isStatic);
							return obj;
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
		/// Both references are reset to null first, so a reference absent from the data ends null.
		/// Time is read without an Exists check.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Character = null;
			this.Food = null;
			if (sr != null)
			{
				// init variables
				int tmp_hashCode = 0;
				long tmp_static_id = 0;
				// With isStatic, a nonzero StaticObjectID registers this report in
				// ClassCreator.AllStaticObjects. If that ID is already taken, the earlier object
				// keeps the entry and this report only records the ID.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					this.clFoodReport_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.clFoodReport_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFoodReport_ObjectID))
						ClassCreator.AllStaticObjects[this.clFoodReport_ObjectID] = this;
				}
				if (sr.Exists("Character.ObjectID"))
				{
					tmp_static_id = sr.ReadInt64("Character.ObjectID");
					// Static references resolve through ClassCreator.StaticObjects, not
					// AllStaticObjects; an unknown ID leaves the field null.
					if (tmp_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_static_id))
						this.Character = (clCharacter)ClassCreator.StaticObjects[tmp_static_id];
				}
				else if(sr.Exists("Character") || sr.Exists("Character.Hash"))
				{
					tmp_hashCode = sr.ReadInt32("Character.Hash");
					// A hash already read through this reader reuses that instance. Otherwise a
					// new clCharacter is filled from the inline Character item and registered
					// under the hash only after it has been read.
					if (tmp_hashCode != 0 && sr.StringReader.Exists(tmp_hashCode))
						this.Character = (clCharacter)sr.StringReader.Objects[tmp_hashCode];
					else
					{
						this.Character = new clCharacter();
						ReadItem item = sr.ReadObject("Character");
						this.Character.Deserialize(item, isStatic);
						if (tmp_hashCode != 0)
							sr.StringReader.Objects[tmp_hashCode] = this.Character;
					}
				}
				if (sr.Exists("Food.ObjectID"))
				{
					tmp_static_id = sr.ReadInt64("Food.ObjectID");
					if (tmp_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_static_id))
						this.Food = (clItem)ClassCreator.StaticObjects[tmp_static_id];
				}
				else if(sr.Exists("Food") || sr.Exists("Food.Hash"))
				{
					tmp_hashCode = sr.ReadInt32("Food.Hash");
					if (tmp_hashCode != 0 && sr.StringReader.Exists(tmp_hashCode))
						this.Food = (clItem)sr.StringReader.Objects[tmp_hashCode];
					else
					{
						this.Food = new clItem();
						ReadItem item = sr.ReadObject("Food");
						this.Food.Deserialize(item, isStatic);
						if (tmp_hashCode != 0)
							sr.StringReader.Objects[tmp_hashCode] = this.Food;
					}
				}
				this.Time = sr.ReadInt32("Time");
			}
		}
		#endregion

	}
}
