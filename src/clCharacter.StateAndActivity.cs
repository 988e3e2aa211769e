/*
 * Handles the character side of the game's hourly simulation: skill and craft experience, hunger,
 * stamina, energy, health and mood, and choosing and running the current activity. Most change
 * methods add a delta, clamp the stored value, and then swap the matching condition within its
 * group (food, rest or mood). Derived limits such as max stamina, max energy, carry capacity and
 * efficiency start from stat-based formulas, then RunScripts adjusts them by filling the Bonus and
 * Percent of a clScriptData. ManageFreeTime picks an Activity, and DoActivity carries it out on
 * each tick. DoActivity calls Eat, Sleep, Rest and the change methods and may start a chat. Random
 * choices go through DM.Roll over weighted clRollObj lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
	public partial class clCharacter:BaseObject,ISerializeBin,ILoggable
	{
        #region ConvertExp
        /// <summary>
        /// Convert exp from book or teacher
        /// </summary>
        public int ConvertExp(clSkillType Skill, int Quantity, bool Practice)
		{
			// GetExpDiff is read before the bonus is applied, so the cap below compares the
			// bonused amount against the raw gap to the next level.
			int ExpDiff = GetExpDiff(Skill); //Кол-во недостающего опыта до следующего уровня
			// Integer percent bonus on top of the base amount. With a bonus of 20, a Quantity of
			// 50 becomes 50 + 1000/100 = 60.
			Quantity += Quantity * GetSkillExpBonus(Skill) / 100; //Сначала бонус, потом ограничение на получение
			// Only practice is capped, and theory is returned uncapped. Of practice, only the part
			// above ExpDiff is scaled by the cap penalty percent. With ExpDiff 30, Quantity 60 and
			// a penalty of 50, the result is 30 + 30*50/100 = 45.
			if (Practice)
			{
				if (ExpDiff < Quantity) Quantity = ExpDiff + (Quantity - ExpDiff) * GetPracticeCapPenalty() / 100;
			}
			return Quantity;
		}

        /// <summary>
        /// Restore exp before bonuses. For example, we need to restore exp in book
        /// </summary>
        public int ReconvertExp(clSkillType Skill, int Quantity)
        {
            // Reverses the bonus added in ConvertExp. With a bonus of 20, 120 gives 100. With a
            // bonus of 150, 300 gives 120.
            return Quantity * 100 / (100 + GetSkillExpBonus(Skill));
        }
        #endregion

        #region AddExp
        /// <summary>
        /// Adding exp to character
        /// </summary>
        public bool AddCraftExp(clCraftType CraftType, int Theory, int Practice)
		{
			// Creates an empty craft record the first time a craft is seen, so the indexing below
			// always finds an entry.
			if (!Crafts.ContainsKey(CraftType.ID))
			{
				Crafts.Add(CraftType.ID, new clCraft() { CraftType = CraftType });
			}
			// Once a craft is learned it takes no more exp, and the method falls through to return
			// false.
			if (!Crafts[CraftType.ID].Learned)
			{
				Crafts[CraftType.ID].Exp += Theory;
				// Practice counts at half weight with integer division. Theory 10 and Practice 7
				// add 10 + 3 = 13.
				Crafts[CraftType.ID].Exp += Practice / 2;
				// The threshold is (Dificulty + 1) * EXP_FOR_LEVEL. Exp is clamped to exactly that
				// value, Learned is set and a proficiency log block is written. True is returned
				// only on the call that crosses it.
				if (Crafts[CraftType.ID].Exp >= (CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL)
				{
					Crafts[CraftType.ID].Exp = (CraftType.Dificulty + 1) * CONST.EXP_FOR_LEVEL;
					Crafts[CraftType.ID].Learned = true;
                    AddLogBlock(GameData.LogBlockTypes_Obj.ProficiencyGain, CraftType, 1);
					return true;
				}
			}
			// Also reached when the craft was already learned or the threshold was not reached.
			return false;
		}



        /// <summary>
        /// Feeds the craft first, if one is given, then the skill's theory and practice tracks. It
        /// snapshots the skill before and after in a clLogSkill so level gains can be reported. The
        /// log object is returned whichever reporting branch is taken.
        /// </summary>
        public clLogSkill AddExp(clSkillType SkillType, clCraftType CraftType, int Theory, int Practice, bool WriteLog = false)
		{

            if (CraftType != null)
            {
                AddCraftExp(CraftType, Theory, Practice);
            }

            // The clLogSkill is built from the skill before AddExpTheory and AddExpPractice run,
            // and AddChange then records the difference. Moving this below those calls would
            // report no change.
            clSkill Sk = GetSkill(SkillType);
			clLogSkill LogSkill = new clLogSkill(Sk);

			// Zero or negative amounts are skipped, so AddExp cannot remove experience.
			if (Theory > 0) AddExpTheory(SkillType, Theory);
			if (Practice > 0) AddExpPractice(SkillType, Practice);
			LogSkill.AddChange(Sk);

            // With WriteLog the full skill log is written. Otherwise only a level gain produces a
            // LevelUp block, and a gain without a level goes to the active quest's report if there
            // is one.
            if (WriteLog)
            {
                AddLogBlock(LogSkill);
            }
            else
            {
                if (LogSkill.TheoryLevelGain > 0 || LogSkill.PracticeLevelGain > 0)
                {
                    AddLogBlock(GameData.LogBlockTypes_Obj.LevelUp, LogSkill);
                }
                else
                    if (Quest != null && Quest.QuestReport != null)
                {
                    Quest.QuestReport.AddLogSkill(LogSkill, this);
                }
            }
			return LogSkill;
		}
		#endregion

		/// <summary>
		/// The cost of the next level grows linearly with the current level of the chosen track. At
		/// level 3 it is EXP_FOR_LEVEL + 3 * EXP_ADD_PER_LEVEL.
		/// </summary>
		public int GetExpForLevel(clSkillType SkillType, bool Practice)
		{//par1 - нужные умения
			clSkill Sk = GetSkill(SkillType);
			if (Practice) return CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * Sk.Practice;
			else return CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * Sk.Theory;
		}

		#region GetMaxStamina
		/// <summary>
		/// Calculates maximal stamina
		/// </summary>
		public int GetMaxStamina()
		{
			// The base value plus fixed amounts per point of Willpower and of Health.
			int Res = CONST.BASIC_STAMINA + GetStatValue(GameData.Stats_Obj.Willpower) *  CONST.STAMINA_WILLPOWER_BONUS + GetStatValue(GameData.Stats_Obj.Health) * CONST.STAMINA_HEALTH_BONUS;
			clScriptData Data = new clScriptData();
			// StaminaChange scripts add a flat Bonus first, and Percent is then applied to the
			// total including that bonus. A base of 100 with Bonus 20 and Percent 10 gives 120 +
			// 12 = 132. The scripts are rerun on every call.
			RunScripts(GameData.Abilities_Obj.StaminaChange, Data);
			Res += Data.Bonus;
			Res += Res * Data.Percent / 100;
			return Res;
		}
		#endregion

		/// <summary>
		/// Give name on character. Name gived depending n origin and gender
		/// </summary>
		public void GiveName()
		{
			// Collects weighted candidate names. A name qualifies when its gender is Any or
			// matches, and its origin is null or among the character's origins.
			var Collection = new List<clRollObj>();
			foreach (clCharacterName CN in GameData.CharacterNames)
			{
				// Process for gender accessing
				if (CN.Gender == Dictionary.Gender_Obj.Any || CN.Gender == Gender)
				{
					// Process if origin is null for find any gender name if is not any - none
					if (CN.Origin == null || Origin.Contains(CN.Origin))
					{
						Collection.Add(new clRollObj() { Object = CN, Possibility = CN.Possibility });
					}
				}
			}

			// If nothing qualifies, TrueName and Name keep their previous values.
			if (Collection.Count > 0)
			{
				// The collection holds only clCharacterName objects, so the as-cast gets back the
				// rolled name. Name is copied from it so both fields agree.
				TrueName = DM.Roll(Collection, false) as clCharacterName;
				Name = TrueName.Name;
			}
		}

        /// <summary>
        /// Check if character knows craft
        /// </summary>
        public bool HasCraft(clCraftType craft)
        {
            // An unknown craft and a known but not yet learned craft both give false.
            if (Crafts.ContainsKey(craft.ID))
            {
                if (Crafts[craft.ID].Learned)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetCraftExp(clCraftType craft)
        {
            // Returns partial exp even before the craft is learned, and 0 for a craft never seen.
            // Unlike AddCraftExp, it does not create a record.
            if (Crafts.ContainsKey(craft.ID))
            {
                return Crafts[craft.ID].Exp;

            }
            return 0;
        }

        #region MoodStuff
        /// <summary>
        /// Changing hunger. Option to eat
        /// </summary>
        public clConditionType ChangeHunger(int value)
        {
            // DoActivity passes negative values for work, so Hunger falls as the character gets
            // hungrier. The thresholds below are compared with <=, so the lowest matching band
            // wins.
            Hunger += value;
            // Hunger never goes below MAX_STARVING or above MAX_FOOD, and going above MAX_FOOD adds
            // Overeat.
            if (Hunger < CONST.MAX_STARVING)
            {
                Hunger = CONST.MAX_STARVING;
            }
            if (Hunger > CONST.MAX_FOOD)
            {
                Hunger = CONST.MAX_FOOD;
                AddCondition(GameData.Conditions_Obj.Overeat);
                // Overeat returns at once, so the Hungry and Starving conditions are not
                // reconsidered on this call.
                return GameData.Conditions_Obj.Overeat;
            }

            // Cond stays null when Hunger is above HUNGRY, which means no hunger condition is
            // wanted.
            clConditionType Cond = null;

            if (Hunger <= CONST.STARVING)
            {
                Cond = GameData.Conditions_Obj.Starving;
            }
            else
            {
                if (Hunger <= CONST.HUNGRY)
                {
                    Cond = GameData.Conditions_Obj.Hungry;
                }
            }

            // Scans from the end. If the wanted condition is already present it returns without
            // changes. Otherwise it removes the first Food-group condition it meets and stops, so
            // at most one is removed per call. Going backward keeps the indexes valid after the
            // removal.
            for (int i = Conditions.Count - 1; i >= 0; i--)  //Check conditions
            {
                if ((Conditions[i].ConditionType == Cond))
                {
                    return Cond;
                }
                else
                {
                    if (Conditions[i].ConditionType.ConditionGroup == GameData.ConditionGroups_Obj.Food)
                    {
                        RemoveCondition(Conditions[i]);
                        break;
                    }
                }
            }
            // A null Cond leaves the food group without a condition after the removal above.
            if (Cond != null)
            {
                AddCondition(Cond);
            }
            return Cond;
        }

        /// <summary>
        /// Changes stamina and generates fatique conditions
        /// </summary>
        public void ChangeStamina(int Value, BaseObject Cause = null)
		{

			Stamina += Value;
            // The requested delta is logged before clamping, so StatusLog sees Value even when the
            // clamp absorbs part of it.
            StatusLog.ChangeStamina(Cause, Value);
            // Clamps Stamina to [0, GetMaxStamina()]. Each GetMaxStamina call reruns the stamina
            // scripts.
            if (Stamina > GetMaxStamina())
			{
				Stamina = GetMaxStamina();
			}
			if (Stamina < 0)
			{
				Stamina = 0;
			}

			clConditionType Con = null;
			// The thresholds are integer percentages of the current maximum. With a max of 200 and
			// EXHAUSTED_STAMINA_PERCENT 20, any value below 40 is Exhausted. Tired is checked only
			// when the character is not exhausted.
			if (Stamina < GetMaxStamina() * CONST.EXHAUSTED_STAMINA_PERCENT / 100)
			{
				Con = GameData.Conditions_Obj.Exhausted;
			}
			else if (Stamina < GetMaxStamina() * CONST.TIRED_STAMINA_PERCENT / 100)
			{
				Con = GameData.Conditions_Obj.Tired;
			}

			// Same swap as in ChangeHunger but for the Rest group. It returns if the target
			// condition is present, otherwise it removes one Rest-group condition and then adds
			// Con when it is not null.
			for (int i = Conditions.Count - 1; i >= 0; i--)  //Проверка состояний
			{
				if ((Conditions[i].ConditionType == Con))
				{
					return;
				}
				else
				{
					if (Conditions[i].ConditionType.ConditionGroup == GameData.ConditionGroups_Obj.Rest)
					{
						RemoveCondition(Conditions[i]);
						break;
					}
				}
			}
			if (Con != null)
			{
				AddCondition(Con);
			}
		}

        /// <summary>
        /// Thin wrapper over ConditionSystem.Add. Power defaults to 0, and ChangeHealth passes -1
        /// to mark one lost health segment.
        /// </summary>
        public clCondition AddCondition(clConditionType ConditionType, int Power = 0)
        {
            return ConditionSystem.Add(ConditionType, Power);
        }

        /// <summary>
        /// Removes a specific condition instance through ConditionSystem, logging by default.
        /// </summary>
        public void RemoveCondition(clCondition Condition, bool bWriteLog = true )
        {
            ConditionSystem.Remove(Condition, bWriteLog);
        }

        /// <summary>
        /// Removes by type rather than by instance. GetMood uses it for NoRoom, and DoActivity uses
        /// it for Lonely.
        /// </summary>
        public void RemoveCondition(clConditionType ConditionType)
        {
            ConditionSystem.Remove(ConditionType);
        }

        /// <summary>
        /// Setup mood conditions according to mood value
        /// </summary>
        /// <returns>Returns new condition. Null - if mood condition not changed</returns>
        public clConditionType CheckMoodCondition()
        {
            // GetMood also adds or removes NoRoom as a side effect before the scripts run.
            int Mood = GetMood(); //calcs current mood level

            // Clamping keeps the lookup value within [MIN_MOOD, MAX_MOOD].
            if (Mood > CONST.MAX_MOOD)  //limit mood value
            {
                Mood = CONST.MAX_MOOD;
            }

            if (Mood < CONST.MIN_MOOD)
            {
                Mood = CONST.MIN_MOOD;
            }

            // The first entry whose inclusive [MinMood, MaxMood] range contains Mood is used. The
            // order of GameData.MoodConditions decides any overlap.
            foreach (clMoodCondition MC in GameData.MoodConditions)  //Find mood condition
            {
                if (MC.MinMood <= Mood)  //check mood
                {
                    if (MC.MaxMood >= Mood)
                    {
                        // Scans forward. It returns at once if the target condition is already
                        // present. Otherwise it takes the first CurrentMood-group condition
                        // straight out of the Conditions list and stops.
                        for (int i = 0; i < Conditions.Count; i++)  //Проверка состояний
                        {
                            if ((Conditions[i].ConditionType == MC.Condition))
                            {
                                return MC.Condition;
                            }
                            else
                            {
                                if (Conditions[i].ConditionType.ConditionGroup == GameData.ConditionGroups_Obj.CurrentMood)
                                {
                                    Conditions.Remove(Conditions[i]);
                                    break;
                                }
                            }
                        }

                        // For an entry with a null Condition, the old mood condition is still
                        // removed but nothing is added, and the foreach goes on to later entries.
                        if (MC.Condition != null)
                        {
                            // The new mood condition is added directly to the list as visible.
                            Conditions.Add(new clCondition() { ConditionType = MC.Condition, Visibility = eVisibility.Visible }); //Добавление состояния
                            return MC.Condition;
                        }
                    }
                }
            }

            // Also reached when a matching range has no condition and no later entry matches.
            return null;  //didn't find
        }

        public int GetMood()
        {
            int Res = 0; //Base mood level == 0

            // Keeps NoRoom in step with HasRoom on every mood read, so the mood scripts see the
            // current state.
            if (HasRoom)
            {
                if (GetCondition(GameData.Conditions_Obj.NoRoom) != null)
                {
                    RemoveCondition(GameData.Conditions_Obj.NoRoom);
                }
            }
            else
            {
                if (GetCondition(GameData.Conditions_Obj.NoRoom) == null)
                {
                    AddCondition(GameData.Conditions_Obj.NoRoom);
                }
            }

            // The scripts start from Bonus 0 and accumulate into it.
            clScriptData Data = new clScriptData() { CharacterMain = this, Bonus = 0 }; //Making script

            RunScripts(GameData.Events_Obj.MoodCheck, Data); //Run scripts for all mood conditions

            // The result is the script Bonus scaled by Percent. Bonus 40 with Percent 50 gives 20.
            // Res starts at 0, so this is the whole mood.
            Res += Data.Bonus * Data.Percent / 100; //value in percent

            return Res;
        }

        #endregion

        /// <summary>
        /// Returns the face parts of the item in the Dress slot that suit the character's gender
        /// and don't clash with the face's own parts. A clash counts if either side lists the other
        /// as restricted.
        /// </summary>
        public List<clFacePart> GetDressParts()
        {
            var res = new List<clFacePart>();
            // With nothing in the Dress slot, an empty list is returned.
            if (Equipment.ContainsKey(GameData.EquipmentSlots_Obj.Dress.ID))
            {
                foreach (var FP in Equipment[GameData.EquipmentSlots_Obj.Dress.ID].ItemType.FaceParts)
                {
                    if ((FP.Gender == Dictionary.Gender_Obj.Any) || (FP.Gender == Gender))
                    {
                        var can_load = true;
                        // The breaks leave only the inner restriction loop. The outer loop keeps
                        // going, but once can_load is false it is never set back to true.
                        foreach (var our_FP in Face.FaceParts)
                        {
                            foreach (var restricted_FP in FP.RestrictedParts)
                            {
                                if (restricted_FP == our_FP)
                                {
                                    can_load = false;
                                    break;
                                }
                            }

                            foreach (var restricted_FP in our_FP.RestrictedParts)
                            {
                                if (restricted_FP == FP)
                                {
                                    can_load = false;
                                    break;
                                }
                            }
                        }

                        if (can_load)
                        {
                            res.Add(FP);
                        }
                    }

                }
            }

            return res;
        }

        #region ChangeEnergy
        /// <summary>
        /// Changes character's energy and generates fatique conditions
        /// </summary>
        public void ChangeEnergy(int Value, bool bWriteLog = false, BaseObject Cause = null)
        {
            if (bWriteLog)
            {
                // When logged, the entry shows the requested Value, not the amount left after
                // clamping.
                AddLogObjects(GameData.LogIcons_Obj.EnergyPoint, Value);
            }
            Energy += Value;
            StatusLog.ChangeEnergy(Cause, Value);
            // The upper clamp uses GetMaxEnergy, which for the mage is the spire's limit.
            if (Energy > GetMaxEnergy())
            {
                Energy = GetMaxEnergy();
            }
            // Negative energy is a debt paid in health. Energy -3 calls ChangeHealth(-3 *
            // ENERGY_LACK_DAMAGE) before Energy is reset to 0 at the end.
            if (Energy < 0)
            {
                ChangeHealth(Energy * CONST.ENERGY_LACK_DAMAGE);
                // The lack-of-energy text is shown only outside battle.
                if (Quest == null || Quest.CurrentBattle == null)
                {
                    AddLogObjects(GameData.LogTexts_Obj.LackEnergy);
                }
                // A deeper debt makes SorcerersMigraine more likely. Higher Health and more
                // Concentration practice widen the random range it is compared against.
                if (DM.RandomOut(5 + GetStatValue(GameData.Stats_Obj.Health) + GetSkill(GameData.Skills_Obj.Concentration).Practice) < -Energy)
                {
                    AddCondition(GameData.Conditions_Obj.SorcerersMigraine);
                }
                Energy = 0;
            }
        }

        /// <summary>
        /// Return max energy depends of practice and enhancement
        /// </summary>
        /// <returns></returns>
        public int GetMaxEnergy()
        {
            // The mage's limit comes entirely from the spire, and MaxEnergy is ignored.
            if (this == SM.Mage)
            {
                return SM.Game.Spire.GetMaxEnergy();
            }
            // Concentration practice raises the base by a percentage. MaxEnergy 50,
            // ENERGY_FOR_PRACTICE 10 and practice 3 give 50 * 130 / 100 = 65.
            return MaxEnergy * (100 + CONST.ENERGY_FOR_PRACTICE * GetSkill(GameData.Skills_Obj.Concentration).Practice) / 100;
        }
        #endregion

        #region ChangeHealth
        /// <summary>
        /// THIS function should be used almost ALWAYS, when we need health point changes.  Param1 - value, Param2 - show text about health changes
        /// </summary>

        public void ChangeHealth(int Value, bool bWriteLog = false, BaseObject Cause = null)
        {
            if (bWriteLog)
            {
                // The log shows the change in display units, Value / HP_MULT.
                AddLogBlock(GameData.LogIcons_Obj.HealthPoint, Value / CONST.HP_MULT); //If you've changed, show it
            }

            // HP is the fill of the top health segment in internal units, from 0 to HEALTH_CAP.
            // GetHealthPoints counts the remaining Health - 1 segments as full.
            HP += Value;
            StatusLog.ChangeHealth(Cause, Value);

            clCondition HealthLackCondition = GetCondition(GameData.Conditions_Obj.HealthLack); //Check for health lack condition

            // Any HP below a full segment adds HealthLack if it is not already present.
            if (HP < CONST.HEALTH_CAP)
            {  //HP for limit. If Health lack - add condition
                if (HealthLackCondition == null)
                {
                    AddCondition(GameData.Conditions_Obj.HealthLack);
                }
            }

            // Dropping to 0 or below borrows one segment: HP gains HEALTH_CAP and HealthDamage is
            // added with power -1. With HEALTH_CAP 100, HP 20 and Value -50, HP goes to -30 and
            // then to 70. One segment is borrowed per call.
            if (HP <= 0) //If zero or less, one point of health damage is taken
            {
                HP += CONST.HEALTH_CAP;

                AddCondition(GameData.Conditions_Obj.HealthDamage, -1);
            }

            // On reaching a full segment, one lost segment is repaid if HealthDamage has negative
            // Power. Power rises by one, the surplus above HEALTH_CAP is kept in HP, and the
            // condition is removed at 0. Without damage, HP is clamped to the cap and HealthLack
            // is cleared.
            if (HP >= CONST.HEALTH_CAP)
            {  //Hp is 100%

                clCondition HealthBrokenCondition = GetCondition(GameData.Conditions_Obj.HealthDamage);
                if (HealthBrokenCondition != null && HealthBrokenCondition.Power < 0)
                {
                    HealthBrokenCondition.Power++;

                    if (HealthBrokenCondition.Power >= 0)
                    {
                        RemoveCondition(HealthBrokenCondition);
                    }
                    HP -= CONST.HEALTH_CAP;
                }
                else
                {
                    HP = CONST.HEALTH_CAP;

                    if (HealthLackCondition != null)
                    {
                        RemoveCondition(HealthLackCondition);
                    }
                }
            }

            // Only the mage keeps a health history, with one entry per game hour. A second change
            // in the same hour overwrites the last entry's health and adds to its damage. New
            // entries start only after START_HOUR, and with one entry or none a fresh entry is
            // added.
            if (SM.Mage == this) //Если это маг, то идёт запись в историю,
            {
                int CurrentHealth = GetHealthPoints();
                if (HealthHistory.Count > 1 && HealthHistory[HealthHistory.Count - 1].Hour == SM.Time)
                {
                    HealthHistory[HealthHistory.Count - 1].Health = CurrentHealth;
                    HealthHistory[HealthHistory.Count - 1].Damage += Value;
                }
                else
                    if (SM.Time > CONST.START_HOUR)
                    {
                        HealthHistory.Add(new clHealthItem(SM.Time, CurrentHealth, Value));
                    }
            }

        }

        /// <summary>
        /// Returns character's health points
        /// </summary>
        public int GetHealthPoints()
        {
            // Display health is the full segments below the top one plus the current fill. Health
            // 3, HEALTH_CAP 100, HP 40 and HP_MULT 10 give (200 + 40) / 10 = 24.
            return ((GetStatValue(GameData.Stats_Obj.Health) - 1) * CONST.HEALTH_CAP + HP) / CONST.HP_MULT;
        }

        public int CountHPDamage()
        {
            // Missing health in display units: whole segments lost per HealthDamage power, plus
            // the unfilled part of the top segment rounded up. Power -1, CAP 100, MULT 10 and HP
            // 75 give 10 + ceil(2.5) = 13.
            var res = 0;
            var healthBrokenCondition = GetCondition(GameData.Conditions_Obj.HealthDamage);
            if (healthBrokenCondition != null)
            {
                res = -healthBrokenCondition.Power * CONST.HEALTH_CAP / CONST.HP_MULT;
            }

            res += DM.CeilToInt((float)(CONST.HEALTH_CAP - HP) / CONST.HP_MULT);

            return res;
        }

        /// <summary>
        /// Return max health points
        /// </summary>
        /// <returns></returns>
        public int GetMaxHealthPoints()
        {
            // The Health stat times the segment size, in display units. With Health 3, CAP 100 and
            // MULT 10 it is 30.
            return GetStat(GameData.Stats_Obj.Health).Value * CONST.HEALTH_CAP / CONST.HP_MULT;
        }
        #endregion

        #region Fake
        /// <summary>
        /// Return character's are of addict resist
        /// </summary>
        public int GetAddictionResist()
        {
            // Returns 0 regardless of the character.
            return 0;
        }

        #endregion

        #region Relations
        /// <summary>
        /// Changes relation to Character, using param2. Checks for limits of relations changing
        /// </summary>
        public void ChangeRelations(clCharacter Character, int Value)
        {
            // An existing relation is shifted by Value and clamped to [-100, 100], and the method
            // returns on the first match.
            foreach (clRelation relationItem in Relations)
            {
                if (relationItem.Character == Character)
                {
                    relationItem.Love += Value;
                    if (relationItem.Love > 100)
                    {
                        relationItem.Love = 100;
                    }
                    if (relationItem.Love < -100)
                    {
                        relationItem.Love = -100;
                    }
                    return;
                }
            }
            // A first change creates the entry with Value as given, and the clamp applies from the
            // next change on.
            Relations.Add(new clRelation { Character = Character, Love = Value });
        }

        /// <summary>
        /// Returns relation value to Character. If they don't know each other, returns 0
        /// </summary>
        public int GetRelations(clCharacter Character)
        {
            // Returns the first matching entry's Love, or 0 if the two have no entry.
            foreach (var relationItem in Relations)
            {
                if (relationItem.Character == Character)
                {
                    return relationItem.Love;
                }
            }
            return 0;
        }
        #endregion

        public string MakeOriginText()
        {
            // The result starts with one space and each origin adds another before its text, so a
            // character with one origin gets two leading spaces.
            var res = " ";
            foreach (var origin in Origin)
            {
                // A non-empty female text is used for female characters, and Text otherwise.
                if ((Gender == Dictionary.Gender_Obj.Female) && !string.IsNullOrEmpty(origin.FemaleText))
                {
                    res += " " + origin.FemaleText;
                }
                else
                {
                    res += " " + origin.Text;
                }
            }

            // HomeLocation must be set, because its Name is read unconditionally. The travel tag
            // is replaced only when TravelLocation is set, otherwise it is left in the text.
            res = res.Replace(TAG_KEY.HomeLocation, HomeLocation.Name);
            if (TravelLocation != null)
            {
                res = res.Replace(TAG_KEY.TraveLocation, TravelLocation.Name);
            }

            res = res.Replace(TAG_KEY.CharacterName, Name);

            return res;
        }

        public string GetOriginName(clOrigin curOrigin)
        {
            string res;
            // Prefers a non-empty FemaleName for female characters, and Name otherwise.
            if ((Gender == Dictionary.Gender_Obj.Female) && !string.IsNullOrEmpty(curOrigin.FemaleName))
            {
                res = curOrigin.FemaleName;
            }
            else
            {
                res = curOrigin.Name;
            }

            // A missing name is logged and turned into an empty string so the tag replacements
            // below still run.
            if (res == null)
            {
                Log.AddLog("!! Wrong origin name in character " + Name);
                res = "";
            }

            // Same tag substitution as in MakeOriginText.
            res = res.Replace(TAG_KEY.HomeLocation, HomeLocation.Name);
            if (TravelLocation != null)
            {
                res = res.Replace(TAG_KEY.TraveLocation, TravelLocation.Name);
            }

            res = res.Replace(TAG_KEY.CharacterName, Name);

            return res;
        }

        public string GetOriginText(clOrigin curOrigin)
        {
            string res;
            // Prefers a non-empty FemaleText for female characters, and Text otherwise.
            if ((Gender == Dictionary.Gender_Obj.Female) && !string.IsNullOrEmpty(curOrigin.FemaleText))
            {
                res = curOrigin.FemaleText;
            }
            else
            {
                res = curOrigin.Text;
            }

            // A missing text is logged and replaced by an empty string before the tags are
            // substituted.
            if (res == null)
            {
                Log.AddLog("!! Wrong origin text in character " + Name);
                res = "";
            }

            res = res.Replace(TAG_KEY.HomeLocation, HomeLocation.Name);
            if (TravelLocation != null)
            {
                res = res.Replace(TAG_KEY.TraveLocation, TravelLocation.Name);
            }

            res = res.Replace(TAG_KEY.CharacterName, Name);

            return res;
        }

        #region Sleep
        /// <summary>
        /// This function calculates actual sleep wish
        /// </summary>
        public int GetSleepWish()
        {
            int Res = SleepWish;
            // The scripts receive the stored SleepWish in Bonus and may raise or lower it, and the
            // result replaces Res.
            clScriptData Data = new clScriptData() { Bonus = Res, CharacterMain = this };
            RunScripts(GameData.Events_Obj.SleepWishCheck, Data);
            Res = Data.Bonus;
            // Negative stamina adds to the wish. Stamina -15 adds 15.
            if (Stamina < 0)
            {//остаток стамины вычитается
                Res -= Stamina;
            }
            return Res;
        }
        #endregion

        #region Death
        /// <summary>
        /// Make effects for character dying
        /// </summary>
        public void Death()
        {
            // The mage's death ends the game at once. Any other character is recorded in SM.Dead,
            // logged, stripped of equipment and then banished, in that order.
            if (SM.Mage == this)
            {
                MainLogic.EndGame(GameData.GameEnds_Obj.MageDeath);
            }
            else
            {
                SM.Dead.Add(this); //Add to dead characters
                AddLogBlock(GameData.LogBlockTypes_Obj.Death, GameData.LogIcons_Obj.Dead);
                RemoveAllEquipment();
                Banish();
            }
        }
        #endregion

        #region Spell stuff
        public bool GetSpellSafety(clSpell spell, int dangerLevel = -1)
        {
            // A -1 danger level is replaced by the default before the check below.
            if (dangerLevel == -1)
            {
                dangerLevel = CONST.DEFAULT_DANGER_LEVEL;
            }
            float safetyValue;
            // Energy after paying the spell's cost, as a float, so a deficit shows as a negative
            // value.
            float remainingEnergy = Energy - spell.EnergyCost;
            if (remainingEnergy < 0)
            {
                // When the cost exceeds energy, safety is half of the health that would be left
                // after paying the debt at ENERGY_LACK_DAMAGE, as a fraction of max health. It is
                // floored at 0.
                safetyValue = 0f;
                safetyValue += (GetHealthPoints() + remainingEnergy * CONST.ENERGY_LACK_DAMAGE) / GetMaxHealthPoints() / 2;
                if (safetyValue < 0) safetyValue = 0f;
            }
            else
            {
                // With enough energy, safety is 0.5 plus the share of max energy left after the
                // cast.
                safetyValue = 0.5f + remainingEnergy / GetMaxEnergy();
            }
            int iSafetyValue = DM.FloorToInt(100f * safetyValue);
            if (dangerLevel != -1)
            {
                // The allowed danger grows as safety falls below 150 percent. At safety 100 and
                // DANGER_COEFF 10, maxFail is 5, so danger levels below 5 report unsafe.
                int maxFail = DM.FloorToInt((150f - iSafetyValue) / CONST.DANGER_COEFF);
                if (dangerLevel < maxFail)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// This function should be called whenever character casts a spell.
        /// </summary>
        public void CastSpell(clSpell Spell)
        {
            // A null spell is logged and ignored before any energy is spent.
            if (Spell == null)
            {
                Log.AddLog("!! Null spell cast");
                return;
            }

            bool bWriteLog = true;
            // Outside battle the cast is written to the living quarters log and the energy change
            // is logged too. In battle both stay quiet.
            if (Quest == null || Quest.CurrentBattle==null)
            {
                AddLogBlock(GameData.Rooms_Obj.LivingQuarters, GameData.LogIcons_Obj.CastSpell, Spell); //Text
            }
            else
            {
                bWriteLog = false;
            }

            // Goes through ChangeEnergy, so casting beyond the available energy turns into health
            // damage and may cause a migraine.
            ChangeEnergy(-Spell.EnergyCost, bWriteLog, Spell); //Надо ли логировать

            //Practice in spell
            UseSkill(Spell.Knowledge.SkillType, Spell.Knowledge.CraftType, Spell.Knowledge.SkillValue);

            //Practice in concentration
            int ExpDiff = CONST.FUNDAMENTAL_BASE_EXP + Spell.Knowledge.SkillValue * CONST.FUNDAMENTAL_LEVEL_DIVIDER / 100;
            // Concentration gains practice only, growing with the spell's SkillValue. A base of
            // 10, SkillValue 50 and a divider of 20 give 10 + 10 = 20.
            AddExp(GameData.Skills_Obj.Concentration, null, 0, ExpDiff);

            // The cast event fires last, after energy and experience are already updated.
            LogicEvents.DoCastSpell(this, Spell, null);
        }
        #endregion

        #region Efficiency
        public int GetEfficiency(List<clLogObject> Impact = null)
        {//Рассчёт эффективности работы персонажа (задания)

            #region Initializing

            //remove pain if Bandage used
            clScriptData PainData = new clScriptData();
            // PainPercentChange scripts produce a Percent that later scales penalties from
            // conditions that Painkiller can heal.
            RunScripts(GameData.Abilities_Obj.PainPercentChange, PainData);
            int Res = 0;
            #endregion

            #region GetRunScriptList

            // Runs each EfficiencyCheck ability mod and adds up their bonuses, recording each one
            // in Impact when a list is given. Bonus is reset to 0 after reading, so the next run
            // of the same mod starts fresh.
            foreach (clAbilityMod aM in GetRunScriptsList(GameData.Events_Obj.EfficiencyCheck))
            {
                aM.MakeAction();
                clConditionType lC = aM.Owner as clConditionType;
                if ((lC != null) && (lC.HealMethods.Contains(GameData.Abilities_Obj.Painkiller)))
                {
                    // Pain-type penalties are scaled by the pain percent. Bonus -20 at Percent 50
                    // becomes -10.
                    aM.AbilityData.Bonus = (aM.AbilityData.Bonus * PainData.Percent) / 100;
                }
                Res += aM.AbilityData.Bonus;
                if (Impact != null) Impact.Add(new clLogObject
                {
                    Obj = aM.Owner,
                    Value = aM.AbilityData.Bonus
                });
                aM.AbilityData.Bonus = 0;
            }
            #endregion

            #region Willpower research

            // Negative totals are made larger by low Willpower. Res -20 with Willpower 5 becomes
            // -20 * 125 / 100 = -25, and Impact records the extra -5 under Willpower.
            if (Res < 0) //remove some minus if willpower high  
            {
                int DifPercent = (10 - GetStatValue(GameData.Stats_Obj.Willpower)) * 5;  //45% if 1, 25% if 5, 5% if 9
                int value_to_add = Res;
                Res = (Res * (100 + DifPercent)) / 100;
                DifPercent = Res - value_to_add;
                if (Impact != null) Impact.Add(new clLogObject
                {
                    Obj = GameData.Stats_Obj.Willpower,
                    Value = DifPercent
                });
            }
            #endregion

            #region Draft Version !!! BE CAREFUL
            // The floor at -100 keeps the returned efficiency at 0 or above. A total of 0 maps to
            // 100.
            if (Res < -100)
            {
                Res = -100;
            }
            return Res + 100;
            #endregion

        }
        #endregion

        #region ExpStuff
        public int GetSkillPracticeExp(clSkillType SkillType, int NeedTheory)
        {
            // Linear in NeedTheory: SKILL_CHECK_EXP_BASE plus SKILL_CHECK_LEVEL_MULTIPLIER per
            // required level.
            return CONST.SKILL_CHECK_EXP_BASE + NeedTheory * CONST.SKILL_CHECK_LEVEL_MULTIPLIER;       //Return practice exp value, a 1st approximate value
        }
        #endregion

        public int GetCarryCapacity()
        {
            // Starts from a base plus an amount per Health point, lets CharCapacityCheck scripts
            // adjust it, and floors it at 0.
            clScriptData Data = new clScriptData()
            {
                Object = this,
                Bonus = CONST.CARRY_CAPACITY + GetStatValue(GameData.Stats_Obj.Health) * CONST.CARRY_PER_HEALTH
            };
            RunScripts(GameData.Events_Obj.CharCapacityCheck, Data);
            if (Data.Bonus < 0)
            {
                Data.Bonus = 0;
            }
            return Data.Bonus;
        }

        /// <summary>
        /// Returns 1 in case of  successfull eating, returns 0 if nothig to eat
        /// </summary>
        public int Eat()
        {
            #region Initializing
            // Later checks overwrite earlier ones, so DangerLevel rises from 2 to 5 as Hunger
            // falls. It is passed to the HungerChange abilities.
            int DangerLevel = 2;  //food restriction
            if (Hunger <= CONST.HUNGRY) DangerLevel = 3; //Смягчение
            if (Hunger <= CONST.STARVING) DangerLevel = 4;
            if (Hunger <= CONST.MAX_STARVING) DangerLevel = 5;

            var AbilityList = GetAbilityList(GameData.Abilities_Obj.HungerChange, //Запуск скриптов так-то
                new clScriptData() { CharacterMain = this, Target = this, DangerLevel = DangerLevel });
            // Picks the food ability that best covers the character's current needs.
            clAbilityMod CurrentAbility = ChooseRightAbility(AbilityList);
            #endregion

            #region In case of eating (it's big and complicated )
            // With no usable ability, DoNoFood fires and 0 tells the DoActivity loop to stop
            // eating.
            if (CurrentAbility == null)
            {
                LogicEvents.DoNoFood(this);
                return 0;
            }
            if (CurrentAbility.AbilityData.Item != null)
            {
                // An ability whose item has a quantity of exactly 1 is taken out of the candidate
                // list before it is used.
                if (CurrentAbility.AbilityData.Item.Quantity == 1)
                {
                    AbilityList.Remove(CurrentAbility);
                }
            }
            CurrentAbility.MakeAction(); //Лог для еды там написан внутри.
            return 1;
            #endregion

        }

        /// <summary>
        /// Выбор правильной способности персонажа, чтобы компенсировать то, что ему недостаёт. Приоритетность вещей и прочих способностей для каждого перса разная, ВАЖЕН!!!      
        /// </summary>
        public clAbilityMod ChooseRightAbility(List<clAbilityMod> abilities)
        {
            // An empty list gives null, which Eat treats as having no food.
            if (abilities.Count == 0)
            {
                return null;
            }

            #region Signs
            //Методы, имеющие отрицательные значения это плохо, а положительные - хорошо. Значит здоровье у нас в -, значит ему нужен чел, который ПОЛОЖИТЕЛЬНО влияет на здоровье!
            int HealthSign = (CONST.HEALTH_CAP - HP) / CONST.HP_MULT;
            if (HealthSign < 0)
            {
                HealthSign = 0;
            }

            // The stamina need is the shortfall below STAMINA_LIMIT percent of max stamina.
            int StaminaSign = GetMaxStamina() * CONST.STAMINA_LIMIT / 100 - Stamina;
            if (StaminaSign < 0)
            {
                StaminaSign = 0;
            }

            // How far mood is below BadMood's upper bound. GetMood here also updates NoRoom.
            int MoodSign = GameData.MoodConditions_Obj.BadMood.MaxMood - GetMood();
            if (MoodSign < 0)
            {
                MoodSign = 0;
            }

            int EnergySign = 0;
            // For other characters the energy need is the shortfall below ENERGY_LIMIT percent.
            // For the mage it is the negated spire income, so only a net loss counts.
            if (this != SM.Mage)
            {
                EnergySign = GetMaxEnergy() * CONST.ENERGY_LIMIT / 100 - Energy;
            }
            else
            {
                EnergySign = -MainLogic.GetSpireEnergyIncome();
            }
            if (EnergySign < 0)
            {
                EnergySign = 0;
            }
            #endregion

            #region Priority
            foreach (var ability in abilities)
            {
                // A positive effect scores best when its Power matches the need. For health, a
                // need of 5 with Power 5 adds 50, Power 8 adds (5 - 3) * 10 = 20, and Power 15
                // adds -50. Weights are 10 for health, 2 for stamina, 4 for energy and 1/5 for
                // mood. Priority is added to, not reset.
                foreach (var item in ability.Owner.AbItems)
                {
                    if (item.Ability == GameData.Abilities_Obj.HealthImpact)
                    {
                        if (item.Power > 0)
                        {
                            if (HealthSign > 0)
                            {
                                ability.Priority += (HealthSign - System.Math.Abs(HealthSign - item.Power)) * 10;
                            }
                            else
                            {
                                ability.Priority -= 10;
                            }
                        }
                        else
                        {
                            // A negative health effect lowers priority by its size plus the
                            // current need, times 10.
                            ability.Priority += (item.Power - HealthSign) * 10; // negative
                        }
                    }

                    if (item.Ability == GameData.Abilities_Obj.StaminaChange)
                    {
                        if (item.Power > 0)
                        {
                            if (StaminaSign > 0)
                            {
                                ability.Priority += (StaminaSign - System.Math.Abs(StaminaSign - item.Power)) * 2;
                            }
                            else
                            {
                                ability.Priority -= 5;
                            }
                        }
                        else
                        {
                            // A negative stamina effect lowers priority by its size plus the
                            // current need, times 2.
                            ability.Priority += (item.Power - StaminaSign) * 2; // negative
                        }
                    }

                    if ((item.Ability == GameData.Abilities_Obj.MoodChange) || (item.Ability == GameData.Abilities_Obj.Drunkiness))
                    {
                        if (MoodSign > 0)
                        {
                            ability.Priority += (MoodSign - System.Math.Abs(MoodSign - item.Priority)) / 5;
                        }
                        else
                        {
                            ability.Priority -= 5;
                        }
                    }

                    if (item.Ability == GameData.Abilities_Obj.EnergyChange && item.Power > 0)
                    {
                        if (EnergySign > 0)
                        {
                            ability.Priority += (EnergySign - System.Math.Abs(EnergySign - item.Power)) * 4;
                        }
                        else
                        {
                            ability.Priority -= 5;
                        }
                    }
                }

                // A spell offers mood worth 30 per point of skill interest. Positive interest
                // helps by min(need, offer) / 5 when mood is low. With zero or negative interest,
                // MoodSign 10 and interest -1 subtract (10 + 30) / 5 = 8.
                if (ability.AbilityData.Spell != null)      //CAST SPELL BY MOOD
                {
                    var skillInterest = GetSkill(ability.AbilityData.Spell.Knowledge.SkillType).Interest;
                    var spellMood = skillInterest * 30;
                    if (spellMood > 0)
                    {
                        if (MoodSign > 0)
                        {
                            ability.Priority += DM.GetMin(MoodSign, spellMood) / 5;
                        }
                    }
                    else
                    {
                        ability.Priority -= (MoodSign - spellMood) / 5;
                    }
                }

                // Items add their storage space, floored, so bulkier items rank higher.
                if (ability.AbilityData.Item != null)      //For books
                {
                    var space = DM.FloorToInt(ability.AbilityData.Item.ItemType.StorageSpace);
                    ability.Priority += space;
                }
            }
            #endregion

            #region Compare
            // Shuffling before the stable descending sort breaks ties randomly.
            DM.Shuffle(abilities);
            abilities = abilities.OrderByDescending(x => x.Priority).ToList();
            return abilities[0];
            #endregion
        }

        /// <summary>
        /// Персонаж ищет подходящую работу, которая выбираетсья псевдо-рандомно, с учётом приоритета, интереса и т.д.
        /// </summary>
        public bool FindWork(List<clQuest> Quests)
        {
            var res = false;

            var collection = new List<clRollObj>();

            foreach (clQuest quest in Quests)
            {
                // Only quests whose group includes this character and that are available to it are
                // considered.
                if (quest.WholeGroup.Contains(this) && quest.IsAvailable(this))
                {
                    if (this == SM.Mage)
                    {
                        // The mage skips quests whose mage time is used up.
                        if (quest.MageTimeUsed >= quest.MageTime)
                        {
                            continue;
                        }
                    }

                    // The weight is 10 plus 10 per priority point plus 3 per interest point in the
                    // quest's skill. Priority 2 with interest 3 gives 10 + 20 + 9 = 39.
                    int possibility = 10 + quest.Priority * 10;

                    clSkillType questSkill = quest.GetSkill();

                    if (questSkill != null)
                    {
                        possibility += GetSkill(questSkill).Interest * 3;
                    }
                    var craftSkill = quest.GetCraft();
                    // For Teach quests, characters outside Group1 gain the first Group1 member's
                    // Charisma minus half of MAX_STAT.
                    if (quest.QuestType == GameData.QuestTypes_Obj.Teach)
                    {
                        if (!quest.Group1.Contains(this))
                            possibility += quest.Group1[0].GetStatValue(GameData.Stats_Obj.Charisma) - CONST.MAX_STAT / 2;
                        // A mage in Group1 doubles the weight while mage time remains, otherwise
                        // the weight is set to 0.
                        if (quest.Group1.Contains(SM.Mage))
                        {
                            if (quest.MageTimeUsed < quest.MageTime)
                            {
                                possibility *= 2; //Well just because he is a mage
                            }
                            else
                            {
                                possibility = 0; //If mage-teacher make no time - no quest for anyone else
                            }
                        }
                    }


                    // Raised to at least 1, so every eligible quest keeps some chance.
                    if (possibility < 1)
                    {
                        possibility = 1;
                    }

                    collection.Add(new clRollObj() { Object = quest, Possibility = possibility });
                }
            }

            if (collection.Count > 0)
            {
                // Quest is set before Assign runs and stays set whatever Assign returns. The
                // method returns Assign's result.
                Quest = DM.Roll(collection, false) as clQuest;
                res = Quest.Assign(this);
            }

            return res;
        }

        #region Rest
        /// <summary>
        /// Characters get stamina for rest
        /// </summary>
        public void Rest()
        {
            var restHealth = true;

            // Each rest restores one internal health unit, tagged to the Rest task.
            ChangeHealth(1, false, GameData.Tasks_Obj.Rest);

            if (restHealth)
            {
                // Stamina is restored by STAMINA_FOR_REST through ChangeStamina, which also
                // updates the Tired and Exhausted conditions.
                ChangeStamina(CONST.STAMINA_FOR_REST, GameData.Tasks_Obj.Rest);
            }
            // Rest is logged only in the tower and only for characters not in SM.Idlers.
            if (IsInTower())
            {
                if (!SM.Idlers.Contains(this))
                {
                    SM.GameLog.AddLogBlock(GameData.Rooms_Obj.LivingQuarters, this, GameData.LogIcons_Obj.Rest);
                }
            }
            // The Rest condition is added on every call.
            AddCondition(GameData.Conditions_Obj.Rest);
        }
        #endregion

        #region Managing idle character

        /// <summary>
        /// Set what character would do in his free time unless it don't go to sleep, rest or stay idle
        /// </summary>
        public void ManageFreeTime()
        {
            // A sleeping character who still wants to sleep keeps sleeping, and nothing is
            // changed.
            if ((Activity == GameData.Tasks_Obj.Sleep) && (GetSleepWish() > 0))
            {
            }
            else
            {
                // Eating takes precedence over sleep, rest and healing.
                if (IsWantToEat())
                {
                    Activity = GameData.Tasks_Obj.Eat;
                }
                else
                {
                    var canHeal = true;
                    var SleepWish = GetSleepWish();
                    // When the character is exhausted but not sleepy, a SleepHeal decision is
                    // made, and canHeal blocks a second decision this call.
                    if (SleepWish < CONST.SLEEPY_CONDITION)
                    {
                        if (GetCondition(GameData.Conditions_Obj.Exhausted) != null)
                        {
                            MakeDecision(GameData.Abilities_Obj.SleepHeal, this);
                            canHeal = false;
                        }
                    }
                    // At SLEEPY_CONDITION or above the character sleeps, first deciding on
                    // SleepHeal if HealthDamage is present. Otherwise it rests or, when a healing
                    // status is set, heals.
                    if (SleepWish >= CONST.SLEEPY_CONDITION)
                    {
                        if (GetCondition(GameData.Conditions_Obj.HealthDamage) != null & canHeal)
                        {
                            MakeDecision(GameData.Abilities_Obj.SleepHeal, this);
                        }

                        Activity = GameData.Tasks_Obj.Sleep;
                    }
                    else
                    {
                        if (HealingStatus == eHealingStatus.None)
                        {
                            Activity = GameData.Tasks_Obj.Rest;
                        }
                        else
                        {
                            Activity = GameData.Tasks_Obj.Heal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ОСНОВНОЙ шедулер персонажа 
        /// </summary>
        public void DoActivity()
        {
            // A sleeping character does only Sleep this tick. Sleep wish, eating, work costs and
            // chat run only on waking ticks.
            if (Activity == GameData.Tasks_Obj.Sleep)
            {
                Sleep();
            }
            else
            {
                #region Initializing
                // The wish to sleep rises by one each waking tick.
                SleepWishChange(1);  //Desire to sleep rises
                // The first waking tick after sleep sets a positive SleepTime to 0, and later
                // ticks count it down, so a negative value counts waking ticks.
                if (SleepTime > 0)
                {
                    SleepTime = 0;
                }
                else
                {
                    SleepTime--;
                }
                #endregion

                #region Eat
                if (Activity == GameData.Tasks_Obj.Eat)
                {
                    int EatTimes = 0; //Prohibits endless cycle
                    // Eats repeatedly until the character is no longer hungry or Eat finds
                    // nothing. EatTimes counts the successful meals.
                    while (IsWantToEat() && Eat() > 0)
                    {
                        EatTimes++;
                    }
                    // If no meal succeeded, the activity falls back the same way ManageFreeTime
                    // chooses. Rest and Heal are checked further down, so they still run this
                    // tick, while Sleep starts next tick.
                    if (EatTimes == 0)
                    {

                        if (GetSleepWish() >= CONST.SLEEPY_CONDITION)
                        {
                            Activity = GameData.Tasks_Obj.Sleep;
                        }
                        else
                        {
                            if (HealingStatus == eHealingStatus.None)
                            {
                                Activity = GameData.Tasks_Obj.Rest;
                            }
                            else
                            {
                                Activity = GameData.Tasks_Obj.Heal;
                            }
                        }
                    }
                }
                #endregion

                if (Activity == GameData.Tasks_Obj.Work)
                {
                    // Work costs hunger and stamina per the quest type, or the defaults when there
                    // is no quest.
                    if (Quest != null)
                    {
                        ChangeHunger(-Quest.QuestType.HungerPerHour);
                        ChangeStamina(-Quest.QuestType.StaminaPerHour, Quest.QuestType);
                    }
                    else
                    {
                        ChangeHunger(-CONST.HUNGER_FOR_WORK);
                        ChangeStamina(-CONST.STAMINA_FOR_WORK, GameData.Tasks_Obj.Work);
                    }
                }

                if (Activity == GameData.Tasks_Obj.Rest)
                {
                    Rest();
                }

                // Healing restores stamina only. Unlike Rest, it gives no health and no Rest
                // condition.
                if (Activity == GameData.Tasks_Obj.Heal)
                {
                    ChangeStamina(CONST.STAMINA_FOR_REST, GameData.Tasks_Obj.Rest);
                }
                ChatInterval++;
                // The chance of chatting grows by 10 out of 100 for each tick counted in
                // ChatInterval.
                if (DM.RandomOut(100) < ChatInterval * 10)
                {
                    var collection = new List<clRollObj>();
                    // Without a quest, other characters without a quest are the candidates. With a
                    // quest, the others in both quest groups are.
                    if (Quest == null)
                    {
                        foreach (clCharacter character in SM.Characters)
                        {
                            if ((character.Quest == null) && (character != this))
                            {
                                // The weight is 3 + Charisma + relation, but never below 3.
                                // Charisma 4 with relation -20 gives 3.
                                collection.Add(new clRollObj()
                                {
                                    Object = character,
                                    Possibility = DM.GetMax(3,
                                        3 + character.GetStatValue(GameData.Stats_Obj.Charisma) +
                                        GetRelations(character))
                                });
                            }
                        }
                    }
                    else
                    {
                        foreach (clCharacter character in Quest.Group1)
                        {
                            if (character != this)
                            {
                                collection.Add(new clRollObj()
                                {
                                    Object = character,
                                    Possibility = DM.GetMax(3,
                                        3 + character.GetStatValue(GameData.Stats_Obj.Charisma) +
                                        GetRelations(character))
                                });
                            }
                        }

                        foreach (clCharacter character in Quest.Group2)
                        {
                            if (character != this)
                            {
                                collection.Add(new clRollObj()
                                {
                                    Object = character,
                                    Possibility = DM.GetMax(3,
                                        3 + character.GetStatValue(GameData.Stats_Obj.Charisma) +
                                        GetRelations(character))
                                });
                            }
                        }
                    }

                    if (collection.Count > 0)
                    {
                        clCharacter person = DM.Roll(collection, false) as clCharacter;
                        if (person != null)
                        {
                            MainLogic.Chat(this, person);
                        }
                    }
                }
                // Lonely is added once ChatInterval reaches MOOD_CHAT_INTERVAL_DROP and removed
                // when it falls below again.
                if (GetCondition(GameData.Conditions_Obj.Lonely) == null)
                {
                    if (ChatInterval >= CONST.MOOD_CHAT_INTERVAL_DROP)
                    {
                        AddCondition(GameData.Conditions_Obj.Lonely);
                    }
                }
                else
                {
                    if (ChatInterval < CONST.MOOD_CHAT_INTERVAL_DROP)
                    {
                        RemoveCondition(GameData.Conditions_Obj.Lonely);
                    }
                }
            }
        }

        #endregion
    }
}
