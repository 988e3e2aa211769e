using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Builds the table of field readers once per type. Each key is the hash of a field's name
        /// together with its declared type name. Changing either the name or the type gives a new
        /// key, so stored data saved under the old pair no longer matches this reader. The order of
        /// registration has no effect on reading; the stream decides the order.
        /// </summary>
        static clQuest()
        {
            ReadField = new Dictionary<string, DReadclQuestField>();
            // Plain value fields are read straight from the stream with no null marker. The writer
            // must emit exactly one Int64 here, or every later field will be misaligned.
            ReadField[Utils.GetHash("ID", "long")] = (br, obj) => { obj.ID = br.ReadInt64(); };
            // A list of references. It starts with an Int32 count, where -1 means the list itself
            // is null and 0 means an empty list. Each element then starts with its own Int32
            // marker.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // Only -1 means null. Any other negative count skips the loop and leaves an empty
                // list.
                if (cnt == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        id = br.ReadInt32();
                        // Element marker -1 stores a null entry. This keeps list positions aligned
                        // with the saved list.
                        if (id == -1)
                            obj.AbItems.Add(null);
                        else if (id == -2)
                        {
                            // Marker -2 means a shared static object identified by an Int64 key. A
                            // key of 0, or one not present in ClassCreator.StaticObjects, yields
                            // null instead of throwing. The entry still takes up one slot.
                            long key = br.ReadInt64();
                            if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[key]);
                            else		
                                obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(id));
                        else
                        {
                            // A new object follows: a type name string, then its body. If the name
                            // does not produce a clAbilityItem, the entry becomes null.
                            clAbilityItem val_AbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if(val_AbItems != null)
                            {
                                // The object is registered under its id before its body is read. A
                                // reference back to the same id that appears inside the body then
                                // resolves to this instance instead of creating a copy, which is
                                // how cycles and shared objects survive the round trip.
                                br.AddToReadObject(id, val_AbItems);
                                val_AbItems.DeserializeBinVersionSafe(br);
                            }
                            // The entry is added even when creation failed, so the element count
                            // stays equal to the stored count.
                            obj.AbItems.Add(val_AbItems);
                        }
                    }
                }
            };
            // A single reference uses the same marker scheme as a list element: -1 null, -2 static
            // key, a known id, or a new object. A marker of 0 or above that has already been read
            // returns the shared instance.
            ReadField[Utils.GetHash("QuestType", "clQuestType")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.QuestType = null;
                else if (id == -2)
                {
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
                    obj.QuestType = ClassCreator.Create(br.ReadString()) as clQuestType;
                    if(obj.QuestType != null)
                    {
                        // Registration must come before DeserializeBinVersionSafe, for the same
                        // reason as in the list readers: nested references to this id must find
                        // this instance.
                        br.AddToReadObject(id, obj.QuestType);
                        obj.QuestType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("State", "clQuestState")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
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
                    obj.State = ClassCreator.Create(br.ReadString()) as clQuestState;
                    if(obj.State != null)
                    {
                        br.AddToReadObject(id, obj.State);
                        obj.State.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("Location", "clLocation")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.Location = null;
                else if (id == -2)
                {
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
                    obj.Location = ClassCreator.Create(br.ReadString()) as clLocation;
                    if(obj.Location != null)
                    {
                        br.AddToReadObject(id, obj.Location);
                        obj.Location.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Goal is declared as BaseObject, so any registered or created object deriving from
            // BaseObject is accepted here.
            ReadField[Utils.GetHash("Goal", "BaseObject")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.Goal = null;
                else if (id == -2)
                {
                    long key = br.ReadInt64();
                    if (key != 0 && ClassCreator.StaticObjects.ContainsKey(key))
                        obj.Goal = (BaseObject)ClassCreator.StaticObjects[key];
                    else		
                        obj.Goal = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Goal = (BaseObject)br.GetReadObject(id);
                else
                {
                    obj.Goal = ClassCreator.Create(br.ReadString()) as BaseObject;
                    if(obj.Goal != null)
                    {
                        br.AddToReadObject(id, obj.Goal);
                        obj.Goal.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("GoalValue", "int")] = (br, obj) => { obj.GoalValue = br.ReadInt32(); };
            ReadField[Utils.GetHash("Priority", "int")] = (br, obj) => { obj.Priority = br.ReadInt32(); };
            ReadField[Utils.GetHash("Permanent", "bool")] = (br, obj) => { obj.Permanent = br.ReadBool(); };
            // Group1, Group2 and StartGroup read independently. A character saved in more than one
            // of them is stored once and comes back as the same instance in each list, through the
            // read-object table.
            ReadField[Utils.GetHash("Group1", "List<clCharacter>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1) obj.Group1 = null;
                else
                {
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
                            clCharacter val_Group1 = ClassCreator.Create(br.ReadString()) as clCharacter;
                            if(val_Group1 != null)
                            {
                                br.AddToReadObject(id, val_Group1);
                                val_Group1.DeserializeBinVersionSafe(br);
                            }
                            obj.Group1.Add(val_Group1);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("Group2", "List<clCharacter>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
            ReadField[Utils.GetHash("StartGroup", "List<clCharacter>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
            // The counts are stored values of their own. They are not derived from the group lists
            // read above.
            ReadField[Utils.GetHash("Group1Count", "int")] = (br, obj) => { obj.Group1Count = br.ReadInt32(); };
            ReadField[Utils.GetHash("Group2Count", "int")] = (br, obj) => { obj.Group2Count = br.ReadInt32(); };
            ReadField[Utils.GetHash("Group1First", "bool")] = (br, obj) => { obj.Group1First = br.ReadBool(); };
            // Items is rebuilt as a clList<clItem>, not a List. The null and -2 rules are the same
            // as in the other list readers.
            ReadField[Utils.GetHash("Items", "clList<clItem>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1) obj.Items = null;
                else
                {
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
                            clItem val_Items = ClassCreator.Create(br.ReadString()) as clItem;
                            if(val_Items != null)
                            {
                                br.AddToReadObject(id, val_Items);
                                val_Items.DeserializeBinVersionSafe(br);
                            }
                            obj.Items.Add(val_Items);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("StartItems", "List<clItemsNeeded>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
                            clItemsNeeded val_StartItems = ClassCreator.Create(br.ReadString()) as clItemsNeeded;
                            if(val_StartItems != null)
                            {
                                br.AddToReadObject(id, val_StartItems);
                                val_StartItems.DeserializeBinVersionSafe(br);
                            }
                            obj.StartItems.Add(val_StartItems);
                        }
                    }
                }
            };
            // A coordinate is read inline through its own version-safe reader. It has no null
            // marker or reference id, so two equal coordinates are never shared.
            ReadField[Utils.GetHash("CurrentPosition", "stCoordinate")] = (br, obj) =>
            {
                obj.CurrentPosition = stCoordinate.DeserializeObjectVersionSafe(br);
            };
            // Path uses the same -1 null convention as the lists, but it is an array sized from
            // the count. A count below -1 makes the array allocation throw OverflowException. A
            // count of 0 gives an empty array.
            ReadField[Utils.GetHash("Path", "stCoordinate[]")] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.Path = null;
                else
                {
                    obj.Path = new stCoordinate[cnt];
                    for (int i = 0; i < cnt; i++)
                    {
                        obj.Path[i] = stCoordinate.DeserializeObjectVersionSafe(br);
                    }
                }
            };
            // A dictionary is stored as an Int32 count followed by key and value pairs, with -1
            // meaning null. Assigning through the indexer means a duplicated key keeps the last
            // value instead of throwing. For example, pairs (5,1) and (5,3) leave CharProgress[5]
            // equal to 3.
            ReadField[Utils.GetHash("CharProgress", "Dictionary<long,int>")] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.CharProgress = null;
                else
                {
                    obj.CharProgress = new Dictionary<long, int>();
                    for (int i = 0; i < cnt; i++)
                    {
                        long key = br.ReadInt64();
                        int value = br.ReadInt32();
                        obj.CharProgress[key] = value;
                    }
                }
            };
            ReadField[Utils.GetHash("Progress", "int")] = (br, obj) => { obj.Progress = br.ReadInt32(); };
            ReadField[Utils.GetHash("WorkCount", "int")] = (br, obj) => { obj.WorkCount = br.ReadInt32(); };
            ReadField[Utils.GetHash("MoveForward", "bool")] = (br, obj) => { obj.MoveForward = br.ReadBool(); };
            ReadField[Utils.GetHash("TravelTime", "int")] = (br, obj) => { obj.TravelTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("WorkTime", "int")] = (br, obj) => { obj.WorkTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("StartTime", "int")] = (br, obj) => { obj.StartTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("EndTime", "int")] = (br, obj) => { obj.EndTime = br.ReadInt32(); };
            // Aggro and Pathfinding are both clQuestRules. If both carry the same id, they resolve
            // to one shared instance.
            ReadField[Utils.GetHash("Aggro", "clQuestRules")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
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
                    obj.Aggro = ClassCreator.Create(br.ReadString()) as clQuestRules;
                    if(obj.Aggro != null)
                    {
                        br.AddToReadObject(id, obj.Aggro);
                        obj.Aggro.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("Pathfinding", "clQuestRules")] = (br, obj) =>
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
                    obj.Pathfinding = ClassCreator.Create(br.ReadString()) as clQuestRules;
                    if(obj.Pathfinding != null)
                    {
                        br.AddToReadObject(id, obj.Pathfinding);
                        obj.Pathfinding.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("DangerPredict", "int")] = (br, obj) => { obj.DangerPredict = br.ReadInt32(); };
            ReadField[Utils.GetHash("SuccessPredict", "int")] = (br, obj) => { obj.SuccessPredict = br.ReadInt32(); };
            ReadField[Utils.GetHash("GameLog", "clGameLog")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.GameLog = null;
                else if (id == -2)
                {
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
                    obj.GameLog = ClassCreator.Create(br.ReadString()) as clGameLog;
                    if(obj.GameLog != null)
                    {
                        br.AddToReadObject(id, obj.GameLog);
                        obj.GameLog.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("QuestReport", "clQuestReport")] = (br, obj) =>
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
                    obj.QuestReport = ClassCreator.Create(br.ReadString()) as clQuestReport;
                    if(obj.QuestReport != null)
                    {
                        br.AddToReadObject(id, obj.QuestReport);
                        obj.QuestReport.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Coordinate keys are matched by stCoordinate equality. Two saved entries that compare
            // equal collapse into one, and the later value wins.
            ReadField[Utils.GetHash("FogReport", "Dictionary<stCoordinate,int>")] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.FogReport = null;
                else
                {
                    obj.FogReport = new Dictionary<stCoordinate, int>();
                    for (int i = 0; i < cnt; i++)
                    {
                        stCoordinate key = stCoordinate.DeserializeObjectVersionSafe(br);
                        int value = br.ReadInt32();
                        obj.FogReport[key] = value;
                    }
                }
            };
            ReadField[Utils.GetHash("SuccessProbability", "int")] = (br, obj) => { obj.SuccessProbability = br.ReadInt32(); };
            ReadField[Utils.GetHash("GainBonus", "int")] = (br, obj) => { obj.GainBonus = br.ReadInt32(); };
            ReadField[Utils.GetHash("Spells", "List<clSpellData>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
                            clSpellData val_Spells = ClassCreator.Create(br.ReadString()) as clSpellData;
                            if(val_Spells != null)
                            {
                                br.AddToReadObject(id, val_Spells);
                                val_Spells.DeserializeBinVersionSafe(br);
                            }
                            obj.Spells.Add(val_Spells);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("ItemEffects", "List<clItemEffect>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
            ReadField[Utils.GetHash("LocationList", "List<clLocation>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
                            clLocation val_LocationList = ClassCreator.Create(br.ReadString()) as clLocation;
                            if(val_LocationList != null)
                            {
                                br.AddToReadObject(id, val_LocationList);
                                val_LocationList.DeserializeBinVersionSafe(br);
                            }
                            obj.LocationList.Add(val_LocationList);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("MageTime", "int")] = (br, obj) => { obj.MageTime = br.ReadInt32(); };
            ReadField[Utils.GetHash("MageTimeUsed", "int")] = (br, obj) => { obj.MageTimeUsed = br.ReadInt32(); };
            ReadField[Utils.GetHash("Footwalk", "int")] = (br, obj) => { obj.Footwalk = br.ReadInt32(); };
            ReadField[Utils.GetHash("TimeSkip", "List<clTimeSkip>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
                            clTimeSkip val_TimeSkip = ClassCreator.Create(br.ReadString()) as clTimeSkip;
                            if(val_TimeSkip != null)
                            {
                                br.AddToReadObject(id, val_TimeSkip);
                                val_TimeSkip.DeserializeBinVersionSafe(br);
                            }
                            obj.TimeSkip.Add(val_TimeSkip);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("CurrentBattle", "clBattle")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.CurrentBattle = null;
                else if (id == -2)
                {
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
                    obj.CurrentBattle = ClassCreator.Create(br.ReadString()) as clBattle;
                    if(obj.CurrentBattle != null)
                    {
                        br.AddToReadObject(id, obj.CurrentBattle);
                        obj.CurrentBattle.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("Knowledge", "List<clKnowledgeType>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
            ReadField[Utils.GetHash("DiscoveredLocations", "List<clLocation>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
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
            // Each entry stores its Int64 dictionary key first and then a reference marker for the
            // value. The value follows the same -1, -2, known-id or new-object rules as the other
            // references.
            ReadField[Utils.GetHash("DangerKnowledge", "Dictionary<long,clEventList>")] = (br, obj) =>
            {
                int id = 0;
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.DangerKnowledge = null;
                else
                {
                    obj.DangerKnowledge = new Dictionary<long, clEventList>();
                    for (int i = 0; i < cnt; i++)
                    {
                        long key = br.ReadInt64();
                        id = br.ReadInt32();
                        clEventList value_DangerKnowledge;
                        if (id == -1)
                            value_DangerKnowledge = null;
                        else if (id == -2)
                        {
                            // This is a separate variable from the dictionary key above. The -2
                            // lookup reads a second Int64 that identifies the static object, not
                            // the entry.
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
                            value_DangerKnowledge = ClassCreator.Create(br.ReadString()) as clEventList;
                            if(value_DangerKnowledge != null)
                            {
                                br.AddToReadObject(id, value_DangerKnowledge);
                                value_DangerKnowledge.DeserializeBinVersionSafe(br);
                            }
                        }
                        // A null value is stored under the key rather than skipped, so the key set
                        // matches the saved one.
                        obj.DangerKnowledge[key] = value_DangerKnowledge;
                    }
                }
            };
            // Values are read inline through stLocationList's own reader, with no reference
            // marker. Keys are Int32 here, unlike the Int64 keys of the other dictionaries.
            ReadField[Utils.GetHash("PathLocations", "Dictionary<int,stLocationList>")] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.PathLocations = null;
                else
                {
                    obj.PathLocations = new Dictionary<int, stLocationList>();
                    for (int i = 0; i < cnt; i++)
                    {
                        int key = br.ReadInt32();
                        stLocationList value = stLocationList.DeserializeObjectVersionSafe(br);
                        obj.PathLocations[key] = value;
                    }
                }
            };
            // Same layout as CharProgress: the count, then Int64 key and Int32 value pairs, and
            // duplicates overwrite.
            ReadField[Utils.GetHash("HappenedEvents", "Dictionary<long,int>")] = (br, obj) =>
            {
                int cnt = br.ReadInt32();
                if (cnt == -1) obj.HappenedEvents = null;
                else
                {
                    obj.HappenedEvents = new Dictionary<long, int>();
                    for (int i = 0; i < cnt; i++)
                    {
                        long key = br.ReadInt64();
                        int value = br.ReadInt32();
                        obj.HappenedEvents[key] = value;
                    }
                }
            };
            ReadField[Utils.GetHash("Fake", "bool")] = (br, obj) => { obj.Fake = br.ReadBool(); };
            // The last reader registered. New fields can be added anywhere in the table, because
            // lookup is by hashed name and type, not by position.
            ReadField[Utils.GetHash("EffectSystem", "clEffectSystem")] = (br, obj) =>
            {
                int id = 0;
                id = br.ReadInt32();
                if (id == -1)
                    obj.EffectSystem = null;
                else if (id == -2)
                {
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
                    obj.EffectSystem = ClassCreator.Create(br.ReadString()) as clEffectSystem;
                    if(obj.EffectSystem != null)
                    {
                        br.AddToReadObject(id, obj.EffectSystem);
                        obj.EffectSystem.DeserializeBinVersionSafe(br);
                    }
                }
            };


        }
    }
}
