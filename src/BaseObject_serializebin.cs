/*
 * Persists BaseObject's ID and AbItems in four formats. Plain binary writes the class name, ID and
 * list. Versioned binary writes key-tagged field records with end offsets so unknown fields can be
 * skipped. The FS item stream is handled by FileStringSaver and FileStringLoader. The tagged
 * string format uses GStringWriter and GStringReader, with LoadMod and InitMod applying overlays.
 * Every format encodes a list element as null, a static reference by object ID, a back-reference
 * to an object already written in the same stream, or the full nested object. File and compressed
 * variants only route bytes through File and Utils.CompressData or Utils.DecompressData.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
  public partial class BaseObject:ISerializeBin
  {
       #region **  3.2.1. simple no versioning serialization **
          #region ** TO FILE **
             #region ** PLAIN BINARY FILE **


        public virtual void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
          #endregion
          #region ** ZIP BINARY FILE **
        public virtual void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
          #endregion
          #endregion //to file
          #region ** IN MEMORY/STREAM **

          #region ** PLAIN BINARY DATA ARRAY **
        /// <summary>
        /// The output begins with the class-name string. DeserializeBin(byte[]) skips that string
        /// before reading the fields.
        /// </summary>
        public virtual byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
          #endregion
          #region ** ZIPD BINARY DATA ARRAY **
        public virtual byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
          #endregion

        #region ** BINARY DATA STREAM **
        /// <summary>
        /// Layout: string "BaseObject", long ID, then an int count (or -1 for a null list), then
        /// each element. An element is -1 for null, -2 followed by a long static ID, or the item's
        /// HashID followed by its body the first time that hash appears. Example: [null, static 7,
        /// x, x] writes count 4, -1, -2, 7, h, body of x, h.
        /// </summary>
        public virtual void SerializeBin(GBufferWriter bw)
        {
            // ClassName
            bw.Write("BaseObject");
            bw.Write(ID);
            // Writing -1 lets the reader tell a null list from an empty one, which is written as a
            // count of 0.
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID!=0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }                    
                    else
                    {
                        int t = AbItems[i].HashID;
                        bw.Write(t);
                        // The writer remembers every hash it has already written, so a repeated
                        // item is stored once and later occurrences are written as the hash alone.
                        if (!bw.ContainSavedObject(t))
                        {
                            bw.AddToSaveObject(t);
                            // Nested items use the plain format, which matches the
                            // DeserializeBin call on the read side.
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
        }
        #endregion
       #endregion //no versioning
  #region ** 3.2.2 versioning serialization **
          #region ** TO FILE **
             #region ** VERSIONNING PLAIN BINARY FILE **
        public virtual void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
          #endregion
          #region ** VERSIONNING ZIP BINARY FILE **
        public virtual void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
          #endregion
          #endregion //to file
          #region ** IN MEMORY/STREAM **
          #region ** PLAIN BINARY DATA ARRAY **
        public virtual byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
          #endregion
          #region ** ZIPD BINARY DATA ARRAY **
        public virtual byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
          #endregion

        #region ** VERSIONING BINARY DATA STREAM **
        /// <summary>
        /// Layout: class name, then an int that the reader treats as the number of field records
        /// (two follow). Each record holds two key strings, an int placeholder, and the field
        /// value. The placeholder is then overwritten with the position just after the value, which
        /// is where the reader jumps when it has no reader for either key.
        /// </summary>
        public virtual void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // new version format - with chema section
            bw.Write("BaseObject");
            bw.Write(2);//schema version
            int p = 0;
            // schema
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));//hash of class name
            bw.Write(Utils.GetHash("ID","long"));//HashName of field
            // Remember where the placeholder goes so it can be patched once the value's end is
            // known.
            p = bw.Position;//save pos of field offset
            bw.Write(p);
            //2.1 write "ID" offset;
            bw.Write(ID);
            // Seek back, patch the placeholder with the end position, then return to the end so
            // writing continues after the field.
            int p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2);//write offset
            bw.Position = p2;


            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));//hash of class name
            bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>"));//HashName of field
            p = bw.Position;//save pos of field offset
            bw.Write(p);

                // save data

                if (this.AbItems == null) bw.Write(-1);
                else
                {
                    bw.Write(AbItems.Count);
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] == null) bw.Write(-1);
                        else if (AbItems[i].Static_ObjectID!=0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }                        
                        else
                        {
                            int t = AbItems[i].HashID;
                            bw.Write(t);
                            if (!bw.ContainSavedObject(t))
                            {
                                bw.AddToSaveObject(t);
                                // Nested items use the versioned format here, matching
                                // DeserializeBinVersionSafe in the ReadField AbItems reader.
                                AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }

                // Patched only after the whole list, nested bodies included, has been written, so
                // the offset skips the entire field.
                p2 = bw.Position;
            bw.Position = p;
                bw.Write(p2);//write offset
            bw.Position = p2;

        }
          #endregion
          #endregion //in memory/stream
        #endregion //versionized
      #endregion //serialization
      #region ** 3.3. DEserialization **
          #region ** FROM FILE **
             #region ** PLAIN BINARY FILE **
        /// <summary>
        /// A missing file does nothing and leaves the object unchanged.
        /// </summary>
        public virtual void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
          #endregion
          #region ** ZIP BINARY FILE **
        public virtual void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
          #endregion
          #endregion ***** 3.3.1   Deserialize from result of plain (no-versioned) serialize functions ****
          #region ** FROM MEMORY/STREAM **
             #region ** PLAIN BINARY DATA ARRAY **
        /// <summary>
        /// The leading class name is read and discarded without being checked.
        /// </summary>
        public virtual void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
          #endregion
          #region ** ZIPD BINARY DATA ARRAY **
        public virtual void DeserializeBinZip(byte[] data)
        {
            byte[] ret=Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ret, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
          #endregion

        #region ** BINARY DATA STREAM **
        /// <summary>
        /// Mirror of SerializeBin(GBufferWriter) from the ID onward; the caller must already have
        /// consumed the class name.
        /// </summary>
        public virtual void DeserializeBin(GBufferReader br)
        {
            int t = -1;
            int cnt = 0;
            this.ID = br.ReadInt64();
            cnt = br.ReadInt32();
            if (cnt == -1) this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < cnt; i++)
                {
                    t = br.ReadInt32();
                    if (t == -1) this.AbItems.Add(null);
                    else if (t == -2)
                    {
                        long extID=br.ReadInt64();
                        if (extID!=0 && ClassCreator.StaticObjects.ContainsKey(extID)) this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[extID]);
                        else this.AbItems.Add(null);
                    }                    
                    else if (br.ContainReadObject(t))
                        this.AbItems.Add((clAbilityItem)br.GetReadObject(t));
                    else
                    {
                        clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (o != null)
                        {
                            // Registered before the body is read, so a back-reference to the same
                            // hash inside that body resolves to this object.
                            br.AddToReadObject(t, o);
                            o.DeserializeBin(br);
                        }
                        this.AbItems.Add(o);
                    }

                }
            }
        }


        /// <summary>
        /// Always builds a plain BaseObject, whatever class name was written.
        /// </summary>
        public static BaseObject DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static BaseObject DeserializeObject(GBufferReader br)
        {
            BaseObject ao = new BaseObject();
            ao.DeserializeBin(br);
            return ao;
        }
        #endregion
       #endregion ** 3.3.1. plain (no-versioned) deserialization **
      #region ** 3.3.2  Deserialization from serialize functions with versioning** 
          #region ** FROM MEMORY/STREAM **
        /// <summary>
        /// Returns false and logs the exception message when any read throws. Fields read before
        /// the failure stay applied to the object.
        /// </summary>
        public virtual bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ret = true;
            try
            {
                  int cnt=br.ReadInt32();
                  for (int i = 0; i < cnt; i++)
                  {
                    DeserializeFieldVersionSafe(br);
                  }
            }
            catch (Exception e)
            {
                ret = false;
                Error.AddError(e.Message,"");
            }
            return ret;
        }
        /// <summary>
        /// Each record is the hash-pair key, the name/type key, and the end offset. The first key
        /// is tried, then the second. If neither has a reader, the offset is used to skip the
        /// value. When a reader is found, the offset is not used, so that reader must consume
        /// exactly the field's bytes.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
        string hashFieldName = br.ReadString();
        string hashName = br.ReadString();
        int fieldOffset=br.ReadInt32();
        if(ReadField.ContainsKey(hashFieldName)) ReadField[hashFieldName](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID BaseObject."+hashName+" not found. Try load by hashName...","");
            if(ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName BaseObject."+hashName+" not found. Goto next field.","");
                br.Position = fieldOffset;
            }
        }
        }
          #endregion
      #region ** FROM FILE **
         #region ** ZIP BINARY FILE **
        public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
          #endregion
          #region ** PLAIN BINARY FILE **
        public virtual void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
          #endregion
          #endregion //from file
          #region ** FROM MEMORY/STREAM **
             #region ** PLAIN BINARY DATA ARRAY **
        /// <summary>
        /// Expects the class-name string first, as written by SerializeBinVersionSafe, and skips
        /// it.
        /// </summary>
        public virtual void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
          #endregion
          #region ** ZIPD BINARY DATA ARRAY **
        public virtual void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] ret=Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ret, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
          #endregion

        public static BaseObject DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static BaseObject DeserializeObjectVersionSafe(GBufferReader br)
        {
            BaseObject ao = new BaseObject();
            ao.DeserializeBinVersionSafe(br);
            return ao;
        }
        #endregion
       #endregion ** 3.3.2. serialize functions with versioning **
  #endregion ** /3.3. Deserialization **
  #region ** pc.MaxValue counters  **
    /// <summary>
    /// Counts the FS items that Save will write, for progress reporting. Each nested item is
    /// counted through its own CalcMaxSize once, and repeats count 1, using pc.ObjSet in the same
    /// way Save uses fs.ObjSet. Example: ID 5 and list [null, static item] give 1 open + 1 ID + 3
    /// list + 1 + 1 elements + 1 end = 8.
    /// </summary>
    public virtual void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;// 1+ for ClassName
      if ((ID!=0)) pc.IncMax(1);
      if (this.AbItems != null) 
             {pc.IncMax(3); // 3 for begin, list count and end of list
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] == null) pc.IncMax(1);
                        else if (AbItems[i].clAbilityItem_ObjectID!=0)
                        {pc.IncMax(1);}
                        else
                        {
                           if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                           {pc.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].CalcMaxSize(pc);}
                            else pc.IncMax(1);//ссылка на уже сохраненный
                        }
                    }
                }
      pc.MaxValue++;//1+ for objectend
    }
  #endregion
  #region ** 4. Live save/load **
          #region ** Plain  compressed binary file operation **
            #region ** plain save **
    // ------- Save works with predefined structure of file -------------
   public virtual void Save(string fileName, ProgressCalc prg = null)
        {
          // The progress maximum is computed before writing, so the saver can report progress
          // against it.
          if (prg != null) CalcMaxSize(prg);
          byte[] ret = null;
          using (FileStringSaver sw=new FileStringSaver(prg))
          {
            Save(sw, "BaseObject", "2D8241F64EB42F67", ((uint)GetHashCode()).ToString());
            ret = sw.ToArray();
          }
          File.WriteAllBytes(fileName, ret);
        }
            #endregion
            #region ** plain load **
        /// <summary>
        /// A missing file is ignored.
        /// </summary>
        public virtual void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
              byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                  Load(sr);
                }
            }
        }
            #endregion
          #endregion //plain
          #region ** Plain uncompressed binary file operation **
            #region ** plain save **
    // ------- SaveStr works with predefined structure of file -------------
   public virtual void SaveStr(string fileName, ProgressCalc prg = null)
        {
          if (prg != null) CalcMaxSize(prg);
          using (FileStringSaver sw=new FileStringSaver(fileName, prg))
          {
            Save(sw, "BaseObject", "2D8241F64EB42F67", ((uint)GetHashCode()).ToString());
          }
        }
            #endregion
            #region ** plain load **
        public virtual void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                  Load(sr);
                }
            }
        }
            #endregion
      #endregion //plain
    // ------- Generic save part-------------
    public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash,string key="")
    {
      FSItem item;
      if (objID!="") { item = new FSItem('O'); item.Name=objName; item.FieldType="Class"; item.ClassID = "2D8241F64EB42F67";item.FieldID = objID; item.KeyValue = key; item.Hash = objHash; fs.Write(item);}
      else {item = new FSItem('O'); item.Name=objName; item.KeyValue = key; item.Hash = objHash; fs.Write(item);} // open object section

      if ((ID!=0)) {item = new FSItem('P'); item.Name = "ID"; item.FieldType="Long"; item.FieldID="31826FA7165422C5"; item.Value = ID.ToString(); fs.Write(item);}
      if (this.AbItems != null) 
             {item = new FSItem('O'); item.Name = "AbItems"; item.FieldID="1759FEC925AAF072"; item.ListType="List"; item.FieldType = "Class"; item.ClassID = "3B59FE6DC544EA69";item.Hash=((uint)AbItems.GetHashCode()).ToString();fs.Write(item);
                              item = new FSItem('P'); item.Name = "Count"; item.FieldType = "Int"; item.Value = AbItems.Count.ToString();fs.Write(item);
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        // Null elements are written as a 'P' item with the value "null" and no
                        // hash or static ID, so Load leaves that slot null.
                        if (AbItems[i] == null) {item = new FSItem('P'); item.Name = "AbItems[" + i + "]"; item.Value = "null"; fs.Write(item);}
                        else if (AbItems[i].clAbilityItem_ObjectID!=0)
                        {item = new FSItem('P'); item.Name = "AbItems[" + i + "]"; item.StaticID = AbItems[i].clAbilityItem_ObjectID.ToString(); fs.Write(item);}
                        else
                        {
                           // fs.ObjSet tracks the GetHashCode values (HashID) already written; an
                           // item that repeats is written only as a 'P' item carrying that hash.
                           if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                           {fs.ObjSet.Add(AbItems[i].GetHashCode());
                               AbItems[i].Save(fs, "AbItems[" + i +"]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                              }
                          else {item = new FSItem('P'); item.Name = "AbItems[" + i +"]"; item.Hash = ((uint)AbItems[i].GetHashCode()).ToString(); fs.Write(item);}//ссылка на уже сохраненный
                        }
                    }
                fs.Write(new FSItem('E'){Name="AbItems",FieldID="1759FEC925AAF072"});}
      fs.Write(new FSItem('E'){Name=objName,FieldID=objID});// close object
      
    }

    // ------- Generic load part -------------
    public virtual void Load(FileStringLoader sr)
    {
        // Reads items until the 'E' that closes this object or the end of the file. Items whose
        // FieldID matches neither case fall through the switch and are skipped one at a time.
        while(!sr.EndFile)
        {
            FSItem item = sr.Read();
            if(item.Mode=='E') return;
            switch (item.FieldID)
            {
            case "31826FA7165422C5":
          // If the ID arrives with an unexpected type, items are read and discarded up to the
          // matching 'E' for this field ID or the end of the file.
          if (item.FieldType=="Long")
            {
              if ((item.Mode=='E' && item.FieldID == "31826FA7165422C5") == false) ID = item.AsLong();
            }
          else if (item.Mode!='E'|| item.FieldID != "31826FA7165422C5")
            {do item = sr.Read(); while ((item.Mode!='E'|| item.FieldID != "31826FA7165422C5") && !sr.EndFile);}
            break;
            case "1759FEC925AAF072":
// The list is read only when its type and class information match what Save writes; otherwise the
// skip below consumes it.
if (item.ListType=="List" && item.FieldType=="Class" && item.ClassID=="3B59FE6DC544EA69" && (item.Mode=='E' && item.FieldID == "1759FEC925AAF072")==false)
          {
                    item = sr.Read();
                    int count = 0;
                    // A Count that fails to parse leaves 0, which produces an empty list.
                    int.TryParse(item.Value, out count);
                    // Pre-filled with nulls, so elements that resolve to nothing, or that are cut
                    // off by an early 'E', stay null.
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        item = sr.Read();
                        if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072")
                        break;
                        uint hash = 0; clAbilityItem o=null;
                        long extID = 0;
                        // A static ID is tried first. Only when it gives no registered object is
                        // the item's hash tried against objects already loaded.
                        if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out extID);
                        if (extID != 0 && ClassCreator.StaticObjects.ContainsKey(extID)) o = (clAbilityItem)ClassCreator.StaticObjects[extID];
                        else
                        {
                            if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                            if (hash != 0 && sr.Exists(hash)) o = (clAbilityItem)sr.Objects[hash];
                            else
                            {
                                // Only an 'O' item opens a nested body; a 'P' item that matched
                                // neither lookup, such as a "null" entry, leaves the element null.
                                if(item.Mode!='P')
                                {
                                    o = new clAbilityItem();
                                    // Registered before loading so that back-references inside the
                                    // body resolve to this object.
                                    if (hash != 0) sr.Objects[hash] = o;
                                    o.Load(sr);
                                }
                            }
                        }
                        AbItems[i] = o;
                    }
                    
            }
            // After the list, reads forward to the AbItems closing 'E' unless the current item
            // already is that 'E'. Example: a list with Count 2 reads two elements, then the next
            // read here is the closing 'E'.
            if (item.Mode!='E'|| (item.Mode=='E' && item.FieldID != "1759FEC925AAF072") ) {do item = sr.Read(); while ((item.Mode!='E'|| item.FieldID != "1759FEC925AAF072") && !sr.EndFile);}
            break;

            }
        }
    }
          #region ** mod plain structure of key-values  load **
    /// <summary>
    /// Applies an overlay only when a "BaseObject" object with at least one field is found.
    /// RootObject is freed in finally even if applying the overlay throws.
    /// </summary>
    public virtual void LoadMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem item = sr.RootObject.ReadObject("BaseObject");//Class Name
                try
                {
                    if (item != null)
                        if (item.Fields != null)
                            if (item.Fields.Count > 0)
                            {
                              LoadMod(item);
                            }
                }
                catch (Exception e) { throw e; }
                finally { sr.RootObject.Free(); }
            }
        }
    }
    /// <summary>
    /// Merges data into the existing object. The ID changes only if present. Each AbItems entry
    /// with a non-zero StaticObjectID updates the existing item with that Static_ObjectID, or else
    /// creates a new item, appends it, and registers it in both StaticObjects and AllStaticObjects.
    /// Entries without a StaticObjectID are ignored.
    /// </summary>
    public virtual void LoadMod(ReadItem sr)
    {
        if (sr == null) return;
        ReadItem res = null;
            if(sr.Exists("ID"))
            {
            ID = sr.ReadInt64("ID");
            }
            res = sr.ReadObject("AbItems");
            if (res != null)
                foreach (KeyValuePair<string, ReadItem> data in res.Fields)
                    {
                        long objID = 0;
                        if (data.Value.Exists("StaticObjectID")) objID = data.Value.ReadInt64("StaticObjectID");
                        if (objID != 0)
                        {
                        clAbilityItem foundObject = null;
                        // AbItems is assumed to be non-null here.
                        foreach (clAbilityItem obj in AbItems)
                        {
                          if (obj != null && obj.Static_ObjectID == objID) {foundObject = obj; break;}
                        }
                        if (foundObject != null) {foundObject.LoadMod(data.Value);}
                        else
                        {
                          if (sr.Exists("AbItems"))
                          {
                          foundObject = new clAbilityItem();
                          foundObject.LoadMod(data.Value);
                          AbItems.Add(foundObject);
                            if (data.Value.Exists("StaticObjectID")) {
                                foundObject.clAbilityItem_ObjectID = data.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[foundObject.clAbilityItem_ObjectID] = foundObject;
                                ClassCreator.AllStaticObjects[foundObject.clAbilityItem_ObjectID] = foundObject;
                            }
                          }
                        }
                        }
                    }
    }
          #endregion
          #region ** mod algorythm part  
    public virtual void InitMod(string data)
        {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem item = sr.RootObject.ReadObject("BaseObject");//Class Name
                try
                {
                    if (item != null)
                        if (item.Fields != null)
                            if (item.Fields.Count > 0)
                            {
                              InitMod(item);
                            }
                }
                catch (Exception e) { throw e; }
                finally { sr.RootObject.Free(); }
            }
        }
    }
    /// <summary>
    /// Like LoadMod(ReadItem), but it only calls InitMod on items that already exist with a
    /// matching Static_ObjectID. It never creates items and never reads the ID.
    /// </summary>
    public virtual void InitMod(ReadItem sr)
    {
        if (sr == null) return;
        ReadItem res = null;
            res = sr.ReadObject("AbItems");
            if (res != null)
                foreach (KeyValuePair<string, ReadItem> data in res.Fields)
                    {
                        long objID = 0;
                        if (data.Value.Exists("StaticObjectID")) objID = data.Value.ReadInt64("StaticObjectID");
                        if (objID != 0)
                        {
                        clAbilityItem foundObject = null;
                        foreach (clAbilityItem obj in AbItems)
                        {
                          if (obj != null && obj.Static_ObjectID == objID) {foundObject = obj; break;}
                        }
                        if (foundObject != null) {foundObject.InitMod(data.Value);}
                        }
                    }
    }
          #endregion
  #endregion
  #region ** 5. mod storage structure **
    #region ** serialize **
    public virtual string Serialize(string tag_name)
    {
      // An empty tag falls back to the class name, which is the same default that Deserialize uses
      // for reading.
      if (tag_name=="") tag_name = "BaseObject";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    /// <summary>
    /// The ClassID field is written first; Deserialize compares it before reading any fields.
    /// Unlike Save, the ID is always written, even when it is 0.
    /// </summary>
    public virtual void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name=="") tag_name = "BaseObject";
        if (sw == null)
            sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 3279256004817334119);
        sw.WriteField("ID", ID);
        if (this.AbItems != null) 
        {
            sw.WriteObject("AbItems");
            sw.WriteField("Count", AbItems.Count);
            for (int i = 0; i < AbItems.Count; i++)
            {
                // Null elements write nothing, but Count still includes them, so the reader leaves
                // those indexes null.
                if (AbItems[i] != null)
                {
                  if (AbItems[i].clAbilityItem_ObjectID!=0)
                  {//если у класса есть ID то сохраним только его
                    // Only the object ID is written; Deserialize resolves it through
                    // ClassCreator.StaticObjects.
                    sw.WriteField("AbItems" + "[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                  }
                  else
                  {
                  sw.WriteField("AbItems" + "[" + i + "]" + ".Hash", AbItems[i].GetHashCode());
                       if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                          {// если еще не записан
                           // The hash is added before the body is written, so a reference back to
                           // this item from inside its own body writes only the hash.
                           sw.ObjSet.Add(AbItems[i].GetHashCode());
                           AbItems[i].Serialize(sw, "AbItems" + "[" + i +"]");
                          }
                  }
                }
            }
            sw.WriteEndObject("AbItems");
        }

        sw.WriteEndObject(tag_name);
    }
    #endregion
    #region ** deserialize **
    /// <summary>
    /// Returns null when the tag is missing or has no fields. When ClassID does not match, it still
    /// returns a new BaseObject, left with its default values.
    /// </summary>
    public static BaseObject Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name=="") tag_name = "BaseObject";
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem item = sr.RootObject.ReadObject(tag_name);//Class Name
                try
                {
                    if (item != null)
                        if (item.Fields != null)
                            if (item.Fields.Count > 0)
                            {
                                BaseObject ao = new BaseObject();

                                long c_ID = item.ReadInt64("ClassID");
                                if (c_ID == 3279256004817334119)
                                    ao.Deserialize(item, isStatic);
                                return ao;
                            }
                }
                catch (Exception e) { throw e; }
                finally { sr.RootObject.Free();}
            }
        }
        return null;
    }
    /// <summary>
    /// AbItems is reset to an empty list first, even when sr is null. A static ID is registered
    /// only when isStatic is true, and only in AllStaticObjects, where the first registration for
    /// an ID is kept.
    /// </summary>
    public virtual void Deserialize(ReadItem sr, bool isStatic = false)
    {
      this.AbItems = new List<clAbilityItem>();
        if (sr != null)
        {
          int t=-1;
          long extID=0;
          ReadItem item = null;
          if (sr.Exists("StaticObjectID") & isStatic) {BaseObject_ObjectID = sr.ReadInt64("StaticObjectID"); if (BaseObject_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(BaseObject_ObjectID)) ClassCreator.AllStaticObjects[BaseObject_ObjectID] = this;}
          ID = sr.ReadInt64("ID");
          item = sr.ReadObject("AbItems");
          if (item != null)
          {
          int cnt = item.ReadInt32("Count");
             // Pre-filled with nulls, so elements that are not found in the data stay null.
             AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
             for (int i = 0; i < cnt; i++)
             {
               if (item.Exists("AbItems["+i+"].ObjectID"))
               {
                 extID=item.ReadInt64("AbItems["+i+"].ObjectID");
                 // An unknown or zero static ID leaves the slot null.
                 if (extID!=0 && ClassCreator.StaticObjects.ContainsKey(extID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[extID];
               }
               else
               {
                if (item.Exists("AbItems["+i+"]") || item.Exists("AbItems["+i+"].Hash"))
                        {
                       t=item.ReadInt32("AbItems["+i+"].Hash");
                       // A non-zero hash already registered in the shared StringReader reuses that
                       // object. Otherwise a new item is read from the nested "AbItems[i]" object
                       // and then registered under its hash, so later elements with the same hash
                       // reuse it.
                       if (t!=0 && item.StringReader.Exists(t)) {AbItems[i] = (clAbilityItem)item.StringReader.Objects[t];}
                       else
                       {
                       AbItems[i] = new clAbilityItem();
                       ReadItem tempField = item.ReadObject("AbItems["+i+"]");
                       AbItems[i].Deserialize(tempField, isStatic);
                       if (t!=0) item.StringReader.Objects[t] = AbItems[i];
                       }
                        }
               }
             }
          }
        }
    }

    #endregion
  #endregion
}
}
