namespace LogicEngine
{
    public static partial class SM
    {
        /// <summary>
        /// Reads what SerializeBinVersionSafe writes: the field count, then per field the two hash
        /// keys, the end position and the value. A field found under neither key in ReadField is
        /// skipped by jumping to its end position.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            int fieldsCount = br.ReadInt32();
            for (int i = 0; i < fieldsCount; i++)
            {
                string hashFieldName = br.ReadString();
                string hashName = br.ReadString();
                int fieldOffset = br.ReadInt32();
                if (ReadField.ContainsKey(hashFieldName)) ReadField[hashFieldName](br);
                else if (ReadField.ContainsKey(hashName)) ReadField[hashName](br);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: SM." + hashName + " not found. Goto next field.", "");
                    br.Position = fieldOffset;
                }
            }
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (GBufferReader br = new GBufferReader(System.IO.File.ReadAllBytes(fileName)))
                {
                    DeserializeBinVersionSafe(br);
                }
            }
        }

        public static void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (GBufferReader br = new GBufferReader(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName))))
                {
                    DeserializeBinVersionSafe(br);
                }
            }
        }
    }
}
