/*
 * Holds a group of enemy entries, along with the inherited ID and ability items, and turns the
 * entries into a random list of creature types. It also moves the group through five storage
 * formats. Copying can either share the list references (CopyFrom) or deep-copy every entry that
 * is not static (the copy constructor). Binary, version-safe binary, FSItem Save/Load, mod
 * patching (LoadMod/InitMod) and the tagged string format (Serialize/Deserialize) all encode a
 * list entry the same way: as null, as a static object ID looked up in ClassCreator.StaticObjects,
 * or as a per-save hash. The body behind a hash is written only at its first appearance, so
 * repeated references load back as one instance. The version-safe reader finds each field's reader
 * in the ReadField table that the static constructor fills.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace LogicEngine
{
/// <summary>
/// Entries in Enemies and in the inherited AbItems may be null or shared with other objects. Every
/// serializer below keeps null slots and stores a static entry as a reference, not a copy.
/// </summary>
public class clEnemyGroup: BaseObject, ISerializeBin
{
    /// <summary>
    /// Static hook called with each instance built by the parameterless constructor, which includes
    /// instances made by DeserializeObject and DeserializeObjectVersionSafe. The copy constructor
    /// chains to base() instead, so clones do not raise it.
    /// </summary>
    public static Action<clEnemyGroup> OnObjectCreated;
    /// <summary>
    /// Static object ID; zero means the group is not a registered static object. Deserialize sets
    /// it only when isStatic is true and the input has a StaticObjectID.
    /// </summary>
    public long clEnemyGroup_ObjectID;
    public List<clEnemy> Enemies = new List<clEnemy>();

    /// <summary>
    /// Expands each entry into repeated copies of its Creature. The repeat count comes from
    /// DM.Random called with the entry's MinQuantity and MaxQuantity. Example: entries A and B
    /// whose calls return 3 and 1 give [A.Creature, A.Creature, A.Creature, B.Creature]. The result
    /// is a new list on each call, so a second call can differ in length.
    /// </summary>
    public List<CreatureType> GetEnemies()
    {
    	List<CreatureType> creatures=new List<CreatureType>();
    	foreach(clEnemy en in Enemies)
    	{
    		int c=DM.Random(en.MinQuantity,en.MaxQuantity);
    		// A count of zero or less adds nothing for that entry.
    		for(int i=0;i<c;i++)creatures.Add(en.Creature);
    	}	
    	return creatures;
    }
    

    public override string EditorObjectName
    {
        get;
        set;
    }

    /// <summary>
    /// In this file's serializers, a nonzero Static_ObjectID on a list entry makes the writer emit
    /// only that ID, after marker -2, instead of the entry's body.
    /// </summary>
    public override long Static_ObjectID
    {
        get
        {
            return clEnemyGroup_ObjectID;
        }
    }
    public clEnemyGroup()
    {
        if (OnObjectCreated != null) OnObjectCreated(this);
    }

    /// <summary>
    /// Ignores goInDeep and always asks the base for a shallow field list, unlike
    /// GetAbilityFieldList below, which forwards it.
    /// </summary>
    public override void GetFieldList(List<Object> list, bool goInDeep = false)
    {
        base.GetFieldList(list, false);
    }

    public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
    {
        base.GetAbilityFieldList(list, goInDeep);
    }

    ~clEnemyGroup()
    {
    }

    /// <summary>
    /// Takes over the source's ID and list references without copying them. Afterwards both groups
    /// share the same list objects, so adding to or clearing one list shows in the other. A null
    /// source leaves this group unchanged.
    /// </summary>
    public void CopyFrom(clEnemyGroup obj)
    {
        if (obj == null) return;
        ID = obj.ID;
        AbItems = obj.AbItems;
        Enemies = obj.Enemies;
    }

    /// <summary>
    /// Builds a clone. Null lists stay null, and null slots stay null so indexes match the source.
    /// </summary>
    public clEnemyGroup(clEnemyGroup obj): base()
    {
        if (obj == null) return;
        // The clone gets a fresh ID from Uin.NewUIN instead of the source's ID.
        ID = Uin.NewUIN;
        if (obj.AbItems != null)
        {
            AbItems = new List<clAbilityItem>();
            for (int i = 0; i < obj.AbItems.Count; i++)
            {
                if (obj.AbItems[i] != null)
                {
                    // Entries whose Static_ObjectID is registered in ClassCreator.StaticObjects
                    // are shared by reference. Any other entry is deep-copied through its own copy
                    // constructor.
                    if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                    {
                        AbItems.Add(obj.AbItems[i]);
                    }
                    else
                    {
                        AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                    }
                }
                else AbItems.Add(null);
            }
        }
        else AbItems = null;
        if (obj.Enemies != null)
        {
            Enemies = new List<clEnemy>();
            for (int i = 0; i < obj.Enemies.Count; i++)
            {
                if (obj.Enemies[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Enemies[i].Static_ObjectID))
                    {
                        Enemies.Add(obj.Enemies[i]);
                    }
                    else
                    {
                        Enemies.Add(new clEnemy(obj.Enemies[i]));
                    }
                }
                else Enemies.Add(null);
            }
        }
        else Enemies = null;
    }

    /// <summary>
    /// Empties Enemies in place instead of replacing it, so a list shared through CopyFrom is
    /// emptied for both holders. Then base.Clear handles the inherited state.
    /// </summary>
    public override void Clear()
    {
        if (Enemies != null)
        {
            Enemies.Clear();
        }
        base.Clear();
    }

    public clEnemyGroup Clone()
    {
        return new clEnemyGroup(this);
    }

// Write Binary ============================================
    public override void SerializeToBinFile(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBin());
    }

    /// <summary>
    /// Same bytes as SerializeToBinFile passed through Utils.CompressData;
    /// DeserializeFromBinFileZip reverses it.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// Builds the plain binary form in a fresh writer, so each call has its own set of saved
    /// hashes.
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
    /// Layout: class name, ID, then AbItems and Enemies. Each list is a count followed, per entry,
    /// by an int marker: -1 for null, -2 followed by the long static ID, or the entry's HashID
    /// followed by its body the first time that hash is saved in this writer. Example: Enemies [e,
    /// null, e] with e not static writes 3, h, body of e, -1, h.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
        bw.Write("clEnemyGroup");
        bw.Write(ID);
        // Writing -1 in place of the count marks a null list, which differs from an empty list,
        // which writes 0.
        if (AbItems == null) bw.Write((int)-1);
        else
        {
            bw.Write((int)AbItems.Count);
            for (int a = 0; a < AbItems.Count; a++)
            {
                if (AbItems[a] == null) bw.Write((int)-1);
                else if (AbItems[a].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(AbItems[a].Static_ObjectID);
                }
                else
                {
                    int Hc = AbItems[a].HashID;
                    bw.Write(Hc);
                    // AddToSaveObject runs before the nested SerializeBin. A reference back to the
                    // same object inside its own body then writes only the hash and does not
                    // recurse again.
                    if (!bw.ContainSavedObject(Hc))
                    {
                        bw.AddToSaveObject(Hc);
                        AbItems[a].SerializeBin(bw);
                    }
                }
            }
        }
        if (Enemies == null) bw.Write((int)-1);
        else
        {
            bw.Write((int)Enemies.Count);
            for (int a = 0; a < Enemies.Count; a++)
            {
                if (Enemies[a] == null) bw.Write((int)-1);
                else if (Enemies[a].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Enemies[a].Static_ObjectID);
                }
                else
                {
                    int Hc = Enemies[a].HashID;
                    bw.Write(Hc);
                    if (!bw.ContainSavedObject(Hc))
                    {
                        bw.AddToSaveObject(Hc);
                        Enemies[a].SerializeBin(bw);
                    }
                }
            }
        }
    }

// VERSION SAFE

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
    /// Version-safe layout: the class name, a field count of 3, then for each field two keys, an
    /// end offset and the value. The list values use the same markers as SerializeBin.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
        bw.Write("clEnemyGroup");
        bw.Write(3); //field count
        bw.Write(Utils.GetHash(3567536618255688389L, 8L));
        bw.Write(Utils.GetHash("ID", "long"));
        // Writes a placeholder int, writes the value, then seeks back, overwrites the placeholder
        // with the end offset epos and returns to epos. A reader that does not know the field can
        // jump straight past it.
        int pos = bw.Position;
        bw.Write(pos);
        bw.Write(ID);
        int epos = bw.Position;
        bw.Position = pos;
        bw.Write(epos);
        bw.Position = epos;
        // Each field opens with two keys, the same two keys that the static constructor registers
        // for that field in ReadField.
        bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
        bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
        pos = bw.Position;
        bw.Write(pos);
        if (AbItems == null) bw.Write((int)-1);
        else
        {
            bw.Write((int)AbItems.Count);
            for (int a = 0; a < AbItems.Count; a++)
            {
                if (AbItems[a] == null) bw.Write((int)-1);
                else if (AbItems[a].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(AbItems[a].Static_ObjectID);
                }
                else
                {
                    int Hc = AbItems[a].HashID;
                    bw.Write(Hc);
                    if (!bw.ContainSavedObject(Hc))
                    {
                        bw.AddToSaveObject(Hc);
                        AbItems[a].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        epos = bw.Position;
        bw.Position = pos;
        bw.Write(epos);
        bw.Position = epos;
        bw.Write(Utils.GetHash(1393733685454575958L, 8527429804226778589L));
        bw.Write(Utils.GetHash("Enemies", "List<clEnemy>"));
        pos = bw.Position;
        bw.Write(pos);
        if (Enemies == null) bw.Write((int)-1);
        else
        {
            bw.Write((int)Enemies.Count);
            for (int a = 0; a < Enemies.Count; a++)
            {
                if (Enemies[a] == null) bw.Write((int)-1);
                else if (Enemies[a].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Enemies[a].Static_ObjectID);
                }
                else
                {
                    int Hc = Enemies[a].HashID;
                    bw.Write(Hc);
                    if (!bw.ContainSavedObject(Hc))
                    {
                        bw.AddToSaveObject(Hc);
                        // Nested bodies also use the version-safe form, so the ReadField list
                        // readers read them back with DeserializeBinVersionSafe.
                        Enemies[a].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        epos = bw.Position;
        bw.Position = pos;
        bw.Write(epos);
        bw.Position = epos;
    }

// ====  Read Binary ==============================

    public override void DeserializeFromBinFile(string fileName)
    {
        // A missing file is ignored and leaves the object unchanged.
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
    /// Skips the class-name string that SerializeBin writes first, then reads the fields.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }

    public override void DeserializeBinZip(byte[] data)
    {
        byte[] buf = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(buf))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }

    /// <summary>
    /// Must read in exactly the order SerializeBin writes: ID, AbItems, Enemies, with the same
    /// markers. A change on one side needs the matching change on the other.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
        int type = 0;
        int cnt1 = 0;
        ID = br.ReadInt64();
        cnt1 = br.ReadInt32();
        if (cnt1 == -1) AbItems = null;
        else
        {
            AbItems = new List<clAbilityItem>();
            for (int a = 0; a < cnt1; a++)
            {
                type = br.ReadInt32();
                if (type == -1) AbItems.Add(null);
                else if (type == -2)
                {
                    long pPid = br.ReadInt64();
                    // A static ID that is zero or missing from ClassCreator.StaticObjects loads as
                    // null instead of failing.
                    if (pPid != 0 && ClassCreator.StaticObjects.ContainsKey(pPid)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[pPid]);
                    else AbItems.Add(null);
                }
                else if (br.ContainReadObject(type)) AbItems.Add((clAbilityItem)br.GetReadObject(type));
                else
                {
                    // A hash not seen before is followed by a class-name string, and
                    // ClassCreator.Create builds that class. The object is registered under its
                    // hash before its body is read. Later references to that hash, including ones
                    // inside the body, then resolve to this same instance.
                    clAbilityItem Val = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                    if (Val != null)
                    {
                        br.AddToReadObject(type, Val);
                        Val.DeserializeBin(br);
                    }
                    AbItems.Add(Val);
                }
            }
        }
        cnt1 = br.ReadInt32();
        if (cnt1 == -1) Enemies = null;
        else
        {
            Enemies = new List<clEnemy>();
            for (int a = 0; a < cnt1; a++)
            {
                type = br.ReadInt32();
                if (type == -1) Enemies.Add(null);
                else if (type == -2)
                {
                    long pPid = br.ReadInt64();
                    if (pPid != 0 && ClassCreator.StaticObjects.ContainsKey(pPid)) Enemies.Add((clEnemy)ClassCreator.StaticObjects[pPid]);
                    else Enemies.Add(null);
                }
                else if (br.ContainReadObject(type)) Enemies.Add((clEnemy)br.GetReadObject(type));
                else
                {
                    clEnemy Val = ClassCreator.Create(br.ReadString()) as clEnemy;
                    if (Val != null)
                    {
                        br.AddToReadObject(type, Val);
                        Val.DeserializeBin(br);
                    }
                    Enemies.Add(Val);
                }
            }
        }
    }

    /// <summary>
    /// Skips the leading class name, builds the group through the parameterless constructor, which
    /// raises OnObjectCreated, and fills it from the stream.
    /// </summary>
    public static clEnemyGroup DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }

    public static clEnemyGroup DeserializeObject(GBufferReader br)
    {
        clEnemyGroup Val = new clEnemyGroup();
        Val.DeserializeBin(br);
        return Val;
    }

    //  -----

    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        // Reads the field count, then that many fields. Any exception is logged with
        // Error.AddError and reported as false; fields read before the exception keep their new
        // values.
        bool res = true;
        try
        {
            int maxCnt = br.ReadInt32();
            for (int cnt1 = 0; cnt1 < maxCnt; cnt1++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception ex)
        {
            res = false;
            Error.AddError(ex.Message, "");
        }
        return res;
    }

    /// <summary>
    /// Reads two keys and the field's end offset. It tries the first key in ReadField, then the
    /// name-and-type key, logging a notice. Example: with an unknown first key but a known second
    /// key, the field still loads; if both keys are unknown, the field's bytes are skipped whatever
    /// their layout.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string fHash = br.ReadString();
        string fHashName = br.ReadString();
        int pos = br.ReadInt32();
        if (ReadField.ContainsKey(fHash)) ReadField[fHash](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID clEnemyGroup." + fHashName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(fHashName)) ReadField[fHashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clEnemyGroup." + fHashName + " not found. Goto next field.", "");
                // pos is the end offset that the writer back-patched, not the field's start, so
                // this lands on the next field's keys.
                br.Position = pos;
            }
        }
    }

    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        {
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
    /// Skips the class name and discards the bool result of the reader overload, so failures show
    /// only through Error.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
        byte[] buf = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(buf))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

    public static clEnemyGroup DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }

    public static clEnemyGroup DeserializeObjectVersionSafe(GBufferReader br)
    {
        clEnemyGroup Val = new clEnemyGroup();
        Val.DeserializeBinVersionSafe(br);
        return Val;
    }

    /// <summary>
    /// Counts progress steps so that each step lines up with one item Save writes. Example: nonzero
    /// ID, AbItems null, Enemies [static e, null] gives 1 for the opening item, 1 for ID, 2 for the
    /// list header and Count, 1 per entry, 1 for the list end and 1 for the closing item: 8 in all,
    /// the number of items Save writes.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
        pc.MaxValue++;
        if (ID != 0) pc.IncMax(1);
        if (AbItems != null)
        {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i0 = 0; i0 < AbItems.Count; i0++)
            {
                if (AbItems[i0] != null)
                {
                    if (AbItems[i0].clAbilityItem_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        // An object already counted in pc.ObjSet adds a single step, matching the
                        // single hash item that Save writes for a repeat.
                        if (!pc.ObjSet.Contains(AbItems[i0].GetHashCode()))
                        {
                            pc.ObjSet.Add(AbItems[i0].GetHashCode());
                            AbItems[i0].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                }
                else pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        if (Enemies != null)
        {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i0 = 0; i0 < Enemies.Count; i0++)
            {
                if (Enemies[i0] != null)
                {
                    if (Enemies[i0].clEnemy_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        if (!pc.ObjSet.Contains(Enemies[i0].GetHashCode()))
                        {
                            pc.ObjSet.Add(Enemies[i0].GetHashCode());
                            Enemies[i0].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                }
                else pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        pc.MaxValue++;
    }

    /// <summary>
    /// When prg is given, its maximum is computed first so progress can be reported against the
    /// total. The output is built in memory and written to fileName in one call.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        byte[] buf = null;
        using (FileStringSaver mem = new FileStringSaver(prg))
        {
            Save(mem, "clEnemyGroup", "4B5789372A041324", ((uint)GetHashCode()).ToString(), "");
            buf = mem.ToArray();
        }
        File.WriteAllBytes(fileName, buf);
    }

    /// <summary>
    /// Same content as Save, but FileStringSaver receives the file name directly instead of
    /// returning a buffer.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        using (FileStringSaver res = new FileStringSaver(fileName, prg))
        {
            Save(res, "clEnemyGroup", "4B5789372A041324", ((uint)GetHashCode()).ToString(), "");
        }
    }

    /// <summary>
    /// Writes an opening 'O' item, a 'P' item for ID only when ID is nonzero, each non-null list as
    /// an 'O' item, a Count item, one entry per index and an 'E' item, then a closing 'E'. Load
    /// relies on this order and on the fixed FieldIDs.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        FSItem item;
        // A non-empty objID marks a top-level object and adds class and field IDs to the header.
        // Nested entries are saved with an empty objID and get only their name, key and hash.
        if (objID != "")
        {
            fs.Write(item = new FSItem('O'){Name=objName, FieldType="Class", ClassID="4B5789372A041324", FieldID=objID, KeyValue=key, Hash=objHash});
        }else fs.Write(item = new FSItem('O'){Name=objName, KeyValue=key, Hash=objHash});
        if (ID != 0)
        {
            fs.Write(item = new FSItem('P'){Name="ID", FieldType="Long", FieldID="31826FA7165422C5", Value=ID.ToString()});
        }
        if (AbItems != null)
        {
            fs.Write(item = new FSItem('O')
            {
                Name = "AbItems",
                FieldID = "1759FEC925AAF072",
                ListType = "List",
                FieldType = "Class",
                ClassID = "3B59FE6DC544EA69",
                Hash = ((uint)AbItems.GetHashCode()).ToString()
            });
            fs.Write(item = new FSItem('P'){Name="Count", FieldType="Int", Value=AbItems.Count.ToString()});
            for (int i0 = 0; i0 < AbItems.Count; i0++)
            {
                if (AbItems[i0]!=null)
                {
                    // Static entries become one 'P' item carrying clAbilityItem_ObjectID, which
                    // Load resolves through ClassCreator.StaticObjects.
                    if (AbItems[i0].clAbilityItem_ObjectID != 0)
                    {
                        fs.Write(item = new FSItem('P'){Name="AbItems["+i0+"]", StaticID=AbItems[i0].clAbilityItem_ObjectID.ToString()});
                    }
                    else
                    {
                        // The first occurrence of an object in this save writes its body. Later
                        // occurrences write only its hash, so Load can link them to the same
                        // instance. Objects are identified by GetHashCode, which is their HashID.
                        if (!fs.ObjSet.Contains(AbItems[i0].GetHashCode()))
                        {
                            fs.ObjSet.Add(AbItems[i0].GetHashCode());
                            AbItems[i0].Save(fs, "AbItems[" + i0 + "]", "", ((uint)AbItems[i0].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(item = new FSItem('P'){Name="AbItems["+i0+"]", Hash=((uint)AbItems[i0].GetHashCode()).ToString()});
                        }
                    }
                }
                else
                {
                    // A null entry still writes a 'P' item for its index, with Value null, so
                    // later indexes keep their positions.
                    fs.Write(item = new FSItem('P'){Name="AbItems["+i0+"]", Value="null"});
                }
            }
            fs.Write(item = new FSItem('E'){Name="AbItems", FieldID="1759FEC925AAF072"});
        }
        if (Enemies != null)
        {
            fs.Write(item = new FSItem('O')
            {
                Name = "Enemies",
                FieldID = "1357896711041956",
                ListType = "List",
                FieldType = "Class",
                ClassID = "7657843A080415DD",
                Hash = ((uint)Enemies.GetHashCode()).ToString()
            });
            fs.Write(item = new FSItem('P'){Name="Count", FieldType="Int", Value=Enemies.Count.ToString()});
            for (int i0 = 0; i0 < Enemies.Count; i0++)
            {
                if (Enemies[i0]!=null)
                {
                    if (Enemies[i0].clEnemy_ObjectID != 0)
                    {
                        fs.Write(item = new FSItem('P'){Name="Enemies["+i0+"]", StaticID=Enemies[i0].clEnemy_ObjectID.ToString()});
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(Enemies[i0].GetHashCode()))
                        {
                            fs.ObjSet.Add(Enemies[i0].GetHashCode());
                            Enemies[i0].Save(fs, "Enemies[" + i0 + "]", "", ((uint)Enemies[i0].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(item = new FSItem('P'){Name="Enemies["+i0+"]", Hash=((uint)Enemies[i0].GetHashCode()).ToString()});
                        }
                    }
                }
                else
                {
                    fs.Write(item = new FSItem('P'){Name="Enemies["+i0+"]", Value="null"});
                }
            }
            fs.Write(item = new FSItem('E'){Name="Enemies", FieldID="1357896711041956"});
        }
        // Closing item for this object; Load returns when it reaches an 'E' item at its own level.
        fs.Write(item = new FSItem('E'){Name=objName, FieldID=objID});
    }
    // --------   Load File/Stream
    public override void Load(string fileName, ProgressCalc prg = null)
    {
        if (File.Exists(fileName))
        {
            byte[] buf = File.ReadAllBytes(fileName);
            using (FileStringLoader mem = new FileStringLoader(buf, prg))
            {
                Load(mem);
            }
        }
    }
    // --------   Load File/Stream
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

    // --------   Load File/Stream
    public override void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            FSItem item = sr.Read();
            // Nested objects and lists consume their own end items, so an 'E' seen here is the end
            // of this group.
            if (item.Mode == 'E') return;
            switch (item.FieldID)
            {
                case "31826FA7165422C5":
                    // An ID item with a FieldType other than Long is skipped by reading forward to
                    // an 'E' item with the ID field's FieldID.
                    if (item.FieldType == "Long") { if (item.Mode != 'E' || item.FieldID != "31826FA7165422C5") ID = item.AsLong(); }
                    else if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "31826FA7165422C5") { while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile) item = sr.Read(); }
                    break;
                case "1759FEC925AAF072":
                    if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69") { 
                        // Reads the Count item and pre-sizes the list with nulls, so an entry that
                        // never resolves stays null at its index. Example: Count 3 gives [null,
                        // null, null] before any entry is read. A Count that does not parse gives
                        // an empty list.
                        item = sr.Read(); int.TryParse(item.Value, out int cnt); AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);for (int i0 = 0; i0 < cnt; i0++) 
                        { 
                            // An early end item for the list stops the loop, and the remaining
                            // slots stay null.
                            item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break; 
                            long obj_id = 0;uint obj_hs = 0;clAbilityItem obj = null; 
                            // Resolution order: a static ID found in ClassCreator.StaticObjects,
                            // then a hash already loaded in sr.Objects, then, only for an item
                            // that is not a 'P' item, a new object whose body follows. The new
                            // object is registered under its hash before its Load, so repeats
                            // inside its body link back to it.
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out obj_id); 
                            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj = (clAbilityItem)ClassCreator.StaticObjects[obj_id]; 
                            else { if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out obj_hs); if (obj_hs != 0 && sr.Exists(obj_hs)) obj = (clAbilityItem)sr.Objects[obj_hs]; 
                            else { if (item.Mode != 'P') { obj = new clAbilityItem(); if (obj_hs != 0) sr.Objects[obj_hs] = obj; obj.Load(sr); } } } AbItems[i0] = obj; }; }
                    // Reads forward to this list's own end item, so the outer loop's 'E' check
                    // does not take it for the end of the group.
                    if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "1759FEC925AAF072") while ((item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") && !sr.EndFile) item = sr.Read(); 
                    break;
                case "1357896711041956":
                    if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "7657843A080415DD") { 
                        item = sr.Read(); int.TryParse(item.Value, out int cnt); Enemies = new List<clEnemy>(new clEnemy[cnt]);for (int i0 = 0; i0 < cnt; i0++) 
                        { 
                            item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "1357896711041956") break; 
                            long obj_id = 0;uint obj_hs = 0;clEnemy obj = null; 
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out obj_id); 
                            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj = (clEnemy)ClassCreator.StaticObjects[obj_id]; 
                            else { if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out obj_hs); if (obj_hs != 0 && sr.Exists(obj_hs)) obj = (clEnemy)sr.Objects[obj_hs]; 
                            else { if (item.Mode != 'P') { obj = new clEnemy(); if (obj_hs != 0) sr.Objects[obj_hs] = obj; obj.Load(sr); } } } Enemies[i0] = obj; }; }
                    if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "1357896711041956") while ((item.Mode != 'E' || item.FieldID != "1357896711041956") && !sr.EndFile) item = sr.Read(); 
                    break;
            }
        }
    }
    // --------   Load Mod File/Stream
    public override void LoadMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem br = sr.RootObject.ReadObject("clEnemyGroup");
                try
                {
                    if (br != null && br.Fields != null && br.Fields.Count > 0)
                    {
                        LoadMod(br);
                    }
                }
                catch (Exception ex)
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
    /// Patches in place: ID only if present, and list entries only through their StaticObjectID.
    /// Entries without one, or with zero, are ignored, and existing entries that are not mentioned
    /// are kept.
    /// </summary>
    public override void LoadMod(ReadItem sr) { if (sr==null) return;
        ReadItem ri2=null;
        if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }
        ri2=sr.ReadObject("AbItems");
        // Finds the existing entry whose Static_ObjectID matches and patches it. Otherwise it
        // creates, loads and appends a new entry and registers it under that ID in
        // ClassCreator.StaticObjects and ClassCreator.AllStaticObjects. Example: entries for IDs 5
        // and 9 over a list holding only 5 patch the first and append a new entry for 9.
        if (ri2!=null){ foreach(KeyValuePair<string, ReadItem> pair in ri2.Fields) { long getobjid2=0; if (pair.Value.Exists("StaticObjectID")) getobjid2=pair.Value.ReadInt64("StaticObjectID");
                    if (getobjid2!=0){ clAbilityItem obj=null; foreach(clAbilityItem lobj in AbItems) { if (lobj != null && lobj.Static_ObjectID==getobjid2) { obj=lobj; break; } }
                        if (obj != null) { obj.LoadMod(pair.Value); } else { if (sr.Exists("AbItems")) { obj = new clAbilityItem(); obj.LoadMod(pair.Value); AbItems.Add(obj); if (pair.Value.Exists("StaticObjectID")) { obj.clAbilityItem_ObjectID = pair.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj; ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj; } } } } } }
        ri2=sr.ReadObject("Enemies");
        if (ri2!=null){ foreach(KeyValuePair<string, ReadItem> pair in ri2.Fields) { long getobjid2=0; if (pair.Value.Exists("StaticObjectID")) getobjid2=pair.Value.ReadInt64("StaticObjectID");
                    if (getobjid2!=0){ clEnemy obj=null; foreach(clEnemy lobj in Enemies) { if (lobj != null && lobj.Static_ObjectID==getobjid2) { obj=lobj; break; } }
                        if (obj != null) { obj.LoadMod(pair.Value); } else { if (sr.Exists("Enemies")) { obj = new clEnemy(); obj.LoadMod(pair.Value); Enemies.Add(obj); if (pair.Value.Exists("StaticObjectID")) { obj.clEnemy_ObjectID = pair.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[obj.clEnemy_ObjectID] = obj; ClassCreator.AllStaticObjects[obj.clEnemy_ObjectID] = obj; } } } } } }
    }
    // --------   Init Mod File/Stream
    public override void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem br = sr.RootObject.ReadObject("clEnemyGroup");
                try
                {
                    if (br != null && br.Fields != null && br.Fields.Count > 0)
                    {
                        InitMod(br);
                    }
                }
                catch (Exception ex)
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
    /// Like LoadMod, but only forwards InitMod to existing entries matched by StaticObjectID. It
    /// neither changes ID nor adds entries.
    /// </summary>
    public override void InitMod(ReadItem sr) { if (sr==null) return;
        ReadItem ri2=null;
        ri2=sr.ReadObject("AbItems");
        if (ri2!=null){ foreach(KeyValuePair<string, ReadItem> pair in ri2.Fields) { long getobjid2=0; if (pair.Value.Exists("StaticObjectID")) getobjid2=pair.Value.ReadInt64("StaticObjectID");
                    if (getobjid2!=0){ clAbilityItem obj=null; foreach(clAbilityItem lobj in AbItems) { if (lobj != null && lobj.Static_ObjectID==getobjid2) { obj=lobj; break; } }
                        if (obj != null) { obj.InitMod(pair.Value); } } } }
        ri2=sr.ReadObject("Enemies");
        if (ri2!=null){ foreach(KeyValuePair<string, ReadItem> pair in ri2.Fields) { long getobjid2=0; if (pair.Value.Exists("StaticObjectID")) getobjid2=pair.Value.ReadInt64("StaticObjectID");
                    if (getobjid2!=0){ clEnemy obj=null; foreach(clEnemy lobj in Enemies) { if (lobj != null && lobj.Static_ObjectID==getobjid2) { obj=lobj; break; } }
                        if (obj != null) { obj.InitMod(pair.Value); } } } }
    }



    //  -- string serialize

    public override string Serialize(string tag_name)
    {
        if (tag_name == "") tag_name = "clEnemyGroup";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }

    /// <summary>
    /// Writes ClassID, which Deserialize checks, then ID and each non-null list as Count plus
    /// per-index fields. Static entries become [i].ObjectID; others become [i].Hash, with a nested
    /// body the first time that hash appears in sw.ObjSet. Null entries write nothing, so
    /// Deserialize leaves those slots null.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "") tag_name = "clEnemyGroup";
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 5428958745839538980L);
        sw.WriteField("ID", ID);
        if (AbItems != null) {
            sw.WriteObject("AbItems");
            sw.WriteField("Count", AbItems.Count);
            for (int i0 = 0; i0 < AbItems.Count; i0++) {
                if (AbItems[i0]!=null) {
                    if (AbItems[i0].clAbilityItem_ObjectID!=0) { sw.WriteField("AbItems[" + i0 + "].ObjectID", AbItems[i0].clAbilityItem_ObjectID);
                        } else { sw.WriteField("AbItems[" + i0 + "].Hash", AbItems[i0].GetHashCode()); if (!sw.ObjSet.Contains(AbItems[i0].GetHashCode())) {
                            // The nested body is stored under the tag AbItems[i], the key
                            // Deserialize reads it back from.
                            AbItems[i0].Serialize(sw, "AbItems[" + i0 + "]"); sw.ObjSet.Add(AbItems[i0].GetHashCode()); } }
                    } }
            sw.WriteEndObject("AbItems"); }
        if (Enemies != null) {
            sw.WriteObject("Enemies");
            sw.WriteField("Count", Enemies.Count);
            for (int i0 = 0; i0 < Enemies.Count; i0++) {
                if (Enemies[i0]!=null) {
                    if (Enemies[i0].clEnemy_ObjectID!=0) { sw.WriteField("Enemies[" + i0 + "].ObjectID", Enemies[i0].clEnemy_ObjectID);
                        } else { sw.WriteField("Enemies[" + i0 + "].Hash", Enemies[i0].GetHashCode()); if (!sw.ObjSet.Contains(Enemies[i0].GetHashCode())) {
                            Enemies[i0].Serialize(sw, "Enemies[" + i0 + "]"); sw.ObjSet.Add(Enemies[i0].GetHashCode()); } }
                    } }
            sw.WriteEndObject("Enemies"); }
        sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when the text has no root or no non-empty tag_name object. A ClassID other than
    /// this class's constant returns a new group with nothing loaded.
    /// </summary>
    public static clEnemyGroup Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "clEnemyGroup";
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem br = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if (br != null && br.Fields != null && br.Fields.Count > 0)
                    {
                        clEnemyGroup obj = new clEnemyGroup();
                        long cid = br.ReadInt64("ClassID");
                        if (cid == 5428958745839538980L) obj.Deserialize(br, isStatic);
                        return obj;
                    }
                }
                catch (Exception ex)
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

    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        // Both lists start empty, so a list absent from the input ends up empty instead of null.
        AbItems = new List<clAbilityItem>();
        Enemies = new List<clEnemy>();
        if (sr != null) {
            int thash = 0; long objid = 0; ReadItem ri1 = null;
            // With isStatic, the group registers itself in ClassCreator.AllStaticObjects under its
            // StaticObjectID unless that ID is already taken.
            if (sr.Exists("StaticObjectID") & isStatic) { clEnemyGroup_ObjectID = sr.ReadInt64("StaticObjectID"); if (clEnemyGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clEnemyGroup_ObjectID)) ClassCreator.AllStaticObjects[clEnemyGroup_ObjectID] = this; }
            ID = sr.ReadInt64("ID");
            ri1 = sr.ReadObject("AbItems");
            if (ri1!=null) {
                int _cnt = ri1.ReadInt32("Count");
                AbItems = new List<clAbilityItem>(new clAbilityItem[_cnt]);
                // For each index, an ObjectID key resolves through ClassCreator.StaticObjects and
                // leaves null if missing. A Hash key reuses an object already read by this
                // StringReader, or deserializes a new one from the AbItems[i] sub-object and
                // registers it under the hash. An index with neither key stays null.
                for (int i0 = 0; i0 < _cnt; i0++) { if (ri1.Exists("AbItems[" + i0 + "].ObjectID")) { objid = ri1.ReadInt64("AbItems[" + i0 + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) AbItems[i0] = (clAbilityItem)ClassCreator.StaticObjects[objid];
                        } else if (ri1.Exists("AbItems[" + i0 + "]") || ri1.Exists("AbItems[" + i0 + "].Hash")) { thash = ri1.ReadInt32("AbItems[" + i0 + "].Hash"); if (thash != 0 && ri1.StringReader.Exists(thash)) { AbItems[i0] = (clAbilityItem)ri1.StringReader.Objects[thash]; } else { AbItems[i0] = new clAbilityItem(); ReadItem ri2 = ri1.ReadObject("AbItems[" + i0 + "]"); AbItems[i0].Deserialize(ri2, isStatic); if (thash != 0) ri1.StringReader.Objects[thash] = AbItems[i0]; } } } }
            ri1 = sr.ReadObject("Enemies");
            if (ri1!=null) {
                int _cnt = ri1.ReadInt32("Count");
                Enemies = new List<clEnemy>(new clEnemy[_cnt]);
                for (int i0 = 0; i0 < _cnt; i0++) { if (ri1.Exists("Enemies[" + i0 + "].ObjectID")) { objid = ri1.ReadInt64("Enemies[" + i0 + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) Enemies[i0] = (clEnemy)ClassCreator.StaticObjects[objid];
                        } else if (ri1.Exists("Enemies[" + i0 + "]") || ri1.Exists("Enemies[" + i0 + "].Hash")) { thash = ri1.ReadInt32("Enemies[" + i0 + "].Hash"); if (thash != 0 && ri1.StringReader.Exists(thash)) { Enemies[i0] = (clEnemy)ri1.StringReader.Objects[thash]; } else { Enemies[i0] = new clEnemy(); ReadItem ri2 = ri1.ReadObject("Enemies[" + i0 + "]"); Enemies[i0].Deserialize(ri2, isStatic); if (thash != 0) ri1.StringReader.Objects[thash] = Enemies[i0]; } } } }
        }
    }

    /// <summary>
    /// ReadField maps each field key to a reader that assigns one field of the given group. It is
    /// shared by all instances and filled once by the static constructor.
    /// </summary>
    private delegate void DReadclEnemyGroupField(GBufferReader br, clEnemyGroup obj);
    private static Dictionary<string, DReadclEnemyGroupField> ReadField = new Dictionary<string, DReadclEnemyGroupField>();

    /// <summary>
    /// Registers each reader under both keys the version-safe writer emits for that field, so
    /// DeserializeFieldVersionSafe can match on either. The list readers use the same markers as
    /// DeserializeBin but read nested bodies with DeserializeBinVersionSafe, to match
    /// SerializeBinVersionSafe.
    /// </summary>
    static clEnemyGroup()
    {
        DReadclEnemyGroupField readField = (GBufferReader br, clEnemyGroup obj) => { obj.ID = br.ReadInt64(); };
        ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readField;
        ReadField[Utils.GetHash("ID", "long")] = readField;
        readField = (GBufferReader br, clEnemyGroup obj) => { long c=0;int d=0;c=br.ReadInt32(); if (c == -1) obj.AbItems = null; else { obj.AbItems = new List<clAbilityItem>();for (int i0 = 0; i0 <(int) c; i0++) {
                        d = br.ReadInt32(); if (d == -1) obj.AbItems.Add(null);
                        else if (d == -2) { long pPid = br.ReadInt64(); if (pPid != 0 && ClassCreator.StaticObjects.ContainsKey(pPid)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[pPid]); else obj.AbItems.Add(null); }
                        else if (br.ContainReadObject(d)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(d)); else { clAbilityItem Val = ClassCreator.Create(br.ReadString()) as clAbilityItem; if (Val != null){ br.AddToReadObject(d, Val); Val.DeserializeBinVersionSafe(br); }obj.AbItems.Add(Val); }
                    } } };
        ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readField;
        ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readField;
        readField = (GBufferReader br, clEnemyGroup obj) => { long c=0;int d=0;c=br.ReadInt32(); if (c == -1) obj.Enemies = null; else { obj.Enemies = new List<clEnemy>();for (int i0 = 0; i0 <(int) c; i0++) {
                        d = br.ReadInt32(); if (d == -1) obj.Enemies.Add(null);
                        else if (d == -2) { long pPid = br.ReadInt64(); if (pPid != 0 && ClassCreator.StaticObjects.ContainsKey(pPid)) obj.Enemies.Add((clEnemy)ClassCreator.StaticObjects[pPid]); else obj.Enemies.Add(null); }
                        else if (br.ContainReadObject(d)) obj.Enemies.Add((clEnemy)br.GetReadObject(d)); else { clEnemy Val = ClassCreator.Create(br.ReadString()) as clEnemy; if (Val != null){ br.AddToReadObject(d, Val); Val.DeserializeBinVersionSafe(br); }obj.Enemies.Add(Val); }
                    } } };
        ReadField[Utils.GetHash(1393733685454575958L, 8527429804226778589L)] = readField;
        ReadField[Utils.GetHash("Enemies", "List<clEnemy>")] = readField;
    }
}}
