/*
 * Names the 26 skill check types held in GameData.SkillChecks, at indices 0 to 25, each through a
 * static property that reads or overwrites one fixed slot of that collection. The regions group
 * the checks under headings such as Health, Intellect or Domestic Magic, but nothing in these
 * accessors ties a check to a stat; the grouping exists only in the source layout. Indices run in
 * order across the regions, so the Intellect group starts at 2, right after the two Health checks
 * at 0 and 1.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// The class holds no state, and every access reads or writes GameData.SkillChecks at the
        /// moment of the call.
        /// </summary>
        public static class SkillChecks_Obj
        {
            #region Здоровье

            /// <summary>
            /// Проверка "Дезинфекция"
            /// </summary>
            public static clSkillCheckType Disinfection
            {
                // Disinfection is slot 0. Setting it replaces the object for every reader,
                // including code that indexes SkillChecks directly.
                get { return SkillChecks[0]; }
                set { SkillChecks[0] = value; }
            }

            /// <summary>
            /// Проверка "Лечение"
            /// </summary>
            public static clSkillCheckType Treatment
            {
                get { return SkillChecks[1]; }
                set { SkillChecks[1] = value; }
            }

            #endregion

            #region Интеллект

            /// <summary>
            /// Проверка "Знание языков"
            /// </summary>
            public static clSkillCheckType LanguagesKnowledge
            {
                get { return SkillChecks[2]; }
                set { SkillChecks[2] = value; }
            }

            /// <summary>
            /// Проверка "Знание растений"
            /// </summary>
            public static clSkillCheckType PlantsKnowledge
            {
                get { return SkillChecks[3]; }
                set { SkillChecks[3] = value; }
            }

            /// <summary>
            /// Проверка "Запугивание зверей"
            /// </summary>
            public static clSkillCheckType ScareAnimals
            {
                // ScareAnimals at 4 sits between PlantsKnowledge and AnimalsKnowledge. Its place
                // among the knowledge checks has no effect beyond the number it uses.
                get { return SkillChecks[4]; }
                set { SkillChecks[4] = value; }
            }

            /// <summary>
            /// Проверка "Знание животных"
            /// </summary>
            public static clSkillCheckType AnimalsKnowledge
            {
                get { return SkillChecks[5]; }
                set { SkillChecks[5] = value; }
            }

            /// <summary>
            /// Проверка "Знание монстров"
            /// </summary>
            public static clSkillCheckType MonstersKnowledge
            {
                get { return SkillChecks[6]; }
                set { SkillChecks[6] = value; }
            }

            /// <summary>
            /// Проверка "Защита от насекомых"
            /// </summary>
            public static clSkillCheckType InsectsProtection
            {
                get { return SkillChecks[7]; }
                set { SkillChecks[7] = value; }
            }

            /// <summary>
            /// Проверка "Охота"
            /// </summary>
            public static clSkillCheckType Hunting
            {
                // Hunting is at 8, and replacing this object changes what every caller of Hunting
                // receives from then on.
                get { return SkillChecks[8]; }
                set { SkillChecks[8] = value; }
            }

            /// <summary>
            /// Проверка "Геоморфология"
            /// </summary>
            public static clSkillCheckType Geomorphology
            {
                // Geomorphology is a check type here at slot 9. It is separate from the Geology
                // skill in Skills_Obj, which sits at slot 2 of Skills.
                get { return SkillChecks[9]; }
                set { SkillChecks[9] = value; }
            }

            /// <summary>
            /// Проверка "Тактика"
            /// </summary>
            public static clSkillCheckType Tactics
            {
                get { return SkillChecks[10]; }
                set { SkillChecks[10] = value; }
            }

            #endregion

            #region Решимость

            /// <summary>
            /// Проверка "Защита от погодных явлений"
            /// </summary>
            public static clSkillCheckType WeatherProtection
            {
                // Willpower checks begin at 11, right after Tactics at 10 ends the Intellect group
                // of nine checks (2 through 10).
                get { return SkillChecks[11]; }
                set { SkillChecks[11] = value; }
            }

            /// <summary>
            /// Проверка "Ориентирование"
            /// </summary>
            public static clSkillCheckType Pathfinding
            {
                get { return SkillChecks[12]; }
                set { SkillChecks[12] = value; }
            }

            /// <summary>
            /// Проверка "Нахождение укрытия"
            /// </summary>
            public static clSkillCheckType ShelterSearch
            {
                get { return SkillChecks[13]; }
                set { SkillChecks[13] = value; }
            }

            /// <summary>
            /// Проверка "Маскировка"
            /// </summary>
            public static clSkillCheckType Stealth
            {
                // Stealth at 14 closes the Willpower group, and ReadingTracks continues at 15.
                get { return SkillChecks[14]; }
                set { SkillChecks[14] = value; }
            }

            #endregion

            #region Память

            /// <summary>
            /// Проверка "Чтение следов"
            /// </summary>
            public static clSkillCheckType ReadingTracks
            {
                // ReadingTracks at 15 is the only entry in the Memory region, which shows that a
                // region can hold any number of checks without affecting indexing.
                get { return SkillChecks[15]; }
                set { SkillChecks[15] = value; }
            }

            #endregion

            #region Интуиция

            /// <summary>
            /// Проверка "Раскрытие скрытого"
            /// </summary>
            public static clSkillCheckType UncoverOfHidden
            {
                get { return SkillChecks[16]; }
                set { SkillChecks[16] = value; }
            }

            /// <summary>
            /// Проверка "Отмычки и обезвреживание"
            /// </summary>
            public static clSkillCheckType LockPickAndDisarm
            {
                // LockPickAndDisarm at 17 and MechanismKnowledge at 18 are distinct slots, and
                // each setter touches only its own.
                get { return SkillChecks[17]; }
                set { SkillChecks[17] = value; }
            }

            /// <summary>
            /// Проверка "Знание механизмов"
            /// </summary>
            public static clSkillCheckType MechanismKnowledge
            {
                get { return SkillChecks[18]; }
                set { SkillChecks[18] = value; }
            }

            /// <summary>
            /// Проверка "Дипломатия"
            /// </summary>
            public static clSkillCheckType Diplomacy
            {
                // Diplomacy, at slot 19, is placed under the Intuition heading. That placement is
                // layout only; the number is what selects it.
                get { return SkillChecks[19]; }
                set { SkillChecks[19] = value; }
            }

            #endregion

            #region Харизма

            /// <summary>
            /// Проверка "Обнаружение магии"
            /// </summary>
            public static clSkillCheckType DetectMagic
            {
                // The Charisma group picks up at 20, directly after Diplomacy at 19.
                get { return SkillChecks[20]; }
                set { SkillChecks[20] = value; }
            }

            /// <summary>
            /// Проверка "Управление энергией"
            /// </summary>
            public static clSkillCheckType EnergyControl
            {
                get { return SkillChecks[21]; }
                set { SkillChecks[21] = value; }
            }

            /// <summary>
            /// Проверка "Уничтожение барьера"
            /// </summary>
            public static clSkillCheckType DestroyBarrier
            {
                get { return SkillChecks[22]; }
                set { SkillChecks[22] = value; }
            }

            /// <summary>
            /// Проверка "Защита от магии хаоса"
            /// </summary>
            public static clSkillCheckType ChaosProtection
            {
                // ChaosProtection at 23 ends the Charisma group, after DetectMagic, EnergyControl
                // and DestroyBarrier at 20 to 22.
                get { return SkillChecks[23]; }
                set { SkillChecks[23] = value; }
            }

            #endregion

            #region Домашняя Магия

            /// <summary>
            /// Проверка "Собирательство"
            /// </summary>
            public static clSkillCheckType Gathering
            {
                // Gathering at 24 and Mining at 25 form the Domestic Magic group. The heading
                // matches the DomesticMagic skill name, but nothing here references that skill.
                get { return SkillChecks[24]; }
                set { SkillChecks[24] = value; }
            }

            /// <summary>
            /// Проверка "Добыча руды"
            /// </summary>
            public static clSkillCheckType Mining
            {
                get { return SkillChecks[25]; }
                // Mining writes slot 25, the highest used, so every getter here resolves only if
                // the collection holds entries 0 through 25.
                set { SkillChecks[25] = value; }
            }

            #endregion
        }
    }
}
