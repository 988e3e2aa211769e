/*
 * Adds the console's game commands. "new" clears SM and starts a game from the typed seed with
 * default game settings. "status" prints the hour and the mage's energy, then each character with
 * health, hunger, task, stats and conditions, and then the spire's items and the quests with their
 * state.
 */
using System;
using System.IO;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		static partial void AddGameCommands()
		{
			Add("new", "<seed>", a =>
			{
				// SM is cleared before NewGame; the character count and the hour printed next are
				// those of the new game.
				SM.Clear();
				MainLogic.NewGame(new clMapSettings { Seed = Int(a, 0) }, new clGameSettings());
				Console.WriteLine("new game: " + SM.Characters.Count + " characters, hour " + SM.Time);
			});
			Add("status", "", a =>
			{
				Console.WriteLine("hour " + SM.Time + ", mage energy " + SM.Mage.Energy + " of " + SM.Mage.GetMaxEnergy());
				// The index printed is the character number that the item, quest and other
				// commands take.
				for (int i = 0; i < SM.Characters.Count; i++)
				{
					var c = SM.Characters[i];
					// The character that is SM.Mage is marked. No activity shows as "none", and no
					// quest as "in the spire".
					Console.WriteLine("  " + i + " " + c.Name + (c == SM.Mage ? " (mage)" : "") + ", " + c.Gender + ": health " + c.GetHealthPoints() + " of " + c.GetMaxHealthPoints() + ", hunger " + c.Hunger
						+ ", task " + (c.Activity != null ? c.Activity.Name : "none") + ", " + (c.Quest != null ? "on the quest " + c.Quest : "in the spire"));
					// the stats as the conditions change them, and the conditions with their power
					Console.WriteLine("    " + string.Join(", ", c.Stats.Select(s => s.StatType.EditorObjectName + " " + c.GetStatValue(s.StatType)))
						+ "; conditions: " + (c.Conditions.Count == 0 ? "none" : string.Join(", ", c.Conditions.Select(x => x.ConditionType.EditorObjectName + (x.Power != 0 ? " " + x.Power : "")))));
				}
				Console.WriteLine("items in the spire: " + SM.Items.Count);
				foreach (var item in SM.Items) Console.WriteLine("  " + item);
				Console.WriteLine("quests: " + SM.Quests.Count);
				foreach (var q in SM.Quests) Console.WriteLine("  " + q + ", " + q.State);
			});
		}
	}
}
