/*
 * Holds a skill type record (name and description tag keys read through TagValues, a main and
 * secondary clStatType, a BlindResearch flag and the AbItems list) and reads and writes it in
 * several storage formats. The plain binary form writes fields in a fixed order. The version-safe
 * binary form gives each field two lookup keys and an end offset, so the reader can dispatch
 * through the static ReadField table or skip fields it does not know. Text Save/Load uses FSItem
 * records, and the other string formats use GStringWriter/GStringReader trees. Writers store
 * references that carry a static object ID as that ID, and write any other object once, matched
 * afterwards by hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;

namespace LogicEngine
{
    //==========================================================================================
    public class clSkillType : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Key into TagValues that the Name property resolves. The copy constructor, every binary
        /// and text writer, and every loader carry it. The same number is the first argument of the
        /// Name field's lookup key in SerializeBinVersionSafe and in the ReadField table.
        /// </summary>
        public long Name_TagID = 8539430093753543411L;
        /// <summary>
        /// Key into TagValues that the Description property resolves. Like Name_TagID, its default
        /// number also appears as the first argument of the Description field's version-safe lookup
        /// key.
        /// </summary>
        public long Description_TagID = 3009009751632389233L;
        /// <summary>
        /// Reference to a stat object that is often shared. The copy constructor copies the
        /// reference rather than cloning it, and Clear calls Clear on the referenced object itself.
        /// </summary>
        public clStatType MainStat = null;
        /// <summary>
        /// Second stat reference, handled exactly like MainStat in every format: as a null marker,
        /// a static object ID, or a hash with an object body written on first sight.
        /// </summary>
        public clStatType SecondaryStat = null;
        /// <summary>
        /// No serializer or loader in this class reads or writes Image. Only CopyFrom moves it
        /// between instances.
        /// </summary>
        public string Image;
        /// <summary>
        /// Written in every format. The text Save writes it only when it is true, and Clear resets
        /// it to false.
        /// </summary>
        public bool BlindResearch = false;
        /// <summary>
        /// Identifier returned through Static_ObjectID. In this class only Deserialize sets it, and
        /// only when isStatic is true and the input has a StaticObjectID field.
        /// </summary>
        public long clSkillType_ObjectID;

        /// <summary>
        /// Static hook shared by all instances. Only the parameterless constructor fires it, so
        /// DeserializeObject and the static Deserialize raise it, while the copy constructor and
        /// Clone do not.
        /// </summary>
        public static Action<clSkillType> OnObjectCreated;

        public clSkillType()
        {
            // With no subscriber the delegate is null, so it is checked before it is invoked.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public override string ToString()
        {
            // Name may be null when TagValues has no value for Name_TagID and no handler supplies
            // one, so ToString falls back to a fixed placeholder.
            return Name != null ? Name : "*No skill type name*";
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Binary writers of objects that hold a clSkillType test this value. A nonzero value makes
        /// them write only the ID, not the object body.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return clSkillType_ObjectID;
            }
        }

        /// <summary>
        /// Name get tag value
        /// </summary>
        public string Name
        {
            get
            {
                // The raw tag text is looked up first and passed to the handler, so the handler's
                // return value replaces the stored text. Without a handler the stored text is
                // returned unchanged.
                if (OnGetTag_Name != null)
                    return OnGetTag_Name.Invoke(this, TagValues.GetValue(Name_TagID));
                return TagValues.GetValue(Name_TagID);
            }
        }

        /// <summary>
        /// Name get tag value handler
        /// </summary>
        public DOnGetTagValue<clSkillType> OnGetTag_Name = null;

        /// <summary>
        /// Description get tag value
        /// </summary>
        public string Description
        {
            get
            {
                // Works the same way as Name: the raw tag text is looked up and passed to
                // OnGetTag_Description, whose return value becomes the result when a handler is
                // set.
                if (OnGetTag_Description != null)
                    return OnGetTag_Description.Invoke(this, TagValues.GetValue(Description_TagID));
                return TagValues.GetValue(Description_TagID);
            }
        }

        /// <summary>
        /// Description get tag value handler
        /// </summary>
        public DOnGetTagValue<clSkillType> OnGetTag_Description = null;


        /// <summary>
        /// Adds no fields of its own. It forwards to the base with goInDeep fixed to false,
        /// whatever the caller passed.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {

            base.GetFieldList(list, false);

        }
        /// <summary>
        /// Forwards the caller's goInDeep unchanged, unlike GetFieldList.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {

            base.GetAbilityFieldList(list, goInDeep);

        }

        ~clSkillType()
        {
        }

        /// <summary>
        /// Shallow copy onto an existing instance; a null source leaves it unchanged. ID is copied,
        /// so both objects end up with the same ID. The AbItems list object itself is shared, so
        /// adding to it through either instance changes both. Name_TagID, Description_TagID and
        /// clSkillType_ObjectID are not touched.
        /// </summary>
        public void CopyFrom(clSkillType obj)
        {
            if (obj == null)
                return;

            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.MainStat = obj.MainStat;
            this.SecondaryStat = obj.SecondaryStat;
            this.Image = obj.Image;
            this.BlindResearch = obj.BlindResearch;
        }

        /// <summary>
        /// Copy constructor used by Clone. It gives the copy a fresh ID from Uin.NewUIN. It
        /// rebuilds AbItems as a new list with null entries kept at the same index, and copies the
        /// tag keys and BlindResearch. It does not chain to the parameterless constructor, so
        /// OnObjectCreated is not raised, and a null source leaves every field at its default.
        /// </summary>
        public clSkillType(clSkillType obj)
        {
            if (obj == null)
                return;

            ID = Uin.NewUIN;

            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Items registered in ClassCreator.StaticObjects under their
                        // Static_ObjectID are kept as the same shared instance. Any other item is
                        // duplicated through the clAbilityItem copy constructor, so editing the
                        // clone's own items does not touch the source.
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

            Name_TagID = obj.Name_TagID;

            Description_TagID = obj.Description_TagID;

            // Whichever branch runs, the copy refers to the same clStatType instance as the
            // source. Stats are never duplicated here.
            if (obj.MainStat != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.MainStat.Static_ObjectID))
                {
                    MainStat = obj.MainStat;
                }
                else
                {
                    MainStat = obj.MainStat;
                }
            }
            else
                MainStat = null;

            if (obj.SecondaryStat != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.SecondaryStat.Static_ObjectID))
                {
                    SecondaryStat = obj.SecondaryStat;
                }
                else
                {
                    SecondaryStat = obj.SecondaryStat;
                }
            }
            else
                SecondaryStat = null;

            BlindResearch = obj.BlindResearch;
        }

        /// <summary>
        /// MainStat and SecondaryStat must both be non-null before this runs. Because Clear runs on
        /// the referenced stat objects themselves, a stat shared with other skill types or
        /// registered as static is cleared for all of them.
        /// </summary>
        public override void Clear()
        {
            this.MainStat.Clear();
            this.SecondaryStat.Clear();
            this.BlindResearch = false;

            base.Clear();
        }

        public clSkillType Clone()
        {
            // The result has a new ID and duplicated non-static items, but shares the stat objects
            // with this instance.
            return new clSkillType(this);
        }

        //------------------------------------------------------------------------------------------------------------------------
        // Serialize and deserialize functions in bin file formats with hashName 
        //------------------------------------------------------------------------------------------------------------------------



        /// <summary>
        /// SerializeToBinFile shortcut function
        /// </summary>
        /// <param name="fileName"></param>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// SerializeToBinFile shortcut function with compress
        /// </summary>
        /// <param name="fileName"></param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // The bytes are the same as SerializeBin produces, passed through Utils.CompressData.
            // DeserializeBinZip and DeserializeFromBinFileZip reverse this step.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// SerializeBin shortcut function
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBin()
        {
            // The writer is disposed after ToArray has copied its contents out, so the returned
            // array outlives the buffer.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// SerializeBin shortcut function with compress
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }


        /// <summary>
        /// Serialize bin function
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Every SerializeBin starts with its type name. The top-level byte readers discard it,
            // and a parent reader passes a nested object's name to ClassCreator.Create to choose
            // the class before it calls that object's DeserializeBin.
            bw.Write("clSkillType");

            bw.Write(ID);

            // List encoding: -1 for a null list, otherwise the count and then one entry per
            // element. Each entry is -1 for null, or -2 plus a 64-bit static ID, or the object's
            // HashID followed by its body the first time. Example: [null, static 42, X, X] writes
            // 4, -1, -2, 42, hX, body of X, hX.
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write((int)-1);
                    else
                    if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHashCode = AbItems[i].HashID;
                        bw.Write(objHashCode);
                        // The hash goes into the writer's saved set before the body is serialized.
                        // If the object graph leads back to the same object, only its hash is
                        // written again and recursion stops. The reader rebuilds these repeats as
                        // one instance.
                        if (!bw.ContainSavedObject(objHashCode))
                        {
                            bw.AddToSaveObject(objHashCode);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }

            // DeserializeBin reads fields in exactly this order with no keys. Inserting, removing
            // or reordering a write here without the matching change there misaligns every later
            // field.
            bw.Write(Name_TagID);

            bw.Write(Description_TagID);

            // Same three-way encoding as a list element: -1 for null, -2 plus the static ID, or a
            // hash with the body written only on first sight in this writer.
            if (MainStat == null)
                bw.Write((int)-1);
            else
            if (MainStat.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(MainStat.Static_ObjectID);
            }
            else
            {
                int objHashCode = MainStat.HashID;
                bw.Write(objHashCode);
                if (!bw.ContainSavedObject(objHashCode))
                {
                    bw.AddToSaveObject(objHashCode);
                    MainStat.SerializeBin(bw);
                }
            }

            if (SecondaryStat == null)
                bw.Write((int)-1);
            else
            if (SecondaryStat.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(SecondaryStat.Static_ObjectID);
            }
            else
            {
                int objHashCode = SecondaryStat.HashID;
                bw.Write(objHashCode);
                if (!bw.ContainSavedObject(objHashCode))
                {
                    bw.AddToSaveObject(objHashCode);
                    SecondaryStat.SerializeBin(bw);
                }
            }

            // Last field of the plain binary layout, read last by DeserializeBin.
            bw.Write(BlindResearch);
        }

        /// <summary>
        /// SerializeToBinFileVersionSafe shortcut function
        /// </summary>
        /// <param name="fileName"></param>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the keyed field format from SerializeBinVersionSafe to disk. The matching
            // reader is DeserializeFromBinFileVersionSafe.
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        /// <summary>
        /// SerializeToBinFileVersionSafe shortcut function with compress
        /// </summary>
        /// <param name="fileName"></param>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        /// <summary>
        /// SerializeBinVersionSafe shortcut function
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBinVersionSafe()
        {
            // The buffer contains the type name, the field count and the keyed field blocks. It is
            // copied out before the writer is disposed.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// SerializeBinVersionSafe shortcut function with compress
        /// </summary>
        /// <returns></returns>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }


        /// <summary>
        /// Serialize bin function use hashID as read fields
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // After the type name comes the number of field blocks that follow.
            // DeserializeBinVersionSafe runs its field reader that many times, so the 7 here must
            // equal the blocks written below: ID, AbItems, Name, Description, MainStat,
            // SecondaryStat and BlindResearch.
            bw.Write("clSkillType");
            bw.Write((int)7);

            /* Write ID field */
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            // Each block begins with two key strings. DeserializeFieldVersionSafe looks up the
            // first key in ReadField and falls back to the second, the name and type pair. Both
            // must match the keys registered in the static constructor.
            bw.Write(Utils.GetHash("ID", "long"));
            // The current position is remembered and a placeholder int is written there. After the
            // value is written, the code seeks back, overwrites the placeholder with the end
            // position, and seeks forward again. Example: placeholder at 40 and value ending at 52
            // puts 52 at position 40, and a reader that skips the field jumps straight to 52.
            int posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            bw.Write(ID);
            int curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            // Restoring the position matters: without it the next field would overwrite the bytes
            // just written after the placeholder.
            bw.Position = curPos;


            /* Write AbItems field */
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            // The end offset of this block is patched only after the whole list, including every
            // nested item body, has been written. Skipping this field therefore skips the nested
            // objects too.
            posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write((int)-1);
                    else
                    if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHashCode = AbItems[i].HashID;
                        bw.Write(objHashCode);
                        if (!bw.ContainSavedObject(objHashCode))
                        {
                            bw.AddToSaveObject(objHashCode);
                            // Nested items are written in their keyed format, so the AbItems
                            // reader in ReadField reads them back with DeserializeBinVersionSafe
                            // rather than DeserializeBin.
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // Back-patches the AbItems end position once the loop is done, as for single-value
            // fields.
            curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            bw.Position = curPos;


            /* Write Name field */
            bw.Write(Utils.GetHash(8539430093753543411L, 8L));
            // The key pair uses "Name" and "long" although the stored member is Name_TagID. The
            // reader keyed under the same pair fills Name_TagID.
            bw.Write(Utils.GetHash("Name", "long"));
            posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            bw.Write(Name_TagID);
            curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            bw.Position = curPos;


            /* Write Description field */
            bw.Write(Utils.GetHash(3009009751632389233L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            bw.Write(Description_TagID);
            curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            bw.Position = curPos;


            /* Write MainStat field */
            bw.Write(Utils.GetHash(1802045051945834686L, 8377300507587016620L));
            bw.Write(Utils.GetHash("MainStat", "clStatType"));
            // For MainStat the end offset covers the marker, the optional static ID or hash, and
            // any nested body.
            posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            if (MainStat == null)
                bw.Write((int)-1);
            else
            if (MainStat.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(MainStat.Static_ObjectID);
            }
            else
            {
                int objHashCode = MainStat.HashID;
                bw.Write(objHashCode);
                if (!bw.ContainSavedObject(objHashCode))
                {
                    bw.AddToSaveObject(objHashCode);
                    // Uses the nested stat's keyed serializer, matching the MainStat reader that
                    // calls DeserializeBinVersionSafe.
                    MainStat.SerializeBinVersionSafe(bw);
                }
            }

            curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            bw.Position = curPos;


            /* Write SecondaryStat field */
            bw.Write(Utils.GetHash(5567054340500969814L, 8377300507587016620L));
            bw.Write(Utils.GetHash("SecondaryStat", "clStatType"));
            posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            if (SecondaryStat == null)
                bw.Write((int)-1);
            else
            if (SecondaryStat.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(SecondaryStat.Static_ObjectID);
            }
            else
            {
                int objHashCode = SecondaryStat.HashID;
                bw.Write(objHashCode);
                if (!bw.ContainSavedObject(objHashCode))
                {
                    bw.AddToSaveObject(objHashCode);
                    // Same nesting rule as MainStat: a first-seen, non-static SecondaryStat writes
                    // its keyed body inside this block.
                    SecondaryStat.SerializeBinVersionSafe(bw);
                }
            }

            curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            bw.Position = curPos;


            /* Write BlindResearch field */
            bw.Write(Utils.GetHash(8338334236097581016L, 3L));
            // Last block. Its back-patched end is the end of this object's data, so a parent that
            // skips this object lands after it.
            bw.Write(Utils.GetHash("BlindResearch", "bool"));
            posFieldSize = bw.Position;
            bw.Write((int)posFieldSize);
            bw.Write(BlindResearch);
            curPos = bw.Position;
            bw.Position = posFieldSize;
            bw.Write((int)curPos);
            bw.Position = curPos;


        }

        /* Deserialize functions */

        /// <summary>
        /// DeserializeFromBinFile shortcut function
        /// </summary>
        /// <param name="fileName"></param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is silently ignored and the object keeps its current values.
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// DeserializeFromBinFile shortcut function with decompress
        /// </summary>
        /// <param name="fileName"></param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses first, then goes through the byte overload, which discards the
                // leading type name.
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }


        /// <summary>
        /// DeserializeBin shortcut function
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBin(byte[] data)
        {
            // The leading type name written by SerializeBin is read and thrown away.
            // DeserializeBin(GBufferReader) expects the stream to start at the ID.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// DeserializeBin shortcut function with decompress
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] buff = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(buff, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }


        /// <summary>
        /// Deserialize bin function
        /// </summary>
        /// <param name="br"></param>
        public override void DeserializeBin(GBufferReader br)
        {
            // objHashCode is reused for every reference field, and cnt holds the list count read
            // just below. Fields are consumed in the same fixed order SerializeBin wrote them.
            int objHashCode = 0, cnt;

            /* Read ID field */
            ID = br.ReadInt64();
            cnt = br.ReadInt32();
            if (cnt == (int)-1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < cnt; i++)
                {
                    // Each entry starts with a marker int: -1 for null, -2 for a static reference,
                    // or the HashID of a non-static object.
                    objHashCode = br.ReadInt32();
                    if (objHashCode == (int)-1)
                        AbItems.Add(null);
                    else

                    if (objHashCode == (int)-2)
                    {
                        long staticObj_Id = br.ReadInt64();
                        // The static ID is always consumed so the stream stays aligned. If it is
                        // zero or not registered in ClassCreator.StaticObjects, the entry becomes
                        // null.
                        if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObj_Id]);
                        else
                            AbItems.Add(null);
                    }
                    else
                    if (br.ContainReadObject(objHashCode))
                        AbItems.Add((clAbilityItem)br.GetReadObject(objHashCode));
                    else
                    {
                        // On an unseen hash the next string is the nested type name, and
                        // ClassCreator.Create builds the instance. It is registered under the hash
                        // before its body is read, so references back to it inside that body
                        // resolve to this same object.
                        clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (item != null)
                        {
                            br.AddToReadObject(objHashCode, item);
                            item.DeserializeBin(br);
                        }
                        // The entry is added even when the created object is not a clAbilityItem,
                        // in which case it is null.
                        AbItems.Add(item);
                    }
                }
            }

            Name_TagID = br.ReadInt64();

            Description_TagID = br.ReadInt64();

            // MainStat uses the same marker scheme as list entries, and a repeated hash resolves
            // to the instance read earlier through GetReadObject.
            objHashCode = br.ReadInt32();
            if (objHashCode == (int)-1)
                MainStat = null;
            else
            if (objHashCode == (int)-2)
            {
                long staticObj_Id = br.ReadInt64();
                if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                    MainStat = (clStatType)ClassCreator.StaticObjects[staticObj_Id];
                else
                    MainStat = null;
            }
            else
            if (br.ContainReadObject(objHashCode))
                MainStat = (clStatType)br.GetReadObject(objHashCode);
            else
            {
                MainStat = ClassCreator.Create(br.ReadString()) as clStatType;
                if (MainStat != null)
                {
                    br.AddToReadObject(objHashCode, MainStat);
                    // Registered before its body is read, for the same reason as list items.
                    MainStat.DeserializeBin(br);
                }
            }

            objHashCode = br.ReadInt32();
            if (objHashCode == (int)-1)
                SecondaryStat = null;
            else
            if (objHashCode == (int)-2)
            {
                long staticObj_Id = br.ReadInt64();
                if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                    SecondaryStat = (clStatType)ClassCreator.StaticObjects[staticObj_Id];
                else
                    SecondaryStat = null;
            }
            else
            if (br.ContainReadObject(objHashCode))
                SecondaryStat = (clStatType)br.GetReadObject(objHashCode);
            else
            {
                SecondaryStat = ClassCreator.Create(br.ReadString()) as clStatType;
                if (SecondaryStat != null)
                {
                    br.AddToReadObject(objHashCode, SecondaryStat);
                    SecondaryStat.DeserializeBin(br);
                }
            }

            // Last plain binary field, matching the final write in SerializeBin.
            BlindResearch = br.ReadBool();
        }

        /// <summary>
        /// DeserializeObject function
        /// </summary>
        /// <param name="data"></param>
        public static clSkillType DeserializeObject(byte[] data)
        {
            // Skips the type name and builds a fresh instance through the parameterless
            // constructor, so OnObjectCreated fires before any field is read.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clSkillType DeserializeObject(GBufferReader br)
        {
            clSkillType tmpObj = new clSkillType();
            tmpObj.DeserializeBin(br);
            return tmpObj;
        }



        /// <summary>
        /// Signature of a per-field reader: it consumes exactly one field value from the reader and
        /// stores it on the given object.
        /// </summary>
        private delegate void DReadclSkillTypeField(GBufferReader br, clSkillType obj);
        /// <summary>
        /// Static table shared by all instances and filled once by the static constructor. Each
        /// reader sits under two keys, the numeric-based hash and the name and type hash, matching
        /// the pair SerializeBinVersionSafe writes before each field.
        /// </summary>
        static Dictionary<string, DReadclSkillTypeField> ReadField = new Dictionary<string, DReadclSkillTypeField>();

        /// <summary>
        /// Runs before the type is first used, so ReadField is complete before any
        /// DeserializeBinVersionSafe call dispatches through it.
        /// </summary>
        static clSkillType()
        {
            DReadclSkillTypeField reader;

            // Reader for the ID block; it consumes only the 64-bit value that follows the block
            // header.
            reader = (GBufferReader br, clSkillType obj) => {

                            obj.ID = br.ReadInt64();	};
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = reader;
            ReadField[Utils.GetHash("ID", "long")] = reader;

            // Mirrors the AbItems part of DeserializeBin: -1 gives a null list, each -1 entry is
            // null, -2 resolves a static ID, and a known hash reuses an instance. An unseen hash
            // creates an object by type name.
            reader = (GBufferReader br, clSkillType obj) => {

                            int objHashCode = 0; int cnt = 0;
                            cnt = br.ReadInt32();
                            if (cnt == (int)-1)
                                obj.AbItems = null;
                            else
                            {
                                obj.AbItems = new List<clAbilityItem>();
                                for (int i = 0; i < cnt; i++)
                                {
                                    objHashCode = br.ReadInt32();
                                    if (objHashCode == (int)-1)
                                        obj.AbItems.Add(null);
                                    else
                                    if (objHashCode == (int)-2)
                                    {
                                        long staticObj_Id = br.ReadInt64();
                                        if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObj_Id]);
                                        else
                                            obj.AbItems.Add(null); 
                                    }
                                    else
                                    if (br.ContainReadObject(objHashCode))
                                        obj.AbItems.Add((clAbilityItem)br.GetReadObject(objHashCode));
                                    else
                                    {
                                        clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                        if (item != null)
                                        {
                                            br.AddToReadObject(objHashCode, item);
                                            // Nested items in this format were written with
                                            // SerializeBinVersionSafe, so they must be read with
                                            // the keyed reader, not DeserializeBin.
                                            item.DeserializeBinVersionSafe(br);
                                         }
                                         obj.AbItems.Add(item);
                                    }
                                }
                            }	};
            // Registering the same delegate under both keys lets DeserializeFieldVersionSafe find
            // it whether the first key or the fallback name key matches.
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = reader;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;

            reader = (GBufferReader br, clSkillType obj) => {

                            // Fills Name_TagID from the block keyed as the Name field.
                            obj.Name_TagID = br.ReadInt64();	};
            ReadField[Utils.GetHash(8539430093753543411L, 8L)] = reader;
            ReadField[Utils.GetHash("Name", "long")] = reader;

            reader = (GBufferReader br, clSkillType obj) => {

                            obj.Description_TagID = br.ReadInt64();	};
            ReadField[Utils.GetHash(3009009751632389233L, 8L)] = reader;
            ReadField[Utils.GetHash("Description", "long")] = reader;

            // Same resolution order as the plain reader: null marker, static ID lookup in
            // ClassCreator.StaticObjects, an instance already read under this hash, then a new
            // object by type name. The new object is registered before its keyed body is read.
            reader = (GBufferReader br, clSkillType obj) => {

                            int objHashCode = 0;
                            objHashCode = br.ReadInt32();
                            if (objHashCode == (int)-1)
                                obj.MainStat = null; 
                            else
                            if (objHashCode == (int)-2)
                            {
                                long staticObj_Id = br.ReadInt64();
                                if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                    obj.MainStat = (clStatType)ClassCreator.StaticObjects[staticObj_Id];
                                else
                                    obj.MainStat = null; 
                            }
                            else
                            if (br.ContainReadObject(objHashCode))
                                obj.MainStat = (clStatType)br.GetReadObject(objHashCode);
                            else
                            {
                                obj.MainStat = ClassCreator.Create(br.ReadString()) as clStatType;
                                if (obj.MainStat != null)
                                {
                                    br.AddToReadObject(objHashCode, obj.MainStat);
                                    obj.MainStat.DeserializeBinVersionSafe(br);
                                }
                            }	};
            ReadField[Utils.GetHash(1802045051945834686L, 8377300507587016620L)] = reader;
            ReadField[Utils.GetHash("MainStat", "clStatType")] = reader;

            // Identical to the MainStat reader but assigns SecondaryStat.
            reader = (GBufferReader br, clSkillType obj) => {

                            int objHashCode = 0;
                            objHashCode = br.ReadInt32();
                            if (objHashCode == (int)-1)
                                obj.SecondaryStat = null; 
                            else
                            if (objHashCode == (int)-2)
                            {
                                long staticObj_Id = br.ReadInt64();
                                if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                    obj.SecondaryStat = (clStatType)ClassCreator.StaticObjects[staticObj_Id];
                                else
                                    obj.SecondaryStat = null; 
                            }
                            else
                            if (br.ContainReadObject(objHashCode))
                                obj.SecondaryStat = (clStatType)br.GetReadObject(objHashCode);
                            else
                            {
                                obj.SecondaryStat = ClassCreator.Create(br.ReadString()) as clStatType;
                                if (obj.SecondaryStat != null)
                                {
                                    br.AddToReadObject(objHashCode, obj.SecondaryStat);
                                    obj.SecondaryStat.DeserializeBinVersionSafe(br);
                                }
                            }	};
            ReadField[Utils.GetHash(5567054340500969814L, 8377300507587016620L)] = reader;
            ReadField[Utils.GetHash("SecondaryStat", "clStatType")] = reader;

            reader = (GBufferReader br, clSkillType obj) => {

                            // Consumes the single bool value of the BlindResearch block.
                            obj.BlindResearch = br.ReadBool();	};
            ReadField[Utils.GetHash(8338334236097581016L, 3L)] = reader;
            ReadField[Utils.GetHash("BlindResearch", "bool")] = reader;
        }

        /// <summary>
        /// The first int is the count of field blocks, read into ver, and one block is processed
        /// per iteration. Any exception is logged through Error.AddError and turns the result
        /// false. Fields read before the failure keep their new values, so a failed call can leave
        /// the object partly updated.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                /* Read field count */
                int ver = br.ReadInt32();

                for (int i = 0; i < ver; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Reads the two keys and the end offset of one block. It dispatches on the first key, then
        /// on the name and type key, logging when the first key misses. When a reader runs, the
        /// offset is not used, so that reader must consume exactly the bytes its field was written
        /// with.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();

            int offset = br.ReadInt32();

            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else {
                Error.AddError("DeserializeBinVersionSafe: HashID clSkillType." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clSkillType." + hashName + " not found. Goto next field.", "");
                    // Unknown field: the reader jumps to the end position the writer back-patched.
                    // These are absolute positions in the uncompressed buffer, so they line up
                    // because the byte overloads start reading at position 0, as the writer did.
                    br.Position = offset;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file contents and hands them to the byte overload, which strips
                // the type name.
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                // A missing file is ignored, and the bool result from the keyed reader is not
                // passed on.
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Discards the type name string written by SerializeBinVersionSafe, leaving the
                // reader at the field count.
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }


        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompression happens before the reader is created, so block offsets refer to the
            // uncompressed bytes.
            byte[] buff = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(buff, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }


        /// <summary>
        /// Returns the new object even when reading failed, because the bool from
        /// DeserializeBinVersionSafe is not checked.
        /// </summary>
        public static clSkillType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clSkillType DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The parameterless constructor fires OnObjectCreated before the fields are filled.
            clSkillType tmpObj = new clSkillType();
            tmpObj.DeserializeBinVersionSafe(br);
            return tmpObj;
        }


        //------------------------------------------------------------------------------------------------------------------------
        // CalcMaxSize function
        //------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// CalcMaxSize function
        /// </summary>
        /// <param name="pc">ProgressCalc class</param>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the steps the text Save will write, so that a ProgressCalc gets its maximum
            // before saving starts. Each field that Save skips when it holds a default value (zero
            // ID or tag, false flag, null reference) adds nothing here either.
            pc.MaxValue++; // Write typeName
            if (ID != 0)
                pc.IncMax(); // Write ID
            if (AbItems != null)
            {
                // A non-null list costs a header and a count, then one step per null or static
                // entry. First-seen non-static items add their own full count recursively,
                // repeated items cost one step, and one more step is added for the list end.
                pc.IncMax(); // Write type
                pc.IncMax(); // Write list count
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(); // Write static object
                        }
                        else
                        {
                            // pc.ObjSet deduplicates by GetHashCode, the same key the text Save
                            // uses in fs.ObjSet, so an object's steps are counted once just as it
                            // is written once. Example: two entries pointing to one new item count
                            // that item's steps once plus one step for the repeat.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(); // Write 'saved object index
                        }
                    }
                    else
                        pc.IncMax(); // Write null object
                }
                pc.IncMax(); // Write ListEnd
            }
            if (Name_TagID != 0)
                pc.IncMax(); // Write Name
            if (Description_TagID != 0)
                pc.IncMax(); // Write Description
            if (MainStat != null)
            {
                // The text formats decide whether a stat is static by clStatType_ObjectID, while
                // the binary writers use Static_ObjectID.
                if (MainStat.clStatType_ObjectID != 0)
                {
                    pc.IncMax(); // Write static object
                }
                else
                {
                    if (!pc.ObjSet.Contains(MainStat.GetHashCode()))
                    {
                        pc.ObjSet.Add(MainStat.GetHashCode());
                        MainStat.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(); // Write 'saved object index
                }
            }
            if (SecondaryStat != null)
            {
                if (SecondaryStat.clStatType_ObjectID != 0)
                {
                    pc.IncMax(); // Write static object
                }
                else
                {
                    if (!pc.ObjSet.Contains(SecondaryStat.GetHashCode()))
                    {
                        pc.ObjSet.Add(SecondaryStat.GetHashCode());
                        SecondaryStat.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(); // Write 'saved object index
                }
            }
            // BlindResearch counts only when it is true, matching Save, which omits a false value.
            if (BlindResearch == true)
                pc.IncMax(); // Write BlindResearch
            // The closing end record of this object is counted like the opening type name.
            pc.MaxValue++; // Write typeEnd
        }




        //------------------------------------------------------------------------------------------------------------------------
        // Serialize and deserialize functions in text file formats
        //------------------------------------------------------------------------------------------------------------------------

        #region Save/Load functions


        /// <summary>
        /// Save function in text file format
        /// </summary>
        /// <param name="fileName">text file name for save</param>
        /// <param name="prg">ProgressCalc class</param>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum must be set before any record is written, so progress reported during
            // the save has a total to measure against.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] buffer = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root record carries the fixed ClassID string and the unsigned form of this
                // object's GetHashCode. The whole text is built in memory and written to the file
                // only after the saver is disposed.
                Save(fs, "clSkillType", "2242266D206E0943", ((uint)this.GetHashCode()).ToString());
                buffer = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buffer);

        }

        /// <summary>
        /// Save function in text file format
        /// </summary>
        /// <param name="fileName">text file name for save</param>
        /// <param name="prg">ProgressCalc class</param>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            // Unlike Save, this saver is constructed with the file name and writes there itself,
            // so no buffer is copied out.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clSkillType", "2242266D206E0943", ((uint)this.GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Save function in text file format
        /// </summary>
        /// <param name="fs">StringSaver class</param>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {


            // Records come in three kinds: 'O' opens an object, 'P' holds a property, and 'E' ends
            // the object. With an objID the opening record also gives the class type and ClassID.
            // List elements pass an empty objID and write only the name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2242266D206E0943", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });



            // Name: ID
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });




            // The list is written as an 'O' header with list metadata, a Count property, one
            // record per element, and an 'E' with the list's FieldID. Load relies on that closing
            // 'E' to find where the list ends.
            if (AbItems != null)
            {
                // Name: AbItems
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", Hash = ((uint)AbItems.GetHashCode()).ToString(), ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69" });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });

                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Element forms: a static item is a 'P' with StaticID; a first-seen item
                        // is a nested object saved under its indexed name; a repeat is a 'P' with
                        // only its Hash; a null entry is a 'P' with Value "null".
                        if (AbItems[i].clAbilityItem_ObjectID != (int)0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems" + "[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The hash goes into fs.ObjSet before the nested Save, so a reference
                            // back to this item inside its own data becomes a hash-only record.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems" + "[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems" + "[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // Load turns this into a null slot: the 'P' record has no StaticID and no
                        // known hash, and it is not an 'O', so nothing is created.
                        fs.Write(new FSItem('P') { Name = "AbItems" + "[" + i + "]", Value = "null" });
                    }
                }
                // Closing record for the list, matched by FieldID when Load consumes the list.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" }); // End Object or Class
            }

            // Name: Name
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "7682266D2A75EAF3", Value = Name_TagID.ToString() });


            // Name: Description
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "29C2266D3BBC2471", Value = Description_TagID.ToString() });


            if (MainStat != null)
            {
                // A static stat is written as a single 'P' record with its StaticID; a first-seen
                // stat is written as a nested object with its own 'O' and 'E'; a repeat is a 'P'
                // with only its Hash.
                if (MainStat.clStatType_ObjectID != (int)0)
                {
                    fs.Write(new FSItem('P') { Name = "MainStat", ClassID = "7442266D436C77AC", FieldType = "Class", FieldID = "1902266D567B58BE", StaticID = MainStat.clStatType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(MainStat.GetHashCode()))
                    {
                        fs.ObjSet.Add(MainStat.GetHashCode());
                        MainStat.Save(fs, "MainStat", "1902266D567B58BE", ((uint)MainStat.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "MainStat", Hash = ((uint)MainStat.GetHashCode()).ToString(), ClassID = "7442266D436C77AC", FieldType = "Class", FieldID = "1902266D567B58BE" });
                }
            }

            if (SecondaryStat != null)
            {
                if (SecondaryStat.clStatType_ObjectID != (int)0)
                {
                    fs.Write(new FSItem('P') { Name = "SecondaryStat", ClassID = "7442266D436C77AC", FieldType = "Class", FieldID = "4D42266D5ADB5956", StaticID = SecondaryStat.clStatType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SecondaryStat.GetHashCode()))
                    {
                        fs.ObjSet.Add(SecondaryStat.GetHashCode());
                        SecondaryStat.Save(fs, "SecondaryStat", "4D42266D5ADB5956", ((uint)SecondaryStat.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "SecondaryStat", Hash = ((uint)SecondaryStat.GetHashCode()).ToString(), ClassID = "7442266D436C77AC", FieldType = "Class", FieldID = "4D42266D5ADB5956" });
                }
            }

            // Name: BlindResearch
            if (BlindResearch != false)
                fs.Write(new FSItem('P') { Name = "BlindResearch", FieldType = "Bool", FieldID = "73B7B6CF31130FD8", Value = BlindResearch.ToString() });

            // This object's closing record. The Load reading this object stops as soon as it reads
            // an 'E', so nested saves must close their own objects for the parent to continue
            // correctly.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

        }




        /// <summary>
        /// Load function in text file format
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="prg">ProgressCalc class</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] buffer = File.ReadAllBytes(fileName);
                // The whole file is read into memory first and then parsed from the buffer, unlike
                // LoadStr, which hands the file name to the loader.
                using (FileStringLoader fs = new FileStringLoader(buffer, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Load function in text file format
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="prg">ProgressCalc class</param>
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
        /// Load function in text file format
        /// </summary>
        /// <param name="sr">FileStringLoader class</param>
        public override void Load(FileStringLoader sr)
        {

            // Reads records until end of file or the first 'E' record, which closes this object.
            // Records are routed by FieldID, and a FieldID not listed here is passed over one
            // record at a time. Fields missing from the input keep their current values.
            while (!sr.EndFile)
            {

                FSItem append_item = sr.Read();

                if (append_item.Mode == 'E') // End Object or Class
                {
                    return;
                }

                switch (append_item.FieldID)
                {

                    case "31826FA7165422C5":  // ID
                        {
                            FSItem item = append_item;
                            // The value is taken only when the record has the expected field type.
                            // Otherwise the branch below reads forward to the 'E' carrying this
                            // field's ID, so a mistyped nested block is not mistaken for this
                            // object's fields.
                            if (append_item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") // End Object or Class
                                {
                                    break;
                                }
                                this.ID = item.AsLong();
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "31826FA7165422C5")) // End Object or Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                    }
                                    while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile);
                                }
                            }
                            break;
                        }

                    case "1759FEC925AAF072":  // AbItems
                        {
                            FSItem item = append_item;
                            // A list is recognised by its list type, field type and element
                            // ClassID. The record after the header holds the count, and the list
                            // is pre-filled with that many nulls, so unresolved or missing
                            // elements stay null at their index.
                            if (append_item.ListType == "List" && append_item.FieldType == "Class" && append_item.ClassID == "3B59FE6DC544EA69") // is List
                            {
                                item = sr.Read();
                                int Count = 0;
                                // An unparsable count leaves Count at 0, which produces an empty
                                // list.
                                int.TryParse(item.Value, out Count);
                                this.AbItems = new List<clAbilityItem>(new clAbilityItem[Count]);
                                for (int i = 0; i < Count; i++)
                                {
                                    item = sr.Read();
                                    // The list's end arriving early stops filling, and the
                                    // remaining slots keep their null.
                                    if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") // End Object or Class
                                    {
                                        break;
                                    }

                                    long staticObj_Id = 0;
                                    uint hashObj = 0;

                                    clAbilityItem tmp_val = null;

                                    // Each element is resolved in this order: a StaticID
                                    // registered in ClassCreator.StaticObjects, then an object
                                    // already loaded under the record's hash in sr.Objects, then,
                                    // only for a record that opens a nested object, a new
                                    // clAbilityItem. A 'P' record with Value "null" matches none
                                    // of these and leaves the slot null.
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticObj_Id);

                                    if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                        tmp_val = (clAbilityItem)ClassCreator.StaticObjects[staticObj_Id];

                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hashObj);
                                        if (hashObj != 0 && sr.Exists(hashObj))
                                            tmp_val = (clAbilityItem)sr.Objects[hashObj];
                                        else
                                        {
                                            if (item.Mode != 'P')
                                            {
                                                tmp_val = new clAbilityItem();
                                                // The new item is registered under its hash before
                                                // its Load runs, so any later hash-only record in
                                                // the file resolves to this instance.
                                                if (hashObj != 0)
                                                    sr.Objects[hashObj] = tmp_val;
                                                // The nested Load reads up to and including the
                                                // item's own 'E', so that end record never reaches
                                                // this loop.
                                                tmp_val.Load(sr);
                                            }
                                        }
                                    }
                                    this.AbItems[i] = tmp_val;
                                }
                            }

                            // After the elements, records are read forward to the list's own 'E'.
                            // Leaving it unread would make the outer loop take it as this object's
                            // end and return early. If the header did not match, the same loop
                            // passes over the whole block.
                            if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1759FEC925AAF072")) // End Object or Class
                            {
                                do
                                {
                                    item = sr.Read();
                                }
                                while ((item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                            }
                            break;
                        }

                    case "7682266D2A75EAF3":  // Name
                        {
                            FSItem item = append_item;
                            if (append_item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "7682266D2A75EAF3") // End Object or Class
                                {
                                    break;
                                }
                                // Name_TagID is parsed from the record carrying the Name field ID,
                                // as long as its field type is Long.
                                this.Name_TagID = item.AsLong();
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7682266D2A75EAF3")) // End Object or Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                    }
                                    while ((item.Mode != 'E' || item.FieldID != "7682266D2A75EAF3") && !sr.EndFile);
                                }
                            }
                            break;
                        }

                    case "29C2266D3BBC2471":  // Description
                        {
                            FSItem item = append_item;
                            if (append_item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "29C2266D3BBC2471") // End Object or Class
                                {
                                    break;
                                }
                                this.Description_TagID = item.AsLong();
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "29C2266D3BBC2471")) // End Object or Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                    }
                                    while ((item.Mode != 'E' || item.FieldID != "29C2266D3BBC2471") && !sr.EndFile);
                                }
                            }
                            break;
                        }

                    case "1902266D567B58BE":  // MainStat
                        {
                            FSItem item = append_item;
                            // A stat is accepted only when the record names the expected ClassID.
                            // A static or repeated stat arrives as a single 'P' record, and a
                            // first-seen stat arrives as an 'O' whose nested Load consumes
                            // everything up to its own 'E'.
                            if (append_item.FieldType == "Class" && append_item.ClassID == "7442266D436C77AC") // is Class
                            {
                                if (item.Mode == 'E' && item.FieldID == "1902266D567B58BE") // End Object or Class
                                {
                                    break;
                                }

                                long staticObj_Id = 0;
                                uint hashObj = 0;

                                clStatType tmp_val = null;

                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticObj_Id);

                                if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                    tmp_val = (clStatType)ClassCreator.StaticObjects[staticObj_Id];

                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hashObj);
                                    if (hashObj != 0 && sr.Exists(hashObj))
                                        tmp_val = (clStatType)sr.Objects[hashObj];
                                    else
                                    {
                                        // A 'P' record whose StaticID and hash both fail to
                                        // resolve creates nothing, so MainStat is set to null.
                                        if (item.Mode != 'P')
                                        {
                                            tmp_val = new clStatType();
                                            if (hashObj != 0)
                                                sr.Objects[hashObj] = tmp_val;
                                            tmp_val.Load(sr);
                                        }
                                    }
                                }
                                // The assignment replaces any previous MainStat, including with
                                // null when nothing resolved.
                                this.MainStat = tmp_val;
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1902266D567B58BE")) // End Object or Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                    }
                                    while ((item.Mode != 'E' || item.FieldID != "1902266D567B58BE") && !sr.EndFile);
                                }
                            }
                            break;
                        }

                    case "4D42266D5ADB5956":  // SecondaryStat
                        {
                            FSItem item = append_item;
                            // Same rules as MainStat, with this field's own FieldID in the
                            // end-record checks.
                            if (append_item.FieldType == "Class" && append_item.ClassID == "7442266D436C77AC") // is Class
                            {
                                if (item.Mode == 'E' && item.FieldID == "4D42266D5ADB5956") // End Object or Class
                                {
                                    break;
                                }

                                long staticObj_Id = 0;
                                uint hashObj = 0;

                                clStatType tmp_val = null;

                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticObj_Id);

                                if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                    tmp_val = (clStatType)ClassCreator.StaticObjects[staticObj_Id];

                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hashObj);
                                    if (hashObj != 0 && sr.Exists(hashObj))
                                        tmp_val = (clStatType)sr.Objects[hashObj];
                                    else
                                    {
                                        if (item.Mode != 'P')
                                        {
                                            tmp_val = new clStatType();
                                            if (hashObj != 0)
                                                sr.Objects[hashObj] = tmp_val;
                                            tmp_val.Load(sr);
                                        }
                                    }
                                }
                                this.SecondaryStat = tmp_val;
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4D42266D5ADB5956")) // End Object or Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                    }
                                    while ((item.Mode != 'E' || item.FieldID != "4D42266D5ADB5956") && !sr.EndFile);
                                }
                            }
                            break;
                        }

                    case "73B7B6CF31130FD8":  // BlindResearch
                        {
                            FSItem item = append_item;
                            if (append_item.FieldType == "Bool")
                            {
                                if (item.Mode == 'E' && item.FieldID == "73B7B6CF31130FD8") // End Object or Class
                                {
                                    break;
                                }
                                // Only a record of field type Bool is parsed; any other type is
                                // skipped up to this field's end record.
                                this.BlindResearch = item.AsBool();
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "73B7B6CF31130FD8")) // End Object or Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                    }
                                    while ((item.Mode != 'E' || item.FieldID != "73B7B6CF31130FD8") && !sr.EndFile);
                                }
                            }
                            break;
                        }
                }

            }
        }





        /// <summary>
        /// Parses the text, finds the "clSkillType" object under the root, and applies it only when
        /// that object has at least one field. The root is freed in the finally block whether or
        /// not patching throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var root_obj = sr.RootObject.ReadObject("clSkillType");

                    try
                    {
                        if (root_obj != null && root_obj.Fields != null && root_obj.Fields.Count > 0)
                        {
                            LoadMod(root_obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }

                }
            }
        }

        /// <summary>
        /// Patch semantics: only fields present in the input change, and everything else keeps its
        /// current value. This differs from Deserialize, which resets the list and the stats first.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            long staticObj_Id = 0;

            ReadItem objAr = null;
            ReadItem obj = null;

            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }

            objAr = sr.ReadObject("AbItems");
            if (objAr != null)
            {
                // Only AbItems entries with a nonzero StaticObjectID are used. Each one is matched
                // to an existing item by Static_ObjectID and patched in place, and entries without
                // an ID are ignored.
                foreach (var item in objAr.Fields)
                {
                    staticObj_Id = 0;
                    if (item.Value.Exists("StaticObjectID")) staticObj_Id = item.Value.ReadInt64("StaticObjectID");
                    if (staticObj_Id != 0)
                    {
                        clAbilityItem obj1 = null;

                        // This loop expects a non-null list.
                        foreach (clAbilityItem item2 in this.AbItems)
                            if (item2 != null && item2.Static_ObjectID == staticObj_Id)
                            {
                                obj1 = item2;
                                break;
                            }

                        if (obj1 != null)
                        {
                            obj1.LoadMod(item.Value);
                        }
                        else
                        {
                            // An unmatched static ID creates a new item only when the input also
                            // has an "AbItems" field. The new item is then appended to the
                            // existing list.
                            if (sr.Exists("AbItems"))
                            {
                                obj1 = new clAbilityItem();

                                obj1.LoadMod(item.Value);

                                this.AbItems.Add(obj1);

                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    obj1.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    // The new item is registered under its ID in both
                                    // ClassCreator.StaticObjects and
                                    // ClassCreator.AllStaticObjects, so static references
                                    // elsewhere resolve to this instance.
                                    ClassCreator.StaticObjects[obj1.clAbilityItem_ObjectID] = obj1;
                                    ClassCreator.AllStaticObjects[obj1.clAbilityItem_ObjectID] = obj1;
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

            if (sr.Exists("Description"))
            {
                this.Description_TagID = sr.ReadInt64("Description");
            }

            // With a ValueID the stat is re-pointed to the object registered in
            // ClassCreator.AllStaticObjects. The binary and text loaders use StaticObjects
            // instead. A zero or unregistered ValueID leaves MainStat unchanged.
            if (sr.Exists("MainStat"))
            {
                obj = sr.ReadObject("MainStat");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        staticObj_Id = obj.ReadInt64("ValueID");
                        if (staticObj_Id != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObj_Id))
                            this.MainStat = (clStatType)ClassCreator.AllStaticObjects[staticObj_Id];
                    }
                    else
                    {
                        // Without ValueID, the existing MainStat is updated in place.
                        this.MainStat.LoadMod(obj);
                    }
                }
            }

            if (sr.Exists("SecondaryStat"))
            {
                obj = sr.ReadObject("SecondaryStat");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        staticObj_Id = obj.ReadInt64("ValueID");
                        if (staticObj_Id != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObj_Id))
                            this.SecondaryStat = (clStatType)ClassCreator.AllStaticObjects[staticObj_Id];
                    }
                    else
                    {
                        // Patches the current SecondaryStat object itself, so every holder of a
                        // shared instance sees the change.
                        this.SecondaryStat.LoadMod(obj);
                    }
                }
            }

            if (sr.Exists("BlindResearch"))
            {
                // The flag changes only when the input contains it; otherwise the current value
                // stays.
                this.BlindResearch = sr.ReadBoolean("BlindResearch");
            }
        }






        /// <summary>
        /// Same parse, apply and free sequence as LoadMod(string), but it applies the narrower
        /// InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var root_obj = sr.RootObject.ReadObject("clSkillType");

                    try
                    {
                        if (root_obj != null && root_obj.Fields != null && root_obj.Fields.Count > 0)
                        {
                            InitMod(root_obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }

                }
            }
        }

        /// <summary>
        /// Narrower than LoadMod: ID, Name, Description and BlindResearch are not touched. Matched
        /// static AbItems get their own InitMod, and no items are created or registered. Stats are
        /// only re-pointed by ValueID, never patched in place.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

            long staticObj_Id = 0;

            ReadItem objAr = null;
            ReadItem obj = null;

            objAr = sr.ReadObject("AbItems");
            if (objAr != null)
            {
                foreach (var item in objAr.Fields)
                {
                    staticObj_Id = 0;
                    if (item.Value.Exists("StaticObjectID")) staticObj_Id = item.Value.ReadInt64("StaticObjectID");
                    if (staticObj_Id != 0)
                    {
                        clAbilityItem obj1 = null;

                        // As in LoadMod, a matched item is found by comparing Static_ObjectID with
                        // the entry's StaticObjectID, and only the first match is used.
                        foreach (clAbilityItem item2 in this.AbItems)
                            if (item2 != null && item2.Static_ObjectID == staticObj_Id)
                            {
                                obj1 = item2;
                                break;
                            }

                        if (obj1 != null)
                        {
                            obj1.InitMod(item.Value);
                        }
                    }
                }
            }

            if (sr.Exists("MainStat"))
            {
                obj = sr.ReadObject("MainStat");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        staticObj_Id = obj.ReadInt64("ValueID");
                        // A zero or unregistered ValueID leaves MainStat as it was.
                        if (staticObj_Id != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObj_Id))
                            this.MainStat = (clStatType)ClassCreator.AllStaticObjects[staticObj_Id];
                    }
                }
            }

            if (sr.Exists("SecondaryStat"))
            {
                obj = sr.ReadObject("SecondaryStat");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        staticObj_Id = obj.ReadInt64("ValueID");
                        if (staticObj_Id != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObj_Id))
                            this.SecondaryStat = (clStatType)ClassCreator.AllStaticObjects[staticObj_Id];
                    }
                }
            }
        }





        /// <summary>
        /// An empty tag name becomes "clSkillType", the tag the static Deserialize and LoadMod look
        /// for by default.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clSkillType";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// A null writer is replaced by a new one, but that writer is local, so its text is not
        /// returned to the caller.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clSkillType";

            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // The static Deserialize compares this ClassID with the same constant. Changing one
            // without the other makes deserialization return an empty object.
            sw.WriteField("ClassID", 2468577795889826115L);



            // Unlike the text Save, scalar fields are written even when zero.
            sw.WriteField("ID", ID);





            // Writes Count, then for each index either a ".ObjectID" field for a static item, or a
            // ".Hash" field plus the nested object the first time that hash appears. Null entries
            // write nothing, and Deserialize leaves those slots null because it pre-sizes the list
            // from Count.
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != (int)0)
                        {
                            sw.WriteField("AbItems" + "[" + i + "]" + ".ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbItems" + "[" + i + "]" + ".Hash", AbItems[i].GetHashCode());
                            // The hash is added to sw.ObjSet after the nested write, and later
                            // occurrences in the same writer emit only the ".Hash" field.
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems" + "[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }

            sw.WriteField("Name", Name_TagID);


            sw.WriteField("Description", Description_TagID);

            if (MainStat != null)
            {
                // A static stat writes only "MainStat.ObjectID". Any other stat writes
                // "MainStat.Hash" and, the first time its hash appears in this writer, the nested
                // object as well.
                if (MainStat.clStatType_ObjectID != (int)0)
                {
                    sw.WriteField("MainStat" + ".ObjectID", MainStat.clStatType_ObjectID);
                }
                else
                {
                    sw.WriteField("MainStat" + ".Hash", MainStat.GetHashCode());
                    if (!sw.ObjSet.Contains(MainStat.GetHashCode()))
                    {
                        MainStat.Serialize(sw, "MainStat");
                        sw.ObjSet.Add(MainStat.GetHashCode());
                    }
                }
            }

            if (SecondaryStat != null)
            {
                if (SecondaryStat.clStatType_ObjectID != (int)0)
                {
                    sw.WriteField("SecondaryStat" + ".ObjectID", SecondaryStat.clStatType_ObjectID);
                }
                else
                {
                    sw.WriteField("SecondaryStat" + ".Hash", SecondaryStat.GetHashCode());
                    if (!sw.ObjSet.Contains(SecondaryStat.GetHashCode()))
                    {
                        SecondaryStat.Serialize(sw, "SecondaryStat");
                        sw.ObjSet.Add(SecondaryStat.GetHashCode());
                    }
                }
            }

            sw.WriteField("BlindResearch", BlindResearch, false);


            // The end tag must match the opening tag_name for readers to find this object's
            // fields.
            sw.WriteEndObject(tag_name);
        }


        /// <summary>
        /// Returns null when the text has no root or the tag is missing or empty. When the ClassID
        /// does not match, it returns a new object whose fields were never loaded, rather than
        /// null.
        /// </summary>
        public static clSkillType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clSkillType";

            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var rootObj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
                        {

                            clSkillType tmpObj = new clSkillType();

                            // The stored ClassID is compared with the constant Serialize writes
                            // before any field is read into the new object.
                            long classID = rootObj.ReadInt64("ClassID");

                            if (classID == 2468577795889826115L) // Correct ClassID
                                tmpObj.Deserialize(rootObj, isStatic);

                            return tmpObj;

                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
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
        /// Replace semantics: the list is reset to empty and both stats to null before reading, so
        /// anything absent from the input ends up empty or null. A null sr leaves just that reset
        /// state.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();

            MainStat = null;

            SecondaryStat = null;

            if (sr != null)
            {
                int objHashCode = 0;
                long staticObj_Id = 0;

                ReadItem objAr = null;

                // The non-short-circuit & evaluates Exists every time, but the static ID is read
                // only when isStatic is true. An existing entry in AllStaticObjects under the same
                // ID is not overwritten.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clSkillType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clSkillType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clSkillType_ObjectID))
                        ClassCreator.AllStaticObjects[clSkillType_ObjectID] = this;
                }

                ID = sr.ReadInt64("ID");

                objAr = sr.ReadObject("AbItems");
                if (objAr != null)
                {
                    var cnt = objAr.ReadInt32("Count");
                    // Pre-sizing to Count keeps each element at its written index; slots that
                    // match no field stay null.
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                    for (int i = 0; i < cnt; i++)
                    {
                        // Elements are resolved by a ".ObjectID" field looked up in
                        // ClassCreator.StaticObjects. Failing that, a ".Hash" already seen by the
                        // string reader reuses that object; otherwise a new item is read from the
                        // nested object of the same indexed name.
                        if (objAr.Exists("AbItems" + "[" + i + "]" + ".ObjectID"))
                        {
                            staticObj_Id = objAr.ReadInt64("AbItems" + "[" + i + "]" + ".ObjectID");
                            if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticObj_Id];
                        }
                        else
                        {
                            if (objAr.Exists("AbItems" + "[" + i + "]") || objAr.Exists("AbItems" + "[" + i + "]" + ".Hash"))
                            {
                                objHashCode = objAr.ReadInt32("AbItems" + "[" + i + "]" + ".Hash");
                                if (objHashCode != 0 && objAr.StringReader.Exists(objHashCode))
                                {
                                    this.AbItems[i] = (clAbilityItem)objAr.StringReader.Objects[objHashCode];
                                }
                                else
                                {
                                    this.AbItems[i] = new clAbilityItem();
                                    ReadItem obj1 = objAr.ReadObject("AbItems" + "[" + i + "]");
                                    this.AbItems[i].Deserialize(obj1, isStatic);
                                    // The new item is recorded under its hash only after its own
                                    // Deserialize returns, and only for a nonzero hash.
                                    if (objHashCode != 0) objAr.StringReader.Objects[objHashCode] = this.AbItems[i];
                                }
                            }
                        }
                    }
                }


                // Name and Description are read unconditionally, with no Exists check, unlike the
                // reference fields.
                Name_TagID = sr.ReadInt64("Name");

                Description_TagID = sr.ReadInt64("Description");

                // MainStat resolution mirrors the list elements: a static ID first, then a hash
                // already read, then a new clStatType read from the nested "MainStat" object.
                if (sr.Exists("MainStat.ObjectID"))
                {
                    staticObj_Id = sr.ReadInt64("MainStat.ObjectID");
                    if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                        this.MainStat = (clStatType)ClassCreator.StaticObjects[staticObj_Id];
                }
                else
                {
                    if (sr.Exists("MainStat") || sr.Exists("MainStat.Hash"))
                    {
                        objHashCode = sr.ReadInt32("MainStat.Hash");
                        if (objHashCode != 0 && sr.StringReader.Exists(objHashCode))
                        {
                            this.MainStat = (clStatType)sr.StringReader.Objects[objHashCode];
                        }
                        else
                        {
                            this.MainStat = new clStatType();
                            ReadItem obj1 = sr.ReadObject("MainStat");
                            this.MainStat.Deserialize(obj1, isStatic);
                            // A zero hash stores nothing, so a later reference to the same hash
                            // would not find this object.
                            if (objHashCode != 0) sr.StringReader.Objects[objHashCode] = this.MainStat;
                        }
                    }
                }

                // SecondaryStat follows the same three-step resolution as MainStat, using its own
                // field names.
                if (sr.Exists("SecondaryStat.ObjectID"))
                {
                    staticObj_Id = sr.ReadInt64("SecondaryStat.ObjectID");
                    if (staticObj_Id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj_Id))
                        this.SecondaryStat = (clStatType)ClassCreator.StaticObjects[staticObj_Id];
                }
                else
                {
                    if (sr.Exists("SecondaryStat") || sr.Exists("SecondaryStat.Hash"))
                    {
                        objHashCode = sr.ReadInt32("SecondaryStat.Hash");
                        if (objHashCode != 0 && sr.StringReader.Exists(objHashCode))
                        {
                            this.SecondaryStat = (clStatType)sr.StringReader.Objects[objHashCode];
                        }
                        else
                        {
                            this.SecondaryStat = new clStatType();
                            ReadItem obj1 = sr.ReadObject("SecondaryStat");
                            this.SecondaryStat.Deserialize(obj1, isStatic);
                            if (objHashCode != 0) sr.StringReader.Objects[objHashCode] = this.SecondaryStat;
                        }
                    }
                }


                // Read without an Exists check, like the tag keys.
                BlindResearch = sr.ReadBoolean("BlindResearch");
            }
        }

        #endregion


    }

}
