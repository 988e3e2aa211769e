using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// What the hex map keeps per biome: the biome and how far the player has seen it.
    /// </summary>
    public class BiomeData : ISerializeBin
    {
        public static Action<BiomeData> OnObjectCreated;
        public long BiomeData_ObjectID;
        public long Static_ObjectID { get { return BiomeData_ObjectID; } }
        public Biome Biome = null;
        public eVisibility Visibility = eVisibility.Hidden;
        int hashID = 0;

        public BiomeData()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// The biome is shared, not copied: it is the key this data belongs to.
        /// </summary>
        public BiomeData(BiomeData obj)
        {
            if (obj == null)
                return;
            Biome = obj.Biome;
            Visibility = obj.Visibility;
        }

        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Identifies the object within one binary stream; drawn lazily for copies.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        #region Binary

        public byte[] SerializeBin()
        {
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
            bw.Write("BiomeData");
            if (Biome == null)
                bw.Write(-1);
            else if (Biome.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Biome.Static_ObjectID);
            }
            else
            {
                int objHash = Biome.HashID;
                bw.Write(objHash);
                if (!bw.ContainSavedObject(objHash))
                {
                    bw.AddToSaveObject(objHash);
                    Biome.SerializeBin(bw);
                }
            }
            bw.Write((int)Visibility);
        }

        /// <summary>
        /// Each field is its hash ID, its name-and-type hash, an int slot patched with the end
        /// position of the value, then the value, so a reader can skip a field it does not know.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("BiomeData");
            bw.Write(2);
            int posadd;
            int endPos;
            bw.Write(Utils.GetHash(8999722002604922429L, 3106764442751569491L));
            bw.Write(Utils.GetHash("Biome", "Biome"));
            posadd = bw.Position;
            bw.Write(posadd);
            if (Biome == null)
                bw.Write(-1);
            else if (Biome.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Biome.Static_ObjectID);
            }
            else
            {
                int objHash = Biome.HashID;
                bw.Write(objHash);
                if (!bw.ContainSavedObject(objHash))
                {
                    bw.AddToSaveObject(objHash);
                    Biome.SerializeBinVersionSafe(bw);
                }
            }
            endPos = bw.Position;
            bw.Position = posadd;
            bw.Write(endPos);
            bw.Position = endPos;
            bw.Write(Utils.GetHash(7090250333190738745L, 4882531350087627612L));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            posadd = bw.Position;
            bw.Write(posadd);
            bw.Write((int)Visibility);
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
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin after the class name, which the caller has already read.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int o = 0;
            o = br.ReadInt32();
            if (o == -1)
                Biome = null;
            else if (o == -2)
            {
                long sid = br.ReadInt64();
                if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                    Biome = (Biome)ClassCreator.StaticObjects[sid];
                else
                    Biome = null;
            }
            else if (br.ContainReadObject(o))
                Biome = (Biome)br.GetReadObject(o);
            else
            {
                Biome newObj = ClassCreator.Create(br.ReadString()) as Biome;
                if (newObj != null)
                {
                    // Registered before its body is read, so a reference back to it resolves to it.
                    br.AddToReadObject(o, newObj);
                    newObj.DeserializeBin(br);
                }
                Biome = newObj;
            }
            Visibility = (eVisibility)br.ReadInt32();
        }

        public static BiomeData DeserializeObject(GBufferReader br)
        {
            BiomeData res = new BiomeData();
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
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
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
            string fHash = br.ReadString();
            string fName = br.ReadString();
            int fPos = br.ReadInt32();
            if (ReadField.ContainsKey(fHash))
                ReadField[fHash](br, this);
            else if (ReadField.ContainsKey(fName))
                ReadField[fName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: field BiomeData." + fName + " not found. Goto next field.");
                br.Position = fPos;
            }
        }

        private delegate void DReadBiomeDataField(GBufferReader br, BiomeData obj);
        private static Dictionary<string, DReadBiomeDataField> ReadField = new Dictionary<string, DReadBiomeDataField>();

        /// <summary>
        /// Every reader is stored under both keys that SerializeBinVersionSafe writes.
        /// </summary>
        static BiomeData()
        {
            ReadField[Utils.GetHash("Biome", "Biome")] = ReadField[Utils.GetHash(8999722002604922429L, 3106764442751569491L)] = delegate (GBufferReader br, BiomeData obj)
            {
                int o = 0;
                o = br.ReadInt32();
                if (o == -1)
                    obj.Biome = null;
                else if (o == -2)
                {
                    long sid = br.ReadInt64();
                    if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        obj.Biome = (Biome)ClassCreator.StaticObjects[sid];
                    else
                        obj.Biome = null;
                }
                else if (br.ContainReadObject(o))
                    obj.Biome = (Biome)br.GetReadObject(o);
                else
                {
                    Biome newObj = ClassCreator.Create(br.ReadString()) as Biome;
                    if (newObj != null)
                    {
                        // Registered before its body is read, so a reference back to it resolves to it.
                        br.AddToReadObject(o, newObj);
                        newObj.DeserializeBinVersionSafe(br);
                    }
                    obj.Biome = newObj;
                }
            };
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(7090250333190738745L, 4882531350087627612L)] = delegate (GBufferReader br, BiomeData obj)
            {
                obj.Visibility = (eVisibility)br.ReadInt32();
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
            pc.MaxValue++;
            if (Biome != null)
            {
                if (Biome.Static_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Biome.GetHashCode()))
                {
                    pc.ObjSet.Add(Biome.GetHashCode());
                    Biome.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            if (Visibility != eVisibility.Hidden)
                pc.IncMax(1);
            pc.MaxValue++;
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "531AC464C906C0C1", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Biome != null)
            {
                if (Biome.Static_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Biome", ClassID = "2B1D71CCE3058E53", FieldType = "Class", FieldID = "380EB93E0B93FE00", StaticID = Biome.Static_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Biome.GetHashCode()))
                {
                    fs.ObjSet.Add(Biome.GetHashCode());
                    Biome.Save(fs, "Biome", "380EB93E0B93FE00", ((uint)Biome.GetHashCode()).ToString(), "");
                }
                else
                    fs.Write(new FSItem('P') { Name = "Biome", ClassID = "2B1D71CCE3058E53", FieldType = "Class", FieldID = "380EB93E0B93FE00", Hash = ((uint)Biome.GetHashCode()).ToString() });
            }
            if (Visibility != eVisibility.Hidden)
                fs.Write(new FSItem('P') { Name = "Visibility", FieldType = "Enum", ClassID = "43C23C64E6AE735C", FieldID = "4EE4CA0B12225BF2", Value = Visibility.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the items after the object's header up to its end item. A known field ID with
        /// another type is skipped to that field's end item; other items are passed over.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                if (fsi.Mode == 'E')
                    return;
                switch (fsi.FieldID)
                {
                    case "380EB93E0B93FE00": // Biome
                        if (fsi.FieldType == "Class" && fsi.ClassID == "2B1D71CCE3058E53")
                            Biome = LoadRefBiome(sr, fsi);
                        else
                            SkipField(sr, fsi, "380EB93E0B93FE00");
                        break;
                    case "4EE4CA0B12225BF2": // Visibility
                        if (fsi.FieldType == "Enum" && fsi.ClassID == "43C23C64E6AE735C")
                        {
                            eVisibility value = eVisibility.Hidden;
                            if (!String.IsNullOrEmpty(fsi.Value))
                                Enum.TryParse<eVisibility>(fsi.Value, out value);
                            Visibility = value;
                        }
                        else
                            SkipField(sr, fsi, "4EE4CA0B12225BF2");
                        break;
                }
            }
        }

        /// <summary>
        /// Reads on to the end item of the given field, unless the item is already that end item.
        /// </summary>
        private static void SkipField(FileStringLoader sr, FSItem fsi, string fieldID)
        {
            while ((fsi.Mode != 'E' || fsi.FieldID != fieldID) && !sr.EndFile)
                fsi = sr.Read();
        }

        /// <summary>
        /// Resolves a reference item: a registered static ID first, then a hash already loaded
        /// from this file, else an object item is loaded as a new object. A reference item that
        /// resolves to nothing gives null.
        /// </summary>
        private static Biome LoadRefBiome(FileStringLoader sr, FSItem fsi)
        {
            long staticID = 0;
            uint hash = 0;
            if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                long.TryParse(fsi.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                return (Biome)ClassCreator.StaticObjects[staticID];
            if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                uint.TryParse(fsi.Hash, out hash);
            if (hash != 0 && sr.Exists(hash))
                return (Biome)sr.Objects[hash];
            if (fsi.Mode == 'P')
                return null;
            Biome res = new Biome();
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
            if (sr == null)
                return;
            if (sr.Exists("Biome"))
            {
                ReadItem element = sr.ReadObject("Biome");
                if (element != null && element.Exists("ValueID"))
                {
                    long staticID = element.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                        Biome = (Biome)ClassCreator.AllStaticObjects[staticID];
                }
                else if (element != null && Biome != null)
                    Biome.LoadMod(element);
            }
            if (sr.Exists("Visibility"))
            {
                eVisibility value = eVisibility.Hidden;
                string str = sr.ReadString("Visibility");
                if (!String.IsNullOrEmpty(str))
                    Enum.TryParse<eVisibility>(str, out value);
                Visibility = value;
            }
        }

        /// <summary>
        /// Only re-points references to registered static objects named by a ValueID.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            if (sr.Exists("Biome"))
            {
                ReadItem element = sr.ReadObject("Biome");
                if (element != null && element.Exists("ValueID"))
                {
                    long staticID = element.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                        Biome = (Biome)ClassCreator.AllStaticObjects[staticID];
                }
            }
        }

        #region Strings

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "BiomeData";
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 5988314591690932417L);
            if (Biome != null)
            {
                if (Biome.Static_ObjectID != 0)
                    sw.WriteField("Biome.ObjectID", Biome.Static_ObjectID);
                else
                {
                    // The body is written once per writer; later references carry only the hash.
                    sw.WriteField("Biome.Hash", Biome.GetHashCode());
                    if (!sw.ObjSet.Contains(Biome.GetHashCode()))
                    {
                        Biome.Serialize(sw, "Biome");
                        sw.ObjSet.Add(Biome.GetHashCode());
                    }
                }
            }
            if (Visibility != eVisibility.Hidden)
                sw.WriteField("Visibility", Visibility.ToString());
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Every field is reset first, so a field missing from the data gets its default. With
        /// isStatic the object registers itself under its StaticObjectID, unless that ID is taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Biome = null;
            Visibility = eVisibility.Hidden;
            if (sr == null)
                return;
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                BiomeData_ObjectID = sr.ReadInt64("StaticObjectID");
                if (BiomeData_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(BiomeData_ObjectID))
                    ClassCreator.AllStaticObjects[BiomeData_ObjectID] = this;
            }
            Biome = ReadRefBiome(sr, "Biome", isStatic);
            string visibilityStr = sr.ReadString("Visibility");
            if (!String.IsNullOrEmpty(visibilityStr))
                Enum.TryParse<eVisibility>(visibilityStr, out Visibility);
        }

        /// <summary>
        /// Resolves a reference written by Serialize: a static ID, a hash already read in this
        /// document, or the nested body read as a new object and registered under its hash.
        /// </summary>
        private static Biome ReadRefBiome(ReadItem sr, string name, bool isStatic)
        {
            if (sr.Exists(name + ".ObjectID"))
            {
                long staticID = sr.ReadInt64(name + ".ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    return (Biome)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (!sr.Exists(name) && !sr.Exists(name + ".Hash"))
                return null;
            int hash = sr.ReadInt32(name + ".Hash");
            if (hash != 0 && sr.StringReader.Exists(hash))
                return (Biome)sr.StringReader.Objects[hash];
            Biome res = new Biome();
            res.Deserialize(sr.ReadObject(name), isStatic);
            if (hash != 0)
                sr.StringReader.Objects[hash] = res;
            return res;
        }

        #endregion Strings
    }
}
