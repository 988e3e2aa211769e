/*
 * Gives fixed names to single entries of the shared FlavourTexts collection, each name reading and
 * writing one hard-coded slot between 90 and 174. The properties store nothing themselves. A value
 * assigned through a name lands in that slot and is seen by every later read, by name or by index,
 * and a direct index write also shows up under the name. Nothing here fills the collection. A
 * getter returns whatever the slot holds at that moment, including null, since no property checks
 * bounds or values.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class FlavourTexts_Obj
        {
            /// <summary>
            /// The slot is the literal in each accessor, not anything worked out from the name
            /// suffix. Knowledge12 is slot 90, and the suffixes fall as the slots rise, through
            /// Knowledge09 at 91 down to Knowledge01 at 97, with no name for 11, 10, 08 or 03. The
            /// getter and setter repeat the same literal, so moving a name means editing both. If
            /// only one changed, reads and writes would reach different entries.
            /// </summary>
            public static clFlavourText Knowledge12 { get { return FlavourTexts[90]; } set { FlavourTexts[90] = value; } }
            public static clFlavourText Knowledge09 { get { return FlavourTexts[91]; } set { FlavourTexts[91] = value; } }
            public static clFlavourText Knowledge07 { get { return FlavourTexts[92]; } set { FlavourTexts[92] = value; } }
            public static clFlavourText Knowledge06 { get { return FlavourTexts[93]; } set { FlavourTexts[93] = value; } }
            public static clFlavourText Knowledge05 { get { return FlavourTexts[94]; } set { FlavourTexts[94] = value; } }
            public static clFlavourText Knowledge04 { get { return FlavourTexts[95]; } set { FlavourTexts[95] = value; } }
            public static clFlavourText Knowledge02 { get { return FlavourTexts[96]; } set { FlavourTexts[96] = value; } }
            public static clFlavourText Knowledge01 { get { return FlavourTexts[97]; } set { FlavourTexts[97] = value; } }
            /// <summary>
            /// Discovery runs from 12 at slot 98 down to 01 at slot 109 with no gaps, so the slot
            /// for DiscoveryNN is 110 minus NN; for Discovery05 that gives 105.
            /// </summary>
            public static clFlavourText Discovery12 { get { return FlavourTexts[98]; } set { FlavourTexts[98] = value; } }
            public static clFlavourText Discovery11 { get { return FlavourTexts[99]; } set { FlavourTexts[99] = value; } }
            public static clFlavourText Discovery10 { get { return FlavourTexts[100]; } set { FlavourTexts[100] = value; } }
            public static clFlavourText Discovery09 { get { return FlavourTexts[101]; } set { FlavourTexts[101] = value; } }
            public static clFlavourText Discovery08 { get { return FlavourTexts[102]; } set { FlavourTexts[102] = value; } }
            public static clFlavourText Discovery07 { get { return FlavourTexts[103]; } set { FlavourTexts[103] = value; } }
            public static clFlavourText Discovery06 { get { return FlavourTexts[104]; } set { FlavourTexts[104] = value; } }
            public static clFlavourText Discovery05 { get { return FlavourTexts[105]; } set { FlavourTexts[105] = value; } }
            public static clFlavourText Discovery04 { get { return FlavourTexts[106]; } set { FlavourTexts[106] = value; } }
            public static clFlavourText Discovery03 { get { return FlavourTexts[107]; } set { FlavourTexts[107] = value; } }
            public static clFlavourText Discovery02 { get { return FlavourTexts[108]; } set { FlavourTexts[108] = value; } }
            public static clFlavourText Discovery01 { get { return FlavourTexts[109]; } set { FlavourTexts[109] = value; } }
            /// <summary>
            /// F and M suffixes split one number across two neighbouring slots, with the F form
            /// first: Unhappy11F is 110, Unhappy11M is 111, and plain Unhappy10 takes 112. Only 11,
            /// 07 and 02 are split this way, so the suffix-to-slot arithmetic shifts at each pair,
            /// and Unhappy01 ends the block at 123.
            /// </summary>
            public static clFlavourText Unhappy11F { get { return FlavourTexts[110]; } set { FlavourTexts[110] = value; } }
            public static clFlavourText Unhappy11M { get { return FlavourTexts[111]; } set { FlavourTexts[111] = value; } }
            public static clFlavourText Unhappy10 { get { return FlavourTexts[112]; } set { FlavourTexts[112] = value; } }
            public static clFlavourText Unhappy09 { get { return FlavourTexts[113]; } set { FlavourTexts[113] = value; } }
            public static clFlavourText Unhappy08 { get { return FlavourTexts[114]; } set { FlavourTexts[114] = value; } }
            public static clFlavourText Unhappy07F { get { return FlavourTexts[115]; } set { FlavourTexts[115] = value; } }
            public static clFlavourText Unhappy07M { get { return FlavourTexts[116]; } set { FlavourTexts[116] = value; } }
            public static clFlavourText Unhappy06 { get { return FlavourTexts[117]; } set { FlavourTexts[117] = value; } }
            public static clFlavourText Unhappy05 { get { return FlavourTexts[118]; } set { FlavourTexts[118] = value; } }
            public static clFlavourText Unhappy04 { get { return FlavourTexts[119]; } set { FlavourTexts[119] = value; } }
            public static clFlavourText Unhappy03 { get { return FlavourTexts[120]; } set { FlavourTexts[120] = value; } }
            public static clFlavourText Unhappy02F { get { return FlavourTexts[121]; } set { FlavourTexts[121] = value; } }
            public static clFlavourText Unhappy02M { get { return FlavourTexts[122]; } set { FlavourTexts[122] = value; } }
            public static clFlavourText Unhappy01 { get { return FlavourTexts[123]; } set { FlavourTexts[123] = value; } }
            /// <summary>
            /// Universal01 holds the single slot 124, between the Unhappy and Quagmire blocks.
            /// </summary>
            public static clFlavourText Universal01 { get { return FlavourTexts[124]; } set { FlavourTexts[124] = value; } }
            /// <summary>
            /// From here the suffixes rise with the slots. Quagmire01 to 05 sit at 125 to 129, so
            /// QuagmireNN is 124 plus NN, and TreacherousSlope01 to 06 follow at 130 to 135.
            /// </summary>
            public static clFlavourText Quagmire01 { get { return FlavourTexts[125]; } set { FlavourTexts[125] = value; } }
            public static clFlavourText Quagmire02 { get { return FlavourTexts[126]; } set { FlavourTexts[126] = value; } }
            public static clFlavourText Quagmire03 { get { return FlavourTexts[127]; } set { FlavourTexts[127] = value; } }
            public static clFlavourText Quagmire04 { get { return FlavourTexts[128]; } set { FlavourTexts[128] = value; } }
            public static clFlavourText Quagmire05 { get { return FlavourTexts[129]; } set { FlavourTexts[129] = value; } }
            public static clFlavourText TreacherousSlope01 { get { return FlavourTexts[130]; } set { FlavourTexts[130] = value; } }
            public static clFlavourText TreacherousSlope02 { get { return FlavourTexts[131]; } set { FlavourTexts[131] = value; } }
            public static clFlavourText TreacherousSlope03 { get { return FlavourTexts[132]; } set { FlavourTexts[132] = value; } }
            public static clFlavourText TreacherousSlope04 { get { return FlavourTexts[133]; } set { FlavourTexts[133] = value; } }
            public static clFlavourText TreacherousSlope05 { get { return FlavourTexts[134]; } set { FlavourTexts[134] = value; } }
            public static clFlavourText TreacherousSlope06 { get { return FlavourTexts[135]; } set { FlavourTexts[135] = value; } }
            /// <summary>
            /// InsectProtected01 to 04 take slots 136 to 139, the last run before the jump to 149.
            /// </summary>
            public static clFlavourText InsectProtected01 { get { return FlavourTexts[136]; } set { FlavourTexts[136] = value; } }
            public static clFlavourText InsectProtected02 { get { return FlavourTexts[137]; } set { FlavourTexts[137] = value; } }
            public static clFlavourText InsectProtected03 { get { return FlavourTexts[138]; } set { FlavourTexts[138] = value; } }
            public static clFlavourText InsectProtected04 { get { return FlavourTexts[139]; } set { FlavourTexts[139] = value; } }
            /// <summary>
            /// Slots 140 to 148 are not reached by any property in this class. ChestFound counts
            /// down again, from 11 at 149 to 01 at 159, so ChestFoundNN is slot 160 minus NN;
            /// ChestFound04 is 156.
            /// </summary>
            public static clFlavourText ChestFound11 { get { return FlavourTexts[149]; } set { FlavourTexts[149] = value; } }
            public static clFlavourText ChestFound10 { get { return FlavourTexts[150]; } set { FlavourTexts[150] = value; } }
            public static clFlavourText ChestFound09 { get { return FlavourTexts[151]; } set { FlavourTexts[151] = value; } }
            public static clFlavourText ChestFound08 { get { return FlavourTexts[152]; } set { FlavourTexts[152] = value; } }
            public static clFlavourText ChestFound07 { get { return FlavourTexts[153]; } set { FlavourTexts[153] = value; } }
            public static clFlavourText ChestFound06 { get { return FlavourTexts[154]; } set { FlavourTexts[154] = value; } }
            public static clFlavourText ChestFound05 { get { return FlavourTexts[155]; } set { FlavourTexts[155] = value; } }
            public static clFlavourText ChestFound04 { get { return FlavourTexts[156]; } set { FlavourTexts[156] = value; } }
            public static clFlavourText ChestFound03 { get { return FlavourTexts[157]; } set { FlavourTexts[157] = value; } }
            public static clFlavourText ChestFound02 { get { return FlavourTexts[158]; } set { FlavourTexts[158] = value; } }
            public static clFlavourText ChestFound01 { get { return FlavourTexts[159]; } set { FlavourTexts[159] = value; } }
            /// <summary>
            /// Insects repeats the descending pattern straight after, from 11 at 160 to 01 at 170,
            /// giving slot 171 minus NN; Insects07 is 164.
            /// </summary>
            public static clFlavourText Insects11 { get { return FlavourTexts[160]; } set { FlavourTexts[160] = value; } }
            public static clFlavourText Insects10 { get { return FlavourTexts[161]; } set { FlavourTexts[161] = value; } }
            public static clFlavourText Insects09 { get { return FlavourTexts[162]; } set { FlavourTexts[162] = value; } }
            public static clFlavourText Insects08 { get { return FlavourTexts[163]; } set { FlavourTexts[163] = value; } }
            public static clFlavourText Insects07 { get { return FlavourTexts[164]; } set { FlavourTexts[164] = value; } }
            public static clFlavourText Insects06 { get { return FlavourTexts[165]; } set { FlavourTexts[165] = value; } }
            public static clFlavourText Insects05 { get { return FlavourTexts[166]; } set { FlavourTexts[166] = value; } }
            public static clFlavourText Insects04 { get { return FlavourTexts[167]; } set { FlavourTexts[167] = value; } }
            public static clFlavourText Insects03 { get { return FlavourTexts[168]; } set { FlavourTexts[168] = value; } }
            public static clFlavourText Insects02 { get { return FlavourTexts[169]; } set { FlavourTexts[169] = value; } }
            public static clFlavourText Insects01 { get { return FlavourTexts[170]; } set { FlavourTexts[170] = value; } }
            /// <summary>
            /// The last four entries carry no number and take the consecutive slots 171 to 174, so
            /// 174 is the highest index this class touches. A write through Itch replaces that slot
            /// for every reader of the collection.
            /// </summary>
            public static clFlavourText CuriositySnake { get { return FlavourTexts[171]; } set { FlavourTexts[171] = value; } }
            public static clFlavourText CuriosityVomitBrew { get { return FlavourTexts[172]; } set { FlavourTexts[172] = value; } }
            public static clFlavourText AnimalIdentified { get { return FlavourTexts[173]; } set { FlavourTexts[173] = value; } }
            public static clFlavourText Itch { get { return FlavourTexts[174]; } set { FlavourTexts[174] = value; } }
        }
    }
}
