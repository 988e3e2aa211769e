using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// One weighted entry of a random pick (DM.Roll): Object is what is picked, Possibility its
    /// weight. Object is saved when it is a BaseObject; any other object is saved as null.
    /// </summary>
    public class clRollObj : ISerializeBin
    {
        public static Action<clRollObj> OnObjectCreated;
        public long clRollObj_ObjectID;
        public long Static_ObjectID { get { return clRollObj_ObjectID; } }
        public object Object = null;
        public int Possibility = 0;
        int hashID = 0;

        public clRollObj()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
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
            bw.Write("clRollObj");
            BaseObject objectRef = Object as BaseObject;
            if (objectRef == null)
                bw.Write(-1);
            else if (objectRef.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(objectRef.Static_ObjectID);
            }
            else
            {
                int objHash = objectRef.HashID;
                bw.Write(objHash);
                if (!bw.ContainSavedObject(objHash))
                {
                    bw.AddToSaveObject(objHash);
                    objectRef.SerializeBin(bw);
                }
            }
            bw.Write(Possibility);
        }

        /// <summary>
        /// Each field is its hash ID, its name-and-type hash, an int slot patched with the end
        /// position of the value, then the value, so a reader can skip a field it does not know.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clRollObj");
            bw.Write(2);
            int posadd;
            int endPos;
            bw.Write(Utils.GetHash(7335594028257046629L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Object", "BaseObject"));
            posadd = bw.Position;
            bw.Write(posadd);
            BaseObject objectRef = Object as BaseObject;
            if (objectRef == null)
                bw.Write(-1);
            else if (objectRef.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(objectRef.Static_ObjectID);
            }
            else
            {
                int objHash = objectRef.HashID;
                bw.Write(objHash);
                if (!bw.ContainSavedObject(objHash))
                {
                    bw.AddToSaveObject(objHash);
                    objectRef.SerializeBinVersionSafe(bw);
                }
            }
            endPos = bw.Position;
            bw.Position = posadd;
            bw.Write(endPos);
            bw.Position = endPos;
            bw.Write(Utils.GetHash(2203933355638322153L, 1L));
            bw.Write(Utils.GetHash("Possibility", "int"));
            posadd = bw.Position;
            bw.Write(posadd);
            bw.Write(Possibility);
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
                Object = null;
            else if (o == -2)
            {
                long sid = br.ReadInt64();
                if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                    Object = (BaseObject)ClassCreator.StaticObjects[sid];
                else
                    Object = null;
            }
            else if (br.ContainReadObject(o))
                Object = (BaseObject)br.GetReadObject(o);
            else
            {
                BaseObject newObj = ClassCreator.Create(br.ReadString()) as BaseObject;
                if (newObj != null)
                {
                    // Registered before its body is read, so a reference back to it resolves to it.
                    br.AddToReadObject(o, newObj);
                    newObj.DeserializeBin(br);
                }
                Object = newObj;
            }
            Possibility = br.ReadInt32();
        }

        public static clRollObj DeserializeObject(GBufferReader br)
        {
            clRollObj res = new clRollObj();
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
                Error.AddError("DeserializeBinVersionSafe: field clRollObj." + fName + " not found. Goto next field.");
                br.Position = fPos;
            }
        }

        private delegate void DReadclRollObjField(GBufferReader br, clRollObj obj);
        private static Dictionary<string, DReadclRollObjField> ReadField = new Dictionary<string, DReadclRollObjField>();

        /// <summary>
        /// Every reader is stored under both keys that SerializeBinVersionSafe writes.
        /// </summary>
        static clRollObj()
        {
            ReadField[Utils.GetHash("Object", "BaseObject")] = ReadField[Utils.GetHash(7335594028257046629L, 3279256004817334119L)] = delegate (GBufferReader br, clRollObj obj)
            {
                int o = 0;
                o = br.ReadInt32();
                if (o == -1)
                    obj.Object = null;
                else if (o == -2)
                {
                    long sid = br.ReadInt64();
                    if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        obj.Object = (BaseObject)ClassCreator.StaticObjects[sid];
                    else
                        obj.Object = null;
                }
                else if (br.ContainReadObject(o))
                    obj.Object = (BaseObject)br.GetReadObject(o);
                else
                {
                    BaseObject newObj = ClassCreator.Create(br.ReadString()) as BaseObject;
                    if (newObj != null)
                    {
                        // Registered before its body is read, so a reference back to it resolves to it.
                        br.AddToReadObject(o, newObj);
                        newObj.DeserializeBinVersionSafe(br);
                    }
                    obj.Object = newObj;
                }
            };
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(2203933355638322153L, 1L)] = delegate (GBufferReader br, clRollObj obj)
            {
                obj.Possibility = br.ReadInt32();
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
            BaseObject objectRef = Object as BaseObject;
            if (objectRef != null)
            {
                if (objectRef.Static_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(objectRef.GetHashCode()))
                {
                    pc.ObjSet.Add(objectRef.GetHashCode());
                    objectRef.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            if (Possibility != 0)
                pc.IncMax(1);
            pc.MaxValue++;
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6982FD0466ADE936", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            BaseObject objectRef = Object as BaseObject;
            if (objectRef != null)
            {
                if (objectRef.Static_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Object", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "2270001FA4F8D5D0", StaticID = objectRef.Static_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(objectRef.GetHashCode()))
                {
                    fs.ObjSet.Add(objectRef.GetHashCode());
                    objectRef.Save(fs, "Object", "2270001FA4F8D5D0", ((uint)objectRef.GetHashCode()).ToString(), "");
                }
                else
                    fs.Write(new FSItem('P') { Name = "Object", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "2270001FA4F8D5D0", Hash = ((uint)objectRef.GetHashCode()).ToString() });
            }
            if (Possibility != 0)
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "3B9DA09FBBD771B0", Value = Possibility.ToString() });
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
                    case "2270001FA4F8D5D0": // Object
                        // The saved object carries its own class ID, so any class is taken here.
                        if (fsi.FieldType == "Class")
                            Object = LoadRefBaseObject(sr, fsi);
                        else
                            SkipField(sr, fsi, "2270001FA4F8D5D0");
                        break;
                    case "3B9DA09FBBD771B0": // Possibility
                        if (fsi.FieldType == "Int")
                            Possibility = fsi.AsInt();
                        else
                            SkipField(sr, fsi, "3B9DA09FBBD771B0");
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
        private static BaseObject LoadRefBaseObject(FileStringLoader sr, FSItem fsi)
        {
            long staticID = 0;
            uint hash = 0;
            if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                long.TryParse(fsi.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                return (BaseObject)ClassCreator.StaticObjects[staticID];
            if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                uint.TryParse(fsi.Hash, out hash);
            if (hash != 0 && sr.Exists(hash))
                return (BaseObject)sr.Objects[hash];
            if (fsi.Mode == 'P')
                return null;
            BaseObject res = new BaseObject();
            // Registered before its fields load, so references back to it resolve to it.
            if (hash != 0)
                sr.Objects[hash] = res;
            res.Load(sr);
            return res;
        }

        #endregion Records

        #region Strings

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clRollObj";
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 7602917316299188534L);
            BaseObject objectRef = Object as BaseObject;
            if (objectRef != null)
            {
                if (objectRef.Static_ObjectID != 0)
                    sw.WriteField("Object.ObjectID", objectRef.Static_ObjectID);
                else
                {
                    // The body is written once per writer; later references carry only the hash.
                    sw.WriteField("Object.Hash", objectRef.GetHashCode());
                    if (!sw.ObjSet.Contains(objectRef.GetHashCode()))
                    {
                        objectRef.Serialize(sw, "Object");
                        sw.ObjSet.Add(objectRef.GetHashCode());
                    }
                }
            }
            sw.WriteField("Possibility", Possibility);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Every field is reset first, so a field missing from the data gets its default. With
        /// isStatic the object registers itself under its StaticObjectID, unless that ID is taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Object = null;
            Possibility = 0;
            if (sr == null)
                return;
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clRollObj_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clRollObj_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clRollObj_ObjectID))
                    ClassCreator.AllStaticObjects[clRollObj_ObjectID] = this;
            }
            Object = ReadRefBaseObject(sr, "Object", isStatic);
            Possibility = sr.ReadInt32("Possibility");
        }

        /// <summary>
        /// Resolves a reference written by Serialize: a static ID, a hash already read in this
        /// document, or the nested body read as a new object and registered under its hash.
        /// </summary>
        private static BaseObject ReadRefBaseObject(ReadItem sr, string name, bool isStatic)
        {
            if (sr.Exists(name + ".ObjectID"))
            {
                long staticID = sr.ReadInt64(name + ".ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    return (BaseObject)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (!sr.Exists(name) && !sr.Exists(name + ".Hash"))
                return null;
            int hash = sr.ReadInt32(name + ".Hash");
            if (hash != 0 && sr.StringReader.Exists(hash))
                return (BaseObject)sr.StringReader.Objects[hash];
            BaseObject res = new BaseObject();
            res.Deserialize(sr.ReadObject(name), isStatic);
            if (hash != 0)
                sr.StringReader.Objects[hash] = res;
            return res;
        }

        #endregion Strings
    }
}
