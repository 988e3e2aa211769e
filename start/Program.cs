// The game client's stand-in: loads the rule tables and the language file from its own folder,
// then reads one command a line from standard input and makes one engine call for each.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		// name -> (argument help, action)
		static readonly SortedDictionary<string, (string Help, Action<string[]> Run)> Commands = new SortedDictionary<string, (string, Action<string[]>)>();

		static void Add(string name, string help, Action<string[]> run) => Commands[name] = (help, run);

		// Each part of the program adds its commands in its own file.
		static partial void AddGameCommands();
		static partial void AddQuestCommands();
		static partial void AddItemCommands();
		static partial void AddSpireCommands();
		static partial void AddWorldCommands();
		static partial void AddModCommands();
		static partial void AddNetCommands();
		static partial void AddEntityCommands();
		static partial void AddTimeCommands();
		static partial void AddSaveCommands();
		static partial void AddTaskCommands();
		static partial void AddSocialCommands();
		static partial void AddPartyCommands();

		public static void Main(string[] args)
		{
			string dir = Utils.GetCurrAppDir();
			ProxyDSP.LoadStatic(dir);
			TagValues.Load(dir + "English.lang");
			Subscribe();
			AddGameCommands();
			AddQuestCommands();
			AddItemCommands();
			AddSpireCommands();
			AddWorldCommands();
			AddModCommands();
			AddNetCommands();
			AddEntityCommands();
			AddTimeCommands();
			AddSaveCommands();
			AddTaskCommands();
			AddSocialCommands();
			AddPartyCommands();
			Add("help", "", a => { foreach (var c in Commands) Console.WriteLine(c.Key + " " + c.Value.Help); });
			Console.WriteLine("LogicEngine start program. Type help for the commands, quit to leave.");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0) continue;
				if (parts[0] == "quit" || parts[0] == "exit") break;
				Run(parts[0], parts.Skip(1).ToArray());
			}
			// the TCP client's reconnect thread would keep the program running
			if (tcpClient != null) tcpClient.Close();
		}

		/// <summary>Runs one command; a wrong command or argument gets a one-line message.</summary>
		public static void Run(string name, string[] args)
		{
			if (!Commands.TryGetValue(name, out var cmd))
			{
				Console.WriteLine("unknown command: " + name + " (type help)");
				return;
			}
			try
			{
				cmd.Run(args);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is KeyNotFoundException)
			{
				Console.WriteLine("usage: " + name + " " + cmd.Help);
			}
			catch (Exception e)
			{
				while (e.InnerException != null) e = e.InnerException;
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + Utils.GetLineNum(e));
			}
		}

		static int Int(string[] a, int i) => int.Parse(a[i]);

		/// <summary>Prints each LogicEvents notification as it comes.</summary>
		static void Subscribe()
		{
			LogicEvents.CharacterArrived += c => { arrival = c; Console.WriteLine("event: character arrived: " + c.Name + " (accept takes them in)"); };
			LogicEvents.QuestStarted += q => Console.WriteLine("event: quest started");
			LogicEvents.QuestComplete += q => Console.WriteLine("event: quest complete");
			LogicEvents.QuestReport += q => Console.WriteLine("event: quest report");
			LogicEvents.GameFinished += f => Console.WriteLine("event: game finished");
			LogicEvents.NoFood += c => Console.WriteLine("event: no food for " + c.Name);
			LogicEvents.CastSpell += (c, s, t) => Console.WriteLine("event: spell cast: " + c.Name + ", " + s.EditorObjectName);
			LogicEvents.MageCurseHealthDamage += v => Console.WriteLine("event: curse damage " + v);
		}
	}
}
