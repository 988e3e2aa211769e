/*
 * Holds one location on a hex map: its coordinate, level, visibility, a reference to a location
 * type and a list of ability items, with ID and AbItems coming from BaseObject. Most of the class
 * moves that state in and out of several formats: a compact binary stream, a version-safe binary
 * stream with tagged fields, a text item stream written by FileStringSaver and read by
 * FileStringLoader, a string tree built by GStringWriter and read by GStringReader, and mod
 * patches that change a live object in place. All formats handle references the same way. An
 * object registered in ClassCreator's static tables is stored only as its static ID. Any other
 * object is stored in full the first time it appears and as a hash after that, so a shared
 * instance is rebuilt once and reused. Each reader must consume fields in exactly the order its
 * matching writer produced them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;

namespace LogicEngine
{
    /// <summary>
    /// Implements ISerializeBin on top of BaseObject; the overrides below replace the base
    /// behaviour for every persistence path.
    /// </summary>
    public class Location : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Hook that the parameterless constructor calls with each new instance. The copy
        /// constructor does not chain to it, so clones made by Clone are not reported.
        /// </summary>
        public static Action<Location> OnObjectCreated;
        /// <summary>
        /// Static identity of this location. Deserialize sets it only when isStatic is true, and
        /// Static_ObjectID exposes it to the serializers and lookups.
        /// </summary>
        public long Location_ObjectID;
        public HexCoord Coord;
        public eVisibility Visibility;
        public clLocationType Type = null;
        public int Level = 0;
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// A nonzero value is what makes other objects' binary serializers write this location as a
        /// -2 reference instead of a full body.
        /// </summary>
        public override long Static_ObjectID { get { return Location_ObjectID; } }
        public Location()
        { if (OnObjectCreated != null) OnObjectCreated(this); }
        /// <summary>
        /// Forwards to the base with goInDeep forced to false, so the caller's flag has no effect
        /// here. GetAbilityFieldList passes it through unchanged.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        { base.GetFieldList(list, false); }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        { base.GetAbilityFieldList(list, goInDeep); }

        ~Location()
        { }

        /// <summary>
        /// Shallow copy that keeps the source's ID and shares its AbItems list instance, so adding
        /// or removing items later shows in both objects. A null source leaves this object
        /// untouched. Location_ObjectID and EditorObjectName are not copied.
        /// </summary>
        public void CopyFrom(Location obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Type = obj.Type;
            this.Coord = obj.Coord;
            this.Level = obj.Level;
            this.Visibility = obj.Visibility;
        }

        /// <summary>
        /// Copy constructor that gives the clone a fresh ID from Uin.NewUIN. The AbItems list and
        /// the Type reference are rebuilt, so the new object does not share the source's list. A
        /// null source returns an object with default fields.
        /// </summary>
        public Location(Location obj)
        {
            if (obj == null) return;
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Items registered as static objects are shared by reference, because
                        // static items are single instances looked up by ID. Any other item is
                        // copied with clAbilityItem's copy constructor. Null slots stay null, so
                        // indexes line up with the source.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else this.AbItems.Add(null);
                }
            }
            else this.AbItems = null;
            // Type follows the same rule as the items: a registered static type is shared and any
            // other type is copied.
            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    this.Type = obj.Type;
                }
                else
                {
                    this.Type = new clLocationType(obj.Type);
                }
            }
            else this.Type = null;
            this.Coord = obj.Coord;
            this.Level = obj.Level;
            this.Visibility = obj.Visibility;
        }

        /// <summary>
        /// Resets the fields in place. Type must not be null here, and it is cleared rather than
        /// replaced, so every other holder of the same clLocationType instance sees the change too.
        /// </summary>
        public override void Clear()
        {
            this.Type.Clear();
            this.Coord.Clear();
            this.Level = 0;
            this.Visibility = eVisibility.Hidden;
            base.Clear();
        }

        /// <summary>
        /// Deep-ish clone made through the copy constructor, so the result has a new ID and shares
        /// only statically registered parts.
        /// </summary>
        public Location Clone()
        {
            return new Location(this);
        }

        /// <summary>
        /// Writes the raw output of SerializeBin with no compression. The Zip variant below passes
        /// the same bytes through Utils.CompressData first.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        { File.WriteAllBytes(fileName, this.SerializeBin()); }

        public override void SerializeToBinFileZip(string fileName)
        { File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin())); }

        /// <summary>
        /// Builds the complete binary image, starting with the "Location" tag, in a fresh writer.
        /// Shared-object tracking therefore starts empty on every call.
        /// </summary>
        public override byte[] SerializeBin() // SERIALIZE Location
        {     // SERIALIZE Location
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()  // SERIALIZE Location
        {   // SERIALIZE Location
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Compact binary layout: tag, ID, AbItems, Type, Coord, Level, Visibility, with no field
        /// names. DeserializeBin must read exactly this order. Each reference is written as -1 for
        /// null, as -2 followed by the static ID, or as the object's HashID followed by its full
        /// body the first time that hash appears on this writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // DeserializeBin(byte[]) and the other entry points read this tag and discard it;
            // nested readers use it to pick the class.
            bw.Write("Location");
            bw.Write(this.ID);
            // A count of -1 marks a null list, so that an empty list (count 0) can be told apart
            // from no list.
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    // Worked example: the list [null, static item 42, new item with hash h, that
                    // same item again] is written as 4, -1, -2, 42, h plus the body, and then just
                    // h.
                    if (this.AbItems[i] == null) bw.Write(-1);
                    else if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // The hash is checked against the set of objects this writer has already
                        // saved, so a repeated or cyclic reference writes only the hash. The hash
                        // is added before the body is written, which lets nested references back
                        // to this item stop there.
                        int hash = this.AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            this.AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Type uses the same three-way encoding as the list items.
            if (this.Type == null) bw.Write(-1);
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Type.Static_ObjectID);
            }
            else
            {
                int hash = this.Type.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    this.Type.SerializeBin(bw);
                }
            }
            // Coord is always written with no null marker, because HexCoord.DeserializeObject is
            // always called to read it back.
            this.Coord.SerializeBin(bw);
            bw.Write(this.Level);
            bw.Write((int)this.Visibility);
            return;
        }

        /// <summary>
        /// Version-safe counterpart of SerializeToBinFile. The file is readable only through the
        /// VersionSafe readers, not DeserializeBin.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        { File.WriteAllBytes(fileName, this.SerializeBinVersionSafe()); }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        { File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe())); }

        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Tagged layout: tag, a field count, then one record per field. Each record holds a hash
        /// string, a name-and-type hash string, an int giving the absolute stream position where
        /// the record ends, and then the value. Readers use the two hashes to find the field and
        /// the end position to skip fields they do not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Location");
            // The field count must match the number of records written below (ID, AbItems, Type,
            // Coord, Level, Visibility), because DeserializeBinVersionSafe loops exactly that many
            // times.
            bw.Write(6);
            int pos, sizeField;
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // Writes a placeholder int at pos. Once the value is written, the code seeks back and
            // overwrites it with the end position. Example: if pos is 100 and the value ends at
            // 112, the int at 100 becomes 112 and writing continues from 112.
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(this.ID);
            // Every field repeats this back-patch sequence. Leaving any part of it out would give
            // readers a wrong skip target for that field.
            sizeField = bw.Position;
            bw.Position = pos;
            bw.Write(sizeField);
            bw.Position = sizeField;
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            pos = bw.Position;
            bw.Write(pos);
            // Items and Type use the same -1 / -2 / hash encoding as SerializeBin, but their
            // bodies are written with SerializeBinVersionSafe, so the whole tree stays tagged.
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] == null) bw.Write(-1);
                    else if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = this.AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            this.AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            sizeField = bw.Position;
            bw.Position = pos;
            bw.Write(sizeField);
            bw.Position = sizeField;
            bw.Write(Utils.GetHash(6277298425549916490L, 7602695188719878047L));
            bw.Write(Utils.GetHash("Type", "clLocationType"));
            pos = bw.Position;
            bw.Write(pos);
            if (this.Type == null) bw.Write(-1);
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Type.Static_ObjectID);
            }
            else
            {
                int hash = this.Type.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    this.Type.SerializeBinVersionSafe(bw);
                }
            }
            sizeField = bw.Position;
            bw.Position = pos;
            bw.Write(sizeField);
            bw.Position = sizeField;
            bw.Write(Utils.GetHash(2530248133536439027L, 3394243165619188936L));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            pos = bw.Position;
            bw.Write(pos);
            this.Coord.SerializeBinVersionSafe(bw);
            sizeField = bw.Position;
            bw.Position = pos;
            bw.Write(sizeField);
            bw.Position = sizeField;
            bw.Write(Utils.GetHash(1089151617942783956L, 1L));
            bw.Write(Utils.GetHash("Level", "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(this.Level);
            sizeField = bw.Position;
            bw.Position = pos;
            bw.Write(sizeField);
            bw.Position = sizeField;
            bw.Write(Utils.GetHash(7718453645108727883L, 4882531350087627612L));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write((int)this.Visibility);
            sizeField = bw.Position;
            bw.Position = pos;
            bw.Write(sizeField);
            bw.Position = sizeField;
            return;
        }

        /// <summary>
        /// A missing file is ignored without an error, and the object keeps its current state.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Reads the leading "Location" tag and discards it, then parses the rest with
        /// DeserializeBin(GBufferReader). A fresh reader means reference tracking starts empty.
        /// </summary>
        public override void DeserializeBin(byte[] data) // DESERIALIZE Location
        {   // DESERIALIZE Location
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data) // DESERIALIZE Location
        {   // DESERIALIZE Location
            byte[] udata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(udata, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads the layout of SerializeBin but does not read the "Location" tag string written
        /// first, so the caller must already have consumed it.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int typeField = 0;
            int count = 0;
            // Fields are read in the exact order SerializeBin wrote them. No names or lengths are
            // stored, so any change to one side must be made to the other as well.
            this.ID = br.ReadInt64();
            count = br.ReadInt32();
            // -1 restores a null list. Any other value is taken as the item count.
            if (count == -1) this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    typeField = br.ReadInt32();
                    if (typeField == -1)
                        this.AbItems.Add(null);
                    else if (typeField == -2)
                    {
                        // A static ID that is zero or not registered gives a null slot rather than
                        // an error, so the list keeps its length.
                        long ObjectID = br.ReadInt64();
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjectID]);
                        else 
                            this.AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(typeField))
                        this.AbItems.Add((clAbilityItem)br.GetReadObject(typeField));
                    else
                    {
                        // First appearance of a hash: the class name string that comes first in
                        // the body picks the object to build through ClassCreator. If Create
                        // returns null or the wrong type, a null is stored.
                        clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (obj != null)
                        {
                            // The object is registered under its hash before its body is read, so
                            // a nested reference back to the same hash resolves to this instance
                            // instead of reading a second body.
                            br.AddToReadObject(typeField, obj);
                            obj.DeserializeBin(br);
                        }
                        this.AbItems.Add(obj);
                    }
                }
            }
            // Type is decoded with the same rules as the list items.
            typeField = br.ReadInt32();
            if (typeField == -1) 
                this.Type = null;
            else if (typeField == -2)
            {
                long ObjectID = br.ReadInt64();
                if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                    this.Type = (clLocationType)ClassCreator.StaticObjects[ObjectID];
                else 
                    this.Type = null;
            }
            else if (br.ContainReadObject(typeField))
                this.Type = (clLocationType)br.GetReadObject(typeField);
            else
            {
                this.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
                if (this.Type != null)
                {
                    br.AddToReadObject(typeField, this.Type);
                    this.Type.DeserializeBin(br);
                }
            }
            // Coord, Level and Visibility have no markers; Visibility is read as the enum's int
            // value.
            this.Coord = HexCoord.DeserializeObject(br);
            this.Level = br.ReadInt32();
            this.Visibility = (eVisibility)br.ReadInt32();
            return;
        }

        /// <summary>
        /// Entry point that makes a new Location from bytes that begin with the tag string.
        /// </summary>
        public static Location DeserializeObject(byte[] data) // DESERIALIZE Location
        {   // DESERIALIZE Location
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Expects a reader already past the tag string, as DeserializeBin(GBufferReader) does.
        /// </summary>
        public static Location DeserializeObject(GBufferReader br)
        {
            Location obj = new Location();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count and then that many tagged records. Any exception is caught and
        /// logged through Error.AddError, and false is returned. Fields applied before the failure
        /// stay set.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ret = true;
            try
            {
                // This reader does not consume the "Location" tag. The byte-array overloads below
                // read it first, so a caller holding a raw reader must position it past the tag.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception err)
            {
                ret = false;
                Error.AddError(err.Message, "");
            }
            return ret;
        }
        /// <summary>
        /// Field reader table, shared by all instances and keyed by the hash strings written in
        /// each version-safe record.
        /// </summary>
        private delegate void DReadLocationField(GBufferReader br, Location obj);
        private static Dictionary<string, DReadLocationField> ReadField =
        new Dictionary<string, DReadLocationField>();
        /// <summary>
        /// Fills ReadField once per type. Each field's reader is registered under both of its keys,
        /// the hash of the number pair and the hash of its name and type, so a record can be
        /// matched by either one.
        /// </summary>
        static Location()
        {
            DReadLocationField readField;
            readField = (br, obj) =>
            {
                obj.ID=br.ReadInt64();
            };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readField;
            ReadField[Utils.GetHash("ID", "long")] = readField;
            // AbItems reader for version-safe data. It uses the same -1 / -2 / hash rules as
            // DeserializeBin, but reads nested bodies with DeserializeBinVersionSafe, matching
            // SerializeBinVersionSafe.
            readField = (br, obj) =>
            {
                int typeField = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.AbItems=null;
                else
                {
                    obj.AbItems=new List<clAbilityItem>();
                    for (int i=0; i<count; i++)
                    {
                        typeField=br.ReadInt32();
                        if (typeField==-1)
                            obj.AbItems.Add(null);
                        else if (typeField==-2)
                        {
                            long ObjectID=br.ReadInt64();
                            if (ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjectID]);
                            else 
                                obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(typeField)) 
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(typeField));
                        else
                        {
                            clAbilityItem elem=ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (elem!=null)
                            {
                                // Registering before reading the body lets cyclic references
                                // inside the item resolve to this instance.
                                br.AddToReadObject(typeField, elem);
                                elem.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(elem);
                        }
                    }
                } };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readField;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readField;
            // Type reader. The -1 / -2 / hash handling is the same as for the list items.
            readField = (br, obj) =>
            {
                int typeField = br.ReadInt32();
                if (typeField==-1)
                    obj.Type=null;
                else if (typeField==-2)
                {
                    long ObjectID=br.ReadInt64();
                    if (ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                        obj.Type=(clLocationType)ClassCreator.StaticObjects[ObjectID];
                    else 
                        obj.Type=null;
                }
                else if (br.ContainReadObject(typeField)) 
                    obj.Type=(clLocationType)br.GetReadObject(typeField); 
                else
                {
                    obj.Type=ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (obj.Type!=null)
                    {
                        br.AddToReadObject(typeField, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                } };
            ReadField[Utils.GetHash(6277298425549916490L, 7602695188719878047L)] = readField;
            ReadField[Utils.GetHash("Type", "clLocationType")] = readField;
            // Coord is read through HexCoord's version-safe reader, matching
            // HexCoord.SerializeBinVersionSafe in the writer.
            readField = (br, obj) =>
            {
                obj.Coord=HexCoord.DeserializeObjectVersionSafe(br);
            };
            ReadField[Utils.GetHash(2530248133536439027L, 3394243165619188936L)] = readField;
            ReadField[Utils.GetHash("Coord", "HexCoord")] = readField;
            readField = (br, obj) =>
            {
                obj.Level=br.ReadInt32();
            };
            ReadField[Utils.GetHash(1089151617942783956L, 1L)] = readField;
            ReadField[Utils.GetHash("Level", "int")] = readField;
            readField = (br, obj) =>
            {
                obj.Visibility=(eVisibility)br.ReadInt32();
            };
            ReadField[Utils.GetHash(7718453645108727883L, 4882531350087627612L)] = readField;
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = readField;
        }
        /// <summary>
        /// Reads one record header: the field hash, the name hash and the end position. It then
        /// runs the matching reader from ReadField.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashField = br.ReadString();
            string hashName = br.ReadString();
            int sizeField = br.ReadInt32();
            // When a reader is found, the end position is not used, so that reader has to consume
            // exactly the bytes of its value.
            if (ReadField.ContainsKey(hashField)) ReadField[hashField](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Location."+hashName+" not found. Try load by hashName...", "");
                // Fallback lookup by the name-and-type hash. A failed first lookup is logged even
                // when this fallback then succeeds.
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Location."+hashName+" not found. Goto next field.", "");
                    // For an unknown field, the reader jumps to the stored absolute end position
                    // and skips the value without parsing it.
                    br.Position=sizeField;
                }
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // A missing file leaves the object unchanged, as it does in
                // DeserializeFromBinFile.
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Reads and discards the tag, then parses the tagged records. The bool result of the
        /// reader overload is dropped, so failures show up only in the error log.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data) // DESERIALIZE Location
        {   // DESERIALIZE Location
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data) // DESERIALIZE Location
        {   // DESERIALIZE Location
            byte[] udata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(udata, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Builds a new Location from version-safe bytes that start with the tag string.
        /// </summary>
        public static Location DeserializeObjectVersionSafe(byte[] data) // DESERIALIZE Location
        {   // DESERIALIZE Location
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns a Location even if parsing failed part way; in that case it holds whatever
        /// fields were read before the error.
        /// </summary>
        public static Location DeserializeObjectVersionSafe(GBufferReader br)
        {
            Location obj = new Location();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Adds to the progress total the number of items Save will write for this object, so a
        /// progress bar can reach its maximum. The steps mirror Save: one opening item, one per
        /// written field, nested objects counted through recursion, and one closing item.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            // ID counts only when it is nonzero, because Save skips a zero ID.
            if (this.ID != 0) pc.IncMax(1);
            if (this.AbItems != null)
            {
                // One step for the list's opening item and one for its Count item.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0) pc.IncMax(1);
                        else
                        {
                            // The first time an unsaved item is met, CalcMaxSize recurses into it;
                            // later meetings count only the single hash-reference item Save
                            // writes. This uses pc.ObjSet, kept apart from the saver's own set.
                            if (!pc.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(this.AbItems[i].GetHashCode());
                                this.AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                // One step for the closing item of the list.
                pc.IncMax(1);
            }
            if (this.Type != null)
            {
                if (this.Type.clLocationType_ObjectID != 0) pc.IncMax(1);
                else
                {
                    if (!pc.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Type.GetHashCode());
                        this.Type.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            this.Coord.CalcMaxSize(pc);
            if (this.Level != 0) pc.IncMax(1);
            if ((int)this.Visibility != 0) pc.IncMax(1);
            // One step for this object's own closing item.
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole text stream in memory and writes the file only at the end. If prg is
        /// given, its total is set first so that progress updates during saving have a maximum.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root object is saved with name "Location", the class ID string as objID and
                // its own hash. Because objID is not empty, the opening item carries the ClassID.
                this.Save(fs, "Location", "531D3F3F7008D841", (((uint)this.GetHashCode()).ToString()), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Same content as Save, but FileStringSaver is given the file name, so it writes to the
        /// file directly.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "Location", "531D3F3F7008D841", (((uint)this.GetHashCode()).ToString()), "");
            }
        }

        /// <summary>
        /// Writes an item stream made of an 'O' opening item, 'P' property items and an 'E' end
        /// item named objName. Zero or default fields are skipped, and Load then leaves those
        /// fields as they are.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A nonempty objID marks this object as a named field of a parent, so the opening item
            // also carries the class and field IDs. Load uses those IDs to dispatch and check
            // types.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "531D3F3F7008D841", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (this.ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = (this.ID).ToString() });
            if (this.AbItems != null)
            {
                // The list is written as an 'O' item, a Count property, one item per element and
                // an 'E' item that carries the same FieldID. Load uses that 'E' item to find where
                // the list ends.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)this.AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = (this.AbItems.Count).ToString() });
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // A static item is written only as its clAbilityItem_ObjectID; Load
                            // looks it up in ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = (this.AbItems[i].clAbilityItem_ObjectID).ToString() });
                        }
                        else
                        {
                            // An item's hash is added to fs.ObjSet before its body is saved.
                            // Example: if the same item sits at index 0 and index 2, index 0 gets
                            // a full nested object and index 2 only a 'P' item with the hash,
                            // which Load resolves through sr.Objects.
                            if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.AbItems[i].GetHashCode());
                                // Nested items are saved with an empty objID, so their opening
                                // items carry no class or field IDs.
                                this.AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)this.AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // A null slot is written as a property with Value "null" and no hash or
                        // static ID. Load therefore leaves that slot null.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (this.Type != null)
            {
                // Type is written as a single 'P' item when static or already saved, or as a
                // nested object with the Type field ID. Either way Load matches it by that ID.
                if (this.Type.clLocationType_ObjectID != 0)
                { fs.Write(new FSItem('P') { Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = (this.Type.clLocationType_ObjectID).ToString() }); }
                else
                {
                    if (!fs.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Type.GetHashCode());
                        this.Type.Save(fs, "Type", "571D71A8D405894A", ((uint)this.Type.GetHashCode()).ToString());
                    }
                    else
                    { fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)this.Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A" }); }
                }
            }
            // Coord is always saved as a nested object, whatever its value.
            this.Coord.Save(fs, "Coord", "231D3F458908DAF3", ((uint)this.Coord.GetHashCode()).ToString());
            if (this.Level != 0) fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = (this.Level).ToString() });
            if ((int)this.Visibility != 0) fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = this.Visibility.ToString() });
            // The closing item uses objID as its FieldID, so a parent's loader can tell where this
            // object ends.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
            return;
        }
        /// <summary>
        /// Reads the whole file and then parses it. A missing file is ignored, and prg is passed on
        /// so the loader can report progress.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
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

        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until this object's 'E' item or the end of the input, and applies each one
        /// by its FieldID. FieldIDs it does not know drop through the switch and are skipped one
        /// item at a time. Fields that never appear keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fss = sr.Read();
                if (fss.Mode == 'E') return;
                // Each case checks the stored type markers first. On a mismatch, it reads ahead to
                // the 'E' item that carries that field's ID, so a changed field type is skipped
                // instead of being misread.
                switch (fss.FieldID)
                {
                    case "31826FA7165422C5": //ID
                        FSItem fss0 = fss;
                        if (fss.FieldType == "Long")
                        {
                            if (!(fss0.Mode == 'E' && fss0.FieldID == "31826FA7165422C5")) this.ID = fss0.AsLong();
                        }
                        else { while ((fss0.Mode != 'E' || fss0.FieldID != "31826FA7165422C5") && !sr.EndFile) { fss0 = sr.Read(); } }
                        continue;
                    case "1759FEC925AAF072": //AbItems
                        FSItem fsa0 = fss;
                        // On a match, the next item is expected to be the Count property, and then
                        // one item per element follows.
                        if (fss.ListType == "List" && fss.FieldType == "Class" && fss.ClassID == "3B59FE6DC544EA69")
                        {
                            fsa0 = sr.Read();
                            int count = 0; int.TryParse(fsa0.Value, out count);
                            // The list is created holding count null slots, so a slot with no
                            // readable element stays null. If Count does not parse, the count
                            // stays 0 and an empty list results.
                            this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                            for (int i = 0; i < count; i++)
                            {
                                fsa0 = sr.Read();
                                // An early 'E' for the list ends the element loop, and the
                                // remaining slots stay null.
                                if (fsa0.Mode == 'E' && fsa0.FieldID == "1759FEC925AAF072") break;
                                long stid = 0; uint hash = 0; clAbilityItem elemStr = null;
                                // Elements are resolved in this order: first the static ID in
                                // ClassCreator.StaticObjects, then a hash already loaded on this
                                // loader, and last a nested object.
                                if (!string.IsNullOrEmpty(fsa0.StaticID) && fsa0.StaticID != "0") long.TryParse(fsa0.StaticID, out stid);
                                if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                                    elemStr = (clAbilityItem)ClassCreator.StaticObjects[stid];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsa0.Hash) && fsa0.Hash != "0") uint.TryParse(fsa0.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) elemStr = (clAbilityItem)sr.Objects[hash];
                                    else
                                    {
                                        // A 'P' item that has no matching static object or known
                                        // hash, such as the "null" marker, leaves the slot null.
                                        // Only an opening item starts a new nested element.
                                        if (!(fsa0.Mode == 'P'))
                                        {
                                            elemStr = new clAbilityItem();
                                            // The new element is registered under its hash before
                                            // it loads, so later hash-only references, and cycles
                                            // inside it, resolve to this instance.
                                            if (hash != 0) sr.Objects[hash] = elemStr;
                                            elemStr.Load(sr);
                                        }
                                    }
                                }
                                this.AbItems[i] = elemStr;
                            }
                        }
                        // After a normal loop the list's own 'E' item has not been read yet. This
                        // loop consumes it, so the next outer read starts at the following field.
                        if (!(fsa0.Mode == 'E' && fsa0.FieldID == "1759FEC925AAF072"))
                            while ((fsa0.Mode != 'E' || fsa0.FieldID != "1759FEC925AAF072") && !sr.EndFile) { fsa0 = sr.Read(); }
                        continue;
                    case "571D71A8D405894A": //Type
                        FSItem fsc0 = fss;
                        // Type uses the same static-ID, hash, nested-object order as the list
                        // elements, but has no count or end item of its own.
                        if (fss.FieldType == "Class" && fss.ClassID == "698232FE4B383F9F")
                        {
                            if (!(fsc0.Mode == 'E' && fsc0.FieldID == "571D71A8D405894A"))
                            {
                                long stid = 0; uint hash = 0; clLocationType elemRef = null;
                                if (!string.IsNullOrEmpty(fsc0.StaticID) && fsc0.StaticID != "0") long.TryParse(fsc0.StaticID, out stid);
                                if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                                    elemRef = (clLocationType)ClassCreator.StaticObjects[stid];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsc0.Hash) && fsc0.Hash != "0") uint.TryParse(fsc0.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) elemRef = (clLocationType)sr.Objects[hash];
                                    else
                                    {
                                        if (!(fsc0.Mode == 'P'))
                                        {
                                            elemRef = new clLocationType();
                                            if (hash != 0) sr.Objects[hash] = elemRef;
                                            elemRef.Load(sr);
                                        }
                                    }
                                }
                                this.Type = elemRef;
                            }
                        }
                        else { while ((fsc0.Mode != 'E' || fsc0.FieldID != "571D71A8D405894A") && !sr.EndFile) { fsc0 = sr.Read(); } }
                        continue;
                    case "231D3F458908DAF3": //Coord
                        FSItem fsd0 = fss;
                        if (fss.FieldType == "Class" && fss.ClassID == "2F1AC62CF80774C8")
                        {
                            // HexCoord's loader consumes the nested Coord object, including its
                            // end item.
                            if (!(fsd0.Mode == 'E' && fsd0.FieldID == "231D3F458908DAF3"))
                                this.Coord = new HexCoord(sr);
                        }
                        else
                        {
                            if (!(fsd0.Mode == 'E' && fsd0.FieldID == "231D3F458908DAF3"))
                                while ((fsd0.Mode != 'E' || fsd0.FieldID != "231D3F458908DAF3") && !sr.EndFile) { fsd0 = sr.Read(); }
                        }
                        continue;
                    case "0F1D71A03E0587D4": //Level
                        FSItem fse0 = fss;
                        if (fss.FieldType == "Int")
                        {
                            if (!(fse0.Mode == 'E' && fse0.FieldID == "0F1D71A03E0587D4")) this.Level = fse0.AsInt();
                        }
                        else { while ((fse0.Mode != 'E' || fse0.FieldID != "0F1D71A03E0587D4") && !sr.EndFile) { fse0 = sr.Read(); } }
                        continue;
                    case "6B1D74B23406504B": //Visibility
                        FSItem fsf0 = fss;
                        if (fss.FieldType == "Enum" && fss.ClassID == "43C23C64E6AE735C")
                        {
                            // Visibility is stored as the enum's name. An empty value keeps
                            // Hidden. A name that does not parse makes Enum.TryParse set the
                            // enum's zero value.
                            if (!(fsf0.Mode == 'E' && fsf0.FieldID == "6B1D74B23406504B"))
                            {
                                eVisibility tmp0 = eVisibility.Hidden;
                                if (!string.IsNullOrEmpty(fsf0.Value)) Enum.TryParse<eVisibility>(fsf0.Value, out tmp0);
                                this.Visibility = tmp0;
                            }
                        }
                        else
                        {
                            if (!(fsf0.Mode == 'E' && fsf0.FieldID == "6B1D74B23406504B"))
                                while ((fsf0.Mode != 'E' || fsf0.FieldID != "6B1D74B23406504B") && !sr.EndFile) { fsf0 = sr.Read(); }
                        }
                        continue;
                }
            }
        }
        /// <summary>
        /// Parses mod text and applies only the object named "Location" under the root. Nothing
        /// changes when that object is missing or has no fields. The root is freed in the finally
        /// block whether or not patching succeeds.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data
                    ))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sro = sr.RootObject.ReadObject("Location");
                    try
                    {
                        if (sro != null && sro.Fields != null && sro.Fields.Count > 0)
                        {
                            this.LoadMod(sro);
                        }
                    }
                    catch (Exception err)
                    {
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches this live object: only the fields named in the mod change, and everything else
        /// keeps its current value. Unlike Deserialize, it does not reset the lists or references
        /// first.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long refID = 0; ReadItem stid; ReadItem arr_itm = null;
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            // List entries are matched to existing items by StaticObjectID. Entries without a
            // nonzero StaticObjectID are ignored.
            arr_itm = sr.ReadObject("AbItems");
            if (arr_itm != null)
            {
                foreach (KeyValuePair<string, ReadItem> elem in arr_itm.Fields)
                {
                    long StaticObjectID = 0;
                    if (elem.Value.Exists("StaticObjectID")) StaticObjectID = elem.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {//Load elem in StaticObject
                        clAbilityItem temp = null;
                        // AbItems must not be null when the patch lists items.
                        foreach (clAbilityItem obj in this.AbItems)
                            if (obj != null && obj.Static_ObjectID == StaticObjectID) { temp = obj; break; }
                        // A matching existing item is patched in place, so every holder of that
                        // shared instance sees the change.
                        if (temp != null)
                        {
                            temp.LoadMod(elem.Value);
                        }
                        else
                        {
                            // When no item matches, a new clAbilityItem is built from the entry
                            // and appended. It is then registered under its StaticObjectID in both
                            // StaticObjects and AllStaticObjects, so later lookups by that ID find
                            // it.
                            if (sr.Exists("AbItems"))
                            {
                                temp=new clAbilityItem();
                                temp.LoadMod(elem.Value);
                                this.AbItems.Add(temp);
                                if (elem.Value.Exists("StaticObjectID"))
                                {
                                    temp.clAbilityItem_ObjectID = elem.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[temp.clAbilityItem_ObjectID] = temp;
                                    ClassCreator.AllStaticObjects[temp.clAbilityItem_ObjectID] = temp;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Type"))
            {
                stid = sr.ReadObject("Type"); if (stid != null)
                {
                    // ValueID swaps the reference for a registered static type, and an unknown ID
                    // leaves Type unchanged. Without ValueID the existing Type is patched in place
                    // and must not be null.
                    if (stid.Exists("ValueID")) 
                    {  
                        refID = stid.ReadInt64("ValueID"); if (refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID))
                            this.Type = (clLocationType)ClassCreator.AllStaticObjects[refID]; 
                    }
                    else
                    { 
                        this.Type.LoadMod(stid);
                    }
                }
            }
            // Coord is patched in place with the nested mod object; nothing replaces the instance.
            if (sr.Exists("Coord"))
            {
                this.Coord.LoadMod(sr.ReadObject("Coord"));
            }
            if (sr.Exists("Level"))
            {
                this.Level = sr.ReadInt32("Level");
            }
            if (sr.Exists("Visibility"))
            {
                eVisibility tmp0=eVisibility.Hidden;
                string tmp1=sr.ReadString("Visibility");
                // A mod field that is present but empty sets Visibility to Hidden. A name that
                // does not parse gives the enum's zero value.
                if (!string.IsNullOrEmpty(tmp1)) Enum.TryParse<eVisibility>(tmp1, out tmp0);
                this.Visibility = tmp0;
            }
            return;
        }

        /// <summary>
        /// Same wrapper as LoadMod(string), but it applies InitMod, the narrower pass.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data
                    ))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sro = sr.RootObject.ReadObject("Location");
                    try
                    {
                        if (sro != null && sro.Fields != null && sro.Fields.Count > 0)
                        {
                            this.InitMod(sro);
                        }
                    }
                    catch (Exception err)
                    {
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Narrower than LoadMod. It only patches list items that already exist and have a matching
        /// StaticObjectID, and it only swaps Type through ValueID. It never adds items, and it does
        /// not touch ID, Coord, Level or Visibility.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long refID = 0; ReadItem stid; ReadItem arr_itm = null;
            arr_itm = sr.ReadObject("AbItems");
            if (arr_itm != null)
            {
                foreach (KeyValuePair<string, ReadItem> elem in arr_itm.Fields)
                {
                    long StaticObjectID = 0;
                    if (elem.Value.Exists("StaticObjectID")) StaticObjectID = elem.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {//Load elem in StaticObject
                        clAbilityItem temp = null;
                        foreach (clAbilityItem obj in this.AbItems)
                            if (obj != null && obj.Static_ObjectID == StaticObjectID) { temp = obj; break; }
                        if (temp != null)
                        {
                            temp.InitMod(elem.Value);
                        }
                    }
                }
            }
            // Without ValueID, the Type entry is ignored here, whereas LoadMod would patch the
            // existing Type in place.
            if (sr.Exists("Type"))
            {
                stid = sr.ReadObject("Type"); if (stid != null)
                {
                    if (stid.Exists("ValueID")) 
                    {  
                        refID = stid.ReadInt64("ValueID"); if (refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID))
                            this.Type = (clLocationType)ClassCreator.AllStaticObjects[refID]; 
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Returns the text form of this object. An empty tag name falls back to "Location".
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "Location";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the string-tree form read by Deserialize. Referenced objects are written as
        /// ObjectID when static, otherwise as Hash plus a nested object the first time that hash
        /// appears in sw.ObjSet.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Location";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The numeric class ID is written so that Deserialize can check it before filling the
            // object.
            sw.WriteField("ClassID", 5989012621167745089L);
            sw.WriteField("ID", this.ID);
            if (this.AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    // A null element writes nothing, so Deserialize leaves that slot null in the
                    // list it pre-sizes from Count.
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems["+i+"].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbItems["+i+"].Hash", this.AbItems[i].GetHashCode());
                            // Here the hash is added only after the nested object is written,
                            // while Save adds it before writing.
                            if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                this.AbItems[i].Serialize(sw, "AbItems["+i+"]");
                                sw.ObjSet.Add(this.AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            if (this.Type != null)
            {
                if (this.Type.clLocationType_ObjectID != 0)
                { sw.WriteField("Type.ObjectID", this.Type.clLocationType_ObjectID); }
                else
                {
                    sw.WriteField("Type.Hash", this.Type.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        this.Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(this.Type.GetHashCode());
                    }
                }
            }
            this.Coord.Serialize(sw, "Coord");
            // Level is always written, but Visibility is written only when its int value is
            // nonzero. When it is missing, Deserialize falls back to Hidden.
            sw.WriteField("Level", this.Level);
            if((int)this.Visibility!=0) sw.WriteField("Visibility", this.Visibility.ToString());
            sw.WriteEndObject(tag_name);
            return;
        }

        /// <summary>
        /// Parses text and returns a new Location read from the object named tag_name. It returns
        /// null when the root or that object is missing or has no fields. If the stored ClassID
        /// does not match, it returns a Location with default fields and nothing is read into it.
        /// </summary>
        public static Location Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Location";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sro = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sro != null && sro.Fields != null && sro.Fields.Count > 0)
                        {
                            Location obj = new Location();
                            long ClassID = sro.ReadInt64("ClassID");
                            if (ClassID==5989012621167745089L) obj.Deserialize(sro, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception err)
                    {
                        throw err;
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
        /// Unlike LoadMod, this resets AbItems to an empty list, Type to null and Coord to a new
        /// HexCoord before reading, so fields missing from the text end up at those defaults rather
        /// than old values.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.AbItems = new List<clAbilityItem>();
            this.Type = null;
            this.Coord = new HexCoord();
            if (sr != null)
            {
                int hashLink = 0; long refID = 0; ReadItem arr_itm = null; int CountTemp;
                // When isStatic is true, the stored static ID is recorded, and the object is added
                // to AllStaticObjects unless that ID is already taken. An existing registration is
                // therefore kept.
                if (sr.Exists("StaticObjectID") & isStatic) { this.Location_ObjectID = sr.ReadInt64("StaticObjectID"); if (this.Location_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.Location_ObjectID)) ClassCreator.AllStaticObjects[this.Location_ObjectID] = this; }
                this.ID = sr.ReadInt64("ID");
                arr_itm = sr.ReadObject("AbItems");
                if (arr_itm != null)
                {
                    CountTemp = arr_itm.ReadInt32("Count");
                    // The list is pre-sized with Count nulls. Slots with neither an ObjectID nor a
                    // Hash key stay null, which matches how Serialize leaves out null elements.
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[CountTemp]);
                    for (int i = 0; i < CountTemp; i++)
                    {
                        // An ObjectID that is zero or not in StaticObjects leaves the slot null
                        // without an error.
                        if (arr_itm.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            refID = arr_itm.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
                                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[refID];
                        }
                        else if (arr_itm.Exists("AbItems[" + i + "]") || arr_itm.Exists("AbItems[" + i + "].Hash"))
                        {
                            hashLink = arr_itm.ReadInt32("AbItems[" + i + "].Hash");
                            // A hash already known to the shared StringReader resolves to the
                            // existing instance. Otherwise a new item is built from the nested
                            // object and registered afterwards, so later references to the same
                            // hash reuse it.
                            if (hashLink != 0 && arr_itm.StringReader.Exists(hashLink))
                            {
                                this.AbItems[i] = (clAbilityItem)arr_itm.StringReader.Objects[hashLink];
                            }
                            else
                            {
                                this.AbItems[i] = new clAbilityItem();
                                ReadItem arr_itm2 = arr_itm.ReadObject("AbItems[" + i + "]");
                                this.AbItems[i].Deserialize(arr_itm2, isStatic);
                                if (hashLink != 0) arr_itm.StringReader.Objects[hashLink] = this.AbItems[i];
                            }
                        }
                    }
                }
                // Type is resolved by the same rules as the list elements: first the static
                // ObjectID, then a known hash, otherwise a newly built nested object.
                if (sr.Exists("Type.ObjectID"))
                {
                    refID = sr.ReadInt64("Type.ObjectID");
                    if (refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
                        this.Type = (clLocationType)ClassCreator.StaticObjects[refID];
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    hashLink = sr.ReadInt32("Type.Hash");
                    if (hashLink != 0 && sr.StringReader.Exists(hashLink))
                    {
                        this.Type = (clLocationType)sr.StringReader.Objects[hashLink];
                    }
                    else
                    {
                        this.Type = new clLocationType();
                        ReadItem stid2 = sr.ReadObject("Type");
                        this.Type.Deserialize(stid2, isStatic);
                        if (hashLink != 0) sr.StringReader.Objects[hashLink] = this.Type;
                    }
                }
                // When Coord is missing, it stays the fresh HexCoord created at the top.
                if (sr.Exists("Coord")) { this.Coord = new HexCoord(sr.ReadObject("Coord"), false); }
                this.Level = sr.ReadInt32("Level");
                // Visibility stays Hidden when the string is empty. A name that does not parse
                // gives the enum's zero value through Enum.TryParse.
                eVisibility tmp0=eVisibility.Hidden;
                string tmp1=sr.ReadString("Visibility");
                if (!string.IsNullOrEmpty(tmp1)) Enum.TryParse<eVisibility>(tmp1, out tmp0);
                this.Visibility = tmp0;
            }
            return;
        }
    }// END CLASS DEFINITION Location
}// NAMESPACE END LogicEngine
