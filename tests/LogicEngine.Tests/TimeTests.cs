using System;
using System.Linq;
using LogicEngine;
using Xunit;
using static LogicEngine.GameData;

namespace LogicEngine.Tests
{
	/// <summary>The hourly loop, MainLogic.SimulateWorld, as the start program's run command drives it.</summary>
	public class TimeTests
	{
		static void Hours(int n)
		{
			for (int i = 0; i < n; i++) MainLogic.SimulateWorld().Wait();
		}

		/// <summary>A seeded new game on a cleared state, as the start program's new command makes it.</summary>
		static void NewGame()
		{
			SM.Clear();
			Engine.NewGame(1);
		}

		/// <summary>A new game on the second day, one hour before the given hour of the day.</summary>
		static void NewGameBefore(int daytime)
		{
			NewGame();
			SM.Time = CONST.HOURS_IN_DAY + daytime - 1;
		}

		static clCharacter Apprentice(int n) => SM.Characters.Where(c => c != SM.Mage).ElementAt(n);

		/// <summary>Sets a character's hunger, HP and health stat, with the hunger conditions that go with it.</summary>
		static void SetUp(clCharacter c, int hunger, int hp, int health = 10)
		{
			c.GetStat(Stats_Obj.Health).Value = health;
			c.HP = hp;
			c.Hunger = hunger;
			c.ChangeHunger(0);
		}

		/// <summary>The HP an hour adds: one for regeneration, one more for a character who rested.</summary>
		static int Regeneration(clCharacter c) => c.Activity == Tasks_Obj.Rest ? 2 : 1;

		[Fact]
		public void FortyEightHoursChangeHealthHungerEnergyAndTheLog()
		{
			NewGame();
			var hunger = SM.Characters.ToDictionary(c => c, c => c.Hunger);
			var health = SM.Characters.ToDictionary(c => c, c => c.GetHealthPoints());
			int energy = SM.Mage.Energy, time = SM.Time, max = SM.Mage.GetMaxEnergy();
			int balance = SM.Game.Spire.GetEnergyIncome() + SM.Rituals.Sum(r => r.EnergyBalance);
			// a hungry character with no food left casts a spell that relieves hunger when it is safe
			int cast = 0;
			dSpell casting = (caster, spell, target) => { if (caster == SM.Mage) cast += spell.EnergyCost; };
			LogicEvents.CastSpell += casting;
			try { Hours(48); }
			finally { LogicEvents.CastSpell -= casting; }
			Assert.Equal(time + 48, SM.Time);
			Assert.All(SM.Characters, c => Assert.True(c.Hunger < hunger[c]));
			Assert.Contains(SM.Characters, c => c.GetHealthPoints() < health[c]);
			// two dawns, each settling the day's energy, less the energy of the mage's spells
			Assert.Equal(Math.Clamp(Math.Clamp(energy + balance, 0, max) + balance, 0, max) - cast, SM.Mage.Energy);
			// the tower's log of these hours tells of every character
			var blocks = SM.GameLog.List.Where(e => e.Time > time).SelectMany(e => e.BlockList).ToList();
			Assert.All(SM.Characters, c => Assert.Contains(blocks, b => b.Character == c));
			// with no mood scripts the mood stays at 0, which is the normal mood
			Assert.All(SM.Characters, c => Assert.Same(Conditions_Obj.NormalMood, c.CheckMoodCondition()));
		}

		[Fact]
		public void EachHourCostsHungerAndRegeneratesHealthWhileStarvingCostsHealth()
		{
			NewGameBefore(3);
			clCharacter fed = Apprentice(0), starving = Apprentice(1);
			SetUp(fed, 80, 500);
			SetUp(starving, CONST.STARVING, 500);
			Assert.NotNull(starving.GetCondition(Conditions_Obj.Starving));
			Hours(1);
			Assert.Equal(80 - CONST.HUNGER_FOR_HOUR, fed.Hunger);
			Assert.Equal(500 + Regeneration(fed), fed.HP);
			Assert.Equal(CONST.STARVING - CONST.HUNGER_FOR_HOUR, starving.Hunger);
			Assert.Equal(500 + Regeneration(starving) + Conditions_Obj.Starving.AbItems[2].Power, starving.HP);
			// a condition's stat change goes by its power: sleepiness dulls the mind
			int intellect = fed.GetStatValue(Stats_Obj.Intellect);
			fed.AddCondition(Conditions_Obj.Sleepy);
			Assert.True(fed.GetStatValue(Stats_Obj.Intellect) < intellect);
		}

		[Fact]
		public void ACharacterDiesWhenTheLastHealthPointIsLostAndTheMagesDeathEndsTheGame()
		{
			NewGameBefore(3);
			clCharacter dying = Apprentice(0);
			SetUp(dying, CONST.STARVING, 1, 1);
			clGameEnd end = null;
			dEndGame finished = f => end = f;
			LogicEvents.GameFinished += finished;
			try
			{
				Hours(1);
				Assert.Contains(dying, SM.Dead);
				Assert.DoesNotContain(dying, SM.Characters);
				Assert.Null(end);
				SetUp(SM.Mage, CONST.STARVING, 1, 1);
				Hours(1);
				Assert.Same(GameEnds_Obj.MageDeath, end);
			}
			finally { LogicEvents.GameFinished -= finished; }
		}

		[Fact]
		public void DawnSettlesTheDaysEnergyAndBanksTheCall()
		{
			NewGameBefore(0);
			int call = -RitualLogic.GetRitualEnergy(Spells_Obj.Call);
			int balance = SM.Game.Spire.GetEnergyIncome() + SM.Rituals.Sum(r => r.EnergyBalance);
			int cap = CONST.CALL_MIN_ENERGY + SM.CallsAccepted * CONST.CALL_PER_APPRENTICE;
			SM.Mage.Energy = SM.Mage.GetMaxEnergy() / 2;
			int energy = SM.Mage.Energy;
			SM.CallDeposit = 0;
			Hours(1);
			Assert.Equal(call, SM.CallDeposit);
			Assert.Equal(call, SM.CallToday);
			Assert.Equal(Math.Clamp(energy + balance, 0, SM.Mage.GetMaxEnergy()), SM.Mage.Energy);
			// a deposit over the cap flows back to the mage as energy and leaves the deposit, each dawn
			SM.CallDeposit = cap;
			for (int day = 0; day < 2; day++)
			{
				SM.Time += CONST.HOURS_IN_DAY - 1;
				energy = SM.Mage.Energy;
				Hours(1);
				Assert.Equal(cap, SM.CallDeposit);
				Assert.Equal(0, SM.CallToday);
				Assert.Equal(Math.Clamp(energy + balance + call, 0, SM.Mage.GetMaxEnergy()), SM.Mage.Energy);
			}
		}

		[Fact]
		public void TheCallBringsACharacterOnlyWhenTheDepositIsFullAndTodaysCallIsPaid()
		{
			NewGameBefore(10);
			clCharacter arrived = null;
			dCharacter arrival = c => arrived = c;
			LogicEvents.CharacterArrived += arrival;
			try
			{
				SM.CallDeposit = CONST.CALL_MIN_ENERGY + SM.CallsAccepted * CONST.CALL_PER_APPRENTICE - 1;
				SM.CallToday = 1;
				Hours(1);
				Assert.Null(arrived);
				SM.CallDeposit++;
				SM.CallToday = 0;
				Hours(1);
				Assert.Null(arrived);
				SM.CallToday = 1;
				Hours(1);
				Assert.NotNull(arrived);
				Assert.DoesNotContain(arrived, SM.Characters);
			}
			finally { LogicEvents.CharacterArrived -= arrival; }
		}

		[Fact]
		public void SchedulesSendTheTowerToWorkByDayAndToSleepRestOrFoodByNight()
		{
			NewGameBefore(10);
			Assert.Equal(Tasks_Obj.Sleep, SM.QuestSchedule[3]);
			Assert.Equal(Tasks_Obj.Eat, SM.QuestSchedule[7]);
			Assert.Equal(Tasks_Obj.FreeTime, SM.QuestSchedule[10]);
			Assert.Equal(Tasks_Obj.FreeTime, SM.StudentSchedule[3]);
			Assert.Equal(Tasks_Obj.FreeTime, SM.StudentSchedule[7]);
			Assert.Equal(Tasks_Obj.Work, SM.StudentSchedule[10]);
			// a work hour: who finds no quest idles
			Hours(1);
			Assert.All(SM.Characters.Where(c => c.IsInTower()), c => Assert.True(c.Quest != null || SM.Idlers.Contains(c)));
			// a night hour: nobody idles, each one sleeps, rests, eats or heals
			SM.Time = CONST.HOURS_IN_DAY + 2;
			Hours(1);
			Assert.Empty(SM.Idlers);
			var night = new[] { Tasks_Obj.Sleep, Tasks_Obj.Rest, Tasks_Obj.Eat, Tasks_Obj.Heal };
			Assert.All(SM.Characters, c => Assert.Contains(c.Activity, night));
		}
	}
}
