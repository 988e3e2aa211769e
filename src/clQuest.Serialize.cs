/*
 * Writes a quest and the objects it refers to through a GStringWriter as nested, tagged fields,
 * and reads a quest back from such a string. Serialize opens one object under the tag and writes
 * ClassID and ID. It then writes each field in a fixed order. A reference to another engine object
 * is written as its ObjectID when that is non-zero. Otherwise it is written as a Hash, plus the
 * full nested object the first time that hash is met in the writer's ObjSet. Every nested
 * Serialize call on the same writer shares that ObjSet, so a repeated unsaved reference anywhere
 * in the graph gets one body. The static Deserialize finds the tagged object and checks ClassID
 * against the same constant. It then hands the item to the instance Deserialize overload and frees
 * the reader's root afterwards.
 */
using LogicEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace LogicEngine
{
public partial class clQuest : BaseObject, ISerializeBin, ILoggable
{
  /// <summary>
  /// Writes every persisted field of the quest under one object tag, always in the same order.
  /// Callers writing several objects into one document should pass the same writer, so its ObjSet
  /// carries across them and shared objects are not written twice.
  /// </summary>
  public override void Serialize(GStringWriter sw, string tag_name)
  {
    // An empty tag falls back to the class name, the same default Deserialize uses, so both sides
    // agree when no tag is given.
    if (tag_name == "")
      tag_name = "clQuest";
    // With no writer passed in, a fresh one is created so the writes below have a target.
    if (sw == null)
      sw = new GStringWriter();
    sw.WriteObject(tag_name);
    // Deserialize compares this constant marker and reads no fields into the quest unless it
    // matches.
    sw.WriteField("ClassID", 4035837371337677624L);
    sw.WriteField("ID", ID);
    // A null list is skipped entirely, so no AbItems object appears in the output; an empty list
    // still writes an object holding Count 0.
    if (AbItems != null) {
      sw.WriteObject("AbItems");
      // Count is the full list length including null entries, and null entries write nothing. For
      // a list of three with a null at index 1, the output holds Count 3 and fields only for [0]
      // and [2].
      sw.WriteField("Count", AbItems.Count);
      for( int i = 0; i < AbItems.Count; i++ )
        if (AbItems[i] != null){
          // A non-zero ObjectID means the item is referenced by that ID alone, and its body is not
          // written here.
          if(AbItems[i].clAbilityItem_ObjectID != 0)
            sw.WriteField("AbItems["+i.ToString ()+"].ObjectID", AbItems[i].clAbilityItem_ObjectID);
          else{
            // The hash is the HashID and stands for identity here, so a shared object has one
            // entry in ObjSet and only its first occurrence is written in full.
            sw.WriteField("AbItems["+i.ToString ()+"].Hash", AbItems[i].GetHashCode ());
            if(!sw.ObjSet.Contains(AbItems[i].GetHashCode ())){
              AbItems[i].Serialize(sw, "AbItems["+i.ToString ()+"]");
              // The hash is added after the nested Serialize call. The groups, whose characters
              // lead back to this quest, add it first instead.
              sw.ObjSet.Add(AbItems[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("AbItems");
    }
    // Single references use the same scheme as list elements: ObjectID when non-zero, else a Hash
    // and, once per writer, the full object under the field's own tag.
    if (QuestType != null) {
      if(QuestType.clQuestType_ObjectID != 0)
        sw.WriteField("QuestType.ObjectID", QuestType.clQuestType_ObjectID);
      else {
        // The Hash field is written before the body, so a reader meets the reference first and the
        // body, when present, right after it under the tag QuestType.
        sw.WriteField("QuestType.Hash", QuestType.GetHashCode ());
        if(!sw.ObjSet.Contains(QuestType.GetHashCode ())){
          QuestType.Serialize(sw, "QuestType");
          sw.ObjSet.Add(QuestType.GetHashCode ());
        }
      }
    }
    if (State != null) {
      if(State.clQuestState_ObjectID != 0)
        sw.WriteField("State.ObjectID", State.clQuestState_ObjectID);
      else {
        sw.WriteField("State.Hash", State.GetHashCode ());
        if(!sw.ObjSet.Contains(State.GetHashCode ())){
          State.Serialize(sw, "State");
          sw.ObjSet.Add(State.GetHashCode ());
        }
      }
    }
    if (Location != null) {
      if(Location.clLocation_ObjectID != 0)
        sw.WriteField("Location.ObjectID", Location.clLocation_ObjectID);
      else {
        sw.WriteField("Location.Hash", Location.GetHashCode ());
        if(!sw.ObjSet.Contains(Location.GetHashCode ())){
          Location.Serialize(sw, "Location");
          sw.ObjSet.Add(Location.GetHashCode ());
        }
      }
    }
    if (Goal != null) {
      // Goal's ID is read from Static_ObjectID rather than from a property named after its type.
      if(Goal.Static_ObjectID != 0)
        sw.WriteField("Goal.ObjectID", Goal.Static_ObjectID);
      else {
        sw.WriteField("Goal.Hash", Goal.GetHashCode ());
        if(!sw.ObjSet.Contains(Goal.GetHashCode ())){
          Goal.Serialize(sw, "Goal");
          sw.ObjSet.Add(Goal.GetHashCode ());
        }
      }
    }
    sw.WriteField("GoalValue", GoalValue);
    sw.WriteField("Priority", Priority);
    sw.WriteField("Permanent", Permanent, false);
    // Group1, Group2 and StartGroup can name the same character. Whichever list meets it first
    // writes its body, and every later list writes only the Hash.
    if (Group1 != null) {
      sw.WriteObject("Group1");
      sw.WriteField("Count", Group1.Count);
      for( int i = 0; i < Group1.Count; i++ )
        if (Group1[i] != null){
          if(Group1[i].clCharacter_ObjectID != 0)
            sw.WriteField("Group1["+i.ToString ()+"].ObjectID", Group1[i].clCharacter_ObjectID);
          else{
            sw.WriteField("Group1["+i.ToString ()+"].Hash", Group1[i].GetHashCode ());
            if(!sw.ObjSet.Contains(Group1[i].GetHashCode ())){
              sw.ObjSet.Add(Group1[i].GetHashCode ());
              Group1[i].Serialize(sw, "Group1["+i.ToString ()+"]");
            }
          }
        }
      sw.WriteEndObject("Group1");
    }
    if (Group2 != null) {
      sw.WriteObject("Group2");
      sw.WriteField("Count", Group2.Count);
      for( int i = 0; i < Group2.Count; i++ )
        if (Group2[i] != null){
          if(Group2[i].clCharacter_ObjectID != 0)
            sw.WriteField("Group2["+i.ToString ()+"].ObjectID", Group2[i].clCharacter_ObjectID);
          else{
            sw.WriteField("Group2["+i.ToString ()+"].Hash", Group2[i].GetHashCode ());
            if(!sw.ObjSet.Contains(Group2[i].GetHashCode ())){
              sw.ObjSet.Add(Group2[i].GetHashCode ());
              Group2[i].Serialize(sw, "Group2["+i.ToString ()+"]");
            }
          }
        }
      sw.WriteEndObject("Group2");
    }
    if (StartGroup != null) {
      sw.WriteObject("StartGroup");
      sw.WriteField("Count", StartGroup.Count);
      for( int i = 0; i < StartGroup.Count; i++ )
        if (StartGroup[i] != null){
          if(StartGroup[i].clCharacter_ObjectID != 0)
            sw.WriteField("StartGroup["+i.ToString ()+"].ObjectID", StartGroup[i].clCharacter_ObjectID);
          else{
            sw.WriteField("StartGroup["+i.ToString ()+"].Hash", StartGroup[i].GetHashCode ());
            if(!sw.ObjSet.Contains(StartGroup[i].GetHashCode ())){
              sw.ObjSet.Add(StartGroup[i].GetHashCode ());
              StartGroup[i].Serialize(sw, "StartGroup["+i.ToString ()+"]");
            }
          }
        }
      sw.WriteEndObject("StartGroup");
    }
    sw.WriteField("Group1Count", Group1Count);
    sw.WriteField("Group2Count", Group2Count);
    sw.WriteField("Group1First", Group1First, false);
    if (Items != null) {
      sw.WriteObject("Items");
      sw.WriteField("Count", Items.Count);
      for( int i = 0; i < Items.Count; i++ )
        if (Items[i] != null){
          if(Items[i].clItem_ObjectID != 0)
            sw.WriteField("Items["+i.ToString ()+"].ObjectID", Items[i].clItem_ObjectID);
          else{
            sw.WriteField("Items["+i.ToString ()+"].Hash", Items[i].GetHashCode ());
            if(!sw.ObjSet.Contains(Items[i].GetHashCode ())){
              Items[i].Serialize(sw, "Items["+i.ToString ()+"]");
              sw.ObjSet.Add(Items[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("Items");
    }
    if (StartItems != null) {
      sw.WriteObject("StartItems");
      sw.WriteField("Count", StartItems.Count);
      for( int i = 0; i < StartItems.Count; i++ )
        if (StartItems[i] != null){
          // StartItems elements are identified by clItemsNeeded_ObjectID, not by the
          // clItem_ObjectID used for Items just above.
          if(StartItems[i].clItemsNeeded_ObjectID != 0)
            sw.WriteField("StartItems["+i.ToString ()+"].ObjectID", StartItems[i].clItemsNeeded_ObjectID);
          else{
            sw.WriteField("StartItems["+i.ToString ()+"].Hash", StartItems[i].GetHashCode ());
            if(!sw.ObjSet.Contains(StartItems[i].GetHashCode ())){
              StartItems[i].Serialize(sw, "StartItems["+i.ToString ()+"]");
              sw.ObjSet.Add(StartItems[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("StartItems");
    }
    // CurrentPosition is written inline under its own tag on every call, with no null test and no
    // ObjectID or Hash step.
    CurrentPosition.Serialize(sw, "CurrentPosition");
    // Count comes from the array Length, and each element is written inline. Unlike list elements,
    // they are not tested for null or shared through ObjSet.
    if (Path != null) {
      sw.WriteObject("Path");
      sw.WriteField("Count", Path.Length);
      for(int i = 0; i < Path.Length; i++)
        Path[i].Serialize(sw, "Path["+i.ToString ()+"]");
      sw.WriteEndObject("Path");
    }
    if (CharProgress != null) {
      sw.WriteObject("CharProgress");
      sw.WriteField("Count", CharProgress.Count);
      int i = 0;
      // Dictionary entries are numbered in enumeration order, so the index i only pairs each Key
      // with its Value and carries no other meaning.
      foreach(KeyValuePair<long, int> static_add in CharProgress) {
        sw.WriteField("CharProgress["+i.ToString ()+"].Key", static_add.Key);
        sw.WriteField("CharProgress["+i.ToString ()+"].Value", static_add.Value);
        i++;
      }
      sw.WriteEndObject("CharProgress");
    }
    sw.WriteField("Progress", Progress);
    sw.WriteField("WorkCount", WorkCount);
    sw.WriteField("MoveForward", MoveForward, false);
    sw.WriteField("TravelTime", TravelTime);
    sw.WriteField("WorkTime", WorkTime);
    sw.WriteField("StartTime", StartTime);
    sw.WriteField("EndTime", EndTime);
    // Aggro and Pathfinding both read clQuestRules_ObjectID. If both hold the same unsaved object,
    // Aggro writes the body and adds its hash, and Pathfinding then writes only the Hash.
    if (Aggro != null) {
      if(Aggro.clQuestRules_ObjectID != 0)
        sw.WriteField("Aggro.ObjectID", Aggro.clQuestRules_ObjectID);
      else {
        sw.WriteField("Aggro.Hash", Aggro.GetHashCode ());
        if(!sw.ObjSet.Contains(Aggro.GetHashCode ())){
          Aggro.Serialize(sw, "Aggro");
          sw.ObjSet.Add(Aggro.GetHashCode ());
        }
      }
    }
    if (Pathfinding != null) {
      if(Pathfinding.clQuestRules_ObjectID != 0)
        sw.WriteField("Pathfinding.ObjectID", Pathfinding.clQuestRules_ObjectID);
      else {
        sw.WriteField("Pathfinding.Hash", Pathfinding.GetHashCode ());
        if(!sw.ObjSet.Contains(Pathfinding.GetHashCode ())){
          Pathfinding.Serialize(sw, "Pathfinding");
          sw.ObjSet.Add(Pathfinding.GetHashCode ());
        }
      }
    }
    sw.WriteField("DangerPredict", DangerPredict);
    sw.WriteField("SuccessPredict", SuccessPredict);
    if (GameLog != null) {
      if(GameLog.clGameLog_ObjectID != 0)
        sw.WriteField("GameLog.ObjectID", GameLog.clGameLog_ObjectID);
      else {
        sw.WriteField("GameLog.Hash", GameLog.GetHashCode ());
        if(!sw.ObjSet.Contains(GameLog.GetHashCode ())){
          GameLog.Serialize(sw, "GameLog");
          sw.ObjSet.Add(GameLog.GetHashCode ());
        }
      }
    }
    if (QuestReport != null) {
      if(QuestReport.clQuestReport_ObjectID != 0)
        sw.WriteField("QuestReport.ObjectID", QuestReport.clQuestReport_ObjectID);
      else {
        sw.WriteField("QuestReport.Hash", QuestReport.GetHashCode ());
        if(!sw.ObjSet.Contains(QuestReport.GetHashCode ())){
          QuestReport.Serialize(sw, "QuestReport");
          sw.ObjSet.Add(QuestReport.GetHashCode ());
        }
      }
    }
    if (FogReport != null) {
      sw.WriteObject("FogReport");
      sw.WriteField("Count", FogReport.Count);
      int i = 0;
      foreach(KeyValuePair<stCoordinate, int> static_add in FogReport) {
        // Coordinate keys are written as whatever SerializeStruct returns for them, not as the key
        // object itself.
        sw.WriteField("FogReport["+i.ToString ()+"].Key", static_add.Key.SerializeStruct ());
        sw.WriteField("FogReport["+i.ToString ()+"].Value", static_add.Value);
        i++;
      }
      sw.WriteEndObject("FogReport");
    }
    sw.WriteField("SuccessProbability", SuccessProbability);
    sw.WriteField("GainBonus", GainBonus);
    if (Spells != null) {
      sw.WriteObject("Spells");
      sw.WriteField("Count", Spells.Count);
      for( int i = 0; i < Spells.Count; i++ )
        if (Spells[i] != null){
          if(Spells[i].clSpellData_ObjectID != 0)
            sw.WriteField("Spells["+i.ToString ()+"].ObjectID", Spells[i].clSpellData_ObjectID);
          else{
            sw.WriteField("Spells["+i.ToString ()+"].Hash", Spells[i].GetHashCode ());
            if(!sw.ObjSet.Contains(Spells[i].GetHashCode ())){
              Spells[i].Serialize(sw, "Spells["+i.ToString ()+"]");
              sw.ObjSet.Add(Spells[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("Spells");
    }
    if (ItemEffects != null) {
      sw.WriteObject("ItemEffects");
      sw.WriteField("Count", ItemEffects.Count);
      for( int i = 0; i < ItemEffects.Count; i++ )
        if (ItemEffects[i] != null){
          if(ItemEffects[i].clItemEffect_ObjectID != 0)
            sw.WriteField("ItemEffects["+i.ToString ()+"].ObjectID", ItemEffects[i].clItemEffect_ObjectID);
          else{
            sw.WriteField("ItemEffects["+i.ToString ()+"].Hash", ItemEffects[i].GetHashCode ());
            if(!sw.ObjSet.Contains(ItemEffects[i].GetHashCode ())){
              ItemEffects[i].Serialize(sw, "ItemEffects["+i.ToString ()+"]");
              sw.ObjSet.Add(ItemEffects[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("ItemEffects");
    }
    if (LocationList != null) {
      sw.WriteObject("LocationList");
      sw.WriteField("Count", LocationList.Count);
      for( int i = 0; i < LocationList.Count; i++ )
        if (LocationList[i] != null){
          if(LocationList[i].clLocation_ObjectID != 0)
            sw.WriteField("LocationList["+i.ToString ()+"].ObjectID", LocationList[i].clLocation_ObjectID);
          else{
            sw.WriteField("LocationList["+i.ToString ()+"].Hash", LocationList[i].GetHashCode ());
            if(!sw.ObjSet.Contains(LocationList[i].GetHashCode ())){
              LocationList[i].Serialize(sw, "LocationList["+i.ToString ()+"]");
              sw.ObjSet.Add(LocationList[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("LocationList");
    }
    sw.WriteField("MageTime", MageTime);
    sw.WriteField("MageTimeUsed", MageTimeUsed);
    sw.WriteField("Footwalk", Footwalk);
    if (TimeSkip != null) {
      sw.WriteObject("TimeSkip");
      sw.WriteField("Count", TimeSkip.Count);
      for( int i = 0; i < TimeSkip.Count; i++ )
        if (TimeSkip[i] != null){
          if(TimeSkip[i].clTimeSkip_ObjectID != 0)
            sw.WriteField("TimeSkip["+i.ToString ()+"].ObjectID", TimeSkip[i].clTimeSkip_ObjectID);
          else{
            sw.WriteField("TimeSkip["+i.ToString ()+"].Hash", TimeSkip[i].GetHashCode ());
            if(!sw.ObjSet.Contains(TimeSkip[i].GetHashCode ())){
              TimeSkip[i].Serialize(sw, "TimeSkip["+i.ToString ()+"]");
              sw.ObjSet.Add(TimeSkip[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("TimeSkip");
    }
    if (CurrentBattle != null) {
      if(CurrentBattle.clBattle_ObjectID != 0)
        sw.WriteField("CurrentBattle.ObjectID", CurrentBattle.clBattle_ObjectID);
      else {
        sw.WriteField("CurrentBattle.Hash", CurrentBattle.GetHashCode ());
        if(!sw.ObjSet.Contains(CurrentBattle.GetHashCode ())){
          CurrentBattle.Serialize(sw, "CurrentBattle");
          sw.ObjSet.Add(CurrentBattle.GetHashCode ());
        }
      }
    }
    if (Knowledge != null) {
      sw.WriteObject("Knowledge");
      sw.WriteField("Count", Knowledge.Count);
      for( int i = 0; i < Knowledge.Count; i++ )
        if (Knowledge[i] != null){
          if(Knowledge[i].clKnowledgeType_ObjectID != 0)
            sw.WriteField("Knowledge["+i.ToString ()+"].ObjectID", Knowledge[i].clKnowledgeType_ObjectID);
          else{
            sw.WriteField("Knowledge["+i.ToString ()+"].Hash", Knowledge[i].GetHashCode ());
            if(!sw.ObjSet.Contains(Knowledge[i].GetHashCode ())){
              Knowledge[i].Serialize(sw, "Knowledge["+i.ToString ()+"]");
              sw.ObjSet.Add(Knowledge[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("Knowledge");
    }
    if (DiscoveredLocations != null) {
      sw.WriteObject("DiscoveredLocations");
      sw.WriteField("Count", DiscoveredLocations.Count);
      for( int i = 0; i < DiscoveredLocations.Count; i++ )
        if (DiscoveredLocations[i] != null){
          if(DiscoveredLocations[i].clLocation_ObjectID != 0)
            sw.WriteField("DiscoveredLocations["+i.ToString ()+"].ObjectID", DiscoveredLocations[i].clLocation_ObjectID);
          else{
            sw.WriteField("DiscoveredLocations["+i.ToString ()+"].Hash", DiscoveredLocations[i].GetHashCode ());
            if(!sw.ObjSet.Contains(DiscoveredLocations[i].GetHashCode ())){
              DiscoveredLocations[i].Serialize(sw, "DiscoveredLocations["+i.ToString ()+"]");
              sw.ObjSet.Add(DiscoveredLocations[i].GetHashCode ());
            }
          }
        }
      sw.WriteEndObject("DiscoveredLocations");
    }
    if (DangerKnowledge != null) {
      sw.WriteObject("DangerKnowledge");
      sw.WriteField("Count", DangerKnowledge.Count);
      int i = 0;
      foreach(KeyValuePair<long, clEventList> static_add in DangerKnowledge) {
        // Unlike CharProgress and HappenedEvents, which write their long keys directly, this key
        // is written in its string form.
        sw.WriteField("DangerKnowledge["+i.ToString ()+"].Key", static_add.Key.ToString ());
        // A null value still leaves its Key field behind, with neither ObjectID nor Hash after it,
        // so a reader sees a key with no value reference.
        if(static_add.Value != null){
          if(static_add.Value.clEventList_ObjectID != 0)
            sw.WriteField("DangerKnowledge["+i.ToString ()+"].ObjectID", static_add.Value.clEventList_ObjectID);
          else{
            sw.WriteField("DangerKnowledge["+i.ToString ()+"].Hash", static_add.Value.GetHashCode ());
            if(!sw.ObjSet.Contains(static_add.Value.GetHashCode ())){
              static_add.Value.Serialize(sw, "DangerKnowledge["+i.ToString ()+"]");
              sw.ObjSet.Add(static_add.Value.GetHashCode ());
            }
          }
        }
        i++;
      }
      sw.WriteEndObject("DangerKnowledge");
    }
    if (PathLocations != null) {
      sw.WriteObject("PathLocations");
      sw.WriteField("Count", PathLocations.Count);
      int i = 0;
      foreach(KeyValuePair<int, stLocationList> static_add in PathLocations) {
        sw.WriteField("PathLocations["+i.ToString ()+"].Key", static_add.Key);
        // Each value is serialized inline under a tag ending in .Value, with no null test and no
        // ObjSet lookup, so equal values are written in full every time.
        static_add.Value.Serialize(sw, "PathLocations["+i.ToString ()+"].Value");
        i++;
      }
      sw.WriteEndObject("PathLocations");
    }
    if (HappenedEvents != null) {
      sw.WriteObject("HappenedEvents");
      sw.WriteField("Count", HappenedEvents.Count);
      int i = 0;
      foreach(KeyValuePair<long, int> static_add in HappenedEvents) {
        sw.WriteField("HappenedEvents["+i.ToString ()+"].Key", static_add.Key);
        sw.WriteField("HappenedEvents["+i.ToString ()+"].Value", static_add.Value);
        i++;
      }
      sw.WriteEndObject("HappenedEvents");
    }
    sw.WriteField("Fake", Fake, false);
    if (EffectSystem != null) {
      if(EffectSystem.clEffectSystem_ObjectID != 0)
        sw.WriteField("EffectSystem.ObjectID", EffectSystem.clEffectSystem_ObjectID);
      else {
        sw.WriteField("EffectSystem.Hash", EffectSystem.GetHashCode ());
        if(!sw.ObjSet.Contains(EffectSystem.GetHashCode ())){
          EffectSystem.Serialize(sw, "EffectSystem");
          sw.ObjSet.Add(EffectSystem.GetHashCode ());
        }
      }
    }
    // Closing with the same tag_name that opened the object pairs the two calls. Each nested list
    // and dictionary above has already closed its own object by now.
    sw.WriteEndObject(tag_name);
  }

  /// <summary>
  /// Reads one quest from a string. Returns null when the reader has no root, or when the tagged
  /// object is absent or has no fields. When ClassID does not match, a new quest is returned with
  /// its fields left as its constructor set them.
  /// </summary>
  public static clQuest Deserialize(string data, string tag_name, bool isStatic = false)
  {
    if (tag_name == "")
      tag_name = "clQuest";
    // The reader is disposed at the end of the using block, whichever way the method leaves it.
    using (GStringReader sr = new GStringReader(data))
      if (sr.RootObject != null) {
        // The lookup is by tag only, so the tag given here has to be the one Serialize was given,
        // or the default on both sides.
        ReadItem item = sr.RootObject.ReadObject(tag_name);
        try {
          if (item != null && item.Fields != null && item.Fields.Count > 0){
            clQuest obj = new clQuest();
            long ClassID = item.ReadInt64("ClassID");
            // The instance overload that takes the read item fills the new object's fields, and
            // isStatic is passed through to it unchanged.
            if (ClassID == 4035837371337677624)
              obj.Deserialize(item, isStatic);
            return obj;
          }
        }
        catch(Exception ex) {
          throw ex;
        }
        finally {
          // The root is freed in finally, so this runs on a normal return, on a ClassID mismatch
          // and when reading throws.
          sr.RootObject.Free();
        }
      }
    // Reached when there is no root object, and also when the tagged object is missing or has no
    // fields and the try block falls through.
    return null;
  }
}
}
