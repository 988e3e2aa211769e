/*
 * Gives names to slots 37 through 226 of the shared GameData.LogTexts collection, one static
 * property per slot, so that calling code can read or replace a log text by name instead of by
 * number. Each getter returns the element stored at its fixed index. Each setter writes the
 * assigned clLogText back into that same slot, so a property and its raw index are two routes to
 * one entry. The collection is the only state involved, so a change made through either route
 * shows up at once through the other. The collection has to be filled before any of these
 * properties is read, because a getter only looks up its slot and builds nothing itself.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class LogTexts_Obj
        {
            /// <summary>
            /// Slot numbers in this class run without gaps from 37 here to 226 at the last
            /// property, rising by one per line in declaration order, so the slot for any property
            /// can be found by counting; for example, slot 40 is three lines below this one. The
            /// doubled braces in each getter form a nested block and have no effect on the returned
            /// value.
            /// </summary>
            public static clLogText TrapPoisonousDartsDisarmFail { get { { return GameData.LogTexts[37]; } } set { GameData.LogTexts[37] = value; } }
            /// <summary>
            /// TrapSpikedLogUnnoticed uses slot 38. Each slot number appears only once in this
            /// class, so assigning here cannot change what TrapPoisonousDartsDisarmFail at 37 or
            /// TrapSpikedLogEnd at 39 returns.
            /// </summary>
            public static clLogText TrapSpikedLogUnnoticed { get { { return GameData.LogTexts[38]; } } set { GameData.LogTexts[38] = value; } }
            public static clLogText TrapSpikedLogEnd { get { { return GameData.LogTexts[39]; } } set { GameData.LogTexts[39] = value; } }
            public static clLogText TrapSpikedLogDisarmFail { get { { return GameData.LogTexts[40]; } } set { GameData.LogTexts[40] = value; } }
            /// <summary>
            /// The three TrapFloorSpikes properties take 41, 42 and 43 in the order Unnoticed, End,
            /// DisarmFail. The TrapSpikedLog trio uses the same order at 38, 39 and 40, so adding 3
            /// to a slot of one trap gives the matching slot of the next; 40 + 3 = 43, for example.
            /// </summary>
            public static clLogText TrapFloorSpikesUnnoticed { get { { return GameData.LogTexts[41]; } } set { GameData.LogTexts[41] = value; } }
            public static clLogText TrapFloorSpikesEnd { get { { return GameData.LogTexts[42]; } } set { GameData.LogTexts[42] = value; } }
            public static clLogText TrapFloorSpikesDisarmFail { get { { return GameData.LogTexts[43]; } } set { GameData.LogTexts[43] = value; } }
            /// <summary>
            /// ThornyThickets Start, Success and Fail occupy 44, 45 and 46. The setter replaces the
            /// entry outright rather than merging into it, so the object held in slot 45 before an
            /// assignment can no longer be reached through ThornyThicketsSuccess.
            /// </summary>
            public static clLogText ThornyThicketsStart { get { { return GameData.LogTexts[44]; } } set { GameData.LogTexts[44] = value; } }
            public static clLogText ThornyThicketsSuccess { get { { return GameData.LogTexts[45]; } } set { GameData.LogTexts[45] = value; } }
            public static clLogText ThornyThicketsFail { get { { return GameData.LogTexts[46]; } } set { GameData.LogTexts[46] = value; } }
            /// <summary>
            /// PeacefulJourneyStart is the only property at 47, and no Success or Fail entry sits
            /// beside it in this class.
            /// </summary>
            public static clLogText PeacefulJourneyStart { get { { return GameData.LogTexts[47]; } } set { GameData.LogTexts[47] = value; } }
            /// <summary>
            /// The four GreatView properties take 48 to 51 and the four OminousView properties take
            /// 52 to 55. The two runs list terrains in different orders: GreatViewSwamps is 51 but
            /// OminousViewSwamps is 53, and GreatViewFarmlands is 49 but OminousViewFarmlands is
            /// 54. No single offset turns one run's slot into the other's.
            /// </summary>
            public static clLogText GreatViewPlains { get { { return GameData.LogTexts[48]; } } set { GameData.LogTexts[48] = value; } }
            public static clLogText GreatViewFarmlands { get { { return GameData.LogTexts[49]; } } set { GameData.LogTexts[49] = value; } }
            public static clLogText GreatViewHills { get { { return GameData.LogTexts[50]; } } set { GameData.LogTexts[50] = value; } }
            public static clLogText GreatViewSwamps { get { { return GameData.LogTexts[51]; } } set { GameData.LogTexts[51] = value; } }
            public static clLogText OminousViewCatacombs { get { { return GameData.LogTexts[52]; } } set { GameData.LogTexts[52] = value; } }
            public static clLogText OminousViewSwamps { get { { return GameData.LogTexts[53]; } } set { GameData.LogTexts[53] = value; } }
            public static clLogText OminousViewFarmlands { get { { return GameData.LogTexts[54]; } } set { GameData.LogTexts[54] = value; } }
            public static clLogText OminousViewAncientForest { get { { return GameData.LogTexts[55]; } } set { GameData.LogTexts[55] = value; } }
            /// <summary>
            /// Crossroad Start, Success and Fail occupy 56, 57 and 58, the same Start, Success,
            /// Fail layout that ThornyThickets uses twelve slots earlier.
            /// </summary>
            public static clLogText CrossroadStart { get { { return GameData.LogTexts[56]; } } set { GameData.LogTexts[56] = value; } }
            public static clLogText CrossroadSuccess { get { { return GameData.LogTexts[57]; } } set { GameData.LogTexts[57] = value; } }
            public static clLogText CrossroadFail { get { { return GameData.LogTexts[58]; } } set { GameData.LogTexts[58] = value; } }
            /// <summary>
            /// BlackpawsVisit has Start at 59 and Fail at 60, then places Wake after Fail at 61, so
            /// this group does not follow the Start, Success, Fail layout of its neighbours.
            /// </summary>
            public static clLogText BlackpawsVisitStart { get { { return GameData.LogTexts[59]; } } set { GameData.LogTexts[59] = value; } }
            public static clLogText BlackpawsVisitFail { get { { return GameData.LogTexts[60]; } } set { GameData.LogTexts[60] = value; } }
            public static clLogText BlackpawsVisitWake { get { { return GameData.LogTexts[61]; } } set { GameData.LogTexts[61] = value; } }
            /// <summary>
            /// The five DeadBodyBasic properties fill 62 through 66, with Start first. The other
            /// four are told apart only by their slot numbers, so swapping two numbers would
            /// silently swap which text each name yields.
            /// </summary>
            public static clLogText DeadBodyBasicStart { get { { return GameData.LogTexts[62]; } } set { GameData.LogTexts[62] = value; } }
            public static clLogText DeadBodyBasicInfectios { get { { return GameData.LogTexts[63]; } } set { GameData.LogTexts[63] = value; } }
            public static clLogText DeadBodyBasicLeaveAlone { get { { return GameData.LogTexts[64]; } } set { GameData.LogTexts[64] = value; } }
            public static clLogText DeadBodyBasicBury { get { { return GameData.LogTexts[65]; } } set { GameData.LogTexts[65] = value; } }
            public static clLogText DeadBodyBasicLoot { get { { return GameData.LogTexts[66]; } } set { GameData.LogTexts[66] = value; } }
            /// <summary>
            /// LostStart, LostEnd and LostGoodEnd take 67, 68 and 69. LostEnd and LostGoodEnd are
            /// separate slots, so replacing one leaves the other unchanged.
            /// </summary>
            public static clLogText LostStart { get { { return GameData.LogTexts[67]; } } set { GameData.LogTexts[67] = value; } }
            public static clLogText LostEnd { get { { return GameData.LogTexts[68]; } } set { GameData.LogTexts[68] = value; } }
            public static clLogText LostGoodEnd { get { { return GameData.LogTexts[69]; } } set { GameData.LogTexts[69] = value; } }
            /// <summary>
            /// PaleOnesAmbush Start, Victory and Defeat are 70, 71 and 72. These slots are distinct
            /// from the generic BattleVictory at 92 and BattleDefeat at 93.
            /// </summary>
            public static clLogText PaleOnesAmbushStart { get { { return GameData.LogTexts[70]; } } set { GameData.LogTexts[70] = value; } }
            public static clLogText PaleOnesAmbushVictory { get { { return GameData.LogTexts[71]; } } set { GameData.LogTexts[71] = value; } }
            public static clLogText PaleOnesAmbushDefeat { get { { return GameData.LogTexts[72]; } } set { GameData.LogTexts[72] = value; } }
            /// <summary>
            /// FruitlessSearch has two slots: Start at 73 and Luck at 74.
            /// </summary>
            public static clLogText FruitlessSearchStart { get { { return GameData.LogTexts[73]; } } set { GameData.LogTexts[73] = value; } }
            public static clLogText FruitlessSearchLuck { get { { return GameData.LogTexts[74]; } } set { GameData.LogTexts[74] = value; } }
            /// <summary>
            /// The first Gigglers group takes 75 to 77. The later Gigglers properties are not next
            /// to these; they sit at 187 to 191 in declaration order and at slots 216 to 220.
            /// </summary>
            public static clLogText GigglersEncounterStart { get { { return GameData.LogTexts[75]; } } set { GameData.LogTexts[75] = value; } }
            public static clLogText GigglersEncounterScared { get { { return GameData.LogTexts[76]; } } set { GameData.LogTexts[76] = value; } }
            public static clLogText GigglersEncounterBattle { get { { return GameData.LogTexts[77]; } } set { GameData.LogTexts[77] = value; } }
            /// <summary>
            /// The nine Stingtails properties fill 78 to 86. AvoidSuccess at 81 and AvoidFail at 84
            /// are split by RunAway at 82 and RunAwaySuccess at 83, so related outcomes here are
            /// not always adjacent slots.
            /// </summary>
            public static clLogText StingtailsEncounterStart { get { { return GameData.LogTexts[78]; } } set { GameData.LogTexts[78] = value; } }
            public static clLogText StingtailsEncounterAvoidAttempt { get { { return GameData.LogTexts[79]; } } set { GameData.LogTexts[79] = value; } }
            public static clLogText StingtailsEncounterBattle { get { { return GameData.LogTexts[80]; } } set { GameData.LogTexts[80] = value; } }
            public static clLogText StingtailsEncounterAvoidSuccess { get { { return GameData.LogTexts[81]; } } set { GameData.LogTexts[81] = value; } }
            public static clLogText StingtailsEncounterRunAway { get { { return GameData.LogTexts[82]; } } set { GameData.LogTexts[82] = value; } }
            public static clLogText StingtailsEncounterRunAwaySuccess { get { { return GameData.LogTexts[83]; } } set { GameData.LogTexts[83] = value; } }
            public static clLogText StingtailsEncounterAvoidFail { get { { return GameData.LogTexts[84]; } } set { GameData.LogTexts[84] = value; } }
            public static clLogText StingtailsEncounterIgnore { get { { return GameData.LogTexts[85]; } } set { GameData.LogTexts[85] = value; } }
            public static clLogText StingtailsEncounterAttack { get { { return GameData.LogTexts[86]; } } set { GameData.LogTexts[86] = value; } }
            /// <summary>
            /// NewRound at 87 begins eight round and battle slots that end with BattleEscape at 94.
            /// Escape at 88 and BattleEscape at 94 are different entries, so assigning one does not
            /// update the other.
            /// </summary>
            public static clLogText NewRound { get { { return GameData.LogTexts[87]; } } set { GameData.LogTexts[87] = value; } }
            public static clLogText Escape { get { { return GameData.LogTexts[88]; } } set { GameData.LogTexts[88] = value; } }
            public static clLogText Consequences { get { { return GameData.LogTexts[89]; } } set { GameData.LogTexts[89] = value; } }
            public static clLogText SkipRound { get { { return GameData.LogTexts[90]; } } set { GameData.LogTexts[90] = value; } }
            public static clLogText EscapeFailed { get { { return GameData.LogTexts[91]; } } set { GameData.LogTexts[91] = value; } }
            public static clLogText BattleVictory { get { { return GameData.LogTexts[92]; } } set { GameData.LogTexts[92] = value; } }
            public static clLogText BattleDefeat { get { { return GameData.LogTexts[93]; } } set { GameData.LogTexts[93] = value; } }
            public static clLogText BattleEscape { get { { return GameData.LogTexts[94]; } } set { GameData.LogTexts[94] = value; } }
            /// <summary>
            /// The Initiative group places Won at 95 and Lose at 96, then Roll after both outcomes
            /// at 97.
            /// </summary>
            public static clLogText InitiativeWon { get { { return GameData.LogTexts[95]; } } set { GameData.LogTexts[95] = value; } }
            public static clLogText InitiativeLose { get { { return GameData.LogTexts[96]; } } set { GameData.LogTexts[96] = value; } }
            public static clLogText InitiativeRoll { get { { return GameData.LogTexts[97]; } } set { GameData.LogTexts[97] = value; } }
            /// <summary>
            /// Dispel at 98 begins a run of fifty properties that ends with ActivateMechanism at
            /// 147 (147 − 98 + 1 = 50). Several names there resemble names elsewhere, such as
            /// Dispel and StrangeChestDispel at 192, yet each keeps its own slot.
            /// </summary>
            public static clLogText Dispel { get { { return GameData.LogTexts[98]; } } set { GameData.LogTexts[98] = value; } }
            public static clLogText Behold { get { { return GameData.LogTexts[99]; } } set { GameData.LogTexts[99] = value; } }
            /// <summary>
            /// ContunueWithCaution reads and writes slot 100. Renaming the property would affect
            /// only its callers; the entry it reaches is fixed by the number 100, not by the name.
            /// </summary>
            public static clLogText ContunueWithCaution { get { { return GameData.LogTexts[100]; } } set { GameData.LogTexts[100] = value; } }
            public static clLogText PickItUp { get { { return GameData.LogTexts[101]; } } set { GameData.LogTexts[101] = value; } }
            public static clLogText GoBackToSpire { get { { return GameData.LogTexts[102]; } } set { GameData.LogTexts[102] = value; } }
            public static clLogText Attack { get { { return GameData.LogTexts[103]; } } set { GameData.LogTexts[103] = value; } }
            public static clLogText CastSpell { get { { return GameData.LogTexts[104]; } } set { GameData.LogTexts[104] = value; } }
            public static clLogText Defend { get { { return GameData.LogTexts[105]; } } set { GameData.LogTexts[105] = value; } }
            public static clLogText MoveOnwards { get { { return GameData.LogTexts[106]; } } set { GameData.LogTexts[106] = value; } }
            public static clLogText SearchForShelter { get { { return GameData.LogTexts[107]; } } set { GameData.LogTexts[107] = value; } }
            public static clLogText Negotiate { get { { return GameData.LogTexts[108]; } } set { GameData.LogTexts[108] = value; } }
            /// <summary>
            /// LeaveAlone at 109 and Leave at 120 are separate slots, as is DeadBodyBasicLeaveAlone
            /// at 64, so replacing one of the three does not change the others.
            /// </summary>
            public static clLogText LeaveAlone { get { { return GameData.LogTexts[109]; } } set { GameData.LogTexts[109] = value; } }
            public static clLogText Disarm { get { { return GameData.LogTexts[110]; } } set { GameData.LogTexts[110] = value; } }
            public static clLogText Loot { get { { return GameData.LogTexts[111]; } } set { GameData.LogTexts[111] = value; } }
            public static clLogText Investigate { get { { return GameData.LogTexts[112]; } } set { GameData.LogTexts[112] = value; } }
            public static clLogText Circumvent { get { { return GameData.LogTexts[113]; } } set { GameData.LogTexts[113] = value; } }
            /// <summary>
            /// Rob at 114 and RobGraves at 135 are separate entries, so a change to one does not
            /// alter the other.
            /// </summary>
            public static clLogText Rob { get { { return GameData.LogTexts[114]; } } set { GameData.LogTexts[114] = value; } }
            public static clLogText Help { get { { return GameData.LogTexts[115]; } } set { GameData.LogTexts[115] = value; } }
            /// <summary>
            /// Open at 116 is a separate slot from StrangeChestOpen at 193.
            /// </summary>
            public static clLogText Open { get { { return GameData.LogTexts[116]; } } set { GameData.LogTexts[116] = value; } }
            public static clLogText Wait { get { { return GameData.LogTexts[117]; } } set { GameData.LogTexts[117] = value; } }
            public static clLogText Talk { get { { return GameData.LogTexts[118]; } } set { GameData.LogTexts[118] = value; } }
            public static clLogText Catch { get { { return GameData.LogTexts[119]; } } set { GameData.LogTexts[119] = value; } }
            public static clLogText Leave { get { { return GameData.LogTexts[120]; } } set { GameData.LogTexts[120] = value; } }
            public static clLogText WardOff { get { { return GameData.LogTexts[121]; } } set { GameData.LogTexts[121] = value; } }
            public static clLogText IgnoreAndMoveOn { get { { return GameData.LogTexts[122]; } } set { GameData.LogTexts[122] = value; } }
            public static clLogText GoThrough { get { { return GameData.LogTexts[123]; } } set { GameData.LogTexts[123] = value; } }
            /// <summary>
            /// CutThrough at 124 and NettleCutFail at 191 point at different slots.
            /// </summary>
            public static clLogText CutThrough { get { { return GameData.LogTexts[124]; } } set { GameData.LogTexts[124] = value; } }
            public static clLogText Read { get { { return GameData.LogTexts[125]; } } set { GameData.LogTexts[125] = value; } }
            public static clLogText Hide { get { { return GameData.LogTexts[126]; } } set { GameData.LogTexts[126] = value; } }
            public static clLogText CollectSpoils { get { { return GameData.LogTexts[127]; } } set { GameData.LogTexts[127] = value; } }
            /// <summary>
            /// Trade at 128 is a separate entry from TradeResults at 174.
            /// </summary>
            public static clLogText Trade { get { { return GameData.LogTexts[128]; } } set { GameData.LogTexts[128] = value; } }
            /// <summary>
            /// Flee at 129, Escape at 88 and BattleEscape at 94 are three separate slots.
            /// </summary>
            public static clLogText Flee { get { { return GameData.LogTexts[129]; } } set { GameData.LogTexts[129] = value; } }
            public static clLogText KillVarmint { get { { return GameData.LogTexts[130]; } } set { GameData.LogTexts[130] = value; } }
            public static clLogText Destroy { get { { return GameData.LogTexts[131]; } } set { GameData.LogTexts[131] = value; } }
            public static clLogText Sneak { get { { return GameData.LogTexts[132]; } } set { GameData.LogTexts[132] = value; } }
            /// <summary>
            /// DisableGolem at 133 is a separate slot from AncientGolemAttacks at 202.
            /// </summary>
            public static clLogText DisableGolem { get { { return GameData.LogTexts[133]; } } set { GameData.LogTexts[133] = value; } }
            public static clLogText Bury { get { { return GameData.LogTexts[134]; } } set { GameData.LogTexts[134] = value; } }
            public static clLogText RobGraves { get { { return GameData.LogTexts[135]; } } set { GameData.LogTexts[135] = value; } }
            public static clLogText CallForPeace { get { { return GameData.LogTexts[136]; } } set { GameData.LogTexts[136] = value; } }
            public static clLogText WaitAndLoot { get { { return GameData.LogTexts[137]; } } set { GameData.LogTexts[137] = value; } }
            /// <summary>
            /// AttackPanzerlings uses 138. The Panzerlings outcome properties are far from it, at
            /// 204 through 211.
            /// </summary>
            public static clLogText AttackPanzerlings { get { { return GameData.LogTexts[138]; } } set { GameData.LogTexts[138] = value; } }
            public static clLogText WaitForClearing { get { { return GameData.LogTexts[139]; } } set { GameData.LogTexts[139] = value; } }
            public static clLogText FinishThem { get { { return GameData.LogTexts[140]; } } set { GameData.LogTexts[140] = value; } }
            /// <summary>
            /// The four Offerings properties take 141 to 144 in the order Return, Bring, Demand,
            /// Take.
            /// </summary>
            public static clLogText ReturnOfferings { get { { return GameData.LogTexts[141]; } } set { GameData.LogTexts[141] = value; } }
            public static clLogText BringOfferings { get { { return GameData.LogTexts[142]; } } set { GameData.LogTexts[142] = value; } }
            public static clLogText DemandOfferings { get { { return GameData.LogTexts[143]; } } set { GameData.LogTexts[143] = value; } }
            public static clLogText TakeOfferings { get { { return GameData.LogTexts[144]; } } set { GameData.LogTexts[144] = value; } }
            public static clLogText PutHandInside { get { { return GameData.LogTexts[145]; } } set { GameData.LogTexts[145] = value; } }
            /// <summary>
            /// ThrowFood at 146 is a separate slot from the three GigglersThrowFood outcomes at 217
            /// to 219.
            /// </summary>
            public static clLogText ThrowFood { get { { return GameData.LogTexts[146]; } } set { GameData.LogTexts[146] = value; } }
            /// <summary>
            /// ActivateMechanism at 147 is the last of the fifty-slot run that began at Dispel.
            /// SpecialistChoice follows it at 148.
            /// </summary>
            public static clLogText ActivateMechanism { get { { return GameData.LogTexts[147]; } } set { GameData.LogTexts[147] = value; } }
            /// <summary>
            /// SpecialistChoice and LeaderSpecialist take 148 and 149.
            /// </summary>
            public static clLogText SpecialistChoice { get { { return GameData.LogTexts[148]; } } set { GameData.LogTexts[148] = value; } }
            public static clLogText LeaderSpecialist { get { { return GameData.LogTexts[149]; } } set { GameData.LogTexts[149] = value; } }
            /// <summary>
            /// GratefulNonhumans is 150 and ShelterNotFound is 151. ShelterNotFound is a separate
            /// slot from SearchForShelter at 107.
            /// </summary>
            public static clLogText GratefulNonhumans { get { { return GameData.LogTexts[150]; } } set { GameData.LogTexts[150] = value; } }
            public static clLogText ShelterNotFound { get { { return GameData.LogTexts[151]; } } set { GameData.LogTexts[151] = value; } }
            /// <summary>
            /// RunAwayFromNonhumans Success and Fail are 152 and 153.
            /// </summary>
            public static clLogText RunAwayFromNonhumansSuccess { get { { return GameData.LogTexts[152]; } } set { GameData.LogTexts[152] = value; } }
            public static clLogText RunAwayFromNonhumansFail { get { { return GameData.LogTexts[153]; } } set { GameData.LogTexts[153] = value; } }
            /// <summary>
            /// AnimalsSuddenlyAttack at 154 and AnimalsAttack at 155 are distinct entries, so the
            /// two names can yield different texts.
            /// </summary>
            public static clLogText AnimalsSuddenlyAttack { get { { return GameData.LogTexts[154]; } } set { GameData.LogTexts[154] = value; } }
            public static clLogText AnimalsAttack { get { { return GameData.LogTexts[155]; } } set { GameData.LogTexts[155] = value; } }
            /// <summary>
            /// The six Found properties fill 156 through 161, from FoundBooksAndScrolls to
            /// FoundTrophies.
            /// </summary>
            public static clLogText FoundBooksAndScrolls { get { { return GameData.LogTexts[156]; } } set { GameData.LogTexts[156] = value; } }
            public static clLogText FoundCache { get { { return GameData.LogTexts[157]; } } set { GameData.LogTexts[157] = value; } }
            public static clLogText FoundItems { get { { return GameData.LogTexts[158]; } } set { GameData.LogTexts[158] = value; } }
            public static clLogText FoundHiddenItem { get { { return GameData.LogTexts[159]; } } set { GameData.LogTexts[159] = value; } }
            public static clLogText FoundTreasure { get { { return GameData.LogTexts[160]; } } set { GameData.LogTexts[160] = value; } }
            public static clLogText FoundTrophies { get { { return GameData.LogTexts[161]; } } set { GameData.LogTexts[161] = value; } }
            /// <summary>
            /// The four GroupNoticed properties take 162 to 165 in the order AnimalsAttack,
            /// AnimalsRunAway, NonhumansAttack, NonhumansRunAway. Adding 2 to an Animals slot gives
            /// the matching Nonhumans slot; for example, 162 + 2 = 164.
            /// </summary>
            public static clLogText GroupNoticedAnimalsAttack { get { { return GameData.LogTexts[162]; } } set { GameData.LogTexts[162] = value; } }
            public static clLogText GroupNoticedAnimalsRunAway { get { { return GameData.LogTexts[163]; } } set { GameData.LogTexts[163] = value; } }
            public static clLogText GroupNoticedNonhumansAttack { get { { return GameData.LogTexts[164]; } } set { GameData.LogTexts[164] = value; } }
            public static clLogText GroupNoticedNonhumansRunAway { get { { return GameData.LogTexts[165]; } } set { GameData.LogTexts[165] = value; } }
            /// <summary>
            /// MagicEnergyRestored stands alone at 166.
            /// </summary>
            public static clLogText MagicEnergyRestored { get { { return GameData.LogTexts[166]; } } set { GameData.LogTexts[166] = value; } }
            /// <summary>
            /// DetectedTrap, DetectedMagicTrap and TriggeredTrap take 167, 168 and 169.
            /// </summary>
            public static clLogText DetectedTrap { get { { return GameData.LogTexts[167]; } } set { GameData.LogTexts[167] = value; } }
            public static clLogText DetectedMagicTrap { get { { return GameData.LogTexts[168]; } } set { GameData.LogTexts[168] = value; } }
            public static clLogText TriggeredTrap { get { { return GameData.LogTexts[169]; } } set { GameData.LogTexts[169] = value; } }
            /// <summary>
            /// RunFromPursuit at 170 and RunFromPursuitAndLost at 171 are followed by
            /// LostSomeEquipment at 172.
            /// </summary>
            public static clLogText RunFromPursuit { get { { return GameData.LogTexts[170]; } } set { GameData.LogTexts[170] = value; } }
            public static clLogText RunFromPursuitAndLost { get { { return GameData.LogTexts[171]; } } set { GameData.LogTexts[171] = value; } }
            public static clLogText LostSomeEquipment { get { { return GameData.LogTexts[172]; } } set { GameData.LogTexts[172] = value; } }
            /// <summary>
            /// NothingThere is 173 and TradeResults is 174.
            /// </summary>
            public static clLogText NothingThere { get { { return GameData.LogTexts[173]; } } set { GameData.LogTexts[173] = value; } }
            public static clLogText TradeResults { get { { return GameData.LogTexts[174]; } } set { GameData.LogTexts[174] = value; } }
            /// <summary>
            /// AvoidedMagicTrap at 175 begins five trap-result slots that run to
            /// ActivatedRepeatedlyTrap at 179. OneTrapRemoved and AllTrapsRemoved are the separate
            /// slots 176 and 177.
            /// </summary>
            public static clLogText AvoidedMagicTrap { get { { return GameData.LogTexts[175]; } } set { GameData.LogTexts[175] = value; } }
            public static clLogText OneTrapRemoved { get { { return GameData.LogTexts[176]; } } set { GameData.LogTexts[176] = value; } }
            public static clLogText AllTrapsRemoved { get { { return GameData.LogTexts[177]; } } set { GameData.LogTexts[177] = value; } }
            public static clLogText ActivatedTrap { get { { return GameData.LogTexts[178]; } } set { GameData.LogTexts[178] = value; } }
            public static clLogText ActivatedRepeatedlyTrap { get { { return GameData.LogTexts[179]; } } set { GameData.LogTexts[179] = value; } }
            /// <summary>
            /// The UnknownNonhumans properties run from 180 to 186. The six Talk outcomes take 180
            /// to 185, and BeholdExp follows at 186, apart from the plain Behold at 99.
            /// </summary>
            public static clLogText UnknownNonhumansTalkExp { get { { return GameData.LogTexts[180]; } } set { GameData.LogTexts[180] = value; } }
            public static clLogText UnknownNonhumansTalkGifts { get { { return GameData.LogTexts[181]; } } set { GameData.LogTexts[181] = value; } }
            public static clLogText UnknownNonhumansTalkNoGifts { get { { return GameData.LogTexts[182]; } } set { GameData.LogTexts[182] = value; } }
            public static clLogText UnknownNonhumansTalkFail { get { { return GameData.LogTexts[183]; } } set { GameData.LogTexts[183] = value; } }
            public static clLogText UnknownNonhumansTalkAttack { get { { return GameData.LogTexts[184]; } } set { GameData.LogTexts[184] = value; } }
            public static clLogText UnknownNonhumansTalkNoAttack { get { { return GameData.LogTexts[185]; } } set { GameData.LogTexts[185] = value; } }
            public static clLogText UnknownNonhumansBeholdExp { get { { return GameData.LogTexts[186]; } } set { GameData.LogTexts[186] = value; } }
            /// <summary>
            /// The four Chest outcomes fill 187 to 190, with the lockpick result first and then the
            /// three Break results.
            /// </summary>
            public static clLogText ChestLockpickFail { get { { return GameData.LogTexts[187]; } } set { GameData.LogTexts[187] = value; } }
            public static clLogText ChestBreakSuccess { get { { return GameData.LogTexts[188]; } } set { GameData.LogTexts[188] = value; } }
            public static clLogText ChestBreakPartialFail { get { { return GameData.LogTexts[189]; } } set { GameData.LogTexts[189] = value; } }
            public static clLogText ChestBreakFail { get { { return GameData.LogTexts[190]; } } set { GameData.LogTexts[190] = value; } }
            public static clLogText NettleCutFail { get { { return GameData.LogTexts[191]; } } set { GameData.LogTexts[191] = value; } }
            /// <summary>
            /// StrangeChest Dispel and Open are 192 and 193.
            /// </summary>
            public static clLogText StrangeChestDispel { get { { return GameData.LogTexts[192]; } } set { GameData.LogTexts[192] = value; } }
            public static clLogText StrangeChestOpen { get { { return GameData.LogTexts[193]; } } set { GameData.LogTexts[193] = value; } }
            /// <summary>
            /// GhostlyFigures TalkSuccess and AttackSuccess take 194 and 195. TendrilsOfDarkness,
            /// SickForest and AncientBurialGrounds then follow at 196, 197 and 198.
            /// </summary>
            public static clLogText GhostlyFiguresTalkSuccess { get { { return GameData.LogTexts[194]; } } set { GameData.LogTexts[194] = value; } }
            public static clLogText GhostlyFiguresAttackSuccess { get { { return GameData.LogTexts[195]; } } set { GameData.LogTexts[195] = value; } }
            public static clLogText TendrilsOfDarknessSuccess { get { { return GameData.LogTexts[196]; } } set { GameData.LogTexts[196] = value; } }
            public static clLogText SickForestHelpSuccess { get { { return GameData.LogTexts[197]; } } set { GameData.LogTexts[197] = value; } }
            public static clLogText AncientBurialGroundsInvestigateFail { get { { return GameData.LogTexts[198]; } } set { GameData.LogTexts[198] = value; } }
            /// <summary>
            /// The three RecentBattleMarks outcomes take 199, 200 and 201.
            /// </summary>
            public static clLogText RecentBattleMarksPartialSuccess { get { { return GameData.LogTexts[199]; } } set { GameData.LogTexts[199] = value; } }
            public static clLogText RecentBattleMarksPartialFail { get { { return GameData.LogTexts[200]; } } set { GameData.LogTexts[200] = value; } }
            public static clLogText RecentBattleMarksFail { get { { return GameData.LogTexts[201]; } } set { GameData.LogTexts[201] = value; } }
            /// <summary>
            /// AncientGolemAttacks is 202 and SwampMonsterSuccess is 203.
            /// </summary>
            public static clLogText AncientGolemAttacks { get { { return GameData.LogTexts[202]; } } set { GameData.LogTexts[202] = value; } }
            public static clLogText SwampMonsterSuccess { get { { return GameData.LogTexts[203]; } } set { GameData.LogTexts[203] = value; } }
            /// <summary>
            /// The Panzerlings outcomes start with Observe at 204. The three End results take 205
            /// to 207, and the four Peace results take 208 to 211.
            /// </summary>
            public static clLogText PanzerlingsAttackObserve { get { { return GameData.LogTexts[204]; } } set { GameData.LogTexts[204] = value; } }
            public static clLogText PanzerlingsAttackEndSuccess { get { { return GameData.LogTexts[205]; } } set { GameData.LogTexts[205] = value; } }
            public static clLogText PanzerlingsAttackEndPartialFail { get { { return GameData.LogTexts[206]; } } set { GameData.LogTexts[206] = value; } }
            public static clLogText PanzerlingsAttackEndFail { get { { return GameData.LogTexts[207]; } } set { GameData.LogTexts[207] = value; } }
            public static clLogText PanzerlingsAttackPeaceSuccess { get { { return GameData.LogTexts[208]; } } set { GameData.LogTexts[208] = value; } }
            public static clLogText PanzerlingsAttackPeacePartialSuccess { get { { return GameData.LogTexts[209]; } } set { GameData.LogTexts[209] = value; } }
            public static clLogText PanzerlingsAttackPeacePartialFail { get { { return GameData.LogTexts[210]; } } set { GameData.LogTexts[210] = value; } }
            public static clLogText PanzerlingsAttackPeaceFail { get { { return GameData.LogTexts[211]; } } set { GameData.LogTexts[211] = value; } }
            /// <summary>
            /// GlowingShard Take and Success are 212 and 213. MagicClots Observe and Fail follow at
            /// 214 and 215.
            /// </summary>
            public static clLogText GlowingShardTake { get { { return GameData.LogTexts[212]; } } set { GameData.LogTexts[212] = value; } }
            public static clLogText GlowingShardSuccess { get { { return GameData.LogTexts[213]; } } set { GameData.LogTexts[213] = value; } }
            public static clLogText MagicClotsObserve { get { { return GameData.LogTexts[214]; } } set { GameData.LogTexts[214] = value; } }
            public static clLogText MagicClotsFail { get { { return GameData.LogTexts[215]; } } set { GameData.LogTexts[215] = value; } }
            /// <summary>
            /// The second Gigglers group fills 216 to 220: RunAway, the three ThrowFood outcomes,
            /// and then ObserveSuccess.
            /// </summary>
            public static clLogText GigglersRunAway { get { { return GameData.LogTexts[216]; } } set { GameData.LogTexts[216] = value; } }
            public static clLogText GigglersThrowFoodSuccess { get { { return GameData.LogTexts[217]; } } set { GameData.LogTexts[217] = value; } }
            public static clLogText GigglersThrowFoodPartialSuccess { get { { return GameData.LogTexts[218]; } } set { GameData.LogTexts[218] = value; } }
            public static clLogText GigglersThrowFoodFail { get { { return GameData.LogTexts[219]; } } set { GameData.LogTexts[219] = value; } }
            public static clLogText GigglersObserveSuccess { get { { return GameData.LogTexts[220]; } } set { GameData.LogTexts[220] = value; } }
            /// <summary>
            /// The six Idol properties occupy 221 to 226, the highest slot this class reads or
            /// writes. If GameData.LogTexts is a zero-based array or list, it needs at least 227
            /// elements for every property here to reach its entry.
            /// </summary>
            public static clLogText IdolTakeGiftsFail { get { { return GameData.LogTexts[221]; } } set { GameData.LogTexts[221] = value; } }
            public static clLogText IdolObserveNegotiateSuccess { get { { return GameData.LogTexts[222]; } } set { GameData.LogTexts[222] = value; } }
            public static clLogText IdolObserveFail { get { { return GameData.LogTexts[223]; } } set { GameData.LogTexts[223] = value; } }
            public static clLogText IdolBringGiftsSuccess { get { { return GameData.LogTexts[224]; } } set { GameData.LogTexts[224] = value; } }
            public static clLogText IdolBringGiftsPartialSuccess { get { { return GameData.LogTexts[225]; } } set { GameData.LogTexts[225] = value; } }
            /// <summary>
            /// IdolBringGiftsPartialFail at 226 closes the run of consecutive slots that began at
            /// 37.
            /// </summary>
            public static clLogText IdolBringGiftsPartialFail { get { { return GameData.LogTexts[226]; } } set { GameData.LogTexts[226] = value; } }
        }
    }
}
