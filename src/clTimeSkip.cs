/*
 * Holds a time-skip setting (a mode, a time value and an optional linked quest event) and converts
 * it to and from four formats: a fixed-order binary layout, a version-safe binary layout with a
 * header per field, tagged items for FileStringSaver and FileStringLoader, and a tree of named
 * fields for GStringWriter and GStringReader. In every format the event is written as nothing, as
 * the ID of a registered static object, or inline once per writer with later uses referring back
 * by hash. A shared event is therefore stored once and read back as one shared instance. Each
 * reader must consume exactly what its matching writer produced.
 */
namespace LogicEngine
{
	using  System;
	using  System.Collections.Generic;
	using  System.IO;
	using  System.Threading;

	public  class clTimeSkip : ISerializeBin
	{

		// Конструктор данных
		public clTimeSkip PrototypeObject = null;
		/// <summary>
		/// Stored as an Int32 in the binary formats and by name in the text formats; QuestProgress
		/// is the value Clear and the text loaders fall back to.
		/// </summary>
		public eTimeSkip Mode;
		public Int32 Time = 0;
		/// <summary>
		/// Held by reference: CopyFrom and the clone constructor copy the reference, and Clear
		/// calls Clear on the referenced event rather than dropping it.
		/// </summary>
		public clQuestEventType Event = null;

		/// <summary>
		/// Номер объекта
		/// </summary>
		public  Int64 clTimeSkip_ObjectID;

		// Номер объекта
		public Int64 Static_ObjectID { get { return clTimeSkip_ObjectID; } }

		public string EditorObjectName { get; set; }

		/// <summary>
		/// Хэш индекс экземпляра класса (нужен для правильно сохранения объекта)
		/// </summary>
		private int hashID;

		public override int GetHashCode() { return HashID; }
		/// <summary>
		/// Уникальный хэш ID для класса
		/// </summary>
		public int HashID
		{
			get
			{
				// Assigns a hash on first read if the field is still zero, so callers always get a
				// non-zero-checked value.
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		/// <summary>
		/// Adds nothing to the list here; a subclass may override it.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}

		/// <summary>
		/// Delegate method
		/// </summary>
		private delegate void DReadclTimeSkipField(GBufferReader br, clTimeSkip obj);
		/// <summary>
		/// Dictionary with read methods
		/// </summary>
		private static Dictionary<string, DReadclTimeSkipField> ReadField = new Dictionary<string, DReadclTimeSkipField>();

		/// <summary>
		/// Static constructor (initilize ReadField dictionary)
		/// </summary>
		static clTimeSkip()
		{
			// Each field reader is registered under two keys: the hash built from the numeric pair
			// and the hash built from the field and type names. DeserializeFieldVersionSafe tries
			// the first key and falls back to the second, matching the two header strings
			// SerializeBinVersionSafe writes.
			ReadField[Utils.GetHash("Mode", "eTimeSkip")] = ReadField[Utils.GetHash(2304080065799164916, 4321691419665533836)] = (GBufferReader br, clTimeSkip obj) =>
			{
				obj.Mode = (eTimeSkip)br.ReadInt32();
			};
			ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(5690787118440551774, 1)] = (GBufferReader br, clTimeSkip obj) =>
			{
				obj.Time = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Event", "clQuestEventType")] = ReadField[Utils.GetHash(2592310652454606472, 8413610927483072639)] = (GBufferReader br, clTimeSkip obj) =>
			{
				// The leading Int32 selects the encoding. -1 means null. -2 is followed by an
				// Int64 static ID, and a zero or unregistered ID gives null. A value already
				// registered in this reader reuses that object. Any other value is followed by a
				// class name that ClassCreator turns into a new event.
				int pos = 0;
				pos = br.ReadInt32();
				if (pos == -1)
					obj.Event = null;
				else if (pos == -2)
				{
					Int64 ID = br.ReadInt64();
					if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
						obj.Event = (clQuestEventType)ClassCreator.StaticObjects[ID];
					else
						obj.Event = null;
				}
				else if (br.ContainReadObject(pos))
					obj.Event = (clQuestEventType)br.GetReadObject(pos);
				else
				{
					obj.Event = ClassCreator.Create(br.ReadString()) as clQuestEventType;
					if (obj.Event != null)
					{
						// The event is registered before its own data is read, so references back
						// to it inside that data resolve to this instance.
						br.AddToReadObject(pos, obj.Event);
						obj.Event.DeserializeBinVersionSafe(br);
					}
				}
			};
		}

		/// <summary>
		/// Action on Create object (all objects aply that )
		/// </summary>
		public static Action<clTimeSkip> OnObjectCreated;

		public clTimeSkip()
		{
			// The hook runs before the caller or a deserializer fills any field, so it sees
			// default values.
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		~clTimeSkip()
		{
		}

		/// <summary>
		/// Copy from object
		/// </summary>
		public void CopyFrom(clTimeSkip obj)
		{
			// A null source leaves this object unchanged.
			if (obj == null)
				return;

			this.Mode = obj.Mode;
			this.Time = obj.Time;
			this.Event = obj.Event;
		}

		/// <summary>
		/// Clone constructor
		/// </summary>
		public clTimeSkip(clTimeSkip obj)
		{
			// Unlike the parameterless constructor, this neither sets hashID (HashID assigns one
			// on first read) nor raises OnObjectCreated; a null source gives default values.
			if (obj == null)
				return;

			Mode = obj.Mode;
			Time = obj.Time;
			if (obj.Event != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Event.Static_ObjectID))
				{
					Event = obj.Event;
				}
				else
				{
					Event = obj.Event;
				}
			}
			else
				Event = null;
		}

		/// <summary>
		/// Clear values
		/// </summary>
		public void Clear()
		{
			Mode = eTimeSkip.QuestProgress;
			Time = 0;
			if (Event != null)
				Event.Clear();
		}

		/// <summary>
		/// Clone current object
		/// </summary>
		public clTimeSkip Clone()
		{
			return new clTimeSkip(this);
		}

		/// <summary>
		/// Сохранить выделенные Prm данные на диск в бинарном формате с сжатием данных
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			// Writes the uncompressed SerializeBin output; the Zip variant below passes the bytes
			// through Utils.CompressData first.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Сохранить выделенные Prm данные на диск в бинарном формате
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Сохранить данные в бинарном формате с сжатием данных
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сохранить выделенные Prm данные
		/// </summary>
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сохранить данные в бинарном формате
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// Layout: class name, Mode as Int32, Time as Int32, then the event marker.
			// DeserializeBin(byte[]) skips the name and DeserializeBin(GBufferReader) reads the
			// rest in this order.
			bw.Write("clTimeSkip");
			bw.Write((Int32)Mode);
			bw.Write(Time);
			// The event is written as -1 when null, as -2 plus its Int64 static ID when registered
			// as static, or else as its HashID. The event's full data follows only the first time
			// this writer sees that hash; later references write just the hash, which the reader
			// resolves through its read-object table.
			if (Event == null)
				bw.Write(-1);
			else if (Event.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Event.Static_ObjectID);
			}
			else
			{
				Int32 HashPos = Event.HashID;
				bw.Write(HashPos);
				if (!bw.ContainSavedObject(HashPos))
				{
					bw.AddToSaveObject(HashPos);
					Event.SerializeBin(bw);
				}
			}
		}

		/// <summary>
		/// Сохранить выделенные Prm данные на диск в бинарном формате
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Сохранить выделенные Prm данные на диск в бинарном формате с сжатием данных
		/// </summary>
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// Сохранить данные в бинарном формате
		/// </summary>
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сохранить выделенные Prm данные
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сохранить данные в бинарном формате
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Version-safe layout: class name, field count, then per field the numeric-pair hash
			// key, the name-and-type key, an Int32 end position and the value. The count 3 must
			// match the number of fields written below.
			bw.Write("clTimeSkip");
			bw.Write(3);
			bw.Write(Utils.GetHash(2304080065799164916, 4321691419665533836));
			bw.Write(Utils.GetHash("Mode", "eTimeSkip"));
			// A placeholder is written, then the value, then the writer seeks back to overwrite
			// the placeholder with the position just past the value and returns to the end. For
			// example, if the placeholder sits at 40 and an Int32 takes four bytes, the value
			// fills 44 to 47 and 48 replaces the placeholder. A reader that does not know the
			// field can jump straight past it.
			int oldPos = bw.Position;
			bw.Write(oldPos);
			bw.Write((Int32)Mode);
			int endPos = bw.Position;
			bw.Position = oldPos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(5690787118440551774, 1));
			bw.Write(Utils.GetHash("Time", "int"));
			oldPos = bw.Position;
			bw.Write(oldPos);
			bw.Write(Time);
			endPos = bw.Position;
			bw.Position = oldPos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(2592310652454606472, 8413610927483072639));
			bw.Write(Utils.GetHash("Event", "clQuestEventType"));
			oldPos = bw.Position;
			bw.Write(oldPos);
			if (Event == null)
				bw.Write(-1);
			else if (Event.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Event.Static_ObjectID);
			}
			else
			{
				Int32 HashPos = Event.HashID;
				bw.Write(HashPos);
				if (!bw.ContainSavedObject(HashPos))
				{
					bw.AddToSaveObject(HashPos);
					// A nested event uses the version-safe form too, matching the reader's call to
					// DeserializeBinVersionSafe on it.
					Event.SerializeBinVersionSafe(bw);
				}
			}
			// This end position covers any inline event data written above.
			endPos = bw.Position;
			bw.Position = oldPos;
			bw.Write(endPos);
			bw.Position = endPos;
		}

		/// <summary>
		/// Десериализация из бинарного файла
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Десериализация из бинарного файла
		/// </summary>
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Десериализация данных из памяти
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name written first by SerializeBin.
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализация данных из памяти
		/// </summary>
		public void DeserializeBinZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализация данных из памяти
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			// This reads the layout of SerializeBin(GBufferWriter) without the leading class name
			// string, so the caller must have consumed it already.
			int pos = 0;
			Mode = (eTimeSkip)br.ReadInt32();
			Time = br.ReadInt32();
			pos = br.ReadInt32();
			if (pos == -1)
				Event = null;
			else if (pos == -2)
			{
				// A zero or unregistered static ID gives null rather than an error.
				Int64 ID = br.ReadInt64();
				if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
					Event = (clQuestEventType)ClassCreator.StaticObjects[ID];
				else
					Event = null;
			}
			else if (br.ContainReadObject(pos))
				Event = (clQuestEventType)br.GetReadObject(pos);
			else
			{
				Event = ClassCreator.Create(br.ReadString()) as clQuestEventType;
				if (Event != null)
				{
					// The event is registered under its hash before its fields are read, so back
					// references inside it resolve to the same instance.
					br.AddToReadObject(pos, Event);
					Event.DeserializeBin(br);
				}
			}
		}

		/// <summary>
		/// Десериализация данных в новый экземпляр класса из памяти
		/// </summary>
		public static clTimeSkip DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Десериализация данных в новый экземпляр класса из памяти
		/// </summary>
		public static clTimeSkip DeserializeObject(GBufferReader br)
		{
			// Built through the parameterless constructor, so OnObjectCreated fires before any
			// field is read.
			clTimeSkip retValue = new clTimeSkip();
			retValue.DeserializeBin(br);
			return retValue;
		}

		/// <summary>
		/// Десериализация данных из памяти с проверкой версий
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool Result = true;
			try
			{
				// The field count comes first. Any exception while reading fields is logged
				// through Error.AddError and reported as false, and fields already read keep their
				// new values.
				int cnt = br.ReadInt32();
				for (int i = 0; i < cnt; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception Exc)
			{
				Result = false;
				Error.AddError(Exc.Message, "");
			}
			return Result;
		}

		/// <summary>
		/// Десериализация Field из памяти с проверкой версий
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Начинаем с чтения заголовка
			string HashID = br.ReadString();
			string HashName = br.ReadString();
			// oldPos holds the end position the writer patched in after the value. It is used only
			// when the field is unknown; a known reader must consume exactly the value's bytes.
			int oldPos = br.ReadInt32();
			// берем Hash - код из строки массива функций по заполнению полей
			if (ReadField.ContainsKey(HashID))
				ReadField[HashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clTimeSkip." + HashName +" not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(HashName))
					ReadField[HashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clTimeSkip." + HashName + " not found. Goto next field.", "");
					// Neither key matched, so the reader jumps past this field's value to the next
					// header.
					br.Position = oldPos;
				}
			}
		}

		/// <summary>
		/// Десериализация из бинарного файла
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// The decompressed bytes go through the byte[] overload, which skips the leading
				// class name.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Десериализация из бинарного файла
		/// </summary>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Десериализация данных из памяти
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализация данных из памяти
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализация данных из памяти с сохранением в новый экземпляр класса 
		/// </summary>
		public static clTimeSkip DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализация данных из памяти с сохранением в новый экземпляр класса 
		/// </summary>
		public static clTimeSkip DeserializeObjectVersionSafe(GBufferReader br)
		{
			clTimeSkip retValue = new clTimeSkip();
			retValue.DeserializeBinVersionSafe(br);
			return retValue;
		}

		// расчет размера пакуемых данных
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counting follows Save's branches: one unit for the opening item and one for the
			// closing item. Mode and Time count only when non-zero. A static event counts once. A
			// first-seen inline event is counted through its own CalcMaxSize, and a repeated event
			// counts once more for its hash reference.
			pc.MaxValue++;
			if (Mode != 0) pc.IncMax(1);
			if (Time != 0) pc.IncMax(1);
			if (Event != null)
			{
				if (Event.clQuestEventType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Event.GetHashCode()))
					{
						pc.ObjSet.Add(Event.GetHashCode());
						Event.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Сохранение объекта в строку
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			// The progress maximum is computed before any item is written. The items are collected
			// in memory and then written to the file in one call, while SaveStr hands the file
			// name to the saver itself.
			if (prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The object's item hash is its GetHashCode cast to uint, the same form Event
				// references use below.
				Save(fs, "clTimeSkip", "4FF9BC592F048F82", ((uint)GetHashCode()).ToString(), "");
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		/// <summary>
		/// Сохранение объекта в строку
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clTimeSkip", "4FF9BC592F048F82", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Сохранение объекта в строку
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An 'O' item opens the object, carrying class and field IDs only when objID is
			// non-empty. 'P' items carry the fields, and the closing 'E' item repeats the name and
			// field ID.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4FF9BC592F048F82", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Mode and Time are left out when zero, so Load keeps whatever values the target
			// already has for them.
			if (Mode != 0) fs.Write(new FSItem('P') { Name = "Mode", FieldID = "1FF9BC9CC00493F4", FieldType = "Enum", ClassID = "3BF9BB72EA048B8C", Value = Mode.ToString() });  // поле класса
			if (Time != 0) fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "4EF9BCBBAF04955E", Value = Time.ToString() });  // поле класса
			if (Event != null)
			{
				if (Event.clQuestEventType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Event", ClassID = "74C3268FB2F9307F", FieldType = "Class", FieldID = "23F9BCCDC3049688", StaticID = Event.clQuestEventType_ObjectID.ToString() });
				}
				else
				{
					// The hash is recorded before the nested save, so any reference back to this
					// event inside its own data is written as a hash item instead of recursing.
					if (!fs.ObjSet.Contains(Event.GetHashCode()))
					{
						fs.ObjSet.Add(Event.GetHashCode());
						Event.Save(fs, "Event", "23F9BCCDC3049688", ((uint)Event.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Event", Hash = ((uint)Event.GetHashCode()).ToString(), ClassID = "74C3268FB2F9307F", FieldType = "Class", FieldID = "23F9BCCDC3049688" });
				}
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });//closed
		}

		/// <summary>
		/// Загрузка объекта
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg))
				{
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Загрузка объекта
		/// </summary>
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}
		/// <summary>
		/// Загрузка объекта
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			// Reads until an 'E' item or the end of data. Nested objects consume their own closing
			// items in their Load calls, so the first 'E' seen here closes this object; items with
			// unknown field IDs are ignored.
			while (!sr.EndFile)
			{
				FSItem itm = sr.Read();
				if (itm.Mode == 'E') break;
				switch (itm.FieldID)
				{
					case "1FF9BC9CC00493F4": if (itm.FieldType == "Enum" && itm.ClassID == "3BF9BB72EA048B8C")
						{
							if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "1FF9BC9CC00493F4"))
							{
								eTimeSkip vtmp = eTimeSkip.QuestProgress;
								// An empty value keeps QuestProgress. A value TryParse rejects
								// gives eTimeSkip's zero value, because TryParse resets its out
								// argument on failure.
								if (!string.IsNullOrEmpty(itm.Value)) Enum.TryParse<eTimeSkip>(itm.Value, out vtmp);
								Mode = vtmp;
							}
						}
						else if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "1FF9BC9CC00493F4"))
						{
							// When the field ID matches but the type or class ID does not, items
							// are skipped up to and including the 'E' item with this field ID.
							do
								itm = sr.Read();
							while ((itm.Mode != 'E' || itm.FieldID != "1FF9BC9CC00493F4") && !sr.EndFile);
						}
						break;
					case "4EF9BCBBAF04955E": if (itm.FieldType == "Int")
						{
							if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "4EF9BCBBAF04955E"))
								Time = itm.AsInt();
						}
						else if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "4EF9BCBBAF04955E"))
						{
							do
								itm = sr.Read();
							while ((itm.Mode != 'E' || itm.FieldID != "4EF9BCBBAF04955E") && !sr.EndFile);
						}
						break;
					case "23F9BCCDC3049688": if (itm.FieldType == "Class" && itm.ClassID == "74C3268FB2F9307F")
						{
							if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "23F9BCCDC3049688"))
							{
								Int64 ID = 0;
								uint Hash = 0;
								clQuestEventType vtmp = null;

								// Lookup order: a static ID found in ClassCreator.StaticObjects,
								// then a hash already loaded by this loader. Otherwise, and only
								// for an opening item rather than a 'P' reference, a new event is
								// created and stored under its hash before loading, so back
								// references resolve to it.
								if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0") Int64.TryParse(itm.StaticID, out ID);
								if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
									vtmp = (clQuestEventType)ClassCreator.StaticObjects[ID];
								else
								{
									if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0") uint.TryParse(itm.Hash, out Hash);
									if (Hash != 0 && sr.Exists(Hash))
									{
										vtmp = (clQuestEventType)sr.Objects[Hash];
									}
									else
									{
										if (itm.Mode != 'P')
										{
											vtmp = new clQuestEventType();
											if (Hash != 0) sr.Objects[Hash] = vtmp;
											vtmp.Load(sr);
										}
									}
								}
								// Assigned even when nothing resolved, so an unresolved reference
								// clears Event.
								Event = vtmp;
							}
						}
						else if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "23F9BCCDC3049688"))
						{
							do
								itm = sr.Read();
							while ((itm.Mode != 'E' || itm.FieldID != "23F9BCCDC3049688") && !sr.EndFile);
						}
						break;
				}
			}
		}

		// загрузка объекта из строки
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				// The root tree is freed in the finally block whether or not applying the fields
				// throws; an object with no fields is left untouched.
				if (sr.RootObject != null)
				{
					ReadItem itemObj = sr.RootObject.ReadObject("clTimeSkip");
					try
					{
						if (itemObj != null && itemObj.Fields != null && itemObj.Fields.Count > 0)
						{
							LoadMod(itemObj);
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

		// загрузка объекта из строки
		public void LoadMod(ReadItem sr)
		{
			// Applies only the fields present in the item and leaves the others unchanged. An
			// event with ValueID is looked up in AllStaticObjects, and a zero or unknown ID keeps
			// the current Event. Without ValueID, the nested item is applied to the existing Event
			// object.
			if (sr == null) return;
			int hash = 0;
			Int64 ID = 0;
			ReadItem objItem = null;
			string value = "";
			if (sr.Exists("Mode"))
			{
				eTimeSkip vtmp = eTimeSkip.QuestProgress;
				value = sr.ReadString("Mode");
				if (!string.IsNullOrEmpty(value)) Enum.TryParse<eTimeSkip>(value, out vtmp);
				Mode = vtmp;
			}
			if (sr.Exists("Time"))
			{
				Time = sr.ReadInt32("Time");
			}
			if (sr.Exists("Event"))
			{
				objItem = sr.ReadObject("Event");
				if (objItem != null)
				{
					if (objItem.Exists("ValueID"))
					{
						ID = objItem.ReadInt64("ValueID");
						if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID))
							Event = (clQuestEventType)ClassCreator.AllStaticObjects[ID];
					}
					else
					{
						Event.LoadMod(objItem);
					}
				}
			}
		}
		// загрузка объекта из строки
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem itemObj = sr.RootObject.ReadObject("clTimeSkip");
					try
					{
						if (itemObj != null && itemObj.Fields != null && itemObj.Fields.Count > 0)
						{
							InitMod(itemObj);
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

		// загрузка объекта из строки
		public void InitMod(ReadItem sr)
		{
			// Applies only the Event reference, and only through a ValueID found in
			// AllStaticObjects; Mode, Time and inline event data are ignored.
			if (sr == null) return;
			int hash = 0;
			Int64 ID = 0;
			ReadItem objItem = null;
			string value = "";
			if (sr.Exists("Event"))
			{
				objItem = sr.ReadObject("Event");
				if (objItem != null)
				{
					if (objItem.Exists("ValueID"))
					{
						ID = objItem.ReadInt64("ValueID");
						if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID))
							Event = (clQuestEventType)ClassCreator.AllStaticObjects[ID];
					}
				}
			}
		}

		// Сериализация в строку. Tag_name - Tag нутри которого идет запись (byName не рекомендуется - очень сильно тормозит).
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clTimeSkip";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		// Сериализация в строку
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clTimeSkip";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string, ...) checks this ClassID before reading fields. Mode is written
			// by name only when non-zero, while Time is always written.
			sw.WriteField("ClassID", 5762844289424199554);
			if (Mode != 0) sw.WriteField("Mode", Mode.ToString());
			sw.WriteField("Time", Time);
			if (Event != null)
			{
				if (Event.clQuestEventType_ObjectID != 0)
				{
					sw.WriteField("Event.ObjectID", Event.clQuestEventType_ObjectID);
				}
				else
				{
					// Event.Hash is always written. The nested 'Event' object is written only when
					// the hash is not yet in this writer's ObjSet.
					sw.WriteField("Event.Hash", Event.GetHashCode());
					if (!sw.ObjSet.Contains(Event.GetHashCode()))
					{
						Event.Serialize(sw, "Event");
						sw.ObjSet.Add(Event.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}

		// Десериализация из строки. Tag_name - Tag нутри которого идет запись (byName не рекомендуется - очень сильно тормозит).
		public static clTimeSkip Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clTimeSkip";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem itemObj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (itemObj != null && itemObj.Fields != null && itemObj.Fields.Count > 0)
						{
							// Whenever the tag has fields, a new object is returned, but it is
							// filled only if ClassID matches; otherwise it keeps its defaults.
							// Null is returned when the root or the tag is missing or empty.
							clTimeSkip obj = new clTimeSkip();
							Int64 classID = itemObj.ReadInt64("ClassID");
							if (classID == 5762844289424199554) obj.Deserialize(itemObj, isStatic);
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

		// Десериализация из Item.
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Event is cleared first, so an absent or unresolved reference leaves null.
			Event = null;
			if (sr != null)
			{
				int hash = 0;
				Int64 ID = 0;
				string value = "";
				// With isStatic, a non-zero StaticObjectID registers this instance in
				// AllStaticObjects unless that ID is already taken.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clTimeSkip_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clTimeSkip_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clTimeSkip_ObjectID)) ClassCreator.AllStaticObjects[clTimeSkip_ObjectID] = this;
				}
				eTimeSkip vtmp = eTimeSkip.QuestProgress;
				value = sr.ReadString("Mode");
				if (!string.IsNullOrEmpty(value)) Enum.TryParse<eTimeSkip>(value, out vtmp);
				Mode = vtmp;
				Time = sr.ReadInt32("Time");
				// A static event is resolved through StaticObjects. Otherwise a hash already known
				// to the StringReader is reused; failing that, a new event is built from the
				// nested 'Event' item and registered under its hash after loading.
				if (sr.Exists("Event.ObjectID"))
				{
					ID = sr.ReadInt64("Event.ObjectID");
					if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
						Event = (clQuestEventType)ClassCreator.StaticObjects[ID];
				}
				else if (sr.Exists("Event") || sr.Exists("Event.Hash"))
				{
					hash = sr.ReadInt32("Event.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Event = (clQuestEventType)sr.StringReader.Objects[hash];
					}
					else
					{
						Event = new clQuestEventType();
						ReadItem objItem = sr.ReadObject("Event");
						Event.Deserialize(objItem, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Event;
					}
				}
			}
		}
	}
}
