// Mods, script assemblies and rule-table overlays given by the user.
using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		// folder as typed -> the started mod
		static readonly Dictionary<string, IMod> Mods = new Dictionary<string, IMod>();

		static partial void AddModCommands()
		{
			Add("mod", "<folder>", a =>
			{
				IMod mod = ProxyDSP.LoadMod(a[0]);
				if (mod == null) { Console.WriteLine("no mod in " + a[0]); return; }
				mod.Start();
				Mods[a[0]] = mod;
				Console.WriteLine("mod started: " + mod.GetType().FullName);
			});
			Add("modstop", "<folder>", a =>
			{
				Mods[a[0]].Stop();
				Mods.Remove(a[0]);
				Console.WriteLine("mod stopped: " + a[0]);
			});
			Add("scripts", "<file>", a =>
			{
				if (!File.Exists(a[0])) { Console.WriteLine("no such file: " + a[0]); return; }
				ProxyDSP.LoadScripts(a[0]);
				Console.WriteLine("scripts loaded: " + a[0]);
			});
			Add("overlay", "<file>", a =>
			{
				if (!File.Exists(a[0])) { Console.WriteLine("no such file: " + a[0]); return; }
				GameData.LoadMod(a[0]);
				Console.WriteLine("overlay applied: " + a[0]);
			});
		}
	}
}
