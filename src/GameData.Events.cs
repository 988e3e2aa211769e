/*
 * Maps 48 named static properties onto slots 0 through 47 of GameData.Events, whose entries are
 * clEventType values. Every getter returns the entry at its fixed index, and every setter
 * overwrites that same entry. Reading or writing through a name and through GameData.Events[n] are
 * therefore interchangeable. Nothing is cached in the class, so a value stored by either path is
 * what the next read by either path sees. The pairing of name and index is fixed in code and holds
 * only while the table keeps each entry at the position written here.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// Events_Obj is not declared partial, unlike Abilities_Obj and Knowledge_Obj, so every
		/// named event property has to live in this one class body.
		/// </summary>
		public static class Events_Obj
		{
			/// <summary>
			/// MakeFood is slot 0, the first entry. After MakeFood = e, GameData.Events[0] returns
			/// e, because both forms resolve to the same indexer call.
			/// </summary>
			public static clEventType MakeFood
			{
				get
				{
					return GameData.Events[0];
				}
				// Setters pass value to the table unchanged. The class adds no validation, so
				// replacing an entry with null or any other clEventType is accepted here.
				set
				{
					GameData.Events[0] = value;
				}
			}
			public static clEventType BloodDamage
			{
				get
				{
					return GameData.Events[1];
				}
				set
				{
					GameData.Events[1] = value;
				}
			}
			public static clEventType AppetiteCheck
			{
				get
				{
					return GameData.Events[2];
				}
				set
				{
					GameData.Events[2] = value;
				}
			}
			public static clEventType HealthDamageCheck
			{
				get
				{
					return GameData.Events[3];
				}
				set
				{
					GameData.Events[3] = value;
				}
			}
			public static clEventType SleepComfortCheck
			{
				get
				{
					return GameData.Events[4];
				}
				set
				{
					GameData.Events[4] = value;
				}
			}
			public static clEventType SleepWishCheck
			{
				get
				{
					return GameData.Events[5];
				}
				set
				{
					GameData.Events[5] = value;
				}
			}
			public static clEventType CharCapacityCheck
			{
				get
				{
					return GameData.Events[6];
				}
				set
				{
					GameData.Events[6] = value;
				}
			}
			/// <summary>
			/// This ItemDamage is slot 7 of the Events table and is unrelated to
			/// Parameters_Obj.ItemDamage, which reads Parameters[3]. The same name in the two
			/// classes points at different tables and types.
			/// </summary>
			public static clEventType ItemDamage
			{
				get
				{
					return GameData.Events[7];
				}
				set
				{
					GameData.Events[7] = value;
				}
			}
			public static clEventType EfficiencyCheck
			{
				get
				{
					return GameData.Events[8];
				}
				set
				{
					GameData.Events[8] = value;
				}
			}
			public static clEventType MoodCheck
			{
				get
				{
					return GameData.Events[9];
				}
				set
				{
					GameData.Events[9] = value;
				}
			}
			public static clEventType ConditionProgress
			{
				get
				{
					return GameData.Events[10];
				}
				set
				{
					GameData.Events[10] = value;
				}
			}
			/// <summary>
			/// From TravelEvent at slot 11, the indexes keep climbing by one per property. Each
			/// index appears once in the class, so no two names alias the same event.
			/// </summary>
			public static clEventType TravelEvent
			{
				get
				{
					return GameData.Events[11];
				}
				set
				{
					GameData.Events[11] = value;
				}
			}
			public static clEventType MorningEvent
			{
				get
				{
					return GameData.Events[12];
				}
				set
				{
					GameData.Events[12] = value;
				}
			}
			public static clEventType ExploreEvent
			{
				get
				{
					return GameData.Events[13];
				}
				set
				{
					GameData.Events[13] = value;
				}
			}
			public static clEventType MiningEvent
			{
				get
				{
					return GameData.Events[14];
				}
				set
				{
					GameData.Events[14] = value;
				}
			}
			public static clEventType FishingEvent
			{
				get
				{
					return GameData.Events[15];
				}
				set
				{
					GameData.Events[15] = value;
				}
			}
			public static clEventType HuntEvent
			{
				get
				{
					return GameData.Events[16];
				}
				set
				{
					GameData.Events[16] = value;
				}
			}
			public static clEventType LumberingEvent
			{
				get
				{
					return GameData.Events[17];
				}
				set
				{
					GameData.Events[17] = value;
				}
			}
			public static clEventType GatherEvent
			{
				get
				{
					return GameData.Events[18];
				}
				set
				{
					GameData.Events[18] = value;
				}
			}
			public static clEventType SleepEvent
			{
				get
				{
					return GameData.Events[19];
				}
				set
				{
					GameData.Events[19] = value;
				}
			}
			public static clEventType EatEvent
			{
				// Getters add no fallback. If slot 20 has not been assigned, EatEvent returns
				// whatever the table holds there.
				get
				{
					return GameData.Events[20];
				}
				set
				{
					GameData.Events[20] = value;
				}
			}
			public static clEventType CraftingEvent
			{
				get
				{
					return GameData.Events[21];
				}
				set
				{
					GameData.Events[21] = value;
				}
			}
			public static clEventType CookEvent
			{
				get
				{
					return GameData.Events[22];
				}
				set
				{
					GameData.Events[22] = value;
				}
			}
			public static clEventType ReadBookEvent
			{
				get
				{
					return GameData.Events[23];
				}
				set
				{
					GameData.Events[23] = value;
				}
			}
			public static clEventType ResearchEvent
			{
				get
				{
					return GameData.Events[24];
				}
				set
				{
					GameData.Events[24] = value;
				}
			}
			public static clEventType HealEvent
			{
				get
				{
					return GameData.Events[25];
				}
				set
				{
					GameData.Events[25] = value;
				}
			}
			public static clEventType BreedingEvent
			{
				get
				{
					return GameData.Events[26];
				}
				set
				{
					GameData.Events[26] = value;
				}
			}
			public static clEventType FarmingEvent
			{
				get
				{
					return GameData.Events[27];
				}
				set
				{
					GameData.Events[27] = value;
				}
			}
			public static clEventType BrewEvent
			{
				get
				{
					return GameData.Events[28];
				}
				set
				{
					GameData.Events[28] = value;
				}
			}
			public static clEventType StudyEvent
			{
				get
				{
					return GameData.Events[29];
				}
				set
				{
					GameData.Events[29] = value;
				}
			}
			public static clEventType RitualEvent
			{
				get
				{
					return GameData.Events[30];
				}
				set
				{
					GameData.Events[30] = value;
				}
			}
			public static clEventType DiplomacyEvent
			{
				get
				{
					return GameData.Events[31];
				}
				set
				{
					GameData.Events[31] = value;
				}
			}
			public static clEventType TradeEvent
			{
				get
				{
					return GameData.Events[32];
				}
				set
				{
					GameData.Events[32] = value;
				}
			}
			public static clEventType EngageEvent
			{
				get
				{
					return GameData.Events[33];
				}
				set
				{
					GameData.Events[33] = value;
				}
			}
			public static clEventType RecruitEvent
			{
				get
				{
					return GameData.Events[34];
				}
				set
				{
					GameData.Events[34] = value;
				}
			}
			/// <summary>
			/// Slot 35. Changing the literal here still compiles, since the indexer accepts any
			/// int, and it would silently repoint every caller of this name.
			/// </summary>
			public static clEventType ResqueEvent
			{
				get
				{
					return GameData.Events[35];
				}
				set
				{
					GameData.Events[35] = value;
				}
			}
			public static clEventType ChasingEvent
			{
				get
				{
					return GameData.Events[36];
				}
				set
				{
					GameData.Events[36] = value;
				}
			}
			public static clEventType TeachEvent
			{
				get
				{
					return GameData.Events[37];
				}
				set
				{
					GameData.Events[37] = value;
				}
			}
			public static clEventType WeatherEvent
			{
				get
				{
					return GameData.Events[38];
				}
				set
				{
					GameData.Events[38] = value;
				}
			}
			public static clEventType RiverObstacle
			{
				get
				{
					return GameData.Events[39];
				}
				set
				{
					GameData.Events[39] = value;
				}
			}
			public static clEventType CampEvent
			{
				get
				{
					return GameData.Events[40];
				}
				set
				{
					GameData.Events[40] = value;
				}
			}
			/// <summary>
			/// Scouting and the six properties after it, at 41 through 47, drop the Event suffix
			/// that most names before them carry. They still follow the same one-slot-per-property
			/// pattern, so the suffix means nothing to the code.
			/// </summary>
			public static clEventType Scouting
			{
				get
				{
					return GameData.Events[41];
				}
				set
				{
					GameData.Events[41] = value;
				}
			}
			public static clEventType TravelEquipment
			{
				get
				{
					return GameData.Events[42];
				}
				set
				{
					GameData.Events[42] = value;
				}
			}
			public static clEventType Support
			{
				get
				{
					return GameData.Events[43];
				}
				set
				{
					GameData.Events[43] = value;
				}
			}
			public static clEventType Attack
			{
				get
				{
					return GameData.Events[44];
				}
				set
				{
					GameData.Events[44] = value;
				}
			}
			public static clEventType Defense
			{
				get
				{
					return GameData.Events[45];
				}
				set
				{
					GameData.Events[45] = value;
				}
			}
			public static clEventType EnergyCreation
			{
				get
				{
					return GameData.Events[46];
				}
				set
				{
					GameData.Events[46] = value;
				}
			}
			/// <summary>
			/// MapGeneration uses 47, the highest index here. All 48 names resolve to entries only
			/// once the table has an entry at 47.
			/// </summary>
			public static clEventType MapGeneration
			{
				get
				{
					return GameData.Events[47];
				}
				set
				{
					GameData.Events[47] = value;
				}
			}
		}
	}
}
