/*
 * Loads SM's static game state from a keyed ReadItem record, reading fields in a fixed order, each
 * by name. Plain numbers and flags are read directly. Each object reference goes through one
 * pattern: take a shared object from ClassCreator.StaticObjects by ObjectID, reuse an object
 * already read under the same Hash in sr.StringReader, or build a new one and let it read its own
 * sub-record. The hash table serves the whole load, so an object several fields point to is built
 * once, at its first field, and later fields reuse it. Collections are rebuilt at their saved
 * Count.
 */
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
	public static partial class SM
	{
		#region Deserialize

		/// <summary>
		/// Returns at once on a null sr, leaving every field as it was. Each reference field or
		/// collection below is left unchanged when its key or node is missing, so a partial record
		/// only overwrites what it holds. isStatic is passed down unchanged to every nested
		/// Deserialize.
		/// </summary>
		public static void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr == null) { return; }
			// These four locals are shared by every section, and each section sets them before
			// using them.
			int Hash = 0;
			long ObjectID = 0;
			ReadItem nsr = null;
			int count = 0;

			// The ObjectID form takes precedence. If that key exists but the ID is 0 or not in
			// StaticObjects, Game keeps its old value and the Hash form is not tried.
			if (sr.Exists("Game.ObjectID"))
			{
				ObjectID = sr.ReadInt64("Game.ObjectID");
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					Game = (Game)ClassCreator.StaticObjects[ObjectID];
			}
			else if (sr.Exists("Game") || sr.Exists("Game.Hash"))
			{
				Hash = sr.ReadInt32("Game.Hash");
				// A nonzero Hash already in StringReader means this object was built earlier in
				// the load, so that instance is shared. With Hash 0, a fresh object is built and
				// never registered, so nothing else can share it.
				if (Hash != 0 && sr.StringReader.Exists(Hash))
				{ 
				    Game = (Game)(sr.StringReader.Objects[Hash]);
				}
				else
				{
					Game = new Game();
					ReadItem snsr = sr.ReadObject("Game");
					if (Hash != 0) { sr.StringReader.Objects[Hash] = Game; }
					// The object is registered before its own Deserialize runs, so a reference
					// back to it from inside its own data resolves to this instance.
					Game.Deserialize(snsr, isStatic);
				}

			}
			bActive = sr.ReadBoolean("bActive");
			#region Characters
			// A present node replaces the whole collection with a new one sized by its Count; a
			// missing node keeps the old one.
			nsr = sr.ReadObject("Characters");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Built over a Count-long array of nulls so entries can be set by index. Count 3
				// gives slots 0 to 2, and Count 0 gives an empty list.
				Characters = new clList<clCharacter>(new clCharacter[count]);
				for (int i = 0; i < count; i++)
				{
					// Element keys carry the collection name and index even inside the node, for
					// example Characters[2].ObjectID within the Characters node.
					if (nsr.Exists("Characters[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Characters[" + i + "].ObjectID");
						// An ID of 0 or one not registered leaves this slot null rather than
						// dropping it, so indexes still match the saved order.
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							Characters[i] = (clCharacter)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Characters[" + i + "]") || nsr.Exists("Characters[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Characters[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    Characters[i] = (clCharacter)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							Characters[i] = new clCharacter();
							ReadItem snsr = nsr.ReadObject("Characters[" + i + "]");
							// Registering in the shared StringReader is what lets Dead, Mage,
							// Idlers and other later sections reuse this instance by Hash.
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = Characters[i]; }
							Characters[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region Dead
			nsr = sr.ReadObject("Dead");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Dead has the same layout as Characters. A character listed in both is one object
				// when both entries carry the same nonzero Hash.
				Dead = new clList<clCharacter>(new clCharacter[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("Dead[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Dead[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							Dead[i] = (clCharacter)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Dead[" + i + "]") || nsr.Exists("Dead[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Dead[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    Dead[i] = (clCharacter)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							Dead[i] = new clCharacter();
							ReadItem snsr = nsr.ReadObject("Dead[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = Dead[i]; }
							Dead[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion

			if (sr.Exists("Mage.ObjectID"))
			{
				ObjectID = sr.ReadInt64("Mage.ObjectID");
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					Mage = (clCharacter)ClassCreator.StaticObjects[ObjectID];
			}
			else if (sr.Exists("Mage") || sr.Exists("Mage.Hash"))
			{
				// Mage is read after Characters and Dead. If Characters[0] was built under Hash 42
				// and Mage.Hash is 42, Mage becomes that same object instead of a copy.
				Hash = sr.ReadInt32("Mage.Hash");
				if (Hash != 0 && sr.StringReader.Exists(Hash))
				{ 
				    Mage = (clCharacter)(sr.StringReader.Objects[Hash]);
				}
				else
				{
					Mage = new clCharacter();
					ReadItem snsr = sr.ReadObject("Mage");
					if (Hash != 0) { sr.StringReader.Objects[Hash] = Mage; }
					Mage.Deserialize(snsr, isStatic);
				}

			}
			#region Quests
			nsr = sr.ReadObject("Quests");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Quests are rebuilt like Characters, and their entries can be shared with
				// OldQuests through a common Hash.
				Quests = new clList<clQuest>(new clQuest[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("Quests[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Quests[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							Quests[i] = (clQuest)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Quests[" + i + "]") || nsr.Exists("Quests[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Quests[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    Quests[i] = (clQuest)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							Quests[i] = new clQuest();
							ReadItem snsr = nsr.ReadObject("Quests[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = Quests[i]; }
							Quests[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region OldQuests
			nsr = sr.ReadObject("OldQuests");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// OldQuests is a List, not a clList. Passing the null array gives it Count items
				// up front, which index assignment needs, because a List made with only a capacity
				// has no items and rejects OldQuests[i] = ...
				OldQuests = new List<clQuest>(new clQuest[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("OldQuests[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("OldQuests[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							OldQuests[i] = (clQuest)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("OldQuests[" + i + "]") || nsr.Exists("OldQuests[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("OldQuests[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    OldQuests[i] = (clQuest)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							OldQuests[i] = new clQuest();
							ReadItem snsr = nsr.ReadObject("OldQuests[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = OldQuests[i]; }
							OldQuests[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region Items
			nsr = sr.ReadObject("Items");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Each resolved entry is cast to the section's element type. An object registered
				// under the same Hash as another type throws InvalidCastException at this cast.
				Items = new clList<clItem>(new clItem[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("Items[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Items[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							Items[i] = (clItem)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Items[" + i + "]") || nsr.Exists("Items[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Items[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    Items[i] = (clItem)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							Items[i] = new clItem();
							ReadItem snsr = nsr.ReadObject("Items[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = Items[i]; }
							Items[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region Rituals
			nsr = sr.ReadObject("Rituals");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Rituals follow the Characters layout with clRitual entries.
				Rituals = new clList<clRitual>(new clRitual[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("Rituals[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Rituals[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							Rituals[i] = (clRitual)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Rituals[" + i + "]") || nsr.Exists("Rituals[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Rituals[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    Rituals[i] = (clRitual)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							Rituals[i] = new clRitual();
							ReadItem snsr = nsr.ReadObject("Rituals[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = Rituals[i]; }
							Rituals[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion

			Time = sr.ReadInt32("Time");

			// Map is a single reference, resolved like Game.
			if (sr.Exists("Map.ObjectID"))
			{
				ObjectID = sr.ReadInt64("Map.ObjectID");
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					Map = (clMap)ClassCreator.StaticObjects[ObjectID];
			}
			else if (sr.Exists("Map") || sr.Exists("Map.Hash"))
			{
				Hash = sr.ReadInt32("Map.Hash");
				if (Hash != 0 && sr.StringReader.Exists(Hash))
				{ 
				    Map = (clMap)(sr.StringReader.Objects[Hash]);
				}
				else
				{
					Map = new clMap();
					ReadItem snsr = sr.ReadObject("Map");
					if (Hash != 0) { sr.StringReader.Objects[Hash] = Map; }
					Map.Deserialize(snsr, isStatic);
				}

			}
			#region StudentSchedule
			nsr = sr.ReadObject("StudentSchedule");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// The schedules are plain arrays replaced as a whole at Count length, and
				// unresolved entries stay null.
				StudentSchedule = new clTaskType[count];
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("StudentSchedule[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("StudentSchedule[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							StudentSchedule[i] = (clTaskType)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("StudentSchedule[" + i + "]") || nsr.Exists("StudentSchedule[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("StudentSchedule[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    StudentSchedule[i] = (clTaskType)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							StudentSchedule[i] = new clTaskType();
							ReadItem snsr = nsr.ReadObject("StudentSchedule[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = StudentSchedule[i]; }
							StudentSchedule[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region MageSchedule
			nsr = sr.ReadObject("MageSchedule");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// MageSchedule holds clTask entries, unlike the clTaskType arrays read before and
				// after it.
				MageSchedule = new clTask[count];
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("MageSchedule[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("MageSchedule[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							MageSchedule[i] = (clTask)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("MageSchedule[" + i + "]") || nsr.Exists("MageSchedule[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("MageSchedule[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    MageSchedule[i] = (clTask)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							MageSchedule[i] = new clTask();
							ReadItem snsr = nsr.ReadObject("MageSchedule[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = MageSchedule[i]; }
							MageSchedule[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region QuestSchedule
			nsr = sr.ReadObject("QuestSchedule");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// QuestSchedule and DefaultSchedule use the StudentSchedule layout, also with
				// clTaskType entries.
				QuestSchedule = new clTaskType[count];
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("QuestSchedule[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("QuestSchedule[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							QuestSchedule[i] = (clTaskType)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("QuestSchedule[" + i + "]") || nsr.Exists("QuestSchedule[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("QuestSchedule[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    QuestSchedule[i] = (clTaskType)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							QuestSchedule[i] = new clTaskType();
							ReadItem snsr = nsr.ReadObject("QuestSchedule[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = QuestSchedule[i]; }
							QuestSchedule[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region DefaultSchedule
			nsr = sr.ReadObject("DefaultSchedule");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				DefaultSchedule = new clTaskType[count];
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("DefaultSchedule[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("DefaultSchedule[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							DefaultSchedule[i] = (clTaskType)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("DefaultSchedule[" + i + "]") || nsr.Exists("DefaultSchedule[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("DefaultSchedule[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    DefaultSchedule[i] = (clTaskType)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							DefaultSchedule[i] = new clTaskType();
							ReadItem snsr = nsr.ReadObject("DefaultSchedule[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = DefaultSchedule[i]; }
							DefaultSchedule[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region Idlers
			nsr = sr.ReadObject("Idlers");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Idlers are rebuilt like Characters. Because they are read last among the
				// character lists, an Idlers entry with a Hash seen earlier is the same character
				// object.
				Idlers = new clList<clCharacter>(new clCharacter[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("Idlers[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Idlers[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							Idlers[i] = (clCharacter)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Idlers[" + i + "]") || nsr.Exists("Idlers[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Idlers[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    Idlers[i] = (clCharacter)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							Idlers[i] = new clCharacter();
							ReadItem snsr = nsr.ReadObject("Idlers[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = Idlers[i]; }
							Idlers[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			
			#region Knowledge
			nsr = sr.ReadObject("Knowledge");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Each entry is its key with a static ObjectID, a Hash seen before or the object itself.
				Knowledge = new Dictionary<long, clKnowledge>(count);
				// Count sets only the capacity; entries are added by key below, and Count 0 gives
				// an empty dictionary.
				for (int i = 0; i < count; i++)
				{
					clKnowledge value = null;
					if (nsr.Exists("Knowledge[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Knowledge[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							value = (clKnowledge)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Knowledge[" + i + "]") || nsr.Exists("Knowledge[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Knowledge[" + i + "].Hash");
						if (Hash != 0 && nsr.StringReader.Exists(Hash))
							value = (clKnowledge)(nsr.StringReader.Objects[Hash]);
						else
						{
							value = new clKnowledge();
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = value; }
							value.Deserialize(nsr.ReadObject("Knowledge[" + i + "]"), isStatic);
						}
					}
					// The key is read after the value. Assigning through the indexer means a
					// repeated key keeps the last value, and an entry whose value couldn't be
					// resolved is stored as null under its key.
					Knowledge[nsr.ReadInt64("Knowledge[" + i + "].Key")] = value;
				}
			}
			#endregion

			#region DangerKnowledge
			nsr = sr.ReadObject("DangerKnowledge");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// DangerKnowledge uses the Knowledge layout, mapping each long key to a
				// clEventList.
				DangerKnowledge = new Dictionary<long, clEventList>(count);
				for (int i = 0; i < count; i++)
				{
					clEventList value = null;
					if (nsr.Exists("DangerKnowledge[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("DangerKnowledge[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							value = (clEventList)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("DangerKnowledge[" + i + "]") || nsr.Exists("DangerKnowledge[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("DangerKnowledge[" + i + "].Hash");
						if (Hash != 0 && nsr.StringReader.Exists(Hash))
							value = (clEventList)(nsr.StringReader.Objects[Hash]);
						else
						{
							value = new clEventList();
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = value; }
							value.Deserialize(nsr.ReadObject("DangerKnowledge[" + i + "]"), isStatic);
						}
					}
					DangerKnowledge[nsr.ReadInt64("DangerKnowledge[" + i + "].Key")] = value;
				}
			}
			#endregion
			#region Ingredients
			nsr = sr.ReadObject("Ingredients");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// Ingredients also use the Knowledge layout, with clIngredientList values.
				Ingredients = new Dictionary<long, clIngredientList>(count);
				for (int i = 0; i < count; i++)
				{
					clIngredientList value = null;
					if (nsr.Exists("Ingredients[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("Ingredients[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							value = (clIngredientList)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("Ingredients[" + i + "]") || nsr.Exists("Ingredients[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("Ingredients[" + i + "].Hash");
						if (Hash != 0 && nsr.StringReader.Exists(Hash))
							value = (clIngredientList)(nsr.StringReader.Objects[Hash]);
						else
						{
							value = new clIngredientList();
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = value; }
							value.Deserialize(nsr.ReadObject("Ingredients[" + i + "]"), isStatic);
						}
					}
					Ingredients[nsr.ReadInt64("Ingredients[" + i + "].Key")] = value;
				}
			}
			#endregion


			// These counters are plain Int32 values read by name, with no reference handling.
			CallDeposit = sr.ReadInt32("CallDeposit");
			CallToday = sr.ReadInt32("CallToday");
			CallsAccepted = sr.ReadInt32("CallsAccepted");
			#region CallLocations
			nsr = sr.ReadObject("CallLocations");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// CallLocations is a List, like OldQuests, so it is also filled with Count nulls
				// before index assignment.
				CallLocations = new List<clRollObj>(new clRollObj[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("CallLocations[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("CallLocations[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							CallLocations[i] = (clRollObj)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("CallLocations[" + i + "]") || nsr.Exists("CallLocations[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("CallLocations[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    CallLocations[i] = (clRollObj)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							CallLocations[i] = new clRollObj();
							ReadItem snsr = nsr.ReadObject("CallLocations[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = CallLocations[i]; }
							CallLocations[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion

			// A record without GameLog keys keeps the current log, because neither branch runs.
			if (sr.Exists("GameLog.ObjectID"))
			{
				ObjectID = sr.ReadInt64("GameLog.ObjectID");
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					GameLog = (clGameLog)ClassCreator.StaticObjects[ObjectID];
			}
			else if (sr.Exists("GameLog") || sr.Exists("GameLog.Hash"))
			{
				Hash = sr.ReadInt32("GameLog.Hash");
				if (Hash != 0 && sr.StringReader.Exists(Hash))
				{ 
				    GameLog = (clGameLog)(sr.StringReader.Objects[Hash]);
				}
				else
				{
					GameLog = new clGameLog();
					ReadItem snsr = sr.ReadObject("GameLog");
					if (Hash != 0) { sr.StringReader.Objects[Hash] = GameLog; }
					GameLog.Deserialize(snsr, isStatic);
				}

			}
			Mode = sr.ReadInt32("Mode");
			#region HospitalLog
			nsr = sr.ReadObject("HospitalLog");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// HospitalLog entries are rebuilt like Characters, as clHospitalLog objects.
				HospitalLog = new clList<clHospitalLog>(new clHospitalLog[count]);
				for (int i = 0; i < count; i++)
				{
					if (nsr.Exists("HospitalLog[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("HospitalLog[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							HospitalLog[i] = (clHospitalLog)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("HospitalLog[" + i + "]") || nsr.Exists("HospitalLog[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("HospitalLog[" + i + "].Hash");

						if (Hash != 0 && nsr.StringReader.Exists(Hash))
						{ 
						    HospitalLog[i] = (clHospitalLog)(nsr.StringReader.Objects[Hash]);
						}
						else
						{
							HospitalLog[i] = new clHospitalLog();
							ReadItem snsr = nsr.ReadObject("HospitalLog[" + i + "]");
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = HospitalLog[i]; }
							HospitalLog[i].Deserialize(snsr, isStatic);
						}
					}
				}
			}
			#endregion
			#region BookKnowledge
			nsr = sr.ReadObject("BookKnowledge");
			if (nsr != null)
			{
				count = nsr.ReadInt32("Count");

				// BookKnowledge uses the Knowledge layout with clKnowledgeList values. A Hash
				// shared with another section must point to an object of that type, or the cast
				// fails.
				BookKnowledge = new Dictionary<long, clKnowledgeList>(count);
				for (int i = 0; i < count; i++)
				{
					clKnowledgeList value = null;
					if (nsr.Exists("BookKnowledge[" + i + "].ObjectID"))
					{
						ObjectID = nsr.ReadInt64("BookKnowledge[" + i + "].ObjectID");
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							value = (clKnowledgeList)ClassCreator.StaticObjects[ObjectID];
					}
					else if (nsr.Exists("BookKnowledge[" + i + "]") || nsr.Exists("BookKnowledge[" + i + "].Hash"))
					{
						Hash = nsr.ReadInt32("BookKnowledge[" + i + "].Hash");
						if (Hash != 0 && nsr.StringReader.Exists(Hash))
							value = (clKnowledgeList)(nsr.StringReader.Objects[Hash]);
						else
						{
							value = new clKnowledgeList();
							if (Hash != 0) { nsr.StringReader.Objects[Hash] = value; }
							value.Deserialize(nsr.ReadObject("BookKnowledge[" + i + "]"), isStatic);
						}
					}
					BookKnowledge[nsr.ReadInt64("BookKnowledge[" + i + "].Key")] = value;
				}
			}
			#endregion

			// Settings reached through the ObjectID form are the StaticObjects entry itself,
			// shared with anything else holding that ID.
			if (sr.Exists("Settings.ObjectID"))
			{
				ObjectID = sr.ReadInt64("Settings.ObjectID");
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					Settings = (clGameSettings)ClassCreator.StaticObjects[ObjectID];
			}
			else if (sr.Exists("Settings") || sr.Exists("Settings.Hash"))
			{
				Hash = sr.ReadInt32("Settings.Hash");
				if (Hash != 0 && sr.StringReader.Exists(Hash))
				{ 
				    Settings = (clGameSettings)(sr.StringReader.Objects[Hash]);
				}
				else
				{
					Settings = new clGameSettings();
					ReadItem snsr = sr.ReadObject("Settings");
					if (Hash != 0) { sr.StringReader.Objects[Hash] = Settings; }
					Settings.Deserialize(snsr, isStatic);
				}

			}
			// Spire is the last field read. After it, every reference field has either been
			// reassigned or kept its previous value.
			if (sr.Exists("Spire.ObjectID"))
			{
				ObjectID = sr.ReadInt64("Spire.ObjectID");
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					Spire = (clSpire)ClassCreator.StaticObjects[ObjectID];
			}
			else if (sr.Exists("Spire") || sr.Exists("Spire.Hash"))
			{
				Hash = sr.ReadInt32("Spire.Hash");
				if (Hash != 0 && sr.StringReader.Exists(Hash))
				{ 
				    Spire = (clSpire)(sr.StringReader.Objects[Hash]);
				}
				else
				{
					Spire = new clSpire();
					ReadItem snsr = sr.ReadObject("Spire");
					if (Hash != 0) { sr.StringReader.Objects[Hash] = Spire; }
					Spire.Deserialize(snsr, isStatic);
				}

			}
		}
		#endregion

		/// <summary>
		/// Describes a method that reads from a GBufferReader, the binary reader used by
		/// src/ECS.cs, rather than from a keyed ReadItem.
		/// </summary>
		private delegate void DReadSMField(GBufferReader br);
	}
}
