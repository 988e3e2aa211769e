/*
 * Gives names to entries 74 through 95 of the shared GameData.Abilities table, one static property
 * per entry. Each getter reads its own fixed index and each setter writes to that same index. A
 * named property and a direct GameData.Abilities[n] access for the same n therefore reach one
 * slot. The properties keep no state of their own. What they return is whatever the table holds at
 * that index at the moment of the call.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		public static partial class Abilities_Obj
		{
			/// <summary>
			/// Slot 74 is the lowest index in this class. Assigning SleepHeal = a and then reading
			/// GameData.Abilities[74] yields a, and writing the index directly is likewise seen
			/// through SleepHeal.
			/// </summary>
			public static clAbility SleepHeal
			{
				get
				{
					return GameData.Abilities[74];
				}
				// The setter hands value straight to the table's indexer with no check of its own,
				// so a null or any other clAbility goes in as given.
				set
				{
					GameData.Abilities[74] = value;
				}
			}
			public static clAbility HungerChange
			{
				get
				{
					return GameData.Abilities[75];
				}
				set
				{
					GameData.Abilities[75] = value;
				}
			}
			public static clAbility StaminaChange
			{
				get
				{
					return GameData.Abilities[76];
				}
				set
				{
					GameData.Abilities[76] = value;
				}
			}
			public static clAbility MoodChange
			{
				get
				{
					return GameData.Abilities[77];
				}
				set
				{
					GameData.Abilities[77] = value;
				}
			}
			public static clAbility Drunkiness
			{
				get
				{
					return GameData.Abilities[78];
				}
				set
				{
					GameData.Abilities[78] = value;
				}
			}
			public static clAbility EnergyChange
			{
				get
				{
					return GameData.Abilities[79];
				}
				set
				{
					GameData.Abilities[79] = value;
				}
			}
			/// <summary>
			/// Each index is a hard-coded literal, one higher than the property before it. If the
			/// order of entries in GameData.Abilities changes, these numbers must change with it,
			/// or each name will return a different entry.
			/// </summary>
			public static clAbility ResearchSpeedChange
			{
				get
				{
					return GameData.Abilities[80];
				}
				set
				{
					GameData.Abilities[80] = value;
				}
			}
			public static clAbility SpireCurse
			{
				get
				{
					return GameData.Abilities[81];
				}
				set
				{
					GameData.Abilities[81] = value;
				}
			}
			public static clAbility SkillValueChange
			{
				get
				{
					return GameData.Abilities[82];
				}
				set
				{
					GameData.Abilities[82] = value;
				}
			}
			public static clAbility HungerImpact
			{
				get
				{
					return GameData.Abilities[83];
				}
				set
				{
					GameData.Abilities[83] = value;
				}
			}
			public static clAbility SkillInterestLevelChange
			{
				get
				{
					return GameData.Abilities[84];
				}
				set
				{
					GameData.Abilities[84] = value;
				}
			}
			public static clAbility PoisonDamage
			{
				get
				{
					return GameData.Abilities[85];
				}
				set
				{
					GameData.Abilities[85] = value;
				}
			}
			public static clAbility DiseaseTreatment
			{
				get
				{
					return GameData.Abilities[86];
				}
				set
				{
					GameData.Abilities[86] = value;
				}
			}
			public static clAbility Antidote
			{
				get
				{
					return GameData.Abilities[87];
				}
				set
				{
					GameData.Abilities[87] = value;
				}
			}
			public static clAbility Painkiller
			{
				get
				{
					return GameData.Abilities[88];
				}
				set
				{
					GameData.Abilities[88] = value;
				}
			}
			public static clAbility Antiseptic
			{
				get
				{
					return GameData.Abilities[89];
				}
				set
				{
					GameData.Abilities[89] = value;
				}
			}
			public static clAbility StopBleed
			{
				get
				{
					return GameData.Abilities[90];
				}
				set
				{
					GameData.Abilities[90] = value;
				}
			}
			public static clAbility PoisonHealing
			{
				get
				{
					return GameData.Abilities[91];
				}
				set
				{
					GameData.Abilities[91] = value;
				}
			}
			public static clAbility CreepingAntidote
			{
				get
				{
					return GameData.Abilities[92];
				}
				set
				{
					GameData.Abilities[92] = value;
				}
			}
			public static clAbility PaleAntidote
			{
				get
				{
					return GameData.Abilities[93];
				}
				set
				{
					GameData.Abilities[93] = value;
				}
			}
			public static clAbility MacabreAntidote
			{
				get
				{
					return GameData.Abilities[94];
				}
				set
				{
					GameData.Abilities[94] = value;
				}
			}
			/// <summary>
			/// WildGen holds 95, the highest index here. Across the class, 22 properties cover
			/// slots 74 to 95 with no gaps or repeats.
			/// </summary>
			public static clAbility WildGen
			{
				get
				{
					return GameData.Abilities[95];
				}
				set
				{
					GameData.Abilities[95] = value;
				}
			}
		}
	}
}
