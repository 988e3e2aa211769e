/*
 * Keeps a group of members that moves across a hex map as one unit. Its move budget is the
 * smallest MovePoints of any member: NewTurn refills it, MoveTo spends it, and every assignment is
 * reported through OnMovePointsLeftChanged. Items and events are gathered from the members rather
 * than stored on the party. The rest of the code saves and restores CurrentCoordinate,
 * TargetCoordinate, s_Inventory, MovePointsLeft and Base in four formats: a fixed-order binary
 * stream, a keyed binary stream whose fields can be skipped, an item-based text file, and a tagged
 * string form. None of these formats writes Members, and each writes s_Inventory and Base as
 * references, either a static object ID or a hash that lets a shared object be written once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime;
using System.Threading.Tasks;

namespace LogicEngine
    {
    /// <summary>
    /// Implements IHaveInventory and IHaveEvents by aggregating over Members rather than from any
    /// state of its own.
    /// </summary>
    public class Party: IHaveInventory, IHaveEvents, ISerializeBin
        {
        /// <summary>
        /// Guards against overlapping moves. MoveTo sets it before awaiting the client callback and
        /// clears it in finally, so a second MoveTo during that await returns at once without
        /// spending points.
        /// </summary>
        private bool isMoving = false;

        public Party PrototypeObject = null;
        /// <summary>
        /// Serialized as a reference in every format, and shared rather than copied by the copy
        /// constructor when it is registered as a static object.
        /// </summary>
        public Inventory s_Inventory = null;
        public Location Base = null;

        [NonSerialized]
        public Action<HexCoord> OnMoveTo;

        /// <summary>
        /// Returns a Task so that MoveTo can await the client's handling of a move before it
        /// releases isMoving.
        /// </summary>
        public delegate Task ClientResponse();

/// <summary>
/// The serializers, copy code and loaders read and write s_Inventory directly, bypassing this
/// property.
/// </summary>
public Inventory Inventory { get => s_Inventory; set => s_Inventory = value; }
        /// <summary>
        /// The items its members hold; the party's Inventory holds none of its own.
        /// </summary>
        public List<clItem> GetItems()
        {
            List<clItem> items = new List<clItem>();
            // Members that do not implement IHaveInventory contribute nothing. Items are
            // concatenated in member order, and an item returned by two members appears twice.
            foreach (IPartyMember member in Members)
                if (member is IHaveInventory owner) items.AddRange(owner.GetItems());
            return items;
        }
        
        /// <summary>
        /// Optional awaited hook; MoveTo skips it when it is null.
        /// </summary>
        public ClientResponse c_MoveTo;
        

        /// <summary>
        /// Static, so one subscriber list serves every Party. The parameterless constructor raises
        /// it, including for the instances built by DeserializeObject and Deserialize, but the copy
        /// constructor and Clone do not.
        /// </summary>
        public static Action<Party> OnObjectCreated;
        
        /// <summary>
        /// Backs Static_ObjectID. It is set only by Deserialize, when isStatic is true and the
        /// record carries StaticObjectID.
        /// </summary>
        public long Party_ObjectID;
        
        

        /// <summary>
        /// Field readers for the keyed binary format, shared by all instances and filled once by
        /// the static constructor. Each reader is stored under both of the keys that
        /// SerializeBinVersionSafe writes before a field, so a field can be matched by either one.
        /// </summary>
        private static Dictionary<string, DReadPartyField> ReadField = new Dictionary<string, DReadPartyField>();

        /// <summary>
        /// Not written by any serializer below. AddMember and RemoveMember also set each member's
        /// Party link.
        /// </summary>
        public clList<IPartyMember> Members = new clList<IPartyMember>();
        
        public HexCoord CurrentCoordinate = new HexCoord(); //!< Текущие координаты группы на карте 
        public HexCoord TargetCoordinate = new HexCoord(); //!< Целевые координаты группы на карте 

        
        
        /// <summary>
        /// Reads one field value into the given party. The stream must be positioned just after the
        /// field's two keys and its end offset.
        /// </summary>
        private delegate void DReadPartyField(GBufferReader br, Party obj);

        /// <summary>
        /// Assigned only through the MovePointsLeft setter. It can go below zero, because
        /// SpendMovePoints does not check the balance.
        /// </summary>
        private int f_MovePointsLeft = 0; //!< Количество очков перемещения которыми группа может двигаться в этом раунде хексов
        
        /// <summary>
        /// Called with the party, the old value and the new value. It fires even when the new value
        /// equals the old one, and it fires during loading and copying.
        /// </summary>
        public DCBAction<Party, int, int> OnMovePointsLeftChanged;
        
        /// <summary>
        /// Every assignment in this class, including deserialization, CopyFrom and the copy
        /// constructor, goes through this setter.
        /// </summary>
        public int MovePointsLeft
            {
            get
                {
                return f_MovePointsLeft;
                }
            set
                {
                // The old value is captured first so that the callback can report the change, for
                // example 3 to 1 after a move costing 2.
                var oldValue = f_MovePointsLeft;
                f_MovePointsLeft = value;
                OnMovePointsLeftChanged?.Invoke(this, oldValue, value);
                }
            }
        
        

        private int hashID;

        
        /// <summary>
        /// The party moves at the pace of its slowest member: members with MovePoints 5, 3 and 7
        /// give 3. With no members the loop never runs and the result is 0, so such a party cannot
        /// move.
        /// </summary>
        public int GetMovePoints()
            {
            int result = 0;
            // The first flag seeds the result from the first member, so the minimum is correct
            // even when every value is above the initial 0.
            bool first = true;

            foreach (var member in Members)
                {
                var points = member.MovePoints;
                if (first || points < result)
                    {
                    result = points;
                    first = false;
                    }
                }

            return result;
            }

        public bool CanMoveTo(HexCoord target)
            {
            return true;
            }

        /// <summary>
        /// True only while the balance is positive. MoveTo does not call this, so a caller that
        /// needs the check has to make it before moving.
        /// </summary>
        public bool CanMove()
            {
            return MovePointsLeft > 0;
            }

        /// <summary>
        /// Declared async void, so callers cannot await the end of a move; isMoving is the only
        /// sign that a move is still in progress. The points are spent and CurrentCoordinate is
        /// updated before the callback is awaited, so the model already shows the new position
        /// while the client responds.
        /// </summary>
        public async void MoveTo(HexCoord target)
            {
            // A second call made during the await is dropped, and no points are spent for its
            // target.
            if (isMoving) return;
            isMoving = true;

            SpendMovePoints(MapLogic.GetMoveCost(target));
            // TargetCoordinate is left unchanged by a move.
            CurrentCoordinate = target;

            try
                {
                if (c_MoveTo != null)
                    await c_MoveTo();
                }
            finally
                {
                // Cleared in finally so that a throwing callback does not leave the party blocked
                // from further moves.
                isMoving = false;
                }
            }
        
        /// <summary>
        /// Replaces the current balance with a full budget rather than adding to it; members with 4
        /// and 6 points give 4.
        /// </summary>
        public void FormParty()
            {
            MovePointsLeft = GetMovePoints();
            }

        public void NewTurn()
            {
            AddMovePoints();
            }

        /// <summary>
        /// Adds one full budget and then caps the balance at that budget. With 1 point left and a
        /// budget of 3, the sum is 4 and is clamped to 3; a debt of -1 becomes 2. The clamp is a
        /// second assignment, so OnMovePointsLeftChanged fires twice, once for 1 to 4 and once for
        /// 4 to 3.
        /// </summary>
        void AddMovePoints()
            {
            var maxPoints = GetMovePoints();
            MovePointsLeft += maxPoints;

            if (MovePointsLeft > maxPoints)
                {
                MovePointsLeft = maxPoints;
                }
            }

        /// <summary>
        /// Subtracts without a lower bound. A cost of 3 taken from 2 points leaves -1; CanMove then
        /// reports false, and the next AddMovePoints starts from that debt.
        /// </summary>
        public void SpendMovePoints(int cost)
            {
            MovePointsLeft -= cost;
            }

        /// <summary>
        /// The member is appended here first and only then removed from its previous party, after
        /// which its Party link is pointed at this party.
        /// </summary>
        public void AddMember(IPartyMember member)
            {
            Members.Add(member);
            if (member.Party != null)
                {
                member.Party.RemoveMember(member);
                }

            member.Party = this;
            }

        /// <summary>
        /// Sets member.Party to null whether or not the member was found in this list.
        /// </summary>
        public void RemoveMember(IPartyMember member)
            {
            if (Members.Contains(member))
                {
                Members.Remove(member);
                }

            member.Party = null;
            }

        /// <summary>
        /// Takes one event from each member that implements IHaveEvents and returns a non-null
        /// GetEvents list, using that member's GetEvent. Each distinct event appears once in the
        /// result.
        /// </summary>
        public List<EventType> GetEvents()
            {
            var result = new List<EventType>();
            foreach (var member in Members)
                {
                var obj = member as IHaveEvents;
                if (obj != null && obj.GetEvents() != null)
                    {
                    var t = obj.GetEvent();
                    if (!result.Contains(t))
                        {
                        result.Add(t);
                        }
                    }
                }

            return result;
            }

        /// <summary>
        /// Rebuilds the list on every call, so each member's GetEvent runs again, and then hands
        /// the list to DM.GetRandom.
        /// </summary>
        public EventType GetEvent()
            {
            return DM.GetRandom(GetEvents());
            }
        
        
        



// Init object by default values
public Party()
            {
// The hash is assigned at once, and the serializers' shared-object tables use it to identify this
// object.
hashID = ClassCreator.NewHash;
            // Raised after the hash is set. Deserializers call this constructor before reading any
            // field, so subscribers only ever see default values.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
            }

public string EditorObjectName { get; set; }

public virtual void GetFieldList(List<Object> list, bool goInDeep = false)
            {
            }

public virtual void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
            {
            }
        
public long Static_ObjectID { get { return Party_ObjectID; } }

/// <summary>
/// Registers one reader for each persisted field, five in all, which matches the count that
/// SerializeBinVersionSafe writes. Adding a field means adding a reader here, adding a write block
/// there, and raising that count.
/// </summary>
static Party()
            {
            // The chained assignment stores the same lambda under both keys.
            ReadField[Utils.GetHash(8294433799060996995L,3394243165619188936L)] = ReadField[Utils.GetHash("CurrentCoordinate", "HexCoord")] = (br, obj) =>
                    {
                    obj.CurrentCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
                    };

                         ReadField[Utils.GetHash(5123899741721478421L,3394243165619188936L)] = ReadField[Utils.GetHash("TargetCoordinate", "HexCoord")] = (br, obj) =>
                    {
                    obj.TargetCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
                    };

                         ReadField[Utils.GetHash(8582664323640739836L,2818045275950947232L)] = ReadField[Utils.GetHash("s_Inventory", "Inventory")] = (br, obj) =>
                    {
                    // Reference encoding shared with the writer: -1 means null, and -2 is followed
                    // by a 64-bit static ID that is looked up in ClassCreator.StaticObjects,
                    // giving null when it is zero or unknown. Any other value is a HashID.
                    int id = 0;
            id = br.ReadInt32();
                    
                                       if (id == -1) obj.s_Inventory = null;
                                else
                                if (id == -2)
                                {
                                long static_id = br.ReadInt64(); 
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[static_id];
                                   else obj.s_Inventory = null;
                                }
                                else 
                                if (br.ContainReadObject(id))
                                    obj.s_Inventory = (Inventory)br.GetReadObject(id);
                                else
                                {
                                // On the first occurrence of an id, the body begins with a type
                                // name for ClassCreator.Create. The object is registered under the
                                // id before its fields are read, so references back to it from
                                // inside resolve to this same instance. A name that does not yield
                                // an Inventory leaves the field null.
                                obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                                if (obj.s_Inventory != null)
                                    {
                                    br.AddToReadObject(id, obj.s_Inventory);
                                    obj.s_Inventory.DeserializeBinVersionSafe(br);
                                    }
                                }
                                                            };

                         // Assigned through the property, so OnMovePointsLeftChanged fires while
                         // the data is loading.
                         ReadField[Utils.GetHash(6276867324364891158L,1L)] = ReadField[Utils.GetHash("MovePointsLeft", "int")] = (br, obj) =>
                    {
                    
                        obj.MovePointsLeft = br.ReadInt32();
                                            };

                         // Uses the same reference decoding as s_Inventory, and a new Location
                         // body is read in the keyed form.
                         ReadField[Utils.GetHash(3683165102926252518L,5989012621167745089L)] = ReadField[Utils.GetHash("Base", "Location")] = (br, obj) =>
                    {
                    int id = 0;
            id = br.ReadInt32();
                    
                                       if (id == -1) obj.Base = null;
                                else
                                if (id == -2)
                                {
                                long static_id = br.ReadInt64(); 
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Base = (Location)ClassCreator.StaticObjects[static_id];
                                   else obj.Base = null;
                                }
                                else 
                                if (br.ContainReadObject(id))
                                    obj.Base = (Location)br.GetReadObject(id);
                                else
                                {
                                obj.Base = ClassCreator.Create(br.ReadString()) as Location;
                                if (obj.Base != null)
                                    {
                                    br.AddToReadObject(id, obj.Base);
                                    obj.Base.DeserializeBinVersionSafe(br);
                                    }
                                }
                                                            };

                                     }
        
        ~Party()
            {
            }

    /// <summary>
    /// An identity hash rather than a content hash, so two parties with equal fields still differ.
    /// The ObjSet and id tables in the serializers depend on this to write a shared object only
    /// once.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    public int HashID
            {
            get
                {
                // Instances made by the copy constructor or by Clone skip the parameterless
                // constructor, so their hash is assigned here the first time it is read.
                if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
                }
            }


/// <summary>
/// A shallow copy: afterwards both parties hold the same Members list and the same s_Inventory and
/// Base objects, so a change made through one is seen through the other. No member's Party link is
/// changed. A null source leaves this party as it was.
/// </summary>
public void CopyFrom(Party obj)
        {
        if (obj == null) return;

        
            {
            Members = obj.Members;
            
            CurrentCoordinate = obj.CurrentCoordinate;
            
            TargetCoordinate = obj.TargetCoordinate;
            
            s_Inventory = obj.s_Inventory;
            
            // Assigned through the property, so the change callback fires for the copy.
            MovePointsLeft = obj.MovePointsLeft;
            
            Base = obj.Base;
            
                
            }
        }
        

/// <summary>
/// Copies Members into a new list that holds the same member objects, and leaves each member's
/// Party link unchanged. s_Inventory and Base are shared when their Static_ObjectID is a key of
/// ClassCreator.StaticObjects, and copied with their own copy constructors otherwise. A null source
/// leaves the field-initializer defaults.
/// </summary>
public Party(Party obj)
        {
        if (obj == null) return;

            if (obj.Members != null)
                {
                Members = new clList<IPartyMember>();
                for (int c1 = 0; c1 < obj.Members.Count; c1++) 
                    {
                        Members.Add(obj.Members[c1]);
                    }
                }
            else
                {
                Members = null;
                }
            
            CurrentCoordinate = obj.CurrentCoordinate;

TargetCoordinate = obj.TargetCoordinate;

             if (obj.s_Inventory != null)
                {
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID)) 
                    {
                    s_Inventory = obj.s_Inventory;
                    } 
                else
                    {
                    s_Inventory = new Inventory(obj.s_Inventory);
                    } 
                } // if (obj.s_Inventory != null)
            else
                {
                s_Inventory = null;
                }

MovePointsLeft = obj.MovePointsLeft;

             if (obj.Base != null)
                {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Base.Static_ObjectID)) 
                    {
                    Base = obj.Base;
                    } 
                else
                    {
                    Base = new Location(obj.Base);
                    } 
                } // if (obj.Base != null)
            else
                {
                Base = null;
                }
            
                
        }
        

        /// <summary>
        /// This calls Clear on s_Inventory and Base only when they are not null.
        /// </summary>
        public void Clear()
        {
            // Members leave the list but keep their Party link to this party.
            if (Members != null)
                {
                Members.Clear();
                }

CurrentCoordinate.Clear();

            TargetCoordinate.Clear();

            // These objects are emptied in place, not detached, so any other owner that shares
            // them, through CopyFrom or a static ID, sees them emptied too.
            if (s_Inventory != null) s_Inventory.Clear();

            // Set through the property, so a listener sees the drop to 0.
            MovePointsLeft = 0;

            if (Base != null) Base.Clear();

            
        }
        

        /// <summary>
        /// Follows the same sharing rules as the copy constructor, and the clone gets its hash
        /// lazily through HashID.
        /// </summary>
        public Party Clone()
        {
            return new Party(this);
        }

        
        
public void SerializeToBinFile(string fileName)
            {
           File.WriteAllBytes(fileName,SerializeBin());
            }

        /// <summary>
        /// The data is compressed with Utils.CompressData, so it must be read back through
        /// DeserializeFromBinFileZip or DeserializeBinZip, which decompress before parsing.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
            {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
            }

        /// <summary>
        /// ToArray is taken inside the using block because the writer is disposed when the block
        /// ends.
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
        /// Fixed-order format: the type name, both coordinates, the inventory reference,
        /// MovePointsLeft and then the Base reference, with no keys or lengths. DeserializeBin must
        /// read in exactly this order, so reordering or inserting a field makes older data
        /// unreadable; the keyed form allows such changes.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
            {
            // DeserializeBin(byte[]) skips this name with ReadString, while
            // DeserializeBin(GBufferReader) expects it to be consumed already.
            bw.Write("Party");

        

            CurrentCoordinate.SerializeBin(bw);

        

            TargetCoordinate.SerializeBin(bw);

        

             // -1 marks null. A static object is written as -2 followed by its 64-bit ID, with no
             // body, because the reader finds it in ClassCreator.StaticObjects.
             if (s_Inventory == null)
        {
             bw.Write(-1); 
        }
        else
            {
            if (s_Inventory.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(s_Inventory.Static_ObjectID);
                }
            else
                {
                // Otherwise the HashID is written, and the body follows only the first time this
                // id is seen by this writer; later references write just the id. The id is
                // recorded before the body so that a reference back to it from inside does not
                // write it again.
                int id = s_Inventory.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                    {
                    bw.AddToSaveObject(id);
                    s_Inventory.SerializeBin(bw);
                    }
                }
            }

        

            bw.Write(MovePointsLeft);

        

             // Uses the same encoding as s_Inventory.
             if (Base == null)
        {
             bw.Write(-1); 
        }
        else
            {
            if (Base.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(Base.Static_ObjectID);
                }
            else
                {
                int id = Base.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                    {
                    bw.AddToSaveObject(id);
                    Base.SerializeBin(bw);
                    }
                }
            }

                    }

        public void SerializeToBinFileVersionSafe(string fileName)
            {
           File.WriteAllBytes(fileName,SerializeBinVersionSafe());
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
        /// Keyed format: the name and a field count, then for each field two keys, a four-byte slot
        /// that is later patched with the end offset of the value, and the value itself. A reader
        /// that knows neither key jumps to that offset, so fields can be added, dropped or
        /// reordered without breaking older data.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
            {
            bw.Write("Party");
            // Must equal the number of fields written below and registered in the static
            // constructor, because DeserializeBinVersionSafe loops exactly this many times.
            bw.Write(5); // fields count
            int posCoord = 0;

            bw.Write(Utils.GetHash(8294433799060996995L,3394243165619188936L));

            bw.Write(Utils.GetHash("CurrentCoordinate", "HexCoord"));
            
       // Remembers where the offset slot is and writes a placeholder to reserve its bytes; the
       // placeholder is overwritten after the value.
       posCoord= bw.Position;
                                            bw.Write(posCoord);
              CurrentCoordinate.SerializeBinVersionSafe(bw);

              // Back-patching: jump to the slot, write the absolute position just past the value,
              // and return to the end to continue. For example, with the slot at 40 and the value
              // ending at 52, 52 is written at 40 and writing resumes at 52.
              int posEnd = bw.Position;
              bw.Position = posCoord;
              bw.Write(posEnd);
              bw.Position = posEnd;

                bw.Write(Utils.GetHash(5123899741721478421L,3394243165619188936L));

            bw.Write(Utils.GetHash("TargetCoordinate", "HexCoord"));
            
       posCoord= bw.Position;
                                            bw.Write(posCoord);
              TargetCoordinate.SerializeBinVersionSafe(bw);

              posEnd = bw.Position;
              bw.Position = posCoord;
              bw.Write(posEnd);
              bw.Position = posEnd;

                bw.Write(Utils.GetHash(8582664323640739836L,2818045275950947232L));

             bw.Write(Utils.GetHash("s_Inventory", "Inventory"));
       // For reference fields the slot covers the whole reference, including a nested body written
       // on first occurrence, so a reader that skips the field also passes over the embedded
       // object.
       posCoord= bw.Position;
                                            bw.Write(posCoord);
                     
                       
         
             if (s_Inventory == null)
        {
             bw.Write(-1); 
        }
        else
            {
            if (s_Inventory.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(s_Inventory.Static_ObjectID);
                }
            else
                {
                int id = s_Inventory.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                    {
                    bw.AddToSaveObject(id);
                    // Nested objects are written in the keyed form, which matches the
                    // static-constructor reader that calls DeserializeBinVersionSafe on them.
                    s_Inventory.SerializeBinVersionSafe(bw);
                    }
                }
            }
        
              posEnd = bw.Position;
              bw.Position = posCoord;
              bw.Write(posEnd);
              bw.Position = posEnd;

                bw.Write(Utils.GetHash(6276867324364891158L,1L));

            bw.Write(Utils.GetHash("MovePointsLeft", "int"));
            
       posCoord= bw.Position;
                                            bw.Write(posCoord);
                      bw.Write(MovePointsLeft);

              posEnd = bw.Position;
              bw.Position = posCoord;
              bw.Write(posEnd);
              bw.Position = posEnd;

                bw.Write(Utils.GetHash(3683165102926252518L,5989012621167745089L));

             bw.Write(Utils.GetHash("Base", "Location"));
       posCoord= bw.Position;
                                            bw.Write(posCoord);
                     
                       
         
             if (Base == null)
        {
             bw.Write(-1); 
        }
        else
            {
            if (Base.Static_ObjectID != 0)
                {
                bw.Write(-2);
                bw.Write(Base.Static_ObjectID);
                }
            else
                {
                int id = Base.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                    {
                    bw.AddToSaveObject(id);
                    Base.SerializeBinVersionSafe(bw);
                    }
                }
            }
        
              posEnd = bw.Position;
              bw.Position = posCoord;
              bw.Write(posEnd);
              bw.Position = posEnd;

                    }

        
        
        
                    
        
    /// <summary>
    /// A missing file is ignored without any message, and the party keeps its current state.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }

    public void DeserializeFromBinFileZip(string fileName)
        {
        if (File.Exists(fileName))
            {
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

    /// <summary>
    /// Skips the leading type name without checking it, then reads the fixed-order fields.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
        br.ReadString();
        DeserializeBin(br);    
        }
    }

    public void DeserializeBinZip(byte[] data)
        {
        byte[] data_unzip = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(data_unzip))
            {
            br.ReadString();
            DeserializeBin(br);
            }
        }
    
    /// <summary>
    /// Reads the layout written by SerializeBin and expects the name to be consumed already. Fields
    /// are overwritten in place, so Members and the event hooks are kept.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
    #pragma warning disable 219 // variable assigned but not used
        int id = 0;
        #pragma warning restore 219 // variable assigned but not used
        
       // Uses the fixed-order HexCoord reader, which matches SerializeBin's call to
       // HexCoord.SerializeBin.
       CurrentCoordinate = HexCoord.DeserializeObject(br);
       

       TargetCoordinate = HexCoord.DeserializeObject(br);
       
        id = br.ReadInt32();
                    
                                       // Uses the same reference decoding as the
                                       // static-constructor readers, except that a new Inventory
                                       // body is read with the fixed-order DeserializeBin.
                                       if (id == -1) s_Inventory = null;
                                else
                                if (id == -2)
                                {
                                long static_id = br.ReadInt64(); 
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) s_Inventory = (Inventory)ClassCreator.StaticObjects[static_id];
                                   else s_Inventory = null;
                                }
                                else 
                                if (br.ContainReadObject(id))
                                    s_Inventory = (Inventory)br.GetReadObject(id);
                                else
                                {
                                s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                                if (s_Inventory != null)
                                    {
                                    br.AddToReadObject(id, s_Inventory);
                                    s_Inventory.DeserializeBin(br);
                                    }
                                }
                                                            

       // Set through the property, so the change callback fires in the middle of loading, before
       // Base has been read.
       MovePointsLeft = br.ReadInt32();
       

        id = br.ReadInt32();
                    
                                       if (id == -1) Base = null;
                                else
                                if (id == -2)
                                {
                                long static_id = br.ReadInt64(); 
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) Base = (Location)ClassCreator.StaticObjects[static_id];
                                   else Base = null;
                                }
                                else 
                                if (br.ContainReadObject(id))
                                    Base = (Location)br.GetReadObject(id);
                                else
                                {
                                Base = ClassCreator.Create(br.ReadString()) as Location;
                                if (Base != null)
                                    {
                                    br.AddToReadObject(id, Base);
                                    Base.DeserializeBin(br);
                                    }
                                }
                                            
        }
    
    /// <summary>
    /// Builds the party with the parameterless constructor, so OnObjectCreated fires before any
    /// field is read.
    /// </summary>
    public static Party DeserializeObject(byte[] data)
        {
        using (GBufferReader br = new GBufferReader(data))
            {
             br.ReadString();
             return DeserializeObject(br);
            }
        }

    public static Party DeserializeObject(GBufferReader br)
        {
            Party result = new Party();
            result.DeserializeBin(br);
            return result;
        }
    
    
/// <summary>
/// Expects the name to be consumed already, reads the field count, and then reads that many keyed
/// fields. Any exception stops the loop, is logged through Error.AddError and turns the result
/// false. Fields read before the failure keep their new values, so the party can end up partly
/// loaded.
/// </summary>
public bool DeserializeBinVersionSafe(GBufferReader br)
{
            bool result = true;
            try
            {
            int cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++)
                DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
            result = false;
            Error.AddError(e.Message);
            }
            return result;
        }

/// <summary>
/// Tries the first key, then the second, and if neither has a reader it logs the miss and jumps to
/// the stored end offset. That offset is absolute within the written buffer, so the reader's buffer
/// must start where the writer's did.
/// </summary>
private void DeserializeFieldVersionSafe(GBufferReader br)
        {
        string fieldName = br.ReadString();
        string fieldHashName = br.ReadString();
        int pos = br.ReadInt32();

        // When a reader is found the stored offset is not used, so the reader must consume exactly
        // the bytes of the value.
        if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
        else
            {
            Error.AddError("DeserializeBinVersionSafe: HashID Party."+fieldHashName+" not found. Try load by hashName...");
            if (ReadField.ContainsKey(fieldHashName)) ReadField[fieldHashName](br, this);
            else
                {
                Error.AddError("DeserializeBinVersionSafe: HashName Party."+fieldHashName+" not found. Goto next field.");
                br.Position = pos;
                }
            }
        
        
        }
        
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
        if (File.Exists(fileName))
            {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }

        /// <summary>
        /// Discards the bool returned by the stream overload, so a failure shows only through
        /// Error.AddError.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
        br.ReadString();
        DeserializeBinVersionSafe(br);    
        }
    }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
        byte[] data_unzip = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(data_unzip))
            {
            br.ReadString();
            DeserializeBinVersionSafe(br);
            }
        }
    
        public static Party DeserializeObjectVersionSafe(byte[] data)
        {
        using (GBufferReader br = new GBufferReader(data))
            {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the party even when loading stopped part way through.
        /// </summary>
        public static Party DeserializeObjectVersionSafe(GBufferReader br)
        {
            Party result = new Party();
            result.DeserializeBinVersionSafe(br);
            return result;
        }
    
/// <summary>
/// Counts what Save writes, with the same order and conditions, so that the progress maximum
/// matches. The opening and closing items count one each, the coordinates add their own counts, and
/// each reference adds one for a static or repeated pointer or the full count of an object seen for
/// the first time. MovePointsLeft counts only when it is non-zero. First sightings are tracked in
/// pc.ObjSet.
/// </summary>
public void CalcMaxSize(ProgressCalc pc)
        {
pc.MaxValue++;

           CurrentCoordinate.CalcMaxSize(pc);
          
           TargetCoordinate.CalcMaxSize(pc);
          
            if (s_Inventory != null)
                {
                if (s_Inventory.Inventory_ObjectID != 0)
                    {
                    pc.IncMax(1);
                    }
                else
                    {
                    if (!pc.ObjSet.Contains(s_Inventory.GetHashCode()))
                        {
                        pc.ObjSet.Add(s_Inventory.GetHashCode());
                        s_Inventory.CalcMaxSize(pc);
                        }
                    else 
                        pc.IncMax(1);
                    }
                }

            if (MovePointsLeft != 0) pc.IncMax(1);

            if (Base != null)
                {
                if (Base.Location_ObjectID != 0)
                    {
                    pc.IncMax(1);
                    }
                else
                    {
                    if (!pc.ObjSet.Contains(Base.GetHashCode()))
                        {
                        pc.ObjSet.Add(Base.GetHashCode());
                        Base.CalcMaxSize(pc);
                        }
                    else 
                        pc.IncMax(1);
                    }
                }

        
pc.MaxValue++;
        }
    
        /// <summary>
        /// Builds the whole text in memory through FileStringSaver and writes it in a single call.
        /// The progress maximum is computed first so that the total is known before writing starts.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
        if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
            
        
        // The root hash is the unsigned form of GetHashCode, the same form that Load parses back
        // with UInt32.TryParse.
        Save(fs, "Party", "2B1BB2B58F061623", ((uint)GetHashCode()).ToString());
        

                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Passes the file name to FileStringSaver instead of collecting the bytes here; the items
        /// written are the same as Save's.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
            
        
        Save(fs, "Party", "2B1BB2B58F061623", ((uint)GetHashCode()).ToString());
        }

        }

    /// <summary>
    /// Writes an opening item, one group of items per field, and a closing item that carries
    /// objName and objID, which is what ends Load's loop. An empty objID writes an opening item
    /// with no class or field IDs.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
        if (objID != "") fs.Write(new FSItem('O'){Name= objName, FieldType="Class", ClassID="2B1BB2B58F061623", FieldID=objID, KeyValue=key, Hash = objHash});
                    else fs.Write(new FSItem('O'){Name= objName, KeyValue=key, Hash = objHash});
        
        // Coordinates are always written as nested objects, under fixed field IDs that Load's
        // switch matches.
        CurrentCoordinate.Save(fs, "CurrentCoordinate", "731BBF982E064383", ((uint)CurrentCoordinate.GetHashCode()).ToString(), "");
        

        
        TargetCoordinate.Save(fs, "TargetCoordinate", "471BBFAAE2064515", ((uint)TargetCoordinate.GetHashCode()).ToString(), "");
        

        

            // A null inventory writes nothing, so loading leaves that field as it was.
            if (s_Inventory != null)
                {
                // A static inventory becomes a pointer item that carries StaticID and no body.
                // Otherwise the body is written the first time its hash appears in fs.ObjSet, and
                // later appearances become pointer items that carry only the hash.
                if (s_Inventory.Inventory_ObjectID != 0)
                    {
                    fs.Write(new FSItem('P'){Name="s_Inventory", ClassID="271BB53F72061BA0", FieldType="Class", FieldID="771BBFBABD0647FC", StaticID=s_Inventory.Inventory_ObjectID.ToString()});
                    }
                else
                    {
                    if (!fs.ObjSet.Contains(s_Inventory.GetHashCode()))
                        {
                        fs.ObjSet.Add(s_Inventory.GetHashCode());
                        s_Inventory.Save(fs, "s_Inventory", "771BBFBABD0647FC", ((uint)s_Inventory.GetHashCode()).ToString());
                        }
                    else fs.Write(new FSItem('P'){Name="s_Inventory", Hash = ((uint)s_Inventory.GetHashCode()).ToString(), ClassID="271BB53F72061BA0", FieldType="Class", FieldID="771BBFBABD0647FC"});
                    }
                }

            
        

            // Zero is not written, so loading into a party that has 4 points leaves it at 4 rather
            // than 0.
            if (MovePointsLeft != 0) fs.Write(new FSItem('P'){Name="MovePointsLeft", FieldType="Int", FieldID="571BE9934306A416", Value=MovePointsLeft.ToString()});
        

            if (Base != null)
                {
                if (Base.Location_ObjectID != 0)
                    {
                    fs.Write(new FSItem('P'){Name="Base", ClassID="531D3F3F7008D841", FieldType="Class", FieldID="331D3B259908C9E6", StaticID=Base.Location_ObjectID.ToString()});
                    }
                else
                    {
                    if (!fs.ObjSet.Contains(Base.GetHashCode()))
                        {
                        fs.ObjSet.Add(Base.GetHashCode());
                        Base.Save(fs, "Base", "331D3B259908C9E6", ((uint)Base.GetHashCode()).ToString());
                        }
                    else fs.Write(new FSItem('P'){Name="Base", Hash = ((uint)Base.GetHashCode()).ToString(), ClassID="531D3F3F7008D841", FieldType="Class", FieldID="331D3B259908C9E6"});
                    }
                }

                
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }

        /// <summary>
        /// A missing file is ignored, and the loader is given the whole byte array at once.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
            byte[] data = File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                Load(fs);
                }

            }

        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {

            if (File.Exists(fileName))
                {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                    {
                    Load(fs);
                    }
                
                }

        }

        /// <summary>
        /// Reads items until the end of the file or the first end item, dispatching on FieldID. An
        /// item whose field type or class ID does not match what its field expects is skipped,
        /// together with everything up to that field's own end item. Unknown field IDs match no
        /// case and are passed over one item at a time.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
        while (!sr.EndFile)
            {
            FSItem fs = sr.Read();
            // Any end item returns, whatever its FieldID, so HexCoord, Inventory and Location
            // loading must consume their own end items before control comes back here.
            if (fs.Mode == 'E') return;
        
        switch (fs.FieldID)
                {
                    case "731BBF982E064383":
                    // The class ID is checked along with the field ID, so a record of another
                    // class under the same field ID is skipped rather than misread.
                    if (fs.FieldType == "Class" && fs.ClassID == "2F1AC62CF80774C8")
                        {
                        if (fs.Mode == 'E' && fs.FieldID == "731BBF982E064383") break;
                        // The HexCoord constructor is handed the same loader and goes on reading
                        // from it.
                        CurrentCoordinate = new HexCoord(sr);
                        }
                    else
                        {
                        if (!(fs.Mode == 'E' && fs.FieldID == "731BBF982E064383"))
                            {
                            do
                                {
                                fs = sr.Read();
                                } while (!(fs.Mode == 'E' && fs.FieldID == "731BBF982E064383") && !sr.EndFile);
                            }
                        }
                    break;

                    case "471BBFAAE2064515":
                    if (fs.FieldType == "Class" && fs.ClassID == "2F1AC62CF80774C8")
                        {
                        if (fs.Mode == 'E' && fs.FieldID == "471BBFAAE2064515") break;
                        TargetCoordinate = new HexCoord(sr);
                        }
                    else
                        {
                        if (!(fs.Mode == 'E' && fs.FieldID == "471BBFAAE2064515"))
                            {
                            do
                                {
                                fs = sr.Read();
                                } while (!(fs.Mode == 'E' && fs.FieldID == "471BBFAAE2064515") && !sr.EndFile);
                            }
                        }
                    break;

                     case "771BBFBABD0647FC":
                    if (fs.FieldType == "Class" && fs.ClassID == "271BB53F72061BA0")
                        {
                        if (fs.Mode == 'E' && fs.FieldID == "771BBFBABD0647FC") break;
                        long id = 0;
                        uint hash = 0;
                        Inventory nobj = null;
                        
                        // Resolution order: a non-zero StaticID found in
                        // ClassCreator.StaticObjects wins. Failing that, a non-zero hash already
                        // in sr.Objects is reused, and failing that, a full object record is
                        // loaded.
                        if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0") Int64.TryParse(fs.StaticID, out id);
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) nobj = (Inventory)ClassCreator.StaticObjects[id];
                        else
                            {
                            if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0") UInt32.TryParse(fs.Hash, out hash);
                            if (hash != 0 && sr.Exists(hash)) nobj = (Inventory)sr.Objects[hash];
                            else
                                {
                                // A pointer item whose hash is not yet known leaves nobj null, so
                                // s_Inventory ends up null.
                                if (fs.Mode != 'P')
                                    {
                                    nobj = new Inventory();
                                    // Registered before its fields are loaded, so a pointer back
                                    // to it from inside resolves to this same instance.
                                    if (hash != 0) sr.Objects[hash] = nobj;
                                    nobj.Load(sr);
                                    }
                                }
                            }
                        
                        s_Inventory = nobj;
                        }
                    else
                        {
                        if (!(fs.Mode == 'E' && fs.FieldID == "771BBFBABD0647FC"))
                            {
                            do
                                {
                                fs = sr.Read();
                                } while (!(fs.Mode == 'E' && fs.FieldID == "771BBFBABD0647FC") && !sr.EndFile);
                            }
                        }
                    break;

                     case "571BE9934306A416":
                    if (fs.FieldType == "Int")
                        {
                        if (fs.Mode == 'E' && fs.FieldID == "571BE9934306A416") break;
                        // fs.AsInt converts the item's value. The result is assigned through the
                        // property, so the change callback fires.
                        MovePointsLeft = fs.AsInt();
                        }
                    else
                        {
                        if (!(fs.Mode == 'E' && fs.FieldID == "571BE9934306A416"))
                            {
                            do
                                {
                                fs = sr.Read();
                                } while (!(fs.Mode == 'E' && fs.FieldID == "571BE9934306A416") && !sr.EndFile);
                            }
                        }
                    break;

                     // Resolves Base with the same rules as the inventory case.
                     case "331D3B259908C9E6":
                    if (fs.FieldType == "Class" && fs.ClassID == "531D3F3F7008D841")
                        {
                        if (fs.Mode == 'E' && fs.FieldID == "331D3B259908C9E6") break;
                        long id = 0;
                        uint hash = 0;
                        Location nobj = null;
                        
                        if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0") Int64.TryParse(fs.StaticID, out id);
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) nobj = (Location)ClassCreator.StaticObjects[id];
                        else
                            {
                            if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0") UInt32.TryParse(fs.Hash, out hash);
                            if (hash != 0 && sr.Exists(hash)) nobj = (Location)sr.Objects[hash];
                            else
                                {
                                if (fs.Mode != 'P')
                                    {
                                    nobj = new Location();
                                    if (hash != 0) sr.Objects[hash] = nobj;
                                    nobj.Load(sr);
                                    }
                                }
                            }
                        
                        Base = nobj;
                        }
                    else
                        {
                        if (!(fs.Mode == 'E' && fs.FieldID == "331D3B259908C9E6"))
                            {
                            do
                                {
                                fs = sr.Read();
                                } while (!(fs.Mode == 'E' && fs.FieldID == "331D3B259908C9E6") && !sr.EndFile);
                            }
                        }
                    break;

                            }
            }
        }
    
        /// <summary>
        /// Parses the text, finds the "Party" object under the root, and applies it only when it
        /// has at least one field. The root is freed in finally whether or not applying throws.
        /// </summary>
        public void LoadMod(string data)
        {
        using (GStringReader br = new GStringReader(data))
        {

       if (br.RootObject!= null) 
       {
        ReadItem sr = br.RootObject.ReadObject("Party");
        try
            {
            
        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
            {
            
        LoadMod(sr);
        
            }
            }
        catch (Exception e)
            {
            throw e;
            }
        finally
            {
            br.RootObject.Free();
            
            }
        }
        } // using reader
        }

        /// <summary>
        /// Patches only the fields present in the record and leaves the others, unlike Deserialize,
        /// which resets them first. Coordinates are edited in place through their own LoadMod. For
        /// a reference, a ValueID picks a replacement from ClassCreator.AllStaticObjects; an ID
        /// that is zero or not found there keeps the current object.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
        if (sr == null) return;
        long id_static = 0;
        ReadItem nObj = null;

        if (sr.Exists("CurrentCoordinate")) 
            {
            
                        CurrentCoordinate.LoadMod(sr.ReadObject("CurrentCoordinate"));
                    
        }

        if (sr.Exists("TargetCoordinate")) 
            {
            
                        TargetCoordinate.LoadMod(sr.ReadObject("TargetCoordinate"));
                    
        }

        if (sr.Exists("s_Inventory")) 
            {
            
                        nObj = sr.ReadObject("s_Inventory");
                        if (nObj != null)
                            {
                            
                        if (nObj.Exists("ValueID")) 
                            {
                            
        id_static = nObj.ReadInt64("ValueID");
        if (id_static != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_static)) s_Inventory = (Inventory)ClassCreator.AllStaticObjects[id_static];
        
                    } 
                else
                    {
                    // This patches the existing inventory in place, so it needs s_Inventory to be
                    // non-null. It passes the nested record nObj.
                    s_Inventory.LoadMod(nObj);
                    }
                

                            }
        
        }

        if (sr.Exists("MovePointsLeft")) 
            {
            MovePointsLeft = sr.ReadInt32("MovePointsLeft");
        
        }

        if (sr.Exists("Base")) 
            {
            
                        nObj = sr.ReadObject("Base");
                        if (nObj != null)
                            {
                            
                        if (nObj.Exists("ValueID")) 
                            {
                            
        id_static = nObj.ReadInt64("ValueID");
        if (id_static != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_static)) Base = (Location)ClassCreator.AllStaticObjects[id_static];
        
                    } 
                else
                    {
                    Base.LoadMod(nObj);
                    }
                

                            }
        
        }





        }
    



/// <summary>
/// Parses and frees the text in the same way as LoadMod(string), but applies InitMod instead.
/// </summary>
public void InitMod(string data)
        {
        using (GStringReader br = new GStringReader(data))
        {

       if (br.RootObject!= null) 
       {
        ReadItem sr = br.RootObject.ReadObject("Party");
        try
            {
            
        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
            {
            
        InitMod(sr);
        
            }
            }
        catch (Exception e)
            {
            throw e;
            }
        finally
            {
            br.RootObject.Free();
            
            }
        }
        } // using reader
        }

        /// <summary>
        /// A narrower pass than LoadMod. It only rebinds s_Inventory and Base to static objects
        /// named by ValueID, and it ignores coordinates, MovePointsLeft and any record without
        /// ValueID.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
        if (sr == null) return;
        long id_static = 0;
        ReadItem nObj = null;

        if (sr.Exists("s_Inventory")) 
            {
            
                        nObj = sr.ReadObject("s_Inventory");
                        if (nObj != null)
                            {
                            
                        if (nObj.Exists("ValueID")) 
                            {
                            
        id_static = nObj.ReadInt64("ValueID");
        if (id_static != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_static)) s_Inventory = (Inventory)ClassCreator.AllStaticObjects[id_static];
        
                    } 
                
                            }
        
        }

        if (sr.Exists("Base")) 
            {
            
                        nObj = sr.ReadObject("Base");
                        if (nObj != null)
                            {
                            
                        if (nObj.Exists("ValueID")) 
                            {
                            
        id_static = nObj.ReadInt64("ValueID");
        if (id_static != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_static)) Base = (Location)ClassCreator.AllStaticObjects[id_static];
        
                    } 
                
                            }
        
        }





        }
    
        /// <summary>
        /// An empty tag name falls back to "Party", the same default that Deserialize uses.
        /// </summary>
        public string Serialize (string tag_name)
        {
        if (tag_name == "") tag_name = "Party";
            using (GStringWriter sw = new GStringWriter())
            {
            Serialize(sw, tag_name);
            return sw.ToString();
            }
        
        }

        /// <summary>
        /// Writes a tagged object with a ClassID field, which Deserialize compares before reading.
        /// Static references become an ObjectID field; other references become a Hash field, with
        /// the nested body written only the first time that hash is seen in sw.ObjSet. Unlike Save,
        /// this writes MovePointsLeft even when it is zero.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
        if (tag_name == "") tag_name = "Party";
        if (sw == null) sw = new GStringWriter();

        sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3106272860860454435L);
        
            CurrentCoordinate.Serialize(sw, "CurrentCoordinate");
        

            TargetCoordinate.Serialize(sw, "TargetCoordinate");
        

            if (s_Inventory != null)
                {
                if (s_Inventory.Inventory_ObjectID != 0)
                    {
                    sw.WriteField("s_Inventory.ObjectID", s_Inventory.Inventory_ObjectID);
                    }
                else
                    {
                    sw.WriteField("s_Inventory.Hash", s_Inventory.GetHashCode());
                    if (!sw.ObjSet.Contains(s_Inventory.GetHashCode()))
                        {
                        s_Inventory.Serialize(sw, "s_Inventory");
                        sw.ObjSet.Add(s_Inventory.GetHashCode());
                        }
                    }
                }
        

            sw.WriteField("MovePointsLeft", MovePointsLeft);
        

            if (Base != null)
                {
                if (Base.Location_ObjectID != 0)
                    {
                    sw.WriteField("Base.ObjectID", Base.Location_ObjectID);
                    }
                else
                    {
                    sw.WriteField("Base.Hash", Base.GetHashCode());
                    if (!sw.ObjSet.Contains(Base.GetHashCode()))
                        {
                        Base.Serialize(sw, "Base");
                        sw.ObjSet.Add(Base.GetHashCode());
                        }
                    }
                }
        

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the tagged record has no fields. When the record's
        /// ClassID differs from the expected value, the new party is returned holding only
        /// constructor defaults. The root is freed in finally.
        /// </summary>
        public static Party Deserialize(string data, string tag_name, bool isStatic = false)
        {
        if (tag_name == "") tag_name = "Party";
            using (GStringReader br = new GStringReader(data))
            {

           if (br.RootObject!= null) 
           {
            ReadItem sr = br.RootObject.ReadObject(tag_name);
            try
                {
                
            if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                {
                
            Party result = new Party();
            long classID = sr.ReadInt64("ClassID");
            
            if (classID == 3106272860860454435L) result.Deserialize(sr, isStatic);
            return result;
            
                }
                }
            catch (Exception e)
                {
                throw e;
                }
            finally
                {
                br.RootObject.Free();
                
                }
            }
            } // using reader
            return null;
        }
    
        /// <summary>
        /// Resets both coordinates and both references before reading, so a field missing from the
        /// record ends at its default instead of keeping an old value. Members and MovePointsLeft
        /// are not reset here.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic=false)
        {
        CurrentCoordinate = new HexCoord();
        TargetCoordinate = new HexCoord();
        s_Inventory = null;
        Base = null;
        if (sr != null)
            {
            
        int id = 0;
        long id_static = 0;
        ReadItem nObj = null;
        // With isStatic set, the party registers itself in ClassCreator.AllStaticObjects under its
        // StaticObjectID. An ID already taken keeps its first owner.
        if (sr.Exists("StaticObjectID") && isStatic)
            {
            Party_ObjectID = sr.ReadInt64("StaticObjectID");
            if (Party_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Party_ObjectID)) 
                ClassCreator.AllStaticObjects[Party_ObjectID] = this;
            }
        if (sr.Exists("CurrentCoordinate"))
             {
             CurrentCoordinate = new HexCoord(sr.ReadObject("CurrentCoordinate"));
             }
            if (sr.Exists("TargetCoordinate"))
             {
             TargetCoordinate = new HexCoord(sr.ReadObject("TargetCoordinate"));
             }
            // An ObjectID is resolved through ClassCreator.StaticObjects and leaves the field null
            // when absent. Otherwise a known hash reuses the object already read, and any other
            // case deserializes a new Inventory from the nested record.
            if (sr.Exists("s_Inventory.ObjectID")) 
                {
                id_static = sr.ReadInt64("s_Inventory.ObjectID");
                if (id_static != 0 && ClassCreator.StaticObjects.ContainsKey(id_static)) s_Inventory = (Inventory)ClassCreator.StaticObjects[id_static];
                }
            else
            if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
                {
                id = sr.ReadInt32("s_Inventory.Hash");
                if (id != 0 && sr.StringReader.Exists(id))
                    {
                    s_Inventory = (Inventory)sr.StringReader.Objects[id];
                    }
                else
                    {

                        s_Inventory = new Inventory();
                        nObj = sr.ReadObject("s_Inventory");
                        s_Inventory.Deserialize(nObj, isStatic);
                        
                    // Registered only after its body has been read, and only for a non-zero hash.
                    if (id != 0) sr.StringReader.Objects[id] = s_Inventory;
                    }
        

                }

                // Read whether or not the record contains this field, unlike every other field
                // here.
                MovePointsLeft = sr.ReadInt32("MovePointsLeft");
        
            // Resolves Base with the same rules as s_Inventory.
            if (sr.Exists("Base.ObjectID")) 
                {
                id_static = sr.ReadInt64("Base.ObjectID");
                if (id_static != 0 && ClassCreator.StaticObjects.ContainsKey(id_static)) Base = (Location)ClassCreator.StaticObjects[id_static];
                }
            else
            if (sr.Exists("Base") || sr.Exists("Base.Hash"))
                {
                id = sr.ReadInt32("Base.Hash");
                if (id != 0 && sr.StringReader.Exists(id))
                    {
                    Base = (Location)sr.StringReader.Objects[id];
                    }
                else
                    {

                        Base = new Location();
                        nObj = sr.ReadObject("Base");
                        Base.Deserialize(nObj, isStatic);
                        
                    if (id != 0) sr.StringReader.Objects[id] = Base;
                    }
        

                }

                        }
    }
    }
}
