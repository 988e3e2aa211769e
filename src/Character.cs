/*
 * Holds a game character's links to its party, inventory, stat and skill systems, dress item,
 * face, gender, home location and a list of origins, and persists that object graph in four
 * formats: a plain binary stream, a field-tagged binary stream, an item stream written by
 * FileStringSaver, and a keyed text tree read back through ReadItem. Every format writes shared
 * objects with a nonzero static ID only as that ID, writes other objects once, and refers back to
 * them by hash after that. Each reader rebuilds those links through ClassCreator.StaticObjects or
 * the reader's own table of objects already read. The mod readers, LoadMod and InitMod, patch an
 * existing character in place instead of rebuilding it. A stream must be read by the reader that
 * matches its writer, because the formats differ in layout and in where the leading class name is
 * consumed.
 */
using System;
using System.Collections.Generic;



namespace LogicEngine
{
/// <summary>
/// Character keeps no stat values of its own. The stat and skill accessors delegate to the attached
/// StatSystem and SkillSystem objects, so those systems must be attached before any of the
/// accessors is used.
/// </summary>
public class Character : IHaveInventory, IHaveStats, IPartyMember, ISerializeBin
{
 /// <summary>
 /// Wraps the public s_Party field, so setting either one changes the value that the binary and
 /// text serializers write.
 /// </summary>
 public Party Party { get { return s_Party; } set { s_Party = value; } }
 /// <summary>
 /// Wraps the public s_Inventory field in the same way as Party. The serializers read and write the
 /// field directly, not this property.
 /// </summary>
 public Inventory Inventory { get { return s_Inventory; } set { s_Inventory = value; } }
 /// <summary>
 /// Builds a new list on each call that holds only Dress, or nothing when Dress is null. Callers
 /// may change the returned list without affecting the character.
 /// </summary>
 public List<clItem> GetItems() { List<clItem> items = new List<clItem>(); if (Dress != null) items.Add(Dress); return items; }
 /// <summary>
 /// Each stat property reads or writes one entry of StatSystem, keyed by a parameter from
 /// GameData.StatParameters_Obj. A null StatSystem therefore makes every one of these properties
 /// throw NullReferenceException.
 /// </summary>
 public int Health { get { return GetStatValue(GameData.StatParameters_Obj.Health); } set { SetStatValue(GameData.StatParameters_Obj.Health, value); } }
 public int Energy { get { return GetStatValue(GameData.StatParameters_Obj.Energy); } set { SetStatValue(GameData.StatParameters_Obj.Energy, value); } }
 public int Attack { get { return GetStatValue(GameData.StatParameters_Obj.Attack); } set { SetStatValue(GameData.StatParameters_Obj.Attack, value); } }
 public int Defense { get { return GetStatValue(GameData.StatParameters_Obj.Defense); } set { SetStatValue(GameData.StatParameters_Obj.Defense, value); } }
 public int MovePoints { get { return GetStatValue(GameData.StatParameters_Obj.MovePoints); } set { SetStatValue(GameData.StatParameters_Obj.MovePoints, value); } }
 public int Capacity { get { return GetStatValue(GameData.StatParameters_Obj.Capacity); } set { SetStatValue(GameData.StatParameters_Obj.Capacity, value); } }
 public int Loyalty { get { return GetStatValue(GameData.StatParameters_Obj.Loyalty); } set { SetStatValue(GameData.StatParameters_Obj.Loyalty, value); } }
 /// <summary>
 /// Forwards straight to StatSystem. Any parameter type works here, not only the seven that have
 /// properties above.
 /// </summary>
 public int GetStatValue(ParameterType type) { return StatSystem.GetStatValue(type); }
 public void SetStatValue(ParameterType type, int value) { StatSystem.SetStatValue(type, value); }
 /// <summary>
 /// Skill lookups go through SkillSystem with no null check, so SkillSystem must be set first.
 /// </summary>
 public int GetSkillValue(clSkillType type) { return SkillSystem.GetSkillValue(type); }
 public Skill GetSkill(clSkillType type) { return SkillSystem.GetSkill(type); }
 public string EditorObjectName { get; set; } //Только для редактора. Имя редактируемого объекта
 public Character PrototypeObject = null;

/// <summary>
/// A nonzero value marks this character as a registered static object. Static_ObjectID exposes it,
/// and Deserialize sets it only when isStatic is true.
/// </summary>
public long Character_ObjectID = 0;  public long Static_ObjectID { get { return  Character_ObjectID; } }


/// <summary>
/// Runs once from the parameterless constructor with the new instance. The copy constructor does
/// not raise it, so clones and copies made with new Character(other) are not announced.
/// </summary>
static public Action<Character>  OnObjectCreated;

//---Property

public Party s_Party = null;
public Inventory s_Inventory = null;
/// <summary>
/// The target of every stat get and set on this class. The serializers may replace it with a shared
/// static instance, and stat changes made through the properties then affect every holder of that
/// instance.
/// </summary>
public StatSystem StatSystem = null;
public SkillSystem SkillSystem = null;
/// <summary>
/// The only item GetItems reports. A static dress is serialized as an ID, so the same dress object
/// can be held by several characters.
/// </summary>
public clItem Dress = null;
public clFace Face = null;
public clGender Gender = null;
public clLocation HomeLocation = null;
/// <summary>
/// Starts as an empty list. Every serializer writes a null list differently from an empty one: -1
/// instead of a count in binary, and no Origin block in the text formats.
/// </summary>
public List<clOrigin> Origin = new List<clOrigin>();

/// <summary>
/// The signature shared by the version-safe field readers. Each one reads a single field's payload
/// from the reader and assigns it to the given character.
/// </summary>
private delegate void DReadCharacterField(GBufferReader br, Character obj);

/// <summary>
/// Maps both a field's hashed ID and its hashed name to the same reader.
/// DeserializeFieldVersionSafe can then still find a field after one of the two keys has changed.
/// </summary>
private static Dictionary<string, DReadCharacterField> ReadField = new Dictionary<string, DReadCharacterField>();

/// <summary>
/// Zero means that no hash has been assigned yet. The parameterless constructor assigns one, but
/// the copy constructor leaves it at zero.
/// </summary>
private int hashID;
/// <summary>
/// Object identity for hashing is the assigned HashID, not a value computed from the fields. The
/// ObjSet de-duplication in CalcMaxSize, Save and Serialize depends on this.
/// </summary>
public override int GetHashCode() { return HashID; }
/// <summary>
/// Lazily assigns ClassCreator.NewHash when the field is still zero, which happens for objects
/// built by the copy constructor. Interlocked.Exchange makes the store atomic, but two threads that
/// both see zero may each store a different hash, and the last store wins.
/// </summary>
public int HashID { get { if (hashID == 0)  System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }

/// <summary>
/// Fills ReadField once per type. Every field gets two keys, GetHash of its name and type text and
/// GetHash of two fixed longs, and these match the two hash values that SerializeBinVersionSafe
/// writes before each field.
/// </summary>
static Character()
{
//---Property
 ReadField[Utils.GetHash("s_Party", "Party")] = ReadField[Utils.GetHash(6276820843423480967L, 3106272860860454435L)] = (br, obj) => { int s_PartySaveFlag = 0; s_PartySaveFlag = br.ReadInt32(); if (s_PartySaveFlag == -1) obj.s_Party = null; else if (s_PartySaveFlag == -2) { long s_PartyID = br.ReadInt64(); if (s_PartyID != 0 && ClassCreator.StaticObjects.ContainsKey(s_PartyID)) obj.s_Party = (Party)ClassCreator.StaticObjects[s_PartyID]; else obj.s_Party = null; } else if (br.ContainReadObject(s_PartySaveFlag)) obj.s_Party = (Party)br.GetReadObject(s_PartySaveFlag); else { obj.s_Party = ClassCreator.Create(br.ReadString()) as Party; if (obj.s_Party != null) { br.AddToReadObject(s_PartySaveFlag, obj.s_Party); obj.s_Party.DeserializeBinVersionSafe(br); } } };

 // Every handler reads an int flag first. -1 means null. -2 is followed by a long static ID,
 // looked up in ClassCreator.StaticObjects, with null when the ID is zero or unknown. A flag
 // already seen by this reader reuses the object read earlier. Any other flag is followed by a
 // class name: ClassCreator.Create builds the object, the object is registered under the flag
 // before its own fields are read so that back-references resolve, and it is then filled by
 // DeserializeBinVersionSafe.
 ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(3682749746772424434L, 2818045275950947232L)] = (br, obj) => { int s_InventorySaveFlag = 0; s_InventorySaveFlag = br.ReadInt32(); if (s_InventorySaveFlag == -1) obj.s_Inventory = null; else if (s_InventorySaveFlag == -2) { long s_InventoryID = br.ReadInt64(); if (s_InventoryID != 0 && ClassCreator.StaticObjects.ContainsKey(s_InventoryID)) obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[s_InventoryID]; else obj.s_Inventory = null; } else if (br.ContainReadObject(s_InventorySaveFlag)) obj.s_Inventory = (Inventory)br.GetReadObject(s_InventorySaveFlag); else { obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory; if (obj.s_Inventory != null) { br.AddToReadObject(s_InventorySaveFlag, obj.s_Inventory); obj.s_Inventory.DeserializeBinVersionSafe(br); } } };

 // Like the other handlers, this one assigns through `as`, so a created object of an unexpected
 // type becomes null rather than throwing.
 ReadField[Utils.GetHash("StatSystem", "StatSystem")] = ReadField[Utils.GetHash(800510711284860418L, 8582729880192906688L)] = (br, obj) => { int StatSystemSaveFlag = 0; StatSystemSaveFlag = br.ReadInt32(); if (StatSystemSaveFlag == -1) obj.StatSystem = null; else if (StatSystemSaveFlag == -2) { long StatSystemID = br.ReadInt64(); if (StatSystemID != 0 && ClassCreator.StaticObjects.ContainsKey(StatSystemID)) obj.StatSystem = (StatSystem)ClassCreator.StaticObjects[StatSystemID]; else obj.StatSystem = null; } else if (br.ContainReadObject(StatSystemSaveFlag)) obj.StatSystem = (StatSystem)br.GetReadObject(StatSystemSaveFlag); else { obj.StatSystem = ClassCreator.Create(br.ReadString()) as StatSystem; if (obj.StatSystem != null) { br.AddToReadObject(StatSystemSaveFlag, obj.StatSystem); obj.StatSystem.DeserializeBinVersionSafe(br); } } };

 ReadField[Utils.GetHash("SkillSystem", "SkillSystem")] = ReadField[Utils.GetHash(8294539021012363863L, 5988690644129692901L)] = (br, obj) => { int SkillSystemSaveFlag = 0; SkillSystemSaveFlag = br.ReadInt32(); if (SkillSystemSaveFlag == -1) obj.SkillSystem = null; else if (SkillSystemSaveFlag == -2) { long SkillSystemID = br.ReadInt64(); if (SkillSystemID != 0 && ClassCreator.StaticObjects.ContainsKey(SkillSystemID)) obj.SkillSystem = (SkillSystem)ClassCreator.StaticObjects[SkillSystemID]; else obj.SkillSystem = null; } else if (br.ContainReadObject(SkillSystemSaveFlag)) obj.SkillSystem = (SkillSystem)br.GetReadObject(SkillSystemSaveFlag); else { obj.SkillSystem = ClassCreator.Create(br.ReadString()) as SkillSystem; if (obj.SkillSystem != null) { br.AddToReadObject(SkillSystemSaveFlag, obj.SkillSystem); obj.SkillSystem.DeserializeBinVersionSafe(br); } } };

 // Same flag scheme as the other handlers. Because of the reader's object table, a dress that
 // occurs twice in one stream is rebuilt once and shared.
 ReadField[Utils.GetHash("Dress", "clItem")] = ReadField[Utils.GetHash(7718046335039496576L, 6521831278073530071L)] = (br, obj) => { int DressSaveFlag = 0; DressSaveFlag = br.ReadInt32(); if (DressSaveFlag == -1) obj.Dress = null; else if (DressSaveFlag == -2) { long DressID = br.ReadInt64(); if (DressID != 0 && ClassCreator.StaticObjects.ContainsKey(DressID)) obj.Dress = (clItem)ClassCreator.StaticObjects[DressID]; else obj.Dress = null; } else if (br.ContainReadObject(DressSaveFlag)) obj.Dress = (clItem)br.GetReadObject(DressSaveFlag); else { obj.Dress = ClassCreator.Create(br.ReadString()) as clItem; if (obj.Dress != null) { br.AddToReadObject(DressSaveFlag, obj.Dress); obj.Dress.DeserializeBinVersionSafe(br); } } };

 ReadField[Utils.GetHash("Face", "clFace")] = ReadField[Utils.GetHash(6853355246681908292L, 415221420086872726L)] = (br, obj) => { int FaceSaveFlag = 0; FaceSaveFlag = br.ReadInt32(); if (FaceSaveFlag == -1) obj.Face = null; else if (FaceSaveFlag == -2) { long FaceID = br.ReadInt64(); if (FaceID != 0 && ClassCreator.StaticObjects.ContainsKey(FaceID)) obj.Face = (clFace)ClassCreator.StaticObjects[FaceID]; else obj.Face = null; } else if (br.ContainReadObject(FaceSaveFlag)) obj.Face = (clFace)br.GetReadObject(FaceSaveFlag); else { obj.Face = ClassCreator.Create(br.ReadString()) as clFace; if (obj.Face != null) { br.AddToReadObject(FaceSaveFlag, obj.Face); obj.Face.DeserializeBinVersionSafe(br); } } };

 ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(2241669271254525704L, 8179155949651958877L)] = (br, obj) => { int GenderSaveFlag = 0; GenderSaveFlag = br.ReadInt32(); if (GenderSaveFlag == -1) obj.Gender = null; else if (GenderSaveFlag == -2) { long GenderID = br.ReadInt64(); if (GenderID != 0 && ClassCreator.StaticObjects.ContainsKey(GenderID)) obj.Gender = (clGender)ClassCreator.StaticObjects[GenderID]; else obj.Gender = null; } else if (br.ContainReadObject(GenderSaveFlag)) obj.Gender = (clGender)br.GetReadObject(GenderSaveFlag); else { obj.Gender = ClassCreator.Create(br.ReadString()) as clGender; if (obj.Gender != null) { br.AddToReadObject(GenderSaveFlag, obj.Gender); obj.Gender.DeserializeBinVersionSafe(br); } } };

 ReadField[Utils.GetHash("HomeLocation", "clLocation")] = ReadField[Utils.GetHash(224056696292043212L, 8233199136616433080L)] = (br, obj) => { int HomeLocationSaveFlag = 0; HomeLocationSaveFlag = br.ReadInt32(); if (HomeLocationSaveFlag == -1) obj.HomeLocation = null; else if (HomeLocationSaveFlag == -2) { long HomeLocationID = br.ReadInt64(); if (HomeLocationID != 0 && ClassCreator.StaticObjects.ContainsKey(HomeLocationID)) obj.HomeLocation = (clLocation)ClassCreator.StaticObjects[HomeLocationID]; else obj.HomeLocation = null; } else if (br.ContainReadObject(HomeLocationSaveFlag)) obj.HomeLocation = (clLocation)br.GetReadObject(HomeLocationSaveFlag); else { obj.HomeLocation = ClassCreator.Create(br.ReadString()) as clLocation; if (obj.HomeLocation != null) { br.AddToReadObject(HomeLocationSaveFlag, obj.HomeLocation); obj.HomeLocation.DeserializeBinVersionSafe(br); } } };

 // The list handler reads a count first, where -1 means a null list. For example, a count of 2
 // followed by the flags -1 and -2 with ID 7 gives a list holding null and then StaticObjects[7]
 // if that ID is registered, or two nulls if it is not. Elements whose class cannot be created are
 // still added, as null.
 ReadField[Utils.GetHash("Origin", "List<clOrigin>")] = ReadField[Utils.GetHash(224056787358772368L, 4792503388979565018L)] = (br, obj) => { int OriginSaveFlag = 0; int OriginCount = br.ReadInt32(); if (OriginCount == -1) obj.Origin = null; else { obj.Origin = new List<clOrigin>(); for (int i = 0; i < OriginCount; i++){ OriginSaveFlag = br.ReadInt32(); if (OriginSaveFlag == -1) obj.Origin.Add(null); else if (OriginSaveFlag == -2) { long OriginID = br.ReadInt64(); if (OriginID != 0 && ClassCreator.StaticObjects.ContainsKey(OriginID)) obj.Origin.Add((clOrigin)ClassCreator.StaticObjects[OriginID]); else obj.Origin.Add(null); } else if (br.ContainReadObject(OriginSaveFlag)) obj.Origin.Add((clOrigin)br.GetReadObject(OriginSaveFlag)); else { clOrigin e = ClassCreator.Create(br.ReadString()) as clOrigin; if (e != null) { br.AddToReadObject(OriginSaveFlag, e); e.DeserializeBinVersionSafe(br); } obj.Origin.Add(e); } } } };

}



        /// <summary>
        /// The parameterless path used by every deserializer and loader. It assigns the hash and
        /// then announces the instance, so OnObjectCreated handlers see an object with all
        /// reference fields still at their defaults.
        /// </summary>
        public Character()
 {
  hashID = ClassCreator.NewHash;
  // A handler that throws here propagates out of the constructor, and the object is never
  // returned.
  if(OnObjectCreated != null) OnObjectCreated(this);
  }


  public virtual void GetFieldList(List<object> list, bool goInDeep = false)
{
}

  public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
{
}

         ~Character()
{
}

 /// <summary>
 /// A shallow copy. Every reference, including the Origin list object itself, is shared with obj,
 /// so adding to one character's Origin changes the other's. The hash, Character_ObjectID and
 /// PrototypeObject are not copied. A null argument leaves this object unchanged.
 /// </summary>
 public void CopyFrom(Character obj)
 {
  if(obj == null) return;
//---Property
  s_Party = obj.s_Party;
  s_Inventory = obj.s_Inventory;
  StatSystem = obj.StatSystem;
  SkillSystem = obj.SkillSystem;
  Dress = obj.Dress;
  Face = obj.Face;
  Gender = obj.Gender;
  HomeLocation = obj.HomeLocation;
  // The list is assigned by reference, not duplicated.
  Origin = obj.Origin;
}

 /// <summary>
 /// A deep copy with exceptions. A referenced object whose Static_ObjectID is a key in
 /// ClassCreator.StaticObjects is shared, and any other object is duplicated through its own copy
 /// constructor. This constructor does not chain to the parameterless one, so hashID stays zero
 /// until HashID first assigns it, and OnObjectCreated is not raised.
 /// </summary>
 public Character(Character obj)
 {
  // With a null source, every field keeps its initializer, so Origin is an empty list and the rest
  // are null.
  if(obj == null) return;
//---Property
 if (obj.s_Party != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.s_Party.Static_ObjectID)) { s_Party = obj.s_Party; } else { s_Party = new Party(obj.s_Party); } } else s_Party = null; 
 // Same rule as the party above: a null source field copies as null, a registered static object is
 // shared, and anything else gets a fresh copy.
 if (obj.s_Inventory != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID)) { s_Inventory = obj.s_Inventory; } else { s_Inventory = new Inventory(obj.s_Inventory); } } else s_Inventory = null; 
 if (obj.StatSystem != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.StatSystem.Static_ObjectID)) { StatSystem = obj.StatSystem; } else { StatSystem = new StatSystem(obj.StatSystem); } } else StatSystem = null; 
 if (obj.SkillSystem != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.SkillSystem.Static_ObjectID)) { SkillSystem = obj.SkillSystem; } else { SkillSystem = new SkillSystem(obj.SkillSystem); } } else SkillSystem = null; 
 if (obj.Dress != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.Dress.Static_ObjectID)) { Dress = obj.Dress; } else { Dress = new clItem(obj.Dress); } } else Dress = null; 
 if (obj.Face != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.Face.Static_ObjectID)) { Face = obj.Face; } else { Face = new clFace(obj.Face); } } else Face = null; 
 if (obj.Gender != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID)) { Gender = obj.Gender; } else { Gender = new clGender(obj.Gender); } } else Gender = null; 
 if (obj.HomeLocation != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.HomeLocation.Static_ObjectID)) { HomeLocation = obj.HomeLocation; } else { HomeLocation = new clLocation(obj.HomeLocation); } } else HomeLocation = null; 
 // Builds a new list of the same length. Null slots stay null, registered static elements are
 // shared, and other elements are copied. For example, [static A, null, B] becomes [A, null, copy
 // of B].
 if (obj.Origin != null) { Origin = new List<clOrigin>(); for (int i = 0; i < obj.Origin.Count; i++) { if (obj.Origin[i] != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.Origin[i].Static_ObjectID)) { Origin.Add(obj.Origin[i]); } else { Origin.Add(new clOrigin(obj.Origin[i])); } } else Origin.Add(null); } } else Origin = null; 

  }

 /// <summary>
 /// Calls Clear on every referenced object in turn, so all eight reference fields must be non-null,
 /// and a shared static object is cleared for every character that holds it. Only Origin is checked
 /// for null. Its list is emptied, while the field references themselves are kept.
 /// </summary>
 public void Clear()
 {
//---Property

                s_Party.Clear();
s_Inventory.Clear();
StatSystem.Clear();
SkillSystem.Clear();
Dress.Clear();
Face.Clear();
Gender.Clear();
HomeLocation.Clear();
if(Origin != null)
{
Origin.Clear();
}
}

 /// <summary>
 /// Returns a deep copy through the copy constructor, which shares registered static objects and
 /// duplicates everything else.
 /// </summary>
 public Character Clone()
 {
  return new Character(this);
}

      /// <summary>
      /// Writes the plain binary form uncompressed. DeserializeFromBinFile reads it back.
      /// </summary>
      public void SerializeToBinFile(string fileName)
{
 System.IO.File.WriteAllBytes(fileName, SerializeBin());
}

/// <summary>
/// Writes the same bytes as SerializeToBinFile, passed through Utils.CompressData. Only
/// DeserializeFromBinFileZip can read the result.
/// </summary>
public void SerializeToBinFileZip(string fileName)
{
 System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
}

/// <summary>
/// Creates a fresh writer for each call, so its table of saved hashes starts empty and each
/// non-static object reachable from this character is written in full exactly once.
/// </summary>
public byte[] SerializeBin()
{
using(GBufferWriter bw = new GBufferWriter())
{
 SerializeBin(bw);
 return bw.ToArray();
}
}

/// <summary>
/// Same as SerializeBin, with the buffer compressed before it is returned. DeserializeBinZip
/// reverses it.
/// </summary>
public byte[] SerializeBinZip()
{
using(GBufferWriter bw = new GBufferWriter())
{
 SerializeBin(bw);
 return Utils.CompressData(bw.ToArray());
}
}

/// <summary>
/// Writes the class name and then each field in a fixed order: party, inventory, stats, skills,
/// dress, face, gender, home location, origins. DeserializeBin has no field tags and reads in the
/// same order, so the two methods must change together.
/// </summary>
public void SerializeBin(GBufferWriter bw)
{
 // The leading name is what the byte-array readers skip with ReadString, and what a parent's
 // reader passes to ClassCreator.Create when this object is nested.
 bw.Write("Character");
//---Property
 if (s_Party == null) bw.Write(-1); else if (s_Party.Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_Party.Static_ObjectID); } else { int s_PartyHash = s_Party.HashID; bw.Write(s_PartyHash); if (!bw.ContainSavedObject(s_PartyHash)) { bw.AddToSaveObject(s_PartyHash); s_Party.SerializeBin(bw); } }
 // Every reference field follows the same scheme: -1 for null, -2 plus the long static ID for a
 // static object, otherwise the object's int HashID, followed by the full nested object only when
 // this writer has not saved that hash yet.
 if (s_Inventory == null) bw.Write(-1); else if (s_Inventory.Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_Inventory.Static_ObjectID); } else { int s_InventoryHash = s_Inventory.HashID; bw.Write(s_InventoryHash); if (!bw.ContainSavedObject(s_InventoryHash)) { bw.AddToSaveObject(s_InventoryHash); s_Inventory.SerializeBin(bw); } }
 if (this.StatSystem == null) bw.Write(-1); else if (this.StatSystem.Static_ObjectID != 0) { bw.Write(-2); bw.Write(this.StatSystem.Static_ObjectID); } else { int StatSystemHash = this.StatSystem.HashID; bw.Write(StatSystemHash); if (!bw.ContainSavedObject(StatSystemHash)) { bw.AddToSaveObject(StatSystemHash); this.StatSystem.SerializeBin(bw); } }
 if (this.SkillSystem == null) bw.Write(-1); else if (this.SkillSystem.Static_ObjectID != 0) { bw.Write(-2); bw.Write(this.SkillSystem.Static_ObjectID); } else { int SkillSystemHash = this.SkillSystem.HashID; bw.Write(SkillSystemHash); if (!bw.ContainSavedObject(SkillSystemHash)) { bw.AddToSaveObject(SkillSystemHash); this.SkillSystem.SerializeBin(bw); } }
 if (Dress == null) bw.Write(-1); else if (Dress.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Dress.Static_ObjectID); } else { int DressHash = Dress.HashID; bw.Write(DressHash); if (!bw.ContainSavedObject(DressHash)) { bw.AddToSaveObject(DressHash); Dress.SerializeBin(bw); } }
 if (Face == null) bw.Write(-1); else if (Face.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Face.Static_ObjectID); } else { int FaceHash = Face.HashID; bw.Write(FaceHash); if (!bw.ContainSavedObject(FaceHash)) { bw.AddToSaveObject(FaceHash); Face.SerializeBin(bw); } }
 if (Gender == null) bw.Write(-1); else if (Gender.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Gender.Static_ObjectID); } else { int GenderHash = Gender.HashID; bw.Write(GenderHash); if (!bw.ContainSavedObject(GenderHash)) { bw.AddToSaveObject(GenderHash); Gender.SerializeBin(bw); } }
 if (HomeLocation == null) bw.Write(-1); else if (HomeLocation.Static_ObjectID != 0) { bw.Write(-2); bw.Write(HomeLocation.Static_ObjectID); } else { int HomeLocationHash = HomeLocation.HashID; bw.Write(HomeLocationHash); if (!bw.ContainSavedObject(HomeLocationHash)) { bw.AddToSaveObject(HomeLocationHash); HomeLocation.SerializeBin(bw); } }
 // A null list writes only -1. Otherwise the count is followed by one flagged entry per element,
 // so an empty list writes just 0.
 if (Origin == null) bw.Write(-1); else { bw.Write(Origin.Count); for (int i = 0; i < Origin.Count; i++) { if (Origin[i] == null) bw.Write(-1); else if (Origin[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Origin[i].Static_ObjectID); } else { int OriginHash = Origin[i].HashID; bw.Write(OriginHash); if (!bw.ContainSavedObject(OriginHash)) { bw.AddToSaveObject(OriginHash); Origin[i].SerializeBin(bw); } } } }
}

/// <summary>
/// Writes the field-tagged format to a file. DeserializeFromBinFileVersionSafe reads it back.
/// </summary>
public void SerializeToBinFileVersionSafe(string fileName)
{
 System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
}

public void SerializeToBinFileVersionSafeZip(string fileName)
{
 System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
}

/// <summary>
/// Uses a fresh writer, so the saved-object table is empty, as in SerializeBin.
/// </summary>
public byte[] SerializeBinVersionSafe()
{
using(GBufferWriter bw = new GBufferWriter())
{
 SerializeBinVersionSafe(bw);
 return bw.ToArray();
}
}

public byte[] SerializeBinVersionSafeZip()
{
using(GBufferWriter bw = new GBufferWriter())
{
 SerializeBinVersionSafe(bw);
 return Utils.CompressData(bw.ToArray());
}
}

/// <summary>
/// Writes the class name, a field count, and then for each field its hashed ID, its hashed name, a
/// four-byte end-position slot and the payload. The slot lets a reader skip a field it does not
/// recognise. Nested objects are written with SerializeBinVersionSafe, so the whole stream must be
/// read with DeserializeBinVersionSafe.
/// </summary>
public void SerializeBinVersionSafe(GBufferWriter bw)
{
 bw.Write("Character");
 // Must equal the number of field blocks written below, which is nine. The reader loops exactly
 // this many times.
 bw.Write(9); //Serialize Field Counter
//---Property

//-------s_Party
 bw.Write(Utils.GetHash(6276820843423480967L, 3106272860860454435L)); //Hash ID
 // The same key strings that the static constructor registers in ReadField, written in the same
 // ID-then-name order that DeserializeFieldVersionSafe reads.
 bw.Write(Utils.GetHash("s_Party", "Party")); //Hash Name
 // Remembers where the slot goes. The slot is written now with a dummy value so that the payload
 // starts after it.
 int s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (s_Party == null) bw.Write(-1); else if (s_Party.Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_Party.Static_ObjectID); } else { int s_PartyHash = s_Party.HashID; bw.Write(s_PartyHash); if (!bw.ContainSavedObject(s_PartyHash)) { bw.AddToSaveObject(s_PartyHash); s_Party.SerializeBinVersionSafe(bw); } }
 // After the payload, the writer seeks back to the slot, stores the absolute end position there,
 // and returns to the end. For example, with the slot at 100 and the payload ending at 137, 137 is
 // stored at 100, and a reader that cannot decode the field seeks straight to 137.
 int s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------s_Inventory
 bw.Write(Utils.GetHash(3682749746772424434L, 2818045275950947232L)); //Hash ID
 bw.Write(Utils.GetHash("s_Inventory", "Inventory")); //Hash Name
 // The same local variables are reused for each field, so each block rewrites them before use.
 // Each block must finish its seek-back before the next field starts.
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (s_Inventory == null) bw.Write(-1); else if (s_Inventory.Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_Inventory.Static_ObjectID); } else { int s_InventoryHash = s_Inventory.HashID; bw.Write(s_InventoryHash); if (!bw.ContainSavedObject(s_InventoryHash)) { bw.AddToSaveObject(s_InventoryHash); s_Inventory.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------StatSystem
 bw.Write(Utils.GetHash(800510711284860418L, 8582729880192906688L)); //Hash ID
 bw.Write(Utils.GetHash("StatSystem", "StatSystem")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (this.StatSystem == null) bw.Write(-1); else if (this.StatSystem.Static_ObjectID != 0) { bw.Write(-2); bw.Write(this.StatSystem.Static_ObjectID); } else { int StatSystemHash = this.StatSystem.HashID; bw.Write(StatSystemHash); if (!bw.ContainSavedObject(StatSystemHash)) { bw.AddToSaveObject(StatSystemHash); this.StatSystem.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------SkillSystem
 bw.Write(Utils.GetHash(8294539021012363863L, 5988690644129692901L)); //Hash ID
 bw.Write(Utils.GetHash("SkillSystem", "SkillSystem")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (this.SkillSystem == null) bw.Write(-1); else if (this.SkillSystem.Static_ObjectID != 0) { bw.Write(-2); bw.Write(this.SkillSystem.Static_ObjectID); } else { int SkillSystemHash = this.SkillSystem.HashID; bw.Write(SkillSystemHash); if (!bw.ContainSavedObject(SkillSystemHash)) { bw.AddToSaveObject(SkillSystemHash); this.SkillSystem.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------Dress
 bw.Write(Utils.GetHash(7718046335039496576L, 6521831278073530071L)); //Hash ID
 bw.Write(Utils.GetHash("Dress", "clItem")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (Dress == null) bw.Write(-1); else if (Dress.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Dress.Static_ObjectID); } else { int DressHash = Dress.HashID; bw.Write(DressHash); if (!bw.ContainSavedObject(DressHash)) { bw.AddToSaveObject(DressHash); Dress.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------Face
 bw.Write(Utils.GetHash(6853355246681908292L, 415221420086872726L)); //Hash ID
 bw.Write(Utils.GetHash("Face", "clFace")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (Face == null) bw.Write(-1); else if (Face.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Face.Static_ObjectID); } else { int FaceHash = Face.HashID; bw.Write(FaceHash); if (!bw.ContainSavedObject(FaceHash)) { bw.AddToSaveObject(FaceHash); Face.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------Gender
 bw.Write(Utils.GetHash(2241669271254525704L, 8179155949651958877L)); //Hash ID
 bw.Write(Utils.GetHash("Gender", "clGender")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (Gender == null) bw.Write(-1); else if (Gender.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Gender.Static_ObjectID); } else { int GenderHash = Gender.HashID; bw.Write(GenderHash); if (!bw.ContainSavedObject(GenderHash)) { bw.AddToSaveObject(GenderHash); Gender.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------HomeLocation
 bw.Write(Utils.GetHash(224056696292043212L, 8233199136616433080L)); //Hash ID
 bw.Write(Utils.GetHash("HomeLocation", "clLocation")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 if (HomeLocation == null) bw.Write(-1); else if (HomeLocation.Static_ObjectID != 0) { bw.Write(-2); bw.Write(HomeLocation.Static_ObjectID); } else { int HomeLocationHash = HomeLocation.HashID; bw.Write(HomeLocationHash); if (!bw.ContainSavedObject(HomeLocationHash)) { bw.AddToSaveObject(HomeLocationHash); HomeLocation.SerializeBinVersionSafe(bw); } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;

//-------Origin
 bw.Write(Utils.GetHash(224056787358772368L, 4792503388979565018L)); //Hash ID
 bw.Write(Utils.GetHash("Origin", "List<clOrigin>")); //Hash Name
 s_PartyLength = bw.Position;
 bw.Write(s_PartyLength); //Length placeholder for Length method
 // The Origin payload uses the list layout of SerializeBin, but each new element is written in the
 // version-safe form.
 if (Origin == null) bw.Write(-1); else { bw.Write(Origin.Count); for (int i = 0; i < Origin.Count; i++) { if (Origin[i] == null) bw.Write(-1); else if (Origin[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Origin[i].Static_ObjectID); } else { int OriginHash = Origin[i].HashID; bw.Write(OriginHash); if (!bw.ContainSavedObject(OriginHash)) { bw.AddToSaveObject(OriginHash); Origin[i].SerializeBinVersionSafe(bw); } } } }
 s_PartyEndPositionSerializeBinVersionSafe = bw.Position; //Write Length method
 bw.Position = s_PartyLength;
 bw.Write(s_PartyEndPositionSerializeBinVersionSafe);
 bw.Position = s_PartyEndPositionSerializeBinVersionSafe;
}

/// <summary>
/// Silently does nothing when the file is missing. Otherwise it reads the plain binary format.
/// </summary>
public void DeserializeFromBinFile(string fileName)
{
if(System.IO.File.Exists(fileName))
{
byte[] data = System.IO.File.ReadAllBytes(fileName);
 DeserializeBin(data);
}
}

/// <summary>
/// Decompresses first, so the file must come from SerializeToBinFileZip.
/// </summary>
public void DeserializeFromBinFileZip(string fileName)
{
if(System.IO.File.Exists(fileName))
{
byte[] data = Utils.DecompressData(System.IO.File.ReadAllBytes(fileName));
 DeserializeBin(data);
}
}

/// <summary>
/// Consumes the leading class name without checking it, then reads the fields. Data from a
/// different class is not rejected here.
/// </summary>
public void DeserializeBin(byte[] data)
{
using(GBufferReader br = new GBufferReader(data, 0))
{
 br.ReadString();
 DeserializeBin(br);
}
}

/// <summary>
/// Decompresses with Utils.DecompressData and then reads exactly like DeserializeBin.
/// </summary>
public void DeserializeBinZip(byte[] data)
{
byte[] decompressData = Utils.DecompressData(data);
using(GBufferReader br = new GBufferReader(decompressData, 0))
{
 br.ReadString();
 DeserializeBin(br);
}
}

/// <summary>
/// Expects the reader to be positioned just after the class name and reads fields in the exact
/// order that SerializeBin(GBufferWriter) wrote them. Fields are overwritten one by one, so an
/// exception partway through leaves a mix of old and new values.
/// </summary>
public void DeserializeBin(GBufferReader br)
{
 // Holds each field's flag. Besides the -1 and -2 markers, its value is the writer's hash, which
 // the reader's object table uses as its key.
 int tmpValue = 0;
//---Property
 tmpValue = br.ReadInt32();  if (tmpValue == -1) s_Party = null; else if (tmpValue == -2) { long s_PartyID = br.ReadInt64(); if (s_PartyID != 0 && ClassCreator.StaticObjects.ContainsKey(s_PartyID)) s_Party = (Party)ClassCreator.StaticObjects[s_PartyID]; else s_Party = null; } else if (br.ContainReadObject(tmpValue)) s_Party = (Party)br.GetReadObject(tmpValue); else { s_Party = ClassCreator.Create(br.ReadString()) as Party; if (s_Party != null) { br.AddToReadObject(tmpValue, s_Party); s_Party.DeserializeBin(br); } }
 // Same decoding as the party field: null, a static lookup, reuse of an object already read, or
 // creation by class name followed by a nested DeserializeBin after the object is registered.
 tmpValue = br.ReadInt32();  if (tmpValue == -1) s_Inventory = null; else if (tmpValue == -2) { long s_InventoryID = br.ReadInt64(); if (s_InventoryID != 0 && ClassCreator.StaticObjects.ContainsKey(s_InventoryID)) s_Inventory = (Inventory)ClassCreator.StaticObjects[s_InventoryID]; else s_Inventory = null; } else if (br.ContainReadObject(tmpValue)) s_Inventory = (Inventory)br.GetReadObject(tmpValue); else { s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory; if (s_Inventory != null) { br.AddToReadObject(tmpValue, s_Inventory); s_Inventory.DeserializeBin(br); } }
 tmpValue = br.ReadInt32();  if (tmpValue == -1) this.StatSystem = null; else if (tmpValue == -2) { long StatSystemID = br.ReadInt64(); if (StatSystemID != 0 && ClassCreator.StaticObjects.ContainsKey(StatSystemID)) this.StatSystem = (StatSystem)ClassCreator.StaticObjects[StatSystemID]; else this.StatSystem = null; } else if (br.ContainReadObject(tmpValue)) this.StatSystem = (StatSystem)br.GetReadObject(tmpValue); else { this.StatSystem = ClassCreator.Create(br.ReadString()) as StatSystem; if (this.StatSystem != null) { br.AddToReadObject(tmpValue, this.StatSystem); this.StatSystem.DeserializeBin(br); } }
 tmpValue = br.ReadInt32();  if (tmpValue == -1) this.SkillSystem = null; else if (tmpValue == -2) { long SkillSystemID = br.ReadInt64(); if (SkillSystemID != 0 && ClassCreator.StaticObjects.ContainsKey(SkillSystemID)) this.SkillSystem = (SkillSystem)ClassCreator.StaticObjects[SkillSystemID]; else this.SkillSystem = null; } else if (br.ContainReadObject(tmpValue)) this.SkillSystem = (SkillSystem)br.GetReadObject(tmpValue); else { this.SkillSystem = ClassCreator.Create(br.ReadString()) as SkillSystem; if (this.SkillSystem != null) { br.AddToReadObject(tmpValue, this.SkillSystem); this.SkillSystem.DeserializeBin(br); } }
 tmpValue = br.ReadInt32();  if (tmpValue == -1) Dress = null; else if (tmpValue == -2) { long DressID = br.ReadInt64(); if (DressID != 0 && ClassCreator.StaticObjects.ContainsKey(DressID)) Dress = (clItem)ClassCreator.StaticObjects[DressID]; else Dress = null; } else if (br.ContainReadObject(tmpValue)) Dress = (clItem)br.GetReadObject(tmpValue); else { Dress = ClassCreator.Create(br.ReadString()) as clItem; if (Dress != null) { br.AddToReadObject(tmpValue, Dress); Dress.DeserializeBin(br); } }
 tmpValue = br.ReadInt32();  if (tmpValue == -1) Face = null; else if (tmpValue == -2) { long FaceID = br.ReadInt64(); if (FaceID != 0 && ClassCreator.StaticObjects.ContainsKey(FaceID)) Face = (clFace)ClassCreator.StaticObjects[FaceID]; else Face = null; } else if (br.ContainReadObject(tmpValue)) Face = (clFace)br.GetReadObject(tmpValue); else { Face = ClassCreator.Create(br.ReadString()) as clFace; if (Face != null) { br.AddToReadObject(tmpValue, Face); Face.DeserializeBin(br); } }
 tmpValue = br.ReadInt32();  if (tmpValue == -1) Gender = null; else if (tmpValue == -2) { long GenderID = br.ReadInt64(); if (GenderID != 0 && ClassCreator.StaticObjects.ContainsKey(GenderID)) Gender = (clGender)ClassCreator.StaticObjects[GenderID]; else Gender = null; } else if (br.ContainReadObject(tmpValue)) Gender = (clGender)br.GetReadObject(tmpValue); else { Gender = ClassCreator.Create(br.ReadString()) as clGender; if (Gender != null) { br.AddToReadObject(tmpValue, Gender); Gender.DeserializeBin(br); } }
 tmpValue = br.ReadInt32();  if (tmpValue == -1) HomeLocation = null; else if (tmpValue == -2) { long HomeLocationID = br.ReadInt64(); if (HomeLocationID != 0 && ClassCreator.StaticObjects.ContainsKey(HomeLocationID)) HomeLocation = (clLocation)ClassCreator.StaticObjects[HomeLocationID]; else HomeLocation = null; } else if (br.ContainReadObject(tmpValue)) HomeLocation = (clLocation)br.GetReadObject(tmpValue); else { HomeLocation = ClassCreator.Create(br.ReadString()) as clLocation; if (HomeLocation != null) { br.AddToReadObject(tmpValue, HomeLocation); HomeLocation.DeserializeBin(br); } }
 // Reads the count, then one flagged element at a time. A negative count other than -1 gives an
 // empty list, because the loop does not run.
 int OriginCount = br.ReadInt32(); if (OriginCount == -1) Origin = null; else { Origin = new List<clOrigin>(); for (int i = 0; i < OriginCount; i++){ tmpValue = br.ReadInt32(); if (tmpValue == -1) Origin.Add(null); else if (tmpValue == -2) { long OriginID = br.ReadInt64(); if (OriginID != 0 && ClassCreator.StaticObjects.ContainsKey(OriginID)) Origin.Add((clOrigin)ClassCreator.StaticObjects[OriginID]); else Origin.Add(null); } else if (br.ContainReadObject(tmpValue)) Origin.Add((clOrigin)br.GetReadObject(tmpValue)); else { clOrigin e = ClassCreator.Create(br.ReadString()) as clOrigin; if (e != null) { br.AddToReadObject(tmpValue, e); e.DeserializeBin(br); } Origin.Add(e); } } }
}

/// <summary>
/// Skips the leading class name and returns a newly built character filled from the data.
/// </summary>
public static Character DeserializeObject(byte[] data)
{
using(GBufferReader br = new GBufferReader(data, 0))
{
 br.ReadString();
 return DeserializeObject(br);
}
}

/// <summary>
/// Builds the character with the parameterless constructor, so OnObjectCreated fires before any
/// field is read. The reader must already be past the class name.
/// </summary>
public static Character DeserializeObject(GBufferReader br)
{
Character obj = new Character();
 obj.DeserializeBin(br);
 return obj;
}

/// <summary>
/// Reads the field count and then that many tagged fields. Any exception is caught, logged through
/// Error.AddError, and turned into a false result. Fields read before the failure keep their new
/// values. Nested objects are read through this same method from the ReadField handlers, so their
/// failures are reported by their own call.
/// </summary>
public bool DeserializeBinVersionSafe(GBufferReader br)
{
bool result = true;
try
{
// The count comes from the stream, not from this class. A stream written with fewer or more fields
// still reads, as long as every block carries a valid end position.
int fieldCounter = br.ReadInt32();
for(int f=0; f<fieldCounter; f++)
 {
  DeserializeFieldVersionSafe(br);
 }
}
catch(Exception ex)
{
 // Only the message is kept, and the reader's position after a failure is wherever the exception
 // left it.
 result = false;
 Error.AddError(ex.Message, "");
}
return result;
}

/// <summary>
/// Reads the two keys and the stored end position. The handler is looked up first by the ID key and
/// then by the name key. When neither key is known, the block is skipped by seeking to its end
/// position.
/// </summary>
private void DeserializeFieldVersionSafe(GBufferReader br)
{
            // Read as strings to match the ReadField keys, which are the GetHash results that the
            // writer stored.
            string f_HashID = br.ReadString();
            string f_HashName = br.ReadString();
            // Despite the name, this is the absolute position where the field ends, not a byte
            // count.
            int f_Length = br.ReadInt32();
            // When a handler runs, the end position is not used. The handler has to consume
            // exactly the payload, otherwise the next field's keys are read from the wrong offset.
            if(ReadField.ContainsKey(f_HashID))
             ReadField[f_HashID].Invoke(br, this);
            else
             {
              // Logs the miss by field name and then tries the name key, so a field whose ID hash
              // changed but whose name and type did not is still read.
              Error.AddError("DeserializeBinVersionSafe: HashID Character." + f_HashName + " not found. Try load by hashName...", "");
              if(ReadField.ContainsKey(f_HashName))
               ReadField[f_HashName].Invoke(br, this);
              else
               {
                Error.AddError("DeserializeBinVersionSafe: HashName Character." + f_HashName + " not found. Goto next field.", "");
                // Nothing is assigned, so the field keeps whatever value it had before this read.
                br.Position = f_Length;
               }
             }
}

/// <summary>
/// Does nothing when the file is missing. Otherwise it decompresses and reads the version-safe
/// format.
/// </summary>
public void DeserializeFromBinFileVersionSafeZip(string fileName)
{
if(System.IO.File.Exists(fileName))
{
byte[] data = Utils.DecompressData(System.IO.File.ReadAllBytes(fileName));
 DeserializeBinVersionSafe(data);
}
}

/// <summary>
/// Reads an uncompressed version-safe file, which must have been written by
/// SerializeToBinFileVersionSafe.
/// </summary>
public void DeserializeFromBinFileVersionSafe(string fileName)
{
if(System.IO.File.Exists(fileName))
{
byte[] data = System.IO.File.ReadAllBytes(fileName);
 DeserializeBinVersionSafe(data);
}
}

/// <summary>
/// Skips the class name and reads the fields. The bool result of the inner call is dropped, so a
/// failure is visible only through Error.
/// </summary>
public void DeserializeBinVersionSafe(byte[] data)
{
using(GBufferReader br = new GBufferReader(data, 0))
{
 br.ReadString();
 DeserializeBinVersionSafe(br);
}
}

/// <summary>
/// Decompresses and then reads exactly like the uncompressed overload.
/// </summary>
public void DeserializeBinVersionSafeZip(byte[] data)
{
byte[] decompress = Utils.DecompressData(data);
using(GBufferReader br = new GBufferReader(decompress, 0))
{
 br.ReadString();
 DeserializeBinVersionSafe(br);
}
}

/// <summary>
/// Builds a new character from version-safe bytes. The class name is skipped without being checked.
/// </summary>
public static Character DeserializeObjectVersionSafe(byte[] data)
{
using(GBufferReader br = new GBufferReader(data, 0))
{
 br.ReadString();
 return DeserializeObjectVersionSafe(br);
}
}

/// <summary>
/// Returns the object even when reading failed, possibly with only some fields filled.
/// </summary>
public static Character DeserializeObjectVersionSafe(GBufferReader br)
{
Character obj = new Character();
 obj.DeserializeBinVersionSafe(br);
 return obj;
}

/// <summary>
/// Counts the items that Save will write, so that a progress display has its maximum before saving
/// starts. Both counts rely on pc.ObjSet and fs.ObjSet marking the same objects in the same order,
/// so this method and Save must change together.
/// </summary>
public void CalcMaxSize(ProgressCalc pc)
{
// One for this object's opening item. The matching closing item is counted at the end.
pc.MaxValue++;
//---Property
 if (s_Party != null) { if(s_Party.Party_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(s_Party.GetHashCode())) { pc.ObjSet.Add(s_Party.GetHashCode()); s_Party.CalcMaxSize(pc); } else pc.IncMax(1); } }
 // A static reference counts as one item and a repeated object as one back-reference. A first-seen
 // object is counted recursively, and its hash is recorded before the recursion so that a cycle
 // ends. Null fields count nothing, just as Save writes nothing for them.
 if (s_Inventory != null) { if(s_Inventory.Inventory_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(s_Inventory.GetHashCode())) { pc.ObjSet.Add(s_Inventory.GetHashCode()); s_Inventory.CalcMaxSize(pc); } else pc.IncMax(1); } }
 if (this.StatSystem != null) { if(this.StatSystem.StatSystem_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(this.StatSystem.GetHashCode())) { pc.ObjSet.Add(this.StatSystem.GetHashCode()); this.StatSystem.CalcMaxSize(pc); } else pc.IncMax(1); } }
 if (this.SkillSystem != null) { if(this.SkillSystem.SkillSystem_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(this.SkillSystem.GetHashCode())) { pc.ObjSet.Add(this.SkillSystem.GetHashCode()); this.SkillSystem.CalcMaxSize(pc); } else pc.IncMax(1); } }
 if (Dress != null) { if(Dress.clItem_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(Dress.GetHashCode())) { pc.ObjSet.Add(Dress.GetHashCode()); Dress.CalcMaxSize(pc); } else pc.IncMax(1); } }
 if (Face != null) { if(Face.clFace_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(Face.GetHashCode())) { pc.ObjSet.Add(Face.GetHashCode()); Face.CalcMaxSize(pc); } else pc.IncMax(1); } }
 if (Gender != null) { if(Gender.clGender_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(Gender.GetHashCode())) { pc.ObjSet.Add(Gender.GetHashCode()); Gender.CalcMaxSize(pc); } else pc.IncMax(1); } }
 if (HomeLocation != null) { if(HomeLocation.clLocation_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(HomeLocation.GetHashCode())) { pc.ObjSet.Add(HomeLocation.GetHashCode()); HomeLocation.CalcMaxSize(pc); } else pc.IncMax(1); } }
 // A list counts its opening item and its Count item, then one per element (a static or repeated
 // element, a null element, or a nested object's full count), then its closing item. For example,
 // a character whose only reference is a list holding one static origin counts 1+2+1+1+1 = 6,
 // which equals the six items Save writes.
 if (Origin != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < Origin.Count; i++) { if (Origin[i] != null) { if(Origin[i].clOrigin_ObjectID != 0) { pc.IncMax(1); } else { if(!pc.ObjSet.Contains(Origin[i].GetHashCode())) { pc.ObjSet.Add(Origin[i].GetHashCode()); Origin[i].CalcMaxSize(pc); } else pc.IncMax(1); } } else pc.IncMax(1); } pc.IncMax(1); }
// The closing item for this object.
pc.MaxValue++;
}

/// <summary>
/// Builds the whole item stream in memory and writes the file only after the saver has been
/// disposed, so a failure while saving leaves any existing file untouched.
/// </summary>
public void Save(string fileName, ProgressCalc prg = null)
{
// Without a progress object the counting pass is skipped entirely.
if(prg != null) CalcMaxSize(prg);
byte[] buf = null;
using(FileStringSaver fs = new FileStringSaver(prg))
{
// The root carries the class's fixed ID string as its field ID and its own hash, made unsigned, as
// text. Load does not check the root ID.
Save(fs, "Character", "0F1BB4C94E0618D1", ((uint)GetHashCode()).ToString());
buf = fs.ToArray();
}
System.IO.File.WriteAllBytes(fileName, buf);
}

/// <summary>
/// Hands the file name to the saver, so the saver writes the file itself instead of returning a
/// buffer.
/// </summary>
public void SaveStr(string fileName, ProgressCalc prg = null)
{
if(prg != null) CalcMaxSize(prg);
using(FileStringSaver fs = new FileStringSaver(fileName, prg))
{
Save(fs, "Character", "0F1BB4C94E0618D1", ((uint)GetHashCode()).ToString());
}
}

/// <summary>
/// Writes an opening item, one item or nested block per non-null field, and a closing item. Load
/// matches fields by the field-ID strings used here, and each field must also carry the class-ID
/// string that Load checks, so the strings on both sides must agree.
/// </summary>
public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
{
 // An empty objID produces an opening item without type or IDs. List elements are saved this way,
 // and Load's list branch then recognises them by mode alone.
 if(objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0F1BB4C94E0618D1", FieldID = objID, KeyValue = key, Hash = objHash });
 else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
//---Property
   if (s_Party != null) { if(s_Party.Party_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "s_Party", ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "571BBF4D13063C87", StaticID = s_Party.Party_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(s_Party.GetHashCode())) { fs.ObjSet.Add(s_Party.GetHashCode()); s_Party.Save(fs, "s_Party", "571BBF4D13063C87", ((uint)s_Party.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "s_Party", Hash = ((uint)s_Party.GetHashCode()).ToString(), ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "571BBF4D13063C87" }); } }
   // A static inventory becomes one 'P' item with StaticID. An inventory seen for the first time
   // saves its own nested block under this field's ID. A repeated one becomes a 'P' item carrying
   // only its hash. The hash is added to fs.ObjSet before the nested save, so a reference back to
   // this object inside it is written as a hash.
   if (s_Inventory != null) { if(s_Inventory.Inventory_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "331BC161F507B6F2", StaticID = s_Inventory.Inventory_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(s_Inventory.GetHashCode())) { fs.ObjSet.Add(s_Inventory.GetHashCode()); s_Inventory.Save(fs, "s_Inventory", "331BC161F507B6F2", ((uint)s_Inventory.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "s_Inventory", Hash = ((uint)s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "331BC161F507B6F2" }); } }
   if (this.StatSystem != null) { if(this.StatSystem.StatSystem_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "StatSystem", ClassID = "771BFB5A500775C0", FieldType = "Class", FieldID = "0B1BFC4029078602", StaticID = this.StatSystem.StatSystem_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(this.StatSystem.GetHashCode())) { fs.ObjSet.Add(this.StatSystem.GetHashCode()); this.StatSystem.Save(fs, "StatSystem", "0B1BFC4029078602", ((uint)this.StatSystem.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "StatSystem", Hash = ((uint)this.StatSystem.GetHashCode()).ToString(), ClassID = "771BFB5A500775C0", FieldType = "Class", FieldID = "0B1BFC4029078602" }); } }
   if (this.SkillSystem != null) { if(this.SkillSystem.SkillSystem_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "SkillSystem", ClassID = "531C1A69510E3CE5", FieldType = "Class", FieldID = "731C1F4B130EEA57", StaticID = this.SkillSystem.SkillSystem_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(this.SkillSystem.GetHashCode())) { fs.ObjSet.Add(this.SkillSystem.GetHashCode()); this.SkillSystem.Save(fs, "SkillSystem", "731C1F4B130EEA57", ((uint)this.SkillSystem.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "SkillSystem", Hash = ((uint)this.SkillSystem.GetHashCode()).ToString(), ClassID = "531C1A69510E3CE5", FieldType = "Class", FieldID = "731C1F4B130EEA57" }); } }
   if (Dress != null) { if(Dress.clItem_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Dress", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "6B1C023FF008E180", StaticID = Dress.clItem_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(Dress.GetHashCode())) { fs.ObjSet.Add(Dress.GetHashCode()); Dress.Save(fs, "Dress", "6B1C023FF008E180", ((uint)Dress.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "Dress", Hash = ((uint)Dress.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "6B1C023FF008E180" }); } }
   if (Face != null) { if(Face.clFace_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Face", ClassID = "05C329AE7F694A96", FieldType = "Class", FieldID = "5F1C02494608E444", StaticID = Face.clFace_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(Face.GetHashCode())) { fs.ObjSet.Add(Face.GetHashCode()); Face.Save(fs, "Face", "5F1C02494608E444", ((uint)Face.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "Face", Hash = ((uint)Face.GetHashCode()).ToString(), ClassID = "05C329AE7F694A96", FieldType = "Class", FieldID = "5F1C02494608E444" }); } }
   if (Gender != null) { if(Gender.clGender_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "1F1C02534908E708", StaticID = Gender.clGender_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(Gender.GetHashCode())) { fs.ObjSet.Add(Gender.GetHashCode()); Gender.Save(fs, "Gender", "1F1C02534908E708", ((uint)Gender.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "1F1C02534908E708" }); } }
   if (HomeLocation != null) { if(HomeLocation.clLocation_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "HomeLocation", ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "031C0260D008E9CC", StaticID = HomeLocation.clLocation_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(HomeLocation.GetHashCode())) { fs.ObjSet.Add(HomeLocation.GetHashCode()); HomeLocation.Save(fs, "HomeLocation", "031C0260D008E9CC", ((uint)HomeLocation.GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "HomeLocation", Hash = ((uint)HomeLocation.GetHashCode()).ToString(), ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "031C0260D008E9CC" }); } }
   // Writes an 'O' list header, a 'P' Count item, one entry per element, and an 'E' item closing
   // the list. A null element is written as a 'P' item whose Value is the text null. Element items
   // carry no field or class IDs.
   if (Origin != null) { fs.Write(new FSItem('O') { Name = "Origin", FieldID = "031C02760408EC90", ListType = "List", FieldType = "Class", ClassID = "42826470C4FB91DA", Hash = ((uint)Origin.GetHashCode()).ToString() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Origin.Count.ToString() }); for(int i=0; i<Origin.Count; i++) { if (Origin[i] != null) { if(Origin[i].clOrigin_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Origin[" + i + "]", StaticID = Origin[i].clOrigin_ObjectID.ToString() }); } else { if(!fs.ObjSet.Contains(Origin[i].GetHashCode())) { fs.ObjSet.Add(Origin[i].GetHashCode()); Origin[i].Save(fs, "Origin[" + i + "]", "", ((uint)Origin[i].GetHashCode()).ToString()); } else fs.Write(new FSItem('P') { Name = "Origin[" + i + "]", Hash = ((uint)Origin[i].GetHashCode()).ToString() }); } } else { fs.Write(new FSItem('P') { Name = "Origin[" + i + "]", Value = "null" }); } } fs.Write(new FSItem('E') { Name = "Origin", FieldID = "031C02760408EC90" }); }
 // The closing item repeats this object's field ID, which is how a parent's Load recognises the
 // end of a nested block.
 fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
}

/// <summary>
/// Does nothing when the file is missing. Otherwise the whole file is read into memory before
/// parsing.
/// </summary>
public void Load(string fileName, ProgressCalc prg = null)
{
if(System.IO.File.Exists(fileName))
{
byte[] data = System.IO.File.ReadAllBytes(fileName);
using(FileStringLoader fl = new FileStringLoader(data, prg))
{
Load(fl);
}
}
}

/// <summary>
/// Does nothing when the file is missing. Otherwise the loader is given the path and reads the file
/// itself.
/// </summary>
public void LoadStr(string fileName, ProgressCalc prg = null)
{
if(System.IO.File.Exists(fileName))
{
using(FileStringLoader fl = new FileStringLoader(fileName, prg))
{
Load(fl);
}
}
}

/// <summary>
/// Reads items until the first 'E' at this nesting level, or until the stream ends, and dispatches
/// each one by FieldID. Unknown field IDs fall through the switch and are ignored. Nested objects
/// are loaded by recursive Load calls that consume up to and including their own closing item.
/// </summary>
public void Load(FileStringLoader sr)
{
while(!sr.EndFile)
 {
  FSItem item = sr.Read();
  // The closing item of this object, or of the block that a caller just handed over, ends the
  // load. Fields that did not appear keep their previous values.
  if (item.Mode == 'E') return;
  switch(item.FieldID)
   {
    
            // Each class-typed field resolves in three steps: a nonzero StaticID found in
            // ClassCreator.StaticObjects, then a nonzero hash already in the loader's Objects
            // table, then, only for an opening item, a new object loaded recursively. The field is
            // assigned even when all three steps fail, so it can become null.
            case "571BBF4D13063C87":
                {
                    FSItem item_571BBF4D13063C87 = item;
                    // Both the field type and the class-ID string must match. Otherwise the block
                    // is treated as foreign and skipped.
                    if (item.FieldType == "Class" && item.ClassID == "2B1BB2B58F061623")
                      {
                          // A closing item that carries this field's own ID is passed over without
                          // changing the field.
                          if(item_571BBF4D13063C87.Mode == 'E' && item_571BBF4D13063C87.FieldID == "571BBF4D13063C87") continue;
                          long s_PartyIDLinkID = 0;
                          uint s_PartyIDHash = 0;
                          Party s_PartyValue = null;
                          // TryParse leaves the value at zero on malformed text, which sends the
                          // lookup on to the hash step.
                          if(!string.IsNullOrEmpty(item_571BBF4D13063C87.StaticID) && item_571BBF4D13063C87.StaticID != "0") long.TryParse(item_571BBF4D13063C87.StaticID, out s_PartyIDLinkID);
                          // Static objects win over everything else. Only the process-wide table
                          // is searched here, not AllStaticObjects.
                          if(s_PartyIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(s_PartyIDLinkID)) s_PartyValue = (Party)ClassCreator.StaticObjects[s_PartyIDLinkID];
                          else
                           {
                            // The hash is written by Save as unsigned text, which is why it is
                            // parsed as uint.
                            if(!string.IsNullOrEmpty(item_571BBF4D13063C87.Hash) && item_571BBF4D13063C87.Hash != "0") uint.TryParse(item_571BBF4D13063C87.Hash, out s_PartyIDHash);
                            // A hash seen earlier in this load, whether as a back-reference or as
                            // a shared object, resolves to the object already built.
                            if(s_PartyIDHash != 0 && sr.Exists(s_PartyIDHash)) s_PartyValue = (Party)sr.Objects[s_PartyIDHash];
                            else
                             {
                              // A 'P' item that reached this point is a reference that failed to
                              // resolve, so it yields null. An opening item creates the object and
                              // registers it under its hash before Load runs, so references to it
                              // inside its own block resolve.
                              if(item_571BBF4D13063C87.Mode != 'P') {s_PartyValue = new Party(); if(s_PartyIDHash != 0) sr.Objects[s_PartyIDHash] = s_PartyValue; s_PartyValue.Load(sr); }
                             }
                           }
                          s_Party = s_PartyValue;
                      }
                      else
                      {
                          // Skips a mismatched block by reading up to the closing item with this
                          // field ID. When the current item is already that closing item, nothing
                          // is read.
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "571BBF4D13063C87")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "571BBF4D13063C87") && !sr.EndFile);
                    }
                }
                break;


            case "331BC161F507B6F2":
                {
                    FSItem item_331BC161F507B6F2 = item;
                    if (item.FieldType == "Class" && item.ClassID == "271BB53F72061BA0")
                      {
                          if(item_331BC161F507B6F2.Mode == 'E' && item_331BC161F507B6F2.FieldID == "331BC161F507B6F2") continue;
                          long s_InventoryIDLinkID = 0;
                          uint s_InventoryIDHash = 0;
                          Inventory s_InventoryValue = null;
                          if(!string.IsNullOrEmpty(item_331BC161F507B6F2.StaticID) && item_331BC161F507B6F2.StaticID != "0") long.TryParse(item_331BC161F507B6F2.StaticID, out s_InventoryIDLinkID);
                          if(s_InventoryIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(s_InventoryIDLinkID)) s_InventoryValue = (Inventory)ClassCreator.StaticObjects[s_InventoryIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_331BC161F507B6F2.Hash) && item_331BC161F507B6F2.Hash != "0") uint.TryParse(item_331BC161F507B6F2.Hash, out s_InventoryIDHash);
                            if(s_InventoryIDHash != 0 && sr.Exists(s_InventoryIDHash)) s_InventoryValue = (Inventory)sr.Objects[s_InventoryIDHash];
                            else
                             {
                              if(item_331BC161F507B6F2.Mode != 'P') {s_InventoryValue = new Inventory(); if(s_InventoryIDHash != 0) sr.Objects[s_InventoryIDHash] = s_InventoryValue; s_InventoryValue.Load(sr); }
                             }
                           }
                          s_Inventory = s_InventoryValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "331BC161F507B6F2")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "331BC161F507B6F2") && !sr.EndFile);
                    }
                }
                break;


            case "0B1BFC4029078602":
                {
                    FSItem item_0B1BFC4029078602 = item;
                    if (item.FieldType == "Class" && item.ClassID == "771BFB5A500775C0")
                      {
                          if(item_0B1BFC4029078602.Mode == 'E' && item_0B1BFC4029078602.FieldID == "0B1BFC4029078602") continue;
                          long StatSystemIDLinkID = 0;
                          uint StatSystemIDHash = 0;
                          StatSystem StatSystemValue = null;
                          if(!string.IsNullOrEmpty(item_0B1BFC4029078602.StaticID) && item_0B1BFC4029078602.StaticID != "0") long.TryParse(item_0B1BFC4029078602.StaticID, out StatSystemIDLinkID);
                          if(StatSystemIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(StatSystemIDLinkID)) StatSystemValue = (StatSystem)ClassCreator.StaticObjects[StatSystemIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_0B1BFC4029078602.Hash) && item_0B1BFC4029078602.Hash != "0") uint.TryParse(item_0B1BFC4029078602.Hash, out StatSystemIDHash);
                            if(StatSystemIDHash != 0 && sr.Exists(StatSystemIDHash)) StatSystemValue = (StatSystem)sr.Objects[StatSystemIDHash];
                            else
                             {
                              if(item_0B1BFC4029078602.Mode != 'P') {StatSystemValue = new StatSystem(); if(StatSystemIDHash != 0) sr.Objects[StatSystemIDHash] = StatSystemValue; StatSystemValue.Load(sr); }
                             }
                           }
                          this.StatSystem = StatSystemValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0B1BFC4029078602")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "0B1BFC4029078602") && !sr.EndFile);
                    }
                }
                break;


            case "731C1F4B130EEA57":
                {
                    FSItem item_731C1F4B130EEA57 = item;
                    if (item.FieldType == "Class" && item.ClassID == "531C1A69510E3CE5")
                      {
                          if(item_731C1F4B130EEA57.Mode == 'E' && item_731C1F4B130EEA57.FieldID == "731C1F4B130EEA57") continue;
                          long SkillSystemIDLinkID = 0;
                          uint SkillSystemIDHash = 0;
                          SkillSystem SkillSystemValue = null;
                          if(!string.IsNullOrEmpty(item_731C1F4B130EEA57.StaticID) && item_731C1F4B130EEA57.StaticID != "0") long.TryParse(item_731C1F4B130EEA57.StaticID, out SkillSystemIDLinkID);
                          if(SkillSystemIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(SkillSystemIDLinkID)) SkillSystemValue = (SkillSystem)ClassCreator.StaticObjects[SkillSystemIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_731C1F4B130EEA57.Hash) && item_731C1F4B130EEA57.Hash != "0") uint.TryParse(item_731C1F4B130EEA57.Hash, out SkillSystemIDHash);
                            if(SkillSystemIDHash != 0 && sr.Exists(SkillSystemIDHash)) SkillSystemValue = (SkillSystem)sr.Objects[SkillSystemIDHash];
                            else
                             {
                              if(item_731C1F4B130EEA57.Mode != 'P') {SkillSystemValue = new SkillSystem(); if(SkillSystemIDHash != 0) sr.Objects[SkillSystemIDHash] = SkillSystemValue; SkillSystemValue.Load(sr); }
                             }
                           }
                          this.SkillSystem = SkillSystemValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "731C1F4B130EEA57")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "731C1F4B130EEA57") && !sr.EndFile);
                    }
                }
                break;


            case "6B1C023FF008E180":
                {
                    FSItem item_6B1C023FF008E180 = item;
                    if (item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7")
                      {
                          if(item_6B1C023FF008E180.Mode == 'E' && item_6B1C023FF008E180.FieldID == "6B1C023FF008E180") continue;
                          long DressIDLinkID = 0;
                          uint DressIDHash = 0;
                          clItem DressValue = null;
                          if(!string.IsNullOrEmpty(item_6B1C023FF008E180.StaticID) && item_6B1C023FF008E180.StaticID != "0") long.TryParse(item_6B1C023FF008E180.StaticID, out DressIDLinkID);
                          if(DressIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(DressIDLinkID)) DressValue = (clItem)ClassCreator.StaticObjects[DressIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_6B1C023FF008E180.Hash) && item_6B1C023FF008E180.Hash != "0") uint.TryParse(item_6B1C023FF008E180.Hash, out DressIDHash);
                            if(DressIDHash != 0 && sr.Exists(DressIDHash)) DressValue = (clItem)sr.Objects[DressIDHash];
                            else
                             {
                              if(item_6B1C023FF008E180.Mode != 'P') {DressValue = new clItem(); if(DressIDHash != 0) sr.Objects[DressIDHash] = DressValue; DressValue.Load(sr); }
                             }
                           }
                          Dress = DressValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6B1C023FF008E180")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "6B1C023FF008E180") && !sr.EndFile);
                    }
                }
                break;


            case "5F1C02494608E444":
                {
                    FSItem item_5F1C02494608E444 = item;
                    if (item.FieldType == "Class" && item.ClassID == "05C329AE7F694A96")
                      {
                          if(item_5F1C02494608E444.Mode == 'E' && item_5F1C02494608E444.FieldID == "5F1C02494608E444") continue;
                          long FaceIDLinkID = 0;
                          uint FaceIDHash = 0;
                          clFace FaceValue = null;
                          if(!string.IsNullOrEmpty(item_5F1C02494608E444.StaticID) && item_5F1C02494608E444.StaticID != "0") long.TryParse(item_5F1C02494608E444.StaticID, out FaceIDLinkID);
                          if(FaceIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(FaceIDLinkID)) FaceValue = (clFace)ClassCreator.StaticObjects[FaceIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_5F1C02494608E444.Hash) && item_5F1C02494608E444.Hash != "0") uint.TryParse(item_5F1C02494608E444.Hash, out FaceIDHash);
                            if(FaceIDHash != 0 && sr.Exists(FaceIDHash)) FaceValue = (clFace)sr.Objects[FaceIDHash];
                            else
                             {
                              if(item_5F1C02494608E444.Mode != 'P') {FaceValue = new clFace(); if(FaceIDHash != 0) sr.Objects[FaceIDHash] = FaceValue; FaceValue.Load(sr); }
                             }
                           }
                          Face = FaceValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5F1C02494608E444")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "5F1C02494608E444") && !sr.EndFile);
                    }
                }
                break;


            case "1F1C02534908E708":
                {
                    FSItem item_1F1C02534908E708 = item;
                    if (item.FieldType == "Class" && item.ClassID == "718233004D871C5D")
                      {
                          if(item_1F1C02534908E708.Mode == 'E' && item_1F1C02534908E708.FieldID == "1F1C02534908E708") continue;
                          long GenderIDLinkID = 0;
                          uint GenderIDHash = 0;
                          clGender GenderValue = null;
                          if(!string.IsNullOrEmpty(item_1F1C02534908E708.StaticID) && item_1F1C02534908E708.StaticID != "0") long.TryParse(item_1F1C02534908E708.StaticID, out GenderIDLinkID);
                          if(GenderIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(GenderIDLinkID)) GenderValue = (clGender)ClassCreator.StaticObjects[GenderIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_1F1C02534908E708.Hash) && item_1F1C02534908E708.Hash != "0") uint.TryParse(item_1F1C02534908E708.Hash, out GenderIDHash);
                            if(GenderIDHash != 0 && sr.Exists(GenderIDHash)) GenderValue = (clGender)sr.Objects[GenderIDHash];
                            else
                             {
                              if(item_1F1C02534908E708.Mode != 'P') {GenderValue = new clGender(); if(GenderIDHash != 0) sr.Objects[GenderIDHash] = GenderValue; GenderValue.Load(sr); }
                             }
                           }
                          Gender = GenderValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1F1C02534908E708")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "1F1C02534908E708") && !sr.EndFile);
                    }
                }
                break;


            case "031C0260D008E9CC":
                {
                    FSItem item_031C0260D008E9CC = item;
                    if (item.FieldType == "Class" && item.ClassID == "724232FE4F1345B8")
                      {
                          if(item_031C0260D008E9CC.Mode == 'E' && item_031C0260D008E9CC.FieldID == "031C0260D008E9CC") continue;
                          long HomeLocationIDLinkID = 0;
                          uint HomeLocationIDHash = 0;
                          clLocation HomeLocationValue = null;
                          if(!string.IsNullOrEmpty(item_031C0260D008E9CC.StaticID) && item_031C0260D008E9CC.StaticID != "0") long.TryParse(item_031C0260D008E9CC.StaticID, out HomeLocationIDLinkID);
                          if(HomeLocationIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(HomeLocationIDLinkID)) HomeLocationValue = (clLocation)ClassCreator.StaticObjects[HomeLocationIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item_031C0260D008E9CC.Hash) && item_031C0260D008E9CC.Hash != "0") uint.TryParse(item_031C0260D008E9CC.Hash, out HomeLocationIDHash);
                            if(HomeLocationIDHash != 0 && sr.Exists(HomeLocationIDHash)) HomeLocationValue = (clLocation)sr.Objects[HomeLocationIDHash];
                            else
                             {
                              if(item_031C0260D008E9CC.Mode != 'P') {HomeLocationValue = new clLocation(); if(HomeLocationIDHash != 0) sr.Objects[HomeLocationIDHash] = HomeLocationValue; HomeLocationValue.Load(sr); }
                             }
                           }
                          HomeLocation = HomeLocationValue;
                      }
                      else
                      {
                          if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "031C0260D008E9CC")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "031C0260D008E9CC") && !sr.EndFile);
                    }
                }
                break;


            case "031C02760408EC90":
                {
 // Other list blocks with this field ID are not read and fall through to the skip at the end of
 // the case.
 if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "42826470C4FB91DA")
 {
                    // The item after the list header is expected to be the Count item. Its Value
                    // gives the length, and it becomes 0 when the text does not parse.
                    item = sr.Read();
                    int OriginCount = 0; int.TryParse(item.Value, out OriginCount);
                    // Pre-sizes the list with nulls, so element slots that are written as null, or
                    // that resolve to nothing, stay null. For example, a Count of 3 with a list
                    // that closes after two elements leaves the third slot null.
                    Origin = new List<clOrigin>(new clOrigin[OriginCount]);
                    for(int i=0; i<OriginCount; i++)
                    {
                        item = sr.Read();
                        // An early list end stops filling. The remaining slots keep their null
                        // defaults.
                        if(item.Mode == 'E' && item.FieldID == "031C02760408EC90") break;
                          long tmpOriginIDLinkID = 0;
                          uint tmpOriginIDHash = 0;
                          clOrigin tmpOriginValue = null;
                          if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out tmpOriginIDLinkID);
                          if(tmpOriginIDLinkID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpOriginIDLinkID)) tmpOriginValue = (clOrigin)ClassCreator.StaticObjects[tmpOriginIDLinkID];
                          else
                           {
                            if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out tmpOriginIDHash);
                            if(tmpOriginIDHash != 0 && sr.Exists(tmpOriginIDHash)) tmpOriginValue = (clOrigin)sr.Objects[tmpOriginIDHash];
                            else
                             {
                              // Element items carry no field IDs, so an opening item (anything
                              // that is not 'P') is treated as a nested origin and loaded in
                              // place. The nested Load stops at that element's own closing item.
                              if(item.Mode != 'P') {tmpOriginValue = new clOrigin(); if(tmpOriginIDHash != 0) sr.Objects[tmpOriginIDHash] = tmpOriginValue; tmpOriginValue.Load(sr); }
                             }
                           }
                        // Indexed assignment keeps each element at its saved position, even when
                        // earlier slots were null.
                        Origin[i] = tmpOriginValue;
                    }
 }
                    // Reads forward to the list's own closing item so that the outer loop resumes
                    // after the list. When the element loop already stopped on that item, nothing
                    // more is read.
                    if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "031C02760408EC90")) do { item = sr.Read(); } while((item.Mode != 'E' || item.FieldID != "031C02760408EC90") && !sr.EndFile);
                }
                break;

   }
 }
}

/// <summary>
/// Parses mod text and applies the object named Character, if it has fields, onto this existing
/// instance. The parsed tree is freed in finally on every path. A missing root or an empty object
/// changes nothing.
/// </summary>
public void LoadMod(string data)
{
using(GStringReader sr = new GStringReader(data))
{
 if(sr.RootObject != null)
 {
  // Only the child named Character is used. Other top-level objects in the same text are ignored.
  ReadItem ri = sr.RootObject.ReadObject("Character");
  try
   {
    if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
    {
        LoadMod(ri);
    }
   }
  catch(Exception ex)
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
/// Patches fields in place. For each named field, a ValueID swaps in a registered static object
/// from ClassCreator.AllStaticObjects, and any other content is passed to the field's own LoadMod,
/// which edits the object already held. Fields missing from the mod are left untouched.
/// </summary>
public void LoadMod(ReadItem sr)
{
if(sr == null) return;
 long longValue = 0;
 ReadItem tmpRIParent = null;
   if (sr.Exists("s_Party"))
   {
     tmpRIParent = sr.ReadObject("s_Party");
     if (tmpRIParent != null)
     {
       // A ValueID that is zero or unregistered changes nothing, so the current party stays.
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) s_Party = (Party)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        // Edits the party already attached rather than creating one, so s_Party must already be
        // set when the mod carries party fields.
        s_Party.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("s_Inventory"))
   {
     tmpRIParent = sr.ReadObject("s_Inventory");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) s_Inventory = (Inventory)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        // Same in-place rule as the party: the inventory must already exist when the mod edits its
        // contents.
        s_Inventory.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("StatSystem"))
   {
     tmpRIParent = sr.ReadObject("StatSystem");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) this.StatSystem = (StatSystem)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        // Stat edits from a mod reach the existing StatSystem, and therefore every character that
        // shares it.
        this.StatSystem.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("SkillSystem"))
   {
     tmpRIParent = sr.ReadObject("SkillSystem");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) this.SkillSystem = (SkillSystem)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        this.SkillSystem.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("Dress"))
   {
     tmpRIParent = sr.ReadObject("Dress");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) Dress = (clItem)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        Dress.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("Face"))
   {
     tmpRIParent = sr.ReadObject("Face");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) Face = (clFace)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        Face.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("Gender"))
   {
     tmpRIParent = sr.ReadObject("Gender");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) Gender = (clGender)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        Gender.LoadMod(tmpRIParent);
       }
     }
   }
   if (sr.Exists("HomeLocation"))
   {
     tmpRIParent = sr.ReadObject("HomeLocation");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) HomeLocation = (clLocation)ClassCreator.AllStaticObjects[longValue];
       }
       else
       {
        HomeLocation.LoadMod(tmpRIParent);
       }
     }
   }
   // Origin children are matched by StaticObjectID. Children without one, or with zero, are
   // ignored.
   tmpRIParent = sr.ReadObject("Origin");
   if(tmpRIParent != null)
   {
     foreach(var tmpRIItem in tmpRIParent.Fields)
     {
       long tmpRIChildStaticID = 0;
       // Reads the child's static ID, which stays zero when the child has no such key.
       if (tmpRIItem.Value.Exists("StaticObjectID")) tmpRIChildStaticID = tmpRIItem.Value.ReadInt64("StaticObjectID");
       if (tmpRIChildStaticID != 0)
       {
         clOrigin unitOrigin = null;
         // Finds the first element whose Static_ObjectID equals the child's ID. Later duplicates
         // in the list are not touched.
         foreach (var unit in Origin) if (unit != null && unit.Static_ObjectID == tmpRIChildStaticID) { unitOrigin = unit; break; }
         if(unitOrigin != null) unitOrigin.LoadMod(tmpRIItem.Value);
         else
         {
           // Runs only for an ID with no matching element. A new origin is created and filled from
           // the mod, appended, and registered under that ID.
           if (sr.Exists("Origin"))
           {
             unitOrigin = new clOrigin();
             unitOrigin.LoadMod(tmpRIItem.Value);
             Origin.Add(unitOrigin);
             if (tmpRIItem.Value.Exists("StaticObjectID"))
             {
               // Registers the new origin in both static tables, overwriting any object already
               // stored under the same ID, so later lookups by that ID return this instance.
               unitOrigin.clOrigin_ObjectID = tmpRIItem.Value.ReadInt64("StaticObjectID");
               ClassCreator.StaticObjects[unitOrigin.clOrigin_ObjectID] = unitOrigin;
               ClassCreator.AllStaticObjects[unitOrigin.clOrigin_ObjectID] = unitOrigin;
             }
           }
         }
       }
     }
   }
}

//Init Value (Read Only Value)
public void InitMod(string data)
{
// The same parse, select and free sequence as LoadMod, applied with InitMod.
using(GStringReader sr = new GStringReader(data))
{
 if(sr.RootObject != null)
 {
  ReadItem ri = sr.RootObject.ReadObject("Character");
  try
   {
    if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
    {
        InitMod(ri);
    }
   }
  catch(Exception ex)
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
/// A restricted LoadMod. Only ValueID references are swapped in from AllStaticObjects, nested
/// objects are never edited, and existing origins matched by StaticObjectID get their own InitMod.
/// No origin is ever added.
/// </summary>
public void InitMod(ReadItem sr)
{
if(sr == null) return;
 long longValue = 0;
 ReadItem tmpRIParent = null;
   if (sr.Exists("s_Party"))
   {
     tmpRIParent = sr.ReadObject("s_Party");
     if (tmpRIParent != null)
     {
       // Without a ValueID the field is left alone. Unlike LoadMod, there is no in-place edit of
       // the nested object.
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) s_Party = (Party)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("s_Inventory"))
   {
     tmpRIParent = sr.ReadObject("s_Inventory");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) s_Inventory = (Inventory)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("StatSystem"))
   {
     tmpRIParent = sr.ReadObject("StatSystem");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) this.StatSystem = (StatSystem)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("SkillSystem"))
   {
     tmpRIParent = sr.ReadObject("SkillSystem");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) this.SkillSystem = (SkillSystem)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("Dress"))
   {
     tmpRIParent = sr.ReadObject("Dress");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) Dress = (clItem)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("Face"))
   {
     tmpRIParent = sr.ReadObject("Face");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) Face = (clFace)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("Gender"))
   {
     tmpRIParent = sr.ReadObject("Gender");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) Gender = (clGender)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   if (sr.Exists("HomeLocation"))
   {
     tmpRIParent = sr.ReadObject("HomeLocation");
     if (tmpRIParent != null)
     {
       if (tmpRIParent.Exists("ValueID"))
       {
        longValue = tmpRIParent.ReadInt64("ValueID");
        if(longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue)) HomeLocation = (clLocation)ClassCreator.AllStaticObjects[longValue];
       }
     }
   }
   // Children whose ID matches no existing element are skipped instead of being created.
   tmpRIParent = sr.ReadObject("Origin");
   if(tmpRIParent != null)
   {
     foreach(var tmpRIItem in tmpRIParent.Fields)
     {
       long tmpRIChildStaticID = 0;
       if (tmpRIItem.Value.Exists("StaticObjectID")) tmpRIChildStaticID = tmpRIItem.Value.ReadInt64("StaticObjectID");
       if (tmpRIChildStaticID != 0)
       {
         clOrigin unitOrigin = null;
         foreach (var unit in Origin) if (unit != null && unit.Static_ObjectID == tmpRIChildStaticID) { unitOrigin = unit; break; }
         // Only the first element with a matching static ID is initialised.
         if(unitOrigin != null) unitOrigin.InitMod(tmpRIItem.Value);
       }
     }
   }
}

/// <summary>
/// Returns the text form from a fresh writer, so every non-static object is written in full once
/// within this call.
/// </summary>
public string Serialize(string tag_name)
{
// An empty tag falls back to the class name, which is also the default tag that Deserialize looks
// for.
if(tag_name == "") tag_name = "Character";
 using(GStringWriter sw = new GStringWriter())
  {
   Serialize(sw, tag_name);
   return sw.ToString();
  }
 }

/// <summary>
/// Writes the ClassID check value and then each non-null field. A static object becomes a single
/// ".ObjectID" field. Any other object becomes a ".Hash" field, followed by a nested object under
/// the field's name when the writer has not seen that hash before. A caller that passes a null
/// writer gets a private one, and the output written to it is lost.
/// </summary>
public void Serialize(GStringWriter sw, string tag_name)
{
 if(tag_name == "") tag_name = "Character";
 if(sw == null) sw = new GStringWriter();
 sw.WriteObject(tag_name);
 // Deserialize compares this value and leaves the object empty if it differs, so the number must
 // stay the same in both places.
 sw.WriteField("ClassID", 1088662511630555345); //Serialize Class ID
//---Property
   if (s_Party != null) { if(s_Party.Party_ObjectID != 0) { sw.WriteField("s_Party.ObjectID", s_Party.Party_ObjectID); } else { sw.WriteField("s_Party.Hash", s_Party.GetHashCode()); if(!sw.ObjSet.Contains(s_Party.GetHashCode())){ s_Party.Serialize (sw, "s_Party"); sw.ObjSet.Add(s_Party.GetHashCode()); } } }
   // The hash is added to sw.ObjSet only after the nested object has been written.
   if (s_Inventory != null) { if(s_Inventory.Inventory_ObjectID != 0) { sw.WriteField("s_Inventory.ObjectID", s_Inventory.Inventory_ObjectID); } else { sw.WriteField("s_Inventory.Hash", s_Inventory.GetHashCode()); if(!sw.ObjSet.Contains(s_Inventory.GetHashCode())){ s_Inventory.Serialize (sw, "s_Inventory"); sw.ObjSet.Add(s_Inventory.GetHashCode()); } } }
   if (this.StatSystem != null) { if(this.StatSystem.StatSystem_ObjectID != 0) { sw.WriteField("StatSystem.ObjectID", this.StatSystem.StatSystem_ObjectID); } else { sw.WriteField("StatSystem.Hash", this.StatSystem.GetHashCode()); if(!sw.ObjSet.Contains(this.StatSystem.GetHashCode())){ this.StatSystem.Serialize (sw, "StatSystem"); sw.ObjSet.Add(this.StatSystem.GetHashCode()); } } }
   if (this.SkillSystem != null) { if(this.SkillSystem.SkillSystem_ObjectID != 0) { sw.WriteField("SkillSystem.ObjectID", this.SkillSystem.SkillSystem_ObjectID); } else { sw.WriteField("SkillSystem.Hash", this.SkillSystem.GetHashCode()); if(!sw.ObjSet.Contains(this.SkillSystem.GetHashCode())){ this.SkillSystem.Serialize (sw, "SkillSystem"); sw.ObjSet.Add(this.SkillSystem.GetHashCode()); } } }
   if (Dress != null) { if(Dress.clItem_ObjectID != 0) { sw.WriteField("Dress.ObjectID", Dress.clItem_ObjectID); } else { sw.WriteField("Dress.Hash", Dress.GetHashCode()); if(!sw.ObjSet.Contains(Dress.GetHashCode())){ Dress.Serialize (sw, "Dress"); sw.ObjSet.Add(Dress.GetHashCode()); } } }
   if (Face != null) { if(Face.clFace_ObjectID != 0) { sw.WriteField("Face.ObjectID", Face.clFace_ObjectID); } else { sw.WriteField("Face.Hash", Face.GetHashCode()); if(!sw.ObjSet.Contains(Face.GetHashCode())){ Face.Serialize (sw, "Face"); sw.ObjSet.Add(Face.GetHashCode()); } } }
   if (Gender != null) { if(Gender.clGender_ObjectID != 0) { sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID); } else { sw.WriteField("Gender.Hash", Gender.GetHashCode()); if(!sw.ObjSet.Contains(Gender.GetHashCode())){ Gender.Serialize (sw, "Gender"); sw.ObjSet.Add(Gender.GetHashCode()); } } }
   if (HomeLocation != null) { if(HomeLocation.clLocation_ObjectID != 0) { sw.WriteField("HomeLocation.ObjectID", HomeLocation.clLocation_ObjectID); } else { sw.WriteField("HomeLocation.Hash", HomeLocation.GetHashCode()); if(!sw.ObjSet.Contains(HomeLocation.GetHashCode())){ HomeLocation.Serialize (sw, "HomeLocation"); sw.ObjSet.Add(HomeLocation.GetHashCode()); } } }
   // Null elements write no key at all, and Deserialize leaves those slots null because it
   // pre-sizes the list. For example, [A, null] writes Count 2 and keys only for index 0.
   if (Origin != null) { sw.WriteObject("Origin"); sw.WriteField("Count", Origin.Count); for(int i=0; i<Origin.Count; i++) { if (Origin[i] != null) { if(Origin[i].clOrigin_ObjectID != 0) { sw.WriteField("Origin[" + i + "].ObjectID", Origin[i].clOrigin_ObjectID); } else { sw.WriteField("Origin[" + i + "].Hash", Origin[i].GetHashCode()); if(!sw.ObjSet.Contains(Origin[i].GetHashCode())){ Origin[i].Serialize (sw, "Origin[" + i + "]"); sw.ObjSet.Add(Origin[i].GetHashCode()); } } } } sw.WriteEndObject("Origin"); }
 sw.WriteEndObject(tag_name);
}

/// <summary>
/// Returns null when the text has no root or the tagged object has no fields. Returns an empty
/// character when ClassID does not match. Otherwise returns a character filled by Deserialize, and
/// isStatic controls whether its StaticObjectID is registered.
/// </summary>
public static Character Deserialize(string data, string tag_name, bool isStatic = false)
{
if(tag_name == "") tag_name = "Character";
 using(GStringReader sr = new GStringReader(data))
 {
  if(sr.RootObject != null)
  {
   ReadItem ri = sr.RootObject.ReadObject(tag_name);
   try
    {
     if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
      {
       Character obj = new Character();
       // The class-ID check guards only the field read. The new object is returned either way.
       if(ri.ReadInt64("ClassID") == 1088662511630555345) obj.Deserialize(ri, isStatic); //Check Class ID
       return obj;
      }
    }
   catch(Exception ex)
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
/// Rebuilds every field from scratch: all references are first cleared and Origin is reset to an
/// empty list, so a field absent from the text ends up null. Each field resolves by static ID, then
/// by a hash already read, and otherwise by deserializing its nested object.
/// </summary>
public void Deserialize(ReadItem sr, bool isStatic = false)
{
//---Property
  s_Party = null;
  s_Inventory = null;
  StatSystem = null;
  SkillSystem = null;
  Dress = null;
  Face = null;
  Gender = null;
  HomeLocation = null;
  // A text without an Origin block leaves an empty list, never null, unlike the binary readers.
  Origin = new List<clOrigin>();
  if(sr != null)
  {
   int hashValue = 0;
   long tmpObjID = 0;
   ReadItem tmpRI = null;
   // Registers this character under its static ID only when isStatic is set and no other object
   // already holds that ID. The first registration wins.
   if(sr.Exists("StaticObjectID") & isStatic) { Character_ObjectID = sr.ReadInt64("StaticObjectID"); if(Character_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Character_ObjectID)) ClassCreator.AllStaticObjects[Character_ObjectID] = this; }
   // A static reference is looked up in ClassCreator.StaticObjects. An ID that is zero or
   // unregistered leaves the field null.
   if(sr.Exists("s_Party.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("s_Party.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) s_Party = (Party)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("s_Party") || sr.Exists("s_Party.Hash"))
    {
     // The hash key lets two fields that point to the same object resolve to one instance within
     // this reader.
     hashValue = sr.ReadInt32("s_Party.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       s_Party = (Party)sr.StringReader.Objects[hashValue];
      }
     else
      {
       // A new party is created even when the nested object cannot be read, and it is then filled
       // from whatever ReadObject returns.
       s_Party = new Party();
       tmpRI = sr.ReadObject("s_Party");
       s_Party.Deserialize(tmpRI, isStatic);
       // Registered only after it has been filled, so the hash is known to later fields but not to
       // references inside the party's own data.
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = s_Party;
       }
      }
   if(sr.Exists("s_Inventory.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("s_Inventory.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) s_Inventory = (Inventory)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
    {
     hashValue = sr.ReadInt32("s_Inventory.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       s_Inventory = (Inventory)sr.StringReader.Objects[hashValue];
      }
     else
      {
       s_Inventory = new Inventory();
       tmpRI = sr.ReadObject("s_Inventory");
       s_Inventory.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = s_Inventory;
       }
      }
   if(sr.Exists("StatSystem.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("StatSystem.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) StatSystem = (StatSystem)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("StatSystem") || sr.Exists("StatSystem.Hash"))
    {
     hashValue = sr.ReadInt32("StatSystem.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       StatSystem = (StatSystem)sr.StringReader.Objects[hashValue];
      }
     else
      {
       StatSystem = new StatSystem();
       tmpRI = sr.ReadObject("StatSystem");
       StatSystem.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = StatSystem;
       }
      }
   if(sr.Exists("SkillSystem.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("SkillSystem.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) SkillSystem = (SkillSystem)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("SkillSystem") || sr.Exists("SkillSystem.Hash"))
    {
     hashValue = sr.ReadInt32("SkillSystem.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       SkillSystem = (SkillSystem)sr.StringReader.Objects[hashValue];
      }
     else
      {
       SkillSystem = new SkillSystem();
       tmpRI = sr.ReadObject("SkillSystem");
       SkillSystem.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = SkillSystem;
       }
      }
   if(sr.Exists("Dress.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("Dress.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) Dress = (clItem)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("Dress") || sr.Exists("Dress.Hash"))
    {
     hashValue = sr.ReadInt32("Dress.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       Dress = (clItem)sr.StringReader.Objects[hashValue];
      }
     else
      {
       Dress = new clItem();
       tmpRI = sr.ReadObject("Dress");
       Dress.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = Dress;
       }
      }
   if(sr.Exists("Face.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("Face.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) Face = (clFace)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("Face") || sr.Exists("Face.Hash"))
    {
     hashValue = sr.ReadInt32("Face.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       Face = (clFace)sr.StringReader.Objects[hashValue];
      }
     else
      {
       Face = new clFace();
       tmpRI = sr.ReadObject("Face");
       Face.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = Face;
       }
      }
   if(sr.Exists("Gender.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("Gender.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) Gender = (clGender)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("Gender") || sr.Exists("Gender.Hash"))
    {
     hashValue = sr.ReadInt32("Gender.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       Gender = (clGender)sr.StringReader.Objects[hashValue];
      }
     else
      {
       Gender = new clGender();
       tmpRI = sr.ReadObject("Gender");
       Gender.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = Gender;
       }
      }
   if(sr.Exists("HomeLocation.ObjectID"))
    {
     tmpObjID = sr.ReadInt64("HomeLocation.ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) HomeLocation = (clLocation)ClassCreator.StaticObjects[tmpObjID];
    }
   else if(sr.Exists("HomeLocation") || sr.Exists("HomeLocation.Hash"))
    {
     hashValue = sr.ReadInt32("HomeLocation.Hash");
     if(hashValue != 0 && sr.StringReader.Exists(hashValue))
      {
       HomeLocation = (clLocation)sr.StringReader.Objects[hashValue];
      }
     else
      {
       HomeLocation = new clLocation();
       tmpRI = sr.ReadObject("HomeLocation");
       HomeLocation.Deserialize(tmpRI, isStatic);
       if(hashValue != 0) sr.StringReader.Objects[hashValue] = HomeLocation;
       }
      }
   // Reads the list block, pre-sizes it to Count, and resolves each index by its ObjectID or Hash
   // key. Indexes that have neither key stay null.
   tmpRI = sr.ReadObject("Origin");
   if(tmpRI != null)
    {
     int listCounter = tmpRI.ReadInt32("Count");
     // For example, a Count of 3 with keys only for index 0 and index 2 gives [first origin, null,
     // third origin].
     Origin = new List<clOrigin>(new clOrigin[listCounter]);
     for(int i=0; i<listCounter; i++)
      {
       // Element keys live inside the list block, so lookups use tmpRI rather than the character's
       // own item.
       if(tmpRI.Exists("Origin[" + i + "].ObjectID"))
        {
         tmpObjID = tmpRI.ReadInt64("Origin[" + i + "].ObjectID"); if(tmpObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpObjID)) Origin[i] = (clOrigin)ClassCreator.StaticObjects[tmpObjID];
        }
       else if(tmpRI.Exists("Origin[" + i + "]") || tmpRI.Exists("Origin[" + i + "].Hash"))
        {
         hashValue = tmpRI.ReadInt32("Origin[" + i + "].Hash");
         if(hashValue != 0 && tmpRI.StringReader.Exists(hashValue))
          {
           Origin[i] = (clOrigin)tmpRI.StringReader.Objects[hashValue];
          }
         else
          {
           // A new origin is built for each index that has a nested block or an unresolved hash,
           // and it is registered under its hash when that hash is nonzero.
           Origin[i] = new clOrigin();
           ReadItem ri = tmpRI.ReadObject("Origin[" + i + "]");
           Origin[i].Deserialize(ri, isStatic);
           if(hashValue != 0) tmpRI.StringReader.Objects[hashValue] = Origin[i];
          }
        }
      }
    }
  }
 }
}}
