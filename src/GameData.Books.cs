/*
 * Gives names to fixed slots of the shared GameData.Books collection, so callers can refer to a
 * book by name instead of by number. Each static property has a getter that reads one literal
 * index and a setter that writes that same index. The indices here run without gaps from 33
 * through 233, one property per index, with none repeated. The properties hold no state of their
 * own, so a value set through a name is the same one that any code indexing that slot sees, and
 * the reverse also holds. Reads depend on GameData.Books already holding an element at the index
 * asked for.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class Books_Obj
        {
            /// <summary>
            /// MosaicOfSpells starts this run at index 33. Both accessors use the same literal, so
            /// a value assigned here is read back by this getter and by any code that indexes
            /// GameData.Books[33] directly. Books_Obj caches nothing, so there is no copy that
            /// could fall out of sync with the collection.
            /// </summary>
            public static clBookType MosaicOfSpells { get { return GameData.Books[33]; } set { GameData.Books[33] = value; } }
            /// <summary>
            /// From here on, each property's index is one more than the index of the property above
            /// it. A property's slot is therefore 33 plus its position in this list, counting from
            /// zero. ExquisiteClothing is at position 1, so its slot is 34.
            /// </summary>
            public static clBookType ExquisiteClothing { get { return GameData.Books[34]; } set { GameData.Books[34] = value; } }
            public static clBookType UsefulFabric { get { return GameData.Books[35]; } set { GameData.Books[35] = value; } }
            public static clBookType HowForgeAir { get { return GameData.Books[36]; } set { GameData.Books[36] = value; } }
            /// <summary>
            /// The getter and setter must carry the same number. If they differed, for example get
            /// 37 and set 38, a value written through WhisperOfSteel would land on the next book,
            /// and reading WhisperOfSteel back would not return it.
            /// </summary>
            public static clBookType WhisperOfSteel { get { return GameData.Books[37]; } set { GameData.Books[37] = value; } }
            public static clBookType CeremonialDaggersCreation { get { return GameData.Books[38]; } set { GameData.Books[38] = value; } }
            public static clBookType ItemCreationWithFoul { get { return GameData.Books[39]; } set { GameData.Books[39] = value; } }
            /// <summary>
            /// The index is a literal and is not worked out from the name. If the order in which
            /// elements are placed into GameData.Books changes, BasicOfArtificing will return
            /// whatever now sits at slot 40, and nothing will fail to compile. The numbers here and
            /// the order of the collection have to be changed together.
            /// </summary>
            public static clBookType BasicOfArtificing { get { return GameData.Books[40]; } set { GameData.Books[40] = value; } }
            public static clBookType SelfPropelledMachines { get { return GameData.Books[41]; } set { GameData.Books[41] = value; } }
            /// <summary>
            /// Renaming this property, or any other, changes only the identifier that callers use.
            /// The book stored at slot 42 stays where it is, and every caller that uses the old
            /// name has to be updated.
            /// </summary>
            public static clBookType MisteriesOfGemstones { get { return GameData.Books[42]; } set { GameData.Books[42] = value; } }
            public static clBookType SpecialSpire { get { return GameData.Books[43]; } set { GameData.Books[43] = value; } }
            public static clBookType PhilosophyOfArtificing { get { return GameData.Books[44]; } set { GameData.Books[44] = value; } }
            /// <summary>
            /// This is a worked check of the index rule: EnslavingMindsWithJewelry is at position
            /// 12 of the run, and 33 + 12 = 45, which matches the literal used by both accessors.
            /// </summary>
            public static clBookType EnslavingMindsWithJewelry { get { return GameData.Books[45]; } set { GameData.Books[45] = value; } }
            public static clBookType ArchitectureOfDrownersDwellings { get { return GameData.Books[46]; } set { GameData.Books[46] = value; } }
            public static clBookType TrinketsIMade { get { return GameData.Books[47]; } set { GameData.Books[47] = value; } }
            public static clBookType GemstoneCutting { get { return GameData.Books[48]; } set { GameData.Books[48] = value; } }
            public static clBookType PatternsAndGoldPainting { get { return GameData.Books[49]; } set { GameData.Books[49] = value; } }
            /// <summary>
            /// Nothing is validated in either direction. The getter returns whatever is stored at
            /// slot 50 as it is, and the setter stores whatever value it is given.
            /// </summary>
            public static clBookType SavingAndReproducingSounds { get { return GameData.Books[50]; } set { GameData.Books[50] = value; } }
            public static clBookType TypesOfSmithingHammers { get { return GameData.Books[51]; } set { GameData.Books[51] = value; } }
            public static clBookType SecretsOfMetalForgingWithHammer { get { return GameData.Books[52]; } set { GameData.Books[52] = value; } }
            public static clBookType ClothesForAllSeasons { get { return GameData.Books[53]; } set { GameData.Books[53] = value; } }
            public static clBookType PossibilityToBreakConnectionWithSpire { get { return GameData.Books[54]; } set { GameData.Books[54] = value; } }
            /// <summary>
            /// Assigning to a property replaces the element held at that slot of the shared
            /// collection, in this case slot 55. It does not edit the book that was there before,
            /// and any code that kept a reference to the old element still holds that old element.
            /// </summary>
            public static clBookType HowToCraftCursedItem { get { return GameData.Books[55]; } set { GameData.Books[55] = value; } }
            public static clBookType HowFindNameOfBuilder { get { return GameData.Books[56]; } set { GameData.Books[56] = value; } }
            public static clBookType WhyPeopleNeedClothes { get { return GameData.Books[57]; } set { GameData.Books[57] = value; } }
            public static clBookType CreationOfCharmedItems { get { return GameData.Books[58]; } set { GameData.Books[58] = value; } }
            public static clBookType ProcessingAndStorageMaterials { get { return GameData.Books[59]; } set { GameData.Books[59] = value; } }
            /// <summary>
            /// The properties are static, so no instance of Books_Obj is needed. A write through
            /// PleasureOfMeleeCombat therefore affects slot 60 for every part of the program at
            /// once.
            /// </summary>
            public static clBookType PleasureOfMeleeCombat { get { return GameData.Books[60]; } set { GameData.Books[60] = value; } }
            public static clBookType GreatestBattles { get { return GameData.Books[61]; } set { GameData.Books[61] = value; } }
            public static clBookType ChronicleOfStormBattle { get { return GameData.Books[62]; } set { GameData.Books[62] = value; } }
            /// <summary>
            /// HowStopBarbarians sits at position 30, and 33 + 30 = 63. A check like this against
            /// the position shows quickly whether an edited line has broken the run of consecutive
            /// indices.
            /// </summary>
            public static clBookType HowStopBarbarians { get { return GameData.Books[63]; } set { GameData.Books[63] = value; } }
            public static clBookType LanguageOfBlades { get { return GameData.Books[64]; } set { GameData.Books[64] = value; } }
            public static clBookType LegionsExamples { get { return GameData.Books[65]; } set { GameData.Books[65] = value; } }
            public static clBookType HumanAreInferiorRace { get { return GameData.Books[66]; } set { GameData.Books[66] = value; } }
            /// <summary>
            /// Because Books_Obj is partial, a property declared in any other declaration of it
            /// shares the same set of member names, and a repeated name is a compile error. A
            /// repeated index, by contrast, compiles without complaint and makes two names alias a
            /// single slot.
            /// </summary>
            public static clBookType DemonsSummonControl { get { return GameData.Books[67]; } set { GameData.Books[67] = value; } }
            public static clBookType MainSecretsOfBattleMagic { get { return GameData.Books[68]; } set { GameData.Books[68] = value; } }
            public static clBookType HuntOnHumans { get { return GameData.Books[69]; } set { GameData.Books[69] = value; } }
            public static clBookType LettersOfLordViten { get { return GameData.Books[70]; } set { GameData.Books[70] = value; } }
            public static clBookType TwoTowersOneWinner { get { return GameData.Books[71]; } set { GameData.Books[71] = value; } }
            public static clBookType EndOfForgiveness { get { return GameData.Books[72]; } set { GameData.Books[72] = value; } }
            /// <summary>
            /// If two names ever pointed at the same index, 73 for example, then setting one name
            /// would change what the other returns. Keeping exactly one name per index is what lets
            /// each name stand for exactly one book.
            /// </summary>
            public static clBookType PossessionTheSky { get { return GameData.Books[73]; } set { GameData.Books[73] = value; } }
            public static clBookType EvilSteps { get { return GameData.Books[74]; } set { GameData.Books[74] = value; } }
            public static clBookType CapturingMagicSource { get { return GameData.Books[75]; } set { GameData.Books[75] = value; } }
            public static clBookType MagicOfAncientBattles { get { return GameData.Books[76]; } set { GameData.Books[76] = value; } }
            public static clBookType PickaxeBestWeaponAgainstPanzerlings { get { return GameData.Books[77]; } set { GameData.Books[77] = value; } }
            public static clBookType NonHumansAndTackticsAgainstThem { get { return GameData.Books[78]; } set { GameData.Books[78] = value; } }
            /// <summary>
            /// BetterToDieThanUseMagic reads and writes slot 79, which is position 46 (33 + 46 =
            /// 79). Its value depends only on that slot and on no other property in this class.
            /// </summary>
            public static clBookType BetterToDieThanUseMagic { get { return GameData.Books[79]; } set { GameData.Books[79] = value; } }
            public static clBookType SimplephysicalExercises { get { return GameData.Books[80]; } set { GameData.Books[80] = value; } }
            public static clBookType BeautyAndBenefitsOfDrillTraining { get { return GameData.Books[81]; } set { GameData.Books[81] = value; } }
            public static clBookType HowToWinWithSmallSquad { get { return GameData.Books[82]; } set { GameData.Books[82] = value; } }
            public static clBookType ConsequencesOfCarelessAttitude { get { return GameData.Books[83]; } set { GameData.Books[83] = value; } }
            public static clBookType DeliberationHumanityFinishingSoldiers { get { return GameData.Books[84]; } set { GameData.Books[84] = value; } }
            /// <summary>
            /// Reading WeatherAsWeapon performs exactly one lookup, GameData.Books[85], and does no
            /// other work. It costs the same as indexing the collection directly, so callers can
            /// use the name in loops without any concern about speed.
            /// </summary>
            public static clBookType WeatherAsWeapon { get { return GameData.Books[85]; } set { GameData.Books[85] = value; } }
            public static clBookType VictoriesOfMyLegions { get { return GameData.Books[86]; } set { GameData.Books[86] = value; } }
            public static clBookType RisksToWhichMageIsExposedInBattle { get { return GameData.Books[87]; } set { GameData.Books[87] = value; } }
            public static clBookType HowVictoryCanTurnIntoDefeat { get { return GameData.Books[88]; } set { GameData.Books[88] = value; } }
            public static clBookType AbsoluteShield { get { return GameData.Books[89]; } set { GameData.Books[89] = value; } }
            public static clBookType PossibilityToExistInMultipleSpires { get { return GameData.Books[90]; } set { GameData.Books[90] = value; } }
            /// <summary>
            /// MagicGift uses slot 91. The name is only an alias, so code that iterates over
            /// GameData.Books by index will reach this same element at position 91, whether or not
            /// it ever uses the property.
            /// </summary>
            public static clBookType MagicGift { get { return GameData.Books[91]; } set { GameData.Books[91] = value; } }
            public static clBookType DestroyMages { get { return GameData.Books[92]; } set { GameData.Books[92] = value; } }
            public static clBookType MagicSources { get { return GameData.Books[93]; } set { GameData.Books[93] = value; } }
            public static clBookType SleepMeditation { get { return GameData.Books[94]; } set { GameData.Books[94] = value; } }
            public static clBookType TruthAboutRituals { get { return GameData.Books[95]; } set { GameData.Books[95] = value; } }
            public static clBookType HowKillMage { get { return GameData.Books[96]; } set { GameData.Books[96] = value; } }
            public static clBookType MasteryOfSorcery { get { return GameData.Books[97]; } set { GameData.Books[97] = value; } }
            public static clBookType UncrossableLine { get { return GameData.Books[98]; } set { GameData.Books[98] = value; } }
            public static clBookType InternalSight { get { return GameData.Books[99]; } set { GameData.Books[99] = value; } }
            /// <summary>
            /// This is another check on the run: WhatMagesShouldKnow is at position 67, and 33 + 67
            /// = 100. The property in the middle of the file still lines up with the rule that the
            /// first one sets.
            /// </summary>
            public static clBookType WhatMagesShouldKnow { get { return GameData.Books[100]; } set { GameData.Books[100] = value; } }
            public static clBookType BasicsMagicControl { get { return GameData.Books[101]; } set { GameData.Books[101] = value; } }
            public static clBookType HowLongMagesAllowedMeditate { get { return GameData.Books[102]; } set { GameData.Books[102] = value; } }
            public static clBookType ConnectionMagicMeditation { get { return GameData.Books[103]; } set { GameData.Books[103] = value; } }
            public static clBookType HowToOvercomeForbiddenDesires { get { return GameData.Books[104]; } set { GameData.Books[104] = value; } }
            /// <summary>
            /// InevitableDeathMagesWithoutControl maps to slot 105. Any code that sets this
            /// property replaces the book at that slot for every reader in the program; there is no
            /// per-caller copy and no way to undo the change.
            /// </summary>
            public static clBookType InevitableDeathMagesWithoutControl { get { return GameData.Books[105]; } set { GameData.Books[105] = value; } }
            public static clBookType RightToLive { get { return GameData.Books[106]; } set { GameData.Books[106] = value; } }
            public static clBookType HowToBecomeMyDisciple { get { return GameData.Books[107]; } set { GameData.Books[107] = value; } }
            public static clBookType ThroughWallOfMadness { get { return GameData.Books[108]; } set { GameData.Books[108] = value; } }
            public static clBookType HowToResistMagicAllurement { get { return GameData.Books[109]; } set { GameData.Books[109] = value; } }
            public static clBookType RitualsAndTheirForce { get { return GameData.Books[110]; } set { GameData.Books[110] = value; } }
            public static clBookType TheoriesOfOriginOfMagic { get { return GameData.Books[111]; } set { GameData.Books[111] = value; } }
            public static clBookType InterwinedThreadsOfInsanity { get { return GameData.Books[112]; } set { GameData.Books[112] = value; } }
            /// <summary>
            /// FrozenFlameAndOtherFocusesWithTime is tied to slot 113. The name says nothing about
            /// what the stored book contains, because the lookup goes purely by number.
            /// </summary>
            public static clBookType FrozenFlameAndOtherFocusesWithTime { get { return GameData.Books[113]; } set { GameData.Books[113] = value; } }
            public static clBookType MagesMastersOrSlavesOfSpires { get { return GameData.Books[114]; } set { GameData.Books[114] = value; } }
            public static clBookType ThoughtsReading { get { return GameData.Books[115]; } set { GameData.Books[115] = value; } }
            public static clBookType SpyReveal { get { return GameData.Books[116]; } set { GameData.Books[116] = value; } }
            public static clBookType BloodAgreements { get { return GameData.Books[117]; } set { GameData.Books[117] = value; } }
            public static clBookType IndestructibilityOfMagic { get { return GameData.Books[118]; } set { GameData.Books[118] = value; } }
            public static clBookType MistakeOfNeglectingMeditation { get { return GameData.Books[119]; } set { GameData.Books[119] = value; } }
            /// <summary>
            /// ChestLocks is at position 87, and 33 + 87 = 120. Inserting a property above this
            /// line without renumbering everything below would leave the list out of step with this
            /// rule, even though each line on its own would still compile.
            /// </summary>
            public static clBookType ChestLocks { get { return GameData.Books[120]; } set { GameData.Books[120] = value; } }
            public static clBookType SpireSpying { get { return GameData.Books[121]; } set { GameData.Books[121] = value; } }
            public static clBookType MagicTrapsDisarm { get { return GameData.Books[122]; } set { GameData.Books[122] = value; } }
            public static clBookType DurableGolems { get { return GameData.Books[123]; } set { GameData.Books[123] = value; } }
            public static clBookType DoorInIce { get { return GameData.Books[124]; } set { GameData.Books[124] = value; } }
            public static clBookType AmazingPlacesToHideMoney { get { return GameData.Books[125]; } set { GameData.Books[125] = value; } }
            public static clBookType SmokeGuards { get { return GameData.Books[126]; } set { GameData.Books[126] = value; } }
            public static clBookType SavingMeatGrain { get { return GameData.Books[127]; } set { GameData.Books[127] = value; } }
            /// <summary>
            /// MirrorsInRituals reads and writes slot 128. As with every entry in this class, the
            /// getter returns the current content of the slot at the moment it is called, so it
            /// reflects any earlier assignment made through the collection directly.
            /// </summary>
            public static clBookType MirrorsInRituals { get { return GameData.Books[128]; } set { GameData.Books[128] = value; } }
            public static clBookType FoulAgainstFoul { get { return GameData.Books[129]; } set { GameData.Books[129] = value; } }
            public static clBookType HelpToGoodPeople { get { return GameData.Books[130]; } set { GameData.Books[130] = value; } }
            public static clBookType AllowedDomesticFoul { get { return GameData.Books[131]; } set { GameData.Books[131] = value; } }
            public static clBookType MySpire { get { return GameData.Books[132]; } set { GameData.Books[132] = value; } }
            public static clBookType CleanMagic { get { return GameData.Books[133]; } set { GameData.Books[133] = value; } }
            public static clBookType ImpossiblePossibilitiesOfDomesticMagic { get { return GameData.Books[134]; } set { GameData.Books[134] = value; } }
            public static clBookType RobbersInHouse { get { return GameData.Books[135]; } set { GameData.Books[135] = value; } }
            public static clBookType DomesticForbiddenKnowledge { get { return GameData.Books[136]; } set { GameData.Books[136] = value; } }
            /// <summary>
            /// RainWaterWorthToDrink aliases slot 137. If this setter is given the same value that
            /// is already stored, the slot simply ends up holding that value again, and nothing
            /// else changes.
            /// </summary>
            public static clBookType RainWaterWorthToDrink { get { return GameData.Books[137]; } set { GameData.Books[137] = value; } }
            public static clBookType HowProtectHutFromFire { get { return GameData.Books[138]; } set { GameData.Books[138] = value; } }
            public static clBookType PotatoNotOnlyFoodButTool { get { return GameData.Books[139]; } set { GameData.Books[139] = value; } }
            public static clBookType KeepingAmphibiansInSpire { get { return GameData.Books[140]; } set { GameData.Books[140] = value; } }
            public static clBookType WhyImpressNeighborsWithPracticalMagic { get { return GameData.Books[141]; } set { GameData.Books[141] = value; } }
            public static clBookType PreservationAndIncreaseOfWealth { get { return GameData.Books[142]; } set { GameData.Books[142] = value; } }
            public static clBookType CharacteristicOfSpellsToCleanMagicCrystals { get { return GameData.Books[143]; } set { GameData.Books[143] = value; } }
            public static clBookType BirdDroppingsInLifeWeatherForecasting { get { return GameData.Books[144]; } set { GameData.Books[144] = value; } }
            public static clBookType ArrangementOfOrnaments { get { return GameData.Books[145]; } set { GameData.Books[145] = value; } }
            public static clBookType RepairOfDamagedArtifacts { get { return GameData.Books[146]; } set { GameData.Books[146] = value; } }
            public static clBookType MethodsToPreventEscapesAndSabotage { get { return GameData.Books[147]; } set { GameData.Books[147] = value; } }
            public static clBookType WhatJobCanChildrenAndTeensDo { get { return GameData.Books[148]; } set { GameData.Books[148] = value; } }
            public static clBookType HouseholdInstructionsForDummies { get { return GameData.Books[149]; } set { GameData.Books[149] = value; } }
            /// <summary>
            /// MetalEvolution is at position 117, and 33 + 117 = 150. This marks the start of the
            /// last third of the run.
            /// </summary>
            public static clBookType MetalEvolution { get { return GameData.Books[150]; } set { GameData.Books[150] = value; } }
            public static clBookType LostSecretsOfOil { get { return GameData.Books[151]; } set { GameData.Books[151] = value; } }
            public static clBookType UnseenConsequences { get { return GameData.Books[152]; } set { GameData.Books[152] = value; } }
            public static clBookType FateInStone { get { return GameData.Books[153]; } set { GameData.Books[153] = value; } }
            public static clBookType CataclysmNature { get { return GameData.Books[154]; } set { GameData.Books[154] = value; } }
            public static clBookType FireInStone { get { return GameData.Books[155]; } set { GameData.Books[155] = value; } }
            public static clBookType IntroductionToGeology { get { return GameData.Books[156]; } set { GameData.Books[156] = value; } }
            public static clBookType CognitionOfEarthWithMagic { get { return GameData.Books[157]; } set { GameData.Books[157] = value; } }
            public static clBookType WorkWithStoneAndMetals { get { return GameData.Books[158]; } set { GameData.Books[158] = value; } }
            public static clBookType WrathLand { get { return GameData.Books[159]; } set { GameData.Books[159] = value; } }
            /// <summary>
            /// ScarsOfRund uses slot 160. Callers that need the book here can use either this name
            /// or GameData.Books[160], and the two always give the same element because they are
            /// the same lookup.
            /// </summary>
            public static clBookType ScarsOfRund { get { return GameData.Books[160]; } set { GameData.Books[160] = value; } }
            public static clBookType RundResourcesExtraction { get { return GameData.Books[161]; } set { GameData.Books[161] = value; } }
            public static clBookType AdvicesToNewGeologist { get { return GameData.Books[162]; } set { GameData.Books[162] = value; } }
            public static clBookType UnknownGeologySecrets { get { return GameData.Books[163]; } set { GameData.Books[163] = value; } }
            public static clBookType WeDestroyBasisOfOurFuture { get { return GameData.Books[164]; } set { GameData.Books[164] = value; } }
            public static clBookType ExistenceOfLiquidRocks { get { return GameData.Books[165]; } set { GameData.Books[165] = value; } }
            public static clBookType OnStrangePhenomenaOfDisplacement { get { return GameData.Books[166]; } set { GameData.Books[166] = value; } }
            public static clBookType EdibleMinerals { get { return GameData.Books[167]; } set { GameData.Books[167] = value; } }
            public static clBookType UsingDissevererToExtractOres { get { return GameData.Books[168]; } set { GameData.Books[168] = value; } }
            public static clBookType MiningBeforeAfterCataclysm { get { return GameData.Books[169]; } set { GameData.Books[169] = value; } }
            public static clBookType UndergroundMiningWithOremasters { get { return GameData.Books[170]; } set { GameData.Books[170] = value; } }
            public static clBookType SecretsMysteriesOfRocks { get { return GameData.Books[171]; } set { GameData.Books[171] = value; } }
            public static clBookType RocksFromSky { get { return GameData.Books[172]; } set { GameData.Books[172] = value; } }
            /// <summary>
            /// CreatingMountainRange maps to slot 173. Code that is looking for a free index for a
            /// new name should choose one outside 33 to 233, since every number in that range is
            /// already taken by a property in this class.
            /// </summary>
            public static clBookType CreatingMountainRange { get { return GameData.Books[173]; } set { GameData.Books[173] = value; } }
            public static clBookType TheoreticalResearchOnScoopingOcean { get { return GameData.Books[174]; } set { GameData.Books[174] = value; } }
            public static clBookType OpeningDevelopmentOfGoldDeposits { get { return GameData.Books[175]; } set { GameData.Books[175] = value; } }
            public static clBookType RocksUsefulAtHome { get { return GameData.Books[176]; } set { GameData.Books[176] = value; } }
            public static clBookType SubtletiesOfMining { get { return GameData.Books[177]; } set { GameData.Books[177] = value; } }
            public static clBookType ArrangementRoomForGrowingCrystals { get { return GameData.Books[178]; } set { GameData.Books[178] = value; } }
            public static clBookType TransformingTopsoilIntoFlatSurface { get { return GameData.Books[179]; } set { GameData.Books[179] = value; } }
            public static clBookType SleepOnPost { get { return GameData.Books[180]; } set { GameData.Books[180] = value; } }
            public static clBookType GuaranteedWaysToClean { get { return GameData.Books[181]; } set { GameData.Books[181] = value; } }
            public static clBookType MagicCurseInChildren { get { return GameData.Books[182]; } set { GameData.Books[182] = value; } }
            public static clBookType ExercisesForBodySpirit { get { return GameData.Books[183]; } set { GameData.Books[183] = value; } }
            public static clBookType MagicalWaysToProlongLife { get { return GameData.Books[184]; } set { GameData.Books[184] = value; } }
            /// <summary>
            /// UnbreakableLawsOfHealing is at position 152, and 33 + 152 = 185. The getter and the
            /// setter both use 185, which keeps this pair consistent.
            /// </summary>
            public static clBookType UnbreakableLawsOfHealing { get { return GameData.Books[185]; } set { GameData.Books[185] = value; } }
            public static clBookType InfertilityTreatment { get { return GameData.Books[186]; } set { GameData.Books[186] = value; } }
            public static clBookType SwampFever { get { return GameData.Books[187]; } set { GameData.Books[187] = value; } }
            public static clBookType TurnPersonInsideOut { get { return GameData.Books[188]; } set { GameData.Books[188] = value; } }
            public static clBookType PainlessMethodsOfHealing { get { return GameData.Books[189]; } set { GameData.Books[189] = value; } }
            public static clBookType DenialOfCrazyTheories { get { return GameData.Books[190]; } set { GameData.Books[190] = value; } }
            public static clBookType PainlessToothRemoval { get { return GameData.Books[191]; } set { GameData.Books[191] = value; } }
            public static clBookType CutleryAdvantages { get { return GameData.Books[192]; } set { GameData.Books[192] = value; } }
            public static clBookType MagicUseInHealing { get { return GameData.Books[193]; } set { GameData.Books[193] = value; } }
            public static clBookType BodyPartsAndMagic { get { return GameData.Books[194]; } set { GameData.Books[194] = value; } }
            public static clBookType IllnessNormalAndMagic { get { return GameData.Books[195]; } set { GameData.Books[195] = value; } }
            public static clBookType TurnMagicIntoHelp { get { return GameData.Books[196]; } set { GameData.Books[196] = value; } }
            public static clBookType HumanSurvivalInExtremeConditions { get { return GameData.Books[197]; } set { GameData.Books[197] = value; } }
            public static clBookType RemovingVitalOrgans { get { return GameData.Books[198]; } set { GameData.Books[198] = value; } }
            public static clBookType GreatMageResurrection { get { return GameData.Books[199]; } set { GameData.Books[199] = value; } }
            /// <summary>
            /// BenefitsOfBonesInHumanBody is at position 167, and 33 + 167 = 200, which is
            /// consistent with the rule near the end of the run as well.
            /// </summary>
            public static clBookType BenefitsOfBonesInHumanBody { get { return GameData.Books[200]; } set { GameData.Books[200] = value; } }
            public static clBookType AboutDifferencesBetwenMenAndWomen { get { return GameData.Books[201]; } set { GameData.Books[201] = value; } }
            public static clBookType AboutHumanReproduction { get { return GameData.Books[202]; } set { GameData.Books[202] = value; } }
            public static clBookType SleepAfterElixirOfYouth { get { return GameData.Books[203]; } set { GameData.Books[203] = value; } }
            public static clBookType HowLongHumanCanSurviveWithoutBreathing { get { return GameData.Books[204]; } set { GameData.Books[204] = value; } }
            public static clBookType SanitaryEffectOfMoonshine { get { return GameData.Books[205]; } set { GameData.Books[205] = value; } }
            public static clBookType MisteriesOfHealing { get { return GameData.Books[206]; } set { GameData.Books[206] = value; } }
            public static clBookType ThingsIWantToForget { get { return GameData.Books[207]; } set { GameData.Books[207] = value; } }
            public static clBookType DescriptionOfAllBodyParts { get { return GameData.Books[208]; } set { GameData.Books[208] = value; } }
            public static clBookType PunishmentForHealthDamage { get { return GameData.Books[209]; } set { GameData.Books[209] = value; } }
            public static clBookType BestDung { get { return GameData.Books[210]; } set { GameData.Books[210] = value; } }
            public static clBookType ForgottenTraditions { get { return GameData.Books[211]; } set { GameData.Books[211] = value; } }
            public static clBookType HerbsSeparation { get { return GameData.Books[212]; } set { GameData.Books[212] = value; } }
            public static clBookType AllowedKnowledgeAboutHerbalism { get { return GameData.Books[213]; } set { GameData.Books[213] = value; } }
            public static clBookType AboutPoisonAndPoisonousThings { get { return GameData.Books[214]; } set { GameData.Books[214] = value; } }
            /// <summary>
            /// BenefitsOfSmallButterflies reads and writes slot 215. Neither accessor checks bounds
            /// or does any other guarding beyond what indexing GameData.Books does itself.
            /// </summary>
            public static clBookType BenefitsOfSmallButterflies { get { return GameData.Books[215]; } set { GameData.Books[215] = value; } }
            public static clBookType FarmlingForCityDummies { get { return GameData.Books[216]; } set { GameData.Books[216] = value; } }
            public static clBookType ColorlessVisionsOfFuture { get { return GameData.Books[217]; } set { GameData.Books[217] = value; } }
            public static clBookType ColorfulVisionsOfPast { get { return GameData.Books[218]; } set { GameData.Books[218] = value; } }
            public static clBookType HowToHearPlants { get { return GameData.Books[219]; } set { GameData.Books[219] = value; } }
            public static clBookType PlantLife { get { return GameData.Books[220]; } set { GameData.Books[220] = value; } }
            public static clBookType WhatCanBeLearnedFromPlants { get { return GameData.Books[221]; } set { GameData.Books[221] = value; } }
            public static clBookType PlantsHerbsThatCanEatInsectsAndAnimals { get { return GameData.Books[222]; } set { GameData.Books[222] = value; } }
            public static clBookType GrowingUsefulHerbs { get { return GameData.Books[223]; } set { GameData.Books[223] = value; } }
            public static clBookType HerbalDecoctionsThatBringEveryoneIntoGoodness { get { return GameData.Books[224]; } set { GameData.Books[224] = value; } }
            /// <summary>
            /// DwarfTreesGrowingNearConflagration is tied to slot 225. Any reordering of
            /// GameData.Books that moves this element will silently change what the name returns,
            /// just as it would for every other entry.
            /// </summary>
            public static clBookType DwarfTreesGrowingNearConflagration { get { return GameData.Books[225]; } set { GameData.Books[225] = value; } }
            public static clBookType HerbsThatLiftUpMorale { get { return GameData.Books[226]; } set { GameData.Books[226] = value; } }
            public static clBookType HerbsOfPastPresentFuture { get { return GameData.Books[227]; } set { GameData.Books[227] = value; } }
            public static clBookType HerbalHallucinogens { get { return GameData.Books[228]; } set { GameData.Books[228] = value; } }
            public static clBookType UsingHumansToGatherWood { get { return GameData.Books[229]; } set { GameData.Books[229] = value; } }
            public static clBookType RitualsThatAccelerateForestsGrow { get { return GameData.Books[230]; } set { GameData.Books[230] = value; } }
            public static clBookType UsefulTypesOfEarthworms { get { return GameData.Books[231]; } set { GameData.Books[231] = value; } }
            public static clBookType UsingPrimrosesInLifeCookMedicine { get { return GameData.Books[232]; } set { GameData.Books[232] = value; } }
            /// <summary>
            /// RoadsidePlantsAndTheirUnexpectedProperties closes the run at slot 233, which is
            /// position 200. That gives 201 properties in all, covering indices 33 through 233 with
            /// no gaps and no repeated index.
            /// </summary>
            public static clBookType RoadsidePlantsAndTheirUnexpectedProperties { get { return GameData.Books[233]; } set { GameData.Books[233] = value; } }
        }
    }
}
