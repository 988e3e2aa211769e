/*
 * Holds an ID, a list of clAbilityItem entries and a tag key used to look up a display name, and
 * moves this state through four formats: a compact binary stream, a version-tolerant binary stream
 * with per-field headers, an item stream through FileStringSaver/FileStringLoader, and a text
 * object tree through GStringWriter/GStringReader, plus ModX patching through LoadMod and InitMod.
 * The formats handle list entries the same way: nulls are marked, registered static objects are
 * referenced by ID, and other items are written in full once and afterwards referenced by a hash.
 * Each reader consumes values in exactly the order its writer produced them. Shared state is the
 * ClassCreator static-object registries and each stream's table mapping hashes to objects already
 * read or written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;

namespace LogicEngine {
public class clTaskType: BaseObject, ISerializeBin {
   /// <summary>
   /// Static hook run by the parameterless constructor, so it fires for new and deserialized
   /// instances. The copy constructor has no this() chain and does not raise it.
   /// </summary>
   public static Action<clTaskType> OnObjectCreated = null;
   /// <summary>
   /// Backing value for Static_ObjectID. Deserialize sets it when called with isStatic and a
   /// StaticObjectID field, and registers the instance in ClassCreator.AllStaticObjects.
   /// </summary>
   public long clTaskType_ObjectID;

   public override long Static_ObjectID {
      get { return clTaskType_ObjectID; }
   }

   /// <summary>
   /// Resolves the name at each read by passing Name_TagID to TagValues. When a per-instance hook
   /// is set, the hook receives this object and the raw looked-up value, and its result is returned
   /// instead.
   /// </summary>
   public string Name {
      get {
         if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID);
         else return OnGetTag_Name.Invoke(this, TagValues.GetValue(Name_TagID));
      }
   }
   /// <summary>
   /// Per-instance override for Name. It sees the looked-up text before returning, so it can
   /// rewrite or replace it.
   /// </summary>
   public DOnGetTagValue<clTaskType> OnGetTag_Name = null;

   public clTaskType() {
     if (OnObjectCreated != null) OnObjectCreated(this);
   }
/// <summary>
/// Key into TagValues for Name. Every format stores this number, not the resolved text. The
/// Save/Load field key "18C2EEAD5B345F07" matches the hex in this comment.
/// </summary>
public long Name_TagID = 1784250830719049479;   // 0x18C2EEAD5B345F07

   /// <summary>
   /// Adds no fields of its own and always passes false to the base, whatever goInDeep the caller
   /// gave.
   /// </summary>
   public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) {
      base.GetFieldList(list, false);
   }

   public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) {
      base.GetAbilityFieldList(list, goInDeep);
   }


   ~clTaskType() {
   }
// Implement nice ToString() function
   public override string ToString() {
      // Falls back to a fixed placeholder when the tag lookup or the hook yields null.
      return (Name != null ? Name : "*No task type name*");
   }

   public override string EditorObjectName {get; set;}

   /// <summary>
   /// Shallow copy: the list reference itself is assigned, so both objects share and mutate one
   /// AbItems list afterwards. Name_TagID is left unchanged here.
   /// </summary>
   public void CopyFrom(clTaskType obj) {
      if (obj == null) return;
      ID = obj.ID;
      AbItems = obj.AbItems;
   }

   /// <summary>
   /// Copy constructor with a fresh ID from Uin.NewUIN. Registered static items are shared by
   /// reference, and other items are cloned through clAbilityItem's copy constructor. A null source
   /// leaves a default object.
   /// </summary>
   public clTaskType(clTaskType obj) {
      if (obj == null) return;
      ID = Uin.NewUIN;
      if (obj.AbItems != null) {
         this.AbItems = new System.Collections.Generic.List<LogicEngine.clAbilityItem>();
         for (int i0 = 0; i0 < obj.AbItems.Count; i0++) {
            if (obj.AbItems[i0] != null) {
               // Items found in ClassCreator.StaticObjects are shared definitions, so the same
               // instance is reused instead of duplicated.
               if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i0].Static_ObjectID)) {
                  this.AbItems.Add(obj.AbItems[i0]);
               } else {
                  this.AbItems.Add(new clAbilityItem(obj.AbItems[i0]));
               }
            }
            else this.AbItems.Add(null);
         }
      } else this.AbItems=null;
   Name_TagID = obj.Name_TagID;
   }

   public override void Clear() {
      base.Clear();
   }


   public clTaskType Clone() {
     return new clTaskType(this);
   }

   /// <summary>
   /// Writes the raw stream from SerializeBin(), including its leading class-name string, to the
   /// file in one call.
   /// </summary>
   public override void SerializeToBinFile(String fileName) {
     File.WriteAllBytes(fileName, this.SerializeBin());
   }

   public override void SerializeToBinFileZip(String fileName) {
     File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
   }

   public override byte[] SerializeBin() {
      // The buffer is filled completely before ToArray, and the using block disposes the writer
      // after the bytes are taken.
      using (GBufferWriter bw = new GBufferWriter()) {
         SerializeBin(bw);
         return bw.ToArray();
      }
   }

   public override byte[] SerializeBinZip() {
      using (GBufferWriter bw = new GBufferWriter()) {
         SerializeBin(bw);
         // Compression runs on the finished stream. DeserializeBinZip reverses this by
         // decompressing before reading the class name.
         return Utils.CompressData(bw.ToArray());
      }
   }

   /// <summary>
   /// Compact layout in fixed order: class name, ID, list count (-1 for null), one record per item,
   /// then Name_TagID. DeserializeBin(GBufferReader) must read these same values in the same order.
   /// </summary>
   public override void SerializeBin(GBufferWriter bw) {
      bw.Write("clTaskType");
      bw.Write(ID);
      if (AbItems == null) bw.Write(-1);
      else {
         bw.Write(AbItems.Count);
         for (int i0 = 0; i0 < AbItems.Count; i0++) {
            // Item marker rules: -1 means a null slot, -2 is followed by a static object ID, and
            // any other value is the item's HashID.
            if (AbItems[i0] == null) bw.Write(-1);
            else if (AbItems[i0].Static_ObjectID != 0) {
               bw.Write(-2);
               bw.Write(AbItems[i0].Static_ObjectID);
            } else {
               int hash1 = AbItems[i0].HashID;
               bw.Write(hash1);
               // Only the first occurrence of a hash writes the item body. Later occurrences write
               // just the hash, so shared items are stored once and the reader resolves repeats
               // through its read-object table.
               if (!bw.ContainSavedObject(hash1)) {
                  bw.AddToSaveObject(hash1);
                  this.AbItems[i0].SerializeBin(bw);
               }
            }
         }
      }
      bw.Write(Name_TagID);
   }

   public override void SerializeToBinFileVersionSafe(String fileName) {
     System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
   }

   public override void SerializeToBinFileVersionSafeZip(String fileName) {
     System.IO.File.WriteAllBytes(fileName, Utils.CompressData((this.SerializeBinVersionSafe())));
   }

   public override byte[] SerializeBinVersionSafe() {
      using (GBufferWriter bw = new GBufferWriter()) {
         SerializeBinVersionSafe(bw);
         return bw.ToArray();
      }
   }

   public override byte[] SerializeBinVersionSafeZip() {
      using (GBufferWriter bw = new GBufferWriter()) {
         SerializeBinVersionSafe(bw);
         return Utils.CompressData(bw.ToArray());
      }
   }

   /// <summary>
   /// Writes a field count of 3, then for each field an ID hash, a name hash, an end-position slot
   /// and the value. Readers use the end position to skip fields they do not recognise.
   /// </summary>
   public override void SerializeBinVersionSafe(GBufferWriter bw) {
      bw.Write("clTaskType");
      bw.Write(3); // Num of fields
      bw.Write(Utils.GetHash(3567536618255688389, 8L));    // field class:long, name=.ID
      bw.Write(Utils.GetHash(@"ID", @"long"));    // field class:long, name=.ID
      // The slot is written first as a placeholder holding the current position, then overwritten
      // once the value is written. Both are int writes, so the patch cannot change the stream
      // length.
      int sPos1 = bw.Position;
      bw.Write(sPos1);     // Write size of field ID
      bw.Write(ID);
      int ePos1 = bw.Position;
      // Seek back and store the absolute end position in the slot. For example, a slot at 40 and a
      // field ending at 52 leaves 52 there; DeserializeFieldVersionSafe then jumps to 52 to skip
      // the field. The writer is then returned to the end.
      bw.Position = sPos1; // Write field size
      bw.Write(ePos1);     // Write size of field ID
      bw.Position = ePos1;
      // Same field layout as ID, but the value is the full item list encoded as in SerializeBin,
      // except that nested items use their version-safe writer.
      bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));    // field class:List<clAbilityItem>, name=.AbItems
      bw.Write(Utils.GetHash(@"AbItems", @"List<clAbilityItem>"));    // field class:List<clAbilityItem>, name=.AbItems
      sPos1 = bw.Position;
      bw.Write(sPos1);     // Write size of field AbItems
      if (AbItems == null) bw.Write(-1);
      else {
         bw.Write(AbItems.Count);
         for (int i0 = 0; i0 < AbItems.Count; i0++) {
            if (AbItems[i0] == null) bw.Write(-1);
            else if (AbItems[i0].Static_ObjectID != 0) {
               bw.Write(-2);
               bw.Write(AbItems[i0].Static_ObjectID);
            } else {
               int hash1 = AbItems[i0].HashID;
               bw.Write(hash1);
               if (!bw.ContainSavedObject(hash1)) {
                  bw.AddToSaveObject(hash1);
                  AbItems[i0].SerializeBinVersionSafe(bw);
               }
            }
         }
      }
      ePos1 = bw.Position;
      bw.Position = sPos1; // Write field size
      bw.Write(ePos1);     // Write size of field AbItems
      bw.Position = ePos1;
      // Name is stored as its tag key (a long), not the resolved text, matching the ReadField
      // handlers registered for Name.
      bw.Write(Utils.GetHash(1784250830719049479, 8L));    // field class:long, name=.Name
      bw.Write(Utils.GetHash(@"Name", @"long"));    // field class:long, name=.Name
      sPos1 = bw.Position;
      bw.Write(sPos1);     // Write size of field Name
      bw.Write(Name_TagID);
      ePos1 = bw.Position;
      bw.Position = sPos1; // Write field size
      bw.Write(ePos1);     // Write size of field Name
      bw.Position = ePos1;
   }

   public override void DeserializeFromBinFile(String fileName) {
      // A missing file is ignored silently and the object keeps its current state.
      if (File.Exists(fileName)) {
         this.DeserializeBin(File.ReadAllBytes(fileName));
      }
   }

   public override void DeserializeFromBinFileZip(String fileName) {
      if (File.Exists(fileName)) {
         this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
   }

   public override void DeserializeBin(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
         // Skips the class-name string that SerializeBin writes first.
         // DeserializeBin(GBufferReader) expects the reader to be positioned just after it.
         br.ReadString();
         DeserializeBin(br);
      }
   }

   public override void DeserializeBinZip(byte[] data) {
      byte[] d1 = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(d1, 0)) {
         br.ReadString();
         DeserializeBin(br);
      }
   }

   /// <summary>
   /// Mirrors SerializeBin value by value, starting after the class name. Nested items are looked
   /// up or created as they are met, so one stream must be read with one reader for the hash table
   /// to resolve repeats.
   /// </summary>
   public override void DeserializeBin(GBufferReader br) {
      int cnt1 = 0;
      int i0 = 0;
      ID = br.ReadInt64();
      // A count of -1 restores a null list, not an empty one.
      i0 = br.ReadInt32();
      if (i0 == -1) this.AbItems = null;
      else {
          this.AbItems = new System.Collections.Generic.List<LogicEngine.clAbilityItem>();
          for (int i1 = 0; i1 < i0; i1++) {
             cnt1 = br.ReadInt32();
             if (cnt1 == -1) this.AbItems.Add(null);
             else if (cnt1 == -2) {
                long id1 = br.ReadInt64();
                // A static ID that is zero or not registered yields a null slot, so the list
                // length still matches the stored count.
                if (id1 != 0 && ClassCreator.StaticObjects.ContainsKey(id1)) this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id1]);
                else this.AbItems.Add(null);
             } else if (br.ContainReadObject(cnt1)) this.AbItems.Add((clAbilityItem)br.GetReadObject(cnt1));
             else {
                  // Reads the type name that starts the nested record and lets ClassCreator build
                  // it. The object is registered under its hash before its fields are read. A
                  // failed creation adds null.
                  clAbilityItem b1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                if (b1 != null) {
                   br.AddToReadObject(cnt1, b1);
                   b1.DeserializeBin(br);
                }
                 this.AbItems.Add(b1);
             }
          }
      }
      Name_TagID = br.ReadInt64();
   }

   /// <summary>
   /// Expects data from SerializeBin(), whose leading class name is skipped here. The new instance
   /// raises OnObjectCreated before its fields are filled.
   /// </summary>
   public static clTaskType DeserializeObject(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
         br.ReadString();
         return DeserializeObject(br);
      }
   }

   public static clTaskType DeserializeObject(GBufferReader br) {
      clTaskType result = new clTaskType();
      result.DeserializeBin(br);
      return result;
   }

   /// <summary>
   /// Reads the field count, then that many self-describing fields. Any exception stops reading, is
   /// recorded through Error.AddError and makes the result false, leaving fields read so far in
   /// place.
   /// </summary>
   public override bool DeserializeBinVersionSafe(GBufferReader br) {
      bool result = true;
      try {
         int c1 = br.ReadInt32();
         for (int i1 = 0; i1 < c1; i1++) {
            DeserializeFieldVersionSafe(br);
         }
      } catch (Exception E) {
         result = false;
         Error.AddError(E.Message, "");
      }
      return result;
   }
private delegate void DReadclTaskTypeField(GBufferReader br, clTaskType obj);
   /// <summary>
   /// Maps a field hash to the handler that reads that field's value into an object. Each field is
   /// registered twice, under its ID hash and its name hash, both sharing one delegate via DField.
   /// </summary>
   private static System.Collections.Generic.Dictionary<string, DReadclTaskTypeField> ReadField = new System.Collections.Generic.Dictionary<string, DReadclTaskTypeField>();
   static clTaskType() {
     DReadclTaskTypeField DField;
     // ID handler: reads the single long written by the version-safe writer.
     ReadField[Utils.GetHash(3567536618255688389, 8L)] = DField = new DReadclTaskTypeField((br, obj) => {   // field class:long, name=.ID
       obj.ID = br.ReadInt64();
     });
     ReadField[Utils.GetHash("ID", "long")] = DField;
     // AbItems handler: decodes the same marker scheme as the compact reader (-1 null, -2 static
     // ID, otherwise a hash or a new object), but nested objects are read with
     // DeserializeBinVersionSafe.
     ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = DField = new DReadclTaskTypeField((br, obj) => { // field class:.AbItems
        int hash1 = 0; // Get the hash code of the value
        int cnt1 = 0;
       cnt1 = br.ReadInt32();
        if (cnt1 == -1) obj.AbItems = null;
        else {
           obj.AbItems=new System.Collections.Generic.List<LogicEngine.clAbilityItem>();
           for (int i0 = 0; i0 < cnt1; i0++) {
              hash1 = br.ReadInt32();
              if (hash1 == -1) obj.AbItems.Add(null);
              else if (hash1 == -2) {
                long id1 = br.ReadInt64();
                if (id1 != 0 && ClassCreator.StaticObjects.ContainsKey(id1)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id1]);
                else obj.AbItems.Add(null);
              } else if (br.ContainReadObject(hash1)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash1));
              else {
                clAbilityItem b1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                if (b1 != null) {
                   // Registering before reading lets later references to the same hash in this
                   // stream resolve to this instance.
                   br.AddToReadObject(hash1, b1);
                   b1.DeserializeBinVersionSafe(br);
                }
                 obj.AbItems.Add(b1);
              }
           }
        }
     });
     ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = DField;
     // Name handler: restores the tag key, not the resolved text.
     ReadField[Utils.GetHash(1784250830719049479, 8L)] = DField = new DReadclTaskTypeField((br, obj) => {   // field class:long, name=.Name
       obj.Name_TagID = br.ReadInt64();
     });
     ReadField[Utils.GetHash("Name", "long")] = DField;
   }
   /// <summary>
   /// Reads one field header. The handler is chosen by ID hash first, then by name hash; if neither
   /// is known, an error is logged and the reader jumps to the stored end position. A matched
   /// handler must consume exactly its own value, because no seek to pos1 happens on that path.
   /// </summary>
   private void DeserializeFieldVersionSafe(GBufferReader br) {
      string hashID1 = br.ReadString(); // FieldID
      string hashName1 = br.ReadString(); // FieldName
      int pos1 = br.ReadInt32(); // Field End Position;
      if (ReadField.ContainsKey(hashID1)) ReadField[hashID1].Invoke(br, this);
      else {
        Error.AddError("DeserializeBinVersionSafe: HashID clTaskType." + hashName1 + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(hashName1)) ReadField[hashName1].Invoke(br, this);
        else {
           Error.AddError("DeserializeBinVersionSafe: HashName clTaskType." + hashName1 + " not found. Goto next field.", "");
           br.Position = pos1;
        }
      }
   }

   /// <summary>
   /// Decompresses the whole file, then reads it like DeserializeBinVersionSafe(byte[]). A missing
   /// file is ignored.
   /// </summary>
   public override void DeserializeFromBinFileVersionSafeZip(String fileName) {
      if (File.Exists(fileName)) {
         this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
   }

   public override void DeserializeFromBinFileVersionSafe(String fileName) {
      if (File.Exists(fileName)) {
         this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
   }

   /// <summary>
   /// Skips the leading class name as the compact reader does. The bool from the reader overload is
   /// discarded here, so failures show only through Error.
   /// </summary>
   public override void DeserializeBinVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
         br.ReadString();
         DeserializeBinVersionSafe(br);
      }
   }

   public override void DeserializeBinVersionSafeZip(byte[] data) {
      byte[] d1 = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(d1, 0)) {
         br.ReadString();
         DeserializeBinVersionSafe(br);
      }
   }

   public static clTaskType DeserializeObjectVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
         br.ReadString();
         return DeserializeObjectVersionSafe(br);
      }
   }

   /// <summary>
   /// Creates a new instance (raising OnObjectCreated) and fills it from the stream, even if
   /// reading stopped early on an error.
   /// </summary>
   public static clTaskType DeserializeObjectVersionSafe(GBufferReader br) {
      clTaskType result = new clTaskType();
      result.DeserializeBinVersionSafe(br);
      return result;
   }

   // Calculates the size of the Serialize Data
   public override void CalcMaxSize(ProgressCalc pc) {
      // Sets the progress maximum to roughly one step per FSItem that Save writes: one for the
      // opening item, one per nonzero scalar, and for the list one for its header, one for Count,
      // one per entry and one for its end item, plus one for the closing item. For example, a list
      // holding one static and one null item adds 1+1+1+1+1 = 5.
      pc.MaxValue++;
      if (ID != 0) pc.IncMax(1);
      if (AbItems != null) {
         pc.IncMax(1);
         pc.IncMax(1);
         for (int i0 = 0; i0 < AbItems.Count; i0++) {
            if (AbItems[i0] != null) {
               if (AbItems[i0].clAbilityItem_ObjectID != 0) {
                  pc.IncMax(1);
               } else {
                  // Items seen for the first time recurse so their own items are counted. Repeats
                  // count one step, matching the single hash item Save writes for them.
                  if (!pc.ObjSet.Contains(AbItems[i0].GetHashCode())) {
                     pc.ObjSet.Add(AbItems[i0].GetHashCode());
                     AbItems[i0].CalcMaxSize(pc);
                  } else pc.IncMax(1);
               }
            } else pc.IncMax(1);
         }
         pc.IncMax(1);
      }
      if (Name_TagID != 0) pc.IncMax(1);
      pc.MaxValue++;
   }

   /// <summary>
   /// Counts the expected steps before writing so prg has a maximum. The items are built in memory
   /// and written to the file in one call at the end.
   /// </summary>
   public override void Save(String fileName, ProgressCalc prg = null) {
      if (prg != null) CalcMaxSize(prg);
      byte[] b1 = null;
      using (FileStringSaver fs = new FileStringSaver(prg)) {
        // Top-level save passes the class ID and this object's hash code as unsigned text, so the
        // header carries class information.
        this.Save(fs, @"clTaskType", @"0F42EEAD4DACF3C2", ((uint)this.GetHashCode()).ToString(), "");
        b1 = fs.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, b1);
   }

   /// <summary>
   /// Same item stream as Save, but the saver is given the file name directly.
   /// </summary>
   public override void SaveStr(String fileName, ProgressCalc prg = null) {
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
        this.Save(fs, @"clTaskType", @"0F42EEAD4DACF3C2", ((uint)this.GetHashCode()).ToString(), "");
      }
   }

   /// <summary>
   /// Emits an 'O' opening item, 'P' items for set values, nested blocks for list items, and an 'E'
   /// closing item. Zero ID and zero Name_TagID are omitted, so Load leaves those fields as they
   /// were.
   /// </summary>
   public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
      FSItem fsi;
      // With an empty objID, as nested saves pass it, the opening item carries only name, key and
      // hash, without class type or ID.
      if (objID != "") { fsi = new FSItem('O'); fsi.Name = objName; fsi.FieldType = @"Class"; fsi.ClassID = @"0F42EEAD4DACF3C2"; fsi.FieldID = objID; fsi.KeyValue = key; fsi.Hash = objHash; fs.Write(fsi);}
      else { fsi = new FSItem('O'); fsi.Name = objName; fsi.KeyValue = key; fsi.Hash = objHash; fs.Write(fsi);}
      if (ID != 0) { fsi = new FSItem('P'); fsi.Name = @"ID"; fsi.FieldType = @"Long"; fsi.FieldID = @"31826FA7165422C5"; fsi.Value = ID.ToString(); fs.Write(fsi);}
      if (AbItems != null) { fsi = new FSItem('O'); fsi.Name = @"AbItems"; fsi.FieldID = @"1759FEC925AAF072"; fsi.ListType = @"List"; fsi.FieldType = @"Class"; fsi.ClassID = @"3B59FE6DC544EA69"; fsi.Hash = ((uint)AbItems.GetHashCode()).ToString(); fs.Write(fsi);
         {fsi = new FSItem('P'); fsi.Name = "Count"; fsi.FieldType = @"Int"; fsi.Value = AbItems.Count.ToString(); fs.Write(fsi);}
         for (int i0 = 0; i0 < AbItems.Count; i0++) {
            if (AbItems[i0] != null) {
               if (AbItems[i0].clAbilityItem_ObjectID != 0) {
                  // Registered static items are written as a StaticID reference only, with no
                  // body.
                  fsi = new FSItem('P'); fsi.Name = @"AbItems[" + i0 + "]"; fsi.StaticID = AbItems[i0].clAbilityItem_ObjectID.ToString(); fs.Write(fsi);
               } else {
                  // fs.ObjSet tracks items already written in this save. The first occurrence
                  // writes the full nested object; later ones write a 'P' item carrying only the
                  // hash, which Load resolves through sr.Objects.
                  if (!fs.ObjSet.Contains(AbItems[i0].GetHashCode())) {
                     fs.ObjSet.Add(AbItems[i0].GetHashCode());
                    AbItems[i0].Save(fs, @"AbItems[" + i0 + "]", "", ((uint)AbItems[i0].GetHashCode()).ToString(), "");
                  } else {
                     fsi = new FSItem('P'); fsi.Name = @"AbItems[" + i0 + "]"; fsi.Hash = ((uint)AbItems[i0].GetHashCode()).ToString(); fs.Write(fsi);
                  }
               }
            } else {
               // A null slot is written as a 'P' item with the text "null", which Load turns back
               // into a null entry.
               fsi = new FSItem('P'); fsi.Name = @"AbItems[" + i0 + "]"; fsi.Value = @"null"; fs.Write(fsi);
            }
         }
         fsi = new FSItem('E'); fsi.Name = @"AbItems"; fsi.FieldID = @"1759FEC925AAF072"; fs.Write(fsi);
      }
      if (Name_TagID != 0) { fsi = new FSItem('P'); fsi.Name = @"Name"; fsi.FieldType = @"Long"; fsi.FieldID = @"18C2EEAD5B345F07"; fsi.Value = Name_TagID.ToString(); fs.Write(fsi);}
      // The closing item uses the same name and field ID as the opening one. Load stops at the
      // first 'E' it meets at its top level.
      fsi = new FSItem('E'); fsi.Name = objName; fsi.FieldID = objID; fs.Write(fsi);
   }

   // This will load only the property values, not the start and end tag
   public override void Load(String fileName, ProgressCalc prg = null) {
      // Reads the whole file into memory before parsing. A missing file leaves the object
      // unchanged.
      if (System.IO.File.Exists(fileName)) {
      byte[] data = System.IO.File.ReadAllBytes(fileName);
      using (FileStringLoader fs = new FileStringLoader(data, prg)) {
        Load(fs);
      }
      }
   }

   // This will load only the property values, not the start and end tag
   public override void LoadStr(String fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
      using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
        Load(fs);
      }
      }
   }

   // This will load only the property values, not the start and end tag
   public override void Load(FileStringLoader sr) {
      // Reads items until the first top-level 'E' or end of file, dispatching on FieldID. Items
      // whose FieldID matches no case, including the opening header written by Save, are passed
      // over.
      while (!sr.EndFile) {
        FSItem fsl = sr.Read();
        if (fsl.Mode == 'E') return;
        switch (fsl.FieldID) {
          case "31826FA7165422C5":   // ID property: .ID
            FSItem fsI23234717 = fsl;
            // A Long item is parsed directly. Any other field type is treated as a block and read
            // forward to the 'E' item with this field ID.
            if (fsl.FieldType == "Long") {
               if (fsI23234717.Mode != 'E' || fsI23234717.FieldID != @"31826FA7165422C5") ID = fsI23234717.AsLong();
            } else if (fsI23234717.Mode != 'E' || (fsI23234717.Mode == 'E' && fsI23234717.FieldID != @"31826FA7165422C5")) { do { fsI23234717 = sr.Read(); } while ((fsI23234717.Mode != 'E' || fsI23234717.FieldID != @"31826FA7165422C5") && !sr.EndFile); }
            break;
          case "1759FEC925AAF072":   // ListProperty: .AbItems
            FSItem fsI8 = fsl;
            // The list block is read only when its declared list type, element type and class ID
            // all match what Save writes. Otherwise the whole block is skipped below.
            if (fsl.ListType == "List" && fsl.FieldType == "Class" && fsl.ClassID == "3B59FE6DC544EA69") {
                int cnt0 = 0;
                fsI8 = sr.Read();
                // The next item holds Count. If it does not parse, cnt0 stays 0 and the list ends
                // up empty.
                Int32.TryParse(fsI8.Value, out cnt0);
                // Pre-filled with cnt0 nulls so each index can be assigned directly and slots not
                // read stay null.
                AbItems = new List<LogicEngine.clAbilityItem>(new LogicEngine.clAbilityItem[cnt0]);
                for (int i0 = 0; i0 < cnt0; i0++) {
                  fsI8 = sr.Read();
                  // An early list end means fewer entries than Count. The loop stops, and the
                  // remaining slots keep their null.
                  if (fsI8.Mode == 'E' && fsI8.FieldID == "1759FEC925AAF072") { break; }
                  long staticID0 = 0;
                  uint hash0 = 0;
                  clAbilityItem obj0 = null;
                  if (!string.IsNullOrEmpty(fsI8.StaticID) && fsI8.StaticID != "0") Int64.TryParse(fsI8.StaticID, out staticID0);
                  // A registered static ID wins. Otherwise the stored hash is tried against
                  // objects already loaded by this reader.
                  if (staticID0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID0)) obj0 = (clAbilityItem)ClassCreator.StaticObjects[staticID0];
                  else {
                    if (!string.IsNullOrEmpty(fsI8.Hash) && fsI8.Hash != "0") UInt32.TryParse(fsI8.Hash, out hash0);
                    if (hash0 != 0 && sr.Exists(hash0)) obj0 = (clAbilityItem)sr.Objects[hash0];
                    else {
                        // A 'P' item that resolved to nothing (the "null" entry, or a hash not yet
                        // loaded) leaves a null slot. Only an 'O' item starts a new nested object.
                        if (fsI8.Mode == 'P') {
                           AbItems[i0] = null;
                           continue;
                        }
                        obj0 = new clAbilityItem();
                        // Registered under its hash before Load so later entries with the same
                        // hash reuse this instance.
                        if (hash0 != 0) sr.Objects[hash0] = obj0;
                        obj0.Load(sr);
                    }
                  }
                  AbItems[i0] = obj0;
                }
            }
            // Unless the current item is already this list's end, reads forward to it. This
            // consumes the closing 'E' after a full loop and the whole block when the type checks
            // failed.
            if (fsI8.Mode != 'E' || (fsI8.Mode == 'E' && fsI8.FieldID != @"1759FEC925AAF072")) { do { fsI8 = sr.Read(); } while ((fsI8.Mode != 'E' || fsI8.FieldID != @"1759FEC925AAF072") && !sr.EndFile); }
            break;
          case "18C2EEAD5B345F07":   // ID property: .Name
            FSItem fsI15 = fsl;
            if (fsl.FieldType == "Long") {
               if (fsI15.Mode != 'E' || fsI15.FieldID != @"18C2EEAD5B345F07") Name_TagID = fsI15.AsLong();
            } else if (fsI15.Mode != 'E' || (fsI15.Mode == 'E' && fsI15.FieldID != @"18C2EEAD5B345F07")) { do { fsI15 = sr.Read(); } while ((fsI15.Mode != 'E' || fsI15.FieldID != @"18C2EEAD5B345F07") && !sr.EndFile); }
            break;
        }
      }
   }

   // This loads From an MX (ModX) string
   public override void LoadMod(string data) {
          // Parses the ModX text and applies the "clTaskType" object only if it has fields. The
          // finally block frees the parsed root whether applying succeeds or throws.
          using (GStringReader sr = new GStringReader(data)) {
             if (sr.RootObject != null) {
               ReadItem ri = sr.RootObject.ReadObject("clTaskType");
               try {
                  if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
                      this.LoadMod(ri);
                  }
               } catch (Exception E) {
                  throw E;
               } finally {
                  sr.RootObject.Free();
               }
             }
          }
   }

   // This loads From an MX (ModX) read from the ReadItem Object
   public override void LoadMod(ReadItem sr) {
      // Patch semantics: only fields present in sr change. ID and Name are overwritten if listed,
      // and AbItems entries are merged, not replaced.
      if (sr == null) return;
      long l32 = 0;
      ReadItem listRI65100888;
      if (sr.Exists(@"ID")) {
         {
            ID = sr.ReadInt64(@"ID");
         }
      }
      listRI65100888 = sr.ReadObject("AbItems");
      if (listRI65100888 != null) {
        foreach (System.Collections.Generic.KeyValuePair<string, LogicEngine.ReadItem> kvp0 in listRI65100888.Fields) {
          l32 = 0;
          // Entries are matched by their StaticObjectID against the Static_ObjectID of existing
          // items. Entries without a nonzero StaticObjectID are ignored.
          if (kvp0.Value.Exists("StaticObjectID")) l32 = kvp0.Value.ReadInt64("StaticObjectID");
          if (l32 != 0) {
            clAbilityItem obj32 = null;
            // A null list is created before matching so new entries can be appended.
            if (this.AbItems == null) this.AbItems = new System.Collections.Generic.List<LogicEngine.clAbilityItem>();
            foreach (clAbilityItem o32 in this.AbItems) {
               if (o32 != null && o32.Static_ObjectID == l32) {
                 obj32 = o32;
                 break;
              }
            }
            if (obj32 != null) {
               // Object is found just read in the data
               obj32.LoadMod(kvp0.Value);
            } else {
               // Object is not found... add it
               
              if (sr.Exists("AbItems")) {
                // Unmatched entries become new items, are loaded from the patch and are registered
                // in both static registries under their StaticObjectID, so later lookups by ID
                // find them.
                obj32 = new clAbilityItem();
                obj32.LoadMod(kvp0.Value);
                this.AbItems.Add(obj32);
                // Create the new object in any set
                if (kvp0.Value.Exists("StaticObjectID")) {
                   obj32.clAbilityItem_ObjectID = kvp0.Value.ReadInt64("StaticObjectID");
                   ClassCreator.StaticObjects[obj32.clAbilityItem_ObjectID] = obj32;
                   ClassCreator.AllStaticObjects[obj32.clAbilityItem_ObjectID] = obj32;
                }
              }
            }
          }
        }
      }
      if (sr.Exists(@"Name")) {
         {
            Name_TagID = sr.ReadInt64(@"Name");
         }
      }
   }

   // This will just create the subobjects and asign them to the main tree before the properties are loaded
   public override void InitMod(string data) {
          using (GStringReader sr = new GStringReader(data)) {
             if (sr.RootObject != null) {
               ReadItem ri = sr.RootObject.ReadObject("clTaskType");
               try {
                  if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
                      this.InitMod(ri);
                  }
               } catch (Exception E) {
                  throw E;
               } finally {
                  sr.RootObject.Free();
               }
             }
          }
   }

   // This will just create the subobjects and asign them to the main tree before the properties are loaded
   public override void InitMod(ReadItem sr) {
      // Walks the AbItems patch entries and forwards InitMod to existing items matched by
      // StaticObjectID. Unmatched entries and entries without an ID are passed over.
      if (sr == null) return;
      long l32 = 0;
      ReadItem listRI65100888;
      listRI65100888 = sr.ReadObject("AbItems");
      if (listRI65100888 != null) {
        foreach (System.Collections.Generic.KeyValuePair<string, LogicEngine.ReadItem> kvp0 in listRI65100888.Fields) {
          l32 = 0;
          if (kvp0.Value.Exists("StaticObjectID")) l32 = kvp0.Value.ReadInt64("StaticObjectID");
          if (l32 != 0) {
            clAbilityItem obj32 = null;
            // A null list is replaced by an empty one for the loop, so nothing matches and AbItems
            // stays null.
            foreach (clAbilityItem o32 in this.AbItems ?? new System.Collections.Generic.List<LogicEngine.clAbilityItem>()) {
               if (o32 != null && o32.Static_ObjectID == l32) {
                 obj32 = o32;
                 break;
              }
            }
            if (obj32 != null) {
               // Object is found just read in the data
               obj32.InitMod(kvp0.Value);
            }
          }
        }
      }
   }

   // This serializes the object by converting it to a string
   public override string Serialize(string tag_name) {
      // An empty tag name falls back to the class name, so Deserialize with an empty tag finds the
      // same object.
      if (tag_name == "") tag_name = "clTaskType";
      using (GStringWriter sw = new GStringWriter()) {
         this.Serialize(sw, tag_name);
         return sw.ToString();
      }
   }

   // This serializes the object by puching it into a string writer
   public override void Serialize(GStringWriter sw, string tag_name) {
      // Writes a ClassID field that Deserialize checks, then ID, the AbItems block and Name. The
      // list block is written only when AbItems is non-null.
      if (tag_name == "") tag_name = "clTaskType";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 1099703687131755458);
      sw.WriteField( @"ID", ID);
      if (AbItems != null) {
        sw.WriteObject( @"AbItems");
        sw.WriteField("Count", AbItems.Count);
        for (int ilst0 = 0; ilst0 < AbItems.Count; ilst0++) {
          if (AbItems[ilst0] != null) {
            if (AbItems[ilst0].clAbilityItem_ObjectID != 0) {
              // Static items are written as an ObjectID reference only.
              sw.WriteField("AbItems[" + ilst0 + "].ObjectID", AbItems[ilst0].clAbilityItem_ObjectID);
            } else {
              // Other items always write their hash. The body follows only on first occurrence in
              // this writer, keyed by the hash code, so repeats become references.
              sw.WriteField( "AbItems[" + ilst0 + "].Hash", AbItems[ilst0].GetHashCode());
              if (!sw.ObjSet.Contains(AbItems[ilst0].GetHashCode())) {
                 AbItems[ilst0].Serialize(sw, @"AbItems[" + ilst0 + "]");
                 sw.ObjSet.Add(AbItems[ilst0].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject( @"AbItems");
      }
      sw.WriteField( @"Name", Name_TagID);
      sw.WriteEndObject(tag_name);
   }


   // This de-serializes the object frm a string
   public static clTaskType Deserialize(string data, string tag_name, bool isStatic = false) {
      if (tag_name == "") tag_name = "clTaskType";
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
         ReadItem ri = sr.RootObject.ReadObject(tag_name);
         try {
           if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
            clTaskType obj = new clTaskType();
            long classid = ri.ReadInt64("ClassID");
            if (classid == 1099703687131755458) obj.Deserialize(ri, isStatic);
            return obj;
           }
         } catch (Exception E) {
           throw E;
         } finally {
           sr.RootObject.Free();
         }
        }
      }
      return null;
   }

   // This deserializes the object from the string reader object
   public override void Deserialize(ReadItem sr, bool isStatic = false) {
      // AbItems is reset to an empty list before anything else, so even a null sr leaves an empty
      // list, not the previous one.
      this.AbItems=new System.Collections.Generic.List<LogicEngine.clAbilityItem>();
      if (sr == null) return;
      int i32 = 0;
      long l32 = 0;
      ReadItem ri32i65100889;
      ReadItem listRI65100888;
      // Static registration happens only when the caller passes isStatic and the field exists. An
      // ID already in AllStaticObjects keeps its first registered instance.
      if (sr.Exists(@"StaticObjectID") & isStatic) {
         clTaskType_ObjectID = sr.ReadInt64(@"StaticObjectID");
         if (clTaskType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clTaskType_ObjectID)) ClassCreator.AllStaticObjects[clTaskType_ObjectID] = this;
      }
         ID = sr.ReadInt64(@"ID");
         
      listRI65100888 = sr.ReadObject("AbItems");
      if (listRI65100888 != null) {
         int cnt0 = listRI65100888.ReadInt32("Count");
         // Pre-filled with Count nulls. Entries written as null, or static IDs not registered,
         // stay null.
         this.AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[cnt0]);
         for (int i0 = 0; i0 < cnt0; i0++) {
          if (listRI65100888.Exists("AbItems[" + i0 + "].ObjectID")) {
            l32 = listRI65100888.ReadInt64("AbItems[" + i0 + "].ObjectID");
            if (l32 != 0 && ClassCreator.StaticObjects.ContainsKey(l32) ) this.AbItems[i0] = (clAbilityItem)ClassCreator.StaticObjects[l32];
          } else if (listRI65100888.Exists("AbItems[" + i0 + "]") || listRI65100888.Exists(@"AbItems[" + i0 + "].Hash")) {
            // A hash already in the reader's object table reuses that instance. Otherwise a new
            // item is read from the nested "AbItems[i]" object and stored under the hash for later
            // references.
            i32 = listRI65100888.ReadInt32("AbItems[" + i0 + "].Hash");
            if (i32 != 0 && listRI65100888.StringReader.Exists(i32)) {
                this.AbItems[i0] = (clAbilityItem)listRI65100888.StringReader.Objects[i32];
            } else {
                this.AbItems[i0] = new clAbilityItem();
                ri32i65100889 = listRI65100888.ReadObject("AbItems["+i0+"]");
                this.AbItems[i0].Deserialize(ri32i65100889, isStatic);
                if (i32 != 0) listRI65100888.StringReader.Objects[i32] = this.AbItems[i0];
            }
          }
         }
      }
      // Name is read as the tag key written by Serialize.
      Name_TagID = sr.ReadInt64(@"Name");
   }

}

}
