/*
 * Writes the static GameData tables into a GStringWriter as one named object. Inside it sits one
 * nested object per non-null list, plus two single references written as plain fields. Each entry
 * is written either as its ObjectID, when that id is nonzero, or as a Hash field followed by the
 * entry's own Serialize output the first time that hash shows up in the writer's ObjSet. ObjSet
 * belongs to the writer and is passed into every nested Serialize call, so an object reached from
 * several lists, or already recorded by an earlier caller of the same writer, has its body written
 * once and is named only by hash elsewhere. OnAfterSerialize runs last, after the closing tag.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		#region Serialize

		/// <summary>
		/// Reads only static members and returns nothing, so all output lands in sw. What is
		/// written reflects whatever the tables hold at the moment of the call. The tables are
		/// visited in the fixed order below, and that order decides where a shared body appears.
		/// </summary>
		public static void Serialize(GStringWriter sw, string tag_name)
		{
			#region BeginObject

			// An empty tag falls back to "GameData". The same resolved name is used for the
			// closing WriteEndObject at the end, so the open and close tags match.
			if(tag_name == "") tag_name = "GameData";
			// A null writer is replaced with a new GStringWriter so the writes below have a
			// target. The replacement is local to this call because sw is passed by value.
			if(sw == null) sw = new GStringWriter();
			// Opens the wrapper object. Every block below writes inside it until the matching
			// WriteEndObject(tag_name) after the last table.
			sw.WriteObject(tag_name);

			#endregion

			#region SerializeFields

			// One loop index shared by all the table loops. Each for statement resets it to 0, so
			// no value carries over from one table to the next.
			int i;
			// A null table writes nothing, not even an empty wrapper. An empty table writes a
			// StatParameters object holding only Count = 0. A reader can therefore tell the two
			// cases apart by whether the object is present at all.
			if(StatParameters != null)
			{
				sw.WriteObject("StatParameters");
				// Count is the list's full length, null slots included. It gives the upper bound
				// of the indices that may follow, not the number of entries actually written.
				sw.WriteField("Count", StatParameters.Count);
				
				for(i = 0; i < StatParameters.Count; ++i)
				{
					// Null elements write nothing, yet they keep their index. With Count = 3 and
					// element 1 null, only the StatParameters[0] and StatParameters[2] fields
					// appear, and index 1 is simply absent.
					if(StatParameters[i] != null)
					{
						// A nonzero ParameterType_ObjectID writes the element only by that id, and
						// its body is never emitted here. Exactly 0 is the value this test treats
						// as having no id, which sends the element down the hash path.
						if(StatParameters[i].ParameterType_ObjectID != 0L)
						{
							sw.WriteField("StatParameters["+i+"].ObjectID", StatParameters[i].ParameterType_ObjectID);
						}
						else
						{							
							// The Hash field is written for every element without an id, even when
							// its body was written earlier, so each slot still records which
							// object it points at. The body, when it follows, is tagged
							// "StatParameters[i]", matching this field's prefix.
							sw.WriteField("StatParameters["+i+"].Hash", StatParameters[i].GetHashCode());
							
							// ObjSet is shared by every block here, by the nested Serialize calls,
							// and by anything that used this writer before. A hash recorded
							// anywhere earlier therefore suppresses the body. Identity is the hash
							// code alone: an element whose GetHashCode equals one already recorded
							// gets only the Hash field.
							if(!sw.ObjSet.Contains(StatParameters[i].GetHashCode()))
							{
								StatParameters[i].Serialize(sw, "StatParameters["+i+"]");
								// The hash is recorded only after the nested Serialize returns. If
								// StatParameters[4] is the same id-less object as
								// StatParameters[1], slot 4 then writes just
								// StatParameters[4].Hash with the value already recorded, and no
								// second body.
								sw.ObjSet.Add(StatParameters[i].GetHashCode());
							}
						}
					}
				}
						
				// Closes the StatParameters object with the name it was opened with. The open and
				// close both sit inside the null check, so they appear together or not at all.
				sw.WriteEndObject("StatParameters");
			}

			// QuestTypes follows the same pattern, keyed on clQuestType_ObjectID. Example: [0]
			// with id 5 and [1] with id 0 and hash 812 write Count = 2, QuestTypes[0].ObjectID = 5
			// and QuestTypes[1].Hash = 812. The body of [1] follows under the tag QuestTypes[1] if
			// 812 is not yet in ObjSet.
			if(QuestTypes != null)
			{
				sw.WriteObject("QuestTypes");
				sw.WriteField("Count", QuestTypes.Count);
				
				for(i = 0; i < QuestTypes.Count; ++i)
				{
					if(QuestTypes[i] != null)
					{
						if(QuestTypes[i].clQuestType_ObjectID != 0L)
						{
							sw.WriteField("QuestTypes["+i+"].ObjectID", QuestTypes[i].clQuestType_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestTypes["+i+"].Hash", QuestTypes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestTypes[i].GetHashCode()))
							{
								QuestTypes[i].Serialize(sw, "QuestTypes["+i+"]");
								sw.ObjSet.Add(QuestTypes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestTypes");
			}

			// QuestDanger and QuestSuccess both read clQuestPredict_ObjectID. ObjSet is shared and
			// QuestDanger is written first, so an id-less object present in both lists has its
			// body under QuestDanger[i]. The QuestSuccess slot holds only its Hash.
			if(QuestDanger != null)
			{
				sw.WriteObject("QuestDanger");
				sw.WriteField("Count", QuestDanger.Count);
				
				for(i = 0; i < QuestDanger.Count; ++i)
				{
					if(QuestDanger[i] != null)
					{
						if(QuestDanger[i].clQuestPredict_ObjectID != 0L)
						{
							sw.WriteField("QuestDanger["+i+"].ObjectID", QuestDanger[i].clQuestPredict_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestDanger["+i+"].Hash", QuestDanger[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestDanger[i].GetHashCode()))
							{
								QuestDanger[i].Serialize(sw, "QuestDanger["+i+"]");
								sw.ObjSet.Add(QuestDanger[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestDanger");
			}

			// Whichever of the two clQuestPredict lists runs first writes the shared bodies.
			// Swapping this block with the QuestDanger block would move those bodies into
			// QuestSuccess.
			if(QuestSuccess != null)
			{
				sw.WriteObject("QuestSuccess");
				sw.WriteField("Count", QuestSuccess.Count);
				
				for(i = 0; i < QuestSuccess.Count; ++i)
				{
					if(QuestSuccess[i] != null)
					{
						if(QuestSuccess[i].clQuestPredict_ObjectID != 0L)
						{
							sw.WriteField("QuestSuccess["+i+"].ObjectID", QuestSuccess[i].clQuestPredict_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestSuccess["+i+"].Hash", QuestSuccess[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestSuccess[i].GetHashCode()))
							{
								QuestSuccess[i].Serialize(sw, "QuestSuccess["+i+"]");
								sw.ObjSet.Add(QuestSuccess[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestSuccess");
			}

			// QuestCaution and QuestPathfinding both test clQuestRules_ObjectID. As with the
			// QuestDanger pair, an id-less object listed in both is written in full under
			// QuestCaution only.
			if(QuestCaution != null)
			{
				sw.WriteObject("QuestCaution");
				sw.WriteField("Count", QuestCaution.Count);
				
				for(i = 0; i < QuestCaution.Count; ++i)
				{
					if(QuestCaution[i] != null)
					{
						if(QuestCaution[i].clQuestRules_ObjectID != 0L)
						{
							sw.WriteField("QuestCaution["+i+"].ObjectID", QuestCaution[i].clQuestRules_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestCaution["+i+"].Hash", QuestCaution[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestCaution[i].GetHashCode()))
							{
								QuestCaution[i].Serialize(sw, "QuestCaution["+i+"]");
								sw.ObjSet.Add(QuestCaution[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestCaution");
			}

			// Example: if QuestPathfinding[0] is the same id-less object as QuestCaution[2], this
			// writes QuestPathfinding[0].Hash with the hash the QuestCaution loop already
			// recorded. The Serialize call is skipped.
			if(QuestPathfinding != null)
			{
				sw.WriteObject("QuestPathfinding");
				sw.WriteField("Count", QuestPathfinding.Count);
				
				for(i = 0; i < QuestPathfinding.Count; ++i)
				{
					if(QuestPathfinding[i] != null)
					{
						if(QuestPathfinding[i].clQuestRules_ObjectID != 0L)
						{
							sw.WriteField("QuestPathfinding["+i+"].ObjectID", QuestPathfinding[i].clQuestRules_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestPathfinding["+i+"].Hash", QuestPathfinding[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestPathfinding[i].GetHashCode()))
							{
								QuestPathfinding[i].Serialize(sw, "QuestPathfinding["+i+"]");
								sw.ObjSet.Add(QuestPathfinding[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestPathfinding");
			}

			// Each element's Serialize runs while the QuestStates object is still open, so the
			// element's own tag nests inside it. The QuestStates close tag is written only after
			// the last element's body.
			if(QuestStates != null)
			{
				sw.WriteObject("QuestStates");
				sw.WriteField("Count", QuestStates.Count);
				
				for(i = 0; i < QuestStates.Count; ++i)
				{
					if(QuestStates[i] != null)
					{
						if(QuestStates[i].clQuestState_ObjectID != 0L)
						{
							sw.WriteField("QuestStates["+i+"].ObjectID", QuestStates[i].clQuestState_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestStates["+i+"].Hash", QuestStates[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestStates[i].GetHashCode()))
							{
								QuestStates[i].Serialize(sw, "QuestStates["+i+"]");
								sw.ObjSet.Add(QuestStates[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestStates");
			}

			// With FlavourTexts.Count = 0 the loop body never runs. The output is then just the
			// FlavourTexts object with Count = 0.
			if(FlavourTexts != null)
			{
				sw.WriteObject("FlavourTexts");
				sw.WriteField("Count", FlavourTexts.Count);
				
				for(i = 0; i < FlavourTexts.Count; ++i)
				{
					if(FlavourTexts[i] != null)
					{
						if(FlavourTexts[i].clFlavourText_ObjectID != 0L)
						{
							sw.WriteField("FlavourTexts["+i+"].ObjectID", FlavourTexts[i].clFlavourText_ObjectID);
						}
						else
						{							
							sw.WriteField("FlavourTexts["+i+"].Hash", FlavourTexts[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(FlavourTexts[i].GetHashCode()))
							{
								FlavourTexts[i].Serialize(sw, "FlavourTexts["+i+"]");
								sw.ObjSet.Add(FlavourTexts[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("FlavourTexts");
			}

			// An element whose clQuestEventType_ObjectID is -1 still takes the id branch, because
			// the test accepts any value other than 0. Only exactly 0 routes an element to the
			// Hash path.
			if(QuestEvents != null)
			{
				sw.WriteObject("QuestEvents");
				sw.WriteField("Count", QuestEvents.Count);
				
				for(i = 0; i < QuestEvents.Count; ++i)
				{
					if(QuestEvents[i] != null)
					{
						if(QuestEvents[i].clQuestEventType_ObjectID != 0L)
						{
							sw.WriteField("QuestEvents["+i+"].ObjectID", QuestEvents[i].clQuestEventType_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestEvents["+i+"].Hash", QuestEvents[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestEvents[i].GetHashCode()))
							{
								QuestEvents[i].Serialize(sw, "QuestEvents["+i+"]");
								sw.ObjSet.Add(QuestEvents[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestEvents");
			}

			// Keys are built by string concatenation with the loop index. For i = 12 the field is
			// QuestDecisions[12].ObjectID or QuestDecisions[12].Hash, and the nested tag is
			// QuestDecisions[12].
			if(QuestDecisions != null)
			{
				sw.WriteObject("QuestDecisions");
				sw.WriteField("Count", QuestDecisions.Count);
				
				for(i = 0; i < QuestDecisions.Count; ++i)
				{
					if(QuestDecisions[i] != null)
					{
						if(QuestDecisions[i].clDecision_ObjectID != 0L)
						{
							sw.WriteField("QuestDecisions["+i+"].ObjectID", QuestDecisions[i].clDecision_ObjectID);
						}
						else
						{							
							sw.WriteField("QuestDecisions["+i+"].Hash", QuestDecisions[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(QuestDecisions[i].GetHashCode()))
							{
								QuestDecisions[i].Serialize(sw, "QuestDecisions["+i+"]");
								sw.ObjSet.Add(QuestDecisions[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("QuestDecisions");
			}

			// Each table writes under its own wrapper and with its own prefix, so equal index
			// suffixes never collide. LogObjectTypes[0].Hash and LogEventTypes[0].Hash are
			// different keys in different objects.
			if(LogObjectTypes != null)
			{
				sw.WriteObject("LogObjectTypes");
				sw.WriteField("Count", LogObjectTypes.Count);
				
				for(i = 0; i < LogObjectTypes.Count; ++i)
				{
					if(LogObjectTypes[i] != null)
					{
						if(LogObjectTypes[i].clLogObjectType_ObjectID != 0L)
						{
							sw.WriteField("LogObjectTypes["+i+"].ObjectID", LogObjectTypes[i].clLogObjectType_ObjectID);
						}
						else
						{							
							sw.WriteField("LogObjectTypes["+i+"].Hash", LogObjectTypes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LogObjectTypes[i].GetHashCode()))
							{
								LogObjectTypes[i].Serialize(sw, "LogObjectTypes["+i+"]");
								sw.ObjSet.Add(LogObjectTypes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LogObjectTypes");
			}

			// Every element yields exactly one of ObjectID or Hash, never both. A body can follow
			// only on the Hash path, and only directly after that Hash field.
			if(LogEventTypes != null)
			{
				sw.WriteObject("LogEventTypes");
				sw.WriteField("Count", LogEventTypes.Count);
				
				for(i = 0; i < LogEventTypes.Count; ++i)
				{
					if(LogEventTypes[i] != null)
					{
						if(LogEventTypes[i].clLogEventType_ObjectID != 0L)
						{
							sw.WriteField("LogEventTypes["+i+"].ObjectID", LogEventTypes[i].clLogEventType_ObjectID);
						}
						else
						{							
							sw.WriteField("LogEventTypes["+i+"].Hash", LogEventTypes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LogEventTypes[i].GetHashCode()))
							{
								LogEventTypes[i].Serialize(sw, "LogEventTypes["+i+"]");
								sw.ObjSet.Add(LogEventTypes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LogEventTypes");
			}

			// If LogTexts holds the same id-less object at [0] and [3], the output is
			// LogTexts[0].Hash, then the body tagged LogTexts[0], then LogTexts[3].Hash alone with
			// the same value.
			if(LogTexts != null)
			{
				sw.WriteObject("LogTexts");
				sw.WriteField("Count", LogTexts.Count);
				
				for(i = 0; i < LogTexts.Count; ++i)
				{
					if(LogTexts[i] != null)
					{
						if(LogTexts[i].clLogText_ObjectID != 0L)
						{
							sw.WriteField("LogTexts["+i+"].ObjectID", LogTexts[i].clLogText_ObjectID);
						}
						else
						{							
							sw.WriteField("LogTexts["+i+"].Hash", LogTexts[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LogTexts[i].GetHashCode()))
							{
								LogTexts[i].Serialize(sw, "LogTexts["+i+"]");
								sw.ObjSet.Add(LogTexts[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LogTexts");
			}

			// GetHashCode is called up to three times per id-less element: for the field, for the
			// lookup and for the insert. These calls must return the same value. If an element's
			// hash shifted during its own Serialize, the recorded value would differ from the one
			// written.
			if(LogBlockTypes != null)
			{
				sw.WriteObject("LogBlockTypes");
				sw.WriteField("Count", LogBlockTypes.Count);
				
				for(i = 0; i < LogBlockTypes.Count; ++i)
				{
					if(LogBlockTypes[i] != null)
					{
						if(LogBlockTypes[i].clLogBlockType_ObjectID != 0L)
						{
							sw.WriteField("LogBlockTypes["+i+"].ObjectID", LogBlockTypes[i].clLogBlockType_ObjectID);
						}
						else
						{							
							sw.WriteField("LogBlockTypes["+i+"].Hash", LogBlockTypes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LogBlockTypes[i].GetHashCode()))
							{
								LogBlockTypes[i].Serialize(sw, "LogBlockTypes["+i+"]");
								sw.ObjSet.Add(LogBlockTypes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LogBlockTypes");
			}

			// A nested Serialize that throws leaves the LogActions object and the wrapper open in
			// sw. That element's hash is also not recorded, because the Add comes after the call.
			// OnAfterSerialize is not reached.
			if(LogActions != null)
			{
				sw.WriteObject("LogActions");
				sw.WriteField("Count", LogActions.Count);
				
				for(i = 0; i < LogActions.Count; ++i)
				{
					if(LogActions[i] != null)
					{
						if(LogActions[i].clLogAction_ObjectID != 0L)
						{
							sw.WriteField("LogActions["+i+"].ObjectID", LogActions[i].clLogAction_ObjectID);
						}
						else
						{							
							sw.WriteField("LogActions["+i+"].Hash", LogActions[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LogActions[i].GetHashCode()))
							{
								LogActions[i].Serialize(sw, "LogActions["+i+"]");
								sw.ObjSet.Add(LogActions[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LogActions");
			}

			// LogIcons is the last list before the two single references. After it, output moves
			// from list objects to plain fields at the wrapper's top level.
			if(LogIcons != null)
			{
				sw.WriteObject("LogIcons");
				sw.WriteField("Count", LogIcons.Count);
				
				for(i = 0; i < LogIcons.Count; ++i)
				{
					if(LogIcons[i] != null)
					{
						if(LogIcons[i].clLogIcon_ObjectID != 0L)
						{
							sw.WriteField("LogIcons["+i+"].ObjectID", LogIcons[i].clLogIcon_ObjectID);
						}
						else
						{							
							sw.WriteField("LogIcons["+i+"].Hash", LogIcons[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LogIcons[i].GetHashCode()))
							{
								LogIcons[i].Serialize(sw, "LogIcons["+i+"]");
								sw.ObjSet.Add(LogIcons[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LogIcons");
			}

			// StartStats is a single reference, not a list, so no wrapper object or Count is
			// written. Its field lands directly in the top-level object as StartStats.ObjectID or
			// StartStats.Hash. A null StartStats writes nothing.
			if(StartStats != null)
			{
				if(StartStats.StatSystem_ObjectID != 0L)
				{
					sw.WriteField("StartStats.ObjectID", StartStats.StatSystem_ObjectID);
				}
				else
				{							
					sw.WriteField("StartStats.Hash", StartStats.GetHashCode());
					
					if(!sw.ObjSet.Contains(StartStats.GetHashCode()))
					{
						// The body tag equals the field prefix, so StartStats.Hash is followed by
						// an object named StartStats. The hash is recorded only after that body is
						// complete.
						StartStats.Serialize(sw, "StartStats");
						sw.ObjSet.Add(StartStats.GetHashCode());
					}
				}
			}

			// Handled the same way, keyed on clCharacter_ObjectID. If this exact object was
			// already written without an id by an earlier block, its hash is in ObjSet and only
			// CharacterPrototype.Hash is emitted here.
			if(CharacterPrototype != null)
			{
				if(CharacterPrototype.clCharacter_ObjectID != 0L)
				{
					sw.WriteField("CharacterPrototype.ObjectID", CharacterPrototype.clCharacter_ObjectID);
				}
				else
				{							
					sw.WriteField("CharacterPrototype.Hash", CharacterPrototype.GetHashCode());
					
					if(!sw.ObjSet.Contains(CharacterPrototype.GetHashCode()))
					{
						CharacterPrototype.Serialize(sw, "CharacterPrototype");
						sw.ObjSet.Add(CharacterPrototype.GetHashCode());
					}
				}
			}

			// Stats resumes the list pattern after the single references, keyed on
			// clStatType_ObjectID. Example: Count = 2 with both ids 0 and distinct hashes writes
			// two Hash fields, each directly followed by its body.
			if(Stats != null)
			{
				sw.WriteObject("Stats");
				sw.WriteField("Count", Stats.Count);
				
				for(i = 0; i < Stats.Count; ++i)
				{
					if(Stats[i] != null)
					{
						if(Stats[i].clStatType_ObjectID != 0L)
						{
							sw.WriteField("Stats["+i+"].ObjectID", Stats[i].clStatType_ObjectID);
						}
						else
						{							
							sw.WriteField("Stats["+i+"].Hash", Stats[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Stats[i].GetHashCode()))
							{
								Stats[i].Serialize(sw, "Stats["+i+"]");
								sw.ObjSet.Add(Stats[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Stats");
			}

			// Example: Skills[1] with clSkillType_ObjectID 17 writes only Skills[1].ObjectID = 17.
			// Its Serialize is never called here, so nothing it references is written or recorded
			// from this slot.
			if(Skills != null)
			{
				sw.WriteObject("Skills");
				sw.WriteField("Count", Skills.Count);
				
				for(i = 0; i < Skills.Count; ++i)
				{
					if(Skills[i] != null)
					{
						if(Skills[i].clSkillType_ObjectID != 0L)
						{
							sw.WriteField("Skills["+i+"].ObjectID", Skills[i].clSkillType_ObjectID);
						}
						else
						{							
							sw.WriteField("Skills["+i+"].Hash", Skills[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Skills[i].GetHashCode()))
							{
								Skills[i].Serialize(sw, "Skills["+i+"]");
								sw.ObjSet.Add(Skills[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Skills");
			}

			// Each element's Serialize receives the same writer and its indexed name as tag,
			// matching the (writer, tag) shape of this method. Whatever it records in ObjSet
			// affects every block that follows.
			if(SkillChecks != null)
			{
				sw.WriteObject("SkillChecks");
				sw.WriteField("Count", SkillChecks.Count);
				
				for(i = 0; i < SkillChecks.Count; ++i)
				{
					if(SkillChecks[i] != null)
					{
						if(SkillChecks[i].clSkillCheckType_ObjectID != 0L)
						{
							sw.WriteField("SkillChecks["+i+"].ObjectID", SkillChecks[i].clSkillCheckType_ObjectID);
						}
						else
						{							
							sw.WriteField("SkillChecks["+i+"].Hash", SkillChecks[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(SkillChecks[i].GetHashCode()))
							{
								SkillChecks[i].Serialize(sw, "SkillChecks["+i+"]");
								sw.ObjSet.Add(SkillChecks[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("SkillChecks");
			}

			// Perks uses clPerkType_ObjectID. A Perks list made entirely of null elements still
			// writes its wrapper and full Count, but no indexed fields.
			if(Perks != null)
			{
				sw.WriteObject("Perks");
				sw.WriteField("Count", Perks.Count);
				
				for(i = 0; i < Perks.Count; ++i)
				{
					if(Perks[i] != null)
					{
						if(Perks[i].clPerkType_ObjectID != 0L)
						{
							sw.WriteField("Perks["+i+"].ObjectID", Perks[i].clPerkType_ObjectID);
						}
						else
						{							
							sw.WriteField("Perks["+i+"].Hash", Perks[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Perks[i].GetHashCode()))
							{
								Perks[i].Serialize(sw, "Perks["+i+"]");
								sw.ObjSet.Add(Perks[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Perks");
			}

			// Origins uses clOrigin_ObjectID. A mix of id and id-less entries is written in index
			// order, each slot choosing its branch on its own.
			if(Origins != null)
			{
				sw.WriteObject("Origins");
				sw.WriteField("Count", Origins.Count);
				
				for(i = 0; i < Origins.Count; ++i)
				{
					if(Origins[i] != null)
					{
						if(Origins[i].clOrigin_ObjectID != 0L)
						{
							sw.WriteField("Origins["+i+"].ObjectID", Origins[i].clOrigin_ObjectID);
						}
						else
						{							
							sw.WriteField("Origins["+i+"].Hash", Origins[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Origins[i].GetHashCode()))
							{
								Origins[i].Serialize(sw, "Origins["+i+"]");
								sw.ObjSet.Add(Origins[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Origins");
			}

			// Crafts uses clCraftType_ObjectID. An id-less craft already written by an earlier
			// list, through the shared ObjSet, appears here only as Crafts[i].Hash.
			if(Crafts != null)
			{
				sw.WriteObject("Crafts");
				sw.WriteField("Count", Crafts.Count);
				
				for(i = 0; i < Crafts.Count; ++i)
				{
					if(Crafts[i] != null)
					{
						if(Crafts[i].clCraftType_ObjectID != 0L)
						{
							sw.WriteField("Crafts["+i+"].ObjectID", Crafts[i].clCraftType_ObjectID);
						}
						else
						{							
							sw.WriteField("Crafts["+i+"].Hash", Crafts[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Crafts[i].GetHashCode()))
							{
								Crafts[i].Serialize(sw, "Crafts["+i+"]");
								sw.ObjSet.Add(Crafts[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Crafts");
			}

			// ConditionGroups is written before Conditions. Any id-less object present in both
			// lists is therefore written in full under ConditionGroups.
			if(ConditionGroups != null)
			{
				sw.WriteObject("ConditionGroups");
				sw.WriteField("Count", ConditionGroups.Count);
				
				for(i = 0; i < ConditionGroups.Count; ++i)
				{
					if(ConditionGroups[i] != null)
					{
						if(ConditionGroups[i].clConditionGroup_ObjectID != 0L)
						{
							sw.WriteField("ConditionGroups["+i+"].ObjectID", ConditionGroups[i].clConditionGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("ConditionGroups["+i+"].Hash", ConditionGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(ConditionGroups[i].GetHashCode()))
							{
								ConditionGroups[i].Serialize(sw, "ConditionGroups["+i+"]");
								sw.ObjSet.Add(ConditionGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("ConditionGroups");
			}

			// Conditions uses clConditionType_ObjectID, a different field from the
			// clConditionGroup_ObjectID tested just above.
			if(Conditions != null)
			{
				sw.WriteObject("Conditions");
				sw.WriteField("Count", Conditions.Count);
				
				for(i = 0; i < Conditions.Count; ++i)
				{
					if(Conditions[i] != null)
					{
						if(Conditions[i].clConditionType_ObjectID != 0L)
						{
							sw.WriteField("Conditions["+i+"].ObjectID", Conditions[i].clConditionType_ObjectID);
						}
						else
						{							
							sw.WriteField("Conditions["+i+"].Hash", Conditions[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Conditions[i].GetHashCode()))
							{
								Conditions[i].Serialize(sw, "Conditions["+i+"]");
								sw.ObjSet.Add(Conditions[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Conditions");
			}

			// CharacterNames uses clCharacterName_ObjectID. With Count = 1 and an id of 3, the
			// object holds just Count = 1 and CharacterNames[0].ObjectID = 3.
			if(CharacterNames != null)
			{
				sw.WriteObject("CharacterNames");
				sw.WriteField("Count", CharacterNames.Count);
				
				for(i = 0; i < CharacterNames.Count; ++i)
				{
					if(CharacterNames[i] != null)
					{
						if(CharacterNames[i].clCharacterName_ObjectID != 0L)
						{
							sw.WriteField("CharacterNames["+i+"].ObjectID", CharacterNames[i].clCharacterName_ObjectID);
						}
						else
						{							
							sw.WriteField("CharacterNames["+i+"].Hash", CharacterNames[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(CharacterNames[i].GetHashCode()))
							{
								CharacterNames[i].Serialize(sw, "CharacterNames["+i+"]");
								sw.ObjSet.Add(CharacterNames[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("CharacterNames");
			}

			// CharacterEvents uses clCharacterEventType_ObjectID. Because null slots are skipped,
			// the highest index written may be lower than Count - 1.
			if(CharacterEvents != null)
			{
				sw.WriteObject("CharacterEvents");
				sw.WriteField("Count", CharacterEvents.Count);
				
				for(i = 0; i < CharacterEvents.Count; ++i)
				{
					if(CharacterEvents[i] != null)
					{
						if(CharacterEvents[i].clCharacterEventType_ObjectID != 0L)
						{
							sw.WriteField("CharacterEvents["+i+"].ObjectID", CharacterEvents[i].clCharacterEventType_ObjectID);
						}
						else
						{							
							sw.WriteField("CharacterEvents["+i+"].Hash", CharacterEvents[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(CharacterEvents[i].GetHashCode()))
							{
								CharacterEvents[i].Serialize(sw, "CharacterEvents["+i+"]");
								sw.ObjSet.Add(CharacterEvents[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("CharacterEvents");
			}

			// MoodConditions uses clMoodCondition_ObjectID. Each id-less body nests inside the
			// MoodConditions object, right after its Hash field.
			if(MoodConditions != null)
			{
				sw.WriteObject("MoodConditions");
				sw.WriteField("Count", MoodConditions.Count);
				
				for(i = 0; i < MoodConditions.Count; ++i)
				{
					if(MoodConditions[i] != null)
					{
						if(MoodConditions[i].clMoodCondition_ObjectID != 0L)
						{
							sw.WriteField("MoodConditions["+i+"].ObjectID", MoodConditions[i].clMoodCondition_ObjectID);
						}
						else
						{							
							sw.WriteField("MoodConditions["+i+"].Hash", MoodConditions[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(MoodConditions[i].GetHashCode()))
							{
								MoodConditions[i].Serialize(sw, "MoodConditions["+i+"]");
								sw.ObjSet.Add(MoodConditions[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("MoodConditions");
			}

			// The three face tables are written in the order FaceGroups, FaceParts, FaceSubgroups.
			// A shared id-less object gets its body in the first of these that lists it.
			if(FaceGroups != null)
			{
				sw.WriteObject("FaceGroups");
				sw.WriteField("Count", FaceGroups.Count);
				
				for(i = 0; i < FaceGroups.Count; ++i)
				{
					if(FaceGroups[i] != null)
					{
						if(FaceGroups[i].clFaceGroup_ObjectID != 0L)
						{
							sw.WriteField("FaceGroups["+i+"].ObjectID", FaceGroups[i].clFaceGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("FaceGroups["+i+"].Hash", FaceGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(FaceGroups[i].GetHashCode()))
							{
								FaceGroups[i].Serialize(sw, "FaceGroups["+i+"]");
								sw.ObjSet.Add(FaceGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("FaceGroups");
			}

			if(FaceParts != null)
			{
				sw.WriteObject("FaceParts");
				sw.WriteField("Count", FaceParts.Count);
				
				for(i = 0; i < FaceParts.Count; ++i)
				{
					if(FaceParts[i] != null)
					{
						if(FaceParts[i].clFacePart_ObjectID != 0L)
						{
							sw.WriteField("FaceParts["+i+"].ObjectID", FaceParts[i].clFacePart_ObjectID);
						}
						else
						{							
							sw.WriteField("FaceParts["+i+"].Hash", FaceParts[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(FaceParts[i].GetHashCode()))
							{
								FaceParts[i].Serialize(sw, "FaceParts["+i+"]");
								sw.ObjSet.Add(FaceParts[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("FaceParts");
			}

			if(FaceSubgroups != null)
			{
				sw.WriteObject("FaceSubgroups");
				sw.WriteField("Count", FaceSubgroups.Count);
				
				for(i = 0; i < FaceSubgroups.Count; ++i)
				{
					if(FaceSubgroups[i] != null)
					{
						if(FaceSubgroups[i].clFaceSubgroup_ObjectID != 0L)
						{
							sw.WriteField("FaceSubgroups["+i+"].ObjectID", FaceSubgroups[i].clFaceSubgroup_ObjectID);
						}
						else
						{							
							sw.WriteField("FaceSubgroups["+i+"].Hash", FaceSubgroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(FaceSubgroups[i].GetHashCode()))
							{
								FaceSubgroups[i].Serialize(sw, "FaceSubgroups["+i+"]");
								sw.ObjSet.Add(FaceSubgroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("FaceSubgroups");
			}

			// RelationConditions uses clRelationCondition_ObjectID, and Reactions below uses
			// clReactionStates_ObjectID. Each list tests only its own field.
			if(RelationConditions != null)
			{
				sw.WriteObject("RelationConditions");
				sw.WriteField("Count", RelationConditions.Count);
				
				for(i = 0; i < RelationConditions.Count; ++i)
				{
					if(RelationConditions[i] != null)
					{
						if(RelationConditions[i].clRelationCondition_ObjectID != 0L)
						{
							sw.WriteField("RelationConditions["+i+"].ObjectID", RelationConditions[i].clRelationCondition_ObjectID);
						}
						else
						{							
							sw.WriteField("RelationConditions["+i+"].Hash", RelationConditions[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(RelationConditions[i].GetHashCode()))
							{
								RelationConditions[i].Serialize(sw, "RelationConditions["+i+"]");
								sw.ObjSet.Add(RelationConditions[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("RelationConditions");
			}

			if(Reactions != null)
			{
				sw.WriteObject("Reactions");
				sw.WriteField("Count", Reactions.Count);
				
				for(i = 0; i < Reactions.Count; ++i)
				{
					if(Reactions[i] != null)
					{
						if(Reactions[i].clReactionStates_ObjectID != 0L)
						{
							sw.WriteField("Reactions["+i+"].ObjectID", Reactions[i].clReactionStates_ObjectID);
						}
						else
						{							
							sw.WriteField("Reactions["+i+"].Hash", Reactions[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Reactions[i].GetHashCode()))
							{
								Reactions[i].Serialize(sw, "Reactions["+i+"]");
								sw.ObjSet.Add(Reactions[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Reactions");
			}

			// StatChecks uses clStatCheckType_ObjectID. Example: hash 40 already recorded by the
			// Stats loop means a StatChecks slot holding that object writes StatChecks[i].Hash =
			// 40 and no body.
			if(StatChecks != null)
			{
				sw.WriteObject("StatChecks");
				sw.WriteField("Count", StatChecks.Count);
				
				for(i = 0; i < StatChecks.Count; ++i)
				{
					if(StatChecks[i] != null)
					{
						if(StatChecks[i].clStatCheckType_ObjectID != 0L)
						{
							sw.WriteField("StatChecks["+i+"].ObjectID", StatChecks[i].clStatCheckType_ObjectID);
						}
						else
						{							
							sw.WriteField("StatChecks["+i+"].Hash", StatChecks[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(StatChecks[i].GetHashCode()))
							{
								StatChecks[i].Serialize(sw, "StatChecks["+i+"]");
								sw.ObjSet.Add(StatChecks[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("StatChecks");
			}

			// BodyParts and BodyDamage both read clWoundTable_ObjectID. BodyParts runs first, so
			// an id-less object listed in both has its body under BodyParts[i] and only a Hash
			// under BodyDamage.
			if(BodyParts != null)
			{
				sw.WriteObject("BodyParts");
				sw.WriteField("Count", BodyParts.Count);
				
				for(i = 0; i < BodyParts.Count; ++i)
				{
					if(BodyParts[i] != null)
					{
						if(BodyParts[i].clWoundTable_ObjectID != 0L)
						{
							sw.WriteField("BodyParts["+i+"].ObjectID", BodyParts[i].clWoundTable_ObjectID);
						}
						else
						{							
							sw.WriteField("BodyParts["+i+"].Hash", BodyParts[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(BodyParts[i].GetHashCode()))
							{
								BodyParts[i].Serialize(sw, "BodyParts["+i+"]");
								sw.ObjSet.Add(BodyParts[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("BodyParts");
			}

			// ConditionEvolve sits between the two wound-table lists, so its object appears
			// between BodyParts and BodyDamage in the output.
			if(ConditionEvolve != null)
			{
				sw.WriteObject("ConditionEvolve");
				sw.WriteField("Count", ConditionEvolve.Count);
				
				for(i = 0; i < ConditionEvolve.Count; ++i)
				{
					if(ConditionEvolve[i] != null)
					{
						if(ConditionEvolve[i].clConditionEvolve_ObjectID != 0L)
						{
							sw.WriteField("ConditionEvolve["+i+"].ObjectID", ConditionEvolve[i].clConditionEvolve_ObjectID);
						}
						else
						{							
							sw.WriteField("ConditionEvolve["+i+"].Hash", ConditionEvolve[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(ConditionEvolve[i].GetHashCode()))
							{
								ConditionEvolve[i].Serialize(sw, "ConditionEvolve["+i+"]");
								sw.ObjSet.Add(ConditionEvolve[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("ConditionEvolve");
			}

			// BodyDamage tests the same clWoundTable_ObjectID field as BodyParts. Entries that are
			// also in BodyParts without an id resolve through the hash recorded there.
			if(BodyDamage != null)
			{
				sw.WriteObject("BodyDamage");
				sw.WriteField("Count", BodyDamage.Count);
				
				for(i = 0; i < BodyDamage.Count; ++i)
				{
					if(BodyDamage[i] != null)
					{
						if(BodyDamage[i].clWoundTable_ObjectID != 0L)
						{
							sw.WriteField("BodyDamage["+i+"].ObjectID", BodyDamage[i].clWoundTable_ObjectID);
						}
						else
						{							
							sw.WriteField("BodyDamage["+i+"].Hash", BodyDamage[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(BodyDamage[i].GetHashCode()))
							{
								BodyDamage[i].Serialize(sw, "BodyDamage["+i+"]");
								sw.ObjSet.Add(BodyDamage[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("BodyDamage");
			}

			// SkillGroups uses clSkillGroup_ObjectID and is written well after Skills. An object
			// in both lists therefore has its body under Skills.
			if(SkillGroups != null)
			{
				sw.WriteObject("SkillGroups");
				sw.WriteField("Count", SkillGroups.Count);
				
				for(i = 0; i < SkillGroups.Count; ++i)
				{
					if(SkillGroups[i] != null)
					{
						if(SkillGroups[i].clSkillGroup_ObjectID != 0L)
						{
							sw.WriteField("SkillGroups["+i+"].ObjectID", SkillGroups[i].clSkillGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("SkillGroups["+i+"].Hash", SkillGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(SkillGroups[i].GetHashCode()))
							{
								SkillGroups[i].Serialize(sw, "SkillGroups["+i+"]");
								sw.ObjSet.Add(SkillGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("SkillGroups");
			}

			// ItemGroups precedes Items. An id-less object reachable from both is written in full
			// in whichever of the two reaches ObjSet first.
			if(ItemGroups != null)
			{
				sw.WriteObject("ItemGroups");
				sw.WriteField("Count", ItemGroups.Count);
				
				for(i = 0; i < ItemGroups.Count; ++i)
				{
					if(ItemGroups[i] != null)
					{
						if(ItemGroups[i].clItemGroup_ObjectID != 0L)
						{
							sw.WriteField("ItemGroups["+i+"].ObjectID", ItemGroups[i].clItemGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("ItemGroups["+i+"].Hash", ItemGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(ItemGroups[i].GetHashCode()))
							{
								ItemGroups[i].Serialize(sw, "ItemGroups["+i+"]");
								sw.ObjSet.Add(ItemGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("ItemGroups");
			}

			// Example: Items.Count = 3 with [0] id 9, [1] null and [2] id 0 writes Count = 3,
			// Items[0].ObjectID = 9 and Items[2].Hash. The body tagged Items[2] follows if that
			// hash is new.
			if(Items != null)
			{
				sw.WriteObject("Items");
				sw.WriteField("Count", Items.Count);
				
				for(i = 0; i < Items.Count; ++i)
				{
					if(Items[i] != null)
					{
						if(Items[i].clItemType_ObjectID != 0L)
						{
							sw.WriteField("Items["+i+"].ObjectID", Items[i].clItemType_ObjectID);
						}
						else
						{							
							sw.WriteField("Items["+i+"].Hash", Items[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Items[i].GetHashCode()))
							{
								Items[i].Serialize(sw, "Items["+i+"]");
								sw.ObjSet.Add(Items[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Items");
			}

			// ItemLegal uses clItemLegal_ObjectID. Its block is independent of Items: it reads
			// only its own list and the shared ObjSet.
			if(ItemLegal != null)
			{
				sw.WriteObject("ItemLegal");
				sw.WriteField("Count", ItemLegal.Count);
				
				for(i = 0; i < ItemLegal.Count; ++i)
				{
					if(ItemLegal[i] != null)
					{
						if(ItemLegal[i].clItemLegal_ObjectID != 0L)
						{
							sw.WriteField("ItemLegal["+i+"].ObjectID", ItemLegal[i].clItemLegal_ObjectID);
						}
						else
						{							
							sw.WriteField("ItemLegal["+i+"].Hash", ItemLegal[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(ItemLegal[i].GetHashCode()))
							{
								ItemLegal[i].Serialize(sw, "ItemLegal["+i+"]");
								sw.ObjSet.Add(ItemLegal[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("ItemLegal");
			}

			// IngredientProperty is tested on clIngredientPropertyType_ObjectID. The singular
			// table name is used unchanged as both the wrapper tag and the key prefix.
			if(IngredientProperty != null)
			{
				sw.WriteObject("IngredientProperty");
				sw.WriteField("Count", IngredientProperty.Count);
				
				for(i = 0; i < IngredientProperty.Count; ++i)
				{
					if(IngredientProperty[i] != null)
					{
						if(IngredientProperty[i].clIngredientPropertyType_ObjectID != 0L)
						{
							sw.WriteField("IngredientProperty["+i+"].ObjectID", IngredientProperty[i].clIngredientPropertyType_ObjectID);
						}
						else
						{							
							sw.WriteField("IngredientProperty["+i+"].Hash", IngredientProperty[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(IngredientProperty[i].GetHashCode()))
							{
								IngredientProperty[i].Serialize(sw, "IngredientProperty["+i+"]");
								sw.ObjSet.Add(IngredientProperty[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("IngredientProperty");
			}

			// Recipe likewise keeps its singular name in keys, giving fields such as
			// Recipe[0].Hash under a Recipe object.
			if(Recipe != null)
			{
				sw.WriteObject("Recipe");
				sw.WriteField("Count", Recipe.Count);
				
				for(i = 0; i < Recipe.Count; ++i)
				{
					if(Recipe[i] != null)
					{
						if(Recipe[i].clRecipe_ObjectID != 0L)
						{
							sw.WriteField("Recipe["+i+"].ObjectID", Recipe[i].clRecipe_ObjectID);
						}
						else
						{							
							sw.WriteField("Recipe["+i+"].Hash", Recipe[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Recipe[i].GetHashCode()))
							{
								Recipe[i].Serialize(sw, "Recipe["+i+"]");
								sw.ObjSet.Add(Recipe[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Recipe");
			}

			// ItemState uses clItemState_ObjectID. A zero id routes its entries through the hash
			// path like every other list.
			if(ItemState != null)
			{
				sw.WriteObject("ItemState");
				sw.WriteField("Count", ItemState.Count);
				
				for(i = 0; i < ItemState.Count; ++i)
				{
					if(ItemState[i] != null)
					{
						if(ItemState[i].clItemState_ObjectID != 0L)
						{
							sw.WriteField("ItemState["+i+"].ObjectID", ItemState[i].clItemState_ObjectID);
						}
						else
						{							
							sw.WriteField("ItemState["+i+"].Hash", ItemState[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(ItemState[i].GetHashCode()))
							{
								ItemState[i].Serialize(sw, "ItemState["+i+"]");
								sw.ObjSet.Add(ItemState[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("ItemState");
			}

			// Books uses clBookType_ObjectID. Each id-less book writes its Hash before its body,
			// so a reader meets the hash first.
			if(Books != null)
			{
				sw.WriteObject("Books");
				sw.WriteField("Count", Books.Count);
				
				for(i = 0; i < Books.Count; ++i)
				{
					if(Books[i] != null)
					{
						if(Books[i].clBookType_ObjectID != 0L)
						{
							sw.WriteField("Books["+i+"].ObjectID", Books[i].clBookType_ObjectID);
						}
						else
						{							
							sw.WriteField("Books["+i+"].Hash", Books[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Books[i].GetHashCode()))
							{
								Books[i].Serialize(sw, "Books["+i+"]");
								sw.ObjSet.Add(Books[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Books");
			}

			// StartingEquipment tests clLoot_ObjectID, while the Loot list below tests
			// clLootTable_ObjectID. The two lists do not share an id field, though they do share
			// ObjSet by hash.
			if(StartingEquipment != null)
			{
				sw.WriteObject("StartingEquipment");
				sw.WriteField("Count", StartingEquipment.Count);
				
				for(i = 0; i < StartingEquipment.Count; ++i)
				{
					if(StartingEquipment[i] != null)
					{
						if(StartingEquipment[i].clLoot_ObjectID != 0L)
						{
							sw.WriteField("StartingEquipment["+i+"].ObjectID", StartingEquipment[i].clLoot_ObjectID);
						}
						else
						{							
							sw.WriteField("StartingEquipment["+i+"].Hash", StartingEquipment[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(StartingEquipment[i].GetHashCode()))
							{
								StartingEquipment[i].Serialize(sw, "StartingEquipment["+i+"]");
								sw.ObjSet.Add(StartingEquipment[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("StartingEquipment");
			}

			// EquipmentSlots uses clEquipmentSlot_ObjectID and is written after StartingEquipment.
			// It does not depend on any value written there.
			if(EquipmentSlots != null)
			{
				sw.WriteObject("EquipmentSlots");
				sw.WriteField("Count", EquipmentSlots.Count);
				
				for(i = 0; i < EquipmentSlots.Count; ++i)
				{
					if(EquipmentSlots[i] != null)
					{
						if(EquipmentSlots[i].clEquipmentSlot_ObjectID != 0L)
						{
							sw.WriteField("EquipmentSlots["+i+"].ObjectID", EquipmentSlots[i].clEquipmentSlot_ObjectID);
						}
						else
						{							
							sw.WriteField("EquipmentSlots["+i+"].Hash", EquipmentSlots[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(EquipmentSlots[i].GetHashCode()))
							{
								EquipmentSlots[i].Serialize(sw, "EquipmentSlots["+i+"]");
								sw.ObjSet.Add(EquipmentSlots[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("EquipmentSlots");
			}

			// Loot is keyed on clLootTable_ObjectID. An id-less table already written from
			// StartingEquipment's nested bodies, if its hash was recorded there, appears here only
			// as a Hash.
			if(Loot != null)
			{
				sw.WriteObject("Loot");
				sw.WriteField("Count", Loot.Count);
				
				for(i = 0; i < Loot.Count; ++i)
				{
					if(Loot[i] != null)
					{
						if(Loot[i].clLootTable_ObjectID != 0L)
						{
							sw.WriteField("Loot["+i+"].ObjectID", Loot[i].clLootTable_ObjectID);
						}
						else
						{							
							sw.WriteField("Loot["+i+"].Hash", Loot[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Loot[i].GetHashCode()))
							{
								Loot[i].Serialize(sw, "Loot["+i+"]");
								sw.ObjSet.Add(Loot[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Loot");
			}

			// Biomes uses clBiomeType_ObjectID. It comes before LocationTypes and LocationGroups,
			// so any object shared with them gets its body here.
			if(Biomes != null)
			{
				sw.WriteObject("Biomes");
				sw.WriteField("Count", Biomes.Count);
				
				for(i = 0; i < Biomes.Count; ++i)
				{
					if(Biomes[i] != null)
					{
						if(Biomes[i].clBiomeType_ObjectID != 0L)
						{
							sw.WriteField("Biomes["+i+"].ObjectID", Biomes[i].clBiomeType_ObjectID);
						}
						else
						{							
							sw.WriteField("Biomes["+i+"].Hash", Biomes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
							{
								Biomes[i].Serialize(sw, "Biomes["+i+"]");
								sw.ObjSet.Add(Biomes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Biomes");
			}

			if(LocationTypes != null)
			{
				sw.WriteObject("LocationTypes");
				sw.WriteField("Count", LocationTypes.Count);
				
				for(i = 0; i < LocationTypes.Count; ++i)
				{
					if(LocationTypes[i] != null)
					{
						if(LocationTypes[i].clLocationType_ObjectID != 0L)
						{
							sw.WriteField("LocationTypes["+i+"].ObjectID", LocationTypes[i].clLocationType_ObjectID);
						}
						else
						{							
							sw.WriteField("LocationTypes["+i+"].Hash", LocationTypes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LocationTypes[i].GetHashCode()))
							{
								LocationTypes[i].Serialize(sw, "LocationTypes["+i+"]");
								sw.ObjSet.Add(LocationTypes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LocationTypes");
			}

			// Reputation keeps its singular name in keys. It is tested on clReputation_ObjectID.
			if(Reputation != null)
			{
				sw.WriteObject("Reputation");
				sw.WriteField("Count", Reputation.Count);
				
				for(i = 0; i < Reputation.Count; ++i)
				{
					if(Reputation[i] != null)
					{
						if(Reputation[i].clReputation_ObjectID != 0L)
						{
							sw.WriteField("Reputation["+i+"].ObjectID", Reputation[i].clReputation_ObjectID);
						}
						else
						{							
							sw.WriteField("Reputation["+i+"].Hash", Reputation[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Reputation[i].GetHashCode()))
							{
								Reputation[i].Serialize(sw, "Reputation["+i+"]");
								sw.ObjSet.Add(Reputation[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Reputation");
			}

			// Creatures reads CreatureType_ObjectID, a name without the cl prefix most other
			// tables use. The zero test and the Hash path are otherwise identical.
			if(Creatures != null)
			{
				sw.WriteObject("Creatures");
				sw.WriteField("Count", Creatures.Count);
				
				for(i = 0; i < Creatures.Count; ++i)
				{
					if(Creatures[i] != null)
					{
						if(Creatures[i].CreatureType_ObjectID != 0L)
						{
							sw.WriteField("Creatures["+i+"].ObjectID", Creatures[i].CreatureType_ObjectID);
						}
						else
						{							
							sw.WriteField("Creatures["+i+"].Hash", Creatures[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Creatures[i].GetHashCode()))
							{
								Creatures[i].Serialize(sw, "Creatures["+i+"]");
								sw.ObjSet.Add(Creatures[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Creatures");
			}

			// MapNames uses clMapName_ObjectID. Example: two id-less names with equal hash codes
			// write two Hash fields with one shared value, and only the first gets a body.
			if(MapNames != null)
			{
				sw.WriteObject("MapNames");
				sw.WriteField("Count", MapNames.Count);
				
				for(i = 0; i < MapNames.Count; ++i)
				{
					if(MapNames[i] != null)
					{
						if(MapNames[i].clMapName_ObjectID != 0L)
						{
							sw.WriteField("MapNames["+i+"].ObjectID", MapNames[i].clMapName_ObjectID);
						}
						else
						{							
							sw.WriteField("MapNames["+i+"].Hash", MapNames[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(MapNames[i].GetHashCode()))
							{
								MapNames[i].Serialize(sw, "MapNames["+i+"]");
								sw.ObjSet.Add(MapNames[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("MapNames");
			}

			if(LocationGroups != null)
			{
				sw.WriteObject("LocationGroups");
				sw.WriteField("Count", LocationGroups.Count);
				
				for(i = 0; i < LocationGroups.Count; ++i)
				{
					if(LocationGroups[i] != null)
					{
						if(LocationGroups[i].clLocationGroup_ObjectID != 0L)
						{
							sw.WriteField("LocationGroups["+i+"].ObjectID", LocationGroups[i].clLocationGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("LocationGroups["+i+"].Hash", LocationGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(LocationGroups[i].GetHashCode()))
							{
								LocationGroups[i].Serialize(sw, "LocationGroups["+i+"]");
								sw.ObjSet.Add(LocationGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("LocationGroups");
			}

			// CreatureGroups and EnemyGroups are separate lists with their own id fields. An
			// object present in both is still written in full only once, under CreatureGroups.
			if(CreatureGroups != null)
			{
				sw.WriteObject("CreatureGroups");
				sw.WriteField("Count", CreatureGroups.Count);
				
				for(i = 0; i < CreatureGroups.Count; ++i)
				{
					if(CreatureGroups[i] != null)
					{
						if(CreatureGroups[i].clCreatureGroup_ObjectID != 0L)
						{
							sw.WriteField("CreatureGroups["+i+"].ObjectID", CreatureGroups[i].clCreatureGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("CreatureGroups["+i+"].Hash", CreatureGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(CreatureGroups[i].GetHashCode()))
							{
								CreatureGroups[i].Serialize(sw, "CreatureGroups["+i+"]");
								sw.ObjSet.Add(CreatureGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("CreatureGroups");
			}

			if(EnemyGroups != null)
			{
				sw.WriteObject("EnemyGroups");
				sw.WriteField("Count", EnemyGroups.Count);
				
				for(i = 0; i < EnemyGroups.Count; ++i)
				{
					if(EnemyGroups[i] != null)
					{
						if(EnemyGroups[i].clEnemyGroup_ObjectID != 0L)
						{
							sw.WriteField("EnemyGroups["+i+"].ObjectID", EnemyGroups[i].clEnemyGroup_ObjectID);
						}
						else
						{							
							sw.WriteField("EnemyGroups["+i+"].Hash", EnemyGroups[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(EnemyGroups[i].GetHashCode()))
							{
								EnemyGroups[i].Serialize(sw, "EnemyGroups["+i+"]");
								sw.ObjSet.Add(EnemyGroups[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("EnemyGroups");
			}

			// MapEvents tests EventType_ObjectID, while Events below tests clEventType_ObjectID.
			// These are different fields, so one object could be handled by id in one list and by
			// hash in the other.
			if(MapEvents != null)
			{
				sw.WriteObject("MapEvents");
				sw.WriteField("Count", MapEvents.Count);
				
				for(i = 0; i < MapEvents.Count; ++i)
				{
					if(MapEvents[i] != null)
					{
						if(MapEvents[i].EventType_ObjectID != 0L)
						{
							sw.WriteField("MapEvents["+i+"].ObjectID", MapEvents[i].EventType_ObjectID);
						}
						else
						{							
							sw.WriteField("MapEvents["+i+"].Hash", MapEvents[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(MapEvents[i].GetHashCode()))
							{
								MapEvents[i].Serialize(sw, "MapEvents["+i+"]");
								sw.ObjSet.Add(MapEvents[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("MapEvents");
			}

			// Rooms uses clRoomType_ObjectID. It is followed by Tasks, Activities and Abilities,
			// each repeating the same per-slot choice between ObjectID and Hash.
			if(Rooms != null)
			{
				sw.WriteObject("Rooms");
				sw.WriteField("Count", Rooms.Count);
				
				for(i = 0; i < Rooms.Count; ++i)
				{
					if(Rooms[i] != null)
					{
						if(Rooms[i].clRoomType_ObjectID != 0L)
						{
							sw.WriteField("Rooms["+i+"].ObjectID", Rooms[i].clRoomType_ObjectID);
						}
						else
						{							
							sw.WriteField("Rooms["+i+"].Hash", Rooms[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Rooms[i].GetHashCode()))
							{
								Rooms[i].Serialize(sw, "Rooms["+i+"]");
								sw.ObjSet.Add(Rooms[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Rooms");
			}

			if(Tasks != null)
			{
				sw.WriteObject("Tasks");
				sw.WriteField("Count", Tasks.Count);
				
				for(i = 0; i < Tasks.Count; ++i)
				{
					if(Tasks[i] != null)
					{
						if(Tasks[i].clTaskType_ObjectID != 0L)
						{
							sw.WriteField("Tasks["+i+"].ObjectID", Tasks[i].clTaskType_ObjectID);
						}
						else
						{							
							sw.WriteField("Tasks["+i+"].Hash", Tasks[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Tasks[i].GetHashCode()))
							{
								Tasks[i].Serialize(sw, "Tasks["+i+"]");
								sw.ObjSet.Add(Tasks[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Tasks");
			}

			// Activities uses clActivity_ObjectID. A throw from any body here leaves both
			// Activities and the wrapper unclosed in sw.
			if(Activities != null)
			{
				sw.WriteObject("Activities");
				sw.WriteField("Count", Activities.Count);
				
				for(i = 0; i < Activities.Count; ++i)
				{
					if(Activities[i] != null)
					{
						if(Activities[i].clActivity_ObjectID != 0L)
						{
							sw.WriteField("Activities["+i+"].ObjectID", Activities[i].clActivity_ObjectID);
						}
						else
						{							
							sw.WriteField("Activities["+i+"].Hash", Activities[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Activities[i].GetHashCode()))
							{
								Activities[i].Serialize(sw, "Activities["+i+"]");
								sw.ObjSet.Add(Activities[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Activities");
			}

			if(Abilities != null)
			{
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				
				for(i = 0; i < Abilities.Count; ++i)
				{
					if(Abilities[i] != null)
					{
						if(Abilities[i].clAbility_ObjectID != 0L)
						{
							sw.WriteField("Abilities["+i+"].ObjectID", Abilities[i].clAbility_ObjectID);
						}
						else
						{							
							sw.WriteField("Abilities["+i+"].Hash", Abilities[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								Abilities[i].Serialize(sw, "Abilities["+i+"]");
								sw.ObjSet.Add(Abilities[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Abilities");
			}

			// Events is keyed on clEventType_ObjectID. Its bodies come after MapEvents, so an
			// id-less object shared by both lists has its body under MapEvents.
			if(Events != null)
			{
				sw.WriteObject("Events");
				sw.WriteField("Count", Events.Count);
				
				for(i = 0; i < Events.Count; ++i)
				{
					if(Events[i] != null)
					{
						if(Events[i].clEventType_ObjectID != 0L)
						{
							sw.WriteField("Events["+i+"].ObjectID", Events[i].clEventType_ObjectID);
						}
						else
						{							
							sw.WriteField("Events["+i+"].Hash", Events[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Events[i].GetHashCode()))
							{
								Events[i].Serialize(sw, "Events["+i+"]");
								sw.ObjSet.Add(Events[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Events");
			}

			// Parameters tests clParameterType_ObjectID, whereas StatParameters at the top tests
			// ParameterType_ObjectID. The two lists use different id fields.
			if(Parameters != null)
			{
				sw.WriteObject("Parameters");
				sw.WriteField("Count", Parameters.Count);
				
				for(i = 0; i < Parameters.Count; ++i)
				{
					if(Parameters[i] != null)
					{
						if(Parameters[i].clParameterType_ObjectID != 0L)
						{
							sw.WriteField("Parameters["+i+"].ObjectID", Parameters[i].clParameterType_ObjectID);
						}
						else
						{							
							sw.WriteField("Parameters["+i+"].Hash", Parameters[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Parameters[i].GetHashCode()))
							{
								Parameters[i].Serialize(sw, "Parameters["+i+"]");
								sw.ObjSet.Add(Parameters[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Parameters");
			}

			// Spells uses clSpell_ObjectID. With Count = 1 and a null element, the output is the
			// Spells object with Count = 1 and nothing else.
			if(Spells != null)
			{
				sw.WriteObject("Spells");
				sw.WriteField("Count", Spells.Count);
				
				for(i = 0; i < Spells.Count; ++i)
				{
					if(Spells[i] != null)
					{
						if(Spells[i].clSpell_ObjectID != 0L)
						{
							sw.WriteField("Spells["+i+"].ObjectID", Spells[i].clSpell_ObjectID);
						}
						else
						{							
							sw.WriteField("Spells["+i+"].Hash", Spells[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Spells[i].GetHashCode()))
							{
								Spells[i].Serialize(sw, "Spells["+i+"]");
								sw.ObjSet.Add(Spells[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Spells");
			}

			// Knowledge keeps its singular name in keys. It is tested on clKnowledgeType_ObjectID.
			if(Knowledge != null)
			{
				sw.WriteObject("Knowledge");
				sw.WriteField("Count", Knowledge.Count);
				
				for(i = 0; i < Knowledge.Count; ++i)
				{
					if(Knowledge[i] != null)
					{
						if(Knowledge[i].clKnowledgeType_ObjectID != 0L)
						{
							sw.WriteField("Knowledge["+i+"].ObjectID", Knowledge[i].clKnowledgeType_ObjectID);
						}
						else
						{							
							sw.WriteField("Knowledge["+i+"].Hash", Knowledge[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Knowledge[i].GetHashCode()))
							{
								Knowledge[i].Serialize(sw, "Knowledge["+i+"]");
								sw.ObjSet.Add(Knowledge[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Knowledge");
			}

			// Colors precedes ColorTypes. An id-less object in both lists has its body under
			// Colors and only a Hash under ColorTypes.
			if(Colors != null)
			{
				sw.WriteObject("Colors");
				sw.WriteField("Count", Colors.Count);
				
				for(i = 0; i < Colors.Count; ++i)
				{
					if(Colors[i] != null)
					{
						if(Colors[i].clColor_ObjectID != 0L)
						{
							sw.WriteField("Colors["+i+"].ObjectID", Colors[i].clColor_ObjectID);
						}
						else
						{							
							sw.WriteField("Colors["+i+"].Hash", Colors[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(Colors[i].GetHashCode()))
							{
								Colors[i].Serialize(sw, "Colors["+i+"]");
								sw.ObjSet.Add(Colors[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("Colors");
			}

			if(ColorTypes != null)
			{
				sw.WriteObject("ColorTypes");
				sw.WriteField("Count", ColorTypes.Count);
				
				for(i = 0; i < ColorTypes.Count; ++i)
				{
					if(ColorTypes[i] != null)
					{
						if(ColorTypes[i].clColorType_ObjectID != 0L)
						{
							sw.WriteField("ColorTypes["+i+"].ObjectID", ColorTypes[i].clColorType_ObjectID);
						}
						else
						{							
							sw.WriteField("ColorTypes["+i+"].Hash", ColorTypes[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(ColorTypes[i].GetHashCode()))
							{
								ColorTypes[i].Serialize(sw, "ColorTypes["+i+"]");
								sw.ObjSet.Add(ColorTypes[i].GetHashCode());
							}
						}
					}
				}
						
				sw.WriteEndObject("ColorTypes");
			}

			// GameEnds is the last list written. Its entries can resolve through hashes recorded
			// by any block above it.
			if(GameEnds != null)
			{
				sw.WriteObject("GameEnds");
				sw.WriteField("Count", GameEnds.Count);
				
				for(i = 0; i < GameEnds.Count; ++i)
				{
					if(GameEnds[i] != null)
					{
						if(GameEnds[i].clGameEnd_ObjectID != 0L)
						{
							sw.WriteField("GameEnds["+i+"].ObjectID", GameEnds[i].clGameEnd_ObjectID);
						}
						else
						{							
							sw.WriteField("GameEnds["+i+"].Hash", GameEnds[i].GetHashCode());
							
							if(!sw.ObjSet.Contains(GameEnds[i].GetHashCode()))
							{
								GameEnds[i].Serialize(sw, "GameEnds["+i+"]");
								sw.ObjSet.Add(GameEnds[i].GetHashCode());
							}
						}
					}
				}
						
				// Closing GameEnds finishes the table section. A new table added after this point
				// would land just before the wrapper's close.
				sw.WriteEndObject("GameEnds");
			}


			#endregion


			// Closes the wrapper with the resolved tag_name, balancing the WriteObject at the top.
			// Every table object opened above has already been closed.
			sw.WriteEndObject(tag_name);

			// The callback runs only after the whole object, closing tag included, is in sw, and
			// only when a handler is attached. It receives no arguments and is skipped if any
			// nested Serialize threw earlier.
			if(OnAfterSerialize != null) OnAfterSerialize();
		}
		#endregion





	}
	


}
