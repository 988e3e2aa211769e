/*
 * Assigns fixed name strings to the EditorObjectName property of entries in many static GameData
 * collections, one index at a time. The collections cover log texts, block types, actions and
 * icons, character skills and stats, checks, perks, origins, crafts, conditions, face groups and
 * parts, relations, reactions, body parts, item groups and items. InitValues1 runs every
 * assignment in source order inside one try block, so each collection and each indexed entry must
 * already exist before it is called. The index written in each line is the only link between a
 * name and its entry; nothing here looks an entry up by name. Any exception ends the run at the
 * failing line, keeps the names already written and passes the message and stack trace to
 * Error.AddError.
 */
using System;

namespace LogicEngine
{
    public static partial class GameData
    {

        /// <summary>
        /// Takes no input and returns nothing; its whole effect is writing EditorObjectName on
        /// entries that already exist. It creates no entries, so a collection that is null, shorter
        /// than the highest index used for it, or holding null at one of those indexes throws at
        /// the first such line. Calling it again writes the same strings to the same slots, so a
        /// second run changes nothing the first run set.
        /// </summary>
        public static void InitValues1()
        {
            // All the assignments share this one try, so they are not independent. For example, if
            // FaceParts held only 200 entries, the write to FaceParts[200] would throw. FaceParts
            // 0 to 199 and every collection before it would keep their new names, and
            // FaceSubgroups, RelationConditions, Reactions, StatChecks, BodyParts,
            // ConditionEvolve, BodyDamage, SkillGroups, ItemGroups and Items would get none.
            // Moving a block earlier or later therefore changes which names survive a failure
            // elsewhere.
            try
            {
// LogTexts is named from index 128 through 266, 139 entries in all, so it must hold at least 267
// entries. Slots below 128 are not written by this method and keep whatever EditorObjectName they
// already had.
LogTexts[128].EditorObjectName = "Trade";
LogTexts[129].EditorObjectName = "Flee";
LogTexts[130].EditorObjectName = "KillVarmint";
LogTexts[131].EditorObjectName = "Destroy";
LogTexts[132].EditorObjectName = "Sneak";
LogTexts[133].EditorObjectName = "DisableGolem";
LogTexts[134].EditorObjectName = "Bury";
LogTexts[135].EditorObjectName = "RobGraves";
LogTexts[136].EditorObjectName = "CallForPeace";
LogTexts[137].EditorObjectName = "WaitAndLoot";
LogTexts[138].EditorObjectName = "AttackPanzerlings";
LogTexts[139].EditorObjectName = "WaitForClearing";
LogTexts[140].EditorObjectName = "FinishThem";
LogTexts[141].EditorObjectName = "ReturnOfferings";
LogTexts[142].EditorObjectName = "BringOfferings";
LogTexts[143].EditorObjectName = "DemandOfferings";
LogTexts[144].EditorObjectName = "TakeOfferings";
LogTexts[145].EditorObjectName = "PutHandInside";
LogTexts[146].EditorObjectName = "ThrowFood";
LogTexts[147].EditorObjectName = "ActivateMechanism";
LogTexts[148].EditorObjectName = "SpecialistChoice";
LogTexts[149].EditorObjectName = "LeaderSpecialist";
LogTexts[150].EditorObjectName = "GratefulNonhumans";
LogTexts[151].EditorObjectName = "ShelterNotFound";
LogTexts[152].EditorObjectName = "RunAwayFromNonhumansSuccess";
LogTexts[153].EditorObjectName = "RunAwayFromNonhumansFail";
LogTexts[154].EditorObjectName = "AnimalsSuddenlyAttack";
LogTexts[155].EditorObjectName = "AnimalsAttack";
LogTexts[156].EditorObjectName = "FoundBooksAndScrolls";
LogTexts[157].EditorObjectName = "FoundCache";
LogTexts[158].EditorObjectName = "FoundItems";
LogTexts[159].EditorObjectName = "FoundHiddenItem";
LogTexts[160].EditorObjectName = "FoundTreasure";
LogTexts[161].EditorObjectName = "FoundTrophies";
LogTexts[162].EditorObjectName = "GroupNoticedAnimalsAttack";
LogTexts[163].EditorObjectName = "GroupNoticedAnimalsRunAway";
LogTexts[164].EditorObjectName = "GroupNoticedNonhumansAttack";
LogTexts[165].EditorObjectName = "GroupNoticedNonhumansRunAway";
LogTexts[166].EditorObjectName = "MagicEnergyRestored";
LogTexts[167].EditorObjectName = "DetectedTrap";
LogTexts[168].EditorObjectName = "DetectedMagicTrap";
LogTexts[169].EditorObjectName = "TriggeredTrap";
LogTexts[170].EditorObjectName = "RunFromPursuit";
LogTexts[171].EditorObjectName = "RunFromPursuitAndLost";
LogTexts[172].EditorObjectName = "LostSomeEquipment";
LogTexts[173].EditorObjectName = "NothingThere";
LogTexts[174].EditorObjectName = "TradeResults";
LogTexts[175].EditorObjectName = "AvoidedMagicTrap";
LogTexts[176].EditorObjectName = "OneTrapRemoved";
LogTexts[177].EditorObjectName = "AllTrapsRemoved";
LogTexts[178].EditorObjectName = "ActivatedTrap";
LogTexts[179].EditorObjectName = "ActivatedRepeatedlyTrap";
LogTexts[180].EditorObjectName = "UnknownNonhumansTalkExp";
LogTexts[181].EditorObjectName = "UnknownNonhumansTalkGifts";
LogTexts[182].EditorObjectName = "UnknownNonhumansTalkNoGifts";
LogTexts[183].EditorObjectName = "UnknownNonhumansTalkFail";
LogTexts[184].EditorObjectName = "UnknownNonhumansTalkAttack";
LogTexts[185].EditorObjectName = "UnknownNonhumansTalkNoAttack";
LogTexts[186].EditorObjectName = "UnknownNonhumansBeholdExp";
LogTexts[187].EditorObjectName = "ChestLockpickFail";
LogTexts[188].EditorObjectName = "ChestBreakSuccess";
LogTexts[189].EditorObjectName = "ChestBreakPartialFail";
LogTexts[190].EditorObjectName = "ChestBreakFail";
LogTexts[191].EditorObjectName = "NettleCutFail";
LogTexts[192].EditorObjectName = "StrangeChestDispel";
LogTexts[193].EditorObjectName = "StrangeChestOpen";
// From here on, many LogTexts names join an encounter word, an action and an outcome suffix such
// as Success, PartialSuccess, PartialFail or Fail. Not every run has all four suffixes, so an
// index cannot be worked out from the suffix alone.
LogTexts[194].EditorObjectName = "GhostlyFiguresTalkSuccess";
LogTexts[195].EditorObjectName = "GhostlyFiguresAttackSuccess";
LogTexts[196].EditorObjectName = "TendrilsOfDarknessSuccess";
LogTexts[197].EditorObjectName = "SickForestHelpSuccess";
LogTexts[198].EditorObjectName = "AncientBurialGroundsInvestigateFail";
LogTexts[199].EditorObjectName = "RecentBattleMarksPartialSuccess";
LogTexts[200].EditorObjectName = "RecentBattleMarksPartialFail";
LogTexts[201].EditorObjectName = "RecentBattleMarksFail";
LogTexts[202].EditorObjectName = "AncientGolemAttacks";
LogTexts[203].EditorObjectName = "SwampMonsterSuccess";
// PanzerlingsAttackEnd has three outcomes in a row: Success at 205, PartialFail at 206 and Fail at
// 207, with no PartialSuccess. The Peace run right after it has all four, from Success at 208 to
// Fail at 211. A fixed offset from a Success index gives different names in the two runs.
LogTexts[204].EditorObjectName = "PanzerlingsAttackObserve";
LogTexts[205].EditorObjectName = "PanzerlingsAttackEndSuccess";
LogTexts[206].EditorObjectName = "PanzerlingsAttackEndPartialFail";
LogTexts[207].EditorObjectName = "PanzerlingsAttackEndFail";
LogTexts[208].EditorObjectName = "PanzerlingsAttackPeaceSuccess";
LogTexts[209].EditorObjectName = "PanzerlingsAttackPeacePartialSuccess";
LogTexts[210].EditorObjectName = "PanzerlingsAttackPeacePartialFail";
LogTexts[211].EditorObjectName = "PanzerlingsAttackPeaceFail";
LogTexts[212].EditorObjectName = "GlowingShardTake";
LogTexts[213].EditorObjectName = "GlowingShardSuccess";
LogTexts[214].EditorObjectName = "MagicClotsObserve";
LogTexts[215].EditorObjectName = "MagicClotsFail";
LogTexts[216].EditorObjectName = "GigglersRunAway";
LogTexts[217].EditorObjectName = "GigglersThrowFoodSuccess";
LogTexts[218].EditorObjectName = "GigglersThrowFoodPartialSuccess";
LogTexts[219].EditorObjectName = "GigglersThrowFoodFail";
LogTexts[220].EditorObjectName = "GigglersObserveSuccess";
// Idol names fill 221 to 234. BringGifts at 224 to 227 and DemandGifts at 228 to 231 each have
// four outcomes, while Negotiate at 232 to 234 has Success, PartialSuccess and Fail with no
// PartialFail. TakeGifts has only Fail, at 221.
LogTexts[221].EditorObjectName = "IdolTakeGiftsFail";
LogTexts[222].EditorObjectName = "IdolObserveNegotiateSuccess";
LogTexts[223].EditorObjectName = "IdolObserveFail";
LogTexts[224].EditorObjectName = "IdolBringGiftsSuccess";
LogTexts[225].EditorObjectName = "IdolBringGiftsPartialSuccess";
LogTexts[226].EditorObjectName = "IdolBringGiftsPartialFail";
LogTexts[227].EditorObjectName = "IdolBringGiftsFail";
LogTexts[228].EditorObjectName = "IdolDemandGiftsSuccess";
LogTexts[229].EditorObjectName = "IdolDemandGiftsPartialSuccess";
LogTexts[230].EditorObjectName = "IdolDemandGiftsPartialFail";
LogTexts[231].EditorObjectName = "IdolDemandGiftsFail";
LogTexts[232].EditorObjectName = "IdolNegotiateSuccess";
LogTexts[233].EditorObjectName = "IdolNegotiatePartialSuccess";
LogTexts[234].EditorObjectName = "IdolNegotiateFail";
LogTexts[235].EditorObjectName = "AirReflectionsAttackFail";
LogTexts[236].EditorObjectName = "AirReflectionsAttackSuccess";
LogTexts[237].EditorObjectName = "AirReflectionsVisualImages";
LogTexts[238].EditorObjectName = "AirReflectionsTalkPartialFail";
LogTexts[239].EditorObjectName = "AirReflectionsTalkFail";
LogTexts[240].EditorObjectName = "WhisperLanguage";
LogTexts[241].EditorObjectName = "WhisperNothing";
LogTexts[242].EditorObjectName = "WhisperCurse";
LogTexts[243].EditorObjectName = "WoundedHealSuccess";
LogTexts[244].EditorObjectName = "WoundedHealFail";
LogTexts[245].EditorObjectName = "AmbushNotice";
LogTexts[246].EditorObjectName = "AmbushAttack";
LogTexts[247].EditorObjectName = "MistyImageGone";
LogTexts[248].EditorObjectName = "MistyImageSpell";
LogTexts[249].EditorObjectName = "MistyImageTalk";
LogTexts[250].EditorObjectName = "MistyImageAttack";
// FlyingEyeCatchSuccessA at 251 and FlyingEyeCatchSuccessB at 252 differ only by their last
// letter; they are two separate entries, not one name written twice.
LogTexts[251].EditorObjectName = "FlyingEyeCatchSuccessA";
LogTexts[252].EditorObjectName = "FlyingEyeCatchSuccessB";
LogTexts[253].EditorObjectName = "FlyingEyeCatchFail";
LogTexts[254].EditorObjectName = "FlyingEyeAttackFail";
LogTexts[255].EditorObjectName = "NoFood";
// CharTraitReveal at 258 is also the string given to LogBlockTypes[3] below, and Arrived at 264
// matches CharacterEvents[0]. Because the same text is used in more than one collection, a name
// string alone does not tell which collection an entry belongs to.
LogTexts[256].EditorObjectName = "CharSkillReveal";
LogTexts[257].EditorObjectName = "CharStatReveal";
LogTexts[258].EditorObjectName = "CharTraitReveal";
LogTexts[259].EditorObjectName = "CharSkillLike";
LogTexts[260].EditorObjectName = "CharSkillDislike";
LogTexts[261].EditorObjectName = "RitualBegins";
LogTexts[262].EditorObjectName = "RitualSuccess";
LogTexts[263].EditorObjectName = "RitualCanceled";
LogTexts[264].EditorObjectName = "Arrived";
LogTexts[265].EditorObjectName = "LackEnergy";
// FoundNothing at 266 is the last LogTexts write. It is a different string from NothingThere at
// 173, so both names exist side by side.
LogTexts[266].EditorObjectName = "FoundNothing";
// LogBlockTypes is named densely from 0 to 20, 21 entries, in no alphabetical or other sorted
// order. The index is simply the slot each block type already holds; for example, Default sits at
// 17, not at 0.
LogBlockTypes[0].EditorObjectName = "Knowledge";
LogBlockTypes[1].EditorObjectName = "Battle";
LogBlockTypes[2].EditorObjectName = "ItemSummary";
LogBlockTypes[3].EditorObjectName = "CharTraitReveal";
LogBlockTypes[4].EditorObjectName = "CharSkillProgress";
LogBlockTypes[5].EditorObjectName = "InventoryChange";
LogBlockTypes[6].EditorObjectName = "Discovered";
LogBlockTypes[7].EditorObjectName = "ConditionChange";
LogBlockTypes[8].EditorObjectName = "Condition";
LogBlockTypes[9].EditorObjectName = "ItemFound";
LogBlockTypes[10].EditorObjectName = "ItemDestroyed";
LogBlockTypes[11].EditorObjectName = "ItemUsed";
LogBlockTypes[12].EditorObjectName = "Eat";
LogBlockTypes[13].EditorObjectName = "Ritual";
LogBlockTypes[14].EditorObjectName = "BattleAction";
LogBlockTypes[15].EditorObjectName = "Death";
LogBlockTypes[16].EditorObjectName = "Decision";
LogBlockTypes[17].EditorObjectName = "Default";
LogBlockTypes[18].EditorObjectName = "ProficiencyGain";
LogBlockTypes[19].EditorObjectName = "Text";
LogBlockTypes[20].EditorObjectName = "LevelUp";
// LogActions takes just two names, Success at 0 and Fail at 1, so it needs at least two entries.
LogActions[0].EditorObjectName = "Success";
LogActions[1].EditorObjectName = "Fail";
// LogIcons covers 0 to 28, 29 names. Several reuse strings found in other collections: ItemUsed at
// 9 is also LogBlockTypes[11], Rest at 6 is also ConditionGroups[4] and Conditions[41], and Sleep
// at 7 is also ConditionGroups[11].
LogIcons[0].EditorObjectName = "TimeSpent";
LogIcons[1].EditorObjectName = "ItemDamaged";
LogIcons[2].EditorObjectName = "Dead";
LogIcons[3].EditorObjectName = "EnergyPoint";
LogIcons[4].EditorObjectName = "StaminaPoint";
LogIcons[5].EditorObjectName = "HealthPoint";
LogIcons[6].EditorObjectName = "Rest";
LogIcons[7].EditorObjectName = "Sleep";
LogIcons[8].EditorObjectName = "Idle";
LogIcons[9].EditorObjectName = "ItemUsed";
LogIcons[10].EditorObjectName = "Eaten";
LogIcons[11].EditorObjectName = "Exp";
LogIcons[12].EditorObjectName = "CastSpell";
LogIcons[13].EditorObjectName = "Regeneration";
LogIcons[14].EditorObjectName = "Defense";
LogIcons[15].EditorObjectName = "Teach";
LogIcons[16].EditorObjectName = "Study";
LogIcons[17].EditorObjectName = "Reading";
LogIcons[18].EditorObjectName = "Cook";
LogIcons[19].EditorObjectName = "Brew";
LogIcons[20].EditorObjectName = "Craft";
LogIcons[21].EditorObjectName = "Treatment";
LogIcons[22].EditorObjectName = "KnowledgeResearched";
LogIcons[23].EditorObjectName = "Experiment";
LogIcons[24].EditorObjectName = "ResearchProgress";
LogIcons[25].EditorObjectName = "KnowledgeDiscovered";
LogIcons[26].EditorObjectName = "ItemGained";
LogIcons[27].EditorObjectName = "ItemLost";
LogIcons[28].EditorObjectName = "Completed";
// CharacterPrototype.Skills gets 12 names at 0 to 11, while the Skills collection below gets only
// 8, in a different order. The same skill name sits at different indexes in the two; for example,
// Herbalism is 3 here and 0 in Skills. An index taken from one cannot be used in the other without
// matching by name.
CharacterPrototype.Skills[0].EditorObjectName = "Monstrology";
CharacterPrototype.Skills[1].EditorObjectName = "Alchemy";
CharacterPrototype.Skills[2].EditorObjectName = "Artificing";
CharacterPrototype.Skills[3].EditorObjectName = "Herbalism";
CharacterPrototype.Skills[4].EditorObjectName = "Healing";
CharacterPrototype.Skills[5].EditorObjectName = "SocialMagic";
CharacterPrototype.Skills[6].EditorObjectName = "BattleMagic";
CharacterPrototype.Skills[7].EditorObjectName = "TravelMagic";
CharacterPrototype.Skills[8].EditorObjectName = "DomesticMagic";
CharacterPrototype.Skills[9].EditorObjectName = "Literacy";
CharacterPrototype.Skills[10].EditorObjectName = "Geology";
CharacterPrototype.Skills[11].EditorObjectName = "Concentration";
// CharacterPrototype.Stats and the Stats collection below get the same six names in different
// orders. Health and Intellect are at 0 and 1 in both, but Memory is 4 here and 2 in Stats, and
// Intuition is 2 here and 5 there.
CharacterPrototype.Stats[0].EditorObjectName = "Health";
CharacterPrototype.Stats[1].EditorObjectName = "Intellect";
CharacterPrototype.Stats[2].EditorObjectName = "Intuition";
CharacterPrototype.Stats[3].EditorObjectName = "Willpower";
CharacterPrototype.Stats[4].EditorObjectName = "Memory";
CharacterPrototype.Stats[5].EditorObjectName = "Charisma";
// Stats is ordered Health, Intellect, Memory, Charisma, Willpower, Intuition at 0 to 5. Willpower
// moves from 3 in the prototype to 4 here, and Charisma from 5 to 3, so reordering either block
// would hand an entry a name meant for another slot.
Stats[0].EditorObjectName = "Health";
Stats[1].EditorObjectName = "Intellect";
Stats[2].EditorObjectName = "Memory";
Stats[3].EditorObjectName = "Charisma";
Stats[4].EditorObjectName = "Willpower";
Stats[5].EditorObjectName = "Intuition";
// Skills gets eight names, 0 to 7, and each also appears in CharacterPrototype.Skills. The magic
// names sit together at 4 to 7 here as DomesticMagic, TravelMagic, SocialMagic, BattleMagic. In
// the prototype they occupy 5 to 8 in the reverse order.
Skills[0].EditorObjectName = "Herbalism";
Skills[1].EditorObjectName = "Monstrology";
Skills[2].EditorObjectName = "Geology";
Skills[3].EditorObjectName = "Concentration";
Skills[4].EditorObjectName = "DomesticMagic";
Skills[5].EditorObjectName = "TravelMagic";
Skills[6].EditorObjectName = "SocialMagic";
Skills[7].EditorObjectName = "BattleMagic";
// SkillChecks runs from 0 to 25, 26 names. Gathering at 24 and Mining at 25 are the same strings
// as Crafts[2] and Crafts[6], and Treatment at 1 matches LogIcons[21].
SkillChecks[0].EditorObjectName = "Disinfection";
SkillChecks[1].EditorObjectName = "Treatment";
SkillChecks[2].EditorObjectName = "LanguagesKnowledge";
SkillChecks[3].EditorObjectName = "PlantsKnowledge";
SkillChecks[4].EditorObjectName = "ScareAnimals";
SkillChecks[5].EditorObjectName = "AnimalsKnowledge";
SkillChecks[6].EditorObjectName = "MonstersKnowledge";
SkillChecks[7].EditorObjectName = "InsectsProtection";
SkillChecks[8].EditorObjectName = "Hunting";
SkillChecks[9].EditorObjectName = "Geomorphology";
SkillChecks[10].EditorObjectName = "Tactics";
SkillChecks[11].EditorObjectName = "WeatherProtection";
SkillChecks[12].EditorObjectName = "Pathfinding";
SkillChecks[13].EditorObjectName = "ShelterSearch";
SkillChecks[14].EditorObjectName = "Stealth";
SkillChecks[15].EditorObjectName = "ReadingTracks";
SkillChecks[16].EditorObjectName = "UncoverOfHidden";
SkillChecks[17].EditorObjectName = "LockPickAndDisarm";
SkillChecks[18].EditorObjectName = "MechanismKnowledge";
SkillChecks[19].EditorObjectName = "Diplomacy";
SkillChecks[20].EditorObjectName = "DetectMagic";
SkillChecks[21].EditorObjectName = "EnergyControl";
SkillChecks[22].EditorObjectName = "DestroyBarrier";
SkillChecks[23].EditorObjectName = "ChaosProtection";
SkillChecks[24].EditorObjectName = "Gathering";
SkillChecks[25].EditorObjectName = "Mining";
// Perks has 28 names, 0 to 27. From 6 onward, most neighbouring names form contrasting pairs, but
// Sleepyhead at 14 and Glutton at 17 stand alone. Because of that, partners are not always at an
// even index followed by the next odd one: Enduring 6 goes with Weakling 7, yet Optimist 15 goes
// with Pessimist 16.
Perks[0].EditorObjectName = "Greedy";
Perks[1].EditorObjectName = "Curious";
Perks[2].EditorObjectName = "Coward";
Perks[3].EditorObjectName = "Kind";
Perks[4].EditorObjectName = "Bustler";
Perks[5].EditorObjectName = "Inspective";
Perks[6].EditorObjectName = "Enduring";
Perks[7].EditorObjectName = "Weakling";
Perks[8].EditorObjectName = "GoodEyes";
Perks[9].EditorObjectName = "WeakEyes";
Perks[10].EditorObjectName = "LowPainTreshold";
Perks[11].EditorObjectName = "HigtPainTreshold";
Perks[12].EditorObjectName = "DeepSleep";
Perks[13].EditorObjectName = "LightSleep";
Perks[14].EditorObjectName = "Sleepyhead";
Perks[15].EditorObjectName = "Optimist";
Perks[16].EditorObjectName = "Pessimist";
Perks[17].EditorObjectName = "Glutton";
Perks[18].EditorObjectName = "Orderly";
Perks[19].EditorObjectName = "Careless";
Perks[20].EditorObjectName = "StrongMagic";
Perks[21].EditorObjectName = "WeakMagic";
Perks[22].EditorObjectName = "Lazy";
Perks[23].EditorObjectName = "Diligent";
Perks[24].EditorObjectName = "Indifferent";
Perks[25].EditorObjectName = "Sensitive";
Perks[26].EditorObjectName = "Agile";
Perks[27].EditorObjectName = "Inept";
// Origins is the largest block, 277 names at 0 to 276, so the collection must hold at least 277
// entries. The first six, 0 to 5, are single names with no Female partner.
Origins[0].EditorObjectName = "Castle";
Origins[1].EditorObjectName = "Townsfolk";
Origins[2].EditorObjectName = "Villager";
Origins[3].EditorObjectName = "Unknown";
Origins[4].EditorObjectName = "NoFather";
Origins[5].EditorObjectName = "NoMother";
// From 6 to 51, each plain name sits at an even index with its Female variant right after it; for
// example, Merchant is 8 and MerchantFemale is 9.
Origins[6].EditorObjectName = "Landlord";
Origins[7].EditorObjectName = "LandlordFemale";
Origins[8].EditorObjectName = "Merchant";
Origins[9].EditorObjectName = "MerchantFemale";
Origins[10].EditorObjectName = "Jeweler";
Origins[11].EditorObjectName = "JewelerFemale";
Origins[12].EditorObjectName = "Lord";
Origins[13].EditorObjectName = "LordFemale";
Origins[14].EditorObjectName = "Scholar";
Origins[15].EditorObjectName = "ScholarFemale";
Origins[16].EditorObjectName = "CityCouncilMember";
Origins[17].EditorObjectName = "CityCouncilMemberFemale";
Origins[18].EditorObjectName = "Alchemist";
Origins[19].EditorObjectName = "AlchemistFemale";
Origins[20].EditorObjectName = "Cartographer";
Origins[21].EditorObjectName = "CartographerFemale";
Origins[22].EditorObjectName = "Seamstress";
Origins[23].EditorObjectName = "SeamstressFemale";
Origins[24].EditorObjectName = "LordAdvisor";
Origins[25].EditorObjectName = "LordAdvisorFemale";
Origins[26].EditorObjectName = "Teacher";
Origins[27].EditorObjectName = "TeacherFemale";
Origins[28].EditorObjectName = "BookSeller";
Origins[29].EditorObjectName = "BookSellerFemale";
Origins[30].EditorObjectName = "Healer";
Origins[31].EditorObjectName = "HealerFemale";
Origins[32].EditorObjectName = "VillageHead";
Origins[33].EditorObjectName = "VillageHeadFemale";
Origins[34].EditorObjectName = "TaxCollector";
Origins[35].EditorObjectName = "TaxCollectorFemale";
Origins[36].EditorObjectName = "Confectioner";
Origins[37].EditorObjectName = "ConfectionerFemale";
Origins[38].EditorObjectName = "Actor";
Origins[39].EditorObjectName = "ActorFemale";
Origins[40].EditorObjectName = "Cook";
Origins[41].EditorObjectName = "CookFemale";
Origins[42].EditorObjectName = "Mercenary";
Origins[43].EditorObjectName = "MercenaryFemale";
Origins[44].EditorObjectName = "Blacksmith";
Origins[45].EditorObjectName = "BlacksmithFemale";
Origins[46].EditorObjectName = "Craftsman";
Origins[47].EditorObjectName = "CraftswomanFemale";
Origins[48].EditorObjectName = "Fisherman";
Origins[49].EditorObjectName = "FisherwomanFemale";
Origins[50].EditorObjectName = "Innkeeper";
Origins[51].EditorObjectName = "InnkeeperFemale";
// MidwifeFemale at 52 has no plain partner, which shifts the pattern. From 53 to 58 the plain name
// sits at the odd index, as with Baker at 53 and BakerFemale at 54.
Origins[52].EditorObjectName = "MidwifeFemale";
Origins[53].EditorObjectName = "Baker";
Origins[54].EditorObjectName = "BakerFemale";
Origins[55].EditorObjectName = "Shoemaker";
Origins[56].EditorObjectName = "ShoemakerFemale";
Origins[57].EditorObjectName = "Weaver";
Origins[58].EditorObjectName = "WeaverFemale";
// LaundressFemale at 59 is another single that restores the even-plain layout. Servant 60 pairs
// with MaidFemale 61, and so on up to Shopkeeper 84 and ShopkeeperFemale 85. Some Female names
// differ from their partner by more than the suffix, such as Craftsman 46 and CraftswomanFemale
// 47, so a partner cannot be found by appending Female.
Origins[59].EditorObjectName = "LaundressFemale";
Origins[60].EditorObjectName = "Servant";
Origins[61].EditorObjectName = "MaidFemale";
Origins[62].EditorObjectName = "Soldier";
Origins[63].EditorObjectName = "SoldierFemale";
Origins[64].EditorObjectName = "Hunter";
Origins[65].EditorObjectName = "HuntressFemale";
Origins[66].EditorObjectName = "Miner";
Origins[67].EditorObjectName = "MinerFemale";
Origins[68].EditorObjectName = "Scribe";
Origins[69].EditorObjectName = "ScribeFemale";
Origins[70].EditorObjectName = "Butcher";
Origins[71].EditorObjectName = "ButcherFemale";
Origins[72].EditorObjectName = "Herdsman";
Origins[73].EditorObjectName = "HerdswomanFemale";
Origins[74].EditorObjectName = "Farmer";
Origins[75].EditorObjectName = "FarmerFemale";
Origins[76].EditorObjectName = "Lumberjack";
Origins[77].EditorObjectName = "LumberjackFemale";
Origins[78].EditorObjectName = "Laborer";
Origins[79].EditorObjectName = "LaborerFemale";
Origins[80].EditorObjectName = "Bouncer";
Origins[81].EditorObjectName = "BouncerFemale";
Origins[82].EditorObjectName = "RuinedTrader";
Origins[83].EditorObjectName = "RuinedTraderFemale";
Origins[84].EditorObjectName = "Shopkeeper";
Origins[85].EditorObjectName = "ShopkeeperFemale";
Origins[86].EditorObjectName = "HousewifeFemale";
// HousewifeFemale at 86 closes the gendered run with no partner. Names from 87 to 143 mostly end
// in Child, but StrictParents at 95 and CruelParents at 96 fall inside that run without the
// suffix.
Origins[87].EditorObjectName = "FarmChild";
Origins[88].EditorObjectName = "PlayChild";
Origins[89].EditorObjectName = "LoveChild";
Origins[90].EditorObjectName = "IllChild";
Origins[91].EditorObjectName = "BrotherChild";
Origins[92].EditorObjectName = "SisterChild";
Origins[93].EditorObjectName = "HoboChild";
Origins[94].EditorObjectName = "SmithChild";
Origins[95].EditorObjectName = "StrictParents";
Origins[96].EditorObjectName = "CruelParents";
Origins[97].EditorObjectName = "FosterFamilyChild";
Origins[98].EditorObjectName = "BigFamilyChild";
Origins[99].EditorObjectName = "ArtisticChild";
Origins[100].EditorObjectName = "AgileChild";
Origins[101].EditorObjectName = "DisobidientChild";
Origins[102].EditorObjectName = "ObidientChild";
Origins[103].EditorObjectName = "FatChild";
Origins[104].EditorObjectName = "RingleaderChild";
Origins[105].EditorObjectName = "BookwormChild";
Origins[106].EditorObjectName = "RoosterChild";
Origins[107].EditorObjectName = "BlabberChild";
Origins[108].EditorObjectName = "CowardChild";
Origins[109].EditorObjectName = "SelfSufficientChild";
Origins[110].EditorObjectName = "DreamerChild";
Origins[111].EditorObjectName = "GreatMageChild";
Origins[112].EditorObjectName = "TravelerChild";
Origins[113].EditorObjectName = "TrainedChild";
Origins[114].EditorObjectName = "DefenderChild";
Origins[115].EditorObjectName = "Defender2Child";
Origins[116].EditorObjectName = "HerbalistChild";
Origins[117].EditorObjectName = "WildLifeInterestChild";
Origins[118].EditorObjectName = "AstronomyChild";
Origins[119].EditorObjectName = "DaydreamerChild";
Origins[120].EditorObjectName = "CruelChild";
Origins[121].EditorObjectName = "PredictionChild";
Origins[122].EditorObjectName = "StonesCollectorChild";
Origins[123].EditorObjectName = "LimpChild";
// Defender2Child at 115 is its own entry next to DefenderChild at 114; the digit is part of the
// name string, not an index.
Origins[124].EditorObjectName = "NaiveChild";
Origins[125].EditorObjectName = "MotherCookChild";
Origins[126].EditorObjectName = "RiverFisherChild";
Origins[127].EditorObjectName = "LakeFisherChild";
Origins[128].EditorObjectName = "ForagerChampionChild";
Origins[129].EditorObjectName = "HungryChild";
Origins[130].EditorObjectName = "StaringChild";
Origins[131].EditorObjectName = "DamagingChild";
Origins[132].EditorObjectName = "BeggarsChild";
Origins[133].EditorObjectName = "MannerlyChild";
Origins[134].EditorObjectName = "SingleMotherChild";
Origins[135].EditorObjectName = "AbandonedChild";
Origins[136].EditorObjectName = "SpoiledChild";
Origins[137].EditorObjectName = "ForcedToHardWorkChild";
Origins[138].EditorObjectName = "CaringFatherChild";
Origins[139].EditorObjectName = "HunterFatherChild";
Origins[140].EditorObjectName = "SeamstressChild";
Origins[141].EditorObjectName = "GreedyCarefulChild";
Origins[142].EditorObjectName = "KindChild";
Origins[143].EditorObjectName = "NightmaresChild";
// From 144 to 204 the names mostly end in Boy. LaborGirl sits at 145 between ThiefBoy and
// LaborBoy, and TheftBoyRevealed at 185 has Boy in the middle of the name, so a test on the suffix
// Boy would miss both.
Origins[144].EditorObjectName = "ThiefBoy";
Origins[145].EditorObjectName = "LaborGirl";
Origins[146].EditorObjectName = "LaborBoy";
Origins[147].EditorObjectName = "FarmBoy";
Origins[148].EditorObjectName = "PlayBoy";
Origins[149].EditorObjectName = "SchoolBoyGood";
Origins[150].EditorObjectName = "SchoolBoyBad";
Origins[151].EditorObjectName = "ThornAppleBoy";
Origins[152].EditorObjectName = "SolitudeBoy";
Origins[153].EditorObjectName = "RunAwayBoy";
Origins[154].EditorObjectName = "SickMotherBoy";
Origins[155].EditorObjectName = "SelfSufficientBoy";
Origins[156].EditorObjectName = "ExplorerBoy";
Origins[157].EditorObjectName = "LonelyBoy";
Origins[158].EditorObjectName = "BooksBoy";
Origins[159].EditorObjectName = "PublicSpeakerBoy";
Origins[160].EditorObjectName = "InquisitorBoy";
Origins[161].EditorObjectName = "FighterBoy";
Origins[162].EditorObjectName = "TreasureHunterBoy";
Origins[163].EditorObjectName = "MinstrelBoy";
Origins[164].EditorObjectName = "AlchemyInterestBoy";
Origins[165].EditorObjectName = "BeatenUpBoy";
Origins[166].EditorObjectName = "FishTraderBoy";
Origins[167].EditorObjectName = "TutorBoy";
Origins[168].EditorObjectName = "WagerBoy";
Origins[169].EditorObjectName = "GemcutterPupilBoy";
Origins[170].EditorObjectName = "AlchemistPupilBoy";
Origins[171].EditorObjectName = "MinerBoy";
Origins[172].EditorObjectName = "GangLeaderBoy";
Origins[173].EditorObjectName = "BehindBarsBoy";
Origins[174].EditorObjectName = "BadMedicPupilBoy";
Origins[175].EditorObjectName = "TavernBoy";
Origins[176].EditorObjectName = "StableBoy";
Origins[177].EditorObjectName = "WoodcutterBoy";
Origins[178].EditorObjectName = "LoneBoy";
Origins[179].EditorObjectName = "RecruitBoy";
Origins[180].EditorObjectName = "ButcherBoy";
Origins[181].EditorObjectName = "HealerPupilBoy";
Origins[182].EditorObjectName = "UncertainBoy";
Origins[183].EditorObjectName = "SeamstressBoy";
Origins[184].EditorObjectName = "KillerBoy";
Origins[185].EditorObjectName = "TheftBoyRevealed";
Origins[186].EditorObjectName = "MagicFoodRevealedBoy";
Origins[187].EditorObjectName = "AccidentalKillRevealedBoy";
Origins[188].EditorObjectName = "EmptyMugRevealedBoy";
Origins[189].EditorObjectName = "DefenderRevealedBoy";
Origins[190].EditorObjectName = "DelatedRevealBoy";
Origins[191].EditorObjectName = "TreacherousParentsBoy";
Origins[192].EditorObjectName = "ImmediatelyNoticedBoy";
Origins[193].EditorObjectName = "VolunteerBoy";
Origins[194].EditorObjectName = "RandomCheckBoy";
// GuildObidienceBoy at 195 through GuildBattleMageBoy at 204 form a contiguous run of ten names
// that share the Guild prefix.
Origins[195].EditorObjectName = "GuildObidienceBoy";
Origins[196].EditorObjectName = "GuildHateBoy";
Origins[197].EditorObjectName = "GuildKnowledgeBoy";
Origins[198].EditorObjectName = "GuildWantedToRunAwayBoy";
Origins[199].EditorObjectName = "GuildToBeTheBestBoy";
Origins[200].EditorObjectName = "GuildNewHomeBoy";
Origins[201].EditorObjectName = "GuildEnvyBoy";
Origins[202].EditorObjectName = "GuildBoredBoy";
Origins[203].EditorObjectName = "GuildAbusedBoy";
Origins[204].EditorObjectName = "GuildBattleMageBoy";
// From 205 to 260 the names mostly carry Adult: at the start for 205 to 209 and at the end after
// that. AdultPrisonerReveal at 242 is a separate entry from AdultPrisoner at 208.
Origins[205].EditorObjectName = "AdultHobo";
Origins[206].EditorObjectName = "AdultFarmer";
Origins[207].EditorObjectName = "AdultThief";
Origins[208].EditorObjectName = "AdultPrisoner";
Origins[209].EditorObjectName = "AdultLaborer";
Origins[210].EditorObjectName = "BusinessOwnerAdult";
Origins[211].EditorObjectName = "RelicsSeekerAdult";
Origins[212].EditorObjectName = "BestHunterAdult";
Origins[213].EditorObjectName = "GreatMasonAdult";
Origins[214].EditorObjectName = "TownHallAdult";
Origins[215].EditorObjectName = "LordAdvisorAdult";
Origins[216].EditorObjectName = "RelicsCollectorAdult";
Origins[217].EditorObjectName = "LoanSharkAdult";
Origins[218].EditorObjectName = "AlchemyInterestAdult";
Origins[219].EditorObjectName = "StoreOwnerBrokeAdult";
Origins[220].EditorObjectName = "LordPersonalTroopsAdult";
Origins[221].EditorObjectName = "EducationPayoffAdult";
Origins[222].EditorObjectName = "GigoloAdult";
Origins[223].EditorObjectName = "DebtorAdult";
Origins[224].EditorObjectName = "FistFighterAdult";
Origins[225].EditorObjectName = "JewelerAdult";
Origins[226].EditorObjectName = "ClerkAdult";
Origins[227].EditorObjectName = "RichFriendsAdult";
Origins[228].EditorObjectName = "RuinedHealthAdult";
Origins[229].EditorObjectName = "GuideAdult";
Origins[230].EditorObjectName = "NonhumanHunterAdult";
Origins[231].EditorObjectName = "CheatedAdult";
Origins[232].EditorObjectName = "BlacksmithAdult";
Origins[233].EditorObjectName = "SharperAdult";
Origins[234].EditorObjectName = "InheritanceAdult";
Origins[235].EditorObjectName = "BouncerAdult";
Origins[236].EditorObjectName = "MenestrelAdult";
// DangerousLife and the three MovedTo names at 237 to 240 have no Adult in them, although they sit
// inside the Adult run.
Origins[237].EditorObjectName = "DangerousLife";
Origins[238].EditorObjectName = "MovedToTown";
Origins[239].EditorObjectName = "MovedToVillage";
Origins[240].EditorObjectName = "MovedToCastle";
Origins[241].EditorObjectName = "LumberjackAdult";
Origins[242].EditorObjectName = "AdultPrisonerReveal";
Origins[243].EditorObjectName = "DestroyedBuildingAdultRevealed";
Origins[244].EditorObjectName = "PredatorRevealedAdult";
Origins[245].EditorObjectName = "DeathAvoidanceRevealedAdult";
Origins[246].EditorObjectName = "KillerRevealedAdult";
Origins[247].EditorObjectName = "SuddenSpellRevealedAdult";
Origins[248].EditorObjectName = "SelftaughtRevealedAdult";
Origins[249].EditorObjectName = "DelatedRevealedAdult";
Origins[250].EditorObjectName = "RandomCheckAdult";
Origins[251].EditorObjectName = "VolunteerRevealedAdult";
Origins[252].EditorObjectName = "ImmediatelyNoticedAdult";
Origins[253].EditorObjectName = "MageAdult";
Origins[254].EditorObjectName = "AcceptanceMageAdult";
Origins[255].EditorObjectName = "OldTimesDreamerAdult";
Origins[256].EditorObjectName = "SimpleMagicAdult";
Origins[257].EditorObjectName = "TeacherMageAdult";
Origins[258].EditorObjectName = "SlowMageAdult";
Origins[259].EditorObjectName = "ForbiddenMagicAdult";
Origins[260].EditorObjectName = "GoodMageAdult";
// Names 261 to 274 contain Call. ChaosRunAwayCallMage at 268 puts Mage after Call, while
// RiskyGameMageCall at 270 puts it before. RunawayWithMentor at 275 and TheMage at 276 close the
// Origins block.
Origins[261].EditorObjectName = "ExplorerCall";
Origins[262].EditorObjectName = "TrueSelfCall";
Origins[263].EditorObjectName = "BrokenCall";
Origins[264].EditorObjectName = "AimlessCall";
Origins[265].EditorObjectName = "SafePlaceCall";
Origins[266].EditorObjectName = "NeedOfChangesCall";
Origins[267].EditorObjectName = "SpecialFateCall";
Origins[268].EditorObjectName = "ChaosRunAwayCallMage";
Origins[269].EditorObjectName = "FriendsHelpCall";
Origins[270].EditorObjectName = "RiskyGameMageCall";
Origins[271].EditorObjectName = "LongPreparationsCall";
Origins[272].EditorObjectName = "FirstChanceCall";
Origins[273].EditorObjectName = "NeedOfFreedomCall";
Origins[274].EditorObjectName = "UnbearableSufferingCall";
Origins[275].EditorObjectName = "RunawayWithMentor";
Origins[276].EditorObjectName = "TheMage";
// Crafts takes eight names, 0 to 7. Gathering and Mining repeat SkillChecks strings exactly, while
// Cooking here and Cook at Origins[40] and LogIcons[18] are different strings.
Crafts[0].EditorObjectName = "Cooking";
Crafts[1].EditorObjectName = "Teaching";
Crafts[2].EditorObjectName = "Gathering";
Crafts[3].EditorObjectName = "Hunt";
Crafts[4].EditorObjectName = "Smithing";
Crafts[5].EditorObjectName = "Tailoring";
Crafts[6].EditorObjectName = "Mining";
Crafts[7].EditorObjectName = "Pharmacy";
// ConditionGroups has 14 names, 0 to 13. Rest at 4 and Sleep at 11 are the same strings as
// LogIcons[6] and LogIcons[7].
ConditionGroups[0].EditorObjectName = "CurrentMood";
ConditionGroups[1].EditorObjectName = "Food";
ConditionGroups[2].EditorObjectName = "Symptom";
ConditionGroups[3].EditorObjectName = "Disease";
ConditionGroups[4].EditorObjectName = "Rest";
ConditionGroups[5].EditorObjectName = "Enchantment";
ConditionGroups[6].EditorObjectName = "PotionEffect";
ConditionGroups[7].EditorObjectName = "Addiction";
ConditionGroups[8].EditorObjectName = "Poison";
ConditionGroups[9].EditorObjectName = "Wound";
ConditionGroups[10].EditorObjectName = "HealthState";
ConditionGroups[11].EditorObjectName = "Sleep";
ConditionGroups[12].EditorObjectName = "Emotion";
ConditionGroups[13].EditorObjectName = "UnknownSymptom";
// The first twelve Conditions form three blocks of four, Light at 0 to 3, plain at 4 to 7 and
// Serious at 8 to 11. Each block lists Arm, Leg, Torso, Head in that order, so block s (0 to 2)
// and position p give index 4 times s plus p. For example, SeriousInjuryTorso is 4 times 2 plus 2,
// which is 10.
Conditions[0].EditorObjectName = "LightInjuryArm";
Conditions[1].EditorObjectName = "LightInjuryLeg";
Conditions[2].EditorObjectName = "LightInjuryTorso";
Conditions[3].EditorObjectName = "LightInjuryHead";
Conditions[4].EditorObjectName = "InjuryArm";
Conditions[5].EditorObjectName = "InjuryLeg";
Conditions[6].EditorObjectName = "InjuryTorso";
Conditions[7].EditorObjectName = "InjuryHead";
Conditions[8].EditorObjectName = "SeriousInjuryArm";
Conditions[9].EditorObjectName = "SeriousInjuryLeg";
Conditions[10].EditorObjectName = "SeriousInjuryTorso";
Conditions[11].EditorObjectName = "SeriousInjuryHead";
// Indexes 12 to 29 hold named illnesses, the hunger names Overeat, Starving and Hungry at 20 to
// 22, three poisons at 23 to 25, three pain levels at 26 to 28 and Bleeding at 29.
Conditions[12].EditorObjectName = "SwampFever";
Conditions[13].EditorObjectName = "SorcerersMigraine";
Conditions[14].EditorObjectName = "Scratches";
Conditions[15].EditorObjectName = "Chills";
Conditions[16].EditorObjectName = "Eyeater";
Conditions[17].EditorObjectName = "OorlFrenzy";
Conditions[18].EditorObjectName = "Grayflesh";
Conditions[19].EditorObjectName = "WhispersOfFallen";
Conditions[20].EditorObjectName = "Overeat";
Conditions[21].EditorObjectName = "Starving";
Conditions[22].EditorObjectName = "Hungry";
Conditions[23].EditorObjectName = "CreepingVenom";
Conditions[24].EditorObjectName = "PaleTaint";
Conditions[25].EditorObjectName = "MacabrePoison";
Conditions[26].EditorObjectName = "DullPain";
Conditions[27].EditorObjectName = "Pain";
Conditions[28].EditorObjectName = "ExcruciatingPain";
Conditions[29].EditorObjectName = "Bleeding";
// Conditions 30 to 38 run from Depression to Euphoria in the same order as MoodConditions 0 to 8,
// so MoodConditions[m] lines up by position with Conditions[30 plus m]; GoodMood, for example, is
// MoodConditions[5] and Conditions[35]. The first string is spelled Depression here and Depresion
// there, so the names match exactly only from index 1 on.
Conditions[30].EditorObjectName = "Depression";
Conditions[31].EditorObjectName = "Stress";
Conditions[32].EditorObjectName = "TerribleMood";
Conditions[33].EditorObjectName = "BadMood";
Conditions[34].EditorObjectName = "NormalMood";
Conditions[35].EditorObjectName = "GoodMood";
Conditions[36].EditorObjectName = "ExellentMood";
Conditions[37].EditorObjectName = "Happy";
Conditions[38].EditorObjectName = "Euphoria";
Conditions[39].EditorObjectName = "GoodTalk";
Conditions[40].EditorObjectName = "BadTalk";
// Rest at 41 shares its string with ConditionGroups[4] and LogIcons[6]. From 39 to 60 most names
// come in pairs, but the order within a pair varies: GoodTalk 39 comes before BadTalk 40, while
// BadBook 44 comes before GoodBook 45. GoodFood 42 and GreatFood 43 have no Bad partner.
Conditions[41].EditorObjectName = "Rest";
Conditions[42].EditorObjectName = "GoodFood";
Conditions[43].EditorObjectName = "GreatFood";
Conditions[44].EditorObjectName = "BadBook";
Conditions[45].EditorObjectName = "GoodBook";
Conditions[46].EditorObjectName = "BadWork";
Conditions[47].EditorObjectName = "GoodWork";
Conditions[48].EditorObjectName = "Lonely";
Conditions[49].EditorObjectName = "NoRoom";
Conditions[50].EditorObjectName = "BadSleep";
Conditions[51].EditorObjectName = "SightOfDeath";
Conditions[52].EditorObjectName = "WonBattle";
Conditions[53].EditorObjectName = "LostBattle";
Conditions[54].EditorObjectName = "GoodLesson";
Conditions[55].EditorObjectName = "BadLesson";
Conditions[56].EditorObjectName = "Banished";
Conditions[57].EditorObjectName = "GoodChoice";
Conditions[58].EditorObjectName = "BadChoice";
Conditions[59].EditorObjectName = "Disappointment";
Conditions[60].EditorObjectName = "Satisfaction";
Conditions[61].EditorObjectName = "HealthDamage";
// Sleepy, Tired and Exhausted sit together at 62 to 64. The block ends at 67 with HealthLack, so
// Conditions needs at least 68 entries.
Conditions[62].EditorObjectName = "Sleepy";
Conditions[63].EditorObjectName = "Tired";
Conditions[64].EditorObjectName = "Exhausted";
Conditions[65].EditorObjectName = "Drunk";
Conditions[66].EditorObjectName = "SpireCurse";
Conditions[67].EditorObjectName = "HealthLack";
// CharacterEvents takes three names, 0 to 2. Arrived here is the same string as LogTexts[264].
CharacterEvents[0].EditorObjectName = "Arrived";
CharacterEvents[1].EditorObjectName = "GotQuest";
CharacterEvents[2].EditorObjectName = "CompletedQuest";
// MoodConditions needs nine entries, 0 to 8. NormalMood at 4 is the middle, with four names below
// it and four above.
MoodConditions[0].EditorObjectName = "Depresion";
MoodConditions[1].EditorObjectName = "Stress";
MoodConditions[2].EditorObjectName = "TerribleMood";
MoodConditions[3].EditorObjectName = "BadMood";
MoodConditions[4].EditorObjectName = "NormalMood";
MoodConditions[5].EditorObjectName = "GoodMood";
MoodConditions[6].EditorObjectName = "ExellentMood";
MoodConditions[7].EditorObjectName = "Happy";
MoodConditions[8].EditorObjectName = "Euphoria";
// FaceGroups gets 13 names, 0 to 12. The FaceParts and FaceSubgroups names below begin with
// prefixes close to these group names, but nothing in this method links a part or subgroup to a
// group beyond the text of its name.
FaceGroups[0].EditorObjectName = "FaceShape";
FaceGroups[1].EditorObjectName = "Eyes";
FaceGroups[2].EditorObjectName = "Nose";
FaceGroups[3].EditorObjectName = "Mouth";
FaceGroups[4].EditorObjectName = "Ears";
FaceGroups[5].EditorObjectName = "Hair";
FaceGroups[6].EditorObjectName = "FacialHair";
FaceGroups[7].EditorObjectName = "FacialDetails";
FaceGroups[8].EditorObjectName = "FaceAccessories";
FaceGroups[9].EditorObjectName = "Clothing";
FaceGroups[10].EditorObjectName = "Background";
FaceGroups[11].EditorObjectName = "Neck";
FaceGroups[12].EditorObjectName = "Hats";
// FaceParts, 0 to 204, is grouped by prefix rather than sorted: Nose 0 to 16, Background 17, Neck
// 18 to 22, Mouth 23 to 48, Hat 49 to 56, Clothing 57 to 86, face accessories 87 to 92, face
// details 93 to 108, Eyes 109 to 135, Ears 136 to 144, FaceShape 145 to 158, FacialHair 159 to 175
// and Hair 176 to 204. The number inside a name is not its index: FaceParts[0] is Nose_17, and
// Nose_01 is at 1.
FaceParts[0].EditorObjectName = "Nose_17";
FaceParts[1].EditorObjectName = "Nose_01";
FaceParts[2].EditorObjectName = "Nose_02";
FaceParts[3].EditorObjectName = "Nose_07";
FaceParts[4].EditorObjectName = "Nose_09";
FaceParts[5].EditorObjectName = "Nose_11";
FaceParts[6].EditorObjectName = "Nose_23";
FaceParts[7].EditorObjectName = "Nose_04";
FaceParts[8].EditorObjectName = "Nose_06";
FaceParts[9].EditorObjectName = "Nose_16";
FaceParts[10].EditorObjectName = "Nose_36";
FaceParts[11].EditorObjectName = "Nose_15";
FaceParts[12].EditorObjectName = "Nose_13";
FaceParts[13].EditorObjectName = "Nose_10";
FaceParts[14].EditorObjectName = "Nose_08";
FaceParts[15].EditorObjectName = "Nose_05";
FaceParts[16].EditorObjectName = "Nose_03";
// Background_01 at 17 is the only Background part named here, matching the Background group at
// FaceGroups[10] by text alone.
FaceParts[17].EditorObjectName = "Background_01";
FaceParts[18].EditorObjectName = "Neck_01";
FaceParts[19].EditorObjectName = "Neck_04";
FaceParts[20].EditorObjectName = "Neck_05";
FaceParts[21].EditorObjectName = "Neck_06";
FaceParts[22].EditorObjectName = "Neck_13";
// Mouth takes 26 names from 23 to 48, with their numbers in no sorted order; Mouth_01 is at 23,
// Mouth_33 at 24, and Mouth_19 and Mouth_21 come last at 47 and 48.
FaceParts[23].EditorObjectName = "Mouth_01";
FaceParts[24].EditorObjectName = "Mouth_33";
FaceParts[25].EditorObjectName = "Mouth_03";
FaceParts[26].EditorObjectName = "Mouth_17";
FaceParts[27].EditorObjectName = "Mouth_15";
FaceParts[28].EditorObjectName = "Mouth_06";
FaceParts[29].EditorObjectName = "Mouth_13";
FaceParts[30].EditorObjectName = "Mouth_23";
FaceParts[31].EditorObjectName = "Mouth_14";
FaceParts[32].EditorObjectName = "Mouth_26";
FaceParts[33].EditorObjectName = "Mouth_24";
FaceParts[34].EditorObjectName = "Mouth_22";
FaceParts[35].EditorObjectName = "Mouth_20";
FaceParts[36].EditorObjectName = "Mouth_18";
FaceParts[37].EditorObjectName = "Mouth_16";
FaceParts[38].EditorObjectName = "Mouth_12";
FaceParts[39].EditorObjectName = "Mouth_11";
FaceParts[40].EditorObjectName = "Mouth_10";
FaceParts[41].EditorObjectName = "Mouth_09";
FaceParts[42].EditorObjectName = "Mouth_08";
FaceParts[43].EditorObjectName = "Mouth_07";
FaceParts[44].EditorObjectName = "Mouth_05";
FaceParts[45].EditorObjectName = "Mouth_04";
FaceParts[46].EditorObjectName = "Mouth_02";
FaceParts[47].EditorObjectName = "Mouth_19";
FaceParts[48].EditorObjectName = "Mouth_21";
// Hat and Clothing names carry words after the number; Hat_20_Soldier at 51 and
// Clothing_20_Soldier at 76, for example. The shared number and word are only text, since each
// string is written to its own index.
FaceParts[49].EditorObjectName = "Hat_01_Hunter";
FaceParts[50].EditorObjectName = "Hat_17_Townsfolk_Rich_M";
FaceParts[51].EditorObjectName = "Hat_20_Soldier";
FaceParts[52].EditorObjectName = "Hat_21_Herder";
FaceParts[53].EditorObjectName = "Hat_24_Merchant";
FaceParts[54].EditorObjectName = "Hat_25_Inquisitor_Footman";
FaceParts[55].EditorObjectName = "Hat_38_Inquisitor_Principal";
FaceParts[56].EditorObjectName = "Hat_39_Inquisitor_GrandMaster";
// Clothing opens with Clothing_16_Traveler at 57, before Clothing_01_Hunter at 58.
// Inquisitor_Principal appears on three clothing names, at 82, 84 and 85, with Clothing_38 placed
// before Clothing_37.
FaceParts[57].EditorObjectName = "Clothing_16_Traveler";
FaceParts[58].EditorObjectName = "Clothing_01_Hunter";
FaceParts[59].EditorObjectName = "Clothing_02_TownsFolk_Regular_M";
FaceParts[60].EditorObjectName = "Clothing_03_TownsFolk_Regular_F";
FaceParts[61].EditorObjectName = "Clothing_04_DiscipleUniform";
FaceParts[62].EditorObjectName = "Clothing_05_TownsFolk_Poor_F";
FaceParts[63].EditorObjectName = "Clothing_06_TownsFolk_Poor_M";
FaceParts[64].EditorObjectName = "Clothing_07_Rags";
FaceParts[65].EditorObjectName = "Clothing_08_TownsFolk_Poor_F";
FaceParts[66].EditorObjectName = "Clothing_09_Performer_F";
FaceParts[67].EditorObjectName = "Clothing_10_Wildling";
FaceParts[68].EditorObjectName = "Clothing_11_Villager_F";
FaceParts[69].EditorObjectName = "Clothing_12_TownsFolk_Regular_F";
FaceParts[70].EditorObjectName = "Clothing_13_TownsFolk_Regular_F";
FaceParts[71].EditorObjectName = "Clothing_14_Performer_M";
FaceParts[72].EditorObjectName = "Clothing_15_Performer_M";
FaceParts[73].EditorObjectName = "Clothing_17_TownFolk_Rich_M";
FaceParts[74].EditorObjectName = "Clothing_18_TownFolk_Rich_F";
FaceParts[75].EditorObjectName = "Clothing_19_TownFolk_Rich_F";
FaceParts[76].EditorObjectName = "Clothing_20_Soldier";
FaceParts[77].EditorObjectName = "Clothing_21_Herder";
FaceParts[78].EditorObjectName = "Clothing_22_Villager_M";
FaceParts[79].EditorObjectName = "Clothing_23_Performer_F";
FaceParts[80].EditorObjectName = "Clothing_24_Merchant";
FaceParts[81].EditorObjectName = "Clothing_26_Performer_F";
FaceParts[82].EditorObjectName = "Clothing_27_Inquisitor_Principal";
FaceParts[83].EditorObjectName = "Clothing_33_TownFolk_Rich_F";
FaceParts[84].EditorObjectName = "Clothing_38_Inquisitor_Principal";
FaceParts[85].EditorObjectName = "Clothing_37_Inquisitor_Principal";
FaceParts[86].EditorObjectName = "Clothing_39_Inquisitor_GrandMaster";
// Names at 87 to 108 use more than one prefix spelling for the same kind of part:
// FacialAccesories_ beside FaceAccesories_, and FaceDetails_ beside FacialDetails_. Matching on
// one prefix string would miss some of them; the related FaceGroups names are spelled
// FaceAccessories and FacialDetails.
FaceParts[87].EditorObjectName = "FacialAccesories_01";
FaceParts[88].EditorObjectName = "FaceAccesories_10";
FaceParts[89].EditorObjectName = "FaceAccesories_11";
FaceParts[90].EditorObjectName = "FaceAccesories_13";
FaceParts[91].EditorObjectName = "FaceAccesories_14_Performer_M";
FaceParts[92].EditorObjectName = "FaceAccesories_09_Performer_F";
FaceParts[93].EditorObjectName = "FaceDetails_08";
FaceParts[94].EditorObjectName = "FaceDetails_10";
FaceParts[95].EditorObjectName = "FaceDetails_11";
FaceParts[96].EditorObjectName = "FaceDetails_13";
FaceParts[97].EditorObjectName = "FacialDetails_28";
FaceParts[98].EditorObjectName = "FacialDetails_30";
FaceParts[99].EditorObjectName = "FacialDetails_31";
FaceParts[100].EditorObjectName = "FaceDetails_05";
FaceParts[101].EditorObjectName = "FaceDetails_03";
FaceParts[102].EditorObjectName = "FaceDetails_04";
FaceParts[103].EditorObjectName = "FaceDetails_02";
FaceParts[104].EditorObjectName = "FaceDetails_01";
FaceParts[105].EditorObjectName = "FacialDetails_33";
FaceParts[106].EditorObjectName = "FacialDetails_16";
FaceParts[107].EditorObjectName = "FaceDetails_12";
FaceParts[108].EditorObjectName = "FaceDetails_15";
// Eyes takes 27 names, 109 to 135; only Clothing, with 30, and Hair, with 29, have more in
// FaceParts.
FaceParts[109].EditorObjectName = "Eyes_09";
FaceParts[110].EditorObjectName = "Eyes_03";
FaceParts[111].EditorObjectName = "Eyes_15";
FaceParts[112].EditorObjectName = "Eyes_10";
FaceParts[113].EditorObjectName = "Eyes_06";
FaceParts[114].EditorObjectName = "Eyes_02";
FaceParts[115].EditorObjectName = "Eyes_13";
FaceParts[116].EditorObjectName = "Eyes_20";
FaceParts[117].EditorObjectName = "Eyes_37";
FaceParts[118].EditorObjectName = "Eyes_36";
FaceParts[119].EditorObjectName = "Eyes_18";
FaceParts[120].EditorObjectName = "Eyes_22";
FaceParts[121].EditorObjectName = "Eyes_23";
FaceParts[122].EditorObjectName = "Eyes_17";
FaceParts[123].EditorObjectName = "Eyes_16";
FaceParts[124].EditorObjectName = "Eyes_14";
FaceParts[125].EditorObjectName = "Eyes_12";
FaceParts[126].EditorObjectName = "Eyes_11";
FaceParts[127].EditorObjectName = "Eyes_08";
FaceParts[128].EditorObjectName = "Eyes_05";
FaceParts[129].EditorObjectName = "Eyes_07";
FaceParts[130].EditorObjectName = "Eyes_04";
FaceParts[131].EditorObjectName = "Eyes_33";
FaceParts[132].EditorObjectName = "Eyes_01";
FaceParts[133].EditorObjectName = "Eyes_26";
FaceParts[134].EditorObjectName = "Eyes_21";
FaceParts[135].EditorObjectName = "Eyes_24";
// Ears at 136 to 144 hold nine names and FaceShape at 145 to 158 holds fourteen; neither run is in
// numeric order.
FaceParts[136].EditorObjectName = "Ears_17";
FaceParts[137].EditorObjectName = "Ears_13";
FaceParts[138].EditorObjectName = "Ears_07";
FaceParts[139].EditorObjectName = "Ears_04";
FaceParts[140].EditorObjectName = "Ears_03";
FaceParts[141].EditorObjectName = "Ears_02";
FaceParts[142].EditorObjectName = "Ears_06";
FaceParts[143].EditorObjectName = "Ears_05";
FaceParts[144].EditorObjectName = "Ears_01";
FaceParts[145].EditorObjectName = "FaceShape_10";
FaceParts[146].EditorObjectName = "FaceShape_15";
FaceParts[147].EditorObjectName = "FaceShape_13";
FaceParts[148].EditorObjectName = "FaceShape_07";
FaceParts[149].EditorObjectName = "FaceShape_05";
FaceParts[150].EditorObjectName = "FaceShape_03";
FaceParts[151].EditorObjectName = "FaceShape_17";
FaceParts[152].EditorObjectName = "FaceShape_06";
FaceParts[153].EditorObjectName = "FaceShape_01";
FaceParts[154].EditorObjectName = "FaceShape_11";
FaceParts[155].EditorObjectName = "FaceShape_02";
FaceParts[156].EditorObjectName = "FaceShape_16";
FaceParts[157].EditorObjectName = "FaceShape_08";
FaceParts[158].EditorObjectName = "FaceShape_04";
// FacialHair covers 159 to 175, seventeen names, again in no numeric order.
FaceParts[159].EditorObjectName = "FacialHair_01";
FaceParts[160].EditorObjectName = "FacialHair_06";
FaceParts[161].EditorObjectName = "FacialHair_10";
FaceParts[162].EditorObjectName = "FacialHair_16";
FaceParts[163].EditorObjectName = "FacialHair_29";
FaceParts[164].EditorObjectName = "FacialHair_31";
FaceParts[165].EditorObjectName = "FacialHair_22";
FaceParts[166].EditorObjectName = "FacialHair_07";
FaceParts[167].EditorObjectName = "FacialHair_08";
FaceParts[168].EditorObjectName = "FacialHair_15";
FaceParts[169].EditorObjectName = "FacialHair_32";
FaceParts[170].EditorObjectName = "FacialHair_30";
FaceParts[171].EditorObjectName = "FacialHair_04";
FaceParts[172].EditorObjectName = "FacialHair_02";
FaceParts[173].EditorObjectName = "FacialHair_20";
FaceParts[174].EditorObjectName = "FacialHair_17";
FaceParts[175].EditorObjectName = "FacialHair_23";
// Hair is the last FaceParts run, 176 to 204. Hair_19_Townsfolk_Rich_F at 199 is the only Hair
// name with extra words, and the write to FaceParts[204] means the collection needs at least 205
// entries.
FaceParts[176].EditorObjectName = "Hair_34";
FaceParts[177].EditorObjectName = "Hair_01";
FaceParts[178].EditorObjectName = "Hair_02";
FaceParts[179].EditorObjectName = "Hair_04";
FaceParts[180].EditorObjectName = "Hair_06";
FaceParts[181].EditorObjectName = "Hair_31";
FaceParts[182].EditorObjectName = "Hair_14";
FaceParts[183].EditorObjectName = "Hair_07";
FaceParts[184].EditorObjectName = "Hair_05";
FaceParts[185].EditorObjectName = "Hair_11";
FaceParts[186].EditorObjectName = "Hair_29";
FaceParts[187].EditorObjectName = "Hair_28";
FaceParts[188].EditorObjectName = "Hair_32";
FaceParts[189].EditorObjectName = "Hair_15";
FaceParts[190].EditorObjectName = "Hair_17";
FaceParts[191].EditorObjectName = "Hair_13";
FaceParts[192].EditorObjectName = "Hair_26";
FaceParts[193].EditorObjectName = "Hair_09";
FaceParts[194].EditorObjectName = "Hair_03";
FaceParts[195].EditorObjectName = "Hair_37";
FaceParts[196].EditorObjectName = "Hair_36";
FaceParts[197].EditorObjectName = "Hair_35";
FaceParts[198].EditorObjectName = "Hair_30";
FaceParts[199].EditorObjectName = "Hair_19_Townsfolk_Rich_F";
FaceParts[200].EditorObjectName = "Hair_12";
FaceParts[201].EditorObjectName = "Hair_10";
FaceParts[202].EditorObjectName = "Hair_08";
FaceParts[203].EditorObjectName = "Hair_23";
FaceParts[204].EditorObjectName = "Hair_38";
// FaceSubgroups, 0 to 25, is laid out by feature with a different count for each. Face, Eyes, Nose
// and Mouth get three each (0 to 11), Ears two (12, 13), Hair four (14 to 17), FacialHair three
// (18 to 20), FaceDetails three (21 to 23) and FaceAccessories two (24, 25), 26 in all. A fixed
// stride per feature would not find the right slot.
FaceSubgroups[0].EditorObjectName = "Face_Small";
FaceSubgroups[1].EditorObjectName = "Face_Medium";
FaceSubgroups[2].EditorObjectName = "Face_Fat";
FaceSubgroups[3].EditorObjectName = "Eyes_Neutral";
FaceSubgroups[4].EditorObjectName = "Eyes_Expressive";
FaceSubgroups[5].EditorObjectName = "Eyes_Unusual";
FaceSubgroups[6].EditorObjectName = "Nose_Small";
FaceSubgroups[7].EditorObjectName = "Nose_Medium";
FaceSubgroups[8].EditorObjectName = "Nose_Large";
FaceSubgroups[9].EditorObjectName = "Mouth_Neutral";
FaceSubgroups[10].EditorObjectName = "Mouth_Expressive";
FaceSubgroups[11].EditorObjectName = "Mouth_Unusual";
FaceSubgroups[12].EditorObjectName = "Ears_Regular";
FaceSubgroups[13].EditorObjectName = "Ears_Unusual";
FaceSubgroups[14].EditorObjectName = "Hair_Short";
FaceSubgroups[15].EditorObjectName = "Hair_Medium";
FaceSubgroups[16].EditorObjectName = "Hair_Long";
FaceSubgroups[17].EditorObjectName = "Hair_Unusual";
FaceSubgroups[18].EditorObjectName = "FacialHair_Mustache";
FaceSubgroups[19].EditorObjectName = "FacialHair_Beard";
FaceSubgroups[20].EditorObjectName = "FacialHair_Unusual";
FaceSubgroups[21].EditorObjectName = "FaceDetails_Scars";
FaceSubgroups[22].EditorObjectName = "FaceDetails_Marks";
FaceSubgroups[23].EditorObjectName = "FaceDetails_Unusual";
FaceSubgroups[24].EditorObjectName = "FaceAccessories_Eyewear";
FaceSubgroups[25].EditorObjectName = "FaceAccessories_Jewelry";
// RelationConditions runs from Enemy at 0 through Neutral at 3 to Friend at 6, so Neutral sits at
// the centre with three names on each side.
RelationConditions[0].EditorObjectName = "Enemy";
RelationConditions[1].EditorObjectName = "Antipaty";
RelationConditions[2].EditorObjectName = "Dislike";
RelationConditions[3].EditorObjectName = "Neutral";
RelationConditions[4].EditorObjectName = "Like";
RelationConditions[5].EditorObjectName = "Sympaty";
RelationConditions[6].EditorObjectName = "Friend";
// Reactions takes 28 names, 0 to 27. Most end in Reaction, but TrapNoticed, TrapUnnoticed and
// ThornyThickets at 13 to 15 do not. QuagmireSoloReaction at 9 is a separate entry from
// QuagmireReaction at 8.
Reactions[0].EditorObjectName = "InsectReaction";
Reactions[1].EditorObjectName = "ItchReaction";
Reactions[2].EditorObjectName = "ChestReaction";
Reactions[3].EditorObjectName = "DiscoveryReaction";
Reactions[4].EditorObjectName = "KnowledgeReaction";
Reactions[5].EditorObjectName = "TickReaction";
Reactions[6].EditorObjectName = "InsectProtectedReaction";
Reactions[7].EditorObjectName = "TreacherousSlopeReaction";
Reactions[8].EditorObjectName = "QuagmireReaction";
Reactions[9].EditorObjectName = "QuagmireSoloReaction";
Reactions[10].EditorObjectName = "SnakesReaction";
Reactions[11].EditorObjectName = "WaterloggedAreaReaction";
Reactions[12].EditorObjectName = "BanditsAmbushReaction";
Reactions[13].EditorObjectName = "TrapNoticed";
Reactions[14].EditorObjectName = "TrapUnnoticed";
Reactions[15].EditorObjectName = "ThornyThickets";
Reactions[16].EditorObjectName = "PeacefulJourneyReaction";
Reactions[17].EditorObjectName = "DangerAvoidedReaction";
Reactions[18].EditorObjectName = "OminousViewReaction";
Reactions[19].EditorObjectName = "CrossroadReaction";
Reactions[20].EditorObjectName = "DeadBodyBasicReaction";
Reactions[21].EditorObjectName = "BlackpawsVisitReaction";
Reactions[22].EditorObjectName = "LostReaction";
Reactions[23].EditorObjectName = "PaleOnesAmbushReaction";
Reactions[24].EditorObjectName = "FruitlessSearchNoLuckReaction";
Reactions[25].EditorObjectName = "FruitlessSearchLuckReaction";
Reactions[26].EditorObjectName = "GigglersEncounterReaction";
Reactions[27].EditorObjectName = "StingtailsEncounterReaction";
// StatChecks gets nine names, 0 to 8. Memory at 3 is the only one that repeats a name from Stats,
// where Memory sits at 2.
StatChecks[0].EditorObjectName = "Immunity";
StatChecks[1].EditorObjectName = "Wit";
StatChecks[2].EditorObjectName = "Caution";
StatChecks[3].EditorObjectName = "Memory";
StatChecks[4].EditorObjectName = "Speechcraft";
StatChecks[5].EditorObjectName = "Composure";
StatChecks[6].EditorObjectName = "Reflexes";
StatChecks[7].EditorObjectName = "Orientation";
StatChecks[8].EditorObjectName = "Attentiveness";
// BodyParts is ordered Torso, Head, Leg, Arm, and ConditionEvolve just below uses the exact
// reverse. Neither matches the Arm, Leg, Torso, Head order of the injury Conditions at 0 to 11;
// Head, for example, is BodyParts[1], ConditionEvolve[2] and the fourth slot of each injury block.
BodyParts[0].EditorObjectName = "Torso";
BodyParts[1].EditorObjectName = "Head";
BodyParts[2].EditorObjectName = "Leg";
BodyParts[3].EditorObjectName = "Arm";
// ConditionEvolve needs four entries, 0 to 3. A body part's index here equals 3 minus its
// BodyParts index; for example, Leg is 2 in BodyParts and 1 here.
ConditionEvolve[0].EditorObjectName = "Arm";
ConditionEvolve[1].EditorObjectName = "Leg";
ConditionEvolve[2].EditorObjectName = "Head";
ConditionEvolve[3].EditorObjectName = "Torso";
// BodyDamage takes two names, Blood at 0 and General at 1, so it needs at least two entries.
BodyDamage[0].EditorObjectName = "Blood";
BodyDamage[1].EditorObjectName = "General";
// SkillGroups takes three names: Applied at 0, Environmental at 1 and Magic at 2.
SkillGroups[0].EditorObjectName = "Applied";
SkillGroups[1].EditorObjectName = "Environmental";
SkillGroups[2].EditorObjectName = "Magic";
// ItemGroups holds 37 names, 0 to 36. Some names sound broader than their neighbours, such as Food
// at 6 after CookedFood and RawFood, but nothing here nests one group inside another; each line
// only names one slot.
ItemGroups[0].EditorObjectName = "LootChest";
ItemGroups[1].EditorObjectName = "LootOpenAir";
ItemGroups[2].EditorObjectName = "LootGather";
ItemGroups[3].EditorObjectName = "Alcohol";
ItemGroups[4].EditorObjectName = "CookedFood";
ItemGroups[5].EditorObjectName = "RawFood";
ItemGroups[6].EditorObjectName = "Food";
ItemGroups[7].EditorObjectName = "Powder";
ItemGroups[8].EditorObjectName = "Ointment";
ItemGroups[9].EditorObjectName = "Potions";
ItemGroups[10].EditorObjectName = "Mixtures";
ItemGroups[11].EditorObjectName = "HealWounds";
ItemGroups[12].EditorObjectName = "HealPoison";
ItemGroups[13].EditorObjectName = "HealDisease";
ItemGroups[14].EditorObjectName = "HealSymptoms";
ItemGroups[15].EditorObjectName = "OtherSubstances";
ItemGroups[16].EditorObjectName = "Pharmaceutics";
ItemGroups[17].EditorObjectName = "Scroll";
ItemGroups[18].EditorObjectName = "Books";
ItemGroups[19].EditorObjectName = "Readable";
ItemGroups[20].EditorObjectName = "Fiction";
ItemGroups[21].EditorObjectName = "Artifact";
ItemGroups[22].EditorObjectName = "Accessory";
ItemGroups[23].EditorObjectName = "Dress";
ItemGroups[24].EditorObjectName = "TravelEquipment";
ItemGroups[25].EditorObjectName = "Armor";
ItemGroups[26].EditorObjectName = "Weapon";
ItemGroups[27].EditorObjectName = "Equipment";
ItemGroups[28].EditorObjectName = "ItemCharmed";
ItemGroups[29].EditorObjectName = "ItemEnchanted";
ItemGroups[30].EditorObjectName = "Herbs";
ItemGroups[31].EditorObjectName = "Furniture";
ItemGroups[32].EditorObjectName = "Mineral";
ItemGroups[33].EditorObjectName = "TailorMaterials";
ItemGroups[34].EditorObjectName = "CraftingResources";
ItemGroups[35].EditorObjectName = "AlchemyResources";
ItemGroups[36].EditorObjectName = "CookingResources";
// Items gets seven names, 0 to 6, the last assignments inside the try. Because this is the final
// block, it is skipped whenever any earlier line throws.
Items[0].EditorObjectName = "PaleOneTeeth";
Items[1].EditorObjectName = "FluterWings";
Items[2].EditorObjectName = "StingtailPoison";
Items[3].EditorObjectName = "CyclopEye";
Items[4].EditorObjectName = "MushroomFerment";
Items[5].EditorObjectName = "WeaverMandibles";
Items[6].EditorObjectName = "MermaidTentacle";
            }
            catch (Exception ex)
            {
                // Catching Exception keeps any failure from reaching the caller. The message and
                // StackTrace are joined with the literal " Source = " into the first argument, and
                // an empty string is passed as the second. Nothing is retried and no fallback
                // names are written, so entries after the failing line keep their previous
                // EditorObjectName.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }


    }
}
