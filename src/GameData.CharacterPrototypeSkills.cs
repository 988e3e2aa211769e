namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Aliases into CharacterPrototype.Skills rather than a GameData table. A setter replaces
        /// the skill on that shared prototype object.
        /// </summary>
        public static class CharacterPrototype_Skills_Obj
        {
            #region Навыки знаний

            /// <summary>
            /// Прототип волонтера, первый по счету навык - Монстрология
            /// </summary>
            public static clSkill Monstrology
            {
                // The prototype's skill order differs from the Skills table: Monstrology is 0 here
                // but 1 in Skills_Obj. Do not reuse an index from one table in the other.
                get { return CharacterPrototype.Skills[0]; }
                set { CharacterPrototype.Skills[0] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Алхимия
            /// </summary>
            public static clSkill Alchemy
            {
                get { return CharacterPrototype.Skills[1]; }
                set { CharacterPrototype.Skills[1] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Изобретение
            /// </summary>
            public static clSkill Artificing
            {
                get { return CharacterPrototype.Skills[2]; }
                set { CharacterPrototype.Skills[2] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Гербалистика
            /// </summary>
            public static clSkill Herbalism
            {
                get { return CharacterPrototype.Skills[3]; }
                set { CharacterPrototype.Skills[3] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Врачевание
            /// </summary>
            public static clSkill Healing
            {
                get { return CharacterPrototype.Skills[4]; }
                set { CharacterPrototype.Skills[4] = value; }
            }

            #endregion

            #region Навыки магии

            /// <summary>
            /// Прототип волонтера, навык Шепчущей магии
            /// </summary>
            public static clSkill SocialMagic
            {
                // The magic skills here run Social, Battle, Travel, Domestic, at 5 to 8.
                // Skills_Obj uses the reverse order, at 4 to 7.
                get { return CharacterPrototype.Skills[5]; }
                set { CharacterPrototype.Skills[5] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Боевой магии
            /// </summary>
            public static clSkill BattleMagic
            {
                get { return CharacterPrototype.Skills[6]; }
                set { CharacterPrototype.Skills[6] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Походной магии
            /// </summary>
            public static clSkill TravelMagic
            {
                get { return CharacterPrototype.Skills[7]; }
                set { CharacterPrototype.Skills[7] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Домашней магии
            /// </summary>
            public static clSkill DomesticMagic
            {
                get { return CharacterPrototype.Skills[8]; }
                set { CharacterPrototype.Skills[8] = value; }
            }

            #endregion

            #region Разное

            /// <summary>
            /// Прототип волонтера, навык Грамотности
            /// </summary>
            public static clSkill Literacy
            {
                // Indices 9 to 11 have no slot in Skills_Obj with the same number. Literacy has no
                // alias there at all.
                get { return CharacterPrototype.Skills[9]; }
                set { CharacterPrototype.Skills[9] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Геологии
            /// </summary>
            public static clSkill Geology
            {
                get { return CharacterPrototype.Skills[10]; }
                set { CharacterPrototype.Skills[10] = value; }
            }

            /// <summary>
            /// Прототип волонтера, навык Концентрации
            /// </summary>
            public static clSkill Concentration
            {
                get { return CharacterPrototype.Skills[11]; }
                set { CharacterPrototype.Skills[11] = value; }
            }

            #endregion
        }
    }
}
