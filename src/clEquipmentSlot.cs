/*
 * Holds an equipment slot's data (an ID, a list of ability items, a tag id for its name and an
 * optional alternative slot) and moves it between memory and several storage forms. The plain
 * binary form writes fields in a fixed order, and DeserializeBin must read them back in that same
 * order. The version-safe binary form tags each field with a key, a name and an end position, so
 * the reader can dispatch through the static ReadField table and skip unknown fields. The text
 * forms go through FileStringSaver/FileStringLoader and GStringWriter/GStringReader, and
 * LoadMod/InitMod patch an existing slot from mod text. Each writer stores a registered static
 * object as its id only, and any other referenced object in full once, with later references by
 * hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    public class clEquipmentSlot : BaseObject, ISerializeBin
    {
        /// <summary>
        /// When set, the parameterless constructor calls it with each new instance, which includes
        /// slots built by DeserializeObject; the copy constructor and Clone do not call it.
        /// </summary>
        public static Action<clEquipmentSlot> OnObjectCreated = null;

        /// <summary>
        /// A nonzero value marks this slot as a static object. It is returned as Static_ObjectID,
        /// and every writer then stores only this id instead of the slot's contents. Deserialize
        /// sets it when reading a static definition.
        /// </summary>
        public long clEquipmentSlot_ObjectID = 0;
        
        public override string ToString()
        {
            // Falls back to fixed text when the tag lookup gives null, so the result is never
            // null.
            return Name != null ? Name : "*No equip slot name*"; 
        }

        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID
        {
            get
            {
                return clEquipmentSlot_ObjectID;
            }
        }
        /// <summary>
        /// When set, Name passes the looked-up tag text through this delegate so the caller can
        /// replace the displayed name; when null, the lookup result is returned as is.
        /// </summary>
        public DOnGetTagValue<clEquipmentSlot> OnGetTag_Name = null;
        /// <summary>
        /// Resolved from TagValues by Name_TagID on every read, with no setter, so changing
        /// Name_TagID is the only way to change Name.
        /// </summary>
        public string Name
        {
            get
            {
                return OnGetTag_Name == null ? (TagValues.GetValue(Name_TagID)) : OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        /// <summary>
        /// Another slot referenced by this one. Writers store it by static id, or by hash plus its
        /// full contents the first time that hash is met, so a slot shared by several references is
        /// written in full once per writer.
        /// </summary>
        public clEquipmentSlot Alternative = null;
        
        /// <summary>
        /// Signature of the per-field readers stored in ReadField; each one reads a single field's
        /// payload from br into obj.
        /// </summary>
        private delegate void DReadclEquipmentSlotField(GBufferReader br, clEquipmentSlot obj);

        /// <summary>
        /// Key looked up in TagValues for Name. Its default matches the FieldID that Save and Load
        /// use for the Name field.
        /// </summary>
        public long Name_TagID = 0x6B60DE0272041ADE;

        public clEquipmentSlot()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Passes false rather than goInDeep to the base, so a deep listing is never requested from
        /// here.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clEquipmentSlot()
        {
            
        }

        /// <summary>
        /// Shallow copy: the AbItems list and the Alternative reference are shared with obj rather
        /// than duplicated, and the ID is taken over as is. Name_TagID is left as it was. A null
        /// obj leaves this slot untouched.
        /// </summary>
        public void CopyFrom(clEquipmentSlot obj)
        {
            if (obj == null)
                return;

			ID = obj.ID;

			AbItems = obj.AbItems;

			Alternative = obj.Alternative;

        }

        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN. Ability items registered in
        /// ClassCreator.StaticObjects are shared by reference, other items are copied through their
        /// own copy constructor, and null entries stay null at the same index. Alternative is
        /// shared by reference in both branches below.
        /// </summary>
        public clEquipmentSlot(clEquipmentSlot obj)
        {
            if (obj == null)
                return;
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Example: items [static S, plain P, null] become [S, new copy of P,
                        // null], so the count and the indices are kept.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            Name_TagID = obj.Name_TagID;
            if (obj.Alternative != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Alternative.Static_ObjectID))
                {
                    Alternative = obj.Alternative;
                }
                else
                {
                    Alternative = obj.Alternative;
                }
            }
            else
                Alternative = null;
        }

        /// <summary>
        /// Clears the alternative slot before the base state; because Alternative is a reference, a
        /// slot shared with other owners is cleared for them too.
        /// </summary>
        public override void Clear()
        {
            if(Alternative!=null)
                Alternative.Clear();
            base.Clear();
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone gets a new ID and does not fire
        /// OnObjectCreated.
        /// </summary>
        public clEquipmentSlot Clone()
        {
			return new clEquipmentSlot(this);
        }


        /// <summary>
        /// Writes the plain binary form as is; the Zip variant below writes the same bytes after
        /// Utils.CompressData.
        /// </summary>
        public override void SerializeToBinFile(String fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(String fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Each call uses a fresh writer, so the saved-object set starts empty and every non-static
        /// referenced object is written in full once within this output.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Compresses the whole buffer, type name included; DeserializeBinZip reverses this with
        /// Utils.DecompressData before skipping the name.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout, read back in the same order by DeserializeBin: type name, ID, AbItems count (-1
        /// for a null list) followed by one entry per item, Name_TagID, then one entry for
        /// Alternative. An entry is -1 for null, -2 followed by the static id, or the object's
        /// HashID followed by its own serialized form, including its type name, if this writer has
        /// not yet saved that hash.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clEquipmentSlot");
			bw.Write(ID);
			if (AbItems == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)AbItems.Count);
				for (int i0 = 0; i0 < AbItems.Count; i0++)
				{
					if (AbItems[i0] == null)
						bw.Write((Int32)(-1));
					else
					if (AbItems[i0].Static_ObjectID != 0) // static object
					{
						// The literal -2 is an int, which matches the Int32 the reader takes for
						// the entry marker.
						bw.Write(-2); // static object indentificator
						bw.Write(AbItems[i0].Static_ObjectID);
					}
					else
					{
						Int32 objHashCode0 = AbItems[i0].HashID;
						bw.Write(objHashCode0);
						// The hash is recorded before recursing, so a later reference to the same
						// object, even one from inside its own contents, writes only the hash.
						if (bw.ContainSavedObject(objHashCode0) == false)
						{
							// Добавляем объект в список сохраненных
							bw.AddToSaveObject(objHashCode0);
							AbItems[i0].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(Name_TagID);
			// Same entry encoding as a list item, so the reader can decode Alternative with the
			// same three-way check.
			if (Alternative == null)
				bw.Write((Int32)(-1));
			else
			if (Alternative.Static_ObjectID != 0) // static object
			{
				bw.Write(-2); // static object indentificator
				bw.Write(Alternative.Static_ObjectID);
			}
			else
			{
				Int32 objHashCode0 = Alternative.HashID;
				bw.Write(objHashCode0);
				if (bw.ContainSavedObject(objHashCode0) == false)
				{
					// Добавляем объект в список сохраненных
					bw.AddToSaveObject(objHashCode0);
					Alternative.SerializeBin(bw);
				}
			}
        }

        public override void SerializeToBinFileVersionSafe(String fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(String fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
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
        /// Writes a field count followed by four records. Each record is a key string, a name
        /// string, an Int32 placeholder and then the payload; once the payload is written, the
        /// placeholder is overwritten with the absolute end position and the writer returns to that
        /// end. DeserializeFieldVersionSafe uses the key or name to pick a reader and uses the end
        /// position to skip fields it cannot read.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clEquipmentSlot");
            // Must equal the number of records written below, because the reader loops exactly
            // this many times.
            bw.Write(4);
            // Begin Field

            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long")); // ID
            // Example: if pos0 is 100 and the ID payload ends at 112, the writer jumps back to
            // 100, writes 112 over the placeholder, and continues at 112.
            Int32 pos0 = bw.Position;
            bw.Write(pos0);  // Save field size
            bw.Write(ID);
            Int32 writeSize0 = bw.Position;
            bw.Position = pos0;
            bw.Write(writeSize0); // Save field size
            bw.Position = writeSize0;
            // End Field
            // Begin Field

            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            // The AbItems payload uses the same entry encoding as SerializeBin, but nested objects
            // are written in their version-safe form.
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); // AbItems
            pos0 = bw.Position;
            bw.Write(pos0);  // Save field size
            if (AbItems == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)AbItems.Count);
                for (int i0 = 0; i0 < AbItems.Count; i0++)
                {
                    if (AbItems[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (AbItems[i0].Static_ObjectID != 0) // static object
                    {
                        bw.Write(-2); // static object indentificator
                        bw.Write(AbItems[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 objHashCode0 = AbItems[i0].HashID;
                        bw.Write(objHashCode0);
                        if (bw.ContainSavedObject(objHashCode0) == false)
                        {
                            // Добавляем объект в список сохраненных
                            bw.AddToSaveObject(objHashCode0);
                            // Writing nested objects version-safe lets their own records be
                            // skipped or read in any order on load.
                            AbItems[i0].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            writeSize0 = bw.Position;
            bw.Position = pos0;
            bw.Write(writeSize0); // Save field size
            bw.Position = writeSize0;
            // End Field
            // Begin Field

            bw.Write(Utils.GetHash(7737428261906684638L, 8L));
            bw.Write(Utils.GetHash("Name", "long")); // Name
            pos0 = bw.Position;
            bw.Write(pos0);  // Save field size
            bw.Write(Name_TagID);
            writeSize0 = bw.Position;
            bw.Position = pos0;
            bw.Write(writeSize0); // Save field size
            bw.Position = writeSize0;
            // End Field
            // Begin Field

            bw.Write(Utils.GetHash(4495160396805852866L, 8530061676266133469L));
            // Alternative uses the same entry encoding, with its nested form also version-safe.
            bw.Write(Utils.GetHash("Alternative", "clEquipmentSlot")); // Alternative
            pos0 = bw.Position;
            bw.Write(pos0);  // Save field size
            if (Alternative == null)
                bw.Write((Int32)(-1));
            else
            if (Alternative.Static_ObjectID != 0) // static object
            {
                bw.Write(-2); // static object indentificator
                bw.Write(Alternative.Static_ObjectID);
            }
            else
            {
                Int32 objHashCode0 = Alternative.HashID;
                bw.Write(objHashCode0);
                if (bw.ContainSavedObject(objHashCode0) == false)
                {
                    // Добавляем объект в список сохраненных
                    bw.AddToSaveObject(objHashCode0);
                    Alternative.SerializeBinVersionSafe(bw);
                }
            }
            writeSize0 = bw.Position;
            bw.Position = pos0;
            bw.Write(writeSize0); // Save field size
            bw.Position = writeSize0;
            // End Field
        }


        /// <summary>
        /// A missing file is ignored and leaves the slot unchanged; the same holds for the other
        /// file readers below.
        /// </summary>
        public override void DeserializeFromBinFile(String fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(String fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading type name written by SerializeBin() without checking it against this
        /// class, then reads the fields.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            Byte[] unz = Utils.DecompressData(data);

            using (GBufferReader br = new GBufferReader(unz, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in exactly the order SerializeBin writes them, starting at ID because
        /// callers consume the type name. For each reference, -1 gives null and -2 reads a static
        /// id to look up in ClassCreator.StaticObjects, with a zero or unknown id giving null. A
        /// hash this reader has already seen reuses that object. Any other hash is followed by a
        /// type name that ClassCreator.Create builds, and the object is registered under the hash
        /// before its fields are read.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int id_type = 0;
            int count1 = 0;
            
			ID = br.ReadInt64();
			count1 = br.ReadInt32();
			if (count1 == -1)
			{
				AbItems = null;
			}
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i1 = 0; i1 < count1; i1++)
				{
					id_type = br.ReadInt32();
					if (id_type == -1)
						AbItems.Add(null);
					else
					if (id_type == -2) // static object
					{
						long soID0 = br.ReadInt64();
						// A zero or unregistered id still adds a null entry, so the list keeps the
						// written count and indices.
						if (soID0 != 0 && ClassCreator.StaticObjects.ContainsKey(soID0))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[soID0]);
						else
							AbItems.Add(null);
					}
					else
					if (br.ContainReadObject(id_type))
						AbItems.Add((clAbilityItem)br.GetReadObject(id_type));
					else
					{
						// The type name comes from the stream, so a derived type can be created;
						// when the result is not a clAbilityItem, 'as' gives null and a null entry
						// is added.
						clAbilityItem fld_AbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (fld_AbItems != null)
						{
							// first add objecto to readed
							br.AddToReadObject(id_type, fld_AbItems);
							// Because the object was registered before this call, references back
							// to it from inside its own fields resolve to this instance instead of
							// creating another.
							fld_AbItems.DeserializeBin(br);
						}
						AbItems.Add(fld_AbItems);
					}
				}
			}
			Name_TagID = br.ReadInt64();
			// Alternative is decoded like a list entry, with the created object cast to
			// clEquipmentSlot.
			id_type = br.ReadInt32();
			if (id_type == -1)
				Alternative = null;
			else
			if (id_type == -2) // static object
			{
				long soID0 = br.ReadInt64();
				if (soID0 != 0 && ClassCreator.StaticObjects.ContainsKey(soID0))
				Alternative = (clEquipmentSlot)ClassCreator.StaticObjects[soID0];
				else
					Alternative = null;
			}
			else
			if (br.ContainReadObject(id_type))
				Alternative = (clEquipmentSlot)br.GetReadObject(id_type);
			else
			{
				// The new slot is also registered under its hash before its fields are read, for
				// the same reason as list items.
				Alternative = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;
				if (Alternative != null)
				{
					// first add objecto to readed
					br.AddToReadObject(id_type, Alternative);
					Alternative.DeserializeBin(br);
				}
			}
        }

        /// <summary>
        /// The byte[] overload skips the type name; the reader overload expects it already
        /// consumed. Both create the slot with the parameterless constructor, so OnObjectCreated
        /// fires.
        /// </summary>
        public static clEquipmentSlot DeserializeObject(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clEquipmentSlot DeserializeObject(GBufferReader br)
        {
            clEquipmentSlot newObj = new clEquipmentSlot();

            newObj.DeserializeBin(br);
            return newObj;
        }
        /// <summary>
        /// Maps field keys to readers for the version-safe format. Each field is registered twice,
        /// under the key matching the first string of a record and under the key matching the
        /// second. The table is shared by all instances and filled once by the static constructor.
        /// </summary>
        private static Dictionary<string, DReadclEquipmentSlotField> ReadField = new Dictionary<string, DReadclEquipmentSlotField>();

        static clEquipmentSlot()
        {
            // ID
            DReadclEquipmentSlotField readID = (br, obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
            ReadField[Utils.GetHash("ID", "long")] = readID;

            // AbItems
            DReadclEquipmentSlotField readAbItems = (br, obj) =>
            {
                int id_type = 0;
                int count1 = br.ReadInt32();
                if (count1 == -1)
                {
                    obj.AbItems = null;
                    // Returning early leaves obj.AbItems null, matching a null list on the writing
                    // side.
                    return;
                }
                obj.AbItems = new List<clAbilityItem>();
                for (int i1 = 0; i1 < count1; i1++)
                {
                    id_type = br.ReadInt32();
                    if (id_type == -1)
                        obj.AbItems.Add(null);
                    else if (id_type == -2) // static object
                    {
                        long soID0 = br.ReadInt64();
                        if (soID0 != 0 && ClassCreator.StaticObjects.ContainsKey(soID0))
                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[soID0]);
                        else
                            obj.AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(id_type))
                        obj.AbItems.Add((clAbilityItem)br.GetReadObject(id_type));
                    else
                    {
                        clAbilityItem fld = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (fld != null)
                        {
                            br.AddToReadObject(id_type, fld);
                            fld.DeserializeBinVersionSafe(br);
                        }
                        obj.AbItems.Add(fld);
                    }
                }
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

            // Name
            DReadclEquipmentSlotField readName = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(7737428261906684638L, 8L)] = readName;
            ReadField[Utils.GetHash("Name", "long")] = readName;

            // Alternative
            DReadclEquipmentSlotField readAlternative = (br, obj) =>
            {
                // Same decoding as readAbItems for one entry; a new slot is registered under its
                // hash before its own records are read.
                int id_type = br.ReadInt32();
                if (id_type == -1)
                    obj.Alternative = null;
                else if (id_type == -2) // static object
                {
                    long soID0 = br.ReadInt64();
                    if (soID0 != 0 && ClassCreator.StaticObjects.ContainsKey(soID0))
                        obj.Alternative = (clEquipmentSlot)ClassCreator.StaticObjects[soID0];
                    else
                        obj.Alternative = null;
                }
                else if (br.ContainReadObject(id_type))
                    obj.Alternative = (clEquipmentSlot)br.GetReadObject(id_type);
                else
                {
                    obj.Alternative = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;
                    if (obj.Alternative != null)
                    {
                        br.AddToReadObject(id_type, obj.Alternative);
                        obj.Alternative.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash(4495160396805852866L, 8530061676266133469L)] = readAlternative;
            ReadField[Utils.GetHash("Alternative", "clEquipmentSlot")] = readAlternative;
        }
        /// <summary>
        /// Reads one record header: the key, the name and the absolute end position. Dispatch tries
        /// the key first, then the name, logging an error when the key misses. When neither
        /// matches, it logs again and jumps to the end position so the next record starts in the
        /// right place. When a reader is found the end position is not used, so the reader must
        /// consume exactly the payload.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            String fieldKey = br.ReadString();
            String fieldName = br.ReadString();
            Int32 readedSize = br.ReadInt32();
            if (ReadField.ContainsKey(fieldKey))
                ReadField[fieldKey](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clEquipmentSlot." + fieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldName))
                    ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clEquipmentSlot." + fieldName + " not found. Goto next field.", "");
                    // This is an absolute offset, because the writer stored bw.Position rather
                    // than a length.
                    br.Position = readedSize;
                }
            }

        }
        public override void DeserializeFromBinFileVersionSafeZip(String fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(String fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Skips the leading type name before the field count, mirroring SerializeBinVersionSafe().
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            Byte[] unz = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unz, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clEquipmentSlot DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clEquipmentSlot DeserializeObjectVersionSafe(GBufferReader br)
        {
            clEquipmentSlot newObj = new clEquipmentSlot();

            newObj.DeserializeBinVersionSafe(br);
            return newObj;
        }


        /// <summary>
        /// Reads the field count, then that many records. Any exception stops reading, is logged
        /// through Error.AddError and makes the result false; fields read before the failure keep
        /// their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            Boolean success = true;

            try
            {
                Int32 fieldCount = br.ReadInt32();
                for (int iField = 0; iField < fieldCount; iField++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                success = false;
                Error.AddError(e.Message, "");
            }
            return success;
        }


        /// <summary>
        /// Adds to pc's maximum the number of items a text save of this slot writes, walking the
        /// same fields as Save. Example: with a nonzero ID, two static AbItems, a nonzero Name and
        /// no Alternative, the total is 1+1+(1+1+2+1)+1+1 = 9, matching the opening item, ID, list
        /// opening, Count, two entries, list end, Name and closing item that Save writes.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (ID != 0) pc.IncMax(1);

            if (AbItems != null)        // CLASS , CountRecomended = 16
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i0 = 0; i0 < AbItems.Count; i0++)
                {
                    if (AbItems[i0] != null)
                    {
                        if (AbItems[i0].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // Uses GetHashCode and marks the object before recursing, as Save does
                            // with fs.ObjSet, so counting and saving agree on which objects are
                            // repeats.
                            if (!pc.ObjSet.Contains(AbItems[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i0].GetHashCode());
                                AbItems[i0].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Name_TagID != 0) pc.IncMax(1);

            if (Alternative != null)        // CLASS
            {
                if (Alternative.clEquipmentSlot_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Alternative.GetHashCode()))
                    {
                        pc.ObjSet.Add(Alternative.GetHashCode());
                        Alternative.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// Counts the progress maximum first when a progress object is given, builds the whole text
        /// in memory, then writes it to fileName in one call; SaveStr instead passes fileName to
        /// FileStringSaver.
        /// </summary>
        public override void Save(String fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            byte[] fileData = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The top-level object uses its class id as its objID and the unsigned GetHashCode
                // value as its hash.
                Save(fs, "clEquipmentSlot", "7660DDE67E0417DD", ((uint)GetHashCode()).ToString(), "");

                fileData = fs.ToArray();
            }

            File.WriteAllBytes(fileName, fileData);
        }

        public override void SaveStr(String fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clEquipmentSlot", "7660DDE67E0417DD", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an 'O' item that opens the object, a 'P' item per nonzero scalar, the AbItems
        /// list as a nested 'O'...'E' block that starts with a Count item, then Alternative, and
        /// last an 'E' item with objName and objID. An empty objID writes a bare opening item
        /// without class or field ids, which is how list entries are written, so their closing 'E'
        /// also has an empty FieldID.
        /// </summary>
        public override void Save(FileStringSaver fs, String objName, String objID, String objHash, String key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7660DDE67E0417DD", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (AbItems != null)
            {
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (var i0 = 0; i0 < AbItems.Count; i0++)
                {
                    if (AbItems[i0] != null)
                    {
                        if (AbItems[i0].clAbilityItem_ObjectID != 0)
                        {
                            // A static item becomes a single 'P' item carrying only its static id,
                            // which Load resolves through ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", StaticID = AbItems[i0].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // An object already in fs.ObjSet becomes a 'P' item with only its
                            // hash, which Load resolves from objects it has already read.
                            if (!fs.ObjSet.Contains(AbItems[i0].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i0].GetHashCode());
                                AbItems[i0].Save(fs, "AbItems[" + i0 + "]", String.Empty, ((uint)AbItems[i0].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", Hash = ((uint)AbItems[i0].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            // A zero ID or Name_TagID is not written, so Load leaves that field at whatever value
            // the object already holds.
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6B60DE0272041ADE", Value = Name_TagID.ToString() });
            if (Alternative != null)
            {
                if (Alternative.clEquipmentSlot_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Alternative", ClassID = "7660DDE67E0417DD", FieldType = "Class", FieldID = "3E62049084044EC2", StaticID = Alternative.clEquipmentSlot_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Alternative.GetHashCode()))
                    {
                        fs.ObjSet.Add(Alternative.GetHashCode());
                        Alternative.Save(fs, "Alternative", "3E62049084044EC2", ((uint)Alternative.GetHashCode()).ToString());
                    }
                    else
                    {
                        // A repeated Alternative carries its class and field ids, so Load enters
                        // the Alternative case and resolves it by hash.
                        fs.Write(new FSItem('P') { Name = "Alternative", Hash = ((uint)Alternative.GetHashCode()).ToString(), ClassID = "7660DDE67E0417DD", FieldType = "Class", FieldID = "3E62049084044EC2" });
                    }
                }
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }
            }
        }

        public override void LoadStr(String fileName, ProgressCalc prg = null)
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
        /// Reads items until any 'E' item or the end of input. Nested blocks consume their own
        /// closing item, so the 'E' that stops this loop is normally this object's own. It
        /// dispatches on FieldID and skips items with unknown FieldIDs one at a time. The first
        /// item of a top-level load is the object's own opening item, which matches no case and is
        /// skipped. For a known field, the recorded type is checked; when it does not match, the
        /// loader reads forward to an 'E' with the same FieldID or to the end of input.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem FSI = sr.Read();
                if (FSI.Mode == 'E')
                {
                    return;
                }
                switch (FSI.FieldID)
                {
                    case "31826FA7165422C5":    // ID - Long
                    {
                        FSItem item1 = FSI; if (FSI.FieldType == "Long") { if (item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5") continue; ID = item1.AsLong(); } else if (item1.Mode != 'E' || (item1.Mode == 'E' && item1.FieldID != "31826FA7165422C5")) { do { item1 = sr.Read(); } while ((item1.Mode != 'E' || item1.FieldID != "31826FA7165422C5") && !sr.EndFile); } }
                        break;
                    case "1759FEC925AAF072":    // AbItems - List[clAbilityItem]
                    {
                        // Reads the Count item and allocates that many null entries; an unparsable
                        // count gives 0 and an empty list. For each entry, a nonzero StaticID
                        // resolves through ClassCreator.StaticObjects, otherwise a known hash
                        // reuses an already loaded object, and otherwise an opening item creates a
                        // clAbilityItem, registers it under its hash, and loads it up to its own
                        // closing 'E'. An early 'E' for this list stops the loop with the
                        // remaining entries null, and then the loader reads forward to the list's
                        // closing 'E'.
                        FSItem item2 = FSI; if (FSI.ListType == "List" && FSI.FieldType == "Class" && FSI.ClassID == "3B59FE6DC544EA69") { item2 = sr.Read(); int cnt0; int.TryParse(item2.Value, out cnt0); AbItems = new List<clAbilityItem>(new clAbilityItem[cnt0]); for (int i0 = 0; i0 < cnt0; i0++) { item2 = sr.Read(); if (item2.Mode == 'E' && item2.FieldID == "1759FEC925AAF072") { break; } long staticID0 = 0; UInt32 hash0 = 0; clAbilityItem obj0 = null; if (!string.IsNullOrEmpty(item2.StaticID) && item2.StaticID != "0") long.TryParse(item2.StaticID, out staticID0); if (staticID0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID0)) obj0 = (clAbilityItem)ClassCreator.StaticObjects[staticID0]; else { if (!string.IsNullOrEmpty(item2.Hash) && item2.Hash != "0") UInt32.TryParse(item2.Hash, out hash0); if (hash0 != 0 && sr.Exists(hash0)) obj0 = (clAbilityItem)sr.Objects[hash0]; else { if (item2.Mode != 'P') { obj0 = new clAbilityItem(); if (hash0 != 0) sr.Objects[hash0] = obj0; obj0.Load(sr); } } } AbItems[i0] = obj0; } } if (!(item2.Mode == 'E' && item2.FieldID == "1759FEC925AAF072")) { do { item2 = sr.Read(); } while (!(item2.Mode == 'E' && item2.FieldID == "1759FEC925AAF072") && !sr.EndFile); } }
                        break;
                    case "6B60DE0272041ADE":    // Name - Long
                    {
                        // Same handling as ID, applied to Name_TagID.
                        FSItem item3 = FSI; if (FSI.FieldType == "Long") { if (item3.Mode == 'E' && item3.FieldID == "6B60DE0272041ADE") continue; Name_TagID = item3.AsLong(); } else if (item3.Mode != 'E' || (item3.Mode == 'E' && item3.FieldID != "6B60DE0272041ADE")) { do { item3 = sr.Read(); } while ((item3.Mode != 'E' || item3.FieldID != "6B60DE0272041ADE") && !sr.EndFile); } }
                        break;
                    case "3E62049084044EC2":    // Alternative - clEquipmentSlot
                    {
                        // Uses the same resolution order as list entries: static id, then a hash
                        // already loaded, then a new slot loaded from the following items when
                        // this item opens a block. A 'P' item whose hash is unknown sets
                        // Alternative to null.
                        FSItem item4 = FSI; if (FSI.FieldType == "Class" && FSI.ClassID == "7660DDE67E0417DD") { if (item4.Mode == 'E' && item4.FieldID == "3E62049084044EC2") { break; } long staticID0 = 0; UInt32 hash0 = 0; clEquipmentSlot obj0 = null; if (!string.IsNullOrEmpty(item4.StaticID) && item4.StaticID != "0") long.TryParse(item4.StaticID, out staticID0); if (staticID0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID0)) obj0 = (clEquipmentSlot)ClassCreator.StaticObjects[staticID0]; else { if (!string.IsNullOrEmpty(item4.Hash) && item4.Hash != "0") UInt32.TryParse(item4.Hash, out hash0); if (hash0 != 0 && sr.Exists(hash0)) obj0 = (clEquipmentSlot)sr.Objects[hash0]; else { if (item4.Mode != 'P') { obj0 = new clEquipmentSlot(); if (hash0 != 0) sr.Objects[hash0] = obj0; obj0.Load(sr); } } } Alternative = obj0; } else if (item4.Mode != 'E' || (item4.Mode == 'E' && item4.FieldID != "3E62049084044EC2")) { do { item4 = sr.Read(); } while ((item4.Mode != 'E' || item4.FieldID != "3E62049084044EC2") && !sr.EndFile); } }
                        break;
                }
            }
        }



        /// <summary>
        /// Parses the mod text, finds the clEquipmentSlot object under the root, and applies it
        /// only when it has at least one field. The root is freed afterwards even when applying
        /// throws, and the exception is rethrown.
        /// </summary>
        public override void LoadMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clEquipmentSlot");

                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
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
        /// Patches this slot in place, so only fields present in the mod change; ID and Name are
        /// overwritten when present. Each AbItems entry with a nonzero StaticObjectID updates the
        /// first current item with that static id. If none matches, a new item is built from the
        /// entry, appended, and registered under that id in both ClassCreator.StaticObjects and
        /// AllStaticObjects. Entries without a StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            Int64 objectStaticObjectID;
            ReadItem propObj;
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            propObj = sr.ReadObject("AbItems");
            if (propObj != null)
            {
                foreach (var kv in propObj.Fields)
                {
                    objectStaticObjectID = 0;
                    if (kv.Value.Exists("StaticObjectID"))
                        objectStaticObjectID = kv.Value.ReadInt64("StaticObjectID");
                    if (objectStaticObjectID != 0)
                    {
                        // Изменен статичный объект
                        clAbilityItem newVal = null;
                        foreach (var cl in AbItems)
                            if (cl != null && cl.Static_ObjectID == objectStaticObjectID)
                            {
                                newVal = cl;
                                break;
                            }
                        if (newVal != null)
                        {
                            newVal.LoadMod(kv.Value);
                        }
                        else
                        // Создать объект-статичного нет пока
                        {
                            if (sr.Exists("AbItems"))
                            {
                                newVal = new clAbilityItem();
                                newVal.LoadMod(kv.Value);
                                AbItems.Add(newVal);
                                if (kv.Value.Exists("StaticObjectID"))
                                {
                                    newVal.clAbilityItem_ObjectID = kv.Value.ReadInt64("StaticObjectID");

                                    // Зарегистрируем новый объект
                                    ClassCreator.StaticObjects[newVal.clAbilityItem_ObjectID] = newVal;
                                    ClassCreator.AllStaticObjects[newVal.clAbilityItem_ObjectID] = newVal;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
            // A ValueID switches Alternative to the slot registered under that id in
            // AllStaticObjects and leaves it unchanged when the id is zero or unknown. Without a
            // ValueID, the mod's fields are applied to the current Alternative.
            if (sr.Exists("Alternative"))
            {
                propObj = sr.ReadObject("Alternative");
                if (propObj != null)
                {
                    if (propObj.Exists("ValueID"))
                    {
                        objectStaticObjectID = propObj.ReadInt64("ValueID");
                        if (objectStaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectStaticObjectID))
                            Alternative = (clEquipmentSlot)ClassCreator.AllStaticObjects[objectStaticObjectID];
                    }
                    else
                    {
                        Alternative.LoadMod(propObj);
                    }
                }
            }
        }
        /// <summary>
        /// Same parsing, freeing and rethrowing as LoadMod(string), but it applies the object
        /// through InitMod.
        /// </summary>
        public override void InitMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clEquipmentSlot");

                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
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
        /// Narrower than LoadMod: it only forwards InitMod to existing AbItems entries matched by
        /// StaticObjectID and repoints Alternative by ValueID. It never creates or registers items,
        /// never touches ID or Name, and ignores an Alternative block without a ValueID.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

            Int64 objectStaticObjectID;
            ReadItem propObj;
            propObj = sr.ReadObject("AbItems");
            if (propObj != null)
            {
                foreach (var kv in propObj.Fields)
                {
                    objectStaticObjectID = 0;
                    if (kv.Value.Exists("StaticObjectID"))
                        objectStaticObjectID = kv.Value.ReadInt64("StaticObjectID");
                    if (objectStaticObjectID != 0)
                    {
                        // Изменен статичный объект
                        clAbilityItem newVal = null;
                        foreach (var cl in AbItems)
                            if (cl != null && cl.Static_ObjectID == objectStaticObjectID)
                            {
                                newVal = cl;
                                break;
                            }
                        if (newVal != null)
                        {
                            newVal.InitMod(kv.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Alternative"))
            {
                propObj = sr.ReadObject("Alternative");
                if (propObj != null)
                {
                    if (propObj.Exists("ValueID"))
                    {
                        objectStaticObjectID = propObj.ReadInt64("ValueID");
                        if (objectStaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectStaticObjectID))
                            Alternative = (clEquipmentSlot)ClassCreator.AllStaticObjects[objectStaticObjectID];
                    }
				}
            }
        }



        /// <summary>
        /// An empty tag name defaults to the class name, which is also the tag the static
        /// Deserialize looks for by default.
        /// </summary>
        public override String Serialize(String tag_name)
        {
            if (tag_name == "")
                tag_name = "clEquipmentSlot";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object block holding ClassID, ID, an AbItems sub-block, Name and Alternative,
        /// with ID and Name written even when zero. A static item or alternative is written as a
        /// '.ObjectID' field. Any other one is written as a '.Hash' field and, the first time its
        /// hash is absent from sw.ObjSet, also as a nested block named after the field.
        /// </summary>
        public override void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "")
                tag_name = "clEquipmentSlot";
			if (sw == null)
                sw = new GStringWriter();

			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x7660DDE67E0417DD);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				// Count includes null entries, which write nothing below, so Deserialize restores
				// the original length and leaves those indices null.
				sw.WriteField("Count", AbItems.Count);
				for (int i0 = 0; i0 < AbItems.Count; i0++)
				{
					if (AbItems[i0] != null)
					{
						if (AbItems[i0].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems[" + i0 + "].ObjectID", AbItems[i0].clAbilityItem_ObjectID);
						}
						else
						{
                            // The hash field is written on every reference, so a reader can
                            // resolve repeats by hash alone.
                            sw.WriteField("AbItems[" + i0 + "].Hash", AbItems[i0].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i0].GetHashCode()))
                            {
                                AbItems[i0].Serialize(sw, "AbItems[" + i0 + "]");
                                sw.ObjSet.Add(AbItems[i0].GetHashCode());
                            }
                        }
					}
				}
			sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Name", Name_TagID);
			if (Alternative != null)
			{
				if (Alternative.clEquipmentSlot_ObjectID != 0)
				{
					sw.WriteField("Alternative.ObjectID", Alternative.clEquipmentSlot_ObjectID);
				}
				else
				{
                    sw.WriteField("Alternative.Hash", Alternative.GetHashCode());
                    if (!sw.ObjSet.Contains(Alternative.GetHashCode()))
                    {
                        Alternative.Serialize(sw, "Alternative");
                        sw.ObjSet.Add(Alternative.GetHashCode());
                    }
                }
			}
			sw.WriteEndObject(tag_name);
		}
        /// <summary>
        /// Returns null when there is no root or the tagged block is missing or empty. When the
        /// block's ClassID differs from this class's id, an empty new slot is returned instead of
        /// null.
        /// </summary>
        public static clEquipmentSlot Deserialize(String data, String tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clEquipmentSlot";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clEquipmentSlot newValue = new clEquipmentSlot();
                            var cid = ri.ReadInt64("ClassID"); if (cid == 0x7660DDE67E0417DD)
                                newValue.Deserialize(ri, isStatic);
                            return newValue;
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
        /// Resets AbItems to an empty list and Alternative to null before reading, so fields absent
        /// from sr end up empty instead of keeping old values. With isStatic and a StaticObjectID
        /// present, the slot takes that id and registers itself in AllStaticObjects unless the id
        /// is already taken. List entries and Alternative resolve by static ObjectID first, then by
        /// a hash this StringReader has already read, then by reading a new object from the nested
        /// block and registering it under its hash after it is read.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
			AbItems = new List<clAbilityItem>();
			Alternative = null;
            if(sr != null)
            {
				int hash;
				Int64 soID;
				ReadItem item;
                if (sr.Exists("StaticObjectID") & isStatic)
				{
					clEquipmentSlot_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clEquipmentSlot_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clEquipmentSlot_ObjectID))
						ClassCreator.AllStaticObjects[clEquipmentSlot_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");

				item = sr.ReadObject("AbItems");
				if(item != null)
				{
					// Example: Count 3 with only AbItems[0].ObjectID and AbItems[2].Hash present
					// gives [static item, object resolved by hash or read from its block, null].
					Int32 cnt = item.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
					for (Int32 i = 0; i < cnt; i++) 
					{ 
						if (item.Exists("AbItems[" + i + "].ObjectID"))
						{
							soID = item.ReadInt64("AbItems[" + i + "].ObjectID");
							// A zero or unregistered static id leaves the entry null.
							if (soID != 0 && ClassCreator.StaticObjects.ContainsKey(soID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[soID];
						}
						else
						if (item.Exists("AbItems[" + i + "]") || item.Exists("AbItems[" + i + "].Hash"))
						{
							hash = item.ReadInt32("AbItems[" + i + "].Hash");
							if (hash != 0 && item.StringReader.Exists(hash))
							{
								AbItems[i] = (clAbilityItem)item.StringReader.Objects[hash];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
                                ReadItem propObj = item.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(propObj, isStatic);
								if (hash != 0) item.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}
				Name_TagID = sr.ReadInt64("Name");

				if (sr.Exists("Alternative.ObjectID"))
				{
					soID = sr.ReadInt64("Alternative.ObjectID");
					if (soID != 0 && ClassCreator.StaticObjects.ContainsKey(soID)) Alternative = (clEquipmentSlot)ClassCreator.StaticObjects[soID];
				}
				else
				if (sr.Exists("Alternative") || sr.Exists("Alternative.Hash"))
				{
					// Alternative resolves like a list entry, with the nested block read from the
					// "Alternative" object.
					hash = sr.ReadInt32("Alternative.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Alternative = (clEquipmentSlot)sr.StringReader.Objects[hash];
					}
					else
					{
						Alternative = new clEquipmentSlot();
                        ReadItem propObj = sr.ReadObject("Alternative");
                        Alternative.Deserialize(propObj, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Alternative;
					}
				}
			}
        }

    }
}
