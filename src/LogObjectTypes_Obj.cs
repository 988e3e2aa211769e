/*
 * Exposes LogObjectTypes slots 0 to 10 under fixed names, each getter returning what the slot
 * holds now and each setter overwriting it in place.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static class LogObjectTypes_Obj
        {
            public static clLogObjectType Character { get { return LogObjectTypes[0]; } set { LogObjectTypes[0] = value; } }
            public static clLogObjectType Item { get { return LogObjectTypes[1]; } set { LogObjectTypes[1] = value; } }
            public static clLogObjectType Tag { get { return LogObjectTypes[2]; } set { LogObjectTypes[2] = value; } }
            public static clLogObjectType Skill { get { return LogObjectTypes[3]; } set { LogObjectTypes[3] = value; } }
            public static clLogObjectType Condition { get { return LogObjectTypes[4]; } set { LogObjectTypes[4] = value; } }
            /// <summary>
            /// TheoryExp and PracticeExp are separate neighbouring slots, 5 and 6, so replacing one
            /// leaves the other as it was.
            /// </summary>
            public static clLogObjectType TheoryExp { get { return LogObjectTypes[5]; } set { LogObjectTypes[5] = value; } }
            public static clLogObjectType PracticeExp { get { return LogObjectTypes[6]; } set { LogObjectTypes[6] = value; } }
            public static clLogObjectType Location { get { return LogObjectTypes[7]; } set { LogObjectTypes[7] = value; } }
            public static clLogObjectType Spell { get { return LogObjectTypes[8]; } set { LogObjectTypes[8] = value; } }
            public static clLogObjectType Knowledge { get { return LogObjectTypes[9]; } set { LogObjectTypes[9] = value; } }
            /// <summary>
            /// Value at 10 is the last slot this class reaches.
            /// </summary>
            public static clLogObjectType Value { get { return LogObjectTypes[10]; } set { LogObjectTypes[10] = value; } }
        }
    }
}
