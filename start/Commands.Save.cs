using System;
using System.IO;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		// The whole-state forms of SM besides SM.dat: name -> (writer, reader) of a file.
		static readonly (string Name, Action<string> Save, Action<string> Load)[] SaveForms =
		{
			("fs", f => SM.Save(f), f => SM.Load(f)),
			("str", f => SM.SaveStr(f), f => SM.LoadStr(f)),
			("bin", SM.SerializeToBinFile, SM.DeserializeFromBinFile),
			("binzip", SM.SerializeToBinFileZip, SM.DeserializeFromBinFileZip),
			("safe", SM.SerializeToBinFileVersionSafe, SM.DeserializeFromBinFileVersionSafe),
			("safezip", SM.SerializeToBinFileVersionSafeZip, SM.DeserializeFromBinFileVersionSafeZip),
		};

		static partial void AddSaveCommands()
		{
			Add("save", "[folder]", a =>
			{
				string file = Folder(a) + "SM.dat";
				File.WriteAllText(file, SM.Serialize());
				Console.WriteLine("saved to " + file);
			});
			Add("load", "[folder]", a =>
			{
				string dir = Folder(a);
				if (!File.Exists(dir + "SM.dat")) { Console.WriteLine("no save in " + dir); return; }
				ProxyDSP.LoadDynamic(dir);
				Loaded();
			});
			foreach (var form in SaveForms)
			{
				var f = form;
				Add("save" + f.Name, "<file>", a =>
				{
					f.Save(a[0]);
					Console.WriteLine("saved to " + a[0]);
				});
				Add("load" + f.Name, "<file>", a =>
				{
					if (!File.Exists(a[0])) { Console.WriteLine("no such file: " + a[0]); return; }
					f.Load(a[0]);
					Loaded();
				});
			}
		}

		/// <summary>The given folder, else the program's own, ending in a directory separator.</summary>
		static string Folder(string[] a) => a.Length > 0 ? Path.GetFullPath(a[0]).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar : Utils.GetCurrAppDir();

		/// <summary>Every load ends with the engine's start-up fix-ups on the loaded state.</summary>
		static void Loaded()
		{
			InitializationLogic.Init();
			// the quest numbers name the loaded game's quests on the map, the finished ones first
			Started.Clear();
			Started.AddRange(SM.OldQuests.Concat(SM.Quests).Where(q => !q.QuestType.TaskFlag));
			Console.WriteLine("loaded: " + SM.Characters.Count + " characters, hour " + SM.Time);
		}
	}
}
