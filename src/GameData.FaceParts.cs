/*
 * Gives named static properties that read and write fixed slots of the shared GameData.FaceParts
 * and GameData.FaceSubgroups collections, so callers can pick a face part or subgroup by name
 * instead of by raw index. Each property passes straight through: its getter returns the element
 * at one hard-coded index, and its setter stores the given value at that same index, with no
 * checks, copies or caching. Both nested classes are static, so the only state involved is the two
 * collections. A write through a property is seen by every later read of that index, whether that
 * read uses the property or indexes the collection directly. A property can only return a
 * meaningful part once the collection holds an element at its index, so the collections must be
 * filled before these names are used.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        #region FaceParts

        /// <summary>
        /// FaceParts factory class for easier use in coding
        /// </summary>
        public static partial class FaceParts_Obj
        {
            /// <summary>
            /// Mouth entries occupy indexes 23 through 48, one index for each of the 26 properties.
            /// The number in each name is not the index and does not follow index order: Mouth_01
            /// reads slot 23, Mouth_33 reads slot 24 and Mouth_03 reads slot 25. The binding is
            /// purely by position. Inserting, removing or reordering elements in FaceParts
            /// therefore changes which part every property below returns, so any change to the
            /// collection's order must be mirrored in these literals.
            /// </summary>
            public static clFacePart Mouth_01 { get { return FaceParts[23]; } set { FaceParts[23] = value; } }
            public static clFacePart Mouth_33 { get { return FaceParts[24]; } set { FaceParts[24] = value; } }
            public static clFacePart Mouth_03 { get { return FaceParts[25]; } set { FaceParts[25] = value; } }
            public static clFacePart Mouth_17 { get { return FaceParts[26]; } set { FaceParts[26] = value; } }
            public static clFacePart Mouth_15 { get { return FaceParts[27]; } set { FaceParts[27] = value; } }
            /// <summary>
            /// Here is a setter traced through the code: assigning p to Mouth_06 stores p in
            /// FaceParts[28]. A later read of Mouth_06, or of FaceParts[28] directly, then returns
            /// p. No other slot changes, and the getter does not remember the old value, so the
            /// part previously in slot 28 is no longer reachable through this name.
            /// </summary>
            public static clFacePart Mouth_06 { get { return FaceParts[28]; } set { FaceParts[28] = value; } }
            public static clFacePart Mouth_13 { get { return FaceParts[29]; } set { FaceParts[29] = value; } }
            public static clFacePart Mouth_23 { get { return FaceParts[30]; } set { FaceParts[30] = value; } }
            public static clFacePart Mouth_14 { get { return FaceParts[31]; } set { FaceParts[31] = value; } }
            public static clFacePart Mouth_26 { get { return FaceParts[32]; } set { FaceParts[32] = value; } }
            public static clFacePart Mouth_24 { get { return FaceParts[33]; } set { FaceParts[33] = value; } }
            public static clFacePart Mouth_22 { get { return FaceParts[34]; } set { FaceParts[34] = value; } }
            public static clFacePart Mouth_20 { get { return FaceParts[35]; } set { FaceParts[35] = value; } }
            public static clFacePart Mouth_18 { get { return FaceParts[36]; } set { FaceParts[36] = value; } }
            public static clFacePart Mouth_16 { get { return FaceParts[37]; } set { FaceParts[37] = value; } }
            public static clFacePart Mouth_12 { get { return FaceParts[38]; } set { FaceParts[38] = value; } }
            public static clFacePart Mouth_11 { get { return FaceParts[39]; } set { FaceParts[39] = value; } }
            public static clFacePart Mouth_10 { get { return FaceParts[40]; } set { FaceParts[40] = value; } }
            public static clFacePart Mouth_09 { get { return FaceParts[41]; } set { FaceParts[41] = value; } }
            public static clFacePart Mouth_08 { get { return FaceParts[42]; } set { FaceParts[42] = value; } }
            public static clFacePart Mouth_07 { get { return FaceParts[43]; } set { FaceParts[43] = value; } }
            public static clFacePart Mouth_05 { get { return FaceParts[44]; } set { FaceParts[44] = value; } }
            public static clFacePart Mouth_04 { get { return FaceParts[45]; } set { FaceParts[45] = value; } }
            public static clFacePart Mouth_02 { get { return FaceParts[46]; } set { FaceParts[46] = value; } }
            public static clFacePart Mouth_19 { get { return FaceParts[47]; } set { FaceParts[47] = value; } }
            /// <summary>
            /// Mouth_21 at 48 closes the mouth block, and the hat block starts at the very next
            /// index, 49. The indexes in this class run without gaps from 23 to 204, and each index
            /// is used by exactly one property.
            /// </summary>
            public static clFacePart Mouth_21 { get { return FaceParts[48]; } set { FaceParts[48] = value; } }
            /// <summary>
            /// Hats occupy indexes 49 through 56, eight properties. These names carry a descriptive
            /// suffix after the number. Hat_20_Soldier at 51 and Clothing_20_Soldier at 76 share
            /// the number 20 and the suffix, but nothing in this code links them. They are separate
            /// slots, and setting one leaves the other untouched.
            /// </summary>
            public static clFacePart Hat_01_Hunter { get { return FaceParts[49]; } set { FaceParts[49] = value; } }
            public static clFacePart Hat_17_Townsfolk_Rich_M { get { return FaceParts[50]; } set { FaceParts[50] = value; } }
            public static clFacePart Hat_20_Soldier { get { return FaceParts[51]; } set { FaceParts[51] = value; } }
            public static clFacePart Hat_21_Herder { get { return FaceParts[52]; } set { FaceParts[52] = value; } }
            public static clFacePart Hat_24_Merchant { get { return FaceParts[53]; } set { FaceParts[53] = value; } }
            public static clFacePart Hat_25_Inquisitor_Footman { get { return FaceParts[54]; } set { FaceParts[54] = value; } }
            public static clFacePart Hat_38_Inquisitor_Principal { get { return FaceParts[55]; } set { FaceParts[55] = value; } }
            public static clFacePart Hat_39_Inquisitor_GrandMaster { get { return FaceParts[56]; } set { FaceParts[56] = value; } }
            /// <summary>
            /// Clothing occupies indexes 57 through 86, thirty properties. Index order again
            /// differs from name order. Clothing_16_Traveler comes first at 57, ahead of
            /// Clothing_01_Hunter at 58. Clothing_38_Inquisitor_Principal at 84 comes before
            /// Clothing_37_Inquisitor_Principal at 85. To find the slot for a name, read the
            /// literal in its accessor rather than counting by the number.
            /// </summary>
            public static clFacePart Clothing_16_Traveler { get { return FaceParts[57]; } set { FaceParts[57] = value; } }
            public static clFacePart Clothing_01_Hunter { get { return FaceParts[58]; } set { FaceParts[58] = value; } }
            public static clFacePart Clothing_02_TownsFolk_Regular_M { get { return FaceParts[59]; } set { FaceParts[59] = value; } }
            public static clFacePart Clothing_03_TownsFolk_Regular_F { get { return FaceParts[60]; } set { FaceParts[60] = value; } }
            public static clFacePart Clothing_04_DiscipleUniform { get { return FaceParts[61]; } set { FaceParts[61] = value; } }
            public static clFacePart Clothing_05_TownsFolk_Poor_F { get { return FaceParts[62]; } set { FaceParts[62] = value; } }
            public static clFacePart Clothing_06_TownsFolk_Poor_M { get { return FaceParts[63]; } set { FaceParts[63] = value; } }
            public static clFacePart Clothing_07_Rags { get { return FaceParts[64]; } set { FaceParts[64] = value; } }
            /// <summary>
            /// Clothing_08_TownsFolk_Poor_F reads slot 65, while Clothing_05_TownsFolk_Poor_F reads
            /// slot 62. Matching suffixes do not mean a shared slot. Each property owns its own
            /// index, so replacing one of these parts does not affect the other.
            /// </summary>
            public static clFacePart Clothing_08_TownsFolk_Poor_F { get { return FaceParts[65]; } set { FaceParts[65] = value; } }
            public static clFacePart Clothing_09_Performer_F { get { return FaceParts[66]; } set { FaceParts[66] = value; } }
            public static clFacePart Clothing_10_Wildling { get { return FaceParts[67]; } set { FaceParts[67] = value; } }
            public static clFacePart Clothing_11_Villager_F { get { return FaceParts[68]; } set { FaceParts[68] = value; } }
            public static clFacePart Clothing_12_TownsFolk_Regular_F { get { return FaceParts[69]; } set { FaceParts[69] = value; } }
            public static clFacePart Clothing_13_TownsFolk_Regular_F { get { return FaceParts[70]; } set { FaceParts[70] = value; } }
            public static clFacePart Clothing_14_Performer_M { get { return FaceParts[71]; } set { FaceParts[71] = value; } }
            public static clFacePart Clothing_15_Performer_M { get { return FaceParts[72]; } set { FaceParts[72] = value; } }
            public static clFacePart Clothing_17_TownFolk_Rich_M { get { return FaceParts[73]; } set { FaceParts[73] = value; } }
            public static clFacePart Clothing_18_TownFolk_Rich_F { get { return FaceParts[74]; } set { FaceParts[74] = value; } }
            public static clFacePart Clothing_19_TownFolk_Rich_F { get { return FaceParts[75]; } set { FaceParts[75] = value; } }
            public static clFacePart Clothing_20_Soldier { get { return FaceParts[76]; } set { FaceParts[76] = value; } }
            public static clFacePart Clothing_21_Herder { get { return FaceParts[77]; } set { FaceParts[77] = value; } }
            public static clFacePart Clothing_22_Villager_M { get { return FaceParts[78]; } set { FaceParts[78] = value; } }
            public static clFacePart Clothing_23_Performer_F { get { return FaceParts[79]; } set { FaceParts[79] = value; } }
            public static clFacePart Clothing_24_Merchant { get { return FaceParts[80]; } set { FaceParts[80] = value; } }
            public static clFacePart Clothing_26_Performer_F { get { return FaceParts[81]; } set { FaceParts[81] = value; } }
            /// <summary>
            /// Three properties carry the Inquisitor_Principal suffix, at indexes 82, 84 and 85.
            /// Each is an independent slot. Code that wants all of them must name each property or
            /// index separately, because nothing here groups them.
            /// </summary>
            public static clFacePart Clothing_27_Inquisitor_Principal { get { return FaceParts[82]; } set { FaceParts[82] = value; } }
            public static clFacePart Clothing_33_TownFolk_Rich_F { get { return FaceParts[83]; } set { FaceParts[83] = value; } }
            public static clFacePart Clothing_38_Inquisitor_Principal { get { return FaceParts[84]; } set { FaceParts[84] = value; } }
            public static clFacePart Clothing_37_Inquisitor_Principal { get { return FaceParts[85]; } set { FaceParts[85] = value; } }
            public static clFacePart Clothing_39_Inquisitor_GrandMaster { get { return FaceParts[86]; } set { FaceParts[86] = value; } }
            /// <summary>
            /// Accessories occupy indexes 87 through 92, six properties, under two name prefixes.
            /// FacialAccesories_01 is at 87, and the FaceAccesories entries follow at 88 to 92. The
            /// prefix has no effect on behaviour. Every one of them is a plain slot in the same
            /// FaceParts collection.
            /// </summary>
            public static clFacePart FacialAccesories_01 { get { return FaceParts[87]; } set { FaceParts[87] = value; } }
            public static clFacePart FaceAccesories_10 { get { return FaceParts[88]; } set { FaceParts[88] = value; } }
            public static clFacePart FaceAccesories_11 { get { return FaceParts[89]; } set { FaceParts[89] = value; } }
            public static clFacePart FaceAccesories_13 { get { return FaceParts[90]; } set { FaceParts[90] = value; } }
            public static clFacePart FaceAccesories_14_Performer_M { get { return FaceParts[91]; } set { FaceParts[91] = value; } }
            public static clFacePart FaceAccesories_09_Performer_F { get { return FaceParts[92]; } set { FaceParts[92] = value; } }
            /// <summary>
            /// Details occupy indexes 93 through 108, sixteen properties, and two prefixes
            /// alternate in blocks. FaceDetails covers 93–96, 100–104 and 107–108, and
            /// FacialDetails covers 97–99 and 105–106. Searching by one prefix alone finds only
            /// part of this range.
            /// </summary>
            public static clFacePart FaceDetails_08 { get { return FaceParts[93]; } set { FaceParts[93] = value; } }
            public static clFacePart FaceDetails_10 { get { return FaceParts[94]; } set { FaceParts[94] = value; } }
            public static clFacePart FaceDetails_11 { get { return FaceParts[95]; } set { FaceParts[95] = value; } }
            public static clFacePart FaceDetails_13 { get { return FaceParts[96]; } set { FaceParts[96] = value; } }
            public static clFacePart FacialDetails_28 { get { return FaceParts[97]; } set { FaceParts[97] = value; } }
            public static clFacePart FacialDetails_30 { get { return FaceParts[98]; } set { FaceParts[98] = value; } }
            public static clFacePart FacialDetails_31 { get { return FaceParts[99]; } set { FaceParts[99] = value; } }
            public static clFacePart FaceDetails_05 { get { return FaceParts[100]; } set { FaceParts[100] = value; } }
            public static clFacePart FaceDetails_03 { get { return FaceParts[101]; } set { FaceParts[101] = value; } }
            public static clFacePart FaceDetails_04 { get { return FaceParts[102]; } set { FaceParts[102] = value; } }
            public static clFacePart FaceDetails_02 { get { return FaceParts[103]; } set { FaceParts[103] = value; } }
            public static clFacePart FaceDetails_01 { get { return FaceParts[104]; } set { FaceParts[104] = value; } }
            public static clFacePart FacialDetails_33 { get { return FaceParts[105]; } set { FaceParts[105] = value; } }
            public static clFacePart FacialDetails_16 { get { return FaceParts[106]; } set { FaceParts[106] = value; } }
            public static clFacePart FaceDetails_12 { get { return FaceParts[107]; } set { FaceParts[107] = value; } }
            public static clFacePart FaceDetails_15 { get { return FaceParts[108]; } set { FaceParts[108] = value; } }
            /// <summary>
            /// Eyes occupy indexes 109 through 135, 27 properties. They are separate from the
            /// Eyes_Neutral, Eyes_Expressive and Eyes_Unusual subgroups below, which live in
            /// FaceSubgroups at indexes 3 to 5. For example, assigning Eyes_09 writes
            /// FaceParts[109] and leaves FaceSubgroups unchanged.
            /// </summary>
            public static clFacePart Eyes_09 { get { return FaceParts[109]; } set { FaceParts[109] = value; } }
            public static clFacePart Eyes_03 { get { return FaceParts[110]; } set { FaceParts[110] = value; } }
            public static clFacePart Eyes_15 { get { return FaceParts[111]; } set { FaceParts[111] = value; } }
            public static clFacePart Eyes_10 { get { return FaceParts[112]; } set { FaceParts[112] = value; } }
            public static clFacePart Eyes_06 { get { return FaceParts[113]; } set { FaceParts[113] = value; } }
            public static clFacePart Eyes_02 { get { return FaceParts[114]; } set { FaceParts[114] = value; } }
            public static clFacePart Eyes_13 { get { return FaceParts[115]; } set { FaceParts[115] = value; } }
            public static clFacePart Eyes_20 { get { return FaceParts[116]; } set { FaceParts[116] = value; } }
            public static clFacePart Eyes_37 { get { return FaceParts[117]; } set { FaceParts[117] = value; } }
            public static clFacePart Eyes_36 { get { return FaceParts[118]; } set { FaceParts[118] = value; } }
            public static clFacePart Eyes_18 { get { return FaceParts[119]; } set { FaceParts[119] = value; } }
            public static clFacePart Eyes_22 { get { return FaceParts[120]; } set { FaceParts[120] = value; } }
            public static clFacePart Eyes_23 { get { return FaceParts[121]; } set { FaceParts[121] = value; } }
            public static clFacePart Eyes_17 { get { return FaceParts[122]; } set { FaceParts[122] = value; } }
            public static clFacePart Eyes_16 { get { return FaceParts[123]; } set { FaceParts[123] = value; } }
            public static clFacePart Eyes_14 { get { return FaceParts[124]; } set { FaceParts[124] = value; } }
            public static clFacePart Eyes_12 { get { return FaceParts[125]; } set { FaceParts[125] = value; } }
            public static clFacePart Eyes_11 { get { return FaceParts[126]; } set { FaceParts[126] = value; } }
            public static clFacePart Eyes_08 { get { return FaceParts[127]; } set { FaceParts[127] = value; } }
            public static clFacePart Eyes_05 { get { return FaceParts[128]; } set { FaceParts[128] = value; } }
            public static clFacePart Eyes_07 { get { return FaceParts[129]; } set { FaceParts[129] = value; } }
            public static clFacePart Eyes_04 { get { return FaceParts[130]; } set { FaceParts[130] = value; } }
            public static clFacePart Eyes_33 { get { return FaceParts[131]; } set { FaceParts[131] = value; } }
            public static clFacePart Eyes_01 { get { return FaceParts[132]; } set { FaceParts[132] = value; } }
            public static clFacePart Eyes_26 { get { return FaceParts[133]; } set { FaceParts[133] = value; } }
            public static clFacePart Eyes_21 { get { return FaceParts[134]; } set { FaceParts[134] = value; } }
            public static clFacePart Eyes_24 { get { return FaceParts[135]; } set { FaceParts[135] = value; } }
            /// <summary>
            /// Ears occupy indexes 136 through 144, nine properties. The order runs mostly downward
            /// by name number, with Ears_17 at 136 and Ears_01 at 144. Ears_06 and Ears_05 break
            /// that pattern by sitting after Ears_02.
            /// </summary>
            public static clFacePart Ears_17 { get { return FaceParts[136]; } set { FaceParts[136] = value; } }
            public static clFacePart Ears_13 { get { return FaceParts[137]; } set { FaceParts[137] = value; } }
            public static clFacePart Ears_07 { get { return FaceParts[138]; } set { FaceParts[138] = value; } }
            public static clFacePart Ears_04 { get { return FaceParts[139]; } set { FaceParts[139] = value; } }
            public static clFacePart Ears_03 { get { return FaceParts[140]; } set { FaceParts[140] = value; } }
            public static clFacePart Ears_02 { get { return FaceParts[141]; } set { FaceParts[141] = value; } }
            public static clFacePart Ears_06 { get { return FaceParts[142]; } set { FaceParts[142] = value; } }
            public static clFacePart Ears_05 { get { return FaceParts[143]; } set { FaceParts[143] = value; } }
            public static clFacePart Ears_01 { get { return FaceParts[144]; } set { FaceParts[144] = value; } }
            /// <summary>
            /// Face shapes occupy indexes 145 through 158, fourteen properties. This code shows no
            /// link between these slots and the Face_Small, Face_Medium and Face_Fat subgroups,
            /// which index a different collection.
            /// </summary>
            public static clFacePart FaceShape_10 { get { return FaceParts[145]; } set { FaceParts[145] = value; } }
            public static clFacePart FaceShape_15 { get { return FaceParts[146]; } set { FaceParts[146] = value; } }
            public static clFacePart FaceShape_13 { get { return FaceParts[147]; } set { FaceParts[147] = value; } }
            public static clFacePart FaceShape_07 { get { return FaceParts[148]; } set { FaceParts[148] = value; } }
            public static clFacePart FaceShape_05 { get { return FaceParts[149]; } set { FaceParts[149] = value; } }
            public static clFacePart FaceShape_03 { get { return FaceParts[150]; } set { FaceParts[150] = value; } }
            public static clFacePart FaceShape_17 { get { return FaceParts[151]; } set { FaceParts[151] = value; } }
            public static clFacePart FaceShape_06 { get { return FaceParts[152]; } set { FaceParts[152] = value; } }
            public static clFacePart FaceShape_01 { get { return FaceParts[153]; } set { FaceParts[153] = value; } }
            public static clFacePart FaceShape_11 { get { return FaceParts[154]; } set { FaceParts[154] = value; } }
            public static clFacePart FaceShape_02 { get { return FaceParts[155]; } set { FaceParts[155] = value; } }
            public static clFacePart FaceShape_16 { get { return FaceParts[156]; } set { FaceParts[156] = value; } }
            public static clFacePart FaceShape_08 { get { return FaceParts[157]; } set { FaceParts[157] = value; } }
            public static clFacePart FaceShape_04 { get { return FaceParts[158]; } set { FaceParts[158] = value; } }
            /// <summary>
            /// Facial hair occupies indexes 159 through 175, seventeen properties. FacialHair_01 is
            /// first, at 159, but the rest follow no numeric order. For example, FacialHair_02 sits
            /// at 172.
            /// </summary>
            public static clFacePart FacialHair_01 { get { return FaceParts[159]; } set { FaceParts[159] = value; } }
            public static clFacePart FacialHair_06 { get { return FaceParts[160]; } set { FaceParts[160] = value; } }
            public static clFacePart FacialHair_10 { get { return FaceParts[161]; } set { FaceParts[161] = value; } }
            public static clFacePart FacialHair_16 { get { return FaceParts[162]; } set { FaceParts[162] = value; } }
            public static clFacePart FacialHair_29 { get { return FaceParts[163]; } set { FaceParts[163] = value; } }
            public static clFacePart FacialHair_31 { get { return FaceParts[164]; } set { FaceParts[164] = value; } }
            public static clFacePart FacialHair_22 { get { return FaceParts[165]; } set { FaceParts[165] = value; } }
            public static clFacePart FacialHair_07 { get { return FaceParts[166]; } set { FaceParts[166] = value; } }
            public static clFacePart FacialHair_08 { get { return FaceParts[167]; } set { FaceParts[167] = value; } }
            public static clFacePart FacialHair_15 { get { return FaceParts[168]; } set { FaceParts[168] = value; } }
            public static clFacePart FacialHair_32 { get { return FaceParts[169]; } set { FaceParts[169] = value; } }
            public static clFacePart FacialHair_30 { get { return FaceParts[170]; } set { FaceParts[170] = value; } }
            public static clFacePart FacialHair_04 { get { return FaceParts[171]; } set { FaceParts[171] = value; } }
            public static clFacePart FacialHair_02 { get { return FaceParts[172]; } set { FaceParts[172] = value; } }
            public static clFacePart FacialHair_20 { get { return FaceParts[173]; } set { FaceParts[173] = value; } }
            public static clFacePart FacialHair_17 { get { return FaceParts[174]; } set { FaceParts[174] = value; } }
            public static clFacePart FacialHair_23 { get { return FaceParts[175]; } set { FaceParts[175] = value; } }
            /// <summary>
            /// Hair occupies indexes 176 through 204, twenty-nine properties, with Hair_34 first at
            /// 176 and Hair_01 at 177. As in the other blocks, each accessor reads the collection
            /// at call time. If FaceParts[176] is replaced by any means, the next read of Hair_34
            /// returns the new element.
            /// </summary>
            public static clFacePart Hair_34 { get { return FaceParts[176]; } set { FaceParts[176] = value; } }
            public static clFacePart Hair_01 { get { return FaceParts[177]; } set { FaceParts[177] = value; } }
            public static clFacePart Hair_02 { get { return FaceParts[178]; } set { FaceParts[178] = value; } }
            public static clFacePart Hair_04 { get { return FaceParts[179]; } set { FaceParts[179] = value; } }
            public static clFacePart Hair_06 { get { return FaceParts[180]; } set { FaceParts[180] = value; } }
            public static clFacePart Hair_31 { get { return FaceParts[181]; } set { FaceParts[181] = value; } }
            public static clFacePart Hair_14 { get { return FaceParts[182]; } set { FaceParts[182] = value; } }
            public static clFacePart Hair_07 { get { return FaceParts[183]; } set { FaceParts[183] = value; } }
            public static clFacePart Hair_05 { get { return FaceParts[184]; } set { FaceParts[184] = value; } }
            public static clFacePart Hair_11 { get { return FaceParts[185]; } set { FaceParts[185] = value; } }
            public static clFacePart Hair_29 { get { return FaceParts[186]; } set { FaceParts[186] = value; } }
            public static clFacePart Hair_28 { get { return FaceParts[187]; } set { FaceParts[187] = value; } }
            public static clFacePart Hair_32 { get { return FaceParts[188]; } set { FaceParts[188] = value; } }
            public static clFacePart Hair_15 { get { return FaceParts[189]; } set { FaceParts[189] = value; } }
            public static clFacePart Hair_17 { get { return FaceParts[190]; } set { FaceParts[190] = value; } }
            public static clFacePart Hair_13 { get { return FaceParts[191]; } set { FaceParts[191] = value; } }
            public static clFacePart Hair_26 { get { return FaceParts[192]; } set { FaceParts[192] = value; } }
            public static clFacePart Hair_09 { get { return FaceParts[193]; } set { FaceParts[193] = value; } }
            public static clFacePart Hair_03 { get { return FaceParts[194]; } set { FaceParts[194] = value; } }
            public static clFacePart Hair_37 { get { return FaceParts[195]; } set { FaceParts[195] = value; } }
            public static clFacePart Hair_36 { get { return FaceParts[196]; } set { FaceParts[196] = value; } }
            public static clFacePart Hair_35 { get { return FaceParts[197]; } set { FaceParts[197] = value; } }
            public static clFacePart Hair_30 { get { return FaceParts[198]; } set { FaceParts[198] = value; } }
            /// <summary>
            /// Hair_19_Townsfolk_Rich_F is the only hair property whose name has a descriptive
            /// suffix. It behaves like the others, reading and writing slot 199.
            /// </summary>
            public static clFacePart Hair_19_Townsfolk_Rich_F { get { return FaceParts[199]; } set { FaceParts[199] = value; } }
            public static clFacePart Hair_12 { get { return FaceParts[200]; } set { FaceParts[200] = value; } }
            public static clFacePart Hair_10 { get { return FaceParts[201]; } set { FaceParts[201] = value; } }
            public static clFacePart Hair_08 { get { return FaceParts[202]; } set { FaceParts[202] = value; } }
            public static clFacePart Hair_23 { get { return FaceParts[203]; } set { FaceParts[203] = value; } }
            /// <summary>
            /// Hair_38 at 204 is the highest index used in this class. A part stored at 205 or
            /// above can be reached only by indexing FaceParts directly, unless a property is added
            /// with that literal. Appending elements to the end of the collection leaves every
            /// existing property's slot unchanged.
            /// </summary>
            public static clFacePart Hair_38 { get { return FaceParts[204]; } set { FaceParts[204] = value; } }
        }

        #endregion FaceParts

        #region FaceSuggroups

        /// <summary>
        /// FaceSubgroups factory class for easier use in coding
        /// </summary>
        public static partial class FaceSubgroups_Obj
        {
            /// <summary>
            /// Subgroups follow the same pass-through pattern over FaceSubgroups with
            /// clFaceSubgroup values, using indexes 0 through 5, each exactly once. Face_Small,
            /// Face_Medium and Face_Fat take 0, 1 and 2. Because they are bound by position, moving
            /// elements within FaceSubgroups changes what these names return.
            /// </summary>
            public static clFaceSubgroup Face_Small { get { return FaceSubgroups[0]; } set { FaceSubgroups[0] = value; } }
            public static clFaceSubgroup Face_Medium { get { return FaceSubgroups[1]; } set { FaceSubgroups[1] = value; } }
            public static clFaceSubgroup Face_Fat { get { return FaceSubgroups[2]; } set { FaceSubgroups[2] = value; } }
            /// <summary>
            /// Eyes_Neutral, Eyes_Expressive and Eyes_Unusual take indexes 3, 4 and 5 of
            /// FaceSubgroups, directly after the face subgroups. For example, assigning g to
            /// Eyes_Neutral stores g in FaceSubgroups[3], and every later read of either form
            /// returns g.
            /// </summary>
            public static clFaceSubgroup Eyes_Neutral { get { return FaceSubgroups[3]; } set { FaceSubgroups[3] = value; } }
            public static clFaceSubgroup Eyes_Expressive { get { return FaceSubgroups[4]; } set { FaceSubgroups[4] = value; } }
            /// <summary>
            /// Eyes_Unusual at index 5 is the last subgroup named here. Like every setter in both
            /// classes, its setter stores whatever value it receives without validation, so any
            /// check on incoming subgroups must happen before assignment.
            /// </summary>
            public static clFaceSubgroup Eyes_Unusual { get { return FaceSubgroups[5]; } set { FaceSubgroups[5] = value; } }
        }
        #endregion FaceSuggroups
   
    }
}
