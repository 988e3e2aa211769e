/*
 * Copies reaction texts into characters' comment lists and provides the save, load and mod entry
 * points the engine calls on this static class. CheckReactions pairs every character with every
 * reaction, and AddComments appends each reaction's texts. Persistence comes in four forms: raw
 * binary, field-tagged binary, an FSItem stream through FileStringSaver and FileStringLoader, and
 * tagged text through GStringWriter and GStringReader. Each form has a file-level entry, a byte or
 * string entry, and a core method that works on an open writer or reader. The core methods raise
 * the shared hooks and write only framing, with no field values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LogicEngine
{
    public static class ReactionLogic
    {
        /// <summary>
        /// Maps a field key to the reader that consumes that field's payload in the field-tagged
        /// binary format. DeserializeFieldVersionSafe tries the record's HashID first and its
        /// HashName second. Nothing in this class adds entries, so every record falls through to
        /// the skip path unless other code fills the map.
        /// </summary>
        private static Dictionary<string, DReadReactionLogicField> ReadField = new Dictionary<string, DReadReactionLogicField>();

        /// <summary>
        /// These hooks are plain static delegate fields, not events. Assigning with = replaces
        /// every handler already attached, so use += to add one. Each is checked for null before it
        /// is invoked.
        /// </summary>
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;

        /// <summary>
        /// Signature for the per-field readers held in ReadField. A reader must leave the buffer at
        /// the start of the next field record.
        /// </summary>
        private delegate void DReadReactionLogicField(GBufferReader br);

        /// <summary>
        /// Runs AddComments for every character with every reaction, in the order the reactions
        /// were passed. For example, 2 characters and 3 reactions make 6 calls. Each character ends
        /// up with the texts of reaction 1, then reaction 2, then reaction 3.
        /// </summary>
        public static void CheckReactions(List<clCharacter> Characters, params clReactionStates[] Reactions)
        {
            foreach (clCharacter Character in Characters)
            {
                foreach (clReactionStates Reaction in Reactions)
                    AddComments(Character, Reaction);
            }
        }

        public static void AddComments(clCharacter Character, clReactionStates Reaction)
        {
            // A null entry in the params array is skipped, so callers can pass optional reactions
            // without filtering them first.
            if (Reaction != null)
            {
                // Texts are appended, never merged. Passing the same reaction twice, or calling
                // again, adds its texts a second time.
                Character.Comments.AddRange(Reaction.Texts);
            }
        }

        public static void AddSpeech(clLogEvent EventLog, List<clCharacter> Characters)
        {
        }

        /// <summary>
        /// Directory of the running executable, always ending in a backslash. It is rebuilt from
        /// the process's main module on every read.
        /// </summary>
        public static string SourcePath
        {
            get
            {
                string Path = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                // The check finds "file:\" anywhere in the path but always removes the first six
                // characters, which is exactly that prefix's length. For example, "file:\C:\Game\"
                // becomes "C:\Game\".
                if (Path.IndexOf("file:\\") > -1)
                    Path = Path.Substring(6);
                return Path;
            }
        }

        public static void InitValues()
        {
        }

        /// <summary>
        /// Overwrites the file with the raw binary form. File.WriteAllBytes replaces any existing
        /// content.
        /// </summary>
        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static byte[] SerializeBin()
        {
            using (GBufferWriter Writer = new GBufferWriter())
            {
                SerializeBin(Writer);
                return Writer.ToArray();
            }
        }

        /// <summary>
        /// Raises the before and after hooks back to back. No bytes go to bw, so the raw binary
        /// form of this class is empty.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public static byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter Writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(Writer);
                return Writer.ToArray();
            }
        }

        /// <summary>
        /// The field-tagged layout starts with an int32 field count, followed by that many field
        /// records. Here the count is 0 and no records follow.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            // The count is read back by DeserializeBinVersionSafe. A count of 0 means the loop
            // there runs zero times.
            bw.Write(0);
            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        /// <summary>
        /// A missing file is ignored silently and leaves the current state and hooks untouched. Any
        /// read error from File.ReadAllBytes still propagates.
        /// </summary>
        public static void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader Reader = new GBufferReader(data, 0))
            {
                DeserializeBin(Reader);
            }
        }

        /// <summary>
        /// Only the two hooks run, matching SerializeBin, which writes nothing. br is not advanced.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        /// <summary>
        /// Reads the int32 count written by SerializeBinVersionSafe and processes that many
        /// records. The hooks are raised per record, so a count of 0 raises none, unlike the
        /// version-safe serializer, which raises each once.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            int FieldCount = br.ReadInt32();
            for (int i = 0; i < FieldCount; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }

        /// <summary>
        /// Each record is HashID string, HashName string, int32 absolute position of the next
        /// record, then the payload. A known key hands the reader to its ReadField entry. An
        /// unknown key logs through Error.AddError and skips the payload.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            string HashID = br.ReadString();
            string HashName = br.ReadString();
            // The stored position lets an unrecognised field be skipped without knowing its
            // payload's size or type.
            int NextPosition = br.ReadInt32();
            // The HashName fallback lets a record still load when its HashID no longer matches, as
            // long as the readable name does. Each miss adds one error entry.
            if (ReadField.ContainsKey(HashID))
            {
                ReadField[HashID](br);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID ReactionLogic." + HashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(HashName))
                {
                    ReadField[HashName](br);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName ReactionLogic." + HashName + " not found. Goto next field.", "");
                    // Jumping to the stored position discards the payload and leaves the reader at
                    // the next record's HashID.
                    br.Position = NextPosition;
                }
            }
            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader Reader = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(Reader);
            }
        }

        /// <summary>
        /// Adds two to the progress maximum. Save writes two items, the opening 'O' and closing 'E'
        /// records.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole stream in memory and writes the file only after the saver is disposed.
        /// A failure while saving therefore leaves any existing file unchanged. prg may be null.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] Data = null;
            using (FileStringSaver Saver = new FileStringSaver(prg))
            {
                Save(Saver, "ReactionLogic", "0E534F2DB704E7C7", "");
                Data = Saver.ToArray();
            }
            File.WriteAllBytes(fileName, Data);
        }

        /// <summary>
        /// Unlike Save, the file name goes to the saver itself, which handles the output.
        /// </summary>
        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver Saver = new FileStringSaver(fileName, prg))
            {
                Save(Saver, "ReactionLogic", "0E534F2DB704E7C7", "");
            }
        }

        /// <summary>
        /// Writes an opening 'O' item carrying the name, ID, class ID and key, then a matching 'E'
        /// item. With no fields in between, the object is empty in this format. Load relies on the
        /// 'E' item to stop.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            FSItem StartItem = new FSItem('O');
            StartItem.Name = objName;
            StartItem.FieldID = objID;
            StartItem.ListType = "None";
            StartItem.FieldType = "Static";
            StartItem.ClassID = "0E534F2DB704E7C7";
            StartItem.KeyValue = key;
            fs.Write(StartItem);
            FSItem EndItem = new FSItem('E');
            EndItem.Name = objName;
            EndItem.FieldID = objID;
            fs.Write(EndItem);
        }

        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] Data = File.ReadAllBytes(fileName);
                using (FileStringLoader Loader = new FileStringLoader(Data, prg))
                {
                    Load(Loader);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader Loader = new FileStringLoader(fileName, prg))
                {
                    Load(Loader);
                }
            }
        }

        /// <summary>
        /// Reads items until one has mode 'E' or the stream ends, discarding the rest. For a stream
        /// from Save, it reads the 'O' item and then the 'E' item and returns, leaving the loader
        /// after this object.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                if (sr.Read().Mode == 'E')
                    return;
            }
        }

        /// <summary>
        /// Raises OnBeforeSerialize here. The overload below raises OnAfterSerialize, so calling
        /// that overload directly raises only the after hook.
        /// </summary>
        public static string Serialize()
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            using (GStringWriter Writer = new GStringWriter())
            {
                Serialize(Writer, "ReactionLogic");
                return Writer.ToString();
            }
        }

        public static void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag falls back to the class name. A null writer is replaced by a local one,
            // whose output is not returned to the caller.
            if (tag_name == "")
                tag_name = "ReactionLogic";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteEndObject(tag_name);
            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        /// <summary>
        /// The nested Deserialize and its hooks run only when the root holds a ReactionLogic object
        /// with at least one field. An empty object or a missing tag does nothing.
        /// </summary>
        public static void Deserialize(string data)
        {
            using (GStringReader Reader = new GStringReader(data))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem Item = Reader.RootObject.ReadObject("ReactionLogic");
                    try
                    {
                        if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
                        {
                            Deserialize(Item, true);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // Frees the root object whether deserialization succeeded or threw, before
                        // the reader itself is disposed.
                        Reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// OnBeforeDeserialize fires even for a null item. OnAfterDeserialize fires only when sr is
        /// not null, so the two hooks are not always paired.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            if (sr == null)
                return;
            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        /// <summary>
        /// Reads the mod file's ReactionLogic object, then passes the same file to
        /// TagValues.LoadMod, then to InitMod, which reads the file again. A missing file returns
        /// before any of these steps run.
        /// </summary>
        public static void LoadMod(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            string Text = File.ReadAllText(fileName);
            using (GStringReader Reader = new GStringReader(Text))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem Item = Reader.RootObject.ReadObject("ReactionLogic");
                    try
                    {
                        if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
                        {
                            LoadMod(Item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        Reader.RootObject.Free();
                    }
                }
            }
            // These calls run even when the file has no ReactionLogic object or that object is
            // empty.
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }

        public static void LoadMod(ReadItem sr)
        {
        }

        /// <summary>
        /// Same file-reading and Free pattern as LoadMod, but it hands the ReactionLogic object to
        /// the InitMod(ReadItem) overload. It runs last in LoadMod, after TagValues has loaded the
        /// file.
        /// </summary>
        public static void InitMod(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            string Text = File.ReadAllText(fileName);
            using (GStringReader Reader = new GStringReader(Text))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem Item = Reader.RootObject.ReadObject("ReactionLogic");
                    try
                    {
                        if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
                        {
                            InitMod(Item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        Reader.RootObject.Free();
                    }
                }
            }
        }

        public static void InitMod(ReadItem sr)
        {
        }
    }
}
