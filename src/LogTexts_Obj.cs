/*
 * Binds names to LogTexts slots 0 to 36, one property per slot with none skipped, so a log text
 * can be fetched or replaced by name instead of by number. Reads and writes go straight to the
 * collection, so a replacement made here is also visible to readers that use the index.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class LogTexts_Obj
        {
            /// <summary>
            /// Slots 1 to 4 hold the Whisper group and 5 to 7 the Chest group. The name Chest also
            /// exists in QuestEvents_Obj as a different slot of a different collection, so the
            /// enclosing class decides which one a reference means.
            /// </summary>
            public static clLogText ObstacleEnd { get { return LogTexts[0]; } set { LogTexts[0] = value; } }
            public static clLogText WhisperTitle { get { return LogTexts[1]; } set { LogTexts[1] = value; } }
            public static clLogText WhisperFlee { get { return LogTexts[2]; } set { LogTexts[2] = value; } }
            public static clLogText WhisperScout { get { return LogTexts[3]; } set { LogTexts[3] = value; } }
            public static clLogText WhisperDispelled { get { return LogTexts[4]; } set { LogTexts[4] = value; } }
            public static clLogText Chest { get { return LogTexts[5]; } set { LogTexts[5] = value; } }
            public static clLogText OpenChest { get { return LogTexts[6]; } set { LogTexts[6] = value; } }
            public static clLogText IgnoreChest { get { return LogTexts[7]; } set { LogTexts[7] = value; } }
            public static clLogText Nettle { get { return LogTexts[8]; } set { LogTexts[8] = value; } }
            public static clLogText Mosquito { get { return LogTexts[9]; } set { LogTexts[9] = value; } }
            /// <summary>
            /// Slot order does not follow a fixed outcome pattern. Quagmire puts GoodEnd at 10 and
            /// BadEnd at 11 before the plain text at 12, while Snakes puts BadEnd at 13 ahead of
            /// GoodEnd at 14 and the plain text at 15. A slot number therefore cannot be derived
            /// from a suffix.
            /// </summary>
            public static clLogText QuagmireGoodEnd { get { return LogTexts[10]; } set { LogTexts[10] = value; } }
            public static clLogText QuagmireBadEnd { get { return LogTexts[11]; } set { LogTexts[11] = value; } }
            public static clLogText Quagmire { get { return LogTexts[12]; } set { LogTexts[12] = value; } }
            public static clLogText SnakesBadEnd { get { return LogTexts[13]; } set { LogTexts[13] = value; } }
            public static clLogText SnakesGoodEnd { get { return LogTexts[14]; } set { LogTexts[14] = value; } }
            public static clLogText Snakes { get { return LogTexts[15]; } set { LogTexts[15] = value; } }
            public static clLogText TreacherousSlopeEnd { get { return LogTexts[16]; } set { LogTexts[16] = value; } }
            public static clLogText TreacherousSlope { get { return LogTexts[17]; } set { LogTexts[17] = value; } }
            public static clLogText TicksEnd { get { return LogTexts[18]; } set { LogTexts[18] = value; } }
            public static clLogText TicksProtection { get { return LogTexts[19]; } set { LogTexts[19] = value; } }
            public static clLogText TicksFound { get { return LogTexts[20]; } set { LogTexts[20] = value; } }
            public static clLogText HornetsProtection { get { return LogTexts[21]; } set { LogTexts[21] = value; } }
            public static clLogText HornetsEnd { get { return LogTexts[22]; } set { LogTexts[22] = value; } }
            public static clLogText Hornets { get { return LogTexts[23]; } set { LogTexts[23] = value; } }
            public static clLogText MidgesEnd { get { return LogTexts[24]; } set { LogTexts[24] = value; } }
            public static clLogText Midges { get { return LogTexts[25]; } set { LogTexts[25] = value; } }
            /// <summary>
            /// The Waterlogged group runs Start at 26, Success at 27 and Fail at 28; BanditsAmbush
            /// has only Start at 29 and Lose at 30.
            /// </summary>
            public static clLogText WaterloggedAreaStart { get { return LogTexts[26]; } set { LogTexts[26] = value; } }
            public static clLogText WaterloggedAreaSuccess { get { return LogTexts[27]; } set { LogTexts[27] = value; } }
            public static clLogText WaterloggedAreaFail { get { return LogTexts[28]; } set { LogTexts[28] = value; } }
            public static clLogText BanditsAmbushStart { get { return LogTexts[29]; } set { LogTexts[29] = value; } }
            public static clLogText BanditsAmbushLose { get { return LogTexts[30]; } set { LogTexts[30] = value; } }
            /// <summary>
            /// The six poison-dart texts fill 31 to 36, with Unnoticed first and End at 32 placed
            /// before Noticed at 33; 36 is the final slot named here.
            /// </summary>
            public static clLogText TrapPoisonousDartsUnnoticed { get { return LogTexts[31]; } set { LogTexts[31] = value; } }
            public static clLogText TrapPoisonousDartsEnd { get { return LogTexts[32]; } set { LogTexts[32] = value; } }
            public static clLogText TrapPoisonousDartsNoticed { get { return LogTexts[33]; } set { LogTexts[33] = value; } }
            public static clLogText TrapPoisonousDartsTooHard { get { return LogTexts[34]; } set { LogTexts[34] = value; } }
            public static clLogText TrapPoisonousDartsDisarmAttempt { get { return LogTexts[35]; } set { LogTexts[35] = value; } }
            public static clLogText TrapPoisonousDartsDisarmed { get { return LogTexts[36]; } set { LogTexts[36] = value; } }
        }
    }
}
