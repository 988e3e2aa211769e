/*
 * Stores a reference to an item type and an integer duration, alongside an ID and an AbItems list
 * that it uses but does not declare, and converts this state to and from four formats. The formats
 * are a compact binary stream, a tagged "version-safe" binary stream, a text item stream written
 * by FileStringSaver and read by FileStringLoader, and a keyed string tree handled by
 * GStringWriter and GStringReader, plus mod overlays applied from that tree. Every format handles
 * references the same way. A referenced object with a nonzero static object id is written only as
 * that id and looked up in ClassCreator's tables on read. Any other object is written in full the
 * first time and as a hash after that, so shared references survive a round trip. Each reader must
 * consume fields in the order its writer produced them: ID, AbItems, Item, Duration.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// Has a hand-written writer and a matching reader for every field in each format, so adding or
    /// renaming a field means changing all of the format pairs below together.
    /// </summary>
    public class clItemEffect : BaseObject, ISerializeBin
    {
        /// <summary>
        /// A static hook called once by the parameterless constructor for each new instance. The
        /// copy constructor does not chain to that constructor, so clones made by Clone or new
        /// clItemEffect(obj) do not raise it.
        /// </summary>
        public static Action<clItemEffect> OnObjectCreated;
        public override string ToString()
        {
            // Falls back to a fixed marker text when Item is null, so logging an effect never
            // dereferences a missing item.
            return "Item Effect: " + ((Item != null) ? Item.ToString() : "*Item null*");
        }
        /// <summary>
        /// Static object id of this effect. It is returned by Static_ObjectID and set by
        /// Deserialize when isStatic is true, and it stays zero for ordinary instances.
        /// </summary>
        public long clItemEffect_ObjectID;
        /// <summary>
        /// May point to a shared static instance from ClassCreator or to an object owned by this
        /// effect. The serializers tell the two cases apart by the item's nonzero static id.
        /// </summary>
        public clItemType Item = null;

        /// <summary>
        /// Save and CalcMaxSize skip Duration when it is zero. Both binary formats and Serialize
        /// write it every time.
        /// </summary>
        public int Duration = 0;
        public clItemEffect()
            : base()
        {
            
            // The null check lets construction proceed when no handler is attached.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        /// <summary>
        /// A plain auto-property. None of the serializers in this class write or read it.
        /// </summary>
        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID
        {
            get { return clItemEffect_ObjectID; }
        }
        /// <summary>
        /// Always passes false to the base class, whatever goInDeep the caller gives, so this
        /// override never asks for nested fields.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        /// <summary>
        /// Forwards goInDeep unchanged, unlike GetFieldList above.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clItemEffect()
        {
          

        }
        /// <summary>
        /// A shallow copy that assigns the same ID, the same AbItems list instance and the same
        /// Item reference, so a later change to either list shows in both objects. A null source
        /// leaves this object untouched. clItemEffect_ObjectID is not copied.
        /// </summary>
        public void CopyFrom(clItemEffect obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Item = obj.Item;
            this.Duration = obj.Duration;
        }

        /// <summary>
        /// Deep-copy constructor: the clone gets a new ID, static references are shared and
        /// everything else is copied. For example, a source whose AbItems are [static A, null,
        /// local B] yields [A itself, null, a new clAbilityItem copied from B].
        /// </summary>
        public clItemEffect(clItemEffect obj)
        {
            // A null source leaves the fields at their defaults. ID is then never reassigned here.
            if (obj == null) return;
            // A fresh identifier, so the clone does not collide with the source when both are
            // stored.
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // An element counts as static only if its id is a key in
                        // ClassCreator.StaticObjects. Such shared objects are reused by reference
                        // instead of being duplicated.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        this.AbItems.Add(null);
                }
            }
            else
                this.AbItems = null;
            if (obj.Item != null)
            {
                // The same static-or-copy rule as for list elements: a registered static item is
                // shared, any other item is copied through the clItemType copy constructor.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
                {
                    this.Item = obj.Item;
                }
                else
                {
                    this.Item = new clItemType(obj.Item);
                }
            }
            else
                this.Item = null;
            // Duration is a value type and is copied directly.
            this.Duration = obj.Duration;
        }

        /// <summary>
        /// Calls Clear on the referenced Item object itself rather than dropping the reference,
        /// then resets Duration, and runs base.Clear last.
        /// </summary>
        public override void Clear()
        {
            if (this.Item != null)
                this.Item.Clear();
            this.Duration = 0; 
            base.Clear();
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone has a new ID and no OnObjectCreated
        /// callback.
        /// </summary>
        public clItemEffect Clone()
        {
            return new clItemEffect(this);
        }

        /// <summary>
        /// The stream starts with the class-name string written by SerializeBin(bw).
        /// DeserializeFromBinFile and DeserializeBin(byte[]) read and discard it before reading the
        /// fields.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        /// <summary>
        /// Identical to SerializeToBinFile except that the bytes pass through Utils.CompressData.
        /// Only DeserializeFromBinFileZip or DeserializeBinZip can read the file back.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// Builds a fresh writer for each call, so its record of saved objects starts empty and
        /// every non-static reference is written in full once in this stream.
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
        /// Compresses the whole buffer after serialization. The matching reader decompresses before
        /// skipping the class name.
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
        /// Compact format with no field tags: class name, ID, the list, Item, then Duration. The
        /// reader must follow exactly this order. A reference is written as -1 for null, as -2
        /// followed by a long static id, or as an int hash followed by the object's own
        /// serialization the first time that hash appears in this writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            int hashid = 0;
            // Because the class name comes first, a parent reader can take this string, pass it to
            // ClassCreator.Create to build the right type, and then call DeserializeBin on the
            // rest.
            bw.Write("clItemEffect");

            bw.Write(this.ID);
            if (this.AbItems != null)
            {
                // A null list is written as -1 in place of the count. The reader treats -1 as a
                // null list and any other value as the number of entries that follow.
                bw.Write(AbItems.Count);

                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        // The -2 marker tells the reader that a long static id follows rather than
                        // an inline object.
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        hashid = AbItems[i].HashID;
                        bw.Write(hashid);
                        // The writer remembers hashes across the whole stream. If two slots point
                        // to the same object, the second writes only the hash, and the reader
                        // resolves it through ContainReadObject to the same instance.
                        if (!bw.ContainSavedObject(hashid))
                        {
                            bw.AddToSaveObject(hashid);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            else
                bw.Write(-1);

            // Item uses the same three-way encoding as each list element, without the count.
            if (this.Item == null)
                bw.Write(-1);
            else if (Item.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Item.Static_ObjectID);
            }
            else
            {
                hashid = Item.HashID;
                bw.Write(hashid);
                if (!bw.ContainSavedObject(hashid))
                {
                    bw.AddToSaveObject(hashid);
                    Item.SerializeBin(bw);
                }
            }
            // Duration is written last and read last by DeserializeBin.
            bw.Write(this.Duration);
        }

        /// <summary>
        /// Writes the tagged layout, which DeserializeBinVersionSafe can read even when fields have
        /// been added, removed or reordered.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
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
        /// Each field becomes a block: a field-hash key string, a name-hash string built from the
        /// field name and type text, an int end position, and then the value. The end position lets
        /// a reader jump over a block it does not recognise.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int hashid = 0;
            int pos = 0;
            int endpos = 0;
            bw.Write("clItemEffect");
            // Must equal the number of blocks written below. DeserializeBinVersionSafe reads this
            // count and calls the field reader exactly that many times.
            bw.Write(4);//fields count
            //ID
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            // The second key is built from the field name and type text. The static constructor
            // registers the same key, so a reader can fall back to it when the first key is
            // unknown.
            bw.Write(Utils.GetHash("ID", "long"));
            // Writes the current position as a placeholder, writes the value, then seeks back and
            // overwrites the placeholder with the position where the value ended. For example, if
            // the placeholder sits at offset 40 and the value ends at 52, then 52 is stored at 40
            // and writing resumes at 52.
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(this.ID);
            endpos = bw.Position;
            bw.Position = pos;
            bw.Write(endpos);
            // Restoring the position is required. Without it the next field would overwrite the
            // data that was just written.
            bw.Position = endpos;

            //AbItems
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            // The end position for the list block is recorded only after every element, including
            // nested objects written inline, so skipping the block on read jumps past all of them.
            pos = bw.Position;
            bw.Write(pos);
            if (this.AbItems != null)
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
                        hashid = AbItems[i].HashID;
                        bw.Write(hashid);
                        if (!bw.ContainSavedObject(hashid))
                        {
                            bw.AddToSaveObject(hashid);
                            // Nested objects are written in their own version-safe layout, so the
                            // matching reader lambda calls DeserializeBinVersionSafe on them.
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            else
                bw.Write(-1);
            endpos = bw.Position;
            bw.Position = pos;
            bw.Write(endpos);
            // Same patch-and-return step as for ID, closing the list block.
            bw.Position = endpos;

            //Item
            bw.Write(Utils.GetHash(7470665918486480387, 1405742100731796767));
            bw.Write(Utils.GetHash("Item", "clItemType"));
            // The Item block follows the same pattern. If a nested clItemType is written inline,
            // the end position covers its whole body.
            pos = bw.Position;
            bw.Write(pos);
            if (this.Item == null)
                bw.Write(-1);
            else if (Item.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Item.Static_ObjectID);
            }
            else
            {
                hashid = Item.HashID;
                bw.Write(hashid);
                if (!bw.ContainSavedObject(hashid))
                {
                    bw.AddToSaveObject(hashid);
                    Item.SerializeBinVersionSafe(bw);
                }
            }
            endpos = bw.Position;
            bw.Position = pos;
            bw.Write(endpos);
            // Without this reset, the Duration block would land inside the Item block.
            bw.Position = endpos;

            //Duration
            bw.Write(Utils.GetHash(8263299709964192061, 1));
            bw.Write(Utils.GetHash("Duration", "int"));
            // Duration is the last of the four blocks announced by the field count.
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(this.Duration);
            endpos = bw.Position;
            bw.Position = pos;
            bw.Write(endpos);
            bw.Position = endpos;

        }

        /// <summary>
        /// A missing file is silently ignored and the current field values are kept.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Decompresses the file's bytes before the usual parse, which begins by skipping the class
        /// name.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading class-name string and hands the reader, now positioned at ID, to
        /// DeserializeBin.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Same as DeserializeBin(byte[]) but decompresses first.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] buf = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(buf, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to be positioned just past the class name. It consumes ID, the list,
        /// Item and Duration in the same order that SerializeBin wrote them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hashid = 0;
            int tmp_objSize = 0;

            //ID
            this.ID = br.ReadInt64();
            //AbItems
            tmp_objSize = br.ReadInt32();
            // -1 restores a null list. Any other value is the number of entry markers that follow.
            if (tmp_objSize == -1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < tmp_objSize; i++)
                {
                    hashid = br.ReadInt32();
                    if (hashid == -1)
                        AbItems.Add(null);
                    else if (hashid == -2)
                    {
                        long _staticObjID = br.ReadInt64();
                        // A static id that is zero or not registered in ClassCreator.StaticObjects
                        // produces a null slot rather than an error, so the list keeps its written
                        // length.
                        if (_staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticObjID))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[_staticObjID]);
                        else
                            AbItems.Add(null);
                    }
                    else
                    {
                        // A hash already seen in this reader means the object was read earlier in
                        // the stream, so the same instance is reused and shared references are
                        // kept.
                        if (br.ContainReadObject(hashid))
                            AbItems.Add((clAbilityItem)br.GetReadObject(hashid));
                        else
                        {
                            // The string read here is the class name that the nested object wrote
                            // first. ClassCreator.Create builds an instance from it, and the cast
                            // yields null when the result is not a clAbilityItem.
                            clAbilityItem __item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (__item != null)
                            {
                                // The object is registered under its hash before its body is read,
                                // so a later reference to the same hash inside that body resolves
                                // to this instance.
                                br.AddToReadObject(hashid, __item);
                                __item.DeserializeBin(br);
                            }
                            AbItems.Add(__item);
                        }
                    }
                }
            }
            // Item is decoded with the same -1, -2 and hash rules as a list element.
            hashid = br.ReadInt32();
            if (hashid == -1)
                Item = null;
            else if (hashid == -2)
            {
                long _staticObjID = br.ReadInt64();
                if (_staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticObjID))
                    Item = (clItemType)ClassCreator.StaticObjects[_staticObjID];
                else
                    Item = null;
            }
            else
            {
                if (br.ContainReadObject(hashid))
                    Item = (clItemType)br.GetReadObject(hashid);
                else
                {
                    // As with list elements, the class name decides the concrete type, and a
                    // result that is not a clItemType leaves Item null.
                    Item = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (Item != null)
                    {
                        br.AddToReadObject(hashid, Item);
                        Item.DeserializeBin(br);
                    }
                }
            }

            //Duration
            this.Duration = br.ReadInt32();

        }
        /// <summary>
        /// For byte arrays that begin with the class name. It skips the name and builds a new
        /// instance through the static reader below.
        /// </summary>
        public static clItemEffect DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Uses the parameterless constructor, so OnObjectCreated fires before the fields are
        /// filled.
        /// </summary>
        public static clItemEffect DeserializeObject(GBufferReader br)
        {
            clItemEffect retObj = new clItemEffect();
            retObj.DeserializeBin(br);
            return retObj;
        }

        /// <summary>
        /// The signature each field reader in ReadField must have: it reads one field's value from
        /// the stream into the given object.
        /// </summary>
        delegate void DReadclItemEffectField(GBufferReader br, clItemEffect obj);

        /// <summary>
        /// A static table shared by all instances that maps the first key of each version-safe
        /// block to the code reading that field. The static constructor adds the second, name-based
        /// keys that point to the same readers.
        /// </summary>
        static Dictionary<string, DReadclItemEffectField> ReadField = new Dictionary<string, DReadclItemEffectField>() {
                    {Utils.GetHash(3567536618255688389, 8), 
                        (GBufferReader br, clItemEffect obj) =>
                        {
                            obj.ID = br.ReadInt64();
                        }
                    }, 
                    {Utils.GetHash(1682656075673432178, 4276729068579514985),
                        (GBufferReader br, clItemEffect obj) =>
                        {
                            int hashid = 0;
                            int tmp_objSize = 0;
                            // Inside a version-safe block the list payload uses the same count,
                            // -1, -2 and hash encoding as the compact format.
                            tmp_objSize = br.ReadInt32();
                            if (tmp_objSize == -1)
                                obj.AbItems = null;
                            else
                            {
                                obj.AbItems = new List<clAbilityItem>();
                                for (int i = 0; i < tmp_objSize; i++)
                                {
                                    hashid = br.ReadInt32();
                                    if (hashid == -1)
                                        obj.AbItems.Add(null);
                                    else if (hashid == -2)
                                    {
                                        long _staticObjID = br.ReadInt64();
                                        if (_staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticObjID))
                                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[_staticObjID]);
                                        else
                                            obj.AbItems.Add(null);
                                    }
                                    else
                                    {
                                        if (br.ContainReadObject(hashid))
                                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashid));
                                        else
                                        {
                                            clAbilityItem __item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                            if (__item != null)
                                            {
                                                br.AddToReadObject(hashid, __item);
                                                // Unlike DeserializeBin, nested elements here are
                                                // read in their version-safe layout, matching what
                                                // SerializeBinVersionSafe wrote for them.
                                                __item.DeserializeBinVersionSafe(br);
                                            }
                                            obj.AbItems.Add(__item);
                                        }
                                    }
                                }
                            }
                        }
                    }, 
                    {Utils.GetHash(7470665918486480387, 1405742100731796767), 
                        (GBufferReader br, clItemEffect obj) =>
                        {
                            int hashid = 0;
                            // Same reference rules as the compact reader: -1 gives null, -2 gives
                            // a static lookup, and any other value is a hash.
                            hashid = br.ReadInt32();
                            if (hashid == -1)
                                obj.Item = null;
                            else if (hashid == -2)
                            {
                                long _staticObjID = br.ReadInt64();
                                if (_staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticObjID))
                                    obj.Item = (clItemType)ClassCreator.StaticObjects[_staticObjID];
                                else
                                    obj.Item = null;
                            }
                            else
                            {
                                if (br.ContainReadObject(hashid))
                                    obj.Item = (clItemType)br.GetReadObject(hashid);
                                else
                                {
                                    obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
                                    if (obj.Item != null)
                                    {
                                        br.AddToReadObject(hashid, obj.Item);
                                        // Registration comes before reading so that
                                        // back-references within the nested body resolve to this
                                        // Item.
                                        obj.Item.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    }, 
                    {Utils.GetHash(8263299709964192061, 1), 
                        (GBufferReader br, clItemEffect obj) =>
                        {

                            // Reads the int written by the Duration block.
                            obj.Duration = br.ReadInt32();
                        }
                    }
                };

        /// <summary>
        /// Runs after the static field initializer has filled ReadField. It adds four alias keys
        /// built from field name and type text, each pointing to the existing reader for that
        /// field.
        /// </summary>
        static clItemEffect()
        {
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)];
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)];
            ReadField[Utils.GetHash("Item", "clItemType")] = ReadField[Utils.GetHash(7470665918486480387, 1405742100731796767)];
            ReadField[Utils.GetHash("Duration", "int")] = ReadField[Utils.GetHash(8263299709964192061, 1)];
        }

        /// <summary>
        /// Reads the field count and then that many blocks. Any exception is logged through
        /// Error.AddError and turns the result into false. Fields assigned before the failure keep
        /// their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool errors_retuurn = true;
            try
            {
                // The count comes from the stream rather than being fixed at four, so data with
                // fewer or extra fields is still read block by block.
                int tmp_fieldscount = br.ReadInt32(); //filedscount
                for (int i = 0; i < tmp_fieldscount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                errors_retuurn = false;
                Error.AddError(e.Message, "");
            }

            return errors_retuurn;
        }
        /// <summary>
        /// Tries the field-hash key first and the name-hash key second. If neither is known, it
        /// seeks to the stored end position so the next block is read from the right place.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fhash = br.ReadString();
            string fname = br.ReadString();
            int fend = br.ReadInt32();
            if (ReadField.ContainsKey(fhash))
                ReadField[fhash](br, this);
            else
            {
                // This log entry is written even when the fallback lookup below succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID clItemEffect." + fname + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fname))
                    ReadField[fname](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clItemEffect." + fname + " not found. Goto next field.", "");
                    // Skipping to fend is what lets an unknown field be ignored without breaking
                    // the fields after it.
                    br.Position = fend;
                }
            }
        }

        /// <summary>
        /// Decompresses the file's bytes and then takes the same path as
        /// DeserializeBinVersionSafe(byte[]), which skips the class name. A missing file is
        /// ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Same as above without decompression. The boolean result of the inner read is discarded.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Skips the leading class-name string before reading the field count.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Decompresses, skips the class name, then reads the tagged fields.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] buf = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(buf, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Static entry point for version-safe bytes that start with the class name.
        /// </summary>
        public static clItemEffect DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the new object even when the inner read reported false, so callers cannot tell a
        /// partial read from a complete one.
        /// </summary>
        public static clItemEffect DeserializeObjectVersionSafe(GBufferReader br)
        {
            clItemEffect retObj = new clItemEffect();
            retObj.DeserializeBinVersionSafe(br);
            return retObj;
        }

        /// <summary>
        /// Adds to pc the number of progress steps that Save will report. It follows the same
        /// branches as Save(FileStringSaver) and counts each shared object once through pc.ObjSet.
        /// Save calls it first when a ProgressCalc is supplied.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // One step for the object's opening item. The increment at the end counts its end
            // item.
            pc.MaxValue++;
            //ID
            if (this.ID != 0) pc.IncMax(1);

            // The two increments stand for the list's opening item and its Count item, matching
            // what Save writes before the elements.
            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Null elements and static elements are each written by Save as a single
                    // property item, hence one step.
                    if (AbItems[i] == null) 
                        pc.IncMax(1);
                    else if (AbItems[i].clAbilityItem_ObjectID != 0) 
                        pc.IncMax(1);
                    else
                    {
                        // The first occurrence of a hash code counts the element's full size
                        // recursively. Later occurrences count one step, matching Save's hash-only
                        // reference item.
                        if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);

                    }
                }
                // Counts the list's end item.
                pc.IncMax(1);
            }

            //Item
            if (Item != null)
            {
                // A static Item or a repeated reference costs one step. Otherwise the nested
                // object's own count is added once.
                if (Item.clItemType_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Item.GetHashCode())) {
                    pc.ObjSet.Add(Item.GetHashCode());
                    Item.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            //Duration
            if (Duration != 0) pc.IncMax(1);
            pc.MaxValue++;
        }

        /// <summary>
        /// Serializes everything into memory through FileStringSaver and then writes the file in
        /// one call. The progress total is computed first so the saver can report against it.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            byte[] save = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root is written with the class name as its tag, this class's identifier
                // string and its hash code formatted as an unsigned number, which is the form used
                // for hash references elsewhere in the stream.
                this.Save(fs, "clItemEffect", "6FAD22C69A01047B", ((uint)GetHashCode()).ToString());
                save = fs.ToArray();
            }
            File.WriteAllBytes(fileName, save);
        }
        /// <summary>
        /// Like Save, but hands the file name to FileStringSaver instead of collecting the bytes
        /// here first.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clItemEffect", "6FAD22C69A01047B", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' item opening the object, 'P' items for non-default fields, nested 'O'
        /// blocks for inline objects, and an 'E' item carrying objID. The loader uses each case
        /// string below as a FieldID and ends this object's loop on the 'E'.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // List elements are saved with an empty objID, so their opening item carries no class
            // or field identifiers.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID= "6FAD22C69A01047B", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // A zero ID is omitted, and Load then leaves ID at whatever value the target already
            // has.
            if (this.ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
            if (AbItems != null)
            {
                // The list header is followed by a Count item. Load reads Count to size the list
                // before reading the elements.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });

                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static elements are written as their id only and are looked up in
                            // ClassCreator.StaticObjects on load.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first time a hash code appears, the full object is written.
                            // Later slots holding the same object write only the hash, which Load
                            // resolves through its Objects table.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null elements still get an entry to keep positions. Load turns this 'P'
                        // item with no StaticID or Hash into a null slot.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                }

                // The end item carries the list's FieldID, which is the tag Load scans for when it
                // has to skip forward.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID= "1759FEC925AAF072" });
            }
            if (this.Item != null)
            {
                // A static Item is written as a single property item with its id. Load resolves it
                // through ClassCreator.StaticObjects.
                if (this.Item.clItemType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Item", ClassID= "138232FE1FEE1D1F", FieldType = "Class", FieldID = "67AD231253010603" , StaticID = this.Item.clItemType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.Item.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Item.GetHashCode());
                        // An inline Item is saved with the field's FieldID, so its opening item
                        // sends Load into the case for Item.
                        this.Item.Save(fs, "Item", "67AD231253010603", ((uint)this.Item.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Item", Hash = ((uint)this.Item.GetHashCode()).ToString(), ClassID= "138232FE1FEE1D1F", FieldType = "Class", FieldID = "67AD231253010603" });
                    }
                }
            }
            // Like ID, a zero Duration is omitted.
            if (this.Duration != 0)
                fs.Write(new FSItem('P') { Name = "Duration", FieldType = "Int", FieldID = "72AD234E2D01093D", Value = this.Duration.ToString() });
            // Closes this object. In the Load loop of whoever is reading this object, this item
            // ends the loop.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Reads the whole file into memory and parses it. A missing file is ignored.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] buf = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Lets FileStringLoader read from the file path itself. A missing file is ignored.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until an 'E' item, which ends this object, or until the end of the input.
        /// When this object is nested, the caller has already consumed its opening item. Items
        /// whose FieldID matches no case are ignored.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') //выход по концу тегов
                {
                    return;
                }
                else
                {
                    switch (item.FieldID)
                    {
                        case "31826FA7165422C5":
                            {
                                FSItem fs = item;
                                // If the FieldType is not the one written by Save, the value is
                                // not used, and items are read forward until this field's end item
                                // or the end of the input.
                                if (fs.FieldType == "Long")
                                {
                                    if (!(fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5"))
                                        this.ID = fs.AsLong();
                                }
                                else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "31826FA7165422C5"))
                                {
                                    do
                                    {
                                        fs = sr.Read();
                                    }
                                    while (!((fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5") || sr.EndFile));
                                }
                            }
                            break;
                        case "1759FEC925AAF072":
                            {
                                FSItem fs = item;
                                // The list is rebuilt only when the header matches what Save
                                // writes for AbItems. Otherwise the code falls through to the skip
                                // loop below.
                                if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "3B59FE6DC544EA69")
                                {
                                    fs = sr.Read();
                                    int v1 = 0;
                                    // An unparsable Count leaves v1 at 0, which gives an empty
                                    // list.
                                    int.TryParse(fs.Value, out v1);
                                    // The list is filled with v1 null slots up front so each
                                    // element can be assigned by index and missing entries stay
                                    // null.
                                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[v1]);

                                    for (int i = 0; i < v1; i++)
                                    {
                                        fs = sr.Read();
                                        // An early end tag stops the loop. The remaining slots
                                        // stay null.
                                        if (fs.Mode == 'E' && fs.FieldID == "1759FEC925AAF072") break;

                                        long StaticID = 0;
                                        uint Hash = 0;
                                        clAbilityItem NewItem = null;

                                        // Order of precedence: a registered static id, then a hash
                                        // already in the loader's Objects table, then an inline
                                        // object. A 'P' item that matches neither of the first two
                                        // leaves the slot null.
                                        if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
                                            long.TryParse(fs.StaticID, out StaticID);

                                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                            NewItem = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
                                                uint.TryParse(fs.Hash, out Hash);

                                            if (Hash != 0 && sr.Exists(Hash))
                                                NewItem = (clAbilityItem)sr.Objects[Hash];
                                            else
                                            {
                                                // Only an opening item starts an inline element.
                                                // Load on the new element then consumes through that
                                                // element's end item.
                                                if (fs.Mode != 'P')
                                                {
                                                    NewItem = new clAbilityItem();
                                                    // The new element is registered before its body is
                                                    // loaded, so references to the same hash inside it
                                                    // resolve to this instance.
                                                    if (Hash != 0)
                                                        sr.Objects[Hash] = NewItem;
                                                    NewItem.Load(sr);
                                                }
                                            }
                                        }
                                        this.AbItems[i] = NewItem;
                                    }
                                }
                                // After the elements, reads forward until the list's own end item
                                // so the outer loop does not treat leftover items as fields. For
                                // example, with Count 2 and both elements read, fs is still the
                                // second element's item, so this loop runs until it reaches the
                                // 'E' for AbItems.
                                if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "1759FEC925AAF072"))
                                {
                                    do
                                    {
                                        fs = sr.Read();
                                    }
                                    while (!((fs.Mode == 'E' && fs.FieldID == "1759FEC925AAF072") || sr.EndFile));
                                }
                            }
                            break;
                        case "67AD231253010603":
                            {
                                FSItem fs = item;
                                // Handles both the property form (static id or hash) and an inline
                                // opening item, provided the ClassID matches.
                                if (fs.FieldType == "Class" && fs.ClassID == "138232FE1FEE1D1F")
                                {
                                    if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "67AD231253010603"))
                                    {
                                        long StaticID = 0;
                                        uint Hash = 0;
                                        clItemType NewItem = null;

                                        if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
                                            long.TryParse(fs.StaticID, out StaticID);

                                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                            NewItem = (clItemType)ClassCreator.StaticObjects[StaticID];
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
                                                uint.TryParse(fs.Hash, out Hash);

                                            if (Hash != 0 && sr.Exists(Hash))
                                                NewItem = (clItemType)sr.Objects[Hash];
                                            else
                                            {
                                                // As with list elements, only an opening item leads
                                                // to a nested Load. A 'P' with an unknown hash or
                                                // static id leaves Item null.
                                                if (fs.Mode != 'P')
                                                {
                                                    NewItem = new clItemType();
                                                    if (Hash != 0)
                                                        sr.Objects[Hash] = NewItem;
                                                    NewItem.Load(sr);
                                                }
                                            }
                                        }
                                        this.Item = NewItem;
                                    }
                                }
                                else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "67AD231253010603"))
                                {
                                    do
                                    {
                                        fs = sr.Read();
                                    }
                                    while (!((fs.Mode == 'E' && fs.FieldID == "67AD231253010603") || sr.EndFile));
                                }
                            }
                            break;
                        case "72AD234E2D01093D":
                            {
                                FSItem fs = item;
                                // Mirrors the ID case: a matching FieldType assigns the value,
                                // anything else is skipped up to this field's end item.
                                if (fs.FieldType == "Int")
                                {
                                    if (!(fs.Mode == 'E' && fs.FieldID == "72AD234E2D01093D"))
                                        this.Duration = fs.AsInt();
                                }
                                else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "72AD234E2D01093D"))
                                {
                                    do
                                    {
                                        fs = sr.Read();
                                    }
                                    while (!((fs.Mode == 'E' && fs.FieldID == "72AD234E2D01093D") || sr.EndFile));
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses a mod text and applies the child tagged with the class name, but only when that
        /// child has fields. The finally block frees the parsed tree even if applying the mod
        /// throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clItemEffect");
                    try
                    {
                        if (ri != null)
                        {
                            if (ri.Fields != null && ri.Fields.Count > 0)
                            {
                                this.LoadMod(ri);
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
        /// Overlays only the keys present in sr. Fields without a key keep their current values, so
        /// one mod can change a single field.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            int Hash32 = 0;
            long StatID = 0;

            ReadItem ri = null;
            ReadItem sro = null;

            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }

            //System.Collections.Generic.List<clAbilityItem> AbItems
            sro = sr.ReadObject("AbItems");
            if (sro != null)
            {
                // Each child of the AbItems subtree is matched to an existing element by static
                // id, and a match is updated in place. Children without a nonzero StaticObjectID
                // are ignored.
                foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> field in sro.Fields)
                {
                    StatID = 0;
                    if (field.Value.Exists("StaticObjectID")) StatID = field.Value.ReadInt64("StaticObjectID");
                    if (StatID != 0)
                    {
                        clAbilityItem nfItem = null;
                        foreach (clAbilityItem item in this.AbItems)
                        {
                            if (item != null && item.Static_ObjectID == StatID)
                            {
                                nfItem = item;
                                break;
                            }
                        }
                        if (nfItem != null)
                        {
                            nfItem.LoadMod(field.Value);
                        }
                        else
                        {
                            // When no element matches, a new element is built from the mod data
                            // and appended.
                            if (sr.Exists("AbItems"))
                            {
                                nfItem = new clAbilityItem();
                                nfItem.LoadMod(field.Value);
                                this.AbItems.Add(nfItem);

                                if (field.Value.Exists("StaticObjectID"))
                                {
                                    // The id is also stored on the new element, so later Save and
                                    // Serialize calls write it as a static reference.
                                    nfItem.clAbilityItem_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                    // Registering the element in both static tables makes it
                                    // resolvable by later loads and mods.
                                    ClassCreator.StaticObjects[nfItem.clAbilityItem_ObjectID] = nfItem;
                                    ClassCreator.AllStaticObjects[nfItem.clAbilityItem_ObjectID] = nfItem;
                                }
                            }
                        }
                    }
                }

            }

            //clItemType Item
            if (sr.Exists("Item"))
            {
                ri = sr.ReadObject("Item");
                if (ri != null)
                {
                    // ValueID swaps the reference to an object from ClassCreator.AllStaticObjects,
                    // and an unknown id leaves Item unchanged. Without ValueID, the current Item
                    // object is modified in place by its own LoadMod.
                    if (ri.Exists("ValueID"))
                    {
                        long ValID = ri.ReadInt64("ValueID");
                        if (ValID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValID))
                            this.Item = (clItemType)ClassCreator.AllStaticObjects[ValID];
                    }
                    else
                    {
                        this.Item.LoadMod(ri);
                    }
                }
            }

            //System.Int32 Duration
            if (sr.Exists("Duration"))
            {
                // Duration is overwritten only when the mod provides it.
                this.Duration = sr.ReadInt32("Duration");
            }


        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but the tree is passed to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clItemEffect");
                    try
                    {
                        if (ri != null)
                        {
                            if (ri.Fields != null && ri.Fields.Count > 0)
                            {
                                this.InitMod(ri);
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
        /// A narrower pass than LoadMod. It updates matching AbItems elements through their InitMod
        /// and re-points Item through ValueID. It never appends elements, and it leaves ID,
        /// Duration and the Item object's own fields untouched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            int Hash32 = 0;
            long StatID = 0;

            ReadItem ri = null;
            ReadItem sro = null;

            //System.Collections.Generic.List<clAbilityItem> AbItems
            sro = sr.ReadObject("AbItems");
            if (sro != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> field in sro.Fields)
                {
                    StatID = 0;
                    if (field.Value.Exists("StaticObjectID")) StatID = field.Value.ReadInt64("StaticObjectID");
                    if (StatID != 0)
                    {
                        clAbilityItem nfItem = null;
                        foreach (clAbilityItem item in this.AbItems)
                        {
                            if (item != null && item.Static_ObjectID == StatID)
                            {
                                nfItem = item;
                                break;
                            }
                        }
                        // Unmatched static ids are simply skipped here, whereas LoadMod would
                        // append a new element for them.
                        if (nfItem != null)
                        {
                            nfItem.InitMod(field.Value);
                        }
                    }
                }

            }

            //clItemType Item
            if (sr.Exists("Item"))
            {
                ri = sr.ReadObject("Item");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        long ValID = ri.ReadInt64("ValueID");
                        if (ValID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValID))
                            this.Item = (clItemType)ClassCreator.AllStaticObjects[ValID];
                    }
                }
            }


        }

        /// <summary>
        /// An empty tag_name falls back to the class name, which is also what the static
        /// Deserialize looks for by default.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clItemEffect";
            using (GStringWriter gsw = new GStringWriter())
            {
                this.Serialize(gsw, tag_name);
                return gsw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID, ID, AbItems, Item and Duration, including zero values. Null list
        /// elements get no key at all, so Deserialize leaves those slots null after sizing the list
        /// from Count.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clItemEffect";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this value with the same constant and fills the fields only
            // when they match.
            sw.WriteField("ClassID", (long)0x6FAD22C69A01047B);
            sw.WriteField("ID", (System.Int64)(this.ID));
            if (this.AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", (int)(this.AbItems.Count));
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static elements are written as an ObjectID key, which Deserialize
                            // checks before looking for a hash.
                            sw.WriteField("AbItems[" + i + "].ObjectID", (System.Int64)(AbItems[i].clAbilityItem_ObjectID));
                        }
                        else
                        {
                            // The hash key is written on every occurrence, and the nested object
                            // body only the first time. Deserialize relies on the reader's object
                            // table to share the instance for repeats.
                            sw.WriteField("AbItems[" + i + "].Hash", (int)(AbItems[i].GetHashCode()));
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
            if (this.Item != null)
            {
                if (this.Item.clItemType_ObjectID != 0)
                {
                    // Item follows the same rules: an ObjectID for a static item, otherwise a hash
                    // plus the body on first occurrence.
                    sw.WriteField("Item.ObjectID", (System.Int64)(this.Item.clItemType_ObjectID));
                }
                else
                {
                    sw.WriteField("Item.Hash", (int)(this.Item.GetHashCode()));
                    if (!sw.ObjSet.Contains(this.Item.GetHashCode()))
                    {
                        this.Item.Serialize(sw, "Item");
                        sw.ObjSet.Add(this.Item.GetHashCode());
                    }
                }
            }
            // Always written, unlike in Save, so a round trip restores a zero Duration explicitly.
            sw.WriteField("Duration", (System.Int32)(this.Duration));
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, no child under tag_name, or an empty child. A
        /// child whose ClassID does not match still returns a new instance with default fields.
        /// </summary>
        public static clItemEffect Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clItemEffect";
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
                                clItemEffect rtrn = new clItemEffect();
                                long _ClsID = ri.ReadInt64("ClassID");
                                if (_ClsID == (long)0x6FAD22C69A01047B)
                                    rtrn.Deserialize(ri, isStatic);
                                return rtrn;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The parsed tree is freed on every path out of the try block, including a
                        // rethrown exception.
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets AbItems to an empty list and Item to null before reading, so keys missing from sr
        /// leave those defaults rather than old values. With isStatic, the object is added to
        /// AllStaticObjects under its static id unless that id is already taken.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.AbItems = new List<clAbilityItem>();
            this.Item = null;
            if (sr == null) return;
            int Hash32 = 0;
            long StatID = 0;

            if (sr.Exists("StaticObjectID") && isStatic)
            {
                this.clItemEffect_ObjectID = sr.ReadInt64("StaticObjectID");
                if (this.clItemEffect_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clItemEffect_ObjectID))
                    ClassCreator.AllStaticObjects[this.clItemEffect_ObjectID] = this;
            }

            this.ID = sr.ReadInt64("ID");

            ReadItem ri = sr.ReadObject("AbItems");
            if (ri != null)
            {
                int cnt = ri.ReadInt32("Count");
                // Presized with cnt null slots. An element with no key under its index stays null,
                // which is how Serialize represents null elements.
                this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                for (int i = 0; i < cnt; i++)
                {
                    // A static ObjectID takes precedence. An id that is zero or unregistered
                    // leaves the slot null.
                    if (ri.Exists("AbItems[" + i + "].ObjectID"))
                    {
                        StatID = ri.ReadInt64("AbItems[" + i + "].ObjectID");
                        if (StatID != 0 && ClassCreator.StaticObjects.ContainsKey(StatID))
                            this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[StatID];
                    }
                    else if (ri.Exists("AbItems[" + i + "]") || ri.Exists("AbItems[" + i + "].Hash"))
                    {
                        Hash32 = ri.ReadInt32("AbItems[" + i + "].Hash");
                        // A hash already in the shared StringReader table gives the same instance.
                        // Otherwise a new element is read from its own subtree and registered
                        // under the hash only after it has been read.
                        if (Hash32 != 0 && ri.StringReader.Exists(Hash32))
                        {
                            this.AbItems[i] = (clAbilityItem)ri.StringReader.Objects[Hash32];
                        }
                        else
                        {
                            this.AbItems[i] = new clAbilityItem();
                            ReadItem ri2 = ri.ReadObject("AbItems[" + i + "]");
                            this.AbItems[i].Deserialize(ri2, isStatic);
                            if (Hash32 != 0)
                                ri.StringReader.Objects[Hash32] = this.AbItems[i];
                        }
                    }
                }
            }
            // Item uses the same ObjectID-then-hash order as list elements. When neither key
            // exists, Item stays null from the reset above.
            if (sr.Exists("Item.ObjectID"))
            {
                StatID = sr.ReadInt64("Item.ObjectID");
                if (StatID != 0 && ClassCreator.StaticObjects.ContainsKey(StatID))
                    this.Item = (clItemType)ClassCreator.StaticObjects[StatID];
            }
            else if (sr.Exists("Item") || sr.Exists("Item.Hash"))
            {

                Hash32 = sr.ReadInt32("Item.Hash");
                if (Hash32 != 0 && sr.StringReader.Exists(Hash32))
                {
                    this.Item = (clItemType)sr.StringReader.Objects[Hash32];
                }
                else
                {
                    this.Item = new clItemType();
                    ReadItem ri2 = sr.ReadObject("Item");
                    this.Item.Deserialize(ri2, isStatic);
                    if (Hash32 != 0)
                        sr.StringReader.Objects[Hash32] = this.Item;
                }
            }
            // Read last, matching the order used by Serialize.
            this.Duration = sr.ReadInt32("Duration");
        }
    }
}
