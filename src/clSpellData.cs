/*
 * Holds a spell reference, a caster, a target and a duration, plus the inherited ID and AbItems,
 * and moves them through five persistence paths: a plain binary stream, a tagged binary stream
 * read through the ReadField table, a record stream built by FileStringSaver and read by
 * FileStringLoader, a keyed text format through GStringWriter and GStringReader, and mod overlays
 * applied by LoadMod and InitMod. Every path writes object references in one of three forms:
 * absent or null, a static ID resolved through the ClassCreator registries, or a per-stream hash
 * that writes a shared instance once and reuses it on later occurrences. Each writer and its
 * reader must stay in step, field for field and in the same order. The ClassCreator registries are
 * shared state: readers look objects up in them, and LoadMod and Deserialize also add objects to
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine {  
/// <summary>
/// Only the parameterless constructor raises OnObjectCreated; the copy constructor does not call
/// it, so copies are not announced.
/// </summary>
public class clSpellData : BaseObject, ISerializeBin { 

#region ClassInfo

/// <summary>
/// Static hook that receives each instance from the parameterless constructor before any field is
/// loaded, so a subscriber sees default values even when the object is being built by
/// DeserializeObject.
/// </summary>
public static Action<clSpellData> OnObjectCreated;

/// <summary>
/// Class-level static ID returned by Static_ObjectID; Deserialize sets it when isStatic is true.
/// Throughout this file, a referenced object with a nonzero Static_ObjectID is written as a
/// reference by ID instead of inline.
/// </summary>
public long clSpellData_ObjectID; 
/// <summary>
/// Maps a field key to the delegate that reads that field's value. Each field is stored under two
/// keys, one hashed from two numbers and one from its name and type text, so
/// DeserializeFieldVersionSafe can fall back to the second key when the first one does not match.
/// </summary>
private static Dictionary<string, DReadclSpellDataField> ReadField;
public override string ToString()
{
    // A null Spell still gives readable text instead of throwing.
    return "SpellData: " + ((Spell != null) ? Spell.ToString() : "*Spell null*");
}

public override string EditorObjectName { get; set; }
public override long Static_ObjectID
{
    get
    {
        return clSpellData_ObjectID;
    }
}

/// <summary>
/// Runs once, before the type is first used, so ReadField is complete before any
/// DeserializeBinVersionSafe call. Each chained assignment stores the same delegate under both of a
/// field's keys.
/// </summary>
static clSpellData()
{
    clSpellData.ReadField = new Dictionary<string, DReadclSpellDataField>() ;
    // ID is read as a 64-bit integer, matching the long written by SerializeBinVersionSafe.
    ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID", "long")] = delegate (GBufferReader br, clSpellData obj)
    {
        obj.ID = br.ReadInt64();
    };
    // List layout: a count, or -1 for a null list, then one tag per element. The tag is -1 for
    // null, -2 followed by a static ID, a hash already seen in this reader, or a new hash followed
    // by a class name and the object body. For example, count 2 with tags -1 and then 7 (first
    // sight) gives [null, new item registered under 7].
    ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = delegate (GBufferReader br, clSpellData obj)
    {
        int ft;
        int fc;
        fc = br.ReadInt32();
        if (fc == -1)
            obj.AbItems = null;
        else
        {
            obj.AbItems = new List<clAbilityItem>();
            for (int i = 0; i < fc; i++)
            {
                ft = br.ReadInt32();
                if (ft == -1)
                    obj.AbItems.Add(null);
                else if (ft == -2)
                {
                    long vs = br.ReadInt64();
                    // A zero or unregistered static ID yields a null slot instead of throwing, so
                    // list positions stay aligned.
                    if (vs != 0 && ClassCreator.StaticObjects.ContainsKey(vs))
                        obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vs] );
                    else
                        obj.AbItems.Add(null);
                }
                else if (br.ContainReadObject(ft))
                    obj.AbItems.Add((clAbilityItem)br.GetReadObject(ft) );
                else
                {
                    // The object is built by class name, so a subtype written under its own name
                    // comes back as that subtype; a name that does not produce a clAbilityItem
                    // gives null, which is still added to the list.
                    clAbilityItem o = ClassCreator.Create(br.ReadString() ) as clAbilityItem;
                    if (o != null)
                    {
                        // The object is registered under its hash before its body is read, so a
                        // reference back to the same hash from inside the body resolves to this
                        // instance instead of creating a second one.
                        br.AddToReadObject(ft, o);
                        // Nested bodies are read by the tagged reader, so they must have been
                        // written by SerializeBinVersionSafe.
                        o.DeserializeBinVersionSafe(br);
                    }
                    obj.AbItems.Add(o);
                }
            }
        }
    };
    // Single reference with the same four-way tag scheme as the list elements: -1 null, -2 static
    // ID, a known hash, or a new hash followed by a class name and body.
    ReadField[Utils.GetHash(1657828419075760819L, 1946404583668486749L)] = ReadField[Utils.GetHash("Spell", "clSpell")] = delegate (GBufferReader br, clSpellData obj)
    {
        int ft;
        ft = br.ReadInt32();
        if (ft == -1)
            obj.Spell = null;
        else if (ft == -2)
        {
            long vs = br.ReadInt64();
            if (vs != 0 && ClassCreator.StaticObjects.ContainsKey(vs))
                obj.Spell = (clSpell)ClassCreator.StaticObjects[vs] ;
            else
                obj.Spell = null;
        }
        else if (br.ContainReadObject(ft))
            obj.Spell = (clSpell)br.GetReadObject(ft) ;
        else
        {
            obj.Spell = ClassCreator.Create(br.ReadString() ) as clSpell;
            if (obj.Spell != null)
            {
                br.AddToReadObject(ft, obj.Spell);
                obj.Spell.DeserializeBinVersionSafe(br);
            }
        }
    };
    // Same tag scheme as Spell, cast to clCharacter.
    ReadField[Utils.GetHash(5044535416227292219L, 8503402090408999174L)] = ReadField[Utils.GetHash("Caster", "clCharacter")] = delegate (GBufferReader br, clSpellData obj)
    {
        int ft;
        ft = br.ReadInt32();
        if (ft == -1)
            obj.Caster = null;
        else if (ft == -2)
        {
            long vs = br.ReadInt64();
            if (vs != 0 && ClassCreator.StaticObjects.ContainsKey(vs))
                obj.Caster = (clCharacter)ClassCreator.StaticObjects[vs] ;
            else
                obj.Caster = null;
        }
        else if (br.ContainReadObject(ft))
            obj.Caster = (clCharacter)br.GetReadObject(ft) ;
        else
        {
            obj.Caster = ClassCreator.Create(br.ReadString() ) as clCharacter;
            if (obj.Caster != null)
            {
                br.AddToReadObject(ft, obj.Caster);
                obj.Caster.DeserializeBinVersionSafe(br);
            }
        }
    };
    // Same tag scheme, typed as BaseObject, so any derived object created by name is kept as its
    // own runtime type.
    ReadField[Utils.GetHash(3963671573951342019L, 3279256004817334119L)] = ReadField[Utils.GetHash("Target", "BaseObject")] = delegate (GBufferReader br, clSpellData obj)
    {
        int ft;
        ft = br.ReadInt32();
        if (ft == -1)
            obj.Target = null;
        else if (ft == -2)
        {
            long vs = br.ReadInt64();
            if (vs != 0 && ClassCreator.StaticObjects.ContainsKey(vs))
                obj.Target = (BaseObject)ClassCreator.StaticObjects[vs] ;
            else
                obj.Target = null;
        }
        else if (br.ContainReadObject(ft))
            obj.Target = (BaseObject)br.GetReadObject(ft) ;
        else
        {
            obj.Target = ClassCreator.Create(br.ReadString() ) as BaseObject;
            if (obj.Target != null)
            {
                br.AddToReadObject(ft, obj.Target);
                obj.Target.DeserializeBinVersionSafe(br);
            }
        }
    };
    // Duration is read as a 32-bit integer.
    ReadField[Utils.GetHash(8000735240410227535L, 1L)] = ReadField[Utils.GetHash("Duration", "int")] = delegate (GBufferReader br, clSpellData obj)
    {
        obj.Duration = br.ReadInt32();
    };
}
#endregion

/// <summary>
/// Defaults are null references and zero duration; Save and CalcMaxSize skip a zero Duration.
/// </summary>
public clSpell Spell = null; public clCharacter Caster = null; public BaseObject Target = null; public Int32 Duration = 0; 
public clSpellData()
{
    // The hook is checked for null, so with no subscriber construction does nothing further.
    if (OnObjectCreated != null)
        OnObjectCreated(this);
}
/// <summary>
/// Adds Spell after the base entries and, with goInDeep, Spell's own fields right after it, depth
/// first. Caster and Target are not added to the list.
/// </summary>
public override void GetFieldList(List<object> list, bool goInDeep = false) {
base.GetFieldList(list);
if (Spell != null) { list.Add(Spell); if (goInDeep) Spell.GetFieldList(list, goInDeep);} 
 
}
/// <summary>
/// Adds no entries of its own; the base method builds the whole list.
/// </summary>
public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
base.GetAbilityFieldList(list, goInDeep);
 
}
~clSpellData()
{
} 
/// <summary>
/// Shallow copy: the source's AbItems list instance and its references are shared, and ID is copied
/// too. A null source leaves this object unchanged.
/// </summary>
public void CopyFrom(clSpellData obj)
{
if (obj == null) return;
 
ID = obj.ID;
 
AbItems = obj.AbItems;
Spell = obj.Spell;
Caster = obj.Caster;
Target = obj.Target;
Duration = obj.Duration;
}
/// <summary>
/// Copy constructor that issues a new ID from Uin.NewUIN. Referenced objects whose Static_ObjectID
/// is registered in ClassCreator.StaticObjects are shared; all others are copied through their own
/// copy constructors. A null source returns with only the defaults set.
/// </summary>
public clSpellData(clSpellData obj) //copy constructor
{
if (obj == null) return; 
ID = Uin.NewUIN;
if (obj.AbItems != null)
{
  // A new list is built even when every element ends up shared, so adding to or removing from one
  // list does not affect the other.
  AbItems = new List<clAbilityItem>(); 
for (int i = 0; i < obj.AbItems.Count; i++) 
{ 
  if (obj.AbItems[i] != null) 
  { 
    // The registry is keyed by each item's own Static_ObjectID, so an unregistered item, including
    // one whose ID is 0 when 0 is not a key, is copied instead of shared.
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
if (obj.Spell != null)
{
    if (ClassCreator.StaticObjects.ContainsKey(obj.Spell.Static_ObjectID))
    {
        Spell = obj.Spell;
    }
    else
    {
        Spell = new clSpell(obj.Spell);
    }
}
else Spell = null;
if (obj.Caster != null)
{
    if (ClassCreator.StaticObjects.ContainsKey(obj.Caster.Static_ObjectID))
    {
        Caster = obj.Caster;
    }
    else
    {
        Caster = new clCharacter(obj.Caster);
    }
}
else Caster = null;
if (obj.Target != null)
{
    if (ClassCreator.StaticObjects.ContainsKey(obj.Target.Static_ObjectID))
    {
        Target = obj.Target;
    }
    else
    {
        // The copy is made by BaseObject's copy constructor, so it is a BaseObject instance
        // whatever the runtime type of the original.
        Target = new BaseObject(obj.Target);
    }
}
else Target = null;
Duration = obj.Duration;
}

    public override void Clear()
    {
// Clear acts on the referenced objects themselves, so any other holder of the same Spell, Caster
// or Target, such as a registered static object or a CopyFrom copy, sees them cleared too.
Spell.Clear(); 
Caster.Clear(); 
Target.Clear(); 
Duration = 0;
// Base fields are cleared last, after this class's own fields.
base.Clear();
}
    public clSpellData Clone()
{
 // The clone goes through the copy constructor, so it gets a new ID and deep copies of
 // unregistered references.
 return new clSpellData(this); 
}

    public override void SerializeToBinFile(string fileName)
{File.WriteAllBytes(fileName, SerializeBin()); }
    public override void SerializeToBinFileZip(string fileName)
{File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }

    public override byte[] SerializeBin()
    { 
        // The writer is disposed after ToArray has taken its bytes.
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
            // Compresses the whole stream, class-name header included; DeserializeBinZip
            // decompresses it before parsing.
            return Utils.CompressData(bw.ToArray());
        }
}
/// <summary>
/// Plain layout: class name, ID, AbItems, Spell, Caster, Target, Duration. Fields carry no keys, so
/// DeserializeBin must read them in exactly this order and any field change breaks older data. The
/// byte[] readers skip the class name before calling DeserializeBin(GBufferReader).
/// </summary>
public override void SerializeBin(GBufferWriter bw)
    { 
bw.Write((string)"clSpellData");
bw.Write(ID);
// -1 marks a null list, distinct from a count of 0 for an empty list.
if ( AbItems == null ) bw.Write( -1 ); 
        else
{
            bw.Write( AbItems.Count ); 
            for (int i = 0; i < AbItems.Count; i++)
            { 
                // Element encoding: -1 for null, -2 plus the ID when Static_ObjectID is nonzero,
                // otherwise the HashID. Example: three entries [null, registered 55, inline item]
                // give -1, -2, 55, then the item's HashID and, the first time, its body.
                if ( AbItems[i] == null ) bw.Write( -1 );
                else if (AbItems[i].Static_ObjectID != 0)
                {
                    bw.Write( -2 ); 
                    bw.Write( AbItems[i].Static_ObjectID );
                }
 				else
                {
                    // HashID is the object's key within this writer. The first occurrence writes
                    // the body after the hash; any later occurrence writes only the hash, which
                    // the reader resolves to the same instance.
                    int vs = AbItems[i].HashID;
                    bw.Write(vs);
                    if (!bw.ContainSavedObject(vs))
                    {
                        bw.AddToSaveObject(vs);
            // The nested body is expected to begin with its class name, because the reader calls
            // ReadString and ClassCreator.Create before reading the body.
            AbItems[i].SerializeBin(bw);
                    }
                }
}
}
// Same three-way encoding as the list elements, for a single reference.
if ( Spell == null ) bw.Write( -1 ); 
        else if (Spell.Static_ObjectID != 0)
{
bw.Write( -2 ); 
bw.Write( Spell.Static_ObjectID );
        }
 				else
                {
    int vs = Spell.HashID;
    bw.Write(vs);
    if (!bw.ContainSavedObject(vs))
    {
        bw.AddToSaveObject(vs);
Spell.SerializeBin(bw);
    }
                }
if ( Caster == null ) bw.Write( -1 ); 
        else if (Caster.Static_ObjectID != 0)
{
bw.Write( -2 ); 
bw.Write( Caster.Static_ObjectID );
        }
 				else
                {
    int vs = Caster.HashID;
    bw.Write(vs);
    if (!bw.ContainSavedObject(vs))
    {
        bw.AddToSaveObject(vs);
Caster.SerializeBin(bw);
    }
                }
if ( Target == null ) bw.Write( -1 ); 
        else if (Target.Static_ObjectID != 0)
{
bw.Write( -2 ); 
bw.Write( Target.Static_ObjectID );
        }
 				else
                {
    int vs = Target.HashID;
    bw.Write(vs);
    if (!bw.ContainSavedObject(vs))
    {
        bw.AddToSaveObject(vs);
Target.SerializeBin(bw);
    }
                }
// Duration is written last; DeserializeBin reads it last.
bw.Write( Duration );
}
    public override void SerializeToBinFileVersionSafe(string fileName)
{File.WriteAllBytes(fileName, SerializeBinVersionSafe());}
    public override void SerializeToBinFileVersionSafeZip(string fileName)
{File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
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
    /// Tagged layout: class name, field count, then for each field an ID key string, a name key
    /// string, an int end position, and the value. The end position lets a reader jump past a field
    /// it does not know. The count literal must equal the number of fields written below, and each
    /// key pair must match a ReadField registration.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
        int offset;
        int k;
bw.Write("clSpellData");
// Six fields follow: ID, AbItems, Spell, Caster, Target, Duration.
bw.Write(6);
bw.Write(Utils.GetHash(3567536618255688389L, 8L));
bw.Write(Utils.GetHash("ID", "long"));
// The -1 reserves room for the end position, which is patched once the value's length is known.
// Example: offset 100, 4-byte placeholder, 8-byte ID at 104, so k is 112; 112 is written at 100
// and the writer returns to 112.
offset = bw.Position;bw.Write((int)-1);bw.Write(ID);
k = bw.Position;
bw.Position = offset; bw.Write(k);
bw.Position = k;
// Each field's keys are written with the same GetHash arguments used for its ReadField entry;
// changing one side alone makes the reader fall back to the name key or skip the field.
bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
// The list is encoded as in SerializeBin, but inside the reserved field frame.
offset = bw.Position;bw.Write((int)-1); 
if ( AbItems == null ) bw.Write( -1 ); 
        else
{
            bw.Write( AbItems.Count ); 
            for (int i = 0; i < AbItems.Count; i++)
            { 
                if ( AbItems[i] == null ) bw.Write( -1 );
                else if (AbItems[i].Static_ObjectID != 0)
                {
                    bw.Write( -2 ); 
                    bw.Write( AbItems[i].Static_ObjectID );
                }
 				else
                {
                    int vs = AbItems[i].HashID;
                    bw.Write(vs);
                    if (!bw.ContainSavedObject(vs))
                    {
                        bw.AddToSaveObject(vs);
            // Nested objects are written in their tagged form, matching the ReadField readers,
            // which call DeserializeBinVersionSafe on nested bodies.
            AbItems[i].SerializeBinVersionSafe(bw);
                    }
                }
}
}
k = bw.Position;
// Patching the placeholder moves the writer back, so the position must be restored to k before the
// next field is written.
bw.Position = offset; bw.Write(k);
bw.Position = k;
bw.Write(Utils.GetHash(1657828419075760819L, 1946404583668486749L));
bw.Write(Utils.GetHash("Spell", "clSpell"));
// Spell's frame: same reservation and patching around the three-way reference encoding.
offset = bw.Position;bw.Write((int)-1); 
if ( Spell == null ) bw.Write( -1 ); 
        else if (Spell.Static_ObjectID != 0)
{
bw.Write( -2 ); 
bw.Write( Spell.Static_ObjectID );
        }
 				else
                {
    int vs = Spell.HashID;
    bw.Write(vs);
    if (!bw.ContainSavedObject(vs))
    {
        bw.AddToSaveObject(vs);
Spell.SerializeBinVersionSafe(bw);
    }
                }
k = bw.Position;
bw.Position = offset; bw.Write(k);
bw.Position = k;
bw.Write(Utils.GetHash(5044535416227292219L, 8503402090408999174L));
bw.Write(Utils.GetHash("Caster", "clCharacter"));
// Caster's frame, built like Spell's.
offset = bw.Position;bw.Write((int)-1); 
if ( Caster == null ) bw.Write( -1 ); 
        else if (Caster.Static_ObjectID != 0)
{
bw.Write( -2 ); 
bw.Write( Caster.Static_ObjectID );
        }
 				else
                {
    int vs = Caster.HashID;
    bw.Write(vs);
    if (!bw.ContainSavedObject(vs))
    {
        bw.AddToSaveObject(vs);
Caster.SerializeBinVersionSafe(bw);
    }
                }
k = bw.Position;
bw.Position = offset; bw.Write(k);
bw.Position = k;
bw.Write(Utils.GetHash(3963671573951342019L, 3279256004817334119L));
bw.Write(Utils.GetHash("Target", "BaseObject"));
// Target's frame, built like Spell's.
offset = bw.Position;bw.Write((int)-1); 
if ( Target == null ) bw.Write( -1 ); 
        else if (Target.Static_ObjectID != 0)
{
bw.Write( -2 ); 
bw.Write( Target.Static_ObjectID );
        }
 				else
                {
    int vs = Target.HashID;
    bw.Write(vs);
    if (!bw.ContainSavedObject(vs))
    {
        bw.AddToSaveObject(vs);
Target.SerializeBinVersionSafe(bw);
    }
                }
k = bw.Position;
bw.Position = offset; bw.Write(k);
bw.Position = k;
bw.Write(Utils.GetHash(8000735240410227535L, 1L));
bw.Write(Utils.GetHash("Duration", "int"));
// Duration is a 4-byte int inside its frame, so its end position is offset plus 8.
offset = bw.Position;bw.Write((int)-1);bw.Write( Duration );
k = bw.Position;
bw.Position = offset; bw.Write(k);
bw.Position = k;
}
    public override void DeserializeFromBinFile(string fileName)
    {if (File.Exists(fileName)){DeserializeBin(File.ReadAllBytes(fileName));}}
    public override void DeserializeFromBinFileZip(string fileName)
    {if (File.Exists(fileName)){DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));} }
    public override void DeserializeBin(byte[] data)
    {
// The class name is read and discarded without being checked against this type.
using(GBufferReader br = new GBufferReader(data))
{
br.ReadString();
DeserializeBin(br);
}
    }
    public override void DeserializeBinZip(byte[] data)
    {
byte[] udata = Utils.DecompressData(data);
using (GBufferReader br = new GBufferReader(udata))
{
    br.ReadString();
    DeserializeBin(br);
}
}

    /// <summary>
    /// Reads fields in SerializeBin's order, with the class name already consumed. Every field is
    /// overwritten, and AbItems becomes a new list or null.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
int fc; 
int ft;
ID = br.ReadInt64();
fc = br.ReadInt32();
// -1 restores a null list; 0 gives an empty list.
if ( fc == -1 ) AbItems = null; 
else
{
AbItems = new List<clAbilityItem>();
for (int i = 0; i < fc; i++) 
{ 
ft = br.ReadInt32();
if (ft == -1) AbItems.Add(null); 
else if ( ft == -2 )
{
    long vs = br.ReadInt64();
    if (vs != 0 && ClassCreator.StaticObjects.ContainsKey( vs ))
        AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vs]);
    else
        AbItems.Add(null);
}
else if (br.ContainReadObject(ft)) AbItems.Add((clAbilityItem)br.GetReadObject( ft ) ); 
else 
{
            // Nested bodies here are read in the plain form, so they must have been written by
            // SerializeBin and not by the tagged writer.
            clAbilityItem o = ClassCreator.Create( br.ReadString() ) as clAbilityItem;
            if (o != null)
            {
                // Registering before reading the body lets a back-reference inside the body reach
                // this same instance.
                br.AddToReadObject( ft, o);
                o.DeserializeBin(br );
            }
    AbItems.Add( o ); 
}
}
}
// Spell, Caster and Target each use the same tag scheme as the list elements.
ft = br.ReadInt32();
if ( ft == -1 ) Spell = null; 
else if ( ft == -2 )
{
    long vs = br.ReadInt64();
    if (vs != 0 && ClassCreator.StaticObjects.ContainsKey( vs ))
        Spell = (clSpell)ClassCreator.StaticObjects[vs];
    else
        Spell = null;
}
else if (br.ContainReadObject(ft)) Spell = (clSpell)br.GetReadObject( ft ) ; 
else 
{
    Spell = ClassCreator.Create( br.ReadString() ) as clSpell;
    if (Spell != null)
    {
        br.AddToReadObject(ft, Spell);
        Spell.DeserializeBin(br);
    }
}
ft = br.ReadInt32();
if ( ft == -1 ) Caster = null; 
else if ( ft == -2 )
{
    long vs = br.ReadInt64();
    if (vs != 0 && ClassCreator.StaticObjects.ContainsKey( vs ))
        Caster = (clCharacter)ClassCreator.StaticObjects[vs];
    else
        Caster = null;
}
else if (br.ContainReadObject(ft)) Caster = (clCharacter)br.GetReadObject( ft ) ; 
else 
{
    Caster = ClassCreator.Create( br.ReadString() ) as clCharacter;
    if (Caster != null)
    {
        br.AddToReadObject(ft, Caster);
        Caster.DeserializeBin(br);
    }
}
ft = br.ReadInt32();
if ( ft == -1 ) Target = null; 
else if ( ft == -2 )
{
    long vs = br.ReadInt64();
    if (vs != 0 && ClassCreator.StaticObjects.ContainsKey( vs ))
        Target = (BaseObject)ClassCreator.StaticObjects[vs];
    else
        Target = null;
}
else if (br.ContainReadObject(ft)) Target = (BaseObject)br.GetReadObject( ft ) ; 
else 
{
    Target = ClassCreator.Create( br.ReadString() ) as BaseObject;
    if (Target != null)
    {
        br.AddToReadObject(ft, Target);
        Target.DeserializeBin(br);
    }
}
// Duration is the last field, matching SerializeBin.
Duration = br.ReadInt32();
    }
    /// <summary>
    /// Hides the base factory. The new object raises OnObjectCreated before its data is read, and
    /// the class name is skipped here because DeserializeBin(GBufferReader) expects it already
    /// consumed.
    /// </summary>
    public new static clSpellData DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
clSpellData obj = new clSpellData();
br.ReadString();
obj.DeserializeBin(br);return obj;
}
}
/// <summary>
/// The reader must already be past the class name, as it is after a caller has read that name to
/// choose the type.
/// </summary>
public new static clSpellData DeserializeObject(GBufferReader br)
{
clSpellData obj = new clSpellData();
obj.DeserializeBin(br);return obj;
    }
    /// <summary>
    /// The reader must be past the class name. Any exception is logged through Error.AddError and
    /// reported as false; fields read before the failure keep their new values and the rest keep
    /// their old ones.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
bool result = true;
try
{
int fc = br.ReadInt32();
// The count read here sets how many field frames are processed, so a stream with fewer or more
// fields than this class still parses frame by frame.
for (int i = 0; i < fc; i++) DeserializeFieldVersionSafe(br);
}
catch(Exception e)
{
result = false;
Error.AddError(e.Message);
}
return result;
}
    /// <summary>
    /// Handles one frame: ID key, name key, end position, then the value. A match on either key
    /// runs that field's reader; otherwise the position jumps to the stored end, skipping a field
    /// this class does not have.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string hashID = br.ReadString();
        string hashName = br.ReadString();
        // This is the absolute position just after the value. It is used only when the field is
        // skipped, so a matched reader must consume exactly the bytes the writer wrote.
        int tempPos = br.ReadInt32();
        if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
        else
        {
            // A logged error here does not mean failure; the name key may still match below, for
            // example when only the numeric key inputs changed.
            Error.AddError("DeserializeBinVersionSafe: HashID clSpellData."+hashName+" not found. Try load by hashName...");
            if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clSpellData." + hashName + " not found. Goto next field.");
                // Jumping to the end position keeps the next frame aligned without knowing how the
                // unknown value is encoded.
                br.Position = tempPos;
            }
        }
    }
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        // A missing file is ignored; the bool result of the inner read is not returned by this
        // overload.
        if (File.Exists(fileName)){DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));} }
    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName)){DeserializeBinVersionSafe(File.ReadAllBytes(fileName));} }
    /// <summary>
    /// Skips the class name, then reads the frames; any read failure is logged by the inner
    /// overload.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
using(GBufferReader br = new GBufferReader(data))
{
br.ReadString();
DeserializeBinVersionSafe(br);
}
    }
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
byte[] udata = Utils.DecompressData(data);
using (GBufferReader br = new GBufferReader(udata))
{
    br.ReadString();
    DeserializeBinVersionSafe(br);
}
    }

    /// <summary>
    /// Hides the base factory. The returned object may be only partly filled, because the success
    /// flag of DeserializeBinVersionSafe is discarded.
    /// </summary>
    public new static clSpellData DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
clSpellData obj = new clSpellData();
br.ReadString();
obj.DeserializeBinVersionSafe(br);return obj;
}
}
    public static clSpellData DeserializeObjectVersionSafe(GBufferReader br)
    {
clSpellData obj = new clSpellData();
obj.DeserializeBinVersionSafe(br);return obj;
    }
/// <summary>
/// Counts the records Save will write, so a progress bar has a maximum before saving starts. Each
/// count matches one record: the opening record, nonzero ID, the list's opening record, count and
/// closing record, one per element or a nested count, each reference, nonzero Duration, and the
/// closing record. Example: nonzero ID, AbItems null, a registered Spell and nothing else gives 1 +
/// 1 + 1 + 1 = 4.
/// </summary>
public override void CalcMaxSize(ProgressCalc pc)
{//clSpellData
    pc.MaxValue++;
if (ID != 0) pc.IncMax(1);
if ( AbItems != null)
{
pc.IncMax(1); 
// Two counts for the list: its opening 'O' record and the Count record written after it.
pc.IncMax(1); 
for (int i = 0; i < AbItems.Count; i++) 
{ 
  if (AbItems[i] != null) 
  { 
    if (AbItems[i].clAbilityItem_ObjectID != 0) 
    {
      pc.IncMax(1);
    }
    else 
    {
      // pc.ObjSet plays the role of fs.ObjSet in Save: the first occurrence counts the nested
      // object's records, and later occurrences count one hash record.
      if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
      {
        pc.ObjSet.Add(AbItems[i].GetHashCode());
        AbItems[i].CalcMaxSize(pc);
      }
      else pc.IncMax(1);
    }
  }
  else pc.IncMax(1);
} 
// This count is for the list's closing 'E' record.
pc.IncMax(1); 
}
if ( Spell != null)
{
    if (Spell.clSpell_ObjectID != 0)
    {
        pc.IncMax(1);
    }
    else
    {
        if (!pc.ObjSet.Contains(Spell.GetHashCode()))
        {
            pc.ObjSet.Add(Spell.GetHashCode());
            Spell.CalcMaxSize(pc);
        }
        else pc.IncMax(1);
    }
}
if ( Caster != null)
{
    if (Caster.clCharacter_ObjectID != 0)
    {
        pc.IncMax(1);
    }
    else
    {
        if (!pc.ObjSet.Contains(Caster.GetHashCode()))
        {
            pc.ObjSet.Add(Caster.GetHashCode());
            Caster.CalcMaxSize(pc);
        }
        else pc.IncMax(1);
    }
}
if ( Target != null)
{
    if (Target.BaseObject_ObjectID != 0)
    {
        pc.IncMax(1);
    }
    else
    {
        if (!pc.ObjSet.Contains(Target.GetHashCode()))
        {
            pc.ObjSet.Add(Target.GetHashCode());
            Target.CalcMaxSize(pc);
        }
        else pc.IncMax(1);
    }
}
if ( Duration != 0 ) pc.IncMax(1);
 
  // This count is for the object's own closing 'E' record.
  pc.MaxValue++;
}

    public override void Save(string fileName, ProgressCalc prg = null)
{
   // The maximum is computed before any record is written, so the progress object has its full
   // size when writing begins.
   if (prg != null) CalcMaxSize(prg);
   byte[] data = null;
// Records are built in memory and written to the file only after the saver is disposed.
using (FileStringSaver fs = new FileStringSaver(prg))
{
    // The hash is cast to uint so it prints as a non-negative decimal, matching the uint.TryParse
    // that Load uses on Hash fields.
    Save(fs, "clSpellData","2B01CA082701E106", ((uint)GetHashCode()).ToString(), "");
    data = fs.ToArray();
}
   File.WriteAllBytes(fileName, data);
}
    /// <summary>
    /// Unlike Save, the saver here is given the file name, so records go to the file through it.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
   if (prg != null) CalcMaxSize(prg);
using (FileStringSaver fs = new FileStringSaver(fileName, prg))
{
    Save(fs, "clSpellData","2B01CA082701E106", ((uint)GetHashCode()).ToString(), "");
}
    }

    /// <summary>
    /// Writes an 'O' opening record, one record per field, and an 'E' closing record that carries
    /// objID. ID and Duration are skipped when zero and null references are omitted, so Load leaves
    /// such fields at their previous values.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {

FSItem fsi1;
// An empty objID, as passed for list elements, writes an opening record without type information.
if ( objID != "") {fsi1 = new FSItem('O'); fsi1.Name = objName; fsi1.FieldType = "Class"; fsi1.ClassID = "2B01CA082701E106"; fsi1.FieldID = objID; fsi1.KeyValue = key; fsi1.Hash = objHash; fs.Write(fsi1);} 
          else {fsi1 = new FSItem('O'); fsi1.Name = objName; fsi1.KeyValue = key; fsi1.Hash = objHash; fs.Write(fsi1);}
          
// A zero ID writes no record, so loading leaves the target object's ID as it was.
if ( ID != 0 ) {fsi1 = new FSItem('P'); fsi1.Name = "ID"; fsi1.FieldType = "Long"; fsi1.FieldID = "31826FA7165422C5"; fsi1.Value = ID.ToString(); fs.Write(fsi1);} 

if ( AbItems != null)
{
	// The list is written as 'O', a Count record, the elements and then 'E', all tied together by
	// one FieldID that Load uses to find the list's end.
	fsi1 = new FSItem('O'); fsi1.Name = "AbItems"; fsi1.FieldID = "1759FEC925AAF072"; fsi1.ListType="List"; fsi1.FieldType = "Class"; fsi1.ClassID = "3B59FE6DC544EA69"; fsi1.Hash = ((uint)AbItems.GetHashCode()).ToString(); fs.Write( fsi1 );
            fsi1 = new FSItem('P'); fsi1.Name = "Count"; fsi1.FieldType = "Int"; fsi1.Value = AbItems.Count.ToString(); fs.Write( fsi1 );
    for (int i = 0; i < AbItems.Count; i++) 
    { 
        if (AbItems[i] != null) 
        {
            // Element forms: a 'P' with StaticID for registered items, an inline object the first
            // time an instance is seen, a 'P' with Hash for repeats, and a 'P' with Value "null"
            // for empty slots, so every index gets exactly one top-level record.
            if (AbItems[i].clAbilityItem_ObjectID != 0)
            {
                fsi1 = new FSItem('P');
                fsi1.Name = "AbItems["+i+"]";
                fsi1.StaticID = AbItems[i].clAbilityItem_ObjectID.ToString();
                fs.Write(fsi1);
            }
            else
            {
				// fs.ObjSet is shared by the whole save, so an instance referenced from several
				// places, even in other objects, is written in full only once.
				if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
				{
					fs.ObjSet.Add(AbItems[i].GetHashCode());
					AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
				}
                else
                {
                    fsi1 = new FSItem('P');
                    fsi1.Name = "AbItems["+i+"]";
                    fsi1.Hash = ((uint)AbItems[i].GetHashCode()).ToString();
                    fs.Write(fsi1);
                }
             }
        } 
        else 
        {
            fsi1 = new FSItem('P');
            fsi1.Name = "AbItems["+i+"]";
            fsi1.Value = "null";
            fs.Write( fsi1 );
        } 
    } 
	fsi1 = new FSItem('E'); fsi1.Name="AbItems"; fsi1.FieldID = "1759FEC925AAF072"; fs.Write( fsi1 );
}
// Spell uses the same forms as the list elements, but the 'P' records also carry ClassID,
// FieldType and FieldID so Load can route and type-check them.
if ( Spell != null)
{
    if (Spell.clSpell_ObjectID != 0)
    {
        fsi1 = new FSItem('P');
        fsi1.Name = "Spell";
    fsi1.ClassID = "1B0304A806C0925D"; fsi1.FieldType = "Class";  fsi1.FieldID = "1701CA29E18EE2B3"; 
        fsi1.StaticID = Spell.clSpell_ObjectID.ToString();
        fs.Write(fsi1);
    }
    else
    {
        // The first sight writes Spell inline under FieldID 1701CA29E18EE2B3; later references
        // write a hash 'P' record with the same IDs.
        if (!fs.ObjSet.Contains(Spell.GetHashCode()))
        {
            fs.ObjSet.Add(Spell.GetHashCode());
            Spell.Save(fs, "Spell", "1701CA29E18EE2B3", ((uint)Spell.GetHashCode()).ToString(), "");
        }
        else
        {
            fsi1 = new FSItem('P');
            fsi1.Name = "Spell";
        fsi1.Hash = ((uint)Spell.GetHashCode()).ToString(); fsi1.ClassID = "1B0304A806C0925D"; fsi1.FieldType = "Class";  fsi1.FieldID = "1701CA29E18EE2B3"; 
            fs.Write(fsi1);
        }
    }
}
// Caster uses the same forms as Spell, with its own ClassID and FieldID.
if ( Caster != null)
{
    if (Caster.clCharacter_ObjectID != 0)
    {
        fsi1 = new FSItem('P');
        fsi1.Name = "Caster";
    fsi1.ClassID = "76022725F5247906"; fsi1.FieldType = "Class";  fsi1.FieldID = "4601CA3BE51AE43B"; 
        fsi1.StaticID = Caster.clCharacter_ObjectID.ToString();
        fs.Write(fsi1);
    }
    else
    {
        if (!fs.ObjSet.Contains(Caster.GetHashCode()))
        {
            fs.ObjSet.Add(Caster.GetHashCode());
            Caster.Save(fs, "Caster", "4601CA3BE51AE43B", ((uint)Caster.GetHashCode()).ToString(), "");
        }
        else
        {
            fsi1 = new FSItem('P');
            fsi1.Name = "Caster";
        fsi1.Hash = ((uint)Caster.GetHashCode()).ToString(); fsi1.ClassID = "76022725F5247906"; fsi1.FieldType = "Class";  fsi1.FieldID = "4601CA3BE51AE43B"; 
            fs.Write(fsi1);
        }
    }
}
// Target uses the same forms as Spell, with its own ClassID and FieldID.
if ( Target != null)
{
    if (Target.BaseObject_ObjectID != 0)
    {
        fsi1 = new FSItem('P');
        fsi1.Name = "Target";
    fsi1.ClassID = "2D8241F64EB42F67"; fsi1.FieldType = "Class";  fsi1.FieldID = "3701CA4BCBAEE5C3"; 
        fsi1.StaticID = Target.BaseObject_ObjectID.ToString();
        fs.Write(fsi1);
    }
    else
    {
        if (!fs.ObjSet.Contains(Target.GetHashCode()))
        {
            fs.ObjSet.Add(Target.GetHashCode());
            Target.Save(fs, "Target", "3701CA4BCBAEE5C3", ((uint)Target.GetHashCode()).ToString(), "");
        }
        else
        {
            fsi1 = new FSItem('P');
            fsi1.Name = "Target";
        fsi1.Hash = ((uint)Target.GetHashCode()).ToString(); fsi1.ClassID = "2D8241F64EB42F67"; fsi1.FieldType = "Class";  fsi1.FieldID = "3701CA4BCBAEE5C3"; 
            fs.Write(fsi1);
        }
    }
}
// A zero Duration writes no record.
if ( Duration != 0 ) {fsi1 = new FSItem('P'); fsi1.Name = "Duration"; fsi1.FieldType = "Int"; fsi1.FieldID = "6F08524FBA99E34F"; fsi1.Value = Duration.ToString(); fs.Write(fsi1);} 

// The closing record carries objID, which lets an enclosing Load that skips this object find its
// end.
fsi1 = new FSItem('E'); fsi1.Name=objName; fsi1.FieldID = objID; fs.Write( fsi1 );    }

    /// <summary>
    /// A missing file is ignored; otherwise all bytes are read and parsed from memory.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
{if (File.Exists(fileName)){byte[] ld = File.ReadAllBytes(fileName); using (FileStringLoader fsl = new FileStringLoader(ld, prg)) { Load(fsl); } }}
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
if (File.Exists(fileName)){ using (FileStringLoader fsl = new FileStringLoader(fileName, prg)) { Load(fsl); } }
    }

    /// <summary>
    /// Reads records until the first 'E' at this level or the end of input, routing each by
    /// FieldID. Records with an unknown FieldID fall out of the switch and are skipped one at a
    /// time; fields with no record keep their current values.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            FSItem f = sr.Read();
            if (f.Mode == 'E') return;
            switch (f.FieldID)
            {
case "31826FA7165422C5":
FSItem f31826FA7165422C5 = f;
// A record of the expected type sets the field. Otherwise the loader reads ahead to an 'E' record
// with this FieldID, so a changed field type is skipped instead of misread.
if (f.FieldType == "Long") {
    if (!(f31826FA7165422C5.Mode == 'E' && f31826FA7165422C5.FieldID == "31826FA7165422C5")) ID = f31826FA7165422C5.AsLong();
}
else if ( f31826FA7165422C5.Mode != 'E' || f31826FA7165422C5.Mode == 'E' && f31826FA7165422C5.FieldID != "31826FA7165422C5" ) {
    while (!((f31826FA7165422C5.Mode == 'E' && f31826FA7165422C5.FieldID == "31826FA7165422C5") || sr.EndFile)){f31826FA7165422C5 = sr.Read();}
};
continue;
case "1759FEC925AAF072":
FSItem f1759FEC925AAF072 = f;
// Accepted only when list kind, field type and element ClassID all match; otherwise the skip after
// this block reads past the whole list.
if (f.ListType == "List" && f.FieldType == "Class" && f.ClassID == "3B59FE6DC544EA69") {
// The record right after the list header is its Count record; an unparsable value gives count 0.
f1759FEC925AAF072 = sr.Read();//P
int.TryParse(f1759FEC925AAF072.Value, out int count);
// Pre-filling count nulls lets each element be stored by index; slots that are not resolved stay
// null.
AbItems = new List<clAbilityItem>( new clAbilityItem[count] ); 
for (int i = 0; i < count; i++) 
{ 
// Reaching the list's 'E' before count elements ends the loop early, leaving the remaining slots
// null.
f1759FEC925AAF072 = sr.Read();if (f1759FEC925AAF072.Mode == 'E' && f1759FEC925AAF072.FieldID == "1759FEC925AAF072") break;
long StaticID1759FEC925AAF072 = 0;uint Hash1759FEC925AAF072 = 0; clAbilityItem o1759FEC925AAF072 = null;
// The lookup order is the static registry by StaticID, then an object already loaded under this
// hash in this loader, then a new instance for an inline 'O' record. A "null" 'P' record or an
// unknown hash leaves the slot null.
if (!string.IsNullOrEmpty(f1759FEC925AAF072.StaticID) && f1759FEC925AAF072.StaticID != "0") long.TryParse(f1759FEC925AAF072.StaticID, out StaticID1759FEC925AAF072);
if ( StaticID1759FEC925AAF072 != 0 && ClassCreator.StaticObjects.ContainsKey( StaticID1759FEC925AAF072 ) ) o1759FEC925AAF072 = (clAbilityItem)ClassCreator.StaticObjects[StaticID1759FEC925AAF072]; 
    else
    {
 if (!string.IsNullOrEmpty(f1759FEC925AAF072.Hash) && f1759FEC925AAF072.Hash != "0") uint.TryParse(f1759FEC925AAF072.Hash, out Hash1759FEC925AAF072);
        if (Hash1759FEC925AAF072 != 0 && sr.Exists(Hash1759FEC925AAF072))o1759FEC925AAF072 = (clAbilityItem)sr.Objects[Hash1759FEC925AAF072];
        else 
        {
            if (f1759FEC925AAF072.Mode != 'P')
            {
                o1759FEC925AAF072 = new clAbilityItem();
                // The new object is registered under its hash before its records are read, so
                // later hash records, including ones inside it, resolve to this same instance.
                if(Hash1759FEC925AAF072 != 0) sr.Objects[Hash1759FEC925AAF072] = o1759FEC925AAF072;
                // The nested Load stops at the element's own 'E' record, which leaves the stream
                // on the next element.
                o1759FEC925AAF072.Load(sr);
            }
        }
    }
AbItems[i] = o1759FEC925AAF072;
}

}
// After a normal loop the variable still holds the last element record, so this reads on and
// consumes the list's own 'E'. It also skips a list whose header failed the type check.
if ( f1759FEC925AAF072.Mode != 'E' || f1759FEC925AAF072.Mode == 'E' && f1759FEC925AAF072.FieldID != "1759FEC925AAF072" ) { 
    while (!((f1759FEC925AAF072.Mode == 'E' && f1759FEC925AAF072.FieldID == "1759FEC925AAF072") || sr.EndFile)){f1759FEC925AAF072 = sr.Read();}
};
continue;
case "1701CA29E18EE2B3": 
FSItem f1701CA29E18EE2B3 = f;
if (f.FieldType == "Class" && f.ClassID == "1B0304A806C0925D") 
{ 
if ( f1701CA29E18EE2B3.Mode == 'E' && f1701CA29E18EE2B3.FieldID == "1701CA29E18EE2B3") continue;
// Spell is resolved the same way as a list element: static ID, then known hash, then a new inline
// object.
long StaticID1701CA29E18EE2B3 = 0;uint Hash1701CA29E18EE2B3 = 0; clSpell o1701CA29E18EE2B3 = null;
if (!string.IsNullOrEmpty(f1701CA29E18EE2B3.StaticID) && f1701CA29E18EE2B3.StaticID != "0") long.TryParse(f1701CA29E18EE2B3.StaticID, out StaticID1701CA29E18EE2B3);
if ( StaticID1701CA29E18EE2B3 != 0 && ClassCreator.StaticObjects.ContainsKey( StaticID1701CA29E18EE2B3 ) ) o1701CA29E18EE2B3 = (clSpell)ClassCreator.StaticObjects[StaticID1701CA29E18EE2B3]; 
    else
    {
 if (!string.IsNullOrEmpty(f1701CA29E18EE2B3.Hash) && f1701CA29E18EE2B3.Hash != "0") uint.TryParse(f1701CA29E18EE2B3.Hash, out Hash1701CA29E18EE2B3);
        if (Hash1701CA29E18EE2B3 != 0 && sr.Exists(Hash1701CA29E18EE2B3))o1701CA29E18EE2B3 = (clSpell)sr.Objects[Hash1701CA29E18EE2B3];
        else 
        {
            if (f1701CA29E18EE2B3.Mode != 'P')
            {
                o1701CA29E18EE2B3 = new clSpell();
                if(Hash1701CA29E18EE2B3 != 0) sr.Objects[Hash1701CA29E18EE2B3] = o1701CA29E18EE2B3;
                o1701CA29E18EE2B3.Load(sr);
            }
        }
    }
 // The assignment happens even when resolution gives null, so an unresolved 'P' record clears
 // Spell.
 Spell = o1701CA29E18EE2B3;} 
else {
// A record with the wrong class or type is skipped up to its matching 'E' record.
if ( f1701CA29E18EE2B3.Mode != 'E' || f1701CA29E18EE2B3.Mode == 'E' && f1701CA29E18EE2B3.FieldID != "1701CA29E18EE2B3" ) { 
    while (!((f1701CA29E18EE2B3.Mode == 'E' && f1701CA29E18EE2B3.FieldID == "1701CA29E18EE2B3") || sr.EndFile)){f1701CA29E18EE2B3 = sr.Read();}
};
}
continue;
case "4601CA3BE51AE43B": 
FSItem f4601CA3BE51AE43B = f;
if (f.FieldType == "Class" && f.ClassID == "76022725F5247906") 
{ 
if ( f4601CA3BE51AE43B.Mode == 'E' && f4601CA3BE51AE43B.FieldID == "4601CA3BE51AE43B") continue;
// Caster is resolved like Spell and, as with Spell, is assigned even when the result is null.
long StaticID4601CA3BE51AE43B = 0;uint Hash4601CA3BE51AE43B = 0; clCharacter o4601CA3BE51AE43B = null;
if (!string.IsNullOrEmpty(f4601CA3BE51AE43B.StaticID) && f4601CA3BE51AE43B.StaticID != "0") long.TryParse(f4601CA3BE51AE43B.StaticID, out StaticID4601CA3BE51AE43B);
if ( StaticID4601CA3BE51AE43B != 0 && ClassCreator.StaticObjects.ContainsKey( StaticID4601CA3BE51AE43B ) ) o4601CA3BE51AE43B = (clCharacter)ClassCreator.StaticObjects[StaticID4601CA3BE51AE43B]; 
    else
    {
 if (!string.IsNullOrEmpty(f4601CA3BE51AE43B.Hash) && f4601CA3BE51AE43B.Hash != "0") uint.TryParse(f4601CA3BE51AE43B.Hash, out Hash4601CA3BE51AE43B);
        if (Hash4601CA3BE51AE43B != 0 && sr.Exists(Hash4601CA3BE51AE43B))o4601CA3BE51AE43B = (clCharacter)sr.Objects[Hash4601CA3BE51AE43B];
        else 
        {
            if (f4601CA3BE51AE43B.Mode != 'P')
            {
                o4601CA3BE51AE43B = new clCharacter();
                if(Hash4601CA3BE51AE43B != 0) sr.Objects[Hash4601CA3BE51AE43B] = o4601CA3BE51AE43B;
                o4601CA3BE51AE43B.Load(sr);
            }
        }
    }
 Caster = o4601CA3BE51AE43B;} 
else {
if ( f4601CA3BE51AE43B.Mode != 'E' || f4601CA3BE51AE43B.Mode == 'E' && f4601CA3BE51AE43B.FieldID != "4601CA3BE51AE43B" ) { 
    while (!((f4601CA3BE51AE43B.Mode == 'E' && f4601CA3BE51AE43B.FieldID == "4601CA3BE51AE43B") || sr.EndFile)){f4601CA3BE51AE43B = sr.Read();}
};
}
continue;
case "3701CA4BCBAEE5C3": 
FSItem f3701CA4BCBAEE5C3 = f;
if (f.FieldType == "Class" && f.ClassID == "2D8241F64EB42F67") 
{ 
if ( f3701CA4BCBAEE5C3.Mode == 'E' && f3701CA4BCBAEE5C3.FieldID == "3701CA4BCBAEE5C3") continue;
// Target is resolved like Spell; a new inline Target is created as a BaseObject.
long StaticID3701CA4BCBAEE5C3 = 0;uint Hash3701CA4BCBAEE5C3 = 0; BaseObject o3701CA4BCBAEE5C3 = null;
if (!string.IsNullOrEmpty(f3701CA4BCBAEE5C3.StaticID) && f3701CA4BCBAEE5C3.StaticID != "0") long.TryParse(f3701CA4BCBAEE5C3.StaticID, out StaticID3701CA4BCBAEE5C3);
if ( StaticID3701CA4BCBAEE5C3 != 0 && ClassCreator.StaticObjects.ContainsKey( StaticID3701CA4BCBAEE5C3 ) ) o3701CA4BCBAEE5C3 = (BaseObject)ClassCreator.StaticObjects[StaticID3701CA4BCBAEE5C3]; 
    else
    {
 if (!string.IsNullOrEmpty(f3701CA4BCBAEE5C3.Hash) && f3701CA4BCBAEE5C3.Hash != "0") uint.TryParse(f3701CA4BCBAEE5C3.Hash, out Hash3701CA4BCBAEE5C3);
        if (Hash3701CA4BCBAEE5C3 != 0 && sr.Exists(Hash3701CA4BCBAEE5C3))o3701CA4BCBAEE5C3 = (BaseObject)sr.Objects[Hash3701CA4BCBAEE5C3];
        else 
        {
            if (f3701CA4BCBAEE5C3.Mode != 'P')
            {
                o3701CA4BCBAEE5C3 = new BaseObject();
                if(Hash3701CA4BCBAEE5C3 != 0) sr.Objects[Hash3701CA4BCBAEE5C3] = o3701CA4BCBAEE5C3;
                o3701CA4BCBAEE5C3.Load(sr);
            }
        }
    }
 Target = o3701CA4BCBAEE5C3;} 
else {
if ( f3701CA4BCBAEE5C3.Mode != 'E' || f3701CA4BCBAEE5C3.Mode == 'E' && f3701CA4BCBAEE5C3.FieldID != "3701CA4BCBAEE5C3" ) { 
    while (!((f3701CA4BCBAEE5C3.Mode == 'E' && f3701CA4BCBAEE5C3.FieldID == "3701CA4BCBAEE5C3") || sr.EndFile)){f3701CA4BCBAEE5C3 = sr.Read();}
};
}
continue;
case "6F08524FBA99E34F": 
FSItem f6F08524FBA99E34F = f;
if (f.FieldType == "Int") {
    // Duration is set only from a record of type "Int".
    if (!(f6F08524FBA99E34F.Mode == 'E' && f6F08524FBA99E34F.FieldID == "6F08524FBA99E34F")) Duration = f6F08524FBA99E34F.AsInt();
}
else if ( f6F08524FBA99E34F.Mode != 'E' || f6F08524FBA99E34F.Mode == 'E' && f6F08524FBA99E34F.FieldID != "6F08524FBA99E34F" ) {
    while (!((f6F08524FBA99E34F.Mode == 'E' && f6F08524FBA99E34F.FieldID == "6F08524FBA99E34F") || sr.EndFile)){f6F08524FBA99E34F = sr.Read();}
};
continue;
            }
        }
    }

    /// <summary>
    /// Parses the text, finds the "clSpellData" object under the root, and applies it only if it
    /// has at least one field. The root is freed in the finally block whether or not applying
    /// throws, and exceptions are rethrown to the caller.
    /// </summary>
    public override void LoadMod(string data)
    {
using(GStringReader sr = new GStringReader(data))
        {
if (sr.RootObject != null)
          {
          ReadItem ri = sr.RootObject.ReadObject("clSpellData");
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              LoadMod(ri);
            }
          }
          catch (System.Exception e)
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
    /// Overlays only the keys present in sr; absent keys leave the fields untouched. A null item
    /// does nothing.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    { 
    if (sr == null) return;
long l;
ReadItem r0;
ReadItem r1;
if ( sr.Exists( "ID" ) ) 
{
ID = sr.ReadInt64("ID");
}
// Mod entries are matched to existing items by StaticObjectID; entries with no StaticObjectID, or
// with 0, are ignored.
r1 = sr.ReadObject( "AbItems" );
if ( r1 != null ) 
{
foreach (var item in r1.Fields) 
{ 
  long StaticObjectID = 0;
  if (item.Value.Exists("StaticObjectID")) StaticObjectID = item.Value.ReadInt64("StaticObjectID");
  if (StaticObjectID != 0)
  {
    clAbilityItem f = null;
    // AbItems must be non-null here.
    foreach (var ff in AbItems)
    {
        if (ff != null && ff.Static_ObjectID == StaticObjectID)
        {
            f = ff;
            break;
        }
    }
    // A matched item is modified in place, so every holder of that item sees the change.
    if (f != null){ f.LoadMod(item.Value);}
    else
    {
        if (sr.Exists("AbItems"))
        {
            // An unmatched entry becomes a new item appended to the list and is then registered
            // under its StaticObjectID in both registries, so later lookups and mods find it.
            f = new clAbilityItem(); f.LoadMod(item.Value); AbItems.Add(f);
            if (item.Value.Exists("StaticObjectID"))
            {
                f.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[f.clAbilityItem_ObjectID] = f;
                ClassCreator.AllStaticObjects[f.clAbilityItem_ObjectID] = f;
            }
        }
    }
  }
} 
}
if ( sr.Exists("Spell") ) 
{
r0 = sr.ReadObject("Spell"); 
if (r0 != null)
{
// A ValueID swaps the reference to a registered object. Without it, the mod is applied to the
// current object, and that object must already exist.
if (r0.Exists("ValueID")) 
{
    l = r0.ReadInt64("ValueID");
    // A ValueID of 0, or one not in AllStaticObjects, leaves Spell unchanged.
    if (l != 0 && ClassCreator.AllStaticObjects.ContainsKey( l ) ) Spell = (clSpell)ClassCreator.AllStaticObjects[l];
}
else 
{ 
Spell.LoadMod(r0);
}
}
}
// Caster follows the same ValueID rule as Spell.
if ( sr.Exists("Caster") ) 
{
r0 = sr.ReadObject("Caster"); 
if (r0 != null)
{
if (r0.Exists("ValueID")) 
{
    l = r0.ReadInt64("ValueID");
    if (l != 0 && ClassCreator.AllStaticObjects.ContainsKey( l ) ) Caster = (clCharacter)ClassCreator.AllStaticObjects[l];
}
else 
{ 
Caster.LoadMod(r0);
}
}
}
// Target follows the same ValueID rule as Spell.
if ( sr.Exists("Target") ) 
{
r0 = sr.ReadObject("Target"); 
if (r0 != null)
{
if (r0.Exists("ValueID")) 
{
    l = r0.ReadInt64("ValueID");
    if (l != 0 && ClassCreator.AllStaticObjects.ContainsKey( l ) ) Target = (BaseObject)ClassCreator.AllStaticObjects[l];
}
else 
{ 
Target.LoadMod(r0);
}
}
}
if ( sr.Exists( "Duration" ) ) 
{
// Duration is set only when the key is present.
Duration = sr.ReadInt32("Duration");
}
    }

    /// <summary>
    /// Same parse, apply and free sequence as LoadMod(string), but it calls InitMod.
    /// </summary>
    public override void InitMod(string data)
    {
using(GStringReader sr = new GStringReader(data))
        {
if (sr.RootObject != null)
          {
          ReadItem ri = sr.RootObject.ReadObject("clSpellData");
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              InitMod(ri);
            }
          }
          catch (System.Exception e)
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
    /// A narrower overlay than LoadMod: it forwards InitMod to existing list items matched by
    /// StaticObjectID and re-points references given by ValueID. It does not set ID or Duration,
    /// add list items, or apply mods inside Spell, Caster or Target.
    /// </summary>
    public override void InitMod(ReadItem sr)
    { 
    if (sr == null) return;
long l;
ReadItem r0;
ReadItem r1;
r1 = sr.ReadObject( "AbItems" );
if ( r1 != null ) 
{
foreach (var item in r1.Fields) 
{ 
  long StaticObjectID = 0;
  if (item.Value.Exists("StaticObjectID")) StaticObjectID = item.Value.ReadInt64("StaticObjectID");
  if (StaticObjectID != 0)
  {
    clAbilityItem f = null;
    foreach (var ff in AbItems)
    {
        if (ff != null && ff.Static_ObjectID == StaticObjectID)
        {
            f = ff;
            break;
        }
    }
    // Entries with no matching item are dropped; nothing is added to the list.
    if (f != null){ f.InitMod(item.Value);}
  }
} 
}
if ( sr.Exists("Spell") ) 
{
r0 = sr.ReadObject("Spell"); 
if (r0 != null)
{
if (r0.Exists("ValueID")) 
{
    l = r0.ReadInt64("ValueID");
    // A ValueID of 0, or one not in AllStaticObjects, leaves Spell unchanged; Caster and Target
    // below follow the same rule.
    if (l != 0 && ClassCreator.AllStaticObjects.ContainsKey( l ) ) Spell = (clSpell)ClassCreator.AllStaticObjects[l];
}
}
}
if ( sr.Exists("Caster") ) 
{
r0 = sr.ReadObject("Caster"); 
if (r0 != null)
{
if (r0.Exists("ValueID")) 
{
    l = r0.ReadInt64("ValueID");
    if (l != 0 && ClassCreator.AllStaticObjects.ContainsKey( l ) ) Caster = (clCharacter)ClassCreator.AllStaticObjects[l];
}
}
}
if ( sr.Exists("Target") ) 
{
r0 = sr.ReadObject("Target"); 
if (r0 != null)
{
if (r0.Exists("ValueID")) 
{
    l = r0.ReadInt64("ValueID");
    if (l != 0 && ClassCreator.AllStaticObjects.ContainsKey( l ) ) Target = (BaseObject)ClassCreator.AllStaticObjects[l];
}
}
}
    }

    public override string Serialize(string tag_name)
    {
        // An empty tag defaults to the class name, which Deserialize(string) also uses as its
        // default.
        if (tag_name == "") tag_name = "clSpellData";
using (GStringWriter sw = new GStringWriter())
{
Serialize(sw, tag_name);
return sw.ToString(); 
}
    }

    /// <summary>
    /// Writes a keyed object: a fixed ClassID first, then ID, the list, the references and
    /// Duration. Unlike Save, ID and Duration are always written, even when zero.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "") tag_name = "clSpellData";
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
// Deserialize(string) compares this value and skips loading fields when it differs.
sw.WriteField("ClassID", 3098980154970595590);
sw.WriteField("ID", ID);
if ( AbItems != null ) 
      {
        sw.WriteObject("AbItems");
      // Count is written so the reader can pre-size the list; null elements write no keys, so they
      // stay null in the reader's pre-filled list.
      sw.WriteField( "Count", AbItems.Count );
        for (int i = 0; i < AbItems.Count; i++) 
        { 
          if ( AbItems[i] != null )
          { 
            if ( AbItems[i].clAbilityItem_ObjectID != 0 )
            {
              sw.WriteField( "AbItems["+i+"].ObjectID", AbItems[i].clAbilityItem_ObjectID );
            } 
            else
            {
              // The hash is written on every occurrence, but the body only on the first occurrence
              // in this writer, under the key AbItems[i].
              sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
              if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
              {
                 AbItems[i].Serialize( sw, "AbItems["+i+"]");
                sw.ObjSet.Add(AbItems[i].GetHashCode());
              }
            }
          }
        } 
        sw.WriteEndObject("AbItems");
      }
// A registered Spell is written as Spell.ObjectID; otherwise Spell.Hash is written, with the body
// only on the first occurrence. A null Spell writes nothing.
if ( Spell != null ) 
{
    if (Spell.clSpell_ObjectID != 0)
    {
        sw.WriteField("Spell.ObjectID", Spell.clSpell_ObjectID);
    }
    else 
    {
        sw.WriteField("Spell.Hash", Spell.GetHashCode());
        if (!sw.ObjSet.Contains(Spell.GetHashCode()))
        {
            Spell.Serialize(sw, "Spell");
            sw.ObjSet.Add(Spell.GetHashCode());
        }
    }
}
// Caster uses the same scheme as Spell.
if ( Caster != null ) 
{
    if (Caster.clCharacter_ObjectID != 0)
    {
        sw.WriteField("Caster.ObjectID", Caster.clCharacter_ObjectID);
    }
    else 
    {
        sw.WriteField("Caster.Hash", Caster.GetHashCode());
        if (!sw.ObjSet.Contains(Caster.GetHashCode()))
        {
            Caster.Serialize(sw, "Caster");
            sw.ObjSet.Add(Caster.GetHashCode());
        }
    }
}
// Target uses the same scheme as Spell.
if ( Target != null ) 
{
    if (Target.BaseObject_ObjectID != 0)
    {
        sw.WriteField("Target.ObjectID", Target.BaseObject_ObjectID);
    }
    else 
    {
        sw.WriteField("Target.Hash", Target.GetHashCode());
        if (!sw.ObjSet.Contains(Target.GetHashCode()))
        {
            Target.Serialize(sw, "Target");
            sw.ObjSet.Add(Target.GetHashCode());
        }
    }
}
sw.WriteField("Duration", Duration);
sw.WriteEndObject(tag_name);    }

    /// <summary>
    /// Returns null when the text has no root, or the tag is missing or has no fields. When ClassID
    /// does not match, it returns a new object with default values and no fields loaded.
    /// </summary>
    public static clSpellData Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "clSpellData";
using(GStringReader sr = new GStringReader(data))
        {
if (sr.RootObject != null)
          {
          ReadItem ri = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
clSpellData obj = new clSpellData();
long ClassID = ri.ReadInt64("ClassID");
if (ClassID == 3098980154970595590) obj.Deserialize(ri, isStatic);
              return obj;
            }
          }
          catch (System.Exception e)
          {
            throw e;
          }
          finally
          {
            // The root is freed on every exit from the try block, including a return or a thrown
            // exception.
            sr.RootObject.Free();
          }
          }
        }
        return null;
    }

    /// <summary>
    /// Resets AbItems to an empty list and the references to null before reading, so a key missing
    /// from sr ends as an empty list or null and never keeps an old value. A null sr leaves just
    /// this reset state.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {  
AbItems = new List<clAbilityItem>();
Spell = null;
Caster = null;
Target = null;
if (sr != null)
{
int k = 0; long l = 0; ReadItem r = null;
// With isStatic, the object takes the stored static ID and registers itself in AllStaticObjects
// only if no object already holds that ID, so the first registration wins.
if ( sr.Exists("StaticObjectID") & isStatic )
{
  clSpellData_ObjectID = sr.ReadInt64("StaticObjectID");
  if (clSpellData_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clSpellData_ObjectID)) ClassCreator.AllStaticObjects[clSpellData_ObjectID] = this;
}
ID = sr.ReadInt64("ID"); 
r = sr.ReadObject("AbItems");
if (r != null)
{
 int c = r.ReadInt32("Count");
 // The list is pre-filled with c nulls; slots without keys stay null, matching the writer, which
 // omits null elements.
 AbItems = new List<clAbilityItem>(new clAbilityItem[c]);
  for (int i = 0; i < c; i++)
  {
    // Each slot is resolved by ObjectID through the static registry, then by a hash already seen
    // in this reader, and otherwise read inline.
    if ( r.Exists( "AbItems[" + i + "].ObjectID" ) ) 
    {
      l = r.ReadInt64( "AbItems[" + i + "].ObjectID" );
      if ( l != 0 && ClassCreator.StaticObjects.ContainsKey( l ) ) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[l]; 
    }
    else if ( r.Exists( "AbItems[" + i + "]" ) || r.Exists( "AbItems[" + i + "].Hash" ) ) 
    {
 k = r.ReadInt32( "AbItems[" + i + "].Hash" );
      if ( k != 0 && r.StringReader.Exists( k ) )
      {
          AbItems[i] = (clAbilityItem)r.StringReader.Objects[k];
      }
      else 
      {
      AbItems[i] = new clAbilityItem();
       ReadItem r2 = r.ReadObject( "AbItems["+i+"]" ); AbItems[i].Deserialize( r2, isStatic );
          // The new item is registered under its hash only after its body is read, whereas the
          // binary readers register before reading the body.
          if ( k != 0 ) r.StringReader.Objects[k] = AbItems[i];
      }
    }
  } 
}
// Spell is resolved like a list slot: ObjectID, then a known hash, then an inline read.
if ( sr.Exists("Spell.ObjectID") ) 
{
l = sr.ReadInt64("Spell.ObjectID");
if ( l != 0 && ClassCreator.StaticObjects.ContainsKey( l ) ) Spell = (clSpell)ClassCreator.StaticObjects[l];
}
else if ( sr.Exists("Spell") || sr.Exists("Spell.Hash") ) 
{
    k = sr.ReadInt32("Spell.Hash");
    if ( k != 0 && sr.StringReader.Exists( k ) )
    {
        Spell = (clSpell)sr.StringReader.Objects[k];
    }
    else 
    {
        Spell = new clSpell(); 
        r = sr.ReadObject("Spell"); Spell.Deserialize( r, isStatic );
        if ( k != 0 ) sr.StringReader.Objects[k] = Spell;
    }
}
// Caster is resolved in the same order as Spell.
if ( sr.Exists("Caster.ObjectID") ) 
{
l = sr.ReadInt64("Caster.ObjectID");
if ( l != 0 && ClassCreator.StaticObjects.ContainsKey( l ) ) Caster = (clCharacter)ClassCreator.StaticObjects[l];
}
else if ( sr.Exists("Caster") || sr.Exists("Caster.Hash") ) 
{
    k = sr.ReadInt32("Caster.Hash");
    if ( k != 0 && sr.StringReader.Exists( k ) )
    {
        Caster = (clCharacter)sr.StringReader.Objects[k];
    }
    else 
    {
        Caster = new clCharacter(); 
        r = sr.ReadObject("Caster"); Caster.Deserialize( r, isStatic );
        if ( k != 0 ) sr.StringReader.Objects[k] = Caster;
    }
}
// Target is resolved in the same order; a new inline Target is created as a BaseObject.
if ( sr.Exists("Target.ObjectID") ) 
{
l = sr.ReadInt64("Target.ObjectID");
if ( l != 0 && ClassCreator.StaticObjects.ContainsKey( l ) ) Target = (BaseObject)ClassCreator.StaticObjects[l];
}
else if ( sr.Exists("Target") || sr.Exists("Target.Hash") ) 
{
    k = sr.ReadInt32("Target.Hash");
    if ( k != 0 && sr.StringReader.Exists( k ) )
    {
        Target = (BaseObject)sr.StringReader.Objects[k];
    }
    else 
    {
        Target = new BaseObject(); 
        r = sr.ReadObject("Target"); Target.Deserialize( r, isStatic );
        if ( k != 0 ) sr.StringReader.Objects[k] = Target;
    }
}
// Duration is read unconditionally, matching Serialize, which always writes it.
Duration = sr.ReadInt32("Duration"); 
}
}

    /// <summary>
    /// Signature of the ReadField entries: each reads one field's value from br into obj and must
    /// consume exactly the bytes of that value.
    /// </summary>
    private delegate void DReadclSpellDataField(GBufferReader br, clSpellData obj);
}
}
