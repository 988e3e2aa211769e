/*
 * Runs a group decision for a quest. Each member scores every option, and the leader's chosen
 * option decides how the outcome is resolved. The skill check result is stored in Result and the
 * checked character in ChosenSpecialist. MakeDecision sets disciples and leader, then calls
 * FindSpecialists, CountOptions and ChooseOption in that order, since ChooseOption reads the
 * optionTable that CountOptions fills. optionTable and chosenOptions are per-instance state, and
 * the return value is the index of the leader's option in Options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public partial class clDecision : ISerializeBin
    {
        public clDecision PrototypeObject = null;

        public List<clOption> Options = new List<clOption>();
        public int Difficulty = 0;

        private List<clCharacter> disciples;
        private clChosenOption leaderOption;
        private clCharacter leader;
        private int optionNumber;

        /// <summary>
        /// For each member, one clChosenOption per entry of Options in the same order, filled by
        /// CountOptions.
        /// </summary>
        private Dictionary<clCharacter, List<clChosenOption>> optionTable = new Dictionary<clCharacter, List<clChosenOption>>();
        /// <summary>
        /// Each member's final pick, written by ChooseOption; a member for whom nothing was picked
        /// has no entry.
        /// </summary>
        private Dictionary<clCharacter, clChosenOption> chosenOptions = new Dictionary<clCharacter, clChosenOption>();

        /// <summary>
        /// Set by CheckAction to the member whose skill is checked.
        /// </summary>
        public clCharacter ChosenSpecialist;
        /// <summary>
        /// Outcome of that skill check; left unchanged when the option has no SkillCheckType or
        /// when no check runs.
        /// </summary>
        public bool Result;

        /// <summary>
        /// Copies the given options into a new list. Unlike the parameterless constructor, it
        /// neither assigns the hash nor invokes OnObjectCreated.
        /// </summary>
        public clDecision(params clOption[] options)
        {
            Options = options.ToList();
        }

        /// <summary>
        /// Returns the index of the leader's option in Options, or -1 when the group is empty or
        /// Options is null. AddDifficulty replaces Difficulty for this call rather than adding to
        /// it, so with the default argument of zero Difficulty becomes zero.
        /// </summary>
        public int MakeDecision(clQuest Quest, clLocation Location, int AddDifficulty = 0)
        {
            disciples = Quest.WholeGroup;
            Difficulty = AddDifficulty;
            if (disciples == null || disciples.Count == 0)
            {
                Error.AddLog("No disciples in a group");
                return -1;
            }

            if (Options == null)
            {
                Error.AddLog("No options in decision");
                return -1;
            }

            leader = Quest.GetLeader();
            FindSpecialists();
            CountOptions();
            ChooseOption(leader, true);
            // Indexing chosenOptions requires the ChooseOption call above to have picked an option
            // for the leader.
            leaderOption = chosenOptions[leader];

            leaderOption.Option.OpenPerks(leader);

            if (leaderOption == null)
            {
                Error.AddLog("Your leader doesn't have an option");
                return -1;
            }

            // With a single member the leader acts alone. A Specialist option uses the specialist
            // with the highest Chance, a Leader option the leader's own check; the Group consent
            // makes no skill check on this path.
            if (disciples.Count == 1)
            {
                switch (leaderOption.Option.Consent)
                {
                    case eOptionConsent.Specialist:
                        var specialist = leaderOption.Option.Specialists.OrderByDescending(x => x.Chance).ToList();
                        SpecialistAction(specialist[0]);
                        break;
                    case eOptionConsent.Leader:
                        LeaderAction();
                        break;
                }

                return EndDecision();
            }

            // Other members choose only after the leader. Their picks are stored in chosenOptions,
            // but the action below follows the leader's option.
            foreach (var disciple in disciples)
            {
                if (disciple != leader)
                    ChooseOption(disciple);
            }

            MakeAction();
            return EndDecision();
        }

        #region Decisions

        /// <summary>
        /// Dispatches on the leader option's consent. Group consent only calls Disagreement, so no
        /// skill check runs and Result keeps its previous value.
        /// </summary>
        private void MakeAction()
        {
            switch (leaderOption.Option.Consent)
            {
                case eOptionConsent.Leader:
                    LeaderDecision();
                    break;
                case eOptionConsent.Specialist:
                    SpecialistDecision();
                    break;
                case eOptionConsent.Group:
                    GroupDecision();
                    break;
            }
        }

        private void LeaderDecision()
        {
            Disagreement();
            LeaderAction();
        }

        private void LeaderAction()
        {
            CheckAction(leader);
        }

        /// <summary>
        /// The target is the option's SkillLevel, plus Difficulty when AddDifficulty is set. For
        /// example, SkillLevel 12 with Difficulty 3 checks against 15, or against 12 without the
        /// flag. When the check type has an Ability, GroupCheckPrepare first receives a one-member
        /// list.
        /// </summary>
        private void CheckAction(clCharacter disciple)
        {
            ChosenSpecialist = disciple;
            var skill = leaderOption.Option.SkillLevel + 
                (leaderOption.Option.AddDifficulty ? Difficulty : 0);

            if (leaderOption.Option.SkillCheckType != null)
            {
                if (leaderOption.Option.SkillCheckType.Ability != null)
                {
                    var list = new List<clCharacter>();
                    list.Add(disciple);
                    SubEvents.GroupCheckPrepare(
                        list, leaderOption.Option.SkillCheckType, skill);
                }

                Result = disciple.CheckSkill(leaderOption.Option.SkillCheckType, skill);
            }
        }

        private void SpecialistDecision()
        {
            var specialist = FindHighestSpecialist(leaderOption.Option.Specialists);
            Disagreement();
            SpecialistAction(specialist);
        }

        /// <summary>
        /// A specialist with an AbilityItem performs its action before the check. The checked
        /// member is the ability's owner, who need not be the leader.
        /// </summary>
        private void SpecialistAction(clAbilityMod ability)
        {
            if (ability.AbilityItem != null)
            {
                ability.MakeAction();
            }

            ChosenSpecialist = ability.AbilityData.CharacterMain;
            CheckAction(ChosenSpecialist);
        }

        private void GroupDecision()
        {
            Disagreement();
        }

        #endregion

        #region Internal

        /// <summary>
        /// Matches by reference, so the index of the first slot holding the leader's option
        /// instance is returned.
        /// </summary>
        private int EndDecision()
        {
            return leaderOption != null ?
                Options.FindIndex(x => x == leaderOption.Option) : -1;
        }

        /// <summary>
        /// Only Specialist options collect specialists, using the current group and Difficulty.
        /// </summary>
        private void FindSpecialists()
        {
            foreach (var option in Options)
            {
                if(option.Consent == eOptionConsent.Specialist)
                    option.FindSpecialists(disciples, Difficulty);
            }
        }

        /// <summary>
        /// An option whose Chance for a member is below its DangerRisk gets weight -1000 instead of
        /// its decision possibility. The preferred pick in ChooseOption requires a non-negative
        /// weight, so such an option can never be chosen that way.
        /// </summary>
        private void CountOptions()
        {
            foreach (var disciple in disciples)
            {
                var Options_ = new List<clChosenOption>();
                foreach (var option in Options)
                {
                    var obj = option.CountOption(disciple);

                    obj.Weight = WillRisk(disciple, obj.Chance, option) ?
                        obj.GetDecisionPossibility() : -1000;

                        Options_.Add(obj);
                }

                optionTable.Add(disciple, Options_);
            }
        }

        /// <summary>
        /// Picks by weight, with preferred options first. Among preferred options of non-negative
        /// weight, those with Chance 100 are rolled evenly through DM.Roll. If none has Chance 100,
        /// the preferred option with the highest Chance is taken. With bWriteLog set, a decision
        /// log listing the tied or chosen option indexes is added to the member.
        /// </summary>
        private void ChooseOption(clCharacter disciple, bool bWriteLog = false)
        {
            var needToWriteLog = new List<clChosenOption>();

            var preferredOptions = new List<clChosenOption>();

            clLogDecision log = null;
            clChosenOption chosenOption = null;

            int maxChoice = int.MinValue;

            foreach (var element in optionTable[disciple])
            {
                // A new maximum drops the ties gathered so far, and the check at the end of the
                // loop re-adds the current element. Example: weights 5, 8, 8 leave both 8s in
                // needToWriteLog.
                if (element.Weight > maxChoice)
                {
                    needToWriteLog.Clear();
                    maxChoice = element.Weight;
                }

                if (element.Option.Preferred && element.Weight >= 0)
                    preferredOptions.Add(element);

                if (element.Weight == maxChoice)
                    needToWriteLog.Add(element);
            }

            if (preferredOptions.Count > 0)
            {
                clChosenOption maxProbabilityChoice = null;
                var rollObj = new List<clRollObj>();

                foreach (var element in preferredOptions)
                {
                    if (element.Chance == 100)
                        rollObj.Add(new clRollObj() { Object = element, Possibility = 50 });
                    else
                    {
                        if (maxProbabilityChoice == null || element.Chance > maxProbabilityChoice.Chance)
                            maxProbabilityChoice = element;
                    }
                }

                if (rollObj.Count > 0)
                    chosenOption = (clChosenOption)DM.Roll(rollObj);
                else if (maxProbabilityChoice != null)
                    chosenOption = maxProbabilityChoice;
            }

            if (bWriteLog)
            {
                log = new clLogDecision() { Decision = this, Options = optionTable[disciple] };

                if (chosenOption == null)
                {
                    foreach (var element in needToWriteLog)
                    {
                        log.EvenChoices.Add(Options.IndexOf(element.Option));
                    }
                }
                else
                {
                    log.EvenChoices.Add(Options.IndexOf(chosenOption.Option));
                }
            }

            // With no preferred pick, the tied options are used. Any marked Default are rolled
            // among and win outright. Otherwise options with Chance 100 and no skill check are
            // rolled together with the tied option of highest Chance among the rest.
            if (chosenOption == null)
            {

                var defaultRollObj = new List<clRollObj>();
                var cheatRollObj = new List<clRollObj>();

                clChosenOption maxProbabilityChoice = null;

                foreach (var element in needToWriteLog)
                {
                    if (element.Option.Default)
                        cheatRollObj.Add(new clRollObj() { Object = element, Possibility = 50 });

                    if (element.Chance == 100 && element.Option.SkillCheckType == null)
                        defaultRollObj.Add(new clRollObj() { Object = element, Possibility = 50 });
                    else
                    {
                        if (maxProbabilityChoice == null || element.Chance > maxProbabilityChoice.Chance)
                            maxProbabilityChoice = element;
                    }
                }

                if (maxProbabilityChoice != null)
                    defaultRollObj.Add(new clRollObj() { Object = maxProbabilityChoice, Possibility = 50 });

                if (cheatRollObj.Count > 0)
                    chosenOption = (clChosenOption)DM.Roll(cheatRollObj);
                else if (defaultRollObj.Count > 0)
                    chosenOption = (clChosenOption)DM.Roll(defaultRollObj);
            }

            if (chosenOption != null)
            {
                if (bWriteLog)
                {
                    log.Choice = Options.IndexOf(chosenOption.Option);
                    disciple.AddLogBlock(GameData.LogBlockTypes_Obj.Decision, log);
                }

                if (!chosenOptions.ContainsKey(disciple))
                    chosenOptions.Add(disciple, chosenOption);
                else
                    chosenOptions[disciple] = chosenOption;
            }
        }

        private void ApplyDisciplesOpinion()
        {
            foreach (var disciple in disciples)
            {
                if (disciple == leader)
                    continue;

                // Bonus is (leader Charisma - 10) times the charisma coefficient plus the leader's
                // relation to the member times the relationship coefficient. For example, Charisma
                // 14 contributes 4 times the charisma coefficient before relations are added.
                var priority = 
                    (leader.GetStatValue(GameData.Stats_Obj.Charisma) - 10) * CONST.DECISION_CHARISMA_COEFF + 
                    leader.GetRelations(disciple) * CONST.LEADER_RELATIONSHIP_COEFF;

                var option = FindOption(disciple, leaderOption.Option);

                option.BonusPriority += priority;
            }
        }

        private void Disagreement()
        { }

        /// <summary>
        /// Takes the ability with the highest Chance. OrderByDescending is stable, so equal chances
        /// keep list order, and the list must be non-empty. The leader's log says whether the
        /// leader or another member is the specialist.
        /// </summary>
        private clAbilityMod FindHighestSpecialist(List<clAbilityMod> possibleAbilities)
        {
            possibleAbilities =
                possibleAbilities.OrderByDescending(x => x.Chance).ToList();

            var ability = possibleAbilities[0];
            var disciple = ability.AbilityData.CharacterMain;

            if (disciple == leader)
            {
                leader.AddLogBlock(
                    GameData.LogBlockTypes_Obj.Decision,
                    GameData.LogTexts_Obj.LeaderSpecialist);
            }
            else
            {
                leader.AddLogBlock(
                    GameData.LogBlockTypes_Obj.Decision,
                    GameData.LogTexts_Obj.SpecialistChoice, disciple);
            }

            return ability;
        }

        /// <summary>
        /// The member takes the risk when the ability chance reaches the option's DangerRisk. For
        /// example, 60 against a DangerRisk of 60 passes and 59 fails.
        /// </summary>
        private bool WillRisk(clCharacter disciple, int abilityChance, clOption checkingOption)
        {
            int chance = checkingOption.DangerRisk;

            return abilityChance >= chance;
        }

        /// <summary>
        /// Returns null when the member has no entry holding that exact option instance.
        /// </summary>
        private clChosenOption FindOption(clCharacter disciple, clOption optionToFind)
        {
            foreach (var optionObj in optionTable[disciple])
            {
                if (optionObj.Option == optionToFind)
                {
                    return optionObj;
                }
            }

            return null;
        }

        #endregion

        #region Perks

        /// <summary>
        /// Opens the leader option's perks for every member except the leader, whose perks
        /// MakeDecision opens.
        /// </summary>
        public void OpenPerks()
        {
            foreach (var disciple in disciples)
            {
                if (disciple == leader)
                    continue;
                OpenPerks(disciple);
            }
        }

        public void OpenPerks(clCharacter disciple)
        {
            leaderOption.Option.OpenPerks(disciple); 
        }

        #endregion

    }
}
