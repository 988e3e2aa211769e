/*
 * Sets editor names on several static tables and links their entries to each other, all inside one
 * method of the static partial class GameData. Each statement writes one property of an element
 * chosen by a fixed index. The right-hand side is a string literal or an element read from another
 * table, so every table used must already exist and hold enough elements before the call. The work
 * runs in one linear order: names, quest types, flavour-text genders, quest events, quest
 * decisions, log blocks, starting stats, the character prototype, and then the stats behind each
 * skill. One try block covers it all, so the first failure stops every later assignment and is
 * only recorded through Error.AddError.
 */
using System;

namespace LogicEngine
{
public static partial class GameData
{
	/// <summary>
	/// Takes no parameters and returns nothing; all of its effect lands on static tables of
	/// GameData and on StartStats and CharacterPrototype. No statement reads a property that an
	/// earlier statement in this method writes. While every statement succeeds, their order
	/// therefore changes nothing. Order only matters on failure: the statements that ran before a
	/// throw stay applied, and the ones after it never run.
	/// </summary>
	public static void InitValues3()
	{
		// A statement that throws ends the block at that point. That happens, for instance, when
		// an index is at or past a table's length or an element is not there. Nothing below the
		// failing statement runs, and nothing above it is undone, so the tables are left partly
		// filled. A bad index added near the top therefore leaves every later group unset.
		try
		{
            // Knowledge is named densely from index 11 up to 252, one literal per index with no
            // index written twice, which gives 242 names. Entries 0 to 10 get no EditorObjectName
            // in this method and keep whatever they held. The highest index, 252, means Knowledge
            // must hold at least 253 elements. The strings are stored exactly as written,
            // including casing and underscores, so anything that matches on EditorObjectName must
            // use identical text.
            Knowledge[11].EditorObjectName = "SeriousWound";
            Knowledge[12].EditorObjectName = "Scratches";
            Knowledge[13].EditorObjectName = "Chills";
            Knowledge[14].EditorObjectName = "Eyeater";
            Knowledge[15].EditorObjectName = "OorlFrenzy";
            Knowledge[16].EditorObjectName = "Grayflesh";
            Knowledge[17].EditorObjectName = "WhispersOfFallen";
            Knowledge[18].EditorObjectName = "Pain";
            Knowledge[19].EditorObjectName = "Bleeding";
            Knowledge[20].EditorObjectName = "HealthLack";
            Knowledge[21].EditorObjectName = "Farmland";
            Knowledge[22].EditorObjectName = "Plain";
            Knowledge[23].EditorObjectName = "Hills";
            Knowledge[24].EditorObjectName = "Mountains";
            Knowledge[25].EditorObjectName = "Lake";
            Knowledge[26].EditorObjectName = "River";
            Knowledge[27].EditorObjectName = "Forest";
            Knowledge[28].EditorObjectName = "AncientForest";
            Knowledge[29].EditorObjectName = "Swamp";
            Knowledge[30].EditorObjectName = "DistortedLands";
            Knowledge[31].EditorObjectName = "RustedForest";
            Knowledge[32].EditorObjectName = "Battlefields";
            Knowledge[33].EditorObjectName = "BlackPools";
            Knowledge[34].EditorObjectName = "Chasm";
            Knowledge[35].EditorObjectName = "Ocean";
            Knowledge[36].EditorObjectName = "Road";
            Knowledge[37].EditorObjectName = "CommonBook";
            Knowledge[38].EditorObjectName = "Stone";
            Knowledge[39].EditorObjectName = "Clay";
            Knowledge[40].EditorObjectName = "Salt";
            Knowledge[41].EditorObjectName = "Copper";
            Knowledge[42].EditorObjectName = "Tin";
            Knowledge[43].EditorObjectName = "Coal";
            Knowledge[44].EditorObjectName = "Iron";
            Knowledge[45].EditorObjectName = "Oil";
            Knowledge[46].EditorObjectName = "Obsidian";
            Knowledge[47].EditorObjectName = "Lead";
            Knowledge[48].EditorObjectName = "Cinnabar";
            Knowledge[49].EditorObjectName = "Marble";
            Knowledge[50].EditorObjectName = "Amber";
            Knowledge[51].EditorObjectName = "Sulfur";
            Knowledge[52].EditorObjectName = "Antimonite";
            Knowledge[53].EditorObjectName = "Silver";
            Knowledge[54].EditorObjectName = "Gold";
            Knowledge[55].EditorObjectName = "Malachite";
            Knowledge[56].EditorObjectName = "Arcanite";
            Knowledge[57].EditorObjectName = "Topaz";
            Knowledge[58].EditorObjectName = "Opal";
            Knowledge[59].EditorObjectName = "Sapphire";
            Knowledge[60].EditorObjectName = "Diamond";
            Knowledge[61].EditorObjectName = "Wood";
            Knowledge[62].EditorObjectName = "RareWood";
            Knowledge[63].EditorObjectName = "Fur";
            Knowledge[64].EditorObjectName = "Hide";
            Knowledge[65].EditorObjectName = "CheapFabric";
            Knowledge[66].EditorObjectName = "ExpensiveFabric";
            Knowledge[67].EditorObjectName = "Wool";
            Knowledge[68].EditorObjectName = "Galric";
            Knowledge[69].EditorObjectName = "Flax";
            Knowledge[70].EditorObjectName = "WildSpice";
            Knowledge[71].EditorObjectName = "Thistle";
            Knowledge[72].EditorObjectName = "Snakehead";
            Knowledge[73].EditorObjectName = "Hurthead";
            Knowledge[74].EditorObjectName = "Amanita";
            Knowledge[75].EditorObjectName = "Everlast";
            Knowledge[76].EditorObjectName = "Blooddrinker";
            Knowledge[77].EditorObjectName = "Thornapple";
            Knowledge[78].EditorObjectName = "Belladonna";
            Knowledge[79].EditorObjectName = "Satanmushroom";
            Knowledge[80].EditorObjectName = "Sleepgrass";
            Knowledge[81].EditorObjectName = "Raveneye";
            Knowledge[82].EditorObjectName = "ClathrusRubber";
            Knowledge[83].EditorObjectName = "Mandrake";
            Knowledge[84].EditorObjectName = "Eyeflower";
            Knowledge[85].EditorObjectName = "Lakenettle";
            Knowledge[86].EditorObjectName = "DeathbloomFruit";
            Knowledge[87].EditorObjectName = "IronIvy";
            Knowledge[88].EditorObjectName = "Bubbleherb";
            Knowledge[89].EditorObjectName = "Hideroot";
            Knowledge[90].EditorObjectName = "Herder";
            Knowledge[91].EditorObjectName = "Hunter";
            Knowledge[92].EditorObjectName = "Villager";
            // These three names share the text before the underscore and sit at consecutive
            // indices 94, 95 and 96. A match on that prefix alone would hit all three, and the
            // same holds for the three Inquisitor_ names at 102 to 104.
            Knowledge[93].EditorObjectName = "Merchant";
            Knowledge[94].EditorObjectName = "Townsfolk_Poor";
            Knowledge[95].EditorObjectName = "Townsfolk_Regular";
            Knowledge[96].EditorObjectName = "Townsfolk_Rich";
            Knowledge[97].EditorObjectName = "Performer";
            Knowledge[98].EditorObjectName = "Soldier";
            Knowledge[99].EditorObjectName = "Rags";
            Knowledge[100].EditorObjectName = "Wildling";
            Knowledge[101].EditorObjectName = "Traveler";
            Knowledge[102].EditorObjectName = "Inquisitor_Footman";
            Knowledge[103].EditorObjectName = "Inquisitor_Principal";
            Knowledge[104].EditorObjectName = "Inquisitor_GrandMaster";
            Knowledge[105].EditorObjectName = "GuildMages_Mantle";
            Knowledge[106].EditorObjectName = "DiscipleUniform_basic";
            Knowledge[107].EditorObjectName = "StingtailPoison";
            Knowledge[108].EditorObjectName = "PaleOneTeeth";
            Knowledge[109].EditorObjectName = "FluterWings";
            Knowledge[110].EditorObjectName = "CyclopEye";
            Knowledge[111].EditorObjectName = "MushroomFerment";
            Knowledge[112].EditorObjectName = "WeaverMandibles";
            Knowledge[113].EditorObjectName = "MermaidTentacle";
            Knowledge[114].EditorObjectName = "DrownerGrowths";
            Knowledge[115].EditorObjectName = "CreeperSaliva";
            Knowledge[116].EditorObjectName = "ForestCatFangs";
            Knowledge[117].EditorObjectName = "WeeperBlood";
            Knowledge[118].EditorObjectName = "LakeSnarerPearl";
            Knowledge[119].EditorObjectName = "EarthLeechSaliva";
            Knowledge[120].EditorObjectName = "TreeBleederSpike";
            Knowledge[121].EditorObjectName = "OorlSlime";
            Knowledge[122].EditorObjectName = "HurtOintment";
            Knowledge[123].EditorObjectName = "SmokeBomb";
            Knowledge[124].EditorObjectName = "HealersMixture";
            Knowledge[125].EditorObjectName = "PainkillerBrew";
            Knowledge[126].EditorObjectName = "SleepPotion";
            Knowledge[127].EditorObjectName = "HurtTincture";
            Knowledge[128].EditorObjectName = "HurtPotion";
            Knowledge[129].EditorObjectName = "HealersPotion";
            Knowledge[130].EditorObjectName = "HealersOintment";
            Knowledge[131].EditorObjectName = "ContactAcid";
            Knowledge[132].EditorObjectName = "ExplosiveBrew";
            Knowledge[133].EditorObjectName = "DispellingSorbent";
            Knowledge[134].EditorObjectName = "InvisibilityPowder";
            Knowledge[135].EditorObjectName = "CreepingAntidote";
            Knowledge[136].EditorObjectName = "PaleAntidote";
            Knowledge[137].EditorObjectName = "MacabreAntidote";
            Knowledge[138].EditorObjectName = "RationSimple";
            Knowledge[139].EditorObjectName = "RationComplex";
            Knowledge[140].EditorObjectName = "RationIron";
            Knowledge[141].EditorObjectName = "RationGourmet";
            Knowledge[142].EditorObjectName = "RationDietic";
            Knowledge[143].EditorObjectName = "RationIdeal";
            Knowledge[144].EditorObjectName = "Beer";
            Knowledge[145].EditorObjectName = "Wine";
            Knowledge[146].EditorObjectName = "Vegetables";
            Knowledge[147].EditorObjectName = "Roots";
            Knowledge[148].EditorObjectName = "Fish";
            Knowledge[149].EditorObjectName = "Meat";
            Knowledge[150].EditorObjectName = "TosljukFat";
            Knowledge[151].EditorObjectName = "GourmentMeat";
            Knowledge[152].EditorObjectName = "GourmetFish";
            Knowledge[153].EditorObjectName = "ExoticFruit";
            Knowledge[154].EditorObjectName = "GigglerEgg";
            // From 156 to 194 the names come in groups of three: a base name, the same name ending
            // in Charmed, then ending in Enchanted. Counting groups from k = 0, the base of group
            // k sits at 156 + 3k, its Charmed form one index later and its Enchanted form two
            // later. For k = 12 this gives Pickaxe at 192, PickaxeCharmed at 193 and
            // PickaxeEnchanted at 194. The range holds 13 such groups.
            Knowledge[155].EditorObjectName = "Bandage";
            Knowledge[156].EditorObjectName = "ThievesTools";
            Knowledge[157].EditorObjectName = "ThievesToolsCharmed";
            Knowledge[158].EditorObjectName = "ThievesToolsEnchanted";
            Knowledge[159].EditorObjectName = "Bedroll";
            Knowledge[160].EditorObjectName = "BedrollCharmed";
            Knowledge[161].EditorObjectName = "BedrollEnchanted";
            Knowledge[162].EditorObjectName = "LeatherGauntlets";
            Knowledge[163].EditorObjectName = "LeatherGauntletsCharmed";
            Knowledge[164].EditorObjectName = "LeatherGauntletsEnchanted";
            Knowledge[165].EditorObjectName = "ProtectiveBoots";
            Knowledge[166].EditorObjectName = "ProtectiveBootsCharmed";
            Knowledge[167].EditorObjectName = "ProtectiveBootsEnchanted";
            Knowledge[168].EditorObjectName = "Backpack";
            Knowledge[169].EditorObjectName = "BackpackCharmed";
            Knowledge[170].EditorObjectName = "BackpackEnchanted";
            Knowledge[171].EditorObjectName = "Mantle";
            Knowledge[172].EditorObjectName = "MantleCharmed";
            Knowledge[173].EditorObjectName = "MantleEnchanted";
            Knowledge[174].EditorObjectName = "WandererCloak";
            Knowledge[175].EditorObjectName = "WandererCloakCharmed";
            Knowledge[176].EditorObjectName = "WandererCloakEnchanted";
            Knowledge[177].EditorObjectName = "LeatherArmor";
            Knowledge[178].EditorObjectName = "LeatherArmorCharmed";
            Knowledge[179].EditorObjectName = "LeatherArmorEnchanted";
            Knowledge[180].EditorObjectName = "LeatherHelmet";
            Knowledge[181].EditorObjectName = "LeatherHelmetCharmed";
            Knowledge[182].EditorObjectName = "LeatherHelmetEnchanted";
            Knowledge[183].EditorObjectName = "Dagger";
            Knowledge[184].EditorObjectName = "DaggerCharmed";
            Knowledge[185].EditorObjectName = "DaggerEnchanted";
            Knowledge[186].EditorObjectName = "WandererStaff";
            Knowledge[187].EditorObjectName = "WandererStaffCharmed";
            Knowledge[188].EditorObjectName = "WandererStaffEnchanted";
            Knowledge[189].EditorObjectName = "Bow";
            Knowledge[190].EditorObjectName = "BowCharmed";
            Knowledge[191].EditorObjectName = "BowEnchanted";
            Knowledge[192].EditorObjectName = "Pickaxe";
            Knowledge[193].EditorObjectName = "PickaxeCharmed";
            Knowledge[194].EditorObjectName = "PickaxeEnchanted";
            Knowledge[195].EditorObjectName = "Human";
            Knowledge[196].EditorObjectName = "Tosljuk";
            Knowledge[197].EditorObjectName = "BlackPaw";
            Knowledge[198].EditorObjectName = "Creeper";
            Knowledge[199].EditorObjectName = "Giggler";
            Knowledge[200].EditorObjectName = "Earthleech";
            Knowledge[201].EditorObjectName = "TreeCrawler";
            Knowledge[202].EditorObjectName = "LakeSnarer";
            Knowledge[203].EditorObjectName = "ForestCat";
            Knowledge[204].EditorObjectName = "Stingtail";
            Knowledge[205].EditorObjectName = "Fluter";
            Knowledge[206].EditorObjectName = "DeathFlower";
            Knowledge[207].EditorObjectName = "Ashling";
            Knowledge[208].EditorObjectName = "Mushroomeater";
            Knowledge[209].EditorObjectName = "Oremaster";
            Knowledge[210].EditorObjectName = "Weaver";
            Knowledge[211].EditorObjectName = "Waterling";
            Knowledge[212].EditorObjectName = "Drowner";
            Knowledge[213].EditorObjectName = "Weeper";
            Knowledge[214].EditorObjectName = "Oorl";
            Knowledge[215].EditorObjectName = "Panzerling";
            Knowledge[216].EditorObjectName = "SwampMonster";
            Knowledge[217].EditorObjectName = "Manyhanded";
            Knowledge[218].EditorObjectName = "BoneMonster";
            Knowledge[219].EditorObjectName = "MagicShield";
            Knowledge[220].EditorObjectName = "MagicalCharge";
            Knowledge[221].EditorObjectName = "AcidSplash";
            Knowledge[222].EditorObjectName = "PoisonousCloud";
            Knowledge[223].EditorObjectName = "ChaosFlame";
            Knowledge[224].EditorObjectName = "FireBurst";
            Knowledge[225].EditorObjectName = "AcidicStream";
            Knowledge[226].EditorObjectName = "ConjureArmor";
            Knowledge[227].EditorObjectName = "Bound";
            Knowledge[228].EditorObjectName = "Call";
            Knowledge[229].EditorObjectName = "SorcererSight";
            Knowledge[230].EditorObjectName = "IdentifyMagic";
            Knowledge[231].EditorObjectName = "RecallParty";
            Knowledge[232].EditorObjectName = "ControlEnergy";
            Knowledge[233].EditorObjectName = "DrainEnergy";
            Knowledge[234].EditorObjectName = "SourceControl";
            Knowledge[235].EditorObjectName = "SecretKnowledge";
            Knowledge[236].EditorObjectName = "BreakBonds";
            Knowledge[237].EditorObjectName = "PrimalFear";
            Knowledge[238].EditorObjectName = "Charm";
            Knowledge[239].EditorObjectName = "Scriptum";
            Knowledge[240].EditorObjectName = "RemovePain";
            Knowledge[241].EditorObjectName = "MentalSlave";
            Knowledge[242].EditorObjectName = "GuidingThread";
            Knowledge[243].EditorObjectName = "ProtectiveWind";
            Knowledge[244].EditorObjectName = "Camouflage";
            Knowledge[245].EditorObjectName = "AirDome";
            Knowledge[246].EditorObjectName = "MagicPath";
            Knowledge[247].EditorObjectName = "Invisibility";
            Knowledge[248].EditorObjectName = "RelieveHunger";
            Knowledge[249].EditorObjectName = "FeatherFall";
            Knowledge[250].EditorObjectName = "ThiefsLuck";
            // This is the last Knowledge name. A further name at 253 would need at least 254
            // elements in Knowledge. With fewer, that statement throws, and because it shares the
            // try block, Colors, the quest tables and everything after them would not be filled.
            Knowledge[251].EditorObjectName = "DestroyBarrier";
            Knowledge[252].EditorObjectName = "Levitation";
            
            // Colors holds three consecutive blocks of names: HairColor_01 to _37 at indices 0 to
            // 36, EyesColor_01 to _22 at 37 to 58, and SkinColor_01 to _15 at 59 to 73. In the
            // hair block the two-digit suffix is always the index plus one, so index 9 gives
            // HairColor_10. The total is 37 + 22 + 15 = 74 names, so Colors needs at least 74
            // elements.
            Colors[0].EditorObjectName = "HairColor_01";
            Colors[1].EditorObjectName = "HairColor_02";
            Colors[2].EditorObjectName = "HairColor_03";
            Colors[3].EditorObjectName = "HairColor_04";
            Colors[4].EditorObjectName = "HairColor_05";
            Colors[5].EditorObjectName = "HairColor_06";
            Colors[6].EditorObjectName = "HairColor_07";
            Colors[7].EditorObjectName = "HairColor_08";
            Colors[8].EditorObjectName = "HairColor_09";
            Colors[9].EditorObjectName = "HairColor_10";
            Colors[10].EditorObjectName = "HairColor_11";
            Colors[11].EditorObjectName = "HairColor_12";
            Colors[12].EditorObjectName = "HairColor_13";
            Colors[13].EditorObjectName = "HairColor_14";
            Colors[14].EditorObjectName = "HairColor_15";
            Colors[15].EditorObjectName = "HairColor_16";
            Colors[16].EditorObjectName = "HairColor_17";
            Colors[17].EditorObjectName = "HairColor_18";
            Colors[18].EditorObjectName = "HairColor_19";
            Colors[19].EditorObjectName = "HairColor_20";
            Colors[20].EditorObjectName = "HairColor_21";
            Colors[21].EditorObjectName = "HairColor_22";
            Colors[22].EditorObjectName = "HairColor_23";
            Colors[23].EditorObjectName = "HairColor_24";
            Colors[24].EditorObjectName = "HairColor_25";
            Colors[25].EditorObjectName = "HairColor_26";
            Colors[26].EditorObjectName = "HairColor_27";
            Colors[27].EditorObjectName = "HairColor_28";
            Colors[28].EditorObjectName = "HairColor_29";
            Colors[29].EditorObjectName = "HairColor_30";
            Colors[30].EditorObjectName = "HairColor_31";
            Colors[31].EditorObjectName = "HairColor_32";
            Colors[32].EditorObjectName = "HairColor_33";
            Colors[33].EditorObjectName = "HairColor_34";
            Colors[34].EditorObjectName = "HairColor_35";
            Colors[35].EditorObjectName = "HairColor_36";
            Colors[36].EditorObjectName = "HairColor_37";
            // The eye block starts right after the last hair index, so EyesColor_n sits at 36 + n:
            // EyesColor_01 is at 37 and EyesColor_22 at 58. A hair name written to index 37 before
            // this line would be overwritten here, because this statement runs later.
            Colors[37].EditorObjectName = "EyesColor_01";
            Colors[38].EditorObjectName = "EyesColor_02";
            Colors[39].EditorObjectName = "EyesColor_03";
            Colors[40].EditorObjectName = "EyesColor_04";
            Colors[41].EditorObjectName = "EyesColor_05";
            Colors[42].EditorObjectName = "EyesColor_06";
            Colors[43].EditorObjectName = "EyesColor_07";
            Colors[44].EditorObjectName = "EyesColor_08";
            Colors[45].EditorObjectName = "EyesColor_09";
            Colors[46].EditorObjectName = "EyesColor_10";
            Colors[47].EditorObjectName = "EyesColor_11";
            Colors[48].EditorObjectName = "EyesColor_12";
            Colors[49].EditorObjectName = "EyesColor_13";
            Colors[50].EditorObjectName = "EyesColor_14";
            Colors[51].EditorObjectName = "EyesColor_15";
            Colors[52].EditorObjectName = "EyesColor_16";
            Colors[53].EditorObjectName = "EyesColor_17";
            Colors[54].EditorObjectName = "EyesColor_18";
            Colors[55].EditorObjectName = "EyesColor_19";
            Colors[56].EditorObjectName = "EyesColor_20";
            Colors[57].EditorObjectName = "EyesColor_21";
            Colors[58].EditorObjectName = "EyesColor_22";
            // Skin names follow the eye block, so SkinColor_n sits at 58 + n: SkinColor_01 is at
            // 59 and SkinColor_15 at 73, the last Colors index written.
            Colors[59].EditorObjectName = "SkinColor_01";
            Colors[60].EditorObjectName = "SkinColor_02";
            Colors[61].EditorObjectName = "SkinColor_03";
            Colors[62].EditorObjectName = "SkinColor_04";
            Colors[63].EditorObjectName = "SkinColor_05";
            Colors[64].EditorObjectName = "SkinColor_06";
            Colors[65].EditorObjectName = "SkinColor_07";
            Colors[66].EditorObjectName = "SkinColor_08";
            Colors[67].EditorObjectName = "SkinColor_09";
            Colors[68].EditorObjectName = "SkinColor_10";
            Colors[69].EditorObjectName = "SkinColor_11";
            Colors[70].EditorObjectName = "SkinColor_12";
            Colors[71].EditorObjectName = "SkinColor_13";
            Colors[72].EditorObjectName = "SkinColor_14";
            Colors[73].EditorObjectName = "SkinColor_15";

            // ColorTypes names three entries in the order Eyes, Skin, Hair. That is not the order
            // of the blocks in Colors, which runs hair, then eyes, then skin. For example,
            // ColorTypes[2] is Hair while the hair block comes first in Colors, so a ColorTypes
            // index cannot serve as a block position in Colors without a mapping.
            ColorTypes[0].EditorObjectName = "Eyes";
            ColorTypes[1].EditorObjectName = "Skin";
            ColorTypes[2].EditorObjectName = "Hair";

            // GameEnds gets names at indices 0, 1 and 2, so it needs at least three elements; no
            // other property of these entries is set here.
            GameEnds[0].EditorObjectName = "Elixir";
            GameEnds[1].EditorObjectName = "MageDeath";
            GameEnds[2].EditorObjectName = "ManyHandedEnd";

            // From here on the method links entries across tables instead of naming them. Each
            // QuestTypes entry from 0 to 14 receives an EventType, and most also get some of
            // Skill, Craft, SkillCheck, RoomType and LogIcon. A property not assigned for an entry
            // keeps its previous value, because nothing here clears it. Entry 0 gets only
            // Skills[5] and Events[11].
            QuestTypes[0].Skill = Skills[5];
            QuestTypes[0].EventType = Events[11];

            // Entries 1, 2 and 3 are the only quest types given a SkillCheck, each together with a
            // Skill, a Craft and an EventType. Entry 2, for example, links Skills[2], Crafts[6],
            // Events[14] and SkillChecks[25]. SkillChecks[25] is the highest SkillChecks index in
            // the method, so that table needs at least 26 elements; Crafts[6] is the highest
            // Crafts index, so Crafts needs at least seven.
            QuestTypes[1].Skill = Skills[0];
            QuestTypes[1].Craft = Crafts[2];
            QuestTypes[1].EventType = Events[18];
            QuestTypes[1].SkillCheck = SkillChecks[24];

            QuestTypes[2].Skill = Skills[2];
            QuestTypes[2].Craft = Crafts[6];
            QuestTypes[2].EventType = Events[14];
            QuestTypes[2].SkillCheck = SkillChecks[25];

            QuestTypes[3].Skill = Skills[1];
            QuestTypes[3].Craft = Crafts[3];
            QuestTypes[3].EventType = Events[16];
            QuestTypes[3].SkillCheck = SkillChecks[8];

            // Entries 4 and 5 share Crafts[0] but differ in Skill (Skills[1] against Skills[0])
            // and in EventType (Events[15] against Events[17]). Neither gets a SkillCheck,
            // RoomType or LogIcon.
            QuestTypes[4].Skill = Skills[1];
            QuestTypes[4].Craft = Crafts[0];
            QuestTypes[4].EventType = Events[15];

            QuestTypes[5].Skill = Skills[0];
            QuestTypes[5].Craft = Crafts[0];
            QuestTypes[5].EventType = Events[17];

            // Entries 6, 7, 11 and 13 share one shape: Skills[0], a RoomType, an EventType and a
            // LogIcon, with no Craft. In that order they use Rooms 5, 6, 2 and 8 and LogIcons 20,
            // 19, 17 and 21, so no two of them share a room or an icon. LogIcons[21] is the
            // highest icon index, so LogIcons needs at least 22 elements.
            QuestTypes[6].Skill = Skills[0];
            QuestTypes[6].RoomType = Rooms[5];
            QuestTypes[6].EventType = Events[21];
            QuestTypes[6].LogIcon = LogIcons[20];
            
            QuestTypes[7].Skill = Skills[0];
            QuestTypes[7].RoomType = Rooms[6];
            QuestTypes[7].EventType = Events[28];
            QuestTypes[7].LogIcon = LogIcons[19];

            // Entries 8 and 9 carry all of Skill, Craft, RoomType, EventType and LogIcon but no
            // SkillCheck. Entry 9 uses Events[37], the highest Events index anywhere in this
            // method, so Events must hold at least 38 elements.
            QuestTypes[8].Skill = Skills[0];
            QuestTypes[8].Craft = Crafts[0];
            QuestTypes[8].RoomType = Rooms[7];
            QuestTypes[8].EventType = Events[22];
            QuestTypes[8].LogIcon = LogIcons[18];

            QuestTypes[9].Skill = Skills[6];
            QuestTypes[9].Craft = Crafts[1];
            QuestTypes[9].RoomType = Rooms[3];
            QuestTypes[9].EventType = Events[37];
            QuestTypes[9].LogIcon = LogIcons[15];

            // Entries 10 and 12 set only RoomType and EventType, and both point at Rooms[4]. The
            // event tells them apart: Events[29] for entry 10 and Events[24] for entry 12.
            // Rooms[8] in entry 13 is the highest room index, so Rooms needs at least nine
            // elements.
            QuestTypes[10].RoomType = Rooms[4];
            QuestTypes[10].EventType = Events[29];

            QuestTypes[11].Skill = Skills[0];
            QuestTypes[11].RoomType = Rooms[2];
            QuestTypes[11].EventType = Events[23];
            QuestTypes[11].LogIcon = LogIcons[17];

            QuestTypes[12].RoomType = Rooms[4];
            QuestTypes[12].EventType = Events[24];

            QuestTypes[13].Skill = Skills[0];
            QuestTypes[13].RoomType = Rooms[8];
            QuestTypes[13].EventType = Events[25];
            QuestTypes[13].LogIcon = LogIcons[21];

            // Entry 14 is the only quest type given nothing but an EventType, Events[30]. It is
            // also the last index, so QuestTypes needs at least 15 elements.
            QuestTypes[14].EventType = Events[30];

            // FlavourTexts entries 0 to 174 take Gender and MageGender from Dictionary.Gender,
            // nearly always from index 0. The departures use indices 1 and 2, so Dictionary.Gender
            // must hold at least three elements. The index picks which element is stored; no value
            // is computed here.
            FlavourTexts[0].Gender = Dictionary.Gender[0];
            FlavourTexts[0].MageGender = Dictionary.Gender[0];
            FlavourTexts[1].Gender = Dictionary.Gender[0];
            FlavourTexts[1].MageGender = Dictionary.Gender[0];
            FlavourTexts[2].Gender = Dictionary.Gender[0];
            FlavourTexts[2].MageGender = Dictionary.Gender[0];
            FlavourTexts[3].Gender = Dictionary.Gender[0];
            FlavourTexts[3].MageGender = Dictionary.Gender[0];
            FlavourTexts[4].Gender = Dictionary.Gender[0];
            FlavourTexts[4].MageGender = Dictionary.Gender[0];
            FlavourTexts[5].Gender = Dictionary.Gender[0];
            FlavourTexts[5].MageGender = Dictionary.Gender[0];
            FlavourTexts[6].Gender = Dictionary.Gender[0];
            FlavourTexts[6].MageGender = Dictionary.Gender[0];
            FlavourTexts[7].Gender = Dictionary.Gender[0];
            FlavourTexts[7].MageGender = Dictionary.Gender[0];
            FlavourTexts[8].Gender = Dictionary.Gender[0];
            FlavourTexts[8].MageGender = Dictionary.Gender[0];
            FlavourTexts[9].Gender = Dictionary.Gender[0];
            FlavourTexts[9].MageGender = Dictionary.Gender[0];
            FlavourTexts[10].Gender = Dictionary.Gender[0];
            FlavourTexts[10].MageGender = Dictionary.Gender[0];
            FlavourTexts[11].Gender = Dictionary.Gender[0];
            FlavourTexts[11].MageGender = Dictionary.Gender[0];
            FlavourTexts[12].Gender = Dictionary.Gender[0];
            FlavourTexts[12].MageGender = Dictionary.Gender[0];
            FlavourTexts[13].Gender = Dictionary.Gender[0];
            FlavourTexts[13].MageGender = Dictionary.Gender[0];
            FlavourTexts[14].Gender = Dictionary.Gender[0];
            FlavourTexts[14].MageGender = Dictionary.Gender[0];
            FlavourTexts[15].Gender = Dictionary.Gender[0];
            FlavourTexts[15].MageGender = Dictionary.Gender[0];
            FlavourTexts[16].Gender = Dictionary.Gender[0];
            FlavourTexts[16].MageGender = Dictionary.Gender[0];
            FlavourTexts[17].Gender = Dictionary.Gender[0];
            FlavourTexts[17].MageGender = Dictionary.Gender[0];
            FlavourTexts[18].Gender = Dictionary.Gender[0];
            FlavourTexts[18].MageGender = Dictionary.Gender[0];
            FlavourTexts[19].Gender = Dictionary.Gender[0];
            FlavourTexts[19].MageGender = Dictionary.Gender[0];
            FlavourTexts[20].Gender = Dictionary.Gender[0];
            FlavourTexts[20].MageGender = Dictionary.Gender[0];
            FlavourTexts[21].Gender = Dictionary.Gender[0];
            FlavourTexts[21].MageGender = Dictionary.Gender[0];
            FlavourTexts[22].Gender = Dictionary.Gender[0];
            FlavourTexts[22].MageGender = Dictionary.Gender[0];
            FlavourTexts[23].Gender = Dictionary.Gender[0];
            FlavourTexts[23].MageGender = Dictionary.Gender[0];
            FlavourTexts[24].Gender = Dictionary.Gender[0];
            FlavourTexts[24].MageGender = Dictionary.Gender[0];
            FlavourTexts[25].Gender = Dictionary.Gender[0];
            FlavourTexts[25].MageGender = Dictionary.Gender[0];
            FlavourTexts[26].Gender = Dictionary.Gender[0];
            FlavourTexts[26].MageGender = Dictionary.Gender[0];
            FlavourTexts[27].Gender = Dictionary.Gender[0];
            FlavourTexts[27].MageGender = Dictionary.Gender[0];
            FlavourTexts[28].Gender = Dictionary.Gender[0];
            FlavourTexts[28].MageGender = Dictionary.Gender[0];
            FlavourTexts[29].Gender = Dictionary.Gender[0];
            FlavourTexts[29].MageGender = Dictionary.Gender[0];
            FlavourTexts[30].Gender = Dictionary.Gender[0];
            FlavourTexts[30].MageGender = Dictionary.Gender[0];
            FlavourTexts[31].Gender = Dictionary.Gender[0];
            FlavourTexts[31].MageGender = Dictionary.Gender[0];
            FlavourTexts[32].Gender = Dictionary.Gender[0];
            FlavourTexts[32].MageGender = Dictionary.Gender[0];
            FlavourTexts[33].Gender = Dictionary.Gender[0];
            FlavourTexts[33].MageGender = Dictionary.Gender[0];
            FlavourTexts[34].Gender = Dictionary.Gender[0];
            FlavourTexts[34].MageGender = Dictionary.Gender[0];
            FlavourTexts[35].Gender = Dictionary.Gender[0];
            FlavourTexts[35].MageGender = Dictionary.Gender[0];
            FlavourTexts[36].Gender = Dictionary.Gender[0];
            FlavourTexts[36].MageGender = Dictionary.Gender[0];
            FlavourTexts[37].Gender = Dictionary.Gender[0];
            FlavourTexts[37].MageGender = Dictionary.Gender[0];
            FlavourTexts[38].Gender = Dictionary.Gender[0];
            FlavourTexts[38].MageGender = Dictionary.Gender[0];
            FlavourTexts[39].Gender = Dictionary.Gender[0];
            FlavourTexts[39].MageGender = Dictionary.Gender[0];
            FlavourTexts[40].Gender = Dictionary.Gender[0];
            FlavourTexts[40].MageGender = Dictionary.Gender[0];
            FlavourTexts[41].Gender = Dictionary.Gender[0];
            FlavourTexts[41].MageGender = Dictionary.Gender[0];
            FlavourTexts[42].Gender = Dictionary.Gender[0];
            FlavourTexts[42].MageGender = Dictionary.Gender[0];
            FlavourTexts[43].Gender = Dictionary.Gender[0];
            FlavourTexts[43].MageGender = Dictionary.Gender[0];
            FlavourTexts[44].Gender = Dictionary.Gender[0];
            FlavourTexts[44].MageGender = Dictionary.Gender[0];
            FlavourTexts[45].Gender = Dictionary.Gender[0];
            FlavourTexts[45].MageGender = Dictionary.Gender[0];
            FlavourTexts[46].Gender = Dictionary.Gender[0];
            FlavourTexts[46].MageGender = Dictionary.Gender[0];
            FlavourTexts[47].Gender = Dictionary.Gender[0];
            FlavourTexts[47].MageGender = Dictionary.Gender[0];
            FlavourTexts[48].Gender = Dictionary.Gender[0];
            FlavourTexts[48].MageGender = Dictionary.Gender[0];
            FlavourTexts[49].Gender = Dictionary.Gender[0];
            FlavourTexts[49].MageGender = Dictionary.Gender[0];
            FlavourTexts[50].Gender = Dictionary.Gender[0];
            FlavourTexts[50].MageGender = Dictionary.Gender[0];
            FlavourTexts[51].Gender = Dictionary.Gender[0];
            FlavourTexts[51].MageGender = Dictionary.Gender[0];
            FlavourTexts[52].Gender = Dictionary.Gender[0];
            FlavourTexts[52].MageGender = Dictionary.Gender[0];
            FlavourTexts[53].Gender = Dictionary.Gender[0];
            FlavourTexts[53].MageGender = Dictionary.Gender[0];
            FlavourTexts[54].Gender = Dictionary.Gender[0];
            FlavourTexts[54].MageGender = Dictionary.Gender[0];
            FlavourTexts[55].Gender = Dictionary.Gender[0];
            FlavourTexts[55].MageGender = Dictionary.Gender[0];
            FlavourTexts[56].Gender = Dictionary.Gender[0];
            FlavourTexts[56].MageGender = Dictionary.Gender[0];
            FlavourTexts[57].Gender = Dictionary.Gender[0];
            FlavourTexts[57].MageGender = Dictionary.Gender[0];
            FlavourTexts[58].Gender = Dictionary.Gender[0];
            FlavourTexts[58].MageGender = Dictionary.Gender[0];
            FlavourTexts[59].Gender = Dictionary.Gender[0];
            FlavourTexts[59].MageGender = Dictionary.Gender[0];
            FlavourTexts[60].Gender = Dictionary.Gender[0];
            FlavourTexts[60].MageGender = Dictionary.Gender[0];
            FlavourTexts[61].Gender = Dictionary.Gender[0];
            FlavourTexts[61].MageGender = Dictionary.Gender[0];
            FlavourTexts[62].Gender = Dictionary.Gender[0];
            FlavourTexts[62].MageGender = Dictionary.Gender[0];
            FlavourTexts[63].Gender = Dictionary.Gender[0];
            FlavourTexts[63].MageGender = Dictionary.Gender[0];
            FlavourTexts[64].Gender = Dictionary.Gender[0];
            FlavourTexts[64].MageGender = Dictionary.Gender[0];
            FlavourTexts[65].Gender = Dictionary.Gender[0];
            FlavourTexts[65].MageGender = Dictionary.Gender[0];
            FlavourTexts[66].Gender = Dictionary.Gender[0];
            FlavourTexts[66].MageGender = Dictionary.Gender[0];
            FlavourTexts[67].Gender = Dictionary.Gender[0];
            FlavourTexts[67].MageGender = Dictionary.Gender[0];
            FlavourTexts[68].Gender = Dictionary.Gender[0];
            FlavourTexts[68].MageGender = Dictionary.Gender[0];
            FlavourTexts[69].Gender = Dictionary.Gender[0];
            FlavourTexts[69].MageGender = Dictionary.Gender[0];
            FlavourTexts[70].Gender = Dictionary.Gender[0];
            FlavourTexts[70].MageGender = Dictionary.Gender[0];
            FlavourTexts[71].Gender = Dictionary.Gender[0];
            FlavourTexts[71].MageGender = Dictionary.Gender[0];
            FlavourTexts[72].Gender = Dictionary.Gender[0];
            FlavourTexts[72].MageGender = Dictionary.Gender[0];
            FlavourTexts[73].Gender = Dictionary.Gender[0];
            FlavourTexts[73].MageGender = Dictionary.Gender[0];
            FlavourTexts[74].Gender = Dictionary.Gender[0];
            FlavourTexts[74].MageGender = Dictionary.Gender[0];
            FlavourTexts[75].Gender = Dictionary.Gender[0];
            FlavourTexts[75].MageGender = Dictionary.Gender[0];
            FlavourTexts[76].Gender = Dictionary.Gender[0];
            FlavourTexts[76].MageGender = Dictionary.Gender[0];
            FlavourTexts[77].Gender = Dictionary.Gender[0];
            FlavourTexts[77].MageGender = Dictionary.Gender[0];
            FlavourTexts[78].Gender = Dictionary.Gender[0];
            FlavourTexts[78].MageGender = Dictionary.Gender[0];
            FlavourTexts[79].Gender = Dictionary.Gender[0];
            FlavourTexts[79].MageGender = Dictionary.Gender[0];
            FlavourTexts[80].Gender = Dictionary.Gender[0];
            FlavourTexts[80].MageGender = Dictionary.Gender[0];
            FlavourTexts[81].Gender = Dictionary.Gender[0];
            FlavourTexts[81].MageGender = Dictionary.Gender[0];
            FlavourTexts[82].Gender = Dictionary.Gender[0];
            FlavourTexts[82].MageGender = Dictionary.Gender[0];
            FlavourTexts[83].Gender = Dictionary.Gender[0];
            FlavourTexts[83].MageGender = Dictionary.Gender[0];
            FlavourTexts[84].Gender = Dictionary.Gender[0];
            FlavourTexts[84].MageGender = Dictionary.Gender[0];
            FlavourTexts[85].Gender = Dictionary.Gender[0];
            FlavourTexts[85].MageGender = Dictionary.Gender[0];
            FlavourTexts[86].Gender = Dictionary.Gender[0];
            FlavourTexts[86].MageGender = Dictionary.Gender[0];
            FlavourTexts[87].Gender = Dictionary.Gender[0];
            FlavourTexts[87].MageGender = Dictionary.Gender[0];
            FlavourTexts[88].Gender = Dictionary.Gender[0];
            FlavourTexts[88].MageGender = Dictionary.Gender[0];
            FlavourTexts[89].Gender = Dictionary.Gender[0];
            FlavourTexts[89].MageGender = Dictionary.Gender[0];
            FlavourTexts[90].Gender = Dictionary.Gender[0];
            FlavourTexts[90].MageGender = Dictionary.Gender[0];
            FlavourTexts[91].Gender = Dictionary.Gender[0];
            FlavourTexts[91].MageGender = Dictionary.Gender[0];
            FlavourTexts[92].Gender = Dictionary.Gender[0];
            FlavourTexts[92].MageGender = Dictionary.Gender[0];
            FlavourTexts[93].Gender = Dictionary.Gender[0];
            FlavourTexts[93].MageGender = Dictionary.Gender[0];
            FlavourTexts[94].Gender = Dictionary.Gender[0];
            FlavourTexts[94].MageGender = Dictionary.Gender[0];
            FlavourTexts[95].Gender = Dictionary.Gender[0];
            FlavourTexts[95].MageGender = Dictionary.Gender[0];
            FlavourTexts[96].Gender = Dictionary.Gender[0];
            FlavourTexts[96].MageGender = Dictionary.Gender[0];
            FlavourTexts[97].Gender = Dictionary.Gender[0];
            FlavourTexts[97].MageGender = Dictionary.Gender[0];
            FlavourTexts[98].Gender = Dictionary.Gender[0];
            FlavourTexts[98].MageGender = Dictionary.Gender[0];
            FlavourTexts[99].Gender = Dictionary.Gender[0];
            FlavourTexts[99].MageGender = Dictionary.Gender[0];
            FlavourTexts[100].Gender = Dictionary.Gender[0];
            FlavourTexts[100].MageGender = Dictionary.Gender[0];
            FlavourTexts[101].Gender = Dictionary.Gender[0];
            FlavourTexts[101].MageGender = Dictionary.Gender[0];
            FlavourTexts[102].MageGender = Dictionary.Gender[0];
            FlavourTexts[103].Gender = Dictionary.Gender[0];
            FlavourTexts[103].MageGender = Dictionary.Gender[0];
            FlavourTexts[104].Gender = Dictionary.Gender[0];
            FlavourTexts[104].MageGender = Dictionary.Gender[0];
            FlavourTexts[105].Gender = Dictionary.Gender[0];
            FlavourTexts[105].MageGender = Dictionary.Gender[0];
            FlavourTexts[106].Gender = Dictionary.Gender[0];
            FlavourTexts[106].MageGender = Dictionary.Gender[0];
            FlavourTexts[107].Gender = Dictionary.Gender[0];
            FlavourTexts[107].MageGender = Dictionary.Gender[0];
            FlavourTexts[108].Gender = Dictionary.Gender[0];
            FlavourTexts[108].MageGender = Dictionary.Gender[0];
            FlavourTexts[109].Gender = Dictionary.Gender[0];
            FlavourTexts[109].MageGender = Dictionary.Gender[0];
            // Entries 110 and 111 depart from index 0 in the Gender column only: 110 takes
            // Dictionary.Gender[2] and 111 takes Dictionary.Gender[1], while both keep MageGender
            // at Dictionary.Gender[0].
            FlavourTexts[110].Gender = Dictionary.Gender[2];
            FlavourTexts[110].MageGender = Dictionary.Gender[0];
            FlavourTexts[111].Gender = Dictionary.Gender[1];
            FlavourTexts[111].MageGender = Dictionary.Gender[0];
            FlavourTexts[112].Gender = Dictionary.Gender[0];
            FlavourTexts[112].MageGender = Dictionary.Gender[0];
            FlavourTexts[113].Gender = Dictionary.Gender[0];
            FlavourTexts[113].MageGender = Dictionary.Gender[0];
            FlavourTexts[114].Gender = Dictionary.Gender[0];
            FlavourTexts[114].MageGender = Dictionary.Gender[0];
            // Entries 115 and 116 repeat the pattern of 110 and 111 five indices later: Gender[2],
            // then Gender[1], with MageGender at [0].
            FlavourTexts[115].Gender = Dictionary.Gender[2];
            FlavourTexts[115].MageGender = Dictionary.Gender[0];
            FlavourTexts[116].Gender = Dictionary.Gender[1];
            FlavourTexts[116].MageGender = Dictionary.Gender[0];
            FlavourTexts[117].Gender = Dictionary.Gender[0];
            FlavourTexts[117].MageGender = Dictionary.Gender[0];
            FlavourTexts[118].Gender = Dictionary.Gender[0];
            FlavourTexts[118].MageGender = Dictionary.Gender[0];
            FlavourTexts[119].Gender = Dictionary.Gender[0];
            FlavourTexts[119].MageGender = Dictionary.Gender[0];
            FlavourTexts[120].Gender = Dictionary.Gender[0];
            FlavourTexts[120].MageGender = Dictionary.Gender[0];
            FlavourTexts[121].Gender = Dictionary.Gender[0];
            // Here the columns swap. Entries 121 and 122 keep Gender at Dictionary.Gender[0] and
            // take MageGender from [2] and [1] respectively. These are the only MageGender values
            // in the table that are not index 0.
            FlavourTexts[121].MageGender = Dictionary.Gender[2];
            FlavourTexts[122].Gender = Dictionary.Gender[0];
            FlavourTexts[122].MageGender = Dictionary.Gender[1];
            FlavourTexts[123].Gender = Dictionary.Gender[0];
            FlavourTexts[123].MageGender = Dictionary.Gender[0];
            FlavourTexts[124].Gender = Dictionary.Gender[0];
            FlavourTexts[124].MageGender = Dictionary.Gender[0];
            FlavourTexts[125].Gender = Dictionary.Gender[0];
            FlavourTexts[125].MageGender = Dictionary.Gender[0];
            FlavourTexts[126].Gender = Dictionary.Gender[0];
            FlavourTexts[126].MageGender = Dictionary.Gender[0];
            FlavourTexts[127].Gender = Dictionary.Gender[0];
            FlavourTexts[127].MageGender = Dictionary.Gender[0];
            FlavourTexts[128].Gender = Dictionary.Gender[0];
            FlavourTexts[128].MageGender = Dictionary.Gender[0];
            FlavourTexts[129].Gender = Dictionary.Gender[0];
            FlavourTexts[129].MageGender = Dictionary.Gender[0];
            FlavourTexts[130].Gender = Dictionary.Gender[0];
            FlavourTexts[130].MageGender = Dictionary.Gender[0];
            FlavourTexts[131].Gender = Dictionary.Gender[0];
            FlavourTexts[131].MageGender = Dictionary.Gender[0];
            FlavourTexts[132].Gender = Dictionary.Gender[0];
            FlavourTexts[132].MageGender = Dictionary.Gender[0];
            FlavourTexts[133].Gender = Dictionary.Gender[0];
            FlavourTexts[133].MageGender = Dictionary.Gender[0];
            FlavourTexts[134].Gender = Dictionary.Gender[0];
            FlavourTexts[134].MageGender = Dictionary.Gender[0];
            FlavourTexts[135].Gender = Dictionary.Gender[0];
            FlavourTexts[135].MageGender = Dictionary.Gender[0];
            FlavourTexts[136].Gender = Dictionary.Gender[0];
            FlavourTexts[136].MageGender = Dictionary.Gender[0];
            FlavourTexts[137].Gender = Dictionary.Gender[0];
            FlavourTexts[137].MageGender = Dictionary.Gender[0];
            FlavourTexts[138].Gender = Dictionary.Gender[0];
            FlavourTexts[138].MageGender = Dictionary.Gender[0];
            FlavourTexts[139].Gender = Dictionary.Gender[0];
            FlavourTexts[139].MageGender = Dictionary.Gender[0];
            FlavourTexts[140].Gender = Dictionary.Gender[0];
            FlavourTexts[140].MageGender = Dictionary.Gender[0];
            FlavourTexts[141].Gender = Dictionary.Gender[0];
            FlavourTexts[141].MageGender = Dictionary.Gender[0];
            FlavourTexts[142].Gender = Dictionary.Gender[0];
            FlavourTexts[142].MageGender = Dictionary.Gender[0];
            FlavourTexts[143].Gender = Dictionary.Gender[0];
            FlavourTexts[143].MageGender = Dictionary.Gender[0];
            FlavourTexts[144].Gender = Dictionary.Gender[0];
            FlavourTexts[144].MageGender = Dictionary.Gender[0];
            FlavourTexts[145].Gender = Dictionary.Gender[0];
            FlavourTexts[145].MageGender = Dictionary.Gender[0];
            FlavourTexts[146].Gender = Dictionary.Gender[0];
            FlavourTexts[146].MageGender = Dictionary.Gender[0];
            FlavourTexts[147].Gender = Dictionary.Gender[0];
            FlavourTexts[147].MageGender = Dictionary.Gender[0];
            FlavourTexts[148].Gender = Dictionary.Gender[0];
            FlavourTexts[148].MageGender = Dictionary.Gender[0];
            FlavourTexts[149].Gender = Dictionary.Gender[0];
            FlavourTexts[149].MageGender = Dictionary.Gender[0];
            FlavourTexts[150].Gender = Dictionary.Gender[0];
            FlavourTexts[150].MageGender = Dictionary.Gender[0];
            FlavourTexts[151].Gender = Dictionary.Gender[0];
            FlavourTexts[151].MageGender = Dictionary.Gender[0];
            FlavourTexts[152].Gender = Dictionary.Gender[0];
            FlavourTexts[152].MageGender = Dictionary.Gender[0];
            FlavourTexts[153].Gender = Dictionary.Gender[0];
            FlavourTexts[153].MageGender = Dictionary.Gender[0];
            FlavourTexts[154].Gender = Dictionary.Gender[0];
            FlavourTexts[154].MageGender = Dictionary.Gender[0];
            FlavourTexts[155].Gender = Dictionary.Gender[0];
            FlavourTexts[155].MageGender = Dictionary.Gender[0];
            FlavourTexts[156].Gender = Dictionary.Gender[0];
            FlavourTexts[156].MageGender = Dictionary.Gender[0];
            FlavourTexts[157].Gender = Dictionary.Gender[0];
            FlavourTexts[157].MageGender = Dictionary.Gender[0];
            FlavourTexts[158].Gender = Dictionary.Gender[0];
            FlavourTexts[158].MageGender = Dictionary.Gender[0];
            FlavourTexts[159].Gender = Dictionary.Gender[0];
            FlavourTexts[159].MageGender = Dictionary.Gender[0];
            FlavourTexts[160].Gender = Dictionary.Gender[0];
            FlavourTexts[160].MageGender = Dictionary.Gender[0];
            FlavourTexts[161].Gender = Dictionary.Gender[0];
            FlavourTexts[161].MageGender = Dictionary.Gender[0];
            FlavourTexts[162].Gender = Dictionary.Gender[0];
            FlavourTexts[162].MageGender = Dictionary.Gender[0];
            FlavourTexts[163].Gender = Dictionary.Gender[0];
            FlavourTexts[163].MageGender = Dictionary.Gender[0];
            FlavourTexts[164].Gender = Dictionary.Gender[0];
            FlavourTexts[164].MageGender = Dictionary.Gender[0];
            FlavourTexts[165].Gender = Dictionary.Gender[0];
            FlavourTexts[165].MageGender = Dictionary.Gender[0];
            FlavourTexts[166].Gender = Dictionary.Gender[0];
            FlavourTexts[166].MageGender = Dictionary.Gender[0];
            FlavourTexts[167].Gender = Dictionary.Gender[0];
            FlavourTexts[167].MageGender = Dictionary.Gender[0];
            FlavourTexts[168].Gender = Dictionary.Gender[0];
            FlavourTexts[168].MageGender = Dictionary.Gender[0];
            FlavourTexts[169].Gender = Dictionary.Gender[0];
            FlavourTexts[169].MageGender = Dictionary.Gender[0];
            FlavourTexts[170].Gender = Dictionary.Gender[0];
            FlavourTexts[170].MageGender = Dictionary.Gender[0];
            FlavourTexts[171].Gender = Dictionary.Gender[0];
            FlavourTexts[171].MageGender = Dictionary.Gender[0];
            FlavourTexts[172].Gender = Dictionary.Gender[0];
            FlavourTexts[172].MageGender = Dictionary.Gender[0];
            FlavourTexts[173].Gender = Dictionary.Gender[0];
            FlavourTexts[173].MageGender = Dictionary.Gender[0];
            FlavourTexts[174].Gender = Dictionary.Gender[0];
            // 174 is the last FlavourTexts index written, so the table must have at least 175
            // elements for this statement to run.
            FlavourTexts[174].MageGender = Dictionary.Gender[0];

            // Each QuestEvents entry from 0 to 24 gets a Logic delegate. All but entry 10 also get
            // EventTypes slots, filled from slot 0 upward with elements of Events, and a
            // LogEventType. An entry's EventTypes array must already exist with enough slots.
            // Entries 2, 4, 5, 8 and 17 write slot 3, so theirs need at least four. Only Events
            // 11, 14, 16 and 18 appear in these slots.
            QuestEvents[0].EventTypes[0] = Events[11];
            QuestEvents[0].LogEventType = LogEventTypes[16];
            // The constructor wraps the named QuestEventLogic method in a dQuestEvent delegate
            // without calling it; the method runs only when something later invokes Logic. The
            // method's parameters and return type must match dQuestEvent. A signature change on
            // either side therefore fails at compile time on this line rather than at run time.
            QuestEvents[0].Logic = new dQuestEvent(QuestEventLogic.AtTheCrossroads);

            QuestEvents[1].EventTypes[0] = Events[11];
            QuestEvents[1].LogEventType = LogEventTypes[16];
            QuestEvents[1].Logic = new dQuestEvent(QuestEventLogic.Cache);

            // The slot order is kept exactly as written and differs between entries. Entry 2 lists
            // Events 11, 16, 18, 14, entry 5 lists 11, 16, 14, 18, and entries 4, 8 and 17 list
            // 11, 14, 16, 18. Code that reads one particular slot index of EventTypes therefore
            // sees different events in different entries.
            QuestEvents[2].EventTypes[0] = Events[11];
            QuestEvents[2].EventTypes[1] = Events[16];
            QuestEvents[2].EventTypes[2] = Events[18];
            QuestEvents[2].EventTypes[3] = Events[14];
            // LogEventTypes[1] is the value most quest events share, 14 of the 24 that get a
            // LogEventType; the rest use 12, 13, 14, 15 or 16. Index 16 is the highest, so
            // LogEventTypes must hold at least 17 elements.
            QuestEvents[2].LogEventType = LogEventTypes[1];
            QuestEvents[2].Logic = new dQuestEvent(QuestEventLogic.Locust);

            QuestEvents[3].EventTypes[0] = Events[11];
            QuestEvents[3].LogEventType = LogEventTypes[13];
            QuestEvents[3].Logic = new dQuestEvent(QuestEventLogic.Chest);

            QuestEvents[4].EventTypes[0] = Events[11];
            QuestEvents[4].EventTypes[1] = Events[14];
            QuestEvents[4].EventTypes[2] = Events[16];
            QuestEvents[4].EventTypes[3] = Events[18];
            QuestEvents[4].LogEventType = LogEventTypes[12];
            QuestEvents[4].Logic = new dQuestEvent(QuestEventLogic.ColdWind);

            QuestEvents[5].EventTypes[0] = Events[11];
            QuestEvents[5].EventTypes[1] = Events[16];
            QuestEvents[5].EventTypes[2] = Events[14];
            QuestEvents[5].EventTypes[3] = Events[18];
            QuestEvents[5].LogEventType = LogEventTypes[1];
            QuestEvents[5].Logic = new dQuestEvent(QuestEventLogic.DangerousCreaturesAhead);

            QuestEvents[6].EventTypes[0] = Events[11];
            QuestEvents[6].LogEventType = LogEventTypes[15];
            QuestEvents[6].Logic = new dQuestEvent(QuestEventLogic.DeadBodyBasic);

            QuestEvents[7].EventTypes[0] = Events[11];
            QuestEvents[7].LogEventType = LogEventTypes[1];
            QuestEvents[7].Logic = new dQuestEvent(QuestEventLogic.GrayFoul);

            QuestEvents[8].EventTypes[0] = Events[11];
            QuestEvents[8].EventTypes[1] = Events[14];
            QuestEvents[8].EventTypes[2] = Events[16];
            QuestEvents[8].EventTypes[3] = Events[18];
            QuestEvents[8].LogEventType = LogEventTypes[16];
            QuestEvents[8].Logic = new dQuestEvent(QuestEventLogic.Inquisition);

            QuestEvents[9].EventTypes[0] = Events[11];
            QuestEvents[9].LogEventType = LogEventTypes[1];
            QuestEvents[9].Logic = new dQuestEvent(QuestEventLogic.Landslide);

            // Entry 10 is the only quest event given just a Logic delegate. Its EventTypes slots
            // and LogEventType are not assigned by this method and keep their earlier values.
            QuestEvents[10].Logic = new dQuestEvent(QuestEventLogic.ManyHandedAnomaly);

            QuestEvents[11].EventTypes[0] = Events[11];
            QuestEvents[11].LogEventType = LogEventTypes[1];
            QuestEvents[11].Logic = new dQuestEvent(QuestEventLogic.MistyImage);

            QuestEvents[12].EventTypes[0] = Events[11];
            QuestEvents[12].LogEventType = LogEventTypes[1];
            QuestEvents[12].Logic = new dQuestEvent(QuestEventLogic.Nettle);

            // Entry 13 is the only one whose first slot holds Events[16] rather than Events[11],
            // and it sets no further slots.
            QuestEvents[13].EventTypes[0] = Events[16];
            QuestEvents[13].LogEventType = LogEventTypes[16];
            QuestEvents[13].Logic = new dQuestEvent(QuestEventLogic.SickAnimalHunted);

            // Entry 14 fills three slots, with Events 11, 16 and 18. It is the only entry that
            // stops at slot 2.
            QuestEvents[14].EventTypes[0] = Events[11];
            QuestEvents[14].EventTypes[1] = Events[16];
            QuestEvents[14].EventTypes[2] = Events[18];
            QuestEvents[14].LogEventType = LogEventTypes[1];
            QuestEvents[14].Logic = new dQuestEvent(QuestEventLogic.Snakes);

            QuestEvents[15].EventTypes[0] = Events[11];
            QuestEvents[15].LogEventType = LogEventTypes[12];
            QuestEvents[15].Logic = new dQuestEvent(QuestEventLogic.Storm);

            QuestEvents[16].EventTypes[0] = Events[11];
            QuestEvents[16].LogEventType = LogEventTypes[1];
            QuestEvents[16].Logic = new dQuestEvent(QuestEventLogic.StrangeLight);

            QuestEvents[17].EventTypes[0] = Events[11];
            QuestEvents[17].EventTypes[1] = Events[14];
            QuestEvents[17].EventTypes[2] = Events[16];
            QuestEvents[17].EventTypes[3] = Events[18];
            QuestEvents[17].LogEventType = LogEventTypes[1];
            QuestEvents[17].Logic = new dQuestEvent(QuestEventLogic.Mosquito);

            QuestEvents[18].EventTypes[0] = Events[11];
            QuestEvents[18].LogEventType = LogEventTypes[1];
            QuestEvents[18].Logic = new dQuestEvent(QuestEventLogic.Thickets);

            QuestEvents[19].EventTypes[0] = Events[11];
            QuestEvents[19].LogEventType = LogEventTypes[14];
            QuestEvents[19].Logic = new dQuestEvent(QuestEventLogic.Trap);

            QuestEvents[20].EventTypes[0] = Events[11];
            QuestEvents[20].LogEventType = LogEventTypes[1];
            QuestEvents[20].Logic = new dQuestEvent(QuestEventLogic.TreesWithEyes);

            QuestEvents[21].EventTypes[0] = Events[11];
            QuestEvents[21].LogEventType = LogEventTypes[1];
            QuestEvents[21].Logic = new dQuestEvent(QuestEventLogic.UnknownAnimal);

            QuestEvents[22].EventTypes[0] = Events[11];
            QuestEvents[22].LogEventType = LogEventTypes[1];
            QuestEvents[22].Logic = new dQuestEvent(QuestEventLogic.UnknownCreatures);

            QuestEvents[23].EventTypes[0] = Events[11];
            QuestEvents[23].LogEventType = LogEventTypes[16];
            QuestEvents[23].Logic = new dQuestEvent(QuestEventLogic.WoundedPerson);

            QuestEvents[24].EventTypes[0] = Events[11];
            QuestEvents[24].LogEventType = LogEventTypes[1];
            // Entry 24 is the last quest event, so QuestEvents needs at least 25 elements. Each of
            // the 25 entries is bound to a different method of QuestEventLogic.
            QuestEvents[24].Logic = new dQuestEvent(QuestEventLogic.WritingsOnWalls);

            // Each QuestDecisions entry from 0 to 17 has an Options array. Every option set here
            // gets a LogText and may also get Archetypes, Antitypes and a SkillCheckType.
            // Archetypes and Antitypes draw only on Abilities 34 to 38, so Abilities needs at
            // least 39 elements. Both are filled from slot 0 and reach slot 1 at most, so those
            // arrays need two slots wherever slot 1 is written.
            QuestDecisions[0].Options[0].Archetypes[0] = Abilities[37];
            QuestDecisions[0].Options[0].Archetypes[1] = Abilities[36];
            QuestDecisions[0].Options[0].LogText = LogTexts[129];
            // An option can carry nothing but a LogText, as option 1 of decision 0 does with
            // LogTexts[105]. Its Archetypes, Antitypes and SkillCheckType are left as they were.
            QuestDecisions[0].Options[1].LogText = LogTexts[105];

            // One ability can be an antitype in one option and the archetype of another option of
            // the same decision. Abilities[37] is an antitype of option 0 here and the archetype
            // of option 1.
            QuestDecisions[1].Options[0].Archetypes[0] = Abilities[34];
            QuestDecisions[1].Options[0].Antitypes[0] = Abilities[36];
            QuestDecisions[1].Options[0].Antitypes[1] = Abilities[37];
            QuestDecisions[1].Options[0].LogText = LogTexts[103];
            QuestDecisions[1].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[1].Options[1].Antitypes[0] = Abilities[38];
            QuestDecisions[1].Options[1].LogText = LogTexts[113];

            QuestDecisions[2].Options[0].Archetypes[0] = Abilities[36];
            QuestDecisions[2].Options[0].Antitypes[0] = Abilities[38];
            // This is the first option given a SkillCheckType: SkillChecks[1], alongside archetype
            // Abilities[36], antitype Abilities[38] and LogTexts[115].
            QuestDecisions[2].Options[0].SkillCheckType = SkillChecks[1];
            QuestDecisions[2].Options[0].LogText = LogTexts[115];
            QuestDecisions[2].Options[1].Archetypes[0] = Abilities[34];
            QuestDecisions[2].Options[1].Antitypes[0] = Abilities[36];
            QuestDecisions[2].Options[1].LogText = LogTexts[111];
            QuestDecisions[2].Options[2].Archetypes[0] = Abilities[37];
            QuestDecisions[2].Options[2].Antitypes[0] = Abilities[35];
            QuestDecisions[2].Options[2].LogText = LogTexts[122];

            QuestDecisions[3].Options[0].Archetypes[0] = Abilities[34];
            QuestDecisions[3].Options[0].Antitypes[0] = Abilities[36];
            QuestDecisions[3].Options[0].LogText = LogTexts[103];
            QuestDecisions[3].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[3].Options[1].Archetypes[1] = Abilities[38];
            QuestDecisions[3].Options[1].LogText = LogTexts[122];

            // Decision 4 repeats the three options of decision 2, with the same abilities and
            // LogTexts 115, 111 and 122. The one difference is that its option 0 has no
            // SkillCheckType.
            QuestDecisions[4].Options[0].Archetypes[0] = Abilities[36];
            QuestDecisions[4].Options[0].Antitypes[0] = Abilities[38];
            QuestDecisions[4].Options[0].LogText = LogTexts[115];
            QuestDecisions[4].Options[1].Archetypes[0] = Abilities[34];
            QuestDecisions[4].Options[1].Antitypes[0] = Abilities[36];
            QuestDecisions[4].Options[1].LogText = LogTexts[111];
            QuestDecisions[4].Options[2].Archetypes[0] = Abilities[37];
            QuestDecisions[4].Options[2].Antitypes[0] = Abilities[35];
            QuestDecisions[4].Options[2].LogText = LogTexts[122];

            // Decisions 5, 11 and 14 are the only ones that write Options[3], so their Options
            // arrays need at least four elements; the others use at most three.
            QuestDecisions[5].Options[0].Archetypes[0] = Abilities[37];
            QuestDecisions[5].Options[0].Antitypes[0] = Abilities[35];
            QuestDecisions[5].Options[0].LogText = LogTexts[113];
            QuestDecisions[5].Options[1].Archetypes[0] = Abilities[35];
            QuestDecisions[5].Options[1].Antitypes[0] = Abilities[38];
            QuestDecisions[5].Options[1].SkillCheckType = SkillChecks[14];
            QuestDecisions[5].Options[1].LogText = LogTexts[99];
            QuestDecisions[5].Options[2].Archetypes[0] = Abilities[34];
            QuestDecisions[5].Options[2].Antitypes[0] = Abilities[36];
            QuestDecisions[5].Options[2].Antitypes[1] = Abilities[37];
            QuestDecisions[5].Options[2].LogText = LogTexts[103];
            QuestDecisions[5].Options[3].Archetypes[0] = Abilities[36];
            QuestDecisions[5].Options[3].Antitypes[0] = Abilities[38];
            QuestDecisions[5].Options[3].SkillCheckType = SkillChecks[19];
            QuestDecisions[5].Options[3].LogText = LogTexts[118];

            // Decision 6 reuses three option setups from decision 5 in a different order. Option 0
            // of decision 5 becomes option 0 here without its antitype, option 2 becomes option 1,
            // and option 1, with SkillChecks[14], becomes option 2.
            QuestDecisions[6].Options[0].Archetypes[0] = Abilities[37];
            QuestDecisions[6].Options[0].LogText = LogTexts[113];
            QuestDecisions[6].Options[1].Archetypes[0] = Abilities[34];
            QuestDecisions[6].Options[1].Antitypes[0] = Abilities[36];
            QuestDecisions[6].Options[1].Antitypes[1] = Abilities[37];
            QuestDecisions[6].Options[1].LogText = LogTexts[103];
            QuestDecisions[6].Options[2].Archetypes[0] = Abilities[35];
            QuestDecisions[6].Options[2].Antitypes[0] = Abilities[38];
            QuestDecisions[6].Options[2].SkillCheckType = SkillChecks[14];
            QuestDecisions[6].Options[2].LogText = LogTexts[99];

            // Option 2 of decision 7 has a SkillCheckType, SkillChecks[22], but no archetype or
            // antitype.
            QuestDecisions[7].Options[0].Archetypes[0] = Abilities[38];
            QuestDecisions[7].Options[0].LogText = LogTexts[123];
            QuestDecisions[7].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[7].Options[1].LogText = LogTexts[113];
            QuestDecisions[7].Options[2].SkillCheckType = SkillChecks[22];
            QuestDecisions[7].Options[2].LogText = LogTexts[124];

            QuestDecisions[8].Options[0].Archetypes[0] = Abilities[37];
            // Decision 8 uses the lowest LogTexts indices in the method, 2 and 3, next to 98. The
            // highest used anywhere is 145, in decision 15, so LogTexts needs at least 146
            // elements.
            QuestDecisions[8].Options[0].LogText = LogTexts[2];
            QuestDecisions[8].Options[1].Archetypes[0] = Abilities[35];
            QuestDecisions[8].Options[1].LogText = LogTexts[3];
            QuestDecisions[8].Options[2].LogText = LogTexts[98];

            // All three options of decision 9 set antitypes. Options 0 and 1 also carry a
            // SkillCheckType, SkillChecks 2 and 21, and option 0 lists two archetypes.
            QuestDecisions[9].Options[0].Archetypes[0] = Abilities[35];
            QuestDecisions[9].Options[0].Archetypes[1] = Abilities[36];
            QuestDecisions[9].Options[0].Antitypes[0] = Abilities[38];
            QuestDecisions[9].Options[0].SkillCheckType = SkillChecks[2];
            QuestDecisions[9].Options[0].LogText = LogTexts[118];
            QuestDecisions[9].Options[1].Archetypes[0] = Abilities[38];
            QuestDecisions[9].Options[1].Antitypes[0] = Abilities[37];
            QuestDecisions[9].Options[1].Antitypes[1] = Abilities[36];
            QuestDecisions[9].Options[1].SkillCheckType = SkillChecks[21];
            QuestDecisions[9].Options[1].LogText = LogTexts[103];
            QuestDecisions[9].Options[2].Archetypes[0] = Abilities[37];
            QuestDecisions[9].Options[2].Antitypes[0] = Abilities[35];
            QuestDecisions[9].Options[2].LogText = LogTexts[113];

            QuestDecisions[10].Options[0].Archetypes[0] = Abilities[35];
            QuestDecisions[10].Options[0].Antitypes[0] = Abilities[37];
            QuestDecisions[10].Options[0].SkillCheckType = SkillChecks[22];
            QuestDecisions[10].Options[0].LogText = LogTexts[131];
            QuestDecisions[10].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[10].Options[1].Archetypes[1] = Abilities[36];
            QuestDecisions[10].Options[1].Antitypes[0] = Abilities[38];
            QuestDecisions[10].Options[1].LogText = LogTexts[102];

            // Decision 11 is the only one whose options set no Archetypes or Antitypes at all. Its
            // first three options differ only by SkillCheckType and LogText, and option 3 has just
            // LogTexts[103].
            QuestDecisions[11].Options[0].SkillCheckType = SkillChecks[14];
            QuestDecisions[11].Options[0].LogText = LogTexts[132];
            QuestDecisions[11].Options[1].SkillCheckType = SkillChecks[21];
            QuestDecisions[11].Options[1].LogText = LogTexts[133];
            QuestDecisions[11].Options[2].SkillCheckType = SkillChecks[19];
            QuestDecisions[11].Options[2].LogText = LogTexts[118];
            QuestDecisions[11].Options[3].LogText = LogTexts[103];

            QuestDecisions[12].Options[0].Archetypes[0] = Abilities[36];
            QuestDecisions[12].Options[0].Archetypes[1] = Abilities[37];
            QuestDecisions[12].Options[0].Antitypes[0] = Abilities[38];
            QuestDecisions[12].Options[0].SkillCheckType = SkillChecks[13];
            QuestDecisions[12].Options[0].LogText = LogTexts[107];
            QuestDecisions[12].Options[1].Archetypes[0] = Abilities[38];
            QuestDecisions[12].Options[1].LogText = LogTexts[106];

            // Decision 13 gets exactly the same values as decision 12: the same two options, the
            // same abilities, SkillChecks[13], and LogTexts 107 and 106.
            QuestDecisions[13].Options[0].Archetypes[0] = Abilities[36];
            QuestDecisions[13].Options[0].Archetypes[1] = Abilities[37];
            QuestDecisions[13].Options[0].Antitypes[0] = Abilities[38];
            QuestDecisions[13].Options[0].SkillCheckType = SkillChecks[13];
            QuestDecisions[13].Options[0].LogText = LogTexts[107];
            QuestDecisions[13].Options[1].Archetypes[0] = Abilities[38];
            QuestDecisions[13].Options[1].LogText = LogTexts[106];

            QuestDecisions[14].Options[0].Archetypes[0] = Abilities[36];
            QuestDecisions[14].Options[0].Antitypes[0] = Abilities[38];
            QuestDecisions[14].Options[0].LogText = LogTexts[134];
            QuestDecisions[14].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[14].Options[1].Antitypes[0] = Abilities[35];
            QuestDecisions[14].Options[1].LogText = LogTexts[122];
            QuestDecisions[14].Options[2].Archetypes[0] = Abilities[35];
            QuestDecisions[14].Options[2].Antitypes[0] = Abilities[38];
            // SkillChecks[0] serves both option 2 and option 3 of decision 14 and appears again in
            // decision 16. One SkillChecks element can be referenced by any number of options.
            QuestDecisions[14].Options[2].SkillCheckType = SkillChecks[0];
            QuestDecisions[14].Options[2].LogText = LogTexts[112];
            QuestDecisions[14].Options[3].Archetypes[0] = Abilities[34];
            QuestDecisions[14].Options[3].SkillCheckType = SkillChecks[0];
            QuestDecisions[14].Options[3].LogText = LogTexts[111];

            // Decision 15 carries the highest LogTexts index, 145, on an option with two
            // archetypes (Abilities 34 and 35) and SkillChecks[20].
            QuestDecisions[15].Options[0].Archetypes[0] = Abilities[34];
            QuestDecisions[15].Options[0].Archetypes[1] = Abilities[35];
            QuestDecisions[15].Options[0].SkillCheckType = SkillChecks[20];
            QuestDecisions[15].Options[0].LogText = LogTexts[145];
            QuestDecisions[15].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[15].Options[1].LogText = LogTexts[122];

            QuestDecisions[16].Options[0].Archetypes[0] = Abilities[34];
            QuestDecisions[16].Options[0].Archetypes[1] = Abilities[35];
            QuestDecisions[16].Options[0].SkillCheckType = SkillChecks[0];
            QuestDecisions[16].Options[0].LogText = LogTexts[127];
            QuestDecisions[16].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[16].Options[1].LogText = LogTexts[109];

            // Decision 17 is the last, so QuestDecisions needs at least 18 entries. Neither of its
            // options has a SkillCheckType.
            QuestDecisions[17].Options[0].Archetypes[0] = Abilities[38];
            QuestDecisions[17].Options[0].LogText = LogTexts[106];
            QuestDecisions[17].Options[1].Archetypes[0] = Abilities[37];
            QuestDecisions[17].Options[1].LogText = LogTexts[139];

            // Only LogBlockTypes 8 and 10 receive a NewEvent here, LogEventTypes[10] and [11]
            // respectively. Every other LogBlockTypes entry keeps its previous NewEvent, and
            // LogBlockTypes needs at least 11 elements.
            LogBlockTypes[8].NewEvent = LogEventTypes[10];
            LogBlockTypes[10].NewEvent = LogEventTypes[11];

            // StartStats.Parameters maps position for position: slot k takes StatParameters[k] for
            // k = 0 to 8. Both Parameters and StatParameters therefore need at least nine
            // elements.
            StartStats.Parameters[0].Type = StatParameters[0];
            StartStats.Parameters[1].Type = StatParameters[1];
            StartStats.Parameters[2].Type = StatParameters[2];
            StartStats.Parameters[3].Type = StatParameters[3];
            StartStats.Parameters[4].Type = StatParameters[4];
            StartStats.Parameters[5].Type = StatParameters[5];
            StartStats.Parameters[6].Type = StatParameters[6];
            StartStats.Parameters[7].Type = StatParameters[7];
            StartStats.Parameters[8].Type = StatParameters[8];

            // The character prototype takes Dictionary.Gender[0] and twelve skill slots. Unlike
            // StartStats, the slot numbers do not match the Skills indices. Slots 1, 2, 3, 4 and 9
            // all point to Skills[0], while slots 0, 5, 6, 7, 8, 10 and 11 take Skills 1, 6, 7, 5,
            // 4, 2 and 3. Every Skills element from 0 to 7 appears at least once, and Skills[0]
            // appears five times.
            CharacterPrototype.Gender = Dictionary.Gender[0];
            CharacterPrototype.Skills[0].SkillType = Skills[1];
            CharacterPrototype.Skills[1].SkillType = Skills[0];
            CharacterPrototype.Skills[2].SkillType = Skills[0];
            CharacterPrototype.Skills[3].SkillType = Skills[0];
            CharacterPrototype.Skills[4].SkillType = Skills[0];
            CharacterPrototype.Skills[5].SkillType = Skills[6];
            CharacterPrototype.Skills[6].SkillType = Skills[7];
            CharacterPrototype.Skills[7].SkillType = Skills[5];
            CharacterPrototype.Skills[8].SkillType = Skills[4];
            CharacterPrototype.Skills[9].SkillType = Skills[0];
            CharacterPrototype.Skills[10].SkillType = Skills[2];
            CharacterPrototype.Skills[11].SkillType = Skills[3];
            // The six stat slots hold each of Stats 0 to 5 exactly once, as a permutation. Slots 0
            // and 1 match their index, while slots 2 to 5 take Stats 5, 4, 2 and 3. Stats
            // therefore needs at least six elements.
            CharacterPrototype.Stats[0].StatType = Stats[0];
            CharacterPrototype.Stats[1].StatType = Stats[1];
            CharacterPrototype.Stats[2].StatType = Stats[5];
            CharacterPrototype.Stats[3].StatType = Stats[4];
            CharacterPrototype.Stats[4].StatType = Stats[2];
            CharacterPrototype.Stats[5].StatType = Stats[3];

            // Each of Skills 0 to 7 gets a MainStat and a SecondaryStat, and the two are always
            // different Stats elements. Skills[0] uses Stats[2] then Stats[5]. Skills[2] and
            // Skills[4] share the same pair, Stats[1] then Stats[2]. Stats[0] is never a main stat
            // and is secondary only for Skills[3].
            Skills[0].MainStat = Stats[2];
            Skills[0].SecondaryStat = Stats[5];
            Skills[1].MainStat = Stats[2];
            Skills[1].SecondaryStat = Stats[3];
            Skills[2].MainStat = Stats[1];
            Skills[2].SecondaryStat = Stats[2];
            Skills[3].MainStat = Stats[4];
            Skills[3].SecondaryStat = Stats[0];
            Skills[4].MainStat = Stats[1];
            Skills[4].SecondaryStat = Stats[2];
            Skills[5].MainStat = Stats[5];
            Skills[5].SecondaryStat = Stats[1];
            Skills[6].MainStat = Stats[3];
            Skills[6].SecondaryStat = Stats[4];
            // Skills[7] is the highest Skills index written in the method, so Skills needs at
            // least eight elements. This is the last assignment, and it runs only if every
            // statement above it succeeded.
            Skills[7].MainStat = Stats[4];
            Skills[7].SecondaryStat = Stats[1];
        }
		catch (Exception ex)
		{
			// The exception is caught here and not rethrown, so the caller returns normally even
			// when the tables were only partly filled. The only trace is the entry passed to
			// Error.AddError. The text joins the message and the stack trace with the literal "
			// Source = ", so the part after that label is the stack trace. The second argument is
			// an empty string.
			Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
		}
	}
}
}
