/*
 * Stores two object references, five integers, a flag and two lists of clLogObject, plus the
 * inherited ID and AbItems, and converts them to and from several formats: a positional binary
 * stream, a keyed binary stream whose per-field end offsets let readers skip unknown fields, an
 * item stream (Save/Load), a text tree (Serialize/Deserialize) and partial mod updates
 * (LoadMod/InitMod). Each writer embeds a non-static nested object once and afterwards refers to
 * it by hash. Objects with a nonzero static id are written as that id and resolved on reading
 * through ClassCreator's registries, so those must be registered before loading.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// ID and AbItems are not declared in this class; they come from the base class chain and take
    /// part in every format alongside the fields declared below.
    /// </summary>
    public class clLogSkillCheck : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Signature of one field reader in the keyed binary format: it consumes exactly that
        /// field's payload from br and stores the result into obj.
        /// </summary>
        private delegate void DReadclLogSkillCheckField(GBufferReader br, clLogSkillCheck obj);

        /// <summary>
        /// Shared by every instance and filled once by the static constructor. Each field is
        /// entered twice, once under the key built from the numeric pair and once under the key
        /// built from the field's name and type text, and both keys point to the same reader, so
        /// DeserializeFieldVersionSafe can match on either of the two keys that
        /// SerializeBinVersionSafe writes.
        /// </summary>
        private static Dictionary<string, DReadclLogSkillCheckField> ReadField = new Dictionary<string, DReadclLogSkillCheckField>();

        /// <summary>
        /// Runs once before the class is first used. The readers registered here must stay in step
        /// with the blocks written by SerializeBinVersionSafe: if a field's keys change on the
        /// writer side and not here, the field is no longer found and its data is skipped by its
        /// end offset.
        /// </summary>
        static clLogSkillCheck()
        {
            // Scalar readers consume only the value, because DeserializeFieldVersionSafe has
            // already read both key strings and the end offset that come before it.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
            // Reads the list count, where -1 restores a null list and 0 an empty one, then one
            // tagged entry per element. Each entry uses the writer's reference encoding: -1 is
            // null, -2 is followed by a static id, and any other value is a hash that is either
            // already in the reader's table or is followed by the element's class name and its own
            // keyed body.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) =>
            {
                int type = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                            obj.AbItems.Add(null);
                        else
                        if (type == -2)
                        {
                            long ok = br.ReadInt64();
                            // A static id of zero, or one missing from ClassCreator.StaticObjects,
                            // still adds a null, so the list keeps the length that was written and
                            // later indices line up.
                            if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ok]);
                            else
                                obj.AbItems.Add(null);
                        }
                        else
                        if (br.ContainReadObject(type))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(type));
                        else
                        {
                            // The class name read here is the one the element's own
                            // SerializeBinVersionSafe writes first. ClassCreator.Create turns it
                            // into an instance, and the as-cast yields null for a name that
                            // produces some other type.
                            clAbilityItem obj2 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (obj2 != null)
                            {
                                // The new object is entered under its hash before its body is
                                // read, so a reference back to it from inside that body resolves
                                // to this instance instead of starting a second one.
                                br.AddToReadObject(type, obj2);
                                obj2.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(obj2);
                        }
                    }
                }
            };
            // Single-reference form of the list element decoding: the tag selects null, a
            // registered static object, an instance already read under that hash, or a new
            // instance whose class name and body follow.
            ReadField[Utils.GetHash("SkillType", "clSkillType")] = ReadField[Utils.GetHash(9222205495367334302L, 2468577795889826115L)] = (br, obj) =>
            {
                int type = 0;
                type = br.ReadInt32();
                if (type == -1)
                    obj.SkillType = null;
                else
                if (type == -2)
                {
                    long ok = br.ReadInt64();
                    if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                        obj.SkillType = (clSkillType)ClassCreator.StaticObjects[ok];
                    else
                        obj.SkillType = null;
                }
                else
                if (br.ContainReadObject(type))
                    obj.SkillType = (clSkillType)br.GetReadObject(type);
                else
                {
                    obj.SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
                    if (obj.SkillType != null)
                    {
                        br.AddToReadObject(type, obj.SkillType);
                        obj.SkillType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same decoding as SkillType but cast to clSkillCheckType. A registered static object
            // of another type makes the explicit cast throw, and DeserializeBinVersionSafe catches
            // that and reports the load as failed.
            ReadField[Utils.GetHash("SkillCheck", "clSkillCheckType")] = ReadField[Utils.GetHash(7492820495281543972L, 4610217280742529655L)] = (br, obj) =>
            {
                int type = 0;
                type = br.ReadInt32();
                if (type == -1)
                    obj.SkillCheck = null;
                else
                if (type == -2)
                {
                    long ok = br.ReadInt64();
                    if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                        obj.SkillCheck = (clSkillCheckType)ClassCreator.StaticObjects[ok];
                    else
                        obj.SkillCheck = null;
                }
                else
                if (br.ContainReadObject(type))
                    obj.SkillCheck = (clSkillCheckType)br.GetReadObject(type);
                else
                {
                    obj.SkillCheck = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
                    if (obj.SkillCheck != null)
                    {
                        br.AddToReadObject(type, obj.SkillCheck);
                        obj.SkillCheck.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Integer fields carry no tag of their own; the value follows the end offset directly.
            ReadField[Utils.GetHash("SkillCheckLevel", "int")] = ReadField[Utils.GetHash(5186977229644880342L, 1L)] = (br, obj) => { obj.SkillCheckLevel = br.ReadInt32(); };
            ReadField[Utils.GetHash("PracticeLevel", "int")] = ReadField[Utils.GetHash(9195122885965275655L, 1L)] = (br, obj) => { obj.PracticeLevel = br.ReadInt32(); };
            // Elements are decoded as clLogObject. Each nested body goes through that object's own
            // DeserializeBinVersionSafe, so every nested object reads its own field count and
            // keyed blocks.
            ReadField[Utils.GetHash("PracticeImpact", "List<clLogObject>")] = ReadField[Utils.GetHash(576093209135402713L, 4596933931114407275L)] = (br, obj) =>
            {
                int type = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1)
                    obj.PracticeImpact = null;
                else
                {
                    obj.PracticeImpact = new List<clLogObject>();
                    for (int i = 0; i < cnt; i++)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                            obj.PracticeImpact.Add(null);
                        else
                        if (type == -2)
                        {
                            long ok = br.ReadInt64();
                            if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                                obj.PracticeImpact.Add((clLogObject)ClassCreator.StaticObjects[ok]);
                            else
                                obj.PracticeImpact.Add(null);
                        }
                        else
                        if (br.ContainReadObject(type))
                            obj.PracticeImpact.Add((clLogObject)br.GetReadObject(type));
                        else
                        {
                            clLogObject obj2 = ClassCreator.Create(br.ReadString()) as clLogObject;
                            if (obj2 != null)
                            {
                                br.AddToReadObject(type, obj2);
                                obj2.DeserializeBinVersionSafe(br);
                            }
                            obj.PracticeImpact.Add(obj2);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("TheoryLevel", "int")] = ReadField[Utils.GetHash(6601049777071613377L, 1L)] = (br, obj) => { obj.TheoryLevel = br.ReadInt32(); };
            ReadField[Utils.GetHash("EfficiencyImpact", "List<clLogObject>")] = ReadField[Utils.GetHash(1728221078494885189L, 4596933931114407275L)] = (br, obj) =>
            {
                int type = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1)
                    obj.EfficiencyImpact = null;
                else
                {
                    obj.EfficiencyImpact = new List<clLogObject>();
                    for (int i = 0; i < cnt; i++)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                            obj.EfficiencyImpact.Add(null);
                        else
                        if (type == -2)
                        {
                            long ok = br.ReadInt64();
                            if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                                obj.EfficiencyImpact.Add((clLogObject)ClassCreator.StaticObjects[ok]);
                            else
                                obj.EfficiencyImpact.Add(null);
                        }
                        else
                        if (br.ContainReadObject(type))
                            obj.EfficiencyImpact.Add((clLogObject)br.GetReadObject(type));
                        else
                        {
                            clLogObject obj2 = ClassCreator.Create(br.ReadString()) as clLogObject;
                            if (obj2 != null)
                            {
                                br.AddToReadObject(type, obj2);
                                obj2.DeserializeBinVersionSafe(br);
                            }
                            obj.EfficiencyImpact.Add(obj2);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("Efficiency", "int")] = ReadField[Utils.GetHash(8042204361730189055L, 1L)] = (br, obj) => { obj.Efficiency = br.ReadInt32(); };
            ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(1124672432100500611L, 1L)] = (br, obj) => { obj.Chance = br.ReadInt32(); };
            // Read with ReadBool, matching the bool overload of bw.Write used by the writer.
            ReadField[Utils.GetHash("Result", "bool")] = ReadField[Utils.GetHash(1124698859370039700L, 3L)] = (br, obj) => { obj.Result = br.ReadBool(); };
        }

        /// <summary>
        /// Static hook called with every instance made by the parameterless constructor.
        /// DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize use that
        /// constructor before filling fields, so handlers see default values. The copy constructor
        /// does not raise this hook.
        /// </summary>
        public static global::System.Action<clLogSkillCheck> OnObjectCreated;
        /// <summary>
        /// A nonzero value marks this instance as a registered static object, and Static_ObjectID
        /// exposes it. Deserialize sets it only when isStatic is true. CopyFrom and the copy
        /// constructor leave it at zero.
        /// </summary>
        public long clLogSkillCheck_ObjectID;

        /// <summary>
        /// No serializer or loader in this class writes or reads this property.
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Parent writers compare this with zero to decide whether to write a static id reference
        /// or to embed this object's full body.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clLogSkillCheck_ObjectID; }
        }

        /// <summary>
        /// These references may point to shared static objects, in which case every writer emits
        /// only their id. Clear calls Clear on whatever object is referenced here.
        /// </summary>
        public clSkillType SkillType = null; //Тип умения
        public clSkillCheckType SkillCheck = null; //Используемая проверка
        public int SkillCheckLevel = 0; //Уровень проверки
        public int PracticeLevel = 0; //Уровень умения
        /// <summary>
        /// May be null or may contain null entries. The binary formats and Save keep both of these
        /// cases distinct. Serialize writes nothing for a null entry, so on reading that slot stays
        /// at its pre-sized null.
        /// </summary>
        public List<clLogObject> PracticeImpact = new List<clLogObject>(); //Влияние на умение
        public int TheoryLevel = 0; //Уровень теории
        public List<clLogObject> EfficiencyImpact = new List<clLogObject>(); //Влияние на эффективность
        public int Efficiency = 0; //Эффективность
        public int Chance = 0; //Шанс
        public bool Result = false; //Результат


        /// <summary>
        /// Uses the check type when one is set and falls back to the skill type only when
        /// SkillCheck is null, then appends the flag, giving text such as "&lt;check&gt;: True".
        /// </summary>
        public override string ToString()
        {
            string value = SkillCheck == null ? SkillType.ToString() : SkillCheck.ToString();
            return value + ": " + Result.ToString();
        }
        /// <summary>
        /// The field initializers have already created the empty lists by the time the hook runs.
        /// </summary>
        public clLogSkillCheck()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Passes false to the base whatever goInDeep is, so this type always requests a shallow
        /// field list.
        /// </summary>
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Forwards goInDeep unchanged, unlike GetFieldList.
        /// </summary>
        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clLogSkillCheck()
        {
        }

        #region CopyFromClone
        /// <summary>
        /// Makes a shallow copy: the three lists and both references are assigned by reference, so
        /// this object and obj share them, and later edits to either list show in both. ID is
        /// copied as well, unlike in the copy constructor. A null argument leaves this object
        /// unchanged.
        /// </summary>
        public void CopyFrom(clLogSkillCheck obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            SkillType = obj.SkillType;
            SkillCheck = obj.SkillCheck;
            SkillCheckLevel = obj.SkillCheckLevel;
            PracticeLevel = obj.PracticeLevel;
            PracticeImpact = obj.PracticeImpact;
            TheoryLevel = obj.TheoryLevel;
            EfficiencyImpact = obj.EfficiencyImpact;
            Efficiency = obj.Efficiency;
            Chance = obj.Chance;
            Result = obj.Result;
        }

        /// <summary>
        /// Makes a deep copy with sharing rules. A new ID comes from Uin.NewUIN. Registered static
        /// objects, found in ClassCreator.StaticObjects by their static id, are shared, and every
        /// other nested object is copied through its own copy constructor. Null lists stay null and
        /// null entries stay null, so list lengths match. The static id and EditorObjectName are
        /// not copied, and OnObjectCreated is not raised.
        /// </summary>
        public clLogSkillCheck(clLogSkillCheck obj)
        {
            // With a null source, the new object keeps its initializer defaults, including the
            // empty lists, and no ID is assigned here.
            if (obj == null) return;
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new System.Collections.Generic.List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Membership is checked by the element's static id, so an element whose id
                        // is zero or not registered is cloned instead of shared.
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
            // The single references follow the same share-or-clone rule as the list elements.
            if (obj.SkillType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.SkillType.Static_ObjectID))
                {
                    SkillType = obj.SkillType;
                }
                else
                {
                    SkillType = new clSkillType(obj.SkillType);
                }
            }
            else SkillType = null;
            if (obj.SkillCheck != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.SkillCheck.Static_ObjectID))
                {
                    SkillCheck = obj.SkillCheck;
                }
                else
                {
                    SkillCheck = new clSkillCheckType(obj.SkillCheck);
                }
            }
            else SkillCheck = null;
            SkillCheckLevel = obj.SkillCheckLevel;
            PracticeLevel = obj.PracticeLevel;
            if (obj.PracticeImpact != null)
            {
                PracticeImpact = new System.Collections.Generic.List<clLogObject>();
                for (int i = 0; i < obj.PracticeImpact.Count; i++)
                {
                    if (obj.PracticeImpact[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.PracticeImpact[i].Static_ObjectID))
                        {
                            PracticeImpact.Add(obj.PracticeImpact[i]);
                        }
                        else
                        {
                            PracticeImpact.Add(new clLogObject(obj.PracticeImpact[i]));
                        }
                    }
                    else PracticeImpact.Add(null);
                }
            }
            else PracticeImpact = null;
            TheoryLevel = obj.TheoryLevel;
            if (obj.EfficiencyImpact != null)
            {
                EfficiencyImpact = new System.Collections.Generic.List<clLogObject>();
                for (int i = 0; i < obj.EfficiencyImpact.Count; i++)
                {
                    if (obj.EfficiencyImpact[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.EfficiencyImpact[i].Static_ObjectID))
                        {
                            EfficiencyImpact.Add(obj.EfficiencyImpact[i]);
                        }
                        else
                        {
                            EfficiencyImpact.Add(new clLogObject(obj.EfficiencyImpact[i]));
                        }
                    }
                    else EfficiencyImpact.Add(null);
                }
            }
            else EfficiencyImpact = null;
            Efficiency = obj.Efficiency;
            Chance = obj.Chance;
            Result = obj.Result;
        }
        #endregion

        #region Clear
        /// <summary>
        /// Очищает ресурсы класса
        /// </summary>
        public override void Clear()
        {
            // Calls Clear on the referenced objects instead of dropping the references. The lists
            // are emptied but kept, never set to null. ID and AbItems are not reset here, and
            // base.Clear runs last.
            if (SkillType != null)
                SkillType.Clear();
            if (SkillCheck != null)
                SkillCheck.Clear();
            SkillCheckLevel = 0;
            PracticeLevel = 0;
            if (PracticeImpact != null)
            {
                PracticeImpact.Clear();
            }
            TheoryLevel = 0;
            if (EfficiencyImpact != null)
            {
                EfficiencyImpact.Clear();
            }
            Efficiency = 0;
            Chance = 0;
            Result = false;
            base.Clear();
        }
        #endregion

        /// <summary>
        /// Клонирует объект
        /// </summary>
        public clLogSkillCheck Clone()
        {
            // Goes through the copy constructor, so the clone gets a fresh ID and copies of its
            // non-static nested objects.
            return new clLogSkillCheck(this);
        }




        #region Serialize
        /// <summary>
        /// Сериализует в файл.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the positional format uncompressed. File.WriteAllBytes replaces any existing
            // file.
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Сериализует в файл.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Writes the same bytes compressed with Utils.CompressData; DeserializeFromBinFileZip
            // reverses this.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Сериализует в бинарный массив.
        /// </summary>
        public override byte[] SerializeBin()
        {
            // The buffer is taken before the writer is disposed. It starts with the class name,
            // which DeserializeBin(byte[]) skips.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Сериализует в бинарный массив.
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
        /// Сериализует объект в поток
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            //Начало объекта
            bw.Write("clLogSkillCheck");

            //tagStart: ID
            bw.Write(ID);

            //tagStart: AbItems
            if (AbItems == null)
                bw.Write((int)(-1));
            else
            {
                // In the positional layout, the class name and ID are followed by every field in a
                // fixed order with no keys, so the reader has to consume them in exactly that
                // order. A list is written as its count, or -1 for a null list, followed by one
                // entry per element.
                bw.Write((int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Element tag: -1 for null; -2 then the static id for a registered object;
                    // otherwise the HashID, followed by the full body only the first time this
                    // writer sees that hash.
                    if (AbItems[i] == null)
                        bw.Write((int)(-1));
                    else
                    if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // The hash is marked before the body is written, so a nested path that
                        // reaches this object again writes only the hash, and a cycle does not
                        // recurse without end.
                        int hash = AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            //tagStart: SkillType
            if (SkillType == null)
                bw.Write((int)(-1));
            else
            if (SkillType.Static_ObjectID != 0)
            {
                // Uses the same tag scheme as list elements, but a null reference is a single -1
                // with no count.
                bw.Write((int)(-2));
                bw.Write(SkillType.Static_ObjectID);
            }
            else
            {
                int hash = SkillType.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    SkillType.SerializeBin(bw);
                }
            }
            //tagStart: SkillCheck
            if (SkillCheck == null)
                bw.Write((int)(-1));
            else
            if (SkillCheck.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(SkillCheck.Static_ObjectID);
            }
            else
            {
                int hash = SkillCheck.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    SkillCheck.SerializeBin(bw);
                }
            }
            //tagStart: SkillCheckLevel
            bw.Write(SkillCheckLevel);
            //tagStart: PracticeLevel
            bw.Write(PracticeLevel);
            //tagStart: PracticeImpact
            if (PracticeImpact == null)
                bw.Write((int)(-1));
            else
            {
                // PracticeImpact and EfficiencyImpact follow the AbItems scheme. Nested bodies use
                // the positional SerializeBin, so the whole tree has to be read back with
                // DeserializeBin and not with the keyed reader.
                bw.Write((int)PracticeImpact.Count);
                for (int i = 0; i < PracticeImpact.Count; i++)
                {
                    if (PracticeImpact[i] == null)
                        bw.Write((int)(-1));
                    else
                    if (PracticeImpact[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(PracticeImpact[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = PracticeImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            PracticeImpact[i].SerializeBin(bw);
                        }
                    }
                }
            }
            //tagStart: TheoryLevel
            bw.Write(TheoryLevel);
            //tagStart: EfficiencyImpact
            if (EfficiencyImpact == null)
                bw.Write((int)(-1));
            else
            {
                bw.Write((int)EfficiencyImpact.Count);
                for (int i = 0; i < EfficiencyImpact.Count; i++)
                {
                    if (EfficiencyImpact[i] == null)
                        bw.Write((int)(-1));
                    else
                    if (EfficiencyImpact[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(EfficiencyImpact[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = EfficiencyImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            EfficiencyImpact[i].SerializeBin(bw);
                        }
                    }
                }
            }
            //tagStart: Efficiency
            bw.Write(Efficiency);
            //tagStart: Chance
            bw.Write(Chance);
            //tagStart: Result
            bw.Write(Result);
        }
        #endregion
        #region SerializeVersionSafe

        /// <summary>
        /// Сериализует в файл. (Версионно-независимый)
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the keyed format. Its per-field keys and end offsets let a reader skip any
            // field it has no reader for.
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Сериализует в файл. (Версионно-независимый)
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Сериализует в бинарный массив. (Версионно-независимый)
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Сериализует в бинарный массив. (Версионно-независимый)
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
        /// Сериализует объект в поток (Версионно-независимый)
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            //Начало объекта
            bw.Write("clLogSkillCheck");
            //количество полей
            bw.Write((int)12);

            //tagStart: ID
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            // Each field block holds the key built from the numeric pair, the key built from the
            // name and type text, an int slot, and the value, and then the slot is patched. The
            // count of 12 written above matches the twelve blocks below and drives the reader's
            // loop, so adding or removing a block means changing that count.
            bw.Write(Utils.GetHash("ID", "long"));
            //место для длинны
            int _p1 = bw.Position;
            // The slot ends up holding the absolute stream position where this field's data ends.
            // For example, if the slot sits at 40 and the value ends at 52, then 52 is written at
            // 40. The reader jumps to that position when neither key is known.
            bw.Write(_p1);
            //saveVal
            bw.Write(ID);
            //точка отката
            int _p2 = bw.Position;
            //возвращаемся
            bw.Position = _p1;
            //записываем длину
            bw.Write(_p2);
            //откатываемся обратно
            bw.Position = _p2;

            //tagStart: AbItems
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            // Inside the block, lists use the same count and tag encoding as SerializeBin. Nested
            // objects call SerializeBinVersionSafe, so each of them gets its own counted, keyed
            // blocks.
            _p1 = bw.Position;
            bw.Write(_p1);
            if (AbItems == null)
                bw.Write((int)(-1));
            else
            {
                bw.Write((int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write((int)(-1));
                    else
                    if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The slot is patched only after the whole list, nested bodies included, so a reader
            // can skip the entire list in one jump.
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;
            //tagEnd: AbItems

            //tagStart: SkillType
            bw.Write(Utils.GetHash(9222205495367334302L, 2468577795889826115L));
            bw.Write(Utils.GetHash("SkillType", "clSkillType"));
            _p1 = bw.Position;
            bw.Write(_p1);
            if (SkillType == null)
                bw.Write((int)(-1));
            else
            if (SkillType.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(SkillType.Static_ObjectID);
            }
            else
            {
                int hash = SkillType.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    SkillType.SerializeBinVersionSafe(bw);
                }
            }
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;
            //tagEnd: SkillType

            //tagStart: SkillCheck
            bw.Write(Utils.GetHash(7492820495281543972L, 4610217280742529655L));
            bw.Write(Utils.GetHash("SkillCheck", "clSkillCheckType"));
            _p1 = bw.Position;
            bw.Write(_p1);
            if (SkillCheck == null)
                bw.Write((int)(-1));
            else
            if (SkillCheck.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(SkillCheck.Static_ObjectID);
            }
            else
            {
                int hash = SkillCheck.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    SkillCheck.SerializeBinVersionSafe(bw);
                }
            }
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;
            //tagEnd: SkillCheck

            //tagStart: SkillCheckLevel
            bw.Write(Utils.GetHash(5186977229644880342L, 1L));
            // Scalar blocks repeat the same pattern, with only the value between the slot and the
            // patch.
            bw.Write(Utils.GetHash("SkillCheckLevel", "int"));
            _p1 = bw.Position;
            bw.Write(_p1);
            bw.Write(SkillCheckLevel);
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;

            //tagStart: PracticeLevel
            bw.Write(Utils.GetHash(9195122885965275655L, 1L));
            bw.Write(Utils.GetHash("PracticeLevel", "int"));
            _p1 = bw.Position;
            bw.Write(_p1);
            bw.Write(PracticeLevel);
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;

            //tagStart: PracticeImpact
            bw.Write(Utils.GetHash(576093209135402713L, 4596933931114407275L));
            bw.Write(Utils.GetHash("PracticeImpact", "List<clLogObject>"));
            _p1 = bw.Position;
            bw.Write(_p1);
            if (PracticeImpact == null)
                bw.Write((int)(-1));
            else
            {
                bw.Write((int)PracticeImpact.Count);
                for (int i = 0; i < PracticeImpact.Count; i++)
                {
                    if (PracticeImpact[i] == null)
                        bw.Write((int)(-1));
                    else
                    if (PracticeImpact[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(PracticeImpact[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = PracticeImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            PracticeImpact[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;
            //tagEnd: PracticeImpact

            //tagStart: TheoryLevel
            bw.Write(Utils.GetHash(6601049777071613377L, 1L));
            bw.Write(Utils.GetHash("TheoryLevel", "int"));
            _p1 = bw.Position;
            bw.Write(_p1);
            bw.Write(TheoryLevel);
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;

            //tagStart: EfficiencyImpact
            bw.Write(Utils.GetHash(1728221078494885189L, 4596933931114407275L));
            bw.Write(Utils.GetHash("EfficiencyImpact", "List<clLogObject>"));
            _p1 = bw.Position;
            bw.Write(_p1);
            if (EfficiencyImpact == null)
                bw.Write((int)(-1));
            else
            {
                bw.Write((int)EfficiencyImpact.Count);
                for (int i = 0; i < EfficiencyImpact.Count; i++)
                {
                    if (EfficiencyImpact[i] == null)
                        bw.Write((int)(-1));
                    else
                    if (EfficiencyImpact[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)(-2));
                        bw.Write(EfficiencyImpact[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = EfficiencyImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            EfficiencyImpact[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;
            //tagEnd: EfficiencyImpact

            //tagStart: Efficiency
            bw.Write(Utils.GetHash(8042204361730189055L, 1L));
            bw.Write(Utils.GetHash("Efficiency", "int"));
            _p1 = bw.Position;
            bw.Write(_p1);
            bw.Write(Efficiency);
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;

            //tagStart: Chance
            bw.Write(Utils.GetHash(1124672432100500611L, 1L));
            bw.Write(Utils.GetHash("Chance", "int"));
            _p1 = bw.Position;
            bw.Write(_p1);
            bw.Write(Chance);
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;

            //tagStart: Result
            bw.Write(Utils.GetHash(1124698859370039700L, 3L));
            // This is the last block. Nothing marks the end of the object; the reader stops after
            // the counted number of blocks.
            bw.Write(Utils.GetHash("Result", "bool"));
            _p1 = bw.Position;
            bw.Write(_p1);
            bw.Write(Result);
            _p2 = bw.Position;
            bw.Position = _p1;
            bw.Write(_p2);
            bw.Position = _p2;
            //tagEnd: Result
        }
        #endregion

        #region StaticDeserialize
        /// <summary>
        /// Десериализует из файла
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored without any error, and this object keeps its current
            // values.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Десериализует из файла
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // Expects the compressed form written by SerializeToBinFileZip.
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Десериализует из массива
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            // Skips the leading class name that SerializeBin writes, then reads the fields
            // positionally from ID onward.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализует из массива
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        // <summary>
        /// Десериализует из потока
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Expects the reader to be positioned just after the class name, because for nested
            // objects the parent has already consumed that name in ClassCreator.Create. Fields are
            // read in exactly the order SerializeBin writes them, and any mismatch shifts every
            // later read.
            int type = 0;
            int cnt = 0;
            //tagDeserialization: ID
            ID = br.ReadInt64();//ID
            //tagDeserialization: AbItems
            cnt = br.ReadInt32();
            // A count of -1 gives a null list. Any other count, 0 included, gives a fresh list
            // that replaces whatever was there before.
            if (cnt == -1)
                AbItems = null;
            else
            {
                AbItems = new System.Collections.Generic.List<clAbilityItem>();
                for (int i = 0; i < cnt; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                        AbItems.Add(null);
                    else
                    if (type == -2)
                    {
                        long ok = br.ReadInt64();
                        // Static ids are looked up in ClassCreator.StaticObjects, so those objects
                        // have to be registered before loading, otherwise their slots come back
                        // null.
                        if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ok]);
                        else
                            AbItems.Add(null);
                    }
                    else
                    if (br.ContainReadObject(type))
                        AbItems.Add((clAbilityItem)br.GetReadObject(type));
                    else
                    {
                        // The new instance is registered under its hash before its body is read,
                        // matching the writer's mark-before-write order, so back-references inside
                        // the body resolve to it.
                        clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        AbItems.Add(obj);
                    }
                }
            }
            //tagDeserialization: SkillType
            type = br.ReadInt32();
            if (type == -1)
                SkillType = null;
            else
            if (type == -2)
            {
                long ok = br.ReadInt64();
                if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                    SkillType = (clSkillType)ClassCreator.StaticObjects[ok];
                else
                    SkillType = null;
            }
            else
            if (br.ContainReadObject(type))
                SkillType = (clSkillType)br.GetReadObject(type);
            else
            {
                // If ClassCreator.Create does not recognize the name, or produces another type,
                // SkillType is left null.
                SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
                if (SkillType != null)
                {
                    br.AddToReadObject(type, SkillType);
                    SkillType.DeserializeBin(br);
                }
            }
            //tagDeserialization: SkillCheck
            type = br.ReadInt32();
            if (type == -1)
                SkillCheck = null;
            else
            if (type == -2)
            {
                long ok = br.ReadInt64();
                if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                    SkillCheck = (clSkillCheckType)ClassCreator.StaticObjects[ok];
                else
                    SkillCheck = null;
            }
            else
            if (br.ContainReadObject(type))
                SkillCheck = (clSkillCheckType)br.GetReadObject(type);
            else
            {
                SkillCheck = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
                if (SkillCheck != null)
                {
                    br.AddToReadObject(type, SkillCheck);
                    SkillCheck.DeserializeBin(br);
                }
            }
            //tagDeserialization: SkillCheckLevel
            SkillCheckLevel = br.ReadInt32();//SkillCheckLevel
            //tagDeserialization: PracticeLevel
            PracticeLevel = br.ReadInt32();//PracticeLevel
            //tagDeserialization: PracticeImpact
            cnt = br.ReadInt32();
            if (cnt == -1)
                PracticeImpact = null;
            else
            {
                PracticeImpact = new System.Collections.Generic.List<clLogObject>();
                for (int i = 0; i < cnt; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                        PracticeImpact.Add(null);
                    else
                    if (type == -2)
                    {
                        long ok = br.ReadInt64();
                        if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                            PracticeImpact.Add((clLogObject)ClassCreator.StaticObjects[ok]);
                        else
                            PracticeImpact.Add(null);
                    }
                    else
                    if (br.ContainReadObject(type))
                        PracticeImpact.Add((clLogObject)br.GetReadObject(type));
                    else
                    {
                        clLogObject obj = ClassCreator.Create(br.ReadString()) as clLogObject;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        PracticeImpact.Add(obj);
                    }
                }
            }
            //tagDeserialization: TheoryLevel
            TheoryLevel = br.ReadInt32();//TheoryLevel
            //tagDeserialization: EfficiencyImpact
            cnt = br.ReadInt32();
            if (cnt == -1)
                EfficiencyImpact = null;
            else
            {
                EfficiencyImpact = new System.Collections.Generic.List<clLogObject>();
                for (int i = 0; i < cnt; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                        EfficiencyImpact.Add(null);
                    else
                    if (type == -2)
                    {
                        long ok = br.ReadInt64();
                        if ((ok != 0) && (ClassCreator.StaticObjects.ContainsKey(ok)))
                            EfficiencyImpact.Add((clLogObject)ClassCreator.StaticObjects[ok]);
                        else
                            EfficiencyImpact.Add(null);
                    }
                    else
                    if (br.ContainReadObject(type))
                        EfficiencyImpact.Add((clLogObject)br.GetReadObject(type));
                    else
                    {
                        clLogObject obj = ClassCreator.Create(br.ReadString()) as clLogObject;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        EfficiencyImpact.Add(obj);
                    }
                }
            }
            //tagDeserialization: Efficiency
            Efficiency = br.ReadInt32();//Efficiency
            //tagDeserialization: Chance
            Chance = br.ReadInt32();//Chance
            //tagDeserialization: Result
            Result = br.ReadBool();//Result
        }

        /// <summary>
        /// Десериализует объект
        /// </summary>
        public static clLogSkillCheck DeserializeObject(byte[] data)
        {
            // The static factories expect the positional format. The byte[] overload drops the
            // class name first.
            using (GBufferReader ms = new GBufferReader(data, 0))
            {
                ms.ReadString();
                return DeserializeObject(ms);
            }
        }

        /// <summary>
        /// Десериализует объект
        /// </summary>
        public static clLogSkillCheck DeserializeObject(GBufferReader br)
        {
            // The parameterless constructor raises OnObjectCreated before any field is read.
            clLogSkillCheck obj = new clLogSkillCheck();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads one field block: the two keys and the end position, then dispatches. The first key
        /// is tried, then the second with an error logged. When neither matches, a second error is
        /// logged and the reader jumps to the stored end position, so the unknown field is skipped
        /// whole. A matched reader has to consume exactly the field's data, because the position is
        /// not reset to the stored end afterwards.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashName = br.ReadString();
            string name = br.ReadString();
            int pos = br.ReadInt32();
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else
            {
                // This error is logged before the fallback lookup, so a field found only by its
                // second key still leaves one error entry.
                Error.AddError("DeserializeBinVersionSafe: HashID clLogSkillCheck." + name + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(name))
                    ReadField[name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLogSkillCheck." + name + " not found. Goto next field.");
                    br.Position = pos;
                }
            }
        }

        /// <summary>
        /// Десериализует из файла
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // Decompresses before parsing. As with the other file loaders, a missing file is
            // ignored.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Десериализует из файла
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Десериализует из массива
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            // Skips the leading class name; the field count comes next.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализует из массива
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализует из потока
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads the field count, then that many blocks in the order they were written. Any
            // exception ends the load, logs its message and returns false. Fields read before the
            // failure keep their new values, and the rest keep their previous ones.
            bool ret = true;
            try
            {
                int cnt = br.ReadInt32();
                for (int dfc = 0; dfc < cnt; dfc++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                ret = false;
                Error.AddError(e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Десериализует объект
        /// </summary>
        public static clLogSkillCheck DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader ms = new GBufferReader(data, 0))
            {
                ms.ReadString();
                return DeserializeObjectVersionSafe(ms);
            }
        }

        /// <summary>
        /// Десериализует объект
        /// </summary>
        public static clLogSkillCheck DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The bool from DeserializeBinVersionSafe is not passed on, so a failed read still
            // returns an instance holding whatever was read before the failure.
            clLogSkillCheck obj = new clLogSkillCheck();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion

        #region CalcMaxSize
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the progress steps that Save will report: one for the opening item here and
            // one for the closing item at the end, plus one for each item Save writes for the
            // fields. Zero scalars and a false Result are skipped, matching what Save leaves out.
            pc.MaxValue++;
            // ID counts only when it is nonzero, because Save leaves out a zero ID.
            if (ID != 0) { pc.IncMax(); }//1
            if (AbItems != null)
            {
                // A list costs two for its header and Count items, one for each element written as
                // a single item, the nested object's own count for each element embedded for the
                // first time, and one for its end item. For example, ID 5 and AbItems [static
                // item, null] with everything else default give 1+1+2+1+1+1+1 = 8, matching the
                // eight items Save writes.
                pc.IncMax(); pc.IncMax();//2
                for (int idx_AbItems = 0; idx_AbItems < AbItems.Count; idx_AbItems++)
                {
                    if (AbItems[idx_AbItems] != null)
                    {
                        if (AbItems[idx_AbItems].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            // Uses pc.ObjSet keyed by GetHashCode, the same key Save uses in
                            // fs.ObjSet, so an object counted in full once is counted afterwards
                            // as a single reference item.
                            if (!pc.ObjSet.Contains(AbItems[idx_AbItems].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[idx_AbItems].GetHashCode());
                                AbItems[idx_AbItems].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                }
                // Counts the list's closing item.
                pc.IncMax();
            }
            if (SkillType != null)
            {
                // A single reference adds no header of its own. A static or repeated reference is
                // one item, and an object seen for the first time contributes its own CalcMaxSize.
                if (SkillType.clSkillType_ObjectID != 0)
                {
                    pc.IncMax();
                }
                else
                {
                    if (!pc.ObjSet.Contains(SkillType.GetHashCode()))
                    {
                        pc.ObjSet.Add(SkillType.GetHashCode());
                        SkillType.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (SkillCheck != null)
            {
                if (SkillCheck.clSkillCheckType_ObjectID != 0)
                {
                    pc.IncMax();
                }
                else
                {
                    if (!pc.ObjSet.Contains(SkillCheck.GetHashCode()))
                    {
                        pc.ObjSet.Add(SkillCheck.GetHashCode());
                        SkillCheck.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (SkillCheckLevel != 0) { pc.IncMax(); }//1
            if (PracticeLevel != 0) { pc.IncMax(); }//1
            if (PracticeImpact != null)
            {
                pc.IncMax(); pc.IncMax();//2
                for (int idx_PracticeImpact = 0; idx_PracticeImpact < PracticeImpact.Count; idx_PracticeImpact++)
                {
                    if (PracticeImpact[idx_PracticeImpact] != null)
                    {
                        if (PracticeImpact[idx_PracticeImpact].clLogObject_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(PracticeImpact[idx_PracticeImpact].GetHashCode()))
                            {
                                pc.ObjSet.Add(PracticeImpact[idx_PracticeImpact].GetHashCode());
                                PracticeImpact[idx_PracticeImpact].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            if (TheoryLevel != 0) { pc.IncMax(); }//1
            if (EfficiencyImpact != null)
            {
                pc.IncMax(); pc.IncMax();//2
                for (int idx_EfficiencyImpact = 0; idx_EfficiencyImpact < EfficiencyImpact.Count; idx_EfficiencyImpact++)
                {
                    if (EfficiencyImpact[idx_EfficiencyImpact] != null)
                    {
                        if (EfficiencyImpact[idx_EfficiencyImpact].clLogObject_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(EfficiencyImpact[idx_EfficiencyImpact].GetHashCode()))
                            {
                                pc.ObjSet.Add(EfficiencyImpact[idx_EfficiencyImpact].GetHashCode());
                                EfficiencyImpact[idx_EfficiencyImpact].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            if (Efficiency != 0) { pc.IncMax(); }//1
            if (Chance != 0) { pc.IncMax(); }//1
            // Result counts only when it is true, because Save writes it only then.
            if (Result) { pc.IncMax(); }//1

            // Counts the closing item of this object.
            pc.MaxValue++;
        }
        #endregion

        #region Save
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress total is computed first so that the saver can report against it.
            // Without a ProgressCalc, no count is made.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] buf = null;
            // Builds the whole output in memory and writes the file only after the saver is
            // disposed. SaveStr streams to the file instead.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root item carries this class's fixed ClassID and the object's hash code as
                // text. The hash is cast to uint, so the text never has a minus sign.
                Save(fs, "clLogSkillCheck", "439BA371A6065B8A", ((uint)GetHashCode()).ToString());
                buf = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, buf);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clLogSkillCheck", "439BA371A6065B8A", ((uint)GetHashCode()).ToString());
            }
        }

        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID produces a full class header. List elements pass an empty objID
            // and get a header with only the name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = ("439BA371A6065B8A"), FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                //для массивов
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            //-------------------------SavePlan-------------------------

            if (ID != 0) { fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() }); }

            // A list becomes an 'O' header carrying the element ClassID that Load checks, then a
            // Count item, then one item or nested object per element, then an 'E' item with the
            // same FieldID, which Load skips forward to.
            if (AbItems != null)
            {
                //Запись заголовка
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });

                for (int idx_AbItems = 0; idx_AbItems < AbItems.Count; idx_AbItems++)
                {
                    if (AbItems[idx_AbItems] != null)
                    {
                        if (AbItems[idx_AbItems].clAbilityItem_ObjectID != 0)
                        {
                            // A static element is written as a 'P' item carrying only the static
                            // id, and Load resolves it through ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = ("AbItems[") + ((idx_AbItems)) + ("]"), StaticID = AbItems[idx_AbItems].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // On first sighting, the full nested object is written under its
                            // indexed name. Later sightings write a 'P' item with only the hash,
                            // so Load reuses the instance it has already built.
                            if (!fs.ObjSet.Contains(AbItems[idx_AbItems].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[idx_AbItems].GetHashCode());
                                AbItems[idx_AbItems].Save(fs, ("AbItems[") + ((idx_AbItems)) + ("]"), "", ((uint)AbItems[idx_AbItems].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = ("AbItems[") + ((idx_AbItems)) + ("]"), Hash = ((uint)AbItems[idx_AbItems].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null elements are written explicitly, so Load still advances one slot
                        // per element.
                        fs.Write(new FSItem('P') { Name = ("AbItems[") + ((idx_AbItems)) + ("]"), Value = "null" });
                    }
                }

                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (SkillType != null)
            {
                // SkillType keeps its FieldID and ClassID even on reference items, because Load
                // picks single fields by FieldID and checks the ClassID before resolving.
                if (SkillType.clSkillType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "SkillType", ClassID = ("2242266D206E0943"), FieldType = "Class", FieldID = "7FFBDB096506799E", StaticID = SkillType.clSkillType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SkillType.GetHashCode()))
                    {
                        fs.ObjSet.Add(SkillType.GetHashCode());
                        SkillType.Save(fs, "SkillType", "7FFBDB096506799E", ((uint)SkillType.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "SkillType", Hash = ((uint)SkillType.GetHashCode()).ToString(), ClassID = ("2242266D206E0943"), FieldType = "Class", FieldID = "7FFBDB096506799E" });
                    }
                }
            }
            if (SkillCheck != null)
            {
                if (SkillCheck.clSkillCheckType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "SkillCheck", ClassID = ("3FFAC830DC069A77"), FieldType = "Class", FieldID = "67FBD88AB305DB24", StaticID = SkillCheck.clSkillCheckType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SkillCheck.GetHashCode()))
                    {
                        fs.ObjSet.Add(SkillCheck.GetHashCode());
                        SkillCheck.Save(fs, "SkillCheck", "67FBD88AB305DB24", ((uint)SkillCheck.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "SkillCheck", Hash = ((uint)SkillCheck.GetHashCode()).ToString(), ClassID = ("3FFAC830DC069A77"), FieldType = "Class", FieldID = "67FBD88AB305DB24" });
                    }
                }
            }
            // Scalars equal to zero are not written at all, so Load leaves those fields at
            // whatever value the target instance already holds.
            if (SkillCheckLevel != 0) { fs.Write(new FSItem('P') { Name = "SkillCheckLevel", FieldType = "Int", FieldID = "47FBD84EFF05D9D6", Value = SkillCheckLevel.ToString() }); }
            if (PracticeLevel != 0) { fs.Write(new FSItem('P') { Name = "PracticeLevel", FieldType = "Int", FieldID = "7F9BA38C04066207", Value = PracticeLevel.ToString() }); }

            if (PracticeImpact != null)
            {
                //Запись заголовка
                fs.Write(new FSItem('O') { Name = "PracticeImpact", FieldID = "07FEB1B8B007CED9", ListType = "List", FieldType = "Class", ClassID = "3FCB970E0403A56B", Hash = ((uint)PracticeImpact.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = PracticeImpact.Count.ToString() });

                for (int idx_PracticeImpact = 0; idx_PracticeImpact < PracticeImpact.Count; idx_PracticeImpact++)
                {
                    if (PracticeImpact[idx_PracticeImpact] != null)
                    {
                        if (PracticeImpact[idx_PracticeImpact].clLogObject_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = ("PracticeImpact[") + ((idx_PracticeImpact)) + ("]"), StaticID = PracticeImpact[idx_PracticeImpact].clLogObject_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(PracticeImpact[idx_PracticeImpact].GetHashCode()))
                            {
                                fs.ObjSet.Add(PracticeImpact[idx_PracticeImpact].GetHashCode());
                                PracticeImpact[idx_PracticeImpact].Save(fs, ("PracticeImpact[") + ((idx_PracticeImpact)) + ("]"), "", ((uint)PracticeImpact[idx_PracticeImpact].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = ("PracticeImpact[") + ((idx_PracticeImpact)) + ("]"), Hash = ((uint)PracticeImpact[idx_PracticeImpact].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = ("PracticeImpact[") + ((idx_PracticeImpact)) + ("]"), Value = "null" });
                    }
                }

                fs.Write(new FSItem('E') { Name = "PracticeImpact", FieldID = "07FEB1B8B007CED9" });
            }
            if (TheoryLevel != 0) { fs.Write(new FSItem('P') { Name = "TheoryLevel", FieldType = "Int", FieldID = "5B9BA3CC630665C1", Value = TheoryLevel.ToString() }); }

            if (EfficiencyImpact != null)
            {
                //Запись заголовка
                fs.Write(new FSItem('O') { Name = "EfficiencyImpact", FieldID = "17FBDFEA1507B545", ListType = "List", FieldType = "Class", ClassID = "3FCB970E0403A56B", Hash = ((uint)EfficiencyImpact.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = EfficiencyImpact.Count.ToString() });

                for (int idx_EfficiencyImpact = 0; idx_EfficiencyImpact < EfficiencyImpact.Count; idx_EfficiencyImpact++)
                {
                    if (EfficiencyImpact[idx_EfficiencyImpact] != null)
                    {
                        if (EfficiencyImpact[idx_EfficiencyImpact].clLogObject_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = ("EfficiencyImpact[") + ((idx_EfficiencyImpact)) + ("]"), StaticID = EfficiencyImpact[idx_EfficiencyImpact].clLogObject_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(EfficiencyImpact[idx_EfficiencyImpact].GetHashCode()))
                            {
                                fs.ObjSet.Add(EfficiencyImpact[idx_EfficiencyImpact].GetHashCode());
                                EfficiencyImpact[idx_EfficiencyImpact].Save(fs, ("EfficiencyImpact[") + ((idx_EfficiencyImpact)) + ("]"), "", ((uint)EfficiencyImpact[idx_EfficiencyImpact].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = ("EfficiencyImpact[") + ((idx_EfficiencyImpact)) + ("]"), Hash = ((uint)EfficiencyImpact[idx_EfficiencyImpact].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = ("EfficiencyImpact[") + ((idx_EfficiencyImpact)) + ("]"), Value = "null" });
                    }
                }

                fs.Write(new FSItem('E') { Name = "EfficiencyImpact", FieldID = "17FBDFEA1507B545" });
            }
            if (Efficiency != 0) { fs.Write(new FSItem('P') { Name = "Efficiency", FieldType = "Int", FieldID = "6F9BA641F00666FF", Value = Efficiency.ToString() }); }
            if (Chance != 0) { fs.Write(new FSItem('P') { Name = "Chance", FieldType = "Int", FieldID = "0F9BA39E44066483", Value = Chance.ToString() }); }
            if (Result) { fs.Write(new FSItem('P') { Name = "Result", FieldType = "Bool", FieldID = "0F9BBBA75809C994", Value = Result.ToString() }); }
            // The closing item uses the same FieldID as the header, so a loader that is skipping
            // this object can stop at it.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        #endregion

        #region Load
        /// <summary>
        /// Загрузка из файла.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged. Otherwise the loader reads from the byte
            // buffer.
            if (System.IO.File.Exists(fileName))
            {
                byte[] buf = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Загрузка из файла.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
        }

        /// <summary>
        /// Reads items until an 'E' item or the end of input, choosing a case by FieldID. Items
        /// whose FieldID matches no case, including the root header, are passed over. Fields absent
        /// from the stream keep their current values, so loading into an instance already in use
        /// merges rather than resets.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs_item = sr.Read();
                // Any 'E' item ends this object's read. This is why a nested Load returns control
                // to the parent list or field right after the nested object's own end item.
                if (fs_item.Mode == 'E')
                    return;
                switch (fs_item.FieldID)
                {
                    #region ID
                    //ID
                    case ("31826FA7165422C5"):
                        {
                            // If a scalar's type does not match, the loader skips forward to an
                            // 'E' item with this FieldID or to the end of input.
                            if ((fs_item.FieldType == "Long"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "31826FA7165422C5")))
                                    ID = fs_item.AsLong();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "31826FA7165422C5")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "31826FA7165422C5"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region AbItems
                    //AbItems
                    case ("1759FEC925AAF072"):
                        {
                            // fs2 tracks the last item consumed, so the final skip loop knows
                            // whether the list's end item has already been read.
                            FSItem fs2 = fs_item;
                            //Заголовок
                            // Чтение того что запись это список созданных через сохранение в строку
                            if ((fs_item.ListType == "List") && (fs_item.FieldType == "Class") && (fs_item.ClassID == "3B59FE6DC544EA69"))
                            {
                                //Чтение размерности списка
                                fs2 = sr.Read();
                                int en_AbItems = 0;
                                // An unparsable Count gives 0 and an empty list; the element items
                                // are then passed over by the skip loop below.
                                int.TryParse(fs2.Value, out en_AbItems);
                                // The list is pre-sized with nulls, so elements can be stored by
                                // index, and unresolved or null entries stay null.
                                AbItems = new List<clAbilityItem>((new clAbilityItem[en_AbItems]));
                                for (int idx_AbItems = 0; idx_AbItems < en_AbItems; idx_AbItems++)
                                {
                                    fs2 = sr.Read();
                                    // Stops early if the end item arrives before Count elements
                                    // have been read; the remaining slots stay null.
                                    if ((fs2.Mode == 'E') && (fs2.FieldID == "1759FEC925AAF072"))
                                        break;
                                    long id = 0;
                                    uint hash = 0;
                                    clAbilityItem obj = null;
                                    // Resolution order: first the static id in
                                    // ClassCreator.StaticObjects, then the hash in the loader's
                                    // object table, then, for a non-'P' item, a new nested object
                                    // read from the items that follow. A 'P' item that resolves to
                                    // neither, such as a written null, leaves the slot null.
                                    if (!string.IsNullOrEmpty(fs2.StaticID) && (fs2.StaticID != "0")) { long.TryParse(fs2.StaticID, out id); }
                                    if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                        obj = (clAbilityItem)ClassCreator.StaticObjects[id];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fs2.Hash) && (fs2.Hash != "0")) { uint.TryParse(fs2.Hash, out hash); }
                                        if ((hash != 0) && (sr.Exists(hash)))
                                            obj = (clAbilityItem)sr.Objects[hash];
                                        else
                                        if (fs2.Mode != 'P')
                                        {
                                            obj = new clAbilityItem();
                                            // The object is registered before obj.Load, so a later
                                            // hash reference to it, even from inside its own
                                            // items, finds this instance.
                                            if (hash != 0) sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    AbItems[idx_AbItems] = obj;
                                }
                            }
                            // Reads on until this list's 'E' item, unless the loop already stopped
                            // on it. For example, after two elements the next read is the end
                            // item, and the loop ends there.
                            if ((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "1759FEC925AAF072")))
                                do
                                {
                                    fs2 = sr.Read();
                                } while (((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "1759FEC925AAF072"))) && (!sr.EndFile));
                        }
                        break;
                    #endregion
                    #region SkillType
                    //SkillType
                    case ("7FFBDB096506799E"):
                        {
                            FSItem fs2 = fs_item;
                            // For a single reference the ClassID has to match; otherwise the
                            // field's items are skipped in the same way as for a mismatched
                            // scalar.
                            if ((fs_item.FieldType == "Class") && (fs_item.ClassID == "2242266D206E0943"))
                            {
                                long id = 0;
                                uint hash = 0;
                                clSkillType obj = null;
                                if (!string.IsNullOrEmpty(fs2.StaticID) && (fs2.StaticID != "0")) { long.TryParse(fs2.StaticID, out id); }
                                if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                    obj = (clSkillType)ClassCreator.StaticObjects[id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fs2.Hash) && (fs2.Hash != "0")) { uint.TryParse(fs2.Hash, out hash); }
                                    if ((hash != 0) && (sr.Exists(hash)))
                                        obj = (clSkillType)sr.Objects[hash];
                                    else
                                    if (fs2.Mode != 'P')
                                    {
                                        obj = new clSkillType();
                                        if (hash != 0) sr.Objects[hash] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                // A 'P' item whose static id and hash both fail to resolve sets
                                // SkillType to null, replacing any previous value.
                                SkillType = obj;
                            }
                            else
                            {
                                if ((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "7FFBDB096506799E")))
                                    do
                                    {
                                        fs2 = sr.Read();
                                    } while (((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "7FFBDB096506799E"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region SkillCheck
                    //SkillCheck
                    case ("67FBD88AB305DB24"):
                        {
                            FSItem fs2 = fs_item;
                            if ((fs_item.FieldType == "Class") && (fs_item.ClassID == "3FFAC830DC069A77"))
                            {
                                long id = 0;
                                uint hash = 0;
                                clSkillCheckType obj = null;
                                if (!string.IsNullOrEmpty(fs2.StaticID) && (fs2.StaticID != "0")) { long.TryParse(fs2.StaticID, out id); }
                                if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                    obj = (clSkillCheckType)ClassCreator.StaticObjects[id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fs2.Hash) && (fs2.Hash != "0")) { uint.TryParse(fs2.Hash, out hash); }
                                    if ((hash != 0) && (sr.Exists(hash)))
                                        obj = (clSkillCheckType)sr.Objects[hash];
                                    else
                                    if (fs2.Mode != 'P')
                                    {
                                        obj = new clSkillCheckType();
                                        if (hash != 0) sr.Objects[hash] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                SkillCheck = obj;
                            }
                            else
                            {
                                if ((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "67FBD88AB305DB24")))
                                    do
                                    {
                                        fs2 = sr.Read();
                                    } while (((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "67FBD88AB305DB24"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region SkillCheckLevel
                    //SkillCheckLevel
                    case ("47FBD84EFF05D9D6"):
                        {
                            if ((fs_item.FieldType == "Int"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "47FBD84EFF05D9D6")))
                                    SkillCheckLevel = fs_item.AsInt();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "47FBD84EFF05D9D6")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "47FBD84EFF05D9D6"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region PracticeLevel
                    //PracticeLevel
                    case ("7F9BA38C04066207"):
                        {
                            if ((fs_item.FieldType == "Int"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "7F9BA38C04066207")))
                                    PracticeLevel = fs_item.AsInt();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "7F9BA38C04066207")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "7F9BA38C04066207"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region PracticeImpact
                    //PracticeImpact
                    case ("07FEB1B8B007CED9"):
                        {
                            FSItem fs2 = fs_item;
                            //Заголовок
                            // Чтение того что запись это список созданных через сохранение в строку
                            if ((fs_item.ListType == "List") && (fs_item.FieldType == "Class") && (fs_item.ClassID == "3FCB970E0403A56B"))
                            {
                                //Чтение размерности списка
                                fs2 = sr.Read();
                                int en_PracticeImpact = 0;
                                int.TryParse(fs2.Value, out en_PracticeImpact);
                                // PracticeImpact follows the AbItems procedure, with clLogObject
                                // elements and its own FieldID as the end marker.
                                PracticeImpact = new List<clLogObject>((new clLogObject[en_PracticeImpact]));
                                for (int idx_PracticeImpact = 0; idx_PracticeImpact < en_PracticeImpact; idx_PracticeImpact++)
                                {
                                    fs2 = sr.Read();
                                    if ((fs2.Mode == 'E') && (fs2.FieldID == "07FEB1B8B007CED9"))
                                        break;
                                    long id = 0;
                                    uint hash = 0;
                                    clLogObject obj = null;
                                    if (!string.IsNullOrEmpty(fs2.StaticID) && (fs2.StaticID != "0")) { long.TryParse(fs2.StaticID, out id); }
                                    if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                        obj = (clLogObject)ClassCreator.StaticObjects[id];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fs2.Hash) && (fs2.Hash != "0")) { uint.TryParse(fs2.Hash, out hash); }
                                        if ((hash != 0) && (sr.Exists(hash)))
                                            obj = (clLogObject)sr.Objects[hash];
                                        else
                                        if (fs2.Mode != 'P')
                                        {
                                            obj = new clLogObject();
                                            if (hash != 0) sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    PracticeImpact[idx_PracticeImpact] = obj;
                                }
                            }
                            if ((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "07FEB1B8B007CED9")))
                                do
                                {
                                    fs2 = sr.Read();
                                } while (((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "07FEB1B8B007CED9"))) && (!sr.EndFile));
                        }
                        break;
                    #endregion
                    #region TheoryLevel
                    //TheoryLevel
                    case ("5B9BA3CC630665C1"):
                        {
                            if ((fs_item.FieldType == "Int"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "5B9BA3CC630665C1")))
                                    TheoryLevel = fs_item.AsInt();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "5B9BA3CC630665C1")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "5B9BA3CC630665C1"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region EfficiencyImpact
                    //EfficiencyImpact
                    case ("17FBDFEA1507B545"):
                        {
                            FSItem fs2 = fs_item;
                            //Заголовок
                            // Чтение того что запись это список созданных через сохранение в строку
                            if ((fs_item.ListType == "List") && (fs_item.FieldType == "Class") && (fs_item.ClassID == "3FCB970E0403A56B"))
                            {
                                //Чтение размерности списка
                                fs2 = sr.Read();
                                int en_EfficiencyImpact = 0;
                                int.TryParse(fs2.Value, out en_EfficiencyImpact);
                                EfficiencyImpact = new List<clLogObject>((new clLogObject[en_EfficiencyImpact]));
                                for (int idx_EfficiencyImpact = 0; idx_EfficiencyImpact < en_EfficiencyImpact; idx_EfficiencyImpact++)
                                {
                                    fs2 = sr.Read();
                                    if ((fs2.Mode == 'E') && (fs2.FieldID == "17FBDFEA1507B545"))
                                        break;
                                    long id = 0;
                                    uint hash = 0;
                                    clLogObject obj = null;
                                    if (!string.IsNullOrEmpty(fs2.StaticID) && (fs2.StaticID != "0")) { long.TryParse(fs2.StaticID, out id); }
                                    if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                        obj = (clLogObject)ClassCreator.StaticObjects[id];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fs2.Hash) && (fs2.Hash != "0")) { uint.TryParse(fs2.Hash, out hash); }
                                        if ((hash != 0) && (sr.Exists(hash)))
                                            obj = (clLogObject)sr.Objects[hash];
                                        else
                                        if (fs2.Mode != 'P')
                                        {
                                            obj = new clLogObject();
                                            if (hash != 0) sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    EfficiencyImpact[idx_EfficiencyImpact] = obj;
                                }
                            }
                            if ((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "17FBDFEA1507B545")))
                                do
                                {
                                    fs2 = sr.Read();
                                } while (((fs2.Mode != 'E') || ((fs2.Mode == 'E') && (fs2.FieldID != "17FBDFEA1507B545"))) && (!sr.EndFile));
                        }
                        break;
                    #endregion
                    #region Efficiency
                    //Efficiency
                    case ("6F9BA641F00666FF"):
                        {
                            if ((fs_item.FieldType == "Int"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "6F9BA641F00666FF")))
                                    Efficiency = fs_item.AsInt();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "6F9BA641F00666FF")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "6F9BA641F00666FF"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region Chance
                    //Chance
                    case ("0F9BA39E44066483"):
                        {
                            if ((fs_item.FieldType == "Int"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "0F9BA39E44066483")))
                                    Chance = fs_item.AsInt();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "0F9BA39E44066483")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "0F9BA39E44066483"))) && (!sr.EndFile));
                            }
                        }
                        break;
                    #endregion
                    #region Result
                    //Result
                    case ("0F9BBBA75809C994"):
                        {
                            // The value is parsed with AsBool, and only items typed 'Bool' are
                            // accepted.
                            if ((fs_item.FieldType == "Bool"))
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "0F9BBBA75809C994")))
                                    Result = fs_item.AsBool();
                            }
                            else
                            {
                                if ((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "0F9BBBA75809C994")))
                                    do
                                    {
                                        fs_item = sr.Read();
                                    } while (((fs_item.Mode != 'E') || ((fs_item.Mode == 'E') && (fs_item.FieldID != "0F9BBBA75809C994"))) && (!sr.EndFile));
                            }
                        }
                        break;
                        #endregion
                }
            }
        }
        #endregion

        #region LoadMod
        public override void LoadMod(string data)
        {
            // Parses the mod text and applies the 'clLogSkillCheck' object only if it has at least
            // one field. The parsed tree is freed in every case, and any exception raised while
            // applying is rethrown.
            using (GStringReader ss = new GStringReader(data))
            {
                if (ss.RootObject != null)
                {
                    ReadItem read = ss.RootObject.ReadObject("clLogSkillCheck");
                    try
                    {
                        if ((read != null) && (read.Fields != null) && (read.Fields.Count > 0))
                            LoadMod(read);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        ss.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Старый тестовый (быстрый, с одним проходом) метод загрузки из строки.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Partial update: only keys present in sr change this object, and everything else
            // keeps its value. ID, the levels, Efficiency, Chance and Result are overwritten when
            // present, while lists are merged by static id rather than replaced.
            if (sr == null) return;
            int hash = 0;
            long id = 0;
            ReadItem ri = null;
            ReadItem rim = null;

            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            // Each list entry needs a nonzero StaticObjectID, and entries without one are ignored.
            // A matching element is updated in place; otherwise a new element is built, appended
            // and registered. For example, current ids [10] with mod entries 10 and 11 update
            // element 10 and append 11, giving two elements.
            rim = sr.ReadObject("AbItems");
            if (rim != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair in rim.Fields)
                {
                    long pid = 0;
                    if (pair.Value.Exists("StaticObjectID")) pid = pair.Value.ReadInt64("StaticObjectID");
                    if (pid != 0)
                    {
                        clAbilityItem find = null;
                        // The list must exist here.
                        foreach (clAbilityItem o in AbItems)
                        {
                            if (o != null && o.Static_ObjectID == pid)
                            {
                                find = o;
                                break;
                            }
                        }
                        if (find != null)
                        {
                            find.LoadMod(pair.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                find = new clAbilityItem();
                                find.LoadMod(pair.Value);
                                AbItems.Add(find);
                                if (pair.Value.Exists("StaticObjectID"))
                                {
                                    // The static id comes from the entry and keys both
                                    // StaticObjects and AllStaticObjects, so later references by
                                    // that id resolve to this new element.
                                    find.clAbilityItem_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[find.clAbilityItem_ObjectID] = find;
                                    ClassCreator.AllStaticObjects[find.clAbilityItem_ObjectID] = find;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("SkillType"))
            {
                ri = sr.ReadObject("SkillType");
                if (ri != null)
                {
                    // With a ValueID, the reference is replaced by a registered static object, and
                    // an unknown id leaves it unchanged. Without one, the current SkillType is
                    // updated in place, which requires it to be non-null.
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        // Resolved through AllStaticObjects, not through StaticObjects as the
                        // binary and item readers do. An id of zero or an unknown id keeps the
                        // current reference.
                        if ((id != 0) && (ClassCreator.AllStaticObjects.ContainsKey(id)))
                            SkillType = (clSkillType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        SkillType.LoadMod(ri);
                    }
                }
            }
            if (sr.Exists("SkillCheck"))
            {
                ri = sr.ReadObject("SkillCheck");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        if ((id != 0) && (ClassCreator.AllStaticObjects.ContainsKey(id)))
                            SkillCheck = (clSkillCheckType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        SkillCheck.LoadMod(ri);
                    }
                }
            }
            if (sr.Exists("SkillCheckLevel"))
            {
                SkillCheckLevel = sr.ReadInt32("SkillCheckLevel");
            }
            if (sr.Exists("PracticeLevel"))
            {
                PracticeLevel = sr.ReadInt32("PracticeLevel");
            }
            // PracticeImpact and EfficiencyImpact merge in the same way, with clLogObject
            // elements.
            rim = sr.ReadObject("PracticeImpact");
            if (rim != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair in rim.Fields)
                {
                    long pid = 0;
                    if (pair.Value.Exists("StaticObjectID")) pid = pair.Value.ReadInt64("StaticObjectID");
                    if (pid != 0)
                    {
                        clLogObject find = null;
                        foreach (clLogObject o in PracticeImpact)
                        {
                            if (o != null && o.Static_ObjectID == pid)
                            {
                                find = o;
                                break;
                            }
                        }
                        if (find != null)
                        {
                            find.LoadMod(pair.Value);
                        }
                        else
                        {
                            if (sr.Exists("PracticeImpact"))
                            {
                                find = new clLogObject();
                                find.LoadMod(pair.Value);
                                PracticeImpact.Add(find);
                                if (pair.Value.Exists("StaticObjectID"))
                                {
                                    find.clLogObject_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[find.clLogObject_ObjectID] = find;
                                    ClassCreator.AllStaticObjects[find.clLogObject_ObjectID] = find;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("TheoryLevel"))
            {
                TheoryLevel = sr.ReadInt32("TheoryLevel");
            }
            rim = sr.ReadObject("EfficiencyImpact");
            if (rim != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair in rim.Fields)
                {
                    long pid = 0;
                    if (pair.Value.Exists("StaticObjectID")) pid = pair.Value.ReadInt64("StaticObjectID");
                    if (pid != 0)
                    {
                        clLogObject find = null;
                        foreach (clLogObject o in EfficiencyImpact)
                        {
                            if (o != null && o.Static_ObjectID == pid)
                            {
                                find = o;
                                break;
                            }
                        }
                        if (find != null)
                        {
                            find.LoadMod(pair.Value);
                        }
                        else
                        {
                            if (sr.Exists("EfficiencyImpact"))
                            {
                                find = new clLogObject();
                                find.LoadMod(pair.Value);
                                EfficiencyImpact.Add(find);
                                if (pair.Value.Exists("StaticObjectID"))
                                {
                                    find.clLogObject_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[find.clLogObject_ObjectID] = find;
                                    ClassCreator.AllStaticObjects[find.clLogObject_ObjectID] = find;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Efficiency"))
            {
                Efficiency = sr.ReadInt32("Efficiency");
            }
            if (sr.Exists("Chance"))
            {
                Chance = sr.ReadInt32("Chance");
            }
            if (sr.Exists("Result"))
            {
                Result = sr.ReadBoolean("Result");
            }
        }
        #endregion

        #region InitMod
        public override void InitMod(string data)
        {
            // Same parsing and cleanup as LoadMod(string), but hands the object to InitMod.
            using (GStringReader ss = new GStringReader(data))
            {
                if (ss.RootObject != null)
                {
                    ReadItem read = ss.RootObject.ReadObject("clLogSkillCheck");
                    try
                    {
                        if ((read != null) && (read.Fields != null) && (read.Fields.Count > 0))
                            InitMod(read);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        ss.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Старый тестовый (быстрый, с одним проходом) метод загрузки из строки.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // A lighter pass than LoadMod. No scalar or ID is assigned, no element is created, and
            // SkillType and SkillCheck are never edited in place. It only calls InitMod on list
            // elements already present that have a matching static id, and relinks the two
            // references through ValueID.
            if (sr == null) return;
            int hash = 0;
            long id = 0;
            ReadItem ri = null;
            ReadItem rim = null;
            rim = sr.ReadObject("AbItems");
            if (rim != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair in rim.Fields)
                {
                    long pid = 0;
                    if (pair.Value.Exists("StaticObjectID")) pid = pair.Value.ReadInt64("StaticObjectID");
                    if (pid != 0)
                    {
                        clAbilityItem find = null;
                        // Elements are matched on Static_ObjectID. Mod entries with no match are
                        // skipped rather than appended.
                        foreach (clAbilityItem o in AbItems)
                        {
                            if (o != null && o.Static_ObjectID == pid)
                            {
                                find = o;
                                break;
                            }
                        }
                        if (find != null)
                        {
                            find.InitMod(pair.Value);
                        }
                    }
                }
            }
            if (sr.Exists("SkillType"))
            {
                ri = sr.ReadObject("SkillType");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        // Only a nonzero id that is present in AllStaticObjects changes the
                        // reference.
                        if ((id != 0) && (ClassCreator.AllStaticObjects.ContainsKey(id)))
                            SkillType = (clSkillType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            if (sr.Exists("SkillCheck"))
            {
                ri = sr.ReadObject("SkillCheck");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        if ((id != 0) && (ClassCreator.AllStaticObjects.ContainsKey(id)))
                            SkillCheck = (clSkillCheckType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            rim = sr.ReadObject("PracticeImpact");
            if (rim != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair in rim.Fields)
                {
                    long pid = 0;
                    if (pair.Value.Exists("StaticObjectID")) pid = pair.Value.ReadInt64("StaticObjectID");
                    if (pid != 0)
                    {
                        clLogObject find = null;
                        foreach (clLogObject o in PracticeImpact)
                        {
                            if (o != null && o.Static_ObjectID == pid)
                            {
                                find = o;
                                break;
                            }
                        }
                        if (find != null)
                        {
                            find.InitMod(pair.Value);
                        }
                    }
                }
            }
            rim = sr.ReadObject("EfficiencyImpact");
            if (rim != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair in rim.Fields)
                {
                    long pid = 0;
                    if (pair.Value.Exists("StaticObjectID")) pid = pair.Value.ReadInt64("StaticObjectID");
                    if (pid != 0)
                    {
                        clLogObject find = null;
                        foreach (clLogObject o in EfficiencyImpact)
                        {
                            if (o != null && o.Static_ObjectID == pid)
                            {
                                find = o;
                                break;
                            }
                        }
                        if (find != null)
                        {
                            find.InitMod(pair.Value);
                        }
                    }
                }
            }
        }
        #endregion

        #region Serialize
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name. The string is taken from the writer
            // before the writer is disposed.
            if (tag_name == "") tag_name = "clLogSkillCheck";
            using (GStringWriter ss = new GStringWriter())
            {
                Serialize(ss, tag_name); return ss.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clLogSkillCheck";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);

            //-------------------------SavePlan-------------------------

            sw.WriteField("ClassID", 4871667130443389834);
            // The ClassID written just before is the value the static Deserialize compares
            // against. Unlike Save, every scalar is written, even when it is zero.
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                // Count is written first so that Deserialize can pre-size the list. For each
                // element, either '.ObjectID' or '.Hash' is written, and a null element writes
                // nothing, so it reads back as null.
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField(("AbItems[") + ((i)) + ("].ObjectID"), AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash field is written every time. The nested body under the
                            // indexed name follows only on the first sighting in this writer, and
                            // the set entry is added after the body has been written.
                            sw.WriteField(("AbItems[") + ((i)) + ("].Hash"), AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, ("AbItems[") + ((i)) + ("]"));
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            if (SkillType != null)
            {
                if (SkillType.clSkillType_ObjectID != 0)
                {
                    // A static reference writes only the id under 'SkillType.ObjectID'.
                    // Deserialize checks that key before it checks the hash key.
                    sw.WriteField("SkillType.ObjectID", SkillType.clSkillType_ObjectID);
                }
                else
                {
                    sw.WriteField("SkillType.Hash", SkillType.GetHashCode());
                    if (!sw.ObjSet.Contains(SkillType.GetHashCode()))
                    {
                        SkillType.Serialize(sw, "SkillType");
                        sw.ObjSet.Add(SkillType.GetHashCode());
                    }
                }
            }
            if (SkillCheck != null)
            {
                if (SkillCheck.clSkillCheckType_ObjectID != 0)
                {
                    sw.WriteField("SkillCheck.ObjectID", SkillCheck.clSkillCheckType_ObjectID);
                }
                else
                {
                    sw.WriteField("SkillCheck.Hash", SkillCheck.GetHashCode());
                    if (!sw.ObjSet.Contains(SkillCheck.GetHashCode()))
                    {
                        SkillCheck.Serialize(sw, "SkillCheck");
                        sw.ObjSet.Add(SkillCheck.GetHashCode());
                    }
                }
            }
            sw.WriteField("SkillCheckLevel", SkillCheckLevel);
            sw.WriteField("PracticeLevel", PracticeLevel);
            if (PracticeImpact != null)
            {
                sw.WriteObject("PracticeImpact");
                sw.WriteField("Count", PracticeImpact.Count);
                for (int i = 0; i < PracticeImpact.Count; i++)
                {
                    if (PracticeImpact[i] != null)
                    {
                        if (PracticeImpact[i].clLogObject_ObjectID != 0)
                        {
                            sw.WriteField(("PracticeImpact[") + ((i)) + ("].ObjectID"), PracticeImpact[i].clLogObject_ObjectID);
                        }
                        else
                        {
                            sw.WriteField(("PracticeImpact[") + ((i)) + ("].Hash"), PracticeImpact[i].GetHashCode());
                            if (!sw.ObjSet.Contains(PracticeImpact[i].GetHashCode()))
                            {
                                PracticeImpact[i].Serialize(sw, ("PracticeImpact[") + ((i)) + ("]"));
                                sw.ObjSet.Add(PracticeImpact[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("PracticeImpact");
            }
            sw.WriteField("TheoryLevel", TheoryLevel);
            if (EfficiencyImpact != null)
            {
                sw.WriteObject("EfficiencyImpact");
                sw.WriteField("Count", EfficiencyImpact.Count);
                for (int i = 0; i < EfficiencyImpact.Count; i++)
                {
                    if (EfficiencyImpact[i] != null)
                    {
                        if (EfficiencyImpact[i].clLogObject_ObjectID != 0)
                        {
                            sw.WriteField(("EfficiencyImpact[") + ((i)) + ("].ObjectID"), EfficiencyImpact[i].clLogObject_ObjectID);
                        }
                        else
                        {
                            sw.WriteField(("EfficiencyImpact[") + ((i)) + ("].Hash"), EfficiencyImpact[i].GetHashCode());
                            if (!sw.ObjSet.Contains(EfficiencyImpact[i].GetHashCode()))
                            {
                                EfficiencyImpact[i].Serialize(sw, ("EfficiencyImpact[") + ((i)) + ("]"));
                                sw.ObjSet.Add(EfficiencyImpact[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("EfficiencyImpact");
            }
            sw.WriteField("Efficiency", Efficiency);
            sw.WriteField("Chance", Chance);
            sw.WriteField("Result", Result, false);
            sw.WriteEndObject(tag_name);
        }
        #endregion

        #region Deserialize
        public static clLogSkillCheck Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the text has no root, or when the tagged object is missing or
            // empty. A ClassID that differs from this class's constant still returns a new
            // instance, but it keeps default values because no fields are read.
            if (tag_name == "") tag_name = "clLogSkillCheck";
            using (GStringReader ss = new GStringReader(data))
            {
                if (ss.RootObject != null)
                {
                    ReadItem read = ss.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((read != null) && (read.Fields != null) && (read.Fields.Count > 0))
                        {
                            clLogSkillCheck lst = new clLogSkillCheck();
                            long cid = read.ReadInt64("ClassID");
                            if (cid == 4871667130443389834) lst.Deserialize(read, isStatic);
                            return lst;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        ss.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the lists to empty and both references to null first, so any of these missing
        /// from sr stays at that default instead of keeping an earlier value. A null sr leaves only
        /// this reset.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            //инициализация
            AbItems = new System.Collections.Generic.List<clAbilityItem>();
            SkillType = null;
            SkillCheck = null;
            PracticeImpact = new System.Collections.Generic.List<clLogObject>();
            EfficiencyImpact = new System.Collections.Generic.List<clLogObject>();
            if (sr != null)
            {
                int hash = 0;
                long id = 0;
                ReadItem ri = null;
                // When isStatic is set and the key exists, the static id is read, and the instance
                // is registered in AllStaticObjects only if no object already holds that id, so
                // the first registration wins. The single & evaluates sr.Exists even when isStatic
                // is false.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clLogSkillCheck_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((clLogSkillCheck_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(clLogSkillCheck_ObjectID)))
                        ClassCreator.AllStaticObjects[clLogSkillCheck_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                ri = sr.ReadObject("AbItems");
                if (ri != null)
                {
                    // The list is pre-sized with nulls from Count. Each index is then filled from
                    // '.ObjectID', or from '.Hash' or an embedded object, and an index with none
                    // of these stays null.
                    int fc = ri.ReadInt32("Count");
                    AbItems = new List<clAbilityItem>((new clAbilityItem[fc]));
                    for (int i = 0; i < fc; i++)
                    {
                        if (ri.Exists(("AbItems[") + ((i)) + ("].ObjectID")))
                        {
                            id = ri.ReadInt64(("AbItems[") + ((i)) + ("].ObjectID"));
                            // Unlike mod loading, ids are resolved through StaticObjects here; an
                            // unregistered id leaves the slot null.
                            if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[id];
                        }
                        else
                        if (ri.Exists(("AbItems[") + ((i)) + ("]")) || ri.Exists(("AbItems[") + ((i)) + ("].Hash")))
                        {
                            // A hash already known to the shared StringReader reuses that
                            // instance. Otherwise a new element is read from the indexed
                            // sub-object and then stored under its hash if the hash is nonzero, so
                            // later references to the same hash reuse it. For example, hash 77 at
                            // index 0 and again at index 2 puts the same instance in both slots.
                            hash = ri.ReadInt32(("AbItems[") + ((i)) + ("].Hash"));
                            if ((hash != 0) && (ri.StringReader.Exists(hash)))
                            {
                                AbItems[i] = (clAbilityItem)ri.StringReader.Objects[hash];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem r2 = ri.ReadObject(("AbItems[") + ((i)) + ("]"));
                                AbItems[i].Deserialize(r2, isStatic);
                                if (hash != 0)
                                    ri.StringReader.Objects[hash] = AbItems[i];
                            }
                        }
                    }
                }
                if (sr.Exists("SkillType.ObjectID"))
                {
                    id = sr.ReadInt64("SkillType.ObjectID");
                    if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                        SkillType = (clSkillType)ClassCreator.StaticObjects[id];
                }
                else
                if (sr.Exists("SkillType") || sr.Exists("SkillType.Hash"))
                {
                    // SkillType is resolved the same way at the top level of sr, with
                    // 'SkillType.ObjectID' taking precedence over the hash and the embedded
                    // object.
                    hash = sr.ReadInt32("SkillType.Hash");
                    if ((hash != 0) && (sr.StringReader.Exists(hash)))
                    {
                        SkillType = (clSkillType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        SkillType = new clSkillType();
                        ReadItem r2 = sr.ReadObject("SkillType");
                        SkillType.Deserialize(r2, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = SkillType;
                    }
                }
                if (sr.Exists("SkillCheck.ObjectID"))
                {
                    id = sr.ReadInt64("SkillCheck.ObjectID");
                    if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                        SkillCheck = (clSkillCheckType)ClassCreator.StaticObjects[id];
                }
                else
                if (sr.Exists("SkillCheck") || sr.Exists("SkillCheck.Hash"))
                {
                    hash = sr.ReadInt32("SkillCheck.Hash");
                    if ((hash != 0) && (sr.StringReader.Exists(hash)))
                    {
                        SkillCheck = (clSkillCheckType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        SkillCheck = new clSkillCheckType();
                        ReadItem r2 = sr.ReadObject("SkillCheck");
                        SkillCheck.Deserialize(r2, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = SkillCheck;
                    }
                }
                // Scalars are read without checking for their keys, matching Serialize, which
                // always writes them.
                SkillCheckLevel = sr.ReadInt32("SkillCheckLevel");
                PracticeLevel = sr.ReadInt32("PracticeLevel");
                ri = sr.ReadObject("PracticeImpact");
                if (ri != null)
                {
                    int fc = ri.ReadInt32("Count");
                    PracticeImpact = new List<clLogObject>((new clLogObject[fc]));
                    for (int i = 0; i < fc; i++)
                    {
                        if (ri.Exists(("PracticeImpact[") + ((i)) + ("].ObjectID")))
                        {
                            id = ri.ReadInt64(("PracticeImpact[") + ((i)) + ("].ObjectID"));
                            if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                PracticeImpact[i] = (clLogObject)ClassCreator.StaticObjects[id];
                        }
                        else
                        if (ri.Exists(("PracticeImpact[") + ((i)) + ("]")) || ri.Exists(("PracticeImpact[") + ((i)) + ("].Hash")))
                        {
                            hash = ri.ReadInt32(("PracticeImpact[") + ((i)) + ("].Hash"));
                            if ((hash != 0) && (ri.StringReader.Exists(hash)))
                            {
                                PracticeImpact[i] = (clLogObject)ri.StringReader.Objects[hash];
                            }
                            else
                            {
                                PracticeImpact[i] = new clLogObject();
                                ReadItem r2 = ri.ReadObject(("PracticeImpact[") + ((i)) + ("]"));
                                PracticeImpact[i].Deserialize(r2, isStatic);
                                if (hash != 0)
                                    ri.StringReader.Objects[hash] = PracticeImpact[i];
                            }
                        }
                    }
                }
                TheoryLevel = sr.ReadInt32("TheoryLevel");
                ri = sr.ReadObject("EfficiencyImpact");
                if (ri != null)
                {
                    int fc = ri.ReadInt32("Count");
                    EfficiencyImpact = new List<clLogObject>((new clLogObject[fc]));
                    for (int i = 0; i < fc; i++)
                    {
                        if (ri.Exists(("EfficiencyImpact[") + ((i)) + ("].ObjectID")))
                        {
                            id = ri.ReadInt64(("EfficiencyImpact[") + ((i)) + ("].ObjectID"));
                            if ((id != 0) && (ClassCreator.StaticObjects.ContainsKey(id)))
                                EfficiencyImpact[i] = (clLogObject)ClassCreator.StaticObjects[id];
                        }
                        else
                        if (ri.Exists(("EfficiencyImpact[") + ((i)) + ("]")) || ri.Exists(("EfficiencyImpact[") + ((i)) + ("].Hash")))
                        {
                            hash = ri.ReadInt32(("EfficiencyImpact[") + ((i)) + ("].Hash"));
                            if ((hash != 0) && (ri.StringReader.Exists(hash)))
                            {
                                EfficiencyImpact[i] = (clLogObject)ri.StringReader.Objects[hash];
                            }
                            else
                            {
                                EfficiencyImpact[i] = new clLogObject();
                                ReadItem r2 = ri.ReadObject(("EfficiencyImpact[") + ((i)) + ("]"));
                                EfficiencyImpact[i].Deserialize(r2, isStatic);
                                if (hash != 0)
                                    ri.StringReader.Objects[hash] = EfficiencyImpact[i];
                            }
                        }
                    }
                }
                Efficiency = sr.ReadInt32("Efficiency");
                Chance = sr.ReadInt32("Chance");
                Result = sr.ReadBoolean("Result");
            }
        }
        #endregion
    }
}
