/*
 * Rebuilds a clQuest from a binary buffer by reading each field in a fixed order from a
 * GBufferReader, and also offers a version-tolerant path that reads tagged fields one record at a
 * time. Object references use an int marker: -1 means null, -2 means an int64 id looked up in
 * ClassCreator.StaticObjects, and any other value is a key that either matches an object the
 * reader has already registered or is followed by a type name and that object's own data. Lists,
 * arrays and dictionaries start with an int count, where -1 means null. The byte[] and file entry
 * points discard a leading string, decompress first in the zip variants, and then pass the reader
 * to DeserializeBin or DeserializeBinVersionSafe. The static DeserializeObject overloads create a
 * new clQuest before filling it.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clQuest: BaseObject, ISerializeBin, ILoggable
	{
		/// <summary>
		/// Reads every field in one fixed order, so this sequence of reads is the byte layout:
		/// adding, removing or moving a read shifts every later field. Every field is assigned, so
		/// values left on a reused instance are overwritten. If an exception is thrown partway, the
		/// fields read before it keep their new values and the later fields keep their old ones.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
        {
            // pos and count are scratch values reused for every reference marker and collection
            // length below.
            int pos = 0;
            int count = 0;
            // ID is a plain int64 with no marker and is always the first value read.
            this.ID = br.ReadInt64();
            // Collection length: -1 gives null, 0 gives an empty list, and a positive n is
            // followed by n reference markers.
            count = br.ReadInt32();
            if (count == -1) this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                // Each iteration adds exactly one element in every branch, so the list length
                // always equals count, including entries that resolve to null.
                for (int i = 0; i < count; i++)
                {
                    // Each element uses the reference marker scheme. For example, the ints 2, -1,
                    // -2 followed by the long 7 give [null, StaticObjects[7]], or [null, null] if
                    // id 7 is not registered.
                    pos = br.ReadInt32();
                    if (pos == -1) this.AbItems.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        // An id of 0 is never looked up and gives null, and so does an id that is
                        // not registered. The explicit cast throws InvalidCastException if the
                        // registered object is not a clAbilityItem.
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                        else this.AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.AbItems.Add((clAbilityItem)br.GetReadObject(pos));
                    else
                    {
                        // This branch runs the first time a key appears. A type name string
                        // follows, and ClassCreator.Create builds the instance. The as cast turns
                        // a wrong type into null; in that case null is stored and DeserializeBin
                        // is not called for it.
                        clAbilityItem readObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (readObj != null)
                        {
                            // The object is registered before DeserializeBin so that any reference
                            // to the same key inside its own data, or later in the stream, returns
                            // this instance instead of building a copy. For example, when key 5 is
                            // first seen here the object is created and registered, and a later
                            // marker 5 takes the ContainReadObject branch without reading a type
                            // name.
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.AbItems.Add(readObj);
                    }
                }
            }
            // Single references use the same four-way marker as list elements, but have no count
            // before them.
            pos = br.ReadInt32();
            if (pos == -1) this.QuestType = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.QuestType = (clQuestType)ClassCreator.StaticObjects[id];
                else this.QuestType = null;
            }
            else if (br.ContainReadObject(pos)) this.QuestType = (clQuestType)br.GetReadObject(pos);
            else
            {
                clQuestType readObj = ClassCreator.Create(br.ReadString()) as clQuestType;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.QuestType = readObj;
            }
            pos = br.ReadInt32();
            if (pos == -1) this.State = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.State = (clQuestState)ClassCreator.StaticObjects[id];
                else this.State = null;
            }
            else if (br.ContainReadObject(pos)) this.State = (clQuestState)br.GetReadObject(pos);
            else
            {
                clQuestState readObj = ClassCreator.Create(br.ReadString()) as clQuestState;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.State = readObj;
            }
            pos = br.ReadInt32();
            if (pos == -1) this.Location = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Location = (clLocation)ClassCreator.StaticObjects[id];
                else this.Location = null;
            }
            else if (br.ContainReadObject(pos)) this.Location = (clLocation)br.GetReadObject(pos);
            else
            {
                clLocation readObj = ClassCreator.Create(br.ReadString()) as clLocation;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.Location = readObj;
            }
            pos = br.ReadInt32();
            if (pos == -1) this.Goal = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Goal = (BaseObject)ClassCreator.StaticObjects[id];
                else this.Goal = null;
            }
            else if (br.ContainReadObject(pos)) this.Goal = (BaseObject)br.GetReadObject(pos);
            else
            {
                // Goal is typed as BaseObject, so any created type that derives from BaseObject is
                // accepted here.
                BaseObject readObj = ClassCreator.Create(br.ReadString()) as BaseObject;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.Goal = readObj;
            }
            // Plain int and bool values are read with no marker and cannot be null.
            this.GoalValue = br.ReadInt32();
            this.Priority = br.ReadInt32();
            this.Permanent = br.ReadBool();
            // Group1, Group2 and StartGroup are three separate clCharacter lists read back to
            // back. A character referenced from more than one of them resolves to the same
            // instance through the reader's key registry or StaticObjects.
            count = br.ReadInt32();
            if (count == -1) this.Group1 = null;
            else
            {
                this.Group1 = new List<clCharacter>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.Group1.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Group1.Add((clCharacter)ClassCreator.StaticObjects[id]);
                        else this.Group1.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.Group1.Add((clCharacter)br.GetReadObject(pos));
                    else
                    {
                        clCharacter readObj = ClassCreator.Create(br.ReadString()) as clCharacter;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.Group1.Add(readObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.Group2 = null;
            else
            {
                this.Group2 = new List<clCharacter>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.Group2.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Group2.Add((clCharacter)ClassCreator.StaticObjects[id]);
                        else this.Group2.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.Group2.Add((clCharacter)br.GetReadObject(pos));
                    else
                    {
                        clCharacter readObj = ClassCreator.Create(br.ReadString()) as clCharacter;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.Group2.Add(readObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.StartGroup = null;
            else
            {
                this.StartGroup = new List<clCharacter>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.StartGroup.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.StartGroup.Add((clCharacter)ClassCreator.StaticObjects[id]);
                        else this.StartGroup.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.StartGroup.Add((clCharacter)br.GetReadObject(pos));
                    else
                    {
                        clCharacter readObj = ClassCreator.Create(br.ReadString()) as clCharacter;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.StartGroup.Add(readObj);
                    }
                }
            }
            // These counts and the flag are stored values read straight from the buffer, not
            // worked out from the lengths of the group lists just read.
            this.Group1Count = br.ReadInt32();
            this.Group2Count = br.ReadInt32();
            this.Group1First = br.ReadBool();
            count = br.ReadInt32();
            if (count == -1) this.Items = null;
            else
            {
                // Items is a clList rather than a List, but it is filled with the same count and
                // marker scheme.
                this.Items = new clList<clItem>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.Items.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Items.Add((clItem)ClassCreator.StaticObjects[id]);
                        else this.Items.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.Items.Add((clItem)br.GetReadObject(pos));
                    else
                    {
                        clItem readObj = ClassCreator.Create(br.ReadString()) as clItem;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.Items.Add(readObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.StartItems = null;
            else
            {
                // StartItems holds clItemsNeeded references. A failed creation leaves a null
                // element, and the list length still equals count.
                this.StartItems = new List<clItemsNeeded>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.StartItems.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.StartItems.Add((clItemsNeeded)ClassCreator.StaticObjects[id]);
                        else this.StartItems.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.StartItems.Add((clItemsNeeded)br.GetReadObject(pos));
                    else
                    {
                        clItemsNeeded readObj = ClassCreator.Create(br.ReadString()) as clItemsNeeded;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.StartItems.Add(readObj);
                    }
                }
            }
            // Coordinates are read as values through their own reader. They carry no
            // reference marker and cannot be null.
            this.CurrentPosition = stCoordinate.DeserializeObject(br);
            // Because the array is sized from count up front, a count of 0 gives an empty array
            // and -1 gives null. The elements have no per-item marker.
            count = br.ReadInt32();
            if (count == -1) this.Path = null;
            else
            {
                this.Path = new stCoordinate[count];
                for (int i = 0; i < count; i++)
                {
                    this.Path[i] = stCoordinate.DeserializeObject(br);
                }
            }
            // Dictionary entries are key/value pairs read back to back. Assigning through the
            // indexer means a repeated key overwrites the earlier value; for example, count 3 with
            // keys 10, 11 and 10 leaves two entries, holding the last value read for 10.
            count = br.ReadInt32();
            if (count == -1) this.CharProgress = null;
            else
            {
                this.CharProgress = new Dictionary<long, int>();
                for (int i = 0; i < count; i++)
                {
                    long key = br.ReadInt64();
                    int value = br.ReadInt32();
                    this.CharProgress[key] = value;
                }
            }
            // This group of ints and the bool are read in a fixed sequence with no markers, so
            // their order must match the writer exactly.
            this.Progress = br.ReadInt32();
            this.WorkCount = br.ReadInt32();
            this.MoveForward = br.ReadBool();
            this.TravelTime = br.ReadInt32();
            this.WorkTime = br.ReadInt32();
            this.StartTime = br.ReadInt32();
            this.EndTime = br.ReadInt32();
            // Aggro and Pathfinding are both clQuestRules. If they carry the same key, or the same
            // static id, they resolve to one shared instance.
            pos = br.ReadInt32();
            if (pos == -1) this.Aggro = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Aggro = (clQuestRules)ClassCreator.StaticObjects[id];
                else this.Aggro = null;
            }
            else if (br.ContainReadObject(pos)) this.Aggro = (clQuestRules)br.GetReadObject(pos);
            else
            {
                clQuestRules readObj = ClassCreator.Create(br.ReadString()) as clQuestRules;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.Aggro = readObj;
            }
            pos = br.ReadInt32();
            if (pos == -1) this.Pathfinding = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Pathfinding = (clQuestRules)ClassCreator.StaticObjects[id];
                else this.Pathfinding = null;
            }
            else if (br.ContainReadObject(pos)) this.Pathfinding = (clQuestRules)br.GetReadObject(pos);
            else
            {
                clQuestRules readObj = ClassCreator.Create(br.ReadString()) as clQuestRules;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.Pathfinding = readObj;
            }
            // Both predictions are plain stored ints read here, not computed during loading.
            this.DangerPredict = br.ReadInt32();
            this.SuccessPredict = br.ReadInt32();
            pos = br.ReadInt32();
            if (pos == -1) this.GameLog = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.GameLog = (clGameLog)ClassCreator.StaticObjects[id];
                else this.GameLog = null;
            }
            else if (br.ContainReadObject(pos)) this.GameLog = (clGameLog)br.GetReadObject(pos);
            else
            {
                clGameLog readObj = ClassCreator.Create(br.ReadString()) as clGameLog;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.GameLog = readObj;
            }
            pos = br.ReadInt32();
            if (pos == -1) this.QuestReport = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.QuestReport = (clQuestReport)ClassCreator.StaticObjects[id];
                else this.QuestReport = null;
            }
            else if (br.ContainReadObject(pos)) this.QuestReport = (clQuestReport)br.GetReadObject(pos);
            else
            {
                clQuestReport readObj = ClassCreator.Create(br.ReadString()) as clQuestReport;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.QuestReport = readObj;
            }
            // FogReport keys are coordinates read by value through stCoordinate.DeserializeObject,
            // and each is followed by an int32 value. A key that compares equal to an earlier one
            // overwrites it, as with CharProgress.
            count = br.ReadInt32();
            if (count == -1) this.FogReport = null;
            else
            {
                this.FogReport = new Dictionary<stCoordinate, int>();
                for (int i = 0; i < count; i++)
                {
                    stCoordinate key = stCoordinate.DeserializeObject(br);
                    int value = br.ReadInt32();
                    this.FogReport[key] = value;
                }
            }
            this.SuccessProbability = br.ReadInt32();
            this.GainBonus = br.ReadInt32();
            count = br.ReadInt32();
            if (count == -1) this.Spells = null;
            else
            {
                // Spells, ItemEffects, LocationList, TimeSkip, Knowledge and DiscoveredLocations
                // all follow the same count-then-marker list layout.
                this.Spells = new List<clSpellData>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.Spells.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Spells.Add((clSpellData)ClassCreator.StaticObjects[id]);
                        else this.Spells.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.Spells.Add((clSpellData)br.GetReadObject(pos));
                    else
                    {
                        clSpellData readObj = ClassCreator.Create(br.ReadString()) as clSpellData;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.Spells.Add(readObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.ItemEffects = null;
            else
            {
                this.ItemEffects = new List<clItemEffect>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.ItemEffects.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.ItemEffects.Add((clItemEffect)ClassCreator.StaticObjects[id]);
                        else this.ItemEffects.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.ItemEffects.Add((clItemEffect)br.GetReadObject(pos));
                    else
                    {
                        clItemEffect readObj = ClassCreator.Create(br.ReadString()) as clItemEffect;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.ItemEffects.Add(readObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.LocationList = null;
            else
            {
                // A location referenced from Location, LocationList and DiscoveredLocations comes
                // back as one instance when the same key or id is used.
                this.LocationList = new List<clLocation>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.LocationList.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.LocationList.Add((clLocation)ClassCreator.StaticObjects[id]);
                        else this.LocationList.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.LocationList.Add((clLocation)br.GetReadObject(pos));
                    else
                    {
                        clLocation readObj = ClassCreator.Create(br.ReadString()) as clLocation;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.LocationList.Add(readObj);
                    }
                }
            }
            // Three plain ints sit between the LocationList and TimeSkip collections in the
            // layout.
            this.MageTime = br.ReadInt32();
            this.MageTimeUsed = br.ReadInt32();
            this.Footwalk = br.ReadInt32();
            count = br.ReadInt32();
            if (count == -1) this.TimeSkip = null;
            else
            {
                this.TimeSkip = new List<clTimeSkip>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.TimeSkip.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.TimeSkip.Add((clTimeSkip)ClassCreator.StaticObjects[id]);
                        else this.TimeSkip.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.TimeSkip.Add((clTimeSkip)br.GetReadObject(pos));
                    else
                    {
                        clTimeSkip readObj = ClassCreator.Create(br.ReadString()) as clTimeSkip;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.TimeSkip.Add(readObj);
                    }
                }
            }
            // CurrentBattle is a single reference, and -1 is the normal way to encode having none.
            pos = br.ReadInt32();
            if (pos == -1) this.CurrentBattle = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.CurrentBattle = (clBattle)ClassCreator.StaticObjects[id];
                else this.CurrentBattle = null;
            }
            else if (br.ContainReadObject(pos)) this.CurrentBattle = (clBattle)br.GetReadObject(pos);
            else
            {
                clBattle readObj = ClassCreator.Create(br.ReadString()) as clBattle;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.CurrentBattle = readObj;
            }
            count = br.ReadInt32();
            if (count == -1) this.Knowledge = null;
            else
            {
                this.Knowledge = new List<clKnowledgeType>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.Knowledge.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.Knowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[id]);
                        else this.Knowledge.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.Knowledge.Add((clKnowledgeType)br.GetReadObject(pos));
                    else
                    {
                        clKnowledgeType readObj = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.Knowledge.Add(readObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.DiscoveredLocations = null;
            else
            {
                this.DiscoveredLocations = new List<clLocation>();
                for (int i = 0; i < count; i++)
                {
                    pos = br.ReadInt32();
                    if (pos == -1) this.DiscoveredLocations.Add(null);
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.DiscoveredLocations.Add((clLocation)ClassCreator.StaticObjects[id]);
                        else this.DiscoveredLocations.Add(null);
                    }
                    else if (br.ContainReadObject(pos)) this.DiscoveredLocations.Add((clLocation)br.GetReadObject(pos));
                    else
                    {
                        clLocation readObj = ClassCreator.Create(br.ReadString()) as clLocation;
                        if (readObj != null)
                        {
                            br.AddToReadObject(pos, readObj);
                            readObj.DeserializeBin(br);
                        }
                        this.DiscoveredLocations.Add(readObj);
                    }
                }
            }
            // Here the dictionary values are references. Each entry is an int64 key followed by a
            // full marker, and the value is resolved the same way as a single reference. A null
            // value, whether from -1, an id of 0, an unregistered id or a failed creation, is
            // still stored under its key.
            count = br.ReadInt32();
            if (count == -1) this.DangerKnowledge = null;
            else
            {
                this.DangerKnowledge = new Dictionary<long, clEventList>();
                for (int i = 0; i < count; i++)
                {
                    long key = br.ReadInt64();
                    pos = br.ReadInt32();
                    clEventList value;
                    if (pos == -1) value = null;
                    else if (pos == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) value = (clEventList)ClassCreator.StaticObjects[id];
                        else value = null;
                    }
                    else if (br.ContainReadObject(pos)) value = (clEventList)br.GetReadObject(pos);
                    else
                    {
                        // The as cast gives null for a wrong type, and a null value skips both
                        // registration and DeserializeBin.
                        value = ClassCreator.Create(br.ReadString()) as clEventList;
                        if (value != null)
                        {
                            br.AddToReadObject(pos, value);
                            value.DeserializeBin(br);
                        }
                    }
                    this.DangerKnowledge[key] = value;
                }
            }
            // PathLocations values are stLocationList structures read by value through their own
            // reader, and the keys are int32 rather than int64.
            count = br.ReadInt32();
            if (count == -1) this.PathLocations = null;
            else
            {
                this.PathLocations = new Dictionary<int, stLocationList>();
                for (int i = 0; i < count; i++)
                {
                    int key = br.ReadInt32();
                    stLocationList value = stLocationList.DeserializeObject(br);
                    this.PathLocations[key] = value;
                }
            }
            // HappenedEvents uses the same int64-key, int32-value layout as CharProgress, so
            // duplicate keys also keep the last value.
            count = br.ReadInt32();
            if (count == -1) this.HappenedEvents = null;
            else
            {
                this.HappenedEvents = new Dictionary<long, int>();
                for (int i = 0; i < count; i++)
                {
                    long key = br.ReadInt64();
                    int value = br.ReadInt32();
                    this.HappenedEvents[key] = value;
                }
            }
            this.Fake = br.ReadBool();
            // EffectSystem is the last field read, and any bytes after it are left unread on the
            // reader.
            pos = br.ReadInt32();
            if (pos == -1) this.EffectSystem = null;
            else if (pos == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) this.EffectSystem = (clEffectSystem)ClassCreator.StaticObjects[id];
                else this.EffectSystem = null;
            }
            else if (br.ContainReadObject(pos)) this.EffectSystem = (clEffectSystem)br.GetReadObject(pos);
            else
            {
                clEffectSystem readObj = ClassCreator.Create(br.ReadString()) as clEffectSystem;
                if (readObj != null)
                {
                    br.AddToReadObject(pos, readObj);
                    readObj.DeserializeBin(br);
                }
                this.EffectSystem = readObj;
            }
        }

        /// <summary>
        /// Entry point from raw bytes. The leading string is read and thrown away, so data must
        /// begin with that string before the quest fields. The reader is disposed only after the
        /// quest has been fully built.
        /// </summary>
        public static clQuest DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Expects a reader already positioned at the quest fields, past any leading string. It
        /// builds a new instance with the parameterless constructor and fills it. Exceptions from
        /// DeserializeBin reach the caller.
        /// </summary>
        public static clQuest DeserializeObject(GBufferReader br)
        {
            clQuest inst = new clQuest();
            inst.DeserializeBin(br);
            
            return inst;
        }

		/// <summary>
		/// Reads an int field count and then that many tagged field records. Each record is routed
		/// through the ReadField table instead of the fixed order above, so the writer and reader
		/// do not need the same set or order of fields. An exception stops the loop, is recorded
		/// with Error.AddError and makes the result false, while fields already read keep their
		/// values. A field count of 0 or less reads nothing and returns true.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int fieldCount = br.ReadInt32();
                for (int i=0; i<fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }
        
        /// <summary>
        /// Each record holds a hash id string, a hash name string and the int position where the
        /// record ends. The id is tried first and then the name. When a handler is found, the
        /// position is not moved to fieldEnd afterwards, so the handler must consume exactly that
        /// field's bytes for the next record to line up.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHashID = br.ReadString();
            string fieldHashName = br.ReadString();
            int fieldEnd = br.ReadInt32();
            if (ReadField.ContainsKey(fieldHashID))
            {
            	ReadField[fieldHashID](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clQuest." + fieldHashName + " not found. Try load by hashName...");
            	if (ReadField.ContainsKey(fieldHashName))
            	{
            		ReadField[fieldHashName](br, this);
            	}
            	else
            	{
                    Error.AddError("DeserializeBinVersionSafe: HashName clQuest." + fieldHashName + " not found. Goto next field.");
            		// Jumping to the stored end position lets the next record be read even though
            		// this one is unknown. The method returns normally, so an unknown field alone
            		// still leaves DeserializeBinVersionSafe returning true, with only the logged
            		// messages.
            		br.Position = fieldEnd;
            	}
            }
        }

        /// <summary>
        /// A missing file does nothing and logs nothing. The file bytes are decompressed and then
        /// passed to the byte[] overload, which strips the leading string.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Same as the zip variant but without decompression. The byte[] overload it calls returns
        /// nothing, so read failures show only through Error.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Strips the leading string and then reads tagged fields. The bool result is discarded
        /// here, so callers see failures only through Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompression happens before the reader is created, so the leading string is expected
        /// inside the decompressed bytes.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Static counterpart of the byte[] overload that returns a new quest. A failed read still
        /// returns the instance, holding whatever fields were read before the error.
        /// </summary>
        public static clQuest DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Unlike DeserializeObject, field-reading exceptions are caught inside
        /// DeserializeBinVersionSafe. The caller always gets an instance back and can tell success
        /// from failure only through Error.
        /// </summary>
        public static clQuest DeserializeObjectVersionSafe(GBufferReader br)
        {
            clQuest inst = new clQuest();
            inst.DeserializeBinVersionSafe(br);
            return inst;
        }
    }
}
