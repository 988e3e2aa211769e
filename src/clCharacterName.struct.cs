/*
 * Holds one character-name entry: a tag id turned into display text through TagValues, optional
 * Gender and Origin objects, a list of ability items (AbItems) and an integer Possibility, plus
 * the ID and AbItems members it shares with BaseObject. Most of the class moves this state to and
 * from several forms: a positional binary stream, a binary stream in which every field carries
 * hashed keys and an end offset, a tagged FSItem stream (Save/Load), a GStringWriter tree
 * (Serialize/Deserialize), and mod overlays (LoadMod/InitMod) that patch an object already built.
 * In each form a nested object is written either as a static object id, resolved on read through
 * ClassCreator's registries, or inline under a hash that is written out in full only once per
 * writer, so objects shared by several holders come back shared. Each reader must take fields in
 * exactly the order and with exactly the markers its matching writer produces.
 */
namespace LogicEngine
{
    #region Class

    /// <summary>
    /// Character-name record built on BaseObject. It hand-codes every serializer pair, so adding or
    /// renaming a field means touching each writer, its reader, CalcMaxSize, the copy members and
    /// the version-safe key table together.
    /// </summary>
    public class clCharacterName : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor after the field initializers have
        /// run, so subscribers see default values (for example, Possibility = 100). The copy
        /// constructor does not chain to that constructor, so clones never raise it.
        /// DeserializeObject and Deserialize do raise it, before any data has been read.
        /// </summary>
        public static System.Action<clCharacterName> OnObjectCreated;

        /// <summary>
        /// Optional per-instance filter for Name. When it is set, Name passes the raw tag text
        /// through it and returns whatever it gives back.
        /// </summary>
        public DOnGetTagValue<clCharacterName> OnGetTag_Name = null;

        /// <summary>Объект, содержащий статическую инфу</summary>
        public long clCharacterName_ObjectID;

        #region Fields

        /// <summary>
        /// Key into TagValues that Name resolves. The version-safe stream, Save and Serialize all
        /// store it under the field name "Name".
        /// </summary>
        public long Name_TagID = 3765628315699924894L;
        public clGender Gender = null;
        public clOrigin Origin = null;
        /// <summary>
        /// Starts at 100 on every new instance, but Clear sets it to 0. Save omits it when it is 0,
        /// while Serialize always writes it.
        /// </summary>
        public int Possibility = 100;

        #endregion Fields

        #region Functions

        /// <summary>
        /// Read-only view of the name text: looks up Name_TagID in TagValues and, if OnGetTag_Name
        /// is set, returns that filter's result instead of the raw lookup.
        /// </summary>
        public string Name
        {
            get
            {
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);
                else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }

        /// <summary>
        /// Evaluates Name twice when the name is not null, so an OnGetTag_Name filter also runs
        /// twice per call. A null name yields the fixed placeholder text.
        /// </summary>
        public override string ToString()
        {
            return Name != null ? Name : "*No Character name*";
        }

        #endregion Functions

        /// <summary>
        /// Raises OnObjectCreated only if at least one subscriber is attached.
        /// </summary>
        public clCharacterName()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        /// <summary>
        /// Always passes false to the base, whatever goInDeep is, so the base listing never
        /// descends into nested objects from here.
        /// </summary>
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Forwards goInDeep unchanged, unlike GetFieldList.
        /// </summary>
        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        /// <summary>
        /// Plain auto-property. None of the serializers in this class write or read it.
        /// </summary>
        public override string EditorObjectName
        {
            get;
            set;
        }

        /// <summary>
        /// Containing objects' serializers test this against 0: nonzero means they write just this
        /// id as a reference instead of the full object.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return clCharacterName_ObjectID;
            }
        }

        ~clCharacterName()
        {
        }

        /// <summary>
        /// Shallow copy onto an existing instance: ID is copied, and the AbItems list, Gender and
        /// Origin are shared by reference, so later edits to the list show up in both objects.
        /// Name_TagID and clCharacterName_ObjectID keep the target's own values. A null argument
        /// leaves the target untouched.
        /// </summary>
        public void CopyFrom(clCharacterName obj)
        {
            if (obj == null)
                return;
            ID = obj.ID;

            AbItems = obj.AbItems;
            Gender = obj.Gender;
            Origin = obj.Origin;
            Possibility = obj.Possibility;
        }

        /// <summary>
        /// Copy constructor used by Clone. The copy gets a fresh ID from Uin.NewUIN and its own
        /// list. Registered static items are shared and other items are cloned, while Gender and
        /// Origin are shared references in every case. A null argument leaves all field defaults,
        /// including ID, as initialized.
        /// </summary>
        public clCharacterName(clCharacterName obj)
        {
            if (obj == null)
                return;
            ID = Uin.NewUIN;

            // Null slots are copied as null so item indexes line up with the source, and a null
            // source list stays null rather than becoming empty.
            if (obj.AbItems != null)
            {
                AbItems = new System.Collections.Generic.List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // An item whose Static_ObjectID is a key in ClassCreator.StaticObjects is
                        // shared static data, so the same instance is reused. Any other item is
                        // copied with clAbilityItem's copy constructor.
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

            if (obj.Gender != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID))
                {
                    Gender = obj.Gender;
                }
                else
                {
                    Gender = obj.Gender;
                }
            }
            else Gender = null;

            if (obj.Origin != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Origin.Static_ObjectID))
                {
                    Origin = obj.Origin;
                }
                else
                {
                    Origin = obj.Origin;
                }
            }
            else Origin = null;

            Possibility = obj.Possibility;
        }

        /// <summary>
        /// Clears Gender and Origin in place before the base, and those may be instances shared
        /// with other objects (the copy constructor and CopyFrom share them), so their other
        /// holders see the clear too. Possibility drops to 0, not back to its initial 100.
        /// </summary>
        public override void Clear()
        {
            if (Gender != null) Gender.Clear();
            if (Origin != null) Origin.Clear();
            Possibility = 0;

            base.Clear();
        }

        /// <summary>
        /// Deep-enough copy via the copy constructor: new ID, new list, non-static items cloned,
        /// Gender and Origin shared.
        /// </summary>
        public clCharacterName Clone()
        {
            return new clCharacterName(this);
        }

        /// <summary>
        /// Writes the uncompressed positional stream. Read it back with DeserializeFromBinFile.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same stream compressed with Utils.CompressData. Only DeserializeFromBinFileZip, which
        /// decompresses first, can read it.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The result starts with the type-name string written by SerializeBin(bw).
        /// DeserializeBin(byte[]) and DeserializeObject(byte[]) skip that string before reading
        /// fields.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compressed form of SerializeBin. Pairs with DeserializeBinZip.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Positional layout with no field keys, so the reader must follow the same order exactly:
        /// type name, ID, the list, Name_TagID, Gender, Origin, Possibility. The list is written as
        /// a count (-1 for a null list) followed by one slot per item. A slot is -1 for null; -2
        /// plus a long static id; or an int HashID followed, only the first time this writer sees
        /// that hash, by the item's own serialized data. For example, [null, item with static id
        /// 42] writes 2, -1, -2, 42.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clCharacterName");
            bw.Write(ID);
            if (AbItems == null)
                bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // The writer's saved-object set is shared across the whole write, so an
                        // object reachable from several places is written once. Later sightings
                        // write only its HashID, which DeserializeBin resolves through
                        // ContainReadObject.
                        int HashID = AbItems[i].HashID;
                        bw.Write(HashID);
                        if (!bw.ContainSavedObject(HashID))
                        {
                            // The hash is registered before the nested write, so if the nested
                            // object refers back to an object already being written, only its hash
                            // is emitted and the recursion stops.
                            bw.AddToSaveObject(HashID);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Gender and Origin use the same -1 / -2 plus static id / HashID slot scheme as list
            // items.
            bw.Write(Name_TagID);
            if (Gender == null)
                bw.Write(-1);
            else if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                int HashID = Gender.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    Gender.SerializeBin(bw);
                }
            }
            if (Origin == null)
                bw.Write(-1);
            else if (Origin.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Origin.Static_ObjectID);
            }
            else
            {
                int HashID = Origin.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    Origin.SerializeBin(bw);
                }
            }
            // Possibility is the final value. DeserializeBin reads it last.
            bw.Write(Possibility);
        }

        /// <summary>
        /// Writes the keyed, skippable binary form. Read it with DeserializeFromBinFileVersionSafe.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Compressed keyed form. Pairs with DeserializeFromBinFileVersionSafeZip.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Like SerializeBin, the result begins with the type name, which the byte[] readers skip.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compressed keyed form in memory. Pairs with DeserializeBinVersionSafeZip.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Keyed layout: type name, field count, then one block per field. Each block holds a hash
        /// built from numeric ids, a hash of the field name and type, an int end-offset slot, and
        /// the field data. DeserializeFieldVersionSafe looks the field up by either hash, and when
        /// neither matches it skips the field by seeking straight to the stored end offset, so
        /// files written before or after a field change still load.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clCharacterName");
            // Must equal the number of field blocks written below, since the reader loops exactly
            // this many times. A new field needs a block here, a ReadField entry and an alias in
            // the static constructor.
            bw.Write(6); //Количество полей

            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Back-patching: pos1 marks where the placeholder int goes. After the field data is
            // written, the writer seeks back, stores the end position pos2 over the placeholder,
            // then returns to pos2. If the placeholder sits at 40 and the data ends at 52, the
            // value 52 ends up at offset 40. The reader treats it as an absolute position.
            int pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(ID);
            int pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;


            // Nested items here are written with SerializeBinVersionSafe rather than SerializeBin,
            // so the whole subtree stays in the keyed format. The -1, -2 and HashID slot markers
            // are the same as in the positional form.
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (AbItems == null)
                bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashID = AbItems[i].HashID;
                        bw.Write(HashID);
                        if (!bw.ContainSavedObject(HashID))
                        {
                            bw.AddToSaveObject(HashID);
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;


            // Name_TagID is stored under the key pair for "Name"/"long"; the ReadField entry for
            // that key writes it back into Name_TagID.
            bw.Write(Utils.GetHash(3765628315699924894, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(Name_TagID);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;


            // Gender's end offset covers the nested object's data too, so a reader that does not
            // know this field skips Gender and anything written inline for it.
            bw.Write(Utils.GetHash(2576678014126024509, 8179155949651958877));
            bw.Write(Utils.GetHash("Gender", "clGender"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (Gender == null)
                bw.Write(-1);
            else if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                int HashID = Gender.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    Gender.SerializeBinVersionSafe(bw);
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;


            bw.Write(Utils.GetHash(1820291880352055501, 4792503388979565018));
            bw.Write(Utils.GetHash("Origin", "clOrigin"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (Origin == null)
                bw.Write(-1);
            else if (Origin.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Origin.Static_ObjectID);
            }
            else
            {
                int HashID = Origin.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    Origin.SerializeBinVersionSafe(bw);
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;


            // Last of the six blocks counted above.
            bw.Write(Utils.GetHash(541269586663968000, 1));
            bw.Write(Utils.GetHash("Possibility", "int"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(Possibility);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;


        }

        /// <summary>
        /// A missing file is silently ignored and leaves the object as it was.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Decompresses before parsing. A missing file changes nothing.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// The leading ReadString consumes the type name, because DeserializeBin(br) starts
        /// directly at ID.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Same as DeserializeBin(byte[]), after Utils.DecompressData.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            var dd = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dd))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirror of SerializeBin(bw): reads each value in the same order and uses the reader's
        /// read-object table to restore shared instances. A -2 slot whose static id is 0 or not
        /// registered in ClassCreator.StaticObjects yields null, not an exception.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int HashID = 0;
            int Count = 0;
            ID = br.ReadInt64();
            Count = br.ReadInt32();
            if (Count == -1)
                AbItems = null;
            else
            {
                AbItems = new System.Collections.Generic.List<clAbilityItem>();
                for (int i = 0; i < Count; i++)
                {
                    HashID = br.ReadInt32();
                    if (HashID == -1) AbItems.Add(null);
                    else if (HashID == -2)
                    {
                        long ObjID = br.ReadInt64();
                        // Static references resolve to the instance already in
                        // ClassCreator.StaticObjects, so such data is shared with every other
                        // holder rather than rebuilt.
                        if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjID]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(HashID))
                        AbItems.Add((clAbilityItem)br.GetReadObject(HashID));
                    else
                    {
                        // First sighting of a hash: the type-name string written ahead of the
                        // nested data picks the class through ClassCreator.Create, and the `as`
                        // cast turns a mismatched type into null.
                        clAbilityItem SerObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (SerObj != null)
                        {
                            // The new object is registered under its hash before its fields are
                            // read, so back-references inside its own data resolve to this same
                            // instance.
                            br.AddToReadObject(HashID, SerObj);
                            SerObj.DeserializeBin(br);
                        }
                        AbItems.Add(SerObj);
                    }
                }
            }
            // Name_TagID comes straight after the list, matching the write order.
            Name_TagID = br.ReadInt64();
            HashID = br.ReadInt32();
            if (HashID == -1)
                Gender = null;
            else if (HashID == -2)
            {
                long ObjID = br.ReadInt64();
                if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID)) Gender = (clGender)ClassCreator.StaticObjects[ObjID];
                else Gender = null;
            }
            else if (br.ContainReadObject(HashID))
                Gender = (clGender)br.GetReadObject(HashID);
            else
            {
                // Same create-by-type-name, register, then read sequence as list items, so a
                // Gender written earlier in this stream (for example, inside an ability item) is
                // reused by hash.
                Gender = ClassCreator.Create(br.ReadString()) as clGender;
                if (Gender != null)
                {
                    br.AddToReadObject(HashID, Gender);
                    Gender.DeserializeBin(br);
                }
            }
            HashID = br.ReadInt32();
            if (HashID == -1)
                Origin = null;
            else if (HashID == -2)
            {
                long ObjID = br.ReadInt64();
                if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID)) Origin = (clOrigin)ClassCreator.StaticObjects[ObjID];
                else Origin = null;
            }
            else if (br.ContainReadObject(HashID))
                Origin = (clOrigin)br.GetReadObject(HashID);
            else
            {
                Origin = ClassCreator.Create(br.ReadString()) as clOrigin;
                if (Origin != null)
                {
                    br.AddToReadObject(HashID, Origin);
                    Origin.DeserializeBin(br);
                }
            }
            // Possibility is the final value read.
            Possibility = br.ReadInt32();
        }

        /// <summary>
        /// Skips the type name, then builds a fresh instance through the parameterless constructor,
        /// so OnObjectCreated fires before any data is read.
        /// </summary>
        public static clCharacterName DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static clCharacterName DeserializeObject(GBufferReader br)
        {
            clCharacterName obj = new clCharacterName();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Does not read the type name, so a caller holding raw bytes must skip it first (the
        /// byte[] overloads do). Any exception is caught, logged through
        /// LogicEngine.Error.AddError, and reported as false. Fields already read by then keep
        /// their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int FieldCount = br.ReadInt32();
                for (int i = 0; i < FieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (System.Exception e)
            {
                result = false;
                LogicEngine.Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Signature of one field reader: consume exactly that field's data from br and store it on
        /// obj.
        /// </summary>
        private delegate void DReadclCharacterNameField(GBufferReader br, clCharacterName obj);

        /// <summary>
        /// Field readers keyed by the name-and-type hash that SerializeBinVersionSafe writes second
        /// in each block. The static constructor adds the numeric-id hashes as aliases. Nested
        /// objects are read with their own DeserializeBinVersionSafe, so the keyed format holds
        /// throughout the tree.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, DReadclCharacterNameField> ReadField = new System.Collections.Generic.Dictionary<string, DReadclCharacterNameField>()
        {
            {Utils.GetHash("ID", "long"), delegate (GBufferReader br, clCharacterName obj)
                {
                    obj.ID = br.ReadInt64();
                }
            },
            {Utils.GetHash("AbItems", "List<clAbilityItem>"), delegate (GBufferReader br, clCharacterName obj)
                {
                    // Same -1 / -2 / known-hash / create-by-type-name slot scheme as
                    // DeserializeBin. Static ids go through
                    // LogicEngine.ClassCreator.StaticObjects.
                    int HashID = 0;
                    int Count = 0;
                    Count = br.ReadInt32();
                    if (Count == -1)
                        obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new System.Collections.Generic.List<clAbilityItem>();
                        for (int i = 0; i < Count; i++)
                        {
                            HashID = br.ReadInt32();
                            if (HashID == -1) obj.AbItems.Add(null);
                            else if (HashID == -2)
                            {
                                long ObjID = br.ReadInt64();
                                if (ObjID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(ObjID)) obj.AbItems.Add((clAbilityItem)LogicEngine.ClassCreator.StaticObjects[ObjID]);
                                else obj.AbItems.Add(null);
                            }
                            else if (br.ContainReadObject(HashID))
                                obj.AbItems.Add((clAbilityItem)br.GetReadObject(HashID));
                            else
                            {
                                clAbilityItem SerObj = LogicEngine.ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                if (SerObj != null)
                                {
                                    br.AddToReadObject(HashID, SerObj);
                                    SerObj.DeserializeBinVersionSafe(br);
                                }
                                obj.AbItems.Add(SerObj);
                            }
                        }
                    }
                }
            },
            {Utils.GetHash("Name", "long"), delegate (GBufferReader br, clCharacterName obj)
                {
                    // The "Name" key fills Name_TagID.
                    obj.Name_TagID = br.ReadInt64();
                }
            },
            {Utils.GetHash("Gender", "clGender"), delegate (GBufferReader br, clCharacterName obj)
                {
                    int HashID = 0;
                    HashID = br.ReadInt32();
                    if (HashID == -1)
                        obj.Gender = null;
                    else if (HashID == -2)
                    {
                        long ObjID = br.ReadInt64();
                        if (ObjID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(ObjID)) obj.Gender = (clGender)LogicEngine.ClassCreator.StaticObjects[ObjID];
                        else obj.Gender = null;
                    }
                    else if (br.ContainReadObject(HashID))
                        obj.Gender = (clGender)br.GetReadObject(HashID);
                    else
                    {
                        // A new nested object is registered under its hash before it reads its own
                        // fields, so back-references inside it resolve to it.
                        obj.Gender = LogicEngine.ClassCreator.Create(br.ReadString()) as clGender;
                        if (obj.Gender != null)
                        {
                            br.AddToReadObject(HashID, obj.Gender);
                            obj.Gender.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            },
            {Utils.GetHash("Origin", "clOrigin"), delegate (GBufferReader br, clCharacterName obj)
                {
                    int HashID = 0;
                    HashID = br.ReadInt32();
                    if (HashID == -1)
                        obj.Origin = null;
                    else if (HashID == -2)
                    {
                        long ObjID = br.ReadInt64();
                        if (ObjID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(ObjID)) obj.Origin = (clOrigin)LogicEngine.ClassCreator.StaticObjects[ObjID];
                        else obj.Origin = null;
                    }
                    else if (br.ContainReadObject(HashID))
                        obj.Origin = (clOrigin)br.GetReadObject(HashID);
                    else
                    {
                        obj.Origin = LogicEngine.ClassCreator.Create(br.ReadString()) as clOrigin;
                        if (obj.Origin != null)
                        {
                            br.AddToReadObject(HashID, obj.Origin);
                            obj.Origin.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            },
            {Utils.GetHash("Possibility", "int"), delegate (GBufferReader br, clCharacterName obj)
                {
                    // Only the int is read here. The block's end offset is ignored whenever a
                    // reader is found.
                    obj.Possibility = br.ReadInt32();
                }
            },
        };

        /// <summary>
        /// Runs after the ReadField initializer, so the name-and-type entries already exist. Each
        /// numeric-id hash written first in a block is pointed at the same delegate, which lets
        /// either key find the field.
        /// </summary>
        static clCharacterName()
        {
            ReadField[Utils.GetHash(3567536618255688389, 8)] = ReadField[Utils.GetHash("ID", "long")];
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")];
            ReadField[Utils.GetHash(3765628315699924894, 8)] = ReadField[Utils.GetHash("Name", "long")];
            ReadField[Utils.GetHash(2576678014126024509, 8179155949651958877)] = ReadField[Utils.GetHash("Gender", "clGender")];
            ReadField[Utils.GetHash(1820291880352055501, 4792503388979565018)] = ReadField[Utils.GetHash("Origin", "clOrigin")];
            ReadField[Utils.GetHash(541269586663968000, 1)] = ReadField[Utils.GetHash("Possibility", "int")];
        }

        // Десериализация объекта с учетом версии структуры
        // Для совместимости старых файлов с новые версии программы
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Reads the two keys and the absolute end offset of the field block. The first key is
            // tried, then the name key (logging the miss), and when both fail the field is skipped
            // by setting br.Position to Size. A reader that is found must consume exactly the
            // field's bytes, because Size is not applied after it runs.
            string HashID = br.ReadString();
            string HashName = br.ReadString();
            int Size = br.ReadInt32();
            if (ReadField.ContainsKey(HashID)) ReadField[HashID](br, this);
            else
            {
                LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashID clCharacterName." + HashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
                else
                {
                    LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashName clCharacterName." + HashName + " not found. Goto next field.", "");
                    br.Position = Size;
                }
            }
        }

        /// <summary>
        /// Decompresses, skips the type name through DeserializeBinVersionSafe(byte[]), and
        /// discards its success flag. A missing file changes nothing.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Uncompressed version of the method above, also ignoring a missing file.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the leading type name, then reads the fields. The bool result of the inner call is
        /// dropped, so a failure here shows only in the error log.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompresses first, then behaves like DeserializeBinVersionSafe(byte[]).
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            var dd = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dd))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Skips the type name before handing the reader to the overload below.
        /// </summary>
        public static clCharacterName DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the object even when reading failed partway. The failure is only logged, and the
        /// object holds whatever fields were read before it.
        /// </summary>
        public static clCharacterName DeserializeObjectVersionSafe(GBufferReader br)
        {
            clCharacterName obj = new clCharacterName();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to pc the number of progress steps Save(fs, ...) will emit, counting item for item:
        /// one for the opening item and one for the closing item, one for each nonzero scalar, and
        /// for the list two (header and Count), one per element or the element's own count, plus
        /// one for the list's end. Nested objects are counted in full only the first time their
        /// GetHashCode is seen in pc.ObjSet, as Save does with its own set. For example, an object
        /// with ID, Name and Possibility set and no list or nested objects gives 5.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {

            pc.MaxValue++;

            if (ID != 0) pc.IncMax(1);

            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A nonzero static id means Save writes a single reference item, so it
                        // counts 1 instead of the item's full size.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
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
                pc.IncMax(1);
            }

            if (Name_TagID != 0) pc.IncMax(1);

            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        pc.ObjSet.Add(Gender.GetHashCode());
                        Gender.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }

            if (Origin != null)
            {
                if (Origin.clOrigin_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Origin.GetHashCode()))
                    {
                        pc.ObjSet.Add(Origin.GetHashCode());
                        Origin.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }

            if (Possibility != 0) pc.IncMax(1);

            pc.MaxValue++;
        }

        /// <summary>
        /// Progress totals are computed first so the saver can report against them. The text is
        /// built in memory by FileStringSaver and written in one go, with the root marked by the
        /// class id and its own hash.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] ss = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clCharacterName", "71C2330079E4C626", ((uint)GetHashCode()).ToString());
                ss = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, ss);
        }

        /// <summary>
        /// Like Save, except FileStringSaver is given the file name and writes to the file itself.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clCharacterName", "71C2330079E4C626", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' item opening the object, 'P' items for values, and an 'E' item closing it.
        /// An empty objID marks a list element, written without class id or field id. Scalars equal
        /// to 0 are left out, so Load leaves those members as they were. Nested objects are written
        /// as a StaticID reference when static, otherwise inline the first time their GetHashCode
        /// is seen in fs.ObjSet and as a bare Hash reference after that.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "71C2330079E4C626", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });

            if (AbItems != null)
            {
                // The list opens with its own 'O' carrying list and element class ids, then a
                // Count item. Elements are named "AbItems[i]", and the list's own 'E' with the
                // same FieldID closes it, which Load uses to stop and to resynchronize.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });

                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                }


                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }

            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "3442330081724F9E", Value = Name_TagID.ToString() });


            if (Gender != null)
            {
                // Static Gender becomes a single 'P' item carrying StaticID, which Load resolves
                // through ClassCreator.StaticObjects.
                if (Gender.clGender_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "23C23300848A673D", StaticID = Gender.clGender_ObjectID.ToString() });
                else
                {
                    if (!fs.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        fs.ObjSet.Add(Gender.GetHashCode());
                        Gender.Save(fs, "Gender", "23C23300848A673D", ((uint)Gender.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "23C23300848A673D" });
                }
            }

            if (Origin != null)
            {
                if (Origin.clOrigin_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Origin", ClassID = "42826470C4FB91DA", FieldType = "Class", FieldID = "1942F9D223E980CD", StaticID = Origin.clOrigin_ObjectID.ToString() });
                else
                {
                    if (!fs.ObjSet.Contains(Origin.GetHashCode()))
                    {
                        fs.ObjSet.Add(Origin.GetHashCode());
                        Origin.Save(fs, "Origin", "1942F9D223E980CD", ((uint)Origin.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Origin", Hash = ((uint)Origin.GetHashCode()).ToString(), ClassID = "42826470C4FB91DA", FieldType = "Class", FieldID = "1942F9D223E980CD" });
                }
            }

            if (Possibility != 0)
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "0782F9D240D40D00", Value = Possibility.ToString() });

            // Closing item. A nested Load stops at the first 'E' it reads, so every inline object
            // must end with exactly one of these.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory for FileStringLoader. A missing file changes nothing.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] bb = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(bb, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Lets FileStringLoader open the named file itself. A missing file changes nothing.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until the first 'E' not consumed by a field handler, which is taken as this
        /// object's end, or until the stream ends. Items are dispatched by FieldID. Any FieldID
        /// matching no case, such as the root's own opening item, is passed over, and members whose
        /// items are absent keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                LogicEngine.FSItem fi = sr.Read();
                switch (fi.Mode)
                {
                    case 'E':
                        return;
                }
                switch (fi.FieldID)
                {
                    // ID is read when the item is a "Long" value item. Otherwise the loader reads
                    // forward to the 'E' carrying this field id, so the main loop resumes after
                    // the field.
                    case "31826FA7165422C5":
                        {
                            LogicEngine.FSItem SerObj = fi;
                            if ((fi.FieldType == "Long") && ((SerObj.Mode != 'E') || ((SerObj.Mode == 'E') && (SerObj.FieldID != "31826FA7165422C5"))))
                            {
                                ID = SerObj.AsLong();
                            }
                            else
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "31826FA7165422C5"))
                                    break;
                                do
                                {
                                    SerObj = sr.Read();
                                }
                                while (((SerObj.Mode != 'E') || (SerObj.FieldID != "31826FA7165422C5")) && (!sr.EndFile));
                            }
                        }
                        break;
                    case "1759FEC925AAF072":
                        {
                            LogicEngine.FSItem SerObj = fi;
                            // A list header with the expected list and element class ids. The next
                            // item is taken as Count, and the list is preallocated with Count
                            // nulls so indexes not filled stay null. A Count that fails to parse
                            // gives 0 and an empty list.
                            if ((fi.ListType == "List") && (fi.FieldType == "Class") && (fi.ClassID == "3B59FE6DC544EA69"))
                            {
                                int Count = 0;
                                SerObj = sr.Read();
                                int.TryParse(SerObj.Value, out Count);
                                AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[Count]);
                                int i = 0;
                                while (i < Count)
                                {
                                    SerObj = sr.Read();
                                    // Reaching the list's own 'E' early ends the element loop,
                                    // leaving the remaining slots null.
                                    if (SerObj.Mode == 'E' && SerObj.FieldID == "1759FEC925AAF072")
                                        break;
                                    long StaticID = 0;
                                    uint HashCode = 0;
                                    clAbilityItem SerArrObj = null;
                                    // Element lookup order: a registered static id first, then a
                                    // hash already loaded in sr.Objects, then, for an item that
                                    // opens an object ('O'), a new clAbilityItem. For example,
                                    // elements [static 7, inline with hash 123, Hash 123] give the
                                    // static instance, a new object, and that same new object
                                    // again.
                                    if (!string.IsNullOrEmpty(SerObj.StaticID) && SerObj.StaticID != "0")
                                        long.TryParse(SerObj.StaticID, out StaticID);
                                    if (StaticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticID))
                                        SerArrObj = (clAbilityItem)LogicEngine.ClassCreator.StaticObjects[StaticID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(SerObj.Hash) && SerObj.Hash != "0")
                                            uint.TryParse(SerObj.Hash, out HashCode);
                                        if (HashCode != 0 && sr.Exists(HashCode))
                                            SerArrObj = (clAbilityItem)sr.Objects[HashCode];
                                        else
                                        {
                                            if (SerObj.Mode != 'P')
                                            {
                                                SerArrObj = new clAbilityItem();
                                                // The new element is registered under its hash
                                                // before Load, so later Hash-only references,
                                                // including ones inside its own data, resolve to it.
                                                if (HashCode != 0)
                                                    sr.Objects[HashCode] = SerArrObj;
                                                SerArrObj.Load(sr);
                                            }
                                        }
                                    }
                                    AbItems[i] = SerArrObj;
                                    i++;
                                }
                            }
                                // True only if the last item read was the list's own 'E'.
                                // Otherwise, including after all Count elements are read normally,
                                // the loop below reads up to and including that 'E' so the outer
                                // loop continues after the list.
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "1759FEC925AAF072"))
                                break;
                            do
                            {
                                SerObj = sr.Read();
                            }
                            while (((SerObj.Mode != 'E') || (SerObj.FieldID != "1759FEC925AAF072")) && (!sr.EndFile));
                        }
                        break;
                    case "3442330081724F9E":
                        {
                            LogicEngine.FSItem SerObj = fi;
                            // Same pattern as ID: a "Long" item sets Name_TagID, and anything else
                            // is skipped up to this field's 'E'.
                            if ((fi.FieldType == "Long") && ((SerObj.Mode != 'E') || ((SerObj.Mode == 'E') && (SerObj.FieldID != "3442330081724F9E"))))
                            {
                                Name_TagID = SerObj.AsLong();
                            }
                            else
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "3442330081724F9E"))
                                    break;
                                do
                                {
                                    SerObj = sr.Read();
                                }
                                while (((SerObj.Mode != 'E') || (SerObj.FieldID != "3442330081724F9E")) && (!sr.EndFile));
                            }
                        }
                        break;
                    case "23C23300848A673D":
                        {
                            LogicEngine.FSItem SerObj = fi;
                            // The Gender item is either a 'P' reference (StaticID or Hash) or an
                            // 'O' opening an inline clGender. A 'P' whose reference cannot be
                            // resolved leaves Gender null, because only 'O' items create a new
                            // object.
                            if ((fi.FieldType == "Class") && (fi.ClassID == "718233004D871C5D"))
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "23C23300848A673D"))
                                    break;
                                long StaticID = 0;
                                uint HashCode = 0;
                                clGender SerArrObj = null;
                                if (!string.IsNullOrEmpty(SerObj.StaticID) && SerObj.StaticID != "0")
                                    long.TryParse(SerObj.StaticID, out StaticID);
                                if (StaticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticID))
                                    SerArrObj = (clGender)LogicEngine.ClassCreator.StaticObjects[StaticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(SerObj.Hash) && SerObj.Hash != "0")
                                        uint.TryParse(SerObj.Hash, out HashCode);
                                    if (HashCode != 0 && sr.Exists(HashCode))
                                        SerArrObj = (clGender)sr.Objects[HashCode];
                                    else
                                    {
                                        if (SerObj.Mode != 'P')
                                        {
                                            SerArrObj = new clGender();
                                            // Registered under its hash before loading, for the
                                            // same back-reference reason as list elements.
                                            if (HashCode != 0)
                                                sr.Objects[HashCode] = SerArrObj;
                                            SerArrObj.Load(sr);
                                        }
                                    }
                                }
                                Gender = SerArrObj;
                            }
                            else
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "23C23300848A673D"))
                                    break;
                                do
                                {
                                    SerObj = sr.Read();
                                }
                                while (((SerObj.Mode != 'E') || (SerObj.FieldID != "23C23300848A673D")) && (!sr.EndFile));
                            }
                        }
                        break;
                    case "1942F9D223E980CD":
                        {
                            LogicEngine.FSItem SerObj = fi;
                            // Same reference-or-inline handling as Gender, with clOrigin and its
                            // class id.
                            if ((fi.FieldType == "Class") && (fi.ClassID == "42826470C4FB91DA"))
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "1942F9D223E980CD"))
                                    break;
                                long StaticID = 0;
                                uint HashCode = 0;
                                clOrigin SerArrObj = null;
                                if (!string.IsNullOrEmpty(SerObj.StaticID) && SerObj.StaticID != "0")
                                    long.TryParse(SerObj.StaticID, out StaticID);
                                if (StaticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticID))
                                    SerArrObj = (clOrigin)LogicEngine.ClassCreator.StaticObjects[StaticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(SerObj.Hash) && SerObj.Hash != "0")
                                        uint.TryParse(SerObj.Hash, out HashCode);
                                    if (HashCode != 0 && sr.Exists(HashCode))
                                        SerArrObj = (clOrigin)sr.Objects[HashCode];
                                    else
                                    {
                                        if (SerObj.Mode != 'P')
                                        {
                                            SerArrObj = new clOrigin();
                                            if (HashCode != 0)
                                                sr.Objects[HashCode] = SerArrObj;
                                            SerArrObj.Load(sr);
                                        }
                                    }
                                }
                                Origin = SerArrObj;
                            }
                            else
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "1942F9D223E980CD"))
                                    break;
                                do
                                {
                                    SerObj = sr.Read();
                                }
                                while (((SerObj.Mode != 'E') || (SerObj.FieldID != "1942F9D223E980CD")) && (!sr.EndFile));
                            }
                        }
                        break;
                    case "0782F9D240D40D00":
                        {
                            LogicEngine.FSItem SerObj = fi;
                            // An "Int" item sets Possibility. Since Save omits 0, an absent item
                            // keeps the current value.
                            if ((fi.FieldType == "Int") && ((SerObj.Mode != 'E') || ((SerObj.Mode == 'E') && (SerObj.FieldID != "0782F9D240D40D00"))))
                            {
                                Possibility = SerObj.AsInt();
                            }
                            else
                            {
                                if ((SerObj.Mode == 'E') && (SerObj.Mode != 'E' || SerObj.FieldID == "0782F9D240D40D00"))
                                    break;
                                do
                                {
                                    SerObj = sr.Read();
                                }
                                while (((SerObj.Mode != 'E') || (SerObj.FieldID != "0782F9D240D40D00")) && (!sr.EndFile));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the mod text, takes the object tagged "clCharacterName" under the root, and
        /// applies it only if it has at least one field. The root is freed in finally, whether or
        /// not patching throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fi = sr.RootObject.ReadObject("clCharacterName");
                    try
                    {
                        if ((fi != null) && (fi.Fields != null) && (fi.Fields.Count > 0))
                        {
                            LoadMod(fi);
                        }
                    }
                    catch (System.Exception e)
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
        /// Overlay: only keys present in sr change the object. List entries with a nonzero
        /// StaticObjectID patch the existing item with that Static_ObjectID, or else are created,
        /// appended and registered in both static registries. Entries without one are ignored. The
        /// foreach over this.AbItems needs the list to be non-null whenever the mod supplies an
        /// "AbItems" object.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            // This local shadows the inherited ID. The object's own id is set through this.ID, and
            // the local only carries the ValueID used to look up Gender and Origin below.
            long ID = 0;
            ReadItem SerObj = null;
            ReadItem SerObjArr = null;
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }

            SerObjArr = sr.ReadObject("AbItems");
            if (SerObjArr != null)
            {
                foreach (var SerArrObj in SerObjArr.Fields)
                {
                    long StaticID = 0;
                    if (SerArrObj.Value.Exists("StaticObjectID"))
                        StaticID = SerArrObj.Value.ReadInt64("StaticObjectID");
                    if (StaticID != 0)
                    {
                        clAbilityItem Obj = null;
                        foreach (clAbilityItem el in this.AbItems)
                        {
                            if (el != null && el.Static_ObjectID == StaticID)
                            {
                                Obj = el;
                                break;
                            }
                        }
                        if (Obj != null)
                        {
                            Obj.LoadMod(SerArrObj.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                Obj = new clAbilityItem();
                                Obj.LoadMod(SerArrObj.Value);
                                this.AbItems.Add(Obj);
                                if (SerArrObj.Value.Exists("StaticObjectID"))
                                {
                                    // The new item takes the mod's static id and is registered in
                                    // both StaticObjects and AllStaticObjects, so later references
                                    // by that id, in this mod or elsewhere, resolve to it.
                                    Obj.clAbilityItem_ObjectID = SerArrObj.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[Obj.clAbilityItem_ObjectID] = Obj;
                                    ClassCreator.AllStaticObjects[Obj.clAbilityItem_ObjectID] = Obj;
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
            if (sr.Exists("Gender"))
            {
                SerObj = sr.ReadObject("Gender");
                if (SerObj != null)
                {
                    // With ValueID, Gender is rebound to the registered object in
                    // AllStaticObjects, and an unknown id leaves it unchanged. Without ValueID,
                    // the current Gender is patched in place, which needs it to be non-null and
                    // affects every holder that shares it.
                    if (SerObj.Exists("ValueID"))
                    {
                        ID = SerObj.ReadInt64("ValueID");
                        if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID)) Gender = (clGender)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        Gender.LoadMod(SerObj);
                    }
                }
            }
            if (sr.Exists("Origin"))
            {
                SerObj = sr.ReadObject("Origin");
                if (SerObj != null)
                {
                    // Same rebinding-or-patching rule as Gender, applied to Origin.
                    if (SerObj.Exists("ValueID"))
                    {
                        ID = SerObj.ReadInt64("ValueID");
                        if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID)) Origin = (clOrigin)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        Origin.LoadMod(SerObj);
                    }
                }
            }
            if (sr.Exists("Possibility"))
            {
                this.Possibility = sr.ReadInt32("Possibility");
            }
        }

        /// <summary>
        /// Same parse, apply-if-fields and free-in-finally wrapper as LoadMod(string), routed to
        /// InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fi = sr.RootObject.ReadObject("clCharacterName");
                    try
                    {
                        if ((fi != null) && (fi.Fields != null) && (fi.Fields.Count > 0))
                        {
                            InitMod(fi);
                        }
                    }
                    catch (System.Exception e)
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
        /// Narrower overlay than LoadMod: it passes InitMod down to existing list items matched by
        /// StaticObjectID and rebinds Gender and Origin by ValueID. It never adds items, patches
        /// Gender or Origin in place, or touches ID, Name_TagID or Possibility. Unmatched entries
        /// are ignored.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long ID = 0;
            ReadItem SerObj = null;
            ReadItem SerObjArr = null;

            SerObjArr = sr.ReadObject("AbItems");
            if (SerObjArr != null)
            {
                foreach (var SerArrObj in SerObjArr.Fields)
                {
                    long StaticID = 0;
                    if (SerArrObj.Value.Exists("StaticObjectID"))
                        StaticID = SerArrObj.Value.ReadInt64("StaticObjectID");
                    if (StaticID != 0)
                    {
                        clAbilityItem Obj = null;
                        foreach (clAbilityItem el in this.AbItems)
                        {
                            if (el != null && el.Static_ObjectID == StaticID)
                            {
                                Obj = el;
                                break;
                            }
                        }
                        if (Obj != null)
                        {
                            Obj.InitMod(SerArrObj.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Gender"))
            {
                SerObj = sr.ReadObject("Gender");
                if (SerObj != null)
                {
                    if (SerObj.Exists("ValueID"))
                    {
                        ID = SerObj.ReadInt64("ValueID");
                        if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID)) Gender = (clGender)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }
            if (sr.Exists("Origin"))
            {
                SerObj = sr.ReadObject("Origin");
                if (SerObj != null)
                {
                    if (SerObj.Exists("ValueID"))
                    {
                        ID = SerObj.ReadInt64("ValueID");
                        if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID)) Origin = (clOrigin)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag falls back to the class name, matching the default tag used by Deserialize.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clCharacterName";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a named object. The ClassID constant is checked by the static Deserialize, ID,
        /// Name and Possibility are always written, and the list is written with its Count. Each
        /// non-null element becomes either "AbItems[i].ObjectID" or "AbItems[i].Hash", followed the
        /// first time that hash is seen in sw.ObjSet by the inline object under "AbItems[i]". Null
        /// elements write nothing, and Deserialize leaves those indexes null.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clCharacterName";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 8197170348905776678L);
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        else
                        {
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            // The hash is added to sw.ObjSet only after the nested object has been
                            // written, so later sightings in the same writer emit just the Hash
                            // key.
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            sw.WriteField("Name", Name_TagID);
            // Gender and Origin follow the element scheme under the keys "Gender.ObjectID",
            // "Gender.Hash" and "Gender".
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                    sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID);
                else
                {
                    sw.WriteField("Gender.Hash", Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        Gender.Serialize(sw, "Gender");
                        sw.ObjSet.Add(Gender.GetHashCode());
                    }
                }
            }
            if (Origin != null)
            {
                if (Origin.clOrigin_ObjectID != 0)
                    sw.WriteField("Origin.ObjectID", Origin.clOrigin_ObjectID);
                else
                {
                    sw.WriteField("Origin.Hash", Origin.GetHashCode());
                    if (!sw.ObjSet.Contains(Origin.GetHashCode()))
                    {
                        Origin.Serialize(sw, "Origin");
                        sw.ObjSet.Add(Origin.GetHashCode());
                    }
                }
            }
            sw.WriteField("Possibility", Possibility);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, when the tagged object is absent, or when it has
        /// no fields. Otherwise it returns a new instance, which is filled only if its ClassID
        /// equals this class's constant; on a mismatch the caller gets an object holding only its
        /// defaults.
        /// </summary>
        public static clCharacterName Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clCharacterName";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fi = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((fi != null) && (fi.Fields != null) && (fi.Fields.Count > 0))
                        {
                            clCharacterName SerObj = new clCharacterName();
                            long ID = fi.ReadInt64("ClassID");
                            if (ID == 8197170348905776678L) SerObj.Deserialize(fi, isStatic);
                            return SerObj;
                        }
                    }
                    catch (System.Exception e)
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

        /// <summary>
        /// Starts by resetting AbItems to an empty list and Gender and Origin to null, so keys
        /// absent from sr leave them empty rather than stale. A null sr stops after this reset.
        /// isStatic is passed down to every nested Deserialize.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new System.Collections.Generic.List<clAbilityItem>();
            Gender = null;
            Origin = null;
            if (sr != null)
            {
                int HashCode = 0;
                long StaticID = 0;
                ReadItem SerObjArr = null;
                // Both operands are evaluated because of the non-short-circuit &. The id is
                // registered in AllStaticObjects only if that key is still free, so an instance
                // already registered under it is kept.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.clCharacterName_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clCharacterName_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clCharacterName_ObjectID)) ClassCreator.AllStaticObjects[this.clCharacterName_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");

                SerObjArr = sr.ReadObject("AbItems");
                if (SerObjArr != null)
                {
                    int Count = SerObjArr.ReadInt32("Count");
                    // Preallocated with Count nulls. Indexes with neither key, which is how
                    // Serialize writes null elements, stay null.
                    AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[Count]);
                    for (int i = 0; i < Count; i++)
                    {
                        // A static reference resolves only through ClassCreator.StaticObjects. An
                        // unknown id leaves the slot null.
                        if (SerObjArr.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            StaticID = SerObjArr.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
                        }
                        else if (SerObjArr.Exists("AbItems[" + i + "]") || SerObjArr.Exists("AbItems[" + i + "].Hash"))
                        {
                            HashCode = SerObjArr.ReadInt32("AbItems[" + i + "].Hash");
                            // A nonzero hash already in the reader's object table reuses that
                            // instance. Otherwise a new item is built from the "AbItems[i]" object
                            // and registered under its hash after it has been filled.
                            if (HashCode != 0 && SerObjArr.StringReader.Exists(HashCode))
                            {
                                AbItems[i] = (clAbilityItem)SerObjArr.StringReader.Objects[HashCode];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem SerObj = SerObjArr.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(SerObj, isStatic);
                                if (HashCode != 0) SerObjArr.StringReader.Objects[HashCode] = AbItems[i];
                            }
                        }
                    }
                }
                // Read without an existence check, mirroring Serialize, which always writes this
                // field.
                this.Name_TagID = sr.ReadInt64("Name");
                // Same static-reference, known-hash or inline handling as list elements, under the
                // "Gender" keys.
                if (sr.Exists("Gender.ObjectID"))
                {
                    StaticID = sr.ReadInt64("Gender.ObjectID");
                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) Gender = (clGender)ClassCreator.StaticObjects[StaticID];
                }
                else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
                {
                    HashCode = sr.ReadInt32("Gender.Hash");
                    if (HashCode != 0 && sr.StringReader.Exists(HashCode))
                    {
                        Gender = (clGender)sr.StringReader.Objects[HashCode];
                    }
                    else
                    {
                        Gender = new clGender();
                        ReadItem SerObj = sr.ReadObject("Gender");
                        Gender.Deserialize(SerObj, isStatic);
                        if (HashCode != 0) sr.StringReader.Objects[HashCode] = Gender;
                    }
                }
                // Same handling, under the "Origin" keys.
                if (sr.Exists("Origin.ObjectID"))
                {
                    StaticID = sr.ReadInt64("Origin.ObjectID");
                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) Origin = (clOrigin)ClassCreator.StaticObjects[StaticID];
                }
                else if (sr.Exists("Origin") || sr.Exists("Origin.Hash"))
                {
                    HashCode = sr.ReadInt32("Origin.Hash");
                    if (HashCode != 0 && sr.StringReader.Exists(HashCode))
                    {
                        Origin = (clOrigin)sr.StringReader.Objects[HashCode];
                    }
                    else
                    {
                        Origin = new clOrigin();
                        ReadItem SerObj = sr.ReadObject("Origin");
                        Origin.Deserialize(SerObj, isStatic);
                        if (HashCode != 0) sr.StringReader.Objects[HashCode] = Origin;
                    }
                }
                // Always read, like Name, since Serialize writes it unconditionally.
                this.Possibility = sr.ReadInt32("Possibility");
            }
        }
    }

    #endregion Class
}
