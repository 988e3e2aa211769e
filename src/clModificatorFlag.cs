namespace LogicEngine
{
    
    using System;
    using System.Collections.Generic;
    using System.Threading;
    
    
    /// <summary>
    /// Represents a clModificatorFlag object 
    /// </summary>

    public class clModificatorFlag : ISerializeBin
    {
		/// <summary> 
		/// The event proc invoked when an object is created 
		/// </summary> 
		public static Action<clModificatorFlag> OnObjectCreated;
	
	
		/// <summary> 
		/// Gets the object ID 
		/// </summary> 
		public Int64 clModificatorFlag_ObjectID;

        public string EditorObjectName { get; set; }

		public long Static_ObjectID
        {
            get
            {
                return clModificatorFlag_ObjectID;
            }
        }

		private static Dictionary<string, DReadclModificatorFlagField> ReadField =
			new Dictionary<string, DReadclModificatorFlagField>() { 
			 [Utils.GetHash("Name", "string")] = (br, obj) => { obj.Name = br.ReadString();}
			 ,[Utils.GetHash(3855223266591596831, 4)] = (br, obj) => { obj.Name = br.ReadString();}
			};

		private int hashID;

		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get 
			{
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
	  
		public clModificatorFlag PrototypeObject = null;
	
		 public String Name="";

		public clModificatorFlag()
        {
			hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

		~clModificatorFlag()
		{
		}

        public void CopyFrom(clModificatorFlag obj)
        {
            if (obj == null) return;
                this.Name = obj.Name;
        }

        public clModificatorFlag(clModificatorFlag obj)
        {
            if (obj == null) return;
                this.Name = obj.Name;
        }

        public void Clear()
        {
                this.Name = "";
        }

        public clModificatorFlag Clone()
        {
            return new clModificatorFlag(this);
        }

        /// <summary>Сохранить в бинарный файл</summary>
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>Сохранить в бинарный файл со сжатием</summary>
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>Возвращает бинарный буфер без сжатия</summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter wr = new GBufferWriter())
            {
                SerializeBin(wr);
                return wr.ToArray();
            }
        }

        /// <summary>Возвращает бинарный буфер со сжатием</summary>
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter wr = new GBufferWriter())
            {
                SerializeBin(wr);
                return Utils.CompressData(wr.ToArray());
            }
        }

        /// <summary>Сериализация класса в бинарный буфер </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clModificatorFlag");
              bw.Write(Name);
        }

        /// <summary>Сохранить в бинарный файл в версионно-устойчивом формате</summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>Сохранить в бинарный файл в версионно-устойчивом формате со сжатием</summary>
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>Возвращает бинарный буфер без сжатия в версионно-устойчивом формате</summary>
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter wr = new GBufferWriter())
            {
                SerializeBinVersionSafe(wr);
                return wr.ToArray();
            }
        }

        /// <summary>Возвращает бинарный буфер со сжатием в версионно-устойчивом формате</summary>
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter wr = new GBufferWriter())
            {
                SerializeBinVersionSafe(wr);
                return Utils.CompressData(wr.ToArray());
            }
        }

        /// <summary>Сериализация класса в бинарный буфер в версионно-устойчивом формате</summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clModificatorFlag");
            bw.Write(1);
            bw.Write(Utils.GetHash(3855223266591596831, 4));
            bw.Write(Utils.GetHash("Name", "string"));

            int tmpPos1 = bw.Position;
            bw.Write(tmpPos1);
            bw.Write(Name);
            int tmpPos2 = bw.Position;
            bw.Position = tmpPos1;
            bw.Write(tmpPos2);
            bw.Position = tmpPos2;
         }

        /// <summary>Загрузить из бинарного файла</summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>Загрузить из бинарного файла со сжатием</summary>
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера</summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера со сжатием</summary>
        public void DeserializeBinZip(byte[] data)
        {
            byte[] array = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(array, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера</summary>
        public void DeserializeBin(GBufferReader br)
        {
              Name = br.ReadString();
        }

        /// <summary>Воссоздание класса из бинарного буфера</summary>
        public static clModificatorFlag DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера без сжатия</summary>
        public static clModificatorFlag DeserializeObject(GBufferReader br)
        {
            clModificatorFlag obj = new clModificatorFlag();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>Воссоздание класса из бинарного буфера в версионно-устойчивом формате</summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool retVal = true;
            try
            {
                int tmpCount = br.ReadInt32();
                for (int i = 0; i < tmpCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
				Error.AddError(ex.Message);
                retVal = false;
            }
            return retVal;
        }

private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string htTmp = br.ReadString();
            string tmp = br.ReadString();
            int tmpPos = br.ReadInt32();
			if(ReadField.ContainsKey(htTmp)) ReadField[htTmp](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clModificatorFlag." + tmp + " not found. Try load by hashName...");
				if(ReadField.ContainsKey(tmp)) ReadField[tmp](br, this);
				else 
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clModificatorFlag." + tmp + " not found. Goto next field.");
                    br.Position = tmpPos;
                }
            }
        }

        /// <summary>Загрузить из бинарного файла в версионно-устойчивом формате со сжатием</summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>Загрузить из бинарного файла в версионно-устойчивом формате</summary>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера в версионно-устойчивом формате</summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера со сжатием в версионно-устойчивом формате</summary>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] array = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(array, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>Воссоздание класса из бинарного буфера без сжатия в версионно-устойчивом формате</summary>
        public static clModificatorFlag DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>Воссоздание класса из бинарного буфера без сжатия в версионно-устойчивом формате</summary>
        public static clModificatorFlag DeserializeObjectVersionSafe(GBufferReader br)
        {
            clModificatorFlag obj = new clModificatorFlag();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }


//-------------------------SAVE STR-------------------------------------------------

    //РАСЧЕТ МАКСИМАЛЬНОГО ЗНАЧЕНИЯ ПРОГРЕССА
    public void CalcMaxSize(ProgressCalc pc)
    {
		pc.MaxValue++;
        if (Name != "") pc.IncMax(1);
		
		pc.MaxValue++;
	}


            //СОХРАНЕНИЕ В БИНАРНЫЙ ФАЙЛ
        public void Save(string fileName, ProgressCalc prg = null)
        {
			if(prg != null) CalcMaxSize(prg);

			byte[] retArr = null;

			using (FileStringSaver fs = new FileStringSaver(prg))
			{
                    Save(fs, "clModificatorFlag", "4D808100AF035F5B", ((uint)GetHashCode()).ToString(), "");
                retArr = fs.ToArray();
			}

			System.IO.File.WriteAllBytes(fileName, retArr);
		}

        //СОХРАНЕНИЕ В ФАЙЛ В ТЕКСТОВОМ ВИДЕ
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
			if(prg != null) CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{

                Save(fs, "clModificatorFlag", "4D808100AF035F5B", ((uint)GetHashCode()).ToString(), "");
			}
		}

		//ЗАПИСЬ КЛАССА В ФАЙЛ
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
			if (objID != "") fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "4D808100AF035F5B", FieldID = objID, KeyValue = key, Hash=objHash});
			else fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash=objHash});

            if (!string.IsNullOrEmpty(Name)) fs.Write(new FSItem('P') {Name = "Name", FieldType = "String", FieldID = "358081229703611F", Value = Name.ToString()});

			fs.Write(new FSItem('E') {Name = objName, FieldID = objID});

		}

		//ЗАГРУЗКА ИЗ БИНАРНОГО ФАЙЛА
		public void Load(string fileName, ProgressCalc prg = null)
		{
            if (System.IO.File.Exists(fileName))
			{           
				byte[] arr = System.IO.File.ReadAllBytes(fileName);
				using(FileStringLoader fs = new FileStringLoader(arr, prg))
				{
                    Load(fs);
                }
            }
        }

        //ЗАГРУЗКА ИЗ ФАЙЛА В ТЕКСТОВОМ ВИДЕ
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {   
				using(FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
                    Load(fs);
                }
            }
        }

        //ЧТЕНИЕ КЛАССА ИЗ ФАЙЛА
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
               FSItem tmpItem = sr.Read();

               if (tmpItem.Mode == 'E') return;

               switch(tmpItem.FieldID)
               {
                case "358081229703611F":
                    if (tmpItem.FieldType == "String"  && !(tmpItem.Mode == 'E' && tmpItem.FieldID == "358081229703611F"))
                    {
                        Name = tmpItem.AsString();
                    continue;
                    }
                    break;
                default:
                    continue;
                }

					if (tmpItem.Mode!='E' || tmpItem.Mode == 'E' && tmpItem.FieldID != "358081229703611F")
					do
					{
						tmpItem = sr.Read();
					} while (!(tmpItem.Mode == 'E' && tmpItem.FieldID == "358081229703611F") && !sr.EndFile);
					}


				}


		public void LoadMod(string data)
        {
            using (GStringReader gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem sr = gs.RootObject.ReadObject("clModificatorFlag");
                    #if !NET6_0_OR_GREATER
					try
					#endif
					{
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                    }
					#if !NET6_0_OR_GREATER
					catch (Exception ex)
					{ 
                        throw ex;
					}
					#endif
					finally
					{
                        gs.RootObject.Free();
                    }
                }
            }
        }

        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            if(sr.Exists("Name")) 
            {
                Name=sr.ReadString("Name");
            }
        }

			public void InitMod(string data)
			{
				using (GStringReader gs = new GStringReader(data))
				{
					if (gs.RootObject != null)
					{
						ReadItem sr = gs.RootObject.ReadObject("clModificatorFlag");
                    #if !NET6_0_OR_GREATER
					try
					#endif
						{
							if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
							{
								InitMod(sr);
							}
						}
					#if !NET6_0_OR_GREATER
					catch (Exception ex)
					{ throw ex; }
					#endif
					finally
					{ gs.RootObject.Free(); }
					}
				}
			}

			public void InitMod(ReadItem sr)
			{
				if (sr == null) return;
			}



		//СЕРИАЛИЗАЦИЯ В СТРОКУ
        public string Serialize(string tag_name)
        {
			if(tag_name == "") tag_name = "clModificatorFlag";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        //ЗАПИСЬ КЛАССА В СТРОКУ
        public void Serialize(GStringWriter sw, string tag_name)
        {
			if(tag_name == "") tag_name = "clModificatorFlag";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 5584605377875631963);
            sw.WriteField("Name", Name);
            sw.WriteEndObject(tag_name);
        }

        //ЗАГРУЗКА ИЗ СТРОКИ
        public static clModificatorFlag Deserialize(string data, string tag_name, bool isStatic = false)
        {
			if(tag_name == "") tag_name = "clModificatorFlag";
            using (GStringReader gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem sr = gs.RootObject.ReadObject(tag_name);
                    #if !NET6_0_OR_GREATER
					try
					#endif
					{
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {

                            clModificatorFlag obj = new clModificatorFlag();

                            Int64 tmpClassID = sr.ReadInt64("ClassID");
                            if (tmpClassID == 5584605377875631963)
                               obj.Deserialize(sr, isStatic);

                            return obj;
                        }

                    }
					#if !NET6_0_OR_GREATER
					catch (Exception ex)
					{ throw ex; }
					#endif
					finally
					{
                        gs.RootObject.Free();

                    }

                }

            }

            return null;
        }

        //ЧТЕНИЕ КЛАССА ИЗ СТРОКИ
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if (sr.Exists("StaticObjectID") & isStatic) 
                {
                    clModificatorFlag_ObjectID = sr.ReadInt64("StaticObjectID");

                    if (clModificatorFlag_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clModificatorFlag_ObjectID)) ClassCreator.AllStaticObjects[clModificatorFlag_ObjectID] = this;
                }

                Name=sr.ReadString("Name");

            }
        }

        private delegate void DReadclModificatorFlagField(GBufferReader br, clModificatorFlag obj);


    }




}
