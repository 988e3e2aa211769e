/*
 * Holds a clCoordinates reference named Points and an integer Time, and moves them through four
 * storage forms: a positional binary form, a version-tolerant binary form built from tagged and
 * bounded field blocks, an item stream for FileStringSaver and FileStringLoader, and tagged text
 * for GStringWriter and GStringReader. Every writer stores Points as a reference. A static object
 * is stored by its ID, and any other object by its hash, with the full object only where that hash
 * first appears, so a shared instance is stored once and read back as one. Readers resolve static
 * IDs through ClassCreator's static-object tables and hashes through the reader's own registry.
 */
namespace LogicEngine
{
    public class clFogReport : ISerializeBin
    {
        /// <summary>
        /// Raised for each instance built by the parameterless constructor, which the static
        /// DeserializeObject, DeserializeObjectVersionSafe and Deserialize entries all use; the
        /// copy constructor and Clone do not raise it.
        /// </summary>
        public static System.Action<clFogReport> OnObjectCreated = null;
        /// <summary>
        /// Non-zero marks this instance as a static object. Deserialize sets it from StaticObjectID
        /// only when isStatic is true, and Static_ObjectID exposes it.
        /// </summary>
        public long clFogReport_ObjectID = 0;
        
        public string EditorObjectName { get; set; }
        public long Static_ObjectID { get {return clFogReport_ObjectID;} }
        /// <summary>
        /// Делегат загрузки поля из бинарного файла
        /// </summary>
        /// <param name="br">Буфер для чтения данных из бинарного файла</param>
        /// <param name="obj">Ссылка на объект</param>
        private delegate void DReadclFogReportField(GBufferReader br, clFogReport obj);
        /// <summary>
        /// Field readers for the version-safe binary form, shared by all instances and filled once
        /// in the static constructor. Each field is registered under two string keys, the hash ID
        /// and the name-and-type hash, so DeserializeFieldVersionSafe still finds it when only one
        /// of the two matches the stored data.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DReadclFogReportField> ReadField;
        
        static clFogReport()
        {
            ReadField = new System.Collections.Generic.Dictionary<string, DReadclFogReportField>();
            // Reads Points in the same encoding SerializeBinVersionSafe writes: -1 for null, -2
            // followed by a static ID, an ID the reader already holds, or a new ID followed by the
            // class name and the nested object's version-safe fields.
            ReadField[Utils.GetHash("Points", "clCoordinates")] = ReadField[Utils.GetHash(4036125888329276877, 6774196124361171669)] = (GBufferReader br, clFogReport obj) =>
            {
                int ID = 0;
                ID = br.ReadInt32();
                
                if (ID == -1) 
                    obj.Points = null;
                else if(ID == -2) //StaticObject
                {
                    // A static ID of 0, or one not in ClassCreator.StaticObjects, leaves Points
                    // null instead of failing.
                    long StaticID = br.ReadInt64();
                    if(StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                        obj.Points = (clCoordinates)ClassCreator.StaticObjects[StaticID];
                    else
                        obj.Points = null;
                }
                else if (br.ContainReadObject(ID))
                    obj.Points = (clCoordinates)br.GetReadObject(ID);
                else
                {
                    // ClassCreator.Create builds the instance from the stored class name. If that
                    // yields no clCoordinates, Points stays null and the nested bytes are not read
                    // here.
                    obj.Points = ClassCreator.Create(br.ReadString()) as clCoordinates;
                    if (obj.Points != null)
                    {
                        // The new object is registered under its ID before its fields are read, so
                        // a reference back to the same ID inside it resolves to this instance
                        // instead of building a second one.
                        br.AddToReadObject(ID, obj.Points);
                        obj.Points.DeserializeBinVersionSafe(br);
                    }
                }
                
            };
            
            // Time is a plain int with no reference handling; the block end position the caller
            // already read is not used.
            ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(8143408748536263540, 1)] = (GBufferReader br, clFogReport obj) =>
            {
                obj.Time = br.ReadInt32();
            };
            
        }
        
        /// <summary>
        /// Each instance gets a fresh ClassCreator.NewHash. GetHashCode returns it, and Save and
        /// SaveStr write it as this object's reference hash.
        /// </summary>
        public clFogReport()
        {
            hashID = ClassCreator.NewHash;
            if(OnObjectCreated != null) OnObjectCreated(this);
        }
        
        public clFogReport PrototypeObject = null;
        
        
        public clCoordinates Points = null;
        public int Time = 0;
        public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }
        private int hashID = 0;
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Returns the stored hash. When it is still 0, as after the copy constructor, a new
        /// ClassCreator.NewHash is stored first, so a copy also gets its own hash on first use.
        /// </summary>
        public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
        
        ~clFogReport()
        {
        }
        
        /// <summary>
        /// Shallow copy: Points is shared with obj, so later changes through either object's
        /// Points, Clear included, show in both. A null obj changes nothing.
        /// </summary>
        public void CopyFrom(clFogReport obj)
        {
            if(obj == null) return;
            
            Points = obj.Points;
            Time = obj.Time;
        }
        
        /// <summary>
        /// Copy constructor behind Clone. It does not chain to the parameterless constructor, so
        /// hashID stays 0 until HashID assigns one, and OnObjectCreated is not raised.
        /// </summary>
        public clFogReport(clFogReport obj)
        {
            if(obj == null) return;
            if(obj.Points != null)
            {
                // A Points registered in ClassCreator.StaticObjects is shared by reference. Any
                // other Points is copied through the clCoordinates copy constructor, so the clone
                // does not alias it.
                if(ClassCreator.StaticObjects.ContainsKey(obj.Points.Static_ObjectID))
                {
                    Points = obj.Points;
                }
                else
                {
                    Points = new clCoordinates(obj.Points);
                }
            }
            else
                Points = null;
            Time = obj.Time;
            
        }
        
        /// <summary>
        /// Resets in place: Points keeps its reference and is cleared itself, which also affects
        /// every object sharing that instance. Time goes back to 0.
        /// </summary>
        public void Clear()
        {
            if (Points != null) Points.Clear();
            Time = 0;
        }

        public clFogReport Clone()
        {
            return new clFogReport(this);
        }

        
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        
        /// <summary>
        /// The result starts with the class name, which DeserializeBin(byte[]) and
        /// DeserializeObject(byte[]) skip before reading fields.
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
        /// Compact form: class name, Points reference, then Time, with no field tags or lengths.
        /// DeserializeBin must read the same fields in the same order, so any change to the field
        /// list breaks data written earlier.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clFogReport");
            // Points is written as -1 when null, or as -2 plus the static ID when Static_ObjectID
            // is non-zero. Otherwise it is written as its HashID, followed by the full object only
            // if this writer has not saved that hash yet.
            if (Points == null) bw.Write(-1); else
            if (Points.Static_ObjectID != 0)
            {
                bw.Write(-2); //Static Object
                bw.Write(Points.Static_ObjectID);
            }
            else
            {
                int hash = Points.HashID;
                bw.Write(hash);
                // The writer's saved set makes a Points shared by several objects in one buffer
                // appear once. Later occurrences are the bare hash, which the reader resolves
                // through its read-object table.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Points.SerializeBin(bw);
                }
            }
            bw.Write(Time);
        }
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Сериализовать объект. Данный метод использует перечень полей вместо нумератора, класса использование гибкого формата (работает медленнее)
        /// Пожалуйста, обратите внимание на различие этого метода и SerializeBin!
        /// </summary>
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
        /// Сериализовать объект. Данный метод использует перечень полей вместо нумератора, класса использование гибкого формата (работает медленнее)
        /// Пожалуйста, обратите внимание на различие этого метода и SerializeBin!
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Version-safe form: class name, field count, then one block per field. Each block
            // holds the hash ID, the name-and-type hash, the block's end position and the payload.
            // Readers look fields up by hash and skip unknown ones, so fields can be added,
            // dropped or reordered.
            bw.Write("clFogReport"); //ClassName;
            // Must equal the number of field blocks written below, because the reader loops
            // exactly this many times.
            bw.Write(2); //Количество полей
            bw.Write(Utils.GetHash(4036125888329276877, 6774196124361171669)); //HashID ClassID
            bw.Write(Utils.GetHash("Points", "clCoordinates"));
            // pos1 is where a placeholder int goes, and it is later overwritten with the position
            // after the payload. For example, a placeholder written at 40 with a payload ending at
            // 57 ends up holding 57, and writing resumes at 57.
            int pos1 = bw.Position;
            bw.Write(pos1); //Конец блока [Points]
            if (Points == null) bw.Write(-1); else
            if (Points.Static_ObjectID != 0)
            {
                bw.Write(-2); //Static Object
                bw.Write(Points.Static_ObjectID);
            }
            else
            {
                int hash = Points.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Points.SerializeBinVersionSafe(bw);
                }
            }
            // Back-patch: jump to the placeholder, store the end position, then return to the end
            // so the next block follows this one.
            int pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2); //Конец блока [Points]
            bw.Position = pos2;
            // The Time block repeats the same layout; its end position lets a reader that does not
            // know Time jump past it.
            bw.Write(Utils.GetHash(8143408748536263540, 1)); //HashID AliasName
            bw.Write(Utils.GetHash("Time", "int"));
            pos1 = bw.Position;
            bw.Write(pos1); //Конец блока [Time]
            bw.Write(Time);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2); //Конец блока [Time]
            bw.Position = pos2;

        }

        /// <summary>
        /// Does nothing if the file does not exist, and reports nothing.
        /// </summary>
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
        /// Skips the class name written first by SerializeBin, then reads the fields from the start
        /// of data.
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
            byte[] dataU = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dataU, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        
        /// <summary>
        /// Reads fields in exactly the order SerializeBin writes them, with no leading class name,
        /// so callers starting at the top of a buffer must consume that string first.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int ID = 0;
            ID = br.ReadInt32();
            
            if (ID == -1) 
                Points = null;
            else if(ID == -2) //StaticObject
            {
                long StaticID = br.ReadInt64();
                if(StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                    Points = (clCoordinates)ClassCreator.StaticObjects[StaticID];
                else
                    Points = null;
            }
            else if (br.ContainReadObject(ID))
                Points = (clCoordinates)br.GetReadObject(ID);
            else
            {
                // A new ID is followed by the nested object's class name, then its compact fields.
                // Registering it before DeserializeBin lets references back to this ID inside it
                // resolve to the same instance.
                Points = ClassCreator.Create(br.ReadString()) as clCoordinates;
                if (Points != null)
                {
                    br.AddToReadObject(ID, Points);
                    Points.DeserializeBin(br);
                }
            }
            
            // Time always follows the Points data, whichever way the reference was encoded.
            Time = br.ReadInt32();
        }
        
        public static clFogReport DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds a new instance and fills it from the reader's current position; the class name
        /// must already have been consumed.
        /// </summary>
        public static clFogReport DeserializeObject(GBufferReader br)
        {
            clFogReport obj = new clFogReport();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many field blocks in any order. An exception from any
        /// field stops the loop, is logged through LogicEngine.Error with its message, and makes
        /// the method return false; fields read before it keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool MetodResult = true;
            try
            {
            int cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++)
                DeserializeFieldVersionSafe(br);
            }
            catch (System.Exception e)
            {
                MetodResult = false;
                LogicEngine.Error.AddError(e.Message, "");
            }
            return MetodResult;
            
        }
        /// <summary>
        /// Reads a block header: hash ID, name-and-type hash, and blockSize, which holds the
        /// absolute position where the block ends rather than a length. The hash ID is tried first
        /// and the name hash second. A field unknown under both is logged and skipped.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hash = br.ReadString(); //HashID
            string hashName = br.ReadString();
            int blockSize = br.ReadInt32();
            if (ReadField.ContainsKey(hash))  //Load by hashID
                ReadField[hash](br, this); else
            {
                LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashID " + "clFogReport." + hashName + " not found. Try load by hashName...","");
                if (ReadField.ContainsKey(hashName))  //Load by hashName
                    ReadField[hashName](br, this); else
                {
                    LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashName " + "clFogReport." + hashName + " not found. Goto next field.", "");
                    // Jumping to the back-patched end skips the unknown payload. For a known
                    // field, the end position is not checked, so each field delegate must consume
                    // exactly its own payload.
                    br.Position = blockSize;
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
        /// Десериализовать объект. Данный метод использует перечень полей вместо нумератора, класса использование гибкого формата (работает медленнее)
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            // Skips the class name, then reads the count and blocks. The inner bool result is
            // dropped here, so a failure shows only in the error log.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] dataU = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dataU, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clFogReport DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the instance even when DeserializeBinVersionSafe fails, so a partly loaded
        /// object is possible.
        /// </summary>
        public static clFogReport DeserializeObjectVersionSafe(GBufferReader br)
        {
            clFogReport obj = new clFogReport();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        
        /// <summary>
        /// Adds progress units along Save's branches: one for the opening item, one for a static or
        /// already-seen Points, a recursive count for a Points met for the first time, one for a
        /// non-zero Time, and one for the closing item. For example, an already-counted non-static
        /// Points with Time 5 adds 4.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if(Points != null)
            {
                if(Points.clCoordinates_ObjectID != 0)
                {
                pc.IncMax(1); //Static Size
                }
                else
                {
                if(!pc.ObjSet.Contains(Points.GetHashCode()))
                {
                    pc.ObjSet.Add(Points.GetHashCode());
                    Points.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
                }
            }
            if(Time != 0) pc.IncMax(1);
            pc.MaxValue++;
        }
        /// <summary>
        /// Computes the progress total first when a progress object is given. It then builds the
        /// item stream in memory, using this object's unsigned hash as its reference, and writes
        /// the bytes to fileName.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg != null) CalcMaxSize(prg);
            
            byte[] res = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clFogReport", "3F03331C6C38E770", ((uint)GetHashCode()).ToString(), "");
                res = fs.ToArray();
            }                
            System.IO.File.WriteAllBytes(fileName, res);
        }
        
        /// <summary>
        /// Same stream as Save, but fileName is handed to FileStringSaver instead of the bytes
        /// being written out here.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if(prg != null) CalcMaxSize(prg);
            
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clFogReport", "3F03331C6C38E770", ((uint)GetHashCode()).ToString(), "");
            }
        }
        
        /// <summary>
        /// Writes this object as an 'O' item opening it, one 'P' item or nested object per stored
        /// field, and an 'E' item closing it with the same name and field ID.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID adds the class type, class ID and field ID that a reader can
            // check. An empty objID writes only name, key and hash.
            if(objID != "")
                fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "3F03331C6C38E770", FieldID = objID, KeyValue = key, Hash = objHash});
            else
                fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
            
            
            
            // Points is written as a 'P' item with StaticID for a static object, as a full nested
            // object the first time its hash is seen, or afterwards as a 'P' item with only the
            // hash. A null Points writes nothing.
            if(Points != null)
            {
                if(Points.clCoordinates_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name = "Points", ClassID = "5E02C77BDF6022D5", FieldType = "Class", FieldID = "3803331C729FDDCD", StaticID = Points.clCoordinates_ObjectID.ToString()});
                }
                else
                {
                    // fs.ObjSet spans the whole save, so an object reached twice is stored once
                    // and then referenced by hash.
                    if(!fs.ObjSet.Contains(Points.GetHashCode()))
                    {
                        fs.ObjSet.Add(Points.GetHashCode());
                        Points.Save(fs, "Points", "3803331C729FDDCD", ((uint)Points.GetHashCode()).ToString(), "");
                    }
                    else
                        fs.Write(new FSItem('P') {Name = "Points", Hash = ((uint)Points.GetHashCode()).ToString(), ClassID = "5E02C77BDF6022D5", FieldType = "Class", FieldID = "3803331C729FDDCD"});
                }
            }
            
            
            
            // Zero is never written, so a stream with no Time item stands for Time 0.
            if(Time != 0)
                fs.Write(new FSItem('P') {Name = "Time", FieldType = "Int", FieldID = "7103331C754FF374", Value = Time.ToString()});
            fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
        }
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] data = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }      
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)  
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        
        /// <summary>
        /// Consumes items until an 'E' item or the end of the stream, dispatching each item on its
        /// FieldID. Unknown field IDs match no case and are passed over one item at a time.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile) //Цикл по всем объектам и полям объекта
            {
                FSItem ri = sr.Read();
                if (ri.Mode == 'E') return;
                string la = ri.FieldID;
                switch(la)
                {
                case "3803331C729FDDCD": 
                    { // Points (clCoordinates, рекомпозируемый, Класс(Указатель))
                        FSItem ri3803331C729FDDCD = ri;
                        // Points is taken only from a class-typed item with the clCoordinates
                        // ClassID that Save writes; anything else is skipped below.
                        if (ri.FieldType == "Class" && ri.ClassID == "5E02C77BDF6022D5")
                        {
                            if (ri3803331C729FDDCD.Mode == 'E' && ri3803331C729FDDCD.FieldID == "3803331C729FDDCD") continue;
                        long staticID = 0;
                        uint hash = 0;
                        clCoordinates z3803331C729FDDCD = null;
                        
                        // Points is resolved in this order: a non-zero StaticID found in
                        // ClassCreator.StaticObjects, then a non-zero hash the loader already
                        // holds, then a new clCoordinates read from the stream. An unparsable ID
                        // stays 0 and falls through to the next step.
                        if (!string.IsNullOrEmpty(ri3803331C729FDDCD.StaticID) && ri3803331C729FDDCD.StaticID != "0") 
                            long.TryParse(ri3803331C729FDDCD.StaticID, out staticID);
                        if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            z3803331C729FDDCD = (clCoordinates)ClassCreator.StaticObjects[staticID];
                        else
                        {
                            if (!string.IsNullOrEmpty(ri3803331C729FDDCD.Hash) && ri3803331C729FDDCD.Hash != "0")
                                uint.TryParse(ri3803331C729FDDCD.Hash, out hash);
                            if (hash != 0 && sr.Exists(hash))
                            {
                                z3803331C729FDDCD = (clCoordinates)sr.Objects[hash];
                            }
                            else
                            {
                            // A 'P' item whose static ID or hash cannot be resolved creates
                            // nothing, so Points becomes null.
                            if (ri3803331C729FDDCD.Mode != 'P')
                            {
                                // The new object is stored under its hash before its Load runs, so
                                // references to the same hash met while reading it, or later,
                                // return this instance.
                                z3803331C729FDDCD = new clCoordinates();
                                //Запоминаем объект
                                if (hash != 0) sr.Objects[hash] = z3803331C729FDDCD;
                                //Читаем его
                                z3803331C729FDDCD.Load(sr);
                            }
                            }
                        }
                        
                        Points = z3803331C729FDDCD; //clCoordinates [Points]
                        }
                        else
                        {
                            // On a type mismatch, items are read and dropped up to the 'E' item
                            // carrying this field ID, or up to the end of the stream.
                            if (ri3803331C729FDDCD.Mode != 'E' || ri3803331C729FDDCD.Mode == 'E' && ri3803331C729FDDCD.FieldID != "3803331C729FDDCD") //Пропускаем поле, так как тип не совпадает
                            {
                                do { ri3803331C729FDDCD = sr.Read(); } while ((ri3803331C729FDDCD.Mode != 'E' || ri3803331C729FDDCD.FieldID != "3803331C729FDDCD") && !sr.EndFile);
                            }
                        }
                        
                        break;
                    }
                case "7103331C754FF374": 
                    { // Time (Int, нерекомпозируемый, Поле)
                        FSItem ri7103331C754FF374 = ri;
                        // A Time item of another type is skipped the same way, and the loop
                        // continues without changing Time.
                        if (ri.FieldType != "Int")
                        {
                            if (ri7103331C754FF374.Mode != 'E' || ri7103331C754FF374.Mode == 'E' && ri7103331C754FF374.FieldID != "7103331C754FF374") //Пропускаем поле, так как тип не совпадает
                            {
                                do { ri7103331C754FF374 = sr.Read(); } while ((ri7103331C754FF374.Mode != 'E' || ri7103331C754FF374.FieldID != "7103331C754FF374") && !sr.EndFile);
                            }
                            continue;
                        }
                        if (ri7103331C754FF374.Mode == 'E' && ri7103331C754FF374.FieldID == "7103331C754FF374") continue;
                        
                        // Save stores the value as Time.ToString(); AsInt turns it back into the
                        // int.
                        Time = ri7103331C754FF374.AsInt(); //Int [Time]
                        break;
                    }
                    
                }
            }
        }
        
        /// <summary>
        /// Applies a partial update from text: finds the clFogReport object and, if it has any
        /// fields, passes it to LoadMod(ReadItem). The parsed root is freed in every case,
        /// including when LoadMod throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
            {
                    ReadItem ri = sr.RootObject.ReadObject("clFogReport");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();   
                    }
            }
        }
        /// <summary>
        /// Load partial data
        /// </summary>
        /// <param name="sr">Serialized object into xml struct</param>
        public void LoadMod(ReadItem sr)
            { 
            // Changes only what the data names; an absent Points or Time keeps its current value.
            // A null item does nothing.
            if (sr == null) return;
            int hash = 0;
            long staticID = 0;
            ReadItem fi = null;;
            if (sr.Exists("Points"))
            {
                fi = sr.ReadObject("Points");
                if (fi != null)
                    {
                    // ValueID switches Points to a static object from
                    // ClassCreator.AllStaticObjects; a zero or unknown ID keeps the current
                    // Points.
                    if (fi.Exists("ValueID"))
                        {
                        staticID = fi.ReadInt64("ValueID");
                        if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Points = (clCoordinates)ClassCreator.AllStaticObjects[staticID];
                        } else
                        {
                        // Without ValueID, the nested data patches the current Points in place
                        // through its own LoadMod, so Points must already be non-null here.
                        Points.LoadMod(fi);
                    }
                }
            }
            
            if (sr.Exists("Time"))
                Time = sr.ReadInt32("Time"); //int
        }
        
        
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
            {
                    ReadItem ri = sr.RootObject.ReadObject("clFogReport");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();   
                    }
            }
        }
        /// <summary>
        /// Setup ObjectID from ObjectName (and/or replace deprecated fields)
        /// </summary>
        /// <param name="sr">Serialized object into xml struct</param>
        public void InitMod(ReadItem sr)
            { 
            // Resolves only Points, to a static object from ClassCreator.AllStaticObjects by
            // ValueID. No other field is read, and without ValueID nothing changes.
            if (sr == null) return;
            int hash = 0;
            long staticID = 0;
            ReadItem fi = null;;
            if (sr.Exists("Points"))
            {
                fi = sr.ReadObject("Points");
                if (fi != null)
                    {
                    if (fi.Exists("ValueID"))
                        {
                        staticID = fi.ReadInt64("ValueID");
                        if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Points = (clCoordinates)ClassCreator.AllStaticObjects[staticID];
                        }}
            }
            
        }
        
        public string Serialize(string tag_name)
        {
            if(tag_name == "") tag_name = "clFogReport";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        
        /// <summary>
        /// Writes an object under tag_name with the ClassID constant that Deserialize checks.
        /// Points goes out as Points.ObjectID for a static object, or as Points.Hash plus a nested
        /// object the first time that hash appears. Time is always written, zero included.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if(tag_name == "") tag_name = "clFogReport";
            if(sw == null) sw = new GStringWriter();
            
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 4540529046487361392L); //5E02C77BDF6022D5
            
            //Points
            if(Points != null)
            {
                if(Points.clCoordinates_ObjectID != 0)
                    sw.WriteField("Points.ObjectID", Points.clCoordinates_ObjectID);
                else
                {
                    // The hash is written on every occurrence, but the nested object only on the
                    // first, tracked by sw.ObjSet, so Deserialize can map later occurrences to the
                    // first instance.
                    sw.WriteField("Points.Hash", Points.GetHashCode());
                    if(!sw.ObjSet.Contains(Points.GetHashCode()))
                    {
                        Points.Serialize(sw, "Points");
                        sw.ObjSet.Add(Points.GetHashCode());
                    }
                }
            }
            
            //Time
            sw.WriteField("Time", Time);
            
            sw.WriteEndObject(tag_name);
        }
        
        /// <summary>
        /// Returns null when there is no root or the object has no fields. Otherwise it returns a
        /// new instance filled only if ClassID equals this class's constant, so a mismatched
        /// ClassID yields a default object rather than null.
        /// </summary>
        public static clFogReport Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "") tag_name = "clFogReport";
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clFogReport res = new clFogReport();
                            long classId = ri.ReadInt64("ClassID");
                            if(classId == 4540529046487361392L) res.Deserialize(ri, isStatic);
                            return res;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();   
                    }
                }
            return null;
        }

        /// <summary>
        /// Fills this instance from a parsed object. Points is cleared first, so a missing or
        /// unresolvable reference leaves it null.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Points = null;
            if(sr == null) return;
            
            // With isStatic, a non-zero StaticObjectID becomes this object's static ID and is
            // registered in ClassCreator.AllStaticObjects unless that ID is already taken.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clFogReport_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clFogReport_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFogReport_ObjectID)) ClassCreator.AllStaticObjects[clFogReport_ObjectID] = this;
            }
            
            //Points (clCoordinates, рекомпозируемый, Класс(Указатель))
            int hash = 0;
            long staticID = 0;
            ReadItem fi = null; //(clCoordinates) [Points] Class
            // Points.ObjectID is looked up in ClassCreator.StaticObjects, not AllStaticObjects; an
            // unknown ID leaves Points null.
            if (sr.Exists("Points.ObjectID")) 
            {
                staticID = sr.ReadInt64("Points.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Points = (clCoordinates)ClassCreator.StaticObjects[staticID];
            }
            else
            if ( sr.Exists("Points") || sr.Exists("Points.Hash")) //С указателями на объекты
            {
                // A hash already in the string reader's object table reuses that instance.
                // Otherwise a new clCoordinates is read from the nested Points object and, when
                // the hash is non-zero, stored under it for later occurrences.
                hash = sr.ReadInt32("Points.Hash");
                //First find instance "Points = ?"
                if (hash != 0 && sr.StringReader.Exists(hash)) //Hash in hashlist?
                {
                    //Load FastObject (already exists!) 
                    Points = (clCoordinates)sr.StringReader.Objects[hash];
                }
                else
                {
                    Points = new clCoordinates();
                    fi = sr.ReadObject("Points");
                    Points.Deserialize(fi, isStatic);
                    //Add to Hash List
                    if (hash != 0) sr.StringReader.Objects[hash] = Points;
                } 
            }
            
            // Read unconditionally, matching Serialize, which always writes Time.
            Time = sr.ReadInt32("Time"); //int
        }
    }
}
