/*
 * Holds one rarity record (an ID, a list of clAbilityItem references, a name tag ID resolved
 * through TagValues, and five integer values) and converts it to and from four formats. The
 * formats are a compact positional binary stream, a version-safe binary stream with per-field keys
 * and end offsets, a FileStringSaver/FileStringLoader item stream, and a
 * GStringWriter/GStringReader tree that also carries mod patches (LoadMod, InitMod). The static
 * ReadField table, built once, drives version-safe reading. ClassCreator.StaticObjects lets list
 * entries be stored as a static ID and resolved back to the shared instance. Writer and reader
 * object sets make a repeated non-static item's body appear once, with later occurrences stored as
 * references. Data must be read by the reader that matches its writer, and the byte[] entry points
 * skip a leading class name string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

#pragma warning disable 0219
#pragma warning disable 0168


namespace LogicEngine
{
    public class clRarity: BaseObject, ISerializeBin
    {
        /// <summary>
        /// Raised by the parameterless constructor with the new instance. The copy constructor does
        /// not chain to it, so clones and copies never raise it.
        /// </summary>
        public static Action<clRarity> OnObjectCreated;
        
        /// <summary>
        /// Returned by Static_ObjectID and set only by Deserialize when isStatic is true and the
        /// text has a StaticObjectID. Zero means the object is not registered as static.
        /// </summary>
        public long clRarity_ObjectID; //static id

        /// <summary>
        /// A field reader must consume exactly that field's payload from br and assign it into obj,
        /// because DeserializeFieldVersionSafe does not reposition the stream after a successful
        /// read.
        /// </summary>
        private delegate void DReadclRarityField(GBufferReader br, clRarity obj);

        /// <summary>
        /// Keyed by two different hashes per field, one built from numeric IDs and one from the
        /// field's name and type strings. A stream field matches if either of its two written keys
        /// is present.
        /// </summary>
        private static Dictionary<string, DReadclRarityField> ReadField;

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID
        {
            get { return clRarity_ObjectID; }
        }

        static clRarity()
        {
            ReadField = new Dictionary<string, DReadclRarityField> ();
            // Each chained assignment stores the same lambda under the name/type hash and under
            // the numeric-ID hash, which are the two keys SerializeBinVersionSafe writes before
            // each field.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389,8)] = (br, obj) => { obj.ID = br.ReadInt64(); };
            // List encoding: a count, or -1 for a null list. Each element then has a marker: -1
            // for null, -2 followed by a static ID, or an object hash. Example: count 2, then -2
            // with ID 5 (registered) and -1, gives [the registry instance for 5, null].
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178,4276729068579514985)] = (br, obj) => {
                int hashcode = 0;
                int ObjectCount = 0;
                //obj.AbItems
                ObjectCount = br.ReadInt32();
                if(ObjectCount==-1) obj.AbItems=null;
                else {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < ObjectCount; i++)
                    {
                        hashcode = br.ReadInt32();
                        if (hashcode == -1) obj.AbItems.Add(null);
                        else if (hashcode == -2)
                        {
                            long curr_static_id = br.ReadInt64();
                            // A static ID of zero or one missing from the registry still adds a
                            // null, so the list length always equals the stored count.
                            if (curr_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(curr_static_id))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[curr_static_id]);
                            else obj.AbItems.Add(null);
                        }
                        else
                        {
                            // A hash already seen by this reader returns the same instance, so an
                            // item shared by several lists stays shared after loading.
                            if (br.ContainReadObject(hashcode)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashcode));
                            else
                            {
                                // The class name string that follows a new hash picks the concrete
                                // type. If ClassCreator does not yield a clAbilityItem, a null is
                                // added and no body is read.
                                clAbilityItem tmp = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                // The object is registered under its hash before its body is read,
                                // so a nested reference back to the same hash resolves to this
                                // instance.
                                if (tmp != null) { br.AddToReadObject(hashcode, tmp); tmp.DeserializeBinVersionSafe(br); }
                                obj.AbItems.Add(tmp);
                            }
                        }
                    }
                }
            };
            // The stored value is the tag ID. The Name property resolves it to text on each
            // access.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(6954271862149521057,8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("ResourceCount", "int")] = ReadField[Utils.GetHash(3891924149062415374,1)] = (br, obj) => { obj.ResourceCount = br.ReadInt32(); };
            ReadField[Utils.GetHash("ResourceBonus", "int")] = ReadField[Utils.GetHash(8036806374723914359,1)] = (br, obj) => { obj.ResourceBonus = br.ReadInt32(); };
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(7622664833573466951,1)] = (br, obj) => { obj.Possibility = br.ReadInt32(); };
            ReadField[Utils.GetHash("Number", "int")] = ReadField[Utils.GetHash(4722156866459896017,1)] = (br, obj) => { obj.Number = br.ReadInt32(); };
            ReadField[Utils.GetHash("MinLootDifficulty", "int")] = ReadField[Utils.GetHash(6212485814745048534,1)] = (br, obj) => { obj.MinLootDifficulty = br.ReadInt32(); };
        }

        #region (ID: 3567536618255688389)ID

        #endregion

        #region (ID: 1682656075673432178)AbItems

        #endregion

        #region (ID: 6954271862149521057)Name
        /// <summary>
        /// Read-only. The lookup runs on every get, so a change to Name_TagID or to TagValues shows
        /// up immediately.
        /// </summary>
        public string Name
        {
            get
            {
                // When a hook is set, the hook receives the looked-up value and its return
                // replaces it, which lets one instance alter its displayed name.
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID) ;
                else
                    return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        public DOnGetTagValue<clRarity> OnGetTag_Name = null;
        /// <summary>
        /// Default value. Clear does not reset it, and CopyFrom does not overwrite it.
        /// </summary>
        public long Name_TagID = 6954271862149521057L;
        #endregion

        #region (ID: 3891924149062415374)ResourceCount
        /// <summary>
        /// Convert.ToInt32("0") evaluates to 0, so all five integer fields start at zero. Save,
        /// CalcMaxSize and the Load loop treat zero as "absent" for these fields.
        /// </summary>
        public int ResourceCount = Convert.ToInt32("0");
        #endregion

        #region (ID: 8036806374723914359)ResourceBonus
        public int ResourceBonus = Convert.ToInt32("0");
        #endregion

        #region (ID: 7622664833573466951)Possibility
        public int Possibility = Convert.ToInt32("0");
        #endregion

        #region (ID: 4722156866459896017)Number
        public int Number = Convert.ToInt32("0");
        #endregion

        #region (ID: 6212485814745048534)MinLootDifficulty
        public int MinLootDifficulty = Convert.ToInt32("0");
        #endregion

        #region  Constructors
        /// <summary>
        /// Parameterless construction is the only path that raises OnObjectCreated, including
        /// objects made by DeserializeObject and DeserializeObjectVersionSafe.
        /// </summary>
        public clRarity()
        {            
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        #endregion
               
        /// <summary>
        /// Adds nothing of its own to the list and does not pass goInDeep to the base call.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }
            
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
           base.GetAbilityFieldList(list, goInDeep);
        }

        #region Destructor

        ~clRarity()
        {
        }
        #endregion


        #region Copy & Clone & Clear
        
        /// <summary>
        /// Shallow copy: the AbItems list reference is shared, so adding to or removing from the
        /// list through either object affects both. A null source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clRarity obj)
        {
            if (obj == null) return;
                ID = obj.ID;
AbItems = obj.AbItems;
ResourceCount = obj.ResourceCount;
ResourceBonus = obj.ResourceBonus;
Possibility = obj.Possibility;
Number = obj.Number;
MinLootDifficulty = obj.MinLootDifficulty;
        }
        /// <summary>
        /// Deep copy with a fresh ID from Uin.NewUIN. Items registered in StaticObjects are shared,
        /// other items are copied, and nulls are kept in place. Example: [static A, local B, null]
        /// becomes [A itself, a copy of B, null]. A null source leaves every field at its default.
        /// </summary>
        public clRarity(clRarity obj)
        {
            if (obj == null) return;
                ID = Uin.NewUIN; 
                if (obj.AbItems != null)
                {
                    AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < obj.AbItems.Count; i++)
                    {
                        if (obj.AbItems[i] != null)
                        {
                            // The check is keyed by the item's Static_ObjectID, so only items
                            // registered under that ID keep their identity across a clone.
                            if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                            {
                                AbItems.Add(obj.AbItems[i]);
                            }
                            else
                            {
                                AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                            }
                        }
                        else AbItems.Add(null);
                    }

                }
                else AbItems = null;
                Name_TagID = obj.Name_TagID;
                ResourceCount = obj.ResourceCount;
                ResourceBonus = obj.ResourceBonus;
                Possibility = obj.Possibility;
                Number = obj.Number;
                MinLootDifficulty = obj.MinLootDifficulty;
        }

        /// <summary>
        /// Resets only the five integer fields before the base class runs. ID, AbItems and
        /// Name_TagID are left to whatever base.Clear does.
        /// </summary>
        public override void Clear()
        {
            ResourceCount = Convert.ToInt32("0");
            ResourceBonus = Convert.ToInt32("0");
            Possibility = Convert.ToInt32("0");
            Number = Convert.ToInt32("0");
            MinLootDifficulty = Convert.ToInt32("0");
            base.Clear();
        }

        /// <summary>
        /// Uses the copy constructor, so the clone gets a new ID and does not raise
        /// OnObjectCreated.
        /// </summary>
        public clRarity Clone()
        {
            return new clRarity(this);
        }

        #endregion

        #region Serialize & Deserarialize

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Compressed with Utils.CompressData. Read it back with DeserializeFromBinFileZip, not the
        /// plain file reader.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The result begins with the class name string, which every byte[] reader here skips
        /// before reading fields.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);

                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Fixed order with no field markers: class name, ID, AbItems, Name_TagID, then
        /// ResourceCount, ResourceBonus, Possibility, Number and MinLootDifficulty. DeserializeBin
        /// reads by position, so any change to this order or to a field's type must be made in both
        /// methods together.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clRarity");
            bw.Write(this.ID); 
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);                
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // The markers -1 and -2 are reserved, which the reader relies on to tell them
                    // apart from an object hash.
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // Items without a static ID are keyed by HashID. The reader expects a
                        // class name string after a first-time hash, which this class's own
                        // SerializeBin writes as its first value.
                        int hashcode = AbItems[i].HashID;
                        bw.Write(hashcode);
                        if (!bw.ContainSavedObject(hashcode))
                        {
                            // The item is marked as saved before its body is written, so a
                            // reference back to it from inside its own body is written as a bare
                            // hash.
                            bw.AddToSaveObject(hashcode);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }                
            }
            bw.Write(this.Name_TagID); 
            bw.Write(this.ResourceCount); 
            bw.Write(this.ResourceBonus); 
            bw.Write(this.Possibility); 
            bw.Write(this.Number); 
            bw.Write(this.MinLootDifficulty); 
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

		/// <summary>
		/// Layout: class name, field count, then one block per field. A block holds the numeric-ID
		/// key, the name/type key, an end-offset slot, and the payload. The reader can therefore
		/// match a field by either key and jump over any field it does not know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clRarity");
            // This count must equal the number of field blocks written below, since
            // DeserializeBinVersionSafe reads exactly that many blocks.
            bw.Write(8);
                
                bw.Write(Utils.GetHash(3567536618255688389, 8));//ID 
                bw.Write(Utils.GetHash("ID", "long")); //ID 
                // Back-patching: a placeholder is written, then the payload, then the writer
                // returns to the placeholder to store the end position. Example: placeholder at 40
                // and payload ending at 52 means 52 is written at 40 and Position returns to 52.
                // Without restoring Position, the next field would overwrite this one.
                int offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.ID); 
                int offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));//AbItems 
                bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); //AbItems 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                // Same element encoding as SerializeBin, matched by the AbItems entry in
                // ReadField.
                if (AbItems == null) bw.Write(-1);
                else
                {
                    bw.Write(AbItems.Count);                
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] == null) bw.Write(-1);
                        else if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashcode = AbItems[i].HashID;
                            bw.Write(hashcode);
                            if (!bw.ContainSavedObject(hashcode))
                            {
                                bw.AddToSaveObject(hashcode);
                                // Nested items are written in their version-safe form, which is
                                // why the ReadField list reader calls DeserializeBinVersionSafe on
                                // them.
                                AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }                
                }
                // The end offset for the list covers every nested item body, so an unknown list
                // field can be skipped in one jump.
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(6954271862149521057, 8));//Name 
                bw.Write(Utils.GetHash("Name", "long")); //Name 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.Name_TagID); 
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(3891924149062415374, 1));//ResourceCount 
                bw.Write(Utils.GetHash("ResourceCount", "int")); //ResourceCount 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.ResourceCount); 
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(8036806374723914359, 1));//ResourceBonus 
                bw.Write(Utils.GetHash("ResourceBonus", "int")); //ResourceBonus 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.ResourceBonus); 
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(7622664833573466951, 1));//Possibility 
                bw.Write(Utils.GetHash("Possibility", "int")); //Possibility 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.Possibility); 
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(4722156866459896017, 1));//Number 
                bw.Write(Utils.GetHash("Number", "int")); //Number 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.Number); 
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 

                bw.Write(Utils.GetHash(6212485814745048534, 1));//MinLootDifficulty 
                bw.Write(Utils.GetHash("MinLootDifficulty", "int")); //MinLootDifficulty 
                offset_pos1 = bw.Position; 
                bw.Write(offset_pos1); 
                bw.Write(this.MinLootDifficulty); 
                offset_posnew1 = bw.Position; 
                bw.Position = offset_pos1; 
                bw.Write(offset_posnew1); 
                bw.Position = offset_posnew1; 
            

        }

        //DeserializeFromBinFile(fileName)
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and the object keeps its current values.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        //DeserializeFromBinFileZip(fileName)
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        //DeserializeBin(data)
        public override void DeserializeBin(byte[] data)
        {
            // The leading class name is read and discarded without being checked against
            // "clRarity".
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            byte[] ddata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ddata, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// This reads the fields in exactly the order SerializeBin writes them, starting just after
        /// the class name.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {            
            int hashcode = 0;
            int ObjectCount = 0;
 
            // Reads the ID as the first value after the class name, matching the order
            // SerializeBin writes it.
            this.ID = br.ReadInt64(); 
            //this.AbItems
            ObjectCount = br.ReadInt32();
            // A count of -1 means a null list, while zero gives an empty list, so null and empty
            // survive a round trip as different values.
            if(ObjectCount==-1) AbItems=null;
            else {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < ObjectCount; i++)
                {
                    hashcode = br.ReadInt32();
                    if (hashcode == -1) AbItems.Add(null);
                    else if (hashcode == -2)
                    {
                        long curr_static_id = br.ReadInt64();
                        // An unregistered or zero static ID gives a null slot rather than an
                        // error.
                        if (curr_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(curr_static_id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[curr_static_id]);
                        else AbItems.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(hashcode)) AbItems.Add((clAbilityItem)br.GetReadObject(hashcode));
                        else
                        {
                            // Nested bodies use the positional DeserializeBin, matching
                            // SerializeBin writing them with its own positional form.
                            clAbilityItem tmp = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            // The object is registered under its hash before its body is read, as
                            // in the version-safe reader, so self-references resolve to the same
                            // object.
                            if (tmp != null) { br.AddToReadObject(hashcode, tmp); tmp.DeserializeBin(br); }
                            AbItems.Add(tmp);
                        }
                    }
                }
            }
            // These reads must stay in the same order and use the same widths as the matching
            // writes in SerializeBin.
            this.Name_TagID = br.ReadInt64(); 
            this.ResourceCount = br.ReadInt32(); 
            this.ResourceBonus = br.ReadInt32(); 
            this.Possibility = br.ReadInt32(); 
            this.Number = br.ReadInt32(); 
            this.MinLootDifficulty = br.ReadInt32(); 
        }
		
		
		/// <summary>
        /// Read clRarity
        /// </summary>
        /// <param name="data">Byte array of data</param>
        /// <returns>clRarity</returns>
        public static clRarity DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
               br.ReadString();
               return  DeserializeObject(br);
            }
        }
        
		/// <summary>
        /// Read clRarity
        /// </summary>
        /// <param name="br">GBufferReader</param>
        /// <returns>clRarity</returns>
        public static clRarity DeserializeObject(GBufferReader br)
        {
            // The instance comes from the parameterless constructor, so OnObjectCreated fires
            // before any field is filled.
            clRarity retVal = new clRarity();
            retVal.DeserializeBin(br);
            return retVal;
        }


		//DeserializeBinVersionSafe(br)
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Expects br positioned just after the class name, at the field count. Fields absent
            // from the stream keep their current values.
            bool retVal = true;
            try
            {
                int FieldCount = br.ReadInt32();
                for (int i = 0; i < FieldCount; i++)
                {                    
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception E)
            {
                // An exception stops reading partway: fields read before it keep their new values
                // and later ones keep their old values. The message goes to Error.AddError, and
                // the method reports failure through its return value rather than by throwing.
                retVal = false;
                Error.AddError(E.Message, "");
            }

            return retVal;
        }

        /// <summary>
        /// Tries the numeric-ID key first, then the name/type key, so a field still loads if either
        /// identity is unchanged. Example: a stream field unknown by both keys logs two errors, and
        /// the stream jumps to its end offset.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string type_hash = br.ReadString();
            string type_name = br.ReadString();
            // The end offset is read for every field but used only in the skip branch. A matched
            // reader must end exactly at this position.
            int next_field_pos = br.ReadInt32();
            if (ReadField.ContainsKey(type_hash)) ReadField[type_hash](br, this); //пробуем сначала по хэшу мгновенно десериализовать
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clRarity." + type_name + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(type_name)) ReadField[type_name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clRarity." + type_name + " not found. Goto next field.", "");
                    br.Position = next_field_pos;
                }
            }
        }

        //DeserializeFromBinFileVersionSafeZip(fileName)
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The bool result of the version-safe read is not returned to the caller here.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        //DeserializeFromBinFileVersionSafe(fileName)
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        //DeserializeBinVersionSafe(data)
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            // As in DeserializeBin, the class name header is skipped without checking it.
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] ddata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ddata, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

		/// <summary>
        /// Read clRarity
        /// </summary>
        /// <param name="data">Byte array of data</param>
        /// <returns>clRarity</returns>
        public static clRarity DeserializeObjectVersionSafe(byte[] data)
        {
            // Skips the class name and then builds a new instance from the version-safe field
            // blocks.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
               br.ReadString();
               return  DeserializeObjectVersionSafe(br);
            }
        }
        
		/// <summary>
        /// Read clRarity
        /// </summary>
        /// <param name="br">GBufferReader</param>
        /// <returns>clRarity</returns>
        public static clRarity DeserializeObjectVersionSafe(GBufferReader br)
        {
            // A failed read still returns the instance, holding whatever fields were read before
            // the failure.
            clRarity retVal = new clRarity();
            retVal.DeserializeBinVersionSafe(br);
            return retVal;
        }

        #endregion Serialize & Deserarialize


        #region Calculate max size objects

        /// <summary>
        /// Sizes the progress counter for Save by counting the items Save will write. Example: ID
        /// 7, AbItems [null], all other fields zero. That gives one MaxValue increment, then IncMax
        /// calls for ID, the list header and Count, the null item and the list end, then one more
        /// increment.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            // Zero-valued fields add nothing because Save omits them, which keeps the estimate in
            // step with what is written.
            if (this.ID != 0) pc.IncMax(1);
            if (this.AbItems != null)
            {
                // These two steps stand for the list's opening item and its Count item.
                pc.IncMax(1); 
                pc.IncMax(1);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // Identity here is GetHashCode. An item seen earlier, including in
                            // another list during the same pass, adds one step for its hash
                            // reference instead of being counted again.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                // Counts the list's closing item.
                pc.IncMax(1); 
            }
            if (this.Name_TagID != 0) pc.IncMax(1); 
            if (this.ResourceCount != 0) pc.IncMax(1); 
            if (this.ResourceBonus != 0) pc.IncMax(1); 
            if (this.Possibility != 0) pc.IncMax(1); 
            if (this.Number != 0) pc.IncMax(1); 
            if (this.MinLootDifficulty != 0) pc.IncMax(1); 
            
            pc.MaxValue++;
        }

        #endregion

        

        #region Serialize & Deserarialize FS

        /// <summary>
        /// When a progress object is given, it is sized before writing. The whole stream is built
        /// in memory and then written to the file in one call.
        /// </summary>
        public override void Save(String fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root object's hash is its GetHashCode cast to uint, so negative hash codes
                // become large positive numbers in text.
                Save(fs, "clRarity", "77828969CB76869F", ((uint)this.GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Unlike Save, this passes the file name to FileStringSaver and does not call
        /// File.WriteAllBytes itself.
        /// </summary>
        public override void SaveStr(String fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clRarity", "77828969CB76869F", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        

        /// <summary>
        /// Writes an item stream: 'O' opens an object, 'P' is a property and 'E' closes the object
        /// with the same name and ID. Zero scalar fields are omitted, and Load then leaves those
        /// fields unchanged. An empty objID, used for list items, writes a plain object header
        /// without class information.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "77828969CB76869F", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (this.ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() }); 
            if (this.AbItems != null)
            {
                // The list header carries list type, field type and class ID, which Load checks
                // before reading the list's contents.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)this.AbItems.GetHashCode()).ToString() });

                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // List entries take one of four forms: StaticID for static items, a full
                        // nested object on first occurrence, a bare Hash on later occurrences, or
                        // Value "null". Load tells them apart by which property is set and by the
                        // item mode.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems["+i.ToString()+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // Identity is GetHashCode, the same as in CalcMaxSize, so the progress
                            // estimate and the written items match.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                           
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems["+i.ToString()+"]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                            fs.Write(new FSItem('P') { Name = "AbItems["+i.ToString()+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "AbItems["+i.ToString()+"]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (this.Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "60828969CEEA9EA1", Value = this.Name_TagID.ToString() }); 
            if (this.ResourceCount != 0) fs.Write(new FSItem('P') { Name = "ResourceCount", FieldType = "Int", FieldID = "3602E464ADA1340E", Value = this.ResourceCount.ToString() }); 
            if (this.ResourceBonus != 0) fs.Write(new FSItem('P') { Name = "ResourceBonus", FieldType = "Int", FieldID = "6F8878D126038A77", Value = this.ResourceBonus.ToString() }); 
            if (this.Possibility != 0) fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "69C925478F023347", Value = this.Possibility.ToString() }); 
            if (this.Number != 0) fs.Write(new FSItem('P') { Name = "Number", FieldType = "Int", FieldID = "418878A6A70388D1", Value = this.Number.ToString() }); 
            if (this.MinLootDifficulty != 0) fs.Write(new FSItem('P') { Name = "MinLootDifficulty", FieldType = "Int", FieldID = "56372EEEF00825D6", Value = this.MinLootDifficulty.ToString() }); 
            
            // The closing item ends this object. Load stops at the first 'E' it meets, which is
            // how a nested load returns control to its parent.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
	    	    
        //Load(fileName)
        public override void Load(String fileName, ProgressCalc prg = null)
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

        //LoadStr(fileName)
        public override void LoadStr(String fileName, ProgressCalc prg = null)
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
        /// Reads items until a closing item or the end of the stream and dispatches on FieldID.
        /// Items with unrecognised IDs are passed over. A field whose stored type differs from the
        /// expected one is skipped by reading forward to its own closing item.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            FSItem fs;

            while (!sr.EndFile)
            {

                fs = sr.Read();
                // Stopping at any 'E' is how a nested call made from the AbItems branch returns
                // once its object ends.
                if (fs.Mode == 'E') break;

                switch (fs.FieldID)
                {
                    case "31826FA7165422C5": { //this.ID                      
                        if (fs.FieldType == "Long") { if (fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5") { continue; } else{ this.ID = fs.AsLong(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "31826FA7165422C5"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }
                    // Validates the list header, reads Count, and pre-fills Count null slots. Each
                    // entry is then resolved by StaticID, then by Hash from sr.Objects, then as a
                    // new nested object. Example: Count 3 with StaticID 12 (registered), an object
                    // with Hash 99, and a property with Hash 99 gives [registry item 12, new item,
                    // that same item].
                    case "1759FEC925AAF072": { //this.AbItems
FSItem tmp = fs;
                        
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "3B59FE6DC544EA69")
                        {
                            
                            tmp = sr.Read();
                            {                                
                                // An unparsable count leaves tmp_Count at 0, which produces an
                                // empty list.
                                int.TryParse(tmp.Value, out int tmp_Count);
                                AbItems = new List<clAbilityItem>(new clAbilityItem[tmp_Count]);
                                for(int i = 0; i < tmp_Count; i++)
                                {
                                    // An early list end leaves the remaining slots null.
                                    tmp = sr.Read(); if (tmp.Mode == 'E' && tmp.FieldID == "1759FEC925AAF072") break; //Если в файле ошибка в кол-ве данных или идёт считывание значения из кеша, то может вызывать ошибку.
                                    long tmp_static = 0;
                                    uint tmp_hash = 0;
                                    clAbilityItem tmp_obj = null;
                                    if (!string.IsNullOrEmpty(tmp.StaticID) && tmp.StaticID != "0") long.TryParse(tmp.StaticID, out tmp_static);
                                    if (tmp_static != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_static))
                                    {
                                        tmp_obj = (clAbilityItem)ClassCreator.StaticObjects[tmp_static];
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(tmp.Hash) && tmp.Hash != "0") uint.TryParse(tmp.Hash, out tmp_hash);
                                        if (tmp_hash != 0 && sr.Exists(tmp_hash))
                                        {
                                            tmp_obj = (clAbilityItem)sr.Objects[tmp_hash];
                                        }
                                        else
                                        {
                                            // Only an object item starts a new clAbilityItem. A
                                            // property with Value "null" or an unresolved
                                            // reference leaves the slot null.
                                            if (tmp.Mode != 'P')
                                            {
                                                tmp_obj = new clAbilityItem();
                                                // The new object is stored under its hash before
                                                // Load, so later entries with the same hash get this
                                                // instance.
                                                if (tmp_hash != 0) sr.Objects[tmp_hash] = tmp_obj;
                                                tmp_obj.Load(sr);
                                            }
                                        }
                                    }
                                    AbItems[i] = tmp_obj;
                                }
                            }
                        }
                        // After the loop, tmp is the last item read. If it is not this list's
                        // closing item, reading continues until it is found or the stream ends.
                        // When the header did not match, this skips the whole list.
                        if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "1759FEC925AAF072"))
                        {
                            while (tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "1759FEC925AAF072"))
                            {
                                tmp = sr.Read(); if (sr.EndFile) break; 
                            }
                        }                            
                        
                        break; 
                     }
                    case "60828969CEEA9EA1": { //this.Name                      
                        if (fs.FieldType == "Long") { if (fs.Mode == 'E' && fs.FieldID == "60828969CEEA9EA1") { continue; } else{ this.Name_TagID = fs.AsLong(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "60828969CEEA9EA1"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }
                    // Same pattern as ID and Name: the value is applied only when the stored type
                    // is "Int", otherwise the field is skipped up to its closing item.
                    case "3602E464ADA1340E": { //this.ResourceCount                      
                        if (fs.FieldType == "Int") { if (fs.Mode == 'E' && fs.FieldID == "3602E464ADA1340E") { continue; } else{ this.ResourceCount = fs.AsInt(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "3602E464ADA1340E"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }
                    case "6F8878D126038A77": { //this.ResourceBonus                      
                        if (fs.FieldType == "Int") { if (fs.Mode == 'E' && fs.FieldID == "6F8878D126038A77") { continue; } else{ this.ResourceBonus = fs.AsInt(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "6F8878D126038A77"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }
                    case "69C925478F023347": { //this.Possibility                      
                        if (fs.FieldType == "Int") { if (fs.Mode == 'E' && fs.FieldID == "69C925478F023347") { continue; } else{ this.Possibility = fs.AsInt(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "69C925478F023347"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }
                    case "418878A6A70388D1": { //this.Number                      
                        if (fs.FieldType == "Int") { if (fs.Mode == 'E' && fs.FieldID == "418878A6A70388D1") { continue; } else{ this.Number = fs.AsInt(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "418878A6A70388D1"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }
                    case "56372EEEF00825D6": { //this.MinLootDifficulty                      
                        if (fs.FieldType == "Int") { if (fs.Mode == 'E' && fs.FieldID == "56372EEEF00825D6") { continue; } else{ this.MinLootDifficulty = fs.AsInt(); } }
                        else
                        {
                            while (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "56372EEEF00825D6"))
                            {
                                fs = sr.Read(); if (sr.EndFile) break; 
                            }
                        }
                        break;                    
                     }                    
                    // Unknown field IDs move straight to the next item.
                    default: continue;
                }
            }
        }
		

        //LoadMod(data)
        public override void LoadMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tmp = sr.RootObject.ReadObject("clRarity");
                    try
                    {
                        if (tmp != null && tmp.Fields != null && tmp.Fields.Count > 0)
                        {
                            LoadMod(tmp);
                        }
                    }
                    catch (Exception E) { throw E; }
                    finally
                    {
                    sr.RootObject.Free();
                    }
                }
            }
        }

        //LoadMod(sr)
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            int hashcode = 0;
            long objectID = 0;
            ReadItem tmp;
            ReadItem ReadItems;

            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            ReadItems = sr.ReadObject("AbItems");
            if (ReadItems != null)
            {
                foreach (KeyValuePair<string, ReadItem> ReadItem in ReadItems.Fields)
                {
                    // A missing StaticObjectID counts as 0 and is skipped.
                    objectID = (ReadItem.Value.Exists("StaticObjectID")) ? ReadItem.Value.ReadInt64("StaticObjectID") : 0;
                    if (objectID != 0)
                    {
                        clAbilityItem AbilityItem = null;
                        // Matching is by Static_ObjectID against the current list, so AbItems must
                        // be non-null whenever the mod holds such an entry.
                        foreach(clAbilityItem existingAbilityItem in AbItems)
                        {
                            if(existingAbilityItem != null && existingAbilityItem.Static_ObjectID == objectID)
                            {
                                AbilityItem = existingAbilityItem;
                                break;
                            }
                        }

                        if(AbilityItem != null)
                        {
                            AbilityItem.LoadMod(ReadItem.Value);
                        }
                        else
                        {
                            // An unmatched entry becomes a new item only when the mod object
                            // itself has an AbItems entry. The new item is appended and registered
                            // in both registries under its static ID. Example: mod entries 5
                            // (present in the list) and 6 (absent) patch item 5 and append a new
                            // registered item 6.
                            if (sr.Exists("AbItems"))
                            {
                                AbilityItem = new clAbilityItem();
                                AbilityItem.LoadMod(ReadItem.Value);
                                AbItems.Add(AbilityItem);
                                if (ReadItem.Value.Exists("StaticObjectID"))
                                {
                                    AbilityItem.clAbilityItem_ObjectID = ReadItem.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[AbilityItem.clAbilityItem_ObjectID] = AbilityItem;
                                    ClassCreator.AllStaticObjects[AbilityItem.clAbilityItem_ObjectID] = AbilityItem;
                                }
                            }
                        }
                    }
                }
            }

            if (sr.Exists("Name"))
            {
                this.Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("ResourceCount"))
            {
                this.ResourceCount = sr.ReadInt32("ResourceCount");
            }
            if (sr.Exists("ResourceBonus"))
            {
                this.ResourceBonus = sr.ReadInt32("ResourceBonus");
            }
            if (sr.Exists("Possibility"))
            {
                this.Possibility = sr.ReadInt32("Possibility");
            }
            if (sr.Exists("Number"))
            {
                this.Number = sr.ReadInt32("Number");
            }
            if (sr.Exists("MinLootDifficulty"))
            {
                this.MinLootDifficulty = sr.ReadInt32("MinLootDifficulty");
            }
        }

        //InitMod(data)
        public override void InitMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tmp = sr.RootObject.ReadObject("clRarity");
                    try
                    {
                        if (tmp != null && tmp.Fields != null && tmp.Fields.Count > 0)
                        {
                            InitMod(tmp);
                        }
                    }
                    catch (Exception E) { throw E; }
                    finally
                    {
                    sr.RootObject.Free();
                    }
                }
            }
        }

        //InitMod(sr)
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            int hashcode = 0;
            long objectID = 0;
            ReadItem tmp;
            ReadItem ReadItems;

            ReadItems = sr.ReadObject("AbItems");
            if (ReadItems != null)
            {
                foreach (KeyValuePair<string, ReadItem> ReadItem in ReadItems.Fields)
                {
                    objectID = (ReadItem.Value.Exists("StaticObjectID")) ? ReadItem.Value.ReadInt64("StaticObjectID") : 0;
                    if (objectID != 0)
                    {
                        clAbilityItem AbilityItem = null;
                        foreach(clAbilityItem existingAbilityItem in AbItems)
                        {
                            if(existingAbilityItem != null && existingAbilityItem.Static_ObjectID == objectID)
                            {
                                AbilityItem = existingAbilityItem;
                                break;
                            }
                        }

                        if(AbilityItem != null)
                        {
                            AbilityItem.InitMod(ReadItem.Value);
                        }
                    }
                }
            }
        }
		

        //Serialize
        public override String Serialize(String tag_name)
        {
            if (tag_name == "") tag_name = "clRarity";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }


        //Serialize(sw, tag_name)
        public override void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "") tag_name = "clRarity";
            if (sw == null) sw = new GStringWriter();            
            sw.WriteObject(tag_name);
			        // The static Deserialize compares this value and fills the object only on a
			        // match.
			        sw.WriteField("ClassID", 8611596524963923615);
            sw.WriteField("ID", this.ID); 
            if( this.AbItems != null)
            {
                sw.WriteObject("AbItems"); sw.WriteField("Count", this.AbItems.Count); 
                for(int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Static items are written as an ObjectID field only. Deserialize resolves
                        // them through StaticObjects, and an unregistered ID leaves the slot null.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i.ToString() + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash is always written, but the nested body appears only on
                            // first occurrence within this writer. The body is serialised before
                            // its hash is added to ObjSet.
                            sw.WriteField("AbItems[" + i.ToString() + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i.ToString() + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            sw.WriteField("Name", this.Name_TagID); 
            sw.WriteField("ResourceCount", this.ResourceCount); 
            sw.WriteField("ResourceBonus", this.ResourceBonus); 
            sw.WriteField("Possibility", this.Possibility); 
            sw.WriteField("Number", this.Number); 
            sw.WriteField("MinLootDifficulty", this.MinLootDifficulty); 
                        sw.WriteEndObject(tag_name);
        }

        //Deserialize static obj (Mods ignore static obj.)
        public static clRarity Deserialize(String data, String tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clRarity";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tmp = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (tmp != null && tmp.Fields != null && tmp.Fields.Count > 0)
                        {
                            clRarity TMP_Rarity = new clRarity();
                            long TMP_ClassID = tmp.ReadInt64("ClassID");

                            if(TMP_ClassID == 8611596524963923615L)
                            {
                                TMP_Rarity.Deserialize(tmp, isStatic);
                            }

                            return TMP_Rarity;
                        }
                    }
                    catch (Exception E) { throw E; }
                    finally
                    {
                    sr.RootObject.Free();
                    }
                }
            }            
            return null;
        }

        //Deserialize (Mods ignore static obj.)
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();

            if (sr == null) return;            
                       
            int hashcode = 0;
            long objectID = 0;
            ReadItem tmp;

            // Static registration happens only when isStatic is set. An ID already in
            // AllStaticObjects keeps its earlier object.
            if (sr.Exists("StaticObjectID") && isStatic) 
            { 
                clRarity_ObjectID = sr.ReadInt64("StaticObjectID");
                if(this.clRarity_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(this.clRarity_ObjectID) == false)
                    ClassCreator.AllStaticObjects[this.clRarity_ObjectID] = this;
            }          
                  this.ID = sr.ReadInt64("ID"); 
            tmp = sr.ReadObject("AbItems");
            if (tmp!=null)
            {
                int AbItems_Count = tmp.ReadInt32("Count");
                // Slots start as nulls. Indices with neither an ObjectID nor an object or Hash
                // entry stay null, which matches Serialize writing nothing for null items.
                AbItems = new List<clAbilityItem>(new clAbilityItem[AbItems_Count]);
                for (int i = 0; i < AbItems_Count; i++)
                {
                if (tmp.Exists("AbItems[" + i.ToString() + "].ObjectID")) { objectID = tmp.ReadInt64("AbItems[" + i.ToString() + "].ObjectID"); if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objectID]; }
                else
                if (tmp.Exists("AbItems[" + i.ToString() + "]") || tmp.Exists("AbItems[" + i.ToString() + "].Hash"))
                {
                    // A hash already known to the string reader gives the shared instance.
                    // Otherwise a new item is deserialised from its child object and cached under
                    // the hash for later indices.
                    hashcode = tmp.ReadInt32("AbItems[" + i.ToString() + "].Hash"); if (hashcode != 0 && tmp.StringReader.Exists(hashcode))
                    {
                       AbItems[i] = (clAbilityItem)tmp.StringReader.Objects[hashcode];
                    }
                    else
                    {
                        AbItems[i] = new clAbilityItem();
                          ReadItem TMP_Child = tmp.ReadObject("AbItems[" + i.ToString() + "]");
                          AbItems[i].Deserialize(TMP_Child, isStatic);
                        if (hashcode != 0) tmp.StringReader.Objects[hashcode] = AbItems[i];
                    }
                }
                }
            }
            // These values are read without an Exists check, unlike LoadMod, so whatever ReadItem
            // returns for a missing name is assigned.
            this.Name_TagID = sr.ReadInt64("Name"); 
            this.ResourceCount = sr.ReadInt32("ResourceCount"); 
            this.ResourceBonus = sr.ReadInt32("ResourceBonus"); 
            this.Possibility = sr.ReadInt32("Possibility"); 
            this.Number = sr.ReadInt32("Number"); 
            this.MinLootDifficulty = sr.ReadInt32("MinLootDifficulty"); 
            
        }
		#endregion

    }
}
