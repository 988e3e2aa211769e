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
				SM.Mage = null;
				MainLogic.NewGame(new clMapSettings { Seed = Int(a, 0) }, new clGameSettings());
				Console.WriteLine("new game: " + SM.Characters.Count + " characters, hour " + SM.Time);
			});
			Add("status", "", a =>
			{
				Console.WriteLine("hour " + SM.Time + ", mage energy " + SM.Mage.Energy + " of " + SM.Mage.GetMaxEnergy());
				foreach (var c in SM.Characters)
					Console.WriteLine("  " + c.Name + ": health " + c.HP + ", hunger " + c.Hunger + (c.Quest != null ? ", on a quest" : ""));
				Console.WriteLine("items in the spire: " + SM.Items.Count + ", quests: " + SM.Quests.Count);
			});
		}
	}
}
