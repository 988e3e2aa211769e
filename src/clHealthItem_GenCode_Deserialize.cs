/*
 * Reads clHealthItem back from the binary formats produced by the serializer. The plain path reads
 * a leading class-name string, then Hour, Health and Damage as Int32 values in fixed order. The
 * version-safe path reads a field count and, for each field, two hash strings and an end position.
 * It dispatches the value through the static ReadField table using either hash, and skips unknown
 * fields by jumping to the end position. File and Zip variants load bytes from disk or decompress
 * them first, then fall into the same readers.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        private delegate void DReadclHealthItemField(GBufferReader br, clHealthItem obj);

        /// <summary>
        /// Maps a field hash to a reader lambda; each field is registered twice, once under the
        /// hash of numeric constants and once under the hash of its name and type, matching the two
        /// hashes SerializeBinVersionSafe writes per field.
        /// </summary>
        private static Dictionary<string, DReadclHealthItemField> ReadField;

        static clHealthItem()
        {
            ReadField = new Dictionary<string, DReadclHealthItemField>();
            ReadField[Utils.GetHash("Hour", "int")] = ReadField[Utils.GetHash(8846123388033741722L, 1L)] = (br, obj) => { obj.Hour = br.ReadInt32(); };
            ReadField[Utils.GetHash("Health", "int")] = ReadField[Utils.GetHash(3081515897564083388L, 1L)] = (br, obj) => { obj.Health = br.ReadInt32(); };
            ReadField[Utils.GetHash("Damage", "int")] = ReadField[Utils.GetHash(9134628110019621711L, 1L)] = (br, obj) => { obj.Damage = br.ReadInt32(); };
        }

        /// <summary>
        /// A missing file is silently ignored and the object keeps its current values; the same
        /// holds for every file-based reader below.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeBin(byte[] data)
        {
            using (var binReader = new GBufferReader(data, 0))
            {
                // Skips the class-name string that SerializeBin writes first; its value is not
                // compared with clHealthItem.
                binReader.ReadString();
                DeserializeBin(binReader);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
	    byte[] data1 = Utils.DecompressData(data);
            using (var binReader = new GBufferReader(data1, 0))
            {
                binReader.ReadString();
                DeserializeBin(binReader);
            }
        }

        /// <summary>
        /// Expects the reader positioned just after the class name. No count or tags are read, so
        /// the order and types here must match SerializeBin exactly, or the values shift into the
        /// wrong fields.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            Hour = br.ReadInt32();
            Health = br.ReadInt32();
            Damage = br.ReadInt32();
        }

        public static clHealthItem DeserializeObject(byte[] data)
        {
            using (var binReader = new GBufferReader(data, 0))
            {
                binReader.ReadString();
                return DeserializeObject(binReader);
            }
        }

        public static clHealthItem DeserializeObject(GBufferReader br)
        {
            // Uses the parameterless constructor, so the new object gets a HashID and
            // OnObjectCreated fires before its fields are filled.
            var newObj = new clHealthItem();
            newObj.DeserializeBin(br);
            return newObj;
        }


        /// <summary>
        /// Any exception is logged through Error.AddError and turns into a false result; fields
        /// already read before the failure stay assigned, so the object may be partly updated.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool retVal = true;
            try
            {
                int fcount = br.ReadInt32();
                for (int fz = 0; fz < fcount; fz++)
                {
                    this.DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                retVal = false;
                Error.AddError(e.Message);
            }

            return retVal;
        }


        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Each field record is numeric-hash string, name-hash string, then the absolute stream
            // position where that field's value ends.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int endPos = br.ReadInt32(); 

            // The numeric hash is tried first and the name hash second, logging an error when the
            // numeric one is missing; either match reads the value in place.
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clHealthItem." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clHealthItem." + hashName + " not found. Goto next field.");
                    // Jumping to endPos skips the unknown value whatever its size, so the next
                    // iteration starts at the following field's header.
                    br.Position = endPos;
                }
            }
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Unlike the GBufferReader overload, this and the file and Zip wrappers discard the bool
        /// result, so failures surface only through Error.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var binReader = new GBufferReader(data, 0))
            {
                binReader.ReadString();
                DeserializeBinVersionSafe(binReader);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
	    byte[] data1 = Utils.DecompressData(data);
            using (var binReader = new GBufferReader(data1, 0))
            {
                binReader.ReadString();
                DeserializeBinVersionSafe(binReader);
            }
        }
        public static clHealthItem DeserializeObjectVersionSafe(byte[] data)
        {
            using (var binReader = new GBufferReader(data, 0))
            {
                binReader.ReadString();
                return DeserializeObjectVersionSafe(binReader);
            }
        }
        public static clHealthItem DeserializeObjectVersionSafe(GBufferReader br)
        {
            var newObj = new clHealthItem();
            newObj.DeserializeBinVersionSafe(br);
            return newObj;
        }

    }
}
