// Quests on the map: the quests a place offers, setting out with a group and a goal, a quest's
// progress, prediction, log and report, and a battle fought by a quest's group.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>
		/// Prints each offered quest type with its goal objects, or "no quests here" when none is
		/// offered.
		/// </summary>
		static void ShowPossible(clPossibleQuestsList list)
		{
			if (list.Quests.Count == 0) Console.WriteLine("no quests here");
			foreach (var q in list.Quests)
				Console.WriteLine("  " + q.Key.EditorObjectName + string.Concat(q.Value.Objects.Select(o => ", " + o)));
		}

		/// <summary>
		/// Prints one line per block of each event: the event's time, the block type's name when
		/// set, then its objects, each value shown only when nonzero.
		/// </summary>
		static void ShowEvents(IEnumerable<clLogEvent> events)
		{
			foreach (var e in events)
				foreach (var block in e.BlockList)
					Console.WriteLine("  " + e.Time + " " + (block.Type != null ? block.Type.EditorObjectName + ": " : "")
						+ string.Join(", ", block.ObjList.Select(o => o.Obj + (o.Value != 0 ? " " + o.Value : ""))));
		}

		// the quests set out here, numbered in the order they started
		static readonly List<clQuest> Started = new List<clQuest>();

		/// <summary>
		/// The number is an index into Started, as printed by the quest command.
		/// </summary>
		static clQuest QuestArg(string arg) => Started[int.Parse(arg)];

		/// <summary>
		/// Prints a hint and returns true while no game is active, so callers can return at once.
		/// </summary>
		static bool NoGame()
		{
			if (!SM.bActive) Console.WriteLine("no game: type new <seed> first");
			return !SM.bActive;
		}

		static partial void AddQuestCommands()
		{
			Add("quests", "<x> <y>", a => { if (!NoGame()) ShowPossible(QuestLogic.GetPossibleQuests(Int(a, 0), Int(a, 1))); });
			Add("questsat", "<location number>", a =>
			{
				if (NoGame()) return;
				int n = Int(a, 0);
				// A number beyond the map's location list is reported together with the list's
				// length.
				if (n >= SM.Map.Locations.Count) { Console.WriteLine("no location " + n + ": the map lists " + SM.Map.Locations.Count); return; }
				var location = SM.Map.Locations[n];
				Console.WriteLine(location.LocationType.EditorObjectName + " at " + location.X + "," + location.Y);
				ShowPossible(QuestLogic.GetPossibleQuests(location));
			});
			Add("quest", "<type> <x> <y> <goal amount> <character>...", a =>
			{
				if (NoGame()) return;
				var type = TableEntry(GameData.QuestTypes, a[0]);
				int x = Int(a, 1), y = Int(a, 2);
				// The type must be offered at x,y; its goal list is kept in goals.
				if (!QuestLogic.GetPossibleQuests(x, y).Quests.TryGetValue(type, out var goals)) { Console.WriteLine(type.EditorObjectName + " is not offered at " + x + "," + y); return; }
				// the path runs from the spire to the target; the party walks it there and back
				var path = MapLogic.MapGetPath(SM.Game.Spire.Coord, new HexCoord(x, y));
				if (path.Count == 0) { Console.WriteLine("no path to " + x + "," + y); return; }
				var quest = new clQuest();
				// The quest path is the spire's coordinate followed by the found path, converted
				// to stCoordinate.
				quest.Path = new[] { SM.Game.Spire.Coord }.Concat(path).Select(c => new stCoordinate { X = c.X, Y = c.Y }).ToArray();
				// Create runs after Path is set; then the target location gets the QuestTarget
				// type and the map's level at x,y, and the position starts at Path[0], the spire.
				quest.Create(type);
				quest.Location = new clLocation { X = x, Y = y, LocationType = GameData.LocationTypes_Obj.QuestTarget, Level = MapLogic.GetLocationLevel(x, y) };
				quest.CurrentPosition = quest.Path[0];
				quest.GoalValue = Int(a, 3);
				// a resource is offered by its item and gathered from the deposit that holds it
				var goal = goals.Objects.FirstOrDefault();
				// If the first offered goal is an item type, the goal becomes the resource at the
				// target cell whose Item is that type (null if none matches); any other goal is
				// used as it is.
				quest.Goal = goal is clItemType item ? MapLogic.MapGetResources(new HexCoord(x, y), true, null).Find(r => r.Item == item) : goal;
				// Members come from the fifth argument on.
				foreach (var c in a.Skip(4).Select(int.Parse).Select(i => SM.Characters[i]))
				{
					// The first member not allowed ends the command before Predict and Start, so
					// the quest is not added to Started.
					if (!quest.IsMemberAllowed(1, c, false)) { Console.WriteLine(c.Name + " may not go on this quest"); return; }
					quest.Group1.Add(c);
				}
				// Predict runs before Start; the quest is then added to Started, and its number is
				// Count - 1.
				quest.Predict();
				quest.Start();
				Started.Add(quest);
				Console.WriteLine("quest " + (Started.Count - 1) + ": " + quest + ", " + quest.Path.Length + " cells to go");
			});
			Add("quest?", "<quest>", a =>
			{
				var q = QuestArg(a[0]);
				// GetCapacity returns the group's carrying space and the load already carried.
				q.GetCapacity(out float space, out float loaded);
				Console.WriteLine(q + ": " + q.State.EditorObjectName + ", at " + q.CurrentPosition.X + "," + q.CurrentPosition.Y
					+ (q.MoveForward ? ", going out" : ", coming back") + ", progress " + q.Progress + ", items " + string.Join(", ", q.Items.Select(i => i.ItemType + " x" + i.Quantity))
					+ ", load " + loaded + " of " + space);
				Console.WriteLine("prediction: success " + q.SuccessPredict + ", danger " + q.DangerPredict + ", travel " + q.TravelTime + " hours, work " + q.WorkTime + " hours");
				foreach (var c in q.WholeGroup) Console.WriteLine("  " + c.Name + ": health " + c.GetHealthPoints() + " of " + c.GetMaxHealthPoints());
			});
			// The current log event is appended to the finished ones; Where drops it when it is
			// null.
			Add("questlog", "<quest>", a => { var log = QuestArg(a[0]).GameLog; ShowEvents(log.List.Append(log.GetCurrentLogEvent()).Where(e => e != null)); });
			Add("report", "<quest>", a =>
			{
				var report = QuestArg(a[0]).QuestReport;
				// Reports nothing while the quest has no report or its report has no event.
				if (report == null || report.EventReport == null) { Console.WriteLine("no report yet"); return; }
				ShowEvents(new[] { report.EventReport });
			});
			Add("battle", "<quest> <enemy group>", a =>
			{
				var q = QuestArg(a[0]);
				// An Encounter log event is added to the quest before the battle.
				q.AddLogEvent(GameData.LogEventTypes_Obj.Encounter);
				// The enemy group is given by number or name, and the level comes from the map at
				// the quest's current position.
				var battle = SubEvents.GroupBattle(q, null, null, TableEntry(GameData.EnemyGroups, a[1]), MapLogic.GetLocationLevel(q.CurrentPosition.X, q.CurrentPosition.Y));
				ShowEvents(battle.BattleLog.List);
				// The round count is printed as currentRound + 1.
				Console.WriteLine("result: " + battle.Result + ", " + (battle.currentRound + 1) + " rounds, loot " + string.Join(", ", battle.GetLoot().Select(i => i.ItemType + " x" + i.Quantity)));
			});
		}
	}
}
