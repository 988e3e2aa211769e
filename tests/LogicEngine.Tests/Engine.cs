using System;
using LogicEngine;
using Xunit;

// The engine keeps its state in static classes: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LogicEngine.Tests
{
	/// <summary>Loads the rule tables and the language file from the test binary's folder once, as the start program does.</summary>
	public static class Engine
	{
		static bool loaded;

		public static void Load()
		{
			if (loaded) return;
			string dir = Utils.GetCurrAppDir();
			ProxyDSP.LoadStatic(dir);
			TagValues.Load(dir + "English.lang");
			loaded = true;
		}

		/// <summary>A new game on a seeded map, as the start program's new command makes it.</summary>
		public static void NewGame(int seed = 1)
		{
			Load();
			SM.Clear();
			MainLogic.NewGame(new clMapSettings { Seed = seed }, new clGameSettings());
		}
	}
}
