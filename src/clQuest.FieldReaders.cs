/*
 * Fills the static ReadField table, which maps a string key to a delegate that reads one clQuest
 * field from a reader and stores it on a given quest. Every field is registered under two keys,
 * one from its name and type and one from a pair of numbers, and both keys point to one shared
 * delegate, so either kind of field header finds the same code. Scalars are read as bare values.
 * References start with a 32-bit tag that selects one of four cases: null, a lookup in
 * ClassCreator.StaticObjects, an object already read from this reader, or a new object whose type
 * name follows. Collections read a count first, where -1 means null, and then apply the same rules
 * to each element.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Builds the table of field readers once per type. Each reader is keyed by the numeric hash
        /// that the version-safe writer emits first and by the hash of the field's name together with
        /// its declared type name. Changing either the name or the type gives a new name key, so
        /// stored data saved under the old pair no longer matches this reader. The order of
        /// registration has no effect on reading; the stream decides the order.
        /// </summary>
        static clQuest()
        {
            // A fresh dictionary is assigned before any entry is added. Keys are strings, so both
            // GetHash overloads must yield strings. The indexer assigns instead of throwing, so if
            // two registrations produced the same string, the later one would silently replace the
            // earlier reader.
            ReadField = new Dictionary<string, DReadclQuestField>();
            // The chained assignment evaluates the lambda once and stores that same delegate
            // instance under the numeric key and then the name key. ID is read as a raw 8-byte
            // value with no tag in front. It therefore cannot come back null, and it adds nothing
            // to the reader's table of already-read objects.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
            // Reads a count and then one tagged element per slot, in stream order. Example: a
            // count of 3 followed by tag -1, tag 4 with a type name and body, and tag 4 again
            // gives a three-element list: null, a new clAbilityItem, and that same instance a
            // second time.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) =>
            {
                // The id and cnt variables are declared once outside the loop and overwritten for
                // each element. No value carries over between iterations, because every iteration
                // reads a new tag before testing it.
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // Only -1 produces null. A count of 0 builds an empty list. Any other negative
                // count also builds an empty list, because the for loop body never runs when the
                // bound is below zero.
                if (cnt == -1) obj.AbItems = null;
                else
                {
                    // A new list replaces whatever AbItems held before. Elements from an earlier
                    // list are not merged into the result.
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        // Each element carries its own 32-bit tag. Values other than -1 and -2 act
                        // as ids shared across the whole stream, not just this list.
                        id = br.ReadInt32();
                        // A null element is stored in its slot rather than skipped. This keeps the
                        // list length equal to the count that was read and keeps later items at
                        // their written positions.
                        if (id == -1)
                            obj.AbItems.Add(null);
                        else if (id == -2)
                        {
                            // The 8-byte key is present in the stream only after a -2 tag. Reading
                            // it in any other branch would shift every later read by eight bytes.
                            long key = br.ReadInt64();
                            // A key of zero, or a key missing from StaticObjects, stores null
                            // instead of throwing. When the key is found, the explicit cast throws
                            // InvalidCastException if the stored object is not a clAbilityItem.
                            // The list then holds the very instance kept in StaticObjects.
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[key]);
                            else		
                                obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(id));
                        else
                        {
                            // The type name is read only on the first sight of an id.
                            // ClassCreator.Create builds the object from that name, and the
                            // as-cast turns an object of the wrong type into null instead of
                            // throwing.
                            clAbilityItem val_AbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if(val_AbItems != null)
                            {
                                // The new instance is registered under its id before its own
                                // fields are read. If anything nested inside it refers back with
                                // the same id, ContainReadObject finds it, and the reference
                                // resolves to this instance rather than to a second copy.
                                br.AddToReadObject(id, val_AbItems);
                                // The element reads its own fields from the same reader. When it
                                // returns, the stream sits at the next element's tag.
                                val_AbItems.DeserializeBinVersionSafe(br);
                            }
                            // The value is added even when creation produced null, so the count of
                            // added slots still matches the count read from the stream.
                            obj.AbItems.Add(val_AbItems);
                        }
                    }
                }
            };
            // Reads a single reference using the same four-way tag as list elements. Example: tag
            // -1 sets QuestType to null; tag -2 followed by a key present in StaticObjects sets it
            // to that shared instance; tag 7 already seen earlier in this stream reuses that
            // object; a new tag 7 reads a type name and then the object's fields.
            ReadField[Utils.GetHash("QuestType", "clQuestType")] = ReadField[Utils.GetHash(3261218235455595511L, 451068957113019428L)] = (br, obj) =>
            {
                int id = 0;
                // The tag is read unconditionally. It decides how many further bytes this field
                // takes: none, one 8-byte key, or a type name plus a full object body.
                id = br.ReadInt32();
                if (id == -1)
                    obj.QuestType = null;
                else if (id == -2)
                {
                    // StaticObjects holds instances that are found by key rather than stored
                    // inline. The field ends up referring to that shared instance, so changes made
                    // through the quest are visible to every other holder of it.
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.QuestType = (clQuestType)ClassCreator.StaticObjects[key];
                    else		
                        obj.QuestType = null;
                }
                else if (br.ContainReadObject(id))
                    obj.QuestType = (clQuestType)br.GetReadObject(id);
                else
                {
                    // The result of Create is assigned straight to the field. If the name does not
                    // resolve to a clQuestType, the field becomes null, and the id is not
                    // registered.
                    obj.QuestType = ClassCreator.Create(br.ReadString()) as clQuestType;
                    if(obj.QuestType != null)
                    {
                        // Registration comes before DeserializeBinVersionSafe, for the same reason
                        // as in the list readers: nested back-references to this id must find the
                        // instance while its fields are still being read.
                        br.AddToReadObject(id, obj.QuestType);
                        obj.QuestType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // State follows the same tag scheme. If the same id was used earlier in the stream for
            // an object of another type, the explicit cast in the ContainReadObject branch throws
            // InvalidCastException.
            ReadField[Utils.GetHash("State", "clQuestState")] = ReadField[Utils.GetHash(865443372908484142L, 5621244578508788156L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                // -1 is checked first, so a null field costs only the 4-byte tag, with no key or
                // type name after it.
                if (id == -1)
                    obj.State = null;
                else if (id == -2)
                {
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.State = (clQuestState)ClassCreator.StaticObjects[key];
                    else		
                        obj.State = null;
                }
                else if (br.ContainReadObject(id))
                    obj.State = (clQuestState)br.GetReadObject(id);
                else
                {
                    // Create receives whatever string follows the tag. A name for a class that is
                    // not a clQuestState leaves State null.
                    obj.State = ClassCreator.Create(br.ReadString()) as clQuestState;
                    if(obj.State != null)
                    {
                        br.AddToReadObject(id, obj.State);
                        obj.State.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Location uses the same tagged reference scheme. A location already read from this
            // reader, for example one listed in LocationList or DiscoveredLocations, arrives here
            // as the same instance when its id is repeated.
            ReadField[Utils.GetHash("Location", "clLocation")] = ReadField[Utils.GetHash(6972191244270582091L, 8233199136616433080L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.Location = null;
                else if (id == -2)
                {
                    // The key is kept local to this branch. It is neither stored on the quest nor
                    // registered with the reader's id table.
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.Location = (clLocation)ClassCreator.StaticObjects[key];
                    else		
                        obj.Location = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Location = (clLocation)br.GetReadObject(id);
                else
                {
                    // The as-cast also accepts subclasses of clLocation. The concrete type comes
                    // from the string in the stream, not from the declared field type.
                    obj.Location = ClassCreator.Create(br.ReadString()) as clLocation;
                    if(obj.Location != null)
                    {
                        br.AddToReadObject(id, obj.Location);
                        obj.Location.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Goal is declared as BaseObject, so any object whose created type derives from
            // BaseObject is accepted. The concrete kind is fixed only by the type name written in
            // the stream.
            ReadField[Utils.GetHash("Goal", "BaseObject")] = ReadField[Utils.GetHash(5278830886707077218L, 3279256004817334119L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.Goal = null;
                else if (id == -2)
                {
                    long key = br.ReadInt64();
                    // Because the target type is BaseObject, the cast from StaticObjects succeeds
                    // for any BaseObject stored there. Whatever the key finds is accepted.
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.Goal = (BaseObject)ClassCreator.StaticObjects[key];
                    else		
                        obj.Goal = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Goal = (BaseObject)br.GetReadObject(id);
                else
                {
                    // Create is followed by an as-cast to BaseObject. A name that yields a
                    // non-BaseObject, or no object at all, leaves Goal null.
                    obj.Goal = ClassCreator.Create(br.ReadString()) as BaseObject;
                    if(obj.Goal != null)
                    {
                        br.AddToReadObject(id, obj.Goal);
                        obj.Goal.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // GoalValue is a bare 4-byte integer with no tag, so every value read, including -1,
            // is stored as it is.
            ReadField[Utils.GetHash("GoalValue", "int")] = ReadField[Utils.GetHash(3909985364465465533L, 1L)] = (br, obj) => { obj.GoalValue = br.ReadInt32(); };
            // Priority is read the same way as GoalValue. It is an untagged 4-byte value with no
            // null case.
            ReadField[Utils.GetHash("Priority", "int")] = ReadField[Utils.GetHash(7470698740006018412L, 1L)] = (br, obj) => { obj.Priority = br.ReadInt32(); };
            // The flag is read with ReadBool straight into the field, with no tag.
            ReadField[Utils.GetHash("Permanent", "bool")] = ReadField[Utils.GetHash(9186770550742277667L, 3L)] = (br, obj) => { obj.Permanent = br.ReadBool(); };
            // Group1 is read like the other reference lists. A character that also appears in
            // Group2 or StartGroup under the same id becomes one shared instance across those
            // lists, because ContainReadObject checks every object read so far from this reader.
            ReadField[Utils.GetHash("Group1", "List<clCharacter>")] = ReadField[Utils.GetHash(1838080770907238060L, 8503402090408999174L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // -1 yields null, while 0 yields an empty list. Callers must handle both cases
                // separately.
                if (cnt == -1) obj.Group1 = null;
                else
                {
                    // A new list replaces the previous Group1 rather than being merged with it.
                    obj.Group1 = new List<clCharacter>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.Group1.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.Group1.Add((clCharacter)ClassCreator.StaticObjects[key]);
                            else		
                                obj.Group1.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Group1.Add((clCharacter)br.GetReadObject(id));
                        else
                        {
                            // When the type name creates no clCharacter, null is added. That null
                            // slot still counts toward the stream's count.
                            clCharacter val_Group1 = ClassCreator.Create(br.ReadString()) as clCharacter;
                            if(val_Group1 != null)
                            {
                                // The character is registered before its body is read, so a
                                // reference back to it from inside that body resolves to this same
                                // object.
                                br.AddToReadObject(id, val_Group1);
                                val_Group1.DeserializeBinVersionSafe(br);
                            }
                            obj.Group1.Add(val_Group1);
                        }
                    }
                }
            };
            // Group2 has the same layout as Group1. Example: Group1 writes id 9 with a full body,
            // and Group2 later writes only tag 9; after reading, both lists hold one and the same
            // clCharacter.
            ReadField[Utils.GetHash("Group2", "List<clCharacter>")] = ReadField[Utils.GetHash(7584886396746891946L, 8503402090408999174L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // A count of -1 leaves Group2 null, independent of what Group2Count holds.
                if (cnt == -1) obj.Group2 = null;
                else
                {
                    obj.Group2 = new List<clCharacter>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.Group2.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.Group2.Add((clCharacter)ClassCreator.StaticObjects[key]);
                            else		
                                obj.Group2.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Group2.Add((clCharacter)br.GetReadObject(id));
                        else
                        {
                            // The type name is read only for an id not already present in the
                            // reader's table.
                            clCharacter val_Group2 = ClassCreator.Create(br.ReadString()) as clCharacter;
                            if(val_Group2 != null)
                            {
                                br.AddToReadObject(id, val_Group2);
                                val_Group2.DeserializeBinVersionSafe(br);
                            }
                            obj.Group2.Add(val_Group2);
                        }
                    }
                }
            };
            // StartGroup follows the list layout used by Group1 and Group2, including null slots
            // and shared instances.
            ReadField[Utils.GetHash("StartGroup", "List<clCharacter>")] = ReadField[Utils.GetHash(7404907302144473420L, 8503402090408999174L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // As in the other lists, only -1 gives null, and a count of 0 gives an empty list.
                if (cnt == -1) obj.StartGroup = null;
                else
                {
                    obj.StartGroup = new List<clCharacter>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.StartGroup.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.StartGroup.Add((clCharacter)ClassCreator.StaticObjects[key]);
                            else		
                                obj.StartGroup.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.StartGroup.Add((clCharacter)br.GetReadObject(id));
                        else
                        {
                            // A new character found here is registered under its id, so later
                            // lists or fields in the stream can refer to it by id alone.
                            clCharacter val_StartGroup = ClassCreator.Create(br.ReadString()) as clCharacter;
                            if(val_StartGroup != null)
                            {
                                br.AddToReadObject(id, val_StartGroup);
                                val_StartGroup.DeserializeBinVersionSafe(br);
                            }
                            obj.StartGroup.Add(val_StartGroup);
                        }
                    }
                }
            };
            // Group1Count is stored as a plain integer. Nothing in this reader ties it to the
            // length of the Group1 list.
            ReadField[Utils.GetHash("Group1Count", "int")] = ReadField[Utils.GetHash(1171760527624028941L, 1L)] = (br, obj) => { obj.Group1Count = br.ReadInt32(); };
            // Group2Count is likewise read bare, with no check against Group2.
            ReadField[Utils.GetHash("Group2Count", "int")] = ReadField[Utils.GetHash(6864310456681526932L, 1L)] = (br, obj) => { obj.Group2Count = br.ReadInt32(); };
            // Group1First is a single untagged boolean.
            ReadField[Utils.GetHash("Group1First", "bool")] = ReadField[Utils.GetHash(5783446546438794031L, 3L)] = (br, obj) => { obj.Group1First = br.ReadBool(); };
            // Items uses clList<clItem> instead of List, and it is filled through Add exactly like
            // the other reference lists.
            ReadField[Utils.GetHash("Items", "clList<clItem>")] = ReadField[Utils.GetHash(3423444606185781678L, 6521831278073530071L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // -1 makes Items null. Any other value builds a new clList before the loop runs.
                if (cnt == -1) obj.Items = null;
                else
                {
                    // The parameterless clList constructor is used, and elements are appended one
                    // by one in stream order.
                    obj.Items = new clList<clItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.Items.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.Items.Add((clItem)ClassCreator.StaticObjects[key]);
                            else		
                                obj.Items.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Items.Add((clItem)br.GetReadObject(id));
                        else
                        {
                            // Create returns the concrete item type named in the stream, and the
                            // as-cast to clItem accepts subclasses.
                            clItem val_Items = ClassCreator.Create(br.ReadString()) as clItem;
                            if(val_Items != null)
                            {
                                // Registration before the nested read lets an item's fields refer
                                // back to the item itself.
                                br.AddToReadObject(id, val_Items);
                                val_Items.DeserializeBinVersionSafe(br);
                            }
                            obj.Items.Add(val_Items);
                        }
                    }
                }
            };
            // StartItems reads clItemsNeeded elements by the same tag rules, so entries may be
            // null, shared static objects, back-references or new objects.
            ReadField[Utils.GetHash("StartItems", "List<clItemsNeeded>")] = ReadField[Utils.GetHash(5582745789382173406L, 649378339763180937L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // A null StartItems is distinct from an empty one, and the stream records which
                // one was written.
                if (cnt == -1) obj.StartItems = null;
                else
                {
                    obj.StartItems = new List<clItemsNeeded>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.StartItems.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.StartItems.Add((clItemsNeeded)ClassCreator.StaticObjects[key]);
                            else		
                                obj.StartItems.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.StartItems.Add((clItemsNeeded)br.GetReadObject(id));
                        else
                        {
                            // A type name that does not produce a clItemsNeeded adds a null entry.
                            // The loop still moves on to the next tag.
                            clItemsNeeded val_StartItems = ClassCreator.Create(br.ReadString()) as clItemsNeeded;
                            if(val_StartItems != null)
                            {
                                // The id goes into the reader's table before the nested fields are
                                // read.
                                br.AddToReadObject(id, val_StartItems);
                                val_StartItems.DeserializeBinVersionSafe(br);
                            }
                            obj.StartItems.Add(val_StartItems);
                        }
                    }
                }
            };
            // CurrentPosition is a struct value. It has no tag and no id, and stCoordinate reads
            // its own bytes.
            ReadField[Utils.GetHash("CurrentPosition", "stCoordinate")] = ReadField[Utils.GetHash(3387526220390464308L, 4396325922255119262L)] = (br, obj) =>
            {
                // The struct's own version-safe reader consumes its bytes inline. No
                // back-reference or StaticObjects lookup is possible for it.
                obj.CurrentPosition = stCoordinate.DeserializeObjectVersionSafe(br);
            };
            // Path reads a count and then that many coordinates, each read inline with no
            // per-element tag.
            ReadField[Utils.GetHash("Path", "stCoordinate[]")] = ReadField[Utils.GetHash(325078473538314854L, 4396325922255119262L)] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                // -1 sets Path to null; a count of 0 gives an empty array.
                if (cnt == -1) obj.Path = null;
                else
                {
                    // The array is sized to the count read. Example: a count of 3 allocates three
                    // slots, and the loop fills indices 0, 1 and 2 in stream order.
                    obj.Path = new stCoordinate[cnt];
                    for (int i = 0; i < cnt; i++)
                    {
                        // Each coordinate is a struct, so slots can never be null, and the array
                        // holds copies rather than shared references.
                        obj.Path[i] = stCoordinate.DeserializeObjectVersionSafe(br);
                    }
                }
            };
            // CharProgress reads pairs of an 8-byte key followed by a 4-byte value, with no tags
            // in between.
            ReadField[Utils.GetHash("CharProgress", "Dictionary<long,int>")] = ReadField[Utils.GetHash(6160357186334889313L, 1L)] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                // -1 yields null; a count of 0 yields an empty dictionary.
                if (cnt == -1) obj.CharProgress = null;
                else
                {
                    // A new dictionary replaces the old one, so entries from before the read do
                    // not survive.
                    obj.CharProgress = new Dictionary<long, int>();
                    for (int i = 0; i < cnt; i++)
                    {
                        long key = br.ReadInt64();
                        int value = br.ReadInt32();
                        // The indexer overwrites, so a duplicate key keeps the later value.
                        // Example: a count of 2 with pairs (5,10) and (5,20) gives one entry, 5
                        // mapped to 20, and the dictionary's Count is 1, not 2.
                        obj.CharProgress[key] = value;
                    }
                }
            };
            // Progress and the integer fields that follow are bare 4-byte reads with no null case.
            ReadField[Utils.GetHash("Progress", "int")] = ReadField[Utils.GetHash(7909181978955404209L, 1L)] = (br, obj) => { obj.Progress = br.ReadInt32(); };
            ReadField[Utils.GetHash("WorkCount", "int")] = ReadField[Utils.GetHash(6702217280436531597L, 1L)] = (br, obj) => { obj.WorkCount = br.ReadInt32(); };
            // MoveForward is one untagged boolean.
            ReadField[Utils.GetHash("MoveForward", "bool")] = ReadField[Utils.GetHash(3315468895558460346L, 3L)] = (br, obj) => { obj.MoveForward = br.ReadBool(); };
            // TravelTime is read as a plain integer. No range check is applied here.
            ReadField[Utils.GetHash("TravelTime", "int")] = ReadField[Utils.GetHash(5891416328450490383L, 1L)] = (br, obj) => { obj.TravelTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("WorkTime", "int")] = ReadField[Utils.GetHash(2450667085929708732L, 1L)] = (br, obj) => { obj.WorkTime = br.ReadInt32(); };
            // StartTime and EndTime are read independently. No ordering between them is enforced
            // at this point.
            ReadField[Utils.GetHash("StartTime", "int")] = ReadField[Utils.GetHash(6990294637869289646L, 1L)] = (br, obj) => { obj.StartTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("EndTime", "int")] = ReadField[Utils.GetHash(5963049705662607169L, 1L)] = (br, obj) => { obj.EndTime = br.ReadInt32(); };
            // Aggro is a single clQuestRules reference with the usual tag. If Pathfinding later
            // carries the same id, both fields hold one shared instance.
            ReadField[Utils.GetHash("Aggro", "clQuestRules")] = ReadField[Utils.GetHash(3153228542478935556L, 2180451022579499996L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                // A -1 tag clears Aggro, and nothing further is read for this field.
                if (id == -1)
                    obj.Aggro = null;
                else if (id == -2)
                {
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.Aggro = (clQuestRules)ClassCreator.StaticObjects[key];
                    else		
                        obj.Aggro = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Aggro = (clQuestRules)br.GetReadObject(id);
                else
                {
                    // The type name decides the concrete rules class that is created, and the
                    // as-cast accepts anything derived from clQuestRules.
                    obj.Aggro = ClassCreator.Create(br.ReadString()) as clQuestRules;
                    if(obj.Aggro != null)
                    {
                        br.AddToReadObject(id, obj.Aggro);
                        obj.Aggro.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Pathfinding shares its declared type with Aggro but has a separate key, so each
            // field is found by its own header.
            ReadField[Utils.GetHash("Pathfinding", "clQuestRules")] = ReadField[Utils.GetHash(2937055845900750014L, 2180451022579499996L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.Pathfinding = null;
                else if (id == -2)
                {
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.Pathfinding = (clQuestRules)ClassCreator.StaticObjects[key];
                    else		
                        obj.Pathfinding = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Pathfinding = (clQuestRules)br.GetReadObject(id);
                else
                {
                    // If Create fails, Pathfinding is left null and the id is not registered. A
                    // later reference with that id would then not be found in the reader's table.
                    obj.Pathfinding = ClassCreator.Create(br.ReadString()) as clQuestRules;
                    if(obj.Pathfinding != null)
                    {
                        br.AddToReadObject(id, obj.Pathfinding);
                        obj.Pathfinding.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // DangerPredict and SuccessPredict are bare integers read as they are.
            ReadField[Utils.GetHash("DangerPredict", "int")] = ReadField[Utils.GetHash(6630007539706960958L, 1L)] = (br, obj) => { obj.DangerPredict = br.ReadInt32(); };
            ReadField[Utils.GetHash("SuccessPredict", "int")] = ReadField[Utils.GetHash(7224482690694530891L, 1L)] = (br, obj) => { obj.SuccessPredict = br.ReadInt32(); };
            // GameLog is a single tagged reference. A -2 tag lets several quests point at one log
            // kept in StaticObjects.
            ReadField[Utils.GetHash("GameLog", "clGameLog")] = ReadField[Utils.GetHash(6589714428617729652L, 3995618245532209357L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.GameLog = null;
                else if (id == -2)
                {
                    // The key is read as 8 bytes only in this branch. A zero key, or one not
                    // found, gives a null GameLog.
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.GameLog = (clGameLog)ClassCreator.StaticObjects[key];
                    else		
                        obj.GameLog = null;
                }
                else if (br.ContainReadObject(id))
                    obj.GameLog = (clGameLog)br.GetReadObject(id);
                else
                {
                    // A newly created log is registered and then filled from the stream. Entries
                    // inside it that refer back to this id resolve to the same log.
                    obj.GameLog = ClassCreator.Create(br.ReadString()) as clGameLog;
                    if(obj.GameLog != null)
                    {
                        br.AddToReadObject(id, obj.GameLog);
                        obj.GameLog.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // QuestReport follows the same tag rules, so one report may be shared by id with any
            // other reference in the stream.
            ReadField[Utils.GetHash("QuestReport", "clQuestReport")] = ReadField[Utils.GetHash(4833567239242840361L, 9157022789562594626L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.QuestReport = null;
                else if (id == -2)
                {
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.QuestReport = (clQuestReport)ClassCreator.StaticObjects[key];
                    else		
                        obj.QuestReport = null;
                }
                else if (br.ContainReadObject(id))
                    obj.QuestReport = (clQuestReport)br.GetReadObject(id);
                else
                {
                    // A name that yields no clQuestReport leaves the field null, with no id
                    // recorded.
                    obj.QuestReport = ClassCreator.Create(br.ReadString()) as clQuestReport;
                    if(obj.QuestReport != null)
                    {
                        br.AddToReadObject(id, obj.QuestReport);
                        obj.QuestReport.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // FogReport keys are stCoordinate structs read inline, each followed by a 4-byte
            // value.
            ReadField[Utils.GetHash("FogReport", "Dictionary<stCoordinate,int>")] = ReadField[Utils.GetHash(2847175587403211597L, 1L)] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.FogReport = null;
                else
                {
                    // Lookups in this dictionary rely on stCoordinate's Equals and GetHashCode.
                    // Two coordinates that compare equal collapse into one entry.
                    obj.FogReport = new Dictionary<stCoordinate, int>();
                    for (int i = 0; i < cnt; i++)
                    {
                        stCoordinate key = stCoordinate.DeserializeObjectVersionSafe(br);
                        int value = br.ReadInt32();
                        // The indexer keeps the last value for a repeated coordinate. Example:
                        // entries (1,2)->3 and then (1,2)->8 leave a single key mapped to 8.
                        obj.FogReport[key] = value;
                    }
                }
            };
            // SuccessProbability is an untagged integer with no range check in this reader.
            ReadField[Utils.GetHash("SuccessProbability", "int")] = ReadField[Utils.GetHash(6107761831372385982L, 1L)] = (br, obj) => { obj.SuccessProbability = br.ReadInt32(); };
            // GainBonus is read bare, like the other integer fields.
            ReadField[Utils.GetHash("GainBonus", "int")] = ReadField[Utils.GetHash(4810725138863249579L, 1L)] = (br, obj) => { obj.GainBonus = br.ReadInt32(); };
            // Spells is a list of tagged clSpellData references. Spell data held in StaticObjects
            // arrives as shared instances, not copies.
            ReadField[Utils.GetHash("Spells", "List<clSpellData>")] = ReadField[Utils.GetHash(6271355468050590223L, 3098980154970595590L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // -1 gives null; a count of 0 gives an empty list.
                if (cnt == -1) obj.Spells = null;
                else
                {
                    obj.Spells = new List<clSpellData>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.Spells.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.Spells.Add((clSpellData)ClassCreator.StaticObjects[key]);
                            else		
                                obj.Spells.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Spells.Add((clSpellData)br.GetReadObject(id));
                        else
                        {
                            // A new spell entry is created only for an id not seen before in this
                            // reader.
                            clSpellData val_Spells = ClassCreator.Create(br.ReadString()) as clSpellData;
                            if(val_Spells != null)
                            {
                                // The spell is registered first so that its own nested fields can
                                // refer back to it.
                                br.AddToReadObject(id, val_Spells);
                                val_Spells.DeserializeBinVersionSafe(br);
                            }
                            obj.Spells.Add(val_Spells);
                        }
                    }
                }
            };
            // ItemEffects reads clItemEffect elements with the same four-way tag, so an effect may
            // reappear by id alone.
            ReadField[Utils.GetHash("ItemEffects", "List<clItemEffect>")] = ReadField[Utils.GetHash(1725717453910727602L, 8047126345563571323L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // Only the -1 count leaves ItemEffects null.
                if (cnt == -1) obj.ItemEffects = null;
                else
                {
                    obj.ItemEffects = new List<clItemEffect>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.ItemEffects.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.ItemEffects.Add((clItemEffect)ClassCreator.StaticObjects[key]);
                            else		
                                obj.ItemEffects.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.ItemEffects.Add((clItemEffect)br.GetReadObject(id));
                        else
                        {
                            // If the name in the stream is not a clItemEffect, a null entry is
                            // stored and the loop carries on.
                            clItemEffect val_ItemEffects = ClassCreator.Create(br.ReadString()) as clItemEffect;
                            if(val_ItemEffects != null)
                            {
                                br.AddToReadObject(id, val_ItemEffects);
                                val_ItemEffects.DeserializeBinVersionSafe(br);
                            }
                            obj.ItemEffects.Add(val_ItemEffects);
                        }
                    }
                }
            };
            // LocationList holds clLocation references. Any location already read through Location
            // or another list comes back as the same object when its id repeats.
            ReadField[Utils.GetHash("LocationList", "List<clLocation>")] = ReadField[Utils.GetHash(4832058488014486110L, 8233199136616433080L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // A count of -1 sets LocationList to null rather than leaving the old list in
                // place.
                if (cnt == -1) obj.LocationList = null;
                else
                {
                    obj.LocationList = new List<clLocation>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.LocationList.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.LocationList.Add((clLocation)ClassCreator.StaticObjects[key]);
                            else		
                                obj.LocationList.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.LocationList.Add((clLocation)br.GetReadObject(id));
                        else
                        {
                            // A location seen for the first time is created from its type name and
                            // then filled.
                            clLocation val_LocationList = ClassCreator.Create(br.ReadString()) as clLocation;
                            if(val_LocationList != null)
                            {
                                // Registering here makes later tags such as those in
                                // DiscoveredLocations resolve to this instance.
                                br.AddToReadObject(id, val_LocationList);
                                val_LocationList.DeserializeBinVersionSafe(br);
                            }
                            obj.LocationList.Add(val_LocationList);
                        }
                    }
                }
            };
            // MageTime, MageTimeUsed and Footwalk are bare integers. Nothing here relates
            // MageTimeUsed to MageTime.
            ReadField[Utils.GetHash("MageTime", "int")] = ReadField[Utils.GetHash(8571162713227844925L, 1L)] = (br, obj) => { obj.MageTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("MageTimeUsed", "int")] = ReadField[Utils.GetHash(1149230673937358458L, 1L)] = (br, obj) => { obj.MageTimeUsed = br.ReadInt32(); };
            ReadField[Utils.GetHash("Footwalk", "int")] = ReadField[Utils.GetHash(3330615766457621076L, 1L)] = (br, obj) => { obj.Footwalk = br.ReadInt32(); };
            // TimeSkip reads a tagged list of clTimeSkip objects. Null entries keep their
            // positions in the list.
            ReadField[Utils.GetHash("TimeSkip", "List<clTimeSkip>")] = ReadField[Utils.GetHash(7203997391211964152L, 5762844289424199554L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // -1 gives null; a count of 0 gives an empty list.
                if (cnt == -1) obj.TimeSkip = null;
                else
                {
                    obj.TimeSkip = new List<clTimeSkip>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.TimeSkip.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.TimeSkip.Add((clTimeSkip)ClassCreator.StaticObjects[key]);
                            else		
                                obj.TimeSkip.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.TimeSkip.Add((clTimeSkip)br.GetReadObject(id));
                        else
                        {
                            // The concrete time-skip type comes from the string after the tag.
                            clTimeSkip val_TimeSkip = ClassCreator.Create(br.ReadString()) as clTimeSkip;
                            if(val_TimeSkip != null)
                            {
                                // The id is recorded before the body is read.
                                br.AddToReadObject(id, val_TimeSkip);
                                val_TimeSkip.DeserializeBinVersionSafe(br);
                            }
                            obj.TimeSkip.Add(val_TimeSkip);
                        }
                    }
                }
            };
            // CurrentBattle is one tagged reference. A -1 tag records that there is no battle.
            ReadField[Utils.GetHash("CurrentBattle", "clBattle")] = ReadField[Utils.GetHash(1373227163863907866L, 1033467082257533666L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.CurrentBattle = null;
                else if (id == -2)
                {
                    // A -2 tag binds the quest to a battle kept in StaticObjects, provided its key
                    // is found there.
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.CurrentBattle = (clBattle)ClassCreator.StaticObjects[key];
                    else		
                        obj.CurrentBattle = null;
                }
                else if (br.ContainReadObject(id))
                    obj.CurrentBattle = (clBattle)br.GetReadObject(id);
                else
                {
                    // A new battle is created from the type name, registered, and then filled. A
                    // battle that refers back to itself by id inside its own body gets this
                    // instance.
                    obj.CurrentBattle = ClassCreator.Create(br.ReadString()) as clBattle;
                    if(obj.CurrentBattle != null)
                    {
                        br.AddToReadObject(id, obj.CurrentBattle);
                        obj.CurrentBattle.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Knowledge reads a tagged list of clKnowledgeType. Entries that come from
            // StaticObjects are shared with every other holder of that key.
            ReadField[Utils.GetHash("Knowledge", "List<clKnowledgeType>")] = ReadField[Utils.GetHash(6275743750619082759L, 5206769749451363097L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // A count of -1 gives null; otherwise a new list replaces the old one.
                if (cnt == -1) obj.Knowledge = null;
                else
                {
                    obj.Knowledge = new List<clKnowledgeType>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.Knowledge.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.Knowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[key]);
                            else		
                                obj.Knowledge.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Knowledge.Add((clKnowledgeType)br.GetReadObject(id));
                        else
                        {
                            // The as-cast yields null for a name that is not a clKnowledgeType,
                            // and that null is still added to its slot.
                            clKnowledgeType val_Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
                            if(val_Knowledge != null)
                            {
                                br.AddToReadObject(id, val_Knowledge);
                                val_Knowledge.DeserializeBinVersionSafe(br);
                            }
                            obj.Knowledge.Add(val_Knowledge);
                        }
                    }
                }
            };
            // DiscoveredLocations uses the same clLocation element rules as LocationList, so the
            // two lists can hold the same instances.
            ReadField[Utils.GetHash("DiscoveredLocations", "List<clLocation>")] = ReadField[Utils.GetHash(6789069135080218990L, 8233199136616433080L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // -1 yields null; a count of 0 yields an empty list.
                if (cnt == -1) obj.DiscoveredLocations = null;
                else
                {
                    obj.DiscoveredLocations = new List<clLocation>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        if (id == -1)
                            obj.DiscoveredLocations.Add(null);
                        else if (id == -2)
                        {
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.DiscoveredLocations.Add((clLocation)ClassCreator.StaticObjects[key]);
                            else		
                                obj.DiscoveredLocations.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.DiscoveredLocations.Add((clLocation)br.GetReadObject(id));
                        else
                        {
                            // Only an unseen id reaches this branch, so a type name is read here
                            // and nowhere else for that id.
                            clLocation val_DiscoveredLocations = ClassCreator.Create(br.ReadString()) as clLocation;
                            if(val_DiscoveredLocations != null)
                            {
                                br.AddToReadObject(id, val_DiscoveredLocations);
                                val_DiscoveredLocations.DeserializeBinVersionSafe(br);
                            }
                            obj.DiscoveredLocations.Add(val_DiscoveredLocations);
                        }
                    }
                }
            };
            // DangerKnowledge reads, for each entry, an 8-byte key followed by a tagged
            // clEventList value. Example: a count of 1, key 42, tag -1 stores the key 42 with a
            // null value; a count of 1, key 42, tag 3 seen earlier stores 42 mapped to that
            // existing list.
            ReadField[Utils.GetHash("DangerKnowledge", "Dictionary<long,clEventList>")] = ReadField[Utils.GetHash(5424364344715044726L, 2012485518755485157L)] = (br, obj) =>
            {
                int id = 0;
                int cnt = br.ReadInt32();
                // A count of -1 sets the dictionary to null. Zero gives an empty dictionary.
                if (cnt == -1) obj.DangerKnowledge = null;
                else
                {
                    obj.DangerKnowledge = new Dictionary<long, clEventList>();
                    for (int i = 0; i < cnt; i++)
                    {
                        // The entry key is read before the value's tag, so a maintainer changing
                        // the writer must keep the key first.
                        long key = br.ReadInt64();
                        id = br.ReadInt32();
                        // The value is assigned on every branch below before it is stored. The
                        // compiler's definite-assignment rule requires this for the indexer call
                        // that follows.
                        clEventList value_DangerKnowledge;
                        if (id == -1)
                            value_DangerKnowledge = null;
                        else if (id == -2)
                        {
                            // A separate key2 keeps the StaticObjects key apart from the
                            // dictionary key held in key. Reusing key would store the entry under
                            // the wrong key.
                            long key2 = br.ReadInt64();
                            if (key2 != 0 && ClassCreator.StaticObjects.ContainsKey(key2))
                                value_DangerKnowledge = (clEventList)ClassCreator.StaticObjects[key2];
                            else		
                                value_DangerKnowledge = null;
                        }
                        else if (br.ContainReadObject(id))
                            value_DangerKnowledge = (clEventList)br.GetReadObject(id);
                        else
                        {
                            // A clEventList that cannot be created leaves a null value, and that
                            // null is still stored under its key.
                            value_DangerKnowledge = ClassCreator.Create(br.ReadString()) as clEventList;
                            if(value_DangerKnowledge != null)
                            {
                                // Registration before the nested read lets event lists refer back
                                // to themselves by id.
                                br.AddToReadObject(id, value_DangerKnowledge);
                                value_DangerKnowledge.DeserializeBinVersionSafe(br);
                            }
                        }
                        // The indexer stores the pair even when the value is null, and a repeated
                        // key keeps the later value.
                        obj.DangerKnowledge[key] = value_DangerKnowledge;
                    }
                }
            };
            // PathLocations reads, for each entry, a 4-byte key and then an stLocationList struct
            // read inline, with no tag and no back-references.
            ReadField[Utils.GetHash("PathLocations", "Dictionary<int,stLocationList>")] = ReadField[Utils.GetHash(4847530371849709508L, 1676370931754929339L)] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                // -1 gives null; a count of 0 gives an empty dictionary.
                if (cnt == -1) obj.PathLocations = null;
                else
                {
                    obj.PathLocations = new Dictionary<int, stLocationList>();
                    for (int i = 0; i < cnt; i++)
                    {
                        int key = br.ReadInt32();
                        stLocationList value = stLocationList.DeserializeObjectVersionSafe(br);
                        // Each value is a struct copy. A repeated key overwrites the earlier
                        // struct.
                        obj.PathLocations[key] = value;
                    }
                }
            };
            // HappenedEvents has the same layout as CharProgress: an 8-byte key, a 4-byte value,
            // and the last value wins for a repeated key.
            ReadField[Utils.GetHash("HappenedEvents", "Dictionary<long,int>")] = ReadField[Utils.GetHash(3695052511578015891L, 1L)] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                // A count of -1 leaves HappenedEvents null, while 0 builds an empty dictionary.
                if (cnt == -1) obj.HappenedEvents = null;
                else
                {
                    obj.HappenedEvents = new Dictionary<long, int>();
                    for (int i = 0; i < cnt; i++)
                    {
                        long key = br.ReadInt64();
                        int value = br.ReadInt32();
                        // Example: pairs (7,1), (8,2) and (7,5) give two entries, 7 mapped to 5
                        // and 8 mapped to 2.
                        obj.HappenedEvents[key] = value;
                    }
                }
            };
            // Fake is one untagged boolean.
            ReadField[Utils.GetHash("Fake", "bool")] = ReadField[Utils.GetHash(6292451857256852638L, 3L)] = (br, obj) => { obj.Fake = br.ReadBool(); };
            // EffectSystem is a tagged single reference. Sharing by id or by a StaticObjects key
            // gives several owners one effect system.
            ReadField[Utils.GetHash("EffectSystem", "clEffectSystem")] = ReadField[Utils.GetHash(4000344488530259859L, 3352071365427119079L)] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.EffectSystem = null;
                else if (id == -2)
                {
                    // The key is read only after a -2 tag. A missing or zero key gives a null
                    // EffectSystem.
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.EffectSystem = (clEffectSystem)ClassCreator.StaticObjects[key];
                    else		
                        obj.EffectSystem = null;
                }
                else if (br.ContainReadObject(id))
                    obj.EffectSystem = (clEffectSystem)br.GetReadObject(id);
                else
                {
                    // The created object's concrete type comes from the stream's type name, and
                    // the as-cast accepts subclasses of clEffectSystem.
                    obj.EffectSystem = ClassCreator.Create(br.ReadString()) as clEffectSystem;
                    if(obj.EffectSystem != null)
                    {
                        // Registering before DeserializeBinVersionSafe lets effects inside the
                        // system refer back to it by id.
                        br.AddToReadObject(id, obj.EffectSystem);
                        obj.EffectSystem.DeserializeBinVersionSafe(br);
                    }
                }
            };


        }
    }
}
