/*
 * Holds a list of clLocation references and moves it through four persistence forms: a compact
 * binary stream, a version-safe binary stream whose fields carry hash keys and a skip offset, an
 * itemized FileStringSaver/FileStringLoader stream, and a GStringWriter/GStringReader text form.
 * LoadMod and InitMod apply text changes to entries already in the list, matched by static object
 * ID. Elements registered in ClassCreator.StaticObjects are written only by ID and resolved
 * through that registry when read, so the registry must be filled before loading. Other elements
 * are written once per writer, keyed by a hash, and later references write only that key. Each
 * reader must consume items in exactly the order its matching writer produced them.
 */
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	public partial struct stLocationList
	{
		//-- Статический делегат OnObjectCreated
		public static Action<stLocationList> OnObjectCreated;

		//-- объявление статического делегата DeserializeBinVersionSafe
		private delegate void DReadstLocationListField(GBufferReader br, ref stLocationList obj);
		/// <summary>
		/// Lookup from a field key string to the reader for that field, filled once by the static
		/// constructor and used by DeserializeFieldVersionSafe.
		/// </summary>
		private static Dictionary<string, DReadstLocationListField> ReadField;

		//-- Объявление полей структуру №1
		public List<clLocation> Locations; //-

		//-- Статический конструктор, вызывается только один раз, когда его объявляют
		static stLocationList()
		{
			//-- Объявление полей DeserializeBinVersionSafe
			ReadField = new Dictionary<string, DReadstLocationListField>();
			// The same reader is stored under two keys, the HashID and the HashName strings that
			// SerializeBinVersionSafe writes, so a field can be found by either key.
			ReadField[Utils.GetHash("Locations", "List<clLocation>")] = ReadField[Utils.GetHash(6576287371179527403L, 8233199136616433080L)] = delegate (GBufferReader br, ref LogicEngine.stLocationList obj) 
			{ 
				//# Десериализация - Locations, 
				int ObjectType = 0, CountElements = 0;
				// A count of -1 marks a null list. A count of 0 yields an empty, non-null list.
				CountElements = br.ReadInt32();
				if (CountElements == -1) obj.Locations = null;
				else
				{
					obj.Locations = new List<clLocation>();
					for (int _CountElements = 0; _CountElements < CountElements; _CountElements++)
					{
						// Each element starts with an Int32 tag: -1 for null, -2 for a static
						// reference, and any other value for a per-stream object hash.
						ObjectType = br.ReadInt32();
						if (ObjectType == -1) obj.Locations.Add(null);
						else if (ObjectType == -2)
						{
							// The static ID is always read, even when it cannot be resolved, so
							// the stream stays aligned. A zero or unknown ID stores null at that
							// position.
							long StaticObjectID = br.ReadInt64();
							if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) obj.Locations.Add((clLocation)ClassCreator.StaticObjects[StaticObjectID]);
							else obj.Locations.Add(null);
						}
						else if (br.ContainReadObject(ObjectType)) obj.Locations.Add((clLocation)br.GetReadObject(ObjectType));
						else
						{
							// A hash seen for the first time is followed by a type name string,
							// which ClassCreator turns into an instance. If the result is not a
							// clLocation, null is added.
							clLocation loc = ClassCreator.Create(br.ReadString()) as clLocation;
							if (loc != null)
							{
								// The object is registered under its hash before its body is read,
								// so references to it inside its own body resolve to this
								// instance.
								br.AddToReadObject(ObjectType, loc);
								loc.DeserializeBinVersionSafe(br);
							}
							obj.Locations.Add(loc);
						}
					}
				}
				//#Locations [clLocation] 
				; };
		}

		public string SerializeStruct()
		{
			StringBuilder st = new StringBuilder();
			return st.ToString();
		} //--SerializeStruct 

		//-- Конструктор из строки
		public stLocationList(string s)
		{
			Locations = null;
			string[] ss = s.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string ls in ss)
			{ }
		} //--stLocationList

		//-- Конструктор с параметрами, устанавливает поля по умолчанию - нужен для присваивания в одну строчку.
		public stLocationList(List<clLocation> _locations) 
		{
			// Stores the given list reference itself, so the caller and this struct share one
			// list.
			Locations = _locations;
		} //-- stLocationList

		//-- CopyFrom - Копирует все поля без создания новых объектов
		public void CopyFrom(stLocationList obj) 
		{
			// Shallow copy: both structs refer to the same list afterward, and changes through
			// either one are visible to both.
			Locations = obj.Locations; //- List<clLocation>
		} //-- CopyFrom

		//-- Конструктор копирующий с созданием новых объектов
		public stLocationList(stLocationList obj)
		{
			// Deep copy. A null source list stays null and null elements stay null. Elements whose
			// Static_ObjectID is a key in ClassCreator.StaticObjects are shared by reference. All
			// other elements are copied with the clLocation copy constructor.
			if (obj.Locations != null)
			{
				Locations = new List<clLocation>();
				for (int _Locations = 0; _Locations < obj.Locations.Count; _Locations++)
				{
					if (obj.Locations[_Locations] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Locations[_Locations].Static_ObjectID)) Locations.Add(obj.Locations[_Locations]);
						else Locations.Add(new clLocation(obj.Locations[_Locations]));
					}
					else Locations.Add(null);
				}
			}
			else Locations = null; 
		} //-- stLocationList

		//-- Процедура для освобождения памяти при принудительном уничтожении
		public void Clear()
		{
			//-- Locations - List<clLocation>
			if (Locations != null) { Locations.Clear(); }
		} //-- Clear

		//-- Функция клонирования объекта
		public stLocationList Clone()
		{
			// Uses the deep-copying constructor, so the clone gets its own list and its own copies
			// of non-static elements.
			return new stLocationList(this);
		} //-- Clone 

		//-- SerializeToBinFile - Сериализация в файл
		public void SerializeToBinFile(string fileName)
		{
			// Writes the compact format, which has no field headers, so it can only be read back
			// by DeserializeBin.
			File.WriteAllBytes(fileName, SerializeBin());
		} //-- SerializeToBinFile 

		//-- SerializeToBinFileZip - Сериализация в файл со сжатием
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		} //-- SerializeToBinFileZip 

		//-- Сериализация в массив
		public byte[] SerializeBin()
		{
			// The writer is disposed only after ToArray has captured its contents.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		} //-- SerializeBin 

		//-- SerializeBinZip - Сериализация в массив со сжатием
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		} //-- SerializeBinZip 

		//-- Сериализация в массив
		public void SerializeBin(GBufferWriter bw)
		{
			//-- Сериализация - Locations 
			if (Locations == null) bw.Write(-1);
			else
			{
				// Layout: Int32 count (or -1 for a null list), then per element either -1, or -2
				// followed by an Int64 static ID, or an Int32 hash followed by the body the first
				// time that hash appears.
				bw.Write(Locations.Count);
				for (int _Locations = 0; _Locations < Locations.Count; _Locations++)
				{
					if (Locations[_Locations] == null) bw.Write(-1);
					else if (Locations[_Locations].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Locations[_Locations].Static_ObjectID);
					}
					else
					{
						// Duplicates are detected by HashID in the writer's saved set. Example:
						// the list [A, B, A] writes 3, hashA, bodyA, hashB, bodyB, hashA, and the
						// reader's back-reference table turns the third entry back into A.
						int hashcode = Locations[_Locations].HashID;
						bw.Write(hashcode);
						if (!bw.ContainSavedObject(hashcode))
						{
							bw.AddToSaveObject(hashcode);
							Locations[_Locations].SerializeBin(bw);
						}
					}
				}
			}

		} //-- SerializeBin 

		//-- SerializeToBinFileVersionSafe - Сериализация в файл
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		} //-- SerializeToBinFileVersionSafe 

		//-- SerializeToBinFileVersionSafeZip - Сериализация в файл со сжатием
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		} //-- SerializeToBinFileVersionSafeZip 

		//-- Сериализация в массив
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		} //-- SerializeBinVersionSafe 

		//-- SerializeBinVersionSafeZip - Сериализация в массив со сжатием
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		} //-- SerializeBinVersionSafeZip 

		//-- Сериализация в массив
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			//-- Сериализация - stLocationList Locations
			bw.Write(1); //-- Количество полей
			// Field header, in order: field count 1, HashID string, HashName string, then an Int32
			// slot for the position where the next field begins.
			bw.Write(Utils.GetHash(6576287371179527403L, 8233199136616433080L)); //-- HashID структуры
			bw.Write(Utils.GetHash("Locations", "List<clLocation>")); //-- HashName структуры
			// p1 records where the placeholder goes. Its value is overwritten once the field has
			// been written.
			int p1 = bw.Position;
			bw.Write(p1); //-- Резервирование места для указателя продолжения
			//-- Locations 
			if (Locations == null) bw.Write(-1);
			else
			{
				bw.Write(Locations.Count);
				for (int _Locations = 0; _Locations < Locations.Count; _Locations++)
				{
					if (Locations[_Locations] == null) bw.Write(-1);
					else if (Locations[_Locations].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Locations[_Locations].Static_ObjectID);
					}
					else
					{
						int hashcode = Locations[_Locations].HashID;
						bw.Write(hashcode);
						if (!bw.ContainSavedObject(hashcode))
						{
							bw.AddToSaveObject(hashcode);
							// Nested objects are also written version-safe, which is what the
							// registered reader expects when it calls
							// loc.DeserializeBinVersionSafe.
							Locations[_Locations].SerializeBinVersionSafe(bw);
						}
					}
				}
			}

			//-- Сериализация - Закрытие структуры
			int p2 = bw.Position;
			// Back-patching: seek to the placeholder, write the end position p2, then return to p2
			// so later writes append after this field. Readers use that value as NextPos to skip
			// the field.
			bw.Position = p1;
			bw.Write(p2);
			bw.Position = p2;
		} //-- SerializeBinVersionSafe

		//-- Процедура десериализации файла
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored, and the struct keeps its current contents.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		} //-- DeserializeFromBinFile

		//-- Процедура десериализации zip-файла
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		} //-- DeserializeFromBinFileZip

		//-- Процедура десериализации массива
		public void DeserializeBin(byte[] data)
		{
			// Starts reading at offset 0 of the array, and the reader is disposed when reading
			// ends.
			using (GBufferReader br = new GBufferReader(data, 0)) { DeserializeBin(br); }
		} //-- DeserializeBin

		//-- Процедура десериализации zip-массива
		public void DeserializeBinZip(byte[] data)
		{
			byte[] datax = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(datax, 0)) { DeserializeBin(br); }
		} //-- DeserializeBinZip

		//-- Процедура десериализации
		public void DeserializeBin(GBufferReader br)
		{
			// Mirrors SerializeBin tag by tag. Any change to one method's layout must be made in
			// the other too.
			int ObjectType = 0, CountElements = 0;
			//-- десериализация - Locations 
			CountElements = br.ReadInt32();
			if (CountElements == -1) Locations = null;
			else
			{
				// The existing list is replaced, not appended to.
				Locations = new List<clLocation>();
				for (int _CountElements = 0; _CountElements < CountElements; _CountElements++)
				{
					ObjectType = br.ReadInt32();
					if (ObjectType == -1) Locations.Add(null);
					else if (ObjectType == -2)
					{
						long StaticObjectID = br.ReadInt64();
						if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) Locations.Add((clLocation)ClassCreator.StaticObjects[StaticObjectID]);
						else Locations.Add(null);
					}
					else if (br.ContainReadObject(ObjectType)) Locations.Add((clLocation)br.GetReadObject(ObjectType));
					else
					{
						clLocation loc = ClassCreator.Create(br.ReadString()) as clLocation;
						if (loc != null)
						{
							br.AddToReadObject(ObjectType, loc);
							loc.DeserializeBin(br);
						}
						Locations.Add(loc);
					}
				}
			}
		} //-- DeserializeBin

		//-- функция Десериализации объекта структуры
		public static stLocationList DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) { return DeserializeObject(br); }
		} //-- DeserializeObject
		public static stLocationList DeserializeObject(GBufferReader br)
		{
			// Starts from a default struct, whose Locations is null, and fills it from the stream.
			stLocationList obj = new stLocationList();
			obj.DeserializeBin(br);
			return obj;
		} //-- DeserializeObject

		//-- функция Десериализации из версии 1
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Returns false when any exception occurs while reading. The message goes to Error,
			// and fields assigned before the failure keep their new values.
			bool fl = true;
			try
			{
				// The leading Int32 says how many self-describing fields follow, and each one is
				// handled on its own.
				for (int CountField = br.ReadInt32(), i = 0; i < CountField; i++) { DeserializeFieldVersionSafe(br); }
			}
            catch (Exception ex)
			{
				fl = false;
				Error.AddError(ex.Message, "");
			}
			return fl;
		} //-- DeserializeBinVersionSafe

		//-- функция десериализации поля в версии 1
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Reads the header that SerializeBinVersionSafe wrote: HashID, HashName, then the
			// absolute position just past the field body.
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int NextPos = br.ReadInt32();
			//-- Выбор функции чтения поля
			if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, ref this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID stLocationList." + hashName + " not found. Try load by hashName...", "");
				// Falls back to the name key when the ID key is not registered, and logs that it
				// did so.
				if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, ref this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName stLocationList." + hashName + " not found. Goto next field.", "");
					// When neither key is known, the position jumps to NextPos so the unknown
					// field body is skipped.
					br.Position = NextPos;
				}
			}
		} //-- DeserializeFieldVersionSafe 

		//-- процедура десериализации zip-файла в версии 1
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// The success flag from the GBufferReader overload is discarded on this path.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		} //-- DeserializeFromBinFileVersionSafeZip 

		//-- процедура десериализации файла в версии 1
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		} //-- DeserializeFromBinFileVersionSafe 

		//-- процедура десериализации массива в версии 1
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) { DeserializeBinVersionSafe(br); }
		} //-- DeserializeBinVersionSafe 

		//-- процедура десериализации zip-массива в версии 1
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] datax = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(datax, 0)) { DeserializeBinVersionSafe(br); }
		} //-- DeserializeBinVersionSafeZip 

		//-- функция Десериализации объекта структуры в версии 1
		public static stLocationList DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) { return DeserializeObjectVersionSafe(br); }
		} //-- DeserializeObjectVersionSafe
		public static stLocationList DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Like DeserializeObject, but for the version-safe layout. Read errors are logged
			// rather than thrown.
			stLocationList obj = new stLocationList();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		} //-- DeserializeObjectVersionSafe

		//-- Вычисляет максимальное количество записываемых данных
		public void CalcMaxSize(LogicEngine.ProgressCalc pc)
		{
			// Counts one progress unit per item that Save writes: object start and end, the
			// Locations header and Count, the list end, and one per null, static or repeated
			// element. First occurrences recurse into clLocation. Example: [null, static S] gives
			// 1 + 2 + 1 + 1 + 1 + 1 = 7, matching O, O, P, P, P, E, E.
			pc.MaxValue++;
			if (Locations != null)
			{
				pc.IncMax(1); pc.IncMax(1);
				for (int i = 0; i < Locations.Count; i++)
				{
					if (Locations[i] != null)
					{
						//-- Проверка на Static-object
						if (Locations[i].clLocation_ObjectID != 0)
						{
							pc.IncMax(1); //-- objID
						}
						else
						{
							// Repeats are tracked in pc.ObjSet by GetHashCode, the same test Save
							// uses against fs.ObjSet.
							if (!pc.ObjSet.Contains(Locations[i].GetHashCode()))
							{
								pc.ObjSet.Add(Locations[i].GetHashCode());
								Locations[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}

		//-- Сохранить объект в файл file_name
		public void Save(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			// The maximum is computed before writing so the progress counter has its range while
			// saving.
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Passing a non-empty objID makes the root item carry the class header.
				Save(fs, "stLocationList", "1743AA7B0B0B0CBB", ((uint)this.GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			// The file is written only after the saver is disposed, using the array captured
			// inside the using block.
			File.WriteAllBytes(fileName, data);
		} //-- Save

		//-- Сохранить объект в файл file_name
		public void SaveStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// SaveStr hands the file name to the saver, which writes to the file directly without
			// an intermediate array.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "stLocationList", "1743AA7B0B0B0CBB", ((uint)this.GetHashCode()).ToString(), "");
			}
		} //-- SaveStr

		//-- Рекурсивный метод сохранения объекта file_name
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			//-- Запись начала объекта OItem
			if (objID != "")
			{
				// With an objID, the start item carries class and field IDs. Without one, only
				// name, key and hash are written, as for nested list elements.
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1743AA7B0B0B0CBB", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}

			//---- Locations [List<clLocation>]
			if (Locations != null)
			{
				// The list header carries the field ID and element class ID that Load checks
				// before reading elements.
				fs.Write(new FSItem('O') { Name = "Locations", FieldID = "5B43AA857C0B0CEB", ListType = "List", FieldType = "Class", ClassID = "724232FE4F1345B8", Hash = ((uint)this.Locations.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Locations.Count.ToString() });
				for (int _Locations = 0; _Locations < this.Locations.Count; _Locations++)
				{
					if (this.Locations[_Locations] != null)
					{
						//-- Проверка на Static-object
						if (this.Locations[_Locations].clLocation_ObjectID != 0)
						{
							// Static elements are saved only by ID, and Load resolves them through
							// ClassCreator.StaticObjects.
							fs.Write(new FSItem('P') { Name = "Locations[" + _Locations + "]", StaticID = this.Locations[_Locations].clLocation_ObjectID.ToString() });
						}
						else
						{
							// Identity here is GetHashCode. The first occurrence writes the whole
							// nested object, and later ones write a P item holding only the hash.
							if (!fs.ObjSet.Contains(this.Locations[_Locations].GetHashCode()))
							{
								fs.ObjSet.Add(this.Locations[_Locations].GetHashCode());
								this.Locations[_Locations].Save(fs, "Locations[" + _Locations + "]", "", ((uint)this.Locations[_Locations].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "Locations[" + _Locations + "]", Hash = ((uint)this.Locations[_Locations].GetHashCode()).ToString() });
						}
					}
					else
					{
						// Null elements write a P item with the value "null" and no hash, which
						// Load leaves as null.
						fs.Write(new FSItem('P') { Name = "Locations[" + _Locations + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "Locations", FieldID = "5B43AA857C0B0CEB" });
			}

			//-- Запись Завершение объекта CItem
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

		} //-- Save - Locations

		//-- Загрузить объект из файла file_name
		public void Load(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			// A missing file is ignored and nothing is changed.
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		} //-- Load

		//-- Загрузить объект из файла file_name
		public void LoadStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		} //-- LoadStr 

		//-- Конструктор структуры
		public stLocationList(FileStringLoader sr)
		{
			//-- Для того что бы не ругалось при компиляции только
			this = new stLocationList();
			//-- Загрузка
			Load(sr);
		}

		//-- Загрузка объекта с потока file_name
		public void Load(FileStringLoader sr)
		{
			//-- Цикл чтения
			while (!sr.EndFile) 
			{
				// Reads items until this object's end item or end of file. Items whose FieldID
				// matches no case are consumed one at a time and ignored.
				FSItem fsi = sr.Read();
				//-- Завершение структуры объекта
				if (fsi.Mode == 'E') return;
				//-- stLocationList
				switch (fsi.FieldID)
				{
					//-- Locations
					case "5B43AA857C0B0CEB":
					// The list is loaded only when the header matches the saved list type, field
					// type and element class. Otherwise the skip at the end of the case consumes
					// the field.
					if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "724232FE4F1345B8")
					{
						//---- Locations
						fsi = sr.Read();
						int CountElem;
						// Count comes from the next item. If the text does not parse, the count is
						// 0.
						Int32.TryParse(fsi.Value, out CountElem);
						// Pre-sized with nulls so each element can be assigned by index, and any
						// entry that is not resolved stays null.
						Locations = new List<clLocation>(new clLocation[CountElem]); 
						for (int _Locations = 0; _Locations < CountElem; _Locations++)
						{
							fsi = sr.Read();
							// An early end marker for this field stops reading before Count is
							// reached.
							if (fsi.Mode == 'E' && fsi.FieldID == "5B43AA857C0B0CEB") { break; }
							//-- Проверяем возможно это static-object
							long StaticID = 0;
							// A StaticID of "0", an empty StaticID, or one that does not parse
							// leaves StaticID at 0, so the hash path is tried instead.
							if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") Int64.TryParse(fsi.StaticID, out StaticID);
							uint hash = 0;
							clLocation tmp_Locations = null;
							if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							{
								tmp_Locations = (clLocation)ClassCreator.StaticObjects[StaticID];
							}
							else
							{
								//-- Получим hashcode
								if(!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")  UInt32.TryParse(fsi.Hash, out hash);
								// A hash already in the loader's table is a back-reference to an
								// instance built earlier in this file.
								if (hash!=0 && sr.Exists(hash))
								{
									tmp_Locations = (clLocation)sr.Objects[hash];
								}
								else
								{
									// A P item here is either a null or a back-reference whose
									// hash is unknown, so the entry stays null. Only an O item
									// starts a nested object.
									if (fsi.Mode != 'P')
									{
										tmp_Locations = new clLocation();
										// Registered before the nested Load so that references to
										// it inside its own items resolve to this instance.
										if (hash != 0) sr.Objects[hash] = tmp_Locations;
										tmp_Locations.Load(sr);
									}
								}
							}
							Locations[_Locations] = tmp_Locations;
						} //-- Locations
					}
					// Unless the last item read was this field's end marker, items are consumed up
					// to that marker or end of file. For example, after a full element loop fsi is
					// still the last element's item, so the skip reads on to E Locations.
					if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "5B43AA857C0B0CEB"))
					{
						//-- Пропуск до конца поля
						while (true) { fsi = sr.Read(); if ((fsi.Mode == 'E' && fsi.FieldID == "5B43AA857C0B0CEB") || sr.EndFile) break; }
					}
					break;
				}
			} //-- Цикл чтения
		} //-- Load

		//-- Загрузить stLocationList из строки
		public void LoadMod(string data)
		{
			//-- Корневой элемент
			using (GStringReader sr = new GStringReader(data))
			{
					// The parsed tree is freed in finally, whether the modification succeeds or
					// throws.
					if (sr.RootObject != null)
					{
						var obj = sr.RootObject.ReadObject("stLocationList");
						try
						{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							//-- Рекурсивная загрузка
							LoadMod(obj);
						}
						}
						catch (Exception ex)
						{
							throw ex;
						}
						finally
						{
							//-- Освобождения ресурсов
							sr.RootObject.Free();
						}
					}
			}
		} //-- LoadMod структуры stLocationList

		//-- Загрузка объекта из строки
		public void LoadMod(ReadItem sr)
		{
			// Only entries with a non-zero StaticObjectID are applied. A match in the list is
			// modified in place, and an ID not found adds a new element.
			if (sr == null) return;
			int Index = 0;
			long StaticObjectID = 0;
			ReadItem r = null;
			ReadItem o = null;
			//-- Locations
			o=sr.ReadObject("Locations");
			if (o != null)
			{
				clLocation obj;
				foreach (KeyValuePair<string, ReadItem> kv in o.Fields)
				{
					//-- Получим StaticObjectID
					StaticObjectID = 0;
					if (kv.Value.Exists("StaticObjectID")) StaticObjectID = kv.Value.ReadInt64("StaticObjectID");
					if (StaticObjectID != 0)
					{
						//-- Ищем по StaticObjectID
						obj = null;
						// The lookup walks the current list, so Locations must be non-null when
						// there are entries with ids.
						foreach (clLocation itm in Locations)
						{
							if (itm != null && itm.Static_ObjectID == StaticObjectID)
							{
								obj = itm;
								break;
							}
						}
						if (obj!=null)
						{
							//-- Модификция
							obj.LoadMod(kv.Value);
						}
						else
						{
							//-- Создание объекта
							if (sr.Exists("Locations"))
							{
								obj = new clLocation();
								//-- Создание или чтение из теущей версии
								obj.LoadMod(kv.Value);
								//-- Добавление в массив
								Locations.Add(obj);
								// The new element receives the ID and is registered in both static
								// registries, so later lookups by that ID, such as binary -2 tags
								// or Load StaticID items, return it.
								if (kv.Value.Exists("StaticObjectID")) 
								{
									//-- Нужно установить в объект StaticObjectID
									obj.clLocation_ObjectID = kv.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clLocation_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clLocation_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
		} //-- LoadMod структуры stLocationList 

		//-- Загрузить stLocationList из строки
		public void InitMod(string data)
		{
			//-- Корневой элемент
			using (GStringReader sr = new GStringReader(data))
			{
					if (sr.RootObject != null)
					{
						var obj = sr.RootObject.ReadObject("stLocationList");
						try
						{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							//-- Рекурсивная загрузка
							InitMod(obj);
						}
						}
						catch (Exception ex)
						{
							throw ex;
						}
						finally
						{
							//-- Освобождения ресурсов
							sr.RootObject.Free();
						}
					}
			}
		} //-- InitMod структуры stLocationList

		//-- Инициализация stLocationList уже загруженного, установка ссылок и т.д.
		public void InitMod(ReadItem sr)
		{
			// Second pass after loading: it only calls InitMod on elements already in the list and
			// matched by static ID. It never adds elements and ignores entries with no ID.
			if (sr == null) return;
			int Index = 0;
			long StaticObjectID = 0;
			ReadItem r = null;
			ReadItem o = null;
			//-- Locations
			o=sr.ReadObject("Locations");
			if (o != null)
			{
				clLocation obj;
				foreach (KeyValuePair<string, ReadItem> kv in o.Fields)
				{
					//-- Получим StaticObjectID
					StaticObjectID = 0;
					if (kv.Value.Exists("StaticObjectID")) StaticObjectID = kv.Value.ReadInt64("StaticObjectID");
					if (StaticObjectID != 0)
					{
						//-- Ищем по StaticObjectID
						obj = null;
						foreach (clLocation itm in Locations)
						{
							if (itm != null && itm.Static_ObjectID == StaticObjectID)
							{
								obj = itm;
								break;
							}
						}
						if (obj!=null)
						{
							//-- Инициализация
							obj.InitMod(kv.Value);
						}
					}
				}
			}
		} //-- InitMod структуры stLocationList 

		//-- Serialize - сериализация структуры в строку
		public string Serialize(string tag_name)
		{
			// An empty tag name falls back to the struct name, and Deserialize does the same, so
			// the two agree on the default tag.
			if (tag_name == "") tag_name = "stLocationList";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		} //-- Serialize структуры stLocationList

		//-- Serialize - сериализация структуры в поток
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "stLocationList";
			if (sw == null) sw = new GStringWriter();
			//-- Сохранение структуры
			sw.WriteObject(tag_name);
			// ClassID is written first. Deserialize compares it with the same constant and rejects
			// mismatching data.
			sw.WriteField("ClassID", 1676370931754929339L);
			//-- Locations
			if (Locations != null)
			{
				sw.WriteObject("Locations");
				sw.WriteField("Count", this.Locations.Count);
				for (int _Locations = 0; _Locations < this.Locations.Count; _Locations++)
				{
					if (this.Locations[_Locations] != null)
					{
						//-- Проверка на Static-object
						if (this.Locations[_Locations].clLocation_ObjectID != 0)
						{
							// Static elements are written as an ObjectID field only, with no body.
							sw.WriteField("Locations[" + _Locations + "].ObjectID", this.Locations[_Locations].clLocation_ObjectID);
						}
						else
						{
							// The hash is written for every non-static element, and the body only
							// the first time it appears in this writer. Null elements write
							// nothing, and the reader leaves them null.
							sw.WriteField("Locations[" + _Locations + "].Hash", this.Locations[_Locations].GetHashCode());
							if (!sw.ObjSet.Contains(this.Locations[_Locations].GetHashCode()))
							{
								this.Locations[_Locations].Serialize(sw, "Locations[" + _Locations + "]");
								sw.ObjSet.Add(this.Locations[_Locations].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Locations");
			}
			sw.WriteEndObject(tag_name);
		} //-- Serialize структуры stLocationList

		//-- Десериализация структуры из строки
		public static stLocationList Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// The parsed tree is freed in finally, including when the constructor succeeds and
			// returns from inside the try.
			if (tag_name == "") tag_name = "stLocationList";
			//-- Корневой элемент
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var obj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							// Data with a different ClassID is not loaded, and the method falls
							// through to the default struct.
							if (obj.ReadInt64("ClassID") == 1676370931754929339L)
							{
								//-- Рекурсивная загрузка
								return new stLocationList(obj);
							}
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						//-- Освобождения ресурсов
						sr.RootObject.Free();
					}
				}
			}
			// Returned when the root, the tag or its fields are missing, or when ClassID does not
			// match. In that case Locations is null.
			return new stLocationList(); ;
		} //-- Deserialize структуры stLocationList

		//-- Десериализации структуры из строки
		public stLocationList(ReadItem sr, bool isStatic = false)
		{
			//-- Создание полей для value-type
			Locations = new List<clLocation>();
			// A null item gives a null list. A non-null item without a Locations object leaves the
			// empty list created above.
			if (sr != null)
			{
			int Index = 0;
			long ObjectID = 0;
			ReadItem o = null;
			//-- stLocationList Locations
			o = sr.ReadObject("Locations");
			if (o != null)
			{
				int CountElem = o.ReadInt32("Count");
				// Pre-sized with nulls so each element can be assigned by index, and unresolved
				// entries stay null.
				Locations = new List<clLocation>(new clLocation[CountElem]); 
				for (int _Locations = 0; _Locations < CountElem; _Locations++)
				{
					//-- Проверяем возможно это static-object
					if (o.Exists("Locations[" + _Locations + "].ObjectID"))
					{
						ObjectID = o.ReadInt64("Locations[" + _Locations + "].ObjectID");
						// A zero ObjectID, or one not in the registry, leaves that entry null.
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) Locations[_Locations] = (clLocation)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						// When neither the nested object nor its hash key is present, the entry is
						// left null, which is how null elements round-trip.
						if (!(o.Exists("Locations[" + _Locations + "]") || o.Exists("Locations[" + _Locations + "].Hash")))
						{
							continue;
						}
						// A non-zero hash already in the shared StringReader cache reuses that
						// instance. Otherwise a new element is read from the nested object and
						// cached under the hash afterward.
						Index = o.ReadInt32("Locations[" + _Locations + "].Hash");
						//-- Поищем в кэш-журнале
						if (Index!=0 && o.StringReader.Exists(Index))
						{
							Locations[_Locations] = (clLocation)o.StringReader.Objects[Index];
						}
						else
						{
							//-- В список объектов
							Locations[_Locations] = new clLocation();
							//-- Размещение в кэш-журнале
							ReadItem p = o.ReadObject("Locations[" + _Locations + "]");
							//-- Десериализация объекта
							Locations[_Locations].Deserialize(p, isStatic);
							//-- Разместить
							if(Index!=0) o.StringReader.Objects[Index] = Locations[_Locations];
						}
					}
				}
			}
			}
			else
			{
				Locations = null;
			}
		} //-- Deserialize структуры stLocationList 

	}
}
