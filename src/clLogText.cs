/*
 * Holds an ID, a list of ability items and two text tag ids, a default one and a female one, and
 * converts the object to and from several storage formats. Text and FemaleText turn their tag ids
 * into strings through TagValues on every read, and GetTextID chooses between the two ids by
 * gender. The compact binary, version-safe binary, FSItem record (Save/Load) and class-script
 * (Serialize/Deserialize) formats all write list items the same way: null, a reference to a
 * registered static object, or a hash whose body is written only the first time it appears.
 * Because of this, an item shared by several slots is stored once and read back as one instance.
 * Version-safe reading goes through the static ReadField table, which the static constructor
 * fills.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
public class clLogText:BaseObject, ISerializeBin
{
      
    /// <summary>
    /// Static hook shared by all instances. Only the parameterless constructor calls it, so it also
    /// runs for objects made by DeserializeObject, DeserializeObjectVersionSafe and
    /// Deserialize(string), but not for copies made by the copy constructor or Clone.
    /// </summary>
    public static Action<clLogText> OnObjectCreated = null;

    /// <summary>
    /// Static object id that Static_ObjectID returns. In the shown code it is set only by
    /// Deserialize(ReadItem) when isStatic is true, and no binary writer stores it.
    /// </summary>
    public long clLogText_ObjectID;
    /// <summary>
    /// Maps field hash strings to reader delegates for the version-safe format. Each field is
    /// registered under two keys, the numeric-pair hash and the name/type hash, so
    /// DeserializeFieldVersionSafe can match a field by either one.
    /// </summary>
    static Dictionary<string, DReadclLogTextField> ReadField;
        public override string ToString()
        {

	return Text != null ? Text : "Text is null";
        }
        /// <summary>
        /// A null gender or Gender_Obj.Any gives Text_TagID. Female gives FemaleText_TagID, but
        /// only if the resolved FemaleText string is non-empty. For example, if FemaleText resolves
        /// to "" the method returns Text_TagID. Every other gender gets Text_TagID.
        /// </summary>
        public long GetTextID(clGender Gender = null)
        {
	if (Gender == null || Gender == Dictionary.Gender_Obj.Any) return Text_TagID;
	else if (Gender == Dictionary.Gender_Obj.Female) return string.IsNullOrEmpty(FemaleText) ? Text_TagID : FemaleText_TagID;

	return Text_TagID;
        }

        public override string EditorObjectName { get; set; }
/// <summary>
/// Статический идентификатор объекта (C# класса)
/// </summary>
public override long Static_ObjectID { get { return clLogText_ObjectID; } } 
        /// <summary>
        /// Runs once before first use and fills ReadField with one reader per field written by
        /// SerializeBinVersionSafe. Each reader takes the buffer positioned just after that field's
        /// header.
        /// </summary>
        static clLogText()
        {
            ReadField = new Dictionary<string, DReadclLogTextField>();
// The chained assignment stores the same lambda under both hash keys.
ReadField[Utils.GetHash(3567536618255688389, 8)] = ReadField[Utils.GetHash("ID", "long")] = (br,obj)=>obj.ID = br.ReadInt64(); // 31826FA7165422C5 (ID)
// Reads the list layout written by SerializeBinVersionSafe. A count of -1 means a null list. Each
// item starts with a marker: -1 for null, -2 followed by a static id, or a hash whose body follows
// only the first time it appears.
ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = delegate(GBufferReader br, clLogText obj)
{
int t = 0; int size=0;size = br.ReadInt32();
if (size == -1) obj.AbItems = null;
else
{
obj.AbItems = new List<clAbilityItem> ();
for(int i=0;i<size;i++)
{
    t = br.ReadInt32();
    if (t == -1) obj.AbItems.Add(null);
    else if (t == -2)
    {
        long uid = br.ReadInt64();
        // A zero or unregistered static id gives a null slot. No body follows a -2 marker, so the
        // next read is the next item's marker.
        if(uid!=0 && ClassCreator.StaticObjects.ContainsKey(uid))obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[uid]);
        else obj.AbItems.Add(null);
    }
    else if (br.ContainReadObject(t)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(t));
    else 
    {
            // If the class name does not create a clAbilityItem, null is added and the item's body
            // is skipped field by field, so following reads start after that body.
            clAbilityItem val = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (val != null)
            {
                // The item is registered under its hash before its body is read, so a later marker
                // with the same hash, even one inside this body, resolves to this instance.
                br.AddToReadObject(t, val);
                val.DeserializeBinVersionSafe(br);
            }
            else
            {
                // A skipped body has a field count, and then each field has two hash strings and
                // an absolute end position. Setting Position to that end position passes over the
                // field's data without knowing its type.
                int skipCount = br.ReadInt32();
                for (int k = 0; k < skipCount; k++) { br.ReadString(); br.ReadString(); br.Position = br.ReadInt32(); }
            }
            obj.AbItems.Add(val);
    }
}}}; // 1759FEC925AAF072 (AbItems)
// Only the tag id is stored. The string is resolved later by the Text property.
ReadField[Utils.GetHash(5749891963546025868, 8)] = ReadField[Utils.GetHash("Text", "long")] = (br,obj)=>obj.Text_TagID = br.ReadInt64(); // 4FCBB846D008BF8C (Text)
ReadField[Utils.GetHash(7973232685470787983, 8)] = ReadField[Utils.GetHash("FemaleText", "long")] = (br,obj)=>obj.FemaleText_TagID = br.ReadInt64(); // 6EA69CE22905298F (FemaleText)
        }
/// <summary>
/// Looks the string up in TagValues on every access. If OnGetTag_Text is set, it receives this
/// object and the looked-up string, and its result is returned instead.
/// </summary>
public string Text { 
    get {             
        if (OnGetTag_Text == null) return TagValues.GetValue(Text_TagID);
               else return OnGetTag_Text(this, TagValues.GetValue(Text_TagID));
            } 
}
public string FemaleText { 
    get {             
        if (OnGetTag_FemaleText == null) return TagValues.GetValue(FemaleText_TagID);
               else return OnGetTag_FemaleText(this, TagValues.GetValue(FemaleText_TagID));
            } 
}
/// <summary>
/// Per-instance override for Text. It is not copied by CopyFrom or the copy constructor and is not
/// serialized.
/// </summary>
public DOnGetTagValue<clLogText> OnGetTag_Text = null; // 4FCBB846D008BF8C ()
/// <summary>
/// Starts non-zero, so Save and CalcMaxSize include the Text record unless it is set to zero.
/// </summary>
public long Text_TagID = 5749891963546025868; // 4FCBB846D008BF8C (Text, Text)
public DOnGetTagValue<clLogText> OnGetTag_FemaleText = null; // 6EA69CE22905298F ()
public long FemaleText_TagID = 7973232685470787983; // 6EA69CE22905298F (FemaleText, FemaleText)
/// <summary>
/// Calls the static OnObjectCreated hook, if one is set, once the field initializers have run.
/// </summary>
public clLogText()
{
            if (OnObjectCreated != null)
                OnObjectCreated(this);
}

        /// <summary>
        /// Always passes false to the base, whatever goInDeep the caller gives, and adds nothing of
        /// its own.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clLogText()
{
}

  /// <summary>
  /// Copies only ID and the AbItems reference, so both objects share one list afterwards. The tag
  /// ids and hooks stay as they were.
  /// </summary>
  public void CopyFrom(clLogText obj)
  {
if (obj == null) return;
ID = obj.ID;
AbItems = obj.AbItems;
}

  /// <summary>
  /// Gives the copy a fresh ID from Uin.NewUIN instead of the source's ID. A null source leaves
  /// every field at its default.
  /// </summary>
  public clLogText(clLogText obj)
  {
if (obj == null) return;
ID = Uin.NewUIN;
if (obj.AbItems != null )
{
AbItems = new System.Collections.Generic.List<clAbilityItem>();
for(int ii234 = 0; ii234 < obj.AbItems.Count; ii234++)
{
     if( obj.AbItems[ii234] != null){
          // Items whose Static_ObjectID is a key in ClassCreator.StaticObjects are shared by
          // reference. Every other item is copied with the clAbilityItem copy constructor, and
          // null slots stay null.
          if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[ii234].Static_ObjectID ) )
    {
AbItems.Add( obj.AbItems[ii234] );} else
    {
        AbItems.Add(new clAbilityItem(obj.AbItems[ii234]));
    }
} else AbItems.Add(null);
} // END COPY LIST
}
else AbItems = null;
// The tag ids are copied, so the copy resolves to the same strings. The OnGetTag delegates are not
// copied.
Text_TagID = obj.Text_TagID;
FemaleText_TagID = obj.FemaleText_TagID;
} // End Constructor обьекта

 public override void Clear()
 {
base.Clear();
} // End Clear обьекта
/// <summary>
/// Same as the copy constructor, so the clone gets a new ID.
/// </summary>
public clLogText Clone()
{
return new clLogText(this);
}
public override void SerializeToBinFile(string fileName) { File.WriteAllBytes(fileName, SerializeBin()); }
public override void SerializeToBinFileZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }
/// <summary>
/// Output begins with the class name. DeserializeBin(byte[]) and DeserializeObject(byte[]) read and
/// discard that name before reading the fields.
/// </summary>
public override byte[] SerializeBin()
{
using (var bw = new GBufferWriter()) { SerializeBin(bw);  return bw.ToArray(); }
} // SerializeBin

public override byte[] SerializeBinZip() { using (var bw = new GBufferWriter()) { SerializeBin(bw); return Utils.CompressData(bw.ToArray()); } }

/// <summary>
/// Writes the compact layout, which has no field names: class name, ID, list, Text_TagID,
/// FemaleText_TagID. DeserializeBin(GBufferReader) reads the same fields in the same order, so the
/// two methods must change together.
/// </summary>
public override void SerializeBin(GBufferWriter bw)
{
bw.Write("clLogText"); // ClassName
bw.Write(ID );
// -1 keeps a null list apart from an empty one, which is written as count 0.
if (AbItems == null) bw.Write(-1);
else
{
bw.Write(AbItems.Count);
for (int ii234 = 0; ii234 < AbItems.Count; ii234++) 
{ 
     if (AbItems[ii234] == null) bw.Write(-1); else
    if (AbItems[ii234].Static_ObjectID != 0) 
    {
        // The -2 marker followed by the static id stores only a reference. On read, the item is
        // looked up in ClassCreator.StaticObjects.
        bw.Write(-2); 
        bw.Write(AbItems[ii234].Static_ObjectID ); 
    }
    else
    {
        // HashID is the identity key. The writer records which hashes it has already saved, so an
        // item in several slots gets its body once and later slots carry only the hash.
        int AbItems_hash234 = AbItems[ii234].HashID;
        bw.Write(AbItems_hash234);
        if (!bw.ContainSavedObject(AbItems_hash234))
        {
            bw.AddToSaveObject(AbItems_hash234);
        // The nested body begins with its own class name, which the reader passes to
        // ClassCreator.Create to build the item.
        AbItems[ii234].SerializeBin(bw);
        }
    }
} // END WRITE
} // END WRITE ArCLASS
// The tag ids come last, after the whole list including nested bodies.
bw.Write(Text_TagID );
bw.Write(FemaleText_TagID );
} // END SerializeBin

public override void SerializeToBinFileVersionSafe(string fileName) { File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
public override void SerializeToBinFileVersionSafeZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
public override byte[] SerializeBinVersionSafe()
{
    using (var bw = new GBufferWriter()) {
    SerializeBinVersionSafe(bw);
    return bw.ToArray();
    }
}
public override byte[] SerializeBinVersionSafeZip()
{
    using (var bw = new GBufferWriter()) {
    SerializeBinVersionSafe(bw);
    return Utils.CompressData(bw.ToArray());
    }
}

/// <summary>
/// Each field block has two hash strings, an int that ends up holding the block's end position, and
/// then the value. The reader can therefore skip a field it has no reader for.
/// </summary>
public override void SerializeBinVersionSafe(GBufferWriter bw)
{
int c_pos; int ret_pos;
bw.Write("clLogText"); // ClassName
// Must equal the number of field blocks written below. DeserializeBinVersionSafe loops exactly
// this many times.
bw.Write(4);  // Количество полей
bw.Write(Utils.GetHash(3567536618255688389, 8));			// +
bw.Write(Utils.GetHash("ID", "long"));			// ID
// Writes a placeholder at c_pos, because the end position is known only after the value is
// written.
c_pos = bw.Position;
bw.Write(c_pos); // Указатель на блок элемента
bw.Write(ID);
// Goes back and overwrites the placeholder with the absolute end offset, not a length, and then
// returns to the end. DeserializeFieldVersionSafe jumps to this offset when it skips a field.
ret_pos = bw.Position; bw.Position = c_pos;  // Записываем длину блока 
bw.Write(ret_pos); bw.Position = ret_pos;

bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));			// +
bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));			// AbItems
c_pos = bw.Position;
bw.Write(c_pos); // Указатель на блок List
if (AbItems == null) bw.Write(-1);
else
{
bw.Write(AbItems.Count);
for (int ii234 = 0; ii234 < AbItems.Count; ii234++) 
{ 
     if (AbItems[ii234] == null) bw.Write(-1); else
    if (AbItems[ii234].Static_ObjectID != 0) 
    {
        bw.Write(-2); 
        bw.Write(AbItems[ii234].Static_ObjectID ); 
    }
    else
    {
        int AbItems_hash234 = AbItems[ii234].HashID;
        bw.Write(AbItems_hash234);
        if (!bw.ContainSavedObject(AbItems_hash234))
        {
            bw.AddToSaveObject(AbItems_hash234);
        // Nested items use the version-safe layout too, which matches the AbItems reader in
        // ReadField.
        AbItems[ii234].SerializeBinVersionSafe(bw);
        }
    }
} // END WRITE
} // END WRITE ArCLASS
ret_pos = bw.Position; bw.Position = c_pos;  // Записываем длину блока 
bw.Write(ret_pos); bw.Position = ret_pos;

bw.Write(Utils.GetHash(5749891963546025868, 8));			// +
bw.Write(Utils.GetHash("Text", "long"));			// Text
c_pos = bw.Position;
bw.Write(c_pos); // Указатель на блок элемента
bw.Write(Text_TagID);
ret_pos = bw.Position; bw.Position = c_pos;  // Записываем длину блока 
bw.Write(ret_pos); bw.Position = ret_pos;

bw.Write(Utils.GetHash(7973232685470787983, 8));			// +
bw.Write(Utils.GetHash("FemaleText", "long"));			// FemaleText
c_pos = bw.Position;
bw.Write(c_pos); // Указатель на блок элемента
bw.Write(FemaleText_TagID);
ret_pos = bw.Position; bw.Position = c_pos;  // Записываем длину блока 
bw.Write(ret_pos); bw.Position = ret_pos;

} // END SerializeBin

/// <summary>
/// Does nothing if the file does not exist, so the object keeps its current values.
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
/// Discards the leading class name and then reads the compact fields.
/// </summary>
public override void DeserializeBin(byte[] data) { using (var br = new GBufferReader(data) ) { br.ReadString(); DeserializeBin(br); } }
public override void DeserializeBinZip(byte[] data)
{ var data_ = Utils.DecompressData(data); using (var br = new GBufferReader(data_)) { br.ReadString(); DeserializeBin(br); } } 

/// <summary>
/// Expects the position to be just after the class name. It reads ID, the list, and the two tag ids
/// in the exact order SerializeBin writes them.
/// </summary>
public override void DeserializeBin(GBufferReader br)
{
{
int aii234 = 0; int size234=0;
//---------Читаем простые переменные
ID = br.ReadInt64();
size234 = br.ReadInt32();
if (size234 == -1) AbItems=null;
else
{
AbItems = new System.Collections.Generic.List<clAbilityItem>();
for(int i=0;i<size234;i++)
{
    // Markers: -1 null, -2 static reference, otherwise a hash that is either already read or
    // followed by a class name and body.
    aii234 = br.ReadInt32();
    if (aii234 == -1) AbItems.Add(null);
    else if (aii234 == -2)
    {
        long uid = br.ReadInt64();
        if(uid!=0 && ClassCreator.StaticObjects.ContainsKey(uid))AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[uid]);
        else AbItems.Add(null);
    }
    else if (br.ContainReadObject(aii234)) AbItems.Add((clAbilityItem)br.GetReadObject(aii234));
    else
    {
            clAbilityItem val__219 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (val__219 != null)
            {
                // Registered before its body is read, so repeats of the same hash reuse this
                // instance.
                br.AddToReadObject(aii234, val__219);
                // Nested items are read in the compact format too, as SerializeBin writes them.
                val__219.DeserializeBin(br);
            }
            // If Create does not return a clAbilityItem, null is added and the item's body is not
            // read, so the reads that follow start inside that body.
            AbItems.Add(val__219);
    }
}
}
Text_TagID = br.ReadInt64();
FemaleText_TagID = br.ReadInt64();
}
}

public static clLogText DeserializeObject(byte[] data) { using (var br = new GBufferReader(data)) { br.ReadString(); return DeserializeObject(br); } ;} 
/// <summary>
/// Creates a new instance, which triggers OnObjectCreated, and fills it from a reader already past
/// the class name.
/// </summary>
public static clLogText DeserializeObject(GBufferReader br) { clLogText t1 = new clLogText(); t1.DeserializeBin(br); return t1; }
/// <summary>
/// Reads the field count and one field block per count. Any exception is logged through
/// Error.AddError and turned into a false return. Fields read before the failure keep their new
/// values.
/// </summary>
public override bool DeserializeBinVersionSafe(GBufferReader br)
{
bool ret = true;
try
{
int size123 = br.ReadInt32();
for (int inlcv = 0; inlcv < size123; inlcv++)
{
DeserializeFieldVersionSafe(br);
}
}
catch(Exception ex)
{ ret = false; Error.AddError(ex.Message,""); }
return ret;
} // Deserialize tag Bin

  /// <summary>
  /// If a reader is found, the position after the field is wherever that reader stopped.
  /// EndPosition is used only when neither hash matches.
  /// </summary>
  private void DeserializeFieldVersionSafe(GBufferReader br)
  {
string hashID = br.ReadString();
string hashName = br.ReadString();
int EndPosition = br.ReadInt32();

	// Tries the numeric-pair hash first and falls back to the name/type hash. Both hashes are
	// registered for each field in the static constructor.
	if( ReadField.ContainsKey(hashID) )
	{
ReadField[hashID](br, this);
	}
	else
           {
           Error.AddError("DeserializeBinVersionSafe: HashID " + "clLogText" + "."+ hashName +" not found. Try load by hashName...","");
           if(ReadField.ContainsKey(hashName))
               ReadField[hashName](br, this);
           else
           {
           Error.AddError("DeserializeBinVersionSafe: HashName " + "clLogText" + "."+ hashName +" not found. Goto next field.","");
           // Jumps past the unknown field's value so the next header can be read.
           br.Position = EndPosition;
           }
           }
  } // DeserializeField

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
/// Skips the class name, because DeserializeBinVersionSafe(GBufferReader) starts at the field
/// count.
/// </summary>
public override void DeserializeBinVersionSafe(byte[] data) { using (var br = new GBufferReader(data)) { br.ReadString(); DeserializeBinVersionSafe(br); } }
public override void DeserializeBinVersionSafeZip(byte[] data) { var data_ = Utils.DecompressData(data); using (var br = new GBufferReader(data_)) { br.ReadString(); DeserializeBinVersionSafe(br); }  }
public static clLogText DeserializeObjectVersionSafe(byte[] data) { using (var br = new GBufferReader(data)) { br.ReadString(); return DeserializeObjectVersionSafe(br); }  }

/// <summary>
/// Always returns the new instance, even if reading failed partway. Failures appear only through
/// Error.AddError.
/// </summary>
public static clLogText DeserializeObjectVersionSafe(GBufferReader br)
{ clLogText val = new clLogText();
    val.DeserializeBinVersionSafe(br);
    return val;
}


/// <summary>
/// Adds to the progress maximum one unit for each record Save writes. For example, an object with
/// non-zero ID, Text and FemaleText and a list holding one null and one static item counts 1 start
/// + 1 ID + 1 list open + 1 count + 1 + 1 items + 1 list end + 1 Text + 1 FemaleText + 1 stop = 10.
/// </summary>
public override void CalcMaxSize(ProgressCalc pc)
{
pc.MaxValue++; // Start
    //ID Not write if Zero
    if( ID != 0) pc.IncMax(1);
if (AbItems != null)
{
pc.IncMax(1);
pc.IncMax(1); //  Write Count
for (int ii234 = 0; ii234 < AbItems.Count; ii234++) 
{ 
    if (AbItems[ii234] == null) pc.IncMax(1); else
    if (AbItems[ii234].clAbilityItem_ObjectID != 0) 
    {
       pc.IncMax(1); 
    }
    else
    {
        // pc.ObjSet mirrors fs.ObjSet in Save. The first occurrence counts its full nested size,
        // and repeats count the single hash record.
        if (!pc.ObjSet.Contains(AbItems[ii234].GetHashCode()))
        {
            pc.ObjSet.Add(AbItems[ii234].GetHashCode());
            AbItems[ii234].CalcMaxSize(pc);
        }
        else  pc.IncMax(1);
    }
} // END WRITE
pc.IncMax(1); // END WRITE ArCLASS
}
    //Text Not write if Zero
    if( Text_TagID != 0) pc.IncMax(1);
    //FemaleText Not write if Zero
    if( FemaleText_TagID != 0) pc.IncMax(1);
pc.MaxValue++; // Stop
} // Save the CalcMaxSize


    /// <summary>
    /// Computes the progress maximum first, when a ProgressCalc is given. The records are then
    /// built in memory, and the file is written only after saving finishes.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
if (prg != null) CalcMaxSize(prg);
byte[] data_ = null;
using (FileStringSaver fs = new FileStringSaver(prg)) 
{
Save(fs, "clLogText", "71CBB82C8508BE98", ((uint)this.GetHashCode()).ToString(), "");
data_ = fs.ToArray();
}
File.WriteAllBytes(fileName, data_);
    }
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
if (prg != null) CalcMaxSize(prg);
       using(FileStringSaver fs = new FileStringSaver(fileName, prg)) Save(fs,"clLogText", "71CBB82C8508BE98", ((uint)this.GetHashCode()).ToString(), "");
    }

/// <summary>
/// Writes an 'O' open record, 'P' records for the non-zero scalars, the list block, and an 'E'
/// close record. Load reads these records back by FieldID.
/// </summary>
public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
{
if (objID != "") // Очень важный параметр. По нему можно отслеживать начало объекта. Если он не задан, то это начало класса!
{
	fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "71CBB82C8508BE98", FieldID = objID, KeyValue = key, Hash = objHash });
} else
{
	fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
}
            //ID Not write if Zero
            if( ID != 0) 
{// 31826FA7165422C5 Значимый тэг ID
	fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
} // Конец проверки значимости // ID


            if( AbItems != null )
            {
int AbItems_count = AbItems.Count;
// Opens the list with ListType "List", FieldType "Class" and a ClassID. Load checks these three
// values before it reads the items.
fs.Write(new FSItem('O') { Name="AbItems", FieldID= "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
// The count record comes first, because Load sizes the list from it before reading any item.
fs.Write(new FSItem('P') { Name="Count", FieldType = "Int", Value = AbItems_count.ToString()});
            for(int ii234 = 0; ii234 < AbItems_count; ii234++)
            {
                       if ( AbItems[ii234] != null) 
            {
                if (AbItems[ii234].clAbilityItem_ObjectID != 0)
                {
                                   // A static item is written as a 'P' record carrying only
                                   // StaticID.
                                   fs.Write(new FSItem('P') { Name="AbItems[" + ii234.ToString() +"]", StaticID = AbItems[ii234].clAbilityItem_ObjectID.ToString()});
                }
                else
                {
                // On its first occurrence the item's full 'O'…'E' block is nested here with an
                // empty objID. Repeats of the same item write a 'P' record with just the hash.
                if (!fs.ObjSet.Contains(AbItems[ii234].GetHashCode()))
                {
                    fs.ObjSet.Add(AbItems[ii234].GetHashCode());
                    AbItems[ii234].Save(fs, "AbItems[" + ii234.ToString() +"]", "", ((uint)AbItems[ii234].GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name="AbItems[" + ii234.ToString() +"]", Hash = ((uint)AbItems[ii234].GetHashCode()).ToString()});
                }
                }
            } else // Элемент равен Null
            {
                // A null slot is a 'P' record with no StaticID and no Hash, which Load turns back
                // into null.
                fs.Write(new FSItem('P') { Name="AbItems[" + ii234.ToString() +"]", Value="null"});
            }
        } // END WRITE LIST
fs.Write(new FSItem('E') { Name="AbItems", FieldID = "1759FEC925AAF072"});
} // ConO F "1759FEC925AAF072" AbItems

            //Text Not write if Zero
            if( Text_TagID != 0) 
{// 4FCBB846D008BF8C Значимый тэг Text
	fs.Write(new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "4FCBB846D008BF8C", Value = Text_TagID.ToString() });
} // Конец проверки значимости // Text

            //FemaleText Not write if Zero
            if( FemaleText_TagID != 0) 
{// 6EA69CE22905298F Значимый тэг FemaleText
	fs.Write(new FSItem('P') { Name = "FemaleText", FieldType = "Long", FieldID = "6EA69CE22905298F", Value = FemaleText_TagID.ToString() });
} // Конец проверки значимости // FemaleText

// The closing record ends this object's loop in Load.
fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
} // END SaveField

  /// <summary>
  /// Does nothing if the file is missing. Otherwise it loads from the whole file's bytes.
  /// </summary>
  public override void Load(string fileName, ProgressCalc prg = null)
  {
if (File.Exists(fileName))
{
byte[] data_ = File.ReadAllBytes(fileName);
using (FileStringLoader fs = new FileStringLoader(data_, prg)) 
{
Load(fs);
}
}
  }
  public override void LoadStr(string fileName, ProgressCalc prg = null)
  {
if (File.Exists(fileName))
{
using(FileStringLoader fs = new FileStringLoader(fileName, prg)) Load(fs);
}
  }
  /// <summary>
  /// Reads records until the end of the input or the first 'E' record, which closes this object.
  /// Records with an unhandled FieldID fall through the switch and are ignored.
  /// </summary>
  public override void Load(FileStringLoader sr)
  {
            int iOut;
            Int64 iOut64;
            UInt32 iOutU;
while(!sr.EndFile)
{
  FSItem fsi = sr.Read();
  if (fsi.Mode == 'E') return; // Конец класса - выходим
switch(fsi.FieldID)
{

case "31826FA7165422C5": //+
{ // ID
FSItem fsi_ID_31826FA7165422C5 = fsi;
// A "Long" record sets the field directly. Any other type is treated as a block and skipped up to
// the 'E' record with the same FieldID.
if (fsi.FieldType == "Long" && !(fsi_ID_31826FA7165422C5.Mode == 'E' && fsi_ID_31826FA7165422C5.FieldID == "31826FA7165422C5"))
{ ID = fsi_ID_31826FA7165422C5.AsLong();
continue; }
while (!(fsi_ID_31826FA7165422C5.Mode == 'E' && fsi_ID_31826FA7165422C5.FieldID == "31826FA7165422C5"))
{fsi_ID_31826FA7165422C5 = sr.Read();
if (sr.EndFile) break;  }
}
continue;
case "1759FEC925AAF072": //+
{ // AbItems
FSItem fsi_AbItems_1759FEC925AAF072 = fsi;
{
// The list is read only if the header matches what Save writes. Otherwise the loop below skips to
// the list's closing record.
if (fsi.ListType == "List" && (fsi.FieldType == "Class" && fsi.ClassID == "3B59FE6DC544EA69"))
{
fsi_AbItems_1759FEC925AAF072 = sr.Read();
int.TryParse(fsi_AbItems_1759FEC925AAF072.Value, out iOut);
// Creates Count null slots first, so slots left unfilled by an early break stay null.
AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[iOut]);
for (int ii234=0;ii234<iOut;ii234++)
{ // Чтение однго из вариантов ArrayOfClass
fsi_AbItems_1759FEC925AAF072 = sr.Read();
// Reaching the list's end record before Count items have been read stops filling.
if (fsi_AbItems_1759FEC925AAF072.Mode == 'E' && fsi_AbItems_1759FEC925AAF072.FieldID == "1759FEC925AAF072") break;
iOut64 = 0;
iOutU = 0;
clAbilityItem val234 = null;
// A StaticID that is non-zero and registered selects the static object, and the hash is not
// checked.
if (!string.IsNullOrEmpty(fsi_AbItems_1759FEC925AAF072.StaticID) && fsi_AbItems_1759FEC925AAF072.StaticID != "0") long.TryParse(fsi_AbItems_1759FEC925AAF072.StaticID, out iOut64);
if (iOut64 != 0 && ClassCreator.StaticObjects.ContainsKey(iOut64)) val234 = (clAbilityItem)ClassCreator.StaticObjects[iOut64];
else
{
// The hash is parsed as unsigned, matching the (uint) form Save writes. A hash already in
// sr.Objects reuses that instance.
if (!string.IsNullOrEmpty(fsi_AbItems_1759FEC925AAF072.Hash) && fsi_AbItems_1759FEC925AAF072.Hash != "0") uint.TryParse(fsi_AbItems_1759FEC925AAF072.Hash, out iOutU);
    if (iOutU != 0 && sr.Exists(iOutU)) val234 = (clAbilityItem)sr.Objects[iOutU];
    else
    {
    // Only a nested 'O' block creates an item. It is registered under its hash before loading, so
    // later hash-only records find it. A 'P' record left unmatched gives null.
    if (fsi_AbItems_1759FEC925AAF072.Mode != 'P') // если два подряд равно, то ищем по ID, если первый - класс
    {
        val234 = new clAbilityItem();
        if (iOutU != 0) sr.Objects[iOutU] = val234;
        val234.Load(sr);
    }
    }
}
AbItems[ii234] = val234;
} // For
} // List
if (fsi_AbItems_1759FEC925AAF072.Mode == 'E' && fsi_AbItems_1759FEC925AAF072.FieldID == "1759FEC925AAF072") break;
// Reads forward until the list's 'E' record, so the next loop pass starts after the list.
while (!(fsi_AbItems_1759FEC925AAF072.Mode == 'E' && fsi_AbItems_1759FEC925AAF072.FieldID == "1759FEC925AAF072"))
{fsi_AbItems_1759FEC925AAF072 = sr.Read();
if (sr.EndFile) break;  }
} } // ConCl F AbItems
continue;
case "4FCBB846D008BF8C": //+
{ // Text
FSItem fsi_Text_4FCBB846D008BF8C = fsi;
if (fsi.FieldType == "Long" && !(fsi_Text_4FCBB846D008BF8C.Mode == 'E' && fsi_Text_4FCBB846D008BF8C.FieldID == "4FCBB846D008BF8C"))
{ Text_TagID = fsi_Text_4FCBB846D008BF8C.AsLong();
continue; }
while (!(fsi_Text_4FCBB846D008BF8C.Mode == 'E' && fsi_Text_4FCBB846D008BF8C.FieldID == "4FCBB846D008BF8C"))
{fsi_Text_4FCBB846D008BF8C = sr.Read();
if (sr.EndFile) break;  }
}
continue;
case "6EA69CE22905298F": //+
{ // FemaleText
FSItem fsi_FemaleText_6EA69CE22905298F = fsi;
if (fsi.FieldType == "Long" && !(fsi_FemaleText_6EA69CE22905298F.Mode == 'E' && fsi_FemaleText_6EA69CE22905298F.FieldID == "6EA69CE22905298F"))
{ FemaleText_TagID = fsi_FemaleText_6EA69CE22905298F.AsLong();
continue; }
while (!(fsi_FemaleText_6EA69CE22905298F.Mode == 'E' && fsi_FemaleText_6EA69CE22905298F.FieldID == "6EA69CE22905298F"))
{fsi_FemaleText_6EA69CE22905298F = sr.Read();
if (sr.EndFile) break;  }
}
continue;

}
}
  } // LoadFromStringList


  /// <summary>
  /// Parses the mod text, applies the "clLogText" object if it has fields, and always frees the
  /// root object afterwards.
  /// </summary>
  public override void LoadMod(string data)
  {
using (GStringReader sr = new GStringReader(data))
{
if (sr.RootObject != null)
{
ReadItem sr_clLogText = sr.RootObject.ReadObject("clLogText");
try
{
if (sr_clLogText != null && sr_clLogText.Fields != null && sr_clLogText.Fields.Count > 0)
{
  LoadMod(sr_clLogText);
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
  } // LoadFromTextFile
  
  /// <summary>
  /// Changes only what the mod text names. ID, Text and FemaleText are set only if present, and
  /// list entries patch matching items or add new ones.
  /// </summary>
  public override void LoadMod(ReadItem sr)
  {
if (sr == null) return;
int iIndex = 0; long iObjectID = 0;
ReadItem sr__ = null;
ReadItem sr_ = null;
if (sr.Exists("ID"))
{ // ID
    this.ID = sr.ReadInt64("ID");
} // ID
// Mod entries are matched to existing items by static id and modified in place; a null AbItems
// or null slot is passed over.
sr_ = sr.ReadObject("AbItems");
if (sr_ != null)
{
foreach(var kvp_AbItems in sr_.Fields)
{
long iClassID_AbItems = 0;
// Entries without a non-zero StaticObjectID are ignored entirely.
if (kvp_AbItems.Value.Exists("StaticObjectID")) iClassID_AbItems = kvp_AbItems.Value.ReadInt64("StaticObjectID");
        if (iClassID_AbItems != 0)
        {
               clAbilityItem val234_ = null;
            if (AbItems != null) foreach (var lv in AbItems)
            {
                if (lv != null && lv.Static_ObjectID == iClassID_AbItems)
                {
                    val234_ = lv;
                    break;
                }
            }
        if (val234_ != null)
        {
            val234_.LoadMod(kvp_AbItems.Value);
        }
        else
        {
            // Попробуем создать новый
     if (sr.Exists("AbItems"))
            {
            // An unmatched entry becomes a new item. It is filled from the mod entry and appended,
            // creating the list if it was null.
            val234_ = new clAbilityItem();
            val234_.LoadMod(kvp_AbItems.Value);
            if (AbItems == null) AbItems = new List<clAbilityItem>();
            AbItems.Add(val234_);
            if (kvp_AbItems.Value.Exists("StaticObjectID"))
            {
                val234_.clAbilityItem_ObjectID = kvp_AbItems.Value.ReadInt64("StaticObjectID");
                // The new item is registered in both static registries under its id, so later
                // static lookups by that id find it.
                ClassCreator.StaticObjects[val234_.clAbilityItem_ObjectID] = val234_;
                ClassCreator.AllStaticObjects[val234_.clAbilityItem_ObjectID] = val234_;
            }
            }
        }
        }
}} // List "AbItems"
    if (sr.Exists("Text"))
    { // Text
        this.Text_TagID = sr.ReadInt64("Text");
    } // Text
    if (sr.Exists("FemaleText"))
    { // FemaleText
        this.FemaleText_TagID = sr.ReadInt64("FemaleText");
    } // FemaleText
  } // LoadFromClassScript

  /// <summary>
  /// Same parsing and cleanup as LoadMod(string), but applies InitMod instead.
  /// </summary>
  public override void InitMod(string data)
  {
using (GStringReader sr = new GStringReader(data))
{
if (sr.RootObject != null)
{
ReadItem sr_clLogText = sr.RootObject.ReadObject("clLogText");
try
{
if (sr_clLogText != null && sr_clLogText.Fields != null && sr_clLogText.Fields.Count > 0)
{
  InitMod(sr_clLogText);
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
  /// Only list items already present and matched by static id receive InitMod. No items are
  /// created, and ID and the tag ids are not touched.
  /// </summary>
  public override void InitMod(ReadItem sr)
  {
if (sr == null) return;
int iIndex = 0; long iObjectID = 0;
ReadItem sr__ = null;
ReadItem sr_ = null;
sr_ = sr.ReadObject("AbItems");
if (sr_ != null)
{
foreach(var kvp_AbItems in sr_.Fields)
{
long iClassID_AbItems = 0;
if (kvp_AbItems.Value.Exists("StaticObjectID")) iClassID_AbItems = kvp_AbItems.Value.ReadInt64("StaticObjectID");
        if (iClassID_AbItems != 0)
        {
               clAbilityItem val234_ = null;
            if (AbItems != null) foreach (var lv in AbItems)
            {
                if (lv != null && lv.Static_ObjectID == iClassID_AbItems)
                {
                    val234_ = lv;
                    break;
                }
            }
        if (val234_ != null)
        {
            val234_.InitMod(kvp_AbItems.Value);
        }
        }
}} // List "AbItems"
  } // LoadFromClassScript

  /// <summary>
  /// An empty tag name falls back to "clLogText".
  /// </summary>
  public override string Serialize(string tag_name)
  {
if (tag_name == "") tag_name = "clLogText";
using (GStringWriter sw = new GStringWriter())
{
Serialize(sw, tag_name);
return sw.ToString();
}
  } // SerializeToString
  public override void Serialize(GStringWriter sw, string tag_name)
  {
if (tag_name == "") tag_name = "clLogText";
if (sw == null) sw = new GStringWriter();

sw.WriteObject(tag_name);
// Writes ClassID as 0. Deserialize(string) fills the object only when this value reads back as 0.
sw.WriteField("ClassID", 0);
sw.WriteField("ID", ID);

if (AbItems != null )
{
sw.WriteObject("AbItems");
sw.WriteField("Count", AbItems.Count);
for (int ii234 = 0; ii234 < AbItems.Count; ii234++)
{
if (AbItems[ii234] != null)
{
if(AbItems[ii234].clAbilityItem_ObjectID != 0 )
{
// Static items are written as an ObjectID field only.
sw.WriteField("AbItems[" + ii234.ToString() + "].ObjectID", AbItems[ii234].clAbilityItem_ObjectID);
}
else
{
// Other items always get a Hash field, and their nested object is written only the first time that
// hash is seen. Deserialize uses the hash to reuse already-read instances.
sw.WriteField("AbItems[" + ii234.ToString() + "].Hash", AbItems[ii234].GetHashCode());
if (!sw.ObjSet.Contains(AbItems[ii234].GetHashCode()))
{
AbItems[ii234].Serialize(sw,"AbItems[" + ii234.ToString() + "]");
sw.ObjSet.Add(AbItems[ii234].GetHashCode());
}
}
} // END WRITE VALUE
} // END WRITE
sw.WriteEndObject("AbItems");
}
// Both tag ids are always written, zero or not, unlike Save.
sw.WriteField("Text", Text_TagID);
sw.WriteField("FemaleText", FemaleText_TagID);
sw.WriteEndObject(tag_name);
  } // SerializeToString

  /// <summary>
  /// Returns null if the root or the tag is missing or has no fields. If ClassID is non-zero, it
  /// returns a new object with no fields read.
  /// </summary>
  public static clLogText Deserialize(string data, string tag_name, bool isStatic = false)
  {
if (tag_name == "") tag_name = "clLogText";
using (GStringReader sr = new GStringReader(data))
{
// Загларушка для плохих файлов
if (sr.RootObject != null)
{
ReadItem readItem_clLogText = sr.RootObject.ReadObject(tag_name);
try
{
if (readItem_clLogText != null && readItem_clLogText.Fields != null && readItem_clLogText.Fields.Count > 0)
{
clLogText val_ = new clLogText(); long ObjID = readItem_clLogText.ReadInt64("ClassID");
if(ObjID==0)val_.Deserialize(readItem_clLogText, isStatic); 
return val_;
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
  } // DeserializeFromString
  /// <summary>
  /// Replaces AbItems with an empty list before anything is read. A null reader or a missing
  /// AbItems object therefore leaves an empty list rather than null.
  /// </summary>
  public override void Deserialize(ReadItem sr, bool isStatic = false)
  {
// ConCl1 F AbItems   -создали новый список
AbItems = new System.Collections.Generic.List<clAbilityItem>();
if (sr != null)
{
int iIndex = 0; long iObjectID = 0;
ReadItem ReadItem_List = null;
// The static id is read and registered in AllStaticObjects only when isStatic is true, and only if
// that id is not already taken.
if (sr.Exists("StaticObjectID") && isStatic) 
{ 
    clLogText_ObjectID = sr.ReadInt64("StaticObjectID"); 
    if (clLogText_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogText_ObjectID)) ClassCreator.AllStaticObjects[clLogText_ObjectID] = this; 
}
ID = sr.ReadInt64("ID"); 
ReadItem_List = sr.ReadObject("AbItems");
if (ReadItem_List != null)
{
int Count_=ReadItem_List.ReadInt32("Count"); 
 // Creates Count null slots. Slots with neither an ObjectID key nor a hash/object key stay null.
 AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[Count_]);
for (int ii234=0; ii234 < Count_; ii234++)
{
if (ReadItem_List.Exists("AbItems[" + ii234.ToString() + "].ObjectID"))
{
iObjectID=ReadItem_List.ReadInt64("AbItems[" + ii234.ToString() + "].ObjectID"); if (iObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(iObjectID)) AbItems[ii234] = (clAbilityItem)ClassCreator.StaticObjects[iObjectID];
} else if (ReadItem_List.Exists("AbItems[" + ii234.ToString() + "]") || ReadItem_List.Exists("AbItems[" + ii234.ToString() + "].Hash"))
{
// A hash already in the reader's Objects table reuses that instance. Otherwise a new item is read
// from the nested object and stored under the hash if the hash is non-zero.
iIndex = ReadItem_List.ReadInt32("AbItems[" + ii234.ToString() + "].Hash");
if (iIndex != 0 && ReadItem_List.StringReader.Exists(iIndex))
{
AbItems[ii234] = (clAbilityItem)ReadItem_List.StringReader.Objects[iIndex];
}
else
{
AbItems[ii234] = new clAbilityItem();
ReadItem ReadItem_clLogText = ReadItem_List.ReadObject("AbItems[" + ii234.ToString() + "]");
AbItems[ii234].Deserialize(ReadItem_clLogText, isStatic );
if (iIndex!=0) ReadItem_List.StringReader.Objects[iIndex] = AbItems[ii234];
}
}
}
}
Text_TagID = sr.ReadInt64("Text"); 
FemaleText_TagID = sr.ReadInt64("FemaleText"); 
}
  } // DeserializeFromClassScript

/// <summary>
/// Signature of the ReadField entries: each one reads one field's value from the buffer into the
/// given object.
/// </summary>
private delegate void DReadclLogTextField(GBufferReader br, clLogText obj);

} // End class clLogText
}
