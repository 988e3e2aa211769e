// Task quests worked in the spire: crafting, brewing and cooking by a recipe, reading a book,
// researching a knowledge, teaching a skill and healing a wound; each runs as the hours pass.
using System;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>Creates a task quest of a type on a goal, adds the groups the quest allows and starts it; the mage, when in it, works it the given hours a day.</summary>
		static void StartTask(clQuestType type, BaseObject goal, int goalValue, int mageHours, clCharacter worker, clCharacter other = null)
		{
			var q = new clQuest();
			q.Create(type);
			q.Goal = goal;
			q.GoalValue = goalValue;
			if (!q.IsMemberAllowed(1, worker, true)) { Console.WriteLine(worker.Name + " can't take this task"); return; }
			q.Group1.Add(worker);
			if (other != null) q.Group2.Add(other);
			if (q.WholeGroup.Contains(SM.Mage)) q.MageTime = mageHours;
			q.Start();
			Console.WriteLine(type.EditorObjectName + " of " + goal + " by " + Who(worker) + (other != null ? " with " + Who(other) : "")
				+ ": quest " + SM.Quests.IndexOf(q) + ", success " + q.SuccessPredict + "%, work time " + q.WorkTime + ", energy " + q.GetEnergyCost() + " a work hour" + (q.WholeGroup.Contains(SM.Mage) ? ", the mage's hours a day " + q.MageTime : ""));
		}

		/// <summary>The mage's hours a day for a task: the optional argument i, else every hour of the day.</summary>
		static int MageHours(string[] a, int i)
		{
			int hours = a.Length > i ? Int(a, i) : CONST.HOURS_IN_DAY;
			if (hours < 0 || hours > CONST.HOURS_IN_DAY) throw new ArgumentException();
			return hours;
		}

		static string Who(clCharacter c) => SM.Characters.IndexOf(c) + " " + c.Name;

		static partial void AddTaskCommands()
		{
			Add("craft", "<recipe> <crafter> [copies] [mage hours a day]", a =>
			{
				var recipe = TableEntry(GameData.Recipe, a[0]);
				var craft = recipe.Item.Knowledge.CraftType;
				var type = craft == GameData.Crafts_Obj.Cooking ? GameData.QuestTypes_Obj.Cook
					: craft == GameData.Crafts_Obj.Tailoring || craft == GameData.Crafts_Obj.Smithing ? GameData.QuestTypes_Obj.Craft : GameData.QuestTypes_Obj.Brew;
				Console.WriteLine(recipe + " needs " + string.Join(", ", recipe.Ingredients.Select(i => i.Quantity + " " + i.ItemType)));
				StartTask(type, recipe, a.Length > 2 ? Int(a, 2) : 1, MageHours(a, 3), CharArg(a, 1));
			});
			Add("read", "<book: spire item> <reader> [mage hours a day]", a =>
			{
				var book = SM.Items[Int(a, 0)];
				if (book.ItemType.Book == null) { Console.WriteLine(book + " is not a book"); return; }
				StartTask(GameData.QuestTypes_Obj.ReadBook, book, 0, MageHours(a, 2), CharArg(a, 1));
			});
			Add("research", "<knowledge> <character> [mage hours a day]", a =>
				StartTask(GameData.QuestTypes_Obj.Research, TableEntry(GameData.Knowledge, a[0]), 0, MageHours(a, 2), CharArg(a, 1)));
			Add("teach", "<pupil> <teacher> <skill> [mage hours a day]", a =>
				StartTask(GameData.QuestTypes_Obj.Teach, TableEntry(GameData.Skills, a[2]), 0, MageHours(a, 3), CharArg(a, 1), CharArg(a, 0)));
			Add("heal", "<patient> <healer> [mage hours a day]", a =>
			{
				var patient = CharArg(a, 0);
				var wound = QuestLogic.GetHealingGoal(patient);
				if (wound == null) { Console.WriteLine(patient.Name + " needs no healing"); return; }
				StartTask(GameData.QuestTypes_Obj.Heal, wound, 0, MageHours(a, 2), CharArg(a, 1), patient);
			});
			Add("hurt", "<character> <health points>", a =>
			{
				var c = CharArg(a, 0);
				int points = Int(a, 1);
				InSpireEvent(() => c.ChangeHealth(-points * CONST.HP_MULT, true));
				Console.WriteLine(Who(c) + ": health " + c.GetHealthPoints() + " of " + c.GetMaxHealthPoints());
			});
			Add("tasks", "", a =>
			{
				foreach (var q in SM.Quests.Concat(SM.OldQuests).Where(q => q.QuestType.TaskFlag))
					Console.WriteLine((SM.Quests.Contains(q) ? "quest " + SM.Quests.IndexOf(q) : "finished") + ": " + q.QuestType.EditorObjectName + " of " + q.Goal
						+ " by " + string.Join(", ", q.Group1.Select(Who)) + (q.Group2.Count > 0 ? " with " + string.Join(", ", q.Group2.Select(Who)) : "") + ", " + TaskResult(q));
			});
		}

		/// <summary>What the task changes: the product in the spire, the reader's book and skill, the knowledge, the pupil's skill, the patient's health.</summary>
		static string TaskResult(clQuest q)
		{
			switch (q.Goal)
			{
				case clRecipe r: return r.Item + " in the spire: " + ItemLogic.GetItemQuantity(r.Item, SM.Items) + ", copies left " + q.GoalValue;
				case clItem book:
					var b = book.ItemType.Book;
					var c = q.Group1[0];
					return "read " + (c.Books.TryGetValue(b.ID, out int read) ? read : 0) + " of " + b.Exp + (b.Skill != null ? ", " + SkillState(c, b.Skill) : ", fiction")
						+ string.Concat(b.KnowledgeList.Select(k => ", " + Know(k)));
				case clKnowledgeType k: return Know(k);
				case clSkillType s: return string.Join("; ", q.StartGroup.Select(p => Who(p) + " " + SkillState(p, s)));
				case clCondition w: return Who(q.Group2[0]) + " health " + q.Group2[0].GetHealthPoints() + " of " + q.Group2[0].GetMaxHealthPoints() + ", wound " + w.Power;
			}
			return "";
		}

		static string SkillState(clCharacter c, clSkillType s)
		{
			var k = c.GetSkill(s);
			return s.EditorObjectName + " theory " + k.Theory + " (" + k.TheoryExp + " exp), practice " + k.Practice + " (" + k.PracticeExp + " exp)";
		}
	}
}
