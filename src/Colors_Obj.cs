/*
 * Gives named, static read and write access to the hair color entries held in the shared Colors
 * collection, with one property for each enColorKeys member from HairColor_01 to HairColor_29.
 * Each property casts its enum key to an int and uses that number as the index, so the enum's
 * underlying values decide which slots are reached. No property keeps state of its own: reads and
 * writes go straight to Colors, and a value set here is what any other code indexing Colors by the
 * same key will read.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class Colors_Obj
        {
            /// <summary>
            /// The getter and setter share one slot. The cast turns enColorKeys.HairColor_01 into
            /// its underlying integer, which indexes Colors. For a key whose value is 0,
            /// HairColor_01 = c stores c in Colors[0], and the next read returns that same element.
            /// No null or range check is added here, so a null value is stored as given and any
            /// bounds failure comes from Colors itself.
            /// </summary>
            public static clColor HairColor_01 { get { return Colors[(int)enColorKeys.HairColor_01]; } set { Colors[(int)enColorKeys.HairColor_01] = value; } }
            public static clColor HairColor_02 { get { return Colors[(int)enColorKeys.HairColor_02]; } set { Colors[(int)enColorKeys.HairColor_02] = value; } }
            public static clColor HairColor_03 { get { return Colors[(int)enColorKeys.HairColor_03]; } set { Colors[(int)enColorKeys.HairColor_03] = value; } }
            public static clColor HairColor_04 { get { return Colors[(int)enColorKeys.HairColor_04]; } set { Colors[(int)enColorKeys.HairColor_04] = value; } }
            public static clColor HairColor_05 { get { return Colors[(int)enColorKeys.HairColor_05]; } set { Colors[(int)enColorKeys.HairColor_05] = value; } }
            public static clColor HairColor_06 { get { return Colors[(int)enColorKeys.HairColor_06]; } set { Colors[(int)enColorKeys.HairColor_06] = value; } }
            public static clColor HairColor_07 { get { return Colors[(int)enColorKeys.HairColor_07]; } set { Colors[(int)enColorKeys.HairColor_07] = value; } }
            public static clColor HairColor_08 { get { return Colors[(int)enColorKeys.HairColor_08]; } set { Colors[(int)enColorKeys.HairColor_08] = value; } }
            public static clColor HairColor_09 { get { return Colors[(int)enColorKeys.HairColor_09]; } set { Colors[(int)enColorKeys.HairColor_09] = value; } }
            public static clColor HairColor_10 { get { return Colors[(int)enColorKeys.HairColor_10]; } set { Colors[(int)enColorKeys.HairColor_10] = value; } }
            public static clColor HairColor_11 { get { return Colors[(int)enColorKeys.HairColor_11]; } set { Colors[(int)enColorKeys.HairColor_11] = value; } }
            public static clColor HairColor_12 { get { return Colors[(int)enColorKeys.HairColor_12]; } set { Colors[(int)enColorKeys.HairColor_12] = value; } }
            public static clColor HairColor_13 { get { return Colors[(int)enColorKeys.HairColor_13]; } set { Colors[(int)enColorKeys.HairColor_13] = value; } }
            public static clColor HairColor_14 { get { return Colors[(int)enColorKeys.HairColor_14]; } set { Colors[(int)enColorKeys.HairColor_14] = value; } }
            /// <summary>
            /// The numbered keys need not map to consecutive slots. Each index is whatever value
            /// the matching enum member has, so reordering or inserting members in enColorKeys
            /// changes which element these properties reach, with no edit to this file.
            /// </summary>
            public static clColor HairColor_15 { get { return Colors[(int)enColorKeys.HairColor_15]; } set { Colors[(int)enColorKeys.HairColor_15] = value; } }
            public static clColor HairColor_16 { get { return Colors[(int)enColorKeys.HairColor_16]; } set { Colors[(int)enColorKeys.HairColor_16] = value; } }
            public static clColor HairColor_17 { get { return Colors[(int)enColorKeys.HairColor_17]; } set { Colors[(int)enColorKeys.HairColor_17] = value; } }
            public static clColor HairColor_18 { get { return Colors[(int)enColorKeys.HairColor_18]; } set { Colors[(int)enColorKeys.HairColor_18] = value; } }
            public static clColor HairColor_19 { get { return Colors[(int)enColorKeys.HairColor_19]; } set { Colors[(int)enColorKeys.HairColor_19] = value; } }
            public static clColor HairColor_20 { get { return Colors[(int)enColorKeys.HairColor_20]; } set { Colors[(int)enColorKeys.HairColor_20] = value; } }
            public static clColor HairColor_21 { get { return Colors[(int)enColorKeys.HairColor_21]; } set { Colors[(int)enColorKeys.HairColor_21] = value; } }
            public static clColor HairColor_22 { get { return Colors[(int)enColorKeys.HairColor_22]; } set { Colors[(int)enColorKeys.HairColor_22] = value; } }
            public static clColor HairColor_23 { get { return Colors[(int)enColorKeys.HairColor_23]; } set { Colors[(int)enColorKeys.HairColor_23] = value; } }
            public static clColor HairColor_24 { get { return Colors[(int)enColorKeys.HairColor_24]; } set { Colors[(int)enColorKeys.HairColor_24] = value; } }
            public static clColor HairColor_25 { get { return Colors[(int)enColorKeys.HairColor_25]; } set { Colors[(int)enColorKeys.HairColor_25] = value; } }
            public static clColor HairColor_26 { get { return Colors[(int)enColorKeys.HairColor_26]; } set { Colors[(int)enColorKeys.HairColor_26] = value; } }
            public static clColor HairColor_27 { get { return Colors[(int)enColorKeys.HairColor_27]; } set { Colors[(int)enColorKeys.HairColor_27] = value; } }
            public static clColor HairColor_28 { get { return Colors[(int)enColorKeys.HairColor_28]; } set { Colors[(int)enColorKeys.HairColor_28] = value; } }
            /// <summary>
            /// A new hair color needs its own enColorKeys member so its property has an index to
            /// forward to; this file adds no slots to Colors.
            /// </summary>
            public static clColor HairColor_29 { get { return Colors[(int)enColorKeys.HairColor_29]; } set { Colors[(int)enColorKeys.HairColor_29] = value; } }
        }
    }
}
