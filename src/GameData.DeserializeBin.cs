/*
 * Rebuilds the static collections of GameData from one binary block, read in a single fixed order:
 * sixty-seven lists, plus the single StartStats and CharacterPrototype objects placed between
 * LogIcons and Stats. Each list starts with an Int32 count, and each element or single object
 * starts with an Int32 marker. The marker gives a null, an entry of ClassCreator.StaticObjects
 * looked up by an Int64 key, an instance br already holds under that id, or a new instance. A new
 * instance is built from a type name and filled by its own DeserializeBin from the same reader.
 * Ids registered in br stay known for the whole call, so a later section can point at an object
 * read in an earlier one.
 */
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public static partial class GameData
    {
/// <summary>
/// Expects br positioned at the first byte of this block and reads it to the end, returning
/// nothing: every result lands in a static property of GameData. The id table inside br is shared
/// state across all sections and all nested DeserializeBin calls, so one reader must serve the
/// whole block. An exception from any read leaves earlier sections already replaced and later ones
/// untouched, and OnAfterDeserialize is then not raised.
/// </summary>
public static void DeserializeBin(GBufferReader br)
{
    // Runs before any byte is consumed, so subscribers still see every property with its previous
    // contents.
    if(OnBeforeDeserialize != null)
        OnBeforeDeserialize();

    // Both locals are scratch slots reused by every section below. Each is overwritten by a read
    // before it is tested, so these starting zeros are never used.
    int objId = 0;
    int count = 0;
    
    // StatParameters
    count = br.ReadInt32();
    // A count of -1 stores null rather than an empty list, so readers of StatParameters must tell
    // the two apart. A count of 0 gives an empty list. Any other negative count also gives an
    // empty list, because the loop condition fails at once.
    if(count == -1)
        StatParameters = null;
    else
    {
        // The new list is assigned to the property before it is filled. Any code run by
        // DeserializeBin that reads StatParameters sees only the entries added so far.
        StatParameters = new List<ParameterType>();
        // Elements are appended in stream order, and nulls are appended too, so index a of the
        // list always matches the a-th marker read for this section.
        for(int a = 0; a < count; a++)
        {
            // Each element opens with an Int32 marker. -1 means null, -2 means a static object,
            // and any other value, including 0 and other negatives, is an object id that br either
            // already knows or is about to register.
            objId = br.ReadInt32();
            // The null marker carries no further bytes, so the next read is already the following
            // element's marker or the next section's count.
            if(objId == -1)
                StatParameters.Add(null);
            else if(objId == -2)
            {
                // The -2 marker is followed by an Int64 key into ClassCreator.StaticObjects. The
                // object found there is shared with the rest of the program and is neither created
                // nor filled here.
                long staticId = br.ReadInt64();
                // Key 0, or a key absent from StaticObjects, yields a null entry rather than an
                // exception. A present key whose object is not a ParameterType makes the direct
                // cast throw InvalidCastException.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    StatParameters.Add((ParameterType)ClassCreator.StaticObjects[staticId]);
                else
                    StatParameters.Add(null);
            }
            else if(br.ContainReadObject(objId))
                StatParameters.Add((ParameterType)br.GetReadObject(objId));
            else
            {
                // The string read here is the type name passed to ClassCreator.Create. Because of
                // the as-cast, a class derived from ParameterType is accepted, while any other
                // result becomes null.
                var sv = ClassCreator.Create(br.ReadString()) as ParameterType;
                // When sv is null, the id is not added to the reader's table and
                // DeserializeBin is not called. A null entry is still added so the list
                // length matches count.
                if(sv != null)
                {
                    // Registration comes before filling so that the object's own data, or anything
                    // nested in it, can refer back to objId and receive this same instance. With
                    // the two steps swapped, such a back reference would miss in
                    // ContainReadObject, read another type name and build a second object.
                    br.AddToReadObject(objId, sv);
                    // The object reads its fields from the same reader, so its data lies inline
                    // right after its type name. Everything it reads, nested objects included,
                    // advances the position before the next marker is read here.
                    sv.DeserializeBin(br);
                }
                // Worked case: count 3 with markers 7, -1, 7 gives [x, null, x]. The first 7 is
                // new, so a type name and body follow it and 7 is registered. The second 7 hits
                // ContainReadObject and adds the same x, with no bytes after the marker.
                StatParameters.Add(sv);
            }
        }
    }
    
    // QuestTypes
    count = br.ReadInt32();
    // Reached only after every StatParameters element has been read in full, so ids registered
    // there, including those registered by nested reads, are already known to br here.
    if(count == -1)
        QuestTypes = null;
    else
    {
        // The fresh list replaces whatever QuestTypes held before. Code that kept a reference to
        // the earlier list still sees the old contents, not this one.
        QuestTypes = new List<clQuestType>();
        for(int a = 0; a < count; a++)
        {
            // Bytes per element: a -1 marker or a known id costs four bytes, a -2 marker costs
            // twelve (Int32 plus Int64 key), and a new id costs four bytes plus the type name plus
            // the object's own data.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestTypes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // Only the key is checked here, not the type of the stored object. A static entry
                // that is not a clQuestType makes the cast throw and stops the whole method.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestTypes.Add((clQuestType)ClassCreator.StaticObjects[staticId]);
                else
                    QuestTypes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestTypes.Add((clQuestType)br.GetReadObject(objId));
            else
            {
                // A name that ClassCreator cannot map to a clQuestType leaves sv null. The element
                // then stays null, but the list still grows by one.
                var sv = ClassCreator.Create(br.ReadString()) as clQuestType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Runs after the registration on the line above. A clQuestType whose data
                    // contains its own id therefore gets itself back rather than a copy.
                    sv.DeserializeBin(br);
                }
                QuestTypes.Add(sv);
            }
        }
    }
    
    // QuestDanger
    count = br.ReadInt32();
    // QuestDanger is read before QuestSuccess, and both hold clQuestPredict. An id first met here
    // can be reused there.
    if(count == -1)
        QuestDanger = null;
    else
    {
        // The property already points at this list while its elements are still being read. Nested
        // DeserializeBin calls below that read QuestDanger see only the entries appended so far.
        QuestDanger = new List<clQuestPredict>();
        for(int a = 0; a < count; a++)
        {
            // Worked case across sections: if element 0 here has marker 12 and is new, 12 is
            // registered. A later QuestSuccess marker 12 then takes the ContainReadObject branch,
            // and both lists hold one shared instance.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestDanger.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // The staticId != 0 test short-circuits, so key 0 never reaches the dictionary
                // lookup and always becomes a null entry.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestDanger.Add((clQuestPredict)ClassCreator.StaticObjects[staticId]);
                else
                    QuestDanger.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestDanger.Add((clQuestPredict)br.GetReadObject(objId));
            else
            {
                // The type name selects the concrete class, so one list can mix different classes
                // derived from clQuestPredict, each reading its own data layout.
                var sv = ClassCreator.Create(br.ReadString()) as clQuestPredict;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The nested read must consume exactly this object's bytes. If it reads more
                    // or fewer, every later marker in this block is read from the wrong position.
                    sv.DeserializeBin(br);
                }
                QuestDanger.Add(sv);
            }
        }
    }
    
    // QuestSuccess
    count = br.ReadInt32();
    // Same count rules as the sections before: -1 gives null, 0 or any other negative gives an
    // empty list.
    if(count == -1)
        QuestSuccess = null;
    else
    {
        QuestSuccess = new List<clQuestPredict>();
        for(int a = 0; a < count; a++)
        {
            // A known id is cast straight to clQuestPredict. If that id was registered earlier
            // under an unrelated type, the cast throws InvalidCastException instead of adding
            // null.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestSuccess.Add(null);
            else if(objId == -2)
            {
                // The key is read only on the -2 path. On every other path the byte after the
                // marker belongs to the type name, or to the next marker.
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestSuccess.Add((clQuestPredict)ClassCreator.StaticObjects[staticId]);
                else
                    QuestSuccess.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestSuccess.Add((clQuestPredict)br.GetReadObject(objId));
            else
            {
                // As in QuestDanger, the element type is clQuestPredict, so objects created in
                // either list are interchangeable by id.
                var sv = ClassCreator.Create(br.ReadString()) as clQuestPredict;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Anything this object reads, including nested objects that register their own
                    // ids, finishes before the next QuestSuccess marker is read.
                    sv.DeserializeBin(br);
                }
                QuestSuccess.Add(sv);
            }
        }
    }
    
    // QuestCaution
    count = br.ReadInt32();
    // QuestCaution and QuestPathfinding both hold clQuestRules. Because QuestCaution is read
    // first, its ids are the ones QuestPathfinding can reuse.
    if(count == -1)
        QuestCaution = null;
    else
    {
        // Elements keep their stream order, so position a in QuestCaution is the a-th element
        // written for it.
        QuestCaution = new List<clQuestRules>();
        for(int a = 0; a < count; a++)
        {
            // Markers of -1 and -2 are reserved, so no object registered through this method can
            // use either value as its id.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestCaution.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // A static object is taken by reference. It is not registered under any id, so a
                // later element must name it again by its key.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestCaution.Add((clQuestRules)ClassCreator.StaticObjects[staticId]);
                else
                    QuestCaution.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestCaution.Add((clQuestRules)br.GetReadObject(objId));
            else
            {
                // The type name is read only for an id not yet in br. A repeat id carries no type
                // name, which keeps shared objects from being rebuilt.
                var sv = ClassCreator.Create(br.ReadString()) as clQuestRules;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Filling happens after the object is placed in br's table, so later
                    // references to objId, even from inside this call, resolve to it.
                    sv.DeserializeBin(br);
                }
                QuestCaution.Add(sv);
            }
        }
    }
    
    // QuestPathfinding
    count = br.ReadInt32();
    // Reads the second clQuestRules list. An element whose id appeared in QuestCaution takes the
    // ContainReadObject branch and adds no type name or body.
    if(count == -1)
        QuestPathfinding = null;
    else
    {
        // Replacing the property here does not touch QuestCaution, even when the two lists end up
        // sharing element instances.
        QuestPathfinding = new List<clQuestRules>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: QuestCaution registered ids 3 and 4. Markers 4, 9 here add the known 4,
            // then create and register 9, reading a type name and body only for 9.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestPathfinding.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // A missing key is silently turned into null, so a null element here can come from
                // a -1 marker, from key 0, from an absent key, or from a failed as-cast.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestPathfinding.Add((clQuestRules)ClassCreator.StaticObjects[staticId]);
                else
                    QuestPathfinding.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestPathfinding.Add((clQuestRules)br.GetReadObject(objId));
            else
            {
                // ClassCreator.Create gets only the type name. Every field value comes afterwards
                // from the object's own DeserializeBin.
                var sv = ClassCreator.Create(br.ReadString()) as clQuestRules;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Objects read here can be referred to by id from every section that follows,
                    // for as long as br keeps its table.
                    sv.DeserializeBin(br);
                }
                QuestPathfinding.Add(sv);
            }
        }
    }
    
    // QuestStates
    count = br.ReadInt32();
    // Count -1 leaves QuestStates null, which is distinct from an empty list written with count 0.
    if(count == -1)
        QuestStates = null;
    else
    {
        // The property is reassigned even when count is 0, so an empty stream section clears any
        // earlier QuestStates.
        QuestStates = new List<clQuestState>();
        for(int a = 0; a < count; a++)
        {
            // The loop reads exactly count markers. The next section's count is read only after
            // the last element and all its nested data are done.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestStates.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // A key present in StaticObjects whose object is not a clQuestState makes the cast
                // throw. This ends the method with FlavourTexts and all later properties
                // unchanged.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestStates.Add((clQuestState)ClassCreator.StaticObjects[staticId]);
                else
                    QuestStates.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestStates.Add((clQuestState)br.GetReadObject(objId));
            else
            {
                var sv = ClassCreator.Create(br.ReadString()) as clQuestState;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested reads here may register more ids that FlavourTexts and later sections
                    // can then reuse.
                    sv.DeserializeBin(br);
                }
                QuestStates.Add(sv);
            }
        }
    }
    
    // FlavourTexts
    count = br.ReadInt32();
    // Begins after QuestStates is complete. The stream must hold the sections in exactly the order
    // of this method, since nothing in the data names a section.
    if(count == -1)
        FlavourTexts = null;
    else
    {
        // Until its loop ends, FlavourTexts holds only the elements read so far, and any nested
        // reader that looks at it sees that partial list.
        FlavourTexts = new List<clFlavourText>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers -2 (key K) and -1 gives [StaticObjects[K], null]
            // when K is non-zero and present, and [null, null] otherwise.
            objId = br.ReadInt32();
            if(objId == -1)
                FlavourTexts.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    FlavourTexts.Add((clFlavourText)ClassCreator.StaticObjects[staticId]);
                else
                    FlavourTexts.Add(null);
            }
            else if(br.ContainReadObject(objId))
                FlavourTexts.Add((clFlavourText)br.GetReadObject(objId));
            else
            {
                // An as-cast to clFlavourText gives null for any created object of another type.
                // The list still receives an entry, so its length stays equal to count.
                var sv = ClassCreator.Create(br.ReadString()) as clFlavourText;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The object's body follows its type name directly, so a reader that reads the
                    // body with a different layout shifts every later read in the block.
                    sv.DeserializeBin(br);
                }
                FlavourTexts.Add(sv);
            }
        }
    }
    
    // QuestEvents
    count = br.ReadInt32();
    // QuestEvents holds clQuestEventType. Ids registered by earlier sections are only reusable
    // here if their objects are of that type, since the cast is direct.
    if(count == -1)
        QuestEvents = null;
    else
    {
        // This list replaces the previous QuestEvents whether or not any element is read.
        QuestEvents = new List<clQuestEventType>();
        for(int a = 0; a < count; a++)
        {
            // Of the four marker outcomes, only -2 and a new id read more bytes here. -1 and a
            // known id leave the position right after the marker.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestEvents.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestEvents.Add((clQuestEventType)ClassCreator.StaticObjects[staticId]);
                else
                    QuestEvents.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestEvents.Add((clQuestEventType)br.GetReadObject(objId));
            else
            {
                // When the name maps to a clQuestEventType, the new instance is registered, filled
                // and appended in that order.
                var sv = ClassCreator.Create(br.ReadString()) as clQuestEventType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // A nested object that names this id during its own read gets the partly
                    // filled instance, since registration happened first.
                    sv.DeserializeBin(br);
                }
                QuestEvents.Add(sv);
            }
        }
    }
    
    // QuestDecisions
    count = br.ReadInt32();
    // Reads QuestDecisions with the same null-versus-empty rule: -1 gives null, 0 gives an empty
    // list.
    if(count == -1)
        QuestDecisions = null;
    else
    {
        // Entries added below are visible through QuestDecisions before the loop finishes.
        QuestDecisions = new List<clDecision>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: markers 20, 20, 21, all new to br, give [a, a, b]. Only the first 20
            // and the 21 carry type names and bodies, and 20 and 21 stay registered for later
            // sections.
            objId = br.ReadInt32();
            if(objId == -1)
                QuestDecisions.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    QuestDecisions.Add((clDecision)ClassCreator.StaticObjects[staticId]);
                else
                    QuestDecisions.Add(null);
            }
            else if(br.ContainReadObject(objId))
                QuestDecisions.Add((clDecision)br.GetReadObject(objId));
            else
            {
                // An unrecognized type name gives a null entry without registering objId. A later
                // marker with the same id therefore reads another type name instead of finding an
                // object.
                var sv = ClassCreator.Create(br.ReadString()) as clDecision;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Returns only when the clDecision has consumed all its own bytes, nested
                    // objects included.
                    sv.DeserializeBin(br);
                }
                QuestDecisions.Add(sv);
            }
        }
    }
    
    // LogObjectTypes
    count = br.ReadInt32();
    // The LogObjectTypes section follows QuestDecisions. Its count is read as soon as the last
    // QuestDecisions element, with all its nested data, has been consumed.
    if(count == -1)
        LogObjectTypes = null;
    else
    {
        // Assigning the new list first means subscribers or nested readers touching LogObjectTypes
        // mid-loop see a growing list, never the old one.
        LogObjectTypes = new List<clLogObjectType>();
        for(int a = 0; a < count; a++)
        {
            // Any id br already holds, from any earlier section or nested read, is accepted here,
            // provided the stored object is a clLogObjectType.
            objId = br.ReadInt32();
            if(objId == -1)
                LogObjectTypes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // Static entries are looked up, never added. This method only reads
                // ClassCreator.StaticObjects and leaves its contents as they are.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LogObjectTypes.Add((clLogObjectType)ClassCreator.StaticObjects[staticId]);
                else
                    LogObjectTypes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LogObjectTypes.Add((clLogObjectType)br.GetReadObject(objId));
            else
            {
                var sv = ClassCreator.Create(br.ReadString()) as clLogObjectType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested ids registered here stay in br for the rest of the block.
                    sv.DeserializeBin(br);
                }
                LogObjectTypes.Add(sv);
            }
        }
    }
    
    // LogEventTypes
    count = br.ReadInt32();
    // Null on -1, empty on 0: the same pair of cases callers of LogEventTypes must handle.
    if(count == -1)
        LogEventTypes = null;
    else
    {
        LogEventTypes = new List<clLogEventType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1 with marker -2 and key 0 reads twelve bytes and yields [null],
            // because key 0 skips the StaticObjects lookup.
            objId = br.ReadInt32();
            if(objId == -1)
                LogEventTypes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LogEventTypes.Add((clLogEventType)ClassCreator.StaticObjects[staticId]);
                else
                    LogEventTypes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LogEventTypes.Add((clLogEventType)br.GetReadObject(objId));
            else
            {
                // The element type for this list is clLogEventType. A type name for any unrelated
                // class produces a null element.
                var sv = ClassCreator.Create(br.ReadString()) as clLogEventType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration on the line above lets this object's data point back at itself
                    // by id.
                    sv.DeserializeBin(br);
                }
                LogEventTypes.Add(sv);
            }
        }
    }
    
    // LogTexts
    count = br.ReadInt32();
    // LogTexts is read after LogEventTypes, so a LogTexts element can reuse any id registered
    // there, as long as the object is a clLogText.
    if(count == -1)
        LogTexts = null;
    else
    {
        // The old LogTexts list is dropped from the property at this point, before any of the new
        // elements exist.
        LogTexts = new List<clLogText>();
        for(int a = 0; a < count; a++)
        {
            // Markers are read one per element, and the loop never stops early, so a null or
            // failed element still consumes its slot of count.
            objId = br.ReadInt32();
            if(objId == -1)
                LogTexts.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LogTexts.Add((clLogText)ClassCreator.StaticObjects[staticId]);
                else
                    LogTexts.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LogTexts.Add((clLogText)br.GetReadObject(objId));
            else
            {
                // The type name appears only the first time an id is seen in this block, whichever
                // section that was in.
                var sv = ClassCreator.Create(br.ReadString()) as clLogText;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // If this call throws, LogTexts stays as the partial list built so far and the
                    // exception leaves the method.
                    sv.DeserializeBin(br);
                }
                LogTexts.Add(sv);
            }
        }
    }
    
    // LogBlockTypes
    count = br.ReadInt32();
    // Same four-way element layout as every list section; only the element type, clLogBlockType,
    // differs.
    if(count == -1)
        LogBlockTypes = null;
    else
    {
        // Entries appended below land at the index matching their position in the stream.
        LogBlockTypes = new List<clLogBlockType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers 5 and 5, where 5 was registered in an earlier
            // section as a clLogBlockType, reads eight bytes in total and adds that one instance
            // twice.
            objId = br.ReadInt32();
            if(objId == -1)
                LogBlockTypes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // A key that is absent from StaticObjects yields null, not an error, so a missing
                // static object is only visible as a null element.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LogBlockTypes.Add((clLogBlockType)ClassCreator.StaticObjects[staticId]);
                else
                    LogBlockTypes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LogBlockTypes.Add((clLogBlockType)br.GetReadObject(objId));
            else
            {
                var sv = ClassCreator.Create(br.ReadString()) as clLogBlockType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // After this returns, the next marker read belongs to the next LogBlockTypes
                    // element, or to the LogActions count after the last one.
                    sv.DeserializeBin(br);
                }
                LogBlockTypes.Add(sv);
            }
        }
    }
    
    // LogActions
    count = br.ReadInt32();
    // Count -1 sets LogActions to null. A count of 0 installs an empty list instead.
    if(count == -1)
        LogActions = null;
    else
    {
        // The new list becomes visible through LogActions before its first element is read.
        LogActions = new List<clLogAction>();
        for(int a = 0; a < count; a++)
        {
            // Markers -1 and -2 never reach ContainReadObject, so br is asked only about real ids.
            objId = br.ReadInt32();
            if(objId == -1)
                LogActions.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LogActions.Add((clLogAction)ClassCreator.StaticObjects[staticId]);
                else
                    LogActions.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LogActions.Add((clLogAction)br.GetReadObject(objId));
            else
            {
                // A created object that is not a clLogAction is discarded through the as-cast, and
                // the entry becomes null.
                var sv = ClassCreator.Create(br.ReadString()) as clLogAction;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The object fills itself from br, so its layout must match what the stream
                    // holds at this point.
                    sv.DeserializeBin(br);
                }
                LogActions.Add(sv);
            }
        }
    }
    
    // LogIcons
    count = br.ReadInt32();
    // LogIcons is the last list before the two single-object sections, StartStats and
    // CharacterPrototype.
    if(count == -1)
        LogIcons = null;
    else
    {
        // Reassigning here drops any earlier LogIcons list from the property.
        LogIcons = new List<clLogIcon>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 3 with markers -1, -1, -1 reads twelve bytes and yields [null,
            // null, null], a list of length 3, not an empty one.
            objId = br.ReadInt32();
            if(objId == -1)
                LogIcons.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LogIcons.Add((clLogIcon)ClassCreator.StaticObjects[staticId]);
                else
                    LogIcons.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LogIcons.Add((clLogIcon)br.GetReadObject(objId));
            else
            {
                // Only a clLogIcon, or a class derived from it, survives the as-cast.
                var sv = ClassCreator.Create(br.ReadString()) as clLogIcon;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered by this nested read can be reused by the single StartStats
                    // and CharacterPrototype objects that follow.
                    sv.DeserializeBin(br);
                }
                LogIcons.Add(sv);
            }
        }
    }
    
    // StartStats
    objId = br.ReadInt32();
    // StartStats has no count prefix: one Int32 marker, with the same meanings as for list
    // elements, decides the whole value.
    if(objId == -1)
        StartStats = null;
    else if(objId == -2)
    {
        // As for list elements, the -2 path reads an Int64 key, and key 0 or an absent key leaves
        // StartStats null.
        long staticId = br.ReadInt64();
        if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
            StartStats = (StatSystem)ClassCreator.StaticObjects[staticId];
        else
            StartStats = null;
    }
    else if(br.ContainReadObject(objId))
        StartStats = (StatSystem)br.GetReadObject(objId);
    else
    {
        // StartStats is assigned before its data is read. While DeserializeBin runs,
        // GameData.StartStats points to an object that is not yet filled.
        StartStats = ClassCreator.Create(br.ReadString()) as StatSystem;
        // A type name that does not give a StatSystem leaves StartStats null and objId
        // unregistered.
        if(StartStats != null)
        {
            // Registering under objId lets any later marker with the same id, in this block or in
            // nested reads, receive this exact StartStats instance.
            br.AddToReadObject(objId, StartStats);
            // Filling happens in place on the object already stored in StartStats.
            StartStats.DeserializeBin(br);
        }
    }
    
    // CharacterPrototype
    objId = br.ReadInt32();
    // CharacterPrototype is the second single object, read straight after StartStats with the same
    // marker rules.
    if(objId == -1)
        CharacterPrototype = null;
    else if(objId == -2)
    {
        // A -2 marker makes CharacterPrototype share the clCharacter stored in StaticObjects under
        // this key, rather than own a new one.
        long staticId = br.ReadInt64();
        if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
            CharacterPrototype = (clCharacter)ClassCreator.StaticObjects[staticId];
        else
            CharacterPrototype = null;
    }
    else if(br.ContainReadObject(objId))
        CharacterPrototype = (clCharacter)br.GetReadObject(objId);
    else
    {
        // Like StartStats, the property is set to the new object before its data is read, so
        // GameData.CharacterPrototype is visible but unfilled during the call below.
        CharacterPrototype = ClassCreator.Create(br.ReadString()) as clCharacter;
        // When the as-cast to clCharacter gives null, nothing is registered or read for it, and
        // CharacterPrototype stays null.
        if(CharacterPrototype != null)
        {
            // After this line the id maps to the prototype, so nested or later markers with the
            // same id get the same object, not a copy.
            br.AddToReadObject(objId, CharacterPrototype);
            // Reads the prototype's own data from the stream before the Stats section begins.
            CharacterPrototype.DeserializeBin(br);
        }
    }
    
    // Stats
    count = br.ReadInt32();
    // List sections resume here. A count of -1 leaves Stats null.
    if(count == -1)
        Stats = null;
    else
    {
        // The previous Stats list is replaced at this point, and readers see the new list while it
        // grows.
        Stats = new List<clStatType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers 30 (new) and 30 yields one clStatType instance at
            // indexes 0 and 1. Only the first 30 brings a type name and body.
            objId = br.ReadInt32();
            if(objId == -1)
                Stats.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // The stored static object must be a clStatType, or the cast throws and aborts the
                // rest of the block.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Stats.Add((clStatType)ClassCreator.StaticObjects[staticId]);
                else
                    Stats.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Stats.Add((clStatType)br.GetReadObject(objId));
            else
            {
                var sv = ClassCreator.Create(br.ReadString()) as clStatType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The instance is already registered, so its own data may refer to itself by
                    // id.
                    sv.DeserializeBin(br);
                }
                Stats.Add(sv);
            }
        }
    }
    
    // Skills
    count = br.ReadInt32();
    // Skills follows Stats. Count -1 means null, 0 an empty list.
    if(count == -1)
        Skills = null;
    else
    {
        // Like every list here, Skills is reassigned even when its count is 0.
        Skills = new List<clSkillType>();
        for(int a = 0; a < count; a++)
        {
            // Each marker leads to exactly one appended entry, so Skills ends with count entries
            // whatever mix of markers the stream holds.
            objId = br.ReadInt32();
            if(objId == -1)
                Skills.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Skills.Add((clSkillType)ClassCreator.StaticObjects[staticId]);
                else
                    Skills.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Skills.Add((clSkillType)br.GetReadObject(objId));
            else
            {
                // The new instance is only kept if it is a clSkillType.
                var sv = ClassCreator.Create(br.ReadString()) as clSkillType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested objects read here can become shared with later sections through their
                    // ids.
                    sv.DeserializeBin(br);
                }
                Skills.Add(sv);
            }
        }
    }
    
    // SkillChecks
    count = br.ReadInt32();
    // Read after Skills, so ids from Skills and all earlier sections are already known to br.
    if(count == -1)
        SkillChecks = null;
    else
    {
        // The new SkillChecks list is visible through the property while it is being filled.
        SkillChecks = new List<clSkillCheckType>();
        for(int a = 0; a < count; a++)
        {
            // A known id takes four bytes and reuses the stored object, which must be a
            // clSkillCheckType for the cast to succeed.
            objId = br.ReadInt32();
            if(objId == -1)
                SkillChecks.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    SkillChecks.Add((clSkillCheckType)ClassCreator.StaticObjects[staticId]);
                else
                    SkillChecks.Add(null);
            }
            else if(br.ContainReadObject(objId))
                SkillChecks.Add((clSkillCheckType)br.GetReadObject(objId));
            else
            {
                // A null sv here still produces one entry, keeping Count equal to the stream's
                // count.
                var sv = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // This call must consume all of the clSkillCheckType's bytes before the next
                    // marker is read.
                    sv.DeserializeBin(br);
                }
                SkillChecks.Add(sv);
            }
        }
    }
    
    // Perks
    count = br.ReadInt32();
    // Perks: -1 gives null, 0 or another negative count gives an empty list.
    if(count == -1)
        Perks = null;
    else
    {
        // The previous Perks list is released from the property here.
        Perks = new List<clPerkType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers -2 (key K, present and a clPerkType) and a new id
            // gives [the static object, the new object], reading 4+8 bytes for the first and 4 +
            // name + body for the second.
            objId = br.ReadInt32();
            if(objId == -1)
                Perks.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Perks.Add((clPerkType)ClassCreator.StaticObjects[staticId]);
                else
                    Perks.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Perks.Add((clPerkType)br.GetReadObject(objId));
            else
            {
                // An as-cast mismatch gives null rather than throwing, unlike the direct casts on
                // the static and known-id paths.
                var sv = ClassCreator.Create(br.ReadString()) as clPerkType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration before this read lets the perk's data point back to itself.
                    sv.DeserializeBin(br);
                }
                Perks.Add(sv);
            }
        }
    }
    
    // Origins
    count = br.ReadInt32();
    // Origins follows Perks with the same count rules.
    if(count == -1)
        Origins = null;
    else
    {
        // Elements are appended in stream order into this fresh list.
        Origins = new List<clOrigin>();
        for(int a = 0; a < count; a++)
        {
            // Any id registered earlier, in any section or nested read, can be referenced here by
            // its marker alone.
            objId = br.ReadInt32();
            if(objId == -1)
                Origins.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Origins.Add((clOrigin)ClassCreator.StaticObjects[staticId]);
                else
                    Origins.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Origins.Add((clOrigin)br.GetReadObject(objId));
            else
            {
                // The type name chooses the concrete class, which must be clOrigin or derive from
                // it.
                var sv = ClassCreator.Create(br.ReadString()) as clOrigin;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Whatever ids this read registers remain usable by Crafts and every later
                    // section.
                    sv.DeserializeBin(br);
                }
                Origins.Add(sv);
            }
        }
    }
    
    // Crafts
    count = br.ReadInt32();
    // Crafts begins right after the last Origins element and its nested data.
    if(count == -1)
        Crafts = null;
    else
    {
        // The old Crafts list is replaced even if the count turns out to be 0.
        Crafts = new List<clCraftType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 0 reads no markers at all and leaves Crafts as an empty list.
            objId = br.ReadInt32();
            if(objId == -1)
                Crafts.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                // Both a zero key and an absent key result in a null Crafts entry.
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Crafts.Add((clCraftType)ClassCreator.StaticObjects[staticId]);
                else
                    Crafts.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Crafts.Add((clCraftType)br.GetReadObject(objId));
            else
            {
                var sv = ClassCreator.Create(br.ReadString()) as clCraftType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The object is registered before it reads itself, so back references resolve
                    // to it.
                    sv.DeserializeBin(br);
                }
                Crafts.Add(sv);
            }
        }
    }
    
    // ConditionGroups
    count = br.ReadInt32();
    // ConditionGroups is read before Conditions, so ids registered here can be reused by later
    // sections whose casts fit.
    if(count == -1)
        ConditionGroups = null;
    else
    {
        // The property points at this partial list until the loop ends.
        ConditionGroups = new List<clConditionGroup>();
        for(int a = 0; a < count; a++)
        {
            // Each marker decides one entry: null, static, known or new.
            objId = br.ReadInt32();
            if(objId == -1)
                ConditionGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    ConditionGroups.Add((clConditionGroup)ClassCreator.StaticObjects[staticId]);
                else
                    ConditionGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                ConditionGroups.Add((clConditionGroup)br.GetReadObject(objId));
            else
            {
                // A name that does not produce a clConditionGroup leaves a null entry and no
                // registered id.
                var sv = ClassCreator.Create(br.ReadString()) as clConditionGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested reads inside a condition group may register objects that later
                    // sections refer to by id.
                    sv.DeserializeBin(br);
                }
                ConditionGroups.Add(sv);
            }
        }
    }
    
    // Conditions
    count = br.ReadInt32();
    // Count -1 sets Conditions to null. Conditions is read after ConditionGroups.
    if(count == -1)
        Conditions = null;
    else
    {
        // Entries appended here keep their stream positions as list indexes.
        Conditions = new List<clConditionType>();
        for(int a = 0; a < count; a++)
        {
            // A known id is only valid here if its stored object is a clConditionType, since the
            // cast throws otherwise.
            objId = br.ReadInt32();
            if(objId == -1)
                Conditions.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Conditions.Add((clConditionType)ClassCreator.StaticObjects[staticId]);
                else
                    Conditions.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Conditions.Add((clConditionType)br.GetReadObject(objId));
            else
            {
                // New entries are created by type name and must be clConditionType or a subclass.
                var sv = ClassCreator.Create(br.ReadString()) as clConditionType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // After this returns, the next marker read is the next Conditions element, or
                    // the CharacterNames count after the last one.
                    sv.DeserializeBin(br);
                }
                Conditions.Add(sv);
            }
        }
    }
    
    // CharacterNames
    count = br.ReadInt32();
    // CharacterNames follows Conditions with the same -1, 0 and negative count rules.
    if(count == -1)
        CharacterNames = null;
    else
    {
        // The previous CharacterNames list is dropped here.
        CharacterNames = new List<clCharacterName>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: markers 40 (new), -1 and 40 give [n, null, n], where n is one instance
            // read once.
            objId = br.ReadInt32();
            if(objId == -1)
                CharacterNames.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    CharacterNames.Add((clCharacterName)ClassCreator.StaticObjects[staticId]);
                else
                    CharacterNames.Add(null);
            }
            else if(br.ContainReadObject(objId))
                CharacterNames.Add((clCharacterName)br.GetReadObject(objId));
            else
            {
                // The as-cast accepts only clCharacterName and its subclasses.
                var sv = ClassCreator.Create(br.ReadString()) as clCharacterName;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // This reads the name object's data from the same stream position that follows
                    // its type name.
                    sv.DeserializeBin(br);
                }
                CharacterNames.Add(sv);
            }
        }
    }
    
    // CharacterEvents
    count = br.ReadInt32();
    // CharacterEvents is null on -1 and an empty list on 0.
    if(count == -1)
        CharacterEvents = null;
    else
    {
        // New list first, then elements, so partial contents are visible during nested reads.
        CharacterEvents = new List<clCharacterEventType>();
        for(int a = 0; a < count; a++)
        {
            // Reserved markers -1 and -2 never act as ids, so they are never looked up in br.
            objId = br.ReadInt32();
            if(objId == -1)
                CharacterEvents.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    CharacterEvents.Add((clCharacterEventType)ClassCreator.StaticObjects[staticId]);
                else
                    CharacterEvents.Add(null);
            }
            else if(br.ContainReadObject(objId))
                CharacterEvents.Add((clCharacterEventType)br.GetReadObject(objId));
            else
            {
                // Unmatched type names give null entries without registration.
                var sv = ClassCreator.Create(br.ReadString()) as clCharacterEventType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Objects read here are registered and can be shared with later lists.
                    sv.DeserializeBin(br);
                }
                CharacterEvents.Add(sv);
            }
        }
    }
    
    // MoodConditions
    count = br.ReadInt32();
    // MoodConditions follows CharacterEvents with the same count rules.
    if(count == -1)
        MoodConditions = null;
    else
    {
        // Replaces the previous MoodConditions list unconditionally.
        MoodConditions = new List<clMoodCondition>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1 with a marker equal to an id registered in Conditions adds that
            // object only if it is also a clMoodCondition. Otherwise the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                MoodConditions.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    MoodConditions.Add((clMoodCondition)ClassCreator.StaticObjects[staticId]);
                else
                    MoodConditions.Add(null);
            }
            else if(br.ContainReadObject(objId))
                MoodConditions.Add((clMoodCondition)br.GetReadObject(objId));
            else
            {
                // A new id reads a type name, which must produce a clMoodCondition to be kept.
                var sv = ClassCreator.Create(br.ReadString()) as clMoodCondition;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration has already happened, so self-references inside this object
                    // resolve.
                    sv.DeserializeBin(br);
                }
                MoodConditions.Add(sv);
            }
        }
    }
    
    // FaceGroups
    count = br.ReadInt32();
    // FaceGroups is read first of the three face sections, then FaceParts, then FaceSubgroups, so
    // ids flow only in that direction across them.
    if(count == -1)
        FaceGroups = null;
    else
    {
        // The fresh FaceGroups list is visible while it fills.
        FaceGroups = new List<clFaceGroup>();
        for(int a = 0; a < count; a++)
        {
            // A known id reuses the stored object with no further bytes read.
            objId = br.ReadInt32();
            if(objId == -1)
                FaceGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    FaceGroups.Add((clFaceGroup)ClassCreator.StaticObjects[staticId]);
                else
                    FaceGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                FaceGroups.Add((clFaceGroup)br.GetReadObject(objId));
            else
            {
                // Only clFaceGroup or a subclass is kept from the created object.
                var sv = ClassCreator.Create(br.ReadString()) as clFaceGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested objects registered here may be referred to by FaceParts and
                    // FaceSubgroups through their ids.
                    sv.DeserializeBin(br);
                }
                FaceGroups.Add(sv);
            }
        }
    }
    
    // FaceParts
    count = br.ReadInt32();
    // FaceParts: -1 gives null, 0 gives an empty list.
    if(count == -1)
        FaceParts = null;
    else
    {
        // Old FaceParts list is replaced here.
        FaceParts = new List<clFacePart>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers -2 (key 0) and -2 (an absent key) reads 24 bytes
            // and yields [null, null].
            objId = br.ReadInt32();
            if(objId == -1)
                FaceParts.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    FaceParts.Add((clFacePart)ClassCreator.StaticObjects[staticId]);
                else
                    FaceParts.Add(null);
            }
            else if(br.ContainReadObject(objId))
                FaceParts.Add((clFacePart)br.GetReadObject(objId));
            else
            {
                // A created object that is not a clFacePart becomes a null entry.
                var sv = ClassCreator.Create(br.ReadString()) as clFacePart;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Must consume exactly this face part's bytes before the next marker is read.
                    sv.DeserializeBin(br);
                }
                FaceParts.Add(sv);
            }
        }
    }
    
    // FaceSubgroups
    count = br.ReadInt32();
    // FaceSubgroups is read after FaceGroups and FaceParts, so it can reuse ids from both when the
    // types fit.
    if(count == -1)
        FaceSubgroups = null;
    else
    {
        // The property holds the partial list while it is being filled.
        FaceSubgroups = new List<clFaceSubgroup>();
        for(int a = 0; a < count; a++)
        {
            // One marker per element, read in sequence, with no separators between elements.
            objId = br.ReadInt32();
            if(objId == -1)
                FaceSubgroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    FaceSubgroups.Add((clFaceSubgroup)ClassCreator.StaticObjects[staticId]);
                else
                    FaceSubgroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                FaceSubgroups.Add((clFaceSubgroup)br.GetReadObject(objId));
            else
            {
                // The as-cast keeps only clFaceSubgroup instances.
                var sv = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration before this read allows the subgroup's data to reference itself
                    // by id.
                    sv.DeserializeBin(br);
                }
                FaceSubgroups.Add(sv);
            }
        }
    }
    
    // RelationConditions
    count = br.ReadInt32();
    // RelationConditions follows FaceSubgroups with the same count rules.
    if(count == -1)
        RelationConditions = null;
    else
    {
        // The previous RelationConditions list is replaced.
        RelationConditions = new List<clRelationCondition>();
        for(int a = 0; a < count; a++)
        {
            // A known id must map to a clRelationCondition, or the direct cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                RelationConditions.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    RelationConditions.Add((clRelationCondition)ClassCreator.StaticObjects[staticId]);
                else
                    RelationConditions.Add(null);
            }
            else if(br.ContainReadObject(objId))
                RelationConditions.Add((clRelationCondition)br.GetReadObject(objId));
            else
            {
                // An unknown type name leaves the entry null and objId unregistered.
                var sv = ClassCreator.Create(br.ReadString()) as clRelationCondition;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered by this read stay available to Reactions and later sections.
                    sv.DeserializeBin(br);
                }
                RelationConditions.Add(sv);
            }
        }
    }
    
    // Reactions
    count = br.ReadInt32();
    // Reactions holds clReactionStates. -1 gives null, 0 gives an empty list.
    if(count == -1)
        Reactions = null;
    else
    {
        // The new list is installed before its elements are read.
        Reactions = new List<clReactionStates>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers 50 (new) and 51 (new) reads two type names and two
            // bodies, and registers both 50 and 51.
            objId = br.ReadInt32();
            if(objId == -1)
                Reactions.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Reactions.Add((clReactionStates)ClassCreator.StaticObjects[staticId]);
                else
                    Reactions.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Reactions.Add((clReactionStates)br.GetReadObject(objId));
            else
            {
                // The type name must produce a clReactionStates to be kept.
                var sv = ClassCreator.Create(br.ReadString()) as clReactionStates;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Anything nested in this object is read before the next marker.
                    sv.DeserializeBin(br);
                }
                Reactions.Add(sv);
            }
        }
    }
    
    // StatChecks
    count = br.ReadInt32();
    // StatChecks follows Reactions. Count -1 means null.
    if(count == -1)
        StatChecks = null;
    else
    {
        // StatChecks is reassigned even for count 0.
        StatChecks = new List<clStatCheckType>();
        for(int a = 0; a < count; a++)
        {
            // Each marker adds exactly one entry, so StatChecks ends with count entries.
            objId = br.ReadInt32();
            if(objId == -1)
                StatChecks.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    StatChecks.Add((clStatCheckType)ClassCreator.StaticObjects[staticId]);
                else
                    StatChecks.Add(null);
            }
            else if(br.ContainReadObject(objId))
                StatChecks.Add((clStatCheckType)br.GetReadObject(objId));
            else
            {
                // Null from the as-cast still adds an entry, keeping length equal to count.
                var sv = ClassCreator.Create(br.ReadString()) as clStatCheckType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The stat check reads its own layout from the stream here.
                    sv.DeserializeBin(br);
                }
                StatChecks.Add(sv);
            }
        }
    }
    
    // BodyParts
    count = br.ReadInt32();
    // BodyParts and BodyDamage both hold clWoundTable. BodyParts is read first, with
    // ConditionEvolve between them, so an id first met in BodyParts can reappear in BodyDamage.
    if(count == -1)
        BodyParts = null;
    else
    {
        // The old BodyParts list is replaced here.
        BodyParts = new List<clWoundTable>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: BodyParts registers id 60; a BodyDamage marker 60 later adds the same
            // clWoundTable without reading any type name or body.
            objId = br.ReadInt32();
            if(objId == -1)
                BodyParts.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    BodyParts.Add((clWoundTable)ClassCreator.StaticObjects[staticId]);
                else
                    BodyParts.Add(null);
            }
            else if(br.ContainReadObject(objId))
                BodyParts.Add((clWoundTable)br.GetReadObject(objId));
            else
            {
                // The created object must be a clWoundTable to be kept.
                var sv = ClassCreator.Create(br.ReadString()) as clWoundTable;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration has happened, so the table's own data may point back at it.
                    sv.DeserializeBin(br);
                }
                BodyParts.Add(sv);
            }
        }
    }
    
    // ConditionEvolve
    count = br.ReadInt32();
    // ConditionEvolve sits between the two clWoundTable lists and follows the same count rules.
    if(count == -1)
        ConditionEvolve = null;
    else
    {
        // A fresh ConditionEvolve list is installed before its elements are read.
        ConditionEvolve = new List<clConditionEvolve>();
        for(int a = 0; a < count; a++)
        {
            // A known id must hold a clConditionEvolve object, or the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                ConditionEvolve.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    ConditionEvolve.Add((clConditionEvolve)ClassCreator.StaticObjects[staticId]);
                else
                    ConditionEvolve.Add(null);
            }
            else if(br.ContainReadObject(objId))
                ConditionEvolve.Add((clConditionEvolve)br.GetReadObject(objId));
            else
            {
                // An unmatched type name gives a null entry.
                var sv = ClassCreator.Create(br.ReadString()) as clConditionEvolve;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested ids registered here become available to BodyDamage and later
                    // sections.
                    sv.DeserializeBin(br);
                }
                ConditionEvolve.Add(sv);
            }
        }
    }
    
    // BodyDamage
    count = br.ReadInt32();
    // BodyDamage can take ids registered in BodyParts through the known-id branch, sharing those
    // instances.
    if(count == -1)
        BodyDamage = null;
    else
    {
        // Replacing BodyDamage does not affect BodyParts, even when they share elements.
        BodyDamage = new List<clWoundTable>();
        for(int a = 0; a < count; a++)
        {
            // For an id already read in BodyParts, the marker alone is stored, four bytes, and the
            // same object is appended.
            objId = br.ReadInt32();
            if(objId == -1)
                BodyDamage.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    BodyDamage.Add((clWoundTable)ClassCreator.StaticObjects[staticId]);
                else
                    BodyDamage.Add(null);
            }
            else if(br.ContainReadObject(objId))
                BodyDamage.Add((clWoundTable)br.GetReadObject(objId));
            else
            {
                // A new id here is created and registered just as in BodyParts.
                var sv = ClassCreator.Create(br.ReadString()) as clWoundTable;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The table reads its data right after its type name.
                    sv.DeserializeBin(br);
                }
                BodyDamage.Add(sv);
            }
        }
    }
    
    // SkillGroups
    count = br.ReadInt32();
    // SkillGroups follows BodyDamage with the same count rules.
    if(count == -1)
        SkillGroups = null;
    else
    {
        // The previous SkillGroups list is released.
        SkillGroups = new List<clSkillGroup>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1 with a marker matching an id registered in Skills adds that
            // object only if it is also a clSkillGroup; otherwise the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                SkillGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    SkillGroups.Add((clSkillGroup)ClassCreator.StaticObjects[staticId]);
                else
                    SkillGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                SkillGroups.Add((clSkillGroup)br.GetReadObject(objId));
            else
            {
                // The type name must produce a clSkillGroup to be kept.
                var sv = ClassCreator.Create(br.ReadString()) as clSkillGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested reads may register ids used later in the block.
                    sv.DeserializeBin(br);
                }
                SkillGroups.Add(sv);
            }
        }
    }
    
    // ItemGroups
    count = br.ReadInt32();
    // ItemGroups is read before Items, so groups registered here can be referenced from Items data
    // when the types fit.
    if(count == -1)
        ItemGroups = null;
    else
    {
        // ItemGroups is visible as a partial list during its loop.
        ItemGroups = new List<clItemGroup>();
        for(int a = 0; a < count; a++)
        {
            // One marker per element, with outcomes as in every list section.
            objId = br.ReadInt32();
            if(objId == -1)
                ItemGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    ItemGroups.Add((clItemGroup)ClassCreator.StaticObjects[staticId]);
                else
                    ItemGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                ItemGroups.Add((clItemGroup)br.GetReadObject(objId));
            else
            {
                // Non-clItemGroup results become null entries.
                var sv = ClassCreator.Create(br.ReadString()) as clItemGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The group reads its own layout from the stream.
                    sv.DeserializeBin(br);
                }
                ItemGroups.Add(sv);
            }
        }
    }
    
    // Items
    count = br.ReadInt32();
    // Items follows ItemGroups. Count -1 leaves Items null.
    if(count == -1)
        Items = null;
    else
    {
        // The fresh list replaces the old Items.
        Items = new List<clItemType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 3 with markers 70 (new), 71 (new) and 70 reads two type names and
            // two bodies, and gives [p, q, p].
            objId = br.ReadInt32();
            if(objId == -1)
                Items.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Items.Add((clItemType)ClassCreator.StaticObjects[staticId]);
                else
                    Items.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Items.Add((clItemType)br.GetReadObject(objId));
            else
            {
                // The created object must be a clItemType.
                var sv = ClassCreator.Create(br.ReadString()) as clItemType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration precedes this, so item data can reference the item itself by
                    // id.
                    sv.DeserializeBin(br);
                }
                Items.Add(sv);
            }
        }
    }
    
    // ItemLegal
    count = br.ReadInt32();
    // ItemLegal: -1 gives null, 0 an empty list.
    if(count == -1)
        ItemLegal = null;
    else
    {
        // Old ItemLegal list replaced.
        ItemLegal = new List<clItemLegal>();
        for(int a = 0; a < count; a++)
        {
            // A known id must hold a clItemLegal, or the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                ItemLegal.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    ItemLegal.Add((clItemLegal)ClassCreator.StaticObjects[staticId]);
                else
                    ItemLegal.Add(null);
            }
            else if(br.ContainReadObject(objId))
                ItemLegal.Add((clItemLegal)br.GetReadObject(objId));
            else
            {
                // An unmatched type name gives null.
                var sv = ClassCreator.Create(br.ReadString()) as clItemLegal;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The read consumes exactly this object's bytes.
                    sv.DeserializeBin(br);
                }
                ItemLegal.Add(sv);
            }
        }
    }
    
    // IngredientProperty
    count = br.ReadInt32();
    // IngredientProperty precedes Recipe in the stream.
    if(count == -1)
        IngredientProperty = null;
    else
    {
        // A new list is installed before elements are read.
        IngredientProperty = new List<clIngredientPropertyType>();
        for(int a = 0; a < count; a++)
        {
            // Markers -1 and -2 are handled before br's table is consulted.
            objId = br.ReadInt32();
            if(objId == -1)
                IngredientProperty.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    IngredientProperty.Add((clIngredientPropertyType)ClassCreator.StaticObjects[staticId]);
                else
                    IngredientProperty.Add(null);
            }
            else if(br.ContainReadObject(objId))
                IngredientProperty.Add((clIngredientPropertyType)br.GetReadObject(objId));
            else
            {
                // Only clIngredientPropertyType instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here can be reused by Recipe and later sections.
                    sv.DeserializeBin(br);
                }
                IngredientProperty.Add(sv);
            }
        }
    }
    
    // Recipe
    count = br.ReadInt32();
    // Recipe follows IngredientProperty with the same count rules.
    if(count == -1)
        Recipe = null;
    else
    {
        // The previous Recipe list is dropped.
        Recipe = new List<clRecipe>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1, marker -1 reads four bytes and gives [null].
            objId = br.ReadInt32();
            if(objId == -1)
                Recipe.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Recipe.Add((clRecipe)ClassCreator.StaticObjects[staticId]);
                else
                    Recipe.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Recipe.Add((clRecipe)br.GetReadObject(objId));
            else
            {
                // The type name must yield a clRecipe.
                var sv = ClassCreator.Create(br.ReadString()) as clRecipe;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The recipe reads its own data inline here.
                    sv.DeserializeBin(br);
                }
                Recipe.Add(sv);
            }
        }
    }
    
    // ItemState
    count = br.ReadInt32();
    // ItemState: -1 gives null, 0 an empty list.
    if(count == -1)
        ItemState = null;
    else
    {
        // ItemState is reassigned even when count is 0.
        ItemState = new List<clItemState>();
        for(int a = 0; a < count; a++)
        {
            // A known id is reused only if its object is a clItemState.
            objId = br.ReadInt32();
            if(objId == -1)
                ItemState.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    ItemState.Add((clItemState)ClassCreator.StaticObjects[staticId]);
                else
                    ItemState.Add(null);
            }
            else if(br.ContainReadObject(objId))
                ItemState.Add((clItemState)br.GetReadObject(objId));
            else
            {
                // An unmatched type name gives a null entry and no registration.
                var sv = ClassCreator.Create(br.ReadString()) as clItemState;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested reads may register more ids.
                    sv.DeserializeBin(br);
                }
                ItemState.Add(sv);
            }
        }
    }
    
    // Books
    count = br.ReadInt32();
    // Books follows ItemState with the same count rules.
    if(count == -1)
        Books = null;
    else
    {
        // A fresh Books list replaces the old one.
        Books = new List<clBookType>();
        for(int a = 0; a < count; a++)
        {
            // Each marker adds one entry, null or not.
            objId = br.ReadInt32();
            if(objId == -1)
                Books.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Books.Add((clBookType)ClassCreator.StaticObjects[staticId]);
                else
                    Books.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Books.Add((clBookType)br.GetReadObject(objId));
            else
            {
                // The created object must be a clBookType.
                var sv = ClassCreator.Create(br.ReadString()) as clBookType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The book reads its own layout from the stream.
                    sv.DeserializeBin(br);
                }
                Books.Add(sv);
            }
        }
    }
    
    // StartingEquipment
    count = br.ReadInt32();
    // StartingEquipment holds clLoot, a type separate from the clLootTable held by Loot further
    // on.
    if(count == -1)
        StartingEquipment = null;
    else
    {
        // The old StartingEquipment list is dropped here.
        StartingEquipment = new List<clLoot>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers -2 (key K, present and a clLoot) and -1 gives
            // [StaticObjects[K], null].
            objId = br.ReadInt32();
            if(objId == -1)
                StartingEquipment.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    StartingEquipment.Add((clLoot)ClassCreator.StaticObjects[staticId]);
                else
                    StartingEquipment.Add(null);
            }
            else if(br.ContainReadObject(objId))
                StartingEquipment.Add((clLoot)br.GetReadObject(objId));
            else
            {
                // Only clLoot instances survive the as-cast.
                var sv = ClassCreator.Create(br.ReadString()) as clLoot;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here are available to later sections.
                    sv.DeserializeBin(br);
                }
                StartingEquipment.Add(sv);
            }
        }
    }
    
    // EquipmentSlots
    count = br.ReadInt32();
    // EquipmentSlots follows StartingEquipment with the same count rules.
    if(count == -1)
        EquipmentSlots = null;
    else
    {
        // A new list is installed before its first element.
        EquipmentSlots = new List<clEquipmentSlot>();
        for(int a = 0; a < count; a++)
        {
            // A known id must hold a clEquipmentSlot, or the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                EquipmentSlots.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    EquipmentSlots.Add((clEquipmentSlot)ClassCreator.StaticObjects[staticId]);
                else
                    EquipmentSlots.Add(null);
            }
            else if(br.ContainReadObject(objId))
                EquipmentSlots.Add((clEquipmentSlot)br.GetReadObject(objId));
            else
            {
                // An unmatched name gives a null entry.
                var sv = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The slot reads its bytes before the next marker.
                    sv.DeserializeBin(br);
                }
                EquipmentSlots.Add(sv);
            }
        }
    }
    
    // Loot
    count = br.ReadInt32();
    // Loot holds clLootTable. -1 gives null.
    if(count == -1)
        Loot = null;
    else
    {
        // The previous Loot list is replaced.
        Loot = new List<clLootTable>();
        for(int a = 0; a < count; a++)
        {
            // Markers are read in sequence, one per element.
            objId = br.ReadInt32();
            if(objId == -1)
                Loot.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Loot.Add((clLootTable)ClassCreator.StaticObjects[staticId]);
                else
                    Loot.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Loot.Add((clLootTable)br.GetReadObject(objId));
            else
            {
                // The type name must produce a clLootTable.
                var sv = ClassCreator.Create(br.ReadString()) as clLootTable;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration precedes this, so back references resolve to this table.
                    sv.DeserializeBin(br);
                }
                Loot.Add(sv);
            }
        }
    }
    
    // Biomes
    count = br.ReadInt32();
    // Biomes follows Loot with the same count rules.
    if(count == -1)
        Biomes = null;
    else
    {
        // The fresh Biomes list is visible during filling.
        Biomes = new List<clBiomeType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers 80 (new) and 80 adds one clBiomeType twice,
            // reading its type name and body once.
            objId = br.ReadInt32();
            if(objId == -1)
                Biomes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Biomes.Add((clBiomeType)ClassCreator.StaticObjects[staticId]);
                else
                    Biomes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Biomes.Add((clBiomeType)br.GetReadObject(objId));
            else
            {
                // Only clBiomeType instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clBiomeType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here can be reused by LocationTypes and later.
                    sv.DeserializeBin(br);
                }
                Biomes.Add(sv);
            }
        }
    }
    
    // LocationTypes
    count = br.ReadInt32();
    // LocationTypes: -1 gives null, 0 an empty list.
    if(count == -1)
        LocationTypes = null;
    else
    {
        // The old LocationTypes list is replaced.
        LocationTypes = new List<clLocationType>();
        for(int a = 0; a < count; a++)
        {
            // A known id must be a clLocationType.
            objId = br.ReadInt32();
            if(objId == -1)
                LocationTypes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LocationTypes.Add((clLocationType)ClassCreator.StaticObjects[staticId]);
                else
                    LocationTypes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LocationTypes.Add((clLocationType)br.GetReadObject(objId));
            else
            {
                // An unmatched name gives null.
                var sv = ClassCreator.Create(br.ReadString()) as clLocationType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The location type reads its own data inline.
                    sv.DeserializeBin(br);
                }
                LocationTypes.Add(sv);
            }
        }
    }
    
    // Reputation
    count = br.ReadInt32();
    // Reputation follows LocationTypes.
    if(count == -1)
        Reputation = null;
    else
    {
        // A new Reputation list is installed.
        Reputation = new List<clReputation>();
        for(int a = 0; a < count; a++)
        {
            // Each marker produces one entry.
            objId = br.ReadInt32();
            if(objId == -1)
                Reputation.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Reputation.Add((clReputation)ClassCreator.StaticObjects[staticId]);
                else
                    Reputation.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Reputation.Add((clReputation)br.GetReadObject(objId));
            else
            {
                // The created object must be a clReputation.
                var sv = ClassCreator.Create(br.ReadString()) as clReputation;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested reads here may register ids used later.
                    sv.DeserializeBin(br);
                }
                Reputation.Add(sv);
            }
        }
    }
    
    // Creatures
    count = br.ReadInt32();
    // Creatures holds CreatureType and is read before CreatureGroups and EnemyGroups.
    if(count == -1)
        Creatures = null;
    else
    {
        // The previous Creatures list is dropped.
        Creatures = new List<CreatureType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1 with a known id whose object is a CreatureType reads four bytes
            // and adds that object.
            objId = br.ReadInt32();
            if(objId == -1)
                Creatures.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Creatures.Add((CreatureType)ClassCreator.StaticObjects[staticId]);
                else
                    Creatures.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Creatures.Add((CreatureType)br.GetReadObject(objId));
            else
            {
                // Only CreatureType instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as CreatureType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here become reusable by the group sections that follow.
                    sv.DeserializeBin(br);
                }
                Creatures.Add(sv);
            }
        }
    }
    
    // MapNames
    count = br.ReadInt32();
    // MapNames follows Creatures with the same count rules.
    if(count == -1)
        MapNames = null;
    else
    {
        // A new MapNames list replaces the old one.
        MapNames = new List<clMapName>();
        for(int a = 0; a < count; a++)
        {
            // A known id must be a clMapName, or the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                MapNames.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    MapNames.Add((clMapName)ClassCreator.StaticObjects[staticId]);
                else
                    MapNames.Add(null);
            }
            else if(br.ContainReadObject(objId))
                MapNames.Add((clMapName)br.GetReadObject(objId));
            else
            {
                // An unmatched type name gives a null entry.
                var sv = ClassCreator.Create(br.ReadString()) as clMapName;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The name object reads its own bytes here.
                    sv.DeserializeBin(br);
                }
                MapNames.Add(sv);
            }
        }
    }
    
    // LocationGroups
    count = br.ReadInt32();
    // LocationGroups: -1 gives null, 0 an empty list.
    if(count == -1)
        LocationGroups = null;
    else
    {
        // The fresh list is visible while filling.
        LocationGroups = new List<clLocationGroup>();
        for(int a = 0; a < count; a++)
        {
            // Markers -1 and -2 are reserved, and all other values are ids.
            objId = br.ReadInt32();
            if(objId == -1)
                LocationGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    LocationGroups.Add((clLocationGroup)ClassCreator.StaticObjects[staticId]);
                else
                    LocationGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                LocationGroups.Add((clLocationGroup)br.GetReadObject(objId));
            else
            {
                // The created object must be a clLocationGroup.
                var sv = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration precedes this read.
                    sv.DeserializeBin(br);
                }
                LocationGroups.Add(sv);
            }
        }
    }
    
    // CreatureGroups
    count = br.ReadInt32();
    // CreatureGroups comes after Creatures, so creature ids are already known to br here.
    if(count == -1)
        CreatureGroups = null;
    else
    {
        // The old CreatureGroups list is replaced.
        CreatureGroups = new List<clCreatureGroup>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers -1 and a new id reads 4 bytes, then 4 + name +
            // body, and gives [null, g].
            objId = br.ReadInt32();
            if(objId == -1)
                CreatureGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    CreatureGroups.Add((clCreatureGroup)ClassCreator.StaticObjects[staticId]);
                else
                    CreatureGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                CreatureGroups.Add((clCreatureGroup)br.GetReadObject(objId));
            else
            {
                // Only clCreatureGroup instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clCreatureGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested reads may reference creatures registered earlier by id.
                    sv.DeserializeBin(br);
                }
                CreatureGroups.Add(sv);
            }
        }
    }
    
    // EnemyGroups
    count = br.ReadInt32();
    // EnemyGroups follows CreatureGroups.
    if(count == -1)
        EnemyGroups = null;
    else
    {
        // A new EnemyGroups list is installed.
        EnemyGroups = new List<clEnemyGroup>();
        for(int a = 0; a < count; a++)
        {
            // A known id must hold a clEnemyGroup.
            objId = br.ReadInt32();
            if(objId == -1)
                EnemyGroups.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    EnemyGroups.Add((clEnemyGroup)ClassCreator.StaticObjects[staticId]);
                else
                    EnemyGroups.Add(null);
            }
            else if(br.ContainReadObject(objId))
                EnemyGroups.Add((clEnemyGroup)br.GetReadObject(objId));
            else
            {
                // An unmatched name gives null without registering the id.
                var sv = ClassCreator.Create(br.ReadString()) as clEnemyGroup;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The group reads its bytes before the next marker.
                    sv.DeserializeBin(br);
                }
                EnemyGroups.Add(sv);
            }
        }
    }
    
    // MapEvents
    count = br.ReadInt32();
    // MapEvents holds EventType, while the later Events section holds clEventType, so an id shared
    // between them must have an object the casts in both lists accept.
    if(count == -1)
        MapEvents = null;
    else
    {
        // The previous MapEvents list is dropped.
        MapEvents = new List<EventType>();
        for(int a = 0; a < count; a++)
        {
            // One marker per element.
            objId = br.ReadInt32();
            if(objId == -1)
                MapEvents.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    MapEvents.Add((EventType)ClassCreator.StaticObjects[staticId]);
                else
                    MapEvents.Add(null);
            }
            else if(br.ContainReadObject(objId))
                MapEvents.Add((EventType)br.GetReadObject(objId));
            else
            {
                // The created object must be an EventType.
                var sv = ClassCreator.Create(br.ReadString()) as EventType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here remain known to the rest of the block.
                    sv.DeserializeBin(br);
                }
                MapEvents.Add(sv);
            }
        }
    }
    
    // Rooms
    count = br.ReadInt32();
    // Rooms: -1 gives null, 0 an empty list.
    if(count == -1)
        Rooms = null;
    else
    {
        // A fresh Rooms list is installed.
        Rooms = new List<clRoomType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers 90 (new) and 91 (known from an earlier section)
            // reads one type name and body, and gives [new room, earlier object].
            objId = br.ReadInt32();
            if(objId == -1)
                Rooms.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Rooms.Add((clRoomType)ClassCreator.StaticObjects[staticId]);
                else
                    Rooms.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Rooms.Add((clRoomType)br.GetReadObject(objId));
            else
            {
                // Only clRoomType instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clRoomType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The room reads its own data here.
                    sv.DeserializeBin(br);
                }
                Rooms.Add(sv);
            }
        }
    }
    
    // Tasks
    count = br.ReadInt32();
    // Tasks follows Rooms.
    if(count == -1)
        Tasks = null;
    else
    {
        // The old Tasks list is replaced.
        Tasks = new List<clTaskType>();
        for(int a = 0; a < count; a++)
        {
            // A known id must be a clTaskType.
            objId = br.ReadInt32();
            if(objId == -1)
                Tasks.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Tasks.Add((clTaskType)ClassCreator.StaticObjects[staticId]);
                else
                    Tasks.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Tasks.Add((clTaskType)br.GetReadObject(objId));
            else
            {
                // An unmatched type name gives a null entry.
                var sv = ClassCreator.Create(br.ReadString()) as clTaskType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration precedes this read.
                    sv.DeserializeBin(br);
                }
                Tasks.Add(sv);
            }
        }
    }
    
    // Activities
    count = br.ReadInt32();
    // Activities: -1 gives null.
    if(count == -1)
        Activities = null;
    else
    {
        // A new Activities list is installed.
        Activities = new List<clActivity>();
        for(int a = 0; a < count; a++)
        {
            // Each marker gives exactly one entry.
            objId = br.ReadInt32();
            if(objId == -1)
                Activities.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Activities.Add((clActivity)ClassCreator.StaticObjects[staticId]);
                else
                    Activities.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Activities.Add((clActivity)br.GetReadObject(objId));
            else
            {
                // The created object must be a clActivity.
                var sv = ClassCreator.Create(br.ReadString()) as clActivity;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Nested ids registered here stay usable later.
                    sv.DeserializeBin(br);
                }
                Activities.Add(sv);
            }
        }
    }
    
    // Abilities
    count = br.ReadInt32();
    // Abilities follows Activities.
    if(count == -1)
        Abilities = null;
    else
    {
        // The previous Abilities list is dropped.
        Abilities = new List<clAbility>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1 with marker -2 and a present key whose object is not a
            // clAbility makes the cast throw, and no later section is read.
            objId = br.ReadInt32();
            if(objId == -1)
                Abilities.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Abilities.Add((clAbility)ClassCreator.StaticObjects[staticId]);
                else
                    Abilities.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Abilities.Add((clAbility)br.GetReadObject(objId));
            else
            {
                // Only clAbility instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clAbility;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The ability reads its own bytes here.
                    sv.DeserializeBin(br);
                }
                Abilities.Add(sv);
            }
        }
    }
    
    // Events
    count = br.ReadInt32();
    // Events holds clEventType, distinct from the EventType of MapEvents.
    if(count == -1)
        Events = null;
    else
    {
        // A new Events list replaces the old one.
        Events = new List<clEventType>();
        for(int a = 0; a < count; a++)
        {
            // A known id must hold a clEventType.
            objId = br.ReadInt32();
            if(objId == -1)
                Events.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Events.Add((clEventType)ClassCreator.StaticObjects[staticId]);
                else
                    Events.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Events.Add((clEventType)br.GetReadObject(objId));
            else
            {
                // An unmatched name gives null.
                var sv = ClassCreator.Create(br.ReadString()) as clEventType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration precedes this read.
                    sv.DeserializeBin(br);
                }
                Events.Add(sv);
            }
        }
    }
    
    // Parameters
    count = br.ReadInt32();
    // Parameters holds clParameterType, a different element type from the ParameterType list read
    // first as StatParameters.
    if(count == -1)
        Parameters = null;
    else
    {
        // The old Parameters list is replaced.
        Parameters = new List<clParameterType>();
        for(int a = 0; a < count; a++)
        {
            // One marker per element, in stream order.
            objId = br.ReadInt32();
            if(objId == -1)
                Parameters.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Parameters.Add((clParameterType)ClassCreator.StaticObjects[staticId]);
                else
                    Parameters.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Parameters.Add((clParameterType)br.GetReadObject(objId));
            else
            {
                // The created object must be a clParameterType.
                var sv = ClassCreator.Create(br.ReadString()) as clParameterType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here remain known for Spells and later.
                    sv.DeserializeBin(br);
                }
                Parameters.Add(sv);
            }
        }
    }
    
    // Spells
    count = br.ReadInt32();
    // Spells follows Parameters.
    if(count == -1)
        Spells = null;
    else
    {
        // A fresh Spells list is installed.
        Spells = new List<clSpell>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 2 with markers 100 (new) and -1 gives [s, null] and registers
            // 100.
            objId = br.ReadInt32();
            if(objId == -1)
                Spells.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Spells.Add((clSpell)ClassCreator.StaticObjects[staticId]);
                else
                    Spells.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Spells.Add((clSpell)br.GetReadObject(objId));
            else
            {
                // Only clSpell instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clSpell;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The spell reads its own data here.
                    sv.DeserializeBin(br);
                }
                Spells.Add(sv);
            }
        }
    }
    
    // Knowledge
    count = br.ReadInt32();
    // Knowledge: -1 gives null, 0 an empty list.
    if(count == -1)
        Knowledge = null;
    else
    {
        // The old Knowledge list is dropped.
        Knowledge = new List<clKnowledgeType>();
        for(int a = 0; a < count; a++)
        {
            // A known id must be a clKnowledgeType.
            objId = br.ReadInt32();
            if(objId == -1)
                Knowledge.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Knowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[staticId]);
                else
                    Knowledge.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Knowledge.Add((clKnowledgeType)br.GetReadObject(objId));
            else
            {
                // An unmatched type name gives a null entry.
                var sv = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Registration precedes this read.
                    sv.DeserializeBin(br);
                }
                Knowledge.Add(sv);
            }
        }
    }
    
    // Colors
    count = br.ReadInt32();
    // Colors is read before ColorTypes.
    if(count == -1)
        Colors = null;
    else
    {
        // A new Colors list is installed.
        Colors = new List<clColor>();
        for(int a = 0; a < count; a++)
        {
            // Each marker adds one entry.
            objId = br.ReadInt32();
            if(objId == -1)
                Colors.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Colors.Add((clColor)ClassCreator.StaticObjects[staticId]);
                else
                    Colors.Add(null);
            }
            else if(br.ContainReadObject(objId))
                Colors.Add((clColor)br.GetReadObject(objId));
            else
            {
                // The created object must be a clColor.
                var sv = ClassCreator.Create(br.ReadString()) as clColor;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // Ids registered here can be reused by ColorTypes.
                    sv.DeserializeBin(br);
                }
                Colors.Add(sv);
            }
        }
    }
    
    // ColorTypes
    count = br.ReadInt32();
    // ColorTypes follows Colors.
    if(count == -1)
        ColorTypes = null;
    else
    {
        // The previous ColorTypes list is replaced.
        ColorTypes = new List<clColorType>();
        for(int a = 0; a < count; a++)
        {
            // Worked case: count 1 with a marker naming an id registered in Colors adds that
            // object only if it is also a clColorType; otherwise the cast throws.
            objId = br.ReadInt32();
            if(objId == -1)
                ColorTypes.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    ColorTypes.Add((clColorType)ClassCreator.StaticObjects[staticId]);
                else
                    ColorTypes.Add(null);
            }
            else if(br.ContainReadObject(objId))
                ColorTypes.Add((clColorType)br.GetReadObject(objId));
            else
            {
                // Only clColorType instances are kept.
                var sv = ClassCreator.Create(br.ReadString()) as clColorType;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // The color type reads its bytes here.
                    sv.DeserializeBin(br);
                }
                ColorTypes.Add(sv);
            }
        }
    }
    
    // GameEnds
    count = br.ReadInt32();
    // GameEnds is the last section, and nothing in this method reads past it.
    if(count == -1)
        GameEnds = null;
    else
    {
        // A new GameEnds list is installed.
        GameEnds = new List<clGameEnd>();
        for(int a = 0; a < count; a++)
        {
            // One marker per element, as in every list.
            objId = br.ReadInt32();
            if(objId == -1)
                GameEnds.Add(null);
            else if(objId == -2)
            {
                long staticId = br.ReadInt64();
                if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    GameEnds.Add((clGameEnd)ClassCreator.StaticObjects[staticId]);
                else
                    GameEnds.Add(null);
            }
            else if(br.ContainReadObject(objId))
                GameEnds.Add((clGameEnd)br.GetReadObject(objId));
            else
            {
                // The created object must be a clGameEnd.
                var sv = ClassCreator.Create(br.ReadString()) as clGameEnd;
                if(sv != null)
                {
                    br.AddToReadObject(objId, sv);
                    // After the last GameEnds element returns, the reader sits at the end of this
                    // block.
                    sv.DeserializeBin(br);
                }
                GameEnds.Add(sv);
            }
        }
    }
    
    // Reached only when every section read without an exception, so subscribers see all properties
    // in their new state, including nulls from -1 counts.
    if(OnAfterDeserialize != null)
        OnAfterDeserialize();
}
    }
}
