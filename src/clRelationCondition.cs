/*
 * Holds a relation condition made of two tag ids, which resolve to Name and Description text
 * through TagValues, and a MinRelations/MaxRelations pair, and moves it through several storage
 * formats. A fixed-order binary form writes the type name and then the four values in order. A
 * version-safe binary form writes a field count and per-field records that a static table of
 * readers keyed by hash strings can match or skip. An item stream through
 * FileStringSaver/FileStringLoader writes only non-zero fields between an object header and an end
 * item, and GStringWriter/GStringReader text handles full serialization and partial "mod"
 * overrides. Each reading path expects exactly the layout its paired writing path produced, so a
 * writer and its reader must change together.
 */
namespace LogicEngine
{
using System;
using System.Collections.Generic;

    /// <summary>
    /// Class             : clRelationCondition
    /// GUID              : E167A1380B01FE0B
    /// </summary>
    public class clRelationCondition: ISerializeBin
    {
        public clRelationCondition PrototypeObject = null;
        /// <summary>
        /// Optional hook for the Name getter: when set, it receives this object and the text
        /// TagValues holds for Name_TagID, and whatever it returns replaces that text.
        /// </summary>
        public DOnGetTagValue<clRelationCondition> OnGetTag_Name = null;
        /// <summary>
        /// Tag id that Name resolves through; every serialization path writes and reads it, but
        /// CopyFrom and Clear leave it unchanged.
        /// </summary>
        public long Name_TagID = -3357537102672559881;
        public string Name
        {
            // The stored text is always looked up first, so the hook can only transform what
            // TagValues returns for this id; it cannot switch to another id.
            get { return OnGetTag_Name == null ? 
                          TagValues.GetValue(Name_TagID) : 
                          OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); }
        }
        /// <summary>
        /// Same hook pattern as OnGetTag_Name, applied to the Description text.
        /// </summary>
        public DOnGetTagValue<clRelationCondition> OnGetTag_Description = null;
        /// <summary>
        /// Tag id behind Description; like Name_TagID it survives CopyFrom and Clear.
        /// </summary>
        public long Description_TagID = -5663380093766860357;
        public string Description
        {
            get { return OnGetTag_Description == null ? 
                          TagValues.GetValue(Description_TagID) : 
                          OnGetTag_Description(this, TagValues.GetValue(Description_TagID)); }
        }
        /// <summary>
        /// MinRelations and MaxRelations are plain ints, and nothing in this class checks that the
        /// minimum stays at or below the maximum; 0 is both the default and the value Clear
        /// restores, and the item-stream Save omits a field whose value is 0.
        /// </summary>
        public int MinRelations = 0;
        public int MaxRelations = 0;
        public string EditorObjectName { get; set; }
        /// <summary>
        /// Reader signature for one field of the version-safe format: it consumes that field's
        /// payload from the buffer and stores it on the given object.
        /// </summary>
        private delegate void DReadclRelationConditionField(GBufferReader br, clRelationCondition obj);
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; keys are hash
        /// strings, and each field's reader is stored under two keys.
        /// </summary>
        private static Dictionary<string, DReadclRelationConditionField> ReadField
            = new Dictionary<string, DReadclRelationConditionField>();
        /// <summary>
        /// Registers each field twice, once under the hash built from its tag id and size argument
        /// and once under the hash built from its name and type name, so
        /// DeserializeFieldVersionSafe can match a record by either key.
        /// </summary>
        static clRelationCondition()
        {
            DReadclRelationConditionField read;
            string nameHash = Utils.GetHash("Name","long");
            // The lambda is also kept in read so the same delegate can be stored again under
            // nameHash just below.
            ReadField[Utils.GetHash(-3357537102672559881, 8)] = read =
                (DReadclRelationConditionField)((GBufferReader br, clRelationCondition obj) =>
                    { obj.Name_TagID = br.ReadInt64(); });
            ReadField[nameHash] = read;
            nameHash = Utils.GetHash("Description","long");
            ReadField[Utils.GetHash(-5663380093766860357, 8)] = read =
                (DReadclRelationConditionField)((GBufferReader br, clRelationCondition obj) =>
                    { obj.Description_TagID = br.ReadInt64(); });
            ReadField[nameHash] = read;
            nameHash = Utils.GetHash("MinRelations","int");
            // MinRelations uses the same two-key registration, but with size argument 1 and an int
            // payload read by ReadInt32 instead of a long.
            ReadField[Utils.GetHash(-5663380236591300753, 1)] = read =
                (DReadclRelationConditionField)((GBufferReader br, clRelationCondition obj) =>
                    { obj.MinRelations = br.ReadInt32(); });
            ReadField[nameHash] = read;
            nameHash = Utils.GetHash("MaxRelations","int");
            ReadField[Utils.GetHash(-6816301681253154765, 1)] = read =
                (DReadclRelationConditionField)((GBufferReader br, clRelationCondition obj) =>
                    { obj.MaxRelations = br.ReadInt32(); });
            ReadField[nameHash] = read;
        }

        /// <summary>
        /// This event called when the object is created. Event can use for call custom function when object created.
        /// </summary>
        public static Action<clRelationCondition> OnObjectCreated;
        /// <summary>
        /// The default constructor assigns a fresh hash id and then raises OnObjectCreated; the
        /// copy constructor does neither, so copies get their id lazily through HashID.
        /// </summary>
        public clRelationCondition()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// Static object id, set only by Deserialize when isStatic is true and the text holds
        /// StaticObjectID; none of the binary or item-stream paths read or write it.
        /// </summary>
        public long clRelationCondition_ObjectID;
        public long Static_ObjectID
        {
            get { return clRelationCondition_ObjectID; }
        }
        /// <summary>
        /// Zero means no id has been assigned yet; HashID fills it in on first use.
        /// </summary>
        private int hashID;
        /// <summary>
        /// Hashing uses the assigned id rather than the field values, so two objects with equal
        /// fields still hash differently, and the hash stays the same while fields change.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // Only objects built by the copy constructor reach this point with 0;
                // Interlocked.Exchange writes the new id atomically, and the getter then returns
                // whatever hashID holds.
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        ~clRelationCondition()
        {
        }

        /// <summary>
        /// Copies only MinRelations and MaxRelations; the tag ids, the static object id and the
        /// hash id of this object stay as they were. A null source leaves the object unchanged.
        /// </summary>
        public void
        CopyFrom(clRelationCondition obj)
        {
            if (obj == null) return;
            this.MinRelations = obj.MinRelations;
            this.MaxRelations = obj.MaxRelations;
        }
        /// <summary>
        /// Constructor, if obj!=null then copy fields from obj object to new clRelationCondition object
        /// </summary>
        /// <param name="obj"></param>
        public
        clRelationCondition(clRelationCondition obj)
        {
            // With a null source the result keeps its field initializer values (the built-in tag
            // ids, limits 0); unlike the default constructor, no hash id is assigned and
            // OnObjectCreated is not raised.
            if (obj == null) return;
            // Unlike CopyFrom, this also copies the tag ids, so a copy resolves to the same Name
            // and Description.
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            this.MinRelations = obj.MinRelations;
            this.MaxRelations = obj.MaxRelations;
        }
        /// <summary>
        /// Clear object
        /// </summary>
        public void Clear()
        {
            // Resets only the limits; the tag ids are kept, so Name and Description still resolve
            // after Clear.
            this.MinRelations = 0;
            this.MaxRelations = 0;
        }

        public clRelationCondition Clone()
        {
            // Goes through the copy constructor, so the clone gets its own hash id on first HashID
            // use and does not carry over the static object id.
            return new clRelationCondition(this);
        }

        /// <summary>
        /// Serialize object to binary file
        /// </summary>
        /// <param name="fileName">Serialize binary file name</param>
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Serialize or pack object to zip archive file
        /// </summary>
        /// <param name="fileName">Serialize binary file name</param>
        public void SerializeToBinFileZip(string fileName)
        {
            // The file holds the Utils.CompressData output of the fixed-order bytes, so it must be
            // read back with DeserializeFromBinFileZip or DeserializeBinZip, not with the plain
            // readers.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Serialize object
        /// </summary>
        /// <returns>Return binary arrays with serialized object</returns>
        public byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Fixed-order layout: the type name string, Name_TagID and Description_TagID as longs,
        /// then MinRelations and MaxRelations as ints. DeserializeBin(GBufferReader) reads the same
        /// four values in the same order with no field markers, so adding, removing or reordering a
        /// write here changes how existing data in this format is read.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // The type name is written so the byte[] readers can step over it with ReadString
            // before passing the reader on.
            bw.Write("clRelationCondition");
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            bw.Write(MinRelations);
            bw.Write(MaxRelations);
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
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Version-safe layout: the type name, a field count, then for each field a key hash, a
        /// name hash, an int end offset and the payload. A reader that meets a field it has no
        /// entry for can jump to the end offset, so fields can be added or dropped without breaking
        /// the records that follow.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clRelationCondition");
            // Must equal the number of field records written below, because
            // DeserializeBinVersionSafe loops exactly this many times.
            bw.Write(4);
            int _pos, _endpos;
                bw.Write(Utils.GetHash(-3357537102672559881, 8));
                // Saves where the offset slot begins and writes a placeholder there; after the
                // payload, the slot is rewritten with the end position and the writer moves back
                // to the end. Example: with the slot at position 60 and a four-byte int slot, the
                // long payload spans 64 to 72, so 72 replaces the placeholder.
                bw.Write(Utils.GetHash("Name","long"));  _pos = bw.Position; bw.Write(_pos);
                bw.Write(Name_TagID);        _endpos=bw.Position; bw.Position=_pos; bw.Write(_endpos);  bw.Position=_endpos;
                
                bw.Write(Utils.GetHash(-5663380093766860357, 8));
                bw.Write(Utils.GetHash("Description","long"));  _pos = bw.Position; bw.Write(_pos);
                bw.Write(Description_TagID);        _endpos=bw.Position; bw.Position=_pos; bw.Write(_endpos);  bw.Position=_endpos;
                
                // The int fields pass size 1 to GetHash, matching the keys the static constructor
                // registers for them; if the two differ, a reader has to fall back to the name
                // hash.
                bw.Write(Utils.GetHash(-5663380236591300753, 1));
                bw.Write(Utils.GetHash("MinRelations","int"));  _pos = bw.Position; bw.Write(_pos);
                bw.Write(MinRelations);        _endpos=bw.Position; bw.Position=_pos; bw.Write(_endpos);  bw.Position=_endpos;
                
                bw.Write(Utils.GetHash(-6816301681253154765, 1));
                bw.Write(Utils.GetHash("MaxRelations","int"));  _pos = bw.Position; bw.Write(_pos);
                bw.Write(MaxRelations);        _endpos=bw.Position; bw.Position=_pos; bw.Write(_endpos);  bw.Position=_endpos;
        }
        /// <summary>
        /// Deserialize object from binary file. If file not found then do nothing.
        /// </summary>
        /// <param name="fileName">Binary file name</param>
        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged and raises nothing; errors while reading
            // an existing file are not caught here.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Deserialize object from zip archive file. If file not found then do nothing.
        /// </summary>
        /// <param name="fileName">Binary zip archive file name</param>
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Deserialize object from binary arrays.
        /// </summary>
        /// <param name="data">binary arrays</param>
        public void DeserializeBin(byte[] data)
        {
            // Steps over the type name string without comparing it, then reads the four values in
            // order.
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Deserialize object from zip archive binary arrays.
        /// </summary>
        /// <param name="data">zip archive binary arrays</param>
        public void DeserializeBinZip(byte[] data)
        {
            var ds = Utils.DecompressData(data);
            using (var br = new GBufferReader(ds, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to sit just past the type name; it reads exactly the four values
        /// SerializeBin wrote after it, in the same order.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            MinRelations = br.ReadInt32();
            MaxRelations = br.ReadInt32();
        }
        /// <summary>
        /// Object create helper function : static DeserializeObject(GBufferReader br).
        /// </summary>
        /// <param name="data">Binary arrays</param>
        /// <returns>New object create from binary arrays data</returns>
        public static clRelationCondition DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Object create helper function : static DeserializeObject(GBufferReader br).
        /// </summary>
        /// <param name="br">GBufferReader object for read binary data</param>
        /// <returns>New object create from binary arrays data</returns>
        public static clRelationCondition DeserializeObject(GBufferReader br)
        {
            // Uses the default constructor, so the new object gets a hash id and OnObjectCreated
            // fires before any field is read.
            var obj = new clRelationCondition();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many field records. Any exception is logged through
        /// Error.AddError and turns the result into false; fields read before the failure keep
        /// their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for(int i=0; i<count; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            { result = false; Error.AddError(e.Message, ""); }

            return result;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Each record starts with the key hash and the name hash strings written by
            // SerializeBinVersionSafe, followed by the int end offset of the record.
            string hashName = br.ReadString();
            string fieldName = br.ReadString();
            int _pos = br.ReadInt32();
            // Lookup order is key hash first, then name hash, so a field whose tag id hash no
            // longer matches can still be found by its name and type.
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else 
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clRelationCondition." + fieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldName))
                    ReadField[fieldName](br, this);
                else { 
                Error.AddError("DeserializeBinVersionSafe: HashName clRelationCondition." + fieldName + " not found. Goto next field.", "");
                // When neither key is known, the payload is skipped by jumping to the stored end
                // offset, which keeps the following records aligned.
                br.Position = _pos; 
                }
            }
        }
        /// <summary>
        /// Deserialize object from zip archive file. If file not found then do nothing.
        /// </summary>
        /// <param name="fileName">Binary zip archive file name</param>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // Decompresses first and then uses the byte[] overload, which steps over the type
                // name before reading the field count; failures show only through Error, since the
                // success flag of the reader overload is not passed on.
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Deserialize object from binary file. If file not found then do nothing.
        /// </summary>
        /// <param name="fileName">Binary file name</param>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Deserialize object from binary arrays.
        /// </summary>
        /// <param name="data">binary arrays</param>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Deserialize object from zip archive binary arrays.
        /// </summary>
        /// <param name="data">zip archive binary arrays</param>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            var ds = Utils.DecompressData(data);
            using (var br = new GBufferReader(ds, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Object create helper function : static DeserializeObject(GBufferReader br).
        /// </summary>
        /// <param name="data">Binary arrays</param>
        /// <returns>New object create from binary arrays data</returns>
        public static clRelationCondition DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Object create helper function : static DeserializeObject(GBufferReader br).
        /// </summary>
        /// <param name="br">GBufferReader object for read binary data</param>
        /// <returns>New object create from binary arrays data</returns>
        public static clRelationCondition DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Same as DeserializeObject: the default constructor runs first, then the version-safe
            // records are applied.
            var obj = new clRelationCondition();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Counts one step for the object header, one per non-zero field and one for the end item,
        /// matching the items Save writes. Example: with Name_TagID and MinRelations non-zero and
        /// the other two at 0, it counts 4 steps.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            if (MinRelations != 0) pc.IncMax(1);
            if (MaxRelations != 0) pc.IncMax(1);
            pc.MaxValue++;
        }
        /// <summary>
        /// Builds the item stream in memory and writes the file after the saver is disposed;
        /// CalcMaxSize runs first, and only when a progress object is given.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The class id string is passed as the object id, so Save writes the full header;
                // the hash string comes from the hash id cast to uint, so it has no minus sign.
                Save(fs, "clRelationCondition", "E167A1380B01FE0B", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Writes the same items as Save, but the FileStringSaver is built with the file name, and
        /// this method writes no bytes itself after disposal.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clRelationCondition", "E167A1380B01FE0B", ((uint)GetHashCode()).ToString(), "");
            }
        }
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes a shorter header with no class id or field id.
            if (objID != "")
                fs.Write(new FSItem('O'){ Name = objName, FieldType = "Class", ClassID = "E167A1380B01FE0B", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O'){ Name = objName, KeyValue = key, Hash = objHash });
            // Zero-valued fields are omitted, and Load leaves a field it does not find at its
            // current value, so loading into a used object does not reset such fields to 0.
            if(Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "D167A1CB4B0200F7", Value = Name_TagID.ToString() });
            if(Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "B167A1CF830201BB", Value = Description_TagID.ToString() });
            if(MinRelations != 0) fs.Write(new FSItem('P') { Name = "MinRelations", FieldType = "Int", FieldID = "B167A1AE4201FF6F", Value = MinRelations.ToString() });
            if(MaxRelations != 0) fs.Write(new FSItem('P') { Name = "MaxRelations", FieldType = "Int", FieldID = "A167A1BC37020033", Value = MaxRelations.ToString() });
            // The end item carries objID as its field id.
            fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
        }
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                var ss = System.IO.File.ReadAllBytes(fileName);
                using (var fs = new FileStringLoader(ss, prg))
                {
                    Load(fs);
                }
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until an end item or the end of the stream; item order does not matter, and
        /// unknown field ids are ignored. An item with a known id but a different field type is not
        /// applied; instead, items are skipped until an end item with that same field id or until
        /// the stream ends.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // The first end item returns, so one call consumes one object's items, including
                // that end item.
                if (item.Mode == 'E') return;
                // The header item written by Save carries the class id as its field id, which
                // matches no case and is passed over.
                switch (item.FieldID)
                {
                    case "D167A1CB4B0200F7": 
                            { var f = item; if (item.FieldType == "Long" && !(f.Mode == 'E' && f.FieldID == "D167A1CB4B0200F7")) { Name_TagID = f.AsLong();} else { do { f = sr.Read(); } while ((f.Mode != 'E' || f.FieldID != "D167A1CB4B0200F7") && !sr.EndFile); } } break; 
                    case "B167A1CF830201BB": 
                            { var f = item; if (item.FieldType == "Long" && !(f.Mode == 'E' && f.FieldID == "B167A1CF830201BB")) { Description_TagID = f.AsLong();} else { do { f = sr.Read(); } while ((f.Mode != 'E' || f.FieldID != "B167A1CF830201BB") && !sr.EndFile); } } break; 
                    case "B167A1AE4201FF6F": 
                            { var f = item; if (item.FieldType == "Int" && !(f.Mode == 'E' && f.FieldID == "B167A1AE4201FF6F")) { MinRelations = f.AsInt();} else { do { f = sr.Read(); } while ((f.Mode != 'E' || f.FieldID != "B167A1AE4201FF6F") && !sr.EndFile); } } break; 
                    case "A167A1BC37020033": 
                            { var f = item; if (item.FieldType == "Int" && !(f.Mode == 'E' && f.FieldID == "A167A1BC37020033")) { MaxRelations = f.AsInt();} else { do { f = sr.Read(); } while ((f.Mode != 'E' || f.FieldID != "A167A1BC37020033") && !sr.EndFile); } } break; 
                }
            }
        }

        /// <summary>
        /// Applies an override: the text must contain a clRelationCondition object with at least
        /// one field, or nothing changes. The root object is freed once reading is done, whether or
        /// not it succeeded.
        /// </summary>
        public void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("clRelationCondition");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Only fields present in the text are replaced, so a partial override keeps the other
        /// values, unlike Deserialize, which reads all four fields.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            if (sr.Exists("Name")) {
                Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description")) {
                Description_TagID = sr.ReadInt64("Description");
            }
            if (sr.Exists("MinRelations")) {
                MinRelations = sr.ReadInt32("MinRelations");
            }
            if (sr.Exists("MaxRelations")) {
                MaxRelations = sr.ReadInt32("MaxRelations");
            }
        }
        public void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("clRelationCondition");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
        }
        /// <summary>
        /// An empty tag name falls back to the class name.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clRelationCondition";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a ClassID field first and then all four values, zeros included;
        /// Deserialize(string) checks that ClassID before reading the rest.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clRelationCondition";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID",-2204616230499647989);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            sw.WriteField("MinRelations", MinRelations);
            sw.WriteField("MaxRelations", MaxRelations);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root object or the named object has no fields. When
        /// ClassID differs, the result is a default-constructed object with no field read from the
        /// text.
        /// </summary>
        public static clRelationCondition Deserialize(string data, string tag_name, bool isStatic=false)
        {
            if (tag_name == "") tag_name = "clRelationCondition";
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            var ret = new clRelationCondition();
                            var classID = item.ReadInt64("ClassID");
                            if (classID == -2204616230499647989) ret.Deserialize(item,isStatic);
                            return ret;
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
            }
            return null;
        }
        
        /// <summary>
        /// StaticObjectID is read only when isStatic is true and the field exists; both operands of
        /// &amp; are evaluated. A non-zero id is registered in ClassCreator.AllStaticObjects only
        /// if that id has no entry yet, so the first object loaded with an id keeps the entry.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if (sr.Exists("StaticObjectID") & isStatic) {
                    clRelationCondition_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clRelationCondition_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clRelationCondition_ObjectID))
                        ClassCreator.AllStaticObjects[clRelationCondition_ObjectID] = this; }
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                MinRelations = sr.ReadInt32("MinRelations");
                MaxRelations = sr.ReadInt32("MaxRelations");
            }
        }
    }
}
