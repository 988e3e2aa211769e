/*
 * Gives each of QuestEvents slots 0 to 24 a name, reading and writing the slot directly so that
 * assignments by name and by index stay in step. The names run in alphabetical order alongside the
 * slots.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static class QuestEvents_Obj
        {
            /// <summary>
            /// The alphabetical order lives only in this listing, because each slot is its literal.
            /// Adding a name in its alphabetical place does not renumber its neighbours, and a new
            /// property needs a slot that no other property here already uses.
            /// </summary>
            public static clQuestEventType AtTheCrossroads { get { return QuestEvents[0]; } set { QuestEvents[0] = value; } }
            public static clQuestEventType Cache { get { return QuestEvents[1]; } set { QuestEvents[1] = value; } }
            public static clQuestEventType CarnivorousLocusts { get { return QuestEvents[2]; } set { QuestEvents[2] = value; } }
            public static clQuestEventType Chest { get { return QuestEvents[3]; } set { QuestEvents[3] = value; } }
            public static clQuestEventType ColdWind { get { return QuestEvents[4]; } set { QuestEvents[4] = value; } }
            public static clQuestEventType DangerousCreaturesAhead { get { return QuestEvents[5]; } set { QuestEvents[5] = value; } }
            /// <summary>
            /// DeadBodyBasic at 6 and the DeadBody decision at QuestDecisions slot 14 are distinct
            /// entries in distinct collections.
            /// </summary>
            public static clQuestEventType DeadBodyBasic { get { return QuestEvents[6]; } set { QuestEvents[6] = value; } }
            public static clQuestEventType GrayFoul { get { return QuestEvents[7]; } set { QuestEvents[7] = value; } }
            public static clQuestEventType Inquisition { get { return QuestEvents[8]; } set { QuestEvents[8] = value; } }
            public static clQuestEventType Landslide { get { return QuestEvents[9]; } set { QuestEvents[9] = value; } }
            public static clQuestEventType ManyHandedAnomaly { get { return QuestEvents[10]; } set { QuestEvents[10] = value; } }
            public static clQuestEventType MistyImage { get { return QuestEvents[11]; } set { QuestEvents[11] = value; } }
            public static clQuestEventType Nettle { get { return QuestEvents[12]; } set { QuestEvents[12] = value; } }
            public static clQuestEventType SickAnimalHunted { get { return QuestEvents[13]; } set { QuestEvents[13] = value; } }
            public static clQuestEventType Snakes { get { return QuestEvents[14]; } set { QuestEvents[14] = value; } }
            public static clQuestEventType Storm { get { return QuestEvents[15]; } set { QuestEvents[15] = value; } }
            public static clQuestEventType StrangeLight { get { return QuestEvents[16]; } set { QuestEvents[16] = value; } }
            public static clQuestEventType SwampBloodsuckers { get { return QuestEvents[17]; } set { QuestEvents[17] = value; } }
            public static clQuestEventType Thickets { get { return QuestEvents[18]; } set { QuestEvents[18] = value; } }
            /// <summary>
            /// Trap is slot 19 here but slot 10 in QuestDecisions_Obj, so code must name the right
            /// class to get the event type and not the decision.
            /// </summary>
            public static clQuestEventType Trap { get { return QuestEvents[19]; } set { QuestEvents[19] = value; } }
            public static clQuestEventType TreesWithEyes { get { return QuestEvents[20]; } set { QuestEvents[20] = value; } }
            public static clQuestEventType UnknownAnimal { get { return QuestEvents[21]; } set { QuestEvents[21] = value; } }
            public static clQuestEventType UnknownCreatures { get { return QuestEvents[22]; } set { QuestEvents[22] = value; } }
            public static clQuestEventType WoundedPerson { get { return QuestEvents[23]; } set { QuestEvents[23] = value; } }
            /// <summary>
            /// WritingsOnWalls at 24 is the highest slot named, so this class touches 25 entries in
            /// all.
            /// </summary>
            public static clQuestEventType WritingsOnWalls { get { return QuestEvents[24]; } set { QuestEvents[24] = value; } }
        }
    }
}
