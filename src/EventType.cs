using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Event type with a tag-based name and a subclass level range. The rules for adding a field
    /// are the same as for clGameSettings: update every format method and the ReadField table.
    /// </summary>
    public class EventType : ISerializeBin
    {
		/// <summary>
		/// Создается, когда новый объект создается
		/// </summary>
		public static Action<EventType> OnObjectCreated = null;
		public long EventType_ObjectID;
		public string EditorObjectName	{get;set;}
		public long Static_ObjectID => EventType_ObjectID;
	    private static Dictionary<string, DReadEventTypeField> ReadField = new Dictionary<string, DReadEventTypeField>();

	    static EventType()
	    {
			// Each field is registered under both keys. The reader type must match what
			// SerializeBinVersionSafe writes: Int64 for Name, Int32 for the levels.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(0x5B1D6ECAF3057E30, 8)] = ((br, obj) =>
					{
						obj.Name_TagID = br.ReadInt64();
					});
			ReadField[Utils.GetHash("MinLevel", "int")] = ReadField[Utils.GetHash(0x331D6EEC070586DE, 1)] = ((br, obj) =>
					{
						obj.MinLevel = br.ReadInt32();
					});
			ReadField[Utils.GetHash("MaxLevel", "int")] = ReadField[Utils.GetHash(0x7F1D6EF037058850, 1)] = ((br, obj) =>
					{
						obj.MaxLevel = br.ReadInt32();
					});
	    }
        //base
	    private delegate void DReadEventTypeField(GBufferReader br, EventType obj);
	    /// <summary> Имя </summary>
        public string Name { get {if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID); else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));} }

        private Int32 hashID = 0;
        /// <summary> Хэш этого объекта </summary>
        public Int32 HashID 
		{ 
			get
			{ 
				// Objects made by the copy constructor start with hashID 0, and the hash is
				// assigned here on first read.
				if (hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID; 
			}
		}
	
		public EventType PrototypeObject = null;
		public DOnGetTagValue<EventType> OnGetTag_Name = null;
		//Имя
		public Int64 Name_TagID = 6565525649715723824; //5B1D6ECAF3057E30
		/// <summary>
		/// Not written by any serializer, so Logic is lost on every save/load round trip. Only the
		/// copy paths carry it.
		/// </summary>
		public dEventLogic Logic = null;
		//Минимальный уровень сабкласса, когда доступно событие
		public Int32 MinLevel = 0;
		//Максимальный уровень сабкласса, когда доступно событие
		public Int32 MaxLevel = 0;
	

		public EventType()
		{
			hashID = ClassCreator.NewHash;
				    
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		
        public virtual void GetFieldList(List<object> list, Boolean goInDeep = false)
        { 
			if (list == null) return;
			
        }

		public virtual void GetAbilityFieldList(List<object> list, Boolean goInDeep = false)
		{
			if (list == null) return;
			
		}

        /// <summary> Деструктор. Вызывается, когда объект удаляется сборщиком мусора </summary>
        ~EventType() 
        {
        }

        /// <summary> Скопировать из переданного объекта в свой </summary>
		public void CopyFrom(EventType obj)
		{ 
			// Copies the name tag, Logic and the levels, like the copy constructor.
			if (obj == null) return ;
			Name_TagID = obj.Name_TagID;
			Logic = obj.Logic;
			MinLevel = obj.MinLevel;
			MaxLevel = obj.MaxLevel;
	
		}

		/// <summary>
		/// Does not chain to the default constructor, so hashID stays 0 and OnObjectCreated is not
		/// raised. A null source leaves the field defaults, including the default Name_TagID.
		/// </summary>
		public EventType(EventType obj)
		{
			if (obj == null) return;
			Name_TagID = obj.Name_TagID;
			Logic = obj.Logic;
			MinLevel = obj.MinLevel;
			MaxLevel = obj.MaxLevel;
	
		}

        /// <summary> Простые поля сделать в дефолтные </summary>
        public void Clear()
        { 
			MinLevel = 0;
			MaxLevel = 0;
	
        }

        /// <summary> Сделать копию </summary>
        public EventType Clone() { return new EventType(this); }

		#region Serialize Bin

		/// <summary> Serialize obj to file without hash codes. (unsafe) </summary> 
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary> Serialize obj to file without hash codes. (unsafe) </summary> 
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin().CompressData());
		}

		/// <summary> Serialize obj to array without hash codes. (unsafe) </summary> 
		public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

		/// <summary> Serialize obj to array without hash codes. (unsafe) </summary> 
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray().CompressData();
			}
		}
    
        /// <summary> Serialize obj without hash codes. (unsafe) </summary> 
        public void SerializeBin(GBufferWriter bw)
        {
			// The type name comes first, and DeserializeBin does not read it. The fields follow in
			// a fixed order: Int64, Int32, Int32.
			bw.Write("EventType");
			bw.Write(Name_TagID);
			bw.Write(MinLevel);
			bw.Write(MaxLevel);

        }
        #endregion

		#region Serialize BinVersionSafe

		/// <summary> Serialize obj to file with hash codes. (very safe) </summary> 
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary> Serialize obj to file with hash codes. (very safe) </summary> 
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
		}

		/// <summary> Serialize obj to array with hash codes. (very safe) </summary> 
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary> Serialize obj to array with hash codes. (very safe) </summary> 
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray().CompressData();
			}
		}

        /// <summary> Serialize obj with hash codes. (very safe) </summary> 
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
			bw.Write("EventType");
			// Must equal the number of field records written below (three), because the reader
			// loops exactly this many times.
			bw.Write(3); // Count fields

			bw.Write(Utils.GetHash(0x5B1D6ECAF3057E30, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			// Same record layout as in clGameSettings: a placeholder int, patched afterwards with
			// the absolute end position of the value.
			int lenPos = bw.Position;
			bw.Write(lenPos); // reserved for len of field
			bw.Write(Name_TagID);
			int lastPos = bw.Position;
			bw.Position = lenPos; // return and write correct len
			bw.Write(lastPos); // write len
			bw.Position = lastPos;

			bw.Write(Utils.GetHash(0x331D6EEC070586DE, 1));
			bw.Write(Utils.GetHash("MinLevel", "int"));
			// The locals are reused. Each record recomputes lenPos and lastPos from the current
			// cursor.
			lenPos = bw.Position;
			bw.Write(lenPos); // reserved for len of field
			bw.Write(MinLevel);
			lastPos = bw.Position;
			bw.Position = lenPos; // return and write correct len
			bw.Write(lastPos); // write len
			bw.Position = lastPos;

			bw.Write(Utils.GetHash(0x7F1D6EF037058850, 1));
			bw.Write(Utils.GetHash("MaxLevel", "int"));
			lenPos = bw.Position;
			bw.Write(lenPos); // reserved for len of field
			bw.Write(MaxLevel);
			lastPos = bw.Position;
			bw.Position = lenPos; // return and write correct len
			bw.Write(lastPos); // write len
			bw.Position = lastPos;

        }

		#endregion

        #region Deserialize Bin
        /// <summary> Deserialize obj from file without hash codes. (unsafe) </summary> 
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		
		/// <summary> Deserialize obj from file without hash codes. (unsafe) </summary> 
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
			}
		}
		
        /// <summary> Deserialize obj from array without hash codes. (unsafe) </summary> 
        public void DeserializeBin(byte[] data)
        {

            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }

        }

		/// <summary> Deserialize obj from array without hash codes. (unsafe) </summary> 
		public void DeserializeBinZip(byte[] data)
		{
			byte[] newData = data.DecompressData();
			using (GBufferReader br = new GBufferReader(newData))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

        /// <summary> Deserialize obj without hash codes. (unsafe) </summary> 
        public void DeserializeBin(GBufferReader br)
        {
			// The order and widths must mirror SerializeBin. A mismatch shifts every later value.
			Name_TagID = br.ReadInt64();
			MinLevel = br.ReadInt32();
			MaxLevel = br.ReadInt32();

        }

        public static EventType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static EventType DeserializeObject(GBufferReader br)
        {
            EventType obj = new EventType();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

		#region Deserialize BinVersionSafe
		/// <summary>
		/// Starts at the field count, so the type name must already have been consumed. A read
		/// failure is logged and returns false, and earlier fields stay assigned.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool readed = true;
			try
			{
				Int32 countField = br.ReadInt32();

				for (int i = 0; i < countField; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				readed = false;
				Error.AddError(e.Message);
			}
			return readed;
		}
		
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int endPos = br.ReadInt32();
			
			// The first key is tried, then the name/type key. An unmatched field is skipped by
			// seeking to the stored end position.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID].Invoke(br, this);
			else
				{
					Error.AddError("DeserializeBinVersionSafe: HashID "+nameof(EventType)+"."+hashName+" not found. Try load by hashName...");
					if (ReadField.ContainsKey(hashName))
						ReadField[hashName].Invoke(br, this);
					else
					{
						Error.AddError("DeserializeBinVersionSafe: HashName "+nameof(EventType)+"."+hashName+" not found. Goto next field.");
						br.Position = endPos;
					}
				}
		}
		
		/// <summary> Deserialize obj from file with hash codes. (very safe) </summary> 
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
			}
		}
		
		/// <summary> Deserialize obj from file with hash codes. (very safe) </summary> 
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		/// <summary> Deserialize obj from array with hash codes. (very safe) </summary> 
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		
		}
		
		/// <summary> Deserialize obj from array with hash codes. (very safe) </summary> 
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] newData = data.DecompressData();
			using (GBufferReader br = new GBufferReader(newData))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static EventType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static EventType DeserializeObjectVersionSafe(GBufferReader br)
		{
			EventType obj = new EventType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion

        #region Calc Max Size (for ProgressCalc)

        /// <summary>
        /// For example, with the default Name, MinLevel 5 and MaxLevel 0 this gives 1 + 1 + 1 + 1 =
        /// 4 steps: start, Name, MinLevel, end.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            //Имя
			if (Name_TagID != 0) pc.IncMax(1);
            //Минимальный уровень сабкласса, когда доступно событие
			if (MinLevel != 0) pc.IncMax(1);
            //Максимальный уровень сабкласса, когда доступно событие
			if (MaxLevel != 0) pc.IncMax(1);

            pc.MaxValue++; //EndTag
        }


		#endregion

		#region Save Load File

        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] bts;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
				// The type name and ID are fixed. The hash comes from GetHashCode, so it is not
				// stable between runs.
				Save(fs, "EventType", "271D6EB2FA0579C4", ((uint)this.GetHashCode()).ToString());
				bts = fs.ToArray();
			}
			File.WriteAllBytes(fileName, bts);
            
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
				Save(fs, "EventType", "271D6EB2FA0579C4", ((uint)this.GetHashCode()).ToString());
            }
        }
        
		/// <summary>
		/// Zero-valued fields are omitted, so a Name_TagID of 0 is never written, and on Load the
		/// default tag stays.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "271D6EB2FA0579C4", FieldID = objID, KeyValue = key, Hash = objHash});
			else  fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
            //Имя
if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "5B1D6ECAF3057E30", Value = Name_TagID.ToString()});
            //Минимальный уровень сабкласса, когда доступно событие
if (MinLevel != 0) fs.Write(new FSItem('P') { Name = "MinLevel", FieldType = "Int", FieldID = "331D6EEC070586DE", Value = MinLevel.ToString()});
            //Максимальный уровень сабкласса, когда доступно событие
if (MaxLevel != 0) fs.Write(new FSItem('P') { Name = "MaxLevel", FieldType = "Int", FieldID = "7F1D6EF037058850", Value = MaxLevel.ToString()});
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }
            }
        }
        
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
					Load(fs);
                }
            }
        }

        /// <summary>
        /// Returns on the first 'E' item. Unknown FieldIDs are ignored, and absent fields keep
        /// their current values.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
				FSItem item = sr.Read();
                if (item.Mode == 'E') return ;
                switch (item.FieldID)
                {
					case "5B1D6ECAF3057E30": // Name
						// The FieldType strings must match what Save writes ("Long" and "Int").
						// Any other type skips the item up to the end item with the same FieldID.
						if (item.FieldType == "Long" && !(item.Mode=='E' && item.FieldID=="5B1D6ECAF3057E30"))
(Name_TagID) = (item.AsLong());
						else
						{
							if (!(item.Mode == 'E' && item.FieldID == "5B1D6ECAF3057E30"))
								do
									item = sr.Read();
								while (!(item.Mode == 'E' && item.FieldID == "5B1D6ECAF3057E30") && (!sr.EndFile));
						}
						break;
					case "331D6EEC070586DE": // MinLevel
						if (item.FieldType == "Int" && !(item.Mode=='E' && item.FieldID=="331D6EEC070586DE"))
(MinLevel) = (item.AsInt());
						else
						{
							if (!(item.Mode == 'E' && item.FieldID == "331D6EEC070586DE"))
								do
									item = sr.Read();
								while (!(item.Mode == 'E' && item.FieldID == "331D6EEC070586DE") && (!sr.EndFile));
						}
						break;
					case "7F1D6EF037058850": // MaxLevel
						if (item.FieldType == "Int" && !(item.Mode=='E' && item.FieldID=="7F1D6EF037058850"))
(MaxLevel) = (item.AsInt());
						else
						{
							if (!(item.Mode == 'E' && item.FieldID == "7F1D6EF037058850"))
								do
									item = sr.Read();
								while (!(item.Mode == 'E' && item.FieldID == "7F1D6EF037058850") && (!sr.EndFile));
						}
						break;
				}
			}
		}
		#endregion
		
		#region Mod
        public void LoadMod(string data)
        {
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("EventType");
					try
					{
						if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
						{
							LoadMod(ri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Overwrites only the fields that are present, so a mod can change one level without
		/// touching the name.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("Name"))
				{
					Name_TagID = sr.ReadInt64("Name");
				}
			if (sr.Exists("MinLevel"))
				{
					MinLevel = sr.ReadInt32("MinLevel");
				}
			if (sr.Exists("MaxLevel"))
				{
					MaxLevel = sr.ReadInt32("MaxLevel");
				}
		}
		
		public void InitMod(string data)
        {
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("EventType");
					try
					{
						if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
						{
							InitMod(ri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Reads nothing, so InitMod leaves the object unchanged.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			
		}
		#endregion

		#region Serialize Text
		/// <summary> Serialize obj to text without hash codes. (unsafe) </summary> 
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "EventType";
			using (GStringWriter bw = new GStringWriter())
			{
				Serialize(bw, tag_name);
				return bw.ToString();
			}
			
		}

        /// <summary> Serialize obj without hash codes. (unsafe) </summary> 
        public void Serialize(GStringWriter sw, string tag_name)
        {
			if (tag_name == "") tag_name = "EventType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			
			// Deserialize compares against this same constant. If it differs, the object is
			// returned with its defaults.
			sw.WriteField("ClassID", 2818530656781695428);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("MinLevel", MinLevel);
			sw.WriteField("MaxLevel", MaxLevel);

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is nothing under tag_name. The parsed tree is freed in every
        /// case.
        /// </summary>
        public static EventType Deserialize(string data, string tag_name, bool isStatic = false)
        {
			if (tag_name == "") tag_name = "EventType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
						{
							EventType result = new EventType();
							long classId = ri.ReadInt64("ClassID");
							if (classId == 2818530656781695428) result.Deserialize(ri, isStatic);
							return result;
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
        }

        /// <summary> Deserialize obj without hash codes. (unsafe) </summary> 
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
            // The static ID is taken only with isStatic set. An ID already present in
            // AllStaticObjects is not replaced, and 0 is never registered.
            if (sr.Exists("StaticObjectID") && isStatic)
			{
				EventType_ObjectID = sr.ReadInt64("StaticObjectID");
				if ((EventType_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(EventType_ObjectID))) ClassCreator.AllStaticObjects[EventType_ObjectID] = this;
			}
			//Имя
			Name_TagID = sr.ReadInt64("Name");
			//Минимальный уровень сабкласса, когда доступно событие
			MinLevel = sr.ReadInt32("MinLevel");
			//Максимальный уровень сабкласса, когда доступно событие
			MaxLevel = sr.ReadInt32("MaxLevel");
            }
        }
        #endregion
    }


}
