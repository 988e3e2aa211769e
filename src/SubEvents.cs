using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Dynamic;

namespace LogicEngine
{
	/// <summary>
	/// Дополнительная логика квестов 
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = false)]
	public static class SubEvents
	{
		private delegate void DReadSubEventsField(GBufferReader br);
		static Dictionary<string, DReadSubEventsField> ReadField = new Dictionary<string, DReadSubEventsField>();

		public static Action OnBeforeSerialize;
		public static Action OnAfterSerialize;
		public static Action OnBeforeDeserialize;
		public static Action OnAfterDeserialize;

		/// <summary>
		/// Проверка группы персонажей
		/// </summary>
		/// <param name="People">Персонажи</param>
		/// <param name="SkillType">Скилл</param>
		/// <param name="Value">Сложность</param>
		/// <param name="bWriteLog">Записывать ли в лог, по умолчанию true</param>
		public static List<clCharacter> GroupSkillCheck(List<clCharacter> People, clSkillType SkillType, int Value, bool bGetFails, bool bWriteLog = true, params IAbility[] Abilities)
		{
			// With bGetFails the result holds those who failed; otherwise it holds those who
			// passed. A null group gives null, not an empty list.
			if (People == null) return null;
			List<clCharacter> list_OK = new List<clCharacter>();
			foreach (clCharacter Character in People)
				if ( !list_OK.Contains(Character) && Character.CheckSkill(SkillType, null, Value, bWriteLog, Abilities) != bGetFails)
					list_OK.Add(Character);
			if (list_OK.Count == 0)
				Log.AddLog(bGetFails ? "Все прошли проверку по скиллу: " : "Все не прошли проверку по скиллу: " + SkillType.Name);
			else
				Log.AddLog(bGetFails ? list_OK.Count + " ученика провалили проверку по скиллу: " : (list_OK.Count + " ученика не провалили проверку по скиллу: ") + SkillType.Name);
			return list_OK;
		}

		/// <summary>
		/// Проверка группы персонажей
		/// </summary>
		/// <param name="People">Персонажи</param>
		/// <param name="SkillCheck">Проверка скилла</param>
		/// <param name="Value">Сложность</param>
		public static List<clCharacter> GroupSkillCheck(List<clCharacter> People, clSkillCheckType SkillCheck, int Value, bool bGetFails)
		{
			if (People == null) return null;
			List<clCharacter> list_OK = new List<clCharacter>();
			foreach (clCharacter Character in People)
				if (Character.CheckSkill(SkillCheck, Value) != bGetFails)
					list_OK.Add(Character);
			if (list_OK.Count == 0) 
				Log.AddLog(bGetFails ? "Все прошли проверку по скиллу: " : "Все не прошли проверку по скиллу: " +SkillCheck.SkillType);
			else
				Log.AddLog(bGetFails ? list_OK.Count + " ученика провалили проверку по скиллу: " : (list_OK.Count + " ученика не провалили проверку по скиллу: ") + SkillCheck.SkillType);
			return list_OK;
		}

		/// <summary>
		/// Пытается пройти проверку группой 
		/// </summary>
		public static clCharacter GroupTrySkill(List<clCharacter> People, clSkillType SkillType, int Value, bool bGetFails, bool bWriteLog = true, params IAbility[] Abilities)
		{
			if (People == null) return null;
			// Members are tried in list order and the first matching one is returned, so later
			// members are never checked.
			foreach (clCharacter Character in People)
				if (Character.CheckSkill(SkillType, null, Value, bWriteLog, Abilities) != bGetFails)
					return Character;
			return null;
		}

		/// <summary>
		/// Пытается пройти проверку группой 
		/// </summary>
		public static clCharacter GroupTrySkill(List<clCharacter> People, clSkillCheckType SkillCheck, int Value, bool bGetFails)
		{
			if (People == null) return null;
			foreach (clCharacter Character in People)
				if (Character.CheckSkill(SkillCheck, Value) != bGetFails)
					return Character;
			return null;
		}

		/// <summary>
		/// Случайный выборр ученика из группы, проверка, получаем ли мы ученика или нет
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="SkillType">Скилл проверки</param>
		/// <param name="Value">Сложность</param>
		/// <param name="Character">Выбранный ученик</param>
		/// <param name="bGetFails">Успех, если не выбран</param>
		/// <param name="bWriteLog">Записывать ли в лог?</param>
		/// <param name="Abilities">Доп.способности</param>
		/// <returns></returns>
		public static bool RandomSkillCheck(List<clCharacter> People, clSkillType SkillType, int Value, out clCharacter Character, bool bGetFails, bool bWriteLog, IAbility Abilities)
		{
			if (People == null || People.Count == 0) 
			{
				Character = null;
				return false;
			}
			// A null or empty group gives no character. The
			// result is true when the check outcome differs from bGetFails.
			int Count = DM.RandomOut(People.Count);
			Character = People[Count];
			return Character.CheckSkill(SkillType, null, Value, bWriteLog, Abilities) != bGetFails;
		}

		/// <summary>
		/// Случайный выборр ученика из группы, проверка, получаем ли мы ученика или нет
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="SkillCheck">Проверка скилла</param>
		/// <param name="Value">Сложность</param>
		/// <param name="Character">Выбранный ученик</param>
		/// <param name="bGetFails">Успех, если не выбран</param>
		/// <returns></returns>
		public static bool RandomSkillCheck(List<clCharacter> People, clSkillCheckType SkillCheck, int Value, out clCharacter Character, bool bGetFails)
		{
			if (People == null || People.Count == 0)
			{
				Character = null;
				return false;
			}
			int Count = DM.RandomOut(People.Count);
			Character = People[Count];
			return Character.CheckSkill(SkillCheck, Value) != bGetFails;
		}

		/// <summary>
		/// Проверка группыы по статам
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="StatType">Тип стата</param>
		/// <param name="Value">Множитель сложности проверки</param>
		/// <param name="bWriteLog">Записывать ли в лог?</param>
		/// <returns></returns>
		public static List<clCharacter> GroupStatCheck(List<clCharacter> People, clStatType StatType, int Value, bool bGetFails, bool bWriteLog = true, params IAbility[] Abilities)
		{
			if (People == null) return null;
			List<clCharacter> list_OK = new List<clCharacter>();
			foreach (clCharacter Character in People)
				if (!list_OK.Contains(Character) && Character.CheckStat(StatType, Value, bWriteLog, Abilities) != bGetFails)
					list_OK.Add(Character);
			if (list_OK.Count == 0)
				Log.AddLog(bGetFails ? "Все прошли проверку по стату: " : "Все не прошли проверку по стату: " + StatType.Name);
			else
				Log.AddLog(bGetFails ? list_OK.Count + " ученика провалили проверку по стату: " : (list_OK.Count + " ученика не провалили проверку по стату: ") + StatType.Name);
			return list_OK;
		}

		/// <summary>
		/// Проверка группыы по статам
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="StatCheck">Проверка Стата</param>
		/// <param name="Value">Множитель сложности проверки</param>
		/// <returns></returns>
		public static List<clCharacter> GroupStatCheck(List<clCharacter> People, clStatCheckType StatCheck, int Value, bool bGetFails)
		{
			if (People == null) return null;
			List<clCharacter> list_OK = new List<clCharacter>();
			foreach (clCharacter Character in People)
				if (!list_OK.Contains(Character) && Character.CheckStat(StatCheck, Value) != bGetFails)
					list_OK.Add(Character);
			if (list_OK.Count == 0) 
				Log.AddLog(bGetFails ? "Все прошли проверку по стату: " : "Все не прошли проверку по стату: " + StatCheck.StatType.Name);
			else
				Log.AddLog(bGetFails ? list_OK.Count + " ученика провалили проверку по стату: " : (list_OK.Count + " ученика не провалили проверку по стату: ") + StatCheck.StatType.Name);
			return list_OK;
		}

		/// <summary>
		/// Пытается пройти проверку группой 
		/// </summary>
		public static clCharacter GroupTryStat(List<clCharacter> People, clStatType StatType, int Value, bool bGetFails, bool bWriteLog = false, params IAbility[] Abilities)
		{
			if (People == null) return null;
			foreach (clCharacter Character in People)
				if (Character.CheckStat(StatType, Value, bWriteLog, Abilities) != bGetFails)
					return Character;
			return null;
		}

		/// <summary>
		/// Пытается пройти проверку группой 
		/// </summary>
		public static clCharacter GroupTryStat(List<clCharacter> People, clStatCheckType StatCheck, int Value, bool bGetFails)
		{
			if (People == null) return null;
			foreach (clCharacter Character in People)
				if (Character.CheckStat(StatCheck, Value) != bGetFails)
					return Character;
			return null;
		}

		/// <summary>
		/// Случайный выбор ученика из группы, можно ли с ним взаимодействовать или нет (HP > 0)
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="StatType">Проверочный стат</param>
		/// <param name="Value">Сложность проверки</param>
		/// <param name="Character">Выбранный персонаж</param>
		/// <param name="bGetFails">Бросок успешный, если персонаж не выбран</param>
		/// <param name="bWriteLog">Записывать проверку в лог?</param>
		/// <param name="Abilities">Доп. способности</param>
		/// <returns></returns>
		public static bool RandomStatCheck(List<clCharacter> People, clStatType StatType, int Value, out clCharacter Character, bool bGetFails, bool bWriteLog, IAbility Abilities)
		{
			if (People == null || People.Count == 0)
			{
				Character = null;
				return false;
			}
			int Count = DM.RandomOut(People.Count);
			Character = People[Count];
			return Character.CheckStat(StatType, Value, bWriteLog, Abilities) != bGetFails;
		}

		/// <summary>
		/// Случайный выбор ученика из группы, можно ли с ним взаимодействовать или нет (HP > 0)
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="StatCheck">Тип проверки Стата</param>
		/// <param name="Value">Сложность проверки</param>
		/// <param name="Character">Выбранный персонаж</param>
		/// <param name="bGetFails">Бросок успешный, если персонаж не выбран</param>
		/// <returns></returns>
		public static bool RandomStatCheck(List<clCharacter> People, clStatCheckType StatCheck, int Value, out clCharacter Character, bool bGetFails)
		{
			if (People == null || People.Count == 0)
			{
				Character = null;
				return false;
			}
			int Count = DM.RandomOut(People.Count);
			Character = People[Count];
			return Character.CheckStat(StatCheck, Value) != bGetFails;
		}

		/// <summary>
		/// Дать состояние группе
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="Condition">Состояние</param>
		public static void GroupAddCondition(List<clCharacter> People, clConditionType Condition)
		{
			if (People == null) return;

			// An empty group only writes a log line; a null group returns silently.
			if (People.Count > 0)
				foreach (clCharacter Character in People)
					Character.AddCondition(Condition, 0);//Multipower моли на чарах задается
			else
				Log.AddLog("Некому давать состояние!");
		}

		/// <summary>
		/// Получить помощника от группы по скиллу
		/// </summary>
		/// <param name="SkillCheck">Скилл</param>
		/// <param name="People">Группа</param>
		/// <param name="Difficulty">Сложность проверки</param>
		/// <returns></returns>
		public static clCharacter GetSpecialist(clSkillCheckType SkillCheck, List<clCharacter> People, int Difficulty = 0)
		{
			if (People == null) return null;
			clCharacter Character = null;
			int Chanse = 0;
			foreach (clCharacter disciple in People)
			{
				// Without an ability, the chance is taken at difficulty 0, so Difficulty is
				// ignored.
				int TempChance = SkillCheck.Ability != null ? disciple.GetSkillChance(SkillCheck.SkillType, Difficulty, null, SkillCheck.Ability) : disciple.GetSkillChance(SkillCheck.SkillType, 0);
				if (Character == null)
				{
					Character = disciple;
					Chanse = TempChance;
				}
				else
				{
					// Strict comparison: on equal chances the earlier member in the list stays
					// chosen.
					if (Chanse < TempChance)
					{
						Character = disciple;
						Chanse = TempChance;
					}
				}
			}
			// This is logged only for an empty group.
			if (Character == null) Log.AddLog("Специалист не найден");
			return Character;
		}

		/// <summary>
		/// Проверяет , есть ли иммунитет к событию
		/// </summary>
		/// <param name="Event">Событие</param>
		/// <param name="People">Группа</param>
		/// <param name="bGetFails"></param>
		/// <returns></returns>
		public static List<clCharacter> GroupCheckDefense(clEventType Event, List<clCharacter> People, bool bGetFails)
		{
			if (People == null) return null;
			List<clCharacter> list_defenced = new List<clCharacter>();
			foreach (clCharacter Character in People )
			  if ( Character.HasImmunity ( Event ) != bGetFails )
				list_defenced.Add(Character);
			if (list_defenced.Count == 0) 
				Log.AddLog(bGetFails ? "Все защищены от: " : "Все не защищены от: " + Event);
			else
				Log.AddLog(bGetFails ? list_defenced.Count + " ученика не защищены от: " : list_defenced.Count + " ученика не защищены от: " + Event);
			return list_defenced;
		}

		/// <summary>
		/// Проверяет, нет ли у ученика защиты от события, если нет - выдается предмет
		/// </summary>
		/// <param name="Event">Событие</param>
		/// <param name="People">Группа</param>
		/// <param name="bGetFails"></param>
		/// <returns></returns>
		public static List<clCharacter> GroupAddDefense(clEventType Event, List<clCharacter> People, bool bGetFails)
		{
			if (People == null) return null;
			List<clCharacter> list_defenced = new List<clCharacter>();
			foreach (clCharacter Character in People)
				if (Character.MakeDecision(Event, Character) != bGetFails)
					list_defenced.Add(Character);
			if (list_defenced.Count == 0) 
				Log.AddLog(bGetFails ? "Все нашли защиту от: " : "Все не нашли защиту от: " + Event.Text);
			else
				Log.AddLog(bGetFails ? list_defenced.Count + " ученика не нашли защиту от: " : list_defenced.Count + " ученика не нашли защиту от: " + Event.Text);
			return list_defenced;
		}

		/// <summary>
		/// Случайный выбор из группы, надо ли выбирать или нет
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="Count">Сколько учеников выбирать</param>
		/// <param name="bRemove">Получаем выбранных или нет?</param>
		/// <returns></returns>
		public static List<clCharacter> GroupRandomChoose(List<clCharacter> People, int Count, bool bRemove)
		{
			if (People == null) return null;
			List<clCharacter> list1 = new List<clCharacter>();
			// A copy is made so that People is never changed.
			list1.AddRange(People);
			// Count is capped at the group size. When bRemove is false it is turned into the
			// number to discard, so the kept list has Count members.
			Count = list1.Count < Count ? list1.Count : Count;
			if (!bRemove) Count = list1.Count - Count;
			for (int i = 0; i < Count; i++)
			{
				// The upper bound passed is Count - 1, so the random index must include the bound
				// to reach the last member.
				list1.RemoveAt(DM.Random(0, list1.Count - 1));
			}
			if (list1.Count == 0) Log.AddLog("Выбирать не из кого");
			return list1;
		}

		/// <summary>
		/// Получает группу персонажей персонажей из квеста
		/// </summary>
		/// <param name="Quest"></param>
		/// <returns></returns>
		public static List<clCharacter> GetPeopleFromQuest(clQuest Quest)
		{
			// The quest group is returned as is, not copied; callers that change it change the
			// quest's group.
			if (Quest != null && Quest.WholeGroup != null && Quest.WholeGroup.Count > 0)
				return Quest.WholeGroup;
			else
				Error.AddLog("No data in People or Quest!");
				// A missing or empty group gives a fresh empty list instead of null.
				return new List<clCharacter>();
		}

		/// <summary>
		/// Задалает групповой бой
		/// </summary>
		/// <param name="Quest">Квест</param>
		/// <param name="People">Герои</param>
		/// <param name="Enemies">Враги (можно подобрать случайные)</param>
		/// <param name="EnemyGroup">Шаблон врагов</param>
		/// <param name="DifficultyLevel">Сложность</param>
		/// <param name="IsAmbush">Засада</param>
		public static clBattle GroupBattle
		(
			clQuest Quest,
			List<clCharacter> People,
			List<CreatureType> Enemies,
			clEnemyGroup EnemyGroup = null,
			int DifficultyLevel = 0,
			bool IsAmbush = false
		)
		{
			if (People == null)
			{
				// Without an explicit group the quest group is used; Quest is also needed below
				// and must not be null.
				People = GetPeopleFromQuest(Quest);
			}
			if (Enemies == null)
			{
				// With neither enemies nor a template there is nothing to fight, and null is
				// returned before any gear change.
				if (EnemyGroup == null) return null;
				Enemies = EnemyGroup.GetEnemies();
			}

			// Protective gear is fitted before the battle object exists, so the battle starts with
			// it worn.
			GroupDangerEquip(People, GameData.Events_Obj.Defense, GameData.Events_Obj.Attack); //Наденем нахуй на людей все, что они нашли от опасностей
			
			clBattle BattleObject = new clBattle();
			Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Battle, BattleObject);
			// CurrentBattle is set only while StartBattle runs and is cleared right after.
			Quest.CurrentBattle = BattleObject;
			BattleObject.StartBattle(People, Enemies, DifficultyLevel, IsAmbush);
			Quest.CurrentBattle = null;

			// Consequence blocks are added to the quest log after the battle block, in battle
			// order.
			foreach (clLogBlock LogBlock in BattleObject.ConsequencesBlocks)
			{
				Quest.AddBlock(LogBlock);
			}

			return BattleObject;
		}

		/// <summary>
		/// Отбирает группу предметов случайным образом
		/// </summary>
		/// <param name="Inventory">Инвентарь</param>
		/// <param name="MinItems">Минимальное количество отбираемых групп предметов</param>
		/// <param name="MaxItems">Максимальное количество отбираемых групп предметов</param>
		/// <param name="MaxWeight">Максимальный вес отбираемых предметов</param>
		/// <param name="GameLog">Лог игры</param>
		/// <param name="ItemGroupFilter">Фильтр предметов</param>
		public static void RandomItemRemove(
				List<clItem> Inventory,
				int MinItems,
				int MaxItems,
				float MaxWeight = 0f,
				ILoggable GameLog = null,
				clItemFilter ItemGroupFilter = null
			)
		{
			List<clItem> Loot = null;

			if (ItemGroupFilter != null)
			{
				Loot = ItemGroupFilter.Filter(Inventory); //Если фильтр указан, фильтруем
			}
			else
			{
				// The unfiltered pool is a copy, so removing picks from it does not change the
				// inventory during the loop.
				Loot = new List<clItem>(Inventory);
			}

			// The number of groups to remove is rolled once, before the loop.
			int TotalItems = DM.Random(MinItems, MaxItems);
			float MinWeight = 0;

			for (int i = 0; i < TotalItems; i++)
			{
				// The pool is emptied item by item, so fewer groups than rolled are removed when
				// it runs out. A null result from the filter also ends the loop here.
				if (Loot == null || Loot.Count == 0) return;
				// The pool is shuffled before every pick, and the first entry is taken. The picked
				// item leaves the pool, so each item group is removed at most once.
				DM.Shuffle(Loot);
				clItem ItemToDiscard = Loot[0];
				Loot.Remove(ItemToDiscard);
				int Q = ItemToDiscard.Quantity;
				
				if (MaxWeight > 0f) //Если задан максимальный вес
				{
					if (ItemToDiscard.ItemType.Durability == 0)
					{
						// With a weight cap, stackable items (Durability 0) lose only as many
						// units as fit in the remaining weight. Example: cap 10, 4 already
						// removed, StorageSpace 2 gives MaxQ = floor(6 / 2) = 3, so at most 3
						// units of the stack go.
						int MaxQ = (int)System.Math.Floor((MaxWeight - MinWeight) / (ItemToDiscard.ItemType.StorageSpace));
						Q = MaxQ <= ItemToDiscard.Quantity ? MaxQ : ItemToDiscard.Quantity;
					}
					else
					{
						// Items with durability are removed one at a time under a weight cap,
						// whatever their quantity.
						Q = 1;
					}
				}
				ItemLogic.RemoveItem(ItemToDiscard, Q ,Inventory, GameLog);
				// The running removed weight counts the quantity actually taken, so the cap check
				// below sees the real total.
				MinWeight += ItemToDiscard.ItemType.StorageSpace * Q;
				// The loop ends once the removed weight passes the cap. The last removal may
				// overshoot it, because durable items always remove one unit.
				if (MaxWeight > 0f && MinWeight > MaxWeight) return;
			}
		}

		/// <summary>
		/// Помогает одеться группе. Принимает опасности, от которых надо обороняться. Бросает эти опасности в инвентарь квеста, и у всех надевает соответствующую защиту
		/// </summary>
		/// <param name="People">Группа</param>
		/// <param name="Dangers">Опасности</param>
		public static void GroupDangerEquip(List<clCharacter> People, params IAbility[] Dangers)
		{
			List<stEquipment> myDefs = new List<stEquipment>();
			#region Кидаем опасности в инвентарь квеста
			// Shared quest items are taken from the first member's quest. This block is skipped
			// for an empty group, but People must not be null.
			if (People.Count > 0 && People[0].Quest != null)
			{
				foreach (clItem Defense in People[0].Quest.Items)
				{
					for (int i = 0; i < Dangers.Length; i++)
					{
						IAbility Attack = Dangers[i];
						clAbilityItem Avoid = Defense.ItemType.GetAbility(Attack);
						if (Avoid != null && Defense.ItemType.Slot != null)
						{
							myDefs.Add(new stEquipment(Defense, Avoid));
							if (Defense.InUse != null) 
							{
								// A matching item is taken off its current wearer so it can be
								// handed out again in the priority pass.
								Defense.InUse.RemoveEquipment(Defense.ItemType.Slot);
							}
							// Each item is listed once, for the first danger it protects against.
							break;
						}
					}
				}
			}
			#endregion
			
			#region накидываем всем
			foreach (clCharacter Character in People)
			{
				// Each member's candidate list starts from the shared quest items plus their own
				// items. A quest item already given to an earlier member is skipped, because its
				// InUse is set.
				List<stEquipment> myDefs2 = new List<stEquipment>(myDefs);
				foreach (clItem Defense in Character.Items)
				{
					for (int i = 0; i < Dangers.Length; i++)
					{
						IAbility Attack = Dangers[i];
						clAbilityItem Avoid = Defense.ItemType.GetAbility(Attack);
						if (Avoid != null && Defense.ItemType.Slot != null)
						{
							myDefs2.Add(new stEquipment(Defense, Avoid));
							if (Defense.InUse != null)
							{
								Defense.InUse.RemoveEquipment(Defense.ItemType.Slot);
							}
							break;
						}
					}
				}
				myDefs2 = myDefs2.OrderByDescending(x => x.Ability.Priority).ToList(); //Сортировка, доспехи с большим приоритетом идут в начале
				foreach (stEquipment Equipment in myDefs2) //myDefs - это защиты. выбираем только лучшую с сортировкой по приоритету, те дальше пропускаем, плюс если уже экипировка в слот есть - пропускаем
				{
					// An item goes on only if it is free and the slot is empty. Because the list
					// is sorted, the highest-priority item wins each slot.
					if (Equipment.Item.InUse == null && !Character.Equipment.ContainsKey(Equipment.Item.ItemType.Slot.ID)) Character.AddEquipment(Equipment.Item);
				}
			}
			#endregion
		}

		public static void StashFound(clQuest Quest,
			int Level,
			int Min,
			int Max,
			List<clItemGroup> Groups)
		{
			Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.FoundCache);
			List<clItem> Loot =
				MapLogic.GenerateLoot(Level,
				Min,
				Max,
				Groups
				);
			if (Loot.Count == 0)
			{
				Quest.AddLogObjects(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.FoundNothing);
			}
			else
			{
				Quest.AddLogObjects(GameData.LogBlockTypes_Obj.ItemFound);
				ItemLogic.AddItems(Loot, Quest.Items, Quest.GameLog);
			}
		}

		#region Вспомогательные проверки при помощи группы

		/// <summary>
		/// Помогает одеться группе перед проверкой!
		/// Экипировка распределяется наилучшим способом.
		/// </summary>
		/// <param name="People"></param>
		/// <param name="SkillCheck"></param>
		/// <param name="Difficulty"></param>
		public static void GroupCheckEquip(List<clCharacter> People, clSkillCheckType SkillCheck, int Difficulty)
		{
			if (SkillCheck.Ability != null)
			{
				List<clCharacter> Sorted = People.OrderByDescending((clCharacter disciple) => 
				{
					int Shance;
					int Chance = disciple.GetSkillChanceWithoutFail(
									SkillCheck.SkillType, Difficulty, out Shance, SkillCheck.Ability);
					// Sort key: members who are further from a sure success come first, so they
					// get first choice of the shared quest gear.
					return DM.CeilToInt( ( 100f - Chance ) / ( CONST.SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL + CONST.SKILL_SUCCES_CHANCE_PER_THEORY_LVL ) );
				}
				).ToList();
				// The order matters, because GroupDangerEquip lets earlier members take shared
				// items first.
				GroupDangerEquip(Sorted, SkillCheck.Ability);
			}
		}

		/// <summary>
		/// Помогает в одеться группе перед проверкой! (и одевает, если никто сам не может)
		/// </summary>
		/// <param name="People"></param>
		/// <param name="SkillCheck"></param>
		/// <param name="Difficulty"></param>
		public static void GroupCheckPrepare(List<clCharacter> People, clSkillCheckType SkillCheck, int Difficulty)
		{
			if (SkillCheck.Ability != null)
			{
				// Equipment is fitted first, so the chances and mods read below already include
				// the new gear.
				GroupCheckEquip(People, SkillCheck, Difficulty);
				List<clAbilityMod> Mods = new List<clAbilityMod>();
				foreach (clCharacter disciple in People)
				{
					Mods.AddRange(disciple.GetAbilityList(SkillCheck.Ability, null));
				}
				// Only mods that act on the whole group are considered; an empty list ends
				// preparation with equipment fitted but no mod used.
				Mods.RemoveAll(x => !x.AbilityItem.GroupEffect);
				if (Mods.Count == 0) return;
				int MaxPower = Mods.Max(x => x.AbilityItem.Power);
				int MaxDropChance = 0;
				foreach (clCharacter disciple in People)
				{
					int Shance;
					int Chance = disciple.GetSkillChanceWithoutFail(
						SkillCheck.SkillType, Difficulty, out Shance, SkillCheck.Ability);
					// DropChance is the missing chance expressed in skill steps. Example: chance
					// 70 with a combined per-level gain of 10 gives ceil(30 / 10) = 3.
					int DropChance = DM.CeilToInt( ( 100f - Chance ) / ( CONST.SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL + CONST.SKILL_SUCCES_CHANCE_PER_THEORY_LVL ) );
					// Only members whose Shance the strongest group mod can cover add to
					// MaxDropChance.
					if (Shance <= MaxPower)
					{
						if (DropChance > MaxDropChance)
						{
							MaxDropChance = DropChance;
						}
					}
				}
				// A zero MaxDropChance means no member with Shance at or below MaxPower has
				// anything left to gain, so no group mod is rolled.
				if (MaxDropChance > 0)
				{
					List<clAbilityMod> Muddy = new List<clAbilityMod>();
					int MaxPowerMod = 0;
					Mods = Mods.OrderBy(x => x.AbilityItem.Power).ToList();
					foreach (clAbilityMod Mud in Mods)
					{
						//Из этого загаженного списка отбираем наборы с самой низкой силой модификатора, но такие, что
						// возвратят хоть какой-то рандомный шанс
						//Тупо указать список с самым большим модификатором может привести к ситуации, когда шанс рандомного результата (в случае невезения на кубике) будет меньше чем
						//шанс успешного результата (проверка без модификатора)
						if (Mud.AbilityItem.Power > MaxPowerMod && MaxPowerMod < MaxDropChance)
						{
							MaxPowerMod = Mud.AbilityItem.Power;
							Muddy.Clear();
						}
						if (Mud.AbilityItem.Power == MaxPowerMod)
						{
							Muddy.Add(Mud);
						}
					}
					clAbilityMod Shit = DM.RollAbility(Muddy);
					if (Shit != null)
						Shit.MakeAction();
				}
			}
		}

		/// <summary>
		/// Помогает в одеться группе перед проверкой!
		/// </summary>
		/// <param name="People"></param>
		/// <param name="StatCheck"></param>
		/// <param name="Difficulty"></param>
		public static void GroupCheckPrepare(List<clCharacter> People, clStatCheckType StatCheck, int Difficulty)
		{
		}

		#endregion

		#region Сохранение и загрузка

		public static string SourcePath
		{
			get
			{
				// The path always ends with a backslash, so file names can be appended directly.
				string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
				if (path.IndexOf("file:\\") > -1) path = path.Substring(6);
				return path;
			}
		}

		public static void InitValues()
		{
		}

		public static void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public static byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public static void SerializeBin(GBufferWriter bw)
		{
			if (OnBeforeSerialize != null) OnBeforeSerialize();
			if (OnAfterSerialize != null) OnAfterSerialize();
		}

		public static void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public static byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public static void SerializeBinVersionSafe(GBufferWriter bw)
		{
			if (OnBeforeSerialize != null) OnBeforeSerialize();
			// The field count written is zero, so a version-safe reader loads no fields.
			bw.Write(0);
			if (OnAfterSerialize != null) OnAfterSerialize();
		}

		public static void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public static void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBin(br);
			}
		}

		public static void DeserializeBin(GBufferReader br)
		{
			if (OnBeforeDeserialize != null) OnBeforeDeserialize();
			if (OnAfterDeserialize != null) OnAfterDeserialize();
		}

		public static void DeserializeBinVersionSafe(GBufferReader br)
		{
			// One block follows per field: id, name, position of the next field, then the data.
			int fieldCount = br.ReadInt32();
			for (int i = 0; i < fieldCount; i++)
			{
				DeserializeFieldVersionSafe(br);
			}
		}

		private static void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// These hooks fire once per field, not once per load.
			if (OnBeforeDeserialize != null) OnBeforeDeserialize();
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int nextPosition = br.ReadInt32();
			// The id is looked up first and the name second. If both are unknown, the reader jumps
			// to the stored next position, so one unknown field does not break the ones after it.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID SubEvents." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName SubEvents." + hashName + " not found. Goto next field.", "");
					br.Position = nextPosition;
				}
			}
			if (OnAfterDeserialize != null) OnAfterDeserialize();
		}

		public static void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public static void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		private static void CalcMaxSize(ProgressCalc pc)
		{
			// Two progress steps are counted, one for each record that Save writes.
			pc.MaxValue++;
			pc.MaxValue++;
		}

		public static void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "SubEvents", "4B773523B208503F", "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public static void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "SubEvents", "4B773523B208503F", "");
			}
		}

		public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
		{
			// The object is written as an opening record and a closing record with no fields
			// between them.
			fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "4B773523B208503F", KeyValue = key });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public static void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg))
				{
					Load(sr);
				}
			}
		}

		public static void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}

		public static void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				// Reading stops at the first end record, or at the end of the file.
				if (sr.Read().Mode == 'E') return;
			}
		}

		public static string Serialize()
		{
			if (OnBeforeSerialize != null) OnBeforeSerialize();
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, "SubEvents");
				return sw.ToString();
			}
		}

		public static void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "SubEvents";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteEndObject(tag_name);
			if (OnAfterSerialize != null) OnAfterSerialize();
		}

		public static void Deserialize(string data)
		{
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem item = reader.RootObject.ReadObject("SubEvents");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							// A root object with no fields skips Deserialize, so its hooks do not
							// fire then.
							Deserialize(item, true);
						}
					}
					finally
					{
						// The root object is freed even if deserialization throws.
						reader.RootObject.Free();
					}
				}
			}
		}

		public static void Deserialize(ReadItem sr, bool isStatic = true)
		{
			if (OnBeforeDeserialize != null) OnBeforeDeserialize();
			// The before-hook fires even for null input, but the after-hook does not.
			if (sr == null) return;
			if (OnAfterDeserialize != null) OnAfterDeserialize();
		}

		public static void LoadMod(string fileName)
		{
			if (!File.Exists(fileName)) return;
			string text = File.ReadAllText(fileName);
			using (GStringReader reader = new GStringReader(text))
			{
				if (reader.RootObject != null)
				{
					ReadItem item = reader.RootObject.ReadObject("SubEvents");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
						}
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
			// Tag values are loaded after this class's own mod data and before InitMod reads the
			// file again.
			TagValues.LoadMod(fileName);
			InitMod(fileName);
		}

		public static void LoadMod(ReadItem sr)
		{
		}

		public static void InitMod(string fileName)
		{
			if (!File.Exists(fileName)) return;
			string text = File.ReadAllText(fileName);
			using (GStringReader reader = new GStringReader(text))
			{
				if (reader.RootObject != null)
				{
					ReadItem item = reader.RootObject.ReadObject("SubEvents");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
						}
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}

		public static void InitMod(ReadItem sr)
		{
		}

		#endregion
	}
}
