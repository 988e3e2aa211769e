/*
 * Runs one turn-based fight between player characters and creatures, then sums up its results in a
 * game log. StartBattle wraps both sides in clBattleUnit objects and FormBattleGroup orders them.
 * Battle then loops ChooseUnit, ChooseAction and MakeAction until IsBattleOver finds a side empty
 * or the round cap is reached, and FinishBattle runs Consequences and sets Result. BattleGroup,
 * initiativeGroup and currentUnit are the turn state that every step reads and changes, so the
 * steps must run in this order. The remaining members copy, clear and save the public fields in
 * binary, version-safe binary, keyed-item and tagged-text formats, each with a matching reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace LogicEngine
{
    public class clBattle : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Round index. It is -1 until StartNewRound first runs, so the first round is 0 and is
        /// logged as 1. Battle keeps looping while it is below 100. After round 99, the loop ends
        /// right after the first turn of the round that raises it to 100.
        /// </summary>
        public int currentRound = -1;
        /// <summary>
        /// Units that escaped, one list per side. MakeEscapeAttempt adds a unit here when it takes
        /// it out of BattleGroup. FinishBattle compares these counts with Friends.Count and
        /// Enemies.Count to tell a full escape from a defeat.
        /// </summary>
        List<clBattleUnit> escapedDisciples = new List<clBattleUnit>(); 
        List<clBattleUnit> escapedEnemies = new List<clBattleUnit>();
        /// <summary>
        /// Full rosters built by StartBattle and kept for the whole battle; dead and escaped units
        /// stay in them. FormBattleGroup and RollInitiative build the turn order from them,
        /// Consequences and FinishBattle walk disciplesUnits, and GetLoot walks enemiesUnits to
        /// find the dead creatures.
        /// </summary>
        List<clBattleUnit> disciplesUnits = new List<clBattleUnit>(); 
        List<clBattleUnit> enemiesUnits = new List<clBattleUnit>();
        /// <summary>
        /// Log blocks recorded by Consequences in the order they are added: the Consequences
        /// header, each disciple's condition and skill blocks, then the lost-item, used-item and
        /// learned-knowledge blocks.
        /// </summary>
        public List<clLogBlock> ConsequencesBlocks = new List<clLogBlock>();

        /// <summary>
        /// Friends is a fresh copy of the disciples list given to StartBattle, while Enemies is set
        /// to the caller's creature list itself, so later changes to that list show here.
        /// FinishBattle compares their counts with the escaped lists, and Friends is the pool
        /// FormBattleGroup picks a tactician from.
        /// </summary>
        public List<clCharacter> Friends = new List<clCharacter>();
        public List<CreatureType> Enemies = new List<CreatureType>();
        /// <summary>
        /// Turn order of the units still in the fight: IsBattleOver removes the dead and
        /// MakeEscapeAttempt removes those that fled. Each round starts from a copy of it, and
        /// GetUnits, GetHealth and GetMaximumAttack read it. A unit missing from this list no
        /// longer acts, is no longer targeted and no longer counts.
        /// </summary>
        public List<clBattleUnit> BattleGroup = new List<clBattleUnit>();
        /// <summary>
        /// The log the whole battle writes to. StartBattle opens an event in it and FinishBattle
        /// ends that event, and Consequences edits that event's block list in between.
        /// </summary>
        public clGameLog BattleLog = new clGameLog();
        public eBattleResult Result;
        /// <summary>
        /// FinishBattle sets this to one of the GameData.LogTexts_Obj texts and writes it as the
        /// battle's closing log block.
        /// </summary>
        public clLogText ResultText = null;

        /// <summary>
        /// Static hook that the parameterless constructor calls with each new object; the copy
        /// constructor does not call it.
        /// </summary>
        public static Action<clBattle> OnObjectCreated;
        /// <summary>
        /// Nonzero when this battle is registered as a static object, and returned by
        /// Static_ObjectID. In this class only Deserialize with isStatic sets it.
        /// </summary>
        public long clBattle_ObjectID;

        /// <summary>
        /// Units still due to act this round, front first. It is null until the first ChooseUnit
        /// and is refilled from BattleGroup whenever it empties. ChooseUnit shortens it as each
        /// unit takes its turn, and IsBattleOver shortens it as units die.
        /// </summary>
        List<clBattleUnit> initiativeGroup = null;//группа на ход
        /// <summary>
        /// The unit taking the current turn. It is null when that turn is to be skipped: a creature
        /// that cannot attack, or a unit that has just escaped. ChooseAction and MakeAction do
        /// nothing when it is null. CreateAttack and GetMaximumAttack read it for the acting side
        /// and for what that unit knows.
        /// </summary>
        clBattleUnit currentUnit = null;//юнит на данном ходу

        /// <summary>
        /// Difficulty passed to StartBattle. FormBattleGroup passes it to the tactics check, and
        /// RollInitiative adds it to the reflex target of 10.
        /// </summary>
        public int DifficultyLevel;

        //методы получения юнитов\параметров
        public List<clBattleUnit> GetFriendUnits()
        {
            return GetUnits(false);
        }
        public List<clBattleUnit> GetEnemyUnits()
        {
            return GetUnits(true);
        }
        /// <summary>
        /// Builds a new list in BattleGroup order on each call, so callers may change the result
        /// freely, and only units still in the fight appear. For example, with BattleGroup A, X, B
        /// where only X is an enemy, GetUnits(false) gives A, B and GetUnits(true) gives X.
        /// </summary>
        public List<clBattleUnit> GetUnits(bool isEnemy)
        {
            List<clBattleUnit> result = new List<clBattleUnit>();
            foreach (clBattleUnit u in BattleGroup)
            {
                if (u.IsEnemy == isEnemy)
                {
                    result.Add(u);
                }
            }
            return result;
        }
        /// <summary>
        /// Sums current Health over one side of BattleGroup, so dead and escaped units no longer
        /// add to it; an empty side gives 0.
        /// </summary>
        public int GetHealth(bool isEnemy)
        {
            int result = 0;
            foreach (clBattleUnit u in BattleGroup)
            {
                if (u.IsEnemy == isEnemy)
                {
                    result += u.Health;
                }
            }
            return result;
        }
        /// <summary>
        /// Same walk as GetHealth but summing MaxHealth, so the two together give a side's
        /// remaining share, for example 45 of 60.
        /// </summary>
        public int GetMaxHealth(bool isEnemy)
        {
            int result = 0;
            foreach (clBattleUnit u in BattleGroup)
            {
                if (u.IsEnemy == isEnemy)
                {
                    result += u.MaxHealth;
                }
            }
            return result;
        }

        //начать битву( вход - игроки и оппоненты на битву, выход - логи боя и трофеи(MainLogic))
        public void StartBattle(List<clCharacter> Disciples, List<CreatureType> Creatures, int DifficultyLevel, bool IsAmbush = false)
        {
            // The log event opens before anything else, so every block written during the fight,
            // and the Consequences summary, lands in it until FinishBattle ends it. The whole
            // fight runs inside this call. The rosters are only ever added to, so a second
            // StartBattle on the same object would add a second set of units.
            BattleLog.AddLogEvent(GameData.LogEventTypes_Obj.Encounter);
            Friends = new List<clCharacter>(Disciples);
            Enemies = Creatures;
            this.DifficultyLevel = DifficultyLevel;
            // Each disciple enters with its own current and maximum health points, so a wounded
            // character starts the fight wounded. IsUnknown is set true for every disciple.
            foreach (clCharacter u in Disciples)
            {
                clBattleUnit BUnit = new clBattleUnit();

                BUnit.Health = u.GetHealthPoints();
                BUnit.MaxHealth = u.GetMaxHealthPoints();
                BUnit.Unit = u;
                BUnit.IsEnemy = false;
                BUnit.IsUnknown = true;
                BUnit.CurrentBattle = this;
                disciplesUnits.Add(BUnit);
            }
            // Creatures start at full health, since Health and MaxHealth both come from the
            // creature type. A creature whose knowledge is not researchable is always known.
            // Otherwise it stays unknown unless MainLogic holds that knowledge with a Level above
            // 0, so a missing entry and Level 0 both leave it unknown.
            foreach (CreatureType c in Enemies)
            {
                clBattleUnit BUnit = new clBattleUnit();

                BUnit.Health = c.Health;
                BUnit.MaxHealth = c.Health;
                BUnit.Unit = c;
                BUnit.IsEnemy = true;
                if (c.Knowledge.NotResearchable)
                {
                    BUnit.IsUnknown = false;
                }
                else
                {
                    clKnowledge k = MainLogic.GetKnowledge(c.Knowledge);
                    BUnit.IsUnknown = (k == null || k.Level <= 0);
                }
                BUnit.CurrentBattle = this;
                enemiesUnits.Add(BUnit);
            }
            // Order matters: FormBattleGroup reads both filled rosters, and Battle needs
            // BattleGroup built before its first turn.
            FormBattleGroup(IsAmbush);
            Battle();
        }

        //формирование исходной боевой группы перед первым ходом
        void FormBattleGroup(bool isAmbush)
        {
            // The tactician is picked from Friends by SubEvents.GetSpecialist and then rolls
            // Tactics against DifficultyLevel; Compromised holds whether that roll passed. The
            // pick is used directly, so GetSpecialist must return a character.
            clCharacter Tactician = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.Tactics, Friends, DifficultyLevel);
            bool Compromised = Tactician.CheckSkill(GameData.SkillChecks_Obj.Tactics, DifficultyLevel);

            // There are four outcomes. In an ambush, a passed roll only earns a fair initiative
            // roll, and a failed one lets every enemy act first. Otherwise, a passed roll puts
            // every disciple first, and a failed one falls back to the initiative roll.
            if (isAmbush)
            {
                if (Compromised)
                {
                    BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.InitiativeRoll);
                    RollInitiative();
                }
                else
                {
                    BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.InitiativeLose);
                    // New lists are built so BattleGroup never aliases a roster; removing dead or
                    // escaped units from it leaves disciplesUnits and enemiesUnits whole.
                    BattleGroup = new List<clBattleUnit>(enemiesUnits);
                    BattleGroup.AddRange(disciplesUnits);
                }
            }
            else
            {
                if (Compromised)
                {
                    BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.InitiativeWon);
                    BattleGroup = new List<clBattleUnit>(disciplesUnits);
                    BattleGroup.AddRange(enemiesUnits);
                }
                else
                {
                    BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.InitiativeRoll);
                    RollInitiative();
                }
            }
        }

        //формирование группы игроков слева направо(отсроченные юниты вправо)
        void RollInitiative()
        {          
            // Orders the group as ready disciples, then all enemies, then disciples that failed
            // their reflex check, each part in roster order. For example, disciples A pass, B fail
            // and C pass, with enemies X and Y, give A, C, X, Y, B.
            List<clBattleUnit> NotReady = new List<clBattleUnit>();
            foreach (clBattleUnit u in disciplesUnits)
            {
                clCharacter Dude = (clCharacter)u.Unit;
                // The reflex target is 10 plus DifficultyLevel, for example 13 at difficulty 3.
                bool Ready = Dude.CheckStat(GameData.StatChecks_Obj.Reflexes, 10 + DifficultyLevel);

                if (Ready)
                {
                    // Appends to BattleGroup rather than replacing it. On a fresh battle the list
                    // is still empty from its initializer, so it ends up holding just these units.
                    BattleGroup.Add(u);
                }
                else
                {
                    NotReady.Add(u);
                }
            }

            BattleGroup.AddRange(enemiesUnits);
            BattleGroup.AddRange(NotReady);
        }

        //начало нового раунда
        void StartNewRound()
        {
            // The Battle loop checks this counter against its round cap.
            currentRound++;
            // The round works on a copy, so removing a unit from initiativeGroup when it acts
            // leaves BattleGroup untouched, and every unit still in BattleGroup gets a new slot
            // each round.
            initiativeGroup = new List<clBattleUnit>(BattleGroup);
            BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Battle, GameData.LogTexts_Obj.NewRound, currentRound + 1);
        }

        //битва
        void Battle()
        {
            // The cap ends a fight that neither side finishes. FinishBattle then finds both sides
            // present and sets Result to None.
            while (currentRound < 100)
            {
                ChooseUnit();
                ChooseAction();
                MakeAction();
                // Checked after every turn, even a skipped one, so a side emptied by damage or
                // escape ends the fight before anyone else acts.
                if (IsBattleOver())
                {
                    break;
                }
            }
            // Reached both when a side is emptied and when the round cap stops the loop.
            FinishBattle();
        }

        //выбор юнита
        void ChooseUnit()
        {
            // True on the first turn, while the field is still null, and again whenever every unit
            // of the round has acted.
            if (initiativeGroup == null || initiativeGroup.Count == 0)
            {
                StartNewRound();
            }
            // Every unit refreshes its abilities at the start of every turn, not only the acting
            // one, before any choice is made.
            foreach (clBattleUnit u in BattleGroup)
            {
                u.UpdateAbilities();
            }
            // Takes the front of the round's queue. BattleGroup must not be empty at the first
            // turn, because a copy of an empty list has no element 0.
            currentUnit = initiativeGroup[0];
            // Clears any action left from the unit's previous turn, so a unit that picks nothing
            // this turn skips instead of repeating it.
            currentUnit.BattleAction = null;
            initiativeGroup.Remove(currentUnit);

            // only creatures that can attack take a turn
            if (currentUnit.IsEnemy && !((CreatureType)currentUnit.Unit).CanAttack)
            {
                // The unit is already out of initiativeGroup, so it loses its slot this round.
                // With currentUnit null, ChooseAction and MakeAction do nothing and no skip is
                // logged.
                currentUnit = null;
            }
        }

        // выбор действия юниту
        void ChooseAction()
        {
            if (currentUnit == null)
            {
                return;
            }
            // Effects and morale are applied first, so CheckEscape sees the morale updated this
            // turn. Health lost here is only checked by IsBattleOver after the action, so the unit
            // still acts this turn.
            currentUnit.MakeEffects(); //making DoT(Damage over Time) and HoT (Heal...)
            currentUnit.UpdateMorale(this);

            // An escape attempt uses the whole turn whether or not it works. On success
            // currentUnit becomes null; on failure BattleAction stays null and MakeAction logs a
            // skip.
            if (currentUnit.CheckEscape())
            {
                MakeEscapeAttempt(currentUnit);
            }
            else
            {
                // The steps are tried in order, and each returns true once it sets BattleAction:
                // defense first, then an elemental debuff for disciples only, then an ordinary
                // attack.
                if (currentUnit.AbsorbAbilities.Count > 0 && DefenseStep())//ставим защиту базово
                {
                    return;
                }
                // Creatures never try the debuff step and go straight from defense to attack.
                if (!currentUnit.IsEnemy &&
                    currentUnit.AttackAbilities.Count > 0 && 
                    DebuffStep())
                {
                    return;
                }
                // This may leave BattleAction null when no attack ability qualifies, and
                // MakeAction then logs a skipped round.
                AttackStep();
            }
        }

        /// <summary>
        /// Picks a protective action for the acting unit's own side. It returns false, handing the
        /// turn to the next step, when every ally already has an absorb effect or no candidate
        /// comes back from the choice.
        /// </summary>
        bool DefenseStep()
        {
            // Candidates are allies, the acting unit included, that have no AbsorbDamage effect at
            // all. A unit already shielded at any percent is left out.
            List<clBattleUnit> units = GetUnits(currentUnit.IsEnemy).FindAll(x => x.CurrentEffectPercent(GameData.Abilities_Obj.AbsorbDamage) == 0);
            if (units.Count == 0)
            {
                return false;
            }

            List<clRollObj> pGroup = new List<clRollObj>();
            List<clRollObj> pUnits = new List<clRollObj>();
            foreach (clAbilityMod ability in currentUnit.AbsorbAbilities)
            {
                // Only abilities with a positive Priority that are flagged Safe are considered,
                // here and in the attack steps.
                if (ability.Priority > 0 && ability.Safe)
                {
                    if (!ability.AbilityItem.GroupEffect)
                    {
                        foreach (clBattleUnit t in units)
                        {
                            // AbilityData.Target is overwritten for each unit and ends on the last
                            // one. Each candidate built next records its own Target.
                            ability.AbilityData.Target = t;
                            pUnits.Add(CreateDefense(ability, t));
                        }
                    }
                    // A group shield is offered only while at least two allies are unshielded.
                    if (ability.AbilityItem.GroupEffect && units.Count > 1)
                    {
                        pGroup.Add(CreateDefense(ability, currentUnit.IsEnemy));
                    }
                }
            }

            // The group list is used only if it holds two or more candidates; otherwise the
            // single-target list is used, even if it is empty. For example, one group ability plus
            // two single-target abilities over three unshielded allies give one group candidate,
            // so the choice is made among the six single-target candidates.
            clAbilityBattleMod result = DM.ChooseHighest(pGroup.Count > 1 ? pGroup : pUnits, 1) as clAbilityBattleMod;
            if (result == null)
            {
                return false;
            }
            currentUnit.BattleAction = result;
            return true;
        }
        /// <summary>
        /// Fire attacks are tried against targets without Burn before acid attacks are tried
        /// against targets without Acid.
        /// </summary>
        bool DebuffStep()
        {
            if (ElementDebuff(GameData.Abilities_Obj.FireAttack, GameData.Abilities_Obj.Burn))
            {
                return true;
            }
            if (ElementDebuff(GameData.Abilities_Obj.AcidAttack, GameData.Abilities_Obj.Acid))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds attack candidates against every unit of the opposing side, scores each with
        /// CreateAttack and stores the pick in BattleAction. Unlike the other steps it reports
        /// nothing, and the pick may be null.
        /// </summary>
        void AttackStep()
        {
            List<clRollObj> pUnits = new List<clRollObj>();
            List<clRollObj> pGroup = new List<clRollObj>();
            foreach (clAbilityMod ability in currentUnit.AttackAbilities)
            {
                if (ability.Priority > 0 && ability.Safe)
                {
                    if (!ability.AbilityItem.GroupEffect)
                    {
                        // Targets are not filtered here, unlike in DefenseStep and ElementDebuff.
                        foreach (clBattleUnit t in GetUnits(!currentUnit.IsEnemy))
                        {
                            ability.AbilityData.Target = t;
                            pUnits.Add(CreateAttack(ability, t));
                        }
                    }
                    if (ability.AbilityItem.GroupEffect)
                    {
                        pGroup.Add(CreateAttack(ability, !currentUnit.IsEnemy));
                    }
                }
            }

            // The same rule as in DefenseStep applies: a single group candidate is passed over in
            // favor of the single-target list.
            clAbilityBattleMod result = DM.ChooseHighest(pGroup.Count > 1 ? pGroup : pUnits, 1) as clAbilityBattleMod;
            currentUnit.BattleAction = result;
        }
        /// <summary>
        /// Works like AttackStep but is limited to abilities whose ability is Attack and to
        /// opposing units not yet carrying Effect. It returns false when every opponent already has
        /// the effect or nothing is chosen, so DebuffStep moves on.
        /// </summary>
        bool ElementDebuff(IAbility Attack, IAbility Effect)
        {
            List<clBattleUnit> units = GetUnits(!currentUnit.IsEnemy).FindAll(x => !x.HasDebuff(Effect));
            if (units.Count == 0)
            {
                return false;
            }
            List<clRollObj> pGroup = new List<clRollObj>();
            List<clRollObj> pUnits = new List<clRollObj>();
            foreach (clAbilityMod ability in currentUnit.AttackAbilities)
            {
                if (ability.Priority > 0 && ability.Safe && ability.AbilityItem.Ability == Attack)
                {
                    if (!ability.AbilityItem.GroupEffect)
                    {
                        foreach (clBattleUnit t in units)
                        {
                            ability.AbilityData.Target = t;
                            pUnits.Add(CreateAttack(ability, t));
                        }
                    }
                    // Group debuffs need at least two opponents still free of the effect.
                    if (ability.AbilityItem.GroupEffect && units.Count > 1)
                    {
                        pGroup.Add(CreateAttack(ability, !currentUnit.IsEnemy));
                    }
                }
            }

            clAbilityBattleMod result = DM.ChooseHighest(pGroup.Count > 1 ? pGroup : pUnits, 1) as clAbilityBattleMod;
            if (result == null)
            {
                return false;
            }
            currentUnit.BattleAction = result;
            return true;
        }
        void MakeEscapeAttempt(clBattleUnit unit)
        {
            // The threshold is (CONST.ESCAPE_CHANCE + own side count - opposing count) * 10, with
            // both counts taken from BattleGroup and the escaping unit counted in its own side.
            // For example, two against four gives (ESCAPE_CHANCE - 2) * 10, twenty points below an
            // even fight, while outnumbering the other side raises it.
            if (DM.RandomOut(100) < (CONST.ESCAPE_CHANCE + GetUnits(unit.IsEnemy).Count - GetUnits(!unit.IsEnemy).Count) * 10)
            {
                if (unit.IsEnemy)
                {
                    escapedEnemies.Add(unit);
                }
                else
                {
                    escapedDisciples.Add(unit);
                }
                // The unit leaves BattleGroup but stays in its roster. It is already out of
                // initiativeGroup because ChooseUnit removed it when its turn began.
                BattleGroup.Remove(unit);
                BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Battle, unit, unit.Health, GameData.LogTexts_Obj.BattleEscape);
                // Clearing currentUnit makes MakeAction do nothing for the rest of this turn.
                currentUnit = null;   
            }
            else
            {
                // BattleAction stays null, so MakeAction also logs a skipped round for this unit.
                BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Battle, unit, unit.Health, GameData.LogTexts_Obj.EscapeFailed);
            }
        }
        //выполнение действия юнита
        void MakeAction()
        {
            if (currentUnit != null)
            {
                if (currentUnit.BattleAction != null)
                {
                    // CollectDataForBattle is called on the chosen mod's AbilityData with the
                    // acting unit and this battle, and the mod's MakeAction then receives that
                    // same data object.
                    clAbilityMod m = currentUnit.BattleAction.AbilityMod;
                    m.AbilityData.CollectDataForBattle(currentUnit, m, this);
                    m.MakeAction(m.AbilityData);
                    // An attack that brings no script of its own strikes through the unit's attack.
                    if (m.AbilityItem.Ability.Script == null && currentUnit.AttackAbilities.Contains(m))
                        foreach (clBattleUnit target in currentUnit.BattleAction.Target != null ? new List<clBattleUnit> { currentUnit.BattleAction.Target } : currentUnit.BattleAction.Targets)
                            currentUnit.MakeAttack(target);
                }
                else //nothing to do
                {
                    // Reached when no step chose an action or an escape attempt failed.
                    BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.BattleAction, currentUnit, currentUnit.Health, GameData.LogTexts_Obj.SkipRound);
                }
            }
        }
        //проверка окончания битвы
        bool IsBattleOver()
        {
            // Counts living units per side, collects those at or below zero health and reports
            // whether either side is empty. Escaped units are already out of BattleGroup, so a
            // side that fled entirely also ends the fight.
            int friends = 0;
            int enemies = 0;
            List<clBattleUnit> dead = new List<clBattleUnit>();
            foreach (clBattleUnit u in BattleGroup)
            {
                if (u.Health <= 0)
                {
                    Log.AddLog(u.Unit + " died");
                    dead.Add(u);
                    continue;
                }
                if (u.IsEnemy){
                    enemies++;
                }
                else
                {
                    friends++;
                }
            }
            // Dead units are removed after the loop, because removing from BattleGroup while the
            // foreach walks it would throw InvalidOperationException.
            foreach (clBattleUnit d in dead)
            {
                BattleGroup.Remove(d);
                // Removing them from initiativeGroup as well stops a unit killed this round from
                // taking its later turn.
                initiativeGroup.Remove(d);
            }

            return ((enemies == 0) || (friends == 0));
        }

        /// <summary>
        /// Summarizes the battle in the log. It appends a header, then for each disciple the
        /// condition and skill entries found in the event's blocks, and sets that disciple's health
        /// after the fight. It then takes item and knowledge blocks out of the event and appends
        /// one merged block each for lost items, used items and learned knowledge.
        /// </summary>
        void Consequences()
        {
            clGameLog log = BattleLog;
            // blocks is the current event's own list. The code takes blocks[blocks.Count - 1]
            // right after each AddLogBlock as the block just written, and removals from this list
            // change the event itself.
            List<clLogBlock> blocks = log.GetCurrentLogEvent().BlockList;
            BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Battle, GameData.LogTexts_Obj.Consequences);
            ConsequencesBlocks.Add(blocks[blocks.Count - 1]);
            // Every disciple is handled, including dead and escaped ones, because disciplesUnits
            // keeps the whole roster.
            foreach (clBattleUnit u in disciplesUnits)
            {
                clCharacter c = (clCharacter)u.Unit;
                List<clLogObject> cc = new List<clLogObject>();
                List<clLogSkill> ss = new List<clLogSkill>();
                List<clLogBlock> targetBlocks = new List<clLogBlock>();
                foreach (clLogBlock b in blocks)
                {
                    foreach (clLogObject lo in b.ObjList)
                    {
                        // Condition objects are gathered only from blocks whose Character is this
                        // disciple.
                        if (lo.Obj is clConditionType && b.Character == c)
                        {
                            cc.Add(lo);
                        }
                        // Each skill log object of this disciple is kept once; when the same
                        // object appears again, AddChange is called on the kept one.
                        if (lo is clLogSkill && b.Character == c)
                        {
                            clLogSkill ls = (clLogSkill)lo;
                            clLogSkill s = ss.Find(x => x == ls);
                            if (!(ss.Contains(ls)))
                            {
                                ss.Add(ls);
                            }
                            else
                            {
                                s.AddChange(ls);
                            }
                        }
                    }
                }
                // Conditions and skills each get their own block naming this disciple, and each
                // block is recorded in ConsequencesBlocks.
                if (cc.Count > 0)
                {
                    log.AddLogBlock(c);
                    foreach (clLogObject co in cc)
                    {
                        log.AddLogObjects(co);
                    }
                    ConsequencesBlocks.Add(blocks[blocks.Count - 1]);
                }

                if (ss.Count > 0)
                {
                    log.AddLogBlock(c);
                    foreach (clLogSkill sk in ss)
                    {
                        log.AddLogObjects(sk);
                    }
                    ConsequencesBlocks.Add(blocks[blocks.Count - 1]);
                }
                for (int i = 0; i < targetBlocks.Count; i++)
                {
                    blocks.Remove(targetBlocks[i]);
                }

                // Splits the leftover battle health back into stat points and HP as
                // GetHealthPoints counts them: (points - 1) * HEALTH_CAP + HP, HP in 1..HEALTH_CAP
                // while health is left. For example, with HP_MULT 10 and HEALTH_CAP 100, 23 health
                // gives a residue of 230: 3 points and HP 30, and a residue of 200 gives 2 points
                // and HP 100. A Health stat of 5 then takes a penalty of 2 or 3.
                int residue = u.Health * CONST.HP_MULT;
                int points = (residue + CONST.HEALTH_CAP - 1) / CONST.HEALTH_CAP;
                // The penalty is the disciple's Health stat minus the points left. Only a positive
                // penalty is applied, as a HealthDamage condition with a negative value.
                int healthPenalty = c.GetStatValue(GameData.Stats_Obj.Health) - points;
                if (healthPenalty > 0)
                {
                    c.AddCondition(GameData.Conditions_Obj.HealthDamage, -healthPenalty);
                }
                // At zero health the residue is 0, so points is 0 and the penalty is the whole
                // Health stat. HP becomes (0 - 1) % HEALTH_CAP + 1 = -1 + 1 = 0, because C# keeps
                // the sign of the dividend.
                c.HP = (residue - 1) % CONST.HEALTH_CAP + 1;
            }
            // Item log objects are merged per item type into lost and used, and knowledge objects
            // are merged per key into learned.
            List<clLogBlock> blocksToRemove = new List<clLogBlock>();
            List<clLogObject> lost = new List<clLogObject>();
            List<clLogObject> used = new List<clLogObject>();
            List<clLogObject> learned = new List<clLogObject>();
            foreach (clLogBlock block in blocks)
            {
                foreach (clLogObject lo in block.ObjList)
                {
                    // Only item entries with a nonzero Value count.
                    if (lo.Obj is clItemType && lo.Value != 0)
                    {
                        clItemType it = (clItemType)lo.Obj;
                        clLogObject obj = used.Find(x => x.Obj == it) ?? lost.Find(x => x.Obj == it);
                        if (obj == null)
                        {
                            // On first sighting, a durable item with a positive value counts as
                            // used; anything else, including every non-durable item, counts as
                            // lost.
                            if (it.Durability > 0 && lo.Value > 0)
                            {
                               used.Add(lo);     
                            }
                            else
                            {
                                lost.Add(lo);
                            }
                        }
                        else
                        {
                            // For a later entry of a durable item, a positive value replaces the
                            // stored one, so 8 then 5 leaves one used entry with Value 5. A
                            // negative value moves it to lost, marked -1.
                            if (it.Durability > 0)
                            {
                                if (lo.Value > 0)
                                {
                                    obj.Value = lo.Value;
                                }
                                else
                                {
                                    used.Remove(obj);
                                    lost.Add(lo);
                                    lo.Value = -1;
                                }
                            }
                            else
                            {
                                // Values of non-durable items add up, so -1 and -1 give one lost
                                // entry of -2. obj is the first log object itself, so its Value
                                // changes in place.
                                obj.Value += lo.Value;
                            }
                        }
                        // Blocks holding items or knowledge are taken out of the event once the
                        // scan ends, so only the merged blocks below show them.
                        if (!blocksToRemove.Contains(block))
                        {
                            blocksToRemove.Add(block);
                        }
                    }

                    // A key already in learned or lost is not added again; a later entry only
                    // raises the kept Value when it is higher.
                    if (lo.Obj is clKnowledgeType)
                    {
                        clKnowledgeType key = (clKnowledgeType)lo.Obj;
                        clLogObject obj = learned.Find(x => x.Obj == key)
                            ?? lost.Find(x => x.Obj == key);

                        if (obj == null)
                        {
                            learned.Add(lo);
                        }
                        else
                        {
                            if (lo.Value > obj.Value)
                            {
                                obj.Value = lo.Value;
                            }
                        }
                        if (!blocksToRemove.Contains(block))
                        {
                            blocksToRemove.Add(block);
                        }
                    }

                }

            }

            // Removal waits until the scan ends, because the foreach over blocks cannot tolerate
            // changes to the list.
            for (int i = 0; i < blocksToRemove.Count; i++)
            {
                blocks.Remove(blocksToRemove[i]);
            }

            // The merged blocks are appended in the order lost, used, learned, each only when it
            // has entries.
            if (lost.Count > 0)
            {
                BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.ItemDestroyed, GameData.LogIcons_Obj.ItemLost);
                foreach (clLogObject lo in lost)
                {
                    BattleLog.AddLogObjects(lo);
                }
                ConsequencesBlocks.Add(blocks[blocks.Count - 1]);
            }

            if (used.Count > 0)
            {
                BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.ItemUsed, GameData.LogIcons_Obj.ItemDamaged);
                foreach (clLogObject lo in used)
                {
                    BattleLog.AddLogObjects(lo);
                }
                ConsequencesBlocks.Add(blocks[blocks.Count - 1]);
            }

            if (learned.Count > 0)
            {
                BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.Knowledge, GameData.LogIcons_Obj.KnowledgeDiscovered);
                foreach (clLogObject lo in learned)
                {
                    BattleLog.AddLogObjects(lo);
                }
                ConsequencesBlocks.Add(blocks[blocks.Count - 1]);
            }
        }

        //битва закончена
        public void FinishBattle()
        {
            // Consequences runs first so its blocks come before the result line. Both sides are
            // then counted from BattleGroup.
            Consequences();
            List<clBattleUnit> friends = GetFriendUnits();
            List<clBattleUnit> enemies = GetEnemyUnits();

            // The disciple side is checked first, so if both sides empty on the same turn it
            // counts as a loss or escape. Every disciple in the roster gets LostBattle, dead or
            // escaped alike. When both sides remain after the round cap, Result is set to None and
            // ResultText is not assigned.
            if (friends.Count == 0)
            {
                foreach (clBattleUnit u in disciplesUnits)
                {
                    clCharacter c = (clCharacter)u.Unit;
                    c.AddCondition(GameData.Conditions_Obj.LostBattle);
                }
                // This holds only when every disciple escaped. If some died and the rest fled, for
                // example two of three escaped, the result is EnemyWon.
                if (escapedDisciples.Count == Friends.Count)
                {
                    Result = eBattleResult.DisciplesEscaped;
                    ResultText = GameData.LogTexts_Obj.BattleEscape;
                }
                else
                {
                    Result = eBattleResult.EnemyWon;
                    ResultText = GameData.LogTexts_Obj.BattleDefeat;
                }
            }
            else if (enemies.Count == 0)
            {
                // Every disciple in the roster gets WonBattle, including those that died or
                // escaped.
                foreach (clBattleUnit u in disciplesUnits)
                {
                    clCharacter c = (clCharacter)u.Unit;
                    c.AddCondition(GameData.Conditions_Obj.WonBattle);
                }
                // EnemyEscaped needs every enemy to have fled; any killed enemy makes it
                // DisciplesWon. Both cases use the victory text.
                if (escapedEnemies.Count == Enemies.Count)
                {
                    Result = eBattleResult.EnemyEscaped;
                    ResultText = GameData.LogTexts_Obj.BattleVictory;
                }
                else
                {
                    Result = eBattleResult.DisciplesWon;
                    ResultText = GameData.LogTexts_Obj.BattleVictory;
                }
                

            }
            else
                Result = eBattleResult.None;
            // The result line closes the log, after the blocks of Consequences; then the event ends.
            BattleLog.AddLogBlock(ResultText);
            // Closes the event that StartBattle opened.
            BattleLog.EndEvent();
        }

        /// <summary>
        /// Loot comes only from creatures whose roster unit ended at zero health or below, so
        /// escaped creatures give nothing. It reads final health, so it is meant to be called after
        /// the fight.
        /// </summary>
        public List<clItem> GetLoot()
        {
            List<clItem> loot = new List<clItem>();
            foreach (clBattleUnit u in enemiesUnits)
            {
                if (u.Health <= 0)
                {
                    CreatureType c = (CreatureType)u.Unit;
                    loot.AddRange(c.GetLoot());
                }
            }
            return loot;
        }

        /// <summary>
        /// Builds a candidate and its Possibility score for one target. Trace with power 20, a best
        /// counter defense of 25, acid 10, absorb 20 and a known target, for a physical attack:
        /// RealPower is 20 - 500/100 = 15 and AcidPower is 5 - 7 = -2. AbsorbPower is 15*20/100 =
        /// 3, so the score is 15 - 2 - 3 = 10. A disciple attacking a wounded target makes it 15.
        /// </summary>
        clRollObj CreateAttack(clAbilityMod ability, clBattleUnit target)
        {
            clAbilityBattleMod r = new clAbilityBattleMod()
            {
                AbilityMod = ability,
                Target = target
            };
            float result = 0;
            int power = r.AbilityMod.AbilityItem.Power;
            clAbility counterAbility = r.AbilityMod.AbilityItem.Ability.Counter;

            // When the ability has a counter, the target's best defense against it cuts RealPower
            // by that percent in integer math. Without one, the full power counts and no acid term
            // is set.
            if (counterAbility != null)
            {
                int counter = r.Target.GetMaximumDefense(counterAbility); //максимальный шанс защиты
                int acid = r.Target.CurrentEffectPercent(GameData.Abilities_Obj.Acid); //debuf acid decrease defense percent
                if (r.AbilityMod.AbilityItem.Ability == GameData.Abilities_Obj.RangedAttack
                    || r.AbilityMod.AbilityItem.Ability == GameData.Abilities_Obj.PhysicalAttack)
                {                                                             
                    // Only ranged and physical attacks get this acid term.
                    r.AcidPower = power * counter / 100 - power * (counter + acid) / 100;
                }
                r.RealPower = power - (power * counter) / 100;
            }
            else
            {
                r.RealPower = power;
            }
            // An attacker that does not know the target scores with the raw power, blind to its
            // defense.
            if (currentUnit.CheckKnowledge(r.Target))
            {
                r.VisiblePower = r.RealPower;
            }
            else
            {
                r.VisiblePower = power;
            }
            // Absorption is taken from the power left after defense, in integer math.
            r.AbsorbPower = (r.RealPower * r.Target.CurrentEffectPercent(GameData.Abilities_Obj.AbsorbDamage) / 100); //class defense abilities subtract damage after all

            result += r.VisiblePower;
            result += r.AcidPower;
            result -= r.AbsorbPower;

            // Only disciples favor wounded targets, scoring them half again higher.
            if (!currentUnit.IsEnemy)
            {
                if (target.Health < target.MaxHealth)
                {
                    result *= 1.5f; 
                }
            }
            // The float score is rounded up to an int by DM.CeilToInt.
            return new clRollObj()
            {
                Object = r,
                Possibility = DM.CeilToInt(result)
            };  
        }
        /// <summary>
        /// Targets is the whole side selected by side, where true means creatures, fixed when the
        /// candidate is built. The score is just the ability's Power, with no defense or knowledge
        /// applied.
        /// </summary>
        clRollObj CreateAttack(clAbilityMod ability, bool side) //кеширует цель групповой атаки
        {
            clAbilityBattleMod r = new clAbilityBattleMod()
            {
                AbilityMod = ability,
                Targets = (side) ? GetEnemyUnits() : GetFriendUnits()
            };

            return new clRollObj() 
            { 
                Object = r,
                Possibility = ability.AbilityItem.Power
            };
        }

        //математика защиты от атак
        clRollObj CreateDefense(clAbilityMod ability, clBattleUnit target)
        {
            // Scores a shield for one ally as (Percent - current absorb) * 400 / Health, so weaker
            // allies score higher. Because DefenseStep offers only unshielded allies, the absorb
            // is 0: Percent 30 on an ally at 60 health gives 200, and at 120 health gives 100.
            clAbilityBattleMod r = new clAbilityBattleMod()
            {
                AbilityMod = ability,
                Target = target
            };
            float result = 0;
            int percent = ability.AbilityItem.Percent;
            int defendedPercent = target.CurrentEffectPercent(GameData.Abilities_Obj.AbsorbDamage);
            result += (percent - defendedPercent);


            result *= 400f / target.Health; 

            return new clRollObj()
            {
                Object = r,
                Possibility = DM.CeilToInt(result)
            };
        }

        /// <summary>
        /// A group defense covers the whole side selected by side and is scored by the ability's
        /// Percent alone.
        /// </summary>
        clRollObj CreateDefense(clAbilityMod ability, bool side)
        {
            clAbilityBattleMod r = new clAbilityBattleMod()
            {
                AbilityMod = ability,
                Targets = (side) ? GetEnemyUnits() : GetFriendUnits()
            };

            return new clRollObj()
            {
                Object = r,
                Possibility = ability.AbilityItem.Percent
            };
        }

        /// <summary>
        /// Builds a support score from the ability's Power. It is raised when the target's health
        /// is at most the combined attack against it, then a term from the counter ability's damage
        /// and defense is added. For example, Power 10, Health 20 and maxAttack 20 give attacksLess
        /// 1 and 10 * 1.5 = 15 before the counter term.
        /// </summary>
        int CountSupportPriority(clAbilityBattleMod battleItem)
        {
            float result = 0;
            int power = battleItem.AbilityMod.AbilityItem.Power;
            result += power;
            int maxAttack = GetMaximumAttack(battleItem.Target);
            int attacksLess = battleItem.Target.Health / maxAttack;
  

            if (battleItem.Target.Health <= maxAttack)
                result *= (1 + 0.5f / attacksLess);

            clAbility counterAbility = battleItem.AbilityMod.AbilityItem.Ability.Counter;
            if (counterAbility != null)
            {
        
                int biggestDamage = GetMaximumAttack(battleItem.Target, counterAbility);
                int defense = battleItem.Target.GetMaximumDefense(battleItem.AbilityMod.AbilityItem.Ability) / 100;
                int attacksTarget = biggestDamage / defense;
                int counter = defense + battleItem.AbilityMod.AbilityItem.Percent / 100;
                int residueDamage = attacksTarget - attacksTarget * counter;

                result += (biggestDamage - residueDamage);      
            }
            return DM.CeilToInt(result);
        }

        /// <summary>
        /// Sums, over every unit on the victim's opposing side, that unit's highest attack on the
        /// victim. The value is exact when the acting unit knows that attacker and otherwise drawn
        /// from DM.Random between half and double. A total of 0 is returned as 1 so callers can
        /// divide by it, and currentUnit must be set.
        /// </summary>
        int GetMaximumAttack(clBattleUnit victim, clAbility attackType = null)
        {
            int result = 0;
            foreach (clBattleUnit a in BattleGroup)
            {
                if (victim.IsEnemy == a.IsEnemy)
                {
                    continue;
                }
                int value = a.GetHighestAttack(victim, attackType);
                if (currentUnit.CheckKnowledge(a))
                    result += value;
                else result += DM.Random(value / 2, value * 2);
            }
            return (result == 0) ? 1 : result;
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Reports clBattle_ObjectID, which is zero for a battle not registered as static.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clBattle_ObjectID; }
        }

        /// <summary>
        /// Every object made with this constructor is passed to OnObjectCreated when a handler is
        /// set, including those built by DeserializeObject and DeserializeObjectVersionSafe.
        /// </summary>
        public clBattle()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        /// <summary>
        /// Gives the copy a new ID from Uin.NewUIN and copies only the saved fields. Turn state,
        /// rosters, DifficultyLevel and the static id keep their initial values. Given null, it
        /// returns at once without assigning an ID.
        /// </summary>
        public clBattle(clBattle obj)
        {
            if (obj == null)
            {
                return;
            }
            ID = Uin.NewUIN;
            // Each list is rebuilt. Null entries stay null, entries registered in
            // ClassCreator.StaticObjects are shared, and any other entry is copied through its own
            // copy constructor. A null source list gives a null list.
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] == null)
                    {
                        AbItems.Add(null);
                    }
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                    {
                        AbItems.Add(obj.AbItems[i]);
                    }
                    else
                    {
                        AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                    }
                }
            }
            else
            {
                AbItems = null;
            }
            if (obj.Friends != null)
            {
                Friends = new List<clCharacter>();
                for (int i = 0; i < obj.Friends.Count; i++)
                {
                    if (obj.Friends[i] == null)
                    {
                        Friends.Add(null);
                    }
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.Friends[i].Static_ObjectID))
                    {
                        Friends.Add(obj.Friends[i]);
                    }
                    else
                    {
                        Friends.Add(new clCharacter(obj.Friends[i]));
                    }
                }
            }
            else
            {
                Friends = null;
            }
            if (obj.Enemies != null)
            {
                Enemies = new List<CreatureType>();
                for (int i = 0; i < obj.Enemies.Count; i++)
                {
                    if (obj.Enemies[i] == null)
                    {
                        Enemies.Add(null);
                    }
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.Enemies[i].Static_ObjectID))
                    {
                        Enemies.Add(obj.Enemies[i]);
                    }
                    else
                    {
                        Enemies.Add(new CreatureType(obj.Enemies[i]));
                    }
                }
            }
            else
            {
                Enemies = null;
            }
            if (obj.BattleGroup != null)
            {
                BattleGroup = new List<clBattleUnit>();
                for (int i = 0; i < obj.BattleGroup.Count; i++)
                {
                    if (obj.BattleGroup[i] == null)
                    {
                        BattleGroup.Add(null);
                    }
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.BattleGroup[i].Static_ObjectID))
                    {
                        BattleGroup.Add(obj.BattleGroup[i]);
                    }
                    else
                    {
                        BattleGroup.Add(new clBattleUnit(obj.BattleGroup[i]));
                    }
                }
            }
            else
            {
                BattleGroup = null;
            }
            // The log follows the same rule: it is shared when static and copied otherwise.
            if (obj.BattleLog != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.BattleLog.Static_ObjectID))
                {
                    BattleLog = obj.BattleLog;
                }
                else
                {
                    BattleLog = new clGameLog(obj.BattleLog);
                }
            }
            else
            {
                BattleLog = null;
            }
            Result = obj.Result;
            if (obj.ResultText != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.ResultText.Static_ObjectID))
                {
                    ResultText = obj.ResultText;
                }
                else
                {
                    ResultText = new clLogText(obj.ResultText);
                }
            }
            else
            {
                ResultText = null;
            }
        }

        ~clBattle()
        {
        }

        /// <summary>
        /// Passes false to the base whatever goInDeep is, so nothing is listed in depth from here.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        /// <summary>
        /// Shallow copy: lists and objects are shared, so adding to or clearing a list through
        /// either battle shows in both. The ID is copied too.
        /// </summary>
        public void CopyFrom(clBattle obj)
        {
            if (obj == null)
            {
                return;
            }
            ID = obj.ID;
            AbItems = obj.AbItems;
            Friends = obj.Friends;
            Enemies = obj.Enemies;
            BattleGroup = obj.BattleGroup;
            BattleLog = obj.BattleLog;
            Result = obj.Result;
            ResultText = obj.ResultText;
        }

        /// <summary>
        /// Clears lists and objects in place, so a battle that shares them through CopyFrom loses
        /// them as well. ResultText.Clear acts on the referenced text object itself, which after
        /// FinishBattle is the one taken from GameData.LogTexts_Obj.
        /// </summary>
        public override void Clear()
        {
            if (Friends != null)
            {
                Friends.Clear();
            }
            if (Enemies != null)
            {
                Enemies.Clear();
            }
            if (BattleGroup != null)
            {
                BattleGroup.Clear();
            }
            if (BattleLog != null)
            {
                BattleLog.Clear();
            }
            Result = eBattleResult.None;
            if (ResultText != null)
            {
                ResultText.Clear();
            }
            base.Clear();
        }

        /// <summary>
        /// Copies through the copy constructor, with the same rules for shared and copied entries.
        /// </summary>
        public clBattle Clone()
        {
            return new clBattle(this);
        }

        /// <summary>
        /// The bytes start with the class name, which DeserializeFromBinFile skips when reading
        /// them back.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// ToArray is taken before the writer is disposed at the end of the using block.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Compresses the same bytes SerializeBin returns; DeserializeBinZip decompresses before
        /// reading.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Layout: class name, ID, AbItems, Friends, Enemies, BattleGroup, BattleLog, Result as an
        /// int, then ResultText. DeserializeBin reads in exactly this order with no field markers,
        /// so the two must change together. Rosters, the round counter and turn state are not
        /// written, so a loaded battle holds no fight in progress.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // DeserializeBin(byte[]) skips this name. Nested objects follow the same pattern:
            // DeserializeBin reads their name and passes it to ClassCreator.Create before calling
            // their own DeserializeBin.
            bw.Write("clBattle");
            bw.Write(ID);
            if (AbItems == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Each reference is tagged: -1 for null, -2 followed by the static id for a
                    // static object, and otherwise the object's HashID.
                    if (AbItems[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // The body follows the hash only the first time the writer sees that hash,
                        // so an object shared by several lists is written once and later entries
                        // refer back to it.
                        int hash = AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (Friends == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Friends.Count);
                for (int i = 0; i < Friends.Count; i++)
                {
                    if (Friends[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Friends[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Friends[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Friends[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Friends[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (Enemies == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Enemies.Count);
                for (int i = 0; i < Enemies.Count; i++)
                {
                    if (Enemies[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Enemies[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Enemies[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Enemies[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Enemies[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (BattleGroup == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(BattleGroup.Count);
                for (int i = 0; i < BattleGroup.Count; i++)
                {
                    if (BattleGroup[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (BattleGroup[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(BattleGroup[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = BattleGroup[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            BattleGroup[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Single references use the same tags as list entries.
            if (BattleLog == null)
            {
                bw.Write(-1);
            }
            else if (BattleLog.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(BattleLog.Static_ObjectID);
            }
            else
            {
                int hash = BattleLog.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    BattleLog.SerializeBin(bw);
                }
            }
            // Result is written as its int value.
            bw.Write((int)Result);
            if (ResultText == null)
            {
                bw.Write(-1);
            }
            else if (ResultText.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ResultText.Static_ObjectID);
            }
            else
            {
                int hash = ResultText.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    ResultText.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Writes the version-safe layout, which a reader can load even when fields were added or
        /// removed.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return writer.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Each field is written as a block: an id key, a name key, the offset where the block
        /// ends, then the value in the same encoding as SerializeBin. The reader looks fields up by
        /// key and can jump over ones it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clBattle");
            // The field count must equal the number of field blocks that follow, eight here.
            bw.Write(8);

            // The first key is built from fixed numbers and the second from the field's name and
            // type text. ReadField registers the same pair for each field.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // The end offset is back-filled: a placeholder is written at start, the value follows,
            // and the final position is written over the placeholder. With four-byte ints and
            // start at 100, the placeholder fills 100 to 103, the eight-byte ID ends at 112, and
            // 112 is written at 100.
            int start = bw.Position;
            bw.Write(start);
            bw.Write(ID);
            int end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            start = bw.Position;
            bw.Write(start);
            if (AbItems == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(6005441201401302746L, 8503402090408999174L));
            bw.Write(Utils.GetHash("Friends", "List<clCharacter>"));
            start = bw.Position;
            bw.Write(start);
            if (Friends == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Friends.Count);
                for (int i = 0; i < Friends.Count; i++)
                {
                    if (Friends[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Friends[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Friends[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Friends[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Friends[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(7734823539345527022L, 1315760028363062114L));
            bw.Write(Utils.GetHash("Enemies", "List<CreatureType>"));
            start = bw.Position;
            bw.Write(start);
            if (Enemies == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Enemies.Count);
                for (int i = 0; i < Enemies.Count; i++)
                {
                    if (Enemies[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Enemies[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Enemies[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Enemies[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Enemies[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(6870870983650493111L, 5645148237959795006L));
            bw.Write(Utils.GetHash("BattleGroup", "List<clBattleUnit>"));
            start = bw.Position;
            bw.Write(start);
            if (BattleGroup == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(BattleGroup.Count);
                for (int i = 0; i < BattleGroup.Count; i++)
                {
                    if (BattleGroup[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (BattleGroup[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(BattleGroup[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = BattleGroup[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            BattleGroup[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(3339322712685567445L, 3995618245532209357L));
            bw.Write(Utils.GetHash("BattleLog", "clGameLog"));
            start = bw.Position;
            bw.Write(start);
            if (BattleLog == null)
            {
                bw.Write(-1);
            }
            else if (BattleLog.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(BattleLog.Static_ObjectID);
            }
            else
            {
                int hash = BattleLog.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    BattleLog.SerializeBinVersionSafe(bw);
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(3673469278780746855L, 8239223905697661187L));
            bw.Write(Utils.GetHash("Result", "eBattleResult"));
            start = bw.Position;
            bw.Write(start);
            bw.Write((int)Result);
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            bw.Write(Utils.GetHash(4469055297549865516L, 8199850047908134552L));
            bw.Write(Utils.GetHash("ResultText", "clLogText"));
            start = bw.Position;
            bw.Write(start);
            if (ResultText == null)
            {
                bw.Write(-1);
            }
            else if (ResultText.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ResultText.Static_ObjectID);
            }
            else
            {
                int hash = ResultText.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    ResultText.SerializeBinVersionSafe(bw);
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;
        }

        /// <summary>
        /// A missing file is ignored, leaving the object unchanged.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Skips the leading class name before reading the fields.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                DeserializeBin(reader);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader reader = new GBufferReader(unpacked, 0))
            {
                reader.ReadString();
                DeserializeBin(reader);
            }
        }

        /// <summary>
        /// Reads the fields in SerializeBin's order. Every reference field is replaced, so nothing
        /// from before the call remains in them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int type = 0;
            int count = 0;
            ID = br.ReadInt64();

            count = br.ReadInt32();
            if (count == -1)
            {
                AbItems = null;
            }
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    type = br.ReadInt32();
                    // -1 gives null. -2 gives the registered static object, or null if the id is
                    // unknown. A hash seen earlier in this read gives the object already made.
                    if (type == -1)
                    {
                        AbItems.Add(null);
                    }
                    else if (type == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(type))
                    {
                        AbItems.Add((clAbilityItem)br.GetReadObject(type));
                    }
                    else
                    {
                        // Otherwise the class name follows. The new object is registered under its
                        // hash before its body is read, so later references, even ones inside its
                        // own body, resolve to it. If the name gives no clAbilityItem, null is
                        // added and no body is read.
                        clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (item != null)
                        {
                            br.AddToReadObject(type, item);
                            item.DeserializeBin(br);
                        }
                        AbItems.Add(item);
                    }
                }
            }

            count = br.ReadInt32();
            if (count == -1)
            {
                Friends = null;
            }
            else
            {
                Friends = new List<clCharacter>();
                for (int i = 0; i < count; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                    {
                        Friends.Add(null);
                    }
                    else if (type == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            Friends.Add((clCharacter)ClassCreator.StaticObjects[staticID]);
                        else Friends.Add(null);
                    }
                    else if (br.ContainReadObject(type))
                    {
                        Friends.Add((clCharacter)br.GetReadObject(type));
                    }
                    else
                    {
                        clCharacter item = ClassCreator.Create(br.ReadString()) as clCharacter;
                        if (item != null)
                        {
                            br.AddToReadObject(type, item);
                            item.DeserializeBin(br);
                        }
                        Friends.Add(item);
                    }
                }
            }

            count = br.ReadInt32();
            if (count == -1)
            {
                Enemies = null;
            }
            else
            {
                Enemies = new List<CreatureType>();
                for (int i = 0; i < count; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                    {
                        Enemies.Add(null);
                    }
                    else if (type == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            Enemies.Add((CreatureType)ClassCreator.StaticObjects[staticID]);
                        else Enemies.Add(null);
                    }
                    else if (br.ContainReadObject(type))
                    {
                        Enemies.Add((CreatureType)br.GetReadObject(type));
                    }
                    else
                    {
                        CreatureType item = ClassCreator.Create(br.ReadString()) as CreatureType;
                        if (item != null)
                        {
                            br.AddToReadObject(type, item);
                            item.DeserializeBin(br);
                        }
                        Enemies.Add(item);
                    }
                }
            }

            count = br.ReadInt32();
            if (count == -1)
            {
                BattleGroup = null;
            }
            else
            {
                BattleGroup = new List<clBattleUnit>();
                for (int i = 0; i < count; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                    {
                        BattleGroup.Add(null);
                    }
                    else if (type == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            BattleGroup.Add((clBattleUnit)ClassCreator.StaticObjects[staticID]);
                        else BattleGroup.Add(null);
                    }
                    else if (br.ContainReadObject(type))
                    {
                        BattleGroup.Add((clBattleUnit)br.GetReadObject(type));
                    }
                    else
                    {
                        clBattleUnit item = ClassCreator.Create(br.ReadString()) as clBattleUnit;
                        if (item != null)
                        {
                            br.AddToReadObject(type, item);
                            item.DeserializeBin(br);
                        }
                        BattleGroup.Add(item);
                    }
                }
            }

            // The log uses the same tag rules as list entries.
            type = br.ReadInt32();
            if (type == -1)
            {
                BattleLog = null;
            }
            else if (type == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    BattleLog = (clGameLog)ClassCreator.StaticObjects[staticID];
                else BattleLog = null;
            }
            else if (br.ContainReadObject(type))
            {
                BattleLog = (clGameLog)br.GetReadObject(type);
            }
            else
            {
                BattleLog = ClassCreator.Create(br.ReadString()) as clGameLog;
                if (BattleLog != null)
                {
                    br.AddToReadObject(type, BattleLog);
                    BattleLog.DeserializeBin(br);
                }
            }

            // Result is cast from the stored int without a range check.
            Result = (eBattleResult)br.ReadInt32();

            type = br.ReadInt32();
            if (type == -1)
            {
                ResultText = null;
            }
            else if (type == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    ResultText = (clLogText)ClassCreator.StaticObjects[staticID];
                else ResultText = null;
            }
            else if (br.ContainReadObject(type))
            {
                ResultText = (clLogText)br.GetReadObject(type);
            }
            else
            {
                ResultText = ClassCreator.Create(br.ReadString()) as clLogText;
                if (ResultText != null)
                {
                    br.AddToReadObject(type, ResultText);
                    ResultText.DeserializeBin(br);
                }
            }
        }

        /// <summary>
        /// Reads and drops the leading class name first.
        /// </summary>
        public static clBattle DeserializeObject(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                return DeserializeObject(reader);
            }
        }

        public static clBattle DeserializeObject(GBufferReader br)
        {
            // Goes through the parameterless constructor, so OnObjectCreated sees the object
            // before its fields are read.
            clBattle battle = new clBattle();
            battle.DeserializeBin(br);
            return battle;
        }

        /// <summary>
        /// Reads fields in whatever order they were written. Any exception stops the read, is
        /// logged through Error.AddError and gives false. Fields read before the failure keep their
        /// new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool success = true;
            try
            {
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                success = false;
                Error.AddError(e.Message, "");
            }
            return success;
        }

        /// <summary>
        /// Reads one block header and dispatches on the id key, then on the name key. An unknown
        /// field is logged and skipped by moving to the stored end offset. A known field's reader
        /// must consume exactly its value, because the end offset is not used in that case.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashId = br.ReadString();
            string hashName = br.ReadString();
            int nextPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashId))
            {
                ReadField[hashId](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clBattle." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clBattle." + hashName + " not found. Goto next field.", "");
                    br.Position = nextPosition;
                }
            }
        }

        /// <summary>
        /// Decompresses the whole file before reading it as version-safe data.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the leading class name, then reads the field count and the fields. The success
        /// flag is dropped here, so a failed read shows only through Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                DeserializeBinVersionSafe(reader);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader reader = new GBufferReader(unpacked, 0))
            {
                reader.ReadString();
                DeserializeBinVersionSafe(reader);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor; a failed read still returns the partly
        /// filled object.
        /// </summary>
        public static clBattle DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                return DeserializeObjectVersionSafe(reader);
            }
        }

        public static clBattle DeserializeObjectVersionSafe(GBufferReader br)
        {
            clBattle battle = new clBattle();
            battle.DeserializeBinVersionSafe(br);
            return battle;
        }

        /// <summary>
        /// Counts progress steps for Save ahead of time by following Save's walk. Each null, static
        /// or already-seen reference adds one step, and each new object adds its own recursive
        /// count; pc.ObjSet keeps shared objects from being counted twice. The two steps before and
        /// one after each list match its open item, count item and end item.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // MaxValue is raised at the start and at the end for the object's own open and end
            // items.
            pc.MaxValue++;
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null || AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(AbItems[i].GetHashCode());
                        AbItems[i].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            if (Friends != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Friends.Count; i++)
                {
                    if (Friends[i] == null || Friends[i].clCharacter_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(Friends[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(Friends[i].GetHashCode());
                        Friends[i].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            if (Enemies != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Enemies.Count; i++)
                {
                    if (Enemies[i] == null || Enemies[i].CreatureType_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(Enemies[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(Enemies[i].GetHashCode());
                        Enemies[i].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            if (BattleGroup != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < BattleGroup.Count; i++)
                {
                    if (BattleGroup[i] == null || BattleGroup[i].clBattleUnit_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(BattleGroup[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(BattleGroup[i].GetHashCode());
                        BattleGroup[i].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            if (BattleLog != null)
            {
                if (BattleLog.clGameLog_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(BattleLog.GetHashCode()))
                {
                    pc.ObjSet.Add(BattleLog.GetHashCode());
                    BattleLog.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            if ((int)Result != 0)
            {
                pc.IncMax(1);
            }
            if (ResultText != null)
            {
                if (ResultText.clLogText_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(ResultText.GetHashCode()))
                {
                    pc.ObjSet.Add(ResultText.GetHashCode());
                    ResultText.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            pc.MaxValue++;
        }

        /// <summary>
        /// With a progress object, the total is computed first. The text is built in memory and
        /// written to the file at the end, while SaveStr hands the file name to the saver instead.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                // The root is saved under the name clBattle, with the class id and this object's
                // hash code as uint text.
                Save(saver, "clBattle", "0E579CD5F5050AE2", ((uint)GetHashCode()).ToString(), "");
                data = saver.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "clBattle", "0E579CD5F5050AE2", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an 'O' open item, a 'P' item for each simple value, nested items for objects and
        /// lists, and an 'E' end item. Each field carries a fixed FieldID that Load switches on, so
        /// the ids here and in Load must match.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With no objID the open item carries only the name, key and hash, as for list
            // entries.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0E579CD5F5050AE2", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            // A zero ID and a zero Result are not written, so Load leaves those fields as they
            // were.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }
            if (AbItems != null)
            {
                // A list is written as an open item with the list type and element class id, then
                // a Count item, one item per entry, and an end item.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    string name = "AbItems[" + i + "]";
                    // Entries: null is written as Value "null", a static object by its StaticID, a
                    // first sighting as the full nested object, and a repeat by its hash alone.
                    // The hash goes into fs.ObjSet before the nested save, so a reference back to
                    // the object inside it is written as a hash.
                    if (AbItems[i] == null)
                    {
                        fs.Write(new FSItem('P') { Name = name, Value = "null" });
                    }
                    else if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = name, StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                    {
                        fs.ObjSet.Add(AbItems[i].GetHashCode());
                        AbItems[i].Save(fs, name, "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = name, Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (Friends != null)
            {
                fs.Write(new FSItem('O') { Name = "Friends", FieldID = "53579CF459050EDA", ListType = "List", FieldType = "Class", ClassID = "76022725F5247906", Hash = ((uint)Friends.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Friends.Count.ToString() });
                for (int i = 0; i < Friends.Count; i++)
                {
                    string name = "Friends[" + i + "]";
                    if (Friends[i] == null)
                    {
                        fs.Write(new FSItem('P') { Name = name, Value = "null" });
                    }
                    else if (Friends[i].clCharacter_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = name, StaticID = Friends[i].clCharacter_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(Friends[i].GetHashCode()))
                    {
                        fs.ObjSet.Add(Friends[i].GetHashCode());
                        Friends[i].Save(fs, name, "", ((uint)Friends[i].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = name, Hash = ((uint)Friends[i].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Friends", FieldID = "53579CF459050EDA" });
            }
            if (Enemies != null)
            {
                fs.Write(new FSItem('O') { Name = "Enemies", FieldID = "6B579D07370510EE", ListType = "List", FieldType = "Class", ClassID = "124284C64C3CFB62", Hash = ((uint)Enemies.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Enemies.Count.ToString() });
                for (int i = 0; i < Enemies.Count; i++)
                {
                    string name = "Enemies[" + i + "]";
                    if (Enemies[i] == null)
                    {
                        fs.Write(new FSItem('P') { Name = name, Value = "null" });
                    }
                    else if (Enemies[i].CreatureType_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = name, StaticID = Enemies[i].CreatureType_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(Enemies[i].GetHashCode()))
                    {
                        fs.ObjSet.Add(Enemies[i].GetHashCode());
                        Enemies[i].Save(fs, name, "", ((uint)Enemies[i].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = name, Hash = ((uint)Enemies[i].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Enemies", FieldID = "6B579D07370510EE" });
            }
            if (BattleGroup != null)
            {
                fs.Write(new FSItem('O') { Name = "BattleGroup", FieldID = "5F5A3CC19606C2B7", ListType = "List", FieldType = "Class", ClassID = "4E579869C404113E", Hash = ((uint)BattleGroup.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = BattleGroup.Count.ToString() });
                for (int i = 0; i < BattleGroup.Count; i++)
                {
                    string name = "BattleGroup[" + i + "]";
                    if (BattleGroup[i] == null)
                    {
                        fs.Write(new FSItem('P') { Name = name, Value = "null" });
                    }
                    else if (BattleGroup[i].clBattleUnit_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = name, StaticID = BattleGroup[i].clBattleUnit_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(BattleGroup[i].GetHashCode()))
                    {
                        fs.ObjSet.Add(BattleGroup[i].GetHashCode());
                        BattleGroup[i].Save(fs, name, "", ((uint)BattleGroup[i].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = name, Hash = ((uint)BattleGroup[i].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "BattleGroup", FieldID = "5F5A3CC19606C2B7" });
            }
            if (BattleLog != null)
            {
                if (BattleLog.clGameLog_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "BattleLog", ClassID = "3773499FE70450CD", FieldType = "Class", FieldID = "2E57A85090045DD5", StaticID = BattleLog.clGameLog_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(BattleLog.GetHashCode()))
                {
                    fs.ObjSet.Add(BattleLog.GetHashCode());
                    BattleLog.Save(fs, "BattleLog", "2E57A85090045DD5", ((uint)BattleLog.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "BattleLog", Hash = ((uint)BattleLog.GetHashCode()).ToString(), ClassID = "3773499FE70450CD", FieldType = "Class", FieldID = "2E57A85090045DD5" });
                }
            }
            if ((int)Result != 0)
            {
                fs.Write(new FSItem('P') { Name = "Result", FieldID = "32FAC8D89F096C67", FieldType = "Enum", ClassID = "72579A7D2C040103", Value = Result.ToString() });
            }
            if (ResultText != null)
            {
                if (ResultText.clLogText_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "ResultText", ClassID = "71CBB82C8508BE98", FieldType = "Class", FieldID = "3E05461D7409922C", StaticID = ResultText.clLogText_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(ResultText.GetHashCode()))
                {
                    fs.ObjSet.Add(ResultText.GetHashCode());
                    ResultText.Save(fs, "ResultText", "3E05461D7409922C", ((uint)ResultText.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "ResultText", Hash = ((uint)ResultText.GetHashCode()).ToString(), ClassID = "71CBB82C8508BE98", FieldType = "Class", FieldID = "3E05461D7409922C" });
                }
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory first; a missing file is ignored.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader loader = new FileStringLoader(data, prg))
                {
                    Load(loader);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader loader = new FileStringLoader(fileName, prg))
                {
                    Load(loader);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's end item or the end of the file. Items without a
        /// FieldID, and FieldIDs not listed below, are passed over one item at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E')
                {
                    return;
                }
                string fieldId = item.FieldID;
                if (fieldId == null)
                {
                    continue;
                }
                switch (fieldId)
                {
                    case "31826FA7165422C5":
                        {
                            if (item.FieldType == "Long")
                            {
                                ID = item.AsLong();
                            }
                            else
                            {
                                // When the field type does not match, items are skipped up to this
                                // field's end item.
                                FSItem current;
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "31826FA7165422C5") && !sr.EndFile);
                            }
                            break;
                        }
                    case "1759FEC925AAF072":
                        {
                            FSItem current = item;
                            // The list is read only when the list type, field type and element
                            // class id all match.
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                            {
                                current = sr.Read();
                                int count;
                                // An unreadable count parses as 0, which gives an empty list.
                                int.TryParse(current.Value, out count);
                                // The list is pre-filled with nulls up to the count, so an entry
                                // that cannot be resolved stays null and an early end item leaves
                                // the rest null.
                                AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    current = sr.Read();
                                    if (current.Mode == 'E' && current.FieldID == "1759FEC925AAF072")
                                    {
                                        break;
                                    }
                                    long staticId = 0;
                                    uint hash = 0;
                                    clAbilityItem value = null;
                                    // Resolution order: a known static id, then a hash already in
                                    // the loader's table, then a nested object read in place. A
                                    // 'P' item with an unknown hash stays null.
                                    if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0") long.TryParse(current.StaticID, out staticId);
                                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                    {
                                        value = (clAbilityItem)ClassCreator.StaticObjects[staticId];
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0") uint.TryParse(current.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                        {
                                            value = (clAbilityItem)sr.Objects[hash];
                                        }
                                        else if (current.Mode != 'P')
                                        {
                                            // The new object is put into sr.Objects under its hash
                                            // before its own Load, so references back to it from
                                            // inside resolve.
                                            value = new clAbilityItem();
                                            if (hash != 0) sr.Objects[hash] = value;
                                            value.Load(sr);
                                        }
                                    }
                                    AbItems[i] = value;
                                }
                            }
                            // If the loop did not stop on the list's end item, items are skipped
                            // until it is reached, keeping the reader aligned for the next field.
                            if (current.Mode != 'E' || current.FieldID != "1759FEC925AAF072")
                            {
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                            }
                            break;
                        }
                    case "53579CF459050EDA":
                        {
                            FSItem current = item;
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "76022725F5247906")
                            {
                                current = sr.Read();
                                int count;
                                int.TryParse(current.Value, out count);
                                Friends = new List<clCharacter>(new clCharacter[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    current = sr.Read();
                                    if (current.Mode == 'E' && current.FieldID == "53579CF459050EDA")
                                    {
                                        break;
                                    }
                                    long staticId = 0;
                                    uint hash = 0;
                                    clCharacter value = null;
                                    if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0") long.TryParse(current.StaticID, out staticId);
                                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                    {
                                        value = (clCharacter)ClassCreator.StaticObjects[staticId];
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0") uint.TryParse(current.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                        {
                                            value = (clCharacter)sr.Objects[hash];
                                        }
                                        else if (current.Mode != 'P')
                                        {
                                            value = new clCharacter();
                                            if (hash != 0) sr.Objects[hash] = value;
                                            value.Load(sr);
                                        }
                                    }
                                    Friends[i] = value;
                                }
                            }
                            if (current.Mode != 'E' || current.FieldID != "53579CF459050EDA")
                            {
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "53579CF459050EDA") && !sr.EndFile);
                            }
                            break;
                        }
                    case "6B579D07370510EE":
                        {
                            FSItem current = item;
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "124284C64C3CFB62")
                            {
                                current = sr.Read();
                                int count;
                                int.TryParse(current.Value, out count);
                                Enemies = new List<CreatureType>(new CreatureType[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    current = sr.Read();
                                    if (current.Mode == 'E' && current.FieldID == "6B579D07370510EE")
                                    {
                                        break;
                                    }
                                    long staticId = 0;
                                    uint hash = 0;
                                    CreatureType value = null;
                                    if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0") long.TryParse(current.StaticID, out staticId);
                                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                    {
                                        value = (CreatureType)ClassCreator.StaticObjects[staticId];
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0") uint.TryParse(current.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                        {
                                            value = (CreatureType)sr.Objects[hash];
                                        }
                                        else if (current.Mode != 'P')
                                        {
                                            value = new CreatureType();
                                            if (hash != 0) sr.Objects[hash] = value;
                                            value.Load(sr);
                                        }
                                    }
                                    Enemies[i] = value;
                                }
                            }
                            if (current.Mode != 'E' || current.FieldID != "6B579D07370510EE")
                            {
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "6B579D07370510EE") && !sr.EndFile);
                            }
                            break;
                        }
                    case "5F5A3CC19606C2B7":
                        {
                            FSItem current = item;
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "4E579869C404113E")
                            {
                                current = sr.Read();
                                int count;
                                int.TryParse(current.Value, out count);
                                BattleGroup = new List<clBattleUnit>(new clBattleUnit[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    current = sr.Read();
                                    if (current.Mode == 'E' && current.FieldID == "5F5A3CC19606C2B7")
                                    {
                                        break;
                                    }
                                    long staticId = 0;
                                    uint hash = 0;
                                    clBattleUnit value = null;
                                    if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0") long.TryParse(current.StaticID, out staticId);
                                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                    {
                                        value = (clBattleUnit)ClassCreator.StaticObjects[staticId];
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0") uint.TryParse(current.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                        {
                                            value = (clBattleUnit)sr.Objects[hash];
                                        }
                                        else if (current.Mode != 'P')
                                        {
                                            value = new clBattleUnit();
                                            if (hash != 0) sr.Objects[hash] = value;
                                            value.Load(sr);
                                        }
                                    }
                                    BattleGroup[i] = value;
                                }
                            }
                            if (current.Mode != 'E' || current.FieldID != "5F5A3CC19606C2B7")
                            {
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "5F5A3CC19606C2B7") && !sr.EndFile);
                            }
                            break;
                        }
                    case "2E57A85090045DD5":
                        {
                            // A single object reference is resolved by the same rules as a list
                            // entry.
                            if (item.FieldType == "Class" && item.ClassID == "3773499FE70450CD")
                            {
                                long staticId = 0;
                                uint hash = 0;
                                clGameLog value = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticId);
                                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                {
                                    value = (clGameLog)ClassCreator.StaticObjects[staticId];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        value = (clGameLog)sr.Objects[hash];
                                    }
                                    else if (item.Mode != 'P')
                                    {
                                        value = new clGameLog();
                                        if (hash != 0) sr.Objects[hash] = value;
                                        value.Load(sr);
                                    }
                                }
                                BattleLog = value;
                            }
                            else
                            {
                                FSItem current;
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "2E57A85090045DD5") && !sr.EndFile);
                            }
                            break;
                        }
                    case "32FAC8D89F096C67":
                        {
                            if (item.FieldType == "Enum" && item.ClassID == "72579A7D2C040103")
                            {
                                // Parsed by name. An unknown name makes Enum.TryParse give the
                                // enum's zero value.
                                eBattleResult result = eBattleResult.None;
                                if (!string.IsNullOrEmpty(item.Value)) Enum.TryParse(item.Value, out result);
                                Result = result;
                            }
                            else
                            {
                                FSItem current;
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "32FAC8D89F096C67") && !sr.EndFile);
                            }
                            break;
                        }
                    case "3E05461D7409922C":
                        {
                            if (item.FieldType == "Class" && item.ClassID == "71CBB82C8508BE98")
                            {
                                long staticId = 0;
                                uint hash = 0;
                                clLogText value = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticId);
                                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                {
                                    value = (clLogText)ClassCreator.StaticObjects[staticId];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        value = (clLogText)sr.Objects[hash];
                                    }
                                    else if (item.Mode != 'P')
                                    {
                                        value = new clLogText();
                                        if (hash != 0) sr.Objects[hash] = value;
                                        value.Load(sr);
                                    }
                                }
                                ResultText = value;
                            }
                            else
                            {
                                FSItem current;
                                do
                                {
                                    current = sr.Read();
                                }
                                while ((current.Mode != 'E' || current.FieldID != "3E05461D7409922C") && !sr.EndFile);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Applies mod text to this battle. Only a clBattle root that has fields is applied, and
        /// the parsed root is freed afterwards even if applying throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem root = reader.RootObject.ReadObject("clBattle");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            LoadMod(root);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches fields in place. List entries are matched by StaticObjectID against existing
        /// entries and patched. An unmatched id creates a new object, patches it, appends it and
        /// registers it in StaticObjects and AllStaticObjects. Entries without an id are ignored,
        /// and each list is walked directly, so it must be non-null.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }
            long valueId = 0;
            ReadItem node = null;
            ReadItem list = null;
            // ID changes only when the mod supplies it.
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            list = sr.ReadObject("AbItems");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        clAbilityItem found = null;
                        foreach (clAbilityItem existing in AbItems)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("AbItems"))
                        {
                            found = new clAbilityItem();
                            found.LoadMod(field.Value);
                            AbItems.Add(found);
                            // The id is read again from the entry and becomes the new object's
                            // static id.
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.clAbilityItem_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.clAbilityItem_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.clAbilityItem_ObjectID] = found;
                            }
                        }
                    }
                }
            }
            list = sr.ReadObject("Friends");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        clCharacter found = null;
                        foreach (clCharacter existing in Friends)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("Friends"))
                        {
                            found = new clCharacter();
                            found.LoadMod(field.Value);
                            Friends.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.clCharacter_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.clCharacter_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.clCharacter_ObjectID] = found;
                            }
                        }
                    }
                }
            }
            list = sr.ReadObject("Enemies");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        CreatureType found = null;
                        foreach (CreatureType existing in Enemies)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("Enemies"))
                        {
                            found = new CreatureType();
                            found.LoadMod(field.Value);
                            Enemies.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.CreatureType_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.CreatureType_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.CreatureType_ObjectID] = found;
                            }
                        }
                    }
                }
            }
            list = sr.ReadObject("BattleGroup");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        clBattleUnit found = null;
                        foreach (clBattleUnit existing in BattleGroup)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("BattleGroup"))
                        {
                            found = new clBattleUnit();
                            found.LoadMod(field.Value);
                            BattleGroup.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.clBattleUnit_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.clBattleUnit_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.clBattleUnit_ObjectID] = found;
                            }
                        }
                    }
                }
            }
            // A ValueID swaps in the registered object from AllStaticObjects. Otherwise the
            // existing log is patched, so it must not be null.
            if (sr.Exists("BattleLog"))
            {
                node = sr.ReadObject("BattleLog");
                if (node != null)
                {
                    if (node.Exists("ValueID"))
                    {
                        valueId = node.ReadInt64("ValueID");
                        if (valueId != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueId)) BattleLog = (clGameLog)ClassCreator.AllStaticObjects[valueId];
                    }
                    else
                    {
                        BattleLog.LoadMod(node);
                    }
                }
            }
            // Result is parsed by name, as in Load.
            if (sr.Exists("Result"))
            {
                eBattleResult result = eBattleResult.None;
                string text = sr.ReadString("Result");
                if (!string.IsNullOrEmpty(text)) Enum.TryParse(text, out result);
                Result = result;
            }
            if (sr.Exists("ResultText"))
            {
                node = sr.ReadObject("ResultText");
                if (node != null)
                {
                    if (node.Exists("ValueID"))
                    {
                        valueId = node.ReadInt64("ValueID");
                        if (valueId != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueId)) ResultText = (clLogText)ClassCreator.AllStaticObjects[valueId];
                    }
                    else
                    {
                        ResultText.LoadMod(node);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the text the same way as LoadMod but applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem root = reader.RootObject.ReadObject("clBattle");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            InitMod(root);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Narrower than LoadMod: it only calls InitMod on entries already present, never adds any,
        /// and changes neither ID nor Result. BattleLog and ResultText change only through a
        /// ValueID.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }
            long valueId = 0;
            ReadItem node = null;
            ReadItem list = null;
            list = sr.ReadObject("AbItems");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        clAbilityItem found = null;
                        foreach (clAbilityItem existing in AbItems)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }
            list = sr.ReadObject("Friends");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        clCharacter found = null;
                        foreach (clCharacter existing in Friends)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }
            list = sr.ReadObject("Enemies");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        CreatureType found = null;
                        foreach (CreatureType existing in Enemies)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }
            list = sr.ReadObject("BattleGroup");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticId = 0;
                    if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
                    if (staticId != 0)
                    {
                        clBattleUnit found = null;
                        foreach (clBattleUnit existing in BattleGroup)
                        {
                            if (existing != null && existing.Static_ObjectID == staticId)
                            {
                                found = existing;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }
            if (sr.Exists("BattleLog"))
            {
                node = sr.ReadObject("BattleLog");
                if (node != null && node.Exists("ValueID"))
                {
                    valueId = node.ReadInt64("ValueID");
                    if (valueId != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueId)) BattleLog = (clGameLog)ClassCreator.AllStaticObjects[valueId];
                }
            }
            if (sr.Exists("ResultText"))
            {
                node = sr.ReadObject("ResultText");
                if (node != null && node.Exists("ValueID"))
                {
                    valueId = node.ReadInt64("ValueID");
                    if (valueId != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueId)) ResultText = (clLogText)ClassCreator.AllStaticObjects[valueId];
                }
            }
        }

        /// <summary>
        /// An empty tag name means clBattle.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clBattle";
            using (GStringWriter writer = new GStringWriter())
            {
                Serialize(writer, tag_name);
                return writer.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clBattle";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize checks this class id before reading anything else.
            sw.WriteField("ClassID", 1033467082257533666L);
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Null entries are left out while Count still includes them, so Deserialize
                    // leaves those slots null.
                    if (AbItems[i] == null)
                    {
                        continue;
                    }
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                        sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                    }
                    else
                    {
                        // The hash is always written, but the body follows only the first time.
                        // The hash is added to sw.ObjSet after the body is written.
                        sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                        if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                            sw.ObjSet.Add(AbItems[i].GetHashCode());
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            if (Friends != null)
            {
                sw.WriteObject("Friends");
                sw.WriteField("Count", Friends.Count);
                for (int i = 0; i < Friends.Count; i++)
                {
                    if (Friends[i] == null)
                    {
                        continue;
                    }
                    if (Friends[i].clCharacter_ObjectID != 0)
                    {
                        sw.WriteField("Friends[" + i + "].ObjectID", Friends[i].clCharacter_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Friends[" + i + "].Hash", Friends[i].GetHashCode());
                        if (!sw.ObjSet.Contains(Friends[i].GetHashCode()))
                        {
                            Friends[i].Serialize(sw, "Friends[" + i + "]");
                            sw.ObjSet.Add(Friends[i].GetHashCode());
                        }
                    }
                }
                sw.WriteEndObject("Friends");
            }
            if (Enemies != null)
            {
                sw.WriteObject("Enemies");
                sw.WriteField("Count", Enemies.Count);
                for (int i = 0; i < Enemies.Count; i++)
                {
                    if (Enemies[i] == null)
                    {
                        continue;
                    }
                    if (Enemies[i].CreatureType_ObjectID != 0)
                    {
                        sw.WriteField("Enemies[" + i + "].ObjectID", Enemies[i].CreatureType_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Enemies[" + i + "].Hash", Enemies[i].GetHashCode());
                        if (!sw.ObjSet.Contains(Enemies[i].GetHashCode()))
                        {
                            Enemies[i].Serialize(sw, "Enemies[" + i + "]");
                            sw.ObjSet.Add(Enemies[i].GetHashCode());
                        }
                    }
                }
                sw.WriteEndObject("Enemies");
            }
            if (BattleGroup != null)
            {
                sw.WriteObject("BattleGroup");
                sw.WriteField("Count", BattleGroup.Count);
                for (int i = 0; i < BattleGroup.Count; i++)
                {
                    if (BattleGroup[i] == null)
                    {
                        continue;
                    }
                    if (BattleGroup[i].clBattleUnit_ObjectID != 0)
                    {
                        sw.WriteField("BattleGroup[" + i + "].ObjectID", BattleGroup[i].clBattleUnit_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("BattleGroup[" + i + "].Hash", BattleGroup[i].GetHashCode());
                        if (!sw.ObjSet.Contains(BattleGroup[i].GetHashCode()))
                        {
                            BattleGroup[i].Serialize(sw, "BattleGroup[" + i + "]");
                            sw.ObjSet.Add(BattleGroup[i].GetHashCode());
                        }
                    }
                }
                sw.WriteEndObject("BattleGroup");
            }
            if (BattleLog != null)
            {
                if (BattleLog.clGameLog_ObjectID != 0)
                {
                    sw.WriteField("BattleLog.ObjectID", BattleLog.clGameLog_ObjectID);
                }
                else
                {
                    sw.WriteField("BattleLog.Hash", BattleLog.GetHashCode());
                    if (!sw.ObjSet.Contains(BattleLog.GetHashCode()))
                    {
                        BattleLog.Serialize(sw, "BattleLog");
                        sw.ObjSet.Add(BattleLog.GetHashCode());
                    }
                }
            }
            // A zero Result is not written.
            if ((int)Result != 0) sw.WriteField("Result", Result.ToString());
            if (ResultText != null)
            {
                if (ResultText.clLogText_ObjectID != 0)
                {
                    sw.WriteField("ResultText.ObjectID", ResultText.clLogText_ObjectID);
                }
                else
                {
                    sw.WriteField("ResultText.Hash", ResultText.GetHashCode());
                    if (!sw.ObjSet.Contains(ResultText.GetHashCode()))
                    {
                        ResultText.Serialize(sw, "ResultText");
                        sw.ObjSet.Add(ResultText.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or the tag has no fields. A wrong ClassID still
        /// returns a new battle with nothing read into it.
        /// </summary>
        public static clBattle Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clBattle";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem root = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            clBattle battle = new clBattle();
                            long classId = root.ReadInt64("ClassID");
                            if (classId == 1033467082257533666L) battle.Deserialize(root, isStatic);
                            return battle;
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets every saved field first, so a null node or a missing field leaves empty lists, a
        /// new log and a null ResultText rather than old values.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            Friends = new List<clCharacter>();
            Enemies = new List<CreatureType>();
            BattleGroup = new List<clBattleUnit>();
            BattleLog = new clGameLog();
            ResultText = null;
            if (sr == null)
            {
                return;
            }
            int hash = 0;
            long staticId = 0;
            ReadItem list = null;
            int count;
            // The static id is read only for static loads, and is registered in AllStaticObjects
            // only if that id is not already taken.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clBattle_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clBattle_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBattle_ObjectID)) ClassCreator.AllStaticObjects[clBattle_ObjectID] = this;
            }
            ID = sr.ReadInt64("ID");

            // Lists are pre-sized with nulls to the stored Count. Each entry resolves by ObjectID
            // from StaticObjects, then by hash from the reader's table. Failing both, it is read
            // as a nested object and cached under its hash after reading.
            list = sr.ReadObject("AbItems");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                for (int i = 0; i < count; i++)
                {
                    string name = "AbItems[" + i + "]";
                    if (list.Exists(name + ".ObjectID"))
                    {
                        staticId = list.ReadInt64(name + ".ObjectID");
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticId];
                    }
                    else if (list.Exists(name) || list.Exists(name + ".Hash"))
                    {
                        hash = list.ReadInt32(name + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            AbItems[i] = (clAbilityItem)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            AbItems[i] = new clAbilityItem();
                            ReadItem itemNode = list.ReadObject(name);
                            AbItems[i].Deserialize(itemNode, isStatic);
                            if (hash != 0) list.StringReader.Objects[hash] = AbItems[i];
                        }
                    }
                }
            }

            list = sr.ReadObject("Friends");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                Friends = new List<clCharacter>(new clCharacter[count]);
                for (int i = 0; i < count; i++)
                {
                    string name = "Friends[" + i + "]";
                    if (list.Exists(name + ".ObjectID"))
                    {
                        staticId = list.ReadInt64(name + ".ObjectID");
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) Friends[i] = (clCharacter)ClassCreator.StaticObjects[staticId];
                    }
                    else if (list.Exists(name) || list.Exists(name + ".Hash"))
                    {
                        hash = list.ReadInt32(name + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            Friends[i] = (clCharacter)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            Friends[i] = new clCharacter();
                            ReadItem itemNode = list.ReadObject(name);
                            Friends[i].Deserialize(itemNode, isStatic);
                            if (hash != 0) list.StringReader.Objects[hash] = Friends[i];
                        }
                    }
                }
            }

            list = sr.ReadObject("Enemies");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                Enemies = new List<CreatureType>(new CreatureType[count]);
                for (int i = 0; i < count; i++)
                {
                    string name = "Enemies[" + i + "]";
                    if (list.Exists(name + ".ObjectID"))
                    {
                        staticId = list.ReadInt64(name + ".ObjectID");
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) Enemies[i] = (CreatureType)ClassCreator.StaticObjects[staticId];
                    }
                    else if (list.Exists(name) || list.Exists(name + ".Hash"))
                    {
                        hash = list.ReadInt32(name + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            Enemies[i] = (CreatureType)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            Enemies[i] = new CreatureType();
                            ReadItem itemNode = list.ReadObject(name);
                            Enemies[i].Deserialize(itemNode, isStatic);
                            if (hash != 0) list.StringReader.Objects[hash] = Enemies[i];
                        }
                    }
                }
            }

            list = sr.ReadObject("BattleGroup");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                BattleGroup = new List<clBattleUnit>(new clBattleUnit[count]);
                for (int i = 0; i < count; i++)
                {
                    string name = "BattleGroup[" + i + "]";
                    if (list.Exists(name + ".ObjectID"))
                    {
                        staticId = list.ReadInt64(name + ".ObjectID");
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) BattleGroup[i] = (clBattleUnit)ClassCreator.StaticObjects[staticId];
                    }
                    else if (list.Exists(name) || list.Exists(name + ".Hash"))
                    {
                        hash = list.ReadInt32(name + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            BattleGroup[i] = (clBattleUnit)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            BattleGroup[i] = new clBattleUnit();
                            ReadItem itemNode = list.ReadObject(name);
                            BattleGroup[i].Deserialize(itemNode, isStatic);
                            if (hash != 0) list.StringReader.Objects[hash] = BattleGroup[i];
                        }
                    }
                }
            }

            if (sr.Exists("BattleLog.ObjectID"))
            {
                staticId = sr.ReadInt64("BattleLog.ObjectID");
                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) BattleLog = (clGameLog)ClassCreator.StaticObjects[staticId];
            }
            else if (sr.Exists("BattleLog") || sr.Exists("BattleLog.Hash"))
            {
                hash = sr.ReadInt32("BattleLog.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    BattleLog = (clGameLog)sr.StringReader.Objects[hash];
                }
                else
                {
                    BattleLog = new clGameLog();
                    ReadItem logNode = sr.ReadObject("BattleLog");
                    BattleLog.Deserialize(logNode, isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = BattleLog;
                }
            }

            // Result is parsed by name; with no name it stays None.
            eBattleResult result = eBattleResult.None;
            string resultName = sr.ReadString("Result");
            if (!string.IsNullOrEmpty(resultName)) Enum.TryParse(resultName, out result);
            Result = result;

            if (sr.Exists("ResultText.ObjectID"))
            {
                staticId = sr.ReadInt64("ResultText.ObjectID");
                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) ResultText = (clLogText)ClassCreator.StaticObjects[staticId];
            }
            else if (sr.Exists("ResultText") || sr.Exists("ResultText.Hash"))
            {
                hash = sr.ReadInt32("ResultText.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    ResultText = (clLogText)sr.StringReader.Objects[hash];
                }
                else
                {
                    ResultText = new clLogText();
                    ReadItem textNode = sr.ReadObject("ResultText");
                    ResultText.Deserialize(textNode, isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = ResultText;
                }
            }
        }

        /// <summary>
        /// Signature of a reader for one version-safe field, given the buffer and the battle to
        /// fill.
        /// </summary>
        delegate void DReadclBattleField(GBufferReader br, clBattle obj);
        /// <summary>
        /// Readers for the version-safe format, each stored under both the id key and the name key
        /// of its field.
        /// </summary>
        static Dictionary<string, DReadclBattleField> ReadField;
        /// <summary>
        /// Runs once, before the class is first used, so ReadField is filled before any
        /// version-safe read.
        /// </summary>
        static clBattle()
        {
            ReadField = new Dictionary<string, DReadclBattleField>();
            // The chained assignment stores the same reader under both keys.
            ReadField[Utils.GetHash("ID", "long")] =
                ReadField[Utils.GetHash(3567536618255688389L, 8L)] =
                (br, obj) =>
                {
                    obj.ID = br.ReadInt64();
                };
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] =
                ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] =
                (br, obj) =>
                {
                    int type = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == -1)
                    {
                        obj.AbItems = null;
                    }
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();
                        for (int i = 0; i < count; i++)
                        {
                            type = br.ReadInt32();
                            if (type == -1)
                            {
                                obj.AbItems.Add(null);
                            }
                            else if (type == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
                                else obj.AbItems.Add(null);
                            }
                            else
                            {
                                // Nested objects are read with their version-safe reader, matching
                                // how SerializeBinVersionSafe wrote them.
                                if (br.ContainReadObject(type))
                                {
                                    obj.AbItems.Add((clAbilityItem)br.GetReadObject(type));
                                }
                                else
                                {
                                    clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                    if (item != null)
                                    {
                                        br.AddToReadObject(type, item);
                                        item.DeserializeBinVersionSafe(br);
                                    }
                                    obj.AbItems.Add(item);
                                }
                            }
                        }
                    }
                };

            ReadField[Utils.GetHash("Friends", "List<clCharacter>")] =
                ReadField[Utils.GetHash(6005441201401302746L, 8503402090408999174L)] =
                (br, obj) =>
                {
                    int type = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == -1)
                    {
                        obj.Friends = null;
                    }
                    else
                    {
                        obj.Friends = new List<clCharacter>();
                        for (int i = 0; i < count; i++)
                        {
                            type = br.ReadInt32();
                            if (type == -1)
                            {
                                obj.Friends.Add(null);
                            }
                            else if (type == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.Friends.Add((clCharacter)ClassCreator.StaticObjects[staticID]);
                                else obj.Friends.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(type))
                                {
                                    obj.Friends.Add((clCharacter)br.GetReadObject(type));
                                }
                                else
                                {
                                    clCharacter item = ClassCreator.Create(br.ReadString()) as clCharacter;
                                    if (item != null)
                                    {
                                        br.AddToReadObject(type, item);
                                        item.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Friends.Add(item);
                                }
                            }
                        }
                    }
                };

            ReadField[Utils.GetHash("Enemies", "List<CreatureType>")] =
                ReadField[Utils.GetHash(7734823539345527022L, 1315760028363062114L)] =
                (br, obj) =>
                {
                    int type = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == -1)
                    {
                        obj.Enemies = null;
                    }
                    else
                    {
                        obj.Enemies = new List<CreatureType>();
                        for (int i = 0; i < count; i++)
                        {
                            type = br.ReadInt32();
                            if (type == -1)
                            {
                                obj.Enemies.Add(null);
                            }
                            else if (type == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.Enemies.Add((CreatureType)ClassCreator.StaticObjects[staticID]);
                                else obj.Enemies.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(type))
                                {
                                    obj.Enemies.Add((CreatureType)br.GetReadObject(type));
                                }
                                else
                                {
                                    CreatureType item = ClassCreator.Create(br.ReadString()) as CreatureType;
                                    if (item != null)
                                    {
                                        br.AddToReadObject(type, item);
                                        item.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Enemies.Add(item);
                                }
                            }
                        }
                    }
                };

            ReadField[Utils.GetHash("BattleGroup", "List<clBattleUnit>")] =
                ReadField[Utils.GetHash(6870870983650493111L, 5645148237959795006L)] =
                (br, obj) =>
                {
                    int type = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == -1)
                    {
                        obj.BattleGroup = null;
                    }
                    else
                    {
                        obj.BattleGroup = new List<clBattleUnit>();
                        for (int i = 0; i < count; i++)
                        {
                            type = br.ReadInt32();
                            if (type == -1)
                            {
                                obj.BattleGroup.Add(null);
                            }
                            else if (type == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.BattleGroup.Add((clBattleUnit)ClassCreator.StaticObjects[staticID]);
                                else obj.BattleGroup.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(type))
                                {
                                    obj.BattleGroup.Add((clBattleUnit)br.GetReadObject(type));
                                }
                                else
                                {
                                    clBattleUnit item = ClassCreator.Create(br.ReadString()) as clBattleUnit;
                                    if (item != null)
                                    {
                                        br.AddToReadObject(type, item);
                                        item.DeserializeBinVersionSafe(br);
                                    }
                                    obj.BattleGroup.Add(item);
                                }
                            }
                        }
                    }
                };

            ReadField[Utils.GetHash("BattleLog", "clGameLog")] =
                ReadField[Utils.GetHash(3339322712685567445L, 3995618245532209357L)] =
                (br, obj) =>
                {
                    int type = 0;
                    type = br.ReadInt32();
                    if (type == -1)
                    {
                        obj.BattleLog = null;
                    }
                    else if (type == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            obj.BattleLog = (clGameLog)ClassCreator.StaticObjects[staticID];
                        else obj.BattleLog = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(type))
                        {
                            obj.BattleLog = (clGameLog)br.GetReadObject(type);
                        }
                        else
                        {
                            obj.BattleLog = ClassCreator.Create(br.ReadString()) as clGameLog;
                            if (obj.BattleLog != null)
                            {
                                br.AddToReadObject(type, obj.BattleLog);
                                obj.BattleLog.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };

            ReadField[Utils.GetHash("Result", "eBattleResult")] =
                ReadField[Utils.GetHash(3673469278780746855L, 8239223905697661187L)] =
                (br, obj) =>
                {
                    obj.Result = (eBattleResult)br.ReadInt32();
                };

            ReadField[Utils.GetHash("ResultText", "clLogText")] =
                ReadField[Utils.GetHash(4469055297549865516L, 8199850047908134552L)] =
                (br, obj) =>
                {
                    int type = 0;
                    type = br.ReadInt32();
                    if (type == -1)
                    {
                        obj.ResultText = null;
                    }
                    else if (type == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            obj.ResultText = (clLogText)ClassCreator.StaticObjects[staticID];
                        else obj.ResultText = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(type))
                        {
                            obj.ResultText = (clLogText)br.GetReadObject(type);
                        }
                        else
                        {
                            obj.ResultText = ClassCreator.Create(br.ReadString()) as clLogText;
                            if (obj.ResultText != null)
                            {
                                br.AddToReadObject(type, obj.ResultText);
                                obj.ResultText.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };

        }
    }
}
