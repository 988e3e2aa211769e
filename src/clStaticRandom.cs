using System;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// The map's noise slot (clMap.Noise).
    /// </summary>
    public class clStaticRandom : ISerializeBin
    {
        public static Action<clStaticRandom> OnObjectCreated;
        public long clStaticRandom_ObjectID;
        public long Static_ObjectID { get { return clStaticRandom_ObjectID; } }
        int hashID = 0;

        public clStaticRandom()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Nothing to copy: the class has no fields.
        /// </summary>
        public clStaticRandom(clStaticRandom obj)
        {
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
        /// Only the class name: the class has no fields to write.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clStaticRandom");
        }

        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clStaticRandom");
            bw.Write(0);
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
        }

        public static clStaticRandom DeserializeObject(GBufferReader br)
        {
            clStaticRandom res = new clStaticRandom();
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
        /// The class has no fields, so a field of another writer is skipped to its end.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            br.ReadString();
            string fName = br.ReadString();
            int fPos = br.ReadInt32();
            Error.AddError("DeserializeBinVersionSafe: field clStaticRandom." + fName + " not found. Goto next field.");
            br.Position = fPos;
        }

        #endregion Binary

        #region Records

        /// <summary>
        /// Counts the items Save writes: the header and the end item.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            pc.MaxValue++;
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0182EA0B99128C3B", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the items after the object's header up to its end item.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                if (fsi.Mode == 'E')
                    return;
            }
        }

        #endregion Records

        /// <summary>
        /// The class has no fields for a mod to change.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
        }

        #region Strings

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clStaticRandom";
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 108906676543982651L);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// With isStatic the object registers itself under its StaticObjectID, unless that ID is
        /// taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr == null)
                return;
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clStaticRandom_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clStaticRandom_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clStaticRandom_ObjectID))
                    ClassCreator.AllStaticObjects[clStaticRandom_ObjectID] = this;
            }
        }

        #endregion Strings
    }
}
