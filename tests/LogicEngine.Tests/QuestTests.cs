using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using Xunit;
using static LogicEngine.GameData;

namespace LogicEngine.Tests
{
	/// <summary>Quests on the map (offer, prediction, the hourly journey, events, decisions, the return) and battles.</summary>
	public class QuestTests
	{
		static clCharacter[] Party => new[] { SM.Characters[1], SM.Characters[2] };
		static clCharacter[] Apprentices => SM.Characters.Where(c => c != SM.Mage).ToArray();

		/// <summary>A quest set out as the start program's quest command does it: the path from the spire, the
		/// target cell, the goal the place offers, the group; then Predict and Start.</summary>
		internal static clQuest Send(clQuestType type, HexCoord target, int goalValue, params clCharacter[] group)
		{
			var spire = SM.Game.Spire.Coord;
			var quest = new clQuest();
			quest.Path = new[] { spire }.Concat(MapLogic.MapGetPath(spire, target)).Select(c => new stCoordinate { X = c.X, Y = c.Y }).ToArray();
			quest.Create(type);
			quest.Location = new clLocation { X = target.X, Y = target.Y, LocationType = LocationTypes_Obj.QuestTarget, Level = MapLogic.GetLocationLevel(target.X, target.Y) };
			quest.CurrentPosition = quest.Path[0];
			quest.GoalValue = goalValue;
			var goal = QuestLogic.GetPossibleQuests(target.X, target.Y).Quests[type].Objects.FirstOrDefault();
			quest.Goal = goal is clItemType item ? MapLogic.MapGetResources(target, true, null).Find(r => r.Item == item) : goal;
			quest.Group1.AddRange(group);
			quest.Predict();
			quest.Start();
			return quest;
		}

		/// <summary>The nearest visible deposit that offers its gathering quest and that the party can work.</summary>
		internal static Deposit NearDeposit()
		{
			var spire = SM.Game.Spire.Coord;
			return SM.Game.Map.Locations.OfType<Deposit>()
				.Where(d => d.Visibility != eVisibility.Hidden && d.Coord != spire && MapLogic.MapGetPath(spire, d.Coord).Count > 0)
				.OrderBy(d => HexCoord.Distance(d.Coord, spire))
				.First(d =>
				{
					var type = QuestLogic.GetQuestType(d.Resource.Item);
					return type != null && QuestLogic.GetPossibleQuests(d.Coord.X, d.Coord.Y).Quests.ContainsKey(type)
						&& Party.All(c => c.GetSkillChance(type.Skill, d.Resource.Item.Knowledge.SkillValue) > 0);
				});
		}

		static void Hours(clQuest quest, int max)
		{
			for (int h = 0; h < max && !SM.OldQuests.Contains(quest); h++) MainLogic.SimulateWorld().Wait();
		}

		/// <summary>Puts the events any journey may meet on cooldown.</summary>
		static void HoldEvents(clQuest quest)
		{
			foreach (var ai in LocationTypes_Obj.GlobalEvents.AbItems) quest.HappenedEvents[ai.Ability.ID] = 1000;
		}

		static void Arm(clCharacter c)
		{
			ItemLogic.AddItem(Items_Obj.DaggerEnchanted, 1, c.Items, c);
			c.AddEquipment(c.Items.Last(i => i.ItemType == Items_Obj.DaggerEnchanted));
		}

		/// <summary>No weapon and no spell: the party's attack spells are safe to cast in a battle.</summary>
		static void Unarm()
		{
			foreach (var c in Party) c.KnownSpells.Clear();
		}

		internal static clBattle Ambush(clQuest quest)
		{
			quest.AddLogEvent(LogEventTypes_Obj.Encounter);
			return SubEvents.GroupBattle(quest, null, null, EnemyGroups_Obj.BanditAmbushGroup, 2);
		}

		[Fact]
		public void GatheringQuestTravelsGathersAndBringsItemsHome()
		{
			Engine.NewGame();
			var deposit = NearDeposit();
			var resource = deposit.Resource.Item;
			int before = ItemLogic.GetItemQuantity(resource, SM.Items);
			var quest = Send(QuestLogic.GetQuestType(resource), deposit.Coord, 10, Party);
			Assert.Same(QuestStates_Obj.Active, quest.State);
			Assert.Contains(quest, SM.Quests);
			Assert.All(Party, c => Assert.Same(quest, c.Quest));
			// the events are tested on their own below; here they are held back so the yield is certain
			HoldEvents(quest);

			Hours(quest, 96);
			Assert.Same(QuestStates_Obj.Finished, quest.State);
			Assert.DoesNotContain(quest, SM.Quests);
			Assert.Equal(quest.Path[0], quest.CurrentPosition);
			Assert.Contains(quest.GameLog.List, e => e.Type == LogEventTypes_Obj.Arrived);
			Assert.True(ItemLogic.GetItemQuantity(resource, SM.Items) > before);
			Assert.Empty(quest.Items);
			Assert.NotEmpty(quest.QuestReport.EventReport.BlockList);
		}

		[Fact]
		public void BanditAmbushIsFoughtToAResult()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Apprentices);
			foreach (var c in Apprentices) Arm(c);

			var battle = Ambush(quest);
			Assert.Equal(eBattleResult.DisciplesWon, battle.Result);
			Assert.True(battle.currentRound >= 1);
			Assert.Empty(battle.GetEnemyUnits());
			Assert.All(Apprentices, c => Assert.NotNull(c.GetCondition(Conditions_Obj.WonBattle)));
			// each bandit drops the first thing of its loot table
			Assert.Equal(new[] { Creatures_Obj.RogueFighter.LootTable[0].Item, Creatures_Obj.RogueArcher.LootTable[0].Item }, battle.GetLoot().Select(i => i.ItemType));
			Assert.Contains(quest.GameLog.GetCurrentLogEvent().BlockList, b => b.Type == LogBlockTypes_Obj.Battle);
		}

		[Fact]
		public void UnarmedPartyLosesOrFlees()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			Unarm();
			var battle = Ambush(quest);
			Assert.Contains(battle.Result, new[] { eBattleResult.EnemyWon, eBattleResult.DisciplesEscaped });
			Assert.Empty(battle.GetFriendUnits());
			Assert.Empty(battle.GetLoot());
			Assert.All(Party, c => Assert.NotNull(c.GetCondition(Conditions_Obj.LostBattle)));
			// the blows leave wounds
			Assert.Contains(Party, c => c.Conditions.Any(x => x.ConditionType.ConditionGroup == ConditionGroups_Obj.Wound));
		}

		[Fact]
		public void BattleWithoutBlowsLeavesHealthAsItWasAndClosesOnItsResult()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			var before = Party.Select(c => (c.GetStatValue(Stats_Obj.Health), c.HP, c.GetHealthPoints())).ToList();
			quest.AddLogEvent(LogEventTypes_Obj.Encounter);
			var battle = SubEvents.GroupBattle(quest, null, new List<CreatureType>());
			Assert.Equal(eBattleResult.EnemyEscaped, battle.Result);
			Assert.Equal(before, Party.Select(c => (c.GetStatValue(Stats_Obj.Health), c.HP, c.GetHealthPoints())));
			// the result line is the last block of the battle's event, which is ended
			Assert.Null(battle.BattleLog.GetCurrentLogEvent());
			Assert.Same(LogTexts_Obj.BattleVictory, battle.BattleLog.List.Last().BlockList.Last().ObjList.Single().Obj);
		}

		[Fact]
		public void AnomalysGolemStandsAgainstAnUnarmedGroupAndTheGameGoesOn()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			Unarm();
			var decision = QuestDecisions_Obj.ManyHandedAnomaly;
			clGameEnd end = null;
			dEndGame finished = f => end = f;
			LogicEvents.GameFinished += finished;
			// a check nobody passes: the group meets the golem
			QuestDecisions_Obj.ManyHandedAnomaly = new clDecision(new clOption { LogText = LogTexts[0], SkillCheckType = SkillChecks_Obj.Pathfinding, SkillLevel = 100 });
			try
			{
				Assert.Equal(eEventResult.QuestFailed, QuestEvents_Obj.ManyHandedAnomaly.StartEvent(quest, quest.Location));
				Assert.Null(end);
			}
			finally
			{
				QuestDecisions_Obj.ManyHandedAnomaly = decision;
				LogicEvents.GameFinished -= finished;
			}
			var fight = quest.GameLog.List.Append(quest.GameLog.GetCurrentLogEvent()).Where(e => e != null)
				.SelectMany(e => e.BlockList).SelectMany(b => b.ObjList).Select(o => o.Obj).OfType<clBattle>().Single();
			Assert.Contains(fight.Result, new[] { eBattleResult.EnemyWon, eBattleResult.DisciplesEscaped });
			Assert.Equal(Creatures_Obj.Golem.Health, fight.GetEnemyUnits().Single().Health);
		}

		[Fact]
		public void FinishedQuestLogsItsCompletionBeforeTheReport()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			// as on the way home, the quest finishes in the event of its arrival
			quest.AddLogEvent(LogEventTypes_Obj.Arrived);
			quest.Finish();
			Assert.Null(quest.GameLog.GetCurrentLogEvent());
			var completed = quest.GameLog.List.Last().BlockList.Single(b => b.ObjList.Any(o => o.Obj == LogIcons_Obj.Completed));
			Assert.Equal(Party, completed.ObjList.Select(o => o.Obj).OfType<clCharacter>());
		}

		[Fact]
		public void ClearingAQuestsLogLeavesTheQuest()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			quest.AddLogEvent(LogEventTypes_Obj.Encounter);
			long typeID = quest.QuestType.ID;
			quest.GameLog.Clear();
			Assert.Equal(typeID, quest.QuestType.ID);
			Assert.Empty(quest.GameLog.List);
		}

		[Fact]
		public void AbilityOfAMemberLogsToTheQuest()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			var mod = new clAbilityMod(Spells_Obj.MagicShield.AbItems[0], new List<BaseObject> { Party[0] });
			mod.AbilityData.CollectDataForAbility(mod);
			Assert.Same(quest, mod.AbilityData.GameLog);
		}

		[Fact]
		public void ReadyLogEntriesInOneCallAreAllLogged()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			// as a battle sums up the items lost, here in one call
			quest.AddLogEvent(LogEventTypes_Obj.Encounter);
			quest.AddLogBlock(LogBlockTypes_Obj.ItemDestroyed, LogIcons_Obj.ItemLost);
			quest.AddLogObjects(new clLogObject { Obj = Items_Obj.Dagger, Value = 1 }, new clLogObject { Obj = Items_Obj.Bandage, Value = 2 });
			var objs = quest.GameLog.GetCurrentLogEvent().BlockList.Last().ObjList.Select(o => o.Obj);
			Assert.Equal(new BaseObject[] { Items_Obj.Dagger, Items_Obj.Bandage }, objs.TakeLast(2));
		}

		[Fact]
		public void EndedEventIsFoundByItsBlockType()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			quest.AddLogEvent(LogEventTypes_Obj.Encounter);
			quest.AddLogBlock(LogBlockTypes_Obj.ItemDestroyed, LogIcons_Obj.ItemLost, Items_Obj.Dagger);
			quest.GameLog.EndEvent();
			var block = quest.GameLog.FilterByBlockType(LogBlockTypes_Obj.ItemDestroyed).Last().BlockList.Single();
			Assert.Contains(block.ObjList, o => o.Obj == Items_Obj.Dagger);
		}

		[Fact]
		public void PlacesOfferTheirResourcesAndExploration()
		{
			Engine.NewGame();
			var deposit = NearDeposit();
			int x = deposit.Coord.X, y = deposit.Coord.Y;
			var offer = QuestLogic.GetPossibleQuests(x, y).Quests;
			Assert.Contains(deposit.Resource.Item, offer[QuestLogic.GetQuestType(deposit.Resource.Item)].Objects);
			Assert.Same(deposit.Resource, MapLogic.MapGetResources(deposit.Coord, true, null).Single());
			Assert.True(offer.ContainsKey(QuestTypes_Obj.Exploration));

			// a hidden deposit is not offered; with the country around seen there is nothing to explore
			deposit.Visibility = eVisibility.Hidden;
			foreach (var column in SM.Map.Fog) for (int i = 0; i < column.Length; i++) column[i] = true;
			Assert.Empty(QuestLogic.GetPossibleQuests(x, y).Quests);
			Assert.Same(deposit.Resource, MapLogic.MapGetResources(deposit.Coord, false, null).Single());
		}

		[Fact]
		public void PredictionCountsTheWayAndTheWork()
		{
			Engine.NewGame();
			var deposit = NearDeposit();
			var type = QuestLogic.GetQuestType(deposit.Resource.Item);
			var small = Send(type, deposit.Coord, 5, Party);
			var big = Send(type, deposit.Coord, 50, Party);
			Assert.True(small.TravelTime > 0);
			Assert.Equal(small.TravelTime, big.TravelTime);
			Assert.True(big.WorkTime > small.WorkTime);
			Assert.True(small.WorkTime > 0);

			var explore = Send(QuestTypes_Obj.Exploration, deposit.Coord, 0, Party);
			Assert.True(explore.WorkTime > 0);
			explore.Group1.Add(SM.Characters[3]);
			int three = explore.WorkTime;
			explore.Predict();
			Assert.True(explore.WorkTime <= three);
		}

		[Fact]
		public void EventsComeFromThePlacesOnTheWayAndCoolDown()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			var travel = Events_Obj.TravelEvent;
			var global = LocationTypes_Obj.GlobalEvents.AbItems.Select(a => a.Ability.ID).ToList();

			// every event on cooldown: nothing happens
			HoldEvents(quest);
			int events = quest.GameLog.List.Count;
			var current = quest.GameLog.GetCurrentLogEvent();
			Assert.Equal(eEventResult.Ok, quest.CheckEvent(travel));
			Assert.Equal(events, quest.GameLog.List.Count);
			Assert.Same(current, quest.GameLog.GetCurrentLogEvent());

			// the one free event is the one that comes (unless the hour is skipped), and it goes on cooldown
			quest.HappenedEvents.Remove(global[0]);
			for (int i = 0; i < 20 && !quest.HappenedEvents.ContainsKey(global[0]); i++) quest.CheckEvent(travel);
			Assert.Equal(global.Count, quest.HappenedEvents.Count);
			Assert.Contains(quest.GameLog.List.Append(quest.GameLog.GetCurrentLogEvent()), e => e?.QuestEvent == LocationTypes_Obj.GlobalEvents.AbItems[0].Ability);

			// a way out and back the same way maps each cell on it once
			quest.Path = quest.Path.Concat(Enumerable.Reverse(quest.Path)).ToArray();
			quest.UpdateLocations();
			Assert.Equal(quest.Path.Distinct().Count(), quest.PathLocations.Count);
		}

		[Fact]
		public void DecisionsFollowTheOptionsAndTheirChecks()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			quest.AddLogEvent(LogEventTypes_Obj.RandomEvent);

			// among equal options a default one is taken
			clOption Option(bool isDefault = false, int level = 0, int risk = 0) => new clOption { LogText = LogTexts[0], Default = isDefault,
				SkillCheckType = level > 0 ? SkillChecks_Obj.Pathfinding : null, SkillLevel = level, DangerRisk = risk };
			var choice = new clDecision(Option(), Option(true), Option());
			Assert.Equal(1, DecisionLogic.MakeDecision(choice, quest, null));
			Assert.Contains(quest.GameLog.GetCurrentLogEvent().BlockList, b => b.Type == LogBlockTypes_Obj.Decision);

			// the leader makes the option's skill check: one beyond any skill fails, and an option nobody
			// dares (its risk above every chance) is never taken
			var check = new clDecision(Option(level: 100), Option(level: 100, risk: 101));
			Assert.Equal(0, DecisionLogic.MakeDecision(check, quest, null));
			Assert.False(DecisionLogic.GetResult());
			Assert.False(DecisionLogic.GetSpecialistResult(out var specialist));
			Assert.Same(quest.GetLeader(), specialist);

			// a lone member makes the check alone
			var alone = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, SM.Characters[3]);
			alone.AddLogEvent(LogEventTypes_Obj.RandomEvent);
			Assert.Equal(0, DecisionLogic.MakeDecision(check, alone, null));
			Assert.False(DecisionLogic.GetSpecialistResult(out specialist));
			Assert.Same(SM.Characters[3], specialist);
		}

		[Fact]
		public void APassedSkillCheckTrainsWithoutTheFailPenalty()
		{
			Engine.NewGame();
			var c = SM.Characters[1];
			var skill = Skills_Obj.DomesticMagic;
			var s = c.GetSkill(skill);
			s.Theory = 20;
			s.Practice = 10;
			s.PracticeExp = 0;
			// a check it can't fail, through the overload a trap's disarming uses
			Assert.True(c.GetSkillChance(skill, 1) >= 100);
			int whole = c.ConvertExp(skill, c.GetSkillPracticeExp(skill, 1), true);
			Assert.True(c.CheckSkill(skill, null, 1, true));
			Assert.Equal(10, s.Practice);
			Assert.Equal(whole, s.PracticeExp);
		}

		[Fact]
		public void ExplorationWidensTheSightAndComesHomeWithKnowledge()
		{
			Engine.NewGame();
			var quest = Send(QuestTypes_Obj.Exploration, NearDeposit().Coord, 0, Party);
			HoldEvents(quest);
			var found = Knowledge.First(k => !SM.Knowledge.ContainsKey(k.ID));
			quest.AddKnowledge(found, 10);

			Hours(quest, 96);
			Assert.Contains(quest, SM.OldQuests);
			Assert.False(quest.MoveForward);
			// it turned home once the sight, widened by the progress and the biome's bonus, reached the radius
			int radius = CONST.SCOUTING_RADIUS + quest.Progress / CONST.EXPLORATION_NEED;
			Assert.True(radius + radius * MapLogic.MapGetBiome(quest.Location.X, quest.Location.Y).Type.ScoutingBonus / 100 >= CONST.EXPLORE_RADIUS);
			Assert.NotEmpty(quest.FogReport);
			Assert.All(quest.FogReport.Keys, c => Assert.True(SM.Map.Fog[c.X][c.Y]));
			Assert.True(SM.Knowledge.ContainsKey(found.ID));
		}
	}
}
