/*
 * Gives clDecision four persistence formats for its two data fields, Options and Difficulty. The
 * first is a compact binary stream. The second is a tagged binary stream whose fields can be
 * matched by hash or skipped. The third is an item-based file written through FileStringSaver, and
 * the fourth is a named-field text form read through GStringReader. Options that carry a static
 * object id are written as that id and resolved through ClassCreator.StaticObjects on load. Other
 * options are written in full the first time a writer meets their hash and as a bare hash
 * afterwards, so a shared option comes back as one instance. The static constructor fills the
 * ReadField table that the tagged reader dispatches through.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Threading;

// ReSharper disable once CheckNamespace

namespace LogicEngine
{
    public partial class clDecision
    {
        /// <summary>
        /// Invoked at the end of the parameterless constructor with the new instance, after its
        /// hash is assigned; the other constructors in this class do not invoke it, and a null
        /// value means no callback runs.
        /// </summary>
        [ScriptingAvaliable]
        public static Action<clDecision> OnObjectCreated; // Action for script
        public string EditorObjectName { get; set; }

        #region ClassVariables
        /// <summary>
        /// Static object id of this decision; zero means it is not registered as a static object.
        /// Deserialize sets it from StaticObjectID only when called with isStatic.
        /// </summary>
        public long clDecision_ObjectID = 0L;
        public long Static_ObjectID
        {
            get { return clDecision_ObjectID; }
        }
        /// <summary>
        /// Zero until assigned. The parameterless constructor assigns it at once, while instances
        /// built by the copy or params constructors get it lazily the first time HashID is read.
        /// </summary>
        private int hashID;
        /// <summary>
        /// Identity-based hash: writers and Save track already written objects by this value, so
        /// two decisions with equal contents still count as different objects.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // Lazily draws a fresh value from ClassCreator.NewHash the first time the property
                // is read while the field is still zero.
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        #endregion
        // static constructor
        static clDecision()
        {
            // Builds the lookup that DeserializeFieldVersionSafe dispatches through. Each field
            // reader is stored under two keys, the field's id hash and the hash of its name and
            // type. These match the two strings that SerializeBinVersionSafe writes in front of
            // each field, so a field can be found by either.
            ReadField = new Dictionary<string, DReadclDecisionField>();
            var hash = Utils.GetHash("Options", "List<clOption>");
            // List format: an int count, or -1 for a null list, then per element an int marker.
            // The marker is -1 for null, -2 followed by a long static id, or else an option hash.
            // A hash already seen by this reader yields the same instance; otherwise a class name
            // follows and then the option's own tagged record.
            ReadField[hash] = ReadField[Utils.GetHash(6340713064027382965L, 7781865029779318107L)] =
                (br, obj) =>
                {
                    int hash_id = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == -1)
                        obj.Options = null;
                    else
                    {
                        obj.Options = new List<clOption>();
                        for (int i = 0; i < count; i++)
                        {
                            hash_id = br.ReadInt32();
                            if (hash_id == -1)
                                obj.Options.Add(null);
                            else if (hash_id == -2)
                            {
                                long objID = br.ReadInt64();
                                // A zero id, or one not present in StaticObjects, adds null so the
                                // element count and positions still match what was written.
                                if (objID != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(objID))
                                    obj.Options.Add(
                                        (clOption)ClassCreator.StaticObjects[objID]);
                                else
                                    obj.Options.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(hash_id))
                                    obj.Options.Add((clOption)br.GetReadObject(hash_id));
                                else
                                {
                                    // ClassCreator.Create builds the option from the class name
                                    // written ahead of its fields; a result that is not a clOption
                                    // is added as null.
                                    var __newobj = ClassCreator.Create(br.ReadString()) as clOption;
                                    if (__newobj != null)
                                    {
                                        // Registered before its fields are read, so a reference to
                                        // the same hash inside the nested data resolves to this
                                        // instance instead of creating another.
                                        br.AddToReadObject(hash_id, __newobj);
                                        __newobj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Options.Add(__newobj);
                                }
                            }
                        }
                    }
                };
            hash = Utils.GetHash("Difficulty", "int");
            // Difficulty is a plain int value with no markers, stored under both of its keys like
            // Options.
            ReadField[hash] = ReadField[Utils.GetHash(6913770172424105072L, 1L)] =
                (br, obj) =>
                {
                    obj.Difficulty = br.ReadInt32();
                };
        }
        [ScriptingAvaliable]
        public clDecision()
        {
            // Assigned eagerly here; the copy constructor leaves hashID at zero for HashID to fill
            // on first read.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Base implementation adds nothing to the list, whatever goInDeep is.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
            
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            
        }
        ~clDecision()
        {
            
        }

        #region Copy

        /// <summary>
        /// Shallow copy: the Options list object itself is shared with obj, so later adds or
        /// removes through either decision affect both. A null obj leaves this decision unchanged.
        /// </summary>
        [ScriptingAvaliable]
        public void CopyFrom(clDecision obj)
        {
            if (obj == null) return;
            Options = obj.Options;
            Difficulty = obj.Difficulty;
        }

        /// <summary>
        /// Unlike CopyFrom, builds a new list but keeps the same option instances, so the lists are
        /// independent while the options are shared. A null obj leaves the field initializers'
        /// empty list and zero Difficulty. This constructor does not invoke OnObjectCreated, and
        /// hashID stays zero until HashID is read.
        /// </summary>
        [ScriptingAvaliable]
        public clDecision(clDecision obj)
        {
            if (obj == null) return;
            if (obj.Options != null)
            {
                Options = new List<clOption>();
                for (int i = 0; i < obj.Options.Count; i++)
                {
                    // Copy object by reference
                    if (obj.Options[i] != null)
                    {
                        Options.Add(obj.Options[i]);
                    } 
                    else Options.Add((clOption)null);
                }
            }
            else Options = null;
            Difficulty = obj.Difficulty;
        }
        #endregion

        #region Clear

        /// <summary>
        /// Empties the existing list in place rather than replacing it, so a list shared through
        /// CopyFrom is emptied for the other owner too. A null Options stays null, and Difficulty
        /// resets to zero.
        /// </summary>
        [ScriptingAvaliable]
        public void Clear()
        {
            if (Options != null)
            {
                Options.Clear();
            }
            Difficulty = 0;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Goes through the copy constructor, so the clone has its own list holding the same option
        /// instances.
        /// </summary>
        [ScriptingAvaliable]
        public clDecision Clone()
        {
            return new clDecision(this);
        }

        #endregion

        #region Serialize to bin

        [ScriptingAvaliable]
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same bytes as SerializeBin, passed through Utils.CompressData before writing;
        /// DeserializeFromBinFileZip reverses it.
        /// </summary>
        [ScriptingAvaliable]
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Uses a fresh writer per call, so duplicate tracking starts empty and each shared option
        /// appears in full once in the returned bytes.
        /// </summary>
        [ScriptingAvaliable]
        public byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        [ScriptingAvaliable]
        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Compact form: the class name, the Options list, then Difficulty, with no field tags, so
        /// the reader must read the same fields in the same order. Element markers are -1 for null,
        /// or -2 plus the long static id, or otherwise the option's HashID. A HashID is followed by
        /// the option's own full record the first time this writer meets it. Example: [A, A, null]
        /// writes count 3, A's hash and record, A's hash alone, then -1.
        /// </summary>
        [ScriptingAvaliable]
        public void SerializeBin(GBufferWriter bw)
        {
            // Written here but not read by DeserializeBin(GBufferReader). Top-level readers skip
            // it with ReadString, and nested readers pass it to ClassCreator.Create.
            bw.Write("clDecision");
            if (Options == null)
                bw.Write(-1);
            else
            {
                bw.Write(Options.Count);
                for (var i = 0; i < Options.Count; i++)
                {
                    if (Options[i] == null)
                        bw.Write(-1);
                    else if (Options[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(Options[i].Static_ObjectID);
                    }
                    else
                    {
                        var hashId = Options[i].HashID;
                        bw.Write(hashId);
                        if (!bw.ContainSavedObject(hashId))
                        {
                            // Marked as saved before recursing, so a reference back to this option
                            // from inside its own data writes just the hash.
                            bw.AddToSaveObject(hashId);
                            Options[i].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(Difficulty);
        }

        [ScriptingAvaliable]
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        [ScriptingAvaliable]
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        [ScriptingAvaliable]
        public byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        [ScriptingAvaliable]
        public byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Tagged form: the class name and a field count, then for each field its id hash, its
        /// name-and-type hash, an int slot and the value. The slot first holds a placeholder and is
        /// then patched with the stream position just past the field. A reader that does not know
        /// the field can jump to that position.
        /// </summary>
        [ScriptingAvaliable]
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clDecision");
            // Must equal the number of tagged fields written below, because
            // DeserializeBinVersionSafe loops exactly this many times.
            bw.Write(2);//fields count
            int __pos_count = 0;
            int __pos_end = 0;
            bw.Write(Utils.GetHash(6340713064027382965L, 7781865029779318107L));
            bw.Write(Utils.GetHash("Options", "List<clOption>"));
            __pos_count = bw.Position;
            bw.Write(__pos_count);
            if (Options == null)
                bw.Write(-1);
            else
            {
                bw.Write(Options.Count);
                for (var i = 0; i < Options.Count; i++)
                {
                    if (Options[i] == null)
                        bw.Write(-1);
                    else if (Options[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(Options[i].Static_ObjectID);
                    }
                    else
                    {
                        var hashId = Options[i].HashID;
                        bw.Write(hashId);
                        if (!bw.ContainSavedObject(hashId))
                        {
                            bw.AddToSaveObject(hashId);
                            Options[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Backpatch: seek to the placeholder, store the end offset there, then return to the
            // end so the next field follows the value.
            __pos_end = bw.Position;
            bw.Position = __pos_count;
            bw.Write(__pos_end);
            bw.Position = __pos_end;
            bw.Write(Utils.GetHash(6913770172424105072L, 1L));
            bw.Write(Utils.GetHash("Difficulty", "int"));
            __pos_count = bw.Position;
            bw.Write(__pos_count);
            bw.Write(Difficulty);
            __pos_end = bw.Position;
            bw.Position = __pos_count;
            bw.Write(__pos_end);
            bw.Position = __pos_end;
        }
        #endregion

        #region Deserialize from bin

        /// <summary>
        /// A missing file leaves the object unchanged instead of raising an error.
        /// </summary>
        [ScriptingAvaliable]
        public void DeserializeFromBinFile(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBin(File.ReadAllBytes(fileName));
        }

        [ScriptingAvaliable]
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        [ScriptingAvaliable]
        public void DeserializeBin(byte[] data)
        {
            // Skips the leading class name, which DeserializeBin(GBufferReader) expects to be
            // already consumed.
            using (var br = new GBufferReader(data))
            {

                br.ReadString();
                DeserializeBin(br);
            }
        }

        [ScriptingAvaliable]
        public void DeserializeBinZip(byte[] data)
        {
            var __data = Utils.DecompressData(data);
            using (var br = new GBufferReader(__data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Expects the stream to be positioned after the class name, because the name is never read
        /// here. Nested options are read with their own DeserializeBin, the form in which
        /// SerializeBin writes them.
        /// </summary>
        [ScriptingAvaliable]
        public void DeserializeBin(GBufferReader br)
        {
            int __index = 0;
            int hash_id = 0;
            int count = 0;
            count = br.ReadInt32();
            if (count == -1)
                Options = null;
            else
            {
                // Replaces the list rather than clearing it, so a list shared with another
                // decision through CopyFrom is left as it was.
                Options = new List<clOption>();
                for (int __i = 0; __i < count; __i++)
                {
                    __index = br.ReadInt32();
                    if (__index == -1)
                        Options.Add(null);
                    else if (__index == -2)
                    {
                        // A zero id, or one not found among the static objects, still adds a null
                        // slot, keeping the element count intact.
                        long objID = br.ReadInt64();
                        if (objID != 0 &&
                            ClassCreator.StaticObjects.ContainsKey(objID))
                            Options.Add(
                                (clOption)ClassCreator.StaticObjects[objID]);
                        else
                            Options.Add(null);
                    }
                    else
                    {
                        // Hashes are resolved per reader, so an option written once and referenced
                        // again by one writer comes back as a single instance.
                        if (br.ContainReadObject(__index))
                            Options.Add((clOption)br.GetReadObject(__index));
                        else
                        {
                            var obj = ClassCreator.Create(br.ReadString()) as clOption;
                            if (obj != null)
                            {
                                // Registered before reading its fields, so nested references to
                                // the same hash resolve to this object.
                                br.AddToReadObject(__index, obj);
                                obj.DeserializeBin(br);
                            }
                            Options.Add(obj);
                        }
                    }
                }
            }
            // Read last, matching the order in which SerializeBin writes the fields.
            Difficulty = br.ReadInt32();
        }

        /// <summary>
        /// Builds through the parameterless constructor, so OnObjectCreated fires before any field
        /// is read.
        /// </summary>
        [ScriptingAvaliable]
        public static clDecision DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        [ScriptingAvaliable]
        public static clDecision DeserializeObject(GBufferReader br)
        {
            var obj = new clDecision();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

        #region Deserialize (Version Safe)
        /// <summary>
        /// Reads the field count, then dispatches each field by its tags. Any exception is caught,
        /// reported through Error.AddError and turned into a false result. Fields read before the
        /// failure keep their new values.
        /// </summary>
        [ScriptingAvaliable]
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            var result = true;
            try
            {
                var count = br.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exc)
            {
                result = false;
                Error.AddError(exc.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Reader for one field value; it takes the target object, so the single static table
        /// serves every instance.
        /// </summary>
        private delegate void DReadclDecisionField(GBufferReader br, clDecision obj);

        private static Dictionary<string, DReadclDecisionField> ReadField;

        /// <summary>
        /// Looks a field up first by its id hash, then by its name-and-type hash, logging an error
        /// each time a key is missing. When neither key is known, the reader seeks to the end
        /// position stored in the tag, skipping the value without decoding it. A known field is
        /// read by its table entry, which does not use that position.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var fieldId = br.ReadString(); // id
            var fieldName = br.ReadString(); // name
            var position = br.ReadInt32(); // position
            if (ReadField.ContainsKey(fieldId))
                ReadField[fieldId](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clDecision." + fieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldName))
                    ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clDecision." + fieldName + " not found. Goto next field.", "");
                    br.Position = position;
                }
            }
        }

        /// <summary>
        /// Decompresses first, then goes through the byte-array overload, which skips the class
        /// name.
        /// </summary>
        [ScriptingAvaliable]
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        [ScriptingAvaliable]
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        [ScriptingAvaliable]
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        [ScriptingAvaliable]
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            var __data = Utils.DecompressData(data);
            using (var br = new GBufferReader(__data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        [ScriptingAvaliable]
        public static clDecision DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor; the bool result of the tagged read is not
        /// passed on, so a partly read object is still returned.
        /// </summary>
        [ScriptingAvaliable]
        public static clDecision DeserializeObjectVersionSafe(GBufferReader br)
        {
            clDecision obj = new clDecision();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion

        #region ProgressBar

        /// <summary>
        /// Sets the progress maximum to the number of items Save writes. It adds one for the
        /// object's opening and one for its closing, and for a non-null list two for the header and
        /// count, one per element and one for the list's end. A nonzero Difficulty adds one, and a
        /// new non-static option adds its own total instead of one. Example: Options [A with a
        /// static id, null] and Difficulty 0 give 1+2+1+1+1+1 = 7.
        /// </summary>
        [ScriptingAvaliable]
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Options != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Options.Count; i++)
                {
                    if (Options[i] != null)
                    {
                        if (Options[i].clOption_ObjectID != 0L)
                        {
                            pc.IncMax();
                            continue;
                        }
                        // Duplicate detection uses GetHashCode, the option's HashID, so a shared
                        // option is counted in full only once.
                        if (!pc.ObjSet.Contains(Options[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Options[i].GetHashCode());
                            Options[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            if (Difficulty != 0) pc.IncMax();
            pc.MaxValue++;
        }
        #endregion

        #region Serialize to file

        /// <summary>
        /// Computes the progress maximum before anything is written, so prg holds the full total.
        /// The items are built in memory and written to the file in one call, while SaveStr hands
        /// the file name to the saver instead.
        /// </summary>
        [ScriptingAvaliable]
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] Result = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The top-level call passes a nonempty objID, so the opening item carries the
                // class fields; nested options are saved with an empty objID.
                Save(fs, "clDecision", "7BFD5EB241062D01", ((uint)GetHashCode()).ToString(), "");
                Result = fs.ToArray();
            }
            File.WriteAllBytes(fileName, Result);
        }

        [ScriptingAvaliable]
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clDecision", "7BFD5EB241062D01", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an 'O' item that opens the object, then the fields, then an 'E' item with the
        /// same name and FieldID, which Load treats as the end of this object. Difficulty is left
        /// out when zero, and a null Options list writes nothing. Loading such data therefore
        /// leaves those fields at whatever values they already had.
        /// </summary>
        [ScriptingAvaliable]
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if(objID != "")fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7BFD5EB241062D01", FieldID = objID, KeyValue = key, Hash = objHash});
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Options != null)
            {
                // A list header followed by a Count item; Load reads the Count item directly after
                // the header.
                fs.Write(new FSItem('O') { Name = "Options", FieldID = "57FEBCEFEC07E4B5", ListType = "List", FieldType = "Class", ClassID = "6BFEBD03B607E55B", Hash = ((uint)Options.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Options.Count.ToString() });
                for (int i = 0; i < Options.Count; i++)
                {
                    if (Options[i] != null)
                    {
                        // save by reference
                        if (Options[i].clOption_ObjectID != 0L)
                        {
                            // Static options are saved as their id only, and Load resolves them
                            // through ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "Options[" + i + "]", StaticID = Options[i].clOption_ObjectID.ToString()});
                            continue;
                        }
                        // The first occurrence writes the full nested object under its hash. Later
                        // occurrences write only a 'P' item with that hash, which Load maps back
                        // to the instance registered earlier.
                        if (!fs.ObjSet.Contains(Options[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Options[i].GetHashCode());
                            Options[i].Save(fs, "Options[" + i + "]", "", ((uint)Options[i].GetHashCode()).ToString(), "");
                        }
                        else fs.Write(new FSItem('P') { Name = "Options[" + i + "]", Hash = ((uint)Options[i].GetHashCode()).ToString() });
                    }
                    else fs.Write(new FSItem('P') { Name = "Options[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Options", FieldID = "57FEBCEFEC07E4B5" });
            }
            if (Difficulty != 0) fs.Write(new FSItem('P') { Name = "Difficulty", FieldType = "Int", FieldID = "5FF2A5575207AC70", Value = Difficulty.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        [ScriptingAvaliable]
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                using (var fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }
            }
        }

        [ScriptingAvaliable]
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads items until an 'E' item or the end of the file, dispatching on FieldID. Items with
        /// an unrecognised id are read and dropped one at a time.
        /// </summary>
        [ScriptingAvaliable]
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsi = sr.Read();
                // The Options case reads through its own list 'E' item, so an 'E' reaching this
                // point closes the object.
                if (fsi.Mode == 'E') return;
                // reading fields
                switch (fsi.FieldID)
                {
                    case "57FEBCEFEC07E4B5": //Options
                        var Options_FSI = fsi;
                        //1) Options_List
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "6BFEBD03B607E55B")
                        {
                            Options_FSI = sr.Read();//Count
                            int Options_Count = 0;
                            int.TryParse(Options_FSI.Value, out Options_Count);
                            // Pre-sized with nulls, so each slot is assigned by index and unfilled
                            // slots stay null. A Count that fails to parse becomes zero, giving an
                            // empty list.
                            Options = new List<clOption>(new clOption[Options_Count]);
                            for (int Options_Index = 0; Options_Index < Options_Count; Options_Index++)
                            {
                                Options_FSI = sr.Read();
                                // A list 'E' item arriving early means fewer elements than Count;
                                // the remaining slots stay null.
                                if (Options_FSI.Mode == 'E' &&
                                    Options_FSI.FieldID == "57FEBCEFEC07E4B5")
                                    break;
                                long Options_objID = 0L;
                                uint Options_objHash = 0u;
                                clOption Options_ = null;
                                //2) Find StaticObject
                                if (!String.IsNullOrEmpty(Options_FSI.StaticID) && Options_FSI.StaticID != "0")
                                    long.TryParse(Options_FSI.StaticID, out Options_objID);
                                // Resolution order: a static id found in StaticObjects, then a
                                // hash this loader has already loaded, then a new clOption read
                                // from the following items when the item opens an object. A 'P'
                                // item that matches neither, such as a saved null, leaves the slot
                                // null.
                                if (Options_objID != 0L &&
                                    ClassCreator.StaticObjects.ContainsKey(Options_objID))
                                    Options_ = (clOption)ClassCreator.StaticObjects[Options_objID];
                                else
                                {
                                    //3) Find object.
                                    if (!String.IsNullOrEmpty(Options_FSI.Hash) && Options_FSI.Hash != "0")
                                        uint.TryParse(Options_FSI.Hash, out Options_objHash);
                                    if (Options_objHash != 0 &&
                                        sr.Exists(Options_objHash))
                                        Options_ = (clOption)sr.Objects[Options_objHash];
                                    else
                                    {
                                        //4) created new clOption
                                        if (Options_FSI.Mode != 'P')
                                        {
                                            Options_ = new clOption();
                                            // Registered before Options_.Load, so references to
                                            // the same hash inside the nested object resolve to
                                            // it.
                                            if (Options_objHash != 0)
                                                sr.Objects[Options_objHash] = Options_;

                                            Options_.Load(sr);
                                        }
                                    }
                                }
                                Options[Options_Index] = Options_;
                            }
                        }
                        // Skips forward to the list's closing 'E' item, so the outer loop resumes
                        // after the list. The same skip drains a list whose header tags do not
                        // match.
                        if (Options_FSI.Mode != 'E' || (Options_FSI.Mode == 'E' && Options_FSI.FieldID != "57FEBCEFEC07E4B5"))
                            do
                            {
                                Options_FSI = sr.Read();
                            } while ((Options_FSI.Mode != 'E' || Options_FSI.FieldID != "57FEBCEFEC07E4B5") && !sr.EndFile);
                        break;
                    case "5FF2A5575207AC70": //Difficulty
                        var Difficulty_FSI = fsi;
                        // Only an Int-typed item sets Difficulty, through AsInt; an item of
                        // another type skips forward to the matching 'E' item.
                        if (fsi.FieldType == "Int")
                        {
                            if (Difficulty_FSI.Mode != 'E' || Difficulty_FSI.FieldID != "5FF2A5575207AC70")
                                Difficulty = Difficulty_FSI.AsInt();
                        }
                        else if (Difficulty_FSI.Mode != 'E' || (Difficulty_FSI.Mode == 'E' && Difficulty_FSI.FieldID != "5FF2A5575207AC70"))
                            do
                            {
                                Difficulty_FSI = sr.Read();
                            } while ((Difficulty_FSI.Mode != 'E' || Difficulty_FSI.FieldID != "5FF2A5575207AC70") && !sr.EndFile);
                        break;
                }
            }
        }
        #endregion

        #region Load from file in mode Script.

        /// <summary>
        /// Parses the text, takes the object named clDecision from the root and applies it through
        /// LoadMod(ReadItem) when it has fields. The finally block frees the root whether or not
        /// that call throws.
        /// </summary>
        [ScriptingAvaliable]
        public void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ReadObj = sr.RootObject.ReadObject("clDecision");

                    try
                    {
                        if (ReadObj != null && 
                            ReadObj.Fields != null && 
                            ReadObj.Fields.Count > 0)
                        {
                            LoadMod(ReadObj);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Applies changes on top of the current state rather than replacing it. Each Options entry
        /// with a nonzero StaticObjectID updates the option already in the list with that id, or
        /// else adds a new option registered under the id. Entries without a static id are ignored,
        /// and Difficulty changes only when present.
        /// </summary>
        [ScriptingAvaliable]
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem __obj = null;
            __obj = sr.ReadObject("Options");
            // load processing by reference of static object or create object.
            if (__obj != null)
            {
                foreach (var item in __obj.Fields)
                {
                    long objID_ = 0L;
                    // read static object id
                    if (item.Value.Exists("StaticObjectID")) objID_ = item.Value.ReadInt64("StaticObjectID");
                    if (objID_ != 0L)
                    {
                        //looking for static object by id
                        clOption obj = null;
                        // Null entries in Options are skipped when looking up the static id.
                        foreach (clOption item_obj in this.Options)
                        {
                            if (item_obj != null && item_obj.Static_ObjectID == objID_)
                            {
                                obj = item_obj;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(item.Value);
                        }
                        else
                        {
                            if (sr.Exists("Options"))
                            {
                                obj = new clOption();
                                obj.LoadMod(item.Value);
                                // The new option is loaded first, then stored under its id in both
                                // StaticObjects and AllStaticObjects, so later lookups by id find
                                // it.
                                Options.Add(obj);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    obj.clOption_ObjectID =
                                        item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clOption_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clOption_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Difficulty"))
            {
                Difficulty = sr.ReadInt32("Difficulty");
            }
        }

        /// <summary>
        /// Same parsing and freeing steps as LoadMod(string), but applies the object through
        /// InitMod.
        /// </summary>
        [ScriptingAvaliable]
        public void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ReadObj = sr.RootObject.ReadObject("clDecision");

                    try
                    {
                        if (ReadObj != null && 
                            ReadObj.Fields != null && 
                            ReadObj.Fields.Count > 0)
                        {
                            InitMod(ReadObj);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadMod, but only updates options already in the list whose static id matches.
        /// Unmatched entries are not added, and Difficulty is not read.
        /// </summary>
        [ScriptingAvaliable]
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem __obj = null;
            __obj = sr.ReadObject("Options");
            // load processing by reference of static object or create object.
            if (__obj != null)
            {
                foreach (var item in __obj.Fields)
                {
                    long objID_ = 0L;
                    // read static object id
                    if (item.Value.Exists("StaticObjectID")) objID_ = item.Value.ReadInt64("StaticObjectID");
                    if (objID_ != 0L)
                    {
                        //looking for static object by id
                        clOption obj = null;
                        foreach (clOption item_obj in this.Options)
                        {
                            if (item_obj != null && item_obj.Static_ObjectID == objID_)
                            {
                                obj = item_obj;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(item.Value);
                        }
                    }
                }
            }
        }

        #endregion

        #region Serialize/Deserialize F-r.

        /// <summary>
        /// An empty tag name falls back to clDecision. A fresh writer per call means duplicate
        /// tracking starts empty.
        /// </summary>
        [ScriptingAvaliable]
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clDecision";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the ClassID field, an Options object holding Count and one entry per element,
        /// then Difficulty. Static options write only an ObjectID field. Others write a Hash field,
        /// plus a nested object named by index the first time this writer sees that hash, so
        /// Deserialize can map repeats to one instance. A null element writes nothing, and
        /// Deserialize leaves that slot null.
        /// </summary>
        [ScriptingAvaliable]
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clDecision";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0x7BFD5EB241062D01L);
            if (Options != null)
            {
                sw.WriteObject("Options");
                sw.WriteField("Count", Options.Count);
                for (int i = 0; i < Options.Count; i++)
                {
                    if (Options[i] != null)
                    {
                        if (Options[i].clOption_ObjectID != 0L)
                        {
                            sw.WriteField("Options[" + i + "].ObjectID", Options[i].clOption_ObjectID);
                            continue;
                        }

                        sw.WriteField("Options[" + i + "].Hash", Options[i].GetHashCode());
                        if (!sw.ObjSet.Contains(Options[i].GetHashCode()))
                        {
                            Options[i].Serialize(sw, "Options[" + i + "]");
                            sw.ObjSet.Add(Options[i].GetHashCode());
                        }
                        continue;
                    }
                }
                sw.WriteEndObject("Options");
            }
            sw.WriteField("Difficulty", Difficulty);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the data has no root, or no object with that tag and with fields. A
        /// ClassID other than this class's gives back a fresh object whose fields were not read.
        /// </summary>
        [ScriptingAvaliable]
        public static clDecision Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clDecision";

            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ReadObj = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        if (ReadObj != null && ReadObj.Fields != null && ReadObj.Fields.Count > 0)
                        {
                            clDecision obj = new clDecision();
                            long __ClassID = ReadObj.ReadInt64("ClassID");
                            if (__ClassID == 0x7BFD5EB241062D01L)
                                obj.Deserialize(ReadObj, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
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
        /// Starts from an empty Options list, so an absent Options object gives an empty list
        /// rather than null. With isStatic, a StaticObjectID is stored on this object and added to
        /// AllStaticObjects unless it is zero or already registered.
        /// </summary>
        [ScriptingAvaliable]
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Options = new List<clOption>();
            if (sr != null) {
                int __index = 0;
                long objID= 0L;
                ReadItem __obj = null;
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.clDecision_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clDecision_ObjectID != 0L &&
                        !ClassCreator.AllStaticObjects.ContainsKey(this.clDecision_ObjectID))
                        ClassCreator.AllStaticObjects[this.clDecision_ObjectID] = this;
                }
                __obj = sr.ReadObject("Options");
                if (__obj != null)
                {
                    int Options_Count = __obj.ReadInt32("Count");
                    // Pre-sized with nulls, so each slot is filled by index and unresolved slots
                    // stay null.
                    Options = new List<clOption>(new clOption[Options_Count]);
                    for (int Options_Index = 0; Options_Index < Options_Count; Options_Index++)
                    {
                        // Per element: an ObjectID field resolves through StaticObjects and leaves
                        // the slot null if not found. Otherwise a Hash already known to this
                        // reader reuses that instance. Anything else builds a new clOption from
                        // the nested object named by the index.
                        if (__obj.Exists("Options[" + Options_Index + "].ObjectID"))
                        {
                            objID = __obj.ReadInt64("Options[" + Options_Index + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                Options[Options_Index] = (clOption)ClassCreator.StaticObjects[objID];
                        }
                        else if (__obj.Exists("Options[" + Options_Index + "]") || __obj.Exists("Options[" + Options_Index + "].Hash"))
                        {
                            __index = __obj.ReadInt32("Options[" + Options_Index + "].Hash");
                            if (__index != 0 && __obj.StringReader.Exists(__index))
                            {
                                Options[Options_Index] = (clOption)__obj.StringReader.Objects[__index];
                            }
                            else
                            {
                                Options[Options_Index] = new clOption();
                                ReadItem _el = __obj.ReadObject("Options[" + Options_Index + "]");
                                Options[Options_Index].Deserialize(_el, isStatic);
                                // Recorded after the nested read, so later repeats of the same
                                // hash in this data resolve to this instance.
                                if (__index != 0) __obj.StringReader.Objects[__index] = Options[Options_Index];
                            }
                        }
                    }
                }
                // Read without an Exists check, unlike LoadMod, which changes Difficulty only when
                // the field is present.
                this.Difficulty = sr.ReadInt32("Difficulty");
            }
        }

        #endregion

    }

}
