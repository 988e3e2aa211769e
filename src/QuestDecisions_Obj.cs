/*
 * Names the eighteen clDecision entries held at QuestDecisions slots 0 to 17. Each property reads
 * or overwrites its own slot in place, with no check on the index or the value.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static class QuestDecisions_Obj
        {
            /// <summary>
            /// Several names here, such as Trap, Storm, ColdWind and MistyImage, also appear in
            /// QuestEvents_Obj. Those point into QuestEvents, hold clQuestEventType values and use
            /// other slots: Trap is 10 here and 19 there.
            /// </summary>
            public static clDecision UnderAttack { get { return QuestDecisions[0]; } set { QuestDecisions[0] = value; } }
            public static clDecision EnemySpotted { get { return QuestDecisions[1]; } set { QuestDecisions[1] = value; } }
            public static clDecision InteractWithWounded { get { return QuestDecisions[2]; } set { QuestDecisions[2] = value; } }
            public static clDecision NoticedAmbush { get { return QuestDecisions[3]; } set { QuestDecisions[3] = value; } }
            public static clDecision InteractWithBandit { get { return QuestDecisions[4]; } set { QuestDecisions[4] = value; } }
            public static clDecision UnknownCreatures { get { return QuestDecisions[5]; } set { QuestDecisions[5] = value; } }
            public static clDecision UnknownAnimals { get { return QuestDecisions[6]; } set { QuestDecisions[6] = value; } }
            public static clDecision NettleDecision { get { return QuestDecisions[7]; } set { QuestDecisions[7] = value; } }
            public static clDecision WhisperDecision { get { return QuestDecisions[8]; } set { QuestDecisions[8] = value; } }
            public static clDecision MistyImage { get { return QuestDecisions[9]; } set { QuestDecisions[9] = value; } }
            public static clDecision Trap { get { return QuestDecisions[10]; } set { QuestDecisions[10] = value; } }
            public static clDecision ManyHandedAnomaly { get { return QuestDecisions[11]; } set { QuestDecisions[11] = value; } }
            public static clDecision Storm { get { return QuestDecisions[12]; } set { QuestDecisions[12] = value; } }
            public static clDecision ColdWind { get { return QuestDecisions[13]; } set { QuestDecisions[13] = value; } }
            public static clDecision DeadBody { get { return QuestDecisions[14]; } set { QuestDecisions[14] = value; } }
            public static clDecision StrangeLight { get { return QuestDecisions[15]; } set { QuestDecisions[15] = value; } }
            /// <summary>
            /// SickPrey at 16 shares no storage with QuestEvents_Obj.SickAnimalHunted at 13, so
            /// replacing one never changes the other.
            /// </summary>
            public static clDecision SickPrey { get { return QuestDecisions[16]; } set { QuestDecisions[16] = value; } }
            /// <summary>
            /// GrayFoul at 17 is the last slot here; its QuestEvents namesake sits at 7.
            /// </summary>
            public static clDecision GrayFoul { get { return QuestDecisions[17]; } set { QuestDecisions[17] = value; } }
        }
    }
}
