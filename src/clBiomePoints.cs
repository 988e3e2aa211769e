/*
 * Stores an int-keyed dictionary of clCoordinates and reads and writes it in four formats: plain
 * binary, binary with per-field headers that tolerates unknown fields, a stream of FSItem records
 * through FileStringSaver and FileStringLoader, and a tagged text form through GStringWriter and
 * GStringReader. Every writer stores a value that has a nonzero static ID by that ID. It writes
 * any other value in full the first time it appears and by its hash after that. The matching
 * reader resolves these through ClassCreator.StaticObjects or its own table of objects already
 * read. Each reader needs data from its own writer. The byte[] and file entry points skip the
 * leading class-name string before calling the GBufferReader overloads, and Save runs CalcMaxSize
 * before writing whenever a progress object is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Each instance gets a HashID, which also serves as its GetHashCode, so the ObjSet sets used
    /// while saving tell instances apart by that ID rather than by their contents.
    /// </summary>
    public class clBiomePoints : ISerializeBin
    {
        /// <summary>
        /// Called with the new instance at the end of the parameterless constructor. The copy
        /// constructor does not chain to that constructor, so clones do not raise it.
        /// </summary>
        public static Action<clBiomePoints> OnObjectCreated = null;

        /// <summary>
        /// Set only by Deserialize, when isStatic is true and the data carries StaticObjectID. Zero
        /// means this object is not registered as a static object.
        /// </summary>
        public long clBiomePoints_ObjectID = 0;
        
        /// <summary>
        /// Field readers for the header-based binary format, keyed by the hash strings written in
        /// each field header. The static constructor fills this table once and every instance
        /// shares it.
        /// </summary>
        private static Dictionary<string, DReadclBiomePointsField> ReadField = new Dictionary<string, DReadclBiomePointsField>();

        /// <summary>
        /// Zero means no ID has been assigned yet. HashID assigns one on first read.
        /// </summary>
        private int hashID = 0;
        
        private delegate void DReadclBiomePointsField(GBufferReader br, clBiomePoints obj);

        public string EditorObjectName { get; set; }

        public long Static_ObjectID
        {
            get
            {
                return clBiomePoints_ObjectID;
            }
        }

        static clBiomePoints()
        {
            
            // The chained assignment stores one reader under two keys, the name/type hash and the
            // numeric hash pair. DeserializeFieldVersionSafe can then match either of the two
            // header strings that SerializeBinVersionSafe writes.
            ReadField[Utils.GetHash("Coords","Dictionary<int,clCoordinates>")] =
            ReadField[Utils.GetHash(6107689473511293778,6774196124361171669)] =
                (GBufferReader br, clBiomePoints obj) =>
            {
                int hash = 0;
                int count = 0;
                count = br.ReadInt32();
                
                // The writer uses -1 to mark a null dictionary. A count of zero gives an empty
                // dictionary.
                if (count == -1) obj.Coords = null;
                else
                {
                    obj.Coords = new Dictionary<int, clCoordinates>();
                    for (int i1 = 0; i1 < count; i1++)
                    {
                        int f1 = br.ReadInt32();
                        
                        
                        // Entry tag: -1 means a null value, -2 means a static object ID follows,
                        // and any other value is the HashID of an object that is not static.
                        hash = br.ReadInt32();
                        clCoordinates v4;
                        if (hash == -1)
                            v4 = null;
                        else if (hash == -2)
                        {
                            long objectID = br.ReadInt64();
                            // An ID of zero, or one not found in StaticObjects, stores null
                            // instead of failing.
                            if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                v4 = (clCoordinates)ClassCreator.StaticObjects[objectID];
                            else v4 = null;
                        }
                        else
                        {
                            // A hash already seen in this stream returns the same instance, so
                            // values that were shared when written are shared again after reading.
                            if (br.ContainReadObject(hash))
                                v4 = (clCoordinates)br.GetReadObject(hash);
                            else
                            {
                                // On its first appearance the object is written inline, starting
                                // with a type-name string that ClassCreator.Create turns into an
                                // instance. A name that does not produce a clCoordinates leaves v4
                                // null.
                                v4 = ClassCreator.Create(br.ReadString()) as clCoordinates;
                                if (v4 != null)
                                {
                                    // The object is registered before its body is read, so
                                    // references to the same hash inside the nested data resolve
                                    // to this instance.
                                    br.AddToReadObject(hash, v4);
                                    v4.DeserializeBinVersionSafe(br);
                                }
                            }
                        }
                        // The indexer overwrites, so if a key appears twice the last value wins.
                        obj.Coords[f1] = v4;
                        
                    }
                }



            };

        }

        /// <summary>
        /// ObjSet checks in CalcMaxSize, Save and Serialize rely on this value to recognise an
        /// instance they have already written.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // The copy constructor never sets hashID, so a clone gets its ID here on first
                // access. Interlocked.Exchange stores the new value atomically.
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public clBiomePoints PrototypeObject = null;
        /// <summary>
        /// Both a null dictionary and null values inside it are allowed, and every serializer
        /// encodes each case.
        /// </summary>
        public Dictionary<int, clCoordinates> Coords = new Dictionary<int, clCoordinates>();

        public clBiomePoints()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
            
        }

        public virtual void GetFieldList( List<object> list, bool goInDeep = false )
        {
        }

        public virtual void GetAbilityFieldList( List<object> list, bool goInDeep = false )
        {
        }

        ~clBiomePoints()
        {
            
        }

        /// <summary>
        /// Shallow copy: afterwards both objects hold the same dictionary instance, so changes made
        /// through one are visible through the other. A null argument leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clBiomePoints obj)
        {
            if (obj == null) return;
            Coords = obj.Coords;
            
        }

        /// <summary>
        /// Builds a new dictionary. Values found in ClassCreator.StaticObjects by their
        /// Static_ObjectID are shared, other values are copied through the clCoordinates copy
        /// constructor, and null values are dropped. A null source leaves Coords as the empty
        /// dictionary from its initializer.
        /// </summary>
        public clBiomePoints(clBiomePoints obj)
        {
            if (obj == null) return;
            if (obj.Coords != null)
            {
                Coords = new Dictionary<int, clCoordinates>();
                foreach (var CoordsPair in obj.Coords)
                {
                    if (CoordsPair.Value != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(CoordsPair.Value.Static_ObjectID))
                        {
                            Coords.Add(CoordsPair.Key, CoordsPair.Value);
                        }
                        else
                        {
                            Coords.Add(CoordsPair.Key, new clCoordinates(CoordsPair.Value));
                        }
                    }
                }
            }
            else Coords = null;
            
        }

        /// <summary>
        /// Empties the dictionary in place, so an object that shares it through CopyFrom also sees
        /// it empty. A null Coords stays null.
        /// </summary>
        public void Clear()
        {
            if (Coords != null)
            {
                Coords.Clear();
            }
            
        }

        public clBiomePoints Clone()
        {
            return new clBiomePoints(this);
        }

        #region SerializeBin
        
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Plain binary form: the class name, then the field data written by
        /// SerializeBin(GBufferWriter).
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
        /// Compresses the same bytes that SerializeBin() returns. DeserializeBinZip reads them
        /// back.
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
        /// Layout: the class name, then the count (or -1 for null), then for each entry its key and
        /// a tag. The tag is -1 for a null value, -2 followed by the value's Static_ObjectID, or
        /// the value's HashID. The nested object's own serialization follows the HashID only the
        /// first time this writer meets that hash; later entries holding the same instance write
        /// just the hash.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clBiomePoints");
            
            //Coords
            if (Coords == null) bw.Write(-1);
            else
            {
                bw.Write(Coords.Count);
                foreach (var CoordsPair in Coords)
                {
                    bw.Write(CoordsPair.Key);
                    if (CoordsPair.Value == null) bw.Write(-1);
                    else if (CoordsPair.Value.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(CoordsPair.Value.Static_ObjectID);
                    }
                    else
                    {
                        
                        //Выбираем ссылку
                        int localHash = CoordsPair.Value.HashID;
                        bw.Write(localHash);
                        if (!bw.ContainSavedObject(localHash))
                        {
                            bw.AddToSaveObject(localHash);
                            CoordsPair.Value.SerializeBin(bw);
                        }
                    }

                }
            }

            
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
        /// Header-based layout: the class name and the field count (1), then for each field the
        /// name/type hash, the name hash, an Int32 holding the field's end offset, and the field
        /// data in the same shape as SerializeBin.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clBiomePoints");
            bw.Write(1);
            
            //Coords
            bw.Write(Utils.GetHash(6107689473511293778,6774196124361171669));
            bw.Write(Utils.GetHash("Coords","Dictionary<int,clCoordinates>"));
            // A placeholder is written now and patched below once the end of the field is known.
            int p1 = bw.Position;
            bw.Write(p1);
            if (Coords == null) bw.Write(-1);
            else
            {
                bw.Write(Coords.Count);
                foreach (var CoordsPair in Coords)
                {
                    bw.Write(CoordsPair.Key);
                    if (CoordsPair.Value == null) bw.Write(-1);
                    else if (CoordsPair.Value.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(CoordsPair.Value.Static_ObjectID);
                    }
                    else
                    {
                        
                        //Выбираем ссылку
                        int localHash = CoordsPair.Value.HashID;
                        bw.Write(localHash);
                        if (!bw.ContainSavedObject(localHash))
                        {
                            bw.AddToSaveObject(localHash);

                            // Nested values are also written in the header-based form, so their
                            // unknown fields can be skipped too.
                            CoordsPair.Value.SerializeBinVersionSafe(bw);

                        }
                    }

                }
            }
            // Writes the end offset into the placeholder, then moves back to the end so later
            // writes append. For example, a placeholder at offset 40 and field data ending at 120
            // leave 120 stored at offset 40, and a reader that does not know the field jumps
            // straight to 120.
            int p2 = bw.Position;
            bw.Position = p1;
            bw.Write(p2);
            bw.Position = p2;

            
        }
        
        /// <summary>
        /// If the file is missing, nothing is read and the current state is kept.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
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

        /// <summary>
        /// Skips the leading class name without checking it, then reads the fields.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            byte[] temp = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(temp))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Expects the reader to sit just past the class name, with data from
        /// SerializeBin(GBufferWriter) in the same field order. Coords is replaced outright, so
        /// existing entries are discarded.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            
            int count = 0;
            //Coords
            count = br.ReadInt32();
            
            if (count == -1) Coords = null;
            else
            {
                Coords = new Dictionary<int, clCoordinates>();
                for (int i1 = 0; i1 < count; i1++)
                {
                    int f1 = br.ReadInt32();
                    
                    
                    hash = br.ReadInt32();
                    clCoordinates v4;
                    if (hash == -1)
                        v4 = null;
                    else if (hash == -2)
                    {
                        long objectID = br.ReadInt64();
                        if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                            v4 = (clCoordinates)ClassCreator.StaticObjects[objectID];
                        else v4 = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(hash))
                            v4 = (clCoordinates)br.GetReadObject(hash);
                        else
                        {
                            v4 = ClassCreator.Create(br.ReadString()) as clCoordinates;
                            if (v4 != null)
                            {
                                br.AddToReadObject(hash, v4);
                                // The nested body uses the plain format, matching the nested call
                                // in SerializeBin.
                                v4.DeserializeBin(br);
                            }
                        }
                    }
                    Coords[f1] = v4;
                    
                }
            }

            
        }

        /// <summary>
        /// The data must start with the class name, which is skipped unchecked.
        /// </summary>
        public static clBiomePoints DeserializeObject( byte[] data )
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        
        /// <summary>
        /// The reader must already be past the class name. The new instance raises OnObjectCreated
        /// before its fields are read.
        /// </summary>
        public static clBiomePoints DeserializeObject( GBufferReader br )
        {
            clBiomePoints newObj = new clBiomePoints();
            newObj.DeserializeBin( br );
            return newObj;
        }

        /// <summary>
        /// Reads the field count, then one header and its data per field. Any exception stops
        /// reading, is recorded through Error.AddError and makes the result false. Fields read
        /// before the failure stay applied.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Lookup order is the first header string, then the name hash. A field matching neither is
        /// logged and skipped by jumping to the end offset the writer patched in, so data that
        /// carries extra fields still loads.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hash = br.ReadString();
            string hashName = br.ReadString();
            int pos = br.ReadInt32();
            if (ReadField.ContainsKey(hash)) ReadField[hash](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clBiomePoints." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clBiomePoints." + hashName + " not found. Goto next field.");
                    br.Position = pos;
                }
            }
        }

        /// <summary>
        /// Decompresses the file bytes and passes them to the byte[] overload, which skips the
        /// class name.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName)) 
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// The bool result of the reader overload is dropped, so failures show up only through
        /// Error.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] temp = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(temp))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static clBiomePoints DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// The reader must be past the class name. A failed read still returns the instance,
        /// holding whatever fields were read.
        /// </summary>
        public static clBiomePoints DeserializeObjectVersionSafe(GBufferReader br)
        {
            clBiomePoints newObj = new clBiomePoints();
            newObj.DeserializeBinVersionSafe(br);
            return newObj;
        }

        #endregion SerializeBin
        
        /// <summary>
        /// Adds to the progress maximum the number of records Save writes. Example: Coords holding
        /// one null value and one static value counts 1 (object) + 1 (Coords header) + 1 (Count) +
        /// 1 + 1 (entries) + 1 (Coords end) + 1 (object end) = 7, the same seven records Save
        /// emits.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            
            //Coords
            if (Coords != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                foreach (var CoordsPair in Coords)
                {
                    if (CoordsPair.Value != null)
                    {
                        if (CoordsPair.Value.clCoordinates_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // A value seen for the first time is counted through its own
                            // CalcMaxSize. A repeat counts one reference record, matching the
                            // ObjSet check in Save.
                            if (!pc.ObjSet.Contains(CoordsPair.Value.GetHashCode()))
                            {
                                pc.ObjSet.Add(CoordsPair.Value.GetHashCode());
                                CoordsPair.Value.CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }

                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            

            pc.MaxValue++;
            
        }

        /// <summary>
        /// Counts first so the progress maximum is known, builds the whole record stream in memory,
        /// then writes the file in one call.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                this.Save(fs, "clBiomePoints", "60C2DF37475A00C8", ((uint)(this.GetHashCode())).ToString());
                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Writes the same record stream, but this saver is given the file name.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clBiomePoints", "60C2DF37475A00C8", ((uint)(this.GetHashCode())).ToString());
            }
        }

        /// <summary>
        /// Emits an 'O' record for this object. If Coords is not null, it follows with an 'O'
        /// record for Coords, a Count 'P' record, one record or nested object per entry, and an 'E'
        /// closing Coords. A final 'E' whose FieldID is objID closes the object. A non-empty objID
        /// adds the class details to the header. Nested values get an empty objID, with their
        /// dictionary key passed as key.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem item;
            if (objID != "")
            {
                fs.Write(item = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "60C2DF37475A00C8", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(item = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            //Coords
            if (Coords != null)
            {
                // Load checks this FieldID, ListType, FieldType and ClassID to recognise the
                // Coords field.
                fs.Write(item = new FSItem('O') { Name = "Coords", FieldID = "54C2DF375B088352", ListType = "Dict", FieldType = "Class", ClassID = "5E02C77BDF6022D5", Hash = ((uint)(Coords.GetHashCode())).ToString() });
                fs.Write(item = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Coords.Count.ToString() });
                int i1 = 0;
                foreach (var CoordsPair in Coords)
                {
                    if (CoordsPair.Value != null)
                    {
                        if (CoordsPair.Value.clCoordinates_ObjectID != 0)
                        {
                            fs.Write(item = new FSItem('P') { Name = "Coords[" + i1 + "]", StaticID = CoordsPair.Value.clCoordinates_ObjectID.ToString(), KeyValue = CoordsPair.Key.ToString() });
                        }
                        else
                        {
                            // The first time an instance appears it is saved in full under its
                            // hash. Later appearances write a 'P' record holding only that hash,
                            // which Load resolves through the loader's object table.
                            if (!fs.ObjSet.Contains(CoordsPair.Value.GetHashCode()))
                            {
                                fs.ObjSet.Add(CoordsPair.Value.GetHashCode());
                                CoordsPair.Value.Save(fs, "Coords[" + i1 + "]", "", ((uint)(CoordsPair.Value.GetHashCode())).ToString(), CoordsPair.Key.ToString());
                            }
                            else
                                fs.Write(item = new FSItem('P') { Name = "Coords[" + i1 + "]", KeyValue = CoordsPair.Key.ToString(), Hash = ((uint)(CoordsPair.Value.GetHashCode())).ToString() });
                        }

                    }
                    else
                    {
                        // The "null" record carries no static ID and no hash, so Load stores null
                        // under this key.
                        fs.Write(item = new FSItem('P') { Name = "Coords[" + i1 + "]", Value = "null", KeyValue = CoordsPair.Key.ToString() });
                    }
                    i1++;
                }
                fs.Write(item = new FSItem('E') { Name = "Coords", FieldID = "54C2DF375B088352" });
            }
        fs.Write(item = new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// If the file is missing, nothing is loaded.
        /// </summary>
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
        /// Reads records until the 'E' that closes the current object or until the end of the file.
        /// A record whose FieldID matches no case, such as the root object's own 'O' header, is
        /// passed over.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E')
                {
                    return;
                }
                switch (item.FieldID)
                {
                    //'Coords', Type = 'Dictionary<int,clCoordinates>', MigrationType = '', GenType = 'Dict'

                    case "54C2DF375B088352":
                        // If the stored shape differs, the entries are not read and the skip loop
                        // below consumes everything up to the Coords end record.
                        if (item.ListType == "Dict" && item.FieldType == "Class" && item.ClassID == "5E02C77BDF6022D5")
                        {
                            item = sr.Read();
                            int count123;
                            // An unparsable count leaves count123 at 0, so no entries are read
                            // here and the skip loop consumes them.
                            int.TryParse(item.Value, out count123);
                            Coords = new Dictionary<int, clCoordinates>(count123);
                            for (int i = 0; i < count123; i++)
                            {
                                item = sr.Read();
                                // Stops early when the data holds fewer entries than Count states.
                                if (item.Mode == 'E' && item.FieldID == "54C2DF375B088352")
                                {
                                    break;
                                }
                                long staticid = 0;
                                uint hash = 0;
                                clCoordinates vl = null;
                                // Resolution order: a registered static object by StaticID, then
                                // an object already loaded under the same hash, then a nested 'O'
                                // record loaded as a new clCoordinates. A 'P' record that matches
                                // neither of the first two stores null.
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticid);
                                if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) vl = (clCoordinates)ClassCreator.StaticObjects[staticid];
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) vl = (clCoordinates)sr.Objects[hash];
                                    else
                                    {
                                        if (item.Mode != 'P')
                                        {
                                            vl = new clCoordinates();
                                            // The new value is registered under its hash before
                                            // its contents load, so hash references inside it
                                            // resolve to this instance.
                                            if (hash != 0) sr.Objects[hash] = vl;
                                            vl.Load(sr);
                                        }
                                    }
                                }
                                Coords[item.KeyAsInt()] = vl;
                            }
                        }

                        // After the entries, reads forward to the Coords end record unless the
                        // early break already consumed it. This leaves the loader at the next
                        // field of this object.
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "54C2DF375B088352"))
                        {
                            do
                            {
                                item = sr.Read();
                            } while ((item.Mode != 'E' || item.FieldID != "54C2DF375B088352") && !sr.EndFile);
                        }

                        break;


                }
            }
        }

        /// <summary>
        /// Parses the text and looks up the clBiomePoints object, passing it on only if it has
        /// fields. The finally block frees the root whether or not that step throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clBiomePoints");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception E)
                    {
                        throw E;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

        }

        /// <summary>
        /// Same lookup and cleanup as LoadMod(string).
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clBiomePoints");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception E)
                    {
                        throw E;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;

        }

        /// <summary>
        /// An empty tag_name falls back to the class name.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clBiomePoints";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the object with the fixed ClassID that Deserialize checks, then a Coords
        /// sub-object with Count and, for each entry i, Coords[i].Key followed by either
        /// Coords[i].ObjectID for a static value or Coords[i].Hash. A non-static value is nested in
        /// full under Coords[i] only the first time its hash appears. A null value gets only its
        /// Key, and a null Coords writes no Coords sub-object.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clBiomePoints";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 6972380601636225224);
            //Coords
            if (Coords != null)
            {
                sw.WriteObject("Coords");
                sw.WriteField("Count", Coords.Count);
                int i1 = 0;
                foreach (var CoordsPair in Coords)
                {
                    sw.WriteField("Coords[" + i1 + "].Key", CoordsPair.Key.ToString());
                    if (CoordsPair.Value != null)
                    {
                        if (CoordsPair.Value.clCoordinates_ObjectID != 0)
                        {
                            sw.WriteField("Coords[" + i1 + "].ObjectID", CoordsPair.Value.clCoordinates_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Coords[" + i1 + "].Hash", CoordsPair.Value.GetHashCode());
                            if (!sw.ObjSet.Contains(CoordsPair.Value.GetHashCode()))
                            {
                                CoordsPair.Value.Serialize(sw, "Coords[" + i1 + "]");
                                sw.ObjSet.Add(CoordsPair.Value.GetHashCode());
                            }
                        }

                    }
                    i1++;
                }
                sw.WriteEndObject("Coords");
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root object or the named object has no fields. If
        /// ClassID does not match, the new object is returned unfilled, with its default empty
        /// Coords.
        /// </summary>
        public static clBiomePoints Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clBiomePoints";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clBiomePoints NewObj = new clBiomePoints();
                            long tempClass = ri.ReadInt64("ClassID");
                            if (tempClass == 6972380601636225224) NewObj.Deserialize(ri, isStatic);
                            return NewObj;
                        }
                    }
                    catch (Exception E)
                    {
                        throw E;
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
        /// Always starts from an empty Coords. With isStatic set and a StaticObjectID present, it
        /// takes that ID and registers this object in ClassCreator.AllStaticObjects unless the ID
        /// is already registered, in which case the existing entry is kept. It then sizes a new
        /// Coords from the recorded Count.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Coords = new Dictionary<int, clCoordinates>();
            if (sr != null)
            {
                int count = 0;
                ReadItem fr = null;
                // The non-short-circuit & evaluates both operands. With two bools the result is
                // the same as &&.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clBiomePoints_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clBiomePoints_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBiomePoints_ObjectID))
                        ClassCreator.AllStaticObjects[clBiomePoints_ObjectID] = this;
                }
                //'Coords', Type = 'Dictionary<int,clCoordinates>', MigrationType = '', GenType = 'Dict'
                fr = sr.ReadObject("Coords");
                if (fr != null)
                {
                    count = fr.ReadInt32("Count");
                    Coords = new Dictionary<int, clCoordinates>(count);
                }
            }
        }
    }
}
