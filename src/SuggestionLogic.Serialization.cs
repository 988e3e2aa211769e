/*
 * Saves and loads the static SuggestionLogic class in four forms: a binary buffer, a version-safe
 * binary buffer of counted fields, an item-based text file, and a tagged string. It also loads
 * mods from a text file. Each file wrapper reads or writes the bytes and hands off to a buffer,
 * loader or reader overload that does the work. The four static Action hooks are shared by all
 * forms, but where they fire differs by method. The writers produce only framing: an empty
 * begin/end pair in the text forms and a field count of zero in version-safe binary.
 */
using System;
using System.IO;

using System.Linq;

namespace LogicEngine

{
    using BufferID = System.Int32;

    public static partial class SuggestionLogic // Static
    {
        #region Statics Properties
        static public string SourcePath
        {
            get
            {
                // Gets the directory of the running process's main executable and appends a
                // backslash, so callers can add a file name to the end directly.
                string path = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + @"\";
                // If the text contains file:\ anywhere, the first six characters are dropped,
                // which removes that prefix only when the path starts with it.
                if (path.IndexOf(@"file:\") > -1) path = path.Substring(6);
                return path;
            }
        }
        #endregion

        #region Serialize Define

        /// <summary>
        /// Optional hooks that take no arguments. Every caller below checks for null before
        /// invoking them, so leaving them unset is allowed, and handlers added with += run in the
        /// order they were added.
        /// </summary>
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;


        /// <summary>
        /// In the version-safe binary path these fire once per field record, not once per pass.
        /// </summary>
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;

        #endregion

        #region Metody Init

        public static void InitValues()
        {
        }

        #region ReadField

        #endregion

        #endregion

        #region Metody Save/Load

        #region SaveBin  Statics

        public static void SerializeToBinFile(string fileName)
        {
            // The whole buffer is built in memory first, so the file is written only after
            // serialization finishes, and File.WriteAllBytes replaces any existing file.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static byte[] SerializeBin()
        {
            // ToArray runs inside the using block, before the writer is disposed.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }


        public static void SerializeBin(GBufferWriter bw)
        {
            // Both the Before and After hooks fire here, as they do in SerializeBinVersionSafe.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            // Nothing is written to bw between the hooks, so this form yields an empty buffer and
            // DeserializeBin reads nothing back.
            if (OnAfterSerialize != null) OnAfterSerialize();
        }


        #endregion

        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public static byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }


        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            // The leading Int32 is the field count that DeserializeBinVersionSafe reads first.
            // Writing 0 makes a reader loop zero times, and because the deserialize hooks fire per
            // field, neither hook fires.
            bw.Write((Int32)(0));
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        #region Deserialize

        public static void DeserializeFromBinFile(string fileName)
        {
            // A missing file is skipped silently: no exception is thrown and no hooks fire.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads nothing from br; only the two hooks fire, Before then After.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        #endregion

        #region DeserializeVersionSafe
        /// <summary>
        /// Signature of each per-field reader stored in ReadField: it gets the reader positioned
        /// just after the field header and reads that field's data.
        /// </summary>
        private delegate void DReadSuggestionLogicField(GBufferReader br);

        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            // Stream layout is an Int32 field count followed by that many field records; a count
            // of zero or less reads nothing more.
            Int32 count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }

        /// <summary>
        /// Each record holds two strings, hashName then hashId, and an Int32 begin, followed by the
        /// field's own data. The handler is looked up by hashName first and by hashId second. If
        /// neither key exists, the reader's Position is set to begin and the next record is read
        /// from there. The hooks fire per record, so three records fire each hook three times.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br) // Read the whole item
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            string hashName = br.ReadString();
            string hashId = br.ReadString();
            int begin = br.ReadInt32();
            if (ReadField.ContainsKey(hashName)) ReadField[hashName](br);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID " + "SuggestionLogic." + hashId + " not found. Try load by hashName...","");
                if (ReadField.ContainsKey(hashId)) ReadField[hashId](br);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName " + "SuggestionLogic." + hashId + " not found. Goto next field.", "");
                    br.Position = begin;
                }
            }
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }



        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            // As with the plain binary form, a missing file is skipped without error or hooks.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        #endregion

        #endregion

        #region Metody Save/Load Text
        /// <summary>
        /// Raises MaxValue by 2, one step for each of the two items Save writes. Save and SaveStr
        /// call it only when a ProgressCalc is given, and always before writing.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1; // begin object
            pc.MaxValue += 1; // end Object
        }

        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            // This overload builds the text in memory and writes the file afterwards, whereas
            // SaveStr passes the file name to FileStringSaver and writes nothing itself.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "SuggestionLogic", "27155F8A700D741C");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "SuggestionLogic", "27155F8A700D741C");
            }
        }

        /// <summary>
        /// Writes the object as exactly two items. The 'O' item carries the name, field ID, class
        /// ID, list type, field type and key, and the 'E' item repeats the name and field ID to
        /// close it.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            fs.Write(new FSItem('O')
            {
                Name = objName,
                FieldID = objID,
                ListType = "None",
                FieldType = "Static",
                ClassID = "27155F8A700D741C",
                KeyValue = key

            });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }


        #region Load

        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader fsr = new FileStringLoader(data, prg))
                {
                    Load(fsr);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fsr = new FileStringLoader(fileName, prg))
                {
                    Load(fsr);
                }
            }
        }

        /// <summary>
        /// Reads items until the first 'E' item or the end of input, discarding the opening 'O'
        /// item and anything in between. Reading stops right after that 'E' item, so any items
        /// after it stay unread.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                if (sr.Read().Mode == 'E') return;
            }
        }
        #endregion

        #endregion

        #region Metody Serialize/Deserialize

        #region Serialize Statics

        /// <summary>
        /// OnBeforeSerialize fires here while OnAfterSerialize fires inside the writer overload, so
        /// calling Serialize(sw, tag_name) directly fires only the After hook.
        /// </summary>
        public static string Serialize()
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, "SuggestionLogic");
                return sw.ToString();
            }
        }

        public static void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag falls back to the class name, which is the tag Deserialize looks up
            // with ReadObject.
            if (tag_name == "") tag_name = "SuggestionLogic";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteEndObject(tag_name);
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        #endregion

        #region Deserialize Statics



        public static void Deserialize(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                // A string with no root object is ignored. The SuggestionLogic object is passed on
                // only when it has at least one field, and the root is freed in the finally block
                // whether or not deserializing throws.
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("SuggestionLogic");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            Deserialize(item);
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }


        /// <summary>
        /// The Before hook fires even for a null item, but the After hook fires only when sr is
        /// non-null.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            if (sr == null) return;
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        #endregion

        #endregion

        #region Metody LoadMod

        public static void LoadMod(string fileName)
        {
            // A missing file returns before TagValues.LoadMod and InitMod, so neither of them
            // runs.
            if (!File.Exists(fileName)) return;
            string data = File.ReadAllText(fileName);
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("SuggestionLogic");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally { sr.RootObject.Free(); }
                }
            }
            // After this class's own pass, the same file goes to TagValues.LoadMod and then to
            // InitMod, which reads and parses it again. Mod values are therefore in place before
            // initialization runs.
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }


        public static void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
        }

        #endregion

        #region Metody ModInit

        public static void InitMod(string fileName)
        {
            // Parses the same way LoadMod does: a missing file, or a root without a
            // SuggestionLogic object that has fields, leaves InitMod(ReadItem) uncalled.
            if (!File.Exists(fileName)) return;
            string data = File.ReadAllText(fileName);
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("SuggestionLogic");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }


        public static void InitMod(ReadItem sr)
        {
            if (sr == null) return;
        }

        #endregion

    };
}
