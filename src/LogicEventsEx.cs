/*
 * Supplies LogicEvents with save and load methods in four formats (plain binary, version-safe
 * binary, file records and tagged text) and with mod loading. None of them carry data: nothing in
 * the class is persisted, so writers produce an empty frame and readers only walk past it and call
 * the hooks. Version-safe reading depends on ReadField, which the static constructor creates
 * empty, so each field record found is reported and skipped. Callers can attach work to these
 * passes through the four OnBefore and OnAfter actions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LogicEngine
{
    public static partial class LogicEvents
    {
        #region Save, load methods

        /// <summary>
        /// Handler shape for one version-safe field; it receives the reader positioned at the
        /// field's data.
        /// </summary>
        delegate void DReadLogicEventsField(GBufferReader br);
        static Dictionary<string, DReadLogicEventsField> ReadField;
        static LogicEvents()
        {
            ReadField = new Dictionary<string, DReadLogicEventsField>();
        }

        /// <summary>
        /// Returns the folder of the main module's file plus a backslash. When the text "file:\"
        /// appears in it, the first six characters are cut.
        /// </summary>
        public static string SourcePath
        { get { string src = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\"; if (src.IndexOf("file:\\") > -1) src = src.Substring(6); return src;  } 
        }

        /// <summary>
        /// Empty, so there are no defaults to restore.
        /// </summary>
        public static void InitValues()
        {
        }

        /// <summary>
        /// Each hook is invoked only when not null. Hooks take no arguments, so they cannot tell
        /// which format is in use.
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
        /// The result array is taken inside the using block, before the GBufferWriter is disposed.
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
        /// With no fields, the after-hook follows the before-hook directly and nothing goes into
        /// bw.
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
        /// The single Int32 0 is the field count. Reading it back makes DeserializeBinVersionSafe
        /// loop zero times, so no per-field hooks fire.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            bw.Write(0);

            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        /// <summary>
        /// Does nothing if the file is absent.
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
        /// Consumes no bytes from br; only the two hooks run.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Reads the Int32 count written by the version-safe serializer, then one record per count.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            int Len = br.ReadInt32();
            for (int i = 0; i < Len; i++)
                DeserializeFieldVersionSafe(br);
        }

        /// <summary>
        /// A record holds an ID string, a name string and the Int32 offset of the following record,
        /// then the payload. A reader found by ID runs first. Failing that, an error is logged and
        /// the name is tried. Failing both, a second error is logged and the position is set to
        /// NextPos, so reading continues at the next record. Both hooks fire around every record.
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
                Error.AddError("DeserializeBinVersionSafe: HashID LogicEvents." + Hash_Name + " not found. Try load by hashName...");

                if (ReadField.ContainsKey(Hash_Name))
                    ReadField[Hash_Name](br);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName LogicEvents." + Hash_Name + " not found. Goto next field.");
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
        /// Counts two progress steps, one each for the opening and closing records Save writes. The
        /// unchecked block lets the counter wrap on overflow instead of throwing.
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
        /// Collects the records through a saver created only with the progress object, then writes
        /// its bytes to fileName once the saver is disposed.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            byte[] Result = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "LogicEvents", "220279D516527002");

                Result = fs.ToArray();
            }
            File.WriteAllBytes(fileName, Result);
        }

        /// <summary>
        /// Hands fileName straight to the saver instead of writing bytes afterwards.
        /// </summary>
        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "LogicEvents", "220279D516527002");
            }
        }

        /// <summary>
        /// Writes an opening 'O' record (Static, ListType "None", the class ID and the optional
        /// key) and an 'E' record with the same name and ID; nothing goes between them.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "220279D516527002", KeyValue = key});

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }

        /// <summary>
        /// A missing file is skipped; otherwise the whole file is read into memory for the loader.
        /// </summary>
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
        /// Advances through records until one has Mode 'E' or EndFile is reached, discarding what
        /// it reads.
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
        /// The before-hook fires here and the after-hook inside the writer overload, so both run
        /// only when this method is used.
        /// </summary>
        public static string Serialize()
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, "LogicEvents");
                return sw.ToString();
            }
        }

        /// <summary>
        /// The tag name defaults to "LogicEvents" when empty, and the tag is opened and closed with
        /// nothing inside.
        /// </summary>
        public static void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "LogicEvents";
            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            {
                sw.WriteEndObject(tag_name);
            }
            if (OnAfterSerialize != null) OnAfterSerialize();

        }

        /// <summary>
        /// Parsing goes further only when the root holds a "LogicEvents" object that has fields.
        /// Once the root exists, sr.RootObject is freed in finally.
        /// </summary>
        public static void Deserialize(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem Item = sr.RootObject.ReadObject("LogicEvents");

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
        /// OnBeforeDeserialize runs even when sr is null, OnAfterDeserialize only when it is not;
        /// nothing happens in between.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            if (sr == null)
                return;

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Applies the mod file in order: the object's own fields, then TagValues.LoadMod, then
        /// InitMod, which reads and parses the same file a second time.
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
                    ReadItem Item = sr.RootObject.ReadObject("LogicEvents");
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
        /// Returns without changing anything, whether or not sr is null.
        /// </summary>
        public static void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
        }

        /// <summary>
        /// Mirrors the parsing in LoadMod and hands a "LogicEvents" object that has fields to
        /// InitMod(ReadItem). Absent files and objects without fields are ignored.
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
                    ReadItem Item = sr.RootObject.ReadObject("LogicEvents");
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
