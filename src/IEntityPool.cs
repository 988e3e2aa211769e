/*
 * Contract for a pooled entity with an ID and pool ID, binary serialization through buffer writer
 * and reader, and components addressed by pool number.
 */
namespace LogicEngine
{
    // -- Basic Entity
    public interface IEntityPool
    {
        long ID { get; set; }
        int PoolID { get; set; }
        void Free(int poolNum);
        void Serialize(GBufferWriter bw);
        void Deserialize(GBufferReader br);
        EntityPoolItem GetFreeItem();
        object GetComponent(int poolNum);
        void SetComponent(int poolNum, object value);
    }
}
