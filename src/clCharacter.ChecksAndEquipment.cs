/*
 * Handles a character's sleep recovery, skill and stat checks, equipment slots, appetite, log
 * routing, quest odds, banishment and damage soaking. Each check works out a chance through
 * GetSkillChance or GetStatChance, which fold in ability modifiers from GetRunScriptsList, then
 * compares it with DM.RandomOut(100) and can record the result in a log block. Skill checks then
 * pass the result to UseSkill for practice experience. The log helpers write to the current Quest
 * when there is one and to SM.GameLog otherwise. Equipment is a dictionary keyed by slot ID, and
 * each equipped item's InUse points back to the wearer; the add and remove methods update both
 * sides together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        #region Sleep
        /// <summary>
        /// One sleep tick. Quality starts at 50, or 100 with a room inside the tower.
        /// SleepComfortCheck scripts adjust it, and it then scales both the energy and the stamina
        /// gain.
        /// </summary>
        public void Sleep()
        {
            // A negative counter is reset so the hour term below, which uses DM.GetMin(SleepTime,
            // CONST.MAX_SLEEP_TIME_BONUS), never starts below zero.
            if (SleepTime < 0) SleepTime = 0;

            SleepWishChange(-2);

            int sleepQuality = 50;

            if (HasRoom && IsInTower())
            {
                sleepQuality = 100;
            }

            clScriptData CallData = new clScriptData() { CharacterMain = this, Bonus = sleepQuality };
            RunScripts(GameData.Events_Obj.SleepComfortCheck, CallData);

            // Scripts can change both Bonus and Percent. For example, Bonus 100 with Percent 50
            // gives 50, which survives the clamp and adds BadSleep.
            sleepQuality = CallData.Bonus * CallData.Percent / 100;

            if (sleepQuality < 20) sleepQuality = 20;
            if (sleepQuality > 100) sleepQuality = 100;
            // The BadSleep test runs after the clamp, so the floor of 20 still counts as bad
            // sleep.
            if (sleepQuality < 60) AddCondition(GameData.Conditions_Obj.BadSleep);

            // The hour bonus is a share of GetMaxEnergy(), and the whole sum is then scaled by
            // quality. Integer division can bring a small result to 0, so the next line raises it
            // to 1.
            int gain = (CONST.ENERGY_FOR_SLEEP + CONST.ENERGY_FOR_SLEEP_HOUR_BONUS * DM.GetMin(SleepTime, CONST.MAX_SLEEP_TIME_BONUS) * GetMaxEnergy() / 100) * sleepQuality / 100;
            if (gain < 1) gain = 1;

            if (IsInTower()) SM.GameLog.AddLogBlock(GameData.Rooms_Obj.LivingQuarters, this, GameData.LogIcons_Obj.Sleep);
            // SM.Mage gets no energy from sleep but still gets the stamina gain below.
            if (this != SM.Mage)
            {
                ChangeEnergy(gain, false, GameData.Tasks_Obj.Sleep);
            }

            // Stamina uses the same hour term and quality but has no floor, so integer division
            // can make the gain 0.
            ChangeStamina((CONST.STAMINA_FOR_SLEEP + CONST.STAMINA_FOR_SLEEP_HOUR_BONUS * DM.GetMin(SleepTime, CONST.MAX_SLEEP_TIME_BONUS)) * sleepQuality / 100, GameData.Tasks_Obj.Sleep);

            // The counter rises after the gains, so the first sleep uses an hour term built from
            // SleepTime 0.
            SleepTime++;
        }

        /// <summary>
        /// The wish is floored at -SLEEPY_CONDITION. The Sleepy test reads GetSleepWish() rather
        /// than the raw field, and it adds the condition only when it is absent and removes it only
        /// when it is present, so it never stacks.
        /// </summary>
        public void SleepWishChange(int Value)
        {
            SleepWish += Value;
            if (SleepWish < -CONST.SLEEPY_CONDITION) SleepWish = -CONST.SLEEPY_CONDITION;
            if (GetSleepWish() >= CONST.SLEEPY_CONDITION)
            {
                if (GetCondition(GameData.Conditions_Obj.Sleepy) == null)
                    AddCondition(GameData.Conditions_Obj.Sleepy);
            }
            else
            {
                if (GetCondition(GameData.Conditions_Obj.Sleepy) != null)
                    RemoveCondition(GameData.Conditions_Obj.Sleepy);
            }
        }

        /// <summary>
        /// Linear scan that returns the first condition of the type, or null.
        /// </summary>
        public clCondition GetCondition(clConditionType CondType)
        {
            foreach (clCondition c in Conditions)
                if (c.ConditionType == CondType) return c;
            return null;
        }

        /// <summary>
        /// True when there is no quest, when the quest type has TaskFlag, or when the quest is
        /// listed in SM.OldQuests. Only an active quest without TaskFlag counts as being away.
        /// </summary>
        public bool IsInTower()
        {
            if (Quest == null || Quest.QuestType.TaskFlag)
            {
                return true;
            }
            else if (SM.OldQuests.Contains(Quest))
            {
                return true;
            }
            return false;
        }

        public void UpdateKnowledge()
        {
            foreach (clSpell Spell in GameData.Spells)
            {
                // A spell is learned only when it has CastTime 0, theory meets its skill value, it
                // is not already known, and MainLogic has knowledge of it above level 0. The
                // Contains test keeps repeated calls from adding a spell twice.
                if (Spell.CastTime == 0 && GetSkill(Spell.Knowledge.SkillType).Theory >= Spell.Knowledge.SkillValue && !KnownSpells.Contains(Spell)
                    && MainLogic.GetKnowledge(Spell.Knowledge) != null && MainLogic.GetKnowledge(Spell.Knowledge).Level > 0)
                {
                    KnownSpells.Add(Spell);
                    Log.AddLog(Name + " изучил заклинание " + Spell.Knowledge.Name);
                }
            }
        }
        #endregion

        #region Skills
        public bool IsTheoryCapReached(clSkillType Skill)
        {
            return false;
        }

        /// <summary>
        /// The practice cap counts as reached exactly when GetExpDiff returns zero.
        /// </summary>
        public bool IsPracticeCapReached(clSkillType Skill)
        {
            return GetExpDiff(Skill) == 0;
        }

        public int GetTheoryCapPenalty()
        {
            // Five per Memory point; for example, Memory 4 gives 20.
            return GetStatValue(GameData.Stats_Obj.Memory) * 5;
        }

        public int GetPracticeCapPenalty()
        {
            // Integer arithmetic, so Intuition 3 gives 15 / 2 = 7.
            return GetStatValue(GameData.Stats_Obj.Intuition) * 5 / 2;
        }

        /// <summary>
        /// Adds the cost of THEORY_LEVEL_CAP levels, starting at the current practice level. With a
        /// cap of 2, practice 3, EXP_FOR_LEVEL 100 and EXP_ADD_PER_LEVEL 10, the limit is (100 +
        /// 30) + (100 + 40) = 270.
        /// </summary>
        public int GetTheoryExpLimit(clSkillType SkillType)
        {
            int expLimit = 0;
            int practiceLevel = GetSkill(SkillType).Practice;
            for (int i = 0; i < CONST.THEORY_LEVEL_CAP; i++)
            {
                expLimit += CONST.EXP_FOR_LEVEL + CONST.EXP_ADD_PER_LEVEL * (practiceLevel + i);
            }
            return expLimit;
        }

        /// <summary>
        /// Negative requirements become 0. The log object exists only when bWriteLog is set, and
        /// GetSkillChance fills it in. UseSkill runs either way.
        /// </summary>
        public bool CheckSkill(clSkillType SkillType, clCraftType Craft, int Value, bool bWriteLog = true, params IAbility[] Abilities)
        {
            clLogSkillCheck skillCheck = null;

            if (Value < 0) Value = 0;

            if (bWriteLog)
            {
                skillCheck = new clLogSkillCheck();
                skillCheck.SkillType = SkillType;
            }

            int chance = GetSkillChance(SkillType, Value, skillCheck, Abilities);
            // Success means the chance exceeds DM.RandomOut(100).
            bool Result = chance > DM.RandomOut(100);

            if (bWriteLog)
            {
                skillCheck.Chance = chance;
                skillCheck.Result = Result;

                AddLogBlock(skillCheck);
            }

            // Only a failed roll divides the experience by SKILL_FAIL_PENALTY.
            UseSkill(SkillType, Craft, Value, Result);

            return Result;
        }

        /// <summary>
        /// Overload driven by a check definition. It always logs and takes the craft type for
        /// experience from SkillCheck.CraftType.
        /// </summary>
        public bool CheckSkill(clSkillCheckType SkillCheck, int Value)
        {
            if (Value < 0) Value = 0;

            clLogSkillCheck skillCheck = new clLogSkillCheck();
            skillCheck.SkillType = SkillCheck.SkillType;
            skillCheck.SkillCheck = SkillCheck;

            // Passing a null Ability to the params parameter would build a one-element array
            // holding null, so the null case calls the overload without abilities.
            int chance = SkillCheck.Ability != null ? GetSkillChance(SkillCheck.SkillType, Value, skillCheck, SkillCheck.Ability) : GetSkillChance(SkillCheck.SkillType, Value, skillCheck);

            bool Result = chance > DM.RandomOut(100);

            skillCheck.Chance = chance;
            skillCheck.Result = Result;

            AddLogBlock(skillCheck);

            UseSkill(SkillCheck.SkillType, SkillCheck.CraftType, Value, Result);

            return Result;
        }

        /// <summary>
        /// Each modifier's Power lowers the required theory. If theory is still short, the method
        /// returns 0 straight away, skipping the SKILL_SUCCES_CHANCE_MIN floor and the efficiency
        /// record. Otherwise the practice and theory margins are added, then efficiency minus 100,
        /// so an efficiency of 100 changes nothing. For example, NeedTheory 5 with a modifier of 2
        /// becomes 3; theory 4 and practice 6 then add 3 practice steps and 1 theory step.
        /// </summary>
        public int GetSkillChance(clSkillType SkillType, int NeedTheory, clLogSkillCheck SkillCheck = null, params IAbility[] Abilities)
        {
            clSkill mageSkill = GetSkill(SkillType);

            if (SkillCheck != null)
            {
                SkillCheck.SkillCheckLevel = NeedTheory;
                SkillCheck.TheoryLevel = mageSkill.Theory;
                SkillCheck.PracticeLevel = mageSkill.Practice;
            }

            int chance = CONST.SKILL_SUCCESS_CHANCE_BASIC;

            List<clAbilityMod> modifiers = GetRunScriptsList(Abilities);
            foreach (clAbilityMod mod in modifiers)
            {
                int modPower = mod.AbilityItem.Power;
                NeedTheory -= modPower;

                // Each modifier's action runs whenever a chance is computed, including the
                // previews from GetQuestChance.
                mod.MakeAction(null);
                if (SkillCheck != null)
                {
                    // The logged requirement is lowered the same way as NeedTheory, so the log
                    // shows the level actually tested.
                    SkillCheck.SkillCheckLevel -= modPower;
                    SkillCheck.PracticeImpact.Add(new clLogObject() { Obj = mod.Owner, Value = modPower });
                }
            }

            if (mageSkill.Theory < NeedTheory)
                return 0;

            chance += (mageSkill.Practice - NeedTheory) * CONST.SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL;
            chance += (mageSkill.Theory - NeedTheory) * CONST.SKILL_SUCCES_CHANCE_PER_THEORY_LVL;

            // GetEfficiency gets the log's EfficiencyImpact list only when logging, and null
            // otherwise.
            int efficiency = GetEfficiency(SkillCheck != null ? SkillCheck.EfficiencyImpact : null);

            chance += efficiency - 100;

            if (chance < CONST.SKILL_SUCCES_CHANCE_MIN) chance = CONST.SKILL_SUCCES_CHANCE_MIN;

            if (SkillCheck != null)
            {
                SkillCheck.Efficiency = efficiency;
            }

            return chance;
        }

        /// <summary>
        /// Same formula without the theory gate, the minimum floor, the modifier actions or the
        /// log, so the result can be negative. DiffTheory is the reduced requirement minus theory;
        /// a positive value is the shortfall.
        /// </summary>
        public int GetSkillChanceWithoutFail(clSkillType SkillType, int NeedTheory, out int DiffTheory, params IAbility[] Abilities)
        {
            clSkill mageSkill = GetSkill(SkillType);

            int chance = CONST.SKILL_SUCCESS_CHANCE_BASIC;

            List<clAbilityMod> modifiers = GetRunScriptsList(Abilities);
            foreach (clAbilityMod mod in modifiers)
            {
                int modPower = mod.AbilityItem.Power;
                NeedTheory -= modPower;
            }

            DiffTheory = NeedTheory - mageSkill.Theory;

            chance += (mageSkill.Practice - NeedTheory) * CONST.SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL;
            chance += (mageSkill.Theory - NeedTheory) * CONST.SKILL_SUCCES_CHANCE_PER_THEORY_LVL;

            int efficiency = GetEfficiency();
            chance += efficiency - 100;

            return chance;
        }

        public void UseSkill(clSkillType SkillType, clCraftType CraftType, int NeedTheory, bool Success = false)
        {
            int SkillPracticeExp = GetSkillPracticeExp(SkillType, NeedTheory);
            // Integer division, so small failed gains can drop to 0.
            if (!Success) SkillPracticeExp = SkillPracticeExp / CONST.SKILL_FAIL_PENALTY;

            // Only practice experience is granted; the theory amount passed is 0.
            AddExp(SkillType, CraftType, 0, SkillPracticeExp);

            clSkill character_skill = GetSkill(SkillType);
            // Interest adds one work condition per point. For example, Interest -2 makes two
            // BadWork calls, and +3 makes three GoodWork calls. Whether these stack depends on
            // AddCondition.
            if (character_skill.Interest < 0)
            {
                for (int i = 0; i < Math.Abs(character_skill.Interest); i++)
                {
                    AddCondition(GameData.Conditions_Obj.BadWork);
                }
            }
            if (character_skill.Interest > 0)
            {
                for (int i = 0; i < character_skill.Interest; i++)
                {
                    AddCondition(GameData.Conditions_Obj.GoodWork);
                }
            }
        }
        #endregion

        #region Stats
        /// <summary>
        /// Works like CheckSkill but grants no experience and does not clamp Value.
        /// </summary>
        public bool CheckStat(clStatType Stat, int Value, bool bWriteLog = true, params IAbility[] Abilities)
        {
            clLogStatCheck statCheck = null;

            if (bWriteLog)
            {
                statCheck = new clLogStatCheck();
                statCheck.StatType = Stat;
            }

            int chance = GetStatChance(Stat, Value, statCheck, Abilities);
            bool Result = chance > DM.RandomOut(100);

            if (bWriteLog)
            {
                statCheck.Chance = chance;
                statCheck.Result = Result;

                AddLogBlock(statCheck);
            }

            return Result;
        }

        public bool CheckStat(clStatCheckType StatCheck, int Value)
        {
            clLogStatCheck statCheck = new clLogStatCheck();
            statCheck.StatType = StatCheck.StatType;
            statCheck.StatCheck = StatCheck;

            // The same null-Ability split as the skill overload, so no array holding null is
            // passed.
            int chance = StatCheck.Ability != null ? GetStatChance(StatCheck.StatType, Value, statCheck, StatCheck.Ability) : GetStatChance(StatCheck.StatType, Value, statCheck);

            bool Result = chance > DM.RandomOut(100);

            statCheck.Chance = chance;
            statCheck.Result = Result;
            AddLogBlock(statCheck);

            return Result;
        }

        /// <summary>
        /// Here modifiers raise the stat level instead of lowering the requirement. Their actions
        /// are not run, and there is no floor or ceiling. With stat 6, a +1 modifier and Value 5,
        /// the chance is the base plus 2 steps of STAT_SUCCESS_CHANCE_PER_LEVEL.
        /// </summary>
        public int GetStatChance(clStatType Stat, int Value, clLogStatCheck StatCheck = null, params IAbility[] Abilities)
        {
            int statLevel = GetStatValue(Stat);
            
            if (StatCheck != null)
            {
                StatCheck.StatCheckLevel = Value;
                StatCheck.StatLevel = statLevel;
                // The log keeps both GetStatValue and the stat's own Value.
                StatCheck.MaxStatLevel = GetStat(Stat).Value;
            }

            List<clAbilityMod> modifiers = GetRunScriptsList(Abilities);
            foreach (clAbilityMod mod in modifiers)
            {
                int modPower = mod.AbilityItem.Power;
                statLevel += modPower;

                if (StatCheck != null)
                {
                    StatCheck.StatImpact.Add(new clLogObject() { Obj = mod.Owner, Value = modPower });
                }
            }

            return CONST.STAT_SUCCESS_CHANCE_BASIC + (statLevel - Value) * CONST.STAT_SUCCESS_CHANCE_PER_LEVEL;
        }
        #endregion

        #region Idle / Decisions
        public int IdleCount()
        {
            // Each Intellect point below 10 costs 5 and each point above adds 5, so Intellect 7
            // gives IDLE_PRIORITY - 15. The result is floored at 0.
            int Result = CONST.IDLE_PRIORITY - (10 - GetStatValue(GameData.Stats_Obj.Intellect)) * 5;
            return Result > 0 ? Result : 0;
        }

        /// <summary>
        /// An empty list returns false without a roll. A null pick from DM.RollAbility also returns
        /// false. Otherwise the chosen action runs with null data.
        /// </summary>
        public bool MakeDecision(List<clAbilityMod> Abilities)
        {
            if (Abilities.Count > 0)
            {
                clAbilityMod selected = DM.RollAbility(Abilities, 0, 0);
                if (selected == null) return false;

                Log.AddLog(Name + " нашёл решение");
                selected.MakeAction(null);

                return true;
            }
            return false;
        }
        public bool MakeDecision(IAbility Ability, BaseObject Target)
        {
            // Both wrappers build the ability list with this character as CharacterMain and the
            // given target.
            return MakeDecision(GetAbilityList(Ability, new clScriptData() { CharacterMain = this, Target = Target }));
        }

        public bool MakeDecision(List<IAbility> Abilities, BaseObject Target)
        {
            return MakeDecision(GetAbilityList(Abilities, new clScriptData() { CharacterMain = this, Target = Target }));
        }

        /// <summary>
        /// True when any of the abilities yields at least one active modifier.
        /// </summary>
        public bool HasImmunity(params IAbility[] Abilities)
        {
            return GetRunScriptsList(Abilities).Count > 0;
        }

        public clFlavourSpeech MakeSpeech()
        {
            clFlavourText FText = null;
            if (Comments != null && Comments.Count > 0)
            {
                FText = Comments[DM.Random(0, Comments.Count - 1)];
                // All pending comments are cleared after one is picked, so each batch gives at
                // most one speech.
                Comments.Clear();
            }
            return FText != null ? new clFlavourSpeech() { Speaker = this, Speech = FText } : null;
        }
        #endregion

        #region Equipment
        public void AddEquipment(clItem Item)
        {
            // An item already worn by anyone is refused with an error. An item whose type has no
            // slot is ignored silently.
            if (Item.InUse != null)
            {
                Error.AddLog("You're trying to equip item that is already equipped");
                return;
            }
            
            clEquipmentSlot Slot = Item.ItemType.Slot;

            if (Slot == null) return;

            if (Equipment.ContainsKey(Slot.ID))
            {
                // Dictionary.Add throws on a duplicate key, so the current occupant is removed
                // first; that also clears its InUse.
                RemoveEquipment(Slot.ID);
            }

            Item.InUse = this;
            Equipment.Add(Slot.ID, Item);

        }

        public void RemoveEquipment(clEquipmentSlot Slot)
        {
            RemoveEquipment(Slot.ID);
        }

        public void RemoveEquipment(long SlotID)
        {
            if (Equipment.ContainsKey(SlotID))
            {
                // InUse is cleared before the entry goes, so the item can be equipped again. A
                // missing slot does nothing.
                Equipment[SlotID].InUse = null;
                Equipment.Remove(SlotID);
            }
        }

        public void RemoveAllEquipment()
        {
            // Only the items' InUse changes inside the loop. The dictionary itself is emptied
            // after the enumeration.
            foreach (var item in Equipment)
                Equipment[item.Key].InUse = null;

            Equipment.Clear();
        }

        public bool FindEquipmentSlot(clEquipmentSlot Slot)
        {
            return false;
        }

        public void DestroyEquipment(clItem Item, ILoggable GameLog)
        {
            List<clItem> SearchItems;
            // The item is removed from the character's own Items when it is there, otherwise from
            // the quest's Items, otherwise from SM.Items.
            if (Items.Contains(Item))
            {
                SearchItems = Items;
            }
            else if (Quest != null)
            {
                SearchItems = Quest.Items;
            }
            else
            {
                SearchItems = SM.Items;
            }

            // The slot is cleared by the item's slot ID before one unit is removed.
            RemoveEquipment(Item.ItemType.Slot.ID);

            ItemLogic.RemoveItem(Item, 1, SearchItems, GameLog);
        }

        public void DamageEquipment(int MinDamage, int MaxDamage, bool bWriteLog = false)
        {
            // Walks the global slot list in order. Only items whose type has durability and that
            // still have some durability take damage.
            foreach (var Slot in GameData.EquipmentSlots)
            {
                if (Equipment.ContainsKey(Slot.ID))
                {
                    clItem Item = Equipment[Slot.ID];
                    if (Item != null && Item.ItemType.Durability > 0 && Item.Durability > 0)
                    {
                        // Passing this as the last argument makes the damage get logged; null does
                        // not.
                        if (bWriteLog) ItemLogic.DamageItem(Item, MinDamage, MaxDamage, this, null, this);
                        else ItemLogic.DamageItem(Item, MinDamage, MaxDamage, this, null, null);
                    }
                }
            }
        }
        #endregion

        #region Health
        public bool IsWantToEat()
        {
            // For example, Hunger 70 with Bonus 20 and Percent 50 weighs as 60 against
            // CONST.WILL_EAT.
            int need = Hunger;

            clScriptData CallData = new clScriptData();
            RunScripts(GameData.Events_Obj.AppetiteCheck, CallData);

            // Script modifiers lower the fullness weighed here, so a positive bonus makes the
            // character more willing to eat.
            need -= CallData.Bonus * CallData.Percent / 100;

            return need <= CONST.WILL_EAT;
        }
        #endregion

        #region Log
        public void AddLogEvent(clLogEventType Type, BaseObject Location = null, BaseObject LocationObject = null, clQuestEventType QuestEvent = null)
        {
            if (Quest != null) Quest.AddLogEvent(Type, Location, LocationObject, QuestEvent);
            else
            {
                SM.GameLog.AddLogEvent(Type, Location, LocationObject, QuestEvent);
            }
        }

        public void AddBlock(clLogBlock LogBlock)
        {
            if (Quest != null) Quest.AddBlock(LogBlock);
            else
            {
                SM.GameLog.AddBlock(LogBlock);
            }
        }

        /// <summary>
        /// Puts this into the parameters. A leading clLogBlockType gives (type, this, rest…),
        /// anything else gives (this, first, rest…), and no parameters gives just (this).
        /// AddLogBlock(skillCheck) therefore sends [this, skillCheck].
        /// </summary>
        public void AddLogBlock(params object[] Params)
        {
            object[] Debug = new object[Params.Length + 1];

            if (Params.Length > 0)
            {
                if (Params[0] is clLogBlockType)
                {
                    Debug[0] = Params[0];
                    Debug[1] = this;
                }
                else
                {
                    Debug[0] = this;
                    Debug[1] = Params[0];
                }

                if (Params.Length > 1)
                {
                    for (int i = 1; i < Params.Length; i++)
                    {
                        Debug[i + 1] = Params[i];
                    }
                }
            }
            else
            {
                Debug[0] = this;
            }

            if (Quest != null) Quest.AddLogBlock(Debug);
            else
            {
                SM.GameLog.AddLogBlock(Debug);
            }
        }

        public void AddLogObjects(params object[] Params)
        {
            if (Quest != null) Quest.AddLogObjects(Params);
            else
            {
                SM.GameLog.AddLogObjects(Params);
            }
        }
        #endregion

        #region Special Logic
        /// <summary>
        /// Strips every current piece, then tries each carried item in order. A later item in the
        /// same slot replaces an earlier one, and items worn by others are refused with an error.
        /// </summary>
        public void EquipPersonalItems()
        {
            RemoveAllEquipment();

            foreach(clItem Item in Items)
                AddEquipment(Item);
        }
        #endregion

        #region Quests
        /// <summary>
        /// Crafting quests use the recipe item's knowledge, and gathering quests use the target
        /// item type's knowledge. Any other combination, or a null quest or goal, returns -1.
        /// </summary>
        public int GetQuestChance(clQuest NewQuest)
        {
            if (NewQuest != null && NewQuest.Goal != null)
            {
                if (NewQuest.QuestType == GameData.QuestTypes_Obj.Craft || NewQuest.QuestType == GameData.QuestTypes_Obj.Brew || NewQuest.QuestType == GameData.QuestTypes_Obj.Cook)
                {
                    if (NewQuest.Goal is clRecipe)
                    {
                        clRecipe Recipe = (clRecipe)NewQuest.Goal;
                        return GetSkillChance(Recipe.Item.Knowledge.SkillType, Recipe.Item.Knowledge.SkillValue);
                    }
                }
                else if (NewQuest.QuestType == GameData.QuestTypes_Obj.Gathering || NewQuest.QuestType == GameData.QuestTypes_Obj.Mining || NewQuest.QuestType == GameData.QuestTypes_Obj.Hunt || NewQuest.QuestType == GameData.QuestTypes_Obj.Fishing || NewQuest.QuestType == GameData.QuestTypes_Obj.Lumbering)
                {
                    if (NewQuest.Goal is clItemType)
                    {
                        clItemType ItemType = (clItemType)NewQuest.Goal;
                        return GetSkillChance(ItemType.Knowledge.SkillType, ItemType.Knowledge.SkillValue);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Does nothing and returns false if RitualLogic.Unbound fails.
        /// </summary>
        public bool Banish()
        {
            if (!RitualLogic.Unbound(this))
                return false;

            // Walking backwards keeps the indices valid if cancelling or failing shortens
            // SM.Quests.
            for (int i = SM.Quests.Count - 1; i >= 0; i--)
            {
                clQuest Quest = SM.Quests[i];

                if (Quest.QuestType.TaskFlag)
                {
                    if (Quest.Group1.Contains(this))
                    {
                        Quest.Group1.Remove(this);
                        if (Quest.Group1.Count < 1)
                        {
                            Quest.Cancel();
                            // The quest is already cancelled, so the Group2 test is skipped.
                            continue;
                        }
                    }

                    if (Quest.Group2.Contains(this))
                    {
                        Quest.Group2.Remove(this);
                        if (Quest.Group2.Count < 1)
                        {
                            Quest.Cancel();
                        }
                    }
                }
                else
                {
                    if (Quest.Group1.Contains(this))
                    {
                        Quest.Group1.Remove(this);
                    }

                    // This test also runs when the character was not in Group1, so any non-task
                    // quest whose Group1 is empty gets failed here.
                    if (Quest.Group1.Count < 1)
                    {
                        Quest.Fail();
                    }
                }
            }
            return true;
        }
        #endregion

        #region Damage
        /// <summary>
        /// Defense abilities from the chosen wound table add their Power into k, and only value -
        /// k, floored at 0, gets through. For example, value 8 against powers 3 and 2 leaves 3.
        /// That amount costs 3 * HP_MULT health and picks the wound.
        /// </summary>
        public int GetDamage(int value, clWoundTable woundTable = null, bool inflict = true, bool wound = true, bool newBlock = true)
        {
            if (woundTable == null)
            {
                // DM.RandomOut(GameData.BodyParts.Count) is used as the index of the body part
                // hit.
                int r = DM.RandomOut(GameData.BodyParts.Count);
                woundTable = GameData.BodyParts[r];
            }

            int k = 0;
            List<clAbilityMod> abilityList = GetRunScriptsList(woundTable.DefenseAbility);

            if (newBlock && abilityList.Count > 0)
            {
                // A fresh block opens only when something defends, so the owner and defense
                // entries below go into a new entry.
                AddLogBlock();
            }

            foreach (clAbilityMod m in abilityList)
            {
                k += m.AbilityItem.Power;
                AddLogObjects(m.Owner);
            }

            if (abilityList.Count > 0)
            {
                AddLogObjects(GameData.LogIcons_Obj.Defense, DM.GetMin(value, k));
            }

            // Defending items take damage even when k is larger than value.
            foreach (clAbilityMod m in abilityList)
            {
                clItem Item = m.AbilityData.Item;
                if (Item != null)
                {
                    // Integer spread. If DAMAGE_RANDOMNESS were 3, power 7 would give a spread of
                    // 2, passing a range of 5 to 9.
                    int randomness = m.AbilityItem.Power / CONST.DAMAGE_RANDOMNESS;
                    ItemLogic.DamageItem(Item, m.AbilityItem.Power - randomness, m.AbilityItem.Power + randomness, this, m.AbilityData.Inventory);
                }
            }

            int _p = value - k;
            if (_p < 0) _p = 0;

            if (inflict)
            {
                ChangeHealth(-_p * CONST.HP_MULT, true);
            }

            if (wound)
            {
                clWound w = woundTable.GetWound(_p);
                if (w != null)
                {
                    AddCondition(w.Type);
                }
            }

            return _p;
        }

        #endregion

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Returns the type's fixed object ID, clCharacter_ObjectID.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clCharacter_ObjectID; }
        }
    }
}
