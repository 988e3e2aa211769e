/*
 * Tests that compile small C# sources with Roslyn, place the assemblies and text rule-table
 * overlays in fresh temp folders, and load them through ProxyDSP.LoadMod, ProxyDSP.LoadScripts,
 * GameData.LoadMod and clCharacter.LoadMod. Compile builds its reference list on first use and
 * keeps it in a static field that every test reuses. Folder records each folder it creates, and
 * Dispose deletes them after the test. Loaded code writes into engine statics such as an ability's
 * Script, so each test that sets a hook clears it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LogicEngine;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>Mods, script assemblies and rule-table overlays; each test builds its own in a temp folder.</summary>
	public class ModTests : IDisposable
	{
		/// <summary>
		/// Built on the first Compile call and kept for the rest of the run.
		/// </summary>
		static MetadataReference[] refs;
		readonly List<string> folders = new List<string>();

		public void Dispose() => folders.ForEach(d => Directory.Delete(d, true));

		/// <summary>Compiles C# source against the runtime and the engine into assembly bytes.</summary>
		static byte[] Compile(string source)
		{
			// The references are every assembly the test host lists as trusted platform
			// assemblies, plus the engine assembly that declares IMod; Distinct drops the engine
			// path when the host already lists it.
			refs = refs ?? ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
				.Append(typeof(IMod).Assembly.Location).Distinct().Select(p => (MetadataReference)MetadataReference.CreateFromFile(p)).ToArray();
			// A GUID in the name gives each compilation its own assembly name, and the prefixed
			// using lets test sources name engine types unqualified.
			var compilation = CSharpCompilation.Create("T" + Guid.NewGuid().ToString("N"), new[] { CSharpSyntaxTree.ParseText("using LogicEngine;\n" + source) },
				refs, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
			using (var ms = new MemoryStream())
			{
				var result = compilation.Emit(ms);
				// A failed compilation fails the test, with the joined diagnostics as the message.
				Assert.True(result.Success, string.Join("\n", result.Diagnostics));
				return ms.ToArray();
			}
		}

		/// <summary>A new temp folder holding the given files, deleted after the test.</summary>
		string Folder(params (string Name, byte[] Data)[] files)
		{
			string dir = Path.Combine(Path.GetTempPath(), "modtest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			folders.Add(dir);
			foreach (var f in files)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f.Name)));
				File.WriteAllBytes(Path.Combine(dir, f.Name), f.Data);
			}
			return dir;
		}

		static byte[] Text(string s) => System.Text.Encoding.UTF8.GetBytes(s);

		/// <summary>Runs the engine's scripts of the ability on an item that carries it; the hooks below mark the item.</summary>
		static int RunOnItem(clAbility ability)
		{
			var item = new clItem();
			item.AbItems.Add(new clAbilityItem { Ability = ability });
			item.RunScripts(ability, new clScriptData());
			// A fresh item's Temp is 0, so 0 means no script ran and 1 or 2 tells which hook set
			// it.
			return item.Temp;
		}

		/// <summary>
		/// For example, ItemOverlay(7150001, "Price=5") gives GameData, Items and Items[0] blocks
		/// holding StaticObjectID=7150001 and Price=5; an id of 0 leaves out the StaticObjectID
		/// line.
		/// </summary>
		static string ItemOverlay(long id, string fields) => "GameData{\nItems{\nItems[0]{\n" + (id != 0 ? "StaticObjectID=" + id + "\n" : "") + fields + "\n}\n}\n}\n";

		[Fact]
		public void ModScriptsAndOverlay_ChangeTheRunningEngine()
		{
			Engine.Load();
			clAbility ability = GameData.Abilities_Obj.StaminaChange;
			string dir = Folder(
				("test.mod", Compile("public class Mod : IMod { public void Start() { GameData.Abilities_Obj.StaminaChange.Script = d => d.Item.Temp = 1; } public void Stop() { GameData.Abilities_Obj.StaminaChange.Script = null; } }")),
				("Scripts.dll", Compile("public class Scripts { public void InitScripts() { GameData.Abilities_Obj.StaminaChange.Script = d => d.Item.Temp = 2; } }")),
				("add.dat", Text(ItemOverlay(7150001, "Price=5"))),
				("change.dat", Text(ItemOverlay(7150001, "Price=9"))));
			try
			{
				// Start sets the hook to write 1 and Stop clears it; LoadScripts then sets a hook
				// that writes 2.
				IMod mod = ProxyDSP.LoadMod(dir);
				mod.Start();
				Assert.Equal(1, RunOnItem(ability));
				mod.Stop();
				Assert.Equal(0, RunOnItem(ability));

				ProxyDSP.LoadScripts(Path.Combine(dir, "Scripts.dll"));
				Assert.Equal(2, RunOnItem(ability));

				// The first overlay appends a new item registered under 7150001. The second uses
				// the same id, so it changes that item in place: the count grows by one only and
				// the price becomes 9.
				int count = GameData.Items.Count;
				GameData.LoadMod(Path.Combine(dir, "add.dat"));
				var added = (clItemType)ClassCreator.AllStaticObjects[7150001];
				Assert.Same(added, GameData.Items[count]);
				GameData.LoadMod(Path.Combine(dir, "change.dat"));
				Assert.Equal(count + 1, GameData.Items.Count);
				Assert.Equal(9, added.Price);
			}
			finally
			{
				// The game tables are static and shared across tests, so the hook, the added item
				// and its registry entries are removed again.
				ability.Script = null;
				GameData.Items.RemoveAll(x => x.Static_ObjectID == 7150001);
				ClassCreator.StaticObjects.Remove(7150001);
				ClassCreator.AllStaticObjects.Remove(7150001);
			}
		}

		[Fact]
		public void CharacterMod_ChangesANestedObjectFromItsOwnBlock()
		{
			Engine.NewGame();
			var c = SM.Characters[1];
			// The nested HomeLocation block applies to the character's home location rather than
			// to the character itself.
			c.LoadMod("clCharacter{\nEnergy=7\nHomeLocation{\nEnergy=40\n}\n}\n");
			Assert.Equal(7, c.Energy);
			Assert.Equal(40, c.HomeLocation.Energy);
		}

		[Fact]
		public void EatingARationRunsTheHungerScriptThatAScriptAssemblySets()
		{
			Engine.NewGame();
			var ration = GameData.Items_Obj.RationSimple;
			int power = ration.GetAbility(GameData.Abilities_Obj.HungerChange).Power;
			Assert.True(power > 0);
			// With all other food removed, the two rations added next are the only food. Each Eat
			// here uses one, so none is left after the second call.
			SM.Items.RemoveAll(i => i.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Food));
			ItemLogic.AddItem(ration, 2, SM.Items);
			var c = SM.Characters[1];
			c.Hunger = 10;
			// no spell to relieve the hunger: the rations are what is eaten
			c.KnownSpells.Clear();
			// without a script the ration is eaten but restores nothing
			Assert.Equal(1, c.Eat());
			// Without a script, hunger stays at 10.
			Assert.Equal(10, c.Hunger);

			string dir = Folder(("Scripts.dll", Compile("public class Scripts { public void InitScripts() { GameData.Abilities_Obj.HungerChange.Script = d => d.CharacterMain.ChangeHunger(d.AbilityItem.Power); } }")));
			try
			{
				ProxyDSP.LoadScripts(Path.Combine(dir, "Scripts.dll"));
				Assert.Equal(1, c.Eat());
				// The script passes the ability item's Power to ChangeHunger, so hunger goes from
				// 10 to 10 + power.
				Assert.Equal(10 + power, c.Hunger);
				Assert.Equal(0, ItemLogic.GetItemQuantity(ration, SM.Items));
			}
			finally { GameData.Abilities_Obj.HungerChange.Script = null; }
		}

		[Fact]
		public void LoadMod_FindsNoModWithoutAModFileOrIModType()
		{
			byte[] notMod = Compile("public class Plain { public void Start() { } }");
			// No mod is found for an empty folder, an IMod type in a .dll instead of a .mod file,
			// an empty .mod file, a .mod with no IMod type, or a missing folder.
			Assert.Null(ProxyDSP.LoadMod(Folder()));
			Assert.Null(ProxyDSP.LoadMod(Folder(("mod.dll", Compile("public class M : IMod { public void Start() { } public void Stop() { } }")))));
			Assert.Null(ProxyDSP.LoadMod(Folder(("empty.mod", new byte[0]))));
			Assert.Null(ProxyDSP.LoadMod(Folder(("plain.mod", notMod))));
			Assert.Null(ProxyDSP.LoadMod(Path.Combine(Path.GetTempPath(), "no-such-mod-folder")));
		}

		[Fact]
		public void LoadMod_TakesTheFirstIModTypeWithStart()
		{
			// A has a Start method but does not implement IMod. B is the first IMod type in the
			// source, ahead of C.
			IMod mod = ProxyDSP.LoadMod(Folder(("test.mod", Compile(
				"public class A { public void Start() { } }" +
				"public class B : IMod { public void Start() { } public void Stop() { } }" +
				"public class C : IMod { public void Start() { } public void Stop() { } }"))));
			Assert.Equal("B", mod.GetType().Name);
		}

		[Fact]
		public void LoadScripts_LogsFailuresInsteadOfThrowing()
		{
			string dir = Folder(
				("throws.dll", Compile("public class S { public void InitScripts() { throw new System.Exception(\"boom\"); } }")),
				("junk.dll", Text("not an assembly")));
			TextWriter err = Console.Error;
			var log = new StringWriter();
			// Standard error is redirected so the log can be counted, and it is restored in the
			// finally block.
			Console.SetError(log);
			try
			{
				ProxyDSP.LoadScripts(Path.Combine(dir, "throws.dll"));
				ProxyDSP.LoadScripts(Path.Combine(dir, "junk.dll"));
				ProxyDSP.LoadScripts(Path.Combine(dir, "missing.dll"));
			}
			finally { Console.SetError(err); }
			// A throwing InitScripts, bytes that are not an assembly, and a missing file each log
			// one error line instead of throwing.
			Assert.Equal(3, log.ToString().Split('\n').Count(l => l.Contains("Init Scripts error")));
		}

		[Fact]
		public void Overlay_SkipsEntriesWithoutIdAndLoadsTheModTextsBesideIt()
		{
			Engine.Load();
			int count = GameData.Items.Count;
			string dir = Folder(
				("overlay.dat", Text(ItemOverlay(0, "Price=5"))),
				(Path.Combine("Languages", Path.GetFileName(TagValues.CurrLangFile)), Text("Texts{\n7150002=Overlay text\n}\n")));
			GameData.LoadMod(Path.Combine(dir, "overlay.dat"));
			// The entry without a StaticObjectID adds no item.
			Assert.Equal(count, GameData.Items.Count);
			Assert.Equal("Overlay text", TagValues.GetValue(7150002));
		}
	}
}
