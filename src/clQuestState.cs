/*
 * Models a quest state: an ID, a list of ability items, and a tag key that resolves to a display
 * name. The rest of the code saves and restores that state in four formats: a positional binary
 * stream, a "version-safe" binary stream where each field carries hash keys and an end offset, a
 * tagged item stream (FileStringSaver/FileStringLoader), and a named-field text form
 * (GStringWriter/GStringReader). Every format encodes list entries the same way: as null, as a
 * reference to a registered static object by ID, or by a hash whose object body is written only
 * the first time. Readers rebuild shared items through ClassCreator.StaticObjects or the reader's
 * object table. The byte[] and file readers consume the leading class-name string before handing
 * over to the field readers, so the stream-level readers expect to start just after it. LoadMod
 * and InitMod apply partial overrides, matching list items by static object ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime;

using _TYPES6 = LogicEngine.clQuestState;

namespace LogicEngine
{
    public class clQuestState : LogicEngine.BaseObject, ISerializeBin
    {
        #region Common
        #region Variables
        /// <summary>
        /// Hook raised by the parameterless constructor for each instance it builds; the copy
        /// constructor does not raise it.
        /// </summary>
        public static Action<clQuestState> OnObjectCreated;
        /// <summary>
        /// Static object key; nonzero marks this instance as a registered shared object.
        /// Deserialize sets it only when isStatic is true, and Static_ObjectID exposes it.
        /// </summary>
        public long clQuestState_ObjectID;

        public override string ToString()
        {
            // Name can be null when TagValues has no entry or the filter returns null, so a
            // placeholder keeps ToString non-null.
            return Name != null ? Name : "*No quest state name*";
        }

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID
        {
            get { return clQuestState_ObjectID; }
        }

        /// <summary>
        /// Reads the text stored under Name_TagID in TagValues; when OnGetTag_Name is set, the raw
        /// value is passed through it and the callback's result is returned instead.
        /// </summary>
        public string Name
        {
            get
            {
                if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID);
                else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        /// <summary>
        /// Optional per-instance filter that can rewrite the looked-up name before it is returned.
        /// </summary>
        public DOnGetTagValue<clQuestState> OnGetTag_Name = null;
        /// <summary>
        /// Tag key behind Name; every serializer writes it, every reader restores it, and the copy
        /// constructor copies it.
        /// </summary>
        public long Name_TagID = 752243923391266;
        #endregion
        #region Constructors
        public clQuestState()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
            
        }
        
        /// <summary>
        /// Adds no fields of its own; the base call receives false whatever goInDeep holds.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
            
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        
        }

        ~clQuestState()
        {
        }

        /// <summary>
        /// Copies only ID and the AbItems reference, so both objects then share one list instance;
        /// Name_TagID is left unchanged.
        /// </summary>
        public void CopyFrom(clQuestState obj)
        {
            if (obj == null) return;            
            ID = obj.ID;
            AbItems = obj.AbItems;
                                                
        }

        /// <summary>
        /// Builds a copy with a new identity. Each list item is either shared or cloned; null slots
        /// are kept, so indices line up with the source.
        /// </summary>
        public clQuestState(clQuestState obj)
        {
            if (obj == null)
                return;
            // Takes a fresh ID from Uin.NewUIN instead of obj.ID.
            ID = Uin.NewUIN;
            //Copy Class Fields
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();                
                for (int i = 0; i < obj.AbItems.Count;i++ )
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Items registered in ClassCreator.StaticObjects are shared by reference;
                        // any other item gets its own copy through the clAbilityItem copy
                        // constructor.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            // Only ID, AbItems and Name_TagID are set here, so the copy ends up with the same name
            // key as the source.
            Name_TagID = obj.Name_TagID;
            
        }

        public override void Clear()
        {
            base.Clear();
        
        }
        
        /// <summary>
        /// Returns a new instance built by the copy constructor above.
        /// </summary>
        public clQuestState Clone()
        {
            return new clQuestState(this);
        }
        #endregion
        #endregion
        
        #region Serialization
        #region SerializeBin
        #region Serialize Data Fields to Binary file
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the positional binary form uncompressed; DeserializeFromBinFile reads it
            // back.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeBin, compressed by Utils.CompressData;
            // DeserializeFromBinFileZip reverses it.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            // Builds the whole object graph into one writer, so ContainSavedObject deduplication
            // spans this call's entire output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);                
                return bw.ToArray();
            }            
        }

        public override byte[] SerializeBinZip()
        {
            // Same stream as SerializeBin, compressed before it is returned; DeserializeBinZip
            // undoes the compression.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Positional layout: class-name string, ID (Int64), item count or -1, the per-item codes
        /// with any bodies, then Name_TagID (Int64). DeserializeBin(GBufferReader) reads the same
        /// fields in the same order, so both must change together.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Header read back by the byte[] entry points with ReadString. The nested-item reader
            // also reads a class name before a body, so items are expected to write one first as
            // well.
            bw.Write("clQuestState");
            bw.Write(ID);
            // Writing -1 keeps a null list distinct from an empty one, which writes count 0.
            if (AbItems == null)
                bw.Write(-1);
            else
            {                
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count;i++ )
                {
                    // Item codes: -1 means null, -2 is followed by an Int64 static ID, and any
                    // other value is the item's HashID. For example, [null, static 42, A, A]
                    // writes -1, -2 42, hA plus A's body, then hA alone.
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int obj_hash = AbItems[i].HashID;
                        bw.Write(AbItems[i].HashID);
                        // The body goes out only on the first sighting of this hash in the writer,
                        // so a repeated item costs one int and the reader relinks it to the same
                        // instance.
                        if (!bw.ContainSavedObject(obj_hash))
                        {
                            bw.AddToSaveObject(obj_hash);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Written last; the reader takes it after the list has been fully consumed.
            bw.Write(Name_TagID);
            
        }
        #endregion

        #region SerializeBinVersionSafe

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the version-safe binary form uncompressed.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Version-safe form compressed with Utils.CompressData before writing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            // One writer per call, with the class name first, as the byte[] readers expect.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            // Compressed variant; DeserializeBinVersionSafeZip reverses it.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Version-safe layout: class name, field count, then per field an ID-based hash string, a
        /// name/type hash string, an Int32 end offset and the value. Readers look up the field by
        /// either hash and can jump to the end offset when neither is known.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clQuestState");
            int hash_field_pos;
            int hash_2_field_pos;
            // Must equal the number of field blocks written below; adding a field means changing
            // this count and registering the field in ReadField.
            bw.Write(3); // 3 Field Count
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Reserves the end-offset slot, temporarily filled with its own position, and
            // remembers where it sits.
            hash_field_pos = bw.Position; // hash_field_pos
            bw.Write(hash_field_pos);
            bw.Write(ID);
            // Back-patches the slot: if it sits at 40 and the value ends at 52, 52 is written at
            // 40 and the writer returns to 52 for the next field.
            hash_2_field_pos = bw.Position;
            bw.Position = hash_field_pos;
            bw.Write(hash_2_field_pos);
            bw.Position = hash_2_field_pos;
            // Field keys are written in the same two forms ReadField is keyed by, so this pair
            // must match the AbItems registration in the static constructor.
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            hash_field_pos = bw.Position; // hash_field_pos
            bw.Write(hash_field_pos);
            if (AbItems == null)
                bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count;i++ )
                {
                    // Same item codes as the positional form: -1 null, -2 plus static ID,
                    // otherwise HashID with the body written once per writer.
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int obj_hash = AbItems[i].HashID;
                        bw.Write(AbItems[i].HashID);
                        if (!bw.ContainSavedObject(obj_hash))
                        {
                            bw.AddToSaveObject(obj_hash);
                            // Nested bodies use the version-safe form too, so the reader's
                            // DeserializeBinVersionSafe call on them matches.
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Patches the AbItems end offset only after all item bodies, so a reader that skips
            // this field jumps past the whole list.
            hash_2_field_pos = bw.Position;
            bw.Position = hash_field_pos;
            bw.Write(hash_2_field_pos);
            bw.Position = hash_2_field_pos;
            // The Name field is keyed from the same number as the Name_TagID default and the
            // "Name"/"long" pair; ReadField holds both keys.
            bw.Write(Utils.GetHash(752243923391266, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            hash_field_pos = bw.Position; // hash_field_pos
            bw.Write(hash_field_pos);
            bw.Write(Name_TagID);
            hash_2_field_pos = bw.Position;
            bw.Position = hash_field_pos;
            bw.Write(hash_2_field_pos);
            bw.Position = hash_2_field_pos;
            
        }
        #endregion

        
        #region Deserialize Data Fields 
        
        /// <summary>
        /// Signature of a per-field reader: consumes one field value from the stream and stores it
        /// on the target object.
        /// </summary>
        private delegate void DReadclQuestStateField(GBufferReader br, _TYPES6 obj);

        /// <summary>
        /// Maps hash strings to field readers. Each reader is registered under both the ID-based
        /// and the name/type-based key, so a stream matches on either one.
        /// </summary>
        private static Dictionary<string, DReadclQuestStateField> ReadField;

        static clQuestState()
        {
            ReadField = new Dictionary<string, DReadclQuestStateField>();
            // The chained assignment stores one lambda under both keys.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, _TYPES6 obj) => { obj.ID = br.ReadInt64(); };
            // Mirrors the writer's AbItems encoding: -1 count gives a null list, and per item -1
            // is null, -2 a static reference, a known hash a shared instance, otherwise a new
            // body.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = (GBufferReader br, _TYPES6 obj) => {
			    int obj_code = 0;
                int size = 0;
                size = br.ReadInt32();
                if (size == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems =  new List<clAbilityItem>();
                    for (int i = 0; i < size; i++)
                    {
                        obj_code = br.ReadInt32();
                        if (obj_code == -1) obj.AbItems.Add(null);
                        else if (obj_code == -2)
                        {
                            long obj_id = br.ReadInt64();
                            // An unregistered or zero static ID adds null, which keeps later items
                            // at their indices.
                            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
                            else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(obj_code)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(obj_code));
                        else
                        {
                            // Creates the item from its class-name string; a name ClassCreator
                            // cannot turn into a clAbilityItem yields null in that slot.
                            clAbilityItem obj_of_field = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (obj_of_field != null)
                            {
                                // Registered before its body is read, so references back to it
                                // from inside that body resolve to this same instance.
                                br.AddToReadObject(obj_code, obj_of_field);
                                obj_of_field.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(obj_of_field);
                        }
                    }
                }                
            };
            // Name is stored as its tag key; the text is resolved later through Name.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(752243923391266, 8)] = (GBufferReader br, _TYPES6 obj) => { obj.Name_TagID = br.ReadInt64(); };
        }

        #endregion
        #region DeserializeBin

        /// <summary>
        /// Skips the class-name header, then reads the positional fields into a new instance.
        /// </summary>
        public static _TYPES6 DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Expects the reader positioned just after the class-name string.
        /// </summary>
        public static _TYPES6 DeserializeObject(GBufferReader br)
        {
            _TYPES6 retObj = new _TYPES6();
            retObj.DeserializeBin(br);
            return retObj;
        }

        public override void DeserializeFromBinFile(string fileName)
        {

            // A missing file leaves the object untouched and gives no signal.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {

            if (File.Exists(fileName))
            {
                // Decompresses before the positional read; the data must come from
                // SerializeToBinFileZip or SerializeBinZip.
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Consumes the header written by SerializeBin(GBufferWriter) so the field reader
                // starts at ID.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            byte[] data_unpacked = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data_unpacked))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeBin writes them; there are no keys, so any
        /// layout mismatch misreads every following value.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int code_obj = 0;
            int size = 0;
            ID = br.ReadInt64();
            size = br.ReadInt32();
            if (size == -1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < size; i++)
                {
                    code_obj = br.ReadInt32();
                    if (code_obj == -1)
                        AbItems.Add(null);
                    else if (code_obj == -2)
                    {
                        long obj_id = br.ReadInt64();
                        // A zero or unregistered static ID yields null rather than failing.
                        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(code_obj))
                        AbItems.Add((clAbilityItem)br.GetReadObject(code_obj));
                    else
                    {
                        clAbilityItem obj_of_field = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (obj_of_field != null)
                        {
                            // Registered before the body is read, so self or cyclic references
                            // inside it resolve to this instance.
                            br.AddToReadObject(code_obj, obj_of_field);
                            obj_of_field.DeserializeBin(br);
                        }
                        AbItems.Add(obj_of_field);
                    }
                }
            }            
            // Last field of the positional layout.
            Name_TagID = br.ReadInt64();
        }




        #endregion
            #region DeserializeBinVersionSafe

        /// <summary>
        /// Byte[] entry point: skips the header, then reads the keyed field blocks into a new
        /// instance.
        /// </summary>
        public static _TYPES6 DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static _TYPES6 DeserializeObjectVersionSafe(GBufferReader br)
        {
            _TYPES6 retObj = new _TYPES6();
            retObj.DeserializeBinVersionSafe(br);
            return retObj;
        }

        /// <summary>
        /// Reads the field count, then that many keyed blocks, in any order. An exception stops
        /// reading, is logged through Error.AddError, and gives false; fields read before it stay
        /// assigned.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool is_Ok = true;
            try
            {
                int fields_count = br.ReadInt32();
                for (int i = 0; i < fields_count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                is_Ok = false;
                Error.AddError(ex.Message);
            }
            return is_Ok;
        
        }

        /// <summary>
        /// Each block starts with two hash strings and an end offset. Lookup tries the ID hash,
        /// then the name hash; if both miss, the reader jumps to the stored end offset and skips
        /// the value.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int next_field_pos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clQuestState." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clQuestState." + hashName + " not found. Goto next field.");
                    // Relies on the end offset back-patched by SerializeBinVersionSafe; without it
                    // an unknown field could not be skipped.
                    br.Position = next_field_pos;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {

            if (File.Exists(fileName))
            {
                // Decompresses the file, then takes the byte[] version-safe path, which skips the
                // header.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {

            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name so DeserializeBinVersionSafe(GBufferReader) starts at the
                // field count.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses, then reads like DeserializeBinVersionSafe(byte[]).
            byte[] data_unpacked = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data_unpacked))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        #endregion
        #endregion
        #region CalcMaxSize
        /// <summary>
        /// Adds to the progress maximum the number of items Save will write, so progress can reach
        /// its end. For example, nonzero ID and Name with two static items give 1 + 1 + 2 + 2 + 1 +
        /// 1 + 1 = 9.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                // One each for the list's opening item and its Count item.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < AbItems.Count;i++ )
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // Deduplicates by GetHashCode, as Save does: the first occurrence
                            // counts its nested items, a repeat counts the single hash-only item.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }
                // Accounts for the list's closing 'E' item.
                pc.IncMax(1);
            }
            if (Name_TagID != 0) pc.IncMax(1);
            // Accounts for the object's own closing 'E' item.
            pc.MaxValue += 1;
                                    
        }
        #endregion
        
        #region Save/Load Str
        /// <summary>
        /// When a progress tracker is given, its maximum is computed first. The item stream is
        /// built in memory and then written to the file in one call.
        /// </summary>
        public override void Save(String fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver Saver = new FileStringSaver(prg))
            {
                Save(Saver, "clQuestState", "4E02AC29599B51BC",  ((UInt32)GetHashCode()).ToString());
                data = Saver.ToArray();
            }
            File.WriteAllBytes(fileName, data);    
        }
        /// <summary>
        /// Same output as Save, but FileStringSaver is given the file name and writes it directly.
        /// </summary>
        public override void SaveStr(String fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver Saver = new FileStringSaver(fileName, prg))
            {
                Save(Saver, "clQuestState", "4E02AC29599B51BC", ((UInt32)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' opening item, a 'P' item per field, and an 'E' closing item. With an empty
        /// objID, as for nested items, the opening item carries no class or field IDs. The FieldID
        /// strings here must match the case labels in Load.
        /// </summary>
        public override void Save(FileStringSaver fs, String objName, String objID, String objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4E02AC29599B51BC", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // Zero ID is omitted; Load then leaves the existing ID as it is.
            if (ID !=  0)             
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (AbItems != null)
            {
                // Opens the list as a nested object; Load checks ListType, FieldType and ClassID
                // on this item before reading entries.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((UInt32)AbItems.GetHashCode()).ToString() });                
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });

                for (int i = 0; i < AbItems.Count;i++ )
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static items are stored by ID only; Load finds them in
                            // ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first occurrence writes the full nested object keyed by its
                            // hash; a repeat writes only the hash, which Load resolves through its
                            // object table.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((UInt32)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((UInt32)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // A null slot writes Value "null" with no StaticID or Hash, so Load leaves
                        // that slot null.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }                    
                }
                // Closes the list; Load's skip-ahead loops stop on this FieldID.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (Name_TagID !=  0)             
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "0002AC296FD69322", Value = Name_TagID.ToString() });
            
            // Closes the object; Load(FileStringLoader) returns when it reaches an 'E' item.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
                        
        }

        /// <summary>
        /// Reads the whole file into memory and hands it to FileStringLoader; a missing file does
        /// nothing.
        /// </summary>
        public override void Load(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                
                using (FileStringLoader SR = new FileStringLoader(data, prg))
                {
                    Load(SR);
                }
            }
        }
        /// <summary>
        /// Lets FileStringLoader open the file by name; a missing file does nothing.
        /// </summary>
        public override void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader SR = new FileStringLoader(fileName, prg))
                {
                    Load(SR);
                }
            }

        }
        /// <summary>
        /// Reads items until an 'E' item or end of file and dispatches on FieldID; FieldIDs with no
        /// case are passed over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            
            while (!sr.EndFile)
            {
                FSItem fi = sr.Read();
                if (fi.Mode == 'E') return;
                switch (fi.FieldID)
                {
                    case "31826FA7165422C5":                        
                        // On a type mismatch it reads forward to an end item with the same FieldID
                        // or to end of file, without assigning.
                        if (fi.FieldType != "Long")
                        {
                            while (!((fi.Mode == 'E' && fi.FieldID == "31826FA7165422C5") || sr.EndFile))
                                fi = sr.Read();
                        }                        
                        else if (fi.Mode != 'E' || fi.FieldID != "31826FA7165422C5")
                        {
                            ID = fi.AsLong();
                        }
                       
                    break;
                    case "1759FEC925AAF072":                        
                        if (fi.ListType != "List" || fi.FieldType != "Class" || fi.ClassID != "3B59FE6DC544EA69")
                        {
                            while (!((fi.Mode == 'E' && fi.FieldID == "1759FEC925AAF072") || sr.EndFile))
                                fi = sr.Read();
                        }                                                
                        else 
                        {
                            // The item after the list header is Count; a failed TryParse leaves 0,
                            // giving an empty list.
                            fi = sr.Read();
                            int count;
                            Int32.TryParse(fi.Value, out count);
                            // Pre-sized with nulls so entries can be assigned by index; slots not
                            // reached stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                            for (int i = 0; i < count; i++)
                            {
                                fi = sr.Read();
                                // Stops early if the list closes before count entries have been
                                // read.
                                if (fi.Mode == 'E' && fi.FieldID == "1759FEC925AAF072")
                                    break;
                                long objStID = 0;
                                uint objHash = 0;
                                clAbilityItem objF = null;
                                if (!string.IsNullOrEmpty(fi.StaticID) && fi.StaticID != "0")
                                    Int64.TryParse(fi.StaticID, out objStID);
                                // Resolution order: static registry by StaticID, then the loader's
                                // object table by hash, then a new object if the item is not a
                                // 'P'. A 'P' item with an unknown hash, or the "null" marker,
                                // leaves null.
                                if (objStID != 0 && ClassCreator.StaticObjects.ContainsKey(objStID)) objF = (clAbilityItem)ClassCreator.StaticObjects[objStID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fi.Hash) && fi.Hash != "0")
                                        UInt32.TryParse(fi.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists(objHash))
                                        objF = (clAbilityItem)sr.Objects[objHash];
                                    else
                                    {
                                        if (fi.Mode != 'P')
                                        {
                                            objF = new clAbilityItem();
                                            // Registered under its hash before loading, so later
                                            // hash-only entries and back references resolve to it.
                                            if (objHash != 0) sr.Objects[objHash] = objF;
                                            objF.Load(sr);                                            
                                        }
                                    }
                                }
                                AbItems[i] = objF;
                            }
                        }
                        
                        // Unless the last item read was this list's own end, reads ahead to it, so
                        // the outer loop resumes after the list.
                        if (fi.Mode != 'E' || (fi.Mode == 'E' && fi.FieldID != "1759FEC925AAF072"))
                            while (!(( fi.Mode == 'E' && fi.FieldID == "1759FEC925AAF072") || sr.EndFile))
                                fi = sr.Read();                        
                    break;
                    case "0002AC296FD69322":                        
                        if (fi.FieldType != "Long")
                        {
                            while (!((fi.Mode == 'E' && fi.FieldID == "0002AC296FD69322") || sr.EndFile))
                                fi = sr.Read();
                        }                        
                        else if (fi.Mode != 'E' || fi.FieldID != "0002AC296FD69322")
                        {
                            // Name is read as a tag key; Name resolves the text later.
                            Name_TagID = fi.AsLong();
                        }
                       
                    break;
                    default:
                    break;
                }
            }
        }

        #endregion
        #region LoadMod/InitMod
        /// <summary>
        /// Parses the text and looks for a "clQuestState" object. Overrides apply only when that
        /// object has fields, and the parsed root is freed even when an override throws.
        /// </summary>
        public override void LoadMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
				if (sr.RootObject != null)
					{					
						ReadItem sri = sr.RootObject.ReadObject("clQuestState");
						try
						{							
							if(sri != null && sri.Fields != null && sri.Fields.Count > 0)
							{								
								LoadMod(sri);
							}
						}
						catch (Exception ex)
						{
                            throw (ex);							
						}
						finally
						{						
							sr.RootObject.Free();
						}
					}                
            }
        }

        /// <summary>
        /// Applies a partial override: only keys present in the data change ID and Name. List
        /// entries with a nonzero StaticObjectID update the matching existing item; entries without
        /// one are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return; 
			ReadItem objItem = null;
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            objItem = sr.ReadObject("AbItems");
            if(objItem != null)
            {
            	foreach (var abItemKv in objItem.Fields)
            	{
                    long abItemObjID = 0;
                    if (abItemKv.Value.Exists("StaticObjectID")) abItemObjID = abItemKv.Value.ReadInt64("StaticObjectID");
                    if (abItemObjID != 0)
                    {
                        clAbilityItem objAbItem = null;
                        // Expects AbItems to be non-null when the data carries list entries with
                        // static IDs.
                        foreach (var AbItem in AbItems)
                        {
                            if (AbItem != null && AbItem.Static_ObjectID == abItemObjID)
                            {
                                objAbItem = AbItem;
                                break;
                            }
                        }
                        if (objAbItem != null)
                        {
                            objAbItem.LoadMod(abItemKv.Value);
                        }
                        else if (sr.Exists("AbItems"))
                        {
                            // An entry with no matching item becomes a new item, appended and
                            // registered in both static tables under its StaticObjectID. Its own
                            // LoadMod runs before that ID is set.
                            clAbilityItem objArray = new clAbilityItem();
                            objArray.LoadMod(abItemKv.Value);
                            AbItems.Add(objArray);
                            if (abItemKv.Value.Exists("StaticObjectID"))
                            {
                                objArray.clAbilityItem_ObjectID = abItemKv.Value.ReadInt64("StaticObjectID"); 
                                ClassCreator.StaticObjects[objArray.clAbilityItem_ObjectID] = objArray;
                                ClassCreator.AllStaticObjects[objArray.clAbilityItem_ObjectID] = objArray;
                            }
                        }
                    }
            	}
			}
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
        }
        

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but routes to InitMod.
        /// </summary>
        public override void InitMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
				if (sr.RootObject != null)
					{					
						ReadItem sri = sr.RootObject.ReadObject("clQuestState");
						try
						{							
							if(sri != null && sri.Fields != null && sri.Fields.Count > 0)
							{								
								InitMod(sri);
							}
						}
						catch (Exception ex)
						{
                            throw (ex);
						}
						finally
						{						
							sr.RootObject.Free();
						}
					}
                
            }
        }

        /// <summary>
        /// Like LoadMod, but only existing items matched by StaticObjectID are updated through
        /// InitMod. Nothing is added, and ID and Name are left unchanged.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            
			ReadItem objItem = null; 

            objItem = sr.ReadObject("AbItems");
            if(objItem != null)
            {
                foreach (var abItemKv in objItem.Fields)
                {
                    long abItemObjID = 0;
                    if (abItemKv.Value.Exists("StaticObjectID")) abItemObjID = abItemKv.Value.ReadInt64("StaticObjectID");
                    if (abItemObjID != 0)
                    {
                        clAbilityItem objAbItem = null;
                        // Expects AbItems to be non-null when the data carries list entries with
                        // static IDs.
                        foreach (var AbItem in AbItems)
                        {
                            if (AbItem != null && AbItem.Static_ObjectID == abItemObjID)
                            {
                                objAbItem = AbItem;
                                break;
                            }
                        }
                        if (objAbItem != null)
                        {
                            objAbItem.InitMod(abItemKv.Value);
                        }
                    }
                }
            }            
        }
        #endregion
        
        #region Serialize/Deserialize
        public override string Serialize(string tag_name)
        {            
            // An empty tag name falls back to "clQuestState", the same default Deserialize uses.
            if(tag_name == "") tag_name = 
                                          "clQuestState";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            // Writes a named object with a ClassID field that Deserialize checks before filling an
            // instance. ID and Name are always written, unlike Save, which skips zero values.
            if(tag_name == "") tag_name =                                           "clQuestState";
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // The static Deserialize compares this exact value and leaves fields unread when it
            // differs.
            sw.WriteField("ClassID", 5621244578508788156);
            
            sw.WriteField("ID", ID);
            
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);                
                for (int i = 0; i < AbItems.Count; i++ )
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static items are written as an ObjectID field, which Deserialize
                            // resolves through ClassCreator.StaticObjects.
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // Non-static items always get a Hash field; the body follows only on
                            // first sight, so repeats share one instance on read.
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }                
                // A null slot writes nothing, so Deserialize leaves that pre-sized slot null.
                sw.WriteEndObject("AbItems");
            }
            
            sw.WriteField("Name", Name_TagID);
            
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the tag is missing or empty. A found object with a different ClassID
        /// gives a new instance with no fields read.
        /// </summary>
        public static _TYPES6 Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "") tag_name = 
                                          "clQuestState";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sri = sr.RootObject.ReadObject(tag_name);
                    try
                    {										
                        if(sri != null && sri.Fields != null && sri.Fields.Count > 0)
                        {
                            _TYPES6 retObj = new _TYPES6();
                            long retObjTypeID = sri.ReadInt64("ClassID");
                            // Fields are read only when ClassID matches the value Serialize
                            // writes.
                            if (retObjTypeID == 5621244578508788156) retObj.Deserialize(sri, isStatic);
                            return retObj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw(ex);
                    }
                    finally
                    {
                        // Frees the parsed root on every path, including a thrown exception.
                        sr.RootObject.Free();
                    }
                }
            }

            return null;
        }

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Resets AbItems to an empty list first, so a null sr leaves an empty list rather than
            // the old one.
            AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                int objCode = 0;
                long objID = 0;
                ReadItem sri = null;

                // The static ID is read only when isStatic is true. It is registered in
                // AllStaticObjects unless that key already exists, so the first registration is
                // kept.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clQuestState_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clQuestState_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clQuestState_ObjectID)) ClassCreator.AllStaticObjects[clQuestState_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");                
                sri = sr.ReadObject("AbItems");
                if (sri != null)
                {
                    int count = sri.ReadInt32("Count");
                    // Pre-sized with nulls, so entries with no keys stay null, matching how
                    // Serialize skips null items.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // A static reference is looked up by ID; an unregistered ID leaves the
                        // slot null.
                        if (sri.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            objID = sri.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objID];
                        }
                        else if (sri.Exists("AbItems[" + i + "]") || sri.Exists("AbItems[" + i + "].Hash"))
                        {
                            // A hash seen before in this reader returns the shared instance;
                            // otherwise a new item is built from its nested object and then
                            // recorded under the hash.
                            objCode = sri.ReadInt32("AbItems[" + i + "].Hash");
                            if (objCode != 0 && sri.StringReader.Exists(objCode))
                            {
                                AbItems[i] = (clAbilityItem)sri.StringReader.Objects[objCode];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem abitem_sr = sri.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(abitem_sr, isStatic);
                                // Recorded after its body is read; a zero hash is never recorded.
                                if (objCode != 0) sri.StringReader.Objects[objCode] = AbItems[i];
                            }
                        }
                    }
                }   
                // Name is restored as its tag key, the same value Serialize wrote.
                Name_TagID = sr.ReadInt64("Name");
            }
        }
        #endregion
        #endregion
    }
}
