/*
 * Holds one skill's state and converts it to and from several stored forms: a reference to its
 * skill type; theory and practice levels with their experience; interest and its progress;
 * possibility; visibility; a drop flag; and the inherited ID and ability item list. A plain binary
 * form writes the fields in a fixed order. A version-safe binary form tags each field with two
 * lookup keys and an end offset, so a reader can match fields by key and skip ones it has no
 * reader for. The line-item text form (Save/Load) omits default values, and the keyed text form
 * (Serialize/Deserialize) writes nearly every field, while mod data (LoadMod/InitMod) patches only
 * the fields it names. In the binary and text forms, a referenced object is stored either as a
 * static ID looked up in ClassCreator's shared tables, or as a hash whose body is written once per
 * stream and reused for later occurrences.
 */
#pragma warning disable CS0162,CS0164,CS0414,CS0168,CS0219,CS1570,CS1573,CS1574,CS1587,CS1591

using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
/// <summary>
/// ID and AbItems are assigned and serialized here but not declared, so they come from BaseObject.
/// </summary>
public class clSkill:BaseObject, ISerializeBin
{
 /// <summary>
 /// Static hook called by the parameterless constructor with every new instance, including those
 /// made by DeserializeObject and DeserializeObjectVersionSafe; the copy constructor does not
 /// invoke it.
 /// </summary>
 public static Action<clSkill> OnObjectCreated;
 /// <summary>
 /// Non-zero marks this skill as a static object; it is set only by Deserialize when isStatic is
 /// true, and is reported through Static_ObjectID.
 /// </summary>
 public long clSkill_ObjectID;
 #region ToString Scripts
  public override string ToString()
  {
   // A null SkillType yields a fixed marker; otherwise each level is followed by its experience in
   // parentheses, e.g. Practice 3, PracticeExp 40, Theory 1, TheoryExp 5 gives "<type> — Practice:
   // 3(40) — Theory: 1(5)", where the type text is SkillType.ToString().
   return (SkillType != null? SkillType + " — Practice: " + Practice + "(" + PracticeExp + ") — Theory: " + Theory + "(" + TheoryExp + ")" : "*SkillType null*");
  }
 #endregion
 #region ObjectID Scripts
  public override string EditorObjectName {
   get; 
   set; 
  }

  /// <summary>
  /// Reports clSkill_ObjectID through the base class; zero means the object is not static.
  /// </summary>
  public override long Static_ObjectID {
   get {
    return clSkill_ObjectID;
   }
  }
 #endregion
 #region HashName Scripts
  private delegate void DReadclSkillField(GBufferReader br, clSkill obj);
  /// <summary>
  /// Version-safe field readers, each registered twice: under a key built from two numbers and
  /// under the hash of the field's name and type, so DeserializeFieldVersionSafe can fall back from
  /// the first key to the second.
  /// </summary>
  private static Dictionary<string, DReadclSkillField> ReadField;

  /// <summary>
  /// Each block computes the name-and-type key, stores a new reader delegate under the numeric key,
  /// and then stores the same delegate under the name key. Both keys of every pair must equal what
  /// SerializeBinVersionSafe writes for that field, or the field will be skipped on reading.
  /// </summary>
  static clSkill()
  {
   ReadField = new Dictionary<string, DReadclSkillField>();
   string hashName;
   DReadclSkillField deserFunc;

   hashName = Utils.GetHash("ID", "long");
   ReadField[Utils.GetHash(3567536618255688389, 8)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.ID = br.ReadInt64();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("AbItems", "List<clAbilityItem>");
   // Reads the layout SerializeBinVersionSafe writes: a count, with -1 meaning a null list, then
   // per entry -1 for null, -2 followed by a static ID, or an object hash. A hash already read
   // reuses that instance; a new hash is followed by a class name and the object's version-safe
   // body.
   ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    int hash=0;
    int count=0;
    count = br.ReadInt32();
    if (count == -1) obj.AbItems = null;
    else
    {
     obj.AbItems = new List<clAbilityItem>();
     for (int q=0; q < count; q++)
     {
      hash = br.ReadInt32();
      if (hash==-1) obj.AbItems.Add(null);
      else 
      if (hash==-2)
      {
      // статический объект в поиске
       long objID=br.ReadInt64();
       // An ID of zero, or one absent from ClassCreator.StaticObjects, adds a null entry instead
       // of an object.
       if ((objID!=0) && (ClassCreator.StaticObjects.ContainsKey(objID))) obj.AbItems.Add((clAbilityItem)(ClassCreator.StaticObjects[objID])); else obj.AbItems.Add(null);
      }
      else
      {
       if (br.ContainReadObject(hash))
        obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
       else
       {
        clAbilityItem tempObj=ClassCreator.Create(br.ReadString()) as clAbilityItem;
        if (tempObj != null)
        {
         // Registered before its body is read, so a reference back to this hash inside the body
         // resolves to this same instance.
         br.AddToReadObject(hash, tempObj);
         tempObj.DeserializeBinVersionSafe(br);
        }
        // When Create returns nothing usable as clAbilityItem, the entry added is null.
        obj.AbItems.Add(tempObj);
       }
      }
     }
    }
}
;
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("SkillType", "clSkillType");
   // Same reference encoding as one list entry, applied to a single value.
   ReadField[Utils.GetHash(6756005437066959226, 2468577795889826115)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    int hash=0;
    hash = br.ReadInt32();
    if (hash == -1) obj.SkillType = null;
    else 
    if (hash==-2)
    {
    // статический объект в поиске
     long objID=br.ReadInt64();
     if ((objID!=0) && (ClassCreator.StaticObjects.ContainsKey(objID))) obj.SkillType = (clSkillType)(ClassCreator.StaticObjects[objID]); else obj.SkillType = null;
    }
    else
    {
     if (br.ContainReadObject(hash))
      obj.SkillType = (clSkillType)br.GetReadObject(hash);
     else
     {
      obj.SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
      if (obj.SkillType != null)
      {
       br.AddToReadObject(hash, obj.SkillType);
       obj.SkillType.DeserializeBinVersionSafe(br);
      }
     }
    }
}
;
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("Theory", "int");
   ReadField[Utils.GetHash(1621901861926843091, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.Theory = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("Practice", "int");
   ReadField[Utils.GetHash(3567456901182840931, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.Practice = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("Visibility", "eVisibility");
   ReadField[Utils.GetHash(6197559083591416924, 4882531350087627612)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    // Stored as the enum's int value; casting does not check the range, so an int outside the
    // declared members is kept as it is.
    obj.Visibility = (eVisibility)br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("Interest", "int");
   ReadField[Utils.GetHash(4107888856526520075, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.Interest = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("InterestProgress", "int");
   ReadField[Utils.GetHash(1389875666706844891, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.InterestProgress = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("TheoryExp", "int");
   ReadField[Utils.GetHash(6503830652283689063, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.TheoryExp = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("PracticeExp", "int");
   ReadField[Utils.GetHash(4666362004402061711, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.PracticeExp = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("Possibility", "int");
   ReadField[Utils.GetHash(4324297567554936045, 1)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.Possibility = br.ReadInt32();
   };
   ReadField[hashName] = deserFunc;

   hashName = Utils.GetHash("StableDrop", "bool");
   ReadField[Utils.GetHash(2698571283397389189, 3)] = deserFunc = (GBufferReader br, clSkill obj) =>
   {
    obj.StableDrop = br.ReadBool();
   };
   ReadField[hashName] = deserFunc;

  }
 #endregion
//===========================
// Fields
//===========================
 #region Property Wrappers
 public int Theory
 {
  get {
   return f_Theory; }
  // The callback runs on every assignment, even when the value does not change, and receives this
  // skill, the old value and the new value; the field is stored first, so the callback already
  // sees the new value.
  set {
   int oldValue = f_Theory;
   f_Theory = value;
   if (OnTheoryChanged!=null) OnTheoryChanged(this,oldValue,value);
  }
 }
 #endregion
 #region Property Wrappers
 public int Practice
 {
  get {
   return f_Practice; }
  // Same pattern as Theory: the value is stored, then the callback runs on every assignment.
  set {
   int oldValue = f_Practice;
   f_Practice = value;
   if (OnPracticeChanged!=null) OnPracticeChanged(this,oldValue,value);
  }
 }
 #endregion
 //===========================
 // Fields
 //===========================
 public clSkillType SkillType = null; // static field
 /// <summary>
 /// Backing fields; writing them directly skips the change callbacks that the properties raise.
 /// </summary>
 private int f_Theory = 0; // value field
 private int f_Practice = 0; // value field
 public int Interest = 0; // value field
 public int InterestProgress = 0; // value field
 /// <summary>
 /// Called by the Theory setter. Clear, CopyFrom and every load path assign through that setter, so
 /// handlers also run while data is being read.
 /// </summary>
 public DCBAction<clSkill, int, int> OnTheoryChanged;

 public DCBAction<clSkill, int, int> OnPracticeChanged;
 /// <summary>
 /// Not explicitly initialized, so it starts at the enum's zero value; Clear and the loaders'
 /// fallbacks use Hidden instead.
 /// </summary>
 public eVisibility Visibility; // Enum
 #region Property Wrappers
 public int TheoryExp
 {
  get {
   return f_TheoryExp; }
  set {
   int oldValue = f_TheoryExp;
   f_TheoryExp = value;
   if (OnTheoryExpChanged!=null) OnTheoryExpChanged(this,oldValue,value);
  }
 }
 #endregion
 #region Property Wrappers
 public int PracticeExp
 {
  get {
   return f_PracticeExp; }
  set {
   int oldValue = f_PracticeExp;
   f_PracticeExp = value;
   if (OnPracticeExpChanged!=null) OnPracticeExpChanged(this,oldValue,value);
  }
 }
 #endregion
 //===========================
 // Fields
 //===========================
 private int f_TheoryExp = 0; // value field
 private int f_PracticeExp = 0; // value field
 public int Possibility = 0; // value field
 public bool StableDrop = false; // value field
 //===========================
 // Events
 //===========================
 public DCBAction<clSkill, int, int> OnTheoryExpChanged;

 public DCBAction<clSkill, int, int> OnPracticeExpChanged;
//===========================
// Constructor
//===========================
public clSkill()
{
 // Runs inside the constructor, so handlers see an instance whose fields all still hold their
 // defaults.
 if (OnObjectCreated!=null) OnObjectCreated(this);
}

  public override void GetFieldList(List<object> list, bool goInDeep=false)
  {
   // The base part is always collected shallowly, whatever goInDeep is; this override adds only
   // SkillType, and follows it deeper only when goInDeep is true.
   base.GetFieldList(list,false);
   if (SkillType != null) 
{
 list.Add(SkillType);
 if (goInDeep)
  SkillType.GetFieldList(list, goInDeep);
}
  }

  public override void GetAbilityFieldList(List<object> list, bool goInDeep=false)
  {
   // Adds nothing of its own; the ability fields come from the base alone.
   base.GetAbilityFieldList(list,goInDeep);

  }

// ~destructor
~clSkill()
{
}

  /// <summary>
  /// Shallow copy onto an existing instance: ID is copied, and the AbItems list and SkillType are
  /// shared by reference, so editing the list through one skill changes it for both. A null source
  /// does nothing. Values are assigned through the properties, so this instance's change callbacks
  /// fire.
  /// </summary>
  public void CopyFrom(clSkill obj)
  {
   if (obj is null) return;
   ID = obj.ID;
   AbItems = obj.AbItems;
   SkillType = obj.SkillType;
   Theory = obj.Theory;
   Practice = obj.Practice;
   Visibility = obj.Visibility;
   Interest = obj.Interest;
   InterestProgress = obj.InterestProgress;
   TheoryExp = obj.TheoryExp;
   PracticeExp = obj.PracticeExp;
   Possibility = obj.Possibility;
   StableDrop = obj.StableDrop;

  }

//==========================
// Clone
//==========================
 public clSkill(clSkill obj)
 {
  // Copy constructor used by Clone. A null source leaves every field at its default, including ID.
  if (obj is null) return;
  // The copy gets a fresh ID instead of the source's ID.
  ID = Uin.NewUIN;
  // Items whose static ID is found in ClassCreator.StaticObjects are shared; every other item is
  // copied with clAbilityItem's copy constructor. Null entries stay null, so the copy's indexes
  // match the source's.
  if (obj.AbItems != null)
  {
  AbItems = new List<clAbilityItem>();
  for (int q=0; q < obj.AbItems.Count; q++)
  {
   if (obj.AbItems[q] != null)
    if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[q].Static_ObjectID))
    {
     AbItems.Add(obj.AbItems[q]);
    }
    else
    {
     AbItems.Add(new clAbilityItem(obj.AbItems[q]));
    }
   else AbItems.Add(null);
  }
  } else AbItems = null;
  // SkillType is shared by reference in both branches; it is never copied.
  if (obj.SkillType != null)
      if (ClassCreator.StaticObjects.ContainsKey(obj.SkillType.Static_ObjectID))
      {
       SkillType = obj.SkillType;
      }
      else
      {
       SkillType = obj.SkillType;
      }
  else SkillType = null;
  Theory = obj.Theory;
  Practice = obj.Practice;
  Visibility = obj.Visibility;
  Interest = obj.Interest;
  InterestProgress = obj.InterestProgress;
  TheoryExp = obj.TheoryExp;
  PracticeExp = obj.PracticeExp;
  Possibility = obj.Possibility;
  StableDrop = obj.StableDrop;

 }

//==========================
// Clear
//==========================
 public override void Clear()
 {
  // Resets this class's own fields and then lets the base clear its part; ID and AbItems are not
  // assigned here. Each property assignment fires its change callback.
  SkillType = null;
  Theory = 0;
  Practice = 0;
  Visibility = eVisibility.Hidden;
  Interest = 0;
  InterestProgress = 0;
  TheoryExp = 0;
  PracticeExp = 0;
  Possibility = 0;
  StableDrop = false;

  base.Clear();
 }

 public clSkill Clone()
 {
  // Gives a new ID and private copies of the non-static ability items, while sharing SkillType and
  // static items; see the copy constructor.
  return new clSkill(this);
 } // Clone

//===========================
// Save-Load
//===========================
 public override void SerializeToBinFile(string fileName)
 {
  File.WriteAllBytes(fileName, SerializeBin());
 }

 public override void SerializeToBinFileZip(string fileName)
 {
  // The same bytes compressed with Utils.CompressData; they must be read back through
  // DeserializeFromBinFileZip or DeserializeBinZip.
  File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
 }

 public override byte[] SerializeBin()
 {
  using (GBufferWriter bw=new GBufferWriter())
  {
   SerializeBin(bw);
   return bw.ToArray();
  }
 }

 public override byte[] SerializeBinZip()
 {
  using (GBufferWriter bw=new GBufferWriter())
  {
   SerializeBin(bw);
   return Utils.CompressData(bw.ToArray());
  }
 }

 /// <summary>
 /// Plain layout: the class name, ID, the list, SkillType, then nine values in a fixed order with
 /// no tags. DeserializeBin reads them back purely by position, so any change to the order or a
 /// type must be made in both methods together.
 /// </summary>
 public override void SerializeBin(GBufferWriter bw)
 {
  bw.Write("clSkill");
  bw.Write(ID);
  // A null list is written as count -1, which DeserializeBin turns back into null; an empty list
  // writes 0.
  if (AbItems==null) bw.Write(-1);
  else
  {
   bw.Write(AbItems.Count);
   for (int q=0; q < AbItems.Count; q++)
   {
    if (AbItems[q]==null) bw.Write(-1);
    else
    {
     // A non-zero static ID is written as marker -2 followed by just the ID. Otherwise the HashID
     // is written, and the object's body follows only the first time this writer meets that hash;
     // later entries carry the hash alone.
     if (AbItems[q].Static_ObjectID!=0)
     // статическая константа записывается только по ссылке
     {
      bw.Write(-2);
      bw.Write(AbItems[q].Static_ObjectID);
     }
     else
     {
      // The binary forms key objects by HashID, while Save, CalcMaxSize and Serialize use
      // GetHashCode instead.
      int hash=AbItems[q].HashID;
      bw.Write(hash);
      if (!bw.ContainSavedObject(hash))
      {
       // Marked as saved before its body is written, so a back-reference inside the body writes
       // only the hash instead of recursing endlessly.
       bw.AddToSaveObject(hash);
       AbItems[q].SerializeBin(bw);
      }
     }
    }
   }
  }

  // Same reference encoding for SkillType, without a count.
  if (SkillType==null) bw.Write(-1);
  else
  {
   if (SkillType.Static_ObjectID!=0)
   // статическая константа записывается только по ссылке
   {
    bw.Write(-2);
    bw.Write(SkillType.Static_ObjectID);
   }
   else
   {
    int hash=SkillType.HashID;
    bw.Write(hash);
    if (!bw.ContainSavedObject(hash))
    {
     bw.AddToSaveObject(hash);
     SkillType.SerializeBin(bw);
    }
   }
  }

  bw.Write(Theory);
  bw.Write(Practice);
  bw.Write((int)Visibility);
  bw.Write(Interest);
  bw.Write(InterestProgress);
  bw.Write(TheoryExp);
  bw.Write(PracticeExp);
  bw.Write(Possibility);
  bw.Write(StableDrop);
 }

//========== Version Safe
 public override void SerializeToBinFileVersionSafe(string fileName)
 {
  File.WriteAllBytes(fileName, SerializeBinVersionSafe());
 }

 public override void SerializeToBinFileVersionSafeZip(string fileName)
 {
  File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
 }

 public override byte[] SerializeBinVersionSafe()
 {
  using(GBufferWriter bw=new GBufferWriter())
  {
   SerializeBinVersionSafe(bw);
   return bw.ToArray();
  }
 }

 public override byte[] SerializeBinVersionSafeZip()
 {
  using(GBufferWriter bw=new GBufferWriter())
  {
   SerializeBinVersionSafe(bw);
   return Utils.CompressData(bw.ToArray());
  }
 }

 /// <summary>
 /// Layout: the class name, the field count, then for each field two keys, an offset slot and the
 /// value. Each slot first receives its own position and is then overwritten with the offset just
 /// past the value, which a reader uses to skip a field it cannot match. Adding a field means
 /// raising the count, writing a block here and registering a reader in the static constructor.
 /// </summary>
 public override void SerializeBinVersionSafe(GBufferWriter bw)
 {
  int position;
  int newPosition;
  bw.Write("clSkill");
  // Matches the twelve field blocks below; DeserializeBinVersionSafe reads exactly this many
  // blocks.
  bw.Write(12);

  // ID: long
  bw.Write(Utils.GetHash(3567536618255688389, 8));
  bw.Write(Utils.GetHash("ID", "long"));
  // Reserves the slot, writes the value, seeks back to overwrite the slot with the end position,
  // and then returns to the end. E.g. a slot at offset 40 whose value ends at offset 52 is
  // rewritten from 40 to 52.
  position =bw.Position;
  bw.Write(position);
  bw.Write(ID); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
  bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
  position = bw.Position;
  bw.Write(position); 
  if (AbItems == null) bw.Write(-1);
  else
  {
   bw.Write(AbItems.Count);
   for (int q = 0; q < AbItems.Count; q++)
   {
    if (AbItems[q] == null) bw.Write(-1);
    else
    {
     if (AbItems[q].Static_ObjectID!=0)
     // статическая константа записывается только по ссылке
     {
      bw.Write(-2);
      bw.Write(AbItems[q].Static_ObjectID);
     }
     else
     {
      int hash = AbItems[q].HashID;
      bw.Write(hash);
      if (!bw.ContainSavedObject(hash))
      {
       bw.AddToSaveObject(hash);
       // Nested objects are also written in their version-safe form, so the AbItems reader
       // delegate can call DeserializeBinVersionSafe on them.
       AbItems[q].SerializeBinVersionSafe(bw);
      }
     }
    }
   }
  }
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(6756005437066959226, 2468577795889826115));
  bw.Write(Utils.GetHash("SkillType", "clSkillType"));
  position = bw.Position;
  bw.Write(position); 
  if (SkillType == null) bw.Write(-1);
  else
  {
   if (SkillType.Static_ObjectID!=0)
   // статическая константа записывается только по ссылке
   {
    bw.Write(-2);
    bw.Write(SkillType.Static_ObjectID);
   }
   else
   {
    int hash = SkillType.HashID;
    bw.Write(hash);
    if (!bw.ContainSavedObject(hash))
    {
     bw.AddToSaveObject(hash);
     SkillType.SerializeBinVersionSafe(bw);
    }
   }
  }
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(1621901861926843091, 1));
  bw.Write(Utils.GetHash("Theory", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(Theory); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(3567456901182840931, 1));
  bw.Write(Utils.GetHash("Practice", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(Practice); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(6197559083591416924, 4882531350087627612));
  bw.Write(Utils.GetHash("Visibility", "eVisibility"));
  position =bw.Position;
  bw.Write(position);
  bw.Write((int)Visibility); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(4107888856526520075, 1));
  bw.Write(Utils.GetHash("Interest", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(Interest); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(1389875666706844891, 1));
  bw.Write(Utils.GetHash("InterestProgress", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(InterestProgress); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(6503830652283689063, 1));
  bw.Write(Utils.GetHash("TheoryExp", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(TheoryExp); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(4666362004402061711, 1));
  bw.Write(Utils.GetHash("PracticeExp", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(PracticeExp); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(4324297567554936045, 1));
  bw.Write(Utils.GetHash("Possibility", "int"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(Possibility); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
  bw.Write(Utils.GetHash(2698571283397389189, 3));
  bw.Write(Utils.GetHash("StableDrop", "bool"));
  position =bw.Position;
  bw.Write(position);
  bw.Write(StableDrop); 
  newPosition =bw.Position;
  bw.Position = position;
  bw.Write(newPosition);
  bw.Position = newPosition;
 }
 // SerializeBinVersionSafe

 public override void DeserializeFromBinFile(string fileName)
 {
  // A missing file is ignored and leaves this object unchanged.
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

 public override void DeserializeBin(byte[] data)
 {
  using (GBufferReader br=new GBufferReader(data))
  {
   // Skips the class name that SerializeBin writes first; for nested objects, ClassCreator.Create
   // consumes the name instead.
   br.ReadString();
   DeserializeBin(br);
  }
 }

 public override void DeserializeBinZip(byte[] data)
 {
  byte[] expdata = Utils.DecompressData(data);
  using (GBufferReader br=new GBufferReader(expdata))
  {
   br.ReadString();
   DeserializeBin(br);
  }
 }

 /// <summary>
 /// Reads exactly what SerializeBin writes, minus the leading class name. Values are assigned
 /// through the properties, so each one fires its change callback.
 /// </summary>
 public override void DeserializeBin(GBufferReader br)
 {
  int hash=0;
  int count=0;
  ID = br.ReadInt64();
  count = br.ReadInt32();
  // -1 means a null list; any other count builds a new list that replaces the current one.
  if (count == -1) AbItems = null;
  else
  {
   AbItems = new List<clAbilityItem>();
   for (int q=0; q < count; q++)
   {
    hash = br.ReadInt32();
    if (hash==-1) AbItems.Add(null);
    else 
    if (hash==-2)
    {
    // статический объект в поиске
     long objID=br.ReadInt64();
     if ((objID!=0) && (ClassCreator.StaticObjects.ContainsKey(objID))) AbItems.Add((clAbilityItem)(ClassCreator.StaticObjects[objID])); else AbItems.Add(null);
    }
    else
    {
     // A hash already read by this reader reuses the same instance, so objects that were shared in
     // the source stay shared after loading.
     if (br.ContainReadObject(hash))
      AbItems.Add((clAbilityItem)br.GetReadObject(hash));
     else
     {
      clAbilityItem tempObj=ClassCreator.Create(br.ReadString()) as clAbilityItem;
      if (tempObj != null)
      {
       // Registered before its body is read, matching the writer, so back-references inside the
       // body resolve to this instance.
       br.AddToReadObject(hash, tempObj);
       tempObj.DeserializeBin(br);
      }
      AbItems.Add(tempObj);
     }
    }
   }
  }

  hash = br.ReadInt32();
  if (hash == -1) SkillType = null;
  else 
  if (hash==-2)
  {
   // статический объект в поиске
   long objID=br.ReadInt64();
   if ((objID!=0) && (ClassCreator.StaticObjects.ContainsKey(objID))) SkillType = (clSkillType)(ClassCreator.StaticObjects[objID]); else SkillType = null;
  }
  else
  {
   if (br.ContainReadObject(hash))
    SkillType = (clSkillType)br.GetReadObject(hash);
   else
   {
    SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
    if (SkillType != null)
    {
     br.AddToReadObject(hash, SkillType);
     SkillType.DeserializeBin(br);
    }
   }
  }
  Theory = br.ReadInt32();
  Practice = br.ReadInt32();
  Visibility = (eVisibility)br.ReadInt32();
  Interest = br.ReadInt32();
  InterestProgress = br.ReadInt32();
  TheoryExp = br.ReadInt32();
  PracticeExp = br.ReadInt32();
  Possibility = br.ReadInt32();
  StableDrop = br.ReadBool();

 }

 /// <summary>
 /// Expects the class name first and skips it without checking its value.
 /// </summary>
 public static clSkill DeserializeObject(byte[] data)
 {
  using (GBufferReader br=new GBufferReader(data))
  {
   br.ReadString();
   return DeserializeObject(br);
  }
 }

 public static clSkill DeserializeObject(GBufferReader br)
 {
  clSkill result=new clSkill();
  result.DeserializeBin(br);
  return result;
 }

 /// <summary>
 /// Reads the field count, then one field block per count. Any exception stops reading, is logged
 /// through Error.AddError and makes the result false; fields read before it keep their new values.
 /// </summary>
 public override bool DeserializeBinVersionSafe(GBufferReader br)
 {
  bool result=true;
  try
  {
int fieldCount = br.ReadInt32();
for (int i=0; i<fieldCount; i++)
 {
  DeserializeFieldVersionSafe(br);
 }
  }
  catch (Exception E)
  {
   result=false;
Error.AddError(E.Message, "");
  }
  return result;
 }

 /// <summary>
 /// Reads both keys and the end offset of one field, then tries the first key and after it the name
 /// key. A field matched by either key is read by its delegate, which leaves the reader just after
 /// the value. Only when neither key matches does the reader jump to the stored end offset, so
 /// fields this class has no reader for are passed over.
 /// </summary>
 void DeserializeFieldVersionSafe(GBufferReader br)
 {
  string hashFN = br.ReadString();
  string fieldName=br.ReadString();
  int nextField = br.ReadInt32();

  if (ReadField.ContainsKey(hashFN))
      ReadField[hashFN](br, this);
  else
  {
      // Logged even when the name-key lookup below succeeds.
      Error.AddError("DeserializeBinVersionSafe: HashID clSkill." + fieldName + " not found. Try load by hashName...", "");

      if (ReadField.ContainsKey(fieldName))
          ReadField[fieldName](br, this);
      else
      {
          Error.AddError("DeserializeBinVersionSafe: HashName clSkill." + fieldName + " not found. Goto next field.", "");
          br.Position = nextField;
      }
  }
 }

 public override void DeserializeFromBinFileVersionSafeZip(string fileName)
 {
  if (File.Exists(fileName))
  {
   // Decompresses and then reads as DeserializeBinVersionSafe(byte[]) does, skipping the class
   // name first.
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

 public override void DeserializeBinVersionSafe(byte[] data)
 {
  using (GBufferReader br=new GBufferReader(data))
  {
   br.ReadString();
   DeserializeBinVersionSafe(br);
  }
 }

 public override void DeserializeBinVersionSafeZip(byte[] data)
 {
  byte[] expdata = Utils.DecompressData(data);
  using (GBufferReader br=new GBufferReader(expdata))
  {
   br.ReadString();
   DeserializeBinVersionSafe(br);
  }
 }

 public static clSkill DeserializeObjectVersionSafe(byte[] data)
 {
  using (GBufferReader br=new GBufferReader(data))
  {
   br.ReadString();
   return DeserializeObjectVersionSafe(br);
  }
 }

 public static clSkill DeserializeObjectVersionSafe(GBufferReader br)
 {
  clSkill result=new clSkill();
  // The success flag is dropped, so a partly read skill is still returned.
  result.DeserializeBinVersionSafe(br);
  return result;
 }

 /// <summary>
 /// Counts how many items Save will write, giving a progress range. It counts one for the object's
 /// start and one for its end, and one per non-default value. AbItems adds one each for its start,
 /// its count and its end, plus one per entry, except that an object met for the first time
 /// recurses into its own count. E.g. a skill with only ID 5 set counts 1 + 1 + 1 = 3, matching
 /// Save's start item, ID item and end item.
 /// </summary>
 public override void CalcMaxSize(ProgressCalc pc)
 {
  pc.MaxValue++;
  if (ID != 0) pc.IncMax(1);
  if (AbItems!=null)
  {
   pc.IncMax(1);
   pc.IncMax(1); // count
   for (int q=0; q < AbItems.Count; q++)
   {
    if (AbItems[q]!=null)
    {
     if (AbItems[q].clAbilityItem_ObjectID!=0)
     {
      pc.IncMax(1);
     }
     else
     {
      // Uses the same static-ID test and the same GetHashCode repeat test as Save, so the count
      // follows what Save actually writes.
      if (!pc.ObjSet.Contains(AbItems[q].GetHashCode()))
      {
       pc.ObjSet.Add(AbItems[q].GetHashCode());
       AbItems[q].CalcMaxSize(pc);
      }
      else pc.IncMax(1);
     }
    }
    else pc.IncMax(1);
   }
   pc.IncMax(1);
  }

  if (SkillType!= null)
  {
   if (SkillType.clSkillType_ObjectID!=0)
   {
    pc.IncMax(1);
   }
   else
   {
    if (!pc.ObjSet.Contains(SkillType.GetHashCode()))
    {
     pc.ObjSet.Add(SkillType.GetHashCode());
     SkillType.CalcMaxSize(pc);
    }
    else pc.IncMax(1);
   }
  }

  if (Theory != 0) pc.IncMax(1); // int
  if (Practice != 0) pc.IncMax(1); // int
  if ((int)Visibility != 0u) pc.IncMax(1); // Enum
  if (Interest != 0) pc.IncMax(1); // int
  if (InterestProgress != 0) pc.IncMax(1); // int
  if (TheoryExp != 0) pc.IncMax(1); // int
  if (PracticeExp != 0) pc.IncMax(1); // int
  if (Possibility != 0) pc.IncMax(1); // int
  if (StableDrop != false) pc.IncMax(1); // bool
  pc.MaxValue++;
 }

 public override void Save(string fileName, ProgressCalc prg=null)
 {
  // The progress range is computed before anything is written, so it is complete when saving
  // starts.
  if (prg!=null) { CalcMaxSize(prg);}

  byte[] data = null;
  using (FileStringSaver fs=new FileStringSaver(prg))
  {
   // The whole text is built in memory and written in one call; the root is named clSkill and
   // tagged with its unsigned hash code.
   Save(fs, "clSkill","6E0227266F5434B8", ((uint)GetHashCode()).ToString(),"");
   data = fs.ToArray();
  }

  File.WriteAllBytes(fileName, data);
 }

 public override void SaveStr(string fileName, ProgressCalc prg=null)
 {
  if (prg!=null) { CalcMaxSize(prg);}

  // Hands the file name to FileStringSaver instead of writing the bytes here.
  using (FileStringSaver fs=new FileStringSaver(fileName, prg))
  {
   Save(fs, "clSkill","6E0227266F5434B8", ((uint)GetHashCode()).ToString(),"");
  }
 }

 /// <summary>
 /// Writes an 'O' start item, one 'P' item per value that differs from its default, nested blocks
 /// for objects, and an 'E' end item. Zero numbers, false and the zero Visibility value are left
 /// out entirely, so Load leaves those fields holding whatever values they had before.
 /// </summary>
 public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
 {
  // With an empty objID, as for list entries, the start item carries only the name, hash and key;
  // class and field IDs are added only for named fields and the root.
  if (objID != "")
   fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "6E0227266F5434B8", Hash=objHash, KeyValue=key, FieldID=objID});
  else
   fs.Write(new FSItem('O') {Name = objName, Hash=objHash, KeyValue=key});

//Serialize Properties
 if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldID="31826FA7165422C5", FieldType="Long", Value=ID.ToString()});


 if (AbItems!=null)
 {
  // A list block is a start item with type details, a Count item, one item or nested block per
  // entry, and an end item with the list's FieldID, which Load uses to find where the list stops.
  fs.Write(new FSItem('O') {Name = "AbItems", FieldID="1759FEC925AAF072", ListType="List", FieldType="Class", ClassID="3B59FE6DC544EA69", Hash=((uint)AbItems.GetHashCode()).ToString() });
  fs.Write(new FSItem('P') {Name = "Count", FieldType="Int", Value=AbItems.Count.ToString()});
  for (int q=0; q < AbItems.Count; q++)
  {
   if (AbItems[q]!=null)
   {
    // A static entry is written as its static ID only, and an object already written in this save
    // as its hash only. Any other object gets a full block, with its hash recorded before the
    // block so that inner references back to it write only the hash.
    if (AbItems[q].clAbilityItem_ObjectID!=0)
    {
     fs.Write(new FSItem('P') { Name = "AbItems["+q+"]", StaticID = AbItems[q].clAbilityItem_ObjectID.ToString()});
    }
    else
    {
     if (!fs.ObjSet.Contains(AbItems[q].GetHashCode()))
     {
      fs.ObjSet.Add(AbItems[q].GetHashCode());
      AbItems[q].Save(fs, "AbItems["+q+"]", "", ((uint)AbItems[q].GetHashCode()).ToString(), "");
     }
     else
     {
      fs.Write(new FSItem('P') { Name = "AbItems["+q+"]", Hash=((uint)AbItems[q].GetHashCode()).ToString()});
     }
    }

   }
   else
   fs.Write(new FSItem('P') { Name = "AbItems["+q+"]", Value="null"});
  }
  fs.Write(new FSItem('E') {Name = "AbItems", FieldID="1759FEC925AAF072" });

 }

  if (SkillType!=null)
  {
   if (SkillType.clSkillType_ObjectID!=0)
   {
    // A static SkillType is a single item holding its static ID; Load looks that ID up in
    // ClassCreator.StaticObjects.
    fs.Write(new FSItem('P') { Name = "SkillType", ClassID="2242266D206E0943", FieldType="Class", FieldID="5DC2272670FBD97A" ,StaticID = SkillType.clSkillType_ObjectID.ToString()});
   }
   else
   {
    if (!fs.ObjSet.Contains(SkillType.GetHashCode()))
    {
     fs.ObjSet.Add(SkillType.GetHashCode());
     SkillType.Save(fs, "SkillType","5DC2272670FBD97A",((uint)SkillType.GetHashCode()).ToString(),"");
    }
    else
    {
     fs.Write(new FSItem('P') { Name = "SkillType", Hash=((uint)SkillType.GetHashCode()).ToString(),  ClassID="2242266D206E0943", FieldType="Class", FieldID="5DC2272670FBD97A"});
    }
   }
  }

 if (Theory != 0) fs.Write(new FSItem('P') { Name = "Theory", FieldType="Int", FieldID="1682272674B1B2D3", Value=Theory.ToString()});
 if (Practice != 0) fs.Write(new FSItem('P') { Name = "Practice", FieldType="Int", FieldID="318227268284E063", Value=Practice.ToString()});
 if ((int)Visibility != 0u) fs.Write(new FSItem('P') { Name = "Visibility", FieldID="5602272683F63C5C", FieldType="Enum", ClassID="43C23C64E6AE735C", Value=Visibility.ToString()});
 if (Interest != 0) fs.Write(new FSItem('P') { Name = "Interest", FieldType="Int", FieldID="39022726860C7F0B", Value=Interest.ToString()});
 if (InterestProgress != 0) fs.Write(new FSItem('P') { Name = "InterestProgress", FieldType="Int", FieldID="1349D48E14054CDB", Value=InterestProgress.ToString()});
 if (TheoryExp != 0) fs.Write(new FSItem('P') { Name = "TheoryExp", FieldType="Int", FieldID="5A423F84FCAA9867", Value=TheoryExp.ToString()});
 if (PracticeExp != 0) fs.Write(new FSItem('P') { Name = "PracticeExp", FieldType="Int", FieldID="40C23F8501C3C18F", Value=PracticeExp.ToString()});
 if (Possibility != 0) fs.Write(new FSItem('P') { Name = "Possibility", FieldType="Int", FieldID="3C02FDBA01329CED", Value=Possibility.ToString()});
 if (StableDrop != false) fs.Write(new FSItem('P') { Name = "StableDrop", FieldType="Bool", FieldID="25734048DBF8AB85", Value=StableDrop.ToString()});

 // Closing item whose FieldID is objID, which is empty for list entries; Load stops reading this
 // object at the first 'E' it meets.
 fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
 }

 public override void Load(string fileName, ProgressCalc prg=null)
 {
  // A missing file does nothing.
  if (File.Exists(fileName))
  {
   byte[] data=File.ReadAllBytes(fileName);
   using (FileStringLoader fs=new FileStringLoader(data, prg))
   {
    Load(fs);
   }

  }
 }

 public override void LoadStr(string fileName, ProgressCalc prg=null)
 {
  if (File.Exists(fileName))
  {
   using (FileStringLoader fs=new FileStringLoader(fileName, prg))
   {
    Load(fs);
   }

  }
 }

 /// <summary>
 /// Reads items until this object's end item or the end of the file, routing each one by FieldID.
 /// Items with an unknown FieldID are passed over one at a time. A field whose FieldType or class
 /// does not match is skipped up to its own end item, so a field written with another type is
 /// dropped instead of misread.
 /// </summary>
 public override void Load(FileStringLoader sr)
 {
  while (!sr.EndFile)
  {
   FSItem fsItem=sr.Read();
   // Any end item ends this object, so nested lists and objects must consume their own end items
   // before control comes back here.
   if (fsItem.Mode=='E') return;
  switch (fsItem.FieldID)
  {
   case "31826FA7165422C5":
   {
    // ID: long
    FSItem tempItem = fsItem;
    // With the expected type the value is taken directly. Otherwise the reader moves forward to
    // the end item with this FieldID, or to the end of the file.
    if (fsItem.FieldType=="Long")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="31826FA7165422C5")) break;
     ID = tempItem.AsLong();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="31826FA7165422C5")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="31826FA7165422C5"))) && !sr.EndFile);
    }
    break;
   }
   case "1759FEC925AAF072":
   {
    // AbItems: List<clAbilityItem>
    FSItem tempItem = fsItem;
    // Only a list of the expected class is read; anything else falls through to the skip below.
    if ((fsItem.ListType == "List")&&(fsItem.FieldType == "Class") && (fsItem.ClassID =="3B59FE6DC544EA69"))
    { // список в новом формате
     tempItem = sr.Read();
     int lstCnt;
     // A Count value that does not parse gives 0, so the list stays empty and the skip below
     // consumes the entries. E.g. Count "2" makes a list of two nulls that the loop then fills by
     // index.
     int.TryParse(tempItem.Value, out lstCnt);
     AbItems = new List<clAbilityItem>(new clAbilityItem[lstCnt]);
     for (int fndx=0; fndx < lstCnt ; fndx++)
     {
      tempItem = sr.Read();
      // An early list end stops filling; the remaining slots stay null.
      if ((tempItem.Mode=='E')&&(tempItem.FieldID== "1759FEC925AAF072")) break;
      long objID = 0;
      uint hash = 0; 
      clAbilityItem cObj=null;
      // A static ID takes priority over the hash; an unknown static ID falls back to the hash
      // lookup.
      if (!string.IsNullOrEmpty(tempItem.StaticID) && tempItem.StaticID!="0") long.TryParse(tempItem.StaticID, out objID);
      if ((objID!=0) && (ClassCreator.StaticObjects.ContainsKey(objID)))
      {// если есть StaticID
       cObj = (clAbilityItem)ClassCreator.StaticObjects[objID];
      }
      else
      {// иначе - создать/загрузить
       if (!string.IsNullOrEmpty(tempItem.Hash) && tempItem.Hash!="0") uint.TryParse(tempItem.Hash, out hash);
       
       // проверить, может в Objects есть
       if ((hash!=0) && (sr.Exists(hash)))
       {
        cObj=(clAbilityItem)sr.Objects[hash];
       }
       else
       {
        // A 'P' item is only a reference (static, repeat or the null marker), so if it resolved to
        // nothing the slot stays null. A nested block is loaded into a new object, which is
        // registered under its hash before loading so that inner or later references to that hash
        // get this instance.
        if (tempItem.Mode!='P')
        {
         cObj = new clAbilityItem();
         if (hash!=0) sr.Objects[hash]=cObj;
         cObj.Load(sr);
        }
       }     
      } // создать/загрузить
      AbItems[fndx] = cObj;
     }
    }

    // Consumes items up to the list's own end item so the loop in Load does not take it for this
    // object's end; after an early break the end item has already been read and this is skipped.
    if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="1759FEC925AAF072")))
     do
      tempItem = sr.Read();
     while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="1759FEC925AAF072"))) && !sr.EndFile);
    break;
   }
   case "5DC2272670FBD97A":
   {
    // SkillType: clSkillType
    FSItem tempItem = fsItem;
    // Resolved the same way as a list entry: static ID, then a hash already loaded, then a nested
    // block; a mismatched header is skipped up to its end item.
    if ((fsItem.FieldType == "Class") && (fsItem.ClassID =="2242266D206E0943"))
    { // одиночка в новом формате
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="5DC2272670FBD97A")) break;
     long objID = 0;
     uint hash = 0; 
     clSkillType cObj=null;
     if (!string.IsNullOrEmpty(tempItem.StaticID) && tempItem.StaticID!="0") long.TryParse(tempItem.StaticID, out objID);
     if ((objID!=0) && (ClassCreator.StaticObjects.ContainsKey(objID)))
     {// если есть StaticID
      cObj = (clSkillType)ClassCreator.StaticObjects[objID];
     }
     else
     {// иначе - создать/загрузить
      if (!string.IsNullOrEmpty(tempItem.Hash) && tempItem.Hash!="0") uint.TryParse(tempItem.Hash, out hash);
      
      // проверить, может в Objects есть
      if ((hash!=0) && (sr.Exists(hash)))
      {
       cObj=(clSkillType)sr.Objects[hash];
      }
      else
      {
       if (tempItem.Mode!='P')
       {
        cObj = new clSkillType();
        if (hash!=0) sr.Objects[hash]=cObj;
        cObj.Load(sr);
       }
      }     
     } // создать/загрузить
     SkillType = cObj;
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="5DC2272670FBD97A")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="5DC2272670FBD97A"))) && !sr.EndFile);
    }
    break;
   }
   case "1682272674B1B2D3":
   {
    // Theory: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="1682272674B1B2D3")) break;
     Theory = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="1682272674B1B2D3")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="1682272674B1B2D3"))) && !sr.EndFile);
    }
    break;
   }
   case "318227268284E063":
   {
    // Practice: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="318227268284E063")) break;
     Practice = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="318227268284E063")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="318227268284E063"))) && !sr.EndFile);
    }
    break;
   }
   case "5602272683F63C5C":
   {
    // Visibility: eVisibility
    FSItem tempItem = fsItem;
    // Parsed by member name, matching Save's Visibility.ToString(). An empty value gives Hidden,
    // and text that does not parse gives the enum's zero value, because Enum.TryParse sets its
    // output to default on failure.
    if (fsItem.FieldType=="Enum" && fsItem.ClassID == "43C23C64E6AE735C")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="5602272683F63C5C")) break;
     eVisibility v=eVisibility.Hidden;
     if (!string.IsNullOrEmpty(tempItem.Value)) Enum.TryParse(tempItem.Value, out v);
     Visibility = v;
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="5602272683F63C5C")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="5602272683F63C5C"))) && !sr.EndFile);
    }
    break;
   }
   case "39022726860C7F0B":
   {
    // Interest: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="39022726860C7F0B")) break;
     Interest = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="39022726860C7F0B")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="39022726860C7F0B"))) && !sr.EndFile);
    }
    break;
   }
   case "1349D48E14054CDB":
   {
    // InterestProgress: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="1349D48E14054CDB")) break;
     InterestProgress = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="1349D48E14054CDB")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="1349D48E14054CDB"))) && !sr.EndFile);
    }
    break;
   }
   case "5A423F84FCAA9867":
   {
    // TheoryExp: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="5A423F84FCAA9867")) break;
     TheoryExp = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="5A423F84FCAA9867")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="5A423F84FCAA9867"))) && !sr.EndFile);
    }
    break;
   }
   case "40C23F8501C3C18F":
   {
    // PracticeExp: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="40C23F8501C3C18F")) break;
     PracticeExp = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="40C23F8501C3C18F")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="40C23F8501C3C18F"))) && !sr.EndFile);
    }
    break;
   }
   case "3C02FDBA01329CED":
   {
    // Possibility: int
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Int")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="3C02FDBA01329CED")) break;
     Possibility = tempItem.AsInt();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="3C02FDBA01329CED")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="3C02FDBA01329CED"))) && !sr.EndFile);
    }
    break;
   }
   case "25734048DBF8AB85":
   {
    // StableDrop: bool
    FSItem tempItem = fsItem;
    if (fsItem.FieldType=="Bool")
    {
     if ((tempItem.Mode=='E')&&(tempItem.FieldID=="25734048DBF8AB85")) break;
     StableDrop = tempItem.AsBool();
    }
    else
    {
     if ((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="25734048DBF8AB85")))
      do
       tempItem = sr.Read();
      while (((tempItem.Mode!='E')||((tempItem.Mode=='E')&& (tempItem.FieldID!="25734048DBF8AB85"))) && !sr.EndFile);
    }
    break;
   }
  } // switch
  } // while

 }

  /// <summary>
  /// Parses the text, takes its clSkill object and applies it only when it has at least one field;
  /// the parsed root is freed afterwards in every case.
  /// </summary>
  public override void LoadMod(string data)
  {

   using (GStringReader sr=new GStringReader(data))
   {
    if (sr.RootObject != null)
    {
     ReadItem readObj=sr.RootObject.ReadObject("clSkill");
     try
     {
      if 
      (
       (readObj != null)&&
        (readObj.Fields != null)&&
        (readObj.Fields.Count > 0)
      )
       LoadMod(readObj);
     }
     catch (Exception E)
     {
      throw E;
     }
     finally
     {
      sr.RootObject.Free();
     }

    }
   }

  } 

  public override void LoadMod(ReadItem sr)
  {
   // Patches this skill in place: only the fields named in the node change, and every other field
   // keeps its value.
   if (sr==null) return;
        
   long readObjID = 0;
   ReadItem tu;
   string staVal="";
   if (sr.Exists("ID")) {ID = sr.ReadInt64("ID");}

//Serialize List AbItems
   tu = sr.ReadObject("AbItems");
   // Entries are matched to existing items by static ID, and entries without a non-zero
   // StaticObjectID are ignored. A match is patched in place; an unmatched ID creates a new item,
   // appends it and registers it in both static tables so that later lookups by that ID find it.
   if (tu!=null)
   {
    foreach (KeyValuePair<string, ReadItem> readObj in tu.Fields)
    {
     long objID2 =  0;
     if (readObj.Value.Exists("StaticObjectID")) objID2 = readObj.Value.ReadInt64("StaticObjectID");

     if (objID2!=0)
     {
     // static object
      clAbilityItem obj2 = null;
      foreach (clAbilityItem sobj in AbItems)
      {
       if (sobj != null && sobj.Static_ObjectID == objID2) {obj2 = sobj; break;}
      }
      if (obj2!=null)
      { // узел репликации создан, надо его обновить
       obj2.LoadMod(readObj.Value);
      }
      else
      {
      // static object deleted in mod - create new
       if (sr.Exists("AbItems"))
       {
        obj2 = new clAbilityItem();
        obj2.LoadMod(readObj.Value);
        AbItems.Add(obj2);
        if (readObj.Value.Exists("StaticObjectID"))
        {
         obj2.clAbilityItem_ObjectID = readObj.Value.ReadInt64("StaticObjectID");
         ClassCreator.StaticObjects[obj2.clAbilityItem_ObjectID]=obj2;
         ClassCreator.AllStaticObjects[obj2.clAbilityItem_ObjectID]=obj2;
        }
       }
      }

     } 
    }
   }
//Serialize Class SkillType
   if (sr.Exists("SkillType"))
   {
    tu = sr.ReadObject("SkillType");
    if (tu!=null)
    if (tu.Exists("ValueID"))
    {
     // A ValueID switches SkillType to the object with that ID in AllStaticObjects; zero or an
     // unknown ID keeps the current reference.
     readObjID = tu.ReadInt64("ValueID");
     if ((readObjID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(readObjID))) SkillType = (clSkillType) ClassCreator.AllStaticObjects[readObjID];
    }
    else
    {
     // Without ValueID, the SkillType node is passed to the current SkillType.
     SkillType.LoadMod(tu);
    }
   }

   if (sr.Exists("Theory")) {Theory = sr.ReadInt32("Theory");}

   if (sr.Exists("Practice")) {Practice = sr.ReadInt32("Practice");}

   if (sr.Exists("Visibility")) 
   { 
    // Empty text gives Hidden; text that does not parse gives the enum's zero value.
    eVisibility _Visibility = eVisibility.Hidden;
    staVal = sr.ReadString("Visibility");
    if (!string.IsNullOrEmpty(staVal)) Enum.TryParse(staVal, out _Visibility);
    Visibility =_Visibility;
   }


   if (sr.Exists("Interest")) {Interest = sr.ReadInt32("Interest");}

   if (sr.Exists("InterestProgress")) {InterestProgress = sr.ReadInt32("InterestProgress");}

   if (sr.Exists("TheoryExp")) {TheoryExp = sr.ReadInt32("TheoryExp");}

   if (sr.Exists("PracticeExp")) {PracticeExp = sr.ReadInt32("PracticeExp");}

   if (sr.Exists("Possibility")) {Possibility = sr.ReadInt32("Possibility");}

   if (sr.Exists("StableDrop")) {StableDrop = sr.ReadBoolean("StableDrop");}

  }

  public override void InitMod(string data)
  {

   // Same parsing and freeing as LoadMod(string), but the node is applied through InitMod.
   using (GStringReader sr=new GStringReader(data))
   {
    if (sr.RootObject != null)
    {
     ReadItem readObj=sr.RootObject.ReadObject("clSkill");
     try
     {
      if 
      (
       (readObj != null)&&
        (readObj.Fields != null)&&
        (readObj.Fields.Count > 0)
      )
       InitMod(readObj);
     }
     catch (Exception E)
     {
      throw E;
     }
     finally
     {
      sr.RootObject.Free();
     }

    }
   }

  } 

  public override void InitMod(ReadItem sr)
  {
   // A narrower pass than LoadMod: it forwards InitMod only to existing ability items with a
   // matching static ID and may switch SkillType by ValueID. It creates no items and changes no
   // value fields.
   if (sr==null) return;
        
   long readObjID = 0;
   ReadItem tu;
//=== LoadModInit
//Serialize List AbItems
   tu = sr.ReadObject("AbItems");
   if (tu!=null)
   {
    foreach (KeyValuePair<string, ReadItem> readObj in tu.Fields)
    {
     long objID2 =  0;
     if (readObj.Value.Exists("StaticObjectID")) objID2 = readObj.Value.ReadInt64("StaticObjectID");

     if (objID2!=0)
     {
     // static object
      clAbilityItem obj2 = null;
      foreach (clAbilityItem sobj in AbItems)
      {
       if (sobj != null && sobj.Static_ObjectID == objID2) {obj2 = sobj; break;}
      }
      if (obj2!=null)
      { // узел репликации создан, надо его обновить
       obj2.InitMod(readObj.Value);
      }

     } 
    }
   }
   if (sr.Exists("SkillType"))
   {
    tu = sr.ReadObject("SkillType");
    if (tu!=null)
    if (tu.Exists("ValueID"))
    {
     readObjID = tu.ReadInt64("ValueID");
     if ((readObjID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(readObjID))) SkillType = (clSkillType) ClassCreator.AllStaticObjects[readObjID];
    }

   }

  }
 public override string Serialize(string tag_name)
 {
  // An empty tag name falls back to clSkill.
  if (tag_name=="") tag_name="clSkill";
  using (GStringWriter sw=new GStringWriter())
  {
   Serialize(sw, tag_name);
   return sw.ToString();
  }
 }

 /// <summary>
 /// Writes a ClassID field, which Deserialize checks before reading, then ID, the list, SkillType
 /// and the values. Unlike Save, zero values are written too, except for a zero Visibility.
 /// </summary>
 public override void Serialize(GStringWriter sw, string tag_name)
 {
  const long cnst_ClassID = 7926941340155524280;
  if (tag_name=="") tag_name="clSkill";
  if (sw==null) sw=new GStringWriter(); 
  sw.WriteObject(tag_name);
  sw.WriteField("ClassID", cnst_ClassID);

//Serialize Property ID: long
  sw.WriteField("ID", ID); 
//Serialize Property AbItems: List
  if (AbItems!=null)
  { 
   sw.WriteObject("AbItems");
   sw.WriteField("Count", AbItems.Count); 
   // Null entries write nothing, so Deserialize leaves their slots null. Static entries write an
   // ObjectID; other entries write a Hash and, the first time this writer meets them, their full
   // object under the tag AbItems[q].
   for (int q=0; q < AbItems.Count; q++)
   {
    if (AbItems[q]!=null)
    {
     if (AbItems[q].clAbilityItem_ObjectID!=0)
     {
      sw.WriteField("AbItems["+q+"].ObjectID",AbItems[q].clAbilityItem_ObjectID);
     }
     else
     {
      sw.WriteField("AbItems["+q+"].Hash",AbItems[q].GetHashCode());
      if (!sw.ObjSet.Contains(AbItems[q].GetHashCode()))
      {
       AbItems[q].Serialize(sw, "AbItems["+q+"]");
       sw.ObjSet.Add(AbItems[q].GetHashCode());
      }
     }

    }
   }
   sw.WriteEndObject("AbItems"); 
  }

//Serialize Property SkillType: clSkillType
  if (SkillType!=null)
  {
   if (SkillType.clSkillType_ObjectID!=0)
   {
    sw.WriteField("SkillType.ObjectID", SkillType.clSkillType_ObjectID);
   }
   else
   {
    sw.WriteField("SkillType.Hash",SkillType.GetHashCode());
    if (!sw.ObjSet.Contains(SkillType.GetHashCode()))
    {
     SkillType.Serialize(sw, "SkillType");
     sw.ObjSet.Add(SkillType.GetHashCode());
    }
   }
  }
  sw.WriteField("Theory", Theory); 
  sw.WriteField("Practice", Practice); 
  if ((int)Visibility != 0u) sw.WriteField("Visibility", Visibility.ToString()); 
  sw.WriteField("Interest", Interest); 
  sw.WriteField("InterestProgress", InterestProgress); 
  sw.WriteField("TheoryExp", TheoryExp); 
  sw.WriteField("PracticeExp", PracticeExp); 
  sw.WriteField("Possibility", Possibility); 
  sw.WriteField("StableDrop", StableDrop,false); 

  sw.WriteEndObject(tag_name);
 } // Serialize class

 /// <summary>
 /// Returns null when the tag is missing or has no fields. A ClassID that differs from this class's
 /// still returns the new skill, unread and holding default values.
 /// </summary>
 public static clSkill Deserialize(string data, string tag_name, bool isStatic = false)
 {
  if (tag_name=="") tag_name="clSkill";
  using (GStringReader sr=new GStringReader(data))
  {
   if (sr.RootObject != null)
   {
    ReadItem readObj=sr.RootObject.ReadObject(tag_name);
    try
    {
     if 
     (
      (readObj != null)&&
      (readObj.Fields != null)&&
      (readObj.Fields.Count > 0)
     )
     {
      clSkill result=new clSkill();
      long cnst_ClassID = readObj.ReadInt64("ClassID");
      if (cnst_ClassID == 7926941340155524280)
      // если класс опознан
      result.Deserialize(readObj, isStatic);
      return result;
     }
    }
    catch (Exception E)
    {
     throw E;
    }
    finally
    {
     sr.RootObject.Free();
    }

   }
  }
  return null;
 }

 public override void Deserialize(ReadItem sr, bool isStatic = false)
 {
  // Starts from an empty list and a null SkillType, so absent entries do not keep old references;
  // the value fields below are read unconditionally.
  AbItems = new List<clAbilityItem>();
  SkillType = null;
  if (sr != null)
  {
   int hash=0;
   long readObjID = 0;
   ReadItem tu;
   string staVal="";
   // With isStatic, the stored static ID is adopted and this object is registered in
   // AllStaticObjects, unless that ID is already registered, in which case the first object stays.
   if (sr.Exists("StaticObjectID") & isStatic)
   { // статический объект
    clSkill_ObjectID = sr.ReadInt64("StaticObjectID");
    if ((clSkill_ObjectID != 0)&&(!ClassCreator.AllStaticObjects.ContainsKey(clSkill_ObjectID))) ClassCreator.AllStaticObjects[clSkill_ObjectID]=this;
   }
   ID = sr.ReadInt64("ID"); 
   tu=sr.ReadObject("AbItems");
   if (tu!=null)
   {
    int cnt=tu.ReadInt32("Count");
    // Sized from Count and filled by index, so entries that are skipped or unresolved remain null.
    AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
    for (int q=0; q < cnt; q++)
    {
     if (tu.Exists("AbItems["+q+"].ObjectID"))
     {
      readObjID = tu.ReadInt64("AbItems["+q+"].ObjectID");
      if ((readObjID != 0) && (ClassCreator.StaticObjects.ContainsKey(readObjID))) AbItems[q] = (clAbilityItem) ClassCreator.StaticObjects[readObjID];
     }
     else
     {
      // A repeated hash reuses the object read earlier by this reader. Otherwise a new item is
      // read from the AbItems[q] block and registered under its hash only after it has been fully
      // read.
      if ((tu.Exists("AbItems["+q+"]"))||(tu.Exists("AbItems["+q+"].Hash")))
      {
       hash = tu.ReadInt32("AbItems["+q+"].Hash");
       if ((hash != 0)&&(tu.StringReader.Exists(hash)))
       {
        AbItems[q] = (clAbilityItem) tu.StringReader.Objects[hash];
       }
       else
       {
        AbItems[q] = new clAbilityItem();
        ReadItem objItem=tu.ReadObject("AbItems["+q+"]");
        AbItems[q].Deserialize(objItem, isStatic);

        if (hash != 0) tu.StringReader.Objects[hash]=AbItems[q];
       }
      }
     }
    }
   }

   if (sr.Exists("SkillType.ObjectID"))
   {
    readObjID = sr.ReadInt64("SkillType.ObjectID");
    if ((readObjID != 0) && (ClassCreator.StaticObjects.ContainsKey(readObjID))) SkillType = (clSkillType) ClassCreator.StaticObjects[readObjID];
   }
   else
   {
    if ((sr.Exists("SkillType"))||(sr.Exists("SkillType.Hash")))
    {
     hash = sr.ReadInt32("SkillType.Hash");
     // Same rule as the list entries: reuse by hash, or read a new SkillType and register it
     // afterwards.
     if ((hash != 0)&&(sr.StringReader.Exists(hash)))
     {
      SkillType =(clSkillType)sr.StringReader.Objects[hash];
     }
     else
     {
      SkillType = new clSkillType();
      ReadItem objItem=sr.ReadObject("SkillType");
      SkillType.Deserialize(objItem, isStatic);

      if (hash != 0) sr.StringReader.Objects[hash]=SkillType;
     }
    }
   }
   Theory = sr.ReadInt32("Theory"); 
   Practice = sr.ReadInt32("Practice"); 
   // A missing or empty Visibility gives Hidden.
   eVisibility tmp_Visibility=eVisibility.Hidden;
   staVal = sr.ReadString("Visibility");
   if (!string.IsNullOrEmpty(staVal)) Enum.TryParse(staVal, out tmp_Visibility);
   Visibility = tmp_Visibility;
   Interest = sr.ReadInt32("Interest"); 
   InterestProgress = sr.ReadInt32("InterestProgress"); 
   TheoryExp = sr.ReadInt32("TheoryExp"); 
   PracticeExp = sr.ReadInt32("PracticeExp"); 
   Possibility = sr.ReadInt32("Possibility"); 
   StableDrop = sr.ReadBoolean("StableDrop"); 

  }

 }

}
} /* namespace LogicEngine */


#pragma warning restore CS0162,CS0164,CS0414,CS0168,CS0219,CS1570,CS1573,CS1574,CS1587,CS1591
