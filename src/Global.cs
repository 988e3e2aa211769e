using System;

namespace LogicEngine
{
    public static class Global
    {
        /// <summary>
        /// Shared generator for the modificators' random spreads.
        /// </summary>
        public static Random Random = new Random();
    }
}
