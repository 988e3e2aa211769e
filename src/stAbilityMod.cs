/*
 * Holds one ability modifier record, made of three scalars (Priority, Chance, Safe) and four
 * object references, and moves it through several formats: a '#'-separated string of the scalars,
 * a fixed-order binary stream, a tagged binary stream whose fields carry hash keys and end
 * offsets, a record stream for FileStringSaver and FileStringLoader, and a GStringWriter/ReadItem
 * tree. In the formats that carry references, each one is stored as an absent or null marker, as a
 * link by object ID resolved through ClassCreator's registries, or as the object written in full
 * the first time it is met and referred to by a hash after that. The plain binary reader depends
 * on exact field order. The tagged binary reader instead looks fields up in the static ReadField
 * table, and the record and tree readers match fields by ID or name. LoadMod and InitMod apply
 * partial overlays from a ReadItem onto an existing instance rather than rebuilding it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace LogicEngine
{
  /// <summary>
  /// A value type, so assigning or passing it copies the seven fields, but the four reference
  /// fields keep pointing at the same objects. The copy constructor and Clone give a deeper copy.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct stAbilityMod
  {
    public static System.Action<stAbilityMod> OnObjectCreated = null;
    /// <summary>
    /// Filled once by the static constructor and shared by all instances. It maps both hash keys of
    /// every field to the delegate that reads that field, and DeserializeFieldVersionSafe looks
    /// fields up here.
    /// </summary>
    private static Dictionary<string, DReadstAbilityModField> ReadField = null;

    /// <summary>
    /// Only the three scalars go into this string, each followed by '#'. Priority 5, Chance 30 and
    /// Safe true give "5#30#True#". The references are not represented, and the string constructor
    /// reads this format back.
    /// </summary>
    public string SerializeStruct()
    {
      string Result = "";
      Result = Result + Priority.ToString() + "#";
      Result = Result + Chance.ToString() + "#";
      Result = Result + Safe.ToString() + "#";
      return Result;
    } // SerializeStruct
    /// <summary>
    /// A struct constructor must assign every field, so all seven are set before parsing, and the
    /// references always end null here. Parts are matched by position after empty parts are
    /// dropped. For "5##True#" the parts are "5" and "True": Priority becomes 5, the failed int
    /// parse of "True" sets Chance to 0, and Safe stays false.
    /// </summary>
    public stAbilityMod(string s)
    {
      Priority = 0;
      Chance = 0;
      Safe = false;
      AbilityItem = null; History = null; Owner = null; AbilityData = null;
      string[] parts = s.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
      for (int idx = 0; idx < parts.Length; idx++)
      {
        string part = parts[idx];
        if (idx == 0 && !string.IsNullOrEmpty(part))
          int.TryParse(part, out Priority);
        if (idx == 1 && !string.IsNullOrEmpty(part))
          int.TryParse(part, out Chance);
        if (idx == 2 && !string.IsNullOrEmpty(part))
          bool.TryParse(part, out Safe);
      } // for
    } // stAbilityMod

    /// <summary>
    /// Stores the given references as they are, without copying them. A null _history leaves
    /// History null.
    /// </summary>
    public stAbilityMod(int _priority, int _chance, bool _safe, clAbilityItem _abilityitem, List<BaseObject> _history, BaseObject _owner, clScriptData _abilitydata)
    {
      Priority = _priority;
      Chance = _chance;
      Safe = _safe;
      AbilityItem = _abilityitem;
      History = _history;
      Owner = _owner;
      AbilityData = _abilitydata;
    } // stAbilityMod

    /// <summary>
    /// Shallow copy: both structs end up sharing the same AbilityItem, History list, Owner and
    /// AbilityData, so later changes made through either one, including Clear, are seen by both.
    /// </summary>
    public void CopyFrom(stAbilityMod obj)
    {
      Priority = obj.Priority;
      Chance = obj.Chance;
      Safe = obj.Safe;
      AbilityItem = obj.AbilityItem;
      History = obj.History;
      Owner = obj.Owner;
      AbilityData = obj.AbilityData;
    }

    /// <summary>
    /// Copies the scalars and rebuilds the references. An object whose Static_ObjectID is a key in
    /// ClassCreator.StaticObjects is a registered shared instance and is kept by reference. Any
    /// other object is duplicated through its own copy constructor.
    /// </summary>
    public stAbilityMod(stAbilityMod obj)
    {
      Priority = obj.Priority;
      Chance = obj.Chance;
      Safe = obj.Safe;
      if (obj.AbilityItem != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityItem.Static_ObjectID))
          AbilityItem = obj.AbilityItem;
        else
          AbilityItem = new clAbilityItem(obj.AbilityItem);
      } // AbilityItem
      else
        AbilityItem = null;
      // History is always a new list, so adding or removing items on the copy leaves the source
      // list alone. Null entries are kept at their positions so indexes still match.
      if (obj.History != null)
      {
        History = new List<BaseObject>();
        for (int i = 0; i < obj.History.Count; i++)
          if (obj.History[i] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.History[i].Static_ObjectID))
              History.Add(obj.History[i]);
            else
              History.Add(new BaseObject(obj.History[i]));
          } // History
          else
            History.Add(null);
      }
      else
        History = null;
      if (obj.Owner != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Owner.Static_ObjectID))
          Owner = obj.Owner;
        else
          Owner = new BaseObject(obj.Owner);
      } // Owner
      else
        Owner = null;
      if (obj.AbilityData != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityData.Static_ObjectID))
          AbilityData = obj.AbilityData;
        else
          AbilityData = new clScriptData(obj.AbilityData);
      } // AbilityData
      else
        AbilityData = null;
    } // stAbilityMod

    /// <summary>
    /// Resets in place rather than dropping references. The scalars go to zero and false, the
    /// History list is emptied, and Clear is called on the referenced objects themselves. Anything
    /// else holding the same instances, such as a struct filled by CopyFrom or a linked registered
    /// object, sees them cleared too.
    /// </summary>
    public void Clear()
    {
      Priority = 0;
      Chance = 0;
      Safe = false;

      if (AbilityItem != null)
        AbilityItem.Clear();

      if (History != null)
      {
        History.Clear();
      }

      if (Owner != null)
        Owner.Clear();

      if (AbilityData != null)
        AbilityData.Clear();
    } // Clear

    /// <summary>
    /// Goes through the copy constructor, so registered static objects stay shared and everything
    /// else is duplicated.
    /// </summary>
    public stAbilityMod Clone()
    {
      return new stAbilityMod(this);
    } // Clone

    /// <summary>
    /// Writes the plain binary form uncompressed, replacing the file if it already exists.
    /// </summary>
    public void SerializeToBinFile(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBin());
    } // SerializeToBinFile

    /// <summary>
    /// Same bytes as SerializeBin, passed through Utils.CompressData; DeserializeFromBinFileZip
    /// reads them back.
    /// </summary>
    public void SerializeToBinFileZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    } // SerializeToBinFileZip

    /// <summary>
    /// A fresh writer per call means its saved-object set starts empty, so each non-static object
    /// reachable from here is written in full once in this stream.
    /// </summary>
    public byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      } // using
    } // SerializeBin

    /// <summary>
    /// Compresses only after the whole stream is built; DeserializeBinZip reverses it.
    /// </summary>
    public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      } // using
    } // SerializeBin

    /// <summary>
    /// Writes fields in a fixed order with no names or lengths: Priority, Chance, Safe,
    /// AbilityItem, History, Owner, AbilityData. DeserializeBin reads them back in exactly this
    /// order, so adding, removing or reordering a field here needs the same change there. Each
    /// reference is written as -1 for null, as -2 followed by Static_ObjectID for a registered
    /// object, or as its HashID followed by the object's body the first time that HashID appears in
    /// this writer.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      int idx;
      int hashcode; // hashcode object
      bw.Write(Priority);
      bw.Write(Chance);
      bw.Write(Safe);

      #region AbilityItem
      if (AbilityItem == null)
        bw.Write((int)-1); // clAbilityItem - null
      else
      {
        // A non-zero Static_ObjectID marks a shared object. Only its ID is stored, and the reader
        // looks it up in ClassCreator.StaticObjects instead of recreating it.
        if (AbilityItem.Static_ObjectID != 0)
        {
          bw.Write((int)-2); // clAbilityItem static object
          bw.Write(AbilityItem.Static_ObjectID);
        }
        else
        {
          hashcode = AbilityItem.HashID;
          bw.Write(hashcode);
          // The hash is registered before the body is written. If the object refers back to
          // something already in progress, the nested call writes just the hash instead of
          // recursing without end. A second reference to the same object in this stream also
          // writes just the hash.
          if (!bw.ContainSavedObject(hashcode))
          {
            bw.AddToSaveObject(hashcode);
            AbilityItem.SerializeBin(bw);
          } // if
        } // else
      }
      #endregion AbilityItem

      #region History
      if (History == null)
        bw.Write((int)-1); // List<BaseObject> - null
      else
      {
        // The count comes first, then one tagged entry per item, null items included, so the
        // reader can rebuild the list with the same length and positions. A null list is -1 in
        // place of the count.
        bw.Write((int)History.Count);
        for (idx = 0; idx < History.Count; idx++)
        {
          if (History[idx] == null)
            bw.Write((int)-1); // BaseObject - null
          else
          {
            if (History[idx].Static_ObjectID != 0)
            {
              bw.Write((int)-2); // BaseObject static object
              bw.Write(History[idx].Static_ObjectID);
            }
            else
            {
              hashcode = History[idx].HashID;
              bw.Write(hashcode);
              if (!bw.ContainSavedObject(hashcode))
              {
                bw.AddToSaveObject(hashcode);
                History[idx].SerializeBin(bw);
              } // if
            } // else
          } // else
        } // for
      }
      #endregion History

      #region Owner
      if (Owner == null)
        bw.Write((int)-1); // BaseObject - null
      else
      {
        if (Owner.Static_ObjectID != 0)
        {
          bw.Write((int)-2); // BaseObject static object
          bw.Write(Owner.Static_ObjectID);
        }
        else
        {
          hashcode = Owner.HashID;
          bw.Write(hashcode);
          if (!bw.ContainSavedObject(hashcode))
          {
            bw.AddToSaveObject(hashcode);
            Owner.SerializeBin(bw);
          } // if
        } // else
      }
      #endregion Owner

      #region AbilityData
      if (AbilityData == null)
        bw.Write((int)-1); // clScriptData - null
      else
      {
        if (AbilityData.Static_ObjectID != 0)
        {
          bw.Write((int)-2); // clScriptData static object
          bw.Write(AbilityData.Static_ObjectID);
        }
        else
        {
          hashcode = AbilityData.HashID;
          bw.Write(hashcode);
          if (!bw.ContainSavedObject(hashcode))
          {
            bw.AddToSaveObject(hashcode);
            AbilityData.SerializeBin(bw);
          } // if
        } // else
      }
      #endregion AbilityData
    } // SerializeBin

    /// <summary>
    /// Writes the tagged binary form uncompressed; DeserializeFromBinFileVersionSafe reads it back.
    /// </summary>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    } // SerializeToBinFileVersionSafe

    /// <summary>
    /// Compresses the tagged stream; DeserializeFromBinFileVersionSafeZip reads it back.
    /// </summary>
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    } // SerializeToBinFileVersionSafeZip

    /// <summary>
    /// Uses a new writer, so the saved-object set and the stream positions used for end offsets
    /// both start from zero.
    /// </summary>
    public byte[] SerializeBinVersionSafe()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      } // using
    } // SerializeBinVersionSafe

    public byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      } // using
    } // SerializeBinVersionSafe

    /// <summary>
    /// Each field is written as an ID-based hash key, then a name-and-type hash key, then an int
    /// slot holding the stream position where the field ends, then the value. The leading 7 is the
    /// field count the reader loops over, so it has to match the number of field regions written
    /// below.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      int idx;
      int hashcode; // hashcode object
      bw.Write((int)7); // fields count

      #region Priority
      // The two keys written here must equal the keys the static constructor registers in
      // ReadField for Priority. Otherwise the reader cannot match the field and jumps past it.
      bw.Write(Utils.GetHash(904031765948475998L, 1L));
      bw.Write(Utils.GetHash("Priority", "int"));
      // The end offset is back-patched. The slot is first filled with its own position as a
      // placeholder, then the value is written, then the writer seeks back, overwrites the slot
      // with the end position and returns to the end. A slot at offset 40 with a value ending at
      // 48 ends up holding 48, which DeserializeFieldVersionSafe uses to jump past a field it does
      // not know.
      int _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      bw.Write(Priority);
      int _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      // Moving back to the end is needed before the next field; otherwise the next key would
      // overwrite the value just written.
      bw.Position = _posFieldEnd;
      #endregion Priority
      #region Chance
      bw.Write(Utils.GetHash(6164236146538130066L, 1L));
      bw.Write(Utils.GetHash("Chance", "int"));
      _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      bw.Write(Chance);
      _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      bw.Position = _posFieldEnd;
      #endregion Chance
      #region Safe
      bw.Write(Utils.GetHash(5515717813148789446L, 3L));
      bw.Write(Utils.GetHash("Safe", "bool"));
      _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      bw.Write(Safe);
      _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      bw.Position = _posFieldEnd;
      #endregion Safe

      #region AbilityItem
      // References use the same tags as SerializeBin: -1, or -2 plus ID, or the hash and then the
      // body. The nested body, however, is written with SerializeBinVersionSafe, so it also
      // carries keys and end offsets.
      bw.Write(Utils.GetHash(7389215282612874022L, 4276729068579514985L));
      bw.Write(Utils.GetHash("AbilityItem", "clAbilityItem"));
      _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      {
        if (AbilityItem == null)
          bw.Write((int)-1); // clAbilityItem - null
        else
        {
          if (AbilityItem.Static_ObjectID != 0)
          {
            bw.Write((int)-2); // clAbilityItem static object
            bw.Write(AbilityItem.Static_ObjectID);
          }
          else
          {
            hashcode = AbilityItem.HashID;
            bw.Write(hashcode);
            if (!bw.ContainSavedObject(hashcode))
            {
              bw.AddToSaveObject(hashcode);
              AbilityItem.SerializeBinVersionSafe(bw);
            } // if
          } // else
        }
      }
      // The end offset covers the nested object's body too, so a reader that cannot match this
      // field's key skips the whole subtree in one jump.
      _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      bw.Position = _posFieldEnd;
      #endregion AbilityItem

      #region History
      bw.Write(Utils.GetHash(2056953374976715932L, 3279256004817334119L));
      bw.Write(Utils.GetHash("History", "List<BaseObject>"));
      _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      {
        if (History == null)
          bw.Write((int)-1); // List<BaseObject> - null
        else
        {
          // -1 in place of a count marks a null list, as in SerializeBin.
          bw.Write((int)History.Count);
          for (idx = 0; idx < History.Count; idx++)
          {
            if (History[idx] == null)
              bw.Write((int)-1); // BaseObject - null
            else
            {
              if (History[idx].Static_ObjectID != 0)
              {
                bw.Write((int)-2); // BaseObject static object
                bw.Write(History[idx].Static_ObjectID);
              }
              else
              {
                hashcode = History[idx].HashID;
                bw.Write(hashcode);
                if (!bw.ContainSavedObject(hashcode))
                {
                  bw.AddToSaveObject(hashcode);
                  History[idx].SerializeBinVersionSafe(bw);
                } // if
              } // else
            } // else
          } // for
        }
      }
      _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      bw.Position = _posFieldEnd;
      #endregion History

      #region Owner
      bw.Write(Utils.GetHash(6668639449322565146L, 3279256004817334119L));
      bw.Write(Utils.GetHash("Owner", "BaseObject"));
      _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      {
        if (Owner == null)
          bw.Write((int)-1); // BaseObject - null
        else
        {
          if (Owner.Static_ObjectID != 0)
          {
            bw.Write((int)-2); // BaseObject static object
            bw.Write(Owner.Static_ObjectID);
          }
          else
          {
            hashcode = Owner.HashID;
            bw.Write(hashcode);
            if (!bw.ContainSavedObject(hashcode))
            {
              bw.AddToSaveObject(hashcode);
              Owner.SerializeBinVersionSafe(bw);
            } // if
          } // else
        }
      }
      _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      bw.Position = _posFieldEnd;
      #endregion Owner

      #region AbilityData
      bw.Write(Utils.GetHash(4362796479216562064L, 108964530546408446L));
      bw.Write(Utils.GetHash("AbilityData", "clScriptData"));
      _posField = bw.Position;
      bw.Write((int)_posField); // next field position
      {
        if (AbilityData == null)
          bw.Write((int)-1); // clScriptData - null
        else
        {
          if (AbilityData.Static_ObjectID != 0)
          {
            bw.Write((int)-2); // clScriptData static object
            bw.Write(AbilityData.Static_ObjectID);
          }
          else
          {
            hashcode = AbilityData.HashID;
            bw.Write(hashcode);
            if (!bw.ContainSavedObject(hashcode))
            {
              bw.AddToSaveObject(hashcode);
              AbilityData.SerializeBinVersionSafe(bw);
            } // if
          } // else
        }
      }
      _posFieldEnd = bw.Position;
      bw.Position = _posField;
      bw.Write((int)_posFieldEnd); // next field position
      bw.Position = _posFieldEnd;
      #endregion AbilityData
    } // SerializeBinVersionSafe

    /// <summary>
    /// Does nothing when the file is missing, leaving the current field values unchanged and
    /// reporting no error.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    } // DeserializeFromBinFile

    /// <summary>
    /// The file is decompressed in memory before parsing; a missing file is ignored in the same way
    /// as in DeserializeFromBinFile.
    /// </summary>
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    } // DeserializeFromBinFileZip

    public void DeserializeBin(byte[] data)
    {
      // Reading starts at offset 0 of the array, and the reader's read-object table begins empty
      // for this call.
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBin(br);
      }
    } // DeserializeBin

    public void DeserializeBinZip(byte[] data)
    {
      byte[] temp = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(temp, 0))
      {
        DeserializeBin(br);
      }
    } // DeserializeBin

    /// <summary>
    /// Mirror of SerializeBin: it reads the same fixed field order and the same reference tags. A
    /// -2 link whose ID is 0, or is not registered in ClassCreator.StaticObjects, becomes null
    /// rather than failing.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
      int itemType = 0;
      int ItemsCount = 0;
      int idx;
      Priority = br.ReadInt32();
      Chance = br.ReadInt32();
      Safe = br.ReadBool();
      itemType = br.ReadInt32();
      if (itemType == -1)
        AbilityItem = null; // clAbilityItem - null
      else if (itemType == -2)
      {
        long ObjectID=br.ReadInt64();
        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[ObjectID];
        else AbilityItem = null;
      } // fkLink
      else
      if (br.ContainReadObject(itemType))
        AbilityItem = (clAbilityItem)br.GetReadObject(itemType);
      else
      {
        // A first occurrence starts with a string that the reader passes to ClassCreator.Create.
        // If Create returns null or something that is not a clAbilityItem, the as cast leaves
        // AbilityItem null and its DeserializeBin is not called.
        AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
        if (AbilityItem != null)
        {
          // Registering under the hash before reading the body lets any back-reference inside the
          // body, which the writer stores as the bare hash, resolve to this same instance.
          br.AddToReadObject(itemType, AbilityItem);
          AbilityItem.DeserializeBin(br);
        } // if
      } // else
      // -1 means the list itself was null; any other value is the item count.
      ItemsCount = br.ReadInt32();
      if (ItemsCount == -1)
        History = null; // List<BaseObject> - null
      else
      {
        History = new List<BaseObject>();
        for (idx = 0; idx < ItemsCount; idx++)
        {
          itemType = br.ReadInt32();
          if (itemType == -1)
            History.Add(null);  // BaseObject - null
          else if (itemType == -2)
          {
            long ObjectID=br.ReadInt64();
            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) History.Add((BaseObject)ClassCreator.StaticObjects[ObjectID]);
            else History.Add(null);
          } // fkLink
          else
          if (br.ContainReadObject(itemType))
            History.Add((BaseObject)br.GetReadObject(itemType));
          else
          {
            BaseObject tempobj = ClassCreator.Create(br.ReadString()) as BaseObject;
            if (tempobj != null)
            {
              br.AddToReadObject(itemType, tempobj);
              tempobj.DeserializeBin(br);
            } // if
            // tempobj is added even when it is null, keeping the list length equal to the stored
            // count.
            History.Add(tempobj);
          } // else
        } // for
      }
      itemType = br.ReadInt32();
      if (itemType == -1)
        Owner = null; // BaseObject - null
      else if (itemType == -2)
      {
        long ObjectID=br.ReadInt64();
        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) Owner = (BaseObject)ClassCreator.StaticObjects[ObjectID];
        else Owner = null;
      } // fkLink
      else
      if (br.ContainReadObject(itemType))
        Owner = (BaseObject)br.GetReadObject(itemType);
      else
      {
        Owner = ClassCreator.Create(br.ReadString()) as BaseObject;
        if (Owner != null)
        {
          br.AddToReadObject(itemType, Owner);
          Owner.DeserializeBin(br);
        } // if
      } // else
      itemType = br.ReadInt32();
      if (itemType == -1)
        AbilityData = null; // clScriptData - null
      else if (itemType == -2)
      {
        long ObjectID=br.ReadInt64();
        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) AbilityData = (clScriptData)ClassCreator.StaticObjects[ObjectID];
        else AbilityData = null;
      } // fkLink
      else
      if (br.ContainReadObject(itemType))
        AbilityData = (clScriptData)br.GetReadObject(itemType);
      else
      {
        AbilityData = ClassCreator.Create(br.ReadString()) as clScriptData;
        if (AbilityData != null)
        {
          br.AddToReadObject(itemType, AbilityData);
          AbilityData.DeserializeBin(br);
        } // if
      } // else
    } // DeserializeBin

    public static stAbilityMod DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        return DeserializeObject(br);
      } // using
    } // DeserializeObject

    public static stAbilityMod DeserializeObject(GBufferReader br)
    {
      // Starts from the default struct, with zero scalars and null references, then fills it; the
      // caller receives a copy of the filled value.
      stAbilityMod Result = new stAbilityMod();
      Result.DeserializeBin(br);
      return Result;
    } // DeserializeObject

    /// <summary>
    /// Reads the field count, then that many tagged fields in whatever order they were written. Any
    /// exception stops reading, is recorded through Error.AddError and makes the result false.
    /// Fields read before the exception keep their new values, so the struct can be left partly
    /// loaded.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool Result = true;
      try
      {
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
          DeserializeFieldVersionSafe(br);
        } // for i
      } // try
      catch (Exception E)
      {
        Result = false;
        Error.AddError(E.Message);
      } // catch
      return Result;
    } // DeserializeBinVersionSafe

    /// <summary>
    /// Takes the struct by ref, so a delegate stored in the static table assigns straight into the
    /// instance being read instead of into a copy.
    /// </summary>
    private delegate void DReadstAbilityModField(GBufferReader br, ref stAbilityMod obj);

    /// <summary>
    /// Reads the two keys and the end offset of one field. The ID key is tried first, then the
    /// name-and-type key, so a field still loads when only one of its keys matches ReadField. With
    /// neither key matching, the reader jumps to the stored end offset, skipping the value. When a
    /// delegate runs, the end offset is not used, so the delegate must consume exactly the bytes
    /// the writer put there.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hash = br.ReadString();
      string hashName = br.ReadString();
      int len = br.ReadInt32();
      if (ReadField.ContainsKey(hash))
        ReadField[hash].Invoke(br, ref this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID stAbilityMod." + hashName + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(hashName))
          ReadField[hashName].Invoke(br, ref this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName stAbilityMod." + hashName + " not found. Goto next field.");
          // len is an absolute stream position, not a length, because the writer back-patched the
          // end position into this slot.
          br.Position = len;
        }
      }
    }

    /// <summary>
    /// Runs once before the type is first used and fills ReadField. Each chained assignment
    /// registers one delegate under both of a field's keys, and those keys must match the ones
    /// SerializeBinVersionSafe writes. The reference readers repeat the tag handling of
    /// DeserializeBin but call DeserializeBinVersionSafe for nested bodies.
    /// </summary>
    static stAbilityMod()
    {
      ReadField = new Dictionary<string, DReadstAbilityModField>();
      ReadField[Utils.GetHash(904031765948475998, 1)] = ReadField[Utils.GetHash("Priority", "int")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        obj.Priority = br.ReadInt32();
      };
      ReadField[Utils.GetHash(6164236146538130066, 1)] = ReadField[Utils.GetHash("Chance", "int")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        obj.Chance = br.ReadInt32();
      };
      ReadField[Utils.GetHash(5515717813148789446, 3)] = ReadField[Utils.GetHash("Safe", "bool")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        obj.Safe = br.ReadBool();
      };
      // obj is the ref parameter, so assigning obj.AbilityItem updates the struct that
      // DeserializeFieldVersionSafe passed in.
      ReadField[Utils.GetHash(7389215282612874022, 4276729068579514985)] = ReadField[Utils.GetHash("AbilityItem", "clAbilityItem")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        int itemType = 0;
        itemType = br.ReadInt32();
        if (itemType == -1)
          obj.AbilityItem = null; // clAbilityItem - null
        else if (itemType == -2)
        {
          long ObjectID = br.ReadInt64();
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[ObjectID];
          else obj.AbilityItem = null;
        } // fkLink
        else
        if (br.ContainReadObject(itemType))
          obj.AbilityItem = (clAbilityItem)br.GetReadObject(itemType);
        else
        {
          obj.AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
          if (obj.AbilityItem != null)
          {
            // Registered before its body is read, as in DeserializeBin, so back-references by hash
            // inside the body find this instance.
            br.AddToReadObject(itemType, obj.AbilityItem);
            obj.AbilityItem.DeserializeBinVersionSafe(br);
          } // if
        } // else
      };
      ReadField[Utils.GetHash(2056953374976715932, 3279256004817334119)] = ReadField[Utils.GetHash("History", "List<BaseObject>")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        int idx = 0;
        int itemType = 0;
        int ItemsCount = 0;
        // Same layout as the History region of SerializeBinVersionSafe: -1 for a null list,
        // otherwise a count and one tagged entry per item.
        ItemsCount = br.ReadInt32();
        if (ItemsCount == -1)
          obj.History = null; // List<BaseObject> - null
        else
        {
          obj.History = new List<BaseObject>();
          for (idx = 0; idx < ItemsCount; idx++)
          {
            itemType = br.ReadInt32();
            if (itemType == -1)
              obj.History.Add(null);  // BaseObject - null
            else if (itemType == -2)
            {
              long ObjectID = br.ReadInt64();
              if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.History.Add((BaseObject)ClassCreator.StaticObjects[ObjectID]);
              else obj.History.Add(null);
            } // fkLink
            else
            if (br.ContainReadObject(itemType))
              obj.History.Add((BaseObject)br.GetReadObject(itemType));
            else
            {
              BaseObject tempobj = ClassCreator.Create(br.ReadString()) as BaseObject;
              if (tempobj != null)
              {
                br.AddToReadObject(itemType, tempobj);
                tempobj.DeserializeBinVersionSafe(br);
              } // if
              // Null results are added too, so item positions match the stored order.
              obj.History.Add(tempobj);
            } // else
          } // for
        }
      };
      ReadField[Utils.GetHash(6668639449322565146, 3279256004817334119)] = ReadField[Utils.GetHash("Owner", "BaseObject")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        int itemType = 0;
        itemType = br.ReadInt32();
        if (itemType == -1)
          obj.Owner = null; // BaseObject - null
        else if (itemType == -2)
        {
          long ObjectID = br.ReadInt64();
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.Owner = (BaseObject)ClassCreator.StaticObjects[ObjectID];
          else obj.Owner = null;
        } // fkLink
        else
        if (br.ContainReadObject(itemType))
          obj.Owner = (BaseObject)br.GetReadObject(itemType);
        else
        {
          obj.Owner = ClassCreator.Create(br.ReadString()) as BaseObject;
          if (obj.Owner != null)
          {
            br.AddToReadObject(itemType, obj.Owner);
            obj.Owner.DeserializeBinVersionSafe(br);
          } // if
        } // else
      };
      ReadField[Utils.GetHash(4362796479216562064, 108964530546408446)] = ReadField[Utils.GetHash("AbilityData", "clScriptData")] = delegate (GBufferReader br, ref stAbilityMod obj)
      {
        int itemType = 0;
        itemType = br.ReadInt32();
        if (itemType == -1)
          obj.AbilityData = null; // clScriptData - null
        else if (itemType == -2)
        {
          long ObjectID = br.ReadInt64();
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.AbilityData = (clScriptData)ClassCreator.StaticObjects[ObjectID];
          else obj.AbilityData = null;
        } // fkLink
        else
        if (br.ContainReadObject(itemType))
          obj.AbilityData = (clScriptData)br.GetReadObject(itemType);
        else
        {
          obj.AbilityData = ClassCreator.Create(br.ReadString()) as clScriptData;
          if (obj.AbilityData != null)
          {
            br.AddToReadObject(itemType, obj.AbilityData);
            obj.AbilityData.DeserializeBinVersionSafe(br);
          } // if
        } // else
      };

    }

    /// <summary>
    /// The whole file is read and decompressed in memory. The byte[] overload returns nothing, so a
    /// failed read shows only through the messages recorded in Error and in partly loaded fields.
    /// </summary>
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    } // DeserializeFromBinFileVersionSafeZip

    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    } // DeserializeFromBinFileVersionSafe

    /// <summary>
    /// Discards the bool result of the reader overload; callers who need it should call
    /// DeserializeBinVersionSafe(GBufferReader) directly.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBinVersionSafe(br);
      }
    } // DeserializeBinVersionSafe

    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] temp = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(temp, 0))
      {
        DeserializeBinVersionSafe(br);
      }
    } // DeserializeBinVersionSafe

    public static stAbilityMod DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        return DeserializeObjectVersionSafe(br);
      } // using
    } // DeserializeObjectVersionSafe

    public static stAbilityMod DeserializeObjectVersionSafe(GBufferReader br)
    {
      // Starts from the default struct; a failed read still returns whatever fields were read
      // before the failure.
      stAbilityMod Result = new stAbilityMod();
      Result.DeserializeBinVersionSafe(br);
      return Result;
    } // DeserializeObjectVersionSafe

    /// <summary>
    /// Counts how many records Save will write, so a progress display knows its maximum in advance.
    /// It follows Save's choices one for one: one step for the opening record, one per scalar only
    /// when it is non-zero or true, one for a linked or already-seen object, a recursive count for
    /// an object met the first time, start, Count, items and end for History, and one step for the
    /// closing record.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      int idx;

      // With Priority 3, Chance 0, Safe true and every reference null, the count gets this step,
      // the Priority and Safe steps and the closing step, matching the four records Save writes.
      pc.MaxValue++; // Class

      if (Priority != 0)
        pc.IncMax(1);

      if (Chance != 0)
        pc.IncMax(1);

      if (Safe)
        pc.IncMax(1);

      #region AbilityItem
      if (AbilityItem != null)
      {
        if (AbilityItem.clAbilityItem_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          // GetHashCode values in pc.ObjSet mark objects already counted, mirroring fs.ObjSet in
          // Save, so a shared object is counted in full once and afterwards as a single reference
          // record.
          if (!pc.ObjSet.Contains(AbilityItem.GetHashCode()))
          {
            pc.ObjSet.Add(AbilityItem.GetHashCode());
            AbilityItem.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      #endregion AbilityItem

      #region History
      if (History != null)
      {

        // Start, Count and end match the list's opening 'O' record, its Count record and its
        // closing 'E' record in Save.
        pc.IncMax(1); // start
        pc.IncMax(1); // Count

        for (idx = 0; idx < History.Count; idx++)
        {
          // A null item still counts one step, matching the record with Value "null" that Save
          // writes for it.
          if (History[idx] != null)
          {
            if (History[idx].BaseObject_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              if (!pc.ObjSet.Contains(History[idx].GetHashCode()))
              {
                pc.ObjSet.Add(History[idx].GetHashCode());
                History[idx].CalcMaxSize(pc);
              }
              else
                pc.IncMax(1);
            }
          } // if
          else
            pc.IncMax(1);
        } // for

        pc.IncMax(1); // end
      }
      #endregion History

      #region Owner
      if (Owner != null)
      {
        if (Owner.BaseObject_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(Owner.GetHashCode()))
          {
            pc.ObjSet.Add(Owner.GetHashCode());
            Owner.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      #endregion Owner

      #region AbilityData
      if (AbilityData != null)
      {
        if (AbilityData.clScriptData_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(AbilityData.GetHashCode()))
          {
            pc.ObjSet.Add(AbilityData.GetHashCode());
            AbilityData.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      #endregion AbilityData

      pc.MaxValue++; // stAbilityMod
    } // CalcMaxSize

    /// <summary>
    /// Counts the progress maximum first when a ProgressCalc is given, builds the whole record
    /// stream in memory through FileStringSaver, then writes the file in one step. The struct's own
    /// hash code, as an unsigned number, becomes the Hash of its opening record.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null)
    {
      byte[] data = null;
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        Save(fs, "stAbilityMod", "4F8BC4109C072A26", ((uint)this.GetHashCode()).ToString(), "");
        data = fs.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, data);
    } // Save

    /// <summary>
    /// Unlike Save, passes the file name to FileStringSaver rather than writing the bytes here.
    /// </summary>
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "stAbilityMod", "4F8BC4109C072A26", ((uint)this.GetHashCode()).ToString(), "");
      }
    } // SaveStr

    /// <summary>
    /// Writes this struct as a stream of records: an opening 'O' record, one record per field that
    /// has something to store, and a closing 'E' record carrying objName and objID. objID is the
    /// field ID in the parent, or this type's class ID at top level; when it is empty the opening
    /// record carries only name, key and hash. Load matches fields by FieldID, so the IDs written
    /// here must equal the case labels there.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      int idx;
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4F8BC4109C072A26", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

      #region Priority
      // Zero is not written, so loading this record stream into an existing instance leaves
      // Priority unchanged rather than setting it to 0. Chance and Safe follow the same rule, with
      // 0 and false.
      if (Priority != 0)
      {
        fs.Write(new FSItem('P') 
        {
          Name = "Priority",
          FieldType = "Int",
          FieldID = "0C8BC419F3072A5E", 
          Value = Priority.ToString() 
        });
      }
      #endregion Priority
      #region Chance
      if (Chance != 0)
      {
        fs.Write(new FSItem('P') 
        {
          Name = "Chance",
          FieldType = "Int",
          FieldID = "558BC41DA2072A92", 
          Value = Chance.ToString() 
        });
      }
      #endregion Chance
      #region Safe
      if (Safe)
      {
        fs.Write(new FSItem('P') 
        {
          Name = "Safe",
          FieldType = "Bool",
          FieldID = "4C8BC420A6072AC6", 
          Value = Safe.ToString() 
        });
      }
      #endregion Safe

      #region AbilityItem
      // There are three cases. A registered object becomes a link record carrying its StaticID. An
      // object not yet in fs.ObjSet is added there and written in full by its own Save. An object
      // already written becomes a 'P' record carrying only its hash, which Load resolves through
      // sr.Objects.
      if (AbilityItem != null)
      {
        if (AbilityItem.clAbilityItem_ObjectID != 0)
        {
          fs.Write(new FSItem('P') 
          { 
            Name = "AbilityItem", 
            //StaticID is Link
            ClassID = "3B59FE6DC544EA69", 
            FieldType = "Class", 
            FieldID = "668BC42659072B26", 
            //Use for Link-Object
            StaticID = AbilityItem.clAbilityItem_ObjectID.ToString() 
          });
        }
        else
        {
          // Adding to fs.ObjSet before the nested Save means a reference back to this object from
          // inside it is written as a hash record instead of recursing.
          if (!fs.ObjSet.Contains(AbilityItem.GetHashCode()))
          {
            fs.ObjSet.Add(AbilityItem.GetHashCode());
            AbilityItem.Save(fs, "AbilityItem", "668BC42659072B26", ((uint)AbilityItem.GetHashCode()).ToString(), "");
          }
          else
          {
            fs.Write(new FSItem('P') 
            { 
              Name = "AbilityItem", 
              Hash = ((uint)AbilityItem.GetHashCode()).ToString(),
              ClassID = "3B59FE6DC544EA69", 
              FieldType = "Class", 
              FieldID = "668BC42659072B26" 
            });
          }
        }
      }
      #endregion AbilityItem

      #region History
      if (History != null)
      {
        // The list is wrapped in its own 'O' and 'E' records with a Count record first. Items are
        // named History[i] but carry no FieldID, and Load reads them by position.
        fs.Write(new FSItem('O') { Name = "History", FieldID = "1C8BC43243072C9C", ListType = "List", FieldType = "Class", ClassID = "2D8241F64EB42F67", Hash = ((uint)History.GetHashCode()).ToString() });
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = History.Count.ToString() });
        for (idx = 0; idx < History.Count; idx++)
        {
          // Null items are written as a record with Value "null", so Count and positions stay
          // aligned. Load finds neither StaticID nor Hash in that record and leaves the slot null.
          if (History[idx] != null)
          {
            if (History[idx].BaseObject_ObjectID != 0)
            {
              fs.Write(new FSItem('P') 
              { 
                Name = "History[" + idx + "]", 
                //StaticID is Link
                StaticID = History[idx].BaseObject_ObjectID.ToString() 
              });
            }
            else
            {
              if (!fs.ObjSet.Contains(History[idx].GetHashCode()))
              {
                fs.ObjSet.Add(History[idx].GetHashCode());
                History[idx].Save(fs, "History[" + idx + "]", "", ((uint)History[idx].GetHashCode()).ToString(), "");
              }
              else
              {
                fs.Write(new FSItem('P') 
                { 
                  Name = "History[" + idx + "]", 
                  Hash = ((uint)History[idx].GetHashCode()).ToString(),
                });
              }
            }
          }
          else
            fs.Write(new FSItem('P') { Name = "History[" + idx + "]", Value = "null" });
        }
        fs.Write(new FSItem('E') { Name = "History", FieldID = "1C8BC43243072C9C" });
      }
      #endregion History

      #region Owner
      // Same three cases as AbilityItem: link, first full write, or hash-only reference.
      if (Owner != null)
      {
        if (Owner.BaseObject_ObjectID != 0)
        {
          fs.Write(new FSItem('P') 
          { 
            Name = "Owner", 
            //StaticID is Link
            ClassID = "2D8241F64EB42F67", 
            FieldType = "Class", 
            FieldID = "5C8BC43F48072E1A", 
            //Use for Link-Object
            StaticID = Owner.BaseObject_ObjectID.ToString() 
          });
        }
        else
        {
          if (!fs.ObjSet.Contains(Owner.GetHashCode()))
          {
            fs.ObjSet.Add(Owner.GetHashCode());
            Owner.Save(fs, "Owner", "5C8BC43F48072E1A", ((uint)Owner.GetHashCode()).ToString(), "");
          }
          else
          {
            fs.Write(new FSItem('P') 
            { 
              Name = "Owner", 
              Hash = ((uint)Owner.GetHashCode()).ToString(),
              ClassID = "2D8241F64EB42F67", 
              FieldType = "Class", 
              FieldID = "5C8BC43F48072E1A" 
            });
          }
        }
      }
      #endregion Owner

      #region AbilityData
      // Same three cases as AbilityItem, with this field's own class and field IDs.
      if (AbilityData != null)
      {
        if (AbilityData.clScriptData_ObjectID != 0)
        {
          fs.Write(new FSItem('P') 
          { 
            Name = "AbilityData", 
            //StaticID is Link
            ClassID = "01831EA9C855FBFE", 
            FieldType = "Class", 
            FieldID = "3C8BC44863072F90", 
            //Use for Link-Object
            StaticID = AbilityData.clScriptData_ObjectID.ToString() 
          });
        }
        else
        {
          if (!fs.ObjSet.Contains(AbilityData.GetHashCode()))
          {
            fs.ObjSet.Add(AbilityData.GetHashCode());
            AbilityData.Save(fs, "AbilityData", "3C8BC44863072F90", ((uint)AbilityData.GetHashCode()).ToString(), "");
          }
          else
          {
            fs.Write(new FSItem('P') 
            { 
              Name = "AbilityData", 
              Hash = ((uint)AbilityData.GetHashCode()).ToString(),
              ClassID = "01831EA9C855FBFE", 
              FieldType = "Class", 
              FieldID = "3C8BC44863072F90" 
            });
          }
        }
      }
      #endregion AbilityData

      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    } // Save

    /// <summary>
    /// When the file is missing nothing happens and the fields keep their values.
    /// </summary>
    public void Load(string fileName, ProgressCalc prg = null)
    {
      if (System.IO.File.Exists(fileName))
      {
        byte[] data = System.IO.File.ReadAllBytes(fileName);
        using (FileStringLoader fs = new FileStringLoader(data, prg))
        {
          Load(fs);
        }
      }
    } // Load

    /// <summary>
    /// Lets FileStringLoader open the file by name; a missing file is ignored here too.
    /// </summary>
    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (System.IO.File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
        {
          Load(fs);
        }
      }
    } // LoadStr

    /// <summary>
    /// : this() zeroes every field before Load, so fields absent from the records stay 0, false or
    /// null.
    /// </summary>
    public stAbilityMod(FileStringLoader sr)
      : this()
    {
      Load(sr);
    } // stAbilityMod

    /// <summary>
    /// Reads records until this object's closing 'E' or the end of the stream, dispatching on
    /// FieldID, so fields may come in any order and unknown IDs are ignored. The top-level opening
    /// record from Save carries this type's class ID as FieldID, matches no case and is passed
    /// over. Each case first checks the stored type; on a mismatch it reads and drops records until
    /// an 'E' with the same FieldID or the end of the file.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
      FSItem fsi;
      int countItem = 0;
      while (!sr.EndFile)
      {
        fsi = sr.Read();
        // Any 'E' record ends this object. Nested blocks read by child Load calls, and the History
        // skip below, consume their own 'E' records so they do not end this loop early.
        if (fsi.Mode == 'E')
          return;

        switch (fsi.FieldID)
        {
          case "0C8BC419F3072A5E":
            if (fsi.FieldType == "Int")
            {
              if (fsi.Mode == 'E' && fsi.FieldID == "0C8BC419F3072A5E")
              {
                break;
              } // if
              else
              {
                Priority = fsi.AsInt();
              }
            }
            else
            {
              if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "0C8BC419F3072A5E"))
              {
                do
                {
                  fsi = sr.Read();
                } while (!((fsi.Mode == 'E' && fsi.FieldID == "0C8BC419F3072A5E") || sr.EndFile));
              }
            }
            break;
          #region Chance
          case "558BC41DA2072A92":
            if (fsi.FieldType == "Int")
            {
              if (fsi.Mode == 'E' && fsi.FieldID == "558BC41DA2072A92")
              {
                break;
              } // if
              else
              {
                Chance = fsi.AsInt();
              }
            }
            else
            {
              if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "558BC41DA2072A92"))
              {
                do
                {
                  fsi = sr.Read();
                } while (!((fsi.Mode == 'E' && fsi.FieldID == "558BC41DA2072A92") || sr.EndFile));
              }
            }
            break;
          #endregion Chance
          #region Safe
          case "4C8BC420A6072AC6":
            if (fsi.FieldType == "Bool")
            {
              if (fsi.Mode == 'E' && fsi.FieldID == "4C8BC420A6072AC6")
              {
                break;
              } // if
              else
              {
                Safe = fsi.AsBool();
              }
            }
            else
            {
              if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "4C8BC420A6072AC6"))
              {
                do
                {
                  fsi = sr.Read();
                } while (!((fsi.Mode == 'E' && fsi.FieldID == "4C8BC420A6072AC6") || sr.EndFile));
              }
            }
            break;
          #endregion Safe
          #region AbilityItem
          case "668BC42659072B26":
            if (fsi.FieldType == "Class" && fsi.ClassID == "3B59FE6DC544EA69")
            {
              if (fsi.Mode == 'E' && fsi.FieldID == "668BC42659072B26")
              {
                break;
              }
              else
              {
                // References are resolved in this order: a StaticID registered in
                // ClassCreator.StaticObjects, then an object already loaded under the same hash in
                // sr.Objects, then, only for a record that is not a 'P' reference, a new object
                // that reads its own fields. A 'P' record whose hash is unknown leaves AbilityItem
                // null. Empty or "0" strings are not parsed, and a failed parse leaves 0, which
                // counts as absent.
                long objID = 0;
                uint objHash = 0;
                clAbilityItem saveValue = null;
                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                  long.TryParse(fsi.StaticID, out objID);
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                  saveValue = (clAbilityItem)ClassCreator.StaticObjects[objID];
                else
                {
                  if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                    uint.TryParse(fsi.Hash, out objHash);
                  if (objHash != 0 && sr.Exists(objHash))
                    saveValue = (clAbilityItem)sr.Objects[objHash];
                  else
                  {
                    if (fsi.Mode != 'P')
                    {
                      saveValue = new clAbilityItem();
                      // The new object is stored under its hash before its fields are loaded, so
                      // references back to it from inside its own block resolve to this instance.
                      if (objHash != 0)
                        sr.Objects[objHash] = saveValue;
                      saveValue.Load(sr);
                    }
                  } // else
                } // else
                AbilityItem = saveValue;
              }
            }
            else
            {
              if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "668BC42659072B26"))
              {
                do
                {
                  fsi = sr.Read();
                } while (!((fsi.Mode == 'E' && fsi.FieldID == "668BC42659072B26") || sr.EndFile));
              }
            }
            break;
          #endregion AbilityItem
          #region History
          case "1C8BC43243072C9C":
            if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "2D8241F64EB42F67")
            {
              // The record after the list's opening record is its Count. If its Value does not
              // parse, countItem is 0 and the list is empty.
              fsi = sr.Read();
              int.TryParse(fsi.Value, out countItem);
              // Created with countItem null slots so items can be set by index; slots never
              // reached stay null.
              History = new List<BaseObject>(new BaseObject[countItem]);
              int idxItem = 0;
              while (idxItem < countItem)
              {
                fsi = sr.Read();
                // An early 'E' for the list ends item reading, and the remaining slots stay null.
                if (fsi.Mode == 'E' && fsi.FieldID == "1C8BC43243072C9C")
                  break;
                long objID = 0;
                uint objHash = 0;
                BaseObject saveValue = null;
                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                  long.TryParse(fsi.StaticID, out objID);
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                  saveValue = (BaseObject)ClassCreator.StaticObjects[objID];
                else
                {
                  if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                    uint.TryParse(fsi.Hash, out objHash);
                  if (objHash != 0 && sr.Exists(objHash))
                    saveValue = (BaseObject)sr.Objects[objHash];
                  else
                  {
                    if (fsi.Mode != 'P')
                    {
                      saveValue = new BaseObject();
                      if (objHash != 0)
                        sr.Objects[objHash] = saveValue;
                      saveValue.Load(sr);
                    }
                  } // else
                } // else
                History[idxItem] = saveValue;
                idxItem++;
              } // while
            }
            // After the items, records are dropped up to the list's own 'E' record. Consuming that
            // 'E' here keeps it from reaching the outer loop, where it would end the whole
            // object's Load. With two items the last record read is the second item, so one more
            // read takes the closing record; if the loop already stopped on that 'E', nothing more
            // is read.
            if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "1C8BC43243072C9C"))
            {
              do
              {
                fsi = sr.Read();
              } while (!((fsi.Mode == 'E' && fsi.FieldID == "1C8BC43243072C9C") || sr.EndFile));
            }
            break;
          #endregion History
          #region Owner
          case "5C8BC43F48072E1A":
            // Resolved the same way as AbilityItem, creating a BaseObject when the record opens a
            // new block.
            if (fsi.FieldType == "Class" && fsi.ClassID == "2D8241F64EB42F67")
            {
              if (fsi.Mode == 'E' && fsi.FieldID == "5C8BC43F48072E1A")
              {
                break;
              }
              else
              {
                long objID = 0;
                uint objHash = 0;
                BaseObject saveValue = null;
                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                  long.TryParse(fsi.StaticID, out objID);
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                  saveValue = (BaseObject)ClassCreator.StaticObjects[objID];
                else
                {
                  if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                    uint.TryParse(fsi.Hash, out objHash);
                  if (objHash != 0 && sr.Exists(objHash))
                    saveValue = (BaseObject)sr.Objects[objHash];
                  else
                  {
                    if (fsi.Mode != 'P')
                    {
                      saveValue = new BaseObject();
                      if (objHash != 0)
                        sr.Objects[objHash] = saveValue;
                      saveValue.Load(sr);
                    }
                  } // else
                } // else
                Owner = saveValue;
              }
            }
            else
            {
              if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "5C8BC43F48072E1A"))
              {
                do
                {
                  fsi = sr.Read();
                } while (!((fsi.Mode == 'E' && fsi.FieldID == "5C8BC43F48072E1A") || sr.EndFile));
              }
            }
            break;
          #endregion Owner
          #region AbilityData
          case "3C8BC44863072F90":
            // Resolved the same way as AbilityItem, creating a clScriptData when the record opens
            // a new block.
            if (fsi.FieldType == "Class" && fsi.ClassID == "01831EA9C855FBFE")
            {
              if (fsi.Mode == 'E' && fsi.FieldID == "3C8BC44863072F90")
              {
                break;
              }
              else
              {
                long objID = 0;
                uint objHash = 0;
                clScriptData saveValue = null;
                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                  long.TryParse(fsi.StaticID, out objID);
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                  saveValue = (clScriptData)ClassCreator.StaticObjects[objID];
                else
                {
                  if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                    uint.TryParse(fsi.Hash, out objHash);
                  if (objHash != 0 && sr.Exists(objHash))
                    saveValue = (clScriptData)sr.Objects[objHash];
                  else
                  {
                    if (fsi.Mode != 'P')
                    {
                      saveValue = new clScriptData();
                      if (objHash != 0)
                        sr.Objects[objHash] = saveValue;
                      saveValue.Load(sr);
                    }
                  } // else
                } // else
                AbilityData = saveValue;
              }
            }
            else
            {
              if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "3C8BC44863072F90"))
              {
                do
                {
                  fsi = sr.Read();
                } while (!((fsi.Mode == 'E' && fsi.FieldID == "3C8BC44863072F90") || sr.EndFile));
              }
            }
            break;
          #endregion AbilityData
        } // switch
      } // while
    } // Load

    /// <summary>
    /// Parses the text and takes the object named "stAbilityMod" under the root. It is applied only
    /// when it has at least one field, and the root's Free runs in finally whether or not applying
    /// throws.
    /// </summary>
    public void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem mi = sr.RootObject.ReadObject("stAbilityMod");
          try
          {
            if (mi != null && mi.Fields != null && mi.Fields.Count > 0)
            {
              LoadMod(mi);
            }
          } // try
          catch (Exception E)
          {
            throw E;
          }
          finally
          {
            sr.RootObject.Free();
          } // finally
        } // if
      } // using
    } // LoadMod

    /// <summary>
    /// Overlays values onto this instance: only entries present in sr are changed, and anything not
    /// mentioned keeps its current value.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;
      int ItemsCount = 0;
      long ObjectID = 0;
      ReadItem liItemsObj = null;
      if (sr.Exists("Priority"))
      {
        Priority = sr.ReadInt32("Priority");
      }
      if (sr.Exists("Chance"))
      {
        Chance = sr.ReadInt32("Chance");
      }
      if (sr.Exists("Safe"))
      {
        Safe = sr.ReadBoolean("Safe");
      }
      if (sr.Exists("AbilityItem"))
      {
        liItemsObj = sr.ReadObject("AbilityItem");
        if (liItemsObj != null)
        {
          // A ValueID replaces the reference with the registered object from
          // ClassCreator.AllStaticObjects, and an unknown or zero ID leaves AbilityItem unchanged.
          // Without a ValueID the entries are applied to the existing object, and nothing happens
          // when AbilityItem is null.
          if (liItemsObj.Exists("ValueID"))
          {
            ObjectID = liItemsObj.ReadInt64("ValueID");
            if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
              AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[ObjectID];
          }
          else if (AbilityItem != null)
          {
            AbilityItem.LoadMod(liItemsObj);
          }
        }
      }
      // History entries are matched to existing items by StaticObjectID, and entries without one,
      // or with 0, are ignored. A match is updated in place. Otherwise a new BaseObject is built
      // from the entry, appended, and registered under that ID in both StaticObjects and
      // AllStaticObjects so later links find it.
      liItemsObj = sr.ReadObject("History");
      if (liItemsObj != null)
      {
        foreach (KeyValuePair<string, ReadItem> kvpItems in liItemsObj.Fields)
        {
          ObjectID = 0;
          if (kvpItems.Value.Exists("StaticObjectID"))
            ObjectID = kvpItems.Value.ReadInt64("StaticObjectID");
          if (ObjectID != 0)
          {
            BaseObject saveValue = null;
            // The ?? gives an empty sequence when History is null, so the search simply finds
            // nothing.
            foreach (BaseObject itemValue in History ?? new List<BaseObject>())
            {
              if (itemValue != null && itemValue.Static_ObjectID == ObjectID)
              {
                saveValue = itemValue;
                break;
              }
            }
            if (saveValue != null)
            {
              saveValue.LoadMod(kvpItems.Value);
            }
            else
            {
              if (sr.Exists("History"))
              {
                saveValue = new BaseObject();
                saveValue.LoadMod(kvpItems.Value);
                // History is created on demand, so an overlay can add items to a struct that had
                // no list.
                if (History == null)
                  History = new List<BaseObject>();
                History.Add(saveValue);
                if (kvpItems.Value.Exists("StaticObjectID"))
                {
                  saveValue.BaseObject_ObjectID = kvpItems.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[saveValue.BaseObject_ObjectID] = saveValue;
                  ClassCreator.AllStaticObjects[saveValue.BaseObject_ObjectID] = saveValue;
                }
              }
            }
          }
        }
      }
      if (sr.Exists("Owner"))
      {
        liItemsObj = sr.ReadObject("Owner");
        if (liItemsObj != null)
        {
          if (liItemsObj.Exists("ValueID"))
          {
            ObjectID = liItemsObj.ReadInt64("ValueID");
            if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
              Owner = (BaseObject)ClassCreator.AllStaticObjects[ObjectID];
          }
          else if (Owner != null)
          {
            Owner.LoadMod(liItemsObj);
          }
        }
      }
      if (sr.Exists("AbilityData"))
      {
        liItemsObj = sr.ReadObject("AbilityData");
        if (liItemsObj != null)
        {
          if (liItemsObj.Exists("ValueID"))
          {
            ObjectID = liItemsObj.ReadInt64("ValueID");
            if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
              AbilityData = (clScriptData)ClassCreator.AllStaticObjects[ObjectID];
          }
          else if (AbilityData != null)
          {
            AbilityData.LoadMod(liItemsObj);
          }
        }
      }
    } // LoadMod

    /// <summary>
    /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
    /// </summary>
    public void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem mi = sr.RootObject.ReadObject("stAbilityMod");
          try
          {
            if (mi != null && mi.Fields != null && mi.Fields.Count > 0)
            {
              InitMod(mi);
            }
          } // try
          catch (Exception E)
          {
            throw E;
          }
          finally
          {
            sr.RootObject.Free();
          } // finally
        } // if
      } // using
    } // InitMod

    /// <summary>
    /// A narrower pass than LoadMod. Scalars are not touched, references are only relinked by
    /// ValueID through ClassCreator.AllStaticObjects, and History entries only reach existing items
    /// with the same Static_ObjectID, through their InitMod. No items are created.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;
      int ItemsCount = 0;
      long ObjectID = 0;
      ReadItem liItemsObj = null;
      if (sr.Exists("AbilityItem"))
      {
        liItemsObj = sr.ReadObject("AbilityItem");
        if (liItemsObj != null)
        {
          if (liItemsObj.Exists("ValueID"))
          {
            ObjectID = liItemsObj.ReadInt64("ValueID");
            if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
              AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[ObjectID];
          }
        }
      }
      liItemsObj = sr.ReadObject("History");
      if (liItemsObj != null)
      {
        foreach (KeyValuePair<string, ReadItem> kvpItems in liItemsObj.Fields)
        {
          ObjectID = 0;
          if (kvpItems.Value.Exists("StaticObjectID"))
            ObjectID = kvpItems.Value.ReadInt64("StaticObjectID");
          if (ObjectID != 0)
          {
            BaseObject saveValue = null;
            foreach (BaseObject itemValue in History ?? new List<BaseObject>())
            {
              if (itemValue != null && itemValue.Static_ObjectID == ObjectID)
              {
                saveValue = itemValue;
                break;
              }
            }
            if (saveValue != null)
            {
              saveValue.InitMod(kvpItems.Value);
            }
          }
        }
      }
      if (sr.Exists("Owner"))
      {
        liItemsObj = sr.ReadObject("Owner");
        if (liItemsObj != null)
        {
          if (liItemsObj.Exists("ValueID"))
          {
            ObjectID = liItemsObj.ReadInt64("ValueID");
            if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
              Owner = (BaseObject)ClassCreator.AllStaticObjects[ObjectID];
          }
        }
      }
      if (sr.Exists("AbilityData"))
      {
        liItemsObj = sr.ReadObject("AbilityData");
        if (liItemsObj != null)
        {
          if (liItemsObj.Exists("ValueID"))
          {
            ObjectID = liItemsObj.ReadInt64("ValueID");
            if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
              AbilityData = (clScriptData)ClassCreator.AllStaticObjects[ObjectID];
          }
        }
      }
    } // InitMod

    #region Serialize/Deserialize XML
    public string Serialize(string tag_name)
    {
      // An empty tag_name falls back to the type's own name.
      if (tag_name == "") tag_name = "stAbilityMod";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    } // Serialize

    /// <summary>
    /// Writes a named object with a ClassID field that Deserialize checks, then every scalar
    /// whether or not it is zero. Each reference is written as an .ObjectID link when its ID is
    /// non-zero. Otherwise it gets a .Hash field, followed by the object's full block the first
    /// time that hash appears in sw.ObjSet.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "stAbilityMod";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);                              // {ClassName}
      sw.WriteField("ClassID", 5731890526375324198);         // ClassID

      sw.WriteField("Priority", Priority);

      sw.WriteField("Chance", Chance);

      sw.WriteField("Safe", Safe, false);

      #region AbilityItem
      if (AbilityItem != null)
      {
        if (AbilityItem.clAbilityItem_ObjectID != 0)
        {
          sw.WriteField("AbilityItem.ObjectID", AbilityItem.clAbilityItem_ObjectID); // Link
        }
        else
        {
          sw.WriteField("AbilityItem.Hash", AbilityItem.GetHashCode());
          // The hash field is written every time and the body only on first sight, so the reader
          // can map later hash fields to the object built from the first one.
          if (!sw.ObjSet.Contains(AbilityItem.GetHashCode()))
          {
            AbilityItem.Serialize(sw, "AbilityItem"); // Class
            sw.ObjSet.Add(AbilityItem.GetHashCode());
          }
        }
      }
      #endregion AbilityItem

      #region History
      if (History != null)
      {
        sw.WriteObject("History"); // List or Dictionary
        sw.WriteField("Count", History.Count);
        // Null items write nothing, while Count includes them, so after reading that index is left
        // null in the preallocated list.
        for (int idxHistory = 0; idxHistory < History.Count; idxHistory++)
        {
          if (History[idxHistory] != null)
          {
            if (History[idxHistory].BaseObject_ObjectID != 0)
            {
              sw.WriteField("History[" + idxHistory + "].ObjectID", History[idxHistory].BaseObject_ObjectID); // Link
            }
            else
            {
              sw.WriteField("History[" + idxHistory + "].Hash", History[idxHistory].GetHashCode());
              if (!sw.ObjSet.Contains(History[idxHistory].GetHashCode()))
              {
                History[idxHistory].Serialize(sw, "History[" + idxHistory + "]"); // Class
                sw.ObjSet.Add(History[idxHistory].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("History");
      }
      #endregion History

      #region Owner
      if (Owner != null)
      {
        if (Owner.BaseObject_ObjectID != 0)
        {
          sw.WriteField("Owner.ObjectID", Owner.BaseObject_ObjectID); // Link
        }
        else
        {
          sw.WriteField("Owner.Hash", Owner.GetHashCode());
          if (!sw.ObjSet.Contains(Owner.GetHashCode()))
          {
            Owner.Serialize(sw, "Owner"); // Class
            sw.ObjSet.Add(Owner.GetHashCode());
          }
        }
      }
      #endregion Owner

      #region AbilityData
      if (AbilityData != null)
      {
        if (AbilityData.clScriptData_ObjectID != 0)
        {
          sw.WriteField("AbilityData.ObjectID", AbilityData.clScriptData_ObjectID); // Link
        }
        else
        {
          sw.WriteField("AbilityData.Hash", AbilityData.GetHashCode());
          if (!sw.ObjSet.Contains(AbilityData.GetHashCode()))
          {
            AbilityData.Serialize(sw, "AbilityData"); // Class
            sw.ObjSet.Add(AbilityData.GetHashCode());
          }
        }
      }
      #endregion AbilityData

      sw.WriteEndObject(tag_name);                         // {/ClassName}
    } // Serialize

    /// <summary>
    /// Returns a filled struct only when the tagged object exists, has fields and carries the
    /// expected ClassID. In every other case, including a missing root, it returns the default
    /// struct with zero scalars and null references.
    /// </summary>
    public static stAbilityMod Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "stAbilityMod";

      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem d = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (d != null && d.Fields != null && d.Fields.Count > 0)
            {
              long ClassValue = d.ReadInt64("ClassID");
              if (ClassValue == 5731890526375324198) /*stAbilityMod*/ return new stAbilityMod(d, false);
            }
          } // try
          catch (Exception E)
          {
            throw E;
          }
          finally
          {
            sr.RootObject.Free();
          } // finally
        } // if RootObject
      } // using StringReaded

      return new stAbilityMod();
    } // Desrialize

    /// <summary>
    /// Builds from a ReadItem tree written by Serialize. History starts as an empty list, so a tree
    /// without a History block gives an empty list rather than null. With a null sr the scalars are
    /// zero and History is null.
    /// </summary>
    public stAbilityMod(ReadItem sr, bool isStatic = false)
    {
      AbilityItem = null;
      History = new List<BaseObject>();
      Owner = null;
      AbilityData = null;
      if (sr != null)
      {
        int fieldHash = 0;
        long ObjectID = 0;
        ReadItem mi = null;
        Priority = sr.ReadInt32("Priority");
        Chance = sr.ReadInt32("Chance");
        Safe = sr.ReadBoolean("Safe");
        // A link is resolved only through ClassCreator.StaticObjects; if the ID is 0 or not
        // registered, AbilityItem stays null.
        if (sr.Exists("AbilityItem.ObjectID")) // Link
        {
          ObjectID = sr.ReadInt64("AbilityItem.ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
            AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[ObjectID];
        }
        else if (sr.Exists("AbilityItem") || sr.Exists("AbilityItem.Hash"))
        {
          // A non-zero hash already seen by this reader returns the shared instance. Otherwise a
          // new object reads its own block and, when the hash is non-zero, is registered under it
          // for later references.
          fieldHash = sr.ReadInt32("AbilityItem.Hash");
          if (fieldHash != 0 && sr.StringReader.Exists(fieldHash))
          {
            AbilityItem = (clAbilityItem)sr.StringReader.Objects[fieldHash];
          }
          else
          {
            AbilityItem = new clAbilityItem();
            ReadItem li = sr.ReadObject("AbilityItem");
            AbilityItem.Deserialize(li, isStatic);
            if (fieldHash != 0)
              sr.StringReader.Objects[fieldHash] = AbilityItem;
          }
        }
        mi = sr.ReadObject("History");
        if (mi != null)
        {
          int ItemsCount = mi.ReadInt32("Count");
          // Preallocated with Count null slots. Items with neither a link nor a hash entry keep
          // null, matching the null items that Serialize skipped.
          History = new List<BaseObject>(new BaseObject[ItemsCount]);
          for (int idxHistory = 0; idxHistory < ItemsCount; idxHistory++)
          {
            if (mi.Exists("History[" + idxHistory + "].ObjectID")) // Link
            {
              ObjectID = mi.ReadInt64("History[" + idxHistory + "].ObjectID");
              if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                History[idxHistory] = (BaseObject)ClassCreator.StaticObjects[ObjectID];
            }
            else if (mi.Exists("History[" + idxHistory + "]") || mi.Exists("History[" + idxHistory + "].Hash"))
            {
              fieldHash = mi.ReadInt32("History[" + idxHistory + "].Hash");
              if (fieldHash != 0 && mi.StringReader.Exists(fieldHash))
              {
                History[idxHistory] = (BaseObject)mi.StringReader.Objects[fieldHash];
              }
              else
              {
                History[idxHistory] = new BaseObject();
                ReadItem li = mi.ReadObject("History[" + idxHistory + "]");
                History[idxHistory].Deserialize(li, isStatic);
                if (fieldHash != 0)
                  mi.StringReader.Objects[fieldHash] = History[idxHistory];
              }
            }
          } // for
        }
        if (sr.Exists("Owner.ObjectID")) // Link
        {
          ObjectID = sr.ReadInt64("Owner.ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
            Owner = (BaseObject)ClassCreator.StaticObjects[ObjectID];
        }
        else if (sr.Exists("Owner") || sr.Exists("Owner.Hash"))
        {
          fieldHash = sr.ReadInt32("Owner.Hash");
          if (fieldHash != 0 && sr.StringReader.Exists(fieldHash))
          {
            Owner = (BaseObject)sr.StringReader.Objects[fieldHash];
          }
          else
          {
            Owner = new BaseObject();
            ReadItem li = sr.ReadObject("Owner");
            Owner.Deserialize(li, isStatic);
            if (fieldHash != 0)
              sr.StringReader.Objects[fieldHash] = Owner;
          }
        }
        if (sr.Exists("AbilityData.ObjectID")) // Link
        {
          ObjectID = sr.ReadInt64("AbilityData.ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
            AbilityData = (clScriptData)ClassCreator.StaticObjects[ObjectID];
        }
        else if (sr.Exists("AbilityData") || sr.Exists("AbilityData.Hash"))
        {
          fieldHash = sr.ReadInt32("AbilityData.Hash");
          if (fieldHash != 0 && sr.StringReader.Exists(fieldHash))
          {
            AbilityData = (clScriptData)sr.StringReader.Objects[fieldHash];
          }
          else
          {
            AbilityData = new clScriptData();
            ReadItem li = sr.ReadObject("AbilityData");
            AbilityData.Deserialize(li, isStatic);
            if (fieldHash != 0)
              sr.StringReader.Objects[fieldHash] = AbilityData;
          }
        }
      } // if
      else
      {
        Priority = 0;
        Chance = 0;
        Safe = false;
        if (AbilityItem != null)
          AbilityItem.Clear();
        History = null;
        if (Owner != null)
          Owner.Clear();
        if (AbilityData != null)
          AbilityData.Clear();
      }
    } // stAbilityMod
    #endregion Serialize/Deserialize XML
    /// <summary>
    /// Zero is the empty value: Save and CalcMaxSize leave it out, while the string, binary and
    /// tree forms always store it.
    /// </summary>
    public int Priority;
    public int Chance;
    /// <summary>
    /// False is treated as absent by Save and CalcMaxSize. bool.TryParse in the string constructor
    /// accepts "True" and "False" in any letter case.
    /// </summary>
    public bool Safe;
    /// <summary>
    /// Either a registered shared object, stored in the formats by its object ID, or an owned
    /// object written in full. The copy constructor and Clone share the first kind and duplicate
    /// the second.
    /// </summary>
    public clAbilityItem AbilityItem;
    /// <summary>
    /// May hold null items. Every format except XML Serialize writes a marker for each one, and
    /// Serialize still counts them, so positions survive a round trip.
    /// </summary>
    public List<BaseObject> History;
    /// <summary>
    /// Handled like AbilityItem in every format; a shared Owner is cleared for all holders when
    /// Clear runs.
    /// </summary>
    public BaseObject Owner;
    public clScriptData AbilityData;
  } // stAbilityMod
}
