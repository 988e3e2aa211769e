/*
 * Holds an ID, a list of ability items and two tag IDs whose text is looked up through TagValues,
 * and converts that state to and from four formats. The formats are a positional binary stream, a
 * version-safe binary stream whose fields carry hash keys and end positions, a FileStringSaver
 * item stream, and a GStringWriter/GStringReader text tree that the mod loaders also read. In
 * every format an ability item is stored either by the ID of a static object registered in
 * ClassCreator or inline under a hash. This means an instance repeated in the list is written once
 * and shared again on reading. Each writer and its reader must agree on field order and markers,
 * except that the version-safe reader dispatches through the ReadField table built in the static
 * constructor.
 */
namespace LogicEngine
{
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

    /// <summary>
    /// ID and AbItems are not declared here and come from BaseObject. Every serializer below
    /// handles exactly four values of this class: ID, AbItems, Name_TagID and Text_TagID.
    /// </summary>
    public class clItemLegal : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Static hook called by the parameterless constructor with each new instance, so it also
        /// fires for objects built by DeserializeObject and Deserialize. The copy constructor does
        /// not call it.
        /// </summary>
        public static Action<clItemLegal> OnObjectCreated;
        /// <summary>
        /// Non-zero when this instance is a registered static object. In this class it is set by
        /// Deserialize when isStatic is true and the data carries StaticObjectID, and
        /// Static_ObjectID returns it.
        /// </summary>
        public long clItemLegal_ObjectID;

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID
        {
            get
            {
                return clItemLegal_ObjectID;
            }
        }

        /// <summary>
        /// Optional hook that receives the instance and the raw text found for Name_TagID, and
        /// returns the text Name actually yields. When it is null, the raw lookup is returned
        /// unchanged.
        /// </summary>
        public DOnGetTagValue<clItemLegal> OnGetTag_Name = null;
        /// <summary>
        /// Key into TagValues for the Name text. Every format stores this raw key rather than the
        /// text, and the version-safe format uses the same default number as the field's numeric
        /// identifier.
        /// </summary>
        public long Name_TagID = 7314558975740740007;

        public string Name
        {
            get
            {
                if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID);
                return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        public DOnGetTagValue<clItemLegal> OnGetTag_Text = null;
        /// <summary>
        /// Same arrangement as Name_TagID, for the Text property and its own optional hook.
        /// </summary>
        public long Text_TagID = 1766124234866990721;

        public string Text
        {
            get
            {
                if (OnGetTag_Text == null) return TagValues.GetValue(Text_TagID);
                return OnGetTag_Text(this, TagValues.GetValue(Text_TagID));
            }
        }

        public clItemLegal() {
                if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// labels for field constructor end user
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
          // Passes false instead of the caller's goInDeep, unlike GetAbilityFieldList, and adds no
          // labels of its own.
          base.GetFieldList(list, false);
        }

        /// <summary>
        /// labels for field constructor - ability
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
          base.GetAbilityFieldList(list, goInDeep);
        }


        ~clItemLegal()
        {
        }
        /// <summary>
        /// Copies only ID and the AbItems reference, so afterwards both objects share one list
        /// instance. Name_TagID, Text_TagID and clItemLegal_ObjectID keep their current values. A
        /// null source leaves this instance unchanged.
        /// </summary>
        public void CopyFrom(clItemLegal obj)
        {
            if (obj == null) return;

                ID = obj.ID;
                AbItems = obj.AbItems;
        }
        /// <summary>
        /// Builds an independent copy with a fresh ID from Uin.NewUIN and a new list, then copies
        /// both tag IDs. A null source returns at once, leaving every field at its default.
        /// Example: [static S, plain P, null] becomes [the same S, a new copy of P, null].
        /// </summary>
        public clItemLegal(clItemLegal obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
                if (obj.AbItems != null)
                {
                    AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < obj.AbItems.Count; i++)
                        if (obj.AbItems[i] != null)
                        {
                            // Items are looked up by Static_ObjectID. An item whose ID is 0 or is
                            // not registered in ClassCreator.StaticObjects is deep-copied through
                            // the clAbilityItem copy constructor instead of being shared.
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
                else AbItems = null;
                Name_TagID = obj.Name_TagID;
                Text_TagID = obj.Text_TagID;
        }

        public override void Clear()
        {
            base.Clear();
        }
        /// <summary>
        /// Goes through the copy constructor, so the clone gets a new ID rather than this object's
        /// ID and does not trigger OnObjectCreated.
        /// </summary>
        public clItemLegal Clone()
        {
            return new clItemLegal(this);
        }
        #region Serialize BIN

        /// <summary>
        /// The file, byte and zip variants all funnel into SerializeBin(GBufferWriter). The zip
        /// forms pass the finished bytes through Utils.CompressData, so they must be read back with
        /// the matching Zip deserializer.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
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
        /// Positional layout: class name string, ID, AbItems, Name_TagID, Text_TagID, with no field
        /// tags. DeserializeBin(GBufferReader) must read the same fields in the same order, and the
        /// byte-array readers read and discard the class name first.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clItemLegal");
                bw.Write(ID);
                // -- AbItems
                if (AbItems == null) bw.Write(-1);
                else
                {
                    // A null list is written as count -1, which is distinct from an empty list
                    // with count 0. Otherwise the count is followed by one entry per slot.
                    bw.Write(AbItems.Count);
                    for (int i=0;i<AbItems.Count;i++)
                    {
                        if (AbItems[i] == null) bw.Write(-1);
                        else if (AbItems[i].Static_ObjectID != 0)
                        {
                            // Each slot starts with an Int32 marker: -1 for null, -2 followed by
                            // the Int64 static ID for an item with a non-zero Static_ObjectID,
                            // otherwise the item's HashID. Example: [null, static 42, plain P]
                            // writes -1, -2, 42, hash(P), then P's data.
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            Int32 temp_hash = AbItems[i].HashID;
                            bw.Write(temp_hash);
                            // An item already recorded in this writer is written as its hash
                            // alone. The reader maps that hash to the instance it built the first
                            // time, so items shared between slots or lists stay shared.
                            if (!bw.ContainSavedObject(temp_hash))
                            {
                                bw.AddToSaveObject(temp_hash);
                                // The reader expects a class-name string at this point, which it
                                // passes to ClassCreator.Create to choose the type before reading
                                // the item's fields.
                                AbItems[i].SerializeBin(bw);
                            }
                        }
                    }
                }

                // Tag IDs are written last and read last, as raw keys rather than resolved text.
                bw.Write(Name_TagID);
                bw.Write(Text_TagID);
        }
        /// <summary>
        /// Same file and zip wrappers as above, for the version-safe layout.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
        /// Each field is written as two hash keys: a numeric one and one built from the name and
        /// type. These are followed by an Int32 end position and then the value. The keys let
        /// DeserializeFieldVersionSafe find the right reader regardless of order, and the end
        /// position lets it jump over fields it does not recognise.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clItemLegal");
            // Must equal the number of field blocks written below, because the reader loops
            // exactly this many times.
            bw.Write(4);   // count write fields
            Int32 temp_pos = 0;
                        bw.Write(Utils.GetHash(3567536618255688389L, 8L));    // hash field ID
                        bw.Write(Utils.GetHash("ID", "long")); // hash field Name
                        // Back-patching: reserve an Int32 at temp_pos, write the value, return to
                        // temp_pos to store the position just past the value, then move back to
                        // the end. Example: a slot at 100 ends at 104, the 8-byte ID ends at 112,
                        // and 112 is stored at 100.
                        temp_pos = bw.Position;
                        bw.Write(temp_pos);
                        bw.Write(ID);
                        Int32 temp_pos1 = bw.Position;
                        bw.Position = temp_pos;
                        bw.Write(temp_pos1);
                        bw.Position = temp_pos1;


                        // -- AbItems
                        bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));    // hash field ID
                        // The list body uses the same -1/-2/hash markers as SerializeBin. Nested
                        // items are written in their version-safe form, which is why readAbItems
                        // calls DeserializeBinVersionSafe on them.
                        bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); // hash field Name
                        temp_pos = bw.Position;
                        bw.Write(temp_pos);
                        if (AbItems == null) bw.Write(-1);
                        else
                        {
                            bw.Write(AbItems.Count);
                            for (int i=0;i<AbItems.Count;i++)
                            {
                                if (AbItems[i] == null) bw.Write(-1);
                                else if (AbItems[i].Static_ObjectID != 0)
                                {
                                    bw.Write(-2);
                                    bw.Write(AbItems[i].Static_ObjectID);
                                }
                                else
                                {
                                    Int32 temp_hash = AbItems[i].HashID;
                                    bw.Write(temp_hash);
                                    if (!bw.ContainSavedObject(temp_hash))
                                    {
                                        bw.AddToSaveObject(temp_hash);
                                        AbItems[i].SerializeBinVersionSafe(bw);
                                    }
                                }
                            }
                        }
                        // The stored end position covers the whole list including nested item
                        // data, so jumping to it skips every object written inside the list.
                        temp_pos1 = bw.Position;
                        bw.Position = temp_pos;
                        bw.Write(temp_pos1);
                        bw.Position = temp_pos1;


                        // Name and Text each get their own back-patched block holding the raw tag
                        // ID.
                        bw.Write(Utils.GetHash(7314558975740740007L, 8L));    // hash field ID
                        bw.Write(Utils.GetHash("Name", "long")); // hash field Name
                        temp_pos = bw.Position;
                        bw.Write(temp_pos);
                        bw.Write(Name_TagID);
                        temp_pos1 = bw.Position;
                        bw.Position = temp_pos;
                        bw.Write(temp_pos1);
                        bw.Position = temp_pos1;


                        bw.Write(Utils.GetHash(1766124234866990721L, 8L));    // hash field ID
                        bw.Write(Utils.GetHash("Text", "long")); // hash field Name
                        temp_pos = bw.Position;
                        bw.Write(temp_pos);
                        bw.Write(Text_TagID);
                        temp_pos1 = bw.Position;
                        bw.Position = temp_pos;
                        bw.Write(temp_pos1);
                        bw.Position = temp_pos1;

        }

        /// <summary>
        /// A missing file is ignored and the object keeps its current values. The same holds for
        /// the other file readers below.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the class name written by SerializeBin, then reads the fields into this instance.
        /// The reader is disposed when done.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] udata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(udata))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin field by field and expects the stream to be positioned just past
        /// the class name. A count of -1 gives a null list, and a count of 0 gives an empty list.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int currObjectHashID = 0;
            int count = 0;
                ID = br.ReadInt64();
                // -- AbItems
                count = br.ReadInt32();
                if (count == -1) AbItems = null;
                else
                {
                    AbItems = new List<clAbilityItem>();
                    for (int i=0;i<count;i++)
                    {
                        currObjectHashID = br.ReadInt32();
                        if (currObjectHashID == -1) AbItems.Add(null);
                        else if (currObjectHashID == -2)
                        {
                            // A static reference whose ID is 0 or is not registered in
                            // ClassCreator.StaticObjects becomes a null slot. The static objects
                            // therefore have to be registered before this data is read.
                            long tempObjectID = br.ReadInt64();
                            if (tempObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tempObjectID)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[tempObjectID]);
                            else AbItems.Add(null); /// ERROR
                        }
                        else if (br.ContainReadObject(currObjectHashID))
                        {
                            // A hash already seen by this reader resolves to the instance built
                            // earlier, restoring sharing between slots and lists.
                            AbItems.Add((clAbilityItem)br.GetReadObject(currObjectHashID));
                        }
                        else
                        {
                            // The stored class name selects the type through ClassCreator.Create.
                            // The new instance is registered under its hash before its own fields
                            // are read, so later references to the same hash resolve to it.
                            clAbilityItem tempObject = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (tempObject != null)
                            {
                                br.AddToReadObject(currObjectHashID, tempObject);
                                tempObject.DeserializeBin(br);
                            }
                            AbItems.Add(tempObject);
                        }
                    }
                }

                // Read last, matching the write order in SerializeBin.
                Name_TagID = br.ReadInt64();
                Text_TagID = br.ReadInt64();
        }
        /// <summary>
        /// For bytes produced by SerializeBin. It skips the class name and fills a new instance, so
        /// OnObjectCreated fires before any field is read.
        /// </summary>
        public static clItemLegal DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clItemLegal DeserializeObject(GBufferReader br)
        {
			clItemLegal res = new clItemLegal();
            res.DeserializeBin(br);
            return res;
        }
        /// <summary>
        /// Signature of a reader that consumes one field's value from the stream and stores it into
        /// obj.
        /// </summary>
        delegate void DReadclItemLegalField(GBufferReader br, clItemLegal obj);
        /// <summary>
        /// Maps field key strings to readers. Each field is registered under both its numeric key
        /// and its name-and-type key, so either key found in the data resolves the field.
        /// </summary>
        static Dictionary<string, DReadclItemLegalField> ReadField = new Dictionary<string, DReadclItemLegalField>();

        /// <summary>
        /// Runs once per type before first use and fills ReadField. Each key must be computed
        /// exactly as in SerializeBinVersionSafe, or DeserializeFieldVersionSafe reports the field
        /// as missing and skips it.
        /// </summary>
        static clItemLegal()
        {
            DReadclItemLegalField readID = new DReadclItemLegalField((br, obj) => {
                obj.ID = br.ReadInt64();
            });
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
            ReadField[Utils.GetHash("ID", "long")] = readID;

            // Same marker handling as DeserializeBin, except that nested items are read with
            // DeserializeBinVersionSafe to match how SerializeBinVersionSafe wrote them.
            DReadclItemLegalField readAbItems = new DReadclItemLegalField((br, obj) => {
                int currObjectHashID = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i=0;i<count;i++)
                    {
                        currObjectHashID = br.ReadInt32();
                        if (currObjectHashID == -1) obj.AbItems.Add(null);
                        else if (currObjectHashID == -2)
                        {
                            long tempObjectID = br.ReadInt64();
                            if (tempObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tempObjectID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[tempObjectID]);
                            else obj.AbItems.Add(null); /// ERROR
                        }
                        else if (br.ContainReadObject(currObjectHashID))
                        {
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(currObjectHashID));
                        }
                        else
                        {
                            clAbilityItem tempObject = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (tempObject != null)
                            {
                                br.AddToReadObject(currObjectHashID, tempObject);
                                tempObject.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(tempObject);
                        }
                    }
                }
            });
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

            DReadclItemLegalField readName = new DReadclItemLegalField((br, obj) => {
                obj.Name_TagID = br.ReadInt64();
            });
            ReadField[Utils.GetHash(7314558975740740007L, 8L)] = readName;
            ReadField[Utils.GetHash("Name", "long")] = readName;

            DReadclItemLegalField readText = new DReadclItemLegalField((br, obj) => {
                obj.Text_TagID = br.ReadInt64();
            });
            ReadField[Utils.GetHash(1766124234866990721L, 8L)] = readText;
            ReadField[Utils.GetHash("Text", "long")] = readText;
        }

                /// <summary>
                /// Reads the field count and then that many field blocks, in whatever order they
                /// were written. Any exception ends the loop, is logged through Error.AddError and
                /// makes the result false. Fields already read keep their new values.
                /// </summary>
                public override bool DeserializeBinVersionSafe(GBufferReader br)
                {
                    bool result = true;
                    try
                    {
                    int count_field = br.ReadInt32();
                    for (int i = 0; i < count_field; i++) DeserializeFieldVersionSafe(br);
                    }
                    catch (Exception err)
                    {
                        result = false;
                        Error.AddError(err.Message);
                    }
                    return result;
                }

                /// <summary>
                /// The numeric key is tried first, then the name key. If neither is registered, the
                /// reader jumps to the stored end position. When a key is known, the end position
                /// is not used, so that field's reader must consume exactly the bytes that were
                /// written.
                /// </summary>
                private void DeserializeFieldVersionSafe(GBufferReader br)
                {
                    string field_name = br.ReadString();
                    string field_name2 = br.ReadString();
                    int count_byte_field = br.ReadInt32();
                    if (ReadField.ContainsKey(field_name))
                    {
                        ReadField[field_name](br, this);
                    }
                    else
                    {
                        Error.AddError("DeserializeBinVersionSafe: HashID clItemLegal." + field_name2 + " not found. Try load by hashName...");
                        if (ReadField.ContainsKey(field_name2)) ReadField[field_name2](br, this);
                        else
                        {
                            Error.AddError("DeserializeBinVersionSafe: HashName clItemLegal." + field_name2 + " not found. Goto next field.");
                            // The stored value is an absolute stream position produced by the
                            // back-patch in SerializeBinVersionSafe, so it is assigned directly
                            // rather than added to the current position.
                            br.Position = count_byte_field;
                        }
                    }
                }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the class name, then reads the version-safe body. The bool result is discarded
        /// here, so a failure shows only through Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] udata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(udata))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the instance even if reading failed partway. Problems are reported only through
        /// Error.
        /// </summary>
        public static clItemLegal DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clItemLegal DeserializeObjectVersionSafe(GBufferReader br)
        {
			clItemLegal res = new clItemLegal();
            res.DeserializeBinVersionSafe(br);
            return res;
        }
        #endregion
        #region SaveLoad
        /// <summary>
        /// Calculate max size FileStringSaver
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Raises pc.MaxValue by roughly the number of items Save will write, so progress can
            // be reported against it. The two direct increments cover the opening and closing
            // items, and a zero ID or tag is skipped just as Save skips it.
            pc.MaxValue++;

            //ID
            if (ID != 0)
                pc.IncMax();

            //AbItems
            if (AbItems != null)
            {
                pc.IncMax(); //
                pc.IncMax(); //Count
                for( int i=0; i<AbItems.Count; i++ )
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(); //ID
                        }
                        else
                        {
                            // An item already in pc.ObjSet, keyed by GetHashCode, counts one step
                            // for its hash reference. A new item is added to the set and
                            // contributes its own count, mirroring the sharing in Save.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(); //Hash
                        }
                    }
                    else pc.IncMax(); //Null
                }
                pc.IncMax(); //
            }

            //Name_TagID
            if (Name_TagID != 0)
                pc.IncMax();

            //Text_TagID
            if (Text_TagID != 0)
                pc.IncMax();

            pc.MaxValue++;
        }


        /// <summary>
        /// Save Object to file
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null )
        {
            // With a ProgressCalc, its maximum is computed first so the saver can report progress
            // against it.
            if (prg != null) CalcMaxSize(prg);
            
            // Builds the whole item stream in memory and writes the file in one call, whereas
            // SaveStr hands the file name to the saver itself.
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Save Object
                Save(fs, "clItemLegal", "658288A25013C4F5", ((uint)this.GetHashCode()).ToString(), "");

                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                // Save Object
                Save(fs, "clItemLegal", "658288A25013C4F5", ((uint)this.GetHashCode()).ToString(), "");
            }
        }

        // -- FS --

        /// <summary>
        /// Save Object to FileStringSaver
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Writes an 'O' item to open the object, 'P' items for properties and an 'E' item to
            // close it. An empty objID, as used for nested objects, gives a shorter opening item
            // with only name, key and hash. A zero ID, Name_TagID or Text_TagID is omitted, so
            // Load leaves that field unchanged.
            if (objID != "") fs.Write(new FSItem('O'){ Name = objName,  FieldType = "Class",  ClassID = "658288A25013C4F5", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O'){ Name = objName, KeyValue = key, Hash = objHash });
            {
                //ID
                if (ID != 0)
                    fs.Write(new FSItem('P'){ Name = "ID",  FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });

                //AbItems
                if (AbItems != null)
                {
                    // The list is framed by an 'O' item carrying the list's field ID and class ID
                    // and an 'E' item with the same field ID. Load checks both to accept the list
                    // and to find its end.
                    fs.Write(new FSItem('O'){ Name = "AbItems",  FieldID = "1759FEC925AAF072",  ListType = "List",  FieldType = "Class",  ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                    fs.Write(new FSItem('P'){ Name = "Count",  FieldType = "Int",  Value = AbItems.Count.ToString() });
                    for (int i=0;i<AbItems.Count;i++)
                    {
                        if (AbItems[i] != null)
                        {
                            // Static items are written by their static ID. A plain item already in
                            // fs.ObjSet is written as a hash reference, and a new one is written
                            // in full under the name AbItems[i]. Example: [P, P] writes P in full,
                            // then a hash reference.
                            if (AbItems[i].clAbilityItem_ObjectID != 0)
                            {
                                fs.Write(new FSItem('P'){ Name = "AbItems[" + i.ToString() + "]",  StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                            }
                            else
                            {
                                if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                                {
                                    fs.ObjSet.Add(AbItems[i].GetHashCode());
                                    AbItems[i].Save(fs, "AbItems[" + i.ToString() + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                                }
                                else fs.Write(new FSItem('P'){ Name = "AbItems[" + i.ToString() + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                        else
                        {
                            // Null slots get an explicit "null" value, so the number of entries
                            // still matches the Count written above.
                            fs.Write(new FSItem('P'){ Name = "AbItems[" + i.ToString() + "]",  Value = "null" });
                        }
                    }
                    fs.Write(new FSItem('E'){ Name = "AbItems",  FieldID = "1759FEC925AAF072" });
                }

                //Name_TagID
                if (Name_TagID != 0)
                    fs.Write(new FSItem('P'){ Name = "Name",  FieldType = "Long", FieldID = "658288A25DAC01A7", Value = Name_TagID.ToString() });

                //Text_TagID
                if (Text_TagID != 0)
                    fs.Write(new FSItem('P'){ Name = "Text",  FieldType = "Long", FieldID = "188288A260749E81", Value = Text_TagID.ToString() });

            }
            // Load at this level returns on the first 'E' item it reads, so this closing item ends
            // the object.
            fs.Write(new FSItem('E'){ Name = objName, FieldID = objID });
        }

            /// <summary>
            /// Load Object from file
            /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
          // Missing files are ignored. Loading fills this instance in place, and fields absent
          // from the stream keep their current values.
          if (System.IO.File.Exists(fileName))
          {
            byte[] data = System.IO.File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(data, prg))
            {
              Load(fs);
            }
          }
        }

        /// <summary>
        /// Load Object from file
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

        // -- FS --
        /// <summary>
        /// Load Object from file
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
          // Reads items until the first 'E' item or the end of data, dispatching on FieldID.
          // Unknown IDs, including the root opening item's class ID, fall through the switch and
          // are ignored.
          while (!sr.EndFile)
          {
            FSItem fsItem = sr.Read();
            if (fsItem.Mode == 'E') return;
            switch (fsItem.FieldID)
            {
            //ID
            case "31826FA7165422C5":
                {
                    FSItem __es = fsItem;
                    // A value of another field type is skipped by reading until an 'E' item with
                    // this field ID or the end of data.
                    if (fsItem.FieldType == "Long")
                    {
                      if (__es.Mode == 'E' && __es.FieldID == "31826FA7165422C5")
                        continue;
                      ID = __es.AsLong();
                    }
                    else if (__es.Mode != 'E' || (__es.Mode == 'E' && __es.FieldID != "31826FA7165422C5"))
                        do
                          __es = sr.Read();
                        while (!(__es.Mode == 'E' && __es.FieldID == "31826FA7165422C5" || sr.EndFile));
                }
                break;
            //AbItems
            case "1759FEC925AAF072":
                {
                    FSItem __es = fsItem;
                      // The list is accepted only when list type, field type and class ID match
                      // what Save writes. The next item must then be the Count property.
                      if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "3B59FE6DC544EA69")
                      {
                        __es = sr.Read();
                        // An unparsable count leaves count_1 at 0 and yields an empty list. The
                        // list is presized with nulls, so unfilled slots stay null.
                        int count_1 = 0;   int.TryParse(__es.Value, out count_1);
                        AbItems = new List<clAbilityItem>(new clAbilityItem[count_1]);
                        for (int i=0; i<count_1; i++)
                        {
                            __es = sr.Read();
                            // An 'E' item for the list before count_1 entries have been read ends
                            // the loop early.
                            if (__es.Mode == 'E' ? __es.FieldID == "1759FEC925AAF072" : false) break;
                            long tempStaticID = 0;
                            uint tempHashObject = 0;
                            clAbilityItem tempPropObject = null;

                            // Each entry is resolved in order: a static ID registered in
                            // ClassCreator.StaticObjects, then a hash already in sr.Objects, then,
                            // for a non-'P' item, a new clAbilityItem registered under its hash
                            // before it loads itself. A 'P' entry such as "null" that matches
                            // neither leaves the slot null.
                            if (!string.IsNullOrEmpty(__es.StaticID) && __es.StaticID != "0") long.TryParse(__es.StaticID, out tempStaticID);
                            if (tempStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tempStaticID)) tempPropObject = (clAbilityItem)ClassCreator.StaticObjects[tempStaticID];
                            else
                            {
                                if (!string.IsNullOrEmpty(__es.Hash) && __es.Hash != "0") uint.TryParse(__es.Hash, out tempHashObject);
                                if (tempHashObject != 0 && sr.Exists(tempHashObject)) tempPropObject = (clAbilityItem)sr.Objects[tempHashObject];
                                else
                                {
                                    if (!(__es.Mode == 'P'))
                                    {
                                        tempPropObject = new clAbilityItem();
                                        if (tempHashObject != 0) sr.Objects[tempHashObject] = tempPropObject;
                                        tempPropObject.Load(sr);
                                    }
                                }
                            }
                            AbItems[i] = tempPropObject;
                        }
                      }

                      // After the entries, reads on to the list's 'E' item so the outer loop
                      // resumes just after the list. This also skips a list whose header did not
                      // match.
                      if (__es.Mode != 'E' || (__es.Mode == 'E' && __es.FieldID != "1759FEC925AAF072"))
                        do
                          __es = sr.Read();
                        while (!(__es.Mode == 'E' && __es.FieldID == "1759FEC925AAF072" || sr.EndFile));
                }
                break;
            //Name_TagID
            case "658288A25DAC01A7":
                {
                    FSItem __es = fsItem;
                    // Same pattern as the ID case, for the Name tag ID.
                    if (fsItem.FieldType == "Long")
                    {
                      if (__es.Mode == 'E' && __es.FieldID == "658288A25DAC01A7")
                        continue;
                      Name_TagID = __es.AsLong();
                    }
                    else if (__es.Mode != 'E' || (__es.Mode == 'E' && __es.FieldID != "658288A25DAC01A7"))
                        do
                          __es = sr.Read();
                        while (!(__es.Mode == 'E' && __es.FieldID == "658288A25DAC01A7" || sr.EndFile));
                }
                break;
            //Text_TagID
            case "188288A260749E81":
                {
                    FSItem __es = fsItem;
                    // Same pattern as the ID case, for the Text tag ID.
                    if (fsItem.FieldType == "Long")
                    {
                      if (__es.Mode == 'E' && __es.FieldID == "188288A260749E81")
                        continue;
                      Text_TagID = __es.AsLong();
                    }
                    else if (__es.Mode != 'E' || (__es.Mode == 'E' && __es.FieldID != "188288A260749E81"))
                        do
                          __es = sr.Read();
                        while (!(__es.Mode == 'E' && __es.FieldID == "188288A260749E81" || sr.EndFile));
                }
                break;
            }
          }
        }

        /// <summary>
        /// Load Object from Mod-file
        /// </summary>
        public override void LoadMod(string data)
        {
            // Parses the text and applies the element tagged clItemLegal through LoadMod(ReadItem)
            // only when it has fields. The root is freed in every case, and any exception
            // propagates to the caller.
            using (GStringReader gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem ok = gs.RootObject.ReadObject("clItemLegal");
                    try
                    {
                        if (ok != null && ok.Fields != null && ok.Fields.Count > 0)
                        {
                            LoadMod(ok);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gs.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Load Object from Mod-file
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Applies a patch in which only fields present in the item change. ID, Name and Text
            // are overwritten when present, and ability items are matched by StaticObjectID
            // against the current list.
            if (sr == null) return;
            long tempStaticID = 0;
            ReadItem readArr = null;

                //ID
                if (sr.Exists("ID"))
                {
                    ID = sr.ReadInt64("ID");
                }

                //AbItems
                readArr = sr.ReadObject("AbItems");
                if (readArr != null)
                {
                    // Entries without a non-zero StaticObjectID are ignored. A matching item
                    // already in AbItems is patched in place through its own LoadMod.
                    foreach(var item in readArr.Fields)
                    {
                        tempStaticID = 0;
                        if (item.Value.Exists("StaticObjectID")) tempStaticID = item.Value.ReadInt64("StaticObjectID");

                        if (tempStaticID != 0)
                        {
                            clAbilityItem tempOb = null;
                            // Assumes AbItems is not null whenever the mod contains id-bearing
                            // entries.
                            foreach (clAbilityItem tb in AbItems)
                            {
                                if (tb != null && tb.Static_ObjectID == tempStaticID)
                                {
                                    tempOb = tb;
                                    break;
                                }
                            }
                            if (tempOb != null)
                            {
                                tempOb.LoadMod(item.Value);
                            }
                            else
                            {
                            // An unmatched ID creates a new item from the entry, appends it, and
                            // registers it in ClassCreator.StaticObjects and AllStaticObjects,
                            // replacing any object already stored there. Example: list holds
                            // static 5, mod has 5 and 9; item 5 is patched and item 9 is added.
                            if (sr.Exists("AbItems"))
                            {
                                tempOb = new clAbilityItem();
                                tempOb.LoadMod(item.Value);
                                AbItems.Add(tempOb);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    tempOb.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[tempOb.clAbilityItem_ObjectID] = tempOb;
                                    ClassCreator.AllStaticObjects[tempOb.clAbilityItem_ObjectID] = tempOb;
                                }
                            }
                            }
                        }
                    }
                }

                //Name_TagID
                if (sr.Exists("Name"))
                {
                    Name_TagID = sr.ReadInt64("Name");
                }

                //Text_TagID
                if (sr.Exists("Text"))
                {
                    Text_TagID = sr.ReadInt64("Text");
                }

        }

        /// <summary>
        /// Init Object from Mod-file
        /// </summary>
        public override void InitMod(string data)
        {
            // Same wrapper as LoadMod(string), dispatching to InitMod(ReadItem).
            using (GStringReader gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem ok = gs.RootObject.ReadObject("clItemLegal");
                    try
                    {
                        if (ok != null && ok.Fields != null && ok.Fields.Count > 0)
                        {
                            InitMod(ok);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gs.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Init Object from Mod-file
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // Unlike LoadMod, changes only ability items. Each entry with a non-zero
            // StaticObjectID that matches an item in AbItems goes to that item's InitMod, and
            // unmatched entries are ignored, so nothing is added.
            if (sr == null) return;
            long tempStaticID = 0;
            ReadItem readArr = null;

                //AbItems
                readArr = sr.ReadObject("AbItems");
                if (readArr != null)
                {
                    foreach(var item in readArr.Fields)
                    {
                        tempStaticID = 0;
                        if (item.Value.Exists("StaticObjectID")) tempStaticID = item.Value.ReadInt64("StaticObjectID");

                        if (tempStaticID != 0)
                        {
                            clAbilityItem tempOb = null;
                            foreach (clAbilityItem tb in AbItems)
                            {
                                if (tb != null && tb.Static_ObjectID == tempStaticID)
                                {
                                    tempOb = tb;
                                    break;
                                }
                            }
                            if (tempOb != null)
                            {
                                tempOb.InitMod(item.Value);
                            }
                        }
                    }
                }

        }

        /// <summary>
        /// Serialize Object to string
        /// </summary>
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name.
            if (tag_name == "") tag_name = "clItemLegal";
              using (GStringWriter sw = new GStringWriter())
              {
                  Serialize(sw, tag_name);
                  return sw.ToString();
              }
        }

        /// <summary>
        /// Serialize Object to GStringWriter
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            // Writes an object element with a ClassID field, then ID, the list and both tag IDs.
            // Deserialize reads the body only when ClassID matches. Unlike Save, zero values are
            // written too.
            if (tag_name == "") tag_name = "clItemLegal";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 7314558975512659189L);
                    sw.WriteField("ID", ID);
                    //AbItems
                    if (AbItems != null)
                    {
                        // Null slots write nothing, so on reading they stay null in the presized
                        // list.
                        sw.WriteObject("AbItems"); //Static
                        sw.WriteField("Count", AbItems.Count);
                        for (int i=0;i<AbItems.Count;i++)
                        {
                            if (AbItems[i] != null)
                            {
                                if (AbItems[i].clAbilityItem_ObjectID != 0)
                                {
                                    // Static items become an ObjectID field. Plain items always
                                    // get a Hash field, but their body is written only the first
                                    // time that hash code appears in sw.ObjSet.
                                    sw.WriteField("AbItems[" + i.ToString() + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                                }
                                else
                                {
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
                    // Written unconditionally as raw tag IDs, even when zero.
                    sw.WriteField("Name", Name_TagID);
                    sw.WriteField("Text", Text_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Object Object from string data
        /// </summary>
        /// <param name="data">serialize data</param>
        public static clItemLegal Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when there is no root or no non-empty element with the tag. When
            // ClassID does not match, it returns a new instance with default fields. The root is
            // freed in every case.
            if (tag_name == "") tag_name = "clItemLegal";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sc = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sc != null && sc.Fields != null && sc.Fields.Count > 0)
                        {
                            clItemLegal cc = new clItemLegal();
                            long ClassID = sc.ReadInt64("ClassID");
                            if (ClassID == 7314558975512659189L) cc.Deserialize(sc, isStatic);
                            return cc;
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

        /// <summary>
        /// Deserialize Object from ReadItem
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Starts from an empty list, so an element without AbItems yields an empty list rather
            // than null. With isStatic set and a StaticObjectID present, the instance takes that
            // ID and is added to ClassCreator.AllStaticObjects unless the ID is already there.
            AbItems = new List<clAbilityItem>();

            if (sr != null)
            {
                int tempHash = 0;
                long tempStaticID = 0;
                ReadItem readClass = null;
                if (sr.Exists("StaticObjectID") & isStatic)
                {

                    clItemLegal_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clItemLegal_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItemLegal_ObjectID)) ClassCreator.AllStaticObjects[clItemLegal_ObjectID] = this;
                }
                    // ID, Name and Text are read unconditionally, unlike LoadMod, which reads them
                    // only when present.
                    ID = sr.ReadInt64("ID");
                    //AbItems
                    readClass = sr.ReadObject("AbItems");
                    if (readClass != null)
                    {
                        int count_1 = readClass.ReadInt32("Count");
                        // Presized with nulls. A slot with neither an ObjectID nor a Hash field,
                        // as Serialize leaves null items, stays null, and so does a static ID not
                        // found in ClassCreator.StaticObjects.
                        AbItems = new List<clAbilityItem>(new clAbilityItem[count_1]);
                        for (int i=0; i<count_1;i++)
                        {
                            if (readClass.Exists("AbItems[" + i.ToString() + "].ObjectID"))
                            {
                                tempStaticID = readClass.ReadInt64("AbItems[" + i.ToString() + "].ObjectID");
                                if (tempStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tempStaticID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[tempStaticID];
                            }
                            else if (readClass.Exists("AbItems[" + i.ToString() + "]") || readClass.Exists("AbItems[" + i.ToString() + "].Hash"))
                            {
                                tempHash = readClass.ReadInt32("AbItems[" + i.ToString() + "].Hash");
                                // A hash already in the shared StringReader table reuses that
                                // instance. Otherwise a new item is read from the element
                                // AbItems[i] and stored under its hash. Example: two slots with
                                // the same hash, the first carrying the body, yield one shared
                                // instance.
                                if (tempHash != 0 && readClass.StringReader.Exists(tempHash))
                                {
                                    AbItems[i] = (clAbilityItem)readClass.StringReader.Objects[tempHash];
                                }
                                else
                                {
                                    AbItems[i] = new clAbilityItem();
                                    ReadItem readProperty = readClass.ReadObject("AbItems[" + i.ToString() + "]");
                                    AbItems[i].Deserialize(readProperty, isStatic);
                                    if (tempHash != 0) readClass.StringReader.Objects[tempHash] = AbItems[i];
                                }
                            }
                        }
                    }
                    //Name_TagID
                    Name_TagID = sr.ReadInt64("Name");
                    //Text_TagID
                    Text_TagID = sr.ReadInt64("Text");
            }
        }
        #endregion
    }
}
