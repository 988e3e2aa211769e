/*
 * Holds an ID, a list of clAbilityItem references, a name tag ID, a clRarity reference and a
 * Generate flag, and converts them to and from four formats: a positional binary stream, a
 * version-tolerant binary stream whose fields carry lookup keys and end offsets, a FileStringSaver
 * item stream keyed by fixed field IDs, and a tagged string tree that also drives the partial
 * LoadMod and InitMod updates. In each format a referenced object with a nonzero static ID is
 * written as that ID alone and resolved on read through the ClassCreator tables. Other objects are
 * written in full once per writer, and later occurrences reuse the instance the reader registered
 * under their hash. The static ReadField table, filled once by the static constructor, lets the
 * version-tolerant reader dispatch each stored field by key, and the byte-array entry points skip
 * the leading class name before handing the reader on.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
    /// <summary>
    /// Record type whose persistence is written out field by field for each format, so adding or
    /// reordering a field means changing every writer and its matching reader together.
    /// </summary>
    public class clIngredientPropertyType: BaseObject, ISerializeBin
    {
        /// <summary>
        /// Raised by the parameterless constructor with each new instance, which includes those
        /// created by DeserializeObject and DeserializeObjectVersionSafe; the copy constructor does
        /// not raise it.
        /// </summary>
        public static Action<clIngredientPropertyType> OnObjectCreated; 
        /// <summary>
        /// Value that Static_ObjectID reports for this object. Deserialize sets it when isStatic is
        /// true and the input carries a StaticObjectID, and zero means the object has no static
        /// identity.
        /// </summary>
        public long clIngredientPropertyType_ObjectID;
        /// <summary>
        /// Reader for one stored field, applied to the target object at the reader's current
        /// position.
        /// </summary>
        private delegate void DReadclIngredientPropertyTypeField(GBufferReader br, clIngredientPropertyType obj);
        /// <summary>
        /// Maps stored field keys to readers. Each field is entered twice, once under the key built
        /// from a pair of numbers and once under the key built from its name and type text, so
        /// DeserializeFieldVersionSafe can fall back from the first key to the second.
        /// </summary>
        private static Dictionary<string, DReadclIngredientPropertyTypeField> ReadField = new Dictionary<string, DReadclIngredientPropertyTypeField>();
        /// <summary>
        /// Runs once before first use of the type, so ReadField is complete before any version-safe
        /// read; a delegate variable is reused and reassigned for each field.
        /// </summary>
        static clIngredientPropertyType()
        {
            DReadclIngredientPropertyTypeField field;
            field = delegate(GBufferReader br, clIngredientPropertyType obj) { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = field;
            ReadField[Utils.GetHash("ID", "long")] = field;
            // Reads a count, where -1 means a null list. Each element then starts with a marker:
            // -1 is null, and -2 is followed by a static ID looked up in
            // ClassCreator.StaticObjects, giving null when missing. Any other value is an object
            // ID: an object already read is reused; otherwise a class name is read, the object is
            // created, registered before its body is read so references back to it resolve, and
            // then read version-safe. Example: count 3 with markers -1, -2 then 42, and 7 gives
            // [null, StaticObjects[42] or null, object 7].
            field = delegate(GBufferReader br, clIngredientPropertyType obj) { int id, id0; id = br.ReadInt32(); if (id == -1) obj.AbItems = null; else { obj.AbItems = new List<clAbilityItem>(); for (int i = 0; i < id; i++) { id0 = br.ReadInt32(); if (id0 == -1) obj.AbItems.Add(null); else if (id0 == -2) { long vid = br.ReadInt64(); if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vid]); else obj.AbItems.Add(null); } else if (br.ContainReadObject(id0)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(id0)); else { var o = ClassCreator.Create(br.ReadString()) as clAbilityItem; if (o != null) { br.AddToReadObject(id0, o); o.DeserializeBinVersionSafe(br); } obj.AbItems.Add(o); } } } };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = field;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = field;
            // Stored under the key "Name" although it fills Name_TagID, matching the key the
            // version-safe writer uses for that value.
            field = delegate(GBufferReader br, clIngredientPropertyType obj) { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(4882598897278148588L, 8L)] = field;
            ReadField[Utils.GetHash("Name", "long")] = field;
            // Uses the same marker scheme as a list element, applied to the single Rarity
            // reference.
            field = delegate(GBufferReader br, clIngredientPropertyType obj) { int id; id = br.ReadInt32(); if (id == -1) obj.Rarity = null; else if (id == -2) { long vid = br.ReadInt64(); if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) obj.Rarity = (clRarity)ClassCreator.StaticObjects[vid]; else obj.Rarity = null; } else if (br.ContainReadObject(id)) obj.Rarity = (clRarity)br.GetReadObject(id); else { obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity; if (obj.Rarity != null) { br.AddToReadObject(id, obj.Rarity); obj.Rarity.DeserializeBinVersionSafe(br); } } };
            ReadField[Utils.GetHash(541128857094311645L, 8611596524963923615L)] = field;
            ReadField[Utils.GetHash("Rarity", "clRarity")] = field;
            field = delegate(GBufferReader br, clIngredientPropertyType obj) { obj.Generate = br.ReadBool(); };
            ReadField[Utils.GetHash(6576111174965571601L, 3L)] = field;
            ReadField[Utils.GetHash("Generate", "bool")] = field;
        }
        /// <summary>
        /// Resolves Name_TagID through TagValues. When OnGetTag_Name is set, the resolved text is
        /// passed to it and its return value is used instead. The property has no setter; the
        /// stored value is the tag ID.
        /// </summary>
        public string Name
        {
            get
            {
                return OnGetTag_Name == null  ? TagValues.GetValue(Name_TagID) : OnGetTag_Name(this,TagValues.GetValue(Name_TagID));
            }
        }

        public override string EditorObjectName { get; set; }
         /// <summary>
         /// Reports the per-class object ID field, which the writers of a containing object test to
         /// decide whether to write this object by ID only.
         /// </summary>
         public override long Static_ObjectID
        {
            get { return clIngredientPropertyType_ObjectID; }
        }
        /// <summary>
        /// Copied by CopyFrom but written by none of the serializers here, so it does not survive a
        /// save and load.
        /// </summary>
        public string Image;
        /// <summary>
        /// Optional hook that can rewrite the text the Name getter returns.
        /// </summary>
        public DOnGetTagValue<clIngredientPropertyType> OnGetTag_Name = null;
        /// <summary>
        /// Nonzero by default, so Save writes a Name item unless the value is set to zero.
        /// </summary>
        public long Name_TagID = 4882598897278148588L;
        /// <summary>
        /// Initialized from Dictionary.Rarity_Obj.Common when the object is constructed; Clear and
        /// LoadMod change the referenced object itself rather than this field.
        /// </summary>
        public clRarity Rarity = Dictionary.Rarity_Obj.Common;
        /// <summary>
        /// Save and CalcMaxSize include this field only while it is true.
        /// </summary>
        public bool Generate = true;
        /// <summary>
        /// Field initializers and the base constructor have already run when the creation hook
        /// fires, so handlers see the default values.
        /// </summary>
        public clIngredientPropertyType(): base()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// Passes false to the base regardless of goInDeep, so nested objects are not descended
        /// into from here.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~clIngredientPropertyType()
        {
        }
        /// <summary>
        /// Shallow copy: the list and the Rarity object are assigned by reference, so afterwards
        /// both objects share them and a change to the list through one is seen through the other.
        /// A null argument leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clIngredientPropertyType obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            Rarity = obj.Rarity;
            Generate = obj.Generate;
Image = obj.Image;
        }
        /// <summary>
        /// Builds an independent copy with a fresh ID from Uin.NewUIN. The list is new: items
        /// registered in ClassCreator.StaticObjects under their Static_ObjectID are shared, other
        /// items are copied through the clAbilityItem copy constructor, and null entries stay null.
        /// For example, [static A, local B, null] becomes [A, copy of B, null]. Rarity keeps the
        /// source's reference.
        /// </summary>
        public clIngredientPropertyType(clIngredientPropertyType obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for(int i=0;i< obj.AbItems.Count;i++)
                {
                    if(obj.AbItems[i] != null)
                    {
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
            if(obj.Rarity != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
                {
                    Rarity = obj.Rarity;
                }
                else
                {
                    Rarity = obj.Rarity;
                }
            }
            else Rarity = null;
            Generate = obj.Generate;
        }

        /// <summary>
        /// Calls Clear on the referenced Rarity object, so any other holder of that same instance
        /// sees the change, then resets Generate and leaves the rest to the base class.
        /// </summary>
        public override void Clear()
        {
            Rarity.Clear();
            Generate = false;
            base.Clear();
        }
        /// <summary>
        /// Goes through the copy constructor, so the clone gets a new ID and copies of non-static
        /// list items.
        /// </summary>
        public clIngredientPropertyType Clone()
        {
            return new clIngredientPropertyType(this);
        }
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Each byte-array and file writer funnels into SerializeBin(GBufferWriter); the zip
        /// variants only pass the finished bytes through Utils.CompressData.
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
        /// Positional layout with no field keys: class name, ID, list block, Name_TagID, Rarity
        /// block, Generate. DeserializeBin must read in exactly this order. The leading class name
        /// is what a containing object's reader passes to ClassCreator.Create when this object is
        /// nested.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clIngredientPropertyType");
            bw.Write(ID);
            // Writes -1 for a null list, else the count and one entry per element: -1 for null, -2
            // plus the static ID for a static item, or the item's HashID followed by its body only
            // the first time this writer sees that hash. A second occurrence of the same item is
            // written as the bare hash, which the reader resolves to the instance it already
            // built.
            if (AbItems == null) bw.Write(-1); else { bw.Write(AbItems.Count); for (int i = 0; i < AbItems.Count; i++) if (AbItems[i] == null) bw.Write(-1); else if (AbItems[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(AbItems[i].Static_ObjectID); } else { var hc = AbItems[i].HashID; bw.Write(hc); if (!bw.ContainSavedObject(hc)) { bw.AddToSaveObject(hc); AbItems[i].SerializeBin(bw); } } }
            bw.Write(Name_TagID);
            // Same reference encoding as a list element, applied to Rarity.
            if (Rarity == null) bw.Write(-1); else if (Rarity.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Rarity.Static_ObjectID); } else { var hc = Rarity.HashID; bw.Write(hc); if (!bw.ContainSavedObject(hc)) { bw.AddToSaveObject(hc); Rarity.SerializeBin(bw); } }
            bw.Write(Generate);
        }
        /// <summary>
        /// The version-safe file and byte-array writers all funnel into
        /// SerializeBinVersionSafe(GBufferWriter).
        /// </summary>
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
        /// Writes the class name, then the field count, then for each field two lookup keys, a
        /// placeholder offset, the value, and a back-patch that turns the placeholder into the
        /// offset just past the value. The count must equal the number of field blocks that follow,
        /// because the reader loops exactly that many times.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clIngredientPropertyType");
            bw.Write(5); //count of fields
// Primary key that the reader tries first; the name-and-type key on the next line is its fallback.
bw.Write(Utils.GetHash(3567536618255688389L, 8L)); //ID:long
bw.Write(Utils.GetHash("ID", "long"));
// Back-patch pattern: remember where the placeholder goes, write the value, then overwrite the
// placeholder with the end position and return to the end. For example, a placeholder at offset 40
// with a value ending at offset 52 gets 52, and writing resumes at 52.
var pos = bw.Position;
bw.Write(pos); //points to fieldpos
            bw.Write(ID);
            int current_pos = bw.Position;
            bw.Position = pos;
            bw.Write(current_pos);
            bw.Position = current_pos; //return pos in the end of the stream
bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L)); //AbItems:List<clAbilityItem>
bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
pos = bw.Position;
bw.Write(pos); //points to fieldpos
// Nested items are written with their own version-safe writer, so each carries its own keyed,
// skippable fields.
if (AbItems == null) bw.Write(-1); else { bw.Write(AbItems.Count); for (int i = 0; i < AbItems.Count; i++) if (AbItems[i] == null) bw.Write(-1); else if (AbItems[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(AbItems[i].Static_ObjectID); } else { var hc = AbItems[i].HashID; bw.Write(hc); if (!bw.ContainSavedObject(hc)) { bw.AddToSaveObject(hc); AbItems[i].SerializeBinVersionSafe(bw); } } }
            current_pos = bw.Position;
            bw.Position = pos;
            bw.Write(current_pos);
            bw.Position = current_pos; //return pos in the end of the stream
// The key says "Name" while the value is Name_TagID; the matching reader is registered under the
// same key.
bw.Write(Utils.GetHash(4882598897278148588L, 8L)); //Name:long
bw.Write(Utils.GetHash("Name", "long"));
pos = bw.Position;
bw.Write(pos); //points to fieldpos
            bw.Write(Name_TagID);
            current_pos = bw.Position;
            bw.Position = pos;
            bw.Write(current_pos);
            bw.Position = current_pos; //return pos in the end of the stream
bw.Write(Utils.GetHash(541128857094311645L, 8611596524963923615L)); //Rarity:clRarity
bw.Write(Utils.GetHash("Rarity", "clRarity"));
pos = bw.Position;
bw.Write(pos); //points to fieldpos
if (Rarity == null) bw.Write(-1); else if (Rarity.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Rarity.Static_ObjectID); } else { var hc = Rarity.HashID; bw.Write(hc); if (!bw.ContainSavedObject(hc)) { bw.AddToSaveObject(hc); Rarity.SerializeBinVersionSafe(bw); } }
            current_pos = bw.Position;
            bw.Position = pos;
            bw.Write(current_pos);
            bw.Position = current_pos; //return pos in the end of the stream
bw.Write(Utils.GetHash(6576111174965571601L, 3L)); //Generate:bool
bw.Write(Utils.GetHash("Generate", "bool"));
pos = bw.Position;
bw.Write(pos); //points to fieldpos
            bw.Write(Generate);
            current_pos = bw.Position;
            bw.Position = pos;
            bw.Write(current_pos);
            bw.Position = current_pos; //return pos in the end of the stream
        }
        /// <summary>
        /// A missing file is ignored and leaves the object unchanged; the same holds for the other
        /// file readers.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the class name without checking it, then reads the fields positionally.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] b = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(b, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Mirrors SerializeBin field for field; nested objects are read with the positional reader
        /// too, so their stored layout must match their current code. The id variable is reused for
        /// list markers and for the Rarity marker.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int id = 0, count = 0;
            ID = br.ReadInt64();
count = br.ReadInt32();
// Same marker decoding as the ReadField delegate for the list, but nested items are read with
// DeserializeBin instead of the version-safe reader.
if (count == -1) AbItems = null; else { AbItems = new List<clAbilityItem>(); for (int i = 0; i < count; i++) { id = br.ReadInt32(); if (id == -1) AbItems.Add(null); else if (id == -2) { long vid = br.ReadInt64(); if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vid]); else AbItems.Add(null); } else if (br.ContainReadObject(id)) AbItems.Add((clAbilityItem)br.GetReadObject(id)); else { var o = ClassCreator.Create(br.ReadString()) as clAbilityItem; if (o != null) { br.AddToReadObject(id, o); o.DeserializeBin(br); } AbItems.Add(o); } } }
            Name_TagID = br.ReadInt64();
id = br.ReadInt32();
// Single-reference form of the same decoding. A static ID that is not registered gives null rather
// than the default rarity.
if (id == -1) Rarity = null; else if (id == -2) { long vid = br.ReadInt64(); if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) Rarity = (clRarity)ClassCreator.StaticObjects[vid]; else Rarity = null; } else if (br.ContainReadObject(id)) Rarity = (clRarity)br.GetReadObject(id); else { Rarity = ClassCreator.Create(br.ReadString()) as clRarity; if (Rarity != null) { br.AddToReadObject(id, Rarity); Rarity.DeserializeBin(br); } }
            Generate = br.ReadBool();
        }
        /// <summary>
        /// Expects the class name first and skips it; the GBufferReader overload expects it already
        /// consumed.
        /// </summary>
        public static clIngredientPropertyType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Creates the instance through the parameterless constructor, so OnObjectCreated fires
        /// before any field is read.
        /// </summary>
        public static clIngredientPropertyType DeserializeObject(GBufferReader br)
        {
            var obj = new clIngredientPropertyType();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Expects the class name to be already consumed; the nested readers in ReadField get that
        /// from their call to ClassCreator.Create. Any exception stops the loop, is recorded
        /// through Error.AddError, and turns the result false, while fields read before the failure
        /// keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                var fc = br.ReadInt32();
                for (int i = 0; i < fc; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message);
            }
            return result;
        }
        /// <summary>
        /// Reads the two keys and the end offset, tries the primary key, then the name key, and
        /// otherwise jumps to the end offset. A known field does not use the offset, so its
        /// delegate must consume exactly the stored value. For example, a stored field with no
        /// reader under either key logs two errors, is skipped, and the next field reads normally.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var fieldhash = br.ReadString();
            var fieldname = br.ReadString();
            var fieldpos = br.ReadInt32();
            if (ReadField.ContainsKey(fieldhash))
                ReadField[fieldhash](br, this);
            else
            {
                // Logged even when the name key then succeeds, so this message alone does not mean
                // data was lost.
                Error.AddError("DeserializeBinVersionSafe: HashID clIngredientPropertyType." + fieldname + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldname))
                    ReadField[fieldname](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clIngredientPropertyType." + fieldname + " not found. Goto next field.");
                    br.Position = fieldpos;
                }
            }
        }
        /// <summary>
        /// The void overloads that end in the version-safe byte-array reader drop its success flag,
        /// so callers learn of a failure only from Error.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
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
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] b = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(b, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Class name is skipped here and the remaining fields are read by key; the result may be
        /// partly filled if reading failed.
        /// </summary>
        public static clIngredientPropertyType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clIngredientPropertyType DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new clIngredientPropertyType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Raises the progress maximum by the number of items Save will write: one each for the
        /// opening and closing items, one per written scalar, and for the list its opening, count
        /// and closing items plus one per element. A non-static item whose GetHashCode is already
        /// in pc.ObjSet counts one, like the hash-only item Save writes for it; its first
        /// occurrence counts its own items instead.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < AbItems.Count; i++) if (AbItems[i] != null) { if (AbItems[i].clAbilityItem_ObjectID != 0) { pc.IncMax(1); } else { if (!pc.ObjSet.Contains(AbItems[i].GetHashCode())) { pc.ObjSet.Add(AbItems[i].GetHashCode()); AbItems[i].CalcMaxSize(pc); } else pc.IncMax(1); } } else pc.IncMax(1); pc.IncMax(1); }
            if (Name_TagID != 0) pc.IncMax(1);
            if (Generate) pc.IncMax(1);
            pc.MaxValue += 1;
        }

        /// <summary>
        /// Sizes the progress first when one is given, builds the whole item stream in memory, then
        /// writes the bytes. The root hash is this object's GetHashCode cast to uint.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] result = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clIngredientPropertyType", "0DC279D3E074F157", ((uint)GetHashCode()).ToString());
                result = fs.ToArray();
            }
            File.WriteAllBytes(fileName, result);
        }
        /// <summary>
        /// Same item stream as Save, but the FileStringSaver is built on the file name and writes
        /// it directly.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using(FileStringSaver fs = new FileStringSaver(fileName,prg))
            {
                Save(fs, "clIngredientPropertyType", "0DC279D3E074F157", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an opening 'O' item with class metadata only when objID is non-empty, 'P' items
        /// for the ID, name tag and flag only when nonzero or true, the list as a nested 'O'…'E'
        /// block, and a closing 'E' item. Nested list items are saved with an empty objID, so their
        /// opening item carries only name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
FSItem item;
            if (objID != "") fs.Write(item = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0DC279D3E074F157", FieldID = objID, KeyValue = key, Hash = objHash }); else fs.Write(item = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (ID != 0) fs.Write(item = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (AbItems != null) { fs.Write(item = new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
fs.Write(item = new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
// Each element becomes one of: a StaticID item for a static item, a full nested block on first
// sight of its GetHashCode in fs.ObjSet, a Hash-only item on later sight, or a Value "null" item.
// For example, [static 5, B, B, null] gives StaticID 5, B's block, a Hash item for B, and null.
for (int i = 0; i < AbItems.Count; i++) if (AbItems[i] != null) { if (AbItems[i].clAbilityItem_ObjectID != 0) { fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() }); } else { if (!fs.ObjSet.Contains(AbItems[i].GetHashCode())) { fs.ObjSet.Add(AbItems[i].GetHashCode()); AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString()); } else fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() }); } } else fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
fs.Write(item = new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" }); }
            if (Name_TagID != 0) fs.Write(item = new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "43C279D3F4FA5FEC", Value = Name_TagID.ToString() });
            if (Generate) fs.Write(item = new FSItem('P') { Name = "Generate", FieldType = "Bool", FieldID = "5B430A459B4CB011", Value = Generate.ToString() });
            fs.Write(item = new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Reads the whole file into memory before parsing; LoadStr lets the FileStringLoader open
        /// the file itself.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using(FileStringLoader fs = new FileStringLoader(data,prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using(FileStringLoader fs = new FileStringLoader(fileName,prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Consumes items until an 'E' item or end of input and dispatches on FieldID; an item
        /// whose FieldID matches no case is passed over. Each case checks the stored type metadata
        /// and assigns on a match, or otherwise reads forward until an end item carrying that same
        /// field ID or end of input.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
while (!sr.EndFile)
{
FSItem f = sr.Read();
            if (f.Mode == 'E') break;
            switch (f.FieldID)
            {
                case "31826FA7165422C5":
                    {
                        FSItem a = f;
                        if (a.FieldType == "Long") { if ((a.Mode == 'E' && ((a.FieldID == "31826FA7165422C5"))) || false) { break; } ID = a.AsLong(); }
                        else {if (a.Mode != 'E' || (a.Mode == 'E' && a.FieldID != "31826FA7165422C5")) while((((a.Mode != 'E' || ((a.FieldID != "31826FA7165422C5")))) && !sr.EndFile)){ a = sr.Read(); } }
                    }
                    break;
                case "1759FEC925AAF072":
                    {
                        FSItem a = f;
                        // The list is taken only when its list kind, field type and class ID all
                        // match what Save writes.
                        if (a.ListType == "List" && a.FieldType == "Class" && a.ClassID == "3B59FE6DC544EA69")
                        {
a = sr.Read();
                            // A count that fails to parse becomes 0, giving an empty list.
                            int.TryParse(a.Value,out int li0);
                            // Pre-filled with nulls so that entries left unresolved, such as a
                            // "null" value item, stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[li0]);
                            for(int i=0; i<li0; i++) {
                                a = sr.Read();
                                // An early end item for the list stops filling, leaving the
                                // remaining entries null.
                                if(a.Mode == 'E' && a.FieldID == "1759FEC925AAF072") break;
                                long li0_rid = 0;
                                uint li0_r = 0;
                                clAbilityItem li0_res = null;
                                if(!string.IsNullOrEmpty(a.StaticID) && a.StaticID != "0") long.TryParse(a.StaticID,out li0_rid);
                                if (li0_rid != 0 && ClassCreator.StaticObjects.ContainsKey(li0_rid)) li0_res = (clAbilityItem)ClassCreator.StaticObjects[li0_rid];
                                else
                                {
                                    // Tried only when no static item was found for the entry.
                                    if(!string.IsNullOrEmpty(a.Hash) && a.Hash != "0") uint.TryParse(a.Hash,out li0_r);
                                    if (li0_r != 0 && sr.Exists(li0_r)) li0_res = (clAbilityItem)sr.Objects[li0_r];
                                    else
                                    {
                                        // Only an opening item starts a nested block. The new
                                        // object is registered under its hash before it loads, so
                                        // later hash-only entries and references back to it
                                        // resolve to this instance.
                                        if(a.Mode != 'P') {
                                            li0_res = new clAbilityItem();
                                            if (li0_r != 0) sr.Objects[li0_r] = li0_res;
                                            li0_res.Load(sr);
                                        }
                                    }
                                }
                                AbItems[i] = li0_res;
                            }
                        }
                        // After the loop, reads on until the list's own end item, so the next item
                        // dispatched belongs to the following field.
                        if (a.Mode != 'E' || (a.Mode == 'E' && a.FieldID != "1759FEC925AAF072")) while((((a.Mode != 'E' || ((a.FieldID != "1759FEC925AAF072")))) && !sr.EndFile)){ a = sr.Read(); }
                    }
                    break;
                case "43C279D3F4FA5FEC":
                    {
                        FSItem a = f;
                        if (a.FieldType == "Long") { if ((a.Mode == 'E' && ((a.FieldID == "43C279D3F4FA5FEC"))) || false) { break; } Name_TagID = a.AsLong(); }
                        else {if (a.Mode != 'E' || (a.Mode == 'E' && a.FieldID != "43C279D3F4FA5FEC")) while((((a.Mode != 'E' || ((a.FieldID != "43C279D3F4FA5FEC")))) && !sr.EndFile)){ a = sr.Read(); } }
                    }
                    break;
                case "078279D418D1CEDD":
                    {
                        FSItem a = f;
                        // Resolves the reference the same way as a list entry: static ID first,
                        // then a hash already loaded, then a nested block registered under its
                        // hash before loading.
                        if (a.FieldType == "Class" && a.ClassID == "77828969CB76869F")
                        {
long a_rid = 0;
uint a_r = 0;
clRarity a_res = null;
                            if (a.Mode == 'E' && a.FieldID == "078279D418D1CEDD") break;
                            if(!string.IsNullOrEmpty(a.StaticID) && a.StaticID != "0") long.TryParse(a.StaticID,out a_rid);
                            if (a_rid != 0 && ClassCreator.StaticObjects.ContainsKey(a_rid)) a_res = (clRarity)ClassCreator.StaticObjects[a_rid];
                            else
                            {
                                if(!string.IsNullOrEmpty(a.Hash) && a.Hash != "0") uint.TryParse(a.Hash,out a_r);
                                if (a_r != 0 && sr.Exists(a_r)) a_res = (clRarity)sr.Objects[a_r];
                                else
                                {
                                    if(a.Mode != 'P') {
                                        a_res = new clRarity();
                                        if (a_r != 0) sr.Objects[a_r] = a_res;
                                        a_res.Load(sr);
                                    }
                                }
                            }
                            Rarity = a_res;
                        }
                        else {if (a.Mode != 'E' || (a.Mode == 'E' && a.FieldID != "078279D418D1CEDD")) while((((a.Mode != 'E' || ((a.FieldID != "078279D418D1CEDD")))) && !sr.EndFile)){ a = sr.Read(); } }
                    }
                    break;
                case "5B430A459B4CB011":
                    {
                        FSItem a = f;
                        if (a.FieldType == "Bool") { if ((a.Mode == 'E' && ((a.FieldID == "5B430A459B4CB011"))) || false) { break; } Generate = a.AsBool(); }
                        else {if (a.Mode != 'E' || (a.Mode == 'E' && a.FieldID != "5B430A459B4CB011")) while((((a.Mode != 'E' || ((a.FieldID != "5B430A459B4CB011")))) && !sr.EndFile)){ a = sr.Read(); } }
                    }
                    break;
}}}
        /// <summary>
        /// Applies a partial update from a tagged string holding an object named after this class;
        /// nothing changes when that object is absent or empty. The root is freed in the finally
        /// block even when the update throws, and the exception is passed on.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clIngredientPropertyType");
                    try
                    {
                        if (ri != null)
                        {
                            if (ri.Fields != null && ri.Fields.Count > 0)
                            {
                                LoadMod(ri);
                            }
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
        /// Changes only the fields whose keys are present. List entries are matched to existing
        /// items by their StaticObjectID and updated in place; entries without a nonzero
        /// StaticObjectID are not applied. For example, with entries for IDs 10 and 20 and an
        /// existing item with static ID 10, item 10 is updated and a new item for 20 is appended
        /// and registered.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int count = 0;
            long objid = 0;
            ReadItem itemobj = null;
            ReadItem itemarr = null;
            if (sr.Exists("ID")) 
            {
                ID = sr.ReadInt64("ID");
}
itemarr = sr.ReadObject("AbItems");
if(itemarr != null) 
{
foreach(var itm0 in itemarr.Fields)
{
long staticid = 0;
if(itm0.Value.Exists("StaticObjectID")) staticid = itm0.Value.ReadInt64("StaticObjectID");
if(staticid != 0)
{
clAbilityItem finded_obj = null;
foreach(clAbilityItem itm1 in AbItems)
{
	if(itm1 != null && itm1.Static_ObjectID == staticid)
	{
		finded_obj = itm1;
		break;
	}
}
if(finded_obj != null)
{
//item finded need read next property
finded_obj.LoadMod(itm0.Value);
}
else
{
// An unmatched entry becomes a new item loaded from the entry and appended. When the entry carries
// a StaticObjectID, the item is also recorded under it in both static tables, so later lookups by
// that ID find it.
if (sr.Exists("AbItems"))
{
finded_obj = new clAbilityItem();
finded_obj.LoadMod(itm0.Value);
AbItems.Add(finded_obj);
if (itm0.Value.Exists("StaticObjectID"))
{
finded_obj.clAbilityItem_ObjectID = itm0.Value.ReadInt64("StaticObjectID");
ClassCreator.StaticObjects[finded_obj.clAbilityItem_ObjectID] = finded_obj;
ClassCreator.AllStaticObjects[finded_obj.clAbilityItem_ObjectID] = finded_obj;
}
}
}
}
}
}
            if (sr.Exists("Name")) 
            {
                Name_TagID = sr.ReadInt64("Name");
}
if (sr.Exists("Rarity")) 
{
itemobj = sr.ReadObject("Rarity");
if (itemobj != null) 
{
// A ValueID switches to the registered rarity from AllStaticObjects; a zero or unknown ID leaves
// the current reference unchanged.
if (itemobj.Exists("ValueID")) 
{
objid = itemobj.ReadInt64("ValueID");
if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid)) Rarity = (clRarity)ClassCreator.AllStaticObjects[objid];
}
else
{
// Without a ValueID the current Rarity instance is updated in place, which changes that shared
// object for every holder of it.
Rarity.LoadMod(itemobj);
}
}
}
            if (sr.Exists("Generate")) 
            {
                Generate = sr.ReadBoolean("Generate");
}

        }

        /// <summary>
        /// Same wrapper as LoadMod(string), dispatching to InitMod instead.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clIngredientPropertyType");
                    try
                    {
                        if (ri != null)
                        {
                            if (ri.Fields != null && ri.Fields.Count > 0)
                            {
                                InitMod(ri);
                            }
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
        /// Narrower than LoadMod: it only forwards to existing list items matched by
        /// StaticObjectID, never appends, and only re-points Rarity through ValueID. ID, name tag
        /// and Generate are left unchanged.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int count = 0;
            long objid = 0;
            ReadItem itemobj = null;
            ReadItem itemarr = null;
itemarr = sr.ReadObject("AbItems");
if(itemarr != null) 
{
foreach(var itm0 in itemarr.Fields)
{
long staticid = 0;
if(itm0.Value.Exists("StaticObjectID")) staticid = itm0.Value.ReadInt64("StaticObjectID");
if(staticid != 0)
{
clAbilityItem finded_obj = null;
foreach(clAbilityItem itm1 in AbItems)
{
	if(itm1 != null && itm1.Static_ObjectID == staticid)
	{
		finded_obj = itm1;
		break;
	}
}
if(finded_obj != null)
{
//item finded need read next property
finded_obj.InitMod(itm0.Value);
}
}
}
}
if (sr.Exists("Rarity")) 
{
itemobj = sr.ReadObject("Rarity");
if (itemobj != null) 
{
if (itemobj.Exists("ValueID")) 
{
objid = itemobj.ReadInt64("ValueID");
if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid)) Rarity = (clRarity)ClassCreator.AllStaticObjects[objid];
}
}
}
        }

        /// <summary>
        /// An empty tag name falls back to the class name.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clIngredientPropertyType";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the ClassID number that the static Deserialize checks before reading. Scalars are
        /// always written, and the list is written only when non-null.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clIngredientPropertyType";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
sw.WriteField("ClassID", 991488818885751127L);
            sw.WriteField("ID", ID);
if (AbItems != null) {
sw.WriteObject("AbItems");
sw.WriteField("Count", AbItems.Count);
// Each element is written as an ObjectID field for a static item, or as a Hash field plus its full
// body on first sight of its GetHashCode in sw.ObjSet. A null element writes nothing, so
// Deserialize leaves that index null.
for (int i = 0; i<AbItems.Count; i++) { 
if (AbItems[i] != null) {
if (AbItems[i].clAbilityItem_ObjectID != 0) {
sw.WriteField("AbItems["+i+"].ObjectID", AbItems[i].clAbilityItem_ObjectID);
} else {
sw.WriteField("AbItems["+i+"].Hash", AbItems[i].GetHashCode());
if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
{
AbItems[i].Serialize(sw, "AbItems["+i+"]");
sw.ObjSet.Add(AbItems[i].GetHashCode());
}}}}
sw.WriteEndObject("AbItems");
}
            sw.WriteField("Name", Name_TagID);
// A null Rarity writes no Rarity key at all, which Deserialize reads back as a fresh clRarity
// rather than null.
if (Rarity != null) {
if (Rarity.clRarity_ObjectID != 0) {
sw.WriteField("Rarity.ObjectID", Rarity.clRarity_ObjectID);
} else {
sw.WriteField("Rarity.Hash", Rarity.GetHashCode());
if (!sw.ObjSet.Contains(Rarity.GetHashCode()))
{
Rarity.Serialize(sw, "Rarity");
sw.ObjSet.Add(Rarity.GetHashCode());
}}}
            sw.WriteField("Generate", Generate, false); sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when there is no root, no object under the tag, or no fields. When the
        /// stored ClassID differs, the fresh default object is returned without reading any field.
        /// </summary>
        public static clIngredientPropertyType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clIngredientPropertyType";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null)
                        {
                            if (ri.Fields != null && ri.Fields.Count > 0)
                            {
                                var obj = new clIngredientPropertyType();
                                long cid = ri.ReadInt64("ClassID");
                                if (cid == 991488818885751127L)
                                    obj.Deserialize(ri, isStatic);
                                return obj;
                            }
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
        /// Resets the list to empty and Rarity to a new clRarity before reading, so a null input
        /// leaves those values, and a Rarity key that is missing or unresolved leaves the fresh
        /// instance. With isStatic set, the object registers itself in AllStaticObjects under its
        /// StaticObjectID unless another object already holds that ID.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
AbItems = new List<clAbilityItem>();
Rarity = new clRarity();
            if (sr != null)
            {
                int id = 0;
                long objid = 0;
                ReadItem r_sr = null;
if (sr.Exists("StaticObjectID") & isStatic)
{
clIngredientPropertyType_ObjectID = sr.ReadInt64("StaticObjectID");
if (clIngredientPropertyType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clIngredientPropertyType_ObjectID)) ClassCreator.AllStaticObjects[clIngredientPropertyType_ObjectID] = this;
}
                ID = sr.ReadInt64("ID");
r_sr = sr.ReadObject("AbItems");
if (r_sr != null) {
int i_count = r_sr.ReadInt32("Count");
AbItems = new List<clAbilityItem>(new clAbilityItem[i_count]);
for (int i=0; i<i_count; i++)
{
// Static items come from ClassCreator.StaticObjects; an unknown ID leaves the entry null.
if (r_sr.Exists("AbItems["+i+"].ObjectID"))
{
objid = r_sr.ReadInt64("AbItems["+i+"].ObjectID");
if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objid];
}
else
if (r_sr.Exists("AbItems["+i+"]") || r_sr.Exists("AbItems["+i+"].Hash")) 
{
id = r_sr.ReadInt32("AbItems["+i+"].Hash");
// A hash already seen by this reader reuses that instance. Otherwise a new item is read from its
// nested object and then recorded under the hash, so later elements with the same hash share it.
if (id != 0 && r_sr.StringReader.Exists(id)) 
{
AbItems[i] = (clAbilityItem)r_sr.StringReader.Objects[id];
}
else 
{
AbItems[i] = new clAbilityItem();
ReadItem r_sr2 = r_sr.ReadObject("AbItems["+i+"]");
AbItems[i].Deserialize(r_sr2, isStatic);
if (id != 0) r_sr.StringReader.Objects[id] = AbItems[i];
}}}}
                Name_TagID = sr.ReadInt64("Name");
if (sr.Exists("Rarity.ObjectID"))
{
objid = sr.ReadInt64("Rarity.ObjectID");
if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) Rarity = (clRarity)ClassCreator.StaticObjects[objid];
}
else
if (sr.Exists("Rarity") || sr.Exists("Rarity.Hash")) 
{
// Same resolution as a list element: a known hash reuses the instance, otherwise a nested object
// is read and recorded under its hash.
id = sr.ReadInt32("Rarity.Hash");
if (id != 0 && sr.StringReader.Exists(id)) 
{
Rarity = (clRarity)sr.StringReader.Objects[id];
}
else 
{
Rarity = new clRarity();
ReadItem r_sr2 = sr.ReadObject("Rarity");
Rarity.Deserialize(r_sr2, isStatic);
if (id != 0) sr.StringReader.Objects[id] = Rarity;
}}
                Generate = sr.ReadBoolean("Generate");
            }
        }
    };
}
