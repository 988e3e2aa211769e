using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Game-wide settings object. Each field is written by several formats (raw binary, hash-tagged
    /// binary, FSItem stream, text), so adding a field means touching every Serialize, Deserialize,
    /// Save, Load, Copy and Clear method and the ReadField table.
    /// </summary>
    public class clGameSettings : ISerializeBin
    {
		/// <summary>
		/// Создается, когда новый объект создается
		/// </summary>
		public static Action<clGameSettings> OnObjectCreated = null;
		public long clGameSettings_ObjectID;
		public string EditorObjectName	{get;set;}
		public long Static_ObjectID => clGameSettings_ObjectID;
	    /// <summary>
	    /// Maps a field key to its reader for the hash-tagged binary format. Each field is
	    /// registered under two keys, so a record can be matched by either of the two strings
	    /// written for it.
	    /// </summary>
	    private static Dictionary<string, DReadclGameSettingsField> ReadField = new Dictionary<string, DReadclGameSettingsField>();

	    static clGameSettings()
	    {
			// Both keys point to the same reader. The key from the field name and type is the
			// fallback when the other key is not known.
			ReadField[Utils.GetHash("CurseTime", "int")] = ReadField[Utils.GetHash(0x364B1C01770575B8, 1)] = ((br, obj) =>
					{
						obj.CurseTime = br.ReadInt32();
					});
	    }
        //base
	    private delegate void DReadclGameSettingsField(GBufferReader br, clGameSettings obj);

        private Int32 hashID = 0;
        /// <summary> Хэш этого объекта </summary>
        public Int32 HashID 
		{ 
			// The public constructor sets hashID, but the copy constructor does not chain to it. A
			// copy therefore starts at 0 and gets its hash here on first read.
			get
			{ 
				if (hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID; 
			}
		}
	
		public clGameSettings PrototypeObject = null;
		//Время по умолчанию, которое остается баф после смерти
		public Int32 CurseTime = 0;
	

		public clGameSettings()
		{
			hashID = ClassCreator.NewHash;
				    
			// Fires only from this constructor. Objects made by the copy constructor or Clone
			// never raise OnObjectCreated.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		
        public virtual void GetFieldList(List<object> list, Boolean goInDeep = false)
        { 
        }

		public virtual void GetAbilityFieldList(List<object> list, Boolean goInDeep = false)
		{
		}

        /// <summary> Деструктор. Вызывается, когда объект удаляется сборщиком мусора </summary>
        ~clGameSettings() 
        {
        }

        /// <summary> Скопировать из переданного объекта в свой </summary>
		public void CopyFrom(clGameSettings obj)
		{ 
			if (obj == null) return ;
			CurseTime = obj.CurseTime;
	
		}

		/// <summary>
		/// Does not chain to the default constructor, so hashID stays 0 until HashID is read, and
		/// OnObjectCreated is not raised. A null source leaves CurseTime at its field default of 0.
		/// </summary>
		public clGameSettings(clGameSettings obj)
		{
			if (obj == null) return;
			CurseTime = obj.CurseTime;
	
		}

        /// <summary> Простые поля сделать в дефолтные </summary>
        public void Clear()
        { 
			CurseTime = 0;
	
        }

        /// <summary> Сделать копию </summary>
        public clGameSettings Clone() { return new clGameSettings(this); }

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
			// The type name goes in front of the fields. DeserializeBin(GBufferReader) does not
			// read it, so the caller must consume the name before calling DeserializeBin.
			bw.Write("clGameSettings");
			bw.Write(CurseTime);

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
			bw.Write("clGameSettings");
			// Field count, read back as the loop bound in DeserializeBinVersionSafe. It must match
			// the number of field records written below.
			bw.Write(1); // Count fields

			// Each field record is: key string, name/type key string, end-position int, then the
			// value. The reader tries the first key, then the second.
			bw.Write(Utils.GetHash(0x364B1C01770575B8, 1));
			bw.Write(Utils.GetHash("CurseTime", "int"));
			// A placeholder int is written here and later overwritten in place.
			// GBufferWriter.Write(int) must take a fixed width for the patch to fit.
			int lenPos = bw.Position;
			bw.Write(lenPos); // reserved for len of field
			bw.Write(CurseTime);
			int lastPos = bw.Position;
			bw.Position = lenPos; // return and write correct len
			// Stores the absolute buffer position just past the value, not a byte count. The
			// reader seeks straight to it to skip an unknown field.
			bw.Write(lastPos); // write len
			// Restores the cursor to the end so the next record appends after this value.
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
			// The field order must match SerializeBin exactly, because no keys are stored in this
			// format.
			CurseTime = br.ReadInt32();

        }

        public static clGameSettings DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds a fresh object, so fields missing from the stream keep their constructor
        /// defaults.
        /// </summary>
        public static clGameSettings DeserializeObject(GBufferReader br)
        {
            clGameSettings obj = new clGameSettings();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

		#region Deserialize BinVersionSafe
		/// <summary>
		/// Expects the reader to be positioned after the type name written by
		/// SerializeBinVersionSafe. It starts at the field count. Any read failure is logged, stops
		/// the loop, and returns false. Fields read before the failure stay assigned.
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
			
			// The lookup order is: the first key, then the name/type key, then skip. A field known
			// under neither key is logged and skipped by seeking to endPos.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID].Invoke(br, this);
			else
				{
					Error.AddError("DeserializeBinVersionSafe: HashID "+nameof(clGameSettings)+"."+hashName+" not found. Try load by hashName...");
					if (ReadField.ContainsKey(hashName))
						ReadField[hashName].Invoke(br, this);
					else
					{
						Error.AddError("DeserializeBinVersionSafe: HashName "+nameof(clGameSettings)+"."+hashName+" not found. Goto next field.");
						// Only the unmatched path seeks. A matched reader must consume exactly the
						// bytes of its value, or the next record is misread.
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
		
		public static clGameSettings DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static clGameSettings DeserializeObjectVersionSafe(GBufferReader br)
		{
			clGameSettings obj = new clGameSettings();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion

        #region Calc Max Size (for ProgressCalc)

        /// <summary>
        /// Adds one step for the start item, one per field that Save will emit (only nonzero
        /// values), and one for the end item. For example, CurseTime 30 gives 3 steps and CurseTime
        /// 0 gives 2.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            //Время по умолчанию, которое остается баф после смерти
			if (CurseTime != 0) pc.IncMax(1);

            pc.MaxValue++; //EndTag
        }


		#endregion

		#region Save Load File

        /// <summary>
        /// Builds the whole item stream in memory, then writes the file in one call, so a failure
        /// while building leaves any existing file untouched.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] bts;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
				// The object hash comes from GetHashCode, so it differs between runs. Load never
				// reads it.
				Save(fs, "clGameSettings", "0E4B1BF5E1057328", ((uint)this.GetHashCode()).ToString());
				bts = fs.ToArray();
			}
			File.WriteAllBytes(fileName, bts);
            
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
				Save(fs, "clGameSettings", "0E4B1BF5E1057328", ((uint)this.GetHashCode()).ToString());
            }
        }
        
		/// <summary>
		/// Zero-valued fields are not written. On Load an absent field leaves the current value as
		/// it is, so call Clear first if a zero in the file must reset it.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0E4B1BF5E1057328", FieldID = objID, KeyValue = key, Hash = objHash});
			else  fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
            //Время по умолчанию, которое остается баф после смерти
if (CurseTime != 0) fs.Write(new FSItem('P') { Name = "CurseTime", FieldType = "Int", FieldID = "364B1C01770575B8", Value = CurseTime.ToString()});
			// The end item carries objID as FieldID. That is how an enclosing loader recognises
			// where this object ends.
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
        /// Reads items until the first 'E' item or end of input and returns on that end item. Items
        /// whose FieldID is not listed are ignored, and fields not in the stream keep their current
        /// values.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
				FSItem item = sr.Read();
                if (item.Mode == 'E') return ;
                switch (item.FieldID)
                {
					case "364B1C01770575B8": // CurseTime
						// The 'E' part of the test can never be true here, because 'E' items
						// returned above.
						if (item.FieldType == "Int" && !(item.Mode=='E' && item.FieldID=="364B1C01770575B8"))
(CurseTime) = (item.AsInt());
						else
						{
							// On a type mismatch, items are read and dropped up to the end item
							// carrying this FieldID, so a nested object stored under this ID is
							// skipped as a whole.
							if (!(item.Mode == 'E' && item.FieldID == "364B1C01770575B8"))
								do
									item = sr.Read();
								while (!(item.Mode == 'E' && item.FieldID == "364B1C01770575B8") && (!sr.EndFile));
						}
						break;
				}
			}
		}
		#endregion
		
		#region Mod
        /// <summary>
        /// Applies only fields present in the text, leaving the rest as they are. An empty or
        /// missing "clGameSettings" object changes nothing.
        /// </summary>
        public void LoadMod(string data)
        {
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clGameSettings");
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
						// Runs whether or not LoadMod throws, releasing the parsed tree.
						sr.RootObject.Free();
					}
				}
			}
		}
		
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("CurseTime"))
				{
					CurseTime = sr.ReadInt32("CurseTime");
				}
		}
		
		public void InitMod(string data)
        {
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clGameSettings");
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
		/// Accepts the mod object but reads no field from it, so InitMod has no effect on this
		/// type.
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
			// An empty tag means the type name is used. A null tag is passed through unchanged.
			if (tag_name == "") tag_name = "clGameSettings";
			using (GStringWriter bw = new GStringWriter())
			{
				Serialize(bw, tag_name);
				return bw.ToString();
			}
			
		}

        /// <summary> Serialize obj without hash codes. (unsafe) </summary> 
        public void Serialize(GStringWriter sw, string tag_name)
        {
			if (tag_name == "") tag_name = "clGameSettings";
			// A writer created here is never returned to the caller, so its output is lost.
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			
			// Deserialize checks this marker before it reads any field. It must equal the constant
			// compared there.
			sw.WriteField("ClassID", 1029947682640458536);
			sw.WriteField("CurseTime", CurseTime);

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or no non-empty object under tag_name. If ClassID
        /// differs, it still returns a new object, left with its defaults.
        /// </summary>
        public static clGameSettings Deserialize(string data, string tag_name, bool isStatic = false)
        {
			if (tag_name == "") tag_name = "clGameSettings";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
						{
							clGameSettings result = new clGameSettings();
							long classId = ri.ReadInt64("ClassID");
							if (classId == 1029947682640458536) result.Deserialize(ri, isStatic);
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
            // The static ID is read only when isStatic is set. The first object registered under
            // an ID stays registered, and later ones with the same ID are not stored. An ID of 0
            // is never registered.
            if (sr.Exists("StaticObjectID") && isStatic)
			{
				clGameSettings_ObjectID = sr.ReadInt64("StaticObjectID");
				if ((clGameSettings_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(clGameSettings_ObjectID))) ClassCreator.AllStaticObjects[clGameSettings_ObjectID] = this;
			}
			//Время по умолчанию, которое остается баф после смерти
			CurseTime = sr.ReadInt32("CurseTime");
            }
        }
        #endregion
    }


}
