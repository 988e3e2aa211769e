/*
 * Names the 21 log block types held in GameData.LogBlockTypes, at indices 0 to 20. Each is a
 * static property whose getter reads one fixed slot of that shared collection and whose setter
 * overwrites it. The accessors keep no state of their own. The collection must already hold the
 * entry before a getter is read, and an object passed to a setter is what every later reader of
 * that index gets, by name or by raw index. Nothing checks that a slot holds the block type its
 * name suggests, so the position of each stored entry decides what each name returns.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// The class has only properties, with no constructor or cache, so each access goes
        /// straight to GameData.LogBlockTypes at the moment of the call.
        /// </summary>
        public static class LogBlockTypes_Obj
        {
            /// <summary>
            /// Знание.
            /// </summary>
            public static clLogBlockType Knowledge
            {
                get { return LogBlockTypes[0]; }
                set { LogBlockTypes[0] = value; }
            }

            /// <summary>
            /// Бой.
            /// </summary>
            public static clLogBlockType Battle
            {
                get { return LogBlockTypes[1]; }
                set { LogBlockTypes[1] = value; }
            }

            /// <summary>
            /// Сведения о предмете.
            /// </summary>
            public static clLogBlockType ItemSummary
            {
                get { return LogBlockTypes[2]; }
                set { LogBlockTypes[2] = value; }
            }

            /// <summary>
            /// Открытие черты.
            /// </summary>
            public static clLogBlockType CharTraitReveal
            {
                // It has the same name as LogTexts_Obj.CharTraitReveal, but this one reads slot 3
                // of LogBlockTypes, a clLogBlockType, not the clLogText at index 258.
                get { return LogBlockTypes[3]; }
                set { LogBlockTypes[3] = value; }
            }

            /// <summary>
            /// Изменение навыка.
            /// </summary>
            public static clLogBlockType CharSkillProgress
            {
                get { return LogBlockTypes[4]; }
                set { LogBlockTypes[4] = value; }
            }

            /// <summary>
            /// Изменение инвентаря.
            /// </summary>
            public static clLogBlockType InventoryChange
            {
                get { return LogBlockTypes[5]; }
                set { LogBlockTypes[5] = value; }
            }

            /// <summary>
            /// Открытие указанной клетки.
            /// </summary>
            public static clLogBlockType Discovered
            {
                get { return LogBlockTypes[6]; }
                set { LogBlockTypes[6] = value; }
            }

            /// <summary>
            /// Смена состояний.
            /// </summary>
            public static clLogBlockType ConditionChange
            {
                // ConditionChange at 7 and Condition at 8 are separate slots, so replacing one
                // leaves the other untouched.
                get { return LogBlockTypes[7]; }
                set { LogBlockTypes[7] = value; }
            }

            /// <summary>
            /// Обзор состояний.
            /// </summary>
            public static clLogBlockType Condition
            {
                get { return LogBlockTypes[8]; }
                set { LogBlockTypes[8] = value; }
            }

            /// <summary>
            /// Предмет.
            /// </summary>
            public static clLogBlockType ItemFound
            {
                get { return LogBlockTypes[9]; }
                set { LogBlockTypes[9] = value; }
            }

            /// <summary>
            /// Уничтожен предмет.
            /// </summary>
            public static clLogBlockType ItemDestroyed
            {
                get { return LogBlockTypes[10]; }
                set { LogBlockTypes[10] = value; }
            }

            /// <summary>
            /// Использован предмет.
            /// </summary>
            public static clLogBlockType ItemUsed
            {
                // ItemUsed also exists in LogIcons_Obj at index 9. The two properties point into
                // different collections and return different types.
                get { return LogBlockTypes[11]; }
                set { LogBlockTypes[11] = value; }
            }

            /// <summary>
            /// Поел, эффект провизии.
            /// </summary>
            public static clLogBlockType Eat
            {
                get { return LogBlockTypes[12]; }
                set { LogBlockTypes[12] = value; }
            }

            /// <summary>
            /// Ритуал или его отмена.
            /// </summary>
            public static clLogBlockType Ritual
            {
                get { return LogBlockTypes[13]; }
                set { LogBlockTypes[13] = value; }
            }

            /// <summary>
            /// Результат заклинания.
            /// </summary>
            public static clLogBlockType BattleAction
            {
                get { return LogBlockTypes[14]; }
                set { LogBlockTypes[14] = value; }
            }

            /// <summary>
            /// Смерть волонтера.
            /// </summary>
            public static clLogBlockType Death
            {
                // Death, at slot 15, is a clLogBlockType. The icon with a similar name,
                // LogIcons_Obj.Dead, sits at index 2 of a different collection.
                get { return LogBlockTypes[15]; }
                set { LogBlockTypes[15] = value; }
            }

            /// <summary>
            /// Желания волонтера.
            /// Информация о намерениях.
            /// </summary>
            public static clLogBlockType Decision
            {
                get { return LogBlockTypes[16]; }
                set { LogBlockTypes[16] = value; }
            }

            /// <summary>
            /// Стандартная надпись для большинства текстов.
            /// </summary>
            public static clLogBlockType Default
            {
                // Despite its name, Default is slot 17. Slot 0 belongs to Knowledge.
                get { return LogBlockTypes[17]; }
                set { LogBlockTypes[17] = value; }
            }

            /// <summary>
            /// Приобретение предысторий.
            /// </summary>
            public static clLogBlockType ProficiencyGain
            {
                get { return LogBlockTypes[18]; }
                set { LogBlockTypes[18] = value; }
            }

            /// <summary>
            /// Однострочный текст без иконок и завершения строки.
            /// </summary>
            public static clLogBlockType Text
            {
                get { return LogBlockTypes[19]; }
                // Text at 19 and Default at 17 are distinct block types. Changing the object in
                // either slot changes what both the name and direct index access return from then
                // on.
                set { LogBlockTypes[19] = value; }
            }

            /// <summary>
            /// Повышение уровня.
            /// </summary>
            public static clLogBlockType LevelUp
            {
                get { return LogBlockTypes[20]; }
                // LevelUp uses 20, the highest index read here, so the collection must hold
                // entries 0 through 20 for every getter in this class to find its entry.
                set { LogBlockTypes[20] = value; }
            }
        }
    }
}
