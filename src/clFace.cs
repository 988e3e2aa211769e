/*
 * Holds a character's face parts and colours as two lists of references, and moves them through
 * four forms: a plain binary layout, a version-safe binary layout with keyed, skippable fields, a
 * stream of FSItem records, and a tagged string document; it also has a copy constructor and a mod
 * merge. Every form encodes each reference as null, a static ID resolved through
 * ClassCreator.StaticObjects, or an object known by its hash. Writers remember hashes already
 * written, so a shared object's body goes out once, and readers register new objects under their
 * hash. The version-safe reader dispatches through the static ReadField table.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// The look of a character: the face parts and colours rolled for it.
    /// </summary>
    public class clFace : ISerializeBin
    {
        /// <summary>
        /// Called only by the parameterless constructor, so DeserializeObject triggers it but the
        /// copy constructor does not.
        /// </summary>
        public static Action<clFace> OnObjectCreated;
        /// <summary>
        /// Nonzero marks a static object; it is set only by Deserialize with isStatic, and
        /// Static_ObjectID exposes it to writers that emit static references.
        /// </summary>
        public long clFace_ObjectID;
        public long Static_ObjectID { get { return clFace_ObjectID; } }
        /// <summary>
        /// Both lists may be null and may hold null items; every writer and reader below encodes a
        /// null list and a null slot separately.
        /// </summary>
        public List<clFacePart> FaceParts = new List<clFacePart>();
        public List<clColor> Colors = new List<clColor>();
        /// <summary>
        /// Zero means no hash has been drawn yet; HashID draws one on first read.
        /// </summary>
        int hashID = 0;

        public clFace()
        {
            // Drawn eagerly here. The copy constructor skips this line, so its hash comes from
            // HashID later.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Makes new lists; parts and colours registered as static objects are shared, others
        /// are copied.
        /// </summary>
        public clFace(clFace obj)
        {
            // The field initialisers have already run, so a null source leaves two empty lists and
            // no hash.
            if (obj == null)
                return;
            // A null source list stays null in the copy, not empty.
            if (obj.FaceParts != null)
            {
                FaceParts = new List<clFacePart>();
                for (int i = 0; i < obj.FaceParts.Count; i++)
                {
                    // Null slots are kept, so the copy has the same count and positions. An item
                    // whose static ID is registered is shared; any other is copied through its own
                    // copy constructor, so two slots holding one unregistered item become two
                    // separate copies.
                    if (obj.FaceParts[i] == null)
                        FaceParts.Add(null);
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[i].Static_ObjectID))
                        FaceParts.Add(obj.FaceParts[i]);
                    else
                        FaceParts.Add(new clFacePart(obj.FaceParts[i]));
                }
            }
            else
                FaceParts = null;
            // Same rules as FaceParts, applied to Colors.
            if (obj.Colors != null)
            {
                Colors = new List<clColor>();
                for (int i = 0; i < obj.Colors.Count; i++)
                {
                    if (obj.Colors[i] == null)
                        Colors.Add(null);
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.Colors[i].Static_ObjectID))
                        Colors.Add(obj.Colors[i]);
                    else
                        Colors.Add(new clColor(obj.Colors[i]));
                }
            }
            else
                Colors = null;
        }

        /// <summary>
        /// The ObjSet checks in CalcMaxSize, Save and Serialize use this value as the object's
        /// identity, so each of them writes or counts an object with a given HashID only once per
        /// set.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Identifies the object within one binary stream; drawn lazily for copies.
        /// </summary>
        public int HashID
        {
            get
            {
                // Reached for objects built by the copy constructor, which leaves hashID at zero.
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Empties the lists in place rather than replacing them, so anyone else holding the same
        /// list sees it emptied; a null list stays null.
        /// </summary>
        public void Clear()
        {
            if (FaceParts != null)
                FaceParts.Clear();
            if (Colors != null)
                Colors.Clear();
        }

        #region Binary

        public byte[] SerializeBin()
        {
            // ToArray runs before the writer is disposed, so the buffer is still readable.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Plain layout: the class name, then the fields in declaration order with no keys; an object
        /// reference is -1 for null, -2 and the static ID, or the HashID followed, the first time only,
        /// by the class name and the body.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // DeserializeBin(byte[]) reads this name and discards it before reading the body.
            bw.Write("clFace");
            // A null list is -1 and an empty list is count 0, so the reader can tell them apart.
            // For example, null gives -1, [] gives 0, and [null, p] gives 2, then -1, then p's
            // reference.
            if (FaceParts == null)
                bw.Write(-1);
            else
            {
                // The count is followed by exactly one reference per slot, and the reader loops
                // that many times.
                bw.Write(FaceParts.Count);
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    if (FaceParts[i] == null)
                        bw.Write(-1);
                    else if (FaceParts[i].Static_ObjectID != 0)
                    {
                        // The -2 tag is followed by the 8-byte static ID; the reader looks it up
                        // in ClassCreator.StaticObjects rather than reading a body.
                        bw.Write(-2);
                        bw.Write(FaceParts[i].Static_ObjectID);
                    }
                    else
                    {
                        // The reader treats -1 and -2 as tags, so an object's hash ID must differ
                        // from both to be read back as a reference.
                        int objHash = FaceParts[i].HashID;
                        bw.Write(objHash);
                        // Only the first reference in this writer carries a body. If one part sits
                        // in slots 0 and 2, slot 0 writes its hash plus body, and slot 2 writes
                        // the hash alone; the reader expects a class name at the start of the
                        // body.
                        if (!bw.ContainSavedObject(objHash))
                        {
                            // The hash is marked before the body is written, so a reference back
                            // to this object from inside its own body is written as a hash only.
                            bw.AddToSaveObject(objHash);
                            FaceParts[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The same encoding as FaceParts, sharing the writer's saved-object set, so an object
            // already written in FaceParts is only a hash here.
            if (Colors == null)
                bw.Write(-1);
            else
            {
                bw.Write(Colors.Count);
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i] == null)
                        bw.Write(-1);
                    else if (Colors[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Colors[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHash = Colors[i].HashID;
                        bw.Write(objHash);
                        if (!bw.ContainSavedObject(objHash))
                        {
                            bw.AddToSaveObject(objHash);
                            Colors[i].SerializeBin(bw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each field is its hash ID, its name-and-type hash, an int slot patched with the end
        /// position of the value, then the value, so a reader can skip a field it does not know.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The reader loops over the count read from the stream, so this number must equal the
            // number of fields written below.
            bw.Write("clFace");
            bw.Write(2);
            int posadd;
            int endPos;
            // The first key comes from precomputed numbers and the second from name and type; the
            // reader tries the first key, then the second.
            bw.Write(Utils.GetHash(7010120095110065353L, 7638995191707756206L));
            bw.Write(Utils.GetHash("FaceParts", "List<clFacePart>"));
            // The placeholder is the slot's own position, and it is rewritten once the value's end
            // is known.
            posadd = bw.Position;
            bw.Write(posadd);
            if (FaceParts == null)
                bw.Write(-1);
            else
            {
                bw.Write(FaceParts.Count);
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    if (FaceParts[i] == null)
                        bw.Write(-1);
                    else if (FaceParts[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(FaceParts[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHash = FaceParts[i].HashID;
                        bw.Write(objHash);
                        if (!bw.ContainSavedObject(objHash))
                        {
                            bw.AddToSaveObject(objHash);
                            // Nested items are written in the version-safe form too, which is why
                            // the ReadField delegates read them with DeserializeBinVersionSafe.
                            FaceParts[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Patches the slot with the end position and then returns there. If the slot sits at
            // 40 and the value ends at 73, the slot is rewritten to 73, and a reader that does not
            // know the field jumps to 73.
            endPos = bw.Position;
            bw.Position = posadd;
            bw.Write(endPos);
            bw.Position = endPos;
            // The second field, with the same key pair, slot and patch steps as the first.
            bw.Write(Utils.GetHash(4833003202592106358L, 4810734650869679639L));
            bw.Write(Utils.GetHash("Colors", "List<clColor>"));
            posadd = bw.Position;
            bw.Write(posadd);
            if (Colors == null)
                bw.Write(-1);
            else
            {
                bw.Write(Colors.Count);
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i] == null)
                        bw.Write(-1);
                    else if (Colors[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Colors[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHash = Colors[i].HashID;
                        bw.Write(objHash);
                        if (!bw.ContainSavedObject(objHash))
                        {
                            bw.AddToSaveObject(objHash);
                            Colors[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // After this patch the writer stands just past the object, ready for whatever the
            // caller writes next.
            endPos = bw.Position;
            bw.Position = posadd;
            bw.Write(endPos);
            bw.Position = endPos;
        }

        /// <summary>
        /// Reads what SerializeBin() wrote: the class name, then the body.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            // The reader is disposed once the body has been read, so any objects it tracked are
            // not kept.
            using (GBufferReader br = new GBufferReader(data))
            {
                // The name is not compared with "clFace"; the body is read as clFace whatever the
                // name says.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin after the class name, which the caller has already read.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            // o holds each slot's tag or hash in turn, for both lists.
            int o = 0;
            {
                // -1 restores a null list and 0 restores an empty one, matching SerializeBin.
                int c = br.ReadInt32();
                if (c == -1)
                    FaceParts = null;
                else
                {
                    FaceParts = new List<clFacePart>();
                    for (int i = 0; i < c; i++)
                    {
                        o = br.ReadInt32();
                        if (o == -1)
                            FaceParts.Add(null);
                        else if (o == -2)
                        {
                            long sid = br.ReadInt64();
                            // The 8-byte ID is consumed even when it is not registered, and the
                            // slot becomes null.
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                FaceParts.Add((clFacePart)ClassCreator.StaticObjects[sid]);
                            else
                                FaceParts.Add(null);
                        }
                        else if (br.ContainReadObject(o))
                            FaceParts.Add((clFacePart)br.GetReadObject(o));
                        else
                        {
                            // The class name written with the body picks the type. A name that
                            // does not yield a clFacePart adds null, and no body is read for it.
                            clFacePart newObj = ClassCreator.Create(br.ReadString()) as clFacePart;
                            if (newObj != null)
                            {
                                // Registered before its body is read, so a reference back to it resolves to it.
                                br.AddToReadObject(o, newObj);
                                newObj.DeserializeBin(br);
                            }
                            FaceParts.Add(newObj);
                        }
                    }
                }
            }
            {
                // Mirrors the FaceParts block for Colors, using the same read-object table, so a
                // colour first met earlier in the stream is reused here.
                int c = br.ReadInt32();
                if (c == -1)
                    Colors = null;
                else
                {
                    Colors = new List<clColor>();
                    for (int i = 0; i < c; i++)
                    {
                        o = br.ReadInt32();
                        if (o == -1)
                            Colors.Add(null);
                        else if (o == -2)
                        {
                            long sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                Colors.Add((clColor)ClassCreator.StaticObjects[sid]);
                            else
                                Colors.Add(null);
                        }
                        else if (br.ContainReadObject(o))
                            Colors.Add((clColor)br.GetReadObject(o));
                        else
                        {
                            // As above, a name that does not yield a clColor adds null without
                            // reading a body.
                            clColor newObj = ClassCreator.Create(br.ReadString()) as clColor;
                            if (newObj != null)
                            {
                                // Registered before its body is read, so a reference back to it resolves to it.
                                br.AddToReadObject(o, newObj);
                                newObj.DeserializeBin(br);
                            }
                            Colors.Add(newObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caller must already have read the class name, as for DeserializeBin(GBufferReader).
        /// </summary>
        public static clFace DeserializeObject(GBufferReader br)
        {
            clFace res = new clFace();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Reads the field count and the fields after the class name. A failure is logged and
        /// returns false; fields read before it keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // The count comes from the stream, not from the two fields this class writes, so
                // data with more or fewer fields is still walked.
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                // Reading stops at the failing field; the fields after it are not read.
                res = false;
                Error.AddError(e.Message);
            }
            return res;
        }

        /// <summary>
        /// Tries the hash ID, then the name-and-type hash; an unknown field is skipped to its end.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // fHash is the number-made key and fName is the name-and-type key written by
            // SerializeBinVersionSafe, so the logged message carries that key, not a plain field
            // name.
            string fHash = br.ReadString();
            string fName = br.ReadString();
            int fPos = br.ReadInt32();
            // A known field's delegate reads the value and leaves the position at its end, so fPos
            // is used only to skip an unknown field.
            if (ReadField.ContainsKey(fHash))
                ReadField[fHash](br, this);
            else if (ReadField.ContainsKey(fName))
                ReadField[fName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: field clFace." + fName + " not found. Goto next field.");
                br.Position = fPos;
            }
        }

        /// <summary>
        /// Each delegate reads one field's value into the given object.
        /// </summary>
        private delegate void DReadclFaceField(GBufferReader br, clFace obj);
        /// <summary>
        /// A static table filled once in the static constructor and afterwards only read.
        /// </summary>
        private static Dictionary<string, DReadclFaceField> ReadField = new Dictionary<string, DReadclFaceField>();

        /// <summary>
        /// Every reader is stored under both keys that SerializeBinVersionSafe writes.
        /// </summary>
        static clFace()
        {
            // The chained assignment stores one delegate under both keys, so either key alone
            // finds the reader.
            ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] = ReadField[Utils.GetHash(7010120095110065353L, 7638995191707756206L)] = delegate (GBufferReader br, clFace obj)
            {
                // The same steps as DeserializeBin's FaceParts block, writing into obj.
                int o = 0;
                int c = br.ReadInt32();
                if (c == -1)
                    obj.FaceParts = null;
                else
                {
                    obj.FaceParts = new List<clFacePart>();
                    for (int i = 0; i < c; i++)
                    {
                        o = br.ReadInt32();
                        if (o == -1)
                            obj.FaceParts.Add(null);
                        else if (o == -2)
                        {
                            long sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                obj.FaceParts.Add((clFacePart)ClassCreator.StaticObjects[sid]);
                            else
                                obj.FaceParts.Add(null);
                        }
                        else if (br.ContainReadObject(o))
                            obj.FaceParts.Add((clFacePart)br.GetReadObject(o));
                        else
                        {
                            clFacePart newObj = ClassCreator.Create(br.ReadString()) as clFacePart;
                            if (newObj != null)
                            {
                                // Registered before its body is read, so a reference back to it resolves to it.
                                br.AddToReadObject(o, newObj);
                                // Nested items are read version-safe to match the writer. The bool
                                // result is ignored, so an item that fails partway is still added
                                // to the list.
                                newObj.DeserializeBinVersionSafe(br);
                            }
                            obj.FaceParts.Add(newObj);
                        }
                    }
                }
            };
            // Colors reader, stored under both of its keys in the same way as the FaceParts
            // reader.
            ReadField[Utils.GetHash("Colors", "List<clColor>")] = ReadField[Utils.GetHash(4833003202592106358L, 4810734650869679639L)] = delegate (GBufferReader br, clFace obj)
            {
                int o = 0;
                int c = br.ReadInt32();
                if (c == -1)
                    obj.Colors = null;
                else
                {
                    obj.Colors = new List<clColor>();
                    for (int i = 0; i < c; i++)
                    {
                        o = br.ReadInt32();
                        if (o == -1)
                            obj.Colors.Add(null);
                        else if (o == -2)
                        {
                            long sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                obj.Colors.Add((clColor)ClassCreator.StaticObjects[sid]);
                            else
                                obj.Colors.Add(null);
                        }
                        else if (br.ContainReadObject(o))
                            obj.Colors.Add((clColor)br.GetReadObject(o));
                        else
                        {
                            clColor newObj = ClassCreator.Create(br.ReadString()) as clColor;
                            if (newObj != null)
                            {
                                // Registered before its body is read, so a reference back to it resolves to it.
                                br.AddToReadObject(o, newObj);
                                // As for FaceParts, the nested result is ignored and the colour is
                                // added anyway.
                                newObj.DeserializeBinVersionSafe(br);
                            }
                            obj.Colors.Add(newObj);
                        }
                    }
                }
            };
        }

        #endregion Binary

        #region Records

        /// <summary>
        /// Counts the items Save writes: the header, each non-default field, a reference or the
        /// full body of an object met for the first time, and the end item.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            // The object's header item.
            pc.MaxValue++;
            if (FaceParts != null)
            {
                // The list's header item and its Count item.
                pc.IncMax(2);
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    // Each slot costs one item unless it is an unseen object, which costs
                    // everything that object's Save writes. For example, with FaceParts [p, null,
                    // p], Colors null and p costing k, the total is 1 + 2 + k + 1 + 1 + 1 + 1 = 7
                    // + k.
                    if (FaceParts[i] == null)
                        pc.IncMax(1);
                    else
                    {
                        if (FaceParts[i].Static_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(FaceParts[i].GetHashCode()))
                        {
                            // The hash is added before recursing, so a shared or cyclic object is
                            // counted in full only once.
                            pc.ObjSet.Add(FaceParts[i].GetHashCode());
                            FaceParts[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
                // The list's end item.
                pc.IncMax(1);
            }
            // Counted like FaceParts, using the same ObjSet, so a colour already counted elsewhere
            // costs one item.
            if (Colors != null)
            {
                pc.IncMax(2);
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i] == null)
                        pc.IncMax(1);
                    else
                    {
                        if (Colors[i].Static_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Colors[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Colors[i].GetHashCode());
                            Colors[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            // The object's end item.
            pc.MaxValue++;
        }

        /// <summary>
        /// With an empty objID the header carries no class or field IDs, as when an object is
        /// nested in a list slot. Load never sees this header; the caller reads it.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "05C329AE7F694A96", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (FaceParts != null)
            {
                // Load checks ListType, FieldType and ClassID against these values before reading
                // the list; any mismatch skips the whole field.
                fs.Write(new FSItem('O') { Name = "FaceParts", FieldID = "337C39BA033085AC", ListType = "List", FieldType = "Class", ClassID = "6A0329A75AA866AE", Hash = ((uint)FaceParts.GetHashCode()).ToString() });
                // Load parses this value with int.TryParse to size the list.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceParts.Count.ToString() });
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    // A null slot is a 'P' item with no static ID or hash, and LoadRefclFacePart
                    // turns it back into null.
                    if (FaceParts[i] == null)
                        fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", Value = "null" });
                    else
                    {
                        // A static item is written only as its ID and is looked up again on load.
                        if (FaceParts[i].Static_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", StaticID = FaceParts[i].Static_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(FaceParts[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(FaceParts[i].GetHashCode());
                            // The hash is written as the unsigned form of GetHashCode to match
                            // uint.TryParse in LoadRefclFacePart; a HashID of -5 is written as
                            // 4294967291.
                            FaceParts[i].Save(fs, "FaceParts[" + i + "]", "", ((uint)FaceParts[i].GetHashCode()).ToString(), "");
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", Hash = ((uint)FaceParts[i].GetHashCode()).ToString() });
                    }
                }
                // This end item carries the list's FieldID, which SkipField in Load stops on.
                fs.Write(new FSItem('E') { Name = "FaceParts", FieldID = "337C39BA033085AC" });
            }
            // Written like FaceParts, with the same ObjSet, so a colour already saved is only a
            // hash reference.
            if (Colors != null)
            {
                fs.Write(new FSItem('O') { Name = "Colors", FieldID = "6A33358EC7468E74", ListType = "List", FieldType = "Class", ClassID = "42C329AD35C00617", Hash = ((uint)Colors.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Colors.Count.ToString() });
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i] == null)
                        fs.Write(new FSItem('P') { Name = "Colors[" + i + "]", Value = "null" });
                    else
                    {
                        if (Colors[i].Static_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Colors[" + i + "]", StaticID = Colors[i].Static_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Colors[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Colors[i].GetHashCode());
                            Colors[i].Save(fs, "Colors[" + i + "]", "", ((uint)Colors[i].GetHashCode()).ToString(), "");
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Colors[" + i + "]", Hash = ((uint)Colors[i].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Colors", FieldID = "6A33358EC7468E74" });
            }
            // Load returns on the first end item it reads directly; nested end items are consumed
            // by SkipField and by nested Load calls.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the items after the object's header up to its end item. A known field ID with
        /// another type is skipped to that field's end item; other items are passed over.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            // The caller has already read this object's header item.
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                if (fsi.Mode == 'E')
                    return;
                // Items whose FieldID is not listed here, including unknown fields, are passed
                // over one at a time.
                switch (fsi.FieldID)
                {
                    case "337C39BA033085AC": // FaceParts
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "6A0329A75AA866AE")
                        {
                            fsi = sr.Read();
                            // If the Count value does not parse, the count is 0 and the list ends
                            // up empty.
                            int facepartsCount;
                            int.TryParse(fsi.Value, out facepartsCount);
                            // Filled with nulls first, so an early end item leaves the remaining slots null.
                            FaceParts = new List<clFacePart>(new clFacePart[facepartsCount]);
                            for (int i = 0; i < facepartsCount; i++)
                            {
                                fsi = sr.Read();
                                // On an early end item fsi already is that end item, so SkipField
                                // below reads nothing more.
                                if (fsi.Mode == 'E' && fsi.FieldID == "337C39BA033085AC")
                                    break;
                                // A nested object item is loaded through its own end item. That
                                // end item has an empty FieldID, so it never matches the list's
                                // ID.
                                FaceParts[i] = LoadRefclFacePart(sr, fsi);
                            }
                        }
                        // After a full loop, after a type mismatch (fsi is the list header), or
                        // with a count of 0, this reads on to the list's end item, so the outer
                        // loop resumes after the field.
                        SkipField(sr, fsi, "337C39BA033085AC");
                        break;
                    // Read exactly as FaceParts, with the Colors IDs.
                    case "6A33358EC7468E74": // Colors
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "42C329AD35C00617")
                        {
                            fsi = sr.Read();
                            int colorsCount;
                            int.TryParse(fsi.Value, out colorsCount);
                            // Filled with nulls first, so an early end item leaves the remaining slots null.
                            Colors = new List<clColor>(new clColor[colorsCount]);
                            for (int i = 0; i < colorsCount; i++)
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == "6A33358EC7468E74")
                                    break;
                                Colors[i] = LoadRefclColor(sr, fsi);
                            }
                        }
                        SkipField(sr, fsi, "6A33358EC7468E74");
                        break;
                }
            }
        }

        /// <summary>
        /// Reads on to the end item of the given field, unless the item is already that end item.
        /// </summary>
        private static void SkipField(FileStringLoader sr, FSItem fsi, string fieldID)
        {
            // EndFile also ends the loop, so a stream cut short inside a field stops here.
            while ((fsi.Mode != 'E' || fsi.FieldID != fieldID) && !sr.EndFile)
                fsi = sr.Read();
        }

        /// <summary>
        /// Resolves a reference item: a registered static ID first, then a hash already loaded
        /// from this file, else an object item is loaded as a new object. A reference item that
        /// resolves to nothing gives null.
        /// </summary>
        private static clFacePart LoadRefclFacePart(FileStringLoader sr, FSItem fsi)
        {
            // A StaticID or Hash that fails to parse stays 0 and is ignored.
            long staticID = 0;
            uint hash = 0;
            if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                long.TryParse(fsi.StaticID, out staticID);
            // For example, a 'P' item with a registered StaticID returns the shared object; a 'P'
            // item with a Hash already in sr.Objects returns that object; an 'O' item with a new
            // Hash becomes a new object.
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                return (clFacePart)ClassCreator.StaticObjects[staticID];
            if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                uint.TryParse(fsi.Hash, out hash);
            if (hash != 0 && sr.Exists(hash))
                return (clFacePart)sr.Objects[hash];
            // An unresolved 'P' item gives null. This covers "null" slots and static IDs that are
            // not registered.
            if (fsi.Mode == 'P')
                return null;
            clFacePart res = new clFacePart();
            // Registered before its fields load, so references back to it resolve to it.
            if (hash != 0)
                sr.Objects[hash] = res;
            // Reads the nested object's fields up to its own end item.
            res.Load(sr);
            return res;
        }

        /// <summary>
        /// Resolves a reference item: a registered static ID first, then a hash already loaded
        /// from this file, else an object item is loaded as a new object. A reference item that
        /// resolves to nothing gives null.
        /// </summary>
        private static clColor LoadRefclColor(FileStringLoader sr, FSItem fsi)
        {
            // Same steps as LoadRefclFacePart, for clColor.
            long staticID = 0;
            uint hash = 0;
            if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                long.TryParse(fsi.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                return (clColor)ClassCreator.StaticObjects[staticID];
            if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                uint.TryParse(fsi.Hash, out hash);
            if (hash != 0 && sr.Exists(hash))
                return (clColor)sr.Objects[hash];
            if (fsi.Mode == 'P')
                return null;
            clColor res = new clColor();
            // Registered before its fields load, so references back to it resolve to it.
            if (hash != 0)
                sr.Objects[hash] = res;
            res.Load(sr);
            return res;
        }

        #endregion Records

        /// <summary>
        /// Changes only the fields present in the mod data; a reference with a ValueID is
        /// re-pointed to that registered static object, otherwise the object itself is changed.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            // A null mod item leaves the object unchanged.
            if (sr == null)
                return;
            // When the object's own list is null, mod entries for that field are ignored and no
            // list is created.
            ReadItem facepartsItem = sr.ReadObject("FaceParts");
            if (facepartsItem != null && FaceParts != null)
            {
                foreach (KeyValuePair<string, ReadItem> subItem in facepartsItem.Fields)
                {
                    // Entries without a nonzero StaticObjectID are skipped, because only static
                    // items can be matched or registered.
                    long staticID = 0;
                    if (subItem.Value.Exists("StaticObjectID"))
                        staticID = subItem.Value.ReadInt64("StaticObjectID");
                    if (staticID == 0)
                        continue;
                    // The first item with a matching static ID is modified in place.
                    clFacePart objSub = FaceParts.Find(x => x != null && x.Static_ObjectID == staticID);
                    if (objSub != null)
                        objSub.LoadMod(subItem.Value);
                    else
                    {
                        // A new item gets the mod data before its ID is set, and is then added to
                        // the list and to both static maps. Any object already registered under
                        // that ID is replaced in the maps.
                        objSub = new clFacePart();
                        objSub.LoadMod(subItem.Value);
                        FaceParts.Add(objSub);
                        objSub.clFacePart_ObjectID = staticID;
                        ClassCreator.StaticObjects[staticID] = objSub;
                        ClassCreator.AllStaticObjects[staticID] = objSub;
                    }
                }
            }
            // Colors follow the same matching and registering steps as FaceParts.
            ReadItem colorsItem = sr.ReadObject("Colors");
            if (colorsItem != null && Colors != null)
            {
                foreach (KeyValuePair<string, ReadItem> subItem in colorsItem.Fields)
                {
                    long staticID = 0;
                    if (subItem.Value.Exists("StaticObjectID"))
                        staticID = subItem.Value.ReadInt64("StaticObjectID");
                    if (staticID == 0)
                        continue;
                    clColor objSub = Colors.Find(x => x != null && x.Static_ObjectID == staticID);
                    if (objSub != null)
                        objSub.LoadMod(subItem.Value);
                    else
                    {
                        objSub = new clColor();
                        objSub.LoadMod(subItem.Value);
                        Colors.Add(objSub);
                        objSub.clColor_ObjectID = staticID;
                        ClassCreator.StaticObjects[staticID] = objSub;
                        ClassCreator.AllStaticObjects[staticID] = objSub;
                    }
                }
            }
        }

        #region Strings

        public void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag name falls back to the class name, so nested calls pass slot names such
            // as "FaceParts[3]".
            if (tag_name == "")
                tag_name = "clFace";
            sw.WriteObject(tag_name);
            // Written for readers of the document; Deserialize here does not read it back.
            sw.WriteField("ClassID", 415221420086872726L);
            // A null list writes nothing at all, and Deserialize then gives an empty list in its
            // place.
            if (FaceParts != null)
            {
                sw.WriteObject("FaceParts");
                sw.WriteField("Count", FaceParts.Count);
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    // A null slot writes no key, and ReadRefclFacePart, finding neither key,
                    // returns null.
                    if (FaceParts[i] != null)
                    {
                        if (FaceParts[i].Static_ObjectID != 0)
                            sw.WriteField("FaceParts[" + i + "].ObjectID", FaceParts[i].Static_ObjectID);
                        else
                        {
                            // The body is written once per writer; later references carry only the hash.
                            sw.WriteField("FaceParts[" + i + "].Hash", FaceParts[i].GetHashCode());
                            if (!sw.ObjSet.Contains(FaceParts[i].GetHashCode()))
                            {
                                // The nested body is tagged with the slot name, and
                                // ReadRefclFacePart reads it back with ReadObject under that name.
                                FaceParts[i].Serialize(sw, "FaceParts[" + i + "]");
                                sw.ObjSet.Add(FaceParts[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("FaceParts");
            }
            // Written like FaceParts, with the same ObjSet, so a colour whose body is already in
            // the document gets only its hash.
            if (Colors != null)
            {
                sw.WriteObject("Colors");
                sw.WriteField("Count", Colors.Count);
                for (int i = 0; i < Colors.Count; i++)
                {
                    if (Colors[i] != null)
                    {
                        if (Colors[i].Static_ObjectID != 0)
                            sw.WriteField("Colors[" + i + "].ObjectID", Colors[i].Static_ObjectID);
                        else
                        {
                            // The body is written once per writer; later references carry only the hash.
                            sw.WriteField("Colors[" + i + "].Hash", Colors[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Colors[i].GetHashCode()))
                            {
                                Colors[i].Serialize(sw, "Colors[" + i + "]");
                                sw.ObjSet.Add(Colors[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Colors");
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Every field is reset first, so a field missing from the data gets its default. With
        /// isStatic the object registers itself under its StaticObjectID, unless that ID is taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Both lists are reset even when sr is null, so a missing document leaves two empty
            // lists.
            FaceParts = new List<clFacePart>();
            Colors = new List<clColor>();
            if (sr == null)
                return;
            // Registration needs both the key and isStatic. It writes only AllStaticObjects, not
            // StaticObjects.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clFace_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clFace_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFace_ObjectID))
                    ClassCreator.AllStaticObjects[clFace_ObjectID] = this;
            }
            ReadItem facepartsItem = sr.ReadObject("FaceParts");
            if (facepartsItem != null)
            {
                int count = facepartsItem.ReadInt32("Count");
                // Slots start as null, and each is then filled by its reference reader.
                FaceParts = new List<clFacePart>(new clFacePart[count]);
                for (int i = 0; i < count; i++)
                    FaceParts[i] = ReadRefclFacePart(facepartsItem, "FaceParts[" + i + "]", isStatic);
            }
            ReadItem colorsItem = sr.ReadObject("Colors");
            if (colorsItem != null)
            {
                int count = colorsItem.ReadInt32("Count");
                Colors = new List<clColor>(new clColor[count]);
                for (int i = 0; i < count; i++)
                    Colors[i] = ReadRefclColor(colorsItem, "Colors[" + i + "]", isStatic);
            }
        }

        /// <summary>
        /// Resolves a reference written by Serialize: a static ID, a hash already read in this
        /// document, or the nested body read as a new object and registered under its hash.
        /// </summary>
        private static clFacePart ReadRefclFacePart(ReadItem sr, string name, bool isStatic)
        {
            // A static reference takes precedence; an unregistered ID gives null, and no body is
            // read.
            if (sr.Exists(name + ".ObjectID"))
            {
                long staticID = sr.ReadInt64(name + ".ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    return (clFacePart)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (!sr.Exists(name) && !sr.Exists(name + ".Hash"))
                return null;
            // A hash of 0 is neither looked up nor registered, so that object is not shared with
            // other slots.
            int hash = sr.ReadInt32(name + ".Hash");
            // The registry belongs to the whole document, so an object read in FaceParts, Colors
            // or any nested object is reused.
            if (hash != 0 && sr.StringReader.Exists(hash))
                return (clFacePart)sr.StringReader.Objects[hash];
            clFacePart res = new clFacePart();
            // The object is registered under its hash only after its body has been read.
            res.Deserialize(sr.ReadObject(name), isStatic);
            if (hash != 0)
                sr.StringReader.Objects[hash] = res;
            return res;
        }

        /// <summary>
        /// Resolves a reference written by Serialize: a static ID, a hash already read in this
        /// document, or the nested body read as a new object and registered under its hash.
        /// </summary>
        private static clColor ReadRefclColor(ReadItem sr, string name, bool isStatic)
        {
            // Same steps as ReadRefclFacePart, for clColor.
            if (sr.Exists(name + ".ObjectID"))
            {
                long staticID = sr.ReadInt64(name + ".ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    return (clColor)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (!sr.Exists(name) && !sr.Exists(name + ".Hash"))
                return null;
            int hash = sr.ReadInt32(name + ".Hash");
            if (hash != 0 && sr.StringReader.Exists(hash))
                return (clColor)sr.StringReader.Objects[hash];
            clColor res = new clColor();
            res.Deserialize(sr.ReadObject(name), isStatic);
            if (hash != 0)
                sr.StringReader.Objects[hash] = res;
            return res;
        }

        #endregion Strings
    }
}
