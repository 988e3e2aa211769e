/*
 * Exposes each entry of the shared Knowledge collection as a named static property of type
 * clKnowledgeType, grouped by #region blocks that only organize the editor view and do not affect
 * compilation. Every property casts the enKnowledgeKeys member of the same name to int and uses
 * that number as the index, both to return the stored element and to replace it. No property
 * caches a value or keeps a field, so every read reflects the current contents of Knowledge, and a
 * write here is visible to any code that indexes Knowledge by the same key.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class Knowledge_Obj
        {
            #region === [CHARACTERS] ===

            /// <summary>
            /// The getter returns Knowledge[(int)enKnowledgeKeys.Villager], and the setter writes
            /// into that same slot. If Villager's enum value were 3, Villager = k would put k in
            /// Knowledge[3], and a later read of Villager, or of Knowledge[3] directly, would
            /// return k.
            /// </summary>
            public static clKnowledgeType Villager { get { return Knowledge[(int)enKnowledgeKeys.Villager]; } set { Knowledge[(int)enKnowledgeKeys.Villager] = value; } }

            /// <summary>
            /// As with every property here, the index comes only from the enum value, so the slot
            /// this property uses depends on where Merchant sits in enKnowledgeKeys and not on its
            /// position in this file.
            /// </summary>
            public static clKnowledgeType Merchant { get { return Knowledge[(int)enKnowledgeKeys.Merchant]; } set { Knowledge[(int)enKnowledgeKeys.Merchant] = value; } }

            /// <summary>
            /// The three Townsfolk properties use three separate enum members. Nothing in this code
            /// relates them or keeps them in step, and assigning one leaves the other two
            /// unchanged.
            /// </summary>
            public static clKnowledgeType Townsfolk_Poor { get { return Knowledge[(int)enKnowledgeKeys.Townsfolk_Poor]; } set { Knowledge[(int)enKnowledgeKeys.Townsfolk_Poor] = value; } }

            public static clKnowledgeType Townsfolk_Regular { get { return Knowledge[(int)enKnowledgeKeys.Townsfolk_Regular]; } set { Knowledge[(int)enKnowledgeKeys.Townsfolk_Regular] = value; } }

            public static clKnowledgeType Townsfolk_Rich { get { return Knowledge[(int)enKnowledgeKeys.Townsfolk_Rich]; } set { Knowledge[(int)enKnowledgeKeys.Townsfolk_Rich] = value; } }

            /// <summary>
            /// Neither accessor checks the value, so assigning null stores null in the slot, and
            /// readers of Performer then receive that null.
            /// </summary>
            public static clKnowledgeType Performer { get { return Knowledge[(int)enKnowledgeKeys.Performer]; } set { Knowledge[(int)enKnowledgeKeys.Performer] = value; } }

            /// <summary>
            /// Reading does not change Knowledge; only the setter writes, and it replaces the
            /// element in the slot without touching any other slot.
            /// </summary>
            public static clKnowledgeType Soldier { get { return Knowledge[(int)enKnowledgeKeys.Soldier]; } set { Knowledge[(int)enKnowledgeKeys.Soldier] = value; } }

            public static clKnowledgeType Rags { get { return Knowledge[(int)enKnowledgeKeys.Rags]; } set { Knowledge[(int)enKnowledgeKeys.Rags] = value; } }

            public static clKnowledgeType Wildling { get { return Knowledge[(int)enKnowledgeKeys.Wildling]; } set { Knowledge[(int)enKnowledgeKeys.Wildling] = value; } }

            public static clKnowledgeType Traveler { get { return Knowledge[(int)enKnowledgeKeys.Traveler]; } set { Knowledge[(int)enKnowledgeKeys.Traveler] = value; } }

            /// <summary>
            /// The Inquisitor properties follow the same key-to-index pattern as the rest; any
            /// ranking the names suggest is not enforced by this code.
            /// </summary>
            public static clKnowledgeType Inquisitor_Footman { get { return Knowledge[(int)enKnowledgeKeys.Inquisitor_Footman]; } set { Knowledge[(int)enKnowledgeKeys.Inquisitor_Footman] = value; } }

            public static clKnowledgeType Inquisitor_Principal { get { return Knowledge[(int)enKnowledgeKeys.Inquisitor_Principal]; } set { Knowledge[(int)enKnowledgeKeys.Inquisitor_Principal] = value; } }

            public static clKnowledgeType Inquisitor_GrandMaster { get { return Knowledge[(int)enKnowledgeKeys.Inquisitor_GrandMaster]; } set { Knowledge[(int)enKnowledgeKeys.Inquisitor_GrandMaster] = value; } }

            /// <summary>
            /// Knowledge is used here unqualified, so it must resolve to a member in scope of the
            /// partial class Knowledge_Obj or of its enclosing partial class GameData.
            /// </summary>
            public static clKnowledgeType GuildMages_Mantle { get { return Knowledge[(int)enKnowledgeKeys.GuildMages_Mantle]; } set { Knowledge[(int)enKnowledgeKeys.GuildMages_Mantle] = value; } }

            /// <summary>
            /// The lowercase suffix is part of both the property name and the enum member name.
            /// Renaming one without the other breaks the build, because the property refers to the
            /// enum member by that exact name.
            /// </summary>
            public static clKnowledgeType DiscipleUniform_basic { get { return Knowledge[(int)enKnowledgeKeys.DiscipleUniform_basic]; } set { Knowledge[(int)enKnowledgeKeys.DiscipleUniform_basic] = value; } }

            #endregion

            #region === [MONSTERS] ===

            /// <summary>
            /// The MONSTERS region opens here. Its properties behave exactly like those in
            /// CHARACTERS; the region label groups them in the editor and changes nothing at run
            /// time.
            /// </summary>
            public static clKnowledgeType StingtailPoison { get { return Knowledge[(int)enKnowledgeKeys.StingtailPoison]; } set { Knowledge[(int)enKnowledgeKeys.StingtailPoison] = value; } }
            public static clKnowledgeType PaleOneTeeth { get { return Knowledge[(int)enKnowledgeKeys.PaleOneTeeth]; } set { Knowledge[(int)enKnowledgeKeys.PaleOneTeeth] = value; } }
            public static clKnowledgeType FluterWings { get { return Knowledge[(int)enKnowledgeKeys.FluterWings]; } set { Knowledge[(int)enKnowledgeKeys.FluterWings] = value; } }
            public static clKnowledgeType CyclopEye { get { return Knowledge[(int)enKnowledgeKeys.CyclopEye]; } set { Knowledge[(int)enKnowledgeKeys.CyclopEye] = value; } }
            /// <summary>
            /// An out-of-range enum value is not caught here. If the cast yields an index Knowledge
            /// cannot hold, the failure comes from the Knowledge indexer when this property is read
            /// or written.
            /// </summary>
            public static clKnowledgeType MushroomFerment { get { return Knowledge[(int)enKnowledgeKeys.MushroomFerment]; } set { Knowledge[(int)enKnowledgeKeys.MushroomFerment] = value; } }
            public static clKnowledgeType WeaverMandibles { get { return Knowledge[(int)enKnowledgeKeys.WeaverMandibles]; } set { Knowledge[(int)enKnowledgeKeys.WeaverMandibles] = value; } }
            public static clKnowledgeType MermaidTentacle { get { return Knowledge[(int)enKnowledgeKeys.MermaidTentacle]; } set { Knowledge[(int)enKnowledgeKeys.MermaidTentacle] = value; } }
            public static clKnowledgeType DrownerGrowths { get { return Knowledge[(int)enKnowledgeKeys.DrownerGrowths]; } set { Knowledge[(int)enKnowledgeKeys.DrownerGrowths] = value; } }
            /// <summary>
            /// Each property in this block indexes by its own enum member. Adding a new entry means
            /// adding the enKnowledgeKeys member first and then a property that casts that member,
            /// following this line.
            /// </summary>
            public static clKnowledgeType CreeperSaliva { get { return Knowledge[(int)enKnowledgeKeys.CreeperSaliva]; } set { Knowledge[(int)enKnowledgeKeys.CreeperSaliva] = value; } }
            public static clKnowledgeType ForestCatFangs { get { return Knowledge[(int)enKnowledgeKeys.ForestCatFangs]; } set { Knowledge[(int)enKnowledgeKeys.ForestCatFangs] = value; } }
            public static clKnowledgeType WeeperBlood { get { return Knowledge[(int)enKnowledgeKeys.WeeperBlood]; } set { Knowledge[(int)enKnowledgeKeys.WeeperBlood] = value; } }
            public static clKnowledgeType LakeSnarerPearl { get { return Knowledge[(int)enKnowledgeKeys.LakeSnarerPearl]; } set { Knowledge[(int)enKnowledgeKeys.LakeSnarerPearl] = value; } }
            public static clKnowledgeType EarthLeechSaliva { get { return Knowledge[(int)enKnowledgeKeys.EarthLeechSaliva]; } set { Knowledge[(int)enKnowledgeKeys.EarthLeechSaliva] = value; } }
            public static clKnowledgeType TreeBleederSpike { get { return Knowledge[(int)enKnowledgeKeys.TreeBleederSpike]; } set { Knowledge[(int)enKnowledgeKeys.TreeBleederSpike] = value; } }
            /// <summary>
            /// This is the last property of the MONSTERS region. Extra blank lines and region
            /// boundaries have no effect on which slot a property reaches.
            /// </summary>
            public static clKnowledgeType OorlSlime { get { return Knowledge[(int)enKnowledgeKeys.OorlSlime]; } set { Knowledge[(int)enKnowledgeKeys.OorlSlime] = value; } }


            #endregion

            #region === [ITEMS] ===

            /// <summary>
            /// The ITEMS region starts here and also contains the nested tools, misc gear, Armor
            /// and helmet, and Weapons regions, which all close before the outer #endregion.
            /// </summary>
            public static clKnowledgeType HurtOintment { get { return Knowledge[(int)enKnowledgeKeys.HurtOintment]; } set { Knowledge[(int)enKnowledgeKeys.HurtOintment] = value; } }
            public static clKnowledgeType SmokeBomb { get { return Knowledge[(int)enKnowledgeKeys.SmokeBomb]; } set { Knowledge[(int)enKnowledgeKeys.SmokeBomb] = value; } }
            public static clKnowledgeType HealersMixture { get { return Knowledge[(int)enKnowledgeKeys.HealersMixture]; } set { Knowledge[(int)enKnowledgeKeys.HealersMixture] = value; } }
            public static clKnowledgeType PainkillerBrew { get { return Knowledge[(int)enKnowledgeKeys.PainkillerBrew]; } set { Knowledge[(int)enKnowledgeKeys.PainkillerBrew] = value; } }
            public static clKnowledgeType SleepPotion { get { return Knowledge[(int)enKnowledgeKeys.SleepPotion]; } set { Knowledge[(int)enKnowledgeKeys.SleepPotion] = value; } }
            public static clKnowledgeType HurtTincture { get { return Knowledge[(int)enKnowledgeKeys.HurtTincture]; } set { Knowledge[(int)enKnowledgeKeys.HurtTincture] = value; } }
            /// <summary>
            /// HurtTincture and HurtPotion are separate keys. Writing one does not change the
            /// other, even though the names are similar.
            /// </summary>
            public static clKnowledgeType HurtPotion { get { return Knowledge[(int)enKnowledgeKeys.HurtPotion]; } set { Knowledge[(int)enKnowledgeKeys.HurtPotion] = value; } }
            public static clKnowledgeType HealersPotion { get { return Knowledge[(int)enKnowledgeKeys.HealersPotion]; } set { Knowledge[(int)enKnowledgeKeys.HealersPotion] = value; } }
            public static clKnowledgeType HealersOintment { get { return Knowledge[(int)enKnowledgeKeys.HealersOintment]; } set { Knowledge[(int)enKnowledgeKeys.HealersOintment] = value; } }
            public static clKnowledgeType ContactAcid { get { return Knowledge[(int)enKnowledgeKeys.ContactAcid]; } set { Knowledge[(int)enKnowledgeKeys.ContactAcid] = value; } }
            public static clKnowledgeType ExplosiveBrew { get { return Knowledge[(int)enKnowledgeKeys.ExplosiveBrew]; } set { Knowledge[(int)enKnowledgeKeys.ExplosiveBrew] = value; } }
            public static clKnowledgeType DispellingSorbent { get { return Knowledge[(int)enKnowledgeKeys.DispellingSorbent]; } set { Knowledge[(int)enKnowledgeKeys.DispellingSorbent] = value; } }
            public static clKnowledgeType InvisibilityPowder { get { return Knowledge[(int)enKnowledgeKeys.InvisibilityPowder]; } set { Knowledge[(int)enKnowledgeKeys.InvisibilityPowder] = value; } }
            /// <summary>
            /// The three antidote properties each index a different enum member, and none of them
            /// reads or writes another's slot.
            /// </summary>
            public static clKnowledgeType CreepingAntidote { get { return Knowledge[(int)enKnowledgeKeys.CreepingAntidote]; } set { Knowledge[(int)enKnowledgeKeys.CreepingAntidote] = value; } }
            public static clKnowledgeType PaleAntidote { get { return Knowledge[(int)enKnowledgeKeys.PaleAntidote]; } set { Knowledge[(int)enKnowledgeKeys.PaleAntidote] = value; } }
            public static clKnowledgeType MacabreAntidote { get { return Knowledge[(int)enKnowledgeKeys.MacabreAntidote]; } set { Knowledge[(int)enKnowledgeKeys.MacabreAntidote] = value; } }

            /// <summary>
            /// The ration properties form a contiguous block in this file, but that order has no
            /// effect; their slots come only from enKnowledgeKeys.
            /// </summary>
            public static clKnowledgeType RationSimple { get { return Knowledge[(int)enKnowledgeKeys.RationSimple]; } set { Knowledge[(int)enKnowledgeKeys.RationSimple] = value; } }
            public static clKnowledgeType RationComplex { get { return Knowledge[(int)enKnowledgeKeys.RationComplex]; } set { Knowledge[(int)enKnowledgeKeys.RationComplex] = value; } }
            public static clKnowledgeType RationIron { get { return Knowledge[(int)enKnowledgeKeys.RationIron]; } set { Knowledge[(int)enKnowledgeKeys.RationIron] = value; } }
            public static clKnowledgeType RationGourmet { get { return Knowledge[(int)enKnowledgeKeys.RationGourmet]; } set { Knowledge[(int)enKnowledgeKeys.RationGourmet] = value; } }
            public static clKnowledgeType RationDietic { get { return Knowledge[(int)enKnowledgeKeys.RationDietic]; } set { Knowledge[(int)enKnowledgeKeys.RationDietic] = value; } }
            public static clKnowledgeType RationIdeal { get { return Knowledge[(int)enKnowledgeKeys.RationIdeal]; } set { Knowledge[(int)enKnowledgeKeys.RationIdeal] = value; } }
            /// <summary>
            /// A value assigned here is stored as given, with no copy made by this accessor, so
            /// later reads return whatever element the Knowledge slot then holds.
            /// </summary>
            public static clKnowledgeType Beer { get { return Knowledge[(int)enKnowledgeKeys.Beer]; } set { Knowledge[(int)enKnowledgeKeys.Beer] = value; } }
            public static clKnowledgeType Wine { get { return Knowledge[(int)enKnowledgeKeys.Wine]; } set { Knowledge[(int)enKnowledgeKeys.Wine] = value; } }

            /// <summary>
            /// Because the getter does no work beyond one indexed read, calling it repeatedly costs
            /// the same as indexing Knowledge directly with the same key.
            /// </summary>
            public static clKnowledgeType Vegetables { get { return Knowledge[(int)enKnowledgeKeys.Vegetables]; } set { Knowledge[(int)enKnowledgeKeys.Vegetables] = value; } }
            public static clKnowledgeType Roots { get { return Knowledge[(int)enKnowledgeKeys.Roots]; } set { Knowledge[(int)enKnowledgeKeys.Roots] = value; } }
            public static clKnowledgeType Fish { get { return Knowledge[(int)enKnowledgeKeys.Fish]; } set { Knowledge[(int)enKnowledgeKeys.Fish] = value; } }
            public static clKnowledgeType Meat { get { return Knowledge[(int)enKnowledgeKeys.Meat]; } set { Knowledge[(int)enKnowledgeKeys.Meat] = value; } }
            public static clKnowledgeType TosljukFat { get { return Knowledge[(int)enKnowledgeKeys.TosljukFat]; } set { Knowledge[(int)enKnowledgeKeys.TosljukFat] = value; } }
            /// <summary>
            /// GourmentMeat is spelled the same way in the property and the enum member. Correcting
            /// the spelling in only one of them stops this line from compiling.
            /// </summary>
            public static clKnowledgeType GourmentMeat { get { return Knowledge[(int)enKnowledgeKeys.GourmentMeat]; } set { Knowledge[(int)enKnowledgeKeys.GourmentMeat] = value; } }
            public static clKnowledgeType GourmetFish { get { return Knowledge[(int)enKnowledgeKeys.GourmetFish]; } set { Knowledge[(int)enKnowledgeKeys.GourmetFish] = value; } }
            public static clKnowledgeType ExoticFruit { get { return Knowledge[(int)enKnowledgeKeys.ExoticFruit]; } set { Knowledge[(int)enKnowledgeKeys.ExoticFruit] = value; } }
            public static clKnowledgeType GigglerEgg { get { return Knowledge[(int)enKnowledgeKeys.GigglerEgg]; } set { Knowledge[(int)enKnowledgeKeys.GigglerEgg] = value; } }

            /// <summary>
            /// Bandage stands alone in its group; its accessors match every other property in this
            /// file.
            /// </summary>
            public static clKnowledgeType Bandage { get { return Knowledge[(int)enKnowledgeKeys.Bandage]; } set { Knowledge[(int)enKnowledgeKeys.Bandage] = value; } }


            #region tools
            /// <summary>
            /// Tools come in base, Charmed and Enchanted forms, each with its own key. This code
            /// does not derive one from another, so each slot must be filled on its own.
            /// </summary>
            public static clKnowledgeType ThievesTools { get { return Knowledge[(int)enKnowledgeKeys.ThievesTools]; } set { Knowledge[(int)enKnowledgeKeys.ThievesTools] = value; } }
            public static clKnowledgeType ThievesToolsCharmed { get { return Knowledge[(int)enKnowledgeKeys.ThievesToolsCharmed]; } set { Knowledge[(int)enKnowledgeKeys.ThievesToolsCharmed] = value; } }
            public static clKnowledgeType ThievesToolsEnchanted { get { return Knowledge[(int)enKnowledgeKeys.ThievesToolsEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.ThievesToolsEnchanted] = value; } }
            #endregion

            #region misc gear: Bedroll Gauntlets Boots Backpack Mantle Cloak
            /// <summary>
            /// The misc gear region repeats the three-form layout for six items, which gives
            /// eighteen properties, each reading and writing one Knowledge slot.
            /// </summary>
            public static clKnowledgeType Bedroll { get { return Knowledge[(int)enKnowledgeKeys.Bedroll]; } set { Knowledge[(int)enKnowledgeKeys.Bedroll] = value; } }
            public static clKnowledgeType BedrollCharmed { get { return Knowledge[(int)enKnowledgeKeys.BedrollCharmed]; } set { Knowledge[(int)enKnowledgeKeys.BedrollCharmed] = value; } }
            public static clKnowledgeType BedrollEnchanted { get { return Knowledge[(int)enKnowledgeKeys.BedrollEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.BedrollEnchanted] = value; } }

            /// <summary>
            /// For a base item whose key has value n, LeatherGauntlets reads Knowledge[n]. The
            /// Charmed and Enchanted forms read whatever slots their own members give, which need
            /// not be n + 1 and n + 2.
            /// </summary>
            public static clKnowledgeType LeatherGauntlets { get { return Knowledge[(int)enKnowledgeKeys.LeatherGauntlets]; } set { Knowledge[(int)enKnowledgeKeys.LeatherGauntlets] = value; } }
            public static clKnowledgeType LeatherGauntletsCharmed { get { return Knowledge[(int)enKnowledgeKeys.LeatherGauntletsCharmed]; } set { Knowledge[(int)enKnowledgeKeys.LeatherGauntletsCharmed] = value; } }
            public static clKnowledgeType LeatherGauntletsEnchanted { get { return Knowledge[(int)enKnowledgeKeys.LeatherGauntletsEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.LeatherGauntletsEnchanted] = value; } }

            public static clKnowledgeType ProtectiveBoots { get { return Knowledge[(int)enKnowledgeKeys.ProtectiveBoots]; } set { Knowledge[(int)enKnowledgeKeys.ProtectiveBoots] = value; } }
            public static clKnowledgeType ProtectiveBootsCharmed { get { return Knowledge[(int)enKnowledgeKeys.ProtectiveBootsCharmed]; } set { Knowledge[(int)enKnowledgeKeys.ProtectiveBootsCharmed] = value; } }
            public static clKnowledgeType ProtectiveBootsEnchanted { get { return Knowledge[(int)enKnowledgeKeys.ProtectiveBootsEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.ProtectiveBootsEnchanted] = value; } }


            /// <summary>
            /// Setting Backpack replaces only the base entry; BackpackCharmed and BackpackEnchanted
            /// keep their previous elements.
            /// </summary>
            public static clKnowledgeType Backpack { get { return Knowledge[(int)enKnowledgeKeys.Backpack]; } set { Knowledge[(int)enKnowledgeKeys.Backpack] = value; } }
            public static clKnowledgeType BackpackCharmed { get { return Knowledge[(int)enKnowledgeKeys.BackpackCharmed]; } set { Knowledge[(int)enKnowledgeKeys.BackpackCharmed] = value; } }
            public static clKnowledgeType BackpackEnchanted { get { return Knowledge[(int)enKnowledgeKeys.BackpackEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.BackpackEnchanted] = value; } }

            /// <summary>
            /// Mantle here and GuildMages_Mantle in CHARACTERS are unrelated properties with
            /// different enum members.
            /// </summary>
            public static clKnowledgeType Mantle { get { return Knowledge[(int)enKnowledgeKeys.Mantle]; } set { Knowledge[(int)enKnowledgeKeys.Mantle] = value; } }
            public static clKnowledgeType MantleCharmed { get { return Knowledge[(int)enKnowledgeKeys.MantleCharmed]; } set { Knowledge[(int)enKnowledgeKeys.MantleCharmed] = value; } }
            public static clKnowledgeType MantleEnchanted { get { return Knowledge[(int)enKnowledgeKeys.MantleEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.MantleEnchanted] = value; } }

            /// <summary>
            /// WandererCloak shares a prefix with WandererStaff below, but the two use separate
            /// keys and slots.
            /// </summary>
            public static clKnowledgeType WandererCloak { get { return Knowledge[(int)enKnowledgeKeys.WandererCloak]; } set { Knowledge[(int)enKnowledgeKeys.WandererCloak] = value; } }
            public static clKnowledgeType WandererCloakCharmed { get { return Knowledge[(int)enKnowledgeKeys.WandererCloakCharmed]; } set { Knowledge[(int)enKnowledgeKeys.WandererCloakCharmed] = value; } }
            public static clKnowledgeType WandererCloakEnchanted { get { return Knowledge[(int)enKnowledgeKeys.WandererCloakEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.WandererCloakEnchanted] = value; } }

            #endregion

            #region Armor and helmet
            /// <summary>
            /// The Armor and helmet region holds two items, each in three forms, so six properties
            /// in all.
            /// </summary>
            public static clKnowledgeType LeatherArmor { get { return Knowledge[(int)enKnowledgeKeys.LeatherArmor]; } set { Knowledge[(int)enKnowledgeKeys.LeatherArmor] = value; } }
            public static clKnowledgeType LeatherArmorCharmed { get { return Knowledge[(int)enKnowledgeKeys.LeatherArmorCharmed]; } set { Knowledge[(int)enKnowledgeKeys.LeatherArmorCharmed] = value; } }
            public static clKnowledgeType LeatherArmorEnchanted { get { return Knowledge[(int)enKnowledgeKeys.LeatherArmorEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.LeatherArmorEnchanted] = value; } }


            /// <summary>
            /// As with the other tiered items, there is no setter logic that validates the form.
            /// Any clKnowledgeType, or null, can be placed in any of these slots.
            /// </summary>
            public static clKnowledgeType LeatherHelmet { get { return Knowledge[(int)enKnowledgeKeys.LeatherHelmet]; } set { Knowledge[(int)enKnowledgeKeys.LeatherHelmet] = value; } }
            public static clKnowledgeType LeatherHelmetCharmed { get { return Knowledge[(int)enKnowledgeKeys.LeatherHelmetCharmed]; } set { Knowledge[(int)enKnowledgeKeys.LeatherHelmetCharmed] = value; } }
            public static clKnowledgeType LeatherHelmetEnchanted { get { return Knowledge[(int)enKnowledgeKeys.LeatherHelmetEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.LeatherHelmetEnchanted] = value; } }

            #endregion

            #region Weapons: Dagger Staff Bow Pickaxe
            /// <summary>
            /// The Weapons region follows the same three-form pattern for four items, which gives
            /// twelve properties ending at PickaxeEnchanted.
            /// </summary>
            public static clKnowledgeType Dagger { get { return Knowledge[(int)enKnowledgeKeys.Dagger]; } set { Knowledge[(int)enKnowledgeKeys.Dagger] = value; } }
            public static clKnowledgeType DaggerCharmed { get { return Knowledge[(int)enKnowledgeKeys.DaggerCharmed]; } set { Knowledge[(int)enKnowledgeKeys.DaggerCharmed] = value; } }
            public static clKnowledgeType DaggerEnchanted { get { return Knowledge[(int)enKnowledgeKeys.DaggerEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.DaggerEnchanted] = value; } }

            public static clKnowledgeType WandererStaff { get { return Knowledge[(int)enKnowledgeKeys.WandererStaff]; } set { Knowledge[(int)enKnowledgeKeys.WandererStaff] = value; } }
            public static clKnowledgeType WandererStaffCharmed { get { return Knowledge[(int)enKnowledgeKeys.WandererStaffCharmed]; } set { Knowledge[(int)enKnowledgeKeys.WandererStaffCharmed] = value; } }
            public static clKnowledgeType WandererStaffEnchanted { get { return Knowledge[(int)enKnowledgeKeys.WandererStaffEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.WandererStaffEnchanted] = value; } }


            /// <summary>
            /// Bow, BowCharmed and BowEnchanted each do a single cast and index. Swapping two enum
            /// values would swap which elements these properties return, with no change here.
            /// </summary>
            public static clKnowledgeType Bow { get { return Knowledge[(int)enKnowledgeKeys.Bow]; } set { Knowledge[(int)enKnowledgeKeys.Bow] = value; } }
            public static clKnowledgeType BowCharmed { get { return Knowledge[(int)enKnowledgeKeys.BowCharmed]; } set { Knowledge[(int)enKnowledgeKeys.BowCharmed] = value; } }
            public static clKnowledgeType BowEnchanted { get { return Knowledge[(int)enKnowledgeKeys.BowEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.BowEnchanted] = value; } }

            /// <summary>
            /// PickaxeEnchanted is the last property inside ITEMS. The two #endregion lines that
            /// follow close the Weapons region first and then ITEMS.
            /// </summary>
            public static clKnowledgeType Pickaxe { get { return Knowledge[(int)enKnowledgeKeys.Pickaxe]; } set { Knowledge[(int)enKnowledgeKeys.Pickaxe] = value; } }
            public static clKnowledgeType PickaxeCharmed { get { return Knowledge[(int)enKnowledgeKeys.PickaxeCharmed]; } set { Knowledge[(int)enKnowledgeKeys.PickaxeCharmed] = value; } }
            public static clKnowledgeType PickaxeEnchanted { get { return Knowledge[(int)enKnowledgeKeys.PickaxeEnchanted]; } set { Knowledge[(int)enKnowledgeKeys.PickaxeEnchanted] = value; } }

            #endregion



            #endregion

            #region === [STORED DATA BELOW HERE] ===
            /// <summary>
            /// The STORED DATA region uses the same accessor form as every region above it. The
            /// label does not change how these entries are read or written; they index Knowledge in
            /// the same way.
            /// </summary>
            public static clKnowledgeType Human { get { return Knowledge[(int)enKnowledgeKeys.Human]; } set { Knowledge[(int)enKnowledgeKeys.Human] = value; } }
            /// <summary>
            /// Tosljuk and TosljukFat in ITEMS are distinct members of enKnowledgeKeys, so they map
            /// to separate slots.
            /// </summary>
            public static clKnowledgeType Tosljuk { get { return Knowledge[(int)enKnowledgeKeys.Tosljuk]; } set { Knowledge[(int)enKnowledgeKeys.Tosljuk] = value; } }
            public static clKnowledgeType BlackPaw { get { return Knowledge[(int)enKnowledgeKeys.BlackPaw]; } set { Knowledge[(int)enKnowledgeKeys.BlackPaw] = value; } }
            public static clKnowledgeType Creeper { get { return Knowledge[(int)enKnowledgeKeys.Creeper]; } set { Knowledge[(int)enKnowledgeKeys.Creeper] = value; } }
            public static clKnowledgeType Giggler { get { return Knowledge[(int)enKnowledgeKeys.Giggler]; } set { Knowledge[(int)enKnowledgeKeys.Giggler] = value; } }
            public static clKnowledgeType Earthleech { get { return Knowledge[(int)enKnowledgeKeys.Earthleech]; } set { Knowledge[(int)enKnowledgeKeys.Earthleech] = value; } }
            public static clKnowledgeType TreeCrawler { get { return Knowledge[(int)enKnowledgeKeys.TreeCrawler]; } set { Knowledge[(int)enKnowledgeKeys.TreeCrawler] = value; } }
            public static clKnowledgeType LakeSnarer { get { return Knowledge[(int)enKnowledgeKeys.LakeSnarer]; } set { Knowledge[(int)enKnowledgeKeys.LakeSnarer] = value; } }
            public static clKnowledgeType ForestCat { get { return Knowledge[(int)enKnowledgeKeys.ForestCat]; } set { Knowledge[(int)enKnowledgeKeys.ForestCat] = value; } }
            /// <summary>
            /// Stingtail here and StingtailPoison in MONSTERS are separate keys, and setting one
            /// does not change the other.
            /// </summary>
            public static clKnowledgeType Stingtail { get { return Knowledge[(int)enKnowledgeKeys.Stingtail]; } set { Knowledge[(int)enKnowledgeKeys.Stingtail] = value; } }
            public static clKnowledgeType Fluter { get { return Knowledge[(int)enKnowledgeKeys.Fluter]; } set { Knowledge[(int)enKnowledgeKeys.Fluter] = value; } }
            /// <summary>
            /// The properties from here down continue the same pattern. Their relative order is
            /// only a matter of layout, since each slot is fixed by its enum member.
            /// </summary>
            public static clKnowledgeType DeathFlower { get { return Knowledge[(int)enKnowledgeKeys.DeathFlower]; } set { Knowledge[(int)enKnowledgeKeys.DeathFlower] = value; } }
            public static clKnowledgeType Ashling { get { return Knowledge[(int)enKnowledgeKeys.Ashling]; } set { Knowledge[(int)enKnowledgeKeys.Ashling] = value; } }
            public static clKnowledgeType Mushroomeater { get { return Knowledge[(int)enKnowledgeKeys.Mushroomeater]; } set { Knowledge[(int)enKnowledgeKeys.Mushroomeater] = value; } }
            public static clKnowledgeType Oremaster { get { return Knowledge[(int)enKnowledgeKeys.Oremaster]; } set { Knowledge[(int)enKnowledgeKeys.Oremaster] = value; } }
            public static clKnowledgeType Weaver { get { return Knowledge[(int)enKnowledgeKeys.Weaver]; } set { Knowledge[(int)enKnowledgeKeys.Weaver] = value; } }
            public static clKnowledgeType Waterling { get { return Knowledge[(int)enKnowledgeKeys.Waterling]; } set { Knowledge[(int)enKnowledgeKeys.Waterling] = value; } }
            public static clKnowledgeType Drowner { get { return Knowledge[(int)enKnowledgeKeys.Drowner]; } set { Knowledge[(int)enKnowledgeKeys.Drowner] = value; } }
            public static clKnowledgeType Weeper { get { return Knowledge[(int)enKnowledgeKeys.Weeper]; } set { Knowledge[(int)enKnowledgeKeys.Weeper] = value; } }
            public static clKnowledgeType Oorl { get { return Knowledge[(int)enKnowledgeKeys.Oorl]; } set { Knowledge[(int)enKnowledgeKeys.Oorl] = value; } }
            public static clKnowledgeType Panzerling { get { return Knowledge[(int)enKnowledgeKeys.Panzerling]; } set { Knowledge[(int)enKnowledgeKeys.Panzerling] = value; } }
            public static clKnowledgeType SwampMonster { get { return Knowledge[(int)enKnowledgeKeys.SwampMonster]; } set { Knowledge[(int)enKnowledgeKeys.SwampMonster] = value; } }
            public static clKnowledgeType Manyhanded { get { return Knowledge[(int)enKnowledgeKeys.Manyhanded]; } set { Knowledge[(int)enKnowledgeKeys.Manyhanded] = value; } }
            public static clKnowledgeType BoneMonster { get { return Knowledge[(int)enKnowledgeKeys.BoneMonster]; } set { Knowledge[(int)enKnowledgeKeys.BoneMonster] = value; } }
            /// <summary>
            /// Properties such as MagicShield behave exactly like the item and creature entries;
            /// the type and access path are the same clKnowledgeType slot in Knowledge.
            /// </summary>
            public static clKnowledgeType MagicShield { get { return Knowledge[(int)enKnowledgeKeys.MagicShield]; } set { Knowledge[(int)enKnowledgeKeys.MagicShield] = value; } }
            public static clKnowledgeType MagicalCharge { get { return Knowledge[(int)enKnowledgeKeys.MagicalCharge]; } set { Knowledge[(int)enKnowledgeKeys.MagicalCharge] = value; } }
            public static clKnowledgeType AcidSplash { get { return Knowledge[(int)enKnowledgeKeys.AcidSplash]; } set { Knowledge[(int)enKnowledgeKeys.AcidSplash] = value; } }
            public static clKnowledgeType PoisonousCloud { get { return Knowledge[(int)enKnowledgeKeys.PoisonousCloud]; } set { Knowledge[(int)enKnowledgeKeys.PoisonousCloud] = value; } }
            public static clKnowledgeType ChaosFlame { get { return Knowledge[(int)enKnowledgeKeys.ChaosFlame]; } set { Knowledge[(int)enKnowledgeKeys.ChaosFlame] = value; } }
            public static clKnowledgeType FireBurst { get { return Knowledge[(int)enKnowledgeKeys.FireBurst]; } set { Knowledge[(int)enKnowledgeKeys.FireBurst] = value; } }
            public static clKnowledgeType AcidicStream { get { return Knowledge[(int)enKnowledgeKeys.AcidicStream]; } set { Knowledge[(int)enKnowledgeKeys.AcidicStream] = value; } }
            public static clKnowledgeType ConjureArmor { get { return Knowledge[(int)enKnowledgeKeys.ConjureArmor]; } set { Knowledge[(int)enKnowledgeKeys.ConjureArmor] = value; } }
            /// <summary>
            /// Short names like Bound and Call are used exactly as written, both here and in
            /// enKnowledgeKeys, so the two must stay identical for this property to compile.
            /// </summary>
            public static clKnowledgeType Bound { get { return Knowledge[(int)enKnowledgeKeys.Bound]; } set { Knowledge[(int)enKnowledgeKeys.Bound] = value; } }
            /// <summary>
            /// A read returns the current element in the slot, so a value stored through this
            /// setter during play is what every later reader sees.
            /// </summary>
            public static clKnowledgeType Call { get { return Knowledge[(int)enKnowledgeKeys.Call]; } set { Knowledge[(int)enKnowledgeKeys.Call] = value; } }
            public static clKnowledgeType SorcererSight { get { return Knowledge[(int)enKnowledgeKeys.SorcererSight]; } set { Knowledge[(int)enKnowledgeKeys.SorcererSight] = value; } }
            public static clKnowledgeType IdentifyMagic { get { return Knowledge[(int)enKnowledgeKeys.IdentifyMagic]; } set { Knowledge[(int)enKnowledgeKeys.IdentifyMagic] = value; } }
            public static clKnowledgeType RecallParty { get { return Knowledge[(int)enKnowledgeKeys.RecallParty]; } set { Knowledge[(int)enKnowledgeKeys.RecallParty] = value; } }
            public static clKnowledgeType ControlEnergy { get { return Knowledge[(int)enKnowledgeKeys.ControlEnergy]; } set { Knowledge[(int)enKnowledgeKeys.ControlEnergy] = value; } }
            public static clKnowledgeType DrainEnergy { get { return Knowledge[(int)enKnowledgeKeys.DrainEnergy]; } set { Knowledge[(int)enKnowledgeKeys.DrainEnergy] = value; } }
            public static clKnowledgeType SourceControl { get { return Knowledge[(int)enKnowledgeKeys.SourceControl]; } set { Knowledge[(int)enKnowledgeKeys.SourceControl] = value; } }
            public static clKnowledgeType SecretKnowledge { get { return Knowledge[(int)enKnowledgeKeys.SecretKnowledge]; } set { Knowledge[(int)enKnowledgeKeys.SecretKnowledge] = value; } }
            public static clKnowledgeType BreakBonds { get { return Knowledge[(int)enKnowledgeKeys.BreakBonds]; } set { Knowledge[(int)enKnowledgeKeys.BreakBonds] = value; } }
            public static clKnowledgeType PrimalFear { get { return Knowledge[(int)enKnowledgeKeys.PrimalFear]; } set { Knowledge[(int)enKnowledgeKeys.PrimalFear] = value; } }
            public static clKnowledgeType Charm { get { return Knowledge[(int)enKnowledgeKeys.Charm]; } set { Knowledge[(int)enKnowledgeKeys.Charm] = value; } }
            /// <summary>
            /// No accessor in this region adds checks or side effects, so behavior on nulls or bad
            /// indexes comes only from Knowledge and the stored elements.
            /// </summary>
            public static clKnowledgeType Scriptum { get { return Knowledge[(int)enKnowledgeKeys.Scriptum]; } set { Knowledge[(int)enKnowledgeKeys.Scriptum] = value; } }
            public static clKnowledgeType RemovePain { get { return Knowledge[(int)enKnowledgeKeys.RemovePain]; } set { Knowledge[(int)enKnowledgeKeys.RemovePain] = value; } }
            public static clKnowledgeType MentalSlave { get { return Knowledge[(int)enKnowledgeKeys.MentalSlave]; } set { Knowledge[(int)enKnowledgeKeys.MentalSlave] = value; } }
            public static clKnowledgeType GuidingThread { get { return Knowledge[(int)enKnowledgeKeys.GuidingThread]; } set { Knowledge[(int)enKnowledgeKeys.GuidingThread] = value; } }
            public static clKnowledgeType ProtectiveWind { get { return Knowledge[(int)enKnowledgeKeys.ProtectiveWind]; } set { Knowledge[(int)enKnowledgeKeys.ProtectiveWind] = value; } }
            public static clKnowledgeType Camouflage { get { return Knowledge[(int)enKnowledgeKeys.Camouflage]; } set { Knowledge[(int)enKnowledgeKeys.Camouflage] = value; } }
            public static clKnowledgeType AirDome { get { return Knowledge[(int)enKnowledgeKeys.AirDome]; } set { Knowledge[(int)enKnowledgeKeys.AirDome] = value; } }
            public static clKnowledgeType MagicPath { get { return Knowledge[(int)enKnowledgeKeys.MagicPath]; } set { Knowledge[(int)enKnowledgeKeys.MagicPath] = value; } }
            public static clKnowledgeType Invisibility { get { return Knowledge[(int)enKnowledgeKeys.Invisibility]; } set { Knowledge[(int)enKnowledgeKeys.Invisibility] = value; } }
            public static clKnowledgeType RelieveHunger { get { return Knowledge[(int)enKnowledgeKeys.RelieveHunger]; } set { Knowledge[(int)enKnowledgeKeys.RelieveHunger] = value; } }
            public static clKnowledgeType FeatherFall { get { return Knowledge[(int)enKnowledgeKeys.FeatherFall]; } set { Knowledge[(int)enKnowledgeKeys.FeatherFall] = value; } }
            public static clKnowledgeType ThiefsLuck { get { return Knowledge[(int)enKnowledgeKeys.ThiefsLuck]; } set { Knowledge[(int)enKnowledgeKeys.ThiefsLuck] = value; } }
            public static clKnowledgeType DestroyBarrier { get { return Knowledge[(int)enKnowledgeKeys.DestroyBarrier]; } set { Knowledge[(int)enKnowledgeKeys.DestroyBarrier] = value; } }
            /// <summary>
            /// Levitation is the final property. Adding another entry after it means adding a
            /// matching enKnowledgeKeys member and a line in this same form before the #endregion.
            /// </summary>
            public static clKnowledgeType Levitation { get { return Knowledge[(int)enKnowledgeKeys.Levitation]; } set { Knowledge[(int)enKnowledgeKeys.Levitation] = value; } }
            #endregion
        }

    }
}
