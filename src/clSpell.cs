/*
 * Models a spell: its costs, cast time, knowledge, item, creature, ingredient and event
 * references, and the ability items it applies as effects when cast. Check decides whether a cast
 * may go ahead by looking at the spell effects on the main character and on the character's quest.
 * Action then calls CastSpell, turns each ability item into a new effect or merges it into an
 * existing one through StackEffects, and runs the item. The rest converts the spell to and from
 * five forms: a plain binary stream, a VersionSafe binary stream with per-field keys and end
 * positions, an FSItem text file, mod overlays, and a tagged Net-String. Every writer stores a
 * registered static object as its ID and writes any other object's body once per writer, with
 * later mentions written as a key that the matching reader maps back to the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
	///<summary>
	///[en]: Spell type.
	///		[ru]: Тип заклинания
	/// </summary>
	public class clSpell :BaseObject, ISerializeBin, IHasKnowledge
	{
		#region --------------------------------------------- ПОЛЯ КЛАССА ----------------------------------
		/// <summary>
		///	[en]: Knowledge 
		///	[ru]: Знания 
		/// </summary>
		public clKnowledgeType Knowledge = null;
		/// <summary>
		///	[en]: Energy Cost 
		///	[ru]: Энергия молниеносного каста 
		/// </summary>
		public int EnergyCost = 0;
		/// <summary>
		///	[en]: Upkeep 
		///	[ru]: Упкип 
		/// </summary>
		public int Upkeep = 0;
		/// <summary>
		///	[en]: Cast Time 
		///	[ru]: Проебываемое время 
		/// </summary>
		public int CastTime = 0;
		/// <summary>
		///	[en]: Ingredients 
		///	[ru]: Ингредиенты 
		/// </summary>
		public List<clIngredientPropertyType> Ingredients = new List<clIngredientPropertyType>();
		/// <summary>
		///	[en]: Item Type 
		///	[ru]: Тип предмета 
		/// </summary>
		public clItemType Item = null;
		/// <summary>
		///	[en]: CreatureType 
		///	[ru]: Монстр 
		/// </summary>
		public CreatureType Creature = null;
		/// <summary>
		///	[en]: Events 
		///	[ru]: События 
		/// </summary>
		public List<clEventType> Events = new List<clEventType>();
		/// <summary>
		///	[en]: Static object ID 
		///	[ru]: ID статического объекта 
		/// </summary>
		public long clSpell_ObjectID;
		#endregion --------------------------------------------- ПОЛЯ КЛАССА ----------------------------------

		#region --------------------------------------------- Logic ---------------------------------
		/// <summary>
		/// Returns the knowledge's own text when Knowledge is set, and a fixed marker string
		/// otherwise, so a spell without knowledge can still be printed.
		/// </summary>
		public override string ToString()
		{
			return Knowledge != null ? Knowledge.ToString() : "*Knowledge null*";
		}
		public void ReactionBattle(clScriptData clScriptData)
		{
		}
		/// <summary>
		/// Returns the Knowledge field itself, which may be null; the caller gets the same instance
		/// the spell holds.
		/// </summary>
		public clKnowledgeType GetKnowledge()
		{
			return Knowledge;
		}
		/// <summary>
		/// [en]: Cast the spell on the main character and apply its effects.
		/// [ru]: Применить заклинание к главному персонажу и наложить эффекты.
		/// </summary>
		public override bool Action(clScriptData Data)
		{
			// With no main character in the script data, nothing is cast and no effect is created;
			// the method returns false on every path.
			if (Data.CharacterMain != null)
			{
				int hpDelta = 0;
				// The HP difference is only measured when the caster is a battle unit; for any
				// other caster hpDelta stays 0 and the caster is not touched.
				clBattleUnit caster = Data.Caster as clBattleUnit;
				if (caster != null)
				{
					// The character's HP is sampled before CastSpell, so the difference taken
					// afterwards is exactly the change CastSpell caused.
					hpDelta = Data.CharacterMain.HP;
				}
				// CastSpell runs on the character before any of the spell's ability items are
				// turned into effects or executed.
				Data.CharacterMain.CastSpell(this);
				if (caster != null)
				{
					hpDelta = Data.CharacterMain.HP - hpDelta;
					// The HP change is divided by 100 with integer division, which truncates
					// toward zero. Example: HP 500 before and 250 after gives -250, so Health
					// drops by 2; a change of 99 or less in either direction adds nothing.
					caster.Health += hpDelta / 100;
				}
				// Each ability item in AbItems, a list held by the base type, is processed in list
				// order: first the effect step, then data collection, then the item's own Action.
				foreach (clAbilityItem abItem in AbItems)
				{
					// An item with a positive Duration or the Instant flag keeps its Duration, and
					// any other item gets 1. Example: Duration 0 and not instant gives 1; Duration
					// 0 and instant gives 0, which skips the effect step below.
					int duration = (abItem.Duration > 0 || abItem.Instant) ? abItem.Duration : 1;
					// Only a positive duration creates or merges an effect; data collection and
					// the item's Action below still run when it is zero or negative.
					if (duration > 0)
					{
						List<clEffect> effects;
						// Group effects go to the quest's effect system so they apply to the whole
						// party. Without a quest, a group item uses the character's own effects.
						if (abItem.GroupEffect && Data.CharacterMain.Quest != null)
						{
							effects = Data.CharacterMain.Quest.EffectSystem.SpellEffects;
						}
						else
						{
							effects = Data.CharacterMain.EffectSystem.SpellEffects;
						}
						// StackEffects is called on Data.Spell, not necessarily on this object,
						// and may change duration through the ref argument. When it reports that
						// no effect holds the same ability, a new effect is added to the chosen
						// list.
						if (!Data.Spell.StackEffects(effects, abItem, ref duration))
						{
							// The effect records this spell as its Object; CheckEffects compares
							// that reference to refuse a second cast of the same spell while the
							// effect is active.
							clEffect effect = new clEffect() { Object = this, Duration = duration };
							// The effect gets a separate instance made with new
							// clAbilityItem(abItem), not the spell's own item.
							effect.AbItems.Add(new clAbilityItem(abItem));
							effects.Add(effect);
						}
					}
					// The script data is filled from this item before the item's Action receives
					// it, so Action sees this item's values.
					Data.CollectDataFromAbilityItem(abItem);
					abItem.Action(Data);
				}
			}
			// The result is false whether or not any effects were applied.
			return false;
		}
		/// <summary>
		/// [en]: Check whether the spell can be cast.
		/// [ru]: Проверить, можно ли применить заклинание.
		/// </summary>
		public override bool Check(clScriptData Data)
		{
			// The cast is refused outright when there is no ability modifier to receive the Safe
			// flag or no main character whose effects can be examined.
			if (Data.AbilityMod == null || Data.CharacterMain == null)
			{
				return false;
			}
			clCharacter character = Data.CharacterMain;
			// The character's own spell effects are checked first and the quest's shared effects
			// second; the first refusal ends the check.
			if (!CheckEffects(character.EffectSystem.SpellEffects, Data.AbilityItem)) return false;
			if (character.Quest != null)
			{
				if (!CheckEffects(character.Quest.EffectSystem.SpellEffects, Data.AbilityItem)) return false;
			}
			// The Safe flag for the current danger level is computed and stored only after both
			// effect checks pass; the method returns true whatever that flag is.
			bool safe = character.GetSpellSafety(this, Data.DangerLevel);
			Data.AbilityMod.Safe = safe;
			return true;
		}
		/// <summary>
		/// Returns false at the first effect that was created by this same spell instance (compared
		/// by reference) or whose GetAbility for the new item's ability returns an item with a
		/// Priority at least as high. Example: existing priority 5 and new priority 5 is refused,
		/// new priority 6 is allowed. An empty list gives true.
		/// </summary>
		private bool CheckEffects(List<clEffect> effects, clAbilityItem newAbility)
		{
			foreach (clEffect effect in effects)
			{
				if (ReferenceEquals(effect.Object, this))
				{
					return false;
				}
				clAbilityItem existing = effect.GetAbility(newAbility.Ability);
				if (existing != null && newAbility.Priority <= existing.Priority)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// [en]: Stack a new ability with an existing effect of the same ability.
		/// [ru]: Сложить новую способность с уже наложенным эффектом той же способности.
		/// </summary>
		public bool StackEffects(List<clEffect> effects, clAbilityItem newAbility, ref int duration)
		{
			// Only the first effect whose first ability item refers to the same ability object is
			// used; effects with no items are passed over. The result is true once such an effect
			// is handled and false when none matches, in which case the caller adds a new effect.
			foreach (clEffect effect in effects)
			{
				if (effect.AbItems.Count > 0 && ReferenceEquals(effect.AbItems[0].Ability, newAbility.Ability))
				{
					clAbilityItem current = effect.AbItems[0];
					// The incoming ability's StackMode decides how it combines with the effect
					// already present.
					switch (newAbility.Ability.StackMode)
					{
						// Replace restarts the effect with the caller's duration, puts the new
						// ability item itself in first place and makes this spell the effect's
						// owner.
						case eStackMode.Replace:
							effect.Duration = duration;
							effect.AbItems[0] = newAbility;
							effect.Object = this;
							break;
						// Evolve leaves the existing effect as it is but still counts as a match,
						// so the caller adds no new effect.
						case eStackMode.Evolve:
							break;
						// Add turns the existing effect's strength into extra duration for the new
						// item: current Power times the effect's Duration, divided by the new
						// Power in integer arithmetic.
						case eStackMode.Add:
							if (newAbility.Power != 0)
							{
								// Example: current Power 10 with Duration 6 and new Power 20 with
								// duration 4 gives 4 + 60 / 20 = 7. A new Power of 0 skips the
								// division and leaves duration as it was.
								duration = duration + current.Power * effect.Duration / newAbility.Power;
							}
							break;
						default:
							// A StackMode value outside the three handled cases throws
							// ArgumentOutOfRangeException.
							throw new ArgumentOutOfRangeException();
					}
					return true;
				}
			}
			return false;
		}
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// The binary writers in this file treat any object with a nonzero Static_ObjectID as a
		/// registered static object and write only its ID; for a spell that ID is clSpell_ObjectID.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return clSpell_ObjectID; }
		}
		#endregion --------------------------------------------- Logic ---------------------------------

		#region --------------------------------------------- I ---------------------------------
		/// <summary>
		/// A single static hook shared by all spells. The parameterless constructor invokes it with
		/// each new instance, including spells created by DeserializeObject and Deserialize; the
		/// copy constructor does not invoke it.
		/// </summary>
		public static Action<clSpell> OnObjectCreated;
		/// <summary>
		///	[en]: Конструктор, он всегда есть. Даже если не указано в коде.
		///	[ru]: Kонструктор.
		/// </summary>
		public clSpell()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		/// <summary>
		/// goInDeep is always passed to the base as false, whatever the caller asked, while
		/// GetAbilityFieldList below forwards it unchanged.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clSpell()
		{
		}
		/// <summary>
		/// [ru]: Копировать данные из образца.
		/// [en]: Copy data from sample.
		/// </summary>
		public void CopyFrom(clSpell obj)
		{
			// A null source leaves this spell as it was.
			if (obj == null) return;
			// Unlike the copy constructor, CopyFrom copies the source's ID, and it leaves
			// clSpell_ObjectID unchanged.
			this.ID = obj.ID;
			// Lists are assigned, not duplicated: afterwards both spells share the same AbItems,
			// Ingredients and Events lists, so adding to or clearing one affects the other. Clone
			// builds separate lists.
			this.AbItems = obj.AbItems;
			this.Knowledge = obj.Knowledge;
			this.EnergyCost = obj.EnergyCost;
			this.Upkeep = obj.Upkeep;
			this.CastTime = obj.CastTime;
			this.Ingredients = obj.Ingredients;
			this.Item = obj.Item;
			this.Creature = obj.Creature;
			this.Events = obj.Events;
		}
		/// <summary>
		/// [ru]:  Конструктор копирования.
		/// [en]: Copy constructor.
		/// </summary>
		public clSpell(clSpell obj)
		{
			// A null source returns right after the field initializers, giving empty lists, null
			// references and no new ID.
			if (obj == null) return;
			// The copy gets a new ID from Uin.NewUIN rather than the source's ID.
			this.ID = Uin.NewUIN;
			// AbItems gets a new list of the same length and order: items registered in
			// ClassCreator.StaticObjects under their static ID are shared, other items are rebuilt
			// with the clAbilityItem copy constructor, and null entries stay null at the same
			// index.
			if (obj.AbItems != null)
			{
				this.AbItems = new List<clAbilityItem>();
				for (int k = 0; k < obj.AbItems.Count; k++) if (obj.AbItems[k] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[k].Static_ObjectID))
						{
							this.AbItems.Add(obj.AbItems[k]);
						}
						else
						{
							this.AbItems.Add(new clAbilityItem(obj.AbItems[k]));
						}
					}
					else this.AbItems.Add(null);
			}
			else this.AbItems = null;
			// Knowledge, Item and Creature end up holding the source's own instances whether or
			// not those instances are registered static objects.
			if (obj.Knowledge != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Knowledge.Static_ObjectID))
				{
					this.Knowledge = obj.Knowledge;
				}
				else
				{
					this.Knowledge = obj.Knowledge;
				}
			}
			else this.Knowledge = null;
			this.EnergyCost = obj.EnergyCost;
			this.Upkeep = obj.Upkeep;
			this.CastTime = obj.CastTime;
			// Ingredients and Events get new lists of the same length, but each non-null entry is
			// the source's own instance, registered or not, so only the lists themselves are
			// separate.
			if (obj.Ingredients != null)
			{
				this.Ingredients = new List<clIngredientPropertyType>();
				for (int k = 0; k < obj.Ingredients.Count; k++) if (obj.Ingredients[k] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Ingredients[k].Static_ObjectID))
						{
							this.Ingredients.Add(obj.Ingredients[k]);
						}
						else
						{
							this.Ingredients.Add(obj.Ingredients[k]);
						}
					}
					else this.Ingredients.Add(null);
			}
			else this.Ingredients = null;
			if (obj.Item != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
				{
					this.Item = obj.Item;
				}
				else
				{
					this.Item = obj.Item;
				}
			}
			else this.Item = null;
			if (obj.Creature != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Creature.Static_ObjectID))
				{
					this.Creature = obj.Creature;
				}
				else
				{
					this.Creature = obj.Creature;
				}
			}
			else this.Creature = null;
			if (obj.Events != null)
			{
				this.Events = new List<clEventType>();
				for (int k = 0; k < obj.Events.Count; k++) if (obj.Events[k] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Events[k].Static_ObjectID))
						{
							this.Events.Add(obj.Events[k]);
						}
						else
						{
							this.Events.Add(obj.Events[k]);
						}
					}
					else this.Events.Add(null);
			}
			else this.Events = null;
		}
		/// <summary>
		/// [ru]: Очистить. 
		/// [en]: Clearance.
		/// </summary>
		public override void Clear()
		{
			// Clear is called on the referenced Knowledge, Item and Creature objects rather than
			// dropping the references, so anything else holding those same objects sees them
			// emptied as well. The lists are emptied in place, and base.Clear runs after this
			// type's fields are reset.
			if (this.Knowledge != null) this.Knowledge.Clear();
			this.EnergyCost = 0;
			this.Upkeep = 0;
			this.CastTime = 0;
			if (this.Ingredients != null)
			{
				this.Ingredients.Clear();
			}
			if (this.Item != null) this.Item.Clear();
			if (this.Creature != null) this.Creature.Clear();
			if (this.Events != null)
			{
				this.Events.Clear();
			}
			base.Clear();
		}
		/// <summary>
		/// [ru]: Верните объект клона.
		/// [en]: Clone object return.
		/// </summary>
		public clSpell Clone()
		{
			// Goes through the copy constructor, so the clone has a new ID, its own lists, and
			// rebuilt copies of its non-static ability items.
			return new clSpell(this);
		}
		#endregion --------------------------------------------- I ---------------------------------

		#region ISerialize implementation
		/// <summary>
		/// Written as the ClassID field by Serialize and compared by Deserialize(string, ...)
		/// before any field of a Net-String is read.
		/// </summary>
		private const long ClassFormatID = 1946404583668486749L;
		private delegate void DReadclSpellField(GBufferReader br, clSpell obj);
		/// <summary>
		/// Maps a field key to the code that reads that field's data from a VersionSafe stream;
		/// filled once by the static constructor and used by DeserializeFieldVersionSafe.
		/// </summary>
		private static Dictionary<string, DReadclSpellField> ReadField;
		/// <summary>
		/// [ru]: Таблица чтения полей по хешу ID и по хешу имени. 
		/// [en]: Field readers by ID hash and by name hash.
		/// </summary>
		static clSpell()
		{
			// Each field reader is registered twice, under the key built from a fixed pair of
			// numbers and under the key built from the field's name and type text, so a stored
			// field can be matched by either key. DeserializeFieldVersionSafe tries the numeric
			// key first.
			ReadField = new Dictionary<string, DReadclSpellField>();
			DReadclSpellField reader;
			//ID
			reader = (GBufferReader br, clSpell obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = reader;
			ReadField[Utils.GetHash("ID", "long")] = reader;
			//AbItems
			reader = (GBufferReader br, clSpell obj) =>
			{
				// List encoding: a count of -1 means a null list. Otherwise each entry starts with
				// an int marker: -1 for a null entry, -2 followed by a long static ID, or the
				// object's key, which is either already known to this reader or is followed by a
				// class name and the object's body.
				int count = br.ReadInt32();
				if (count == -1) obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for (int k = 0; k < count; k++)
					{
						int len = br.ReadInt32();
						if (len == -1) obj.AbItems.Add(null);
						else if (len == -2)
						{
							long staticID = br.ReadInt64();
							// A static ID of 0, an ID not registered in
							// ClassCreator.StaticObjects, or a registered object of another type
							// all produce a null entry rather than an error.
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								obj.AbItems.Add(ClassCreator.StaticObjects[staticID] as clAbilityItem);
							else obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(len)) obj.AbItems.Add(br.GetReadObject(len) as clAbilityItem);
						else
						{
							// A new object is created from its stored class name and registered
							// under its key before its body is read, so a reference back to it
							// from inside its own body resolves to this same instance. A class
							// name that does not yield a clAbilityItem adds a null entry and does
							// not read a body.
							clAbilityItem readObject = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (readObject != null)
							{
								br.AddToReadObject(len, readObject);
								readObject.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(readObject);
						}
					}
				}
			};
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = reader;
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;
			//Knowledge
			reader = (GBufferReader br, clSpell obj) =>
			{
				// A single reference uses the same markers as a list entry, without the count: -1
				// for null, -2 with a static ID, a key this reader already knows, or a key
				// followed by a class name and body.
				int len = br.ReadInt32();
				if (len == -1) obj.Knowledge = null;
				else if (len == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Knowledge = ClassCreator.StaticObjects[staticID] as clKnowledgeType;
					else obj.Knowledge = null;
				}
				else if (br.ContainReadObject(len)) obj.Knowledge = br.GetReadObject(len) as clKnowledgeType;
				else
				{
					obj.Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
					if (obj.Knowledge != null)
					{
						br.AddToReadObject(len, obj.Knowledge);
						obj.Knowledge.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash(2703009321190062175L, 5206769749451363097L)] = reader;
			ReadField[Utils.GetHash("Knowledge", "clKnowledgeType")] = reader;
			//EnergyCost
			reader = (GBufferReader br, clSpell obj) =>
			{
				obj.EnergyCost = br.ReadInt32();
			};
			// Plain int fields such as EnergyCost, Upkeep and CastTime read one Int32 each; the
			// readers for Ingredients, Item, Creature and Events repeat the list and
			// single-reference patterns above for their own types.
			ReadField[Utils.GetHash(5981629850042568211L, 1L)] = reader;
			ReadField[Utils.GetHash("EnergyCost", "int")] = reader;
			//Upkeep
			reader = (GBufferReader br, clSpell obj) =>
			{
				obj.Upkeep = br.ReadInt32();
			};
			ReadField[Utils.GetHash(1238483313593905422L, 1L)] = reader;
			ReadField[Utils.GetHash("Upkeep", "int")] = reader;
			//CastTime
			reader = (GBufferReader br, clSpell obj) =>
			{
				obj.CastTime = br.ReadInt32();
			};
			ReadField[Utils.GetHash(253051124169336059L, 1L)] = reader;
			ReadField[Utils.GetHash("CastTime", "int")] = reader;
			//Ingredients
			reader = (GBufferReader br, clSpell obj) =>
			{
				int count = br.ReadInt32();
				if (count == -1) obj.Ingredients = null;
				else
				{
					obj.Ingredients = new List<clIngredientPropertyType>();
					for (int k = 0; k < count; k++)
					{
						int len = br.ReadInt32();
						if (len == -1) obj.Ingredients.Add(null);
						else if (len == -2)
						{
							long staticID = br.ReadInt64();
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								obj.Ingredients.Add(ClassCreator.StaticObjects[staticID] as clIngredientPropertyType);
							else obj.Ingredients.Add(null);
						}
						else if (br.ContainReadObject(len)) obj.Ingredients.Add(br.GetReadObject(len) as clIngredientPropertyType);
						else
						{
							clIngredientPropertyType readObject = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
							if (readObject != null)
							{
								br.AddToReadObject(len, readObject);
								readObject.DeserializeBinVersionSafe(br);
							}
							obj.Ingredients.Add(readObject);
						}
					}
				}
			};
			ReadField[Utils.GetHash(3783873232095730608L, 991488818885751127L)] = reader;
			ReadField[Utils.GetHash("Ingredients", "List<clIngredientPropertyType>")] = reader;
			//Item
			reader = (GBufferReader br, clSpell obj) =>
			{
				int len = br.ReadInt32();
				if (len == -1) obj.Item = null;
				else if (len == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Item = ClassCreator.StaticObjects[staticID] as clItemType;
					else obj.Item = null;
				}
				else if (br.ContainReadObject(len)) obj.Item = br.GetReadObject(len) as clItemType;
				else
				{
					obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
					if (obj.Item != null)
					{
						br.AddToReadObject(len, obj.Item);
						obj.Item.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash(216679426205283614L, 1405742100731796767L)] = reader;
			ReadField[Utils.GetHash("Item", "clItemType")] = reader;
			//Creature
			reader = (GBufferReader br, clSpell obj) =>
			{
				int len = br.ReadInt32();
				if (len == -1) obj.Creature = null;
				else if (len == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Creature = ClassCreator.StaticObjects[staticID] as CreatureType;
					else obj.Creature = null;
				}
				else if (br.ContainReadObject(len)) obj.Creature = br.GetReadObject(len) as CreatureType;
				else
				{
					obj.Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
					if (obj.Creature != null)
					{
						br.AddToReadObject(len, obj.Creature);
						obj.Creature.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash(4756309031825373027L, 1315760028363062114L)] = reader;
			ReadField[Utils.GetHash("Creature", "CreatureType")] = reader;
			//Events
			reader = (GBufferReader br, clSpell obj) =>
			{
				int count = br.ReadInt32();
				if (count == -1) obj.Events = null;
				else
				{
					obj.Events = new List<clEventType>();
					for (int k = 0; k < count; k++)
					{
						int len = br.ReadInt32();
						if (len == -1) obj.Events.Add(null);
						else if (len == -2)
						{
							long staticID = br.ReadInt64();
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								obj.Events.Add(ClassCreator.StaticObjects[staticID] as clEventType);
							else obj.Events.Add(null);
						}
						else if (br.ContainReadObject(len)) obj.Events.Add(br.GetReadObject(len) as clEventType);
						else
						{
							clEventType readObject = ClassCreator.Create(br.ReadString()) as clEventType;
							if (readObject != null)
							{
								br.AddToReadObject(len, readObject);
								readObject.DeserializeBinVersionSafe(br);
							}
							obj.Events.Add(readObject);
						}
					}
				}
			};
			ReadField[Utils.GetHash(7426856708418234251L, 469252501828504808L)] = reader;
			ReadField[Utils.GetHash("Events", "List<clEventType>")] = reader;
		}
		/// <summary>
		/// [ru]: Сериализация объекта в файл. 
		/// [en]: Serialize an object into a file.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			// Writes the plain binary form produced by SerializeBin(); DeserializeFromBinFile
			// reads such a file back.
			File.WriteAllBytes(fileName, SerializeBin());
		}
		/// <summary>
		/// [ru]: Сериализация объекта в сжатый файл. 
		/// [en]: Serialize an object into a compressed file.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			// The same bytes as SerializeBin(), compressed with Utils.CompressData;
			// DeserializeFromBinFileZip decompresses them before reading.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// [ru]: Сериализация в массив байт. 
		/// [en]: Serialization into an array of bytes.
		/// </summary>
		public override Byte[] SerializeBin()
		{
			// The writer is disposed once ToArray has copied its contents out.
			Byte[] buf;
			// Создаем класс для работы с бинарным буфером
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// This overload returns the buffer as it is, while SerializeBinZip below
				// compresses it.
				buf = bw.ToArray();
			}
			return buf;
		}
		/// <summary>
		/// [ru]: Сериализация в массив байт. 
		/// [en]: Serialization into an array of bytes.
		/// </summary>
		public override Byte[] SerializeBinZip()
		{
			Byte[] buf;
			// Создаем класс для работы с бинарным буфером
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// Compression runs once, over the finished buffer, after every field and nested
				// object has been written.
				buf = Utils.CompressData(bw.ToArray());
			}
			return buf;
		}
		/// <summary>
		/// [ru]: Сериализация в бинарный буфер. 
		/// [en]: Serialization in a binary buffer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The record opens with the class name. DeserializeBin(byte[]) reads and discards it
			// before the field reader starts at ID, and the nested readers above use it to create
			// the right type through ClassCreator.Create. Fields then follow in a fixed order (ID,
			// AbItems, Knowledge, EnergyCost, Upkeep, CastTime, Ingredients, Item, Creature,
			// Events), and DeserializeBin(GBufferReader) reads them in exactly that order, so both
			// methods must change together.
			bw.Write("clSpell");
			//ID
			bw.Write(ID);
			//AbItems
			if (AbItems == null) bw.Write(-1);
			else
			{
				// A null list is written as -1 and a present one as its Count; each entry then
				// gets exactly one marker, so a reader can rebuild null entries at the right
				// index.
				bw.Write(AbItems.Count);
				for (int k = 0; k < AbItems.Count; k++)
				{
					// A null entry is -1; a registered static object is -2 plus its static ID, and
					// its body is not written.
					if (AbItems[k] == null) bw.Write(-1);
					else if (AbItems[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[k].Static_ObjectID);
					}
					else
					{
						// Any other entry writes its HashID; the body follows only the first time
						// this writer sees that key, so an object shared by several fields or
						// lists is stored once and later mentions are just the key.
						int hash = AbItems[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							AbItems[k].SerializeBin(bw);
						}
					}
				}
			}
			//Knowledge
			if (Knowledge == null) bw.Write(-1);
			else
			{
				// Single references follow the list-entry rules without a count: -1, -2 with the
				// static ID, or the key followed by the body the first time it is seen.
				if (Knowledge.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Knowledge.Static_ObjectID);
				}
				else
				{
					int hash = Knowledge.HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						Knowledge.SerializeBin(bw);
					}
				}
			}
			//EnergyCost
			bw.Write(EnergyCost);
			//Upkeep
			bw.Write(Upkeep);
			//CastTime
			bw.Write(CastTime);
			//Ingredients
			if (Ingredients == null) bw.Write(-1);
			else
			{
				bw.Write(Ingredients.Count);
				for (int k = 0; k < Ingredients.Count; k++)
				{
					if (Ingredients[k] == null) bw.Write(-1);
					else if (Ingredients[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Ingredients[k].Static_ObjectID);
					}
					else
					{
						int hash = Ingredients[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Ingredients[k].SerializeBin(bw);
						}
					}
				}
			}
			//Item
			if (Item == null) bw.Write(-1);
			else
			{
				if (Item.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Item.Static_ObjectID);
				}
				else
				{
					int hash = Item.HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						Item.SerializeBin(bw);
					}
				}
			}
			//Creature
			if (Creature == null) bw.Write(-1);
			else
			{
				if (Creature.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Creature.Static_ObjectID);
				}
				else
				{
					int hash = Creature.HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						Creature.SerializeBin(bw);
					}
				}
			}
			//Events
			if (Events == null) bw.Write(-1);
			else
			{
				bw.Write(Events.Count);
				for (int k = 0; k < Events.Count; k++)
				{
					if (Events[k] == null) bw.Write(-1);
					else if (Events[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Events[k].Static_ObjectID);
					}
					else
					{
						int hash = Events[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Events[k].SerializeBin(bw);
						}
					}
				}
			}
		}
		/// <summary>
		/// [ru]: Сериализация в файл со структурой и именами полей. 
		/// [en]: Serialization into a file with a structure and field names. 
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		/// <summary>
		/// [ru]: Cериализация в файл со структурой и именами полей. 
		/// [en]: Serialization into a file with a structure and field names. 
		/// </summary>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		/// <summary>
		/// [ru]: Сериализация в массив байт со структурой и именами полей.
		/// [en]: Serialization into an array of bytes with a structure and field names. 
		/// </summary>
		public override Byte[] SerializeBinVersionSafe()
		{
			Byte[] buf;
			// Создаем класс для работы с бинарным буфером
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				buf = bw.ToArray();
			}
			return buf;
		}
		/// <summary>
		/// [ru]: Сериализация в массив байт со структурой и именами полей.
		/// [en]: Serialization into an array of bytes with a structure and field names. 
		/// </summary>
		public override Byte[] SerializeBinVersionSafeZip()
		{
			Byte[] buf;
			// Создаем класс для работы с бинарным буфером
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				buf = Utils.CompressData(bw.ToArray());
			}
			return buf;
		}
		/// <summary>
		/// [ru]: Сериализация в бинарный буфер со структурой и именами полей. 
		/// [en]: Serialization in a binary buffer with a structure and field names. 
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// VersionSafe layout: class name, a field count, then for each field its numeric key,
			// its name-and-type key, an int slot holding where the field ends, and the field data.
			// The count must equal the number of field blocks written, because the reader loops
			// exactly that many times.
			bw.Write("clSpell");
			// field count
			bw.Write(10);
			//ID
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// The current position is written only to reserve the int slot; once the field data is
			// written, the writer seeks back to that slot, overwrites it with the end position and
			// returns to the end of the buffer.
			int fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			bw.Write(ID);
			// write the field end position
			int newPosition = bw.Position;
			// A reader that does not recognise a field key jumps straight to this stored end
			// position to skip the field.
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//AbItems
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] == null) bw.Write(-1);
					else if (AbItems[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[k].Static_ObjectID);
					}
					else
					{
						int hash = AbItems[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							// Nested objects are written with their own VersionSafe method, so
							// each carries its own field count, keys and end positions; the
							// once-per-key rule of the plain writer still applies.
							AbItems[k].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//Knowledge
			bw.Write(Utils.GetHash(2703009321190062175L, 5206769749451363097L));
			bw.Write(Utils.GetHash("Knowledge", "clKnowledgeType"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			if (Knowledge == null) bw.Write(-1);
			else
			{
				if (Knowledge.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Knowledge.Static_ObjectID);
				}
				else
				{
					int hash = Knowledge.HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						Knowledge.SerializeBinVersionSafe(bw);
					}
				}
			}
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//EnergyCost
			bw.Write(Utils.GetHash(5981629850042568211L, 1L));
			bw.Write(Utils.GetHash("EnergyCost", "int"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			bw.Write(EnergyCost);
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//Upkeep
			bw.Write(Utils.GetHash(1238483313593905422L, 1L));
			bw.Write(Utils.GetHash("Upkeep", "int"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			bw.Write(Upkeep);
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//CastTime
			bw.Write(Utils.GetHash(253051124169336059L, 1L));
			bw.Write(Utils.GetHash("CastTime", "int"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			bw.Write(CastTime);
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//Ingredients
			bw.Write(Utils.GetHash(3783873232095730608L, 991488818885751127L));
			bw.Write(Utils.GetHash("Ingredients", "List<clIngredientPropertyType>"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			if (Ingredients == null) bw.Write(-1);
			else
			{
				bw.Write(Ingredients.Count);
				for (int k = 0; k < Ingredients.Count; k++)
				{
					if (Ingredients[k] == null) bw.Write(-1);
					else if (Ingredients[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Ingredients[k].Static_ObjectID);
					}
					else
					{
						int hash = Ingredients[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Ingredients[k].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//Item
			bw.Write(Utils.GetHash(216679426205283614L, 1405742100731796767L));
			bw.Write(Utils.GetHash("Item", "clItemType"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			if (Item == null) bw.Write(-1);
			else
			{
				if (Item.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Item.Static_ObjectID);
				}
				else
				{
					int hash = Item.HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						Item.SerializeBinVersionSafe(bw);
					}
				}
			}
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//Creature
			bw.Write(Utils.GetHash(4756309031825373027L, 1315760028363062114L));
			bw.Write(Utils.GetHash("Creature", "CreatureType"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			if (Creature == null) bw.Write(-1);
			else
			{
				if (Creature.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Creature.Static_ObjectID);
				}
				else
				{
					int hash = Creature.HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						Creature.SerializeBinVersionSafe(bw);
					}
				}
			}
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			//Events
			bw.Write(Utils.GetHash(7426856708418234251L, 469252501828504808L));
			bw.Write(Utils.GetHash("Events", "List<clEventType>"));
			fieldPosition = bw.Position;
			bw.Write(fieldPosition);
			if (Events == null) bw.Write(-1);
			else
			{
				bw.Write(Events.Count);
				for (int k = 0; k < Events.Count; k++)
				{
					if (Events[k] == null) bw.Write(-1);
					else if (Events[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Events[k].Static_ObjectID);
					}
					else
					{
						int hash = Events[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Events[k].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// write the field end position
			newPosition = bw.Position;
			bw.Position = fieldPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
		}
		/// <summary>
		/// [ru]: Десериализация из файла. 
		/// [en]: Deserialization from a file.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			// A nonexistent file is ignored and the spell keeps its current values.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// [ru]: Десериализация из файла. 
		/// [en]: Deserialization from a file.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// [ru]: Десериализация из массива байт.
		/// [en]: Deserialization from a byte array. 
		/// </summary>
		public override void DeserializeBin(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// The leading class name is read and discarded without being compared with
				// clSpell.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// [ru]: Десериализация из массива байт.
		/// [en]: Deserialization from a byte array. 
		/// </summary>
		public override void DeserializeBinZip(Byte[] data)
		{
			Byte[] buffUnZip = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buffUnZip, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// [ru]: Десериализация из бинарного буфера. 
		/// [en]: Deserialization from a binary buffer.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			// Reads fields in the exact order SerializeBin(GBufferWriter) wrote them, with no keys
			// or positions, so it expects data written with this same field layout. Keys already
			// seen by this reader resolve to the instance created the first time.
			int len = 0;
			int count = 0;
			//ID
			ID = br.ReadInt64();
			//AbItems
			count = br.ReadInt32();
			if (count == -1) AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int k = 0; k < count; k++)
				{
					len = br.ReadInt32();
					if (len == -1) AbItems.Add(null);
					else if (len == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							AbItems.Add(ClassCreator.StaticObjects[staticID] as clAbilityItem);
						else AbItems.Add(null);
					}
					else if (br.ContainReadObject(len)) AbItems.Add(br.GetReadObject(len) as clAbilityItem);
					else
					{
						// Nested objects are read with their own plain DeserializeBin after their
						// class name, matching the plain writer's call to their plain
						// SerializeBin.
						clAbilityItem readObject = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (readObject != null)
						{
							br.AddToReadObject(len, readObject);
							readObject.DeserializeBin(br);
						}
						AbItems.Add(readObject);
					}
				}
			}
			//Knowledge
			len = br.ReadInt32();
			// Knowledge, Item and Creature each read a single marker with the same meaning as a
			// list entry's marker.
			if (len == -1) Knowledge = null;
			else
			{
				if (len == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						Knowledge = ClassCreator.StaticObjects[staticID] as clKnowledgeType;
					else Knowledge = null;
				}
				else if (br.ContainReadObject(len)) Knowledge = br.GetReadObject(len) as clKnowledgeType;
				else
				{
					Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
					if (Knowledge != null)
					{
						br.AddToReadObject(len, Knowledge);
						Knowledge.DeserializeBin(br);
					}
				}
			}
			//EnergyCost
			EnergyCost = br.ReadInt32();
			//Upkeep
			Upkeep = br.ReadInt32();
			//CastTime
			CastTime = br.ReadInt32();
			//Ingredients
			count = br.ReadInt32();
			if (count == -1) Ingredients = null;
			else
			{
				Ingredients = new List<clIngredientPropertyType>();
				for (int k = 0; k < count; k++)
				{
					len = br.ReadInt32();
					if (len == -1) Ingredients.Add(null);
					else if (len == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							Ingredients.Add(ClassCreator.StaticObjects[staticID] as clIngredientPropertyType);
						else Ingredients.Add(null);
					}
					else if (br.ContainReadObject(len)) Ingredients.Add(br.GetReadObject(len) as clIngredientPropertyType);
					else
					{
						clIngredientPropertyType readObject = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
						if (readObject != null)
						{
							br.AddToReadObject(len, readObject);
							readObject.DeserializeBin(br);
						}
						Ingredients.Add(readObject);
					}
				}
			}
			//Item
			len = br.ReadInt32();
			if (len == -1) Item = null;
			else
			{
				if (len == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						Item = ClassCreator.StaticObjects[staticID] as clItemType;
					else Item = null;
				}
				else if (br.ContainReadObject(len)) Item = br.GetReadObject(len) as clItemType;
				else
				{
					Item = ClassCreator.Create(br.ReadString()) as clItemType;
					if (Item != null)
					{
						br.AddToReadObject(len, Item);
						Item.DeserializeBin(br);
					}
				}
			}
			//Creature
			len = br.ReadInt32();
			if (len == -1) Creature = null;
			else
			{
				if (len == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						Creature = ClassCreator.StaticObjects[staticID] as CreatureType;
					else Creature = null;
				}
				else if (br.ContainReadObject(len)) Creature = br.GetReadObject(len) as CreatureType;
				else
				{
					Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
					if (Creature != null)
					{
						br.AddToReadObject(len, Creature);
						Creature.DeserializeBin(br);
					}
				}
			}
			//Events
			count = br.ReadInt32();
			if (count == -1) Events = null;
			else
			{
				Events = new List<clEventType>();
				for (int k = 0; k < count; k++)
				{
					len = br.ReadInt32();
					if (len == -1) Events.Add(null);
					else if (len == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							Events.Add(ClassCreator.StaticObjects[staticID] as clEventType);
						else Events.Add(null);
					}
					else if (br.ContainReadObject(len)) Events.Add(br.GetReadObject(len) as clEventType);
					else
					{
						clEventType readObject = ClassCreator.Create(br.ReadString()) as clEventType;
						if (readObject != null)
						{
							br.AddToReadObject(len, readObject);
							readObject.DeserializeBin(br);
						}
						Events.Add(readObject);
					}
				}
			}
		}
		/// <summary>
		/// [ru]: Создает новый объект и десериализует в него из массива байт.
		/// [en]: Creates a new object and deserializes it into a byte array.
		/// </summary>
		public static clSpell DeserializeObject(Byte[] data)
		{
			// Skips the class name and builds a new spell; the parameterless constructor runs
			// first, so OnObjectCreated fires before any field is loaded.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// [ru]: Десериализация объекта из бинарного буфера.
		/// [en]: Deserialization of an object from a binary buffer.
		/// </summary>
		public static clSpell DeserializeObject(GBufferReader br)
		{
			clSpell tmpObj = new clSpell();
			tmpObj.DeserializeBin(br);
			return tmpObj;
		}
		/// <summary>
		/// [ru]: Десериализация в бинарный буфер со структурой и именами полей. 
		/// [en]: Deserialization in a binary buffer with a structure and field names. 
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Reads the field count and then that many field blocks. Any exception ends the
			// reading, is logged through Error.AddError and makes the result false; fields already
			// read keep their new values.
			Boolean result = true;
			try
			{
				int count = br.ReadInt32();
				for (int k = 0; k < count; k++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception exception)
			{
				result = false;
				Error.AddError(exception.Message, String.Empty);
			}
			return result;
		}
		/// <summary>
		/// [ru]: Десериализация объекта из бинарного буфера со структурой и именами полей.
		/// [en]: Deserialization of an object from a binary buffer with a structure and field names. 
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Each block starts with the numeric key, the name-and-type key and the field's end
			// position.
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int countIndex = br.ReadInt32();
			// When a reader is found, the end position is not used, so that reader has to consume
			// exactly the field's data for the next block to start in the right place.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
			else
			{
				// A key the table does not know is logged, then the name-and-type key is tried.
				Error.AddError("DeserializeBinVersionSafe: HashID clSpell." + hashName + " not found. Try load by hashName...", String.Empty);
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clSpell." + hashName + " not found. Goto next field.", String.Empty);
					// When neither key is known, a second error is logged and the reader jumps to
					// the stored end position, passing over the unknown field.
					br.Position = countIndex;
				}
			}
		}
		/// <summary>
		/// [ru]: Десериализация из файла со структурой и именами полей. 
		/// [en]: Deserialization from a file with a structure and field names.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// The file is decompressed first and then handed to the byte-array reader, which
				// skips the class name.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// [ru]: Десериализация из файла со структурой и именами полей. 
		/// [en]: Deserialization from a file with a structure and field names.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// [ru]: Десериализация из массива байт со структурой и именами полей.
		/// [en]: Deserialization of an array of bytes with a structure and field names. 
		/// </summary>
		public override void DeserializeBinVersionSafe(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// The class name is skipped here as in the plain readers, so
				// DeserializeBinVersionSafe(GBufferReader) starts at the field count.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// [ru]: Десериализация из массива байт со структурой и именами полей.
		/// [en]: Deserialization of an array of bytes with a structure and field names. 
		/// </summary>
		public override void DeserializeBinVersionSafeZip(Byte[] data)
		{
			byte[] buffRead = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buffRead, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// [ru]: Создает новый объект и десериализует его из массива байт со структурой и именами полей. 
		/// [en]: Creates a new object and deserializes it from an array of bytes with a structure and field names. 
		/// </summary>
		public static clSpell DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// [ru]: Десериализация объекта из бинарного буфера со структурой и именами полей.
		/// [en]: Deserialization of an object from a binary buffer with a structure and field names. 
		/// </summary>
		public static clSpell DeserializeObjectVersionSafe(GBufferReader br)
		{
			// The new spell is returned even when reading failed, because the bool result of
			// DeserializeBinVersionSafe is not checked, so a partly read spell can come back.
			clSpell tmpObj = new clSpell();
			tmpObj.DeserializeBinVersionSafe(br);
			return tmpObj;
		}
		#endregion

		#region Support
		/// <summary>
		/// Adds to the progress maximum the same items that Save(FileStringSaver, ...) writes for
		/// this spell: one for the object's opening item and one for its closing item, one per
		/// nonzero scalar, and for a list one each for its opening item, its Count item and its
		/// closing item plus one per entry.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;

			if (ID != 0)
			{
				pc.IncMax(1);
			}
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int k = 0; k < AbItems.Count; k++)
				{
					// A null entry, a static entry and an object already counted each add 1.
					// Example: three entries, one static, one null and one new object whose own
					// CalcMaxSize adds 4, give 2 + 1 + 1 + 4 + 1 = 9.
					if (AbItems[k] != null)
					{
						if (AbItems[k].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							// Objects are counted in full once, keyed by GetHashCode in pc.ObjSet;
							// this mirrors the fs.ObjSet test Save uses, so later mentions count
							// as one item each.
							if (!pc.ObjSet.Contains(AbItems[k].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[k].GetHashCode());
								AbItems[k].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			// A null Knowledge adds nothing, matching Save, which writes no item for it.
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						pc.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			// Zero scalars add nothing because Save does not write them.
			if (EnergyCost != 0)
			{
				pc.IncMax(1);
			}
			if (Upkeep != 0)
			{
				pc.IncMax(1);
			}
			if (CastTime != 0)
			{
				pc.IncMax(1);
			}
			if (Ingredients != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int k = 0; k < Ingredients.Count; k++)
				{
					if (Ingredients[k] != null)
					{
						if (Ingredients[k].clIngredientPropertyType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Ingredients[k].GetHashCode()))
							{
								pc.ObjSet.Add(Ingredients[k].GetHashCode());
								Ingredients[k].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Item != null)
			{
				if (Item.clItemType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Item.GetHashCode()))
					{
						pc.ObjSet.Add(Item.GetHashCode());
						Item.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Creature != null)
			{
				if (Creature.CreatureType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Creature.GetHashCode()))
					{
						pc.ObjSet.Add(Creature.GetHashCode());
						Creature.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Events != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int k = 0; k < Events.Count; k++)
				{
					if (Events[k] != null)
					{
						if (Events[k].clEventType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Events[k].GetHashCode()))
							{
								pc.ObjSet.Add(Events[k].GetHashCode());
								Events[k].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}

			pc.MaxValue++;
		}

		/// <summary>
		/// [en]: Save object in bin file 
		/// [ru]: Сохранить объект в бин файл. 
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The progress maximum is computed before writing; the whole output is built in memory
			// by FileStringSaver and then written to the file in one call.
			if (prg != null) CalcMaxSize(prg);
			byte[] buf = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root object is named clSpell and carries this class's fixed class ID and its
				// unsigned hash code as the object hash.
				Save(fs, "clSpell", "1B0304A806C0925D", ((uint)GetHashCode()).ToString());
				buf = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buf);
		}
		/// <summary>
		/// [en]: Save object in string file 
		/// [ru]: Сохранить объект в строковый файл. 
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// Unlike Save, the FileStringSaver receives the file name and writes to it itself;
			// nothing is written here after the using block.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clSpell", "1B0304A806C0925D", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// [en]: Save object by fs
		/// [ru]: Сохранить объект через файл-поток. 
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			// An empty objID gives a bare opening item with only the name, key and hash, which is
			// how list entries are saved. A nonempty one also records the class and field IDs that
			// the parent's Load switch matches on.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType="Class", ClassID="1B0304A806C0925D", FieldID=objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			// Zero scalars and null references are not written at all, so Load leaves those fields
			// at whatever the target spell already holds.
			if (this.ID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType="Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
			}
			if (AbItems != null)
			{
				// A list is an opening item carrying the list and class type markers, then a Count
				// item, one item or nested object per entry, and a closing item with the same
				// field ID.
				fs.Write(new FSItem('O') { Name="AbItems", ListType="List", FieldType="Class", ClassID="3B59FE6DC544EA69", FieldID = "1759FEC925AAF072", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = AbItems.Count.ToString() });
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] != null)
					{
						// A static entry is saved as its static ID alone, which Load resolves
						// through ClassCreator.StaticObjects.
						if (AbItems[k].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems["+k+"]", StaticID = AbItems[k].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							// The first occurrence of a non-static object, keyed by GetHashCode in
							// fs.ObjSet, writes its full body; later occurrences write only the
							// unsigned hash, which Load maps through the loader's object table.
							if (!fs.ObjSet.Contains(AbItems[k].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[k].GetHashCode());
								AbItems[k].Save(fs, "AbItems["+k+"]", "", ((uint)AbItems[k].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "AbItems["+k+"]", Hash = ((uint)AbItems[k].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						// A null entry is saved with the Value text null; with no static ID or
						// hash, Load leaves that slot null.
						fs.Write(new FSItem('P') { Name = "AbItems["+k+"]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name="AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Knowledge != null)
			{
				// A single reference is saved as a static ID, a full nested object, or a hash
				// item, by the same rules as list entries, and always carries this field's field
				// ID so the parent's Load can find it.
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Knowledge", ClassID="484229801F4C5319", FieldType="Class", FieldID = "258304A80E1A785F", StaticID = Knowledge.clKnowledgeType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						fs.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.Save(fs, "Knowledge", "258304A80E1A785F", ((uint)Knowledge.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Knowledge", Hash = ((uint)Knowledge.GetHashCode()).ToString(), ClassID="484229801F4C5319", FieldType="Class", FieldID = "258304A80E1A785F" });
					}
				}
			}
			if (EnergyCost != 0)
			{
				fs.Write(new FSItem('P') { Name = "EnergyCost", FieldType="Int", FieldID = "530304A815A90E13", Value = EnergyCost.ToString() });
			}
			if (Upkeep != 0)
			{
				fs.Write(new FSItem('P') { Name = "Upkeep", FieldType="Int", FieldID = "112FFA030F03710E", Value = Upkeep.ToString() });
			}
			if (CastTime != 0)
			{
				fs.Write(new FSItem('P') { Name = "CastTime", FieldType="Int", FieldID = "038304A81E2064FB", Value = CastTime.ToString() });
			}
			if (Ingredients != null)
			{
				fs.Write(new FSItem('O') { Name="Ingredients", FieldID = "348304A8222CDBB0", ListType="List", FieldType="Class", ClassID="0DC279D3E074F157", Hash = ((uint)Ingredients.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = Ingredients.Count.ToString() });
				for (int k = 0; k < Ingredients.Count; k++)
				{
					if (Ingredients[k] != null)
					{
						if (Ingredients[k].clIngredientPropertyType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Ingredients["+k+"]", StaticID = Ingredients[k].clIngredientPropertyType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Ingredients[k].GetHashCode()))
							{
								fs.ObjSet.Add(Ingredients[k].GetHashCode());
								Ingredients[k].Save(fs, "Ingredients["+k+"]", "", ((uint)Ingredients[k].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Ingredients["+k+"]", Hash = ((uint)Ingredients[k].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Ingredients["+k+"]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name="Ingredients", FieldID = "348304A8222CDBB0" });
			}
			if (Item != null)
			{
				if (Item.clItemType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Item", ClassID="138232FE1FEE1D1F", FieldType="Class", FieldID = "0301CCCA4519F51E", StaticID = Item.clItemType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Item.GetHashCode()))
					{
						fs.ObjSet.Add(Item.GetHashCode());
						Item.Save(fs, "Item", "0301CCCA4519F51E", ((uint)Item.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Item", Hash = ((uint)Item.GetHashCode()).ToString(), ClassID="138232FE1FEE1D1F", FieldType="Class", FieldID = "0301CCCA4519F51E" });
					}
				}
			}
			if (Creature != null)
			{
				if (Creature.CreatureType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Creature", ClassID="124284C64C3CFB62", FieldType="Class", FieldID = "4201CDDD4BEEF763", StaticID = Creature.CreatureType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Creature.GetHashCode()))
					{
						fs.ObjSet.Add(Creature.GetHashCode());
						Creature.Save(fs, "Creature", "4201CDDD4BEEF763", ((uint)Creature.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Creature", Hash = ((uint)Creature.GetHashCode()).ToString(), ClassID="124284C64C3CFB62", FieldType="Class", FieldID = "4201CDDD4BEEF763" });
					}
				}
			}
			if (Events != null)
			{
				fs.Write(new FSItem('O') { Name="Events", FieldID = "67117ED3BEFEE78B", ListType="List", FieldType="Class", ClassID="06831EAA09738CE8", Hash = ((uint)Events.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = Events.Count.ToString() });
				for (int k = 0; k < Events.Count; k++)
				{
					if (Events[k] != null)
					{
						if (Events[k].clEventType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Events["+k+"]", StaticID = Events[k].clEventType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Events[k].GetHashCode()))
							{
								fs.ObjSet.Add(Events[k].GetHashCode());
								Events[k].Save(fs, "Events["+k+"]", "", ((uint)Events[k].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Events["+k+"]", Hash = ((uint)Events[k].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Events["+k+"]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name="Events", FieldID = "67117ED3BEFEE78B" });
			}
			// The closing item carries objID; the Load of whoever reads this object returns at the
			// first closing item it meets at its own level.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// [en]: Load object from bin file 
		/// [ru]: Загрузить объект из бин файл. 
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				// A nonexistent file is ignored; otherwise the whole file is read into memory
				// before parsing.
				byte[] buf = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(buf, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// [en]: Load object from string file 
		/// [ru]: Загрузить объект из строового файла. 
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// [en]: Load object by fs
		/// [ru]: Загрузить объект через файл-поток. 
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			// Reads items until a closing item at this level or the end of input and dispatches on
			// FieldID; an item whose FieldID matches no case is ignored. Each case first checks
			// the stored type markers and, when they differ from what this field expects, reads
			// ahead to that field's closing item.
			while (!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				// A closing item here ends this object's part of the input and hands control back
				// to the caller's Load.
				if (fsi.Mode == 'E') return;
				switch (fsi.FieldID)
				{
						//0
					case "31826FA7165422C5":
					{
						{
							FSItem sub_fsi = fsi;
							if (fsi.FieldType == "Long")
							{
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "31826FA7165422C5") continue;
							// ID is parsed with AsLong only when the item's FieldType is Long.
							this.ID = sub_fsi.AsLong();
							}
							else
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "31826FA7165422C5"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "31826FA7165422C5") || sr.EndFile))
										sub_fsi = sr.Read();
							}
						}
						break;
					}
						//1
					case "1759FEC925AAF072":
					{
						{
							FSItem sub_fsi = fsi;
							if (fsi.ListType != "List" || fsi.FieldType != "Class" || fsi.ClassID != "3B59FE6DC544EA69")
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "1759FEC925AAF072"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "1759FEC925AAF072") || sr.EndFile))
										sub_fsi = sr.Read();
								break;
							}
							// The item after the list header is the Count item; the list is
							// pre-filled with that many null slots, and an unparsable count gives
							// an empty list.
							sub_fsi = sr.Read();
							int count = 0;
							int.TryParse(sub_fsi.Value, out count);
							this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
							int bufID = 0;
							// Entries fill the slots in order; a closing item for this list that
							// arrives early stops the filling and leaves the remaining slots null.
							while (bufID < count)
							{
								sub_fsi = sr.Read();
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "1759FEC925AAF072") break;
								long readID = 0;
								uint hashID = 0;
								clAbilityItem readObject = null;
								// Each entry is resolved in this order: a nonzero registered
								// static ID, then a hash already in the loader's object table,
								// then, only for an entry that opens a nested object, a new object
								// read from the following items.
								if (!string.IsNullOrEmpty(sub_fsi.StaticID) && sub_fsi.StaticID != "0") long.TryParse(sub_fsi.StaticID, out readID);
								if (readID != 0 && ClassCreator.StaticObjects.ContainsKey(readID))
									readObject = ClassCreator.StaticObjects[readID] as clAbilityItem;
								else
								{
									if (!string.IsNullOrEmpty(sub_fsi.Hash) && sub_fsi.Hash != "0") uint.TryParse(sub_fsi.Hash, out hashID);
									if (hashID != 0 && sr.Exists(hashID)) readObject = sr.Objects[hashID] as clAbilityItem;
									else
									{
										if (sub_fsi.Mode != 'P')
										{
											readObject = new clAbilityItem();
											// The new object is stored under its hash before its
											// own Load reads its body, so references back to it,
											// inside or after its body, resolve to this instance.
											if (hashID != 0) sr.Objects[hashID] = readObject;
											readObject.Load(sr);
										}
									}
								}
								this.AbItems[bufID] = readObject;
								bufID++;
							}
							// When the entries run out by count, items are read until this list's
							// closing item, which consumes the closing item Save wrote; after an
							// early closing item nothing more is read.
							if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "1759FEC925AAF072"))
								while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "1759FEC925AAF072") || sr.EndFile))
									sub_fsi = sr.Read();
						}
						break;
					}
						//2
					case "258304A80E1A785F":
					{
						{
							FSItem sub_fsi = fsi;
							// Knowledge is resolved with the same static-ID, hash and
							// nested-object rules as a list entry, using the header item itself as
							// the entry.
							if (fsi.FieldType != "Class" || fsi.ClassID != "484229801F4C5319")
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "258304A80E1A785F"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "258304A80E1A785F") || sr.EndFile))
										sub_fsi = sr.Read();
								break;
							}
							if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "258304A80E1A785F") continue;
							long readID = 0;
							uint hashID = 0;
							clKnowledgeType readObject = null;
							if (!string.IsNullOrEmpty(sub_fsi.StaticID) && sub_fsi.StaticID != "0") long.TryParse(sub_fsi.StaticID, out readID);
							if (readID != 0 && ClassCreator.StaticObjects.ContainsKey(readID))
								readObject = ClassCreator.StaticObjects[readID] as clKnowledgeType;
							else
							{
								if (!string.IsNullOrEmpty(sub_fsi.Hash) && sub_fsi.Hash != "0") uint.TryParse(sub_fsi.Hash, out hashID);
								if (hashID != 0 && sr.Exists(hashID)) readObject = sr.Objects[hashID] as clKnowledgeType;
								else
								{
									if (sub_fsi.Mode != 'P')
									{
										readObject = new clKnowledgeType();
										if (hashID != 0) sr.Objects[hashID] = readObject;
										readObject.Load(sr);
									}
								}
							}
							this.Knowledge = readObject;
						}
						break;
					}
						//3
					case "530304A815A90E13":
					{
						{
							FSItem sub_fsi = fsi;
							// EnergyCost, like Upkeep and CastTime below, is parsed with AsInt
							// only when the item's FieldType is Int.
							if (fsi.FieldType == "Int")
							{
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "530304A815A90E13") continue;
							this.EnergyCost = sub_fsi.AsInt();
							}
							else
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "530304A815A90E13"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "530304A815A90E13") || sr.EndFile))
										sub_fsi = sr.Read();
							}
						}
						break;
					}
						//4
					case "112FFA030F03710E":
					{
						{
							FSItem sub_fsi = fsi;
							if (fsi.FieldType == "Int")
							{
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "112FFA030F03710E") continue;
							this.Upkeep = sub_fsi.AsInt();
							}
							else
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "112FFA030F03710E"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "112FFA030F03710E") || sr.EndFile))
										sub_fsi = sr.Read();
							}
						}
						break;
					}
						//5
					case "038304A81E2064FB":
					{
						{
							FSItem sub_fsi = fsi;
							if (fsi.FieldType == "Int")
							{
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "038304A81E2064FB") continue;
							this.CastTime = sub_fsi.AsInt();
							}
							else
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "038304A81E2064FB"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "038304A81E2064FB") || sr.EndFile))
										sub_fsi = sr.Read();
							}
						}
						break;
					}
						//6
					case "348304A8222CDBB0":
					{
						{
							FSItem sub_fsi = fsi;
							// Ingredients and Events below follow the same list steps as AbItems,
							// each with its own field and class IDs.
							if (fsi.ListType != "List" || fsi.FieldType != "Class" || fsi.ClassID != "0DC279D3E074F157")
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "348304A8222CDBB0"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "348304A8222CDBB0") || sr.EndFile))
										sub_fsi = sr.Read();
								break;
							}
							sub_fsi = sr.Read();
							int count = 0;
							int.TryParse(sub_fsi.Value, out count);
							this.Ingredients = new List<clIngredientPropertyType>(new clIngredientPropertyType[count]);
							int bufID = 0;
							while (bufID < count)
							{
								sub_fsi = sr.Read();
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "348304A8222CDBB0") break;
								long readID = 0;
								uint hashID = 0;
								clIngredientPropertyType readObject = null;
								if (!string.IsNullOrEmpty(sub_fsi.StaticID) && sub_fsi.StaticID != "0") long.TryParse(sub_fsi.StaticID, out readID);
								if (readID != 0 && ClassCreator.StaticObjects.ContainsKey(readID))
									readObject = ClassCreator.StaticObjects[readID] as clIngredientPropertyType;
								else
								{
									if (!string.IsNullOrEmpty(sub_fsi.Hash) && sub_fsi.Hash != "0") uint.TryParse(sub_fsi.Hash, out hashID);
									if (hashID != 0 && sr.Exists(hashID)) readObject = sr.Objects[hashID] as clIngredientPropertyType;
									else
									{
										if (sub_fsi.Mode != 'P')
										{
											readObject = new clIngredientPropertyType();
											if (hashID != 0) sr.Objects[hashID] = readObject;
											readObject.Load(sr);
										}
									}
								}
								this.Ingredients[bufID] = readObject;
								bufID++;
							}
							if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "348304A8222CDBB0"))
								while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "348304A8222CDBB0") || sr.EndFile))
									sub_fsi = sr.Read();
						}
						break;
					}
						//7
					case "0301CCCA4519F51E":
					{
						{
							FSItem sub_fsi = fsi;
							// Item and Creature below follow the same single-reference steps as
							// Knowledge.
							if (fsi.FieldType != "Class" || fsi.ClassID != "138232FE1FEE1D1F")
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "0301CCCA4519F51E"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "0301CCCA4519F51E") || sr.EndFile))
										sub_fsi = sr.Read();
								break;
							}
							if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "0301CCCA4519F51E") continue;
							long readID = 0;
							uint hashID = 0;
							clItemType readObject = null;
							if (!string.IsNullOrEmpty(sub_fsi.StaticID) && sub_fsi.StaticID != "0") long.TryParse(sub_fsi.StaticID, out readID);
							if (readID != 0 && ClassCreator.StaticObjects.ContainsKey(readID))
								readObject = ClassCreator.StaticObjects[readID] as clItemType;
							else
							{
								if (!string.IsNullOrEmpty(sub_fsi.Hash) && sub_fsi.Hash != "0") uint.TryParse(sub_fsi.Hash, out hashID);
								if (hashID != 0 && sr.Exists(hashID)) readObject = sr.Objects[hashID] as clItemType;
								else
								{
									if (sub_fsi.Mode != 'P')
									{
										readObject = new clItemType();
										if (hashID != 0) sr.Objects[hashID] = readObject;
										readObject.Load(sr);
									}
								}
							}
							this.Item = readObject;
						}
						break;
					}
						//8
					case "4201CDDD4BEEF763":
					{
						{
							FSItem sub_fsi = fsi;
							if (fsi.FieldType != "Class" || fsi.ClassID != "124284C64C3CFB62")
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "4201CDDD4BEEF763"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "4201CDDD4BEEF763") || sr.EndFile))
										sub_fsi = sr.Read();
								break;
							}
							if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "4201CDDD4BEEF763") continue;
							long readID = 0;
							uint hashID = 0;
							CreatureType readObject = null;
							if (!string.IsNullOrEmpty(sub_fsi.StaticID) && sub_fsi.StaticID != "0") long.TryParse(sub_fsi.StaticID, out readID);
							if (readID != 0 && ClassCreator.StaticObjects.ContainsKey(readID))
								readObject = ClassCreator.StaticObjects[readID] as CreatureType;
							else
							{
								if (!string.IsNullOrEmpty(sub_fsi.Hash) && sub_fsi.Hash != "0") uint.TryParse(sub_fsi.Hash, out hashID);
								if (hashID != 0 && sr.Exists(hashID)) readObject = sr.Objects[hashID] as CreatureType;
								else
								{
									if (sub_fsi.Mode != 'P')
									{
										readObject = new CreatureType();
										if (hashID != 0) sr.Objects[hashID] = readObject;
										readObject.Load(sr);
									}
								}
							}
							this.Creature = readObject;
						}
						break;
					}
						//9
					case "67117ED3BEFEE78B":
					{
						{
							FSItem sub_fsi = fsi;
							if (fsi.ListType != "List" || fsi.FieldType != "Class" || fsi.ClassID != "06831EAA09738CE8")
							{
								if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "67117ED3BEFEE78B"))
									while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "67117ED3BEFEE78B") || sr.EndFile))
										sub_fsi = sr.Read();
								break;
							}
							sub_fsi = sr.Read();
							int count = 0;
							int.TryParse(sub_fsi.Value, out count);
							this.Events = new List<clEventType>(new clEventType[count]);
							int bufID = 0;
							while (bufID < count)
							{
								sub_fsi = sr.Read();
								if (sub_fsi.Mode == 'E' && sub_fsi.FieldID == "67117ED3BEFEE78B") break;
								long readID = 0;
								uint hashID = 0;
								clEventType readObject = null;
								if (!string.IsNullOrEmpty(sub_fsi.StaticID) && sub_fsi.StaticID != "0") long.TryParse(sub_fsi.StaticID, out readID);
								if (readID != 0 && ClassCreator.StaticObjects.ContainsKey(readID))
									readObject = ClassCreator.StaticObjects[readID] as clEventType;
								else
								{
									if (!string.IsNullOrEmpty(sub_fsi.Hash) && sub_fsi.Hash != "0") uint.TryParse(sub_fsi.Hash, out hashID);
									if (hashID != 0 && sr.Exists(hashID)) readObject = sr.Objects[hashID] as clEventType;
									else
									{
										if (sub_fsi.Mode != 'P')
										{
											readObject = new clEventType();
											if (hashID != 0) sr.Objects[hashID] = readObject;
											readObject.Load(sr);
										}
									}
								}
								this.Events[bufID] = readObject;
								bufID++;
							}
							if (sub_fsi.Mode != 'E' || (sub_fsi.Mode == 'E' && sub_fsi.FieldID != "67117ED3BEFEE78B"))
								while (!((sub_fsi.Mode == 'E' && sub_fsi.FieldID == "67117ED3BEFEE78B") || sr.EndFile))
									sub_fsi = sr.Read();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// [en]: Load object mod 
		/// [ru]: Загрузить мод объекта. 
		/// </summary>
		public override void LoadMod(string data)
		{
			// Parses the mod text and applies the clSpell element found at its root when that
			// element has any fields; the root object is freed in the finally block even when
			// applying throws.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem el = sr.RootObject.ReadObject("clSpell");
					try
					{
						if (el != null && el.Fields != null && el.Fields.Count > 0)
						{
							LoadMod(el);
						}
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// [en]: Load object mod 
		/// [ru]: Загрузить мод объекта. 
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			// Overlays mod values onto the existing spell: only fields present in the mod change,
			// scalars are overwritten, and list entries are matched by their StaticObjectID.
			if (sr == null) return;
			int hash = 0;
			long objectID = 0;
			ReadItem obj = null;
			ReadItem el = null;
			//ID
			if (sr.Exists("ID"))
			{
				this.ID = sr.ReadInt64("ID");
			}
			//AbItems
			el = sr.ReadObject("AbItems");
			if (el != null)
			{
				// Each mod entry with a nonzero StaticObjectID updates the existing AbItems entry
				// that has that static ID; an entry without one, or with 0, is ignored.
				foreach (var v in el.Fields)
				{
					long staticID = 0;
					if (v.Value.Exists("StaticObjectID")) staticID = v.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clAbilityItem readObject = null;
						foreach (var o in AbItems)
						{
							if (o != null && o.Static_ObjectID == staticID)
							{
								readObject = o;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.LoadMod(v.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								// When no existing entry matches, a new item is loaded from the
								// mod and appended to the list.
								readObject = new clAbilityItem();
								readObject.LoadMod(v.Value);
								this.AbItems.Add(readObject);
						if (v.Value.Exists("StaticObjectID"))
						{
							readObject.clAbilityItem_ObjectID = v.Value.ReadInt64("StaticObjectID");
							// The appended item is registered under its static ID in both
							// ClassCreator.StaticObjects and AllStaticObjects, replacing any
							// object already stored under that ID, so later readers that resolve
							// by static ID get this item.
							ClassCreator.StaticObjects[readObject.clAbilityItem_ObjectID] = readObject;
							ClassCreator.AllStaticObjects[readObject.clAbilityItem_ObjectID] = readObject;
						}
							}
						}
					}
				}
			}
			//Knowledge
			if (sr.Exists("Knowledge"))
			{
				obj = sr.ReadObject("Knowledge");
				if (obj != null)
				{
					// With ValueID, Knowledge switches to the object registered under that ID in
					// AllStaticObjects, and stays as it was for 0 or an unknown ID.
					if (obj.Exists("ValueID"))
					{
						objectID = obj.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Knowledge = ClassCreator.AllStaticObjects[objectID] as clKnowledgeType;
					}
					else
					{
						// Without ValueID, the mod is applied to the current Knowledge object in
						// place, so every other holder of that same object sees the change.
						this.Knowledge.LoadMod(obj);
					}
				}
			}
			//EnergyCost
			if (sr.Exists("EnergyCost"))
			{
				// Each int field changes only when the mod names it.
				this.EnergyCost = sr.ReadInt32("EnergyCost");
			}
			//Upkeep
			if (sr.Exists("Upkeep"))
			{
				this.Upkeep = sr.ReadInt32("Upkeep");
			}
			//CastTime
			if (sr.Exists("CastTime"))
			{
				this.CastTime = sr.ReadInt32("CastTime");
			}
			//Ingredients
			el = sr.ReadObject("Ingredients");
			// Ingredients and Events follow the same match, update, append and register steps as
			// AbItems.
			if (el != null)
			{
				foreach (var v in el.Fields)
				{
					long staticID = 0;
					if (v.Value.Exists("StaticObjectID")) staticID = v.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clIngredientPropertyType readObject = null;
						foreach (var o in Ingredients)
						{
							if (o != null && o.Static_ObjectID == staticID)
							{
								readObject = o;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.LoadMod(v.Value);
						}
						else
						{
							if (sr.Exists("Ingredients"))
							{
								readObject = new clIngredientPropertyType();
								readObject.LoadMod(v.Value);
								this.Ingredients.Add(readObject);
						if (v.Value.Exists("StaticObjectID"))
						{
							readObject.clIngredientPropertyType_ObjectID = v.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[readObject.clIngredientPropertyType_ObjectID] = readObject;
							ClassCreator.AllStaticObjects[readObject.clIngredientPropertyType_ObjectID] = readObject;
						}
							}
						}
					}
				}
			}
			//Item
			if (sr.Exists("Item"))
			{
				// Item and Creature follow the same ValueID or in-place rules as Knowledge.
				obj = sr.ReadObject("Item");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						objectID = obj.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Item = ClassCreator.AllStaticObjects[objectID] as clItemType;
					}
					else
					{
						this.Item.LoadMod(obj);
					}
				}
			}
			//Creature
			if (sr.Exists("Creature"))
			{
				obj = sr.ReadObject("Creature");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						objectID = obj.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Creature = ClassCreator.AllStaticObjects[objectID] as CreatureType;
					}
					else
					{
						this.Creature.LoadMod(obj);
					}
				}
			}
			//Events
			el = sr.ReadObject("Events");
			if (el != null)
			{
				foreach (var v in el.Fields)
				{
					long staticID = 0;
					if (v.Value.Exists("StaticObjectID")) staticID = v.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clEventType readObject = null;
						foreach (var o in Events)
						{
							if (o != null && o.Static_ObjectID == staticID)
							{
								readObject = o;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.LoadMod(v.Value);
						}
						else
						{
							if (sr.Exists("Events"))
							{
								readObject = new clEventType();
								readObject.LoadMod(v.Value);
								this.Events.Add(readObject);
						if (v.Value.Exists("StaticObjectID"))
						{
							readObject.clEventType_ObjectID = v.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[readObject.clEventType_ObjectID] = readObject;
							ClassCreator.AllStaticObjects[readObject.clEventType_ObjectID] = readObject;
						}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// [en]: Init object mod 
		/// [ru]: Инициализация через мод объекта. 
		/// </summary>
		public override void InitMod(string data)
		{
			// The same parse, apply and free steps as LoadMod(string), but applying InitMod.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem el = sr.RootObject.ReadObject("clSpell");
					try
					{
						if (el != null && el.Fields != null && el.Fields.Count > 0)
						{
							InitMod(el);
						}
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// [en]: Init object mod 
		/// [ru]: Инициализация через мод объекта. 
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			// Narrower than LoadMod: ID and the int fields are not touched, list entries are only
			// passed to existing entries with a matching StaticObjectID (nothing is appended or
			// registered), and Knowledge, Item and Creature change only through a ValueID
			// reference.
			if (sr == null) return;
			int hash = 0;
			long objectID = 0;
			ReadItem obj = null;
			ReadItem el = null;
			//AbItems
			el = sr.ReadObject("AbItems");
			if (el != null)
			{
				foreach (var v in el.Fields)
				{
					long staticID = 0;
					if (v.Value.Exists("StaticObjectID")) staticID = v.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clAbilityItem readObject = null;
						foreach (var o in AbItems)
						{
							if (o != null && o.Static_ObjectID == staticID)
							{
								readObject = o;
								break;
							}
						}
						// An entry with no matching static ID in the current list is ignored.
						if (readObject != null)
						{
							readObject.InitMod(v.Value);
						}
					}
				}
			}
			//Knowledge
			if (sr.Exists("Knowledge"))
			{
				obj = sr.ReadObject("Knowledge");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						objectID = obj.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Knowledge = ClassCreator.AllStaticObjects[objectID] as clKnowledgeType;
					}
				}
			}
			//Ingredients
			el = sr.ReadObject("Ingredients");
			if (el != null)
			{
				foreach (var v in el.Fields)
				{
					long staticID = 0;
					if (v.Value.Exists("StaticObjectID")) staticID = v.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clIngredientPropertyType readObject = null;
						foreach (var o in Ingredients)
						{
							if (o != null && o.Static_ObjectID == staticID)
							{
								readObject = o;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.InitMod(v.Value);
						}
					}
				}
			}
			//Item
			if (sr.Exists("Item"))
			{
				obj = sr.ReadObject("Item");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						objectID = obj.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Item = ClassCreator.AllStaticObjects[objectID] as clItemType;
					}
				}
			}
			//Creature
			if (sr.Exists("Creature"))
			{
				obj = sr.ReadObject("Creature");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						objectID = obj.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Creature = ClassCreator.AllStaticObjects[objectID] as CreatureType;
					}
				}
			}
			//Events
			el = sr.ReadObject("Events");
			if (el != null)
			{
				foreach (var v in el.Fields)
				{
					long staticID = 0;
					if (v.Value.Exists("StaticObjectID")) staticID = v.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clEventType readObject = null;
						foreach (var o in Events)
						{
							if (o != null && o.Static_ObjectID == staticID)
							{
								readObject = o;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.InitMod(v.Value);
						}
					}
				}
			}
		}
		/// <summary>
		/// [en]: Serialize object to Net-String 
		/// [ru]: Сериализация объекта в Net-строку. 
		/// </summary>
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to clSpell; the text is built in a new writer and
			// returned as a string.
			if (tag_name == "") tag_name = "clSpell";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// [en]: Serialize object to Net-String 
		/// [ru]: Сериализация объекта в Net-строку. 
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clSpell";
			if (sw == null) sw = new GStringWriter();
			// The object opens with the tag name and ClassFormatID, so Deserialize(string, ...)
			// reads fields only when that ID matches.
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", ClassFormatID);
			//ID
			sw.WriteField("ID", this.ID);
			//AbItems
			if (this.AbItems != null)
			{
				// A list is a nested object with a Count field and, per non-null entry, either an
				// ObjectID field for static objects or a Hash field. A null entry writes nothing,
				// so Deserialize leaves that index null.
				sw.WriteObject("AbItems");
			sw.WriteField("Count", AbItems.Count);
				for(int k=0;k<AbItems.Count;k++)
				{
					if (AbItems[k] != null)
					{
						if (AbItems[k].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems["+k+"].ObjectID", AbItems[k].clAbilityItem_ObjectID);
						}
						else
						{
							// The hash code is always written, but the body is written under the
							// entry's name only the first time this writer's ObjSet sees that hash
							// code.
							sw.WriteField("AbItems["+k+"].Hash", AbItems[k].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[k].GetHashCode()))
							{
								AbItems[k].Serialize(sw, "AbItems["+k+"]");
								sw.ObjSet.Add(AbItems[k].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			//Knowledge
			if (this.Knowledge != null)
			{
				// A single reference writes Knowledge.ObjectID for a static object, otherwise
				// Knowledge.Hash plus, the first time that hash is seen, the body under Knowledge;
				// a null Knowledge writes no field.
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					sw.WriteField("Knowledge.ObjectID", Knowledge.clKnowledgeType_ObjectID);
				}
				else
				{
					sw.WriteField("Knowledge.Hash", Knowledge.GetHashCode());
					if (!sw.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						Knowledge.Serialize(sw, "Knowledge");
						sw.ObjSet.Add(Knowledge.GetHashCode());
					}
				}
			}
			//EnergyCost
			sw.WriteField("EnergyCost", this.EnergyCost);
			//Upkeep
			sw.WriteField("Upkeep", this.Upkeep);
			//CastTime
			sw.WriteField("CastTime", this.CastTime);
			//Ingredients
			if (this.Ingredients != null)
			{
				// The int fields above are written even when zero, unlike Save(FileStringSaver,
				// ...), which omits zero values.
				sw.WriteObject("Ingredients");
			sw.WriteField("Count", Ingredients.Count);
				for(int k=0;k<Ingredients.Count;k++)
				{
					if (Ingredients[k] != null)
					{
						if (Ingredients[k].clIngredientPropertyType_ObjectID != 0)
						{
							sw.WriteField("Ingredients["+k+"].ObjectID", Ingredients[k].clIngredientPropertyType_ObjectID);
						}
						else
						{
							sw.WriteField("Ingredients["+k+"].Hash", Ingredients[k].GetHashCode());
							if (!sw.ObjSet.Contains(Ingredients[k].GetHashCode()))
							{
								Ingredients[k].Serialize(sw, "Ingredients["+k+"]");
								sw.ObjSet.Add(Ingredients[k].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Ingredients");
			}
			//Item
			if (this.Item != null)
			{
				if (Item.clItemType_ObjectID != 0)
				{
					sw.WriteField("Item.ObjectID", Item.clItemType_ObjectID);
				}
				else
				{
					sw.WriteField("Item.Hash", Item.GetHashCode());
					if (!sw.ObjSet.Contains(Item.GetHashCode()))
					{
						Item.Serialize(sw, "Item");
						sw.ObjSet.Add(Item.GetHashCode());
					}
				}
			}
			//Creature
			if (this.Creature != null)
			{
				if (Creature.CreatureType_ObjectID != 0)
				{
					sw.WriteField("Creature.ObjectID", Creature.CreatureType_ObjectID);
				}
				else
				{
					sw.WriteField("Creature.Hash", Creature.GetHashCode());
					if (!sw.ObjSet.Contains(Creature.GetHashCode()))
					{
						Creature.Serialize(sw, "Creature");
						sw.ObjSet.Add(Creature.GetHashCode());
					}
				}
			}
			//Events
			if (this.Events != null)
			{
				sw.WriteObject("Events");
			sw.WriteField("Count", Events.Count);
				for(int k=0;k<Events.Count;k++)
				{
					if (Events[k] != null)
					{
						if (Events[k].clEventType_ObjectID != 0)
						{
							sw.WriteField("Events["+k+"].ObjectID", Events[k].clEventType_ObjectID);
						}
						else
						{
							sw.WriteField("Events["+k+"].Hash", Events[k].GetHashCode());
							if (!sw.ObjSet.Contains(Events[k].GetHashCode()))
							{
								Events[k].Serialize(sw, "Events["+k+"]");
								sw.ObjSet.Add(Events[k].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Events");
			}
			// The closing tag must match the opening tag_name for the reader to build one element
			// from this output.
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// [en]: Deserialize object from Net-String 
		/// [ru]: Десериализация объекта из Net-строки. 
		/// </summary>
		public static clSpell Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when the text has no root or no element with the tag that has fields;
			// the root is freed in the finally block on every path.
			if (tag_name == "") tag_name = "clSpell";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem el = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (el != null && el.Fields != null && el.Fields.Count > 0)
						{
							clSpell obj = new clSpell();
							long cid = el.ReadInt64("ClassID");
							// A ClassID different from ClassFormatID still returns a new spell,
							// holding only what its constructor and field initializers set.
							if (cid == ClassFormatID) obj.Deserialize(el, isStatic);
							return obj;
						}
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// [en]: Deserialize object from ReadItem 
		/// [ru]: Десериализация объекта из ReadItem. 
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// The lists are reset to new empty ones and the single references to null before
			// reading, so a list or reference absent from the input ends up empty. A null sr
			// leaves the spell in that reset state with its other fields unchanged.
			AbItems = new List<clAbilityItem>();
			Knowledge = null;
			Ingredients = new List<clIngredientPropertyType>();
			Item = null;
			Creature = null;
			Events = new List<clEventType>();
			if (sr != null)
			{
				int hash = 0;
				long objectID = 0;
				ReadItem el = null;
				// Only with isStatic does the spell take the stored StaticObjectID; it is
				// registered in AllStaticObjects unless the ID is 0 or already taken, in which
				// case the earlier registration stays.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					this.clSpell_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clSpell_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clSpell_ObjectID))
						ClassCreator.AllStaticObjects[clSpell_ObjectID] = this;
				}
				//ID
				this.ID = sr.ReadInt64("ID");
				//AbItems
				el = sr.ReadObject("AbItems");
				if (el != null)
				{
			// The list is pre-sized with Count null slots; an index with no ObjectID, entry or
			// Hash field stays null, matching the writer skipping null entries.
			int count = el.ReadInt32("Count");
			AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for (int k = 0; k < count; k++)
					{
						if (el.Exists("AbItems[" + k + "].ObjectID"))
						{
							objectID = el.ReadInt64("AbItems[" + k + "].ObjectID");
							// A static entry resolves through ClassCreator.StaticObjects; an ID
							// that is 0 or unregistered leaves the slot null.
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.AbItems[k] = ClassCreator.StaticObjects[objectID] as clAbilityItem;
						} else if (el.Exists("AbItems[" + k + "]") || el.Exists("AbItems[" + k + "].Hash"))
						{
							// Other entries first look up their hash in the string reader's object
							// table, which is shared by the whole parse, so an object written once
							// is reused by every later mention.
							hash = el.ReadInt32("AbItems[" + k + "].Hash");
							if (hash != 0 && el.StringReader.Exists(hash)) {
								this.AbItems[k] = (clAbilityItem)el.StringReader.Objects[hash];
							}
							else {
								// On a miss, a new object is built from the nested element, and
								// only then stored under the hash for later entries; a hash of 0
								// is never stored.
								this.AbItems[k] = new clAbilityItem();
								ReadItem r = el.ReadObject("AbItems[" + k + "]");
								this.AbItems[k].Deserialize(r, isStatic);
if (hash != 0) el.StringReader.Objects[hash] = this.AbItems[k];
							}
						}
					}
				}
				//Knowledge
            if (sr.Exists("Knowledge.ObjectID"))
            {
				// Knowledge, Item and Creature resolve a single reference in the same order:
				// ObjectID through ClassCreator.StaticObjects, then a hash already in the object
				// table, then a new object read from the nested element.
				objectID = sr.ReadInt64("Knowledge.ObjectID");
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.Knowledge = ClassCreator.StaticObjects[objectID] as clKnowledgeType;
            }
				else if (sr.Exists("Knowledge") || sr.Exists("Knowledge.Hash"))
				{
					hash = sr.ReadInt32("Knowledge.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						this.Knowledge = (clKnowledgeType)sr.StringReader.Objects[hash];
					}
					else {
						this.Knowledge = new clKnowledgeType();
						ReadItem r = sr.ReadObject("Knowledge");
						this.Knowledge.Deserialize(r, isStatic);
if (hash != 0) sr.StringReader.Objects[hash] = this.Knowledge;
					}
				}
				//EnergyCost
				this.EnergyCost = sr.ReadInt32("EnergyCost");
				//Upkeep
				this.Upkeep = sr.ReadInt32("Upkeep");
				//CastTime
				this.CastTime = sr.ReadInt32("CastTime");
				//Ingredients
				el = sr.ReadObject("Ingredients");
				// Ingredients and Events follow the same pre-sized list steps as AbItems, each
				// with its own entry names.
				if (el != null)
				{
			int count = el.ReadInt32("Count");
			Ingredients = new List<clIngredientPropertyType>(new clIngredientPropertyType[count]);
					for (int k = 0; k < count; k++)
					{
						if (el.Exists("Ingredients[" + k + "].ObjectID"))
						{
							objectID = el.ReadInt64("Ingredients[" + k + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.Ingredients[k] = ClassCreator.StaticObjects[objectID] as clIngredientPropertyType;
						} else if (el.Exists("Ingredients[" + k + "]") || el.Exists("Ingredients[" + k + "].Hash"))
						{
							hash = el.ReadInt32("Ingredients[" + k + "].Hash");
							if (hash != 0 && el.StringReader.Exists(hash)) {
								this.Ingredients[k] = (clIngredientPropertyType)el.StringReader.Objects[hash];
							}
							else {
								this.Ingredients[k] = new clIngredientPropertyType();
								ReadItem r = el.ReadObject("Ingredients[" + k + "]");
								this.Ingredients[k].Deserialize(r, isStatic);
if (hash != 0) el.StringReader.Objects[hash] = this.Ingredients[k];
							}
						}
					}
				}
				//Item
            if (sr.Exists("Item.ObjectID"))
            {
				objectID = sr.ReadInt64("Item.ObjectID");
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.Item = ClassCreator.StaticObjects[objectID] as clItemType;
            }
				else if (sr.Exists("Item") || sr.Exists("Item.Hash"))
				{
					hash = sr.ReadInt32("Item.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						this.Item = (clItemType)sr.StringReader.Objects[hash];
					}
					else {
						this.Item = new clItemType();
						ReadItem r = sr.ReadObject("Item");
						this.Item.Deserialize(r, isStatic);
if (hash != 0) sr.StringReader.Objects[hash] = this.Item;
					}
				}
				//Creature
            if (sr.Exists("Creature.ObjectID"))
            {
				objectID = sr.ReadInt64("Creature.ObjectID");
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.Creature = ClassCreator.StaticObjects[objectID] as CreatureType;
            }
				else if (sr.Exists("Creature") || sr.Exists("Creature.Hash"))
				{
					hash = sr.ReadInt32("Creature.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						this.Creature = (CreatureType)sr.StringReader.Objects[hash];
					}
					else {
						this.Creature = new CreatureType();
						ReadItem r = sr.ReadObject("Creature");
						this.Creature.Deserialize(r, isStatic);
if (hash != 0) sr.StringReader.Objects[hash] = this.Creature;
					}
				}
				//Events
				el = sr.ReadObject("Events");
				if (el != null)
				{
			int count = el.ReadInt32("Count");
			Events = new List<clEventType>(new clEventType[count]);
					for (int k = 0; k < count; k++)
					{
						if (el.Exists("Events[" + k + "].ObjectID"))
						{
							objectID = el.ReadInt64("Events[" + k + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.Events[k] = ClassCreator.StaticObjects[objectID] as clEventType;
						} else if (el.Exists("Events[" + k + "]") || el.Exists("Events[" + k + "].Hash"))
						{
							hash = el.ReadInt32("Events[" + k + "].Hash");
							if (hash != 0 && el.StringReader.Exists(hash)) {
								this.Events[k] = (clEventType)el.StringReader.Objects[hash];
							}
							else {
								this.Events[k] = new clEventType();
								ReadItem r = el.ReadObject("Events[" + k + "]");
								this.Events[k].Deserialize(r, isStatic);
if (hash != 0) el.StringReader.Objects[hash] = this.Events[k];
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
