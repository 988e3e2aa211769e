/*
 * Gives names to slots 0 through 91 of GameData.Knowledge, one static property per slot, each
 * typed clKnowledgeType. A getter indexes the table on every call and returns what it finds. A
 * setter writes its value into the same slot, so a property and GameData.Knowledge[n] are two
 * spellings of one access. Indexes rise by one in declaration order, so a property's position in
 * the class, counted from zero, equals its slot. The properties keep no state of their own. Any
 * change to the table's layout has to be mirrored here by hand.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		public static partial class Knowledge_Obj
		{
			/// <summary>
			/// Rogue is slot 0, the start of the table. Writing Knowledge_Obj.Rogue = k and then
			/// reading GameData.Knowledge[0] returns k, since both resolve to the same indexer.
			/// </summary>
			public static clKnowledgeType Rogue
			{
				// No value is cached. Each read goes back to the table, so a slot replaced through
				// GameData.Knowledge[0] elsewhere is seen on the next access to Rogue.
				get
				{
					return GameData.Knowledge[0];
				}
				// Getter and setter must name the same index. If they drifted apart, a value
				// written through the property would not be the one read back through it.
				set
				{
					// The value is handed to the table unchanged, with no null check here beyond
					// the compile-time clKnowledgeType parameter type.
					GameData.Knowledge[0] = value;
				}
			}
			public static clKnowledgeType Golem
			{
				get
				{
					return GameData.Knowledge[1];
				}
				set
				{
					GameData.Knowledge[1] = value;
				}
			}
			public static clKnowledgeType Phantom
			{
				get
				{
					return GameData.Knowledge[2];
				}
				set
				{
					GameData.Knowledge[2] = value;
				}
			}
			public static clKnowledgeType Chest
			{
				get
				{
					return GameData.Knowledge[3];
				}
				set
				{
					GameData.Knowledge[3] = value;
				}
			}
			/// <summary>
			/// CreepingVenom at Knowledge[4] and Abilities_Obj.CreepingAntidote at Abilities[92]
			/// read separate tables. The shared word in their names creates no link in code.
			/// </summary>
			public static clKnowledgeType CreepingVenom
			{
				get
				{
					return GameData.Knowledge[4];
				}
				set
				{
					GameData.Knowledge[4] = value;
				}
			}
			/// <summary>
			/// Likewise, PaleTaint at slot 5 is independent of Abilities_Obj.PaleAntidote at
			/// Abilities[93], and MacabrePoison at slot 6 is independent of MacabreAntidote at
			/// Abilities[94].
			/// </summary>
			public static clKnowledgeType PaleTaint
			{
				get
				{
					return GameData.Knowledge[5];
				}
				set
				{
					GameData.Knowledge[5] = value;
				}
			}
			public static clKnowledgeType MacabrePoison
			{
				get
				{
					return GameData.Knowledge[6];
				}
				set
				{
					GameData.Knowledge[6] = value;
				}
			}
			public static clKnowledgeType SorcerersMigraine
			{
				get
				{
					return GameData.Knowledge[7];
				}
				set
				{
					GameData.Knowledge[7] = value;
				}
			}
			public static clKnowledgeType SwampFever
			{
				get
				{
					return GameData.Knowledge[8];
				}
				set
				{
					GameData.Knowledge[8] = value;
				}
			}
			/// <summary>
			/// Counting from Rogue as 0, LightWound is the tenth property declared, so it reads
			/// index 9.
			/// </summary>
			public static clKnowledgeType LightWound
			{
				get
				{
					return GameData.Knowledge[9];
				}
				set
				{
					GameData.Knowledge[9] = value;
				}
			}
			public static clKnowledgeType MediumWound
			{
				get
				{
					return GameData.Knowledge[10];
				}
				set
				{
					GameData.Knowledge[10] = value;
				}
			}
			public static clKnowledgeType SeriousWound
			{
				get
				{
					return GameData.Knowledge[11];
				}
				set
				{
					GameData.Knowledge[11] = value;
				}
			}
			public static clKnowledgeType Scratches
			{
				get
				{
					return GameData.Knowledge[12];
				}
				set
				{
					GameData.Knowledge[12] = value;
				}
			}
			public static clKnowledgeType Chills
			{
				get
				{
					return GameData.Knowledge[13];
				}
				set
				{
					GameData.Knowledge[13] = value;
				}
			}
			public static clKnowledgeType Eyeater
			{
				get
				{
					return GameData.Knowledge[14];
				}
				set
				{
					GameData.Knowledge[14] = value;
				}
			}
			public static clKnowledgeType OorlFrenzy
			{
				get
				{
					return GameData.Knowledge[15];
				}
				set
				{
					GameData.Knowledge[15] = value;
				}
			}
			public static clKnowledgeType Grayflesh
			{
				get
				{
					return GameData.Knowledge[16];
				}
				set
				{
					GameData.Knowledge[16] = value;
				}
			}
			public static clKnowledgeType WhispersOfFallen
			{
				get
				{
					return GameData.Knowledge[17];
				}
				set
				{
					GameData.Knowledge[17] = value;
				}
			}
			/// <summary>
			/// Pain reads Knowledge[18], Abilities_Obj.Painkiller reads Abilities[88] and
			/// Spells_Obj.RemovePain reads Spells[22]. None of the three refers to the others.
			/// </summary>
			public static clKnowledgeType Pain
			{
				get
				{
					return GameData.Knowledge[18];
				}
				set
				{
					GameData.Knowledge[18] = value;
				}
			}
			/// <summary>
			/// Bleeding at slot 19 and Abilities_Obj.StopBleed at slot 90 of Abilities are looked
			/// up independently. Changing one table leaves the other's properties pointing where
			/// they did.
			/// </summary>
			public static clKnowledgeType Bleeding
			{
				get
				{
					return GameData.Knowledge[19];
				}
				set
				{
					GameData.Knowledge[19] = value;
				}
			}
			public static clKnowledgeType HealthLack
			{
				get
				{
					return GameData.Knowledge[20];
				}
				set
				{
					GameData.Knowledge[20] = value;
				}
			}
			/// <summary>
			/// Suppose an entry were inserted into the table at 21 and every later entry moved up
			/// one, with no renumbering here. Farmland would then return the inserted entry, and
			/// Hunter would return the entry formerly at 90.
			/// </summary>
			public static clKnowledgeType Farmland
			{
				get
				{
					return GameData.Knowledge[21];
				}
				set
				{
					GameData.Knowledge[21] = value;
				}
			}
			public static clKnowledgeType Plain
			{
				get
				{
					return GameData.Knowledge[22];
				}
				set
				{
					GameData.Knowledge[22] = value;
				}
			}
			public static clKnowledgeType Hills
			{
				get
				{
					return GameData.Knowledge[23];
				}
				set
				{
					GameData.Knowledge[23] = value;
				}
			}
			/// <summary>
			/// Mountains reads 24, with Lake at 25 and River at 26 after it. Swapping two
			/// declarations would not swap their slots, because each index is a literal inside its
			/// own getter and setter.
			/// </summary>
			public static clKnowledgeType Mountains
			{
				get
				{
					return GameData.Knowledge[24];
				}
				set
				{
					GameData.Knowledge[24] = value;
				}
			}
			public static clKnowledgeType Lake
			{
				get
				{
					return GameData.Knowledge[25];
				}
				set
				{
					GameData.Knowledge[25] = value;
				}
			}
			public static clKnowledgeType River
			{
				get
				{
					return GameData.Knowledge[26];
				}
				set
				{
					GameData.Knowledge[26] = value;
				}
			}
			public static clKnowledgeType Forest
			{
				get
				{
					return GameData.Knowledge[27];
				}
				set
				{
					GameData.Knowledge[27] = value;
				}
			}
			public static clKnowledgeType AncientForest
			{
				get
				{
					return GameData.Knowledge[28];
				}
				set
				{
					GameData.Knowledge[28] = value;
				}
			}
			public static clKnowledgeType Swamp
			{
				get
				{
					return GameData.Knowledge[29];
				}
				set
				{
					GameData.Knowledge[29] = value;
				}
			}
			public static clKnowledgeType DistortedLands
			{
				get
				{
					return GameData.Knowledge[30];
				}
				set
				{
					GameData.Knowledge[30] = value;
				}
			}
			public static clKnowledgeType RustedForest
			{
				get
				{
					return GameData.Knowledge[31];
				}
				set
				{
					GameData.Knowledge[31] = value;
				}
			}
			public static clKnowledgeType Battlefields
			{
				get
				{
					return GameData.Knowledge[32];
				}
				set
				{
					GameData.Knowledge[32] = value;
				}
			}
			public static clKnowledgeType BlackPools
			{
				get
				{
					return GameData.Knowledge[33];
				}
				set
				{
					GameData.Knowledge[33] = value;
				}
			}
			public static clKnowledgeType Chasm
			{
				get
				{
					return GameData.Knowledge[34];
				}
				set
				{
					GameData.Knowledge[34] = value;
				}
			}
			public static clKnowledgeType Ocean
			{
				get
				{
					return GameData.Knowledge[35];
				}
				set
				{
					GameData.Knowledge[35] = value;
				}
			}
			/// <summary>
			/// Road, slot 36, is the 37th property. An edit that changes this literal compiles
			/// without error, since any int is accepted by the indexer, and it would silently
			/// repoint every caller of Road.
			/// </summary>
			public static clKnowledgeType Road
			{
				get
				{
					return GameData.Knowledge[36];
				}
				set
				{
					GameData.Knowledge[36] = value;
				}
			}
			public static clKnowledgeType CommonBook
			{
				get
				{
					return GameData.Knowledge[37];
				}
				set
				{
					GameData.Knowledge[37] = value;
				}
			}
			/// <summary>
			/// From Stone at 38 through Diamond at 60, the properties again go up by one each: 23
			/// slots in all, with no gaps or repeats.
			/// </summary>
			public static clKnowledgeType Stone
			{
				get
				{
					return GameData.Knowledge[38];
				}
				set
				{
					GameData.Knowledge[38] = value;
				}
			}
			public static clKnowledgeType Clay
			{
				get
				{
					return GameData.Knowledge[39];
				}
				set
				{
					GameData.Knowledge[39] = value;
				}
			}
			public static clKnowledgeType Salt
			{
				get
				{
					return GameData.Knowledge[40];
				}
				set
				{
					GameData.Knowledge[40] = value;
				}
			}
			public static clKnowledgeType Copper
			{
				get
				{
					return GameData.Knowledge[41];
				}
				set
				{
					GameData.Knowledge[41] = value;
				}
			}
			public static clKnowledgeType Tin
			{
				get
				{
					return GameData.Knowledge[42];
				}
				set
				{
					GameData.Knowledge[42] = value;
				}
			}
			public static clKnowledgeType Coal
			{
				get
				{
					return GameData.Knowledge[43];
				}
				set
				{
					GameData.Knowledge[43] = value;
				}
			}
			/// <summary>
			/// Iron reads Knowledge[44]. A caller that writes GameData.Knowledge[44] = x directly
			/// and then reads Iron gets x back.
			/// </summary>
			public static clKnowledgeType Iron
			{
				get
				{
					return GameData.Knowledge[44];
				}
				set
				{
					GameData.Knowledge[44] = value;
				}
			}
			public static clKnowledgeType Oil
			{
				get
				{
					return GameData.Knowledge[45];
				}
				set
				{
					GameData.Knowledge[45] = value;
				}
			}
			public static clKnowledgeType Obsidian
			{
				get
				{
					return GameData.Knowledge[46];
				}
				set
				{
					GameData.Knowledge[46] = value;
				}
			}
			public static clKnowledgeType Lead
			{
				get
				{
					return GameData.Knowledge[47];
				}
				set
				{
					GameData.Knowledge[47] = value;
				}
			}
			public static clKnowledgeType Cinnabar
			{
				get
				{
					return GameData.Knowledge[48];
				}
				set
				{
					GameData.Knowledge[48] = value;
				}
			}
			/// <summary>
			/// Marble is slot 49, one past Cinnabar at 48, and the two names never reach the same
			/// index.
			/// </summary>
			public static clKnowledgeType Marble
			{
				get
				{
					return GameData.Knowledge[49];
				}
				set
				{
					GameData.Knowledge[49] = value;
				}
			}
			public static clKnowledgeType Amber
			{
				get
				{
					return GameData.Knowledge[50];
				}
				set
				{
					GameData.Knowledge[50] = value;
				}
			}
			public static clKnowledgeType Sulfur
			{
				get
				{
					return GameData.Knowledge[51];
				}
				set
				{
					GameData.Knowledge[51] = value;
				}
			}
			public static clKnowledgeType Antimonite
			{
				get
				{
					return GameData.Knowledge[52];
				}
				set
				{
					GameData.Knowledge[52] = value;
				}
			}
			public static clKnowledgeType Silver
			{
				get
				{
					return GameData.Knowledge[53];
				}
				set
				{
					GameData.Knowledge[53] = value;
				}
			}
			/// <summary>
			/// Gold at 54 sits between Silver at 53 and Malachite at 55. Each of the three names
			/// has its own slot, and none shares an index with another property in the class.
			/// </summary>
			public static clKnowledgeType Gold
			{
				get
				{
					return GameData.Knowledge[54];
				}
				set
				{
					GameData.Knowledge[54] = value;
				}
			}
			public static clKnowledgeType Malachite
			{
				get
				{
					return GameData.Knowledge[55];
				}
				set
				{
					GameData.Knowledge[55] = value;
				}
			}
			public static clKnowledgeType Arcanite
			{
				get
				{
					return GameData.Knowledge[56];
				}
				set
				{
					GameData.Knowledge[56] = value;
				}
			}
			public static clKnowledgeType Topaz
			{
				get
				{
					return GameData.Knowledge[57];
				}
				set
				{
					GameData.Knowledge[57] = value;
				}
			}
			public static clKnowledgeType Opal
			{
				get
				{
					return GameData.Knowledge[58];
				}
				set
				{
					GameData.Knowledge[58] = value;
				}
			}
			public static clKnowledgeType Sapphire
			{
				get
				{
					return GameData.Knowledge[59];
				}
				set
				{
					GameData.Knowledge[59] = value;
				}
			}
			public static clKnowledgeType Diamond
			{
				get
				{
					return GameData.Knowledge[60];
				}
				set
				{
					GameData.Knowledge[60] = value;
				}
			}
			public static clKnowledgeType Wood
			{
				get
				{
					return GameData.Knowledge[61];
				}
				set
				{
					GameData.Knowledge[61] = value;
				}
			}
			public static clKnowledgeType RareWood
			{
				get
				{
					return GameData.Knowledge[62];
				}
				set
				{
					GameData.Knowledge[62] = value;
				}
			}
			public static clKnowledgeType Fur
			{
				get
				{
					return GameData.Knowledge[63];
				}
				set
				{
					GameData.Knowledge[63] = value;
				}
			}
			public static clKnowledgeType Hide
			{
				get
				{
					return GameData.Knowledge[64];
				}
				set
				{
					GameData.Knowledge[64] = value;
				}
			}
			/// <summary>
			/// CheapFabric writes slot 65 and ExpensiveFabric writes slot 66. Code that sets one
			/// and reads the other is reading a different slot from the one it wrote.
			/// </summary>
			public static clKnowledgeType CheapFabric
			{
				get
				{
					return GameData.Knowledge[65];
				}
				set
				{
					GameData.Knowledge[65] = value;
				}
			}
			public static clKnowledgeType ExpensiveFabric
			{
				get
				{
					return GameData.Knowledge[66];
				}
				set
				{
					GameData.Knowledge[66] = value;
				}
			}
			public static clKnowledgeType Wool
			{
				get
				{
					return GameData.Knowledge[67];
				}
				set
				{
					GameData.Knowledge[67] = value;
				}
			}
			public static clKnowledgeType Galric
			{
				get
				{
					return GameData.Knowledge[68];
				}
				set
				{
					GameData.Knowledge[68] = value;
				}
			}
			public static clKnowledgeType Flax
			{
				get
				{
					return GameData.Knowledge[69];
				}
				set
				{
					GameData.Knowledge[69] = value;
				}
			}
			/// <summary>
			/// WildSpice at 70 is a separate member from Abilities_Obj.WildGen at Abilities[95],
			/// and the two are reached through different tables.
			/// </summary>
			public static clKnowledgeType WildSpice
			{
				get
				{
					return GameData.Knowledge[70];
				}
				set
				{
					GameData.Knowledge[70] = value;
				}
			}
			public static clKnowledgeType Thistle
			{
				get
				{
					return GameData.Knowledge[71];
				}
				set
				{
					GameData.Knowledge[71] = value;
				}
			}
			public static clKnowledgeType Snakehead
			{
				get
				{
					return GameData.Knowledge[72];
				}
				set
				{
					GameData.Knowledge[72] = value;
				}
			}
			public static clKnowledgeType Hurthead
			{
				get
				{
					return GameData.Knowledge[73];
				}
				set
				{
					GameData.Knowledge[73] = value;
				}
			}
			/// <summary>
			/// Index 74 here is unrelated to Abilities_Obj.SleepHeal, which also uses 74 but on the
			/// Abilities table. Equal numbers across classes mean nothing, because each class
			/// indexes its own table.
			/// </summary>
			public static clKnowledgeType Amanita
			{
				get
				{
					return GameData.Knowledge[74];
				}
				set
				{
					GameData.Knowledge[74] = value;
				}
			}
			public static clKnowledgeType Everlast
			{
				get
				{
					return GameData.Knowledge[75];
				}
				set
				{
					GameData.Knowledge[75] = value;
				}
			}
			public static clKnowledgeType Blooddrinker
			{
				get
				{
					return GameData.Knowledge[76];
				}
				set
				{
					GameData.Knowledge[76] = value;
				}
			}
			public static clKnowledgeType Thornapple
			{
				get
				{
					return GameData.Knowledge[77];
				}
				set
				{
					GameData.Knowledge[77] = value;
				}
			}
			public static clKnowledgeType Belladonna
			{
				get
				{
					return GameData.Knowledge[78];
				}
				set
				{
					GameData.Knowledge[78] = value;
				}
			}
			public static clKnowledgeType Satanmushroom
			{
				get
				{
					return GameData.Knowledge[79];
				}
				set
				{
					GameData.Knowledge[79] = value;
				}
			}
			public static clKnowledgeType Sleepgrass
			{
				get
				{
					return GameData.Knowledge[80];
				}
				set
				{
					GameData.Knowledge[80] = value;
				}
			}
			public static clKnowledgeType Raveneye
			{
				get
				{
					return GameData.Knowledge[81];
				}
				set
				{
					GameData.Knowledge[81] = value;
				}
			}
			/// <summary>
			/// Slot 82. Every call site using this name resolves at compile time to
			/// GameData.Knowledge[82]. Renaming the property breaks those callers, while
			/// renumbering it moves them silently.
			/// </summary>
			public static clKnowledgeType ClathrusRubber
			{
				get
				{
					return GameData.Knowledge[82];
				}
				set
				{
					GameData.Knowledge[82] = value;
				}
			}
			public static clKnowledgeType Mandrake
			{
				get
				{
					return GameData.Knowledge[83];
				}
				set
				{
					GameData.Knowledge[83] = value;
				}
			}
			public static clKnowledgeType Eyeflower
			{
				get
				{
					return GameData.Knowledge[84];
				}
				set
				{
					GameData.Knowledge[84] = value;
				}
			}
			public static clKnowledgeType Lakenettle
			{
				get
				{
					return GameData.Knowledge[85];
				}
				set
				{
					GameData.Knowledge[85] = value;
				}
			}
			public static clKnowledgeType DeathbloomFruit
			{
				get
				{
					return GameData.Knowledge[86];
				}
				set
				{
					GameData.Knowledge[86] = value;
				}
			}
			/// <summary>
			/// IronIvy at slot 87 and Iron at slot 44 share a word but read different slots.
			/// </summary>
			public static clKnowledgeType IronIvy
			{
				get
				{
					return GameData.Knowledge[87];
				}
				set
				{
					GameData.Knowledge[87] = value;
				}
			}
			public static clKnowledgeType Bubbleherb
			{
				get
				{
					return GameData.Knowledge[88];
				}
				set
				{
					GameData.Knowledge[88] = value;
				}
			}
			public static clKnowledgeType Hideroot
			{
				get
				{
					return GameData.Knowledge[89];
				}
				set
				{
					GameData.Knowledge[89] = value;
				}
			}
			/// <summary>
			/// Herder at 90 and Hunter at 91 close the run. A property added after Hunter would
			/// take 92 to keep position and index equal.
			/// </summary>
			public static clKnowledgeType Herder
			{
				get
				{
					return GameData.Knowledge[90];
				}
				set
				{
					GameData.Knowledge[90] = value;
				}
			}
			/// <summary>
			/// 91 is the highest index any property here reads, so every name resolves to an entry
			/// only once the table holds one at 91.
			/// </summary>
			public static clKnowledgeType Hunter
			{
				get
				{
					return GameData.Knowledge[91];
				}
				set
				{
					GameData.Knowledge[91] = value;
				}
			}
		}
	}
}
