using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// Группа скилов
    /// </summary>
    public class clSkillGroup : BaseObject,ISerializeBin
    {
        /// <summary>Вызывается при создании объекта</summary>
        public static Action<clSkillGroup> OnObjectCreated;
        /// <summary>Идентификатор объекта</summary>
        public long clSkillGroup_ObjectID = 0;

        #region Allowed
        /// <summary>
        /// Лист скилов из группы, представленный clSkillType 
        /// </summary>
        public List<clSkillType> Skills = new List<clSkillType>();
        #endregion Allowed


        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID { get { return clSkillGroup_ObjectID; } }
        #region BaseMethods        
        /// <summary>
        /// Field initializers run before this body, so a new group starts with an empty Skills list
        /// rather than null. Only the readers that decode a -1 count can later set it to null.
        /// </summary>
        public clSkillGroup()
        {

            if (OnObjectCreated != null) OnObjectCreated(this);

        }
        /// <summary>
        /// Always passes false to the base, so nested fields are not collected here whatever
        /// goInDeep says. GetAbilityFieldList below forwards the caller's flag unchanged.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~clSkillGroup()
        {

        }
        /// <summary>
        /// Shallow copy: the list fields are assigned by reference, so afterwards both groups hold
        /// the same AbItems and Skills list objects. A later Clear on either group empties the
        /// other's Skills as well. A null source leaves this object untouched.
        /// </summary>
        public void CopyFrom(clSkillGroup obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            Skills = obj.Skills;
        }
        /// <summary>
        /// Copy constructor used by Clone. It takes a fresh ID rather than the source's and
        /// rebuilds each non-null list as a new List with the same length and the same null
        /// positions. A null source list stays null, and clSkillGroup_ObjectID stays zero. A null
        /// source leaves a default group with an empty Skills list.
        /// </summary>
        public clSkillGroup(clSkillGroup obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // An ability item registered under its Static_ObjectID in
                        // ClassCreator.StaticObjects is shared with the source. Any other item is
                        // replaced by a new instance built by clAbilityItem's copy constructor.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else AbItems.Add(null);
                }
            }
            else AbItems = null;
            if (obj.Skills != null)
            {
                Skills = new List<clSkillType>();
                for (int i = 0; i < obj.Skills.Count; i++)
                {
                    if (obj.Skills[i] != null)
                    {
                        // Unlike AbItems, both branches add the same skill instance. The clone's
                        // Skills is a new list, but its elements are the source's own objects,
                        // whether static or not.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Skills[i].Static_ObjectID))
                        {
                            Skills.Add(obj.Skills[i]);
                        }
                        else
                        {
                            Skills.Add(obj.Skills[i]);
                        }
                    }
                    else Skills.Add(null);
                }
            }
            else Skills = null;
        }
        /// <summary>
        /// Empties Skills in place instead of replacing it, so any other holder of the same list
        /// instance, such as a group filled by CopyFrom, sees it emptied too. A null Skills is left
        /// null. The base class then clears its own state.
        /// </summary>
        public override void Clear()
        {
            if (Skills != null)
            {
                Skills.Clear();
            }
            base.Clear();
        }
        /// <summary>
        /// Returns a new group through the copy constructor: fresh ID, new lists, static ability
        /// items shared, other ability items copied, skill elements shared.
        /// </summary>
        public clSkillGroup Clone()
        {
            return new clSkillGroup(this);
        }
        #endregion BaseMethods 

        #region SerializeBin
        /// <summary>
        /// Сериализация объекта и сохранение в файл
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Сериализация объекта и сохранение в файл c последующим сжатием через GZipStream
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Writes the same bytes as SerializeBin after passing them through Utils.CompressData.
            // DeserializeFromBinFileZip reverses this with DecompressData before parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Сериализация объекта в массив байт
        /// </summary>
        /// <returns>Массив байт</returns>
        public override byte[] SerializeBin()
        {
            // Each call creates its own writer, so the record of already-saved hashes covers only
            // this call. Every non-static nested object is written in full at its first appearance
            // in this output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Сериализация объекта в массив байт с последующим сжатием через GZipStream
        /// </summary>
        /// <returns>Массив байт</returns>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Сериализация объекта в потоковый бинарный писатель
        /// </summary>
        /// <param name="bw">Потоковый бинарный писатель</param>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Stream layout: class name, ID, then AbItems and Skills, each written as a count (or
            // -1 for a null list) followed by one entry per element. DeserializeBin reads the
            // fields in exactly this order with no keys, so adding, removing or reordering a write
            // here needs the same change in DeserializeBin(GBufferReader).
            bw.Write("clSkillGroup");//0 ВСЕГДА пишем имя класса
            bw.Write(ID);
            #region AbItems
            if (AbItems != null)
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Element encodings are -1 for null, -2 followed by the long static id, or
                        // else the object's int HashID followed by its full body only the first
                        // time that hash is seen on this writer. For example, if one non-static
                        // item sits at indexes 0 and 2, index 0 gets hash plus body and index 2
                        // gets the bare hash. The reader then maps both slots to one instance.
                        if (AbItems[i].Static_ObjectID != 0)
                        {
                            //если объект найден в списке статических объектов, пишем -2
                            bw.Write(-2);
                            //затем пишем идентификатор
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else //объект не найден среди статических объектов
                        {
                            //пишем хэш самого объекта
                            int objHash = AbItems[i].HashID;
                            // The hash is written before the saved-set check. The reader therefore
                            // always reads a hash first and decides from its own map of read
                            // hashes whether a body follows.
                            bw.Write(objHash);
                            //если его еще не сохраняли
                            if (!bw.ContainSavedObject(objHash))
                            {
                                //добавляем в сохраненные
                                bw.AddToSaveObject(objHash);
                                //пишем сам объект
                                AbItems[i].SerializeBin(bw);
                            }
                        }
                    }
                    else //null
                    {
                        //если объект null, то пишем -1
                        bw.Write(-1);
                    }
                }
            }
            else //null
            {
                //если объект null, то пишем -1
                bw.Write(-1);
            }
            #endregion
            #region Skills
            if (Skills != null)
            {
                // Skills uses the same count-and-element encoding as AbItems. The reader expects
                // each first-seen body to begin with a class-name string, which it passes to
                // ClassCreator.Create.
                bw.Write(Skills.Count);
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i] != null)
                    {
                        if (Skills[i].Static_ObjectID != 0)
                        {
                            //если объект найден в списке статических объектов, пишем -2
                            bw.Write(-2);
                            //затем пишем идентификатор
                            bw.Write(Skills[i].Static_ObjectID);
                        }
                        else //объект не найден среди статических объектов
                        {
                            //пишем хэш самого объекта
                            int objHash = Skills[i].HashID;
                            bw.Write(objHash);
                            //если его еще не сохраняли
                            if (!bw.ContainSavedObject(objHash))
                            {
                                //добавляем в сохраненные
                                bw.AddToSaveObject(objHash);
                                //пишем сам объект
                                Skills[i].SerializeBin(bw);
                            }
                        }
                    }
                    else //null
                    {
                        //если объект null, то пишем -1
                        bw.Write(-1);
                    }
                }
            }
            else //null
            {
                //если объект null, то пишем -1
                bw.Write(-1);
            }
            #endregion
        }

        #region SerializeBinVersionSafe
        /// <summary>
        /// Безопасная сериализация объекта и сохранение в файл 
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        /// <summary>
        /// Безопасная сериализация объекта и сохранение в файл c последующим сжатием через GZipStream
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Безопасная сериализация объекта в массив байт
        /// </summary>
        /// <returns>Массив байт</returns>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Безопасная сериализация объекта в массив байт с последующим сжатием через GZipStream
        /// </summary>
        /// <returns>Массив байт</returns>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Безопасная сериализация объекта в потоковый бинарный писатель
        /// </summary>
        /// <param name="bw">Потоковый бинарный писатель</param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clSkillGroup");//0 ВСЕГДА пишем имя класса
            // The 3 is the number of field blocks that follow (ID, AbItems, Skills), and the
            // reader loops exactly that many times. Adding a field block means raising this number
            // and registering the block's keys in the static ReadField table.
            bw.Write(3);//1 пишем количество сохраняемых полей, то есть завершаем служебный блок. Разработчик не должен ничего писать выше этой строчки.
            int fieldIDBlockPos, nextBlockPos, tmpPos;
            // Each field block starts with two keys: a hash computed from a numeric pair and a
            // hash of the field name and type text. The reader tries the first key and falls back
            // to the second. The static constructor registers both keys for the same delegate, so
            // the pair written here must match the pair used there.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));//2 хэш имени поля и типа
            bw.Write(Utils.GetHash("ID", "long"));//3 хэш имени поля и типа
            // nextBlockPos first holds the position of a placeholder int. The placeholder is
            // written now and overwritten after the ID data, so it ends up holding the position
            // where this block ends.
            nextBlockPos = bw.Position;
            bw.Write(nextBlockPos);//4 пишем смещение до следующего объекта
            {
                bw.Write(ID);
            }
            // Back-patch: remember the end of the ID data, jump back to the placeholder, store
            // that end position there, then return to the end so writing continues. For example,
            // if the placeholder sits at position 100 and the ID ends at 112, the value 112 is
            // stored at 100. A reader that does not know this field sets its position to 112 to
            // skip it.
            tmpPos = bw.Position;
            bw.Position = nextBlockPos;//6
            bw.Write(tmpPos);//7
            bw.Position = tmpPos;//8
            // The AbItems block is laid out like the ID block: two keys, a placeholder
            // back-patched with the block's end, then the same -1/-2/hash element encoding as the
            // compact format. Nested bodies here are written by the elements' own version-tolerant
            // writer.
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));//9 хэш имени поля и типа
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));//10 хэш имени поля и типа
            //Запоминаем позицию записи смещениея следующего объекта
            fieldIDBlockPos = bw.Position;
            //Пишем текущую позицию, в будущем по этому адресу, мы запишем смещение
            bw.Write(fieldIDBlockPos);//11
            if (AbItems != null)
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].Static_ObjectID != 0)
                        {
                            //если объект найден в списке статических объектов, пишем -2
                            bw.Write(-2);
                            //затем пишем идентификатор
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else //объект не найден среди статических объектов
                        {
                            //пишем хэш самого объекта
                            int objHash = AbItems[i].HashID;
                            bw.Write(objHash);
                            //если его еще не сохраняли
                            if (!bw.ContainSavedObject(objHash))
                            {
                                //добавляем в сохраненные
                                bw.AddToSaveObject(objHash);
                                //пишем сам объект
                                AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                    else //null
                    {
                        //если объект null, то пишем -1
                        bw.Write(-1);
                    }
                }
            }
            else //null
            {
                //если объект null, то пишем -1
                bw.Write(-1);
            }
            //Запоминаем текущую позицию заполенеия сохраняемого блока
            nextBlockPos = bw.Position;
            //Меняем позицию записи на метку смещения следующего объекта
            bw.Position = fieldIDBlockPos;//12
            //Записываем смещение начала следующего блока
            bw.Write(nextBlockPos);//13
            //Устанавливаем позицию на конец сохраненного блока
            bw.Position = nextBlockPos;//14
            bw.Write(Utils.GetHash(7893592589839204175L, 2468577795889826115L));//15 хэш имени поля и типа
            // The Skills block is built exactly like the AbItems block. The offset stored after
            // its keys becomes the position just after the last Skills byte.
            bw.Write(Utils.GetHash("Skills", "List<clSkillType>"));//16 хэш имени поля и типа
            //Запоминаем позицию записи смещениея следующего объекта
            fieldIDBlockPos = bw.Position;
            //Пишем текущую позицию, в будущем по этому адресу, мы запишем смещение
            bw.Write(fieldIDBlockPos);//17
            if (Skills != null)
            {
                bw.Write(Skills.Count);
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i] != null)
                    {
                        if (Skills[i].Static_ObjectID != 0)
                        {
                            //если объект найден в списке статических объектов, пишем -2
                            bw.Write(-2);
                            //затем пишем идентификатор
                            bw.Write(Skills[i].Static_ObjectID);
                        }
                        else //объект не найден среди статических объектов
                        {
                            //пишем хэш самого объекта
                            int objHash = Skills[i].HashID;
                            bw.Write(objHash);
                            //если его еще не сохраняли
                            if (!bw.ContainSavedObject(objHash))
                            {
                                //добавляем в сохраненные
                                bw.AddToSaveObject(objHash);
                                //пишем сам объект
                                Skills[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                    else //null
                    {
                        //если объект null, то пишем -1
                        bw.Write(-1);
                    }
                }
            }
            else //null
            {
                //если объект null, то пишем -1
                bw.Write(-1);
            }
            //Запоминаем текущую позицию заполенеия сохраняемого блока
            nextBlockPos = bw.Position;
            //Меняем позицию записи на метку смещения следующего объекта
            bw.Position = fieldIDBlockPos;//18
            //Записываем смещение начала следующего блока
            bw.Write(nextBlockPos);//19
            //Устанавливаем позицию на конец сохраненного блока
            bw.Position = nextBlockPos;//20
        }
        #endregion

        #region DeserializeBin
        /// <summary>
        /// Десериализация объекта из фала
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored without error, and the object keeps its current state. An
            // existing file is read whole and parsed by DeserializeBin(byte[]).
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Десериализация объекта из сжатого через GZipStream фала
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Десериализация объекта из массива байт
        /// </summary>
        /// <param name="data">Массив байт</param>        
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Reads and discards the class-name header that SerializeBin writes first. The
                // reader overload starts at ID and would misread the header as data if it were
                // called directly on a fresh buffer.
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Десериализация объекта из сжатого через GZipStream массива байт 
        /// </summary>
        /// <param name="data">Массив байт</param>        
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Десериализация объекта из потокового бинарного чтеца
        /// </summary>
        /// <param name="br">Потоковый бинарный чтец</param>        
        public override void DeserializeBin(GBufferReader br)
        {
            // Fills this object from a reader positioned just after the class-name string, reading
            // ID, AbItems and Skills in the order SerializeBin wrote them. Both lists are
            // replaced, not merged: a count of -1 restores null and a count of 0 gives an empty
            // list.
            int objTypeID = 0;
            int cnt = 0;

            ID = br.ReadInt64();
            #region AbItems
            cnt = br.ReadInt32();
            if (cnt != -1)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < cnt; i++)
                {
                    objTypeID = br.ReadInt32();
                    if (objTypeID == -1)
                    {
                        //объект null
                        AbItems.Add(null);
                        continue;
                    }
                    // A -2 entry is followed by a long static id, which is looked up in
                    // ClassCreator.StaticObjects at read time. An id that is zero or not
                    // registered in the reading process yields a null element, not an error.
                    if (objTypeID == -2)//статический
                    {
                        //читаем идентификатор статического объекта
                        long staticObjID = br.ReadInt64();
                        if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                        {
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjID]);
                        }
                        else
                        {
                            AbItems.Add(null);
                        }
                        continue;
                    }
                    //может быть известный
                    if (br.ContainReadObject(objTypeID))
                    {
                        // Any other value is the object's hash. If this reader has already built
                        // an object for that hash, the same instance is reused, so references that
                        // were shared in the written graph stay shared after reading.
                        AbItems.Add((clAbilityItem)br.GetReadObject(objTypeID));
                        continue;
                    }
                    // First occurrence: the body starts with a class-name string and
                    // ClassCreator.Create builds the instance. The hash is registered before the
                    // body is read, so a nested reference back to this object resolves to the
                    // instance being filled. Static and reused entries are cast directly and throw
                    // InvalidCastException on another type, while Create's result goes through as
                    // and becomes null instead.
                    clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                    if (newObj != null) //если нам не удалось создать объект, то остается хэш, который опознает null объект
                    {
                        //Устанавливаем хэш объекту
                        br.AddToReadObject(objTypeID, newObj);
                        //Десириализуем объект из потока
                        newObj.DeserializeBin(br);
                    }
                    AbItems.Add(newObj);
                }
            }
            else
            {
                AbItems = null;
            }
            #endregion
            #region Skills
            // Skills is decoded the same way as AbItems, with clSkillType as the element type.
            cnt = br.ReadInt32();
            if (cnt != -1)
            {
                Skills = new List<clSkillType>();
                for (int i = 0; i < cnt; i++)
                {
                    objTypeID = br.ReadInt32();
                    if (objTypeID == -1)
                    {
                        //объект null
                        Skills.Add(null);
                        continue;
                    }
                    if (objTypeID == -2)//статический
                    {
                        //читаем идентификатор статического объекта
                        long staticObjID = br.ReadInt64();
                        if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                        {
                            Skills.Add((clSkillType)ClassCreator.StaticObjects[staticObjID]);
                        }
                        else
                        {
                            Skills.Add(null);
                        }
                        continue;
                    }
                    //может быть известный
                    if (br.ContainReadObject(objTypeID))
                    {
                        Skills.Add((clSkillType)br.GetReadObject(objTypeID));
                        continue;
                    }
                    clSkillType newObj = ClassCreator.Create(br.ReadString()) as clSkillType;
                    if (newObj != null) //если нам не удалось создать объект, то остается хэш, который опознает null объект
                    {
                        //Устанавливаем хэш объекту
                        br.AddToReadObject(objTypeID, newObj);
                        //Десириализуем объект из потока
                        newObj.DeserializeBin(br);
                    }
                    Skills.Add(newObj);
                }
            }
            else
            {
                Skills = null;
            }
            #endregion
        }
        /// <summary>
        /// Десериализует объект из массива байт
        /// </summary>
        /// <param name="data">Массив байт</param>
        /// <returns>Созданный объект</returns>
        public static clSkillGroup DeserializeObject(byte[] data)
        {
            // Static factory: skips the class-name header, builds a new group (which raises
            // OnObjectCreated) and fills it with DeserializeBin.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Десериализация потокового бинарного чтеца и создания объекта из него
        /// </summary>
        /// <param name="br">Потоковый бинарный чтец</param>
        /// <returns></returns>
        public static clSkillGroup DeserializeObject(GBufferReader br)
        {
            clSkillGroup res = new clSkillGroup();
            res.DeserializeBin(br);
            return res;
        }
        #endregion
        #region DeserializeBinVersionSafe

        /// <summary>
        /// Field reader for the version-tolerant format; it takes the reader and the group to fill.
        /// ReadField maps each field's key string to its reader and is filled once by the static
        /// constructor.
        /// </summary>
        private delegate void DReadclSkillGroupField(GBufferReader br, clSkillGroup obj);
        private static Dictionary<string, DReadclSkillGroupField> ReadField;
        /// <summary>
        /// Registers one delegate per field under both of the field's keys, so a block matches
        /// whether its numeric-pair hash or its name/type hash is recognised. What each delegate
        /// reads must match exactly what SerializeBinVersionSafe writes for that field.
        /// </summary>
        static clSkillGroup()
        {
            ReadField = new Dictionary<string, DReadclSkillGroupField>();
            DReadclSkillGroupField readFieldAction;
            //Write('ID','long')
            readFieldAction = (GBufferReader br, clSkillGroup obj) => { //ReadField['ID']
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readFieldAction;
            ReadField[Utils.GetHash("ID", "long")] = readFieldAction;
            //Write('AbItems', 'List<clAbilityItem>')
            readFieldAction = (GBufferReader br, clSkillGroup obj) => { //ReadField['AbItems']
                int objTypeID = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // A -1 count restores null, and any other count builds a new list. Elements use
                // the same -1/-2/hash encoding as the compact reader, but first-seen bodies are
                // read with the nested type's version-tolerant reader.
                if (cnt == -1)
                {
                    obj.AbItems = null;
                }
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        objTypeID = br.ReadInt32();
                        if (objTypeID == -1)
                        {
                            //объект null
                            obj.AbItems.Add(null);
                            continue;
                        }
                        if (objTypeID == -2)//статический
                        {
                            //читаем идентификатор статического объекта
                            long staticObjID = br.ReadInt64();
                            if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                            {
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjID]);
                            }
                            else
                            {
                                obj.AbItems.Add(null);
                            }
                            continue;
                        }
                        //может быть известный
                        if (br.ContainReadObject(objTypeID))
                        {
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(objTypeID));
                            continue;
                        }
                        // The nested body begins with its class name, consumed here by ReadString.
                        // Its field count and field blocks follow, and DeserializeBinVersionSafe
                        // reads them.
                        clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (newObj != null) //если нам не удалось создать объект, то остается хэш, который опознает null объект
                        {
                            //Устанавливаем хэш объекту
                            br.AddToReadObject(objTypeID, newObj);
                            //Десириализуем объект из потока
                            newObj.DeserializeBinVersionSafe(br);
                        }
                        obj.AbItems.Add(newObj);
                    }
                }
            };
            // The same delegate is stored under both AbItems keys. The Skills delegate below
            // differs only in element type and target field.
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readFieldAction;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readFieldAction;
            //Write('Skills', 'List<clSkillType>')
            readFieldAction = (GBufferReader br, clSkillGroup obj) => { //ReadField['Skills']
                int objTypeID = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1)
                {
                    obj.Skills = null;
                }
                else
                {
                    obj.Skills = new List<clSkillType>();
                    for (int i = 0; i < cnt; i++)
                    {
                        objTypeID = br.ReadInt32();
                        if (objTypeID == -1)
                        {
                            //объект null
                            obj.Skills.Add(null);
                            continue;
                        }
                        if (objTypeID == -2)//статический
                        {
                            //читаем идентификатор статического объекта
                            long staticObjID = br.ReadInt64();
                            if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                            {
                                obj.Skills.Add((clSkillType)ClassCreator.StaticObjects[staticObjID]);
                            }
                            else
                            {
                                obj.Skills.Add(null);
                            }
                            continue;
                        }
                        //может быть известный
                        if (br.ContainReadObject(objTypeID))
                        {
                            obj.Skills.Add((clSkillType)br.GetReadObject(objTypeID));
                            continue;
                        }
                        clSkillType newObj = ClassCreator.Create(br.ReadString()) as clSkillType;
                        if (newObj != null) //если нам не удалось создать объект, то остается хэш, который опознает null объект
                        {
                            //Устанавливаем хэш объекту
                            br.AddToReadObject(objTypeID, newObj);
                            //Десириализуем объект из потока
                            newObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Skills.Add(newObj);
                    }
                }
            };
            ReadField[Utils.GetHash(7893592589839204175L, 2468577795889826115L)] = readFieldAction;
            ReadField[Utils.GetHash("Skills", "List<clSkillType>")] = readFieldAction;
        }
        /// <summary>
        /// Безопасная десериализация потокового бинарного чтеца в текущий объект
        /// </summary>
        /// <param name="br">Потоковый бинарный чтец</param>
        /// <returns>Если true - то все данные прочитаны, иначе - false</returns>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads the field-block count, then that many blocks. Any exception stops reading, is
            // logged through Error.AddError and turns the result to false. Fields read before the
            // failure stay assigned, so a false result can leave the object partly updated.
            bool result = true;
            try
            {
                //Читаем количество записей об объекте в потоке
                int sectionsCount = br.ReadInt32();
                //Считываем объект из потока
                for (int i = 0; i < sectionsCount; i++)
                {
                    // Each block is dispatched by its key, so blocks may arrive in any order, and
                    // a block with an unknown key is skipped using its stored end offset. A known
                    // block is read by its delegate alone and the stored offset is ignored, so
                    // each delegate must consume exactly what the writer wrote for that field.
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }
        /// <summary>
        /// Десериализация потокового бинарного чтеца с помощью записи полей по хэш имен полей 
        /// </summary>
        /// <param name="br">Потоковый бинарный чтец</param>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            //Читаем хэш идентификатора поля
            string readFieldHashID = br.ReadString();
            //Читаем хэш имени поля
            string readFieldHashName = br.ReadString();
            //Читаем смещение до следующего объекта
            int nextStreamObjPos = br.ReadInt32();
            //Проверяем известное ли нам поле по хэшу
            if (ReadField.ContainsKey(readFieldHashID))
                ReadField[readFieldHashID](br, this);
            else
            {
                // Falls back to the name/type key when the first key is unknown. This message is
                // logged even if the fallback then succeeds, and both messages print the name hash
                // rather than a readable field name.
                Error.AddError("DeserializeBinVersionSafe: HashID clSkillGroup." + readFieldHashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(readFieldHashName))
                    ReadField[readFieldHashName](br, this);
                else
                {
                    // Neither key is known, so the block's contents are not parsed. The reader
                    // jumps to the end offset stored after the keys, which is where the next
                    // block's keys begin.
                    Error.AddError("DeserializeBinVersionSafe: HashName clSkillGroup." + readFieldHashName + " not found. Goto next field.", "");
                    //Если не знаем, пропускаем известный нам объем данных, переходя к считыванию следующего объекта
                    br.Position = nextStreamObjPos;
                }
            }
        }
        /// <summary>
        /// Десериализация  объекта из фала
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file and parses it with the byte-array overload, which skips
                // the class-name header. A missing file is ignored without error.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Безопасная десериализация фала в объект
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Безопасная десериализация массива байт в объект
        /// </summary>
        /// <param name="data">Массив байт</param>                
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class-name header before the stream overload runs, because that
                // overload expects its first value to be the field-block count.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Десериализация сжатого через GZipStream массива байт в объект
        /// </summary>
        /// <param name="data">Массив байт</param>                
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализует массив байт в объект
        /// </summary>
        /// <param name="data">Массив байт</param>
        /// <returns>Созданный объект</returns>
        public static clSkillGroup DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Десериализация потокового бинарного чтеца в объект
        /// </summary>
        /// <param name="br">Потоковый бинарный чтец</param>
        /// <returns></returns>
        public static clSkillGroup DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Builds a new group (which raises OnObjectCreated) and fills it with the
            // version-tolerant reader. The bool result is discarded, so the group is returned even
            // if reading stopped part way.
            clSkillGroup res = new clSkillGroup();
            res.DeserializeBinVersionSafe(br);
            return res;
        }
        #endregion
        #endregion SerializeBin

        #region SerializationFiles
        /// <summary>
        /// Расчет максимального размера
        /// </summary>
        /// <param name="pc">Объект для вычисления прогресса</param>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Adds to pc's maximum one unit for the class and one for a nonzero ID. Each non-null
            // list adds one unit each for field, count and end, plus one per element for a static
            // id, a null or a repeated object, or a full recursive count for an object's first
            // appearance. A final end unit follows. For example, a nonzero ID, a null AbItems and
            // two static skills add 1+1+(1+1+2+1)+1 = 8.
            pc.MaxValue++;//Сам класс
            if (ID != 0) pc.IncMax(1);
            #region AbItems
            if (AbItems != null)
            {
                pc.IncMax(1);//field
                pc.IncMax(1);//Count
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static entry counts a single unit. Save makes the same
                        // clAbilityItem_ObjectID test and writes such an entry as one StaticID
                        // record.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);//ID
                        }
                        else
                        {
                            // pc.ObjSet is shared across the whole recursion, so an item reached
                            // twice is expanded only the first time and costs one unit afterwards.
                            // GetHashCode serves as the identity, as it does in Save's repeat
                            // check.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);//Hash
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);//end
            }
            #endregion
            #region Skills
            if (Skills != null)
            {
                pc.IncMax(1);//field
                pc.IncMax(1);//Count
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i] != null)
                    {
                        if (Skills[i].clSkillType_ObjectID != 0)
                        {
                            pc.IncMax(1);//ID
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Skills[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Skills[i].GetHashCode());
                                Skills[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);//Hash
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);//end
            }
            #endregion
            pc.MaxValue++;//End
        }
        /// <summary>
        /// Сохранение объекта в текстовый файл на языке GameLogic (рекомендуется использование только в отладочных целях)
        /// </summary>
        /// <param name="fileName">Имя файла для сохранения</param>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // With a progress counter, the maximum is computed before any writing starts. The text
            // is built in memory and written with a single WriteAllBytes, whereas SaveStr passes
            // the file name to the saver instead.
            if (prg != null) //Если был передан счетчик прогресса, то вычисляем максимальную вместимость для него
                CalcMaxSize(prg);
            byte[] buffer = null;
            using (FileStringSaver ss = new FileStringSaver(prg))
            {
                // Top-level call: the constant passed as objID becomes the FieldID of the opening
                // and closing records. The object's hash is its GetHashCode written as an unsigned
                // decimal string.
                Save(ss, "clSkillGroup", "258BAC9858057CCF", ((uint)this.GetHashCode()).ToString(), "");
                buffer = ss.ToArray();
            }
            File.WriteAllBytes(fileName, buffer);
        }
        /// <summary>
        /// Сохранение объекта в потоковый файл на языке GameLogic (рекомендуется использование только в отладочных целях)
        /// </summary>
        /// <param name="fileName">Файл потоковый писатель</param>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) //Если был передан счетчик прогресса, то вычисляем максимальную вместимость для него
                CalcMaxSize(prg);
            using (FileStringSaver ss = new FileStringSaver(fileName, prg))
            {
                Save(ss, "clSkillGroup", "258BAC9858057CCF", ((uint)this.GetHashCode()).ToString(), "");
            }
        }        
        /// <summary>
        /// Сохранение объекта в потоковый писатель на языке GameLogic (рекомендуется использование только в отладочных целях)
        /// </summary>
        /// <param name="fs">Потоковый писатель</param>
        /// <param name="objName">Имя объекта в файле</param>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Writes an 'O' record that opens the object, 'P' records for set values, nested
            // 'O'…'E' groups for lists and for first-seen elements, and an 'E' record that closes
            // it. A non-empty objID adds class metadata to the opening record. Nested elements are
            // saved with an empty objID and carry only name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "258BAC9858057CCF", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            // ID is written only when nonzero. When the file has no ID record, Load leaves ID
            // unchanged rather than resetting it to zero.
            if (ID != 0)//Long
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }            
            if (AbItems != null)
            {
                // A null list writes nothing, and Load then leaves that list as it was. A non-null
                // list writes an opening record with field id, class id and hash, then a Count
                // record and one entry per element. It closes with an 'E' record carrying the same
                // field id, which Load uses to find the list's end.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static item becomes a 'P' record with StaticID. A first-seen item
                        // becomes a full nested group and is added to fs.ObjSet before the
                        // recursion, so a cycle back to it is written as a hash record. A repeat
                        // becomes a 'P' record with only Hash, and a null becomes a 'P' record
                        // with Value "null".
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            
            if (Skills != null)
            {
                // Skills is written with the same record shapes as AbItems, under its own field id
                // and class id, using clSkillType_ObjectID for static entries.
                fs.Write(new FSItem('O') { Name = "Skills", FieldID = "6D8BACA36F057F4F", ListType = "List", FieldType = "Class", ClassID = "2242266D206E0943", Hash = ((uint)Skills.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Skills.Count.ToString() });
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i] != null)
                    {
                        if (Skills[i].clSkillType_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Skills[" + i + "]", StaticID = Skills[i].clSkillType_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(Skills[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Skills[i].GetHashCode());
                            Skills[i].Save(fs, "Skills[" + i + "]", "", ((uint)Skills[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Skills[" + i + "]", Hash = ((uint)Skills[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Skills[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Skills", FieldID = "6D8BACA36F057F4F" });
            }
            // Closes the object with its name and objID. Nested elements pass an empty objID, so
            // their closing record has an empty FieldID.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        
        #region Load
        /// <summary>
        /// Загрузка объекта из файла на языке GameLogic
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {            
            // A missing file is ignored. Otherwise the whole file is read into memory and parsed,
            // whereas LoadStr lets the loader open the file by name.
            if (File.Exists(fileName))
            {
                byte[] buffer = File.ReadAllBytes(fileName);
                using (FileStringLoader ss = new FileStringLoader(buffer, prg))
                {
                    Load(ss);
                }
            }
        }
        /// <summary>
        /// Загрузка объекта из файла на языке GameLogic
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader ss = new FileStringLoader(fileName, prg))
                {
                    Load(ss);
                }
            }
        }
        
        /// <summary>
        /// Чтение всех полей объекта из потокового читателя на языке GameLogic
        /// </summary>
        /// <param name="sr">Потоковый читатель</param>
        public override void Load(FileStringLoader sr)
        {
            // Reads records until this object's closing 'E' or the end of input and dispatches
            // each one by FieldID. A record whose field id matches no case is not applied, and the
            // loop reads on.
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // Any 'E' record ends this object. For that reason every list case below consumes
                // its own closing 'E' before breaking; otherwise the list's end record would end
                // the enclosing object early.
                if (item.Mode == 'E') return;
                switch (item.FieldID)//Ключ к полю
                {
                    case "31826FA7165422C5"://Long --> Write('ID', 'Long')
                        // A record with the ID field id but another FieldType is not applied.
                        // Instead, the loop below it reads forward to an 'E' record with that same
                        // field id or to the end of input.
                        if (item.FieldType == "Long")
                        {
                            if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") //Поле ID
                                continue;//Если объект пустой, переходим к чтению следующего объекта
                            ID = item.AsLong();
                        }
                        else
                        {
                            while ((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "31826FA7165422C5")) && !sr.EndFile) item = sr.Read();
                        }
                        break;                    
                    case "1759FEC925AAF072"://List<clAbilityItem> --> Write('AbItems', 'List<clAbilityItem>')
                        // The list is read only when its list type, field type and class id match
                        // what Save writes. On a mismatch nothing is assigned, and the loop after
                        // this block skips records until the list's closing 'E'.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                        {
                            // The record after the list header is Count. An unparsable value
                            // leaves cnt at 0 and gives an empty list. The list is pre-filled with
                            // cnt nulls so that slots can be assigned by index, and unresolved
                            // slots stay null. For example, Count "3" followed by StaticID 42
                            // (registered), Value "null" and a nested 'O' group gives [static
                            // item, null, new item].
                            item = sr.Read();
                            int cnt;
                            int.TryParse(item.Value, out cnt);
                            AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                item = sr.Read();
                                // An early closing record means there were fewer elements than
                                // Count; the remaining slots stay null. The skip loop below then
                                // finds this closing record already in item and stops at once.
                                if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;   
                                long itemStaticObjectID = 0;
                                uint itemHashID = 0;
                                clAbilityItem newClassValue = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                    long.TryParse(item.StaticID, out itemStaticObjectID);
                                // Resolution order: a registered static id first, then an object
                                // this loader has already built for the hash, then a new instance,
                                // but only for a nested 'O' group. A 'P' record that matches
                                // neither, such as a null entry or an unknown hash, leaves the
                                // slot null.
                                if (itemStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(itemStaticObjectID))
                                {
                                    newClassValue = (clAbilityItem)ClassCreator.StaticObjects[itemStaticObjectID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                        uint.TryParse(item.Hash, out itemHashID);
                                    if (itemHashID != 0 && sr.Exists(itemHashID))
                                    {
                                        newClassValue = (clAbilityItem)sr.Objects[itemHashID];
                                    }
                                    else
                                    {
                                        if (item.Mode != 'P')
                                        {
                                            newClassValue = new clAbilityItem();
                                            // The new object is registered under its hash before
                                            // its own fields load, so a reference back to it from
                                            // inside its nested records resolves to this instance.
                                            // A hash of zero is never registered.
                                            if (itemHashID != 0) sr.Objects[itemHashID] = newClassValue;
                                            newClassValue.Load(sr);
                                        }
                                    }
                                }
                                AbItems[i] = newClassValue;
                            }
                        }
                        while ((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1759FEC925AAF072")) && !sr.EndFile) item = sr.Read();
                        break;
                    case "6D8BACA36F057F4F"://List<clSkillType> --> Write('Skills', 'List<clSkillType>')
                        // Skills follows the same steps as AbItems, with its own field id and
                        // class id and with clSkillType instances.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2242266D206E0943")
                        {
                            item = sr.Read();
                            int cnt;
                            int.TryParse(item.Value, out cnt);
                            Skills = new List<clSkillType>(new clSkillType[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "6D8BACA36F057F4F") break;   
                                long itemStaticObjectID = 0;
                                uint itemHashID = 0;
                                clSkillType newClassValue = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                    long.TryParse(item.StaticID, out itemStaticObjectID);
                                if (itemStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(itemStaticObjectID))
                                {
                                    newClassValue = (clSkillType)ClassCreator.StaticObjects[itemStaticObjectID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                        uint.TryParse(item.Hash, out itemHashID);
                                    if (itemHashID != 0 && sr.Exists(itemHashID))
                                    {
                                        newClassValue = (clSkillType)sr.Objects[itemHashID];
                                    }
                                    else
                                    {
                                        if (item.Mode != 'P')
                                        {
                                            newClassValue = new clSkillType();
                                            if (itemHashID != 0) sr.Objects[itemHashID] = newClassValue;
                                            newClassValue.Load(sr);
                                        }
                                    }
                                }
                                Skills[i] = newClassValue;
                            }
                        }
                        while ((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6D8BACA36F057F4F")) && !sr.EndFile) item = sr.Read();
                        break;
                }
            }
        }
        #endregion
        #region LoadMod
        
        /// <summary>
        /// Загрузка объекта клиенте(На стёжке) из строки словаря на языке Lex 
        /// </summary>
        /// <param name="data">Строка словаря на языке Lex</param>
        public override void LoadMod(string data)
        {
            // Parses the Lex string, takes the clSkillGroup object from the root, and applies it
            // only when it has at least one field. The root is freed in finally whether or not
            // applying throws, and any exception is rethrown.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rs = sr.RootObject.ReadObject("clSkillGroup");
                    try
                    {
                        if ((rs != null) && (rs.Fields != null) && (rs.Fields.Count > 0))
                        {
                            LoadMod(rs);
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
        /// Загрузка объекта клиенте(На стёжке) на языке Lex 
        /// </summary>
        /// <param name="sr">Потоковый читатель на языке Lex</param>
        public override void LoadMod(ReadItem sr)
        {
            // Merges mod data into the existing group instead of replacing it, and ID changes only
            // if present. Each list entry is matched to an existing element by StaticObjectID. A
            // match is updated in place; otherwise a new element is created, appended and
            // registered as static. Entries without a nonzero StaticObjectID are ignored.
            if (sr == null) return;
            int i = 0;
            long staticObjectID = 0;
            ReadItem rsData = null;
            ReadItem lst = null;
            if (sr.Exists("ID")) {//Поле ID записано в потоке Write('ID','long')
                ID = sr.ReadInt64("ID");
            }
            lst = sr.ReadObject("AbItems");
            if (lst != null)//AbItems --> Write('AbItems', 'List<clAbilityItem>')
            {
                foreach (var val in lst.Fields)
                {
                    staticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID")) staticObjectID = val.Value.ReadInt64("StaticObjectID");
                    if (staticObjectID != 0)
                    {
                        clAbilityItem newVal = null;
                        // Linear search by Static_ObjectID in which the first matching element
                        // wins, so later elements with the same id are not updated.
                        foreach (clAbilityItem fo in AbItems)
                        {
                            if (fo != null && fo.Static_ObjectID == staticObjectID)
                            {
                                newVal = fo;
                                break;
                            }
                        }
                        if (newVal != null)
                        {
                            newVal.LoadMod(val.Value);
                        }
                        else
                        {
                            // A new element is made only when the mod object has an AbItems entry.
                            // It is loaded from the mod data and appended, and then its object id
                            // is set and it is stored under that id in both
                            // ClassCreator.StaticObjects and AllStaticObjects.
                            if (sr.Exists("AbItems"))
                            {
                                newVal = new clAbilityItem();
                                newVal.LoadMod(val.Value);
                                AbItems.Add(newVal);
                                if (val.Value.Exists("StaticObjectID"))
                                {
                                    newVal.clAbilityItem_ObjectID = val.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[newVal.clAbilityItem_ObjectID] = newVal;
                                    ClassCreator.AllStaticObjects[newVal.clAbilityItem_ObjectID] = newVal;

                                }
                            }
                        }
                    }
                }
            }
            lst = sr.ReadObject("Skills");
            if (lst != null)//Skills --> Write('Skills', 'List<clSkillType>')
            {
                foreach (var val in lst.Fields)
                {
                    staticObjectID = 0;
                    // Skills mods follow the same match-or-append rules, and new skills are
                    // registered through clSkillType_ObjectID.
                    if (val.Value.Exists("StaticObjectID")) staticObjectID = val.Value.ReadInt64("StaticObjectID");
                    if (staticObjectID != 0)
                    {
                        clSkillType newVal = null;
                        foreach (clSkillType fo in Skills)
                        {
                            if (fo != null && fo.Static_ObjectID == staticObjectID)
                            {
                                newVal = fo;
                                break;
                            }
                        }
                        if (newVal != null)
                        {
                            newVal.LoadMod(val.Value);
                        }
                        else
                        {
                            if (sr.Exists("Skills"))
                            {
                                newVal = new clSkillType();
                                newVal.LoadMod(val.Value);
                                Skills.Add(newVal);
                                if (val.Value.Exists("StaticObjectID"))
                                {
                                    newVal.clSkillType_ObjectID = val.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[newVal.clSkillType_ObjectID] = newVal;
                                    ClassCreator.AllStaticObjects[newVal.clSkillType_ObjectID] = newVal;

                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        
        #region InitMod
        
        /// <summary>
        /// Загрузка объекта(только зависимые объекты) клиенте(На стёжке) из строки словаря на языке Lex 
        /// </summary>
        /// <param name="data">Строка словаря на языке Lex</param>
        public override void InitMod(string data)
        {
            // Runs the same parse, apply-if-non-empty and free-in-finally sequence as
            // LoadMod(string), but calls InitMod.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rs = sr.RootObject.ReadObject("clSkillGroup");
                    try
                    {
                        if ((rs != null) && (rs.Fields != null) && (rs.Fields.Count > 0))
                        {
                            InitMod(rs);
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
        /// Загрузка объекта(только зависимые объекты) клиенте(На стёжке) на языке Lex 
        /// </summary>
        /// <param name="sr">Потоковый читатель на языке Lex</param>
        public override void InitMod(ReadItem sr)
        {
            // Narrower form of LoadMod: it never touches ID, never adds elements and never
            // registers anything. Only existing elements whose Static_ObjectID matches an entry's
            // nonzero StaticObjectID receive InitMod with that entry's data.
            if (sr == null) return;
            int i = 0;
            long staticObjectID = 0;
            ReadItem rsData = null;
            ReadItem lst = null;
            lst = sr.ReadObject("AbItems");
            if (lst != null)//AbItems --> Write('AbItems', 'List<clAbilityItem>')
            {
                foreach (var val in lst.Fields)
                {
                    staticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID")) staticObjectID = val.Value.ReadInt64("StaticObjectID");
                    if (staticObjectID != 0)
                    {
                        clAbilityItem newVal = null;
                        foreach (clAbilityItem fo in AbItems)
                        {
                            if (fo != null && fo.Static_ObjectID == staticObjectID)
                            {
                                newVal = fo;
                                break;
                            }
                        }
                        if (newVal != null)
                        {
                            newVal.InitMod(val.Value);
                        }
                    }
                }
            }
            lst = sr.ReadObject("Skills");
            if (lst != null)//Skills --> Write('Skills', 'List<clSkillType>')
            {
                foreach (var val in lst.Fields)
                {
                    staticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID")) staticObjectID = val.Value.ReadInt64("StaticObjectID");
                    if (staticObjectID != 0)
                    {
                        clSkillType newVal = null;
                        foreach (clSkillType fo in Skills)
                        {
                            if (fo != null && fo.Static_ObjectID == staticObjectID)
                            {
                                newVal = fo;
                                break;
                            }
                        }
                        if (newVal != null)
                        {
                            newVal.InitMod(val.Value);
                        }
                    }
                }
            }
        }
        #endregion
        #region Serialize
               
        #region ===== Serialize/Deserialize partial =====
        /// <summary>
        /// Сериализация объекта в строку словаря на языке Lex
        /// </summary>        
        /// <param name="tag_name">Имя тега который обозначает объект в строке словаря</param>
        /// <returns>Строка словаря на языке Lex</returns>
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name, the same default that Deserialize
            // uses, so data written with an empty tag reads back with an empty tag.
            if (tag_name == "") tag_name = "clSkillGroup";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }        
        /// <summary>
        /// Сериализация объекта в потоковый писатель на языке Lex
        /// </summary>
        /// <param name="sw">Потоковый писатель на языке Lex</param>
        /// <param name="tag_name">Имя объекта</param>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clSkillGroup";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Constant class id that the static Deserialize compares before filling a new group.
            // Changing it here without changing that check makes Deserialize return unfilled
            // groups.
            sw.WriteField("ClassID", 2705445771477875919);//Long
            // ID is always written here, even when zero, unlike Save, which omits a zero ID.
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static element is stored as an ObjectID field. Any other element
                        // always stores a Hash field, plus a nested object named after the slot on
                        // the first appearance of that hash in this writer. A null element writes
                        // nothing, and Deserialize reads it back as a null slot because neither
                        // key exists.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {   
                            // GetHashCode is written as the element's identity. Deserialize uses
                            // the same value to reuse an instance it has already built, so two
                            // slots holding one object come back as one object.
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            if (Skills != null)
            {
                sw.WriteObject("Skills");
                sw.WriteField("Count", Skills.Count);
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i] != null)
                    {
                        if (Skills[i].clSkillType_ObjectID != 0)
                        {
                            sw.WriteField("Skills[" + i + "].ObjectID", Skills[i].clSkillType_ObjectID);
                        }
                        else
                        {   
                            sw.WriteField("Skills[" + i + "].Hash", Skills[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Skills[i].GetHashCode()))
                            {
                                Skills[i].Serialize(sw, "Skills[" + i + "]");
                                sw.ObjSet.Add(Skills[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Skills");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Десериализация из строки словаря на языке Lex и создания объекта по имени тега в строке словаря
        /// </summary>
        /// <param name="data">Строка словаря на языке Lex</param>
        /// <param name="tag_name">Имя тега который обозначает объект в строке словаря</param>
        /// <returns></returns>
        public static clSkillGroup Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the string has no root or no object with fields under the tag.
            // Otherwise it returns a new group that is filled only when its ClassID matches, so a
            // mismatched ClassID yields an unfilled group rather than null.
            if (tag_name == "") tag_name = "clSkillGroup";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rs = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((rs != null) && (rs.Fields != null) && (rs.Fields.Count > 0))
                        {
                            clSkillGroup res = new clSkillGroup();
                            long classID = rs.ReadInt64("ClassID");
                            if (classID == 2705445771477875919) res.Deserialize(rs, isStatic);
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
        /// Десериализация из потокового читателя на языке Lex
        /// </summary>
        /// <param name="sr">Потоковый читатель на языке Lex</param>
        
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Both lists are reset first, so a null reader or an absent list key leaves an empty
            // list, not the previous contents or null.
            AbItems = new List<clAbilityItem>();
            Skills = new List<clSkillType>();
            if (sr == null) return;
            int i = 0;
            int hash = 0;
            ReadItem lst = null;
            long childItemObjectID = 0;
            // With isStatic set and a StaticObjectID present, the group records that id. It adds
            // itself to ClassCreator.AllStaticObjects only when the id is nonzero and not already
            // taken, so an earlier registration under the same id is kept.
            if (sr.Exists("StaticObjectID") & isStatic)
            {
                clSkillGroup_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clSkillGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clSkillGroup_ObjectID))
                    ClassCreator.AllStaticObjects[clSkillGroup_ObjectID] = this;
            }
            // ID is read without an Exists check, unlike LoadMod, which changes ID only when the
            // key is present.
            ID = sr.ReadInt64("ID");
            lst = sr.ReadObject("AbItems");
            if (lst != null)//AbItems --> Write('AbItems', 'List<clAbilityItem>')
            {
                int cnt = lst.ReadInt32("Count");
                // Count sets the list length up front with null slots. Each slot is resolved by
                // its ObjectID key if present, otherwise by its Hash or slot key. An ObjectID that
                // is zero or unregistered leaves the slot null, and a slot with neither key stays
                // null.
                AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                for (i = 0; i < cnt; i++)
                {
                    if (lst.Exists("AbItems[" + i + "].ObjectID"))
                    {
                        childItemObjectID = lst.ReadInt64("AbItems[" + i + "].ObjectID");
                        if (childItemObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(childItemObjectID))
                            AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[childItemObjectID];
                    }
                    else if (lst.Exists("AbItems[" + i + "]") || lst.Exists("AbItems[" + i + "].Hash"))
                    {
                        // A hash already known to the shared StringReader reuses that instance.
                        // Otherwise a new item is filled from the nested object named after the
                        // slot and then registered under its nonzero hash. For example, Hash 7 at
                        // slots 0 and 2 with a nested object only at slot 0: slot 0 builds and
                        // registers the item, and slot 2 finds hash 7 and shares it.
                        hash = lst.ReadInt32("AbItems[" + i + "].Hash");
                        if (hash != 0 && lst.StringReader.Exists(hash))
                        {
                            AbItems[i] = (clAbilityItem)lst.StringReader.Objects[hash];
                        }
                        else
                        {
                            AbItems[i] = new clAbilityItem();
                            ReadItem childItem = lst.ReadObject("AbItems[" + i + "]");
                            AbItems[i].Deserialize(childItem, isStatic);
                            if (hash != 0) lst.StringReader.Objects[hash] = AbItems[i];
                        }
                    }
                }                
            }
            lst = sr.ReadObject("Skills");
            if (lst != null)//Skills --> Write('Skills', 'List<clSkillType>')
            {
                int cnt = lst.ReadInt32("Count");
                // Skills is rebuilt by the same ObjectID and Hash rules as AbItems, using
                // clSkillType instances.
                Skills = new List<clSkillType>(new clSkillType[cnt]);
                for (i = 0; i < cnt; i++)
                {
                    if (lst.Exists("Skills[" + i + "].ObjectID"))
                    {
                        childItemObjectID = lst.ReadInt64("Skills[" + i + "].ObjectID");
                        if (childItemObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(childItemObjectID))
                            Skills[i] = (clSkillType)ClassCreator.StaticObjects[childItemObjectID];
                    }
                    else if (lst.Exists("Skills[" + i + "]") || lst.Exists("Skills[" + i + "].Hash"))
                    {
                        hash = lst.ReadInt32("Skills[" + i + "].Hash");
                        if (hash != 0 && lst.StringReader.Exists(hash))
                        {
                            Skills[i] = (clSkillType)lst.StringReader.Objects[hash];
                        }
                        else
                        {
                            Skills[i] = new clSkillType();
                            ReadItem childItem = lst.ReadObject("Skills[" + i + "]");
                            Skills[i].Deserialize(childItem, isStatic);
                            if (hash != 0) lst.StringReader.Objects[hash] = Skills[i];
                        }
                    }
                }                
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
