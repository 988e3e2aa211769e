namespace LogicEngine
{
    /// <summary>
    /// Keys of GameData.Colors_Obj: HairColor_N is slot N-1 of the Colors table, as in the
    /// accessors from HairColor_30 on.
    /// </summary>
    public enum enColorKeys
    {
        HairColor_01 = 0,
        HairColor_02 = 1,
        HairColor_03 = 2,
        HairColor_04 = 3,
        HairColor_05 = 4,
        HairColor_06 = 5,
        HairColor_07 = 6,
        HairColor_08 = 7,
        HairColor_09 = 8,
        HairColor_10 = 9,
        HairColor_11 = 10,
        HairColor_12 = 11,
        HairColor_13 = 12,
        HairColor_14 = 13,
        HairColor_15 = 14,
        HairColor_16 = 15,
        HairColor_17 = 16,
        HairColor_18 = 17,
        HairColor_19 = 18,
        HairColor_20 = 19,
        HairColor_21 = 20,
        HairColor_22 = 21,
        HairColor_23 = 22,
        HairColor_24 = 23,
        HairColor_25 = 24,
        HairColor_26 = 25,
        HairColor_27 = 26,
        HairColor_28 = 27,
        HairColor_29 = 28
    }
}
