namespace LogicEngine {
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

/// <summary>
/// Fields are public and are read and written directly by every serializer below, so adding a field
/// means extending each writer/reader pair, CalcMaxSize, the copy paths and the field counts
/// together.
/// </summary>
public class clAbilityItem: BaseObject, ISerializeBin
{
	/// <summary>
	/// Text comes entirely from the referenced clAbility, so two items pointing at the same ability
	/// print identically; the fallback text is used when Ability is null.
	/// </summary>
	public override string ToString()
	{
        return Ability != null ? Ability.ToString() : "*Ability null*";
    }
    /// <summary>
    /// Static hook raised from the parameterless constructor only; the copy constructor and Clone
    /// do not raise it, while the deserialize factories and loaders that call new clAbilityItem()
    /// do.
    /// </summary>
    public static Action<clAbilityItem> OnObjectCreated;
    #region Generated
    #region static override long clAbilityItem_ObjectID
    /// <summary>
    /// Static object ID; when nonzero the instance is treated as a shared registered object, and
    /// Save, Serialize and CalcMaxSize write or count just this ID instead of the body. It is set
    /// by LoadMod when a patch adds a new item and by Deserialize when isStatic is true.
    /// </summary>
    public long clAbilityItem_ObjectID;
    /// <summary>
    /// Exposes the static ID through the base-class property so code holding a BaseObject
    /// reference, including the binary writers and the copy constructor, can test for it.
    /// </summary>
    public override long Static_ObjectID { get { return clAbilityItem_ObjectID; } }
    #endregion
    
    #region class clAbilityItem : BaseObject, ISerializeBin

    #region EditorObjectName
    public override string EditorObjectName  { get; set; }
    #endregion
    /// <summary>
    /// Runtime parameter list filled lazily by SetParams; it is not copied by CopyFrom or the copy
    /// constructor, not reset by Clear, and not written by any serializer here.
    /// </summary>
    public List<clAbilityParameter> Params = new List<clAbilityParameter>();
	public clAbility Ability = null;
	/// <summary>
	/// Starts at 10 on construction, but Clear sets it to 0 rather than back to this default.
	/// </summary>
	public int Priority = 10;
	public int Power = 0;
	public int Percent = 0;
	public int Duration = 0;
	public float Damage = 0;
	public BaseObject Obj = null;
	public bool GroupEffect = false;
	public bool Instant = false;

    /// <summary>
    /// Field initializers have already run when the hook fires, so subscribers see the default
    /// values (Priority 10, empty Params, null references), not deserialized data.
    /// </summary>
    public clAbilityItem() : base()
    {
		OnObjectCreated?.Invoke(this);
	}
	
    /// <summary>
    /// Adds nothing of its own and forwards false instead of goInDeep, so the base implementation
    /// never walks deeper from here.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false) 
	{
		
		base.GetFieldList(list, false);
	}
    /// <summary>
    /// Unlike GetFieldList, the goInDeep flag is passed through unchanged.
    /// </summary>
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) 
	{
		
		base.GetAbilityFieldList(list, goInDeep);
	}
	~clAbilityItem()
	{
	}
    /// <summary>
    /// Shallow copy: the AbItems list, Ability and Obj are shared by reference and ID is copied, so
    /// both objects end up with the same identity and any change to the list shows in both. A null
    /// source leaves this object untouched; Params and the static object ID are not copied.
    /// </summary>
    public void CopyFrom(clAbilityItem obj)
    {
		if (obj == null) return;
		ID = obj.ID;
		AbItems = obj.AbItems;
		Ability = obj.Ability;
		Priority = obj.Priority;
		Power = obj.Power;
		Percent = obj.Percent;
		Duration = obj.Duration;
		Damage = obj.Damage;
		Obj = obj.Obj;
		GroupEffect = obj.GroupEffect;
		Instant = obj.Instant;
	}
    /// <summary>
    /// Copy constructor used by Clone; a null source leaves every field at its default but still
    /// runs the base constructor. Unlike CopyFrom it gives the copy a fresh ID and a new AbItems
    /// list.
    /// </summary>
    public clAbilityItem(clAbilityItem obj) : base()
    {
		if (obj == null) return;
		// A new identifier is taken so the copy is distinct from the source in ID-keyed lookups;
		// CopyFrom by contrast reuses the source ID.
		ID = Uin.NewUIN;
        if (obj.AbItems != null)
        {
            AbItems = new List<clAbilityItem>();
            for (int i0 = 0; i0 < obj.AbItems.Count; i0++)
            {
                if (obj.AbItems[i0] != null)
                {
					// Registered static items are shared rather than cloned, so patching a
					// registered definition affects every copy that references it; null slots stay
					// null to keep list indices aligned.
					if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i0].Static_ObjectID))
					{
						AbItems.Add(obj.AbItems[i0]);
					}
					else
					{
						// Unregistered children are cloned recursively through this same
						// constructor, so each one also receives a fresh ID.
						AbItems.Add(new clAbilityItem(obj.AbItems[i0]));
					}
				}
				else AbItems.Add(null);
            }
        }
        else AbItems = null;
        if (obj.Ability != null)
        {
			// Ability is assigned by reference in both branches, so the copy and the source share
			// the same clAbility object.
			if (ClassCreator.StaticObjects.ContainsKey(obj.Ability.Static_ObjectID))
			{
				Ability = obj.Ability;
			}
			else
			{
				Ability = obj.Ability;
			}
		}
		else Ability = null;
		Priority = obj.Priority;
		Power = obj.Power;
		Percent = obj.Percent;
		Duration = obj.Duration;
		Damage = obj.Damage;
        if (obj.Obj != null)
        {
			// Registered objects are shared; any other object is duplicated through new
			// BaseObject(...), which gives the copy the runtime type BaseObject whatever the
			// source's type was.
			if (ClassCreator.StaticObjects.ContainsKey(obj.Obj.Static_ObjectID))
			{
				Obj = obj.Obj;
			}
			else
			{
				Obj = new BaseObject(obj.Obj);
			}
		}
		else Obj = null;
		GroupEffect = obj.GroupEffect;
		Instant = obj.Instant;
	}
	/// <summary>
	/// Calls Clear on the referenced Ability and Obj themselves, so the shared objects are reset in
	/// place and the references stay attached; base.Clear runs last, after this class's own fields.
	/// </summary>
	public override void Clear()
	{
		Ability?.Clear();
		Priority = 0;
		Power = 0;
		Percent = 0;
		Duration = 0;
		Damage = 0;
		Obj?.Clear();
		GroupEffect = false;
		Instant = false;
		base.Clear();
	}
    /// <summary>
    /// Goes through the copy constructor, so the clone gets a new ID, a new AbItems list and shares
    /// registered children and the Ability.
    /// </summary>
    public clAbilityItem Clone()
    {
        return new clAbilityItem(this);
    }
    #endregion
    #region Serialize
    public override void SerializeToBinFile(string fileName)
    {
        // Writes the positional format as-is; DeserializeFromBinFile is the matching reader.
        File.WriteAllBytes(fileName, this.SerializeBin());
    }
    public override void SerializeToBinFileZip(string fileName)
    {
        // Same payload compressed with Utils.CompressData; it must be read back with
        // DeserializeFromBinFileZip so the bytes are decompressed first.
        File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }
    /// <summary>
    /// Output starts with the type-name string written by SerializeBin(bw); DeserializeBin(byte[])
    /// discards that string before reading fields.
    /// </summary>
    public override byte[] SerializeBin()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }
    public override byte[] SerializeBinZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    /// <summary>
    /// Positional layout: type name, ID, AbItems, Ability, Priority, Power, Percent, Duration,
    /// Damage, Obj, GroupEffect, Instant. Each reference is encoded as -1 for null, -2 followed by
    /// the long static ID, or the object's HashID followed by its full body the first time that
    /// HashID is seen in this writer.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
        // The type name lets a reader that reaches this body as a nested object pass it to
        // ClassCreator.Create before calling DeserializeBin on the new instance.
        bw.Write("clAbilityItem");
		bw.Write(ID);
        // A count of -1 distinguishes a null list from an empty one (count 0); DeserializeBin
        // restores null for -1.
        if (AbItems == null) bw.Write((int)-1);
        else
        { 
			bw.Write(AbItems.Count);
            for (int i0 = 0; i0 < AbItems.Count; i0++)
            {
                // Per element: -1 keeps a null slot, -2 plus the static ID refers to a registered
                // object, anything else is the HashID used for sharing.
                if (AbItems[i0] == null) bw.Write((int)-1);
                else if (AbItems[i0].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(AbItems[i0].Static_ObjectID);
                }
                else
                {
					// The id is written even when the body is not, so the reader can look it up
					// among objects it has already read.
					int _id = AbItems[i0].HashID;
					bw.Write(_id);
					if (!bw.ContainSavedObject(_id))
					{
						// The id is recorded before recursing, so if the child, directly or deeper
						// down, refers back to an object already being written, only its id is
						// emitted and recursion stops.
						bw.AddToSaveObject(_id);
						AbItems[i0].SerializeBin(bw);
					}
						
                }
            }
        }
        // Same three-way reference encoding as the list elements; the reader at DeserializeBin
        // mirrors this branch order.
        if (Ability == null) bw.Write((int)-1);
		else if (Ability.Static_ObjectID != 0)
		{
			bw.Write((int)-2);
			bw.Write(Ability.Static_ObjectID);
		}
		else
		{
			int _id = Ability.HashID;
			bw.Write(_id);
			if (!bw.ContainSavedObject(_id))
			{
				bw.AddToSaveObject(_id);
				Ability.SerializeBin(bw);
			}
				
		}
		// The scalars have no tags, so their order here must match the reads in DeserializeBin
		// exactly or every later value is misread.
		bw.Write(Priority);
		bw.Write(Power);
		bw.Write(Percent);
		bw.Write(Duration);
		bw.Write(Damage);
        // Obj uses the same reference encoding, which allows any BaseObject subtype; the nested
        // body's own type-name string lets the reader create the right type.
        if (Obj == null) bw.Write((int)-1);
		else if (Obj.Static_ObjectID != 0)
		{
			bw.Write((int)-2);
			bw.Write(Obj.Static_ObjectID);
		}
		else
		{
			int _id = Obj.HashID;
			bw.Write(_id);
			if (!bw.ContainSavedObject(_id))
			{
				bw.AddToSaveObject(_id);
				Obj.SerializeBin(bw);
			}
				
		}
		bw.Write(GroupEffect);
		bw.Write(Instant);
	}

    public override void SerializeToBinFileVersionSafe(string fileName)
    {
        File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
    }
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
    }
    /// <summary>
    /// Produces the tagged layout, which tolerates added, removed or reordered fields because every
    /// field carries its own keys and end offset.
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
    /// Per field: a key from Utils.GetHash over two numbers, a key from Utils.GetHash over the
    /// field name and type text, an int end offset, then the value. The header holds the type name
    /// and the number of field blocks.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
        bw.Write("clAbilityItem");
        // Must equal the number of field blocks written below; DeserializeBinVersionSafe reads
        // exactly this many.
        bw.Write(11); // Field count

        // ID
        bw.Write(Utils.GetHash(3567536618255688389L, 8L));
        // ReadField is registered under both this key and the numeric key above, so the reader can
        // match a field by either one.
        bw.Write(Utils.GetHash("ID", "long"));
		// An int placeholder is written first and later overwritten with the position just after
		// the value. For example, if the placeholder sits at position 40 and the ID value ends at
		// 52, the writer jumps back to 40, writes 52 and returns to 52, so a reader that does not
		// know the field can jump straight to 52.
		int pos1 = bw.Position;
		bw.Write(pos1);
        bw.Write(ID);
		int pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // AbItems
        bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
        // The list body uses the same element encoding as SerializeBin, but nested bodies are
        // written in the tagged format so the whole subtree can be read field by field.
        bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
		pos1 = bw.Position;
		bw.Write(pos1);
        if (AbItems == null) bw.Write((int)-1);
        else
        { 
			bw.Write(AbItems.Count);
            for (int i0 = 0; i0 < AbItems.Count; i0++)
            {
                if (AbItems[i0] == null) bw.Write((int)-1);
                else if (AbItems[i0].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(AbItems[i0].Static_ObjectID);
                }
                else
                {
					int _id = AbItems[i0].HashID;
					bw.Write(_id);
					if (!bw.ContainSavedObject(_id))
					{
						bw.AddToSaveObject(_id);
						// The nested call writes its own type name and field count, which the
						// reader consumes through ClassCreator.Create(ReadString()) and then
						// DeserializeBinVersionSafe.
						AbItems[i0].SerializeBinVersionSafe(bw);
					}
						
                }
            }
        }
		// Patches the AbItems end offset; the offset covers every nested body written above, so
		// skipping this field skips the whole subtree.
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Ability
        bw.Write(Utils.GetHash(8023724022542298093L, 6558119227042850098L));
        bw.Write(Utils.GetHash("Ability", "clAbility"));
		pos1 = bw.Position;
		bw.Write(pos1);
        // A null reference still produces a complete field block containing just -1, so the reader
        // always finds the field.
        if (Ability == null) bw.Write((int)-1);
		else if (Ability.Static_ObjectID != 0)
		{
			bw.Write((int)-2);
			bw.Write(Ability.Static_ObjectID);
		}
		else
		{
			int _id = Ability.HashID;
			bw.Write(_id);
			if (!bw.ContainSavedObject(_id))
			{
				bw.AddToSaveObject(_id);
				Ability.SerializeBinVersionSafe(bw);
			}
				
		}
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Priority
        bw.Write(Utils.GetHash(6201190071862115358L, 1L));
        bw.Write(Utils.GetHash("Priority", "int"));
		pos1 = bw.Position;
		bw.Write(pos1);
		// Scalar fields follow the same pattern as ID: two keys, offset placeholder, value, then a
		// back-patch of the offset.
		bw.Write(Priority);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Power
        bw.Write(Utils.GetHash(457676754977680886L, 1L));
        bw.Write(Utils.GetHash("Power", "int"));
		pos1 = bw.Position;
		bw.Write(pos1);
		bw.Write(Power);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Percent
        bw.Write(Utils.GetHash(1970886255795826378L, 1L));
        bw.Write(Utils.GetHash("Percent", "int"));
		pos1 = bw.Position;
		bw.Write(pos1);
		bw.Write(Percent);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Duration
        bw.Write(Utils.GetHash(7735493806462791582L, 1L));
        bw.Write(Utils.GetHash("Duration", "int"));
		pos1 = bw.Position;
		bw.Write(pos1);
		bw.Write(Duration);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Damage
        bw.Write(Utils.GetHash(5656853167007514362L, 10L));
        bw.Write(Utils.GetHash("Damage", "float"));
		pos1 = bw.Position;
		bw.Write(pos1);
		bw.Write(Damage);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Obj
        bw.Write(Utils.GetHash(1104634604973197824L, 3279256004817334119L));
        bw.Write(Utils.GetHash("Obj", "BaseObject"));
		pos1 = bw.Position;
		bw.Write(pos1);
        // Obj uses the same reference encoding as Ability, with nested bodies written in the
        // tagged format.
        if (Obj == null) bw.Write((int)-1);
		else if (Obj.Static_ObjectID != 0)
		{
			bw.Write((int)-2);
			bw.Write(Obj.Static_ObjectID);
		}
		else
		{
			int _id = Obj.HashID;
			bw.Write(_id);
			if (!bw.ContainSavedObject(_id))
			{
				bw.AddToSaveObject(_id);
				Obj.SerializeBinVersionSafe(bw);
			}
				
		}
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // GroupEffect
        bw.Write(Utils.GetHash(6913875371524631745L, 3L));
        bw.Write(Utils.GetHash("GroupEffect", "bool"));
		pos1 = bw.Position;
		bw.Write(pos1);
		// Bools are stored even when false, unlike the item-stream Save, which omits false flags.
		bw.Write(GroupEffect);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
        // Instant
        bw.Write(Utils.GetHash(468441271284510890L, 3L));
        bw.Write(Utils.GetHash("Instant", "bool"));
		pos1 = bw.Position;
		bw.Write(pos1);
		bw.Write(Instant);
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
	}
	#endregion
	#region Deserialize
	public override void DeserializeFromBinFile(string fileName)
    {
        // A missing file is ignored silently and the object keeps its current state.
        if (File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }
    public override void DeserializeFromBinFileZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            // Decompresses first, so it pairs with SerializeToBinFileZip and not with the plain
            // file writer.
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }
    public override void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            // Discards the type-name header written by SerializeBin(), since the caller already
            // knows the type.
            br.ReadString();
            DeserializeBin(br);
        }
    }
    public override void DeserializeBinZip(byte[] data)
    {
		byte[] dat = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(dat))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Reads fields in the order SerializeBin wrote them; references and scalars replace the
    /// current values, and the reader's object table resolves back-references to objects read
    /// earlier in the same stream.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
        int _type = 0;
        int _count = 0;

		ID = br.ReadInt64();
		// -1 restores a null list; any other value is the number of element entries that follow.
		_count = br.ReadInt32();
        if (_count == -1) AbItems = null;
        else
        {
            AbItems = new List<clAbilityItem>();
            for (int i0 = 0; i0 < _count; i0++)
            {
                _type = br.ReadInt32();
                if (_type == -1) { AbItems.Add(null); continue; }
                if (_type == -2)
                {
                    long ObjectID = br.ReadInt64();
                    // A static ID that is zero or not present in ClassCreator.StaticObjects yields
                    // a null slot instead of an error, so the stream stays aligned because nothing
                    // more was written for it.
                    if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjectID]);
					else AbItems.Add(null);
                    continue;
                }
				// Any other value is a HashID: a repeat refers back to an object already
				// materialized, and the first occurrence is followed by a type name and body.
				if (br.ContainReadObject(_type)) AbItems.Add((clAbilityItem)br.GetReadObject(_type));
				else
				{
					clAbilityItem _clAbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
					if (_clAbilityItem != null) 
					{
						// The new object is registered before its body is read, so a
						// back-reference inside its own subtree resolves to this same instance.
						br.AddToReadObject(_type, _clAbilityItem);
						_clAbilityItem.DeserializeBin(br);
					}
					AbItems.Add(_clAbilityItem);
				}
					
            }
        }
        // Ability uses the same -1/-2/HashID tag as the list elements, decoded in the same order.
        _type = br.ReadInt32();
        if (_type == -1) Ability = null;
        else if (_type == -2)
        {
            long ObjectID = br.ReadInt64();
            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				Ability = (clAbility)ClassCreator.StaticObjects[ObjectID];
			else Ability = null;
        }
		else
		{
			if (br.ContainReadObject(_type)) Ability = (clAbility)br.GetReadObject(_type);
			else
			{
				Ability = ClassCreator.Create(br.ReadString()) as clAbility;
				if (Ability != null) 
				{
					br.AddToReadObject(_type, Ability);
					Ability.DeserializeBin(br);
				}
			}
		}
			
		// Positional scalars; the order must match SerializeBin lines writing Priority through
		// Damage.
		Priority = br.ReadInt32();
		Power = br.ReadInt32();
		Percent = br.ReadInt32();
		Duration = br.ReadInt32();
		Damage = br.ReadFloat();
        // Obj is decoded like Ability but may be created as any type ClassCreator.Create returns
        // that is a BaseObject.
        _type = br.ReadInt32();
        if (_type == -1) Obj = null;
        else if (_type == -2)
        {
            long ObjectID = br.ReadInt64();
            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				Obj = (BaseObject)ClassCreator.StaticObjects[ObjectID];
			else Obj = null;
        }
		else
		{
			if (br.ContainReadObject(_type)) Obj = (BaseObject)br.GetReadObject(_type);
			else
			{
				Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
				if (Obj != null) 
				{
					br.AddToReadObject(_type, Obj);
					Obj.DeserializeBin(br);
				}
			}
		}
			
		GroupEffect = br.ReadBool();
		Instant = br.ReadBool();
    }
    /// <summary>
    /// Static factory for the positional format; skips the type-name header and returns a new
    /// instance filled from the stream.
    /// </summary>
    public static clAbilityItem DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }
    /// <summary>
    /// Creating through the parameterless constructor raises OnObjectCreated before any field is
    /// read.
    /// </summary>
    public static clAbilityItem DeserializeObject(GBufferReader br)
    {
        clAbilityItem obj = new clAbilityItem();
        obj.DeserializeBin(br);
        return obj;
    }
    // DeserializeBinVersionSafe

    delegate void DReadclAbilityItemField(GBufferReader br, clAbilityItem obj);

    /// <summary>
    /// Maps a field key string to the code that reads that field's value from the tagged layout.
    /// Entries are created here under the name/type keys; the static constructor then adds the
    /// numeric keys as aliases to the same delegates.
    /// </summary>
    static Dictionary<string, DReadclAbilityItemField> ReadField = new Dictionary<string, DReadclAbilityItemField>
    { 
			{ Utils.GetHash("ID", "long"), (GBufferReader br, clAbilityItem obj) => { obj.ID = br.ReadInt64();  }}
			,
			{ Utils.GetHash("AbItems", "List<clAbilityItem>"), (GBufferReader br, clAbilityItem obj) => { 
			int _type = 0;
			// Same element decoding as DeserializeBin, except that nested bodies are read with
			// DeserializeBinVersionSafe to match the tagged writer.
			int _count = 0; _count = br.ReadInt32(); if (_count == -1) obj.AbItems = null;
			else
			{
				obj.AbItems = new List<clAbilityItem>();
				for(int i0 = 0; i0 < _count; i0++)
				{
				    _type = br.ReadInt32();
				    if (_type == -1) { obj.AbItems.Add(null); continue; }
				    if (_type == -2)
				    {
				        long ObjectID = br.ReadInt64();
				        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjectID]);
						else obj.AbItems.Add(null);
				        continue;
				    }
						if (br.ContainReadObject(_type)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(_type));
						else
						{
							clAbilityItem _clAbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (_clAbilityItem != null)
							{
								// Registered before reading the nested body so self-references
								// within that subtree resolve to this instance.
								br.AddToReadObject(_type, _clAbilityItem);
								_clAbilityItem.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(_clAbilityItem);
						}
							
				} } }}
			,
			{ Utils.GetHash("Ability", "clAbility"), (GBufferReader br, clAbilityItem obj) => { 
			// Reference decoding as in DeserializeBin; a static ID not present in
			// ClassCreator.StaticObjects leaves the Ability null.
			int _type = 0;
			 _type = br.ReadInt32();
			if (_type == -1) obj.Ability = null;
			else if (_type == -2)
			    {
			        long ObjectID = br.ReadInt64();
			        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						obj.Ability = (clAbility)ClassCreator.StaticObjects[ObjectID];
					else obj.Ability = null;
			    }
			else
			{
					if (br.ContainReadObject(_type)) obj.Ability = (clAbility)br.GetReadObject(_type);
					else
					{
						obj.Ability = ClassCreator.Create(br.ReadString()) as clAbility;
						if (obj.Ability != null) 
						{
							br.AddToReadObject(_type, obj.Ability);
							obj.Ability.DeserializeBinVersionSafe(br);
						}
					}
				} } }
			,
			{ Utils.GetHash("Priority", "int"), (GBufferReader br, clAbilityItem obj) => { obj.Priority = br.ReadInt32();  }}
			,
			{ Utils.GetHash("Power", "int"), (GBufferReader br, clAbilityItem obj) => { obj.Power = br.ReadInt32();  }}
			,
			{ Utils.GetHash("Percent", "int"), (GBufferReader br, clAbilityItem obj) => { obj.Percent = br.ReadInt32();  }}
			,
			{ Utils.GetHash("Duration", "int"), (GBufferReader br, clAbilityItem obj) => { obj.Duration = br.ReadInt32();  }}
			,
			{ Utils.GetHash("Damage", "float"), (GBufferReader br, clAbilityItem obj) => { obj.Damage = br.ReadFloat();  }}
			,
			{ Utils.GetHash("Obj", "BaseObject"), (GBufferReader br, clAbilityItem obj) => { 
			// Same decoding for Obj, with the created object's concrete type taken from the
			// stream's type-name string.
			int _type = 0;
			 _type = br.ReadInt32();
			if (_type == -1) obj.Obj = null;
			else if (_type == -2)
			    {
			        long ObjectID = br.ReadInt64();
			        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						obj.Obj = (BaseObject)ClassCreator.StaticObjects[ObjectID];
					else obj.Obj = null;
			    }
			else
			{
					if (br.ContainReadObject(_type)) obj.Obj = (BaseObject)br.GetReadObject(_type);
					else
					{
						obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
						if (obj.Obj != null) 
						{
							br.AddToReadObject(_type, obj.Obj);
							obj.Obj.DeserializeBinVersionSafe(br);
						}
					}
				} } }
			,
			{ Utils.GetHash("GroupEffect", "bool"), (GBufferReader br, clAbilityItem obj) => { obj.GroupEffect = br.ReadBool();  }}
			,
			{ Utils.GetHash("Instant", "bool"), (GBufferReader br, clAbilityItem obj) => { obj.Instant = br.ReadBool();  }}
    };
    /// <summary>
    /// Runs after the static field initializer has built ReadField, so every alias line can look up
    /// an existing name/type entry and point the numeric key at the same delegate.
    /// </summary>
    static clAbilityItem()
    {
        ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID", "long")];
        ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")];
        ReadField[Utils.GetHash(8023724022542298093L, 6558119227042850098L)] = ReadField[Utils.GetHash("Ability", "clAbility")];
        ReadField[Utils.GetHash(6201190071862115358L, 1L)] = ReadField[Utils.GetHash("Priority", "int")];
        ReadField[Utils.GetHash(457676754977680886L, 1L)] = ReadField[Utils.GetHash("Power", "int")];
        ReadField[Utils.GetHash(1970886255795826378L, 1L)] = ReadField[Utils.GetHash("Percent", "int")];
        ReadField[Utils.GetHash(7735493806462791582L, 1L)] = ReadField[Utils.GetHash("Duration", "int")];
        ReadField[Utils.GetHash(5656853167007514362L, 10L)] = ReadField[Utils.GetHash("Damage", "float")];
        ReadField[Utils.GetHash(1104634604973197824L, 3279256004817334119L)] = ReadField[Utils.GetHash("Obj", "BaseObject")];
        ReadField[Utils.GetHash(6913875371524631745L, 3L)] = ReadField[Utils.GetHash("GroupEffect", "bool")];
        ReadField[Utils.GetHash(468441271284510890L, 3L)] = ReadField[Utils.GetHash("Instant", "bool")];
    }
    /// <summary>
    /// Reads the field count written by SerializeBinVersionSafe, then one field block per count. An
    /// exception is caught, reported through Error.AddError, and turned into a false result; fields
    /// read before the failure keep their new values, and fields absent from the stream keep their
    /// current values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool _result = true;
        try
        {
			int count = br.ReadInt32();
            for (int i0 = 0; i0 < count; i0++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception e)
        {
            _result = false;
            Error.AddError(e.Message);
        }
        return _result;
    }
    /// <summary>
    /// Lookup order is the first key, then the second, then skip. When a field's first key differs
    /// but its second still matches, the value is read through the second key; when neither
    /// matches, the reader jumps to the end offset the writer patched in, so an unknown field is
    /// passed over without being parsed.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string fieldName = br.ReadString();
        string hashName = br.ReadString();
        // The offset is read before dispatch; matching readers consume the value themselves and
        // never use it.
        int nextPosition = br.ReadInt32();
        if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID clAbilityItem." + hashName + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clAbilityItem." + hashName + " not found. Goto next field.");
                br.Position = nextPosition;
            }
        }
    }

    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            // Decompresses before parsing; a missing file leaves the object unchanged.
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
    /// <summary>
    /// Skips the type-name header, then reads the field count and field blocks; the bool result is
    /// discarded here.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    /// <summary>
    /// The compressed variant; data must be the output of SerializeBinVersionSafeZip or the
    /// compressed file writer.
    /// </summary>
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
		byte[] dat = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(dat))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    /// <summary>
    /// Static factory for the tagged format; the returned object may be partly filled if reading
    /// failed, since the failure result is not passed back.
    /// </summary>
    public static clAbilityItem DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
    public static clAbilityItem DeserializeObjectVersionSafe(GBufferReader br)
    {
        clAbilityItem obj = new clAbilityItem();
        obj.DeserializeBinVersionSafe(br);
        return obj;
    }
	#endregion
	#region CalcMaxSize
	// 11 fields
	public override void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue++;
		// ID
		if(ID != 0) pc.IncMax();
		// AbItems
		if (AbItems != null)
		{
			// Two items for the list's begin record and its Count record; the list's end record is
			// counted after the loop.
			pc.IncMax();
			pc.IncMax();
			for (int i0 = 0; i0 < AbItems.Count; i0++)
			{
				if (AbItems[i0] != null)
				{
					// A registered item is written by Save as one StaticID property, so it counts
					// as one.
					if (AbItems[i0].clAbilityItem_ObjectID != 0)
					{
						pc.IncMax();
					}
					else
					{
						// The first visit to an object counts its whole body by recursion; later
						// visits count one back-reference item, mirroring the ObjSet check in
						// Save. Null elements count one for their null-value item.
						if (!pc.ObjSet.Contains(AbItems[i0].GetHashCode()))
						{
							pc.ObjSet.Add(AbItems[i0].GetHashCode());
							AbItems[i0].CalcMaxSize(pc);
						}
						else pc.IncMax();
					}
				}
				else pc.IncMax();
			}
			pc.IncMax();
		}
		// Ability
		if (Ability != null)
		{
			// Same rule for Ability: one item for a static reference or a repeat, the full
			// recursive count for the first occurrence.
			if (Ability.clAbility_ObjectID != 0)
			{
				pc.IncMax();
			}
			else
			{
				if (!pc.ObjSet.Contains(Ability.GetHashCode()))
				{
					pc.ObjSet.Add(Ability.GetHashCode());
					Ability.CalcMaxSize(pc);
				}
				else pc.IncMax();
			}
		}
		// Priority
		if(Priority != 0) pc.IncMax();
		// Power
		if(Power != 0) pc.IncMax();
		// Percent
		if(Percent != 0) pc.IncMax();
		// Duration
		if(Duration != 0) pc.IncMax();
		// Damage
		if(Damage != 0) pc.IncMax();
		// Obj
		if (Obj != null)
		{
			// Obj is counted the same way as Ability.
			if (Obj.BaseObject_ObjectID != 0)
			{
				pc.IncMax();
			}
			else
			{
				if (!pc.ObjSet.Contains(Obj.GetHashCode()))
				{
					pc.ObjSet.Add(Obj.GetHashCode());
					Obj.CalcMaxSize(pc);
				}
				else pc.IncMax();
			}
		}
		// GroupEffect
		if(GroupEffect) pc.IncMax();
		// Instant
		if(Instant) pc.IncMax();
		pc.MaxValue++;
	}
	#endregion
	#region Save

    // Save File, str, object
    public override void Save(string fileName, ProgressCalc prg = null)
    {
		// The maximum is computed before any output so progress reporting has its upper bound
		// while the saver runs.
		if (prg != null) CalcMaxSize(prg);
		byte[] data = null;
		// The item stream is built in memory and written to disk only after the saver has been
		// disposed of.
		using (FileStringSaver fs = new FileStringSaver(prg))
		{
			// The top-level object is written with the class ID as its object ID and its
			// GetHashCode value, cast to uint, as its hash.
			Save(fs, "clAbilityItem", "3B59FE6DC544EA69", ((uint)GetHashCode()).ToString(), "");
			data = fs.ToArray();
		}
        File.WriteAllBytes(fileName, data);
    }
    
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
		if (prg != null) CalcMaxSize(prg);
		// Unlike Save, the saver is given the file name and writes to it directly.
		using (FileStringSaver fs = new FileStringSaver(fileName, prg))
		{
			Save(fs, "clAbilityItem", "3B59FE6DC544EA69", ((uint)GetHashCode()).ToString(), "");
		}
	}

    /// <summary>
    /// Writes a begin record, one property record per field that is nonzero, true or non-null, and
    /// an end record. Omitted fields are simply absent, so Load leaves them at whatever value the
    /// target object already holds.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
		// Save Object Begin
		if (objID != "")
		{
			fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "3B59FE6DC544EA69", FieldID = objID, KeyValue = key, Hash = objHash});
		}
		else
		{
			fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
		}
		// Save field: ID
		if(ID != 0) fs.Write(new FSItem('P') {Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
		// Save field: AbItems
		if (AbItems != null)
		{
		// List block: begin record with the list's type information and hash, a Count record, one
		// entry per element, then an end record with the same field ID.
		fs.Write(new FSItem('O') { Name = "AbItems",  FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
		fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
		for (int i0 = 0; i0 < AbItems.Count; i0++)
		{
			if (AbItems[i0] != null)
			{
				if (AbItems[i0].clAbilityItem_ObjectID != 0)
				{
					// A registered element is written as a property carrying only its static ID.
					fs.Write(new FSItem('P') { Name = "AbItems" + "[" + i0 + "]", StaticID = AbItems[i0].clAbilityItem_ObjectID.ToString() });
				}
				else
				{
					// The first occurrence writes a nested object block; later occurrences write a
					// property with only the hash, which Load resolves through its object table.
					if (!fs.ObjSet.Contains(AbItems[i0].GetHashCode()))
					{
						fs.ObjSet.Add(AbItems[i0].GetHashCode());
						AbItems[i0].Save(fs, "AbItems" + "[" + i0 + "]", "",  ((uint)AbItems[i0].GetHashCode()).ToString(), "");
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "AbItems" + "[" + i0 + "]", Hash = ((uint)AbItems[i0].GetHashCode()).ToString() });
					}
				}
			}
			else
			{
				// A null element is kept as an explicit property so element positions stay aligned
				// with the count.
				fs.Write(new FSItem('P') { Name = "AbItems" + "[" + i0 + "]", Value = "null" });
			}
		}
		fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
		}
		// Save field: Ability
		if (Ability != null)
		{
			// Ability is written as a static-ID property, a nested block on first occurrence, or a
			// hash back-reference, matching the branches of the Ability case in Load.
			if (Ability.clAbility_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Ability", ClassID = "5B031EB0CA8C6532", FieldType = "Class", FieldID = "6F59FE7CAB66EBED", StaticID = Ability.clAbility_ObjectID.ToString() });
			}
			else
			{
				if (!fs.ObjSet.Contains(Ability.GetHashCode()))
				{
					fs.ObjSet.Add(Ability.GetHashCode());
					Ability.Save(fs, "Ability", "6F59FE7CAB66EBED",  ((uint)Ability.GetHashCode()).ToString(), "");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Ability", Hash = ((uint)Ability.GetHashCode()).ToString(), ClassID = "5B031EB0CA8C6532", FieldType = "Class", FieldID = "6F59FE7CAB66EBED" });
				}
			}
		}
		// Save field: Priority
		if(Priority != 0) fs.Write(new FSItem('P') {Name = "Priority", FieldType = "Int", FieldID = "560F0D83DA053C1E", Value = Priority.ToString()});
		// Save field: Power
		if(Power != 0) fs.Write(new FSItem('P') {Name = "Power", FieldType = "Int", FieldID = "0659FE957265EDF6", Value = Power.ToString()});
		// Save field: Percent
		if(Percent != 0) fs.Write(new FSItem('P') {Name = "Percent", FieldType = "Int", FieldID = "1B59FE9B8168EECA", Value = Percent.ToString()});
		// Save field: Duration
		if(Duration != 0) fs.Write(new FSItem('P') {Name = "Duration", FieldType = "Int", FieldID = "6B59FEA1F072EF9E", Value = Duration.ToString()});
		// Save field: Damage
		if(Damage != 0) fs.Write(new FSItem('P') {Name = "Damage", FieldType = "Float", FieldID = "4E812DFBEE06BEFA", Value = Damage.ToString()});
		// Save field: Obj
		if (Obj != null)
		{
			// Obj follows the same three cases as Ability with its own class and field IDs.
			if (Obj.Static_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Obj", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "0F54735214080A00", StaticID = Obj.Static_ObjectID.ToString() });
			}
			else
			{
				if (!fs.ObjSet.Contains(Obj.GetHashCode()))
				{
					fs.ObjSet.Add(Obj.GetHashCode());
					Obj.Save(fs, "Obj", "0F54735214080A00",  ((uint)Obj.GetHashCode()).ToString(), "");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Obj", Hash = ((uint)Obj.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "0F54735214080A00" });
				}
			}
		}
		// Save field: GroupEffect
		if(GroupEffect) fs.Write(new FSItem('P') {Name = "GroupEffect", FieldType = "Bool", FieldID = "5FF30504E50C2CC1", Value = GroupEffect.ToString()});
		// Save field: Instant
		if(Instant) fs.Write(new FSItem('P') {Name = "Instant", FieldType = "Bool", FieldID = "06803CDAB50BB0AA", Value = Instant.ToString()});
		// Save Object End
		fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
	#endregion
	#region Load

    // Load File, str, object
    public override void Load(string fileName, ProgressCalc prg = null)
    {
        // A missing file is ignored; the stream is parsed from the in-memory bytes.
        if(File.Exists(fileName))
        {
			byte[] data = File.ReadAllBytes(fileName);
			using (FileStringLoader fs = new FileStringLoader(data, prg))
			{
				Load(fs);
			}
		}
    }
    
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
        if(File.Exists(fileName))
        {
			// The loader reads from the named file itself rather than from preloaded bytes.
			using (FileStringLoader fs = new FileStringLoader(fileName, prg))
			{
				Load(fs);
			}
		}
	}
	
    /// <summary>
    /// Reads records until an end record or the end of the stream, dispatching on FieldID; unknown
    /// field IDs fall through the switch and are ignored. Each case checks the stored type before
    /// assigning and otherwise reads forward to that field's end record.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            FSItem t = sr.Read();
            if (t.Mode == 'E') break;
            switch (t.FieldID)
            {
                case "31826FA7165422C5": // ID
				{

					FSItem t2 = t;
					// The type check keeps a record whose type differs from the expected one from
					// being parsed into this field.
					if(t.FieldType == "Long")
					{
						if (t2.Mode == 'E' && t2.FieldID == "31826FA7165422C5") break;
						ID = t2.AsLong();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "31826FA7165422C5") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "1759FEC925AAF072": // AbItems
				{
					FSItem t2 = t;
					// Only a list of this class with the matching class ID is parsed; anything
					// else is skipped at the end of the case.
					if (t.ListType == "List" && t.FieldType == "Class" && t.ClassID == "3B59FE6DC544EA69")
					{
					// Read List objects
					t2 = sr.Read();
					int _count = 0;
					// A missing or invalid count parses as 0, which produces an empty list.
					int.TryParse(t2.Value, out _count);
					// Pre-sized with nulls so elements can be assigned by index and null entries
					// need no extra handling.
					AbItems = new List<clAbilityItem>(new clAbilityItem[_count]);
					int _index = 0;
					// Each element resolves in this order: a registered static object, an object
					// already loaded under the same hash, or, for a nested block (not a property
					// record), a new object loaded recursively. Example: a StaticID record found
					// in ClassCreator.StaticObjects takes that instance, a hash record seen
					// earlier takes the loaded object, and a null-value property stays null.
					while(_index < _count)
					{
						t2 = sr.Read();
						if (t2.Mode == 'E' && t2.FieldID == "1759FEC925AAF072") break;
						long StaticID = 0;
						uint Hash = 0;
						clAbilityItem _clAbilityItem = null;
						if(!string.IsNullOrEmpty(t2.StaticID) && t2.StaticID != "0")
							long.TryParse(t2.StaticID, out StaticID);
						if(StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
						{
							_clAbilityItem = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
						}
						else
						{
							if(!string.IsNullOrEmpty(t2.Hash) && t2.Hash != "0")
								uint.TryParse(t2.Hash, out Hash);
							if(Hash != 0 && sr.Exists(Hash))
							{
								_clAbilityItem = (clAbilityItem)sr.Objects[Hash];
							}
							else
							{
								if(t2.Mode != 'P')
								{
									_clAbilityItem = new clAbilityItem();
									// Registered before loading so records inside its body that
									// refer back by hash get this instance.
									if(Hash != 0) sr.Objects[Hash] = _clAbilityItem;
									_clAbilityItem.Load(sr);
								}
							}
						}
						AbItems[_index] = _clAbilityItem;
						_index++;
					}
					}
					// Reads forward to the list's end record unless the last record read already
					// was it, leaving the stream positioned for the next field.
					if (t2.Mode != 'E' || t2.Mode == 'E' && t2.FieldID != "1759FEC925AAF072")
					while (!(t2.Mode == 'E' && t2.FieldID == "1759FEC925AAF072") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "6F59FE7CAB66EBED": // Ability
				{

					FSItem t2 = t;
					// Resolution mirrors the list elements: static ID, then a known hash, then a
					// nested block loaded into a new clAbility.
					if (t.FieldType == "Class" && t.ClassID == "5B031EB0CA8C6532")
					{
						if (t2.Mode == 'E' && t2.FieldID == "6F59FE7CAB66EBED") break;
						// Read/Create and set object bodies
						long StaticID = 0;
						uint Hash = 0;
						clAbility _clAbility = null;
						if(!string.IsNullOrEmpty(t2.StaticID) && t2.StaticID != "0")
							long.TryParse(t2.StaticID, out StaticID);
						if(StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
						{
							_clAbility = (clAbility)ClassCreator.StaticObjects[StaticID];
						}
						else
						{
							if(!string.IsNullOrEmpty(t2.Hash) && t2.Hash != "0")
								uint.TryParse(t2.Hash, out Hash);
							if(Hash != 0 && sr.Exists(Hash))
							{
								_clAbility = (clAbility)sr.Objects[Hash];
							}
							else
							{
								// A property record whose hash is not known yet leaves the Ability
								// null.
								if(t2.Mode != 'P')
								{
									_clAbility = new clAbility();
									if(Hash != 0) sr.Objects[Hash] = _clAbility;
									_clAbility.Load(sr);
								}
							}
						}
						Ability = _clAbility;
					}
					else
					{
						// A block with a different type or class ID is consumed up to its end
						// record and the current Ability is left unchanged.
						if (t2.Mode != 'E' || t2.Mode == 'E' && t2.FieldID != "6F59FE7CAB66EBED")
						while (!(t2.Mode == 'E' && t2.FieldID == "6F59FE7CAB66EBED") && !sr.EndFile)
						    t2 = sr.Read();
					}
					break;
				}
                case "560F0D83DA053C1E": // Priority
				{

					FSItem t2 = t;
					// Integer fields take the record's value through AsInt; the same pattern
					// repeats for the other scalars below.
					if(t.FieldType == "Int")
					{
						if (t2.Mode == 'E' && t2.FieldID == "560F0D83DA053C1E") break;
						Priority = t2.AsInt();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "560F0D83DA053C1E") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "0659FE957265EDF6": // Power
				{

					FSItem t2 = t;
					if(t.FieldType == "Int")
					{
						if (t2.Mode == 'E' && t2.FieldID == "0659FE957265EDF6") break;
						Power = t2.AsInt();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "0659FE957265EDF6") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "1B59FE9B8168EECA": // Percent
				{

					FSItem t2 = t;
					if(t.FieldType == "Int")
					{
						if (t2.Mode == 'E' && t2.FieldID == "1B59FE9B8168EECA") break;
						Percent = t2.AsInt();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "1B59FE9B8168EECA") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "6B59FEA1F072EF9E": // Duration
				{

					FSItem t2 = t;
					if(t.FieldType == "Int")
					{
						if (t2.Mode == 'E' && t2.FieldID == "6B59FEA1F072EF9E") break;
						Duration = t2.AsInt();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "6B59FEA1F072EF9E") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "4E812DFBEE06BEFA": // Damage
				{

					FSItem t2 = t;
					if(t.FieldType == "Float")
					{
						if (t2.Mode == 'E' && t2.FieldID == "4E812DFBEE06BEFA") break;
						Damage = t2.AsFloat();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "4E812DFBEE06BEFA") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "0F54735214080A00": // Obj
				{

					FSItem t2 = t;
					// Obj is resolved like Ability, but a nested block is always loaded into a
					// plain BaseObject.
					if (t.FieldType == "Class" && t.ClassID == "2D8241F64EB42F67")
					{
						if (t2.Mode == 'E' && t2.FieldID == "0F54735214080A00") break;
						// Read/Create and set object bodies
						long StaticID = 0;
						uint Hash = 0;
						BaseObject _BaseObject = null;
						if(!string.IsNullOrEmpty(t2.StaticID) && t2.StaticID != "0")
							long.TryParse(t2.StaticID, out StaticID);
						if(StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
						{
							_BaseObject = (BaseObject)ClassCreator.StaticObjects[StaticID];
						}
						else
						{
							if(!string.IsNullOrEmpty(t2.Hash) && t2.Hash != "0")
								uint.TryParse(t2.Hash, out Hash);
							if(Hash != 0 && sr.Exists(Hash))
							{
								_BaseObject = (BaseObject)sr.Objects[Hash];
							}
							else
							{
								// A property record with an unknown hash leaves Obj null.
								if(t2.Mode != 'P')
								{
									_BaseObject = new BaseObject();
									if(Hash != 0) sr.Objects[Hash] = _BaseObject;
									_BaseObject.Load(sr);
								}
							}
						}
						Obj = _BaseObject;
					}
					else
					{
						if (t2.Mode != 'E' || t2.Mode == 'E' && t2.FieldID != "0F54735214080A00")
						while (!(t2.Mode == 'E' && t2.FieldID == "0F54735214080A00") && !sr.EndFile)
						    t2 = sr.Read();
					}
					break;
				}
                case "5FF30504E50C2CC1": // GroupEffect
				{

					FSItem t2 = t;
					// Bool fields are only present in the stream when true, since Save omits
					// false.
					if(t.FieldType == "Bool")
					{
						if (t2.Mode == 'E' && t2.FieldID == "5FF30504E50C2CC1") break;
						GroupEffect = t2.AsBool();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "5FF30504E50C2CC1") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
                case "06803CDAB50BB0AA": // Instant
				{

					FSItem t2 = t;
					if(t.FieldType == "Bool")
					{
						if (t2.Mode == 'E' && t2.FieldID == "06803CDAB50BB0AA") break;
						Instant = t2.AsBool();
						break;
					}
					while (!(t2.Mode == 'E' && t2.FieldID == "06803CDAB50BB0AA") && !sr.EndFile)
					    t2 = sr.Read();
					break;
				}
			}
        }
    }

	#endregion
	#region Mod
    // Mod String
    public override void LoadMod(string data)
    {
        // Parses the mod text, applies the "clAbilityItem" section if it has any fields, and frees
        // the parsed tree in the finally block even if applying the patch throws.
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem ri = sr.RootObject.ReadObject("clAbilityItem");
                try
                {
                    if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                    {
                        LoadMod(ri);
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
    /// Applies a patch: only fields present in the patch change, everything else keeps its current
    /// value. References are replaced by a registered static object or patched in place.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
		if (sr == null) return;
		long _StaticObjectID = 0;
		ReadItem _item = null;
		ReadItem _items = null;
		// Read field: ID
		if (sr.Exists("ID"))
		{
			ID = sr.ReadInt64("ID");
		}
		// Read field: AbItems
		_items = sr.ReadObject("AbItems");

		if (_items != null)
		{
			// Each patch entry is matched to an existing list element by StaticObjectID; entries
			// without a nonzero StaticObjectID are ignored. AbItems must be non-null when the
			// patch has entries, since it is iterated here.
			foreach (var KeyValue1 in _items.Fields)
			{
				long _StaticObjectID1 = 0;
				if (KeyValue1.Value.Exists("StaticObjectID")) _StaticObjectID1 = KeyValue1.Value.ReadInt64("StaticObjectID");
				if (_StaticObjectID1 != 0)
				{
					clAbilityItem _clAbilityItem2 = null;
					foreach (var _obj3 in AbItems)
					{
						if (_obj3 != null && _obj3.Static_ObjectID == _StaticObjectID1)
						{
							_clAbilityItem2 = _obj3;
							break;
						}
					}
					// A matching element is patched recursively; otherwise a new item is built
					// from the entry, appended, and registered under that static ID.
					if (_clAbilityItem2 != null)
					{
						_clAbilityItem2.LoadMod(KeyValue1.Value);
					}
					else
					{
						if (sr.Exists("AbItems"))
						{
							_clAbilityItem2 = new clAbilityItem();
							_clAbilityItem2.LoadMod(KeyValue1.Value);
							AbItems.Add(_clAbilityItem2);

							if (KeyValue1.Value.Exists("StaticObjectID"))
							{
								_clAbilityItem2.clAbilityItem_ObjectID = KeyValue1.Value.ReadInt64("StaticObjectID");
								// Registering in both registries makes the new item resolvable by
								// later static-ID lookups in this and the other readers.
								ClassCreator.StaticObjects[_clAbilityItem2.clAbilityItem_ObjectID] = _clAbilityItem2;
								ClassCreator.AllStaticObjects[_clAbilityItem2.clAbilityItem_ObjectID] = _clAbilityItem2;
							}
						}
					}
				}
			}
		}
		// Read field: Ability
		if (sr.Exists("Ability"))
		{
			_item = sr.ReadObject("Ability");
			if(_item != null)
			{
				// ValueID switches the reference to a registered object, and an unknown or zero ID
				// leaves it unchanged; without ValueID the current Ability is patched in place and
				// so must be non-null.
				if(_item.Exists("ValueID"))
				{
					_StaticObjectID = _item.ReadInt64("ValueID");
					if (_StaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_StaticObjectID))
						Ability = (clAbility)ClassCreator.AllStaticObjects[_StaticObjectID];
				}
				else
				{
					Ability.LoadMod(_item);
				}
				
			}
		}
		// Read field: Priority
		if (sr.Exists("Priority"))
		{
			Priority = sr.ReadInt32("Priority");
		}
		// Read field: Power
		if (sr.Exists("Power"))
		{
			Power = sr.ReadInt32("Power");
		}
		// Read field: Percent
		if (sr.Exists("Percent"))
		{
			Percent = sr.ReadInt32("Percent");
		}
		// Read field: Duration
		if (sr.Exists("Duration"))
		{
			Duration = sr.ReadInt32("Duration");
		}
		// Read field: Damage
		if (sr.Exists("Damage"))
		{
			Damage = sr.ReadSingle("Damage");
		}
		// Read field: Obj
		if (sr.Exists("Obj"))
		{
			_item = sr.ReadObject("Obj");
			if(_item != null)
			{
				// Same rule as Ability: ValueID relinks to a registered object, otherwise the
				// existing Obj is patched in place.
				if(_item.Exists("ValueID"))
				{
					_StaticObjectID = _item.ReadInt64("ValueID");
					if (_StaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_StaticObjectID))
						Obj = (BaseObject)ClassCreator.AllStaticObjects[_StaticObjectID];
				}
				else
				{
					Obj.LoadMod(_item);
				}
				
			}
		}
		// Read field: GroupEffect
		if (sr.Exists("GroupEffect"))
		{
			GroupEffect = sr.ReadBoolean("GroupEffect");
		}
		// Read field: Instant
		if (sr.Exists("Instant"))
		{
			Instant = sr.ReadBoolean("Instant");
		}
	}
    /// <summary>
    /// Parses the mod text and applies the "clAbilityItem" section through InitMod(ReadItem),
    /// freeing the parsed tree in the finally block.
    /// </summary>
    public override void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem ri = sr.RootObject.ReadObject("clAbilityItem");
                try
                {
                    if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                    {
                        InitMod(ri);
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
    /// A reference-only pass: scalars are ignored, existing list elements matched by StaticObjectID
    /// are passed down recursively, and Ability and Obj are relinked through ValueID. Unlike
    /// LoadMod it never adds list elements or patches referenced objects in place.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
		if (sr == null) return;
		long _StaticObjectID = 0;
		ReadItem _item = null;
		ReadItem _items = null;
		// Read field: AbItems
		_items = sr.ReadObject("AbItems");

		if (_items != null)
		{
			// Elements without a matching static ID in the current list are skipped; AbItems must
			// be non-null whenever the patch has entries.
			foreach (var KeyValue1 in _items.Fields)
			{
				long _StaticObjectID1 = 0;
				if (KeyValue1.Value.Exists("StaticObjectID")) _StaticObjectID1 = KeyValue1.Value.ReadInt64("StaticObjectID");
				if (_StaticObjectID1 != 0)
				{
					clAbilityItem _clAbilityItem2 = null;
					foreach (var _obj3 in AbItems)
					{
						if (_obj3 != null && _obj3.Static_ObjectID == _StaticObjectID1)
						{
							_clAbilityItem2 = _obj3;
							break;
						}
					}
					if (_clAbilityItem2 != null)
					{
						_clAbilityItem2.InitMod(KeyValue1.Value);
					}
				}
			}
		}
		// Read field: Ability
		if (sr.Exists("Ability"))
		{
			_item = sr.ReadObject("Ability");
			if(_item != null)
			{
				// Only a ValueID found in ClassCreator.AllStaticObjects changes the reference.
				if(_item.Exists("ValueID"))
				{
					_StaticObjectID = _item.ReadInt64("ValueID");
					if (_StaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_StaticObjectID))
						Ability = (clAbility)ClassCreator.AllStaticObjects[_StaticObjectID];
				}
				
			}
		}
		// Read field: Obj
		if (sr.Exists("Obj"))
		{
			_item = sr.ReadObject("Obj");
			if(_item != null)
			{
				if(_item.Exists("ValueID"))
				{
					_StaticObjectID = _item.ReadInt64("ValueID");
					if (_StaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_StaticObjectID))
						Obj = (BaseObject)ClassCreator.AllStaticObjects[_StaticObjectID];
				}
				
			}
		}
	}
	#endregion
	#region Serialize Xml

    // string
    public override string Serialize(string tag_name)
	{
		// An empty tag name falls back to the class name, which is also what Deserialize looks for
		// by default.
		if (tag_name == "") tag_name = "clAbilityItem";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
	}
    
    // XmlDocument
    public override void Serialize(GStringWriter sw, string tag_name)
    {
		// Writes one named object containing a ClassID field, every scalar (even zero or false),
		// and references as .ObjectID for registered objects or .Hash plus a nested object on
		// first occurrence.
		if (tag_name == "") tag_name = "clAbilityItem";
		if (sw == null) sw = new GStringWriter();

		// Save Object Begin
        sw.WriteObject(tag_name);
        // The static Deserialize checks this value and fills the object only when it matches.
        sw.WriteField("ClassID", 4276729068579514985);
		// Save field: ID
		sw.WriteField("ID", ID);
		// Save field: AbItems
		if (AbItems != null)
		{
			sw.WriteObject("AbItems");
			// Count is written even for null slots; a null element writes nothing, and the reader
			// leaves that pre-sized slot null.
			sw.WriteField("Count", AbItems.Count);
			for (int i0 = 0; i0 < AbItems.Count; i0++)
			{
				if (AbItems[i0] != null)
				{
					if (AbItems[i0].clAbilityItem_ObjectID != 0)
					{
						sw.WriteField("AbItems" + "[" + i0 + "]"+ ".ObjectID", AbItems[i0].clAbilityItem_ObjectID);
					}
					else
					{
						// The hash is written on every occurrence, but the nested body only the
						// first time the object is seen by this writer.
						sw.WriteField("AbItems" + "[" + i0 + "]"+ ".Hash", AbItems[i0].GetHashCode());
						if (!sw.ObjSet.Contains(AbItems[i0].GetHashCode()))
						{
							AbItems[i0].Serialize(sw, "AbItems" + "[" + i0 + "]");
							sw.ObjSet.Add(AbItems[i0].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("AbItems");
		}
		// Save field: Ability
		if (Ability != null)
		{
			// Registered abilities are written by static ID only; the reader looks them up in
			// ClassCreator.StaticObjects.
			if (Ability.clAbility_ObjectID != 0)
			{
				sw.WriteField("Ability" + ".ObjectID", Ability.clAbility_ObjectID);
			}
			else
			{
				sw.WriteField("Ability" + ".Hash", Ability.GetHashCode());
				if (!sw.ObjSet.Contains(Ability.GetHashCode()))
				{
					Ability.Serialize(sw, "Ability");
					sw.ObjSet.Add(Ability.GetHashCode());
				}
			}
		}
		// Save field: Priority
		sw.WriteField("Priority", Priority);
		// Save field: Power
		sw.WriteField("Power", Power);
		// Save field: Percent
		sw.WriteField("Percent", Percent);
		// Save field: Duration
		sw.WriteField("Duration", Duration);
		// Save field: Damage
		sw.WriteField("Damage", Damage);
		// Save field: Obj
		if (Obj != null)
		{
			// Obj follows the same ObjectID/Hash scheme with its own nested object.
			if (Obj.Static_ObjectID != 0)
			{
				sw.WriteField("Obj" + ".ObjectID", Obj.Static_ObjectID);
			}
			else
			{
				sw.WriteField("Obj" + ".Hash", Obj.GetHashCode());
				if (!sw.ObjSet.Contains(Obj.GetHashCode()))
				{
					Obj.Serialize(sw, "Obj");
					sw.ObjSet.Add(Obj.GetHashCode());
				}
			}
		}
		// Save field: GroupEffect
		sw.WriteField("GroupEffect", GroupEffect, false);
		// Save field: Instant
		sw.WriteField("Instant", Instant, false);
		// Save Object End
		sw.WriteEndObject(tag_name);
	}
	#endregion
	#region Deserialize Xml

    // string
    public static clAbilityItem Deserialize(string data, string tag_name, bool isStatic = false)
	{
		// Returns null when the tag is absent or has no fields. When the stored ClassID differs,
		// an object with default values is returned without being filled.
		if (tag_name == "") tag_name = "clAbilityItem";
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem ri = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                    {
                        clAbilityItem obj = new clAbilityItem();
						long classID = ri.ReadInt64("ClassID");
                        // The comparison uses the same constant that Serialize writes into
                        // ClassID.
                        if (classID == 4276729068579514985) obj.Deserialize(ri, isStatic);
						return obj;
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

    // XmlDocument
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
		AbItems = new List<clAbilityItem>();
		Ability = null;
		Obj = null;
        if (sr != null)
        {
            int _StaticID = 0;
            long _StaticObjectID = 0;
            ReadItem _item = null;

			// Read field: StaticObjectID
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				clAbilityItem_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clAbilityItem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clAbilityItem_ObjectID)) ClassCreator.AllStaticObjects[clAbilityItem_ObjectID] = this;
			}
			
			// Read field: ID
			ID = sr.ReadInt64("ID");
			// Read field: AbItems
            _item = sr.ReadObject("AbItems");

			if (_item != null)
			{
				int _Count = _item.ReadInt32("Count");
				// Pre-sized with nulls so elements are assigned by index; indices with no entry
				// stay null.
				AbItems = new List<clAbilityItem>(new clAbilityItem[_Count]);
				for(int i0 = 0; i0 < _Count; i0++)
				{
                    // A static reference resolves through ClassCreator.StaticObjects; an unknown
                    // ID leaves the slot null.
                    if (_item.Exists("AbItems" + "[" + i0 + "]"+ ".ObjectID"))
                    {
                        _StaticObjectID = _item.ReadInt64("AbItems" + "[" + i0 + "]"+ ".ObjectID");
                        if (_StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_StaticObjectID))
							AbItems[i0] = (clAbilityItem)ClassCreator.StaticObjects[_StaticObjectID];
                    }
                    else if (_item.Exists("AbItems" + "[" + i0 + "]")
                             || _item.Exists("AbItems" + "[" + i0 + "]"+ ".Hash"))
                    {
                        // A hash already seen by this reader reuses that object, so shared
                        // references stay shared; otherwise a new item is filled from the nested
                        // object and then registered under the hash.
                        _StaticID = _item.ReadInt32("AbItems" + "[" + i0 + "]"+ ".Hash");
                        if (_StaticID != 0 && _item.StringReader.Exists(_StaticID))
                        {
                            AbItems[i0] = (clAbilityItem)_item.StringReader.Objects[_StaticID];
                        }
                        else
                        {
                            AbItems[i0] = new clAbilityItem();
                            ReadItem _ObjItem = _item.ReadObject("AbItems" + "[" + i0 + "]");
                            AbItems[i0].Deserialize(_ObjItem, isStatic);
                            if (_StaticID != 0) _item.StringReader.Objects[_StaticID] = AbItems[i0];
                        }
                    }
				}
			}
			// Read field: Ability
            if (sr.Exists("Ability" + ".ObjectID"))
            {
                _StaticObjectID = sr.ReadInt64("Ability" + ".ObjectID");
                if (_StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_StaticObjectID))
					Ability = (clAbility)ClassCreator.StaticObjects[_StaticObjectID];
            }
            else if (sr.Exists("Ability")
                    || sr.Exists("Ability" + ".Hash"))
            {
                _StaticID = sr.ReadInt32("Ability" + ".Hash");
                if (_StaticID != 0 && sr.StringReader.Exists(_StaticID))
                {
                    Ability = (clAbility)sr.StringReader.Objects[_StaticID];
                }
                else
                {
                    Ability = new clAbility();
                    ReadItem _ObjItem = sr.ReadObject("Ability");
                    Ability.Deserialize(_ObjItem, isStatic);
                    if (_StaticID != 0) sr.StringReader.Objects[_StaticID] = Ability;
                }
            }
			// Read field: Priority
			Priority = sr.ReadInt32("Priority");
			// Read field: Power
			Power = sr.ReadInt32("Power");
			// Read field: Percent
			Percent = sr.ReadInt32("Percent");
			// Read field: Duration
			Duration = sr.ReadInt32("Duration");
			// Read field: Damage
			Damage = sr.ReadSingle("Damage");
			// Read field: Obj
            if (sr.Exists("Obj" + ".ObjectID"))
            {
                _StaticObjectID = sr.ReadInt64("Obj" + ".ObjectID");
                if (_StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_StaticObjectID))
					Obj = (BaseObject)ClassCreator.StaticObjects[_StaticObjectID];
            }
            else if (sr.Exists("Obj")
                    || sr.Exists("Obj" + ".Hash"))
            {
                _StaticID = sr.ReadInt32("Obj" + ".Hash");
                if (_StaticID != 0 && sr.StringReader.Exists(_StaticID))
                {
                    Obj = (BaseObject)sr.StringReader.Objects[_StaticID];
                }
                else
                {
                    Obj = new BaseObject();
                    ReadItem _ObjItem = sr.ReadObject("Obj");
                    Obj.Deserialize(_ObjItem, isStatic);
                    if (_StaticID != 0) sr.StringReader.Objects[_StaticID] = Obj;
                }
            }
			// Read field: GroupEffect
			GroupEffect = sr.ReadBoolean("GroupEffect");
			// Read field: Instant
			Instant = sr.ReadBoolean("Instant");
		}
	}
	#endregion
	#region Methods
    /// <summary>
    /// Builds Params from Power, Percent and Duration on first use if the list is empty, then
    /// returns the value of the first entry with the requested type, or 0 when none matches.
    /// </summary>
    public int GetParamValue(clParameterType type)
    {
		if(Params.Count == 0) SetParams();
		foreach (var item in Params)
			if (item.ParameterType == type) return item.Value;
		return 0;
	}
    /// <summary>
    /// Updates the first entry of that type or appends a new one. Because it does not call
    /// SetParams, using it on an empty list makes the list non-empty, so a later GetParamValue no
    /// longer fills it from Power, Percent and Duration.
    /// </summary>
    public void SetParamValue(clParameterType type, int value)
    {
		foreach (var item in Params)
			if (item.ParameterType == type)
			{
				item.Value = value;
				return;
			}
		Params.Add(new clAbilityParameter() { Value = value, ParameterType = type });
	}
    /// <summary>
    /// Pads Params to at least three entries, then fills fixed slots: 0 for Power, 1 for Percent, 2
    /// for Duration. A zero source value leaves its slot untouched. Example: Power 5, Percent 0,
    /// Duration 3 gives slot 0 = Power/5, slot 1 unchanged, slot 2 = Duration/3.
    /// </summary>
    public void SetParams()
    {
		while(Params.Count < 3)
		{
			Params.Add(new clAbilityParameter());
		}
		if (Power != 0)
		{
			Params[0].Value = Power;
			Params[0].ParameterType = GameData.Parameters_Obj.Power;
		}
		if (Percent != 0)
		{
			Params[1].Value = Percent;
			Params[1].ParameterType = GameData.Parameters_Obj.Percent;
		}
		if (Duration != 0)
		{
			Params[2].Value = Duration;
			Params[2].ParameterType = GameData.Parameters_Obj.Duration;
		}
	}
    /// <summary>
    /// Runs the ability's script with the given data only for instant items. Instant is tested
    /// first, so Ability is not touched when Instant is false, but it must be non-null when Instant
    /// is true.
    /// </summary>
    public void Action(clScriptData Data)
	{
		if (Instant && Ability.Script != null)
		{
			Ability.Script.Invoke(Data);
		}
	}
    #endregion
    #endregion
}
}
