/*
 * Holds one hex cell's state: a visibility value, a coordinate, and references to a Biome and a
 * Location. It converts that state to and from four formats: plain binary, version-safe binary
 * with keyed and skippable fields, a text item stream (FileStringSaver/FileStringLoader), and a
 * tagged string format (GStringWriter/GStringReader), plus mod overlays that patch an existing
 * instance. In each format a Biome or Location with a nonzero static ID is stored only as that ID
 * and resolved on load from ClassCreator's static tables. Other shared objects are stored in full
 * the first time and as a hash key afterwards, and the reader maps that key back to the same
 * instance. Every reader must consume exactly what its matching writer produced, in the same
 * order, and static objects must already be registered before loading.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

namespace LogicEngine
{
    #region Классы
    /// <summary>
    /// Класс для хранения данных из HexCoord
    /// </summary>
    public class CoordData: ISerializeBin
    {
        #region Статические Статические поля
        /// <summary>
        /// Maps a field key to the delegate that reads that field in the version-safe format. Each
        /// field is registered under two keys, the hash of two constants and the hash of its name
        /// and type strings. These are the two key strings written per field, so
        /// DeserializeFieldVersionSafe can match on either one.
        /// </summary>
        static Dictionary<string, DReadCoordDataField> ReadField = new Dictionary<string, DReadCoordDataField>();
        #endregion Статические Статические поля

        #region Fields
        /// <summary>
        /// Only the parameterless constructor raises this, and it does so for every instance built
        /// through it, including those created by DeserializeObject and
        /// DeserializeObjectVersionSafe. The copy constructor does not raise it.
        /// </summary>
        public static Action<CoordData> OnObjectCreated = null;
        #region Статические Поля в событии создания нового типа
        public CoordData PrototypeObject = null;
        public string EditorObjectName { get; set; }
        /// <summary>
        /// Static ID of this instance. Deserialize sets it when isStatic is true and registers the
        /// instance in ClassCreator.AllStaticObjects under it.
        /// </summary>
        public long CoordData_ObjectID = 0;
        public long Static_ObjectID { get{return CoordData_ObjectID; } }
        #endregion Статические Поля в событии создания нового типа
        public eVisibility Visibility;
        public HexCoord Coord;
        public Biome Biome = null;
        public Location Location = null;
        /// <summary>
        /// Fills ReadField once per process. Each delegate reads exactly the bytes the matching
        /// block in SerializeBinVersionSafe writes.
        /// </summary>
        static CoordData()
        {
            // Visibility is stored as its Int32 value and cast back without a range check.
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(6276551201400604944L, 4882531350087627612L)]=delegate(GBufferReader br, CoordData obj){obj.Visibility = (eVisibility)br.ReadInt32();};
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(3971455722235206079L, 3394243165619188936L)] = delegate (GBufferReader br, CoordData obj) { obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);};
            // The leading Int32 selects the case: -1 means null; -2 means an Int64 static ID
            // follows, looked up in ClassCreator.StaticObjects (null when it is 0 or unknown); a
            // hash this reader has already seen reuses that instance; any other value is followed
            // by a class name and the full object body.
            ReadField[Utils.GetHash("Biome", "Biome")] = ReadField[Utils.GetHash(512691275942959994L, 3106764442751569491L)] = delegate (GBufferReader br, CoordData obj) { int liter = 0;
                liter = br.ReadInt32();
                if (liter == -1) obj.Biome= null;
                else if (liter == -2)
                { //Read Static Prototype
                long static_index = br.ReadInt64();
                    if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
                        obj.Biome= (Biome)ClassCreator.StaticObjects[static_index];
                    else
                        obj.Biome=null;
                }
                else if (br.ContainReadObject(liter))
                    obj.Biome= (Biome)br.GetReadObject(liter);
                else
                {
                    // ClassCreator.Create builds the instance from the stored class name. The `as`
                    // cast leaves Biome null when the name does not produce a Biome.
                    obj.Biome= ClassCreator.Create(br.ReadString()) as Biome;
                    if (obj.Biome != null)
                    {
                        // The object is registered under its hash before its body is read, so a
                        // reference back to it from inside its own body resolves to this instance
                        // instead of creating another.
                        br.AddToReadObject(liter, obj.Biome);
                        obj.Biome.DeserializeBinVersionSafe(br);
                    }
                }

            };
            // Uses the same reference scheme as Biome. Because the class name comes from the
            // stream, the result can be any type that ClassCreator creates and that casts to
            // Location.
            ReadField[Utils.GetHash("Location", "Location")] = ReadField[Utils.GetHash(6565529211753569878L, 5989012621167745089L)] = delegate (GBufferReader br, CoordData obj) { int liter = 0;
                liter = br.ReadInt32();
                if (liter == -1) obj.Location= null;
                else if (liter == -2)
                { //Read Static Prototype
                long static_index = br.ReadInt64();
                    if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
                        obj.Location= (Location)ClassCreator.StaticObjects[static_index];
                    else
                        obj.Location=null;
                }
                else if (br.ContainReadObject(liter))
                    obj.Location= (Location)br.GetReadObject(liter);
                else
                {
                    obj.Location= ClassCreator.Create(br.ReadString()) as Location;
                    if (obj.Location != null)
                    {
                        br.AddToReadObject(liter, obj.Location);
                        obj.Location.DeserializeBinVersionSafe(br);
                    }
                }

            };
        }

        #region Не Статические Статические поля        
        // Идентификатор объекта
        int hashID = 0;
        #endregion Не Статические Статические поля
        #endregion Fields

        #region Конструкторы и деструкторы
        /// <summary>
        /// Takes a fresh ID from ClassCreator.NewHash, then raises OnObjectCreated with the new
        /// instance.
        /// </summary>
        public CoordData()
        {
            hashID = ClassCreator.NewHash;
            if(OnObjectCreated != null)
                OnObjectCreated(this);
        }
        #region public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        /// <summary>
        /// Both field-list hooks add nothing here. Subclasses can override them.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
        #endregion public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        #region public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        #endregion public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        ~CoordData()
        {
        }
        #region public void CopyFrom(CoordData obj)
        /// <summary>
        /// Shallow copy: Biome and Location end up as the same instances the source holds. A null
        /// source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(CoordData obj)
        {
            if (obj == null)
                return;
            Visibility = obj.Visibility;
            this.Coord = obj.Coord;
            this.Biome = obj.Biome;
            this.Location = obj.Location;
        }
        #endregion public void CopyFrom(CoordData obj)
        #region public CoordData(CoordData obj)
        /// <summary>
        /// Unlike CopyFrom, this gives the copy its own Biome and Location through their copy
        /// constructors, except when the source's Static_ObjectID is a key in
        /// ClassCreator.StaticObjects. In that case the registered instance stays shared. hashID is
        /// not set here, so HashID assigns one on first use.
        /// </summary>
        public CoordData(CoordData obj)
        {
            // With a null source the object keeps default values and a zero hashID.
            if (obj == null)
                return;
            Visibility = obj.Visibility;
            this.Coord = obj.Coord;
            if (obj.Biome != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Biome.Static_ObjectID))
                {
                    this.Biome = obj.Biome;
                }
                else
                {
                    this.Biome = new Biome(obj.Biome);
                }
            }
            else this.Biome = null;
            if (obj.Location != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                {
                    this.Location = obj.Location;
                }
                else
                {
                    this.Location = new Location(obj.Location);
                }
            }
            else this.Location = null;
        }
        #endregion public CoordData(CoordData obj)
        #endregion Конструкторы и деструкторы

        #region Статические Методы
        /// <summary>
        /// Returns HashID, so the ObjSet checks in Save, CalcMaxSize and Serialize use the same key
        /// that SerializeBin writes as the reference hash.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Lazily assigns an ID when hashID is still 0, as after the copy constructor. The ID is
        /// then stable for the life of the object.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
        /// <summary>
        /// Делегат для функции чтения
        /// </summary>
        delegate void DReadCoordDataField(GBufferReader br, CoordData obj);
        #endregion Статические Методы

        #region Не Статические Методы
        #region Работа с базовыми объектами
        #region public void Clear()
        /// <summary>
        /// Resets Visibility to Hidden and clears Coord, Biome and Location in place. A shared
        /// Biome or Location is therefore cleared for every holder too.
        /// </summary>
        public void Clear()
        {
            Visibility=eVisibility.Hidden;
            this.Coord.Clear();
            this.Biome.Clear();
            this.Location.Clear();
        }
        #endregion public void Clear()
        #region public CoordData Clone()
        /// <summary>
        /// Delegates to the copy constructor, so static Biome and Location instances stay shared
        /// and the others are copied.
        /// </summary>
        public CoordData Clone()
        {
            return new CoordData(this);
        }
        #endregion public CoordData Clone()
        #endregion Работа с базовыми объектами

        #region Работа с бинарными файлами
        #region Сохранение не версионно безопасное
        #region public void SerializeToBinFile(string fileName)
        public void SerializeToBinFile(string fileName)
        {
            // Writes the plain binary form, including the leading class name, straight to the
            // file.
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        #endregion public void SerializeToBinFile(string fileName)
        #region public void SerializeToBinFileZip(string fileName)
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        #endregion public void SerializeToBinFileZip(string fileName)
        #region public byte[] SerializeBin()
        /// <summary>
        /// Each call uses a fresh GBufferWriter, so the saved-object set starts empty and every
        /// shared object is written in full once per call.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        #endregion public byte[] SerializeBin()
        #region public byte[] SerializeBinZip()
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        #endregion public byte[] SerializeBinZip()

        #region public void SerializeBin(GBufferWriter bw)		
        /// <summary>
        /// Layout: the class name, Int32 Visibility, Coord's own binary form, then one reference
        /// record each for Biome and Location. Field keys are not written, so DeserializeBin must
        /// read the same sequence.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // The wrappers DeserializeBin(byte[]) and DeserializeObject(byte[]) read and discard
            // this name. When this object is nested, the reading side passes it to
            // ClassCreator.Create instead.
            bw.Write("CoordData");
//Start Binary Serializing

            bw.Write((int)this.Visibility);
this.Coord.SerializeBin(bw);
            #region Biome
// Reference record: -1 for null, -2 followed by the Int64 static ID, or the Int32 HashID followed
// by the body only on its first occurrence in this writer. Example: two cells that share one
// non-static Biome and are written to the same writer give the hash and body the first time and
// only the hash the second time.
if (this.Biome == null)
                bw.Write(-1);
            else if (this.Biome.Static_ObjectID != 0)
            { //Save Static Prototype
                bw.Write(-2);
                bw.Write(this.Biome.Static_ObjectID);
            }
            else
            {
                int liter = this.Biome.HashID;
                bw.Write(liter);                
                if (!bw.ContainSavedObject(liter))
                {
                    // The hash is marked as saved before the body is written, so a reference back
                    // to this object during the body writes only the hash instead of recursing.
                    bw.AddToSaveObject(liter);
                    this.Biome.SerializeBin(bw);
                }
            }
            #endregion Biome

            #region Location
// Same reference record as for Biome.
if (this.Location == null)
                bw.Write(-1);
            else if (this.Location.Static_ObjectID != 0)
            { //Save Static Prototype
                bw.Write(-2);
                bw.Write(this.Location.Static_ObjectID);
            }
            else
            {
                int liter = this.Location.HashID;
                bw.Write(liter);                
                if (!bw.ContainSavedObject(liter))
                {
                    bw.AddToSaveObject(liter);
                    this.Location.SerializeBin(bw);
                }
            }
            #endregion Location
        }
        #endregion public void SerializeBin(GBufferWriter bw)
        #endregion Сохранение не версионно безопасное

        #region Сохранение версионно безопасное
        #region public void SerializeToBinFileVersionSafe(string fileName)
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        #endregion public void SerializeToBinFileVersionSafe(string fileName)
        #region public void SerializeToBinFileVersionSafeZip(string fileName)
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        #endregion public void SerializeToBinFileVersionSafeZip(string fileName)
        #region public byte[] SerializeBinVersionSafe()
        /// <summary>
        /// Uses a fresh writer, so shared objects are tracked only within this call.
        /// </summary>
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        #endregion public byte[] SerializeBinVersionSafe()
        #region public byte[] SerializeBinVersionSafeZip()
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        #endregion public byte[] SerializeBinVersionSafeZip()


        #region public void SerializeBinVersionSafe(GBufferWriter bw)
        /// <summary>
        /// Layout: the class name, a field count, then one block per field. Each block holds two
        /// key strings, an Int32 slot, and the field's data. After the data is written, the writer
        /// seeks back and fills the slot with the position where the block ends, then returns to
        /// the end. Example: if the slot sits at 40 and Visibility fills 44–47, the value 48 is
        /// written at 40, and a reader that does not know the field jumps to 48.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("CoordData");
//Start Binary Serializing
bw.Write((int)4);
// The count written just before this line must equal the number of blocks that follow, four here.
// The first key is the long-pair hash and the second is the name/type hash; the reader looks them
// up in that order.
bw.Write(Utils.GetHash(6276551201400604944L, 4882531350087627612L));
bw.Write(Utils.GetHash("Visibility", "eVisibility"));
// Remembers where the slot is. The value written into it is only a placeholder until the patch
// below.
int checkPos = bw.Position;
bw.Write(checkPos);

            bw.Write((int)this.Visibility);
// Patches the slot with the block's end position, then moves the writer back to the end before the
// next field.
int checkPos2 = bw.Position;
bw.Position = checkPos;
bw.Write(checkPos2);
bw.Position = checkPos2;
bw.Write(Utils.GetHash(3971455722235206079L, 3394243165619188936L));
bw.Write(Utils.GetHash("Coord", "HexCoord"));
checkPos = bw.Position;
bw.Write(checkPos);

// Coord's version-safe data is nested inside this block, so the end position written below also
// covers its bytes.
this.Coord.SerializeBinVersionSafe(bw);
checkPos2 = bw.Position;
bw.Position = checkPos;
bw.Write(checkPos2);
bw.Position = checkPos2;
bw.Write(Utils.GetHash(512691275942959994L, 3106764442751569491L));
bw.Write(Utils.GetHash("Biome", "Biome"));
checkPos = bw.Position;
bw.Write(checkPos);

            #region Biome
// Same reference record as in SerializeBin, except that a nested body is written in its own
// version-safe form.
if (this.Biome == null)
                bw.Write(-1);
            else if (this.Biome.Static_ObjectID != 0)
            { //Save Static Prototype
                bw.Write(-2);
                bw.Write(this.Biome.Static_ObjectID);
            }
            else
            {
                int liter = this.Biome.HashID;
                bw.Write(liter);                
                if (!bw.ContainSavedObject(liter))
                {
                    bw.AddToSaveObject(liter);
                    this.Biome.SerializeBinVersionSafe(bw);
                }
            }
            #endregion Biome

            // The end position includes any nested Biome body, so skipping this block also skips
            // everything that Biome wrote.
            checkPos2 = bw.Position;
bw.Position = checkPos;
bw.Write(checkPos2);
bw.Position = checkPos2;
bw.Write(Utils.GetHash(6565529211753569878L, 5989012621167745089L));
bw.Write(Utils.GetHash("Location", "Location"));
checkPos = bw.Position;
bw.Write(checkPos);

            #region Location
if (this.Location == null)
                bw.Write(-1);
            else if (this.Location.Static_ObjectID != 0)
            { //Save Static Prototype
                bw.Write(-2);
                bw.Write(this.Location.Static_ObjectID);
            }
            else
            {
                int liter = this.Location.HashID;
                bw.Write(liter);                
                if (!bw.ContainSavedObject(liter))
                {
                    bw.AddToSaveObject(liter);
                    this.Location.SerializeBinVersionSafe(bw);
                }
            }
            #endregion Location

            // The last block is patched the same way. No end marker follows, so the reader relies
            // on the field count.
            checkPos2 = bw.Position;
bw.Position = checkPos;
bw.Write(checkPos2);
bw.Position = checkPos2;
        }
        #endregion public void SerializeBinVersionSafe(GBufferWriter bw)
        #endregion Сохранение версионно безопасное    

        #region Загрузка нормальное сохранение
        #region public void DeserializeFromBinFile(string fileName)
        /// <summary>
        /// A missing file is ignored and leaves this object unchanged.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName)) { DeserializeBin(File.ReadAllBytes(fileName)); }
        }
        #endregion public void DeserializeFromBinFile(string fileName)
        #region public void DeserializeFromBinFileZip(string fileName)
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName)) { DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); }
        }
        #endregion public void DeserializeFromBinFileZip(string fileName)
        #region public void DeserializeBin(byte[] data)
        /// <summary>
        /// Skips the class name that SerializeBin wrote before reading the fields.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        #endregion public void DeserializeBin(byte[] data)
        #region public void DeserializeBinZip(byte[] data)
        public void DeserializeBinZip(byte[] data)
        {
            byte[] decompressData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decompressData))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        #endregion public void DeserializeBinZip(byte[] data)
        #region public void DeserializeBin(GBufferReader br)		
        /// <summary>
        /// Reads in exactly the order SerializeBin writes, with no keys or sizes. Any change to
        /// that order or set of fields makes older data unreadable.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int liter = 0;
            Visibility = (eVisibility)br.ReadInt32();
// HexCoord.DeserializeObject matches Coord.SerializeBin in the plain writer.
Coord=HexCoord.DeserializeObject(br);
            #region Biome
// Same record cases as the writer: -1 null, -2 static ID, known hash, or a new object with its
// class name and body.
liter = br.ReadInt32();
                if (liter == -1) this.Biome= null;
                else if (liter == -2)
                { //Read Static Prototype
                long static_index = br.ReadInt64();
                    if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
                        this.Biome= (Biome)ClassCreator.StaticObjects[static_index];
                    else
                        this.Biome=null;
                }
                else if (br.ContainReadObject(liter))
                    this.Biome= (Biome)br.GetReadObject(liter);
                else
                {
                    // The body is read with the plain DeserializeBin to match the plain
                    // SerializeBin on the writing side.
                    this.Biome= ClassCreator.Create(br.ReadString()) as Biome;
                    if (this.Biome != null)
                    {
                        // Registered before reading the body, so references back to this Biome
                        // resolve to it.
                        br.AddToReadObject(liter, this.Biome);
                        this.Biome.DeserializeBin(br);
                    }
                }
            #endregion Biome

            #region Location
// Location uses the same cases as Biome.
liter = br.ReadInt32();
                if (liter == -1) this.Location= null;
                else if (liter == -2)
                { //Read Static Prototype
                long static_index = br.ReadInt64();
                    if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
                        this.Location= (Location)ClassCreator.StaticObjects[static_index];
                    else
                        this.Location=null;
                }
                else if (br.ContainReadObject(liter))
                    this.Location= (Location)br.GetReadObject(liter);
                else
                {
                    this.Location= ClassCreator.Create(br.ReadString()) as Location;
                    if (this.Location != null)
                    {
                        br.AddToReadObject(liter, this.Location);
                        this.Location.DeserializeBin(br);
                    }
                }
            #endregion Location
        }
        #endregion public void DeserializeBin(GBufferReader br)
        #region public static CoordData DeserializeObject(byte[] data)
        /// <summary>
        /// Skips the leading class name, then builds a new instance from the rest.
        /// </summary>
        public static CoordData DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return CoordData.DeserializeObject(br);
            }
        }
        #endregion public static CoordData DeserializeObject(byte[] data)
        #region public static CoordData DeserializeObject(GBufferReader br)
        /// <summary>
        /// The new instance gets a fresh hash and raises OnObjectCreated before its fields are
        /// filled.
        /// </summary>
        public static CoordData DeserializeObject(GBufferReader br)
        {
            CoordData obj = new CoordData();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion public static CoordData DeserializeObject(GBufferReader br)
        #endregion Загрузка нормальное сохранение

        #region Загрузка версионно безопасное
        #region public bool DeserializeBinVersionSafe(GBufferReader br)
        /// <summary>
        /// Reads the field count, then that many blocks. Fields missing from the stream keep their
        /// current values. An exception stops reading, is logged through Error.AddError, and makes
        /// the result false. Fields already read stay assigned.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int fieldcount = br.ReadInt32();
                for (int i = 0; i < fieldcount; i++)
                {
                    this.DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result=false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }
        #endregion public bool DeserializeBinVersionSafe(GBufferReader br)
        #region private void DeserializeFieldVersionSafe(GBufferReader br)
        /// <summary>
        /// Reads both keys and the block's end position. It tries the first key, then the second,
        /// so a field can still load when only one key matches this build. When neither matches, it
        /// jumps to the end position. A matched delegate does not use that position, so it must
        /// consume exactly the field's bytes.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string HashName = br.ReadString();
            string Name = br.ReadString();
            int position = br.ReadInt32();
            if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID CoordData." + Name + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(Name)) ReadField[Name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName CoordData." + Name + " not found. Goto next field.", "");
                    br.Position = position;
                }
            }
        }
        #endregion private void DeserializeFieldVersionSafe(GBufferReader br)
        #region public void DeserializeFromBinFileVersionSafeZip(string fileName)
        /// <summary>
        /// Decompresses the file and reads it in version-safe form. A missing file is ignored.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName)) { DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); }
        }
        #endregion public void DeserializeFromBinFileVersionSafeZip(string fileName)
        #region public void DeserializeFromBinFileVersionSafe(string fileName)
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName)) { DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); }
        }
        #endregion public void DeserializeFromBinFileVersionSafe(string fileName)
        #region public void DeserializeBinVersionSafe(byte[] data)
        /// <summary>
        /// Skips the class name written by SerializeBinVersionSafe. The bool result of the inner
        /// call is not passed on.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        #endregion public void DeserializeBinVersionSafe(byte[] data)
        #region public void DeserializeBinVersionSafeZip(byte[] data)
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] decompressData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decompressData))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        #endregion public void DeserializeBinVersionSafeZip(byte[] data)
        #region public static CoordData DeserializeObjectVersionSafe(byte[] data)
        /// <summary>
        /// Skips the leading class name, then builds a new instance from the rest.
        /// </summary>
        public static CoordData DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return CoordData.DeserializeObjectVersionSafe(br);
            }
        }
        #endregion public static CoordData DeserializeObjectVersionSafe(byte[] data)
        #region public static CoordData DeserializeObjectVersionSafe(GBufferReader br)
        /// <summary>
        /// Returns the instance even when reading stopped on an error. Only the log records the
        /// failure.
        /// </summary>
        public static CoordData DeserializeObjectVersionSafe(GBufferReader br)
        {
            CoordData obj = new CoordData();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion public static CoordData DeserializeObjectVersionSafe(GBufferReader br)
        #endregion Загрузка версионно безопасное
        #region Старая и медленная версия сохранки
        /// <summary>
        /// Sizes a progress bar for Save by following the same branches Save takes. It counts one
        /// step at the start and one at the end, one when Visibility is not Hidden, Coord's own
        /// steps, and for each reference either a single step (static or already visited) or a full
        /// recursion the first time. Example: Visibility not Hidden, a static Biome and a null
        /// Location count 1 + 1 + Coord + 1 + 1.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
if(this.Visibility!=eVisibility.Hidden) pc.IncMax();
this.Coord.CalcMaxSize(pc);
if (this.Biome!=null)
{
if(this.Biome.Biome_ObjectID!=0)
{
 pc.IncMax();
}
else
{
// pc.ObjSet keeps a shared Biome from being counted twice, just as fs.ObjSet keeps Save from
// writing it twice.
if (!pc.ObjSet.Contains(this.Biome.GetHashCode()))
{
pc.ObjSet.Add(this.Biome.GetHashCode());
this.Biome.CalcMaxSize(pc);
}
else pc.IncMax();
}
}
if (this.Location!=null)
{
if(this.Location.Location_ObjectID!=0)
{
 pc.IncMax();
}
else
{
if (!pc.ObjSet.Contains(this.Location.GetHashCode()))
{
pc.ObjSet.Add(this.Location.GetHashCode());
this.Location.CalcMaxSize(pc);
}
else pc.IncMax();
}
}
            pc.MaxValue++;
        }
        /// <summary>
        /// Computes the progress maximum before writing, fills an in-memory FileStringSaver, then
        /// writes the bytes to the file in one call.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The text format keys objects by GetHashCode cast to uint, which is the HashID.
                this.Save(fs, "CoordData", "5F1AC468F106C215", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Here the FileStringSaver is given the file name, and the data is written when it is
        /// disposed.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {

            if (prg != null) this.CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "CoordData", "5F1AC468F106C215", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' opening item, 'P' items for properties, nested objects in full, and a
        /// closing 'E' item carrying objID as its FieldID. Load stops at that 'E'. When objID is
        /// empty, the opening item carries only the name, key and hash.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5F1AC468F106C215", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // A Hidden Visibility is not written, so loading this data keeps whatever Visibility
            // the target already had.
            if (this.Visibility != eVisibility.Hidden) fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "571ACA102608C910", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
// Coord is always written as a nested object, keyed by its own hash.
this.Coord.Save(fs, "Coord", "371D71F00D0599BF",((uint)Coord.GetHashCode()).ToString());
if(this.Biome!=null)
{
// A static Biome becomes one 'P' item carrying only its static ID.
if (this.Biome.Biome_ObjectID != 0)
{
fs.Write(new FSItem('P') { Name = "Biome", ClassID="2B1D71CCE3058E53", FieldType = "Class", FieldID = "071D71FFC6059B7A", StaticID = this.Biome.Biome_ObjectID.ToString() });
}
else
{
// On the first occurrence the full Biome is written under its hash. Later occurrences become a 'P'
// item with only that hash. The hash is added before the nested Save, so a reference back to this
// Biome from inside it writes only the hash.
if (!fs.ObjSet.Contains(this.Biome.GetHashCode()))
{
fs.ObjSet.Add(this.Biome.GetHashCode());
this.Biome.Save(fs, "Biome", "071D71FFC6059B7A", ((uint)this.Biome.GetHashCode()).ToString());
}
else fs.Write(new FSItem('P') { Name = "Biome", Hash = ((uint)this.Biome.GetHashCode()).ToString(), ClassID="2B1D71CCE3058E53", FieldType = "Class", FieldID = "071D71FFC6059B7A" });
}
}
if(this.Location!=null)
{
if (this.Location.Location_ObjectID != 0)
{
fs.Write(new FSItem('P') { Name = "Location", ClassID="531D3F3F7008D841", FieldType = "Class", FieldID = "5B1D72084D059E56", StaticID = this.Location.Location_ObjectID.ToString() });
}
else
{
// Same sharing rule as Biome, using this saver's ObjSet.
if (!fs.ObjSet.Contains(this.Location.GetHashCode()))
{
fs.ObjSet.Add(this.Location.GetHashCode());
this.Location.Save(fs, "Location", "5B1D72084D059E56", ((uint)this.Location.GetHashCode()).ToString());
}
else fs.Write(new FSItem('P') { Name = "Location", Hash = ((uint)this.Location.GetHashCode()).ToString(), ClassID="531D3F3F7008D841", FieldType = "Class", FieldID = "5B1D72084D059E56" });
}
}
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }

        
        /// <summary>
        /// A missing file is ignored. Otherwise the whole file is read into memory and parsed from
        /// the first item.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                   this.Load(fs);
                }
            }
        }
        /// <summary>
        /// The FileStringLoader reads from the file itself.
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                   this.Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until the 'E' that closes this object or the end of the file, and dispatches
        /// on FieldID. Unknown FieldIDs fall through the switch, so extra items are skipped one at
        /// a time.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();

                if (fsi.Mode == 'E') return;

                switch (fsi.FieldID)
                {
case "571ACA102608C910":
// Accepted only when both the type and the class ID match. An empty or unparsable value leaves
// Hidden.
if (fsi.FieldType == "Enum" && fsi.ClassID == "43C23C64E6AE735C")
{
    if (fsi.Mode != 'E')
    {
      eVisibility liter = eVisibility.Hidden;
      if (!String.IsNullOrEmpty(fsi.Value))
        Enum.TryParse<eVisibility>(fsi.Value, out liter);
      Visibility = liter;
    }
}
else
{
// On a type or class mismatch, reads and discards items up to the 'E' with this field's ID, so the
// nested content is not mistaken for this object's fields.
if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "571ACA102608C910"))
   do {fsi = sr.Read();} while ((fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "571ACA102608C910")) && !sr.EndFile);
}
                        break;
case "371D71F00D0599BF":
// The HexCoord constructor consumes the nested items up to Coord's own closing item.
if (fsi.FieldType == "Class" && fsi.ClassID == "2F1AC62CF80774C8")
{
    if (fsi.Mode != 'E')
      Coord = new HexCoord(sr);
}
else
{
if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "371D71F00D0599BF"))
   do {fsi = sr.Read();} while ((fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "371D71F00D0599BF")) && !sr.EndFile);
}
                        break;
case "071D71FFC6059B7A":
// Resolution order: a known static ID from ClassCreator.StaticObjects, then a hash already present
// in sr.Objects, then, for an 'O' item, a new Biome read from the following items. An unknown
// static ID falls through to the hash lookup.
if (fsi.FieldType == "Class" && fsi.ClassID == "2B1D71CCE3058E53")
{
    if (fsi.Mode != 'E')
    {
      long static_index = 0;
      uint item_index=0;
      Biome liter=null;
      if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
        long.TryParse(fsi.StaticID, out static_index);
      if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
        liter = (Biome)ClassCreator.StaticObjects[static_index];
      else {
      if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
        uint.TryParse(fsi.Hash, out item_index);
      if (item_index != 0 && sr.Exists(item_index))
        liter = (Biome)sr.Objects[item_index];
        else
        {
        // A 'P' item whose hash is not yet known gets no new object, so Biome becomes null.
        if(fsi.Mode=='P')
        {
        }
        else
        {
          liter = new Biome();
         
          // Registered before Load reads the body, so later hash-only items that point to this
          // Biome resolve to it.
          if (item_index != 0) sr.Objects[item_index] = liter;
          liter.Load(sr);
        }
       }
      }
      this.Biome = liter;
    }
}
else
{
if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "071D71FFC6059B7A"))
   do {fsi = sr.Read();} while ((fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "071D71FFC6059B7A")) && !sr.EndFile);
}
                        break;
case "5B1D72084D059E56":
// Three class IDs are accepted for Location, and the ID also picks which class to instantiate.
if (fsi.FieldType == "Class" && (fsi.ClassID == "531D3F3F7008D841" || fsi.ClassID == "171D7151B4057EFF" || fsi.ClassID == "271D713BFF057C2D"))
{
    if (fsi.Mode != 'E')
    {
      long static_index = 0;
      uint item_index=0;
      Location liter=null;
      if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
        long.TryParse(fsi.StaticID, out static_index);
      if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
        liter = (Location)ClassCreator.StaticObjects[static_index];
      else {
      if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
        uint.TryParse(fsi.Hash, out item_index);
      if (item_index != 0 && sr.Exists(item_index))
        liter = (Location)sr.Objects[item_index];
        else
        {
        if(fsi.Mode=='P')
        {
        }
        else
        {
          // Builds a Deposit or a Dwelling for their class IDs and a plain Location otherwise, so
          // the loaded object keeps its saved subtype.
          liter = fsi.ClassID == "171D7151B4057EFF" ? new Deposit() : fsi.ClassID == "271D713BFF057C2D" ? new Dwelling() : new Location();
         
          if (item_index != 0) sr.Objects[item_index] = liter;
          liter.Load(sr);
        }
       }
      }
      this.Location = liter;
    }
}
else
{
if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "5B1D72084D059E56"))
   do {fsi = sr.Read();} while ((fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "5B1D72084D059E56")) && !sr.EndFile);
}
                        break;
                }
            }
        }
        /// <summary>
        /// Parses the text, finds the "CoordData" object under the root, and applies it only when
        /// it has at least one field. The root is freed in finally even when applying throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    ReadItem rootsr = fs.RootObject.ReadObject("CoordData");
                    try
                    {
                        if (rootsr != null && rootsr.Fields != null && rootsr.Fields.Count > 0)
                        {
                            this.LoadMod(rootsr);
                        }
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        fs.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Overlay: only the fields present in sr change. A Visibility entry that is present but
        /// empty or unparsable sets Hidden.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int liter = 0;
            long static_index=0;
            ReadItem element=null;
            string str = "";
if (sr.Exists("Visibility"))
{
eVisibility liter_ = eVisibility.Hidden;
str = sr.ReadString("Visibility");
if (!String.IsNullOrEmpty(str))
         Enum.TryParse<eVisibility>(str, out liter_);
Visibility = liter_;
}
            if (sr.Exists("Coord"))
            {
// Coord is patched in place rather than replaced.
this.Coord.LoadMod(sr.ReadObject("Coord"));
}
            if (sr.Exists("Biome"))
            {
 element = sr.ReadObject("Biome");
    if(element != null)
    {
     // With ValueID, the reference is re-pointed to the static object from
     // ClassCreator.AllStaticObjects. A zero or unknown ID leaves the current Biome unchanged.
     if (element.Exists("ValueID"))
     {
      static_index = element.ReadInt64("ValueID");
      if (static_index != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_index))
        this.Biome = (Biome)ClassCreator.AllStaticObjects[static_index];
     }
     else
     {
      // This changes the existing Biome in place. If the Biome is shared, every holder sees the
      // change.
      this.Biome.LoadMod(element);
     }
    }
            }
            if (sr.Exists("Location"))
            {
 element = sr.ReadObject("Location");
    if(element != null)
    {
     if (element.Exists("ValueID"))
     {
      static_index = element.ReadInt64("ValueID");
      if (static_index != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_index))
        this.Location = (Location)ClassCreator.AllStaticObjects[static_index];
     }
     else
     {
      // Without ValueID, the existing Location is patched in place.
      this.Location.LoadMod(element);
     }
    }
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but it applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    ReadItem rootsr = fs.RootObject.ReadObject("CoordData");
                    try
                    {
                        if (rootsr != null && rootsr.Fields != null && rootsr.Fields.Count > 0)
                        {
                            this.InitMod(rootsr);
                        }
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        fs.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Only re-points Biome and Location to static objects by ValueID. Visibility, Coord and
        /// the contents of nested objects are left as they are.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int liter = 0;
            long static_index=0;
            ReadItem element=null;
            string str = "";
            if (sr.Exists("Biome"))
            {
 element = sr.ReadObject("Biome");
    if(element != null)
    {
     if (element.Exists("ValueID"))
     {
      static_index = element.ReadInt64("ValueID");
      if (static_index != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_index))
        this.Biome = (Biome)ClassCreator.AllStaticObjects[static_index];
     }
    }
            }
            if (sr.Exists("Location"))
            {
 element = sr.ReadObject("Location");
    if(element != null)
    {
     if (element.Exists("ValueID"))
     {
      static_index = element.ReadInt64("ValueID");
      if (static_index != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_index))
        this.Location = (Location)ClassCreator.AllStaticObjects[static_index];
     }
    }
            }
        }

        /// <summary>
        /// An empty tag becomes "CoordData". A fresh writer is used, so shared objects are tracked
        /// only within this call.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "CoordData";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes ClassID 0, which Deserialize(string, ...) requires at the top level. A static
        /// reference is written as "&lt;name&gt;.ObjectID". Any other reference is written as
        /// "&lt;name&gt;.Hash", followed by the nested object only the first time that hash appears
        /// in this writer.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "CoordData";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0);
            // A Hidden Visibility is not written. Deserialize treats a missing entry as Hidden.
            if (this.Visibility != eVisibility.Hidden) sw.WriteField("Visibility", Visibility.ToString());
            this.Coord.Serialize(sw, "Coord");
            if(this.Biome!=null)
            {
            if (this.Biome.Biome_ObjectID != 0)
            {
              sw.WriteField("Biome.ObjectID", this.Biome.Biome_ObjectID);
            }
            else
            {
sw.WriteField("Biome.Hash", this.Biome.GetHashCode());
            if (!sw.ObjSet.Contains(this.Biome.GetHashCode()))
            {
              this.Biome.Serialize(sw, "Biome");
              sw.ObjSet.Add(this.Biome.GetHashCode());
            }
           }
            }
            if(this.Location!=null)
            {
            if (this.Location.Location_ObjectID != 0)
            {
              sw.WriteField("Location.ObjectID", this.Location.Location_ObjectID);
            }
            else
            {
sw.WriteField("Location.Hash", this.Location.GetHashCode());
            if (!sw.ObjSet.Contains(this.Location.GetHashCode()))
            {
              this.Location.Serialize(sw, "Location");
              sw.ObjSet.Add(this.Location.GetHashCode());
            }
           }
            }

            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root, the tag is missing, or it has no fields. When
        /// ClassID is not 0, the new object is returned without being filled.
        /// </summary>
        public static CoordData Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "CoordData";
            using (GStringReader fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    ReadItem rootsr = fs.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (rootsr != null && rootsr.Fields != null && rootsr.Fields.Count > 0)
                        {
        CoordData obj = new CoordData();
        long class_id = rootsr.ReadInt64("ClassID");
        if (class_id == 0)
          obj.Deserialize(rootsr, isStatic);
                            return obj;
                        }
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        fs.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resets Coord, Biome and Location first, so fields absent from sr end as a new HexCoord
        /// or null rather than their previous values. Visibility is always reassigned and becomes
        /// Hidden when missing.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
Coord = new HexCoord();
this.Biome=null;
this.Location=null;
         if (sr != null)
         {
int liter = 0;
long static_index=0;
// With isStatic, stores StaticObjectID and registers this instance in AllStaticObjects unless that
// ID is already taken. The first registration wins.
string str = "";if (sr.Exists("StaticObjectID") & isStatic)
{
CoordData_ObjectID = sr.ReadInt64("StaticObjectID");
if (CoordData_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CoordData_ObjectID))
  ClassCreator.AllStaticObjects[CoordData_ObjectID] = this;
}
eVisibility liter_ = eVisibility.Hidden;
str = sr.ReadString("Visibility");
if (!String.IsNullOrEmpty(str))
        Enum.TryParse<eVisibility>(str, out liter_);
Visibility = liter_;
if (sr.Exists("Coord"))
{
this.Coord = new HexCoord(sr.ReadObject("Coord"));
}
// A static ID is resolved in ClassCreator.StaticObjects. An unknown ID leaves Biome null.
if (sr.Exists("Biome.ObjectID"))
{
static_index = sr.ReadInt64("Biome.ObjectID");
if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
        this.Biome = (Biome)ClassCreator.StaticObjects[static_index];
}
else if(sr.Exists("Biome") || sr.Exists("Biome.Hash"))
{
// A hash already in the reader's shared table reuses that instance. Otherwise a new Biome is read
// from the nested element and stored under the hash once reading finishes.
liter = sr.ReadInt32("Biome.Hash");
if (liter != 0 && sr.StringReader.Exists(liter))
{
this.Biome = (Biome)sr.StringReader.Objects[liter];
}
else
{
this.Biome = new Biome();
ReadItem element = sr.ReadObject("Biome");
this.Biome.Deserialize(element, isStatic);
if (liter != 0) sr.StringReader.Objects[liter] = this.Biome;
}
}
if (sr.Exists("Location.ObjectID"))
{
static_index = sr.ReadInt64("Location.ObjectID");
if (static_index != 0 && ClassCreator.StaticObjects.ContainsKey(static_index))
        this.Location = (Location)ClassCreator.StaticObjects[static_index];
}
else if(sr.Exists("Location") || sr.Exists("Location.Hash"))
{
liter = sr.ReadInt32("Location.Hash");
if (liter != 0 && sr.StringReader.Exists(liter))
{
this.Location = (Location)sr.StringReader.Objects[liter];
}
else
{
ReadItem element = sr.ReadObject("Location");
// The nested element's ClassID picks Deposit, Dwelling or plain Location. A missing element yields
// ID 0 and therefore a plain Location.
long class_id = element == null ? 0 : element.ReadInt64("ClassID");
this.Location = class_id == 1665612032923500287L ? new Deposit() : class_id == 2818533444299357229L ? new Dwelling() : new Location();
this.Location.Deserialize(element, isStatic);
// Only a nonzero hash is stored, so a later hash-only entry can resolve to this same Location.
if (liter != 0) sr.StringReader.Objects[liter] = this.Location;
}
}
        }
        }
        #endregion Старая и медленная версия сохранки

        #endregion Работа с бинарными файлами

        #endregion Не Статические Методы

    }       
    #endregion Классы
}
