/*
 * Names the six stat types in GameData.Stats, at indices 0 to 5, through static properties that
 * each read or overwrite one fixed slot.
 */
using System;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static class Stats_Obj
        {
            /// <summary>
            /// Характеристика "Здоровье"
            /// </summary>
            public static clStatType Health
            {
                get { return Stats[0]; }
                set { Stats[0] = value; }
            }

            /// <summary>
            /// Характеристика "Интеллект"
            /// </summary>
            public static clStatType Intellect
            {
                get { return Stats[1]; }
                set { Stats[1] = value; }
            }

            /// <summary>
            /// Характеристика "Память"
            /// </summary>
            public static clStatType Memory
            {
                // The order differs from CharacterPrototype_Stats_Obj: Memory is 2 here but 4
                // there, and Intuition is 5 here but 2 there. Only Health and Intellect share
                // indices, at 0 and 1.
                get { return Stats[2]; }
                set { Stats[2] = value; }
            }

            /// <summary>
            /// Характеристика "Харизма"
            /// </summary>
            public static clStatType Charisma
            {
                get { return Stats[3]; }
                set { Stats[3] = value; }
            }

            /// <summary>
            /// Характеристика "Решимость"
            /// </summary>
            public static clStatType Willpower
            {
                get { return Stats[4]; }
                set { Stats[4] = value; }
            }

            /// <summary>
            /// Характеристика "Интуиция"
            /// </summary>
            public static clStatType Intuition
            {
                get { return Stats[5]; }
                // Intuition writes slot 5, the highest used, so all six getters resolve only if
                // the collection holds entries 0 through 5.
                set { Stats[5] = value; }
            }
        }
    }
}
