/*
 * Holds the rule for how a new condition meets one a character already has, and stores that rule
 * in several formats. Evolve uses Progression, an ordered list of condition types, to pick what to
 * apply. It may change the duration passed by reference, and it removes a replaced condition from
 * the character. The other methods come in mirrored pairs: SerializeBin and DeserializeBin,
 * SerializeBinVersionSafe and the static ReadField readers, Save and Load, and Serialize and
 * Deserialize, while LoadMod and InitMod patch a live object. Each format writes a referenced
 * object as a static ID, as a hash back reference or in full, so a shared instance is read back as
 * one object.
 */
namespace LogicEngine
{
  using System;
  using System.IO;
  using System.Collections.Generic;
  
  
  /// <summary>
  /// Every format below writes and reads the same three fields: Progression, Mode and AddBonus. A
  /// new field therefore needs matching code in each writer and each reader.
  /// </summary>
  public class clConditionEvolve : ISerializeBin
  {
    #region static
    
    /// <summary>
    /// Only the parameterless constructor raises this event, so objects made by the copy
    /// constructor or by Clone do not fire it. DeserializeObject and DeserializeObjectVersionSafe
    /// build through that constructor, so they do fire it.
    /// </summary>
    public static System.Action<clConditionEvolve> OnObjectCreated;
    
    /// <summary>
    /// Containing objects read a nonzero value through Static_ObjectID and then write an ID
    /// reference instead of the contents, as this class does for its own Progression elements and
    /// AddBonus. Deserialize sets this field only when isStatic is true.
    /// </summary>
    public long clConditionEvolve_ObjectID;
    
    public long Static_ObjectID {
      get {
        return clConditionEvolve_ObjectID;
      }
    }
    
    #endregion
    /// <summary>
    /// Maps a field key to the reader for that field in the version-safe binary format. Each field
    /// is registered under two keys: a hash built from two numbers, and a hash of its name and
    /// type. These are the two strings SerializeBinVersionSafe writes before each field.
    /// </summary>
    private static Dictionary<string,DReadclConditionEvolveField> ReadField = new Dictionary<string, DReadclConditionEvolveField>();
    
    /// <summary>
    /// Runs once per type before first use and fills ReadField with one reader per field. Each
    /// lambda must read exactly what the matching block of SerializeBinVersionSafe writes. A new
    /// field therefore needs a reader here, a block there and a higher field count.
    /// </summary>
    static clConditionEvolve() {
      Dictionary<string,DReadclConditionEvolveField> d = ReadField;
      string dx = Utils.GetHash("Progression", "List<clConditionType>");
      DReadclConditionEvolveField df;
      (ReadField[Utils.GetHash(525636490580322644L, 4990679061932117451L)]) = df = ( (GBufferReader  br, clConditionEvolve  obj)  =>  {
        int itemType = 0;
        int len = 0;
        len = br.ReadInt32();
        // A length of -1 stands for a null list. It stays distinct from an empty list, which has
        // length 0.
        if ((len == -1))
          {
            obj.Progression = null;
          }
        else
          {
            obj.Progression = new List<clConditionType>();
            for (int i = 0; (i < len); i = (i + 1))
              {
                // Element encoding: -1 is a null entry, and -2 is followed by a 64-bit static ID.
                // Any other value is the element's hash, followed by the class name and the
                // contents only the first time that hash occurs in the stream.
                itemType = br.ReadInt32();
                if ((itemType == -1))
                  {
                    obj.Progression.Add(null);
                  }
                else
                  {
                    if ((itemType == -2))
                      {
                        long static_id = br.ReadInt64();
                        // An unknown or zero static ID adds a null entry instead of failing, so
                        // the list keeps its stored length.
                        if (((static_id != 0) 
                              && ClassCreator.StaticObjects.ContainsKey(static_id)))
                          {
                            obj.Progression.Add(((clConditionType)(ClassCreator.StaticObjects[static_id])));
                          }
                        else
                          {
                            obj.Progression.Add(null);
                          }
                      }
                    else
                      {
                        // A hash already seen in this stream is a back reference. The earlier
                        // instance is reused, so an element shared by several places stays one
                        // object.
                        if (br.ContainReadObject(itemType))
                          {
                            obj.Progression.Add(((clConditionType)(br.GetReadObject(itemType))));
                          }
                        else
                          {
                            // ClassCreator.Create maps the stored class name to an instance. If
                            // the result is null or not a clConditionType, a null entry is added
                            // and no contents are read for it.
                            clConditionType res = (ClassCreator.Create(br.ReadString()) as clConditionType);
                            if ((res != null))
                              {
                                // The instance is registered under its hash before its contents
                                // are read. A reference back to it from inside those contents then
                                // resolves to this same object.
                                br.AddToReadObject(itemType, res);
                                res.DeserializeBinVersionSafe(br);
                              }
                            obj.Progression.Add(res);
                          }
                      }
                  }
              }
          }
        });
      // Registers the same reader again under the name-and-type hash. DeserializeFieldVersionSafe
      // tries that key when the first key is unknown.
      d[dx] = df;
      Dictionary<string,DReadclConditionEvolveField> dy = ReadField;
      string dz = Utils.GetHash("Mode", "eStackMode");
      (ReadField[Utils.GetHash(541521405700278031L, 901809482693674803L)]) = df = ( (GBufferReader  br, clConditionEvolve  obj)  =>  {
        // Mode is stored as its underlying int and cast back directly.
        obj.Mode = ((eStackMode)(br.ReadInt32()));
        });
      dy[dz] = df;
      Dictionary<string,DReadclConditionEvolveField> d0 = ReadField;
      string d1 = Utils.GetHash("AddBonus", "clAbility");
      (ReadField[Utils.GetHash(7242878387982241153L, 6558119227042850098L)]) = df = ( (GBufferReader  br, clConditionEvolve  obj)  =>  {
        int itemType = 0;
        // Uses the same -1, -2 and hash encoding as a Progression element, applied to a single
        // clAbility.
        itemType = br.ReadInt32();
        if ((itemType == -1))
          {
            obj.AddBonus = null;
          }
        else
          {
            if ((itemType == -2))
              {
                long static_id = br.ReadInt64();
                if (((static_id != 0) 
                      && ClassCreator.StaticObjects.ContainsKey(static_id)))
                  {
                    obj.AddBonus = ((clAbility)(ClassCreator.StaticObjects[static_id]));
                  }
                else
                  {
                    obj.AddBonus = null;
                  }
              }
            else
              {
                if (br.ContainReadObject(itemType))
                  {
                    obj.AddBonus = ((clAbility)(br.GetReadObject(itemType)));
                  }
                else
                  {
                    // The ability is registered before DeserializeBinVersionSafe runs, so nested
                    // references back to it resolve to this instance.
                    obj.AddBonus = (ClassCreator.Create(br.ReadString()) as clAbility);
                    if ((obj.AddBonus != null))
                      {
                        br.AddToReadObject(itemType, obj.AddBonus);
                        obj.AddBonus.DeserializeBinVersionSafe(br);
                      }
                  }
              }
          }
        });
      d0[d1] = df;
    }
    
    private delegate void DReadclConditionEvolveField(GBufferReader br, clConditionEvolve obj);
    
    /// <summary>
    /// This is the identity key used by the back-reference tables of every format. The
    /// parameterless constructor sets it, and HashID assigns one on first read for instances that
    /// skipped that constructor, such as copies.
    /// </summary>
    private int hashID = 0;
    
    /// <summary>
    /// Returns HashID, an identity assigned per instance rather than a value derived from the
    /// fields. Two objects with equal fields still hash differently.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    public int HashID {
      get {
        // Zero means unassigned. The copy constructor leaves it at zero, so the first read gives
        // the copy its own hash.
        if ((hashID == 0))
          {
            System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
          }
        return hashID;
      }
    }
    
    public clConditionEvolve PrototypeObject = null;
    
    public string EditorObjectName {
      get;
      set;
    }
    
    /// <summary>
    /// Selects the branch Evolve takes: Evolve, Add, or any other value, for which Evolve returns
    /// null.
    /// </summary>
    public eStackMode Mode;
    
    /// <summary>
    /// Ordered stages. Evolve compares and adds a condition's 1-based position in this list.
    /// </summary>
    public List<clConditionType> Progression = new List<clConditionType>();
    
    /// <summary>
    /// The Power of this ability on the old and new condition types scales the remaining time
    /// carried over in Add mode.
    /// </summary>
    public clAbility AddBonus = null;

    /// <summary>
    /// Returns the condition type to apply when newCondition is added to character, or null when
    /// nothing new should be applied. It first finds the first of the character's conditions whose
    /// type is in Progression, with that condition's 1-based stage in pos. If none is found, cond
    /// stays null and pos stays 0.
    /// </summary>
    public clConditionType Evolve(clConditionType newCondition, clCharacter character, ref int duration)
        {
            var pos = 0;
            clCondition cond = null;
            foreach (var condition in character.Conditions)
            {
                if (Progression.Contains(condition.ConditionType))
                {
                    cond = condition;
                    // FindIndex is zero-based, and the +1 makes pos 1-based, so 0 keeps meaning
                    // that nothing was found.
                    pos = Progression.FindIndex(x => x == condition.ConditionType) + 1;
                    break;
                }
            }

            if (Mode == eStackMode.Evolve)
            {
                // The character already holds the last stage (pos equals Count), so nothing
                // further is applied.
                if (cond != null && pos >= Progression.Count)
                    return null;

                if (cond == null)
                    return newCondition;

                // The old stage is removed because the returned type takes its place.
                character.RemoveCondition(cond);

                // A newCondition that is not in Progression gives 0 here. The sum below is then
                // unchanged and the character's current stage is returned again.
                var newPos = Progression.FindIndex(x => x == newCondition) + 1;

                pos = pos + newPos;
                // The two stages are added, and the sum goes through GetMin with Count before the
                // -1 turns it into an index. Example: with Progression A, B, C and the character
                // holding A, pos is 1; adding B gives newPos 2 and pos 3. GetMin of 3 with Count 3
                // gives 3, so the result is Progression[2], which is C.
                return Progression[(pos).GetMin(Progression.Count) - 1];

            }

            if (Mode == eStackMode.Add)
            {
                if (cond != null && AddBonus != null)
                {
                    // The conversion runs only when an old condition exists, AddBonus is set, and
                    // both condition types carry that ability.
                    var oldTimeBonus = cond.ConditionType.GetAbility(AddBonus);
                    var newTimeBonus = newCondition.GetAbility(AddBonus);

                    if (newTimeBonus != null && oldTimeBonus != null)
                    {
                        // Guards the division. A zero Power on the new condition leaves duration
                        // unchanged.
                        if (newTimeBonus.Power != 0)
                        {
                            // The old condition's remaining time is converted by the ratio of the
                            // two Powers and added to duration. Example: old Power 2, TimeLeft 10,
                            // new Power 4 and duration 5 give 5 + 2*10/4 = 10.
                            duration = duration + oldTimeBonus.Power*cond.TimeLeft/newTimeBonus.Power;
                        }
                    }
                }

                // An existing condition at the same or a later stage keeps running: its timer is
                // set to duration and nothing new is applied. pos is 1-based and FindIndex is
                // 0-based. With the old condition at B (pos 2), adding A (index 0) or B (index 1)
                // refreshes B, while adding C (index 2) falls through. A newCondition missing from
                // the list gives -1, which always refreshes.
                if (cond != null && Progression.FindIndex(x => x == newCondition) < pos)
                {
                    cond.TimeLeft = duration;
                    return null;
                }

                // Reached when no condition was found or newCondition is at a later stage. The
                // found condition is removed, and newCondition is returned with the possibly
                // extended duration.
                character.RemoveCondition(cond);
                return newCondition;
            }

            // Any other mode applies nothing through this method.
            return null;
        }
    #region Constructors
    
    #region clConditionEvolve
    
    /// <summary>
    /// Assigns a fresh hash first, then notifies OnObjectCreated. Deserializers that build through
    /// here raise the event before any field is loaded.
    /// </summary>
    public clConditionEvolve() {
      this.hashID = ClassCreator.NewHash;
      if ((OnObjectCreated != null)) {
        OnObjectCreated(this);
      }
    }
    #endregion
    #region GetFieldList
    
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
          { 
        }
    #endregion
    #region GetAbilityFieldList
    
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
          { 
        }
    #endregion
    #region Destructor
    
    ~ clConditionEvolve() {
    }
    #endregion
    
    #region CopyFrom
    
    /// <summary>
    /// Assigns references only, so afterwards the Progression list and AddBonus are shared with
    /// obj. Changing the list through either object changes both. The hash, static ID,
    /// EditorObjectName and PrototypeObject are not copied.
    /// </summary>
    public void CopyFrom(clConditionEvolve obj) {
      if ((obj == null)) {
        return;
      }
      Progression = obj.Progression;
      Mode = obj.Mode;
      AddBonus = obj.AddBonus;
    }
    #endregion
    #region CopyConstructor
    
    /// <summary>
    /// Builds a new Progression list holding the same element references, keeps a null list null,
    /// and shares AddBonus. This constructor does not run the parameterless one. hashID therefore
    /// stays zero until HashID is read, and OnObjectCreated is not raised.
    /// </summary>
    public clConditionEvolve(clConditionEvolve obj) {
      if ((obj == null)) {
        return;
      }
      #region List clConditionType
      if ((obj.Progression != null)) {
        Progression = new List<clConditionType>();
        for (int i = 0; (i < obj.Progression.Count); i = (i + 1)) {
          if ((obj.Progression[i] != null)) {
            // Both branches add the existing element by reference; no new condition type is
            // created for static or non-static entries.
            if (ClassCreator.StaticObjects.ContainsKey(obj.Progression[i].Static_ObjectID)) {
              Progression.Add(obj.Progression[i]);
            }
            else {
              Progression.Add(obj.Progression[i]);
            }
          }
          else {
            Progression.Add(null);
          }
        }
      }
      else Progression = null;
      #endregion
      Mode = obj.Mode;
      #region Ability AddBonus
      if ((obj.AddBonus != null)) {
        
        {
          if (ClassCreator.StaticObjects.ContainsKey(obj.AddBonus.Static_ObjectID)) {
            AddBonus = ((clAbility)(obj.AddBonus));
          }
          else {
            AddBonus = ((clAbility)(obj.AddBonus));
          }
        }
      }
      else AddBonus = null;
      #endregion
    }
    #endregion
    
    #endregion
    #region Clear
    
    /// <summary>
    /// Empties Progression in place, keeping the same list instance, and resets Mode to Replace.
    /// AddBonus is cleared inside the referenced ability rather than set to null, so every holder
    /// of that same instance sees it cleared.
    /// </summary>
    public void Clear() {
      if ((Progression != null)) {
        Progression.Clear();
      }
      this.Mode = eStackMode.Replace;
      if ((AddBonus != null)) {
        this.AddBonus.Clear();
      }
    }
    #endregion
    #region Clone
    
    /// <summary>
    /// Gives the same result as the copy constructor: a new list of shared elements and a shared
    /// AddBonus.
    /// </summary>
    public clConditionEvolve Clone() {
      return new clConditionEvolve(this);
    }
    #endregion
    #region SerializeToBinFile
    
    /// <summary>
    /// Writes the unversioned binary form. DeserializeFromBinFile reads it back and skips the
    /// leading class name.
    /// </summary>
    public void SerializeToBinFile(string fileName) {
      System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }
    #endregion
    #region SerializeToBinFileZip
    
    /// <summary>
    /// Compressed with Utils.CompressData; DeserializeFromBinFileZip decompresses before reading.
    /// </summary>
    public void SerializeToBinFileZip(string fileName) {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    #endregion
    #region SerializeBin return byte[]
    
    /// <summary>
    /// This one returns uncompressed bytes, and SerializeBinZip returns compressed bytes. Pair
    /// each with the matching reader.
    /// </summary>
    public byte[] SerializeBin() {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBin(bw);
        return bw.ToArray();
      }
    }
    #endregion
    #region SerializeBinZip return byte[]
    
    public byte[] SerializeBinZip() {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    #endregion
    #region SerializeBin(GBufferWriter)
    
    /// <summary>
    /// Unversioned layout with no field keys or lengths: class name, Progression, Mode as an int,
    /// then AddBonus. Reading depends on this exact order, so adding, removing or reordering a
    /// field makes existing data unreadable by DeserializeBin.
    /// </summary>
    public void SerializeBin(GBufferWriter bw) {
      // DeserializeBin(GBufferReader) does not read this name back. A caller reading through it
      // has to consume it before calling.
      bw.Write("clConditionEvolve");
      #region List clConditionType
      if ((Progression == null)) {
        bw.Write(-1);
      }
      else {
        // The count is written before the elements, which keeps a null list (-1) distinct from an
        // empty list (0).
        bw.Write(Progression.Count);
        for (int i = 0; (i < Progression.Count); i = (i + 1)) {
          if ((Progression[i] == null)) {
            bw.Write(-1);
          }
          else
            {
              // An element with a static ID is written as -2 plus that ID, and the reader fetches
              // it from ClassCreator.StaticObjects instead of rebuilding it.
              if ((Progression[i].Static_ObjectID != 0))
                {
                  bw.Write(-2);
                  bw.Write(Progression[i].Static_ObjectID);
                }
              else
                {
                  // The hash is written every time, but the object's bytes only on its first
                  // occurrence in this writer. AddToSaveObject comes before the nested
                  // SerializeBin, so a cycle back to this element writes just the hash. Example:
                  // the same condition type at positions 0 and 2 is written in full at 0 and as
                  // its hash alone at 2.
                  int hash = Progression[i].HashID;
                  bw.Write(hash);
                  if ((bw.ContainSavedObject(hash) == false))
                    {
                      bw.AddToSaveObject(hash);
                      Progression[i].SerializeBin(bw);
                    }
                }
            }
        }
      }
      #endregion
      // Mode sits between the list and AddBonus, and DeserializeBin reads it at the same point.
      bw.Write(((int)(Mode)));
      #region clAbility AddBonus
      if ((AddBonus == null))
        {
          bw.Write(-1);
        }
      else
        {
          if ((AddBonus.Static_ObjectID != 0))
            {
              bw.Write(-2);
              bw.Write(AddBonus.Static_ObjectID);
            }
          else
            {
              int hash = AddBonus.HashID;
              bw.Write(hash);
              if ((bw.ContainSavedObject(hash) == false))
                {
                  bw.AddToSaveObject(hash);
                  AddBonus.SerializeBin(bw);
                }
            }
        }
      #endregion
    }
    #endregion
    #region SerializeBinVersionSafe - functions for reading object with inner version control of objects
    
    #region SerializeToBinFileVersionSafe
    
    public void SerializeToBinFileVersionSafe(string fileName) {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    #endregion
    #region SerializeToBinFileVersionSafeZip
    
    public void SerializeToBinFileVersionSafeZip(string fileName) {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    #endregion
    #region SerializeBinVersionSafe return byte[]
    
    public byte[] SerializeBinVersionSafe() {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    #endregion
    #region SerializeBinVersionSafeZip return byte[]
    
    public byte[] SerializeBinVersionSafeZip() {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    #endregion
    #region SerializeBinVersionSafe(GBufferWriter)
    
    /// <summary>
    /// Version-tolerant layout: class name, field count, then for each field a numeric-key hash, a
    /// name-and-type hash, the position where the field ends, and the field bytes. A reader can
    /// skip a field it does not know by jumping to that end position.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw) {
      bw.Write("clConditionEvolve");
      // DeserializeBinVersionSafe reads this count, so it must equal the number of field blocks
      // written below.
      bw.Write(3);
      #region clConditionEvolve.Progression:List<clConditionType>                                                //
      bw.Write(Utils.GetHash(525636490580322644L, 4990679061932117451L));
      bw.Write(Utils.GetHash("Progression", "List<clConditionType>"));
      // A placeholder int is written here and overwritten after the field with the end position.
      // Example: if the placeholder sits at 40 and the field ends at 90, position 40 ends up
      // holding 90 and writing resumes at 90.
      int pos_Progression_CalcLen = bw.Position;
      bw.Write(pos_Progression_CalcLen);
      #region List clConditionType
      if ((Progression == null)) {
        bw.Write(-1);
      }
      else {
        bw.Write(Progression.Count);
        for (int i = 0; (i < Progression.Count); i = (i + 1)) {
          if ((Progression[i] == null)) {
            bw.Write(-1);
          }
          else
            {
              if ((Progression[i].Static_ObjectID != 0))
                {
                  bw.Write(-2);
                  bw.Write(Progression[i].Static_ObjectID);
                }
              else
                {
                  int hash = Progression[i].HashID;
                  bw.Write(hash);
                  if ((bw.ContainSavedObject(hash) == false))
                    {
                      // Nested objects use their own version-safe form, which matches the reader
                      // lambdas that call DeserializeBinVersionSafe.
                      bw.AddToSaveObject(hash);
                      // BinSerialize Progression
                      Progression[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
      }
      #endregion
      int pos_Progression_CalcLen_End = bw.Position;
      bw.Position = pos_Progression_CalcLen;
      bw.Write(pos_Progression_CalcLen_End);
      bw.Position = pos_Progression_CalcLen_End;
      #endregion
      #region clConditionEvolve.Mode:eStackMode                                                                  //
      bw.Write(Utils.GetHash(541521405700278031L, 901809482693674803L));
      bw.Write(Utils.GetHash("Mode", "eStackMode"));
      // The same two position variables are reused for each later field.
      pos_Progression_CalcLen = bw.Position;
      bw.Write(pos_Progression_CalcLen);
      bw.Write(((int)(Mode)));
      pos_Progression_CalcLen_End = bw.Position;
      bw.Position = pos_Progression_CalcLen;
      bw.Write(pos_Progression_CalcLen_End);
      bw.Position = pos_Progression_CalcLen_End;
      #endregion
      #region clConditionEvolve.AddBonus:clAbility                                                               //
      bw.Write(Utils.GetHash(7242878387982241153L, 6558119227042850098L));
      bw.Write(Utils.GetHash("AddBonus", "clAbility"));
      pos_Progression_CalcLen = bw.Position;
      bw.Write(pos_Progression_CalcLen);
      #region clAbility AddBonus
      if ((AddBonus == null))
        {
          bw.Write(-1);
        }
      else
        {
          if ((AddBonus.Static_ObjectID != 0))
            {
              bw.Write(-2);
              bw.Write(AddBonus.Static_ObjectID);
            }
          else
            {
              int hash = AddBonus.HashID;
              bw.Write(hash);
              if ((bw.ContainSavedObject(hash) == false))
                {
                  bw.AddToSaveObject(hash);
                  // BinSerialize AddBonus
                  AddBonus.SerializeBinVersionSafe(bw);
                }
            }
        }
      #endregion
      pos_Progression_CalcLen_End = bw.Position;
      bw.Position = pos_Progression_CalcLen;
      bw.Write(pos_Progression_CalcLen_End);
      bw.Position = pos_Progression_CalcLen_End;
      #endregion
    }
    #endregion
    #endregion
    #region DeserializeBin
    
    /// <summary>
    /// Does nothing when the file is missing and leaves every field unchanged.
    /// </summary>
    public void DeserializeFromBinFile(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    }
    #endregion
    #region DeserializeBinZip
    
    public void DeserializeFromBinFileZip(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }
    #endregion
    #region DeserializeBin
    
    /// <summary>
    /// Skips the leading class name without checking it, then reads the fields in SerializeBin
    /// order.
    /// </summary>
    public void DeserializeBin(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    #endregion
    #region DeserializeBinZip
    
    public void DeserializeBinZip(byte[] data) {
      byte[] decompdata = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(decompdata, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    #endregion
    #region DeserializeBin(GBufferReader)
    
    /// <summary>
    /// Must mirror SerializeBin field for field and in the same order: the list, then Mode, then
    /// AddBonus.
    /// </summary>
    public void DeserializeBin(GBufferReader br) {
      #region List clConditionType
      // Progression is replaced with a new list, or null for -1. Elements already present are
      // dropped, not merged.
      int itemType = 0;
      int len = 0;
      len = br.ReadInt32();
      if ((len == -1)) {
        Progression = null;
      }
      else {
        Progression = new List<clConditionType>();
        for (int i = 0; (i < len); i = (i + 1)) {
          itemType = br.ReadInt32();
          if ((itemType == -1)) {
            Progression.Add(null);
          }
          else {
            if ((itemType == -2)) {
              long static_id = br.ReadInt64();
              if (((static_id != 0) 
                      && ClassCreator.StaticObjects.ContainsKey(static_id))) {
                Progression.Add(((clConditionType)(ClassCreator.StaticObjects[static_id])));
              }
              else {
                Progression.Add(null);
              }
            }
            else {
              if (br.ContainReadObject(itemType)) {
                Progression.Add(((clConditionType)(br.GetReadObject(itemType))));
              }
              else {
                // Nested objects are read with DeserializeBin, the unversioned form that
                // SerializeBin wrote for them.
                clConditionType res = (ClassCreator.Create(br.ReadString()) as clConditionType);
                if ((res != null)) {
                  br.AddToReadObject(itemType, res);
                  res.DeserializeBin(br);
                }
                Progression.Add(res);
              }
            }
          }
        }
      }
      #endregion
      Mode = ((eStackMode)(br.ReadInt32()));
      #region ability AddBonus
      itemType = br.ReadInt32();
      if ((itemType == -1)) {
        AddBonus = null;
      }
      else {
        if ((itemType == -2)) {
          long static_id = br.ReadInt64();
          if (((static_id != 0) 
                  && ClassCreator.StaticObjects.ContainsKey(static_id))) {
            AddBonus = ((clAbility)(ClassCreator.StaticObjects[static_id]));
          }
          else {
            AddBonus = null;
          }
        }
        else {
          if (br.ContainReadObject(itemType)) {
            AddBonus = ((clAbility)(br.GetReadObject(itemType)));
          }
          else {
            AddBonus = (ClassCreator.Create(br.ReadString()) as clAbility);
            if ((AddBonus != null)) {
              br.AddToReadObject(itemType, AddBonus);
              AddBonus.DeserializeBin(br);
            }
          }
        }
      }
      #endregion
    }
    #endregion
    #region Static DeserializeObject(byte[])
    
    /// <summary>
    /// Returns a new instance built through the parameterless constructor. It gets a fresh hash and
    /// raises OnObjectCreated before its fields are read.
    /// </summary>
    public static clConditionEvolve DeserializeObject(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    #endregion
    #region Static DeserializeObject(GBufferReader)
    
    public static clConditionEvolve DeserializeObject(GBufferReader br) {
      clConditionEvolve res = new clConditionEvolve();
      res.DeserializeBin(br);
      return res;
    }
    #endregion
    #region Deserialize clConditionEvolve - functions for reading object with inner version control of objects
    
    /// <summary>
    /// Reads the field count, then that many field blocks; the class name must already be consumed.
    /// Any exception stops reading, is logged through Error.AddError and makes the result false.
    /// Fields read before the failure keep their new values.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br) {
      bool result = true;
      try 
        {
          for (int cnt = br.ReadInt32(), fieldIndex = 0; (fieldIndex < cnt); fieldIndex = (fieldIndex + 1)) {
            DeserializeFieldVersionSafe(br);
          }
        }
      catch (Exception e)
        {
          result = false;
          Error.AddError(e.Message);
        }
      return result;
    }
    
    /// <summary>
    /// Tries the numeric-key hash first and the name-and-type hash second. When neither is known,
    /// the field is skipped so later fields still line up.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br) {
      string fieldHash = br.ReadString();
      string fieldName = br.ReadString();
      // This value is the end position that SerializeBinVersionSafe patched in, so assigning it to
      // br.Position jumps past the field's bytes.
      int fieldBeginPos = br.ReadInt32();
      if (ReadField.ContainsKey(fieldHash)) {
        ReadField[fieldHash](br, this);
      }
      else {
        Error.AddError(@"DeserializeBinVersionSafe: HashID clConditionEvolve." + fieldName + (" not found. Try load by hashName..."));
        if (ReadField.ContainsKey(fieldName)) {
          ReadField[fieldName](br, this);
        }
        else {
          Error.AddError(@"DeserializeBinVersionSafe: HashName clConditionEvolve." + fieldName + (" not found. Goto next field."));
          br.Position = fieldBeginPos;
        }
      }
    }
    #endregion
    #region DeserializeBinVersionSafe
    
    /// <summary>
    /// Decompresses the whole file before reading, and does nothing when the file is missing.
    /// </summary>
    public void DeserializeFromBinFileVersionSafeZip(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }
    #endregion
    #region DeserializeBinVersionSafe
    
    public void DeserializeFromBinFileVersionSafe(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    }
    #endregion
    #region DeserializeBinVersionSafe
    
    /// <summary>
    /// Skips the class name, then reads the versioned fields. The bool result of the inner call is
    /// discarded, so failures show only through Error.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    #endregion
    #region DeserializeBinVersionSafeZip
    
    public void DeserializeBinVersionSafeZip(byte[] data) {
      byte[] decompdata = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(decompdata, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    #endregion
    #region Static DeserializeObjectVersionSafe(byte[])
    
    public static clConditionEvolve DeserializeObjectVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    #endregion
    #region Static DeserializeObjectVersionSafe(GBufferReader)
    
    public static clConditionEvolve DeserializeObjectVersionSafe(GBufferReader br) {
      clConditionEvolve res = new clConditionEvolve();
      res.DeserializeBinVersionSafe(br);
      return res;
    }
    #endregion
    #region CalcMaxSize
    
    /// <summary>
    /// Adds to pc the steps Save will report, walking the same objects Save visits. pc.ObjSet keeps
    /// a repeated object from being counted twice, and a first-seen element is counted recursively.
    /// Example: a list of two static elements, Mode 0 and no AddBonus makes two direct MaxValue
    /// increments and five IncMax(1) calls: two for the list header, one per element, and one for
    /// the list end.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc) {
      pc.MaxValue = (pc.MaxValue + 1);
      if ((Progression != null)) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i = 0; (i < Progression.Count); i = (i + 1)) {
          // List Progression
          if ((Progression[i] != null)) {
            if ((Progression[i].clConditionType_ObjectID != 0)) {
              // static object
              pc.IncMax(1);
            }
            else {
              if ((pc.ObjSet.Contains(Progression[i].GetHashCode()) == false)) {
                pc.ObjSet.Add(Progression[i].GetHashCode());
                Progression[i].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      if (((int)(Mode) != 0)) {
        pc.IncMax(1);
      }
      if ((AddBonus != null)) {
        if ((AddBonus.clAbility_ObjectID != 0)) {
          // static object
          pc.IncMax(1);
        }
        else {
          if ((pc.ObjSet.Contains(AddBonus.GetHashCode()) == false)) {
            pc.ObjSet.Add(AddBonus.GetHashCode());
            AddBonus.CalcMaxSize(pc);
          }
          else pc.IncMax(1);
        }
      }
      pc.MaxValue = (pc.MaxValue + 1);
    }
    #endregion
    #region Save FileStringSaver
    
    /// <summary>
    /// With a ProgressCalc, computes the progress total first. The whole text is built in memory
    /// and then written to the file in one step, whereas SaveStr lets the saver write to the file
    /// itself. The root is tagged with the class ID and its own hash.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null) {
      if ((prg != null)) {
        CalcMaxSize(prg);
      }
      byte[] resultArray = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        this.Save(fs, "clConditionEvolve", "7F4B6F8EEB05E6C0", ((uint)(this.GetHashCode())).ToString(), "");
        resultArray = fs.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, resultArray);
    }
    #endregion
    #region SaveStr
    
    public void SaveStr(string fileName, ProgressCalc prg = null) {
      if ((prg != null)) {
        CalcMaxSize(prg);
      }
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        this.Save(fs, "clConditionEvolve", "7F4B6F8EEB05E6C0", ((uint)(this.GetHashCode())).ToString(), "");
      }
    }
    #endregion
    #region Save
    
    /// <summary>
    /// Writes an object as a sequence of items: 'O' opens an object or list, 'P' is a single value
    /// or reference, and 'E' closes. Load dispatches on the field IDs written here, so they must
    /// stay in step with it. An empty objID, as used for list elements, writes an opening item
    /// without class or field IDs.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
      if ((objID != "")) {
        fs.Write(new FSItem('O')
              {
                Name = objName,
                FieldType = "Class",
                ClassID = "7F4B6F8EEB05E6C0",
                FieldID = objID,
                KeyValue = key,
                Hash = objHash
              });
      }
      else {
        fs.Write(new FSItem('O')
              {
                Name = objName,
                KeyValue = key,
                Hash = objHash
              });
      }
      // A null list writes nothing, so Load leaves Progression as it was.
      if ((Progression != null)) {
        fs.Write(new FSItem('O')
              {
                Name = "Progression",
                FieldID = "074B6F9A6E05E954",
                ListType = "List",
                FieldType = "Class",
                ClassID = "4542742A42718DCB",
                Hash = ((uint)(Progression.GetHashCode())).ToString()
                         
          });
        // The element count comes first, and Load uses it to size the list before reading the
        // elements.
        fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = Progression.Count.ToString()});
        for (int i = 0; (i < Progression.Count); i = (i + 1)) {
          if ((Progression[i] != null)) {
            if ((Progression[i].clConditionType_ObjectID != 0)) {
              fs.Write(new FSItem('P') {Name = "Progression[" + i + "]", StaticID = Progression[i].clConditionType_ObjectID.ToString()});
            }
            else {
              // fs.ObjSet makes an object shared by several places be written in full once. Later
              // places write only its hash, which Load resolves through sr.Objects.
              if ((fs.ObjSet.Contains(Progression[i].GetHashCode()) == false)) {
                fs.ObjSet.Add(Progression[i].GetHashCode());
                Progression[i].Save(fs, "Progression[" + i + "]",
                      "", ((uint)(Progression[i].GetHashCode())).ToString(), "");
              }
              else {
                fs.Write(new FSItem('P') {Name = "Progression[" + i + "]", Hash = ((uint)(Progression[i].GetHashCode())).ToString()});
              }
            }
          }
          else {
            // A null element becomes an item with the value null and no static ID or hash, which
            // Load keeps as a null entry.
            fs.Write(new FSItem('P') {Name = "Progression[" + i + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E') {Name = "Progression", FieldID = "074B6F9A6E05E954"});
      }
      // Mode is written as its name only when its numeric value is nonzero; otherwise Load keeps
      // the Mode the object already has.
      if (((int)(Mode) != 0)) {
        fs.Write(new FSItem('P') {Name = "Mode", 
                      FieldID = "0783DED97109070F", 
                      FieldType = "Enum", 
                      ClassID = "0C83DEF24F090733", Value = Mode.ToString()});
      }
      #region ability AddBonus
      if ((AddBonus != null)) {
        if ((AddBonus.clAbility_ObjectID != 0)) {
          fs.Write(new FSItem('P') {
                        Name = "AddBonus",
                        ClassID = "5B031EB0CA8C6532",
                        FieldType = "Class",
                        FieldID = "6483DF84FB090D81",
                        StaticID = AddBonus.clAbility_ObjectID.ToString()
                      });
        }
        else {
          if ((fs.ObjSet.Contains(AddBonus.GetHashCode()) == false)) {
            fs.ObjSet.Add(AddBonus.GetHashCode());
            AddBonus.Save(fs, "AddBonus", "6483DF84FB090D81", ((uint)(AddBonus.GetHashCode())).ToString(), "");
          }
          else {
            fs.Write(new FSItem('P') {
                            Name = "AddBonus",
                            Hash = ((uint)(AddBonus.GetHashCode())).ToString(),
                            ClassID = "5B031EB0CA8C6532",
                            FieldType = "Class",
                            FieldID = "6483DF84FB090D81"
                          });
          }
        }
      }
      #endregion
      // The closing item repeats the name and field ID of the opening one. Load returns at the
      // first 'E' its own loop reads.
      fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
    }
    #endregion
    #region Load
    
    /// <summary>
    /// Reads the file into memory first, whereas LoadStr passes the file name to the loader. Both
    /// do nothing when the file is missing.
    /// </summary>
    public void Load(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        byte[] array = System.IO.File.ReadAllBytes(fileName);
        using (FileStringLoader sr = new FileStringLoader(array, prg))
        {
          Load(sr);
        }
      }
    }
    #endregion
    #region LoadStr
    
    public void LoadStr(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        using (FileStringLoader sr = new FileStringLoader(fileName, prg))
        {
          Load(sr);
        }
      }
    }
    #endregion
    #region Load
    
    /// <summary>
    /// Reads items until this object's closing 'E' or the end of the file, dispatching on FieldID.
    /// An item whose field ID matches no case is passed over, and fields absent from the data keep
    /// their current values.
    /// </summary>
    public void Load(FileStringLoader sr) {
      while ((sr.EndFile == false)) {
        FSItem fsi = sr.Read();
        
        if ((fsi.Mode == 'E')) return;
        switch (fsi.FieldID)
          {
          case ("074B6F9A6E05E954"):
            {
              FSItem fsi_Progression_1 = fsi;
              if (((fsi.ListType == "List") 
                          && (fsi.FieldType == "Class"))) {
                if ((fsi_Progression_1.ClassID == "4542742A42718DCB"))
                  {
                    fsi_Progression_1 = sr.Read();
                    int table_Len;
                    // A count that fails to parse leaves table_Len at 0, which gives an empty
                    // list.
                    int.TryParse(fsi_Progression_1.Value, out table_Len);
                    { // loaded struct List clConditionType
                      // The list is pre-sized with nulls so each element can be stored by index. A
                      // list cut short by an early 'E' keeps null entries at its end.
                      Progression = new List<clConditionType>(new clConditionType[table_Len]);
                      for (int i = 0; (i < table_Len); i = (i + 1))
                        {
                          fsi_Progression_1 = sr.Read();
                          if (((fsi_Progression_1.Mode == 'E') 
                                && (fsi_Progression_1.FieldID == "074B6F9A6E05E954")))
                            {
                              break;
                            }
                          long static_id = 0;
                          uint hash = 0;
                          clConditionType value = null;
                          // Resolution order for an element: a static ID from
                          // ClassCreator.StaticObjects, then a hash already loaded into
                          // sr.Objects, then a 'P' item with neither, which stays null. Last comes
                          // an 'O' item, a nested object that is loaded in place.
                          if ((string.IsNullOrEmpty(fsi_Progression_1.StaticID) == false)
                                      && (fsi_Progression_1.StaticID != "0")) {
                            long.TryParse(fsi_Progression_1.StaticID, out static_id);
                          }
                          if (((static_id != 0) 
                                      && ClassCreator.StaticObjects.ContainsKey(static_id))) {
                            value = ((clConditionType)(ClassCreator.StaticObjects[static_id]));
                          }
                          else {
                            if ((string.IsNullOrEmpty(fsi_Progression_1.Hash) == false)
                                          && (fsi_Progression_1.Hash != "0")) {
                              uint.TryParse(fsi_Progression_1.Hash, out hash);
                            }
                            if (((hash != 0) 
                                          && sr.Exists(hash))) {
                              value = ((clConditionType)(sr.Objects[hash]));
                            }
                            else {
                              if ((fsi_Progression_1.Mode == 'P')) {
                                
                              }
                              else {
                                value = new clConditionType();
                                if ((hash != 0)) {
                                  // Registered before value.Load, so later items that refer back
                                  // by this hash get the same instance.
                                  sr.Objects[hash] = value;
                                }
                                value.Load(sr);
                              }
                            }
                          }
                          Progression[i] = value;
                        }
                    }
                  }
              }
              // Reads ahead to the 'E' that carries Progression's field ID, so the main loop
              // resumes after the list. It also runs when the list header did not match, which
              // skips over the list's contents.
              while (((fsi_Progression_1.Mode != 'E') 
                          || ((fsi_Progression_1.Mode == 'E') 
                          && (fsi_Progression_1.FieldID != "074B6F9A6E05E954")))) {
                fsi_Progression_1 = sr.Read();
                if (sr.EndFile) break;
              }
              break;
            }
          case ("0783DED97109070F"):
            {
              FSItem fsi_Progression_1 = fsi;
              if (((fsi_Progression_1.FieldType == "Enum") 
                          && (fsi_Progression_1.ClassID == "0C83DEF24F090733"))) {
                if (((fsi_Progression_1.Mode == 'E') 
                            && (fsi_Progression_1.FieldID == "0783DED97109070F"))) {
                }
                else {
                  // An empty value leaves Mode as Replace.
                  eStackMode value = eStackMode.Replace;
                  if ((string.IsNullOrEmpty(fsi_Progression_1.Value) == false)) {
                    Enum.TryParse(fsi_Progression_1.Value, out value);
                  }
                  Mode = value;
                }
              }
              else {
                // A Mode item with an unexpected type or class ID is skipped by reading ahead to
                // an 'E' that carries Mode's field ID.
                while (((fsi_Progression_1.Mode != 'E') 
                            || ((fsi_Progression_1.Mode == 'E') 
                            && (fsi_Progression_1.FieldID != "0783DED97109070F")))) {
                  fsi_Progression_1 = sr.Read();
                  if (sr.EndFile) break;
                }
              }
              break;
            }
          case ("6483DF84FB090D81"):
            {
              FSItem fsi_AddBonus_2 = fsi;
              if (((fsi_AddBonus_2.FieldType == "Class") 
                          && (fsi_AddBonus_2.ClassID == "5B031EB0CA8C6532"))) {
                if (((fsi_AddBonus_2.Mode == 'E') 
                            && (fsi_AddBonus_2.FieldID == "6483DF84FB090D81"))) {
                }
                else {
                  long static_id = 0;
                  uint hash = 0;
                  clAbility value = null;
                  if ((string.IsNullOrEmpty(fsi_AddBonus_2.StaticID) == false)
                              && (fsi_AddBonus_2.StaticID != "0")) {
                    long.TryParse(fsi_AddBonus_2.StaticID, out static_id);
                  }
                  if (((static_id != 0) 
                              && ClassCreator.StaticObjects.ContainsKey(static_id))) {
                    value = ((clAbility)(ClassCreator.StaticObjects[static_id]));
                  }
                  else {
                    if ((string.IsNullOrEmpty(fsi_AddBonus_2.Hash) == false)
                                  && (fsi_AddBonus_2.Hash != "0")) {
                      uint.TryParse(fsi_AddBonus_2.Hash, out hash);
                    }
                    if (((hash != 0) 
                                  && sr.Exists(hash))) {
                      value = ((clAbility)(sr.Objects[hash]));
                    }
                    else {
                      if ((fsi_AddBonus_2.Mode == 'P')) {
                        
                      }
                      else {
                        // The ability is registered under its hash before loading, so references
                        // back to it from within its own items resolve to this instance.
                        value = new clAbility();
                        if ((hash != 0)) {
                          sr.Objects[hash] = value;
                        }
                        value.Load(sr);
                      }
                    }
                  }
                  AddBonus = value;
                }
              }
              else {
                while (((fsi_AddBonus_2.Mode != 'E') 
                            || ((fsi_AddBonus_2.Mode == 'E') 
                            && (fsi_AddBonus_2.FieldID != "6483DF84FB090D81")))) {
                  fsi_AddBonus_2 = sr.Read();
                  if (sr.EndFile) break;
                }
              }
              break;
            }
          }
      }
    }
    #endregion
    #region Load - from mod with bool versionsafe
    
    /// <summary>
    /// Applies a text patch. It parses data, finds the root block named clConditionEvolve and
    /// applies it only when that block has fields. The parsed root is freed in the finally block
    /// whether or not applying throws.
    /// </summary>
    public void LoadMod(string data) {
      using (GStringReader sr = new GStringReader(data))
      {
        if ((sr.RootObject != null)) {
          ReadItem rootSR = sr.RootObject.ReadObject("clConditionEvolve");
          try {
            if (((rootSR != null) 
                        && ((rootSR.Fields != null) 
                        && (rootSR.Fields.Count > 0)))) {
              LoadMod(rootSR);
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
    #endregion
    #region Load
    
    /// <summary>
    /// Patches rather than replaces, so only entries present in sr change anything. Progression
    /// entries are matched to existing elements by static ID and patched in place. An ID with no
    /// match adds a new element and registers it in both static tables, and entries without a
    /// static ID are ignored.
    /// </summary>
    public void LoadMod(ReadItem sr) {
      if ((sr == null)) {
        return;
      }
      int tmpRefId = 0;
      long staticID = 0;
      ReadItem objSR = null;
      ReadItem objSRList = null;
      string editorObjName = "";
      #region List clConditionType Progression
      objSRList = sr.ReadObject("Progression");
      if ((objSRList != null)) {
        foreach (var objSRpair in objSRList.Fields)
          {
            staticID = 0;
            if (objSRpair.Value.Exists("StaticObjectID")) {
              staticID = objSRpair.Value.ReadInt64("StaticObjectID");
            }
            if ((staticID != 0)) {
              clConditionType findedObj = null;
              // Throws if Progression is null.
              foreach (var item in Progression)
                {
                  if ((item != null && item.Static_ObjectID == staticID)) {
                    findedObj = item;
                    break;
                  }
                }
              if ((findedObj != null)) {
                findedObj.LoadMod(objSRpair.Value);
              }
              else {
                if (sr.Exists("Progression")) {
                  findedObj = new clConditionType();
                  findedObj.LoadMod(objSRpair.Value);
                  this.Progression.Add(findedObj);
                  if (objSRpair.Value.Exists("StaticObjectID")) {
                    findedObj.clConditionType_ObjectID = objSRpair.Value.ReadInt64("StaticObjectID");
                    // Registering the new element in both tables makes it reachable by its ID for
                    // later loads and for other objects that refer to it.
                    ClassCreator.StaticObjects[findedObj.clConditionType_ObjectID] = findedObj;
                    ClassCreator.AllStaticObjects[findedObj.clConditionType_ObjectID] = findedObj;
                  }
                }
              }
            }
            else {
              // not supported without staticID
            }
          }
      }
      #endregion
      #region enum eStackMode Mode
      // Mode changes only when its key is present, and an empty value sets it to Replace.
      if (sr.Exists("Mode")) {
        eStackMode valueMode = eStackMode.Replace;
        editorObjName = sr.ReadString("Mode");
        if (String.IsNullOrEmpty(editorObjName) == false) {
          Enum.TryParse(editorObjName, out valueMode);
        }
        Mode = valueMode;
      }
      #endregion
      #region ability AddBonus
      // Without a ValueID the mod is applied to the current AddBonus, which must not be null.
      if (sr.Exists("AddBonus")) {
        objSR = sr.ReadObject("AddBonus");
        if ((objSR != null)) {
          // A ValueID swaps in a shared ability from ClassCreator.AllStaticObjects. An unknown or
          // zero ID leaves AddBonus as it was.
          if (objSR.Exists("ValueID")) {
            staticID = objSR.ReadInt64("ValueID");
            if (((staticID != 0) 
                        && ClassCreator.AllStaticObjects.ContainsKey(staticID))) {
              AddBonus = ((clAbility)(ClassCreator.AllStaticObjects[staticID]));
            }
          }
          else {
            // LoadMod property
            AddBonus.LoadMod(objSR);
          }
        }
      }
      #endregion
    }
    #endregion
    #region Init - from mod with bool versionsafe
    
    /// <summary>
    /// Uses the same parsing and cleanup as LoadMod(string), but applies InitMod to the root block.
    /// </summary>
    public void InitMod(string data) {
      using (GStringReader sr = new GStringReader(data))
      {
        if ((sr.RootObject != null)) {
          ReadItem rootSR = sr.RootObject.ReadObject("clConditionEvolve");
          try {
            if (((rootSR != null) 
                        && ((rootSR.Fields != null) 
                        && (rootSR.Fields.Count > 0)))) {
              InitMod(rootSR);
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
    #endregion
    #region Init
    
    /// <summary>
    /// A narrower patch than LoadMod. Existing Progression elements matched by static ID get
    /// InitMod, and unmatched IDs are ignored instead of appended. Mode is not read, and AddBonus
    /// can only be swapped by ValueID.
    /// </summary>
    public void InitMod(ReadItem sr) {
      if ((sr == null)) {
        return;
      }
      int tmpRefId = 0;
      long staticID = 0;
      ReadItem objSR = null;
      ReadItem objSRList = null;
      #region List clConditionType Progression
      objSRList = sr.ReadObject("Progression");
      if ((objSRList != null)) {
        foreach (var objSRpair in objSRList.Fields)
          {
            staticID = 0;
            if (objSRpair.Value.Exists("StaticObjectID")) {
              staticID = objSRpair.Value.ReadInt64("StaticObjectID");
            }
            if ((staticID != 0)) {
              clConditionType findedObj = null;
              foreach (var item in Progression)
                {
                  if ((item != null && item.Static_ObjectID == staticID)) {
                    findedObj = item;
                    break;
                  }
                }
              if ((findedObj != null)) {
                findedObj.InitMod(objSRpair.Value);
              }
            }
            else {
              // not supported without staticID
            }
          }
      }
      #endregion
      #region ability AddBonus
      if (sr.Exists("AddBonus")) {
        objSR = sr.ReadObject("AddBonus");
        if ((objSR != null)) {
          if (objSR.Exists("ValueID")) {
            staticID = objSR.ReadInt64("ValueID");
            if (((staticID != 0) 
                        && ClassCreator.AllStaticObjects.ContainsKey(staticID))) {
              AddBonus = ((clAbility)(ClassCreator.AllStaticObjects[staticID]));
            }
          }
        }
      }
      #endregion
    }
    #endregion
    #region Serialize
    
    /// <summary>
    /// An empty tag name falls back to the class name, which Deserialize also uses by default.
    /// </summary>
    public string Serialize(string tag_name) {
      if ((tag_name == "")) {
        tag_name = "clConditionEvolve";
      }
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    #endregion
    #region Serialize
    
    /// <summary>
    /// Writes a tagged text object: a fixed ClassID that Deserialize checks, Progression with its
    /// Count and per-element entries, Mode when nonzero, and AddBonus. A static element is written
    /// as ObjectID; any other element is written as Hash plus a nested block on first occurrence.
    /// Null elements write no entry, so Deserialize leaves them null.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name) {
      if ((tag_name == "")) {
        tag_name = "clConditionEvolve";
      }
      if ((sw == null)) {
        sw = new GStringWriter();
      }
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 9172547725689218752);
      if ((Progression != null)) {
        sw.WriteObject("Progression");
        sw.WriteField("Count", Progression.Count);
        for (int i = 0; (i < Progression.Count); i = (i + 1)) {
          if ((Progression[i] != null)) {
            if ((Progression[i].clConditionType_ObjectID != 0)) {
              sw.WriteField("Progression[" + i + "].ObjectID"
                    ,  Progression[i].clConditionType_ObjectID);
            }
            else {
              sw.WriteField("Progression[" + i + "].Hash"
                    ,  Progression[i].GetHashCode());
              // The nested block is written before the hash enters sw.ObjSet. A later element with
              // the same hash writes only its Hash field.
              if ((sw.ObjSet.Contains(Progression[i].GetHashCode()) == false)) {
                Progression[i].Serialize(sw, "Progression[" + i + "]");
                sw.ObjSet.Add(Progression[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Progression");
      }
      if (((int)(Mode) != 0)) {
        sw.WriteField("Mode", Mode.ToString());
      }
      if ((AddBonus != null)) {
        if ((AddBonus.clAbility_ObjectID != 0)) {
          sw.WriteField("AddBonus.ObjectID"
                ,  AddBonus.clAbility_ObjectID);
        }
        else {
          sw.WriteField("AddBonus.Hash"
                ,  AddBonus.GetHashCode());
          if ((sw.ObjSet.Contains(AddBonus.GetHashCode()) == false)) {
            AddBonus.Serialize(sw, "AddBonus");
            sw.ObjSet.Add(AddBonus.GetHashCode());
          }
        }
      }
      sw.WriteEndObject(tag_name);
    }
    #endregion
    #region Static Deserialize
    
    /// <summary>
    /// Returns null when the text has no root or the tagged block is missing or empty. A block
    /// whose ClassID differs still returns a new, unfilled object rather than null.
    /// </summary>
    public static clConditionEvolve Deserialize(string data, string tag_name, bool isStatic=false) {
      if ((tag_name == "")) {
        tag_name = "clConditionEvolve";
      }
      using (GStringReader sr = new GStringReader(data))
      {
        if ((sr.RootObject != null)) {
          ReadItem rootSR = sr.RootObject.ReadObject(tag_name);
          #region Create object
          try {
            if (((rootSR != null) 
                        && ((rootSR.Fields != null) 
                        && (rootSR.Fields.Count > 0)))) {
              clConditionEvolve res = new clConditionEvolve();
              long class_id = rootSR.ReadInt64("ClassID");
              if ((class_id == 9172547725689218752L)) {
                res.Deserialize(rootSR, isStatic);
              }
              return res;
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
          #endregion
        }
      }
      return null;
    }
    #endregion
    #region Deserialize
    
    /// <summary>
    /// Replaces the state: Progression is reset to an empty list and AddBonus to null before
    /// reading, so a null sr yields an empty list, not a null one. With isStatic, the stored
    /// StaticObjectID is adopted. This instance is registered in AllStaticObjects unless that ID is
    /// already taken.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic=false) {
      Progression = new List<clConditionType>();
      AddBonus = null;
      if ((sr != null)) {
        int tmpRefId = 0;
        long staticID = 0;
        ReadItem objSR = null;
        ReadItem objSRList = null;
        int cnt = 0;
        string editorObjName = "";
        if ((sr.Exists("StaticObjectID") && isStatic)) {
          clConditionEvolve_ObjectID = sr.ReadInt64("StaticObjectID");
          if (((clConditionEvolve_ObjectID != 0) 
                      && (ClassCreator.AllStaticObjects.ContainsKey(clConditionEvolve_ObjectID) == false))) {
            ClassCreator.AllStaticObjects[clConditionEvolve_ObjectID] = this;
          }
        }
        #region List clConditionType Progression
        objSRList = sr.ReadObject("Progression");
        if ((objSRList != null)) {
          cnt = objSRList.ReadInt32("Count");
          // Pre-sized with nulls, so an index with neither key, or with an unknown static ID,
          // stays null.
          Progression = new List<clConditionType>(new clConditionType[cnt]);
          for (int i = 0; (i < cnt); i = (i + 1)) {
            if (objSRList.Exists("Progression[" + i + "].ObjectID")) {
              staticID = objSRList.ReadInt64("Progression[" + i + "].ObjectID");
              if (((staticID != 0) 
                          && (ClassCreator.StaticObjects.ContainsKey(staticID) == true))) {
                Progression[i] = ((clConditionType)(ClassCreator.StaticObjects[staticID]));
              }
            }
            else if (((objSRList.Exists("Progression[" + i + "]") == true) || objSRList.Exists("Progression[" + i + "].Hash"))) {
              tmpRefId = objSRList.ReadInt32("Progression[" + i + "].Hash");
              if (((tmpRefId != 0) 
                          && objSRList.StringReader.Exists(tmpRefId))) {
                Progression[i] = ((clConditionType)(objSRList.StringReader.Objects[tmpRefId]));
              }
              else {
                Progression[i] = new clConditionType();
                ReadItem objSubSR = objSRList.ReadObject("Progression[" + i + "]");
                Progression[i].Deserialize(objSubSR, isStatic);
                if ((tmpRefId != 0)) {
                  objSRList.StringReader.Objects[tmpRefId] = Progression[i];
                }
              }
            }
          }
        }
        #endregion
        #region enum eStackMode Mode
        {
          eStackMode valueMode = eStackMode.Replace;
          // A missing or empty Mode becomes Replace. This differs from Load and LoadMod, which
          // leave Mode unchanged.
          editorObjName = sr.ReadString("Mode");
          if (String.IsNullOrEmpty(editorObjName) == false) {
            Enum.TryParse(editorObjName, out valueMode);
          }
          Mode = valueMode;
        }
        #endregion
        #region ability AddBonus
        // AddBonus is resolved in the same order as list elements: static ID first, then a shared
        // hash, then a nested block.
        if (sr.Exists("AddBonus.ObjectID")) {
          staticID = sr.ReadInt64("AddBonus.ObjectID");
          if (((staticID != 0) 
                      && ClassCreator.StaticObjects.ContainsKey(staticID))) {
            AddBonus = ((clAbility)(ClassCreator.StaticObjects[staticID]));
          }
        }
        else if (((sr.Exists("AddBonus") == true) || sr.Exists("AddBonus.Hash"))) {
          tmpRefId = sr.ReadInt32("AddBonus.Hash");
          if (((tmpRefId != 0) 
                      && sr.StringReader.Exists(tmpRefId))) {
            AddBonus = ((clAbility)(sr.StringReader.Objects[tmpRefId]));
          }
          else {
            AddBonus = new clAbility();
            ReadItem objSubSR = sr.ReadObject("AddBonus");
            AddBonus.Deserialize(objSubSR, isStatic);
            if ((tmpRefId != 0)) {
              sr.StringReader.Objects[tmpRefId] = AddBonus;
            }
          }
        }
        #endregion
      }
    }
    #endregion
  }
}
