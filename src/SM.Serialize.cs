/*
 * Writes the static SM game state into a GStringWriter as a tree of tagged objects, and reads it
 * back from a string. Serialize() opens a writer, runs the two-argument Serialize under the "SM"
 * tag and returns the text. Deserialize(string) finds that same "SM" object in a GStringReader and
 * passes it to SM's Deserialize(ReadItem, bool) overload. Each reference member is written as an
 * ObjectID when that ID is nonzero; otherwise it is written as a Hash, followed by the object's
 * own nested body the first time that hash is seen. The writer's ObjSet holds the hashes already
 * written and is shared by every nested Serialize call. Lists and arrays are written as a Count
 * plus indexed entries, dictionaries as a Count plus Key entries, and scalars as plain fields.
 */
using System;

namespace LogicEngine
{
    public static partial class SM
    {
        #region Methods
        /// <summary>
        /// Produces the complete text for the SM state under the fixed "SM" tag, which is the tag
        /// Deserialize(string) looks for, so output from this method can be read back by it
        /// directly.
        /// </summary>
        public static string Serialize()
        {
            // The writer is disposed when the block ends, so the text has to be taken out with
            // ToString inside the block; the return value is computed before disposal runs.
            using(GStringWriter sw = new GStringWriter())
            {
                // A fresh writer is used, so its ObjSet starts empty and every object without an
                // ObjectID gets its body written at its first appearance in this pass.
                Serialize(sw, "SM");
                return sw.ToString();
            }
        }
        
        /// <summary>
        /// Appends the SM state to an existing writer as one object named tag_name. Passing in a
        /// writer that is already in use makes SM share its ObjSet, so objects already written
        /// elsewhere in that pass appear here only as a Hash.
        /// </summary>
        public static void Serialize(GStringWriter sw,string tag_name)
        {
            // An empty tag falls back to "SM", the same name used by the parameterless overload
            // and looked up by Deserialize(string).
            if (tag_name == "") { tag_name = "SM"; }
            if (sw == null) sw = new GStringWriter();
            
            // Opens the SM object; every field below is written inside it until the matching
            // WriteEndObject at the end.
            sw.WriteObject(tag_name);
            

			// SM members
			if (Game != null)
			{
				// A nonzero ObjectID is written on its own and no body follows, so ObjSet is
				// neither read nor changed on this path. Zero is the only value that triggers
				// inline serialization.
				if (Game.Game_ObjectID!=0)
				{
					sw.WriteField("Game.ObjectID", Game.Game_ObjectID);
				}
				else
				{
					// The Hash field comes before the body, so a reader meets the key first and
					// then the nested "Game" object, if one was written.
					sw.WriteField("Game.Hash",Game.GetHashCode());
					if (!sw.ObjSet.Contains(Game.GetHashCode()))
					{
						// The hash is recorded before the body is written, so a reference back to
						// this object from inside its own body is written as a bare Hash.
						sw.ObjSet.Add(Game.GetHashCode());
						Game.Serialize(sw,"Game");
					}
				}
			}
			sw.WriteField("bActive",bActive,false);
			// A null list writes nothing at all, not even an empty Characters object, while an
			// empty list writes the object with Count 0.
			if (Characters != null)
			{
				sw.WriteObject("Characters");
				// Count is the full list length including null entries, so indices in the field
				// names can skip numbers. For example, with three entries where [0] has ObjectID
				// 7, [1] is null and [2] has ID 0 and an unseen hash h, the output is Count=3,
				// Characters[0].ObjectID=7, Characters[2].Hash=h, and then a nested object tagged
				// "Characters[2]".
				sw.WriteField("Count",Characters.Count);
				for (int i = 0;i < Characters.Count; i++)
				{
			        // A null element writes no field, so its index is missing from the output.
			        if (Characters[i]!=null )
					{
						if (Characters[i].clCharacter_ObjectID != 0)
						{
							sw.WriteField("Characters[" + i.ToString() + "].ObjectID", Characters[i].clCharacter_ObjectID);
						}
						else
						{
							sw.WriteField("Characters[" + i.ToString() + "].Hash", Characters[i].GetHashCode());
							if (!sw.ObjSet.Contains(Characters[i].GetHashCode()))
							{
								sw.ObjSet.Add(Characters[i].GetHashCode());
								// The element's tag includes its index, so its body is nested
								// inside the Characters object under a name that matches the Hash
								// field written just above.
								Characters[i].Serialize(sw,"Characters[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("Characters");
			}
			if (Dead != null)
			{
				sw.WriteObject("Dead");
				sw.WriteField("Count",Dead.Count);
				for (int i = 0;i < Dead.Count; i++)
				{
			        if (Dead[i]!=null )
					{
						if (Dead[i].clCharacter_ObjectID != 0)
						{
							sw.WriteField("Dead[" + i.ToString() + "].ObjectID", Dead[i].clCharacter_ObjectID);
						}
						else
						{
							sw.WriteField("Dead[" + i.ToString() + "].Hash", Dead[i].GetHashCode());
							if (!sw.ObjSet.Contains(Dead[i].GetHashCode()))
							{
								sw.ObjSet.Add(Dead[i].GetHashCode());
								Dead[i].Serialize(sw,"Dead[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("Dead");
			}
			if (Mage != null)
			{
				// Mage may be the same instance as an entry in Characters, Dead or Idlers. Because
				// those lists are written first, a Mage with ID 0 whose hash is already in ObjSet
				// is written here only as Mage.Hash.
				if (Mage.clCharacter_ObjectID!=0)
				{
					sw.WriteField("Mage.ObjectID", Mage.clCharacter_ObjectID);
				}
				else
				{
					sw.WriteField("Mage.Hash",Mage.GetHashCode());
					if (!sw.ObjSet.Contains(Mage.GetHashCode()))
					{
						sw.ObjSet.Add(Mage.GetHashCode());
						Mage.Serialize(sw,"Mage");
					}
				}
			}
			if (Quests != null)
			{
				sw.WriteObject("Quests");
				sw.WriteField("Count",Quests.Count);
				for (int i = 0;i < Quests.Count; i++)
				{
			        if (Quests[i]!=null )
					{
						if (Quests[i].clQuest_ObjectID != 0)
						{
							sw.WriteField("Quests[" + i.ToString() + "].ObjectID", Quests[i].clQuest_ObjectID);
						}
						else
						{
							sw.WriteField("Quests[" + i.ToString() + "].Hash", Quests[i].GetHashCode());
							if (!sw.ObjSet.Contains(Quests[i].GetHashCode()))
							{
								sw.ObjSet.Add(Quests[i].GetHashCode());
								Quests[i].Serialize(sw,"Quests[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("Quests");
			}
			if (OldQuests != null)
			{
				sw.WriteObject("OldQuests");
				sw.WriteField("Count",OldQuests.Count);
				for (int i = 0;i < OldQuests.Count; i++)
				{
			        if (OldQuests[i]!=null )
					{
						if (OldQuests[i].clQuest_ObjectID != 0)
						{
							sw.WriteField("OldQuests[" + i.ToString() + "].ObjectID", OldQuests[i].clQuest_ObjectID);
						}
						else
						{
							sw.WriteField("OldQuests[" + i.ToString() + "].Hash", OldQuests[i].GetHashCode());
							if (!sw.ObjSet.Contains(OldQuests[i].GetHashCode()))
							{
								sw.ObjSet.Add(OldQuests[i].GetHashCode());
								OldQuests[i].Serialize(sw,"OldQuests[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("OldQuests");
			}
			if (Items != null)
			{
				sw.WriteObject("Items");
				sw.WriteField("Count",Items.Count);
				for (int i = 0;i < Items.Count; i++)
				{
			        if (Items[i]!=null )
					{
						if (Items[i].clItem_ObjectID != 0)
						{
							sw.WriteField("Items[" + i.ToString() + "].ObjectID", Items[i].clItem_ObjectID);
						}
						else
						{
							sw.WriteField("Items[" + i.ToString() + "].Hash", Items[i].GetHashCode());
							if (!sw.ObjSet.Contains(Items[i].GetHashCode()))
							{
								sw.ObjSet.Add(Items[i].GetHashCode());
								Items[i].Serialize(sw,"Items[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("Items");
			}
			if (Rituals != null)
			{
				sw.WriteObject("Rituals");
				sw.WriteField("Count",Rituals.Count);
				for (int i = 0;i < Rituals.Count; i++)
				{
			        if (Rituals[i]!=null )
					{
						if (Rituals[i].clRitual_ObjectID != 0)
						{
							sw.WriteField("Rituals[" + i.ToString() + "].ObjectID", Rituals[i].clRitual_ObjectID);
						}
						else
						{
							sw.WriteField("Rituals[" + i.ToString() + "].Hash", Rituals[i].GetHashCode());
							if (!sw.ObjSet.Contains(Rituals[i].GetHashCode()))
							{
								sw.ObjSet.Add(Rituals[i].GetHashCode());
								Rituals[i].Serialize(sw,"Rituals[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("Rituals");
			}
			// Scalar fields such as Time are written unconditionally, between the reference
			// members, in this fixed order.
			sw.WriteField("Time",Time);
			if (Map != null)
			{
				if (Map.clMap_ObjectID!=0)
				{
					sw.WriteField("Map.ObjectID", Map.clMap_ObjectID);
				}
				else
				{
					sw.WriteField("Map.Hash",Map.GetHashCode());
					if (!sw.ObjSet.Contains(Map.GetHashCode()))
					{
						sw.ObjSet.Add(Map.GetHashCode());
						Map.Serialize(sw,"Map");
					}
				}
			}
			if (StudentSchedule != null)
			{
				sw.WriteObject("StudentSchedule");
				// The schedules are arrays, so Count comes from Length; null slots are counted but
				// written as nothing, the same as list entries.
				sw.WriteField("Count",StudentSchedule.Length);
				for (int i = 0;i < StudentSchedule.Length; i++)
				{
			        if (StudentSchedule[i]!=null )
					{
						if (StudentSchedule[i].clTaskType_ObjectID != 0)
						{
							sw.WriteField("StudentSchedule[" + i.ToString() + "].ObjectID", StudentSchedule[i].clTaskType_ObjectID);
						}
						else
						{
							sw.WriteField("StudentSchedule[" + i.ToString() + "].Hash", StudentSchedule[i].GetHashCode());
							if (!sw.ObjSet.Contains(StudentSchedule[i].GetHashCode()))
							{
								sw.ObjSet.Add(StudentSchedule[i].GetHashCode());
								StudentSchedule[i].Serialize(sw,"StudentSchedule[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("StudentSchedule");
			}
			if (MageSchedule != null)
			{
				sw.WriteObject("MageSchedule");
				sw.WriteField("Count",MageSchedule.Length);
				for (int i = 0;i < MageSchedule.Length; i++)
				{
			        if (MageSchedule[i]!=null )
					{
						if (MageSchedule[i].clTask_ObjectID != 0)
						{
							sw.WriteField("MageSchedule[" + i.ToString() + "].ObjectID", MageSchedule[i].clTask_ObjectID);
						}
						else
						{
							sw.WriteField("MageSchedule[" + i.ToString() + "].Hash", MageSchedule[i].GetHashCode());
							if (!sw.ObjSet.Contains(MageSchedule[i].GetHashCode()))
							{
								sw.ObjSet.Add(MageSchedule[i].GetHashCode());
								MageSchedule[i].Serialize(sw,"MageSchedule[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("MageSchedule");
			}
			if (QuestSchedule != null)
			{
				sw.WriteObject("QuestSchedule");
				sw.WriteField("Count",QuestSchedule.Length);
				for (int i = 0;i < QuestSchedule.Length; i++)
				{
			        if (QuestSchedule[i]!=null )
					{
						if (QuestSchedule[i].clTaskType_ObjectID != 0)
						{
							sw.WriteField("QuestSchedule[" + i.ToString() + "].ObjectID", QuestSchedule[i].clTaskType_ObjectID);
						}
						else
						{
							sw.WriteField("QuestSchedule[" + i.ToString() + "].Hash", QuestSchedule[i].GetHashCode());
							if (!sw.ObjSet.Contains(QuestSchedule[i].GetHashCode()))
							{
								sw.ObjSet.Add(QuestSchedule[i].GetHashCode());
								QuestSchedule[i].Serialize(sw,"QuestSchedule[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("QuestSchedule");
			}
			if (DefaultSchedule != null)
			{
				sw.WriteObject("DefaultSchedule");
				sw.WriteField("Count",DefaultSchedule.Length);
				for (int i = 0;i < DefaultSchedule.Length; i++)
				{
			        if (DefaultSchedule[i]!=null )
					{
						if (DefaultSchedule[i].clTaskType_ObjectID != 0)
						{
							sw.WriteField("DefaultSchedule[" + i.ToString() + "].ObjectID", DefaultSchedule[i].clTaskType_ObjectID);
						}
						else
						{
							sw.WriteField("DefaultSchedule[" + i.ToString() + "].Hash", DefaultSchedule[i].GetHashCode());
							if (!sw.ObjSet.Contains(DefaultSchedule[i].GetHashCode()))
							{
								sw.ObjSet.Add(DefaultSchedule[i].GetHashCode());
								DefaultSchedule[i].Serialize(sw,"DefaultSchedule[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("DefaultSchedule");
			}
			if (Idlers != null)
			{
				sw.WriteObject("Idlers");
				sw.WriteField("Count",Idlers.Count);
				for (int i = 0;i < Idlers.Count; i++)
				{
			        if (Idlers[i]!=null )
					{
						if (Idlers[i].clCharacter_ObjectID != 0)
						{
							sw.WriteField("Idlers[" + i.ToString() + "].ObjectID", Idlers[i].clCharacter_ObjectID);
						}
						else
						{
							sw.WriteField("Idlers[" + i.ToString() + "].Hash", Idlers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Idlers[i].GetHashCode()))
							{
								sw.ObjSet.Add(Idlers[i].GetHashCode());
								Idlers[i].Serialize(sw,"Idlers[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("Idlers");
			}
			if (Knowledge != null)
			{
				sw.WriteObject("Knowledge");
				sw.WriteField("Count",Knowledge.Count);
				// Dictionaries have no index, so counter numbers the entries in enumeration order
				// and supplies the [n] in each field name.
				int counter = 0;
				foreach (var item in Knowledge)
				{
							// The key is always written as its ToString text, even when the value
							// is null, so every counted entry has at least a Key field.
							sw.WriteField("Knowledge[" + counter.ToString() + "].Key", item.Key.ToString());
					// A null value leaves the entry with only its Key field and no ObjectID or
					// Hash.
					if (item.Value != null)
					{
						if (item.Value.clKnowledge_ObjectID != 0)
						{
							sw.WriteField("Knowledge[" + counter.ToString() + "].ObjectID", item.Value.clKnowledge_ObjectID);
						}
						else
						{
							sw.WriteField("Knowledge[" + counter.ToString() + "].Hash", item.Value.GetHashCode());
							if (!sw.ObjSet.Contains(item.Value.GetHashCode()))
							{
								sw.ObjSet.Add(item.Value.GetHashCode());
								item.Value.Serialize(sw,"Knowledge[" + counter.ToString() + "]");
							}
						}
					}
					// The counter advances for entries with null values as well, so the numbers
					// stay in step with the enumeration position and with Count.
					counter++;
				}
				sw.WriteEndObject("Knowledge");
			}
			if (DangerKnowledge != null)
			{
				sw.WriteObject("DangerKnowledge");
				sw.WriteField("Count",DangerKnowledge.Count);
				int counter = 0;
				foreach (var item in DangerKnowledge)
				{
							sw.WriteField("DangerKnowledge[" + counter.ToString() + "].Key", item.Key.ToString());
					if (item.Value != null)
					{
						if (item.Value.clEventList_ObjectID != 0)
						{
							sw.WriteField("DangerKnowledge[" + counter.ToString() + "].ObjectID", item.Value.clEventList_ObjectID);
						}
						else
						{
							sw.WriteField("DangerKnowledge[" + counter.ToString() + "].Hash", item.Value.GetHashCode());
							if (!sw.ObjSet.Contains(item.Value.GetHashCode()))
							{
								sw.ObjSet.Add(item.Value.GetHashCode());
								item.Value.Serialize(sw,"DangerKnowledge[" + counter.ToString() + "]");
							}
						}
					}
					counter++;
				}
				sw.WriteEndObject("DangerKnowledge");
			}
			if (Ingredients != null)
			{
				sw.WriteObject("Ingredients");
				sw.WriteField("Count",Ingredients.Count);
				int counter = 0;
				foreach (var item in Ingredients)
				{
							sw.WriteField("Ingredients[" + counter.ToString() + "].Key", item.Key.ToString());
					if (item.Value != null)
					{
						if (item.Value.clIngredientList_ObjectID != 0)
						{
							sw.WriteField("Ingredients[" + counter.ToString() + "].ObjectID", item.Value.clIngredientList_ObjectID);
						}
						else
						{
							sw.WriteField("Ingredients[" + counter.ToString() + "].Hash", item.Value.GetHashCode());
							if (!sw.ObjSet.Contains(item.Value.GetHashCode()))
							{
								sw.ObjSet.Add(item.Value.GetHashCode());
								item.Value.Serialize(sw,"Ingredients[" + counter.ToString() + "]");
							}
						}
					}
					counter++;
				}
				sw.WriteEndObject("Ingredients");
			}
			// The call counters are plain scalar fields with no ObjectID or hash handling.
			sw.WriteField("CallDeposit",CallDeposit);
			sw.WriteField("CallToday",CallToday);
			sw.WriteField("CallsAccepted",CallsAccepted);
			if (CallLocations != null)
			{
				sw.WriteObject("CallLocations");
				sw.WriteField("Count",CallLocations.Count);
				for (int i = 0;i < CallLocations.Count; i++)
				{
			        if (CallLocations[i]!=null )
					{
						if (CallLocations[i].clRollObj_ObjectID != 0)
						{
							sw.WriteField("CallLocations[" + i.ToString() + "].ObjectID", CallLocations[i].clRollObj_ObjectID);
						}
						else
						{
							sw.WriteField("CallLocations[" + i.ToString() + "].Hash", CallLocations[i].GetHashCode());
							if (!sw.ObjSet.Contains(CallLocations[i].GetHashCode()))
							{
								sw.ObjSet.Add(CallLocations[i].GetHashCode());
								CallLocations[i].Serialize(sw,"CallLocations[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("CallLocations");
			}
			if (GameLog != null)
			{
				if (GameLog.clGameLog_ObjectID!=0)
				{
					sw.WriteField("GameLog.ObjectID", GameLog.clGameLog_ObjectID);
				}
				else
				{
					sw.WriteField("GameLog.Hash",GameLog.GetHashCode());
					if (!sw.ObjSet.Contains(GameLog.GetHashCode()))
					{
						sw.ObjSet.Add(GameLog.GetHashCode());
						GameLog.Serialize(sw,"GameLog");
					}
				}
			}
			sw.WriteField("Mode",Mode);
			if (HospitalLog != null)
			{
				sw.WriteObject("HospitalLog");
				sw.WriteField("Count",HospitalLog.Count);
				for (int i = 0;i < HospitalLog.Count; i++)
				{
			        if (HospitalLog[i]!=null )
					{
						if (HospitalLog[i].clHospitalLog_ObjectID != 0)
						{
							sw.WriteField("HospitalLog[" + i.ToString() + "].ObjectID", HospitalLog[i].clHospitalLog_ObjectID);
						}
						else
						{
							sw.WriteField("HospitalLog[" + i.ToString() + "].Hash", HospitalLog[i].GetHashCode());
							if (!sw.ObjSet.Contains(HospitalLog[i].GetHashCode()))
							{
								sw.ObjSet.Add(HospitalLog[i].GetHashCode());
								HospitalLog[i].Serialize(sw,"HospitalLog[" + i.ToString() + "]");
							}
						}
			         }
				}
				sw.WriteEndObject("HospitalLog");
			}
			if (BookKnowledge != null)
			{
				sw.WriteObject("BookKnowledge");
				sw.WriteField("Count",BookKnowledge.Count);
				int counter = 0;
				foreach (var item in BookKnowledge)
				{
							sw.WriteField("BookKnowledge[" + counter.ToString() + "].Key", item.Key.ToString());
					if (item.Value != null)
					{
						if (item.Value.clKnowledgeList_ObjectID != 0)
						{
							sw.WriteField("BookKnowledge[" + counter.ToString() + "].ObjectID", item.Value.clKnowledgeList_ObjectID);
						}
						else
						{
							sw.WriteField("BookKnowledge[" + counter.ToString() + "].Hash", item.Value.GetHashCode());
							if (!sw.ObjSet.Contains(item.Value.GetHashCode()))
							{
								sw.ObjSet.Add(item.Value.GetHashCode());
								item.Value.Serialize(sw,"BookKnowledge[" + counter.ToString() + "]");
							}
						}
					}
					counter++;
				}
				sw.WriteEndObject("BookKnowledge");
			}
			if (Settings != null)
			{
				if (Settings.clGameSettings_ObjectID!=0)
				{
					sw.WriteField("Settings.ObjectID", Settings.clGameSettings_ObjectID);
				}
				else
				{
					sw.WriteField("Settings.Hash",Settings.GetHashCode());
					if (!sw.ObjSet.Contains(Settings.GetHashCode()))
					{
						sw.ObjSet.Add(Settings.GetHashCode());
						Settings.Serialize(sw,"Settings");
					}
				}
			}
			if (Spire != null)
			{
				if (Spire.clSpire_ObjectID!=0)
				{
					sw.WriteField("Spire.ObjectID", Spire.clSpire_ObjectID);
				}
				else
				{
					sw.WriteField("Spire.Hash",Spire.GetHashCode());
					if (!sw.ObjSet.Contains(Spire.GetHashCode()))
					{
						sw.ObjSet.Add(Spire.GetHashCode());
						Spire.Serialize(sw,"Spire");
					}
				}
			}

			// Closes the object opened at the start with the same tag_name. Every nested
			// WriteObject above is paired with its own WriteEndObject, so the tree stays balanced.
			sw.WriteEndObject(tag_name);
        }

  		/// <summary>
  		/// Reads only an object tagged "SM", so text produced by the two-argument Serialize under
  		/// another tag_name is not picked up here.
  		/// </summary>
  		public static void Deserialize(string data)
  		{
  			using(GStringReader sr = new GStringReader(data))
            {
				// With no root object nothing is read, and the static SM state keeps its current
				// values.
				if (sr.RootObject!=null)
				{
					// Looks up the "SM" child of the root, the tag that the parameterless
					// Serialize always writes.
					ReadItem ri = sr.RootObject.ReadObject("SM");
					try
					{
						// An SM object with no fields is skipped, so an empty or failed read
						// leaves the current state in place rather than applying it.
						if (ri != null && ri.Fields != null && ri.Fields.Count>0)
		      				Deserialize(ri, false);
					}
					finally
					{
						// The root tree is freed in a finally block, so it is released even when
						// Deserialize(ri, false) throws.
						sr.RootObject.Free();
					}
				}
           }

		}
        #endregion


    }
}
