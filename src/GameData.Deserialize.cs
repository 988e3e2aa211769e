/*
 * Replaces GameData's static collections from a keyed ReadItem tree, one named section per list
 * plus two single objects, StartStats and CharacterPrototype, and leaves alone any collection
 * whose section is absent. Each element in a section is handled in one of three ways. If it
 * carries an ObjectID, it resolves to an object already held in ClassCreator.StaticObjects. If it
 * has a nonzero Hash already cached on a StringReader, it reuses that instance. Otherwise a new
 * object deserializes its own sub-tree, is cached under its hash and, when it carries
 * StaticObjectID, is registered in StaticObjects and AllStaticObjects. Sections run in the fixed
 * order written here, and OnBeforeDeserialize and OnAfterDeserialize bracket the work.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine 
{ 
	public static partial class GameData
	{	
		/// <summary>
		/// sr is the root reader whose child sections are found by name; isStatic is never tested
		/// here and is only forwarded to each element's own Deserialize, so any effect it has comes
		/// through those calls. A null sr returns right after the before-hook, so in that case no
		/// collection changes and OnAfterDeserialize does not fire.
		/// </summary>
		public static void Deserialize(ReadItem sr, bool isStatic = true)
		{
			// The before-hook runs ahead of the null check, so subscribers are notified even when
			// nothing is loaded, and it runs before any field is replaced, so handlers still see
			// the previous data.
			if (OnBeforeDeserialize != null)
				OnBeforeDeserialize();

			if (sr == null) return;

			// Shared scratch values reused by every section; each use reads a fresh value from the
			// reader first, so nothing carries over from one element to the next.
			Int32 stringHash = 0;
			Int64 objectId = 0;
			
			// Holds the current section's sub-reader; it is reassigned at the top of each section
			// and is null when that section is absent, which skips the section and keeps the old
			// collection.
			ReadItem it = null;

			// Each section's sub-reader stores the element total under "Count" and every element
			// under keys prefixed with the section name and its index, such as
			// "StatParameters[0]".
			it = sr.ReadObject("StatParameters");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				// Wrapping a new T[count] array pre-fills the list with count nulls, so elements
				// are stored by index and any skipped element stays null. With Count 3 the list
				// already has Count 3 before the loop runs. A negative count makes the array
				// allocation throw OverflowException, and Count 0 gives an empty list that still
				// replaces the old one.
				StatParameters = new List<ParameterType>(new ParameterType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					// Keys are built by string concatenation, so for i = 2 the probe is
					// "StatParameters[2].ObjectID". An ObjectID marks the element as a reference
					// to an object that is already registered, not as inline data.
					if (it.Exists("StatParameters[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("StatParameters[" + i + "].ObjectID");
						// The slot is filled only for a nonzero id that StaticObjects already
						// holds; id 0 or an unknown id leaves the slot null. The cast throws
						// InvalidCastException if the object registered under that id is of
						// another type.
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							StatParameters[i] = (ParameterType)ClassCreator.StaticObjects[objectId];
						// The continue runs whether the lookup succeeded or not, so a reference
						// element never falls through to inline deserialization, even when inline
						// data or a StaticObjectID is also stored for it.
						continue;
					}
					
					// An element is skipped only when both the inline object key and the Hash key
					// are missing; either key alone is enough to go on, and a skipped element's
					// slot stays null.
					if (!it.Exists("StatParameters[" + i + "]") && !it.Exists("StatParameters[" + i + "].Hash")) continue;

					// The Hash is the key into a per-reader cache of shared instances; a value of
					// 0 means the element neither uses nor fills that cache.
					stringHash = it.ReadInt32("StatParameters[" + i + "].Hash");

					// Cache hit: a nonzero hash already seen in this load returns that same
					// instance, and no Deserialize or registry update happens for it. For example,
					// element 1 with Hash 17 misses and is built and cached; element 4 with Hash
					// 17 then receives the very same object.
					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						StatParameters[i] = (ParameterType)it.StringReader.Objects[stringHash];
					}
					else
					{
						// Cache miss: a new ParameterType is stored in slot i first and is then
						// filled from its own sub-tree.
						StatParameters[i] = new ParameterType();
						
						var oData = it.ReadObject("StatParameters[" + i + "]");

						StatParameters[i].Deserialize(oData, isStatic);

						// The cache entry is written only after Deserialize returns, so only later
						// elements can hit it; a hash of 0 is never cached, so every Hash-0
						// element becomes its own instance.
						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = StatParameters[i];
						
						// A StaticObjectID in the element's own data makes the new object
						// reachable by later ObjectID references. The id is copied onto the
						// object's ObjectID field, and the object is stored under that id. The
						// most recent assignment for an id is the one that later lookups see.
						if (oData.Exists("StaticObjectID"))
						{
							StatParameters[i].ParameterType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[StatParameters[i].ParameterType_ObjectID] = StatParameters[i];
							// This method never reads AllStaticObjects; it only keeps that map in
							// step with StaticObjects for every object it registers.
							ClassCreator.AllStaticObjects[StatParameters[i].ParameterType_ObjectID] = StatParameters[i];
						}
					}
				}
			}
			// QuestTypes is rebuilt by the same per-element rules. The field receives a new List
			// object, so code that kept a reference to the previous QuestTypes list still sees the
			// old contents after this call.
			it = sr.ReadObject("QuestTypes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestTypes = new List<clQuestType>(new clQuestType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestTypes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestTypes[" + i + "].ObjectID");
						// With Count 2 and QuestTypes[0].ObjectID equal to 0, slot 0 stays null
						// while the list still reports Count 2. Readers of QuestTypes must
						// therefore allow for null entries, not assume the list is compacted.
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestTypes[i] = (clQuestType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestTypes[" + i + "]") && !it.Exists("QuestTypes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestTypes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestTypes[i] = (clQuestType)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestTypes[i] = new clQuestType();
						
						var oData = it.ReadObject("QuestTypes[" + i + "]");

						QuestTypes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestTypes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestTypes[i].clQuestType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestTypes[i].clQuestType_ObjectID] = QuestTypes[i];
							ClassCreator.AllStaticObjects[QuestTypes[i].clQuestType_ObjectID] = QuestTypes[i];
						}
					}
				}
			}
			// QuestDanger holds clQuestPredict, the same element type as QuestSuccess below. Both
			// lists resolve ObjectIDs through the one static StaticObjects map, so a QuestSuccess
			// element can refer by ObjectID to a clQuestPredict that a QuestDanger element
			// registered here.
			it = sr.ReadObject("QuestDanger");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestDanger = new List<clQuestPredict>(new clQuestPredict[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestDanger[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestDanger[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestDanger[i] = (clQuestPredict)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestDanger[" + i + "]") && !it.Exists("QuestDanger[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestDanger[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestDanger[i] = (clQuestPredict)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestDanger[i] = new clQuestPredict();
						
						var oData = it.ReadObject("QuestDanger[" + i + "]");

						QuestDanger[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestDanger[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							// Both predict lists write into the same clQuestPredict_ObjectID field
							// and the same registry keys, so if an id is registered here and again
							// in QuestSuccess, later lookups get whichever object was stored last.
							QuestDanger[i].clQuestPredict_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestDanger[i].clQuestPredict_ObjectID] = QuestDanger[i];
							ClassCreator.AllStaticObjects[QuestDanger[i].clQuestPredict_ObjectID] = QuestDanger[i];
						}
					}
				}
			}
			// Because this section runs after QuestDanger, its ObjectID lookups already see
			// QuestDanger's registrations; within one call, QuestDanger can never see anything
			// that QuestSuccess registers.
			it = sr.ReadObject("QuestSuccess");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestSuccess = new List<clQuestPredict>(new clQuestPredict[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestSuccess[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestSuccess[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestSuccess[i] = (clQuestPredict)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestSuccess[" + i + "]") && !it.Exists("QuestSuccess[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestSuccess[" + i + "].Hash");

					// On a full cache hit, for example QuestSuccess[0].Hash equal to a hash
					// already cached on this reader's StringReader, slot 0 receives that instance
					// as it stands. Any StaticObjectID it had was registered when it was first
					// built.
					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestSuccess[i] = (clQuestPredict)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestSuccess[i] = new clQuestPredict();
						
						var oData = it.ReadObject("QuestSuccess[" + i + "]");

						QuestSuccess[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestSuccess[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestSuccess[i].clQuestPredict_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestSuccess[i].clQuestPredict_ObjectID] = QuestSuccess[i];
							ClassCreator.AllStaticObjects[QuestSuccess[i].clQuestPredict_ObjectID] = QuestSuccess[i];
						}
					}
				}
			}
			// If sr has no "QuestCaution" section, QuestCaution is left exactly as it was before
			// the call. Partial data therefore replaces only the sections it contains and keeps
			// the rest.
			it = sr.ReadObject("QuestCaution");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestCaution = new List<clQuestRules>(new clQuestRules[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestCaution[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestCaution[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestCaution[i] = (clQuestRules)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestCaution[" + i + "]") && !it.Exists("QuestCaution[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestCaution[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestCaution[i] = (clQuestRules)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestCaution[i] = new clQuestRules();
						
						var oData = it.ReadObject("QuestCaution[" + i + "]");

						QuestCaution[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestCaution[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestCaution[i].clQuestRules_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestCaution[i].clQuestRules_ObjectID] = QuestCaution[i];
							ClassCreator.AllStaticObjects[QuestCaution[i].clQuestRules_ObjectID] = QuestCaution[i];
						}
					}
				}
			}
			// This is the second clQuestRules list. It shares the element type and the
			// clQuestRules_ObjectID field with QuestCaution, so ids registered by either list land
			// in the same StaticObjects keys.
			it = sr.ReadObject("QuestPathfinding");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestPathfinding = new List<clQuestRules>(new clQuestRules[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestPathfinding[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestPathfinding[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestPathfinding[i] = (clQuestRules)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestPathfinding[" + i + "]") && !it.Exists("QuestPathfinding[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestPathfinding[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestPathfinding[i] = (clQuestRules)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestPathfinding[i] = new clQuestRules();
						
						var oData = it.ReadObject("QuestPathfinding[" + i + "]");

						QuestPathfinding[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestPathfinding[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestPathfinding[i].clQuestRules_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestPathfinding[i].clQuestRules_ObjectID] = QuestPathfinding[i];
							ClassCreator.AllStaticObjects[QuestPathfinding[i].clQuestRules_ObjectID] = QuestPathfinding[i];
						}
					}
				}
			}
			// For i = 0 the probes run in this order: "QuestStates[0].ObjectID", then
			// "QuestStates[0]" and "QuestStates[0].Hash", then a read of the hash. Only on a cache
			// miss is "QuestStates[0]" read as an object and deserialized.
			it = sr.ReadObject("QuestStates");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestStates = new List<clQuestState>(new clQuestState[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestStates[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestStates[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestStates[i] = (clQuestState)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestStates[" + i + "]") && !it.Exists("QuestStates[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestStates[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestStates[i] = (clQuestState)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestStates[i] = new clQuestState();
						
						var oData = it.ReadObject("QuestStates[" + i + "]");

						QuestStates[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestStates[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestStates[i].clQuestState_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestStates[i].clQuestState_ObjectID] = QuestStates[i];
							ClassCreator.AllStaticObjects[QuestStates[i].clQuestState_ObjectID] = QuestStates[i];
						}
					}
				}
			}
			// Within one list a later element can point back to an earlier one. If FlavourTexts[0]
			// carries StaticObjectID 5 and FlavourTexts[3] carries ObjectID 5, slot 3 receives the
			// same object as slot 0, because element 0 is registered as soon as it has been read.
			it = sr.ReadObject("FlavourTexts");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				FlavourTexts = new List<clFlavourText>(new clFlavourText[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("FlavourTexts[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("FlavourTexts[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							FlavourTexts[i] = (clFlavourText)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("FlavourTexts[" + i + "]") && !it.Exists("FlavourTexts[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("FlavourTexts[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						FlavourTexts[i] = (clFlavourText)it.StringReader.Objects[stringHash];
					}
					else
					{
						FlavourTexts[i] = new clFlavourText();
						
						var oData = it.ReadObject("FlavourTexts[" + i + "]");

						FlavourTexts[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = FlavourTexts[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							FlavourTexts[i].clFlavourText_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[FlavourTexts[i].clFlavourText_ObjectID] = FlavourTexts[i];
							ClassCreator.AllStaticObjects[FlavourTexts[i].clFlavourText_ObjectID] = FlavourTexts[i];
						}
					}
				}
			}
			// Forward references do not resolve. If QuestEvents[0] carries an ObjectID that only
			// QuestEvents[2] registers, the lookup at i = 0 finds nothing and slot 0 stays null,
			// unless that id was already in StaticObjects before this section.
			it = sr.ReadObject("QuestEvents");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestEvents = new List<clQuestEventType>(new clQuestEventType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestEvents[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestEvents[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestEvents[i] = (clQuestEventType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestEvents[" + i + "]") && !it.Exists("QuestEvents[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestEvents[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestEvents[i] = (clQuestEventType)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestEvents[i] = new clQuestEventType();
						
						var oData = it.ReadObject("QuestEvents[" + i + "]");

						QuestEvents[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestEvents[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestEvents[i].clQuestEventType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestEvents[i].clQuestEventType_ObjectID] = QuestEvents[i];
							ClassCreator.AllStaticObjects[QuestEvents[i].clQuestEventType_ObjectID] = QuestEvents[i];
						}
					}
				}
			}
			// isStatic goes unchanged to clDecision.Deserialize; this section, like every other
			// one here, never branches on it.
			it = sr.ReadObject("QuestDecisions");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				QuestDecisions = new List<clDecision>(new clDecision[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("QuestDecisions[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("QuestDecisions[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							QuestDecisions[i] = (clDecision)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("QuestDecisions[" + i + "]") && !it.Exists("QuestDecisions[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("QuestDecisions[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						QuestDecisions[i] = (clDecision)it.StringReader.Objects[stringHash];
					}
					else
					{
						QuestDecisions[i] = new clDecision();
						
						var oData = it.ReadObject("QuestDecisions[" + i + "]");

						QuestDecisions[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = QuestDecisions[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							QuestDecisions[i].clDecision_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[QuestDecisions[i].clDecision_ObjectID] = QuestDecisions[i];
							ClassCreator.AllStaticObjects[QuestDecisions[i].clDecision_ObjectID] = QuestDecisions[i];
						}
					}
				}
			}
			// With Count 0 the loop never runs and LogObjectTypes becomes an empty list. This
			// differs from a missing section, where the previous list is kept.
			it = sr.ReadObject("LogObjectTypes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LogObjectTypes = new List<clLogObjectType>(new clLogObjectType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LogObjectTypes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LogObjectTypes[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LogObjectTypes[i] = (clLogObjectType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LogObjectTypes[" + i + "]") && !it.Exists("LogObjectTypes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LogObjectTypes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LogObjectTypes[i] = (clLogObjectType)it.StringReader.Objects[stringHash];
					}
					else
					{
						LogObjectTypes[i] = new clLogObjectType();
						
						var oData = it.ReadObject("LogObjectTypes[" + i + "]");

						LogObjectTypes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LogObjectTypes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LogObjectTypes[i].clLogObjectType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LogObjectTypes[i].clLogObjectType_ObjectID] = LogObjectTypes[i];
							ClassCreator.AllStaticObjects[LogObjectTypes[i].clLogObjectType_ObjectID] = LogObjectTypes[i];
						}
					}
				}
			}
			// Two LogEventTypes elements that both carry Hash 0 each get a separate new instance,
			// because 0 neither hits the cache nor is stored in it.
			it = sr.ReadObject("LogEventTypes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LogEventTypes = new List<clLogEventType>(new clLogEventType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LogEventTypes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LogEventTypes[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LogEventTypes[i] = (clLogEventType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LogEventTypes[" + i + "]") && !it.Exists("LogEventTypes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LogEventTypes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						// A cache hit is cast to clLogEventType; if the object cached under that
						// hash has another type, the cast throws InvalidCastException.
						LogEventTypes[i] = (clLogEventType)it.StringReader.Objects[stringHash];
					}
					else
					{
						LogEventTypes[i] = new clLogEventType();
						
						var oData = it.ReadObject("LogEventTypes[" + i + "]");

						LogEventTypes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LogEventTypes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LogEventTypes[i].clLogEventType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LogEventTypes[i].clLogEventType_ObjectID] = LogEventTypes[i];
							ClassCreator.AllStaticObjects[LogEventTypes[i].clLogEventType_ObjectID] = LogEventTypes[i];
						}
					}
				}
			}
			// Slot positions mirror the data indices, so LogTexts[i] always corresponds to the
			// element stored at "LogTexts[i]", even when earlier elements were skipped and left
			// null.
			it = sr.ReadObject("LogTexts");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LogTexts = new List<clLogText>(new clLogText[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LogTexts[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LogTexts[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LogTexts[i] = (clLogText)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LogTexts[" + i + "]") && !it.Exists("LogTexts[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LogTexts[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LogTexts[i] = (clLogText)it.StringReader.Objects[stringHash];
					}
					else
					{
						LogTexts[i] = new clLogText();
						
						var oData = it.ReadObject("LogTexts[" + i + "]");

						LogTexts[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LogTexts[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LogTexts[i].clLogText_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LogTexts[i].clLogText_ObjectID] = LogTexts[i];
							ClassCreator.AllStaticObjects[LogTexts[i].clLogText_ObjectID] = LogTexts[i];
						}
					}
				}
			}
			// Elements are decided one by one. In a single LogBlockTypes list, slot 1 can be an
			// ObjectID reference, slot 2 a cached instance and slot 3 a freshly built object.
			it = sr.ReadObject("LogBlockTypes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LogBlockTypes = new List<clLogBlockType>(new clLogBlockType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LogBlockTypes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LogBlockTypes[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LogBlockTypes[i] = (clLogBlockType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LogBlockTypes[" + i + "]") && !it.Exists("LogBlockTypes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LogBlockTypes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LogBlockTypes[i] = (clLogBlockType)it.StringReader.Objects[stringHash];
					}
					else
					{
						LogBlockTypes[i] = new clLogBlockType();
						
						var oData = it.ReadObject("LogBlockTypes[" + i + "]");

						LogBlockTypes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LogBlockTypes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LogBlockTypes[i].clLogBlockType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LogBlockTypes[i].clLogBlockType_ObjectID] = LogBlockTypes[i];
							ClassCreator.AllStaticObjects[LogBlockTypes[i].clLogBlockType_ObjectID] = LogBlockTypes[i];
						}
					}
				}
			}
			// Sections are applied one at a time and nothing is rolled back. If reading LogActions
			// throws, the sections before it keep their new contents, this one and those after it
			// keep their old ones, and OnAfterDeserialize is not reached.
			it = sr.ReadObject("LogActions");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LogActions = new List<clLogAction>(new clLogAction[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LogActions[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LogActions[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LogActions[i] = (clLogAction)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LogActions[" + i + "]") && !it.Exists("LogActions[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LogActions[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LogActions[i] = (clLogAction)it.StringReader.Objects[stringHash];
					}
					else
					{
						LogActions[i] = new clLogAction();
						
						var oData = it.ReadObject("LogActions[" + i + "]");

						LogActions[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LogActions[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LogActions[i].clLogAction_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LogActions[i].clLogAction_ObjectID] = LogActions[i];
							ClassCreator.AllStaticObjects[LogActions[i].clLogAction_ObjectID] = LogActions[i];
						}
					}
				}
			}
			// Indices are formatted in plain decimal without padding, so the eleventh element is
			// probed as "LogIcons[10].ObjectID" and "LogIcons[10].Hash".
			it = sr.ReadObject("LogIcons");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LogIcons = new List<clLogIcon>(new clLogIcon[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LogIcons[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LogIcons[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LogIcons[i] = (clLogIcon)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LogIcons[" + i + "]") && !it.Exists("LogIcons[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LogIcons[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LogIcons[i] = (clLogIcon)it.StringReader.Objects[stringHash];
					}
					else
					{
						LogIcons[i] = new clLogIcon();
						
						var oData = it.ReadObject("LogIcons[" + i + "]");

						LogIcons[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LogIcons[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LogIcons[i].clLogIcon_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LogIcons[i].clLogIcon_ObjectID] = LogIcons[i];
							ClassCreator.AllStaticObjects[LogIcons[i].clLogIcon_ObjectID] = LogIcons[i];
						}
					}
				}
			}
			// StartStats is a single object read straight from sr through dotted keys such as
			// "StartStats.ObjectID", not through a section sub-reader. Unlike a list slot it is
			// never reset first, so an id of 0, an unresolved ObjectID or an absent entry keeps
			// the previous StartStats.
			if (sr.Exists("StartStats.ObjectID"))
			{
				objectId = sr.ReadInt64("StartStats.ObjectID");
				if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
					StartStats = (StatSystem)ClassCreator.StaticObjects[objectId];
			}
			else if (sr.Exists("StartStats") || sr.Exists("StartStats.Hash"))
			{
				// The inline path is taken when either "StartStats" or "StartStats.Hash" exists,
				// matching the per-element test used by the lists.
				stringHash = sr.ReadInt32("StartStats.Hash");

				// This lookup uses the root reader's sr.StringReader, while list elements use the
				// StringReader of their section reader.
				if (stringHash != 0 && sr.StringReader.Exists(stringHash))
				{
					StartStats = (StatSystem)sr.StringReader.Objects[stringHash];
				}
				else
				{
					// On a cache miss StartStats is replaced by a new StatSystem that is filled
					// from the "StartStats" sub-tree with the same isStatic.
					StartStats = new StatSystem();
					
					var oData = sr.ReadObject("StartStats");

					StartStats.Deserialize(oData, isStatic);

					if (stringHash != 0)
						sr.StringReader.Objects[stringHash] = StartStats;
					
					// A StaticObjectID inside StartStats registers it like a list element, so
					// sections read later can reach it by ObjectID.
					if (oData.Exists("StaticObjectID"))
					{
						StartStats.StatSystem_ObjectID = oData.ReadInt64("StaticObjectID");
						ClassCreator.StaticObjects[StartStats.StatSystem_ObjectID] = StartStats;
						ClassCreator.AllStaticObjects[StartStats.StatSystem_ObjectID] = StartStats;
					}
				}
			}
			// CharacterPrototype is read with the same single-object rules as StartStats: an
			// ObjectID takes precedence over inline data, a cached hash skips deserialization, and
			// an unresolved reference keeps the old value.
			if (sr.Exists("CharacterPrototype.ObjectID"))
			{
				objectId = sr.ReadInt64("CharacterPrototype.ObjectID");
				if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
					CharacterPrototype = (clCharacter)ClassCreator.StaticObjects[objectId];
			}
			else if (sr.Exists("CharacterPrototype") || sr.Exists("CharacterPrototype.Hash"))
			{
				stringHash = sr.ReadInt32("CharacterPrototype.Hash");

				if (stringHash != 0 && sr.StringReader.Exists(stringHash))
				{
					CharacterPrototype = (clCharacter)sr.StringReader.Objects[stringHash];
				}
				else
				{
					CharacterPrototype = new clCharacter();
					
					var oData = sr.ReadObject("CharacterPrototype");

					CharacterPrototype.Deserialize(oData, isStatic);

					if (stringHash != 0)
						sr.StringReader.Objects[stringHash] = CharacterPrototype;
					
					if (oData.Exists("StaticObjectID"))
					{
						// Once registered here, this clCharacter can be resolved by ObjectID by
						// any code that reads StaticObjects later, including the sections that
						// follow.
						CharacterPrototype.clCharacter_ObjectID = oData.ReadInt64("StaticObjectID");
						ClassCreator.StaticObjects[CharacterPrototype.clCharacter_ObjectID] = CharacterPrototype;
						ClassCreator.AllStaticObjects[CharacterPrototype.clCharacter_ObjectID] = CharacterPrototype;
					}
				}
			}
			// Stats takes its length from its own Count, not from StartStats or any other section.
			// The list is rebuilt as Count slots that start null and are filled by index.
			it = sr.ReadObject("Stats");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Stats = new List<clStatType>(new clStatType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Stats[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Stats[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Stats[i] = (clStatType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Stats[" + i + "]") && !it.Exists("Stats[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Stats[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Stats[i] = (clStatType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Stats[i] = new clStatType();
						
						var oData = it.ReadObject("Stats[" + i + "]");

						// Stats[i] is already in the list while its Deserialize runs, and it is
						// added to the hash cache only after that call returns.
						Stats[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Stats[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Stats[i].clStatType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Stats[i].clStatType_ObjectID] = Stats[i];
							ClassCreator.AllStaticObjects[Stats[i].clStatType_ObjectID] = Stats[i];
						}
					}
				}
			}
			// Skills follows the shared per-element rules. For a reference element, an id
			// registered under another type makes the cast to clSkillType throw, not yield null.
			it = sr.ReadObject("Skills");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Skills = new List<clSkillType>(new clSkillType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Skills[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Skills[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Skills[i] = (clSkillType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Skills[" + i + "]") && !it.Exists("Skills[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Skills[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Skills[i] = (clSkillType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Skills[i] = new clSkillType();
						
						var oData = it.ReadObject("Skills[" + i + "]");

						Skills[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Skills[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Skills[i].clSkillType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Skills[i].clSkillType_ObjectID] = Skills[i];
							ClassCreator.AllStaticObjects[Skills[i].clSkillType_ObjectID] = Skills[i];
						}
					}
				}
			}
			// For an inline SkillChecks element that misses the cache, the work is three Exists
			// probes, one ReadInt32 for the hash, one ReadObject, the element's own Deserialize,
			// and one more Exists for StaticObjectID.
			it = sr.ReadObject("SkillChecks");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				SkillChecks = new List<clSkillCheckType>(new clSkillCheckType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("SkillChecks[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("SkillChecks[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							SkillChecks[i] = (clSkillCheckType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("SkillChecks[" + i + "]") && !it.Exists("SkillChecks[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("SkillChecks[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						SkillChecks[i] = (clSkillCheckType)it.StringReader.Objects[stringHash];
					}
					else
					{
						SkillChecks[i] = new clSkillCheckType();
						
						var oData = it.ReadObject("SkillChecks[" + i + "]");

						SkillChecks[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = SkillChecks[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							SkillChecks[i].clSkillCheckType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[SkillChecks[i].clSkillCheckType_ObjectID] = SkillChecks[i];
							ClassCreator.AllStaticObjects[SkillChecks[i].clSkillCheckType_ObjectID] = SkillChecks[i];
						}
					}
				}
			}
			// An element with a Hash key but an id of 0 and no ObjectID key still goes down the
			// inline path; whether it is shared depends only on whether its hash is nonzero and
			// already cached.
			it = sr.ReadObject("Perks");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Perks = new List<clPerkType>(new clPerkType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Perks[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Perks[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Perks[i] = (clPerkType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Perks[" + i + "]") && !it.Exists("Perks[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Perks[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Perks[i] = (clPerkType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Perks[i] = new clPerkType();
						
						var oData = it.ReadObject("Perks[" + i + "]");

						Perks[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Perks[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Perks[i].clPerkType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Perks[i].clPerkType_ObjectID] = Perks[i];
							ClassCreator.AllStaticObjects[Perks[i].clPerkType_ObjectID] = Perks[i];
						}
					}
				}
			}
			// An Origins element stored only as a reference ("Origins[i].ObjectID") gains nothing
			// from having a "StaticObjectID" in its data, because the continue skips the code that
			// would register it.
			it = sr.ReadObject("Origins");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Origins = new List<clOrigin>(new clOrigin[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Origins[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Origins[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Origins[i] = (clOrigin)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Origins[" + i + "]") && !it.Exists("Origins[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Origins[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Origins[i] = (clOrigin)it.StringReader.Objects[stringHash];
					}
					else
					{
						Origins[i] = new clOrigin();
						
						var oData = it.ReadObject("Origins[" + i + "]");

						Origins[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Origins[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Origins[i].clOrigin_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Origins[i].clOrigin_ObjectID] = Origins[i];
							ClassCreator.AllStaticObjects[Origins[i].clOrigin_ObjectID] = Origins[i];
						}
					}
				}
			}
			// Registration uses two separate assignments, so after each newly built clCraftType
			// with a StaticObjectID, StaticObjects and AllStaticObjects hold the same object under
			// that id.
			it = sr.ReadObject("Crafts");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Crafts = new List<clCraftType>(new clCraftType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Crafts[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Crafts[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Crafts[i] = (clCraftType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Crafts[" + i + "]") && !it.Exists("Crafts[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Crafts[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Crafts[i] = (clCraftType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Crafts[i] = new clCraftType();
						
						var oData = it.ReadObject("Crafts[" + i + "]");

						Crafts[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Crafts[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Crafts[i].clCraftType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Crafts[i].clCraftType_ObjectID] = Crafts[i];
							ClassCreator.AllStaticObjects[Crafts[i].clCraftType_ObjectID] = Crafts[i];
						}
					}
				}
			}
			// ConditionGroups is read before Conditions. The two are different element types, so a
			// top-level ObjectID in either list can only resolve to an object of its own type
			// without the cast throwing.
			it = sr.ReadObject("ConditionGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				ConditionGroups = new List<clConditionGroup>(new clConditionGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("ConditionGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("ConditionGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							ConditionGroups[i] = (clConditionGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("ConditionGroups[" + i + "]") && !it.Exists("ConditionGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("ConditionGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						ConditionGroups[i] = (clConditionGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						ConditionGroups[i] = new clConditionGroup();
						
						var oData = it.ReadObject("ConditionGroups[" + i + "]");

						ConditionGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = ConditionGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							ConditionGroups[i].clConditionGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[ConditionGroups[i].clConditionGroup_ObjectID] = ConditionGroups[i];
							ClassCreator.AllStaticObjects[ConditionGroups[i].clConditionGroup_ObjectID] = ConditionGroups[i];
						}
					}
				}
			}
			// Conditions is replaced as a whole list; elements are never merged with the previous
			// Conditions contents, even when some ids match.
			it = sr.ReadObject("Conditions");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Conditions = new List<clConditionType>(new clConditionType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Conditions[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Conditions[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Conditions[i] = (clConditionType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Conditions[" + i + "]") && !it.Exists("Conditions[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Conditions[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Conditions[i] = (clConditionType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Conditions[i] = new clConditionType();
						
						var oData = it.ReadObject("Conditions[" + i + "]");

						Conditions[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Conditions[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							// Copying the id onto clConditionType_ObjectID lets the object carry
							// its own registry key, so it matches the StaticObjects key it is
							// stored under.
							Conditions[i].clConditionType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Conditions[i].clConditionType_ObjectID] = Conditions[i];
							ClassCreator.AllStaticObjects[Conditions[i].clConditionType_ObjectID] = Conditions[i];
						}
					}
				}
			}
			// CharacterNames follows the shared rules. For Count 4 with elements 1 and 3 absent,
			// the result is a four-slot list with nulls at 1 and 3.
			it = sr.ReadObject("CharacterNames");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				CharacterNames = new List<clCharacterName>(new clCharacterName[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("CharacterNames[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("CharacterNames[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							CharacterNames[i] = (clCharacterName)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("CharacterNames[" + i + "]") && !it.Exists("CharacterNames[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("CharacterNames[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						CharacterNames[i] = (clCharacterName)it.StringReader.Objects[stringHash];
					}
					else
					{
						CharacterNames[i] = new clCharacterName();
						
						var oData = it.ReadObject("CharacterNames[" + i + "]");

						CharacterNames[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = CharacterNames[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							CharacterNames[i].clCharacterName_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[CharacterNames[i].clCharacterName_ObjectID] = CharacterNames[i];
							ClassCreator.AllStaticObjects[CharacterNames[i].clCharacterName_ObjectID] = CharacterNames[i];
						}
					}
				}
			}
			// The element's hash is read from the section reader it, so sharing by hash goes
			// through it.StringReader, the cache of the reader this section came from.
			it = sr.ReadObject("CharacterEvents");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				CharacterEvents = new List<clCharacterEventType>(new clCharacterEventType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("CharacterEvents[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("CharacterEvents[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							CharacterEvents[i] = (clCharacterEventType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("CharacterEvents[" + i + "]") && !it.Exists("CharacterEvents[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("CharacterEvents[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						CharacterEvents[i] = (clCharacterEventType)it.StringReader.Objects[stringHash];
					}
					else
					{
						CharacterEvents[i] = new clCharacterEventType();
						
						var oData = it.ReadObject("CharacterEvents[" + i + "]");

						CharacterEvents[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = CharacterEvents[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							CharacterEvents[i].clCharacterEventType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[CharacterEvents[i].clCharacterEventType_ObjectID] = CharacterEvents[i];
							ClassCreator.AllStaticObjects[CharacterEvents[i].clCharacterEventType_ObjectID] = CharacterEvents[i];
						}
					}
				}
			}
			// MoodConditions reuses the method-wide objectId and stringHash locals; each element
			// reads them again before use, so a stale value from CharacterEvents never leaks in.
			it = sr.ReadObject("MoodConditions");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				MoodConditions = new List<clMoodCondition>(new clMoodCondition[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("MoodConditions[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("MoodConditions[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							MoodConditions[i] = (clMoodCondition)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("MoodConditions[" + i + "]") && !it.Exists("MoodConditions[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("MoodConditions[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						MoodConditions[i] = (clMoodCondition)it.StringReader.Objects[stringHash];
					}
					else
					{
						MoodConditions[i] = new clMoodCondition();
						
						var oData = it.ReadObject("MoodConditions[" + i + "]");

						MoodConditions[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = MoodConditions[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							MoodConditions[i].clMoodCondition_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[MoodConditions[i].clMoodCondition_ObjectID] = MoodConditions[i];
							ClassCreator.AllStaticObjects[MoodConditions[i].clMoodCondition_ObjectID] = MoodConditions[i];
						}
					}
				}
			}
			// FaceGroups is read before FaceParts and FaceSubgroups. These are three distinct
			// element types, so a top-level ObjectID in one of these lists cannot resolve to an
			// element of another without the cast throwing.
			it = sr.ReadObject("FaceGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				FaceGroups = new List<clFaceGroup>(new clFaceGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("FaceGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("FaceGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							FaceGroups[i] = (clFaceGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("FaceGroups[" + i + "]") && !it.Exists("FaceGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("FaceGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						FaceGroups[i] = (clFaceGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						FaceGroups[i] = new clFaceGroup();
						
						var oData = it.ReadObject("FaceGroups[" + i + "]");

						FaceGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = FaceGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							FaceGroups[i].clFaceGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[FaceGroups[i].clFaceGroup_ObjectID] = FaceGroups[i];
							ClassCreator.AllStaticObjects[FaceGroups[i].clFaceGroup_ObjectID] = FaceGroups[i];
						}
					}
				}
			}
			// A FaceParts element that registers StaticObjectID 12 after some earlier section
			// registered 12 takes over that key. Later ObjectID 12 lookups then get the
			// clFacePart, and a section expecting another type would fail its cast.
			it = sr.ReadObject("FaceParts");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				FaceParts = new List<clFacePart>(new clFacePart[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("FaceParts[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("FaceParts[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							FaceParts[i] = (clFacePart)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("FaceParts[" + i + "]") && !it.Exists("FaceParts[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("FaceParts[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						FaceParts[i] = (clFacePart)it.StringReader.Objects[stringHash];
					}
					else
					{
						FaceParts[i] = new clFacePart();
						
						var oData = it.ReadObject("FaceParts[" + i + "]");

						FaceParts[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = FaceParts[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							FaceParts[i].clFacePart_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[FaceParts[i].clFacePart_ObjectID] = FaceParts[i];
							ClassCreator.AllStaticObjects[FaceParts[i].clFacePart_ObjectID] = FaceParts[i];
						}
					}
				}
			}
			// FaceSubgroups follows the shared rules. A subgroup that only references an existing
			// object by ObjectID is never deserialized again, so its registered state is exactly
			// what the first load produced.
			it = sr.ReadObject("FaceSubgroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				FaceSubgroups = new List<clFaceSubgroup>(new clFaceSubgroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("FaceSubgroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("FaceSubgroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							FaceSubgroups[i] = (clFaceSubgroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("FaceSubgroups[" + i + "]") && !it.Exists("FaceSubgroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("FaceSubgroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						FaceSubgroups[i] = (clFaceSubgroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						FaceSubgroups[i] = new clFaceSubgroup();
						
						var oData = it.ReadObject("FaceSubgroups[" + i + "]");

						FaceSubgroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = FaceSubgroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							FaceSubgroups[i].clFaceSubgroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[FaceSubgroups[i].clFaceSubgroup_ObjectID] = FaceSubgroups[i];
							ClassCreator.AllStaticObjects[FaceSubgroups[i].clFaceSubgroup_ObjectID] = FaceSubgroups[i];
						}
					}
				}
			}
			// RelationConditions is rebuilt with the pre-sized list pattern, so its Count equals
			// the stored Count even if every element turns out to be skipped.
			it = sr.ReadObject("RelationConditions");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				RelationConditions = new List<clRelationCondition>(new clRelationCondition[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("RelationConditions[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("RelationConditions[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							RelationConditions[i] = (clRelationCondition)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("RelationConditions[" + i + "]") && !it.Exists("RelationConditions[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("RelationConditions[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						RelationConditions[i] = (clRelationCondition)it.StringReader.Objects[stringHash];
					}
					else
					{
						RelationConditions[i] = new clRelationCondition();
						
						var oData = it.ReadObject("RelationConditions[" + i + "]");

						RelationConditions[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = RelationConditions[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							RelationConditions[i].clRelationCondition_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[RelationConditions[i].clRelationCondition_ObjectID] = RelationConditions[i];
							ClassCreator.AllStaticObjects[RelationConditions[i].clRelationCondition_ObjectID] = RelationConditions[i];
						}
					}
				}
			}
			// Reactions holds clReactionStates. For a cache hit the shared instance is placed in
			// slot i without being deserialized again, so all slots that share a hash show the
			// same state.
			it = sr.ReadObject("Reactions");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Reactions = new List<clReactionStates>(new clReactionStates[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Reactions[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Reactions[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Reactions[i] = (clReactionStates)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Reactions[" + i + "]") && !it.Exists("Reactions[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Reactions[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Reactions[i] = (clReactionStates)it.StringReader.Objects[stringHash];
					}
					else
					{
						Reactions[i] = new clReactionStates();
						
						var oData = it.ReadObject("Reactions[" + i + "]");

						Reactions[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Reactions[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Reactions[i].clReactionStates_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Reactions[i].clReactionStates_ObjectID] = Reactions[i];
							ClassCreator.AllStaticObjects[Reactions[i].clReactionStates_ObjectID] = Reactions[i];
						}
					}
				}
			}
			// StatChecks follows the shared rules. A nonzero hash that misses the cache is
			// recorded after Deserialize, so the first StatChecks element with that hash defines
			// the instance that every later one reuses.
			it = sr.ReadObject("StatChecks");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				StatChecks = new List<clStatCheckType>(new clStatCheckType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("StatChecks[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("StatChecks[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							StatChecks[i] = (clStatCheckType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("StatChecks[" + i + "]") && !it.Exists("StatChecks[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("StatChecks[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						StatChecks[i] = (clStatCheckType)it.StringReader.Objects[stringHash];
					}
					else
					{
						StatChecks[i] = new clStatCheckType();
						
						var oData = it.ReadObject("StatChecks[" + i + "]");

						StatChecks[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = StatChecks[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							StatChecks[i].clStatCheckType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[StatChecks[i].clStatCheckType_ObjectID] = StatChecks[i];
							ClassCreator.AllStaticObjects[StatChecks[i].clStatCheckType_ObjectID] = StatChecks[i];
						}
					}
				}
			}
			// BodyParts holds clWoundTable, the same element type as BodyDamage further down. Both
			// lists resolve through the same static StaticObjects, so BodyDamage can reference by
			// ObjectID a wound table that BodyParts registered.
			it = sr.ReadObject("BodyParts");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				BodyParts = new List<clWoundTable>(new clWoundTable[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("BodyParts[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("BodyParts[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							BodyParts[i] = (clWoundTable)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("BodyParts[" + i + "]") && !it.Exists("BodyParts[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("BodyParts[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						BodyParts[i] = (clWoundTable)it.StringReader.Objects[stringHash];
					}
					else
					{
						BodyParts[i] = new clWoundTable();
						
						var oData = it.ReadObject("BodyParts[" + i + "]");

						BodyParts[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = BodyParts[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							BodyParts[i].clWoundTable_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[BodyParts[i].clWoundTable_ObjectID] = BodyParts[i];
							ClassCreator.AllStaticObjects[BodyParts[i].clWoundTable_ObjectID] = BodyParts[i];
						}
					}
				}
			}
			// ConditionEvolve lies between the two clWoundTable lists and does not affect them.
			// Its own registrations go under clConditionEvolve_ObjectID ids in the same shared
			// maps.
			it = sr.ReadObject("ConditionEvolve");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				ConditionEvolve = new List<clConditionEvolve>(new clConditionEvolve[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("ConditionEvolve[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("ConditionEvolve[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							ConditionEvolve[i] = (clConditionEvolve)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("ConditionEvolve[" + i + "]") && !it.Exists("ConditionEvolve[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("ConditionEvolve[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						ConditionEvolve[i] = (clConditionEvolve)it.StringReader.Objects[stringHash];
					}
					else
					{
						ConditionEvolve[i] = new clConditionEvolve();
						
						var oData = it.ReadObject("ConditionEvolve[" + i + "]");

						ConditionEvolve[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = ConditionEvolve[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							ConditionEvolve[i].clConditionEvolve_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[ConditionEvolve[i].clConditionEvolve_ObjectID] = ConditionEvolve[i];
							ClassCreator.AllStaticObjects[ConditionEvolve[i].clConditionEvolve_ObjectID] = ConditionEvolve[i];
						}
					}
				}
			}
			// This is the second clWoundTable list. It writes the same clWoundTable_ObjectID field
			// as BodyParts, so an id registered by both ends up pointing at the BodyDamage object,
			// which is stored later.
			it = sr.ReadObject("BodyDamage");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				BodyDamage = new List<clWoundTable>(new clWoundTable[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("BodyDamage[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("BodyDamage[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							BodyDamage[i] = (clWoundTable)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("BodyDamage[" + i + "]") && !it.Exists("BodyDamage[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("BodyDamage[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						BodyDamage[i] = (clWoundTable)it.StringReader.Objects[stringHash];
					}
					else
					{
						BodyDamage[i] = new clWoundTable();
						
						var oData = it.ReadObject("BodyDamage[" + i + "]");

						BodyDamage[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = BodyDamage[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							BodyDamage[i].clWoundTable_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[BodyDamage[i].clWoundTable_ObjectID] = BodyDamage[i];
							ClassCreator.AllStaticObjects[BodyDamage[i].clWoundTable_ObjectID] = BodyDamage[i];
						}
					}
				}
			}
			// SkillGroups is read after Skills, Perks and the condition lists. This order controls
			// only which ids exist when each ObjectID is looked up; it does not change how any
			// element is built.
			it = sr.ReadObject("SkillGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				SkillGroups = new List<clSkillGroup>(new clSkillGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("SkillGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("SkillGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							SkillGroups[i] = (clSkillGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("SkillGroups[" + i + "]") && !it.Exists("SkillGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("SkillGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						SkillGroups[i] = (clSkillGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						SkillGroups[i] = new clSkillGroup();
						
						var oData = it.ReadObject("SkillGroups[" + i + "]");

						SkillGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = SkillGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							SkillGroups[i].clSkillGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[SkillGroups[i].clSkillGroup_ObjectID] = SkillGroups[i];
							ClassCreator.AllStaticObjects[SkillGroups[i].clSkillGroup_ObjectID] = SkillGroups[i];
						}
					}
				}
			}
			// ItemGroups follows the shared rules. An ItemGroups element whose ObjectID is 0 is
			// treated as unresolved and stays null, and any inline data for it is ignored.
			it = sr.ReadObject("ItemGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				ItemGroups = new List<clItemGroup>(new clItemGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("ItemGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("ItemGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							ItemGroups[i] = (clItemGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("ItemGroups[" + i + "]") && !it.Exists("ItemGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("ItemGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						ItemGroups[i] = (clItemGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						ItemGroups[i] = new clItemGroup();
						
						var oData = it.ReadObject("ItemGroups[" + i + "]");

						ItemGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = ItemGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							ItemGroups[i].clItemGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[ItemGroups[i].clItemGroup_ObjectID] = ItemGroups[i];
							ClassCreator.AllStaticObjects[ItemGroups[i].clItemGroup_ObjectID] = ItemGroups[i];
						}
					}
				}
			}
			// Items is rebuilt with one slot per stored element. For Count 5 where Items[2] has a
			// cached Hash, slot 2 reuses that instance and is not registered again.
			it = sr.ReadObject("Items");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Items = new List<clItemType>(new clItemType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Items[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Items[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Items[i] = (clItemType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Items[" + i + "]") && !it.Exists("Items[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Items[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Items[i] = (clItemType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Items[i] = new clItemType();
						
						var oData = it.ReadObject("Items[" + i + "]");

						Items[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Items[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Items[i].clItemType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Items[i].clItemType_ObjectID] = Items[i];
							ClassCreator.AllStaticObjects[Items[i].clItemType_ObjectID] = Items[i];
						}
					}
				}
			}
			// ItemLegal is replaced only when sr contains an "ItemLegal" section; without one, the
			// list from any earlier load stays in place.
			it = sr.ReadObject("ItemLegal");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				ItemLegal = new List<clItemLegal>(new clItemLegal[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("ItemLegal[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("ItemLegal[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							ItemLegal[i] = (clItemLegal)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("ItemLegal[" + i + "]") && !it.Exists("ItemLegal[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("ItemLegal[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						ItemLegal[i] = (clItemLegal)it.StringReader.Objects[stringHash];
					}
					else
					{
						ItemLegal[i] = new clItemLegal();
						
						var oData = it.ReadObject("ItemLegal[" + i + "]");

						ItemLegal[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = ItemLegal[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							ItemLegal[i].clItemLegal_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[ItemLegal[i].clItemLegal_ObjectID] = ItemLegal[i];
							ClassCreator.AllStaticObjects[ItemLegal[i].clItemLegal_ObjectID] = ItemLegal[i];
						}
					}
				}
			}
			// IngredientProperty follows the shared rules; the new object's id goes into
			// clIngredientPropertyType_ObjectID, the field read back in the two registry
			// assignments.
			it = sr.ReadObject("IngredientProperty");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				IngredientProperty = new List<clIngredientPropertyType>(new clIngredientPropertyType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("IngredientProperty[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("IngredientProperty[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							IngredientProperty[i] = (clIngredientPropertyType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("IngredientProperty[" + i + "]") && !it.Exists("IngredientProperty[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("IngredientProperty[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						IngredientProperty[i] = (clIngredientPropertyType)it.StringReader.Objects[stringHash];
					}
					else
					{
						IngredientProperty[i] = new clIngredientPropertyType();
						
						var oData = it.ReadObject("IngredientProperty[" + i + "]");

						IngredientProperty[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = IngredientProperty[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							IngredientProperty[i].clIngredientPropertyType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[IngredientProperty[i].clIngredientPropertyType_ObjectID] = IngredientProperty[i];
							ClassCreator.AllStaticObjects[IngredientProperty[i].clIngredientPropertyType_ObjectID] = IngredientProperty[i];
						}
					}
				}
			}
			// Recipe is a list field despite its singular name; like every section it uses "Count"
			// and "Recipe[i]" keys.
			it = sr.ReadObject("Recipe");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Recipe = new List<clRecipe>(new clRecipe[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Recipe[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Recipe[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Recipe[i] = (clRecipe)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Recipe[" + i + "]") && !it.Exists("Recipe[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Recipe[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Recipe[i] = (clRecipe)it.StringReader.Objects[stringHash];
					}
					else
					{
						Recipe[i] = new clRecipe();
						
						var oData = it.ReadObject("Recipe[" + i + "]");

						Recipe[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Recipe[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Recipe[i].clRecipe_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Recipe[i].clRecipe_ObjectID] = Recipe[i];
							ClassCreator.AllStaticObjects[Recipe[i].clRecipe_ObjectID] = Recipe[i];
						}
					}
				}
			}
			// ItemState follows the shared rules. Between this section and the next, ItemState
			// holds the newly built list while Books still holds its previous contents.
			it = sr.ReadObject("ItemState");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				ItemState = new List<clItemState>(new clItemState[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("ItemState[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("ItemState[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							ItemState[i] = (clItemState)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("ItemState[" + i + "]") && !it.Exists("ItemState[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("ItemState[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						ItemState[i] = (clItemState)it.StringReader.Objects[stringHash];
					}
					else
					{
						ItemState[i] = new clItemState();
						
						var oData = it.ReadObject("ItemState[" + i + "]");

						ItemState[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = ItemState[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							ItemState[i].clItemState_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[ItemState[i].clItemState_ObjectID] = ItemState[i];
							ClassCreator.AllStaticObjects[ItemState[i].clItemState_ObjectID] = ItemState[i];
						}
					}
				}
			}
			// Books follows the shared rules. A Books element that has only a "Books[i].Hash" key
			// and a hash already in the cache is resolved without reading any inline object.
			it = sr.ReadObject("Books");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Books = new List<clBookType>(new clBookType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Books[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Books[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Books[i] = (clBookType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Books[" + i + "]") && !it.Exists("Books[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Books[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Books[i] = (clBookType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Books[i] = new clBookType();
						
						var oData = it.ReadObject("Books[" + i + "]");

						Books[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Books[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Books[i].clBookType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Books[i].clBookType_ObjectID] = Books[i];
							ClassCreator.AllStaticObjects[Books[i].clBookType_ObjectID] = Books[i];
						}
					}
				}
			}
			// StartingEquipment holds clLoot, while Loot below holds clLootTable. These are
			// distinct element types, so a top-level ObjectID in one list cannot resolve to the
			// other's elements without the cast throwing.
			it = sr.ReadObject("StartingEquipment");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				StartingEquipment = new List<clLoot>(new clLoot[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("StartingEquipment[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("StartingEquipment[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							StartingEquipment[i] = (clLoot)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("StartingEquipment[" + i + "]") && !it.Exists("StartingEquipment[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("StartingEquipment[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						StartingEquipment[i] = (clLoot)it.StringReader.Objects[stringHash];
					}
					else
					{
						StartingEquipment[i] = new clLoot();
						
						var oData = it.ReadObject("StartingEquipment[" + i + "]");

						StartingEquipment[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = StartingEquipment[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							StartingEquipment[i].clLoot_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[StartingEquipment[i].clLoot_ObjectID] = StartingEquipment[i];
							ClassCreator.AllStaticObjects[StartingEquipment[i].clLoot_ObjectID] = StartingEquipment[i];
						}
					}
				}
			}
			// EquipmentSlots follows the shared rules. Each newly built slot type with a
			// StaticObjectID becomes available to ObjectID lookups in the rest of this list at
			// once.
			it = sr.ReadObject("EquipmentSlots");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				EquipmentSlots = new List<clEquipmentSlot>(new clEquipmentSlot[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("EquipmentSlots[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("EquipmentSlots[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							EquipmentSlots[i] = (clEquipmentSlot)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("EquipmentSlots[" + i + "]") && !it.Exists("EquipmentSlots[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("EquipmentSlots[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						EquipmentSlots[i] = (clEquipmentSlot)it.StringReader.Objects[stringHash];
					}
					else
					{
						EquipmentSlots[i] = new clEquipmentSlot();
						
						var oData = it.ReadObject("EquipmentSlots[" + i + "]");

						EquipmentSlots[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = EquipmentSlots[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							EquipmentSlots[i].clEquipmentSlot_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[EquipmentSlots[i].clEquipmentSlot_ObjectID] = EquipmentSlots[i];
							ClassCreator.AllStaticObjects[EquipmentSlots[i].clEquipmentSlot_ObjectID] = EquipmentSlots[i];
						}
					}
				}
			}
			// Loot is rebuilt as Count slots of clLootTable. Elements resolved by ObjectID are
			// whatever StaticObjects holds at that moment, which may have been built by an earlier
			// load.
			it = sr.ReadObject("Loot");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Loot = new List<clLootTable>(new clLootTable[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Loot[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Loot[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Loot[i] = (clLootTable)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Loot[" + i + "]") && !it.Exists("Loot[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Loot[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Loot[i] = (clLootTable)it.StringReader.Objects[stringHash];
					}
					else
					{
						Loot[i] = new clLootTable();
						
						var oData = it.ReadObject("Loot[" + i + "]");

						Loot[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Loot[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Loot[i].clLootTable_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Loot[i].clLootTable_ObjectID] = Loot[i];
							ClassCreator.AllStaticObjects[Loot[i].clLootTable_ObjectID] = Loot[i];
						}
					}
				}
			}
			// Biomes follows the shared rules. An ObjectID pointing at an id that has not been
			// registered yet gives a null slot, with no error and no fallback to inline data.
			it = sr.ReadObject("Biomes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Biomes = new List<clBiomeType>(new clBiomeType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Biomes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Biomes[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Biomes[i] = (clBiomeType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Biomes[" + i + "]") && !it.Exists("Biomes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Biomes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Biomes[i] = (clBiomeType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Biomes[i] = new clBiomeType();
						
						var oData = it.ReadObject("Biomes[" + i + "]");

						Biomes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Biomes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Biomes[i].clBiomeType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Biomes[i].clBiomeType_ObjectID] = Biomes[i];
							ClassCreator.AllStaticObjects[Biomes[i].clBiomeType_ObjectID] = Biomes[i];
						}
					}
				}
			}
			// LocationTypes follows the shared rules, so index order is kept. A LocationTypes
			// element can reference an earlier LocationTypes entry by id, but not a later one.
			it = sr.ReadObject("LocationTypes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LocationTypes = new List<clLocationType>(new clLocationType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LocationTypes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LocationTypes[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LocationTypes[i] = (clLocationType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LocationTypes[" + i + "]") && !it.Exists("LocationTypes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LocationTypes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LocationTypes[i] = (clLocationType)it.StringReader.Objects[stringHash];
					}
					else
					{
						LocationTypes[i] = new clLocationType();
						
						var oData = it.ReadObject("LocationTypes[" + i + "]");

						LocationTypes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LocationTypes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LocationTypes[i].clLocationType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LocationTypes[i].clLocationType_ObjectID] = LocationTypes[i];
							ClassCreator.AllStaticObjects[LocationTypes[i].clLocationType_ObjectID] = LocationTypes[i];
						}
					}
				}
			}
			// Reputation follows the shared rules. If the section's Count is 0, Reputation becomes
			// empty even when it held entries before the call.
			it = sr.ReadObject("Reputation");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Reputation = new List<clReputation>(new clReputation[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Reputation[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Reputation[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Reputation[i] = (clReputation)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Reputation[" + i + "]") && !it.Exists("Reputation[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Reputation[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Reputation[i] = (clReputation)it.StringReader.Objects[stringHash];
					}
					else
					{
						Reputation[i] = new clReputation();
						
						var oData = it.ReadObject("Reputation[" + i + "]");

						Reputation[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Reputation[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Reputation[i].clReputation_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Reputation[i].clReputation_ObjectID] = Reputation[i];
							ClassCreator.AllStaticObjects[Reputation[i].clReputation_ObjectID] = Reputation[i];
						}
					}
				}
			}
			// Creatures holds CreatureType; its id field is CreatureType_ObjectID, and that field
			// is the one used as the registry key below.
			it = sr.ReadObject("Creatures");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Creatures = new List<CreatureType>(new CreatureType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Creatures[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Creatures[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Creatures[i] = (CreatureType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Creatures[" + i + "]") && !it.Exists("Creatures[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Creatures[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Creatures[i] = (CreatureType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Creatures[i] = new CreatureType();
						
						var oData = it.ReadObject("Creatures[" + i + "]");

						Creatures[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Creatures[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							// The id copied from StaticObjectID is both stored on the creature and
							// used as its key in the two registries, so the two never differ right
							// after loading.
							Creatures[i].CreatureType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Creatures[i].CreatureType_ObjectID] = Creatures[i];
							ClassCreator.AllStaticObjects[Creatures[i].CreatureType_ObjectID] = Creatures[i];
						}
					}
				}
			}
			// MapNames follows the shared rules. Two MapNames elements with the same nonzero hash
			// end up as one object in two slots, so a change made through one slot is visible
			// through the other.
			it = sr.ReadObject("MapNames");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				MapNames = new List<clMapName>(new clMapName[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("MapNames[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("MapNames[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							MapNames[i] = (clMapName)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("MapNames[" + i + "]") && !it.Exists("MapNames[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("MapNames[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						MapNames[i] = (clMapName)it.StringReader.Objects[stringHash];
					}
					else
					{
						MapNames[i] = new clMapName();
						
						var oData = it.ReadObject("MapNames[" + i + "]");

						MapNames[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = MapNames[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							MapNames[i].clMapName_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[MapNames[i].clMapName_ObjectID] = MapNames[i];
							ClassCreator.AllStaticObjects[MapNames[i].clMapName_ObjectID] = MapNames[i];
						}
					}
				}
			}
			// LocationGroups is read after LocationTypes. A top-level ObjectID here still resolves
			// only to clLocationGroup objects, or the cast throws.
			it = sr.ReadObject("LocationGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				LocationGroups = new List<clLocationGroup>(new clLocationGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("LocationGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("LocationGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							LocationGroups[i] = (clLocationGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("LocationGroups[" + i + "]") && !it.Exists("LocationGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("LocationGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						LocationGroups[i] = (clLocationGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						LocationGroups[i] = new clLocationGroup();
						
						var oData = it.ReadObject("LocationGroups[" + i + "]");

						LocationGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = LocationGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							LocationGroups[i].clLocationGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[LocationGroups[i].clLocationGroup_ObjectID] = LocationGroups[i];
							ClassCreator.AllStaticObjects[LocationGroups[i].clLocationGroup_ObjectID] = LocationGroups[i];
						}
					}
				}
			}
			// CreatureGroups follows the shared rules. Its clCreatureGroup elements are distinct
			// from the CreatureType elements above, even though both sections are about creatures.
			it = sr.ReadObject("CreatureGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				CreatureGroups = new List<clCreatureGroup>(new clCreatureGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("CreatureGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("CreatureGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							CreatureGroups[i] = (clCreatureGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("CreatureGroups[" + i + "]") && !it.Exists("CreatureGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("CreatureGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						CreatureGroups[i] = (clCreatureGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						CreatureGroups[i] = new clCreatureGroup();
						
						var oData = it.ReadObject("CreatureGroups[" + i + "]");

						CreatureGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = CreatureGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							CreatureGroups[i].clCreatureGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[CreatureGroups[i].clCreatureGroup_ObjectID] = CreatureGroups[i];
							ClassCreator.AllStaticObjects[CreatureGroups[i].clCreatureGroup_ObjectID] = CreatureGroups[i];
						}
					}
				}
			}
			// EnemyGroups follows the shared rules. A skipped element, one with neither
			// "EnemyGroups[i]" nor "EnemyGroups[i].Hash", leaves a null slot at that index.
			it = sr.ReadObject("EnemyGroups");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				EnemyGroups = new List<clEnemyGroup>(new clEnemyGroup[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("EnemyGroups[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("EnemyGroups[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							EnemyGroups[i] = (clEnemyGroup)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("EnemyGroups[" + i + "]") && !it.Exists("EnemyGroups[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("EnemyGroups[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						EnemyGroups[i] = (clEnemyGroup)it.StringReader.Objects[stringHash];
					}
					else
					{
						EnemyGroups[i] = new clEnemyGroup();
						
						var oData = it.ReadObject("EnemyGroups[" + i + "]");

						EnemyGroups[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = EnemyGroups[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							EnemyGroups[i].clEnemyGroup_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[EnemyGroups[i].clEnemyGroup_ObjectID] = EnemyGroups[i];
							ClassCreator.AllStaticObjects[EnemyGroups[i].clEnemyGroup_ObjectID] = EnemyGroups[i];
						}
					}
				}
			}
			// MapEvents holds EventType, not the clEventType used by Events further down, so the
			// two lists build and cast different element types even though their names are alike.
			it = sr.ReadObject("MapEvents");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				MapEvents = new List<EventType>(new EventType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("MapEvents[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("MapEvents[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							MapEvents[i] = (EventType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("MapEvents[" + i + "]") && !it.Exists("MapEvents[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("MapEvents[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						MapEvents[i] = (EventType)it.StringReader.Objects[stringHash];
					}
					else
					{
						MapEvents[i] = new EventType();
						
						var oData = it.ReadObject("MapEvents[" + i + "]");

						MapEvents[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = MapEvents[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							MapEvents[i].EventType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[MapEvents[i].EventType_ObjectID] = MapEvents[i];
							ClassCreator.AllStaticObjects[MapEvents[i].EventType_ObjectID] = MapEvents[i];
						}
					}
				}
			}
			// Rooms follows the shared rules. A reference element resolves through the registry by
			// id alone; its index in Rooms does not need to match where the referenced room was
			// first built.
			it = sr.ReadObject("Rooms");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Rooms = new List<clRoomType>(new clRoomType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Rooms[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Rooms[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Rooms[i] = (clRoomType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Rooms[" + i + "]") && !it.Exists("Rooms[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Rooms[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Rooms[i] = (clRoomType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Rooms[i] = new clRoomType();
						
						var oData = it.ReadObject("Rooms[" + i + "]");

						Rooms[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Rooms[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Rooms[i].clRoomType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Rooms[i].clRoomType_ObjectID] = Rooms[i];
							ClassCreator.AllStaticObjects[Rooms[i].clRoomType_ObjectID] = Rooms[i];
						}
					}
				}
			}
			// Tasks follows the shared rules. The cached instance, the registered instance and the
			// list slot are one object reference, not copies.
			it = sr.ReadObject("Tasks");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Tasks = new List<clTaskType>(new clTaskType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Tasks[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Tasks[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Tasks[i] = (clTaskType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Tasks[" + i + "]") && !it.Exists("Tasks[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Tasks[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Tasks[i] = (clTaskType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Tasks[i] = new clTaskType();
						
						var oData = it.ReadObject("Tasks[" + i + "]");

						Tasks[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Tasks[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Tasks[i].clTaskType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Tasks[i].clTaskType_ObjectID] = Tasks[i];
							ClassCreator.AllStaticObjects[Tasks[i].clTaskType_ObjectID] = Tasks[i];
						}
					}
				}
			}
			// Activities follows the shared rules. An Activities element with StaticObjectID
			// registers at once, so the next Activities element can already refer to it by
			// ObjectID.
			it = sr.ReadObject("Activities");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Activities = new List<clActivity>(new clActivity[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Activities[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Activities[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Activities[i] = (clActivity)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Activities[" + i + "]") && !it.Exists("Activities[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Activities[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Activities[i] = (clActivity)it.StringReader.Objects[stringHash];
					}
					else
					{
						Activities[i] = new clActivity();
						
						var oData = it.ReadObject("Activities[" + i + "]");

						Activities[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Activities[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Activities[i].clActivity_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Activities[i].clActivity_ObjectID] = Activities[i];
							ClassCreator.AllStaticObjects[Activities[i].clActivity_ObjectID] = Activities[i];
						}
					}
				}
			}
			// Abilities follows the shared rules. Any exception from clAbility.Deserialize leaves
			// Abilities holding the new, partly filled list, because the field is assigned before
			// the loop starts.
			it = sr.ReadObject("Abilities");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Abilities = new List<clAbility>(new clAbility[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Abilities[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Abilities[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Abilities[i] = (clAbility)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Abilities[" + i + "]") && !it.Exists("Abilities[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Abilities[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Abilities[i] = (clAbility)it.StringReader.Objects[stringHash];
					}
					else
					{
						Abilities[i] = new clAbility();
						
						var oData = it.ReadObject("Abilities[" + i + "]");

						Abilities[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Abilities[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Abilities[i].clAbility_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Abilities[i].clAbility_ObjectID] = Abilities[i];
							ClassCreator.AllStaticObjects[Abilities[i].clAbility_ObjectID] = Abilities[i];
						}
					}
				}
			}
			// Events holds clEventType, a different type from MapEvents' EventType. An ObjectID in
			// Events that names an EventType registered earlier makes the cast throw.
			it = sr.ReadObject("Events");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Events = new List<clEventType>(new clEventType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Events[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Events[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Events[i] = (clEventType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Events[" + i + "]") && !it.Exists("Events[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Events[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Events[i] = (clEventType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Events[i] = new clEventType();
						
						var oData = it.ReadObject("Events[" + i + "]");

						Events[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Events[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Events[i].clEventType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Events[i].clEventType_ObjectID] = Events[i];
							ClassCreator.AllStaticObjects[Events[i].clEventType_ObjectID] = Events[i];
						}
					}
				}
			}
			// Parameters holds clParameterType, separate from StatParameters' ParameterType read
			// first, so registrations from one list do not satisfy top-level references in the
			// other.
			it = sr.ReadObject("Parameters");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Parameters = new List<clParameterType>(new clParameterType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Parameters[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Parameters[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Parameters[i] = (clParameterType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Parameters[" + i + "]") && !it.Exists("Parameters[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Parameters[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Parameters[i] = (clParameterType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Parameters[i] = new clParameterType();
						
						var oData = it.ReadObject("Parameters[" + i + "]");

						Parameters[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Parameters[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Parameters[i].clParameterType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Parameters[i].clParameterType_ObjectID] = Parameters[i];
							ClassCreator.AllStaticObjects[Parameters[i].clParameterType_ObjectID] = Parameters[i];
						}
					}
				}
			}
			// Spells follows the shared rules. For Count 2 where Spells[0] registers
			// StaticObjectID 40 and Spells[1] carries ObjectID 40, both slots hold the same spell.
			it = sr.ReadObject("Spells");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Spells = new List<clSpell>(new clSpell[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Spells[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Spells[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Spells[i] = (clSpell)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Spells[" + i + "]") && !it.Exists("Spells[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Spells[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Spells[i] = (clSpell)it.StringReader.Objects[stringHash];
					}
					else
					{
						Spells[i] = new clSpell();
						
						var oData = it.ReadObject("Spells[" + i + "]");

						Spells[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Spells[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Spells[i].clSpell_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Spells[i].clSpell_ObjectID] = Spells[i];
							ClassCreator.AllStaticObjects[Spells[i].clSpell_ObjectID] = Spells[i];
						}
					}
				}
			}
			// Knowledge follows the shared rules. Each newly built clKnowledgeType is filled with
			// the isStatic value given to this method.
			it = sr.ReadObject("Knowledge");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Knowledge = new List<clKnowledgeType>(new clKnowledgeType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Knowledge[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Knowledge[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Knowledge[i] = (clKnowledgeType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Knowledge[" + i + "]") && !it.Exists("Knowledge[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Knowledge[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Knowledge[i] = (clKnowledgeType)it.StringReader.Objects[stringHash];
					}
					else
					{
						Knowledge[i] = new clKnowledgeType();
						
						var oData = it.ReadObject("Knowledge[" + i + "]");

						Knowledge[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Knowledge[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Knowledge[i].clKnowledgeType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Knowledge[i].clKnowledgeType_ObjectID] = Knowledge[i];
							ClassCreator.AllStaticObjects[Knowledge[i].clKnowledgeType_ObjectID] = Knowledge[i];
						}
					}
				}
			}
			// Colors is read before ColorTypes. They are distinct element types, so each list
			// resolves its own top-level ObjectIDs only against objects of its own type.
			it = sr.ReadObject("Colors");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				Colors = new List<clColor>(new clColor[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("Colors[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("Colors[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							Colors[i] = (clColor)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("Colors[" + i + "]") && !it.Exists("Colors[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("Colors[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						Colors[i] = (clColor)it.StringReader.Objects[stringHash];
					}
					else
					{
						Colors[i] = new clColor();
						
						var oData = it.ReadObject("Colors[" + i + "]");

						Colors[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = Colors[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							Colors[i].clColor_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[Colors[i].clColor_ObjectID] = Colors[i];
							ClassCreator.AllStaticObjects[Colors[i].clColor_ObjectID] = Colors[i];
						}
					}
				}
			}
			// ColorTypes follows the shared rules. A cached hash from another element of this list
			// gives the same clColorType in both slots.
			it = sr.ReadObject("ColorTypes");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				ColorTypes = new List<clColorType>(new clColorType[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("ColorTypes[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("ColorTypes[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							ColorTypes[i] = (clColorType)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("ColorTypes[" + i + "]") && !it.Exists("ColorTypes[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("ColorTypes[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						ColorTypes[i] = (clColorType)it.StringReader.Objects[stringHash];
					}
					else
					{
						ColorTypes[i] = new clColorType();
						
						var oData = it.ReadObject("ColorTypes[" + i + "]");

						ColorTypes[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = ColorTypes[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							ColorTypes[i].clColorType_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[ColorTypes[i].clColorType_ObjectID] = ColorTypes[i];
							ClassCreator.AllStaticObjects[ColorTypes[i].clColorType_ObjectID] = ColorTypes[i];
						}
					}
				}
			}
			// GameEnds is the last section read, so every id registered by the sections above is
			// already present when its ObjectIDs are resolved.
			it = sr.ReadObject("GameEnds");
			if (it != null)
			{
				var itemsCount = it.ReadInt32("Count");
				GameEnds = new List<clGameEnd>(new clGameEnd[itemsCount]);
			
				for (int i = 0; i < itemsCount; i++)
				{
					if (it.Exists("GameEnds[" + i + "].ObjectID"))
					{
						objectId = it.ReadInt64("GameEnds[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							GameEnds[i] = (clGameEnd)ClassCreator.StaticObjects[objectId];
						continue;
					}
					
					if (!it.Exists("GameEnds[" + i + "]") && !it.Exists("GameEnds[" + i + "].Hash")) continue;

					stringHash = it.ReadInt32("GameEnds[" + i + "].Hash");

					if (stringHash != 0 && it.StringReader.Exists(stringHash))
					{
						GameEnds[i] = (clGameEnd)it.StringReader.Objects[stringHash];
					}
					else
					{
						GameEnds[i] = new clGameEnd();
						
						var oData = it.ReadObject("GameEnds[" + i + "]");

						GameEnds[i].Deserialize(oData, isStatic);

						if (stringHash != 0)
							it.StringReader.Objects[stringHash] = GameEnds[i];
						
						if (oData.Exists("StaticObjectID"))
						{
							GameEnds[i].clGameEnd_ObjectID = oData.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[GameEnds[i].clGameEnd_ObjectID] = GameEnds[i];
							ClassCreator.AllStaticObjects[GameEnds[i].clGameEnd_ObjectID] = GameEnds[i];
						}
					}
				}
			}
			// The after-hook runs only when sr was not null and every section finished without
			// throwing. Handlers see all present sections replaced and all absent ones left as
			// they were.
			if (OnAfterDeserialize != null)
				OnAfterDeserialize();
		}
	}
}
