/*
 * Gives names to slots 0 through 33 of GameData.Spells, one static clSpell property per slot. Each
 * getter indexes the table on every call, and each setter writes into the same slot. A value
 * stored through a name is therefore what GameData.Spells[n] returns for its index, and the
 * reverse also holds. The indexes rise by one in declaration order. The properties hold no state,
 * so the pairing stays correct only while the table keeps each spell at the position named here.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// Not declared partial, so all 34 spell names are declared in this body, covering slots 0
		/// through 33.
		/// </summary>
		public static class Spells_Obj
		{
			/// <summary>
			/// MagicShield is slot 0. Assigning MagicShield = s and then reading GameData.Spells[0]
			/// returns s, because both go through the same indexer.
			/// </summary>
			public static clSpell MagicShield
			{
				get
				{
					return GameData.Spells[0];
				}
				// The setter adds no check of its own. Whatever clSpell value is assigned, null
				// included, is passed on to the table as given.
				set
				{
					GameData.Spells[0] = value;
				}
			}
			public static clSpell MagicalCharge
			{
				get
				{
					return GameData.Spells[1];
				}
				set
				{
					GameData.Spells[1] = value;
				}
			}
			public static clSpell AcidSplash
			{
				get
				{
					return GameData.Spells[2];
				}
				set
				{
					GameData.Spells[2] = value;
				}
			}
			public static clSpell FireBurst
			{
				get
				{
					return GameData.Spells[3];
				}
				set
				{
					GameData.Spells[3] = value;
				}
			}
			public static clSpell PoisonousCloud
			{
				get
				{
					return GameData.Spells[4];
				}
				set
				{
					GameData.Spells[4] = value;
				}
			}
			public static clSpell AcidicStream
			{
				get
				{
					return GameData.Spells[5];
				}
				set
				{
					GameData.Spells[5] = value;
				}
			}
			public static clSpell ChaosFlame
			{
				get
				{
					return GameData.Spells[6];
				}
				set
				{
					GameData.Spells[6] = value;
				}
			}
			public static clSpell ConjureArmor
			{
				get
				{
					return GameData.Spells[7];
				}
				set
				{
					GameData.Spells[7] = value;
				}
			}
			public static clSpell SourceControl
			{
				get
				{
					return GameData.Spells[8];
				}
				set
				{
					GameData.Spells[8] = value;
				}
			}
			public static clSpell DrainEnergy
			{
				get
				{
					return GameData.Spells[9];
				}
				set
				{
					GameData.Spells[9] = value;
				}
			}
			public static clSpell Call
			{
				get
				{
					return GameData.Spells[10];
				}
				set
				{
					GameData.Spells[10] = value;
				}
			}
			public static clSpell Bound
			{
				get
				{
					return GameData.Spells[11];
				}
				set
				{
					GameData.Spells[11] = value;
				}
			}
			public static clSpell SecretKnowledge
			{
				get
				{
					return GameData.Spells[12];
				}
				set
				{
					GameData.Spells[12] = value;
				}
			}
			public static clSpell SorcererSight
			{
				get
				{
					return GameData.Spells[13];
				}
				set
				{
					GameData.Spells[13] = value;
				}
			}
			/// <summary>
			/// No result is cached. After GameData.Spells[14] is replaced elsewhere, the next read
			/// of IdentifyMagic returns the new entry.
			/// </summary>
			public static clSpell IdentifyMagic
			{
				get
				{
					return GameData.Spells[14];
				}
				set
				{
					GameData.Spells[14] = value;
				}
			}
			public static clSpell ControlEnergy
			{
				get
				{
					return GameData.Spells[15];
				}
				set
				{
					GameData.Spells[15] = value;
				}
			}
			public static clSpell BreakBonds
			{
				get
				{
					return GameData.Spells[16];
				}
				set
				{
					GameData.Spells[16] = value;
				}
			}
			public static clSpell RecallParty
			{
				get
				{
					return GameData.Spells[17];
				}
				set
				{
					GameData.Spells[17] = value;
				}
			}
			/// <summary>
			/// Counting from MagicShield as 0, Scriptum is the nineteenth property declared, so it
			/// reads index 18.
			/// </summary>
			public static clSpell Scriptum
			{
				get
				{
					return GameData.Spells[18];
				}
				set
				{
					GameData.Spells[18] = value;
				}
			}
			public static clSpell PrimalFear
			{
				get
				{
					return GameData.Spells[19];
				}
				set
				{
					GameData.Spells[19] = value;
				}
			}
			public static clSpell Charm
			{
				get
				{
					return GameData.Spells[20];
				}
				set
				{
					GameData.Spells[20] = value;
				}
			}
			public static clSpell MentalSlave
			{
				get
				{
					return GameData.Spells[21];
				}
				set
				{
					GameData.Spells[21] = value;
				}
			}
			/// <summary>
			/// RemovePain reads Spells[22] and has no link in code with Abilities_Obj.Painkiller at
			/// Abilities[88] or Knowledge_Obj.Pain at Knowledge[18]. Each reads its own table.
			/// </summary>
			public static clSpell RemovePain
			{
				get
				{
					return GameData.Spells[22];
				}
				set
				{
					GameData.Spells[22] = value;
				}
			}
			public static clSpell ProtectiveWind
			{
				get
				{
					return GameData.Spells[23];
				}
				set
				{
					GameData.Spells[23] = value;
				}
			}
			public static clSpell AirDome
			{
				get
				{
					return GameData.Spells[24];
				}
				set
				{
					GameData.Spells[24] = value;
				}
			}
			public static clSpell GuidingThread
			{
				get
				{
					return GameData.Spells[25];
				}
				set
				{
					GameData.Spells[25] = value;
				}
			}
			public static clSpell MagicPath
			{
				get
				{
					return GameData.Spells[26];
				}
				set
				{
					GameData.Spells[26] = value;
				}
			}
			public static clSpell Camouflage
			{
				get
				{
					return GameData.Spells[27];
				}
				set
				{
					GameData.Spells[27] = value;
				}
			}
			public static clSpell Invisibility
			{
				get
				{
					return GameData.Spells[28];
				}
				set
				{
					GameData.Spells[28] = value;
				}
			}
			public static clSpell RelieveHunger
			{
				get
				{
					return GameData.Spells[29];
				}
				set
				{
					GameData.Spells[29] = value;
				}
			}
			public static clSpell ThiefsLuck
			{
				get
				{
					return GameData.Spells[30];
				}
				set
				{
					GameData.Spells[30] = value;
				}
			}
			public static clSpell FeatherFall
			{
				get
				{
					return GameData.Spells[31];
				}
				set
				{
					GameData.Spells[31] = value;
				}
			}
			public static clSpell Levitation
			{
				get
				{
					return GameData.Spells[32];
				}
				set
				{
					GameData.Spells[32] = value;
				}
			}
			/// <summary>
			/// DestroyBarrier uses 33, the highest index here. Every name resolves to an entry only
			/// once the table holds one at 33.
			/// </summary>
			public static clSpell DestroyBarrier
			{
				get
				{
					return GameData.Spells[33];
				}
				set
				{
					GameData.Spells[33] = value;
				}
			}
		}
	}
}
