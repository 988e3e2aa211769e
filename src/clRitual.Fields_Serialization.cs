/*
 * Copies a ritual and moves it through five storage forms: a positional binary stream, a
 * version-tolerant binary stream keyed by field hashes, a tagged text stream, a mod overlay read
 * by LoadMod and InitMod, and a named-field tree written by GStringWriter. The binary writers and
 * readers handle ID, AbItems, Spell, Character, Location and EnergyBalance in that order, so each
 * reader must match its writer's sequence. A referenced object with a nonzero static object ID is
 * stored as that ID and looked up in ClassCreator's registries on load. Any other object is
 * written in full the first time it is met and afterwards only as a hash handle, so shared objects
 * stay shared. Loaders other than InitMod set EnergyBalance through its property, which raises
 * OnEnergyBalanceChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    partial class clRitual
    {
        /// <summary>
        /// Nonzero marks this ritual as a static object. Static_ObjectID returns this value, and
        /// Deserialize fills it from StaticObjectID when asked to load a static object, registering
        /// this instance under that ID.
        /// </summary>
        public long clRitual_ObjectID;
        /// <summary>
        /// Called by the EnergyBalance setter with the ritual, the previous value and the new
        /// value. It is an instance field, so a ritual made by the copy constructor or by
        /// DeserializeObject starts with no handler.
        /// </summary>
        public DCBAction<clRitual, int, int> OnEnergyBalanceChanged;

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Spell, Character and Location are held by reference. The copy constructor shares one of
        /// them when its static object ID is registered in ClassCreator.StaticObjects, and
        /// duplicates it otherwise.
        /// </summary>
        public clSpell Spell = null;
        public clCharacter Character = null;
        public clLocation Location = null;
        /// <summary>
        /// Written only through the EnergyBalance setter in this class, so every change made here
        /// reaches the change callback.
        /// </summary>
        private int f_EnergyBalance = 0;

        public int EnergyBalance
        {
            get { return f_EnergyBalance; }
            set
            {
                // The field is updated before the callback runs, so a handler that reads
                // EnergyBalance sees the new value. The callback runs on every assignment,
                // including one that does not change the value: setting 3 over 3 still invokes it
                // with old 3 and new 3.
                int oldValue = f_EnergyBalance;
                f_EnergyBalance = value;
                if (OnEnergyBalanceChanged != null) OnEnergyBalanceChanged.Invoke(this, oldValue, value);
            }
        }
        //*********************************************
        public override long Static_ObjectID
        {
            // Zero means the ritual is not static. This file applies the same test to Spell,
            // Character, Location and the ability items to choose between writing an ID and
            // writing the whole object.
            get { return clRitual_ObjectID; }
        }
        //********************************************

        public void CopyFrom(clRitual obj)
        {
            // Shallow copy. ID is copied as well, so both rituals then carry the same ID. AbItems
            // becomes the same list instance, so adding to one ritual's list also changes the
            // other's. A null source leaves this ritual untouched.
            if (obj == null) return;

            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Spell = obj.Spell;
            this.Character = obj.Character;
            this.Location = obj.Location;
            // Goes through the setter, so this ritual's own handler fires with its old balance and
            // the copied one; the source's handler is not involved.
            this.EnergyBalance = obj.EnergyBalance;
        }

        /// <summary>
        /// Deep copy with a fresh ID from Uin.NewUIN. This constructor does not chain to the
        /// parameterless one, so OnObjectCreated is not raised for rituals built here.
        /// </summary>
        public clRitual(clRitual obj)
        {
            // Returning here skips the ID assignment too, so a null source yields a ritual whose
            // ID this constructor never set.
            if (obj == null) return;
            //Копирование по значению

            this.ID = Uin.NewUIN;
            // A null list stays null. Each null entry stays null at the same index, so the copy's
            // indices line up with the source's.
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // An item whose static ID is registered is shared by reference, since the
                        // registry keeps a single object per ID. Every other item is duplicated
                        // through the clAbilityItem copy constructor. Example: the source list
                        // [registered item 7, plain item A] yields [the same item 7, a new copy of
                        // A].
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
            if (obj.Spell != null)
            {
                // Same share-or-copy rule as the list entries: a registered static spell is shared
                // with the source, and any other spell is duplicated.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Spell.Static_ObjectID))
                {
                    this.Spell = obj.Spell;
                }
                else
                {
                    this.Spell = new clSpell(obj.Spell);
                }
            }
            else this.Spell = null;
            if (obj.Character != null)
            {
                // A registered static character is shared with the source; any other character is
                // copied through the clCharacter copy constructor.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
                {
                    this.Character = obj.Character;
                }
                else
                {
                    this.Character = new clCharacter(obj.Character);
                }
            }
            else this.Character = null;
            if (obj.Location != null)
            {
                // Locations follow the same rule, so only an unregistered location gets a separate
                // instance in the copy.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                {
                    this.Location = obj.Location;
                }
                else
                {
                    this.Location = new clLocation(obj.Location);
                }
            }
            else this.Location = null;
            // The new ritual has no change handler yet, so this assignment through the setter
            // notifies no one.
            this.EnergyBalance = obj.EnergyBalance;
        }

        /// <summary>
        /// Clears the referenced spell, character and location objects themselves and keeps the
        /// references, so any other holder of those same objects sees them cleared as well.
        /// EnergyBalance goes through the setter, so a handler on a ritual with balance 7 is called
        /// with old 7 and new 0.
        /// </summary>
        public override void Clear()
        {
            if (Spell != null) Spell.Clear();
            if (Character != null) Character.Clear();
            if (Location != null) Location.Clear();
            EnergyBalance = 0;
            // The base clear runs last, after this class's own references and balance have been
            // handled.
            base.Clear();
        }

        public clRitual Clone()
        {
            // Returns the deep copy made by the copy constructor: a new ID, registered static
            // references shared, and everything else duplicated.
            return new clRitual(this);
        }
        //**********************************************

        /// <summary>
        /// Сохраняет бинарно в файл
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the uncompressed positional form. It includes the leading class name, which
            // the DeserializeBin overloads skip.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Сохраняет в сжатом виде в файл
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compresses the whole positional stream with Utils.CompressData.
            // DeserializeFromBinFileZip reads it back because it decompresses before parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Сохраняет бинарно в массив байт
        /// </summary>
        public override byte[] SerializeBin()
        {
            // Each call uses a new writer, and the bytes are taken with ToArray before the using
            // block disposes it.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Сохраняет в сжатом виде в массив байт
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // Compression is applied to the finished byte array, so a reader has to decompress
                // all of it before any field can be parsed.
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Сохраняет бинарно в буфер записи
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name comes first so that a reader can pick the type. Top-level readers
            // skip it with ReadString, and a containing object's reader passes it to
            // ClassCreator.Create before giving the rest of the stream to the new object.
            bw.Write("clRitual");//ClassName
            //****** Начало сериализации ************
            bw.Write(ID);
            //  List
            if (AbItems == null) bw.Write((int)-1); else
            {
                // Count comes before the entries. A null list is written as a bare -1 instead,
                // which the reader turns back into null and not into an empty list.
                bw.Write(AbItems.Count);
                for (int index_AbItems = 0; index_AbItems < AbItems.Count; index_AbItems++)
                {
                    // Each entry starts with an int tag: -1 for null, -2 followed by the long
                    // static ID for a static item, or the item's HashID for any other item.
                    // Example: the list [null, static item 42] is written as 2, -1, -2, 42.
                    if (AbItems[index_AbItems] == null) bw.Write((int)-1); else
                        if (AbItems[index_AbItems].Static_ObjectID != 0)
                        {
                            bw.Write((int)-2);//Статический объект
                            bw.Write(AbItems[index_AbItems].Static_ObjectID);
                        }
                        else
                        {
                            // The HashID is written every time the item appears, but the item's
                            // body follows only the first time this writer sees it. A later
                            // occurrence is just the handle, and the reader maps it to the object
                            // it already built.
                            int hash_code_of_object = AbItems[index_AbItems].HashID;
                            bw.Write(hash_code_of_object);
                            if (!bw.ContainSavedObject(hash_code_of_object))
                            {
                                // The hash is marked before recursing, so a nested path that leads
                                // back to this same item finds it marked and writes only the
                                // handle, which ends the recursion.
                                bw.AddToSaveObject(hash_code_of_object);
                                AbItems[index_AbItems].SerializeBin(bw);
                            }
                        }
                }
            }
            //*****
            if (Spell == null) bw.Write((int)-1);
            else
                if (Spell.Static_ObjectID != 0)
            {
                // Spell is encoded like a single list entry: -1, or -2 with its long static ID, or
                // its HashID followed by its body the first time it is seen.
                bw.Write((int)-2);//Статический объект
                bw.Write(Spell.Static_ObjectID);
            }
            else
            {
                int hash_code_of_object = Spell.HashID;
                bw.Write(hash_code_of_object);
                if (!bw.ContainSavedObject(hash_code_of_object))
                {
                    bw.AddToSaveObject(hash_code_of_object);
                    Spell.SerializeBin(bw);
                }
            }
            //*****
            if (Character == null) bw.Write((int)-1);
            else
                if (Character.Static_ObjectID != 0)
            {
                bw.Write((int)-2);//Статический объект
                bw.Write(Character.Static_ObjectID);
            }
            else
            {
                // Character uses the same encoding. If an object with this HashID was already
                // written earlier in this stream, only the handle is written here.
                int hash_code_of_object = Character.HashID;
                bw.Write(hash_code_of_object);
                if (!bw.ContainSavedObject(hash_code_of_object))
                {
                    bw.AddToSaveObject(hash_code_of_object);
                    Character.SerializeBin(bw);
                }
            }
            //*****
            if (Location == null) bw.Write((int)-1);
            else
                if (Location.Static_ObjectID != 0)
            {
                bw.Write((int)-2);//Статический объект
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                // Location is the last reference, and the reader expects this exact order. A field
                // inserted anywhere in this method needs the same insertion in
                // DeserializeBin(GBufferReader).
                int hash_code_of_object = Location.HashID;
                bw.Write(hash_code_of_object);
                if (!bw.ContainSavedObject(hash_code_of_object))
                {
                    bw.AddToSaveObject(hash_code_of_object);
                    Location.SerializeBin(bw);
                }
            }
            //*****
            bw.Write(EnergyBalance);
            //******** Конец сериализации ************
        }


        /// <summary>
        /// Сохраняет бинарно в файл, устойчивая к изменениям версионности классов
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the field-keyed form. A stored field is matched by its hash ID or, failing
            // that, by its hash name, so the data stays readable after fields are added or
            // removed, as long as ReadField still has a key for each field that should be loaded.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Сохраняет бинарно в файл в сжатом виде, устойчивая к изменениям версионности классов
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compressed variant; DeserializeFromBinFileVersionSafeZip reads it back.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Сохраняет бинарно в массив байтов, устойчивая к изменениям версионности классов
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                // Same fresh-writer pattern as SerializeBin. The bytes start with the class name,
                // which the byte-array version-safe readers skip.
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Сохраняет бинарно в сжатом виде в массив байтов, устойчивая к изменениям версионности классов
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Сохраняет бинарно в буфер записи, устойчивый к изменениям версионности классов
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // After the class name the writer puts a field count, then a block for each field made
            // of hash ID, hash name, an int slot for the end position, and the field's data. The
            // reader loops over the count, so the count must equal the number of blocks written
            // below: six here, one each for ID, AbItems, Spell, Character, Location and
            // EnergyBalance.
            bw.Write("clRitual");//ClassName
            //****** Начало сериализации ************
            //Количество полей
            bw.Write(6);

            //  ID  {long}
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));//HashID
            // The hash name is the fallback key. ReadField stores each field's reader under both
            // keys, so data whose hash ID no longer matches can still be read by its name and type
            // pair.
            bw.Write(Utils.GetHash("ID", "long"));//HashName
            int position0 = bw.Position;
            // The placeholder is an int, the same width as the value written into it later, so
            // overwriting it does not shift the bytes that follow.
            bw.Write(position0);//Резерв для размера поля
            bw.Write(ID);
            int position1 = bw.Position;
            // The writer jumps back to the slot, stores the position just past the field, then
            // returns to the end. The stored value is that absolute position, not a length. For
            // example, a slot at 100 for a field ending at 112 holds 112, and a reader that cannot
            // match the field sets its position to 112 to skip it.
            bw.Position = position0;
            bw.Write(position1);//Размер поля
            // Restoring the end position is required. Without it, the next block would be written
            // at the slot's end and overwrite the field data just written.
            bw.Position = position1;


            //  AbItems  {List<clAbilityItem>}
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));//HashID
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));//HashName
            position0 = bw.Position;
            bw.Write(position0);//Резерв для размера поля
            //  List
            if (AbItems == null) bw.Write((int)-1); else
            {
                // The list body uses the same tags as the positional form. Nested items are
                // written with SerializeBinVersionSafe, so each nested item carries its own class
                // name, field count and field blocks.
                bw.Write(AbItems.Count);
                for (int index_AbItems = 0; index_AbItems < AbItems.Count; index_AbItems++)
                {
                    if (AbItems[index_AbItems] == null) bw.Write((int)-1); else
                        if (AbItems[index_AbItems].Static_ObjectID != 0)
                        {
                            bw.Write((int)-2);//Статический объект
                            bw.Write(AbItems[index_AbItems].Static_ObjectID);
                        }
                        else
                        {
                            int hash_code_of_object = AbItems[index_AbItems].HashID;
                            bw.Write(hash_code_of_object);
                            if (!bw.ContainSavedObject(hash_code_of_object))
                            {
                                bw.AddToSaveObject(hash_code_of_object);
                                AbItems[index_AbItems].SerializeBinVersionSafe(bw);
                            }
                        }
                }
            }

            // The end position is taken after all nested items, so skipping this field also skips
            // every item body written inside it.
            position1 = bw.Position;
            bw.Position = position0;
            bw.Write(position1);//Размер поля
            bw.Position = position1;


            //  Spell  {clSpell}
            bw.Write(Utils.GetHash(3976670459260528701L, 1946404583668486749L));//HashID
            bw.Write(Utils.GetHash("Spell", "clSpell"));//HashName
            position0 = bw.Position;
            bw.Write(position0);//Резерв для размера поля
            //*****
            if (Spell == null) bw.Write((int)-1);
            else
                if (Spell.Static_ObjectID != 0)
            {
                bw.Write((int)-2);//Статический объект
                bw.Write(Spell.Static_ObjectID);
            }
            else
            {
                int hash_code_of_object = Spell.HashID;
                bw.Write(hash_code_of_object);
                if (!bw.ContainSavedObject(hash_code_of_object))
                {
                    bw.AddToSaveObject(hash_code_of_object);
                    // A nested spell's own field blocks sit inside this field's span. Their end
                    // positions are absolute positions in the same buffer, so they stay valid as
                    // jump targets.
                    Spell.SerializeBinVersionSafe(bw);
                }
            }

            position1 = bw.Position;
            bw.Position = position0;
            bw.Write(position1);//Размер поля
            bw.Position = position1;


            //  Character  {clCharacter}
            bw.Write(Utils.GetHash(517906068685416741L, 8503402090408999174L));//HashID
            bw.Write(Utils.GetHash("Character", "clCharacter"));//HashName
            position0 = bw.Position;
            bw.Write(position0);//Резерв для размера поля
            //*****
            if (Character == null) bw.Write((int)-1);
            else
                if (Character.Static_ObjectID != 0)
            {
                bw.Write((int)-2);//Статический объект
                bw.Write(Character.Static_ObjectID);
            }
            else
            {
                int hash_code_of_object = Character.HashID;
                bw.Write(hash_code_of_object);
                if (!bw.ContainSavedObject(hash_code_of_object))
                {
                    bw.AddToSaveObject(hash_code_of_object);
                    Character.SerializeBinVersionSafe(bw);
                }
            }

            position1 = bw.Position;
            bw.Position = position0;
            bw.Write(position1);//Размер поля
            bw.Position = position1;


            //  Location  {clLocation}
            bw.Write(Utils.GetHash(1670827736014482409L, 8233199136616433080L));//HashID
            bw.Write(Utils.GetHash("Location", "clLocation"));//HashName
            position0 = bw.Position;
            bw.Write(position0);//Резерв для размера поля
            //*****
            if (Location == null) bw.Write((int)-1);
            else
                if (Location.Static_ObjectID != 0)
            {
                bw.Write((int)-2);//Статический объект
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int hash_code_of_object = Location.HashID;
                bw.Write(hash_code_of_object);
                if (!bw.ContainSavedObject(hash_code_of_object))
                {
                    bw.AddToSaveObject(hash_code_of_object);
                    Location.SerializeBinVersionSafe(bw);
                }
            }

            position1 = bw.Position;
            bw.Position = position0;
            bw.Write(position1);//Размер поля
            bw.Position = position1;


            //  EnergyBalance  {int}
            bw.Write(Utils.GetHash(7867781149442141189L, 1L));//HashID
            // EnergyBalance follows the same reserve, write and back-patch sequence as the other
            // blocks. It is the sixth and last, which matches the count written at the start.
            bw.Write(Utils.GetHash("EnergyBalance", "int"));//HashName
            position0 = bw.Position;
            bw.Write(position0);//Резерв для размера поля
            bw.Write(EnergyBalance);
            position1 = bw.Position;
            bw.Position = position0;
            bw.Write(position1);//Размер поля
            bw.Position = position1;

            //******** Конец сериализации ************
        }
        //***********************************************

        /// <summary>
        /// Читает бинарно из файла
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file returns silently and leaves the ritual unchanged. A file that exists
            // is read whole and parsed from its first byte.
            if (!File.Exists(fileName)) return;
            DeserializeBin(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Читает бинарно из сжатого в ZIP файла
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (!File.Exists(fileName)) return;
            // The file must hold the compressed positional form. It is decompressed in memory
            // before parsing.
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Десериализация из массива байт
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // The leading class name is read and discarded without being checked, so the
                // remaining bytes are always parsed as a ritual body.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализация из сжатого в ZIP массива байт
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            // Decompresses first; after that the steps match DeserializeBin(byte[]).
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Чтение
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Reads the body that follows the class name, in the writer's order. Fields are
            // overwritten in place one by one, so an exception partway through leaves the earlier
            // fields already replaced.
            int id_obj = 0;
            int itemCnt = 0;

            ID = br.ReadInt64();//ID
            //  List
            itemCnt = br.ReadInt32();
            // A -1 count restores a null list. Any other count builds a new list that replaces the
            // existing one instead of merging into it. A count below -1 makes the loop run zero
            // times and gives an empty list.
            if (itemCnt == -1) AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int index_AbItems = 0; index_AbItems < itemCnt; index_AbItems++)
                {
                    // The entry tag decides the case, as in the writer: -1 means null, -2 means a
                    // static ID follows, and any other value is a hash handle.
                    id_obj = br.ReadInt32();
                    if (id_obj == -1) AbItems.Add(null);
                    else
                        if (id_obj == -2)
                    {//Static
                        long static_id = br.ReadInt64();
                        // A static ID that is zero or not registered yields null at that index
                        // instead of an error, so the list keeps its length.
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                        else
                            AbItems.Add(null);
                    }
                    else
                    {
                        // A handle already seen in this stream returns the object built earlier,
                        // which restores sharing: two entries with the same handle end up pointing
                        // to one instance.
                        if (br.ContainReadObject(id_obj))
                            AbItems.Add((clAbilityItem)br.GetReadObject(id_obj));
                        else
                        {
                            // Only the first occurrence of a handle carries a body.
                            // ClassCreator.Create consumes the class name and builds the instance,
                            // and the as cast gives null when the result is not an ability item.
                            clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem; //Создание объекта по ClassName
                            if (obj != null)
                            {
                                // The handle is registered before the body is read, so a reference
                                // back to this item from inside its own data resolves to the
                                // instance being built.
                                br.AddToReadObject(id_obj, obj);
                                obj.DeserializeBin(br);
                            }
                            AbItems.Add(obj);
                        }
                    }
                }
            }
            //*****
            id_obj = br.ReadInt32();
            if (id_obj == -1) Spell = null;
            else
                if (id_obj == -2)
            {//Static
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    Spell = (clSpell)ClassCreator.StaticObjects[static_id];
                else
                    Spell = null;
            }
            else
            {
                // Spell, Character and Location are decoded the same way as a list entry, and each
                // result is assigned directly to its field.
                if (br.ContainReadObject(id_obj))
                    Spell = (clSpell)br.GetReadObject(id_obj);
                else
                {
                    Spell = ClassCreator.Create(br.ReadString()) as clSpell; //Создание объекта по ClassName
                    if (Spell != null)
                    {
                        br.AddToReadObject(id_obj, Spell);
                        Spell.DeserializeBin(br);
                    }
                }
            }
            //*****
            id_obj = br.ReadInt32();
            if (id_obj == -1) Character = null;
            else
                if (id_obj == -2)
            {//Static
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    Character = (clCharacter)ClassCreator.StaticObjects[static_id];
                else
                    Character = null;
            }
            else
            {
                if (br.ContainReadObject(id_obj))
                    Character = (clCharacter)br.GetReadObject(id_obj);
                else
                {
                    // The as cast makes Character null when Create returns null or an object of
                    // another type.
                    Character = ClassCreator.Create(br.ReadString()) as clCharacter; //Создание объекта по ClassName
                    if (Character != null)
                    {
                        br.AddToReadObject(id_obj, Character);
                        Character.DeserializeBin(br);
                    }
                }
            }
            //*****
            id_obj = br.ReadInt32();
            if (id_obj == -1) Location = null;
            else
                if (id_obj == -2)
            {//Static
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    Location = (clLocation)ClassCreator.StaticObjects[static_id];
                else
                    Location = null;
            }
            else
            {
                if (br.ContainReadObject(id_obj))
                    Location = (clLocation)br.GetReadObject(id_obj);
                else
                {
                    Location = ClassCreator.Create(br.ReadString()) as clLocation; //Создание объекта по ClassName
                    if (Location != null)
                    {
                        br.AddToReadObject(id_obj, Location);
                        Location.DeserializeBin(br);
                    }
                }
            }
            //*****
            EnergyBalance = br.ReadInt32();
        }

        /// <summary>
        /// Создает десериализованный объект из массива байт
        /// </summary>
        static public clRitual DeserializeObject(byte[] data)
        {
            // Skips the class name, then builds a new ritual and fills it from the stream.
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                return DeserializeObject(reader);
            }
        }

        /// <summary>
        /// Создает десериализованный объект из буфера чтения
        /// </summary>
        static public clRitual DeserializeObject(GBufferReader br)
        {
            // The parameterless constructor raises OnObjectCreated before any field is read, so a
            // handler sees an empty ritual.
            clRitual obj = new clRitual();
            obj.DeserializeBin(br);
            return obj;
        }
        //*****************************************************

        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Expects the reader to stand just past the class name, at the field count. Any
            // exception stops reading, is logged through Error.AddError and makes the result
            // false. Fields read before the failure keep their new values.
            bool result = true;
            try
            {
                // The loop runs exactly fieldCount times, so data written with extra fields still
                // loads; each unknown field is skipped by its stored end position.
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Both hashes are read as strings. nextPosition is the absolute end position that the
            // writer back-patched into the slot.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextPosition = br.ReadInt32();
            // The hash ID is looked up first, then the hash name. A matched reader must consume
            // exactly the field's bytes, because nextPosition is applied only when a field is
            // skipped, not after a successful read.
            if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
            else
            {
                // A miss by hash ID is logged even when the lookup by name then succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID clRitual." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clRitual." + hashName + " not found. Goto next field.", "");
                    // Jumping to the stored end position steps over the whole field, including any
                    // nested objects written inside it.
                    br.Position = nextPosition;
                }
            }
        }

        /// <summary>
        /// Reads one field from the stream into the given ritual. The ritual is passed in because
        /// the delegates are static and shared by all instances.
        /// </summary>
        private delegate void DReadclRitualField(GBufferReader br, clRitual obj);
        /// <summary>
        /// Each field's reader is stored under both its hash ID and its hash name, so either key
        /// finds the same delegate.
        /// </summary>
        static private Dictionary<string, DReadclRitualField> ReadField;

        /// <summary>
        /// Fills ReadField once, before the class is first used. A new field needs a reader added
        /// here under both keys, plus a matching block in SerializeBinVersionSafe built from the
        /// same two hash inputs.
        /// </summary>
        static clRitual()
        {
            ReadField = new Dictionary<string, DReadclRitualField>();
            DReadclRitualField readItem;

            // Reads only the value. The caller has already consumed the hash ID, hash name and
            // end-position slot.
            readItem = (GBufferReader br, clRitual obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readItem;
            ReadField[Utils.GetHash("ID", "long")] = readItem;

            readItem = (GBufferReader br, clRitual obj) =>
            {
                // Same tagging as the positional reader, but nested items are built with
                // DeserializeBinVersionSafe to match how the writer stored them.
                int objID = 0;
                int itemCnt = 0;
                //  List
                itemCnt = br.ReadInt32();
                if (itemCnt == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int index_AbItems = 0; index_AbItems < itemCnt; index_AbItems++)
                    {
                        objID = br.ReadInt32();
                        if (objID == -1) obj.AbItems.Add(null);
                        else
                            if (objID == -2)
                        {//Static
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.AbItems.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(objID))
                                obj.AbItems.Add((clAbilityItem)br.GetReadObject(objID));
                            else
                            {
                                clAbilityItem ob = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                if (ob != null)
                                {
                                    // The item is registered before its own fields are read, so a
                                    // cycle that leads back to it resolves to this instance.
                                    br.AddToReadObject(objID, ob);
                                    ob.DeserializeBinVersionSafe(br);
                                }
                                obj.AbItems.Add(ob);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readItem;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readItem;

            readItem = (GBufferReader br, clRitual obj) =>
            {
                int objID = 0;
                objID = br.ReadInt32();
                // Spell, Character and Location each decode a single tagged reference here and
                // otherwise follow the list-entry logic.
                if (objID == -1) obj.Spell = null;
                else
                    if (objID == -2)
                {//Static
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        obj.Spell = (clSpell)ClassCreator.StaticObjects[static_id];
                    else
                        obj.Spell = null;
                }
                else
                {
                    if (br.ContainReadObject(objID))
                        obj.Spell = (clSpell)br.GetReadObject(objID);
                    else
                    {
                        obj.Spell = ClassCreator.Create(br.ReadString()) as clSpell;
                        if (obj.Spell != null)
                        {
                            br.AddToReadObject(objID, obj.Spell);
                            obj.Spell.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(3976670459260528701L, 1946404583668486749L)] = readItem;
            ReadField[Utils.GetHash("Spell", "clSpell")] = readItem;

            readItem = (GBufferReader br, clRitual obj) =>
            {
                int objID = 0;
                objID = br.ReadInt32();
                if (objID == -1) obj.Character = null;
                else
                    if (objID == -2)
                {//Static
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        obj.Character = (clCharacter)ClassCreator.StaticObjects[static_id];
                    else
                        obj.Character = null;
                }
                else
                {
                    if (br.ContainReadObject(objID))
                        obj.Character = (clCharacter)br.GetReadObject(objID);
                    else
                    {
                        obj.Character = ClassCreator.Create(br.ReadString()) as clCharacter;
                        if (obj.Character != null)
                        {
                            br.AddToReadObject(objID, obj.Character);
                            obj.Character.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(517906068685416741L, 8503402090408999174L)] = readItem;
            ReadField[Utils.GetHash("Character", "clCharacter")] = readItem;

            readItem = (GBufferReader br, clRitual obj) =>
            {
                int objID = 0;
                objID = br.ReadInt32();
                if (objID == -1) obj.Location = null;
                else
                    if (objID == -2)
                {//Static
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        obj.Location = (clLocation)ClassCreator.StaticObjects[static_id];
                    else
                        obj.Location = null;
                }
                else
                {
                    if (br.ContainReadObject(objID))
                        obj.Location = (clLocation)br.GetReadObject(objID);
                    else
                    {
                        obj.Location = ClassCreator.Create(br.ReadString()) as clLocation;
                        if (obj.Location != null)
                        {
                            br.AddToReadObject(objID, obj.Location);
                            obj.Location.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1670827736014482409L, 8233199136616433080L)] = readItem;
            ReadField[Utils.GetHash("Location", "clLocation")] = readItem;

            readItem = (GBufferReader br, clRitual obj) =>
            {
                // Assigns through the property, so the ritual's change handler fires during
                // loading.
                obj.EnergyBalance = br.ReadInt32();
            };
            ReadField[Utils.GetHash(7867781149442141189L, 1L)] = readItem;
            ReadField[Utils.GetHash("EnergyBalance", "int")] = readItem;
        }

        /// <summary>
        /// Читает бинарно из сжатого в ZIP файла, безопасная десериализация
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // A missing file returns silently. Otherwise the whole compressed file is decompressed
            // and read, and this void method does not pass back the success flag from the field
            // loop.
            if (!File.Exists(fileName)) return;
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Читает бинарно из файла, безопасная десериализация
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            // Uncompressed counterpart; a missing file again leaves the ritual unchanged.
            if (!File.Exists(fileName)) return;
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // The class name is skipped so the reader stands at the field count. Nested
                // readers instead leave the class name for ClassCreator.Create to consume.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Десериализация безопасная
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Создает десериализованный объект из массива байт, безопасная десериализация
        /// </summary>
        static public clRitual DeserializeObjectVersionSafe(byte[] data)
        {
            // Same skip-then-build pattern as DeserializeObject, but using the field-keyed reader.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Создает десериализованный объект из буфера чтения, безопасная десериализация
        /// </summary>
        static public clRitual DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The ritual is returned even when the field loop failed and logged an error, so the
            // caller gets whatever fields were read before the failure.
            clRitual obj = new clRitual();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        //*****************************************************

        /// <summary>
        /// Вычисляет максимальный размер для ProgressCalc
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Computes the progress maximum that Save sets up before it writes, walking the same
            // object graph that Save walks. The two MaxValue increments cover the opening and
            // closing items, and each present or nonzero field adds steps. Example: ID 5, AbItems
            // null, a static Spell, no Character or Location and EnergyBalance 0 give two MaxValue
            // increments and two IncMax(1) calls.
            pc.MaxValue++;//ClassName
            if (ID != 0) pc.IncMax(1);
            //  List
            if (AbItems != null)
            {
                // A present list adds two steps before its entries and one more after them.
                pc.IncMax(1); pc.IncMax(1); //Item { StaticObject_ID |  {Data} }
                for (int index_AbItems = 0; index_AbItems < AbItems.Count; index_AbItems++)
                {
                    if (AbItems[index_AbItems] != null)
                    {
                        // A static item counts one step, and so does a null item.
                        if (AbItems[index_AbItems].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            //Object 
                            if (!pc.ObjSet.Contains(AbItems[index_AbItems].GetHashCode()))
                            {
                                // An object is expanded only the first time its hash code shows up
                                // in ObjSet, the same way Save writes a body once and then only a
                                // hash reference. A repeat counts one step.
                                pc.ObjSet.Add(AbItems[index_AbItems].GetHashCode());
                                AbItems[index_AbItems].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);//Maybe Null
                }
                pc.IncMax(1);//ClassName
            }
            //***
            if (Spell != null)
            {
                // Spell, Character and Location follow the same static, first-seen and repeat rule
                // as the list entries.
                if (Spell.clSpell_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    //Object 
                    if (!pc.ObjSet.Contains(Spell.GetHashCode()))
                    {
                        pc.ObjSet.Add(Spell.GetHashCode());
                        Spell.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }
            //***
            if (Character != null)
            {
                if (Character.clCharacter_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    //Object 
                    if (!pc.ObjSet.Contains(Character.GetHashCode()))
                    {
                        pc.ObjSet.Add(Character.GetHashCode());
                        Character.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }
            //***
            if (Location != null)
            {
                if (Location.clLocation_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    //Object 
                    if (!pc.ObjSet.Contains(Location.GetHashCode()))
                    {
                        pc.ObjSet.Add(Location.GetHashCode());
                        Location.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }
            //***
            if (EnergyBalance != 0) pc.IncMax(1);
            pc.MaxValue++;
        }


        /// <summary>
        /// Сохраняет объект в файл
        /// </summary>
        /// <param name="fileName">Полное имя сохраняемого файла</param>
        /// <param name="prg">Экземпляр класса вызова событий прогресса. Не обязательный параметр.</param>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before writing so that progress has its total when saving
            // starts. Without a progress object, no graph walk happens.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root header carries the class ID literal as both ClassID and FieldID. That
                // field ID matches no case in Load, so a loader passes over the header and goes on
                // to the fields. The hash is the object's hash code cast to uint and printed in
                // decimal.
                Save(fs, "clRitual", @"592FF8A9D40366A1", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            // The text is built in memory, and the file is written only after the saver has been
            // disposed.
            File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Сохраняет объект в текстовом формате в файл
        /// </summary>
        /// <param name="fileName">Полное имя сохраняемого файла</param>
        /// <param name="prg">Экземпляр класса вызова событий прогресса. Не обязательный параметр.</param>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // This saver is given the file name and writes the file itself, so no byte array is
            // produced here.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clRitual", @"592FF8A9D40366A1", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Сохраняет объект в текстовом формате с заменой в результирующем пакете для репликации
        /// </summary>
        /// <param name="fs">Экземпляр класса сериализации текста</param>
        /// <param name="objName">Заголовок объекта</param>
        /// <param name="objID">ClassID для класса</param>
        /// <param name="objHash">Хэш-код объекта</param>
        /// <param name="key">Уникальный ключ поля</param>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID marks a list element, and its header then carries only name, key and
            // hash, without class or field ID. Any other objID produces a full class header whose
            // FieldID is that objID, which a containing Load uses to choose its case.
            if (objID!="")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = @"592FF8A9D40366A1", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // A zero ID is omitted, so Load leaves ID at its current value.
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = @"31826FA7165422C5", Value = ID.ToString() });
            if (AbItems != null)
            {
                // The list header takes its hash from the list object. It is followed by a Count
                // item, which Load reads next to size the list.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = @"1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = @"3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int index_AbItems = 0; index_AbItems < AbItems.Count; index_AbItems++)
                {
                    if (AbItems[index_AbItems] != null)
                    {
                        // Entries are written in four ways: a static item as a property with
                        // StaticID, a first-seen item as a nested object, a repeat as a property
                        // with only Hash, and a null entry as a property whose value is the text
                        // null. Example: [static 9, item A, item A, null] gives StaticID 9, A's
                        // nested block, a Hash-only reference to A, and a null property.
                        if (AbItems[index_AbItems].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + index_AbItems + "]", StaticID = AbItems[index_AbItems].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AbItems[index_AbItems].GetHashCode()))
                            {
                                // The hash is added to ObjSet before recursing, so a cycle back to
                                // this item does not write it a second time.
                                fs.ObjSet.Add(AbItems[index_AbItems].GetHashCode());
                                AbItems[index_AbItems].Save(fs, "AbItems[" + index_AbItems + "]", "", ((uint)AbItems[index_AbItems].GetHashCode()).ToString(), "");
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems[" + index_AbItems + "]", Hash = ((uint)AbItems[index_AbItems].GetHashCode()).ToString() });
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "AbItems[" + index_AbItems + "]", Value = "null" });
                }
                // The closing item carries the list's field ID, which is the item Load's list case
                // reads forward to.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = @"1759FEC925AAF072" });
            }
            //******
            if (Spell != null)
            {
                // Spell is written as a StaticID property, as a nested object under the Spell
                // field ID, or as a Hash-only property if it already appeared. In each case Load
                // receives the Spell field ID to switch on.
                if (Spell.clSpell_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Spell", ClassID = @"1B0304A806C0925D", FieldType = "Class", FieldID = @"372FF8B6A103683D", StaticID = Spell.clSpell_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Spell.GetHashCode()))
                    {
                        fs.ObjSet.Add(Spell.GetHashCode());
                        // No key argument is passed, so the nested save uses the default empty
                        // key.
                        Spell.Save(fs, "Spell", @"372FF8B6A103683D", ((uint)Spell.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Spell", Hash = ((uint)Spell.GetHashCode()).ToString(), ClassID = @"1B0304A806C0925D", FieldType = "Class", FieldID = @"372FF8B6A103683D" });
                }
            }
            //******
            if (Character != null)
            {
                if (Character.clCharacter_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Character", ClassID = @"76022725F5247906", FieldType = "Class", FieldID = @"072FF8D353036925", StaticID = Character.clCharacter_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Character.GetHashCode()))
                    {
                        fs.ObjSet.Add(Character.GetHashCode());
                        Character.Save(fs, "Character", @"072FF8D353036925", ((uint)Character.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)Character.GetHashCode()).ToString(), ClassID = @"76022725F5247906", FieldType = "Class", FieldID = @"072FF8D353036925" });
                }
            }
            //******
            if (Location != null)
            {
                if (Location.clLocation_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Location", ClassID = @"724232FE4F1345B8", FieldType = "Class", FieldID = @"172FF8F936036BE9", StaticID = Location.clLocation_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Location.GetHashCode()))
                    {
                        fs.ObjSet.Add(Location.GetHashCode());
                        Location.Save(fs, "Location", @"172FF8F936036BE9", ((uint)Location.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Location", Hash = ((uint)Location.GetHashCode()).ToString(), ClassID = @"724232FE4F1345B8", FieldType = "Class", FieldID = @"172FF8F936036BE9" });
                }
            }
            //******
            if (EnergyBalance != 0)
                fs.Write(new FSItem('P') { Name = "EnergyBalance", FieldType = "Int", FieldID = @"6D2FF94527036C05", Value = EnergyBalance.ToString() });
            // The end item repeats the name and field ID from the header. Load stops at the first
            // end item it reads at its own level.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Загружает объект из файла
        /// </summary>
        /// <param name="fileName">Полное имя загружаемого файла</param>
        /// <param name="prg">Экземпляр класса вызова событий прогресса. Не обязательный параметр.</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file returns silently. Otherwise the whole file is read into memory before
            // parsing.
            if (!File.Exists(fileName)) return;
            byte[] data = File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(data, prg))
            {
                Load(fs);
            }
        }
        /// <summary>
        /// Загружает объект из текстового формата из файла
        /// </summary>
        /// <param name="fileName">Полное имя загружаемого файла</param>
        /// <param name="prg">Экземпляр класса вызова событий прогресса. Не обязательный параметр.</param>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (!File.Exists(fileName)) return;
            // This loader is given the file name instead of the file's bytes.
            using (FileStringLoader fs = new FileStringLoader(fileName, prg))
            {
                Load(fs);
            }
        }
        /// <summary>
        /// Загружает объект из текстового формата из файла из указанного FileStringLoader
        /// </summary>
        /// <param name="sr">Файл текстового формата десериализации. 
        /// Можно предварительно считать в FileStringLoader другие поля при чтении файла.</param>
        public override void Load(FileStringLoader sr)
        {
            // Reads items until the end item that closes this object or the end of input. Each
            // item is dispatched on its FieldID, and an item whose field ID matches no case is
            // passed over before the next one is read. Fields may arrive in any order, and absent
            // fields keep their current values.
            FSItem Item;
            while (!sr.EndFile)
            {
                Item = sr.Read();
                // Returning here consumes this object's end item, so a caller that loaded a nested
                // object carries on with the item after it.
                if (Item.Mode == 'E') return;
                switch (Item.FieldID)
                {
                    case @"31826FA7165422C5":
                        {
                            // Only a Long property assigns ID. The continue skips the skip-to-end
                            // logic below.
                            if (Item.FieldType == "Long")
                            {
                                if (Item.Mode == 'E' && Item.FieldID == @"31826FA7165422C5") break;
                                ID = Item.AsLong();
                                continue;
                            }
                            // Any other item under this field ID is treated as the start of an
                            // unknown block, and items are read and dropped until this field's end
                            // item or the end of input.
                            if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != @"31826FA7165422C5"))
                                while (true)
                                {
                                    Item = sr.Read();
                                    if ((Item.Mode == 'E' && Item.FieldID == @"31826FA7165422C5")
                                        || sr.EndFile) break;
                                }
                        }
                        break;
                    case @"1759FEC925AAF072":
                        {
                            int i, j;
                            long staticID;
                            uint hash;
                            // The list is loaded only when its header matches the list kind, the
                            // class kind and the element class ID written by Save.
                            if (Item.ListType == "List" && Item.FieldType == "Class" && Item.ClassID == @"3B59FE6DC544EA69")
                            {
                                // The item right after the header is the Count property. An
                                // unparsable count leaves 0 and gives an empty list.
                                Item = sr.Read();
                                i = 0;
                                int.TryParse(Item.Value, out i);
                                // Filling the list with nulls first lets entries be assigned by
                                // index. Any entry written as null, or cut short, stays null.
                                AbItems = new List<clAbilityItem>(new clAbilityItem[i]);
                                for (j = 0; j < i; j++)
                                {
                                    Item = sr.Read();
                                    // An early end item stops the loop, and the remaining slots
                                    // stay null.
                                    if (Item.Mode == 'E' && Item.FieldID == @"1759FEC925AAF072")
                                        break;
                                    staticID = 0;
                                    hash = 0;
                                    clAbilityItem obj = null;
                                    // Each entry is resolved in order: a nonzero StaticID
                                    // registered in ClassCreator.StaticObjects, then a nonzero
                                    // hash the loader already knows, then a new object read from a
                                    // nested block.
                                    if (!string.IsNullOrEmpty(Item.StaticID) && Item.StaticID != "0") long.TryParse(Item.StaticID, out staticID);
                                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(Item.Hash) && Item.Hash != "0") uint.TryParse(Item.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash)) obj = (clAbilityItem)sr.Objects[hash];
                                        else
                                        {
                                            // Only a nested block builds a new item. A property
                                            // that matched neither lookup, such as the null entry,
                                            // leaves null.
                                            if (Item.Mode != 'P')
                                            {
                                                obj = new clAbilityItem();
                                                // The hash is registered before the nested load, so
                                                // later Hash-only references, including any inside
                                                // the item itself, resolve to this instance.
                                                if (hash != 0) sr.Objects[hash] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                    }
                                    AbItems[j] = obj;
                                }//for
                            }
                            // After the loop the last item read is normally an element, so this
                            // reads forward to the list's end item. When the loop already stopped
                            // on that end item, nothing more is read.
                            if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != @"1759FEC925AAF072"))
                                while (true)
                                {
                                    Item = sr.Read();
                                    if ((Item.Mode == 'E' && Item.FieldID == @"1759FEC925AAF072")
                                        || sr.EndFile) break;
                                }
                        }
                        break;
                    case @"372FF8B6A103683D":
                        {
                            // A spell is resolved only when the item names this class ID.
                            // Otherwise items are dropped up to the Spell end item.
                            if (Item.FieldType == "Class" && Item.ClassID == @"1B0304A806C0925D")
                            {
                                if (Item.Mode == 'E' && Item.FieldID == @"372FF8B6A103683D") break;
                                long staticID = 0;
                                uint hash = 0;
                                clSpell obj = null;
                                // Same resolution order as the list entries. A new spell is
                                // created only from a nested block, and its hash is registered
                                // before it loads.
                                if (!string.IsNullOrEmpty(Item.StaticID) && Item.StaticID != "0") long.TryParse(Item.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clSpell)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(Item.Hash) && Item.Hash != "0") uint.TryParse(Item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) obj = (clSpell)sr.Objects[hash];
                                    else
                                    {
                                        if (Item.Mode != 'P')
                                        {
                                            obj = new clSpell();
                                            if (hash != 0) sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }
                                // Assigned even when nothing was resolved, so an unresolved
                                // reference clears the current spell.
                                Spell = obj;
                            }
                            else if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != @"372FF8B6A103683D"))
                                while (true)
                                {
                                    Item = sr.Read();
                                    if ((Item.Mode == 'E' && Item.FieldID == @"372FF8B6A103683D")
                                        || sr.EndFile) break;
                                }
                        }
                        break;
                    case @"072FF8D353036925":
                        {
                            // Character and Location repeat the spell logic with their own field
                            // and class IDs, and an unresolved reference likewise sets the field
                            // to null.
                            if (Item.FieldType == "Class" && Item.ClassID == @"76022725F5247906")
                            {
                                if (Item.Mode == 'E' && Item.FieldID == @"072FF8D353036925") break;
                                long staticID = 0;
                                uint hash = 0;
                                clCharacter obj = null;
                                if (!string.IsNullOrEmpty(Item.StaticID) && Item.StaticID != "0") long.TryParse(Item.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clCharacter)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(Item.Hash) && Item.Hash != "0") uint.TryParse(Item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) obj = (clCharacter)sr.Objects[hash];
                                    else
                                    {
                                        if (Item.Mode != 'P')
                                        {
                                            obj = new clCharacter();
                                            if (hash != 0) sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }
                                Character = obj;
                            }
                            else if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != @"072FF8D353036925"))
                                while (true)
                                {
                                    Item = sr.Read();
                                    if ((Item.Mode == 'E' && Item.FieldID == @"072FF8D353036925")
                                        || sr.EndFile) break;
                                }
                        }
                        break;
                    case @"172FF8F936036BE9":
                        {
                            if (Item.FieldType == "Class" && Item.ClassID == @"724232FE4F1345B8")
                            {
                                if (Item.Mode == 'E' && Item.FieldID == @"172FF8F936036BE9") break;
                                long staticID = 0;
                                uint hash = 0;
                                clLocation obj = null;
                                if (!string.IsNullOrEmpty(Item.StaticID) && Item.StaticID != "0") long.TryParse(Item.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clLocation)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(Item.Hash) && Item.Hash != "0") uint.TryParse(Item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) obj = (clLocation)sr.Objects[hash];
                                    else
                                    {
                                        if (Item.Mode != 'P')
                                        {
                                            obj = new clLocation();
                                            if (hash != 0) sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }
                                Location = obj;
                            }
                            else if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != @"172FF8F936036BE9"))
                                while (true)
                                {
                                    Item = sr.Read();
                                    if ((Item.Mode == 'E' && Item.FieldID == @"172FF8F936036BE9")
                                        || sr.EndFile) break;
                                }
                        }
                        break;
                    case @"6D2FF94527036C05":
                        {
                            // EnergyBalance is taken only from an Int property and is set through
                            // the property, which fires the change handler.
                            if (Item.FieldType == "Int")
                            {
                                if (Item.Mode == 'E' && Item.FieldID == @"6D2FF94527036C05") break;
                                EnergyBalance = Item.AsInt();
                                continue;
                            }
                            if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != @"6D2FF94527036C05"))
                                while (true)
                                {
                                    Item = sr.Read();
                                    if ((Item.Mode == 'E' && Item.FieldID == @"6D2FF94527036C05")
                                        || sr.EndFile) break;
                                }
                        }
                        break;
                }//switch
            }
        }


        /// <summary>
        /// Загружает объект из текстового формата, включая частично вычисленные данные
        /// </summary>
        public override void LoadMod(string data)
        {
            // Parses the text into a tree and applies the clRitual node only when it has fields.
            // The finally block frees the tree whether or not applying succeeded, and exceptions
            // still reach the caller.
            using (GStringReader SR = new GStringReader(data))
                if (SR.RootObject != null)
                {
                    ReadItem SRItem = SR.RootObject.ReadObject("clRitual");
                    try
                    {
                        if (SRItem != null && SRItem.Fields != null && SRItem.Fields.Count > 0)
                        {
                            LoadMod(SRItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        SR.RootObject.Free();
                    }
                }
        }

        /// <summary>
        /// Загружает объект из ReadItem, включая частично вычисленные данные
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Applies a partial overlay: only fields present in the node change. Referenced
            // objects are either swapped for a registered static object or modified in place.
            if (sr == null) return;
            long modID = 0;
            ReadItem offItem = null;
            ReadItem itemsItem = null;
            //****** Поля *******
            if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }
            //AbItems
            itemsItem = sr.ReadObject("AbItems");
            if (itemsItem != null)
            {
                // Each child of the AbItems node is matched to an existing item by its
                // StaticObjectID. Children without a nonzero StaticObjectID are ignored.
                foreach (KeyValuePair<string, ReadItem> it in itemsItem.Fields)
                {
                    long staticID = 0;
                    if (it.Value.Exists("StaticObjectID")) staticID = it.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clAbilityItem newItem = null;
                        // AbItems must be non-null here.
                        foreach (clAbilityItem OffItem in AbItems)
                            if (OffItem != null && OffItem.Static_ObjectID == staticID)
                            {
                                newItem = OffItem;
                                break;
                            }
                        // A match is modified in place, so every holder of that static item sees
                        // the change.
                        if (newItem != null)
                        {
                            newItem.LoadMod(it.Value);
                        }
                        else
                        {
                            // An unmatched static ID adds a new item when the node has AbItems.
                            // The item is loaded from the child node, appended, and stored in both
                            // static registries under that ID, replacing any object already stored
                            // there. Example: a child with StaticObjectID 15 and no item 15 in the
                            // list appends a new item and makes it the entry for 15 in both
                            // registries.
                            if (sr.Exists("AbItems"))
                            {
                                newItem = new clAbilityItem();
                                newItem.LoadMod(it.Value);
                                AbItems.Add(newItem);
                                if (it.Value.Exists("StaticObjectID"))
                                {
                                    newItem.clAbilityItem_ObjectID = it.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[newItem.clAbilityItem_ObjectID] = newItem;
                                    ClassCreator.AllStaticObjects[newItem.clAbilityItem_ObjectID] = newItem;
                                }
                            }
                        }
                    }
                }
            }
            //Spell
            if (sr.Exists("Spell"))
            {
                offItem = sr.ReadObject("Spell");
                if (offItem != null)
                {
                    // With ValueID, the spell is swapped for the object under that ID in
                    // ClassCreator.AllStaticObjects; zero or an unregistered ID leaves Spell
                    // unchanged. Without ValueID, the node is applied to the current spell in
                    // place.
                    if (offItem.Exists("ValueID"))
                    {
                        modID = offItem.ReadInt64("ValueID");
                        if (modID != 0 && ClassCreator.AllStaticObjects.ContainsKey(modID)) Spell = (clSpell)ClassCreator.AllStaticObjects[modID];
                    }
                    else
                    {
                        // Expects Spell to be non-null.
                        Spell.LoadMod(offItem);
                    }
                }
            }
            //Character
            if (sr.Exists("Character"))
            {
                offItem = sr.ReadObject("Character");
                if (offItem != null)
                {
                    if (offItem.Exists("ValueID"))
                    {
                        modID = offItem.ReadInt64("ValueID");
                        if (modID != 0 && ClassCreator.AllStaticObjects.ContainsKey(modID)) Character = (clCharacter)ClassCreator.AllStaticObjects[modID];
                    }
                    else
                    {
                        // Without ValueID, the overlay edits the existing character, which must
                        // therefore be non-null.
                        Character.LoadMod(offItem);
                    }
                }
            }
            //Location
            if (sr.Exists("Location"))
            {
                offItem = sr.ReadObject("Location");
                if (offItem != null)
                {
                    if (offItem.Exists("ValueID"))
                    {
                        modID = offItem.ReadInt64("ValueID");
                        if (modID != 0 && ClassCreator.AllStaticObjects.ContainsKey(modID)) Location = (clLocation)ClassCreator.AllStaticObjects[modID];
                    }
                    else
                    {
                        // Location must likewise be non-null when its node has no ValueID.
                        Location.LoadMod(offItem);
                    }
                }
            }
            //EnergyBalance
            if (sr.Exists("EnergyBalance")) EnergyBalance = sr.ReadInt32("EnergyBalance");
        }
  


        /// <summary>
        /// Инициализирует объект (устанавливает значения ObjectID, необходимые для LoadMod)
        /// </summary>
        public override void InitMod(string data)
        {
            // Same parse, apply and free steps as LoadMod(string), but it calls InitMod on the
            // clRitual node.
            using (GStringReader SR = new GStringReader(data))
                if (SR.RootObject != null)
                {
                    ReadItem SRItem = SR.RootObject.ReadObject("clRitual");
                    try
                    {
                        if (SRItem != null && SRItem.Fields != null && SRItem.Fields.Count > 0)
                        {
                            InitMod(SRItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        SR.RootObject.Free();
                    }
                }
        }

        /// <summary>
        /// Инициализирует объект (устанавливает значения ObjectID, необходимые для LoadMod) из ReadItem
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // Only resolves references. It swaps Spell, Character and Location for registered
            // static objects named by ValueID and passes matching AbItems nodes to those items'
            // InitMod. It does not touch ID or EnergyBalance, add items, or modify the referenced
            // objects in place. AbItems must be non-null whenever the node holds an AbItems child
            // with a nonzero static ID.
            if (sr == null) return;
            long modID = 0;
            ReadItem offItem = null;
            ReadItem itemsItem = null;
            //AbItems
            itemsItem = sr.ReadObject("AbItems");
            if (itemsItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> it in itemsItem.Fields)
                {
                    long staticID = 0;
                    if (it.Value.Exists("StaticObjectID")) staticID = it.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clAbilityItem newItem = null;
                        foreach (clAbilityItem OffItem in AbItems)
                            if (OffItem != null && OffItem.Static_ObjectID == staticID)
                            {
                                newItem = OffItem;
                                break;
                            }
                        // Unmatched static IDs are skipped here; LoadMod is the step that creates
                        // them.
                        if (newItem != null)
                        {
                            newItem.InitMod(it.Value);
                        }
                    }
                }
            }
            //Spell
            if (sr.Exists("Spell"))
            {
                offItem = sr.ReadObject("Spell");
                if (offItem != null)
                {
                    if (offItem.Exists("ValueID"))
                    {
                        modID = offItem.ReadInt64("ValueID");
                        if (modID != 0 && ClassCreator.AllStaticObjects.ContainsKey(modID)) Spell = (clSpell)ClassCreator.AllStaticObjects[modID];
                    }
                }
            }
            //Character
            if (sr.Exists("Character"))
            {
                offItem = sr.ReadObject("Character");
                if (offItem != null)
                {
                    if (offItem.Exists("ValueID"))
                    {
                        modID = offItem.ReadInt64("ValueID");
                        if (modID != 0 && ClassCreator.AllStaticObjects.ContainsKey(modID)) Character = (clCharacter)ClassCreator.AllStaticObjects[modID];
                    }
                }
            }
            //Location
            if (sr.Exists("Location"))
            {
                offItem = sr.ReadObject("Location");
                if (offItem != null)
                {
                    if (offItem.Exists("ValueID"))
                    {
                        modID = offItem.ReadInt64("ValueID");
                        if (modID != 0 && ClassCreator.AllStaticObjects.ContainsKey(modID)) Location = (clLocation)ClassCreator.AllStaticObjects[modID];
                    }
                }
            }
        }

  


        /// <summary>
        /// Сериализует объект в XML файл,подпись которого присутствует в Tag
        /// </summary>
        /// <param name="tag_name">Имя подписи XML</param>
        /// <returns>Текст XML с подписью объекта</returns>
        public override string Serialize(string tag_name)
        {
            // An empty tag falls back to the class name, and the writer's text is returned.
            if (tag_name == "") tag_name = "clRitual";
            using (GStringWriter SW = new GStringWriter())
            {
                Serialize(SW, tag_name);
                return SW.ToString();
            }
        }

        /// <summary>
        /// Сериализует объект в XML файл,подпись которого присутствует в Tag
        /// </summary>
        /// <param name="sw">Сериализатор XML, выводящий данные в строку. Если null, то используется GStringWriter.</param>
        /// <param name="tag_name">Имя подписи XML</param>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clRitual";
            if (sw == null) sw = new GStringWriter();
            // Writes a named-field object: a constant ClassID that the static Deserialize compares
            // before filling a ritual, then ID, the AbItems block, the three references and
            // EnergyBalance. A null AbItems list writes no block at all.
            sw.WriteObject(tag_name);
            //******
            sw.WriteField("ClassID", 6426628601571141281L);
            sw.WriteField("ID", ID);
            //******
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int index_AbItems = 0; index_AbItems < AbItems.Count; index_AbItems++)
                {
                    if (AbItems[index_AbItems] != null)
                    {
                        // An entry becomes an ObjectID field for a static item, or a Hash field
                        // plus, the first time, a nested object named like AbItems[2]. A null
                        // entry writes nothing, and Deserialize reads that back as null.
                        if (AbItems[index_AbItems].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + index_AbItems + "].ObjectID", AbItems[index_AbItems].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash field is written for every occurrence, but the nested
                            // object only the first time, because its hash is added to ObjSet once
                            // it has been written.
                            sw.WriteField("AbItems[" + index_AbItems + "].Hash", AbItems[index_AbItems].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[index_AbItems].GetHashCode()))
                            {
                                AbItems[index_AbItems].Serialize(sw, "AbItems[" + index_AbItems + "]");
                                sw.ObjSet.Add(AbItems[index_AbItems].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            //*****
            if (Spell != null)
            {
                if (Spell.clSpell_ObjectID != 0)
                {
                    sw.WriteField("Spell.ObjectID", Spell.clSpell_ObjectID);
                }
                else
                {
                    // Spell, Character and Location use field names such as Spell.ObjectID and
                    // Spell.Hash, and Deserialize looks them up by the same names.
                    sw.WriteField("Spell.Hash", Spell.GetHashCode());
                    if (!sw.ObjSet.Contains(Spell.GetHashCode()))
                    {
                        Spell.Serialize(sw, "Spell");
                        sw.ObjSet.Add(Spell.GetHashCode());
                    }
                }
            }
            //*****
            if (Character != null)
            {
                if (Character.clCharacter_ObjectID != 0)
                {
                    sw.WriteField("Character.ObjectID", Character.clCharacter_ObjectID);
                }
                else
                {
                    sw.WriteField("Character.Hash", Character.GetHashCode());
                    if (!sw.ObjSet.Contains(Character.GetHashCode()))
                    {
                        Character.Serialize(sw, "Character");
                        sw.ObjSet.Add(Character.GetHashCode());
                    }
                }
            }
            //*****
            if (Location != null)
            {
                if (Location.clLocation_ObjectID != 0)
                {
                    sw.WriteField("Location.ObjectID", Location.clLocation_ObjectID);
                }
                else
                {
                    sw.WriteField("Location.Hash", Location.GetHashCode());
                    if (!sw.ObjSet.Contains(Location.GetHashCode()))
                    {
                        Location.Serialize(sw, "Location");
                        sw.ObjSet.Add(Location.GetHashCode());
                    }
                }
            }
            //*****
            sw.WriteField("EnergyBalance", EnergyBalance);
            // The end tag repeats the name given to WriteObject. EnergyBalance, just before it, is
            // written even when zero, unlike in Save.
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Десериализует объект из XML файла,подпись которого присутствует в Tag
        /// </summary>
        /// <param name="data">XML текст объекта</param>
        /// <param name="tag_name">Имя подписи XML</param>
        /// <param name="isStatic">Признак, является ли объект статическим</param>
        /// <returns>Экземпляр определенного класса, где tag =clRitual </returns>
        static public clRitual Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the text has no root or the tagged node is empty. When the node
            // exists but its ClassID differs, a new empty ritual is returned instead of null,
            // because the object is created before the check.
            if (tag_name == "") tag_name = "clRitual";
            using (GStringReader SR = new GStringReader(data))
                if (SR.RootObject != null)
                {
                    ReadItem SRItem = SR.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (SRItem != null && SRItem.Fields != null && SRItem.Fields.Count > 0)
                        {
                            clRitual obj = new clRitual();
                            long class_id = SRItem.ReadInt64("ClassID");
                            if (class_id == 6426628601571141281) obj.Deserialize(SRItem, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The parsed tree is freed on every exit path, including the successful
                        // return.
                        SR.RootObject.Free();
                    }
                }
            return null;
        }
        /// <summary>
        /// Десериализует объект из XML файла
        /// </summary>
        /// <param name="sr">XML объект</param>
        /// <param name="isStatic">Признак, является ли объект статическим</param>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // The list and references are reset first, so anything absent from the node ends up
            // empty or null. A list that was null when written comes back as an empty list, and an
            // absent reference comes back as null. A null node leaves exactly this reset state.
            AbItems = new List<clAbilityItem>();
            Spell = null;
            Character = null;
            Location = null;

            if (sr != null)
            {
                int hashCode = 0;
                long id = 0;
                ReadItem offItem = null;
                // StaticObjectID is read only when a static object is requested. The ritual is
                // registered in AllStaticObjects only if no object already holds that ID, so the
                // first one registered stays.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clRitual_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clRitual_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clRitual_ObjectID)) ClassCreator.AllStaticObjects[clRitual_ObjectID] = this;
                }
                //******
                ID = sr.ReadInt64("ID");
                //******
                {
                    offItem = sr.ReadObject("AbItems");
                    if (offItem != null)
                    {
                        int cnt = offItem.ReadInt32("Count");
                        // Sized from Count and filled with nulls, so an entry with neither
                        // ObjectID nor Hash stays null at its index.
                        AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                        for (int i = 0; i < cnt; i++)
                        {
                            if (offItem.Exists("AbItems[" + i + "].ObjectID"))
                            {
                                id = offItem.ReadInt64("AbItems[" + i + "].ObjectID");
                                // An unregistered or zero ObjectID leaves the slot null.
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[id];
                            }
                            else if (offItem.Exists("AbItems[" + i + "]") || offItem.Exists("AbItems[" + i + "].Hash"))
                            {
                                hashCode = offItem.ReadInt32("AbItems[" + i + "].Hash");
                                // A known hash reuses the object already built for it. Otherwise
                                // the nested node is read into a new item, and its hash is
                                // registered afterwards, so later entries with the same hash share
                                // it. Example: two entries with Hash 123 give two references to
                                // one item.
                                if (hashCode != 0 && offItem.StringReader.Exists(hashCode))
                                {
                                    AbItems[i] = (clAbilityItem)offItem.StringReader.Objects[hashCode];
                                }
                                else
                                {
                                    AbItems[i] = new clAbilityItem();
                                    ReadItem objItem = offItem.ReadObject("AbItems[" + i + "]");
                                    AbItems[i].Deserialize(objItem, isStatic);
                                    if (hashCode != 0) offItem.StringReader.Objects[hashCode] = AbItems[i];
                                }
                            }
                        }//for
                    }
                }
                //******
                {
                    if (sr.Exists("Spell.ObjectID"))
                    {
                        id = sr.ReadInt64("Spell.ObjectID");
                        // Static references are looked up in ClassCreator.StaticObjects, not
                        // AllStaticObjects, so the target must already be registered there when
                        // this runs.
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Spell = (clSpell)ClassCreator.StaticObjects[id];
                    }
                    else if ((sr.Exists("Spell")) || (sr.Exists("Spell.Hash")))
                    {
                        // Hash reuse follows the same rule as the list entries and spans the whole
                        // string reader, so a spell already read for another object is not
                        // duplicated.
                        hashCode = sr.ReadInt32("Spell.Hash");
                        if (hashCode != 0 && sr.StringReader.Exists(hashCode))
                        {
                            Spell = (clSpell)sr.StringReader.Objects[hashCode];
                        }
                        else
                        {
                            Spell = new clSpell();
                            ReadItem objItem = sr.ReadObject("Spell");
                            Spell.Deserialize(objItem, isStatic);
                            if (hashCode != 0) sr.StringReader.Objects[hashCode] = Spell;
                        }
                    }
                }
                //******
                {
                    if (sr.Exists("Character.ObjectID"))
                    {
                        id = sr.ReadInt64("Character.ObjectID");
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Character = (clCharacter)ClassCreator.StaticObjects[id];
                    }
                    else if ((sr.Exists("Character")) || (sr.Exists("Character.Hash")))
                    {
                        // Character and Location use the same three-way lookup as Spell: static
                        // ObjectID, known hash, then a new nested object.
                        hashCode = sr.ReadInt32("Character.Hash");
                        if (hashCode != 0 && sr.StringReader.Exists(hashCode))
                        {
                            Character = (clCharacter)sr.StringReader.Objects[hashCode];
                        }
                        else
                        {
                            Character = new clCharacter();
                            ReadItem objItem = sr.ReadObject("Character");
                            Character.Deserialize(objItem, isStatic);
                            if (hashCode != 0) sr.StringReader.Objects[hashCode] = Character;
                        }
                    }
                }
                //******
                {
                    if (sr.Exists("Location.ObjectID"))
                    {
                        id = sr.ReadInt64("Location.ObjectID");
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Location = (clLocation)ClassCreator.StaticObjects[id];
                    }
                    else if ((sr.Exists("Location")) || (sr.Exists("Location.Hash")))
                    {
                        hashCode = sr.ReadInt32("Location.Hash");
                        if (hashCode != 0 && sr.StringReader.Exists(hashCode))
                        {
                            Location = (clLocation)sr.StringReader.Objects[hashCode];
                        }
                        else
                        {
                            Location = new clLocation();
                            ReadItem objItem = sr.ReadObject("Location");
                            Location.Deserialize(objItem, isStatic);
                            if (hashCode != 0) sr.StringReader.Objects[hashCode] = Location;
                        }
                    }
                }
                //******
                EnergyBalance = sr.ReadInt32("EnergyBalance");
            }
        }

    }
}
