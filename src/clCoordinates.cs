/*
 * Holds a list of stCoordinate values and moves it through four persistence formats: a plain
 * binary stream, a version-safe binary stream, an item stream written by FileStringSaver and read
 * by FileStringLoader, and a tagged text form built with GStringWriter and GStringReader. In both
 * binary formats the byte-array and file entry points skip a leading class-name string, then hand
 * a positioned GBufferReader to the matching stream overload, and the zip variants wrap these with
 * Utils.CompressData or Utils.DecompressData. In the version-safe format each field carries a name
 * hash, a type hash and an end offset, so the reader can look the field up in the static ReadField
 * table or skip it. In both binary formats lists are written as a count followed by the elements,
 * with -1 marking a null list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace LogicEngine
{
public class clCoordinates: ISerializeBin
{

/// <summary>
/// Static hook invoked by the parameterless constructor with each new instance; null means no
/// callback. The copy constructor does not chain to that constructor, so copies never raise it.
/// </summary>
public static Action<clCoordinates> OnObjectCreated = null;
#region @RenderMemberVars
/// <summary>
/// Assigned only by Deserialize(ReadItem) when isStatic is true and a "StaticObjectID" entry
/// exists; it then serves as the key into ClassCreator.AllStaticObjects.
/// </summary>
public long clCoordinates_ObjectID;
#endregion
#region @RenderReadField

    /// <summary>
    /// Reads one field's payload from the stream into obj; the reader must already sit just past
    /// that field's name, type and end-offset header.
    /// </summary>
    private delegate void DReadclCoordinatesField(GBufferReader br, clCoordinates obj);
    /// <summary>
    /// Built once in the static constructor and keyed by hash strings; DeserializeFieldVersionSafe
    /// looks fields up here by name hash first and by type hash second.
    /// </summary>
    private static Dictionary<string, DReadclCoordinatesField> ReadField;
#endregion

#region @RenderHashIDProperty
    /// <summary>
    /// Zero means no hash has been assigned yet; HashID then fills it on first read.
    /// </summary>
    private int hashID = 0;
    /// <summary>
    /// Hashing uses the per-instance HashID rather than field contents, so two objects with equal
    /// points still hash differently; Save also writes this value as the object's Hash.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    public int HashID
    {
        get {
            // Copies made by the copy constructor arrive here with 0, so they get their hash
            // lazily on first access.
            if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
            return hashID;
        }
    }
#endregion

#region @RenderToString
    public override string ToString()
    {
        return (Point != null)?Point.ToString(): "*Point null*";
    }
#endregion

#region @EditorObjectName
    public string EditorObjectName { get; set; }
#endregion

#region @RenderStaticObjectID
    public long Static_ObjectID { get { return clCoordinates_ObjectID; }}
#endregion

#region @RenderStaticConstructor
static clCoordinates()
{
    ReadField = new Dictionary<string, DReadclCoordinatesField>();
    // One delegate is stored under two keys: the hash of the name and type strings, and the hash
    // of the two numeric constants. SerializeBinVersionSafe writes these same two hashes as the
    // field's type and name entries, so a lookup succeeds through either key.
    ReadField[Utils.GetHash("Point", "List<stCoordinate>")] = ReadField[Utils.GetHash((long)3675756598070088747L, (long)4396325922255119262L)] = (GBufferReader br, clCoordinates obj) => {

        int _Count = 0;

        _Count = br.ReadInt32();
        // A count of -1 restores a null list, mirroring the writer. Elements are read with the
        // version-safe reader because SerializeBinVersionSafe writes them with their version-safe
        // writer.
        if (_Count == -1) obj.Point = null; else {
        obj.Point = new List<stCoordinate>();
            for (int i = 0; i < _Count; i++)
            {
                obj.Point.Add(stCoordinate.DeserializeObjectVersionSafe(br));
            }
        }
    };
}
#endregion

#region @RenderFields
public clCoordinates PrototypeObject = null;

/// <summary>
/// Starts as an empty list, so a fresh object serializes a count of 0 rather than -1.
/// </summary>
public List<stCoordinate> Point = new List<stCoordinate>();
#endregion


#region @RenderConstructor
public clCoordinates()
{
    hashID = ClassCreator.NewHash;
    if (OnObjectCreated != null) OnObjectCreated(this);
}
#endregion

#region @RenderGetFieldList
/// <summary>
/// The body is empty, so no fields are added to list for this class.
/// </summary>
public virtual void GetFieldList(List<Object> list, bool goInDeep = false)
{
    
}
#endregion

#region @RenderGetAbilityFieldList
public virtual void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
{
    
}
#endregion

#region @RenderDestructor
~clCoordinates()
{
    
}
#endregion

#region @RenderCopyFrom
/// <summary>
/// Shares the source's list instead of copying it, so later changes made through either object show
/// in both. A null source leaves this object unchanged.
/// </summary>
public void CopyFrom(clCoordinates obj)
{
    if (obj == null) return;
    Point = obj.Point;
}
#endregion

#region @RenderCopyConstructor
/// <summary>
/// Builds a new list but copies the elements as they stand. A null source leaves Point as the
/// initial empty list. Because this constructor does not call the parameterless one, hashID stays 0
/// until HashID is first read.
/// </summary>
public clCoordinates(clCoordinates obj)
{
    if (obj == null) return;

    if (obj.Point != null)
    {
        Point = new List<stCoordinate>();
        for (int i = 0; i < obj.Point.Count; i++)
        {
            Point.Add(obj.Point[i]);
        }
    } else Point = null;
}
#endregion

#region @RenderClear
/// <summary>
/// Empties the list in place and keeps a null list null; any object that received this list through
/// CopyFrom sees it cleared too.
/// </summary>
public void Clear()
{
    if (Point != null)
    {
        Point.Clear();
    }
}
#endregion

#region @RenderClone
public clCoordinates Clone()
{
    return new clCoordinates(this);
}
#endregion

#region @RenderSerializeToBinFile
public void SerializeToBinFile(string fileName)
{
    File.WriteAllBytes(fileName, SerializeBin());
}
#endregion

#region @RenderSerializeToBinFileZip
public void SerializeToBinFileZip(string fileName)
{
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
}
#endregion

#region @RenderSerializeBin
/// <summary>
/// The returned bytes begin with the class name, which DeserializeBin(byte[]) and
/// DeserializeObject(byte[]) skip before reading.
/// </summary>
public byte[] SerializeBin()
{
   using (GBufferWriter bw = new GBufferWriter())
   {
       SerializeBin(bw);
       return bw.ToArray();
   }
}
#endregion

#region @RenderSerializeBinZip
public byte[] SerializeBinZip()
{
   using (GBufferWriter bw = new GBufferWriter())
   {
       SerializeBin(bw);
       return Utils.CompressData(bw.ToArray());
   }
}
#endregion

#region @RenderSerializeBin_BW
/// <summary>
/// The layout is the class-name string, an int count (-1 for null) and then each element's own
/// binary form. For example, two points give "clCoordinates", 2, element 0, element 1. There are no
/// field tags, so the reader has to match this exact order.
/// </summary>
public void SerializeBin(GBufferWriter bw)
{
    bw.Write("clCoordinates");

    if (Point == null) bw.Write(-1); else {
        bw.Write(Point.Count);
        for (int i = 0; i < Point.Count; i++)
        {
            Point[i].SerializeBin(bw);
        }
    }
}
#endregion

#region @RenderSerializeBinVersionSafeToFile
public void SerializeToBinFileVersionSafe(string fileName)
{
    File.WriteAllBytes(fileName, SerializeBinVersionSafe());
}
#endregion

#region @RenderSerializeBinVersionSafeToFileZip
public void SerializeToBinFileVersionSafeZip(string fileName)
{
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
}
#endregion

#region @RenderSerializeBinVersionSafe
public byte[] SerializeBinVersionSafe()
{
   using (GBufferWriter bw = new GBufferWriter())
   {
       SerializeBinVersionSafe(bw);
       return bw.ToArray();
   }
}
#endregion

#region @RenderSerializeBinVersionSafeZip
public byte[] SerializeBinVersionSafeZip()
{
   using (GBufferWriter bw = new GBufferWriter())
   {
       SerializeBinVersionSafe(bw);
       return Utils.CompressData(bw.ToArray());
   }
}
#endregion

#region @RenderSerializeBinVersionSafe_BW
/// <summary>
/// The layout is the class name, the field count 1, and then for each field its name hash, type
/// hash, an int end offset and the payload.
/// </summary>
public void SerializeBinVersionSafe(GBufferWriter bw)
{
    bw.Write("clCoordinates");
    bw.Write(1);
    bw.Write(Utils.GetHash((long)3675756598070088747L, (long)4396325922255119262L)); // Point
    bw.Write(Utils.GetHash("Point", "List<stCoordinate>"));
    // Records where the end-offset slot sits and writes a placeholder there, because the payload
    // length isn't known yet.
    int pos1 = bw.Position;
    bw.Write(pos1);

    if (Point == null) bw.Write(-1); else {
        bw.Write(Point.Count);
        for (int i = 0; i < Point.Count; i++)
        {
            Point[i].SerializeBinVersionSafe(bw);
        }
    }
    // Goes back to the slot, overwrites it with the position just after the payload, then returns
    // to the end so that later writes follow the field. A reader that doesn't know the field jumps
    // straight to this offset.
    int pos2 = bw.Position;
    bw.Position = pos1;
    bw.Write(pos2);
    bw.Position = pos2;
}
#endregion

#region @RenderDeserializeFromBinFile
/// <summary>
/// A missing file does nothing and leaves the object as it was.
/// </summary>
public void DeserializeFromBinFile(string fileName)
{
    if (File.Exists(fileName))
    {
        DeserializeBin(File.ReadAllBytes(fileName));
    }
}
#endregion

#region @RenderDeserializeFromBinFileZip
public void DeserializeFromBinFileZip(string fileName)
{
    if (File.Exists(fileName))
    {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }
}
#endregion

#region @RenderDeserializeFromBin
public void DeserializeBin(byte[] data)
{
    using(GBufferReader br = new GBufferReader(data))
    {
        // Skips the class name that SerializeBin wrote, without checking its value.
        br.ReadString();
        DeserializeBin(br);
    }
}
#endregion

#region @RenderDeserializeFromBinZip
public void DeserializeBinZip(byte[] data)
{
    byte[] dataD = Utils.DecompressData(data);
    using(GBufferReader br = new GBufferReader(dataD))
    {
        br.ReadString();
        DeserializeBin(br);
    }
}
#endregion

#region @RenderDeserialize_BW
/// <summary>
/// Reads only the body, so the class name must already have been consumed. A count of -1 sets Point
/// to null, and any other count replaces the list with freshly read elements.
/// </summary>
public void DeserializeBin(GBufferReader br)
{

        int _Count = 0;

        _Count = br.ReadInt32();
        if (_Count == -1) Point = null; else {
        Point = new List<stCoordinate>();
            for (int i = 0; i < _Count; i++)
            {
                Point.Add(stCoordinate.DeserializeObject(br));
            }
        }
}
#endregion

#region @RenderDeserializeObjectFromBin
public static clCoordinates DeserializeObject(byte[] data)
{
    using(GBufferReader br = new GBufferReader(data))
    {
        br.ReadString();
        return DeserializeObject(br);
    }
}
#endregion

#region @RenderDeserializeObject_BW
/// <summary>
/// Expects br to sit just past the class name; the new instance's constructor raises
/// OnObjectCreated before any data is read.
/// </summary>
public static clCoordinates DeserializeObject(GBufferReader br)
{
    clCoordinates res = new clCoordinates();
    res.DeserializeBin(br);
    return res;
}
#endregion

#region @RenderDeserializeVersionSafe_BW
/// <summary>
/// Expects the class name to be consumed already. Any exception stops the read, is logged through
/// Error.AddError and makes the method return false, while fields read before the failure stay
/// applied.
/// </summary>
public bool DeserializeBinVersionSafe(GBufferReader br)
{
    bool res = true;
    try
    {
        int _FieldsCount = br.ReadInt32();
        for (int i = 0; i < _FieldsCount; i++)
        {
            DeserializeFieldVersionSafe(br);
        }
    } catch(Exception e)
    {
        res = false;
        Error.AddError(e.Message);
    }
    return res;
}

/// <summary>
/// On a match, the delegate must consume exactly the payload, since the stored end offset is used
/// only when neither the name hash nor the type hash is known.
/// </summary>
private void DeserializeFieldVersionSafe(GBufferReader br)
{
    String _FieldName = br.ReadString();
    String _FieldType = br.ReadString();
    int _FieldEnd = br.ReadInt32();

    if (ReadField.ContainsKey(_FieldName))
    {
        ReadField[_FieldName](br, this);
    } else
    {
        Error.AddError("DeserializeBinVersionSafe: HashID clCoordinates." + _FieldType + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(_FieldType))
        {
            ReadField[_FieldType](br, this);
        } else
        {
            Error.AddError("DeserializeBinVersionSafe: HashName clCoordinates." + _FieldType + " not found. Goto next field.");
            br.Position = _FieldEnd;
        }
    }
}
#endregion

#region @RenderDeserializeVersionSafeFromBinFileZip
public void DeserializeFromBinFileVersionSafeZip(string fileName)
{
    if (File.Exists(fileName))
    {
        // Calls the byte-array overload, which skips the class-name string first.
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }
}
#endregion

#region @RenderDeserializeVersionSafeFromBinFile
public void DeserializeFromBinFileVersionSafe(string fileName)
{
    if (File.Exists(fileName))
    {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }
}
#endregion

#region @RenderDeserializeVersionSafeFromBin
public void DeserializeBinVersionSafe(byte[] data)
{
    using(GBufferReader br = new GBufferReader(data))
    {
        br.ReadString();
        DeserializeBinVersionSafe(br);
    }
}
#endregion

#region @RenderDeserializeVersionSafeFromBinZip
public void DeserializeBinVersionSafeZip(byte[] data)
{
    byte[] dataD = Utils.DecompressData(data);
    using(GBufferReader br = new GBufferReader(dataD))
    {
        br.ReadString();
        DeserializeBinVersionSafe(br);
    }
}
#endregion

#region @RenderDeserializeObjectVersionSafeFromBin
public static clCoordinates DeserializeObjectVersionSafe(byte[] data)
{
    using(GBufferReader br = new GBufferReader(data))
    {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
    }
}
#endregion

#region @RenderDeserializeObjectVersionSafe_BW
public static clCoordinates DeserializeObjectVersionSafe(GBufferReader br)
{
    clCoordinates res = new clCoordinates();
    res.DeserializeBinVersionSafe(br);
    return res;
}
#endregion

#region @RenderCalcMaxSize
/// <summary>
/// Counts one step for each item that Save writes: the object's opening item, then for a non-null
/// list its opening item, its count item, each element's own steps and its end item, then the
/// object's end item. Two points give 5 steps plus whatever the two elements add.
/// </summary>
public void CalcMaxSize(ProgressCalc pc)
{
    pc.MaxValue++;
    	if (Point != null)
	{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i = 0; i < Point.Count; i++)
                {
            			Point[i].CalcMaxSize(pc);		
                }
		pc.IncMax(1);

	}
    pc.MaxValue++;
}
#endregion

#region @RenderSaveToFile
    /// <summary>
    /// Builds the whole item stream in memory and writes the file in one call; SaveStr instead
    /// hands the file name to FileStringSaver.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        byte[] arr = null;
        using (FileStringSaver fs = new FileStringSaver(prg))
        {
            Save(fs, "clCoordinates", @"5E02C77BDF6022D5", ((uint)GetHashCode()).ToString());
            arr = fs.ToArray();
        }
        File.WriteAllBytes(fileName, arr);
    }

    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        using (FileStringSaver fs = new FileStringSaver(fileName, prg))
        {
            Save(fs, "clCoordinates", @"5E02C77BDF6022D5", ((uint)GetHashCode()).ToString());
        }
    }

    /// <summary>
    /// An empty objID writes a bare opening item without class data, which is how the list elements
    /// are saved. A null Point writes nothing for the field, so loading leaves Point untouched.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5E02C77BDF6022D5", FieldID = objID, KeyValue = key, Hash = objHash });
        else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash } );
    	if (Point != null)
    	{
		fs.Write(new FSItem('O') { Name = "Point" ,FieldID = "3302E926A4C4142B",  ListType = "List",  FieldType = "Class", ClassID = "3D02E32230DBA39E",  Hash = ((uint)Point.GetHashCode()).ToString()});
		fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Point.Count.ToString() });
		for (int i = 0; i < Point.Count; i++)
                {
                	var a = Point[i];
                	a.Save(fs, "Point[" + i.ToString() + "]", "", ((uint)Point[i].GetHashCode()).ToString());
                }
		fs.Write(new FSItem('E') { Name = "Point", FieldID = "3302E926A4C4142B" });

    	}
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
#endregion

#region @RenderLoadFromFile
    public void Load(string fileName, ProgressCalc prg = null)
    {
        if (File.Exists(fileName))
        {
            byte[] fileData = File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(fileData, prg))
            {
                Load(fs);
            }
        }
    }

    public void LoadStr(string fileName, ProgressCalc prg = null)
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
    /// Reads items until an end item or the end of the stream. The object's own opening item has no
    /// matching case and is skipped.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            var nextItem = sr.Read();
            // At this level the first end item reached is the object's own, because the list's end
            // item is consumed inside the Point case.
            if (nextItem.Mode == 'E') return;

            switch(nextItem.FieldID)
            {

    			case "3302E926A4C4142B":
				if ((nextItem.ListType == "List")&& (nextItem.FieldType == "Class")&&(nextItem.ClassID == "3D02E32230DBA39E"))
				{
					{ // Point
                        nextItem = sr.Read(); // Количество Point
						Int32 COUNT_Point = 0;
						// A count that fails to parse becomes 0, giving an empty list.
						Int32.TryParse(nextItem.Value, out COUNT_Point);
						Point = new List<stCoordinate>();
						for (int i = 0; i < COUNT_Point; i++)
						{
                            nextItem = sr.Read();
                            // Stops early if the list's end item comes before the stated count is
                            // reached; element end items carry an empty FieldID, so they don't
                            // match here.
                            if ((nextItem.Mode == 'E')&&(nextItem.FieldID == "3302E926A4C4142B")) break;

							Point.Add(new stCoordinate(sr));
						}
					}
				}				
                    // Unless nextItem is already the list's end item, items are skipped up to it.
                    // This covers a count of 0, a loop that ran to completion and a header whose
                    // type check failed, and it keeps the next read aligned on the next field.
                    if (nextItem.Mode != 'E' ||((nextItem.Mode == 'E') && (nextItem.FieldID != "3302E926A4C4142B")))
				{
                        while (!((nextItem.Mode == 'E') && (nextItem.FieldID == "3302E926A4C4142B") || sr.EndFile))
                        {
                            nextItem = sr.Read();
                    }                    
                }
                break;
            }
        }
    }
#endregion

#region @RenderLoadFromData
    /// <summary>
    /// Parses the text, finds the "clCoordinates" object and passes it on only when it has fields;
    /// the root is freed in every case.
    /// </summary>
    public void LoadMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var robj = sr.RootObject.ReadObject("clCoordinates");
                try
                {
                    if ((robj != null) && (robj.Fields != null) && (robj.Fields.Count > 0))
                    {
                        LoadMod(robj);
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
    /// Apart from the null check the body is empty, so no fields are read and the object stays
    /// unchanged.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
        if (sr == null) return;
    }
#endregion

#region @RenderInitFromData
    public void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var robj = sr.RootObject.ReadObject("clCoordinates");
                try
                {
                    if ((robj != null) && (robj.Fields != null) && (robj.Fields.Count > 0))
                    {
                        InitMod(robj);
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
    /// Like LoadMod(ReadItem), this reads nothing; the object stays unchanged.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
        if (sr == null) return;
    }
#endregion

#region @RenderSerialize
    public string Serialize(string tag_name)
    {
        if (tag_name == "") tag_name = "clCoordinates";
        using (GStringWriter fs = new GStringWriter())
	{
        Serialize(fs, tag_name);
        return fs.ToString();
	}
    }

    /// <summary>
    /// Writes the object tag, a ClassID field and, only for a non-null list, a "Point" object
    /// holding Count and one entry per element named "Point[i]". A null list therefore reads back
    /// as an empty list.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "") tag_name = "clCoordinates";
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 6774196124361171669L);
    	if (Point != null)
	{
		sw.WriteObject("Point");
		sw.WriteField("Count", 	Point.Count);
		for (int i = 0; i < Point.Count; i++)
                {
                	var a = Point[i];
                	a.Serialize(sw, "Point[" + i.ToString() + "]");
                }
		sw.WriteEndObject("Point");
	}
    	sw.WriteEndObject(tag_name);
    }
#endregion

#region @RenderDeserialize
    /// <summary>
    /// Returns null when the text has no root, the tag is missing or the object has no fields. If
    /// ClassID doesn't match, it still returns a new object, whose Point stays the initial empty
    /// list.
    /// </summary>
    public static clCoordinates Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "clCoordinates";
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var robj = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if ((robj != null) && (robj.Fields != null) && (robj.Fields.Count > 0))
                    {
                        var par = new clCoordinates();
                        Int64 ClassID= robj.ReadInt64("ClassID");
                        if (ClassID == 6774196124361171669L) par.Deserialize(robj, isStatic);
                        return par;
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

    /// <summary>
    /// Resets Point to an empty list first, so a null or Point-less item leaves an empty list,
    /// never null.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
 	Point = new List<stCoordinate>();
        if (sr == null) return;
        ReadItem obj = null;
        // Registration happens only when isStatic is true. A nonzero ID already present in
        // AllStaticObjects keeps its earlier object, because the first object registered wins.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
            clCoordinates_ObjectID = sr.ReadInt64("StaticObjectID");

            if (clCoordinates_ObjectID != 0)
            if (!ClassCreator.AllStaticObjects.ContainsKey(clCoordinates_ObjectID)) ClassCreator.AllStaticObjects[clCoordinates_ObjectID] = this;
        }

    	obj = sr.ReadObject("Point");
	if (obj != null)
	{
		// Stops at the first missing "Point[i]" entry, so a Count larger than the entries present
		// yields only the elements that exist.
		int C_COUNT_Point= obj.ReadInt32("Count");
		Point = new List<stCoordinate>();
		for (int i = 0; i < C_COUNT_Point; i++)
		{
			if (!obj.Exists("Point["+i+"]")) break;
			Point.Add(new stCoordinate(obj.ReadObject("Point["+i+"]")));
		}
	}
    }
#endregion

}
}
