using System;
using System.Collections.Generic;

namespace LogicEngine
{
	/// <summary>
	/// Map-area record: a tag-based name, a biome, a location type, a placement mode and a
	/// likelihood weight. Biome and Location are shared references, never deep copies; static
	/// entries are written by ObjectID and resolved from ClassCreator on load.
	/// </summary>
	public class clMapName: ISerializeBin
	{
		// ID
		private int hashID = 0;

		public string EditorObjectName { get; set; }

		// Объекты 
		public static Action<clMapName> OnObjectCreated = null; // Для всех обектов для их регистрации

		// PrototypeObject
		public clMapName PrototypeObject = null;

		// Матрица полей и функций для директивной десериализации

		// Теперь не очищаю ReadField
		// Таким образом могут быть 2 разных класса в сериализованном виде
		// Например clAutoParam_int и clAutoParam_float сохранить в одном файле и затем все вытащить , только конечно по директиве о версиях

		private delegate void DReadclMapNameField(GBufferReader br, clMapName obj);
		/// <summary>
		/// Shared by all instances and filled once in the static constructor. Each reader is stored
		/// under two keys, the field hash ID and a name/type hash, so a stream written after a
		/// field was renamed can still be matched by the other key.
		/// </summary>
		private static Dictionary<string, DReadclMapNameField> ReadField = new Dictionary<string, DReadclMapNameField>();

		// Поля класса

		// TagID String для формирования гибкого имени через теги
		public DOnGetTagValue<clMapName> OnGetTag_Name = null;
		/// <summary>
		/// Tag ID resolved through TagValues to build Name. CopyFrom leaves it unchanged, but the
		/// copy constructor copies it.
		/// </summary>
		public long Name_TagID = 18777730879102221; // "Name"
		// Имя сгенерированное на базе шаблона - теги
		public string Name
		{
			get
			{
				// A handler, when set, gets the resolved tag text and may rewrite it; without one
				// the raw tag value is returned.
				if (OnGetTag_Name == null)
					return TagValues.GetValue(Name_TagID);
				else
					return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
			}
		}


		// Биом карты
		public clBiomeType Biome = null;
		// Тип локации
		public clLocationType Location = null;
		// Тип встраивания
		public eMapPlacement Placement = eMapPlacement.None;
		// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
		public int Possibility = 0;

		public long Static_ObjectID { get { return clMapName_ObjectID;  } }
		// -------------- Auto Add
		public override int GetHashCode() { return HashID; }
		public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
		/// <summary>
		/// Nonzero only for instances registered as static, which is set in Deserialize when
		/// isStatic is true.
		/// </summary>
		public long clMapName_ObjectID;
		// -------------- Auto Add
		public clMapName()
		{
			// The hash is taken here, so every instance has a nonzero HashID before the binary
			// writers use it as a back-reference key.
			hashID = ClassCreator.NewHash;

			OnObjectCreated?.Invoke(this);
		}

		/// <summary>
		/// Builds the ReadField table used by DeserializeFieldVersionSafe. The key pairs must match
		/// the GetHash calls in SerializeBinVersionSafe exactly, or fields are skipped on load.
		/// </summary>
		static clMapName()
		{
#pragma warning disable

			// Инициализация чтения полей класса 4002B63F263FDC9D  4002B63F263FDC9D Hash: 4243713745150453727 clMapName - 4243713745150453727 
			ReadField[Utils.GetHash(18777730879102221, 8)] = (GBufferReader br, clMapName obj) => { obj.Name_TagID = br.ReadInt64(/* Name - 18777730879102221 */); };
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(18777730879102221, 8)];
			// Reference encoding shared with SerializeBin: -1 is null, -2 is followed by a static
			// ObjectID, and any other value is an object hash. The first occurrence of a hash
			// carries the class name and the body; later occurrences carry only the hash.
			ReadField[Utils.GetHash(3981945402990228267, 7963073074583192681)] = (GBufferReader br, clMapName obj) =>  // Биом карты - 3981945402990228267
			 { /* [clMapName] */
				int objectHash = 0;
				objectHash = br.ReadInt32();
				if (objectHash == -1)
				{ /* [clMapName] */
					obj.Biome = null;
				}
				else if (objectHash == -2)
				{ /* [clMapName] */
					long staticObject_ObjectID = 0;
					staticObject_ObjectID = br.ReadInt64();
					// An unknown or zero static ID gives null rather than an error, so a save
					// referring to a removed static entry still loads.
					if ((staticObject_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticObject_ObjectID)))
					{ /* [clMapName] */
						obj.Biome = (LogicEngine.clBiomeType)ClassCreator.StaticObjects[staticObject_ObjectID];
					}
					else
					{ /* [clMapName] */
						obj.Biome = null;
					}
				}
				else if (br.ContainReadObject(objectHash))
				{ /* [clMapName] */
					obj.Biome = (LogicEngine.clBiomeType)br.GetReadObject(objectHash);
				}
				else
				{ /* [clMapName] */
					// An unknown class name makes Create fail the cast, so Biome stays null and
					// nothing is registered.
					obj.Biome = ClassCreator.Create(br.ReadString()) as LogicEngine.clBiomeType;
					if (obj.Biome != null)
					{ /* [clMapName] */
						// Registered before its body is read, so a nested reference back to the
						// same object inside the body resolves to this instance instead of
						// creating a second one.
						br.AddToReadObject(objectHash, obj.Biome);
						obj.Biome.DeserializeBinVersionSafe(br);
					} /* [clMapName] */
				} /* [clMapName] */
			}; /* [clMapName] */
			ReadField[Utils.GetHash("Biome", "clBiomeType")] = ReadField[Utils.GetHash(3981945402990228267, 7963073074583192681)];
			// Same encoding and rules as the Biome reader.
			ReadField[Utils.GetHash(3747758222392006193, 7602695188719878047)] = (GBufferReader br, clMapName obj) =>  // Тип локации - 3747758222392006193
			 { /* [clMapName] */
				int objectHash = 0;
				objectHash = br.ReadInt32();
				if (objectHash == -1)
				{ /* [clMapName] */
					obj.Location = null;
				}
				else if (objectHash == -2)
				{ /* [clMapName] */
					long staticObject_ObjectID = 0;
					staticObject_ObjectID = br.ReadInt64();
					if ((staticObject_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticObject_ObjectID)))
					{ /* [clMapName] */
						obj.Location = (LogicEngine.clLocationType)ClassCreator.StaticObjects[staticObject_ObjectID];
					}
					else
					{ /* [clMapName] */
						obj.Location = null;
					}
				}
				else if (br.ContainReadObject(objectHash))
				{ /* [clMapName] */
					obj.Location = (LogicEngine.clLocationType)br.GetReadObject(objectHash);
				}
				else
				{ /* [clMapName] */
					obj.Location = ClassCreator.Create(br.ReadString()) as LogicEngine.clLocationType;
					if (obj.Location != null)
					{ /* [clMapName] */
						br.AddToReadObject(objectHash, obj.Location);
						obj.Location.DeserializeBinVersionSafe(br);
					} /* [clMapName] */
				} /* [clMapName] */
			}; /* [clMapName] */
			ReadField[Utils.GetHash("Location", "clLocationType")] = ReadField[Utils.GetHash(3747758222392006193, 7602695188719878047)];
			ReadField[Utils.GetHash(4396282519581412498, 7206528686450120010)] = (GBufferReader br, clMapName obj) => { obj.Placement = (LogicEngine.eMapPlacement)br.ReadInt32(/* Тип встраивания - 4396282519581412498 */); };
			ReadField[Utils.GetHash("Placement", "eMapPlacement")] = ReadField[Utils.GetHash(4396282519581412498, 7206528686450120010)];
			ReadField[Utils.GetHash(4234146982407307184, 1)] = (GBufferReader br, clMapName obj) => { obj.Possibility = br.ReadInt32(/* Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000 - 4234146982407307184 */); };
			ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(4234146982407307184, 1)];
			// ------
#pragma warning restore
		} // constructor

		~clMapName()
		{

		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}

		/// <summary>
		/// Shallow copy: Biome and Location are shared with the source, not cloned. A null source
		/// leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clMapName obj)
		{
			if (obj == null) return;
			// Name_TagID не зачем копировать
			// Биом карты
			Biome = obj.Biome;
			// Тип локации
			Location = obj.Location;
			// Тип встраивания
			Placement = obj.Placement;
			// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			Possibility = obj.Possibility;
		}

		// CopyConstructor
		public clMapName(clMapName obj)
		{
			if (obj == null)
				return;

			// TagID String для формирования гибкого имени через теги
			Name_TagID = obj.Name_TagID;
			// Биом карты
			if (obj.Biome != null)
			{ // if
				// Both branches assign the same reference. Static and non-static sub-objects alike
				// end up shared with the source, so a clone and its source point at the same
				// Biome.
				if (ClassCreator.StaticObjects.ContainsKey(obj.Biome.Static_ObjectID)) // Если объект статический ссылку на него
				{ // if
					Biome = (clBiomeType)obj.Biome; // Статический объект берем и делаем обычную ссылку
				} // if
				else
				{ // else if
					Biome = obj.Biome;
				} // else if
			} // if
			else //	If Biome != Null
				Biome = null;
			// Тип локации
			if (obj.Location != null)
			{ // if
				if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID)) // Если объект статический ссылку на него
				{ // if
					Location = (clLocationType)obj.Location; // Статический объект берем и делаем обычную ссылку
				} // if
				else
				{ // else if
					Location = obj.Location;
				} // else if
			} // if
			else
				Location = null;
			// Тип встраивания
			Placement = obj.Placement;
			// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			Possibility = obj.Possibility;
		}

		public void Clear()
		{
			// Биом карты
			Biome = null;
			// Тип локации
			Location = null;
			// Тип встраивания
			Placement = eMapPlacement.None;
			// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			Possibility = 0;
		}

		/// <summary>
		/// The clone shares Biome and Location with this object; see the copy constructor.
		/// </summary>
		public clMapName Clone()
		{
			return new clMapName(this);
		}

		// Serialize Desirialize
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBin().CompressData());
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
				return bw.ToArray().CompressData();
			}
		}

		/// <summary>
		/// Plain binary layout: class name, Name_TagID, Biome reference, Location reference,
		/// Placement as Int32, Possibility. DeserializeBin reads the same sequence without field
		/// IDs, so the order and types here must stay in step with it.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clMapName");
			// Название класса класса TagID String для формирования гибкого имени через теги
			bw.Write(/* long */Name_TagID); // Сохраняем Тип long с именем Name_TagID ---клMapName---
			// Название класса класса Биом карты
			if (Biome == null)
				bw.Write(-1);
			else if (Biome.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Biome.Static_ObjectID);
			}
			else
			{
				int biomeHash = Biome.HashID;
				bw.Write(biomeHash);
				// The saved-object set belongs to the writer, so an object shared by several
				// records in one stream is written in full only once; later references carry just
				// the hash.
				if (!bw.ContainSavedObject(biomeHash))
				{
					bw.AddToSaveObject(biomeHash);
					Biome.SerializeBin(bw); // Type Biome
				}
			}
			// Название класса класса Тип локации
			if (Location == null)
				bw.Write(-1);
			else if (Location.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Location.Static_ObjectID);
			}
			else
			{
				int locationHash = Location.HashID;
				bw.Write(locationHash);
				if (!bw.ContainSavedObject(locationHash))
				{
					bw.AddToSaveObject(locationHash);
					Location.SerializeBin(bw); // Type Location
				}
			}
			// Название класса класса Тип встраивания
			bw.Write(( /*enum*/Int32)this.Placement); // Сохраняем Тип enum с именем Placement ---клMapName---
														// Название класса класса Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			bw.Write(/* int */Possibility); // Сохраняем Тип int с именем Possibility ---клMapName---
											   // --------
		}
		// ***
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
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
				return bw.ToArray().CompressData();
			}
		}

		/// <summary>
		/// Version-tolerant layout. For each field it writes the hash ID, the name hash, and an
		/// Int32 slot that is later patched with the stream position just after the field's data. A
		/// reader that does not know a field jumps to that position.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int saveFieldsPosition = 0;
			bw.Write("clMapName");
#pragma warning disable 
			bw.Write(5); // Версия класса  
			// Название класса класса . TagID String для формирования гибкого имени через теги // 18777730879102221 - «Name» - Hash: 2272462597557887037
			bw.Write(Utils.GetHash(18777730879102221, 8)); // HashID
			bw.Write(Utils.GetHash("Name", "long")); // HashName 
			// Placeholder for the end offset. Its position is remembered so it can be overwritten
			// once the field length is known.
			saveFieldsPosition = bw.Position;
			bw.Write(saveFieldsPosition);
			bw.Write(/* long */Name_TagID); // Сохраняем Тип long с именем Name_TagID ---clMapName---
			// Seek back, write the end offset into the placeholder, then return to the end so the
			// next field follows on. The same four steps close every field below.
			int newPosition = bw.Position;
			bw.Position = saveFieldsPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			// Название класса класса . Биом карты // 3981945402990228267 - «Biome» - Hash: 8345619476573421948
			bw.Write(Utils.GetHash(3981945402990228267, 7963073074583192681)); // HashID
			bw.Write(Utils.GetHash("Biome", "clBiomeType")); // HashName 
			saveFieldsPosition = bw.Position;
			bw.Write(saveFieldsPosition);
			// The nested body uses SerializeBinVersionSafe, matching the DeserializeBinVersionSafe
			// call in the ReadField reader for this field.
			if (Biome == null)
				bw.Write(-1);
			else if (Biome.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Biome.Static_ObjectID);
			}
			else
			{
				int biomeHash = Biome.HashID;
				bw.Write(biomeHash);
				if (!bw.ContainSavedObject(biomeHash))
				{
					bw.AddToSaveObject(biomeHash);
					Biome.SerializeBinVersionSafe(bw); // Type Biome
				}
			}
			newPosition = bw.Position;
			bw.Position = saveFieldsPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			// Название класса класса . Тип локации // 3747758222392006193 - «Location» - Hash: 6742217162509535958
			bw.Write(Utils.GetHash(3747758222392006193, 7602695188719878047)); // HashID
			bw.Write(Utils.GetHash("Location", "clLocationType")); // HashName 
			saveFieldsPosition = bw.Position;
			bw.Write(saveFieldsPosition);
			if (Location == null)
				bw.Write(-1);
			else if (Location.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Location.Static_ObjectID);
			}
			else
			{
				int locationHash = Location.HashID;
				bw.Write(locationHash);
				if (!bw.ContainSavedObject(locationHash))
				{
					bw.AddToSaveObject(locationHash);
					Location.SerializeBinVersionSafe(bw); // Type Location
				}
			}
			newPosition = bw.Position;
			bw.Position = saveFieldsPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			// Название класса класса . Тип встраивания // 4396282519581412498 - «Placement» - Hash: 13603530968553908708
			bw.Write(Utils.GetHash(4396282519581412498, 7206528686450120010)); // HashID
			bw.Write(Utils.GetHash("Placement", "eMapPlacement")); // HashName 
			saveFieldsPosition = bw.Position;
			bw.Write(saveFieldsPosition);
			bw.Write(( /*enum*/Int32)this.Placement); // Сохраняем Тип enum с именем Placement ---clMapName---			
			newPosition = bw.Position;
			bw.Position = saveFieldsPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			// Название класса класса . Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000 // 4234146982407307184 - «Possibility» - Hash: 14811192386508388729
			bw.Write(Utils.GetHash(4234146982407307184, 1)); // HashID
			bw.Write(Utils.GetHash("Possibility", "int")); // HashName 
			saveFieldsPosition = bw.Position;
			bw.Write(saveFieldsPosition);
			bw.Write(/* int */Possibility); // Сохраняем Тип int с именем Possibility ---clMapName---			
			newPosition = bw.Position;
			bw.Position = saveFieldsPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			// --------
#pragma warning restore
		}

		// Serialize Desirialize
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
				DeserializeBin(System.IO.File.ReadAllBytes(fileName).DecompressData());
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
			byte[] deZipData = data.DecompressData();
			using (GBufferReader br = new GBufferReader(deZipData, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Expects the body only. The class name written by SerializeBin is not read here, so a
		/// caller must consume it first.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int objectHash = 0;
			// Type Name_TagID
			Name_TagID = br.ReadInt64(); // TagID String для формирования гибкого имени через теги
										// Type Biome
			objectHash = br.ReadInt32();
			if (objectHash == -1)
			{ /* [clMapName] */
				this.Biome = null;
			}
			else if (objectHash == -2)
			{ /* [clMapName] */
				long staticObject_ObjectID = 0;
				staticObject_ObjectID = br.ReadInt64();
				if ((staticObject_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticObject_ObjectID)))
				{ /* [clMapName] */
					this.Biome = (LogicEngine.clBiomeType)ClassCreator.StaticObjects[staticObject_ObjectID];
				}
				else
				{ /* [clMapName] */
					this.Biome = null;
				}
			}
			else if (br.ContainReadObject(objectHash))
			{ /* [clMapName] */
				this.Biome = (LogicEngine.clBiomeType)br.GetReadObject(objectHash);
			}
			else
			{ /* [clMapName] */
				this.Biome = ClassCreator.Create(br.ReadString()) as LogicEngine.clBiomeType;
				if (this.Biome != null)
				{ /* [clMapName] */
					br.AddToReadObject(objectHash, this.Biome);
					this.Biome.DeserializeBin(br);
				} /* [clMapName] */
			} /* [clMapName] */			// Биом карты
										// Type Location
			objectHash = br.ReadInt32();
			if (objectHash == -1)
			{ /* [clMapName] */
				this.Location = null;
			}
			else if (objectHash == -2)
			{ /* [clMapName] */
				long staticObject_ObjectID = 0;
				staticObject_ObjectID = br.ReadInt64();
				if ((staticObject_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticObject_ObjectID)))
				{ /* [clMapName] */
					this.Location = (LogicEngine.clLocationType)ClassCreator.StaticObjects[staticObject_ObjectID];
				}
				else
				{ /* [clMapName] */
					this.Location = null;
				}
			}
			else if (br.ContainReadObject(objectHash))
			{ /* [clMapName] */
				this.Location = (LogicEngine.clLocationType)br.GetReadObject(objectHash);
			}
			else
			{ /* [clMapName] */
				this.Location = ClassCreator.Create(br.ReadString()) as LogicEngine.clLocationType;
				if (this.Location != null)
				{ /* [clMapName] */
					br.AddToReadObject(objectHash, this.Location);
					this.Location.DeserializeBin(br);
				} /* [clMapName] */
			} /* [clMapName] */			// Тип локации
										// Type Placement
			Placement = (eMapPlacement /*enum*/)br.ReadInt32(); // Тип встраивания
																   // Type Possibility
			Possibility = br.ReadInt32(); // Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
									   // --------			
		}

		public static clMapName DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static clMapName DeserializeObject(GBufferReader br)
		{
			clMapName newObject = new clMapName();
			newObject.DeserializeBin(br);
			return newObject;
		}

		/// <summary>
		/// Reads a field count and then that many fields. Any exception is logged and turns the
		/// result into false; fields read before the failure keep their new values, and the rest
		/// keep their old ones.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool Result = true;
			try
			{
				int countField = br.ReadInt32();
				for (int i = 0; i < countField; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch ( Exception e )
			{
				Result = false;
				Error.AddError(e.Message,"");
			}
			return Result;
		}

		/// <summary>
		/// Lookup by hash ID first, then by name hash. If neither is known, the reader seeks to the
		/// stored end offset, so unknown fields from newer writers are skipped without upsetting
		/// the fields after them.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string id = br.ReadString();
			string name = br.ReadString();
			int dPos = br.ReadInt32();

			if (ReadField.ContainsKey(id))
				ReadField[id](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clMapName." + name + " not found. Try load by hashName...","");
				// Пробуем по имени
				if (ReadField.ContainsKey(name))
					ReadField[name](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clMapName." + name + " not found. Goto next field.","");
					// Пропускаем неизвестное поле
					br.Position = dPos;
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName).DecompressData());
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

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
			byte[] deZipData = data.DecompressData();
			using (GBufferReader br = new GBufferReader(deZipData, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clMapName DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static clMapName DeserializeObjectVersionSafe(GBufferReader br)
		{
			// The constructor fires OnObjectCreated before any field is loaded.
			clMapName newObject = new clMapName();
			newObject.DeserializeBinVersionSafe(br);
			return newObject;
		}

		/// <summary>
		/// Progress total that mirrors Save: one step for the header and one for the end marker,
		/// plus one per field Save would write. A shared sub-object is expanded only the first time
		/// it appears in ObjSet.
		/// </summary>
		public void CalcMaxSize( LogicEngine.ProgressCalc pc )
		{
			// Заголовок объекта
			pc.MaxValue++;

			// TagID String для формирования гибкого имени через теги
			if (Name_TagID != 0)
				pc.IncMax(1); // Простое поле 12

			// Биом карты
			if (Biome != null)
			{
				if (Biome.clBiomeType_ObjectID != 0)
				{
					pc.IncMax(1); // ссылка на статический объект
				}
				else
				{
					// GetHashCode is the identity key within one save run, and Save uses the same
					// key, so both count shared objects the same way.
					if (!pc.ObjSet.Contains(Biome.GetHashCode()))
					{ // i // / if
						pc.ObjSet.Add(Biome.GetHashCode());
						Biome.CalcMaxSize(pc);
					} // i // / else if
					else
						pc.IncMax(1); // ссылка на объект
				}
			}

			// Тип локации
			if (Location != null)
			{
				if (Location.clLocationType_ObjectID != 0)
				{
					pc.IncMax(1); // ссылка на статический объект
				}
				else
				{
					if (!pc.ObjSet.Contains(Location.GetHashCode()))
					{ // i // / if
						pc.ObjSet.Add(Location.GetHashCode());
						Location.CalcMaxSize(pc);
					} // i // / else if
					else
						pc.IncMax(1); // ссылка на объект
				}
			}

			// Тип встраивания
			if ((int)Placement != 0)
				pc.IncMax(1); // Простое поле 14

			// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			if (Possibility != 0)
				pc.IncMax(1); // Простое поле 17

			// Конец объекта
			pc.MaxValue++;
		}

		/// <summary>
		/// Сохранить TagClass объект class clMapName 
		/// </summary>
		public void Save(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			// The total is counted before writing so the progress bar has its maximum in place
			// before any item is reported.
			if (prg != null)
				CalcMaxSize(prg); // Поключаем ProgressCalc

			byte[] rb = null;
			using (LogicEngine.FileStringSaver fs = new LogicEngine.FileStringSaver( prg))
			{
				Save(fs, "clMapName", "4002B63F263FDC9D", ((uint)this.GetHashCode()).ToString(), "");
				rb = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, rb);
		}

		/// <summary>
		/// Сохранить TagClass объект class clMapName 
		/// </summary>
		public void SaveStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg); // Поключаем ProgressCalc

			using (LogicEngine.FileStringSaver fs = new LogicEngine.FileStringSaver( fileName, prg))
			{
				Save(fs, "clMapName", "4002B63F263FDC9D", ((uint)this.GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Сохранить TagClass объект class clMapName 
		/// </summary>
		public void Save(LogicEngine.FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID writes a header with no class or field IDs. Otherwise the header
			// carries the ClassID that Load checks for nested objects.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4002B63F263FDC9D", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// TagID String для формирования гибкого имени через теги
			if (Name_TagID != 0)
				fs.Write(new LogicEngine.FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "0042B63F2ABC9D0D", Value = Name_TagID.ToString() });

			// Биом карты
			if (Biome != null)
			{
				if (Biome.clBiomeType_ObjectID != 0)
				{
					fs.Write(new LogicEngine.FSItem('P') { Name = "Biome", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "3742B63F2C3B732B", StaticID = Biome.clBiomeType_ObjectID.ToString() });
				}
				else
				{
					// The first encounter writes the full nested object. Later ones write a 'P'
					// item holding only the hash, which Load resolves from its object table.
					if (!fs.ObjSet.Contains(Biome.GetHashCode()))
					{ // if
						fs.ObjSet.Add(Biome.GetHashCode());
						Biome.Save(fs, "Biome", "3742B63F2C3B732B", ((uint)Biome.GetHashCode()).ToString(), "");
					} // if
					else
						fs.Write(new LogicEngine.FSItem('P') { Name = "Biome", Hash = ((uint)Biome.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "3742B63F2C3B732B" });
				}
			}

			// Тип локации
			if (Location != null)
			{
				if (Location.clLocationType_ObjectID != 0)
				{
					fs.Write(new LogicEngine.FSItem('P') { Name = "Location", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "3402B63F2DB99631", StaticID = Location.clLocationType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Location.GetHashCode()))
					{ // if
						fs.ObjSet.Add(Location.GetHashCode());
						Location.Save(fs, "Location", "3402B63F2DB99631", ((uint)Location.GetHashCode()).ToString(), "");
					} // if
					else
						fs.Write(new LogicEngine.FSItem('P') { Name = "Location", Hash = ((uint)Location.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "3402B63F2DB99631" });
				}
			}

			// Тип встраивания
			if ((int)Placement != 0)
				fs.Write(new LogicEngine.FSItem('P') { Name = "Placement", FieldID = "3D02BBA8B7E8CC92", FieldType = "Enum", ClassID = "6402BBA89385954A", Value = Placement.ToString() });

			// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			if (Possibility != 0)
				fs.Write(new LogicEngine.FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "3AC2B63F3D2DFFB0", Value = Possibility.ToString() });

			// Closing 'E' item that ends the Load loop for this object.
			fs.Write(new LogicEngine.FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Загрузить TagClass объект class clMapName from file
		/// </summary>
		public void Load(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] rb = System.IO.File.ReadAllBytes(fileName);
				using (LogicEngine.FileStringLoader fs = new LogicEngine.FileStringLoader(rb, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Загрузить TagClass объект class clMapName from file
		/// </summary>
		public void LoadStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (LogicEngine.FileStringLoader fs = new LogicEngine.FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Загрузить TagClass объект class clMapName из потока
		/// </summary>
		/// <param name="sr"></param>
		public void Load(LogicEngine.FileStringLoader sr)
		{
			// Reads items until this object's 'E' item or the end of the file. Unknown field IDs
			// fall through the switch and are ignored.
			while (!sr.EndFile) // Чтение тегов до конца файла
			{
				LogicEngine.FSItem si = sr.Read();
				if (si.Mode == 'E')
					return; // Закончен блок объекта

				switch (si.FieldID)
				{
					case "0042B63F2ABC9D0D": // Определение TagID String для формирования гибкого имени через теги - ТИП Long
						if (si.FieldType == "Long")
						{ // i // / if
						  // Для полей прочитать значения
							if (si.Mode == 'E' && si.FieldID == "0042B63F2ABC9D0D")
								continue; // Finish fields
							this.Name_TagID = si.AsLong();

						} // i // / else if
						else // if not TagID String для формирования гибкого имени через теги
						{ // i // /
						  // Поля данного блока не найдены, поиск конца блока
							if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "0042B63F2ABC9D0D"))
							{ // i // /
								while ((si.Mode != 'E' || si.FieldID != "0042B63F2ABC9D0D") && !sr.EndFile)
									si = sr.Read();
							} // i // /
						} // i // /
						  // TagID String для формирования гибкого имени через теги
						continue;
					case "3742B63F2C3B732B":  // Определения класса Биом карты - Hash - c14b2811ffc1aa73
						if (si.FieldType == "Class" && si.ClassID == "6E8284C56B024469")
						{ // i // / if
						  // Определения класса Биом карты
							if (si.Mode == 'E' && si.FieldID == "3742B63F2C3B732B")
								continue; // Finish class "Биом карты"

							long Static_ObjectID = 0;
							uint objectHash = 0;

							LogicEngine.clBiomeType newObj = null;

							// Если статический объект, то выбираем его
							if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0") long.TryParse(si.StaticID, out Static_ObjectID);
							// Resolution order: a static object by ID, then an object already
							// loaded under the same hash, and only then a new one.
							if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
								newObj = (LogicEngine.clBiomeType)ClassCreator.StaticObjects[Static_ObjectID];
							else
							{
								// Если объект уже был выбран из FileStringLoader выбираем его
								if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0") uint.TryParse(si.Hash, out objectHash);
								if (objectHash != 0 && sr.Exists(objectHash))
									newObj = (LogicEngine.clBiomeType)sr.Objects[objectHash];
								else
								{
									// Инициализируем объект
									if (si.Mode != 'P') // Не обычная ссылка
									{ // if
										newObj = new LogicEngine.clBiomeType();
										// Registered before Load so references to this hash inside
										// the nested block resolve to the same instance.
										if (objectHash != 0)
											sr.Objects[objectHash] = newObj;
										newObj.Load(sr);
									} // if
								}
							}
							this.Biome = newObj;

						} // i // / else if
						else // if not Биом карты
						{ // i // /
						  // Определения класса Биом карты найден, поиск конца класса
							if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "3742B63F2C3B732B"))
							{ // i // /
								while ((si.Mode != 'E' || si.FieldID != "3742B63F2C3B732B") && !sr.EndFile) si = sr.Read();
							} // i // /
						} // i // /
						  // Определения класса Биом карты
						continue;
					case "3402B63F2DB99631":  // Определения класса Тип локации - Hash: 7204458041000538817
						if (si.FieldType == "Class" && si.ClassID == "698232FE4B383F9F")
						{ // i // / if
						  // Определения класса Тип локации
							if (si.Mode == 'E' && si.FieldID == "3402B63F2DB99631")
								continue; // Finish class "Тип локации"

							long Static_ObjectID = 0;
							uint objectHash = 0;

							LogicEngine.clLocationType newObj = null;

							// Если статический объект, то выбираем его
							if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0") long.TryParse(si.StaticID, out Static_ObjectID);
							if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
								newObj = (LogicEngine.clLocationType)ClassCreator.StaticObjects[Static_ObjectID];
							else
							{
								// Если объект уже был выбран из FileStringLoader выбираем его
								if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0") uint.TryParse(si.Hash, out objectHash);
								if (objectHash != 0 && sr.Exists(objectHash))
									newObj = (LogicEngine.clLocationType)sr.Objects[objectHash];
								else
								{
									// Инициализируем объект
									if (si.Mode != 'P') // Не обычная ссылка
									{ // if
										newObj = new LogicEngine.clLocationType();
										if (objectHash != 0)
											sr.Objects[objectHash] = newObj;
										newObj.Load(sr);
									} // if
								}
							}
							this.Location = newObj;

						} // i // / else if
						else // if not Тип локации
						{ // i // /
						  // Определения класса Тип локации найден, поиск конца класса
							if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "3402B63F2DB99631"))
							{ // i // /
								while ((si.Mode != 'E' || si.FieldID != "3402B63F2DB99631") && !sr.EndFile) si = sr.Read();
							} // i // /
						} // i // /
						  // Определения класса Тип локации
						continue;
					case "3D02BBA8B7E8CC92": // Определение Тип встраивания - ТИП enum
						if (si.FieldType == "Enum" && si.ClassID == "6402BBA89385954A")
						{ // i // / if
						  // Для полей прочитать значения
							if (si.Mode == 'E' && si.FieldID == "3D02BBA8B7E8CC92")
								continue; // Finish fields
							eMapPlacement Placement = eMapPlacement.None;
							// A value that cannot be parsed leaves Placement as None.
							if (!string.IsNullOrEmpty(si.Value)) Enum.TryParse<eMapPlacement>(si.Value, out Placement);
							this.Placement = Placement;

						} // i // / else if
						else // if not Тип встраивания
						{ // i // /
						  // Поля данного блока не найдены, поиск конца блока
							if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "3D02BBA8B7E8CC92"))
							{ // i // /
								while ((si.Mode != 'E' || si.FieldID != "3D02BBA8B7E8CC92") && !sr.EndFile)
									si = sr.Read();
							} // i // /
						} // i // /
						  // Тип встраивания
						continue;
					case "3AC2B63F3D2DFFB0": // Определение Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000 - ТИП int
						if (si.FieldType == "Int")
						{ // i // / if
						  // Для полей прочитать значения
							if (si.Mode == 'E' && si.FieldID == "3AC2B63F3D2DFFB0")
								continue; // Finish fields
							this.Possibility = si.AsInt();

						} // i // / else if
						else // if not Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
						{ // i // /
						  // Поля данного блока не найдены, поиск конца блока
							if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "3AC2B63F3D2DFFB0"))
							{ // i // /
								while ((si.Mode != 'E' || si.FieldID != "3AC2B63F3D2DFFB0") && !sr.EndFile)
									si = sr.Read();
							} // i // /
						} // i // /
						  // Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
						continue;
				} // switch
			} // Чтение до конца файла
		}

		/// <summary>
		/// Загрузить параметры объекта из TAG данных
		/// </summary>
		/// <param name="data"></param>
		public void LoadMod( string data )
		{
			using (GStringReader gs = new GStringReader(data))
			{
				if (gs.RootObject != null)
				{
					ReadItem rootObject = gs.RootObject.ReadObject("clMapName");
					try
					{
						// An empty or missing clMapName block applies nothing. The finally block
						// frees the reader's tree whether or not loading throws.
						if (rootObject != null && rootObject.Fields != null && rootObject.Fields.Count > 0 )
						{
							LoadMod(rootObject);
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Загрузить параметры объекта ReadItem
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;

			int intValue = 0;
			long Static_ObjectID = 0;
			ReadItem CD = null;
			string sValue = "";

			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name"); // TagID String для формирования гибкого имени через теги
			}
			if (sr.Exists("Biome"))
			{
				CD = sr.ReadObject("Biome");
				if (CD != null)
				{
					if (CD.Exists("ValueID"))
					{ // if
						Static_ObjectID = CD.ReadInt64("ValueID");
						// An unknown or zero ValueID leaves the current Biome in place.
						if (Static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(Static_ObjectID))
							this.Biome = (LogicEngine.clBiomeType)ClassCreator.AllStaticObjects[Static_ObjectID];
					} // if
					else
					{ // else if
						// Without ValueID, the existing Biome is updated in place, so Biome must
						// already be set.
						this.Biome.LoadMod(CD);
					} // else if
				}
			}
			if (sr.Exists("Location"))
			{
				CD = sr.ReadObject("Location");
				if (CD != null)
				{
					if (CD.Exists("ValueID"))
					{ // if
						Static_ObjectID = CD.ReadInt64("ValueID");
						if (Static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(Static_ObjectID))
							this.Location = (LogicEngine.clLocationType)ClassCreator.AllStaticObjects[Static_ObjectID];
					} // if
					else
					{ // else if
						this.Location.LoadMod(CD);
					} // else if
				}
			}
			if (sr.Exists("Placement"))
			{ // if
				eMapPlacement EnumValue = eMapPlacement.None;
				sValue = sr.ReadString("Placement");
				// An unparseable Placement string becomes None, because EnumValue is assigned even
				// when TryParse fails.
				if (!string.IsNullOrEmpty(sValue)) Enum.TryParse<eMapPlacement>(sValue, out EnumValue);
				this.Placement = EnumValue;
			} // if
			if (sr.Exists("Possibility"))
			{
				Possibility = sr.ReadInt32("Possibility");
			}
		}

		/// <summary>
		/// Загрузить параметры объекта из str FSString
		/// </summary>
		public void InitMod( string data )
		{
			using (GStringReader gs = new GStringReader(data))
			{
				if (gs.RootObject != null)
				{
					ReadItem rootObject = gs.RootObject.ReadObject("clMapName");
					try
					{
						if (rootObject != null && rootObject.Fields != null && rootObject.Fields.Count > 0 )
						{
							InitMod(rootObject);
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Загрузить параметры объекта ReadItem
		/// </summary>
		public void InitMod( ReadItem sr )
		{
			if (sr == null)
				return;

			int intValue = 0;
			long Static_ObjectID = 0;
			ReadItem CD = null;
			string sValue = "";

			if (sr.Exists("Biome"))
			{
				CD = sr.ReadObject("Biome");
				if ( CD != null )
				{
					if (CD.Exists("ValueID"))
					{ // if
						Static_ObjectID = CD.ReadInt64("ValueID");
						if (Static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(Static_ObjectID))
							this.Biome = (LogicEngine.clBiomeType)ClassCreator.AllStaticObjects[Static_ObjectID];
					} // if
				}
			}
			if (sr.Exists("Location"))
			{
				CD = sr.ReadObject("Location");
				if ( CD != null )
				{
					if (CD.Exists("ValueID"))
					{ // if
						Static_ObjectID = CD.ReadInt64("ValueID");
						if (Static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(Static_ObjectID))
							this.Location = (LogicEngine.clLocationType)ClassCreator.AllStaticObjects[Static_ObjectID];
					} // if
				}
			}
		}

		// Serialize Deserialize
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clMapName";

			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Text form with a ClassID check. Possibility is always written, even when it is 0, while
		/// a None Placement is left out; Deserialize treats an absent Placement as None in either
		/// case.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clMapName";
			if (sw == null)
				sw = new GStringWriter();

			sw.WriteObject(tag_name); // Object Name
			sw.WriteField("ClassID", 4612449350721723549);

			// TagID String для формирования гибкого имени через теги
			sw.WriteField("Name", this.Name_TagID);
			// Биом карты
			if (Biome != null)
			{
				if (Biome.clBiomeType_ObjectID != 0)
				{
					sw.WriteField("Biome.ObjectID", Biome.clBiomeType_ObjectID);
				}
				else
				{
					// The hash is written before the body, so Deserialize can find an
					// already-built object by hash before it looks for the nested block.
					sw.WriteField("Biome.Hash", Biome.GetHashCode());
					if (!sw.ObjSet.Contains(Biome.GetHashCode()))
					{ // if
						Biome.Serialize(sw, "Biome");
						sw.ObjSet.Add(Biome.GetHashCode());
					} // if
				}
			}
			// Тип локации
			if (Location != null)
			{
				if (Location.clLocationType_ObjectID != 0)
				{
					sw.WriteField("Location.ObjectID", Location.clLocationType_ObjectID);
				}
				else
				{
					sw.WriteField("Location.Hash", Location.GetHashCode());
					if (!sw.ObjSet.Contains(Location.GetHashCode()))
					{ // if
						Location.Serialize(sw, "Location");
						sw.ObjSet.Add(Location.GetHashCode());
					} // if
				}
			}
			// Тип встраивания
			if ((int)Placement != 0)
				sw.WriteField("Placement", Placement.ToString());
			// Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000
			sw.WriteField("Possibility", this.Possibility);
			sw.WriteEndObject(tag_name); // Object Name
		}

		/// <summary>
		/// Returns null when the root or the tag is missing. A wrong ClassID returns a new empty
		/// object instead of null.
		/// </summary>
		public static clMapName Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clMapName";

			using (GStringReader gs = new GStringReader(data))
			{
				if (gs.RootObject != null)
				{
					ReadItem rootObject = gs.RootObject.ReadObject(tag_name);
					try
					{
						if (rootObject != null && rootObject.Fields != null && rootObject.Fields.Count > 0)
						{
							clMapName obj = new clMapName();
							long ClassID = rootObject.ReadInt64("ClassID");
							if (ClassID != 4612449350721723549)
							return obj;
							obj.Deserialize(rootObject, isStatic);
							return obj;
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Biome and Location are reset first because their fields may be absent from the data.
		/// Placement and Possibility are always read from the data, so absent values come back as
		/// the reader's defaults.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{ // Была ошибка - отсутствовало обнуление полей Biome, Location и другие filds перед декодированием, так как поля могут отсутствовать.
			this.Biome = null;
			this.Location = null;
			if (sr == null)
				return;

			int intValue = 0;
			long Static_ObjectID = 0;
			string sValue = "";

			// Only in static mode is this instance registered under its ID. The first registration
			// for an ID wins, and later duplicates are not stored.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				this.clMapName_ObjectID = sr.ReadInt64("StaticObjectID");
				if (this.clMapName_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clMapName_ObjectID))
					ClassCreator.AllStaticObjects[clMapName_ObjectID] = this;
			}

			Name_TagID = sr.ReadInt64("Name"); // Name ; //TagID String для формирования гибкого имени через теги
			if (sr.Exists("Biome.ObjectID"))
			{
				Static_ObjectID = sr.ReadInt64("Biome.ObjectID");
				if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
					this.Biome = (LogicEngine.clBiomeType)ClassCreator.StaticObjects[Static_ObjectID];
			}
			else if (sr.Exists("Biome") || sr.Exists("Biome.Hash")) // Биом карты
			{ // if
				intValue = sr.ReadInt32("Biome.Hash");
				// Reuses an object already built from the same hash in this reader, so shared
				// sub-objects stay shared after loading.
				if (intValue != 0 && sr.StringReader.Exists(intValue))
				{ // if - объект уже был создан и сохранен в Objects
					this.Biome = (LogicEngine.clBiomeType)sr.StringReader.Objects[intValue];
				} // if
				else // if - объект отсутствует, но возможно записан как объект "IGObjectDB - Create Save Field"
				{ // else if // if - объект отсутствует, но возможно записан как объект "IGObjectDB - Create Save Field"
					this.Biome = new LogicEngine.clBiomeType();
					ReadItem CD = sr.ReadObject("Biome");
					this.Biome.Deserialize(CD, isStatic);
					// Registered only after Deserialize has run, so a reference to this hash from
					// inside its own block is not yet found in Objects.
					if (intValue != 0) sr.StringReader.Objects[intValue] = this.Biome; // if - объект был записан как объект
				} // else if // if - объект отсутствует, но возможно записан как объект "IGObjectDB - Create Save Field"
			} // if
			if (sr.Exists("Location.ObjectID"))
			{
				Static_ObjectID = sr.ReadInt64("Location.ObjectID");
				if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
					this.Location = (LogicEngine.clLocationType)ClassCreator.StaticObjects[Static_ObjectID];
			}
			else if (sr.Exists("Location") || sr.Exists("Location.Hash")) // Тип локации
			{ // if
				intValue = sr.ReadInt32("Location.Hash");
				if (intValue != 0 && sr.StringReader.Exists(intValue))
				{ // if - объект уже был создан и сохранен в Objects
					this.Location = (LogicEngine.clLocationType)sr.StringReader.Objects[intValue];
				} // if
				else // if - объект отсутствует, но возможно записан как объект "IGObjectDB - Create Save Field"
				{ // else if // if - объект отсутствует, но возможно записан как объект "IGObjectDB - Create Save Field"
					this.Location = new LogicEngine.clLocationType();
					ReadItem CD = sr.ReadObject("Location");
					this.Location.Deserialize(CD, isStatic);
					if (intValue != 0) sr.StringReader.Objects[intValue] = this.Location; // if - объект был записан как объект
				} // else if // if - объект отсутствует, но возможно записан как объект "IGObjectDB - Create Save Field"
			} // if
			{ // if
				eMapPlacement EnumValue = eMapPlacement.None;
				sValue = sr.ReadString("Placement"); // Тип встраивания
				if (!string.IsNullOrEmpty(sValue)) Enum.TryParse<eMapPlacement>(sValue,out EnumValue);
				this.Placement = EnumValue;
			} // if
			this.Possibility = sr.ReadInt32("Possibility"); // Реальность - от 1 до 1000 - все события умножаются на это число и делятся на 1000

		} // public void Deserialize(ReadItem sr)
	}
}
