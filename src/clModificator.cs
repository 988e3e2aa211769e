/*
 * Holds one rule that changes the Priority of a clAbilityMod, together with every way of storing
 * and restoring that rule. Modificate applies the rule when the event type and the required flags
 * match. It takes either the fixed Value or a random draw between RandomMin and RandomMax and
 * combines it with Priority according to Operator. The other methods persist the same eight fields
 * in four forms: a compact binary stream, a version-tolerant binary stream with per-field keys and
 * end offsets, an item stream keyed by field identifier strings (Save/Load), and a tagged text
 * form (Serialize/Deserialize). LoadMod and InitMod apply partial updates to an existing object.
 * In every form a referenced object is written as a null marker, a static object ID or a hash, and
 * the hash lets a shared nested object be written once and reused by later references, so HashID
 * must not change while an object is being saved or loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
  #pragma warning disable 3021, 219, 162
  /// <summary>
  /// Fields are public, and every serializer below writes and reads them in the same order:
  /// Priority, EventType, Operator, Owner, ModFlagList, Value, RandomMin, RandomMax. Adding or
  /// renaming a field means updating all serializers, CalcMaxSize and both copy paths together.
  /// </summary>
  public class clModificator : ISerializeBin
	{
    /// <summary>
    /// Raised with the new instance only from the parameterless constructor; the copying
    /// constructor and Clone do not raise it.
    /// </summary>
    public static Action<clModificator> OnObjectCreated;
    /// <summary>
    /// Shared by all instances and filled once in the static constructor; maps each field key
    /// string read by DeserializeFieldVersionSafe to a delegate that reads that field's payload
    /// into the target object.
    /// </summary>
    private static Dictionary<string, DReadclModificatorField> ReadField;
    public clModificator PrototypeObject = null;
    public int Priority = 0;
    public clEventType EventType = null;
    public ModOperator Operator;
    public BaseObject Owner = null;
    /// <summary>
    /// Every flag listed here must be present in the flags passed to Modificate, and an empty list
    /// imposes no requirement. Deserializers replace this list with a new one or with null, so code
    /// holding the old list will not see loaded entries.
    /// </summary>
    public List<clModificatorFlag> ModFlagList = new List<clModificatorFlag>();
    public int Value = 0;
    /// <summary>
    /// When RandomMin and RandomMax are both zero Modificate uses Value; if either one is non-zero
    /// Value is ignored and Global.Random.Next(RandomMin, RandomMax) supplies the amount instead.
    /// </summary>
    public int RandomMin = 0;
    public int RandomMax = 0;
    /// <summary>
    /// Non-zero marks this object as static and registered in ClassCreator tables; exposed as
    /// Static_ObjectID and set by Deserialize only when isStatic is true.
    /// </summary>
    public long clModificator_ObjectID;
    /// <summary>
    /// Identity hash returned by GetHashCode and used by every serializer to recognise an object
    /// that was already written; set in the parameterless constructor.
    /// </summary>
    private int hashID;
    public override int GetHashCode() { return HashID; }
    /// <summary>
    /// A zero hash, as left by the copying constructor, which never assigns it, is replaced by a
    /// fresh ClassCreator.NewHash when first read and then returned on later reads.
    /// </summary>
    public int HashID { get { if(hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
    /// <summary>
    /// Changes ability.Priority in place and returns nothing; when the event does not match or a
    /// required flag is missing, Priority is left untouched.
    /// </summary>
    public void Modificate(clEventType eventType, clAbilityMod ability, List<clModificatorFlag> flags)
    {
      // A null EventType matches any event; otherwise the incoming eventType must equal EventType.
      if(eventType == EventType || EventType == null)
      {      
        // Each flag in ModFlagList must be found in flags with List.Contains; one missing flag
        // ends the call. Example: ModFlagList {A, B} with flags {A} returns early, while
        // ModFlagList {A} with flags {A, B} goes on.
        foreach (var m in ModFlagList)
          if (!flags.Contains(m))
            return;

        // Operator values other than the six handled cases leave Priority unchanged.
        switch (Operator)
        {
          case ModOperator.Plus:
            // Either bound being non-zero switches to a random amount. Example: RandomMin 0 and
            // RandomMax 10 draws from Global.Random, while 0 and 0 falls back to Value.
            if (RandomMin != 0 || RandomMax != 0)
            {
              ability.Priority += Global.Random.Next(RandomMin, RandomMax);
            }
            else
              ability.Priority += Value;
            break;
          case ModOperator.Minus:
            if (RandomMin != 0 || RandomMax != 0)
            {
              ability.Priority = ability.Priority - Global.Random.Next(RandomMin, RandomMax);
            }
            else
              ability.Priority -= Value;
            break;
          // Example: Priority 12 with Value 3 gives 36; Value 0 sets Priority to 0.
          case ModOperator.Multiply:
            if (RandomMin != 0 || RandomMax != 0)
            {
              ability.Priority = ability.Priority * Global.Random.Next(RandomMin, RandomMax);
            }
            else
              ability.Priority *= Value;
            break;
          // Integer division truncates toward zero: Priority 17 with Value 5 gives 3, and -17
          // gives -3. A zero divisor, whether Value or the random draw, leaves Priority unchanged
          // instead of throwing.
          case ModOperator.Divide:
            if (RandomMin != 0 || RandomMax != 0)
            {
              var rn = Global.Random.Next(RandomMin, RandomMax);
              if (rn != 0)
                ability.Priority /= rn;
            }
            else if (Value != 0)
              ability.Priority /= Value;
            break;
            // Adds a percentage of the current Priority in integer arithmetic, multiplying before
            // dividing. Priority 200 with Value 15 adds 15*200/100 = 30 and gives 230; Priority 7
            // with Value 10 adds 70/100 = 0, so small priorities may not move. A negative Value
            // subtracts.
            case ModOperator.Percent:
              if (RandomMin != 0 || RandomMax != 0)
              {
                ability.Priority += Global.Random.Next(RandomMin, RandomMax) * ability.Priority / 100;
              }
              else
                ability.Priority += Value * ability.Priority / 100;
              break;
            // Replaces Priority regardless of its current value.
            case ModOperator.Set:
              if (RandomMin != 0 || RandomMax != 0)
              {
                ability.Priority = Global.Random.Next(RandomMin, RandomMax);
              }
              else
                ability.Priority = Value;
            break;
        }
      }
      else
      {
        var script = new clScriptData { Bonus = ability.Priority };
      }
    }
    public string EditorObjectName { get; set; }

    /// <summary>
    /// The binary writers in this class test the same property on EventType, Owner and the flags: a
    /// non-zero value means only the ID is written, not the object's contents.
    /// </summary>
    public long Static_ObjectID
		{
			get
			{
				return clModificator_ObjectID;
			}
		}

    /// <summary>
    /// Registers each field's reader under two keys, a hash built from the field and type names and
    /// a hash built from two numbers. SerializeBinVersionSafe writes both keys, so
    /// DeserializeFieldVersionSafe finds the reader through either.
    /// </summary>
    static clModificator()
    {
      ReadField = new Dictionary<string, DReadclModificatorField>();
      ReadField[Utils.GetHash( "Priority", "int")] = ReadField[Utils.GetHash(6451200653707673909, 1)] =
        (br, obj) => { obj.Priority = br.ReadInt32(); };
      // Reads a reference in the encoding SerializeBinVersionSafe writes. The Nill marker gives
      // null. The StaticObject marker is followed by a long ID looked up in
      // ClassCreator.StaticObjects, and an unknown ID gives null. A hash already seen reuses the
      // earlier object. A new hash is followed by a class name and that object's own version-safe
      // data.
      ReadField[Utils.GetHash( "EventType", "clEventType")] = ReadField[Utils.GetHash(398362753078886710, 469252501828504808)] =
          (br, obj) => {
            int hash; hash = br.ReadInt32();
            if (hash == BinTypes.Nill)
              obj.EventType = null;
            else if (hash == BinTypes.StaticObject)
            {
              var idObj = br.ReadInt64();
              if (idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
                obj.EventType = (clEventType)ClassCreator.StaticObjects[idObj];
              else
                obj.EventType = null;
            }
            else if (br.ContainReadObject(hash))
              obj.EventType = (clEventType)br.GetReadObject(hash);
            else
            {
              obj.EventType = ClassCreator.Create(br.ReadString()) as clEventType;
              if(obj.EventType != null)
              {
                // Registered under its hash before its fields are read, so a reference back to it
                // from inside its own data resolves to this same instance.
                br.AddToReadObject(hash, obj.EventType);
                obj.EventType.DeserializeBinVersionSafe(br);
              }
            }
        };
      ReadField[Utils.GetHash( "Operator", "ModOperator")] = ReadField[Utils.GetHash(3713012079226224951, 2127760582701712619)] =
        (br, obj) => { obj.Operator = (ModOperator)br.ReadInt32(); };
      ReadField[Utils.GetHash( "Owner", "BaseObject")] = ReadField[Utils.GetHash(7172138198473513457, 3279256004817334119)] =
          (br, obj) => {
            int hash; hash = br.ReadInt32();
            if (hash == BinTypes.Nill)
              obj.Owner = null;
            else if (hash == BinTypes.StaticObject)
            {
              var idObj = br.ReadInt64();
              if (idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
                obj.Owner = (BaseObject)ClassCreator.StaticObjects[idObj];
              else
                obj.Owner = null;
            }
            else if (br.ContainReadObject(hash))
              obj.Owner = (BaseObject)br.GetReadObject(hash);
            else
            {
              obj.Owner = ClassCreator.Create(br.ReadString()) as BaseObject;
              if(obj.Owner != null)
              {
                br.AddToReadObject(hash, obj.Owner);
                obj.Owner.DeserializeBinVersionSafe(br);
              }
            }
        };
      // The count slot doubles as a null marker: BinTypes.Nill there restores a null list, while 0
      // gives an empty one. Each element then uses the reference encoding above.
      ReadField[Utils.GetHash( "ModFlagList", "List<clModificatorFlag>")] = ReadField[Utils.GetHash(2742440904429386115, 5584605377875631963)] =
          (br, obj) => {
            int hash; 
            int count;
            count = br.ReadInt32();
            if (count == BinTypes.Nill)
              obj.ModFlagList = null;
            else
            {
              obj.ModFlagList = new List<clModificatorFlag>();
              for (int i = 0; i < count; i++)
              {
                hash = br.ReadInt32();
                if (hash == BinTypes.Nill)
                  obj.ModFlagList.Add(null);
                else if (hash == BinTypes.StaticObject)
                {
                  var idObj = br.ReadInt64();
                  if (idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
                    obj.ModFlagList.Add((clModificatorFlag)ClassCreator.StaticObjects[idObj]);
                  else
                    obj.ModFlagList.Add(null);
                }
                else if (br.ContainReadObject(hash))
                  obj.ModFlagList.Add((clModificatorFlag)br.GetReadObject(hash));
                else
                {
                  var v = ClassCreator.Create(br.ReadString()) as clModificatorFlag;
                  if(v != null)
                  {
                    br.AddToReadObject(hash, v);
                    v.DeserializeBinVersionSafe(br);
                  }
                  // A class name that ClassCreator cannot create still adds a null entry, so
                  // indexes stay aligned with the written count.
                  obj.ModFlagList.Add(v);
                }
              }
            }
        };
      ReadField[Utils.GetHash( "Value", "int")] = ReadField[Utils.GetHash(4433588022306636089, 1)] =
        (br, obj) => { obj.Value = br.ReadInt32(); };
      ReadField[Utils.GetHash( "RandomMin", "int")] = ReadField[Utils.GetHash(7604122158012531002, 1)] =
        (br, obj) => { obj.RandomMin = br.ReadInt32(); };
      ReadField[Utils.GetHash( "RandomMax", "int")] = ReadField[Utils.GetHash(254247568123593019, 1)] =
        (br, obj) => { obj.RandomMax = br.ReadInt32(); };
    }
    /// <summary>
    /// Assigns a fresh identity hash, then raises OnObjectCreated. DeserializeObject and
    /// DeserializeObjectVersionSafe both construct through here, so subscribers receive the object
    /// before its fields are read.
    /// </summary>
    public clModificator()
    {
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }
    ~clModificator()
    {
    }
    /// <summary>
    /// Shallow copy: EventType, Owner and the ModFlagList list instance itself are shared with obj,
    /// so adding a flag through either object changes both. hashID and clModificator_ObjectID are
    /// not copied, and a null obj leaves this object unchanged.
    /// </summary>
    public void CopyFrom(clModificator obj)
    {
			if (obj == null)
				return;
      Priority = obj.Priority;
      EventType = obj.EventType;
      Operator = obj.Operator;
      Owner = obj.Owner;
      ModFlagList = obj.ModFlagList;
      Value = obj.Value;
      RandomMin = obj.RandomMin;
      RandomMax = obj.RandomMax;
    }
    /// <summary>
    /// Unlike CopyFrom, this builds a new ModFlagList that holds the same flag references.
    /// EventType is shared. Owner is shared when it is registered as static and otherwise replaced
    /// by a new BaseObject built from it. It does not chain to the parameterless constructor, so
    /// OnObjectCreated is not raised and hashID stays zero until HashID is read.
    /// </summary>
    public clModificator(clModificator obj)
    {
			if (obj == null)
				return;
      Priority = obj.Priority;
      if(obj.EventType != null)
      {
        if(ClassCreator.StaticObjects.ContainsKey(obj.EventType.Static_ObjectID))
        {
          EventType = obj.EventType;
        }
        else
        {
          EventType = obj.EventType;
        }
      }
      else
        EventType = null;
      Operator = obj.Operator;
      if(obj.Owner != null)
      {
        if(ClassCreator.StaticObjects.ContainsKey(obj.Owner.Static_ObjectID))
        {
          Owner = obj.Owner;
        }
        else
        {
          Owner = new BaseObject(obj.Owner);
        }
      }
      else
        Owner = null;
      // A null source list stays null and null entries stay null, so the copy keeps the same
      // shape. Example: {A, null} becomes a new list {A, null} with the same A.
      if(obj.ModFlagList != null)
      {
        ModFlagList = new List<clModificatorFlag>();
        for(int i = 0; i < obj.ModFlagList.Count; i++)
        {
          if(obj.ModFlagList[i] != null)
          {
            if(ClassCreator.StaticObjects.ContainsKey(obj.ModFlagList[i].Static_ObjectID))
            {
              ModFlagList.Add(obj.ModFlagList[i]);
            }
            else
            {
              ModFlagList.Add(obj.ModFlagList[i]);
            }
          }
          else
            ModFlagList.Add(null);
        }
      }
      else
        ModFlagList = null;
      Value = obj.Value;
      RandomMin = obj.RandomMin;
      RandomMax = obj.RandomMax;
    }
    /// <summary>
    /// Resets scalars to their defaults and clears the referenced EventType and Owner in place
    /// through their own Clear instead of dropping the references. Because those objects can be
    /// shared through CopyFrom or as static objects, other holders see the cleared state.
    /// ModFlagList is emptied but kept.
    /// </summary>
    public void Clear()
    {
      Priority = 0;
      EventType.Clear();
      Operator = ModOperator.Plus;
      Owner.Clear();
      if(ModFlagList != null)
      {
        ModFlagList.Clear();
      }
      Value = 0;
      RandomMin = 0;
      RandomMax = 0;
    }
    /// <summary>
    /// Goes through the copying constructor, so its sharing rules apply.
    /// </summary>
    public clModificator Clone()
    {
      return new clModificator(this);
    }
    public void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }
    public void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    /// <summary>
    /// Output starts with the class name, which DeserializeBin(byte[]) skips before reading the
    /// fields.
    /// </summary>
    public byte[] SerializeBin()
    {
      using(var s = new GBufferWriter())
      {
        SerializeBin(s);
        return s.ToArray();
      }
    }
    public byte[] SerializeBinZip()
    {
      using(var s = new GBufferWriter())
      {
        SerializeBin(s);
        return Utils.CompressData(s.ToArray());
      }
    }
    /// <summary>
    /// Compact format with no field keys or lengths. Fields follow in fixed order, so
    /// DeserializeBin must read them in exactly this order, and a field added here makes data
    /// written earlier unreadable. The leading class name is what a parent reader passes to
    /// ClassCreator.Create.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      bw.Write("clModificator");
      bw.Write(Priority);
      
      // Reference encoding: null writes Nill, and a static object writes the StaticObject marker
      // followed by its long ID. Any other object writes its HashID, followed by its full data
      // only the first time that hash is saved to this writer, so shared objects are written once.
      if(EventType == null)
        bw.Write(BinTypes.Nill);
      else if(EventType.Static_ObjectID != 0)
      {
        bw.Write(BinTypes.StaticObject);
        bw.Write(EventType.Static_ObjectID);
      }
      else
      {
        int hash;
				hash = EventType.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          // Marked as saved before recursing, so a reference back to this object during its own
          // serialization writes only the hash.
          bw.AddToSaveObject(hash);
          EventType.SerializeBin(bw);
        }
      }
      bw.Write((int)Operator);
      
      if(Owner == null)
        bw.Write(BinTypes.Nill);
      else if(Owner.Static_ObjectID != 0)
      {
        bw.Write(BinTypes.StaticObject);
        bw.Write(Owner.Static_ObjectID);
      }
      else
      {
        int hash;
				hash = Owner.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Owner.SerializeBin(bw);
        }
      }
      
      // A null list writes Nill in the count slot, which keeps it distinct from Count 0 for an
      // empty list.
      if(ModFlagList == null)
        bw.Write(BinTypes.Nill);
      else
      {
        bw.Write(ModFlagList.Count);
        for(int i = 0; i < ModFlagList.Count; i++)
        {
          if(ModFlagList[i] == null)
            bw.Write(BinTypes.Nill);
          else if(ModFlagList[i].Static_ObjectID != 0)
          {
            bw.Write(BinTypes.StaticObject);
            bw.Write(ModFlagList[i].Static_ObjectID);
          }
          else
          {
            int hash;
						hash = ModFlagList[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              ModFlagList[i].SerializeBin(bw);
            }
          }
        }
      }
      
      bw.Write(Value);
      bw.Write(RandomMin);
      bw.Write(RandomMax);
    }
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
      using(var s = new GBufferWriter())
      {
        SerializeBinVersionSafe(s);
        return s.ToArray();
      }
    }
    public byte[] SerializeBinVersionSafeZip()
    {
      using(var s = new GBufferWriter())
      {
        SerializeBinVersionSafe(s);
        return Utils.CompressData(s.ToArray());
      }
    }
    /// <summary>
    /// Version-tolerant layout: class name, field count, then for each field two key strings, an
    /// int holding the stream position where that field ends, and the payload. A reader that does
    /// not know a field's keys jumps to that end position.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("clModificator");
      // Must equal the number of fields written below, eight; DeserializeBinVersionSafe reads
      // exactly this many field records.
      bw.Write(8);
      bw.Write(Utils.GetHash(6451200653707673909, 1));
      bw.Write(Utils.GetHash("Priority", "int"));
      int pos;
      int posFinish;
      // Reserves a slot holding the current position, writes the payload, then seeks back to
      // overwrite the slot with the end position and returns to the end. Example: if the slot sits
      // at 100 and the field ends at 112, 112 is written into the slot and writing continues at
      // 112.
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(Priority);
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(398362753078886710, 469252501828504808));
      bw.Write(Utils.GetHash("EventType", "clEventType"));
      pos = bw.Position;
      bw.Write(pos);
      
      if(EventType == null)
        bw.Write(BinTypes.Nill);
      else if(EventType.Static_ObjectID != 0)
      {
        bw.Write(BinTypes.StaticObject);
        bw.Write(EventType.Static_ObjectID);
      }
      else
      {
        int hash;
				hash = EventType.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          // Nested objects use their own version-safe form, so every level of the tree can be read
          // by key.
          EventType.SerializeBinVersionSafe(bw);
        }
      }
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(3713012079226224951, 2127760582701712619));
      bw.Write(Utils.GetHash("Operator", "ModOperator"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write((int)Operator);
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(7172138198473513457, 3279256004817334119));
      bw.Write(Utils.GetHash("Owner", "BaseObject"));
      pos = bw.Position;
      bw.Write(pos);
      
      if(Owner == null)
        bw.Write(BinTypes.Nill);
      else if(Owner.Static_ObjectID != 0)
      {
        bw.Write(BinTypes.StaticObject);
        bw.Write(Owner.Static_ObjectID);
      }
      else
      {
        int hash;
				hash = Owner.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Owner.SerializeBinVersionSafe(bw);
        }
      }
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(2742440904429386115, 5584605377875631963));
      bw.Write(Utils.GetHash("ModFlagList", "List<clModificatorFlag>"));
      pos = bw.Position;
      bw.Write(pos);
      
      if(ModFlagList == null)
        bw.Write(BinTypes.Nill);
      else
      {
        bw.Write(ModFlagList.Count);
        for(int i = 0; i < ModFlagList.Count; i++)
        {
          if(ModFlagList[i] == null)
            bw.Write(BinTypes.Nill);
          else if(ModFlagList[i].Static_ObjectID != 0)
          {
            bw.Write(BinTypes.StaticObject);
            bw.Write(ModFlagList[i].Static_ObjectID);
          }
          else
          {
            int hash;
						hash = ModFlagList[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              ModFlagList[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(4433588022306636089, 1));
      bw.Write(Utils.GetHash("Value", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(Value);
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(7604122158012531002, 1));
      bw.Write(Utils.GetHash("RandomMin", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(RandomMin);
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
      bw.Write(Utils.GetHash(254247568123593019, 1));
      bw.Write(Utils.GetHash("RandomMax", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(RandomMax);
      posFinish = bw.Position;
      bw.Position = pos;
      bw.Write(posFinish);
      bw.Position = posFinish;
    }
    /// <summary>
    /// Does nothing when the file is absent, leaving the object unchanged; the same holds for the
    /// other file-reading methods below.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
      if(File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }
    public void DeserializeFromBinFileZip(string fileName)
    {
      if(File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    /// <summary>
    /// Skips the class name written by SerializeBin, then reads the fields.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
      using(var s = new GBufferReader(data, 0))
      {
        s.ReadString();
        DeserializeBin(s);
      }
    }
    public void DeserializeBinZip(byte[] data)
    {
      byte[] buff = Utils.DecompressData(data);
      using(var s = new GBufferReader(buff, 0))
      {
        s.ReadString();
        DeserializeBin(s);
      }
    }
    /// <summary>
    /// Reads in exactly SerializeBin's order. The class name must already have been consumed,
    /// either by a byte[] overload or by a parent reader that passed it to ClassCreator.Create.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
      int hash = 0;
      int cnt = 0;
      Priority = br.ReadInt32();
      
      // Mirrors the writer's encoding. A static ID missing from ClassCreator.StaticObjects gives
      // null instead of an error, and an object with a new hash is registered before it is read,
      // so back references resolve to it.
      hash = br.ReadInt32();
      if(hash == BinTypes.Nill)
        EventType = null;
      else if(hash == BinTypes.StaticObject)
      {
        var idObj = br.ReadInt64();
        if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
          EventType = (clEventType)ClassCreator.StaticObjects[idObj];
        else
          EventType = null;
      }
      else if (br.ContainReadObject(hash))
        EventType = (clEventType)br.GetReadObject(hash);
      else
      {
        EventType = ClassCreator.Create(br.ReadString()) as clEventType;
        if(EventType != null)
        {
          br.AddToReadObject(hash, EventType);
          EventType.DeserializeBin(br);
        }
      }
      Operator = (ModOperator)br.ReadInt32();
      hash = br.ReadInt32();
      if(hash == BinTypes.Nill)
        Owner = null;
      else if(hash == BinTypes.StaticObject)
      {
        var idObj = br.ReadInt64();
        if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
          Owner = (BaseObject)ClassCreator.StaticObjects[idObj];
        else
          Owner = null;
      }
      else if (br.ContainReadObject(hash))
        Owner = (BaseObject)br.GetReadObject(hash);
      else
      {
        Owner = ClassCreator.Create(br.ReadString()) as BaseObject;
        if(Owner != null)
        {
          br.AddToReadObject(hash, Owner);
          Owner.DeserializeBin(br);
        }
      }
      // cnt equal to BinTypes.Nill restores a null list. Otherwise a fresh list replaces the
      // current one, so flags present before the call are dropped.
      cnt = br.ReadInt32();
      if(cnt == BinTypes.Nill)
        ModFlagList = null;
      else
      {
        ModFlagList = new List<clModificatorFlag>();
        for(int i = 0; i < cnt; i++)
        {
          hash = br.ReadInt32();
          if(hash == BinTypes.Nill)
            ModFlagList.Add(null);
          else if(hash == BinTypes.StaticObject)
          {
            var idObj = br.ReadInt64();
            if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
              ModFlagList.Add((clModificatorFlag)ClassCreator.StaticObjects[idObj]);
            else
              ModFlagList.Add(null);
          }
          else if (br.ContainReadObject(hash))
            ModFlagList.Add((clModificatorFlag)br.GetReadObject(hash));
          else
          {
            var v = ClassCreator.Create(br.ReadString()) as clModificatorFlag;
            if(v != null)
            {
              br.AddToReadObject(hash, v);
              v.DeserializeBin(br);
            }
            ModFlagList.Add(v);
          }
        }
      }
      Value = br.ReadInt32();
      RandomMin = br.ReadInt32();
      RandomMax = br.ReadInt32();
    }
    public static clModificator DeserializeObject(byte[] data)
    {
      using(var s = new GBufferReader(data, 0))
      {
        s.ReadString();
        return DeserializeObject(s);
      }
    }
    /// <summary>
    /// Builds through the parameterless constructor, so OnObjectCreated fires before the data is
    /// read.
    /// </summary>
    public static clModificator DeserializeObject(GBufferReader br)
    {
      var obj = new clModificator();
      obj.DeserializeBin(br);
      return obj;
    }
    /// <summary>
    /// Returns false and logs the message through Error.AddError on any exception. Fields read
    /// before the failure keep their new values and later fields keep their old ones, so a false
    /// result can leave a partly loaded object.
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
      catch(Exception e)
      {
        result = false;
        Error.AddError(e.Message);
      }
      return result;
    }
    delegate void DReadclModificatorField(GBufferReader br, clModificator obj);
    /// <summary>
    /// Reads the two key strings and the end position written by SerializeBinVersionSafe. It tries
    /// the first key, then logs and tries the second. If neither is known it logs again and seeks
    /// to the end position, skipping the payload of a field this class does not have.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br)
    {
      var fieldHashName = br.ReadString();
      var fieldName = br.ReadString();
      var finishPos = br.ReadInt32();
      if(ReadField.ContainsKey(fieldHashName))
        ReadField[fieldHashName](br, this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID clModificator." + fieldName + " not found. Try load by hashName...");
        if(ReadField.ContainsKey(fieldName))
          ReadField[fieldName](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName clModificator." + fieldName + " not found. Goto next field.");
          // Only this path uses finishPos; known fields depend on their reader consuming exactly
          // the payload that was written.
          br.Position = finishPos;
        }
      }
    }
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if(File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if(File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }
    /// <summary>
    /// Skips the leading class name and discards the bool result, so failures show only through
    /// Error.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using(var s = new GBufferReader(data, 0))
      {
        s.ReadString();
        DeserializeBinVersionSafe(s);
      }
    }
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] buff = Utils.DecompressData(data);
      using(var s = new GBufferReader(buff, 0))
      {
        s.ReadString();
        DeserializeBinVersionSafe(s);
      }
    }
    public static clModificator DeserializeObjectVersionSafe(byte[] data)
    {
      using(var s = new GBufferReader(data, 0))
      {
        s.ReadString();
        return DeserializeObjectVersionSafe(s);
      }
    }
    /// <summary>
    /// Returns the object even when loading failed, possibly with only some fields read.
    /// </summary>
    public static clModificator DeserializeObjectVersionSafe(GBufferReader br)
    {
      var obj = new clModificator();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
		/// <summary>
		/// Adds to the progress total one unit for each item Save would write under the same
		/// conditions: the object's start and end items, each non-zero or non-null field, and for
		/// the list its start, count, one per entry and end item. It recurses into nested objects
		/// that are not yet in pc.ObjSet. A fresh object with only Value set still counts the list,
		/// because ModFlagList starts as an empty non-null list.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if(Priority != 0)pc.IncMax(1);

			if(EventType != null)
			{
				if(EventType.clEventType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// Uses the same ObjSet test as Save, so a shared object is counted in full
					// once and as a single item for each later reference.
					if(!pc.ObjSet.Contains(EventType.GetHashCode()))
					{
						pc.ObjSet.Add(EventType.GetHashCode());
						EventType.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if(Operator != 0)pc.IncMax(1);
			if(Owner != null)
			{
				if(Owner.BaseObject_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if(!pc.ObjSet.Contains(Owner.GetHashCode()))
					{
						pc.ObjSet.Add(Owner.GetHashCode());
						Owner.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if(ModFlagList != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < ModFlagList.Count; i++)
				{
					if(ModFlagList[i] != null)
					{
						if(ModFlagList[i].clModificatorFlag_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if(!pc.ObjSet.Contains(ModFlagList[i].GetHashCode()))
							{
								pc.ObjSet.Add(ModFlagList[i].GetHashCode());
								ModFlagList[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if(Value != 0)pc.IncMax(1);
			if(RandomMin != 0)pc.IncMax(1);
			if(RandomMax != 0)pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// Counts items only when a progress tracker is given, builds the whole item stream in
		/// memory, then writes the file in one call. SaveStr instead passes the file name to
		/// FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using (var s = new FileStringSaver(prg))
			{
				Save(s, "clModificator", "5D8744D0F0038132", ((uint)GetHashCode()).ToString());
				res = s.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			using (var s = new FileStringSaver(fileName, prg))
				Save(s, "clModificator", "5D8744D0F0038132", ((uint)GetHashCode()).ToString());
		}
		/// <summary>
		/// Writes a start item, one item for each non-default field, and an end item carrying
		/// objName and objID. Fields that are zero or null are omitted, so Load leaves those fields
		/// at whatever value the target object already holds. A non-empty objID gives the header
		/// class and field identifiers; list elements are saved with an empty objID.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
				fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "5D8744D0F0038132", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
			if(Priority != 0)
				fs.Write(new FSItem('P') {Name = "Priority", FieldType = "Int", FieldID = "598744D08B038135", Value = Priority.ToString()});
			// A static object becomes a single 'P' item carrying its StaticID. A non-static object
			// is written in full the first time its hash enters fs.ObjSet, and afterwards as a 'P'
			// item carrying only the hash.
			if(EventType != null)
			{
				if(EventType.clEventType_ObjectID != 0)
					fs.Write(new FSItem('P')
						{Name = "EventType", ClassID = "06831EAA09738CE8", FieldType = "Class", FieldID = "058744D035038136", StaticID = EventType.clEventType_ObjectID.ToString()});
				else
				{
					if(!fs.ObjSet.Contains(EventType.GetHashCode()))
					{
						fs.ObjSet.Add(EventType.GetHashCode());
						EventType.Save(fs, "EventType", "058744D035038136", ((uint)EventType.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P')
							{Name = "EventType", Hash = ((uint)EventType.GetHashCode()).ToString(), ClassID = "06831EAA09738CE8", FieldType = "Class", FieldID = "058744D035038136"});
				}
			}
			if(Operator != 0)
				fs.Write(new FSItem('P') {Name = "Operator", FieldID = "338744D04D038137", FieldType = "Enum", ClassID = "1D8752FA030384EB", Value = Operator.ToString()});
			if(Owner != null)
			{
				if(Owner.BaseObject_ObjectID != 0)
					fs.Write(new FSItem('P')
						{Name = "Owner", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "63888DB1200619F1", StaticID = Owner.BaseObject_ObjectID.ToString()});
				else
				{
					if(!fs.ObjSet.Contains(Owner.GetHashCode()))
					{
						fs.ObjSet.Add(Owner.GetHashCode());
						Owner.Save(fs, "Owner", "63888DB1200619F1", ((uint)Owner.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P')
							{Name = "Owner", Hash = ((uint)Owner.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "63888DB1200619F1"});
				}
			}
			// List layout: an 'O' item, a 'P' Count item, one entry for each index, then an 'E'
			// item with the list's FieldID, which Load uses to find where the list ends.
			if(ModFlagList != null)
			{
				fs.Write(new FSItem('O') { Name = "ModFlagList", FieldID = "260F1B78F603B983", ListType = "List", FieldType = "Class", ClassID = "4D808100AF035F5B", Hash = ((uint)ModFlagList.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = ModFlagList.Count.ToString()});
				for(int i = 0; i < ModFlagList.Count; i++)
				{
					if(ModFlagList[i] != null)
					{
						if(ModFlagList[i].clModificatorFlag_ObjectID != 0)
							fs.Write(new FSItem('P') {Name = "ModFlagList[" + i + "]", StaticID = ModFlagList[i].clModificatorFlag_ObjectID.ToString()});
						else
						{
							if(!fs.ObjSet.Contains(ModFlagList[i].GetHashCode()))
							{
								fs.ObjSet.Add(ModFlagList[i].GetHashCode());
								ModFlagList[i].Save(fs, "ModFlagList[" + i + "]", "", ((uint)ModFlagList[i].GetHashCode()).ToString());
							}
							else
								fs.Write(new FSItem('P') {Name = "ModFlagList[" + i + "]", Hash = ((uint)ModFlagList[i].GetHashCode()).ToString()});
						}
					}
					else
						fs.Write(new FSItem('P') {Name = "ModFlagList[" + i + "]", Value = "null"});
				}
				fs.Write(new FSItem('E') { Name = "ModFlagList", FieldID = "260F1B78F603B983"});
			}
			if(Value != 0)
				fs.Write(new FSItem('P') {Name = "Value", FieldType = "Int", FieldID = "3D8744D0EE038139", Value = Value.ToString()});
			if(RandomMin != 0)
				fs.Write(new FSItem('P') {Name = "RandomMin", FieldType = "Int", FieldID = "698744D07903813A", Value = RandomMin.ToString()});
			if(RandomMax != 0)
				fs.Write(new FSItem('P') {Name = "RandomMax", FieldType = "Int", FieldID = "038744D0EF03813B", Value = RandomMax.ToString()});
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
    public void Load(string fileName, ProgressCalc prg = null)
    {
      if(File.Exists(fileName))
      {
        var data = File.ReadAllBytes(fileName);
				using (var fs = new FileStringLoader(data, prg))
					Load(fs);
      }
    }
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
      if(File.Exists(fileName))
			using (var fs = new FileStringLoader(fileName, prg))
				Load(fs);
		}
		/// <summary>
		/// Reads items until the end marker of the current object and routes each item by FieldID.
		/// Unknown IDs are ignored, including this object's own header item when Load is called at
		/// top level. When an item's type tags differ from what a case expects, items are skipped
		/// up to the end marker with the same FieldID or the end of input.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
				while (!sr.EndFile)
				{
						var strItem = sr.Read();
						// Any 'E' item ends this object. Nested objects consume their own end
						// marker inside their Load call, and lists are read to their end marker in
						// their case, so the first 'E' reaching this point belongs to this object.
						if(strItem.Mode == 'E') return;
						switch(strItem.FieldID)
						{
							case "598744D08B038135" : 
								{
                  var dat = strItem;
									if(strItem.FieldType == "Int")
									{
                    Priority = dat.AsInt();
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "598744D08B038135"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "598744D08B038135") || sr.EndFile ) break;
          
										}
									}
									break;
								}
							case "058744D035038136" : 
								{
                  FSItem dat = strItem;
									// Reference resolution: a registered static ID wins. Otherwise
									// a hash the loader already knows reuses that object.
									// Otherwise only an 'O' item starts a new object, which is
									// registered under its hash before it loads so later
									// references with that hash resolve to it. A 'P' item with an
									// unknown hash sets EventType to null, replacing any previous
									// value.
									if(strItem.FieldType == "Class" && strItem.ClassID == "06831EAA09738CE8")
									{
                    long idObj = 0;
                    uint hs = 0;
                    clEventType newObj = null;
			              if(!string.IsNullOrEmpty(dat.StaticID) && dat.StaticID != "0") long.TryParse(dat.StaticID, out idObj);
			              if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
			                newObj = (clEventType)ClassCreator.StaticObjects[idObj];
			              else
			              {
			                if(!string.IsNullOrEmpty(dat.Hash) && dat.Hash != "0")
											      uint.TryParse(dat.Hash, out hs);
			                if(hs != 0 && sr.Exists(hs))
											  {
				                  newObj = (clEventType)sr.Objects[hs];
											  }
											  else
											  {
                          if(dat.Mode != 'P')
                          {
            					      newObj = new clEventType();
				                      if(hs != 0)sr.Objects[hs] = newObj;
                            newObj.Load(sr);
                          }
											  }
			              }
                    EventType = newObj;
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "058744D035038136"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "058744D035038136") || sr.EndFile ) break;
          
										}
									}
									break;
								}
							case "338744D04D038137" : 
								{
                  FSItem dat = strItem;
									if(strItem.FieldType == "Enum" && strItem.ClassID == "1D8752FA030384EB")
									{
                    ModOperator val_enum_Operator = ModOperator.Plus;
			              // The stored text is the enum member name written by Save; an empty
			              // value keeps Plus.
			              if(!string.IsNullOrEmpty(dat.Value)) Enum.TryParse(dat.Value, out val_enum_Operator);
                    Operator = val_enum_Operator;
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "338744D04D038137"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "338744D04D038137") || sr.EndFile ) break;
          
										}
									}
									break;
								}
							case "63888DB1200619F1" : 
								{
                  FSItem dat = strItem;
									if(strItem.FieldType == "Class" && strItem.ClassID == "2D8241F64EB42F67")
									{
                    long idObj = 0;
                    uint hs = 0;
                    BaseObject newObj = null;
			              if(!string.IsNullOrEmpty(dat.StaticID) && dat.StaticID != "0") long.TryParse(dat.StaticID, out idObj);
			              if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
			                newObj = (BaseObject)ClassCreator.StaticObjects[idObj];
			              else
			              {
			                if(!string.IsNullOrEmpty(dat.Hash) && dat.Hash != "0")
											      uint.TryParse(dat.Hash, out hs);
			                if(hs != 0 && sr.Exists(hs))
											  {
				                  newObj = (BaseObject)sr.Objects[hs];
											  }
											  else
											  {
                          if(dat.Mode != 'P')
                          {
            					      newObj = new BaseObject();
				                      if(hs != 0)sr.Objects[hs] = newObj;
                            newObj.Load(sr);
                          }
											  }
			              }
                    Owner = newObj;
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "63888DB1200619F1"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "63888DB1200619F1") || sr.EndFile ) break;
          
										}
									}
									break;
								}
							case "260F1B78F603B983" : 
								{
                  FSItem dat = strItem;
									// The item after the list header is read as the Count, and an
									// unparsable Count gives an empty list. The list is pre-filled
									// with that many nulls and filled slot by slot, stopping early
									// if the list's end marker arrives first. Example: Count 3
									// with a static entry, a hash-only entry and a null entry
									// gives the shared static flag, the earlier object with that
									// hash (or null if the hash is unknown) and null.
									if(strItem.FieldType == "Class" && strItem.ClassID == "4D808100AF035F5B" && strItem.ListType == "List")
									{
                    dat = sr.Read();
                    int count;
                    int.TryParse(dat.Value, out count);
                    ModFlagList = new List<clModificatorFlag>(new clModificatorFlag[count]);
                    for(int i = 0; i < count; i++)
                    {
                      dat = sr.Read();
                      if(dat.Mode == 'E' && dat.FieldID == "260F1B78F603B983") break;
                      {
                        long idObj = 0;
                        uint hs = 0;
                        clModificatorFlag newObj = null;
			                  if(!string.IsNullOrEmpty(dat.StaticID) && dat.StaticID != "0") long.TryParse(dat.StaticID, out idObj);
			                  if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
			                    newObj = (clModificatorFlag)ClassCreator.StaticObjects[idObj];
			                  else
			                  {
			                    if(!string.IsNullOrEmpty(dat.Hash) && dat.Hash != "0")
											          uint.TryParse(dat.Hash, out hs);
			                    if(hs != 0 && sr.Exists(hs))
											      {
				                      newObj = (clModificatorFlag)sr.Objects[hs];
											      }
											      else
											      {
                              if(dat.Mode != 'P')
                              {
            					          newObj = new clModificatorFlag();
				                          if(hs != 0)sr.Objects[hs] = newObj;
                                newObj.Load(sr);
                              }
											      }
			                  }
                        ModFlagList[i] = newObj;
                      }
                    }
									}
									// Runs whether or not the list was read, consuming items up to
									// the list's end marker. After a normal read dat is the last
									// entry, so this loop reaches and consumes the 'E' item; if
									// the early break already read it, nothing more is read.
									if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "260F1B78F603B983"))
									while(true)
									{
                    dat = sr.Read();
										if((dat.Mode == 'E' && dat.FieldID == "260F1B78F603B983") || sr.EndFile ) break;
          
									}
									break;
								}
							case "3D8744D0EE038139" : 
								{
                  FSItem dat = strItem;
									if(strItem.FieldType == "Int")
									{
                    Value = dat.AsInt();
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "3D8744D0EE038139"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "3D8744D0EE038139") || sr.EndFile ) break;
          
										}
									}
									break;
								}
							case "698744D07903813A" : 
								{
                  FSItem dat = strItem;
									if(strItem.FieldType == "Int")
									{
                    RandomMin = dat.AsInt();
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "698744D07903813A"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "698744D07903813A") || sr.EndFile ) break;
          
										}
									}
									break;
								}
							case "038744D0EF03813B" : 
								{
                  FSItem dat = strItem;
									if(strItem.FieldType == "Int")
									{
                    RandomMax = dat.AsInt();
									}
									else
									{
										if(dat.Mode != 'E' || (dat.Mode == 'E' && dat.FieldID != "038744D0EF03813B"))
										while(true)
										{
                      dat = sr.Read();
											if((dat.Mode == 'E' && dat.FieldID == "038744D0EF03813B") || sr.EndFile ) break;
          
										}
									}
									break;
								}
						}
					
				}
		}
    /// <summary>
    /// Parses the text, finds the clModificator object under the root, and applies it only when it
    /// has at least one field. RootObject is freed whether or not applying succeeds.
    /// </summary>
    public void LoadMod(string data)
    {
      using(var status = new GStringReader(data))
      {
        if(status.RootObject != null)
        {
          var srItem = status.RootObject.ReadObject("clModificator");
        
          try
          {
            if(srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
            {
              LoadMod(srItem);
            }        
          }
          catch(Exception e)
          {
            throw e;
          }
          finally
          {
            status.RootObject.Free();
          }
        }
      }
    }
    /// <summary>
    /// Partial update: only keys present in sr change their fields, and everything else keeps its
    /// current value. EventType and Owner are either rebound to a static object found by ValueID in
    /// ClassCreator.AllStaticObjects or edited in place through their own LoadMod. A ValueID that
    /// is zero or unknown changes nothing.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if(sr == null)
        return;
      int hash = 0;
      long idObj = 0;
      ReadItem srItem = null;
      ReadItem srList = null;
      int i;
      string val_str = "";

      if(sr.Exists("Priority"))
      {
        Priority = sr.ReadInt32("Priority");
      }
      if(sr.Exists("EventType"))
      {
        srItem = sr.ReadObject("EventType");
        if(srItem != null)
        {
          if(srItem.Exists("ValueID"))
          {
            idObj = srItem.ReadInt64("ValueID");
            if(idObj != 0 && ClassCreator.AllStaticObjects.ContainsKey(idObj))
              EventType = (clEventType)ClassCreator.AllStaticObjects[idObj];
          }
          else
          {
            EventType.LoadMod(srItem);
          }
        }
      }
      if(sr.Exists("Operator"))
      {
        ModOperator val_enum_Operator = ModOperator.Plus;
        val_str = sr.ReadString("Operator");
        if(!string.IsNullOrEmpty(val_str)) Enum.TryParse(val_str, out val_enum_Operator);
        Operator = val_enum_Operator;
      }
      if(sr.Exists("Owner"))
      {
        srItem = sr.ReadObject("Owner");
        if(srItem != null)
        {
          if(srItem.Exists("ValueID"))
          {
            idObj = srItem.ReadInt64("ValueID");
            if(idObj != 0 && ClassCreator.AllStaticObjects.ContainsKey(idObj))
              Owner = (BaseObject)ClassCreator.AllStaticObjects[idObj];
          }
          else
          {
            Owner.LoadMod(srItem);
          }
        }
      }
      // List entries are matched to existing flags by StaticObjectID, and entries without one or
      // with zero are ignored. A match is edited in place through its LoadMod.
      srList = sr.ReadObject("ModFlagList");
      if(srList != null)
      {
        foreach(var item in srList.Fields)
        {
          long idStatic = 0;
          if(item.Value.Exists("StaticObjectID")) idStatic = item.Value.ReadInt64("StaticObjectID");
          if(idStatic != 0)
          {
              clModificatorFlag objToEdit = null;
              foreach (var obj in ModFlagList)
              {
                if(obj != null && obj.Static_ObjectID == idStatic)
                {
                  objToEdit = obj;
                  break;
                }
              }
              if(objToEdit != null)
              {
                objToEdit.LoadMod(item.Value);
              }
              else
              {
                // An unmatched ID creates a new flag, appends it, and registers it under that ID
                // in both StaticObjects and AllStaticObjects, so later lookups and references by
                // that ID return this instance.
                if(sr.Exists("ModFlagList"))
                {
                  objToEdit = new clModificatorFlag();
                  objToEdit.LoadMod(item.Value);
                  ModFlagList.Add(objToEdit);
                  if(item.Value.Exists("StaticObjectID"))
                  {
                    objToEdit.clModificatorFlag_ObjectID = item.Value.ReadInt64("StaticObjectID");
                    ClassCreator.StaticObjects[objToEdit.clModificatorFlag_ObjectID] = objToEdit;
                    ClassCreator.AllStaticObjects[objToEdit.clModificatorFlag_ObjectID] = objToEdit;
                  }
                }
              }
          }
        }
      }
      if(sr.Exists("Value"))
      {
        Value = sr.ReadInt32("Value");
      }
      if(sr.Exists("RandomMin"))
      {
        RandomMin = sr.ReadInt32("RandomMin");
      }
      if(sr.Exists("RandomMax"))
      {
        RandomMax = sr.ReadInt32("RandomMax");
      }
    }
    public void InitMod(string data)
    {
      using(var status = new GStringReader(data))
      {
        if(status.RootObject != null)
        {
          var srItem = status.RootObject.ReadObject("clModificator");
        
          try
          {
            if(srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
            {
              InitMod(srItem);
            }        
          }
          catch(Exception e)
          {
            throw e;
          }
          finally
          {
            status.RootObject.Free();
          }
        }
      }
    }
    /// <summary>
    /// A lighter pass than LoadMod. It only rebinds EventType and Owner to static objects by
    /// ValueID and forwards InitMod to flags already in ModFlagList that match by StaticObjectID.
    /// It sets no scalar fields and adds no flags.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if(sr == null)
        return;
      int hash = 0;
      long idObj = 0;
      ReadItem srItem = null;
      ReadItem srList = null;
      int i;
      string val_str = "";

      if(sr.Exists("EventType"))
      {
        srItem = sr.ReadObject("EventType");
        if(srItem != null)
        {
          if(srItem.Exists("ValueID"))
          {
            idObj = srItem.ReadInt64("ValueID");
            if(idObj != 0 && ClassCreator.AllStaticObjects.ContainsKey(idObj))
              EventType = (clEventType)ClassCreator.AllStaticObjects[idObj];
          }
        }
      }
      if(sr.Exists("Owner"))
      {
        srItem = sr.ReadObject("Owner");
        if(srItem != null)
        {
          if(srItem.Exists("ValueID"))
          {
            idObj = srItem.ReadInt64("ValueID");
            if(idObj != 0 && ClassCreator.AllStaticObjects.ContainsKey(idObj))
              Owner = (BaseObject)ClassCreator.AllStaticObjects[idObj];
          }
        }
      }
      srList = sr.ReadObject("ModFlagList");
      if(srList != null)
      {
        foreach(var item in srList.Fields)
        {
          long idStatic = 0;
          if(item.Value.Exists("StaticObjectID")) idStatic = item.Value.ReadInt64("StaticObjectID");
          if(idStatic != 0)
          {
              clModificatorFlag objToEdit = null;
              foreach (var obj in ModFlagList)
              {
                if(obj != null && obj.Static_ObjectID == idStatic)
                {
                  objToEdit = obj;
                  break;
                }
              }
              if(objToEdit != null)
              {
                objToEdit.InitMod(item.Value);
              }
          }
        }
      }
    }
    /// <summary>
    /// An empty tag name falls back to the class name.
    /// </summary>
    public string Serialize(string tag_name)
    {
      if(tag_name == "") tag_name = "clModificator";
      using(var sb = new GStringWriter())
      {
        Serialize(sb, tag_name);
        return sb.ToString();
      }
    }
    /// <summary>
    /// Writes a ClassID field, which Deserialize checks before reading anything else. Priority,
    /// Value, RandomMin and RandomMax are always written; Operator only when it is non-zero.
    /// EventType and Owner are written as an ObjectID field when static; otherwise they get a Hash
    /// field, followed by the nested object the first time that hash appears in sw.ObjSet.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if(tag_name == "") tag_name = "clModificator";
      if(sw == null)
        sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 6739431031553884466);
      sw.WriteField("Priority", Priority);
      if(EventType != null)
      {
        if( EventType.clEventType_ObjectID != 0)
          sw.WriteField("EventType.ObjectID", EventType.clEventType_ObjectID);
        else
        {
          sw.WriteField("EventType.Hash", EventType.GetHashCode());
          if(!sw.ObjSet.Contains(EventType.GetHashCode()))
          {
            EventType.Serialize(sw, "EventType");
            sw.ObjSet.Add(EventType.GetHashCode());
          }
        }
      }
      if(Operator != 0)
        sw.WriteField("Operator", Operator.ToString());
      if(Owner != null)
      {
        if( Owner.BaseObject_ObjectID != 0)
          sw.WriteField("Owner.ObjectID", Owner.BaseObject_ObjectID);
        else
        {
          sw.WriteField("Owner.Hash", Owner.GetHashCode());
          if(!sw.ObjSet.Contains(Owner.GetHashCode()))
          {
            Owner.Serialize(sw, "Owner");
            sw.ObjSet.Add(Owner.GetHashCode());
          }
        }
      }
      if(ModFlagList != null)
      {
        sw.WriteObject( "ModFlagList");
        sw.WriteField("Count", ModFlagList.Count);
        // Null entries write nothing, and Deserialize leaves those slots null because it pre-sizes
        // the list from Count.
        for(int i = 0; i < ModFlagList.Count; i++)
        {
          if(ModFlagList[i] != null)
          {
            if( ModFlagList[i].clModificatorFlag_ObjectID != 0)
              sw.WriteField("ModFlagList[" + i + "]" + ".ObjectID", ModFlagList[i].clModificatorFlag_ObjectID);
            else
            {
              sw.WriteField("ModFlagList[" + i + "]" + ".Hash", ModFlagList[i].GetHashCode());
              if(!sw.ObjSet.Contains(ModFlagList[i].GetHashCode()))
              {
                ModFlagList[i].Serialize(sw, "ModFlagList[" + i + "]");
                sw.ObjSet.Add(ModFlagList[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("ModFlagList");
      }
      sw.WriteField("Value", Value);
      sw.WriteField("RandomMin", RandomMin);
      sw.WriteField("RandomMax", RandomMax);
      sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the text has no root, no item under tag_name, or an item with no fields. A
    /// ClassID other than this class's returns a default-constructed object rather than null.
    /// isStatic is passed down to nested objects.
    /// </summary>
    public static clModificator Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if(tag_name == "") tag_name = "clModificator";
      using(var status = new GStringReader(data))
      {
        if(status.RootObject != null)
        {
          var srItem = status.RootObject.ReadObject(tag_name);
          try
          {
            if(srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
            {
              clModificator result = new clModificator();
              long classID = srItem.ReadInt64("ClassID");
              if(classID == 6739431031553884466)
                result.Deserialize(srItem, isStatic);
              return result;
            }
          }
          catch(Exception e)
          {
            throw e;
          }
          finally
          {
            status.RootObject.Free();
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Resets EventType and Owner to null and ModFlagList to an empty list before reading, so
    /// references absent from sr end up cleared, unlike with Load and LoadMod. Priority, Value,
    /// RandomMin and RandomMax are read whether or not their keys exist.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      EventType = null;
      Owner = null;
      ModFlagList = new List<clModificatorFlag>();
      if(sr != null)
      {
        int hash = 0;
        long idObj = 0;
        ReadItem srItem = null;
        ReadItem srList = null;
        int i;
        string val_str = "";
        // With isStatic set, records the ID and registers this object in AllStaticObjects unless
        // another object already holds that ID; in that case the earlier object stays registered.
        if(sr.Exists("StaticObjectID") && isStatic)
        {
          clModificator_ObjectID = sr.ReadInt64("StaticObjectID");
          if(clModificator_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clModificator_ObjectID))
            ClassCreator.AllStaticObjects[clModificator_ObjectID] = this;
        }
        Priority = sr.ReadInt32("Priority");
        // An ObjectID unknown to ClassCreator.StaticObjects leaves EventType null. Otherwise a
        // Hash already known to the shared StringReader reuses that object. A new object is
        // deserialized first and registered under its hash only afterwards, and hash 0 is never
        // registered.
        if(sr.Exists("EventType.ObjectID"))
        {
          idObj = sr.ReadInt64("EventType.ObjectID");
          if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
            EventType = (clEventType)ClassCreator.StaticObjects[idObj];
        }
        else if(sr.Exists("EventType") || sr.Exists("EventType.Hash"))
        {
          hash = sr.ReadInt32("EventType.Hash");
          if(hash != 0 && sr.StringReader.Exists(hash))
          {
             EventType = (clEventType)sr.StringReader.Objects[hash];
          }
          else
          {
            EventType = new clEventType();
            var obj_EventType = sr.ReadObject("EventType");
            EventType.Deserialize(obj_EventType, isStatic);
            if(hash != 0) sr.StringReader.Objects[hash] = EventType;
          }
        }
        // Read even when the key is absent; an empty string keeps Plus.
        ModOperator val_enum_Operator = ModOperator.Plus;
        val_str = sr.ReadString("Operator");
        if(!string.IsNullOrEmpty(val_str)) Enum.TryParse(val_str, out val_enum_Operator);
        Operator = val_enum_Operator;
        if(sr.Exists("Owner.ObjectID"))
        {
          idObj = sr.ReadInt64("Owner.ObjectID");
          if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj))
            Owner = (BaseObject)ClassCreator.StaticObjects[idObj];
        }
        else if(sr.Exists("Owner") || sr.Exists("Owner.Hash"))
        {
          hash = sr.ReadInt32("Owner.Hash");
          if(hash != 0 && sr.StringReader.Exists(hash))
          {
             Owner = (BaseObject)sr.StringReader.Objects[hash];
          }
          else
          {
            Owner = new BaseObject();
            var obj_Owner = sr.ReadObject("Owner");
            Owner.Deserialize(obj_Owner, isStatic);
            if(hash != 0) sr.StringReader.Objects[hash] = Owner;
          }
        }
        // Count sizes the list with nulls. Each index is filled from an ObjectID, a known Hash or
        // a nested object, and an index with none of these keys stays null.
        srList = sr.ReadObject("ModFlagList");
        if(srList != null)
        {
          int count = srList.ReadInt32("Count");
          ModFlagList = new List<clModificatorFlag>(new clModificatorFlag[count]);
          for(i = 0; i < count; i++)
          {
            if(srList.Exists("ModFlagList[" + i + "].ObjectID"))
            {
              idObj = srList.ReadInt64("ModFlagList[" + i + "].ObjectID");
              if(idObj != 0 && ClassCreator.StaticObjects.ContainsKey(idObj)) 
                ModFlagList[i] = (clModificatorFlag)ClassCreator.StaticObjects[idObj];
            }
            else if(srList.Exists("ModFlagList[" + i + "]") || srList.Exists("ModFlagList[" + i + "].Hash"))
            {
              hash = srList.ReadInt32("ModFlagList[" + i + "].Hash");
              if(hash != 0 && srList.StringReader.Exists(hash))
              {
                ModFlagList[i] = (clModificatorFlag)srList.StringReader.Objects[hash];
              }
              else
              {
                ModFlagList[i] = new clModificatorFlag();
                var obj_ModFlagList = srList.ReadObject("ModFlagList[" + i + "]");
                ModFlagList[i].Deserialize(obj_ModFlagList, isStatic);
                if(hash != 0) srList.StringReader.Objects[hash] = ModFlagList[i];
              }
            }
          }
        }
        Value = sr.ReadInt32("Value");
        RandomMin = sr.ReadInt32("RandomMin");
        RandomMax = sr.ReadInt32("RandomMax");
      }
    }
  }

  #pragma warning restore 3021, 219, 162
  
}
