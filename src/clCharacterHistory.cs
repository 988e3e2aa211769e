/*
 * Holds a time value, an event type, a location, a quest, and lists of characters and ability
 * items, and converts that record to and from several storage forms. The first is a fixed-order
 * binary stream (SerializeBin/DeserializeBin). The second is a VersionSafe binary stream whose
 * fields carry hash keys and an end offset and are decoded through the static ReadField table. The
 * third is an item-per-entry text form written by Save and read by Load. The fourth is a tagged
 * text form written by Serialize and read by Deserialize, LoadMod and InitMod, where the last two
 * patch an existing instance. Across all writers, a child with a nonzero static ID is written only
 * as that ID, and any other child is written in full the first time it appears in a stream and
 * afterwards only by a key, so readers can hand back one shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// ID and AbItems are inherited members that are serialized here alongside the declared fields.
    /// Every writer below emits the same seven fields in the same order: ID, AbItems, Time,
    /// EventType, Location, Quest, Characters. A new field has to be added to each writer, to the
    /// matching reader and to CalcMaxSize.
    /// </summary>
    public class clCharacterHistory : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Signature of one entry in the ReadField table: it consumes one field's value from the
        /// reader and stores it on the given instance, so a single static table can serve every
        /// instance.
        /// </summary>
        private delegate void DReadclCharacterHistoryField(GBufferReader br, clCharacterHistory obj);
        /// <summary>
        /// Raised only by the parameterless constructor, so DeserializeObject,
        /// DeserializeObjectVersionSafe, the static Deserialize and Load-created children fire it,
        /// while the copy constructor and Clone do not.
        /// </summary>
        public static Action<clCharacterHistory> OnObjectCreated;
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Backing value for Static_ObjectID. The copy constructor never sets it, so clones start
        /// at 0. Deserialize sets it only when called with isStatic and the input carries
        /// StaticObjectID.
        /// </summary>
        public long clCharacterHistory_ObjectID;
        public override long Static_ObjectID { get { return clCharacterHistory_ObjectID; } }
        /// <summary>
        /// A value of 0 is treated as absent by Save and CalcMaxSize, which skip it, while
        /// Serialize and both binary writers always emit it.
        /// </summary>
        public int Time = 0;
        public clCharacterEventType EventType = null; 
        public clLocation Location = null; 
        public clQuest Quest = null; 
        /// <summary>
        /// Starts as an empty list rather than null. Note that a null list and an empty list are
        /// encoded differently by the binary writers: -1 for null versus a count of 0.
        /// </summary>
        public List<clCharacter> Characters = new List<clCharacter>(); 

        /// <summary>
        /// Maps a field key to its reader. Each field is registered under two keys, a name/type
        /// hash and a numeric hash, and DeserializeFieldVersionSafe tries the first key written for
        /// the field and then the second.
        /// </summary>
        private static Dictionary<string, DReadclCharacterHistoryField> ReadField;
        /// <summary>
        /// Runs once before the type is first used. Both Utils.GetHash overloads for a field must
        /// produce exactly the keys that SerializeBinVersionSafe writes, or that field will be
        /// skipped on load.
        /// </summary>
        static clCharacterHistory()
        {
            ReadField = new Dictionary<string, DReadclCharacterHistoryField>();
            // A chained assignment stores the same lambda under both keys.
            ReadField[Utils.GetHash("ID", "long")] =  ReadField[Utils.GetHash(3567536618255688389, 8)] = (br, obj) => obj.ID = br.ReadInt64();
            // Reads a list written as a count, where -1 means null, followed by one entry per
            // element. Each element starts with a marker: -1 for null, -2 followed by a long
            // static ID, or any other value as a per-stream object key.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] =  ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = (br, obj) =>
            {
                int itemType = 0;
            int obj_value_count = 0;
     
            obj_value_count = br.ReadInt32();
            // A count of -1 restores a null list, unlike 0, which restores an empty one.
            if (obj_value_count == -1) obj.AbItems = null;
                    else
                    {obj.AbItems = new List<clAbilityItem>();
                for(int i = 0; i < obj_value_count; i++)
                {
                itemType = br.ReadInt32();
                    if(itemType == -1) obj.AbItems.Add(null);
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     // A static reference resolves only if the ID is nonzero and already present
                     // in ClassCreator.StaticObjects. Otherwise a null is stored in that slot, and
                     // since no further bytes belong to this entry, the stream stays aligned.
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                   else obj.AbItems.Add(null);
                    }
                    else
                    {
                        // The key was seen earlier in this stream, so its body is not repeated and
                        // the earlier instance is reused, preserving sharing between references.
                        if (br.ContainReadObject(itemType)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(itemType));
                        else
                    {
                        // A first occurrence is followed by the class name and then the body. If
                        // Create returns nothing castable to clAbilityItem, a null is added and no
                        // body bytes are read for it.
                        var itm = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if(itm != null){
                        // The new item is registered before its body is read, so any reference
                        // back to it from inside its own body resolves to this same instance
                        // instead of creating another.
                        br.AddToReadObject(itemType, itm);    
                                itm.DeserializeBinVersionSafe(br);
                                }
                            obj.AbItems.Add(itm);
                
                    }
                }}
                    }
            };

            ReadField[Utils.GetHash("Time", "int")] =  ReadField[Utils.GetHash(541274697586984037, 1)] = (br, obj) => obj.Time = br.ReadInt32();
            // Same three-way marker as a list element, but for a single reference. A null from
            // Create leaves EventType null and the body unread.
            ReadField[Utils.GetHash("EventType", "clCharacterEventType")] =  ReadField[Utils.GetHash(6684184588750533514, 7837106092678939112)] = (br, obj) =>
            {
                int itemType = 0;
                             itemType = br.ReadInt32();
                    if(itemType == -1) obj.EventType = null;
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.EventType = (clCharacterEventType)ClassCreator.StaticObjects[id];
                   else obj.EventType = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) obj.EventType = (clCharacterEventType)br.GetReadObject(itemType);
                        else
                    {
                        obj.EventType = ClassCreator.Create(br.ReadString()) as clCharacterEventType;
                            if(obj.EventType != null){
                        br.AddToReadObject(itemType, obj.EventType);    
                                obj.EventType.DeserializeBinVersionSafe(br);
                                }
                    }
                }};
            // Same decoding as EventType: -1 gives null, -2 gives a static lookup, a known key
            // reuses an instance, and otherwise the object is created, registered, then filled.
            ReadField[Utils.GetHash("Location", "clLocation")] =  ReadField[Utils.GetHash(1207807441983275629, 8233199136616433080)] = (br, obj) =>
            {
                int itemType = 0;
                             itemType = br.ReadInt32();
                    if(itemType == -1) obj.Location = null;
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Location = (clLocation)ClassCreator.StaticObjects[id];
                   else obj.Location = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) obj.Location = (clLocation)br.GetReadObject(itemType);
                        else
                    {
                        obj.Location = ClassCreator.Create(br.ReadString()) as clLocation;
                            if(obj.Location != null){
                        br.AddToReadObject(itemType, obj.Location);    
                                obj.Location.DeserializeBinVersionSafe(br);
                                }
                    }
                }};
            ReadField[Utils.GetHash("Quest", "clQuest")] =  ReadField[Utils.GetHash(6017651844292617113, 4035837371337677624)] = (br, obj) =>
            {
                int itemType = 0;
                             itemType = br.ReadInt32();
                    if(itemType == -1) obj.Quest = null;
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Quest = (clQuest)ClassCreator.StaticObjects[id];
                   else obj.Quest = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) obj.Quest = (clQuest)br.GetReadObject(itemType);
                        else
                    {
                        obj.Quest = ClassCreator.Create(br.ReadString()) as clQuest;
                            if(obj.Quest != null){
                        br.AddToReadObject(itemType, obj.Quest);    
                                obj.Quest.DeserializeBinVersionSafe(br);
                                }
                    }
                }};
            // Same list format as AbItems. The slot order of the stream is kept, including null
            // and unresolved entries.
            ReadField[Utils.GetHash("Characters", "List<clCharacter>")] =  ReadField[Utils.GetHash(8413566845863948152, 8503402090408999174)] = (br, obj) =>
            {
                int itemType = 0;
            int obj_value_count = 0;
     
            obj_value_count = br.ReadInt32();
            if (obj_value_count == -1) obj.Characters = null;
                    else
                    {obj.Characters = new List<clCharacter>();
                for(int i = 0; i < obj_value_count; i++)
                {
                itemType = br.ReadInt32();
                    if(itemType == -1) obj.Characters.Add(null);
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Characters.Add((clCharacter)ClassCreator.StaticObjects[id]);
                   else obj.Characters.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) obj.Characters.Add((clCharacter)br.GetReadObject(itemType));
                        else
                    {
                        var itm = ClassCreator.Create(br.ReadString()) as clCharacter;
                            if(itm != null){
                        br.AddToReadObject(itemType, itm);    
                                itm.DeserializeBinVersionSafe(br);
                                }
                            obj.Characters.Add(itm);
                
                    }
                }}
                    }
            };

        }

        /// <summary>
        /// The only constructor that raises OnObjectCreated, and it does so after field
        /// initializers have run, so a subscriber sees an instance with Time 0, null references and
        /// an empty Characters list.
        /// </summary>
        public clCharacterHistory()
        {

            if (OnObjectCreated != null) OnObjectCreated.Invoke(this);
        }
        
        /// <summary>
        /// Passes only the list to the base call. goInDeep is not forwarded here, unlike in
        /// GetAbilityFieldList.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
            
            
        }
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);

            
        }

        ~clCharacterHistory()
        {

        }
       
        /// <summary>
        /// Shallow copy that keeps this instance's own Static_ObjectID. The list fields are
        /// assigned by reference, so afterwards both objects share the same AbItems and Characters
        /// lists, and adding to one shows in the other. A null source leaves everything untouched.
        /// </summary>
        public void CopyFrom(clCharacterHistory obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            Time = obj.Time;
            EventType = obj.EventType;
            Location = obj.Location;
            Quest = obj.Quest;
            Characters = obj.Characters;
            

        }
        /// <summary>
        /// Deep copy that takes its ID from Uin.NewUIN instead of the source's ID. Children
        /// registered in ClassCreator.StaticObjects by their Static_ObjectID are shared, every
        /// other child is copied through its own copy constructor, and null elements stay null.
        /// Because the chain to the parameterless constructor is absent, OnObjectCreated is not
        /// raised.
        /// </summary>
        public clCharacterHistory(clCharacterHistory obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            if(obj.AbItems != null) {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if(obj.AbItems[i] != null){
                // For example, source AbItems of [registered static item a, unregistered item b,
                // null] yields [a itself, new clAbilityItem(b), null] in a new list.
                if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                    {
                        AbItems.Add(obj.AbItems[i]);
                    }
                    else
                    {
        AbItems.Add(new clAbilityItem(obj.AbItems[i]));}}else AbItems.Add(null);
                }}else AbItems = null;
                Time = obj.Time;
                if(obj.EventType != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.EventType.Static_ObjectID))
                    {
                        EventType = obj.EventType;
                    }
                    else
                    {EventType = new clCharacterEventType(obj.EventType);}}
                else EventType = null;
                if(obj.Location != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                    {
                        Location = obj.Location;
                    }
                    else
                    {Location = new clLocation(obj.Location);}}
                else Location = null;
                if(obj.Quest != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Quest.Static_ObjectID))
                    {
                        Quest = obj.Quest;
                    }
                    else
                    {Quest = new clQuest(obj.Quest);}}
                else Quest = null;
                // Built as a new list even when the source list is empty. A null source list makes
                // Characters null.
                if(obj.Characters != null) {
                Characters = new List<clCharacter>();
                for (int i = 0; i < obj.Characters.Count; i++)
                {
                    if(obj.Characters[i] != null){
                if (ClassCreator.StaticObjects.ContainsKey(obj.Characters[i].Static_ObjectID))
                    {
                        Characters.Add(obj.Characters[i]);
                    }
                    else
                    {
        Characters.Add(new clCharacter(obj.Characters[i]));}}else Characters.Add(null);
                }}else Characters = null;
                }
        
        /// <summary>
        /// Resets Time and calls Clear on each referenced object in place, so any other holder of
        /// the same EventType, Location or Quest instance sees it cleared too. The references
        /// themselves are kept.
        /// </summary>
        public override void Clear()
        {
            Time = 0;

            if(EventType != null) EventType.Clear();

            if(Location != null) Location.Clear();

            if(Quest != null) Quest.Clear();

            // Empties the list without clearing the characters it held.
            if(Characters != null) { 
            Characters.Clear();
            }
            base.Clear();
        }

        /// <summary>
        /// Equivalent to the copy constructor: static children are shared, others are deep-copied,
        /// and the result gets a new ID.
        /// </summary>
        public clCharacterHistory Clone()
        {
            return new clCharacterHistory(this);
        }

        public override void SerializeToBinFile(string fileName)
        {
            // WriteAllBytes replaces any existing file content.
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// Produces the fixed-order form. It has no field keys or offsets, so it can only be read
        /// back by a DeserializeBin whose field order matches exactly.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the class name and then the seven fields in fixed order. The name lets a parent's
        /// reader pass it to ClassCreator.Create, while DeserializeBin(byte[]) skips it.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            
        bw.Write("clCharacterHistory");
        bw.Write(ID);
            // -1 marks a null list; otherwise the count is written, then one entry per element.
            if(AbItems == null) bw.Write(-1);
            else
            {
            
               bw.Write(AbItems.Count);
                for(int i = 0; i < AbItems.Count; i++)
                {
                    // For example, a list of [null, static item with ID 42, unsaved item] writes
                    // 3, -1, -2, 42, and then the item's HashID followed by its full SerializeBin
                    // output.
                    if(AbItems[i] == null) bw.Write(-1);
                else if( AbItems[i].Static_ObjectID != 0)
                    {
                    bw.Write(-2);
                    bw.Write(AbItems[i].Static_ObjectID); }
                else
                {
                    // HashID serves as the per-stream key. The body follows only when this writer
                    // has not saved that key before; later occurrences write the key alone.
                    var hid = AbItems[i].HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        // The key is recorded before the body is written, so a reference back to
                        // this item inside its own body is emitted as a key only and does not
                        // recurse again.
                        bw.AddToSaveObject(hid);     
                        AbItems[i].SerializeBin(bw);}}
                }
            }
            // Time is written unconditionally here, even when 0, so the reader can consume it
            // positionally.
            bw.Write(Time);
            // Single references use the same three forms as list elements: -1, -2 with the static
            // ID, or the HashID with an optional body.
            if(EventType == null) bw.Write(-1);
            else if(EventType.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(EventType.Static_ObjectID);}
            else
                {
                    var hid = EventType.HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        EventType.SerializeBin(bw);}}
            if(Location == null) bw.Write(-1);
            else if(Location.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(Location.Static_ObjectID);}
            else
                {
                    var hid = Location.HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        Location.SerializeBin(bw);}}
            if(Quest == null) bw.Write(-1);
            else if(Quest.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(Quest.Static_ObjectID);}
            else
                {
                    var hid = Quest.HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        Quest.SerializeBin(bw);}}
            if(Characters == null) bw.Write(-1);
            else
            {
            
               bw.Write(Characters.Count);
                for(int i = 0; i < Characters.Count; i++)
                {
                    if(Characters[i] == null) bw.Write(-1);
                else if( Characters[i].Static_ObjectID != 0)
                    {
                    bw.Write(-2);
                    bw.Write(Characters[i].Static_ObjectID); }
                else
                {
                    var hid = Characters[i].HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        Characters[i].SerializeBin(bw);}}
                }
            }

        }
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Layout: the class name, the field count, and then, for each field, its numeric hash key,
        /// its name hash key, an end-offset slot and the value. A reader that knows neither key can
        /// jump straight to the offset.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clCharacterHistory");
            // The count of field blocks that follow. It must match the seven blocks below, because
            // DeserializeBinVersionSafe reads exactly this many.
            bw.Write(7);

            // The numeric key comes first and is what the reader tries first; the name key follows
            // as a fallback.
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Reserves a slot at the current position that will later hold the end of this field's
            // value.
            var headerStart = bw.Position;
            bw.Write(headerStart);
    bw.Write(ID);
    // Backpatches the slot. For example, if the slot was written at offset 100 and the ID value
    // ends at 112, 112 is written back at offset 100, and the writer returns to 112 for the next
    // field.
    var tmpPosition = bw.Position;
    bw.Position = headerStart;
    bw.Write(tmpPosition);
    bw.Position = tmpPosition;  

            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            headerStart = bw.Position;
            bw.Write(headerStart);
            // Same element encoding as SerializeBin, but nested bodies use their VersionSafe form,
            // so each child carries its own field headers.
            if(AbItems == null) bw.Write(-1);
            else
            {
            
               bw.Write(AbItems.Count);
                for(int i = 0; i < AbItems.Count; i++)
                {
                    if(AbItems[i] == null) bw.Write(-1);
                else if( AbItems[i].Static_ObjectID != 0)
                    {
                    bw.Write(-2);
                    bw.Write(AbItems[i].Static_ObjectID); }
                else
                {
                    var hid = AbItems[i].HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        AbItems[i].SerializeBinVersionSafe(bw);}}
                }
            }
            // Patching happens after every nested body, so the offset covers the whole list
            // including any first-time children.
            tmpPosition = bw.Position;
            bw.Position = headerStart;
            bw.Write(tmpPosition);
            bw.Position = tmpPosition;  

            // Each of the remaining fields repeats the same pattern of two keys, a slot, the value
            // and a backpatch.
            bw.Write(Utils.GetHash(541274697586984037, 1));
            bw.Write(Utils.GetHash("Time", "int"));
            headerStart = bw.Position;
            bw.Write(headerStart);
    bw.Write(Time);
    tmpPosition = bw.Position;
    bw.Position = headerStart;
    bw.Write(tmpPosition);
    bw.Position = tmpPosition;  

            bw.Write(Utils.GetHash(6684184588750533514, 7837106092678939112));
            bw.Write(Utils.GetHash("EventType", "clCharacterEventType"));
            headerStart = bw.Position;
            bw.Write(headerStart);
            if(EventType == null) bw.Write(-1);
            else if(EventType.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(EventType.Static_ObjectID);}
            else
                {
                    var hid = EventType.HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        EventType.SerializeBinVersionSafe(bw);}}
            tmpPosition = bw.Position;
            bw.Position = headerStart;
            bw.Write(tmpPosition);
            bw.Position = tmpPosition;  

            bw.Write(Utils.GetHash(1207807441983275629, 8233199136616433080));
            bw.Write(Utils.GetHash("Location", "clLocation"));
            headerStart = bw.Position;
            bw.Write(headerStart);
            if(Location == null) bw.Write(-1);
            else if(Location.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(Location.Static_ObjectID);}
            else
                {
                    var hid = Location.HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        Location.SerializeBinVersionSafe(bw);}}
            tmpPosition = bw.Position;
            bw.Position = headerStart;
            bw.Write(tmpPosition);
            bw.Position = tmpPosition;  

            bw.Write(Utils.GetHash(6017651844292617113, 4035837371337677624));
            bw.Write(Utils.GetHash("Quest", "clQuest"));
            headerStart = bw.Position;
            bw.Write(headerStart);
            if(Quest == null) bw.Write(-1);
            else if(Quest.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(Quest.Static_ObjectID);}
            else
                {
                    var hid = Quest.HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        Quest.SerializeBinVersionSafe(bw);}}
            tmpPosition = bw.Position;
            bw.Position = headerStart;
            bw.Write(tmpPosition);
            bw.Position = tmpPosition;  

            // Last of the seven blocks. Adding a field means adding a block here, raising the
            // count written at the top, and registering a reader in the static constructor.
            bw.Write(Utils.GetHash(8413566845863948152, 8503402090408999174));
            bw.Write(Utils.GetHash("Characters", "List<clCharacter>"));
            headerStart = bw.Position;
            bw.Write(headerStart);
            if(Characters == null) bw.Write(-1);
            else
            {
            
               bw.Write(Characters.Count);
                for(int i = 0; i < Characters.Count; i++)
                {
                    if(Characters[i] == null) bw.Write(-1);
                else if( Characters[i].Static_ObjectID != 0)
                    {
                    bw.Write(-2);
                    bw.Write(Characters[i].Static_ObjectID); }
                else
                {
                    var hid = Characters[i].HashID;
                    bw.Write(hid);
                    if(!bw.ContainSavedObject(hid))
                    {         
                        bw.AddToSaveObject(hid);     
                        Characters[i].SerializeBinVersionSafe(bw);}}
                }
            }
            tmpPosition = bw.Position;
            bw.Position = headerStart;
            bw.Write(tmpPosition);
            bw.Position = tmpPosition;  

        }

        /// <summary>
        /// A missing file is silently ignored and leaves the object as it was. Read or parse errors
        /// are not caught here.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the class name written by SerializeBin before reading fields.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Expects the class name to be already consumed, either by the byte-array overload or by a
        /// parent reader before ClassCreator.Create. Fields are then read in the same order
        /// SerializeBin writes them, and a single mismatch misaligns everything after it.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
        int itemType = 0;
            int obj_value_count = 0;
    ID = br.ReadInt64();
            

            obj_value_count = br.ReadInt32();
            // A count of -1 restores null, which is distinct from an empty list.
            if (obj_value_count == -1) AbItems = null;
                    else
                    {AbItems = new List<clAbilityItem>();
                for(int i = 0; i < obj_value_count; i++)
                {
                itemType = br.ReadInt32();
                    if(itemType == -1) AbItems.Add(null);
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                   else AbItems.Add(null);
                    }
                    else
                    {
                        // A key already seen in this stream returns the instance built the first
                        // time it appeared.
                        if (br.ContainReadObject(itemType)) AbItems.Add((clAbilityItem)br.GetReadObject(itemType));
                        else
                    {
                        var itm = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if(itm != null){
                        // Registration precedes DeserializeBin so that back-references inside the
                        // child's own body resolve to it.
                        br.AddToReadObject(itemType, itm);    
                                itm.DeserializeBin(br);
                                }
                            AbItems.Add(itm);
                
                    }
                }}
                    }
            // Time sits between AbItems and EventType in the stream, matching the write order.
            Time = br.ReadInt32();
                             // Unlike the list fields, single references reuse the shared itemType
                             // variable for their marker.
                             itemType = br.ReadInt32();
                    if(itemType == -1) EventType = null;
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) EventType = (clCharacterEventType)ClassCreator.StaticObjects[id];
                   else EventType = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) EventType = (clCharacterEventType)br.GetReadObject(itemType);
                        else
                    {
                        EventType = ClassCreator.Create(br.ReadString()) as clCharacterEventType;
                            if(EventType != null){
                        br.AddToReadObject(itemType, EventType);    
                                EventType.DeserializeBin(br);
                                }
                    }
                }             itemType = br.ReadInt32();
                    if(itemType == -1) Location = null;
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Location = (clLocation)ClassCreator.StaticObjects[id];
                   else Location = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) Location = (clLocation)br.GetReadObject(itemType);
                        else
                    {
                        Location = ClassCreator.Create(br.ReadString()) as clLocation;
                            if(Location != null){
                        br.AddToReadObject(itemType, Location);    
                                Location.DeserializeBin(br);
                                }
                    }
                }             itemType = br.ReadInt32();
                    if(itemType == -1) Quest = null;
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Quest = (clQuest)ClassCreator.StaticObjects[id];
                   else Quest = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) Quest = (clQuest)br.GetReadObject(itemType);
                        else
                    {
                        Quest = ClassCreator.Create(br.ReadString()) as clQuest;
                            if(Quest != null){
                        br.AddToReadObject(itemType, Quest);    
                                Quest.DeserializeBin(br);
                                }
                    }
                }

            // Last field of the fixed-order stream. Whatever follows in the reader belongs to the
            // caller.
            obj_value_count = br.ReadInt32();
            if (obj_value_count == -1) Characters = null;
                    else
                    {Characters = new List<clCharacter>();
                for(int i = 0; i < obj_value_count; i++)
                {
                itemType = br.ReadInt32();
                    if(itemType == -1) Characters.Add(null);
                    else if(itemType == -2) {
                     long id = br.ReadInt64();
                     if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Characters.Add((clCharacter)ClassCreator.StaticObjects[id]);
                   else Characters.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(itemType)) Characters.Add((clCharacter)br.GetReadObject(itemType));
                        else
                    {
                        var itm = ClassCreator.Create(br.ReadString()) as clCharacter;
                            if(itm != null){
                        br.AddToReadObject(itemType, itm);    
                                itm.DeserializeBin(br);
                                }
                            Characters.Add(itm);
                
                    }
                }}
                    }
        }

        /// <summary>
        /// Skips the class name and builds a new instance from the rest of the buffer.
        /// </summary>
        public static clCharacterHistory DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Creates the instance through the parameterless constructor, so OnObjectCreated fires
        /// before any field is read.
        /// </summary>
        public static clCharacterHistory DeserializeObject(GBufferReader br)
        {
            clCharacterHistory res = new clCharacterHistory();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Reads the field count and then one field block per count. Any exception stops the loop
        /// and is logged through Error.AddError, and the method returns false. Fields assigned
        /// before the failure keep their new values, while the rest keep their old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // Reads the count written as 7 by SerializeBinVersionSafe. Each iteration consumes
                // one whole block whether or not the field is recognized.
                int headerCount = br.ReadInt32();
                for (int i = 0; i < headerCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exception)
            {
                res = false;
                Error.AddError(exception.Message);
            }
            return res;
        }

        
        /// <summary>
        /// Decodes one field block. A known key dispatches to the ReadField entry, which consumes
        /// exactly the value. An unknown field is logged and skipped by moving the reader to the
        /// stored end offset.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashI = br.ReadString();
            var hashS = br.ReadString();
            // Holds the end offset that the writer backpatched, not the start of the header.
            var headerStart = br.ReadInt32();
            // The numeric key is tried first, then the name key, so the field still loads if only
            // one of the two hashes still matches.
            if (ReadField.ContainsKey(hashI))
            {
                ReadField[hashI](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clCharacterHistory." + hashS + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(hashS))
            {
                ReadField[hashS](br, this);
            }
                else {
                Error.AddError("DeserializeBinVersionSafe: HashName clCharacterHistory."+hashS+" not found. Goto next field.");
                // For example, an unknown field whose slot holds 112 moves the reader to offset
                // 112, where the next field's keys begin.
                br.Position = headerStart;}
            }
        }

         /// <summary>
         /// Decompresses the whole file and then reads it as VersionSafe. A missing file is
         /// ignored.
         /// </summary>
         public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

         public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the class name before reading the field count.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Creates a fresh instance and fills it in VersionSafe form. The bool result of the read
        /// is discarded, so a partly read object is still returned.
        /// </summary>
        public static clCharacterHistory DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clCharacterHistory DeserializeObjectVersionSafe(GBufferReader br)
        {
            clCharacterHistory res = new clCharacterHistory();
            res.DeserializeBinVersionSafe(br);
            return res;
        }
        
        /// <summary>
        /// Adds to pc the number of items Save will write for this object. It counts the header and
        /// closing items, one for each non-default scalar, and for each list two opening items, one
        /// per element and one closing item. Unseen non-static children are counted recursively
        /// through pc.ObjSet, in step with Save's own duplicate check on fs.ObjSet.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the opening 'O' item that Save writes first.
            pc.MaxValue++;
            if(ID != 0) pc.IncMax();
            if(AbItems != null) {
                // These two calls match the list's opening 'O' item and its Count item in Save.
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if(AbItems[i] != null){
                        // A child with a nonzero ObjectID is written by Save as a single StaticID
                        // item, so it counts as one.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            // Objects are tracked by GetHashCode, which is their HashID.
                            if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {         
                                pc.ObjSet.Add(AbItems[i].GetHashCode());     
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }else pc.IncMax();
                }
                // Counts the list's closing 'E' item. For example, AbItems of [null, static item,
                // unseen item X] adds 2 + 1 + 1 + X's own count + 1.
                pc.IncMax();
            }
            // Mirrors Save, which writes Time only when it is nonzero.
            if(Time != 0) pc.IncMax();
            // A null reference adds nothing, matching Save, which writes no item for it.
            if(EventType != null)
            {
                        if (EventType.clCharacterEventType_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(EventType.GetHashCode()))
                            {         
                                pc.ObjSet.Add(EventType.GetHashCode());     
                                EventType.CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
            }
            if(Location != null)
            {
                        if (Location.clLocation_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Location.GetHashCode()))
                            {         
                                pc.ObjSet.Add(Location.GetHashCode());     
                                Location.CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
            }
            if(Quest != null)
            {
                        if (Quest.clQuest_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Quest.GetHashCode()))
                            {         
                                pc.ObjSet.Add(Quest.GetHashCode());     
                                Quest.CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
            }
            if(Characters != null) {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Characters.Count; i++)
                {
                    if(Characters[i] != null){
                        if (Characters[i].clCharacter_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Characters[i].GetHashCode()))
                            {         
                                pc.ObjSet.Add(Characters[i].GetHashCode());     
                                Characters[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }else pc.IncMax();
                }
                pc.IncMax();
            }
            // Counts the closing 'E' item for this object.
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole text form in memory and then writes it to the file in one step. With a
        /// progress tracker, CalcMaxSize must run first so the tracker's maximum is known before
        /// writing begins.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] fb = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Uses a fixed class ID and this instance's hash code as the root header's object
                // ID and hash.
                Save(fs, "clCharacterHistory", "6CC2FE7811CB4E34", ((uint)this.GetHashCode()).ToString());
                fb = fs.ToArray();
               }
            File.WriteAllBytes(fileName, fb);
        }

        /// <summary>
        /// Same as Save, except the saver is opened on the file and writes to it directly.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clCharacterHistory", "6CC2FE7811CB4E34", ((uint)this.GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an opening item, one item or block per non-default field, and a closing item
        /// whose name and FieldID match the opening. Load returns when it reaches that closing
        /// item. Null references and zero scalars produce no item, so on Load they keep whatever
        /// value the instance already had.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem fsobj;
            // List elements are saved with an empty objID, so their header carries only name, key
            // and hash, and no FieldID or ClassID.
            if (objID != "")
            fs.Write(fsobj = new FSItem('O')
            {
                Name = objName,
                FieldType = "Class",
                    ClassID = "6CC2FE7811CB4E34",
                FieldID = objID,
                KeyValue = key,
                Hash = objHash
            });
            else
                fs.Write(fsobj = new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            // ID is omitted when it is 0.
            if (ID != 0)
            {
fs.Write(fsobj = new FSItem('P')
{Name = "ID", FieldType = "Long",
FieldID = "31826FA7165422C5",
Value = ID.ToString()});
            }
            // A list is written as an 'O' item carrying the list's FieldID and ClassID, followed
            // by a Count item, one item or nested block per element, and an 'E' item with the same
            // FieldID.
            if(AbItems != null)
            {
            fs.Write(fsobj = new FSItem('O')
            {
            Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class",
                ClassID = "3B59FE6DC544EA69",
                Hash = ((uint)AbItems.GetHashCode()).ToString(),
            });
            // Load reads this item immediately after the list header to size the list.
            fs.Write(fsobj = new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
            for(int i = 0; i < AbItems.Count; i++)
            {
                if(AbItems[i] != null){
                        // A child with a nonzero ObjectID is written as a single item carrying
                        // only its StaticID, and Load resolves it from ClassCreator.StaticObjects.
                        if(AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                        fs.Write(fsobj = new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()}); 
                        }
                        else
                        {
                            // The hash is recorded before the child is saved, so a repeat
                            // reference to it, even from inside its own body, becomes a hash-only
                            // item instead of a second copy.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString());}
                            else{
                            // Repeat occurrence: Load finds this hash among the objects it has
                            // already loaded from the file.
                            fs.Write(fsobj = new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});}
                        }
                    }else fs.Write(fsobj = new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null"});
            }
            // Closes the list. Load's skip loop for this field stops on an 'E' item carrying this
            // FieldID.
            fs.Write(fsobj = new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072"});
            }
            if(Time != 0)
            {
fs.Write(fsobj = new FSItem('P')
{Name = "Time", FieldType = "Int",
FieldID = "0782FE783B944465",
Value = Time.ToString()});
            }
            // A nonzero ObjectID is written as a StaticID item. An unseen child is saved as a
            // nested block headed by this field's FieldID and ClassID, and a repeated child is
            // written as a hash-only item with the same IDs.
            if(EventType != null)
            {
                    if (EventType.clCharacterEventType_ObjectID != 0)
                    {
                    fs.Write(fsobj = new FSItem('P') { Name = "EventType",
                         ClassID = "6CC2FE77F12D81E8",FieldType = "Class",
FieldID = "5CC2FE78199DB38A" ,StaticID = EventType.clCharacterEventType_ObjectID.ToString()});
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(EventType.GetHashCode()))
                        {
                            fs.ObjSet.Add(EventType.GetHashCode());
                            // Passing the field's FieldID as objID makes the nested header carry
                            // the FieldID and ClassID that Load's switch and type check look for.
                            EventType.Save(fs, "EventType", "5CC2FE78199DB38A", ((uint)EventType.GetHashCode()).ToString());}
                        else{
                    fs.Write(fsobj = new FSItem('P') { Name = "EventType",  
                    Hash = ((uint)EventType.GetHashCode()).ToString(), ClassID = "6CC2FE77F12D81E8",FieldType = "Class",
FieldID = "5CC2FE78199DB38A"});}
                    }
            }
            if(Location != null)
            {
                    if (Location.clLocation_ObjectID != 0)
                    {
                    fs.Write(fsobj = new FSItem('P') { Name = "Location",
                         ClassID = "724232FE4F1345B8",FieldType = "Class",
FieldID = "10C2FE78207C826D" ,StaticID = Location.clLocation_ObjectID.ToString()});
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(Location.GetHashCode()))
                        {
                            fs.ObjSet.Add(Location.GetHashCode());
                            Location.Save(fs, "Location", "10C2FE78207C826D", ((uint)Location.GetHashCode()).ToString());}
                        else{
                    fs.Write(fsobj = new FSItem('P') { Name = "Location",  
                    Hash = ((uint)Location.GetHashCode()).ToString(), ClassID = "724232FE4F1345B8",FieldType = "Class",
FieldID = "10C2FE78207C826D"});}
                    }
            }
            if(Quest != null)
            {
                    if (Quest.clQuest_ObjectID != 0)
                    {
                    fs.Write(fsobj = new FSItem('P') { Name = "Quest",
                         ClassID = "38022CB4D9D41B38",FieldType = "Class",
FieldID = "5382FE7831092399" ,StaticID = Quest.clQuest_ObjectID.ToString()});
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(Quest.GetHashCode()))
                        {
                            fs.ObjSet.Add(Quest.GetHashCode());
                            Quest.Save(fs, "Quest", "5382FE7831092399", ((uint)Quest.GetHashCode()).ToString());}
                        else{
                    fs.Write(fsobj = new FSItem('P') { Name = "Quest",  
                    Hash = ((uint)Quest.GetHashCode()).ToString(), ClassID = "38022CB4D9D41B38",FieldType = "Class",
FieldID = "5382FE7831092399"});}
                    }
            }
            if(Characters != null)
            {
            fs.Write(fsobj = new FSItem('O')
            {
            Name = "Characters", FieldID = "74C2FE7825B96F78", ListType = "List", FieldType = "Class",
                ClassID = "76022725F5247906",
                Hash = ((uint)Characters.GetHashCode()).ToString(),
            });
            fs.Write(fsobj = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Characters.Count.ToString() });
            for(int i = 0; i < Characters.Count; i++)
            {
                if(Characters[i] != null){
                        if(Characters[i].clCharacter_ObjectID != 0)
                        {
                        fs.Write(fsobj = new FSItem('P') { Name = "Characters[" + i + "]", StaticID = Characters[i].clCharacter_ObjectID.ToString()}); 
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Characters[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Characters[i].GetHashCode());
                                Characters[i].Save(fs, "Characters["+i+"]", "", ((uint)Characters[i].GetHashCode()).ToString());}
                            else{
                            fs.Write(fsobj = new FSItem('P') { Name = "Characters[" + i + "]", Hash = ((uint)Characters[i].GetHashCode()).ToString()});}
                        }
                    }else fs.Write(fsobj = new FSItem('P') { Name = "Characters[" + i + "]", Value = "null"});
            }
            fs.Write(fsobj = new FSItem('E') { Name = "Characters", FieldID = "74C2FE7825B96F78"});
            }

            // Closes this object's block; a Load running at this nesting level returns on it.
            fs.Write(fsobj = new FSItem('E') { Name = objName, FieldID = objID});
        }

        /// <summary>
        /// Reads the whole file into memory before parsing. A missing file is ignored.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] fb = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(fb, prg))
                { Load(fs); }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                { Load(fs); }
            }
        }

        /// <summary>
        /// Consumes items until it reaches an 'E' item, which ends this object's block, or the end
        /// of input. Each item is dispatched on its FieldID, and items whose FieldID matches no
        /// case are passed over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
            var fsr = sr.Read();
            if(fsr.Mode == 'E') return;
            switch(fsr.FieldID)
            { 
        case "31826FA7165422C5":
    var resap = fsr;
    // When the stored type differs from the expected one, the loader reads ahead to the field's
    // 'E' item or the end of input instead of parsing a value.
    if(fsr.FieldType == "Long")
    {
        // Inside the switch, continue moves on to the next item of the outer while loop.
        if (resap.Mode == 'E' && resap.FieldID == "31826FA7165422C5") continue;
    ID = resap.AsLong();
    }
    else
    while(!((resap.Mode == 'E' && resap.FieldID == "31826FA7165422C5") || sr.EndFile)) resap = sr.Read();
    break;
       
        case "1759FEC925AAF072":
    var resan = fsr;
    // Loads the list only when the header's list type, field type and ClassID all match. In every
    // case, the trailing loop then reads up to this list's closing item.
    if(fsr.ListType == "List" && fsr.FieldType == "Class" && fsr.ClassID == "3B59FE6DC544EA69"){
    // The item after the header is the Count item. An unparsable value leaves the count at 0 and
    // the list empty.
    resan = sr.Read();
                int item_countan = 0;
                int.TryParse(resan.Value , out item_countan);
                // Pre-fills the list with count nulls, so an element that cannot be resolved, or a
                // list that ends early, leaves null in its slot. For example, Count "3" starts as
                // [null, null, null].
                AbItems = new List<clAbilityItem>(new clAbilityItem[item_countan]);
                for(int i = 0; i < item_countan; i++)
                {
                clAbilityItem item_valuean = null;
                    resan = sr.Read();
                    // Reaching the list's closing item before count elements ends the loop early.
                    if(resan.Mode == 'E' && resan.FieldID == "1759FEC925AAF072") break;
                                    long item_staticIDan = 0;
                            uint item_hashan = 0;
            // Elements are resolved by StaticID first. Only when that is absent or unknown is the
            // hash looked up among objects already loaded from this input.
            if(!string.IsNullOrEmpty(resan.StaticID) && resan.StaticID != "0") long.TryParse(resan.StaticID, out item_staticIDan);
                            if(item_staticIDan != 0 && ClassCreator.StaticObjects.ContainsKey(item_staticIDan)) item_valuean = (clAbilityItem)ClassCreator.StaticObjects[item_staticIDan];
                else{
                            if(!string.IsNullOrEmpty(resan.Hash) && resan.Hash != "0") uint.TryParse(resan.Hash , out item_hashan);
                        if(item_hashan != 0 && sr.Exists(item_hashan)) item_valuean = (clAbilityItem)sr.Objects[item_hashan];
                    else
            if(resan.Mode != 'P'){
    // Only an 'O' block creates a new element. A 'P' item whose StaticID and hash both fail to
    // resolve, such as one with Value "null", leaves the slot null.
    item_valuean = new clAbilityItem();
            // Registering under the hash before Load lets later hash-only items, and references
            // inside this element's own block, resolve to this instance.
            if(item_hashan != 0) sr.Objects[item_hashan] = item_valuean;
    item_valuean.Load(sr);}}
                AbItems[i] = item_valuean;}
        }    while(!((resan.Mode == 'E' && resan.FieldID == "1759FEC925AAF072") || sr.EndFile)) resan = sr.Read();
    break;
       
        case "0782FE783B944465":
    var resat = fsr;
    if(fsr.FieldType == "Int")
    {
        if (resat.Mode == 'E' && resat.FieldID == "0782FE783B944465") continue;
    Time = resat.AsInt();
    }
    else
    while(!((resat.Mode == 'E' && resat.FieldID == "0782FE783B944465") || sr.EndFile)) resat = sr.Read();
    break;
       
        // Resolution order for EventType is a static ID, then a hash of an already-loaded object,
        // then a new object loaded from the nested block.
        case "5CC2FE78199DB38A":
    var resav = fsr;
    if(fsr.FieldType == "Class" && fsr.ClassID == "6CC2FE77F12D81E8")
    {
        if (resav.Mode == 'E' && resav.FieldID == "5CC2FE78199DB38A") continue;
                long resavstaticID = 0;
                uint resavhash = 0;
                clCharacterEventType resavvalue = null;
            
                if (!string.IsNullOrEmpty(resav.StaticID) && resav.StaticID != "0") long.TryParse(resav.StaticID, out resavstaticID);
                if (resavstaticID != 0 && ClassCreator.StaticObjects.ContainsKey(resavstaticID))
                {
                    resavvalue = (clCharacterEventType)ClassCreator.StaticObjects[resavstaticID];
                }
                else
                {
                    if (!string.IsNullOrEmpty(resav.Hash) && resav.Hash != "0") uint.TryParse(resav.Hash, out resavhash);
                    if (resavhash != 0 && sr.Exists(resavhash))
                    {
                        
                            resavvalue = (clCharacterEventType)sr.Objects[resavhash];
                    }
                    else
                    {
            // A 'P' item that resolves neither way leaves the value null, and that null is then
            // assigned to EventType.
            if(resav.Mode != 'P'){
     resavvalue = new clCharacterEventType();
            if(resavhash != 0) sr.Objects[resavhash] = resavvalue;
     resavvalue.Load(sr);}
                    }
                }
                // Assigned unconditionally, so an unresolved reference clears any previous
                // EventType.
                EventType = resavvalue;
    }
    else
    while(!((resav.Mode == 'E' && resav.FieldID == "5CC2FE78199DB38A") || sr.EndFile)) resav = sr.Read();
    break;
       
        case "10C2FE78207C826D":
    var resaw = fsr;
    if(fsr.FieldType == "Class" && fsr.ClassID == "724232FE4F1345B8")
    {
        if (resaw.Mode == 'E' && resaw.FieldID == "10C2FE78207C826D") continue;
                long resawstaticID = 0;
                uint resawhash = 0;
                clLocation resawvalue = null;
            
                if (!string.IsNullOrEmpty(resaw.StaticID) && resaw.StaticID != "0") long.TryParse(resaw.StaticID, out resawstaticID);
                if (resawstaticID != 0 && ClassCreator.StaticObjects.ContainsKey(resawstaticID))
                {
                    resawvalue = (clLocation)ClassCreator.StaticObjects[resawstaticID];
                }
                else
                {
                    if (!string.IsNullOrEmpty(resaw.Hash) && resaw.Hash != "0") uint.TryParse(resaw.Hash, out resawhash);
                    if (resawhash != 0 && sr.Exists(resawhash))
                    {
                        
                            resawvalue = (clLocation)sr.Objects[resawhash];
                    }
                    else
                    {
            if(resaw.Mode != 'P'){
     resawvalue = new clLocation();
            if(resawhash != 0) sr.Objects[resawhash] = resawvalue;
     resawvalue.Load(sr);}
                    }
                }
                Location = resawvalue;
    }
    else
    while(!((resaw.Mode == 'E' && resaw.FieldID == "10C2FE78207C826D") || sr.EndFile)) resaw = sr.Read();
    break;
       
        case "5382FE7831092399":
    var resax = fsr;
    if(fsr.FieldType == "Class" && fsr.ClassID == "38022CB4D9D41B38")
    {
        if (resax.Mode == 'E' && resax.FieldID == "5382FE7831092399") continue;
                long resaxstaticID = 0;
                uint resaxhash = 0;
                clQuest resaxvalue = null;
            
                if (!string.IsNullOrEmpty(resax.StaticID) && resax.StaticID != "0") long.TryParse(resax.StaticID, out resaxstaticID);
                if (resaxstaticID != 0 && ClassCreator.StaticObjects.ContainsKey(resaxstaticID))
                {
                    resaxvalue = (clQuest)ClassCreator.StaticObjects[resaxstaticID];
                }
                else
                {
                    if (!string.IsNullOrEmpty(resax.Hash) && resax.Hash != "0") uint.TryParse(resax.Hash, out resaxhash);
                    if (resaxhash != 0 && sr.Exists(resaxhash))
                    {
                        
                            resaxvalue = (clQuest)sr.Objects[resaxhash];
                    }
                    else
                    {
            if(resax.Mode != 'P'){
     resaxvalue = new clQuest();
            if(resaxhash != 0) sr.Objects[resaxhash] = resaxvalue;
     resaxvalue.Load(sr);}
                    }
                }
                Quest = resaxvalue;
    }
    else
    while(!((resax.Mode == 'E' && resax.FieldID == "5382FE7831092399") || sr.EndFile)) resax = sr.Read();
    break;
       
        // Same procedure as AbItems. Characters is rebuilt as a pre-sized list whose unresolved
        // slots stay null.
        case "74C2FE7825B96F78":
    var resay = fsr;
    if(fsr.ListType == "List" && fsr.FieldType == "Class" && fsr.ClassID == "76022725F5247906"){
    resay = sr.Read();
                int item_countay = 0;
                int.TryParse(resay.Value , out item_countay);
                Characters = new List<clCharacter>(new clCharacter[item_countay]);
                for(int i = 0; i < item_countay; i++)
                {
                clCharacter item_valueay = null;
                    resay = sr.Read();
                    if(resay.Mode == 'E' && resay.FieldID == "74C2FE7825B96F78") break;
                                    long item_staticIDay = 0;
                            uint item_hashay = 0;
            if(!string.IsNullOrEmpty(resay.StaticID) && resay.StaticID != "0") long.TryParse(resay.StaticID, out item_staticIDay);
                            if(item_staticIDay != 0 && ClassCreator.StaticObjects.ContainsKey(item_staticIDay)) item_valueay = (clCharacter)ClassCreator.StaticObjects[item_staticIDay];
                else{
                            if(!string.IsNullOrEmpty(resay.Hash) && resay.Hash != "0") uint.TryParse(resay.Hash , out item_hashay);
                        if(item_hashay != 0 && sr.Exists(item_hashay)) item_valueay = (clCharacter)sr.Objects[item_hashay];
                    else
            if(resay.Mode != 'P'){
    item_valueay = new clCharacter();
            if(item_hashay != 0) sr.Objects[item_hashay] = item_valueay;
    item_valueay.Load(sr);}}
                Characters[i] = item_valueay;}
        }    while(!((resay.Mode == 'E' && resay.FieldID == "74C2FE7825B96F78") || sr.EndFile)) resay = sr.Read();
    break;

        }
        }
        }

        /// <summary>
        /// Finds the root object tagged "clCharacterHistory" and applies it only if it has at least
        /// one field. The reader's root is freed in finally whether or not LoadMod throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("clCharacterHistory");

                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            LoadMod(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays values onto this existing instance. Only keys present in the input change
        /// anything, and everything else keeps its current value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            int item_hash = 0;
            long staticID = 0;
            ReadItem objectItem = null;

            ReadItem collectionItem = null;

             if (sr.Exists("ID"))
            {
ID = sr.ReadInt64("ID");
            }
            // Each entry is matched by its nonzero StaticObjectID. Entries without one, or with 0,
            // are ignored.
            collectionItem = sr.ReadObject("AbItems");
if(collectionItem != null)             {
                foreach (var kvp in collectionItem.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
            clAbilityItem item = null;
                        // Assumes AbItems is non-null.
                        foreach (clAbilityItem f in AbItems)
                        {
                            // The first element whose Static_ObjectID equals the entry's ID
                            // receives the overlay in place.
                            if (f != null && f.Static_ObjectID == staticID)
                            {
                                item = f;
                                break;
                            }
                        }
                        if (item != null)
                        {
                            item.LoadMod(kvp.Value);
                        }
                        else
                        {
                    // When no element matches, a new clAbilityItem is built from the entry and
                    // appended.
                    if (sr.Exists("AbItems"))
                    {
                            item = new clAbilityItem();
                            item.LoadMod(kvp.Value);
                            AbItems.Add(item);
                        if (kvp.Value.Exists("StaticObjectID")){
                                // The new item is registered under its ID in both StaticObjects
                                // and AllStaticObjects, so later ID lookups, including ValueID
                                // swaps, find it.
                                item.clAbilityItem_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[item.clAbilityItem_ObjectID] = item;
                                ClassCreator.AllStaticObjects[item.clAbilityItem_ObjectID] = item;}
                    }
                        }
                    }
                }
            }

            // Time and ID change only when their keys are present; otherwise they keep their
            // current values.
            if (sr.Exists("Time"))
            {
Time = sr.ReadInt32("Time");
            }
             if (sr.Exists("EventType"))
            {
                objectItem = sr.ReadObject("EventType");
                if (objectItem != null)
                {
                    if (objectItem.Exists("ValueID"))
                    {
                        staticID = objectItem.ReadInt64("ValueID");
                    // A ValueID swaps the reference to the object registered under that ID in
                    // AllStaticObjects. An unknown ID or 0 leaves EventType as it was.
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            EventType = (clCharacterEventType)ClassCreator.AllStaticObjects[staticID];
                    
                    }
                    else
                    {
                        // Without a ValueID the overlay is applied to the current EventType
                        // instance, so EventType must already be set here.
                        EventType.LoadMod(objectItem);
                    }
                }
            }
             if (sr.Exists("Location"))
            {
                objectItem = sr.ReadObject("Location");
                if (objectItem != null)
                {
                    if (objectItem.Exists("ValueID"))
                    {
                        staticID = objectItem.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            Location = (clLocation)ClassCreator.AllStaticObjects[staticID];
                    
                    }
                    else
                    {
                        Location.LoadMod(objectItem);
                    }
                }
            }
             if (sr.Exists("Quest"))
            {
                objectItem = sr.ReadObject("Quest");
                if (objectItem != null)
                {
                    if (objectItem.Exists("ValueID"))
                    {
                        staticID = objectItem.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            Quest = (clQuest)ClassCreator.AllStaticObjects[staticID];
                    
                    }
                    else
                    {
                        Quest.LoadMod(objectItem);
                    }
                }
            }
            // Same matching and appending as AbItems, but for Characters.
            collectionItem = sr.ReadObject("Characters");
if(collectionItem != null)             {
                foreach (var kvp in collectionItem.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
            clCharacter item = null;
                        foreach (clCharacter f in Characters)
                        {
                            if (f != null && f.Static_ObjectID == staticID)
                            {
                                item = f;
                                break;
                            }
                        }
                        if (item != null)
                        {
                            item.LoadMod(kvp.Value);
                        }
                        else
                        {
                    if (sr.Exists("Characters"))
                    {
                            item = new clCharacter();
                            item.LoadMod(kvp.Value);
                            Characters.Add(item);
                        if (kvp.Value.Exists("StaticObjectID")){
                                item.clCharacter_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[item.clCharacter_ObjectID] = item;
                                ClassCreator.AllStaticObjects[item.clCharacter_ObjectID] = item;}
                    }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same wrapper as LoadMod(string), but it applies InitMod to the "clCharacterHistory" root
        /// object.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("clCharacterHistory");

                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            InitMod(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// A narrower pass than LoadMod. It forwards InitMod to existing list elements matched by
        /// StaticObjectID and swaps references by ValueID. It never appends elements, never changes
        /// ID or Time, and never patches a reference that has no ValueID.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            int item_hash = 0;
            long staticID = 0;
            ReadItem objectItem = null;

            ReadItem collectionItem = null;

            collectionItem = sr.ReadObject("AbItems");
if(collectionItem != null)             {
                foreach (var kvp in collectionItem.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
            clAbilityItem item = null;
                        foreach (clAbilityItem f in AbItems)
                        {
                            if (f != null && f.Static_ObjectID == staticID)
                            {
                                item = f;
                                break;
                            }
                        }
                        // Entries whose StaticObjectID matches no existing element are ignored
                        // here rather than added.
                        if (item != null)
                        {
                            item.InitMod(kvp.Value);
                        }
                    }
                }
            }

             // Only a ValueID found in AllStaticObjects changes EventType; any other input leaves
             // it untouched.
             if (sr.Exists("EventType"))
            {
                objectItem = sr.ReadObject("EventType");
                if (objectItem != null)
                {
                    if (objectItem.Exists("ValueID"))
                    {
                        staticID = objectItem.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            EventType = (clCharacterEventType)ClassCreator.AllStaticObjects[staticID];
                    
                    }
                }
            }
             if (sr.Exists("Location"))
            {
                objectItem = sr.ReadObject("Location");
                if (objectItem != null)
                {
                    if (objectItem.Exists("ValueID"))
                    {
                        staticID = objectItem.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            Location = (clLocation)ClassCreator.AllStaticObjects[staticID];
                    
                    }
                }
            }
             if (sr.Exists("Quest"))
            {
                objectItem = sr.ReadObject("Quest");
                if (objectItem != null)
                {
                    if (objectItem.Exists("ValueID"))
                    {
                        staticID = objectItem.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            Quest = (clQuest)ClassCreator.AllStaticObjects[staticID];
                    
                    }
                }
            }
            collectionItem = sr.ReadObject("Characters");
if(collectionItem != null)             {
                foreach (var kvp in collectionItem.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
            clCharacter item = null;
                        foreach (clCharacter f in Characters)
                        {
                            if (f != null && f.Static_ObjectID == staticID)
                            {
                                item = f;
                                break;
                            }
                        }
                        if (item != null)
                        {
                            item.InitMod(kvp.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An empty tag name falls back to "clCharacterHistory", the same default that Deserialize
        /// uses.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clCharacterHistory";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a tagged object containing a ClassID check value, ID, the lists, Time and the
        /// references. Shared children are written once per writer through sw.ObjSet and are
        /// referred to by hash afterwards.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            
            if (tag_name == "") tag_name = "clCharacterHistory";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this constant and fills the object only when it matches.
            sw.WriteField("ClassID", 7837106093226151476);
            sw.WriteField("ID", ID);
            // A null element writes no key at all, so Deserialize leaves that pre-sized slot null.
            // Every other element gets either an ObjectID key or a Hash key plus, the first time,
            // a nested body.
            if(AbItems != null) {
                sw.WriteObject("AbItems");
            sw.WriteField("Count", AbItems.Count);
                for(int i = 0; i < AbItems.Count; i++)
                {
                    if(AbItems[i] != null){
                        if(AbItems[i].clAbilityItem_ObjectID != 0) 
                        { sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);}
                        else
                        {
                        // The Hash key is written before the body. The hash is added to ObjSet
                        // only after the child's Serialize returns.
                        sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems["+i+"]"); 
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            // Written even when 0, unlike in Save.
            sw.WriteField("Time", Time);
            if(EventType != null)
            {
                    if (EventType.clCharacterEventType_ObjectID != 0) 
                    {sw.WriteField("EventType.ObjectID", EventType.clCharacterEventType_ObjectID);}
                    else
                    {
                        sw.WriteField("EventType.Hash", EventType.GetHashCode());
                        if (!sw.ObjSet.Contains(EventType.GetHashCode()))
                        {
                            EventType.Serialize(sw, "EventType"); 
                            sw.ObjSet.Add(EventType.GetHashCode());
                        }
                    }
            }
            if(Location != null)
            {
                    if (Location.clLocation_ObjectID != 0) 
                    {sw.WriteField("Location.ObjectID", Location.clLocation_ObjectID);}
                    else
                    {
                        sw.WriteField("Location.Hash", Location.GetHashCode());
                        if (!sw.ObjSet.Contains(Location.GetHashCode()))
                        {
                            Location.Serialize(sw, "Location"); 
                            sw.ObjSet.Add(Location.GetHashCode());
                        }
                    }
            }
            if(Quest != null)
            {
                    if (Quest.clQuest_ObjectID != 0) 
                    {sw.WriteField("Quest.ObjectID", Quest.clQuest_ObjectID);}
                    else
                    {
                        sw.WriteField("Quest.Hash", Quest.GetHashCode());
                        if (!sw.ObjSet.Contains(Quest.GetHashCode()))
                        {
                            Quest.Serialize(sw, "Quest"); 
                            sw.ObjSet.Add(Quest.GetHashCode());
                        }
                    }
            }
            if(Characters != null) {
                sw.WriteObject("Characters");
            sw.WriteField("Count", Characters.Count);
                for(int i = 0; i < Characters.Count; i++)
                {
                    if(Characters[i] != null){
                        if(Characters[i].clCharacter_ObjectID != 0) 
                        { sw.WriteField("Characters[" + i + "].ObjectID", Characters[i].clCharacter_ObjectID);}
                        else
                        {
                        sw.WriteField("Characters[" + i + "].Hash", Characters[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Characters[i].GetHashCode()))
                            {
                                Characters[i].Serialize(sw, "Characters["+i+"]"); 
                                sw.ObjSet.Add(Characters[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Characters");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root, or the tag is missing or has no fields. When the
        /// ClassID does not match, it returns a new default instance without reading any fields.
        /// </summary>
        public static clCharacterHistory Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clCharacterHistory";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            clCharacterHistory res = new clCharacterHistory();
                            long cid = obj.ReadInt64("ClassID");
                            if (cid == 7837106093226151476) res.Deserialize(obj, isStatic);
                            return res;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resets the references to null and both lists to empty before reading, so any field
        /// missing from the input ends up empty or null rather than keeping an old value.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems= new List<clAbilityItem>();
EventType= null;
Location= null;
Quest= null;
Characters= new List<clCharacter>();

            if (sr != null)
            {
            int item_hash = 0;
            long staticID = 0;
            ReadItem objectItem = null;
                 // With isStatic, the StaticObjectID is adopted and this instance is registered in
                 // AllStaticObjects, unless another object already holds that ID, in which case
                 // the first one is kept.
                 if (sr.Exists("StaticObjectID") & isStatic)
        { 
        clCharacterHistory_ObjectID = sr.ReadInt64("StaticObjectID");
        if (clCharacterHistory_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCharacterHistory_ObjectID)) 
        ClassCreator.AllStaticObjects[clCharacterHistory_ObjectID] = this;}
         
                // ID and Time are read without an existence check.
                ID = sr.ReadInt64("ID");
 
            objectItem = sr.ReadObject("AbItems");
            if (objectItem != null)
            {
            // The list is pre-sized to Count with nulls. Each index is then filled from an
            // ObjectID, a known hash, or a nested body, and indexes with none of these stay null.
            int count = objectItem.ReadInt32("Count");
        AbItems= new List<clAbilityItem>(new clAbilityItem[count]);
        for (int i = 0; i < count; i++)
        {
                if (objectItem.Exists("AbItems[" + i + "].ObjectID"))
                {
                     staticID = objectItem.ReadInt64("AbItems[" + i + "].ObjectID");
                    // An ObjectID resolves only through ClassCreator.StaticObjects; an unknown ID
                    // leaves the slot null.
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                }else if (objectItem.Exists("AbItems[" + i + "]") || objectItem.Exists("AbItems[" + i + "].Hash"))
                {
                     item_hash = objectItem.ReadInt32("AbItems[" + i + "].Hash");
                    // A hash already present in the reader returns the instance deserialized
                    // earlier, which keeps shared children shared.
                    if(item_hash != 0 && objectItem.StringReader.Exists(item_hash))
                            AbItems[i] = (clAbilityItem)objectItem.StringReader.Objects[item_hash];
                    else
                    {
            AbItems[i] = new clAbilityItem();
            var subObjectItem = objectItem.ReadObject("AbItems[" + i + "]");
        AbItems[i].Deserialize(subObjectItem, isStatic);
            // Registered only after its body is deserialized, so later occurrences of the same
            // hash reuse it.
            if(item_hash != 0) objectItem.StringReader.Objects[item_hash] = AbItems[i];
        }}}}
            Time = sr.ReadInt32("Time");
             // Resolution order for EventType is ObjectID, then a known hash, then a new object
             // deserialized from the nested "EventType" body.
             if(sr.Exists("EventType.ObjectID"))
            {
                staticID = sr.ReadInt64("EventType.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                         EventType = (clCharacterEventType)ClassCreator.StaticObjects[staticID];
     
            }
            else if (sr.Exists("EventType") || sr.Exists("EventType.Hash"))
            {
                item_hash = sr.ReadInt32("EventType.Hash");
                if (item_hash != 0 && sr.StringReader.Exists(item_hash))
                        EventType = (clCharacterEventType)sr.StringReader.Objects[item_hash];
                else
                {
                    EventType = new clCharacterEventType();
                    var subObjectItem = sr.ReadObject("EventType");
                    EventType.Deserialize(subObjectItem, isStatic);
                    if(item_hash != 0) sr.StringReader.Objects[item_hash] = EventType;
                }
            }
             if(sr.Exists("Location.ObjectID"))
            {
                staticID = sr.ReadInt64("Location.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                         Location = (clLocation)ClassCreator.StaticObjects[staticID];
     
            }
            else if (sr.Exists("Location") || sr.Exists("Location.Hash"))
            {
                item_hash = sr.ReadInt32("Location.Hash");
                if (item_hash != 0 && sr.StringReader.Exists(item_hash))
                        Location = (clLocation)sr.StringReader.Objects[item_hash];
                else
                {
                    Location = new clLocation();
                    var subObjectItem = sr.ReadObject("Location");
                    Location.Deserialize(subObjectItem, isStatic);
                    if(item_hash != 0) sr.StringReader.Objects[item_hash] = Location;
                }
            }
             if(sr.Exists("Quest.ObjectID"))
            {
                staticID = sr.ReadInt64("Quest.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                         Quest = (clQuest)ClassCreator.StaticObjects[staticID];
     
            }
            else if (sr.Exists("Quest") || sr.Exists("Quest.Hash"))
            {
                item_hash = sr.ReadInt32("Quest.Hash");
                if (item_hash != 0 && sr.StringReader.Exists(item_hash))
                        Quest = (clQuest)sr.StringReader.Objects[item_hash];
                else
                {
                    Quest = new clQuest();
                    var subObjectItem = sr.ReadObject("Quest");
                    Quest.Deserialize(subObjectItem, isStatic);
                    if(item_hash != 0) sr.StringReader.Objects[item_hash] = Quest;
                }
            }
            // Same procedure as AbItems. A missing "Characters" object leaves the empty list set
            // by the reset at the top.
            objectItem = sr.ReadObject("Characters");
            if (objectItem != null)
            {
            int count = objectItem.ReadInt32("Count");
        Characters= new List<clCharacter>(new clCharacter[count]);
        for (int i = 0; i < count; i++)
        {
                if (objectItem.Exists("Characters[" + i + "].ObjectID"))
                {
                     staticID = objectItem.ReadInt64("Characters[" + i + "].ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        Characters[i] = (clCharacter)ClassCreator.StaticObjects[staticID];
                }else if (objectItem.Exists("Characters[" + i + "]") || objectItem.Exists("Characters[" + i + "].Hash"))
                {
                     item_hash = objectItem.ReadInt32("Characters[" + i + "].Hash");
                    if(item_hash != 0 && objectItem.StringReader.Exists(item_hash))
                            Characters[i] = (clCharacter)objectItem.StringReader.Objects[item_hash];
                    else
                    {
            Characters[i] = new clCharacter();
            var subObjectItem = objectItem.ReadObject("Characters[" + i + "]");
        Characters[i].Deserialize(subObjectItem, isStatic);
            if(item_hash != 0) objectItem.StringReader.Objects[item_hash] = Characters[i];
        }}}}
            }
        }
    }
}
