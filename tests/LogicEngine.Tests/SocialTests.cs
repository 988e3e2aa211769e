using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>Knowledge, talks and reactions; the end of the game is tested in TimeTests, through the hourly loop.</summary>
	public class SocialTests
	{
		// Stingtail, a level-3 creature knowledge that a new game never knows; StingtailPoison needs it
		static clKnowledgeType Stingtail => GameData.Knowledge[204];
		static clKnowledgeType StingtailPoison => GameData.Knowledge[107];

		[Fact]
		public void Knowledge_LearntFully_CascadesToWhatNeedsIt()
		{
			Engine.NewGame();
			Assert.Null(MainLogic.GetKnowledge(Stingtail));
			var added = MainLogic.AddKnowledge(Stingtail, 1);
			Assert.Equal(new[] { Stingtail, StingtailPoison }, added.Knowledge);
			Assert.Equal(1, MainLogic.GetKnowledge(StingtailPoison).Level);
		}

		[Fact]
		public void Knowledge_Levels_DiscoveryProgressAndScrutiny()
		{
			Engine.NewGame();
			var skill = Stingtail.SkillType;
			int before = MainLogic.GetKnowledgeScrutiny(skill, 3);
			// a new game knows all of a skill's level-0 knowledge and not all of its level 3
			Assert.Equal(100, MainLogic.GetKnowledgeScrutiny(skill, 0));
			Assert.True(before < 100);
			// a discovery (level 0) again earns bonus progress until it counts as learnt
			MainLogic.AddKnowledge(Stingtail, 0);
			var known = MainLogic.GetKnowledge(Stingtail);
			Assert.Equal(0, known.Progress);
			MainLogic.AddKnowledge(Stingtail, 0);
			Assert.Equal(known.GetMaxProgress() * CONST.KNOWLEDGE_BONUS_PROGRESS / 100, known.Progress);
			while (known.Level == 0) MainLogic.AddKnowledge(Stingtail, 0);
			Assert.True(known.Progress >= known.GetMaxProgress());
			// learnt knowledge is not added again, and counts for its skill and level
			Assert.Empty(MainLogic.AddKnowledge(Stingtail, 1).Knowledge);
			Assert.True(MainLogic.GetKnowledgeScrutiny(skill, 3) > before);
			Assert.Equal(100, MainLogic.GetKnowledgeScrutiny(skill, 99));
		}

		[Fact]
		public void Chat_ChangesBothRelationsAlike()
		{
			Engine.NewGame();
			clCharacter a = SM.Characters[0], b = SM.Characters[1];
			a.ChatInterval = b.ChatInterval = 5;
			MainLogic.Chat(a, b);
			Assert.Equal(a.GetRelations(b), b.GetRelations(a));
			Assert.Equal(0, a.ChatInterval + b.ChatInterval);
		}

		[Theory]
		[InlineData(60, true)]
		[InlineData(-40, false)]
		public void Chat_CharismaDecidesGoodOrBadTalk(int charisma, bool good)
		{
			Engine.NewGame();
			clCharacter a = SM.Characters[0], b = SM.Characters[1];
			a.GetStat(GameData.Stats_Obj.Charisma).Value = charisma;
			a.GetStat(GameData.Stats_Obj.Intellect).Value = b.GetStat(GameData.Stats_Obj.Intellect).Value;
			int before = a.GetRelations(b);
			MainLogic.Chat(a, b);
			var talk = good ? GameData.Conditions_Obj.GoodTalk : GameData.Conditions_Obj.BadTalk;
			Assert.All(new[] { a, b }, c => Assert.Contains(c.Conditions, x => x.ConditionType == talk));
			int change = a.GetRelations(b) - before;
			Assert.True(good ? change > 3 : change < -3);
		}

		[Fact]
		public void Reaction_GivesEachCharacterItsTexts()
		{
			Engine.NewGame();
			var people = SM.Characters.Take(2).ToList();
			var reaction = GameData.Reactions_Obj.TrapNoticed;
			Assert.NotEmpty(reaction.Texts);
			ReactionLogic.CheckReactions(people, reaction, null);
			Assert.All(people, c => Assert.Equal(reaction.Texts, c.Comments));
		}
	}
}
