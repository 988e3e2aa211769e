using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>The rule tables and the language file, as the start program loads them.</summary>
	public class LoadTests
	{
		[Fact]
		public void LoadStaticFillsAndLinksTheTables()
		{
			Engine.Load();
			Assert.True(GameData.Knowledge.Count >= 253);
			Assert.True(GameData.Spells.Count >= 34);
			Assert.True(Dictionary.Gender.Count >= 3);
			Assert.Equal(24, CONST.HOURS_IN_DAY);
			// references that GameData.InitValues sets between the loaded entries
			Assert.Same(GameData.Knowledge[219], GameData.Spells[0].Knowledge);
			Assert.Same(GameData.Stats_Obj.Health, GameData.CharacterPrototype.Stats[0].StatType);
		}

		[Fact]
		public void NamesComeFromTheLanguageFileThroughTheirTags()
		{
			Engine.Load();
			var danger = GameData.QuestDanger[1];
			Assert.Equal("Safe", GameData.QuestDanger[0].Name);
			Assert.Equal("Unsafe", danger.Name);
			// the rarity and gender tags that Dictionary.InitValues sets
			Assert.Equal("Very rare", Dictionary.Rarity_Obj.VeryRare.Name);
			Assert.Equal("Female", Dictionary.Gender_Obj.Female.Name);
			// the entry's OnGetTag_Name hook gives an empty name for a tag with no text
			long tag = danger.Name_TagID;
			danger.Name_TagID = 1;
			try { Assert.Equal("", danger.Name); }
			finally { danger.Name_TagID = tag; }
		}
	}
}
