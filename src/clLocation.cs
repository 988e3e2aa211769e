/*
 * Models one map location (position, type, biome, dweller, resource, nested and satellite
 * locations, loot), answers game queries about it, and moves its object graph through several
 * storage forms. These are a compact binary stream, a VersionSafe binary stream with tagged,
 * skippable fields, the item stream of Save and Load, the tagged string of Serialize and
 * Deserialize, and mod data applied by LoadMod and InitMod. Each writer emits a referenced object
 * that has a static ID as that ID alone, and a shared object in full only once. The compact reader
 * must consume fields in exactly the writer's order, while the other readers find fields by key.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
  /// <summary>
  /// ID and AbItems, which every serializer below reads and writes, are not declared in this class
  /// and come through BaseObject. A location refers to other objects in two ways. Objects with a
  /// nonzero static ID are shared game data and are only ever referenced. The rest are duplicated
  /// by the copy constructor and written in full once per serialization pass.
  /// </summary>
  public class clLocation : BaseObject, ISerializeBin
  {
    /// <summary>
    /// Static hook run by the parameterless constructor. It fires for every location built through
    /// new clLocation(), which includes DeserializeObject, DeserializeObjectVersionSafe,
    /// Deserialize, and nested locations created by Load and LoadMod. The copy constructor does not
    /// chain to that constructor, so copies and Clone results never raise it. Being static, one
    /// handler serves all instances; null means no hook.
    /// </summary>
    public static Action<clLocation> OnObjectCreated = null;

    /// <summary>
    /// Nonzero means the location is shared game data. Every writer below then stores only this
    /// number for a reference to it, and readers resolve it through ClassCreator.StaticObjects.
    /// Deserialize sets it when called with isStatic, and LoadMod sets it on locations it appends
    /// to InnerLocations or Satellites.
    /// </summary>
    public long clLocation_ObjectID; // only for static Objects

    public override string EditorObjectName {get;set;}
    /// <summary>
    /// Base-class hook the serializers use to tell a static object from one written in full. For a
    /// location it is simply clLocation_ObjectID, so a zero here makes the binary writers emit the
    /// whole body.
    /// </summary>
    public override long Static_ObjectID { get { return this.clLocation_ObjectID; } }
    /// <summary>
    /// Null marks the location as broken (see IsBroken). GetKnowledge, GetLocationID and
    /// GetStudentPossibility all branch on which GameData.LocationTypes_Obj entry this is.
    /// </summary>
    public clLocationType LocationType = null;
    public int X = 0;
    public int Y = 0;
    public int Level = 0;
    /// <summary>
    /// Starts empty rather than null. Save and CalcMaxSize treat an empty name as the default and
    /// omit it, while ToString substitutes its placeholder text only for null.
    /// </summary>
    public string Name = "";
    public clRoom Room = null;
    public int Radius = 0;
    public int Time = 0;
    public clResource Resource = null;
    /// <summary>
    /// Backing field for Visibility. Assigning it directly would bypass the change notification;
    /// only the property reads or writes it.
    /// </summary>
    private eVisibility f_Visibility = eVisibility.Hidden;
    public eVisibility Visibility
    {
      get { return f_Visibility; }
      // Raises OnVisibilityChanged on every assignment, even when the new value equals the old
      // one, passing the location, then the old value, then the new one. Clear, CopyFrom and the
      // readers assign through this property, so they notify a handler already attached to the
      // object being filled.
      set
      {
        eVisibility oldVal = f_Visibility;
        f_Visibility = value;
        if (OnVisibilityChanged!=null)
          OnVisibilityChanged(this, oldVal, value);          
      }
    }
    /// <summary>
    /// Entries may be null, and the list itself becomes null when a reader finds a null marker. The
    /// copy constructor duplicates non-static entries with this same constructor, while CopyFrom
    /// shares the list instance.
    /// </summary>
    public List<clLocation> InnerLocations = new List<clLocation>();
    /// <summary>
    /// A plain reference to the enclosing location. Nothing in this class keeps it in step with the
    /// parent's InnerLocations, and every serializer walks it like any other reference.
    /// </summary>
    public clLocation InnerOf = null;
    public int BiomeNum = 0;
    public clBiomeType BiomeType = null;
    public clDweller Dweller = null;
    /// <summary>
    /// Handled exactly like InnerLocations by copying, clearing and every serializer.
    /// </summary>
    public List<clLocation> Satellites = new List<clLocation>();
    /// <summary>
    /// Static items are shared by the copy constructor and the rest are duplicated with clItem's
    /// copy constructor.
    /// </summary>
    public List<clItem> Loot = new List<clItem>();
    public int Energy = 0;
    /// <summary>
    /// Per-instance handler for Visibility changes. Neither CopyFrom nor the copy constructor
    /// copies it, and no serializer writes it, so a copy or a freshly read location starts with no
    /// handler.
    /// </summary>
    public DCBAction<clLocation, eVisibility, eVisibility> OnVisibilityChanged;

    /// <summary>
    /// A location is broken exactly when it has no LocationType. GetKnowledge reads
    /// LocationType.QuestTypes with no null check, so a caller must rule out a broken location
    /// before asking for its knowledge.
    /// </summary>
    public bool IsBroken()
    {
      return LocationType == null;
    }

    /// <summary>
    /// Builds name -- type -- biome, dropping a part whose object is null and putting a placeholder
    /// in for a null Name. For example, a location named Ford with a type but no biome yields Ford,
    /// then " -- ", then the type's own ToString text.
    /// </summary>
    public override string ToString()
    {
      string retVal =  Name != null ? Name : "*No location name*";
      if (LocationType != null)
        retVal += " -- " + LocationType.ToString();
      if (BiomeType != null)
        retVal += " -- " + BiomeType.ToString();
      return retVal;
    }

    /// <summary>
    /// Runs four checks in turn, each later match overwriting the earlier result. First comes a
    /// deposit's resource item, then an areal or dwelling location's creature. For ritual types
    /// only, the spell tied to EnergyStash follows, and after it the spell tied to EnergyIncome. So
    /// a ritual type with both abilities returns the EnergyIncome spell's knowledge, and null is
    /// returned when nothing matches.
    /// </summary>
    public clKnowledgeType GetKnowledge()
    {
      clKnowledgeType retKnow = null;

      // A deposit with no Resource falls through with null, unless a ritual check below sets a
      // value.
      if (LocationType == GameData.LocationTypes_Obj.Deposit && Resource != null)
      {
        retKnow = Resource.Item.Knowledge;
      }

      // Areal and Dwelling locations teach the knowledge of the creature living there, when there
      // is one.
      if ((LocationType == GameData.LocationTypes_Obj.Areal || LocationType == GameData.LocationTypes_Obj.Dwelling) && Dweller != null)
      {
        retKnow = Dweller.Creature.Knowledge;
      }

      if (LocationType.QuestTypes.Contains(GameData.QuestTypes_Obj.Ritual))
      {
        // Takes the first spell in GameData.Spells order that has a positive cast time and carries
        // EnergyStash. The order of that list therefore decides the result when several spells
        // qualify. If none qualifies, retKnow keeps whatever the earlier checks set.
        if (LocationType.GetAbility(GameData.Abilities_Obj.EnergyStash) != null)
        {
          foreach (var spell in GameData.Spells)
          {
            if (spell.CastTime > 0 && spell.GetAbility(GameData.Abilities_Obj.EnergyStash) != null)
            {
              retKnow = spell.Knowledge;
              break;
            }
          }
        }

        // Runs after the EnergyStash search, so for a type with both abilities a matching income
        // spell replaces the stash spell's knowledge.
        if (LocationType.GetAbility(GameData.Abilities_Obj.EnergyIncome) != null)
        {
          foreach (var spell in GameData.Spells)
          {
            if (spell.CastTime > 0 && spell.GetAbility(GameData.Abilities_Obj.EnergyIncome) != null)
            {
              retKnow = spell.Knowledge;
              break;
            }
          }
        }
      }

      return retKnow;
    }

    /// <summary>
    /// Returns 0 when no place-time origin allows this location type. Otherwise it returns a score
    /// from human population and distance, never below 10 once computed. Worked example: a human
    /// dwelling with Population 400 gives 100 + 400 = 500, then 100 + 500 / 50 = 110. With a
    /// DistantMap value of 200 the divisor is 100 + 200 / 20 = 110, and 110 * 100 / 110 = 100. All
    /// divisions are integer divisions.
    /// </summary>
    public int GetStudentPossibility()
    {
      int retVal = 100;
      bool allowedLocation = false;
      // Only origins whose Time is eOriginTime.Place count. The first match is enough, so the
      // order of GameData.Origins does not matter.
      foreach (var or in GameData.Origins)
      {
        if (or.Time == eOriginTime.Place &&
            or.AllowedLocations.Contains(LocationType))
        {
          allowedLocation = true;
          break;
        }
      }

      // No matching origin means no student can come from here, whatever the population.
      if (!allowedLocation)
      {
        return 0;
      }

      // Only a Human dweller's population raises the score; any other dweller, or none, leaves the
      // base of 100.
      if (Dweller != null && Dweller.Creature == GameData.Creatures_Obj.Human)
      {
        retVal += Dweller.Population;
      }

      // The base is 100, so this branch is skipped only when a human population of -100 or less
      // brings the sum to zero or below. In that case that value is returned as is.
      if (retVal > 0)
      {
        // Population enters at one fiftieth. Without dwellers this gives 100 + 100 / 50 = 102, and
        // each further 50 people adds one point.
        retVal = 100+retVal/50;

        int dist = 100;
        // Distance cost read at this location's coordinates, so X and Y must be valid indexes into
        // DistantMap. Every 20 units of distance add one percent to the divisor.
        dist += SM.Map.DistantMap[X][Y] / 20;

        // Divides the score by dist as a percentage: a divisor of 100 leaves it unchanged, and 200
        // halves it. Multiplying before dividing keeps the integer result from losing the fraction
        // early.
        retVal = (retVal * 100) / dist;

        // Floor for far locations. With no dwellers (score 102) and a DistantMap value of 20000,
        // dist is 1100 and 102 * 100 / 1100 = 9, which is raised to 10.
        if (retVal < 10)
        {
          retVal = 10;
        }
      }

      return retVal;
    }

    /// <summary>
    /// The Contains test makes the call do nothing for a location not in the global map list.
    /// References to this location from other locations (InnerOf, InnerLocations, Satellites) are
    /// not touched.
    /// </summary>
    public void Remove()
    {
      if (SM.Map.Locations.Contains(this))
      {
        SM.Map.Locations.Remove(this);
      }
    }

    /// <summary>
    /// Returns the ID of the most specific type: the biome type for Biome locations, the dweller's
    /// creature for Dwelling locations, and the location type otherwise. A missing biome type or
    /// dweller yields 0 rather than the location type's ID. A broken location also yields 0.
    /// </summary>
    public long GetLocationID()
    {
      if (LocationType == GameData.LocationTypes_Obj.Biome)
      {
        return BiomeType != null ? BiomeType.ID : 0;
      }
      if (LocationType == GameData.LocationTypes_Obj.Dwelling)
      {
        return Dweller != null ? Dweller.Creature.ID : 0;
      }
      return LocationType != null ? LocationType.ID : 0;
    }
    // ----- ANCHOR  Methods ----------------------------

    private void AddRes(clResource Res, List<clResource> ResList)
    {
      // Merges Res into ResList by item. If an entry already has the same Item, Res's MaxDeposit
      // is added to it and its deposit is changed by Res.Deposit. Otherwise a new clResource with
      // Res's item, MaxDeposit and deposit is appended. Res itself is never stored, and only the
      // first matching entry is updated. Example: merging MaxDeposit 30 into an entry holding 50
      // leaves 80.
      bool Added = true;
      foreach (clResource Item in ResList)
      {
        if (Res.Item == Item.Item)
        {
          Added = false;
          Item.MaxDeposit += Res.MaxDeposit;
          Item.ChangeDeposit(Res.Deposit);
          break;
        }
      }
      if (Added)
      {
        clResource rs = new clResource();
        rs.Item = Res.Item;
        rs.MaxDeposit = Res.MaxDeposit;
        rs.ChangeDeposit(Res.Deposit);
        ResList.Add(rs);
      }
    }
   

    /// <summary>
    /// Field initializers have already run when this body executes. An OnObjectCreated handler
    /// therefore sees a location with default values and empty InnerLocations, Satellites and Loot
    /// lists, before any reader fills it.
    /// </summary>
    public clLocation()                                         // Default Constructor
    {
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }

    /// <summary>
    /// Appends the objects this location refers to: first whatever the base class adds, then
    /// LocationType, BiomeType and Dweller when they are non-null. Each of those is followed by its
    /// own fields when goInDeep is true. The base call does not pass goInDeep, so the base part
    /// stays shallow. Room, Resource and the location lists are not included.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetFieldList(list);
      if (LocationType != null)
      {
        list.Add(LocationType);
        if (goInDeep)
          LocationType.GetFieldList(list, goInDeep);
      }
      if (BiomeType != null)
      {
        list.Add(BiomeType);
        if (goInDeep)
          BiomeType.GetFieldList(list, goInDeep);
      }
      if (Dweller != null)
      {
        list.Add(Dweller);
        if (goInDeep)
          Dweller.GetFieldList(list, goInDeep);
      }
    }

    /// <summary>
    /// Adds nothing of its own; the base class decides which ability fields are listed, with
    /// goInDeep passed through.
    /// </summary>
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~clLocation()
    {
    }

    /// <summary>
    /// Shallow copy of every stored field, ID included, from obj into this object; a null obj
    /// leaves this object unchanged. Referenced objects and all four lists are shared, not
    /// duplicated, and the change handler is not copied. The copy constructor works differently: it
    /// gives the copy a new ID and duplicates non-static parts.
    /// </summary>
    public void CopyFrom(clLocation obj)
    {
      if (obj == null) return;
      
      // Copying ID means two live objects now carry the same ID.
      this.ID = obj.ID;
      this.AbItems = obj.AbItems;
      this.LocationType = obj.LocationType;
      this.X = obj.X;
      this.Y = obj.Y;
      this.Level = obj.Level;
      this.Name = obj.Name;
      this.Room = obj.Room;
      this.Radius = obj.Radius;
      this.Time = obj.Time;
      this.Resource = obj.Resource;
      // Goes through the property, so a handler attached to this object is told of the assignment
      // even when the value is unchanged.
      this.Visibility = obj.Visibility;
      // After this line both objects hold the same list instance, so adding to or clearing
      // InnerLocations on either changes the other. The same holds for AbItems, Satellites and
      // Loot.
      this.InnerLocations = obj.InnerLocations;
      this.InnerOf = obj.InnerOf;
      this.BiomeNum = obj.BiomeNum;
      this.BiomeType = obj.BiomeType;
      this.Dweller = obj.Dweller;
      this.Satellites = obj.Satellites;
      this.Loot = obj.Loot;
      this.Energy = obj.Energy;
      
    }
    /// <summary>
    /// Copy constructor used by Clone. For every reference and list entry, an object whose
    /// Static_ObjectID is a key of ClassCreator.StaticObjects is shared, and any other object is
    /// duplicated with its own copy constructor. Nulls stay null, including null list entries.
    /// LocationType and BiomeType are shared either way. The copy gets a fresh ID and no change
    /// handler. With a null obj it returns at once, leaving field defaults and the ID as the base
    /// class set them.
    /// </summary>
    public clLocation(clLocation obj)                                         // Copy Constructor
    {
      if (obj == null) return;
      // A copy never shares obj's ID; Uin.NewUIN supplies a new one.
      ID = Uin.NewUIN;

      // A null list stays null and an empty list becomes a new empty list, so the copy never
      // shares a list instance with obj.
      if (obj.AbItems != null)
      {
        this.AbItems = new List<clAbilityItem>();
        for (int n1 = 0; n1 < obj.AbItems.Count; n1++)
        {
          if (obj.AbItems[n1] != null)
          {
            // The static test here is membership of the object's ID in ClassCreator.StaticObjects.
            if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[n1].Static_ObjectID))
            {
              this.AbItems.Add(obj.AbItems[n1]);
            }
            else
            {
              this.AbItems.Add(new clAbilityItem(obj.AbItems[n1]));
            }
          }
          else
            this.AbItems.Add(null);
        }
      }
      else
        this.AbItems = null;
      
      if (obj.LocationType != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.LocationType.Static_ObjectID))
        {
          this.LocationType = obj.LocationType;
        }
        else
        {
          this.LocationType = obj.LocationType;
        }
      }
      else
        this.LocationType = null;
      
      
      this.X = obj.X;
      this.Y = obj.Y;
      this.Level = obj.Level;
      this.Name = obj.Name;
      
      if (obj.Room != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Room.Static_ObjectID))
        {
          this.Room = obj.Room;
        }
        else
        {
          // A non-static room gets its own copy through clRoom's copy constructor.
          this.Room = new clRoom(obj.Room);
        }
      }
      else
        this.Room = null;
      
      
      this.Radius = obj.Radius;
      this.Time = obj.Time;
      
      if (obj.Resource != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Resource.Static_ObjectID))
        {
          this.Resource = obj.Resource;
        }
        else
        {
          this.Resource = new clResource(obj.Resource);
        }
      }
      else
        this.Resource = null;
      
      // Assigned through the property, but the new object has no handler yet, so nothing is
      // notified.
      this.Visibility = obj.Visibility;
      if (obj.InnerLocations != null)
      {
        this.InnerLocations = new List<clLocation>();
        for (int n1 = 0; n1 < obj.InnerLocations.Count; n1++)
        {
          if (obj.InnerLocations[n1] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.InnerLocations[n1].Static_ObjectID))
            {
              this.InnerLocations.Add(obj.InnerLocations[n1]);
            }
            else
            {
              // Non-static inner locations are copied with this same constructor, which copies
              // their own lists and InnerOf in turn.
              this.InnerLocations.Add(new clLocation(obj.InnerLocations[n1]));
            }
          }
          else
            this.InnerLocations.Add(null);
        }
      }
      else
        this.InnerLocations = null;
      
      if (obj.InnerOf != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.InnerOf.Static_ObjectID))
        {
          this.InnerOf = obj.InnerOf;
        }
        else
        {
          // A non-static InnerOf is duplicated too, so the copy's enclosing location is a separate
          // object from obj's.
          this.InnerOf = new clLocation(obj.InnerOf);
        }
      }
      else
        this.InnerOf = null;
      
      
      this.BiomeNum = obj.BiomeNum;
      if (obj.BiomeType != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.BiomeType.Static_ObjectID))
        {
          this.BiomeType = obj.BiomeType;
        }
        else
        {
          this.BiomeType = obj.BiomeType;
        }
      }
      else
        this.BiomeType = null;
      
      if (obj.Dweller != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Dweller.Static_ObjectID))
        {
          this.Dweller = obj.Dweller;
        }
        else
        {
          // A non-static dweller is duplicated with clDweller's copy constructor.
          this.Dweller = new clDweller(obj.Dweller);
        }
      }
      else
        this.Dweller = null;
      
      if (obj.Satellites != null)
      {
        this.Satellites = new List<clLocation>();
        for (int n1 = 0; n1 < obj.Satellites.Count; n1++)
        {
          if (obj.Satellites[n1] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Satellites[n1].Static_ObjectID))
            {
              this.Satellites.Add(obj.Satellites[n1]);
            }
            else
            {
              this.Satellites.Add(new clLocation(obj.Satellites[n1]));
            }
          }
          else
            this.Satellites.Add(null);
        }
      }
      else
        this.Satellites = null;
      
      if (obj.Loot != null)
      {
        this.Loot = new List<clItem>();
        for (int n1 = 0; n1 < obj.Loot.Count; n1++)
        {
          if (obj.Loot[n1] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Loot[n1].Static_ObjectID))
            {
              this.Loot.Add(obj.Loot[n1]);
            }
            else
            {
              this.Loot.Add(new clItem(obj.Loot[n1]));
            }
          }
          else
            this.Loot.Add(null);
        }
      }
      else
        this.Loot = null;
      
      this.Energy = obj.Energy;
      
    }

    /// <summary>
    /// Resets every field to its default and then calls base.Clear(). LocationType, Room, Resource,
    /// InnerOf, BiomeType and Dweller are set to null, so the objects they pointed to, which may be
    /// shared with other locations, keep their values. The three lists are checked for null before
    /// they are emptied.
    /// </summary>
    public override void Clear()
    {
      LocationType = null;
      X = 0;
      Y = 0;
      Level = 0;
      Name = "";
      Room = null;
      Radius = 0;
      Time = 0;
      Resource = null;
      // Assigned through the property, so an attached handler is notified even when the location
      // was already Hidden.
      Visibility = eVisibility.Hidden;
      // The lists are emptied in place rather than replaced, so any object sharing them through
      // CopyFrom loses its entries too.
      if (InnerLocations != null)
      {
        InnerLocations.Clear();
      }
      InnerOf = null;
      BiomeNum = 0;
      BiomeType = null;
      Dweller = null;
      if (Satellites != null)
      {
        Satellites.Clear();
      }
      if (Loot != null)
      {
        Loot.Clear();
      }
      Energy = 0;
      // The base part is reset last, after this class's fields.
      base.Clear();
    }

    /// <summary>
    /// Deep copy following the copy constructor's rules: new ID, static parts shared, the rest
    /// duplicated, and no OnObjectCreated call.
    /// </summary>
    public clLocation Clone()
    {
      return new clLocation(this);
    }

    /// <summary>
    /// Writes the compact binary form to fileName, replacing any existing file.
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }

    /// <summary>
    /// Same bytes as SerializeBin, compressed with Utils.CompressData; DeserializeFromBinFileZip
    /// reads them back.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }

    /// <summary>
    /// Each call uses a new writer, so its saved-object table starts empty and shared objects are
    /// written in full once per call.
    /// </summary>
    public override byte[] SerializeBin()
    { 
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Compressed variant; DeserializeBinZip decompresses before reading.
    /// </summary>
    public override byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    } 

    /// <summary>
    /// Compact layout, read back by DeserializeBin in exactly this order: class name, ID, then each
    /// field in declaration order. Scalars are written raw. A reference or list entry is written in
    /// one of three ways: -1 for null; -2 followed by the static ID for a static object; or the
    /// object's HashID, followed by the object's own body the first time that hash is met in this
    /// writer. A list starts with its count, or -1 when null. Any change here needs the same change
    /// in DeserializeBin.
    /// </summary>
    public override void SerializeBin( GBufferWriter bw)
    {
      int hash;
      // The class name comes first. DeserializeBin(byte[]) skips it for the root, and when this
      // location is nested inside another object, the parent's reader passes it to
      // ClassCreator.Create to choose the type to build.
      bw.Write("clLocation");
      
      // ID
      bw.Write(ID);
      
       // AbItems
      if (AbItems == null)
        bw.Write(-1);// null pointer
      else
      {
        // A null list gets -1 in place of a count, so a null list and an empty one (count 0) read
        // back differently.
        bw.Write(AbItems.Count);
        for (int n1 = 0; n1 < AbItems.Count; n1++)
        {
          if (AbItems[n1] == null)
            bw.Write(-1);// null pointer
          else if (AbItems[n1].Static_ObjectID != 0)
          {
            // Static objects are written as the -2 marker and the static ID as a long; the reader
            // looks the ID up again in ClassCreator.StaticObjects rather than reading a body.
            bw.Write(-2); // StaticObjectsID
            bw.Write(AbItems[n1].Static_ObjectID);
          }
          else
          {
            hash = AbItems[n1].HashID;
            bw.Write(hash);
            // The hash is entered in the writer's table before the body is written, so a reference
            // back to this object from inside its own body is written as the hash alone instead of
            // recursing. The object this method is called on is not entered by itself; whoever
            // reached it does that.
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              AbItems[n1].SerializeBin(bw);
            }
          }
        }
      }
       // LocationType
      if (LocationType == null)
        bw.Write(-1);// null pointer
      else if (LocationType.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(LocationType.Static_ObjectID);
      }
      else
      {
        // Same three-way encoding as the list entries: null marker, static marker with ID, or hash
        // with the body on first sight.
        hash = LocationType.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          LocationType.SerializeBin(bw);
        }
      }
      
      // X
      bw.Write(X);
      
      // Y
      bw.Write(Y);
      
      // Level
      bw.Write(Level);
      
      // Name
      bw.Write( Name);
      
       // Room
      if (Room == null)
        bw.Write(-1);// null pointer
      else if (Room.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(Room.Static_ObjectID);
      }
      else
      {
        hash = Room.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Room.SerializeBin(bw);
        }
      }
      
      // Radius
      bw.Write(Radius);
      
      // Time
      bw.Write(Time);
      
       // Resource
      if (Resource == null)
        bw.Write(-1);// null pointer
      else if (Resource.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(Resource.Static_ObjectID);
      }
      else
      {
        hash = Resource.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Resource.SerializeBin(bw);
        }
      }
      
      // Visibility
      bw.Write((int)Visibility);
      
       // InnerLocations
      if (InnerLocations == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(InnerLocations.Count);
        for (int n1 = 0; n1 < InnerLocations.Count; n1++)
        {
          if (InnerLocations[n1] == null)
            bw.Write(-1);// null pointer
          else if (InnerLocations[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(InnerLocations[n1].Static_ObjectID);
          }
          else
          {
            hash = InnerLocations[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              // A nested location is written with this same method. Objects already in the
              // writer's table, including any it shares with this one, become bare hashes.
              InnerLocations[n1].SerializeBin(bw);
            }
          }
        }
      }
       // InnerOf
      if (InnerOf == null)
        bw.Write(-1);// null pointer
      else if (InnerOf.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(InnerOf.Static_ObjectID);
      }
      else
      {
        hash = InnerOf.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          // InnerOf is written like any reference. If the enclosing location is already in the
          // writer's table, only its hash appears here; otherwise its full body is nested here.
          InnerOf.SerializeBin(bw);
        }
      }
      
      // BiomeNum
      bw.Write(BiomeNum);
      
       // BiomeType
      if (BiomeType == null)
        bw.Write(-1);// null pointer
      else if (BiomeType.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(BiomeType.Static_ObjectID);
      }
      else
      {
        hash = BiomeType.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          BiomeType.SerializeBin(bw);
        }
      }
      
       // Dweller
      if (Dweller == null)
        bw.Write(-1);// null pointer
      else if (Dweller.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(Dweller.Static_ObjectID);
      }
      else
      {
        hash = Dweller.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Dweller.SerializeBin(bw);
        }
      }
      
       // Satellites
      if (Satellites == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(Satellites.Count);
        for (int n1 = 0; n1 < Satellites.Count; n1++)
        {
          if (Satellites[n1] == null)
            bw.Write(-1);// null pointer
          else if (Satellites[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(Satellites[n1].Static_ObjectID);
          }
          else
          {
            hash = Satellites[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Satellites[n1].SerializeBin(bw);
            }
          }
        }
      }
       // Loot
      if (Loot == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(Loot.Count);
        for (int n1 = 0; n1 < Loot.Count; n1++)
        {
          if (Loot[n1] == null)
            bw.Write(-1);// null pointer
          else if (Loot[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(Loot[n1].Static_ObjectID);
          }
          else
          {
            hash = Loot[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Loot[n1].SerializeBin(bw);
            }
          }
        }
      }
      
      // Energy
      bw.Write(Energy);
      
    }

    /// <summary>
    /// Writes the VersionSafe binary form to fileName, replacing any existing file.
    /// </summary>
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
    }

    /// <summary>
    /// New writer per call, as in SerializeBin, so deduplication of shared objects is per call.
    /// </summary>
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
    /// VersionSafe layout: class name, field count, then one block per field. Each block holds two
    /// string keys naming the field, an int slot that ends up holding the absolute position just
    /// past the block, and the value. Values use SerializeBin's encoding, except that nested
    /// objects are written in their VersionSafe form. The end position lets the reader skip a field
    /// it does not know, nested bodies included. Because fields are matched by key, their order is
    /// not significant to the reader.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      int fieldBegin, fieldEnd, hash;
      
      bw.Write("clLocation");
      // Must equal the number of field blocks written below (20 now), because the reader loops
      // exactly this many times.
      bw.Write(20);//field count
      
        // ID
      bw.Write(Utils.GetHash(3567536618255688389, 8));//hash for field HashName pair
      // Second key of the pair, built from the field's name and type text. The reader tries the
      // first key and falls back to this one.
      bw.Write(Utils.GetHash("ID", "long"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      // Reserves the slot by writing a placeholder where the end position will go; fieldBegin
      // remembers where that slot is.
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(ID);
      
      // Back-patches the slot: jump back, write the position after the value, then return to the
      // end so the next block follows.
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // AbItems
      bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));//hash for field HashName pair
      bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // AbItems
      if (AbItems == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(AbItems.Count);
        for (int n1 = 0; n1 < AbItems.Count; n1++)
        {
          if (AbItems[n1] == null)
            bw.Write(-1);// null pointer
          else if (AbItems[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(AbItems[n1].Static_ObjectID);
          }
          else
          {
            hash = AbItems[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              // Nested objects use their own VersionSafe form, so they too can skip unknown fields
              // when read.
              AbItems[n1].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // LocationType
      bw.Write(Utils.GetHash(2630721203276750073, 7602695188719878047));//hash for field HashName pair
      bw.Write(Utils.GetHash("LocationType", "clLocationType"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // LocationType
      if (LocationType == null)
        bw.Write(-1);// null pointer
      else if (LocationType.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(LocationType.Static_ObjectID);
      }
      else
      {
        hash = LocationType.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          LocationType.SerializeBinVersionSafe(bw);
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // X
      bw.Write(Utils.GetHash(1279641315134753212, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("X", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(X);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Y
      bw.Write(Utils.GetHash(5603096957421142528, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("Y", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(Y);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Level
      bw.Write(Utils.GetHash(6557705255017278065, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("Level", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(Level);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Name
      bw.Write(Utils.GetHash(4702377036881068930, 4));//hash for field HashName pair
      bw.Write(Utils.GetHash("Name", "string"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write( Name);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Room
      bw.Write(Utils.GetHash(1387934110753882734, 721394404838334012));//hash for field HashName pair
      bw.Write(Utils.GetHash("Room", "clRoom"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // Room
      if (Room == null)
        bw.Write(-1);// null pointer
      else if (Room.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(Room.Static_ObjectID);
      }
      else
      {
        hash = Room.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Room.SerializeBinVersionSafe(bw);
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Radius
      bw.Write(Utils.GetHash(4522243378252779716, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("Radius", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(Radius);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Time
      bw.Write(Utils.GetHash(5999424056096889701, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("Time", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(Time);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Resource
      bw.Write(Utils.GetHash(4504228980958188195, 5062675334365572900));//hash for field HashName pair
      bw.Write(Utils.GetHash("Resource", "clResource"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // Resource
      if (Resource == null)
        bw.Write(-1);// null pointer
      else if (Resource.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(Resource.Static_ObjectID);
      }
      else
      {
        hash = Resource.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Resource.SerializeBinVersionSafe(bw);
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Visibility
      bw.Write(Utils.GetHash(4684372966233559892, 4882531350087627612));//hash for field HashName pair
      bw.Write(Utils.GetHash("Visibility", "eVisibility"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write((int)Visibility);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // InnerLocations
      bw.Write(Utils.GetHash(1910235977851253100, 8233199136616433080));//hash for field HashName pair
      bw.Write(Utils.GetHash("InnerLocations", "List<clLocation>"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // InnerLocations
      if (InnerLocations == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(InnerLocations.Count);
        for (int n1 = 0; n1 < InnerLocations.Count; n1++)
        {
          if (InnerLocations[n1] == null)
            bw.Write(-1);// null pointer
          else if (InnerLocations[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(InnerLocations[n1].Static_ObjectID);
          }
          else
          {
            hash = InnerLocations[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              InnerLocations[n1].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // InnerOf
      bw.Write(Utils.GetHash(1464557013081537662, 8233199136616433080));//hash for field HashName pair
      bw.Write(Utils.GetHash("InnerOf", "clLocation"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // InnerOf
      if (InnerOf == null)
        bw.Write(-1);// null pointer
      else if (InnerOf.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(InnerOf.Static_ObjectID);
      }
      else
      {
        hash = InnerOf.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          InnerOf.SerializeBinVersionSafe(bw);
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // BiomeNum
      bw.Write(Utils.GetHash(523199842684767644, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("BiomeNum", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(BiomeNum);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // BiomeType
      bw.Write(Utils.GetHash(2234567777451729069, 7963073074583192681));//hash for field HashName pair
      bw.Write(Utils.GetHash("BiomeType", "clBiomeType"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // BiomeType
      if (BiomeType == null)
        bw.Write(-1);// null pointer
      else if (BiomeType.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(BiomeType.Static_ObjectID);
      }
      else
      {
        hash = BiomeType.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          BiomeType.SerializeBinVersionSafe(bw);
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Dweller
      bw.Write(Utils.GetHash(1964374119979669797, 126915166179861523));//hash for field HashName pair
      bw.Write(Utils.GetHash("Dweller", "clDweller"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // Dweller
      if (Dweller == null)
        bw.Write(-1);// null pointer
      else if (Dweller.Static_ObjectID != 0)
      {
        bw.Write(-2); // StaticObjectsID
        bw.Write(Dweller.Static_ObjectID);
      }
      else
      {
        hash = Dweller.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Dweller.SerializeBinVersionSafe(bw);
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Satellites
      bw.Write(Utils.GetHash(90913897723350745, 8233199136616433080));//hash for field HashName pair
      bw.Write(Utils.GetHash("Satellites", "List<clLocation>"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // Satellites
      if (Satellites == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(Satellites.Count);
        for (int n1 = 0; n1 < Satellites.Count; n1++)
        {
          if (Satellites[n1] == null)
            bw.Write(-1);// null pointer
          else if (Satellites[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(Satellites[n1].Static_ObjectID);
          }
          else
          {
            hash = Satellites[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Satellites[n1].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Loot
      bw.Write(Utils.GetHash(3010976809312468154, 6521831278073530071));//hash for field HashName pair
      bw.Write(Utils.GetHash("Loot", "List<clItem>"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      
       // Loot
      if (Loot == null)
        bw.Write(-1);// null pointer
      else
      {
        bw.Write(Loot.Count);
        for (int n1 = 0; n1 < Loot.Count; n1++)
        {
          if (Loot[n1] == null)
            bw.Write(-1);// null pointer
          else if (Loot[n1].Static_ObjectID != 0)
          {
            bw.Write(-2); // StaticObjectsID
            bw.Write(Loot[n1].Static_ObjectID);
          }
          else
          {
            hash = Loot[n1].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Loot[n1].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      bw.Position = fieldEnd;
      
        // Energy
      bw.Write(Utils.GetHash(6714925765085065482, 1));//hash for field HashName pair
      bw.Write(Utils.GetHash("Energy", "int"));//hashName for field HashName pair
      // big array begin
      fieldBegin = bw.Position;
      bw.Write(fieldBegin);
      // SerializeField
      bw.Write(Energy);
      
      fieldEnd = bw.Position;
      bw.Position = fieldBegin;
      bw.Write(fieldEnd);// write field begin size
      // Last block. The number of blocks written must stay equal to the count written at the
      // start.
      bw.Position = fieldEnd;
      
          
      
    }

    /// <summary>
    /// Reads the compact form from fileName. A missing file leaves the object unchanged and reports
    /// nothing.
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
    /// Skips the class name the writer put first, then reads the fields; the name is not checked
    /// against clLocation.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    public override void DeserializeBinZip(byte[] data)
    {
      byte[] buf = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(buf, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
        
    /// <summary>
    /// Reads the fields SerializeBin wrote, in the same order. The class name must already have
    /// been consumed, either by DeserializeBin(byte[]) for a root or by the parent's
    /// ClassCreator.Create call for a nested location. Every field is overwritten, and references
    /// are resolved as the writer encoded them.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      int hash = 0;
      int count = 0;

      ID = br.ReadInt64(); 
      count = br.ReadInt32();
      // -1 marks a null list; any other value is taken as the entry count.
      if (count == -1)
        this.AbItems = null;
      else
      {
        this.AbItems = new List<clAbilityItem>();
        for (int n1 = 0; n1 < count; n1++)
        {
          hash = br.ReadInt32();
          if (hash == -1)
            this.AbItems.Add(null);
          else if (hash == -2)
          {
            // The static ID is read whatever its value, which keeps the stream aligned. An ID that
            // is zero or unknown to ClassCreator.StaticObjects gives a null entry instead of an
            // error.
            long l_id = br.ReadInt64();
            if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
              this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[l_id]);
            else
              this.AbItems.Add(null);
          }
          else if (br.ContainReadObject(hash))
            this.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
          else
          {
            // First sight of this hash: the class name that follows selects the type. The new
            // object is entered in the reader's table before its body is read, so references back
            // to it from inside resolve to this same instance. If Create returns null or another
            // type, nothing more is read for the entry and null is stored.
            clAbilityItem BufAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (BufAbItems!=null)
            {
              br.AddToReadObject(hash, BufAbItems);
              BufAbItems.DeserializeBin(br);
            }
            this.AbItems.Add(BufAbItems);
          }
        }
      }

      // LocationType uses the same marker scheme as the list entries.
      hash = br.ReadInt32();
      if (hash == -1)
        this.LocationType = null;
      else if (hash == -2)
      {
        long l_id = br.ReadInt64();
        if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
          this.LocationType = (clLocationType)ClassCreator.StaticObjects[l_id];
        else
          this.LocationType = null;
      }
      else if (br.ContainReadObject(hash))
        this.LocationType = (clLocationType)br.GetReadObject(hash);
      else
      {
        // The class name stored before the body selects the type to create. A null result leaves
        // LocationType null, with nothing further read for it.
        this.LocationType = ClassCreator.Create(br.ReadString()) as clLocationType;
        if (LocationType!=null)
        {
          br.AddToReadObject(hash, LocationType);
          LocationType.DeserializeBin(br);
        }
      }                      
      // Plain scalars follow in the writer's order.
      X = br.ReadInt32();
      Y = br.ReadInt32();
      Level = br.ReadInt32();
      Name = br.ReadString(); 
      hash = br.ReadInt32();
      if (hash == -1)
        this.Room = null;
      else if (hash == -2)
      {
        long l_id = br.ReadInt64();
        if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
          this.Room = (clRoom)ClassCreator.StaticObjects[l_id];
        else
          this.Room = null;
      }
      else if (br.ContainReadObject(hash))
        this.Room = (clRoom)br.GetReadObject(hash);
      else
      {
        this.Room = ClassCreator.Create(br.ReadString()) as clRoom;
        if (Room!=null)
        {
          br.AddToReadObject(hash, Room);
          Room.DeserializeBin(br);
        }
      }                
      Radius = br.ReadInt32();
      Time = br.ReadInt32();
      hash = br.ReadInt32();
      if (hash == -1)
        this.Resource = null;
      else if (hash == -2)
      {
        long l_id = br.ReadInt64();
        if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
          this.Resource = (clResource)ClassCreator.StaticObjects[l_id];
        else
          this.Resource = null;
      }
      else if (br.ContainReadObject(hash))
        this.Resource = (clResource)br.GetReadObject(hash);
      else
      {
        this.Resource = ClassCreator.Create(br.ReadString()) as clResource;
        if (Resource!=null)
        {
          br.AddToReadObject(hash, Resource);
          Resource.DeserializeBin(br);
        }
      }                      
      // The stored int is cast without a range check. The assignment goes through the property,
      // notifying any attached handler.
      Visibility = (eVisibility)br.ReadInt32();
      count = br.ReadInt32();
      if (count == -1)
        this.InnerLocations = null;
      else
      {
        this.InnerLocations = new List<clLocation>();
        for (int n1 = 0; n1 < count; n1++)
        {
          hash = br.ReadInt32();
          if (hash == -1)
            this.InnerLocations.Add(null);
          else if (hash == -2)
          {
            long l_id = br.ReadInt64();
            if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
              this.InnerLocations.Add((clLocation)ClassCreator.StaticObjects[l_id]);
            else
              this.InnerLocations.Add(null);
          }
          else if (br.ContainReadObject(hash))
            this.InnerLocations.Add((clLocation)br.GetReadObject(hash));
          else
          {
            clLocation BufInnerLocations = ClassCreator.Create(br.ReadString()) as clLocation;
            if (BufInnerLocations!=null)
            {
              br.AddToReadObject(hash, BufInnerLocations);
              BufInnerLocations.DeserializeBin(br);
            }
            this.InnerLocations.Add(BufInnerLocations);
          }
        }
      }

      hash = br.ReadInt32();
      if (hash == -1)
        this.InnerOf = null;
      else if (hash == -2)
      {
        long l_id = br.ReadInt64();
        if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
          this.InnerOf = (clLocation)ClassCreator.StaticObjects[l_id];
        else
          this.InnerOf = null;
      }
      else if (br.ContainReadObject(hash))
        this.InnerOf = (clLocation)br.GetReadObject(hash);
      else
      {
        this.InnerOf = ClassCreator.Create(br.ReadString()) as clLocation;
        if (InnerOf!=null)
        {
          br.AddToReadObject(hash, InnerOf);
          // When the writer had already entered the enclosing location, only its hash was stored,
          // and the table returns the instance read earlier.
          InnerOf.DeserializeBin(br);
        }
      }                      
      BiomeNum = br.ReadInt32();
      hash = br.ReadInt32();
      if (hash == -1)
        this.BiomeType = null;
      else if (hash == -2)
      {
        long l_id = br.ReadInt64();
        if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
          this.BiomeType = (clBiomeType)ClassCreator.StaticObjects[l_id];
        else
          this.BiomeType = null;
      }
      else if (br.ContainReadObject(hash))
        this.BiomeType = (clBiomeType)br.GetReadObject(hash);
      else
      {
        this.BiomeType = ClassCreator.Create(br.ReadString()) as clBiomeType;
        if (BiomeType!=null)
        {
          br.AddToReadObject(hash, BiomeType);
          BiomeType.DeserializeBin(br);
        }
      }                                
      hash = br.ReadInt32();
      if (hash == -1)
        this.Dweller = null;
      else if (hash == -2)
      {
        long l_id = br.ReadInt64();
        if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
          this.Dweller = (clDweller)ClassCreator.StaticObjects[l_id];
        else
          this.Dweller = null;
      }
      else if (br.ContainReadObject(hash))
        this.Dweller = (clDweller)br.GetReadObject(hash);
      else
      {
        this.Dweller = ClassCreator.Create(br.ReadString()) as clDweller;
        if (Dweller!=null)
        {
          br.AddToReadObject(hash, Dweller);
          Dweller.DeserializeBin(br);
        }
      }                      
      count = br.ReadInt32();
      if (count == -1)
        this.Satellites = null;
      else
      {
        this.Satellites = new List<clLocation>();
        for (int n1 = 0; n1 < count; n1++)
        {
          hash = br.ReadInt32();
          if (hash == -1)
            this.Satellites.Add(null);
          else if (hash == -2)
          {
            long l_id = br.ReadInt64();
            if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
              this.Satellites.Add((clLocation)ClassCreator.StaticObjects[l_id]);
            else
              this.Satellites.Add(null);
          }
          else if (br.ContainReadObject(hash))
            this.Satellites.Add((clLocation)br.GetReadObject(hash));
          else
          {
            clLocation BufSatellites = ClassCreator.Create(br.ReadString()) as clLocation;
            if (BufSatellites!=null)
            {
              br.AddToReadObject(hash, BufSatellites);
              BufSatellites.DeserializeBin(br);
            }
            this.Satellites.Add(BufSatellites);
          }
        }
      }

      count = br.ReadInt32();
      if (count == -1)
        this.Loot = null;
      else
      {
        this.Loot = new List<clItem>();
        for (int n1 = 0; n1 < count; n1++)
        {
          hash = br.ReadInt32();
          if (hash == -1)
            this.Loot.Add(null);
          else if (hash == -2)
          {
            long l_id = br.ReadInt64();
            if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
              this.Loot.Add((clItem)ClassCreator.StaticObjects[l_id]);
            else
              this.Loot.Add(null);
          }
          else if (br.ContainReadObject(hash))
            this.Loot.Add((clItem)br.GetReadObject(hash));
          else
          {
            clItem BufLoot = ClassCreator.Create(br.ReadString()) as clItem;
            if (BufLoot!=null)
            {
              br.AddToReadObject(hash, BufLoot);
              BufLoot.DeserializeBin(br);
            }
            this.Loot.Add(BufLoot);
          }
        }
      }
      // Energy is the last value, so the reader is left just past this location's data.
      Energy = br.ReadInt32();
    }

    /// <summary>
    /// Creates a new location, which runs OnObjectCreated, and fills it from compact binary that
    /// follows the class name.
    /// </summary>
    public static clLocation DeserializeObject(byte[] data) 
    { 
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }

    /// <summary>
    /// Builds the instance with the parameterless constructor, so OnObjectCreated fires before any
    /// field is read; the class name must already be consumed.
    /// </summary>
    public static clLocation DeserializeObject(GBufferReader br) 
    {
      clLocation retVal = new clLocation();
      retVal.DeserializeBin(br);
      return retVal;
    }

    /// <summary>
    /// Reads the field count and then that many tagged fields. Any exception stops the loop, is
    /// logged through Error.AddError with its message, and makes the method return false. Fields
    /// read before the failure keep their new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br) 
    { 
      bool retVal =  true;
      try
      {
        int count = br.ReadInt32();
        for (int n1 = 0; n1 < count; n1++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        retVal = false;
        Error.AddError(e.Message, "");
      }
      return retVal;
    }

    /// <summary>
    /// Signature of one field reader: it consumes exactly one field value from br and stores it on
    /// obj.
    /// </summary>
    delegate void DReadclLocationField(GBufferReader br, clLocation obj); // delegate for DeserializeField function

    /// <summary>
    /// Maps each field key to its reader. The static constructor fills it once and nothing changes
    /// it afterwards, so all instances share it.
    /// </summary>
    static Dictionary<string, DReadclLocationField> ReadField = new Dictionary<string, DReadclLocationField>(); // dictionary of deserialize functions
    /// <summary>
    /// Registers every field reader under both of its keys; the chained assignment stores one
    /// delegate instance under each pair. A new field needs a block in SerializeBinVersionSafe and
    /// an entry here with the same two keys.
    /// </summary>
    static clLocation() // static constructor sets dictionary of deserialize functions
    {
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = delegate(GBufferReader br, clLocation obj)
      {
        // ID
      	obj.ID = br.ReadInt64();
      };
      
      // Same decoding as the AbItems part of DeserializeBin, except that nested objects are read
      // in their VersionSafe form.
      ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = delegate(GBufferReader br, clLocation obj)
      {
        // AbItems     	// local variable for store Hash of field
      	int hash = 0;

        // AbItems
      	int count = 0;
      	count = br.ReadInt32();
      	if (count == -1)
      		obj.AbItems = null;
      	else
      	{
      		obj.AbItems = new List<clAbilityItem>();
      		// local loop variable
      
      		for (int n1 = 0; n1 < count; n1++)
      		{
      			hash = br.ReadInt32();
      			if (hash == -1)
      				obj.AbItems.Add(null);
      			else if (hash == -2)
      			{
      				long l_id = br.ReadInt64();
      				if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      					obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[l_id]);
      				else
      					obj.AbItems.Add(null);
      			}
      			else if (br.ContainReadObject(hash))
      				obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
      			else
      			{
      				clAbilityItem BufAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
      				if (BufAbItems!=null)
      				{
      					br.AddToReadObject(hash, BufAbItems);
      					// The object was registered just before its body is read, for the same
      					// back-reference reason as in DeserializeBin.
      					BufAbItems.DeserializeBinVersionSafe(br);
      				}
      				obj.AbItems.Add(BufAbItems);
      			}
      		}
      	}
      };
      
      ReadField[Utils.GetHash("LocationType", "clLocationType")] = ReadField[Utils.GetHash(2630721203276750073, 7602695188719878047)] = delegate(GBufferReader br, clLocation obj)
      {
        // LocationType     	// local variable for store Hash of field
      	int hash = 0;

        // LocationType
      	hash = br.ReadInt32();
      	if (hash == -1)
      		obj.LocationType = null;
      	else if (hash == -2)
      	{
      		long l_id = br.ReadInt64();
      		if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      			obj.LocationType = (clLocationType)ClassCreator.StaticObjects[l_id];
      		else
      			obj.LocationType = null;
      	}
      	else if (br.ContainReadObject(hash))
      		obj.LocationType = (clLocationType)br.GetReadObject(hash);
      	else
      	{
      		obj.LocationType = ClassCreator.Create(br.ReadString()) as clLocationType;
      		if (obj.LocationType!=null)
      		{
      			br.AddToReadObject(hash, obj.LocationType);
      			obj.LocationType.DeserializeBinVersionSafe(br);
      		}
      	}                
      };
      
      ReadField[Utils.GetHash("X", "int")] = ReadField[Utils.GetHash(1279641315134753212, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // X
      	obj.X = br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("Y", "int")] = ReadField[Utils.GetHash(5603096957421142528, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // Y
      	obj.Y = br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(6557705255017278065, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // Level
      	obj.Level = br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("Name", "string")] = ReadField[Utils.GetHash(4702377036881068930, 4)] = delegate(GBufferReader br, clLocation obj)
      {
        // Name
      	obj.Name = br.ReadString();
      };
      
      ReadField[Utils.GetHash("Room", "clRoom")] = ReadField[Utils.GetHash(1387934110753882734, 721394404838334012)] = delegate(GBufferReader br, clLocation obj)
      {
        // Room     	// local variable for store Hash of field
      	int hash = 0;

        // Room
      	hash = br.ReadInt32();
      	if (hash == -1)
      		obj.Room = null;
      	else if (hash == -2)
      	{
      		long l_id = br.ReadInt64();
      		if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      			obj.Room = (clRoom)ClassCreator.StaticObjects[l_id];
      		else
      			obj.Room = null;
      	}
      	else if (br.ContainReadObject(hash))
      		obj.Room = (clRoom)br.GetReadObject(hash);
      	else
      	{
      		obj.Room = ClassCreator.Create(br.ReadString()) as clRoom;
      		if (obj.Room!=null)
      		{
      			br.AddToReadObject(hash, obj.Room);
      			obj.Room.DeserializeBinVersionSafe(br);
      		}
      	}                
      };
      
      ReadField[Utils.GetHash("Radius", "int")] = ReadField[Utils.GetHash(4522243378252779716, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // Radius
      	obj.Radius = br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(5999424056096889701, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // Time
      	obj.Time = br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("Resource", "clResource")] = ReadField[Utils.GetHash(4504228980958188195, 5062675334365572900)] = delegate(GBufferReader br, clLocation obj)
      {
        // Resource     	// local variable for store Hash of field
      	int hash = 0;

        // Resource
      	hash = br.ReadInt32();
      	if (hash == -1)
      		obj.Resource = null;
      	else if (hash == -2)
      	{
      		long l_id = br.ReadInt64();
      		if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      			obj.Resource = (clResource)ClassCreator.StaticObjects[l_id];
      		else
      			obj.Resource = null;
      	}
      	else if (br.ContainReadObject(hash))
      		obj.Resource = (clResource)br.GetReadObject(hash);
      	else
      	{
      		obj.Resource = ClassCreator.Create(br.ReadString()) as clResource;
      		if (obj.Resource!=null)
      		{
      			br.AddToReadObject(hash, obj.Resource);
      			obj.Resource.DeserializeBinVersionSafe(br);
      		}
      	}                
      };
      
      // Visibility is stored as its int value and cast back without a range check.
      ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(4684372966233559892, 4882531350087627612)] = delegate(GBufferReader br, clLocation obj)
      {
        // Visibility
      	obj.Visibility = (eVisibility)br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("InnerLocations", "List<clLocation>")] = ReadField[Utils.GetHash(1910235977851253100, 8233199136616433080)] = delegate(GBufferReader br, clLocation obj)
      {
        // InnerLocations     	// local variable for store Hash of field
      	int hash = 0;

        // InnerLocations
      	int count = 0;
      	count = br.ReadInt32();
      	if (count == -1)
      		obj.InnerLocations = null;
      	else
      	{
      		obj.InnerLocations = new List<clLocation>();
      		// local loop variable
      
      		for (int n1 = 0; n1 < count; n1++)
      		{
      			hash = br.ReadInt32();
      			if (hash == -1)
      				obj.InnerLocations.Add(null);
      			else if (hash == -2)
      			{
      				long l_id = br.ReadInt64();
      				if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      					obj.InnerLocations.Add((clLocation)ClassCreator.StaticObjects[l_id]);
      				else
      					obj.InnerLocations.Add(null);
      			}
      			else if (br.ContainReadObject(hash))
      				obj.InnerLocations.Add((clLocation)br.GetReadObject(hash));
      			else
      			{
      				clLocation BufInnerLocations = ClassCreator.Create(br.ReadString()) as clLocation;
      				if (BufInnerLocations!=null)
      				{
      					br.AddToReadObject(hash, BufInnerLocations);
      					BufInnerLocations.DeserializeBinVersionSafe(br);
      				}
      				obj.InnerLocations.Add(BufInnerLocations);
      			}
      		}
      	}
      };
      
      ReadField[Utils.GetHash("InnerOf", "clLocation")] = ReadField[Utils.GetHash(1464557013081537662, 8233199136616433080)] = delegate(GBufferReader br, clLocation obj)
      {
        // InnerOf     	// local variable for store Hash of field
      	int hash = 0;

        // InnerOf
      	hash = br.ReadInt32();
      	if (hash == -1)
      		obj.InnerOf = null;
      	else if (hash == -2)
      	{
      		long l_id = br.ReadInt64();
      		if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      			obj.InnerOf = (clLocation)ClassCreator.StaticObjects[l_id];
      		else
      			obj.InnerOf = null;
      	}
      	else if (br.ContainReadObject(hash))
      		obj.InnerOf = (clLocation)br.GetReadObject(hash);
      	else
      	{
      		obj.InnerOf = ClassCreator.Create(br.ReadString()) as clLocation;
      		if (obj.InnerOf!=null)
      		{
      			br.AddToReadObject(hash, obj.InnerOf);
      			obj.InnerOf.DeserializeBinVersionSafe(br);
      		}
      	}                
      };
      
      ReadField[Utils.GetHash("BiomeNum", "int")] = ReadField[Utils.GetHash(523199842684767644, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // BiomeNum
      	obj.BiomeNum = br.ReadInt32();
      };
      
      ReadField[Utils.GetHash("BiomeType", "clBiomeType")] = ReadField[Utils.GetHash(2234567777451729069, 7963073074583192681)] = delegate(GBufferReader br, clLocation obj)
      {
        // BiomeType     	// local variable for store Hash of field
      	int hash = 0;

        // BiomeType
      	hash = br.ReadInt32();
      	if (hash == -1)
      		obj.BiomeType = null;
      	else if (hash == -2)
      	{
      		long l_id = br.ReadInt64();
      		if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      			obj.BiomeType = (clBiomeType)ClassCreator.StaticObjects[l_id];
      		else
      			obj.BiomeType = null;
      	}
      	else if (br.ContainReadObject(hash))
      		obj.BiomeType = (clBiomeType)br.GetReadObject(hash);
      	else
      	{
      		obj.BiomeType = ClassCreator.Create(br.ReadString()) as clBiomeType;
      		if (obj.BiomeType!=null)
      		{
      			br.AddToReadObject(hash, obj.BiomeType);
      			obj.BiomeType.DeserializeBinVersionSafe(br);
      		}
      	}                        
      };
      
      ReadField[Utils.GetHash("Dweller", "clDweller")] = ReadField[Utils.GetHash(1964374119979669797, 126915166179861523)] = delegate(GBufferReader br, clLocation obj)
      {
        // Dweller     	// local variable for store Hash of field
      	int hash = 0;

        // Dweller
      	hash = br.ReadInt32();
      	if (hash == -1)
      		obj.Dweller = null;
      	else if (hash == -2)
      	{
      		long l_id = br.ReadInt64();
      		if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      			obj.Dweller = (clDweller)ClassCreator.StaticObjects[l_id];
      		else
      			obj.Dweller = null;
      	}
      	else if (br.ContainReadObject(hash))
      		obj.Dweller = (clDweller)br.GetReadObject(hash);
      	else
      	{
      		obj.Dweller = ClassCreator.Create(br.ReadString()) as clDweller;
      		if (obj.Dweller!=null)
      		{
      			br.AddToReadObject(hash, obj.Dweller);
      			obj.Dweller.DeserializeBinVersionSafe(br);
      		}
      	}                
      };
      
      ReadField[Utils.GetHash("Satellites", "List<clLocation>")] = ReadField[Utils.GetHash(90913897723350745, 8233199136616433080)] = delegate(GBufferReader br, clLocation obj)
      {
        // Satellites     	// local variable for store Hash of field
      	int hash = 0;

        // Satellites
      	int count = 0;
      	count = br.ReadInt32();
      	if (count == -1)
      		obj.Satellites = null;
      	else
      	{
      		obj.Satellites = new List<clLocation>();
      		// local loop variable
      
      		for (int n1 = 0; n1 < count; n1++)
      		{
      			hash = br.ReadInt32();
      			if (hash == -1)
      				obj.Satellites.Add(null);
      			else if (hash == -2)
      			{
      				long l_id = br.ReadInt64();
      				if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      					obj.Satellites.Add((clLocation)ClassCreator.StaticObjects[l_id]);
      				else
      					obj.Satellites.Add(null);
      			}
      			else if (br.ContainReadObject(hash))
      				obj.Satellites.Add((clLocation)br.GetReadObject(hash));
      			else
      			{
      				clLocation BufSatellites = ClassCreator.Create(br.ReadString()) as clLocation;
      				if (BufSatellites!=null)
      				{
      					br.AddToReadObject(hash, BufSatellites);
      					BufSatellites.DeserializeBinVersionSafe(br);
      				}
      				obj.Satellites.Add(BufSatellites);
      			}
      		}
      	}
      };
      
      ReadField[Utils.GetHash("Loot", "List<clItem>")] = ReadField[Utils.GetHash(3010976809312468154, 6521831278073530071)] = delegate(GBufferReader br, clLocation obj)
      {
        // Loot     	// local variable for store Hash of field
      	int hash = 0;

        // Loot
      	int count = 0;
      	count = br.ReadInt32();
      	if (count == -1)
      		obj.Loot = null;
      	else
      	{
      		obj.Loot = new List<clItem>();
      		// local loop variable
      
      		for (int n1 = 0; n1 < count; n1++)
      		{
      			hash = br.ReadInt32();
      			if (hash == -1)
      				obj.Loot.Add(null);
      			else if (hash == -2)
      			{
      				long l_id = br.ReadInt64();
      				if (l_id != 0 && ClassCreator.StaticObjects.ContainsKey(l_id))
      					obj.Loot.Add((clItem)ClassCreator.StaticObjects[l_id]);
      				else
      					obj.Loot.Add(null);
      			}
      			else if (br.ContainReadObject(hash))
      				obj.Loot.Add((clItem)br.GetReadObject(hash));
      			else
      			{
      				clItem BufLoot = ClassCreator.Create(br.ReadString()) as clItem;
      				if (BufLoot!=null)
      				{
      					br.AddToReadObject(hash, BufLoot);
      					BufLoot.DeserializeBinVersionSafe(br);
      				}
      				obj.Loot.Add(BufLoot);
      			}
      		}
      	}
      };
      
      ReadField[Utils.GetHash("Energy", "int")] = ReadField[Utils.GetHash(6714925765085065482, 1)] = delegate(GBufferReader br, clLocation obj)
      {
        // Energy
      	obj.Energy = br.ReadInt32();
      };
      
      
    }

    /// <summary>
    /// Reads one field block: the first key, the second key and the end position written by the
    /// back-patch. The first key is tried first, then the second. When neither is known, both
    /// misses are logged and the reader jumps to the end position, so later fields still load. When
    /// a reader is found, the end position is not used, so that reader must consume exactly the
    /// field's value.
    /// </summary>
    private void DeserializeFieldVersionSafe( GBufferReader br)
    {
      string str_hash = br.ReadString();
      string str_var_name = br.ReadString();
      int next_field_pos = br.ReadInt32();
      if (ReadField.ContainsKey(str_hash))
        ReadField[str_hash](br, this);
      else
      {
        // Logged even when the fallback on the next line succeeds, so a field found only by its
        // second key still leaves an error entry.
        Error.AddError("DeserializeBinVersionSafe: HashID clLocation." + str_var_name + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(str_var_name))
          ReadField[str_var_name](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName clLocation." + str_var_name + " not found. Goto next field.", "");
          // Skips the whole block, including any nested objects written inside it.
          br.Position = next_field_pos;
        }
      }
    }

    /// <summary>
    /// Missing files are ignored, as with the compact readers.
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip( string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    public override void DeserializeFromBinFileVersionSafe( string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Skips the class name, then reads the count and the fields.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] buf = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(buf, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }    

    public static clLocation DeserializeObjectVersionSafe(byte[] data) 
    { 
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Works like DeserializeObject, but the true or false result of the VersionSafe read is
    /// discarded. A partly read location is therefore returned after a failure.
    /// </summary>
    public static clLocation DeserializeObjectVersionSafe(GBufferReader br) 
    {
      clLocation retVal = new clLocation();
      retVal.DeserializeBinVersionSafe(br);
      return retVal;
    }

    

    /// <summary>
    /// Adds to pc's maximum the number of steps Save will report. It walks the same fields Save
    /// writes and skips the same defaults. Objects are tracked in pc.ObjSet by GetHashCode, so a
    /// shared object is counted in full once and as one step afterwards. Example: a location with a
    /// nonzero ID, X = 3, Visibility at its zero value, no references, null AbItems and the three
    /// default empty lists counts 13 steps: two bracket steps, ID, X, and three for each list.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {

      // Opening step, matching the open item Save writes for the object.
      pc.MaxValue++;

      if (ID != 0)
        pc.IncMax(1);
            if (AbItems != null)
            {
              // A non-null list costs three steps (open item, count, end item) plus one per entry.
              // A first-seen non-static entry adds its own count instead of one.
              pc.IncMax(1); // ObjectID
              pc.IncMax(1); // Count
              for (int n1 = 0; n1 < AbItems.Count; n1++)
              {
                if (AbItems[n1] != null)
                {
                  if (AbItems[n1].clAbilityItem_ObjectID != 0)
                  {
                    pc.IncMax(1);
                  }
                  else
                  {
                    // Uses the same GetHashCode key Save puts into fs.ObjSet, so the count follows
                    // Save's choice between writing the object in full and writing a hash.
                    if (!pc.ObjSet.Contains(AbItems[n1].GetHashCode()))
                    {
                      // remember earlier serialized object
                      pc.ObjSet.Add(AbItems[n1].GetHashCode());
                      AbItems[n1].CalcMaxSize(pc);
                    }
                    else
                      pc.IncMax(1);
                  }
                }
                else
                  pc.IncMax(1);
              }
              pc.IncMax(1); // EndObject
            }
            if (LocationType != null)
            {
              if (LocationType.clLocationType_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(LocationType.GetHashCode()))
                {
                  // remember earlier serialized object
                  pc.ObjSet.Add(LocationType.GetHashCode());
                  LocationType.CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }

      if (X != 0)
        pc.IncMax(1);

      if (Y != 0)
        pc.IncMax(1);

      if (Level != 0)
        pc.IncMax(1);

      if (Name != "")
        pc.IncMax(1);
            if (Room != null)
            {
              if (Room.clRoom_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(Room.GetHashCode()))
                {
                  // remember earlier serialized object
                  pc.ObjSet.Add(Room.GetHashCode());
                  Room.CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }

      if (Radius != 0)
        pc.IncMax(1);

      if (Time != 0)
        pc.IncMax(1);
            if (Resource != null)
            {
              if (Resource.clResource_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(Resource.GetHashCode()))
                {
                  // remember earlier serialized object
                  pc.ObjSet.Add(Resource.GetHashCode());
                  Resource.CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }

      if ((int)Visibility != 0)
        pc.IncMax(1);
            if (InnerLocations != null)
            {
              pc.IncMax(1); // ObjectID
              pc.IncMax(1); // Count
              for (int n1 = 0; n1 < InnerLocations.Count; n1++)
              {
                if (InnerLocations[n1] != null)
                {
                  if (InnerLocations[n1].clLocation_ObjectID != 0)
                  {
                    pc.IncMax(1);
                  }
                  else
                  {
                    if (!pc.ObjSet.Contains(InnerLocations[n1].GetHashCode()))
                    {
                      // remember earlier serialized object
                      pc.ObjSet.Add(InnerLocations[n1].GetHashCode());
                      InnerLocations[n1].CalcMaxSize(pc);
                    }
                    else
                      pc.IncMax(1);
                  }
                }
                else
                  pc.IncMax(1);
              }
              pc.IncMax(1); // EndObject
            }
            if (InnerOf != null)
            {
              if (InnerOf.clLocation_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(InnerOf.GetHashCode()))
                {
                  // remember earlier serialized object
                  pc.ObjSet.Add(InnerOf.GetHashCode());
                  InnerOf.CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }

      if (BiomeNum != 0)
        pc.IncMax(1);
            if (BiomeType != null)
            {
              if (BiomeType.clBiomeType_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(BiomeType.GetHashCode()))
                {
                  // remember earlier serialized object
                  pc.ObjSet.Add(BiomeType.GetHashCode());
                  BiomeType.CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }
            if (Dweller != null)
            {
              if (Dweller.clDweller_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(Dweller.GetHashCode()))
                {
                  // remember earlier serialized object
                  pc.ObjSet.Add(Dweller.GetHashCode());
                  Dweller.CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }
            if (Satellites != null)
            {
              pc.IncMax(1); // ObjectID
              pc.IncMax(1); // Count
              for (int n1 = 0; n1 < Satellites.Count; n1++)
              {
                if (Satellites[n1] != null)
                {
                  if (Satellites[n1].clLocation_ObjectID != 0)
                  {
                    pc.IncMax(1);
                  }
                  else
                  {
                    if (!pc.ObjSet.Contains(Satellites[n1].GetHashCode()))
                    {
                      // remember earlier serialized object
                      pc.ObjSet.Add(Satellites[n1].GetHashCode());
                      Satellites[n1].CalcMaxSize(pc);
                    }
                    else
                      pc.IncMax(1);
                  }
                }
                else
                  pc.IncMax(1);
              }
              pc.IncMax(1); // EndObject
            }
            if (Loot != null)
            {
              pc.IncMax(1); // ObjectID
              pc.IncMax(1); // Count
              for (int n1 = 0; n1 < Loot.Count; n1++)
              {
                if (Loot[n1] != null)
                {
                  if (Loot[n1].clItem_ObjectID != 0)
                  {
                    pc.IncMax(1);
                  }
                  else
                  {
                    if (!pc.ObjSet.Contains(Loot[n1].GetHashCode()))
                    {
                      // remember earlier serialized object
                      pc.ObjSet.Add(Loot[n1].GetHashCode());
                      Loot[n1].CalcMaxSize(pc);
                    }
                    else
                      pc.IncMax(1);
                  }
                }
                else
                  pc.IncMax(1);
              }
              pc.IncMax(1); // EndObject
            }

      if (Energy != 0)
        pc.IncMax(1);

      // Closing step, matching the end item Save writes.
      pc.MaxValue++;
    }
    /// <summary>
    /// Writes the item-stream form to fileName. When a progress object is given, CalcMaxSize fills
    /// in its total first, so progress can be reported while saving. The whole stream is built in
    /// memory and written in one call at the end.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      
      byte[] b = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
        // The root is named clLocation and tagged with this class's ID string and the unsigned
        // form of GetHashCode(), the same hash other objects use to refer back to it.
        Save(fs, "clLocation", "724232FE4F1345B8", ((uint)GetHashCode()).ToString(), "");
				b = fs.ToArray();
			}
			File.WriteAllBytes(fileName, b);
    }
    /// <summary>
    /// Same as Save, but FileStringSaver is given the file name itself instead of returning bytes.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
		  {
      	Save(fs, "clLocation", "724232FE4F1345B8", ((uint)GetHashCode()).ToString(), "");
			}
    }
    
    /// <summary>
    /// Writes this location as an open item, its non-default fields and an end item named after
    /// objName and objID. Load reads fields back keyed by each field ID string, so these strings
    /// must not change. References are written as a StaticID for static objects, in full with a
    /// hash the first time an object appears in fs.ObjSet, and as a hash-only item after that.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "" )
    {
      // Field-held objects pass their field ID and get class metadata on the open item. List
      // entries pass an empty ID and get only name, key and hash.
      if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "724232FE4F1345B8", FieldID = objID, KeyValue = key, Hash = objHash });
      else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      // Zero is not written. Load then leaves ID as it was, which for a new object is the
      // constructor's value.
      if( ID != 0)
      {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
        }
      if(AbItems != null)
      {
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				// The count is written first so Load can size the list before reading entries.
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				            for (int n1 = 0; n1 < AbItems.Count; n1++)
							{
								if (AbItems[n1] != null)
								{
									if (AbItems[n1].clAbilityItem_ObjectID != 0)
									{
										fs.Write(new FSItem('P') { Name = "AbItems[" + n1 + "]", StaticID = AbItems[n1].clAbilityItem_ObjectID.ToString() });
									}
									else
									{
										// The hash is recorded before the nested Save, so a
										// reference back to this entry from inside its body is
										// written as a hash item instead of recursing.
										if (!fs.ObjSet.Contains(AbItems[n1].GetHashCode()))
										{
											// remember earlier serialized object
											fs.ObjSet.Add(AbItems[n1].GetHashCode()); 
											AbItems[n1].Save(fs, "AbItems[" + n1 + "]", "", ((uint)AbItems[n1].GetHashCode()).ToString());
										}
										else
										{
											// Already written in this stream: only the hash goes
											// out, and Load finds the object through sr.Objects.
											fs.Write(new FSItem('P') { Name = "AbItems[" + n1 + "]", Hash = ((uint)AbItems[n1].GetHashCode()).ToString() });
										}
									}
								}
								else
								{	
									// A null entry is kept as a property item with the value null,
									// which Load turns back into a null slot.
									fs.Write(new FSItem('P') { Name = "AbItems[" + n1 + "]", Value = "null" });
								}
							}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
      }
      if(LocationType != null)
      {
        // A static location type is written by its static ID only; Load looks it up in
        // ClassCreator.StaticObjects.
        if (LocationType.clLocationType_ObjectID != 0)
        {
					fs.Write(new FSItem('P') { Name = "LocationType", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "248232FF08661CF9", StaticID = LocationType.clLocationType_ObjectID.ToString() });
        }
        else
        {
          if (!fs.ObjSet.Contains(LocationType.GetHashCode()))
          {
            // remember earlier serialized object
            fs.ObjSet.Add(LocationType.GetHashCode()); 
						LocationType.Save(fs, "LocationType", "248232FF08661CF9", ((uint)LocationType.GetHashCode()).ToString());
          }
          else
						fs.Write(new FSItem('P') { Name = "LocationType", Hash = ((uint)LocationType.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "248232FF08661CF9" });
        }
      }
      // Zero-valued scalars are skipped, so loading into a fresh location gives the same zero
      // back.
      if(X != 0)
      {
				fs.Write(new FSItem('P') { Name = "X", FieldType = "Int", FieldID = "11C232FF0C8549BC", Value = X.ToString() });
      }
      if(Y != 0)
      {
				fs.Write(new FSItem('P') { Name = "Y", FieldType = "Int", FieldID = "4DC232FF0D28C200", Value = Y.ToString() });
      }
      if(Level != 0)
      {
				fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "5B01A62F6B046A71", Value = Level.ToString() });
      }
      // An empty or null Name is skipped, and Load then leaves Name at its current value.
      if(!string.IsNullOrEmpty(Name))
      {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "String", FieldID = "4142330033400382", Value = Name.ToString() });
      }
      if(Room != null)
      {
        if (Room.clRoom_ObjectID != 0)
        {
					fs.Write(new FSItem('P') { Name = "Room", ClassID = "0A02E8639B57DE3C", FieldType = "Class", FieldID = "1342EEB85B22026E", StaticID = Room.clRoom_ObjectID.ToString() });
        }
        else
        {
          if (!fs.ObjSet.Contains(Room.GetHashCode()))
          {
            // remember earlier serialized object
            fs.ObjSet.Add(Room.GetHashCode()); 
						Room.Save(fs, "Room", "1342EEB85B22026E", ((uint)Room.GetHashCode()).ToString());
          }
          else
						fs.Write(new FSItem('P') { Name = "Room", Hash = ((uint)Room.GetHashCode()).ToString(), ClassID = "0A02E8639B57DE3C", FieldType = "Class", FieldID = "1342EEB85B22026E" });
        }
      }
      if(Radius != 0)
      {
				fs.Write(new FSItem('P') { Name = "Radius", FieldType = "Int", FieldID = "3EC23C64849E90C4", Value = Radius.ToString() });
      }
      if(Time != 0)
      {
				fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "53423C6488969B65", Value = Time.ToString() });
      }
      if(Resource != null)
      {
        if (Resource.clResource_ObjectID != 0)
        {
					fs.Write(new FSItem('P') { Name = "Resource", ClassID = "46423C64B5FDEF24", FieldType = "Class", FieldID = "3E823C64CD0852A3", StaticID = Resource.clResource_ObjectID.ToString() });
        }
        else
        {
          if (!fs.ObjSet.Contains(Resource.GetHashCode()))
          {
            // remember earlier serialized object
            fs.ObjSet.Add(Resource.GetHashCode()); 
						Resource.Save(fs, "Resource", "3E823C64CD0852A3", ((uint)Resource.GetHashCode()).ToString());
          }
          else
						fs.Write(new FSItem('P') { Name = "Resource", Hash = ((uint)Resource.GetHashCode()).ToString(), ClassID = "46423C64B5FDEF24", FieldType = "Class", FieldID = "3E823C64CD0852A3" });
        }
      }
      // Written as the enum name, not its number, and only when its value is nonzero; Load parses
      // the name back.
      if((int)Visibility != 0)
      {
				fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "41023C64D7CB5354", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
      }
      if(InnerLocations != null)
      {
				fs.Write(new FSItem('O') { Name = "InnerLocations", FieldID = "1A82858040FEB16C", ListType = "List", FieldType = "Class", ClassID = "724232FE4F1345B8", Hash = ((uint)InnerLocations.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = InnerLocations.Count.ToString() });
				            for (int n1 = 0; n1 < InnerLocations.Count; n1++)
							{
								if (InnerLocations[n1] != null)
								{
									if (InnerLocations[n1].clLocation_ObjectID != 0)
									{
										fs.Write(new FSItem('P') { Name = "InnerLocations[" + n1 + "]", StaticID = InnerLocations[n1].clLocation_ObjectID.ToString() });
									}
									else
									{
										if (!fs.ObjSet.Contains(InnerLocations[n1].GetHashCode()))
										{
											// remember earlier serialized object
											fs.ObjSet.Add(InnerLocations[n1].GetHashCode()); 
											InnerLocations[n1].Save(fs, "InnerLocations[" + n1 + "]", "", ((uint)InnerLocations[n1].GetHashCode()).ToString());
										}
										else
										{
											fs.Write(new FSItem('P') { Name = "InnerLocations[" + n1 + "]", Hash = ((uint)InnerLocations[n1].GetHashCode()).ToString() });
										}
									}
								}
								else
								{	
									fs.Write(new FSItem('P') { Name = "InnerLocations[" + n1 + "]", Value = "null" });
								}
							}
				fs.Write(new FSItem('E') { Name = "InnerLocations", FieldID = "1A82858040FEB16C" });
      }
      if(InnerOf != null)
      {
        if (InnerOf.clLocation_ObjectID != 0)
        {
					fs.Write(new FSItem('P') { Name = "InnerOf", ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "145326D806083C7E", StaticID = InnerOf.clLocation_ObjectID.ToString() });
        }
        else
        {
          if (!fs.ObjSet.Contains(InnerOf.GetHashCode()))
          {
            // remember earlier serialized object
            fs.ObjSet.Add(InnerOf.GetHashCode()); 
						InnerOf.Save(fs, "InnerOf", "145326D806083C7E", ((uint)InnerOf.GetHashCode()).ToString());
          }
          else
						fs.Write(new FSItem('P') { Name = "InnerOf", Hash = ((uint)InnerOf.GetHashCode()).ToString(), ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "145326D806083C7E" });
        }
      }
      if(BiomeNum != 0)
      {
				fs.Write(new FSItem('P') { Name = "BiomeNum", FieldType = "Int", FieldID = "0742C77C21C40D9C", Value = BiomeNum.ToString() });
      }
      if(BiomeType != null)
      {
        if (BiomeType.clBiomeType_ObjectID != 0)
        {
					fs.Write(new FSItem('P') { Name = "BiomeType", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "1F02C78DE98B60AD", StaticID = BiomeType.clBiomeType_ObjectID.ToString() });
        }
        else
        {
          if (!fs.ObjSet.Contains(BiomeType.GetHashCode()))
          {
            // remember earlier serialized object
            fs.ObjSet.Add(BiomeType.GetHashCode()); 
						BiomeType.Save(fs, "BiomeType", "1F02C78DE98B60AD", ((uint)BiomeType.GetHashCode()).ToString());
          }
          else
						fs.Write(new FSItem('P') { Name = "BiomeType", Hash = ((uint)BiomeType.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "1F02C78DE98B60AD" });
        }
      }
      if(Dweller != null)
      {
        if (Dweller.clDweller_ObjectID != 0)
        {
					fs.Write(new FSItem('P') { Name = "Dweller", ClassID = "01C2E4ABD4C2A413", FieldType = "Class", FieldID = "1B42DBDABB5BD925", StaticID = Dweller.clDweller_ObjectID.ToString() });
        }
        else
        {
          if (!fs.ObjSet.Contains(Dweller.GetHashCode()))
          {
            // remember earlier serialized object
            fs.ObjSet.Add(Dweller.GetHashCode()); 
						Dweller.Save(fs, "Dweller", "1B42DBDABB5BD925", ((uint)Dweller.GetHashCode()).ToString());
          }
          else
						fs.Write(new FSItem('P') { Name = "Dweller", Hash = ((uint)Dweller.GetHashCode()).ToString(), ClassID = "01C2E4ABD4C2A413", FieldType = "Class", FieldID = "1B42DBDABB5BD925" });
        }
      }
      if(Satellites != null)
      {
				fs.Write(new FSItem('O') { Name = "Satellites", FieldID = "0142FDB552F24ED9", ListType = "List", FieldType = "Class", ClassID = "724232FE4F1345B8", Hash = ((uint)Satellites.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Satellites.Count.ToString() });
				            for (int n1 = 0; n1 < Satellites.Count; n1++)
							{
								if (Satellites[n1] != null)
								{
									if (Satellites[n1].clLocation_ObjectID != 0)
									{
										fs.Write(new FSItem('P') { Name = "Satellites[" + n1 + "]", StaticID = Satellites[n1].clLocation_ObjectID.ToString() });
									}
									else
									{
										if (!fs.ObjSet.Contains(Satellites[n1].GetHashCode()))
										{
											// remember earlier serialized object
											fs.ObjSet.Add(Satellites[n1].GetHashCode()); 
											Satellites[n1].Save(fs, "Satellites[" + n1 + "]", "", ((uint)Satellites[n1].GetHashCode()).ToString());
										}
										else
										{
											fs.Write(new FSItem('P') { Name = "Satellites[" + n1 + "]", Hash = ((uint)Satellites[n1].GetHashCode()).ToString() });
										}
									}
								}
								else
								{	
									fs.Write(new FSItem('P') { Name = "Satellites[" + n1 + "]", Value = "null" });
								}
							}
				fs.Write(new FSItem('E') { Name = "Satellites", FieldID = "0142FDB552F24ED9" });
      }
      if(Loot != null)
      {
				fs.Write(new FSItem('O') { Name = "Loot", FieldID = "29C923748A023CBA", ListType = "List", FieldType = "Class", ClassID = "5A8232FE469AC6D7", Hash = ((uint)Loot.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Loot.Count.ToString() });
				            for (int n1 = 0; n1 < Loot.Count; n1++)
							{
								if (Loot[n1] != null)
								{
									if (Loot[n1].clItem_ObjectID != 0)
									{
										fs.Write(new FSItem('P') { Name = "Loot[" + n1 + "]", StaticID = Loot[n1].clItem_ObjectID.ToString() });
									}
									else
									{
										if (!fs.ObjSet.Contains(Loot[n1].GetHashCode()))
										{
											// remember earlier serialized object
											fs.ObjSet.Add(Loot[n1].GetHashCode()); 
											Loot[n1].Save(fs, "Loot[" + n1 + "]", "", ((uint)Loot[n1].GetHashCode()).ToString());
										}
										else
										{
											fs.Write(new FSItem('P') { Name = "Loot[" + n1 + "]", Hash = ((uint)Loot[n1].GetHashCode()).ToString() });
										}
									}
								}
								else
								{	
									fs.Write(new FSItem('P') { Name = "Loot[" + n1 + "]", Value = "null" });
								}
							}
				fs.Write(new FSItem('E') { Name = "Loot", FieldID = "29C923748A023CBA" });
      }
      if(Energy != 0)
      {
				fs.Write(new FSItem('P') { Name = "Energy", FieldType = "Int", FieldID = "5D303567F903710A", Value = Energy.ToString() });
      }
      // The end item carries objName and objID. Load stops at the first end item it meets, which
      // is this one once nested objects have consumed their own.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// Reads the whole file into memory and loads from it; a missing file is ignored.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        byte[] b = File.ReadAllBytes(fileName);
        using (FileStringLoader fs = new FileStringLoader(b, prg))
        {
          Load(fs);
        }
      }
    }
    /// <summary>
    /// Counterpart of SaveStr: FileStringLoader is given the file name instead of bytes.
    /// </summary>
    public override void LoadStr(string fileName, ProgressCalc prg = null)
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
    /// Reads items until this object's end item or the end of the stream, dispatching on each
    /// item's FieldID. Fields that do not appear keep their current values, and FieldIDs this class
    /// does not know match no case and are passed over. Each known field first checks that the
    /// item's type (and class ID for objects) matches. If it does not, items are skipped until an
    /// end item with that FieldID or the end of the file.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem fsItem = sr.Read();
        // The first end item met belongs to this object, because nested objects read up to and
        // including their own end items.
        if (fsItem.Mode == 'E') return;
        switch (fsItem.FieldID)
        {
          case "31826FA7165422C5": // ID
          {
            FSItem lsr = fsItem;
            // The item's declared type must be Long; otherwise the field is treated as foreign and
            // skipped.
            if (fsItem.FieldType == "Long")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "31826FA7165422C5")
                break;
              ID = lsr.AsLong();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "31826FA7165422C5")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
          case "1759FEC925AAF072": // AbItems
          {
            FSItem lsr = fsItem;
            // The open item must declare a List of the expected class. Then come the count, one
            // item per entry and the list's end item.
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "3B59FE6DC544EA69")
            {
              lsr = sr.Read(); // count
              int count;
              // A count that does not parse becomes 0 through TryParse, giving an empty list.
              int.TryParse(lsr.Value, out count);
              // Pre-sizes the list with count null slots so entries can be stored by index; slots
              // never filled stay null.
              AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
              for (int n1 = 0; n1 < count; n1++)
              {
              lsr = sr.Read();
                // An end item for the list arriving before count entries ends the loop early, and
                // the remaining slots stay null.
                if (lsr.Mode == 'E' && lsr.FieldID == "1759FEC925AAF072") break;
                long staticID = 0;
                uint hash = 0;
                clAbilityItem item = null;

                if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                  long.TryParse(lsr.StaticID, out staticID);

                // A nonzero StaticID is resolved through ClassCreator.StaticObjects; an unknown
                // one falls through to the hash check.
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  item = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                    uint.TryParse(lsr.Hash, out hash);

                  // A hash already registered with the loader refers to an object read earlier in
                  // this stream.
                  if (hash != 0 && sr.Exists(hash))
                    item = (clAbilityItem)sr.Objects[hash];
                  else
                  {
                    // Only an open item carries a nested body. The new object is registered under
                    // its hash before its Load, so items inside it that refer back get this same
                    // instance. A property item with an unknown hash, or with the value null,
                    // leaves the slot null.
                    if (lsr.Mode != 'P') // nested object
                    {
                      item = new clAbilityItem();
                      if (hash != 0) sr.Objects[hash] = item;
                      item.Load(sr);
                    }
                  }
                }
                AbItems[n1]= item;
              }
            }
            // Reads forward to the list's end item so the next read starts at the following field.
            if (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1759FEC925AAF072")
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1759FEC925AAF072")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
          }
          continue;
          case "248232FF08661CF9": // LocationType
          {
            FSItem lsr = fsItem; 
            // A single reference uses the same static, hash and nested lookups as list entries; if
            // none applies, LocationType becomes null.
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "698232FE4B383F9F" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "248232FF08661CF9")
                break;
              long staticID = 0;
              uint hash = 0;
              clLocationType item = null;

              if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                long.TryParse(lsr.StaticID, out staticID);

              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                item = (clLocationType)ClassCreator.StaticObjects[staticID];
              else
              {
                if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                  uint.TryParse(lsr.Hash, out hash);

                if (hash != 0 && sr.Exists(hash))
                  item = (clLocationType)sr.Objects[hash];
                else
                {
                  if (lsr.Mode != 'P') // nested object
                  {
                    item = new clLocationType();
                    if (hash != 0) sr.Objects[hash] = item;
                    item.Load(sr);
                  }
                }
              }
              LocationType = item;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "248232FF08661CF9")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "11C232FF0C8549BC": // X
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "11C232FF0C8549BC")
                break;
              X = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "11C232FF0C8549BC")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "4DC232FF0D28C200": // Y
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "4DC232FF0D28C200")
                break;
              Y = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "4DC232FF0D28C200")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "5B01A62F6B046A71": // Level
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "5B01A62F6B046A71")
                break;
              Level = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "5B01A62F6B046A71")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "4142330033400382": // Name
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "String")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "4142330033400382")
                break;
              Name = lsr.AsString();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "4142330033400382")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "1342EEB85B22026E": // Room
          {
            FSItem lsr = fsItem; 
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "0A02E8639B57DE3C" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "1342EEB85B22026E")
                break;
              long staticID = 0;
              uint hash = 0;
              clRoom item = null;

              if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                long.TryParse(lsr.StaticID, out staticID);

              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                item = (clRoom)ClassCreator.StaticObjects[staticID];
              else
              {
                if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                  uint.TryParse(lsr.Hash, out hash);

                if (hash != 0 && sr.Exists(hash))
                  item = (clRoom)sr.Objects[hash];
                else
                {
                  if (lsr.Mode != 'P') // nested object
                  {
                    item = new clRoom();
                    if (hash != 0) sr.Objects[hash] = item;
                    item.Load(sr);
                  }
                }
              }
              Room = item;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1342EEB85B22026E")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "3EC23C64849E90C4": // Radius
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "3EC23C64849E90C4")
                break;
              Radius = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "3EC23C64849E90C4")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "53423C6488969B65": // Time
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "53423C6488969B65")
                break;
              Time = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "53423C6488969B65")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "3E823C64CD0852A3": // Resource
          {
            FSItem lsr = fsItem; 
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "46423C64B5FDEF24" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "3E823C64CD0852A3")
                break;
              long staticID = 0;
              uint hash = 0;
              clResource item = null;

              if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                long.TryParse(lsr.StaticID, out staticID);

              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                item = (clResource)ClassCreator.StaticObjects[staticID];
              else
              {
                if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                  uint.TryParse(lsr.Hash, out hash);

                if (hash != 0 && sr.Exists(hash))
                  item = (clResource)sr.Objects[hash];
                else
                {
                  if (lsr.Mode != 'P') // nested object
                  {
                    item = new clResource();
                    if (hash != 0) sr.Objects[hash] = item;
                    item.Load(sr);
                  }
                }
              }
              Resource = item;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "3E823C64CD0852A3")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "41023C64D7CB5354": // Visibility
          {
            FSItem lsr = fsItem; 
            if (fsItem.FieldType == "Enum" && fsItem.ClassID == "43C23C64E6AE735C" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "41023C64D7CB5354")
                break;
              // An empty value leaves Hidden. A name that fails to parse makes TryParse set val to
              // the enum's default (zero) value instead.
              eVisibility val = eVisibility.Hidden;
              if (!string.IsNullOrEmpty(lsr.Value))
                Enum.TryParse(lsr.Value, out val);
              Visibility = val;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "41023C64D7CB5354")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "1A82858040FEB16C": // InnerLocations
          {
            FSItem lsr = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "724232FE4F1345B8")
            {
              lsr = sr.Read(); // count
              int count;
              int.TryParse(lsr.Value, out count);
              InnerLocations = new List<clLocation>(new clLocation[count]);
              for (int n1 = 0; n1 < count; n1++)
              {
              lsr = sr.Read();
                if (lsr.Mode == 'E' && lsr.FieldID == "1A82858040FEB16C") break;
                long staticID = 0;
                uint hash = 0;
                clLocation item = null;

                if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                  long.TryParse(lsr.StaticID, out staticID);

                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  item = (clLocation)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                    uint.TryParse(lsr.Hash, out hash);

                  if (hash != 0 && sr.Exists(hash))
                    item = (clLocation)sr.Objects[hash];
                  else
                  {
                    if (lsr.Mode != 'P') // nested object
                    {
                      // Nested locations are loaded with this same method, reading up to their own
                      // end item.
                      item = new clLocation();
                      if (hash != 0) sr.Objects[hash] = item;
                      item.Load(sr);
                    }
                  }
                }
                InnerLocations[n1]= item;
              }
            }
            if (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1A82858040FEB16C")
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1A82858040FEB16C")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
          }
          continue;
            
          case "145326D806083C7E": // InnerOf
          {
            FSItem lsr = fsItem; 
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "724232FE4F1345B8" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "145326D806083C7E")
                break;
              long staticID = 0;
              uint hash = 0;
              clLocation item = null;

              if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                long.TryParse(lsr.StaticID, out staticID);

              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                item = (clLocation)ClassCreator.StaticObjects[staticID];
              else
              {
                if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                  uint.TryParse(lsr.Hash, out hash);

                if (hash != 0 && sr.Exists(hash))
                  item = (clLocation)sr.Objects[hash];
                else
                {
                  if (lsr.Mode != 'P') // nested object
                  {
                    item = new clLocation();
                    if (hash != 0) sr.Objects[hash] = item;
                    item.Load(sr);
                  }
                }
              }
              InnerOf = item;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "145326D806083C7E")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "0742C77C21C40D9C": // BiomeNum
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "0742C77C21C40D9C")
                break;
              BiomeNum = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "0742C77C21C40D9C")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "1F02C78DE98B60AD": // BiomeType
          {
            FSItem lsr = fsItem; 
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "6E8284C56B024469" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "1F02C78DE98B60AD")
                break;
              long staticID = 0;
              uint hash = 0;
              clBiomeType item = null;

              if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                long.TryParse(lsr.StaticID, out staticID);

              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                item = (clBiomeType)ClassCreator.StaticObjects[staticID];
              else
              {
                if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                  uint.TryParse(lsr.Hash, out hash);

                if (hash != 0 && sr.Exists(hash))
                  item = (clBiomeType)sr.Objects[hash];
                else
                {
                  if (lsr.Mode != 'P') // nested object
                  {
                    item = new clBiomeType();
                    if (hash != 0) sr.Objects[hash] = item;
                    item.Load(sr);
                  }
                }
              }
              BiomeType = item;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1F02C78DE98B60AD")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "1B42DBDABB5BD925": // Dweller
          {
            FSItem lsr = fsItem; 
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "01C2E4ABD4C2A413" )
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "1B42DBDABB5BD925")
                break;
              long staticID = 0;
              uint hash = 0;
              clDweller item = null;

              if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                long.TryParse(lsr.StaticID, out staticID);

              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                item = (clDweller)ClassCreator.StaticObjects[staticID];
              else
              {
                if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                  uint.TryParse(lsr.Hash, out hash);

                if (hash != 0 && sr.Exists(hash))
                  item = (clDweller)sr.Objects[hash];
                else
                {
                  if (lsr.Mode != 'P') // nested object
                  {
                    item = new clDweller();
                    if (hash != 0) sr.Objects[hash] = item;
                    item.Load(sr);
                  }
                }
              }
              Dweller = item;
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "1B42DBDABB5BD925")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
          case "0142FDB552F24ED9": // Satellites
          {
            FSItem lsr = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "724232FE4F1345B8")
            {
              lsr = sr.Read(); // count
              int count;
              int.TryParse(lsr.Value, out count);
              Satellites = new List<clLocation>(new clLocation[count]);
              for (int n1 = 0; n1 < count; n1++)
              {
              lsr = sr.Read();
                if (lsr.Mode == 'E' && lsr.FieldID == "0142FDB552F24ED9") break;
                long staticID = 0;
                uint hash = 0;
                clLocation item = null;

                if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                  long.TryParse(lsr.StaticID, out staticID);

                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  item = (clLocation)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                    uint.TryParse(lsr.Hash, out hash);

                  if (hash != 0 && sr.Exists(hash))
                    item = (clLocation)sr.Objects[hash];
                  else
                  {
                    if (lsr.Mode != 'P') // nested object
                    {
                      item = new clLocation();
                      if (hash != 0) sr.Objects[hash] = item;
                      item.Load(sr);
                    }
                  }
                }
                Satellites[n1]= item;
              }
            }
            if (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "0142FDB552F24ED9")
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "0142FDB552F24ED9")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
          }
          continue;
            
          case "29C923748A023CBA": // Loot
          {
            FSItem lsr = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "5A8232FE469AC6D7")
            {
              lsr = sr.Read(); // count
              int count;
              int.TryParse(lsr.Value, out count);
              Loot = new List<clItem>(new clItem[count]);
              for (int n1 = 0; n1 < count; n1++)
              {
              lsr = sr.Read();
                if (lsr.Mode == 'E' && lsr.FieldID == "29C923748A023CBA") break;
                long staticID = 0;
                uint hash = 0;
                clItem item = null;

                if (!string.IsNullOrEmpty(lsr.StaticID) && lsr.StaticID != "0")
                  long.TryParse(lsr.StaticID, out staticID);

                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  item = (clItem)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!string.IsNullOrEmpty(lsr.Hash) && lsr.Hash != "0")
                    uint.TryParse(lsr.Hash, out hash);

                  if (hash != 0 && sr.Exists(hash))
                    item = (clItem)sr.Objects[hash];
                  else
                  {
                    if (lsr.Mode != 'P') // nested object
                    {
                      item = new clItem();
                      if (hash != 0) sr.Objects[hash] = item;
                      item.Load(sr);
                    }
                  }
                }
                Loot[n1]= item;
              }
            }
            if (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "29C923748A023CBA")
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "29C923748A023CBA")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
          }
          continue;
            
          case "5D303567F903710A": // Energy
          {
            FSItem lsr = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if (lsr.Mode == 'E' && lsr.FieldID == "5D303567F903710A")
                break;
              Energy = lsr.AsInt();
            }
            else
            {
              while (lsr.Mode != 'E' || lsr.Mode == 'E' && lsr.FieldID != "5D303567F903710A")
              {
                lsr = sr.Read();
                if (sr.EndFile) break;
              }
            }
          }
          continue;
            
        }
      }
    }

    /// <summary>
    /// Applies mod text on top of this location. It looks for a clLocation object at the root and
    /// hands it to LoadMod(ReadItem) only when that object has at least one field. The reader's
    /// root is freed whether or not loading throws, and exceptions reach the caller.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem itemCl = sr.RootObject.ReadObject("clLocation");
		      try
		      {
	      
		        if (itemCl != null && itemCl.Fields != null &&
		          itemCl.Fields.Count > 0)
		        {
	            LoadMod(itemCl);
		        }
		      }
		      catch (Exception e)
		      {
		        throw e;
		      }
		      finally
		      {
		        sr.RootObject.Free();
		      }
        }
      }
    }

    /// <summary>
    /// Overlays mod data: only fields present in sr change, and everything else keeps its value.
    /// Static list entries are matched by StaticObjectID and updated in place, or created and
    /// registered when new. References are either switched to another static object by ValueID or
    /// modded in place.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;

      int arrCnt;
      long staticID = 0;
      ReadItem item, subItem;

      // Scalars are read only when present, so a mod can change a single field.
      if (sr.Exists("ID"))
      {
        this.ID = sr.ReadInt64("ID");
      }
            // Each entry must carry a nonzero StaticObjectID to be used; entries without one are
            // ignored. A matching existing entry is updated by its own LoadMod, so AbItems must be
            // non-null when the mod lists any static entry.
            subItem = sr.ReadObject("AbItems");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clAbilityItem existItem = null;
			            foreach (clAbilityItem exItem in this.AbItems)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.LoadMod(kvp.Value);
			            }
			            else
			            {
				            if (sr.Exists("AbItems"))
				            {
				              // A new entry is loaded, appended, then registered under its static
				              // ID in both ClassCreator.StaticObjects and
				              // ClassCreator.AllStaticObjects, replacing any object already stored
				              // under that ID.
				              existItem = new clAbilityItem();
				              existItem.LoadMod(kvp.Value);
			                this.AbItems.Add(existItem);
							        if (kvp.Value.Exists("StaticObjectID"))
							        {
				                existItem.clAbilityItem_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
				                ClassCreator.StaticObjects[existItem.clAbilityItem_ObjectID] = existItem;
								        ClassCreator.AllStaticObjects[existItem.clAbilityItem_ObjectID] = existItem;
							        }
				            }
			            }
			          }
              }
            }
            // A ValueID switches the reference to the static object with that ID from
            // ClassCreator.AllStaticObjects; a zero or unknown ID leaves the current reference.
            // Without ValueID the mod is applied to the current object, which must then be
            // non-null.
            if (sr.Exists("LocationType"))
            {
              item = sr.ReadObject("LocationType");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.LocationType = (clLocationType)ClassCreator.AllStaticObjects[staticID];
                }
                else
					      {
                	this.LocationType.LoadMod(item);
								}
              }
            }
      if (sr.Exists("X"))
      {
        this.X = sr.ReadInt32("X");
      }
      if (sr.Exists("Y"))
      {
        this.Y = sr.ReadInt32("Y");
      }
      if (sr.Exists("Level"))
      {
        this.Level = sr.ReadInt32("Level");
      }
      if (sr.Exists("Name"))
      {
        this.Name = sr.ReadString("Name");
      }
            if (sr.Exists("Room"))
            {
              item = sr.ReadObject("Room");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.Room = (clRoom)ClassCreator.AllStaticObjects[staticID];
                }
                else
					      {
                	this.Room.LoadMod(item);
								}
              }
            }
      if (sr.Exists("Radius"))
      {
        this.Radius = sr.ReadInt32("Radius");
      }
      if (sr.Exists("Time"))
      {
        this.Time = sr.ReadInt32("Time");
      }
            if (sr.Exists("Resource"))
            {
              item = sr.ReadObject("Resource");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.Resource = (clResource)ClassCreator.AllStaticObjects[staticID];
                }
                else
					      {
                	this.Resource.LoadMod(item);
								}
              }
            }
      // Visibility comes as an enum name. An empty value gives Hidden, and a name TryParse rejects
      // gives the enum's zero value.
      string val = "";
      if (sr.Exists("Visibility"))
      {
        eVisibility eval = eVisibility.Hidden;
        val = sr.ReadString("Visibility");
        if (!string.IsNullOrEmpty(val))
          Enum.TryParse<eVisibility>(val, out eval);
        this.Visibility = eval;
      }
            // Inner locations, and the satellites below, follow the same matching as AbItems; new
            // ones take clLocation_ObjectID from the mod.
            subItem = sr.ReadObject("InnerLocations");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clLocation existItem = null;
			            foreach (clLocation exItem in this.InnerLocations)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.LoadMod(kvp.Value);
			            }
			            else
			            {
				            if (sr.Exists("InnerLocations"))
				            {
				              existItem = new clLocation();
				              existItem.LoadMod(kvp.Value);
			                this.InnerLocations.Add(existItem);
							        if (kvp.Value.Exists("StaticObjectID"))
							        {
				                existItem.clLocation_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
				                ClassCreator.StaticObjects[existItem.clLocation_ObjectID] = existItem;
								        ClassCreator.AllStaticObjects[existItem.clLocation_ObjectID] = existItem;
							        }
				            }
			            }
			          }
              }
            }
            if (sr.Exists("InnerOf"))
            {
              item = sr.ReadObject("InnerOf");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.InnerOf = (clLocation)ClassCreator.AllStaticObjects[staticID];
                }
                else
					      {
                	this.InnerOf.LoadMod(item);
								}
              }
            }
      if (sr.Exists("BiomeNum"))
      {
        this.BiomeNum = sr.ReadInt32("BiomeNum");
      }
            if (sr.Exists("BiomeType"))
            {
              item = sr.ReadObject("BiomeType");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.BiomeType = (clBiomeType)ClassCreator.AllStaticObjects[staticID];
                }
                else
					      {
                	this.BiomeType.LoadMod(item);
								}
              }
            }
            if (sr.Exists("Dweller"))
            {
              item = sr.ReadObject("Dweller");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.Dweller = (clDweller)ClassCreator.AllStaticObjects[staticID];
                }
                else
					      {
                	this.Dweller.LoadMod(item);
								}
              }
            }
            subItem = sr.ReadObject("Satellites");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clLocation existItem = null;
			            foreach (clLocation exItem in this.Satellites)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.LoadMod(kvp.Value);
			            }
			            else
			            {
				            if (sr.Exists("Satellites"))
				            {
				              existItem = new clLocation();
				              existItem.LoadMod(kvp.Value);
			                this.Satellites.Add(existItem);
							        if (kvp.Value.Exists("StaticObjectID"))
							        {
				                existItem.clLocation_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
				                ClassCreator.StaticObjects[existItem.clLocation_ObjectID] = existItem;
								        ClassCreator.AllStaticObjects[existItem.clLocation_ObjectID] = existItem;
							        }
				            }
			            }
			          }
              }
            }
            subItem = sr.ReadObject("Loot");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clItem existItem = null;
			            foreach (clItem exItem in this.Loot)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.LoadMod(kvp.Value);
			            }
			            else
			            {
				            if (sr.Exists("Loot"))
				            {
				              existItem = new clItem();
				              existItem.LoadMod(kvp.Value);
			                this.Loot.Add(existItem);
							        if (kvp.Value.Exists("StaticObjectID"))
							        {
				                existItem.clItem_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
				                ClassCreator.StaticObjects[existItem.clItem_ObjectID] = existItem;
								        ClassCreator.AllStaticObjects[existItem.clItem_ObjectID] = existItem;
							        }
				            }
			            }
			          }
              }
            }
      if (sr.Exists("Energy"))
      {
        this.Energy = sr.ReadInt32("Energy");
      }
    }

    /// <summary>
    /// Same wrapper as LoadMod(string), but it applies InitMod.
    /// </summary>
    public override void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem itemCl = sr.RootObject.ReadObject("clLocation");
		      try
		      {
	      
		        if (itemCl != null && itemCl.Fields != null &&
		          itemCl.Fields.Count > 0)
		        {
	            InitMod(itemCl);
		        }
		      }
		      catch (Exception e)
		      {
		        throw e;
		      }
		      finally
		      {
		        sr.RootObject.Free();
		      }
        }
      }
    }

    /// <summary>
    /// A narrower pass than LoadMod: it changes no scalars and creates no entries. It only switches
    /// references that name a ValueID to static objects, and passes the matching sub-data to
    /// InitMod of existing static list entries. List entries not already present are ignored.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;

      int arrCnt;
      long staticID = 0;
      ReadItem item, subItem;

            subItem = sr.ReadObject("AbItems");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clAbilityItem existItem = null;
			            foreach (clAbilityItem exItem in this.AbItems)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.InitMod(kvp.Value);
			            }
			          }
              }
            }
            if (sr.Exists("LocationType"))
            {
              item = sr.ReadObject("LocationType");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.LocationType = (clLocationType)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
            if (sr.Exists("Room"))
            {
              item = sr.ReadObject("Room");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.Room = (clRoom)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
            if (sr.Exists("Resource"))
            {
              item = sr.ReadObject("Resource");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.Resource = (clResource)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
            subItem = sr.ReadObject("InnerLocations");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clLocation existItem = null;
			            foreach (clLocation exItem in this.InnerLocations)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.InitMod(kvp.Value);
			            }
			          }
              }
            }
            if (sr.Exists("InnerOf"))
            {
              item = sr.ReadObject("InnerOf");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.InnerOf = (clLocation)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
            if (sr.Exists("BiomeType"))
            {
              item = sr.ReadObject("BiomeType");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.BiomeType = (clBiomeType)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
            if (sr.Exists("Dweller"))
            {
              item = sr.ReadObject("Dweller");
              if (item != null)
              {
                // for static objects only 
                if (item.Exists("ValueID"))
                {
                  staticID = item.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                    this.Dweller = (clDweller)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
            subItem = sr.ReadObject("Satellites");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clLocation existItem = null;
			            foreach (clLocation exItem in this.Satellites)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.InitMod(kvp.Value);
			            }
			          }
              }
            }
            subItem = sr.ReadObject("Loot");
            if (subItem != null)
            {
              foreach (KeyValuePair<string, ReadItem> kvp in subItem.Fields)
              {
			          staticID = 0;
				        if (kvp.Value.Exists("StaticObjectID"))
				          staticID = kvp.Value.ReadInt64("StaticObjectID");
				        if (staticID != 0)
				        {
			            clItem existItem = null;
			            foreach (clItem exItem in this.Loot)
			            {
				            if (exItem != null && exItem.Static_ObjectID == staticID)
				            {
					            existItem = exItem;
					            break;
				            }
			            }
			            if (existItem != null)
			            {
				            existItem.InitMod(kvp.Value);
			            }
			          }
              }
            }
    }
    
    /// <summary>
    /// Returns the tagged string form, using clLocation as the tag when none is given.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if (tag_name == "")
        tag_name = "clLocation";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    
    /// <summary>
    /// Writes the tagged form: a ClassID that Deserialize checks, then every field. Scalars are
    /// always written, except Visibility, which appears only when nonzero. References and list
    /// entries are written as an ObjectID for static objects or as a Hash, with the object's body
    /// nested the first time its hash is seen in sw.ObjSet. Null entries write nothing.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "")
        tag_name = "clLocation";
      if (sw == null)
        sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Deserialize reads the fields only when this exact value comes back as ClassID.
      sw.WriteField("ClassID", 8233199136616433080);
            sw.WriteField("ID", ID);
      if(AbItems != null)
      {
        sw.WriteObject("AbItems");
        sw.WriteField("Count", AbItems.Count);
        for (int n1 = 0; n1 < AbItems.Count; n1++)
        {
          if (AbItems[n1] != null)
          {
            if (AbItems[n1].clAbilityItem_ObjectID != 0)
            {
              sw.WriteField("AbItems[" + n1 + "].ObjectID", AbItems[n1].clAbilityItem_ObjectID);
            }
            else
            {
              // The hash is written even for the first occurrence, so Deserialize can register the
              // body it reads under it. The hash enters sw.ObjSet only after the nested body has
              // been written.
              sw.WriteField("AbItems[" + n1 + "].Hash", AbItems[n1].GetHashCode());
              if (!sw.ObjSet.Contains(AbItems[n1].GetHashCode()))
              {
                AbItems[n1].Serialize(sw, "AbItems[" + n1 + "]");
                sw.ObjSet.Add(AbItems[n1].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("AbItems");
      }
      if(LocationType != null)
      {
        if (LocationType.clLocationType_ObjectID != 0)
        {
          sw.WriteField("LocationType.ObjectID", LocationType.clLocationType_ObjectID);
        }
        else
        {
          sw.WriteField("LocationType.Hash", LocationType.GetHashCode());
          if (!sw.ObjSet.Contains(LocationType.GetHashCode()))
          {
            LocationType.Serialize(sw, "LocationType");
            sw.ObjSet.Add(LocationType.GetHashCode());
          }
        }
      }
      // These are written even when zero or empty, unlike in Save.
      sw.WriteField("X", X);
      sw.WriteField("Y", Y);
      sw.WriteField("Level", Level);
      sw.WriteField("Name", Name);
      if(Room != null)
      {
        if (Room.clRoom_ObjectID != 0)
        {
          sw.WriteField("Room.ObjectID", Room.clRoom_ObjectID);
        }
        else
        {
          sw.WriteField("Room.Hash", Room.GetHashCode());
          if (!sw.ObjSet.Contains(Room.GetHashCode()))
          {
            Room.Serialize(sw, "Room");
            sw.ObjSet.Add(Room.GetHashCode());
          }
        }
      }
      sw.WriteField("Radius", Radius);
      sw.WriteField("Time", Time);
      if(Resource != null)
      {
        if (Resource.clResource_ObjectID != 0)
        {
          sw.WriteField("Resource.ObjectID", Resource.clResource_ObjectID);
        }
        else
        {
          sw.WriteField("Resource.Hash", Resource.GetHashCode());
          if (!sw.ObjSet.Contains(Resource.GetHashCode()))
          {
            Resource.Serialize(sw, "Resource");
            sw.ObjSet.Add(Resource.GetHashCode());
          }
        }
      }
      // Written as the enum name; Deserialize reads an empty value as Hidden.
      if ((int)Visibility != 0)
        sw.WriteField("Visibility", Visibility.ToString());
      if(InnerLocations != null)
      {
        sw.WriteObject("InnerLocations");
        sw.WriteField("Count", InnerLocations.Count);
        for (int n1 = 0; n1 < InnerLocations.Count; n1++)
        {
          if (InnerLocations[n1] != null)
          {
            if (InnerLocations[n1].clLocation_ObjectID != 0)
            {
              sw.WriteField("InnerLocations[" + n1 + "].ObjectID", InnerLocations[n1].clLocation_ObjectID);
            }
            else
            {
              sw.WriteField("InnerLocations[" + n1 + "].Hash", InnerLocations[n1].GetHashCode());
              if (!sw.ObjSet.Contains(InnerLocations[n1].GetHashCode()))
              {
                InnerLocations[n1].Serialize(sw, "InnerLocations[" + n1 + "]");
                sw.ObjSet.Add(InnerLocations[n1].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("InnerLocations");
      }
      if(InnerOf != null)
      {
        if (InnerOf.clLocation_ObjectID != 0)
        {
          sw.WriteField("InnerOf.ObjectID", InnerOf.clLocation_ObjectID);
        }
        else
        {
          sw.WriteField("InnerOf.Hash", InnerOf.GetHashCode());
          if (!sw.ObjSet.Contains(InnerOf.GetHashCode()))
          {
            InnerOf.Serialize(sw, "InnerOf");
            sw.ObjSet.Add(InnerOf.GetHashCode());
          }
        }
      }
      sw.WriteField("BiomeNum", BiomeNum);
      if(BiomeType != null)
      {
        if (BiomeType.clBiomeType_ObjectID != 0)
        {
          sw.WriteField("BiomeType.ObjectID", BiomeType.clBiomeType_ObjectID);
        }
        else
        {
          sw.WriteField("BiomeType.Hash", BiomeType.GetHashCode());
          if (!sw.ObjSet.Contains(BiomeType.GetHashCode()))
          {
            BiomeType.Serialize(sw, "BiomeType");
            sw.ObjSet.Add(BiomeType.GetHashCode());
          }
        }
      }
      if(Dweller != null)
      {
        if (Dweller.clDweller_ObjectID != 0)
        {
          sw.WriteField("Dweller.ObjectID", Dweller.clDweller_ObjectID);
        }
        else
        {
          sw.WriteField("Dweller.Hash", Dweller.GetHashCode());
          if (!sw.ObjSet.Contains(Dweller.GetHashCode()))
          {
            Dweller.Serialize(sw, "Dweller");
            sw.ObjSet.Add(Dweller.GetHashCode());
          }
        }
      }
      if(Satellites != null)
      {
        sw.WriteObject("Satellites");
        sw.WriteField("Count", Satellites.Count);
        for (int n1 = 0; n1 < Satellites.Count; n1++)
        {
          if (Satellites[n1] != null)
          {
            if (Satellites[n1].clLocation_ObjectID != 0)
            {
              sw.WriteField("Satellites[" + n1 + "].ObjectID", Satellites[n1].clLocation_ObjectID);
            }
            else
            {
              sw.WriteField("Satellites[" + n1 + "].Hash", Satellites[n1].GetHashCode());
              if (!sw.ObjSet.Contains(Satellites[n1].GetHashCode()))
              {
                Satellites[n1].Serialize(sw, "Satellites[" + n1 + "]");
                sw.ObjSet.Add(Satellites[n1].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Satellites");
      }
      if(Loot != null)
      {
        sw.WriteObject("Loot");
        sw.WriteField("Count", Loot.Count);
        for (int n1 = 0; n1 < Loot.Count; n1++)
        {
          if (Loot[n1] != null)
          {
            if (Loot[n1].clItem_ObjectID != 0)
            {
              sw.WriteField("Loot[" + n1 + "].ObjectID", Loot[n1].clItem_ObjectID);
            }
            else
            {
              sw.WriteField("Loot[" + n1 + "].Hash", Loot[n1].GetHashCode());
              if (!sw.ObjSet.Contains(Loot[n1].GetHashCode()))
              {
                Loot[n1].Serialize(sw, "Loot[" + n1 + "]");
                sw.ObjSet.Add(Loot[n1].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Loot");
      }
      sw.WriteField("Energy", Energy);
      sw.WriteEndObject(tag_name);
    }
    
    /// <summary>
    /// Parses data, finds the object tagged tag_name (clLocation by default) and returns a new
    /// location filled from it. Null is returned when the root or that object is missing or has no
    /// fields. The location is created first, so a ClassID other than this class's gives a location
    /// with only constructor defaults. The reader's root is freed in every case.
    /// </summary>
    public static clLocation Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "")
        tag_name = "clLocation";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem itemSubj = sr.RootObject.ReadObject(tag_name);
					try
					{
				
			      if (itemSubj != null && itemSubj.Fields != null &&
			        itemSubj.Fields.Count > 0)
			      {
				      clLocation retObj = new clLocation();
				      long cls_id = itemSubj.ReadInt64("ClassID");
				      if(cls_id == 8233199136616433080)
				        retObj.Deserialize(itemSubj, isStatic);
				      return retObj;
			      }
					}
					catch (Exception e)
					{
						throw e;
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
    /// Fills this location from a tagged object. References are reset to null and lists to new
    /// empty lists first, so a field missing from sr ends up null or empty rather than keeping its
    /// old value. Lists that are present are resized to their stored Count. With isStatic, a
    /// StaticObjectID in sr becomes clLocation_ObjectID, and the location is registered in
    /// ClassCreator.AllStaticObjects if that ID is not taken yet.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
			this.AbItems = new List<clAbilityItem>();
			this.LocationType = null;
			this.Room = null;
			this.Resource = null;
			this.InnerLocations = new List<clLocation>();
			this.InnerOf = null;
			this.BiomeType = null;
			this.Dweller = null;
			this.Satellites = new List<clLocation>();
			this.Loot = new List<clItem>();
			if (sr != null)
			{
				int hash = 0;
				long staticID = 0;
				ReadItem item = null;
				
				
				// The non-short-circuit & evaluates both operands; when either is false, nothing
				// is registered.
				if (sr.Exists("StaticObjectID") & isStatic )
				{
		        clLocation_ObjectID = sr.ReadInt64("StaticObjectID");
		        // The first object registered under an ID wins. A later location with the same ID
		        // keeps the ID in its own field but is not registered.
		        if (clLocation_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLocation_ObjectID))
		          ClassCreator.AllStaticObjects[clLocation_ObjectID] = this;
			  }
				                this.ID = sr.ReadInt64("ID");
				item = sr.ReadObject("AbItems");
				if (item != null)
				{
				                          // Entries are addressed by index keys such as
				                          // AbItems[0].ObjectID or AbItems[0].Hash. An index with
				                          // neither key stays null, which is how the writer's null
				                          // entries come back.
				                          int arrCnt = item.ReadInt32("Count");
													this.AbItems = new List<clAbilityItem>(new clAbilityItem[arrCnt]);
                          for (int n1 = 0; n1 < arrCnt; n1++)
													{
														if (item.Exists("AbItems[" + n1 + "].ObjectID"))
														{
															staticID = item.ReadInt64("AbItems[" + n1 + "].ObjectID");
															if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
																this.AbItems[n1] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
														}
														else if (item.Exists("AbItems[" + n1 + "]") || item.Exists("AbItems[" + n1 + "].Hash"))
														{
															// A hash seen earlier in this string reuses that
															// object. Otherwise the nested body is read into a
															// new object, which is registered under the hash
															// only after its own Deserialize returns.
															hash = item.ReadInt32("AbItems[" + n1 + "].Hash");
															if (hash != 0 && item.StringReader.Exists(hash))
															{
																this.AbItems[n1] = (clAbilityItem)item.StringReader.Objects[hash];
															}
															else
															{
																this.AbItems[n1] = new clAbilityItem();
																ReadItem subItem = item.ReadObject("AbItems[" + n1 + "]");
																this.AbItems[n1].Deserialize(subItem, isStatic);
															  if (hash != 0) item.StringReader.Objects[hash] = this.AbItems[n1];
															}
														}
													}																				
				}
				
				// An ObjectID key takes priority over a Hash or nested object for the same field.
				// An ObjectID unknown to ClassCreator.StaticObjects leaves the field null, as
				// reset above.
				if (sr.Exists("LocationType.ObjectID"))
					{
						staticID = sr.ReadInt64("LocationType.ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							this.LocationType = (clLocationType)ClassCreator.StaticObjects[staticID];
					}
					else if (sr.Exists("LocationType") || sr.Exists("LocationType.Hash"))
					{
						hash = sr.ReadInt32("LocationType.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							this.LocationType = (clLocationType)sr.StringReader.Objects[hash];
						}
						else
						{
							this.LocationType = new clLocationType();
							item = sr.ReadObject("LocationType");
							this.LocationType.Deserialize(item, isStatic);
							if (hash != 0) sr.StringReader.Objects[hash] = this.LocationType;
						}
					}
								                // Scalars are read by name without an existence
								                // check.
								                this.X = sr.ReadInt32("X");
                this.Y = sr.ReadInt32("Y");
                this.Level = sr.ReadInt32("Level");
                this.Name = sr.ReadString("Name");
				
				if (sr.Exists("Room.ObjectID"))
					{
						staticID = sr.ReadInt64("Room.ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							this.Room = (clRoom)ClassCreator.StaticObjects[staticID];
					}
					else if (sr.Exists("Room") || sr.Exists("Room.Hash"))
					{
						hash = sr.ReadInt32("Room.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							this.Room = (clRoom)sr.StringReader.Objects[hash];
						}
						else
						{
							this.Room = new clRoom();
							item = sr.ReadObject("Room");
							this.Room.Deserialize(item, isStatic);
							if (hash != 0) sr.StringReader.Objects[hash] = this.Room;
						}
					}
								                this.Radius = sr.ReadInt32("Radius");
                this.Time = sr.ReadInt32("Time");
				
				if (sr.Exists("Resource.ObjectID"))
					{
						staticID = sr.ReadInt64("Resource.ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							this.Resource = (clResource)ClassCreator.StaticObjects[staticID];
					}
					else if (sr.Exists("Resource") || sr.Exists("Resource.Hash"))
					{
						hash = sr.ReadInt32("Resource.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							this.Resource = (clResource)sr.StringReader.Objects[hash];
						}
						else
						{
							this.Resource = new clResource();
							item = sr.ReadObject("Resource");
							this.Resource.Deserialize(item, isStatic);
							if (hash != 0) sr.StringReader.Objects[hash] = this.Resource;
						}
					}
								// An empty value leaves Hidden, and a name TryParse rejects gives
								// the enum's zero value. The assignment notifies any attached
								// handler.
								string val = "";
				{
				  eVisibility eval = eVisibility.Hidden;
					val = sr.ReadString("Visibility");
					if (!string.IsNullOrEmpty(val))
						Enum.TryParse<eVisibility>(val, out eval);
					this.Visibility = eval;
				}
				
				item = sr.ReadObject("InnerLocations");
				if (item != null)
				{
				                          int arrCnt = item.ReadInt32("Count");
													this.InnerLocations = new List<clLocation>(new clLocation[arrCnt]);
                          for (int n1 = 0; n1 < arrCnt; n1++)
													{
														if (item.Exists("InnerLocations[" + n1 + "].ObjectID"))
														{
															staticID = item.ReadInt64("InnerLocations[" + n1 + "].ObjectID");
															if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
																this.InnerLocations[n1] = (clLocation)ClassCreator.StaticObjects[staticID];
														}
														else if (item.Exists("InnerLocations[" + n1 + "]") || item.Exists("InnerLocations[" + n1 + "].Hash"))
														{
															hash = item.ReadInt32("InnerLocations[" + n1 + "].Hash");
															if (hash != 0 && item.StringReader.Exists(hash))
															{
																this.InnerLocations[n1] = (clLocation)item.StringReader.Objects[hash];
															}
															else
															{
																this.InnerLocations[n1] = new clLocation();
																ReadItem subItem = item.ReadObject("InnerLocations[" + n1 + "]");
																this.InnerLocations[n1].Deserialize(subItem, isStatic);
															  if (hash != 0) item.StringReader.Objects[hash] = this.InnerLocations[n1];
															}
														}
													}																				
				}
				
				if (sr.Exists("InnerOf.ObjectID"))
					{
						staticID = sr.ReadInt64("InnerOf.ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							this.InnerOf = (clLocation)ClassCreator.StaticObjects[staticID];
					}
					else if (sr.Exists("InnerOf") || sr.Exists("InnerOf.Hash"))
					{
						hash = sr.ReadInt32("InnerOf.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							this.InnerOf = (clLocation)sr.StringReader.Objects[hash];
						}
						else
						{
							this.InnerOf = new clLocation();
							item = sr.ReadObject("InnerOf");
							this.InnerOf.Deserialize(item, isStatic);
							if (hash != 0) sr.StringReader.Objects[hash] = this.InnerOf;
						}
					}
								                this.BiomeNum = sr.ReadInt32("BiomeNum");
				
				if (sr.Exists("BiomeType.ObjectID"))
					{
						staticID = sr.ReadInt64("BiomeType.ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							this.BiomeType = (clBiomeType)ClassCreator.StaticObjects[staticID];
					}
					else if (sr.Exists("BiomeType") || sr.Exists("BiomeType.Hash"))
					{
						hash = sr.ReadInt32("BiomeType.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							this.BiomeType = (clBiomeType)sr.StringReader.Objects[hash];
						}
						else
						{
							this.BiomeType = new clBiomeType();
							item = sr.ReadObject("BiomeType");
							this.BiomeType.Deserialize(item, isStatic);
							if (hash != 0) sr.StringReader.Objects[hash] = this.BiomeType;
						}
					}
				
				if (sr.Exists("Dweller.ObjectID"))
					{
						staticID = sr.ReadInt64("Dweller.ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							this.Dweller = (clDweller)ClassCreator.StaticObjects[staticID];
					}
					else if (sr.Exists("Dweller") || sr.Exists("Dweller.Hash"))
					{
						hash = sr.ReadInt32("Dweller.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							this.Dweller = (clDweller)sr.StringReader.Objects[hash];
						}
						else
						{
							this.Dweller = new clDweller();
							item = sr.ReadObject("Dweller");
							this.Dweller.Deserialize(item, isStatic);
							if (hash != 0) sr.StringReader.Objects[hash] = this.Dweller;
						}
					}
				
				item = sr.ReadObject("Satellites");
				if (item != null)
				{
				                          int arrCnt = item.ReadInt32("Count");
													this.Satellites = new List<clLocation>(new clLocation[arrCnt]);
                          for (int n1 = 0; n1 < arrCnt; n1++)
													{
														if (item.Exists("Satellites[" + n1 + "].ObjectID"))
														{
															staticID = item.ReadInt64("Satellites[" + n1 + "].ObjectID");
															if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
																this.Satellites[n1] = (clLocation)ClassCreator.StaticObjects[staticID];
														}
														else if (item.Exists("Satellites[" + n1 + "]") || item.Exists("Satellites[" + n1 + "].Hash"))
														{
															hash = item.ReadInt32("Satellites[" + n1 + "].Hash");
															if (hash != 0 && item.StringReader.Exists(hash))
															{
																this.Satellites[n1] = (clLocation)item.StringReader.Objects[hash];
															}
															else
															{
																this.Satellites[n1] = new clLocation();
																ReadItem subItem = item.ReadObject("Satellites[" + n1 + "]");
																this.Satellites[n1].Deserialize(subItem, isStatic);
															  if (hash != 0) item.StringReader.Objects[hash] = this.Satellites[n1];
															}
														}
													}																				
				}
				
				item = sr.ReadObject("Loot");
				if (item != null)
				{
				                          int arrCnt = item.ReadInt32("Count");
													this.Loot = new List<clItem>(new clItem[arrCnt]);
                          for (int n1 = 0; n1 < arrCnt; n1++)
													{
														if (item.Exists("Loot[" + n1 + "].ObjectID"))
														{
															staticID = item.ReadInt64("Loot[" + n1 + "].ObjectID");
															if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
																this.Loot[n1] = (clItem)ClassCreator.StaticObjects[staticID];
														}
														else if (item.Exists("Loot[" + n1 + "]") || item.Exists("Loot[" + n1 + "].Hash"))
														{
															hash = item.ReadInt32("Loot[" + n1 + "].Hash");
															if (hash != 0 && item.StringReader.Exists(hash))
															{
																this.Loot[n1] = (clItem)item.StringReader.Objects[hash];
															}
															else
															{
																this.Loot[n1] = new clItem();
																ReadItem subItem = item.ReadObject("Loot[" + n1 + "]");
																this.Loot[n1].Deserialize(subItem, isStatic);
															  if (hash != 0) item.StringReader.Objects[hash] = this.Loot[n1];
															}
														}
													}																				
				}
				                // Energy is the last field read.
				                this.Energy = sr.ReadInt32("Energy");
			}
    }
  }
}
