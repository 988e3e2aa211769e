/*
 * Gives named, typed access to fixed slots in the shared GameData collections, so callers can
 * write GameData.Conditions_Obj.Hungry instead of GameData.Conditions[22]. Each nested static
 * class wraps one collection. Each property is a plain alias whose getter reads one hard-coded
 * index and whose setter writes that same index; the property keeps no state of its own. Writing
 * through a property therefore has the same effect as writing through the raw index, and every
 * later reader of either sees the new value. Every index named here must already hold an element
 * before its property is used, and the indexes must match the order in which each collection is
 * filled.
 */
namespace LogicEngine {
    public static partial class GameData {
        public static partial class Origins_Obj {
            /// <summary>
            /// The Origins_Obj properties in this declaration cover Origins slots 218 through 276
            /// in one unbroken run, one property per index, each one higher than the last. If an
            /// entry is inserted into or removed from GameData.Origins at or before slot 218, every
            /// property here returns the wrong object until all the indexes are renumbered
            /// together.
            /// </summary>
            public static LogicEngine.clOrigin AlchemyInterestAdult { get { return GameData.Origins[218]; } set { GameData.Origins[218] = value; } }

            /// <summary>
            /// The setter replaces the object stored at GameData.Origins[219] rather than changing
            /// that object. Any code that saved the earlier object from this getter still holds the
            /// old instance after the assignment.
            /// </summary>
            public static LogicEngine.clOrigin StoreOwnerBrokeAdult { get { return GameData.Origins[219]; } set { GameData.Origins[219] = value; } }

            public static LogicEngine.clOrigin LordPersonalTroopsAdult { get { return GameData.Origins[220]; } set { GameData.Origins[220] = value; } }

            public static LogicEngine.clOrigin EducationPayoffAdult { get { return GameData.Origins[221]; } set { GameData.Origins[221] = value; } }

            public static LogicEngine.clOrigin GigoloAdult { get { return GameData.Origins[222]; } set { GameData.Origins[222] = value; } }

            public static LogicEngine.clOrigin DebtorAdult { get { return GameData.Origins[223]; } set { GameData.Origins[223] = value; } }

            public static LogicEngine.clOrigin FistFighterAdult { get { return GameData.Origins[224]; } set { GameData.Origins[224] = value; } }

            public static LogicEngine.clOrigin JewelerAdult { get { return GameData.Origins[225]; } set { GameData.Origins[225] = value; } }

            public static LogicEngine.clOrigin ClerkAdult { get { return GameData.Origins[226]; } set { GameData.Origins[226] = value; } }

            public static LogicEngine.clOrigin RichFriendsAdult { get { return GameData.Origins[227]; } set { GameData.Origins[227] = value; } }

            public static LogicEngine.clOrigin RuinedHealthAdult { get { return GameData.Origins[228]; } set { GameData.Origins[228] = value; } }

            public static LogicEngine.clOrigin GuideAdult { get { return GameData.Origins[229]; } set { GameData.Origins[229] = value; } }

            public static LogicEngine.clOrigin NonhumanHunterAdult { get { return GameData.Origins[230]; } set { GameData.Origins[230] = value; } }

            public static LogicEngine.clOrigin CheatedAdult { get { return GameData.Origins[231]; } set { GameData.Origins[231] = value; } }

            public static LogicEngine.clOrigin BlacksmithAdult { get { return GameData.Origins[232]; } set { GameData.Origins[232] = value; } }

            public static LogicEngine.clOrigin SharperAdult { get { return GameData.Origins[233]; } set { GameData.Origins[233] = value; } }

            public static LogicEngine.clOrigin InheritanceAdult { get { return GameData.Origins[234]; } set { GameData.Origins[234] = value; } }

            public static LogicEngine.clOrigin BouncerAdult { get { return GameData.Origins[235]; } set { GameData.Origins[235] = value; } }

            public static LogicEngine.clOrigin MenestrelAdult { get { return GameData.Origins[236]; } set { GameData.Origins[236] = value; } }

            /// <summary>
            /// DangerousLife lacks the Adult suffix of its neighbours but sits in the same run at
            /// slot 237. The accessor uses only the index, so the name has no effect on which
            /// object is returned.
            /// </summary>
            public static LogicEngine.clOrigin DangerousLife { get { return GameData.Origins[237]; } set { GameData.Origins[237] = value; } }

            /// <summary>
            /// MovedToTown, MovedToVillage and MovedToCastle take three consecutive slots, 238, 239
            /// and 240, in that order.
            /// </summary>
            public static LogicEngine.clOrigin MovedToTown { get { return GameData.Origins[238]; } set { GameData.Origins[238] = value; } }

            public static LogicEngine.clOrigin MovedToVillage { get { return GameData.Origins[239]; } set { GameData.Origins[239] = value; } }

            public static LogicEngine.clOrigin MovedToCastle { get { return GameData.Origins[240]; } set { GameData.Origins[240] = value; } }

            public static LogicEngine.clOrigin LumberjackAdult { get { return GameData.Origins[241]; } set { GameData.Origins[241] = value; } }

            /// <summary>
            /// Slots 242 through 252 hold mostly entries named with Reveal or Revealed, but
            /// RandomCheckAdult at 250 and ImmediatelyNoticedAdult at 252 fall inside the same
            /// range. The index alone decides what each property returns, so grouping by name is
            /// not a reliable guide to the layout.
            /// </summary>
            public static LogicEngine.clOrigin AdultPrisonerReveal { get { return GameData.Origins[242]; } set { GameData.Origins[242] = value; } }

            public static LogicEngine.clOrigin DestroyedBuildingAdultRevealed { get { return GameData.Origins[243]; } set { GameData.Origins[243] = value; } }

            public static LogicEngine.clOrigin PredatorRevealedAdult { get { return GameData.Origins[244]; } set { GameData.Origins[244] = value; } }

            public static LogicEngine.clOrigin DeathAvoidanceRevealedAdult { get { return GameData.Origins[245]; } set { GameData.Origins[245] = value; } }

            public static LogicEngine.clOrigin KillerRevealedAdult { get { return GameData.Origins[246]; } set { GameData.Origins[246] = value; } }

            public static LogicEngine.clOrigin SuddenSpellRevealedAdult { get { return GameData.Origins[247]; } set { GameData.Origins[247] = value; } }

            public static LogicEngine.clOrigin SelftaughtRevealedAdult { get { return GameData.Origins[248]; } set { GameData.Origins[248] = value; } }

            public static LogicEngine.clOrigin DelatedRevealedAdult { get { return GameData.Origins[249]; } set { GameData.Origins[249] = value; } }

            public static LogicEngine.clOrigin RandomCheckAdult { get { return GameData.Origins[250]; } set { GameData.Origins[250] = value; } }

            public static LogicEngine.clOrigin VolunteerRevealedAdult { get { return GameData.Origins[251]; } set { GameData.Origins[251] = value; } }

            public static LogicEngine.clOrigin ImmediatelyNoticedAdult { get { return GameData.Origins[252]; } set { GameData.Origins[252] = value; } }

            /// <summary>
            /// Slots 253 through 260 are the mage-named entries, from MageAdult at 253 to
            /// GoodMageAdult at 260.
            /// </summary>
            public static LogicEngine.clOrigin MageAdult { get { return GameData.Origins[253]; } set { GameData.Origins[253] = value; } }

            public static LogicEngine.clOrigin AcceptanceMageAdult { get { return GameData.Origins[254]; } set { GameData.Origins[254] = value; } }

            public static LogicEngine.clOrigin OldTimesDreamerAdult { get { return GameData.Origins[255]; } set { GameData.Origins[255] = value; } }

            public static LogicEngine.clOrigin SimpleMagicAdult { get { return GameData.Origins[256]; } set { GameData.Origins[256] = value; } }

            public static LogicEngine.clOrigin TeacherMageAdult { get { return GameData.Origins[257]; } set { GameData.Origins[257] = value; } }

            public static LogicEngine.clOrigin SlowMageAdult { get { return GameData.Origins[258]; } set { GameData.Origins[258] = value; } }

            public static LogicEngine.clOrigin ForbiddenMagicAdult { get { return GameData.Origins[259]; } set { GameData.Origins[259] = value; } }

            public static LogicEngine.clOrigin GoodMageAdult { get { return GameData.Origins[260]; } set { GameData.Origins[260] = value; } }

            /// <summary>
            /// Slots 261 through 274 hold the Call-named entries. ChaosRunAwayCallMage at 268 and
            /// RiskyGameMageCall at 270 sit among them despite the extra Mage in their names.
            /// </summary>
            public static LogicEngine.clOrigin ExplorerCall { get { return GameData.Origins[261]; } set { GameData.Origins[261] = value; } }

            public static LogicEngine.clOrigin TrueSelfCall { get { return GameData.Origins[262]; } set { GameData.Origins[262] = value; } }

            public static LogicEngine.clOrigin BrokenCall { get { return GameData.Origins[263]; } set { GameData.Origins[263] = value; } }

            public static LogicEngine.clOrigin AimlessCall { get { return GameData.Origins[264]; } set { GameData.Origins[264] = value; } }

            public static LogicEngine.clOrigin SafePlaceCall { get { return GameData.Origins[265]; } set { GameData.Origins[265] = value; } }

            public static LogicEngine.clOrigin NeedOfChangesCall { get { return GameData.Origins[266]; } set { GameData.Origins[266] = value; } }

            public static LogicEngine.clOrigin SpecialFateCall { get { return GameData.Origins[267]; } set { GameData.Origins[267] = value; } }

            public static LogicEngine.clOrigin ChaosRunAwayCallMage { get { return GameData.Origins[268]; } set { GameData.Origins[268] = value; } }

            public static LogicEngine.clOrigin FriendsHelpCall { get { return GameData.Origins[269]; } set { GameData.Origins[269] = value; } }

            public static LogicEngine.clOrigin RiskyGameMageCall { get { return GameData.Origins[270]; } set { GameData.Origins[270] = value; } }

            public static LogicEngine.clOrigin LongPreparationsCall { get { return GameData.Origins[271]; } set { GameData.Origins[271] = value; } }

            public static LogicEngine.clOrigin FirstChanceCall { get { return GameData.Origins[272]; } set { GameData.Origins[272] = value; } }

            public static LogicEngine.clOrigin NeedOfFreedomCall { get { return GameData.Origins[273]; } set { GameData.Origins[273] = value; } }

            public static LogicEngine.clOrigin UnbearableSufferingCall { get { return GameData.Origins[274]; } set { GameData.Origins[274] = value; } }

            /// <summary>
            /// RunawayWithMentor at 275 and TheMage at 276 close the run. Because 276 is the
            /// highest index used here, GameData.Origins must hold at least 277 elements for every
            /// property in this declaration to resolve.
            /// </summary>
            public static LogicEngine.clOrigin RunawayWithMentor { get { return GameData.Origins[275]; } set { GameData.Origins[275] = value; } }

            public static LogicEngine.clOrigin TheMage { get { return GameData.Origins[276]; } set { GameData.Origins[276] = value; } }
        }

        /// <summary>
        /// Maps eight craft types to Crafts slots 0 through 7. This class is not declared partial,
        /// so all of its members appear in this declaration, and GameData.Crafts needs at least
        /// eight elements for all of them to resolve.
        /// </summary>
        public static class Crafts_Obj {
            /// <summary>
            /// For example, assigning x to Crafts_Obj.Cooking stores x in GameData.Crafts[0]. After
            /// that, both GameData.Crafts[0] and Crafts_Obj.Cooking return x.
            /// </summary>
            public static LogicEngine.clCraftType Cooking { get { return GameData.Crafts[0]; } set { GameData.Crafts[0] = value; } }

            public static LogicEngine.clCraftType Teaching { get { return GameData.Crafts[1]; } set { GameData.Crafts[1] = value; } }

            public static LogicEngine.clCraftType Gathering { get { return GameData.Crafts[2]; } set { GameData.Crafts[2] = value; } }

            public static LogicEngine.clCraftType Hunt { get { return GameData.Crafts[3]; } set { GameData.Crafts[3] = value; } }

            public static LogicEngine.clCraftType Smithing { get { return GameData.Crafts[4]; } set { GameData.Crafts[4] = value; } }

            public static LogicEngine.clCraftType Tailoring { get { return GameData.Crafts[5]; } set { GameData.Crafts[5] = value; } }

            public static LogicEngine.clCraftType Mining { get { return GameData.Crafts[6]; } set { GameData.Crafts[6] = value; } }

            public static LogicEngine.clCraftType Pharmacy { get { return GameData.Crafts[7]; } set { GameData.Crafts[7] = value; } }
        }

        /// <summary>
        /// Covers ConditionGroups slots 0 through 13, typed clConditionGroup. These group objects
        /// live in a different collection from the condition types in Conditions_Obj.
        /// ConditionGroups_Obj.Rest at slot 4 and Conditions_Obj.Rest at slot 41 share a name but
        /// refer to different objects of different types.
        /// </summary>
        public static class ConditionGroups_Obj {
            public static LogicEngine.clConditionGroup CurrentMood { get { return GameData.ConditionGroups[0]; } set { GameData.ConditionGroups[0] = value; } }

            public static LogicEngine.clConditionGroup Food { get { return GameData.ConditionGroups[1]; } set { GameData.ConditionGroups[1] = value; } }

            public static LogicEngine.clConditionGroup Symptom { get { return GameData.ConditionGroups[2]; } set { GameData.ConditionGroups[2] = value; } }

            public static LogicEngine.clConditionGroup Disease { get { return GameData.ConditionGroups[3]; } set { GameData.ConditionGroups[3] = value; } }

            public static LogicEngine.clConditionGroup Rest { get { return GameData.ConditionGroups[4]; } set { GameData.ConditionGroups[4] = value; } }

            public static LogicEngine.clConditionGroup Enchantment { get { return GameData.ConditionGroups[5]; } set { GameData.ConditionGroups[5] = value; } }

            public static LogicEngine.clConditionGroup PotionEffect { get { return GameData.ConditionGroups[6]; } set { GameData.ConditionGroups[6] = value; } }

            public static LogicEngine.clConditionGroup Addiction { get { return GameData.ConditionGroups[7]; } set { GameData.ConditionGroups[7] = value; } }

            public static LogicEngine.clConditionGroup Poison { get { return GameData.ConditionGroups[8]; } set { GameData.ConditionGroups[8] = value; } }

            public static LogicEngine.clConditionGroup Wound { get { return GameData.ConditionGroups[9]; } set { GameData.ConditionGroups[9] = value; } }

            /// <summary>
            /// HealthState at slot 10 and Sleep at 11 sit between Wound at 9 and UnknownSymptom at
            /// 13. The slots are not sorted by name.
            /// </summary>
            public static LogicEngine.clConditionGroup HealthState { get { return GameData.ConditionGroups[10]; } set { GameData.ConditionGroups[10] = value; } }

            public static LogicEngine.clConditionGroup Sleep { get { return GameData.ConditionGroups[11]; } set { GameData.ConditionGroups[11] = value; } }

            public static LogicEngine.clConditionGroup Emotion { get { return GameData.ConditionGroups[12]; } set { GameData.ConditionGroups[12] = value; } }

            /// <summary>
            /// UnknownSymptom at slot 13 is the last group, so GameData.ConditionGroups must hold
            /// at least 14 elements.
            /// </summary>
            public static LogicEngine.clConditionGroup UnknownSymptom { get { return GameData.ConditionGroups[13]; } set { GameData.ConditionGroups[13] = value; } }
        }

        /// <summary>
        /// Covers GameData.Conditions slots 0 through 67 with no gaps, sixty-eight properties in
        /// all, so the collection must hold at least 68 elements. Several runs of related names
        /// occupy consecutive slots, and the comments below give their bounds.
        /// </summary>
        public static class Conditions_Obj {
            /// <summary>
            /// Slots 0 through 11 form a grid of three severities (Light, plain, Serious), each
            /// listing arm, leg, torso and head in that order. A slot therefore equals 4 × severity
            /// + body part: SeriousInjuryTorso is 4 × 2 + 2 = 10, and InjuryLeg is 4 × 1 + 1 = 5.
            /// The grid holds only as long as this exact order is kept.
            /// </summary>
            public static LogicEngine.clConditionType LightInjuryArm { get { return GameData.Conditions[0]; } set { GameData.Conditions[0] = value; } }

            public static LogicEngine.clConditionType LightInjuryLeg { get { return GameData.Conditions[1]; } set { GameData.Conditions[1] = value; } }

            public static LogicEngine.clConditionType LightInjuryTorso { get { return GameData.Conditions[2]; } set { GameData.Conditions[2] = value; } }

            public static LogicEngine.clConditionType LightInjuryHead { get { return GameData.Conditions[3]; } set { GameData.Conditions[3] = value; } }

            public static LogicEngine.clConditionType InjuryArm { get { return GameData.Conditions[4]; } set { GameData.Conditions[4] = value; } }

            public static LogicEngine.clConditionType InjuryLeg { get { return GameData.Conditions[5]; } set { GameData.Conditions[5] = value; } }

            public static LogicEngine.clConditionType InjuryTorso { get { return GameData.Conditions[6]; } set { GameData.Conditions[6] = value; } }

            public static LogicEngine.clConditionType InjuryHead { get { return GameData.Conditions[7]; } set { GameData.Conditions[7] = value; } }

            public static LogicEngine.clConditionType SeriousInjuryArm { get { return GameData.Conditions[8]; } set { GameData.Conditions[8] = value; } }

            public static LogicEngine.clConditionType SeriousInjuryLeg { get { return GameData.Conditions[9]; } set { GameData.Conditions[9] = value; } }

            public static LogicEngine.clConditionType SeriousInjuryTorso { get { return GameData.Conditions[10]; } set { GameData.Conditions[10] = value; } }

            public static LogicEngine.clConditionType SeriousInjuryHead { get { return GameData.Conditions[11]; } set { GameData.Conditions[11] = value; } }

            /// <summary>
            /// Slots 12 through 19 run from SwampFever to WhispersOfFallen, one condition type per
            /// slot, and are unrelated to the injury grid before them.
            /// </summary>
            public static LogicEngine.clConditionType SwampFever { get { return GameData.Conditions[12]; } set { GameData.Conditions[12] = value; } }

            public static LogicEngine.clConditionType SorcerersMigraine { get { return GameData.Conditions[13]; } set { GameData.Conditions[13] = value; } }

            public static LogicEngine.clConditionType Scratches { get { return GameData.Conditions[14]; } set { GameData.Conditions[14] = value; } }

            public static LogicEngine.clConditionType Chills { get { return GameData.Conditions[15]; } set { GameData.Conditions[15] = value; } }

            public static LogicEngine.clConditionType Eyeater { get { return GameData.Conditions[16]; } set { GameData.Conditions[16] = value; } }

            public static LogicEngine.clConditionType OorlFrenzy { get { return GameData.Conditions[17]; } set { GameData.Conditions[17] = value; } }

            public static LogicEngine.clConditionType Grayflesh { get { return GameData.Conditions[18]; } set { GameData.Conditions[18] = value; } }

            public static LogicEngine.clConditionType WhispersOfFallen { get { return GameData.Conditions[19]; } set { GameData.Conditions[19] = value; } }

            /// <summary>
            /// The food-related names take slots 20, 21 and 22 in the order Overeat, Starving,
            /// Hungry. This order is not a graded scale, so the index gives no ranking among them.
            /// </summary>
            public static LogicEngine.clConditionType Overeat { get { return GameData.Conditions[20]; } set { GameData.Conditions[20] = value; } }

            public static LogicEngine.clConditionType Starving { get { return GameData.Conditions[21]; } set { GameData.Conditions[21] = value; } }

            public static LogicEngine.clConditionType Hungry { get { return GameData.Conditions[22]; } set { GameData.Conditions[22] = value; } }

            /// <summary>
            /// CreepingVenom, PaleTaint and MacabrePoison take slots 23, 24 and 25.
            /// </summary>
            public static LogicEngine.clConditionType CreepingVenom { get { return GameData.Conditions[23]; } set { GameData.Conditions[23] = value; } }

            public static LogicEngine.clConditionType PaleTaint { get { return GameData.Conditions[24]; } set { GameData.Conditions[24] = value; } }

            public static LogicEngine.clConditionType MacabrePoison { get { return GameData.Conditions[25]; } set { GameData.Conditions[25] = value; } }

            /// <summary>
            /// DullPain at 26, Pain at 27 and ExcruciatingPain at 28 are consecutive. Bleeding
            /// follows at 29, outside that run.
            /// </summary>
            public static LogicEngine.clConditionType DullPain { get { return GameData.Conditions[26]; } set { GameData.Conditions[26] = value; } }

            public static LogicEngine.clConditionType Pain { get { return GameData.Conditions[27]; } set { GameData.Conditions[27] = value; } }

            public static LogicEngine.clConditionType ExcruciatingPain { get { return GameData.Conditions[28]; } set { GameData.Conditions[28] = value; } }

            public static LogicEngine.clConditionType Bleeding { get { return GameData.Conditions[29]; } set { GameData.Conditions[29] = value; } }

            /// <summary>
            /// Slots 30 through 38 carry the same nine mood names, in the same order, as
            /// MoodConditions_Obj slots 0 through 8, offset by 30. For example,
            /// Conditions_Obj.Stress is Conditions[31] while MoodConditions_Obj.Stress is
            /// MoodConditions[1]. The two are separate collections with different element types, so
            /// assigning through one alias leaves the other unchanged.
            /// </summary>
            public static LogicEngine.clConditionType Depression { get { return GameData.Conditions[30]; } set { GameData.Conditions[30] = value; } }

            public static LogicEngine.clConditionType Stress { get { return GameData.Conditions[31]; } set { GameData.Conditions[31] = value; } }

            /// <summary>
            /// From TerribleMood at 32 up to Euphoria at 38, each slot holds the next name in the
            /// sequence Terrible, Bad, Normal, Good, Excellent, Happy, Euphoria.
            /// </summary>
            public static LogicEngine.clConditionType TerribleMood { get { return GameData.Conditions[32]; } set { GameData.Conditions[32] = value; } }

            public static LogicEngine.clConditionType BadMood { get { return GameData.Conditions[33]; } set { GameData.Conditions[33] = value; } }

            public static LogicEngine.clConditionType NormalMood { get { return GameData.Conditions[34]; } set { GameData.Conditions[34] = value; } }

            public static LogicEngine.clConditionType GoodMood { get { return GameData.Conditions[35]; } set { GameData.Conditions[35] = value; } }

            public static LogicEngine.clConditionType ExellentMood { get { return GameData.Conditions[36]; } set { GameData.Conditions[36] = value; } }

            public static LogicEngine.clConditionType Happy { get { return GameData.Conditions[37]; } set { GameData.Conditions[37] = value; } }

            public static LogicEngine.clConditionType Euphoria { get { return GameData.Conditions[38]; } set { GameData.Conditions[38] = value; } }

            /// <summary>
            /// The paired good and bad names (Talk, Book, Work, Lesson, Choice) do not share one
            /// pattern. GoodTalk at 39 comes before BadTalk at 40, while BadBook at 44 comes before
            /// GoodBook at 45. Look up each slot rather than assuming an order.
            /// </summary>
            public static LogicEngine.clConditionType GoodTalk { get { return GameData.Conditions[39]; } set { GameData.Conditions[39] = value; } }

            public static LogicEngine.clConditionType BadTalk { get { return GameData.Conditions[40]; } set { GameData.Conditions[40] = value; } }

            /// <summary>
            /// This Rest is the condition type at Conditions[41]. ConditionGroups_Obj.Rest is a
            /// different object.
            /// </summary>
            public static LogicEngine.clConditionType Rest { get { return GameData.Conditions[41]; } set { GameData.Conditions[41] = value; } }

            public static LogicEngine.clConditionType GoodFood { get { return GameData.Conditions[42]; } set { GameData.Conditions[42] = value; } }

            public static LogicEngine.clConditionType GreatFood { get { return GameData.Conditions[43]; } set { GameData.Conditions[43] = value; } }

            public static LogicEngine.clConditionType BadBook { get { return GameData.Conditions[44]; } set { GameData.Conditions[44] = value; } }

            public static LogicEngine.clConditionType GoodBook { get { return GameData.Conditions[45]; } set { GameData.Conditions[45] = value; } }

            public static LogicEngine.clConditionType BadWork { get { return GameData.Conditions[46]; } set { GameData.Conditions[46] = value; } }

            public static LogicEngine.clConditionType GoodWork { get { return GameData.Conditions[47]; } set { GameData.Conditions[47] = value; } }

            public static LogicEngine.clConditionType Lonely { get { return GameData.Conditions[48]; } set { GameData.Conditions[48] = value; } }

            public static LogicEngine.clConditionType NoRoom { get { return GameData.Conditions[49]; } set { GameData.Conditions[49] = value; } }

            public static LogicEngine.clConditionType BadSleep { get { return GameData.Conditions[50]; } set { GameData.Conditions[50] = value; } }

            public static LogicEngine.clConditionType SightOfDeath { get { return GameData.Conditions[51]; } set { GameData.Conditions[51] = value; } }

            /// <summary>
            /// WonBattle at 52 and LostBattle at 53 are adjacent, as are Disappointment at 59 and
            /// Satisfaction at 60.
            /// </summary>
            public static LogicEngine.clConditionType WonBattle { get { return GameData.Conditions[52]; } set { GameData.Conditions[52] = value; } }

            public static LogicEngine.clConditionType LostBattle { get { return GameData.Conditions[53]; } set { GameData.Conditions[53] = value; } }

            public static LogicEngine.clConditionType GoodLesson { get { return GameData.Conditions[54]; } set { GameData.Conditions[54] = value; } }

            public static LogicEngine.clConditionType BadLesson { get { return GameData.Conditions[55]; } set { GameData.Conditions[55] = value; } }

            public static LogicEngine.clConditionType Banished { get { return GameData.Conditions[56]; } set { GameData.Conditions[56] = value; } }

            public static LogicEngine.clConditionType GoodChoice { get { return GameData.Conditions[57]; } set { GameData.Conditions[57] = value; } }

            public static LogicEngine.clConditionType BadChoice { get { return GameData.Conditions[58]; } set { GameData.Conditions[58] = value; } }

            public static LogicEngine.clConditionType Disappointment { get { return GameData.Conditions[59]; } set { GameData.Conditions[59] = value; } }

            public static LogicEngine.clConditionType Satisfaction { get { return GameData.Conditions[60]; } set { GameData.Conditions[60] = value; } }

            public static LogicEngine.clConditionType HealthDamage { get { return GameData.Conditions[61]; } set { GameData.Conditions[61] = value; } }

            /// <summary>
            /// Sleepy at 62, Tired at 63 and Exhausted at 64 are consecutive.
            /// </summary>
            public static LogicEngine.clConditionType Sleepy { get { return GameData.Conditions[62]; } set { GameData.Conditions[62] = value; } }

            public static LogicEngine.clConditionType Tired { get { return GameData.Conditions[63]; } set { GameData.Conditions[63] = value; } }

            public static LogicEngine.clConditionType Exhausted { get { return GameData.Conditions[64]; } set { GameData.Conditions[64] = value; } }

            public static LogicEngine.clConditionType Drunk { get { return GameData.Conditions[65]; } set { GameData.Conditions[65] = value; } }

            public static LogicEngine.clConditionType SpireCurse { get { return GameData.Conditions[66]; } set { GameData.Conditions[66] = value; } }

            /// <summary>
            /// HealthLack at 67 is the highest slot referenced in Conditions_Obj.
            /// </summary>
            public static LogicEngine.clConditionType HealthLack { get { return GameData.Conditions[67]; } set { GameData.Conditions[67] = value; } }
        }

        /// <summary>
        /// Names the first three slots of GameData.CharacterEvents, 0 through 2, so that collection
        /// needs at least three elements.
        /// </summary>
        public static class CharacterEvents_Obj {
            public static LogicEngine.clCharacterEventType Arrived { get { return GameData.CharacterEvents[0]; } set { GameData.CharacterEvents[0] = value; } }

            public static LogicEngine.clCharacterEventType GotQuest { get { return GameData.CharacterEvents[1]; } set { GameData.CharacterEvents[1] = value; } }

            public static LogicEngine.clCharacterEventType CompletedQuest { get { return GameData.CharacterEvents[2]; } set { GameData.CharacterEvents[2] = value; } }
        }

        /// <summary>
        /// Covers MoodConditions slots 0 through 8. These entries are clMoodCondition objects, kept
        /// apart from the clConditionType entries at Conditions slots 30 through 38 that carry the
        /// same names.
        /// </summary>
        public static class MoodConditions_Obj {
            /// <summary>
            /// Worked offset: Depresion here is slot 0, which lines up with
            /// Conditions_Obj.Depression at slot 30. Euphoria is slot 8 here and slot 38 there.
            /// </summary>
            public static LogicEngine.clMoodCondition Depresion { get { return GameData.MoodConditions[0]; } set { GameData.MoodConditions[0] = value; } }

            public static LogicEngine.clMoodCondition Stress { get { return GameData.MoodConditions[1]; } set { GameData.MoodConditions[1] = value; } }

            public static LogicEngine.clMoodCondition TerribleMood { get { return GameData.MoodConditions[2]; } set { GameData.MoodConditions[2] = value; } }

            public static LogicEngine.clMoodCondition BadMood { get { return GameData.MoodConditions[3]; } set { GameData.MoodConditions[3] = value; } }

            public static LogicEngine.clMoodCondition NormalMood { get { return GameData.MoodConditions[4]; } set { GameData.MoodConditions[4] = value; } }

            public static LogicEngine.clMoodCondition GoodMood { get { return GameData.MoodConditions[5]; } set { GameData.MoodConditions[5] = value; } }

            public static LogicEngine.clMoodCondition ExellentMood { get { return GameData.MoodConditions[6]; } set { GameData.MoodConditions[6] = value; } }

            public static LogicEngine.clMoodCondition Happy { get { return GameData.MoodConditions[7]; } set { GameData.MoodConditions[7] = value; } }

            /// <summary>
            /// Euphoria at slot 8 is the last entry, so GameData.MoodConditions must hold at least
            /// nine elements.
            /// </summary>
            public static LogicEngine.clMoodCondition Euphoria { get { return GameData.MoodConditions[8]; } set { GameData.MoodConditions[8] = value; } }
        }

        /// <summary>
        /// Covers FaceGroups slots 0 through 12, thirteen groups, so that collection needs at least
        /// 13 elements. These are groups, not the individual parts listed in FaceParts_Obj.
        /// </summary>
        public static class FaceGroups_Obj {
            public static LogicEngine.clFaceGroup FaceShape { get { return GameData.FaceGroups[0]; } set { GameData.FaceGroups[0] = value; } }

            public static LogicEngine.clFaceGroup Eyes { get { return GameData.FaceGroups[1]; } set { GameData.FaceGroups[1] = value; } }

            public static LogicEngine.clFaceGroup Nose { get { return GameData.FaceGroups[2]; } set { GameData.FaceGroups[2] = value; } }

            public static LogicEngine.clFaceGroup Mouth { get { return GameData.FaceGroups[3]; } set { GameData.FaceGroups[3] = value; } }

            public static LogicEngine.clFaceGroup Ears { get { return GameData.FaceGroups[4]; } set { GameData.FaceGroups[4] = value; } }

            public static LogicEngine.clFaceGroup Hair { get { return GameData.FaceGroups[5]; } set { GameData.FaceGroups[5] = value; } }

            public static LogicEngine.clFaceGroup FacialHair { get { return GameData.FaceGroups[6]; } set { GameData.FaceGroups[6] = value; } }

            public static LogicEngine.clFaceGroup FacialDetails { get { return GameData.FaceGroups[7]; } set { GameData.FaceGroups[7] = value; } }

            public static LogicEngine.clFaceGroup FaceAccessories { get { return GameData.FaceGroups[8]; } set { GameData.FaceGroups[8] = value; } }

            /// <summary>
            /// Clothing at 9, Background at 10, Neck at 11 and Hats at 12 finish the list.
            /// FaceGroups_Obj.Neck is a group object, separate from the Neck_ entries in
            /// FaceParts_Obj.
            /// </summary>
            public static LogicEngine.clFaceGroup Clothing { get { return GameData.FaceGroups[9]; } set { GameData.FaceGroups[9] = value; } }

            public static LogicEngine.clFaceGroup Background { get { return GameData.FaceGroups[10]; } set { GameData.FaceGroups[10] = value; } }

            public static LogicEngine.clFaceGroup Neck { get { return GameData.FaceGroups[11]; } set { GameData.FaceGroups[11] = value; } }

            public static LogicEngine.clFaceGroup Hats { get { return GameData.FaceGroups[12]; } set { GameData.FaceGroups[12] = value; } }
        }

        public static partial class FaceParts_Obj {
            /// <summary>
            /// The number in each face-part name does not equal its index. Nose_17 is FaceParts[0],
            /// Nose_01 is FaceParts[1], and Nose_36 is FaceParts[10]. Reach an entry through its
            /// property or its listed index, never by its suffix. Slots 0 through 16 hold the
            /// seventeen Nose entries.
            /// </summary>
            public static LogicEngine.clFacePart Nose_17 { get { return GameData.FaceParts[0]; } set { GameData.FaceParts[0] = value; } }

            public static LogicEngine.clFacePart Nose_01 { get { return GameData.FaceParts[1]; } set { GameData.FaceParts[1] = value; } }

            public static LogicEngine.clFacePart Nose_02 { get { return GameData.FaceParts[2]; } set { GameData.FaceParts[2] = value; } }

            public static LogicEngine.clFacePart Nose_07 { get { return GameData.FaceParts[3]; } set { GameData.FaceParts[3] = value; } }

            public static LogicEngine.clFacePart Nose_09 { get { return GameData.FaceParts[4]; } set { GameData.FaceParts[4] = value; } }

            public static LogicEngine.clFacePart Nose_11 { get { return GameData.FaceParts[5]; } set { GameData.FaceParts[5] = value; } }

            public static LogicEngine.clFacePart Nose_23 { get { return GameData.FaceParts[6]; } set { GameData.FaceParts[6] = value; } }

            public static LogicEngine.clFacePart Nose_04 { get { return GameData.FaceParts[7]; } set { GameData.FaceParts[7] = value; } }

            public static LogicEngine.clFacePart Nose_06 { get { return GameData.FaceParts[8]; } set { GameData.FaceParts[8] = value; } }

            public static LogicEngine.clFacePart Nose_16 { get { return GameData.FaceParts[9]; } set { GameData.FaceParts[9] = value; } }

            /// <summary>
            /// Nose_36 at slot 10 has the largest suffix, yet slots 11 through 16 follow with
            /// smaller suffixes (15, 13, 10, 08, 05, 03).
            /// </summary>
            public static LogicEngine.clFacePart Nose_36 { get { return GameData.FaceParts[10]; } set { GameData.FaceParts[10] = value; } }

            public static LogicEngine.clFacePart Nose_15 { get { return GameData.FaceParts[11]; } set { GameData.FaceParts[11] = value; } }

            public static LogicEngine.clFacePart Nose_13 { get { return GameData.FaceParts[12]; } set { GameData.FaceParts[12] = value; } }

            public static LogicEngine.clFacePart Nose_10 { get { return GameData.FaceParts[13]; } set { GameData.FaceParts[13] = value; } }

            public static LogicEngine.clFacePart Nose_08 { get { return GameData.FaceParts[14]; } set { GameData.FaceParts[14] = value; } }

            public static LogicEngine.clFacePart Nose_05 { get { return GameData.FaceParts[15]; } set { GameData.FaceParts[15] = value; } }

            public static LogicEngine.clFacePart Nose_03 { get { return GameData.FaceParts[16]; } set { GameData.FaceParts[16] = value; } }

            /// <summary>
            /// Background_01 takes slot 17, the only background part in this declaration, right
            /// after the last nose at 16.
            /// </summary>
            public static LogicEngine.clFacePart Background_01 { get { return GameData.FaceParts[17]; } set { GameData.FaceParts[17] = value; } }

            /// <summary>
            /// Slots 18 through 22 hold five neck parts whose suffixes (01, 04, 05, 06, 13) skip
            /// values, so they cannot be reached by adding a suffix to a base index.
            /// </summary>
            public static LogicEngine.clFacePart Neck_01 { get { return GameData.FaceParts[18]; } set { GameData.FaceParts[18] = value; } }

            public static LogicEngine.clFacePart Neck_04 { get { return GameData.FaceParts[19]; } set { GameData.FaceParts[19] = value; } }

            public static LogicEngine.clFacePart Neck_05 { get { return GameData.FaceParts[20]; } set { GameData.FaceParts[20] = value; } }

            public static LogicEngine.clFacePart Neck_06 { get { return GameData.FaceParts[21]; } set { GameData.FaceParts[21] = value; } }

            /// <summary>
            /// Neck_13 at slot 22 is the last index used in this declaration, so GameData.FaceParts
            /// needs at least 23 elements for every property here to resolve.
            /// </summary>
            public static LogicEngine.clFacePart Neck_13 { get { return GameData.FaceParts[22]; } set { GameData.FaceParts[22] = value; } }
        }
    }
}
