/*
 * Names LogEventTypes slots 0 to 16, in unbroken order, with each property reading or overwriting
 * its slot directly and keeping no copy.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static class LogEventTypes_Obj
        {
            /// <summary>
            /// Slots here follow declaration order from 0, but the literals decide. Reordering
            /// lines changes nothing, while editing a literal moves the name.
            /// </summary>
            public static clLogEventType Discovery { get { return LogEventTypes[0]; } set { LogEventTypes[0] = value; } }
            public static clLogEventType PredictableEvent { get { return LogEventTypes[1]; } set { LogEventTypes[1] = value; } }
            public static clLogEventType Encounter { get { return LogEventTypes[2]; } set { LogEventTypes[2] = value; } }
            public static clLogEventType Rest { get { return LogEventTypes[3]; } set { LogEventTypes[3] = value; } }
            public static clLogEventType Work { get { return LogEventTypes[4]; } set { LogEventTypes[4] = value; } }
            /// <summary>
            /// This Knowledge is slot 5 of LogEventTypes, unrelated to
            /// LogObjectTypes_Obj.Knowledge, which is slot 9 of another collection and type.
            /// </summary>
            public static clLogEventType Knowledge { get { return LogEventTypes[5]; } set { LogEventTypes[5] = value; } }
            public static clLogEventType Ritual { get { return LogEventTypes[6]; } set { LogEventTypes[6] = value; } }
            public static clLogEventType Arrived { get { return LogEventTypes[7]; } set { LogEventTypes[7] = value; } }
            public static clLogEventType Final { get { return LogEventTypes[8]; } set { LogEventTypes[8] = value; } }
            public static clLogEventType Spire { get { return LogEventTypes[9]; } set { LogEventTypes[9] = value; } }
            public static clLogEventType ConditionChange { get { return LogEventTypes[10]; } set { LogEventTypes[10] = value; } }
            public static clLogEventType EquipmentChange { get { return LogEventTypes[11]; } set { LogEventTypes[11] = value; } }
            public static clLogEventType WeatherEvent { get { return LogEventTypes[12]; } set { LogEventTypes[12] = value; } }
            public static clLogEventType ChestEvent { get { return LogEventTypes[13]; } set { LogEventTypes[13] = value; } }
            public static clLogEventType TrapEvent { get { return LogEventTypes[14]; } set { LogEventTypes[14] = value; } }
            public static clLogEventType CorpseEvent { get { return LogEventTypes[15]; } set { LogEventTypes[15] = value; } }
            /// <summary>
            /// RandomEvent at 16 is the highest slot named; as elsewhere, the setter accepts null.
            /// </summary>
            public static clLogEventType RandomEvent { get { return LogEventTypes[16]; } set { LogEventTypes[16] = value; } }
        }
    }
}
