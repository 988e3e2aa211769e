/*
 * Holds two translation tag IDs, Name_TagID and Text_TagID, turns them into display strings on
 * request, and moves them through several storage formats. Plain binary writes the type name and
 * then the two longs, and reads them back in that fixed order. Version-safe binary writes a field
 * count, then for each field two hash keys, an end offset and the value, so a reader can skip
 * fields it doesn't know. The static ReadField table, filled once by the static constructor, is
 * how version-safe reads match keys to setters. Tagged-text Save/Load, mod LoadMod/InitMod and
 * string Serialize/Deserialize each pair their own writer with their own reader.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;

namespace LogicEngine
{
  public
  class clCharacterEventType : ISerializeBin
  {
   public static Action<clCharacterEventType> OnObjectCreated = null;
   public string EditorObjectName { get; set; }
   public clCharacterEventType PrototypeObject = null;
   /// <summary>
   /// Exposes clCharacterEventType_ObjectID, which is only set by Deserialize when isStatic is true
   /// and the input has a StaticObjectID.
   /// </summary>
   public long Static_ObjectID => clCharacterEventType_ObjectID;
   public long clCharacterEventType_ObjectID;
   #region AutoGenVars
   /// <summary>
   /// Optional hook for the Name getter: when set, it receives this object and the looked-up tag
   /// text and returns the string Name yields.
   /// </summary>
   public DOnGetTagValue<clCharacterEventType> OnGetTag_Name = null;
   ///<summary>
   ///Tag имени в таблице переводов
   ///</summary>
   public long Name_TagID = 847519471135821283;
   /// <summary>
   /// Name. Tag имени в таблице переводов
   /// </summary>
   public string Name
   {
     get
     {
      // With no hook, Name is just the TagValues lookup for Name_TagID; the hook only
      // post-processes that same lookup.
      if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID);
      else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));    }
   }
   
   
   public DOnGetTagValue<clCharacterEventType> OnGetTag_Text = null;
   ///<summary>
   ///Tag с текстом события
   ///</summary>
   public long Text_TagID = 8089307672134205334;
   /// <summary>
   /// Text. Tag с текстом события
   /// </summary>
   public string Text
   {
     get
     {
      if (OnGetTag_Text == null) return TagValues.GetValue(Text_TagID);
      else return OnGetTag_Text(this, TagValues.GetValue(Text_TagID));    }
   }
   
   
   #endregion AutoGenVars
   #region AutoGenConstructor
   /// <summary>
   /// Only this parameterless constructor assigns hashID and fires OnObjectCreated; the copy
   /// constructor does neither, so a clone gets its hash lazily from HashID.
   /// </summary>
   public clCharacterEventType()
   {
     hashID = ClassCreator.NewHash;
     if (OnObjectCreated != null)
       OnObjectCreated(this);
   }
   public virtual void GetFieldList(List<object> list, bool goInDeep = false)
   {
   }
   public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
   {
   }
   ~clCharacterEventType()
   {
   }
   /// <summary>
   /// Registers each field's reader under two keys, one hashed from the numeric tag ID and one
   /// hashed from the field name with its type, so a version-safe read can match on either.
   /// </summary>
   static clCharacterEventType()
   {
     ReadField = new Dictionary<string, DReadclCharacterEventTypeField>();
     ReadField[Utils.GetHash(847519471135821283, 8)]=ReadField[Utils.GetHash("Name", "long")]=(br, obj) => {{obj.Name_TagID=br.ReadInt64();}};
     ReadField[Utils.GetHash(8089307672134205334, 8)]=ReadField[Utils.GetHash("Text", "long")]=(br, obj) => {{obj.Text_TagID=br.ReadInt64();}};
   }
   #region AutoGenCpyConstructor
   public void CopyFrom(clCharacterEventType obj)
   {
     if (obj == null)
         return;
   }
   /// <summary>
   /// Copies both tag IDs; a null source leaves the new object with its initial tag IDs.
   /// </summary>
   public clCharacterEventType(clCharacterEventType obj)
   {
     if (obj == null)
         return;
     Name_TagID = obj.Name_TagID;
     Text_TagID = obj.Text_TagID;
   }
   #endregion AutoGenCpyConstructor
   public void Clear()
   {
     
   }
   public clCharacterEventType Clone()
   {
     return (new clCharacterEventType(this));
   }
   #endregion AutoGenConstructor
   #region AutoGenBinSerialization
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
     using (GBufferWriter bw = new GBufferWriter())
     {
       SerializeBin(bw);
       return bw.ToArray();
     }
   }
   public byte[] SerializeBinZip()
   {
     using (GBufferWriter bw = new GBufferWriter())
     {
       SerializeBin(bw);
       return Utils.CompressData(bw.ToArray());
     }
   }
   /// <summary>
   /// Field order here must match DeserializeBin(GBufferReader), which reads Name_TagID then
   /// Text_TagID with no keys or count.
   /// </summary>
   public void SerializeBin(GBufferWriter bw)
   {
     bw.Write("clCharacterEventType");
     bw.Write(Name_TagID);
     bw.Write(Text_TagID);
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
     using (GBufferWriter bw = new GBufferWriter())
     {
       SerializeBinVersionSafe(bw);
       return bw.ToArray();
     }
   }
   public byte[] SerializeBinVersionSafeZip()
   {
     using (GBufferWriter bw = new GBufferWriter())
     {
       SerializeBinVersionSafe(bw);
       return Utils.CompressData(bw.ToArray());
     }
   }
   /// <summary>
   /// The count written first is the number of key/offset/value groups that
   /// DeserializeBinVersionSafe will loop over; it must be updated if a field is added.
   /// </summary>
   public void SerializeBinVersionSafe(GBufferWriter bw)
   {
     bw.Write("clCharacterEventType");
     bw.Write(2); // count of saved fields;
     // The reader treats the first string as hashName and the second as name, trying them in that
     // order against ReadField.
     bw.Write(Utils.GetHash(847519471135821283, 8));
     bw.Write(Utils.GetHash("Name", "long"));
     
     // Reserves an int slot at the current position; it is overwritten below with the offset where
     // this field's value ends.
     int mempos1 = bw.Position;
     bw.Write((int)mempos1);
     bw.Write(Name_TagID);
     int mempos2 = bw.Position;
     // Seeks back to patch the slot with the end offset, then restores the position so the next
     // field follows the value: for example, a slot at 100 and a value ending at 112 store 112 at
     // 100.
     bw.Position = mempos1;
     bw.Write((int)mempos2);
     bw.Position = mempos2;
     bw.Write(Utils.GetHash(8089307672134205334, 8));
     bw.Write(Utils.GetHash("Text", "long"));
     
     mempos1 = bw.Position;
     bw.Write((int)mempos1);
     bw.Write(Text_TagID);
     mempos2 = bw.Position;
     bw.Position = mempos1;
     bw.Write((int)mempos2);
     bw.Position = mempos2;
   }
   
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
   /// Skips the leading type-name string that SerializeBin writes, so the reader overload starts at
   /// the first long.
   /// </summary>
   public void DeserializeBin(byte[] data)
   {
     using (GBufferReader br = new GBufferReader(data))
     {
       br.ReadString();
       DeserializeBin(br);
     }
   }
   public void DeserializeBinZip(byte[] data)
   {
     var newdata = Utils.DecompressData(data);
     using (GBufferReader br = new GBufferReader(newdata))
     {
       br.ReadString();
       DeserializeBin(br);
     }
   }
   /// <summary>
   /// Reads without checks, so it only suits data written by SerializeBin(GBufferWriter) for this
   /// same field layout.
   /// </summary>
   public void DeserializeBin(GBufferReader br)
   {
     Name_TagID=br.ReadInt64();
     Text_TagID=br.ReadInt64();
   }
   /// <summary>
   /// Builds a fresh object through the parameterless constructor, so OnObjectCreated fires before
   /// the fields are read.
   /// </summary>
   public static clCharacterEventType DeserializeObject(byte[] data)
   {
     using (GBufferReader br = new GBufferReader(data))
     {
       br.ReadString();
       return DeserializeObject(br);
     }
   }
   public static clCharacterEventType DeserializeObject(GBufferReader br)
   {
     clCharacterEventType res = new clCharacterEventType();
     res.DeserializeBin(br);
     return res;
   }
   #endregion AutoGenBinSerialization
   #region AutoGenBinVersionSafeDeserialize
   /// <summary>
   /// Expects the stream to be positioned at the field count, after the type name; any exception is
   /// logged through Error.AddError and gives false, and fields read before the failure keep their
   /// new values.
   /// </summary>
   public bool DeserializeBinVersionSafe(GBufferReader br)
   {
     bool res = true;
     try
     {
       int count = br.ReadInt32();
       for (int i = 0; i < count; i++)
       {
         DeserializeFieldVersionSafe(br);
       }
     }
     catch (Exception ex)
     {
       res = false;
       Error.AddError(ex.Message);
     }
     return res;
   }
   /// <summary>
   /// Each group is hashName, name and end offset, then the value, in the layout
   /// SerializeBinVersionSafe writes.
   /// </summary>
   private void DeserializeFieldVersionSafe(GBufferReader br)
   {
     string hashName = br.ReadString();
     string name = br.ReadString();
     int mempos = br.ReadInt32();
     
     if (ReadField.ContainsKey(hashName))
     {
       ReadField[hashName](br, this);
     }
     else
     {
       Error.AddError($"DeserializeBinVersionSafe: HashID clCharacterEventType.{name} not found. Try load by hashName...");
     // Fallback to the second key covers data whose first key no longer matches while the
     // field/type key still does.
     if (ReadField.ContainsKey(name))
     {
         ReadField[name](br, this);
       }else{
       Error.AddError($"DeserializeBinVersionSafe: HashName clCharacterEventType.{name} not found. Goto next field.");
         // Jumps to the stored end offset, skipping the unknown field's value so the next group is
         // read from its start.
         br.Position = mempos;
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
     using (GBufferReader br = new GBufferReader(data))
     {
       br.ReadString();
       DeserializeBinVersionSafe(br);
     }
   }
   public void DeserializeBinVersionSafeZip(byte[] data)
   {
     var newdata = Utils.DecompressData(data);
     using (GBufferReader br = new GBufferReader(newdata))
     {
       br.ReadString();
       DeserializeBinVersionSafe(br);
     }
   }
   public static clCharacterEventType DeserializeObjectVersionSafe(byte[] data)
   {
     using (GBufferReader br = new GBufferReader(data))
     {
       br.ReadString();
       return DeserializeObjectVersionSafe(br);
     }
   }
   public static clCharacterEventType DeserializeObjectVersionSafe(GBufferReader br)
   {
     clCharacterEventType res = new clCharacterEventType();
     res.DeserializeBinVersionSafe(br);
     return res;
   }
   #endregion AutoGenBinVersionSafeDeserialize
   #region AutoGenSaveLoadStr
   /// <summary>
   /// Adds one step for the opening record, one per nonzero field and one for the closing record,
   /// which matches exactly what Save(FileStringSaver...) writes.
   /// </summary>
   public void CalcMaxSize(ProgressCalc pc)
   {
     pc.MaxValue += 1;
     if (Name_TagID != 0) pc.IncMax(1);
     if (Text_TagID != 0) pc.IncMax(1);
     pc.MaxValue += 1;
   }
   /// <summary>
   /// Builds the whole text in memory first and writes the file in one call, whereas SaveStr hands
   /// the file name to the saver.
   /// </summary>
   public void Save(string fileName, ProgressCalc prg = null)
   {
     if (prg != null)
       CalcMaxSize(prg);
     byte[] data;
     using (FileStringSaver fs = new FileStringSaver(prg))
     {
       // The object's HashID, cast to uint and written in decimal, is stored as the record's hash.
       Save(fs, "clCharacterEventType", "6CC2FE77F12D81E8", ((uint)GetHashCode()).ToString());
       data = fs.ToArray();
     }
     File.WriteAllBytes(fileName, data);
   }
   public void SaveStr(string fileName, ProgressCalc prg = null)
   {
     if (prg != null)
       CalcMaxSize(prg);
     using (FileStringSaver fs = new FileStringSaver(fileName, prg))
     {
       Save(fs, "clCharacterEventType", "6CC2FE77F12D81E8", ((uint)GetHashCode()).ToString());
   }
   }
   /// <summary>
   /// Writes an 'O' opening record, one 'P' record per field and an 'E' closing record; the class
   /// and field ID attributes on the opening record are only written when objID is not empty.
   /// </summary>
   public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
   {
     if (objID != "") fs.Write(new FSItem('O') {Name=objName, FieldType="Class", ClassID="6CC2FE77F12D81E8", FieldID=objID, KeyValue=key, Hash=objHash});
     else fs.Write(new FSItem('O') {Name=objName, KeyValue=key, Hash=objHash});
     // Fields equal to zero are left out, so loading such a file leaves those tag IDs at whatever
     // the target object already holds.
     if (Name_TagID != 0) fs.Write(new FSItem('P') {Name="Name", FieldType="Long", FieldID="0BC2FE77F9470DE3", Value=Name_TagID.ToString()});
     if (Text_TagID != 0) fs.Write(new FSItem('P') {Name="Text", FieldType="Long", FieldID="7042FE780466BF96", Value=Text_TagID.ToString()});
     fs.Write(new FSItem('E') {Name=objName, FieldID=objID});
   }
   public void Load(string fileName, ProgressCalc prg = null)
   {
     if (File.Exists(fileName))
     {
       var data = File.ReadAllBytes(fileName);
       using (FileStringLoader sr = new FileStringLoader(data, prg))
       {
         Load(sr);
       }
     }
   }
   public void LoadStr(string fileName, ProgressCalc prg = null)
   {
     if (File.Exists(fileName))
     {
       using (FileStringLoader sr = new FileStringLoader(fileName, prg))
       {
         Load(sr);
       }
     }
   }
   /// <summary>
   /// Consumes records until the first 'E' record or the end of input; records whose FieldID
   /// matches neither case fall out of the switch and are ignored.
   /// </summary>
   public void Load(FileStringLoader sr)
   {
     while (!sr.EndFile)
     {
       var item = sr.Read();
       if (item.Mode == 'E')
         return;
       // Fields are matched by the FieldID strings that Save writes, not by Name, so those strings
       // must stay in step with Save.
       switch (item.FieldID)
       {
         case "0BC2FE77F9470DE3":
       if (item.FieldType == "Long")
       {
         if (item.Mode != 'E' || item.FieldID != "0BC2FE77F9470DE3")
           Name_TagID = item.AsLong();
       }
       else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0BC2FE77F9470DE3"))
       {
           // A record with the right FieldID but a type other than Long is skipped by reading
           // ahead to its matching 'E' record or the end of input.
           do
           {
             item = sr.Read();
           } while ((item.Mode != 'E' || item.FieldID != "0BC2FE77F9470DE3") && !sr.EndFile);
       }
       continue;

         case "7042FE780466BF96":
       if (item.FieldType == "Long")
       {
         if (item.Mode != 'E' || item.FieldID != "7042FE780466BF96")
           Text_TagID = item.AsLong();
       }
       else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7042FE780466BF96"))
       {
           do
           {
             item = sr.Read();
           } while ((item.Mode != 'E' || item.FieldID != "7042FE780466BF96") && !sr.EndFile);
       }
       continue;
       }
     }
   }
   #endregion AutoGenSaveLoadStr
   #region AutoGenLoadModInit
   /// <summary>
   /// Only acts when the root holds a non-empty clCharacterEventType object; the parsed root is
   /// freed in every case, including when LoadMod throws.
   /// </summary>
   public void LoadMod(string data)
   {
     using (GStringReader sr = new GStringReader(data))
     {
       if (sr.RootObject != null)
       {
         var objSR = sr.RootObject.ReadObject("clCharacterEventType");
         try
         {
           if (objSR != null && objSR.Fields != null && objSR.Fields.Count > 0)
           {
             LoadMod(objSR);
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
   /// Overwrites only the fields present in the input, so a mod can change Name without touching
   /// Text.
   /// </summary>
   public void LoadMod(ReadItem sr)
   {
     if (sr == null) return;
     if (sr.Exists("Name"))
     {
   Name_TagID=sr.ReadInt64("Name");
     }
     if (sr.Exists("Text"))
     {
   Text_TagID=sr.ReadInt64("Text");
     }
   }
   /// <summary>
   /// Parses and frees the root like LoadMod, but InitMod(ReadItem) reads no fields, so no value
   /// changes.
   /// </summary>
   public void InitMod(string data)
   {
     using (GStringReader sr = new GStringReader(data))
     {
       if (sr.RootObject != null)
       {
         var objSR = sr.RootObject.ReadObject("clCharacterEventType");
         try
         {
           if (objSR != null && objSR.Fields != null && objSR.Fields.Count > 0)
           {
             InitMod(objSR);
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
   public void InitMod(ReadItem sr)
   {
     if (sr == null) return;
   }
   #endregion AutoGenLoadModInit
   #region AutoGenSerializeDeserialize
   /// <summary>
   /// An empty tag_name falls back to the class name, as in Deserialize, so both sides agree on the
   /// default.
   /// </summary>
   public string Serialize(string tag_name)
   {
     if (tag_name == "") tag_name = "clCharacterEventType";
     using (GStringWriter sw = new GStringWriter()) {
       Serialize(sw, tag_name);
       return sw.ToString();
     }
   }

   public void Serialize(GStringWriter sw, string tag_name)
   {
     if (tag_name == "") tag_name = "clCharacterEventType";
     if (sw == null)
       sw = new GStringWriter();
     sw.WriteObject(tag_name);
     // Deserialize compares this ClassID with the same constant before reading any fields.
     sw.WriteField("ClassID", 7837106092678939112);
     sw.WriteField("Name", Name_TagID);
     sw.WriteField("Text", Text_TagID);
     sw.WriteEndObject(tag_name);
   }
   /// <summary>
   /// Gives null when there is no root or the named object is missing or has no fields; with a
   /// different ClassID it still gives a fresh object holding its initial tag IDs.
   /// </summary>
   public static clCharacterEventType Deserialize(string data, string tag_name, bool isStatic=false)
   {
     if (tag_name == "") tag_name = "clCharacterEventType";
     using (GStringReader sr = new GStringReader(data))
     {
       if (sr.RootObject != null)
       {
         var objSR = sr.RootObject.ReadObject(tag_name);
         try
         {
           if (objSR != null && objSR.Fields != null && objSR.Fields.Count > 0)
           {
             clCharacterEventType res = new clCharacterEventType();
             var classID = objSR.ReadInt64("ClassID");
             if (classID==7837106092678939112) res.Deserialize(objSR, isStatic);
             return (clCharacterEventType)res;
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
   /// Unlike LoadMod, reads Name and Text whether or not the input lists them, leaving the result
   /// to ReadItem.ReadInt64 for missing keys.
   /// </summary>
   public void Deserialize(ReadItem sr, bool isStatic=false)
   {
     if (sr != null)
     {
       // Registers this instance in ClassCreator.AllStaticObjects only for a nonzero ID not
       // already present, so the first object loaded with a given ID is the one kept.
       if (sr.Exists("StaticObjectID") && isStatic)
       {
         clCharacterEventType_ObjectID = sr.ReadInt64("StaticObjectID");
         if (clCharacterEventType_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(clCharacterEventType_ObjectID))
           ClassCreator.AllStaticObjects[clCharacterEventType_ObjectID] = this;
       }
       Name_TagID=sr.ReadInt64("Name");
       Text_TagID=sr.ReadInt64("Text");
     }
   }
   #endregion AutoGenSerializeDeserialize
   #region AutoGenHashClass
   /// <summary>
   /// Zero means no hash yet; the constructor normally fills it, and HashID refills it on first use
   /// for copies.
   /// </summary>
   int hashID = 0;
   public override int GetHashCode() { return HashID; }
   public int HashID {
     get {
       // Interlocked.Exchange makes the write itself atomic, and the value is then read back from
       // the field.
       if (hashID==0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
       return hashID;
     }
   }
   #endregion AutoGenHashClass
   private delegate void DReadclCharacterEventTypeField(GBufferReader br, clCharacterEventType obj);
   /// <summary>
   /// Filled once by the static constructor and shared by all instances; it maps both key forms of
   /// each field to the setter used by DeserializeFieldVersionSafe.
   /// </summary>
   private static Dictionary<string, DReadclCharacterEventTypeField> ReadField = null;
  }
}
