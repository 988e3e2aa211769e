/*
 * Builds a static table mapping field keys to delegates, each of which reads one clCharacter field
 * from a GBufferReader and assigns it onto the given character. Scalar fields are read directly.
 * Object and collection fields use a tag scheme that tells apart null, shared static objects
 * looked up by id in ClassCreator.StaticObjects, objects already read from the same reader, and
 * new objects created by type name and filled through their own DeserializeBinVersionSafe. Each
 * delegate consumes its field's bytes in sequence, so the caller must invoke the reader matching
 * the key at the current stream position.
 */
using System.Collections.Generic;
using System.IO;
using IO = System.IO;
using System.Xml.Serialization;
namespace LogicEngine
{
    /// <summary>
    /// Персонаж или нпс
    /// </summary>
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// ReadField keys each reader by Utils.GetHash of a field name and a type string. Every
        /// delegate reads only its own field from br and writes the result straight onto obj,
        /// replacing the previous value. Scalar readers such as ID, Energy, HP or HealingStatus
        /// read one value with no tag. HealingStatus casts the Int32 to eHealingStatus without a
        /// range check, so any integer is accepted.
        /// </summary>
        private static Dictionary<string, DReadclCharacterField> ReadField = new Dictionary<string, DReadclCharacterField>() { { Utils.GetHash("ID", "long"), (GBufferReader br, clCharacter obj) => { obj.ID = br.ReadInt64(); } }, { Utils.GetHash("AbItems", "List<clAbilityItem>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// A count of -1 gives a null list, while 0 gives an empty one. Any other negative count also gives
// an empty list, because the loop body never runs.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.AbItems = null;
else
{
 // A fresh list is built on every read, so elements already in obj.AbItems are discarded rather
 // than merged.
 obj.AbItems = new System.Collections.Generic.List<clAbilityItem>();
 for (int i = 0; i < tempCountList; i++)
 {
  // Each element starts with an Int32 tag. -1 means null and -2 means a static object id follows.
  // Any other value is a per-reader object key, which is either already known to br or is followed
  // by a type name and the object's own data.
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.AbItems.Add(null);
  else if (tempTypeHash == -2)
  {
   // Id 0 is never looked up and gives null, as does an id missing from
   // ClassCreator.StaticObjects. For example, tag -2 followed by id 42 adds null unless
   // StaticObjects holds key 42. The cast is a hard cast, so an entry of another type throws
   // InvalidCastException.
   long tempId = br.ReadInt64();
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[tempId]);
   else obj.AbItems.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.AbItems.Add((clAbilityItem)br.GetReadObject(tempTypeHash));
  else
  {
   // An unseen key is followed by a type name string. The as cast turns an instance of the wrong
   // type into null instead of throwing.
   var tempObj=ClassCreator.Create(br.ReadString()) as clAbilityItem;
   if (tempObj!=null)
   {
    // The object is registered under its key before its body is read. Any nested reference back to
    // the same key during DeserializeBinVersionSafe therefore resolves to this instance, and later
    // occurrences reuse it instead of creating a copy.
    br.AddToReadObject(tempTypeHash,tempObj);
    tempObj.DeserializeBinVersionSafe(br);
   }
   // Every branch adds exactly one element, null included, so the list always ends with as many
   // entries as the count read.
   obj.AbItems.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Activity", "clTaskType"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
// Single-reference fields use the same tag scheme as list elements but have no count in front.
tempTypeHash = br.ReadInt32();
if (tempTypeHash == -1) obj.Activity = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 // As in the lists, id 0 or an id missing from StaticObjects leaves the field null rather than
 // keeping its old value.
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Activity = (clTaskType)ClassCreator.StaticObjects[tempId];
 else obj.Activity = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.Activity =(clTaskType)br.GetReadObject(tempTypeHash);
else
{
 // The field is assigned before the null check. A type name that ClassCreator.Create cannot turn
 // into a clTaskType therefore leaves Activity null.
 obj.Activity =ClassCreator.Create(br.ReadString()) as clTaskType;
 if (obj.Activity!=null)
 {
  // Registering before deserializing lets a nested field that points back to this key receive the
  // same object while its data is still being read.
  br.AddToReadObject(tempTypeHash,obj.Activity);
  obj.Activity.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("Books", "Dictionary<long,int>"), (GBufferReader br, clCharacter obj) => { int tempCountList;
// Books pairs carry no tag: each entry is an Int64 key followed directly by an Int32 value.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Books = null;
else
{
 obj.Books = new System.Collections.Generic.Dictionary<long, int>();
 for (int i = 0; i < tempCountList; i++)
 {
  long tempKey = br.ReadInt64();
  int tempValue = br.ReadInt32();
  // The indexer overwrites, so a repeated key keeps its last value. For example, pairs (5,1) then
  // (5,3) leave Books[5] equal to 3, with Count 1.
  obj.Books[tempKey] = tempValue;
 }
} } }, { Utils.GetHash("ChatInterval", "int"), (GBufferReader br, clCharacter obj) => { obj.ChatInterval = br.ReadInt32(); } }, { Utils.GetHash("Comments", "List<clFlavourText>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Comments = null;
else
{
 obj.Comments = new System.Collections.Generic.List<clFlavourText>();
 for (int i = 0; i < tempCountList; i++)
 {
  // The tag is read afresh for each element; tempTypeHash only carries the current element's tag.
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Comments.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // A failed static lookup still adds null, so later comments keep their positions.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Comments.Add((clFlavourText)ClassCreator.StaticObjects[tempId]);
   else obj.Comments.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Comments.Add((clFlavourText)br.GetReadObject(tempTypeHash));
  else
  {
   // Whether Create yields a clFlavourText or null, the element is appended below exactly once.
   var tempObj=ClassCreator.Create(br.ReadString()) as clFlavourText;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Comments.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Conditions", "clList<clCondition>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
tempCountList = br.ReadInt32();
if (tempCountList == -1)
 obj.Conditions = null;
else
{
 // Conditions is rebuilt as a new clList<clCondition>, and only Add is used on it. Element
 // handling matches the List readers.
 obj.Conditions = new clList<clCondition>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash=br.ReadInt32();
  if (tempTypeHash == -1) obj.Conditions.Add(null);
  else if (tempTypeHash==-2)
  {
   long tempId = br.ReadInt64();
   // Only a nonzero id found in StaticObjects is shared; that same instance is then held by this
   // list and by the static table.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Conditions.Add((clCondition)ClassCreator.StaticObjects[tempId]);
   else obj.Conditions.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Conditions.Add((clCondition)br.GetReadObject(tempTypeHash));
  else
  {
   // The created object is cast with as, unlike the hard casts in the two lookup branches above.
   var tempObj=ClassCreator.Create(br.ReadString()) as clCondition;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Conditions.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Crafts", "Dictionary<long,clCraft>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
tempCountList = br.ReadInt32();
if (tempCountList == -1)
 obj.Crafts = null;
else
{
 obj.Crafts = new System.Collections.Generic.Dictionary<long, clCraft>();
 for (int i = 0; i < tempCountList; i++)
 {
  // Each entry is an Int64 key followed by a tagged clCraft value. The key must be read first
  // because the value's length depends on its tag.
  long tempKey = br.ReadInt64();
  tempTypeHash = br.ReadInt32();
  clCraft tempValue;
  // A -1 tag gives a null value that is still stored under its key.
  if (tempTypeHash == -1) tempValue = null;
  else if (tempTypeHash==-2)
  {
   long tempId = br.ReadInt64();
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) tempValue = (clCraft)ClassCreator.StaticObjects[tempId];
   else tempValue = null;
  }
  else if (br.ContainReadObject(tempTypeHash))
   tempValue = (clCraft)br.GetReadObject(tempTypeHash);
  else
  {
   // Only this branch reads a type name. The bytes used by one value are: just the tag for -1 or a
   // known key, the tag plus an Int64 for -2, and the tag plus a string plus the body otherwise.
   tempValue=ClassCreator.Create(br.ReadString()) as clCraft;
   if (tempValue!=null)
   {
    br.AddToReadObject(tempTypeHash, tempValue);
    tempValue.DeserializeBinVersionSafe(br);
   }
  }
  // Null values are kept, so Crafts can map keys to null. A repeated key replaces the earlier
  // value.
  obj.Crafts[tempKey] = tempValue;
 }
} } }, { Utils.GetHash("Dress", "clItem"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
if (tempTypeHash == -1) obj.Dress = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 // A shared clItem taken from StaticObjects here is the same instance other holders see, not a
 // copy made by this reader.
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Dress = (clItem)ClassCreator.StaticObjects[tempId];
 else obj.Dress = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.Dress =(clItem)br.GetReadObject(tempTypeHash);
else
{
 // If Create yields null, nothing is registered and no body is read for this field.
 obj.Dress =ClassCreator.Create(br.ReadString()) as clItem;
 if (obj.Dress!=null)
 {
  // Dress is registered under its key in br. A later Items or Equipment entry with the same key
  // will reuse this instance.
  br.AddToReadObject(tempTypeHash,obj.Dress);
  obj.Dress.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("Energy", "int"), (GBufferReader br, clCharacter obj) => { obj.Energy = br.ReadInt32(); } }, { Utils.GetHash("Equipment", "Dictionary<long,clItem>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
tempCountList = br.ReadInt32();
if (tempCountList == -1)
 obj.Equipment = null;
else
{
 // Equipment uses the same key-then-tagged-value layout as Crafts, with clItem values.
 obj.Equipment = new System.Collections.Generic.Dictionary<long, clItem>();
 for (int i = 0; i < tempCountList; i++)
 {
  long tempKey = br.ReadInt64();
  tempTypeHash = br.ReadInt32();
  clItem tempValue;
  if (tempTypeHash == -1) tempValue = null;
  else if (tempTypeHash==-2)
  {
   long tempId = br.ReadInt64();
   // A hard cast from StaticObjects throws if the stored object is not a clItem.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) tempValue = (clItem)ClassCreator.StaticObjects[tempId];
   else tempValue = null;
  }
  else if (br.ContainReadObject(tempTypeHash))
   tempValue = (clItem)br.GetReadObject(tempTypeHash);
  else
  {
   // Objects created here go into the same br table that Dress and Items use. A key seen first in
   // any of them is shared by all later references.
   tempValue=ClassCreator.Create(br.ReadString()) as clItem;
   if (tempValue!=null)
   {
    br.AddToReadObject(tempTypeHash, tempValue);
    tempValue.DeserializeBinVersionSafe(br);
   }
  }
  // As with Crafts, duplicate keys keep only the last value read.
  obj.Equipment[tempKey] = tempValue;
 }
} } }, { Utils.GetHash("Face", "clFace"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// -1 sets Face to null even if the character already had one, because every reader replaces the
// field.
if (tempTypeHash == -1) obj.Face = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Face = (clFace)ClassCreator.StaticObjects[tempId];
 else obj.Face = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.Face =(clFace)br.GetReadObject(tempTypeHash);
else
{
 // Face is created from the type name in the stream, so a subtype of clFace is kept as that
 // subtype.
 obj.Face =ClassCreator.Create(br.ReadString()) as clFace;
 if (obj.Face!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.Face);
  obj.Face.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("Gender", "clGender"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// Gender follows the same single-reference scheme as Face.
if (tempTypeHash == -1) obj.Gender = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Gender = (clGender)ClassCreator.StaticObjects[tempId];
 else obj.Gender = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.Gender =(clGender)br.GetReadObject(tempTypeHash);
else
{
 obj.Gender =ClassCreator.Create(br.ReadString()) as clGender;
 if (obj.Gender!=null)
 {
  // Gender is registered before its body so nested references to this key see this instance.
  br.AddToReadObject(tempTypeHash,obj.Gender);
  obj.Gender.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("HasRoom", "bool"), (GBufferReader br, clCharacter obj) => { obj.HasRoom = br.ReadBool(); } }, { Utils.GetHash("HealingStatus", "eHealingStatus"), (GBufferReader br, clCharacter obj) => { obj.HealingStatus =(eHealingStatus) br.ReadInt32(); } }, { Utils.GetHash("HealthHistory", "clList<clHealthItem>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// HealthHistory uses the count and tag layout of the lists above, into a new clList<clHealthItem>.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
 obj.HealthHistory = null;
else
{
 obj.HealthHistory = new clList<clHealthItem>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.HealthHistory.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // An id not present in StaticObjects still occupies a slot as null.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.HealthHistory.Add((clHealthItem)ClassCreator.StaticObjects[tempId]);
   else obj.HealthHistory.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.HealthHistory.Add((clHealthItem)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clHealthItem;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // Nested DeserializeBinVersionSafe calls share br, so their own object keys land in the same
    // table as this one's.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.HealthHistory.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("History", "List<clCharacterHistory>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// History, like every collection here, is null only for the exact count -1.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.History = null;
else
{
 obj.History = new System.Collections.Generic.List<clCharacterHistory>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.History.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // Shared clCharacterHistory entries come from StaticObjects by id, not from the per-reader
   // table.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.History.Add((clCharacterHistory)ClassCreator.StaticObjects[tempId]);
   else obj.History.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.History.Add((clCharacterHistory)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clCharacterHistory;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // If the nested read throws, the object has already been registered in br but is not yet added
    // to History.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.History.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("HomeLocation", "clLocation"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// HomeLocation and TravelLocation are read by separate readers. A clLocation with the same key in
// both becomes one shared instance.
if (tempTypeHash == -1) obj.HomeLocation = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 // Static lookup requires both a nonzero id and a present key; either failing yields null.
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.HomeLocation = (clLocation)ClassCreator.StaticObjects[tempId];
 else obj.HomeLocation = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.HomeLocation =(clLocation)br.GetReadObject(tempTypeHash);
else
{
 // A type name mapping to a non-clLocation type leaves HomeLocation null.
 obj.HomeLocation =ClassCreator.Create(br.ReadString()) as clLocation;
 if (obj.HomeLocation!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.HomeLocation);
  obj.HomeLocation.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("HP", "int"), (GBufferReader br, clCharacter obj) => { obj.HP = br.ReadInt32(); } }, { Utils.GetHash("Hunger", "int"), (GBufferReader br, clCharacter obj) => { obj.Hunger = br.ReadInt32(); } }, { Utils.GetHash("ItemEffects", "List<clItemEffect>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// ItemEffects follows the same count and tag layout; the count is read before any element.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.ItemEffects = null;
else
{
 obj.ItemEffects = new System.Collections.Generic.List<clItemEffect>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.ItemEffects.Add(null);
  else if (tempTypeHash==-2)
  {
   long tempId = br.ReadInt64();
   // The hard cast on a static entry fails loudly rather than storing a wrong-typed effect.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.ItemEffects.Add((clItemEffect)ClassCreator.StaticObjects[tempId]);
   else obj.ItemEffects.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.ItemEffects.Add((clItemEffect)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clItemEffect;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.ItemEffects.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Items", "List<clItem>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Items is rebuilt from scratch; any clItem keys already read through Dress or Equipment are
// reused from br.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Items = null;
else
{
 obj.Items = new System.Collections.Generic.List<clItem>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Items.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // A stored null for a missing static id keeps the list length equal to the count.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Items.Add((clItem)ClassCreator.StaticObjects[tempId]);
   else obj.Items.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Items.Add((clItem)br.GetReadObject(tempTypeHash));
  else
  {
   // Only a string is read before creation; the object's contents follow in its own format.
   var tempObj=ClassCreator.Create(br.ReadString()) as clItem;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Items.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("KnownSpells", "List<clSpell>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// KnownSpells holds clSpell objects and is separate from Spells, which holds clSpellData.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.KnownSpells = null;
else
{
 obj.KnownSpells = new System.Collections.Generic.List<clSpell>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.KnownSpells.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // Id 0 is treated as null before any dictionary lookup.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.KnownSpells.Add((clSpell)ClassCreator.StaticObjects[tempId]);
   else obj.KnownSpells.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.KnownSpells.Add((clSpell)br.GetReadObject(tempTypeHash));
  else
  {
   // Create's result is added whether or not it matched clSpell, so a failed match stores null.
   var tempObj=ClassCreator.Create(br.ReadString()) as clSpell;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.KnownSpells.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("MaxEnergy", "int"), (GBufferReader br, clCharacter obj) => { obj.MaxEnergy = br.ReadInt32(); } }, { Utils.GetHash("Name", "string"), (GBufferReader br, clCharacter obj) => { obj.Name = br.ReadString(); } }, { Utils.GetHash("NickName", "string"), (GBufferReader br, clCharacter obj) => { obj.NickName = br.ReadString(); } }, { Utils.GetHash("Origin", "List<clOrigin>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Origin uses the same count and tag layout; -1 makes the list null rather than empty.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Origin = null;
else
{
 obj.Origin = new System.Collections.Generic.List<clOrigin>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Origin.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // Shared clOrigin objects come from StaticObjects and are not registered in br.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Origin.Add((clOrigin)ClassCreator.StaticObjects[tempId]);
   else obj.Origin.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Origin.Add((clOrigin)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clOrigin;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // Registration in br comes first, so nested data pointing back to this origin resolves to it.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Origin.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Perks", "List<clPerk>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Perks is replaced by a new list on every read.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
 obj.Perks = null;
else
{
 obj.Perks = new System.Collections.Generic.List<clPerk>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Perks.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // A static id lookup failure adds null instead of skipping the element.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Perks.Add((clPerk)ClassCreator.StaticObjects[tempId]);
   else obj.Perks.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Perks.Add((clPerk)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clPerk;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // The perk's body is read only when creation succeeded.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Perks.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Quest", "clQuest"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// Quest is a single reference; -1 clears it.
if (tempTypeHash == -1) obj.Quest = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 // A shared quest from StaticObjects is the same instance the static table holds.
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Quest = (clQuest)ClassCreator.StaticObjects[tempId];
 else obj.Quest = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.Quest =(clQuest)br.GetReadObject(tempTypeHash);
else
{
 // The assignment happens before the null check, so a failed creation leaves Quest null.
 obj.Quest =ClassCreator.Create(br.ReadString()) as clQuest;
 if (obj.Quest!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.Quest);
  obj.Quest.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("Relations", "List<clRelation>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Relations uses the count and tag layout shared by the list readers.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Relations = null;
else
{
 obj.Relations = new System.Collections.Generic.List<clRelation>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Relations.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // A missing static relation still adds a null slot.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Relations.Add((clRelation)ClassCreator.StaticObjects[tempId]);
   else obj.Relations.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Relations.Add((clRelation)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clRelation;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // The body is read after registration, so cyclic references between relations resolve to
    // existing instances.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Relations.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Skills", "List<clSkill>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Skills with count 0 becomes an empty list, not null.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Skills = null;
else
{
 obj.Skills = new System.Collections.Generic.List<clSkill>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Skills.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // The hard cast throws if the static entry is not a clSkill.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Skills.Add((clSkill)ClassCreator.StaticObjects[tempId]);
   else obj.Skills.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Skills.Add((clSkill)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clSkill;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // Nested reads advance br past this skill's data before the next tag is read.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Skills.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("SleepTime", "int"), (GBufferReader br, clCharacter obj) => { obj.SleepTime = br.ReadInt32(); } }, { Utils.GetHash("SleepWish", "int"), (GBufferReader br, clCharacter obj) => { obj.SleepWish = br.ReadInt32(); } }, { Utils.GetHash("Spells", "List<clSpellData>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Spells holds clSpellData and is read independently of KnownSpells.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
 obj.Spells = null;
else
{
 obj.Spells = new System.Collections.Generic.List<clSpellData>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Spells.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // Id 0 or an unknown id yields null.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Spells.Add((clSpellData)ClassCreator.StaticObjects[tempId]);
   else obj.Spells.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Spells.Add((clSpellData)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clSpellData;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // The new spell data is registered before its body is read, so later keys can reuse it.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Spells.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("Stamina", "int"), (GBufferReader br, clCharacter obj) => { obj.Stamina = br.ReadInt32(); } }, { Utils.GetHash("Stats", "List<clStat>"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
int tempCountList;
// Stats is rebuilt from the count and tagged elements.
tempCountList = br.ReadInt32();
if (tempCountList == -1)
obj.Stats = null;
else
{
 obj.Stats = new System.Collections.Generic.List<clStat>();
 for (int i = 0; i < tempCountList; i++)
 {
  tempTypeHash = br.ReadInt32();
  if (tempTypeHash == -1) obj.Stats.Add(null);
  else if (tempTypeHash == -2)
  {
   long tempId = br.ReadInt64();
   // A static stat entry of the wrong type throws at the hard cast.
   if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.Stats.Add((clStat)ClassCreator.StaticObjects[tempId]);
   else obj.Stats.Add(null);
  }
  else if (br.ContainReadObject(tempTypeHash))
   obj.Stats.Add((clStat)br.GetReadObject(tempTypeHash));
  else
  {
   var tempObj=ClassCreator.Create(br.ReadString()) as clStat;
   if (tempObj!=null)
   {
    br.AddToReadObject(tempTypeHash,tempObj);
    // The stat's body is read only when Create produced a clStat.
    tempObj.DeserializeBinVersionSafe(br);
   }
   obj.Stats.Add(tempObj);
  }
 }
} } }, { Utils.GetHash("StatusLog", "clStatusLog"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// StatusLog uses the single-reference scheme; a known key returns the instance read earlier from
// br.
if (tempTypeHash == -1) obj.StatusLog = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.StatusLog = (clStatusLog)ClassCreator.StaticObjects[tempId];
 else obj.StatusLog = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.StatusLog =(clStatusLog)br.GetReadObject(tempTypeHash);
else
{
 // A failed type match leaves StatusLog null and reads no further bytes for it.
 obj.StatusLog =ClassCreator.Create(br.ReadString()) as clStatusLog;
 if (obj.StatusLog!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.StatusLog);
  obj.StatusLog.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("TravelLocation", "clLocation"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// TravelLocation may resolve to the same instance as HomeLocation when both carry the same key.
if (tempTypeHash == -1) obj.TravelLocation = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.TravelLocation = (clLocation)ClassCreator.StaticObjects[tempId];
 else obj.TravelLocation = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.TravelLocation =(clLocation)br.GetReadObject(tempTypeHash);
else
{
 // A newly created location is registered in br before it is filled.
 obj.TravelLocation =ClassCreator.Create(br.ReadString()) as clLocation;
 if (obj.TravelLocation!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.TravelLocation);
  obj.TravelLocation.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("TrueName", "clCharacterName"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// TrueName follows the same single-reference scheme.
if (tempTypeHash == -1) obj.TrueName = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.TrueName = (clCharacterName)ClassCreator.StaticObjects[tempId];
 else obj.TrueName = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.TrueName =(clCharacterName)br.GetReadObject(tempTypeHash);
else
{
 // A clCharacterName subtype named in the stream is created as that subtype.
 obj.TrueName =ClassCreator.Create(br.ReadString()) as clCharacterName;
 if (obj.TrueName!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.TrueName);
  obj.TrueName.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("EffectSystem", "clEffectSystem"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// EffectSystem resets to null on tag -1, replacing any system the character had.
if (tempTypeHash == -1) obj.EffectSystem = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.EffectSystem = (clEffectSystem)ClassCreator.StaticObjects[tempId];
 else obj.EffectSystem = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.EffectSystem =(clEffectSystem)br.GetReadObject(tempTypeHash);
else
{
 // A new effect system is created by type name and registered before its body is read.
 obj.EffectSystem =ClassCreator.Create(br.ReadString()) as clEffectSystem;
 if (obj.EffectSystem!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.EffectSystem);
  obj.EffectSystem.DeserializeBinVersionSafe(br);
 }
} }  }, { Utils.GetHash("ConditionSystem", "clConditionSystem"), (GBufferReader br, clCharacter obj) => { int tempTypeHash;
tempTypeHash = br.ReadInt32();
// ConditionSystem is read last among the initializer's entries, using the same scheme.
if (tempTypeHash == -1) obj.ConditionSystem = null;
else if (tempTypeHash==-2)
{
 long tempId = br.ReadInt64();
 if (tempId!=0 && ClassCreator.StaticObjects.ContainsKey(tempId)) obj.ConditionSystem = (clConditionSystem)ClassCreator.StaticObjects[tempId];
 else obj.ConditionSystem = null;
}
else if (br.ContainReadObject(tempTypeHash)) obj.ConditionSystem =(clConditionSystem)br.GetReadObject(tempTypeHash);
else
{
 // If creation yields something other than clConditionSystem, the field is left null.
 obj.ConditionSystem =ClassCreator.Create(br.ReadString()) as clConditionSystem;
 if (obj.ConditionSystem!=null)
 {
  br.AddToReadObject(tempTypeHash,obj.ConditionSystem);
  obj.ConditionSystem.DeserializeBinVersionSafe(br);
 }
} }  } };

        /// <summary>
        /// Runs once before clCharacter is first used and after the ReadField initializer, so every
        /// string-hash key it reads already exists. A name or type string that differs from the
        /// initializer's would throw KeyNotFoundException and surface as a
        /// TypeInitializationException.
        /// </summary>
        static clCharacter()
        {
            // Every reader is registered a second time under the numeric-key hash that the
            // version-safe writer emits first, so a field resolves by either key.
            ReadField[Utils.GetHash(3567536618255688389, 8)] = ReadField[Utils.GetHash("ID", "long")];
            // The alias stores the very same delegate instance, so both keys run identical code.
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")];
            ReadField[Utils.GetHash(678427406629043903, 1099703687131755458)] = ReadField[Utils.GetHash("Activity", "clTaskType")];
            // Each numeric pair goes to a different GetHash overload from the name strings and
            // must be copied exactly.
            ReadField[Utils.GetHash(7045808239381163951, 1)] = ReadField[Utils.GetHash("Books", "Dictionary<long,int>")];
            ReadField[Utils.GetHash(3272497523339692473, 1)] = ReadField[Utils.GetHash("ChatInterval", "int")];
            ReadField[Utils.GetHash(7373381316106712071, 7584899272888242565)] = ReadField[Utils.GetHash("Comments", "List<clFlavourText>")];
            ReadField[Utils.GetHash(4071944743000791335, 7836954027538511610)] = ReadField[Utils.GetHash("Conditions", "clList<clCondition>")];
            ReadField[Utils.GetHash(1856234348186203165, 2901069460867486357)] = ReadField[Utils.GetHash("Crafts", "Dictionary<long,clCraft>")];
            ReadField[Utils.GetHash(6290491737513605201, 6521831278073530071)] = ReadField[Utils.GetHash("Dress", "clItem")];
            ReadField[Utils.GetHash(1225737268976710511, 1)] = ReadField[Utils.GetHash("Energy", "int")];
            // Several aliases repeat a second argument, such as Dress, Equipment and Items. Only
            // the pair as a whole must differ, because the indexer silently replaces an entry
            // whose key already exists.
            ReadField[Utils.GetHash(1345772540668222020, 6521831278073530071)] = ReadField[Utils.GetHash("Equipment", "Dictionary<long,clItem>")];
            ReadField[Utils.GetHash(361178198359265723, 415221420086872726)] = ReadField[Utils.GetHash("Face", "clFace")];
            ReadField[Utils.GetHash(7062285804110812120, 8179155949651958877)] = ReadField[Utils.GetHash("Gender", "clGender")];
            ReadField[Utils.GetHash(7092192426982680903, 3)] = ReadField[Utils.GetHash("HasRoom", "bool")];
            ReadField[Utils.GetHash(9134329279516281667, 4594699500450514322)] = ReadField[Utils.GetHash("HealingStatus", "eHealingStatus")];
            ReadField[Utils.GetHash(2574129284239379113, 2577112674588864881)] = ReadField[Utils.GetHash("HealthHistory", "clList<clHealthItem>")];
            ReadField[Utils.GetHash(7981221282233987821, 7837106093226151476)] = ReadField[Utils.GetHash("History", "List<clCharacterHistory>")];
            // HomeLocation and TravelLocation share a second argument and differ only in the
            // first.
            ReadField[Utils.GetHash(4810686314660590120, 8233199136616433080)] = ReadField[Utils.GetHash("HomeLocation", "clLocation")];
            ReadField[Utils.GetHash(7332577690620188183, 1)] = ReadField[Utils.GetHash("HP", "int")];
            ReadField[Utils.GetHash(1513968493092149184, 1)] = ReadField[Utils.GetHash("Hunger", "int")];
            ReadField[Utils.GetHash(3147211006523017943, 8047126345563571323)] = ReadField[Utils.GetHash("ItemEffects", "List<clItemEffect>")];
            ReadField[Utils.GetHash(6936162445814919258, 6521831278073530071)] = ReadField[Utils.GetHash("Items", "List<clItem>")];
            ReadField[Utils.GetHash(9186739950358585150, 1946404583668486749)] = ReadField[Utils.GetHash("KnownSpells", "List<clSpell>")];
            ReadField[Utils.GetHash(3729738663183262961, 1)] = ReadField[Utils.GetHash("MaxEnergy", "int")];
            // Name and NickName share a second argument; their first values keep the keys apart.
            ReadField[Utils.GetHash(5098680772154634880, 4)] = ReadField[Utils.GetHash("Name", "string")];
            ReadField[Utils.GetHash(6269616675357825327, 4)] = ReadField[Utils.GetHash("NickName", "string")];
            ReadField[Utils.GetHash(7890980805316515317, 4792503388979565018)] = ReadField[Utils.GetHash("Origin", "List<clOrigin>")];
            ReadField[Utils.GetHash(2990996977795206016, 1567859494417527449)] = ReadField[Utils.GetHash("Perks", "List<clPerk>")];
            ReadField[Utils.GetHash(5145998563213541642, 4035837371337677624)] = ReadField[Utils.GetHash("Quest", "clQuest")];
            ReadField[Utils.GetHash(6918252553719990565, 2108408150379155659)] = ReadField[Utils.GetHash("Relations", "List<clRelation>")];
            ReadField[Utils.GetHash(3225249036151414520, 7926941340155524280)] = ReadField[Utils.GetHash("Skills", "List<clSkill>")];
            ReadField[Utils.GetHash(4281598970956717904, 1)] = ReadField[Utils.GetHash("SleepTime", "int")];
            ReadField[Utils.GetHash(6019205517288012562, 1)] = ReadField[Utils.GetHash("SleepWish", "int")];
            ReadField[Utils.GetHash(5406663047952983045, 3098980154970595590)] = ReadField[Utils.GetHash("Spells", "List<clSpellData>")];
            ReadField[Utils.GetHash(3225336351180040182, 1)] = ReadField[Utils.GetHash("Stamina", "int")];
            ReadField[Utils.GetHash(7872963851711086498, 8503402085071805518)] = ReadField[Utils.GetHash("Stats", "List<clStat>")];
            ReadField[Utils.GetHash(6073298990844438132, 1462000206148459075)] = ReadField[Utils.GetHash("StatusLog", "clStatusLog")];
            // TravelLocation's alias points at its own reader, not HomeLocation's, even though
            // both read a clLocation.
            ReadField[Utils.GetHash(3693793607224166754, 8233199136616433080)] = ReadField[Utils.GetHash("TravelLocation", "clLocation")];
            ReadField[Utils.GetHash(1784067054668097498, 8197170348905776678)] = ReadField[Utils.GetHash("TrueName", "clCharacterName")];
            ReadField[Utils.GetHash(4432686355243964478, 3352071365427119079)] = ReadField[Utils.GetHash("EffectSystem", "clEffectSystem")];
            // A reader added to the initializer without a matching line here is reachable only by
            // its string-hash key.
            ReadField[Utils.GetHash(7387400914246609669, 4937439828927029637)] = ReadField[Utils.GetHash("ConditionSystem", "clConditionSystem")];
        }
    }
}
