/*
 * Holds one resource entry: the item type it yields, how much is deposited, a derived richness and
 * a cap. It also moves that state through several formats. The binary form and the version-safe
 * binary form go through GBufferWriter and GBufferReader. The line-based form goes through
 * FileStringSaver and FileStringLoader, and the tagged text form through GStringWriter and
 * GStringReader. Mod text patches or replaces fields on an existing instance. Every writer writes
 * a shared Item or ability item once and refers to it afterwards by a static ID or a hash, and the
 * matching reader resolves those references through a registry or a table of objects already read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;

namespace LogicEngine
{
    /// <summary>
    /// The static constructor fills ReadField before any instance exists, so the version-safe
    /// reader can dispatch on field keys. The parameterless constructor fires OnObjectCreated. The
    /// copy constructor does not fire it.
    /// </summary>
    public class clResource : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Optional hook called from the parameterless constructor with the new instance. It is
        /// also called for instances that DeserializeObject and DeserializeObjectVersionSafe
        /// create, and at that point their fields are not loaded yet.
        /// </summary>
        static public Action<clResource> OnObjectCreated = null;
        [DisplayName("ObjectID"), Category("Editor"), Description("")]
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Static object identifier of this resource. Deserialize sets it only when isStatic is
        /// true and the source has a StaticObjectID. A non-zero value that is not yet known is
        /// registered in ClassCreator.AllStaticObjects.
        /// </summary>
        public long clResource_ObjectID;
        /// <summary>
        /// Reports clResource_ObjectID through the base contract, so code that only knows
        /// BaseObject can tell a registered static instance from an ordinary one.
        /// </summary>
        [DisplayName("ObjectID"), Category("Base"), Description("")]
        public override long Static_ObjectID
        {
            get
            {
                return clResource_ObjectID;
            }
        }

        /// <summary>
        /// Item type this resource yields. GetMaxDeposit reads its Rarity and Clear calls its
        /// Clear, so both need a non-null Item. Every serializer writes it either as a static-ID
        /// reference or as an embedded body.
        /// </summary>
        [ParenthesizePropertyName(true),
        Category("Resource"), Description("")]
        public clItemType Item = null;
        /// <summary>
        /// Current amount left. ChangeDeposit caps it at MaxDeposit, but there is no lower bound,
        /// so a large negative change can drive it below zero.
        /// </summary>
        [ParenthesizePropertyName(true),
        Category("Resource"), Description("")]
        public int Deposit = 0;
        /// <summary>
        /// Derived from Deposit by ChangeDeposit, but every format stores and loads it as its own
        /// field. A value loaded from a file is therefore not recomputed and need not equal Deposit
        /// divided by the divider.
        /// </summary>
        [ParenthesizePropertyName(true),
        Category("Resource"), Description("")]
        public int Richness = 0;
        /// <summary>
        /// Upper bound that ChangeDeposit applies. GetMaxDeposit only computes a candidate value
        /// and never assigns it here, so the caller must store that value itself.
        /// </summary>
        [ParenthesizePropertyName(true),
        Category("Resource"), Description("")]
        public int MaxDeposit = 0;

        /// <summary>
        /// Shows the item's text, or a marker when Item is null, so a debugger or list view never
        /// throws on an empty resource.
        /// </summary>
        public override string ToString()
        {
            return "Resource: " + ((Item != null) ? Item.ToString() : "*Item null*");
        }

        /// <summary>
        /// Adds Value, which may be negative, caps the result at MaxDeposit, then recomputes
        /// Richness. For example, with MaxDeposit 1000, Deposit 950 and Value 100, the sum 1050 is
        /// capped to 1000.
        /// </summary>
        public void ChangeDeposit(int Value)
        {
            Deposit += Value;
            if (Deposit > MaxDeposit) { Deposit = MaxDeposit; };
            // Integer division truncates. With a divider of 50, a Deposit of 1000 gives Richness
            // 20, and a Deposit of 49 gives 0.
            Richness = Deposit / SM.Map.Settings.ResRichnessDivider;
        }

        /// <summary>
        /// Starts from the map's ResMaxDeposit and scales it by the item's rarity. With a base of
        /// 100, a Common item gives 200, a Basic item gives 500 and any other rarity keeps 100.
        /// </summary>
        public int GetMaxDeposit()
        {
            int result = SM.Map.Settings.ResMaxDeposit;
            // The two rarity checks are separate ifs, so the result depends on Rarity matching at
            // most one of them. Item must not be null here.
            if (Item.Rarity == Dictionary.Rarity_Obj.Common)
            {
                result = result * 2;
            };
            if (Item.Rarity == Dictionary.Rarity_Obj.Basic)
            {
                result = result * 5;
            };
            return result;
        }

        /// <summary>
        /// Notifies the hook right away, so subscribers see a blank instance with ID 0 and no Item.
        /// </summary>
        public clResource()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Ignores the goInDeep argument and always passes false to the base listing.
        /// GetAbilityFieldList, by contrast, forwards the caller's value.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clResource()
        {
        }

        /// <summary>
        /// Shallow copy into an existing instance that keeps the source's ID. Both objects end up
        /// pointing at the same AbItems list and the same Item, so adding to the list through one
        /// is seen through the other. A null source leaves this instance unchanged.
        /// </summary>
        public void CopyFrom(clResource obj)
        {
            if (obj == null) return;

            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Item = obj.Item;
            this.Deposit = obj.Deposit;
            this.Richness = obj.Richness;
            this.MaxDeposit = obj.MaxDeposit;

        }

        /// <summary>
        /// Deep-ish copy used by Clone. The new object gets a fresh ID and its own AbItems list.
        /// Entries registered in ClassCreator.StaticObjects are shared by reference, and every
        /// other entry is copied with the clAbilityItem copy constructor. Null entries stay null,
        /// so positions match. This constructor does not fire OnObjectCreated.
        /// </summary>
        public clResource(clResource obj)
        {
            if (obj == null) return;

            // A new unique ID from Uin keeps the clone distinct from the source, for example in
            // hash-based deduplication during saving.
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Static ability items are registry singletons, so the clone keeps the
                        // very same instance instead of copying it.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else this.AbItems.Add(null);
                }
            }
            else this.AbItems = null;
            // Item is assigned by reference, so the clone and the source point at the same item
            // type object, and a null Item stays null.
            if (obj.Item != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
                {
                    this.Item = obj.Item;
                }
                else
                {
                    this.Item = obj.Item;
                }
            }
            else this.Item = null;
            this.Deposit = obj.Deposit;
            this.Richness = obj.Richness;
            this.MaxDeposit = obj.MaxDeposit;

        }

        /// <summary>
        /// Resets the resource to zero amounts, then lets the base clear its own state. It calls
        /// Item.Clear first, so Item must be non-null, and the shared item type object is cleared
        /// for every holder.
        /// </summary>
        public override void Clear()
        {
            this.Item.Clear();
            this.Deposit = 0;
            this.Richness = 0;
            this.MaxDeposit = 0;
            base.Clear();
        }

        /// <summary>
        /// Returns a copy through the copy constructor: new ID, its own AbItems list, shared static
        /// entries and a shared Item.
        /// </summary>
        public clResource Clone()
        {
            return new clResource(this);
        }

        /// <summary>
        /// Writes the plain binary form, including the leading class name, straight to a file and
        /// overwrites any existing file.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same bytes as SerializeToBinFile, passed through Utils.CompressData. They must be read
        /// back with DeserializeFromBinFileZip.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Uses a fresh writer for each call, so the table of saved objects starts empty and shared
        /// objects are embedded again in every call.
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
        /// Binary layout: the class name, then ID, then AbItems, then Item, then Deposit, Richness
        /// and MaxDeposit. DeserializeBin reads the same order without field keys, so adding,
        /// removing or reordering anything here breaks old data. Use the version-safe form when the
        /// layout may change.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Nested objects also start with their own class name. DeserializeBin reads that name
            // through ClassCreator.Create, and the top-level byte[] readers skip it.
            bw.Write("clResource");
            bw.Write(this.ID);
            //$ifdef AbItems
            if (this.AbItems != null)
            {
                // Count first. A null list is written as -1, so on reading, null and empty lists
                // stay distinct (-1 against 0).
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].Static_ObjectID != 0)
                        {
                            // Marker -2 means a static reference follows, and only the static ID
                            // is stored. The reader looks it up in ClassCreator.StaticObjects and
                            // puts null in the slot if it is not registered.
                            bw.Write((int)-2);
                            bw.Write(this.AbItems[i].Static_ObjectID); //$StaticID(AbItems)
                        }
                        else
                        {
                            // Non-static items are keyed by HashID. The body follows only the
                            // first time this writer sees that hash, so an item shared by several
                            // entries or objects is written once, and later occurrences are just
                            // the hash.
                            int hashID = this.AbItems[i].HashID;
                            bw.Write(hashID);
                            // The hash is registered before the body is written, so a reference
                            // cycle that leads back to this item writes only the hash instead of
                            // recursing forever.
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                this.AbItems[i].SerializeBin(bw);
                            }
                        }
                    }
                    else bw.Write((int)-1);
                }
            }
            else bw.Write(-1);
            //$endif
            //$ifdef Item
            if (this.Item != null)
            {
                // Item uses the same tags as each list entry: -1 for null, -2 with a static ID, or
                // a hash followed by the body the first time the hash is seen.
                if (this.Item.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(this.Item.Static_ObjectID); //$StaticID(Item)
                }
                else
                {
                    int hashID = this.Item.HashID;
                    bw.Write(hashID);
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        this.Item.SerializeBin(bw);
                    }
                }
            }
            else bw.Write(-1);
            //$endif
            bw.Write(this.Deposit);
            // Deposit, Richness and MaxDeposit are written in this fixed order, and DeserializeBin
            // reads them back in the same order.
            bw.Write(this.Richness);
            bw.Write(this.MaxDeposit);
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Version-safe variant. Every field carries keys and an end offset, so readers can skip
        /// fields they don't know.
        /// </summary>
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
        /// Each field is written as: a key built from two numbers, a key built from the name and
        /// type text, a placeholder for the field's end position, then the value. The end position
        /// is patched in afterwards. DeserializeFieldVersionSafe reads these three items back in
        /// the same order.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int savePos;
            int savePos2;
            bw.Write("clResource");
            // Number of field blocks that follow. DeserializeBinVersionSafe loops exactly this
            // many times, so it must be changed whenever a field block is added or removed.
            bw.Write(6); // FieldCount
            // First key for ID. The static constructor registers this same expression in
            // ReadField, so the writer and the reader must be changed together.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // Saves where the placeholder goes. The value written here is only temporary and is
            // overwritten once the field's end is known.
            savePos = bw.Position;
            bw.Write(savePos);
            //$ifdef ID
            bw.Write(this.ID);
            //$endif
            savePos2 = bw.Position;
            // Back-patch. If the placeholder is at 40 and the value ends at 52, the writer seeks
            // to 40, writes 52, and returns to 52 for the next field. A reader that doesn't know
            // the key jumps straight to 52.
            bw.Position = savePos;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            // The AbItems block keeps the same -1, -2 and hash tags as the plain form, but nested
            // bodies are written in version-safe form.
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            savePos = bw.Position;
            bw.Write(savePos);
            //$ifdef AbItems
            if (this.AbItems != null)
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write((int)-2);
                            bw.Write(this.AbItems[i].Static_ObjectID); //$StaticID(AbItems)
                        }
                        else
                        {
                            int hashID = this.AbItems[i].HashID;
                            bw.Write(hashID);
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                // Nested items use the version-safe form too, because readAbItems
                                // calls DeserializeBinVersionSafe on them.
                                this.AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                    else bw.Write((int)-1);
                }
            }
            else bw.Write(-1);
            //$endif
            savePos2 = bw.Position;
            bw.Position = savePos;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(8305267066136823170L, 1405742100731796767L));
            bw.Write(Utils.GetHash("Item", "clItemType"));
            savePos = bw.Position;
            bw.Write(savePos);
            //$ifdef Item
            if (this.Item != null)
            {
                if (this.Item.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(this.Item.Static_ObjectID); //$StaticID(Item)
                }
                else
                {
                    int hashID = this.Item.HashID;
                    bw.Write(hashID);
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        this.Item.SerializeBinVersionSafe(bw);
                    }
                }
            }
            else bw.Write(-1);
            //$endif
            savePos2 = bw.Position;
            bw.Position = savePos;
            bw.Write(savePos2);
            bw.Position = savePos2;
            // The three int fields follow the same four-part pattern: two keys, an end offset,
            // then the value.
            bw.Write(Utils.GetHash(4179969807539999667L, 1L));
            bw.Write(Utils.GetHash("Deposit", "int"));
            savePos = bw.Position;
            bw.Write(savePos);
            bw.Write(this.Deposit);
            savePos2 = bw.Position;
            bw.Position = savePos;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(5026646537583096314L, 1L));
            bw.Write(Utils.GetHash("Richness", "int"));
            savePos = bw.Position;
            bw.Write(savePos);
            bw.Write(this.Richness);
            savePos2 = bw.Position;
            bw.Position = savePos;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(5711383875250396429L, 1L));
            bw.Write(Utils.GetHash("MaxDeposit", "int"));
            savePos = bw.Position;
            bw.Write(savePos);
            bw.Write(this.MaxDeposit);
            savePos2 = bw.Position;
            bw.Position = savePos;
            bw.Write(savePos2);
            bw.Position = savePos2;
        }

        /// <summary>
        /// If the file is missing, nothing happens and the object keeps its current values. No
        /// error is reported.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            };
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            };
        }

        /// <summary>
        /// Skips the leading class name, then fills this instance. It does not check that the name
        /// is clResource.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // The name is read and dropped, which is what SerializeBin wrote first.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {

            // The data must have been produced with Utils.CompressData, as SerializeBinZip does.
            byte[] decomp = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decomp, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the field order written by SerializeBin. The caller must already have read the
        /// class name. A shared ability item or Item is resolved through the reader's table of
        /// objects already read.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hashID = 0;
            int countArr = 0;
            // ID is read first, matching the write order.
            this.ID = br.ReadInt64();
            //$ifdef AbItems
            //$StaticKey(AbItems,AbItems)
            countArr = br.ReadInt32();
            // -1 restores a null list. Any other count builds a new list and replaces the old one.
            if (countArr == -1)
                this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < countArr; i++)
                {
                    hashID = br.ReadInt32();
                    // A -1 entry stays as a null slot, so list positions match the source.
                    if (hashID == -1)
                        this.AbItems.Add(null);
                    else
                    {
                        // Static reference. An unknown or zero static ID gives a null entry
                        // instead of an error.
                        if (hashID == -2)
                        {
                            long StaticID = br.ReadInt64();
                            if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticID]);
                            else this.AbItems.Add(null); //$LinkNull
                        }
                        else
                        {
                            // The hash was already read earlier in this stream, so the same
                            // instance is reused and sharing is kept.
                            if (br.ContainReadObject(hashID))
                                this.AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
                            else
                            {
                                // The first occurrence carries the nested class name, so
                                // ClassCreator.Create builds the right subtype. If the result
                                // isn't a clAbilityItem, null is added, and its body is left in
                                // the stream.
                                clAbilityItem clAbilityItemValue = ClassCreator.Create(br.ReadString()) as clAbilityItem;

                                if (clAbilityItemValue != null)
                                {
                                    // Registered before its body is read, so a cycle that leads
                                    // back to this hash resolves to the partly loaded instance.
                                    br.AddToReadObject(hashID, clAbilityItemValue);
                                    clAbilityItemValue.DeserializeBin(br);
                                }
                                this.AbItems.Add(clAbilityItemValue);
                            }
                        }
                    }
                }
            }
            //$endif
            //$ifdef Item
            //$StaticKey(Item,Item)
            hashID = br.ReadInt32();
            // Item uses the same tags as list entries: -1 for null, -2 for a static reference, or
            // a hash that is reused if it was seen before.
            if (hashID == -1)
                this.Item = null;
            else if (hashID == -2)
            {
                long StaticID = br.ReadInt64();
                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) this.Item = (clItemType)ClassCreator.StaticObjects[StaticID];
                else this.Item = null; //$LinkNull
            }
            else if (br.ContainReadObject(hashID))
                this.Item = (clItemType)br.GetReadObject(hashID);
            else
            {
                // First occurrence of Item. The class name picks the type, and a type that isn't
                // clItemType leaves Item null.
                this.Item = ClassCreator.Create(br.ReadString()) as clItemType;

                if (Item != null)
                {
                    // Registered before reading, for the same cycle reason as list entries.
                    br.AddToReadObject(hashID, Item);
                    Item.DeserializeBin(br);
                }
            }
            //$endif
            this.Deposit = br.ReadInt32();
            // The int fields come last, in the order SerializeBin wrote them.
            this.Richness = br.ReadInt32();
            this.MaxDeposit = br.ReadInt32();
        }
        /// <summary>
        /// Builds a new instance from bytes that start with the class name. The name is skipped,
        /// not checked.
        /// </summary>
        public static clResource DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clResource DeserializeObject(GBufferReader br)
        {
            // Goes through the parameterless constructor, so OnObjectCreated sees the object
            // before its fields are loaded.
            clResource clResourceObj = new clResource();
            clResourceObj.DeserializeBin(br);
            return clResourceObj;
        }

        /// <summary>
        /// Returns false instead of throwing when a field block fails, after logging the message
        /// through Error.AddError. Fields read before the failure keep their new values, and fields
        /// missing from the stream keep their old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int countField = br.ReadInt32();
                for (int k = 0; k < countField; k++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                // When this catch runs, the stream position is left wherever the failure happened,
                // and no more fields are read.
                result = false;
                Error.AddError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Reads one field block and dispatches it by key through ReadField. The order of blocks in
        /// the stream doesn't matter.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The two keys are read in the order the writer put them: first the number-based key,
            // then the name-and-type key.
            string hashName = br.ReadString();
            string hashValue = br.ReadString();
            // End offset that the writer back-patched. It is used only when neither key is known.
            int afterFieldPos = br.ReadInt32();
            // Tries the first key first. A miss is logged, then the name-and-type key is tried, so
            // a field whose first key changed can still load by its name and type.
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clResource." + hashValue + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashValue))
                    ReadField[hashValue](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clResource." + hashValue + " not found. Goto next field.");
                    // Unknown field: jumps past its value so the next block starts at the right
                    // place, and the value is dropped.
                    br.Position = afterFieldPos;
                };
            };
        }

        /// <summary>
        /// Decompresses, then reads the version-safe form. A missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            };
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            };
        }

        /// <summary>
        /// Skips the leading class name, then runs the keyed field loop. The bool result is
        /// discarded here.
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
        /// Decompresses first, then reads like the uncompressed version-safe overload.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {

            byte[] decomp = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decomp, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Static entry point for the version-safe form. A failure leaves a partly filled object
        /// rather than throwing.
        /// </summary>
        public static clResource DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// The returned object may be partly loaded, because the success flag from
        /// DeserializeBinVersionSafe is not returned.
        /// </summary>
        public static clResource DeserializeObjectVersionSafe(GBufferReader br)
        {
            clResource clResourceObj = new clResource();
            clResourceObj.DeserializeBinVersionSafe(br);
            return clResourceObj;
        }
        /// <summary>
        /// Estimates the progress steps for Save and mirrors its walk. With ID set, AbItems and
        /// Item null, Deposit 5, Richness 0 and MaxDeposit 10, it adds five steps: start, ID,
        /// Deposit, MaxDeposit and end.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // One step for the object's opening line. The increment at the end counts the closing
            // line.
            pc.MaxValue++;
            if (this.ID != 0) pc.IncMax(1); //$ID
            // A present list adds opening, count and closing steps, plus one step per entry, or
            // the nested object's own steps the first time a hash is seen.
            if (this.AbItems != null)
            {
                pc.IncMax(1);   //Begin Array
                pc.IncMax(1);   //Count int
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        // Static entries and repeats count as one step each, because Save writes
                        // them as a single reference line.
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // Tracks seen objects with GetHashCode in pc.ObjSet, the same key Save
                            // uses in fs.ObjSet, so the counts agree.
                            if (!pc.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(this.AbItems[i].GetHashCode());
                                this.AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }
                pc.IncMax(1);   //End Array
            }
            if (this.Item != null)
            {
                if (this.Item.clItemType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(this.Item.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Item.GetHashCode());
                        this.Item.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            // Zero scalars are not counted, because Save skips them.
            if (this.Deposit != 0) pc.IncMax(1);
            if (this.Richness != 0) pc.IncMax(1);
            if (this.MaxDeposit != 0) pc.IncMax(1);
            pc.MaxValue++;
        }

        /// <summary>
        /// Fills the optional progress maximum first. It then builds the whole text in memory and
        /// writes it to the file in one call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) { CalcMaxSize(prg); };
            byte[] buf = null;
            // The saver is disposed before the file write, so buf is taken from fs.ToArray first.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clResource", "46423C64B5FDEF24", ((uint)GetHashCode()).ToString());
                buf = fs.ToArray();
            };
            File.WriteAllBytes(fileName, buf);
        }

        /// <summary>
        /// Unlike Save, the saver is given the file name and writes to it itself. The progress
        /// sizing is the same.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) { CalcMaxSize(prg); };
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clResource", "46423C64B5FDEF24", ((uint)GetHashCode()).ToString());
            };
        }

        /// <summary>
        /// Writes an opening 'O' line, 'P' property lines, nested blocks, and a closing 'E' line.
        /// Load reads them by FieldID. With an empty objID, as for list elements, the opening line
        /// has no class or field IDs.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "46423C64B5FDEF24", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // ID, Deposit, Richness and MaxDeposit are written only when non-zero. On Load an
            // absent line leaves the field unchanged, so a zero saved over a non-zero value in
            // memory is not restored.
            if (this.ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
            }
            //$ifdef AbItems
            if (this.AbItems != null)
            {
                // A list opens its own block, which holds a Count line, one line or block per
                // entry, and an 'E' line with the same FieldID.
                fs.Write(new FSItem('O')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3B59FE6DC544EA69",
                    Hash = ((uint)this.AbItems.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        // A registered ability item is written as one line with its StaticID. Load
                        // looks it up in ClassCreator.StaticObjects.
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString() }); // $StaticID(AbItems)
                        }
                        else
                        {
                            // The first occurrence saves the full nested block. Later occurrences
                            // write only a Hash line, which Load resolves through sr.Objects.
                            if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.AbItems[i].GetHashCode());
                                this.AbItems[i].Save(fs, "AbItems[" + i.ToString() + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", Hash = ((uint)this.AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", Value = "null" });
                }
                // Closes the list. Load stops reading entries early if it meets this line before
                // Count entries.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            //$endif
            //$ifdef Item
            if (this.Item != null)
            {
                // A static Item is one 'P' line with its static ID. A non-static one is a nested
                // block the first time it is seen and a Hash line after that.
                if (this.Item.clItemType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Item", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "73423C64B9D60582", StaticID = this.Item.clItemType_ObjectID.ToString() }); // $StaticID(Item)
                }
                else
                {
                    // The set lives on the saver, so it deduplicates across the whole save, not
                    // just within this object.
                    if (!fs.ObjSet.Contains(this.Item.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Item.GetHashCode());
                        this.Item.Save(fs, "Item", "73423C64B9D60582", ((uint)this.Item.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Item", Hash = ((uint)this.Item.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "73423C64B9D60582" });
                }
            }
            //$endif
            if (this.Deposit != 0)
            {
                // Int fields are written as decimal text with their FieldID, and Load reads them
                // back with AsInt.
                fs.Write(new FSItem('P') { Name = "Deposit", FieldType = "Int", FieldID = "3A023C64BE4793B3", Value = this.Deposit.ToString() });
            }
            if (this.Richness != 0)
            {
                fs.Write(new FSItem('P') { Name = "Richness", FieldType = "Int", FieldID = "45C23C64C41671FA", Value = this.Richness.ToString() });
            }
            if (this.MaxDeposit != 0)
            {
                fs.Write(new FSItem('P') { Name = "MaxDeposit", FieldType = "Int", FieldID = "4F42E95FD4319D0D", Value = this.MaxDeposit.ToString() });
            }
            // The closing line for this object. Load returns when it sees any 'E' line at its own
            // level.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory, then loads it. A missing file is ignored.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] buf = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                {
                    Load(fs);
                };
            }
        }

        /// <summary>
        /// Lets the loader open the named file itself. A missing file is ignored.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                };
            }
        }

        /// <summary>
        /// Consumes lines until this object's closing 'E' line or the end of the file. The first
        /// 'E' it reads directly ends the loop, so a nested block must be consumed by its own Load
        /// or skip loop.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem line = sr.Read();
                if (line.Mode == 'E') return;
                // Dispatches on FieldID, not Name. Renaming a property in Save keeps files
                // loadable as long as the FieldID stays the same.
                switch (line.FieldID)
                {
                    // ID is applied only when FieldType is "Long". Any other type skips ahead to
                    // the matching 'E' line.
                    case "31826FA7165422C5":
                        //$ID
                        if (line.FieldType == "Long")
                        {
                            if (!(line.Mode == 'E' && line.FieldID == "31826FA7165422C5"))
                            {
                                this.ID = line.AsLong();
                            }
                            else continue;
                        }
                        else
                        {
                            // Skip loop: reads and drops lines until an 'E' line with this FieldID
                            // or the end of the file. It is needed when a field's type changed, so
                            // its content isn't mistaken for other fields.
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "31826FA7165422C5"))
                                do
                                {
                                    line = sr.Read();
                                }
                                while ((line.Mode != 'E' || line.FieldID != "31826FA7165422C5") && !sr.EndFile);
                        }
                        break;
                    // AbItems is read only if the list, class and element class IDs all match what
                    // Save writes. Otherwise the block is skipped.
                    case "1759FEC925AAF072":
                        //$AbItems
                        if (line.ListType == "List" && line.FieldType == "Class" && line.ClassID == "3B59FE6DC544EA69")
                        {
                            // The line right after the list opener is Count. Save always writes it
                            // there.
                            line = sr.Read();
                            // If Count doesn't parse, count stays 0 and the list ends up empty.
                            int.TryParse(line.Value, out int count);
                            // Preallocates count null slots, so unresolved or null entries stay in
                            // their positions.
                            this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                            for (int i = 0; i < count; i++)
                            {
                                line = sr.Read();
                                // A short list stops at its closing line, and the slots after that
                                // stay null.
                                if (line.Mode == 'E' && line.FieldID == "1759FEC925AAF072") break;
                                long StaticID = 0;
                                uint hashID = 0;
                                clAbilityItem clAbilityItemValue = null;
                                // A static reference takes priority. A zero or empty StaticID
                                // falls through to the hash handling.
                                if (!string.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") //$StaticKeyRead(AbItems)
                                    long.TryParse(line.StaticID, out StaticID);
                                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                    clAbilityItemValue = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
                                else
                                {
                                    // Hashes are stored as unsigned text. An empty hash, a "0"
                                    // hash or one that won't parse leaves hashID at 0.
                                    if (!string.IsNullOrEmpty(line.Hash) && line.Hash != "0") uint.TryParse(line.Hash, out hashID);
                                    // The hash was already loaded, so the same instance is reused,
                                    // which keeps items shared between entries or objects.
                                    if (hashID != 0 && sr.Exists(hashID))
                                        clAbilityItemValue = (clAbilityItem)sr.Objects[hashID];
                                    else
                                    {
                                        // A 'P' line here is a null entry or an unresolved
                                        // reference, so the slot stays null. Only an opening 'O'
                                        // line starts a nested block to load.
                                        if (line.Mode != 'P') // not empty 
                                        {
                                            clAbilityItemValue = new clAbilityItem();
                                            // Registered before Load, so a reference back to this
                                            // hash inside the nested block resolves to this
                                            // instance.
                                            if (hashID != 0) sr.Objects[hashID] = clAbilityItemValue;
                                            clAbilityItemValue.Load(sr);
                                        }
                                    }
                                }
                                // Each slot is set by index, so the list keeps its order even when
                                // some entries are null.
                                this.AbItems[i] = clAbilityItemValue;
                            }
                        }
                        // After the entries, reads until the list's 'E' line if it hasn't been
                        // consumed yet, so the next field starts clean.
                        if (!(line.Mode == 'E' && line.FieldID == "1759FEC925AAF072"))
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "1759FEC925AAF072"))
                                do
                                {
                                    line = sr.Read();
                                }
                                while ((line.Mode != 'E' || line.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                        break;
                    // The Item field accepts the same three forms as list entries: a static ID, a
                    // hash of an object already loaded, or a nested block.
                    case "73423C64B9D60582":
                        //$Item
                        if (line.FieldType == "Class" && line.ClassID == "138232FE1FEE1D1F")
                        {
                            if (!(line.Mode == 'E' && line.FieldID == "73423C64B9D60582"))
                            {
                                long StaticID = 0;
                                uint hashID = 0;
                                clItemType clItemTypeValue = null;
                                if (!string.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") //$StaticKeyRead(Item)
                                    long.TryParse(line.StaticID, out StaticID);
                                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                    clItemTypeValue = (clItemType)ClassCreator.StaticObjects[StaticID];
                                else
                                {
                                    // A 'P' line with an unknown hash leaves Item null. Only an
                                    // 'O' line triggers a nested load.
                                    if (!string.IsNullOrEmpty(line.Hash) && line.Hash != "0") uint.TryParse(line.Hash, out hashID);
                                    if (hashID != 0 && sr.Exists(hashID))
                                        clItemTypeValue = (clItemType)sr.Objects[hashID];
                                    else
                                    {
                                        if (line.Mode != 'P') // not empty 
                                        {
                                            clItemTypeValue = new clItemType();
                                            // The hash is recorded before the nested Load, as for
                                            // list entries.
                                            if (hashID != 0) sr.Objects[hashID] = clItemTypeValue;
                                            clItemTypeValue.Load(sr);
                                        }
                                    }
                                }
                                this.Item = clItemTypeValue;
                            }
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "73423C64B9D60582"))
                                do
                                {
                                    line = sr.Read();
                                }
                                while ((line.Mode != 'E' || line.FieldID != "73423C64B9D60582") && !sr.EndFile);
                        }
                        break;
                    // Deposit, Richness and MaxDeposit repeat the ID pattern with FieldType "Int",
                    // and skip their block when the type differs.
                    case "3A023C64BE4793B3":
                        //$Deposit
                        if (line.FieldType == "Int")
                        {
                            if (!(line.Mode == 'E' && line.FieldID == "3A023C64BE4793B3"))
                            {
                                this.Deposit = line.AsInt();
                            }
                            else continue;
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "3A023C64BE4793B3"))
                                do
                                {
                                    line = sr.Read();
                                }
                                while ((line.Mode != 'E' || line.FieldID != "3A023C64BE4793B3") && !sr.EndFile);
                        }
                        break;
                    case "45C23C64C41671FA":
                        //$Richness
                        if (line.FieldType == "Int")
                        {
                            if (!(line.Mode == 'E' && line.FieldID == "45C23C64C41671FA"))
                            {
                                this.Richness = line.AsInt();
                            }
                            else continue;
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "45C23C64C41671FA"))
                                do
                                {
                                    line = sr.Read();
                                }
                                while ((line.Mode != 'E' || line.FieldID != "45C23C64C41671FA") && !sr.EndFile);
                        }
                        break;
                    case "4F42E95FD4319D0D":
                        //$MaxDeposit
                        if (line.FieldType == "Int")
                        {
                            if (!(line.Mode == 'E' && line.FieldID == "4F42E95FD4319D0D"))
                            {
                                this.MaxDeposit = line.AsInt();
                            }
                            else continue;
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "4F42E95FD4319D0D"))
                                do
                                {
                                    line = sr.Read();
                                }
                                while ((line.Mode != 'E' || line.FieldID != "4F42E95FD4319D0D") && !sr.EndFile);
                        }
                        break;
                    // Unknown FieldIDs are ignored one line at a time. Their nested lines then go
                    // through this same switch.
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Applies a mod text patch. Only the root's "clResource" object with at least one field is
        /// applied, and the root is freed afterwards whether or not the patch threw.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    // The object is looked up by the fixed tag "clResource", so mod text must use
                    // that name.
                    ReadItem item = sr.RootObject.ReadObject("clResource");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.LoadMod(item);
                        };
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // Freed in finally, so the reader's tree is released even when LoadMod
                        // throws.
                        sr.RootObject.Free();
                    }
                };
            }
        }

        /// <summary>
        /// Patches in place: only fields present in the mod change, and everything else keeps its
        /// current value. A null item does nothing.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            int hashID = 0;
            long StaticID = 0;
            ReadItem tmp = null;
            ReadItem arr = null;
            // ID is overwritten only when the mod names it.
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            //$ifdef AbItems
            arr = sr.ReadObject("AbItems");
            // Each ability item entry is matched to an existing list element by its
            // StaticObjectID. Entries without one, or with zero, are ignored.
            if (arr != null)
            {
                foreach (KeyValuePair<string, ReadItem> keyValuePair in arr.Fields)
                {
                    StaticID = 0;
                    if (keyValuePair.Value.Exists("StaticObjectID")) StaticID = keyValuePair.Value.ReadInt64("StaticObjectID");
                    if (StaticID != 0)
                    {
                        clAbilityItem tmp2 = null;
                        // This loop expects AbItems to be non-null.
                        foreach (clAbilityItem item in AbItems)
                        {
                            if (item != null && item.Static_ObjectID == StaticID)
                            {
                                tmp2 = item;
                                break;
                            }
                        }
                        // A matching element is patched in place, so every holder of that shared
                        // instance sees the change.
                        if (tmp2 != null)
                        {
                            tmp2.LoadMod(keyValuePair.Value);
                        }
                        else
                        {
                            // With no match, a new ability item is built from the entry and
                            // appended. It is then registered under its StaticObjectID in both
                            // ClassCreator registries, which replaces any object already stored
                            // under that ID.
                            if (sr.Exists("AbItems"))
                            {
                                tmp2 = new clAbilityItem();
                                tmp2.LoadMod(keyValuePair.Value);
                                this.AbItems.Add(tmp2);
                                if(keyValuePair.Value.Exists("StaticObjectID"))
                                {
                                    tmp2.clAbilityItem_ObjectID = keyValuePair.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[tmp2.clAbilityItem_ObjectID] = tmp2;
                                    ClassCreator.AllStaticObjects[tmp2.clAbilityItem_ObjectID] = tmp2;
                                };
                            }
                        }
                    }
                }
            }
            //$endif
            //$ifdef Item
            //$StaticKeyMod(Item,Item)
            if (sr.Exists("Item"))
            {
                // "ValueID" swaps Item for a registered object from AllStaticObjects, not
                // StaticObjects. An unknown ID leaves Item unchanged.
                tmp = sr.ReadObject("Item");
                if (tmp != null)
                {
                    if (tmp.Exists("ValueID"))
                    {
                        StaticID = tmp.ReadInt64("ValueID");
                        if (StaticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(StaticID)) this.Item = (clItemType)ClassCreator.AllStaticObjects[StaticID];
                    }
                    else
                    {
                        // Without "ValueID", the current Item is patched in place. Because Item
                        // may be a shared static object, the change reaches every resource using
                        // it, and Item must not be null here.
                        this.Item.LoadMod(tmp);
                    };
                }
            }
            //$endif
            if (sr.Exists("Deposit"))
            {
                // Int fields are replaced only when present, and Richness is not recomputed from
                // Deposit.
                this.Deposit = sr.ReadInt32("Deposit");
            }
            if (sr.Exists("Richness"))
            {
                this.Richness = sr.ReadInt32("Richness");
            }
            if (sr.Exists("MaxDeposit"))
            {
                this.MaxDeposit = sr.ReadInt32("MaxDeposit");
            }
        }
        /// <summary>
        /// Same entry point as LoadMod(string), but it applies InitMod, which is the narrower pass.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clResource");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.InitMod(item);
                        };
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                };
            }
        }

        /// <summary>
        /// Narrower than LoadMod. It only forwards to existing ability items matched by
        /// StaticObjectID and may replace Item by ValueID. ID, the amounts and new list entries are
        /// not touched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            int hashID = 0;
            long StaticID = 0;
            ReadItem tmp = null;
            ReadItem arr = null;
            //$ifdef AbItems
            arr = sr.ReadObject("AbItems");
            if (arr != null)
            {
                foreach (KeyValuePair<string, ReadItem> keyValuePair in arr.Fields)
                {
                    StaticID = 0;
                    if (keyValuePair.Value.Exists("StaticObjectID")) StaticID = keyValuePair.Value.ReadInt64("StaticObjectID");
                    // Entries with no matching element are dropped here, unlike LoadMod, which
                    // appends them.
                    if (StaticID != 0)
                    {
                        clAbilityItem tmp2 = null;
                        foreach (clAbilityItem item in AbItems)
                        {
                            if (item != null && item.Static_ObjectID == StaticID)
                            {
                                tmp2 = item;
                                break;
                            }
                        }
                        if (tmp2 != null)
                        {
                            tmp2.InitMod(keyValuePair.Value);
                        }
                    }
                }
            }
            //$endif
            //$ifdef Item
            //$StaticKeyMod(Item,Item)
            if (sr.Exists("Item"))
            {
                tmp = sr.ReadObject("Item");
                if (tmp != null)
                {
                    // Only the ValueID form is handled. A nested Item patch is ignored by this
                    // pass.
                    if (tmp.Exists("ValueID"))
                    {
                        StaticID = tmp.ReadInt64("ValueID");
                        if (StaticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(StaticID)) this.Item = (clItemType)ClassCreator.AllStaticObjects[StaticID];
                    }
                }
            }
            //$endif
        }
        /// <summary>
        /// Text serialization with a fresh writer. An empty tag falls back to "clResource", which
        /// Deserialize uses as its default too.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clResource";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the tagged text form. Unlike Save, the int fields are written even when zero. A
        /// null AbItems list writes no "AbItems" object, and Deserialize then leaves an empty list.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clResource";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize checks this ClassID before it reads the body, so this constant and the
            // one checked there must match.
            sw.WriteField("ClassID", 5062675334365572900L);
            sw.WriteField("ID", this.ID);
            //$ifdef AbItems
            if (this.AbItems != null)
            {
                // Each entry is written as a static ObjectID or a Hash plus its nested object.
                // Null entries write nothing, so their slots come back null.
                sw.WriteObject("AbItems");
                sw.WriteField("Count", this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i.ToString() + "].ObjectID", this.AbItems[i].clAbilityItem_ObjectID); // $StaticID(AbItems)
                        }
                        else
                        {
                            // The hash is written every time. The nested object follows only on
                            // its first appearance in this writer.
                            sw.WriteField("AbItems[" + i.ToString() + "].Hash", this.AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                this.AbItems[i].Serialize(sw, "AbItems[" + i.ToString() + "]");
                                // The hash is added only after the nested object is written.
                                sw.ObjSet.Add(this.AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            //$endif
            //$ifdef Item
            if (this.Item != null)
            {
                // A static Item is written as its ObjectID. Otherwise its Hash is written, with
                // the nested "Item" object on first appearance.
                if (this.Item.clItemType_ObjectID != 0)
                {
                    sw.WriteField("Item.ObjectID", this.Item.clItemType_ObjectID); // $StaticID(Item)
                }
                else
                {
                    sw.WriteField("Item.Hash", this.Item.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Item.GetHashCode()))
                    {
                        this.Item.Serialize(sw, "Item");
                        sw.ObjSet.Add(this.Item.GetHashCode());
                    }
                }
            }
            //$endif
            sw.WriteField("Deposit", this.Deposit);
            // The int fields follow in a fixed order, but Deserialize reads them by name, so their
            // order is not important here.
            sw.WriteField("Richness", this.Richness);
            sw.WriteField("MaxDeposit", this.MaxDeposit);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses text and returns a new clResource, or null when there is no root, the tag is
        /// missing or it has no fields. If the ClassID doesn't match, an object with default fields
        /// is returned.
        /// </summary>
        public static clResource Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clResource";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            clResource obj = new clResource();
                            long ObjectID = item.ReadInt64("ClassID");
                            // The body is read only when the stored ClassID equals this constant.
                            // isStatic controls whether static IDs are registered.
                            if (ObjectID == 0x46423C64B5FDEF24) obj.Deserialize(item, isStatic); //$ClassID
                            return obj;
                        };
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                };
            };
            return null;
        }

        /// <summary>
        /// Resets AbItems to an empty list and Item to null first, so a missing section, or a null
        /// sr, gives those defaults instead of keeping old values.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.AbItems = new List<clAbilityItem>(); //$Default
            this.Item = null; //$Default
            if (sr != null)
            {
                int hashID = 0;
                long StaticID = 0;
                ReadItem arr = null;
                // Only static data registers itself. The first object stored under an ID wins, and
                // later ones with the same ID are not stored.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.clResource_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clResource_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clResource_ObjectID))
                        ClassCreator.AllStaticObjects[this.clResource_ObjectID] = this;
                }
                this.ID = sr.ReadInt64("ID");
                //$ifdef AbItems
                arr = sr.ReadObject("AbItems");
                if (arr != null)
                {
                    // Preallocates count null slots. Indices with no matching key stay null, which
                    // is how Serialize's skipped nulls come back.
                    int count = arr.ReadInt32("Count");
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // A static reference takes priority. An unknown static ID leaves the slot
                        // null.
                        if (arr.Exists("AbItems[" + i.ToString() + "].ObjectID")) //$StaticKeyRead(AbItems)
                        {
                            StaticID = arr.ReadInt64("AbItems[" + i.ToString() + "].ObjectID");
                            if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
                        }
                        else if (arr.Exists("AbItems[" + i.ToString() + "]") || arr.Exists("AbItems[" + i.ToString() + "].Hash"))
                        {
                            // Reuses an object already read with the same hash. Otherwise it
                            // builds one from the nested object and records it under the hash
                            // after it is filled.
                            hashID = arr.ReadInt32("AbItems[" + i.ToString() + "].Hash");
                            if (hashID != 0 && arr.StringReader.Exists(hashID))
                            {
                                this.AbItems[i] = (clAbilityItem)arr.StringReader.Objects[hashID];
                            }
                            else
                            {
                                this.AbItems[i] = new clAbilityItem();
                                ReadItem subItem = arr.ReadObject("AbItems[" + i.ToString() + "]");
                                this.AbItems[i].Deserialize(subItem, isStatic);
                                if (hashID != 0) arr.StringReader.Objects[hashID] = this.AbItems[i];
                            }
                        }
                    }
                }
                //$endif
                //$ifdef Item
                if (sr.Exists("Item.ObjectID")) //$StaticKeyRead(Item)
                {
                    // Item is resolved in the same order: static ObjectID first, then a known
                    // hash, then a nested object.
                    StaticID = sr.ReadInt64("Item.ObjectID");
                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) this.Item = (clItemType)ClassCreator.StaticObjects[StaticID];
                }
                else if (sr.Exists("Item") || sr.Exists("Item.Hash"))
                {
                    hashID = sr.ReadInt32("Item.Hash");
                    if (hashID != 0 && sr.StringReader.Exists(hashID))
                    {
                        this.Item = (clItemType)sr.StringReader.Objects[hashID];
                    }
                    else
                    {
                        this.Item = new clItemType();
                        ReadItem subItem = sr.ReadObject("Item");
                        this.Item.Deserialize(subItem, isStatic);
                        // A zero hash is not recorded, so it never links to another Item.
                        if (hashID != 0) sr.StringReader.Objects[hashID] = this.Item;
                    }
                }
                //$endif
                this.Deposit = sr.ReadInt32("Deposit");
                // Read by name, so these lines work in any order in the text.
                this.Richness = sr.ReadInt32("Richness");
                this.MaxDeposit = sr.ReadInt32("MaxDeposit");
            }
        }

        /// <summary>
        /// Maps each version-safe field key to its reader. Each field has two keys that lead to the
        /// same delegate, so either one found in the stream loads it.
        /// </summary>
        static Dictionary<string, DReadclResourceField> ReadField;

        /// <summary>
        /// Runs once, before first use of the type. It must register every key that
        /// SerializeBinVersionSafe writes, or that field is skipped on reading.
        /// </summary>
        static clResource()
        {
            ReadField = new Dictionary<string, DReadclResourceField>();

            // Each reader consumes exactly the bytes its writer produced for the field, so the
            // stream stays aligned for the next block.
            DReadclResourceField readID = (GBufferReader br, clResource obj) =>
            {
                //$ID
                obj.ID = br.ReadInt64();
            };
            // The number-based key and the name-and-type key both point to readID.
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
            ReadField[Utils.GetHash("ID", "long")] = readID;

            DReadclResourceField readAbItems = (GBufferReader br, clResource obj) =>
            {
                //$ifdef AbItems
                //$StaticKey(AbItems,AbItems)
                int hashID = 0;
                int countArr = 0;
                // Same tags as the plain reader: -1 means a null list, -1 entries are null, and -2
                // entries are static references.
                countArr = br.ReadInt32();
                if (countArr == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < countArr; i++)
                    {
                        hashID = br.ReadInt32();
                        if (hashID == -1)
                            obj.AbItems.Add(null);
                        else
                        {
                            if (hashID == -2)
                            {
                                long StaticID = br.ReadInt64();
                                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticID]);
                                else obj.AbItems.Add(null); //$LinkNull
                            }
                            else
                            {
                                if (br.ContainReadObject(hashID))
                                    obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
                                else
                                {
                                    clAbilityItem clAbilityItemValue = ClassCreator.Create(br.ReadString()) as clAbilityItem;

                                    if (clAbilityItemValue != null)
                                    {
                                        br.AddToReadObject(hashID, clAbilityItemValue);
                                        // Nested items are read in version-safe form, because the
                                        // version-safe writer wrote them that way.
                                        clAbilityItemValue.DeserializeBinVersionSafe(br);
                                    };
                                    obj.AbItems.Add(clAbilityItemValue);
                                }
                            }
                        }
                    }
                }
                //$endif
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

            // Reads Item with the same tags as the list entries and registers a new object before
            // reading its body.
            DReadclResourceField readItem = (GBufferReader br, clResource obj) =>
            {
                //$ifdef Item
                int hashID = 0;
                //$StaticKey(Item,Item)
                hashID = br.ReadInt32();
                if (hashID == -1)
                    obj.Item = null;
                else if (hashID == -2)
                {
                    long StaticID = br.ReadInt64();
                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) obj.Item = (clItemType)ClassCreator.StaticObjects[StaticID];
                    else obj.Item = null; //$LinkNull
                }
                else if (br.ContainReadObject(hashID))
                    obj.Item = (clItemType)br.GetReadObject(hashID);
                else
                {
                    obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;

                    if (obj.Item != null)
                    {
                        br.AddToReadObject(hashID, obj.Item);
                        // A new Item is filled by its own keyed field loop. If that fails, its
                        // result is ignored here and the object stays partly loaded.
                        obj.Item.DeserializeBinVersionSafe(br);
                    };
                }
                //$endif
            };
            ReadField[Utils.GetHash(8305267066136823170L, 1405742100731796767L)] = readItem;
            ReadField[Utils.GetHash("Item", "clItemType")] = readItem;

            // Each int field's reader reads a single Int32, to match the writer.
            DReadclResourceField readDeposit = (GBufferReader br, clResource obj) =>
            {
                //$Deposit
                obj.Deposit = br.ReadInt32();
            };
            ReadField[Utils.GetHash(4179969807539999667L, 1L)] = readDeposit;
            ReadField[Utils.GetHash("Deposit", "int")] = readDeposit;

            DReadclResourceField readRichness = (GBufferReader br, clResource obj) =>
            {
                //$Richness
                obj.Richness = br.ReadInt32();
            };
            ReadField[Utils.GetHash(5026646537583096314L, 1L)] = readRichness;
            ReadField[Utils.GetHash("Richness", "int")] = readRichness;

            DReadclResourceField readMaxDeposit = (GBufferReader br, clResource obj) =>
            {
                //$MaxDeposit
                obj.MaxDeposit = br.ReadInt32();
            };
            ReadField[Utils.GetHash(5711383875250396429L, 1L)] = readMaxDeposit;
            ReadField[Utils.GetHash("MaxDeposit", "int")] = readMaxDeposit;
        }

        /// <summary>
        /// Signature for the field readers in ReadField: they read from the current stream position
        /// and assign into the given instance.
        /// </summary>
        private delegate void DReadclResourceField(GBufferReader br, clResource obj);
    }
}
