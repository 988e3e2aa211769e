/*
 * Applies a modification record to a quest that already exists, changing its objects in place
 * rather than building new ones. InitMod walks a ReadItem tree. For each collection section, it
 * matches every entry by StaticObjectID against objects already in the matching list and hands
 * that entry to the object's own InitMod. For each single reference field, it reads a ValueID and
 * swaps in the object registered under that ID in ClassCreator.AllStaticObjects. Those registered
 * objects must exist before InitMod runs. Serialize(string) turns the quest into text through a
 * writer-based overload.
 */
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clQuest : BaseObject, ISerializeBin, ILoggable
	{

		/// <summary>
		/// Sections are handled in the fixed order written below. If one step throws, the fields
		/// already updated by earlier steps keep their new values.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			// A null record leaves the quest exactly as it was.
			if (sr == null) return;
			int i = 0;
			// One variable is shared by every reference block, and each block overwrites it before
			// reading it.
			long objectid = 0;
			ReadItem r1 = null;
			ReadItem r1fl = null;
			// Collection sections are read without an Exists check, so a null result is what skips
			// a missing section.
			r1fl = sr.ReadObject("AbItems");
			if (r1fl != null)
			{
				// The field keys are never used. Only the StaticObjectID inside each entry picks
				// the target. Two entries with the same ID both apply to the same object, in the
				// order Fields enumerates them.
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					// An entry with no StaticObjectID keeps the value 0 and is skipped by the
					// check below.
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clAbilityItem r0sobjli = null; 
						// This is a linear search where the first match wins and null slots are
						// passed over. For example, with AbItems holding IDs 5, 7, 7, an entry for
						// 7 updates only the first 7. The cost grows as entries times list length.
						foreach (clAbilityItem sobjli in AbItems)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						// An entry with no matching object is dropped silently. No new object is
						// created and nothing is added to the list.
						if (r0sobjli != null)
						{
							// The child reads its own fields from the same sub-record, so nested
							// sections are handled one level at a time.
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}

			// Unlike the collections, reference sections are checked with Exists first, and then
			// their ValueID is read.
			if (sr.Exists("QuestType"))
			{
				r1 = sr.ReadObject("QuestType");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						// The field changes only for a nonzero ID found in the registry, so a
						// record cannot clear QuestType to null. If the registered object has
						// another type, the direct cast throws InvalidCastException.
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) QuestType = (clQuestType)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			if (sr.Exists("State"))
			{
				r1 = sr.ReadObject("State");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						// State follows the same rule: an ID of 0 or an unknown ID leaves the
						// current state in place.
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) State = (clQuestState)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			if (sr.Exists("Location"))
			{
				r1 = sr.ReadObject("Location");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) Location = (clLocation)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			if (sr.Exists("Goal"))
			{
				r1 = sr.ReadObject("Goal");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						// Goal is typed as BaseObject, so any registered object is accepted here
						// without a narrower cast.
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) Goal = (BaseObject)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}

			// This and the next two sections use the same clCharacter lookup. A character found in
			// more than one of these lists gets InitMod once per list that has a matching entry.
			r1fl = sr.ReadObject("Group1");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clCharacter r0sobjli = null; 
						foreach (clCharacter sobjli in Group1)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// Only objects already in Group2 can be reached, even when the same ID appears in
			// Group1's section.
			r1fl = sr.ReadObject("Group2");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clCharacter r0sobjli = null; 
						foreach (clCharacter sobjli in Group2)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// StartGroup is searched separately, so its matches are independent of the two groups
			// above.
			r1fl = sr.ReadObject("StartGroup");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clCharacter r0sobjli = null; 
						foreach (clCharacter sobjli in StartGroup)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// Items and StartItems hold different element types, clItem and clItemsNeeded, so an
			// ID only matches within its own list's type.
			r1fl = sr.ReadObject("Items");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clItem r0sobjli = null; 
						foreach (clItem sobjli in Items)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// The casts in the foreach assume every StartItems element is a clItemsNeeded. An
			// element of another type would throw at this loop.
			r1fl = sr.ReadObject("StartItems");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clItemsNeeded r0sobjli = null; 
						foreach (clItemsNeeded sobjli in StartItems)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}

			// Aggro and Pathfinding are both clQuestRules taken from the same registry, so one ID
			// given to both makes them share a single object.
			if (sr.Exists("Aggro"))
			{
				r1 = sr.ReadObject("Aggro");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) Aggro = (clQuestRules)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			// Pathfinding is set independently of Aggro. Changing one reference does not touch the
			// other.
			if (sr.Exists("Pathfinding"))
			{
				r1 = sr.ReadObject("Pathfinding");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) Pathfinding = (clQuestRules)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			if (sr.Exists("GameLog"))
			{
				r1 = sr.ReadObject("GameLog");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						// GameLog is replaced by reference, so the quest then shares the
						// registered log object and does not copy entries into it.
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) GameLog = (clGameLog)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			if (sr.Exists("QuestReport"))
			{
				r1 = sr.ReadObject("QuestReport");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) QuestReport = (clQuestReport)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			// Spells, ItemEffects, LocationList and TimeSkip follow the collection pattern, each
			// matched by StaticObjectID within its own list.
			r1fl = sr.ReadObject("Spells");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clSpellData r0sobjli = null; 
						foreach (clSpellData sobjli in Spells)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			r1fl = sr.ReadObject("ItemEffects");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clItemEffect r0sobjli = null; 
						foreach (clItemEffect sobjli in ItemEffects)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// The Location reference was possibly reassigned earlier. If that same object is also
			// in LocationList, it can be modified again by a matching entry here.
			r1fl = sr.ReadObject("LocationList");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clLocation r0sobjli = null; 
						foreach (clLocation sobjli in LocationList)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// TimeSkip is iterated as a collection of clTimeSkip entries, not read as a single
			// reference.
			r1fl = sr.ReadObject("TimeSkip");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clTimeSkip r0sobjli = null; 
						foreach (clTimeSkip sobjli in TimeSkip)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}

			if (sr.Exists("CurrentBattle"))
			{
				r1 = sr.ReadObject("CurrentBattle");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						// CurrentBattle can only be pointed at a registered battle. A record
						// cannot end the battle by setting it to null.
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) CurrentBattle = (clBattle)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
			r1fl = sr.ReadObject("Knowledge");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clKnowledgeType r0sobjli = null; 
						foreach (clKnowledgeType sobjli in Knowledge)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			// A location held in both LocationList and DiscoveredLocations receives InitMod from
			// each section that lists its ID, so changes can apply twice.
			r1fl = sr.ReadObject("DiscoveredLocations");
			if (r1fl != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, ReadItem> kvpi in r1fl.Fields)
				{
					long sobjectidi = 0;
					if (kvpi.Value.Exists("StaticObjectID")) sobjectidi = kvpi.Value.ReadInt64("StaticObjectID");

					if (sobjectidi != 0)
					{
						clLocation r0sobjli = null; 
						foreach (clLocation sobjli in DiscoveredLocations)
						{
							if (sobjli != null && sobjli.Static_ObjectID == sobjectidi)
							{
								r0sobjli = sobjli;
								break;
							}
						}
						if (r0sobjli != null)
						{
							r0sobjli.InitMod(kvpi.Value);
						}
					}
				}
			}
			if (sr.Exists("EffectSystem"))
			{
				r1 = sr.ReadObject("EffectSystem");
				if (r1 != null)
				{
					if (r1.Exists("ValueID"))
					{
						objectid = r1.ReadInt64("ValueID");
						// EffectSystem is the last step, so it is swapped only after every
						// collection has been modified.
						if (objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectid)) EffectSystem = (clEffectSystem)ClassCreator.AllStaticObjects[objectid];
					}
				}
			}
		}

		public override string Serialize(string tag_name)
		{
			// Only the empty string falls back to the class name. A null tag_name is passed
			// unchanged to the overload.
			if (tag_name == "") tag_name = "clQuest";
			// The text is captured with ToString before the using block disposes the writer.
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

	}
}
