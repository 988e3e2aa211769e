/*
 * Names the 28 perk types kept in GameData.Perks, at indices 0 to 27, each through a static
 * property that reads or replaces one fixed slot of that shared collection. The class holds no
 * state. A getter returns whatever the collection holds at its index when called, and an object
 * passed to a setter becomes what every later reader of that index sees. Which trait a name yields
 * therefore depends on where each entry is stored in the collection, not on the label in the
 * summary.
 */
using System;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// The class offers no search by label, so each perk is reached only through the number
        /// hard-wired into its accessor.
        /// </summary>
        public static class Perks_Obj
        {
            /// <summary>
            /// Черта "Алчный" 
            /// </summary>
            public static clPerkType Greedy
            {
                // Greedy is slot 0. Assigning a new object here changes what both Perks_Obj.Greedy
                // and a direct Perks[0] read return.
                get { return Perks[0]; }
                set { Perks[0] = value; }
            }

            /// <summary>
            /// Черта "Любопытный" 
            /// </summary>
            public static clPerkType Curious
            {
                get { return Perks[1]; }
                // Curious, at slot 1, directly follows Greedy. The summary gives the label, while
                // the index alone selects the object.
                set { Perks[1] = value; }
            }

            /// <summary>
            /// Черта "Трусливый" 
            /// </summary>
            public static clPerkType Coward
            {
                get { return Perks[2]; }
                set { Perks[2] = value; }
            }

            /// <summary>
            /// Черта "Добрый" 
            /// </summary>
            public static clPerkType Kind
            {
                get { return Perks[3]; }
                set { Perks[3] = value; }
            }

            /// <summary>
            /// Черта "Беспокойный" 
            /// </summary>
            public static clPerkType Bustler
            {
                get { return Perks[4]; }
                // Because each index is fixed in code, an entry stored one position later in the
                // collection would make this name, and every name after it, return its neighbour's
                // perk.
                set { Perks[4] = value; }
            }

            /// <summary>
            /// Черта "Пытливый" 
            /// </summary>
            public static clPerkType Inspective
            {
                get { return Perks[5]; }
                set { Perks[5] = value; }
            }

            /// <summary>
            /// Черта "Выносливый" 
            /// </summary>
            public static clPerkType Enduring
            {
                get { return Perks[6]; }
                set { Perks[6] = value; }
            }

            /// <summary>
            /// Черта "Слабак" 
            /// </summary>
            public static clPerkType Weakling
            {
                get { return Perks[7]; }
                set { Perks[7] = value; }
            }

            /// <summary>
            /// Черта "Зоркий" 
            /// </summary>
            public static clPerkType GoodEyes
            {
                get { return Perks[8]; }
                // GoodEyes at 8 and WeakEyes at 9 sit side by side, but the accessors encode no
                // link between them; each touches only its own slot.
                set { Perks[8] = value; }
            }

            /// <summary>
            /// Черта "Близорукий" 
            /// </summary>
            public static clPerkType WeakEyes
            {
                get { return Perks[9]; }
                set { Perks[9] = value; }
            }

            /// <summary>
            /// Черта "Боязливый" 
            /// </summary>
            public static clPerkType LowPainTreshold
            {
                get { return Perks[10]; }
                set { Perks[10] = value; }
            }

            /// <summary>
            /// Черта "Стойкий" 
            /// </summary>
            public static clPerkType HigtPainTreshold
            {
                get { return Perks[11]; }
                set { Perks[11] = value; }
            }

            /// <summary>
            /// Черта "Крепкий сон" 
            /// </summary>
            public static clPerkType DeepSleep
            {
                get { return Perks[12]; }
                set { Perks[12] = value; }
            }

            /// <summary>
            /// Черта "Чуткий" 
            /// </summary>
            public static clPerkType LightSleep
            {
                get { return Perks[13]; }
                set { Perks[13] = value; }
            }

            /// <summary>
            /// Черта "Сонный"
            /// </summary>
            public static clPerkType Sleepyhead
            {
                // Sleepyhead at 14 follows DeepSleep and LightSleep at 12 and 13. Nothing here
                // requires related perks to be adjacent.
                get { return Perks[14]; }
                set { Perks[14] = value; }
            }

            /// <summary>
            /// Черта "Оптимист" 
            /// </summary>
            public static clPerkType Optimist
            {
                get { return Perks[15]; }
                set { Perks[15] = value; }
            }

            /// <summary>
            /// Черта "Пессимист" 
            /// </summary>
            public static clPerkType Pessimist
            {
                get { return Perks[16]; }
                set { Perks[16] = value; }
            }

            /// <summary>
            /// Черта "Обжора" 
            /// </summary>
            public static clPerkType Glutton
            {
                // Glutton is slot 17. The accessor performs no null check, so if the collection
                // holds null there, callers get null.
                get { return Perks[17]; }
                set { Perks[17] = value; }
            }

            /// <summary>
            /// Черта "Аккуратный" 
            /// </summary>
            public static clPerkType Orderly
            {
                get { return Perks[18]; }
                set { Perks[18] = value; }
            }

            /// <summary>
            /// Черта "Неряшливый" 
            /// </summary>
            public static clPerkType Careless
            {
                get { return Perks[19]; }
                set { Perks[19] = value; }
            }

            /// <summary>
            /// Черта "Маг" 
            /// </summary>
            public static clPerkType StrongMagic
            {
                // StrongMagic at 20 and WeakMagic at 21 are perk types in Perks. The code does not
                // connect them to the magic skills in Skills_Obj, which index a different
                // collection.
                get { return Perks[20]; }
                set { Perks[20] = value; }
            }

            /// <summary>
            /// Черта "Без дара" 
            /// </summary>
            public static clPerkType WeakMagic
            {
                get { return Perks[21]; }
                set { Perks[21] = value; }
            }

            /// <summary>
            /// Черта "Лентяй" 
            /// </summary>
            public static clPerkType Lazy
            {
                get { return Perks[22]; }
                set { Perks[22] = value; }
            }

            /// <summary>
            /// Черта "Старательный" 
            /// </summary>
            public static clPerkType Diligent
            {
                get { return Perks[23]; }
                // Lazy at 22 and Diligent at 23, like the other adjacent names, share no code, and
                // replacing one does not affect the other.
                set { Perks[23] = value; }
            }

            /// <summary>
            /// Черта "Равнодушный" 
            /// </summary>
            public static clPerkType Indifferent
            {
                get { return Perks[24]; }
                set { Perks[24] = value; }
            }

            /// <summary>
            /// Черта "Эмоциональный" 
            /// </summary>
            public static clPerkType Sensitive
            {
                get { return Perks[25]; }
                set { Perks[25] = value; }
            }

            /// <summary>
            /// Черта "Ловкий" 
            /// </summary>
            public static clPerkType Agile
            {
                get { return Perks[26]; }
                set { Perks[26] = value; }
            }

            /// <summary>
            /// Черта "Неуклюжий" 
            /// </summary>
            public static clPerkType Inept
            {
                get { return Perks[27]; }
                // Inept writes slot 27, the highest index used here, so the collection must hold
                // entries 0 through 27 for every accessor in this class to resolve.
                set { Perks[27] = value; }
            }
        }
    }
}
