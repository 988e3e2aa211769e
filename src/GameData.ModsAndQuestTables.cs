/*
 * Merges mod files into the shared static game tables and gives readable names to fixed slots in
 * several of those tables. Loading a file takes two passes over the same text. LoadMod(ReadItem)
 * updates or appends entries in the Items, Recipe, Spells and Knowledge lists. Then
 * TagValues.LoadMod and InitMod(fileName) run, and InitMod(ReadItem) only reaches entries it can
 * find in those lists. Entries are matched by a nonzero StaticObjectID, and newly created ones are
 * also registered in ClassCreator.StaticObjects and ClassCreator.AllStaticObjects. The nested
 * *_Obj classes map names onto fixed positions in StatParameters, QuestTypes, QuestDanger,
 * QuestCaution, QuestPathfinding, QuestStates and FlavourTexts, so those tables must keep their
 * order.
 */
using System;
using System.IO;
using System.Linq;

namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// Loads one mod file from start to finish. A missing file returns at once, with no table
		/// touched and no tag or init pass run. A file that exists but gives no root object, no
		/// GameData object or an empty GameData still goes on to TagValues.LoadMod and InitMod
		/// below.
		/// </summary>
		public static void LoadMod(System.String fileName)
		{
			if(!System.IO.File.Exists(fileName))
				return;
			// The whole file is read into memory and parsed from the string. InitMod(fileName)
			// later reads and parses the same file a second time instead of sharing this tree.
			string text = System.IO.File.ReadAllText(fileName);
			using (GStringReader sr = new GStringReader(text))
				if (sr.RootObject != null)
				{
					// Only the top-level GameData object is used in this pass; any other top-level
					// objects in the file are ignored here.
					ReadItem rootItem = sr.RootObject.ReadObject("GameData");
					try
					{
						// Nothing is merged if GameData is absent, has no field collection, or has
						// zero fields. In each of those cases control still falls through to the
						// tag and init passes after the using block.
						if (rootItem != null)
							if(rootItem.Fields != null)
								if (rootItem.Fields.Count > 0)
								{
									LoadMod(rootItem);
								}
					}
					catch (Exception exc)
					{
						throw exc;
					}
					finally
					{
						// The finally block frees the parsed tree whether the merge succeeds or
						// throws. rootItem and its children come from this tree, so nothing read
						// from it should be kept past this point.
						sr.RootObject.Free();
					}
				}
			// These calls run after the tables have been extended, so the init pass can find
			// entries this file has just added. If they ran first, InitMod(ReadItem) would skip
			// those entries, because it never creates objects.
			TagValues.LoadMod(fileName);
			InitMod(fileName);
		}
		#region Load from memory
		/// <summary>
		/// Merge pass. For each of the four sections, each child with a nonzero StaticObjectID
		/// either updates the first matching existing object through that object's LoadMod, or is
		/// built as a new object that is loaded, appended to its list and registered. A child with
		/// no StaticObjectID, or with 0, is skipped silently. A null argument returns at once, and
		/// a missing section is skipped.
		/// </summary>
		public static void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem subItem = null;  
			// Example: an Items child with StaticObjectID 42, while Items already holds an entry
			// whose Static_ObjectID is 42, updates that entry in place. With no match, a new
			// clItemType is appended.
			subItem = sr.ReadObject("Items");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					// 0 also means "no ID", so an entry whose real ID is 0 can never be merged.
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clItemType Item = null;
						// Linear scan that skips null slots. The first match wins, so if two list
						// entries share an ID, only the earlier one is updated.
						foreach (var subObj in Items)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Item = subObj;
								break;
							}
						if(Item != null)
						{
							Item.LoadMod(x.Value);
						}
						else
							if (sr.Exists("Items"))
						{
							Item = new clItemType();
							// The new object is filled from the child before it is added to Items,
							// so it only appears in the list once it is fully loaded.
							Item.LoadMod(x.Value);
							Items.Add(Item);
							// At this point the check always passes, because a nonzero ID can only
							// have been read from an existing field. Every newly created item is
							// therefore registered.
							if (x.Value.Exists("StaticObjectID"))
							{
								// The same ID is stored on the object and used as its key in both
								// registries, so one object instance sits in both.
								Item.clItemType_ObjectID = x.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[Item.clItemType_ObjectID] = Item;
						ClassCreator.AllStaticObjects[Item.clItemType_ObjectID] = Item;
							}
						}
					}
				}
			// Recipe follows the same rules as Items, matching against the Recipe list and
			// creating clRecipe objects.
			subItem = sr.ReadObject("Recipe");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clRecipe Recipe1 = null;
						// Same first-match scan as for Items; null slots in Recipe are skipped.
						foreach (var subObj in Recipe)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Recipe1 = subObj;
								break;
							}
						if(Recipe1 != null)
						{
							Recipe1.LoadMod(x.Value);
						}
						else
							if (sr.Exists("Recipe"))
						{
							Recipe1 = new clRecipe();
							Recipe1.LoadMod(x.Value);
							Recipe.Add(Recipe1);
							if (x.Value.Exists("StaticObjectID"))
							{
								Recipe1.clRecipe_ObjectID = x.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[Recipe1.clRecipe_ObjectID] = Recipe1;
						ClassCreator.AllStaticObjects[Recipe1.clRecipe_ObjectID] = Recipe1;
							}
						}
					}
				}
			// Spells follows the same rules, matching against the Spells list and creating clSpell
			// objects.
			subItem = sr.ReadObject("Spells");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clSpell Spell = null;
						foreach (var subObj in Spells)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Spell = subObj;
								break;
							}
						if(Spell != null)
						{
							Spell.LoadMod(x.Value);
						}
						else
							if (sr.Exists("Spells"))
						{
							Spell = new clSpell();
							Spell.LoadMod(x.Value);
							Spells.Add(Spell);
							if (x.Value.Exists("StaticObjectID"))
							{
								Spell.clSpell_ObjectID = x.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[Spell.clSpell_ObjectID] = Spell;
						ClassCreator.AllStaticObjects[Spell.clSpell_ObjectID] = Spell;
							}
						}
					}
				}
			// Knowledge follows the same rules, matching against the Knowledge list and creating
			// clKnowledgeType objects.
			subItem = sr.ReadObject("Knowledge");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clKnowledgeType Knowledge1 = null;
						foreach (var subObj in Knowledge)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Knowledge1 = subObj;
								break;
							}
						if(Knowledge1 != null)
						{
							Knowledge1.LoadMod(x.Value);
						}
						else
							if (sr.Exists("Knowledge"))
						{
							Knowledge1 = new clKnowledgeType();
							Knowledge1.LoadMod(x.Value);
							Knowledge.Add(Knowledge1);
							if (x.Value.Exists("StaticObjectID"))
							{
								Knowledge1.clKnowledgeType_ObjectID = x.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[Knowledge1.clKnowledgeType_ObjectID] = Knowledge1;
						ClassCreator.AllStaticObjects[Knowledge1.clKnowledgeType_ObjectID] = Knowledge1;
							}
						}
					}
				}
		}
		#endregion

		/// <summary>
		/// Second pass over a mod file. It uses the same existence check, parse, GameData lookup
		/// and empty checks as LoadMod(fileName), but calls the init step. It runs no tag pass and
		/// does not call back into LoadMod. A missing file returns without effect.
		/// </summary>
		public static void InitMod(System.String fileName)
		{
			if(!System.IO.File.Exists(fileName))
				return;
			string text = System.IO.File.ReadAllText(fileName);
			using (GStringReader sr = new GStringReader(text))
				if (sr.RootObject != null)
				{
					ReadItem rootItem = sr.RootObject.ReadObject("GameData");
					try
					{
						if (rootItem != null)
							if(rootItem.Fields != null)
								if (rootItem.Fields.Count > 0)
								{
									// Reaches InitMod(ReadItem) only when GameData has at least
									// one field. With an empty or absent GameData, no entry is
									// initialised.
									InitMod(rootItem);
								}
					}
					catch (Exception exc)
					{
						throw exc;
					}
					finally
					{
						// Frees this pass's own tree, which was parsed separately from the one
						// LoadMod(fileName) freed.
						sr.RootObject.Free();
					}
				}
		}
		#region Init from memory
		/// <summary>
		/// Init pass. It walks the same four sections with the same nonzero StaticObjectID
		/// matching, but only calls InitMod on entries already in the lists. Children with
		/// unmatched IDs are ignored, and nothing is created or registered, so this pass depends on
		/// LoadMod(ReadItem) having run first.
		/// </summary>
		public static void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem subItem = null;  
			subItem = sr.ReadObject("Items");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clItemType Item = null;
						// Example: a child with ID 42 calls InitMod on the first Items entry whose
						// Static_ObjectID is 42. If there is no such entry, or the ID is 0, the
						// child is skipped.
						foreach (var subObj in Items)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Item = subObj;
								break;
							}
						if(Item != null)
						{
							Item.InitMod(x.Value);
						}
					}
				}
			// Recipe entries are initialised under the same rules, against the Recipe list.
			subItem = sr.ReadObject("Recipe");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clRecipe Recipe1 = null;
						foreach (var subObj in Recipe)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Recipe1 = subObj;
								break;
							}
						if(Recipe1 != null)
						{
							Recipe1.InitMod(x.Value);
						}
					}
				}
			// Spells entries are initialised under the same rules, against the Spells list.
			subItem = sr.ReadObject("Spells");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clSpell Spell = null;
						foreach (var subObj in Spells)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Spell = subObj;
								break;
							}
						if(Spell != null)
						{
							Spell.InitMod(x.Value);
						}
					}
				}
			// Knowledge entries are initialised under the same rules, against the Knowledge list.
			subItem = sr.ReadObject("Knowledge");
			if(subItem != null)
				foreach (var x in subItem.Fields)
				{
					Int64 iStatic_ObjectID = 0;
					if (x.Value.Exists("StaticObjectID"))  iStatic_ObjectID = x.Value.ReadInt64("StaticObjectID");
					if(iStatic_ObjectID != 0)
					{
						clKnowledgeType Knowledge1 = null;
						foreach (var subObj in Knowledge)
							if (subObj != null && subObj.Static_ObjectID == iStatic_ObjectID)
							{
								Knowledge1 = subObj;
								break;
							}
						if(Knowledge1 != null)
						{
							Knowledge1.InitMod(x.Value);
						}
					}
				}
		}
		#endregion

		/// <summary>
		/// Named slots 0 to 8 of StatParameters. Each getter and setter indexes the table directly,
		/// so a name yields whatever currently sits at that position. A setter replaces the slot
		/// for every other reader of StatParameters. Inserting or removing an entry before index 8
		/// shifts the meaning of every later name.
		/// </summary>
		public static class StatParameters_Obj
		{
			public static ParameterType Health
			{
				get { return StatParameters[0]; }
				set { StatParameters[0] = value; }
			}
			public static ParameterType Energy
			{
				get { return StatParameters[1]; }
				set { StatParameters[1] = value; }
			}
			public static ParameterType MaxHealth
			{
				get { return StatParameters[2]; }
				set { StatParameters[2] = value; }
			}
			public static ParameterType MaxEnergy
			{
				get { return StatParameters[3]; }
				set { StatParameters[3] = value; }
			}
			public static ParameterType Capacity
			{
				get { return StatParameters[4]; }
				set { StatParameters[4] = value; }
			}
			public static ParameterType MovePoints
			{
				get { return StatParameters[5]; }
				set { StatParameters[5] = value; }
			}
			public static ParameterType Attack
			{
				get { return StatParameters[6]; }
				set { StatParameters[6] = value; }
			}
			public static ParameterType Defense
			{
				get { return StatParameters[7]; }
				set { StatParameters[7] = value; }
			}
			public static ParameterType Loyalty
			{
				get { return StatParameters[8]; }
				set { StatParameters[8] = value; }
			}
		}
		/// <summary>
		/// Named slots 0 to 14 of QuestTypes, from Exploration at 0 to Ritual at 14. For example,
		/// Craft reads index 6, so the table must hold at least 15 entries in this order for every
		/// name to resolve.
		/// </summary>
		public static class QuestTypes_Obj
		{
			public static clQuestType Exploration
			{
				get { return QuestTypes[0]; }
				set { QuestTypes[0] = value; }
			}
			public static clQuestType Gathering
			{
				get { return QuestTypes[1]; }
				set { QuestTypes[1] = value; }
			}
			public static clQuestType Mining
			{
				get { return QuestTypes[2]; }
				set { QuestTypes[2] = value; }
			}
			public static clQuestType Hunt
			{
				get { return QuestTypes[3]; }
				set { QuestTypes[3] = value; }
			}
			public static clQuestType Fishing
			{
				get { return QuestTypes[4]; }
				set { QuestTypes[4] = value; }
			}
			public static clQuestType Lumbering
			{
				get { return QuestTypes[5]; }
				set { QuestTypes[5] = value; }
			}
			public static clQuestType Craft
			{
				get { return QuestTypes[6]; }
				set { QuestTypes[6] = value; }
			}
			public static clQuestType Brew
			{
				get { return QuestTypes[7]; }
				set { QuestTypes[7] = value; }
			}
			public static clQuestType Cook
			{
				get { return QuestTypes[8]; }
				set { QuestTypes[8] = value; }
			}
			public static clQuestType Teach
			{
				get { return QuestTypes[9]; }
				set { QuestTypes[9] = value; }
			}
			public static clQuestType Study
			{
				get { return QuestTypes[10]; }
				set { QuestTypes[10] = value; }
			}
			public static clQuestType ReadBook
			{
				get { return QuestTypes[11]; }
				set { QuestTypes[11] = value; }
			}
			public static clQuestType Research
			{
				get { return QuestTypes[12]; }
				set { QuestTypes[12] = value; }
			}
			public static clQuestType Heal
			{
				get { return QuestTypes[13]; }
				set { QuestTypes[13] = value; }
			}
			public static clQuestType Ritual
			{
				get { return QuestTypes[14]; }
				set { QuestTypes[14] = value; }
			}
		}
		/// <summary>
		/// Named slots 0 to 3 of QuestDanger, from Safe at 0 to Suicide at 3.
		/// </summary>
		public static class QuestDanger_Obj
		{
			public static clQuestPredict Safe
			{
				get { return QuestDanger[0]; }
				set { QuestDanger[0] = value; }
			}
			public static clQuestPredict Unsafe
			{
				get { return QuestDanger[1]; }
				set { QuestDanger[1] = value; }
			}
			public static clQuestPredict Dangerous
			{
				get { return QuestDanger[2]; }
				set { QuestDanger[2] = value; }
			}
			public static clQuestPredict Suicide
			{
				get { return QuestDanger[3]; }
				set { QuestDanger[3] = value; }
			}
		}
		/// <summary>
		/// Named slots 0 to 4 of QuestCaution, from VeryCautious at 0 to Desperate at 4, with
		/// Neutral1 in the middle at 2.
		/// </summary>
		public static class QuestCaution_Obj
		{
			public static clQuestRules VeryCautious
			{
				get { return QuestCaution[0]; }
				set { QuestCaution[0] = value; }
			}
			public static clQuestRules Cautious
			{
				get { return QuestCaution[1]; }
				set { QuestCaution[1] = value; }
			}
			public static clQuestRules Neutral1
			{
				get { return QuestCaution[2]; }
				set { QuestCaution[2] = value; }
			}
			public static clQuestRules Brave
			{
				get { return QuestCaution[3]; }
				set { QuestCaution[3] = value; }
			}
			public static clQuestRules Desperate
			{
				get { return QuestCaution[4]; }
				set { QuestCaution[4] = value; }
			}
		}
		/// <summary>
		/// Named slots 0 to 2 of QuestPathfinding. These properties share the clQuestRules type
		/// with QuestCaution but index a different table, so Safe1 here and Cautious there are
		/// separate slots.
		/// </summary>
		public static class QuestPathfinding_Obj
		{
			public static clQuestRules Fast
			{
				get { return QuestPathfinding[0]; }
				set { QuestPathfinding[0] = value; }
			}
			public static clQuestRules Safe1
			{
				get { return QuestPathfinding[1]; }
				set { QuestPathfinding[1] = value; }
			}
			public static clQuestRules Explore
			{
				get { return QuestPathfinding[2]; }
				set { QuestPathfinding[2] = value; }
			}
		}
		/// <summary>
		/// Named slots 0 to 4 of QuestStates. Preparing is at 4, after Failed, so these positions
		/// don't follow the order a quest moves through its states.
		/// </summary>
		public static class QuestStates_Obj
		{
			public static clQuestState Active
			{
				get { return QuestStates[0]; }
				set { QuestStates[0] = value; }
			}
			public static clQuestState Finished
			{
				get { return QuestStates[1]; }
				set { QuestStates[1] = value; }
			}
			public static clQuestState Lost
			{
				get { return QuestStates[2]; }
				set { QuestStates[2] = value; }
			}
			public static clQuestState Failed
			{
				get { return QuestStates[3]; }
				set { QuestStates[3] = value; }
			}
			public static clQuestState Preparing
			{
				get { return QuestStates[4]; }
				set { QuestStates[4] = value; }
			}
		}
		public static partial class FlavourTexts_Obj
		{
			/// <summary>
			/// Named slots 0 to 89 of FlavourTexts, grouped by name prefix into consecutive runs.
			/// Stingtails Known is at 0–3 and Unknown at 4–7. Gigglers Known is at 8–11 and Unknown
			/// at 12–14.
			/// </summary>
			public static clFlavourText StingtailsEncounterKnown01
			{
				get { return FlavourTexts[0]; }
				set { FlavourTexts[0] = value; }
			}
			public static clFlavourText StingtailsEncounterKnown02
			{
				get { return FlavourTexts[1]; }
				set { FlavourTexts[1] = value; }
			}
			public static clFlavourText StingtailsEncounterKnown03
			{
				get { return FlavourTexts[2]; }
				set { FlavourTexts[2] = value; }
			}
			public static clFlavourText StingtailsEncounterKnown04
			{
				get { return FlavourTexts[3]; }
				set { FlavourTexts[3] = value; }
			}
			public static clFlavourText StingtailsEncounterUnknown01
			{
				get { return FlavourTexts[4]; }
				set { FlavourTexts[4] = value; }
			}
			public static clFlavourText StingtailsEncounterUnknown02
			{
				get { return FlavourTexts[5]; }
				set { FlavourTexts[5] = value; }
			}
			public static clFlavourText StingtailsEncounterUnknown03
			{
				get { return FlavourTexts[6]; }
				set { FlavourTexts[6] = value; }
			}
			public static clFlavourText StingtailsEncounterUnknown04
			{
				get { return FlavourTexts[7]; }
				set { FlavourTexts[7] = value; }
			}
			public static clFlavourText GigglersEncounterKnown01
			{
				get { return FlavourTexts[8]; }
				set { FlavourTexts[8] = value; }
			}
			public static clFlavourText GigglersEncounterKnown02
			{
				get { return FlavourTexts[9]; }
				set { FlavourTexts[9] = value; }
			}
			public static clFlavourText GigglersEncounterKnown03
			{
				get { return FlavourTexts[10]; }
				set { FlavourTexts[10] = value; }
			}
			public static clFlavourText GigglersEncounterKnown04
			{
				get { return FlavourTexts[11]; }
				set { FlavourTexts[11] = value; }
			}
			public static clFlavourText GigglersEncounterUnknown01
			{
				get { return FlavourTexts[12]; }
				set { FlavourTexts[12] = value; }
			}
			public static clFlavourText GigglersEncounterUnknown02
			{
				get { return FlavourTexts[13]; }
				set { FlavourTexts[13] = value; }
			}
			public static clFlavourText GigglersEncounterUnknown03
			{
				get { return FlavourTexts[14]; }
				set { FlavourTexts[14] = value; }
			}
			/// <summary>
			/// FruitlessSearch takes slots 15 to 21, seven in all.
			/// </summary>
			public static clFlavourText FruitlessSearch01
			{
				get { return FlavourTexts[15]; }
				set { FlavourTexts[15] = value; }
			}
			public static clFlavourText FruitlessSearch02
			{
				get { return FlavourTexts[16]; }
				set { FlavourTexts[16] = value; }
			}
			public static clFlavourText FruitlessSearch03
			{
				get { return FlavourTexts[17]; }
				set { FlavourTexts[17] = value; }
			}
			public static clFlavourText FruitlessSearch04
			{
				get { return FlavourTexts[18]; }
				set { FlavourTexts[18] = value; }
			}
			public static clFlavourText FruitlessSearch05
			{
				get { return FlavourTexts[19]; }
				set { FlavourTexts[19] = value; }
			}
			public static clFlavourText FruitlessSearch06
			{
				get { return FlavourTexts[20]; }
				set { FlavourTexts[20] = value; }
			}
			public static clFlavourText FruitlessSearch07
			{
				get { return FlavourTexts[21]; }
				set { FlavourTexts[21] = value; }
			}
			/// <summary>
			/// PaleOnesAmbush takes slots 22 to 26, and Lost follows at 27 to 30.
			/// </summary>
			public static clFlavourText PaleOnesAmbush01
			{
				get { return FlavourTexts[22]; }
				set { FlavourTexts[22] = value; }
			}
			public static clFlavourText PaleOnesAmbush02
			{
				get { return FlavourTexts[23]; }
				set { FlavourTexts[23] = value; }
			}
			public static clFlavourText PaleOnesAmbush03
			{
				get { return FlavourTexts[24]; }
				set { FlavourTexts[24] = value; }
			}
			public static clFlavourText PaleOnesAmbush04
			{
				get { return FlavourTexts[25]; }
				set { FlavourTexts[25] = value; }
			}
			public static clFlavourText PaleOnesAmbush05
			{
				get { return FlavourTexts[26]; }
				set { FlavourTexts[26] = value; }
			}
			public static clFlavourText Lost01
			{
				get { return FlavourTexts[27]; }
				set { FlavourTexts[27] = value; }
			}
			public static clFlavourText Lost02
			{
				get { return FlavourTexts[28]; }
				set { FlavourTexts[28] = value; }
			}
			public static clFlavourText Lost03
			{
				get { return FlavourTexts[29]; }
				set { FlavourTexts[29] = value; }
			}
			public static clFlavourText Lost04
			{
				get { return FlavourTexts[30]; }
				set { FlavourTexts[30] = value; }
			}
			/// <summary>
			/// BlackpawsVisit takes 31 to 33, DeadBodyBasic 34 to 37 and DangerAvoided 38 to 39.
			/// </summary>
			public static clFlavourText BlackpawsVisit01
			{
				get { return FlavourTexts[31]; }
				set { FlavourTexts[31] = value; }
			}
			public static clFlavourText BlackpawsVisit02
			{
				get { return FlavourTexts[32]; }
				set { FlavourTexts[32] = value; }
			}
			public static clFlavourText BlackpawsVisit03
			{
				get { return FlavourTexts[33]; }
				set { FlavourTexts[33] = value; }
			}
			public static clFlavourText DeadBodyBasic01
			{
				get { return FlavourTexts[34]; }
				set { FlavourTexts[34] = value; }
			}
			public static clFlavourText DeadBodyBasic02
			{
				get { return FlavourTexts[35]; }
				set { FlavourTexts[35] = value; }
			}
			public static clFlavourText DeadBodyBasic03
			{
				get { return FlavourTexts[36]; }
				set { FlavourTexts[36] = value; }
			}
			public static clFlavourText DeadBodyBasic04
			{
				get { return FlavourTexts[37]; }
				set { FlavourTexts[37] = value; }
			}
			public static clFlavourText DangerAvoided01
			{
				get { return FlavourTexts[38]; }
				set { FlavourTexts[38] = value; }
			}
			public static clFlavourText DangerAvoided02
			{
				get { return FlavourTexts[39]; }
				set { FlavourTexts[39] = value; }
			}
			/// <summary>
			/// Crossroad takes 40 to 44, and OminousView follows at 45 to 49.
			/// </summary>
			public static clFlavourText Crossroad01
			{
				get { return FlavourTexts[40]; }
				set { FlavourTexts[40] = value; }
			}
			public static clFlavourText Crossroad02
			{
				get { return FlavourTexts[41]; }
				set { FlavourTexts[41] = value; }
			}
			public static clFlavourText Crossroad03
			{
				get { return FlavourTexts[42]; }
				set { FlavourTexts[42] = value; }
			}
			public static clFlavourText Crossroad04
			{
				get { return FlavourTexts[43]; }
				set { FlavourTexts[43] = value; }
			}
			public static clFlavourText Crossroad05
			{
				get { return FlavourTexts[44]; }
				set { FlavourTexts[44] = value; }
			}
			public static clFlavourText OminousView01
			{
				get { return FlavourTexts[45]; }
				set { FlavourTexts[45] = value; }
			}
			public static clFlavourText OminousView02
			{
				get { return FlavourTexts[46]; }
				set { FlavourTexts[46] = value; }
			}
			public static clFlavourText OminousView03
			{
				get { return FlavourTexts[47]; }
				set { FlavourTexts[47] = value; }
			}
			public static clFlavourText OminousView04
			{
				get { return FlavourTexts[48]; }
				set { FlavourTexts[48] = value; }
			}
			public static clFlavourText OminousView05
			{
				get { return FlavourTexts[49]; }
				set { FlavourTexts[49] = value; }
			}
			/// <summary>
			/// PeacefulJourney takes 50 to 55, and ThornyThickets follows at 56 to 60.
			/// </summary>
			public static clFlavourText PeacefulJourney01
			{
				get { return FlavourTexts[50]; }
				set { FlavourTexts[50] = value; }
			}
			public static clFlavourText PeacefulJourney02
			{
				get { return FlavourTexts[51]; }
				set { FlavourTexts[51] = value; }
			}
			public static clFlavourText PeacefulJourney03
			{
				get { return FlavourTexts[52]; }
				set { FlavourTexts[52] = value; }
			}
			public static clFlavourText PeacefulJourney04
			{
				get { return FlavourTexts[53]; }
				set { FlavourTexts[53] = value; }
			}
			public static clFlavourText PeacefulJourney05
			{
				get { return FlavourTexts[54]; }
				set { FlavourTexts[54] = value; }
			}
			public static clFlavourText PeacefulJourney06
			{
				get { return FlavourTexts[55]; }
				set { FlavourTexts[55] = value; }
			}
			public static clFlavourText ThornyThickets01
			{
				get { return FlavourTexts[56]; }
				set { FlavourTexts[56] = value; }
			}
			public static clFlavourText ThornyThickets02
			{
				get { return FlavourTexts[57]; }
				set { FlavourTexts[57] = value; }
			}
			public static clFlavourText ThornyThickets03
			{
				get { return FlavourTexts[58]; }
				set { FlavourTexts[58] = value; }
			}
			public static clFlavourText ThornyThickets04
			{
				get { return FlavourTexts[59]; }
				set { FlavourTexts[59] = value; }
			}
			public static clFlavourText ThornyThickets05
			{
				get { return FlavourTexts[60]; }
				set { FlavourTexts[60] = value; }
			}
			/// <summary>
			/// TrapNoticed takes 61 to 65, and TrapUnnoticed follows at 66 to 70.
			/// </summary>
			public static clFlavourText TrapNoticed01
			{
				get { return FlavourTexts[61]; }
				set { FlavourTexts[61] = value; }
			}
			public static clFlavourText TrapNoticed02
			{
				get { return FlavourTexts[62]; }
				set { FlavourTexts[62] = value; }
			}
			public static clFlavourText TrapNoticed03
			{
				get { return FlavourTexts[63]; }
				set { FlavourTexts[63] = value; }
			}
			public static clFlavourText TrapNoticed04
			{
				get { return FlavourTexts[64]; }
				set { FlavourTexts[64] = value; }
			}
			public static clFlavourText TrapNoticed05
			{
				get { return FlavourTexts[65]; }
				set { FlavourTexts[65] = value; }
			}
			public static clFlavourText TrapUnnoticed01
			{
				get { return FlavourTexts[66]; }
				set { FlavourTexts[66] = value; }
			}
			public static clFlavourText TrapUnnoticed02
			{
				get { return FlavourTexts[67]; }
				set { FlavourTexts[67] = value; }
			}
			public static clFlavourText TrapUnnoticed03
			{
				get { return FlavourTexts[68]; }
				set { FlavourTexts[68] = value; }
			}
			/// <summary>
			/// The number in a name does not give the slot. TrapUnnoticed05 sits at 69 right after
			/// TrapUnnoticed03 at 68, so each index has to be looked up here rather than worked out
			/// from the suffix.
			/// </summary>
			public static clFlavourText TrapUnnoticed05
			{
				get { return FlavourTexts[69]; }
				set { FlavourTexts[69] = value; }
			}
			public static clFlavourText TrapUnnoticed06
			{
				get { return FlavourTexts[70]; }
				set { FlavourTexts[70] = value; }
			}
			/// <summary>
			/// BanditsAmbush takes 71 to 76, and WaterloggedArea follows at 77 to 84.
			/// </summary>
			public static clFlavourText BanditsAmbush01
			{
				get { return FlavourTexts[71]; }
				set { FlavourTexts[71] = value; }
			}
			public static clFlavourText BanditsAmbush02
			{
				get { return FlavourTexts[72]; }
				set { FlavourTexts[72] = value; }
			}
			public static clFlavourText BanditsAmbush03
			{
				get { return FlavourTexts[73]; }
				set { FlavourTexts[73] = value; }
			}
			public static clFlavourText BanditsAmbush04
			{
				get { return FlavourTexts[74]; }
				set { FlavourTexts[74] = value; }
			}
			public static clFlavourText BanditsAmbush05
			{
				get { return FlavourTexts[75]; }
				set { FlavourTexts[75] = value; }
			}
			public static clFlavourText BanditsAmbush06
			{
				get { return FlavourTexts[76]; }
				set { FlavourTexts[76] = value; }
			}
			public static clFlavourText WaterloggedArea01
			{
				get { return FlavourTexts[77]; }
				set { FlavourTexts[77] = value; }
			}
			public static clFlavourText WaterloggedArea02
			{
				get { return FlavourTexts[78]; }
				set { FlavourTexts[78] = value; }
			}
			public static clFlavourText WaterloggedArea03
			{
				get { return FlavourTexts[79]; }
				set { FlavourTexts[79] = value; }
			}
			public static clFlavourText WaterloggedArea04
			{
				get { return FlavourTexts[80]; }
				set { FlavourTexts[80] = value; }
			}
			public static clFlavourText WaterloggedArea05
			{
				get { return FlavourTexts[81]; }
				set { FlavourTexts[81] = value; }
			}
			public static clFlavourText WaterloggedArea06
			{
				get { return FlavourTexts[82]; }
				set { FlavourTexts[82] = value; }
			}
			public static clFlavourText WaterloggedArea07
			{
				get { return FlavourTexts[83]; }
				set { FlavourTexts[83] = value; }
			}
			public static clFlavourText WaterloggedArea08
			{
				get { return FlavourTexts[84]; }
				set { FlavourTexts[84] = value; }
			}
			/// <summary>
			/// Snakes takes 85 to 89. Snakes05 at 89 is the highest index used, so FlavourTexts
			/// needs 90 entries for every name here to resolve.
			/// </summary>
			public static clFlavourText Snakes01
			{
				get { return FlavourTexts[85]; }
				set { FlavourTexts[85] = value; }
			}
			public static clFlavourText Snakes02
			{
				get { return FlavourTexts[86]; }
				set { FlavourTexts[86] = value; }
			}
			public static clFlavourText Snakes03
			{
				get { return FlavourTexts[87]; }
				set { FlavourTexts[87] = value; }
			}
			public static clFlavourText Snakes04
			{
				get { return FlavourTexts[88]; }
				set { FlavourTexts[88] = value; }
			}
			public static clFlavourText Snakes05
			{
				get { return FlavourTexts[89]; }
				set { FlavourTexts[89] = value; }
			}
		}
	}
}
