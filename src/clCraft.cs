/*
 * Stores a clCraftType reference, the inherited AbItems list, a learned flag, Exp, Possibility and
 * a stable-drop flag, and moves them through five persistence paths. These are a fixed-order
 * binary stream, a version-tolerant binary stream with per-field tags and end offsets, FSItem text
 * read back by Load, GStringWriter/GStringReader text, and mod overlays that patch an existing
 * instance. Every path writes a referenced object as an ID when its static ID is nonzero, and
 * resolves that ID through the ClassCreator tables. Other referenced objects are written in full
 * on first sight and by hash or HashID afterward. Apart from the version-safe reader, which looks
 * fields up in ReadField, each reader must meet fields in the order its writer emits them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;

namespace LogicEngine
{
    public class clCraft : BaseObject, ISerializeBin
    { 
        /// <summary>
        /// Static hook shared by every instance, called from the parameterless constructor only.
        /// The copy constructor does not chain to it, so objects made by Clone or the copy
        /// constructor are never reported, while DeserializeObject and the static Deserialize are.
        /// </summary>
        public static Action<clCraft> OnObjectCreated;
        
        public override String ToString()
        {
            // Falls back to a marker text when CraftType is null, so printing an instance that has
            // not been filled yet does not throw.
            return "Craft: " + ((CraftType != null) ? CraftType.ToString() : "*CraftType null*");
        }
        
        /// <summary>
        /// Backing value of Static_ObjectID. In this class it is set only by Deserialize when
        /// isStatic is true and a StaticObjectID field is present.
        /// </summary>
        public long clCraft_ObjectID; // Static objectId
        
        
        /// <summary>
        /// Null means no craft type. Both binary writers then emit the -1 marker, while Save and
        /// Serialize omit the entry entirely.
        /// </summary>
        public clCraftType CraftType = null;
        
        /// <summary>
        /// Save writes this only when true. Load leaves the current value when the item is absent,
        /// so a loaded object reads false only if it started false.
        /// </summary>
        public bool Learned = false;
        
        /// <summary>
        /// Save and CalcMaxSize treat zero as absent, whereas the binary writers and Serialize
        /// always write it.
        /// </summary>
        public int Exp = 0;
        
        /// <summary>
        /// Handled like Exp: skipped by Save when zero, always present in both binary formats and
        /// in Serialize.
        /// </summary>
        public int Possibility = 0;
        
        /// <summary>
        /// Handled like Learned: written by Save only when true, always present in the binary
        /// formats.
        /// </summary>
        public bool StableDrop = false;
        
        
        
        
        
        /// <summary>
        /// Editor object name.
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Static object Uin.
        /// </summary>
        public override long Static_ObjectID
        {
            // The serializers here test this same property on AbItems entries and CraftType. A
            // nonzero value means only the ID is written, not the object body.
            get { return this.clCraft_ObjectID; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public clCraft()
        {
            // Field initialisers have already run, so the handler receives an instance with
            // CraftType null, Learned false and zeros, before any deserializer fills it. The null
            // test covers the case where no handler is attached.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        
        /// <summary>
        /// Fill fields list.
        /// </summary>
        /// <param name="list">Field list.</param>
         /// <param name="goInDeep">Go in deep.</param>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // The base call omits goInDeep, so it runs with its default. Only the CraftType branch
            // below passes the flag on.
            base.GetFieldList(list);
            if (CraftType != null)
            {
                // The reference is added before its contents, so when goInDeep is true the list
                // holds the clCraftType first, followed by whatever its own GetFieldList appends.
                list.Add(CraftType);
                if (goInDeep) CraftType.GetFieldList(list, goInDeep);
            }
        }

        /// <summary>
        /// Fill ability component fields list.
        /// </summary>
        /// <param name="list">Field list.</param>
        /// <param name="goInDeep">Go in deep.</param>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes both arguments straight to the base. This class declares no fields of its own
            // for that list.
            base.GetAbilityFieldList(list, goInDeep);
        }
        
        /// <summary>
        /// Destructor.
        /// </summary>
        ~clCraft()
        {
        }
        
        /// <summary>
        /// Copy values from another object.
        /// </summary>
        /// <param name="obj"></param>
        public void CopyFrom(clCraft obj)
        {
            // A null source leaves this object unchanged.
            if (obj == null) return;
            // Unlike the copy constructor, this copies ID as it is. It also assigns AbItems and
            // CraftType by reference, so afterward both objects hold the same List instance and
            // the same clCraftType.
            ID = obj.ID;
            AbItems = obj.AbItems;
            CraftType = obj.CraftType;
            Learned = obj.Learned;
            Exp = obj.Exp;
            Possibility = obj.Possibility;
            StableDrop = obj.StableDrop;
        }
        
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="obj"></param>
        public clCraft(clCraft obj)
        {
            // A null source returns an object with field-initialiser defaults. ID is then never
            // assigned here, and OnObjectCreated is not raised either way.
            if (obj==null) return;
            // The copy receives a fresh value from Uin.NewUIN instead of the source's ID.
            ID = Uin.NewUIN;
            // A null source list stays null in the copy. Otherwise a new list of the same length
            // is built, so adding or removing entries on one object does not affect the other.
            if (obj.AbItems != null)
            {
            AbItems = new List<clAbilityItem>();
            for (int i = 0; i < obj.AbItems.Count; i++)
            {
            if (obj.AbItems[i] != null)
            {
            // An entry whose Static_ObjectID is a key in ClassCreator.StaticObjects is shared by
            // reference. Any other entry is duplicated through the clAbilityItem copy constructor,
            // and null entries stay null at the same index.
            if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
            {
            AbItems.Add(obj.AbItems[i]); // static object
            }
            else
            {
            AbItems.Add(new clAbilityItem(obj.AbItems[i])); // copy object
            }
            }
            else AbItems.Add(null);
            }
            }
            else AbItems = null;
            // Both branches below assign the source reference, so the copy and the source share
            // one clCraftType whether or not it is registered in StaticObjects.
            if (obj.CraftType != null)
            {
            if (ClassCreator.StaticObjects.ContainsKey(obj.CraftType.Static_ObjectID))
            {
            CraftType = obj.CraftType; // static object
            }
            else
            {
            CraftType = obj.CraftType; // copy object
            }
            }
            else CraftType = null;
            // The value fields are copied directly.
            Learned = obj.Learned;
            Exp = obj.Exp;
            Possibility = obj.Possibility;
            StableDrop = obj.StableDrop;
        }
        
        /// <summary>
        /// Default values.
        /// </summary>
        public override void Clear()
        {
            // Clear resets the referenced clCraftType in place and keeps the reference. Any other
            // object holding the same instance therefore sees its fields reset too.
            if (this.CraftType != null) this.CraftType.Clear();
            this.Learned = false;
            this.Exp = 0;
            this.Possibility = 0;
            this.StableDrop = false;
            // The base fields are reset after this class's own fields.
            base.Clear();
        }
        
        /// <summary>
        /// Clone constructor.
        /// </summary>
        /// <returns></returns>
        public clCraft Clone()
        {
            // Goes through the copy constructor, so the clone gets a new ID and its own AbItems
            // list but shares CraftType with this object.
            return new clCraft(this);
        }

        /// <summary>
        /// Serialize all properties to bin and save on disk.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void SerializeToBinFile(string fileName)
        {
            // Overwrites the file with the SerializeBin() bytes, class-name header included, which
            // is the layout DeserializeFromBinFile expects.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        
        /// <summary>
        /// Serialize all properties to bin and save on disk.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeToBinFile, compressed with Utils.CompressData.
            // DeserializeFromBinFileZip reverses this.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Serialize all properties to binary data.
        /// </summary>
        /// <returns>Byte array.</returns>
        public override byte[] SerializeBin()
        {
            // ToArray is taken inside the using block, before the writer is disposed.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        
        /// <summary>
        /// Serialize all properties to binary data and compress.
        /// </summary>
        /// <returns>Byte array.</returns>
        public override byte[] SerializeBinZip()
        {
            // Compresses the finished buffer in one step; DeserializeBinZip undoes it.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize all properties to binary data.
        /// </summary>
        /// <param name="bw">GBufferWriter.</param>
        public override void SerializeBin(GBufferWriter bw)
        {
            // This class-name string is the header that DeserializeBin(byte[]) and
            // DeserializeObject read and discard. The same string also precedes each nested object
            // body, and the reader passes it to ClassCreator.Create.
            bw.Write("clCraft");
            // The fields follow without tags in a fixed order: ID, AbItems, CraftType, Learned,
            // Exp, Possibility, StableDrop. DeserializeBin(GBufferReader) reads them back in
            // exactly this order.
            bw.Write(this.ID);
            // A count of -1 marks a null list, which keeps it distinct from an empty list, written
            // as count 0.
            if (this.AbItems == null) bw.Write((int)(-1));
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    // Each entry gets one marker: -1 for null, -2 followed by the Int64 static ID,
                    // or otherwise the item's HashID. Example: [null, item with static ID 7,
                    // unsaved item with HashID 42] writes -1, then -2 and 7, then 42 followed by
                    // the item's own stream.
                    if (this.AbItems[i] == null) bw.Write((int)(-1));
                    else
                    if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int idHashID =  this.AbItems[i].HashID;
                        bw.Write(idHashID);
                        // Only the first occurrence of a HashID in this writer carries the body.
                        // Later entries pointing to the same object write the number alone, and
                        // the reader turns them back into one shared instance.
                        if (!bw.ContainSavedObject(idHashID))
                        {
                            // The HashID is registered before recursing, so the item's own body
                            // sees it as already saved.
                            bw.AddToSaveObject(idHashID);
                            this.AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // CraftType uses the same -1 / -2 / HashID scheme as the list entries.
            if (this.CraftType == null) bw.Write((int)(-1));
            else
            if (this.CraftType.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.CraftType.Static_ObjectID);
            }
            else
            {
                int idHashID =  this.CraftType.HashID;
                bw.Write(idHashID);
                if (!bw.ContainSavedObject(idHashID))
                {
                    bw.AddToSaveObject(idHashID);
                    this.CraftType.SerializeBin(bw);
                }
            }
            // The four value fields close the stream, in the order DeserializeBin reads them.
            bw.Write(this.Learned);
            bw.Write(this.Exp);
            bw.Write(this.Possibility);
            bw.Write(this.StableDrop);
        }
        
        /// <summary>
        /// Serialize all properties to bin and save on disk.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the version-safe bytes uncompressed. DeserializeFromBinFileVersionSafe reads
            // them back.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        
        /// <summary>
        /// Serialize all properties to bin and save on disk.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compressed counterpart, read back by DeserializeFromBinFileVersionSafeZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Serialize all properties to binary data with version safe.
        /// </summary>
        /// <returns>Byte array.</returns>
        public override byte[] SerializeBinVersionSafe()
        {
            // Produces the version-safe stream, class name included, in memory.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        
        /// <summary>
        /// Serialize all properties to binary data with version safe and compress.
        /// </summary>
        /// <returns>Byte array.</returns>
        public override byte[] SerializeBinVersionSafeZip()
        {
            // Same as SerializeBinVersionSafe() followed by Utils.CompressData.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize all properties to binary data with version safe.
        /// </summary>
        /// <param name="bw">GBufferWriter.</param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The version-safe layout is the class name, a field count, and then per field a hash
            // tag, a name tag, an Int32 end position and the value.
            bw.Write("clCraft"); // name
            // This must equal the number of field blocks written below, which is seven.
            // DeserializeBinVersionSafe loops exactly this many times.
            bw.Write((int)7);    // field count
            // Each block opens with two tag strings. The reader looks up the first in ReadField
            // and falls back to the second, which is built from the field name and type text. The
            // static constructor registers both keys.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // lengthPos records where a placeholder Int32 sits. Once the value is written, the
            // writer seeks back, overwrites the placeholder with the position just past the value,
            // and returns. Example: with a 4-byte placeholder at 40 and an 8-byte ID from 44 to
            // 51, the value 52 ends up at 40.
            int lengthPos = bw.Position;
            // The value written here is only a placeholder and is overwritten below. It is written
            // as an int so the later Write(newPos) covers the same bytes.
            bw.Write(lengthPos);
            bw.Write(this.ID);
            int newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            // Seeking back to newPos is needed so the next field's tags do not overwrite the value
            // just written.
            bw.Position = newPos;
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            // Uses the same -1 / -2 / HashID markers as SerializeBin, but nested bodies are
            // written by their own SerializeBinVersionSafe, so the whole tree stays in one format.
            if (this.AbItems == null) bw.Write((int)(-1));
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] == null) bw.Write((int)(-1));
                    else
                    if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int idHashID =  this.AbItems[i].HashID;
                        bw.Write(idHashID);
                        // The saved-object set belongs to the writer, so it is shared with every
                        // nested object written into this stream.
                        if (!bw.ContainSavedObject(idHashID))
                        {
                            bw.AddToSaveObject(idHashID);
                            this.AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end position spans the whole list, nested item bodies included, so a reader that
            // does not know this field can skip all of it in one seek.
            newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            bw.Position = newPos;
            // CraftType block: same tag, placeholder, value and patch sequence, with the reference
            // scheme used for list entries.
            bw.Write(Utils.GetHash(1243744798115174907L, 3099227842523268287L));
            bw.Write(Utils.GetHash("CraftType", "clCraftType"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            if (this.CraftType == null) bw.Write((int)(-1));
            else
            if (this.CraftType.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.CraftType.Static_ObjectID);
            }
            else
            {
                int idHashID =  this.CraftType.HashID;
                bw.Write(idHashID);
                if (!bw.ContainSavedObject(idHashID))
                {
                    bw.AddToSaveObject(idHashID);
                    this.CraftType.SerializeBinVersionSafe(bw);
                }
            }
            newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            bw.Position = newPos;
            // The scalar fields repeat the four-step pattern: tags, placeholder, value, then patch
            // the placeholder with the end position.
            bw.Write(Utils.GetHash(8161273826711379816L, 3L));
            bw.Write(Utils.GetHash("Learned", "bool"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            bw.Write(this.Learned);
            newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            bw.Position = newPos;
            // Exp is written even when zero, unlike in Save.
            bw.Write(Utils.GetHash(3945904574657993728L, 1L));
            bw.Write(Utils.GetHash("Exp", "int"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            bw.Write(this.Exp);
            newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            bw.Position = newPos;
            bw.Write(Utils.GetHash(4000038394462352025L, 1L));
            bw.Write(Utils.GetHash("Possibility", "int"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            bw.Write(this.Possibility);
            newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            bw.Position = newPos;
            bw.Write(Utils.GetHash(6157335862810815966L, 3L));
            bw.Write(Utils.GetHash("StableDrop", "bool"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            bw.Write(this.StableDrop);
            newPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(newPos);
            bw.Position = newPos;
        }

        /// <summary>
        /// Deserialize properties from binary file.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged without an error. Exceptions from
            // File.ReadAllBytes are not caught.
            if (!File.Exists(fileName)) return; // file not found
 
            DeserializeBin(File.ReadAllBytes(fileName));
        }
        
        /// <summary>
        /// Deserialize properties from binary file.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (!File.Exists(fileName)) return; // file not found
 
            // Decompresses before parsing, so the file must come from SerializeToBinFileZip or an
            // equivalent compressed SerializeBin stream.
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        
        /// <summary>
        /// Deserialize properties from binary data.
        /// </summary>
        /// <param name="data">Data array.</param>
        public override void DeserializeBin(byte[] data) 
        {
            // Used with the byte[] form only. The GBufferReader overload expects the header to be
            // gone already.
            using (GBufferReader br = new GBufferReader(data))
            {
                // The class-name header is read and discarded without being compared.
                br.ReadString();
                DeserializeBin(br);
            }
        }
        
        /// <summary>
        /// Deserialize properties from binary data.
        /// </summary>
        /// <param name="data">Data array.</param>
        public override void DeserializeBinZip(byte[] data) 
        {
            // Decompresses into a new array and then parses it exactly like
            // DeserializeBin(byte[]).
            var data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Deserialize properties from binary data.
        /// </summary>
        /// <param name="br">GBufferReader.</param>
        public override void DeserializeBin(GBufferReader br)
        {
            // classID holds each reference marker: -1, -2, or the writer's HashID. The HashID is
            // the key into the reader's table of objects already read in this stream.
            int classID = 0; // For check linked class ID.
            int count = 0;
            ID = br.ReadInt64();
            count = br.ReadInt32();
            // -1 restores a null list. Any other count replaces the current list with a new one,
            // even when the count is 0.
            if (count == -1) this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    classID = br.ReadInt32();
                    if (classID == -1) AbItems.Add(null);
                    else
                    if (classID == -2)
                    {
                        long objId = br.ReadInt64();
                        // A static ID that is zero or not registered in ClassCreator.StaticObjects
                        // becomes a null entry, so the list still ends up with count entries.
                        if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objId]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(classID)) AbItems.Add((clAbilityItem)br.GetReadObject(classID));
                    else
                    {
                        // First occurrence: the nested writer put its class name first, so that
                        // name is read and handed to ClassCreator.Create. If the result is null or
                        // not a clAbilityItem, the 'as' cast makes it null and null is added.
                        var obj1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (obj1 != null)
                        {
                            // Registered under the HashID before its body is read, so later
                            // markers with that HashID, including ones inside the body, resolve to
                            // this same instance.
                            br.AddToReadObject(classID, obj1);
                            // The plain GBufferReader overload is used because the class name
                            // before the body has already been consumed.
                            obj1.DeserializeBin(br);
                        }
                        this.AbItems.Add(obj1);
                        
                    }
                }
            }
            // CraftType is read with the same marker logic as the list entries, replacing whatever
            // CraftType held before.
            classID = br.ReadInt32();
            if (classID == -1) this.CraftType = null;
            else
            if (classID == -2)
            {
                long objId = br.ReadInt64();
                if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) this.CraftType = (clCraftType)ClassCreator.StaticObjects[objId];
                else this.CraftType = null;
            }
            else if (br.ContainReadObject(classID)) this.CraftType = (clCraftType)br.GetReadObject(classID);
            else
            {
                this.CraftType = ClassCreator.Create(br.ReadString()) as clCraftType;
                if (this.CraftType != null)
                {
                    br.AddToReadObject(classID, this.CraftType);
                    this.CraftType.DeserializeBin(br);
                }

            }
            // The value fields are read in the order SerializeBin wrote them.
            Learned = br.ReadBool();
            Exp = br.ReadInt32();
            Possibility = br.ReadInt32();
            StableDrop = br.ReadBool();
        }
        
        /// <summary>
        /// Deserialize object from binary data.
        /// </summary>
        /// <param name="data">Data Array.</param>
        /// <returns>clCraft object.</returns>
        public static clCraft DeserializeObject(byte[] data)
        {
            // Skips the header and builds a fresh instance, which raises OnObjectCreated.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        
        /// <summary>
        /// Deserialize object from binary data.
        /// </summary>
        /// <param name="br">GBufferReader.</param>
        /// <returns>clCraft object.</returns>
        public static clCraft DeserializeObject(GBufferReader br)
        {
            // A new object per call; the reader's object table still links its references to
            // objects already read from br.
            clCraft obj = new clCraft();
            obj.DeserializeBin(br);
            return obj;
        }
        
        /// <summary>
        /// Deserialize properties from binary data with version safe.
        /// </summary>
        /// <param name="br">GBufferReader.</param>
        public override bool DeserializeBinVersionSafe(GBufferReader br) 
        {
            // Returns false instead of throwing when any field read fails, and records the message
            // in Error. Fields read before the failure keep their new values.
            var res = true;
            try
            {
                // Expects br to be positioned after the class name. The count comes from the
                // stream, so data with more or fewer fields than this class still loads.
                int fieldCount = br.ReadInt32();
                // fields
                for (int i = 0; i < fieldCount; i++)
                {
                    // Each iteration consumes one complete field block, or skips it by its end
                    // position.
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                res = false;
                Error.AddError(e.Message);
            }
            return res;
        }
        
        /// <summary>
        /// Signature of the per-field readers in ReadField. Each one consumes one value from br and
        /// stores it on obj.
        /// </summary>
        delegate void DReadclCraftField(GBufferReader br, clCraft obj);
        
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Reads the two tags and the end position written by SerializeBinVersionSafe. The hash
            // tag is tried first, then the name tag. If both are unknown, the reader jumps to the
            // end position, skipping the value.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int lengthPos = br.ReadInt32();
            // When a reader is found, lengthPos is not used, so that reader must consume exactly
            // the bytes the writer produced for the field.
            if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
            else
            {
                // This is recorded even when the name lookup below then succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID clCraft." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clCraft." + hashName + " not found. Goto next field.");
                    // Example: an unknown field whose end position was stored as 120 moves the
                    // reader to 120, where the next block's hash tag starts.
                    br.Position = lengthPos;   
                }
            }
        }

        
        /// <summary>
        /// Static and shared by all instances. Each field's reader is stored under both its hash
        /// key and its name key, two entries per field.
        /// </summary>
        static Dictionary<string, DReadclCraftField > ReadField;

        /// <summary>
        /// The runtime runs this once, before the class is first used, so ReadField is filled
        /// before any version-safe read.
        /// </summary>
        static clCraft()
        {
            ReadField = new Dictionary<string, DReadclCraftField >();
            DReadclCraftField read;
            // The local read is reassigned for each field. The dictionary keeps the delegate value
            // assigned at that moment, so the entries stay distinct.
            read = (GBufferReader br, clCraft obj) =>
                {
                obj.ID = br.ReadInt64();
                };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = read;
            ReadField[Utils.GetHash("ID", "long")] = read;
            // AbItems reader: the same -1 / -2 / HashID handling as DeserializeBin, but nested
            // bodies go through DeserializeBinVersionSafe.
            read = (GBufferReader br, clCraft obj) =>
                {
                int classID = 0; // For check linked class ID.
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < count; i++)
                    {
                        classID = br.ReadInt32();
                        if (classID == -1) obj.AbItems.Add(null);
                        else
                        if (classID == -2)
                        {
                            long objId = br.ReadInt64();
                            // An unregistered or zero static ID gives a null entry and keeps the
                            // list length.
                            if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objId]);
                            else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(classID)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(classID));
                        else
                        {
                            var obj1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (obj1 != null)
                            {
                                br.AddToReadObject(classID, obj1);
                                // Matches the writer, which used SerializeBinVersionSafe for
                                // nested bodies. The bool result is discarded here.
                                obj1.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(obj1);
                
                        }
                    }
                }
                };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = read;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = read;
            // CraftType reader, mirroring the AbItems entry logic for a single reference.
            read = (GBufferReader br, clCraft obj) =>
                {
                int classID = 0; // For check linked class ID.
                classID = br.ReadInt32();
                if (classID == -1) obj.CraftType = null;
                else
                if (classID == -2)
                {
                    long objId = br.ReadInt64();
                    if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) obj.CraftType = (clCraftType)ClassCreator.StaticObjects[objId];
                    else obj.CraftType = null;
                }
                else if (br.ContainReadObject(classID)) obj.CraftType = (clCraftType)br.GetReadObject(classID);
                else
                {
                    obj.CraftType = ClassCreator.Create(br.ReadString()) as clCraftType;
                    if (obj.CraftType != null)
                    {
                        br.AddToReadObject(classID, obj.CraftType);
                        // The nested version-safe read handles its own field count and tags.
                        obj.CraftType.DeserializeBinVersionSafe(br);
                    }
                
                }
                };
            ReadField[Utils.GetHash(1243744798115174907L, 3099227842523268287L)] = read;
            ReadField[Utils.GetHash("CraftType", "clCraftType")] = read;
            read = (GBufferReader br, clCraft obj) =>
                {
                // Each scalar reader consumes exactly one value of the type its writer used.
                obj.Learned = br.ReadBool();
                };
            ReadField[Utils.GetHash(8161273826711379816L, 3L)] = read;
            ReadField[Utils.GetHash("Learned", "bool")] = read;
            read = (GBufferReader br, clCraft obj) =>
                {
                obj.Exp = br.ReadInt32();
                };
            ReadField[Utils.GetHash(3945904574657993728L, 1L)] = read;
            ReadField[Utils.GetHash("Exp", "int")] = read;
            read = (GBufferReader br, clCraft obj) =>
                {
                obj.Possibility = br.ReadInt32();
                };
            ReadField[Utils.GetHash(4000038394462352025L, 1L)] = read;
            ReadField[Utils.GetHash("Possibility", "int")] = read;
            read = (GBufferReader br, clCraft obj) =>
                {
                obj.StableDrop = br.ReadBool();
                };
            ReadField[Utils.GetHash(6157335862810815966L, 3L)] = read;
            ReadField[Utils.GetHash("StableDrop", "bool")] = read;
        }
        
        
        /// <summary>
        /// Deserialize properties from binary file with version safe.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (!File.Exists(fileName)) return; // file not found
 
            // Decompresses and parses with the byte[] overload, which drops the class-name header.
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        
        /// <summary>
        /// Deserialize properties from binary file with version safe.
        /// </summary>
        /// <param name="fileName">Bin file name.</param>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (!File.Exists(fileName)) return; // file not found
 
            // Failures surface only through Error, because the byte[] overload returns nothing.
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Deserialize properties from binary data with version safe.
        /// </summary>
        /// <param name="data">Byte array.</param>
        public override void DeserializeBinVersionSafe(byte[] data) 
        {
            // Reads the class name and discards it, then hands over to the field loop.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                // The bool result is dropped here.
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Deserialize properties from binary data with version safe.
        /// </summary>
        /// <param name="data">Byte array.</param>
        public override void DeserializeBinVersionSafeZip(byte[] data) 
        {
            // Decompresses into a new array before reading it exactly like the uncompressed
            // overload.
            var data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Deserialize object from binary data with version safe.
        /// </summary>
        /// <param name="data">Byte array.</param>
        /// <returns>clCraft object.</returns>
        public static clCraft DeserializeObjectVersionSafe(byte[] data)
        {
            // Skips the header and builds a fresh instance from the version-safe stream.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        
        /// <summary>
        /// Deserialize object from binary data with version safe.
        /// </summary>
        /// <param name="br">GBufferReader.</param>
        /// <returns>clCraft object.</returns>
        public static clCraft DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Returns the instance even when reading failed part way. In that case the object
            // holds only the fields read so far, and Error holds the message.
            clCraft obj = new clCraft();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Calculating the maximum value for the Progress bar.
        /// </summary>
        /// <param name="pc">ProgressCalc.</param>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the items Save will write, under the same conditions: one for the opening,
            // one per nonzero or true scalar, list opening and Count, one per entry, list end,
            // CraftType, and one for the closing item.
            pc.MaxValue += 1;
            if (this.ID != 0) pc.IncMax(1);
            if ((this.AbItems != null))
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                    // Nonzero static IDs count as one item, matching the single StaticID item that
                    // Save writes for them.
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                    pc.IncMax(1);
                    }
                    else
                    {
                    // pc.ObjSet holds the hash codes already counted. A shared item is expanded
                    // once through its own CalcMaxSize and counts as one unit afterward, matching
                    // Save's hash-only item.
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
                // Counts the closing 'E' item of the list.
                pc.IncMax(1);
            }
            if (this.CraftType != null)
            {
            // Same rule as the list entries: static means one unit, first sight means a full
            // recursive count, a repeat means one unit.
            if (CraftType.clCraftType_ObjectID != 0)
            {
            pc.IncMax(1);
            }
            else
            {
            if (!pc.ObjSet.Contains(CraftType.GetHashCode()))
                {
                    pc.ObjSet.Add(CraftType.GetHashCode());
                    this.CraftType.CalcMaxSize(pc);
                }
            else pc.IncMax(1);
            }
            }
            if (this.Learned) pc.IncMax(1);
            if (this.Exp != 0) pc.IncMax(1);
            if (this.Possibility != 0) pc.IncMax(1);
            if (this.StableDrop) pc.IncMax(1);
            // Counts this object's closing 'E' item.
            pc.MaxValue += 1;
        }

        /// <summary>
        /// Save properties.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="prg">ProgressCalc.</param>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The total is computed first, so prg has its maximum before the saver starts
            // reporting.
            if (prg != null) CalcMaxSize(prg);
            byte[] bb = null;
            using (FileStringSaver fss = new FileStringSaver(prg))
            {
            // The root is written as a linked object: a nonempty objID selects the class header
            // form, and the instance's hash code becomes its Hash text.
            Save(fss, "clCraft", "2842AB4DDBBD9295", ((uint)this.GetHashCode()).ToString());
            bb = fss.ToArray();
            } 
            // The bytes are gathered in memory and written to the file after the saver has been
            // disposed.
            File.WriteAllBytes(fileName, bb);
        }

        /// <summary>
        /// Save properties.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="prg">ProgressCalc.</param>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // This variant passes the file name to FileStringSaver, which receives the output
            // directly.
            using (FileStringSaver fss = new FileStringSaver(fileName, prg))
            {
                Save(fss, "clCraft", "2842AB4DDBBD9295", ((uint)this.GetHashCode()).ToString());
            } 
        }

        /// <summary>
        /// Save object in FileStringSaver.
        /// </summary>
        /// <param name="fs">FileStringSaver.</param>
        /// <param name="objName">Object name.</param>
        /// <param name="objID">Object ClassID for linked object, empty string for sub object.</param>
        /// <param name="objHash">Object hash code.</param>
        /// <param name="key">Key.</param>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem item;
            // A nonempty objID writes class type and IDs for a linked object. List entries pass an
            // empty objID, so only name, key and hash are written.
            if (objID != "") fs.Write(item = new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "2842AB4DDBBD9295", FieldID = objID, KeyValue = key, Hash = objHash});
            else fs.Write(item = new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash}); // FieldID = objID, ClassID = objID = "" for sub object.
            // A zero ID is omitted, as are false flags and zero numbers. Load then keeps whatever
            // the object already held for those fields.
            if  (this.ID != 0) fs.Write(item = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString()});
            if ((this.AbItems != null))
            {
            // The list opens with an 'O' item carrying the list's hash, then a Count item, then
            // one item per entry, and closes with an 'E' item with the same FieldID.
            fs.Write(item = new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash=((uint)this.AbItems.GetHashCode()).ToString()});
            fs.Write(item = new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString()});
            for (int i = 0; i < this.AbItems.Count; i++)
            {
                if (AbItems[i] != null)
                {
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                // A static entry becomes a single 'P' item holding StaticID, which Load resolves
                // through ClassCreator.StaticObjects.
                fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString()});
                    }
                    else
                    {
                // The first sight of a hash code writes the full nested object named AbItems[i].
                // Later sights write a 'P' item with only that hash. Example: the same item at
                // indexes 0 and 2 gives a full object at 0 and a Hash item at 2.
                if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                    {
                        // Added before the nested Save, so references back to the same object
                        // inside it are written as hash items.
                        fs.ObjSet.Add(AbItems[i].GetHashCode());
                        AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                    }
                else  fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)this.AbItems[i].GetHashCode()).ToString()});
                    }
                }
                else fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", Value="null"});
            }
            // Load's list branch reads up to this 'E' item, so it must carry the list's FieldID.
            fs.Write(item = new FSItem('E') { Name="AbItems",FieldID="1759FEC925AAF072"});
            }
            if (this.CraftType != null)
            {
            // A static CraftType is written as one 'P' item with StaticID, carrying the class and
            // field IDs that Load checks.
            if (CraftType.clCraftType_ObjectID != 0)
            {
            fs.Write(item = new FSItem('P') { Name = "CraftType", ClassID = "2B02AB4D679984BF", FieldType = "Class", FieldID = "1142AB4DE2E519FB", StaticID = this.CraftType.clCraftType_ObjectID.ToString()});
            }
            else
            {
            // Non-static CraftType follows the list-entry rule. The full object is written under
            // the CraftType FieldID, so Load dispatches it to the CraftType case.
            if (!fs.ObjSet.Contains(CraftType.GetHashCode()))
                {
                    fs.ObjSet.Add(CraftType.GetHashCode());
                    CraftType.Save(fs, "CraftType", "1142AB4DE2E519FB", ((uint)this.CraftType.GetHashCode()).ToString(), "");
                }
            else fs.Write(item = new FSItem('P') { Name = "CraftType", Hash = ((uint)this.CraftType.GetHashCode()).ToString(), ClassID = "2B02AB4D679984BF", FieldType = "Class", FieldID = "1142AB4DE2E519FB"});
            }
            }
            // The scalars are written only when true or nonzero, matching CalcMaxSize.
            if (this.Learned) fs.Write(item = new FSItem('P') { Name = "Learned", FieldType = "Bool", FieldID = "7142AB4E1BD31F68", Value = this.Learned.ToString()});
            if (this.Exp != 0) fs.Write(item = new FSItem('P') { Name = "Exp", FieldType = "Int", FieldID = "36C2AB4DEA141C00", Value = this.Exp.ToString()});
            if (this.Possibility != 0) fs.Write(item = new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "3782FDBA05DA3299", Value = this.Possibility.ToString()});
            if (this.StableDrop) fs.Write(item = new FSItem('P') { Name = "StableDrop", FieldType = "Bool", FieldID = "55734058219CADDE", Value = this.StableDrop.ToString()});
            // The closing 'E' item ends this object. Load returns on the first 'E' it meets at its
            // own level.
            fs.Write(item = new FSItem('E') { Name=objName,FieldID=objID});
        }

        /// <summary>
        /// Load properties.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="prg">ProgressCalc.</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file returns without changing anything.
            if (!File.Exists(fileName)) return;
            byte[] bb = File.ReadAllBytes(fileName);
            // Reads the whole file into memory and parses it from the byte array.
            using (FileStringLoader fss = new FileStringLoader(bb, prg))
            {
                Load(fss);
            } 
        }

        /// <summary>
        /// Load properties.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="prg">ProgressCalc.</param>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (!File.Exists(fileName)) return; // file not found
            // Here FileStringLoader opens the file by name.
            using (FileStringLoader fss = new FileStringLoader(fileName, prg))
            {
                Load(fss);
            } 
        }

        /// <summary>
        /// Load properties.
        /// </summary>
        /// <param name="sr">FileStringLoader.</param>
        public override void Load(FileStringLoader sr)
        {
            FSItem item;
            // Reads items until an 'E' item or the end of input. Each item is dispatched by
            // FieldID, and items with an unknown FieldID are skipped one at a time.
            while (!sr.EndFile)
            {
            item = sr.Read();
            // The first 'E' ends this object. Nested Load calls consume their own closing 'E', so
            // it never reaches this loop.
            if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    // Each case checks FieldType before converting. On a mismatch it reads ahead
                    // until the 'E' item with this FieldID or the end of input.
                    case "31826FA7165422C5":
                    {
                        if (item.FieldType == "Long")
                        {
                            if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
                            this.ID = item.AsLong();
                        }
                        else while (!(((item.Mode == 'E' && item.FieldID == "31826FA7165422C5")) || sr.EndFile)) item = sr.Read();
                        break;
                    }
                    case "1759FEC925AAF072":
                    {
                        // The list is accepted only when list type, field type and element class
                        // ID all match what Save writes.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                        {
                            // The item after the list header is the Count item. An unparsable
                            // count leaves iCount at 0.
                            item = sr.Read();
                            Int32.TryParse((item).Value, out int iCount);
                            // Pre-filled with nulls so entries can be assigned by index. Slots
                            // never reached stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[iCount] );
                            for (int i = 0; i < iCount; i++)
                            {
                
                                item = sr.Read();
                                // An 'E' item with the list's FieldID before iCount entries ends
                                // the loop early.
                                if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") 
                                    break; // for empty array.
                                long objId = 0;
                                uint objHash = 0;
                                clAbilityItem lAbItems = null;
                                // StaticID takes priority: a nonzero ID registered in
                                // ClassCreator.StaticObjects yields the shared instance.
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")  Int64.TryParse(item.StaticID, out objId);
                                if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) lAbItems = (clAbilityItem)ClassCreator.StaticObjects[objId];
                                else
                                {
                                // Otherwise, a nonzero hash already known to sr reuses that
                                // instance, which restores the sharing Save wrote as hash-only
                                // items.
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out objHash);
                                if (objHash != 0 && sr.Exists(objHash)) lAbItems = (clAbilityItem)sr.Objects[objHash];
                                else
                                {
                                // A non-'P' item opens a nested object: a new clAbilityItem is
                                // registered under its hash and then loads up to its own 'E'. A
                                // 'P' item that matched nothing, such as a null entry, leaves the
                                // slot null.
                                if (!(item.Mode == 'P'))
                            {
                            lAbItems = new clAbilityItem();
                            if (objHash != 0) sr.Objects[objHash] = lAbItems;
                            lAbItems.Load(sr);
                            }
                            else
                            {
                                lAbItems =  null;
                            }
                            }
                            }
                                AbItems[i] = lAbItems;
                
                }
                        }
                        while (!(((item.Mode == 'E' && item.FieldID == "1759FEC925AAF072")) || sr.EndFile)) item = sr.Read(); // for empty array.
                        // By this point the preceding loop has consumed the list's closing 'E'
                        // item, so the outer loop's 'E' test cannot end this object early.
                        break;
                    }
                    case "1142AB4DE2E519FB":
                    {
                    var item1 = item;
                        // The item is used only when it carries the class ID that Save writes for
                        // CraftType. Otherwise the code skips ahead to the matching 'E' item.
                        if (item.FieldType == "Class" && item.ClassID == "2B02AB4D679984BF")
                        {
                            if (item1.Mode == 'E' && item1.FieldID == "1142AB4DE2E519FB") break;
                            long objId = 0;
                            uint objHash = 0;
                            clCraftType lCraftType = null;
                            // Resolved in the same order as list entries: registered StaticID
                            // first, then a known hash, then a newly loaded nested object.
                            if (!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0") Int64.TryParse(item1.StaticID, out objId);
                            if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) lCraftType = (clCraftType)ClassCreator.StaticObjects[objId];
                            else
                            {
                            if (!string.IsNullOrEmpty(item1.Hash) && item1.Hash != "0") UInt32.TryParse(item1.Hash, out objHash);
                            if (objHash != 0 && sr.Exists(objHash)) lCraftType = (clCraftType)sr.Objects[objHash];
                            else
                            {
                            if (!(item1.Mode == 'P'))
                            {
                            lCraftType = new clCraftType();
                            // Registered under its hash before loading, so hash-only references
                            // met while loading resolve to this instance.
                            if (objHash != 0) sr.Objects[objHash] = lCraftType;
                            lCraftType.Load(sr);
                            }
                            else
                            {
                                lCraftType =  null;
                            }
                            }
                            }
                            // Assigned even when null, which clears a previous CraftType when the
                            // item matched nothing.
                            this.CraftType =  lCraftType;
                        }
                        else while (!(((item1.Mode == 'E' && item1.FieldID == "1142AB4DE2E519FB")) || sr.EndFile)) item1 = sr.Read();
                        break;
                    }
                    case "7142AB4E1BD31F68":
                    {
                    var item1 = item;
                        if (item.FieldType == "Bool")
                        {
                            if (item1.Mode == 'E' && item1.FieldID == "7142AB4E1BD31F68") break;
                            // Save writes this only when true, so in practice this sets true.
                            Learned = item1.AsBool();
                        }
                        else while (!(((item1.Mode == 'E' && item1.FieldID == "7142AB4E1BD31F68")) || sr.EndFile)) item1 = sr.Read();
                        break;
                    }
                    case "36C2AB4DEA141C00":
                    {
                    var item1 = item;
                        if (item.FieldType == "Int")
                        {
                            if (item1.Mode == 'E' && item1.FieldID == "36C2AB4DEA141C00") break;
                            // AsInt parses the text that Save produced from Exp.ToString.
                            Exp = item1.AsInt();
                        }
                        else while (!(((item1.Mode == 'E' && item1.FieldID == "36C2AB4DEA141C00")) || sr.EndFile)) item1 = sr.Read();
                        break;
                    }
                    case "3782FDBA05DA3299":
                    {
                    var item1 = item;
                        if (item.FieldType == "Int")
                        {
                            if (item1.Mode == 'E' && item1.FieldID == "3782FDBA05DA3299") break;
                            // Same handling as Exp, under its own FieldID.
                            Possibility = item1.AsInt();
                        }
                        else while (!(((item1.Mode == 'E' && item1.FieldID == "3782FDBA05DA3299")) || sr.EndFile)) item1 = sr.Read();
                        break;
                    }
                    case "55734058219CADDE":
                    {
                    var item1 = item;
                        if (item.FieldType == "Bool")
                        {
                            if (item1.Mode == 'E' && item1.FieldID == "55734058219CADDE") break;
                            // Same handling as Learned, under its own FieldID.
                            StableDrop = item1.AsBool();
                        }
                        else while (!(((item1.Mode == 'E' && item1.FieldID == "55734058219CADDE")) || sr.EndFile)) item1 = sr.Read();
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Load and init properties from mod.
        /// </summary>
        /// <param name="data">Serializing string with Mod2Xml.</param>
        public override void LoadMod(string data)
        {
            // Parses the mod text and applies the child named clCraft. A missing or empty child
            // leaves the object unchanged.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("clCraft");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.LoadMod(item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The parsed tree is freed whether or not LoadMod completes.
                        if (sr.RootObject != null) sr.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// Load and init properties from mod.
        /// </summary>
        /// <param name="sr">ReadItem.</param>
        public override void LoadMod(ReadItem sr)
        {
            // A null item leaves the object unchanged.
            if (sr == null) return;
                long xid = 0;
                ReadItem root = null;
                ReadItem obj = null;
                // Unlike Deserialize, each field is applied only when present, so a mod patches
                // the values it names and leaves the rest.
                if (sr.Exists("ID")) 
                {
                    this.ID = sr.ReadInt64("ID");
                }
                // Mod list entries are matched to existing items by StaticObjectID. Entries
                // without that field, or with 0, are ignored.
                obj = sr.ReadObject("AbItems");
                if (obj != null)
                {
                    foreach (var fld in obj.Fields)
                    {
                    long id = 0;
                    if (fld.Value.Exists("StaticObjectID")) id = fld.Value.ReadInt64("StaticObjectID");
                    if (id != 0)
                    {
                    clAbilityItem item = null;
                    // Linear search; the first item with a matching Static_ObjectID is updated in
                    // place.
                    foreach (var obj1 in this.AbItems)
                    {
                        if (obj1 != null && obj1.Static_ObjectID == id)
                        {
                            item = obj1;
                            break;
                        }
                    }
                    if (item != null)
                    {
                        item.LoadMod(fld.Value);
                    }
                    else
                    {
                        // An unmatched ID creates a new item from the mod data and appends it, but
                        // only when sr itself has an AbItems entry.
                        if (sr.Exists("AbItems"))
                        {
                        item = new clAbilityItem();
                        item.LoadMod(fld.Value);
                        this.AbItems.Add(item);
                        // The new item is stored under its ID in both static tables, replacing
                        // anything already there, so later lookups by that ID find it.
                        if (fld.Value.Exists("StaticObjectID")) { item.clAbilityItem_ObjectID = fld.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[item.clAbilityItem_ObjectID] = item; ClassCreator.AllStaticObjects[item.clAbilityItem_ObjectID] = item; } // for sub static objects
                        }
                    }
                    }
                    }
                }
                if (sr.Exists("CraftType"))
                {
                root = sr.ReadObject("CraftType");
                if (root != null)
                {
                    // A ValueID switches CraftType to the instance registered in
                    // ClassCreator.AllStaticObjects. A zero or unregistered ValueID leaves
                    // CraftType as it was.
                    if (root.Exists("ValueID"))
                    {
                        xid = root.ReadInt64("ValueID");
                        if (xid != 0) if (ClassCreator.AllStaticObjects.ContainsKey(xid)) this.CraftType = (clCraftType)ClassCreator.AllStaticObjects[xid];
                    }
                    else
                    {
                        // Without a ValueID the existing CraftType is updated in place.
                        this.CraftType.LoadMod(root);
                    }
                }
                }
                // Each scalar is overwritten only when the mod names it.
                if (sr.Exists("Learned")) 
                {
                    this.Learned = sr.ReadBoolean("Learned");
                }
                if (sr.Exists("Exp")) 
                {
                    this.Exp = sr.ReadInt32("Exp");
                }
                if (sr.Exists("Possibility")) 
                {
                    this.Possibility = sr.ReadInt32("Possibility");
                }
                if (sr.Exists("StableDrop")) 
                {
                    this.StableDrop = sr.ReadBoolean("StableDrop");
                }
                 
        }
        
        /// <summary>
        /// Only init properties from mod.
        /// </summary>
        /// <param name="data">Serializing string with Mod2Xml.</param>
        public override void InitMod(string data)
        {
            // Same parsing and cleanup as LoadMod(string), but the result goes to InitMod.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("clCraft");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.InitMod(item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        if (sr.RootObject != null) sr.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// Only init properties from mod.
        /// </summary>
        /// <param name="sr">ReadItem.</param>
        public override void InitMod(ReadItem sr)
        {
            // A null item leaves the object unchanged.
            if (sr == null) return;
                long xid = 0;
                ReadItem root = null;
                ReadItem obj = null;
                // Narrower than LoadMod. Scalars are not touched, unmatched list entries are not
                // added, and CraftType is only switched by ValueID, never patched in place.
                obj = sr.ReadObject("AbItems");
                if (obj != null)
                {
                    foreach (var fld in obj.Fields)
                    {
                    long id = 0;
                    if (fld.Value.Exists("StaticObjectID")) id = fld.Value.ReadInt64("StaticObjectID");
                    if (id != 0)
                    {
                    clAbilityItem item = null;
                    foreach (var obj1 in this.AbItems)
                    {
                        if (obj1 != null && obj1.Static_ObjectID == id)
                        {
                            item = obj1;
                            break;
                        }
                    }
                    if (item != null)
                {
                        // Only items already in the list are initialised.
                        item.InitMod(fld.Value);
                    }
                    }
                    }
                }
                // Only the ValueID form is honoured. A CraftType block without one is ignored
                // here.
                if (sr.Exists("CraftType"))
                {
                root = sr.ReadObject("CraftType");
                if (root != null)
                {
                    if (root.Exists("ValueID"))
                    {
                        xid = root.ReadInt64("ValueID");
                        if (xid != 0) if (ClassCreator.AllStaticObjects.ContainsKey(xid)) this.CraftType = (clCraftType)ClassCreator.AllStaticObjects[xid];
                    }
                }
                }
                 
        }

        /// <summary>
        /// Serializing properties to string.
        /// </summary>
        /// <param name="tag_name">Name of name tag.</param>
        /// <returns>Serializing string with FastData.</returns>
        public override string Serialize(string tag_name)
        {
            // An empty tag falls back to the class name, the same default that Deserialize uses.
            if (tag_name == "") tag_name = "clCraft";
            using (GStringWriter sw = new GStringWriter())
            {
                // The whole tree is written into one writer, so its ObjSet covers every nested
                // object.
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Serializing properties to string.
        /// </summary>
        /// <param name="sw">GStringWriter.</param>
        /// <param name="tag_name">Name of name tag.</param>
        public override void Serialize(GStringWriter sw,string tag_name)
        {
            if (tag_name == "") tag_name = "clCraft";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The static Deserialize compares this class ID before reading. With a different value
            // it returns an object left at its defaults.
            sw.WriteField("ClassID", 2901069460867486357L);
            sw.WriteField("ID", this.ID);
            if ((this.AbItems != null))
            {
            sw.WriteObject("AbItems");
            // Count lets Deserialize pre-size the list. Null entries write nothing, so those slots
            // stay null on reading.
            sw.WriteField("Count", this.AbItems.Count);
            for (int i = 0; i < this.AbItems.Count; i++)
            {
                if (AbItems[i] != null)
                {
                    // A static entry is written by object ID. Any other entry writes its hash and,
                    // the first time that hash appears in this writer, a nested object named
                    // AbItems[i].
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                        sw.WriteField("AbItems[" + i + "].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
                    }
                    else 
                    {
                        sw.WriteField("AbItems[" + i + "].Hash", this.AbItems[i].GetHashCode());
                        if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            this.AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                            // The hash is added after the nested write, unlike Save, which adds it
                            // before recursing.
                            sw.ObjSet.Add(AbItems[i].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("AbItems");
            }
            if (this.CraftType != null)
            {
            if (this.CraftType.clCraftType_ObjectID != 0)
            {
                // A static CraftType is written by ID alone. Deserialize resolves it through
                // ClassCreator.StaticObjects.
                sw.WriteField("CraftType" + ".ObjectID", this.CraftType.clCraftType_ObjectID);
            }
            else
            {
                // The hash is always written; the body only on first sight. Deserialize uses the
                // hash to reuse an instance already read.
                sw.WriteField("CraftType" + ".Hash", this.CraftType.GetHashCode());
            if (!sw.ObjSet.Contains(CraftType.GetHashCode()))
                {
                    this.CraftType.Serialize(sw, "CraftType");
                    sw.ObjSet.Add(CraftType.GetHashCode());
                }
            }
            }
            sw.WriteField("Learned", this.Learned, false);
            sw.WriteField("Exp", this.Exp);
            sw.WriteField("Possibility", this.Possibility);
            sw.WriteField("StableDrop", this.StableDrop, false);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Deserialize Xml string and create clCraft object.
        /// </summary>
        /// <param name="data">Xml serialized string with FastData.</param>
        /// <param name="tag_name">Name of name tag.</param>
        /// <param name="isStatic">Is static object.</param>
        /// <returns>clCraft object.</returns>
        public static clCraft Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Same default tag as Serialize.
            if (tag_name == "") tag_name = "clCraft";
            long clID;
            
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    // Looks up the tagged child of the root. A missing or empty child leads to the
                    // final null return.
                    var item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            var obj = new clCraft();
                            // Fields are read only when ClassID matches. Otherwise the new object
                            // is returned with its defaults.
                            if ((clID = item.ReadInt64("ClassID")) == 2901069460867486357L) obj.Deserialize(item, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The parsed tree is freed on every path out of the try block.
                        if (sr.RootObject != null) sr.RootObject.Free();
                    }
                }
            }
            // Reached when the text has no root, or the tag is missing or empty.
            return null;
        }

        /// <summary>
        /// Deserialize Xml ReadItem.
        /// </summary>
        /// <param name="sr">Xml ReadItem.</param>
        /// <param name="isStatic">Is static object.</param>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Both references are reset before the null check, so even a null sr leaves an empty
            // list and no craft type.
            this.AbItems = new List<clAbilityItem>();
            this.CraftType = null;
            if (sr == null) return;
            int h = 0;
            long xid = 0;
            ReadItem obj = null;
            // The non-short-circuit & evaluates both operands. The static ID is taken only when
            // isStatic is true, and the instance is registered in AllStaticObjects only if that ID
            // is not already taken.
            if (sr.Exists("StaticObjectID") & isStatic) 
            {
                this.clCraft_ObjectID = sr.ReadInt64("StaticObjectID");
               if (this.clCraft_ObjectID != 0) if (!ClassCreator.AllStaticObjects.ContainsKey(this.clCraft_ObjectID)) ClassCreator.AllStaticObjects[this.clCraft_ObjectID] = this;
            }
            // Unlike LoadMod, every scalar is read unconditionally. The value for an absent field
            // is whatever ReadItem returns for it.
            this.ID = sr.ReadInt64("ID");
            obj = sr.ReadObject("AbItems");
            if (obj != null)
            {
                // Count sizes the list with nulls. Each index is then filled by ObjectID, by hash,
                // or by reading the nested AbItems[i] object.
                int iCount = obj.ReadInt32("Count");
                AbItems = new List<clAbilityItem>(new clAbilityItem[iCount] );
                for (int i = 0; i < iCount; i++)
                {
                    if (obj.Exists("AbItems[" + i + "].ObjectID"))
                    {
                        xid = obj.ReadInt64("AbItems[" + i + "].ObjectID");
                        // A zero or unregistered object ID leaves the slot null.
                        if (xid != 0) if (ClassCreator.StaticObjects.ContainsKey(xid)) this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[xid];
                    }
                    else if (obj.Exists("AbItems[" + i + "]") ||
                             obj.Exists("AbItems[" + i + "].Hash"))
                    {
                        // h keys the shared StringReader's object table. Example: hash 1234 at
                        // index 0 creates and stores the item, and index 3 with hash 1234 reuses
                        // that instance.
                        h = obj.ReadInt32("AbItems[" + i + "].Hash");
                        if (h != 0 && obj.StringReader.Exists(h)) this.AbItems[i] = (clAbilityItem)obj.StringReader.Objects[h]; // Is Object already exists.
                        else 
                        {
                        this.AbItems[i] = new clAbilityItem();
                            ReadItem subObj8 = obj.ReadObject("AbItems[" + i + "]");
                            this.AbItems[i].Deserialize(subObj8, isStatic);
                            // Stored only after the item's fields are read. A zero hash is never
                            // stored.
                            if (h != 0) obj.StringReader.Objects[h] = this.AbItems[i];
                        }
                    }
                }
            }
            // CraftType follows the same order as list entries: ObjectID first, then hash reuse,
            // then a fresh nested read.
            if (sr.Exists("CraftType.ObjectID"))
            {
                xid = sr.ReadInt64("CraftType.ObjectID");
                if (xid != 0) if (ClassCreator.StaticObjects.ContainsKey(xid)) this.CraftType = (clCraftType)ClassCreator.StaticObjects[xid];
            }
            else if (sr.Exists("CraftType") ||
                     sr.Exists("CraftType.Hash"))
            {
                h = sr.ReadInt32("CraftType.Hash");
                if (h != 0 && sr.StringReader.Exists(h)) this.CraftType = (clCraftType)sr.StringReader.Objects[h]; // Is Object already exists.
                else 
                {
                this.CraftType = new clCraftType();
                    ReadItem subObj9 = sr.ReadObject("CraftType");
                    this.CraftType.Deserialize(subObj9, isStatic);
                    // Later references with the same hash anywhere in this StringReader resolve to
                    // this instance.
                    if (h != 0) sr.StringReader.Objects[h] = this.CraftType;
                }
            }
            // The flags and numbers are read last, in the order Serialize wrote them.
            this.Learned = sr.ReadBoolean("Learned");
            this.Exp = sr.ReadInt32("Exp");
            this.Possibility = sr.ReadInt32("Possibility");
            this.StableDrop = sr.ReadBoolean("StableDrop");
        }
        
    }

}
