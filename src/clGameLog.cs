/*
 * Collects game events into a log and saves that log in several formats. A caller opens an event
 * with AddLogEvent, appends typed blocks with AddLogBlock or AddBlock, and fills the last block
 * through AddLogObjects. EndEvent, or the next AddLogEvent, closes the event. Closing goes through
 * FormatLog: it drops banned block types, merges each run of same-type blocks per character with
 * StackLog, stores the result in List and indexes it by block type for FilterByBlockType. The open
 * event and the blockLogged flag are the state these methods share, and EndBlock prints each
 * finished block once in game mode. The rest saves and loads List, Banned and CurrentQuest in four
 * forms: plain binary, version-safe binary with per-field keys and skip offsets, a string file and
 * a string form. It can also patch them from mod data by static object ID.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Log of game events.
    /// </summary>
    public class clGameLog : ISerializeBin, ILoggable
    {
        /// <summary>
        /// The event being built. AddLogEvent sets it, the block and object methods write into it,
        /// and EndEvent formats it into List and sets it back to null, so it is null whenever no
        /// event is open.
        /// </summary>
        private clLogEvent newEvent;
        /// <summary>
        /// False after a block is appended and true once EndBlock has handled the last block of the
        /// open event. This makes each block's debug text print once, either when the next block
        /// arrives or when the event ends.
        /// </summary>
        private bool blockLogged = false;
        /// <summary>
        /// Per block type, the single-type clones of stored events made by FilterEvent. It is not
        /// serialized, copied, or emptied by Clear; FilterAllEvents rebuilds it from List.
        /// </summary>
        private Dictionary<clLogBlockType, List<clLogEvent>> filteredEvents = new Dictionary<clLogBlockType, List<clLogEvent>>();

        /// <summary>
        /// Hook called with each log made by the parameterless constructor, which includes the logs
        /// built by DeserializeObject and DeserializeObjectVersionSafe; the copy constructor does
        /// not call it.
        /// </summary>
        public static Action<clGameLog> OnObjectCreated;
        /// <summary>
        /// Static object ID reported by Static_ObjectID. Deserialize sets it from "StaticObjectID"
        /// only when called with isStatic.
        /// </summary>
        public long clGameLog_ObjectID;
        /// <summary>
        /// Maps a field key read from the version-safe format to the reader for that field; the
        /// static constructor registers every field under two keys.
        /// </summary>
        private static Dictionary<string, DReadclGameLogField> ReadField;
        /// <summary>
        /// Backing value for HashID, where zero means no hash has been assigned yet.
        /// </summary>
        private int hashID;

        public clGameLog PrototypeObject = null;
        /// <summary>
        /// Formatted events, one per ended event that had blocks, in the order they were ended.
        /// </summary>
        public clList<clLogEvent> List = new clList<clLogEvent>();
        /// <summary>
        /// Block types that FormatLog drops when an event ends; events already stored in List keep
        /// their blocks of these types.
        /// </summary>
        public List<clLogBlockType> Banned = new List<clLogBlockType>();
        /// <summary>
        /// Active quest, set by AddQuest. It decides the event position, lets block types with a
        /// NewEvent open events by themselves, and controls whether EndBlock prints.
        /// </summary>
        public clQuest CurrentQuest = null;

        /// <summary>
        /// Signature of the ReadField entries: read one field from br into obj.
        /// </summary>
        private delegate void DReadclGameLogField(GBufferReader br, clGameLog obj);

        /// <summary>
        /// Returns the event still being built, or null when none is open, for example right after
        /// EndEvent.
        /// </summary>
        public clLogEvent GetCurrentLogEvent()
        {
            return newEvent;
        }

        /// <summary>
        /// Start building a log event.
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Location"></param>
        /// <param name="Object"></param>
        /// <param name="QuestEvent"></param>
        public void AddLogEvent(clLogEventType Type, BaseObject Location = null, BaseObject Object = null,
            clQuestEventType QuestEvent = null)
        {
            // Starting an event while another is open ends the old one first, so that one is
            // formatted and stored rather than discarded.
            if (newEvent != null) EndEvent();
            
            stCoordinate position;
            // With no quest, or a quest whose type has TaskFlag set, the event is placed at the
            // spire's coordinate; otherwise it is placed at the quest's current position. The
            // biome below is looked up at that same position.
            if (CurrentQuest == null || CurrentQuest.QuestType.TaskFlag) { position = new stCoordinate(SM.Game.Spire.Coord.q, SM.Game.Spire.Coord.r); }
            else { position = CurrentQuest.CurrentPosition; }

            // Time is the current game time; later blocks copy it and HasEventLog compares against
            // it.
            newEvent = new clLogEvent()
            {
                Type = Type, Object = Object, Location = Location, Time = SM.Time, Biome = MapLogic.MapGetBiome(position.X, position.Y).Type,
                Position = position, QuestEvent = QuestEvent
            };
            // Each event starts with an empty block list, so AddLogObjects only has somewhere to
            // write after an AddLogBlock or AddBlock.
            newEvent.BlockList = new List<clLogBlock>();
        }

        /// <summary>
        /// Add a block of log with the associated objects.
        /// Can have multiple blocks in one event with the same block type.
        /// </summary>
        /// <param name="Params"></param> 
        public void AddLogBlock(params object[] Params)
        {
            // The block type is Params[0] when that is a clLogBlockType. With no arguments, or
            // when the first argument is something else, the default type is used and that
            // argument is treated as an object by AddLogObjects below.
            clLogBlockType blockType = Params.Length == 0 ? GameData.LogBlockTypes_Obj.Default : Params[0] as clLogBlockType ?? GameData.LogBlockTypes_Obj.Default;
            // During a quest, a block type that names a NewEvent opens an event of that type, but
            // only when no open event has the current time. Example: two such blocks at time 5
            // share one event, while a block at time 6 opens a new event and so ends the old one.
            if (CurrentQuest != null && blockType.NewEvent != null && !HasEventLog(SM.Time))
            {
                AddLogEvent(blockType.NewEvent);
            }

            if (newEvent != null)
            {
                // Prints the previous block before it stops being the last one, since EndBlock
                // only ever looks at the last block.
                if (!blockLogged) EndBlock();

                clLogBlock newBlock = new clLogBlock() { Type = blockType };
                // Blocks take the event's time rather than SM.Time, so all blocks of one event
                // share a time even when added later.
                newBlock.Time = newEvent.Time;
                newEvent.BlockList.Add(newBlock);
                // The new block is now last and not yet printed.
                blockLogged = false;
            }
            else
            {
                // With no open event no block is made; AddLogObjects below then finds no event,
                // logs its own error and returns.
                Error.AddLog("!! Error! Trying to append block to empty log!");
            }

            // All arguments, the leading block type included, go to AddLogObjects. A leading type
            // equals the new last block's type and is skipped there, while any other first
            // argument becomes an object of the default block.
            if (Params != null && Params.Length != 0) AddLogObjects(Params);
        }

        /// <summary>
        /// Adds <see cref="clLogBlock"/> to current log event.
        /// </summary>
        /// <param name="LogBlock"></param>
        public void AddBlock(clLogBlock LogBlock)
        {
            // Unlike AddLogBlock, the caller's block is appended as given: its time is not set, no
            // objects are added and no quest event is opened.
            if (newEvent != null)
            {
                if (!blockLogged) EndBlock();

                newEvent.BlockList.Add(LogBlock);
                blockLogged = false;
            }
            else
            {
                Error.AddLog("!! Error! Trying to append block to empty log!");
            }
        }

        /// <summary>
        /// Add Objects to last block of log
        /// Objects can be single and string value or tuple ,,string: value or List
        /// </summary>
        /// <param name="Params"></param>
        public void AddLogObjects(params object[] Params)
        {
            int index = 0;

            if (newEvent != null)
            {
                // Objects are always written to the last block of the open event.
                index = newEvent.BlockList.Count - 1;
                if (index < 0)
                {
                    // An event with no blocks has nowhere to put objects, so the call does nothing
                    // beyond logging the error.
                    Error.AddLog("!! Error! There is no block to append objects!");
                    return;
                }
            }
            else
            {
                Error.AddLog("!! Error! Trying to append block to empty log!");
                return;
            }

            clLogBlock currentBlock = newEvent.BlockList[index];

            // Each argument is tested against the cases below in order. The first case that ends
            // in continue decides what happens to it, and anything left over is wrapped as a
            // clLogObject and added to the block.
            foreach (var next in Params)
            {
                // A null argument is skipped with a warning instead of stopping the remaining
                // arguments.
                if (next == null)
                {
                    Log.AddLog("!! Warning! Null in AddLogObjects params!");
                    continue;
                }

                clLogBlockType newBlockType = next as clLogBlockType;
                if (newBlockType != null)
                {
                    // A block type equal to the last block's type is skipped. A different one
                    // appends a new block of that type through AddLogBlock.
                    if (currentBlock.Type != newBlockType) AddLogBlock(newBlockType);
                    continue;
                }

                // An enumerable argument, such as a List of objects, is expanded and its items
                // handled by a recursive call; an empty one adds nothing.
                System.Collections.IEnumerable objlist = next as System.Collections.IEnumerable;
                if (objlist != null)
                {
                    object[] array = objlist.Cast<object>().ToArray();
                    if (array.Length > 0) AddLogObjects(array); // add recursively
                    continue;
                }

                // The first character in the arguments fills the block's Character, as does a
                // battle unit whose Unit is a character. There is no continue here, so the same
                // argument also goes through the checks below and is added as an object.
                if (currentBlock.Character == null)
                {
                    currentBlock.Character = next as clCharacter;
                    if (currentBlock.Character == null)
                    {
                        clBattleUnit battleUnit = next as clBattleUnit;
                        if (battleUnit != null) currentBlock.Character = battleUnit.Unit as clCharacter;
                    }
                }
                // The first room type fills the block's Room and is not added as an object. Any
                // later room type is added as an object, because Room is no longer null.
                if (currentBlock.Room == null)
                {
                    currentBlock.Room = next as clRoomType;
                    if (currentBlock.Room != null) continue;
                }
                // An int that follows an object sets that object's Value. Example:
                // AddLogObjects(item, 3) gives the item's entry Value 3, and an int after a perk
                // replaces its count of 1.
                if (next is int && currentBlock.ObjList.Count>0)
                {
                    currentBlock.ObjList[currentBlock.ObjList.Count - 1].Value = (int)next;
                    continue;
                }

                // A ready-made clLogObject is added exactly as given.
                clLogObject logObject = next as clLogObject;
                if (logObject != null)
                {
                    currentBlock.ObjList.Add(logObject);
                    continue;
                }

                // Every other argument is wrapped here; Obj is null for arguments that are not a
                // BaseObject.
                logObject = new clLogObject() {Obj = next as BaseObject};

                // Text takes the gender of the block's character, so it gets one only if the
                // character came earlier in the same or an earlier call.
                clLogText logText = next as clLogText;
                if (logText != null)
                {
                    if (currentBlock.Character != null)
                        logObject.Gender = currentBlock.Character.Gender;
                }

                // Items are logged by their item type so StackLog can match equal items. With
                // durability, Value holds the item's durability and LogID its ID. Otherwise Value
                // is the quantity and NotStackable is cleared, so stacks of 3 and 2 of one type
                // end up as one entry with Value 5.
                clItem invItem = next as clItem;
                if (invItem != null)
                {
                    logObject.Obj = invItem.ItemType;
                    if (invItem.ItemType.Durability > 0)
                    {
                        logObject.Value = invItem.Durability;
                        logObject.LogID = invItem.ID;
                    }
                        
                    else
                    {
                        logObject.NotStackable = false;
                        logObject.Value = invItem.Quantity;
                    }
                }
                // A bare item type is marked not stackable when the type has durability, so
                // StackLog keeps each such entry separate.
                clItemType itemType = next as clItemType;
                if (itemType != null)
                {
                    logObject.NotStackable = itemType.Durability > 0;
                }

                // Conditions, crafts and perks count as 1 each, so StackLog turns repeats into a
                // count: the same perk logged three times in one run of blocks ends with Value 3.
                clConditionType condition = next as clConditionType;
                if (condition != null) logObject.Value = 1;

                clCraftType craft = next as clCraftType;
                if (craft != null) logObject.Value = 1;

                // Perks also take the gender of the block's character, as text does.
                clPerkType perk = next as clPerkType;
                if (perk != null)
                {
                    logObject.Value = 1;
                    if (currentBlock.Character != null)
                        logObject.Gender = currentBlock.Character.Gender;
                }

                // A location counts as 1 only in discovery events; in other events its Value is
                // not set here.
                clLocation locationdisc = next as clLocation;
                if (locationdisc != null && newEvent.Type == GameData.LogEventTypes_Obj.Discovery) logObject.Value = 1;

                currentBlock.ObjList.Add(logObject);

            }
        }

        /// <summary>
        /// Builds the stored form of an ended event. Blocks are walked in order, and each run of
        /// consecutive blocks of one type becomes one block per character plus one block for that
        /// run's blocks without a character, with equal objects summed by StackLog. Example: A(X:
        /// perk p), A(X: perk p), A(no character: item i), B becomes A(X: p=2), A(i) and then B's
        /// blocks.
        /// </summary>
        void FormatLog(clLogEvent eventLog)
        {
            // An event without blocks is dropped entirely: it is neither added to List nor
            // filtered.
            if (eventLog.BlockList == null || eventLog.BlockList.Count == 0)
                return;
            // setup stack of log blocks
            clLogEvent uniqueEvent = eventLog.CloneEvent();
            // Collects the objects of the current run's blocks that have no character; it reaches
            // the event only if it got objects.
            clLogBlock uniqueBlock = new clLogBlock();
            // Character blocks of the current run, keyed by character ID; they are added in the
            // dictionary's enumeration order, ahead of uniqueBlock.
            Dictionary<long, clLogBlock> uniqueCharacterBlocks = new Dictionary<long, clLogBlock>();
            // A fresh instance that the first block's type differs from, so the first block always
            // starts a run.
            clLogBlockType newBlockType = new clLogBlockType();

            //Compile all uniques blocks, character blocks
            foreach (var block in eventLog.BlockList)
            {
                // Banned blocks are skipped before the run check, so A, banned, A still counts as
                // one run of A.
                if (Banned.Contains(block.Type))
                    continue;

                // A type change, or any block of a NotStackable type, closes the current run. Its
                // blocks are flushed to uniqueEvent and new accumulators are started, so blocks of
                // a NotStackable type each end up in blocks of their own.
                if (block.Type != newBlockType || block.Type.NotStackable)
                {

                    newBlockType = block.Type;

                    // Character blocks are flushed even when they got no objects, unlike
                    // uniqueBlock just below.
                    foreach (var item in uniqueCharacterBlocks)
                    {
                        uniqueEvent.BlockList.Add(item.Value);
                    }
                    if (uniqueBlock.ObjList.Count > 0)
                        uniqueEvent.BlockList.Add(uniqueBlock);

                    // A run's blocks copy type, ID, character and room from the block that opened
                    // the run, and take the event's time.
                    uniqueBlock = new clLogBlock()
                    {
                        Type = block.Type,
                        ID = block.ID,
                        Character = block.Character,
                        Time = uniqueEvent.Time,
                        Room = block.Room
                    };

                    uniqueCharacterBlocks = new Dictionary<long, clLogBlock>();
                }

                if (block.Character != null)
                {
                    clLogBlock newCharBlock;
                    // The first block of a character in a run creates that character's block;
                    // later blocks of the same character in the run merge into it.
                    if (!uniqueCharacterBlocks.ContainsKey(block.Character.ID))
                    {
                        newCharBlock = new clLogBlock()
                        {
                            Type = block.Type,
                            ID = block.ID,
                            Character = block.Character,
                            Time = uniqueEvent.Time,
                            Room = block.Room
                        };
                        uniqueCharacterBlocks.Add(block.Character.ID, newCharBlock);
                    }
                    else
                        newCharBlock = uniqueCharacterBlocks[block.Character.ID];
                    StackLog(block, newCharBlock);
                }
                else
                    StackLog(block, uniqueBlock);
            }

            // Flushes the final run the same way a type change does.
            foreach (var item in uniqueCharacterBlocks)
            {
                uniqueEvent.BlockList.Add(item.Value);
            }
            if (uniqueBlock.ObjList.Count > 0)
                uniqueEvent.BlockList.Add(uniqueBlock);

                // Only the merged clone is stored in List.
                List.Add(uniqueEvent);

            // Indexing here keeps FilterByBlockType current without a call to FilterAllEvents.
            FilterEvent(uniqueEvent);
        }

        /// <summary>
        /// Merges the objects of currentBlock into newBlock. An object whose Obj equals (==) that
        /// of an entry already there adds its Value to that entry, unless the entry is
        /// NotStackable; otherwise the object is appended. Example: p with Value 1 merged with p
        /// with Value 2 gives 3.
        /// </summary>
        void StackLog(clLogBlock currentBlock, clLogBlock newBlock)
        {
            foreach (var obj in currentBlock.ObjList)
            {
                // A null target block or object list skips every object.
                if (newBlock != null && newBlock.ObjList != null)
                {
                    clLogObject item = newBlock.ObjList.Find(x => x.Obj == obj.Obj);
                    // The appended object is the source instance itself, so later sums into it
                    // change that instance in place.
                    if (item != null && !item.NotStackable)
                        item.Value += obj.Value;
                    else
                        newBlock.ObjList.Add(obj);
                }
            }
        }

        /// <summary>
        /// End the last log event.
        /// </summary>
        public void EndEvent()
        {
            if (newEvent != null)
            {
                // Prints the last block if it has not been printed yet.
                if (!blockLogged) EndBlock();
                // The event is formatted and stored before the field is cleared; a second EndEvent
                // with no open event does nothing.
                FormatLog(newEvent);
                newEvent = null;

            }
        }

        /// <summary>
        /// Writes the objects of the open event's last block to Log as one line and marks that
        /// block printed. With no event, or an event without blocks, it returns and leaves
        /// blockLogged unchanged.
        /// </summary>
        public void EndBlock()
        {
            if (newEvent == null) return;

            int index = newEvent.BlockList.Count - 1;
            if (index == -1) return;

            // Text is written only in game mode, but blockLogged is set in every mode.
            if (SM.Mode == LEGameMode.Game)
            {
                // The condition holds when there is no quest, or when the quest type's TaskFlag is
                // false.
                if(!(CurrentQuest == null || CurrentQuest.QuestType.TaskFlag) || CurrentQuest == null)
                {
                    string log = "";
                    // Each object adds its Obj and, when Value is non-zero, " with value N".
                    // Example: Value 3 adds "<obj> with value 3 ", and Value 0 adds only "<obj> ".
                    foreach (clLogObject obj in newEvent.BlockList[index].ObjList)
                        log += obj.Obj + (obj.Value != 0 ? " with value " + obj.Value : "") + " ";
                    Log.AddLog(log);
                }
            }
            blockLogged = true;
        }

        /// <summary>
        /// Rebuilds filteredEvents from List, for example after List was loaded or replaced.
        /// Clearing first means each stored event is indexed once.
        /// </summary>
        public void FilterAllEvents()
        {
            filteredEvents.Clear();
            foreach (clLogEvent ev in List)
            {
                FilterEvent(ev);
            }
        }

        /// <summary>
        /// Splits one event by block type. The first block of each type creates a clone of the
        /// event, and every block of that type, the first included, is added to that clone. The
        /// clones are added to filteredEvents, so calling this twice on the same event indexes it
        /// twice.
        /// </summary>
        public void FilterEvent(clLogEvent logEvent)
        {
            Dictionary<clLogBlockType, clLogEvent> filteredEvent = new Dictionary<clLogBlockType, clLogEvent>();

            foreach (clLogBlock block in logEvent.BlockList)
            {
                if (filteredEvent.ContainsKey(block.Type))
                {
                    filteredEvent[block.Type].BlockList.Add(block);
                }
                else
                {
                    filteredEvent.Add(block.Type, logEvent.CloneEvent());
                    filteredEvent[block.Type].BlockList.Add(block);
                }
            }

            foreach (var item in filteredEvent)
            {
                if (filteredEvents.ContainsKey(item.Key))
                {
                    filteredEvents[item.Key].Add(item.Value);
                }
                else
                {
                    filteredEvents.Add(item.Key, new List<clLogEvent>() { item.Value });
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes alter the index. A type that no
        /// filtered event has is not a key, and the dictionary indexer then throws
        /// KeyNotFoundException.
        /// </summary>
        public List<clLogEvent> FilterByBlockType(clLogBlockType type)
        {
            return filteredEvents[type];
        }

        /// <summary>
        /// Appends each type without checking for duplicates; only events ended afterwards are
        /// affected.
        /// </summary>
        public void BanBlockTypes(params clLogBlockType[] Types)
        {
            for (int i = 0; i < Types.Length; i++)
            {
                Banned.Add(Types[i]);
            }
        }

        /// <summary>
        /// Replaces the active quest. Null returns events to the spire position and stops block
        /// types from opening events on their own.
        /// </summary>
        public void AddQuest(clQuest Quest)
        {
            CurrentQuest = Quest;
        }

        /// <summary>
        /// True only while an event is open and was started at gameTime.
        /// </summary>
        private bool HasEventLog(int gameTime)
        {
            return newEvent != null && newEvent.Time == gameTime;
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Gives clGameLog_ObjectID under the name the binary writers here test on the objects they
        /// write: a non-zero value is written as a reference by ID instead of by content.
        /// </summary>
        public long Static_ObjectID
        {
            get { return clGameLog_ObjectID; }
        }

        /// <summary>
        /// The hash code is HashID, so string saving and CalcMaxSize identify this log by that
        /// value rather than by its content.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // Assigned on first read while still zero. This covers logs made by the copy
                // constructor, since only the parameterless constructor sets hashID.
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Each field is registered under two keys: the hash-ID string SerializeBinVersionSafe
        /// writes first and the name-and-type hash it writes second, so DeserializeFieldVersionSafe
        /// can find the field by either. The readers pass versionSafe true, so nested objects are
        /// also read in their version-safe form.
        /// </summary>
        static clGameLog()
        {
            ReadField = new Dictionary<string, DReadclGameLogField>();
            DReadclGameLogField reader;

            // The lambdas receive the log as a parameter, so one static table serves every
            // instance.
            reader = (br, obj) => obj.ReadListBin(br, true);
            ReadField[Utils.GetHash(2482408995063878931L, 5893667021903865230L)] = reader;
            ReadField[Utils.GetHash("List", "clList<clLogEvent>")] = reader;

            reader = (br, obj) => obj.ReadBannedBin(br, true);
            ReadField[Utils.GetHash(2526854790336911246L, 5405574217767038718L)] = reader;
            ReadField[Utils.GetHash("Banned", "List<clLogBlockType>")] = reader;

            reader = (br, obj) => obj.ReadCurrentQuestBin(br, true);
            ReadField[Utils.GetHash(523062171639543663L, 4035837371337677624L)] = reader;
            ReadField[Utils.GetHash("CurrentQuest", "clQuest")] = reader;
        }

        /// <summary>
        /// The hash is assigned before the hook runs, so the hook already sees a set HashID.
        /// </summary>
        public clGameLog()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Copies only List, Banned and CurrentQuest; the open event, blockLogged, filteredEvents
        /// and the static ID start fresh. A null obj returns a log with the empty lists from the
        /// field initializers.
        /// </summary>
        public clGameLog(clGameLog obj)
        {
            if (obj == null) return;

            if (obj.List != null)
            {
                List = new clList<clLogEvent>();
                for (int i = 0; i < obj.List.Count; i++)
                {
                    // Null entries stay null, objects registered in ClassCreator.StaticObjects are
                    // shared by reference, and every other event is copied through its copy
                    // constructor.
                    if (obj.List[i] == null)
                        List.Add(null);
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.List[i].Static_ObjectID))
                        List.Add(obj.List[i]);
                    else
                        List.Add(new clLogEvent(obj.List[i]));
                }
            }
            else List = null;

            if (obj.Banned != null)
            {
                Banned = new List<clLogBlockType>();
                for (int i = 0; i < obj.Banned.Count; i++)
                {
                    // Block types follow the same three cases as events.
                    if (obj.Banned[i] == null)
                        Banned.Add(null);
                    else if (ClassCreator.StaticObjects.ContainsKey(obj.Banned[i].Static_ObjectID))
                        Banned.Add(obj.Banned[i]);
                    else
                        Banned.Add(new clLogBlockType(obj.Banned[i]));
                }
            }
            else Banned = null;

            if (obj.CurrentQuest != null)
            {
                // The quest follows the same rule: a registered static quest is shared, any other
                // is copied.
                if (ClassCreator.StaticObjects.ContainsKey(obj.CurrentQuest.Static_ObjectID))
                    CurrentQuest = obj.CurrentQuest;
                else
                    CurrentQuest = new clQuest(obj.CurrentQuest);
            }
            else CurrentQuest = null;
        }

        ~clGameLog()
        {
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Assigns the three fields by reference instead of copying them, and a null obj leaves
        /// this log unchanged; Clone gives independent lists.
        /// </summary>
        public void CopyFrom(clGameLog obj)
        {
            if (obj == null) return;
            List = obj.List;
            Banned = obj.Banned;
            CurrentQuest = obj.CurrentQuest;
        }

        /// <summary>
        /// Clears the contents in place, so any log that shares these lists through CopyFrom is
        /// cleared too. The quest is dropped, not cleared: it is the quest that holds this log.
        /// </summary>
        public void Clear()
        {
            if (List != null) List.Clear();
            if (Banned != null) Banned.Clear();
            CurrentQuest = null;
        }

        /// <summary>
        /// Same result as the copy constructor: static objects are shared and all others are
        /// copied.
        /// </summary>
        public clGameLog Clone()
        {
            return new clGameLog(this);
        }

        #region Binary serialization

        /// <summary>
        /// Writes the plain binary form, which starts with the class name, replacing any existing
        /// file.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// The same bytes passed through Utils.CompressData; DeserializeFromBinFileZip reads them
        /// back.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Builds the plain binary form in memory and returns its bytes.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the class name, then List, Banned and CurrentQuest in that fixed order, which
        /// DeserializeBin reads back without field markers. Each reference is written as -1 for
        /// null, or -2 plus an int64 static ID, or the object's hash followed by its content the
        /// first time that hash appears in bw. Later occurrences write only the hash, so a shared
        /// object is stored once.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clGameLog");

            // A null list is -1; otherwise the count comes first, followed by one entry per
            // element.
            if (List == null) bw.Write(-1);
            else
            {
                bw.Write(List.Count);
                for (int i = 0; i < List.Count; i++)
                {
                    if (List[i] == null) bw.Write(-1);
                    else if (List[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(List[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = List[i].HashID;
                        bw.Write(hash);
                        // The hash is recorded before the element is serialized, so a reference
                        // back to it from inside its own content writes only the hash.
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            List[i].SerializeBin(bw);
                        }
                    }
                }
            }

            // Banned uses the same encoding as List.
            if (Banned == null) bw.Write(-1);
            else
            {
                bw.Write(Banned.Count);
                for (int i = 0; i < Banned.Count; i++)
                {
                    if (Banned[i] == null) bw.Write(-1);
                    else if (Banned[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Banned[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Banned[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Banned[i].SerializeBin(bw);
                        }
                    }
                }
            }

            // The quest is a single reference with no count, using the same three cases.
            if (CurrentQuest == null) bw.Write(-1);
            else if (CurrentQuest.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(CurrentQuest.Static_ObjectID);
            }
            else
            {
                int hash = CurrentQuest.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    CurrentQuest.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Writes the version-safe form to a file, replacing any existing one.
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: class name, the number of fields, then for each field its hash-ID string, its
        /// name-hash string, an int holding the position after the field, and the field's body in
        /// the same encoding as SerializeBin. That stored position lets a reader skip fields it
        /// does not know.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clGameLog");
            // Must equal the number of field sections written below, because
            // DeserializeBinVersionSafe reads exactly that many.
            bw.Write(3);

            // List
            bw.Write(Utils.GetHash(2482408995063878931L, 5893667021903865230L));
            bw.Write(Utils.GetHash("List", "clList<clLogEvent>"));
            // Writes the current position as a placeholder that is overwritten once the body is
            // done. Example: with the placeholder at 100 and the body ending at 180, the int at
            // 100 becomes 180 and writing resumes at 180.
            int start = bw.Position;
            bw.Write(start);
            if (List == null) bw.Write(-1);
            else
            {
                bw.Write(List.Count);
                for (int i = 0; i < List.Count; i++)
                {
                    if (List[i] == null) bw.Write(-1);
                    else if (List[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(List[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = List[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            // Nested events are written in their version-safe form as well.
                            List[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int end = bw.Position;
            // Seeks back to the placeholder, stores the end position and returns to the end, so
            // the next field follows directly after this one.
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            // Banned
            bw.Write(Utils.GetHash(2526854790336911246L, 5405574217767038718L));
            // Banned is framed the same way as List.
            bw.Write(Utils.GetHash("Banned", "List<clLogBlockType>"));
            start = bw.Position;
            bw.Write(start);
            if (Banned == null) bw.Write(-1);
            else
            {
                bw.Write(Banned.Count);
                for (int i = 0; i < Banned.Count; i++)
                {
                    if (Banned[i] == null) bw.Write(-1);
                    else if (Banned[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Banned[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Banned[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Banned[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;

            // CurrentQuest
            bw.Write(Utils.GetHash(523062171639543663L, 4035837371337677624L));
            // The quest is framed the same way, around a single reference.
            bw.Write(Utils.GetHash("CurrentQuest", "clQuest"));
            start = bw.Position;
            bw.Write(start);
            if (CurrentQuest == null) bw.Write(-1);
            else if (CurrentQuest.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(CurrentQuest.Static_ObjectID);
            }
            else
            {
                int hash = CurrentQuest.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    CurrentQuest.SerializeBinVersionSafe(bw);
                }
            }
            end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;
        }

        /// <summary>
        /// A missing file leaves the log unchanged.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Skips the class name that SerializeBin writes before reading the fields.
        /// DeserializeBin(GBufferReader) expects the reader to be already past the name.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unpacked, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Fields are read in the order SerializeBin wrote them; versionSafe false makes nested
        /// objects use DeserializeBin.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            ReadListBin(br, false);
            ReadBannedBin(br, false);
            ReadCurrentQuestBin(br, false);
        }

        /// <summary>
        /// Reverses the list encoding: a count of -1 gives a null List. Each entry is -1 for null,
        /// or -2 plus a static ID looked up in ClassCreator.StaticObjects (null when zero or
        /// absent). It can also be a hash read earlier, whose instance is reused, or a new hash
        /// followed by a class name and content.
        /// </summary>
        private void ReadListBin(GBufferReader br, bool versionSafe)
        {
            int count = br.ReadInt32();
            if (count == -1)
            {
                List = null;
                return;
            }

            // A new list replaces the old one, so reading never merges with existing entries.
            List = new clList<clLogEvent>();
            for (int i = 0; i < count; i++)
            {
                int id = br.ReadInt32();
                if (id == -1) List.Add(null);
                else if (id == -2)
                {
                    long staticID = br.ReadInt64();
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) List.Add((clLogEvent)ClassCreator.StaticObjects[staticID]);
                    else List.Add(null);
                }
                else if (br.ContainReadObject(id)) List.Add((clLogEvent)br.GetReadObject(id));
                else
                {
                    // ClassCreator builds the object from its stored class name; a name that does
                    // not give a clLogEvent yields null, which is added as it is.
                    clLogEvent logEvent = ClassCreator.Create(br.ReadString()) as clLogEvent;
                    if (logEvent != null)
                    {
                        // Registering before reading the body lets references to this event inside
                        // its own content resolve to the instance being filled.
                        br.AddToReadObject(id, logEvent);
                        if (versionSafe) logEvent.DeserializeBinVersionSafe(br);
                        else logEvent.DeserializeBin(br);
                    }
                    List.Add(logEvent);
                }
            }
        }

        /// <summary>
        /// Same encoding and steps as ReadListBin, for block types.
        /// </summary>
        private void ReadBannedBin(GBufferReader br, bool versionSafe)
        {
            int count = br.ReadInt32();
            if (count == -1)
            {
                Banned = null;
                return;
            }

            Banned = new List<clLogBlockType>();
            for (int i = 0; i < count; i++)
            {
                int id = br.ReadInt32();
                if (id == -1) Banned.Add(null);
                else if (id == -2)
                {
                    long staticID = br.ReadInt64();
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Banned.Add((clLogBlockType)ClassCreator.StaticObjects[staticID]);
                    else Banned.Add(null);
                }
                else if (br.ContainReadObject(id)) Banned.Add((clLogBlockType)br.GetReadObject(id));
                else
                {
                    clLogBlockType blockType = ClassCreator.Create(br.ReadString()) as clLogBlockType;
                    if (blockType != null)
                    {
                        br.AddToReadObject(id, blockType);
                        if (versionSafe) blockType.DeserializeBinVersionSafe(br);
                        else blockType.DeserializeBin(br);
                    }
                    Banned.Add(blockType);
                }
            }
        }

        /// <summary>
        /// Same cases as the list entries, applied to one reference.
        /// </summary>
        private void ReadCurrentQuestBin(GBufferReader br, bool versionSafe)
        {
            int id = br.ReadInt32();
            if (id == -1) CurrentQuest = null;
            else if (id == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) CurrentQuest = (clQuest)ClassCreator.StaticObjects[staticID];
                else CurrentQuest = null;
            }
            else if (br.ContainReadObject(id)) CurrentQuest = (clQuest)br.GetReadObject(id);
            else
            {
                CurrentQuest = ClassCreator.Create(br.ReadString()) as clQuest;
                if (CurrentQuest != null)
                {
                    br.AddToReadObject(id, CurrentQuest);
                    if (versionSafe) CurrentQuest.DeserializeBinVersionSafe(br);
                    else CurrentQuest.DeserializeBin(br);
                }
            }
        }

        /// <summary>
        /// Skips the class name and returns a new log read in the plain format.
        /// </summary>
        public static clGameLog DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Creates a new log, which runs OnObjectCreated, and reads the plain format into it; the
        /// reader must already be past the class name.
        /// </summary>
        public static clGameLog DeserializeObject(GBufferReader br)
        {
            clGameLog gameLog = new clGameLog();
            gameLog.DeserializeBin(br);
            return gameLog;
        }

        /// <summary>
        /// Reads the field count, then that many fields. Any exception stops reading, is logged and
        /// makes the result false, and fields read before it keep their new values. Like
        /// DeserializeBin(GBufferReader), it expects the class name to have been read already.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Reads one field header: hash-ID, name-hash and the end position written by
        /// SerializeBinVersionSafe. A field found by either key is read; one found by neither is
        /// skipped by jumping to its end position, so data with renamed or unknown fields still
        /// loads. A failed hash-ID lookup logs an error even when the name then matches.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextField = br.ReadInt32();

            if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clGameLog." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clGameLog." + hashName + " not found. Goto next field.", "");
                    br.Position = nextField;
                }
            }
        }

        /// <summary>
        /// Reads a compressed version-safe file; a missing file does nothing.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Skips the class name before reading the version-safe fields; the bool result is not
        /// passed on.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompresses first, then reads like DeserializeBinVersionSafe(byte[]).
        /// </summary>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unpacked, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static clGameLog DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Creates a new log and fills it from the version-safe format; a read error leaves it
        /// partly filled rather than returning null.
        /// </summary>
        public static clGameLog DeserializeObjectVersionSafe(GBufferReader br)
        {
            clGameLog gameLog = new clGameLog();
            gameLog.DeserializeBinVersionSafe(br);
            return gameLog;
        }

        #endregion

        #region String file save / load

        /// <summary>
        /// Raises the progress maximum by the number of items Save writes, with the same cases so
        /// the counts match. There is one each for the opening and closing item, two for each list
        /// header and Count, one per list element written as a single item and one per list end.
        /// Objects Save writes in full are counted recursively, and since ObjSet is keyed by
        /// GetHashCode as in Save, a shared object is counted in full once.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            if (List != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < List.Count; i++)
                {
                    if (List[i] == null || List[i].clLogEvent_ObjectID != 0) pc.IncMax(1);
                    else if (!pc.ObjSet.Contains(List[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(List[i].GetHashCode());
                        List[i].CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            if (Banned != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Banned.Count; i++)
                {
                    if (Banned[i] == null || Banned[i].clLogBlockType_ObjectID != 0) pc.IncMax(1);
                    else if (!pc.ObjSet.Contains(Banned[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(Banned[i].GetHashCode());
                        Banned[i].CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            if (CurrentQuest != null)
            {
                if (CurrentQuest.clQuest_ObjectID != 0) pc.IncMax(1);
                else if (!pc.ObjSet.Contains(CurrentQuest.GetHashCode()))
                {
                    pc.ObjSet.Add(CurrentQuest.GetHashCode());
                    CurrentQuest.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }

            pc.MaxValue++;
        }

        /// <summary>
        /// Counts progress first when prg is given, writes the whole string form into memory and
        /// then writes the bytes to the file.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The top-level save passes the class ID as objID, so the opening item also
                // carries the class fields.
                Save(fs, "clGameLog", "3773499FE70450CD", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Gives the file name to FileStringSaver instead of collecting the bytes here and writing
        /// them afterwards.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clGameLog", "3773499FE70450CD", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an opening item, one section per non-null field, and a closing 'E' item named
        /// objName. A list section is an 'O' header with the field and element class IDs, a 'P'
        /// Count item, one entry per element and an 'E' item with the field ID. A null field writes
        /// nothing, so Load leaves that field as it was.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID makes the opening item record field type, class ID and objID as
            // its FieldID; an empty one gives only name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3773499FE70450CD", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (List != null)
            {
                fs.Write(new FSItem('O') { Name = "List", FieldID = "227349D422045513", ListType = "List", FieldType = "Class", ClassID = "51CA82EE3103A58E", Hash = ((uint)List.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = List.Count.ToString() });
                for (int i = 0; i < List.Count; i++)
                {
                    string name = "List[" + i + "]";
                    // Element entries are a "null" value for null, a StaticID for static objects,
                    // a full nested save on the first appearance in fs.ObjSet, and a hash-only 'P'
                    // item afterwards, which Load resolves through sr.Objects.
                    if (List[i] == null)
                        fs.Write(new FSItem('P') { Name = name, Value = "null" });
                    else if (List[i].clLogEvent_ObjectID != 0)
                        fs.Write(new FSItem('P') { Name = name, StaticID = List[i].clLogEvent_ObjectID.ToString() });
                    else if (!fs.ObjSet.Contains(List[i].GetHashCode()))
                    {
                        fs.ObjSet.Add(List[i].GetHashCode());
                        List[i].Save(fs, name, "", ((uint)List[i].GetHashCode()).ToString(), "");
                    }
                    else
                        fs.Write(new FSItem('P') { Name = name, Hash = ((uint)List[i].GetHashCode()).ToString() });
                }
                fs.Write(new FSItem('E') { Name = "List", FieldID = "227349D422045513" });
            }

            // Banned is written with the same structure as List, with its own field and class IDs.
            if (Banned != null)
            {
                fs.Write(new FSItem('O') { Name = "Banned", FieldID = "2311310B4106978E", ListType = "List", FieldType = "Class", ClassID = "4B04751C7103AEFE", Hash = ((uint)Banned.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Banned.Count.ToString() });
                for (int i = 0; i < Banned.Count; i++)
                {
                    string name = "Banned[" + i + "]";
                    if (Banned[i] == null)
                        fs.Write(new FSItem('P') { Name = name, Value = "null" });
                    else if (Banned[i].clLogBlockType_ObjectID != 0)
                        fs.Write(new FSItem('P') { Name = name, StaticID = Banned[i].clLogBlockType_ObjectID.ToString() });
                    else if (!fs.ObjSet.Contains(Banned[i].GetHashCode()))
                    {
                        fs.ObjSet.Add(Banned[i].GetHashCode());
                        Banned[i].Save(fs, name, "", ((uint)Banned[i].GetHashCode()).ToString(), "");
                    }
                    else
                        fs.Write(new FSItem('P') { Name = name, Hash = ((uint)Banned[i].GetHashCode()).ToString() });
                }
                fs.Write(new FSItem('E') { Name = "Banned", FieldID = "2311310B4106978E" });
            }

            if (CurrentQuest != null)
            {
                // The quest is a single entry with the same cases; the static and hash-only forms
                // carry the field ID directly, and the full form passes it as objID.
                if (CurrentQuest.clQuest_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "CurrentQuest", ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "07424A461804F76F", StaticID = CurrentQuest.clQuest_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(CurrentQuest.GetHashCode()))
                {
                    fs.ObjSet.Add(CurrentQuest.GetHashCode());
                    CurrentQuest.Save(fs, "CurrentQuest", "07424A461804F76F", ((uint)CurrentQuest.GetHashCode()).ToString(), "");
                }
                else
                    fs.Write(new FSItem('P') { Name = "CurrentQuest", Hash = ((uint)CurrentQuest.GetHashCode()).ToString(), ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "07424A461804F76F" });
            }

            // Closing item that Load stops at.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory before parsing; a missing file does nothing.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Lets FileStringLoader open the file by name; a missing file does nothing.
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's closing 'E' or the end of input, dispatching each by
        /// FieldID. Items with any other field ID are passed over, and a field with no section
        /// keeps its current value.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') return;

                switch (item.FieldID)
                {
                    case "227349D422045513":
                    {
                        FSItem field = item;
                        // The section is read only when its header has the expected list type and
                        // element class ID; otherwise it is skipped further down.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "51CA82EE3103A58E")
                        {
                            field = sr.Read();
                            int count;
                            // A missing or unparsable Count gives 0 and an empty list.
                            int.TryParse(field.Value, out count);
                            // The list is pre-filled with count nulls so entries can be assigned
                            // by index; entries never read stay null.
                            List = new clList<clLogEvent>((IEnumerable<clLogEvent>)new clLogEvent[count]);
                            for (int i = 0; i < count; i++)
                            {
                                field = sr.Read();
                                // An early end marker stops the loop and leaves the remaining
                                // entries null.
                                if (field.Mode == 'E' && field.FieldID == "227349D422045513") break;

                                long staticID = 0;
                                uint hash = 0;
                                clLogEvent logEvent = null;
                                // An entry is resolved first by static ID in
                                // ClassCreator.StaticObjects, then by a hash already loaded, and,
                                // for an item that is not a 'P' entry, as a new event read from
                                // the items that follow.
                                if (!string.IsNullOrEmpty(field.StaticID) && field.StaticID != "0") long.TryParse(field.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    logEvent = (clLogEvent)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(field.Hash) && field.Hash != "0") uint.TryParse(field.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        logEvent = (clLogEvent)sr.Objects[hash];
                                    else if (field.Mode != 'P')
                                    {
                                        logEvent = new clLogEvent();
                                        // The new event is registered under its hash before
                                        // loading, so later hash-only entries, including ones
                                        // inside it, resolve to it.
                                        if (hash != 0) sr.Objects[hash] = logEvent;
                                        logEvent.Load(sr);
                                    }
                                }
                                // A 'P' entry whose static ID and hash both miss stores null.
                                List[i] = logEvent;
                            }
                        }
                        // Unless the last item read is this section's end, reads forward until it
                        // or the end of input. After a complete list the next read normally finds
                        // the end; after a rejected header the whole section is skipped.
                        if (field.Mode != 'E' || field.FieldID != "227349D422045513")
                        {
                            do
                            {
                                field = sr.Read();
                            } while ((field.Mode != 'E' || field.FieldID != "227349D422045513") && !sr.EndFile);
                        }
                        break;
                    }
                    // Banned is read with the same steps as List, with its own field and class
                    // IDs.
                    case "2311310B4106978E":
                    {
                        FSItem field = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "4B04751C7103AEFE")
                        {
                            field = sr.Read();
                            int count;
                            int.TryParse(field.Value, out count);
                            Banned = new List<clLogBlockType>((IEnumerable<clLogBlockType>)new clLogBlockType[count]);
                            for (int i = 0; i < count; i++)
                            {
                                field = sr.Read();
                                if (field.Mode == 'E' && field.FieldID == "2311310B4106978E") break;

                                long staticID = 0;
                                uint hash = 0;
                                clLogBlockType blockType = null;
                                if (!string.IsNullOrEmpty(field.StaticID) && field.StaticID != "0") long.TryParse(field.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    blockType = (clLogBlockType)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(field.Hash) && field.Hash != "0") uint.TryParse(field.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        blockType = (clLogBlockType)sr.Objects[hash];
                                    else if (field.Mode != 'P')
                                    {
                                        blockType = new clLogBlockType();
                                        if (hash != 0) sr.Objects[hash] = blockType;
                                        blockType.Load(sr);
                                    }
                                }
                                Banned[i] = blockType;
                            }
                        }
                        if (field.Mode != 'E' || field.FieldID != "2311310B4106978E")
                        {
                            do
                            {
                                field = sr.Read();
                            } while ((field.Mode != 'E' || field.FieldID != "2311310B4106978E") && !sr.EndFile);
                        }
                        break;
                    }
                    case "07424A461804F76F":
                    {
                        FSItem field = item;
                        // The quest entry is the item itself: a static ID, the hash of an object
                        // already loaded, or a nested object whose items follow. An item without
                        // the expected class ID is skipped up to the end of its section.
                        if (item.FieldType == "Class" && item.ClassID == "38022CB4D9D41B38")
                        {
                            long staticID = 0;
                            uint hash = 0;
                            clQuest quest = null;
                            if (!string.IsNullOrEmpty(field.StaticID) && field.StaticID != "0") long.TryParse(field.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                quest = (clQuest)ClassCreator.StaticObjects[staticID];
                            else
                            {
                                if (!string.IsNullOrEmpty(field.Hash) && field.Hash != "0") uint.TryParse(field.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                    quest = (clQuest)sr.Objects[hash];
                                else if (field.Mode != 'P')
                                {
                                    quest = new clQuest();
                                    if (hash != 0) sr.Objects[hash] = quest;
                                    quest.Load(sr);
                                }
                            }
                            CurrentQuest = quest;
                        }
                        else if (field.Mode != 'E' || field.FieldID != "07424A461804F76F")
                        {
                            do
                            {
                                field = sr.Read();
                            } while ((field.Mode != 'E' || field.FieldID != "07424A461804F76F") && !sr.EndFile);
                        }
                        break;
                    }
                }
            }
        }

        #endregion

        #region Mods

        /// <summary>
        /// Parses the text and applies its "clGameLog" object only when it has fields; RootObject
        /// is freed even if applying throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("clGameLog");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            LoadMod(item);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches this log from mod data. List and Banned entries are matched to existing elements
        /// by StaticObjectID and patched in place, while entries without an ID, or with ID 0, are
        /// ignored. An unmatched ID adds a new element registered under it; e.g. ID 42 matching an
        /// event patches it, while ID 43 with no match appends a new event with clLogEvent_ObjectID
        /// 43.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long valueID = 0;
            ReadItem item = null;
            ReadItem fields = null;

            fields = sr.ReadObject("List");
            if (fields != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in fields.Fields)
                {
                    long staticID = 0;
                    if (field.Value.Exists("StaticObjectID")) staticID = field.Value.ReadInt64("StaticObjectID");
                    if (staticID == 0) continue;

                    clLogEvent logEvent = null;
                    // A linear search; the first element with that static ID is the one patched.
                    foreach (clLogEvent ev in List)
                    {
                        if (ev != null && ev.Static_ObjectID == staticID)
                        {
                            logEvent = ev;
                            break;
                        }
                    }

                    if (logEvent != null)
                        logEvent.LoadMod(field.Value);
                    else if (sr.Exists("List"))
                    {
                        // The new element is patched first, then given its ID and entered in both
                        // StaticObjects and AllStaticObjects.
                        logEvent = new clLogEvent();
                        logEvent.LoadMod(field.Value);
                        List.Add(logEvent);
                        if (field.Value.Exists("StaticObjectID"))
                        {
                            logEvent.clLogEvent_ObjectID = field.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[logEvent.clLogEvent_ObjectID] = logEvent;
                            ClassCreator.AllStaticObjects[logEvent.clLogEvent_ObjectID] = logEvent;
                        }
                    }
                }
            }

            fields = sr.ReadObject("Banned");
            if (fields != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in fields.Fields)
                {
                    long staticID = 0;
                    if (field.Value.Exists("StaticObjectID")) staticID = field.Value.ReadInt64("StaticObjectID");
                    if (staticID == 0) continue;

                    clLogBlockType blockType = null;
                    foreach (clLogBlockType type in Banned)
                    {
                        if (type != null && type.Static_ObjectID == staticID)
                        {
                            blockType = type;
                            break;
                        }
                    }

                    if (blockType != null)
                        blockType.LoadMod(field.Value);
                    else if (sr.Exists("Banned"))
                    {
                        // New block types are added and registered the same way as new events.
                        blockType = new clLogBlockType();
                        blockType.LoadMod(field.Value);
                        Banned.Add(blockType);
                        if (field.Value.Exists("StaticObjectID"))
                        {
                            blockType.clLogBlockType_ObjectID = field.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[blockType.clLogBlockType_ObjectID] = blockType;
                            ClassCreator.AllStaticObjects[blockType.clLogBlockType_ObjectID] = blockType;
                        }
                    }
                }
            }

            // A ValueID replaces the quest with the object registered under that ID in
            // AllStaticObjects, and an unknown ID leaves the quest unchanged. Without a ValueID
            // the existing quest is patched in place.
            if (sr.Exists("CurrentQuest"))
            {
                item = sr.ReadObject("CurrentQuest");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        valueID = item.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) CurrentQuest = (clQuest)ClassCreator.AllStaticObjects[valueID];
                    }
                    else
                    {
                        CurrentQuest.LoadMod(item);
                    }
                }
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), applied through InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("clGameLog");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            InitMod(item);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Matches entries the same way as LoadMod but touches only existing elements: unmatched
        /// IDs add nothing, and the quest is only replaced through ValueID, never patched.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long valueID = 0;
            ReadItem item = null;
            ReadItem fields = null;

            fields = sr.ReadObject("List");
            if (fields != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in fields.Fields)
                {
                    long staticID = 0;
                    if (field.Value.Exists("StaticObjectID")) staticID = field.Value.ReadInt64("StaticObjectID");
                    if (staticID == 0) continue;

                    clLogEvent logEvent = null;
                    foreach (clLogEvent ev in List)
                    {
                        if (ev != null && ev.Static_ObjectID == staticID)
                        {
                            logEvent = ev;
                            break;
                        }
                    }
                    if (logEvent != null) logEvent.InitMod(field.Value);
                }
            }

            fields = sr.ReadObject("Banned");
            if (fields != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in fields.Fields)
                {
                    long staticID = 0;
                    if (field.Value.Exists("StaticObjectID")) staticID = field.Value.ReadInt64("StaticObjectID");
                    if (staticID == 0) continue;

                    clLogBlockType blockType = null;
                    foreach (clLogBlockType type in Banned)
                    {
                        if (type != null && type.Static_ObjectID == staticID)
                        {
                            blockType = type;
                            break;
                        }
                    }
                    if (blockType != null) blockType.InitMod(field.Value);
                }
            }

            if (sr.Exists("CurrentQuest"))
            {
                item = sr.ReadObject("CurrentQuest");
                if (item != null && item.Exists("ValueID"))
                {
                    valueID = item.ReadInt64("ValueID");
                    if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) CurrentQuest = (clQuest)ClassCreator.AllStaticObjects[valueID];
                }
            }
        }

        #endregion

        #region String serialization

        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clGameLog";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object under tag_name with the ClassID that Deserialize checks, then List and
        /// Banned as sub-objects with a Count and keyed entries, and the quest as fields of this
        /// object. An element is keyed "List[i].ObjectID" when static; otherwise it is keyed
        /// "List[i].Hash", plus a nested object "List[i]" the first time its hash is seen in
        /// sw.ObjSet.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clGameLog";
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3995618245532209357L);

            if (List != null)
            {
                sw.WriteObject("List");
                sw.WriteField("Count", List.Count);
                for (int i = 0; i < List.Count; i++)
                {
                    // Null elements write no key but still count in Count, so Deserialize leaves
                    // their index null. Example: a, null, b writes Count 3 and keys for indexes 0
                    // and 2 only.
                    if (List[i] == null) continue;
                    if (List[i].clLogEvent_ObjectID != 0)
                    {
                        sw.WriteField("List[" + i + "].ObjectID", List[i].clLogEvent_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("List[" + i + "].Hash", List[i].GetHashCode());
                        if (!sw.ObjSet.Contains(List[i].GetHashCode()))
                        {
                            List[i].Serialize(sw, "List[" + i + "]");
                            // The hash is recorded only after the nested object has been written.
                            sw.ObjSet.Add(List[i].GetHashCode());
                        }
                    }
                }
                sw.WriteEndObject("List");
            }

            // Banned is written with the same keys and rules as List.
            if (Banned != null)
            {
                sw.WriteObject("Banned");
                sw.WriteField("Count", Banned.Count);
                for (int i = 0; i < Banned.Count; i++)
                {
                    if (Banned[i] == null) continue;
                    if (Banned[i].clLogBlockType_ObjectID != 0)
                    {
                        sw.WriteField("Banned[" + i + "].ObjectID", Banned[i].clLogBlockType_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Banned[" + i + "].Hash", Banned[i].GetHashCode());
                        if (!sw.ObjSet.Contains(Banned[i].GetHashCode()))
                        {
                            Banned[i].Serialize(sw, "Banned[" + i + "]");
                            sw.ObjSet.Add(Banned[i].GetHashCode());
                        }
                    }
                }
                sw.WriteEndObject("Banned");
            }

            // The quest is written as "CurrentQuest.ObjectID", or as "CurrentQuest.Hash" plus a
            // nested "CurrentQuest" object the first time.
            if (CurrentQuest != null)
            {
                if (CurrentQuest.clQuest_ObjectID != 0)
                {
                    sw.WriteField("CurrentQuest.ObjectID", CurrentQuest.clQuest_ObjectID);
                }
                else
                {
                    sw.WriteField("CurrentQuest.Hash", CurrentQuest.GetHashCode());
                    if (!sw.ObjSet.Contains(CurrentQuest.GetHashCode()))
                    {
                        CurrentQuest.Serialize(sw, "CurrentQuest");
                        sw.ObjSet.Add(CurrentQuest.GetHashCode());
                    }
                }
            }

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, or no tag_name object with fields. An object
        /// with a different ClassID gives a new log that keeps its default empty lists, and the
        /// root is freed in every case.
        /// </summary>
        public static clGameLog Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clGameLog";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            clGameLog gameLog = new clGameLog();
                            long classID = item.ReadInt64("ClassID");
                            if (classID == 3995618245532209357L) gameLog.Deserialize(item, isStatic);
                            return gameLog;
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets List and Banned to empty lists and the quest to null before reading, so a section
        /// missing from the data ends empty rather than keeping old content; a null sr leaves
        /// exactly that state.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            List = new clList<clLogEvent>();
            Banned = new List<clLogBlockType>();
            CurrentQuest = null;
            if (sr == null) return;

            int hash = 0;
            long objectID = 0;
            ReadItem fields = null;

            // With isStatic the stored static ID is taken, and the log is registered in
            // AllStaticObjects unless that ID is already registered.
            if (sr.Exists("StaticObjectID") & isStatic)
            {
                clGameLog_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clGameLog_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clGameLog_ObjectID))
                    ClassCreator.AllStaticObjects[clGameLog_ObjectID] = this;
            }

            fields = sr.ReadObject("List");
            if (fields != null)
            {
                int count = fields.ReadInt32("Count");
                // Pre-filled with count nulls; indexes with no key stay null.
                List = new clList<clLogEvent>((IEnumerable<clLogEvent>)new clLogEvent[count]);
                for (int i = 0; i < count; i++)
                {
                    string name = "List[" + i + "]";
                    // An element is resolved by ObjectID through StaticObjects, where a missing ID
                    // leaves null. Otherwise it is the instance already read under the same hash
                    // by this reader, or a new event read from the nested "List[i]" object.
                    if (fields.Exists(name + ".ObjectID"))
                    {
                        objectID = fields.ReadInt64(name + ".ObjectID");
                        if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) List[i] = (clLogEvent)ClassCreator.StaticObjects[objectID];
                    }
                    else if (fields.Exists(name) || fields.Exists(name + ".Hash"))
                    {
                        hash = fields.ReadInt32(name + ".Hash");
                        if (hash != 0 && fields.StringReader.Exists(hash))
                        {
                            List[i] = (clLogEvent)fields.StringReader.Objects[hash];
                        }
                        else
                        {
                            List[i] = new clLogEvent();
                            ReadItem item = fields.ReadObject(name);
                            List[i].Deserialize(item, isStatic);
                            // Unlike the binary reader, the new event is registered under its hash
                            // only after its content has been read.
                            if (hash != 0) fields.StringReader.Objects[hash] = List[i];
                        }
                    }
                }
            }

            // Banned is read with the same cases as List.
            fields = sr.ReadObject("Banned");
            if (fields != null)
            {
                int count = fields.ReadInt32("Count");
                Banned = new List<clLogBlockType>((IEnumerable<clLogBlockType>)new clLogBlockType[count]);
                for (int i = 0; i < count; i++)
                {
                    string name = "Banned[" + i + "]";
                    if (fields.Exists(name + ".ObjectID"))
                    {
                        objectID = fields.ReadInt64(name + ".ObjectID");
                        if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) Banned[i] = (clLogBlockType)ClassCreator.StaticObjects[objectID];
                    }
                    else if (fields.Exists(name) || fields.Exists(name + ".Hash"))
                    {
                        hash = fields.ReadInt32(name + ".Hash");
                        if (hash != 0 && fields.StringReader.Exists(hash))
                        {
                            Banned[i] = (clLogBlockType)fields.StringReader.Objects[hash];
                        }
                        else
                        {
                            Banned[i] = new clLogBlockType();
                            ReadItem item = fields.ReadObject(name);
                            Banned[i].Deserialize(item, isStatic);
                            if (hash != 0) fields.StringReader.Objects[hash] = Banned[i];
                        }
                    }
                }
            }

            // The quest uses the same three cases as a list element, with its keys on this object.
            if (sr.Exists("CurrentQuest.ObjectID"))
            {
                objectID = sr.ReadInt64("CurrentQuest.ObjectID");
                if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) CurrentQuest = (clQuest)ClassCreator.StaticObjects[objectID];
            }
            else if (sr.Exists("CurrentQuest") || sr.Exists("CurrentQuest.Hash"))
            {
                hash = sr.ReadInt32("CurrentQuest.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    CurrentQuest = (clQuest)sr.StringReader.Objects[hash];
                }
                else
                {
                    CurrentQuest = new clQuest();
                    ReadItem item = sr.ReadObject("CurrentQuest");
                    CurrentQuest.Deserialize(item, isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = CurrentQuest;
                }
            }
        }

        #endregion
}
}
