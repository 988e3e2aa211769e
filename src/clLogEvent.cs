/*
 * Holds one log event (its type, biome, location, acting object, position, time and quest event,
 * plus lists of blocks, reactions and inherited ability items) and moves it through five
 * persistence paths. The paths are a fixed-order binary stream, a version-safe binary stream with
 * hash-tagged fields, a tagged item stream keyed by hex field IDs (Save/Load), a named-field
 * string form (Serialize/Deserialize), and mod overlays (LoadMod/InitMod). The four read/write
 * paths encode references alike: nonzero static IDs become ID references resolved through
 * ClassCreator.StaticObjects, and other objects are written once per writer, then by hash. Each
 * reader must consume items in exactly the order its writer produced them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UIntPtr = System.UIntPtr;
using LogicEngine;

namespace LogicEngine
{
  /// <summary>
  /// ID and AbItems come from BaseObject; every override here walks the same field sequence. A new
  /// field therefore has to be added to the copy constructor, Clear, each writer, each reader, the
  /// ReadField table, CalcMaxSize, LoadMod and InitMod together, in the same relative position in
  /// every paired writer and reader.
  /// </summary>
  public class clLogEvent : BaseObject, ISerializeBin
  {
    /// <summary>
    /// Reports the placeholder text when no Type is attached instead of dereferencing null.
    /// </summary>
    public override string ToString()
    {
      return "LogEvent: " + (this.Type != null ? this.Type.ToString() : "*Type null*");
    }

    /// <summary>
    /// Shared static hook fired by the parameterless constructor with the new instance, before any
    /// object initializer or deserializer fills its fields. The copy constructor does not chain to
    /// that constructor, so copies made through it or through Clone do not raise the hook.
    /// </summary>
    public static Action<clLogEvent> OnObjectCreated = null;
    /// <summary>
    /// Static identity of this instance; zero means an ordinary instance. A parent's writers read
    /// it through Static_ObjectID to choose between an ID reference and a full body, and
    /// Deserialize sets it from StaticObjectID when loading static data.
    /// </summary>
    public long clLogEvent_ObjectID = 0;

    public clBiomeType Biome = null;
    /// <summary>
    /// Starts as an empty list, but the binary readers set it to null when the stream marks the
    /// list as absent, so code iterating it after such a load has to allow for null.
    /// </summary>
    public List<clLogBlock> BlockList  = new List<clLogBlock>();
    public BaseObject Location = null;
    public BaseObject Object = null;
    /// <summary>
    /// Written and read inline by every path, without the null, static and hash markers the
    /// reference fields use. Clear, CalcMaxSize and each writer call into it directly with no null
    /// check.
    /// </summary>
    public stCoordinate Position;
    public List<clFlavourSpeech> Reactions  = new List<clFlavourSpeech>();
    /// <summary>
    /// Save and CalcMaxSize treat zero as unset and skip it, while the binary and string writers
    /// always emit it.
    /// </summary>
    public int Time = 0;
    public clLogEventType Type = null;
    public clQuestEventType QuestEvent = null;

    public clLogEvent() : base() { if (OnObjectCreated != null) OnObjectCreated(this); }

    /// <summary>
    /// Passes false to the base whatever goInDeep is, so nested fields are not expanded from here;
    /// the ability variant below forwards the caller's flag unchanged.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetFieldList(list, false);
    }

    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~clLogEvent()
    {
    }
        
    /// <summary>
    /// Overwrites this instance with obj's values by plain assignment. Afterwards both events share
    /// the same list instances and referenced objects, and ID and AbItems are taken over too,
    /// unlike the copy constructor, which mints a new ID and rebuilds lists. A null obj leaves
    /// everything untouched, and clLogEvent_ObjectID is not copied.
    /// </summary>
    public void CopyFrom(clLogEvent obj)
    {
      if (obj == null)
        return;

      this.ID = obj.ID;
      this.AbItems = obj.AbItems;
      this.Biome = obj.Biome;
      this.BlockList = obj.BlockList;
      this.Location = obj.Location;
      this.Object = obj.Object;
      this.Position = obj.Position;
      this.Reactions = obj.Reactions;
      this.Time = obj.Time;
      this.Type = obj.Type;
      this.QuestEvent = obj.QuestEvent;
    }

    /// <summary>
    /// Builds an independent copy under a new ID. Each reference registered in
    /// ClassCreator.StaticObjects is shared, since static objects exist once; each other reference
    /// is copied through its type's copy constructor. Lists are rebuilt element by element, keeping
    /// null slots, so indexes line up with the source. A null obj yields an event with
    /// field-initializer defaults.
    /// </summary>
    public clLogEvent(clLogEvent obj)
    {
      if (obj == null)
        return;

      // The copy gets its own identifier rather than the source's; CopyFrom is the path that keeps
      // the ID.
      this.ID = Uin.NewUIN;
      if (obj.AbItems != null)
      {
        this.AbItems = new List<clAbilityItem>();
        for(int i0 = 0; i0 < obj.AbItems.Count; i0++)
        {
          if (obj.AbItems[i0] != null)
          {
            // Registration in StaticObjects decides sharing here, not a nonzero Static_ObjectID as
            // in the writers. For example, an item whose Static_ObjectID is 7 but which is absent
            // from StaticObjects is deep-copied.
            if( ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i0].Static_ObjectID) )
            {
              this.AbItems.Add(obj.AbItems[i0]);
            }
            else
            {
              this.AbItems.Add(new clAbilityItem(obj.AbItems[i0]));
            }
          }
          else
            this.AbItems.Add(null);
        }
      }
      else
        this.AbItems = null;
      // Single references follow the same rule as list elements: a registered static is shared,
      // anything else is copied, and null stays null.
      if (obj.Biome != null)
      {
        if( ClassCreator.StaticObjects.ContainsKey(obj.Biome.Static_ObjectID) )
        {
          this.Biome = obj.Biome;
        }
        else
        {
          this.Biome = new clBiomeType(obj.Biome);
        }
      }
      else
        this.Biome = null;
      if (obj.BlockList != null)
      {
        this.BlockList = new List<clLogBlock>();
        for(int i1 = 0; i1 < obj.BlockList.Count; i1++)
        {
          if (obj.BlockList[i1] != null)
          {
            if( ClassCreator.StaticObjects.ContainsKey(obj.BlockList[i1].Static_ObjectID) )
            {
              this.BlockList.Add(obj.BlockList[i1]);
            }
            else
            {
              this.BlockList.Add(new clLogBlock(obj.BlockList[i1]));
            }
          }
          else
            this.BlockList.Add(null);
        }
      }
      else
        this.BlockList = null;
      if (obj.Location != null)
      {
        if( ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID) )
        {
          this.Location = obj.Location;
        }
        else
        {
          // The copy is built by BaseObject's copy constructor, so it is a plain BaseObject
          // whatever the runtime type of the source location.
          this.Location = new BaseObject(obj.Location);
        }
      }
      else
        this.Location = null;
      if (obj.Object != null)
      {
        if( ClassCreator.StaticObjects.ContainsKey(obj.Object.Static_ObjectID) )
        {
          this.Object = obj.Object;
        }
        else
        {
          this.Object = new BaseObject(obj.Object);
        }
      }
      else
        this.Object = null;
      // Position and Time are copied by assignment, with no static check.
      this.Position = obj.Position;
      if (obj.Reactions != null)
      {
        this.Reactions = new List<clFlavourSpeech>();
        for(int i2 = 0; i2 < obj.Reactions.Count; i2++)
        {
          if (obj.Reactions[i2] != null)
          {
            if( ClassCreator.StaticObjects.ContainsKey(obj.Reactions[i2].Static_ObjectID) )
            {
              this.Reactions.Add(obj.Reactions[i2]);
            }
            else
            {
              this.Reactions.Add(new clFlavourSpeech(obj.Reactions[i2]));
            }
          }
          else
            this.Reactions.Add(null);
        }
      }
      else
        this.Reactions = null;
      this.Time = obj.Time;
      if (obj.Type != null)
      {
        if( ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID) )
        {
          this.Type = obj.Type;
        }
        else
        {
          this.Type = new clLogEventType(obj.Type);
        }
      }
      else
        this.Type = null;
      if (obj.QuestEvent != null)
      {
        if( ClassCreator.StaticObjects.ContainsKey(obj.QuestEvent.Static_ObjectID) )
        {
          this.QuestEvent = obj.QuestEvent;
        }
        else
        {
          this.QuestEvent = new clQuestEventType(obj.QuestEvent);
        }
      }
      else
        this.QuestEvent = null;
    }

    /// <summary>
    /// Empties the event in place. Each referenced object gets its own Clear call, so every other
    /// holder of the same instance sees the change. The three lists are emptied without clearing
    /// their elements, and base.Clear runs last, after the local fields.
    /// </summary>
    public override void Clear()
    {
      if(this.Biome != null)
      {
        this.Biome.Clear();
      }
      if(this.BlockList != null)
      {
        this.BlockList.Clear();
      }
      if(this.Location != null)
      {
        this.Location.Clear();
      }
      if(this.Object != null)
      {
        this.Object.Clear();
      }
      this.Position.Clear();
      if(this.Reactions != null)
      {
        this.Reactions.Clear();
      }
      this.Time = 0;
      if(this.Type != null)
      {
        this.Type.Clear();
      }
      if(this.QuestEvent != null)
      {
        this.QuestEvent.Clear();
      }
      base.Clear();
    }

    /// <summary>
    /// Goes through the copy constructor, so the result has a new ID, shares static references and
    /// deep-copies the rest; CloneEvent below is the shallow alternative.
    /// </summary>
    public clLogEvent Clone()
    {
      return new clLogEvent(this);
    }
        
     public override string EditorObjectName { get; set; }

    /// <summary>
    /// Reports this class's own static-ID field; a parent's writers read it to decide whether to
    /// write an ID reference or a full body.
    /// </summary>
    public override long Static_ObjectID
    {
      get
      {
        return clLogEvent_ObjectID;
      }
    }

    /// <summary>
    /// Writes the fixed-order binary form, class name first, straight to the file, replacing any
    /// existing content.
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, this.SerializeBin());
    }

    /// <summary>
    /// Same bytes as SerializeToBinFile but passed through Utils.CompressData;
    /// DeserializeFromBinFileZip reads them back.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }

    /// <summary>
    /// Creates a fresh writer per call, so its saved-object set starts empty and every non-static
    /// object is written in full at its first occurrence within this call.
    /// </summary>
    public override byte[] SerializeBin()
    {
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);

        return bw.ToArray();
      }
    }

    public override byte[] SerializeBinZip()
    {
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);

        return Utils.CompressData(bw.ToArray());
      }
    }
    
    /// <summary>
    /// Layout: class name, ID, AbItems, Biome, BlockList, Location, Object, Position, Reactions,
    /// Time, Type, QuestEvent. A list is its count (or -1 for null) followed by one reference per
    /// element. A reference is -1 for null, or -2 plus the long static ID, or the int HashID
    /// followed by the object's own SerializeBin output on its first occurrence in this writer
    /// only.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      // The name lets a parent's reader pick the concrete class through ClassCreator.Create before
      // reading the body; the top-level DeserializeBin(byte[]) simply skips it.
      bw.Write("clLogEvent");
      bw.Write(ID);
      // -1 distinguishes a null list from an empty one, which writes a count of 0 and no elements.
      if(AbItems == null)
        bw.Write(-1);
      else
      {
        bw.Write(AbItems.Count);
        for(int i0 = 0; i0 < AbItems.Count; i0++)
        {
          if(AbItems[i0] == null)
            bw.Write(-1);
          else
          if( AbItems[i0].Static_ObjectID != 0 )
          {
            // Static objects are referenced, never embedded, so the reader gets the shared
            // instance back from ClassCreator.StaticObjects instead of a duplicate.
            bw.Write(-2);
            bw.Write( AbItems[i0].Static_ObjectID );
          }
          else
          {
            // HashID is both the back-reference key and the dedup key. For example, if AbItems[0]
            // and AbItems[3] are the same object, index 0 writes the hash and then the body, and
            // index 3 writes only the hash.
            int hashI0 = (AbItems[i0].HashID);
            bw.Write(hashI0);

            if (!bw.ContainSavedObject(hashI0))
            {
              // Marking before recursing means that a cycle leading back to this object writes
              // just its hash instead of recursing again.
              bw.AddToSaveObject(hashI0);
              AbItems[i0].SerializeBin(bw);
            }
          }
        }
      }
      // Single references use the same three-way marker as list elements, with no count in front.
      if(this.Biome == null)
        bw.Write(-1);
      else
      if( this.Biome.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Biome.Static_ObjectID );
      }
      else
      {
        int hashBiome = (this.Biome.HashID);
        bw.Write(hashBiome);

        if (!bw.ContainSavedObject(hashBiome))
        {
          bw.AddToSaveObject(hashBiome);
          this.Biome.SerializeBin(bw);
        }
      }
      if(BlockList == null)
        bw.Write(-1);
      else
      {
        bw.Write(BlockList.Count);
        for(int i2 = 0; i2 < BlockList.Count; i2++)
        {
          if(BlockList[i2] == null)
            bw.Write(-1);
          else
          if( BlockList[i2].Static_ObjectID != 0 )
          {
            bw.Write(-2);
            bw.Write( BlockList[i2].Static_ObjectID );
          }
          else
          {
            int hashI2 = (BlockList[i2].HashID);
            bw.Write(hashI2);

            if (!bw.ContainSavedObject(hashI2))
            {
              bw.AddToSaveObject(hashI2);
              BlockList[i2].SerializeBin(bw);
            }
          }
        }
      }
      if(this.Location == null)
        bw.Write(-1);
      else
      if( this.Location.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Location.Static_ObjectID );
      }
      else
      {
        int hashLocation = (this.Location.HashID);
        bw.Write(hashLocation);

        if (!bw.ContainSavedObject(hashLocation))
        {
          bw.AddToSaveObject(hashLocation);
          this.Location.SerializeBin(bw);
        }
      }
      if(this.Object == null)
        bw.Write(-1);
      else
      if( this.Object.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Object.Static_ObjectID );
      }
      else
      {
        int hashObject = (this.Object.HashID);
        bw.Write(hashObject);

        if (!bw.ContainSavedObject(hashObject))
        {
          bw.AddToSaveObject(hashObject);
          this.Object.SerializeBin(bw);
        }
      }
      // Position has no marker; its own serializer writes it in place, and DeserializeBin calls
      // stCoordinate.DeserializeObject at the same point.
      this.Position.SerializeBin(bw);
      if(Reactions == null)
        bw.Write(-1);
      else
      {
        bw.Write(Reactions.Count);
        for(int i6 = 0; i6 < Reactions.Count; i6++)
        {
          if(Reactions[i6] == null)
            bw.Write(-1);
          else
          if( Reactions[i6].Static_ObjectID != 0 )
          {
            bw.Write(-2);
            bw.Write( Reactions[i6].Static_ObjectID );
          }
          else
          {
            int hashI6 = (Reactions[i6].HashID);
            bw.Write(hashI6);

            if (!bw.ContainSavedObject(hashI6))
            {
              bw.AddToSaveObject(hashI6);
              Reactions[i6].SerializeBin(bw);
            }
          }
        }
      }
      bw.Write(this.Time);
      if(this.Type == null)
        bw.Write(-1);
      else
      if( this.Type.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Type.Static_ObjectID );
      }
      else
      {
        int hashType = (this.Type.HashID);
        bw.Write(hashType);

        if (!bw.ContainSavedObject(hashType))
        {
          bw.AddToSaveObject(hashType);
          this.Type.SerializeBin(bw);
        }
      }
      if(this.QuestEvent == null)
        bw.Write(-1);
      else
      if( this.QuestEvent.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.QuestEvent.Static_ObjectID );
      }
      else
      {
        int hashQuestEvent = (this.QuestEvent.HashID);
        bw.Write(hashQuestEvent);

        if (!bw.ContainSavedObject(hashQuestEvent))
        {
          bw.AddToSaveObject(hashQuestEvent);
          this.QuestEvent.SerializeBin(bw);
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
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);

        return bw.ToArray();
      }
    }
  
    public override byte[] SerializeBinVersionSafeZip()
    {
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);

        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Each of the 11 fields is framed as a header string derived from numeric constants, a header
    /// string derived from the field name and type, an int end offset, and then the value. A reader
    /// can look a field up by either header and jump past one it does not know by using the offset.
    /// Nested non-static objects are embedded with their own SerializeBinVersionSafe, so the whole
    /// tree carries this framing.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // The count written next must equal the number of framed fields below, because
      // DeserializeBinVersionSafe runs exactly that many field reads.
      bw.Write("clLogEvent");
      // fields
      bw.Write( (int)11 );

      // The same two GetHash calls serve as keys in ReadField and its static-constructor aliases,
      // so the writer and the table must compute them identically.
      string hashField = Utils.GetHash(3567536618255688389, 8);
      string hashFieldName = Utils.GetHash("ID", "long");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      // pos0 marks where a placeholder int goes, because the real end offset is unknown until the
      // value has been written.
      int pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      bw.Write(ID); // long ID;

      // Back-patch: jump to the placeholder, store the end position, and return to the end. For
      // example, a placeholder at 40 and a value ending at 52 store 52 at 40 and resume writing at
      // 52; a reader that does not know the field jumps to 52.
      int pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(1682656075673432178, 4276729068579514985);
      hashFieldName = Utils.GetHash("AbItems", "List<clAbilityItem>");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //List<T>
      if(AbItems == null)
        bw.Write(-1);
      else
      {
        bw.Write(AbItems.Count);
        for(int i0 = 0; i0 < AbItems.Count; i0++)
        {
          if(AbItems[i0] == null)
            bw.Write(-1);
          else
          if( AbItems[i0].Static_ObjectID != 0 )
          {
            bw.Write(-2);
            bw.Write( AbItems[i0].Static_ObjectID );
          }
          else
          {
            int hashI0 = (AbItems[i0].HashID);
            bw.Write(hashI0);

            if (!bw.ContainSavedObject(hashI0))
            {
              bw.AddToSaveObject(hashI0);
              // The nested object goes through its version-safe writer too, and the matching
              // ReadField handler reads it back with DeserializeBinVersionSafe.
              AbItems[i0].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(1714326624696247928, 7963073074583192681);
      hashFieldName = Utils.GetHash("Biome", "clBiomeType");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //class ObjectID
      if(this.Biome == null)
        bw.Write(-1);
      else
      if( this.Biome.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Biome.Static_ObjectID );
      }
      else
      {
        int hashBiome = (this.Biome.HashID);
        bw.Write(hashBiome);

        if (!bw.ContainSavedObject(hashBiome))
        {
          bw.AddToSaveObject(hashBiome);
          this.Biome.SerializeBinVersionSafe(bw);
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(2579351614079086937, 5893970538333971557);
      hashFieldName = Utils.GetHash("BlockList", "List<clLogBlock>");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //List<T>
      if(BlockList == null)
        bw.Write(-1);
      else
      {
        bw.Write(BlockList.Count);
        for(int i2 = 0; i2 < BlockList.Count; i2++)
        {
          if(BlockList[i2] == null)
            bw.Write(-1);
          else
          if( BlockList[i2].Static_ObjectID != 0 )
          {
            bw.Write(-2);
            bw.Write( BlockList[i2].Static_ObjectID );
          }
          else
          {
            int hashI2 = (BlockList[i2].HashID);
            bw.Write(hashI2);

            if (!bw.ContainSavedObject(hashI2))
            {
              bw.AddToSaveObject(hashI2);
              BlockList[i2].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(3587824331994146935, 3279256004817334119);
      hashFieldName = Utils.GetHash("Location", "BaseObject");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //class ObjectID
      if(this.Location == null)
        bw.Write(-1);
      else
      if( this.Location.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Location.Static_ObjectID );
      }
      else
      {
        int hashLocation = (this.Location.HashID);
        bw.Write(hashLocation);

        if (!bw.ContainSavedObject(hashLocation))
        {
          bw.AddToSaveObject(hashLocation);
          this.Location.SerializeBinVersionSafe(bw);
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(4308734437019072316, 3279256004817334119);
      hashFieldName = Utils.GetHash("Object", "BaseObject");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //class ObjectID
      if(this.Object == null)
        bw.Write(-1);
      else
      if( this.Object.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Object.Static_ObjectID );
      }
      else
      {
        int hashObject = (this.Object.HashID);
        bw.Write(hashObject);

        if (!bw.ContainSavedObject(hashObject))
        {
          bw.AddToSaveObject(hashObject);
          this.Object.SerializeBinVersionSafe(bw);
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(7478934546743011957, 4396325922255119262);
      hashFieldName = Utils.GetHash("Position", "stCoordinate");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      this.Position.SerializeBinVersionSafe(bw);
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(9101985054326132875, 937586337229799234);
      hashFieldName = Utils.GetHash("Reactions", "List<clFlavourSpeech>");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //List<T>
      if(Reactions == null)
        bw.Write(-1);
      else
      {
        bw.Write(Reactions.Count);
        for(int i6 = 0; i6 < Reactions.Count; i6++)
        {
          if(Reactions[i6] == null)
            bw.Write(-1);
          else
          if( Reactions[i6].Static_ObjectID != 0 )
          {
            bw.Write(-2);
            bw.Write( Reactions[i6].Static_ObjectID );
          }
          else
          {
            int hashI6 = (Reactions[i6].HashID);
            bw.Write(hashI6);

            if (!bw.ContainSavedObject(hashI6))
            {
              bw.AddToSaveObject(hashI6);
              Reactions[i6].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(5749886134704649597, 1);
      hashFieldName = Utils.GetHash("Time", "int");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      bw.Write(this.Time);
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(8055728871657681775, 6470431485957744509);
      hashFieldName = Utils.GetHash("Type", "clLogEventType");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //class ObjectID
      if(this.Type == null)
        bw.Write(-1);
      else
      if( this.Type.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.Type.Static_ObjectID );
      }
      else
      {
        int hashType = (this.Type.HashID);
        bw.Write(hashType);

        if (!bw.ContainSavedObject(hashType))
        {
          bw.AddToSaveObject(hashType);
          this.Type.SerializeBinVersionSafe(bw);
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
      hashField = Utils.GetHash(8930735255867349919, 8413610927483072639);
      hashFieldName = Utils.GetHash("QuestEvent", "clQuestEventType");
      bw.Write(hashField);
      bw.Write(hashFieldName);
      pos0 = bw.Position; // position indicator in bytes
      bw.Write(pos0); 
      //int => end position field
      //class ObjectID
      if(this.QuestEvent == null)
        bw.Write(-1);
      else
      if( this.QuestEvent.Static_ObjectID != 0 )
      {
        bw.Write(-2);
        bw.Write( this.QuestEvent.Static_ObjectID );
      }
      else
      {
        int hashQuestEvent = (this.QuestEvent.HashID);
        bw.Write(hashQuestEvent);

        if (!bw.ContainSavedObject(hashQuestEvent))
        {
          bw.AddToSaveObject(hashQuestEvent);
          this.QuestEvent.SerializeBinVersionSafe(bw);
        }
      }
      pos1 = bw.Position;
      bw.Position = pos0;
      bw.Write(pos1);
      bw.Position = pos1;
    }
    
    /// <summary>
    /// A missing file is ignored silently and the event keeps its current values; an existing file
    /// is read with the fixed-order reader.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)
    {
      if (File.Exists(fileName))
      {
        this.DeserializeBin(File.ReadAllBytes(fileName));
      }
    }

    public override void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)) );
      }
    }

    /// <summary>
    /// Consumes and discards the leading class name, then reads the fields in place into this
    /// instance.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    public override void DeserializeBinZip(byte[] data)
    {
      byte[] uData = Utils.DecompressData(data);
      using(GBufferReader br = new GBufferReader(uData))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Mirrors SerializeBin step for step, with num1 holding a list count and num0 each reference
    /// marker. A -2 marker is followed by a long static ID looked up in ClassCreator.StaticObjects;
    /// a zero or unknown ID becomes null once the long is consumed. A hash this reader has seen
    /// returns the same instance, and any other hash is followed by a type name and a body.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      int num0 = 0;
      int num1 = 0;
      // ID comes first because the class name has already been consumed, either by the byte[]
      // overload or by a parent's Create(ReadString()).
      this.ID = br.ReadInt64();
      num1 = br.ReadInt32();
      if(num1 == -1)
        this.AbItems = null;
      else
      {
        // A new list replaces the current one even when num1 is 0, so loading never appends to
        // existing elements.
        this.AbItems = new List<clAbilityItem>();
        for(int i0 = 0; i0 < num1; i0++)
        {
          num0 = br.ReadInt32();
          if(num0 == -1)
            AbItems.Add(null);
          else
          if(num0 == -2)
          {
            long extIDAbItems = br.ReadInt64();
            if( extIDAbItems != 0 && ClassCreator.StaticObjects.ContainsKey(extIDAbItems) )
              this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[extIDAbItems]);
            else
              this.AbItems.Add(null);
          }
          else
          if(br.ContainReadObject(num0))
            AbItems.Add((clAbilityItem)br.GetReadObject(num0));
          else
          {
            
            // The concrete type comes from the stored name; the as-cast yields null when the
            // created object is not a clAbilityItem, and the slot then holds null.
            clAbilityItem obj = ClassCreator.Create( br.ReadString() ) as clAbilityItem;
            if( obj != null)
            {
              // Registering the instance before filling it lets references back to it from inside
              // its own body resolve to this same object.
              br.AddToReadObject( num0, obj);
              obj.DeserializeBin( br );
            }
            this.AbItems.Add(obj);
          }
        }
      }
      // A hash this reader has already seen gives back the earlier instance, so sub-objects shared
      // before saving stay shared after loading.
      num0 = br.ReadInt32();
      if(num0 == -1)
        this.Biome = null;
      else
      if(num0 == -2)
      {
        long extIDBiome = br.ReadInt64();
        if( extIDBiome != 0 && ClassCreator.StaticObjects.ContainsKey(extIDBiome) )
          this.Biome = (clBiomeType)ClassCreator.StaticObjects[extIDBiome];
        else
          this.Biome = null;
      }
      else
      if(br.ContainReadObject(num0))
        this.Biome = (clBiomeType)br.GetReadObject(num0);
      else
      {
        
        this.Biome = ClassCreator.Create( br.ReadString() ) as clBiomeType;
        if( this.Biome != null)
        {
          br.AddToReadObject( num0, this.Biome);
          this.Biome.DeserializeBin( br );
        }
      }
      num1 = br.ReadInt32();
      if(num1 == -1)
        this.BlockList = null;
      else
      {
        this.BlockList = new List<clLogBlock>();
        for(int i2 = 0; i2 < num1; i2++)
        {
          num0 = br.ReadInt32();
          if(num0 == -1)
            BlockList.Add(null);
          else
          if(num0 == -2)
          {
            long extIDBlockList = br.ReadInt64();
            if( extIDBlockList != 0 && ClassCreator.StaticObjects.ContainsKey(extIDBlockList) )
              this.BlockList.Add((clLogBlock)ClassCreator.StaticObjects[extIDBlockList]);
            else
              this.BlockList.Add(null);
          }
          else
          if(br.ContainReadObject(num0))
            BlockList.Add((clLogBlock)br.GetReadObject(num0));
          else
          {
            
            clLogBlock obj = ClassCreator.Create( br.ReadString() ) as clLogBlock;
            if( obj != null)
            {
              br.AddToReadObject( num0, obj);
              obj.DeserializeBin( br );
            }
            this.BlockList.Add(obj);
          }
        }
      }
      num0 = br.ReadInt32();
      if(num0 == -1)
        this.Location = null;
      else
      if(num0 == -2)
      {
        long extIDLocation = br.ReadInt64();
        if( extIDLocation != 0 && ClassCreator.StaticObjects.ContainsKey(extIDLocation) )
          this.Location = (BaseObject)ClassCreator.StaticObjects[extIDLocation];
        else
          this.Location = null;
      }
      else
      if(br.ContainReadObject(num0))
        this.Location = (BaseObject)br.GetReadObject(num0);
      else
      {
        
        this.Location = ClassCreator.Create( br.ReadString() ) as BaseObject;
        if( this.Location != null)
        {
          br.AddToReadObject( num0, this.Location);
          this.Location.DeserializeBin( br );
        }
      }
      num0 = br.ReadInt32();
      if(num0 == -1)
        this.Object = null;
      else
      if(num0 == -2)
      {
        long extIDObject = br.ReadInt64();
        if( extIDObject != 0 && ClassCreator.StaticObjects.ContainsKey(extIDObject) )
          this.Object = (BaseObject)ClassCreator.StaticObjects[extIDObject];
        else
          this.Object = null;
      }
      else
      if(br.ContainReadObject(num0))
        this.Object = (BaseObject)br.GetReadObject(num0);
      else
      {
        
        this.Object = ClassCreator.Create( br.ReadString() ) as BaseObject;
        if( this.Object != null)
        {
          br.AddToReadObject( num0, this.Object);
          this.Object.DeserializeBin( br );
        }
      }
      this.Position = stCoordinate.DeserializeObject(br);
      num1 = br.ReadInt32();
      if(num1 == -1)
        this.Reactions = null;
      else
      {
        this.Reactions = new List<clFlavourSpeech>();
        for(int i6 = 0; i6 < num1; i6++)
        {
          num0 = br.ReadInt32();
          if(num0 == -1)
            Reactions.Add(null);
          else
          if(num0 == -2)
          {
            long extIDReactions = br.ReadInt64();
            if( extIDReactions != 0 && ClassCreator.StaticObjects.ContainsKey(extIDReactions) )
              this.Reactions.Add((clFlavourSpeech)ClassCreator.StaticObjects[extIDReactions]);
            else
              this.Reactions.Add(null);
          }
          else
          if(br.ContainReadObject(num0))
            Reactions.Add((clFlavourSpeech)br.GetReadObject(num0));
          else
          {
            
            clFlavourSpeech obj = ClassCreator.Create( br.ReadString() ) as clFlavourSpeech;
            if( obj != null)
            {
              br.AddToReadObject( num0, obj);
              obj.DeserializeBin( br );
            }
            this.Reactions.Add(obj);
          }
        }
      }
      this.Time = br.ReadInt32();
      num0 = br.ReadInt32();
      if(num0 == -1)
        this.Type = null;
      else
      if(num0 == -2)
      {
        // A -2 reference resolves only against objects already registered when loading runs; an ID
        // not registered yet gives null.
        long extIDType = br.ReadInt64();
        if( extIDType != 0 && ClassCreator.StaticObjects.ContainsKey(extIDType) )
          this.Type = (clLogEventType)ClassCreator.StaticObjects[extIDType];
        else
          this.Type = null;
      }
      else
      if(br.ContainReadObject(num0))
        this.Type = (clLogEventType)br.GetReadObject(num0);
      else
      {
        
        this.Type = ClassCreator.Create( br.ReadString() ) as clLogEventType;
        if( this.Type != null)
        {
          br.AddToReadObject( num0, this.Type);
          this.Type.DeserializeBin( br );
        }
      }
      num0 = br.ReadInt32();
      if(num0 == -1)
        this.QuestEvent = null;
      else
      if(num0 == -2)
      {
        long extIDQuestEvent = br.ReadInt64();
        if( extIDQuestEvent != 0 && ClassCreator.StaticObjects.ContainsKey(extIDQuestEvent) )
          this.QuestEvent = (clQuestEventType)ClassCreator.StaticObjects[extIDQuestEvent];
        else
          this.QuestEvent = null;
      }
      else
      if(br.ContainReadObject(num0))
        this.QuestEvent = (clQuestEventType)br.GetReadObject(num0);
      else
      {
        
        this.QuestEvent = ClassCreator.Create( br.ReadString() ) as clQuestEventType;
        if( this.QuestEvent != null)
        {
          br.AddToReadObject( num0, this.QuestEvent);
          this.QuestEvent.DeserializeBin( br );
        }
      }
    }

    /// <summary>
    /// Entry point for a whole buffer: it skips the class name, then builds a new event with the
    /// parameterless constructor, so OnObjectCreated fires before the fields are filled.
    /// </summary>
    public static clLogEvent DeserializeObject(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }

    /// <summary>
    /// Expects br to be positioned just after a class name.
    /// </summary>
    public static clLogEvent DeserializeObject(GBufferReader br)
    {
      clLogEvent obj = new clLogEvent();
      obj.DeserializeBin(br);
      return obj;
    }
    
  /// <summary>
  /// Signature shared by the per-field readers of the version-safe format; each receives the reader
  /// positioned at the field's value and the event to fill.
  /// </summary>
  private delegate void DReadclLogEventField( GBufferReader br, clLogEvent obj );
  /// <summary>
  /// Static table shared by all instances that maps a field header string to its reader. The
  /// initializer keys each entry by the name-and-type hash, and the static constructor adds the
  /// numeric-constant hashes as aliases for the same delegates. Each entry reads exactly the value
  /// layout that SerializeBinVersionSafe writes for that field.
  /// </summary>
  static private Dictionary<string, DReadclLogEventField> ReadField = new Dictionary<string, DReadclLogEventField>
  {
   { Utils.GetHash("ID", "long"),  ( GBufferReader br, clLogEvent obj) =>
  {
      obj.ID = br.ReadInt64();
  } },

   { Utils.GetHash("AbItems", "List<clAbilityItem>"),  ( GBufferReader br, clLogEvent obj) =>
  {
      // List and element markers mean the same as in DeserializeBin; only the nested read call
      // differs.
      int num0 = 0;
      int num1 = 0;
      //List<T>
      num1 = br.ReadInt32();
      if(num1 == -1)
        obj.AbItems = null;
      else
      {
        obj.AbItems = new List<clAbilityItem>();
        for(int i0 = 0; i0 < num1; i0++)
        {
          num0 = br.ReadInt32();
          if(num0 == -1)
            obj.AbItems.Add(null);
          else
          if(num0 == -2)
          {
            long extIDAbItems = br.ReadInt64();
            if( extIDAbItems != 0 && ClassCreator.StaticObjects.ContainsKey(extIDAbItems) )
              obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[extIDAbItems]);
            else
              obj.AbItems.Add(null);
          }
          else
          if(br.ContainReadObject(num0))
            obj.AbItems.Add((clAbilityItem)br.GetReadObject(num0));
          else
          {
            
            clAbilityItem objI0 = ClassCreator.Create( br.ReadString() ) as clAbilityItem;
            if( objI0 != null)
            {
              br.AddToReadObject( num0, objI0);
              // Nested objects are read with their version-safe reader, matching how
              // SerializeBinVersionSafe embedded them.
              objI0.DeserializeBinVersionSafe( br );
            }
            obj.AbItems.Add(objI0);
          }
        }
      }
  } },

   { Utils.GetHash("Biome", "clBiomeType"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      //class ObjectID
      num0 = br.ReadInt32();
      if(num0 == -1)
        obj.Biome = null;
      else
      if(num0 == -2)
      {
        long extIDBiome = br.ReadInt64();
        if( extIDBiome != 0 && ClassCreator.StaticObjects.ContainsKey(extIDBiome) )
          obj.Biome = (clBiomeType)ClassCreator.StaticObjects[extIDBiome];
        else
          obj.Biome = null;
      }
      else
      if(br.ContainReadObject(num0))
        obj.Biome = (clBiomeType)br.GetReadObject(num0);
      else
      {
        
        obj.Biome = ClassCreator.Create( br.ReadString() ) as clBiomeType;
        if( obj.Biome != null)
        {
          br.AddToReadObject( num0, obj.Biome);
          obj.Biome.DeserializeBinVersionSafe( br );
        }
      }
  } },

   { Utils.GetHash("BlockList", "List<clLogBlock>"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      int num1 = 0;
      //List<T>
      num1 = br.ReadInt32();
      if(num1 == -1)
        obj.BlockList = null;
      else
      {
        obj.BlockList = new List<clLogBlock>();
        for(int i2 = 0; i2 < num1; i2++)
        {
          num0 = br.ReadInt32();
          if(num0 == -1)
            obj.BlockList.Add(null);
          else
          if(num0 == -2)
          {
            long extIDBlockList = br.ReadInt64();
            if( extIDBlockList != 0 && ClassCreator.StaticObjects.ContainsKey(extIDBlockList) )
              obj.BlockList.Add((clLogBlock)ClassCreator.StaticObjects[extIDBlockList]);
            else
              obj.BlockList.Add(null);
          }
          else
          if(br.ContainReadObject(num0))
            obj.BlockList.Add((clLogBlock)br.GetReadObject(num0));
          else
          {
            
            clLogBlock objI2 = ClassCreator.Create( br.ReadString() ) as clLogBlock;
            if( objI2 != null)
            {
              br.AddToReadObject( num0, objI2);
              objI2.DeserializeBinVersionSafe( br );
            }
            obj.BlockList.Add(objI2);
          }
        }
      }
  } },

   { Utils.GetHash("Location", "BaseObject"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      //class ObjectID
      num0 = br.ReadInt32();
      if(num0 == -1)
        obj.Location = null;
      else
      if(num0 == -2)
      {
        long extIDLocation = br.ReadInt64();
        if( extIDLocation != 0 && ClassCreator.StaticObjects.ContainsKey(extIDLocation) )
          obj.Location = (BaseObject)ClassCreator.StaticObjects[extIDLocation];
        else
          obj.Location = null;
      }
      else
      if(br.ContainReadObject(num0))
        obj.Location = (BaseObject)br.GetReadObject(num0);
      else
      {
        
        obj.Location = ClassCreator.Create( br.ReadString() ) as BaseObject;
        if( obj.Location != null)
        {
          br.AddToReadObject( num0, obj.Location);
          obj.Location.DeserializeBinVersionSafe( br );
        }
      }
  } },

   { Utils.GetHash("Object", "BaseObject"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      //class ObjectID
      num0 = br.ReadInt32();
      if(num0 == -1)
        obj.Object = null;
      else
      if(num0 == -2)
      {
        long extIDObject = br.ReadInt64();
        if( extIDObject != 0 && ClassCreator.StaticObjects.ContainsKey(extIDObject) )
          obj.Object = (BaseObject)ClassCreator.StaticObjects[extIDObject];
        else
          obj.Object = null;
      }
      else
      if(br.ContainReadObject(num0))
        obj.Object = (BaseObject)br.GetReadObject(num0);
      else
      {
        
        obj.Object = ClassCreator.Create( br.ReadString() ) as BaseObject;
        if( obj.Object != null)
        {
          br.AddToReadObject( num0, obj.Object);
          obj.Object.DeserializeBinVersionSafe( br );
        }
      }
  } },

   { Utils.GetHash("Position", "stCoordinate"),  ( GBufferReader br, clLogEvent obj) =>
  {
    // Position has no markers in this format either; stCoordinate reads its own version-safe
    // layout.
    obj.Position = stCoordinate.DeserializeObjectVersionSafe(br);
  } },

   { Utils.GetHash("Reactions", "List<clFlavourSpeech>"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      int num1 = 0;
      //List<T>
      num1 = br.ReadInt32();
      if(num1 == -1)
        obj.Reactions = null;
      else
      {
        obj.Reactions = new List<clFlavourSpeech>();
        for(int i6 = 0; i6 < num1; i6++)
        {
          num0 = br.ReadInt32();
          if(num0 == -1)
            obj.Reactions.Add(null);
          else
          if(num0 == -2)
          {
            long extIDReactions = br.ReadInt64();
            if( extIDReactions != 0 && ClassCreator.StaticObjects.ContainsKey(extIDReactions) )
              obj.Reactions.Add((clFlavourSpeech)ClassCreator.StaticObjects[extIDReactions]);
            else
              obj.Reactions.Add(null);
          }
          else
          if(br.ContainReadObject(num0))
            obj.Reactions.Add((clFlavourSpeech)br.GetReadObject(num0));
          else
          {
            
            clFlavourSpeech objI6 = ClassCreator.Create( br.ReadString() ) as clFlavourSpeech;
            if( objI6 != null)
            {
              br.AddToReadObject( num0, objI6);
              objI6.DeserializeBinVersionSafe( br );
            }
            obj.Reactions.Add(objI6);
          }
        }
      }
  } },

   { Utils.GetHash("Time", "int"),  ( GBufferReader br, clLogEvent obj) =>
  {
      obj.Time = br.ReadInt32();
  } },

   { Utils.GetHash("Type", "clLogEventType"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      //class ObjectID
      num0 = br.ReadInt32();
      if(num0 == -1)
        obj.Type = null;
      else
      if(num0 == -2)
      {
        long extIDType = br.ReadInt64();
        if( extIDType != 0 && ClassCreator.StaticObjects.ContainsKey(extIDType) )
          obj.Type = (clLogEventType)ClassCreator.StaticObjects[extIDType];
        else
          obj.Type = null;
      }
      else
      if(br.ContainReadObject(num0))
        obj.Type = (clLogEventType)br.GetReadObject(num0);
      else
      {
        
        obj.Type = ClassCreator.Create( br.ReadString() ) as clLogEventType;
        if( obj.Type != null)
        {
          br.AddToReadObject( num0, obj.Type);
          obj.Type.DeserializeBinVersionSafe( br );
        }
      }
  } },

   { Utils.GetHash("QuestEvent", "clQuestEventType"),  ( GBufferReader br, clLogEvent obj) =>
  {
      int num0 = 0;
      //class ObjectID
      num0 = br.ReadInt32();
      if(num0 == -1)
        obj.QuestEvent = null;
      else
      if(num0 == -2)
      {
        long extIDQuestEvent = br.ReadInt64();
        if( extIDQuestEvent != 0 && ClassCreator.StaticObjects.ContainsKey(extIDQuestEvent) )
          obj.QuestEvent = (clQuestEventType)ClassCreator.StaticObjects[extIDQuestEvent];
        else
          obj.QuestEvent = null;
      }
      else
      if(br.ContainReadObject(num0))
        obj.QuestEvent = (clQuestEventType)br.GetReadObject(num0);
      else
      {
        
        obj.QuestEvent = ClassCreator.Create( br.ReadString() ) as clQuestEventType;
        if( obj.QuestEvent != null)
        {
          br.AddToReadObject( num0, obj.QuestEvent);
          obj.QuestEvent.DeserializeBinVersionSafe( br );
        }
      }
  } },
  };

    /// <summary>
    /// A static field initializer runs before the static constructor body, so every name-based
    /// entry exists when these lines copy it under its numeric-constant key. Afterwards, either
    /// header string a stream carries leads to the same reader.
    /// </summary>
    static clLogEvent()
    {
      ReadField[Utils.GetHash(3567536618255688389, 8)] = ReadField[Utils.GetHash("ID", "long")];
      ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")];
      ReadField[Utils.GetHash(1714326624696247928, 7963073074583192681)] = ReadField[Utils.GetHash("Biome", "clBiomeType")];
      ReadField[Utils.GetHash(2579351614079086937, 5893970538333971557)] = ReadField[Utils.GetHash("BlockList", "List<clLogBlock>")];
      ReadField[Utils.GetHash(3587824331994146935, 3279256004817334119)] = ReadField[Utils.GetHash("Location", "BaseObject")];
      ReadField[Utils.GetHash(4308734437019072316, 3279256004817334119)] = ReadField[Utils.GetHash("Object", "BaseObject")];
      ReadField[Utils.GetHash(7478934546743011957, 4396325922255119262)] = ReadField[Utils.GetHash("Position", "stCoordinate")];
      ReadField[Utils.GetHash(9101985054326132875, 937586337229799234)] = ReadField[Utils.GetHash("Reactions", "List<clFlavourSpeech>")];
      ReadField[Utils.GetHash(5749886134704649597, 1)] = ReadField[Utils.GetHash("Time", "int")];
      ReadField[Utils.GetHash(8055728871657681775, 6470431485957744509)] = ReadField[Utils.GetHash("Type", "clLogEventType")];
      ReadField[Utils.GetHash(8930735255867349919, 8413610927483072639)] = ReadField[Utils.GetHash("QuestEvent", "clQuestEventType")];
    }

    /// <summary>
    /// Reads the field count, then dispatches that many framed fields. Fields may arrive in any
    /// order, since each is looked up by its header. An exception stops reading, is recorded
    /// through Error.AddError and turns the result to false, while fields already read keep their
    /// new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool Result = true;
      try
      {
        // Expects the class name to be consumed already, as by the byte[] overloads or a parent's
        // Create(ReadString()).
        int fieldCount = br.ReadInt32();
        for (int i = 0; i < fieldCount; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception ex)
      {
        Result = false;
        Error.AddError(ex.Message, "");
      }
      return Result;
    }

    /// <summary>
    /// Tries the numeric-constant hash first. A miss logs a message and tries the name-and-type
    /// hash; a miss on both logs again and moves the reader to the stored end offset, skipping the
    /// unknown value. When a handler does run, endField is not consulted, and the handler's own
    /// reads decide where the next field starts.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hashField = br.ReadString();
      string hashFieldName = br.ReadString();
      int endField = br.ReadInt32();

      if( ReadField.ContainsKey( hashField ) )
        ReadField[hashField](br, this);
      else
      {
        Error.AddError( "DeserializeBinVersionSafe: HashID clLogEvent." + hashFieldName + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(hashFieldName))
          ReadField[hashFieldName](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName clLogEvent." + hashFieldName + " not found. Goto next field.", "");
          br.Position = endField; 
        }
      }
    }

    /// <summary>
    /// Decompresses before parsing, and a missing file leaves the event unchanged. These file and
    /// byte[] wrappers return nothing, so the success flag of the inner call is dropped.
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
      {
        this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Skips the class name that SerializeBinVersionSafe wrote before the field count, then reads
    /// fields into this instance.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
  
    /// <summary>
    /// Expects input compressed by Utils.CompressData, as SerializeBinVersionSafeZip produces.
    /// </summary>
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] uData = Utils.DecompressData(data);
      using(GBufferReader br = new GBufferReader(uData))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Returns the new event even when reading stopped part way, with the fields read up to that
    /// point set.
    /// </summary>
    public static clLogEvent DeserializeObjectVersionSafe(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Builds the event with the parameterless constructor, so OnObjectCreated fires before any
    /// field is set; the class name must already be consumed.
    /// </summary>
    public static clLogEvent DeserializeObjectVersionSafe(GBufferReader br)
    {
      clLogEvent obj = new clLogEvent();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }

    /// <summary>
    /// Sizes progress for Save by adding one unit per item the text writer emits, so its branches
    /// follow Save's. The object itself adds 1 at the start and 1 at the end, and ID and Time count
    /// only when nonzero. A list adds 2 on entry for its header and Count, then 1 per static, null
    /// or repeated element, the full size of each first-seen element, and 1 for its end.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      if(ID != 0)
        pc.IncMax(1);
      if(AbItems != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for(int i0 = 0; i0 < AbItems.Count; i0++)
        {
          if(AbItems[i0] != null)
          {
            if(AbItems[i0].clAbilityItem_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              // pc.ObjSet keeps the hash codes already counted, so an object shared by several
              // fields is sized in full once and then counts 1. For example, AbItems holding one
              // static item, one null and the same non-static item twice adds 2 + 1 + 1 + its size
              // + 1 + 1.
              if( !pc.ObjSet.Contains(AbItems[i0].GetHashCode()) )
              {
                pc.ObjSet.Add(AbItems[i0].GetHashCode());
                AbItems[i0].CalcMaxSize(pc);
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
      if(this.Biome != null)
      {
        if(Biome.clBiomeType_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if( !pc.ObjSet.Contains(Biome.GetHashCode()) )
          {
            pc.ObjSet.Add(Biome.GetHashCode());
            this.Biome.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      if(BlockList != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for(int i2 = 0; i2 < BlockList.Count; i2++)
        {
          if(BlockList[i2] != null)
          {
            if(BlockList[i2].clLogBlock_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              if( !pc.ObjSet.Contains(BlockList[i2].GetHashCode()) )
              {
                pc.ObjSet.Add(BlockList[i2].GetHashCode());
                BlockList[i2].CalcMaxSize(pc);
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
      if(this.Location != null)
      {
        if(Location.BaseObject_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if( !pc.ObjSet.Contains(Location.GetHashCode()) )
          {
            pc.ObjSet.Add(Location.GetHashCode());
            this.Location.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      if(this.Object != null)
      {
        if(Object.BaseObject_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if( !pc.ObjSet.Contains(Object.GetHashCode()) )
          {
            pc.ObjSet.Add(Object.GetHashCode());
            this.Object.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      // Position is always counted because Save always writes it.
      Position.CalcMaxSize(pc);
      if(Reactions != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for(int i6 = 0; i6 < Reactions.Count; i6++)
        {
          if(Reactions[i6] != null)
          {
            if(Reactions[i6].clFlavourSpeech_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              if( !pc.ObjSet.Contains(Reactions[i6].GetHashCode()) )
              {
                pc.ObjSet.Add(Reactions[i6].GetHashCode());
                Reactions[i6].CalcMaxSize(pc);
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
      // Time counts only when nonzero, the same condition Save uses.
      if(Time != 0)
        pc.IncMax(1);
      if(this.Type != null)
      {
        if(Type.clLogEventType_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if( !pc.ObjSet.Contains(Type.GetHashCode()) )
          {
            pc.ObjSet.Add(Type.GetHashCode());
            this.Type.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      if(this.QuestEvent != null)
      {
        if(QuestEvent.clQuestEventType_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if( !pc.ObjSet.Contains(QuestEvent.GetHashCode()) )
          {
            pc.ObjSet.Add(QuestEvent.GetHashCode());
            this.QuestEvent.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      // Closing unit matching the end item Save writes for this object.
      pc.MaxValue++;
    }

    /// <summary>
    /// Writes the tagged item format to a file. When prg is given, its maximum is computed first so
    /// progress can advance during writing; the whole output is built in memory and written in one
    /// call at the end.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if(prg != null)
        this.CalcMaxSize(prg);
      byte[] res = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        this.Save(fs, "clLogEvent", "51CA82EE3103A58E", ((uint)this.GetHashCode()).ToString());
        // "51CA82EE3103A58E" - ClassName ID
        res = fs.ToArray();
      }
      File.WriteAllBytes(fileName, res);
    }

    /// <summary>
    /// Same content as Save, but the saver is constructed with the file name, so it writes to the
    /// file itself rather than returning a buffer.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if(prg != null)
        this.CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        this.Save(fs, "clLogEvent", "51CA82EE3103A58E", ((uint)this.GetHashCode()).ToString());
        // "51CA82EE3103A58E" - ClassName ID
      }
    }

    /// <summary>
    /// Emits an 'O' item opening this object, then 'P' items for scalars and references, nested 'O'
    /// to 'E' blocks for lists and first-seen objects, and a closing 'E' item carrying objID. Load
    /// matches items by the hex FieldID strings, so those constants must agree between the two
    /// methods. Fields at their default (ID or Time of 0, null references or lists) emit nothing,
    /// so loading leaves them at whatever the target already holds.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // A non-empty objID marks a field slot, so the opening item carries the class and field IDs
      // that the parent's Load checks; list elements pass an empty objID and get only name, key
      // and hash.
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "51CA82EE3103A58E", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      if(ID != 0)
        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
      if(AbItems != null)
      {
        // The list header carries the list's own unsigned hash and the element ClassID that Load
        // checks before reading any element.
        fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69"
            , Hash = ((uint)this.AbItems.GetHashCode()).ToString()});
        // Load reads this item's Value as the slot count right after the list's opening item, so
        // it must come before any element.
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
        for(int i0 = 0; i0 < AbItems.Count; i0++)
        {
          // AbItems
          if (AbItems[i0] != null)
          {
            if (AbItems[i0].clAbilityItem_ObjectID != 0)
            {
              // A static element is only a StaticID reference; Load looks it up in
              // ClassCreator.StaticObjects and reads no body for it.
              fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", StaticID = AbItems[i0].clAbilityItem_ObjectID.ToString() });
            }
            else
            {
              // The first occurrence of a non-static object writes its full body. Later ones write
              // only the hash, unsigned-cast so it parses back with uint.TryParse. Objects are
              // told apart by GetHashCode, which is their HashID.
              if( !fs.ObjSet.Contains(AbItems[i0].GetHashCode() ) )
              {
                fs.ObjSet.Add(AbItems[i0].GetHashCode());
                AbItems[i0].Save(fs, "AbItems[" + i0 + "]", "", ((uint)this.AbItems[i0].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", Hash = ((uint)AbItems[i0].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            // Null elements get an explicit 'P' item so the element count stays aligned; Load
            // finds neither a static ID nor a hash on it and leaves the slot null.
            fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
      }
      if(this.Biome != null)
      {
        if (this.Biome.clBiomeType_ObjectID != 0)
        {
          // Static single references also carry ClassID and FieldID, because Load checks FieldType
          // and ClassID before accepting the item.
          fs.Write(new FSItem('P') { Name = "Biome", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "17CA82FB7603A678"
            , StaticID = this.Biome.clBiomeType_ObjectID.ToString() });
        }
        else
        {
          if( !fs.ObjSet.Contains(this.Biome.GetHashCode() ) )
          {
            fs.ObjSet.Add(this.Biome.GetHashCode());
            this.Biome.Save(fs, "Biome", "17CA82FB7603A678", ((uint)this.Biome.GetHashCode()).ToString());
          }
          else
          {
                // Repeated references carry ClassID and FieldID for the same check, plus the hash
                // that Load resolves through sr.Objects.
                fs.Write(new FSItem('P') { Name = "Biome", Hash = ((uint)this.Biome.GetHashCode()).ToString()
            , ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "17CA82FB7603A678" });
          }
        }
      }
      if(BlockList != null)
      {
        fs.Write(new FSItem('O') { Name = "BlockList", FieldID = "23CBB2A08403B159", ListType = "List", FieldType = "Class", ClassID = "51CB96FA1E03A465"
            , Hash = ((uint)this.BlockList.GetHashCode()).ToString()});
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = BlockList.Count.ToString() });
        for(int i2 = 0; i2 < BlockList.Count; i2++)
        {
          // BlockList
          if (BlockList[i2] != null)
          {
            if (BlockList[i2].clLogBlock_ObjectID != 0)
            {
              fs.Write(new FSItem('P') { Name = "BlockList[" + i2 + "]", StaticID = BlockList[i2].clLogBlock_ObjectID.ToString() });
            }
            else
            {
              if( !fs.ObjSet.Contains(BlockList[i2].GetHashCode() ) )
              {
                fs.ObjSet.Add(BlockList[i2].GetHashCode());
                BlockList[i2].Save(fs, "BlockList[" + i2 + "]", "", ((uint)this.BlockList[i2].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "BlockList[" + i2 + "]", Hash = ((uint)BlockList[i2].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "BlockList[" + i2 + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "BlockList", FieldID = "23CBB2A08403B159" });
      }
      if(this.Location != null)
      {
        if (this.Location.Static_ObjectID != 0)
        {
          // Location and Object share one ClassID but have different FieldIDs, which is what lets
          // Load route each item to the right field.
          fs.Write(new FSItem('P') { Name = "Location", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "31CA83388903A877"
            , StaticID = this.Location.Static_ObjectID.ToString() });
        }
        else
        {
          if( !fs.ObjSet.Contains(this.Location.GetHashCode() ) )
          {
            fs.ObjSet.Add(this.Location.GetHashCode());
            this.Location.Save(fs, "Location", "31CA83388903A877", ((uint)this.Location.GetHashCode()).ToString());
          }
          else
          {
                fs.Write(new FSItem('P') { Name = "Location", Hash = ((uint)this.Location.GetHashCode()).ToString()
            , ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "31CA83388903A877" });
          }
        }
      }
      if(this.Object != null)
      {
        if (this.Object.Static_ObjectID != 0)
        {
          fs.Write(new FSItem('P') { Name = "Object", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3BCBB3244E03B73C"
            , StaticID = this.Object.Static_ObjectID.ToString() });
        }
        else
        {
          if( !fs.ObjSet.Contains(this.Object.GetHashCode() ) )
          {
            fs.ObjSet.Add(this.Object.GetHashCode());
            this.Object.Save(fs, "Object", "3BCBB3244E03B73C", ((uint)this.Object.GetHashCode()).ToString());
          }
          else
          {
                fs.Write(new FSItem('P') { Name = "Object", Hash = ((uint)this.Object.GetHashCode()).ToString()
            , ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3BCBB3244E03B73C" });
          }
        }
      }
      // Position is always written as a nested object with its own hash; Load rebuilds it through
      // the stCoordinate(sr) constructor.
      this.Position.Save(fs, "Position", "67CA83585D03AA75", ((uint)this.Position.GetHashCode()).ToString());
      if(Reactions != null)
      {
        fs.Write(new FSItem('O') { Name = "Reactions", FieldID = "7E50BF2EBA06108B", ListType = "List", FieldType = "Class", ClassID = "0D02F9CE60D77F42"
            , Hash = ((uint)this.Reactions.GetHashCode()).ToString()});
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Reactions.Count.ToString() });
        for(int i6 = 0; i6 < Reactions.Count; i6++)
        {
          // Reactions
          if (Reactions[i6] != null)
          {
            if (Reactions[i6].clFlavourSpeech_ObjectID != 0)
            {
              fs.Write(new FSItem('P') { Name = "Reactions[" + i6 + "]", StaticID = Reactions[i6].clFlavourSpeech_ObjectID.ToString() });
            }
            else
            {
              if( !fs.ObjSet.Contains(Reactions[i6].GetHashCode() ) )
              {
                fs.ObjSet.Add(Reactions[i6].GetHashCode());
                Reactions[i6].Save(fs, "Reactions[" + i6 + "]", "", ((uint)this.Reactions[i6].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "Reactions[" + i6 + "]", Hash = ((uint)Reactions[i6].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "Reactions[" + i6 + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "Reactions", FieldID = "7E50BF2EBA06108B" });
      }
      // Because Time is written only when nonzero, a zero Time is not restored by Load; the target
      // keeps its previous value.
      if(Time != 0)
        fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "4FCBB2F9AE03B57D", Value = Time.ToString() });
      if(this.Type != null)
      {
        if (this.Type.clLogEventType_ObjectID != 0)
        {
          fs.Write(new FSItem('P') { Name = "Type", ClassID = "59CB97279803A77D", FieldType = "Class", FieldID = "6FCBB2BA4A03B36F"
            , StaticID = this.Type.clLogEventType_ObjectID.ToString() });
        }
        else
        {
          if( !fs.ObjSet.Contains(this.Type.GetHashCode() ) )
          {
            fs.ObjSet.Add(this.Type.GetHashCode());
            this.Type.Save(fs, "Type", "6FCBB2BA4A03B36F", ((uint)this.Type.GetHashCode()).ToString());
          }
          else
          {
                fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)this.Type.GetHashCode()).ToString()
            , ClassID = "59CB97279803A77D", FieldType = "Class", FieldID = "6FCBB2BA4A03B36F" });
          }
        }
      }
      if(this.QuestEvent != null)
      {
        if (this.QuestEvent.clQuestEventType_ObjectID != 0)
        {
          fs.Write(new FSItem('P') { Name = "QuestEvent", ClassID = "74C3268FB2F9307F", FieldType = "Class", FieldID = "7BF05865ED07DB9F"
            , StaticID = this.QuestEvent.clQuestEventType_ObjectID.ToString() });
        }
        else
        {
          if( !fs.ObjSet.Contains(this.QuestEvent.GetHashCode() ) )
          {
            fs.ObjSet.Add(this.QuestEvent.GetHashCode());
            this.QuestEvent.Save(fs, "QuestEvent", "7BF05865ED07DB9F", ((uint)this.QuestEvent.GetHashCode()).ToString());
          }
          else
          {
                fs.Write(new FSItem('P') { Name = "QuestEvent", Hash = ((uint)this.QuestEvent.GetHashCode()).ToString()
            , ClassID = "74C3268FB2F9307F", FieldType = "Class", FieldID = "7BF05865ED07DB9F" });
          }
        }
      }
      // Load returns on the first 'E' it reads at this level, so this closing item ends the object
      // even when no field produced output.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// Reads the whole file into memory and parses it in place; a missing file is ignored. LoadStr
    /// instead gives the loader the file name.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        byte[] content = File.ReadAllBytes(fileName);
        using (FileStringLoader sr = new FileStringLoader(content, prg))
        {
          this.Load(sr);
        }
      }
    }

    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using (FileStringLoader sr = new FileStringLoader(fileName, prg))
        {
          this.Load(sr);
        }
      }
    }

    /// <summary>
    /// Reads items until the first 'E' at this level, which closes this object, or until end of
    /// input. Each item is routed by FieldID, and an item whose FieldID is not listed is read and
    /// dropped. For a listed field whose type or class ID does not match, items are skipped up to
    /// the 'E' bearing that FieldID, passing over the body of a nested object or list.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      while(!sr.EndFile)
      {
        FSItem fs = sr.Read();
      // Nested Load calls hand control back this way: the child consumes its own closing item and
      // returns, and the parent continues with its next item.
      if(fs.Mode == 'E')
        return;
      switch(fs.FieldID)
      {
        // Scalar fields arrive as single 'P' items; the FieldType check guards against a saved
        // value of a different type.
        case "31826FA7165422C5"://ID
          if(fs.FieldType == "Long")
          {
            if(fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5")
               continue;
            ID = fs.AsLong();
          }
          else
          {
            while(!((fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5") || sr.EndFile))
               fs = sr.Read();
          }
        break;
        case "1759FEC925AAF072"://AbItems
          {
            FSItem fsAbItems0 =  fs;
            // A list is accepted only if ListType, FieldType and ClassID all match what Save
            // writes; otherwise everything up to the list's closing item is discarded and AbItems
            // keeps its value.
            if(!(fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "3B59FE6DC544EA69"))
            {
              while(!((fs.Mode == 'E' && fs.FieldID == "1759FEC925AAF072") || sr.EndFile))
               fs = sr.Read();
              continue;
            }
            // The item after the opening one holds the count; a non-numeric Value leaves count0 at
            // 0, which gives an empty list.
            fsAbItems0 = sr.Read();
            int count0 = 0;
            int.TryParse(fsAbItems0.Value, out count0);
            // Pre-sizing with count0 null slots lets elements be stored by index, and slots left
            // unset stay null.
            AbItems = new List<clAbilityItem>(new clAbilityItem[count0]);
            for(int i0 = 0; i0 < count0; i0++)
            {
              clAbilityItem obj0 = null;
              fsAbItems0 = sr.Read();
              // An early closing item, meaning fewer elements than the count, ends the loop with
              // the remaining slots still null.
              if(fsAbItems0.Mode == 'E' && fsAbItems0.FieldID == "1759FEC925AAF072")
                break;
              long staticObjI0 = 0;
              uint hashI0 = 0;
              // Each element is resolved by a known static ID, then by a hash this loader already
              // holds, then by a full body. For example, StaticID "12" found in StaticObjects
              // takes that instance; otherwise a Hash "305" already in sr.Objects reuses that
              // object; otherwise an 'O' item means a body follows and a new item is loaded.
              if(!string.IsNullOrEmpty(fsAbItems0.StaticID) && fsAbItems0.StaticID != "0")
                long.TryParse(fsAbItems0.StaticID, out staticObjI0);
              if(staticObjI0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjI0))
                obj0 = (clAbilityItem)ClassCreator.StaticObjects[staticObjI0];
              else
              {
                if(!string.IsNullOrEmpty(fsAbItems0.Hash)&& fsAbItems0.Hash != "0")
                  uint.TryParse(fsAbItems0.Hash, out hashI0);
                if(hashI0 != 0 && sr.Exists(hashI0))
                     obj0 = (clAbilityItem)sr.Objects[hashI0];
                else
                {
                  // Only an opening item has a body; a 'P' item that resolved to nothing (a "null"
                  // entry or an unknown hash) leaves the slot null.
                  if(fsAbItems0.Mode != 'P') 
                  {
                    obj0 = new clAbilityItem();
                    if(hashI0 != 0)
                      sr.Objects[hashI0] = obj0;
                    obj0.Load(sr);
                  }
                }
                  }
              AbItems[i0] = obj0;
            }
            // If the loop ended by count rather than on the closing item, the items up to that
            // closing item are read and dropped, so the next field starts at the right place.
            if(!(fsAbItems0.Mode == 'E' && fsAbItems0.FieldID == "1759FEC925AAF072"))  
            {
              while(!((fsAbItems0.Mode == 'E' && fsAbItems0.FieldID == "1759FEC925AAF072") || sr.EndFile))
               fsAbItems0 = sr.Read();
            }
          }
        break;
        case "17CA82FB7603A678"://Biome
          {
            FSItem fsBiome0 = fs;
            // Biome is accepted only with FieldType "Class" and its class ID; resolution then
            // follows the same static, hash, body order as list elements.
            if(fs.FieldType == "Class" && fs.ClassID == "6E8284C56B024469")
            {
              if(fsBiome0.Mode == 'E' && fsBiome0.FieldID == "17CA82FB7603A678")
                 continue;
              long staticObjIDBiome = 0;
              uint hashIDBiome = 0;
              if(!string.IsNullOrEmpty(fsBiome0.StaticID) && fsBiome0.StaticID != "0")
                long.TryParse(fsBiome0.StaticID, out staticObjIDBiome);
              clBiomeType objIDBiome;
              if(staticObjIDBiome != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjIDBiome))
                objIDBiome = (clBiomeType)ClassCreator.StaticObjects[staticObjIDBiome];
              else
              {
                if(!string.IsNullOrEmpty(fsBiome0.Hash)&& fsBiome0.Hash != "0")
                  uint.TryParse(fsBiome0.Hash, out hashIDBiome);
                if(hashIDBiome != 0 && sr.Exists(hashIDBiome))
                     objIDBiome = (clBiomeType)sr.Objects[hashIDBiome];
                else
                {
                  // Unlike list elements, an unresolved 'P' reference sets Biome to null
                  // explicitly, replacing any previous value.
                  if(fsBiome0.Mode != 'P') 
                  {
                    objIDBiome = new clBiomeType();
                    if(hashIDBiome != 0)
                      sr.Objects[hashIDBiome] = objIDBiome;
                    objIDBiome.Load(sr);
                  }
                  else
                    objIDBiome = null;
                }
                  }
              this.Biome = objIDBiome;
            }
            else
              while(!((fsBiome0.Mode == 'E' && fsBiome0.FieldID == "17CA82FB7603A678") || sr.EndFile))
               fsBiome0 = sr.Read();
          }
        break;
        case "23CBB2A08403B159"://BlockList
          {
            FSItem fsBlockList0 =  fs;
            if(!(fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "51CB96FA1E03A465"))
            {
              while(!((fs.Mode == 'E' && fs.FieldID == "23CBB2A08403B159") || sr.EndFile))
               fs = sr.Read();
              continue;
            }
            // BlockList is read exactly like AbItems, with its own FieldID and element ClassID.
            fsBlockList0 = sr.Read();
            int count2 = 0;
            int.TryParse(fsBlockList0.Value, out count2);
            BlockList = new List<clLogBlock>(new clLogBlock[count2]);
            for(int i2 = 0; i2 < count2; i2++)
            {
              clLogBlock obj2 = null;
              fsBlockList0 = sr.Read();
              if(fsBlockList0.Mode == 'E' && fsBlockList0.FieldID == "23CBB2A08403B159")
                break;
              long staticObjI2 = 0;
              uint hashI2 = 0;
              if(!string.IsNullOrEmpty(fsBlockList0.StaticID) && fsBlockList0.StaticID != "0")
                long.TryParse(fsBlockList0.StaticID, out staticObjI2);
              if(staticObjI2 != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjI2))
                obj2 = (clLogBlock)ClassCreator.StaticObjects[staticObjI2];
              else
              {
                if(!string.IsNullOrEmpty(fsBlockList0.Hash)&& fsBlockList0.Hash != "0")
                  uint.TryParse(fsBlockList0.Hash, out hashI2);
                if(hashI2 != 0 && sr.Exists(hashI2))
                     obj2 = (clLogBlock)sr.Objects[hashI2];
                else
                {
                  if(fsBlockList0.Mode != 'P') 
                  {
                    obj2 = new clLogBlock();
                    if(hashI2 != 0)
                      sr.Objects[hashI2] = obj2;
                    obj2.Load(sr);
                  }
                }
                  }
              BlockList[i2] = obj2;
            }
            if(!(fsBlockList0.Mode == 'E' && fsBlockList0.FieldID == "23CBB2A08403B159"))  
            {
              while(!((fsBlockList0.Mode == 'E' && fsBlockList0.FieldID == "23CBB2A08403B159") || sr.EndFile))
               fsBlockList0 = sr.Read();
            }
          }
        break;
        case "31CA83388903A877"://Location
          {
            FSItem fsLocation0 = fs;
            if(fs.FieldType == "Class" && fs.ClassID == "2D8241F64EB42F67")
            {
              if(fsLocation0.Mode == 'E' && fsLocation0.FieldID == "31CA83388903A877")
                 continue;
              long staticObjIDLocation = 0;
              uint hashIDLocation = 0;
              if(!string.IsNullOrEmpty(fsLocation0.StaticID) && fsLocation0.StaticID != "0")
                long.TryParse(fsLocation0.StaticID, out staticObjIDLocation);
              BaseObject objIDLocation;
              if(staticObjIDLocation != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjIDLocation))
                objIDLocation = (BaseObject)ClassCreator.StaticObjects[staticObjIDLocation];
              else
              {
                if(!string.IsNullOrEmpty(fsLocation0.Hash)&& fsLocation0.Hash != "0")
                  uint.TryParse(fsLocation0.Hash, out hashIDLocation);
                if(hashIDLocation != 0 && sr.Exists(hashIDLocation))
                     objIDLocation = (BaseObject)sr.Objects[hashIDLocation];
                else
                {
                  if(fsLocation0.Mode != 'P') 
                  {
                    objIDLocation = new BaseObject();
                    if(hashIDLocation != 0)
                      sr.Objects[hashIDLocation] = objIDLocation;
                    objIDLocation.Load(sr);
                  }
                  else
                    objIDLocation = null;
                }
                  }
              this.Location = objIDLocation;
            }
            else
              while(!((fsLocation0.Mode == 'E' && fsLocation0.FieldID == "31CA83388903A877") || sr.EndFile))
               fsLocation0 = sr.Read();
          }
        break;
        case "3BCBB3244E03B73C"://Object
          {
            FSItem fsObject0 = fs;
            if(fs.FieldType == "Class" && fs.ClassID == "2D8241F64EB42F67")
            {
              if(fsObject0.Mode == 'E' && fsObject0.FieldID == "3BCBB3244E03B73C")
                 continue;
              long staticObjIDObject = 0;
              uint hashIDObject = 0;
              if(!string.IsNullOrEmpty(fsObject0.StaticID) && fsObject0.StaticID != "0")
                long.TryParse(fsObject0.StaticID, out staticObjIDObject);
              BaseObject objIDObject;
              if(staticObjIDObject != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjIDObject))
                objIDObject = (BaseObject)ClassCreator.StaticObjects[staticObjIDObject];
              else
              {
                if(!string.IsNullOrEmpty(fsObject0.Hash)&& fsObject0.Hash != "0")
                  uint.TryParse(fsObject0.Hash, out hashIDObject);
                if(hashIDObject != 0 && sr.Exists(hashIDObject))
                     objIDObject = (BaseObject)sr.Objects[hashIDObject];
                else
                {
                  if(fsObject0.Mode != 'P') 
                  {
                    objIDObject = new BaseObject();
                    if(hashIDObject != 0)
                      sr.Objects[hashIDObject] = objIDObject;
                    objIDObject.Load(sr);
                  }
                  else
                    objIDObject = null;
                }
                  }
              this.Object = objIDObject;
            }
            else
              while(!((fsObject0.Mode == 'E' && fsObject0.FieldID == "3BCBB3244E03B73C") || sr.EndFile))
               fsObject0 = sr.Read();
          }
        break;
        case "67CA83585D03AA75"://Position
          {
            FSItem fsPosition0 = fs;
            if(fs.FieldType == "Class" && fs.ClassID == "3D02E32230DBA39E")
            {
              if(fsPosition0.Mode == 'E' && fsPosition0.FieldID == "67CA83585D03AA75")
                 continue;
              // Position is rebuilt from the loader by stCoordinate's constructor, replacing the
              // previous value.
              this.Position = new stCoordinate(sr);
            }
              else
                while(!((fsPosition0.Mode == 'E' && fsPosition0.FieldID == "67CA83585D03AA75") || sr.EndFile))
               fsPosition0 = sr.Read();
          }
        break;
        case "7E50BF2EBA06108B"://Reactions
          {
            FSItem fsReactions0 =  fs;
            if(!(fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "0D02F9CE60D77F42"))
            {
              while(!((fs.Mode == 'E' && fs.FieldID == "7E50BF2EBA06108B") || sr.EndFile))
               fs = sr.Read();
              continue;
            }
            fsReactions0 = sr.Read();
            int count6 = 0;
            int.TryParse(fsReactions0.Value, out count6);
            Reactions = new List<clFlavourSpeech>(new clFlavourSpeech[count6]);
            for(int i6 = 0; i6 < count6; i6++)
            {
              clFlavourSpeech obj6 = null;
              fsReactions0 = sr.Read();
              if(fsReactions0.Mode == 'E' && fsReactions0.FieldID == "7E50BF2EBA06108B")
                break;
              long staticObjI6 = 0;
              uint hashI6 = 0;
              if(!string.IsNullOrEmpty(fsReactions0.StaticID) && fsReactions0.StaticID != "0")
                long.TryParse(fsReactions0.StaticID, out staticObjI6);
              if(staticObjI6 != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjI6))
                obj6 = (clFlavourSpeech)ClassCreator.StaticObjects[staticObjI6];
              else
              {
                if(!string.IsNullOrEmpty(fsReactions0.Hash)&& fsReactions0.Hash != "0")
                  uint.TryParse(fsReactions0.Hash, out hashI6);
                if(hashI6 != 0 && sr.Exists(hashI6))
                     obj6 = (clFlavourSpeech)sr.Objects[hashI6];
                else
                {
                  if(fsReactions0.Mode != 'P') 
                  {
                    obj6 = new clFlavourSpeech();
                    if(hashI6 != 0)
                      sr.Objects[hashI6] = obj6;
                    obj6.Load(sr);
                  }
                }
                  }
              Reactions[i6] = obj6;
            }
            if(!(fsReactions0.Mode == 'E' && fsReactions0.FieldID == "7E50BF2EBA06108B"))  
            {
              while(!((fsReactions0.Mode == 'E' && fsReactions0.FieldID == "7E50BF2EBA06108B") || sr.EndFile))
               fsReactions0 = sr.Read();
            }
          }
        break;
        case "4FCBB2F9AE03B57D"://Time
          if(fs.FieldType == "Int")
          {
            if(fs.Mode == 'E' && fs.FieldID == "4FCBB2F9AE03B57D")
               continue;
            // AsInt interprets the item's Value; Time changes only when a Time item is present.
            Time = fs.AsInt();
          }
          else
          {
            while(!((fs.Mode == 'E' && fs.FieldID == "4FCBB2F9AE03B57D") || sr.EndFile))
               fs = sr.Read();
          }
        break;
        case "6FCBB2BA4A03B36F"://Type
          {
            FSItem fsType0 = fs;
            // Type and QuestEvent follow the same steps as Biome, each with its own FieldID and
            // class ID.
            if(fs.FieldType == "Class" && fs.ClassID == "59CB97279803A77D")
            {
              if(fsType0.Mode == 'E' && fsType0.FieldID == "6FCBB2BA4A03B36F")
                 continue;
              long staticObjIDType = 0;
              uint hashIDType = 0;
              if(!string.IsNullOrEmpty(fsType0.StaticID) && fsType0.StaticID != "0")
                long.TryParse(fsType0.StaticID, out staticObjIDType);
              clLogEventType objIDType;
              if(staticObjIDType != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjIDType))
                objIDType = (clLogEventType)ClassCreator.StaticObjects[staticObjIDType];
              else
              {
                if(!string.IsNullOrEmpty(fsType0.Hash)&& fsType0.Hash != "0")
                  uint.TryParse(fsType0.Hash, out hashIDType);
                if(hashIDType != 0 && sr.Exists(hashIDType))
                     objIDType = (clLogEventType)sr.Objects[hashIDType];
                else
                {
                  if(fsType0.Mode != 'P') 
                  {
                    objIDType = new clLogEventType();
                    if(hashIDType != 0)
                      sr.Objects[hashIDType] = objIDType;
                    objIDType.Load(sr);
                  }
                  else
                    objIDType = null;
                }
                  }
              this.Type = objIDType;
            }
            else
              while(!((fsType0.Mode == 'E' && fsType0.FieldID == "6FCBB2BA4A03B36F") || sr.EndFile))
               fsType0 = sr.Read();
          }
        break;
        case "7BF05865ED07DB9F"://QuestEvent
          {
            FSItem fsQuestEvent0 = fs;
            if(fs.FieldType == "Class" && fs.ClassID == "74C3268FB2F9307F")
            {
              if(fsQuestEvent0.Mode == 'E' && fsQuestEvent0.FieldID == "7BF05865ED07DB9F")
                 continue;
              long staticObjIDQuestEvent = 0;
              uint hashIDQuestEvent = 0;
              if(!string.IsNullOrEmpty(fsQuestEvent0.StaticID) && fsQuestEvent0.StaticID != "0")
                long.TryParse(fsQuestEvent0.StaticID, out staticObjIDQuestEvent);
              clQuestEventType objIDQuestEvent;
              if(staticObjIDQuestEvent != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjIDQuestEvent))
                objIDQuestEvent = (clQuestEventType)ClassCreator.StaticObjects[staticObjIDQuestEvent];
              else
              {
                if(!string.IsNullOrEmpty(fsQuestEvent0.Hash)&& fsQuestEvent0.Hash != "0")
                  uint.TryParse(fsQuestEvent0.Hash, out hashIDQuestEvent);
                if(hashIDQuestEvent != 0 && sr.Exists(hashIDQuestEvent))
                     objIDQuestEvent = (clQuestEventType)sr.Objects[hashIDQuestEvent];
                else
                {
                  if(fsQuestEvent0.Mode != 'P') 
                  {
                    objIDQuestEvent = new clQuestEventType();
                    if(hashIDQuestEvent != 0)
                      sr.Objects[hashIDQuestEvent] = objIDQuestEvent;
                    objIDQuestEvent.Load(sr);
                  }
                  else
                    objIDQuestEvent = null;
                }
                  }
              this.QuestEvent = objIDQuestEvent;
            }
            else
              while(!((fsQuestEvent0.Mode == 'E' && fsQuestEvent0.FieldID == "7BF05865ED07DB9F") || sr.EndFile))
               fsQuestEvent0 = sr.Read();
          }
        break;
      }
      }
    }

    /// <summary>
    /// Parses mod text, takes the root's "clLogEvent" object and applies it only when it has at
    /// least one field. The root is freed in finally whether or not applying throws, and any
    /// exception is rethrown to the caller.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader gsr = new GStringReader(data))
      {
      if (gsr.RootObject != null)
      {
        ReadItem ri = gsr.RootObject.ReadObject("clLogEvent");
        try
        {
          if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
          {
            LoadMod(ri);
          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
        finally
        {
          gsr.RootObject.Free();
        }
      }
      }
    }

    /// <summary>
    /// Overlays a mod onto this live event, and only keys present in sr change anything. Lists are
    /// merged by StaticObjectID: a matching element receives the nested mod, and an unmatched one
    /// is created, appended and registered in both static registries. List entries without a
    /// nonzero StaticObjectID are ignored. A single reference is switched to another registered
    /// static object when ValueID is given, or is edited in place otherwise.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;

      long staticObjectID = 0;
      ReadItem riObj = null;
      ReadItem riList = null;

      // ID changes only when the mod names it.
      if( sr.Exists("ID"))
      {
          this.ID = sr.ReadInt64("ID");
      }
      riList = sr.ReadObject("AbItems");
      if (riList != null)
      {
        foreach (KeyValuePair<string, ReadItem> ri in riList.Fields)
        {
          staticObjectID = 0;
          // Entries are keyed by StaticObjectID alone. For example, an entry with StaticObjectID
          // 40 edits the element whose Static_ObjectID is 40, or adds a new element carrying 40 if
          // none exists.
          if (ri.Value.Exists("StaticObjectID")) staticObjectID = ri.Value.ReadInt64("StaticObjectID");
          if (staticObjectID != 0)
          {
            clAbilityItem obj = null;
            // Matching assumes the existing list is non-null.
            foreach (clAbilityItem li in this.AbItems)
            {
              if (li != null && li.Static_ObjectID == staticObjectID)
              {
                obj = li;
                break;
              }
            }
            if (obj != null)
            {
              obj.LoadMod(ri.Value);
            }
            else
            {
              if( sr.Exists("AbItems"))
              {
                obj = new clAbilityItem();
                obj.LoadMod(ri.Value);
                this.AbItems.Add(obj);
                // Storing the new element under its ID in both StaticObjects and AllStaticObjects
                // makes it resolvable by later loads and by ValueID lookups.
                if (ri.Value.Exists("StaticObjectID"))
                {
                    obj.clAbilityItem_ObjectID = ri.Value.ReadInt64("StaticObjectID");
                    ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
                    ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
                }
              }
            }
          }
        }
      }
      if ( sr.Exists("Biome"))
      {
          riObj = sr.ReadObject("Biome");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              // ValueID switches the reference to an object from AllStaticObjects; a zero or
              // unknown ID leaves Biome as it was.
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Biome = (clBiomeType)ClassCreator.AllStaticObjects[staticObjectID];
            }
            else
            {
              // Without a ValueID the override is applied in place to the current object, which
              // then must be non-null.
              this.Biome.LoadMod(riObj);
            }
          }
      }
      // BlockList and Reactions are merged exactly like AbItems.
      riList = sr.ReadObject("BlockList");
      if (riList != null)
      {
        foreach (KeyValuePair<string, ReadItem> ri in riList.Fields)
        {
          staticObjectID = 0;
          if (ri.Value.Exists("StaticObjectID")) staticObjectID = ri.Value.ReadInt64("StaticObjectID");
          if (staticObjectID != 0)
          {
            clLogBlock obj = null;
            foreach (clLogBlock li in this.BlockList)
            {
              if (li != null && li.Static_ObjectID == staticObjectID)
              {
                obj = li;
                break;
              }
            }
            if (obj != null)
            {
              obj.LoadMod(ri.Value);
            }
            else
            {
              if( sr.Exists("BlockList"))
              {
                obj = new clLogBlock();
                obj.LoadMod(ri.Value);
                this.BlockList.Add(obj);
                if (ri.Value.Exists("StaticObjectID"))
                {
                    obj.clLogBlock_ObjectID = ri.Value.ReadInt64("StaticObjectID");
                    ClassCreator.StaticObjects[obj.clLogBlock_ObjectID] = obj;
                    ClassCreator.AllStaticObjects[obj.clLogBlock_ObjectID] = obj;
                }
              }
            }
          }
        }
      }
      if ( sr.Exists("Location"))
      {
          riObj = sr.ReadObject("Location");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Location = (BaseObject)ClassCreator.AllStaticObjects[staticObjectID];
            }
            else
            {
              this.Location.LoadMod(riObj);
            }
          }
      }
      if ( sr.Exists("Object"))
      {
          riObj = sr.ReadObject("Object");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Object = (BaseObject)ClassCreator.AllStaticObjects[staticObjectID];
            }
            else
            {
              this.Object.LoadMod(riObj);
            }
          }
      }
      // Position is overridden in place.
      if(sr.Exists("Position"))
      {
        this.Position.LoadMod(sr.ReadObject("Position"));
      }
      riList = sr.ReadObject("Reactions");
      if (riList != null)
      {
        foreach (KeyValuePair<string, ReadItem> ri in riList.Fields)
        {
          staticObjectID = 0;
          if (ri.Value.Exists("StaticObjectID")) staticObjectID = ri.Value.ReadInt64("StaticObjectID");
          if (staticObjectID != 0)
          {
            clFlavourSpeech obj = null;
            foreach (clFlavourSpeech li in this.Reactions)
            {
              if (li != null && li.Static_ObjectID == staticObjectID)
              {
                obj = li;
                break;
              }
            }
            if (obj != null)
            {
              obj.LoadMod(ri.Value);
            }
            else
            {
              if( sr.Exists("Reactions"))
              {
                obj = new clFlavourSpeech();
                obj.LoadMod(ri.Value);
                this.Reactions.Add(obj);
                if (ri.Value.Exists("StaticObjectID"))
                {
                    obj.clFlavourSpeech_ObjectID = ri.Value.ReadInt64("StaticObjectID");
                    ClassCreator.StaticObjects[obj.clFlavourSpeech_ObjectID] = obj;
                    ClassCreator.AllStaticObjects[obj.clFlavourSpeech_ObjectID] = obj;
                }
              }
            }
          }
        }
      }
      // Time is overwritten only when the mod names it.
      if(sr.Exists("Time"))
      {
          this.Time = sr.ReadInt32("Time");
      }
      if ( sr.Exists("Type"))
      {
          riObj = sr.ReadObject("Type");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Type = (clLogEventType)ClassCreator.AllStaticObjects[staticObjectID];
            }
            else
            {
              this.Type.LoadMod(riObj);
            }
          }
      }
      if ( sr.Exists("QuestEvent"))
      {
          riObj = sr.ReadObject("QuestEvent");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.QuestEvent = (clQuestEventType)ClassCreator.AllStaticObjects[staticObjectID];
            }
            else
            {
              this.QuestEvent.LoadMod(riObj);
            }
          }
      }
    }

    /// <summary>
    /// Same parsing and cleanup as LoadMod(string), dispatching to InitMod instead.
    /// </summary>
    public override void InitMod(string data)
    {
      using (GStringReader gsr = new GStringReader(data))
      {
      if (gsr.RootObject != null)
      {
        ReadItem ri = gsr.RootObject.ReadObject("clLogEvent");
        try
        {
          if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
          {
            InitMod(ri);
          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
        finally
        {
          gsr.RootObject.Free();
        }
      }
      }
    }

    /// <summary>
    /// A narrower pass than LoadMod. It forwards InitMod to list elements that already exist with a
    /// matching static ID and re-points single references through ValueID. It never creates
    /// elements, never edits single references in place, and leaves ID, Position and Time
    /// untouched.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;

      long staticObjectID = 0;
      ReadItem riObj = null;
      ReadItem riList = null;

      riList = sr.ReadObject("AbItems");
      if (riList != null)
      {
        foreach (KeyValuePair<string, ReadItem> ri in riList.Fields)
        {
          staticObjectID = 0;
          if (ri.Value.Exists("StaticObjectID")) staticObjectID = ri.Value.ReadInt64("StaticObjectID");
          if (staticObjectID != 0)
          {
            clAbilityItem obj = null;
            foreach (clAbilityItem li in this.AbItems)
            {
              if (li != null && li.Static_ObjectID == staticObjectID)
              {
                obj = li;
                break;
              }
            }
            if (obj != null)
            {
              obj.InitMod(ri.Value);
            }
          }
        }
      }
      if ( sr.Exists("Biome"))
      {
          riObj = sr.ReadObject("Biome");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              // As in LoadMod, a zero or unknown ValueID keeps the current reference.
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Biome = (clBiomeType)ClassCreator.AllStaticObjects[staticObjectID];
            }
          }
      }
      riList = sr.ReadObject("BlockList");
      if (riList != null)
      {
        foreach (KeyValuePair<string, ReadItem> ri in riList.Fields)
        {
          staticObjectID = 0;
          if (ri.Value.Exists("StaticObjectID")) staticObjectID = ri.Value.ReadInt64("StaticObjectID");
          if (staticObjectID != 0)
          {
            clLogBlock obj = null;
            foreach (clLogBlock li in this.BlockList)
            {
              if (li != null && li.Static_ObjectID == staticObjectID)
              {
                obj = li;
                break;
              }
            }
            if (obj != null)
            {
              obj.InitMod(ri.Value);
            }
          }
        }
      }
      if ( sr.Exists("Location"))
      {
          riObj = sr.ReadObject("Location");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Location = (BaseObject)ClassCreator.AllStaticObjects[staticObjectID];
            }
          }
      }
      if ( sr.Exists("Object"))
      {
          riObj = sr.ReadObject("Object");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Object = (BaseObject)ClassCreator.AllStaticObjects[staticObjectID];
            }
          }
      }
      riList = sr.ReadObject("Reactions");
      if (riList != null)
      {
        foreach (KeyValuePair<string, ReadItem> ri in riList.Fields)
        {
          staticObjectID = 0;
          if (ri.Value.Exists("StaticObjectID")) staticObjectID = ri.Value.ReadInt64("StaticObjectID");
          if (staticObjectID != 0)
          {
            clFlavourSpeech obj = null;
            foreach (clFlavourSpeech li in this.Reactions)
            {
              if (li != null && li.Static_ObjectID == staticObjectID)
              {
                obj = li;
                break;
              }
            }
            if (obj != null)
            {
              obj.InitMod(ri.Value);
            }
          }
        }
      }
      if ( sr.Exists("Type"))
      {
          riObj = sr.ReadObject("Type");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.Type = (clLogEventType)ClassCreator.AllStaticObjects[staticObjectID];
            }
          }
      }
      if ( sr.Exists("QuestEvent"))
      {
          riObj = sr.ReadObject("QuestEvent");
		  if(riObj != null)
          {
            if (riObj.Exists("ValueID"))
            {
              staticObjectID = riObj.ReadInt64("ValueID");
              if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
                this.QuestEvent = (clQuestEventType)ClassCreator.AllStaticObjects[staticObjectID];
            }
          }
      }
    }

    /// <summary>
    /// Produces the named-field string form. An empty tag_name falls back to the class name, and a
    /// fresh writer means every non-static object is embedded at its first occurrence.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if (tag_name == "") tag_name = "clLogEvent";
      using (GStringWriter sw = new GStringWriter())
      {
        this.Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    /// <summary>
    /// Writes a ClassID of 0, which Deserialize requires before filling fields, then ID. Each list
    /// becomes an object with Count and per-index keys such as "AbItems[2].ObjectID" or
    /// "AbItems[2].Hash"; each single reference becomes "Biome.ObjectID", or "Biome.Hash" plus an
    /// embedded object. Position and Time follow, and null references and null list elements write
    /// no key at all.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "clLogEvent";
			if(sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 0);
      sw.WriteField("ID", ID);
      if(AbItems != null)
      {
        sw.WriteObject("AbItems");
        sw.WriteField("Count", AbItems.Count);
        for(int i0 = 0; i0 < AbItems.Count; i0++)
        {
          // AbItems
          if(AbItems[i0] != null)
          {
            if(AbItems[i0].clAbilityItem_ObjectID != 0)
            {
              sw.WriteField("AbItems[" + i0 + "].ObjectID", AbItems[i0].clAbilityItem_ObjectID);
            }
            else
            {
              // The hash key is written every time, but the body only the first time; Deserialize
              // resolves later occurrences through its StringReader cache.
              sw.WriteField("AbItems[" + i0 + "].Hash", AbItems[i0].GetHashCode());
              if( !sw.ObjSet.Contains(AbItems[i0].GetHashCode() ) )
              {
                AbItems[i0].Serialize(sw, "AbItems[" + i0 + "]");
                sw.ObjSet.Add(AbItems[i0].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("AbItems");
      }
      if(Biome != null)
      {
        if(Biome.clBiomeType_ObjectID != 0)
        {
          sw.WriteField("Biome.ObjectID", Biome.clBiomeType_ObjectID);
        }
        else
        {
          sw.WriteField("Biome.Hash", Biome.GetHashCode());
          if( !sw.ObjSet.Contains(Biome.GetHashCode() ) )
          {
            Biome.Serialize(sw, "Biome");
            sw.ObjSet.Add(Biome.GetHashCode());
          }
        }
      }
      if(BlockList != null)
      {
        sw.WriteObject("BlockList");
        sw.WriteField("Count", BlockList.Count);
        for(int i2 = 0; i2 < BlockList.Count; i2++)
        {
          // BlockList
          if(BlockList[i2] != null)
          {
            if(BlockList[i2].clLogBlock_ObjectID != 0)
            {
              sw.WriteField("BlockList[" + i2 + "].ObjectID", BlockList[i2].clLogBlock_ObjectID);
            }
            else
            {
              sw.WriteField("BlockList[" + i2 + "].Hash", BlockList[i2].GetHashCode());
              if( !sw.ObjSet.Contains(BlockList[i2].GetHashCode() ) )
              {
                BlockList[i2].Serialize(sw, "BlockList[" + i2 + "]");
                sw.ObjSet.Add(BlockList[i2].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("BlockList");
      }
      if(Location != null)
      {
        if(Location.Static_ObjectID != 0)
        {
          sw.WriteField("Location.ObjectID", Location.Static_ObjectID);
        }
        else
        {
          sw.WriteField("Location.Hash", Location.GetHashCode());
          if( !sw.ObjSet.Contains(Location.GetHashCode() ) )
          {
            Location.Serialize(sw, "Location");
            sw.ObjSet.Add(Location.GetHashCode());
          }
        }
      }
      if(Object != null)
      {
        if(Object.Static_ObjectID != 0)
        {
          sw.WriteField("Object.ObjectID", Object.Static_ObjectID);
        }
        else
        {
          sw.WriteField("Object.Hash", Object.GetHashCode());
          if( !sw.ObjSet.Contains(Object.GetHashCode() ) )
          {
            Object.Serialize(sw, "Object");
            sw.ObjSet.Add(Object.GetHashCode());
          }
        }
      }
      // Position is always serialized, under the fixed key "Position".
      Position.Serialize(sw, "Position");
      if(Reactions != null)
      {
        sw.WriteObject("Reactions");
        sw.WriteField("Count", Reactions.Count);
        for(int i6 = 0; i6 < Reactions.Count; i6++)
        {
          // Reactions
          if(Reactions[i6] != null)
          {
            if(Reactions[i6].clFlavourSpeech_ObjectID != 0)
            {
              sw.WriteField("Reactions[" + i6 + "].ObjectID", Reactions[i6].clFlavourSpeech_ObjectID);
            }
            else
            {
              sw.WriteField("Reactions[" + i6 + "].Hash", Reactions[i6].GetHashCode());
              if( !sw.ObjSet.Contains(Reactions[i6].GetHashCode() ) )
              {
                Reactions[i6].Serialize(sw, "Reactions[" + i6 + "]");
                sw.ObjSet.Add(Reactions[i6].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Reactions");
      }
      // Time is written unconditionally here, unlike Save.
      sw.WriteField("Time", Time);
      if(Type != null)
      {
        if(Type.clLogEventType_ObjectID != 0)
        {
          sw.WriteField("Type.ObjectID", Type.clLogEventType_ObjectID);
        }
        else
        {
          sw.WriteField("Type.Hash", Type.GetHashCode());
          if( !sw.ObjSet.Contains(Type.GetHashCode() ) )
          {
            Type.Serialize(sw, "Type");
            sw.ObjSet.Add(Type.GetHashCode());
          }
        }
      }
      if(QuestEvent != null)
      {
        if(QuestEvent.clQuestEventType_ObjectID != 0)
        {
          sw.WriteField("QuestEvent.ObjectID", QuestEvent.clQuestEventType_ObjectID);
        }
        else
        {
          sw.WriteField("QuestEvent.Hash", QuestEvent.GetHashCode());
          if( !sw.ObjSet.Contains(QuestEvent.GetHashCode() ) )
          {
            QuestEvent.Serialize(sw, "QuestEvent");
            sw.ObjSet.Add(QuestEvent.GetHashCode());
          }
        }
      }
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Parses data and reads the object under tag_name, returning null when there is no root or the
    /// object has no fields. A new event is returned for any ClassID, but its fields are filled
    /// only when ClassID reads 0, the value Serialize writes. isStatic is passed through to nested
    /// objects.
    /// </summary>
    public static clLogEvent Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "clLogEvent";
      using (GStringReader gsr = new GStringReader(data))
      {
        if (gsr.RootObject != null)
        {
          ReadItem ri = gsr.RootObject.ReadObject(tag_name);
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              clLogEvent res = new clLogEvent();
              long classID = ri.ReadInt64("ClassID");
              if (classID == 0)
                res.Deserialize(ri, isStatic);
              return res;
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            gsr.RootObject.Free();
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Resets every reference to null and every list to a new empty list first, so fields absent
    /// from sr end up empty rather than keeping old values; ID and Time are not reset but are read
    /// in every case. With isStatic and a StaticObjectID key, the event records its static ID and
    /// registers itself in AllStaticObjects, unless that ID is already registered.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      this.AbItems = new List<clAbilityItem>();
      this.Biome = null;
      this.BlockList = new List<clLogBlock>();
      this.Location = null;
      this.Object = null;
      this.Position = new stCoordinate();
      this.Reactions = new List<clFlavourSpeech>();
      this.Type = null;
      this.QuestEvent = null;
      if (sr != null)
      {
        int num0 = 0;
        long num1 = 0;
        ReadItem ri = null;

        if (sr.Exists("StaticObjectID") & isStatic)
        {
          this.clLogEvent_ObjectID = sr.ReadInt64("StaticObjectID");
          if (this.clLogEvent_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLogEvent_ObjectID))
            ClassCreator.AllStaticObjects[this.clLogEvent_ObjectID] = this;
        }

        this.ID = sr.ReadInt64("ID");
        ri = sr.ReadObject("AbItems");
        if(ri != null)
        {
        //List<T>
          int count0 = ri.ReadInt32("Count");
          // The list is pre-sized from Count, so an index with neither an ObjectID key nor a Hash
          // or body key stays null; this is how null elements, which Serialize writes as no key,
          // come back.
          this.AbItems = new List<clAbilityItem>(new clAbilityItem[count0]);
          for(int i0 = 0; i0 < count0; i0++)
          {
            if(ri.Exists("AbItems[" + i0 + "].ObjectID"))
            {
              num1 = ri.ReadInt64("AbItems[" + i0 + "].ObjectID");
              // A static ID not present in StaticObjects leaves the slot null rather than creating
              // an object.
              if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
                this.AbItems[i0] = (clAbilityItem)ClassCreator.StaticObjects[num1];
            }
            else
            if(ri.Exists("AbItems[" + i0 + "]" ) || ri.Exists( "AbItems[" + i0 + "].Hash"))
            {
              // For example, a hash of 915 already cached in StringReader yields the shared
              // instance; otherwise a new item is built from the "AbItems[i]" sub-object and
              // cached under 915 after its body is read.
              num0 = ri.ReadInt32("AbItems[" + i0 + "].Hash");
              if(num0 != 0 && ri.StringReader.Exists(num0))
              {
                AbItems[i0] = (clAbilityItem)ri.StringReader.Objects[num0];
              }
              else
              {
                AbItems[i0] = new clAbilityItem();
                ReadItem subRi = ri.ReadObject("AbItems[" + i0 + "]");
                AbItems[i0].Deserialize(subRi, isStatic);
                if (num0 != 0) ri.StringReader.Objects[num0] = AbItems[i0];
              }
            }
          }
        }
        if(sr.Exists("Biome.ObjectID"))
        {
          // Static single references resolve only through StaticObjects; an unregistered ID leaves
          // Biome null from the reset above.
          num1 = sr.ReadInt64("Biome.ObjectID");
          if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
            this.Biome = (clBiomeType)ClassCreator.StaticObjects[num1];
        }
        else
        if(sr.Exists("Biome") || sr.Exists("Biome.Hash"))
        {
          num0 = sr.ReadInt32("Biome.Hash");
          if(num0 != 0 && sr.StringReader.Exists(num0))
          {
            this.Biome = (clBiomeType)sr.StringReader.Objects[num0];
          }
          else
          {
            this.Biome = new clBiomeType();
            ReadItem subRiBiome = sr.ReadObject("Biome");
            this.Biome.Deserialize(subRiBiome, isStatic);
            // The cache entry lets later fields, of this object or others, that carry the same
            // hash share this instance.
            if (num0 != 0) sr.StringReader.Objects[num0] = this.Biome;
          }
        }
        ri = sr.ReadObject("BlockList");
        if(ri != null)
        {
        //List<T>
          int count2 = ri.ReadInt32("Count");
          // BlockList and Reactions are rebuilt the same way as AbItems.
          this.BlockList = new List<clLogBlock>(new clLogBlock[count2]);
          for(int i2 = 0; i2 < count2; i2++)
          {
            if(ri.Exists("BlockList[" + i2 + "].ObjectID"))
            {
              num1 = ri.ReadInt64("BlockList[" + i2 + "].ObjectID");
              if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
                this.BlockList[i2] = (clLogBlock)ClassCreator.StaticObjects[num1];
            }
            else
            if(ri.Exists("BlockList[" + i2 + "]" ) || ri.Exists( "BlockList[" + i2 + "].Hash"))
            {
              num0 = ri.ReadInt32("BlockList[" + i2 + "].Hash");
              if(num0 != 0 && ri.StringReader.Exists(num0))
              {
                BlockList[i2] = (clLogBlock)ri.StringReader.Objects[num0];
              }
              else
              {
                BlockList[i2] = new clLogBlock();
                ReadItem subRi = ri.ReadObject("BlockList[" + i2 + "]");
                BlockList[i2].Deserialize(subRi, isStatic);
                if (num0 != 0) ri.StringReader.Objects[num0] = BlockList[i2];
              }
            }
          }
        }
        if(sr.Exists("Location.ObjectID"))
        {
          num1 = sr.ReadInt64("Location.ObjectID");
          if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
            this.Location = (BaseObject)ClassCreator.StaticObjects[num1];
        }
        else
        if(sr.Exists("Location") || sr.Exists("Location.Hash"))
        {
          num0 = sr.ReadInt32("Location.Hash");
          if(num0 != 0 && sr.StringReader.Exists(num0))
          {
            this.Location = (BaseObject)sr.StringReader.Objects[num0];
          }
          else
          {
            this.Location = new BaseObject();
            ReadItem subRiLocation = sr.ReadObject("Location");
            this.Location.Deserialize(subRiLocation, isStatic);
            if (num0 != 0) sr.StringReader.Objects[num0] = this.Location;
          }
        }
        if(sr.Exists("Object.ObjectID"))
        {
          num1 = sr.ReadInt64("Object.ObjectID");
          if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
            this.Object = (BaseObject)ClassCreator.StaticObjects[num1];
        }
        else
        if(sr.Exists("Object") || sr.Exists("Object.Hash"))
        {
          num0 = sr.ReadInt32("Object.Hash");
          if(num0 != 0 && sr.StringReader.Exists(num0))
          {
            this.Object = (BaseObject)sr.StringReader.Objects[num0];
          }
          else
          {
            this.Object = new BaseObject();
            ReadItem subRiObject = sr.ReadObject("Object");
            this.Object.Deserialize(subRiObject, isStatic);
            if (num0 != 0) sr.StringReader.Objects[num0] = this.Object;
          }
        }
        if(sr.Exists("Position"))
        {
          // Position is rebuilt only when present; otherwise it keeps the new empty coordinate set
          // at the start.
          this.Position = new stCoordinate(sr.ReadObject("Position" ), false);
        }
        ri = sr.ReadObject("Reactions");
        if(ri != null)
        {
        //List<T>
          int count6 = ri.ReadInt32("Count");
          this.Reactions = new List<clFlavourSpeech>(new clFlavourSpeech[count6]);
          for(int i6 = 0; i6 < count6; i6++)
          {
            if(ri.Exists("Reactions[" + i6 + "].ObjectID"))
            {
              num1 = ri.ReadInt64("Reactions[" + i6 + "].ObjectID");
              if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
                this.Reactions[i6] = (clFlavourSpeech)ClassCreator.StaticObjects[num1];
            }
            else
            if(ri.Exists("Reactions[" + i6 + "]" ) || ri.Exists( "Reactions[" + i6 + "].Hash"))
            {
              num0 = ri.ReadInt32("Reactions[" + i6 + "].Hash");
              if(num0 != 0 && ri.StringReader.Exists(num0))
              {
                Reactions[i6] = (clFlavourSpeech)ri.StringReader.Objects[num0];
              }
              else
              {
                Reactions[i6] = new clFlavourSpeech();
                ReadItem subRi = ri.ReadObject("Reactions[" + i6 + "]");
                Reactions[i6].Deserialize(subRi, isStatic);
                if (num0 != 0) ri.StringReader.Objects[num0] = Reactions[i6];
              }
            }
          }
        }
        this.Time = sr.ReadInt32("Time");
        if(sr.Exists("Type.ObjectID"))
        {
          num1 = sr.ReadInt64("Type.ObjectID");
          if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
            this.Type = (clLogEventType)ClassCreator.StaticObjects[num1];
        }
        else
        if(sr.Exists("Type") || sr.Exists("Type.Hash"))
        {
          num0 = sr.ReadInt32("Type.Hash");
          if(num0 != 0 && sr.StringReader.Exists(num0))
          {
            this.Type = (clLogEventType)sr.StringReader.Objects[num0];
          }
          else
          {
            this.Type = new clLogEventType();
            ReadItem subRiType = sr.ReadObject("Type");
            this.Type.Deserialize(subRiType, isStatic);
            if (num0 != 0) sr.StringReader.Objects[num0] = this.Type;
          }
        }
        if(sr.Exists("QuestEvent.ObjectID"))
        {
          num1 = sr.ReadInt64("QuestEvent.ObjectID");
          if(num1 != 0 && ClassCreator.StaticObjects.ContainsKey(num1))
            this.QuestEvent = (clQuestEventType)ClassCreator.StaticObjects[num1];
        }
        else
        if(sr.Exists("QuestEvent") || sr.Exists("QuestEvent.Hash"))
        {
          num0 = sr.ReadInt32("QuestEvent.Hash");
          if(num0 != 0 && sr.StringReader.Exists(num0))
          {
            this.QuestEvent = (clQuestEventType)sr.StringReader.Objects[num0];
          }
          else
          {
            this.QuestEvent = new clQuestEventType();
            ReadItem subRiQuestEvent = sr.ReadObject("QuestEvent");
            this.QuestEvent.Deserialize(subRiQuestEvent, isStatic);
            if (num0 != 0) sr.StringReader.Objects[num0] = this.QuestEvent;
          }
        }
      }
    }
    public clLogEvent FilterByBlockType()
    {
        clLogEvent newLogEvent = new clLogEvent();

        return null;
    }
    /// <summary>
    /// Returns the highest Priority among the event's Type and the Types of its blocks. For
    /// example, a Type priority of 2 with blocks at 1, 5 and 3 gives 5. Type, BlockList, every
    /// block and every block's Type must be non-null, because none of them is checked.
    /// </summary>
    public int GetPriority()
    {
        int priority = this.Type.Priority;
        foreach (clLogBlock block in this.BlockList)
        {
            if (block.Type.Priority > priority)
            {
                priority = block.Type.Priority;
            }
        }
        return priority;
    }
    /// <summary>
    /// Makes a shallow new event. Type, Object, QuestEvent, Location, Biome, Position, Time and the
    /// Reactions list instance are copied by assignment, BlockList starts as a new empty list, and
    /// AbItems, ID and the static ID are not copied. The parameterless constructor runs first, so
    /// OnObjectCreated sees the event before these assignments.
    /// </summary>
    public clLogEvent CloneEvent()
    {
        return new clLogEvent()
        {
            Type = this.Type,
            Object = this.Object,
            QuestEvent = this.QuestEvent,
            Location = this.Location,
            Time = this.Time,
            Biome = this.Biome,
            Position = this.Position,
            Reactions = this.Reactions
        };
    }
  }
}
