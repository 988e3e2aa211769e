/*
 * Holds one long tag ID that resolves, through TagValues and an optional hook, to a display name,
 * and moves that value through several encodings: plain binary, a self-describing binary form that
 * can skip unknown fields, a typed record stream with open, property and end records, and
 * XML-style text readers for mods and full deserialization. Each encoding has file, byte-array and
 * zipped wrappers that funnel into one writer method and one reader method. The byte-array binary
 * readers consume the leading class-name string before delegating, so the GBufferReader overloads
 * expect it already read. Identity comes from a per-instance hash used by GetHashCode and Save,
 * and from an optional static object ID registered during text deserialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LogicEngine
{
    public class clParameterType : ISerializeBin
    {
        /// <summary>
        /// Static hook run by the parameterless constructor for each new instance, including those
        /// built by DeserializeObject and Deserialize; the copy constructor, and so Clone, does not
        /// invoke it.
        /// </summary>
        public static Action<clParameterType> OnObjectCreated;
        //*** Static and Copy Section ***//
        #region Static and Copy
        public long clParameterType_ObjectID;

        public string EditorObjectName { get; set; }

        public long Static_ObjectID { get { return clParameterType_ObjectID; } }

        /// <summary>
        /// Returns EditorObjectName, which is null until something assigns it, so ToString can
        /// return null.
        /// </summary>
        public override string ToString()
        {
            return this.EditorObjectName;
        }

        // -------------- Read Field -----------------------
        private delegate void DReadclParameterTypeField(GBufferReader br, clParameterType obj);
        /// <summary>
        /// Maps the field keys used by the version-safe binary format to setter delegates; shared
        /// by all instances and filled once by the static constructor.
        /// </summary>
        private static Dictionary<String, DReadclParameterTypeField> ReadField = new Dictionary<String, DReadclParameterTypeField>();
        static clParameterType()
        {
            // Registers the same reader under two keys, the namespace hash that
            // SerializeBinVersionSafe writes first and the name hash it writes second, so
            // DeserializeFieldVersionSafe can match on either.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(7187651156943075915, 8)] = delegate (GBufferReader br, clParameterType obj) { obj.Name_TagID = br.ReadInt64(); };
        }
        /// <summary>
        /// Looks up the text for Name_TagID in TagValues and, when OnGetTag_Name is set, passes
        /// that text through the hook so a caller can rewrite it; the result is computed on every
        /// read and not cached.
        /// </summary>
        public string Name { get { if (OnGetTag_Name == null) return (TagValues.GetValue(Name_TagID)); else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); } }
        private int hashID;
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Returns the instance hash, assigning a fresh ClassCreator.NewHash on first use while it
        /// is still zero; the parameterless constructor fills it up front, while copies made by the
        /// copy constructor get theirs here.
        /// </summary>
        public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }

        public clParameterType PrototypeObject = null;

        public DOnGetTagValue<clParameterType> OnGetTag_Name = null;

        /// <summary>
        /// The only value any format persists. Save and CalcMaxSize treat zero as absent.
        /// </summary>
        public long Name_TagID = 7187651156943075915;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public clParameterType()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// Adds nothing to the list; virtual so a derived type can report its own fields.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        /// <summary>
        /// Деструктор
        /// </summary>
        ~clParameterType()
        {
        }
        public void CopyFrom(clParameterType obj)
        {
            if (obj == null) return;
        }

        /// <summary>
        /// Конструктор копирующий параметры из другого объекта
        /// </summary>
        /// <param name="obj">Объект на основе которого создаётся копия</param>
        public clParameterType(clParameterType obj)
        {
            // Copies only Name_TagID; unlike the parameterless constructor it neither sets hashID
            // nor raises OnObjectCreated, so the copy gets a new hash lazily through HashID. With
            // a null source the new object keeps the default tag ID.
            if (obj == null) return;
            this.Name_TagID = obj.Name_TagID;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Создаёт копию объекта
        /// </summary>
        public clParameterType Clone()
        {
            // The clone shares only the tag ID: EditorObjectName, PrototypeObject, OnGetTag_Name
            // and the static object ID stay at their defaults.
            return new clParameterType(this);
        }
        #endregion
        //*** OWN FILE FORMAT Section ***//
        #region Own file format
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The zip variants and the file writers all reuse SerializeBin(GBufferWriter), so changing
        /// that method changes every plain binary output.
        /// </summary>
        public Byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public Byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Сериализация объекта
        /// </summary>
        /// <param name="bw">BinaryStreamWriter</param>
        public void SerializeBin(GBufferWriter bw)
        {
            // Layout is the class name followed by the tag ID, with no field names or sizes, so
            // readers must know the order; DeserializeBin(byte[]) skips the name and
            // DeserializeBin(GBufferReader) reads the long.
            bw.Write("clParameterType");
            bw.Write(Name_TagID);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public Byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public Byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clParameterType");//0
            // Field count that DeserializeBinVersionSafe(GBufferReader) reads to know how many
            // field records follow; it must match the number of records written below.
            bw.Write((int)1);//1
            string hashNameSpace = "";
            // Each field record starts with two keys, the namespace hash and then the name hash,
            // both of which are keys of ReadField.
            hashNameSpace = Utils.GetHash(7187651156943075915, 8); bw.Write(hashNameSpace); bw.Write(Utils.GetHash("Name", "long"));
            int posSize = 0, posFieldEnd = 0;
            // Writes a placeholder int; after the value is written, the next steps seek back,
            // overwrite it with the position just past the value, and seek forward again, so a
            // reader that does not recognise the field can jump straight to the next record.
            posSize = bw.Position; bw.Write(posSize);//fieldName - Name
            bw.Write(Name_TagID);
            posFieldEnd = bw.Position; bw.Position = posSize; bw.Write(posFieldEnd); bw.Position = posFieldEnd;
        }
        //-------------   Десериализация  -----------------
        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Skips the leading class-name string written by SerializeBin, then reads the body; data
        /// without that string would be misread.
        /// </summary>
        public void DeserializeBin(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public void DeserializeBinZip(Byte[] data)
        {
            Byte[] data1 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data1))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Десериализация объекта
        /// </summary>
        /// <param name="br">BinaryStreamReader</param>
        public void DeserializeBin(GBufferReader br)
        {
            Name_TagID = br.ReadInt64();
        }
        public static clParameterType DeserializeObject(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds through the parameterless constructor, so OnObjectCreated fires before the tag ID
        /// is read; br must already be past the class name.
        /// </summary>
        public static clParameterType DeserializeObject(GBufferReader br)
        {
            clParameterType obj = new clParameterType();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count and then that many records; any exception, such as reading past
        /// the end of the buffer, is logged through Error.AddError and reported as false, while
        /// fields already read stay set.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool noError = true;
            try
            {
                int fieldsCount = br.ReadInt32();
                for (int i = 0; i < fieldsCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                noError = false;
                Error.AddError(ex.Message, "");
            }
            return noError;
        }
        /// <summary>
        /// Tries the namespace hash first, then the name hash, logging each miss; when both fail it
        /// seeks to the stored end position to skip the value. A matched reader consumes the value
        /// itself, so the stored position is unused in that case.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashNameSpace = br.ReadString();
            string fieldName = br.ReadString();
            int nextFieldPos = br.ReadInt32();
            if (ReadField.ContainsKey(hashNameSpace) == true)
                ReadField[hashNameSpace](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clParameterType." + fieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldName) == true)
                    ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clParameterType." + fieldName + " not found. Goto next field.", "");
                    br.Position = nextFieldPos;
                }
            }
        }
        /// <summary>
        /// Decompresses, then hands off to the byte-array overload, which skips the class name; a
        /// missing file leaves the object unchanged.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Skips the class-name string before the field count, matching the layout written by
        /// SerializeBinVersionSafe(GBufferWriter).
        /// </summary>
        public void DeserializeBinVersionSafe(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(Byte[] data)
        {
            Byte[] data1 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data1))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clParameterType DeserializeObjectVersionSafe(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clParameterType DeserializeObjectVersionSafe(GBufferReader br)
        {
            clParameterType obj = new clParameterType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }


        #endregion

        #region FileStr

        /// <summary>
        /// Counts one unit per record Save writes: the opening record, Name when the tag ID is
        /// nonzero, and the end record. A default instance therefore adds three, and one with a
        /// zero tag ID adds two.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            #region
            if (Name_TagID != 0) pc.IncMax(1);
            #endregion
            pc.MaxValue++;
        }

        //-- Save --//
        public void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before writing so it matches the records the Save
            // overload below will emit.
            if (prg != null) CalcMaxSize(prg);
            Byte[] bufZip = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Stores the unsigned form of the instance hash as text, so a hash of -1 is
                // written as 4294967295.
                Save(fs, "clParameterType", "07BFAA99AB047826", ((uint)this.GetHashCode()).ToString());
                bufZip = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, bufZip);
        }
        //-- SaveStr --//
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Unlike Save, hands the file name to FileStringSaver directly instead of collecting
            // bytes and writing them afterwards.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
                Save(fs, "clParameterType", "07BFAA99AB047826", ((uint)this.GetHashCode()).ToString());
        }
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With a non-empty objID the opening record carries class and field IDs; with an empty
            // one it has only the name, key and hash.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "07BFAA99AB047826", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            #region "Name", "Name", "63BFAAA53B047A4B", "Tag"
            // Omitted when the tag ID is zero, so Load leaves Name_TagID untouched for such data
            // and a fresh instance keeps its nonzero default rather than zero.
            if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "63BFAAA53B047A4B", Value = Name_TagID.ToString() });
            #endregion
            // Closing record; Load stops at the first record of this kind.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        //-- Load --//
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                Byte[] buf = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                    Load(fs);
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                    Load(fs);
            }
        }
        /// <summary>
        /// Reads records until the end of data or the first end record; the opening record and any
        /// record with an unknown field ID fall through the switch and are ignored.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                if (fs.Mode == 'E') return; 
                switch (fs.FieldID)
                {
                    case "63BFAAA53B047A4B":
                        // A record under Name's field ID with a type other than Long is treated as
                        // a nested block: records are skipped until an end record with that field
                        // ID or the end of data, and the loop then continues.
                        if (fs.FieldType != "Long")
                        {
                            if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "63BFAAA53B047A4B")) do fs = sr.Read(); while (!(((fs.Mode == 'E' && fs.FieldID == "63BFAAA53B047A4B")) || (sr.EndFile)));
                            continue;
                        }
                        if (fs.Mode == 'E' && fs.FieldID == "63BFAAA53B047A4B") continue;
                        Name_TagID = fs.AsLong(); break;
                }
            }
        }
        #endregion
        #region XML (Mod)
        /// <summary>
        /// Parses the text, applies the clParameterType child only when it has at least one field,
        /// and frees the root in finally whether or not applying succeeds.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    ReadItem obj_xml = sr.RootObject.ReadObject("clParameterType");
                    try
                    {
                        if (obj_xml != null && obj_xml.Fields != null && obj_xml.Fields.Count > 0)
                        {
                            LoadMod(obj_xml);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
        }
        /// <summary>
        /// Changes Name_TagID only when the mod supplies Name, so a partial mod keeps the current
        /// value.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
        }
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    ReadItem obj_xml = sr.RootObject.ReadObject("clParameterType");
                    try
                    {
                        if (obj_xml != null && obj_xml.Fields != null && obj_xml.Fields.Count > 0)
                        {
                            InitMod(obj_xml);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
        }
        public void InitMod(ReadItem sr)
        {
            if(sr == null) return;
        }
        #region To string

        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clParameterType";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes ClassID before Name; Deserialize(string, ...) reads ClassID to decide whether to
        /// load the rest. An empty tag_name falls back to the class name.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clParameterType";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            #region Save Data
            sw.WriteField("ClassID", 558352455793145894);
            sw.WriteField("Name", Name_TagID);
            #endregion
            sw.WriteEndObject(tag_name);
        }

        #endregion
        #region From string
        /// <summary>
        /// Returns null when the text has no root or the tag has no fields; otherwise it returns a
        /// new instance that is filled only if ClassID equals the value Serialize writes, so a
        /// different class yields an object with default values.
        /// </summary>
        public static clParameterType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clParameterType";
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    ReadItem obj_xml = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (obj_xml != null && obj_xml.Fields != null && obj_xml.Fields.Count > 0)
                        {
                            clParameterType obj = new clParameterType();
                            long classID = obj_xml.ReadInt64("ClassID");
                            if (classID == 558352455793145894) obj.Deserialize(obj_xml, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
            return null;
        }
        /// <summary>
        /// With isStatic set and StaticObjectID present, stores the ID and registers this instance
        /// in ClassCreator.AllStaticObjects unless the ID is zero or already registered, so the
        /// first object loaded under an ID stays registered. Unlike LoadMod, Name is read without
        /// checking that it exists.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if(sr.Exists("StaticObjectID") && isStatic) 
                {
                    clParameterType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clParameterType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clParameterType_ObjectID)) ClassCreator.AllStaticObjects[clParameterType_ObjectID] = this;
                }   
                #region Load Data from xml

                Name_TagID = sr.ReadInt64("Name");

                #endregion
            }
        }
        #endregion
        #endregion
    }
}
