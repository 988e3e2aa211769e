/*
 * Names the eight skill types held in GameData.Skills, at indices 0 to 7, through static
 * properties that each read or replace one fixed slot. The regions split them into knowledge
 * skills (0 to 3) and magic skills (4 to 7).
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static class Skills_Obj
        {
            #region Знания

            /// <summary>
            /// Навык "Травоведение" (Травы)
            /// </summary>
            public static clSkillType Herbalism
            {
                // This order is independent of the CharacterPrototype.Skills positions. Herbalism
                // is 0 here but 3 in CharacterPrototype_Skills_Obj, and Monstrology is 1 here but
                // 0 there.
                get { return Skills[0]; }
                set { Skills[0] = value; }
            }

            /// <summary>
            /// Навык "Монстроведение"
            /// </summary>
            public static clSkillType Monstrology
            {
                get { return Skills[1]; }
                set { Skills[1] = value; }
            }

            /// <summary>
            /// Навык "Геология"
            /// </summary>
            public static clSkillType Geology
            {
                get { return Skills[2]; }
                set { Skills[2] = value; }
            }

            /// <summary>
            /// Навык "Концентрация"
            /// </summary>
            public static clSkillType Concentration
            {
                get { return Skills[3]; }
                set { Skills[3] = value; }
            }

            #endregion

            #region Магия

            /// <summary>
            /// Навык "Домашняя Магия"
            /// </summary>
            public static clSkillType DomesticMagic
            {
                // DomesticMagic is 4 here but 8 among the prototype's skills, so the same name
                // maps to different indices in the two collections.
                get { return Skills[4]; }
                set { Skills[4] = value; }
            }

            /// <summary>
            /// Навык "Походная Магия"
            /// </summary>
            public static clSkillType TravelMagic
            {
                get { return Skills[5]; }
                set { Skills[5] = value; }
            }

            /// <summary>
            /// Навык "Шепчущая Магия"
            /// </summary>
            public static clSkillType SocialMagic
            {
                get { return Skills[6]; }
                set { Skills[6] = value; }
            }

            /// <summary>
            /// Навык "Боевая Магия"
            /// </summary>
            public static clSkillType BattleMagic
            {
                get { return Skills[7]; }
                // BattleMagic writes slot 7, the highest used, so the collection must hold entries
                // 0 through 7 for every accessor here.
                set { Skills[7] = value; }
            }

            #endregion
        }
    }
}
