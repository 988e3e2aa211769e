using System;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Aliases into CharacterPrototype.Stats. A setter replaces the stat on the shared
        /// prototype that other code reads through the same object.
        /// </summary>
        public static class CharacterPrototype_Stats_Obj
        {
            /// <summary>
            /// Прототип волонтера, первая по счету   характеристика - Здоровье
            /// </summary>
            public static clStat Health
            {
                // The order here is Health, Intellect, Intuition, Willpower, Memory, Charisma. It
                // is not the order of Stats_Obj, so the same stat has different indices in the two
                // tables.
                get { return CharacterPrototype.Stats[0]; }
                set { CharacterPrototype.Stats[0] = value; }
            }

            /// <summary>
            /// Прототип волонтера, характеристика Интеллект
            /// </summary>
            public static clStat Intellect
            {
                get { return CharacterPrototype.Stats[1]; }
                set { CharacterPrototype.Stats[1] = value; }
            }

            /// <summary>
            /// Прототип волонтера, характеристика Интуиция
            /// </summary>
            public static clStat Intuition
            {
                // Intuition is index 2 here but 5 in Stats_Obj. Likewise, Memory is 4 here and 2
                // there.
                get { return CharacterPrototype.Stats[2]; }
                set { CharacterPrototype.Stats[2] = value; }
            }

            /// <summary>
            /// Прототип волонтера, характеристика Решимость
            /// </summary>
            public static clStat Willpower
            {
                get { return CharacterPrototype.Stats[3]; }
                set { CharacterPrototype.Stats[3] = value; }
            }

            /// <summary>
            /// Прототип волонтера, характеристика Память
            /// </summary>
            public static clStat Memory
            {
                get { return CharacterPrototype.Stats[4]; }
                set { CharacterPrototype.Stats[4] = value; }
            }

            /// <summary>
            /// Прототип волонтера, характеристика Харизма
            /// </summary>
            public static clStat Charisma
            {
                get { return CharacterPrototype.Stats[5]; }
                set { CharacterPrototype.Stats[5] = value; }
            }
        }
    }
}
