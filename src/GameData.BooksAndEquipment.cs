/*
 * Gives fixed names to positions in four shared collections that GameData holds: books, equipment
 * slots, loot tables and biomes. Each static property is a getter and setter pair hard-wired to
 * one index, so a name is bound to a position, not to an object. Whatever sits at that position
 * when the property is read is what the caller gets. Writing through a name replaces the element
 * in the collection itself, so code that reads the same index by number sees the new value too.
 * The properties keep no state and check nothing, so each collection must already reach the
 * highest index used for it before any of its names is touched.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		public static partial class Books_Obj
		{
			/// <summary>
			/// Books_Obj names Books positions 234 through 416, with one property per index and no
			/// gaps in this run. Each property forwards straight to Books[n] in both directions.
			/// Reading MethodsOfUsingPlantsInMagicExperiments evaluates Books[234]. Assigning a
			/// book to it stores that book at Books[234], so a later direct read of Books[234]
			/// returns the same reference.
			/// </summary>
			public static clBookType MethodsOfUsingPlantsInMagicExperiments { get { return Books[234]; } set { Books[234] = value; }}
			public static clBookType HowSurroundYourselfForIdealMeditation { get { return Books[235]; } set { Books[235] = value; }}
			public static clBookType DangerOfWildlandWoodworkersGardens { get { return Books[236]; } set { Books[236] = value; }}
			public static clBookType WoodenGolemsIdealGardeners { get { return Books[237]; } set { Books[237] = value; }}
			public static clBookType HowDetermineAgeTree { get { return Books[238]; } set { Books[238] = value; }}
			public static clBookType RenunciationOfNature { get { return Books[239]; } set { Books[239] = value; }}
			public static clBookType ListOfRareNames { get { return Books[240]; } set { Books[240] = value; }}
			public static clBookType ListOfCorrections { get { return Books[241]; } set { Books[241] = value; }}
			public static clBookType FatherVendDids { get { return Books[242]; } set { Books[242] = value; }}
			public static clBookType FathersLives { get { return Books[243]; } set { Books[243] = value; }}
			public static clBookType CityCouncilErrors { get { return Books[244]; } set { Books[244] = value; }}
			public static clBookType BookNature { get { return Books[245]; } set { Books[245] = value; }}
			public static clBookType FoolListOfKnowledge { get { return Books[246]; } set { Books[246] = value; }}
			/// <summary>
			/// The getter has no fallback or check. Whatever occupies Books[247] is returned as is,
			/// including null if that slot was never filled or was cleared through the setter.
			/// </summary>
			public static clBookType NoMestakeDicktionare { get { return Books[247]; } set { Books[247] = value; }}
			public static clBookType NonhumanLanguages { get { return Books[248]; } set { Books[248] = value; }}
			public static clBookType ProsConsAncientLanguage { get { return Books[249]; } set { Books[249] = value; }}
			public static clBookType HowToReadAndWriteAncientLanguage { get { return Books[250]; } set { Books[250] = value; }}
			public static clBookType AncientLanguageABC { get { return Books[251]; } set { Books[251] = value; }}
			public static clBookType AncientLanguageCursed { get { return Books[252]; } set { Books[252] = value; }}
			public static clBookType ShamefulSpellingErrors { get { return Books[253]; } set { Books[253] = value; }}
			public static clBookType ReadAndWriteGuide { get { return Books[254]; } set { Books[254] = value; }}
			public static clBookType BookWithPictures { get { return Books[255]; } set { Books[255] = value; }}
			public static clBookType ForbiddenLanguageOfMagic { get { return Books[256]; } set { Books[256] = value; }}
			public static clBookType KnowHumanHistoryAfterCataclysm { get { return Books[257]; } set { Books[257] = value; }}
			public static clBookType MyTalentlessPupils { get { return Books[258]; } set { Books[258] = value; }}
			public static clBookType TheSourceOfCommonLanguageOfRund { get { return Books[259]; } set { Books[259] = value; }}
			public static clBookType ModernAlphabet { get { return Books[260]; } set { Books[260] = value; }}
			public static clBookType SecretsOfSpeechcraft { get { return Books[261]; } set { Books[261] = value; }}
			public static clBookType IgnorantFools { get { return Books[262]; } set { Books[262] = value; }}
			public static clBookType CreatingLanguageToTalkWithNonhumans { get { return Books[263]; } set { Books[263] = value; }}
			public static clBookType ArtOfCreatingPoetryAndProse { get { return Books[264]; } set { Books[264] = value; }}
			public static clBookType NonverbalFormsOfCommunication { get { return Books[265]; } set { Books[265] = value; }}
			/// <summary>
			/// Nothing is cached here. Every access evaluates Books[n] at that moment, so a
			/// property always reflects the current contents of its position, including changes
			/// made by code that indexes Books directly rather than going through these names.
			/// </summary>
			public static clBookType BenefitsOfWritingSpellsInVerses { get { return Books[266]; } set { Books[266] = value; }}
			public static clBookType WritingsOfLowerRaces { get { return Books[267]; } set { Books[267] = value; }}
			public static clBookType ConnectionBetweenLanguageAndCorruption { get { return Books[268]; } set { Books[268] = value; }}
			public static clBookType LanguageTransformation { get { return Books[269]; } set { Books[269] = value; }}
			public static clBookType MonstrousPlantsOfFarEast { get { return Books[270]; } set { Books[270] = value; }}
			public static clBookType UsefulCreepers { get { return Books[271]; } set { Books[271] = value; }}
			public static clBookType AboutNonHuman { get { return Books[272]; } set { Books[272] = value; }}
			public static clBookType HowToHuntTasljuk { get { return Books[273]; } set { Books[273] = value; }}
			public static clBookType AncientForestPredators { get { return Books[274]; } set { Books[274] = value; }}
			public static clBookType MechanicalHunters { get { return Books[275]; } set { Books[275] = value; }}
			public static clBookType AmongNonhuman { get { return Books[276]; } set { Books[276] = value; }}
			public static clBookType DomesticatedTasljuks { get { return Books[277]; } set { Books[277] = value; }}
			public static clBookType SpawnsOfFog { get { return Books[278]; } set { Books[278] = value; }}
			public static clBookType HowEscapeForestCat { get { return Books[279]; } set { Books[279] = value; }}
			public static clBookType UndergroundCyclops { get { return Books[280]; } set { Books[280] = value; }}
			public static clBookType AllFishesOfRund { get { return Books[281]; } set { Books[281] = value; }}
			public static clBookType MoralityOfCreation { get { return Books[282]; } set { Books[282] = value; }}
			public static clBookType BoneCreatureCreation { get { return Books[283]; } set { Books[283] = value; }}
			public static clBookType ArtOfFishing { get { return Books[284]; } set { Books[284] = value; }}
			public static clBookType AnimalTracks { get { return Books[285]; } set { Books[285] = value; }}
			public static clBookType MushroomEatersCreation { get { return Books[286]; } set { Books[286] = value; }}
			public static clBookType LivingSentientWeapon { get { return Books[287]; } set { Books[287] = value; }}
			public static clBookType InformalUsageOfHumans { get { return Books[288]; } set { Books[288] = value; }}
			public static clBookType AdvantageOfEliminatingNonhumans { get { return Books[289]; } set { Books[289] = value; }}
			public static clBookType TerribleEffectOfMagicOnAnimals { get { return Books[290]; } set { Books[290] = value; }}
			public static clBookType NaturalLoveToMermaids { get { return Books[291]; } set { Books[291] = value; }}
			public static clBookType WhatHideRuins { get { return Books[292]; } set { Books[292] = value; }}
			public static clBookType MeaningOfFreedomForArtificialRaces { get { return Books[293]; } set { Books[293] = value; }}
			public static clBookType BehaviorControlForLesserCreatures { get { return Books[294]; } set { Books[294] = value; }}
			public static clBookType TreesThatWillLiveForThousandsYears { get { return Books[295]; } set { Books[295] = value; }}
			public static clBookType ReproductionOfForestCats { get { return Books[296]; } set { Books[296] = value; }}
			public static clBookType AnatomyOfMushroomeater { get { return Books[297]; } set { Books[297] = value; }}
			public static clBookType SketchesOfUnknownBeasts { get { return Books[298]; } set { Books[298] = value; }}
			public static clBookType AnalysisOfSpiderRemains { get { return Books[299]; } set { Books[299] = value; }}
			/// <summary>
			/// Indexes rise by exactly one per property from the top of this class, so a property's
			/// place in the list gives its index: the k-th property reads Books[233 + k]. For
			/// example, EmperorErnisLife is the 67th and reads Books[234 + 66] = Books[300].
			/// Keeping that one-step order makes a skipped or repeated number easy to spot.
			/// </summary>
			public static clBookType EmperorErnisLife { get { return Books[300]; } set { Books[300] = value; }}
			public static clBookType ObituariesOfFamousPeople { get { return Books[301]; } set { Books[301] = value; }}
			public static clBookType GuildPrices { get { return Books[302]; } set { Books[302] = value; }}
			public static clBookType InquisitionDefender { get { return Books[303]; } set { Books[303] = value; }}
			public static clBookType ReasonableAdvices { get { return Books[304]; } set { Books[304] = value; }}
			public static clBookType SecretsOfMyLords { get { return Books[305]; } set { Books[305] = value; }}
			public static clBookType InquisitorsLie { get { return Books[306]; } set { Books[306] = value; }}
			public static clBookType PathToCityCouncil { get { return Books[307]; } set { Books[307] = value; }}
			public static clBookType UnpaidDebts { get { return Books[308]; } set { Books[308] = value; }}
			public static clBookType WesternTribesOrganization { get { return Books[309]; } set { Books[309] = value; }}
			public static clBookType ActionsForSurvival { get { return Books[310]; } set { Books[310] = value; }}
			public static clBookType EffectiveManagment { get { return Books[311]; } set { Books[311] = value; }}
			public static clBookType IndecentActions { get { return Books[312]; } set { Books[312] = value; }}
			public static clBookType OutlawsOnMyLand { get { return Books[313]; } set { Books[313] = value; }}
			public static clBookType HowToGamble { get { return Books[314]; } set { Books[314] = value; }}
			public static clBookType GuildMageTheBestPlace { get { return Books[315]; } set { Books[315] = value; }}
			public static clBookType MagesResponsibility { get { return Books[316]; } set { Books[316] = value; }}
			public static clBookType PunishmentForForbiddenKnowledge { get { return Books[317]; } set { Books[317] = value; }}
			public static clBookType WhyAvoidMages { get { return Books[318]; } set { Books[318] = value; }}
			public static clBookType ImproperActionsOfMages { get { return Books[319]; } set { Books[319] = value; }}
			public static clBookType MeetingAMage { get { return Books[320]; } set { Books[320] = value; }}
			public static clBookType HowToFindAndDefeatMages { get { return Books[321]; } set { Books[321] = value; }}
			public static clBookType AfterlifeForMages { get { return Books[322]; } set { Books[322] = value; }}
			public static clBookType AncientEvilMagic { get { return Books[323]; } set { Books[323] = value; }}
			public static clBookType BirthOfHumanEmpire { get { return Books[324]; } set { Books[324] = value; }}
			public static clBookType GloriousHistoryOfTheLegion { get { return Books[325]; } set { Books[325] = value; }}
			public static clBookType WhyRunawayMagesDeserveDeath { get { return Books[326]; } set { Books[326] = value; }}
			public static clBookType WhatGoodAndBadInHonesty { get { return Books[327]; } set { Books[327] = value; }}
			public static clBookType HowToOvercomeLazinessInDisciples { get { return Books[328]; } set { Books[328] = value; }}
			public static clBookType WhyWealthIsBad { get { return Books[329]; } set { Books[329] = value; }}
			/// <summary>
			/// The hard-coded number is the only link between a name and a book. If the order in
			/// which Books is filled changes, every name past the change silently points at a
			/// different element, and the code still compiles.
			/// </summary>
			public static clBookType WildLandsAndHabitants { get { return Books[330]; } set { Books[330] = value; }}
			public static clBookType RiversOfRund { get { return Books[331]; } set { Books[331] = value; }}
			public static clBookType SecondExpeditionResults { get { return Books[332]; } set { Books[332] = value; }}
			public static clBookType ArmySelfReliance { get { return Books[333]; } set { Books[333] = value; }}
			public static clBookType MyVisitToRustedForest { get { return Books[334]; } set { Books[334] = value; }}
			public static clBookType GuideOfRund { get { return Books[335]; } set { Books[335] = value; }}
			public static clBookType GuideOfBestTaverns { get { return Books[336]; } set { Books[336] = value; }}
			public static clBookType AboutPortals { get { return Books[337]; } set { Books[337] = value; }}
			public static clBookType TruthAboutTravelMagic { get { return Books[338]; } set { Books[338] = value; }}
			public static clBookType BeautyOfOurSwamps { get { return Books[339]; } set { Books[339] = value; }}
			public static clBookType HowMageUsefulInTravels { get { return Books[340]; } set { Books[340] = value; }}
			public static clBookType RestrictionsOfMagicUseInTravels { get { return Books[341]; } set { Books[341] = value; }}
			public static clBookType NightCampsForTravelers { get { return Books[342]; } set { Books[342] = value; }}
			public static clBookType HelpToTravelersWithBarriers { get { return Books[343]; } set { Books[343] = value; }}
			public static clBookType BlackPoolsWay { get { return Books[344]; } set { Books[344] = value; }}
			public static clBookType PoisonedForest { get { return Books[345]; } set { Books[345] = value; }}
			public static clBookType AdditionToAtlasOfRund { get { return Books[346]; } set { Books[346] = value; }}
			public static clBookType ReliableAtlasOfRund { get { return Books[347]; } set { Books[347] = value; }}
			public static clBookType HowToSurviveInAncientForest { get { return Books[348]; } set { Books[348] = value; }}
			public static clBookType StrangeThingsOfWest { get { return Books[349]; } set { Books[349] = value; }}
			public static clBookType MyFindingsInWildlands { get { return Books[350]; } set { Books[350] = value; }}
			public static clBookType KnownLandsOfRund { get { return Books[351]; } set { Books[351] = value; }}
			public static clBookType TwentyYearsHomeless { get { return Books[352]; } set { Books[352] = value; }}
			public static clBookType WestBarbariansCalendar { get { return Books[353]; } set { Books[353] = value; }}
			public static clBookType ForThoseWhoLostInForest { get { return Books[354]; } set { Books[354] = value; }}
			public static clBookType HowFindSettlementWatchingInsects { get { return Books[355]; } set { Books[355] = value; }}
			public static clBookType OrientationInSpacePhysicalAndNonmaterial { get { return Books[356]; } set { Books[356] = value; }}
			public static clBookType WhereCanLeadSkyMap { get { return Books[357]; } set { Books[357] = value; }}
			public static clBookType FindYourselfAndPlaceInRund { get { return Books[358]; } set { Books[358] = value; }}
			public static clBookType HowUseArchaicWayOfMovement { get { return Books[359]; } set { Books[359] = value; }}
			/// <summary>
			/// The setter accepts any clBookType reference, including null, and does not compare it
			/// with the value it replaces. Assigning null here leaves Books[360] empty, and any
			/// caller that then reads AmberOfUnconsciousness and dereferences it gets a
			/// NullReferenceException.
			/// </summary>
			public static clBookType AmberOfUnconsciousness { get { return Books[360]; } set { Books[360] = value; }}
			public static clBookType BeautifulFaceInWall { get { return Books[361]; } set { Books[361] = value; }}
			public static clBookType OldTowerHeiress { get { return Books[362]; } set { Books[362] = value; }}
			public static clBookType BelongingSeason { get { return Books[363]; } set { Books[363] = value; }}
			public static clBookType NightCaptive { get { return Books[364]; } set { Books[364] = value; }}
			public static clBookType IrenTheWorldFriend { get { return Books[365]; } set { Books[365] = value; }}
			public static clBookType MaskInCradle { get { return Books[366]; } set { Books[366] = value; }}
			public static clBookType PranksOfMySisters { get { return Books[367]; } set { Books[367] = value; }}
			public static clBookType StrangeMurderOnHuntersFair { get { return Books[368]; } set { Books[368] = value; }}
			public static clBookType HealersCry { get { return Books[369]; } set { Books[369] = value; }}
			public static clBookType DeathOfHealerTuita { get { return Books[370]; } set { Books[370] = value; }}
			public static clBookType MisteryOfUglyStranger { get { return Books[371]; } set { Books[371] = value; }}
			public static clBookType UncurableScars { get { return Books[372]; } set { Books[372] = value; }}
			public static clBookType EvilFlowers { get { return Books[373]; } set { Books[373] = value; }}
			public static clBookType TwoStacksOfHerbs { get { return Books[374]; } set { Books[374] = value; }}
			public static clBookType SimpleSongs { get { return Books[375]; } set { Books[375] = value; }}
			public static clBookType DreadfulTower { get { return Books[376]; } set { Books[376] = value; }}
			public static clBookType RedAmulet { get { return Books[377]; } set { Books[377] = value; }}
			public static clBookType TravelThroughDistortedLands { get { return Books[378]; } set { Books[378] = value; }}
			public static clBookType MindRebellion { get { return Books[379]; } set { Books[379] = value; }}
			public static clBookType BlindInd { get { return Books[380]; } set { Books[380] = value; }}
			public static clBookType BrothersStories { get { return Books[381]; } set { Books[381] = value; }}
			public static clBookType EmperorSmile { get { return Books[382]; } set { Books[382] = value; }}
			public static clBookType StoriesOfSouthRund { get { return Books[383]; } set { Books[383] = value; }}
			public static clBookType FunnyStoriesJokes { get { return Books[384]; } set { Books[384] = value; }}
			public static clBookType FavoriteSongLordVeseren { get { return Books[385]; } set { Books[385] = value; }}
			/// <summary>
			/// No two properties in this run share an index. Writing through one name therefore
			/// never changes what another name in this class returns. Two names on one index would
			/// alias a single element, so any new entry needs a number not already used here.
			/// </summary>
			public static clBookType AmberDawnOverOcean { get { return Books[386]; } set { Books[386] = value; }}
			public static clBookType BeautyOfWords { get { return Books[387]; } set { Books[387] = value; }}
			public static clBookType UnfinishedPoem { get { return Books[388]; } set { Books[388] = value; }}
			public static clBookType ForestLord { get { return Books[389]; } set { Books[389] = value; }}
			public static clBookType CroockedBowBeautifulArrow { get { return Books[390]; } set { Books[390] = value; }}
			public static clBookType StairsOfDeath { get { return Books[391]; } set { Books[391] = value; }}
			public static clBookType ForbiddenFriendship { get { return Books[392]; } set { Books[392] = value; }}
			public static clBookType PricelessDefender { get { return Books[393]; } set { Books[393] = value; }}
			public static clBookType IntentionsWithoutHope { get { return Books[394]; } set { Books[394] = value; }}
			public static clBookType LullabiesRund { get { return Books[395]; } set { Books[395] = value; }}
			public static clBookType RenKillerRenLover { get { return Books[396]; } set { Books[396] = value; }}
			public static clBookType PoetVocation { get { return Books[397]; } set { Books[397] = value; }}
			public static clBookType WhiteMinstrel { get { return Books[398]; } set { Books[398] = value; }}
			public static clBookType MaskedLegend { get { return Books[399]; } set { Books[399] = value; }}
			public static clBookType SulvaraForestCat { get { return Books[400]; } set { Books[400] = value; }}
			public static clBookType MushroomeaterChild { get { return Books[401]; } set { Books[401] = value; }}
			public static clBookType HuntersOfPast { get { return Books[402]; } set { Books[402] = value; }}
			public static clBookType FriendsWorms { get { return Books[403]; } set { Books[403] = value; }}
			public static clBookType HunterReputation { get { return Books[404]; } set { Books[404] = value; }}
			public static clBookType GeorTasljuk { get { return Books[405]; } set { Books[405] = value; }}
			public static clBookType BanditsArrow { get { return Books[406]; } set { Books[406] = value; }}
			public static clBookType RamusUnlucky { get { return Books[407]; } set { Books[407] = value; }}
			public static clBookType MaidOfDeceptionMaidOfLove { get { return Books[408]; } set { Books[408] = value; }}
			public static clBookType LifeWithDeath { get { return Books[409]; } set { Books[409] = value; }}
			public static clBookType TricksOfGaminVai { get { return Books[410]; } set { Books[410] = value; }}
			public static clBookType TroublesInTavern { get { return Books[411]; } set { Books[411] = value; }}
			public static clBookType UnluckyTravellerVaren { get { return Books[412]; } set { Books[412] = value; }}
			public static clBookType SunOfWildLands { get { return Books[413]; } set { Books[413] = value; }}
			public static clBookType TravelToFountainOfLove { get { return Books[414]; } set { Books[414] = value; }}
			public static clBookType SoldiersInNight { get { return Books[415]; } set { Books[415] = value; }}
			/// <summary>
			/// LongWayOfPrisoner uses the highest book index in this class, 416. Reaching it needs
			/// a Books collection with at least 417 positions (0 through 416). A shorter collection
			/// fails only when this property, or another one past the collection's end, is actually
			/// accessed, not when the class is loaded.
			/// </summary>
			public static clBookType LongWayOfPrisoner { get { return Books[416]; } set { Books[416] = value; }}
		}
		/// <summary>
		/// EquipmentSlots_Obj maps 13 names onto EquipmentSlots[0] through EquipmentSlots[12],
		/// contiguous from zero. Any use of the last name needs at least 13 positions in the
		/// collection. The class is not partial, so these 13 properties are all the named slots it
		/// has.
		/// </summary>
		public static class EquipmentSlots_Obj
		{
			/// <summary>
			/// Dress reads and writes EquipmentSlots[0]. Assigning a slot object here replaces
			/// position 0 for every caller, including code that looks slots up by number, because
			/// the property holds no copy of its own.
			/// </summary>
			public static clEquipmentSlot Dress { get { return EquipmentSlots[0]; } set { EquipmentSlots[0] = value; }}
			public static clEquipmentSlot Cloak { get { return EquipmentSlots[1]; } set { EquipmentSlots[1] = value; }}
			public static clEquipmentSlot Boots { get { return EquipmentSlots[2]; } set { EquipmentSlots[2] = value; }}
			public static clEquipmentSlot Gloves { get { return EquipmentSlots[3]; } set { EquipmentSlots[3] = value; }}
			/// <summary>
			/// MeleeWeapon and RangedWeapon sit at 4 and 5 as two separate slots. A value written
			/// through one name cannot appear under the other, because each name forwards to its
			/// own index.
			/// </summary>
			public static clEquipmentSlot MeleeWeapon { get { return EquipmentSlots[4]; } set { EquipmentSlots[4] = value; }}
			public static clEquipmentSlot RangedWeapon { get { return EquipmentSlots[5]; } set { EquipmentSlots[5] = value; }}
			public static clEquipmentSlot Shield { get { return EquipmentSlots[6]; } set { EquipmentSlots[6] = value; }}
			public static clEquipmentSlot Jewelry { get { return EquipmentSlots[7]; } set { EquipmentSlots[7] = value; }}
			public static clEquipmentSlot Backpack { get { return EquipmentSlots[8]; } set { EquipmentSlots[8] = value; }}
			/// <summary>
			/// Only the position counts, not the name. Inserting a new slot before index 9 in the
			/// collection would move Sleep, Body, Neck and Head onto elements other than the ones
			/// they name now, with no error from these accessors.
			/// </summary>
			public static clEquipmentSlot Sleep { get { return EquipmentSlots[9]; } set { EquipmentSlots[9] = value; }}
			public static clEquipmentSlot Body { get { return EquipmentSlots[10]; } set { EquipmentSlots[10] = value; }}
			public static clEquipmentSlot Neck { get { return EquipmentSlots[11]; } set { EquipmentSlots[11] = value; }}
			/// <summary>
			/// Head at 12 is the highest equipment index used here. Adding a slot after it means
			/// extending the collection to 14 positions and giving the new name index 13, so the
			/// contiguous numbering is kept.
			/// </summary>
			public static clEquipmentSlot Head { get { return EquipmentSlots[12]; } set { EquipmentSlots[12] = value; }}
		}
		/// <summary>
		/// Loot_Obj applies the same pattern to the Loot collection. Its four names cover positions
		/// 0 through 3 with no gaps, so Loot must hold at least four tables before HiddenCache, the
		/// highest, can be read or written.
		/// </summary>
		public static class Loot_Obj
		{
			/// <summary>
			/// If a table t is assigned to DeadBodyBasic, it is stored at Loot[0]. From then on,
			/// both Loot_Obj.DeadBodyBasic and a direct Loot[0] return t until something writes
			/// that position again.
			/// </summary>
			public static clLootTable DeadBodyBasic { get { return Loot[0]; } set { Loot[0] = value; }}
			public static clLootTable CatacombsSearch { get { return Loot[1]; } set { Loot[1] = value; }}
			public static clLootTable WoundedPersonReward { get { return Loot[2]; } set { Loot[2] = value; }}
			/// <summary>
			/// As with the other accessors, the getter returns whatever Loot[3] holds, null
			/// included. The setter overwrites that position without keeping or returning the
			/// previous table, so the old reference is gone from this slot once it is replaced.
			/// </summary>
			public static clLootTable HiddenCache { get { return Loot[3]; } set { Loot[3] = value; }}
		}
		public static partial class Biomes_Obj
		{
			/// <summary>
			/// Biomes_Obj names Biomes positions 0 and 1. Reading Plain evaluates Biomes[0], and
			/// assigning to it stores the value at Biomes[0], so the collection must hold at least
			/// one biome for this name and two for AncientForest.
			/// </summary>
			public static clBiomeType Plain { get { return Biomes[0]; } set { Biomes[0] = value; }}
			/// <summary>
			/// AncientForest is bound to index 1, not to a particular biome object. If the Biomes
			/// collection is filled in a different order, this name returns whichever biome ends up
			/// second, and no check here notices the change.
			/// </summary>
			public static clBiomeType AncientForest { get { return Biomes[1]; } set { Biomes[1] = value; }}
		}
	}
}
