using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>Task quests in the spire: craft, read, research, teach and heal, run hour by hour as the start program runs them.</summary>
	public class TaskTests
	{
		static clRecipe BandageRecipe => GameData.Recipe[0];
		static clItemType Flax => GameData.Items_Obj.Flax;
		static clItemType Bandage => GameData.Items_Obj.Bandage;

		/// <summary>A task quest as the start program makes it: type, goal, groups, start.</summary>
		static clQuest Task(clQuestType type, BaseObject goal, clCharacter worker, clCharacter other = null, int goalValue = 1)
		{
			var q = new clQuest();
			q.Create(type);
			q.Goal = goal;
			q.GoalValue = goalValue;
			Assert.True(q.IsMemberAllowed(1, worker, true));
			q.Group1.Add(worker);
			if (other != null) q.Group2.Add(other);
			q.Start();
			return q;
		}

		static void RunUntilFinished(clQuest q)
		{
			for (int i = 0; i < 72 && SM.Quests.Contains(q); i++) MainLogic.SimulateWorld().Wait();
			Assert.Single(SM.OldQuests, q);
		}

		/// <summary>A skill's theory, levels first, then the experience toward the next level.</summary>
		static int Theory(clCharacter c, clSkillType s) => c.GetSkill(s).Theory * 10000 + c.GetSkill(s).TheoryExp;

		/// <summary>A crafter whose skill check on the recipe can't fail.</summary>
		static clCharacter Crafter(clRecipe recipe)
		{
			var c = SM.Characters[1];
			c.GetSkill(recipe.Item.Knowledge.SkillType).Practice = 10;
			return c;
		}

		/// <summary>A store holding one copy's ingredients of the recipe.</summary>
		static void AddIngredients(clRecipe recipe, List<clItem> store)
		{
			foreach (var i in recipe.Ingredients) ItemLogic.AddItem(i.ItemType, i.Quantity, store);
		}

		[Fact]
		public void CraftTurnsIngredientsIntoTheProduct()
		{
			Engine.NewGame();
			// every recipe finds one copy's ingredients in a store that holds them; a recipe with
			// ingredient properties needs a unit for them besides, not the same units again
			foreach (var r in GameData.Recipe)
			{
				var store = new clList<clItem>();
				AddIngredients(r, store);
				Assert.True((QuestLogic.GetCraftingStock(r, store, 1, out _) != null) == (r.IngredientProperties.Count == 0), r.ToString());
			}

			// charmed leather gauntlets: flax, wool, hide and an opal
			var recipe = GameData.Recipe[8];
			var stock = recipe.Ingredients.ToDictionary(i => i.ItemType, i => ItemLogic.GetItemQuantity(i.ItemType, SM.Items));
			int made = ItemLogic.GetItemQuantity(recipe.Item, SM.Items);
			AddIngredients(recipe, SM.Items);
			RunUntilFinished(Task(GameData.QuestTypes_Obj.Craft, recipe, Crafter(recipe)));
			Assert.All(stock, s => Assert.Equal(s.Value, ItemLogic.GetItemQuantity(s.Key, SM.Items)));
			Assert.Equal(made + 1, ItemLogic.GetItemQuantity(recipe.Item, SM.Items));
		}

		[Fact]
		public void ReadingTrainsTheSkillAndTeachesTheBooksKnowledge()
		{
			Engine.NewGame();
			var book = GameData.Books[10];
			var knowledge = book.KnowledgeList[0];
			SM.Knowledge.Remove(knowledge.ID);
			ItemLogic.AddItem(book, 1, SM.Items);
			var reader = SM.Characters[1];
			int theory = Theory(reader, book.Skill);
			// a book of a higher level asks for more theory than the reader has
			Assert.Equal(-2, QuestLogic.GetBookInsight(reader, GameData.Books[2]));
			RunUntilFinished(Task(GameData.QuestTypes_Obj.ReadBook, ItemLogic.FindItem(book, SM.Items), reader));
			Assert.Equal(book.Exp, reader.Books[book.ID]);
			Assert.True(Theory(reader, book.Skill) > theory);
			Assert.NotNull(MainLogic.GetKnowledge(knowledge));
			// fiction trains no skill and cheers the reader up
			var novel = GameData.Books[360];
			ItemLogic.AddItem(novel, 1, SM.Items);
			RunUntilFinished(Task(GameData.QuestTypes_Obj.ReadBook, ItemLogic.FindItem(novel, SM.Items), SM.Characters[2]));
			Assert.NotNull(SM.Characters[2].GetCondition(GameData.Conditions_Obj.GoodBook));
			// two lasting readers on one skill: its last book used up ends both quests, each once
			var tome = GameData.Books[312];
			ItemLogic.AddItem(tome, 1, SM.Items);
			ItemLogic.FindItem(tome, SM.Items).Durability = 1;
			SM.Characters[2].GetSkill(tome.Skill).Theory = SM.Characters[3].GetSkill(tome.Skill).Theory = tome.GetSkill();
			var readers = new[] { Task(GameData.QuestTypes_Obj.ReadBook, tome.Skill, SM.Characters[2]), Task(GameData.QuestTypes_Obj.ReadBook, tome.Skill, SM.Characters[3]) };
			foreach (var q in readers) q.Permanent = true;
			for (int i = 0; i < 72 && readers.Any(SM.Quests.Contains); i++) MainLogic.SimulateWorld().Wait();
			Assert.All(readers, q => Assert.Single(SM.OldQuests, q));
		}

		[Fact]
		public void ResearchLearnsTheKnowledge()
		{
			Engine.NewGame();
			var knowledge = GameData.Knowledge[125];
			SM.Knowledge.Remove(knowledge.ID);
			RunUntilFinished(Task(GameData.QuestTypes_Obj.Research, knowledge, SM.Characters[1]));
			Assert.Equal(1, MainLogic.GetKnowledge(knowledge).Level);
		}

		[Fact]
		public void TeachingRaisesThePupilsTheory()
		{
			Engine.NewGame();
			var skill = GameData.Skills[7];
			SM.Characters[2].GetSkill(skill).Theory = 3;
			var pupil = SM.Characters[1];
			pupil.GetSkill(skill).Theory = 0;
			int theory = Theory(pupil, skill);
			RunUntilFinished(Task(GameData.QuestTypes_Obj.Teach, skill, SM.Characters[2], pupil));
			Assert.True(Theory(pupil, skill) > theory);
		}

		[Fact]
		public async System.Threading.Tasks.Task TheMageWorksATaskOnlyTheHoursGivenForItADay()
		{
			Engine.NewGame();
			var skill = GameData.Skills[7];
			SM.Mage.GetSkill(skill).Theory = 5;
			SM.Characters[1].GetSkill(skill).Theory = 0;
			var q = Task(GameData.QuestTypes_Obj.Teach, skill, SM.Mage, SM.Characters[1]);
			for (int i = 0; i < 2; i++) await MainLogic.SimulateWorld();
			Assert.Equal(0, q.MageTimeUsed);
			q.MageTime = 2;
			for (int i = 0; i < 6; i++) await MainLogic.SimulateWorld();
			Assert.Equal(2, q.MageTimeUsed);
		}

		[Fact]
		public void HealingMendsTheWound()
		{
			Engine.NewGame();
			var patient = SM.Characters[3];
			patient.ChangeHealth(-5 * CONST.HP_MULT);
			var wound = QuestLogic.GetHealingGoal(patient);
			Assert.Equal(5, wound.Power);
			RunUntilFinished(Task(GameData.QuestTypes_Obj.Heal, wound, SM.Characters[1], patient));
			Assert.Null(patient.GetCondition(GameData.Conditions_Obj.HealthLack));
			Assert.Equal(patient.GetMaxHealthPoints(), patient.GetHealthPoints());
			Assert.Contains(SM.HospitalLog, h => h.Patient == patient && h.Illness == wound && h.Doctor == SM.Characters[1]);
		}

		[Fact]
		public void APatientStaysOnItsHealingWhileATeacherKeepsALesson()
		{
			Engine.NewGame();
			var patient = SM.Characters[3];
			patient.ChangeHealth(-5 * CONST.HP_MULT);
			// the mage, who leads the hour's work list, heals; two apprentices hold a lesson
			var heal = Task(GameData.QuestTypes_Obj.Heal, QuestLogic.GetHealingGoal(patient), SM.Mage, patient);
			heal.MageTime = CONST.HOURS_IN_DAY;
			var skill = GameData.Skills[7];
			SM.Characters[2].GetSkill(skill).Theory = 3;
			SM.Characters[1].GetSkill(skill).Theory = 0;
			Task(GameData.QuestTypes_Obj.Teach, skill, SM.Characters[2], SM.Characters[1]);
			MainLogic.SimulateWorld().Wait();
			Assert.Same(heal, patient.Quest);
		}

		[Fact]
		public void RecipeTakesWholeCopiesOfItsIngredients()
		{
			Engine.NewGame();
			var store = new clList<clItem>();
			ItemLogic.AddItem(Flax, 5, store);
			// two flax a bandage: five make two, a batch of three takes four
			Assert.Equal(2, BandageRecipe.GetMaximum(store));
			Assert.Equal(4, BandageRecipe.GetStock(store, 3).Single().Quantity);
			Assert.Null(BandageRecipe.GetStock(new clList<clItem>(), 1));
			// a ration takes its meat and one more raw food, the cheapest that fits: the roots, not more meat
			var food = new clList<clItem>();
			ItemLogic.AddItem(GameData.Items_Obj.Meat, 2, food);
			ItemLogic.AddItem(GameData.Items_Obj.Roots, 1, food);
			Assert.Same(GameData.Items_Obj.Roots, QuestLogic.GetCraftingStock(GameData.Recipe[40], food, 1, out _).Last().Item.ItemType);
			// a recipe of meat and salt that finds no salt takes none of the meat
			Assert.Equal(0, ItemLogic.GetIngredients(GameData.Recipe[42], food, 1, true));
			Assert.Equal(2, ItemLogic.GetItemQuantity(GameData.Items_Obj.Meat, food));

			// without ingredients in the spire the craft is no work for anyone
			SM.Items.RemoveAll(i => i.ItemType == Flax);
			var crafter = Crafter(BandageRecipe);
			var q = Task(GameData.QuestTypes_Obj.Craft, BandageRecipe, crafter);
			Assert.False(q.IsAvailable(crafter));

			// the quest's own ingredients are used before the spire's, the product goes to the spire
			ItemLogic.AddItem(Flax, 2, q.Items);
			ItemLogic.AddItem(Flax, 2, SM.Items);
			int bandages = ItemLogic.GetItemQuantity(Bandage, SM.Items);
			Assert.True(q.IsAvailable(crafter));
			q.Assign(crafter);
			q.Perform();
			Assert.Equal(0, ItemLogic.GetItemQuantity(Flax, q.Items));
			Assert.Equal(2, ItemLogic.GetItemQuantity(Flax, SM.Items));
			Assert.Equal(bandages + 1, ItemLogic.GetItemQuantity(Bandage, SM.Items));
			Assert.Single(SM.OldQuests, q);
		}

		[Fact]
		public void AnHourOfHealingAddsTheHealSkillAndEndsTheQuestOnce()
		{
			Engine.NewGame();
			var patient = SM.Characters[3];
			var healer = SM.Characters[1];
			patient.ChangeHealth(-5 * CONST.HP_MULT);
			var q = Task(GameData.QuestTypes_Obj.Heal, QuestLogic.GetHealingGoal(patient), healer, patient);
			var wound = (clCondition)q.Goal;
			int health = patient.GetHealthPoints();
			q.Assign(healer);
			q.Perform();
			Assert.Equal(health + CONST.SKILL_HEAL, patient.GetHealthPoints());
			Assert.Equal(5 - CONST.SKILL_HEAL, wound.Power);
			for (int i = 0; i < 5 && SM.Quests.Contains(q); i++) q.Perform();
			Assert.Equal(0, wound.Power);
			Assert.Single(SM.OldQuests, q);
		}
	}
}
