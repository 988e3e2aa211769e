/*
 * Builds a table of delegates, keyed by hash strings, that fill GameData's static fields from a
 * serialized stream, one delegate per field. Each field is registered under two keys: one hashed
 * from its name and type text, one from a pair of numbers. Both keys point at the same delegate.
 * List delegates read a length, then a tag for each element that selects null, a shared static
 * object found by hash, an object already read under the same id, or a new object built from a
 * class name and then deserialized in place. The two single-object delegates use the same tag
 * scheme without a length.
 */
#region Using
using System.Collections.Generic;


using System.IO;

#endregion

namespace LogicEngine {
    public static partial class GameData {
        /// <summary>
        /// The runtime runs this once, before the first use of any static member of GameData, so
        /// ReadField is fully populated before anything can look a key up in it. Nothing here reads
        /// data. It only stores delegates, which run later when a caller invokes one with a reader
        /// positioned at that field's data.
        /// </summary>
        static GameData() {
            // Every registration below writes through the dictionary indexer, which adds the key
            // or replaces the delegate already stored under it. A duplicate key therefore never
            // throws; only the last delegate stored under it is kept.
            ReadField = new Dictionary<string, DReadGameDataField>();

            // The right-hand assignment runs first, and its value, the lambda, is then stored
            // under the string-based key as well, so both keys share one delegate instance. The
            // string key is built from the field name and the text of its declared type, so
            // renaming StatParameters or changing that text changes the string key while the
            // numeric key stays as written.
            ReadField[Utils.GetHash("StatParameters", "List<ParameterType>")] = ReadField[Utils.GetHash(1088670319545557353L, 8582659573457231557L)] = br => {
                int type = 0;
                int length = 0;

                // The length prefix comes first. -1 means the whole list was absent and 0 gives an
                // empty list. Any other negative value also gives an empty list, because the loop
                // condition i < length fails at once: -5 creates a list and adds nothing.
                length = br.ReadInt32();

                // A null list and an empty list stay distinct, so code reading StatParameters
                // after a load can meet either one.
                if(length == -1) StatParameters = null;
                else {
                    // The field is replaced by a new list before any element is read. Code that
                    // runs during element deserialization and reads StatParameters sees this
                    // partial list, and a list obtained from an earlier load keeps its old
                    // contents.
                    StatParameters = new List<ParameterType>();

                    // Every branch below appends exactly one entry, nulls included. For a
                    // non-negative length, Count ends equal to length, and index i holds the i-th
                    // element in stream order.
                    for(int i = 0; i < length; i++) {
                        // Each element starts with a tag. -1 and -2 are reserved markers; every
                        // other value, zero and other negatives included, is treated as an object
                        // id in the reader's table.
                        type = br.ReadInt32();
                        // A -1 tag reads nothing more for this element, and the null keeps its
                        // slot so later indices do not shift.
                        if(type == -1) StatParameters.Add(null);
                        else if(type == -2) {
                            // -2 marks a reference to a shared static object. Only an Int64 hash
                            // follows, with no class name and no body.
                            long hash = br.ReadInt64();
                            // A hash of 0 maps to null without touching StaticObjects, because &&
                            // short-circuits. An unknown hash also yields null. A known hash adds
                            // the very instance stored in StaticObjects, and the explicit cast
                            // throws InvalidCastException if that instance is not a ParameterType.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) StatParameters.Add((ParameterType)ClassCreator.StaticObjects[hash]);
                            else StatParameters.Add(null);
                        }
                        else if(br.ContainReadObject(type)) StatParameters.Add((ParameterType)br.GetReadObject(type));
                        else {
                            // A tag not yet in the reader's table means the object is written
                            // inline. First comes a class name string, which ClassCreator.Create
                            // turns into an instance. The as cast turns an instance of an
                            // unrelated type into null rather than throwing.
                            ParameterType obj = ClassCreator.Create(br.ReadString()) as ParameterType;

                            // Only a real object is registered and deserialized. A null result is
                            // still appended below, so the element count stays equal to length.
                            if(obj != null) {
                                // The id is registered before DeserializeBinVersionSafe runs, so a
                                // reference to the same id nested inside this object's own data,
                                // or in a later element, resolves to this instance instead of a
                                // second copy. With length 3 and tags 5, 5, -1, the first 5
                                // creates and registers object A, the second finds 5 through
                                // ContainReadObject and adds A again, and the list ends as A, A,
                                // null.
                                br.AddToReadObject(type, obj);

                                // The body is read from the current stream position, right after
                                // the class name, so the name is always consumed before the body.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            StatParameters.Add(obj);
                        }
                    }
                }
            };

            // QuestTypes is read with the same length, tag and id rules as StatParameters, with
            // clQuestType as the element type; both keys again share one delegate.
            ReadField[Utils.GetHash("QuestTypes", "List<clQuestType>")] = ReadField[Utils.GetHash(6810152505762078410L, 451068957113019428L)] = br => {
                int type = 0;
                int length = 0;

                // With a length of 0, QuestTypes becomes a new empty list rather than null, and no
                // tags are read.
                length = br.ReadInt32();

                if(length == -1) QuestTypes = null;
                else {
                    QuestTypes = new List<clQuestType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestTypes.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestTypes.Add((clQuestType)ClassCreator.StaticObjects[hash]);
                            else QuestTypes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestTypes.Add((clQuestType)br.GetReadObject(type));
                        else {
                            // The class name may name any type ClassCreator can build, but only
                            // instances of clQuestType or a type derived from it survive the as
                            // cast.
                            clQuestType obj = ClassCreator.Create(br.ReadString()) as clQuestType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestTypes.Add(obj);
                        }
                    }
                }
            };

            // QuestDanger holds clQuestPredict elements. Its numeric key uses the same second
            // number as the QuestSuccess key below, so those two numeric keys differ only in their
            // first number.
            ReadField[Utils.GetHash("QuestDanger", "List<clQuestPredict>")] = ReadField[Utils.GetHash(7945059615660402058L, 4684452500419418676L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) QuestDanger = null;
                else {
                    QuestDanger = new List<clQuestPredict>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestDanger.Add(null);
                        else if(type == -2) {
                            // A tag of -2 followed by hash 0 appends null and reads nothing else,
                            // so that pair is a second way to write a null element besides tag -1.
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestDanger.Add((clQuestPredict)ClassCreator.StaticObjects[hash]);
                            else QuestDanger.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestDanger.Add((clQuestPredict)br.GetReadObject(type));
                        else {
                            clQuestPredict obj = ClassCreator.Create(br.ReadString()) as clQuestPredict;

                            if(obj != null) {
                                // If QuestDanger and QuestSuccess are read with the same reader,
                                // an id registered here can be found by ContainReadObject there.
                                // Both lists then hold the same clQuestPredict instance.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestDanger.Add(obj);
                        }
                    }
                }
            };

            // QuestSuccess is a second list of clQuestPredict, filled by the same rules as
            // QuestDanger but stored in its own field. The two lists never share a List object,
            // even when they share elements.
            ReadField[Utils.GetHash("QuestSuccess", "List<clQuestPredict>")] = ReadField[Utils.GetHash(3063157621554313621L, 4684452500419418676L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A length of -1 sets only QuestSuccess to null; QuestDanger keeps whatever its
                // own delegate assigned.
                if(length == -1) QuestSuccess = null;
                else {
                    QuestSuccess = new List<clQuestPredict>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestSuccess.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // A shared clQuestPredict found by hash is the same object
                            // StaticObjects holds, so it can appear in both QuestDanger and
                            // QuestSuccess without any id in the reader's table.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestSuccess.Add((clQuestPredict)ClassCreator.StaticObjects[hash]);
                            else QuestSuccess.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestSuccess.Add((clQuestPredict)br.GetReadObject(type));
                        else {
                            clQuestPredict obj = ClassCreator.Create(br.ReadString()) as clQuestPredict;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The new object is already in the list's future slot only after
                                // this returns. During its own deserialization it is reachable
                                // through the reader's id table but not yet through QuestSuccess.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestSuccess.Add(obj);
                        }
                    }
                }
            };

            // QuestCaution holds clQuestRules elements. Its numeric key shares its second number
            // with the QuestPathfinding key below, just as the two clQuestPredict lists share
            // theirs.
            ReadField[Utils.GetHash("QuestCaution", "List<clQuestRules>")] = ReadField[Utils.GetHash(8557549173871350927L, 2180451022579499996L)] = br => {
                int type = 0;
                int length = 0;

                // Length 2 with tags -1 and -1 yields a list of two nulls, not an empty list,
                // because each null tag still appends an entry.
                length = br.ReadInt32();

                if(length == -1) QuestCaution = null;
                else {
                    QuestCaution = new List<clQuestRules>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestCaution.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestCaution.Add((clQuestRules)ClassCreator.StaticObjects[hash]);
                            else QuestCaution.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestCaution.Add((clQuestRules)br.GetReadObject(type));
                        else {
                            clQuestRules obj = ClassCreator.Create(br.ReadString()) as clQuestRules;

                            if(obj != null) {
                                // An id is registered at most once per element here, because this
                                // branch only runs when ContainReadObject returned false for it.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestCaution.Add(obj);
                        }
                    }
                }
            };

            // QuestPathfinding is another clQuestRules list with its own field; its delegate body
            // matches QuestCaution's apart from the field it assigns.
            ReadField[Utils.GetHash("QuestPathfinding", "List<clQuestRules>")] = ReadField[Utils.GetHash(6161634174453565357L, 2180451022579499996L)] = br => {
                int type = 0;
                int length = 0;

                // The delegate assumes the reader sits exactly at this field's length prefix;
                // every branch below consumes a fixed pattern, so a misaligned reader misreads
                // every later element.
                length = br.ReadInt32();

                if(length == -1) QuestPathfinding = null;
                else {
                    QuestPathfinding = new List<clQuestRules>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestPathfinding.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestPathfinding.Add((clQuestRules)ClassCreator.StaticObjects[hash]);
                            else QuestPathfinding.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestPathfinding.Add((clQuestRules)br.GetReadObject(type));
                        else {
                            // Create's result is cast to clQuestRules, so a class name that builds
                            // some other rule type is appended as null.
                            clQuestRules obj = ClassCreator.Create(br.ReadString()) as clQuestRules;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestPathfinding.Add(obj);
                        }
                    }
                }
            };

            // QuestStates fills a list of clQuestState under the two keys shown, with the same
            // element rules as the lists above.
            ReadField[Utils.GetHash("QuestStates", "List<clQuestState>")] = ReadField[Utils.GetHash(6972324467945698831L, 5621244578508788156L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Setting QuestStates to null on -1 discards any list a previous load assigned, so
                // a -1 here fully clears the field.
                if(length == -1) QuestStates = null;
                else {
                    QuestStates = new List<clQuestState>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestStates.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestStates.Add((clQuestState)ClassCreator.StaticObjects[hash]);
                            else QuestStates.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestStates.Add((clQuestState)br.GetReadObject(type));
                        else {
                            // For a fresh id, the stream after the tag holds the class name
                            // followed by the object's body, in that order.
                            clQuestState obj = ClassCreator.Create(br.ReadString()) as clQuestState;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestStates.Add(obj);
                        }
                    }
                }
            };

            // FlavourTexts is a list of clFlavourText read under the usual length and tag rules.
            ReadField[Utils.GetHash("FlavourTexts", "List<clFlavourText>")] = ReadField[Utils.GetHash(1027659100801686356L, 7584899272888242565L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Tracing length 1 with tag -2 and a hash that StaticObjects lacks: one null is
                // appended and the loop ends, leaving a one-entry list.
                if(length == -1) FlavourTexts = null;
                else {
                    FlavourTexts = new List<clFlavourText>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) FlavourTexts.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) FlavourTexts.Add((clFlavourText)ClassCreator.StaticObjects[hash]);
                            else FlavourTexts.Add(null);
                        }
                        else if(br.ContainReadObject(type)) FlavourTexts.Add((clFlavourText)br.GetReadObject(type));
                        else {
                            clFlavourText obj = ClassCreator.Create(br.ReadString()) as clFlavourText;

                            if(obj != null) {
                                // Once registered here, the id stays in the reader's table for
                                // later elements, so a repeat of the same tag later in
                                // FlavourTexts adds this instance again without reading a class
                                // name.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            FlavourTexts.Add(obj);
                        }
                    }
                }
            };

            // QuestEvents is a list of clQuestEventType, registered under a name key and a numeric
            // key that share one delegate.
            ReadField[Utils.GetHash("QuestEvents", "List<clQuestEventType>")] = ReadField[Utils.GetHash(3207449759345335594L, 8413610927483072639L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) QuestEvents = null;
                else {
                    QuestEvents = new List<clQuestEventType>();

                    for(int i = 0; i < length; i++) {
                        // Because tags are compared only against -1 and -2, a tag of -3 is looked
                        // up as an ordinary object id.
                        type = br.ReadInt32();
                        if(type == -1) QuestEvents.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestEvents.Add((clQuestEventType)ClassCreator.StaticObjects[hash]);
                            else QuestEvents.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestEvents.Add((clQuestEventType)br.GetReadObject(type));
                        else {
                            // An element whose class name ClassCreator cannot turn into a
                            // clQuestEventType ends up as a null entry at this index.
                            clQuestEventType obj = ClassCreator.Create(br.ReadString()) as clQuestEventType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestEvents.Add(obj);
                        }
                    }
                }
            };

            // QuestDecisions is a list of clDecision, read under the same rules as the quest lists
            // above.
            ReadField[Utils.GetHash("QuestDecisions", "List<clDecision>")] = ReadField[Utils.GetHash(505268102822290559L, 8934401355461045505L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length leaves QuestDecisions null, so any loop over it after a load has to
                // allow for that case.
                if(length == -1) QuestDecisions = null;
                else {
                    QuestDecisions = new List<clDecision>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) QuestDecisions.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) QuestDecisions.Add((clDecision)ClassCreator.StaticObjects[hash]);
                            else QuestDecisions.Add(null);
                        }
                        else if(br.ContainReadObject(type)) QuestDecisions.Add((clDecision)br.GetReadObject(type));
                        else {
                            clDecision obj = ClassCreator.Create(br.ReadString()) as clDecision;

                            if(obj != null) {
                                // Registering before deserializing lets a clDecision whose own
                                // data refers back to its id receive itself rather than a
                                // duplicate.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            QuestDecisions.Add(obj);
                        }
                    }
                }
            };

            // LogObjectTypes is a list of clLogObjectType filled by the same length, tag and id
            // rules.
            ReadField[Utils.GetHash("LogObjectTypes", "List<clLogObjectType>")] = ReadField[Utils.GetHash(5461656995671295387L, 4020473233102055027L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) LogObjectTypes = null;
                else {
                    LogObjectTypes = new List<clLogObjectType>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 2 with tags 4 and 4: the first 4 reads a class name and
                        // body and registers the result; the second only reads its tag and appends
                        // that same object.
                        type = br.ReadInt32();
                        if(type == -1) LogObjectTypes.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LogObjectTypes.Add((clLogObjectType)ClassCreator.StaticObjects[hash]);
                            else LogObjectTypes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LogObjectTypes.Add((clLogObjectType)br.GetReadObject(type));
                        else {
                            // The class name read here is the only type information in the stream
                            // for this element, so the built type is whatever ClassCreator maps
                            // that name to.
                            clLogObjectType obj = ClassCreator.Create(br.ReadString()) as clLogObjectType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            LogObjectTypes.Add(obj);
                        }
                    }
                }
            };

            // LogEventTypes is a list of clLogEventType read the same way as LogObjectTypes.
            ReadField[Utils.GetHash("LogEventTypes", "List<clLogEventType>")] = ReadField[Utils.GetHash(3876392860014654238L, 6470431485957744509L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A negative length other than -1, such as -2, does not produce null here; it
                // yields an empty list.
                if(length == -1) LogEventTypes = null;
                else {
                    LogEventTypes = new List<clLogEventType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) LogEventTypes.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // The explicit cast on a found static object throws if StaticObjects
                            // holds something that is not a clLogEventType under that hash, unlike
                            // the as cast used for new objects.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LogEventTypes.Add((clLogEventType)ClassCreator.StaticObjects[hash]);
                            else LogEventTypes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LogEventTypes.Add((clLogEventType)br.GetReadObject(type));
                        else {
                            clLogEventType obj = ClassCreator.Create(br.ReadString()) as clLogEventType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            LogEventTypes.Add(obj);
                        }
                    }
                }
            };

            // LogTexts is a list of clLogText registered under its two keys.
            ReadField[Utils.GetHash("LogTexts", "List<clLogText>")] = ReadField[Utils.GetHash(5461662271854397009L, 8199850047908134552L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Only -1 yields null; 0 gives an empty LogTexts list.
                if(length == -1) LogTexts = null;
                else {
                    LogTexts = new List<clLogText>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) LogTexts.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LogTexts.Add((clLogText)ClassCreator.StaticObjects[hash]);
                            else LogTexts.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LogTexts.Add((clLogText)br.GetReadObject(type));
                        else {
                            clLogText obj = ClassCreator.Create(br.ReadString()) as clLogText;

                            if(obj != null) {
                                // An id registered while reading LogTexts remains known to the
                                // same reader, so a later field read with that reader can reuse
                                // this clLogText through ContainReadObject.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            LogTexts.Add(obj);
                        }
                    }
                }
            };

            // LogBlockTypes is a list of clLogBlockType using the shared element rules.
            ReadField[Utils.GetHash("LogBlockTypes", "List<clLogBlockType>")] = ReadField[Utils.GetHash(8504074276595544301L, 5405574217767038718L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) LogBlockTypes = null;
                else {
                    LogBlockTypes = new List<clLogBlockType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) LogBlockTypes.Add(null);
                        else if(type == -2) {
                            // Only the Int64 hash follows a -2 tag, so this element consumes
                            // exactly a tag and a hash whatever the lookup finds.
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LogBlockTypes.Add((clLogBlockType)ClassCreator.StaticObjects[hash]);
                            else LogBlockTypes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LogBlockTypes.Add((clLogBlockType)br.GetReadObject(type));
                        else {
                            clLogBlockType obj = ClassCreator.Create(br.ReadString()) as clLogBlockType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // Deserialization happens after registration but before the object
                                // is appended, so the list does not yet contain it while its body
                                // is read.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            LogBlockTypes.Add(obj);
                        }
                    }
                }
            };

            // LogActions is a list of clLogAction read with the same length and tag scheme.
            ReadField[Utils.GetHash("LogActions", "List<clLogAction>")] = ReadField[Utils.GetHash(3142283733806504441L, 5736356975240173394L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // The previous LogActions list, if any, is dropped on -1 and replaced on any other
                // length; it is never cleared or merged.
                if(length == -1) LogActions = null;
                else {
                    LogActions = new List<clLogAction>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) LogActions.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LogActions.Add((clLogAction)ClassCreator.StaticObjects[hash]);
                            else LogActions.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LogActions.Add((clLogAction)br.GetReadObject(type));
                        else {
                            // A null Create result skips both registration and deserialization and
                            // is appended as a null action.
                            clLogAction obj = ClassCreator.Create(br.ReadString()) as clLogAction;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            LogActions.Add(obj);
                        }
                    }
                }
            };

            // LogIcons is a list of clLogIcon, the last of the log lists, read under the usual
            // rules.
            ReadField[Utils.GetHash("LogIcons", "List<clLogIcon>")] = ReadField[Utils.GetHash(5562214926041154633L, 1022586306784329065L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) LogIcons = null;
                else {
                    LogIcons = new List<clLogIcon>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) LogIcons.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // With a nonzero hash that StaticObjects contains, the list gets the
                            // shared clLogIcon instance itself, so the same icon object can appear
                            // in many lists.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LogIcons.Add((clLogIcon)ClassCreator.StaticObjects[hash]);
                            else LogIcons.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LogIcons.Add((clLogIcon)br.GetReadObject(type));
                        else {
                            clLogIcon obj = ClassCreator.Create(br.ReadString()) as clLogIcon;

                            if(obj != null) {
                                // The id maps to this clLogIcon from now on for this reader, and a
                                // later tag with that id yields this object instead of a new one.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            LogIcons.Add(obj);
                        }
                    }
                }
            };

            // StartStats is a single StatSystem rather than a list, so there is no length prefix.
            // The stream holds one tag and, for a new object, its class name and body.
            ReadField[Utils.GetHash("StartStats", "StatSystem")] = ReadField[Utils.GetHash(7718049804383347240L, 8582729880192906688L)] = br => {
                int type = 0;

                // The tag follows the same rules as a list element: -1 for null, -2 for a shared
                // static object, any other value for an object id.
                type = br.ReadInt32();

                if(type == -1) StartStats = null;
                else if(type == -2) {
                    long hash = br.ReadInt64();
                    // A zero or unknown hash sets StartStats to null, replacing any earlier value.
                    // A found hash makes StartStats the very instance held in StaticObjects, so
                    // changes made through StartStats show up wherever that static object is used.
                    if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) StartStats = (StatSystem)ClassCreator.StaticObjects[hash];
                    else StartStats = null;
                }
                else if(br.ContainReadObject(type)) StartStats = (StatSystem)br.GetReadObject(type);
                else {
                    // The field itself receives the new instance before its body is read. If
                    // Create fails or returns another type, StartStats becomes null.
                    StartStats = ClassCreator.Create(br.ReadString()) as StatSystem;

                    if(StartStats != null) {
                        // Registering first means data inside this StatSystem that refers back to
                        // its id gets StartStats itself.
                        br.AddToReadObject(type, StartStats);

                        // While this runs, StartStats already refers to the new, partly filled
                        // object, so code that reads GameData.StartStats during deserialization
                        // sees it unfinished.
                        StartStats.DeserializeBinVersionSafe(br);
                    }

                }
            };

            // CharacterPrototype is the second single-object field, a clCharacter read with the
            // same tag scheme as StartStats and no length.
            ReadField[Utils.GetHash("CharacterPrototype", "clCharacter")] = ReadField[Utils.GetHash(2612754336129486598L, 8503402090408999174L)] = br => {
                int type = 0;

                // One tag decides everything: -1 nulls the field, -2 pulls a shared object by
                // hash, a known id reuses an earlier object, and an unknown id builds a new one.
                type = br.ReadInt32();

                if(type == -1) CharacterPrototype = null;
                else if(type == -2) {
                    long hash = br.ReadInt64();
                    // The cast to clCharacter throws if the shared object under this hash has
                    // another type, leaving CharacterPrototype at its previous value.
                    if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) CharacterPrototype = (clCharacter)ClassCreator.StaticObjects[hash];
                    else CharacterPrototype = null;
                }
                else if(br.ContainReadObject(type)) CharacterPrototype = (clCharacter)br.GetReadObject(type);
                else {
                    // A class name that does not yield a clCharacter leaves CharacterPrototype
                    // null, and no body is read for it.
                    CharacterPrototype = ClassCreator.Create(br.ReadString()) as clCharacter;

                    if(CharacterPrototype != null) {
                        // If an object registered under this id was read earlier with the same
                        // reader, the ContainReadObject branch above would already have reused it,
                        // so this branch always registers a new id.
                        br.AddToReadObject(type, CharacterPrototype);

                        // The prototype is deserialized in place, so CharacterPrototype points to
                        // the finished object once this call returns.
                        CharacterPrototype.DeserializeBinVersionSafe(br);
                    }

                }
            };

            // Stats is a list of clStatType registered under its name key and numeric key.
            ReadField[Utils.GetHash("Stats", "List<clStatType>")] = ReadField[Utils.GetHash(7260407827536727439L, 8377300507587016620L)] = br => {
                int type = 0;
                int length = 0;

                // Tracing length 2 with tag 7 and then tag -2 followed by a hash that
                // StaticObjects holds: element 0 is a newly built clStatType registered as id 7,
                // and element 1 is the shared static instance.
                length = br.ReadInt32();

                if(length == -1) Stats = null;
                else {
                    Stats = new List<clStatType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Stats.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Stats.Add((clStatType)ClassCreator.StaticObjects[hash]);
                            else Stats.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Stats.Add((clStatType)br.GetReadObject(type));
                        else {
                            // Only instances of clStatType or a derived type pass the as cast;
                            // anything else is appended as null.
                            clStatType obj = ClassCreator.Create(br.ReadString()) as clStatType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Stats.Add(obj);
                        }
                    }
                }
            };

            // Skills is a list of clSkillType filled by the shared length and tag rules.
            ReadField[Utils.GetHash("Skills", "List<clSkillType>")] = ReadField[Utils.GetHash(5098680007929844671L, 2468577795889826115L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length sets Skills to null, and no element tags are read for it.
                if(length == -1) Skills = null;
                else {
                    Skills = new List<clSkillType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Skills.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Skills.Add((clSkillType)ClassCreator.StaticObjects[hash]);
                            else Skills.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Skills.Add((clSkillType)br.GetReadObject(type));
                        else {
                            clSkillType obj = ClassCreator.Create(br.ReadString()) as clSkillType;

                            if(obj != null) {
                                // A later element carrying the same tag reuses this skill rather
                                // than reading another class name.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Skills.Add(obj);
                        }
                    }
                }
            };

            // SkillChecks is a list of clSkillCheckType read the same way.
            ReadField[Utils.GetHash("SkillChecks", "List<clSkillCheckType>")] = ReadField[Utils.GetHash(4898449919721252855L, 4610217280742529655L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) SkillChecks = null;
                else {
                    SkillChecks = new List<clSkillCheckType>();

                    for(int i = 0; i < length; i++) {
                        // Tags other than -1 and -2 are treated as object ids, so the id space is
                        // shared with every other object the same reader has registered.
                        type = br.ReadInt32();
                        if(type == -1) SkillChecks.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) SkillChecks.Add((clSkillCheckType)ClassCreator.StaticObjects[hash]);
                            else SkillChecks.Add(null);
                        }
                        else if(br.ContainReadObject(type)) SkillChecks.Add((clSkillCheckType)br.GetReadObject(type));
                        else {
                            clSkillCheckType obj = ClassCreator.Create(br.ReadString()) as clSkillCheckType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The version-safe deserializer reads this check's body right
                                // after its class name.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            SkillChecks.Add(obj);
                        }
                    }
                }
            };

            // Perks is a list of clPerkType, read under the usual rules.
            ReadField[Utils.GetHash("Perks", "List<clPerkType>")] = ReadField[Utils.GetHash(6377703888977984776L, 4504205602346438174L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Null and empty stay distinct: -1 gives null, 0 gives an empty list.
                if(length == -1) Perks = null;
                else {
                    Perks = new List<clPerkType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Perks.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Perks.Add((clPerkType)ClassCreator.StaticObjects[hash]);
                            else Perks.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Perks.Add((clPerkType)br.GetReadObject(type));
                        else {
                            // A class name that builds something other than clPerkType yields a
                            // null perk at this index.
                            clPerkType obj = ClassCreator.Create(br.ReadString()) as clPerkType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Perks.Add(obj);
                        }
                    }
                }
            };

            // Origins is a list of clOrigin registered under its two keys.
            ReadField[Utils.GetHash("Origins", "List<clOrigin>")] = ReadField[Utils.GetHash(5873367318805508519L, 4792503388979565018L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Origins = null;
                else {
                    Origins = new List<clOrigin>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Origins.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // A zero hash never reaches the dictionary lookup, so an element
                            // written as -2 with hash 0 always reads back as null.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Origins.Add((clOrigin)ClassCreator.StaticObjects[hash]);
                            else Origins.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Origins.Add((clOrigin)br.GetReadObject(type));
                        else {
                            clOrigin obj = ClassCreator.Create(br.ReadString()) as clOrigin;

                            if(obj != null) {
                                // Registration precedes deserialization, so an origin referring to
                                // itself through its own id resolves to this instance.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Origins.Add(obj);
                        }
                    }
                }
            };

            // Crafts is a list of clCraftType with the shared element rules.
            ReadField[Utils.GetHash("Crafts", "List<clCraftType>")] = ReadField[Utils.GetHash(3873846982489814594L, 3099227842523268287L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // The Crafts field is replaced as a whole on each read; a list obtained earlier is
                // not changed.
                if(length == -1) Crafts = null;
                else {
                    Crafts = new List<clCraftType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Crafts.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Crafts.Add((clCraftType)ClassCreator.StaticObjects[hash]);
                            else Crafts.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Crafts.Add((clCraftType)br.GetReadObject(type));
                        else {
                            // New craft objects carry their class name in the stream, read before
                            // their body.
                            clCraftType obj = ClassCreator.Create(br.ReadString()) as clCraftType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Crafts.Add(obj);
                        }
                    }
                }
            };

            // ConditionGroups is a list of clConditionGroup under the usual rules.
            ReadField[Utils.GetHash("ConditionGroups", "List<clConditionGroup>")] = ReadField[Utils.GetHash(4900607072020915672L, 2378591280198911317L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length means ConditionGroups is null after reading, not empty.
                if(length == -1) ConditionGroups = null;
                else {
                    ConditionGroups = new List<clConditionGroup>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) ConditionGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) ConditionGroups.Add((clConditionGroup)ClassCreator.StaticObjects[hash]);
                            else ConditionGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) ConditionGroups.Add((clConditionGroup)br.GetReadObject(type));
                        else {
                            clConditionGroup obj = ClassCreator.Create(br.ReadString()) as clConditionGroup;

                            if(obj != null) {
                                // A group registered here can be reused by id in Conditions or any
                                // other field read later with the same reader.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            ConditionGroups.Add(obj);
                        }
                    }
                }
            };

            // Conditions is a list of clConditionType read with the shared length and tag scheme.
            ReadField[Utils.GetHash("Conditions", "List<clConditionType>")] = ReadField[Utils.GetHash(7945046537593704636L, 4990679061932117451L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Conditions = null;
                else {
                    Conditions = new List<clConditionType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        // A -1 tag leaves a null at this position, so the index of each later
                        // condition still matches the stream.
                        if(type == -1) Conditions.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Conditions.Add((clConditionType)ClassCreator.StaticObjects[hash]);
                            else Conditions.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Conditions.Add((clConditionType)br.GetReadObject(type));
                        else {
                            clConditionType obj = ClassCreator.Create(br.ReadString()) as clConditionType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The condition's body is consumed here; after this call the
                                // reader is at the next element's tag.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Conditions.Add(obj);
                        }
                    }
                }
            };

            // CharacterNames is a list of clCharacterName registered under its two keys.
            ReadField[Utils.GetHash("CharacterNames", "List<clCharacterName>")] = ReadField[Utils.GetHash(4053996885111709903L, 8197170348905776678L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A length of 0 yields an empty list and reads nothing further for this field.
                if(length == -1) CharacterNames = null;
                else {
                    CharacterNames = new List<clCharacterName>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) CharacterNames.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) CharacterNames.Add((clCharacterName)ClassCreator.StaticObjects[hash]);
                            else CharacterNames.Add(null);
                        }
                        else if(br.ContainReadObject(type)) CharacterNames.Add((clCharacterName)br.GetReadObject(type));
                        else {
                            // Each new name object comes from its class name via ClassCreator and
                            // is then filled in place.
                            clCharacterName obj = ClassCreator.Create(br.ReadString()) as clCharacterName;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            CharacterNames.Add(obj);
                        }
                    }
                }
            };

            // CharacterEvents is a list of clCharacterEventType under the same rules.
            ReadField[Utils.GetHash("CharacterEvents", "List<clCharacterEventType>")] = ReadField[Utils.GetHash(8629739629313659608L, 7837106092678939112L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) CharacterEvents = null;
                else {
                    CharacterEvents = new List<clCharacterEventType>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 3 with tags -1, 9, 9: the result is null, then a new
                        // event registered as id 9, then that same event again.
                        type = br.ReadInt32();
                        if(type == -1) CharacterEvents.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) CharacterEvents.Add((clCharacterEventType)ClassCreator.StaticObjects[hash]);
                            else CharacterEvents.Add(null);
                        }
                        else if(br.ContainReadObject(type)) CharacterEvents.Add((clCharacterEventType)br.GetReadObject(type));
                        else {
                            clCharacterEventType obj = ClassCreator.Create(br.ReadString()) as clCharacterEventType;

                            if(obj != null) {
                                // Once id 9 or any other id is registered, it refers to this
                                // object for the rest of this reader's use.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            CharacterEvents.Add(obj);
                        }
                    }
                }
            };

            // MoodConditions is a list of clMoodCondition read with the shared scheme.
            ReadField[Utils.GetHash("MoodConditions", "List<clMoodCondition>")] = ReadField[Utils.GetHash(253086664731392252L, 2432828883022374671L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) MoodConditions = null;
                else {
                    MoodConditions = new List<clMoodCondition>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) MoodConditions.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // The shared static object added here is not registered in the
                            // reader's id table, so a later element can only reach it again
                            // through another -2 tag and hash.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) MoodConditions.Add((clMoodCondition)ClassCreator.StaticObjects[hash]);
                            else MoodConditions.Add(null);
                        }
                        else if(br.ContainReadObject(type)) MoodConditions.Add((clMoodCondition)br.GetReadObject(type));
                        else {
                            clMoodCondition obj = ClassCreator.Create(br.ReadString()) as clMoodCondition;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The body follows the class name directly, so it is read right
                                // after Create.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            MoodConditions.Add(obj);
                        }
                    }
                }
            };

            // FaceGroups is a list of clFaceGroup, the first of three face-related lists read the
            // same way.
            ReadField[Utils.GetHash("FaceGroups", "List<clFaceGroup>")] = ReadField[Utils.GetHash(6648203274433601889L, 3855971504962005847L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length leaves FaceGroups null; any other length starts a new list.
                if(length == -1) FaceGroups = null;
                else {
                    FaceGroups = new List<clFaceGroup>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) FaceGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) FaceGroups.Add((clFaceGroup)ClassCreator.StaticObjects[hash]);
                            else FaceGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) FaceGroups.Add((clFaceGroup)br.GetReadObject(type));
                        else {
                            clFaceGroup obj = ClassCreator.Create(br.ReadString()) as clFaceGroup;

                            if(obj != null) {
                                // If FaceParts or FaceSubgroups are read with the same reader,
                                // they can refer to this group through its id and get this exact
                                // instance.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            FaceGroups.Add(obj);
                        }
                    }
                }
            };

            // FaceParts is a list of clFacePart with the usual rules.
            ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] = ReadField[Utils.GetHash(7981268764675299240L, 7638995191707756206L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) FaceParts = null;
                else {
                    FaceParts = new List<clFacePart>();

                    for(int i = 0; i < length; i++) {
                        // Tags are read one per element, and any value other than -1 or -2 is
                        // treated as an id.
                        type = br.ReadInt32();
                        if(type == -1) FaceParts.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) FaceParts.Add((clFacePart)ClassCreator.StaticObjects[hash]);
                            else FaceParts.Add(null);
                        }
                        else if(br.ContainReadObject(type)) FaceParts.Add((clFacePart)br.GetReadObject(type));
                        else {
                            clFacePart obj = ClassCreator.Create(br.ReadString()) as clFacePart;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The part's body is read in place after registration, so nested
                                // references to its own id resolve to it.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            FaceParts.Add(obj);
                        }
                    }
                }
            };

            // FaceSubgroups is a list of clFaceSubgroup under the same length and tag scheme.
            ReadField[Utils.GetHash("FaceSubgroups", "List<clFaceSubgroup>")] = ReadField[Utils.GetHash(109000995719537402L, 2252714418105572405L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Null and empty are kept apart here as in every list field: -1 gives null, 0
                // gives an empty list.
                if(length == -1) FaceSubgroups = null;
                else {
                    FaceSubgroups = new List<clFaceSubgroup>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) FaceSubgroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) FaceSubgroups.Add((clFaceSubgroup)ClassCreator.StaticObjects[hash]);
                            else FaceSubgroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) FaceSubgroups.Add((clFaceSubgroup)br.GetReadObject(type));
                        else {
                            // A class name that does not produce a clFaceSubgroup becomes a null
                            // entry.
                            clFaceSubgroup obj = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            FaceSubgroups.Add(obj);
                        }
                    }
                }
            };

            // RelationConditions is a list of clRelationCondition. Its numeric key is built from
            // two negative literals, passed to GetHash as they stand.
            ReadField[Utils.GetHash("RelationConditions", "List<clRelationCondition>")] = ReadField[Utils.GetHash(-5663377567789219269L, -2204616230499647989L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // The length here follows the same rule as every list: -1 for null, anything else
                // for a new list.
                if(length == -1) RelationConditions = null;
                else {
                    RelationConditions = new List<clRelationCondition>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) RelationConditions.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) RelationConditions.Add((clRelationCondition)ClassCreator.StaticObjects[hash]);
                            else RelationConditions.Add(null);
                        }
                        else if(br.ContainReadObject(type)) RelationConditions.Add((clRelationCondition)br.GetReadObject(type));
                        else {
                            clRelationCondition obj = ClassCreator.Create(br.ReadString()) as clRelationCondition;

                            if(obj != null) {
                                // A relation condition registered under this id can be reused by
                                // any later element carrying the same id.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            RelationConditions.Add(obj);
                        }
                    }
                }
            };

            // Reactions is a list of clReactionStates read with the shared rules.
            ReadField[Utils.GetHash("Reactions", "List<clReactionStates>")] = ReadField[Utils.GetHash(9174108885384287614L, 7372668556989392668L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Reactions = null;
                else {
                    Reactions = new List<clReactionStates>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 1 with tag 0: zero is neither marker, so it is looked up
                        // as an id; if unknown, a class name and body are read and the result is
                        // registered under id 0.
                        type = br.ReadInt32();
                        if(type == -1) Reactions.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Reactions.Add((clReactionStates)ClassCreator.StaticObjects[hash]);
                            else Reactions.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Reactions.Add((clReactionStates)br.GetReadObject(type));
                        else {
                            clReactionStates obj = ClassCreator.Create(br.ReadString()) as clReactionStates;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The reaction's body follows its class name and is read here.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Reactions.Add(obj);
                        }
                    }
                }
            };

            // StatChecks is a list of clStatCheckType, kept apart from SkillChecks in its own
            // field.
            ReadField[Utils.GetHash("StatChecks", "List<clStatCheckType>")] = ReadField[Utils.GetHash(1151458795344808515L, 3169070041551778486L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length makes StatChecks null and reads no tags.
                if(length == -1) StatChecks = null;
                else {
                    StatChecks = new List<clStatCheckType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) StatChecks.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) StatChecks.Add((clStatCheckType)ClassCreator.StaticObjects[hash]);
                            else StatChecks.Add(null);
                        }
                        else if(br.ContainReadObject(type)) StatChecks.Add((clStatCheckType)br.GetReadObject(type));
                        else {
                            // Only instances of clStatCheckType or a derived type pass the as
                            // cast.
                            clStatCheckType obj = ClassCreator.Create(br.ReadString()) as clStatCheckType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            StatChecks.Add(obj);
                        }
                    }
                }
            };

            // BodyParts is a list of clWoundTable. Its numeric key shares its second number with
            // BodyDamage's key, and its string key shares the same type text with it.
            ReadField[Utils.GetHash("BodyParts", "List<clWoundTable>")] = ReadField[Utils.GetHash(6794606278859101864L, 5187068255889922174L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // BodyParts and BodyDamage are separate fields, so -1 here nulls only BodyParts.
                if(length == -1) BodyParts = null;
                else {
                    BodyParts = new List<clWoundTable>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) BodyParts.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) BodyParts.Add((clWoundTable)ClassCreator.StaticObjects[hash]);
                            else BodyParts.Add(null);
                        }
                        else if(br.ContainReadObject(type)) BodyParts.Add((clWoundTable)br.GetReadObject(type));
                        else {
                            clWoundTable obj = ClassCreator.Create(br.ReadString()) as clWoundTable;

                            if(obj != null) {
                                // With one reader used for both fields, a wound table read here
                                // under an id can reappear in BodyDamage as the same instance
                                // through ContainReadObject.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            BodyParts.Add(obj);
                        }
                    }
                }
            };

            // ConditionEvolve is a list of clConditionEvolve under the usual rules.
            ReadField[Utils.GetHash("ConditionEvolve", "List<clConditionEvolve>")] = ReadField[Utils.GetHash(6074071469334589708L, 9172547725689218752L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) ConditionEvolve = null;
                else {
                    ConditionEvolve = new List<clConditionEvolve>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) ConditionEvolve.Add(null);
                        else if(type == -2) {
                            // Only a nonzero hash present in StaticObjects yields a shared
                            // instance; any other hash appends null.
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) ConditionEvolve.Add((clConditionEvolve)ClassCreator.StaticObjects[hash]);
                            else ConditionEvolve.Add(null);
                        }
                        else if(br.ContainReadObject(type)) ConditionEvolve.Add((clConditionEvolve)br.GetReadObject(type));
                        else {
                            clConditionEvolve obj = ClassCreator.Create(br.ReadString()) as clConditionEvolve;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The body is read in place, after the object is already findable
                                // by its id.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            ConditionEvolve.Add(obj);
                        }
                    }
                }
            };

            // BodyDamage is a second clWoundTable list, filled like BodyParts but assigned to its
            // own field.
            ReadField[Utils.GetHash("BodyDamage", "List<clWoundTable>")] = ReadField[Utils.GetHash(2271641224560949501L, 5187068255889922174L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Length -1 sets BodyDamage to null, 0 gives an empty list, and any other negative
                // length also gives an empty list.
                if(length == -1) BodyDamage = null;
                else {
                    BodyDamage = new List<clWoundTable>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) BodyDamage.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) BodyDamage.Add((clWoundTable)ClassCreator.StaticObjects[hash]);
                            else BodyDamage.Add(null);
                        }
                        else if(br.ContainReadObject(type)) BodyDamage.Add((clWoundTable)br.GetReadObject(type));
                        else {
                            // Any wound table class ClassCreator can build is accepted if it is a
                            // clWoundTable or derives from it.
                            clWoundTable obj = ClassCreator.Create(br.ReadString()) as clWoundTable;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            BodyDamage.Add(obj);
                        }
                    }
                }
            };

            // SkillGroups is a list of clSkillGroup registered under its two keys.
            ReadField[Utils.GetHash("SkillGroups", "List<clSkillGroup>")] = ReadField[Utils.GetHash(1120179308787499525L, 2705445771477875919L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) SkillGroups = null;
                else {
                    SkillGroups = new List<clSkillGroup>();

                    for(int i = 0; i < length; i++) {
                        // A tag of -1 appends null at once; a tag of -2 reads a hash; any other
                        // tag is an id.
                        type = br.ReadInt32();
                        if(type == -1) SkillGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) SkillGroups.Add((clSkillGroup)ClassCreator.StaticObjects[hash]);
                            else SkillGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) SkillGroups.Add((clSkillGroup)br.GetReadObject(type));
                        else {
                            clSkillGroup obj = ClassCreator.Create(br.ReadString()) as clSkillGroup;

                            if(obj != null) {
                                // Registering here lets skills or other objects read later with
                                // the same reader refer to this group by id.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            SkillGroups.Add(obj);
                        }
                    }
                }
            };

            // ItemGroups is a list of clItemGroup with the shared element rules.
            ReadField[Utils.GetHash("ItemGroups", "List<clItemGroup>")] = ReadField[Utils.GetHash(4882551277059266994L, 6719989662309351103L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length nulls ItemGroups and skips the element loop entirely.
                if(length == -1) ItemGroups = null;
                else {
                    ItemGroups = new List<clItemGroup>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) ItemGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) ItemGroups.Add((clItemGroup)ClassCreator.StaticObjects[hash]);
                            else ItemGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) ItemGroups.Add((clItemGroup)br.GetReadObject(type));
                        else {
                            // A new group is built from its class name, then its body is read
                            // after registration.
                            clItemGroup obj = ClassCreator.Create(br.ReadString()) as clItemGroup;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            ItemGroups.Add(obj);
                        }
                    }
                }
            };

            // Items is a list of clItemType read with the usual rules.
            ReadField[Utils.GetHash("Items", "List<clItemType>")] = ReadField[Utils.GetHash(2828909845129868676L, 1405742100731796767L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Items = null;
                else {
                    Items = new List<clItemType>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 2 with tags 12 and -1: element 0 is built, registered as
                        // id 12 and deserialized, and element 1 is null.
                        type = br.ReadInt32();
                        if(type == -1) Items.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Items.Add((clItemType)ClassCreator.StaticObjects[hash]);
                            else Items.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Items.Add((clItemType)br.GetReadObject(type));
                        else {
                            clItemType obj = ClassCreator.Create(br.ReadString()) as clItemType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // An item whose data refers back to id 12, or whatever its own id
                                // is, receives this item, because registration has already
                                // happened.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Items.Add(obj);
                        }
                    }
                }
            };

            // ItemLegal is a list of clItemLegal under the same rules.
            ReadField[Utils.GetHash("ItemLegal", "List<clItemLegal>")] = ReadField[Utils.GetHash(4558356004685893983L, 7314558975512659189L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) ItemLegal = null;
                else {
                    ItemLegal = new List<clItemLegal>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) ItemLegal.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // An unknown hash silently yields null, so a missing shared object
                            // cannot be told apart from a written null once the list is built.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) ItemLegal.Add((clItemLegal)ClassCreator.StaticObjects[hash]);
                            else ItemLegal.Add(null);
                        }
                        else if(br.ContainReadObject(type)) ItemLegal.Add((clItemLegal)br.GetReadObject(type));
                        else {
                            clItemLegal obj = ClassCreator.Create(br.ReadString()) as clItemLegal;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The body is read right after the class name and registration.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            ItemLegal.Add(obj);
                        }
                    }
                }
            };

            // IngredientProperty is a list of clIngredientPropertyType registered under its two
            // keys.
            ReadField[Utils.GetHash("IngredientProperty", "List<clIngredientPropertyType>")] = ReadField[Utils.GetHash(2180456250332223578L, 991488818885751127L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length leaves IngredientProperty null rather than empty.
                if(length == -1) IngredientProperty = null;
                else {
                    IngredientProperty = new List<clIngredientPropertyType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) IngredientProperty.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) IngredientProperty.Add((clIngredientPropertyType)ClassCreator.StaticObjects[hash]);
                            else IngredientProperty.Add(null);
                        }
                        else if(br.ContainReadObject(type)) IngredientProperty.Add((clIngredientPropertyType)br.GetReadObject(type));
                        else {
                            clIngredientPropertyType obj = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;

                            if(obj != null) {
                                // A property registered here can be reused by id in Recipe or any
                                // later field read with the same reader.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            IngredientProperty.Add(obj);
                        }
                    }
                }
            };

            // Recipe is a list of clRecipe, assigned to a field named in the singular but holding
            // many entries.
            ReadField[Utils.GetHash("Recipe", "List<clRecipe>")] = ReadField[Utils.GetHash(2396629036439423918L, 5314944460320923074L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Recipe = null;
                else {
                    Recipe = new List<clRecipe>();

                    for(int i = 0; i < length; i++) {
                        // Each recipe entry costs one tag, plus a hash for -2 or a class name and
                        // body for a new id.
                        type = br.ReadInt32();
                        if(type == -1) Recipe.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Recipe.Add((clRecipe)ClassCreator.StaticObjects[hash]);
                            else Recipe.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Recipe.Add((clRecipe)br.GetReadObject(type));
                        else {
                            clRecipe obj = ClassCreator.Create(br.ReadString()) as clRecipe;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The recipe's body is read after registration, so references
                                // inside it to its own id resolve to this recipe.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Recipe.Add(obj);
                        }
                    }
                }
            };

            // ItemState is a list of clItemState read with the shared scheme.
            ReadField[Utils.GetHash("ItemState", "List<clItemState>")] = ReadField[Utils.GetHash(2216485193783969001L, 8179251099685922762L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Each read replaces ItemState wholesale: a -1 sets it to null, any other length
                // assigns a fresh list.
                if(length == -1) ItemState = null;
                else {
                    ItemState = new List<clItemState>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) ItemState.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) ItemState.Add((clItemState)ClassCreator.StaticObjects[hash]);
                            else ItemState.Add(null);
                        }
                        else if(br.ContainReadObject(type)) ItemState.Add((clItemState)br.GetReadObject(type));
                        else {
                            // A class name that builds something other than clItemState becomes a
                            // null entry.
                            clItemState obj = ClassCreator.Create(br.ReadString()) as clItemState;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            ItemState.Add(obj);
                        }
                    }
                }
            };

            // Books is a list of clBookType under the usual rules.
            ReadField[Utils.GetHash("Books", "List<clBookType>")] = ReadField[Utils.GetHash(2716452021523301002L, 698765183885421659L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Books = null;
                else {
                    Books = new List<clBookType>();

                    for(int i = 0; i < length; i++) {
                        // A repeated id adds the same book object again, so one clBookType can
                        // occupy several slots.
                        type = br.ReadInt32();
                        if(type == -1) Books.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Books.Add((clBookType)ClassCreator.StaticObjects[hash]);
                            else Books.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Books.Add((clBookType)br.GetReadObject(type));
                        else {
                            clBookType obj = ClassCreator.Create(br.ReadString()) as clBookType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The body is read in place once the book is registered.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Books.Add(obj);
                        }
                    }
                }
            };

            // StartingEquipment is a list of clLoot, a different element type from the clLootTable
            // list in Loot.
            ReadField[Utils.GetHash("StartingEquipment", "List<clLoot>")] = ReadField[Utils.GetHash(8914480185416632936L, 8521624844690296360L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length makes StartingEquipment null; 0 yields an empty list.
                if(length == -1) StartingEquipment = null;
                else {
                    StartingEquipment = new List<clLoot>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) StartingEquipment.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) StartingEquipment.Add((clLoot)ClassCreator.StaticObjects[hash]);
                            else StartingEquipment.Add(null);
                        }
                        else if(br.ContainReadObject(type)) StartingEquipment.Add((clLoot)br.GetReadObject(type));
                        else {
                            // Only instances of clLoot or a derived type pass the as cast.
                            clLoot obj = ClassCreator.Create(br.ReadString()) as clLoot;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            StartingEquipment.Add(obj);
                        }
                    }
                }
            };

            // EquipmentSlots is a list of clEquipmentSlot with the shared rules.
            ReadField[Utils.GetHash("EquipmentSlots", "List<clEquipmentSlot>")] = ReadField[Utils.GetHash(8818292425727679622L, 8530061676266133469L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) EquipmentSlots = null;
                else {
                    EquipmentSlots = new List<clEquipmentSlot>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) EquipmentSlots.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // A found slot is the shared static instance, not a copy, so every
                            // list holding it refers to one object.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) EquipmentSlots.Add((clEquipmentSlot)ClassCreator.StaticObjects[hash]);
                            else EquipmentSlots.Add(null);
                        }
                        else if(br.ContainReadObject(type)) EquipmentSlots.Add((clEquipmentSlot)br.GetReadObject(type));
                        else {
                            clEquipmentSlot obj = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The slot's body is read after registration, right behind its
                                // class name.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            EquipmentSlots.Add(obj);
                        }
                    }
                }
            };

            // Loot is a list of clLootTable read with the usual length and tag scheme.
            ReadField[Utils.GetHash("Loot", "List<clLootTable>")] = ReadField[Utils.GetHash(3671616861835336248L, 6553920293545741481L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Loot = null;
                else {
                    Loot = new List<clLootTable>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 2 with tags 3 and -2 followed by hash 0: element 0 is a
                        // new table registered as id 3, and element 1 is null.
                        type = br.ReadInt32();
                        if(type == -1) Loot.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Loot.Add((clLootTable)ClassCreator.StaticObjects[hash]);
                            else Loot.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Loot.Add((clLootTable)br.GetReadObject(type));
                        else {
                            clLootTable obj = ClassCreator.Create(br.ReadString()) as clLootTable;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // Reading the body after registration lets a loot table that lists
                                // itself by id get this same instance.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Loot.Add(obj);
                        }
                    }
                }
            };

            // Biomes is a list of clBiomeType under the same rules.
            ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(721286660915224043L, 7963073074583192681L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length nulls Biomes; other lengths start a new list.
                if(length == -1) Biomes = null;
                else {
                    Biomes = new List<clBiomeType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Biomes.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Biomes.Add((clBiomeType)ClassCreator.StaticObjects[hash]);
                            else Biomes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Biomes.Add((clBiomeType)br.GetReadObject(type));
                        else {
                            clBiomeType obj = ClassCreator.Create(br.ReadString()) as clBiomeType;

                            if(obj != null) {
                                // Location or creature data read later with the same reader can
                                // reuse this biome through its id.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Biomes.Add(obj);
                        }
                    }
                }
            };

            // LocationTypes is a list of clLocationType registered under its two keys.
            ReadField[Utils.GetHash("LocationTypes", "List<clLocationType>")] = ReadField[Utils.GetHash(7134363908855316587L, 7602695188719878047L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) LocationTypes = null;
                else {
                    LocationTypes = new List<clLocationType>();

                    for(int i = 0; i < length; i++) {
                        // Any tag other than -1 or -2 is looked up in the reader's table first;
                        // only an unknown one causes a class name to be read.
                        type = br.ReadInt32();
                        if(type == -1) LocationTypes.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LocationTypes.Add((clLocationType)ClassCreator.StaticObjects[hash]);
                            else LocationTypes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LocationTypes.Add((clLocationType)br.GetReadObject(type));
                        else {
                            clLocationType obj = ClassCreator.Create(br.ReadString()) as clLocationType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The location type's body is read in place after registration.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            LocationTypes.Add(obj);
                        }
                    }
                }
            };

            // Reputation is a list of clReputation read with the shared scheme.
            ReadField[Utils.GetHash("Reputation", "List<clReputation>")] = ReadField[Utils.GetHash(1279736322247642770L, 7440656319584883010L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Null and empty stay distinct for Reputation: -1 gives null, 0 gives an empty
                // list.
                if(length == -1) Reputation = null;
                else {
                    Reputation = new List<clReputation>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Reputation.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Reputation.Add((clReputation)ClassCreator.StaticObjects[hash]);
                            else Reputation.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Reputation.Add((clReputation)br.GetReadObject(type));
                        else {
                            // A reputation class name that does not produce a clReputation becomes
                            // a null entry.
                            clReputation obj = ClassCreator.Create(br.ReadString()) as clReputation;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Reputation.Add(obj);
                        }
                    }
                }
            };

            // Creatures is a list of CreatureType under the usual rules.
            ReadField[Utils.GetHash("Creatures", "List<CreatureType>")] = ReadField[Utils.GetHash(306955491736294693L, 1315760028363062114L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Creatures = null;
                else {
                    Creatures = new List<CreatureType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Creatures.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // The explicit cast here throws if the static object under this hash
                            // is not a CreatureType, while a wrong type from Create becomes null.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Creatures.Add((CreatureType)ClassCreator.StaticObjects[hash]);
                            else Creatures.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Creatures.Add((CreatureType)br.GetReadObject(type));
                        else {
                            CreatureType obj = ClassCreator.Create(br.ReadString()) as CreatureType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The creature's body is read right after its class name and
                                // registration.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Creatures.Add(obj);
                        }
                    }
                }
            };

            // MapNames is a list of clMapName read with the shared scheme.
            ReadField[Utils.GetHash("MapNames", "List<clMapName>")] = ReadField[Utils.GetHash(7855041083421029702L, 4612449350721723549L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length sets MapNames to null and reads no tags.
                if(length == -1) MapNames = null;
                else {
                    MapNames = new List<clMapName>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) MapNames.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) MapNames.Add((clMapName)ClassCreator.StaticObjects[hash]);
                            else MapNames.Add(null);
                        }
                        else if(br.ContainReadObject(type)) MapNames.Add((clMapName)br.GetReadObject(type));
                        else {
                            // Each new map name is built from its class name, then filled in
                            // place.
                            clMapName obj = ClassCreator.Create(br.ReadString()) as clMapName;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            MapNames.Add(obj);
                        }
                    }
                }
            };

            // LocationGroups is a list of clLocationGroup under the same rules.
            ReadField[Utils.GetHash("LocationGroups", "List<clLocationGroup>")] = ReadField[Utils.GetHash(2146309895916919597L, 1137503032851338127L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) LocationGroups = null;
                else {
                    LocationGroups = new List<clLocationGroup>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 2 with tags 6 and 6: the first builds and registers a
                        // group, and the second appends that same group without reading anything
                        // more.
                        type = br.ReadInt32();
                        if(type == -1) LocationGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) LocationGroups.Add((clLocationGroup)ClassCreator.StaticObjects[hash]);
                            else LocationGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) LocationGroups.Add((clLocationGroup)br.GetReadObject(type));
                        else {
                            clLocationGroup obj = ClassCreator.Create(br.ReadString()) as clLocationGroup;

                            if(obj != null) {
                                // Registration makes this group reachable by id for the rest of
                                // this reader's use.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            LocationGroups.Add(obj);
                        }
                    }
                }
            };

            // CreatureGroups is a list of clCreatureGroup registered under its two keys.
            ReadField[Utils.GetHash("CreatureGroups", "List<clCreatureGroup>")] = ReadField[Utils.GetHash(6198956386408445856L, 6271013257079926856L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length leaves CreatureGroups null rather than empty.
                if(length == -1) CreatureGroups = null;
                else {
                    CreatureGroups = new List<clCreatureGroup>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) CreatureGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) CreatureGroups.Add((clCreatureGroup)ClassCreator.StaticObjects[hash]);
                            else CreatureGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) CreatureGroups.Add((clCreatureGroup)br.GetReadObject(type));
                        else {
                            clCreatureGroup obj = ClassCreator.Create(br.ReadString()) as clCreatureGroup;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The group's body is read after registration, so self-references
                                // by id resolve to this instance.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            CreatureGroups.Add(obj);
                        }
                    }
                }
            };

            // EnemyGroups is a list of clEnemyGroup, stored separately from CreatureGroups.
            ReadField[Utils.GetHash("EnemyGroups", "List<clEnemyGroup>")] = ReadField[Utils.GetHash(1970195016756679821L, 5428958745839538980L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) EnemyGroups = null;
                else {
                    EnemyGroups = new List<clEnemyGroup>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) EnemyGroups.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // Only a nonzero, known hash yields a shared enemy group; all other
                            // hashes append null.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) EnemyGroups.Add((clEnemyGroup)ClassCreator.StaticObjects[hash]);
                            else EnemyGroups.Add(null);
                        }
                        else if(br.ContainReadObject(type)) EnemyGroups.Add((clEnemyGroup)br.GetReadObject(type));
                        else {
                            clEnemyGroup obj = ClassCreator.Create(br.ReadString()) as clEnemyGroup;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The body follows the class name and is read here.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            EnemyGroups.Add(obj);
                        }
                    }
                }
            };

            // MapEvents is a list of EventType, a different element type from the clEventType list
            // in Events.
            ReadField[Utils.GetHash("MapEvents", "List<EventType>")] = ReadField[Utils.GetHash(8583138809481630049L, 2818530656781695428L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length nulls MapEvents; 0 gives an empty list.
                if(length == -1) MapEvents = null;
                else {
                    MapEvents = new List<EventType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) MapEvents.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) MapEvents.Add((EventType)ClassCreator.StaticObjects[hash]);
                            else MapEvents.Add(null);
                        }
                        else if(br.ContainReadObject(type)) MapEvents.Add((EventType)br.GetReadObject(type));
                        else {
                            // Only instances of EventType or a derived type pass the as cast.
                            EventType obj = ClassCreator.Create(br.ReadString()) as EventType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            MapEvents.Add(obj);
                        }
                    }
                }
            };

            // Rooms is a list of clRoomType read with the usual rules.
            ReadField[Utils.GetHash("Rooms", "List<clRoomType>")] = ReadField[Utils.GetHash(1496013543553909044L, 1658143127153695044L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Rooms = null;
                else {
                    Rooms = new List<clRoomType>();

                    for(int i = 0; i < length; i++) {
                        // One tag per room decides whether it is null, shared, reused by id or
                        // newly built.
                        type = br.ReadInt32();
                        if(type == -1) Rooms.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Rooms.Add((clRoomType)ClassCreator.StaticObjects[hash]);
                            else Rooms.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Rooms.Add((clRoomType)br.GetReadObject(type));
                        else {
                            clRoomType obj = ClassCreator.Create(br.ReadString()) as clRoomType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The room's body is read after registration, right behind its
                                // class name.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Rooms.Add(obj);
                        }
                    }
                }
            };

            // Tasks is a list of clTaskType under the shared scheme.
            ReadField[Utils.GetHash("Tasks", "List<clTaskType>")] = ReadField[Utils.GetHash(4774640983478667220L, 1099703687131755458L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length sets Tasks to null; any other length starts a fresh list.
                if(length == -1) Tasks = null;
                else {
                    Tasks = new List<clTaskType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Tasks.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Tasks.Add((clTaskType)ClassCreator.StaticObjects[hash]);
                            else Tasks.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Tasks.Add((clTaskType)br.GetReadObject(type));
                        else {
                            // A class name that does not yield a clTaskType becomes a null task.
                            clTaskType obj = ClassCreator.Create(br.ReadString()) as clTaskType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Tasks.Add(obj);
                        }
                    }
                }
            };

            // Activities is a list of clActivity registered under its two keys.
            ReadField[Utils.GetHash("Activities", "List<clActivity>")] = ReadField[Utils.GetHash(3989259113816443144L, 4493624843958507634L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Activities = null;
                else {
                    Activities = new List<clActivity>();

                    for(int i = 0; i < length; i++) {
                        // Tracing length 1 with tag -1: Activities ends as a list holding a single
                        // null.
                        type = br.ReadInt32();
                        if(type == -1) Activities.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Activities.Add((clActivity)ClassCreator.StaticObjects[hash]);
                            else Activities.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Activities.Add((clActivity)br.GetReadObject(type));
                        else {
                            clActivity obj = ClassCreator.Create(br.ReadString()) as clActivity;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The activity's body is read in place after registration.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Activities.Add(obj);
                        }
                    }
                }
            };

            // Abilities is a list of clAbility read with the usual rules.
            ReadField[Utils.GetHash("Abilities", "List<clAbility>")] = ReadField[Utils.GetHash(2504881418233436770L, 6558119227042850098L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Abilities = null;
                else {
                    Abilities = new List<clAbility>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Abilities.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // A found ability is the shared instance from StaticObjects, so
                            // several lists can hold the same ability object.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Abilities.Add((clAbility)ClassCreator.StaticObjects[hash]);
                            else Abilities.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Abilities.Add((clAbility)br.GetReadObject(type));
                        else {
                            clAbility obj = ClassCreator.Create(br.ReadString()) as clAbility;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // Registration before this call lets data inside the ability that
                                // refers to its own id resolve to it.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Abilities.Add(obj);
                        }
                    }
                }
            };

            // Events is a list of clEventType, kept apart from MapEvents, which holds EventType.
            ReadField[Utils.GetHash("Events", "List<clEventType>")] = ReadField[Utils.GetHash(6864364011190799019L, 469252501828504808L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length nulls Events without touching MapEvents.
                if(length == -1) Events = null;
                else {
                    Events = new List<clEventType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Events.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Events.Add((clEventType)ClassCreator.StaticObjects[hash]);
                            else Events.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Events.Add((clEventType)br.GetReadObject(type));
                        else {
                            // Each new event is built from its class name and then filled in
                            // place.
                            clEventType obj = ClassCreator.Create(br.ReadString()) as clEventType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Events.Add(obj);
                        }
                    }
                }
            };

            // Parameters is a list of clParameterType, a different element type from the
            // ParameterType list in StatParameters.
            ReadField[Utils.GetHash("Parameters", "List<clParameterType>")] = ReadField[Utils.GetHash(774525383281506965L, 558352455793145894L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length sets Parameters to null; 0 gives an empty list.
                if(length == -1) Parameters = null;
                else {
                    Parameters = new List<clParameterType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Parameters.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Parameters.Add((clParameterType)ClassCreator.StaticObjects[hash]);
                            else Parameters.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Parameters.Add((clParameterType)br.GetReadObject(type));
                        else {
                            clParameterType obj = ClassCreator.Create(br.ReadString()) as clParameterType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The parameter's body is read after registration, right behind
                                // its class name.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Parameters.Add(obj);
                        }
                    }
                }
            };

            // Spells is a list of clSpell under the usual rules.
            ReadField[Utils.GetHash("Spells", "List<clSpell>")] = ReadField[Utils.GetHash(2955210901382843683L, 1946404583668486749L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Spells = null;
                else {
                    Spells = new List<clSpell>();

                    for(int i = 0; i < length; i++) {
                        // Any tag other than -1 or -2, zero included, is treated as an object id
                        // for the spell.
                        type = br.ReadInt32();
                        if(type == -1) Spells.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Spells.Add((clSpell)ClassCreator.StaticObjects[hash]);
                            else Spells.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Spells.Add((clSpell)br.GetReadObject(type));
                        else {
                            clSpell obj = ClassCreator.Create(br.ReadString()) as clSpell;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The spell's body is read in place once the spell is registered.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            Spells.Add(obj);
                        }
                    }
                }
            };

            // Knowledge is a list of clKnowledgeType read with the shared scheme.
            ReadField[Utils.GetHash("Knowledge", "List<clKnowledgeType>")] = ReadField[Utils.GetHash(1333674070907034774L, 5206769749451363097L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length leaves Knowledge null rather than empty.
                if(length == -1) Knowledge = null;
                else {
                    Knowledge = new List<clKnowledgeType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Knowledge.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Knowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[hash]);
                            else Knowledge.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Knowledge.Add((clKnowledgeType)br.GetReadObject(type));
                        else {
                            // Only instances of clKnowledgeType or a derived type pass the as
                            // cast.
                            clKnowledgeType obj = ClassCreator.Create(br.ReadString()) as clKnowledgeType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Knowledge.Add(obj);
                        }
                    }
                }
            };

            // Colors is a list of clColor, kept apart from the clColorType list in ColorTypes.
            ReadField[Utils.GetHash("Colors", "List<clColor>")] = ReadField[Utils.GetHash(3910014730770311372L, 4810734650869679639L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                if(length == -1) Colors = null;
                else {
                    Colors = new List<clColor>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) Colors.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            // A zero or unknown hash appends null; a known one appends the shared
                            // clColor itself.
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) Colors.Add((clColor)ClassCreator.StaticObjects[hash]);
                            else Colors.Add(null);
                        }
                        else if(br.ContainReadObject(type)) Colors.Add((clColor)br.GetReadObject(type));
                        else {
                            clColor obj = ClassCreator.Create(br.ReadString()) as clColor;

                            if(obj != null) {
                                // A color registered here can be reused by id in any later field
                                // read with the same reader.
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            Colors.Add(obj);
                        }
                    }
                }
            };

            // ColorTypes is a list of clColorType under the usual length and tag rules.
            ReadField[Utils.GetHash("ColorTypes", "List<clColorType>")] = ReadField[Utils.GetHash(6918421090656886427L, 36920856341652507L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // A -1 length nulls ColorTypes; any other length assigns a new list.
                if(length == -1) ColorTypes = null;
                else {
                    ColorTypes = new List<clColorType>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) ColorTypes.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) ColorTypes.Add((clColorType)ClassCreator.StaticObjects[hash]);
                            else ColorTypes.Add(null);
                        }
                        else if(br.ContainReadObject(type)) ColorTypes.Add((clColorType)br.GetReadObject(type));
                        else {
                            // A class name that does not produce a clColorType becomes a null
                            // entry.
                            clColorType obj = ClassCreator.Create(br.ReadString()) as clColorType;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                obj.DeserializeBinVersionSafe(br);
                            }

                            ColorTypes.Add(obj);
                        }
                    }
                }
            };

            // GameEnds is a list of clGameEnd and is the last entry added to ReadField before the
            // constructor returns.
            ReadField[Utils.GetHash("GameEnds", "List<clGameEnd>")] = ReadField[Utils.GetHash(4142320594037222884L, 5871702223997020835L)] = br => {
                int type = 0;
                int length = 0;

                length = br.ReadInt32();

                // Null and empty stay distinct for GameEnds: -1 gives null, 0 gives an empty list.
                if(length == -1) GameEnds = null;
                else {
                    GameEnds = new List<clGameEnd>();

                    for(int i = 0; i < length; i++) {
                        type = br.ReadInt32();
                        if(type == -1) GameEnds.Add(null);
                        else if(type == -2) {
                            long hash = br.ReadInt64();
                            if(hash != 0 && ClassCreator.StaticObjects.ContainsKey(hash)) GameEnds.Add((clGameEnd)ClassCreator.StaticObjects[hash]);
                            else GameEnds.Add(null);
                        }
                        else if(br.ContainReadObject(type)) GameEnds.Add((clGameEnd)br.GetReadObject(type));
                        else {
                            clGameEnd obj = ClassCreator.Create(br.ReadString()) as clGameEnd;

                            if(obj != null) {
                                br.AddToReadObject(type, obj);

                                // The body of each new game end is read right after registration,
                                // so references inside it to its own id resolve to this object.
                                obj.DeserializeBinVersionSafe(br);
                            }

                            GameEnds.Add(obj);
                        }
                    }
                }
            };
        }
    }
}
