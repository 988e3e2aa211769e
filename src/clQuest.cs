/*
 * Runs one hour of a quest's work and decides when the quest ends. Perform is the hourly entry
 * point: it counts down time skips, then either runs a task quest (reading, crafting, research,
 * healing, teaching) or drives a travel quest, which either works at its target (exploration,
 * ritual, random event, gathering) or moves the party along Path while revealing fog and
 * discovering locations. Check runs on the daily schedule to choose between rest and work and to
 * tick down event cooldowns. Several fields are shared across these paths: WorkCount holds the
 * crafting batch size, the experiment work pool in research, and is reset on arrival; MoveForward
 * turning false sends the party back along the path; quest-held Items and the store SM.Items are
 * the two inventories. Finish is the common exit for completed, emptied or failed goals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Условие, по которому отвечает считать задачу незавершенной.
        /// </summary>
        public bool IsBroken()
        {
            // A quest with no first group is broken. Teach and Heal quests are also broken when
            // the second group is empty, because they need someone to act on.
            return Group1.Count == 0 || ((QuestType == GameData.QuestTypes_Obj.Teach || QuestType == GameData.QuestTypes_Obj.Heal) && Group2.Count == 0);
        }
        /// <summary>
        /// Сформировать группу участников.
        /// </summary>
        public List<clCharacter> GetWholeGroup()
        {
            // When there is no second group, the live Group1 list itself is returned, so a caller
            // that changes the result changes the quest's group. Otherwise a new list is built,
            // with Group1 members first and then Group2.
            if (Group2.Count == 0) return Group1;
            List<clCharacter> Who = new List<clCharacter>(Group1);
            Who.AddRange(Group2);
            return Who;
        }
        /// <summary>
        /// Расчетное время на квесте.
        /// </summary>
        public int EstimatedTime { get { return TravelTime + WorkTime; } }
        /// <summary>
        /// Stays usable on half-built quests, which is why a null type or goal prints a placeholder
        /// instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return (QuestType != null ? QuestType.ToString() : "QuestType is null") + "--" + (Goal != null ? Goal.ToString() : "Goal is null");
        }

        /// <summary>
        /// Создать задачу на основе шаблона.
        /// </summary>
        public void Create(clQuestType pType)
        {
            // Only non-task (travel) quests refresh their locations. This runs before QuestType is
            // assigned, so it cannot rely on the new type.
            if (!pType.TaskFlag) UpdateLocations();
            QuestType = pType;
            StartTime = SM.Time;
            // Teach uses one member and no second group; Heal uses one healer and one patient.
            // Other types keep the counts they already had.
            if (pType == GameData.QuestTypes_Obj.Teach)
            {
                Group1Count = 1; Group2Count = 0;
            }
            if (pType == GameData.QuestTypes_Obj.Heal)
            {
                Group1Count = 1; Group2Count = 1;
            }
            State = GameData.QuestStates_Obj.Preparing;
        }
        /// <summary>
        /// Выполнить квест медицинского типа.
        /// </summary>
        private void Healing()
        {
            // Every healer is paired with every patient, and all of them work on the same goal
            // condition.
            AddLogEvent(GameData.LogEventTypes_Obj.Work, GameData.Rooms_Obj.Hospital);
            foreach (clCharacter Healer in Group1)
            {
                // This is a return, not a continue: once a healer whose Quest is no longer this
                // one is met, that healer and every later one skip this hour.
                if (Healer.Quest != this) return;
                foreach (clCharacter Patient in Group2)
                {
                    clCondition Condition = Goal as clCondition;
                    if (Condition == null) continue;
                    Log.AddLog("Healing " + Patient + " from " + Condition);
                    int HealPoints = CONST.SKILL_HEAL;
                    // A TreatmentTime of zero or below means medicine is due. It is restarted at
                    // TREATMENT_INTERVAL, so stock is used at most once per interval for the
                    // condition.
                    if (Condition.TreatmentTime <= 0)
                    {
                        // Using the best medicine in stock
                        Condition.TreatmentTime = CONST.TREATMENT_INTERVAL;
                        // Medicine is chosen only for the first heal method listed for the
                        // condition type.
                        clAbility HealMethod = Condition.ConditionType.HealMethods[0];
                        clItem Medicine = null;
                        int MedicinePower = 0;
                        foreach (clItem rItem in SM.Items)
                        {
                            if (rItem.ItemType == null) continue;
                            clAbilityItem ItemAbility = rItem.ItemType.GetAbility(HealMethod);
                            // Keeps the strongest matching item in the whole store. On equal Power
                            // the first item found stays chosen, because the test is strictly
                            // greater.
                            if (ItemAbility != null && (Medicine == null || ItemAbility.Power > MedicinePower))
                            {
                                Medicine = rItem;
                                MedicinePower = ItemAbility.Power;
                            }
                        }
                        if (Medicine != null)
                        {
                            ItemLogic.UseItem(Medicine, Healer, Patient, SM.Items, this);
                            // The medicine's Power is added to the base skill heal. For example, a
                            // base of 5 and a medicine Power of 3 remove 8 points this hour.
                            HealPoints += MedicinePower;
                        }
                        // The hospital log entry is written whether or not any medicine was found;
                        // in that case UsedItem is null.
                        QuestLogic.AddHospitalLog(new clHospitalLog { Time = SM.Time, Patient = Patient, Doctor = Healer, Illness = Condition, UsedItem = Medicine?.ItemType });
                    }
                    Condition.Power -= HealPoints;
                    Condition.TreatmentPoints += HealPoints;
                    // For a health-lack condition, the points restore hit points (scaled by
                    // HP_MULT). Power is then reset to the damage that remains, so the subtraction
                    // above does not decide when this condition ends.
                    if (Condition.ConditionType == GameData.Conditions_Obj.HealthLack)
                    {
                        Patient.ChangeHealth(HealPoints * CONST.HP_MULT, true, GameData.Rooms_Obj.Hospital);
                        Condition.Power = Patient.CountHPDamage();
                    }
                    // The patient is cured and the quest ends as soon as Power reaches zero or
                    // less, unless removing the condition has already ended it.
                    if (Condition.Power <= 0)
                    {
                        Patient.RemoveCondition(Condition, true);
                        CheckHealGoal(Condition);
                    }
                }
            }
        }
        /// <summary>
        /// Завершить активный квест, если его целью было указанное состояние.
        /// </summary>
        private void CheckHealGoal(clCondition condition)
        {
            // Only an Active quest whose goal is exactly this condition instance finishes; curing
            // another condition leaves the quest running.
            if (State == GameData.QuestStates_Obj.Active && Goal == condition) Finish();
        }
        #region research quest method

        /// <summary>
        /// Подсчитать силу исследования участника.
        /// </summary>
        public int GetResearchPower(clCharacter Character, clSkillType Skill, int Value)
        {
            // Operator order gives (Value + (Intellect + Intuition + main stat + secondary stat /
            // 2) / 3) * efficiency / 100, all in integer math. For example, Value 2, stats 10, 8,
            // 12 and 6, and efficiency 80: (10+8+12+3)/3 = 11, plus 2 is 13, times 80 over 100
            // gives 10.
            return (Value + (Character.GetStatValue(GameData.Stats_Obj.Intellect, null) + Character.GetStatValue(GameData.Stats_Obj.Intuition, null) + Character.GetStatValue(Skill.MainStat, null) + Character.GetStatValue(Skill.SecondaryStat, null) / 2) / 3) * Character.GetEfficiency(null) / 100;
        }
        /// <summary>
        /// Потратить энергию участника на исследование и учесть его интерес к навыку.
        /// </summary>
        private void DoResearch(clCharacter character, clSkillType skillType)
        {
            // Energy spent is capped at what the character has left, so energy never goes below
            // zero here.
            int EnergyCost = GetEnergyCost();
            clSkill Skill = character.GetSkill(skillType);
            if (character.Energy < EnergyCost) EnergyCost = character.Energy;
            character.ChangeEnergy(-EnergyCost, true, QuestType);
            // Interest is applied as one condition per point. An Interest of -2 adds BadWork
            // twice, +3 adds GoodWork three times, and 0 adds nothing.
            if (Skill.Interest < 0)
                for (int i = 0; i < Math.Abs(Skill.Interest); i++) character.AddCondition(GameData.Conditions_Obj.BadWork, 0);
            if (Skill.Interest > 0)
                for (int i = 0; i < Skill.Interest; i++) character.AddCondition(GameData.Conditions_Obj.GoodWork, 0);
        }
        /// <summary>
        /// Выполнить квест исследовательского типа.
        /// </summary>
        private void Research()
        {
            AddLogEvent(GameData.LogEventTypes_Obj.Work);
            clSkillType GoalSkill = Goal as clSkillType;
            clKnowledgeType GoalKnowledge = Goal as clKnowledgeType;
            // The goal decides the mode. A skill goal runs random experiments among unknown
            // knowledge of that skill; a knowledge goal runs directed progress on one entry.
            if (GoalSkill != null)
            {
                // Experimenting: random discovery among unknown knowledge of the skill
                int Chances = 0;
                List<clRollObj> Candidates = new List<clRollObj>();
                foreach (clKnowledgeType rKnowledge in GameData.Knowledge)
                {
                    if (rKnowledge.NotResearchable) continue;
                    // Candidates are unknown, researchable knowledge of the goal skill. A
                    // candidate stays in the roll even at Possibility 0, when no member meets its
                    // SkillValue.
                    if (rKnowledge.SkillType == GoalSkill && !SM.Knowledge.ContainsKey(rKnowledge.ID))
                    {
                        Candidates.Add(new clRollObj { Object = rKnowledge, Possibility = 0 });
                        // This counts every Group1 member, including members whose Quest is
                        // elsewhere. Each qualifying member adds 10 to the candidate's weight and
                        // one to Chances.
                        foreach (clCharacter rCharacter in Group1)
                        {
                            if (rCharacter.GetSkill(GoalSkill).Theory >= rKnowledge.SkillValue)
                            {
                                Chances++;
                                Candidates.Last().Possibility += 10;
                            }
                        }
                    }
                }
                // With no member able to reach any unknown knowledge of the skill, the experiment
                // quest ends.
                if (Chances > 0)
                {
                    foreach (clCharacter rCharacter in Group1)
                    {
                        if (rCharacter.Quest != this) continue;
                        clSkill Skill = rCharacter.GetSkill(GoalSkill);
                        if (Skill.Theory > 0)
                        {
                            int Exp = CONST.EXPERIMENTING_BASE_EXP + Skill.Theory * CONST.EXPERIMENTING_LEVEL_MULTIPLIER;
                            rCharacter.AddExp(GoalSkill, null, Exp, 0, false);
                            rCharacter.AddLogBlock(GoalSkill);
                            DoResearch(rCharacter, GoalSkill);
                            // Chances / Group1.Count is integer division; 3 chances with 2 members
                            // gives a Value of 1. WorkCount pools the power of all members across
                            // hours.
                            WorkCount += GetResearchPower(rCharacter, GoalSkill, Chances / Group1.Count);
                        }
                    }
                    // When the pool reaches RESEARCH_EXPERIMENT_WORK, it is emptied and one
                    // weighted roll picks the discovery. Any excess over the threshold is lost.
                    if (WorkCount >= CONST.RESEARCH_EXPERIMENT_WORK)
                    {
                        WorkCount = 0;
                        clKnowledgeType Discovery = (clKnowledgeType)DM.Roll(Candidates, true);
                        clKnowledgeList Discovered = MainLogic.AddKnowledge(Discovery, 0);
                        // AddKnowledge returns a list, so one discovery can bring several entries,
                        // and each gets its own log block.
                        if (Discovered.Knowledge.Count > 0)
                        {
                            foreach (clKnowledgeType rDiscovered in Discovered.Knowledge)
                            {
                                AddLogBlock(GameData.LogBlockTypes_Obj.Knowledge, GameData.LogIcons_Obj.KnowledgeDiscovered, rDiscovered, MainLogic.GetKnowledge(rDiscovered).Level);
                                Log.AddLog("Experiment successful: " + rDiscovered.Name);
                            }
                        }
                    }
                }
                else Finish();
            }
            else if (GoalKnowledge != null)
            {
                // Researching of the chosen knowledge
                clKnowledge Researched;
                // Progress lives in SM.Knowledge. A missing entry is created at level 0, so
                // progress persists across quests and hours.
                if (SM.Knowledge.ContainsKey(GoalKnowledge.ID)) Researched = SM.Knowledge[GoalKnowledge.ID];
                else
                {
                    Researched = new clKnowledge { KnowledgeType = GoalKnowledge, Progress = 0, Level = 0 };
                    SM.Knowledge.Add(GoalKnowledge.ID, Researched);
                }
                foreach (clCharacter rCharacter in Group1)
                {
                    int Theory = rCharacter.GetSkill(GoalKnowledge.SkillType).Theory;
                    // Only members who meet the knowledge's SkillValue and are still on this quest
                    // contribute.
                    if (Theory >= GoalKnowledge.SkillValue && rCharacter.Quest == this)
                    {
                        // The Value grows with the margin over the requirement. For example,
                        // Theory 7 against SkillValue 4 gives 5 + 7 - 4 = 8 before the stat and
                        // efficiency scaling.
                        Researched.Progress += GetResearchPower(rCharacter, GoalKnowledge.SkillType, 5 + Theory - GoalKnowledge.SkillValue);
                        int Exp = CONST.RESEARCH_BASE_EXP + GoalKnowledge.SkillValue * CONST.RESEARCH_LEVEL_MULTIPLIER;
                        if (Exp > 0) rCharacter.AddExp(GoalKnowledge.SkillType, null, 0, Exp, false);
                        rCharacter.AddLogBlock(Researched.KnowledgeType, Researched.Progress);
                        DoResearch(rCharacter, GoalKnowledge.SkillType);
                    }
                }
                // Completion is checked once per hour, after all members have added progress.
                if (Researched.Progress >= Researched.GetMaxProgress())
                {
                    clKnowledgeList Discovered = MainLogic.AddKnowledge(GoalKnowledge, 1);
                    if (Discovered.Knowledge.Count > 0)
                    {
                        foreach (clKnowledgeType rDiscovered in Discovered.Knowledge)
                        {
                            AddLogBlock(GameData.LogBlockTypes_Obj.Knowledge, GameData.LogIcons_Obj.KnowledgeResearched, rDiscovered, MainLogic.GetKnowledge(rDiscovered).Level);
                        }
                    }
                    Log.AddLog("Research of " + GoalKnowledge.Name + " finished!");
                    Finish();
                }
            }
            else Error.AddError("!! Error! Wrong goal in research quest!", "");
        }
        /// <summary>
        /// Выполнить квест ремесленнического типа.
        /// </summary>
        private void Craft(clCharacter character)
        {
            // A non-recipe goal makes the hour do nothing for this crafter, and nothing is logged.
            clRecipe Recipe = Goal as clRecipe;
            if (Recipe == null) return;
            AddLogEvent(GameData.LogEventTypes_Obj.Work, GameData.Rooms_Obj.Workshop);
            if (Permanent)
            {
                // A permanent order keeps stock topped up to GoalValue. A new batch starts only
                // while stock is below that amount, but a batch already in progress always
                // continues.
                if (GetProgress(character) > 0 || ItemLogic.GetItemQuantity(Recipe.Item, SM.Items) < GoalValue) Crafting(character, Recipe, GoalValue);
            }
            else
            {
                // A one-off order counts down GoalValue by copies finished this hour. Crafting
                // returns zero until a batch completes, so GoalValue drops in batch-sized steps.
                int Crafted = Crafting(character, Recipe, GoalValue);
                GoalValue -= Crafted;
                if (GoalValue <= 0) Finish();
            }
        }
        /// <summary>
        /// Изготовить предметы по рецепту.
        /// </summary>
        private int Crafting(clCharacter crafter, clRecipe recipe, int quantity)
        {
            int EndedCraft = 0;
            clKnowledgeType Knowledge;
            if (recipe == null)
            {
                Log.AddLog("! Error! Wrong crafting quest recipe!");
                return 0;
            }
            // Progress 0 means a new batch. The batch size is fixed and all ingredients are taken
            // up front; later hours only spend energy and add progress.
            if (GetProgress(crafter) == 0)
            {
                // WorkCount holds the batch size until the batch completes. The same field is used
                // by research and reset on arrival, so it is only meaningful within one quest
                // type.
                WorkCount = recipe.MaximumCopies;

                // Copies quantity by crafts check
                if (recipe.Item.Knowledge.CraftType != null && crafter.HasCraft(recipe.Item.Knowledge.CraftType) && recipe.Time == 1)
                {
                    WorkCount *= 2;
                }
                // The batch never exceeds the requested quantity. For example, MaximumCopies 4,
                // doubled to 8 by a known one-hour craft, with 5 requested, gives 5.
                if (WorkCount > quantity) WorkCount = quantity;

                // Recipe stock taking: from the quest's own items, else from the spire's store
                List<clItem> Inventory = recipe.GetMaximum(Items) > 0 ? Items : SM.Items;
                List<stCraftStock> Stock = recipe.GetStock(Inventory, WorkCount);
                // GetStock returning null means the inventory cannot cover the batch. The hour
                // ends without progress and nothing is consumed.
                if (Stock == null)
                {
                    Log.AddLog("! Error! Can't find crafting quest ingredients!");
                    return 0;
                }

                // Using ingredients in crafting
                crafter.AddLogBlock();
                if (recipe.EnergyCost > 0) crafter.ChangeEnergy(-recipe.EnergyCost, true, QuestType);
                crafter.AddLogObjects(GameData.LogIcons_Obj.ItemLost);
                foreach (stCraftStock rIng in Stock)
                {
                    ItemLogic.RemoveItem(rIng.Item, rIng.Quantity, Inventory, crafter);
                }
            }
            else
            {
                crafter.AddLogBlock();
                if (recipe.EnergyCost > 0) crafter.ChangeEnergy(-recipe.EnergyCost, true, QuestType);
            }

            // Crafting skill advance
            if (recipe.Item.Knowledge.CraftType != null && crafter.HasCraft(recipe.Item.Knowledge.CraftType) && recipe.Time > 1)
            {
                SetProgress(crafter, GetProgress(crafter) + 2);
            }
            else
            {
                SetProgress(crafter, GetProgress(crafter) + 1);
            }

            // Crafting skill check
            Knowledge = recipe.Item.Knowledge;
            // On completion, progress returns to 0 so the next call starts a fresh batch. The
            // skill check happens once per batch, not once per hour.
            if (GetProgress(crafter) >= recipe.Time)
            {
                SetProgress(crafter, 0);
                EndedCraft = WorkCount;
                // Every copy yields Output items. For example, 3 copies with Output 2 give 6
                // items, or 6 of the wrong item on failure.
                int ItemQuantity = WorkCount * recipe.Output;
                if (crafter.CheckSkill(Knowledge.SkillType, Knowledge.CraftType, recipe.Item.Knowledge.SkillValue))
                {
                    // Crafting skill success
                    crafter.AddLogObjects(GameData.LogIcons_Obj.ItemGained);
                    // Task quests put results into the store; other quests keep them in the
                    // quest's own item list.
                    ItemLogic.AddItem(recipe.Item, ItemQuantity, (QuestType.TaskFlag ? SM.Items : Items), crafter);
                }
                else
                {
                    // Crafting skill failure
                    if (recipe.WrongItem != null)
                    {
                        crafter.AddLogObjects(GameData.LogIcons_Obj.ItemGained);
                        if (QuestType.TaskFlag)
                        {
                            ItemLogic.AddItem(recipe.WrongItem, ItemQuantity, SM.Items, crafter);
                        }
                        else
                        {
                            ItemLogic.AddItem(recipe.WrongItem, ItemQuantity, Items, crafter);
                        }
                    }
                }
            }
            else
            {
                // Hours that do not complete the batch use the skill without a success check.
                crafter.UseSkill(Knowledge.SkillType, Knowledge.CraftType, recipe.Item.Knowledge.SkillValue, false);
            }
            return EndedCraft;
        }
        /// <summary>
        /// Выполнить квест чтения книги.
        /// </summary>
        private void Reading(clCharacter reader)
        {
            // Determining read book type by item of book
            clBookType Book = null;
            clItem BookItem = null;
            int i;
            // The book is the quest item marked as in use by this reader. It is released and taken
            // off the quest's item list before reading.
            for (i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i].InUse == reader)
                {
                    BookItem = this.Items[i];
                    Book = BookItem.ItemType.Book;
                    BookItem.InUse = null;
                    this.Items.Remove(BookItem);
                    break;
                }
            }
            // Having no book assigned to this reader ends the whole quest, not only this reader's
            // part.
            if (Book == null)
            {
                Log.AddLog("!!! Error! No book on read quest!");
                Finish();
                return;
            }
            // Reading/studying progress count
            AddLogEvent(GameData.LogEventTypes_Obj.Work, GameData.Rooms_Obj.Library);
            reader.AddLogBlock(BookItem);
            this.WorkTime--;
            int PointsRead = 0;
            // The reader's per-book count of points read is created at 0 the first time the book
            // is opened.
            if (reader.Books.ContainsKey(Book.ID)) PointsRead = reader.Books[Book.ID];
            else reader.Books.Add(Book.ID, 0);
            int Points = Book.Exp - PointsRead;
            int PointsToAdd = CONST.BOOK_EXP;
            int CoefficientsDivider = 1;
            // Books tied to a craft give half the experience per hour.
            if (Book.Craft != null) CoefficientsDivider *= 2;
            int GivenExperience = PointsToAdd / CoefficientsDivider;

            // Skill point convertion for crafting/fiction books
            if (!Book.IsFiction)
            {
                // For skill books, raw experience is converted into book points and clamped to the
                // points still unread. The experience is then recomputed from the clamped amount,
                // so the reader never gains more than the book has left.
                int XPGained = reader.ConvertExp(Book.Skill, GivenExperience, false);
                if (XPGained > Points)
                {
                    XPGained = Points;
                    GivenExperience = reader.ReconvertExp(Book.Skill, XPGained);
                }
                PointsRead += XPGained;
                if (PointsRead > Book.Exp) PointsRead = Book.Exp;
            }
            else
            {
                PointsRead += GivenExperience;
                if (PointsRead > Book.Exp) PointsRead = Book.Exp;
            }
            reader.Books[Book.ID] = PointsRead;

            // Worn book experience penalty
            if (BookItem.Durability < 50) GivenExperience = GivenExperience * 50 / (100 - BookItem.Durability);
            if (!Book.IsFiction && GivenExperience > 0)
                reader.AddExp(Book.Skill, Book.Craft, GivenExperience, 0, false);
            // Mood bonus
            if (Book.Mood > 0) for (int i2 = 0; i2 < Book.Mood; i2++) reader.AddCondition(GameData.Conditions_Obj.GoodBook, 0);

            // Possible book damage
            if (DM.RandomOut(4) == 0)
            {
                // DamageItem returning true is treated as the book being used up.
                if (ItemLogic.DamageItem(BookItem, 2, 2, reader, SM.Items, null))
                {
                    if (this.Goal == BookItem) Finish();
                    // Checking if only book of this kind, ending quest in case of last one
                    for (int i2 = SM.Quests.Count - 1; i2 >= 0; i2--)
                    {
                        clQuest Q = SM.Quests[i2];
                        if (!Q.Fake && Q.QuestType == GameData.QuestTypes_Obj.ReadBook && Q.Goal == this.Goal)
                        {
                            clSkillType GoalSkill = Goal as clSkillType;
                            if (GoalSkill != null && !QuestLogic.GetBookToRead(reader, GoalSkill)) Q.Finish();
                        }
                    }
                    Log.AddLog("Book " + Book.Name + " is used up!");
                }
            }

            // Research knowledge points researching from books
            if (Book.Finished(reader))
            {
                clKnowledgeList Learning = Book.GetKnowledgeList();
                if (Learning != null)
                {
                    foreach (clKnowledgeType rKnowledge in Learning.Knowledge)
                    {
                        clKnowledge Knowledge = MainLogic.GetKnowledge(rKnowledge);
                        if (Knowledge != null)
                        {
                            // Checking if this is starting discovery
                            if (Knowledge.Level < 1)
                            {
                                MainLogic.AddKnowledge(rKnowledge, 0);
                                AddLogBlock(BookItem.ItemType, GameData.LogIcons_Obj.ResearchProgress, rKnowledge, MainLogic.GetKnowledge(rKnowledge).Progress);
                            }
                        }
                        else
                        {
                            clKnowledgeList Discovered = MainLogic.AddKnowledge(rKnowledge, 0);
                            foreach (clKnowledgeType Recursively in Discovered.Knowledge)
                            {
                                AddLogBlock(GameData.LogBlockTypes_Obj.Knowledge, BookItem.ItemType, GameData.LogIcons_Obj.KnowledgeDiscovered, Recursively, 1);
                            }
                        }
                    }
                }
                // A quest aimed at this exact book ends. A permanent quest keeps going. A
                // skill-goal quest ends only when no other book for that skill is left for the
                // reader.
                if (Goal == BookItem) Finish();
                else if (Permanent) return;
                else
                {
                    clSkillType GoalSkill = Goal as clSkillType;
                    if (GoalSkill != null && !QuestLogic.GetBookToRead(reader, GoalSkill)) Finish();
                }
            }
        }
        /// <summary>
        /// Проверить, были ли обнаружены новые локации.
        /// </summary>
        private void LocationDiscovered(clLocation discoveredLocation, bool bLogEvent = true)
        {
            if (bLogEvent)
            {
                // Discoveries inside the quest's target location are logged only when their type
                // is shown on the map. Discoveries elsewhere are always logged.
                if (Location.InnerLocations.Contains(discoveredLocation))
                {
                    if (discoveredLocation.LocationType.ShowOnMap)
                    {
                        AddLogEvent(GameData.LogEventTypes_Obj.Discovery, Location, discoveredLocation);
                        AddLogBlock(discoveredLocation);
                    }
                }
                else
                {
                    AddLogEvent(GameData.LogEventTypes_Obj.Discovery, discoveredLocation);
                    AddLogBlock( discoveredLocation);
                }
            }
            discoveredLocation.Visibility = eVisibility.PartiallyExplored;
            Log.AddLog("Discovery: " + discoveredLocation.Name + " (" + discoveredLocation.LocationType.Name + ")");
            clKnowledgeType Knowledge = discoveredLocation.GetKnowledge();
            if (Knowledge != null)
            {
                // Knowledge tied to the location is queued on the quest only when it is not yet
                // known globally.
                if (!SM.Knowledge.ContainsKey(Knowledge.ID))
                {
                    AddLogBlock(GameData.LogIcons_Obj.KnowledgeDiscovered, Knowledge, 0);
                    this.Knowledge.Add(Knowledge);
                }
            }
            if (!DiscoveredLocations.Contains(discoveredLocation)) DiscoveredLocations.Add(discoveredLocation);
            // The location type's event runs once, at discovery, when its filter accepts this
            // quest. A QuestFailed result undoes the discovery, hides the location again and sends
            // the party back.
            if (discoveredLocation.LocationType.Event != null && discoveredLocation.LocationType.Event.FilterEvent(this, discoveredLocation))
            {
                if (discoveredLocation.LocationType.Event.StartEvent(this, discoveredLocation) == eEventResult.QuestFailed)
                {
                    MoveForward = false;
                    discoveredLocation.Visibility = eVisibility.Hidden;
                    if (DiscoveredLocations.Contains(discoveredLocation)) DiscoveredLocations.Remove(discoveredLocation);
                }
            }
        }
        /// <summary>
        /// Произвести очистку завесы тумана войны.
        /// </summary>
        private int RemoveFog(int Radius)
        {
            clLocationList NewLocations;
            // The biome's scouting bonus is a percentage added to the radius. For example, radius
            // 4 with bonus 50 gives 4 + 200/100 = 6.
            int BonusScouting = MapLogic.MapGetBiome(CurrentPosition.X, CurrentPosition.Y).Type.ScoutingBonus;
            clCoordinates Report = SM.Map.Reveal(CurrentPosition.X, CurrentPosition.Y, Radius + Radius * BonusScouting / 100, false, out NewLocations);
            for (int i = 0; i < Report.Point.Count; i++)
            {
                // FogReport keeps the time each point was first revealed by this quest; later
                // reveals do not overwrite it.
                if (!FogReport.ContainsKey(Report.Point[i])) FogReport.Add(Report.Point[i], SM.Time);
            }
            foreach (clLocation rLoc in NewLocations.Location)
            {
                // Locations already discovered by this quest are skipped, so their events and logs
                // do not repeat.
                if (!DiscoveredLocations.Contains(rLoc)) LocationDiscovered(rLoc);
            }
            return BonusScouting;
        }
        /// <summary>
        /// Проверить условия окончания задачи.
        /// </summary>
        public void Check()
        {
            // The current hour of the day indexes the schedule. Only non-task (travel) quests
            // follow it here.
            int Hour = SM.Time % CONST.HOURS_IN_DAY;
            if (!this.QuestType.TaskFlag)
            {
                bool bCamp = false;
                for (int i = TimeSkip.Count - 1; i >= 0; i--)
                {
                    // Any stay-emulation skip suspends the whole check, including cooldowns. A
                    // camp skip forces rest whatever the schedule says.
                    if (TimeSkip[i].Mode == eTimeSkip.StayEmulation) return; else if (TimeSkip[i].Mode == eTimeSkip.Camp) bCamp = true;
                }
                // The keys are copied first because the dictionary is changed inside the loop.
                // Each entry is an event cooldown in hours; it is removed once it reaches 0.
                List<long> HappenedList = new List<long>();
                foreach (var rPair in HappenedEvents) HappenedList.Add(rPair.Key);
                foreach (long key in HappenedList)
                {
                    HappenedEvents[key]--;
                    if (HappenedEvents[key] <= 0) HappenedEvents.Remove(key);
                }

                // The == tests bind before | and ||, so rest happens on Eat hours, on Sleep hours,
                // or while camping. Everything else is a work hour.
                if (SM.QuestSchedule[Hour] == GameData.Tasks_Obj.Eat || SM.QuestSchedule[Hour] == GameData.Tasks_Obj.Sleep | bCamp)
                {
                    // Sleep hours are not logged as a rest event.
                    if (SM.QuestSchedule[Hour] != GameData.Tasks_Obj.Sleep) AddLogEvent(GameData.LogEventTypes_Obj.Rest);
                    foreach (clCharacter Character in WholeGroup)
                    {
                        Character.ConditionSystem.SelfTreatment();
                        Character.ManageFreeTime();
                    }
                    CheckEvent(GameData.Events_Obj.SleepEvent);
                }
                else SetMembersActivity(GameData.Tasks_Obj.Work);
            }
        }
        /// <summary>
        /// Произвести случайное событие.
        /// </summary>
        /// <param name="questEvent">Опциональное событие.</param>
        /// <returns>Результат случайного события.</returns>
        public eEventResult CheckEvent(clEventType questEvent)
        {
            // The event is rolled only when a 0–99 roll is at least EVENT_SKIP_CHANCE. A null
            // event always gives Ok.
            if (questEvent != null && DM.RandomOut(100) >= CONST.EVENT_SKIP_CHANCE)
            {
                clLocation Place = null;
                // Standing on the quest location, the place is that location when it has inner
                // locations, otherwise its parent.
                if (Location != null && CurrentPosition.X == Location.X && CurrentPosition.Y == Location.Y)
                {
                    if (Location.InnerLocations.Count > 0) Place = Location; else if (Location.InnerOf != null) Place = Location.InnerOf;
                }
                LocationList.Clear();
                // Away from a place, the candidates are a synthetic global-events location plus
                // any path locations recorded at the current tile key.
                if (Place == null)
                {
                    LocationList.Add(new clLocation { LocationType = GameData.LocationTypes_Obj.GlobalEvents });
                    if (PathLocations.ContainsKey(DM.GetKeyByXY(CurrentPosition.X, CurrentPosition.Y))) LocationList.AddRange(PathLocations[DM.GetKeyByXY(CurrentPosition.X, CurrentPosition.Y)].Locations);
                }
                List<clAbilityMod> mods = GetRunScriptsList(questEvent);
                foreach (clAbilityMod mod in mods)
                {
                    clQuestEventType QuestEvent = mod.AbilityItem.Ability as clQuestEventType;
                    // Events on cooldown, or rejected by their filter at their location, keep
                    // their slot but get zero priority.
                    if (QuestEvent != null && (HappenedEvents.ContainsKey(QuestEvent.ID) || !QuestEvent.FilterEvent(this, mod.AbilityData.Location))) mod.Priority = 0;
                }
                clAbilityMod result = DM.RollAbility(mods, 0, 0);
                if (result != null)
                {
                    clQuestEventType QuestEvent = result.AbilityItem.Ability as clQuestEventType;
                    if (QuestEvent != null)
                    {
                        clLocation EventLocation = result.AbilityData.Location;
                        // The rolled event's filter is checked again before it starts. The
                        // cooldown is set only when the event actually runs, and only if it is not
                        // already counting down.
                        if (QuestEvent.FilterEvent(this, EventLocation))
                        {
                            if (!HappenedEvents.ContainsKey(QuestEvent.ID)) HappenedEvents.Add(QuestEvent.ID, QuestEvent.Cooldown);
                            eEventResult EventResult = QuestEvent.StartEvent(this, EventLocation);
                            if (EventResult == eEventResult.QuestFailed)
                            {
                                MoveForward = false;
                            }
                            return EventResult;
                        }
                    }
                }
            }
            return eEventResult.Ok;
        }

        /// <summary>
        /// Произвести время на квесте.
        /// </summary>
        public void Perform()
        {
            // Passed by reference into Movement, which can replace it with the travel event or
            // clear it to null. A null event makes the CheckEvent call after moving a no-op.
            clEventType Event = QuestType.EventType;
            bool bStay = false;
            // Walking back over the list lets expired skips be removed in place. Walk-emulation
            // skips are counted down in WillMove instead, so they tick only when movement is
            // attempted.
            for (int i = TimeSkip.Count - 1; i >= 0; i--)
            {
                if (TimeSkip[i].Mode != eTimeSkip.WalkEmulation)
                {
                    TimeSkip[i].Time--;
                }
                if (TimeSkip[i].Mode == eTimeSkip.StayEmulation) bStay = true;
                if (TimeSkip[i].Time <= 0)
                {
                    // An expired skip fires its event, if it has one, before it is dropped.
                    if (TimeSkip[i].Event != null)
                    {
                        AddLogEvent(GameData.LogEventTypes_Obj.RandomEvent);
                        TimeSkip[i].Event.Logic(this, TimeSkip[i].Event, null);
                    }
                    TimeSkip.Remove(TimeSkip[i]);
                }
            }
            // A stay skip uses up the hour: no work, movement or events happen.
            if (bStay) return;
            // Task quests act per member for reading and crafting. Research, healing and teaching
            // act once per hour for the whole group, after the member loop.
            if (QuestType.TaskFlag)
            {
                foreach (clCharacter Character in Group1)
                {
                    if (Character == null)
                    {
                        Log.AddLog("!!! Error! null character on quest!");
                        continue;
                    }
                    if (Character.Quest == this)
                    {
                        if (QuestType == GameData.QuestTypes_Obj.ReadBook) Reading(Character);
                        else if (QuestType == GameData.QuestTypes_Obj.Craft || QuestType == GameData.QuestTypes_Obj.Brew || QuestType == GameData.QuestTypes_Obj.Cook) Craft(Character);
                    }
                    // This runs for each member inside the loop, whether or not that member acted.
                    // It releases every book still held by the quest.
                    if (QuestType == GameData.QuestTypes_Obj.ReadBook)
                        foreach (clItem rItem in Items) rItem.InUse = null;
                }
                if (QuestType == GameData.QuestTypes_Obj.Research) Research(); else
                if (QuestType == GameData.QuestTypes_Obj.Heal) Healing(); else
                if (QuestType == GameData.QuestTypes_Obj.Teach) Teach();
            }
            else if (CurrentPosition.X == Location.X && CurrentPosition.Y == Location.Y && MoveForward)
            {
                // Quest target reached
                if (QuestType == GameData.QuestTypes_Obj.Exploration) Exploration();
                // At the target, exploration or a ritual runs first. Gathering happens only when
                // the hour's random event returns Ok.
                if (QuestType == GameData.QuestTypes_Obj.Ritual) Ritual();
                if (CheckEvent(Event) == eEventResult.Ok)
                    CheckGathering();
            }
            else
            {
                Movement(ref Event);
                CheckEvent(Event);
            }
        }
        /// <summary>
        /// Переместить участников.
        /// </summary>
        private void Movement(ref clEventType questEvent)
        {
            // The travel equipment check runs every travel hour, even when a walk-emulation skip
            // stops movement.
            SubEvents.GroupDangerEquip(WholeGroup, GameData.Events_Obj.TravelEquipment);
            if (WillMove())
            {
                questEvent = GameData.Events_Obj.TravelEvent;
                int groupSpeed = GetSpeed();
                ChangeWalkStamina();
                CheckCapacity(ref groupSpeed);
                // GroupMove returns false on arrival or on finishing back home. The event is then
                // cleared, so no travel event rolls on that hour.
                if (!GroupMove(groupSpeed)) questEvent = null;
            }
        }
        /// <summary>
        /// Произвести передвижение участников квеста.
        /// </summary>
        private bool GroupMove(int partySpeed)
        {
            // Leftover walking carries over between hours. The step cost is taken from the
            // starting tile and used for every step this hour.
            Footwalk += partySpeed;
            int CMoveCost = MapLogic.GetMoveCost(CurrentPosition.X, CurrentPosition.Y, 0);
            // Each step costs tile move cost times the map's footwalk setting. For example, speed
            // 100, cost 2 and setting 30 give steps of 60: one step, with 40 carried over.
            while (Footwalk >= CMoveCost * SM.Map.Settings.Footwalk)
            {
                Footwalk -= CMoveCost * SM.Map.Settings.Footwalk;
                int MoveIndex = 0;
                while (MoveIndex < Path.Length - 1 && Path[MoveIndex] != CurrentPosition) MoveIndex++;
                if (MoveForward) MoveIndex++; else MoveIndex--;
                // Stepping back is clamped at the path start, which is the return-home condition
                // checked below.
                if (MoveIndex < 0) MoveIndex = 0;
                CurrentPosition = Path[MoveIndex];

                // One script data object is shared by all members, so its Value after every
                // member's scouting scripts is added to the scouting radius.
                clScriptData SD = new clScriptData();
                SD.Quest = this;
                foreach (clCharacter rCharacter in Group1)
                {
                    SD.CharacterMain = rCharacter;
                    rCharacter.RunScripts(GameData.Events_Obj.Scouting, SD);
                }

                RemoveFog(CONST.SCOUTING_RADIUS + SD.Value);
                LogicEvents.DoQuestPositionChanged(this);
                // Arrival resets footwalk and WorkCount, so work at the target starts fresh and no
                // further steps are taken this hour.
                if (CurrentPosition.X == Location.X && CurrentPosition.Y == Location.Y && MoveForward)
                {
                    AddLogEvent(GameData.LogEventTypes_Obj.Arrived, Location);
                    AddLogBlock( GameData.LogTexts_Obj.Arrived);
                    Footwalk = 0;
                    WorkCount = 0;
                    return false;
                }
                // Back at the start of the path the quest is over.
                if (!MoveForward && MoveIndex == 0)
                {
                    Finish();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Подсчитать максимальную скорость перемещения группы.
        /// </summary>
        private int GetSpeed()
        {
            // The group moves at its slowest member's speed. An empty group returns int.MaxValue.
            int Speed = int.MaxValue;
            foreach (clCharacter rCharacter in WholeGroup)
            {
                clScriptData D = new clScriptData() { Bonus = 0 };
                rCharacter.RunScripts(GameData.Abilities_Obj.TravelSpeedChange, D);
                if (CONST.TRAVEL_SPEED + D.Bonus < Speed) Speed = CONST.TRAVEL_SPEED + D.Bonus;
            }
            return Speed;
        }
        /// <summary>
        /// Заставить участников тратить выносливость при передвижениях.
        /// </summary>
        private void ChangeWalkStamina()
        {
            foreach (clCharacter rCharacter in WholeGroup)
            {
                clScriptData D = new clScriptData() { Bonus = 0 };
                rCharacter.RunScripts(GameData.Abilities_Obj.TravelStaminaUse, D);
                // Each member loses the stamina their scripts put into Bonus; with no script it
                // stays 0.
                rCharacter.ChangeStamina(-D.Bonus);
            }
        }
        /// <summary>
        /// Проверить нагрузку на участников.
        /// </summary>
        private void CheckCapacity(ref int speed)
        {
            float Capacity;
            float Max;
            float CapacityState = GetCapacity(out Max, out Capacity);
            // A negative capacity state means overload, and speed drops in proportion. For
            // example, speed 100, state -20 and Max 80 give 100 - 25 = 75, never below 10; each
            // member also loses 1 stamina.
            if (CapacityState < 0)
            {
                speed = speed + (int)(CapacityState * speed / Max);
                if (speed < 10) speed = 10;
                foreach (clCharacter rCharacter in WholeGroup)
                {
                    rCharacter.ChangeStamina(-1);
                }
            }
        }
        /// <summary>
        /// Проверить, тратится ли время участников только на хождение по пустоши.
        /// </summary>
        private bool WillMove()
        {
            // Any walk-emulation skip spends the hour in place and counts down. Several such skips
            // all count down in the same hour.
            bool Move = true;
            foreach (clTimeSkip rSkip in TimeSkip)
            {
                if (rSkip.Mode == eTimeSkip.WalkEmulation)
                {
                    Move = false;
                    rSkip.Time--;
                }
            }
            return Move;
        }

        /// <summary>
        /// Пытаться собрать ингредиенты в локации.
        /// </summary>
        private void CheckGathering()
        {
            // Only quest types with a gathering skill gather, and only when the goal is a
            // resource.
            clSkillType GatherSkill = QuestType.Skill;
            clCraftType GatherCraft = QuestType.Craft;
            clEventType Event = QuestType.EventType;
            if (GatherSkill != null)
            {
                clLocation GatherLocation = null;
                clResource Resource = Goal as clResource;
                if (Resource == null) return;
                // A generic quest-target location leaves GatherLocation null, which makes
                // Gathering also take the gain out of the map tile's resource.
                if (Location.LocationType != GameData.LocationTypes_Obj.QuestTarget) GatherLocation = Location;
                AddLogEvent(GameData.LogEventTypes_Obj.Work);
                int Deposit = 0;
                if (QuestType.SkillCheck != null && QuestType.SkillCheck.Ability != null) SubEvents.GroupCheckPrepare(Group1, QuestType.SkillCheck, Resource.Item.Knowledge.SkillValue);
                foreach (clCharacter Apprentice in Group1)
                {
                    // Every member gathers in turn, but only the deposit left after the last
                    // member decides whether the party stays.
                    Deposit = Gathering(GatherLocation, Apprentice, GatherSkill, GatherCraft, Event, Resource);
                }
                WorkTime--;
                // The party turns home when the planned work is done or the deposit is empty.
                if (WorkTime < 1 || Deposit <= 0) MoveForward = false;
            }
        }
        /// <summary>
        /// Сбор ресурса на текущей позиции участников.
        /// </summary>
        private int Gathering(clLocation location, clCharacter apprentice, clSkillType gatherSkill, clCraftType gatherCraft, clEventType eventType, clResource resource)
        {
            bool Successful;
            // A quest-type skill check, when set, replaces the plain skill-and-craft check.
            if (QuestType.SkillCheck != null) Successful = apprentice.CheckSkill(QuestType.SkillCheck, resource.Item.Knowledge.SkillValue); else
                Successful = apprentice.CheckSkill(gatherSkill, gatherCraft, resource.Item.Knowledge.SkillValue);
            if (Successful)
            {
                // GainBonus is reset to 0 before the gathering scripts run for this member.
                GainBonus = 0;
                apprentice.RunScripts(eventType, new clScriptData { Quest = this, CharacterMain = apprentice, Bonus = GainBonus });
                // For example, GainBonus 0, roll 2 and rarity bonus 1 give 0 - 1 + 2 + 1 = 2. A
                // result below 1 is raised to 1.
                int Gain = GainBonus - 1 + DM.RandomOut(3) + resource.Item.Rarity.ResourceBonus;
                if (Gain < 1) Gain = 1;
                // Knowing the craft doubles the gain and adds a small random extra. The total is
                // then capped at what the deposit still holds, so it never goes negative.
                if (apprentice.HasCraft(gatherCraft)) Gain = Gain * 2 + DM.RandomOut(2);
                if (Gain > resource.Deposit) Gain = resource.Deposit;
                apprentice.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                ItemLogic.AddItem(resource.Item, Gain, Items, this);
                if (location == null) MapLogic.MapChangeResource(CurrentPosition.X, CurrentPosition.Y, resource.Item, -Gain);
                resource.ChangeDeposit(-Gain);
                Log.AddLog(apprentice.Name + " gathered " + resource.Item.Knowledge.Name + " (" + Gain + "), deposit left: " + resource.Deposit);
            }
            // The remaining deposit is returned even when the check failed, so the caller can see
            // an exhausted resource.
            return resource.Deposit;
        }

        #endregion

        public static Action<clQuest> OnObjectCreated;
        public long clQuest_ObjectID;
        private static Dictionary<string, DReadclQuestField> ReadField;
        /// <summary>
        /// The party's map tile. GroupMove sets it from Path, and it is compared with the
        /// location's X and Y to detect arrival.
        /// </summary>
        public stCoordinate CurrentPosition;
        public DCBAction<clQuest, int, int> OnMageTimeChanged;
        public DCBAction<clQuest, int, int> OnMageTimeUsedChanged;
    }
}
