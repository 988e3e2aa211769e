/*
 * Gives named read-and-write access to fixed slots of the shared GameData collections Items,
 * ItemLegal, IngredientProperty, Recipe, ItemState and Books, so other code can write
 * GameData.Items_Obj.Salt instead of Items[133]. Each nested static class holds only properties
 * whose getter returns the element at one hard-coded index and whose setter stores a value back
 * into that same index. No state is kept here: each read goes to the collection at the moment of
 * the call, and each write changes the collection itself, so a name and its raw index always see
 * the same object. The properties depend on the collections being filled before first use and on
 * each entry sitting at the index named here. If the data's order changes, the names point at
 * different objects without any error.
 */
namespace LogicEngine
{
    /// <summary>
    /// Суммирует данные из разных файлов, а также содержит отсутствующие объекты, ссылки и т.д
    /// </summary>
    public static partial class GameData
    {
        #region кэшированные ссылки на объекты некоторых типов для быстрого доступа(из-за отсутствия именованых типов в компиляторе)
        public static partial class Items_Obj
        {
            /// <summary>
            /// The Items properties here cover indices 81 through 153 with no gaps, one name per
            /// slot, in index order. The index decides what is returned, not the name:
            /// HealersOintment reads Items[81], so if the item data puts another entry at 81, this
            /// property returns that entry. Reading it before an entry exists at 81 fails in
            /// whatever way the Items indexer fails for a missing index.
            /// </summary>
            public static clItemType HealersOintment { get { return Items[81]; } set { Items[81] = value; } }
            public static clItemType HealersMixture { get { return Items[82]; } set { Items[82] = value; } }
            public static clItemType HealersPotion { get { return Items[83]; } set { Items[83] = value; } }
            public static clItemType SleepPotion { get { return Items[84]; } set { Items[84] = value; } }
            public static clItemType ContactAcid { get { return Items[85]; } set { Items[85] = value; } }
            public static clItemType ExplosiveBrew { get { return Items[86]; } set { Items[86] = value; } }
            public static clItemType DispellingSorbent { get { return Items[87]; } set { Items[87] = value; } }
            public static clItemType InvisibilityPowder { get { return Items[88]; } set { Items[88] = value; } }
            public static clItemType CreepingAntidote { get { return Items[89]; } set { Items[89] = value; } }
            public static clItemType PaleAntidote { get { return Items[90]; } set { Items[90] = value; } }
            public static clItemType MacabreAntidote { get { return Items[91]; } set { Items[91] = value; } }
            /// <summary>
            /// The same name has different item and recipe indices: RationSimple is Items[92] but
            /// Recipe_Obj.RationSimple is Recipe[40]. An index taken from one collection must not
            /// be used to look up the other.
            /// </summary>
            public static clItemType RationSimple { get { return Items[92]; } set { Items[92] = value; } }
            public static clItemType RationComplex { get { return Items[93]; } set { Items[93] = value; } }
            public static clItemType RationIron { get { return Items[94]; } set { Items[94] = value; } }
            public static clItemType RationGourmet { get { return Items[95]; } set { Items[95] = value; } }
            public static clItemType RationDietic { get { return Items[96]; } set { Items[96] = value; } }
            public static clItemType RationIdeal { get { return Items[97]; } set { Items[97] = value; } }
            /// <summary>
            /// Wine comes before Beer here, at 98 and 99, while Recipe_Obj has Beer at 46 and Wine
            /// at 47. This is one more case showing that the order in one collection says nothing
            /// about the order in another.
            /// </summary>
            public static clItemType Wine { get { return Items[98]; } set { Items[98] = value; } }
            public static clItemType Beer { get { return Items[99]; } set { Items[99] = value; } }
            public static clItemType Vegetables { get { return Items[100]; } set { Items[100] = value; } }
            public static clItemType Roots { get { return Items[101]; } set { Items[101] = value; } }
            public static clItemType Fish { get { return Items[102]; } set { Items[102] = value; } }
            public static clItemType Meat { get { return Items[103]; } set { Items[103] = value; } }
            public static clItemType TosljukFat { get { return Items[104]; } set { Items[104] = value; } }
            public static clItemType GourmentMeat { get { return Items[105]; } set { Items[105] = value; } }
            public static clItemType GourmetFish { get { return Items[106]; } set { Items[106] = value; } }
            public static clItemType ExoticFruit { get { return Items[107]; } set { Items[107] = value; } }
            public static clItemType GigglerEgg { get { return Items[108]; } set { Items[108] = value; } }
            public static clItemType Galric { get { return Items[109]; } set { Items[109] = value; } }
            public static clItemType Flax { get { return Items[110]; } set { Items[110] = value; } }
            public static clItemType WildSpice { get { return Items[111]; } set { Items[111] = value; } }
            public static clItemType Thistle { get { return Items[112]; } set { Items[112] = value; } }
            public static clItemType Hurthead { get { return Items[113]; } set { Items[113] = value; } }
            public static clItemType Amanita { get { return Items[114]; } set { Items[114] = value; } }
            public static clItemType Everlast { get { return Items[115]; } set { Items[115] = value; } }
            public static clItemType Snakehead { get { return Items[116]; } set { Items[116] = value; } }
            public static clItemType Blooddrinker { get { return Items[117]; } set { Items[117] = value; } }
            public static clItemType Belladonna { get { return Items[118]; } set { Items[118] = value; } }
            public static clItemType Thornapple { get { return Items[119]; } set { Items[119] = value; } }
            public static clItemType Sleepgrass { get { return Items[120]; } set { Items[120] = value; } }
            public static clItemType Raveneye { get { return Items[121]; } set { Items[121] = value; } }
            public static clItemType Satanmushroom { get { return Items[122]; } set { Items[122] = value; } }
            public static clItemType Lakenettle { get { return Items[123]; } set { Items[123] = value; } }
            public static clItemType Mandrake { get { return Items[124]; } set { Items[124] = value; } }
            public static clItemType ClathrusRubber { get { return Items[125]; } set { Items[125] = value; } }
            public static clItemType DeathbloomFruit { get { return Items[126]; } set { Items[126] = value; } }
            public static clItemType IronIvy { get { return Items[127]; } set { Items[127] = value; } }
            public static clItemType Bubbleherb { get { return Items[128]; } set { Items[128] = value; } }
            public static clItemType Eyeflower { get { return Items[129]; } set { Items[129] = value; } }
            public static clItemType Hideroot { get { return Items[130]; } set { Items[130] = value; } }
            /// <summary>
            /// Setting a property, for example Items_Obj.Stone = x, replaces Items[131] for every
            /// reader of Items, not just for callers that use this name.
            /// </summary>
            public static clItemType Stone { get { return Items[131]; } set { Items[131] = value; } }
            public static clItemType Clay { get { return Items[132]; } set { Items[132] = value; } }
            public static clItemType Salt { get { return Items[133]; } set { Items[133] = value; } }
            public static clItemType Coal { get { return Items[134]; } set { Items[134] = value; } }
            public static clItemType Cinnabar { get { return Items[135]; } set { Items[135] = value; } }
            public static clItemType Sulfur { get { return Items[136]; } set { Items[136] = value; } }
            public static clItemType Antimonite { get { return Items[137]; } set { Items[137] = value; } }
            public static clItemType Oil { get { return Items[138]; } set { Items[138] = value; } }
            public static clItemType Marble { get { return Items[139]; } set { Items[139] = value; } }
            public static clItemType Lead { get { return Items[140]; } set { Items[140] = value; } }
            public static clItemType Copper { get { return Items[141]; } set { Items[141] = value; } }
            public static clItemType Tin { get { return Items[142]; } set { Items[142] = value; } }
            /// <summary>
            /// Iron is the item at Items[143]. IngredientProperty_Obj.Metal, at
            /// IngredientProperty[3], is a separate entry in a separate collection, and reading one
            /// never gives the other.
            /// </summary>
            public static clItemType Iron { get { return Items[143]; } set { Items[143] = value; } }
            public static clItemType Silver { get { return Items[144]; } set { Items[144] = value; } }
            public static clItemType Gold { get { return Items[145]; } set { Items[145] = value; } }
            public static clItemType Sapphire { get { return Items[146]; } set { Items[146] = value; } }
            public static clItemType Opal { get { return Items[147]; } set { Items[147] = value; } }
            public static clItemType Topaz { get { return Items[148]; } set { Items[148] = value; } }
            public static clItemType Malachite { get { return Items[149]; } set { Items[149] = value; } }
            public static clItemType Diamond { get { return Items[150]; } set { Items[150] = value; } }
            public static clItemType Obsidian { get { return Items[151]; } set { Items[151] = value; } }
            public static clItemType Amber { get { return Items[152]; } set { Items[152] = value; } }
            /// <summary>
            /// Arcanite, at 153, is the highest Items index reached through these properties.
            /// Entries past it have no name here and are reached only by index.
            /// </summary>
            public static clItemType Arcanite { get { return Items[153]; } set { Items[153] = value; } }
        }
        /// <summary>
        /// Names the four ItemLegal entries at indices 0 to 3, in the order Legal, Illegal,
        /// Forbidden, Relict. Code that walks ItemLegal by position meets them in this order only
        /// while the data keeps it.
        /// </summary>
        public static class ItemLegal_Obj
        {
            /// <summary>
            /// Legal is ItemLegal[0]. Assigning Legal replaces that slot for all code that reads
            /// ItemLegal directly, and writing ItemLegal[0] directly changes what Legal returns.
            /// </summary>
            public static clItemLegal Legal { get { return ItemLegal[0]; } set { ItemLegal[0] = value; } }
            public static clItemLegal Illegal { get { return ItemLegal[1]; } set { ItemLegal[1] = value; } }
            public static clItemLegal Forbidden { get { return ItemLegal[2]; } set { ItemLegal[2] = value; } }
            public static clItemLegal Relict { get { return ItemLegal[3]; } set { ItemLegal[3] = value; } }
        }
        /// <summary>
        /// Names IngredientProperty slots 0 through 24, 25 in all, one per index with no gaps.
        /// </summary>
        public static class IngredientProperty_Obj
        {
            /// <summary>
            /// CraftingAndConstruction is slot 0 and Magic is slot 24. If the data inserts a new
            /// property type between existing ones, every later index shifts and each name from
            /// that point returns its neighbour's entry. For example, a new type inserted at 9
            /// moves the old Smelly to 10, so Grease, which reads slot 10, would return Smelly.
            /// </summary>
            public static clIngredientPropertyType CraftingAndConstruction { get { return IngredientProperty[0]; } set { IngredientProperty[0] = value; } }
            public static clIngredientPropertyType Fiber { get { return IngredientProperty[1]; } set { IngredientProperty[1] = value; } }
            public static clIngredientPropertyType Leather { get { return IngredientProperty[2]; } set { IngredientProperty[2] = value; } }
            public static clIngredientPropertyType Metal { get { return IngredientProperty[3]; } set { IngredientProperty[3] = value; } }
            public static clIngredientPropertyType SemipreciousStone { get { return IngredientProperty[4]; } set { IngredientProperty[4] = value; } }
            public static clIngredientPropertyType PreciousMetal { get { return IngredientProperty[5]; } set { IngredientProperty[5] = value; } }
            public static clIngredientPropertyType PreciousStone { get { return IngredientProperty[6]; } set { IngredientProperty[6] = value; } }
            public static clIngredientPropertyType RawFood { get { return IngredientProperty[7]; } set { IngredientProperty[7] = value; } }
            public static clIngredientPropertyType Spice { get { return IngredientProperty[8]; } set { IngredientProperty[8] = value; } }
            public static clIngredientPropertyType Smelly { get { return IngredientProperty[9]; } set { IngredientProperty[9] = value; } }
            public static clIngredientPropertyType Grease { get { return IngredientProperty[10]; } set { IngredientProperty[10] = value; } }
            public static clIngredientPropertyType Drunk { get { return IngredientProperty[11]; } set { IngredientProperty[11] = value; } }
            public static clIngredientPropertyType Poison { get { return IngredientProperty[12]; } set { IngredientProperty[12] = value; } }
            public static clIngredientPropertyType Antiseptic { get { return IngredientProperty[13]; } set { IngredientProperty[13] = value; } }
            public static clIngredientPropertyType Irritation { get { return IngredientProperty[14]; } set { IngredientProperty[14] = value; } }
            public static clIngredientPropertyType Flammable { get { return IngredientProperty[15]; } set { IngredientProperty[15] = value; } }
            public static clIngredientPropertyType ExoticFood { get { return IngredientProperty[16]; } set { IngredientProperty[16] = value; } }
            public static clIngredientPropertyType Restful { get { return IngredientProperty[17]; } set { IngredientProperty[17] = value; } }
            public static clIngredientPropertyType Caustic { get { return IngredientProperty[18]; } set { IngredientProperty[18] = value; } }
            public static clIngredientPropertyType Healing { get { return IngredientProperty[19]; } set { IngredientProperty[19] = value; } }
            public static clIngredientPropertyType Suppression { get { return IngredientProperty[20]; } set { IngredientProperty[20] = value; } }
            public static clIngredientPropertyType Stimulating { get { return IngredientProperty[21]; } set { IngredientProperty[21] = value; } }
            public static clIngredientPropertyType Sorcery { get { return IngredientProperty[22]; } set { IngredientProperty[22] = value; } }
            public static clIngredientPropertyType Life { get { return IngredientProperty[23]; } set { IngredientProperty[23] = value; } }
            /// <summary>
            /// Magic, slot 24, is the last name here, so IngredientProperty needs an entry at 24
            /// before this getter is read.
            /// </summary>
            public static clIngredientPropertyType Magic { get { return IngredientProperty[24]; } set { IngredientProperty[24] = value; } }
        }
        /// <summary>
        /// Names Recipe slots 0 through 63. After Bandage at 0, slots 1 to 39 come in groups of
        /// three: a base recipe, then its Charmed and Enchanted forms at the next two indices. The
        /// base of group k therefore sits at 1 + 3k. Pickaxe is group 12, giving 1 + 36 = 37, with
        /// PickaxeCharmed at 38 and PickaxeEnchanted at 39. That makes 13 groups in all.
        /// </summary>
        public static class Recipe_Obj
        {
            /// <summary>
            /// Bandage, at 0, has no Charmed or Enchanted name next to it, so the groups of three
            /// start at 1 rather than 0.
            /// </summary>
            public static clRecipe Bandage { get { return Recipe[0]; } set { Recipe[0] = value; } }
            public static clRecipe ThievesTools { get { return Recipe[1]; } set { Recipe[1] = value; } }
            public static clRecipe ThievesToolsCharmed { get { return Recipe[2]; } set { Recipe[2] = value; } }
            public static clRecipe ThievesToolsEnchanted { get { return Recipe[3]; } set { Recipe[3] = value; } }
            public static clRecipe Bedroll { get { return Recipe[4]; } set { Recipe[4] = value; } }
            public static clRecipe BedrollCharmed { get { return Recipe[5]; } set { Recipe[5] = value; } }
            public static clRecipe BedrollEnchanted { get { return Recipe[6]; } set { Recipe[6] = value; } }
            public static clRecipe LeatherGauntlets { get { return Recipe[7]; } set { Recipe[7] = value; } }
            public static clRecipe LeatherGauntletsCharmed { get { return Recipe[8]; } set { Recipe[8] = value; } }
            public static clRecipe LeatherGauntletsEnchanted { get { return Recipe[9]; } set { Recipe[9] = value; } }
            public static clRecipe ProtectiveBoots { get { return Recipe[10]; } set { Recipe[10] = value; } }
            public static clRecipe ProtectiveBootsCharmed { get { return Recipe[11]; } set { Recipe[11] = value; } }
            public static clRecipe ProtectiveBootsEnchanted { get { return Recipe[12]; } set { Recipe[12] = value; } }
            public static clRecipe Backpack { get { return Recipe[13]; } set { Recipe[13] = value; } }
            public static clRecipe BackpackCharmed { get { return Recipe[14]; } set { Recipe[14] = value; } }
            public static clRecipe BackpackEnchanted { get { return Recipe[15]; } set { Recipe[15] = value; } }
            public static clRecipe Mantle { get { return Recipe[16]; } set { Recipe[16] = value; } }
            public static clRecipe MantleCharmed { get { return Recipe[17]; } set { Recipe[17] = value; } }
            public static clRecipe MantleEnchanted { get { return Recipe[18]; } set { Recipe[18] = value; } }
            public static clRecipe WandererCloak { get { return Recipe[19]; } set { Recipe[19] = value; } }
            public static clRecipe WandererCloakCharmed { get { return Recipe[20]; } set { Recipe[20] = value; } }
            public static clRecipe WandererCloakEnchanted { get { return Recipe[21]; } set { Recipe[21] = value; } }
            public static clRecipe LeatherArmor { get { return Recipe[22]; } set { Recipe[22] = value; } }
            public static clRecipe LeatherArmorCharmed { get { return Recipe[23]; } set { Recipe[23] = value; } }
            public static clRecipe LeatherArmorEnchanted { get { return Recipe[24]; } set { Recipe[24] = value; } }
            public static clRecipe LeatherHelmet { get { return Recipe[25]; } set { Recipe[25] = value; } }
            public static clRecipe LeatherHelmetCharmed { get { return Recipe[26]; } set { Recipe[26] = value; } }
            public static clRecipe LeatherHelmetEnchanted { get { return Recipe[27]; } set { Recipe[27] = value; } }
            public static clRecipe Dagger { get { return Recipe[28]; } set { Recipe[28] = value; } }
            public static clRecipe DaggerCharmed { get { return Recipe[29]; } set { Recipe[29] = value; } }
            public static clRecipe DaggerEnchanted { get { return Recipe[30]; } set { Recipe[30] = value; } }
            public static clRecipe WandererStaff { get { return Recipe[31]; } set { Recipe[31] = value; } }
            public static clRecipe WandererStaffCharmed { get { return Recipe[32]; } set { Recipe[32] = value; } }
            public static clRecipe WandererStaffEnchanted { get { return Recipe[33]; } set { Recipe[33] = value; } }
            public static clRecipe Bow { get { return Recipe[34]; } set { Recipe[34] = value; } }
            public static clRecipe BowCharmed { get { return Recipe[35]; } set { Recipe[35] = value; } }
            public static clRecipe BowEnchanted { get { return Recipe[36]; } set { Recipe[36] = value; } }
            public static clRecipe Pickaxe { get { return Recipe[37]; } set { Recipe[37] = value; } }
            public static clRecipe PickaxeCharmed { get { return Recipe[38]; } set { Recipe[38] = value; } }
            public static clRecipe PickaxeEnchanted { get { return Recipe[39]; } set { Recipe[39] = value; } }
            /// <summary>
            /// From 40 on there are no triples and each recipe takes one slot. The rations are at
            /// 40 to 45, Beer and Wine at 46 and 47, and the remaining named recipes run up to 63.
            /// </summary>
            public static clRecipe RationSimple { get { return Recipe[40]; } set { Recipe[40] = value; } }
            public static clRecipe RationComplex { get { return Recipe[41]; } set { Recipe[41] = value; } }
            public static clRecipe RationIron { get { return Recipe[42]; } set { Recipe[42] = value; } }
            public static clRecipe RationGourmet { get { return Recipe[43]; } set { Recipe[43] = value; } }
            public static clRecipe RationDietic { get { return Recipe[44]; } set { Recipe[44] = value; } }
            public static clRecipe RationIdeal { get { return Recipe[45]; } set { Recipe[45] = value; } }
            public static clRecipe Beer { get { return Recipe[46]; } set { Recipe[46] = value; } }
            public static clRecipe Wine { get { return Recipe[47]; } set { Recipe[47] = value; } }
            public static clRecipe HurtOintment { get { return Recipe[48]; } set { Recipe[48] = value; } }
            public static clRecipe HurtTincture { get { return Recipe[49]; } set { Recipe[49] = value; } }
            public static clRecipe HurtPotion { get { return Recipe[50]; } set { Recipe[50] = value; } }
            public static clRecipe PainkillerBrew { get { return Recipe[51]; } set { Recipe[51] = value; } }
            public static clRecipe SmokeBomb { get { return Recipe[52]; } set { Recipe[52] = value; } }
            /// <summary>
            /// HealersOintment is Recipe[53] but Items_Obj.HealersOintment is Items[81], a gap of
            /// 28. The ration pair, Items[92] and Recipe[40], differs by 52. No fixed offset
            /// converts a recipe index to an item index.
            /// </summary>
            public static clRecipe HealersOintment { get { return Recipe[53]; } set { Recipe[53] = value; } }
            public static clRecipe HealersMixture { get { return Recipe[54]; } set { Recipe[54] = value; } }
            public static clRecipe HealersPotion { get { return Recipe[55]; } set { Recipe[55] = value; } }
            public static clRecipe SleepPotion { get { return Recipe[56]; } set { Recipe[56] = value; } }
            public static clRecipe ContactAcid { get { return Recipe[57]; } set { Recipe[57] = value; } }
            public static clRecipe ExplosiveBrew { get { return Recipe[58]; } set { Recipe[58] = value; } }
            public static clRecipe DispellingSorbent { get { return Recipe[59]; } set { Recipe[59] = value; } }
            public static clRecipe DrowsingPowder { get { return Recipe[60]; } set { Recipe[60] = value; } }
            public static clRecipe CreepingAntidote { get { return Recipe[61]; } set { Recipe[61] = value; } }
            public static clRecipe PaleAntidote { get { return Recipe[62]; } set { Recipe[62] = value; } }
            /// <summary>
            /// MacabreAntidote, at 63, is the last Recipe slot named here. Like every setter in
            /// this class, its setter writes straight into Recipe[63].
            /// </summary>
            public static clRecipe MacabreAntidote { get { return Recipe[63]; } set { Recipe[63] = value; } }
        }
        /// <summary>
        /// Names the four ItemState slots 0 to 3, in the order New, Damaged, HeavilyDamaged,
        /// AlmostDestroyed. Position in ItemState matches this listed order.
        /// </summary>
        public static class ItemState_Obj
        {
            /// <summary>
            /// New is ItemState[0]. Reading it gives whatever object holds that slot at the moment,
            /// so a value assigned through ItemState[0] elsewhere is seen here too.
            /// </summary>
            public static clItemState New { get { return ItemState[0]; } set { ItemState[0] = value; } }
            public static clItemState Damaged { get { return ItemState[1]; } set { ItemState[1] = value; } }
            public static clItemState HeavilyDamaged { get { return ItemState[2]; } set { ItemState[2] = value; } }
            /// <summary>
            /// AlmostDestroyed is slot 3, the last of the four. A state added to the data after it
            /// gets no name here and is reached only by index.
            /// </summary>
            public static clItemState AlmostDestroyed { get { return ItemState[3]; } set { ItemState[3] = value; } }
        }
        public static partial class Books_Obj
        {
            /// <summary>
            /// Names Books slots 0 through 32, 33 in all, one per index with no gaps, in index
            /// order. Like the other classes, it stores nothing of its own: LiveThingsOfRund
            /// returns Books[0] as it is at each call, and assigning it replaces Books[0] in the
            /// shared collection.
            /// </summary>
            public static clBookType LiveThingsOfRund { get { return Books[0]; } set { Books[0] = value; } }
            public static clBookType BakersPoisonsAntidots { get { return Books[1]; } set { Books[1] = value; } }
            public static clBookType PreciseAlchemy { get { return Books[2]; } set { Books[2] = value; } }
            public static clBookType AlchemicProperties { get { return Books[3]; } set { Books[3] = value; } }
            public static clBookType HowCatchEternity { get { return Books[4]; } set { Books[4] = value; } }
            public static clBookType HealthyBreakfasts { get { return Books[5]; } set { Books[5] = value; } }
            public static clBookType BestRecepiesFromHumansMeat { get { return Books[6]; } set { Books[6] = value; } }
            public static clBookType HumansAsFoodResource { get { return Books[7]; } set { Books[7] = value; } }
            public static clBookType SimpleAlchemyRecepies { get { return Books[8]; } set { Books[8] = value; } }
            public static clBookType AlchemyIngredientsManual { get { return Books[9]; } set { Books[9] = value; } }
            public static clBookType AllowedFormulasForAlchemy { get { return Books[10]; } set { Books[10] = value; } }
            public static clBookType LivingFire { get { return Books[11]; } set { Books[11] = value; } }
            public static clBookType GiftsOfSolitude { get { return Books[12]; } set { Books[12] = value; } }
            public static clBookType FundamentalKnowledgeOfPoperties { get { return Books[13]; } set { Books[13] = value; } }
            public static clBookType ExquisiteAndBeneficialFood { get { return Books[14]; } set { Books[14] = value; } }
            public static clBookType NotesOfDyingAlchemist { get { return Books[15]; } set { Books[15] = value; } }
            /// <summary>
            /// A book's slot is fixed only by this list, for example AlchemyForAmusmentAndProfit at
            /// 16. If the book data is reordered, this name returns whichever book then sits at 16.
            /// </summary>
            public static clBookType AlchemyForAmusmentAndProfit { get { return Books[16]; } set { Books[16] = value; } }
            public static clBookType ExoticFoodAndHowToCookAndEatIt { get { return Books[17]; } set { Books[17] = value; } }
            public static clBookType PoisonsAndAntidotsForEveryCase { get { return Books[18]; } set { Books[18] = value; } }
            public static clBookType AlchemicalTrasformation { get { return Books[19]; } set { Books[19] = value; } }
            public static clBookType DissolutionOfStoneMetalFlesh { get { return Books[20]; } set { Books[20] = value; } }
            public static clBookType ImportanceOfOrder { get { return Books[21]; } set { Books[21] = value; } }
            public static clBookType ImmoralUseOfAlchemy { get { return Books[22]; } set { Books[22] = value; } }
            public static clBookType PreciousStonesInAlchemy { get { return Books[23]; } set { Books[23] = value; } }
            public static clBookType EndlessDilemaOfResources { get { return Books[24]; } set { Books[24] = value; } }
            public static clBookType CanFoodCookItself { get { return Books[25]; } set { Books[25] = value; } }
            public static clBookType InterchangeabilityOfIngredients { get { return Books[26]; } set { Books[26] = value; } }
            public static clBookType TransparentMetal { get { return Books[27]; } set { Books[27] = value; } }
            public static clBookType SpontaneousCombustionOfOorlSlime { get { return Books[28]; } set { Books[28] = value; } }
            public static clBookType CorrectProportionsOfIngredients { get { return Books[29]; } set { Books[29] = value; } }
            public static clBookType HowToFixRicketyDoors { get { return Books[30]; } set { Books[30] = value; } }
            public static clBookType PowerOfMaterial { get { return Books[31]; } set { Books[31] = value; } }
            /// <summary>
            /// ListOfKnownArtefacts, slot 32, is the highest Books index named here. Books needs an
            /// entry at 32 before this getter is read.
            /// </summary>
            public static clBookType ListOfKnownArtefacts { get { return Books[32]; } set { Books[32] = value; } }
        }
        #endregion
    }
}
