/*
 * Generates a new character and holds the lookups that generation and later play rely on. Generate
 * rolls stats and gender, then builds the per-group face-part weight table in faceParts. It then
 * adds personality and random perks and walks origin phases from Place to Arrival, applying each
 * picked origin through AddOrigin. AddOrigin and AddPerk read and adjust faceParts, so that table
 * must exist before either runs; AddFacePart marks conflicting candidates in it. Skill experience
 * is kept as a level count plus leftover experience, and a level's cost grows with the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
	public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
	{
		/// <summary>
		/// Built by Generate: one weighted candidate list per face group. Origins and perks shift
		/// the weights, and AddFacePart sets a weight to -100000 to mark a candidate that conflicts
		/// with a chosen part.
		/// </summary>
		Dictionary<clFaceGroup, List<clRollObj>> faceParts;	// Part of the face and probability

		public static Action<clCharacter> OnObjectCreated;
		public long clCharacter_ObjectID;
		public DCBAction<clCharacter, clTaskType, clTaskType> OnActivityChanged;

		public DCBAction<clCharacter, int, int> OnEnergyChanged;
		public DCBAction<clCharacter, eHealingStatus, eHealingStatus> OnHealingStatusChanged;

		public DCBAction<clCharacter, clQuest, clQuest> OnQuestChanged;

		/// <summary>
		/// Generate calls this first, so conditions added while building the character already have
		/// this character as their parent.
		/// </summary>
		public void Cache() { ConditionSystem.Parent = this; }
		public override string ToString()
		{
			return Name != null ? Name : "*No Character name*";
		}

		/// <summary>
		/// The getter returns the first skill of that type, or null. The setter replaces only an
		/// existing entry and adds nothing when no skill of that type is present.
		/// </summary>
		public clSkill this[clSkillType idx]
		{
			get
			{
				foreach (clSkill r in Skills)
				{
					if (r.SkillType == idx)
						return r;
				}
				return null;
			}
			set
			{
				for (int i = 0; i < Skills.Count; i++)
					if (Skills[i].SkillType == idx)
					{
						Skills[i] = value;
						return;
					}
			}
		}

		/// <summary>
		/// Same lookup as the indexer, but entries with a null type are skipped and a miss is
		/// logged before null is returned.
		/// </summary>
		public clSkill GetSkill(clSkillType SkillType)
		{
			foreach (clSkill r in Skills)
			{
				if (r.SkillType != null && r.SkillType == SkillType)
					return r;
			}
			Log.AddLog("! GetSkill null value!");
			return null;
		}

		/// <summary>
		/// Returns the raw stat entry with no condition effects. Callers such as IsPerkLegal read
		/// .Value directly, so the stat type must be present in Stats.
		/// </summary>
		public clStat GetStat(clStatType StatType)
		{
			foreach (clStat r in Stats)
			{
				if (r.StatType != null && r.StatType == StatType)
					return r;
			}
			Log.AddLog("! GetSkill null value!");
			return null;
		}

		/// <summary>
		/// Effective value is the base stat plus every matching StatChange of each active
		/// condition. A change of 0 means the condition's Power is used instead. Example: base 5, a
		/// change of 0 on a condition with Power 3, and a change of -2 give 5 + 3 - 2 = 6. Each
		/// contribution is also recorded in Impact when it is given.
		/// </summary>
		public int GetStatValue(clStatType StatType, List<clLogObject> Impact = null)
		{
			int start = GetStat(StatType).Value;

			foreach (clCondition condition in Conditions)
				foreach (clStat stat in condition.ConditionType.StatChange)
					if (stat.StatType == StatType)
					{
						if (stat.Value == 0)
						{
							if (Impact != null) Impact.Add(new clLogObject() { Obj = condition, Value = condition.Power });
							start += condition.Power;
						}
						else
						{
							if (Impact != null) Impact.Add(new clLogObject() { Obj = condition, Value = stat.Value });
							start += stat.Value;
						}
					}

			return start;
		}

		public bool HasPerk(clPerkType perkType)
		{
			foreach (clPerk r in Perks)
			{
				if (r.PerkType != null && r.PerkType == perkType)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A perk is refused when it is null, already owned, or listed as an antiperk by either
		/// side. It is also refused when a stat is above MaxStats or below MinStats. A value equal
		/// to a bound passes.
		/// </summary>
		public bool IsPerkLegal(clPerkType perk)
		{
			if (perk != null)
			{
				if (Perks != null)
					foreach (clPerk perkOwned in Perks)
					{
						if (perkOwned.PerkType == perk)
							return false;
						if (perkOwned.PerkType.Antiperks.Contains(perk) || perk.Antiperks.Contains(perkOwned.PerkType))
							return false;
					}
				foreach (clStat stat in perk.MaxStats)
					if (GetStat(stat.StatType).Value > stat.Value)
						return false;
				foreach (clStat stat in perk.MinStats)
					if (GetStat(stat.StatType).Value < stat.Value)
						return false;
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Checks gender, talent state, phase and location type in turn, then the sublocation and
		/// biome needs, stat bounds, needed origins, restricted origins and groups. Returns false
		/// at the first failed check.
		/// </summary>
		bool IsOriginAllowed(clOrigin origin, eOriginTime time, clLocation currentLoc, eVisibility currTalent)
		{
			if (Gender == origin.Gender || origin.Gender == Dictionary.Gender_Obj.Any)
				if (currTalent == origin.TalentState || origin.TalentState == eVisibility.Any)
					if (origin.Time == time)
						if (origin.AllowedLocations.Contains(currentLoc.LocationType))
						{
							if (origin.NeedSublocation != null)
							{
								// foundIt stays true while no satellite of the required type has
								// been seen, so true after the loop means rejection.
								bool foundIt = true;
								foreach (var l in currentLoc.Satellites)
								{
									if (l.LocationType == origin.NeedSublocation)
										foundIt = false;
								}
								if (foundIt)
									return false;
								// This check is nested in the sublocation branch, so a biome is
								// checked only when a sublocation is also required.
								if (origin.NeedBiome != null)
								{
									foundIt = true;
									// Scans a square of side 2 × radius + 1 around the location; a
									// radius of 2 would check 25 cells.
									for (int x = -CONST.ORIGIN_BIOME_RADIUS; x <= CONST.ORIGIN_BIOME_RADIUS; x++)
										for (int y = -CONST.ORIGIN_BIOME_RADIUS; y <= CONST.ORIGIN_BIOME_RADIUS; y++)
										{
											var l = MapLogic.MapGetBiome(currentLoc.X + x, currentLoc.Y + y);
											if (l.Type == origin.NeedBiome)
												foundIt = false;
										}

									if (foundIt)
										return false;
								}
							}
							foreach (clStat stat in origin.MaxStats)
								if (GetStat(stat.StatType).Value > stat.Value)
									return false;
							foreach (clStat stat in origin.MinStats)
								if (GetStat(stat.StatType).Value < stat.Value)
									return false;

							// For each phase that appears among OriginNeeds, the character must
							// own at least one of the needed origins of that phase. Example: needs
							// A (Father), B (Father) and C (Mother). Owning B and C passes; owning
							// only A fails because nothing covers Mother.
							var timesOriginNeedAvailable = new List<eOriginTime>();
							var timesOriginNeed = new List<eOriginTime>();
							foreach (clOrigin originNeed in origin.OriginNeeds)
							{
								if (!timesOriginNeedAvailable.Contains(originNeed.Time))
									timesOriginNeedAvailable.Add(originNeed.Time);
								if (Origin.Contains(originNeed))
									timesOriginNeed.Add(originNeed.Time);
							}
							foreach (var time2 in timesOriginNeedAvailable)
							{
								if (!timesOriginNeed.Contains(time2))
									return false;
							}

							foreach (clOrigin originOwned in Origin)
							{
								foreach (clOrigin originNeed in origin.OriginRestrict)
								{
									if (originOwned == originNeed)
										return false;
								}
							}

							// Every group in NeedGroups must appear among the groups of owned
							// origins. Any owned group in RestrictedGroups rejects at once.
							var missingGroups = new List<eOriginGroup>();
							foreach (var group in origin.NeedGroups)
								missingGroups.Add(group);
							foreach (clOrigin originOwned in Origin)
							{
								foreach (var group in originOwned.Groups)
								{
									if (origin.RestrictedGroups.Contains(group))
										return false;
									if (missingGroups.Contains(group))
										missingGroups.Remove(group);
								}
							}
							if (missingGroups.Count > 0)
								return false;

							return true;
						}
			return false;
		}

		/// <summary>
		/// craft.Exp is a percentage of the learning threshold (Dificulty + 1) × EXP_FOR_LEVEL.
		/// With Dificulty 2, EXP_FOR_LEVEL 100 and Exp 50, this adds 150 toward 300. Integer
		/// division truncates. Reaching the threshold clamps to it and sets Learned, after which
		/// further calls change nothing.
		/// </summary>
		public void OriginAddCraft(clCraft craft)
		{
			if (!Crafts.ContainsKey(craft.CraftType.ID))
			{
				Crafts.Add(craft.CraftType.ID, new clCraft() { CraftType = craft.CraftType });
			}
			if (!Crafts[craft.CraftType.ID].Learned)
			{
				Crafts[craft.CraftType.ID].Exp += ((craft.CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL * craft.Exp) / 100;
				if (Crafts[craft.CraftType.ID].Exp >= (craft.CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL)
				{
					Crafts[craft.CraftType.ID].Exp = (craft.CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL;
					Crafts[craft.CraftType.ID].Learned = true;
				}
			}
		}

		/// <summary>
		/// Records the origin, then applies stats, perks, skills, crafts and conditions the same
		/// way. StableDrop entries apply at once. The rest form a weighted pool drawn from up to
		/// the Rolls count, with each draw gated by DM.RandomOut(100) against the matching Chance.
		/// Items and face-part effects follow. testOrigin collects what was applied and is stored
		/// under the origin.
		/// </summary>
		public void AddOrigin(clOrigin Ori)
		{
			if (Ori != null)
			{
				Origin.Add(Ori);
				// One pool list is reused, so each later category clears it before filling it.
				var testOrigin = new List<stTestOrigin>();
				var rollObjList = new List<clRollObj>();

				if (Ori.Stats.Count > 0)
				{
					foreach (clStat stat in Ori.Stats)
					{
						if (stat.StableDrop)
						{
							ChangeStat(stat.StatType, stat.Value);
							testOrigin.Add(new stTestOrigin() { Object = stat.StatType, Value = stat.Value });
						}
						else
							rollObjList.Add(new clRollObj { Object = stat, Possibility = stat.Possibility });
					}
					// The pool stays the same across draws, and a draw that fails the chance check
					// is simply skipped.
					for (int i = 0; i < Ori.StatRolls; i++)
						if (rollObjList.Count > 0)
							if (DM.RandomOut(100) < Ori.StatChance)
							{
								var stat = DM.Roll(rollObjList, false) as clStat;
								if (stat != null)
								{
									ChangeStat(stat.StatType, stat.Value);
									testOrigin.Add(new stTestOrigin() { Object = stat.StatType, Value = stat.Value });
								}
								else
									Log.AddLog(Ori.Name + " Error in origin stat table!");
							}
				}

				if (Ori.Perks.Count > 0)
				{
					rollObjList.Clear();
					foreach (clPerk perk in Ori.Perks)
					{
						// A stable perk that is not legal is not dropped. It falls into the roll
						// pool, where a later draw is checked for legality again. Stable perks go
						// straight into Perks without AddPerk's face-part handling.
						if (perk.StableDrop && IsPerkLegal(perk.PerkType))
						{
							Perks.Add(perk);
							testOrigin.Add(new stTestOrigin() { Object = perk.PerkType });
						}
						else
							rollObjList.Add(new clRollObj { Object = perk, Possibility = perk.Possibility });
					}
					for (int i = 0; i < Ori.PerkRolls; i++)
						if (rollObjList.Count > 0)
							if (DM.RandomOut(100) < Ori.PerkChance)
							{
								var perk = DM.Roll(rollObjList, true) as clPerk;
								if (perk != null)
								{
									if (IsPerkLegal(perk.PerkType))
									{
										AddPerk(perk.PerkType, perk.PerkType.DefaultValue);
										testOrigin.Add(new stTestOrigin() { Object = perk.PerkType });
									}
								}
								else
									Log.AddLog(Ori.Name + " Error in origin perk table!");
							}
				}

				if (Ori.Skills.Count > 0)
				{
					rollObjList.Clear();
					foreach (clSkill skill in Ori.Skills)
					{
						if (skill.StableDrop)
						{
							// Origin skill levels become raw experience at half a base level each;
							// Theory 3 with EXP_FOR_LEVEL 100 adds 150. No level-up runs here.
							// Generate later turns the experience into levels through AddExpTheory
							// and AddExpPractice. The character must already own the skill.
							this[skill.SkillType].TheoryExp += skill.Theory * CONST.EXP_FOR_LEVEL / 2;
							this[skill.SkillType].PracticeExp += skill.Practice * CONST.EXP_FOR_LEVEL / 2;
							this[skill.SkillType].Interest += skill.Interest;
							testOrigin.Add(new stTestOrigin() { Object = skill.SkillType, Value = skill.Practice * CONST.EXP_FOR_LEVEL / 2, SecondaryValue = skill.Theory * CONST.EXP_FOR_LEVEL / 2 });
						}
						else
							rollObjList.Add(new clRollObj { Object = skill, Possibility = skill.Possibility });
					}
					for (int i = 0; i < Ori.SkillRolls; i++)
						if (rollObjList.Count > 0)
							if (DM.RandomOut(100) < Ori.SkillChance)
							{
								var skill = DM.Roll(rollObjList, false) as clSkill;
								if (skill != null)
								{
									this[skill.SkillType].TheoryExp += skill.Theory * CONST.EXP_FOR_LEVEL / 2;
									this[skill.SkillType].PracticeExp += skill.Practice * CONST.EXP_FOR_LEVEL / 2;
									this[skill.SkillType].Interest += skill.Interest;
									testOrigin.Add(new stTestOrigin() { Object = skill.SkillType, Value = skill.Practice * CONST.EXP_FOR_LEVEL / 2, SecondaryValue = skill.Theory * CONST.EXP_FOR_LEVEL / 2 });
								}
								else
									Log.AddLog(Ori.Name + " Error in origin skill table!");
							}
				}

				if (Ori.Crafts.Count > 0)
				{
					rollObjList.Clear();
					foreach (clCraft craft in Ori.Crafts)
					{
						if (craft.StableDrop)
						{
							OriginAddCraft(craft);
							// The recorded value is the computed experience even if the craft was
							// already learned and OriginAddCraft added nothing.
							testOrigin.Add(new stTestOrigin() { Object = craft.CraftType, Value = ((craft.CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL * craft.Exp) / 100 });
						}
						else
							rollObjList.Add(new clRollObj { Object = craft, Possibility = craft.Possibility });
					}
					for (int i = 0; i < Ori.CraftRolls; i++)
						if (rollObjList.Count > 0)
							if (DM.RandomOut(100) < Ori.CraftChance)
							{
								var craft = DM.Roll(rollObjList, false) as clCraft;
								if (craft != null)
								{
									OriginAddCraft(craft);
									testOrigin.Add(new stTestOrigin() { Object = craft.CraftType, Value = ((craft.CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL * craft.Exp) / 100 });
								}
								else
									Log.AddLog(Ori.Name + " Error in origin craft table!");
							}
				}

				if (Ori.Conditions.Count > 0)
				{
					rollObjList.Clear();
					foreach (clCondition condition in Ori.Conditions)
					{
						if (condition.StableDrop)
						{
							// Conditions are added with 0 as the second argument, whether they
							// come from the stable list or a draw.
							AddCondition(condition.ConditionType, 0);
						}
						else
							rollObjList.Add(new clRollObj { Object = condition, Possibility = condition.Possibility });
					}
					for (int i = 0; i < Ori.ConditionRolls; i++)
						if (rollObjList.Count > 0)
							if (DM.RandomOut(100) < Ori.ConditionChance)
							{
								var condition = DM.Roll(rollObjList, true) as clCondition;
								if (condition != null)
								{
									AddCondition(condition.ConditionType, 0);
								}
								else
									Log.AddLog(Ori.Name + " Error in origin condition table!");
							}
				}

				// Item grants reuse the loot-table logic, with the origin's roll count as
				// MaxAmount and its chance as Probability.
				var bl = new clLootTable() { Loot = Ori.Items, MaxAmount = Ori.ItemRolls, Probability = Ori.ItemChance };
				var list = bl.GetLoot(99);
				// The loop runs backwards so that RemoveAt does not shift entries not yet visited.
				// Items for the Dress slot become Dress instead of going into Items. With several,
				// the lowest-indexed one is assigned last and stays.
				for (int i = list.Count -1; i >=0; i--)
				{
					if (list[i].ItemType.Slot != null)
						if (list[i].ItemType.Slot == GameData.EquipmentSlots_Obj.Dress)
						{
							Dress = list[i];
							list.RemoveAt(i);
						}
				}
				ItemLogic.AddItems(list, Items);

				// A face-part probability of -1 forces the part, unless its group already has a
				// part. Any other value is added to that part's roll weight. Groups that
				// Generate did not fill in faceParts are skipped.
				foreach (clFacePartProbability testFacePart in Ori.FaceParts)
				{
					if (testFacePart.Probability == -1)
					{
						var pass = true;
						foreach (var facePart in Face.FaceParts)
							if (facePart.Group == testFacePart.FacePart.Group)
							{
								pass = false;
								break;
							}
						if (pass)
							AddFacePart(testFacePart.FacePart);
					}
					else
					{
						// Only the first candidate that matches in the group's list is adjusted.
						if (faceParts.ContainsKey(testFacePart.FacePart.Group))
						foreach(var facePart in faceParts[testFacePart.FacePart.Group])
							if (facePart.Object == testFacePart.FacePart)
							{
								facePart.Possibility += testFacePart.Probability;
								break;
							}
					}
				}
				
				testOrigins.Add(Ori, testOrigin);
			}
			else
				Log.AddLog("! AddOrigin null value! ");
		}

		/// <summary>
		/// After adding the part, the method visits each group that still has no chosen part.
		/// Candidates that restrict the new part, or are restricted by it, get weight -100000 and
		/// are logged. The greater-than check keeps already marked candidates from being marked and
		/// logged again.
		/// </summary>
		void AddFacePart(clFacePart Part)
		{
			Face.FaceParts.Add(Part);
			Log.AddLog("Added part " + Part.Name);
			foreach (var fg in faceParts.Keys)
			{
				var pass = true;
				foreach (var facePart in Face.FaceParts)
					if (facePart.Group == fg)
					{
						pass = false;
						break;
					}
				if (pass)
					foreach (var facePart in faceParts[fg])
					{
						var part = facePart.Object as clFacePart;
						if (part != null)
							if (facePart.Possibility > -100000)
							{
								if (Part.RestrictedParts.Contains(part) || part.RestrictedParts.Contains(Part))
								{
									facePart.Possibility = -100000;
									Log.AddLog("Restricted part: " + part.Name);
								}
							}
					}
			}
		}

		/// <summary>
		/// Order matters. Stats come before face parts and perks because both check stat bounds.
		/// faceParts is built before any perk or origin is added, and origins come before energy,
		/// skill levels and the final face-part and color rolls, which depend on what the origins
		/// changed.
		/// </summary>
		public void Generate(clGender Sex, clLocation HomeLoc, clLocation FinalLoc, eVisibility TalentStatus, eOriginGroup eArrival)
		{
			Cache();
			HasRoom = true;
			// Stats
			var sum = 0;
			// Each stat starts at half of MAX_STAT and takes nine DM.Random(-1, 1) adjustments.
			foreach (clStat r in Stats)
			{
				r.Value = CONST.MAX_STAT / 2;
				for (int i = 0; i < 9; i++)
					r.Value += DM.Random(-1, 1);
				sum += r.Value;
			}
			// The stat total is raised to at least MIN_STAT_SUM, or that plus 10 for a mage
			// arrival. The mage case also adds a placeholder origin carrying only the MageOnly
			// group, so the group checks in IsOriginAllowed see it. It is the first entry and is
			// removed when TheMage is added.
			var maxSum = CONST.MIN_STAT_SUM;
			if (eArrival == eOriginGroup.MageOnly)
			{
				maxSum += 10;
				Origin.Add(new clOrigin { Groups = new List<eOriginGroup> { eOriginGroup.MageOnly } });
			}
			// Random stats below MAX_STAT gain one point until the total reaches the target.
			while (sum < maxSum)
			{
				var r = Stats[DM.RandomOut(Stats.Count)];
				if (r.Value < CONST.MAX_STAT)
				{
					r.Value++;
					sum++;
				}
			}
			// Then random stats above 1 lose one point until the total is at most MAX_STAT_SUM.
			while (sum > CONST.MAX_STAT_SUM)
			{
				var r = Stats[DM.RandomOut(Stats.Count)];
				if (r.Value > 1)
				{
					r.Value--;
					sum--;
				}
			}

			//Gender
			Gender = Sex;
			// A null or Any gender is replaced by Male when DM.RandomOut(10) is below 5, otherwise
			// Female.
			if (Sex == null || Sex == Dictionary.Gender_Obj.Any)
			{
				var rn = DM.RandomOut(10);
				if (rn < 5)
					Gender = Dictionary.Gender_Obj.Male;
				else
					Gender = Dictionary.Gender_Obj.Female;
			}

			//Face parts
			faceParts = new Dictionary<clFaceGroup, List<clRollObj>>();
			// Candidates must fit the character's gender or Any and lie within the part's stat
			// bounds, where a bound value itself passes. For females the weight is shifted by
			// FemalePossChange.
			foreach (clFacePart r in GameData.FaceParts)
				if (r.Group != null && (r.Gender == Gender || r.Gender == Dictionary.Gender_Obj.Any))
				{
					// check stat
					var canHave = true;
					foreach (var stat in r.MaxStats)
						if (stat.Value < GetStat(stat.StatType).Value)
						{
							canHave = false;
							break;
						}
					foreach (var stat in r.MinStats)
						if (stat.Value > GetStat(stat.StatType).Value)
						{
							canHave = false;
							break;
						}
					if (canHave)
					{
						var possibility = r.Possibility;
						if (Gender == Dictionary.Gender_Obj.Female)
							possibility += r.FemalePossChange;

						// add part
						if (!faceParts.ContainsKey(r.Group))
							faceParts.Add(r.Group, new List<clRollObj>());

						faceParts[r.Group].Add(new clRollObj() { Object = r, Possibility = possibility });
					}
				}

			//Birthday perk
			List<clRollObj> rollObjList2 = new List<clRollObj>();
			// Personality perks are drawn until the total perk count reaches the rolled target.
			// Draws that AddPerk refuses as illegal are repeated.
			if (eArrival != eOriginGroup.MageOnly)
			{
				/// make personality perk
				foreach (clPerkType perkType in GameData.Perks)
				{
					if (perkType.Possibility > 0 && perkType.Personality)
						rollObjList2.Add(new clRollObj { Object = perkType, Possibility = perkType.Possibility });
				}
				var a = DM.Random(CONST.MIN_PERSONALITY_TRAITS, CONST.MAX_PERSONALITY_TRAITS);
				while (Perks.Count < a)
				{
					var perkType = DM.Roll(rollObjList2, true) as clPerkType;
					AddPerk(perkType, perkType.DefaultValue);
				}
			}

			// Non-personality perks get exactly RANDOM_PERKS draws. A refused draw is not retried,
			// and a mage arrival may only draw perks with MageCanHave.
			rollObjList2 = new List<clRollObj>();
			foreach (clPerkType perkType in GameData.Perks)
				if (perkType.Possibility > 0 && !perkType.Personality && (perkType.MageCanHave || eArrival != eOriginGroup.MageOnly))
					rollObjList2.Add(new clRollObj { Object = perkType, Possibility = perkType.Possibility });
			for (int i = 0; i < CONST.RANDOM_PERKS; i++)
			{
				var perkType = DM.Roll(rollObjList2, true) as clPerkType;
				AddPerk(perkType, perkType.DefaultValue);
			}

			//Origins
			if (HomeLoc == null)
				HomeLoc = FinalLoc;
			HomeLocation = HomeLoc;

			var currentLoc = HomeLoc;
			var loopPart = eOriginTime.Place;
			var currTalent = eVisibility.Hidden;
			// Each pass picks one origin for the current phase. The phase advances only when the
			// picked origin has Proceed true; otherwise another origin is picked for the same
			// phase.
			while (true)
			{
				var rollObjList = new List<clRollObj>();
				foreach (clOrigin origin in GameData.Origins)
				{
					if (IsOriginAllowed(origin, loopPart, currentLoc, currTalent))
					{
						// An owned stable perk multiplies the weight by 5, and a stable perk that
						// is not legal excludes the origin. An owned optional perk doubles the
						// weight, and one that is not legal halves it. Example: weight 10 with one
						// owned stable perk and one illegal optional perk gives 10 × 5 / 2 = 25.
						var possibility = origin.Possibility;
						if (Gender == Dictionary.Gender_Obj.Female)
							possibility += origin.FemalePossChange;

						var pass = true;
						foreach (var perk in origin.Perks)
						{
							if (perk.StableDrop)
							{
								if (HasPerk(perk.PerkType))
									possibility *= 5;
								else
									if (!IsPerkLegal(perk.PerkType))
									{
										pass = false;
										break;
									}
							}
							else
							{
								if (HasPerk(perk.PerkType))
									possibility *= 2;
								else
									if (!IsPerkLegal(perk.PerkType))
										possibility /= 2;
									
							}
						}

						// When the talent must end visible and is still hidden, revealing origins
						// get double weight. Non-revealing origins are excluded in the Adult
						// phase, which forces the reveal by then.
						if (TalentStatus == eVisibility.Visible && currTalent == eVisibility.Hidden)
						{
							if (origin.TalentRevealed == true)
								possibility *= 2;
							else
								if (loopPart == eOriginTime.Adult)
									pass = false;
						}

						if (TalentStatus == eVisibility.Hidden && origin.TalentRevealed == true)
							pass = false;

						if (possibility > 0 && pass == true)
							rollObjList.Add(new clRollObj { Object = origin, Possibility = possibility });
					}
				}
				// First fallback: perk and talent weighting are dropped. Allowed origins are kept
				// only if they stay put, move to the final location type or move to the mage
				// guild, and a move to the final location type gets 5 times the weight.
				if (rollObjList.Count == 0)
					foreach (clOrigin origin in GameData.Origins)
					{
						if (IsOriginAllowed(origin, loopPart, currentLoc, currTalent))
							if (origin.NewLocation == null || origin.NewLocation == FinalLoc.LocationType || origin.NewLocation == GameData.LocationTypes_Obj.MageGuild)
							{
								var possibility = origin.Possibility;
								if (origin.NewLocation == FinalLoc.LocationType)
									possibility *= 5;
								rollObjList.Add(new clRollObj { Object = origin, Possibility = possibility });
							}
					}
				// Last fallback: any origin of the current phase, with its plain weight.
				if (rollObjList.Count == 0)
					foreach (clOrigin origin in GameData.Origins)
					{
						if (origin.Time == loopPart)
							rollObjList.Add(new clRollObj { Object = origin, Possibility = origin.Possibility });
					}
				var or = DM.Roll(rollObjList, false) as clOrigin;
				AddOrigin(or);
				if (or.TalentRevealed == true)
					currTalent = eVisibility.Visible;
				// With a map, the nearest location of the new type is chosen by squared distance,
				// and a tie keeps the earlier one. From (0,0), (3,4) at 25 beats (1,5) at 26.
				// Without a map, a location is created with a name drawn from map names of that
				// type, excluding the home name, or with an empty name if there are none.
				if (or.NewLocation != null)
				{
					clLocation loc = null;
					if (SM.Map != null && SM.Map.Locations.Count > 0)
					{
						foreach (var l in SM.Map.Locations)
						{
							if (l.LocationType == or.NewLocation)
							{
								if (loc == null)
									loc = l;
								else
									if ((loc.X - currentLoc.X) * (loc.X - currentLoc.X) + (loc.Y - currentLoc.Y) * (loc.Y - currentLoc.Y) >
											(l.X - currentLoc.X) * (l.X - currentLoc.X) + (l.Y - currentLoc.Y) * (l.Y - currentLoc.Y))
										loc = l;
							}
						}
					}
					else
					{
						var nameObjectlist = new List<clRollObj>();
						foreach (clMapName mapName in GameData.MapNames)
						{
							if (mapName.Name != HomeLocation.Name)
								if (mapName.Location == or.NewLocation)
									nameObjectlist.Add(new clRollObj { Object = mapName, Possibility = 10 });
						}
						var name = "";
						if (nameObjectlist.Count > 0)
							name = (DM.Roll(nameObjectlist, false) as clMapName).Name;
						loc = new clLocation { Name = name, LocationType = or.NewLocation };
					}
					if (loc != null)
					{
						// A move to the mage guild changes the current location used by later
						// checks, but not TravelLocation.
						currentLoc = loc;
						if (or.NewLocation != GameData.LocationTypes_Obj.MageGuild)
							TravelLocation = loc;
					}
				}
				// The Arrival phase ends the loop after one pick, whatever its Proceed value.
				if (loopPart == eOriginTime.Arrival)
					break;
				if (or.Proceed == true)
				{
					switch (loopPart)
					{
						case eOriginTime.Place: loopPart = eOriginTime.Father; break;
						case eOriginTime.Father: loopPart = eOriginTime.Mother; break;
						case eOriginTime.Mother: loopPart = eOriginTime.Childhood; break;
						case eOriginTime.Childhood: loopPart = eOriginTime.Boyhood; break;
						case eOriginTime.Boyhood: loopPart = eOriginTime.Adult; break;
						case eOriginTime.Adult: loopPart = eOriginTime.Arrival; break;
					}
					// On entering Arrival, StartingDisciple adds RunawayWithMentor and stops.
					// MageOnly adds TheMage, drops the placeholder origin and stops. Only Call
					// goes on to roll an Arrival origin, and any other value stops with no arrival
					// origin.
					if (loopPart == eOriginTime.Arrival)
					{
						switch (eArrival)
						{
							case eOriginGroup.StartingDisciple: AddOrigin(GameData.Origins_Obj.RunawayWithMentor); break;
							case eOriginGroup.MageOnly: AddOrigin(GameData.Origins_Obj.TheMage); Origin.Remove(Origin.First()); break;
						}
						if (eArrival != eOriginGroup.Call)
							break;
					}
				}

			}

			// The script fills ScriptData.Percent, which scales the energy base. A base of 100 +
			// 10 + 5 willpower × 4 = 130 at Percent 120 gives 156.
			var ScriptData = new clScriptData { CharacterMain = this };
			RunScripts(GameData.Abilities_Obj.EnergyReserveChange, ScriptData);
			MaxEnergy = (CONST.START_MAX_ENERGY + DM.RandomIn(CONST.RANDOM_MAX_ENERGY) +
				GetStat(GameData.Stats_Obj.Willpower).Value * CONST.MAX_ENERGY_PER_WILLPOWER) * ScriptData.Percent / 100;
			Energy = MaxEnergy;
			Stamina = GetMaxStamina();

			Hunger = 50 + DM.RandomOut(50);

			// Origins may have pushed stats out of range, so each stat is clamped to 1 through
			// MAX_STAT.
			foreach (var stat in Stats)
			{
				if (stat.Value < 1)
					stat.Value = 1;
				if (stat.Value > CONST.MAX_STAT)
					stat.Value = CONST.MAX_STAT;
			}

			// Practice experience is capped at theory experience. Adding one point of each then
			// runs the level-up loops over the raw experience that AddOrigin stored, and
			// ConvertExp may change that point.
			foreach (clSkill r in Skills)
			{
				if (r.PracticeExp > r.TheoryExp)
					r.PracticeExp = r.TheoryExp;

				r.Visibility = eVisibility.Hidden;
				AddExpTheory(r.SkillType, 1);
				AddExpPractice(r.SkillType, 1);
				if (r.Theory > 0 || r.Practice > 0)
					Log.AddLog(r.SkillType.Name + " pr: " + r.Practice + ", th: " + r.Theory);
			}

			//Face part
			foreach (var faceGroup in GameData.FaceGroups)
			{
				// Each group is tried with its own chance. Groups already filled by forced parts
				// are skipped, so each group ends up with at most one part chosen here.
				if (DM.RandomOut(100) < faceGroup.Possibility)
				{
					var pass = true;
					foreach (var facePart in Face.FaceParts)
						if (facePart.Group == faceGroup)
						{
							pass = false;
						}
					
					if (pass && faceParts.ContainsKey(faceGroup) && faceParts[faceGroup].Count > 0)
					{
						var facePart = DM.Roll(faceParts[faceGroup], false) as clFacePart;
						if (facePart != null)
							AddFacePart(facePart);
					}
				}
			}

			//Colors
			foreach (clColorType r in GameData.ColorTypes)
			{
				// Each color type with no color yet gets one color drawn from its candidates with
				// positive weight. For females the weight is shifted by FemalePossChange, and
				// nothing is added if no candidate remains.
				var pass = true;
				foreach (var cc in Face.Colors)
					if (cc.ColorType == r)
					{
						pass = false;
						break;
					}
				if (pass)
				{
					var list = new List<clRollObj>();
					foreach (clColor color in GameData.Colors)
						if (color.ColorType == r)
						{
							var possibility = color.Possibility;
							if (Gender == Dictionary.Gender_Obj.Female)
								possibility += color.FemalePossChange;
							if (possibility > 0)
								list.Add(new clRollObj { Object = color, Possibility = possibility });
						}
					var cr = DM.Roll(list, false) as clColor;
					if (cr != null)
						Face.Colors.Add(cr);
				}
			}

			GiveName();
			foreach (var o in Origin)
			{
				Log.AddLog(o.Name);
			}
			if (Equipment.ContainsKey(GameData.EquipmentSlots_Obj.Dress.ID))
				Log.AddLog("Dress: " + Equipment[GameData.EquipmentSlots_Obj.Dress.ID]);
		}

		/// <summary>
		/// Adds to the first matching stat with no clamping. Generate clamps afterwards; elsewhere
		/// the caller must keep the range.
		/// </summary>
		public void ChangeStat(clStatType Stat, int Value)
		{
			foreach (clStat r in Stats)
			{
				if (r.StatType == Stat)
				{
					r.Value += Value;
					return;
				}
			}
			Log.AddLog("! cChange Stat wrong stat!");
		}

		/// <summary>
		/// Returns false and changes nothing when the perk is not legal. Otherwise the new perk is
		/// visible unless its type is Hidden. Its face-part effects use the same rule as in
		/// AddOrigin, which needs faceParts to be built already.
		/// </summary>
		public bool AddPerk(clPerkType PerkType, int Value)
		{
			if (IsPerkLegal(PerkType))
			{
				var NewPerk = new clPerk();
				NewPerk.PerkType = PerkType;
				if (PerkType.Hidden)
					NewPerk.Visibility = eVisibility.Hidden;
				else
					NewPerk.Visibility = eVisibility.Visible;
				NewPerk.Value = Value;
				Perks.Add(NewPerk);
				Log.AddLog(PerkType.Name);

				foreach (clFacePartProbability testFacePart in PerkType.FaceParts)
				{
					if (testFacePart.Probability == -1)
					{
						var pass = true;
						foreach (var facePart in Face.FaceParts)
							if (facePart.Group == testFacePart.FacePart.Group)
							{
								pass = false;
								break;
							}
						if (pass)
							AddFacePart(testFacePart.FacePart);
					}
					else
					{
						if (faceParts.ContainsKey(testFacePart.FacePart.Group))
						foreach (var facePart in faceParts[testFacePart.FacePart.Group])
							if (facePart.Object == testFacePart.FacePart)
							{
								facePart.Possibility += testFacePart.Probability;
								break;
							}
					}
				}
				
				return true;
			}
			else return false;
		}

		/// <summary>
		/// ConvertExp adjusts the amount before it is added. A level costs EXP_FOR_LEVEL +
		/// EXP_ADD_PER_LEVEL × current level, and leftover experience carries over. With costs of
		/// 100 and 20, level 1 and 250 experience: paying 120 reaches level 2 with 130 left, which
		/// is short of 140, so the method returns 1.
		/// </summary>
		public int AddExpTheory(clSkillType Skill, int Quantity)      //Returns how many skill levels were gained
		{
			int switchedSomething = 0;
			var skill = GetSkill(Skill);
			Quantity = ConvertExp(Skill, Quantity, false);

			skill.TheoryExp += Quantity;
			int ExpOnThisLevel = CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * skill.Theory;
			while (skill.TheoryExp >= ExpOnThisLevel)
			{
				switchedSomething++;
				skill.Theory++;
				skill.TheoryExp -= ExpOnThisLevel;
				ExpOnThisLevel = CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * skill.Theory;
			}

			if (switchedSomething > 0)
				UpdateKnowledge();
			return switchedSomething;
		}

		/// <summary>
		/// After practice levels up, practice may lead theory in total experience. In that case
		/// theory gets the difference and levels up the same way. Those theory levels are not in
		/// the return value and do not trigger UpdateKnowledge.
		/// </summary>
		public int AddExpPractice(clSkillType Skill, int Quantity)    //Returns how many skill levels were gained
		{
			int switchedSomething = 0;
			var skill = GetSkill(Skill);
			Quantity = ConvertExp(Skill, Quantity, true);

			skill.PracticeExp += Quantity;
			int ExpOnThisLevel = CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * skill.Practice;
			while (skill.PracticeExp >= ExpOnThisLevel)
			{
				switchedSomething++;
				skill.Practice++;
				skill.PracticeExp -= ExpOnThisLevel;
				ExpOnThisLevel = CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * skill.Practice;
			}

			var Diff = GetExpDiff(Skill);
			if (Diff < 0)
			{
				skill.TheoryExp -= Diff;
				ExpOnThisLevel = CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * skill.Theory;
				while (skill.TheoryExp >= ExpOnThisLevel)
				{
					skill.Theory++;
					skill.TheoryExp -= ExpOnThisLevel;
					ExpOnThisLevel = CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * skill.Theory;
				}
			}

			return switchedSomething;
		}

		/// <summary>
		/// Compares total theory experience with total practice experience, where a total is the
		/// cost of every level below the current one plus the leftover. With costs of 100 and 20:
		/// theory level 2 with 10 left totals 230, practice level 1 with 50 left totals 150, so the
		/// result is 80.
		/// </summary>
		int GetExpDiff(clSkillType Skill)
		{
			var skill = GetSkill(Skill);
			int Diff = skill.TheoryExp - skill.PracticeExp;
			for (int i = 0; i < skill.Theory; i++)
				Diff += CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * i;
			for (int i = 0; i < skill.Practice; i++)
				Diff -= CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * i;
			return Diff;
		}

		/// <summary>
		/// Uses the effective stat values, conditions included. A main stat of 5 and a secondary
		/// stat of 3 give 5 × 20 + 3 × 10 = 130.
		/// </summary>
		public int GetSkillExpBonus(clSkillType Skill)
		{
			return GetStatValue(Skill.MainStat) * 20 + GetStatValue(Skill.SecondaryStat) * 10;
		}
	}
}
