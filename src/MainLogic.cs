/*
 * Advances the game world one hour per timer tick and builds a fresh game, with helpers for
 * knowledge, food forecasts, chats and spire energy, plus serialization entry points.
 * SimulateWorld raises the clock, expires quest and character effects, updates health and hunger,
 * runs NewDay at hour 0, hands out work through FindWork, performs quests and announces ritual
 * arrivals. A static busy flag makes a tick that comes while a simulation is running return at
 * once. NewGame builds the schedules, mage, apprentices, party and starting items, then runs
 * FillIngredients and FillBooks. Serialization methods raise the before and after hooks around
 * headers, counts or records.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using static LogicEngine.GameData;

namespace LogicEngine
{
	public static class MainLogic
	{
		/// <summary>
		/// Created once by SetTimer and reused. A System.Timers.Timer raises Elapsed on thread-pool
		/// threads, so SimulateWorld can run on a different thread from the one that started the
		/// timer.
		/// </summary>
		public static Timer GameTimer = null;		
		
		/// <summary>
		/// Reader for one named field. ReadField maps hash names or plain names to these readers in
		/// DeserializeFieldVersionSafe.
		/// </summary>
		private delegate void DReadMainLogicField(GBufferReader br);
		/// <summary>
		/// Busy flag. SimulateWorld clears it on entry and sets it again on its last line. The
		/// timer handler sets it again when SimulateWorld throws, because that line is then
		/// skipped.
		/// </summary>
		private static bool bSimulatingFree = true;		
		/// <summary>
		/// Counts per ingredient property ID for one rarity. FillIngredients uses the counts to
		/// spread properties evenly over items.
		/// </summary>
		class PropCount
		{
			public Dictionary<long, int> propCounter;
		}		
		/// <summary>
		/// Looked up first by hash name, then by plain name. A field with neither key is skipped.
		/// </summary>
		private static Dictionary<string, DReadMainLogicField> ReadField = new Dictionary<string, DReadMainLogicField>();
		/// <summary>
		/// Hooks raised around each serialize or deserialize call so subscribers can prepare or
		/// refresh their own state.
		/// </summary>
		public static Action OnBeforeSerialize;
		public static Action OnAfterSerialize;
		public static Action OnBeforeDeserialize;
		public static Action OnAfterDeserialize;
		/// <summary>
		/// Walks backwards so a removal does not shift entries not yet visited. A negative duration
		/// marks a permanent effect, which is left untouched. Any other duration drops by one, and
		/// the effect is removed once it falls below 1. Example: Duration 2 becomes 1 and stays;
		/// Duration 1 or 0 becomes 0 or -1 and is removed.
		/// </summary>
		private static void EffectExpiration(clList<clEffect> items)
		{
			for (int x = items.Count - 1; x >= 0; x--)
			{
				if (items[x].Duration >= 0)
				{
					items[x].Duration--;
					if (items[x].Duration < 1) items.Remove(items[x]);
				}
			}
		}
		/// <summary>
		///	Симуляция игрового мира.
		/// </summary>
		public static async System.Threading.Tasks.Task SimulateWorld()
		{
			// Entry point for one game hour. Returns at once while a previous hour is still in
			// progress.
			if (!bSimulatingFree) return;
			bSimulatingFree = false;
			SM.Time++;
			LogicEvents.DoTimeChanged(SM.Time);
			// Hour of the day. It indexes the schedules below, and 0 marks the start of a new day.
			int daytime = SM.Time % CONST.HOURS_IN_DAY;
			// First quest pass, backwards so RemoveAt is safe. Broken quests are dropped. Active
			// quests age their effects and run Check before any character acts.
			for (int i = SM.Quests.Count - 1; i >= 0; i--)
			{
				if (SM.Quests[i].IsBroken()) //квесты, потерявшие всех участников
				{
					SM.Quests.RemoveAt(i);
					continue;
				}
				if (SM.Quests[i].State == QuestStates_Obj.Active)
				{
					EffectExpiration(SM.Quests[i].EffectSystem.AlchemyEffects);
					EffectExpiration(SM.Quests[i].EffectSystem.SpellEffects);
					SM.Quests[i].Check();
				}
			}
			// FindAll returns a new list, so FindWork later receives the tower residents as they
			// were before this hour's health and hunger updates.
			List<clCharacter> charactersInSpire = SM.Characters.FindAll(x => x.IsInTower());  // члены гильдии в башне
			// Opens a log event group for the hour. EndEvent closes it near the end of the method.
			SM.GameLog.AddLogEvent(LogEventTypes_Obj.Spire, null, null, null); // log группа событий башни
			// Per-character upkeep: effects age, conditions progress, 1 health is regenerated,
			// HealthDamageCheck abilities apply their Power, and ConditionProgress scripts run.
			// Only then is health checked for death.
			for (int i = SM.Characters.Count - 1; i >= 0; i--)
			{
				clCharacter character = SM.Characters[i];
				EffectExpiration(character.EffectSystem.AlchemyEffects);
				EffectExpiration(character.EffectSystem.SpellEffects);
				character.ConditionSystem.ConditionProgress();				
				character.ChangeHealth(1, false, LogIcons_Obj.Regeneration);				
				foreach (var ability in character.GetRunScriptsList(new IAbility[] { Events_Obj.HealthDamageCheck }))
				{
					// Abilities with zero Power are skipped. Any other Power is added to health
					// and credited to the ability's owner.
					if (ability.AbilityItem.Power != 0)
						character.ChangeHealth(ability.AbilityItem.Power, false, ability.Owner);
				}				
				clScriptData data = new clScriptData
				{
					CharacterMain = character
				};
				character.RunScripts(Events_Obj.ConditionProgress, data);				
				// A character at 0 health or below dies. Only survivors lose the hourly hunger
				// amount.
				if (character.GetStatValue(Stats_Obj.Health) <= 0) character.Death();                
				else character.ChangeHunger(-CONST.HUNGER_FOR_HOUR);
			}			
			// The day rollover runs before work is assigned, so the new call budget and cleaned
			// logs apply to this hour.
			if (daytime == 0) NewDay(daytime);			// утро			
			FindWork(charactersInSpire, daytime);
			foreach (var item in SM.Characters)
			{
				item.DoActivity();
			}			
			// Second quest pass, after characters have chosen work. The guard skips any index that
			// is past the end if the list has shrunk during the loop.
			for (int i = SM.Quests.Count - 1; i >= 0; i--)
			{
				if (i >= SM.Quests.Count) continue;
				clQuest quest = SM.Quests[i];
				if (quest.State == QuestStates_Obj.Active)
				{
					// Active quests are performed only in a FreeTime hour of the quest schedule or
					// when their type has TaskFlag. Fake quests are dropped right after they
					// perform.
					if ((SM.QuestSchedule[daytime] == Tasks_Obj.FreeTime) || (quest.QuestType.TaskFlag))
					{
						quest.Perform();
						if (quest.Fake) SM.Quests.Remove(quest);
					}
				}
			}			
			// Counts the mage's hours on the current quest. NewDay resets the count to 0 for every
			// quest.
			if (SM.Mage.Quest != null) SM.Mage.Quest.MageTimeUsed++;			
			clCharacter arrival;
			// SM.CallToday is set by NewDay. A non-null result is a newly arrived character, who
			// is announced and logged.
			arrival = RitualLogic.Call(SM.CallToday);
			if (arrival != null)
			{
				LogicEvents.DoCharacterArrived(arrival);
				Log.AddLog(arrival.Name + " arrived!");
			}
			// Closes the log group opened above, then raises the hour-end event and releases the
			// busy flag, in that order.
			SM.GameLog.EndEvent();
			LogicEvents.DoHourEnd(SM.Time);
			bSimulatingFree = true;
		}		
		/// <summary>
		/// Daily energy is the spire income plus every ritual's balance. The Call ritual's balance
		/// from NewGame is negative, so the upkeep is paid here. The Call energy is then moved into
		/// a deposit, and any amount above the cap flows back into the day's energy before the mage
		/// is credited.
		/// </summary>
		private static void NewDay(int daytime)
		{
			int dayEnergy;
			int callOverSize;
			// начисляем маг. энергию
			dayEnergy = SM.Game.Spire.GetEnergyIncome();
			foreach (clRitual item in SM.Rituals) dayEnergy += item.EnergyBalance;
			// callBalance is the negated energy that RitualLogic reports for Call. The whole
			// amount first joins the deposit, and then the overflow is taken back out.
			int callBalance = -RitualLogic.GetRitualEnergy(Spells_Obj.Call);
			SM.CallDeposit += callBalance;
			callOverSize = 0;
			// The deposit cap grows with each accepted call: CALL_MIN_ENERGY + CallsAccepted *
			// CALL_PER_APPRENTICE. For example, with a cap of 100 and a deposit of 130,
			// callOverSize is 30, CallToday = callBalance - 30, and 30 leaves the deposit for dayEnergy.
			if (SM.CallDeposit > CONST.CALL_MIN_ENERGY + SM.CallsAccepted * CONST.CALL_PER_APPRENTICE)
			{
				callOverSize = SM.CallDeposit - CONST.CALL_MIN_ENERGY - SM.CallsAccepted * CONST.CALL_PER_APPRENTICE;
			}
			SM.CallToday = callBalance - callOverSize;
			SM.CallDeposit -= callOverSize;
			dayEnergy += callOverSize;
			SM.Mage.ChangeEnergy(dayEnergy, false, Rooms_Obj.MagicEnergyStorage);
			// Start-of-day resets: every quest's mage-hour counter, a new status log entry for
			// each character, then pruning of old logs.
			foreach (clQuest item in SM.Quests) item.MageTimeUsed = 0;
			foreach (clCharacter item in SM.Characters) item.StatusLog.CreateNewEntry();
			CleanLog();
		}
		/// <summary>
		/// Keeps at most MAX_LOG_ENTRIES days of game log, removing the oldest entries from the
		/// front. Example: with a cap of 240 and 250 entries, the first 10 go. Old quests that
		/// ended at least that many hours ago are dropped, and each status log is limited to
		/// MAX_LOG_ENTRIES.
		/// </summary>
		private static void CleanLog()
		{
			if (SM.GameLog.List.Count >= CONST.MAX_LOG_ENTRIES * CONST.HOURS_IN_DAY)
			{
				SM.GameLog.List.RemoveRange(0, SM.GameLog.List.Count - CONST.MAX_LOG_ENTRIES * CONST.HOURS_IN_DAY);
			}
			for (int i = SM.OldQuests.Count - 1; i >= 0; i--)
			{
				if (SM.OldQuests[i].EndTime <= SM.Time - CONST.MAX_LOG_ENTRIES * CONST.HOURS_IN_DAY)
				{
					SM.OldQuests.RemoveAt(i);
				}
			}
			foreach (clCharacter item in SM.Characters)
			{
				item.StatusLog.Limit(CONST.MAX_LOG_ENTRIES);
			}
		}
		/// <summary>
		/// Assigns the hour's activity to the given tower residents. In non-work hours, everyone
		/// leaves their quest and manages free time. In work hours there are up to three rounds of
		/// quest choice: an open round, a round that settles Heal and Teach pairs, and a final
		/// retry. Anyone still without a quest becomes an idler.
		/// </summary>
		private static void FindWork(List<clCharacter> characters, int currentTime)
		{
			// Idlers are rebuilt from scratch on every call.
			SM.Idlers.Clear();
			// Copy, so the reordering below does not change the caller's list.
			List<clCharacter> residents = new List<clCharacter>(characters);
			if (SM.StudentSchedule[currentTime] != Tasks_Obj.Work)
			{
				foreach (clCharacter character in residents)
				{
					character.Quest = null;
					character.ManageFreeTime();
					// Self-treatment happens only for characters who chose Rest.
					if (character.Activity == Tasks_Obj.Rest) character.ConditionSystem.SelfTreatment();
				}
			}
			else
			{
				//Ищем квесты для учеников/членов гильдии				
				DM.ShuffleWithLeader(residents);
				// First round. The order produced by DM.ShuffleWithLeader decides who picks first.
				// The Heal check below also compares positions in this order.
				foreach (clCharacter character in residents)
				{
					character.Quest = null;
					character.ConditionSystem.SelfTreatment();
					character.FindWork(SM.Quests);
				}				
				List<clCharacter> teachers;
				List<clCharacter> seekers = new List<clCharacter>();
				teachers = new List<clCharacter>();
				// Working copy of the quest list. Later steps remove quests that must not be
				// offered in the retry rounds.
				clList<clQuest> questsUpdate = new clList<clQuest>(SM.Quests);
				// seekers collects everyone who must look for work again. Healers leading a Heal
				// quest keep their patient, and Teach leaders wait in teachers. Teach members who
				// are not leaders are released.
				foreach (var c in residents)
				{
					if (c.Quest != null)
					{
						if (c.Quest.QuestType == QuestTypes_Obj.Heal)
						{
							// Излечение
							if (c.Quest.Group1[0] == c)
							{
								clCharacter patient = c.Quest.Group2[0];
								c.Quest.Assign(patient);
								if (seekers.Contains(patient)) seekers.Remove(patient);
								continue;
							}
							else if (c.Quest.Group2[0] == c && c.Quest.Group1[0].Quest == c.Quest
								&& residents.IndexOf(c.Quest.Group1[0]) >= 0
								&& residents.IndexOf(c.Quest.Group1[0]) < residents.IndexOf(c)) continue;
						}
						// The Teach leader waits in teachers. Any other member is released from
						// the quest and must search again.
						if (c.Quest.QuestType == QuestTypes_Obj.Teach)
						{
							// Обучение
							if (c.Quest.Group1[0] == c) teachers.Add(c);
							else
							{
								c.Quest.Reassign(c, null);
								seekers.Add(c);
							}
							continue;
						}
					}
					// Characters with no quest, or with a quest of another type, become seekers.
					// They keep their current quest unless the teacher round below clears it.
					seekers.Add(c);
				}								
				// A Teach quest whose leader is not on it is withdrawn, so nobody joins a lesson
				// without a teacher.
				foreach (var q in SM.Quests)
				{
					if (q.QuestType == QuestTypes_Obj.Teach && q.Group1[0].Quest != q) questsUpdate.Remove(q);
				}				
				// When there are teachers, every seeker drops their quest and searches the
				// narrowed list. Each teacher's own quest is then withdrawn. A teacher left with
				// no student on that quest leaves it.
				if (teachers.Count > 0)
				{
					foreach (var c in seekers)
					{
						if (c.Quest != null) c.Quest.Reassign(c, null);
						c.FindWork(questsUpdate);
					}					
					foreach (var t in teachers)
					{
						questsUpdate.Remove(t.Quest);
						bool find = false;
						foreach (var s in t.Quest.Group2)
						{
							if (s.Quest == t.Quest)
							{
								find = true;
								break;
							}
						}
						if (!find)
						{
							if (t.Quest != null) t.Quest.Reassign(t, null);
						}
					}
				}
				// Teachers who lost their students join the final retry. Characters who still hold
				// a quest are passed over.
				seekers.AddRange(teachers);
				foreach (var c in seekers)
				{
					// A character who finds no quest is added to the idlers, logged with the idle
					// icon, and left to free time.
					if (c.Quest == null) if (!c.FindWork(questsUpdate))
						{
							SM.Idlers.Add(c);
							c.AddLogBlock(LogIcons_Obj.Idle);
							c.ManageFreeTime();
						}
				}
			}			
		}
		/// <summary>
		/// Creates the timer and its handler only once, so repeated calls never add a second
		/// handler. The timer is always stopped first. It restarts with Tick milliseconds only when
		/// Tick is above 1. A Tick of 0 or 1 leaves it stopped with its previous interval.
		/// </summary>
		public static void SetTimer(int Tick)
		{
			if (GameTimer == null)
			{
				GameTimer = new Timer();
				// Any exception from SimulateWorld is caught inside this handler and reported
				// through Error.AddError.
				GameTimer.Elapsed += async delegate (object a, ElapsedEventArgs b)
				{
					// Exceptions from SimulateWorld are caught here and the busy flag is released,
					// so later ticks keep simulating.
					try
					{
						await SimulateWorld();
					}
					catch (Exception e)
					{
						bSimulatingFree = true;
						Error.AddError("SimulateWorld: " + e.Message, string.Empty);
					}
				};
			}
			GameTimer.Stop();
			if (Tick > 1)
			{
				GameTimer.Interval = Tick;
				GameTimer.Start();
			}             
		}
		/// <summary>
		/// Does nothing before SetTimer has created the timer. Resuming restarts the timer only
		/// when its interval is above 1.
		/// </summary>
		public static void SetPause(bool Pause)
		{
			if (GameTimer != null)
			{
				if (Pause) GameTimer.Stop();
				else
				{
					if (GameTimer.Interval > 1)
						GameTimer.Start();
				}
			}
		}
		/// <summary>
		/// A property is not allowed if it is already one of the item's stable properties or
		/// already rolled into its ingredient list. SM.Ingredients must already hold an entry for
		/// the item, which FillIngredients adds before it calls this method.
		/// </summary>
		static bool IsPropertyAllowed(clItemType item, long propID)
		{
			foreach (var p in item.StableIngredientProps) if (p.ID == propID) return false;
			foreach (var p in SM.Ingredients[item.ID].Ingredients) if (p.ID == propID) return false;
			return true;
		}
		/// <summary>
		/// Заполняет ресурсы предметов
		/// </summary>
		private static void FillIngredients()
		{
			// Rebuilds every item's ingredient list from scratch. For each rarity, each generated
			// property starts with a count equal to the total ResourceCount of the items that
			// carry it as a stable property. Each rolled slot then raises that count again.
			SM.Ingredients = new Dictionary<long, clIngredientList>();
			Dictionary<long, PropCount> rarities = new Dictionary<long, PropCount>();
			foreach (var r in Dictionary.Rarity)
			{
				PropCount prc = new PropCount();
				prc.propCounter = new Dictionary<long, int>();
				foreach (var c in GameData.IngredientProperty)
				{
					if (c.Generate && c.Rarity == r) prc.propCounter.Add(c.ID, 0);
				}				
				foreach (var it in GameData.Items)
				{
					foreach (var p in it.StableIngredientProps)
					{
						// Every Generate property of rarity r was added as a key just above, so
						// this indexer finds the entry.
						if (p.Generate && p.Rarity == r) prc.propCounter[p.ID] += it.Rarity.ResourceCount;
					}
				}
				rarities.Add(r.ID, prc);
			}
			foreach (var it in GameData.Items)
			{
				if (it.IngredientRarity.Count > 0)
				{
					clIngredientList l = new clIngredientList();
					SM.Ingredients.Add(it.ID, l);
					// Each rarity slot chooses among the allowed properties with the lowest count,
					// at equal weight. Example: counts A=0, B=3, C=0, with A already stable on the
					// item. B first sets the minimum to 3, then C lowers it to 0, so only C can be
					// chosen.
					foreach (clRarity rarity in it.IngredientRarity)
					{
						//ищем готовый список с минимальным значением
						int minP = -1; // максимум не задан
						foreach (var p in rarities[rarity.ID].propCounter)
							if ((minP < 0 || p.Value < minP) && IsPropertyAllowed(it, p.Key)) minP = p.Value;

						// создаем список с этим числом
						List<clRollObj> rl = new List<clRollObj>();
						foreach (var p in rarities[rarity.ID].propCounter)
							if ((minP == p.Value) && IsPropertyAllowed(it, p.Key)) 
							    rl.Add(new clRollObj { Possibility = 10, Object = p.Key });
							
						// If no property is allowed, the slot is skipped and the item ends up with
						// fewer ingredients.
						if (rl.Count == 0) 
						    continue;

						// бросаем кость и увеличиваем значение в списке
						long prop_id = (long)(DM.Roll(rl));
						// The chosen property's count grows by the item's resource count, which
						// makes it less likely to be chosen for later items.
						rarities[rarity.ID].propCounter[prop_id] += it.Rarity.ResourceCount;

						// добавляем свойство в ингредиент
						foreach (var p in GameData.IngredientProperty) 
						    if (p.ID == prop_id)
						{
							l.Ingredients.Add(p);
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Counts how many books carry each knowledge. Researchable knowledge starts at 0, and
		/// knowledge listed by a book adds 1. Every book gets a BookKnowledge entry, but fiction
		/// books receive no knowledge. Other books first get their listed knowledge, then random
		/// knowledge up to MAX_BOOK_KNOWLEDGE, preferring the least used entries.
		/// </summary>
		private static void FillBooks()
		{
			//делаем список из знаний с уровнем 0
			Dictionary<clKnowledgeType, int> counters = new Dictionary<clKnowledgeType, int>();
			foreach (var c in GameData.Knowledge)
			{
				if (c.NotResearchable) continue;
				counters.Add(c, 0);
			}
			//дополняем списки из книжек
			foreach (var c in GameData.Books)
			{
				if (!SM.BookKnowledge.ContainsKey(c.ID)) SM.BookKnowledge.Add(c.ID, new clKnowledgeList());
				foreach (var c1 in c.KnowledgeList)
				{
					if (counters.ContainsKey(c1)) counters[c1]++;
					else counters.Add(c1, 1);
				}
			}
			//заполняем книжки
			foreach (var c in GameData.Books)
			{
				if (c.IsFiction) continue;
				foreach (var c1 in c.KnowledgeList) SM.BookKnowledge[c.ID].Knowledge.Add(c1);
				// добавляем случайные знания
				bool loop = true;
				// loop stays true only while at least one candidate exists. Without a candidate,
				// the book stops below the maximum instead of looping without end.
				while (SM.BookKnowledge[c.ID].Knowledge.Count < CONST.MAX_BOOK_KNOWLEDGE && loop)
				{
					//ищем список с минимальным непустым значением для выбранного предмета и уровня
					int minP = -1; // максимум не задан
					loop = false;
					List<clRollObj> rl = new List<clRollObj>();
					foreach (var p in counters)
					{
						// A candidate shares the book's skill, has SkillValue from 1 to the book's
						// skill plus 3, and is not yet in the book.
						if (p.Key.SkillType == c.Skill
							&& p.Key.SkillValue > 0
							&& p.Key.SkillValue <= c.GetSkill() + 3
							&& !SM.BookKnowledge[c.ID].Knowledge.Contains(p.Key))
						{
							loop = true;
							// Keeps only the candidates with the lowest count, weighted by
							// SkillValue. Example: counts 2, 1, 1 give [a], then a cleared list
							// with [b], then [b, c]. A higher count is ignored.
							if (minP < 0 || p.Value == minP)
							{
								minP = p.Value;
								rl.Add(new clRollObj { Object = p.Key, Possibility = p.Key.SkillValue });
							}
							else if (p.Value < minP)
							{
								minP = p.Value;
								rl.Clear();
								rl.Add(new clRollObj { Object = p.Key, Possibility = p.Key.SkillValue });
							}
						}
					}
					// Rolls up to MAX_BOOK_KNOWLEDGE times from this candidate list. Each pick is
					// added to the book and its count raised. A null roll is skipped.
					for (int i = 0; i < CONST.MAX_BOOK_KNOWLEDGE; i++)
					{
						if (rl.Count == 0) break;
						clKnowledgeType Knowledge = DM.Roll(rl, true) as clKnowledgeType;
						if (Knowledge == null) continue;
						SM.BookKnowledge[c.ID].Knowledge.Add(Knowledge);
						counters[Knowledge]++;
						Log.AddLog("Book " + c.Name + " gets knowledge " + Knowledge.Name);
					}
				}
			}
		}
		/// <summary>
		/// Resets the game state and builds a new world. The map is generated first, then the
		/// schedules, the mage and the starting knowledge, the apprentices and party, the starting
		/// items, and finally the ingredients and books. bActive is set only after all of these.
		/// </summary>
		public static void NewGame(clMapSettings MapSettings, clGameSettings GameSettings)
		{
			SM.Game = new Game();
			SM.Settings = GameSettings;
			SM.Map = new clMap();
			SM.Characters = new clList<clCharacter>();
			SM.Quests = new clList<clQuest>();
			SM.Items = new clList<clItem>();
			SM.Rituals = new clList<clRitual>();
			SM.Time = CONST.START_HOUR;
			MapLogic.MapGenerate(MapSettings);
			SM.MageSchedule = new clTask[CONST.HOURS_IN_DAY];
			SM.StudentSchedule = new clTaskType[CONST.HOURS_IN_DAY];
			SM.QuestSchedule = new clTaskType[CONST.HOURS_IN_DAY];
			SM.DefaultSchedule = new clTaskType[CONST.HOURS_IN_DAY];
			clScheduleSettings ScheduleSettings = new clScheduleSettings();
			for (int i = 0; i < CONST.HOURS_IN_DAY; i++)
			{
				clTaskType Type = GameData.Tasks_Obj.FreeTime;
				if ((i == ScheduleSettings.BreakfastTime) || (i == ScheduleSettings.DinnerTime) || (i == ScheduleSettings.LunchTime))
					Type = GameData.Tasks_Obj.Eat;
				// Sleep hours include WakeTime and SleepTime and may wrap past midnight. Example
				// with wake 7 and sleep 22: hours 0 to 7 and 22 to 23. With sleep 1 and wake 6,
				// the range is hours 1 to 6. Sleep overrides a meal set for the same hour.
				if (ScheduleSettings.SleepTime > ScheduleSettings.WakeTime)
				{
					if ((i <= ScheduleSettings.WakeTime) || (i >= ScheduleSettings.SleepTime))
						Type = GameData.Tasks_Obj.Sleep;
				}
				else
				{
					if ((i <= ScheduleSettings.WakeTime) && (i >= ScheduleSettings.SleepTime))
						Type = GameData.Tasks_Obj.Sleep;
				}
				SM.QuestSchedule[i] = Type;
				SM.MageSchedule[i] = new clTask { Type = Type };

				//не спящие ученики назначаются с задачей сделай сам
				if (Type == GameData.Tasks_Obj.FreeTime) Type = GameData.Tasks_Obj.Work;
				else Type = GameData.Tasks_Obj.FreeTime;
				SM.StudentSchedule[i] = Type;
				SM.DefaultSchedule[i] = Type;
			}
			// An existing SM.Mage is kept. The mage is added again because Characters was replaced
			// with a new list above.
			if (SM.Mage == null) SM.Mage = ClientEvents.GenerateMage(Dictionary.Gender_Obj.Any, "");
			SM.Characters.Add(SM.Mage);
			// Starting energy is 40 percent of the maximum plus DM.RandomOut(20) more percent.
			// Multiplying before dividing keeps precision. Example: a maximum of 200 and a roll of
			// 10 give 200*50/100 = 100.
			SM.Mage.Energy = SM.Mage.GetMaxEnergy() * (40 + DM.RandomOut(20)) / 100;

			if (SM.Settings.CurseTime > 0) SM.Mage.AddCondition(GameData.Conditions_Obj.SpireCurse);

			//складываем вещи мага в штаб
			for (int I = SM.Mage.Items.Count - 1; I >= 0; I--)
			{
				clItem item = SM.Mage.Items[I];
				if (item.InUse == null) ItemLogic.MoveItem(item, SM.Mage.Items, SM.Items);
			}
			// The Call ritual's negative balance is the upkeep that NewDay and
			// GetSpireEnergyIncome subtract.
			SM.Rituals.Add(new clRitual { Spell = Spells_Obj.Call, EnergyBalance = -Spells_Obj.Call.Upkeep });
			SM.Knowledge = new Dictionary<long, clKnowledge>();
			foreach (clKnowledgeType k in GameData.Knowledge)
			{
				if (k.NotResearchable) continue;
				// если знание простое или уже известно, либо есть подходящий навык
				if ((k.SkillValue == 0 || k.Known) || (k.SkillType != null
					&& SM.Mage.GetSkill(k.SkillType).Theory >= k.SkillValue
					&& k.NeedKnowledge.Count == 0
					&& DM.RandomOut(10) > 3 + k.SkillValue * 2))
				{
					// изучаем знания для данного класса персонажа, либо уже известные
					if ((k.SkillValue == 0 || k.Known || DM.RandomOut(10) > 3 + k.SkillValue) || (!k.SkillType.BlindResearch)) AddKnowledge(k, 1);
					else AddKnowledge(k, 0);
				}
			}
			SM.Game.Map.RevealAreaBiomes(SM.Game.Spire.Coord.q, SM.Game.Spire.Coord.r, true);
			SM.Mage.UpdateKnowledge();
			//Добавим учеников
			for (int I = 0; I < CONST.STARTING_APPRENTICES; I++)
			{
				clCharacter discipleMat = ClientEvents.GenerateCharacter(Dictionary.Gender_Obj.Any, eVisibility.Visible, eOriginGroup.StartingDisciple);
				AddNewDisciple(discipleMat);
				Character character = GenerateCharacter();
				character.Dress = discipleMat.Dress;
				character.Face = discipleMat.Face;
				character.Gender = discipleMat.Gender;
				character.HomeLocation = discipleMat.HomeLocation;
				character.Origin = discipleMat.Origin;
				foreach (clSkillType item in GameData.Skills)
					character.GetSkill(item).Level = discipleMat.GetSkill(item).Practice;

				SM.Game.Characters.Add(character);
			}
			Party party = new Party();
			party.CurrentCoordinate = SM.Game.Spire.Coord;
			foreach (Character character in SM.Game.Characters)
				party.AddMember(character);
			SM.Game.Map.PlayerParties.Add(party);
			foreach (var character in SM.Characters)
			{
				foreach (clStat stat in character.Stats) stat.Visibility = eVisibility.Visible;
				foreach (clSkill skill in character.Skills) skill.Visibility = eVisibility.Visible;
				foreach (clPerk perk in character.Perks) perk.Visibility = eVisibility.Visible;
			}
			//добавляем в штаб стартовое шмутье			
			foreach (var item in GameData.StartingEquipment)
			{
				if (item.StableDrop || (DM.RandomIn(100) < item.Possibility))
				{
					clItem loot_item = item.GetItem();
					if (loot_item.Quantity > 0)
					{
						Log.AddLog("Стартовый предмет: " + loot_item.ItemType.Knowledge.Name + ", " + loot_item.Quantity + "шт.");
						ItemLogic.AddItem(loot_item, SM.Items, null);
					}
				}
			}
			Log.AddLog("Filling ingredients...");
			FillIngredients();
			Log.AddLog("Filling books...");
			FillBooks();
			SM.bActive = true;
		}
		/// <summary>
		/// Creates a blank Character with the start stats and level 0 in every skill. NewGame then
		/// overwrites the levels.
		/// </summary>
		private static Character GenerateCharacter()
		{
			Character character = new Character();
			character.StatSystem = new StatSystem(GameData.StartStats);
			character.SkillSystem = new SkillSystem();
			foreach (clSkillType item in GameData.Skills)
				character.SkillSystem.Skills.Add(new Skill { Type = item, Level = 0 });
			return character;
		}
		/// <summary>
		/// Binds the disciple through RitualLogic, refreshes their knowledge, moves items not in
		/// use to shared storage, and makes stats and skills visible. Perks are not changed here.
		/// </summary>
		public static void AddNewDisciple(clCharacter disciple)
		{
			RitualLogic.Bound(disciple);
			disciple.UpdateKnowledge();
			//складываем вещи в штаб
			for (int I = disciple.Items.Count - 1; I >= 0; I--)
			{
				clItem item = disciple.Items[I];
				if (item.InUse == null) ItemLogic.MoveItem(item, disciple.Items, SM.Items);
			}
			foreach (var stat in disciple.Stats) stat.Visibility = eVisibility.Visible;
			foreach (var skill in disciple.Skills) skill.Visibility = eVisibility.Visible;			
		}		
		/// <summary>
		/// Chooses the non-mage character with the highest theory in the craft's skill. The first
		/// one seen is taken, and later characters replace it only with strictly higher theory.
		/// Experience is then added in steps of 100 until that character has the craft.
		/// </summary>
		private static void AddCraft(clCraftType craft)
		{
			clSkillType skill = craft.SkillType;
			int skillLevel = 0;
			clCharacter learner = null;
			foreach (var c in SM.Characters)
			{
				if (c == SM.Mage) continue;
				if (learner == null || c.GetSkill(skill).Theory > skillLevel)
				{
					learner = c;
					skillLevel = c.GetSkill(skill).Theory;
				}
			}
			if (learner != null)
			{
				while (!learner.HasCraft(craft))
					learner.AddExp(skill, craft, 100, 100);
				Log.AddLog(learner.Name + " now knows " + craft.Name);
			}
		}
		/// <summary>
		///Проверка, есть ли у мага указанное знание. 
		/// </summary>
		/// <param name="KnowType">Тип знания.</param>
		public static clKnowledge GetKnowledge(clKnowledgeType KnowType)
		{
			// Returns the entry even when it is at level 0. null means the knowledge has never
			// been added.
			if (SM.Knowledge.ContainsKey(KnowType.ID)) return SM.Knowledge[KnowType.ID];
			return null;
		}		
		/// <summary>
		/// Процедура, определяющая результаты разговора между двумя персонажами
		/// </summary>
		public static void Chat(clCharacter Speaker, clCharacter Listerner)
		{
			// relMul = (DM.RandomOut(85) + Point - 40) / 10, using integer division that truncates
			// toward zero. Example: Charisma 14 and intellects 12 vs 10 give Point = 8 - 2 = 6. A
			// roll of 50 gives 1, and a roll of 80 gives 4, which adds GoodTalk to both. Both
			// relations change by the same amount.
			int Point = 0;
			int ExistingRelation = (Speaker.GetRelations(Listerner) + Listerner.GetRelations(Speaker)) / 2;
			Point += (Speaker.GetStatValue(Stats_Obj.Charisma) - 10) * 2;
			Point -= System.Math.Abs(Speaker.GetStatValue(Stats_Obj.Intellect) - Listerner.GetStatValue(Stats_Obj.Intellect));
			int relMul = (DM.RandomOut(85) + Point - 40) / 10;
			if (relMul != 0)
			{
				Speaker.ChangeRelations(Listerner, relMul);
				Listerner.ChangeRelations(Speaker, relMul);
				if (relMul > 3)
				{
					Speaker.AddCondition(GameData.Conditions_Obj.GoodTalk);
					Listerner.AddCondition(GameData.Conditions_Obj.GoodTalk);
				}
				if (relMul < -3)
				{
					Speaker.AddCondition(GameData.Conditions_Obj.BadTalk);
					Listerner.AddCondition(GameData.Conditions_Obj.BadTalk);
				}
			}
			// Both chat intervals are reset even when relations did not change.
			Speaker.ChatInterval = 0;
			Listerner.ChatInterval = 0;
		}
		/// <summary>
		/// Процедура конца игры
		/// </summary>
		/// <param name="Finale">Тип концовки</param>
		public static void EndGame(clGameEnd Finale)
		{
			// Stops the timer before raising the finish event, so no further hours run during the
			// game-over handling.
			SetPause(true);
			LogicEvents.DoGameFinished(Finale);
		}
		/// <summary>
		/// Количество знаний, известных на данный момент, в % от общего количества
		/// </summary>
		/// <param name="Level">Уровень знаний</param>
		public static int GetKnowledgeScrutiny(clSkillType Skill, int Level)
		{
			// Returns the percentage of researchable knowledge of this skill, at exactly this
			// level, that is known above level 0. Integer division rounds down, so 2 of 3 gives
			// 66. With no knowledge at that level, the result is 100.
			int current = 0;
			int total = 0;
			foreach (var ktype in GameData.Knowledge)
			{
				if (ktype.NotResearchable) continue; // для имбы
				if (ktype.SkillType == Skill && ktype.SkillValue == Level)
				{
					total++;
					if (SM.Knowledge.ContainsKey(ktype.ID) && SM.Knowledge[ktype.ID].Level > 0)
					{
						current++;
					}
				}
			}
			if (total == 0) return 100;
			return current * 100 / total;
		}
		/// <summary>
		/// Income plus all positive and negative ritual balances. This is the same sum NewDay
		/// starts from, before the call deposit overflow is added.
		/// </summary>
		public static int GetSpireEnergyIncome()
		{
			int income = SM.Game.Spire.GetEnergyIncome();
			// для каждого заклинания ее прибавляем
			int sumCosts = 0;
			foreach (var ritual in SM.Rituals)
			{
				int bal = ritual.EnergyBalance;
				if (bal > 0) income += bal;
				if (bal < 0) sumCosts += bal;
			}
			return income + sumCosts;
		}
		/// <summary>
		/// Добавляет новое знание и, в случае Level = 1, подключает ему все нижестоящие знания
		/// </summary>
		/// <param name="Knowledge">Тип знания.</param>
		/// <param name="Level">Уровень знаний.</param>		
		public static clKnowledgeList AddKnowledge(clKnowledgeType Knowledge, int Level = 0)
		{
			//Добавляет новый уровень знания Knowledge - Level и
			//если задается полное знание, то добавляет все нижестоящие знания
			clKnowledgeList AddList = new clKnowledgeList();
			// Four cases. A new entry is created at Level. A lower entry is raised to Level. An
			// entry at level 0 that is not raised gets KNOWLEDGE_BONUS_PROGRESS percent of its
			// maximum progress and moves to level 1 once it is full. An entry already at level 1
			// or above returns an empty list, and that early return is what ends the recursion
			// below.
			clKnowledge Know = GetKnowledge(Knowledge);
			if (Know == null)
			{
				clKnowledge New = new clKnowledge();
				New.KnowledgeType = Knowledge;
				New.Level = Level;
				SM.Knowledge.Add(Knowledge.ID, New);
			}
			else
			{
				if (Know.Level < Level)
				{
					Know.Level = Level;
				}
				else
				{
					if (Know.Level == 0)
					{
						Know.Progress += Know.GetMaxProgress() * CONST.KNOWLEDGE_BONUS_PROGRESS / 100;
						if (Know.Progress >= Know.GetMaxProgress())
						{
							Know.Level = 1;							
						}
					}
					else return AddList;
				}
			}
			AddList.Knowledge.Add(Knowledge);
			// With Level above 0, every researchable knowledge that needs this one is added
			// recursively at the same Level, and the returned list collects all of them. Tower
			// characters are then refreshed.
			if (Level > 0)
			{
				foreach (var item in GameData.Knowledge)
				{
					if (item.NotResearchable) continue;
					if (item.NeedKnowledge.Contains(Knowledge))
					{
						AddList.Knowledge.AddRange(AddKnowledge(item, Level).Knowledge);
					}
				}
				// обновляем всех членов гильдии
				foreach (var character in SM.Characters)
				{
					if (character.IsInTower()) character.UpdateKnowledge();
				}
				// ищем, нужны ли нам примочки для лечения
				foreach(var cond in GameData.Conditions)
				{
					// For conditions tied to this knowledge, finds the item with the lowest
					// SkillValue that has any of the condition's heal abilities. If that
					// SkillValue is 5 or less and the item's knowledge is unknown, it is added at
					// level 0 only, so nothing cascades.
					if(cond.Knowledge == Knowledge)
					{
						clItemType cheapestCure = null;
						// ищем самый дешевый способ лечения
						foreach(var ability in cond.HealMethods)
						{
							foreach (var item in GameData.Items)
							{
								if (item.GetAbility(ability) != null)
								{
									if (cheapestCure == null || item.Knowledge.SkillValue < cheapestCure.Knowledge.SkillValue)
										cheapestCure = item;
								}
							}
						}
						// если дешевая, то изучаем, но только 0 уровень
						if (cheapestCure != null && cheapestCure.Knowledge.SkillValue <= 5 && GetKnowledge(cheapestCure.Knowledge) == null)
							AddKnowledge(cheapestCure.Knowledge, 0);
					}
				}
			}
			return AddList;
		}				
		/// <summary>
		/// With a quest, counts the quest's items and its Group1. Otherwise counts shared storage
		/// and all tower residents. Food is the sum of positive HungerChange power times quantity,
		/// and Cooked covers the CookedFood group only. With no diners, both results are 0.
		/// </summary>
		public static int GetFoodPredict(clQuest Quest, out int Cooked)
		{
			List<clItem> stock;
			List<clCharacter> diners;
			if (Quest != null)
			{
				stock = Quest.Items;
				diners = Quest.Group1;
			}				
			else
			{
				stock = SM.Items;
				diners = new List<clCharacter>();
				// генерим список жрущих
				foreach (var c in SM.Characters)
				{
					if (c.IsInTower()) diners.Add(c);
				}
			}											
			Cooked = 0; 
			if (diners.Count > 0)
			{
				int foodCount = 0;				
				int cookedCount = 0;				
				// считаем еду в запасе
				foreach (var item in stock)
				{
					if (item.ItemType == null) continue;
					clAbilityItem abil = item.ItemType.GetAbility(Abilities_Obj.HungerChange);
					if (abil != null && abil.Power > 0)
					{
						foodCount += abil.Power * item.Quantity;
						if( item.ItemType.Groups.Contains(ItemGroups_Obj.CookedFood) ) cookedCount += abil.Power * item.Quantity;
					}											
				}								
				// считаем еду на прокорм
				int spent = 0;
				foreach (var diner in diners)
				{
					spent += CONST.HUNGER_FOR_HOUR + CONST.HUNGER_FOR_WORK / 2; // каждый будет работать половину дня
					// Food a diner already has above WILL_EAT counts as stock. spent is the diners'
					// hunger for one hour, so both results are in whole hours of food, using integer
					// division.
					foodCount += diner.Hunger - CONST.WILL_EAT;
				}
				// Example: two diners whose hourly hunger totals 6, with stock 50 and surplus 4,
				// give 54 / 6 = 9 hours.
				Cooked = cookedCount / spent;
				return foodCount / spent;
			}
			return 0;
		}
		#region serialization
		/// <summary>
		/// Directory of the running process's main module, with a trailing backslash. If the text
		/// contains file:\, the first six characters are dropped.
		/// </summary>
		public static string SourcePath
		{
			get
			{
				string p = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + @"\";
				if (p.IndexOf(@"file:\") > -1) p = p.Substring(6);
				return p;
			}
		}
		/// <summary>
		/// Инициализация значений по дефолту
		/// </summary>
		public static void InitValues()
		{

		}
		#region Binary
		public static void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public static byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}		
		/// <summary>
		/// Raises only the hooks. No data is written to the buffer.
		/// </summary>
		public static void SerializeBin(GBufferWriter bw)
		{
			OnBeforeSerialize?.Invoke();			
			OnAfterSerialize?.Invoke();
		}
		/// <summary>
		/// Сериализует все поля, унаследованные и собственные
		/// </summary>
		public static void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		/// <summary>
		/// Сериализует все поля, унаследованные и собственные
		/// </summary>
		public static byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Writes a field count of 0 between the hooks, which DeserializeBinVersionSafe reads back
		/// as its loop bound.
		/// </summary>
		public static void SerializeBinVersionSafe(GBufferWriter bw)
		{
			OnBeforeSerialize?.Invoke();
			// кол-во последующих полей
			bw.Write(0);
			OnAfterSerialize?.Invoke();
		}
		/// <summary>
		/// A missing file leaves the state unchanged without any error.
		/// </summary>
		public static void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public static void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Raises only the hooks. Nothing is read from the buffer.
		/// </summary>
		public static void DeserializeBin(GBufferReader br)
		{
			OnBeforeDeserialize?.Invoke();
			OnAfterDeserialize?.Invoke();
		}
		/// <summary>Архитектура сериализации +/- неограниченного кол-ва полей
		/// При таком подходе не только кол-во полей в родительском классе и самом классе, но вообще их порядок 
		/// может меняться, при этом сериализация не перестанет работать. Также должны нормально проходить сериализация и десериализация
		/// при отсутствии или наличии каких-то полей в данных и/или коде</summary>
		public static void DeserializeBinVersionSafe(GBufferReader br)
		{
			// Reads the field count, then one field record per count. Each record raises both
			// deserialize hooks separately.
			int iCountLoadedFields = br.ReadInt32();
			for (int iIndex = 0; iIndex < iCountLoadedFields; iIndex++)
			{
				DeserializeFieldVersionSafe(br);
			}
		}
		/// <summary>
		/// A record holds a hash name, a plain name, and an int size. An unknown field is reported,
		/// then tried by plain name. If that also fails, the reader's Position is set to the value
		/// read as the size.
		/// </summary>
		private static void DeserializeFieldVersionSafe(GBufferReader br)
		{
			OnBeforeDeserialize?.Invoke();
			string sHashName = br.ReadString();
			string sName = br.ReadString();
			int iLoadedSize = br.ReadInt32();
			if (ReadField.ContainsKey(sHashName)) ReadField[sHashName](br);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID MainLogic." + sName + " not found. Try load by hashName...", string.Empty);
				if (ReadField.ContainsKey(sName)) ReadField[sName](br);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName MainLogic." + sName + " not found. Goto next field.", string.Empty);
					br.Position = iLoadedSize;
				}
			}
			OnAfterDeserialize?.Invoke();
		}
		public static void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Десериализует все поля, унаследованные и собственные
		/// </summary>
		public static void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}			
		#endregion Binary
		#region FileString
		/// <summary>
		/// Raises the progress maximum by two. Save(FileStringSaver, ...) writes two records.
		/// </summary>
		private static void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			pc.MaxValue++;
		}
		
		/// <summary>
		/// Builds all records in memory first and writes the file in a single call at the end.
		/// </summary>
		public static void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] b = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "MainLogic", "4C82E478069D597A");
				b = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, b);
		}
		/// <summary>
		/// Same records as Save, but passes the file name to the FileStringSaver constructor.
		/// </summary>
		public static void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "MainLogic", "4C82E478069D597A");
			}
		}
		/// <summary>
		/// Writes an 'O' header record (name, ID, static type, class ID, key) directly followed by
		/// the matching 'E' end record, with no field records between them.
		/// </summary>
		public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
		{
			fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "4C82E478069D597A", KeyValue = key });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}		
		public static void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] b = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(b, prg))
				{
					Load(fs);
				}
			}
		}
		public static void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads records until the first 'E' record or the end of the file. All other records are
		/// skipped.
		/// </summary>
		public static void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
			}
		}
		#endregion FileString
		#region GTagV
		/// <summary>
		/// Сериализует объект MainLogic.
		/// </summary>
		public static string Serialize()
		{
			// OnBeforeSerialize is raised only here. Serialize(GStringWriter, string) raises only
			// OnAfterSerialize, so calling it alone fires just the after hook.
			OnBeforeSerialize?.Invoke();            
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, "MainLogic");
				return sw.ToString();
			}
		}
		/// <summary>
		/// An empty tag name falls back to "MainLogic". A null writer is replaced with a new one.
		/// </summary>
		public static void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "MainLogic";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteEndObject(tag_name);
			OnAfterSerialize?.Invoke();			
		}
		/// <summary>
		/// Десериализует объект MainLogic.
		/// </summary>
		public static void Deserialize(string data)
		{
			// Deserialize(ReadItem) is called only when a "MainLogic" object with at least one
			// field exists. Exceptions are rethrown, and the root object is freed in every case.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("MainLogic");					
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{							
							Deserialize(ri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Десериализует поля объекта MainLogic.
		/// </summary>		
		public static void Deserialize(ReadItem sr, bool isStatic = true)
		{
			// A null item returns after the before hook without raising the after hook.
			OnBeforeDeserialize?.Invoke();
			if (sr == null)
				return;			
			OnAfterDeserialize?.Invoke();
		}
		/// <summary>
		/// Загружает и инициализирует мод.
		/// </summary>
		public static void LoadMod(string fileName) //since 0.08
		{
			// Returns if the file is missing. Otherwise it parses the "MainLogic" object, then
			// TagValues.LoadMod, then InitMod, which reads the same file again.
			if (!System.IO.File.Exists(fileName)) return;
			string data = System.IO.File.ReadAllText(fileName);
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("MainLogic");					
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{							
							LoadMod(ri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			//загрузить свои справочники значений
			TagValues.LoadMod(fileName);
			InitMod(fileName);
		}
		/// <summary>
		/// Загружает мод по тем же правилам, по которым загружаются ресурсы.
		/// </summary>
		public static void LoadMod(ReadItem sr) //since 0.08
		{
			if (sr != null)
			{			
			}
		}
		/// <summary>
		/// Инициализирует мод.
		/// </summary>
		public static void InitMod(string fileName) // since 0.08
		{
			// Same pattern as LoadMod: a missing file returns at once, and InitMod(ReadItem) runs
			// only for a "MainLogic" object that has fields.
			if (!System.IO.File.Exists(fileName)) return;
			string data = System.IO.File.ReadAllText(fileName);
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("MainLogic");					
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{							
							InitMod(ri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			} 
		}
		/// <summary>
		/// Инициализирует мод по тем же правилам, по которым загружаются ресурсы.
		/// </summary>
		public static void InitMod(ReadItem sr) //since 0.08
		{
			if (sr != null)
			{				
			}
		}		
		#endregion GTagV
		#endregion serialization
	}
}
