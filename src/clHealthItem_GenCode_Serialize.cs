/*
 * Writes the two binary formats read back by the Deserialize methods. SerializeBin writes the
 * class name, then Hour, Health and Damage as raw values in fixed order. SerializeBinVersionSafe
 * writes the class name and a field count of 3. Each field then gets a record of numeric-hash
 * string, name-hash string, end position and value, and the end position is patched in after the
 * value so a reader can skip fields it does not know. File and Zip variants wrap these byte arrays
 * with File.WriteAllBytes and Utils.CompressData.
 */
namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin()
        {
            using (var binWriter = new GBufferWriter())
            {
                SerializeBin(binWriter);
                return binWriter.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (var binWriter = new GBufferWriter())
            {
                SerializeBin(binWriter);
                return Utils.CompressData(binWriter.ToArray());
            }
        }

        public void SerializeBin(GBufferWriter bw)
        {
            // The byte-array readers skip this class name without checking it.
            bw.Write("clHealthItem"); //2577112674588864881L
            bw.Write(Hour);
            bw.Write(Health);
            bw.Write(Damage);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (var binWriter = new GBufferWriter())
            {
                SerializeBinVersionSafe(binWriter);
                return binWriter.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (var binWriter = new GBufferWriter())
            {
                SerializeBinVersionSafe(binWriter);
                return Utils.CompressData(binWriter.ToArray());
            }
        }

        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clHealthItem"); //2577112674588864881L
            // This count must equal the number of field records written below, since
            // DeserializeBinVersionSafe reads exactly this many.
            bw.Write(3);

            bw.Write(Utils.GetHash(8846123388033741722L, 1L));
            bw.Write(Utils.GetHash("Hour", "int"));
            // A placeholder Int32 is written, then the value, then the writer seeks back to
            // overwrite the placeholder with the position just past the value and returns there;
            // the reader uses that stored position as endPos to skip the field.
            int valueSizePos = bw.Position;
            bw.Write(valueSizePos);
            bw.Write(Hour);
            int endValuePos = bw.Position;
            bw.Position = valueSizePos;
            bw.Write(endValuePos);
            bw.Position = endValuePos;

            // Health and Damage repeat the same record layout with their own hashes.
            bw.Write(Utils.GetHash(3081515897564083388L, 1L));
            bw.Write(Utils.GetHash("Health", "int"));
            valueSizePos = bw.Position;
            bw.Write(valueSizePos);
            bw.Write(Health);
            endValuePos = bw.Position;
            bw.Position = valueSizePos;
            bw.Write(endValuePos);
            bw.Position = endValuePos;

            bw.Write(Utils.GetHash(9134628110019621711L, 1L));
            bw.Write(Utils.GetHash("Damage", "int"));
            valueSizePos = bw.Position;
            bw.Write(valueSizePos);
            bw.Write(Damage);
            endValuePos = bw.Position;
            bw.Position = valueSizePos;
            bw.Write(endValuePos);
            bw.Position = endValuePos;
        }

    }
}
