/*
 * Binary serialization contract offering byte-array and buffer reader/writer forms in both
 * directions.
 */
namespace LogicEngine
{
    public interface ISerializeBin
    {
        byte[] SerializeBin();
	    void SerializeBin(GBufferWriter bw);
	    void DeserializeBin(GBufferReader br);
	    void DeserializeBin(byte[] data);
    }
}
