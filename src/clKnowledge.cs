/*
 * Holds one knowledge record and converts it to and from five storage forms. The record has an ID,
 * a list of ability items, a knowledge type reference, and Level and Progress counters that raise
 * change callbacks. The forms are a compact binary stream, a tagged version-tolerant binary
 * stream, a FileStringSaver item stream, a text tree written by GStringWriter, and mod patches
 * read through GStringReader. Nested references are stored either as a static object ID, resolved
 * on read through ClassCreator's registries, or as a per-stream hash; an object's body is written
 * only at its first occurrence, so shared items load back as one instance. Most readers replace
 * fields wholesale, while LoadMod and InitMod change only the fields a mod names.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
    /// <summary>
    /// Представляет класс  clKnowledge
    /// </summary>
    public class clKnowledge : BaseObject, ISerializeBin  
    {
        /// <summary>
        /// When KnowledgeType is null, a fixed placeholder text is used instead of calling ToString
        /// on it.
        /// </summary>
        public override string ToString()
        {
            return "Knowledge: " + (KnowledgeType != null ? KnowledgeType.ToString() : "*KnowledgeType null*");
        }
        /// <summary>
        /// The maximum comes entirely from the knowledge type, not from this record. A null
        /// KnowledgeType makes this throw a NullReferenceException.
        /// </summary>
        public int GetMaxProgress()
        {
            return KnowledgeType.GetMaxProgress();
        }
        /// <summary>
        ///  Идентификатор стандартного объекта.
        /// Для стандартных объектов не выделяется динамическая память под экземпляр.
        /// Она используется только при загрузки полного дерева объектов через функцию LoadObjects из файла.
        /// 
        /// </summary>
        public long clKnowledge_ObjectID;
        /// <summary>
        /// Событие создания обекта
        /// </summary>
        public static Action<clKnowledge> OnObjectCreated;

        /// <summary>
        /// Maps a field's hash string to the reader for that field. The static constructor stores
        /// every reader twice: once under the numeric-seeded hash and once under the name/type
        /// hash. This lets DeserializeFieldVersionSafe fall back from the first key to the second.
        /// The map is shared by all instances and is filled only in the static constructor.
        /// </summary>
        static Dictionary<string, DReadclKnowledgeField> ReadField = new Dictionary<string, DReadclKnowledgeField>();
        /// <summary>
        /// Each reader consumes exactly one field's payload from br and assigns it to obj, which
        /// leaves the reader at the start of the next field block.
        /// </summary>
        delegate void DReadclKnowledgeField(GBufferReader br, clKnowledge obj);
        public override string EditorObjectName { get; set; }
        // Для стандартных типов (статики)
        public override long Static_ObjectID
        {
            // A non-zero value marks a registered standard object. Serializers of an owner then
            // write only this ID for the reference instead of the object's body.
            get
            {
                return clKnowledge_ObjectID;
            }
        }


        /// <summary>
        /// Runs once, before the class is first used. The keys registered here must equal the two
        /// hashes that SerializeBinVersionSafe writes in each field header; otherwise that field
        /// falls through to the skip path when read.
        /// </summary>
        static clKnowledge()
        {
            string HashID;
            DReadclKnowledgeField newdel;
            // HashID holds the name/type key while the reader is stored under the seeded key;
            // newdel carries the same delegate to the second assignment at the end of each group.
            HashID = Utils.GetHash("ID", "long");
            ReadField[Utils.GetHash(3567536618255688389, 8)] = newdel = (GBufferReader br, clKnowledge obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            ReadField[HashID] = newdel;
            HashID = Utils.GetHash("AbItems", "List<clAbilityItem>");
            // The payload is an int count, with -1 meaning a null list, followed by one marker per
            // entry. For example, count 2, then -1, then -2 and 42 gives a list holding null and
            // the static object registered under 42.
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = newdel = (GBufferReader br, clKnowledge obj) =>
           {
               int hash = 0;
               int count = 0;
               count = br.ReadInt32();
               // A count of -1 gives a null list, while a count of 0 gives an empty list, so the
               // two states survive a round trip.
               if (count == -1) obj.AbItems = null;
               else
               {
                   obj.AbItems = new List<clAbilityItem>();
                   for (int i = 0; i < count; i++)
                   {
                       hash = br.ReadInt32();
                       if (hash == -1) obj.AbItems.Add(null);
                       else if (hash == -2)
                       {
                           long StaticObjectID;
                           StaticObjectID = br.ReadInt64();
                           if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticObjectID]);
                           else obj.AbItems.Add(null);
                       }
                       else
                           if (br.ContainReadObject(hash)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                       else
                       {
                           // This is the first occurrence of the hash, so a class name string
                           // precedes the body and ClassCreator builds the instance from it. If
                           // the created object is not a clAbilityItem, null is appended and the
                           // hash is not registered.
                           var item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                           if (item != null)
                           {
                               // The item is registered before its body is read, so a reference to
                               // the same hash inside that body resolves to this instance rather
                               // than starting another read.
                               br.AddToReadObject(hash, item);
                               item.DeserializeBinVersionSafe(br);
                           }
                           obj.AbItems.Add(item);
                       }
                   }
               }
           };
            ReadField[HashID] = newdel;
            HashID = Utils.GetHash("KnowledgeType", "clKnowledgeType");
            // Uses the same marker scheme as a single AbItems entry: -1 gives null, -2 gives a
            // static lookup, an already-read hash gives the shared instance, and any other hash
            // gives an inline body preceded by a class name.
            ReadField[Utils.GetHash(5819360452911318869, 5206769749451363097)] = newdel = (GBufferReader br, clKnowledge obj) =>
            {
                int hash = 0;
                hash = br.ReadInt32();
                if (hash == -1) obj.KnowledgeType = null;
                else
                    if (hash == -2)
                {
                    long StaticObjectID;
                    StaticObjectID = br.ReadInt64();
                    // A zero or unknown static ID sets KnowledgeType to null after the ID has
                    // still been consumed.
                    if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) obj.KnowledgeType = (clKnowledgeType)ClassCreator.StaticObjects[StaticObjectID];
                    else obj.KnowledgeType = null;
                }
                else
                    if (br.ContainReadObject(hash)) obj.KnowledgeType = (clKnowledgeType)br.GetReadObject(hash);
                else
                {
                    obj.KnowledgeType = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
                    if (obj.KnowledgeType != null)
                    {
                        // Registering before reading the body lets nested references to this same
                        // type resolve to it.
                        br.AddToReadObject(hash, obj.KnowledgeType);
                        obj.KnowledgeType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[HashID] = newdel;
            HashID = Utils.GetHash("Level", "int");
            ReadField[Utils.GetHash(5333086689751989980, 1)] = newdel = (GBufferReader br, clKnowledge obj) =>
            {
                // The assignment goes through the property setter, so OnLevelChanged fires during
                // a version-tolerant read.
                obj.Level = br.ReadInt32();
            };
            ReadField[HashID] = newdel;
            HashID = Utils.GetHash("Progress", "int");
            ReadField[Utils.GetHash(1549948006259514789, 1)] = newdel = (GBufferReader br, clKnowledge obj) =>
            {
                // The assignment goes through the setter, so OnProgressChanged fires here as well.
                obj.Progress = br.ReadInt32();
            };
            ReadField[HashID] = newdel;
        }
        /// <summary>
        /// Invoked with (sender, old value, new value) on every assignment, including those made by
        /// the readers and by CopyFrom. It also fires when the value does not change: setting Level
        /// to 3 while it is already 3 calls it with (this, 3, 3).
        /// </summary>
        public DCBAction<clKnowledge, int, int> OnLevelChanged;
        private int f_Level = 0;
        public int Level
        {
            get
            {    
                return f_Level;
            }
            set
            {
                // The old value is captured before the field is overwritten, so subscribers
                // receive both values.
                int oldval = f_Level;
                f_Level = value;
                if (OnLevelChanged!=null) OnLevelChanged(this, oldval, value);
            }
        }
        /// <summary>
        /// Uses the same contract as OnLevelChanged: the callback runs on every assignment to
        /// Progress, whether or not the value changed.
        /// </summary>
        public DCBAction<clKnowledge, int, int> OnProgressChanged;
        private int f_Progress = 0;
        public int Progress
        {
            get
            {    
                return f_Progress;
            }
            set
            {
                int oldval = f_Progress;
                f_Progress = value;
                if (OnProgressChanged!=null) OnProgressChanged(this, oldval, value);
            }
        }
        /// <summary>
        /// A plain field that raises no callback. It may point to a static object that many records
        /// share.
        /// </summary>
        public clKnowledgeType KnowledgeType = null;
        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public clKnowledge()
        {
            // Raised before any field is filled. When DeserializeObject or
            // DeserializeObjectVersionSafe creates the object, subscribers therefore see only
            // default values.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Клонирует информацию из объекта
        /// </summary>
        /// <param name="obj">объект источник</param>
        public void CopyFrom(clKnowledge obj)
        {
            // A null source is ignored and this object is left unchanged.
            if (obj == null) return;
            // The copy is shallow. Both objects end up with the same ID, and the same AbItems list
            // instance, so adding to or removing from the list through one is seen through the
            // other.
            ID = obj.ID;
            AbItems = obj.AbItems;
            KnowledgeType = obj.KnowledgeType;
            // Level and Progress are assigned through the setters, so this object's change
            // callbacks fire with its previous values as the old arguments.
            Level = obj.Level;
            Progress = obj.Progress;
        }
        /// <summary>
        /// Конструктор по образцу
        /// </summary>
        public clKnowledge(clKnowledge obj)
        {
            // This constructor does not chain to the default one, so OnObjectCreated is not
            // raised. A null source leaves every field at its default value.
            if (obj == null) return;
            // A fresh UIN is assigned, so the new object is a distinct record rather than an alias
            // of the source.
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Static items are shared as they are, while other items are copied
                        // through clAbilityItem's copy constructor. For example, a source of
                        // [static S, item A, null] gives [S, a new copy of A, null].
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]); // Add static as is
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
            // Both branches below keep the same reference, so the knowledge type is shared with
            // the source and never copied.
            if (obj.KnowledgeType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.KnowledgeType.Static_ObjectID))
                {
                    KnowledgeType = obj.KnowledgeType; // Add static as is
                }
                else
                {
                    KnowledgeType = obj.KnowledgeType;
                }
            }
            else KnowledgeType = null;
            // The change callbacks of a freshly built object are null, so these assignments notify
            // nobody.
            Level = obj.Level;
            Progress = obj.Progress;

        }

        /// <summary>
        /// Обнуление всех полей
        /// </summary>
        public override void Clear()
        {
            // The referenced knowledge type is cleared in place, not detached, so every holder of
            // that same instance sees its fields reset. The setters then raise the change
            // callbacks with 0 as the new value, and base.Clear runs last.
            if (KnowledgeType != null) KnowledgeType.Clear();
            Level = 0;
            Progress = 0;
            base.Clear();
        }

        /// <summary>
        /// Клонирует объект в новый
        /// </summary>
        /// <returns>Новый объект</returns>
        public clKnowledge Clone()
        {
            // The clone gets a new ID, copies of the non-static ability items, and the same
            // knowledge type reference.
            return new clKnowledge(this);
        }

        #region Serializer

        /// <summary>
        /// Формирует бинарный файл и записывает его по пути fileName.
        /// Основные типы сериализуются однозначно и точка.
        /// А классы, вложенные в структуру варьируются индексами.
        /// </summary>
        /// <param name="fileName">Путь для сохранения</param>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the uncompressed compact form. File.WriteAllBytes replaces any existing file
            // at that path.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compresses the compact form with Utils.CompressData; DeserializeFromBinFileZip
            // reverses both steps.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            // The bytes are taken with ToArray before the using block disposes the writer.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Сериализует объект и его зависимости в сжатый набор байт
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
        /// Layout is class name, ID, AbItems, KnowledgeType, Level, Progress. Fields carry no tags,
        /// so DeserializeBin must read them in exactly this order and with the same types.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name comes first. DeserializeBin(byte[]) discards it, and an owner's
            // reader passes it to ClassCreator.Create to choose the type to build.
            bw.Write("clKnowledge");
            bw.Write(ID);
            // -1 marks a null list, so it reads back as null rather than as an empty list.
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null) bw.Write(-1);
                    else
                        if (AbItems[i].Static_ObjectID != 0)
                    {
                        // A static item is written as -2 followed by its ID, and its body is never
                        // written; the reader resolves it through ClassCreator.StaticObjects.
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // For other items, the hash is written on every occurrence but the body
                        // only on the first. For example, the list [A, A] is written as 2, hashA,
                        // A's body, hashA, and the reader returns the same instance for both
                        // entries.
                        int HashID = AbItems[i].HashID;
                        bw.Write(HashID);
                        // The saved-object set lives in this writer, so de-duplication spans the
                        // whole write that shares bw, including nested objects.
                        if (!bw.ContainSavedObject(HashID))
                        {
                            bw.AddToSaveObject(HashID);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The single reference uses the same three cases: -1 for null, -2 plus an ID for a
            // static type, and otherwise a hash with the body written at most once.
            if (KnowledgeType == null) bw.Write(-1);
            else
                if (KnowledgeType.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(KnowledgeType.Static_ObjectID);
            }
            else
            {
                int HashID = KnowledgeType.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    KnowledgeType.SerializeBin(bw);
                }
            }
            // Level and Progress are written as plain ints at the end, with no marker.
            bw.Write(Level);
            bw.Write(Progress);
        }



        #region SerializerVersionSafe

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the uncompressed tagged form to the path, replacing any existing file.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compresses the tagged form before writing; DeserializeFromBinFileVersionSafeZip
            // decompresses it before parsing.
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
                return Utils.CompressData(bw.ToArray());// Compress Result!
            }
        }

        /// <summary>
        /// Each field is written as a block: seeded hash, name/type hash, an int end offset, then
        /// the payload. A reader that does not know a field can therefore jump straight to the end
        /// of its block.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clKnowledge");
            // The reader reads this int as the number of field blocks that follow, and five blocks
            // are written below.
            bw.Write(5); // Version Tag
            // #ObjectID
            #region Field: ID		
            bw.Write(Utils.GetHash(3567536618255688389, 8)); // Hash by "ID"; len="long"
            // Both keys are written so that a reader can find the field under either one; these
            // are the two keys the static constructor registers in ReadField.
            bw.Write(Utils.GetHash("ID", "long"));// HashName by "ID"; len="long"
            // tt1 remembers where the placeholder int sits; the value written there is temporary
            // and is overwritten once the payload's end is known.
            int tt1 = bw.Position;
            bw.Write(tt1);// ChekSum for field
            bw.Write(ID);
            // This back-patches the end offset. If the placeholder sits at 100 and the payload
            // ends at 108, the value 108 is written at 100 and the writer returns to 108 for the
            // next block.
            int tt2 = bw.Position;
            bw.Position = tt1;
            bw.Write(tt2);
            bw.Position = tt2;
            #endregion

            // #AbItems
            #region Field: AbItems		
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985)); // Hash by "AbItems"; len="List<clAbilityItem>"
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));// HashName by "AbItems"; len="List<clAbilityItem>"
            // The AbItems block uses the same placeholder and back-patch steps as the ID block.
            tt1 = bw.Position;
            bw.Write(tt1);// ChekSum for field
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashID = AbItems[i].HashID;
                        bw.Write(HashID);
                        if (!bw.ContainSavedObject(HashID))
                        {
                            bw.AddToSaveObject(HashID);
                            // Nested items are written in their own tagged form, so their bodies
                            // can also be read across versions.
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end offset is taken after any nested bodies, so skipping this block also skips
            // every item written inline within it.
            tt2 = bw.Position;
            bw.Position = tt1;
            bw.Write(tt2);
            bw.Position = tt2;
            #endregion

            // #KnowledgeType
            #region Field: KnowledgeType		
            bw.Write(Utils.GetHash(5819360452911318869, 5206769749451363097)); // Hash by "KnowledgeType"; len="clKnowledgeType"
            bw.Write(Utils.GetHash("KnowledgeType", "clKnowledgeType"));// HashName by "KnowledgeType"; len="clKnowledgeType"
            // The KnowledgeType block follows the same marker scheme as in the compact form, but
            // an inline body is written in tagged form.
            tt1 = bw.Position;
            bw.Write(tt1);// ChekSum for field
            if (KnowledgeType == null) bw.Write(-1);
            else
                if (KnowledgeType.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(KnowledgeType.Static_ObjectID);
            }
            else
            {
                int HashID = KnowledgeType.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    // Nesting is tagged here too, matching the reader that calls
                    // DeserializeBinVersionSafe on a new type.
                    KnowledgeType.SerializeBinVersionSafe(bw);
                }
            }
            tt2 = bw.Position;
            bw.Position = tt1;
            bw.Write(tt2);
            bw.Position = tt2;
            #endregion

            // #Level
            #region Field: Level		
            bw.Write(Utils.GetHash(5333086689751989980, 1)); // Hash by "Level"; len="int"
            bw.Write(Utils.GetHash("Level", "int"));// HashName by "Level"; len="int"
            // The Level block uses the same four-part block layout with an int payload.
            tt1 = bw.Position;
            bw.Write(tt1);// ChekSum for field
            bw.Write(Level);
            tt2 = bw.Position;
            bw.Position = tt1;
            bw.Write(tt2);
            bw.Position = tt2;
            #endregion

            // #Progress
            #region Field: Progress		
            bw.Write(Utils.GetHash(1549948006259514789, 1)); // Hash by "Progress"; len="int"
            bw.Write(Utils.GetHash("Progress", "int"));// HashName by "Progress"; len="int"
            // The Progress block is the last of the five blocks counted by the leading int.
            tt1 = bw.Position;
            bw.Write(tt1);// ChekSum for field
            bw.Write(Progress);
            tt2 = bw.Position;
            bw.Position = tt1;
            bw.Write(tt2);
            bw.Position = tt2;
            #endregion
        }

        #endregion



        /// <summary>
        /// Десериализует объект из файла
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is silently ignored and all fields are left as they were.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The file holds compressed bytes, so it is decompressed before parsing.
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); // UnCompress File!
            }
        }
        /// <summary>
        /// Десериализует объект из набора байт.
        /// </summary>
        /// <param name="data">Данные</param>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name that SerializeBin writes first.
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            // Decompresses the data before creating the reader over the plain bytes.
            byte[] decomp = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decomp))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Функция десериализации объекта из потока.
        /// </summary>
        /// <param name="br">Читатель</param>
        public override void DeserializeBin(GBufferReader br)
        {
            // This reads the same order that SerializeBin writes, minus the class name. The caller
            // must already have consumed that name, as DeserializeBin(byte[]) and the owner
            // readers do.
            int nCount = 0;
            int hash = 0;
            ID = br.ReadInt64();
            nCount = br.ReadInt32();
            // A count of -1 restores a null list; 0 restores an empty one.
            if (nCount == -1) AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < nCount; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1) AbItems.Add(null);
                    else if (hash == -2)
                    {
                        // Reading the ID keeps the stream aligned even when the static object is
                        // unknown; the entry is then null.
                        long StaticObjectID = br.ReadInt64();
                        if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticObjectID]);
                        else AbItems.Add(null);
                    }
                    else
                        if (br.ContainReadObject(hash)) AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                    else
                    {
                        // The nested body is read in compact form, so the whole stream must come
                        // from SerializeBin, never from the tagged writer.
                        var item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (item != null)
                        {
                            // The item is registered before its body is read, so an inner
                            // reference to the same hash gets this instance.
                            br.AddToReadObject(hash, item);
                            item.DeserializeBin(br);
                        }
                        AbItems.Add(item);
                    }
                }
            }
            // The single knowledge type reference is decoded with the same marker cases as a list
            // entry.
            hash = br.ReadInt32();
            if (hash == -1) KnowledgeType = null;
            else if (hash == -2)
            {
                long StaticObjectID = br.ReadInt64();
                if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) KnowledgeType = (clKnowledgeType)ClassCreator.StaticObjects[StaticObjectID];
                else KnowledgeType = null;
            }
            else if (br.ContainReadObject(hash)) KnowledgeType = (clKnowledgeType)br.GetReadObject(hash);
            else
            {
                KnowledgeType = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
                if (KnowledgeType != null)
                {
                    br.AddToReadObject(hash, KnowledgeType);
                    KnowledgeType.DeserializeBin(br);
                }
            }
            // These assignments go through the setters and raise the change callbacks.
            Level = br.ReadInt32();
            Progress = br.ReadInt32();
        }

        /// <summary>
        /// Десериалзует объект из набора байт.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static clKnowledge DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Discards the class name before reading fields.
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Eсериализует объект из потока.
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public static clKnowledge DeserializeObject(GBufferReader br)
        {
            // Construction raises OnObjectCreated before DeserializeBin fills any field.
            clKnowledge obj = new clKnowledge();
            obj.DeserializeBin(br);
            return obj;
        }


        /// <summary>
        /// Функция десериализации объекта из потока. Версия с проверкой целостности и совместимости с более ранними версиями
        /// </summary>
        /// <param name="br">Читатель</param>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Any exception ends the read. It is logged through Error.AddError and the method
            // returns false. Fields read before the failure keep their new values; nothing is
            // rolled back.
            bool res = true;
            try
            {
                // This is the block count that the writer puts right after the class name, which
                // is five for this class.
                int fields = br.ReadInt32();
                for (int i = 0; i < fields; i++)
                {
                    // Each call consumes exactly one block, either through a registered reader or
                    // by jumping to the block's end offset.
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                res = false;
                Error.AddError(e.Message, "");
            }
            return res;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Each block header holds two key strings and the end offset that the writer
            // back-patched.
            string HashID = br.ReadString();
            string HashName = br.ReadString();
            // Despite the name, this value is the position where the block ends; it is used only
            // to skip an unknown field.
            int Checksum = br.ReadInt32();
            // The seeded hash is tried first; the name/type hash is the fallback.
            if (ReadField.ContainsKey(HashID)) ReadField[HashID](br, this);
            else
            {
                // The message is logged even when the fallback lookup then succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID clKnowledge." + HashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clKnowledge." + HashName + " not found. Goto next field.", "");
                    // Jumping to the recorded end skips the unknown payload, including any nested
                    // bodies inside it.
                    br.Position = Checksum; // Skip Field...
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file bytes, then parses them in tagged form.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); // UnCompress File!
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                // A missing file leaves the object unchanged, as in the other file loaders.
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Десериализует объект из набора байт с проверкой целостности и совместимости с более ранними версиями
        /// </summary>
        /// <param name="data">Данные</param>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name written ahead of the version tag.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses first; the rest matches DeserializeBinVersionSafe(byte[]).
            byte[] decomp = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decomp))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериалзует объект из набора байт с проверкой целостности и совместимости с более ранними версиями
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static clKnowledge DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name before the field blocks.
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Eсериализует объект из потока.  с проверкой целостности и совместимости с более ранними версиями
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public static clKnowledge DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The bool from DeserializeBinVersionSafe is not passed back. The object is returned
            // even when reading stopped early, holding whatever fields were read.
            clKnowledge obj = new clKnowledge();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        #endregion

        #region IEnumUin

        /// <summary>
        /// Adds nothing of its own; both overrides defer to the base list builders.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        #endregion IEnumUin
        ~clKnowledge()
        {
        }

        #region FileSaver		
        /// <summary>
        /// Вычисляет количество шагов для вычисления прогресса сохранения
        /// </summary>
        /// <param name="pc">Счетчик прогресса</param>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Each step counted here mirrors one item that Save writes: one for the opening item,
            // one per written field, and one at the end. For example, ID 5, no items, no type,
            // Level 2 and Progress 0 gives 4 steps, matching O, ID, Level, E.
            pc.MaxValue++;
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                // The list header and its Count item are counted up front, and the end item after
                // the entries.
                pc.IncMax(1); // O
                pc.IncMax(1); // PC
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static item is written as one item, so it counts as one step.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // The seen set is keyed by GetHashCode, as in Save, so an item already
                            // counted adds only one step for its hash reference.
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
                pc.IncMax(1); // E
            }
            // The knowledge type is counted the same way: one step for a static ID or a repeated
            // hash, and the full recursive count on first sight.
            if (KnowledgeType != null)
            {
                if (KnowledgeType.clKnowledgeType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(KnowledgeType.GetHashCode()))
                    {
                        pc.ObjSet.Add(KnowledgeType.GetHashCode());
                        KnowledgeType.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            // Zero values are skipped here because Save does not write them.
            if (Level != 0) pc.IncMax(1);
            if (Progress != 0) pc.IncMax(1);
            pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Computing the maximum first lets the saver report progress against a known total.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] databuf = null;
            // The item stream is built in memory and written to disk only after the saver has
            // finished.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object's hash code, cast to uint and written as text, is stored as its hash
                // so that other references can point back to it.
                Save(fs, "clKnowledge", "6DC2857FDFD7C65D", ((uint)GetHashCode()).ToString());
                databuf = fs.ToArray();
            }
            File.WriteAllBytes(fileName, databuf);
        }
        /// <summary>
        /// The saver receives the path here instead of returning bytes.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clKnowledge", "6DC2857FDFD7C65D", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Записывает объект данного класса в файл.
        /// </summary>
        /// <param name="fs">Записчик</param>
        /// <param name="objName">Имя записываемого объекта (класса или структуры)</param>
        /// <param name="objID">Идентификатор записываемого объекта (класса или структуры)</param>
        /// <param name="key">Ключ справочного объекта (класса или структуры)</param>

        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID gives a full header with class and field IDs, as used by the root
            // and by the knowledge type field. List elements pass an empty objID and get only
            // name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "6DC2857FDFD7C65D",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            else
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });

            //Записывает поля класса или структуры
            if (ID != 0) fs.Write(new FSItem('P')
            {
                Name = "ID",
                FieldType = "Long",
                FieldID = "31826FA7165422C5",
                Value = ID.ToString()
            });

            // Zero ID, Level and Progress values are not written at all, so a later Load leaves
            // those fields at whatever value they already hold.
            if (AbItems != null)
            {
                // The FieldID and ClassID here are the values the AbItems case in Load checks
                // before accepting the list.
                fs.Write(new FSItem('O')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3B59FE6DC544EA69",
                    Hash = ((uint)AbItems.GetHashCode()).ToString()
                });
                // The count item comes directly after the header; Load reads it before any entry.
                fs.Write(new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = AbItems.Count.ToString()
                });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Static elements are written as a P item that carries only the static ID.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "AbItems[" + i + "]",
                                StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            // The first occurrence is saved inline as "AbItems[i]" with an empty
                            // objID. Later occurrences become a P item holding the hash, which
                            // Load resolves through sr.Objects.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "AbItems[" + i + "]",
                                    Hash = ((uint)AbItems[i].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        // Null elements are written explicitly, so every slot from 0 to Count-1
                        // has an item; Load leaves such a slot null.
                        fs.Write(new FSItem('P')
                        {
                            Name = "AbItems[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                // The list's end item carries the list's FieldID, which is what Load scans for
                // when it stops or skips the list.
                fs.Write(new FSItem('E')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072"
                });
            }

            // Nothing is written for a null knowledge type.
            if (KnowledgeType != null)
            {
                if (KnowledgeType.clKnowledgeType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "KnowledgeType",
                        ClassID = "484229801F4C5319",
                        FieldType = "Class",
                        FieldID = "50C2857FE7BC4755",
                        StaticID = KnowledgeType.clKnowledgeType_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(KnowledgeType.GetHashCode()))
                    {
                        fs.ObjSet.Add(KnowledgeType.GetHashCode());
                        // The field ID is passed as objID, so the nested header carries the
                        // FieldID that Load's switch matches.
                        KnowledgeType.Save(fs, "KnowledgeType", "50C2857FE7BC4755", ((uint)KnowledgeType.GetHashCode()).ToString());
                    }
                    else
                    {
                        // A repeated type is written as a P item with its hash and the same class
                        // and field IDs, so Load's type check still passes.
                        fs.Write(new FSItem('P')
                        {
                            Name = "KnowledgeType",
                            Hash = ((uint)KnowledgeType.GetHashCode()).ToString(),
                            ClassID = "484229801F4C5319",
                            FieldType = "Class",
                            FieldID = "50C2857FE7BC4755"
                        });
                    }
                }
            }

            // Level is written only when non-zero.
            if (Level != 0) fs.Write(new FSItem('P')
            {
                Name = "Level",
                FieldType = "Int",
                FieldID = "4A02EE16A307FEDC",
                Value = Level.ToString()
            });

            // Progress is likewise written only when non-zero.
            if (Progress != 0) fs.Write(new FSItem('P')
            {
                Name = "Progress",
                FieldType = "Int",
                FieldID = "1582857FED6C5DA5",
                Value = Progress.ToString()
            });

            //Закрывает секцию записи класса или структуры
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID
            });
        }

        /// <summary>
        /// Загружает объект данного класса из файла.
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        /// <param name="prg">объект слежения за состоянием загрузки</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged.
            if (File.Exists(fileName))
            {
                byte[] databuf = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(databuf, prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // The loader receives the path instead of a byte buffer read up front.
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Загружает объект данного класса из файла.
        /// </summary>
        /// <param name="sr">Читатель</param>

        public override void Load(FileStringLoader sr)
        {
            // Items are read until this object's end item or the end of the file. Nested objects
            // consume their own end items inside their own Load calls.
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // The first end item seen at this level closes this object's section.
                if (item.Mode == 'E') return;
                // Items whose FieldID matches no case fall to default and are ignored.
                switch (item.FieldID)
                {
                    case "31826FA7165422C5": // ID
                        // A stored type that does not match is skipped by scanning forward to an
                        // end item that carries the same FieldID.
                        if (item.FieldType != "Long")
                        {
                            do item = sr.Read();
                            while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile);
                            break;
                        }
                        // An end item for the ID field carries no value.
                        if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
                        ID = item.AsLong();
                        break;
                    case "1759FEC925AAF072": // AbItems
                        if (item.ListType != "List" || item.FieldType != "Class" || item.ClassID != "3B59FE6DC544EA69")
                        {
                            do item = sr.Read();
                            while ((item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                            break;
                        }
                        int fcount;
                        // The item after the header is the Count; if parsing fails, fcount stays 0
                        // and the list is empty.
                        item = sr.Read(); // PC Count
                        int.TryParse(item.Value, out fcount);
                        // The list is filled with nulls up front so entries can be assigned by
                        // index. For example, a count of 3 gives [null, null, null] before the
                        // loop.
                        AbItems = new List<clAbilityItem>(new clAbilityItem[fcount]);
                        for (int i = 0; i < fcount; i++)
                        {
                            item = sr.Read();
                            // The list end arriving early leaves the remaining slots null.
                            if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;
                            long StaticObjectID = 0;
                            uint HashID = 0;
                            clAbilityItem val = null;
                            // A static ID, when present and registered, wins over any hash.
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out StaticObjectID);
                            if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) val = (clAbilityItem)ClassCreator.StaticObjects[StaticObjectID];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out HashID);
                                // A hash already seen in this load resolves to the same instance,
                                // which keeps shared items shared.
                                if (HashID != 0 && sr.Exists(HashID)) val = (clAbilityItem)sr.Objects[HashID];
                                else
                                {
                                    // Only an O item opens an inline body. A P item that resolved
                                    // to nothing, such as the "null" entry, leaves the slot null.
                                    if (item.Mode != 'P')
                                    {
                                        val = new clAbilityItem();
                                        // The instance is registered before Load reads its body,
                                        // so references back to it from within the body resolve.
                                        if (HashID != 0) sr.Objects[HashID] = val;
                                        val.Load(sr);
                                    }
                                }
                            }
                            AbItems[i] = val;
                        }
                        // If the loop ended because it reached the count, any further items up to
                        // the list's end item are read and dropped.
                        if (item.Mode != 'E' || item.FieldID != "1759FEC925AAF072")
                        {
                            do item = sr.Read();
                            while ((item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                        break;
                    case "50C2857FE7BC4755": // KnowledgeType
                        if (item.FieldType != "Class" || item.ClassID != "484229801F4C5319")
                        {
                            do item = sr.Read();
                            while ((item.Mode != 'E' || item.FieldID != "50C2857FE7BC4755") && !sr.EndFile);
                            break;
                        }
                        // An end item for this field leaves KnowledgeType unchanged.
                        if (item.Mode == 'E' && item.FieldID == "50C2857FE7BC4755") break;
                        {
                            long StaticObjectID = 0;
                            uint HashID = 0;
                            clKnowledgeType val=null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out StaticObjectID);
                            // A static type is resolved first, then a hash already seen in this
                            // load.
                            if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) val = (clKnowledgeType)ClassCreator.StaticObjects[StaticObjectID];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out HashID);
                                if (HashID != 0 && sr.Exists(HashID)) val = (clKnowledgeType)sr.Objects[HashID];
                                else
                                {
                                    // Only an O header starts an inline type body; the instance is
                                    // registered before its Load call for the same reason as list
                                    // items.
                                    if (item.Mode != 'P')
                                    {
                                        val = new clKnowledgeType();
                                        if (HashID != 0) sr.Objects[HashID] = val;
                                        val.Load(sr);
                                    }
                                }
                            }
                            KnowledgeType = val;
                        }
                        break;
                    case "4A02EE16A307FEDC": // Level
                        if (item.FieldType != "Int")
                        {
                            do item = sr.Read();
                            while ((item.Mode != 'E' || item.FieldID != "4A02EE16A307FEDC") && !sr.EndFile);
                            break;
                        }
                        if (item.Mode == 'E' && item.FieldID == "4A02EE16A307FEDC") break;
                        // Assigning through the setter raises OnLevelChanged.
                        Level = item.AsInt();
                        break;
                    case "1582857FED6C5DA5": // Progress
                        if (item.FieldType != "Int")
                        {
                            do item = sr.Read();
                            while ((item.Mode != 'E' || item.FieldID != "1582857FED6C5DA5") && !sr.EndFile);
                            break;
                        }
                        if (item.Mode == 'E' && item.FieldID == "1582857FED6C5DA5") break;
                        // Assigning through the setter raises OnProgressChanged.
                        Progress = item.AsInt();
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
        #region ModFile

        public override void LoadMod(string data)
        {
            // The mod text is parsed, then only the child object named "clKnowledge" is applied.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem RootItem = sr.RootObject.ReadObject("clKnowledge");
                    try
                    {
                        // A missing or field-less root leaves the object untouched.
                        if (RootItem != null && RootItem.Fields != null && RootItem.Fields.Count > 0)
                        {
                            LoadMod(RootItem);
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is rethrown after the finally block has freed the root.
                        throw e;
                    }
                    finally
                    {
                        // The parsed tree is freed whether or not applying it succeeded.
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Заполняет поля объекта определенными в файле значениями.
        /// После того как считали информацию с файла вызывается эта функция.
        /// </summary>
        /// <param name="sr"></param>
        public override void LoadMod(ReadItem sr)
        {
            // This is a patch: fields the mod does not mention keep their current values.
            if (sr == null) return;
            long ValueID = 0;
            ReadItem readitem = null;
            ReadItem fielditem = null;
            // ID changes only when the mod names it.
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            // Only entries that carry a non-zero StaticObjectID are considered; other entries are
            // ignored.
            fielditem = sr.ReadObject("AbItems");
            if (fielditem != null)
            {
                foreach (var p in fielditem.Fields)
                {
                    long StaticObjectID = 0;
                    if (p.Value.Exists("StaticObjectID")) StaticObjectID = p.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        clAbilityItem f = null;
                        // Finds the first existing item with the same static ID.
                        foreach (var struc in AbItems)
                        {
                            if (struc != null && struc.Static_ObjectID == StaticObjectID)
                            {
                                f = struc;
                                break;
                            }
                        }

                        if (f != null)
                        {
                            // A matched item is patched in place. Being a static object, it is
                            // patched for every holder.
                            f.LoadMod(p.Value);
                        }
                        else
                        {
                            // Unmatched entries are added only when the mod names AbItems
                            // directly. The new item is appended and registered under its static
                            // ID in both static maps, replacing any earlier registration under
                            // that ID.
                            if (sr.Exists("AbItems")) // Добавлять можно только если это полноценный объект
                            {
                                f = new clAbilityItem();
                                f.LoadMod(p.Value);
                                AbItems.Add(f);
                                if (p.Value.Exists("StaticObjectID"))
                                {
                                    f.clAbilityItem_ObjectID = p.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[f.clAbilityItem_ObjectID] = f;
                                    ClassCreator.AllStaticObjects[f.clAbilityItem_ObjectID] = f;
                                }
                            }
                        }
                    }
                }
            }
            // A ValueID rebinds KnowledgeType to a static object from AllStaticObjects, and an
            // unknown ID leaves it unchanged. Without a ValueID, the current type is patched in
            // place, which needs KnowledgeType to be non-null.
            if (sr.Exists("KnowledgeType"))
            {
                readitem = sr.ReadObject("KnowledgeType");
                if (readitem != null)
                {
                    if (readitem.Exists("ValueID"))
                    {
                        ValueID = readitem.ReadInt64("ValueID");
                        if (ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID))
                            KnowledgeType = (clKnowledgeType)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        KnowledgeType.LoadMod(readitem);
                    }
                }
            }
            // Level and Progress change only when named, and their setters raise the change
            // callbacks.
            if (sr.Exists("Level"))
            {
                Level = sr.ReadInt32("Level");
            }
            if (sr.Exists("Progress"))
            {
                Progress = sr.ReadInt32("Progress");
            }
        }
        public override void InitMod(string data)
        {
            // Parses the mod text the same way LoadMod does, but hands the root object to InitMod.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem RootItem = sr.RootObject.ReadObject("clKnowledge");
                    try
                    {
                        if (RootItem != null && RootItem.Fields != null && RootItem.Fields.Count > 0)
                        {
                            InitMod(RootItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The root is freed in every case, as in LoadMod.
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// A narrower pass than LoadMod. It only forwards data to existing static items and rebinds
        /// KnowledgeType by ValueID; ID, Level and Progress are untouched and no items are added.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long ValueID = 0;
            ReadItem readitem = null;
            ReadItem fielditem = null;
            fielditem = sr.ReadObject("AbItems");
            if (fielditem != null)
            {
                foreach (var p in fielditem.Fields)
                {
                    long StaticObjectID = 0;
                    if (p.Value.Exists("StaticObjectID")) StaticObjectID = p.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        clAbilityItem f = null;
                        foreach (var struc in AbItems)
                        {
                            if (struc != null && struc.Static_ObjectID == StaticObjectID)
                            {
                                f = struc;
                                break;
                            }
                        }

                        if (f != null)
                        {
                            // Matching works as in LoadMod, but the matched item receives InitMod
                            // rather than LoadMod.
                            f.InitMod(p.Value);
                        }
                    }
                }
            }
            if (sr.Exists("KnowledgeType"))
            {
                readitem = sr.ReadObject("KnowledgeType");
                if (readitem != null)
                {
                    // Without a ValueID, nothing changes here, unlike LoadMod, which would patch
                    // the type in place.
                    if (readitem.Exists("ValueID"))
                    {
                        ValueID = readitem.ReadInt64("ValueID");
                        if (ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID))
                            KnowledgeType = (clKnowledgeType)ClassCreator.AllStaticObjects[ValueID];
                    }
                }
            }
        }
        #endregion


        #region Serializer

        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name, which is also the tag Deserialize
            // uses by default.
            if (tag_name == "") tag_name = "clKnowledge";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clKnowledge";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // This constant is what the static Deserialize compares before filling an object.
            sw.WriteField("ClassID", 7909030679878813277);

            // ID is always written, even when it is zero.
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Null entries write nothing; Deserialize leaves those preallocated slots
                    // null.
                    if (AbItems[i] != null)
                    {
                        // Static items are referenced by "AbItems[i].ObjectID" alone.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash field is always written. The body, tagged "AbItems[i]", is
                            // written only the first time that hash appears in this writer.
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
            if (KnowledgeType != null)
            {
                // The knowledge type is stored as an ObjectID for a static object, or as a Hash
                // plus a body written on first sight.
                if (KnowledgeType.clKnowledgeType_ObjectID != 0)
                {
                    sw.WriteField("KnowledgeType.ObjectID", KnowledgeType.clKnowledgeType_ObjectID);
                }
                else
                {
                    sw.WriteField("KnowledgeType.Hash", KnowledgeType.GetHashCode());
                    if (!sw.ObjSet.Contains(KnowledgeType.GetHashCode()))
                    {
                        KnowledgeType.Serialize(sw, "KnowledgeType");
                        sw.ObjSet.Add(KnowledgeType.GetHashCode());
                    }
                }
            }
            // Level and Progress are always written, even when zero, unlike Save.
            sw.WriteField("Level", Level);
            sw.WriteField("Progress", Progress);
            sw.WriteEndObject(tag_name);
        }


        /// <summary>
        /// Функция десериализации объекта из строки.
        /// </summary>
        /// <param name="data">Строка для чтения</param>
        /// <param name="tag_name">Имя корневого тега</param>
        /// <param name="isStatic">Регистрировать объект как стандартный</param>
        public static clKnowledge Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // An empty tag name defaults to the class name, matching Serialize.
            if (tag_name == "") tag_name = "clKnowledge";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem RootItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (RootItem != null && RootItem.Fields != null && RootItem.Fields.Count > 0)
                        {
                            clKnowledge obj = new clKnowledge();
                            long ClassID = RootItem.ReadInt64("ClassID");
                            // A ClassID mismatch still returns a new object, but one holding only
                            // constructor defaults.
                            if (ClassID == 7909030679878813277) obj.Deserialize(RootItem, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The parsed tree is freed on every path.
                        sr.RootObject.Free();
                    }
                }
            }
            // Null is returned only when there is no root object or the named object has no
            // fields.
            return null;
        }

        /// <summary>
        /// Функция десериализации объекта из строки.
        /// </summary>
        /// <param name="sr">Объект точки чтения</param>
        /// <param name="isStatic">Регистрировать объект как стандартный</param>

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // AbItems and KnowledgeType are reset first, so a null sr leaves an empty list and no
            // type.
            AbItems = new List<clAbilityItem>();
            KnowledgeType = null;
            if (sr != null)
            {
                int hash = 0;
                long ValueID = 0;
                ReadItem fielditem = null;
                // Registration happens only when isStatic is set. The first object registered
                // under an ID stays in AllStaticObjects, although clKnowledge_ObjectID is set
                // either way.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clKnowledge_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clKnowledge_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clKnowledge_ObjectID)) ClassCreator.AllStaticObjects[clKnowledge_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                fielditem = sr.ReadObject("AbItems");
                if (fielditem != null)
                {
                    int fcount = fielditem.ReadInt32("Count");
                    // The list is filled with nulls so each index can be assigned directly;
                    // indexes that have neither an ObjectID nor a hash stay null.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[fcount]);
                    for (int i = 0; i < fcount; i++)
                    {
                        if (fielditem.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            ValueID = fielditem.ReadInt64("AbItems[" + i + "].ObjectID");
                            // An unknown static ID leaves the slot null.
                            if (ValueID != 0 && ClassCreator.StaticObjects.ContainsKey(ValueID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[ValueID];
                        }
                        else if (fielditem.Exists("AbItems[" + i + "]") || fielditem.Exists("AbItems[" + i + "].Hash"))
                        {
                            // The hash is read even when only the body tag exists. A hash already
                            // known to this reader reuses that instance.
                            hash = fielditem.ReadInt32("AbItems[" + i + "].Hash");
                            if (hash != 0 && fielditem.StringReader.Exists(hash))
                            {
                                AbItems[i] = (clAbilityItem)fielditem.StringReader.Objects[hash];
                            }
                            else
                            {
                                // A new item is read from the "AbItems[i]" object. Its hash is
                                // registered afterwards, so later entries carrying the same hash
                                // share this instance.
                                AbItems[i] = new clAbilityItem();
                                ReadItem val = fielditem.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(val, isStatic);
                                if (hash != 0) fielditem.StringReader.Objects[hash] = AbItems[i];
                            }
                        }
                    }
                }
                // Uses the same two cases for the single reference as for a list entry: a static
                // ObjectID, or a hash with an optional inline body.
                if (sr.Exists("KnowledgeType.ObjectID"))
                {
                    ValueID = sr.ReadInt64("KnowledgeType.ObjectID");
                    if (ValueID != 0 && ClassCreator.StaticObjects.ContainsKey(ValueID))
                        KnowledgeType = (clKnowledgeType)ClassCreator.StaticObjects[ValueID];
                }
                else if (sr.Exists("KnowledgeType") || sr.Exists("KnowledgeType.Hash"))
                {
                    hash = sr.ReadInt32("KnowledgeType.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        KnowledgeType = (clKnowledgeType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        // The type is read from the "KnowledgeType" child object, then registered
                        // under its hash for later references.
                        KnowledgeType = new clKnowledgeType();
                        var val = sr.ReadObject("KnowledgeType");
                        KnowledgeType.Deserialize(val, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = KnowledgeType;
                    }
                }
                // These values are read directly and assigned through the setters, so the change
                // callbacks fire.
                Level = sr.ReadInt32("Level");
                Progress = sr.ReadInt32("Progress");
            }
        }

        #endregion Serializer		
    }
}
