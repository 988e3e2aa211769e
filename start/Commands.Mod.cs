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

		/// <summary>Makes an engine call and returns the errors it reported: the engine's Error sink writes each to standard error
		/// as an "Error: " line. Its other lines go on to standard error.</summary>
		static List<string> EngineErrors(Action call)
		{
			var stderr = Console.Error;
			var sink = new StringWriter();
			Console.SetError(sink);
			try { call(); }
			finally { Console.SetError(stderr); }
			var errors = new List<string>();
			foreach (var line in sink.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
				if (line.StartsWith("Error: ")) errors.Add(line.Substring(7)); else stderr.WriteLine(line);
			return errors;
		}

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
				var errors = EngineErrors(() => ProxyDSP.LoadScripts(a[0]));
				Console.WriteLine(errors.Count == 0 ? "scripts loaded: " + a[0] : "scripts not loaded: " + string.Join("; ", errors));
			});
			Add("overlay", "<file>", a =>
			{
				if (!File.Exists(a[0])) { Console.WriteLine("no such file: " + a[0]); return; }
				var errors = EngineErrors(() => GameData.LoadMod(a[0]));
				Console.WriteLine(errors.Count == 0 ? "overlay applied: " + a[0] : "overlay error: " + string.Join("; ", errors));
			});
		}
	}
}
