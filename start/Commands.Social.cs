// Knowledge, talks between characters, reactions and the end of the game.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>
		/// Builds one line for a knowledge type: its index in GameData.Knowledge and name, then
		/// "unknown" when MainLogic.GetKnowledge returns null, else its level and its progress
		/// against GetMaxProgress.
		/// </summary>
		static string Know(clKnowledgeType k)
		{
			var known = MainLogic.GetKnowledge(k);
			return "knowledge " + GameData.Knowledge.IndexOf(k) + " " + k.Name + ": " + (known == null ? "unknown" : "level " + known.Level + ", progress " + known.Progress + " of " + known.GetMaxProgress());
		}

		/// <summary>
		/// Reads argument i as an index into SM.Characters; a non-number throws FormatException,
		/// which Run turns into the usage line.
		/// </summary>
		static clCharacter CharArg(string[] a, int i) => SM.Characters[Int(a, i)];

		static void ShowRelation(clCharacter c, clCharacter other) => Console.WriteLine("  " + c.Name + ": relation " + c.GetRelations(other)
			+ ", conditions: " + string.Join(", ", c.Conditions.Select(x => x.ConditionType.ToString())));

		static partial void AddSocialCommands()
		{
			Add("knowledge", "add <slot> [level] | get <slot> | scrutiny <skill> <level>", a =>
			{
				switch (a[0])
				{
					case "add":
						// The level defaults to 0 when not given; the result may list several
						// knowledges, and an empty list is printed as already known.
						var added = MainLogic.AddKnowledge(GameData.Knowledge[Int(a, 1)], a.Length > 2 ? Int(a, 2) : 0);
						Console.WriteLine(added.Knowledge.Count == 0 ? "already known" : "added:");
						foreach (var k in added.Knowledge) Console.WriteLine("  " + Know(k));
						break;
					case "get": Console.WriteLine(Know(GameData.Knowledge[Int(a, 1)])); break;
					case "scrutiny":
						var skill = GameData.Skills[Int(a, 1)];
						Console.WriteLine(skill.Name + " level " + Int(a, 2) + ": " + MainLogic.GetKnowledgeScrutiny(skill, Int(a, 2)) + "% known");
						break;
					default: throw new ArgumentException(a[0]);
				}
			});
			Add("chat", "<speaker> <listener> (characters by number)", a =>
			{
				// Both characters are given by number, so the same number twice gives the same
				// object, which the next check turns away.
				clCharacter speaker = CharArg(a, 0), listener = CharArg(a, 1);
				if (speaker == listener) { Console.WriteLine("a character does not chat with itself"); return; }
				MainLogic.Chat(speaker, listener);
				// Relations are printed from each side, as GetRelations is called on one character
				// about the other and the two values may differ.
				ShowRelation(speaker, listener);
				ShowRelation(listener, speaker);
			});
			Add("react", "<reaction slot> <character>...", a =>
			{
				// Every argument after the reaction slot is a character number, parsed here
				// directly; none at all is a usage error.
				var people = a.Skip(1).Select(s => SM.Characters[int.Parse(s)]).ToList();
				if (people.Count == 0) throw new ArgumentException();
				// The comment counts taken before the check let the loop below print only the
				// comments CheckReactions added, matched by position in people.
				var before = people.Select(c => c.Comments.Count).ToList();
				ReactionLogic.CheckReactions(people, GameData.Reactions[Int(a, 0)]);
				for (int i = 0; i < people.Count; i++)
					Console.WriteLine("  " + people[i].Name + " says: " + string.Join(" / ", people[i].Comments.Skip(before[i]).Select(t => t.Text)));
			});
			Add("endgame", "death | event <quest> (the many-handed anomaly meets the quest's group)", a =>
			{
				var anomaly = GameData.QuestEvents_Obj.ManyHandedAnomaly;
				if (a[0] == "death") SM.Mage.Death();
				else if (a[0] == "event")
				{
					var q = QuestArg(a[1]);
					// Gathers the battles logged for the quest, the still-open current event
					// included; a null current event is dropped by the Where.
					Func<List<clBattle>> fights = () => q.GameLog.List.Append(q.GameLog.GetCurrentLogEvent()).Where(e => e != null).SelectMany(e => e.BlockList).SelectMany(b => b.ObjList).Select(o => o.Obj).OfType<clBattle>().ToList();
					var before = fights();
					Console.WriteLine("event result: " + anomaly.StartEvent(q, q.Location));
					// the golem fight, when the group failed its check
					var fight = fights().Except(before).LastOrDefault();
					// currentRound counts from zero, so a fight whose currentRound is 2 prints 3
					// rounds.
					if (fight != null) { ShowEvents(fight.BattleLog.List); Console.WriteLine("golem fight: " + fight.Result + ", " + (fight.currentRound + 1) + " rounds"); }
				}
				else throw new ArgumentException(a[0]);
			});
			// Prints the ending's title and its index in GameData.GameEnds, beside the handlers
			// Subscribe and the time commands add to the same event.
			LogicEvents.GameFinished += f => Console.WriteLine("  ending: " + f.Title + " (" + GameData.GameEnds.IndexOf(f) + ")");
		}
	}
}
