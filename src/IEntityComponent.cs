/*
 * Pooled component contract: tracks its pool slot and creation flag, and offers Clear and Free.
 */
namespace LogicEngine
{
    public interface IEntityComponent
    {
        int PoolNum { get; set; }
        bool PoolCreated { get; set; }
        void Clear();
        void Free();
    }
}
