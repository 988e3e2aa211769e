/*
 * Gives the static ItemLogic class save and load entry points in plain binary, version-safe
 * binary, file-record and tagged-text formats, plus mod loading. No fields are persisted, so the
 * writers emit only an empty frame: no binary data, a field count of 0, or an 'O' record directly
 * followed by an 'E' record. The readers walk past such a frame and apply nothing. The four
 * OnBefore and OnAfter actions let other code hook each pass; which of them fire depends on the
 * overload called. ReadField maps field identifiers to readers for the version-safe format and is
 * created empty by the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LogicEngine
{
    public static partial class ItemLogic
    {
        #region Save load methods

        /// <summary>
        /// Reader signature for one version-safe field. ReadField entries are looked up first by
        /// the ID string, then by the name.
        /// </summary>
        delegate void DReadItemLogicField(GBufferReader br);
        static Dictionary<string, DReadItemLogicField> ReadField;
        static ItemLogic()
        {
            ReadField = new Dictionary<string, DReadItemLogicField>();
        }

        /// <summary>
        /// Directory of the running executable's main module, with a trailing backslash. When the
        /// text contains "file:\", the first six characters are dropped.
        /// </summary>
        public static string SourcePath
        { get { string src = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\"; if (src.IndexOf("file:\\") > -1) src = src.Substring(6); return src;  } 
        }

        /// <summary>
        /// Has no body, so calling it changes nothing.
        /// </summary>
        public static void InitValues()
        {
        }

        /// <summary>
        /// Hooks around save and load passes, each invoked only when set. Assigning with = replaces
        /// any earlier handler, while += combines them.
        /// </summary>
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;

        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// ToArray is taken inside the using block, before the GBufferWriter is disposed.
        /// </summary>
        public static byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// No fields are written, so the two hooks fire back to back and bw receives nothing.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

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

        /// <summary>
        /// Writes the field count 0. DeserializeBinVersionSafe reads it as Len, so its loop runs
        /// zero times and no per-field hooks fire.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            bw.Write(0);

            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        /// <summary>
        /// A missing file is ignored; nothing is read or reset.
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
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads no data from br; only the hooks run.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Reads an Int32 field count, then that many field records. The hooks fire per record
        /// inside DeserializeFieldVersionSafe, not around the whole read.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            int Len = br.ReadInt32();
            for (int i = 0; i < Len; i++)
                DeserializeFieldVersionSafe(br);
        }

        /// <summary>
        /// Each record is an ID string, a name string and the Int32 position of the next record,
        /// followed by the field data. The ID lookup is tried first, then the name after an error
        /// is logged. When both miss, the reader jumps to NextPos, so an unknown field is skipped.
        /// With ReadField empty, every record takes that skip path.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            string Hash_ID = br.ReadString();
            string Hash_Name = br.ReadString();
            int NextPos = br.ReadInt32();

            if (ReadField.ContainsKey(Hash_ID))
                ReadField[Hash_ID](br);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID ItemLogic." + Hash_Name + " not found. Try load by hashName...");

                if (ReadField.ContainsKey(Hash_Name))
                    ReadField[Hash_Name](br);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName ItemLogic." + Hash_Name + " not found. Goto next field.");
                    br.Position = NextPos;
                }
            }

            if (OnAfterDeserialize != null) OnAfterDeserialize();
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
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Adds 2 to the progress maximum, one for each of the 'O' and 'E' records Save writes.
        /// unchecked lets the increments wrap instead of throwing if they overflow.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            unchecked
            {
                pc.MaxValue++;
                pc.MaxValue++;
            }
        }

        /// <summary>
        /// Writes the records into a saver built without a file name and takes its bytes. The bytes
        /// are written to fileName only after the saver is disposed.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            byte[] Result = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "ItemLogic", "0D42E478389CDC15");

                Result = fs.ToArray();
            }
            File.WriteAllBytes(fileName, Result);
        }

        /// <summary>
        /// Writes the same records, but the saver is given fileName to write to itself.
        /// </summary>
        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "ItemLogic", "0D42E478389CDC15");
            }
        }

        /// <summary>
        /// The 'O' record names the object, marks it Static with ListType "None", and carries the
        /// class ID and the optional key. The 'E' record closes it with the same name and ID.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "0D42E478389CDC15", KeyValue = key});

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }

        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] Data = File.ReadAllBytes(fileName);

                using (FileStringLoader FS = new FileStringLoader(Data, prg))
                {
                    Load(FS);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader FS = new FileStringLoader(fileName, prg))
                {
                    Load(FS);
                }
            }
        }

        /// <summary>
        /// Reads records until one with Mode 'E' closes the object or the input ends. The contents
        /// of the records are not used.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            while (sr.EndFile == false)
            {
                if (sr.Read().Mode == 'E')
                    return;
            }
        }

        /// <summary>
        /// OnBeforeSerialize fires only here, while OnAfterSerialize fires inside the writer
        /// overload. Calling that overload directly therefore skips the before-hook.
        /// </summary>
        public static string Serialize()
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, "ItemLogic");
                return sw.ToString();
            }
        }

        /// <summary>
        /// An empty tag_name falls back to "ItemLogic", and the object is written as an opening and
        /// closing tag with nothing between them.
        /// </summary>
        public static void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "ItemLogic";
            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            {
                sw.WriteEndObject(tag_name);
            }
            if (OnAfterSerialize != null) OnAfterSerialize();

        }

        /// <summary>
        /// Only a root "ItemLogic" object with at least one field reaches the ReadItem overload.
        /// Once a root exists, it is freed in finally whether or not that call throws.
        /// </summary>
        public static void Deserialize(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem Item = sr.RootObject.ReadObject("ItemLogic");

                    try
                    {
                        if (Item != null)
                        {
                            if (Item.Fields != null && Item.Fields.Count > 0)
                            {
                                Deserialize(Item, true);
                            }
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
        /// OnBeforeDeserialize fires even for a null item, but OnAfterDeserialize fires only when
        /// sr is present.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            if (sr == null)
                return;

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Runs three steps in order: the mod object's fields, then TagValues.LoadMod on the same
        /// file, then InitMod, which opens and parses the file again.
        /// </summary>
        public static void LoadMod(string fileName)
        {
            if (File.Exists(fileName) == false)
                return;

            string src = File.ReadAllText(fileName);

            using (GStringReader sr = new GStringReader(src))
            {
                if (sr.RootObject != null)
                {
                    ReadItem Item = sr.RootObject.ReadObject("ItemLogic");
                    try
                    {
                        if (Item != null)
                        {
                            if (Item.Fields != null && Item.Fields.Count > 0)
                            {
                                LoadMod(Item);
                            }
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

            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }

        /// <summary>
        /// Returns at once for a null item and changes no state otherwise either.
        /// </summary>
        public static void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
        }

        /// <summary>
        /// Parses the file the same way as LoadMod and passes the object to the ReadItem InitMod. A
        /// missing file, a missing object or an object without fields does nothing.
        /// </summary>
        public static void InitMod(string fileName)
        {
            if (File.Exists(fileName) == false)
                return;

            string src = File.ReadAllText(fileName);

            using (GStringReader sr = new GStringReader(src))
            {
                if (sr.RootObject != null)
                {
                    ReadItem Item = sr.RootObject.ReadObject("ItemLogic");
                    try
                    {
                        if (Item != null)
                        {
                            if (Item.Fields != null && Item.Fields.Count > 0)
                            {
                                InitMod(Item);
                            }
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

        public static void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
        }
        #endregion
    }
}
