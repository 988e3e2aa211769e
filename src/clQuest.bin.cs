/*
 * Writes a clQuest into a GBufferWriter as a tagged, field-by-field record, and loads one back
 * from a file or a byte array, either plain or compressed. SerializeBinVersionSafe writes the type
 * name and the number 51. It then writes 51 field blocks in a fixed order. Each block holds two
 * Utils.GetHash tags, an int slot that is later overwritten with the block's end position, and the
 * field's value. Object references all use one encoding: -1 for null, -2 plus Static_ObjectID, or
 * HashID, with the object's own data written only the first time the shared writer meets that
 * hash. The read methods drop the leading type name, decompressing first when needed, and pass the
 * rest to the DeserializeBin overload that takes a GBufferReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
public partial class clQuest: BaseObject, LogicEngine.ISerializeBin
{
  /// <summary>
  /// Every nested SerializeBinVersionSafe call gets the same bw, so the writer's saved-object set
  /// covers the whole object graph written from here. An object reached twice, through any field of
  /// any object, has its data written once; every later meeting writes only its HashID. The method
  /// moves bw.Position backwards and forwards many times, but it always returns it to the end of
  /// what has been written before the next block starts.
  /// </summary>
  public override void SerializeBinVersionSafe(GBufferWriter bw)
  {
    // The type name comes first. DeserializeBin(byte[]) and DeserializeBinZip read one string and
    // discard it before anything else is parsed, so this write has to stay the first thing in the
    // stream.
    bw.Write ("clQuest");
    // 51 matches the number of field blocks written below, ID through EffectSystem. Adding or
    // removing a block without changing this number makes the count and the blocks disagree.
    bw.Write (51);

    // Each block opens with two tags. This one comes from Utils.GetHash over two constants; the
    // next comes from the field's name and declared type as strings. The second constant repeats
    // across fields of like type: 1L for every int field, 3L for every bool field, and 8L for the
    // long ID.
    bw.Write (Utils.GetHash (3567536618255688389L, 8L));

    // This tag is computed from the strings "ID" and "long". Renaming the field or changing its
    // type changes the input to this tag, so the strings must follow the declaration.
    bw.Write (Utils.GetHash ("ID", "long"));
    // Despite its name, fieldSizePosition_f1 records where the slot starts, not a size. Later the
    // writer jumps back to exactly this position.
    int fieldSizePosition_f1 = bw.Position;
    // The slot is reserved by writing an int. The value written here is only a placeholder and is
    // overwritten once the body is done.
    bw.Write (fieldSizePosition_f1);

{ /* Write*/
 // Value fields are written with no null marker or reference handling. ID goes straight into the
 // span that the slot will bound.
 bw.Write (ID);
} /*Write */

    // The back-patch works in three steps: note where the body ended, jump back to the slot,
    // overwrite the placeholder with that end position, then return. For example, with the slot at
    // 100 and the body ending at 112, 112 replaces the placeholder and writing resumes at 112. The
    // slot holds an absolute end position, not a length.
    int fieldEndPosition_f1 = bw.Position;
    bw.Position = fieldSizePosition_f1;
    // The placeholder and the end position are both written with the int overload. The patch
    // therefore covers exactly the space reserved at the slot and does not spill into the body.
    bw.Write (fieldEndPosition_f1);
    // Without this restore, the next field block would start at the slot and overwrite this
    // field's body.
    bw.Position = fieldEndPosition_f1;

    // This block's two tags come first, the same as every other block. The value written after
    // them is the AbItems list.
    bw.Write (Utils.GetHash (1682656075673432178L, 4276729068579514985L));

    bw.Write (Utils.GetHash ("AbItems", "List<clAbilityItem>"));
    int fieldSizePosition_f2 = bw.Position;
    bw.Write (fieldSizePosition_f2);

{ /* Write*/
  // List encoding: -1 for a null list; otherwise Count, then one reference entry per element in
  // index order. An empty list writes only 0. Its elements may be of any class that has HashID,
  // Static_ObjectID and SerializeBinVersionSafe.
  if (AbItems == null) bw.Write (-1);
  else {
    bw.Write (this.AbItems.Count);
    for (int i = 0; i < AbItems.Count; i++) {
      // The three-way reference entry: -1 for a null element, -2 followed by Static_ObjectID when
      // that ID is non-zero, otherwise HashID. For example, [null, item with Static_ObjectID 7,
      // new item with HashID H] writes 3, -1, -2, 7, H, and then that item's own data.
      if (this.AbItems[i] == null) bw.Write (-1);
      else if (this.AbItems[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.AbItems[i].Static_ObjectID); }
      else {
        // The hash written here is all that a later occurrence of the same object writes, whether
        // in this list, in a later field, or inside a nested object. Which occurrence carries the
        // full data depends on the order of the fields in this method.
        int hash = this.AbItems[i].HashID;
        bw.Write (hash);
        // The hash is added to the saved set before the nested call. If the element's own fields
        // lead back to it, the inner visit then finds the hash already saved and writes only the
        // hash, instead of recursing without end.
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          // The element's data is written inline straight after its hash, inside this field's
          // span. The end position patched in below therefore covers it and anything it writes in
          // turn.
          this.AbItems[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    // The same three steps as field 1. Here the recorded end includes every nested object that was
    // written in full while the list was walked.
    int fieldEndPosition_f2 = bw.Position;
    bw.Position = fieldSizePosition_f2;
    bw.Write (fieldEndPosition_f2);
    bw.Position = fieldEndPosition_f2;

    bw.Write (Utils.GetHash (3261218235455595511L, 451068957113019428L));

    // QuestType is a single reference, not a list. It is tagged with the strings "QuestType" and
    // "clQuestType".
    bw.Write (Utils.GetHash ("QuestType", "clQuestType"));
    int fieldSizePosition_f3 = bw.Position;
    bw.Write (fieldSizePosition_f3);

{ /* Write*/
  // A single reference uses the same three-way entry as a list element, but with no count in
  // front.
  if (QuestType == null) bw.Write (-1);
  else if (QuestType.Static_ObjectID != 0) { bw.Write(-2); bw.Write (QuestType.Static_ObjectID); }
  else {
    int hash = QuestType.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      QuestType.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f3 = bw.Position;
    bw.Position = fieldSizePosition_f3;
    bw.Write (fieldEndPosition_f3);
    bw.Position = fieldEndPosition_f3;

    bw.Write (Utils.GetHash (865443372908484142L, 5621244578508788156L));

    bw.Write (Utils.GetHash ("State", "clQuestState"));
    int fieldSizePosition_f4 = bw.Position;
    bw.Write (fieldSizePosition_f4);

{ /* Write*/
  // Static_ObjectID is checked before HashID. An object with a non-zero Static_ObjectID never has
  // its data written here, and its HashID is never added to the saved set by this branch.
  if (this.State == null) bw.Write (-1);
  else if (this.State.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.State.Static_ObjectID); }
  else {
    int hash = this.State.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.State.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f4 = bw.Position;
    bw.Position = fieldSizePosition_f4;
    bw.Write (fieldEndPosition_f4);
    bw.Position = fieldEndPosition_f4;

    bw.Write (Utils.GetHash (6972191244270582091L, 8233199136616433080L));

    bw.Write (Utils.GetHash ("Location", "clLocation"));
    int fieldSizePosition_f5 = bw.Position;
    bw.Write (fieldSizePosition_f5);

{ /* Write*/
  // If Location is the same object as an entry of LocationList or DiscoveredLocations, its full
  // data is written here, because this field comes first. Those later entries then carry only the
  // hash. The exception is when the object was already saved earlier in this write.
  if (this.Location == null) bw.Write (-1);
  else if (this.Location.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Location.Static_ObjectID); }
  else {
    int hash = this.Location.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.Location.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f5 = bw.Position;
    bw.Position = fieldSizePosition_f5;
    bw.Write (fieldEndPosition_f5);
    bw.Position = fieldEndPosition_f5;

    bw.Write (Utils.GetHash (5278830886707077218L, 3279256004817334119L));

    // The tag is computed from the string "BaseObject", whatever Goal holds at runtime. The nested
    // SerializeBinVersionSafe call is virtual, so it runs the override of the actual object. The
    // data that follows therefore depends on that runtime type, not on the tag.
    bw.Write (Utils.GetHash ("Goal", "BaseObject"));
    int fieldSizePosition_f6 = bw.Position;
    bw.Write (fieldSizePosition_f6);

{ /* Write*/
  // A null Goal writes only -1. The span then holds just that marker, and its end position is
  // patched in the same way.
  if (this.Goal == null) bw.Write (-1);
  else if (this.Goal.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Goal.Static_ObjectID); }
  else {
    int hash = this.Goal.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.Goal.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f6 = bw.Position;
    bw.Position = fieldSizePosition_f6;
    bw.Write (fieldEndPosition_f6);
    bw.Position = fieldEndPosition_f6;

    // GoalValue is an int with second constant 1L. Like every plain field, its body is exactly one
    // value.
    bw.Write (Utils.GetHash (3909985364465465533L, 1L));

    bw.Write (Utils.GetHash ("GoalValue", "int"));
    int fieldSizePosition_f7 = bw.Position;
    bw.Write (fieldSizePosition_f7);

{ /* Write*/
  bw.Write (GoalValue);
} /*Write */

    int fieldEndPosition_f7 = bw.Position;
    bw.Position = fieldSizePosition_f7;
    bw.Write (fieldEndPosition_f7);
    bw.Position = fieldEndPosition_f7;

    bw.Write (Utils.GetHash (7470698740006018412L, 1L));

    bw.Write (Utils.GetHash ("Priority", "int"));
    int fieldSizePosition_f8 = bw.Position;
    bw.Write (fieldSizePosition_f8);

{ /* Write*/
  // Priority is written as-is. Any int, including zero and negatives, is stored with no marker,
  // because value fields have no null case.
  bw.Write (Priority);
} /*Write */

    int fieldEndPosition_f8 = bw.Position;
    bw.Position = fieldSizePosition_f8;
    bw.Write (fieldEndPosition_f8);
    bw.Position = fieldEndPosition_f8;

    bw.Write (Utils.GetHash (9186770550742277667L, 3L));

    bw.Write (Utils.GetHash ("Permanent", "bool"));
    int fieldSizePosition_f9 = bw.Position;
    bw.Write (fieldSizePosition_f9);

{ /* Write*/
  // A bool field holds one value and no marker; Permanent's tag uses 3L like the other bool
  // fields.
  bw.Write (Permanent);
} /*Write */

    int fieldEndPosition_f9 = bw.Position;
    bw.Position = fieldSizePosition_f9;
    bw.Write (fieldEndPosition_f9);
    bw.Position = fieldEndPosition_f9;

    bw.Write (Utils.GetHash (1838080770907238060L, 8503402090408999174L));

    // Group1, Group2 and StartGroup are written as three separate lists. A character found in more
    // than one of them is written in full only at its first occurrence, in the order Group1,
    // Group2, StartGroup, unless it was saved earlier. The three tags share the second constant
    // 8503402090408999174L.
    bw.Write (Utils.GetHash ("Group1", "List<clCharacter>"));
    int fieldSizePosition_f10 = bw.Position;
    bw.Write (fieldSizePosition_f10);

{ /* Write*/
  // This is the same list encoding as AbItems. For example, an empty Group1 writes 0, and a null
  // Group1 writes -1.
  if (Group1 == null) bw.Write (-1);
  else {
    bw.Write (this.Group1.Count);
    for (int i = 0; i < Group1.Count; i++) {
      if (this.Group1[i] == null) bw.Write (-1);
      else if (this.Group1[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Group1[i].Static_ObjectID); }
      else {
        int hash = this.Group1[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.Group1[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f10 = bw.Position;
    bw.Position = fieldSizePosition_f10;
    bw.Write (fieldEndPosition_f10);
    bw.Position = fieldEndPosition_f10;

    bw.Write (Utils.GetHash (7584886396746891946L, 8503402090408999174L));

    bw.Write (Utils.GetHash ("Group2", "List<clCharacter>"));
    int fieldSizePosition_f11 = bw.Position;
    bw.Write (fieldSizePosition_f11);

{ /* Write*/
  // Group2 follows Group1. Any character already written in full there appears here as its HashID
  // only.
  if (Group2 == null) bw.Write (-1);
  else {
    bw.Write (this.Group2.Count);
    for (int i = 0; i < Group2.Count; i++) {
      if (this.Group2[i] == null) bw.Write (-1);
      else if (this.Group2[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Group2[i].Static_ObjectID); }
      else {
        int hash = this.Group2[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.Group2[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f11 = bw.Position;
    bw.Position = fieldSizePosition_f11;
    bw.Write (fieldEndPosition_f11);
    bw.Position = fieldEndPosition_f11;

    bw.Write (Utils.GetHash (7404907302144473420L, 8503402090408999174L));

    bw.Write (Utils.GetHash ("StartGroup", "List<clCharacter>"));
    int fieldSizePosition_f12 = bw.Position;
    bw.Write (fieldSizePosition_f12);

{ /* Write*/
  // StartGroup is written after both groups, so a character it shares with either of them is
  // written as a hash entry.
  if (StartGroup == null) bw.Write (-1);
  else {
    bw.Write (this.StartGroup.Count);
    for (int i = 0; i < StartGroup.Count; i++) {
      if (this.StartGroup[i] == null) bw.Write (-1);
      else if (this.StartGroup[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.StartGroup[i].Static_ObjectID); }
      else {
        int hash = this.StartGroup[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.StartGroup[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f12 = bw.Position;
    bw.Position = fieldSizePosition_f12;
    bw.Write (fieldEndPosition_f12);
    bw.Position = fieldEndPosition_f12;

    bw.Write (Utils.GetHash (1171760527624028941L, 1L));

    bw.Write (Utils.GetHash ("Group1Count", "int"));
    int fieldSizePosition_f13 = bw.Position;
    bw.Write (fieldSizePosition_f13);

{ /* Write*/
  // Group1Count is written as its own int. It is separate from the Count that field 10 wrote for
  // the Group1 list, and this method does not compare the two.
  bw.Write (Group1Count);
} /*Write */

    int fieldEndPosition_f13 = bw.Position;
    bw.Position = fieldSizePosition_f13;
    bw.Write (fieldEndPosition_f13);
    bw.Position = fieldEndPosition_f13;

    bw.Write (Utils.GetHash (6864310456681526932L, 1L));

    bw.Write (Utils.GetHash ("Group2Count", "int"));
    int fieldSizePosition_f14 = bw.Position;
    bw.Write (fieldSizePosition_f14);

{ /* Write*/
  bw.Write (Group2Count);
} /*Write */

    int fieldEndPosition_f14 = bw.Position;
    bw.Position = fieldSizePosition_f14;
    bw.Write (fieldEndPosition_f14);
    bw.Position = fieldEndPosition_f14;

    bw.Write (Utils.GetHash (5783446546438794031L, 3L));

    bw.Write (Utils.GetHash ("Group1First", "bool"));
    int fieldSizePosition_f15 = bw.Position;
    bw.Write (fieldSizePosition_f15);

{ /* Write*/
  // Group1First is a single bool with no marker, patched the same way as the other value fields.
  bw.Write (Group1First);
} /*Write */

    int fieldEndPosition_f15 = bw.Position;
    bw.Position = fieldSizePosition_f15;
    bw.Write (fieldEndPosition_f15);
    bw.Position = fieldEndPosition_f15;

    bw.Write (Utils.GetHash (3423444606185781678L, 6521831278073530071L));

    // Items is declared as clList<clItem> and is tagged with that string, yet it is walked with
    // Count and an indexer, exactly like the List<> fields.
    bw.Write (Utils.GetHash ("Items", "clList<clItem>"));
    int fieldSizePosition_f16 = bw.Position;
    bw.Write (fieldSizePosition_f16);

{ /* Write*/
  // A null Items writes -1. Otherwise its entries use the three-way reference encoding, so items
  // shared with other fields or objects are written in full once.
  if (Items == null) bw.Write (-1);
  else {
    bw.Write (this.Items.Count);
    for (int i = 0; i < Items.Count; i++) {
      if (this.Items[i] == null) bw.Write (-1);
      else if (this.Items[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Items[i].Static_ObjectID); }
      else {
        int hash = this.Items[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.Items[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f16 = bw.Position;
    bw.Position = fieldSizePosition_f16;
    bw.Write (fieldEndPosition_f16);
    bw.Position = fieldEndPosition_f16;

    bw.Write (Utils.GetHash (5582745789382173406L, 649378339763180937L));

    bw.Write (Utils.GetHash ("StartItems", "List<clItemsNeeded>"));
    int fieldSizePosition_f17 = bw.Position;
    bw.Write (fieldSizePosition_f17);

{ /* Write*/
  // StartItems entries are clItemsNeeded objects, and they go through the same saved-set check as
  // every other reference list.
  if (StartItems == null) bw.Write (-1);
  else {
    bw.Write (this.StartItems.Count);
    for (int i = 0; i < StartItems.Count; i++) {
      if (this.StartItems[i] == null) bw.Write (-1);
      else if (this.StartItems[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.StartItems[i].Static_ObjectID); }
      else {
        int hash = this.StartItems[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.StartItems[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f17 = bw.Position;
    bw.Position = fieldSizePosition_f17;
    bw.Write (fieldEndPosition_f17);
    bw.Position = fieldEndPosition_f17;

    bw.Write (Utils.GetHash (3387526220390464308L, 4396325922255119262L));

    bw.Write (Utils.GetHash ("CurrentPosition", "stCoordinate"));
    int fieldSizePosition_f18 = bw.Position;
    bw.Write (fieldSizePosition_f18);

{ /* Write*/
  // CurrentPosition goes through its own SerializeBinVersionSafe with no null marker, no hash and
  // no saved-set check. Each occurrence is written in full, inside this field's span.
  CurrentPosition.SerializeBinVersionSafe(bw);
} /*Write */

    int fieldEndPosition_f18 = bw.Position;
    bw.Position = fieldSizePosition_f18;
    bw.Write (fieldEndPosition_f18);
    bw.Position = fieldEndPosition_f18;

    bw.Write (Utils.GetHash (325078473538314854L, 4396325922255119262L));

    // The tag string is "stCoordinate[]", and the second constant matches CurrentPosition's,
    // 4396325922255119262L.
    bw.Write (Utils.GetHash ("Path", "stCoordinate[]"));
    int fieldSizePosition_f19 = bw.Position;
    bw.Write (fieldSizePosition_f19);

{ /* Write*/
  // Array encoding: -1 for a null array; otherwise Length, then each element written inline
  // through SerializeBinVersionSafe with no marker per element. An empty array writes 0.
  if (Path == null) bw.Write (-1);
  else {
    bw.Write (this.Path.Length);
    for (int i = 0; i < Path.Length; i++) {
      Path[i].SerializeBinVersionSafe (bw); 
    }
  }
} /*Write */

    int fieldEndPosition_f19 = bw.Position;
    bw.Position = fieldSizePosition_f19;
    bw.Write (fieldEndPosition_f19);
    bw.Position = fieldEndPosition_f19;

    bw.Write (Utils.GetHash (6160357186334889313L, 1L));

    bw.Write (Utils.GetHash ("CharProgress", "Dictionary<long,int>"));
    int fieldSizePosition_f20 = bw.Position;
    bw.Write (fieldSizePosition_f20);

{ /* Write*/
  // Dictionary encoding: -1 for a null dictionary; otherwise Count, then a key and a value for
  // each pair, in the dictionary's enumeration order. For example, a dictionary holding 5→2 and
  // 9→0 writes 2, then 5, 2, 9, 0, in whatever order it enumerates those pairs.
  if (CharProgress == null) bw.Write (-1);
  else {
    bw.Write (this.CharProgress.Count);
    foreach (var f20v in CharProgress) {
      bw.Write (f20v.Key);
      bw.Write (f20v.Value);
    }
  }
} /*Write */

    int fieldEndPosition_f20 = bw.Position;
    bw.Position = fieldSizePosition_f20;
    bw.Write (fieldEndPosition_f20);
    bw.Position = fieldEndPosition_f20;

    bw.Write (Utils.GetHash (7909181978955404209L, 1L));

    bw.Write (Utils.GetHash ("Progress", "int"));
    int fieldSizePosition_f21 = bw.Position;
    bw.Write (fieldSizePosition_f21);

{ /* Write*/
  // Progress, WorkCount, TravelTime, WorkTime, StartTime and EndTime are each written as one plain
  // int in their own patched span.
  bw.Write (Progress);
} /*Write */

    int fieldEndPosition_f21 = bw.Position;
    bw.Position = fieldSizePosition_f21;
    bw.Write (fieldEndPosition_f21);
    bw.Position = fieldEndPosition_f21;

    bw.Write (Utils.GetHash (6702217280436531597L, 1L));

    bw.Write (Utils.GetHash ("WorkCount", "int"));
    int fieldSizePosition_f22 = bw.Position;
    bw.Write (fieldSizePosition_f22);

{ /* Write*/
  bw.Write (WorkCount);
} /*Write */

    int fieldEndPosition_f22 = bw.Position;
    bw.Position = fieldSizePosition_f22;
    bw.Write (fieldEndPosition_f22);
    bw.Position = fieldEndPosition_f22;

    bw.Write (Utils.GetHash (3315468895558460346L, 3L));

    bw.Write (Utils.GetHash ("MoveForward", "bool"));
    int fieldSizePosition_f23 = bw.Position;
    bw.Write (fieldSizePosition_f23);

{ /* Write*/
  // MoveForward is a single bool, written with the same three-step patch.
  bw.Write (MoveForward);
} /*Write */

    int fieldEndPosition_f23 = bw.Position;
    bw.Position = fieldSizePosition_f23;
    bw.Write (fieldEndPosition_f23);
    bw.Position = fieldEndPosition_f23;

    bw.Write (Utils.GetHash (5891416328450490383L, 1L));

    bw.Write (Utils.GetHash ("TravelTime", "int"));
    int fieldSizePosition_f24 = bw.Position;
    bw.Write (fieldSizePosition_f24);

{ /* Write*/
  bw.Write (TravelTime);
} /*Write */

    int fieldEndPosition_f24 = bw.Position;
    bw.Position = fieldSizePosition_f24;
    bw.Write (fieldEndPosition_f24);
    bw.Position = fieldEndPosition_f24;

    bw.Write (Utils.GetHash (2450667085929708732L, 1L));

    bw.Write (Utils.GetHash ("WorkTime", "int"));
    int fieldSizePosition_f25 = bw.Position;
    bw.Write (fieldSizePosition_f25);

{ /* Write*/
  bw.Write (WorkTime);
} /*Write */

    int fieldEndPosition_f25 = bw.Position;
    bw.Position = fieldSizePosition_f25;
    bw.Write (fieldEndPosition_f25);
    bw.Position = fieldEndPosition_f25;

    bw.Write (Utils.GetHash (6990294637869289646L, 1L));

    bw.Write (Utils.GetHash ("StartTime", "int"));
    int fieldSizePosition_f26 = bw.Position;
    bw.Write (fieldSizePosition_f26);

{ /* Write*/
  bw.Write (StartTime);
} /*Write */

    int fieldEndPosition_f26 = bw.Position;
    bw.Position = fieldSizePosition_f26;
    bw.Write (fieldEndPosition_f26);
    bw.Position = fieldEndPosition_f26;

    bw.Write (Utils.GetHash (5963049705662607169L, 1L));

    bw.Write (Utils.GetHash ("EndTime", "int"));
    int fieldSizePosition_f27 = bw.Position;
    bw.Write (fieldSizePosition_f27);

{ /* Write*/
  bw.Write (EndTime);
} /*Write */

    int fieldEndPosition_f27 = bw.Position;
    bw.Position = fieldSizePosition_f27;
    bw.Write (fieldEndPosition_f27);
    bw.Position = fieldEndPosition_f27;

    bw.Write (Utils.GetHash (3153228542478935556L, 2180451022579499996L));

    bw.Write (Utils.GetHash ("Aggro", "clQuestRules"));
    int fieldSizePosition_f28 = bw.Position;
    bw.Write (fieldSizePosition_f28);

{ /* Write*/
  // Aggro and Pathfinding are both tagged with the type string "clQuestRules". If they hold the
  // same object, its data is written under Aggro and Pathfinding gets only the hash, unless the
  // object was saved earlier.
  if (this.Aggro == null) bw.Write (-1);
  else if (this.Aggro.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Aggro.Static_ObjectID); }
  else {
    int hash = this.Aggro.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.Aggro.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f28 = bw.Position;
    bw.Position = fieldSizePosition_f28;
    bw.Write (fieldEndPosition_f28);
    bw.Position = fieldEndPosition_f28;

    bw.Write (Utils.GetHash (2937055845900750014L, 2180451022579499996L));

    bw.Write (Utils.GetHash ("Pathfinding", "clQuestRules"));
    int fieldSizePosition_f29 = bw.Position;
    bw.Write (fieldSizePosition_f29);

{ /* Write*/
  // A Pathfinding with a non-zero Static_ObjectID writes -2 and that ID, and its data is not
  // written here.
  if (this.Pathfinding == null) bw.Write (-1);
  else if (this.Pathfinding.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Pathfinding.Static_ObjectID); }
  else {
    int hash = this.Pathfinding.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.Pathfinding.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f29 = bw.Position;
    bw.Position = fieldSizePosition_f29;
    bw.Write (fieldEndPosition_f29);
    bw.Position = fieldEndPosition_f29;

    bw.Write (Utils.GetHash (6630007539706960958L, 1L));

    bw.Write (Utils.GetHash ("DangerPredict", "int"));
    int fieldSizePosition_f30 = bw.Position;
    bw.Write (fieldSizePosition_f30);

{ /* Write*/
  // DangerPredict and SuccessPredict are plain ints. Their values are stored as-is, with no range
  // check in this method.
  bw.Write (DangerPredict);
} /*Write */

    int fieldEndPosition_f30 = bw.Position;
    bw.Position = fieldSizePosition_f30;
    bw.Write (fieldEndPosition_f30);
    bw.Position = fieldEndPosition_f30;

    bw.Write (Utils.GetHash (7224482690694530891L, 1L));

    bw.Write (Utils.GetHash ("SuccessPredict", "int"));
    int fieldSizePosition_f31 = bw.Position;
    bw.Write (fieldSizePosition_f31);

{ /* Write*/
  bw.Write (SuccessPredict);
} /*Write */

    int fieldEndPosition_f31 = bw.Position;
    bw.Position = fieldSizePosition_f31;
    bw.Write (fieldEndPosition_f31);
    bw.Position = fieldEndPosition_f31;

    bw.Write (Utils.GetHash (6589714428617729652L, 3995618245532209357L));

    bw.Write (Utils.GetHash ("GameLog", "clGameLog"));
    int fieldSizePosition_f32 = bw.Position;
    bw.Write (fieldSizePosition_f32);

{ /* Write*/
  // GameLog uses the single-reference encoding. Whatever the log's own SerializeBinVersionSafe
  // writes lands inside this field's span.
  if (this.GameLog == null) bw.Write (-1);
  else if (this.GameLog.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.GameLog.Static_ObjectID); }
  else {
    int hash = this.GameLog.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.GameLog.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f32 = bw.Position;
    bw.Position = fieldSizePosition_f32;
    bw.Write (fieldEndPosition_f32);
    bw.Position = fieldEndPosition_f32;

    bw.Write (Utils.GetHash (4833567239242840361L, 9157022789562594626L));

    bw.Write (Utils.GetHash ("QuestReport", "clQuestReport"));
    int fieldSizePosition_f33 = bw.Position;
    bw.Write (fieldSizePosition_f33);

{ /* Write*/
  // QuestReport follows the same three-way entry. A null report writes -1, and its span holds only
  // that marker.
  if (this.QuestReport == null) bw.Write (-1);
  else if (this.QuestReport.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.QuestReport.Static_ObjectID); }
  else {
    int hash = this.QuestReport.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.QuestReport.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f33 = bw.Position;
    bw.Position = fieldSizePosition_f33;
    bw.Write (fieldEndPosition_f33);
    bw.Position = fieldEndPosition_f33;

    bw.Write (Utils.GetHash (2847175587403211597L, 1L));

    bw.Write (Utils.GetHash ("FogReport", "Dictionary<stCoordinate,int>"));
    int fieldSizePosition_f34 = bw.Position;
    bw.Write (fieldSizePosition_f34);

{ /* Write*/
  // FogReport uses the dictionary encoding, but its stCoordinate keys are written inline through
  // their own SerializeBinVersionSafe, each followed by its int value.
  if (FogReport == null) bw.Write (-1);
  else {
    bw.Write (this.FogReport.Count);
    foreach (var f34v in FogReport) {
      f34v.Key.SerializeBinVersionSafe (bw);
      bw.Write (f34v.Value);
    }
  }
} /*Write */

    int fieldEndPosition_f34 = bw.Position;
    bw.Position = fieldSizePosition_f34;
    bw.Write (fieldEndPosition_f34);
    bw.Position = fieldEndPosition_f34;

    bw.Write (Utils.GetHash (6107761831372385982L, 1L));

    bw.Write (Utils.GetHash ("SuccessProbability", "int"));
    int fieldSizePosition_f35 = bw.Position;
    bw.Write (fieldSizePosition_f35);

{ /* Write*/
  // SuccessProbability and GainBonus are single ints, written without scaling or checks.
  bw.Write (SuccessProbability);
} /*Write */

    int fieldEndPosition_f35 = bw.Position;
    bw.Position = fieldSizePosition_f35;
    bw.Write (fieldEndPosition_f35);
    bw.Position = fieldEndPosition_f35;

    bw.Write (Utils.GetHash (4810725138863249579L, 1L));

    bw.Write (Utils.GetHash ("GainBonus", "int"));
    int fieldSizePosition_f36 = bw.Position;
    bw.Write (fieldSizePosition_f36);

{ /* Write*/
  bw.Write (GainBonus);
} /*Write */

    int fieldEndPosition_f36 = bw.Position;
    bw.Position = fieldSizePosition_f36;
    bw.Write (fieldEndPosition_f36);
    bw.Position = fieldEndPosition_f36;

    bw.Write (Utils.GetHash (6271355468050590223L, 3098980154970595590L));

    bw.Write (Utils.GetHash ("Spells", "List<clSpellData>"));
    int fieldSizePosition_f37 = bw.Position;
    bw.Write (fieldSizePosition_f37);

{ /* Write*/
  // Spells, ItemEffects, LocationList, TimeSkip and Knowledge all use the reference-list encoding.
  // A null list writes -1, and an empty one writes 0.
  if (Spells == null) bw.Write (-1);
  else {
    bw.Write (this.Spells.Count);
    for (int i = 0; i < Spells.Count; i++) {
      if (this.Spells[i] == null) bw.Write (-1);
      else if (this.Spells[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Spells[i].Static_ObjectID); }
      else {
        int hash = this.Spells[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.Spells[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f37 = bw.Position;
    bw.Position = fieldSizePosition_f37;
    bw.Write (fieldEndPosition_f37);
    bw.Position = fieldEndPosition_f37;

    bw.Write (Utils.GetHash (1725717453910727602L, 8047126345563571323L));

    bw.Write (Utils.GetHash ("ItemEffects", "List<clItemEffect>"));
    int fieldSizePosition_f38 = bw.Position;
    bw.Write (fieldSizePosition_f38);

{ /* Write*/
  if (ItemEffects == null) bw.Write (-1);
  else {
    bw.Write (this.ItemEffects.Count);
    for (int i = 0; i < ItemEffects.Count; i++) {
      if (this.ItemEffects[i] == null) bw.Write (-1);
      else if (this.ItemEffects[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.ItemEffects[i].Static_ObjectID); }
      else {
        int hash = this.ItemEffects[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.ItemEffects[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f38 = bw.Position;
    bw.Position = fieldSizePosition_f38;
    bw.Write (fieldEndPosition_f38);
    bw.Position = fieldEndPosition_f38;

    bw.Write (Utils.GetHash (4832058488014486110L, 8233199136616433080L));

    bw.Write (Utils.GetHash ("LocationList", "List<clLocation>"));
    int fieldSizePosition_f39 = bw.Position;
    bw.Write (fieldSizePosition_f39);

{ /* Write*/
  // An entry of LocationList that was already written in full as Location, or in any earlier
  // field, appears here only as its HashID.
  if (LocationList == null) bw.Write (-1);
  else {
    bw.Write (this.LocationList.Count);
    for (int i = 0; i < LocationList.Count; i++) {
      if (this.LocationList[i] == null) bw.Write (-1);
      else if (this.LocationList[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.LocationList[i].Static_ObjectID); }
      else {
        int hash = this.LocationList[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.LocationList[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f39 = bw.Position;
    bw.Position = fieldSizePosition_f39;
    bw.Write (fieldEndPosition_f39);
    bw.Position = fieldEndPosition_f39;

    bw.Write (Utils.GetHash (8571162713227844925L, 1L));

    bw.Write (Utils.GetHash ("MageTime", "int"));
    int fieldSizePosition_f40 = bw.Position;
    bw.Write (fieldSizePosition_f40);

{ /* Write*/
  // MageTime, MageTimeUsed and Footwalk are each one int. Their tags use 1L like every int field.
  bw.Write (MageTime);
} /*Write */

    int fieldEndPosition_f40 = bw.Position;
    bw.Position = fieldSizePosition_f40;
    bw.Write (fieldEndPosition_f40);
    bw.Position = fieldEndPosition_f40;

    bw.Write (Utils.GetHash (1149230673937358458L, 1L));

    bw.Write (Utils.GetHash ("MageTimeUsed", "int"));
    int fieldSizePosition_f41 = bw.Position;
    bw.Write (fieldSizePosition_f41);

{ /* Write*/
  bw.Write (MageTimeUsed);
} /*Write */

    int fieldEndPosition_f41 = bw.Position;
    bw.Position = fieldSizePosition_f41;
    bw.Write (fieldEndPosition_f41);
    bw.Position = fieldEndPosition_f41;

    bw.Write (Utils.GetHash (3330615766457621076L, 1L));

    bw.Write (Utils.GetHash ("Footwalk", "int"));
    int fieldSizePosition_f42 = bw.Position;
    bw.Write (fieldSizePosition_f42);

{ /* Write*/
  bw.Write (Footwalk);
} /*Write */

    int fieldEndPosition_f42 = bw.Position;
    bw.Position = fieldSizePosition_f42;
    bw.Write (fieldEndPosition_f42);
    bw.Position = fieldEndPosition_f42;

    bw.Write (Utils.GetHash (7203997391211964152L, 5762844289424199554L));

    bw.Write (Utils.GetHash ("TimeSkip", "List<clTimeSkip>"));
    int fieldSizePosition_f43 = bw.Position;
    bw.Write (fieldSizePosition_f43);

{ /* Write*/
  // TimeSkip entries go through the same Static_ObjectID-then-HashID order as every other
  // reference list.
  if (TimeSkip == null) bw.Write (-1);
  else {
    bw.Write (this.TimeSkip.Count);
    for (int i = 0; i < TimeSkip.Count; i++) {
      if (this.TimeSkip[i] == null) bw.Write (-1);
      else if (this.TimeSkip[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.TimeSkip[i].Static_ObjectID); }
      else {
        int hash = this.TimeSkip[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.TimeSkip[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f43 = bw.Position;
    bw.Position = fieldSizePosition_f43;
    bw.Write (fieldEndPosition_f43);
    bw.Position = fieldEndPosition_f43;

    bw.Write (Utils.GetHash (1373227163863907866L, 1033467082257533666L));

    bw.Write (Utils.GetHash ("CurrentBattle", "clBattle"));
    int fieldSizePosition_f44 = bw.Position;
    bw.Write (fieldSizePosition_f44);

{ /* Write*/
  // CurrentBattle is a single reference. Its full data, when written, comes at this position in
  // the stream, after every field above it.
  if (this.CurrentBattle == null) bw.Write (-1);
  else if (this.CurrentBattle.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.CurrentBattle.Static_ObjectID); }
  else {
    int hash = this.CurrentBattle.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.CurrentBattle.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f44 = bw.Position;
    bw.Position = fieldSizePosition_f44;
    bw.Write (fieldEndPosition_f44);
    bw.Position = fieldEndPosition_f44;

    bw.Write (Utils.GetHash (6275743750619082759L, 5206769749451363097L));

    bw.Write (Utils.GetHash ("Knowledge", "List<clKnowledgeType>"));
    int fieldSizePosition_f45 = bw.Position;
    bw.Write (fieldSizePosition_f45);

{ /* Write*/
  if (Knowledge == null) bw.Write (-1);
  else {
    bw.Write (this.Knowledge.Count);
    for (int i = 0; i < Knowledge.Count; i++) {
      if (this.Knowledge[i] == null) bw.Write (-1);
      else if (this.Knowledge[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.Knowledge[i].Static_ObjectID); }
      else {
        int hash = this.Knowledge[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.Knowledge[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f45 = bw.Position;
    bw.Position = fieldSizePosition_f45;
    bw.Write (fieldEndPosition_f45);
    bw.Position = fieldEndPosition_f45;

    bw.Write (Utils.GetHash (6789069135080218990L, 8233199136616433080L));

    bw.Write (Utils.GetHash ("DiscoveredLocations", "List<clLocation>"));
    int fieldSizePosition_f46 = bw.Position;
    bw.Write (fieldSizePosition_f46);

{ /* Write*/
  // DiscoveredLocations comes after both Location and LocationList, so locations already written
  // in either field appear here as hashes.
  if (DiscoveredLocations == null) bw.Write (-1);
  else {
    bw.Write (this.DiscoveredLocations.Count);
    for (int i = 0; i < DiscoveredLocations.Count; i++) {
      if (this.DiscoveredLocations[i] == null) bw.Write (-1);
      else if (this.DiscoveredLocations[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.DiscoveredLocations[i].Static_ObjectID); }
      else {
        int hash = this.DiscoveredLocations[i].HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          this.DiscoveredLocations[i].SerializeBinVersionSafe (bw);
        }
      }   
    }
  }
} /*Write */

    int fieldEndPosition_f46 = bw.Position;
    bw.Position = fieldSizePosition_f46;
    bw.Write (fieldEndPosition_f46);
    bw.Position = fieldEndPosition_f46;

    bw.Write (Utils.GetHash (5424364344715044726L, 2012485518755485157L));

    bw.Write (Utils.GetHash ("DangerKnowledge", "Dictionary<long,clEventList>"));
    int fieldSizePosition_f47 = bw.Position;
    bw.Write (fieldSizePosition_f47);

{ /* Write*/
  // DangerKnowledge writes each long key plainly. Its clEventList values use the three-way
  // reference entry, so a null value writes -1 right after its key.
  if (DangerKnowledge == null) bw.Write (-1);
  else {
    bw.Write (this.DangerKnowledge.Count);
    foreach (var f47v in DangerKnowledge) {
      bw.Write (f47v.Key);
      if (f47v.Value == null) bw.Write (-1);
      else if (f47v.Value.Static_ObjectID != 0) { bw.Write(-2); bw.Write (f47v.Value.Static_ObjectID); }
      else {
        int hash = f47v.Value.HashID;
        bw.Write (hash);
        if (!bw.ContainSavedObject(hash)) {
          bw.AddToSaveObject(hash);
          f47v.Value.SerializeBinVersionSafe (bw); 
        }
      }
    }
  }
} /*Write */

    int fieldEndPosition_f47 = bw.Position;
    bw.Position = fieldSizePosition_f47;
    bw.Write (fieldEndPosition_f47);
    bw.Position = fieldEndPosition_f47;

    bw.Write (Utils.GetHash (4847530371849709508L, 1676370931754929339L));

    bw.Write (Utils.GetHash ("PathLocations", "Dictionary<int,stLocationList>"));
    int fieldSizePosition_f48 = bw.Position;
    bw.Write (fieldSizePosition_f48);

{ /* Write*/
  // PathLocations writes each int key followed by its value inline through
  // SerializeBinVersionSafe. Values get no null marker and no saved-set check.
  if (PathLocations == null) bw.Write (-1);
  else {
    bw.Write (this.PathLocations.Count);
    foreach (var f48v in PathLocations) {
      bw.Write (f48v.Key);
      f48v.Value.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f48 = bw.Position;
    bw.Position = fieldSizePosition_f48;
    bw.Write (fieldEndPosition_f48);
    bw.Position = fieldEndPosition_f48;

    bw.Write (Utils.GetHash (3695052511578015891L, 1L));

    bw.Write (Utils.GetHash ("HappenedEvents", "Dictionary<long,int>"));
    int fieldSizePosition_f49 = bw.Position;
    bw.Write (fieldSizePosition_f49);

{ /* Write*/
  // HappenedEvents is written exactly like CharProgress: the count, then the long key and int
  // value of each pair.
  if (HappenedEvents == null) bw.Write (-1);
  else {
    bw.Write (this.HappenedEvents.Count);
    foreach (var f49v in HappenedEvents) {
      bw.Write (f49v.Key);
      bw.Write (f49v.Value);
    }
  }
} /*Write */

    int fieldEndPosition_f49 = bw.Position;
    bw.Position = fieldSizePosition_f49;
    bw.Write (fieldEndPosition_f49);
    bw.Position = fieldEndPosition_f49;

    bw.Write (Utils.GetHash (6292451857256852638L, 3L));

    bw.Write (Utils.GetHash ("Fake", "bool"));
    int fieldSizePosition_f50 = bw.Position;
    bw.Write (fieldSizePosition_f50);

{ /* Write*/
  // Fake is a single bool, tagged "Fake" with "bool".
  bw.Write (Fake);
} /*Write */

    int fieldEndPosition_f50 = bw.Position;
    bw.Position = fieldSizePosition_f50;
    bw.Write (fieldEndPosition_f50);
    bw.Position = fieldEndPosition_f50;

    bw.Write (Utils.GetHash (4000344488530259859L, 3352071365427119079L));

    bw.Write (Utils.GetHash ("EffectSystem", "clEffectSystem"));
    int fieldSizePosition_f51 = bw.Position;
    bw.Write (fieldSizePosition_f51);

{ /* Write*/
  // EffectSystem is the last of the 51 fields and uses the single-reference encoding.
  if (this.EffectSystem == null) bw.Write (-1);
  else if (this.EffectSystem.Static_ObjectID != 0) { bw.Write(-2); bw.Write (this.EffectSystem.Static_ObjectID); }
  else {
    int hash = this.EffectSystem.HashID;
    bw.Write (hash);
    if (!bw.ContainSavedObject(hash)) {
      bw.AddToSaveObject(hash);
      this.EffectSystem.SerializeBinVersionSafe (bw);
    }
  }
} /*Write */

    int fieldEndPosition_f51 = bw.Position;
    bw.Position = fieldSizePosition_f51;
    bw.Write (fieldEndPosition_f51);
    // This leaves Position at the end of everything this quest wrote, nested objects included. A
    // caller that wrote this quest as part of another object continues from here.
    bw.Position = fieldEndPosition_f51;
  }

  /// <summary> Reads fields: ID, AbItems, QuestType, State, Location, Goal, GoalValue, Priority, Permanent, Group1, Group2, StartGroup, Group1Count, Group2Count, Group1First, Items, StartItems, CurrentPosition, Path, CharProgress, Progress, WorkCount, MoveForward, TravelTime, WorkTime, StartTime, EndTime, Aggro, Pathfinding, DangerPredict, SuccessPredict, GameLog, QuestReport, FogReport, SuccessProbability, GainBonus, Spells, ItemEffects, LocationList, MageTime, MageTimeUsed, Footwalk, TimeSkip, CurrentBattle, Knowledge, DiscoveredLocations, DangerKnowledge, PathLocations, HappenedEvents, Fake, EffectSystem </summary>
  public override void DeserializeFromBinFile (string fileName)
  {
    // A missing file leaves the object unchanged and raises no error. An existing file is read
    // whole into memory before parsing.
    if (File.Exists (fileName)) {
      DeserializeBin (File.ReadAllBytes (fileName));
    }
  }

  /// <summary> Reads fields: ID, AbItems, QuestType, State, Location, Goal, GoalValue, Priority, Permanent, Group1, Group2, StartGroup, Group1Count, Group2Count, Group1First, Items, StartItems, CurrentPosition, Path, CharProgress, Progress, WorkCount, MoveForward, TravelTime, WorkTime, StartTime, EndTime, Aggro, Pathfinding, DangerPredict, SuccessPredict, GameLog, QuestReport, FogReport, SuccessProbability, GainBonus, Spells, ItemEffects, LocationList, MageTime, MageTimeUsed, Footwalk, TimeSkip, CurrentBattle, Knowledge, DiscoveredLocations, DangerKnowledge, PathLocations, HappenedEvents, Fake, EffectSystem </summary>
  public override void DeserializeFromBinFileZip (string fileName)
  {
    // Works like DeserializeFromBinFile, but the bytes go through Utils.DecompressData first, so
    // the file is expected to hold compressed data.
    if (File.Exists(fileName))
    {
      DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }    
  }

    /// <summary> Reads fields: ID, AbItems, QuestType, State, Location, Goal, GoalValue, Priority, Permanent, Group1, Group2, StartGroup, Group1Count, Group2Count, Group1First, Items, StartItems, CurrentPosition, Path, CharProgress, Progress, WorkCount, MoveForward, TravelTime, WorkTime, StartTime, EndTime, Aggro, Pathfinding, DangerPredict, SuccessPredict, GameLog, QuestReport, FogReport, SuccessProbability, GainBonus, Spells, ItemEffects, LocationList, MageTime, MageTimeUsed, Footwalk, TimeSkip, CurrentBattle, Knowledge, DiscoveredLocations, DangerKnowledge, PathLocations, HappenedEvents, Fake, EffectSystem </summary>
  public override void DeserializeBin (byte[] data)
  {
    // The reader starts at offset 0 of the given bytes. The using block disposes it whether
    // parsing returns or throws.
    using (GBufferReader br = new GBufferReader(data, 0)) {
      // Skips the type name that SerializeBinVersionSafe writes first. The string read here is not
      // compared with "clQuest".
      br.ReadString();
      // From here on, the overload that takes a GBufferReader does the field parsing, starting
      // just past the name.
      DeserializeBin(br);
    }
	}

  /// <summary> Reads fields: ID, AbItems, QuestType, State, Location, Goal, GoalValue, Priority, Permanent, Group1, Group2, StartGroup, Group1Count, Group2Count, Group1First, Items, StartItems, CurrentPosition, Path, CharProgress, Progress, WorkCount, MoveForward, TravelTime, WorkTime, StartTime, EndTime, Aggro, Pathfinding, DangerPredict, SuccessPredict, GameLog, QuestReport, FogReport, SuccessProbability, GainBonus, Spells, ItemEffects, LocationList, MageTime, MageTimeUsed, Footwalk, TimeSkip, CurrentBattle, Knowledge, DiscoveredLocations, DangerKnowledge, PathLocations, HappenedEvents, Fake, EffectSystem </summary>
  public override void DeserializeBinZip (byte[] data)
	{
    // Decompression happens before the reader is built, so offset 0 refers to the start of the
    // decompressed bytes.
    byte[] bytes = Utils.DecompressData(data);
    using (GBufferReader br = new GBufferReader(bytes, 0)) {
      // The skipped string is the type name at the start of the decompressed stream, read the same
      // way as in DeserializeBin(byte[]).
      br.ReadString();
      DeserializeBin(br);
    }
  }

} // partial
} // namespace LogicEngine
