/*
 * Holds a list of clKnowledgeType entries and persists it in four formats: plain binary,
 * version-tolerant binary with per-field headers, a tagged item stream
 * (FileStringSaver/FileStringLoader), and a named-field text form (GStringWriter/GStringReader),
 * plus merging mod data into existing entries. In every format an entry is a null marker, a
 * reference to a static object by its ID (resolved through ClassCreator.StaticObjects on load), or
 * a hash whose body is written only the first time that hash is met, so shared entries come back
 * as shared references. Each reader must consume exactly what its matching writer emitted; the
 * byte[] overloads skip the leading class-name string before delegating to the reader overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
using System.IO;

namespace LogicEngine
{
public class clKnowledgeList : ISerializeBin
{
    /// <summary>
    /// Invoked at the end of the parameterless constructor, so it fires for DeserializeObject,
    /// DeserializeObjectVersionSafe and Deserialize results; the copy constructor does not invoke
    /// it.
    /// </summary>
    public static Action<clKnowledgeList> OnObjectCreated;
    public string EditorObjectName { get; set; }
    /// <summary>
    /// A nonzero value marks this instance as a static object; Deserialize sets it from
    /// "StaticObjectID" only when isStatic is true.
    /// </summary>
    public long clKnowledgeList_ObjectID = 0;
    public long Static_ObjectID { get { return clKnowledgeList_ObjectID; } }
    static clKnowledgeList()
    {
        // The same reader delegate is registered under two keys, the hash of the field name with
        // its type and a hash built from two fixed numbers, because DeserializeFieldVersionSafe
        // tries one key and then the other. It mirrors DeserializeBin, except that nested entries
        // are read with DeserializeBinVersionSafe.
        ReadField[Utils.GetHash("Knowledge", "List<clKnowledgeType>")] = ReadField[Utils.GetHash(7049126748562907712L, 5206769749451363097L)] =
            (GBufferReader br, clKnowledgeList obj) =>
            { //List<clKnowledgeType>
                int objHash; int cnt;
                cnt = br.ReadInt32();
                // A count of -1 means the list itself was null, which is kept distinct from an
                // empty list.
                if (cnt == -1) obj.Knowledge = null;
                else
                {
                    obj.Knowledge = new List<clKnowledgeType>();
                    for (int i = 0; i < cnt; i++)
                    {
                        objHash = br.ReadInt32();
                        if (objHash == -1) obj.Knowledge.Add(null);
                        else 
                        if (objHash == -2)
                        {
                            long pobj_id = br.ReadInt64();
                            // A -2 marker is followed by a static object ID; an ID that is not
                            // registered yields a null entry rather than an error.
                            if (pobj_id != 0 && ClassCreator.StaticObjects.ContainsKey(pobj_id)) obj.Knowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[pobj_id]);
                            else obj.Knowledge.Add(null);
                        }
                        else
                        {
                            // A hash already seen by this reader resolves to the instance created
                            // earlier, so an entry stored twice is restored as one shared object.
                            if (br.ContainReadObject(objHash)) obj.Knowledge.Add((clKnowledgeType)br.GetReadObject(objHash));
                            else
                            {
                                // The first occurrence of a hash is followed by the entry's class
                                // name, which ClassCreator.Create turns into an instance; a result
                                // that is not a clKnowledgeType is added as null.
                                var ttt = ClassCreator.Create(br.ReadString());
                                var tobj = ttt as clKnowledgeType;
                                if (tobj != null)
                                {
                                    // The new object is registered under its hash before its body
                                    // is read, so a reference back to it from inside that body
                                    // resolves to this same instance.
                                    br.AddToReadObject(objHash, tobj);
                                    tobj.DeserializeBinVersionSafe(br);
                                }
                                obj.Knowledge.Add(tobj);
                            }
                        }
                    }
                }
            };
    }
    delegate void DReadclKnowledgeListField(GBufferReader br, clKnowledgeList obj);

    /// <summary>
    /// Field readers for the version-tolerant format, keyed by the hash strings written by
    /// SerializeBinVersionSafe; filled once by the static constructor.
    /// </summary>
    static Dictionary<string, DReadclKnowledgeListField> ReadField = new Dictionary<string, DReadclKnowledgeListField>();
    int hashID = 0;
    public override int GetHashCode() { return HashID; }
    /// <summary>
    /// Assigned lazily for instances whose hashID is still 0, such as those built by the copy
    /// constructor, which does not run the parameterless constructor. GetHashCode returns this
    /// value, and the ObjSet checks in the writers use it as the identity of a shared object.
    /// </summary>
    public int HashID { get { if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
    
    public clKnowledgeList PrototypeObject = null;

    /// <summary>
    /// May be null; every format records null separately from an empty list.
    /// </summary>
    public List<clKnowledgeType> Knowledge = new List<clKnowledgeType>();
    //List<clKnowledgeType>
    public clKnowledgeList()
    {
        hashID = ClassCreator.NewHash;
       
        if (OnObjectCreated != null) OnObjectCreated(this);


    }
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
	{
		
	}
public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)

	{
		
	}

    ~clKnowledgeList()
    {
    }


    /// <summary>
    /// Shallow copy: both objects afterwards share one list instance, so adding or removing through
    /// either affects both. A null argument leaves this object unchanged.
    /// </summary>
    public void CopyFrom(clKnowledgeList obj)
    {
        if (obj == null) return;
        Knowledge = obj.Knowledge;
    }
    /// <summary>
    /// Deep copy of the list: entries whose Static_ObjectID is registered in
    /// ClassCreator.StaticObjects are shared, other entries are copied through the clKnowledgeType
    /// copy constructor, and nulls are preserved. An entry that appears twice is copied twice, so
    /// sharing between slots is not kept. A null argument leaves the default empty list.
    /// </summary>
    public clKnowledgeList(clKnowledgeList obj)
    {
        if (obj == null) return;
        if (obj.Knowledge != null)
        {
            Knowledge = new List<clKnowledgeType>();
            for (int i = 0; i < obj.Knowledge.Count; i++)
            {
                if (obj.Knowledge[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Knowledge[i].Static_ObjectID))
                    {
                        Knowledge.Add(obj.Knowledge[i]);
                    }
                    else
                    {
                        Knowledge.Add(new clKnowledgeType(obj.Knowledge[i]));
                    }
                }
                else Knowledge.Add(null);
            }
        }
        else Knowledge = null;
    }
    /// <summary>
    /// Empties the list but keeps the instance; a null list stays null.
    /// </summary>
    public void Clear()
    {
        if (Knowledge != null)
        {
            Knowledge.Clear();
        }

    }
    public clKnowledgeList Clone()
    {
        return new clKnowledgeList(this);
    }


    public void SerializeToBinFile(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBin());
    }
    public void SerializeToBinFileZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    public byte[] SerializeBin()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }
    public byte[] SerializeBinZip()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    /// <summary>
    /// Layout: class name string, then Int32 count (or -1 for a null list), then per entry -1 for
    /// null, -2 plus Int64 static ID, or the Int32 hash followed by the entry's own data only the
    /// first time that hash appears in this writer. Example: [A, A, null] with non-static A of hash
    /// 17 writes 3, 17, A's data, 17, -1.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
        bw.Write("clKnowledgeList");
        //List<clKnowledgeType>
        if (Knowledge == null) bw.Write((Int32)(-1));
        else
        {
            bw.Write((Int32)Knowledge.Count);
            for (int i = 0; i < Knowledge.Count; i++)
            {
                if (Knowledge[i] == null) bw.Write((Int32)(-1));
                else
                    if (Knowledge[i].Static_ObjectID != 0)
                {
                    bw.Write((Int32)(-2));
                    bw.Write((Int64)Knowledge[i].Static_ObjectID);
                }
                else
                {
                    var hashID = Knowledge[i].HashID;
                    bw.Write((Int32)hashID);
                    if (!bw.ContainSavedObject(hashID))
                    {
                        // The hash is recorded before the entry is written, so a reference back to
                        // it from inside its own data is written as the hash alone instead of
                        // recursing.
                        bw.AddToSaveObject(hashID);
                        Knowledge[i].SerializeBin(bw);
                    }
                }
            }
        }
    }
    public void SerializeToBinFileVersionSafe(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    public byte[] SerializeBinVersionSafe()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }
    public byte[] SerializeBinVersionSafeZip()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    /// <summary>
    /// Same entry encoding as SerializeBin, wrapped in a header that DeserializeBinVersionSafe
    /// reads: the Int32 after the class name is read there as the number of fields that follow,
    /// then for each field two key strings and an end position.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
        bw.Write("clKnowledgeList");
        bw.Write((Int32)1); //Version of object serialization
        //List<clKnowledgeType>
        bw.Write(Utils.GetHash(7049126748562907712L, 5206769749451363097L)); //Hash ID
        bw.Write(Utils.GetHash("Knowledge", "List<clKnowledgeType>")); //Hash of object name and type
        // A placeholder Int32 is reserved here and overwritten once the field has been written.
        var posSize1 = bw.Position;
        bw.Write((Int32)(posSize1)); //Size object in buffer

        if (Knowledge == null) bw.Write((Int32)(-1));
        else
        {
            bw.Write((Int32)Knowledge.Count);
            for (int i = 0; i < Knowledge.Count; i++)
            {
                if (Knowledge[i] == null) bw.Write((Int32)(-1));
                else
                    if (Knowledge[i].Static_ObjectID != 0)
                {
                    bw.Write((Int32)(-2));
                    bw.Write((Int64)Knowledge[i].Static_ObjectID);
                }
                else
                {
                    var hashID = Knowledge[i].HashID;
                    bw.Write((Int32)hashID);
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        Knowledge[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }

        // The patched value is the absolute end position of the field in the buffer, not a length:
        // if the slot sits at 40 and the list ends at 95, 95 is stored at 40, and a reader that
        // does not recognise the field jumps straight to 95.
        var posSize2 = bw.Position;
        bw.Position = posSize1;
        bw.Write((Int32)(posSize2)); //Size object in buffer
        bw.Position = posSize2;
    }
    /// <summary>
    /// A missing file is ignored and the object keeps its current contents; the same holds for the
    /// other file loaders.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }
    public void DeserializeFromBinFileZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }
    /// <summary>
    /// The leading class name written by SerializeBin is read and discarded here, because
    /// DeserializeBin(GBufferReader) starts at the count.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    public void DeserializeBinZip(byte[] data)
    {
        var data2 = Utils.DecompressData(data);
        using (var br = new GBufferReader(data2, 0))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Replaces Knowledge with a fresh list rather than merging into the existing one.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
        int objHash; int cnt;
        //List<clKnowledgeType>
        cnt = br.ReadInt32();
        if (cnt == -1) Knowledge = null;
        else
        {
            Knowledge = new List<clKnowledgeType>();
            for (int i = 0; i < cnt; i++)
            {
                objHash = br.ReadInt32();
                if (objHash == -1) Knowledge.Add(null);
                else 
                if (objHash == -2)
                {
                    long pobj_id = br.ReadInt64();
                    if (pobj_id != 0 && ClassCreator.StaticObjects.ContainsKey(pobj_id)) Knowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[pobj_id]);
                    else Knowledge.Add(null);
                }
                else
                {
                    if (br.ContainReadObject(objHash)) Knowledge.Add((clKnowledgeType)br.GetReadObject(objHash));
                    else
                    {
                        var ttt = ClassCreator.Create(br.ReadString());
                        var tobj = ttt as clKnowledgeType;
                        if (tobj != null)
                        {
                            br.AddToReadObject(objHash, tobj);
                            tobj.DeserializeBin(br);
                        }
                        Knowledge.Add(tobj);
                    }
                }
            }
        }
    }
    static public clKnowledgeList DeserializeObject(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }
    static public clKnowledgeList DeserializeObject(GBufferReader br)
    {
        var res = new clKnowledgeList();
        res.DeserializeBin(br);
        return res;
    }
    /// <summary>
    /// Returns false and logs the message if reading throws; Knowledge may then be left holding
    /// only the entries read before the failure.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
        var ret = true;
        try
        {
            var cnt = br.ReadInt32();
            for (var i = 0; i < cnt; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception ex)
        {
            ret = false;
            Error.AddError(ex.Message, "");
        }
        return ret;
    }
    /// <summary>
    /// Looks the field up first by its ID hash, then by its name-and-type hash, and if neither is
    /// known moves the reader to the stored end position so the following fields can still be read.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        var objName = br.ReadString();
        var objType = br.ReadString();
        var nextPos = br.ReadInt32();

        if (ReadField.ContainsKey(objName)) ReadField[objName](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID clKnowledgeList." + objType + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(objType)) ReadField[objType](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clKnowledgeList." + objType + " not found. Goto next field.", "");
                br.Position = nextPos;
            }
        }
    }

    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }
    public void DeserializeBinVersionSafe(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
        var data2 = Utils.DecompressData(data);
        using (var br = new GBufferReader(data2, 0))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    static public clKnowledgeList DeserializeObjectVersionSafe(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
    static public clKnowledgeList DeserializeObjectVersionSafe(GBufferReader br)
    {
        var res = new clKnowledgeList();
        res.DeserializeBinVersionSafe(br);
        return res;
    }
    /// <summary>
    /// Adds one progress unit for each item Save will write: the object's open and end items, the
    /// list header, the Count item and the list end, one per static, null or repeated entry, and
    /// the nested entry's own count on its first occurrence, mirroring Save's ObjSet check.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
        pc.MaxValue++; //clKnowledgeList

        if (Knowledge != null)
        {
            pc.IncMax(1); //Knowledge
            pc.IncMax(1); //Count
            //List
            for (int i = 0; i < Knowledge.Count; i++)
            {
                if(Knowledge[i] != null)
                {
                    if (Knowledge[i].clKnowledgeType_ObjectID != 0)
                    {
                        pc.IncMax(1); //ObjectID
                    }
                    else
                    {
                        if (!pc.ObjSet.Contains(Knowledge[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Knowledge[i].GetHashCode());
                            Knowledge[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                }
                else pc.IncMax(1);
            }
            pc.IncMax(1); //Knowledge
        }

        pc.MaxValue++; //clKnowledgeList
    }
    /// <summary>
    /// Computes the progress total first so the progress reported while writing has a known
    /// maximum. This overload builds the output in memory and then writes the file; SaveStr hands
    /// the file name to FileStringSaver instead.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        byte[] data = null;
        using (var fs = new FileStringSaver(prg))
        {
            Save(fs, "clKnowledgeList", "37CE3C793BEDDA88", ((uint)GetHashCode()).ToString());
            data = fs.ToArray();
        }
        File.WriteAllBytes(fileName, data);
    }
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        using (var fs = new FileStringSaver(fileName, prg))
        {
            Save(fs, "clKnowledgeList", "37CE3C793BEDDA88", ((uint)GetHashCode()).ToString());
        }
    }
    /// <summary>
    /// Writes an 'O' open item, the fields, and an 'E' close item. Class details are included only
    /// when objID is non-empty; nested entries are passed an empty objID and get only their name
    /// and hash.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
    if (objID != "") fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "37CE3C793BEDDA88", FieldID = objID, KeyValue = key, Hash = objHash});
    else fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
    if (Knowledge != null)
    {
        //List<clKnowledgeType>
        fs.Write(new FSItem('O') {Name = "Knowledge", FieldID = "61D3876E10CBE240", ListType = "List", FieldType = "Class", ClassID = "484229801F4C5319", Hash = ((uint)Knowledge.GetHashCode()).ToString()});
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Knowledge.Count.ToString() });
        for (int i = 0; i < Knowledge.Count; i++) 
        {
            if(Knowledge[i] != null)
            {
            if (Knowledge[i].clKnowledgeType_ObjectID != 0)
            {
                // Static entries are written as a single 'P' item carrying only their ID.
                fs.Write(new FSItem('P'){Name = "Knowledge["+ i + "]", StaticID = Knowledge[i].clKnowledgeType_ObjectID.ToString()});
            }
            else
            {
                // A non-static entry's full body is written only the first time its hash is met;
                // later occurrences are a 'P' item with the hash, which Load resolves to the same
                // instance.
                if(!fs.ObjSet.Contains(Knowledge[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Knowledge[i].GetHashCode());
                            Knowledge[i].Save(fs, "Knowledge[" + i + "]", "", ((uint)Knowledge[i].GetHashCode()).ToString(), "");
                        }
                        else fs.Write(new FSItem('P'){Name = "Knowledge[" + i + "]", Hash = ((uint)Knowledge[i].GetHashCode()).ToString()});
            }
            }
            else
            {
                        // Null entries become a 'P' item with no static ID and no hash, which Load
                        // turns back into null.
                        fs.Write(new FSItem('P'){Name = "Knowledge[" + i + "]", Value = "null"});
            }
        }
        fs.Write(new FSItem('E') {Name = "Knowledge", FieldID = "61D3876E10CBE240"});
    }


    fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
    }
    public void Load(string fileName, ProgressCalc prg = null)
    {
        if (File.Exists(fileName))
        {
            var data = File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(data, prg))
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
    /// Reads items until the 'E' item that closes this object, acting only on the Knowledge field's
    /// ID.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
        while(!sr.EndFile)
        {
            var item = sr.Read();
            if (item.Mode == 'E') return;
            switch (item.FieldID)
            {
                case "61D3876E10CBE240":
                {
                    // The list is read only if its descriptor matches what Save writes; otherwise
                    // the whole list is skipped by the loop below.
                    if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "484229801F4C5319") //Knowledge
                    {
                            item = sr.Read();
                            // An unparsable count becomes 0, giving an empty list.
                            int.TryParse(item.Value, out var count);
                            // Pre-sized with nulls so each slot can be assigned by index, and
                            // slots that are never reached stay null.
                            Knowledge = new List<clKnowledgeType>(new clKnowledgeType[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                // An early end item for the list stops reading; the remaining
                                // slots keep null.
                                if (item.Mode == 'E' && item.FieldID == "61D3876E10CBE240") break;

                                long static_id = 0;
                                uint hash_id = 0;
                                clKnowledgeType newvar = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out static_id);
                                // Resolution order: a registered static ID, then a hash already
                                // loaded by this reader, then a new object when the item opens one
                                // ('O'). A 'P' item matching none of these, such as a null entry,
                                // leaves the slot null.
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) newvar = (clKnowledgeType)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash_id);
                                    if (hash_id != 0 && sr.Exists(hash_id)) newvar = (clKnowledgeType)sr.Objects[hash_id];
                                    else if (item.Mode != 'P')
                                    {
                                        newvar = new clKnowledgeType();
                                        // Registered under its hash before loading its body, so
                                        // later or nested references to the same hash get this
                                        // instance.
                                        if(hash_id != 0) sr.Objects[hash_id] = newvar;
                                        newvar.Load(sr);
                                    }
                                }
                                Knowledge[i] = newvar;
                                
                            }
                    }

                    // True unless the last item read is this list's own end item; it then reads
                    // forward to and including that end item, which covers both the normal case
                    // after the last element and a list whose descriptor did not match.
                    if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "61D3876E10CBE240")
                    {
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != "61D3876E10CBE240") && !sr.EndFile);
                    }
                }
                break;
            }
        }
    }
    //Load for mods
    public void LoadMod(string data)
    {
        using (var sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var root = sr.RootObject.ReadObject("clKnowledgeList");
                try
                {
                if (root != null && root.Fields != null && root.Fields.Count > 0)
                {
                    LoadMod(root);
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
    /// Merges by static ID: each element under "Knowledge" with a nonzero StaticObjectID updates
    /// the existing entry that has the same Static_ObjectID, or otherwise becomes a new entry
    /// appended to the list and registered as a static object. Elements without a StaticObjectID,
    /// or with 0, are ignored.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
        if (sr == null) return;
        ReadItem folder = null;

        folder = sr.ReadObject("Knowledge");
        if (folder != null)
        foreach (var fff in folder.Fields)
        {
            long static_id = 0;
            if (fff.Value.Exists("StaticObjectID")) static_id = fff.Value.ReadInt64("StaticObjectID");
            if (static_id != 0)
            {
                clKnowledgeType tcx_obj = null;
                foreach (clKnowledgeType qq in Knowledge)
                {
                    if (qq != null && qq.Static_ObjectID == static_id)
                    {
                        tcx_obj = qq;
                        break;
                    }
                }
                if (tcx_obj != null)
                {
                    //Just call LoadMod() for clKnowledgeType
tcx_obj.LoadMod(fff.Value);
                }
                else
                {
                    if (sr.Exists("Knowledge"))
                    {
                        tcx_obj = new clKnowledgeType();
                        tcx_obj.LoadMod(fff.Value);
                        Knowledge.Add(tcx_obj);
                        if (fff.Value.Exists("StaticObjectID"))
                        {
                            // The ID is assigned after LoadMod, so the new entry is registered in
                            // both static tables under the ID from the mod data.
                            tcx_obj.clKnowledgeType_ObjectID = fff.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[tcx_obj.clKnowledgeType_ObjectID] = tcx_obj;
                            ClassCreator.AllStaticObjects[tcx_obj.clKnowledgeType_ObjectID] = tcx_obj;
                        }
                    }
                }
            }
        }
    }

    public void InitMod(string data)
    {
        using (var sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var root = sr.RootObject.ReadObject("clKnowledgeList");
                try
                {
                if (root != null && root.Fields != null && root.Fields.Count > 0)
                {
                    InitMod(root);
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
    /// Like LoadMod(ReadItem), but only updates entries that already exist; unmatched static IDs
    /// add nothing.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
        if (sr == null) return;

        ReadItem folder = null;

        folder = sr.ReadObject("Knowledge");
        if (folder != null)
        foreach (var fff in folder.Fields)
        {
            long static_id = 0;
            if (fff.Value.Exists("StaticObjectID")) static_id = fff.Value.ReadInt64("StaticObjectID");
            if (static_id != 0)
            {
                clKnowledgeType tcx_obj = null;
                foreach (clKnowledgeType qq in Knowledge)
                {
                    if (qq != null && qq.Static_ObjectID == static_id)
                    {
                        tcx_obj = qq;
                        break;
                    }
                }
                if (tcx_obj != null)
                {
                        //Just call InitMod() for clKnowledgeType
tcx_obj.InitMod(fff.Value);
                }
            }
        }
    }
    public string Serialize(string tag_name)
    {
        if(tag_name == "") tag_name = "clKnowledgeList";
        using (var sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    /// <summary>
    /// Writes the ClassID field, then a "Knowledge" object with Count and per-index fields. Null
    /// entries write nothing, so Deserialize leaves those slots null. Example: [A, A] with
    /// non-static A of hash 17 writes Knowledge[0].Hash = 17, the nested Knowledge[0] object, and
    /// Knowledge[1].Hash = 17 alone.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
        if(tag_name == "") tag_name = "clKnowledgeList";
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 0x37CE3C793BEDDA88);

        if (Knowledge != null)
        {
            //List<clKnowledgeType> 
                sw.WriteObject("Knowledge");
                sw.WriteField("Count",Knowledge.Count);
                for (int i = 0; i < Knowledge.Count; i++)
                {
                    if (Knowledge[i] != null)
                    {
                        // A static entry is stored as its ID only, and is resolved through
                        // ClassCreator.StaticObjects on reading.
                        if (Knowledge[i].clKnowledgeType_ObjectID != 0)
                        {
                            sw.WriteField("Knowledge[" + i + "].ObjectID", Knowledge[i].clKnowledgeType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Knowledge["+i+"].Hash", Knowledge[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Knowledge[i].GetHashCode()))
                            {
                                Knowledge[i].Serialize(sw, "Knowledge[" + i + "]");
                                sw.ObjSet.Add(Knowledge[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Knowledge");
        }
        sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when there is no root or the root has no fields. When ClassID does not match, a
    /// new instance is still returned, holding only its default empty list.
    /// </summary>
    static public clKnowledgeList Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if(tag_name == "") tag_name = "clKnowledgeList";
        using (var sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var root = sr.RootObject.ReadObject(tag_name);
                try
                {
                if (root != null && root.Fields != null && root.Fields.Count > 0)
                {
                    var res = new clKnowledgeList();
                    long cls = root.ReadInt64("ClassID");
                    if(cls == 0x37CE3C793BEDDA88) res.Deserialize(root, isStatic);
                    return res;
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
    /// Starts from an empty list, so data without a "Knowledge" object, or a null reader, leaves an
    /// empty list rather than null.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
        Knowledge = new List<clKnowledgeType>();
        if (sr != null)
        {
            int hash = 0; long objid = 0;
            ReadItem folder = null;
            //OBJECT
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                // With isStatic, the stored ID is adopted and this instance is added to
                // ClassCreator.AllStaticObjects only if that ID is not already present.
                clKnowledgeList_ObjectID = sr.ReadInt64("StaticObjectID");
                if(clKnowledgeList_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clKnowledgeList_ObjectID)) ClassCreator.AllStaticObjects[clKnowledgeList_ObjectID] = this;
            }

                //List
            folder = sr.ReadObject("Knowledge");
            if(folder != null)
            {
                // The list is pre-sized with nulls; slots with neither an ObjectID nor a Hash or
                // nested object stay null.
                var KnowledgeCount = folder.ReadInt32("Count");
                Knowledge = new List<clKnowledgeType>(new clKnowledgeType[KnowledgeCount]);
                for(int i = 0;i<KnowledgeCount;i++)
                {
                    if (folder.Exists("Knowledge[" + i + "].ObjectID"))
                    {
                        objid = folder.ReadInt64("Knowledge[" + i + "].ObjectID");
                        // An ObjectID that is 0 or not registered leaves the slot null.
                        if(objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) Knowledge[i] = (clKnowledgeType)ClassCreator.StaticObjects[objid];
                    }
                    else
                    if (folder.Exists("Knowledge["+i+"]") || folder.Exists("Knowledge[" + i + "].Hash"))
                    {
                        hash = folder.ReadInt32("Knowledge[" + i + "].Hash");
                        // A hash already known to the string reader yields the shared instance;
                        // otherwise the nested object is read, and then registered under its hash
                        // for later slots.
                        if (hash != 0 && folder.StringReader.Exists(hash)) 
                        {
                            Knowledge[i] = (clKnowledgeType)folder.StringReader.Objects[hash];
                        }
                        else
                        {
                            Knowledge[i] = new clKnowledgeType();
                            var tsr = folder.ReadObject("Knowledge["+i+"]");
                            Knowledge[i].Deserialize(tsr, isStatic);
                            if (hash != 0) folder.StringReader.Objects[hash] = Knowledge[i];
                        }
                    }
                }
            }
        }

    }
}
}
