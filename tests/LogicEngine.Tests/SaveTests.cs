using System;
using System.IO;
using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>
	/// Whole-game saves: a new game run for some hours, saved in one of SM's forms, the state reset
	/// and the save loaded back, as the start program's save and load commands do.
	/// </summary>
	public class SaveTests
	{
		static string Dir => Path.Combine(Path.GetTempPath(), "le-save-tests") + Path.DirectorySeparatorChar;

		/// <summary>What the status command shows, and the rule objects the game points at.</summary>
		static string State() =>
			"hour " + SM.Time + " energy " + SM.Mage.Energy + " map " + SM.Game.Map.Coords.Count + " cells " + SM.Game.Map.Biomes.Count + " biomes " + SM.Game.Map.Biomes.Sum(b => SM.Game.Map.GetBiomeCoords(b).Count) + " biome cells\n" +
			string.Join("\n", SM.Characters.Select(c => c.Name + " hp " + c.HP + " hunger " + c.Hunger + " task " + c.Activity?.ID + " at " + c.HomeLocation?.ID + (c.Quest != null ? " on quest" : "")
				+ " wears " + string.Join(",", c.Equipment.Select(e => e.Key + ":" + e.Value?.ItemType?.ID)) + " conditions " + string.Join(",", c.Conditions.Select(x => x.ConditionType?.ID + ":" + x.Power)) + " crafts " + string.Join(",", c.Crafts.Select(k => k.Key + ":" + k.Value?.Exp + (k.Value?.Learned == true ? " learned" : ""))))) + "\n" +
			string.Join(",", SM.Items.Select(i => i.ItemType?.ID + " " + i.Durability + "x" + i.Quantity)) + "\nquests " + SM.Quests.Count +
			string.Concat(SM.Quests.Select(q => " " + q.State?.ID + " at " + q.CurrentPosition.X + "," + q.CurrentPosition.Y + " group " + string.Join(",", q.Group1.Select(c => c.Name)) + " goal " + q.Goal?.GetType().Name + " " + q.Goal?.ID)) +
			"\nknowledge " + string.Join(",", SM.Knowledge.Select(k => k.Key + " level " + k.Value?.Level)) +
			"\nlocations " + string.Join(",", SM.Game.Map.Coords.OrderBy(c => c.q).ThenBy(c => c.r).Select(c => SM.Game.Map.GetCoordData(c).Location).Where(l => l != null).Select(l => l.Type?.ID
				+ (l is Deposit d ? " " + d.Resource?.Item?.ID + "x" + d.Resource?.Deposit : "") + (l is Dwelling w ? " " + w.Creature?.ID + "x" + w.Population : ""))) +
			"\nreports " + string.Join("; ", SM.OldQuests.Concat(SM.Quests).Select(q => q.QuestReport).Select(r => "items " + string.Join(",", r.Items.Select(i => i.Key + ":" + Logged(i.Value)))
				+ " characters " + string.Join(",", r.Characters.Select(c => c.Key + ":" + string.Join("/", c.Value.Objects.Values.Select(Logged)))))) +
			"\neffects " + string.Join(",", SM.Characters.SelectMany(c => c.EffectSystem.SpellEffects).Select(e => e.Object?.GetType().Name + " " + e.Object?.ID + " " + e.AbItems[0].Obj?.GetType().Name + " " + e.AbItems[0].Obj?.ID)) +
			"\nquest logs " + string.Join(",", SM.Quests.Concat(SM.OldQuests).SelectMany(q => q.GameLog.List).SelectMany(e => e.BlockList).SelectMany(b => b.ObjList).Select(o => o.Obj?.GetType().Name).Distinct()) +
			"\nlog " + string.Join(",", SM.GameLog.List.SelectMany(e => e.BlockList).SelectMany(b => b.ObjList).Select(o => o.Obj?.GetType().Name).Distinct());

		/// <summary>A report's or the game log's entry: the rule object it points at and the change.</summary>
		static string Logged(clLogObject o) => o?.Obj?.GetType().Name + " " + o?.Obj?.ID + "x" + o?.Value;

		/// <summary>A research task as the start program sets it: the worker learns the knowledge anew.</summary>
		static clQuest Research(clKnowledgeType knowledge, clCharacter worker)
		{
			SM.Knowledge.Remove(knowledge.ID);
			var q = new clQuest();
			q.Create(GameData.QuestTypes_Obj.Research);
			q.Goal = knowledge;
			q.Group1.Add(worker);
			q.Start();
			return q;
		}

		/// <summary>Loaded characters and items point at the rule tables' own objects, not at copies.</summary>
		static void AssertRuleObjectsShared()
		{
			Assert.Contains(SM.Mage, SM.Characters);
			foreach (var c in SM.Characters)
			{
				if (c.Activity != null) Assert.Contains(c.Activity, GameData.Tasks);
				Assert.Contains(c.Gender, Dictionary.Gender);
				Assert.All(c.Origin, o => Assert.Contains(o, GameData.Origins));
				Assert.All(c.Skills, k => Assert.Contains(k.SkillType, GameData.Skills));
				// Characters refer to each other through their relations: the same loaded instances.
				Assert.All(c.Relations, r => Assert.Contains(r.Character, SM.Characters));
				// An equipped item is the same instance as the one in the spire's or the character's items.
				Assert.All(c.Equipment.Values, i => Assert.Contains(i, SM.Items.Concat(c.Items)));
				// A character and its quest's group point at each other: one quest, the loaded characters.
				if (c.Quest != null) Assert.Contains(c, SM.Quests.Concat(SM.OldQuests).Single(q => q == c.Quest).Group1);
			}
			Assert.NotEmpty(SM.Items);
			Assert.All(SM.Items, i => Assert.Contains(i.ItemType, GameData.Items));
		}

		/// <summary>New game, some hours, save, reset, load: the same state on the same rule objects.</summary>
		static void RoundTrip(Action<string> save, Action<string> load)
		{
			// NewGame keeps the game log of an earlier game, whose entries point at that game's
			// characters: start from an empty state.
			SM.Clear();
			Engine.NewGame(1);
			for (int i = 0; i < 30; i++) MainLogic.SimulateWorld();
			// A new game has no equipment and no crafts: an apprentice wears the spire's boots and learns some cooking.
			SM.Characters[1].AddEquipment(SM.Items.First(i => i.ItemType.Slot != null));
			SM.Characters[1].AddCraftExp(GameData.Crafts_Obj.Cooking, 10, 0);
			// A finished research whose report holds the researcher's enchanted dagger, and a longer one still running at save time,
			// whose report holds its researcher's skills, conditions and perks.
			ItemLogic.AddItem(GameData.Items_Obj.DaggerEnchanted, 1, SM.Characters[1].Items, SM.Characters[1]);
			var research = Research(GameData.Knowledge[125], SM.Characters[1]);
			for (int i = 0; i < 72 && SM.Quests.Contains(research); i++) MainLogic.SimulateWorld().Wait();
			Assert.Contains(research, SM.OldQuests);
			Research(GameData.Knowledge[128], SM.Characters[2]);
			// Two apprentices are out exploring a few hours, after a fight with bandits that their quest's log holds.
			QuestTests.Ambush(QuestTests.Send(GameData.QuestTypes_Obj.Exploration, QuestTests.NearDeposit().Coord, 0, SM.Characters[1], SM.Characters[3]));
			for (int i = 0; i < 3; i++) MainLogic.SimulateWorld();
			// Another apprentice has a wound, whose pain links back to it
			SM.Characters[2].AddCondition(GameData.Conditions_Obj.LightInjuryArm);
			// The mage's spell lasts: its effects point at the spell and at the skill checks of its abilities.
			var cast = new clScriptData();
			cast.CollectDataForCast(SM.Mage, null, GameData.Spells[12], SM.Mage);
			GameData.Spells[12].Action(cast);
			string before = State();
			Directory.CreateDirectory(Dir);
			save(Dir);
			SM.Clear();
			load(Dir);
			InitializationLogic.Init();
			Assert.Equal(before, State());
			AssertRuleObjectsShared();
			// The reports' entries come back as the classes they were written from (their ClassID names them),
			// as the quest's skill checks and Finish take them.
			Assert.All(SM.Quests.SelectMany(q => q.QuestReport.Characters.Values).SelectMany(d => d.Objects.Values), o => Assert.True(o is clLogSkill || o is clLogObjectMerged));
			// The research running at save time goes on toward its loaded goal and finishes.
			var running = SM.Quests.Single(q => q.QuestType == GameData.QuestTypes_Obj.Research);
			for (int i = 0; i < 72 && SM.Quests.Contains(running); i++) MainLogic.SimulateWorld().Wait();
			Assert.Contains(running, SM.OldQuests);
		}

		[Fact]
		public void SmDatLoadsBackTheSameGame()
		{
			RoundTrip(dir => File.WriteAllText(dir + "SM.dat", SM.Serialize()), dir => ProxyDSP.LoadDynamic(dir));
		}

		// The other whole-state forms that read and write through their own code: the tagged
		// records, the plain binary and the version-safe binary.
		[Theory]
		[InlineData("fs")]
		[InlineData("bin")]
		[InlineData("safe")]
		public void OtherFormsLoadBackTheSameGame(string form)
		{
			if (form == "fs") RoundTrip(dir => SM.Save(dir + "save.fs"), dir => SM.Load(dir + "save.fs"));
			if (form == "bin") RoundTrip(dir => SM.SerializeToBinFile(dir + "save.bin"), dir => SM.DeserializeFromBinFile(dir + "save.bin"));
			if (form != "safe") return;
			// Every field the version-safe writer writes is found by its first key: nothing is logged.
			var errors = new StringWriter();
			var stderr = Console.Error;
			Console.SetError(errors);
			try { RoundTrip(dir => SM.SerializeToBinFileVersionSafe(dir + "save.safe"), dir => SM.DeserializeFromBinFileVersionSafe(dir + "save.safe")); }
			finally { Console.SetError(stderr); }
			Assert.DoesNotContain("not found", errors.ToString());
		}

		// A single record saved in the tagged form keeps the rule objects it points at.
		[Fact]
		public void FlavourTextRecordLoadsBackItsGenders()
		{
			Engine.Load();
			string file = Path.GetTempFileName();
			try
			{
				new clFlavourText { Gender = Dictionary.Gender_Obj.Female, MageGender = Dictionary.Gender_Obj.Male }.Save(file);
				var copy = new clFlavourText();
				copy.Load(file);
				Assert.Same(Dictionary.Gender_Obj.Female, copy.Gender);
				Assert.Same(Dictionary.Gender_Obj.Male, copy.MageGender);
			}
			finally { File.Delete(file); }
		}

		// Clearing a record resets its own fields: the objects it points at, shared with other records, keep theirs.
		[Fact]
		public void ClearingARecordLeavesTheObjectsItPointsAt()
		{
			Engine.Load();
			var shared = new object[] { new clItemType { ID = 7 }, new clBiomeType { ID = 7 }, new clLocationType { ID = 7 }, new clGender { ID = 7 }, new clConditionType { ID = 7 }, new clFacePart { ID = 7 }, new clSkillType { ID = 7 } };
			new clItem { ItemType = (clItemType)shared[0] }.Clear();
			new clLocation { LocationType = (clLocationType)shared[2], BiomeType = (clBiomeType)shared[1] }.Clear();
			new clMapName { Biome = (clBiomeType)shared[1], Location = (clLocationType)shared[2] }.Clear();
			var stat = new clStat { StatType = new clStatType() };
			new clFlavourText { Gender = (clGender)shared[3], MageGender = (clGender)shared[3], MinStats = stat, MaxStats = stat }.Clear();
			new clMoodCondition { Condition = (clConditionType)shared[4] }.Clear();
			new clFacePartProbability { FacePart = (clFacePart)shared[5] }.Clear();
			new clKnowledgeType { SkillType = (clSkillType)shared[6] }.Clear();
			new clItemsNeeded { ItemType = (clItemType)shared[0] }.Clear();
			new clSkill { SkillType = (clSkillType)shared[6] }.Clear();
			Assert.All(shared, o => Assert.Equal(7L, o is BaseObject b ? b.ID : ((clFacePart)o).ID));
		}
	}
}
