using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// A group of face parts (GameData.FaceGroups); a character gets at most one part of a
    /// group.
    /// </summary>
    public class clFaceGroup : ISerializeBin
    {
        public static Action<clFaceGroup> OnObjectCreated;
        public long clFaceGroup_ObjectID;
        public long Static_ObjectID { get { return clFaceGroup_ObjectID; } }
        public string EditorObjectName { get; set; }
        /// <summary>
        /// Percent chance that a character with no part of this group yet gets one rolled.
        /// </summary>
        public int Possibility = 0;
        int hashID = 0;

        public clFaceGroup()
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

        public void Clear()
        {
            Possibility = 0;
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
            bw.Write("clFaceGroup");
            bw.Write(Possibility);
        }

        /// <summary>
        /// Each field is its hash ID, its name-and-type hash, an int slot patched with the end
        /// position of the value, then the value, so a reader can skip a field it does not know.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clFaceGroup");
            bw.Write(1);
            int posadd;
            int endPos;
            bw.Write(Utils.GetHash(1980163786125271465L, 1L));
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
            Possibility = br.ReadInt32();
        }

        public static clFaceGroup DeserializeObject(GBufferReader br)
        {
            clFaceGroup res = new clFaceGroup();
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
                Error.AddError("DeserializeBinVersionSafe: field clFaceGroup." + fName + " not found. Goto next field.");
                br.Position = fPos;
            }
        }

        private delegate void DReadclFaceGroupField(GBufferReader br, clFaceGroup obj);
        private static Dictionary<string, DReadclFaceGroupField> ReadField = new Dictionary<string, DReadclFaceGroupField>();

        /// <summary>
        /// Every reader is stored under both keys that SerializeBinVersionSafe writes.
        /// </summary>
        static clFaceGroup()
        {
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(1980163786125271465L, 1L)] = delegate (GBufferReader br, clFaceGroup obj)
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
            if (Possibility != 0)
                pc.IncMax(1);
            pc.MaxValue++;
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "358329A76949EB57", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Possibility != 0)
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "575D59A47DBA9EC9", Value = Possibility.ToString() });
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
                    case "575D59A47DBA9EC9": // Possibility
                        if (fsi.FieldType == "Int")
                            Possibility = fsi.AsInt();
                        else
                            SkipField(sr, fsi, "575D59A47DBA9EC9");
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

        #endregion Records

        /// <summary>
        /// Changes only the fields present in the mod data; a reference with a ValueID is
        /// re-pointed to that registered static object, otherwise the object itself is changed.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            if (sr.Exists("Possibility"))
                Possibility = sr.ReadInt32("Possibility");
        }

        #region Strings

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clFaceGroup";
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3855971504962005847L);
            sw.WriteField("Possibility", Possibility);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Every field is reset first, so a field missing from the data gets its default. With
        /// isStatic the object registers itself under its StaticObjectID, unless that ID is taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Possibility = 0;
            if (sr == null)
                return;
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clFaceGroup_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clFaceGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFaceGroup_ObjectID))
                    ClassCreator.AllStaticObjects[clFaceGroup_ObjectID] = this;
            }
            Possibility = sr.ReadInt32("Possibility");
        }

        #endregion Strings
    }
}
