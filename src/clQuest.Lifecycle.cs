/*
 * Runs a quest's life: its start, the work done on each step for rituals, exploration and
 * teaching, time and success forecasts, and its end by finishing, cancelling or failing. It also
 * checks membership and availability, assigns characters, tracks progress per character, loots
 * locations, computes carrying capacity and writes log entries. Start records the members, sets
 * the Active state, adds the quest to the journal and to SM.Quests, and runs StartReport and
 * Predict unless the quest is Fake. Finish and Fail move a quest from SM.Quests to SM.OldQuests
 * and then raise DoQuestComplete. Assign and Reassign keep Character.Quest and the InUse mark on
 * books in step for ReadBook quests.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Dynamic;

namespace LogicEngine
{
  public partial class clQuest : BaseObject, ISerializeBin, ILoggable
  {
    /// <summary>
    /// Advances a spell ritual by one step, and only when Goal is a clSpell. The performer is the
    /// WholeGroup member with the highest theory in the spell's skill; because the test is a strict
    /// &gt;, a tie keeps the earlier member. Index 0 is read without a check, so WholeGroup must
    /// not be empty.
    /// </summary>
    private void Ritual()
    {
      if (Goal is clSpell)
      {
        clSpell S = (clSpell)Goal;
        
        // find the character with best theory of this spell
        clCharacter Исполнитель = WholeGroup[0];
        for (int i = 1; i < WholeGroup.Count; i++)
          if (WholeGroup[i].GetSkill(S.Knowledge.SkillType).Theory > Исполнитель.GetSkill(S.Knowledge.SkillType).Theory)
            Исполнитель = WholeGroup[i];
        
        // WorkCount is still zero only on the first step, so the "ritual begins" entries are
        // logged once.
        if (WorkCount == 0)
        {
          // добавляем событие в лог: мы начинаем ритуал
          AddLogEvent(GameData.LogEventTypes_Obj.Ritual, this.Location);
          Исполнитель.AddLogBlock(S, GameData.LogTexts_Obj.RitualBegins);
        }
        // The counter goes up before the CastTime test, so with CastTime 3 steps one and two only
        // use the skill, and step three also completes. A CastTime of 1 finishes on the first
        // call.
        WorkCount++;
        Исполнитель.UseSkill(S.Knowledge.SkillType, null, S.Knowledge.SkillValue);
        if (WorkCount >= S.CastTime)
        {
          // добавляем событие в лог: ритуал закончился
          AddLogEvent(GameData.LogEventTypes_Obj.Ritual, this.Location);
          Исполнитель.AddLogBlock(S, GameData.LogTexts_Obj.RitualSuccess);
          
          // apply spell
          if (S.AbItems.Count > 0)
            S.AbItems[0].Action(new clScriptData { Quest = this, Spell = S, Target = this.Location });
          
          // add рассказ о проделанной работе
          LogicEvents.DoQuestReport(this);
          // ritual is finished
          MoveForward = false;
        }
      }
    }

    /// <summary>
    /// Adds each Group1 character's share to Progress on every step. A share is
    /// EXPLORATION_PER_HUMAN, plus the Bonus and Value that the Scouting scripts wrote, plus
    /// TravelMagic practice. It is halved with integer division when the TravelMagic check fails
    /// against the level at CurrentPosition, so 15 becomes 7.
    /// </summary>
    private void Exploration()
    {
      // calculate discovery progress
      foreach (clCharacter C in Group1)
      {
        // add discovery speed of the character
        clScriptData CheckData = new clScriptData { CharacterMain = C, Quest = this };
        C.RunScripts(GameData.Events_Obj.Scouting, CheckData);
        int Exp = CONST.EXPLORATION_PER_HUMAN + CheckData.Bonus + CheckData.Value + C.GetSkill(GameData.Skills_Obj.TravelMagic).Practice;
        if (!C.CheckSkill(GameData.Skills_Obj.TravelMagic, null, MapLogic.GetLocationLevel(CurrentPosition.X, CurrentPosition.Y), false))
          Exp /= 2;
        Progress += Exp;
      }
      // добавляем базовое значение так же, как и в Predict()
      Progress += CONST.EXPLORATION_BASE;
      
      // calculate radius
      int Radius = CONST.SCOUTING_RADIUS + Progress / CONST.EXPLORATION_NEED;
      
      if (Location.LocationType == GameData.LocationTypes_Obj.QuestTarget)
      {
        // remove fog
        int Percent = RemoveFog(Radius);
        
        // The percentage returned by RemoveFog widens the effective radius. For example, Radius 4
        // with Percent 50 gives 4 + 2 = 6, which is then compared with EXPLORE_RADIUS.
        if (Radius + (Radius * Percent / 100) >= CONST.EXPLORE_RADIUS)
          MoveForward = false;
      }
      else
      {
        // проверяем были ли обнаружены новые локации
        bool Allright = true;
        // Only the first hidden inner location is looked at on each step, because of the break.
        // Discovering it resets Progress to 0, so at most one location is revealed per step.
        // Allright stays true only when no inner location is hidden, and only then does
        // exploration stop.
        foreach (clLocation L in Location.InnerLocations)
        {
          if (L.Visibility == eVisibility.Hidden)
          {
            Allright = false;
            // если прогресс великоват, то мы обнаруживаем новые локации
            if (Progress >= L.LocationType.ExploreNeed)
            {
              // сбрасываем прогресс, чтобы и другие локации обнаружить
              Progress = 0;
              // делаем локацию обнаруженной
              LocationDiscovered(L, true);
            }
            break;
          }
        }
        if (Allright)
          MoveForward = false;
      }
    }

    /// <summary>
    /// Group1[0] is the teacher, and students are the Group2 members whose Quest is this quest. A
    /// craft goal gives a skill only if the teacher has that craft, a skill goal is used directly,
    /// and teacher theory below MIN_SKILL_TO_TEACH cancels the lesson. If the outer condition
    /// fails, no lesson is given, but the WorkTime countdown at the end still runs.
    /// </summary>
    private void Teach()
    {
      clSkillType CurrentSkill = null;
      clCraftType CurrentCraft = null;
      if ((Group1.Count > 0) && (Group1[0].Quest == this) && Group2.Count > 0)
      {
        // проверка цели: умеем ли мы обучать
        if (Goal is clCraftType)
        {
          CurrentCraft = (clCraftType)Goal;
          if (Group1[0].HasCraft(CurrentCraft))
            CurrentSkill = CurrentCraft.SkillType;
        }
        if (Goal is clSkillType)
          CurrentSkill = (clSkillType)Goal;
        
        if (Group1[0].GetSkill(CurrentSkill).Theory < CONST.MIN_SKILL_TO_TEACH)
          CurrentSkill = null;
          
        if (CurrentSkill != null)
        {
          AddLogEvent(GameData.LogEventTypes_Obj.Work, GameData.Rooms_Obj.Classroom);
          Group1[0].AddLogBlock(CurrentSkill);
          // найдем навык, которому будем обучать
          clSkill MySkill = Group1[0].GetSkill(CurrentSkill);
          // получаем очки интереса моего характера
          int mInterest = Group1[0].GetStatValue(GameData.Stats_Obj.Charisma) - 10 + MySkill.Interest * 3;
          // очищаем список от студентов, которые уже знают мой предмет не хуже
          int AvaCount = 0;
          int MyEfficiency = Group1[0].GetEfficiency(null);
          // Walking the list backwards lets Remove drop the current student without skipping the
          // next one. For a skill goal, students whose theory already equals or exceeds the
          // teacher's are removed. For a craft goal every student stays, and AvaCount counts those
          // kept.
          for (int i = Group2.Count - 1; i >= 0; i--)
            if (Group2[i].Quest == this)
            {
              clSkill tmpSkill = Group2[i].GetSkill(CurrentSkill);
              if ((CurrentCraft != null) || (MySkill.Theory > tmpSkill.Theory))
                AvaCount++;
              else
                Group2.Remove(Group2[i]);
            }
          // проверяем навык обучения
          bool Teaching = Group1[0].CheckSkill(GameData.Crafts_Obj.Teaching.SkillType, GameData.Crafts_Obj.Teaching, AvaCount * 2 - 1, true);
          // обучаем каждого студента
          for (int i = Group2.Count - 1; i >= 0; i--)
            if (Group2[i].Quest == this)
            {
              clSkill tmpSkill = Group2[i].GetSkill(CurrentSkill);
              // опыт за 1 занятие зависит от разницы опыта и коэффицентов эффективности
              int KnowledgeDiff = MySkill.Theory - tmpSkill.Theory;
              // For craft goals students are not filtered by theory, so KnowledgeDiff can be zero
              // or negative here.
              int Ex = CONST.TEACH_BASE_EXP + KnowledgeDiff * CONST.TEACH_LEVEL_DIFF_MULTIPLIER;
              if (CurrentCraft != null)
              {
                // student already has craft
                if (Group2[i].HasCraft(CurrentCraft))
                {
                  // remove from work group
                  Group2.Remove(Group2[i]);
                  continue;
                }
              }
              // recalculate exp due efficiency of teacher and student
              Ex = Ex * MyEfficiency * Group2[i].GetEfficiency(null) / 10000;
              // calcucate penalty due tasks
              Ex /= Teaching ? 1 : 2;
              // Увеличиваем опыт для учителя
              if (Group1[0].HasCraft(GameData.Crafts_Obj.Teaching))
                Ex *= 2;
              // логгируем событие
              Group2[i].AddLogBlock(GameData.LogIcons_Obj.Study, CurrentSkill);
              if (CurrentCraft == null)
                // обучаем ученика
                Group2[i].AddExp(CurrentSkill, null, Ex, 0);
              else
              {
                // When AddCraftExp returns true the student leaves the group, and continue skips
                // the interest update.
                if (Group2[i].AddCraftExp(CurrentCraft, Ex, 0))
                {
                  // remove from work group
                  Group2.Remove(Group2[i]);
                  continue;
                }
              }
              // добавляем очки интереса к программе (если мы нравимся ученику
              // и ставим, при необходимости, +1 к нравится)
              int Interest = mInterest + tmpSkill.Interest * 6;
              if (DM.RandomOut(7) < Math.Abs(Interest))
              {
                if (Interest > 0)
                {
                  Group2[i].AddCondition(GameData.Conditions_Obj.GoodLesson);
                  // Liking rises only while the student's Interest is below 3, and only from a
                  // teacher who has positive appeal and the Teaching craft. The step is 1 +
                  // mInterest/5, so appeal 7 adds 2.
                  if (tmpSkill.Interest < 3)
                    if ((mInterest > 0) && Group1[0].HasCraft(GameData.Crafts_Obj.Teaching))
                    {
                      tmpSkill.InterestProgress += 1 + mInterest/5;
                      if (tmpSkill.InterestProgress >= CONST.INTEREST_PROGRESS_LIMIT)
                      {
                        tmpSkill.Interest++;
                        tmpSkill.InterestProgress = 0;
                        Group2[i].AddLogBlock(tmpSkill.SkillType, GameData.LogTexts_Obj.CharSkillLike);
                      }
                    }
                }
                else
                {
                  Group2[i].AddCondition(GameData.Conditions_Obj.BadLesson);
                  if (tmpSkill.Interest > -3)
                    if (mInterest < 0)
                    {
                      // Integer division truncates toward zero, so appeal -7 adds -1 + (-1) = -2.
                      // When progress reaches the negative limit, Interest drops by one and
                      // progress resets.
                      tmpSkill.InterestProgress += -1 + mInterest/5;
                      if (tmpSkill.InterestProgress <= - CONST.INTEREST_PROGRESS_LIMIT)
                      {
                        tmpSkill.Interest--;
                        tmpSkill.InterestProgress = 0;
                        Group2[i].AddLogBlock(tmpSkill.SkillType, GameData.LogTexts_Obj.CharSkillDislike);
                      }
                    }
                }
              }
            }
        }
        else
        {
          // When no valid skill can be taught, the quest ends at once.
          Log.AddLog("!!  Teacher is invalid, skipping the task!");
          Finish();
          return;
        }
      }
      // The method returns after Finish() above, so Finish is called at most once in one step.
      if (Group2.Count < 1)
        Finish();
      else if (WorkTime > 0)
      {
        // A WorkTime of 0 or less sets no time limit, and the lesson goes on until Group2 is
        // empty. Starting from 1, the quest finishes on this step.
        WorkTime--;
        if (WorkTime < 1)
          Finish();
      }
    }



    /// <summary>
    /// Resets SuccessPredict to -1, DangerPredict to 50 and TravelTime to 0, then fills WorkTime by
    /// quest type and TravelTime from Path. SuccessPredict stays -1 unless this is a Craft, Cook or
    /// Brew quest with members. Any branch that does not apply leaves the previous WorkTime in
    /// place.
    /// </summary>
    public void Predict()
    {
      SuccessPredict = -1;
      DangerPredict = 50;
      TravelTime = 0;
      
      // ---------------- Blacksmith, Alchemize, Mage: рабочее время на изготовление предмета
      if ((QuestType == GameData.QuestTypes_Obj.Craft) || (QuestType == GameData.QuestTypes_Obj.Cook) || (QuestType == GameData.QuestTypes_Obj.Brew))
        if (Group1.Count > 0)
        {
          clRecipe R = Goal as clRecipe;
          // Only the first member's chance is used, capped at 100. WorkTime is recipe time
          // multiplied by the quantity, so 3 × 4 gives 12.
          SuccessPredict = Group1[0].GetSkillChance(R.Item.Knowledge.SkillType, R.Item.Knowledge.SkillValue, null, new IAbility[0]);
          if (SuccessPredict > 100)
            SuccessPredict = 100;
          WorkTime = R.Time * GoalValue;
        }
      
      // ---------------- Прогнозирование исследований ----------------
      if (QuestType == GameData.QuestTypes_Obj.Research)
      {
        //get discover knowledge count and summ theory
        if (Goal is clSkillType)
        {
          clSkillType TargetSkillType = (clSkillType)Goal;
          // A pair counts once for each undiscovered researchable knowledge and each member able
          // to reach it. Each member then receives GoalCount / Group1.Count with integer division,
          // so 5 pairs over 2 members gives 2.
          int GoalCount = 0;
          foreach (clKnowledgeType KT in GameData.Knowledge)
          {
            if (KT.NotResearchable)
              continue;
            if ((TargetSkillType == KT.SkillType) && !SM.Knowledge.ContainsKey(KT.ID))
              foreach (clCharacter C in Group1)
                if (C.GetSkill(TargetSkillType).Theory >= KT.SkillValue)
                  GoalCount++;
          }

          if ((GoalCount > 0) && (Group1.Count > 0))
          {
            int ResearchPower = 0;
            foreach (clCharacter C in Group1)
              ResearchPower += GetResearchPower(C, TargetSkillType, GoalCount / Group1.Count);
            if (ResearchPower > 0)
              WorkTime = CONST.RESEARCH_EXPERIMENT_WORK / ResearchPower;
          }
        }
        else if (Goal is clKnowledgeType)
        {
          clKnowledgeType KnowledgeType = (clKnowledgeType)Goal;
          clKnowledge Knowledge;
          // Knowledge not yet known is modelled with a temporary record at Progress 0 and Level 0,
          // and that record is not stored.
          if (SM.Knowledge.ContainsKey(KnowledgeType.ID))
            Knowledge = SM.Knowledge[KnowledgeType.ID];
          else
            Knowledge = new clKnowledge { KnowledgeType = KnowledgeType, Progress = 0, Level = 0 };
          int ResearchPower = 0;
          foreach (clCharacter C in Group1)
          {
            int CharTheory = C.GetSkill(KnowledgeType.SkillType).Theory;
            if (CharTheory >= KnowledgeType.SkillValue)
              ResearchPower += GetResearchPower(C, KnowledgeType.SkillType, 5 + CharTheory - KnowledgeType.SkillValue);
          }
          if (ResearchPower > 0)
            WorkTime = (Knowledge.GetMaxProgress() - Knowledge.Progress) / ResearchPower;
        }
      }

      // ---------------- Путешествие: дни исследования локации
      if (QuestType == GameData.QuestTypes_Obj.Exploration)
      {
        // WorkTime briefly holds the daily exploration rate. That is EXPLORATION_BASE plus each
        // member's speed weighted by their success percentage, so speed 10 at a 60% chance adds 6.
        WorkTime = CONST.EXPLORATION_BASE;
        foreach (clCharacter C in Group1)
        {
          int Speed = CONST.EXPLORATION_PER_HUMAN + C.GetSkill(GameData.Skills_Obj.TravelMagic).Practice;
          int Chance = C.GetSkillChance(GameData.Skills_Obj.TravelMagic, Location.Level);
          WorkTime += (Speed * Chance) / 100;
        }
        // This matches Exploration, where the radius grows by one per EXPLORATION_NEED. It
        // estimates the days needed to go from SCOUTING_RADIUS to a target radius that the biome's
        // ScoutingBonus shrinks; a bonus of 100 halves EXPLORE_RADIUS. The result is rounded up.
        float Num = ((CONST.EXPLORE_RADIUS / (MapLogic.MapGetBiome(Location.X, Location.Y).Type.ScoutingBonus/100f + 1f) - CONST.SCOUTING_RADIUS) * CONST.EXPLORATION_NEED / WorkTime);
        WorkTime = DM.CeilToInt(Num);
      }

      // ---------------- Собирательство, охота, добыча: дни работы
      if ((QuestType == GameData.QuestTypes_Obj.Gathering) || (QuestType == GameData.QuestTypes_Obj.Hunt)
      || (QuestType == GameData.QuestTypes_Obj.Mining))
      {
        WorkTime = 0;
        int CharAbility = 0;
        clResource R = Goal as clResource;
        
        if (R != null)
        {
          clSkillType S = QuestType.Skill;
          clCraftType C = QuestType.Craft;
          
          foreach (clCharacter Character in Group1)
          {
            // adding skills
            int Chance = Character.GetSkillChance(S, R.Item.Knowledge.SkillValue, null, new IAbility[]{QuestType.SkillCheck.Ability});
            if (Chance >= 100)
              Chance = 100;
            int Ability = R.Item.Rarity.ResourceBonus;
            if (Character.HasCraft(C))
            {
              Ability *= 2;
              // adding craft double efficiency
            }
            CharAbility += (Ability * Chance) / 100;
          }
        }
        if (CharAbility > 0)
        {
          // The days are rounded up, so a quantity of 10 at 4 per day gives 3.
          WorkTime = DM.CeilToInt((float)GoalValue / (float)CharAbility);
          // добавляем дней для походов взад-вперед
          WorkTime +=  WorkTime * 2 / CONST.HOURS_IN_DAY * CONST.HOURS_IN_DAY / 2;
        }
      }

      // Расчет времени, нужного на путешествия до определенной цели
      if ((Path != null) && (Path.Length > 0))
      {
        int DayMove = 0;
        foreach (stCoordinate C in Path)
          DayMove += MapLogic.GetMoveCost(C.X, C.Y, 0);
        
        // The summed move cost along the path is doubled for the return trip and scaled by the
        // map's Footwalk setting over TRAVEL_SPEED. The same half-day padding as above follows.
        TravelTime = DayMove * 2 * SM.Map.Settings.Footwalk / CONST.TRAVEL_SPEED;
        // increase days due wait for events
        TravelTime +=  TravelTime * 2 / CONST.HOURS_IN_DAY * CONST.HOURS_IN_DAY / 2;
      }
    }


    /// <summary>
    /// Cancelling goes through Finish, so a cancelled quest ends Finished, with its report and item
    /// transfer, not Failed.
    /// </summary>
    public void Cancel()
    {
      Finish();
    }

    /// <summary>
    /// A Fake quest skips the completion log, the report, location visibility, the knowledge update
    /// and archiving, and it stays in SM.Quests. It still moves its items, reveals fog and merges
    /// knowledge.
    /// </summary>
    public void Finish()
    {
      State = GameData.QuestStates_Obj.Finished;
      EndTime = SM.Time;
      // log: Quest successful, before the event ends and the report is made from the log
      if (!Fake)
        AddLogBlock(GameData.LogIcons_Obj.Completed, WholeGroup);
      GameLog.EndEvent();
      if (!Fake)
      {
        FinishReport();
        // всем обнаруженным локациям ставим видимость
        foreach (clLocation L in DiscoveredLocations)
          L.Visibility = eVisibility.Visible;
      }
      
      // переносим все предметы в общее хранилище
      ItemLogic.MoveAllItems(Items, SM.Items);
      
      // Each coordinate recorded in FogReport is set to true in the shared map fog.
      foreach (stCoordinate C in FogReport.Keys)
        SM.Map.Fog[C.X][C.Y] = true;
      
      if (!Fake)
      {
        foreach (clCharacter C in WholeGroup)
          if (!C.IsInTower())
            C.UpdateKnowledge();
      }
      
      ClearEquipment();
      
      // add знание list
      foreach (clKnowledgeType K in Knowledge)
        MainLogic.AddKnowledge(K);
      
      // process danger knowledge
      foreach (long ID_Hex in DangerKnowledge.Keys)
      {
        if (!SM.DangerKnowledge.ContainsKey(ID_Hex))
          SM.DangerKnowledge.Add(ID_Hex, new clEventList { Events = new List<IAbility>() });
        foreach (IAbility Ability in DangerKnowledge[ID_Hex].Events)
          if (!SM.DangerKnowledge[ID_Hex].Events.Contains(Ability))
            SM.DangerKnowledge[ID_Hex].Events.Add(Ability);
      }

      // Перемещаем квест в прошлые для дальнейшей обработки
      if (!Fake)
      {
        SM.OldQuests.Add(this);
        // В случае краткосрочных квестов очищаем журналы
        if (QuestType.TaskFlag)
        {
          GameLog.List.Clear();
          GameLog.CurrentQuest = null;
        }
        SM.Quests.Remove(this);
      
        // The completion event fires last, after the state, time and both quest lists are final.
        LogicEvents.DoQuestComplete(this);
      }
    }

    /// <summary>
    /// Returns false at the first rule that fails. The mage may join only TaskFlag quests. Any
    /// GroupNumber other than 1 is treated as group 2, and a negative Group1Count or Group2Count
    /// closes that group.
    /// </summary>
    public bool IsMemberAllowed(int GroupNumber, clCharacter Member, bool FreeSpaceCheck)
    {
      if ((Member == SM.Mage) && !QuestType.TaskFlag)
        return false;

      if (GroupNumber == 1)
      {
        if (Group1Count < 0)
          return false;
        // Если цель - прочитать книжку, проверяем, что герой может ее читать
        if (QuestType == GameData.QuestTypes_Obj.ReadBook)
        {
          // A book goal needs an insight of at least 1. A skill goal needs at least one stored
          // book for that skill that gives the member positive insight.
          if (Goal is clItem)
          {
            clItem Book = (clItem)Goal;
            if (QuestLogic.GetBookInsight(Member, Book.ItemType.Book) < 1)
              return false;
          }
          if (Goal is clSkillType)
          {
            clSkillType S = (clSkillType)Goal;
            bool Allright = true;
            foreach (clItem I in SM.Items)
              if ((I.ItemType != null) && (I.ItemType.Book != null) && (I.ItemType.Book.Skill == S)
                  && (QuestLogic.GetBookInsight(Member, I.ItemType.Book) > 0))
              {
                Allright = false;
                break;
              }
            if (Allright)
              return false;
          }
        }
        if (QuestType == GameData.QuestTypes_Obj.Teach)
        {
          clSkillType tmpSkill = null;
          // A craft-teaching member must have that craft marked as Learned, and every teacher must
          // reach MIN_SKILL_TO_TEACH in the skill.
          if ((Goal != null) && (Goal is clCraftType))
          {
            clCraftType C = (clCraftType)Goal;
            tmpSkill = C.SkillType;
            if (Member.Crafts.ContainsKey(C.ID) && (Member.Crafts[C.ID].Learned))
            {}
            else
              return false;
          }
          if ((Goal != null) && (Goal is clSkillType))
            tmpSkill = (clSkillType)Goal;
          
        // if current skill < skill required
          if (Member.GetSkill(tmpSkill).Theory < CONST.MIN_SKILL_TO_TEACH)
            return false;
        }
        // if recipe difficulty > skill
        if (Goal is clRecipe)
        {
          clRecipe R = (clRecipe)Goal;
          if (R.Item.Knowledge.SkillValue > Member.GetSkill(R.Item.Knowledge.SkillType).Theory)
            return false;
        }

        // With FreeSpaceCheck set, group size is capped by the room power of the quest's room
        // type.
        if ((FreeSpaceCheck) && (QuestType.RoomType != null))
          if (Group1.Count >= SM.Game.Spire.GetRoomPower(QuestType.RoomType))
            return false;
        if ((QuestType == GameData.QuestTypes_Obj.Gathering) || (QuestType == GameData.QuestTypes_Obj.Hunt) || 
          (QuestType == GameData.QuestTypes_Obj.Lumbering) || (QuestType == GameData.QuestTypes_Obj.Mining))
          if ((Goal != null) && (Goal is clItemType))
          {
            clItemType IT = (clItemType)Goal;
            if (Member.GetSkill(IT.Knowledge.SkillType).Theory < IT.Knowledge.SkillValue)
              return false;
          }
        if (QuestType == GameData.QuestTypes_Obj.Research)
        {
          if ((Goal != null) && (Goal is clKnowledgeType))
          {
            clKnowledgeType KnowledgeType = (clKnowledgeType)Goal;
            if (Member.GetSkill(KnowledgeType.SkillType).Theory < KnowledgeType.SkillValue)
              return false;
          }
          // A skill research member is allowed only if some researchable knowledge of that skill
          // within their theory is unknown or still below Level 1. Allright stays true when
          // nothing of that kind is left.
          if ((Goal != null) && (Goal is clSkillType))
          {
            bool Allright = true;
            clSkillType TargetSkillType = (clSkillType)Goal;
            int CharTheory = Member.GetSkill(TargetSkillType).Theory;
            foreach (clKnowledgeType KT in GameData.Knowledge)
            {
              if (KT.NotResearchable)
                continue;
              if ((TargetSkillType == KT.SkillType) && (KT.SkillValue <= CharTheory))
              {
                if (SM.Knowledge.ContainsKey(KT.ID))
                {
                  if (SM.Knowledge[KT.ID].Level < 1)
                  {
                    Allright = false;
                    break;
                  }
                }
                else
                {
                  Allright = false;
                  break;
                }
              }
            }
            if (Allright)
              return false;
          }
        }
      }
      else
      {
        if (Group2Count < 0)
          return false;
        if ((FreeSpaceCheck) && (QuestType.RoomType != null))
          if (Group2.Count >= SM.Game.Spire.GetRoomPower(QuestType.RoomType))
            return false;
      }
      return true;
    }


    /// <summary>
    /// Members get this quest as their Quest unless TaskFlag is set, and each is recorded in
    /// StartGroup. The check for an empty WholeGroup runs after these loops and returns before the
    /// state changes or the quest is registered.
    /// </summary>
    public void Start()
    {
      foreach (clCharacter C in Group1)
      {
        if (!QuestType.TaskFlag)
          C.Quest = this;
        StartGroup.Add(C);
      }
      foreach (clCharacter C in Group2)
      {
        if (!QuestType.TaskFlag)
          C.Quest = this;
        StartGroup.Add(C);
      }
      if (WholeGroup.Count == 0)
      {
        Error.AddLog("No disciples in quest");
        return;
      }
      
      State = GameData.QuestStates_Obj.Active;
      // начало квеста, отсчет продолжительности
      StartTime = SM.Time;
      // добавляем квест в журнал
      GameLog.AddQuest(this);
      
      // Fake quests skip StartReport and Predict, so their forecast fields are not recalculated
      // here.
      if (!Fake)
      {
        StartReport();
        // расчитываем предварительные показатели квеста
        Predict();
      }
      
      // set dependencies for different types of quest
      SetDependencies();
      
      // добавляем квест в список выполняемых
      SM.Quests.Add(this);
      // Listeners of the started event see the quest already in SM.Quests.
      LogicEvents.DoQuestStarted(this);
    }

    private void SetDependencies()
    {
      // Heal quests watch the first patient's condition removals through CheckHealGoal, so Group2
      // needs at least one member.
      if (QuestType == GameData.QuestTypes_Obj.Heal)
        Group2[0].Conditions.OnRemoveItem += CheckHealGoal;
    }

    public void SetMembersActivity(clTaskType Activity)
    {
      foreach (clCharacter C in WholeGroup)
        C.Activity = Activity;
    }

    //return free capacity
    public float GetCapacity(out float Space, out float Loaded)
    {
      Space = 0;
      Loaded = 0;
      foreach (clCharacter C in Group1)
      {
        Space += C.GetCarryCapacity();
        foreach (clItem I in C.Items)
          Loaded += I.ItemType.StorageSpace * I.Quantity;
      }
      foreach (clItem I in Items)
        Loaded += I.ItemType.StorageSpace * I.Quantity;

      // if group is storing things, подсчитываем бонусы
      if (State == GameData.QuestStates_Obj.Preparing)
      {
        // the most wealthy characters get their capacity checked
        List <clAbilityItem> WealthList = new List<clAbilityItem>();
        foreach (clItem Item in Items)
          if (Item.ItemType.Slot == GameData.EquipmentSlots_Obj.Backpack)
          {
            clAbilityItem ABItem = Item.ItemType.GetAbility(GameData.Events_Obj.CharCapacityCheck);
            if (ABItem != null)
              WealthList.Add(ABItem);
          }
        foreach (clCharacter C in Group1)
          foreach (clItem Item in C.Items)
            if (Item.ItemType.Slot == GameData.EquipmentSlots_Obj.Backpack)
            {
              clAbilityItem ABItem = Item.ItemType.GetAbility(GameData.Events_Obj.CharCapacityCheck);
              if (ABItem != null)
                WealthList.Add(ABItem);
            }
        if (WealthList.Count > 0)
        {
        // sort by wealth
        WealthList = WealthList.OrderByDescending(x => x.Power).ToList();
        for (int i = 0; ((i < Group1.Count) && (i < WealthList.Count)); i++)
          Space += WealthList[i].Power;
        }
      }
      
      // Recalc loaded and capacity
      return Space - Loaded;
    }

    // check whether book quest is correct, or skill quest is correct
    private clItem GetBook(clCharacter Character)
    {
      clItem Book = null;
      // book read 
      if (Goal is clItem)
      {
        Book = (clItem)Goal;
        if (Book.InUse != null)
          return null;
      }
      // skill training
      if (Goal is clSkillType)
      {
        foreach (clItem I in SM.Items)
          if ((I.ItemType != null) && (I.InUse == null) && (I.ItemType.Book != null) && (!I.ItemType.Book.IsFiction) &&
              (I.ItemType.Book.Skill == Goal) &&
              (QuestLogic.GetBookInsight(Character, I.ItemType.Book) > 0))
          {
            // if the character has already started this book, always choose it
            if (Character.Books.ContainsKey(I.ItemType.Book.ID))
              return I;
            
            // compare books by exp, prefer not yet known ones
            if ((Book != null) && (Book.ItemType.Book.Exp >= I.ItemType.Book.Exp) && 
              (!SM.BookKnowledge.ContainsKey(I.ItemType.Book.ID) || SM.BookKnowledge.ContainsKey(Book.ItemType.Book.ID)))
              continue;
            
            // choose book
            Book = I;
          }
      }
      return Book;
    }
    
    /// <summary>
    /// The rules are checked in order, and any failure returns false. A Teach quest needs both
    /// groups to have someone in the tower and a teacher who is not busy on another quest. Room
    /// space is not required for the teacher of its own Teach quest.
    /// </summary>
    public bool IsAvailable(clCharacter Character)
    {
      // try get new book if it is available
      if ((QuestType == GameData.QuestTypes_Obj.ReadBook) && (GetBook(Character) == null))
        return false;
      // not enought energy
      if (Character.Energy < GetEnergyCost())
        return false;
      // if school
      if (QuestType == GameData.QuestTypes_Obj.Teach)
      {
        if ((Group1.Find(x => x.IsInTower()) == null) || (Group2.Find(x => x.IsInTower()) == null))
          return false;
        if ((Group1[0].Quest != null) && (Group1[0].Quest != this))
          return false;
      }
      // if no space
      if (QuestType.RoomType != null)
        if ((QuestType != GameData.QuestTypes_Obj.Teach) || (!Group1.Contains(Character)))
          if (SM.Game.Spire.GetRoomFreeSpace(QuestType.RoomType) < 1)
            return false;
      // Crafting, brewing or cooking
      if ((QuestType == GameData.QuestTypes_Obj.Craft) || (QuestType == GameData.QuestTypes_Obj.Brew) || (QuestType == GameData.QuestTypes_Obj.Cook))
      {
        clRecipe R = Goal as clRecipe;
        if (R == null)
          return false;
        // Stock and ingredient checks apply only to a character who has no progress yet. Someone
        // with recorded progress may continue regardless.
        if (GetProgress(Character) == 0)
        {
          // Resident wants to make one more craft of something we have LOADED already
          if (Permanent && (ItemLogic.GetItemQuantity(R.Item, SM.Items) >= GoalValue))
            return false;
          // no resources for the task
          int QuantityMultiplier = 0;
          // The ingredients are looked for first in the quest's own items and then in the shared
          // storage. The multiplier output is not used here.
          if ((QuestLogic.GetCraftingStock(R, Items, 1, out QuantityMultiplier) == null) && 
            (QuestLogic.GetCraftingStock(R, SM.Items, 1, out QuantityMultiplier) == null))
            return false;
        }
      }
      // healing other characters conditions
      if (QuestType == GameData.QuestTypes_Obj.Heal)
      {
        if (Group2.Contains(Character))
          return false;
        if (Group2.Find(x => x.IsInTower()) == null)
          return false;
        clCondition Condition = Goal as clCondition;
        if (Condition == null)
          return false;
      }
      return true;
    }


    /// <summary>
    /// The character is first detached from any earlier quest. If no book is found, false is
    /// returned with the character already free and on FreeTime.
    /// </summary>
    public bool Assign(clCharacter Character)
    {
      // удаляем из прошлого квеста, если переназначаем
      if (Character.Quest != null)
        Character.Quest.Reassign(Character);
      // special preparing for book reading and skill training
      if (QuestType == GameData.QuestTypes_Obj.ReadBook)
      {
        clItem Book = GetBook(Character);
        if (Book == null)
          return false;
        Items.Add(Book);
        Book.InUse = Character;
      }

      // assign free character
      Character.Quest = this;
      Character.Activity = GameData.Tasks_Obj.Work;
      return true;
    }

    /// <summary>
    /// A ReadBook quest releases and removes every item in its Items, not only the leaving
    /// character's book, walking the list backwards. When a target quest is given, Assign is
    /// called, which calls Reassign again without a target; that inner call clears Character.Quest
    /// first. The result is always true.
    /// </summary>
    public bool Reassign(clCharacter Character, clQuest Quest = null)
    {
      // отдаем ссылку на использование книжки if took book in use
      if (QuestType == GameData.QuestTypes_Obj.ReadBook)
        for (int i = Items.Count - 1; i >= 0; i--)
        {
          clItem Item = Items[i];
          Item.InUse = null;
          Items.Remove(Item);
        }
      // revert from previous task (if any)
      if (Quest == null)
      {
        Character.Quest = null;
        Character.Activity = GameData.Tasks_Obj.FreeTime;
      }
      else
        Quest.Assign(Character);
      return true;
    }
    
    public clSkillType GetSkill()
    {
      clSkillType Result = QuestType.Skill;
      // A ritual on a spell reports the spell's own skill instead of the quest type's skill.
      if ((QuestType == GameData.QuestTypes_Obj.Ritual) && (Goal is clSpell))
      {
        clSpell S = (clSpell)Goal;
        Result = S.Knowledge.SkillType;
      }
      return Result;
    }
    
    public clCraftType GetCraft()
    {
      return QuestType.Craft;
    }
    
    public int GetProgress(clCharacter Character)
    {
      // A missing entry reads as 0, which IsAvailable treats as "not started".
      if (CharProgress.ContainsKey(Character.ID))
        return CharProgress[Character.ID];
      return 0;
    }
    
    public void SetProgress(clCharacter Character, int Value)
    {
      if (CharProgress.ContainsKey(Character.ID))
        CharProgress[Character.ID] = Value;
      else
      {
        CharProgress.Add(Character.ID, Value);
      }
    }

    // do the loot from location to quest
    public void LootLocation(clLocation Location, int Damaged = 0)
    {
      // if wounded
      if (Damaged > 0)
      {
        foreach (clItem Loot in Location.Loot)
        {
          // change item durability, if necessary
          if (Loot.Durability > 1)
          {
            Loot.Durability = Loot.Durability * Damaged / 100;
            if (Loot.Durability < 1)
              Loot.Durability = 1;
          }
          // change number of objects in loot, if necessary
          if (Loot.Quantity > 1)
          {
            Loot.Quantity = Loot.Quantity * Damaged / 100;
            if (Loot.Quantity < 1)
              Loot.Quantity = 1;
          }
        }
      }

      // if treasure then move all items to the quest items
      if (Location.Loot.Count == 0)
        AddLogBlock(GameData.LogTexts_Obj.FoundNothing);
      else
      {
        AddLogBlock(GameData.LogIcons_Obj.ItemGained);

        ItemLogic.AddItems(Location.Loot, Items, GameLog);
        Location.Loot.Clear();
      }
      SM.Map.Locations.Remove(Location);
    }

    private void StartReport()
    {
      // An existing report is reused, and a new one is created only when none exists.
      if (QuestReport == null)
        QuestReport = new clQuestReport();
      QuestReport.Start(this);
      Log.AddLog("Quest Report created");
    }
    
    private void FinishReport()
    {
      if (QuestReport != null)
      {
        QuestReport.Finish(this);
        Log.AddLog("Quest Report finished");
      }
    }


    public void EnterBiome(clLocation Biome)
    {
    }

    // stopping the quest flow
    public void Fail()
    {
      // Unlike Finish, no completion log is written, and no items, fog or knowledge are processed;
      // Fake is not checked. The quest is still archived, and the same completion event is raised.
      State = GameData.QuestStates_Obj.Failed;
      EndTime = SM.Time;
      GameLog.EndEvent();
      FinishReport();

      // Перемещаем квест в прошлые для дальнейшей обработки
      SM.OldQuests.Add(this);
      SM.Quests.Remove(this);
      LogicEvents.DoQuestComplete(this);
    }

    public int GetEnergyCost()
    {
      int Result = 0;
      if (QuestType == GameData.QuestTypes_Obj.Research)
      {
        Result += CONST.RESEARCH_ENERGY_COST;
        if (Goal != null)
          if (Goal is clKnowledgeType)
          {
            clKnowledgeType KnowledgeType = (clKnowledgeType)Goal;
            // The research cost grows by a percentage per knowledge level. With a hypothetical
            // base of 10, SkillValue 5 and 4 per level, the cost becomes 10 + 2 = 12. Craft, Brew
            // and Cook quests add the recipe's EnergyCost, and other types cost 0.
            Result += Result * KnowledgeType.SkillValue * CONST.RESEARCH_ENERGY_PER_LEVEL / 100;
          }
      }
      if ((QuestType == GameData.QuestTypes_Obj.Craft) || (QuestType == GameData.QuestTypes_Obj.Brew) || (QuestType == GameData.QuestTypes_Obj.Cook))
      {
        clRecipe R = Goal as clRecipe;
        if (R != null)
        {
          Result += R.EnergyCost;
        }
      }
      return Result;
    }
    
    // log methods
    public void AddLogEvent(clLogEventType Type, BaseObject Location = null, BaseObject LocationObject = null, clQuestEventType QuestEvent = null)
    {
      GameLog.AddLogEvent(Type, Location, LocationObject, QuestEvent);
    }

    /// <summary>
    /// With a room type, the array grows by two. A leading clLogBlockType keeps first place and the
    /// room goes second; otherwise the room leads. The quest follows a clCharacter in second place,
    /// or else goes right after the first entry. For example, (A, Character, X) becomes [Room, A,
    /// Character, quest, X], one parameter gives [Room, A, quest], and none gives [Room, quest].
    /// </summary>
    public void AddLogBlock(params object[] Params)
    {
      object[] Parameters;
      // add room type to the beginning of the params
      if (QuestType.RoomType == null)
        Parameters = Params;
      else
      {
        Parameters = new object[Params.Length+2];
        if (Params.Length > 0)
        {
          if (Params[0] is clLogBlockType)
          {
            Parameters[0] = Params[0];
            Parameters[1] = QuestType.RoomType;
          }
          else
          {
            Parameters[0] = QuestType.RoomType;
            Parameters[1] = Params[0];
          }
          // add quest to the end, or after the character
          if (Params.Length > 1)
          {
            int StartIndex = 1;
            if (Params[1] is clCharacter)
            {
              Parameters[2] = Params[1];
              Parameters[3] = this;
              StartIndex = 2;
            }
            else
              Parameters[2] = this;
            for (int i = StartIndex; i < Params.Length; i++)
              Parameters[i+2] = Params[i];
          }
          else
            Parameters[2] = this;
        }
        else
        {
          Parameters[0] = QuestType.RoomType;
          Parameters[1] = this;
        }
      }
      // During a battle, entries go only to the battle log. Otherwise they go to the quest log,
      // and TaskFlag quests also copy them to the global game log.
      if (CurrentBattle == null)
      {
        if (QuestType.TaskFlag)
          SM.GameLog.AddLogBlock(Parameters);
        GameLog.AddLogBlock(Parameters);
      }
      else
        CurrentBattle.BattleLog.AddLogBlock(Parameters);
    }

    public void AddLogObjects(params object[] Params)
    {
      if (CurrentBattle == null)
      {
        if (QuestType.TaskFlag)
          SM.GameLog.AddLogObjects(Params);
        GameLog.AddLogObjects(Params);
      }
      else
        CurrentBattle.BattleLog.AddLogObjects(Params);
    }
    
    public void AddTimeSkip(eTimeSkip Mode, int Time, clQuestEventType Event = null)
    {
      clTimeSkip TS = new clTimeSkip { Mode = Mode, Time = Time, Event = Event };
      TimeSkip.Add(TS);
      // Each recorded skip also logs the time spent.
      AddLogBlock(GameData.LogIcons_Obj.TimeSpent, Time);
    }
    
    public void ClearEquipment()
    {
    }

    public void UpdateDangers()
    {
      List<clEventType> AbList = new List<clEventType>();
      // The list is rebuilt on every call from dangers at CurrentPosition, with TravelEquipment
      // always appended last.
      CollectDangers(AbList, CurrentPosition);

      //add std items, not from WoundLogic
      AbList.Add(GameData.Events_Obj.TravelEquipment);

      Dangers = AbList.ToArray();
    }
  }
}
