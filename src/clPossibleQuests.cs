/*
 * Keeps a list of BaseObject entries, together with the ID and AbItems members it inherits, and
 * carries that state through five storage forms: a plain binary stream, a version-tolerant binary
 * stream whose fields are tagged and carry end offsets, a FileString item stream, modification
 * data read through GStringReader, and a tagged text form written with GStringWriter. Each writer
 * stores a list element in one of three ways: as a null marker, as a reference to a registered
 * static object by its ID, or as an identity hash whose full body follows only the first time that
 * writer meets it, so shared elements are stored once. The readers keep a table keyed by that hash
 * and return the same instance for repeats, and the binary and FileString readers register a new
 * instance before reading its body. In every form the read order must mirror the write order, and
 * the static ReadField table is used only by the version-tolerant reader.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// The two lists are handled the same way in every format; AbItems elements are built as
    /// clAbilityItem, while Objects elements are built by class name in the binary readers and as
    /// plain BaseObject in the FileString, mod and text readers.
    /// </summary>
    public class clPossibleQuests : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Static hook shared by all instances. Only the parameterless constructor raises it, so
        /// the deserialize helpers raise it too, but the copy constructor and Clone do not.
        /// </summary>
        public static Action<clPossibleQuests> OnObjectCreated;

        /// <summary>
        /// Signature of one entry in ReadField: it reads a single field's payload from the reader,
        /// which is positioned just past that field's header, and stores the value on obj.
        /// </summary>
        private delegate void DReadclPossibleQuestsField(GBufferReader br, clPossibleQuests obj);
        /// <summary>
        /// Non-zero only when Deserialize ran with isStatic and found a StaticObjectID.
        /// Static_ObjectID exposes it, and that is the value the list writers below test when
        /// deciding between writing a reference and writing a full body.
        /// </summary>
        public long clPossibleQuests_ObjectID = 0;
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. Each field is stored
        /// under two string keys that map to the same delegate: a hash built from a pair of numbers
        /// and a hash built from the field's name and type text. DeserializeFieldVersionSafe tries
        /// the first key and falls back to the second.
        /// </summary>
        private static Dictionary<string, DReadclPossibleQuestsField> ReadField = new Dictionary<string, DReadclPossibleQuestsField>();
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// A value of 0 means "not static", which makes every writer in this file store the element
        /// in full rather than by reference.
        /// </summary>
        public override long Static_ObjectID => clPossibleQuests_ObjectID;

        /// <summary>
        /// Starts as an empty list for each new instance. It becomes null after Clear, after a
        /// binary read of count -1, after Deserialize finds no "Objects" entry, or after copying
        /// from an object whose list was null.
        /// </summary>
        public List<BaseObject> Objects = new List<BaseObject>();

        /// <summary>
        /// Runs once per process, before the first use of the type, so ReadField is complete before
        /// any version-safe read.
        /// </summary>
        static clPossibleQuests()
        {
            #region read fields
            DReadclPossibleQuestsField dreadField;

            // The chained assignment stores one delegate under both keys. If a key is changed
            // here, the matching Utils.GetHash call in SerializeBinVersionSafe must change with
            // it, or saved data for that field is skipped as unknown.
            ReadField[Utils.GetHash("ID", "long")] =
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = dreadField = delegate (GBufferReader br, clPossibleQuests obj)
            {
                // Reads the long that SerializeBinVersionSafe writes between the field header and
                // the patched end offset.
                obj.ID = br.ReadInt64();
            };

            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] =
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = dreadField = delegate (GBufferReader br, clPossibleQuests obj)
            {
                int hash1 = 0;
                int count1 = 0;
                // A count of -1 restores a null list, while 0 gives a new empty list, so null and
                // empty survive the round trip as different states.
                count1 = br.ReadInt32();
                if (count1 == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int Index = 0; Index < count1; Index++)
                    {
                        // Element marker: -1 is a null slot, -2 means a long static ID follows,
                        // and any other value is the element's identity hash from the writer.
                        hash1 = br.ReadInt32();
                        if (hash1 == -1) obj.AbItems.Add(null);
                        else if (hash1 == -2)
                        {
                            long staticID1 = br.ReadInt64();
                            // If the static ID is not registered in ClassCreator.StaticObjects,
                            // null is added so that later elements keep their positions.
                            if (staticID1 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID1)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID1]);
                            else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(hash1)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash1));
                        else
                        {
                            // First time this hash appears: the writer put the class name right
                            // after the hash, followed by the element's own version-safe body.
                            // ClassCreator builds the object from that name.
                            clAbilityItem instance1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (instance1 != null)
                            {
                                // Registered before its body is read, so a reference to the same
                                // hash nested inside that body resolves to this instance instead
                                // of building a second one.
                                br.AddToReadObject(hash1, instance1);
                                // The nested body must be read version-safe here, because
                                // SerializeBinVersionSafe writes nested elements in that form.
                                instance1.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(instance1);
                        }
                    }
                }
            };

            ReadField[Utils.GetHash("Objects", "List<BaseObject>")] =
            ReadField[Utils.GetHash(808802266797790060L, 3279256004817334119L)] = dreadField = delegate (GBufferReader br, clPossibleQuests obj)
            {
                int hash56 = 0;
                int count56 = 0;
                // Same layout as AbItems: -1 for a null list, otherwise a count followed by one
                // marker per element.
                count56 = br.ReadInt32();
                if (count56 == -1) obj.Objects = null;
                else
                {
                    obj.Objects = new List<BaseObject>();
                    for (int Index56 = 0; Index56 < count56; Index56++)
                    {
                        hash56 = br.ReadInt32();
                        if (hash56 == -1) obj.Objects.Add(null);
                        else if (hash56 == -2)
                        {
                            long staticID56 = br.ReadInt64();
                            // Static references resolve through the same registry as AbItems; an
                            // unknown ID becomes a null slot.
                            if (staticID56 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID56)) obj.Objects.Add((BaseObject)ClassCreator.StaticObjects[staticID56]);
                            else obj.Objects.Add(null);
                        }
                        else if (br.ContainReadObject(hash56)) obj.Objects.Add((BaseObject)br.GetReadObject(hash56));
                        else
                        {
                            // The concrete type comes from the class name in the stream, so a
                            // subclass of BaseObject comes back as that subclass as long as
                            // ClassCreator knows the name.
                            BaseObject instance56 = ClassCreator.Create(br.ReadString()) as BaseObject;
                            if (instance56 != null)
                            {
                                // Registering before the body is read keeps self-references and
                                // back-references pointing at this one instance.
                                br.AddToReadObject(hash56, instance56);
                                instance56.DeserializeBinVersionSafe(br);
                            }
                            obj.Objects.Add(instance56);
                        }
                    }
                }
            };

            #endregion
        }

        /// <summary>
        /// DeserializeObject and DeserializeObjectVersionSafe call this before any field is read,
        /// so subscribers see an instance that still has its default values.
        /// </summary>
        public clPossibleQuests()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes false to the base whatever goInDeep is, so a deep request is not forwarded
            // from here.
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, the goInDeep flag is forwarded unchanged.
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clPossibleQuests()
        {
        }

        /// <summary>
        /// Shallow copy: afterwards both objects point to the same list instances, so adding to,
        /// removing from or clearing a list through either one shows through the other. A null
        /// argument leaves this object unchanged, and clPossibleQuests_ObjectID is not copied.
        /// </summary>
        public void CopyFrom(clPossibleQuests obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            Objects = obj.Objects;
        }

        /// <summary>
        /// Copy constructor behind Clone. The copy gets a fresh ID, and each list is rebuilt
        /// element by element: static elements are shared, other elements are copied, and null
        /// slots stay null.
        /// </summary>
        public clPossibleQuests(clPossibleQuests obj)
        {
            // With a null source the instance keeps its defaults: Objects stays the empty list
            // from its initializer, and OnObjectCreated is not raised on any path through this
            // constructor.
            if (obj == null) return;
            // The copy never keeps the source's ID; a new one comes from Uin.NewUIN.
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // An element counts as static when its Static_ObjectID is a key in
                        // ClassCreator.StaticObjects. For example, an item registered under 12 is
                        // shared by source and copy, while an unregistered item is copied through
                        // its own copy constructor.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Each non-static item gets its own copy, so an item that appears
                            // twice in the source list becomes two separate copies here.
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else AbItems.Add(null);
                }
            }
            else AbItems = null;

            if (obj.Objects != null)
            {
                Objects = new List<BaseObject>();
                for (int i = 0; i < obj.Objects.Count; i++)
                {
                    if (obj.Objects[i] != null)
                    {
                        // Same static test as for AbItems: registered elements are shared by
                        // reference.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Objects[i].Static_ObjectID))
                        {
                            Objects.Add(obj.Objects[i]);
                        }
                        else
                        {
                            // A non-static element here is copied through the BaseObject copy
                            // constructor.
                            Objects.Add(new BaseObject(obj.Objects[i]));
                        }
                    }
                    else Objects.Add(null);
                }
            }
            else Objects = null;
        }
        /// <summary>
        /// Empties the Objects list before dropping it. A list shared through CopyFrom is therefore
        /// emptied for the other owner as well. AbItems is left to base.Clear.
        /// </summary>
        public override void Clear()
        {
            if (Objects != null)
            {
                // The list is cleared in place, not just dropped, so any other holder of the same
                // list object sees it empty.
                Objects.Clear();
                Objects = null;
            }
            base.Clear();
        }
        #region Clone and Copy Logic

        /// <summary>
        /// Copies through the copy constructor, so the static-sharing rule and the new ID apply.
        /// </summary>
        public clPossibleQuests Clone()
        {
            return new clPossibleQuests(this);
        }
        #endregion

        #region Serialize Bin
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the plain, order-dependent binary form; read it back only with
            // DeserializeFromBinFile.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            // The same bytes as SerializeBin, passed through Utils.CompressData; read them back
            // with DeserializeFromBinFileZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            // The writer is disposed when the block exits, after ToArray has taken the bytes. Each
            // call starts a fresh writer, so the saved-object set starts empty.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Compresses the complete buffer only after every field has been written.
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
        /// Layout: class name, ID, then each list as -1 or a count followed by element markers.
        /// There are no field tags, so DeserializeBin must read in exactly this order, and adding
        /// or reordering fields makes previously saved data unreadable with DeserializeBin.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            #region write fields

            // The class name comes first so that the byte[] readers can skip it, and so that a
            // parent list reader can create the right type through ClassCreator.Create.
            bw.Write("clPossibleQuests"); // ClassName

            // Written unconditionally, so a zero ID also takes up space in the stream.
            bw.Write(ID); //long

            // -1 stands for a null list, which is distinct from an empty list written as count 0.
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int Index = 0; Index < AbItems.Count; Index++)
                {
                    // Element markers are -1 for null, -2 followed by the static ID, or the
                    // element's HashID. The reader relies on a real HashID never being -1 or -2.
                    if (AbItems[Index] == null) bw.Write(-1);
                    else if (AbItems[Index].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[Index].Static_ObjectID);
                    }
                    else
                    {
                        // HashID is the identity key. For example, if the same item sits at index
                        // 0 and index 3, index 0 writes the hash and the full body, index 3 writes
                        // only the hash, and the reader hands back the same instance for both.
                        int hash = AbItems[Index].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            // The element is marked as saved before its body is written, so a
                            // reference back to it from inside that body writes only the hash
                            // instead of recursing.
                            bw.AddToSaveObject(hash);
                            // Nested elements use the plain form too, matching DeserializeBin,
                            // which reads nested bodies with DeserializeBin.
                            AbItems[Index].SerializeBin(bw);
                        }
                    }
                }
            }

            // Same encoding as AbItems; its position after AbItems is fixed by DeserializeBin.
            if (Objects == null) bw.Write(-1);
            else
            {
                bw.Write(Objects.Count);
                for (int Index = 0; Index < Objects.Count; Index++)
                {
                    if (Objects[Index] == null) bw.Write(-1);
                    else if (Objects[Index].Static_ObjectID != 0)
                    {
                        // A static element is written as the -2 marker plus its ID only, so its
                        // own fields are not stored in this stream.
                        bw.Write(-2);
                        bw.Write(Objects[Index].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Objects[Index].HashID;
                        bw.Write(hash);
                        // The saved-object set belongs to this writer, so identity sharing covers
                        // both lists and every nested body in the same stream.
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Objects[Index].SerializeBin(bw);
                        }
                    }
                }
            }

            #endregion

        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the tagged form, which DeserializeFromBinFileVersionSafe can read even after
            // fields are added or removed.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compressed tagged form; read it back with DeserializeFromBinFileVersionSafeZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                // Fills a fresh writer, so the saved-object set starts empty for each call.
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
        /// Each field is written as a block: the numeric-key hash, the name-key hash, an end-offset
        /// placeholder, the payload, and then the placeholder is patched. The reader tries the keys
        /// in that order and uses the end offset to skip fields it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            #region write fields

            bw.Write("clPossibleQuests"); // ClassName

            // The reader runs exactly this many field blocks, so the number must change whenever a
            // block is added or removed.
            bw.Write(3);  // count all fields

            #region ID

            // These two header strings must equal the two ReadField keys registered for the field
            // in the static constructor.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // Reserves a slot at the current position that is later overwritten with the field's
            // end offset.
            int posID = bw.Position;
            bw.Write(posID);

            bw.Write(ID); //long


            // For example, if the placeholder sits at 40 and the payload ends at 52, then 52 is
            // written at 40 and writing resumes at 52.
            int posIDEnd = bw.Position;
            // Seeking back is needed because the end offset is only known once the payload has
            // been written.
            bw.Position = posID;
            bw.Write(posIDEnd);
            // Returning to the end keeps the next block from overwriting this one.
            bw.Position = posIDEnd;

            #endregion

            #region AbItems

            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            // posID is reused for each block and must be taken afresh before every placeholder.
            posID = bw.Position;
            bw.Write(posID);

            // The payload uses the same null, static and hash markers as the plain form.
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int Index = 0; Index < AbItems.Count; Index++)
                {
                    if (AbItems[Index] == null) bw.Write(-1);
                    else if (AbItems[Index].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[Index].Static_ObjectID);
                    }
                    else
                    {
                        int hash = AbItems[Index].HashID;
                        bw.Write(hash);
                        // Identity sharing works here as in SerializeBin: a repeated element
                        // writes only its hash.
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            // Nested bodies are written version-safe, matching the ReadField
                            // delegate, which reads them with DeserializeBinVersionSafe. Mixing
                            // the two forms misaligns the stream.
                            AbItems[Index].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // Patches this block's end offset so that a reader unaware of AbItems can jump over
            // the whole list.
            posIDEnd = bw.Position;
            bw.Position = posID;
            bw.Write(posIDEnd);
            bw.Position = posIDEnd;

            #endregion

            #region Objects

            // The keys must match the Objects entry in ReadField.
            bw.Write(Utils.GetHash(808802266797790060L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Objects", "List<BaseObject>"));
            posID = bw.Position;
            bw.Write(posID);

            if (Objects == null) bw.Write(-1);
            else
            {
                bw.Write(Objects.Count);
                for (int Index = 0; Index < Objects.Count; Index++)
                {
                    if (Objects[Index] == null) bw.Write(-1);
                    else if (Objects[Index].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Objects[Index].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Objects[Index].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            // Same rule as AbItems: the nested body is written in version-safe
                            // form.
                            Objects[Index].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // Patching the final block leaves the writer positioned at the end of the data.
            posIDEnd = bw.Position;
            bw.Position = posID;
            bw.Write(posIDEnd);
            bw.Position = posIDEnd;

            #endregion

            #endregion

        }
        #endregion

        #region Deserialize Bin

        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored without any signal, and the object keeps its current
            // state.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the data first, then reads it exactly as DeserializeFromBinFile
                // does.
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name string that SerializeBin writes first.
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            // The data must come from SerializeBinZip or SerializeToBinFileZip.
            byte[] unzipdata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unzipdata))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to be past the class name. It reads ID, AbItems and Objects in
        /// SerializeBin order, and lists are replaced rather than merged.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            #region read fields
            // hash1 and count1 are reused for both lists; each value is read fresh before use.
            int hash1 = 0;
            int count1 = 0;
            ID = br.ReadInt64();

            count1 = br.ReadInt32();
            // -1 gives a null list, and any other count starts a new list that replaces the old
            // one.
            if (count1 == -1) AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int Index = 0; Index < count1; Index++)
                {
                    // -1 adds null, -2 reads a static ID, and any other value is an identity hash.
                    hash1 = br.ReadInt32();
                    if (hash1 == -1) AbItems.Add(null);
                    else if (hash1 == -2)
                    {
                        long staticID1 = br.ReadInt64();
                        // A static ID that is zero or unregistered adds null, which keeps later
                        // indices aligned.
                        if (staticID1 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID1)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID1]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(hash1)) AbItems.Add((clAbilityItem)br.GetReadObject(hash1));
                    else
                    {
                        // The class name follows the hash only on the hash's first appearance in
                        // the stream.
                        clAbilityItem instance1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (instance1 != null)
                        {
                            // Registered before its body is read, so references to the same hash
                            // inside the body resolve to it.
                            br.AddToReadObject(hash1, instance1);
                            // Plain form, matching SerializeBin.
                            instance1.DeserializeBin(br);
                        }
                        AbItems.Add(instance1);
                    }
                }
            }

            // Reads the Objects count after all AbItems data, as SerializeBin wrote it.
            count1 = br.ReadInt32();
            if (count1 == -1) Objects = null;
            else
            {
                Objects = new List<BaseObject>();
                for (int Index = 0; Index < count1; Index++)
                {
                    hash1 = br.ReadInt32();
                    if (hash1 == -1) Objects.Add(null);
                    else if (hash1 == -2)
                    {
                        long staticID1 = br.ReadInt64();
                        if (staticID1 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID1)) Objects.Add((BaseObject)ClassCreator.StaticObjects[staticID1]);
                        else Objects.Add(null);
                    }
                    else if (br.ContainReadObject(hash1)) Objects.Add((BaseObject)br.GetReadObject(hash1));
                    else
                    {
                        // A hash not seen before: the object is built from the class name in the
                        // stream, so subclasses are kept.
                        BaseObject instance1 = ClassCreator.Create(br.ReadString()) as BaseObject;
                        if (instance1 != null)
                        {
                            br.AddToReadObject(hash1, instance1);
                            // Register-then-read, as for AbItems.
                            instance1.DeserializeBin(br);
                        }
                        Objects.Add(instance1);
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Skips the class name and fills a new instance in the plain form.
        /// </summary>
        public static clPossibleQuests DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clPossibleQuests DeserializeObject(GBufferReader br)
        {
            // The parameterless constructor raises OnObjectCreated before the data is read.
            clPossibleQuests instance = new clPossibleQuests();
            instance.DeserializeBin(br);
            return instance;
        }
        /// <summary>
        /// Reads the field count and then that many blocks. Any exception stops the read, is logged
        /// through Error.AddError and makes the method return false; fields already read keep their
        /// new values, and later ones keep their old values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool retValue = true;
            try
            {
                // The count written by SerializeBinVersionSafe, which is 3 for data from this
                // writer.
                int wCount = br.ReadInt32();
                for (int i = 0; i < wCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                retValue = false;
                Error.AddError(ex.Message, "");
            }
            return retValue;
        }

        /// <summary>
        /// Reads one block header, then dispatches. If neither key is known, the block is skipped.
        /// For example, a block written for a field this type does not have logs two errors, and
        /// the reader jumps to its end offset so the next block lines up.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHashName = br.ReadString(); // HashName
            string fieldName = br.ReadString(); // Name
            // Used only when the field is unknown; a known field's delegate consumes its payload
            // itself.
            int endPosition = br.ReadInt32(); // endPosition
            // The numeric-key hash is tried first because it is the first header string the writer
            // emits.
            if (ReadField.ContainsKey(fieldHashName)) ReadField[fieldHashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clPossibleQuests." + fieldName + " not found. Try load by hashName...", "");
                // The fallback looks up the second header string, the one built from the name and
                // type.
                if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clPossibleQuests." + fieldName + " not found. Goto next field.", "");
                    // Jumps past the unknown payload using the offset patched in by the writer.
                    br.Position = endPosition;
                }
            }
        }


        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file and then runs the tagged reader; a missing file is
                // ignored.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The DeserializeBinVersionSafe overload called here has no return value, so
                // nothing reports whether the read failed.
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name string before reading the field count.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses first, then reads as DeserializeBinVersionSafe(byte[]).
            byte[] unzipdata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unzipdata))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clPossibleQuests DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name and builds a new instance from the tagged form.
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clPossibleQuests DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The instance is returned even if the read failed, in which case it holds whatever
            // fields were read before the failure.
            clPossibleQuests instance = new clPossibleQuests();
            instance.DeserializeBinVersionSafe(br);
            return instance;
        }


        #endregion

        #region Calc progress

        /// <summary>
        /// Counts the items Save will write so that the progress maximum is set before saving. For
        /// example, with a non-zero ID, an AbItems list holding one null and one static item, and
        /// Objects null, the steps are 1 + 1 + 2 + 1 + 1 + 1 + 1 = 8.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {

            // One step for the opening object item that Save writes.
            pc.MaxValue += 1;
            // Save writes ID only when it is non-zero, so it is counted only then.
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                // These two steps stand for the list header item and its Count item.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static item becomes a single reference item in Save.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // pc.ObjSet is shared through the recursion, so an item reached twice
                            // is expanded once and counted as a single hash item the second time,
                            // matching what Save writes.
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
                // One step for the list's end item.
                pc.IncMax(1);
            }
            if (Objects != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Objects.Count; i++)
                {
                    if (Objects[i] != null)
                    {
                        // Objects elements are tested on Static_ObjectID, matching Save.
                        if (Objects[i].Static_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // An element reached a second time counts as one hash-only item, the
                            // same way fs.ObjSet works in Save.
                            if (!pc.ObjSet.Contains(Objects[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Objects[i].GetHashCode());
                                Objects[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            // One step for the closing end item of this object.
            pc.MaxValue += 1;
        }
        #endregion
        #region Save and Load FileString

        #region write as fs
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before the saver starts so that progress can be reported
            // against it.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root call passes a non-empty objID and the object's hash code as unsigned
                // text; that hash is what later references to this object use.
                Save(fs, "clPossibleQuests", "1D3971140F011D5E", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            // The file is written only after the saver has been disposed and its bytes collected.
            File.WriteAllBytes(fileName, data);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Hands the file name to the FileStringSaver instead of writing bytes here.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clPossibleQuests", "1D3971140F011D5E", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an opening item, one item per stored field, and a closing item with FieldID
        /// objID. With a non-empty objID the header also carries the class and field IDs; nested
        /// elements are saved with an empty objID, so their header carries only the name, key and
        /// hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1D3971140F011D5E", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            #region write fields

            #region ID
            // A zero ID writes nothing, so Load leaves ID at whatever value it already had.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }

            #endregion

            #region AbItems
            // A null list writes nothing and Load leaves the field alone. An empty list writes a
            // header, a Count of 0 and an end item.
            if (AbItems != null)
            {
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                // Load reads this item right after the header to size the list.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int Index = 0; Index < AbItems.Count; Index++)
                {
                    if (AbItems[Index] != null)
                    {
                        // A static item is written as a single item carrying only its static ID.
                        if (AbItems[Index].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + Index + "]", StaticID = AbItems[Index].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first time an item is met it is saved in full; later occurrences
                            // write a 'P' item with just its hash, which Load resolves through
                            // sr.Objects. fs.ObjSet is shared by the whole save, so this covers
                            // both lists.
                            if (!fs.ObjSet.Contains(AbItems[Index].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[Index].GetHashCode());
                                AbItems[Index].Save(fs, "AbItems[" + Index + "]", "", ((uint)AbItems[Index].GetHashCode()).ToString(), "");
                            }
                            else fs.Write(new FSItem('P') { Name = "AbItems[" + Index + "]", Hash = ((uint)AbItems[Index].GetHashCode()).ToString() });
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "AbItems[" + Index + "]", Value = "null" });
                }
                // The end item carries the list's FieldID, which Load scans for when skipping.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            #endregion

            #region Objects
            if (Objects != null)
            {
                fs.Write(new FSItem('O') { Name = "Objects", FieldID = "0B3971605E03536C", ListType = "List", FieldType = "Class", ClassID = "2D8241F64EB42F67", Hash = ((uint)Objects.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Objects.Count.ToString() });
                for (int Index = 0; Index < Objects.Count; Index++)
                {
                    if (Objects[Index] != null)
                    {
                        // Static elements are recognised by Static_ObjectID here.
                        if (Objects[Index].Static_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Objects[" + Index + "]", StaticID = Objects[Index].Static_ObjectID.ToString() });
                        }
                        else
                        {
                            // The same first-full, then-hash-only rule as for AbItems.
                            if (!fs.ObjSet.Contains(Objects[Index].GetHashCode()))
                            {
                                fs.ObjSet.Add(Objects[Index].GetHashCode());
                                Objects[Index].Save(fs, "Objects[" + Index + "]", "", ((uint)Objects[Index].GetHashCode()).ToString(), "");
                            }
                            else fs.Write(new FSItem('P') { Name = "Objects[" + Index + "]", Hash = ((uint)Objects[Index].GetHashCode()).ToString() });
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "Objects[" + Index + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Objects", FieldID = "0B3971605E03536C" });
            }
            #endregion
            #endregion

            // This end item is what makes Load return for this object.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        #endregion

        #region read as fs

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file is ignored and the object is left unchanged.
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // The file name goes to the loader; the wrapper returns without any signal when
                // the file does not exist.
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until an end item at this level or the end of input, dispatching on FieldID.
        /// Item IDs not listed in the switch are read and ignored one at a time, and fields that
        /// are not in the stream keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            FSItem item;
            while (!sr.EndFile)
            {
                item = sr.Read();
                // Nested objects consume their own end items inside their Load, so the first end
                // item seen here closes this object.
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {

                    #region ID
                    case "31826FA7165422C5":
                        // An ID item of a different FieldType is not read as a value; instead the
                        // loader reads forward to the end item carrying this FieldID, or to the
                        // end of input.
                        if (item.FieldType == "Long")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5")) ID = item.AsLong();
                        }
                        else
                        {
                            if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "31826FA7165422C5"))
                            {
                                do
                                {
                                    item = sr.Read();
                                } while ((item.Mode != 'E' || (item.FieldID != "31826FA7165422C5")) && !sr.EndFile);
                            }
                        }
                        break;
                    #endregion

                    #region AbItems
                    case "1759FEC925AAF072":
                        // The list is read only if its header matches the expected list type and
                        // ClassID; otherwise it is skipped to its end item below.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                        {
                            item = sr.Read();  // read Count:int
                            // A Count that cannot be parsed becomes 0, which gives an empty list.
                            int.TryParse(item.Value, out int count1);
                            // The list is pre-filled with nulls so that elements land by index;
                            // slots that are never filled stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[count1]);
                            for (int Index = 0; Index < count1; Index++)
                            {
                                item = sr.Read();  // read list Item 
                                // An end item that arrives early stops the loop and leaves the
                                // remaining slots null. Because item is then that end item, the
                                // skip below does not run.
                                if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break; // Error - no list item found...

                                #region get object from StaticObject 
                                long staticObjectID = 0;
                                uint objHash = 0;
                                clAbilityItem obj = null;
                                // Resolution order is: registered static object first, then an
                                // object already loaded under the same hash, and only then a new
                                // object.
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticObjectID);
                                if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) obj = (clAbilityItem)ClassCreator.StaticObjects[staticObjectID];
                                else
                                {
                                    #endregion

                                    #region get object from sr.Objects 
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out objHash);
                                    // A repeated hash returns the instance created when that hash
                                    // was first loaded.
                                    if (objHash != 0 && sr.Exists(objHash)) obj = (clAbilityItem)sr.Objects[objHash];
                                    else
                                    {
                                        #endregion

                                        #region create obj 
                                        // Only a non-'P' item starts a nested object body. A 'P'
                                        // item whose hash or static ID is not known, or whose
                                        // value is "null", leaves the slot null.
                                        if (item.Mode != 'P')
                                        {
                                            obj = new clAbilityItem();
                                            // Registered before Load reads the body, so references
                                            // to the same hash inside it resolve to this instance.
                                            if (objHash != 0) sr.Objects[objHash] = obj;
                                            obj.Load(sr);
                                        }
                                        #endregion

                                    }
                                }
                                AbItems[Index] = obj;
                            }
                        }
                        // After a normal loop, item still holds the last element's item rather
                        // than the list's end item, so reading continues up to and including that
                        // end item. For example, with two nested elements, item is the second
                        // element's opening item, and the next read reaches the list's end item.
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1759FEC925AAF072"))
                        {
                            do
                            {
                                item = sr.Read();
                            } while ((item.Mode != 'E' || (item.FieldID != "1759FEC925AAF072")) && !sr.EndFile);
                        }
                        break;
                    #endregion

                    #region Objects
                    case "0B3971605E03536C":
                        // Header check as for AbItems, using the Objects ClassID.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2D8241F64EB42F67")
                        {
                            item = sr.Read();  // read Count:int
                            // A Count that fails to parse gives an empty, pre-sized list.
                            int.TryParse(item.Value, out int count56);
                            Objects = new List<BaseObject>(new BaseObject[count56]);
                            for (int Index = 0; Index < count56; Index++)
                            {
                                item = sr.Read();  // read list Item 
                                // An early end item leaves the remaining slots null.
                                if (item.Mode == 'E' && item.FieldID == "0B3971605E03536C") break; // Error - no list item found...

                                #region get object from StaticObject 
                                long staticObjectID = 0;
                                uint objHash = 0;
                                BaseObject obj = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticObjectID);
                                // Static references are checked first, against the shared
                                // registry.
                                if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) obj = (BaseObject)ClassCreator.StaticObjects[staticObjectID];
                                else
                                {
                                    #endregion

                                    #region get object from sr.Objects 
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out objHash);
                                    // Hash references resolve to objects already loaded earlier in
                                    // this same stream.
                                    if (objHash != 0 && sr.Exists(objHash)) obj = (BaseObject)sr.Objects[objHash];
                                    else
                                    {
                                        #endregion

                                        #region create obj 
                                        if (item.Mode != 'P')
                                        {
                                            // A new element here is always constructed as
                                            // BaseObject.
                                            obj = new BaseObject();
                                            // Registered before reading, so nested back-references
                                            // resolve.
                                            if (objHash != 0) sr.Objects[objHash] = obj;
                                            obj.Load(sr);
                                        }
                                        #endregion

                                    }
                                }
                                Objects[Index] = obj;
                            }
                        }
                        // Consumes the rest of the list through its end item so that the outer
                        // loop resumes at the next field.
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0B3971605E03536C"))
                        {
                            do
                            {
                                item = sr.Read();
                            } while ((item.Mode != 'E' || (item.FieldID != "0B3971605E03536C")) && !sr.EndFile);
                        }
                        break;
                    #endregion

                }
            }
        }

        #endregion

        #region Save and Load modification
        /// <summary>
        /// Parses the text, takes the child named after the class, and applies it only if that
        /// child has fields. RootObject.Free runs in finally whether or not applying throws, and
        /// exceptions are rethrown.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clPossibleQuests");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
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
        /// Applies changes on top of the current state: ID only when present, and list entries
        /// matched by StaticObjectID. Entries with no StaticObjectID, or with 0, are ignored, and
        /// existing elements are never removed.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long staticID;
            ReadItem obj = null;
            if (sr.Exists("ID"))
            {
                // ID changes only if the data contains it, unlike Deserialize, which always reads
                // it.
                ID = sr.ReadInt64("ID");
            }
            obj = sr.ReadObject("AbItems");
            if (obj != null)
            {
                foreach (var itm in obj.Fields)
                {
                    staticID = 0;
                    // An entry is matched only by a non-zero StaticObjectID.
                    if (itm.Value.Exists("StaticObjectID")) staticID = itm.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clAbilityItem el = null;
                        // Linear search for the first element whose Static_ObjectID equals the
                        // entry's ID; null slots are skipped.
                        foreach (clAbilityItem i in AbItems)
                        {
                            if (i != null && i.Static_ObjectID == staticID)
                            {
                                el = i;
                                break;
                            }
                        }
                        if (el != null)
                        {
                            // A matching element receives the nested changes itself.
                            el.LoadMod(itm.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                // When no element matches, a new item is built from the entry and
                                // appended.
                                el = new clAbilityItem();
                                el.LoadMod(itm.Value);
                                AbItems.Add(el);
                                if (itm.Value.Exists("StaticObjectID"))
                                {
                                    el.clAbilityItem_ObjectID = itm.Value.ReadInt64("StaticObjectID");
                                    // The new item is registered under its ID in both static
                                    // tables, replacing any entry already stored there.
                                    ClassCreator.StaticObjects[el.clAbilityItem_ObjectID] = el;
                                    ClassCreator.AllStaticObjects[el.clAbilityItem_ObjectID] = el;
                                }
                            }
                        }
                    }
                }
            }
            obj = sr.ReadObject("Objects");
            if (obj != null)
            {
                foreach (var itm in obj.Fields)
                {
                    staticID = 0;
                    // Objects entries are matched by StaticObjectID in the same way as AbItems.
                    if (itm.Value.Exists("StaticObjectID")) staticID = itm.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        BaseObject el = null;
                        foreach (BaseObject i in Objects)
                        {
                            if (i != null && i.Static_ObjectID == staticID)
                            {
                                el = i;
                                break;
                            }
                        }
                        if (el != null)
                        {
                            // A matched element applies the nested changes through its own
                            // LoadMod.
                            el.LoadMod(itm.Value);
                        }
                        else
                        {
                            if (sr.Exists("Objects"))
                            {
                                // An unmatched entry becomes a new BaseObject appended to the
                                // list.
                                el = new BaseObject();
                                el.LoadMod(itm.Value);
                                Objects.Add(el);
                                if (itm.Value.Exists("StaticObjectID"))
                                {
                                    el.BaseObject_ObjectID = itm.Value.ReadInt64("StaticObjectID");
                                    // Registered in both static tables under the ID read from the
                                    // entry.
                                    ClassCreator.StaticObjects[el.BaseObject_ObjectID] = el;
                                    ClassCreator.AllStaticObjects[el.BaseObject_ObjectID] = el;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The same parse, apply and free sequence as LoadMod(string), but it calls InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clPossibleQuests");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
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
        /// Narrower than LoadMod: it does not touch ID, and it only forwards entries to existing
        /// elements with a matching non-zero StaticObjectID. Unmatched entries are ignored and no
        /// element is added.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long staticID;
            ReadItem obj = null;
            obj = sr.ReadObject("AbItems");
            if (obj != null)
            {
                foreach (var itm in obj.Fields)
                {
                    staticID = 0;
                    if (itm.Value.Exists("StaticObjectID")) staticID = itm.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clAbilityItem el = null;
                        // The first element whose Static_ObjectID matches is the only one updated.
                        foreach (clAbilityItem i in AbItems)
                        {
                            if (i != null && i.Static_ObjectID == staticID)
                            {
                                el = i;
                                break;
                            }
                        }
                        if (el != null)
                        {
                            el.InitMod(itm.Value);
                        }
                    }
                }
            }
            obj = sr.ReadObject("Objects");
            if (obj != null)
            {
                foreach (var itm in obj.Fields)
                {
                    staticID = 0;
                    if (itm.Value.Exists("StaticObjectID")) staticID = itm.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        BaseObject el = null;
                        // The same matching rule as for AbItems.
                        foreach (BaseObject i in Objects)
                        {
                            if (i != null && i.Static_ObjectID == staticID)
                            {
                                el = i;
                                break;
                            }
                        }
                        if (el != null)
                        {
                            el.InitMod(itm.Value);
                        }
                    }
                }
            }
        }
        #endregion

        #region write as xml
        public override string Serialize(string tag_name)
        {
            // An empty tag falls back to the class name, which is the same default that
            // Deserialize looks for.
            if (tag_name == "") tag_name = "clPossibleQuests";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID, ID and both lists. Null lists are omitted, which Deserialize reads as an
        /// empty AbItems or a null Objects. Null elements write nothing, so their slots come back
        /// null.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clPossibleQuests";
            // A null writer is replaced with a new one here, so the output is not returned to the
            // caller.
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this literal before reading any field and skips every field
            // when it differs.
            sw.WriteField("ClassID", 2105838631737433438L);

            // Written even when it is zero, unlike the FileString Save.
            sw.WriteField("ID", ID);

            #region AbItems
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                // Deserialize sizes the list from this Count and looks up each index by name.
                sw.WriteField("Count", AbItems.Count); // list of class
                for (int Index = 0; Index < AbItems.Count; Index++)
                {
                    if (AbItems[Index] != null)
                    {
                        if (AbItems[Index].clAbilityItem_ObjectID != 0)
                        {
                            // A static item is stored as "AbItems[i].ObjectID", which Deserialize
                            // checks first.
                            sw.WriteField("AbItems[" + Index + "].ObjectID", AbItems[Index].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash is written for every non-static item; the nested object
                            // under "AbItems[i]" follows only on the item's first occurrence in
                            // this writer.
                            sw.WriteField("AbItems[" + Index + "].Hash", AbItems[Index].GetHashCode()); // class 
                            if (!sw.ObjSet.Contains(AbItems[Index].GetHashCode()))
                            {
                                AbItems[Index].Serialize(sw, "AbItems[" + Index + "]");
                                // The hash is added to ObjSet after the nested Serialize call
                                // returns.
                                sw.ObjSet.Add(AbItems[Index].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            #endregion

            #region Objects
            if (Objects != null)
            {
                sw.WriteObject("Objects");
                sw.WriteField("Count", Objects.Count); // list of class
                for (int Index = 0; Index < Objects.Count; Index++)
                {
                    if (Objects[Index] != null)
                    {
                        if (Objects[Index].Static_ObjectID != 0)
                        {
                            // Static elements are written by ID only.
                            sw.WriteField("Objects[" + Index + "].ObjectID", Objects[Index].Static_ObjectID);
                        }
                        else
                        {
                            // The same hash-then-body-once pattern as for AbItems.
                            sw.WriteField("Objects[" + Index + "].Hash", Objects[Index].GetHashCode()); // class 
                            if (!sw.ObjSet.Contains(Objects[Index].GetHashCode()))
                            {
                                Objects[Index].Serialize(sw, "Objects[" + Index + "]");
                                sw.ObjSet.Add(Objects[Index].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Objects");
            }
            #endregion
            sw.WriteEndObject(tag_name);
        }
        #endregion
        #region read as xml
        /// <summary>
        /// Returns null when the text has no root or no non-empty child with the tag. It returns a
        /// new instance with default fields when the ClassID does not match, and RootObject is
        /// freed in every case.
        /// </summary>
        public static clPossibleQuests Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clPossibleQuests";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clPossibleQuests ret = new clPossibleQuests();
                            long ClassID = ri.ReadInt64("ClassID");
                            // With a different ClassID the fields are not read, but the empty
                            // instance is still returned.
                            if (ClassID == 2105838631737433438L) ret.Deserialize(ri, isStatic);
                            return ret;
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
        /// Resets AbItems to an empty list and Objects to null before reading, so a missing
        /// "AbItems" entry leaves an empty list and a missing "Objects" entry leaves null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            Objects = null;
            if (sr != null)
            {
                int hash = 0;
                long staticID = 0;
                ReadItem obj = null;
                // The static ID is taken only when isStatic is true and the entry is present.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clPossibleQuests_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clPossibleQuests_ObjectID != 0)
                    {
                        // The first object registered under an ID keeps the slot, and later ones
                        // do not replace it.
                        if (!ClassCreator.AllStaticObjects.ContainsKey(clPossibleQuests_ObjectID)) ClassCreator.AllStaticObjects[clPossibleQuests_ObjectID] = this;
                    }
                }
                // ID is always read here, whether or not the entry has one.
                ID = sr.ReadInt64("ID");
                obj = sr.ReadObject("AbItems");
                if (obj != null)
                {
                    int count = obj.ReadInt32("Count");
                    // Pre-sized with nulls so that elements are placed by index; an index with no
                    // entry stays null.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int I = 0; I < count; I++)
                    {
                        if (obj.Exists("AbItems[" + I + "].ObjectID"))
                        {
                            staticID = obj.ReadInt64("AbItems[" + I + "].ObjectID");
                            // An unregistered or zero static ID leaves the slot null.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                AbItems[I] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        {
                            if (obj.Exists("AbItems[" + I + "]") || obj.Exists("AbItems[" + I + "].Hash"))
                            {
                                // The hash is read even when only the nested object entry exists.
                                // A hash of 0 or an unknown hash builds a new item from the nested
                                // entry.
                                hash = obj.ReadInt32("AbItems[" + I + "].Hash");
                                if (hash != 0 && obj.StringReader.Exists(hash))
                                {
                                    AbItems[I] = (clAbilityItem)obj.StringReader.Objects[hash];
                                }
                                else
                                {
                                    AbItems[I] = new clAbilityItem();
                                    ReadItem ei = obj.ReadObject("AbItems[" + I + "]");
                                    AbItems[I].Deserialize(ei, isStatic);
                                    // Registered only after the body is read, so later indices
                                    // holding the same hash reuse this instance.
                                    if (hash != 0) obj.StringReader.Objects[hash] = AbItems[I];
                                }
                            }
                        }
                    }
                }
                obj = sr.ReadObject("Objects");
                if (obj != null)
                {
                    int count = obj.ReadInt32("Count");
                    // The same index-by-name reading as for AbItems.
                    Objects = new List<BaseObject>(new BaseObject[count]);
                    for (int I = 0; I < count; I++)
                    {
                        if (obj.Exists("Objects[" + I + "].ObjectID"))
                        {
                            staticID = obj.ReadInt64("Objects[" + I + "].ObjectID");
                            // Static references resolve through ClassCreator.StaticObjects;
                            // unknown IDs leave null.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                Objects[I] = (BaseObject)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        {
                            if (obj.Exists("Objects[" + I + "]") || obj.Exists("Objects[" + I + "].Hash"))
                            {
                                hash = obj.ReadInt32("Objects[" + I + "].Hash");
                                if (hash != 0 && obj.StringReader.Exists(hash))
                                {
                                    Objects[I] = (BaseObject)obj.StringReader.Objects[hash];
                                }
                                else
                                {
                                    // A new element here is always built as BaseObject and then
                                    // filled from its nested entry.
                                    Objects[I] = new BaseObject();
                                    ReadItem ei = obj.ReadObject("Objects[" + I + "]");
                                    Objects[I].Deserialize(ei, isStatic);
                                    // Stored under its hash so that repeats later in the list
                                    // reuse it.
                                    if (hash != 0) obj.StringReader.Objects[hash] = Objects[I];
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

    }
}
