/*
 * Shared integer constants for entity pooling: pool sizing values, a component count, and three
 * slot states numbered from zero.
 */
namespace LogicEngine
{
    public static class EntityConst
    {
        public const int PoolSize = 100;
        public const int PoolAddSize = 10;
        public const int PoolCheckTime = 1000;

        public const int ComponentCount = 4;

        public const int PoolUsed = 2;
        public const int PoolDoFree = 1;
        public const int PoolFree = 0;
    }
}
