/*
 * Sets the starting values of the SM static fields listed here and fills ReadField with a reader
 * delegate for each of them, so each field can be restored from a binary stream. Each delegate is
 * stored under two keys: a hash of the field's name and type text, and a hash of a pair of fixed
 * numbers. Object-valued entries share one encoding: an Int32 marker where -1 means null, -2 means
 * a shared object looked up by an Int64 id in ClassCreator.StaticObjects, and any other value is
 * an index into br's table of objects already read. An index not yet in that table is followed by
 * a type name, from which ClassCreator.Create builds the object; the object is registered under
 * the index before its own fields are read, so later references to that index get the same
 * instance. Lists, arrays and dictionaries are prefixed with an Int32 count, and a count of -1
 * restores a null collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace LogicEngine
{
    public static partial class SM
    {
        //========================================================================
        static SM()
        {

            // The static constructor runs once, before SM is first used. Any field whose reader in
            // ReadField never runs keeps the value set here. A reader that does run replaces the
            // field's value outright and never merges into it.
            Game = null;
            bActive=false;
            // Collections start empty rather than null, so code that touches them before any load
            // can still enumerate them. A stored count of -1 later sets them to null.
            Characters = new clList<clCharacter>();
            Dead = new clList<clCharacter>();
            Mage = null;
            Quests = new clList<clQuest>();
            // OldQuests and CallLocations use the standard List<T>, while the other lists use
            // clList<T>. Each reader below builds the same collection type that its field starts
            // with.
            OldQuests = new List<clQuest>();
            Items = new clList<clItem>();
            Rituals = new clList<clRitual>();
            Time = 0;
            Map = null;
            // Schedules start as zero-length arrays, not null. Their readers allocate a new array
            // sized by the stored count instead of reusing these.
            StudentSchedule = new clTaskType[0];
            MageSchedule = new clTask[0];
            QuestSchedule = new clTaskType[0];
            DefaultSchedule = new clTaskType[0];
            Idlers = new clList<clCharacter>();
            // These dictionaries are keyed by a long. Their readers fill them with the indexer, so
            // a key that repeats in the stream keeps only its last value.
            Knowledge = new Dictionary<long, clKnowledge>();
            DangerKnowledge = new Dictionary<long, clEventList>();
            Ingredients = new Dictionary<long, clIngredientList>();
            // The call counters, like Time, start at zero and are each restored by a single Int32
            // read with no null marker.
            CallDeposit = 0;
            CallToday = 0;
            CallsAccepted = 0;
            CallLocations = new List<clRollObj>();
            GameLog = new clGameLog();
            // Mode is the only integer field here that starts at a non-zero value.
            Mode = 1;
            HospitalLog = new clList<clHospitalLog>();
            BookKnowledge = new Dictionary<long, clKnowledgeList>();
            // Settings and Spire, like Game, Mage and Map, start null and stay null until their
            // readers supply an object.
            Settings = null;
            Spire = null;


            // The chained assignment stores one delegate under both keys, so a stream tagged with
            // either key reaches this reader. br is the reader passed in, and the lambda writes
            // straight into the static field.
            ReadField[Utils.GetHash("Game", "Game")] = ReadField[Utils.GetHash(7717696685811875617L, 6276544531937014241L)] = (br) =>
            {
                int num = 0;

                // The marker decides the rest of the layout. Nothing follows -1, an eight-byte id
                // follows -2, and any other value is followed by a type name and body only when
                // that index has not yet been seen by br.
                num = br.ReadInt32();

                if (num == -1)
                    Game = null;
                else if (num == -2)
                {
                    // Example: marker -2 followed by id 0 leaves Game null without any lookup.
                    // Marker -2 followed by an id present in StaticObjects reuses that shared
                    // object, and no body is read for it.
                    long id = br.ReadInt64();
                    // The explicit cast that follows throws InvalidCastException if the object
                    // stored under that id is not a Game. The index branch below casts the same
                    // way.
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Game = (LogicEngine.Game)ClassCreator.StaticObjects[id];
                    else
                        Game = null;
                }
                else if (br.ContainReadObject(num))
                    Game = (LogicEngine.Game)br.GetReadObject(num);
                else
                {
                    // The type name read here picks the concrete class. The as-cast turns a null
                    // result from Create, or an object of an unrelated type, into null. In that
                    // case no body is read and Game stays null.
                    Game = ClassCreator.Create(br.ReadString()) as LogicEngine.Game;
                    if (Game != null)
                    {
                        // Registration must come before DeserializeBinVersionSafe. If the object's
                        // own fields refer back to index num, ContainReadObject already finds it
                        // and returns this instance instead of building a second one.
                        br.AddToReadObject(num, Game);
                        // The object reads its own fields from the same stream, which advances br
                        // past its body before the next field reader runs.
                        Game.DeserializeBinVersionSafe(br);
                    }
                }
            };

            // Value fields carry no marker, so the reader is a single typed read.
            ReadField[Utils.GetHash("bActive", "bool")] = ReadField[Utils.GetHash(721410876504842092L, 3L)] = (br) =>
            {

                bActive = br.ReadBool();

            };

            // List reader: an Int32 count, then one marker-encoded entry per element. Each entry
            // uses the same four cases as the single-object reader for Game.
            ReadField[Utils.GetHash("Characters", "clList<clCharacter>")] = ReadField[Utils.GetHash(8269214912650136424L, 8503402090408999174L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                // A count of -1 means the list itself was null. A count of zero gives an empty
                // list, and any other negative count also gives an empty list because the loop
                // never runs.
                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    Characters = null;
                else
                {
                    // A fresh list replaces whatever Characters held, including the empty list
                    // from the defaults, so entries are never appended to old data.
                    Characters = new clList<clCharacter>();
                    for (int i = 0; i < countList2; i++)
                    {
                        // Worked example: count 3 with entries -1, then 5 plus a type name and
                        // body, then 5 again. The result is [null, X, X], and both X are one
                        // instance because index 5 was registered when it was first seen.
                        num = br.ReadInt32();
                        if (num == -1)
                            Characters.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Characters.Add((LogicEngine.clCharacter)ClassCreator.StaticObjects[id]);
                            else
                                Characters.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            Characters.Add((LogicEngine.clCharacter)br.GetReadObject(num));
                        else
                        {
                            // Every branch adds exactly one element, even when Create gives null.
                            // The list length therefore always equals the stored count, and null
                            // entries keep their positions.
                            clCharacter item = ClassCreator.Create(br.ReadString()) as LogicEngine.clCharacter;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            Characters.Add(item);
                        }
                    }
                }

            };

            // Dead uses the same layout as Characters. br owns the object table, so an index
            // registered while reading another field through the same br resolves here to that
            // same character instance.
            ReadField[Utils.GetHash("Dead", "clList<clCharacter>")] = ReadField[Utils.GetHash(4804555652888574189L, 8503402090408999174L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    Dead = null;
                else
                {
                    Dead = new clList<clCharacter>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            Dead.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Dead.Add((LogicEngine.clCharacter)ClassCreator.StaticObjects[id]);
                            else
                                Dead.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            Dead.Add((LogicEngine.clCharacter)br.GetReadObject(num));
                        else
                        {
                            clCharacter item = ClassCreator.Create(br.ReadString()) as LogicEngine.clCharacter;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            Dead.Add(item);
                        }
                    }
                }

            };

            // Mage is a single character with the marker layout used for Game. The hard casts
            // require whatever the index or id resolves to to be a clCharacter.
            ReadField[Utils.GetHash("Mage", "clCharacter")] = ReadField[Utils.GetHash(3009247391533435257L, 8503402090408999174L)] = (br) =>
            {
                int num = 0;

                num = br.ReadInt32();

                if (num == -1)
                    Mage = null;
                else if (num == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Mage = (LogicEngine.clCharacter)ClassCreator.StaticObjects[id];
                    else
                        Mage = null;
                }
                else if (br.ContainReadObject(num))
                    Mage = (LogicEngine.clCharacter)br.GetReadObject(num);
                else
                {
                    Mage = ClassCreator.Create(br.ReadString()) as LogicEngine.clCharacter;
                    if (Mage != null)
                    {
                        br.AddToReadObject(num, Mage);
                        Mage.DeserializeBinVersionSafe(br);
                    }
                }
            };

            // Quests list: count-prefixed, with one marker entry per element. Null entries are
            // kept in place.
            ReadField[Utils.GetHash("Quests", "clList<clQuest>")] = ReadField[Utils.GetHash(4342082165530401566L, 4035837371337677624L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    Quests = null;
                else
                {
                    Quests = new clList<clQuest>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            Quests.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Quests.Add((LogicEngine.clQuest)ClassCreator.StaticObjects[id]);
                            else
                                Quests.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            Quests.Add((LogicEngine.clQuest)br.GetReadObject(num));
                        else
                        {
                            clQuest item = ClassCreator.Create(br.ReadString()) as LogicEngine.clQuest;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            Quests.Add(item);
                        }
                    }
                }

            };

            // OldQuests is read into a List<clQuest>. The explicit (clQuest)null casts do not
            // change the result, so the entries come out in the same form as the clList readers
            // produce.
            ReadField[Utils.GetHash("OldQuests", "List<clQuest>")] = ReadField[Utils.GetHash(8316535182115367151L, 4035837371337677624L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    OldQuests = null;
                else
                {
                    OldQuests = new List<clQuest>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            OldQuests.Add((LogicEngine.clQuest)null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                OldQuests.Add((LogicEngine.clQuest)ClassCreator.StaticObjects[id]);
                            else
                                OldQuests.Add((LogicEngine.clQuest)null);
                        }
                        else if (br.ContainReadObject(num))
                            OldQuests.Add((LogicEngine.clQuest)br.GetReadObject(num));
                        else
                        {
                            clQuest item = ClassCreator.Create(br.ReadString()) as LogicEngine.clQuest;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            OldQuests.Add(item);
                        }
                    }
                }

            };

            // Items list: same count-then-entries layout. An item shared with another field
            // resolves to one instance when its index is already registered with br.
            ReadField[Utils.GetHash("Items", "clList<clItem>")] = ReadField[Utils.GetHash(5062797204403635531L, 6521831278073530071L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    Items = null;
                else
                {
                    Items = new clList<clItem>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            Items.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Items.Add((LogicEngine.clItem)ClassCreator.StaticObjects[id]);
                            else
                                Items.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            Items.Add((LogicEngine.clItem)br.GetReadObject(num));
                        else
                        {
                            clItem item = ClassCreator.Create(br.ReadString()) as LogicEngine.clItem;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            Items.Add(item);
                        }
                    }
                }

            };

            // Rituals list: same layout as the other clList readers, with clRitual as the required
            // type for every resolved entry.
            ReadField[Utils.GetHash("Rituals", "clList<clRitual>")] = ReadField[Utils.GetHash(7147206566054424878L, 6426628601571141281L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    Rituals = null;
                else
                {
                    Rituals = new clList<clRitual>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            Rituals.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Rituals.Add((LogicEngine.clRitual)ClassCreator.StaticObjects[id]);
                            else
                                Rituals.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            Rituals.Add((LogicEngine.clRitual)br.GetReadObject(num));
                        else
                        {
                            clRitual item = ClassCreator.Create(br.ReadString()) as LogicEngine.clRitual;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            Rituals.Add(item);
                        }
                    }
                }

            };

            // Time is a bare Int32 with no null marker, so the stored value is applied as it is.
            ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(180890831072333352L, 1L)] = (br) =>
            {

                Time = br.ReadInt32();

            };

            // Map follows the single-object layout. On marker -1 the reader sets Map to null
            // explicitly, even though null is also its starting value.
            ReadField[Utils.GetHash("Map", "clMap")] = ReadField[Utils.GetHash(5495289634736339851L, 2540928363653119290L)] = (br) =>
            {
                int num = 0;

                num = br.ReadInt32();

                if (num == -1)
                    Map = null;
                else if (num == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Map = (LogicEngine.clMap)ClassCreator.StaticObjects[id];
                    else
                        Map = null;
                }
                else if (br.ContainReadObject(num))
                    Map = (LogicEngine.clMap)br.GetReadObject(num);
                else
                {
                    Map = ClassCreator.Create(br.ReadString()) as LogicEngine.clMap;
                    if (Map != null)
                    {
                        br.AddToReadObject(num, Map);
                        Map.DeserializeBinVersionSafe(br);
                    }
                }
            };

            // Array reader: unlike the list readers, the array is allocated at the stored count
            // first and each slot is filled in place. A slot whose entry is -1, an unknown id or
            // an unbuildable type stays null.
            ReadField[Utils.GetHash("StudentSchedule", "clTaskType[]")] = ReadField[Utils.GetHash(1586092451249758152L, 1099703687131755458L)] = (br) =>
            {
                int num = 0;
                int countArray2 = 0;

                // A count of -1 gives a null array. Any other negative count makes the allocation
                // below throw, because .NET rejects negative array sizes.
                countArray2 = br.ReadInt32();

                if (countArray2 == -1)
                    StudentSchedule = null;
                else
                {
                    // Example: count 2, then -2 with an id not in StaticObjects, then -1. The
                    // result is a two-slot array holding two nulls.
                    StudentSchedule = new clTaskType[countArray2];
                    for (int i = 0; i < countArray2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            StudentSchedule[i] = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                StudentSchedule[i] = (LogicEngine.clTaskType)ClassCreator.StaticObjects[id];
                            else
                                StudentSchedule[i] = null;
                        }
                        else if (br.ContainReadObject(num))
                            StudentSchedule[i] = (LogicEngine.clTaskType)br.GetReadObject(num);
                        else
                        {
                            // Creating straight into the slot lets AddToReadObject register the
                            // same reference the array holds before the task type reads its own
                            // fields.
                            StudentSchedule[i] = ClassCreator.Create(br.ReadString()) as LogicEngine.clTaskType;
                            if (StudentSchedule[i] != null)
                            {
                                br.AddToReadObject(num, StudentSchedule[i]);
    
                                StudentSchedule[i].DeserializeBinVersionSafe(br);

                            }
                        }
                    }
                }
            };
            // MageSchedule holds clTask entries rather than clTaskType. Apart from that, its
            // layout and slot handling match StudentSchedule.
            ReadField[Utils.GetHash("MageSchedule", "clTask[]")] = ReadField[Utils.GetHash(6486008846790590488L, 3639733878609652791L)] = (br) =>
            {
                int num = 0;
                int countArray2 = 0;

                countArray2 = br.ReadInt32();

                if (countArray2 == -1)
                    MageSchedule = null;
                else
                {
                    MageSchedule = new clTask[countArray2];
                    for (int i = 0; i < countArray2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            MageSchedule[i] = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                MageSchedule[i] = (LogicEngine.clTask)ClassCreator.StaticObjects[id];
                            else
                                MageSchedule[i] = null;
                        }
                        else if (br.ContainReadObject(num))
                            MageSchedule[i] = (LogicEngine.clTask)br.GetReadObject(num);
                        else
                        {
                            MageSchedule[i] = ClassCreator.Create(br.ReadString()) as LogicEngine.clTask;
                            if (MageSchedule[i] != null)
                            {
                                br.AddToReadObject(num, MageSchedule[i]);
    
                                MageSchedule[i].DeserializeBinVersionSafe(br);

                            }
                        }
                    }
                }
            };

            // QuestSchedule uses the clTaskType array layout. An index already registered by
            // StudentSchedule through the same br yields the same task type instance here.
            ReadField[Utils.GetHash("QuestSchedule", "clTaskType[]")] = ReadField[Utils.GetHash(433170947827048994L, 1099703687131755458L)] = (br) =>
            {
                int num = 0;
                int countArray2 = 0;

                countArray2 = br.ReadInt32();

                if (countArray2 == -1)
                    QuestSchedule = null;
                else
                {
                    QuestSchedule = new clTaskType[countArray2];
                    for (int i = 0; i < countArray2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            QuestSchedule[i] = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                QuestSchedule[i] = (LogicEngine.clTaskType)ClassCreator.StaticObjects[id];
                            else
                                QuestSchedule[i] = null;
                        }
                        else if (br.ContainReadObject(num))
                            QuestSchedule[i] = (LogicEngine.clTaskType)br.GetReadObject(num);
                        else
                        {
                            QuestSchedule[i] = ClassCreator.Create(br.ReadString()) as LogicEngine.clTaskType;
                            if (QuestSchedule[i] != null)
                            {
                                br.AddToReadObject(num, QuestSchedule[i]);
    
                                QuestSchedule[i].DeserializeBinVersionSafe(br);

                            }
                        }
                    }
                }
            };

            // DefaultSchedule uses the same array layout. Its length comes solely from the stored
            // count, not from the zero-length default.
            ReadField[Utils.GetHash("DefaultSchedule", "clTaskType[]")] = ReadField[Utils.GetHash(2558870018109804109L, 1099703687131755458L)] = (br) =>
            {
                int num = 0;
                int countArray2 = 0;

                countArray2 = br.ReadInt32();

                if (countArray2 == -1)
                    DefaultSchedule = null;
                else
                {
                    DefaultSchedule = new clTaskType[countArray2];
                    for (int i = 0; i < countArray2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            DefaultSchedule[i] = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                DefaultSchedule[i] = (LogicEngine.clTaskType)ClassCreator.StaticObjects[id];
                            else
                                DefaultSchedule[i] = null;
                        }
                        else if (br.ContainReadObject(num))
                            DefaultSchedule[i] = (LogicEngine.clTaskType)br.GetReadObject(num);
                        else
                        {
                            DefaultSchedule[i] = ClassCreator.Create(br.ReadString()) as LogicEngine.clTaskType;
                            if (DefaultSchedule[i] != null)
                            {
                                br.AddToReadObject(num, DefaultSchedule[i]);
    
                                DefaultSchedule[i].DeserializeBinVersionSafe(br);

                            }
                        }
                    }
                }
            };

            // Idlers list of characters, read like Characters. Shared indices resolve to instances
            // already built, so one character can appear in several of these lists.
            ReadField[Utils.GetHash("Idlers", "clList<clCharacter>")] = ReadField[Utils.GetHash(9183764693201048044L, 8503402090408999174L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    Idlers = null;
                else
                {
                    Idlers = new clList<clCharacter>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            Idlers.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Idlers.Add((LogicEngine.clCharacter)ClassCreator.StaticObjects[id]);
                            else
                                Idlers.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            Idlers.Add((LogicEngine.clCharacter)br.GetReadObject(num));
                        else
                        {
                            clCharacter item = ClassCreator.Create(br.ReadString()) as LogicEngine.clCharacter;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            Idlers.Add(item);
                        }
                    }
                }

            };

            // Dictionary reader: an Int32 count, then for each entry an Int64 key followed by a
            // marker-encoded value.
            ReadField[Utils.GetHash("Knowledge", "Dictionary<long,clKnowledge>")] = ReadField[Utils.GetHash(4396362842963824181L, 7909030679878813277L)] = (br) =>
            {
                int num = 0;
                int countDic2 = 0;

                // A count of -1 gives a null dictionary. A count of zero, or any other negative
                // count, gives an empty one.
                countDic2 = br.ReadInt32();

                if (countDic2 == -1)
                    Knowledge = null;
                else
                {
                    Knowledge = new Dictionary<System.Int64, LogicEngine.clKnowledge>();
                    for (int i = 0; i < countDic2; i++)
                    {
                        // The key is read before the value's marker, so each pair in the stream is
                        // key first. Swapping these two reads would misparse every entry.
                        long key = br.ReadInt64();
                        num = br.ReadInt32();
                        // Every branch below assigns value before the indexer stores it, so an
                        // entry can legitimately hold null.
                        clKnowledge value;
                        if (num == -1)
                            value = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                value = (LogicEngine.clKnowledge)ClassCreator.StaticObjects[id];
                            else
                                value = null;
                        }
                        else if (br.ContainReadObject(num))
                            value = (LogicEngine.clKnowledge)br.GetReadObject(num);
                        else
                        {
                            value = ClassCreator.Create(br.ReadString()) as LogicEngine.clKnowledge;
                            if (value != null)
                            {
                                br.AddToReadObject(num, value);
                                value.DeserializeBinVersionSafe(br);
                            }
                        }
                        // The pair is stored with the indexer, not Add. With key 7 appearing twice
                        // in the stream, the dictionary ends with one entry holding the second
                        // value instead of throwing.
                        Knowledge[key] = value;
                    }
                }
            };

            // DangerKnowledge uses the same key-then-value dictionary layout, with clEventList
            // values.
            ReadField[Utils.GetHash("DangerKnowledge", "Dictionary<long,clEventList>")] = ReadField[Utils.GetHash(3104893499229923555L, 2012485518755485157L)] = (br) =>
            {
                int num = 0;
                int countDic2 = 0;

                countDic2 = br.ReadInt32();

                if (countDic2 == -1)
                    DangerKnowledge = null;
                else
                {
                    DangerKnowledge = new Dictionary<System.Int64, LogicEngine.clEventList>();
                    for (int i = 0; i < countDic2; i++)
                    {
                        long key = br.ReadInt64();
                        num = br.ReadInt32();
                        clEventList value;
                        if (num == -1)
                            value = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                value = (LogicEngine.clEventList)ClassCreator.StaticObjects[id];
                            else
                                value = null;
                        }
                        else if (br.ContainReadObject(num))
                            value = (LogicEngine.clEventList)br.GetReadObject(num);
                        else
                        {
                            value = ClassCreator.Create(br.ReadString()) as LogicEngine.clEventList;
                            if (value != null)
                            {
                                br.AddToReadObject(num, value);
                                value.DeserializeBinVersionSafe(br);
                            }
                        }
                        DangerKnowledge[key] = value;
                    }
                }
            };

            // Ingredients uses the same dictionary layout, with clIngredientList values. Duplicate
            // keys keep the last value read.
            ReadField[Utils.GetHash("Ingredients", "Dictionary<long,clIngredientList>")] = ReadField[Utils.GetHash(2775072284453490002L, 7584917573008646212L)] = (br) =>
            {
                int num = 0;
                int countDic2 = 0;

                countDic2 = br.ReadInt32();

                if (countDic2 == -1)
                    Ingredients = null;
                else
                {
                    Ingredients = new Dictionary<System.Int64, LogicEngine.clIngredientList>();
                    for (int i = 0; i < countDic2; i++)
                    {
                        long key = br.ReadInt64();
                        num = br.ReadInt32();
                        clIngredientList value;
                        if (num == -1)
                            value = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                value = (LogicEngine.clIngredientList)ClassCreator.StaticObjects[id];
                            else
                                value = null;
                        }
                        else if (br.ContainReadObject(num))
                            value = (LogicEngine.clIngredientList)br.GetReadObject(num);
                        else
                        {
                            value = ClassCreator.Create(br.ReadString()) as LogicEngine.clIngredientList;
                            if (value != null)
                            {
                                br.AddToReadObject(num, value);
                                value.DeserializeBinVersionSafe(br);
                            }
                        }
                        Ingredients[key] = value;
                    }
                }
            };

            // CallDeposit, CallToday and CallsAccepted are each a single Int32 read with no
            // marker.
            ReadField[Utils.GetHash("CallDeposit", "int")] = ReadField[Utils.GetHash(5585306267592406036L, 1L)] = (br) =>
            {

                CallDeposit = br.ReadInt32();

            };

            ReadField[Utils.GetHash("CallToday", "int")] = ReadField[Utils.GetHash(1671224437749852326L, 1L)] = (br) =>
            {

                CallToday = br.ReadInt32();

            };

            ReadField[Utils.GetHash("CallsAccepted", "int")] = ReadField[Utils.GetHash(5454413671252298183L, 1L)] = (br) =>
            {

                CallsAccepted = br.ReadInt32();

            };

            // CallLocations is read into a standard List<clRollObj>, with null entries kept at
            // their positions.
            ReadField[Utils.GetHash("CallLocations", "List<clRollObj>")] = ReadField[Utils.GetHash(266285294339736013L, 7602917316299188534L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    CallLocations = null;
                else
                {
                    CallLocations = new List<clRollObj>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            CallLocations.Add((LogicEngine.clRollObj)null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                CallLocations.Add((LogicEngine.clRollObj)ClassCreator.StaticObjects[id]);
                            else
                                CallLocations.Add((LogicEngine.clRollObj)null);
                        }
                        else if (br.ContainReadObject(num))
                            CallLocations.Add((LogicEngine.clRollObj)br.GetReadObject(num));
                        else
                        {
                            clRollObj item = ClassCreator.Create(br.ReadString()) as LogicEngine.clRollObj;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            CallLocations.Add(item);
                        }
                    }
                }

            };

            // GameLog starts with a new clGameLog. This reader replaces it, and a marker of -1
            // leaves GameLog null even though its starting value is non-null.
            ReadField[Utils.GetHash("GameLog", "clGameLog")] = ReadField[Utils.GetHash(4212180376749395594L, 3995618245532209357L)] = (br) =>
            {
                int num = 0;

                num = br.ReadInt32();

                if (num == -1)
                    GameLog = null;
                else if (num == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        GameLog = (LogicEngine.clGameLog)ClassCreator.StaticObjects[id];
                    else
                        GameLog = null;
                }
                else if (br.ContainReadObject(num))
                    GameLog = (LogicEngine.clGameLog)br.GetReadObject(num);
                else
                {
                    GameLog = ClassCreator.Create(br.ReadString()) as LogicEngine.clGameLog;
                    if (GameLog != null)
                    {
                        br.AddToReadObject(num, GameLog);
                        GameLog.DeserializeBinVersionSafe(br);
                    }
                }
            };

            // Mode overwrites its default of 1 with the stored value.
            ReadField[Utils.GetHash("Mode", "int")] = ReadField[Utils.GetHash(1858001142651533252L, 1L)] = (br) =>
            {

                Mode = br.ReadInt32();

            };

            // HospitalLog list of clHospitalLog entries, using the same count-then-entries layout
            // as the other clList readers.
            ReadField[Utils.GetHash("HospitalLog", "clList<clHospitalLog>")] = ReadField[Utils.GetHash(5999412754233226710L, 3405338044155617695L)] = (br) =>
            {
                int num = 0;
                int countList2 = 0;

                countList2 = br.ReadInt32();

                if (countList2 == -1)
                    HospitalLog = null;
                else
                {
                    HospitalLog = new clList<clHospitalLog>();
                    for (int i = 0; i < countList2; i++)
                    {
                        num = br.ReadInt32();
                        if (num == -1)
                            HospitalLog.Add(null);
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                HospitalLog.Add((LogicEngine.clHospitalLog)ClassCreator.StaticObjects[id]);
                            else
                                HospitalLog.Add(null);
                        }
                        else if (br.ContainReadObject(num))
                            HospitalLog.Add((LogicEngine.clHospitalLog)br.GetReadObject(num));
                        else
                        {
                            clHospitalLog item = ClassCreator.Create(br.ReadString()) as LogicEngine.clHospitalLog;
                            if (item != null)
                            {
                                br.AddToReadObject(num, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            HospitalLog.Add(item);
                        }
                    }
                }

            };

            // BookKnowledge uses the dictionary layout, with clKnowledgeList values stored through
            // the indexer.
            ReadField[Utils.GetHash("BookKnowledge", "Dictionary<long,clKnowledgeList>")] = ReadField[Utils.GetHash(3436937877224000266L, 4021218008682584712L)] = (br) =>
            {
                int num = 0;
                int countDic2 = 0;

                countDic2 = br.ReadInt32();

                if (countDic2 == -1)
                    BookKnowledge = null;
                else
                {
                    BookKnowledge = new Dictionary<System.Int64, LogicEngine.clKnowledgeList>();
                    for (int i = 0; i < countDic2; i++)
                    {
                        long key = br.ReadInt64();
                        num = br.ReadInt32();
                        clKnowledgeList value;
                        if (num == -1)
                            value = null;
                        else if (num == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                value = (LogicEngine.clKnowledgeList)ClassCreator.StaticObjects[id];
                            else
                                value = null;
                        }
                        else if (br.ContainReadObject(num))
                            value = (LogicEngine.clKnowledgeList)br.GetReadObject(num);
                        else
                        {
                            value = ClassCreator.Create(br.ReadString()) as LogicEngine.clKnowledgeList;
                            if (value != null)
                            {
                                br.AddToReadObject(num, value);
                                value.DeserializeBinVersionSafe(br);
                            }
                        }
                        BookKnowledge[key] = value;
                    }
                }
            };

            // Settings follows the single-object layout and may resolve to a shared object through
            // the -2 id branch.
            ReadField[Utils.GetHash("Settings", "clGameSettings")] = ReadField[Utils.GetHash(4416655402830493140L, 1029947682640458536L)] = (br) =>
            {
                int num = 0;

                num = br.ReadInt32();

                if (num == -1)
                    Settings = null;
                else if (num == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Settings = (LogicEngine.clGameSettings)ClassCreator.StaticObjects[id];
                    else
                        Settings = null;
                }
                else if (br.ContainReadObject(num))
                    Settings = (LogicEngine.clGameSettings)br.GetReadObject(num);
                else
                {
                    Settings = ClassCreator.Create(br.ReadString()) as LogicEngine.clGameSettings;
                    if (Settings != null)
                    {
                        br.AddToReadObject(num, Settings);
                        Settings.DeserializeBinVersionSafe(br);
                    }
                }
            };

            // Spire is the last reader registered here and follows the same single-object marker
            // layout.
            ReadField[Utils.GetHash("Spire", "clSpire")] = ReadField[Utils.GetHash(6276826971888818220L, 7783038619722883559L)] = (br) =>
            {
                int num = 0;

                num = br.ReadInt32();

                if (num == -1)
                    Spire = null;
                else if (num == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Spire = (LogicEngine.clSpire)ClassCreator.StaticObjects[id];
                    else
                        Spire = null;
                }
                else if (br.ContainReadObject(num))
                    Spire = (LogicEngine.clSpire)br.GetReadObject(num);
                else
                {
                    // As in every single-object reader here, the as-cast means a type name for
                    // another class leaves Spire null rather than throwing. The -2 and known-index
                    // branches use a hard cast, which does throw on a type mismatch.
                    Spire = ClassCreator.Create(br.ReadString()) as LogicEngine.clSpire;
                    if (Spire != null)
                    {
                        br.AddToReadObject(num, Spire);
                        Spire.DeserializeBinVersionSafe(br);
                    }
                }
            };
        }
    }
}
