/*
 * Names the 29 log icons stored in GameData.LogIcons, at indices 0 to 28, through static
 * properties that each read or overwrite one fixed slot. The regions group the icons by theme, but
 * only the integer index inside each accessor decides which entry a name reaches. The indices run
 * without gaps across region boundaries: Idle ends the first region at 8, and ItemUsed opens the
 * next at 9. Each summary also carries a letter label that follows the index in spreadsheet-column
 * order: 0 is A, 25 is Z, 26 is AA and 28 is AC.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// The class holds no instance state, and every read goes to GameData.LogIcons at the time
        /// of the call. A replaced icon is therefore seen at once by all callers.
        /// </summary>
        public static class LogIcons_Obj
        {
            #region Общие

            /// <summary>
            /// Потеренное время.
            /// A
            /// </summary>
            public static clLogIcon TimeSpent
            {
                // The accessor adds no check or default, so its result is exactly what the
                // collection yields for index 0.
                get { return LogIcons[0]; }
                // Assigning TimeSpent replaces the object in slot 0 for every reader, and the
                // previous icon is no longer reachable through this name.
                set { LogIcons[0] = value; }
            }

            /// <summary>
            /// Прочность предмета понизилась.
            /// B
            /// </summary>
            public static clLogIcon ItemDamaged
            {
                get { return LogIcons[1]; }
                set { LogIcons[1] = value; }
            }

            /// <summary>
            /// Смерть волонтера.
            /// C
            /// </summary>
            public static clLogIcon Dead
            {
                get { return LogIcons[2]; }
                set { LogIcons[2] = value; }
            }

            /// <summary>
            /// EP.
            /// D
            /// </summary>
            public static clLogIcon EnergyPoint
            {
                // EnergyPoint, StaminaPoint and HealthPoint occupy consecutive slots 3, 4 and 5,
                // and their summaries carry the labels D, E and F to match.
                get { return LogIcons[3]; }
                set { LogIcons[3] = value; }
            }

            /// <summary>
            /// SP
            /// E
            /// </summary>
            public static clLogIcon StaminaPoint
            {
                get { return LogIcons[4]; }
                set { LogIcons[4] = value; }
            }

            /// <summary>
            /// HP
            /// F
            /// </summary>
            public static clLogIcon HealthPoint
            {
                get { return LogIcons[5]; }
                set { LogIcons[5] = value; }
            }

            /// <summary>
            /// Отдых
            /// G
            /// </summary>
            public static clLogIcon Rest
            {
                get { return LogIcons[6]; }
                set { LogIcons[6] = value; }
            }

            /// <summary>
            /// Сон
            /// H
            /// </summary>
            public static clLogIcon Sleep
            {
                get { return LogIcons[7]; }
                set { LogIcons[7] = value; }
            }

            /// <summary>
            /// Ничегонеделанье
            /// I
            /// </summary>
            public static clLogIcon Idle
            {
                // Idle, at 8, closes the general group. Because only the hard-wired number selects
                // the entry, moving an icon between regions in the source leaves its index, and so
                // its entry, unchanged; only editing the number does.
                get { return LogIcons[8]; }
                set { LogIcons[8] = value; }
            }

            #endregion

            #region Жизнь

            /// <summary>
            /// Вторичный эффект от зелий.
            /// J
            /// </summary>
            public static clLogIcon ItemUsed
            {
                // This has the same name as LogBlockTypes_Obj.ItemUsed (slot 11 there), but this
                // one is the clLogIcon in slot 9 of LogIcons.
                get { return LogIcons[9]; }
                set { LogIcons[9] = value; }
            }

            /// <summary>
            /// Съел.
            /// K
            /// </summary>
            public static clLogIcon Eaten
            {
                get { return LogIcons[10]; }
                set { LogIcons[10] = value; }
            }

            /// <summary>
            /// Опыт.
            /// L
            /// </summary>
            public static clLogIcon Exp
            {
                get { return LogIcons[11]; }
                set { LogIcons[11] = value; }
            }

            /// <summary>
            /// Написание применения заклинаний.
            /// M
            /// </summary>
            public static clLogIcon CastSpell
            {
                get { return LogIcons[12]; }
                set { LogIcons[12] = value; }
            }

            /// <summary>
            /// Предмет создаёт регенерацию.
            /// N
            /// </summary>
            public static clLogIcon Regeneration
            {
                get { return LogIcons[13]; }
                set { LogIcons[13] = value; }
            }

            /// <summary>
            /// Предмет создаёт защиту.
            /// O
            /// </summary>
            public static clLogIcon Defense
            {
                get { return LogIcons[14]; }
                set { LogIcons[14] = value; }
            }

            #endregion

            #region Знания

            /// <summary>
            /// Преподавание.
            /// P
            /// </summary>
            public static clLogIcon Teach
            {
                // Teach and Study are distinct slots, 15 and 16. Swapping their numbers would swap
                // which icon each name returns, with no error raised.
                get { return LogIcons[15]; }
                set { LogIcons[15] = value; }
            }

            /// <summary>
            /// Обучение.
            /// Q
            /// </summary>
            public static clLogIcon Study
            {
                get { return LogIcons[16]; }
                set { LogIcons[16] = value; }
            }

            /// <summary>
            /// Чтение.
            /// R
            /// </summary>
            public static clLogIcon Reading
            {
                get { return LogIcons[17]; }
                set { LogIcons[17] = value; }
            }

            #endregion

            #region Ресурсы

            /// <summary>
            /// Готовка еды в лаборатории.
            /// S
            /// </summary>
            public static clLogIcon Cook
            {
                // Cook, Brew and Craft take 18, 19 and 20 (labels S, T and U), and the Treatment
                // icon follows at 21 in the same group.
                get { return LogIcons[18]; }
                set { LogIcons[18] = value; }
            }

            /// <summary>
            /// Заваривание в лаборатории.
            /// T
            /// </summary>
            public static clLogIcon Brew
            {
                get { return LogIcons[19]; }
                set { LogIcons[19] = value; }
            }

            /// <summary>
            /// Ковка в лаборатории.
            /// U
            /// </summary>
            public static clLogIcon Craft
            {
                get { return LogIcons[20]; }
                set { LogIcons[20] = value; }
            }

            /// <summary>
            /// Лечение в больнице.
            /// V
            /// </summary>
            public static clLogIcon Treatment
            {
                // Treatment here is the icon at slot 21. SkillChecks_Obj.Treatment is a different
                // object, at slot 1 of SkillChecks.
                get { return LogIcons[21]; }
                set { LogIcons[21] = value; }
            }

            #endregion

            #region Лаборатория

            /// <summary>
            /// Исследовано знание.
            /// W
            /// </summary>
            public static clLogIcon KnowledgeResearched
            {
                // KnowledgeResearched at 22 and KnowledgeDiscovered at 25 are separated by
                // Experiment and ResearchProgress, so the two knowledge icons are not adjacent.
                get { return LogIcons[22]; }
                set { LogIcons[22] = value; }
            }

            /// <summary>
            /// Эксперимент.
            /// X
            /// </summary>
            public static clLogIcon Experiment
            {
                get { return LogIcons[23]; }
                set { LogIcons[23] = value; }
            }

            /// <summary>
            /// Достигнут прогресс по исследованию.
            /// Y
            /// </summary>
            public static clLogIcon ResearchProgress
            {
                get { return LogIcons[24]; }
                set { LogIcons[24] = value; }
            }

            /// <summary>
            /// Открытие исследования.
            /// Z
            /// </summary>
            public static clLogIcon KnowledgeDiscovered
            {
                get { return LogIcons[25]; }
                set { LogIcons[25] = value; }
            }

            #endregion

            #region Путешествия

            /// <summary>
            /// Получен предмет.
            /// AA
            /// </summary>
            public static clLogIcon ItemGained
            {
                // From here the labels become two letters, continuing after Z at 25: slot 26 is
                // AA, 27 is AB and 28 is AC.
                get { return LogIcons[26]; }
                set { LogIcons[26] = value; }
            }

            /// <summary>
            /// Потерян предмет.
            /// AB
            /// </summary>
            public static clLogIcon ItemLost
            {
                // ItemLost at 27 pairs by name with ItemGained at 26, but the two accessors share
                // nothing beyond the collection they index.
                get { return LogIcons[27]; }
                set { LogIcons[27] = value; }
            }

            /// <summary>
            /// Достижение конечной цели.
            /// AC
            /// </summary>
            public static clLogIcon Completed
            {
                get { return LogIcons[28]; }
                // Completed writes slot 28, the highest index used, so the collection must hold
                // entries 0 through 28 for every getter here to resolve.
                set { LogIcons[28] = value; }
            }

            #endregion
        }
    }
}
