/*
 * Tracks the conditions on the Parent character and moves them through their lifetime. Add creates
 * a condition on Parent.Conditions or merges it into an existing one, then logs it, handles
 * knowledge discovery and spawns symptom children; it can also move the new condition straight
 * into Healed when an immune ability script runs. ConditionProgress runs one tick: it counts down
 * TimeLeft on active and healed conditions, removes expired active ones and sends expired healed
 * ones to Return. Heal, Return and Remove move conditions between Parent.Conditions and Healed and
 * recheck mood, and Parent must be assigned before any of these run. The rest saves and loads ID,
 * AbItems and Healed in positional binary, field-tagged binary, item-stream and tagged string
 * forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
	public class clConditionSystem : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Runs the static OnObjectCreated hook, when one is set, for each instance built here.
		/// This includes the instances made by DeserializeObject and DeserializeObjectVersionSafe.
		/// The copy constructor does not run the hook.
		/// </summary>
		public clConditionSystem()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		#region User Variables
		/// <summary>
		/// Holds conditions that are suppressed rather than removed. Heal moves a condition here
		/// and sets its TimeLeft to an immunity duration. ConditionProgress counts that down and
		/// calls Return when it reaches zero. Remove also looks here when a condition is not
		/// active.
		/// </summary>
		public clList<clCondition>  Healed             = new clList<clCondition>();
		#endregion User Variables
		public static Action<clConditionSystem>  OnObjectCreated;
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Passes false for goInDeep whatever the caller asked, and adds no fields of its own.
			base.GetFieldList(list, false);
		}
		
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clConditionSystem()
		{
		}
		#region Gen code
		
		#region Gen class fields
		/// <summary>
		/// The character whose Conditions list every gameplay method reads and edits; none of them
		/// checks it for null. No save or serialize path below writes it.
		/// </summary>
		public clCharacter  Parent  { get; set; }
		#endregion Gen class fields
		/// <summary>
		/// The static object ID reported by Static_ObjectID. Only Deserialize sets it, and only
		/// when isStatic is true and the data has a StaticObjectID.
		/// </summary>
		public long clConditionSystem_ObjectID;
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID
		{
			get { return clConditionSystem_ObjectID; }
		}
		#region Public methods
		/// <summary>
		/// Returns the condition now in force: a fresh one, an existing one that was merged into,
		/// or null when Evolve cancels the add.
		/// </summary>
		public clCondition  Add(clConditionType conditionType, int power = 0)
		{		
			
			// Read before Evolve runs, because Evolve can adjust time through ref and the new
			// condition takes this value.
			int time = conditionType.Time;
			
			// A power of zero means the type's default, so a caller cannot ask for an explicit
			// zero power.
			if (power == 0)
			{				
				power = conditionType.Power;								
			}

			// Symptom-group types skip both evolution and merging, so each symptom add creates its
			// own condition object.
			if (conditionType.ConditionGroup != GameData.ConditionGroups_Obj.Symptom)
			{
				if (conditionType.Evolve != null)
				{
					// Evolve may hand back a different type for this character and change time. A
					// null result cancels the add, with no logging or list change.
					conditionType = conditionType.Evolve.Evolve(conditionType, Parent, ref time);

					if (conditionType == null)
					{
						return null;
					}
				}

				// When a type does not allow several copies, the loop looks for an active
				// condition of the same type to reuse.
				if (conditionType.MultiCopy == false)
				{
					foreach (clCondition cond in Parent.Conditions)
					{
						if (cond.ConditionType == conditionType)
						{
							// A type with Time 0 has no countdown, so its power stacks. For
							// example, an existing Power of 2 plus an added 3 gives 5, and no new
							// condition is made.
							if (conditionType.Time == 0)
							{
								cond.Power += power;
								return cond;
							}
							else if (cond.TimeLeft <= conditionType.Time)
							{
								cond.TimeLeft = conditionType.Time;
								return cond;
							}
						}
					}
				}
			}

			// A new condition carries the possibly evolved time and power and is stamped with the
			// current SM.Time.
			clCondition condition = new clCondition();

			condition.ConditionType = conditionType;
			condition.TimeLeft = time;
			condition.StartingTime = SM.Time;
			condition.Power = power;

			// Only visible, log-enabled and non-hidden types get a log block. Inside a tower the
			// block goes to the shared game log with Parent added at the front. A power of 0 is
			// shown as 1.
			if (conditionType.ConditionGroup.SendToLog && conditionType.ConditionGroup.Visible && conditionType.Hidden == false)
			{
				if (Parent.IsInTower() == false)
					Parent.AddLogBlock(new object[] { GameData.LogBlockTypes_Obj.Condition, conditionType, power == 0 ? 1 : power });
				else
				SM.GameLog.AddLogBlock(new object[] { Parent, GameData.LogBlockTypes_Obj.Condition, conditionType, power == 0 ? 1 : power });
			}
			else
			{
				// Every other type gets a plain text log line with the character's name and the
				// type name.
				Log.AddLog(Parent.Name + " получает состояние: " + conditionType.Name);
			}

			// A type with no knowledge entry, or one that cannot be researched, is shown fully at
			// once.
			if (conditionType.Knowledge == null || conditionType.Knowledge.NotResearchable) 
			{
				condition.Visibility = eVisibility.Visible;
			}
			else
			{
				// Knowledge with a Level above 0 counts as known. A null result or Level 0 leaves
				// the condition partly explored and calls AddKnowledge.
				clKnowledge knowledge = MainLogic.GetKnowledge(conditionType.Knowledge);

				if (knowledge != null && knowledge.Level > 0)
				{
					condition.Visibility = eVisibility.Visible;
				}
				else
				{
					condition.Visibility = eVisibility.PartiallyExplored;
					
					Log.AddLog("Unknown disease!");

					MainLogic.AddKnowledge(conditionType.Knowledge);

					// An existing knowledge record logs its research progress. Without a record,
					// the entry is logged as newly discovered with a value of 1.
					if (knowledge != null)
					{
						Parent.AddLogBlock(new object[] { GameData.LogIcons_Obj.ResearchProgress, 
							conditionType.Knowledge, knowledge.Progress });
					}
					else
					{
						Parent.AddLogBlock(new object[] { GameData.LogIcons_Obj.KnowledgeDiscovered, 
							conditionType.Knowledge, 1 });
					}
				}
			}
			
			// Each heal method of a symptom becomes a suggestion on Parent's current quest.
			if (conditionType.ConditionGroup == GameData.ConditionGroups_Obj.Symptom)
			{				
				foreach (clAbility ability in conditionType.HealMethods)
				{					
					SuggestionLogic.CreateSuggestion(ability, Parent.Quest, null);
				}
			}		
			
			// The condition must be in Parent.Conditions before the immunity check below, because
			// Heal removes it from that list.
			Parent.Conditions.Add(condition);			
						
			// Conditions in the CurrentMood group do not trigger a mood recheck. This applies the
			// same way in Remove, Heal and Return.
			if (conditionType.ConditionGroup != GameData.ConditionGroups_Obj.CurrentMood)
				Parent.CheckMoodCondition();

			// In a self-healing group, the first immune ability for which Parent has a run script
			// heals the condition straight away. It is moved into Healed and returned early, so
			// its symptoms are never spawned.
			if (condition.ConditionType.ConditionGroup.SelfHeal 
				&& conditionType.ImmuneMethods.Count > 0)
			{
				foreach (clAbility ability in conditionType.ImmuneMethods)
				{
					var scripts = Parent.GetRunScriptsList(ability);

					if (scripts.Count > 0)
					{
						Heal(condition, scripts[0]);

						return condition;
					}
				}	
			}

			// Each listed symptom is added as a child through ConditionProgress(condition).
			if (condition.ConditionType.Symptoms.Count > 0)
			{
				ConditionProgress(condition);
			}

			return condition;
		}
		
		/// <summary>
		/// Removes an active condition together with its children, or drops a condition from
		/// Healed. A condition found in neither list is ignored, with no log and no mood check.
		/// </summary>
		public void  Remove(clCondition condition, bool bWriteLog = true)
		{
			if (Parent.Conditions.Contains(condition) == false)
			{
				if (Healed.Contains(condition))
				{
					Healed.Remove(condition);
				}
				else
				{
					return;
				}
			}
			else
			{
				Parent.Conditions.Remove(condition);

				// Children are removed without logging. The loop runs backwards, and the i < Count
				// guard keeps the index valid if the list shrinks during the nested calls.
				for (int i = condition.ChildCond.Count - 1; i >= 0; i--)
				{
					if (i < condition.ChildCond.Count)
					{
						Remove(condition.ChildCond[i], false);
					}
				}
			}

			// A power of -1 in the log block marks a removal.
			if (bWriteLog && condition.ConditionType.ConditionGroup.SendToLog)
			{

				// The block goes to Parent's own log when Parent is outside a tower, or when this
				// condition is the goal of Parent's Heal quest. Otherwise it goes to the shared
				// game log.
				if (Parent.IsInTower() == false ||
					(Parent.Quest != null && Parent.Quest.QuestType == GameData.QuestTypes_Obj.Heal &&
										Parent.Quest.Goal == condition))
					Parent.AddLogBlock(new object[] {GameData.LogBlockTypes_Obj.Condition, 
						condition.ConditionType, -1});
				else
					SM.GameLog.AddLogBlock(new object[] { Parent, GameData.LogBlockTypes_Obj.Condition,
						condition.ConditionType, -1 });
			}

			if (condition.ConditionType.ConditionGroup != GameData.ConditionGroups_Obj.CurrentMood)
				Parent.CheckMoodCondition();
		}

		/// <summary>
		/// Removes every active condition of the given type, with logging. The backward loop and
		/// guard are needed because each Remove can also drop child conditions at other indices.
		/// </summary>
		public void Remove(clConditionType conditionType)
		{
			for (int i = Parent.Conditions.Count - 1; i >= 0; i--)
			{
				if (i < Parent.Conditions.Count)
				{
					if (Parent.Conditions[i].ConditionType == conditionType)
					{
						Remove(Parent.Conditions[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Moves a condition from Parent.Conditions into Healed for a time set by the healing
		/// ability. Its children in ChildCond stay active.
		/// </summary>
		public void  Heal(clCondition healedCondition, clAbilityMod ability)
		{
			int duration = 0;
			
			// The duration comes from the effect that owns the ability mod. When the owner is not
			// an effect, it comes from the ability item.
			clEffect effect = ability.Owner as clEffect;
			
			if (effect != null)
			{
				duration = effect.Duration;
			}					
			else
			{
				duration = ability.AbilityItem.Duration;
			}	
						
			// A duration of zero falls back to the item's Power. For example, a Duration of 0 with
			// a Power of 4 keeps the condition in Healed for 4 ticks.
			if (duration == 0)
			{
				duration = ability.AbilityItem.Power;
			}
			
			// The heal is logged with the Defense icon and a value of 0, in Parent's log or,
			// inside a tower, in the shared game log.
			if(Parent.IsInTower() == false)
				Parent.AddLogBlock(new object[] { GameData.LogBlockTypes_Obj.Condition, 
				GameData.LogIcons_Obj.Defense, healedCondition.ConditionType, 0 });
			else
				SM.GameLog.AddLogBlock(new object[] { Parent, GameData.LogBlockTypes_Obj.Condition,
				GameData.LogIcons_Obj.Defense, healedCondition.ConditionType, 0 });
				
			Parent.Conditions.Remove(healedCondition);	

			healedCondition.TimeLeft = duration;
			
			Healed.Add(healedCondition);

			if (healedCondition.ConditionType.ConditionGroup != GameData.ConditionGroups_Obj.CurrentMood)
				Parent.CheckMoodCondition();
		}
		
		/// <summary>
		/// Called when a healed condition's timer runs out. If any immune ability still has a run
		/// script, the timer is re-armed and the condition stays in Healed. Otherwise the condition
		/// becomes active again.
		/// </summary>
		public void  Return(clCondition healedCondition)
		{
			foreach (clAbility ability in healedCondition.ConditionType.ImmuneMethods)
			{
				var scripts = Parent.GetRunScriptsList(ability);

				if (scripts.Count > 0)
				{
					int duration = 0;

					// The new TimeLeft is the owning effect's Duration, or 0 when the owner is not
					// an effect.
					clEffect effect = scripts[0].Owner as clEffect;

					if (effect != null)
					{
						duration = effect.Duration;
					}

					healedCondition.TimeLeft = duration;

					return;
				}
			}

			// The return is logged like a fresh add, using the type's default Power, with 0 shown
			// as 1.
			int power = healedCondition.ConditionType.Power;

			if (Parent.IsInTower() == false)
				Parent.AddLogBlock(new object[] { GameData.LogBlockTypes_Obj.Condition, healedCondition.ConditionType, power == 0 ? 1 : power });
			else
				SM.GameLog.AddLogBlock(new object[] { Parent, GameData.LogBlockTypes_Obj.Condition, healedCondition.ConditionType, power == 0 ? 1 : power });
			
			Healed.Remove(healedCondition);	
						
			// A TimeLeft of 0 means ConditionProgress will not count the returned condition down.
			// It stays active until something removes it.
			healedCondition.TimeLeft = 0;
			
			Parent.Conditions.Add(healedCondition);

			if (healedCondition.ConditionType.ConditionGroup != GameData.ConditionGroups_Obj.CurrentMood)
				Parent.CheckMoodCondition();
		}
		
		/// <summary>
		/// Runs one tick for every active and healed condition.
		/// </summary>
		public void  ConditionProgress()
		{
			// The loop runs backwards with a bounds guard because Remove can also delete child
			// conditions, which shortens the list by more than one.
			for (int i = Parent.Conditions.Count - 1; i >= 0; i--)
			{
				if (i < Parent.Conditions.Count)
				{
					// A TimeLeft of 0 marks an untimed condition, which is skipped. A timed one at
					// 1 drops to 0 and is removed in this tick, with logging and its children.
					if (Parent.Conditions[i].TimeLeft > 0)
					{
						Parent.Conditions[i].TimeLeft -= 1;
						
						if (Parent.Conditions[i].TimeLeft == 0)
						{
							Remove(Parent.Conditions[i]);

							// A removed entry gets no treatment countdown, and the skip also
							// avoids reading a slot that has just been cleared.
							continue;
						}
					}

					// TreatmentTime counts down on its own and stops at zero. It never removes
					// anything.
					if (Parent.Conditions[i].TreatmentTime > 0)
					{
						Parent.Conditions[i].TreatmentTime -= 1;
					}
				}
			}

			// Healed entries count down the same way. At zero, Return either re-arms them or moves
			// them out of Healed, which is why this loop also runs backwards.
			for (int i = Healed.Count - 1; i >= 0; i--)
			{
				if (i < Healed.Count)
				{
					if (Healed[i].TimeLeft > 0)
					{
						Healed[i].TimeLeft -= 1;
						
						if (Healed[i].TimeLeft == 0)
						{
							Return(Healed[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds every symptom listed on the condition's type with its default power, and links each
		/// result to this condition so Remove can cascade.
		/// </summary>
		public void ConditionProgress(clCondition condition)
		{
			
			foreach (clConditionProgression con in condition.ConditionType.Symptoms)
			{				
				clCondition cond = Add(con.Condition, 0);
				if (cond != null)
				{
					cond.ParentCond = condition;				
					// A TimeLeft of 0 keeps the child off the tick countdown, so it lasts until
					// its parent condition is removed.
					cond.TimeLeft = 0;
				}
				condition.ChildCond.Add(cond);
			}			
		}

		/// <summary>
		/// Lets the character try to treat each active condition by itself.
		/// </summary>
		public void SelfTreatment()
		{
			for (int i = Parent.Conditions.Count - 1; i >= 0; i--)
			{
				if (i < Parent.Conditions.Count)
				{
					clCondition cond = Parent.Conditions[i];

					// Immune methods are offered first. When Parent.MakeDecision returns true, the
					// heal methods are not tried for that condition.
					if (cond.ConditionType.ImmuneMethods.Count > 0 && 
						Parent.MakeDecision(cond.ConditionType.ImmuneMethods.Cast<IAbility>().ToList(), this))
						continue;

					// Heal methods are offered only for self-healing groups. The backward loop and
					// guard protect the index in case a decision changes the list.
					if (cond.ConditionType.ConditionGroup.SelfHeal &&
						cond.ConditionType.HealMethods.Count > 0 && 
						Parent.MakeDecision(cond.ConditionType.HealMethods.Cast<IAbility>().ToList(), this))
						continue;
				}
			}
		}
		#endregion Public methods
		#region Fields reading
		/// <summary>
		/// Maps a field key to the reader for that field. The static constructor registers each
		/// field under both keys that SerializeBinVersionSafe writes, so a saved field can be
		/// matched by either key.
		/// </summary>
		private static Dictionary<string, DReadclConditionSystemField>  ReadField = 
			new Dictionary<string, DReadclConditionSystemField>();
		#endregion Fields reading
		#region Default constructor & Copy from & Clone
		static clConditionSystem()
		{
			// Each reader decodes one field payload of the version-safe format, in the same
			// encoding SerializeBinVersionSafe uses.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clConditionSystem obj) =>
			{
				 obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br, clConditionSystem obj) =>
			{
				// A count of -1 means a null list. In each element, -1 means null, -2 is followed
				// by a static object ID, and any other value is an object key.
				int cnt = 0; int objType = 0; 
				
				cnt = br.ReadInt32();
				
				if (cnt == -1) obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					
					for (int i = 0; i < cnt; i++)
					{
						objType = br.ReadInt32();
						
						if (objType == -1) obj.AbItems.Add(null);
						else if (objType == -2)
						{
							long StaticID = br.ReadInt64();
							
							// An unknown or zero static ID still adds a null, so the list keeps
							// its saved length and indices.
							if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) obj.AbItems.Add((clAbilityItem) ClassCreator.StaticObjects[StaticID]);
							else obj.AbItems.Add(null);
						}
						else
						{
							// An object key seen before in this reader gives back the same
							// instance, so shared references stay shared.
							if (br.ContainReadObject(objType)) obj.AbItems.Add(br.GetReadObject(objType) as clAbilityItem);
							else 
							{
								clAbilityItem readObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;

								if (readObj != null)
								{
									// The new object is registered before its body is read, so a
									// later reference to the same key inside that body finds it.
									br.AddToReadObject(objType, readObj);
									readObj.DeserializeBinVersionSafe(br);
								}

								obj.AbItems.Add(readObj);
							}
						}
					}
				}
			};
			ReadField[Utils.GetHash("Healed", "clList<clCondition>")] = ReadField[Utils.GetHash(7963859102639040336L, 7836954027538511610L)] = (GBufferReader br, clConditionSystem obj) =>
			{
				int cnt = 0; int objType = 0; 
				
				cnt = br.ReadInt32();
				
				if (cnt == -1) obj.Healed = null;
				else
				{
					obj.Healed = new clList<clCondition>();
					
					for (int i = 0; i < cnt; i++)
					{
						objType = br.ReadInt32();
						
						if (objType == -1) obj.Healed.Add(null);
						else if (objType == -2)
						{
							long StaticID = br.ReadInt64();
							
							if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) obj.Healed.Add((clCondition) ClassCreator.StaticObjects[StaticID]);
							else obj.Healed.Add(null);
						}
						else
						{
							if (br.ContainReadObject(objType)) obj.Healed.Add(br.GetReadObject(objType) as clCondition);
							else 
							{
								clCondition readObj = ClassCreator.Create(br.ReadString()) as clCondition;

								if (readObj != null)
								{
									br.AddToReadObject(objType, readObj);
									readObj.DeserializeBinVersionSafe(br);
								}

								obj.Healed.Add(readObj);
							}
						}
					}
				}
			};
		}

		/// <summary>
		/// A shallow copy: the lists are shared rather than duplicated, so a change made through
		/// either object is visible in both. A null source leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clConditionSystem obj)
		{
			if (obj == null) return;
			ID  =  obj.ID;
			AbItems  =  obj.AbItems;
			Healed  =  obj.Healed;
		}

		/// <summary>
		/// A copy that gets a fresh ID from Uin.NewUIN. Elements registered as static objects are
		/// shared, others are copied through their own copy constructors, and null lists and null
		/// elements are kept as they are. Parent and the static object ID are not copied, and the
		/// OnObjectCreated hook does not run.
		/// </summary>
		public clConditionSystem(clConditionSystem obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
    			AbItems = new List<clAbilityItem>();
    			for (int i = 0; i < obj.AbItems.Count; i++)
    			{
    				if (obj.AbItems[i] != null)
    				{
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);						
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else AbItems.Add(null);
    			}
			}
			else AbItems = null;
			if (obj.Healed != null)
			{
    			Healed = new clList<clCondition>();
    			for (int i = 0; i < obj.Healed.Count; i++)
    			{
    				if (obj.Healed[i] != null)
    				{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Healed[i].Static_ObjectID))
						{
							Healed.Add(obj.Healed[i]);						
						}
						else
						{
							Healed.Add(new clCondition(obj.Healed[i]));
						}
					}
					else Healed.Add(null);
    			}
			}
			else Healed = null;
		}
		public override void Clear()
		{
			// Healed is emptied in place, so any other holder of the same list, such as a CopyFrom
			// target, sees it empty too.
			if (Healed != null) { Healed.Clear(); }
			base.Clear();
		}
		public clConditionSystem Clone()
		{
			return new clConditionSystem(this);
		}
		#endregion Default constructor & Copy from & Clone
		#region SerializeBin
		
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		public override byte[] SerializeBin()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				
				return bw.ToArray();
			}			
		}
		
		public override byte[] SerializeBinZip()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				
				return Utils.CompressData(bw.ToArray());
			}			
		}
		
		/// <summary>
		/// The positional layout is: type name, ID, then for each list its count (or -1 for null)
		/// and its elements. DeserializeBin must read these in exactly this order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clConditionSystem");
    		bw.Write((long) ID);
    		if (AbItems == null) bw.Write((int) -1);
    		else
    		{
    			bw.Write((int) AbItems.Count);
    			
    			for (int i = 0; i < AbItems.Count; i++)
    			{
    				// Each element is written as -1 for null, as -2 plus the static ID for a
    				// static object, or as its HashID.
    				if (AbItems[i] == null) bw.Write((int) -1);
    				else if (AbItems[i].Static_ObjectID != 0)
    				{
    					 bw.Write((int) -2); 
    					 bw.Write((long) AbItems[i].Static_ObjectID);
    				}
    				else
    				{
    					int objHashID = AbItems[i].HashID;
    					
    					bw.Write(objHashID);
    					
    					// An object's body follows its HashID only the first time this writer
    					// meets it. Later occurrences are the bare key, which the reader resolves
    					// through ContainReadObject.
    					if (!bw.ContainSavedObject(objHashID))
    					{
    						bw.AddToSaveObject(objHashID);

							AbItems[i].SerializeBin(bw);
						}
    				}
    			}
    		}
    		if (Healed == null) bw.Write((int) -1);
    		else
    		{
    			bw.Write((int) Healed.Count);
    			
    			for (int i = 0; i < Healed.Count; i++)
    			{
    				if (Healed[i] == null) bw.Write((int) -1);
    				else if (Healed[i].Static_ObjectID != 0)
    				{
    					 bw.Write((int) -2); 
    					 bw.Write((long) Healed[i].Static_ObjectID);
    				}
    				else
    				{
    					int objHashID = Healed[i].HashID;
    					
    					bw.Write(objHashID);
    					
    					if (!bw.ContainSavedObject(objHashID))
    					{
    						bw.AddToSaveObject(objHashID);

							Healed[i].SerializeBin(bw);
						}
    				}
    			}
    		}
		}
		
		#endregion SerializeBin
		#region SerializeBinVersionSafe
		
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		public override byte[] SerializeBinVersionSafe()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				
				return bw.ToArray();
			}			
		}
		
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				
				return Utils.CompressData(bw.ToArray());
			}			
		}
		
		/// <summary>
		/// The version-safe layout is: type name, field count, then for each field its numeric hash
		/// key, its name hash key, an end-position slot and the payload.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clConditionSystem");
			
			// This count must equal the number of field blocks written below, because the reader
			// runs exactly that many field reads.
			bw.Write((int) 3);
			
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
    		// A placeholder is written first. After the payload, the writer seeks back, stores the
    		// end position there and returns. For example, a slot written at position 40 with a
    		// payload ending at 52 ends up holding 52.
    		int pos = bw.Position;
    		bw.Write((int)pos);
    		bw.Write((long) ID);
    		int posto = bw.Position;
    		bw.Position = pos; bw.Write((int) posto); bw.Position = posto;
			
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
    		pos = bw.Position;
    		bw.Write((int)pos);
    		if (AbItems == null) bw.Write((int) -1);
    		else
    		{
    			bw.Write((int) AbItems.Count);
    			
    			for (int i = 0; i < AbItems.Count; i++)
    			{
    				if (AbItems[i] == null) bw.Write((int) -1);
    				else if (AbItems[i].Static_ObjectID != 0)
    				{
    					 bw.Write((int) -2); 
    					 bw.Write((long) AbItems[i].Static_ObjectID);
    				}
    				else
    				{
    					int objHashID = AbItems[i].HashID;
    					
    					bw.Write(objHashID);
    					
    					if (!bw.ContainSavedObject(objHashID))
    					{
    						bw.AddToSaveObject(objHashID);

							AbItems[i].SerializeBinVersionSafe(bw);
						}
    				}
    			}
    		}
    		posto = bw.Position;
    		bw.Position = pos; bw.Write((int) posto); bw.Position = posto;
			
			bw.Write(Utils.GetHash(7963859102639040336L, 7836954027538511610L));
			bw.Write(Utils.GetHash("Healed", "clList<clCondition>"));
    		pos = bw.Position;
    		bw.Write((int)pos);
    		if (Healed == null) bw.Write((int) -1);
    		else
    		{
    			bw.Write((int) Healed.Count);
    			
    			for (int i = 0; i < Healed.Count; i++)
    			{
    				if (Healed[i] == null) bw.Write((int) -1);
    				else if (Healed[i].Static_ObjectID != 0)
    				{
    					 bw.Write((int) -2); 
    					 bw.Write((long) Healed[i].Static_ObjectID);
    				}
    				else
    				{
    					int objHashID = Healed[i].HashID;
    					
    					bw.Write(objHashID);
    					
    					if (!bw.ContainSavedObject(objHashID))
    					{
    						bw.AddToSaveObject(objHashID);

							Healed[i].SerializeBinVersionSafe(bw);
						}
    				}
    			}
    		}
    		posto = bw.Position;
    		bw.Position = pos; bw.Write((int) posto); bw.Position = posto;
		}
		
		#endregion SerializeBinVersionSafe
		#region DeserializeBin
		
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored without any error, and the object keeps its current
			// values.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		public override void DeserializeBin(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				// Skips the type name that SerializeBin writes first.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public override void DeserializeBinZip(byte[] data)
		{
			var bytes = Utils.DecompressData(data);
					
			using(var br = new GBufferReader(bytes, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/// <summary>
		/// Reads the positional layout in SerializeBin's order. Nested objects are read with the
		/// positional DeserializeBin as well.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int objType = 0; int cnt = 0; 
			       ID = br.ReadInt64();
			cnt = br.ReadInt32();
			if (cnt == -1) AbItems = null;
			else
			{
    			AbItems = new List<clAbilityItem>();
    			for (int i = 0; i < cnt; i++)
    			{
    				objType = br.ReadInt32();
					
					if (objType == -1) AbItems.Add(null);
					else if (objType == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) AbItems.Add((clAbilityItem) ClassCreator.StaticObjects[StaticID]);
						else AbItems.Add(null);
					}
					else
					{
						if (br.ContainReadObject(objType)) AbItems.Add(br.GetReadObject(objType) as clAbilityItem);
						else 
						{
							clAbilityItem readObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							
							if (readObj != null)
							{
								br.AddToReadObject(objType, readObj);
								readObj.DeserializeBin(br);
							}
							
							AbItems.Add(readObj);
						}
					}
    			}
			}
			cnt = br.ReadInt32();
			if (cnt == -1) Healed = null;
			else
			{
    			Healed = new clList<clCondition>();
    			for (int i = 0; i < cnt; i++)
    			{
    				objType = br.ReadInt32();
					
					if (objType == -1) Healed.Add(null);
					else if (objType == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) Healed.Add((clCondition) ClassCreator.StaticObjects[StaticID]);
						else Healed.Add(null);
					}
					else
					{
						if (br.ContainReadObject(objType)) Healed.Add(br.GetReadObject(objType) as clCondition);
						else 
						{
							clCondition readObj = ClassCreator.Create(br.ReadString()) as clCondition;
							
							if (readObj != null)
							{
								br.AddToReadObject(objType, readObj);
								readObj.DeserializeBin(br);
							}
							
							Healed.Add(readObj);
						}
					}
    			}
			}
		}
		
		public static clConditionSystem DeserializeObject(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		/// <summary>
		/// Builds the object with the parameterless constructor, so the OnObjectCreated hook runs
		/// before the data is read.
		/// </summary>
		public static clConditionSystem DeserializeObject(GBufferReader br)
		{
			clConditionSystem obj = new clConditionSystem();
			obj.DeserializeBin(br);
			return obj;
		}
		
		#endregion DeserializeBin
		#region DeserializeBinVersionSafe
		
		/// <summary>
		/// Reads the field count and then each field. Any exception stops the read, is reported
		/// through Error.AddError and makes the method return false. Fields already read stay
		/// applied.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ret = true;
			try
			{
				int cnt = br.ReadInt32();
				for (int i = 0; i < cnt; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				ret = false;
				
				Error.AddError(e.Message, "");
			}
			
			return ret;
		}
		
		/// <summary>
		/// Dispatches on the numeric hash key first, then on the name hash key. When neither is
		/// known, the reader jumps to the stored end position, which skips that field's payload.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldHash = br.ReadString();
			string fieldName = br.ReadString();
			int nextFieldPos = br.ReadInt32();
			
			if (ReadField.ContainsKey(fieldHash)) ReadField[fieldHash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clConditionSystem." + fieldName + " not found. Try load by hashName...", "");
				
				if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clConditionSystem." + fieldName + " not found. Goto next field.", "");
					br.Position = nextFieldPos;
				}
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			var bytes = Utils.DecompressData(data);
					
			using(var br = new GBufferReader(bytes, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static clConditionSystem DeserializeObjectVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static clConditionSystem DeserializeObjectVersionSafe(GBufferReader br)
		{
			clConditionSystem obj = new clConditionSystem();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		#endregion DeserializeBinVersionSafe
		#region Calc Max Size
		/// <summary>
		/// Adds up the progress steps that Save will report, following Save's structure. The count
		/// is one step at each end of the object, one for ID when it is nonzero, and for each list
		/// 2 + element count + 1. For example, two static AbItems give 5 steps.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
			   	pc.IncMax(1);
			   	pc.IncMax(1);
			   	for (int i = 0; i < AbItems.Count; i++)
			   	{
					if (AbItems[i] != null)
					{
    					if (AbItems[i].clAbilityItem_ObjectID != 0)
    					{
    						pc.IncMax(1);
    					}
					   	else
						{
							// The dedupe uses GetHashCode, the HashID, so a shared object is counted,
							// and saved, only once.
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}					
					else pc.IncMax(1);
				}
			   	pc.IncMax(1);
			}
			if (Healed != null)
			{
			   	pc.IncMax(1);
			   	pc.IncMax(1);
			   	for (int i = 0; i < Healed.Count; i++)
			   	{
					if (Healed[i] != null)
					{
    					if (Healed[i].clCondition_ObjectID != 0)
    					{
    						pc.IncMax(1);
    					}
					   	else
						{
							// An object that appears again in the list counts as a single step
							// instead of being visited a second time.
							if (!pc.ObjSet.Contains(Healed[i].GetHashCode()))
							{
								pc.ObjSet.Add(Healed[i].GetHashCode());
								Healed[i].CalcMaxSize(pc);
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
		#endregion Calc Max Size
		#region Save / Load
		/// <summary>
		/// When a progress tracker is given, its maximum is sized first. The object is then written
		/// to memory and saved to the file in one write.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			byte[] data;

			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "clConditionSystem", "44854F5D5F0FA185", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();				
			}

			System.IO.File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Same as Save, except the FileStringSaver writes straight to the file.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			using (var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clConditionSystem", "44854F5D5F0FA185", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' item to open the object, 'P' items for values and 'E' items to close. The
		/// class ID and field ID are added only when objID is not empty.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "44854F5D5F0FA185", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			
			#region Write Fields
			// ID is left out when it is zero, which CalcMaxSize takes into account.
			if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			if (AbItems != null) 
			{
				// A list is written as an 'O' header, a Count item, one item per element and an
				// 'E' end item that carries the same FieldID.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
    					if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
						}
						else
						{
							// The first occurrence of an object is saved in full. Later
							// occurrences only write its hash, which Load uses to find the
							// instance it already built.
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
    						{
    							fs.ObjSet.Add(AbItems[i].GetHashCode());
						 		AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
	 						}
						 	else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
						}						
					}
					else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null"});
				}			
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072"});
			}
			if (Healed != null) 
			{
				fs.Write(new FSItem('O') { Name = "Healed", FieldID = "6E854FA8D60FA750", ListType = "List", FieldType = "Class", ClassID = "6CC2742A847FF6FA", Hash = ((uint)Healed.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Healed.Count.ToString()});
				for (int i = 0; i < Healed.Count; i++)
				{
					if (Healed[i] != null)
					{
    					if (Healed[i].clCondition_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Healed[" + i + "]", StaticID = Healed[i].clCondition_ObjectID.ToString()});
						}
						else
						{
							if (!fs.ObjSet.Contains(Healed[i].GetHashCode()))
    						{
    							fs.ObjSet.Add(Healed[i].GetHashCode());
						 		Healed[i].Save(fs, "Healed[" + i + "]", "", ((uint)Healed[i].GetHashCode()).ToString());
	 						}
						 	else fs.Write(new FSItem('P') { Name = "Healed[" + i + "]", Hash = ((uint)Healed[i].GetHashCode()).ToString()});
						}						
					}
					else fs.Write(new FSItem('P') { Name = "Healed[" + i + "]", Value = "null"});
				}			
				fs.Write(new FSItem('E') { Name = "Healed", FieldID = "6E854FA8D60FA750"});
			}
			#endregion
			
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(String fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);

				using (var fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}				
			}			
		}

		public override void LoadStr(String fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}			
		}

		/// <summary>
		/// Reads items until the 'E' that closes this object, and dispatches each on its FieldID.
		/// Field IDs it does not recognise fall through to the default case.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var fsItem = sr.Read();

				if (fsItem.Mode == 'E') break;

				switch (fsItem.FieldID)
				{					
					case "31826FA7165422C5":
						// An item that does not match the expected ID shape is skipped by reading
						// forward to this field's end item.
						if (fsItem.FieldType == "Long" && !(fsItem.Mode == 'E' && fsItem.FieldID == "31826FA7165422C5"))
						{
							ID = fsItem.AsLong();
						}
						else
						if (fsItem.Mode != 'E' || 
							(fsItem.Mode == 'E' && fsItem.FieldID != "31826FA7165422C5"))
						{
							do
							{
								fsItem = sr.Read();		
							}
							while (!(fsItem.Mode == 'E' && fsItem.FieldID == "31826FA7165422C5") && !sr.EndFile);
						}
						break;					
					case "1759FEC925AAF072":
						// The list is rebuilt at the size given by the Count item, pre-filled with
						// nulls, and then filled slot by slot.
						if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "3B59FE6DC544EA69")
						{	
						    fsItem = sr.Read();						    
						    int cnt_AbItems;						    						    
						    int.TryParse(fsItem.Value, out cnt_AbItems);
						    // A Count that does not parse gives 0, which produces an empty list.
						    AbItems = new List<clAbilityItem>(new clAbilityItem[cnt_AbItems]);
						    for (int i = 0; i < cnt_AbItems; i++)
						    {
						        fsItem = sr.Read();
						        // An early end item stops the fill, and the remaining slots stay
						        // null.
						        if (fsItem.Mode == 'E' && fsItem.FieldID == "1759FEC925AAF072") break;
						        long StaticID_AbItems = 0; uint ObjectID_AbItems = 0; clAbilityItem obj_AbItems = null;
						        // An element is resolved in this order: a known static ID, then an
						        // object already loaded under its hash, and finally a nested
						        // object, which is created and loaded.
						        if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0") long.TryParse(fsItem.StaticID, out StaticID_AbItems); 
						        if (StaticID_AbItems != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID_AbItems)) obj_AbItems = (clAbilityItem) ClassCreator.StaticObjects[StaticID_AbItems];
						        else
						        {
						            if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0") uint.TryParse(fsItem.Hash, out ObjectID_AbItems);
						            if (ObjectID_AbItems != 0 && sr.Exists(ObjectID_AbItems)) obj_AbItems = sr.Objects[ObjectID_AbItems] as clAbilityItem;
						            else
						            {
										if (fsItem.Mode != 'P')
										{
											obj_AbItems = new clAbilityItem();
											// The new object is registered under its hash before
											// its nested items load, so references inside it can
											// find it.
											if (ObjectID_AbItems != 0) sr.Objects[ObjectID_AbItems] = obj_AbItems;
											obj_AbItems.Load(sr);
										}
						            }
						        }
						        AbItems[i] = obj_AbItems;						    	    
							}						    
						}
						// After the list, any items up to this list's own end item are read and
						// thrown away, so the main loop starts again just after the list.
						if (fsItem.Mode != 'E' || 
							(fsItem.Mode == 'E' && fsItem.FieldID != "1759FEC925AAF072"))
						{
							do
							{
								fsItem = sr.Read();		
							}
							while (!(fsItem.Mode == 'E' && fsItem.FieldID == "1759FEC925AAF072") && !sr.EndFile);
						}
						break;					
					case "6E854FA8D60FA750":
						if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "6CC2742A847FF6FA")
						{	
						    fsItem = sr.Read();						    
						    int cnt_Healed;						    						    
						    int.TryParse(fsItem.Value, out cnt_Healed);
						    Healed = new clList<clCondition>(new clCondition[cnt_Healed]);
						    for (int i = 0; i < cnt_Healed; i++)
						    {
						        fsItem = sr.Read();
						        if (fsItem.Mode == 'E' && fsItem.FieldID == "6E854FA8D60FA750") break;
						        long StaticID_Healed = 0; uint ObjectID_Healed = 0; clCondition obj_Healed = null;
						        if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0") long.TryParse(fsItem.StaticID, out StaticID_Healed); 
						        if (StaticID_Healed != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID_Healed)) obj_Healed = (clCondition) ClassCreator.StaticObjects[StaticID_Healed];
						        else
						        {
						            if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0") uint.TryParse(fsItem.Hash, out ObjectID_Healed);
						            if (ObjectID_Healed != 0 && sr.Exists(ObjectID_Healed)) obj_Healed = sr.Objects[ObjectID_Healed] as clCondition;
						            else
						            {
										if (fsItem.Mode != 'P')
										{
											obj_Healed = new clCondition();
											if (ObjectID_Healed != 0) sr.Objects[ObjectID_Healed] = obj_Healed;
											obj_Healed.Load(sr);
										}
						            }
						        }
						        Healed[i] = obj_Healed;						    	    
							}						    
						}
						if (fsItem.Mode != 'E' || 
							(fsItem.Mode == 'E' && fsItem.FieldID != "6E854FA8D60FA750"))
						{
							do
							{
								fsItem = sr.Read();		
							}
							while (!(fsItem.Mode == 'E' && fsItem.FieldID == "6E854FA8D60FA750") && !sr.EndFile);
						}
						break;					
					default:
					    break;
				}
			}
		}
		
		/// <summary>
		/// Parses a text patch, finds the clConditionSystem object in it and applies it when it has
		/// fields. The parsed tree is freed in every case.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (var sr = new GStringReader(data))
			{					
				if (sr.RootObject != null)
				{
					var objReader = sr.RootObject.ReadObject("clConditionSystem");
					
					try
					{
						if (objReader != null && objReader.Fields != null && objReader.Fields.Count > 0)
						{
							LoadMod(objReader);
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
		/// Patches this object in place. ID is replaced only when it is present. List entries are
		/// matched by a nonzero StaticObjectID, and entries without one are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
		
			int ObjectID = 0;
			long StaticID = 0;
			ReadItem subObjReader1 = null;
			ReadItem subObjReader2 = null;

			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}

			subObjReader2 = sr.ReadObject("AbItems");
			if (subObjReader2 != null)
			{
    			foreach (var item1 in subObjReader2.Fields)
    			{
    				long StaticObjectID = 0;
    				if (item1.Value.Exists("StaticObjectID")) StaticObjectID = item1.Value.ReadInt64("StaticObjectID");
    				if (StaticObjectID != 0)
    				{
						clAbilityItem obj = null;
						
						foreach (var fi in AbItems)
						{
							if (fi != null && fi.Static_ObjectID == StaticObjectID)
							{
								obj = fi;
								break;
							}
						}
						
						if (obj != null)
						{
							// A matching element is patched in place.
							obj.LoadMod(item1.Value);
						}
						else
						{
							// When no element matches, a new one is loaded from the entry and
							// appended. It is then registered as a static object under that ID in
							// both registries.
							if (sr.Exists("AbItems"))
							{
								obj = new clAbilityItem();
								obj.LoadMod(item1.Value);
								AbItems.Add(obj);

								if (item1.Value.Exists("StaticObjectID"))
								{
									obj.clAbilityItem_ObjectID = item1.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
    				}
    			}	
			}

			subObjReader2 = sr.ReadObject("Healed");
			if (subObjReader2 != null)
			{
    			foreach (var item1 in subObjReader2.Fields)
    			{
    				long StaticObjectID = 0;
    				if (item1.Value.Exists("StaticObjectID")) StaticObjectID = item1.Value.ReadInt64("StaticObjectID");
    				if (StaticObjectID != 0)
    				{
						clCondition obj = null;
						
						foreach (var fi in Healed)
						{
							if (fi != null && fi.Static_ObjectID == StaticObjectID)
							{
								obj = fi;
								break;
							}
						}
						
						if (obj != null)
						{
							obj.LoadMod(item1.Value);
						}
						else
						{
							if (sr.Exists("Healed"))
							{
								obj = new clCondition();
								obj.LoadMod(item1.Value);
								Healed.Add(obj);

								if (item1.Value.Exists("StaticObjectID"))
								{
									obj.clCondition_ObjectID = item1.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clCondition_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clCondition_ObjectID] = obj;
								}
							}
						}
    				}
    			}	
			}
		}

		public override void InitMod(string data)
		{
			using (var sr = new GStringReader(data))
			{					
				if (sr.RootObject != null)
				{
					var objReader = sr.RootObject.ReadObject("clConditionSystem");
					
					try
					{
						if (objReader != null && objReader.Fields != null && objReader.Fields.Count > 0)
						{
							InitMod(objReader);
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
		/// Unlike LoadMod, this leaves ID alone and never adds elements. It only forwards each
		/// entry to the existing element with the same static object ID.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
		
			int ObjectID = 0;
			long StaticID = 0;
			ReadItem subObjReader1 = null;
			ReadItem subObjReader2 = null;

			subObjReader2 = sr.ReadObject("AbItems");
			if (subObjReader2 != null)
			{
    			foreach (var item1 in subObjReader2.Fields)
    			{
    				long StaticObjectID = 0;
    				if (item1.Value.Exists("StaticObjectID")) StaticObjectID = item1.Value.ReadInt64("StaticObjectID");
    				if (StaticObjectID != 0)
    				{
						clAbilityItem obj = null;
						
						foreach (var fi in AbItems)
						{
							if (fi != null && fi.Static_ObjectID == StaticObjectID)
							{
								obj = fi;
								break;
							}
						}
						
						if (obj != null)
						{
							obj.InitMod(item1.Value);
						}
    				}
    			}	
			}

			subObjReader2 = sr.ReadObject("Healed");
			if (subObjReader2 != null)
			{
    			foreach (var item1 in subObjReader2.Fields)
    			{
    				long StaticObjectID = 0;
    				if (item1.Value.Exists("StaticObjectID")) StaticObjectID = item1.Value.ReadInt64("StaticObjectID");
    				if (StaticObjectID != 0)
    				{
						clCondition obj = null;
						
						foreach (var fi in Healed)
						{
							if (fi != null && fi.Static_ObjectID == StaticObjectID)
							{
								obj = fi;
								break;
							}
						}
						
						if (obj != null)
						{
							obj.InitMod(item1.Value);
						}
    				}
    			}	
			}
		}
		#endregion Save / Load
		#region Serialize
        /// <summary>
        /// Writes the tagged string form under the given tag name, or under the class name when the
        /// tag is empty.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clConditionSystem";
        	
            using (var sr = new GStringWriter())
            {
				Serialize(sr, tag_name);
            	return sr.ToString();
            }
        }
        
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clConditionSystem";
            
            if (sw == null) sw = new GStringWriter();
            
            sw.WriteObject(tag_name);
            // A ClassID of 0 is what the static Deserialize checks for before it reads the
            // content.
            sw.WriteField("ClassID", 0);
            
			sw.WriteField("ID", ID);
			if (AbItems != null) 
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// A static element is written as an ObjectID field. Any other element
						// always writes a Hash field, and its body is written only the first time
						// this writer meets it. A null element writes nothing.
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
	  						sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
		  						AbItems[i].Serialize(sw, "AbItems[" + i + "]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}						
					}
				}			
				sw.WriteEndObject("AbItems");
			}
			if (Healed != null) 
			{
				sw.WriteObject("Healed");
				sw.WriteField("Count", Healed.Count);
				for (int i = 0; i < Healed.Count; i++)
				{
					if (Healed[i] != null)
					{
						if (Healed[i].clCondition_ObjectID != 0)
						{
	  						sw.WriteField("Healed[" + i + "].ObjectID", Healed[i].clCondition_ObjectID);
						}
						else
						{
							sw.WriteField("Healed[" + i + "].Hash", Healed[i].GetHashCode());
							if (!sw.ObjSet.Contains(Healed[i].GetHashCode()))
							{
		  						Healed[i].Serialize(sw, "Healed[" + i + "]");
								sw.ObjSet.Add(Healed[i].GetHashCode());
							}
						}						
					}
				}			
				sw.WriteEndObject("Healed");
			}
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root, no object with this tag, or an object without
        /// fields.
        /// </summary>
        public static clConditionSystem Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clConditionSystem";
        	
            using (var sr = new GStringReader(data))
            {	
            	if (sr.RootObject != null)
            	{
					var objReader = sr.RootObject.ReadObject(tag_name);
					
					try
					{
						if (objReader != null && objReader.Fields != null && objReader.Fields.Count > 0)
						{
							clConditionSystem newObj = new clConditionSystem();
							long classID = objReader.ReadInt64("ClassID");
							// Any ClassID other than 0 returns a fresh object that has not been
							// filled from the data.
							if (classID == 0) newObj.Deserialize(objReader, isStatic);
							return newObj;
						}
					}
					catch(Exception e)
					{
						throw e;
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
        /// Both lists are reset to empty first, so a list that is absent from the data comes back
        /// empty rather than null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
        	int ObjectID = 0;
        	long StaticID = 0;
        	ReadItem subObjReader1 = null;
        	
        	AbItems  = new List<clAbilityItem>();
        	Healed  = new clList<clCondition>();
        	if (sr != null)
        	{	if (sr.Exists("StaticObjectID") && isStatic) 
				{
					// When read as static, the object registers itself in AllStaticObjects, but
					// only if no object is already registered under that ID.
					clConditionSystem_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clConditionSystem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clConditionSystem_ObjectID)) ClassCreator.AllStaticObjects[clConditionSystem_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
    			subObjReader1 = sr.ReadObject("AbItems");
    			if (subObjReader1 != null)
    			{
    				int AbItemsCnt = subObjReader1.ReadInt32("Count");
    				// The list is pre-filled with nulls to the saved Count. Elements with no entry
    				// in the data, such as nulls the writer skipped, stay null.
    				AbItems = new List<clAbilityItem>(new clAbilityItem[AbItemsCnt]);
    				for (int i = 0; i < AbItemsCnt; i++)
    				{
    					if (subObjReader1.Exists("AbItems[" + i + "].ObjectID"))
    					{
    						StaticID = subObjReader1.ReadInt64("AbItems[" + i + "].ObjectID");
    						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) AbItems[i] = (clAbilityItem) ClassCreator.StaticObjects[StaticID];
    					}
    					else if (subObjReader1.Exists("AbItems[" + i + "]") || subObjReader1.Exists("AbItems[" + i + "].Hash"))
    					{
    						ObjectID = subObjReader1.ReadInt32("AbItems[" + i + "].Hash");
							// A hash that was already read gives back the instance loaded for it.
							// Otherwise a new element is read and then registered under that hash.
							if (ObjectID != 0 && subObjReader1.StringReader.Exists(ObjectID))
							{
								AbItems[i] = subObjReader1.StringReader.Objects[ObjectID] as clAbilityItem;
							}
    						else
    						{
								AbItems[i] = new clAbilityItem();
    							ReadItem subEv = subObjReader1.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(subEv, isStatic);

								if (ObjectID != 0) subObjReader1.StringReader.Objects[ObjectID] = AbItems[i];
							}
    					}
    				}
    			}
				subObjReader1 = sr.ReadObject("Healed");
    			if (subObjReader1 != null)
    			{
    				int HealedCnt = subObjReader1.ReadInt32("Count");
    				Healed = new clList<clCondition>(new clCondition[HealedCnt]);
    				for (int i = 0; i < HealedCnt; i++)
    				{
    					if (subObjReader1.Exists("Healed[" + i + "].ObjectID"))
    					{
    						StaticID = subObjReader1.ReadInt64("Healed[" + i + "].ObjectID");
    						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) Healed[i] = (clCondition) ClassCreator.StaticObjects[StaticID];
    					}
    					else if (subObjReader1.Exists("Healed[" + i + "]") || subObjReader1.Exists("Healed[" + i + "].Hash"))
    					{
    						ObjectID = subObjReader1.ReadInt32("Healed[" + i + "].Hash");
							if (ObjectID != 0 && subObjReader1.StringReader.Exists(ObjectID))
							{
								Healed[i] = subObjReader1.StringReader.Objects[ObjectID] as clCondition;
							}
    						else
    						{
								Healed[i] = new clCondition();
    							ReadItem subEv = subObjReader1.ReadObject("Healed[" + i + "]");
								Healed[i].Deserialize(subEv, isStatic);

								if (ObjectID != 0) subObjReader1.StringReader.Objects[ObjectID] = Healed[i];
							}
    					}
    				}
    			}
		  	}
		}
		#endregion Serialize
		#endregion Gen code
		#region Delegats
		/// <summary>
		/// The signature of the ReadField entries: each one reads one field payload from the reader
		/// into the given object.
		/// </summary>
		private delegate void DReadclConditionSystemField(GBufferReader br, clConditionSystem obj);
		#endregion Delegats
	}
}
