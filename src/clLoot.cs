/*
 * Describes one loot entry, either a fixed item type or an item group capped by rarity, and turns
 * it into clItem instances through GetItems or GetItem, both of which build each item via
 * GenerateLootItem. The rest of the class moves the same nine data fields through several formats:
 * fixed-order binary, version-safe binary with tagged field blocks, a record stream for
 * FileStringSaver and FileStringLoader, mod patches, and a tagged string form. The binary, record
 * and string formats write Item, ItemGroup and MaxRarity as a static id, a per-stream hash
 * reference or a nested body, so a shared object is stored once and resolved through ClassCreator
 * registries or the reader's object table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace LogicEngine
{
/// <summary>
/// Every serializer in the class covers the same nine data fields, so adding a field means
/// extending each of them, the ReadField table and the version-safe field count together.
/// </summary>
public class clLoot : ISerializeBin
{
/// <summary>
/// Raised at the end of the parameterless constructor with the new instance, after field
/// initializers have run. The copy constructor does not raise it, while DeserializeObject and
/// DeserializeObjectVersionSafe do, because they start from new clLoot().
/// </summary>
public static Action<clLoot> OnObjectCreated;

///<Summary>
///Статическое свойство для объектов, у которых есть свой уникальный id(не сгенерированный структурой), по которому их нужно искать
///Пример данных у объекта типа clItemGroup -- clItemGroup_ObjectID
///</Summary>
public long clLoot_ObjectID;

    /// <summary>
    /// Maps a field tag, as read from a version-safe stream, to the delegate that reads that
    /// field's value into an instance. Each field is stored under two keys, the hash built from the
    /// numeric pair and the hash built from the field and type names, so
    /// DeserializeFieldVersionSafe can fall back from the first to the second.
    /// </summary>
    private static Dictionary<string, DReadclLootField> ReadField = new Dictionary<string, DReadclLootField>();

    /// <summary>
    /// Fills ReadField once, before any instance is used. Each delegate must consume exactly the
    /// bytes its block in SerializeBinVersionSafe wrote, because the caller uses the stored end
    /// offset only when no reader is found.
    /// </summary>
    static clLoot()
    {
        DReadclLootField reader;

        // Reads a reference field: -1 means null, -2 is followed by a long static id, and any
        // other int is an object hash. A hash this reader has already seen returns the same
        // instance, so an object shared by several fields is rebuilt once; otherwise a class name
        // string and the nested version-safe body follow.
        reader = (GBufferReader br, clLoot obj) =>
            {
                int hashCode;
                hashCode = br.ReadInt32();
                if (hashCode == -1) obj.Item = null;
            else if(hashCode == -2)
            {
                var id = br.ReadInt64();
                // A zero id, or one missing from ClassCreator.StaticObjects, leaves the field null
                // without an error; the long has already been consumed, so the stream stays
                // aligned.
                if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    obj.Item = (clItemType)ClassCreator.StaticObjects[id];
                else
                    obj.Item = null;
            }
            else
                if (br.ContainReadObject(hashCode))
                    obj.Item = (clItemType)br.GetReadObject(hashCode);
                else
                {
                    // ClassCreator.Create builds an instance from the class name; the as cast
                    // gives null when that instance is not a clItemType.
                    obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (obj.Item != null)
                    {
                        // Registering before reading the body lets a reference back to this same
                        // hash inside the nested data resolve to the object under construction
                        // instead of creating a second one.
                        br.AddToReadObject(hashCode, obj.Item);
                        obj.Item.DeserializeBinVersionSafe(br);
                    }
                }
            };
        // Both keys point to the same delegate; the pair matches the two tag strings
        // SerializeBinVersionSafe writes at the start of the Item block.
        ReadField[Utils.GetHash(5315061910047862500L, 1405742100731796767L)] = reader;
        ReadField[Utils.GetHash("Item", "clItemType")] = reader;

        // Same reference encoding as the Item reader, typed to clItemGroup.
        reader = (GBufferReader br, clLoot obj) =>
            {
                int hashCode;
                hashCode = br.ReadInt32();
                if (hashCode == -1) obj.ItemGroup = null;
            else if(hashCode == -2)
            {
                var id = br.ReadInt64();
                if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    obj.ItemGroup = (clItemGroup)ClassCreator.StaticObjects[id];
                else
                    obj.ItemGroup = null;
            }
            else
                if (br.ContainReadObject(hashCode))
                    obj.ItemGroup = (clItemGroup)br.GetReadObject(hashCode);
                else
                {
                    obj.ItemGroup = ClassCreator.Create(br.ReadString()) as clItemGroup;
                    if (obj.ItemGroup != null)
                    {
                        br.AddToReadObject(hashCode, obj.ItemGroup);
                        obj.ItemGroup.DeserializeBinVersionSafe(br);
                    }
                }
            };
        ReadField[Utils.GetHash(1437825502525489455L, 6719989662309351103L)] = reader;
        ReadField[Utils.GetHash("ItemGroup", "clItemGroup")] = reader;

        // Scalar readers take the value directly, with no marker, and must stay in step with the
        // matching Write call in SerializeBinVersionSafe.
        reader = (GBufferReader br, clLoot obj) =>
            {
                obj.StableDrop = br.ReadBool();
            };
        ReadField[Utils.GetHash(5315061920855195950L, 3L)] = reader;
        ReadField[Utils.GetHash("StableDrop", "bool")] = reader;

        reader = (GBufferReader br, clLoot obj) =>
            {
                obj.UseSkill = br.ReadBool();
            };
        ReadField[Utils.GetHash(5333076322247792848L, 3L)] = reader;
        ReadField[Utils.GetHash("UseSkill", "bool")] = reader;

        // MaxRarity uses the same -1, -2 and hash scheme as Item and ItemGroup.
        reader = (GBufferReader br, clLoot obj) =>
            {
                int hashCode;
                hashCode = br.ReadInt32();
                if (hashCode == -1) obj.MaxRarity = null;
            else if(hashCode == -2)
            {
                var id = br.ReadInt64();
                if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    obj.MaxRarity = (clRarity)ClassCreator.StaticObjects[id];
                else
                    obj.MaxRarity = null;
            }
            else
                if (br.ContainReadObject(hashCode))
                    obj.MaxRarity = (clRarity)br.GetReadObject(hashCode);
                else
                {
                    obj.MaxRarity = ClassCreator.Create(br.ReadString()) as clRarity;
                    if (obj.MaxRarity != null)
                    {
                        br.AddToReadObject(hashCode, obj.MaxRarity);
                        obj.MaxRarity.DeserializeBinVersionSafe(br);
                    }
                }
            };
        ReadField[Utils.GetHash(4608362156004969039L, 8611596524963923615L)] = reader;
        ReadField[Utils.GetHash("MaxRarity", "clRarity")] = reader;

        // Possibility, MinQuantity, MaxQuantity and GoodQuality each read one Int32 written by the
        // matching block of SerializeBinVersionSafe.
        reader = (GBufferReader br, clLoot obj) =>
            {
                obj.Possibility = br.ReadInt32();
            };
        ReadField[Utils.GetHash(3423550066623912111L, 1L)] = reader;
        ReadField[Utils.GetHash("Possibility", "int")] = reader;

        reader = (GBufferReader br, clLoot obj) =>
            {
                obj.MinQuantity = br.ReadInt32();
            };
        ReadField[Utils.GetHash(6774228201027169087L, 1L)] = reader;
        ReadField[Utils.GetHash("MinQuantity", "int")] = reader;

        reader = (GBufferReader br, clLoot obj) =>
            {
                obj.MaxQuantity = br.ReadInt32();
            };
        ReadField[Utils.GetHash(1135721456202446554L, 1L)] = reader;
        ReadField[Utils.GetHash("MaxQuantity", "int")] = reader;

        reader = (GBufferReader br, clLoot obj) =>
            {
                obj.GoodQuality = br.ReadInt32();
            };
        ReadField[Utils.GetHash(559260715561949540L, 1L)] = reader;
        ReadField[Utils.GetHash("GoodQuality", "int")] = reader;
    }

    /// <summary>
    /// Signature for the per-field readers; the instance is passed in explicitly because the table
    /// is static and shared by all objects.
    /// </summary>
    private delegate void DReadclLootField(GBufferReader br, clLoot obj);

    /**
    Поле создано, для хранения информации об объекте клонирования исходного объекта
    с этим полем можно проверять был ли объект изменен, в отличии от исходного объекта, так и сравнивать объект и его клона
    **/
    public clLoot PrototypeObject = null;
    
    /*Параметр типа clItemType*/
    public clItemType Item=null;

    /*параметр типа clItemGroup*/
    public clItemGroup ItemGroup=null;

    /*параметр типа Bool*/
    public bool StableDrop=false;

    /*параметр типа Bool*/
    public bool UseSkill=false;

    /*параметр типа clRarity*/
    public clRarity MaxRarity=null;

    /*параметр типа Int*/
    public int Possibility=0;

    /*параметр типа Int*/
    public int MinQuantity=1;

    /*параметр типа Int*/
    public int MaxQuantity=1;

    /*параметр типа Int*/
    public int GoodQuality=100;

    /*Конструктор класса*/
    public clLoot()
    {
        // Each instance takes a fresh hash at creation; HashID and GetHashCode return it, so two
        // entries with identical fields still count as different objects.
        hashID = ClassCreator.NewHash;
        if (OnObjectCreated != null) OnObjectCreated(this);
    }

    /// <summary>
    /// Builds one item from Item alone, passing the value of DM.Random(MinQuantity, MaxQuantity) as
    /// the quantity; ItemGroup and MaxRarity play no part here, unlike in GetItems.
    /// </summary>
    public clItem GetItem()
    {
        return GenerateLootItem(Item, DM.Random(MinQuantity, MaxQuantity));
    }

    public void GetLootQuantity()
    {
    }

    /// <summary>
    /// Item takes precedence: when it is set, the group branch never runs. With neither Item nor
    /// ItemGroup set the method returns null, while the group branch can return an empty list, so
    /// callers must handle both.
    /// </summary>
    public List<clItem> GetItems(int Difficulty = 99)
    {
        List<clItem> list = new List<clItem>();

        // The quantity is taken once and then used either as a stack size or as the number of
        // separate items, depending on the branch below.
        var realLootQty = DM.Random(MinQuantity, MaxQuantity);

        if (Item != null)
        {
            // Items with durability are produced one per unit so each gets its own durability
            // check; other types become a single stack. Example: a quantity of 3 with Durability
            // 40 gives three items of quantity 1, while Durability 0 gives one item of quantity 3.
            if (Item.Durability > 0)
            {
                for (var i = 0; i < realLootQty; i++)
                {
                    list.Add(GenerateLootItem(Item)); 
                }
            }
            else
            {
                // The whole quantity goes into one stack through GenerateLootItem's quantity
                // argument.
                list.Add(GenerateLootItem(Item, realLootQty));
            }

            return list;
        }
        else
        if (ItemGroup != null)
        {
            // Candidate list for DM.Roll, each entry weighted by its item type's rarity
            // Possibility.
            List<clRollObj> RollList = new List<clRollObj>();

            var rarityNumber = 0;

            // An explicit MaxRarity sets the rarity cap directly, and the Difficulty argument is
            // then ignored.
            if (MaxRarity != null)
            {
                rarityNumber = MaxRarity.Number;
            }
            else
            {
                // Picks the highest Number among rarities whose MinLootDifficulty does not exceed
                // Difficulty. Example: rarities numbered 1, 2 and 3 with MinLootDifficulty 0, 50
                // and 120 give a cap of 2 for the default Difficulty of 99; if none qualifies, the
                // cap stays 0.
                foreach (clRarity r in Dictionary.Rarity)
                {
                    if (r.MinLootDifficulty <= Difficulty && r.Number > rarityNumber) rarityNumber = r.Number;
                }
            }

            foreach (clItemType key in GameData.Items)
            {
                // A type qualifies only when its Groups contain ItemGroup and its rarity Number is
                // at or below the cap; with a cap of 2, types of rarity 1 and 2 enter the list and
                // rarity 3 does not.
                if (key.Groups.Contains(ItemGroup) && key.Rarity.Number <= rarityNumber)
                    RollList.Add(new clRollObj { Object = key, Possibility = key.Rarity.Possibility });
            }

            // Each unit of the quantity is a separate roll, so one group entry can yield several
            // different item types.
            while (realLootQty > 0)
            {
                var it = DM.Roll(RollList, false) as clItemType;
                // A null result, or one that is not a clItemType, ends generation early and
                // returns the items gathered so far.
                if (it == null) return list;

                // Group items always go through GenerateLootItem with quantity 1, whatever their
                // durability.
                list.Add(GenerateLootItem(it));
                realLootQty--;
            }
            return list;
        }
        else
            return null;
    }

    /// <summary>
    /// Creates the item through ItemLogic.CreateItem, then sets its durability from the type; only
    /// types with positive durability can end up below that full value.
    /// </summary>
    private clItem GenerateLootItem(clItemType itemType, int quantity = 1)
    {
        var item = ItemLogic.CreateItem(itemType, quantity);
        item.Durability = itemType.Durability;
        if (itemType.Durability > 0)
        {
            // GoodQuality is the threshold: the reduction applies only when DM.RandomIn(100)
            // returns a value above it, so a higher GoodQuality leaves more items at full
            // durability.
            if (DM.RandomIn(100) > GoodQuality)
            {
                // Integer arithmetic keeps seventy percent of the type's durability and adds
                // DM.RandomOut of the remaining thirty percent. Example: Durability 50 gives 35 +
                // DM.RandomOut(15); Durability 7 gives 4 + DM.RandomOut(2), since 49/10 and 21/10
                // truncate.
                item.Durability = (itemType.Durability * 7/ 10) + DM.RandomOut(itemType.Durability * 3 / 10);
            }
        }
        return item;
    }

    #region ILoadSave members
    /// <summary>
    /// None of the serializers in this class write or read this name, and neither CopyFrom nor the
    /// copy constructor copies it.
    /// </summary>
    public string EditorObjectName { set; get; }

    /// <summary>
    /// Exposes clLoot_ObjectID under the shared property name; in this class the same property on
    /// Item, ItemGroup and MaxRarity decides whether SerializeBin writes a -2 static id instead of
    /// a nested body.
    /// </summary>
    public long Static_ObjectID { get { return clLoot_ObjectID; } }

    /// <summary>
    /// Both bodies are empty here, so calling them leaves the list unchanged.
    /// </summary>
    public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }

    #endregion

    #region Properties

    #endregion

    #region Inner Data

    ///<Summary>
    ///Поле добавлено для распределения памяти. Не для хранения!
    ///Время жизни поля ограничено временем обработки одной порции информации!
    ///</Summary>
    private int hashID=0;
    
    /// <summary>
    /// Identity for hashing is the generated HashID, not the field values; Save and SaveStr also
    /// write it, as an unsigned number, as this object's record hash.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    /// <summary>
    /// Assigns a hash lazily when hashID is still 0, which is the case for objects made by the copy
    /// constructor; Interlocked.Exchange makes the store itself atomic.
    /// </summary>
    public int HashID {
       get {
            if (hashID == 0)
            Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
            return hashID;
       }
    }
    #endregion
    #region Methods

    ~clLoot()
    {
        //Видимо, деструкторы не нужны, т.к. нет ресурсов для уничтожения
    }

    /// <summary>
    /// Shallow copy onto an existing instance: Item, ItemGroup and MaxRarity are shared, not
    /// cloned. A null source changes nothing, and hashID, PrototypeObject, clLoot_ObjectID and
    /// EditorObjectName keep their current values.
    /// </summary>
    public void CopyFrom(clLoot obj)
    {
        if (obj == null) return;
        Item = obj.Item;
        ItemGroup = obj.ItemGroup;
        StableDrop = obj.StableDrop;
        UseSkill = obj.UseSkill;
        MaxRarity = obj.MaxRarity;
        Possibility = obj.Possibility;
        MinQuantity = obj.MinQuantity;
        MaxQuantity = obj.MaxQuantity;
        GoodQuality = obj.GoodQuality;
    }

    /*Конструктор копирования(клонирования) */
    public clLoot(clLoot obj)
    {
        // With a null source, the new object keeps the field defaults. This constructor does not
        // set hashID, so HashID assigns one on first use, and it does not raise OnObjectCreated.
        if (obj == null) return;
        // Whether or not the referenced object is registered in ClassCreator.StaticObjects, the
        // clone ends up sharing the same instance; the same holds for ItemGroup and MaxRarity
        // below.
        if (obj.Item != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
            {
                this.Item = obj.Item;
            }
            else
            {
                this.Item = obj.Item;  
            };
        } else this.Item=null;
        if (obj.ItemGroup != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.ItemGroup.Static_ObjectID))
            {
                this.ItemGroup = obj.ItemGroup;
            }
            else
            {
                this.ItemGroup = obj.ItemGroup;  
            };
        } else this.ItemGroup=null;
        this.StableDrop=obj.StableDrop;
        this.UseSkill=obj.UseSkill;
        if (obj.MaxRarity != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.MaxRarity.Static_ObjectID))
            {
                this.MaxRarity = obj.MaxRarity;
            }
            else
            {
                this.MaxRarity = obj.MaxRarity;  
            };
        } else this.MaxRarity=null;
        this.Possibility=obj.Possibility;
        this.MinQuantity=obj.MinQuantity;
        this.MaxQuantity=obj.MaxQuantity;
        this.GoodQuality=obj.GoodQuality;
    }

    
    public void Clear()
    {
        // Clear drops the references rather than resetting the referenced objects, which may be
        // shared with other entries or be static objects.
        this.Item = null;
        this.ItemGroup = null;
        this.StableDrop = false;
        this.UseSkill = false;
        this.MaxRarity = null;
        this.Possibility = 0;
        // After Clear, the quantities and GoodQuality are 0, not the constructor defaults of 1, 1
        // and 100; with GoodQuality 0, any DM.RandomIn(100) result above 0 lowers a generated
        // item's durability.
        this.MinQuantity = 0;
        this.MaxQuantity = 0;
        this.GoodQuality = 0;
    }

    /// <summary>
    /// Goes through the copy constructor, so the clone shares the referenced objects and gets its
    /// own HashID lazily.
    /// </summary>
    public clLoot Clone()
    {
        return new clLoot(this);
    }

    #region Serilize binary methods

    /// <summary>
    /// Сохранение объекта(вложенные объекты так же будут сохранены) в указанный файл.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void SerializeToBinFile(string fileName)
    {
        // Writes the uncompressed output of SerializeBin; DeserializeFromBinFile reads it back.
        File.WriteAllBytes(fileName, SerializeBin());
    }
        
    /// <summary>
    /// Сохранение объекта(вложенные объекты так же будут сохранены) в указанный файл.
    /// В сжатом виде.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void SerializeToBinFileZip(string fileName)
    {
        // Compressed with Utils.CompressData; DeserializeFromBinFileZip reverses it with
        // Utils.DecompressData.
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// Сериализация объекта(класса) в виде массива байтов.
    /// </summary>
    public byte[] SerializeBin()
    {
        // A new writer per call means its saved-object table starts empty, so a shared nested
        // object is written in full once within this buffer and as a bare hash afterwards.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);

            return bw.ToArray();
        }
    }
        
    /// <summary>
    /// Сериализация объекта(класса) в виде массива байтов.
    /// Массив будет сжат.
    /// </summary>
    public byte[] SerializeBinZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);

            return Utils.CompressData(bw.ToArray());
        }
    }

    /// <summary>
    /// Сериализация объекта при помощи GBufferWriter.
    /// </summary>
    /// <param name="bw">Буффер для записи.</param>
    public void SerializeBin(GBufferWriter bw)
    {
        // The class name comes first. The byte[] overloads of DeserializeBin skip it, just as this
        // class's own readers read a class name before each nested body and pass it to
        // ClassCreator.Create.
        bw.Write((string)"clLoot");
        // Reference encoding shared with DeserializeBin: -1 for null, -2 plus a long static id for
        // registered objects, otherwise the object's HashID, followed on its first appearance in
        // this writer by the full nested body.
        if (Item == null) bw.Write((int)-1);
        else
        if (Item.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write((long)Item.Static_ObjectID);
        }
        else
        {
            // Only the first occurrence of a hash in this writer carries the body; DeserializeBin
            // depends on having registered that hash already when it later meets it alone.
            int hashCode = Item.HashID;
            bw.Write((int)hashCode);
            if(!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                Item.SerializeBin(bw);
            }
        }
        if (ItemGroup == null) bw.Write((int)-1);
        else
        if (ItemGroup.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write((long)ItemGroup.Static_ObjectID);
        }
        else
        {
            int hashCode = ItemGroup.HashID;
            bw.Write((int)hashCode);
            if(!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                ItemGroup.SerializeBin(bw);
            }
        }
        // Scalars are written with no tags, so their order here is the only thing DeserializeBin
        // has to go on.
        bw.Write((bool)StableDrop);
        bw.Write((bool)UseSkill);
        if (MaxRarity == null) bw.Write((int)-1);
        else
        if (MaxRarity.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write((long)MaxRarity.Static_ObjectID);
        }
        else
        {
            int hashCode = MaxRarity.HashID;
            bw.Write((int)hashCode);
            if(!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                MaxRarity.SerializeBin(bw);
            }
        }
        // The four ints close the record; any change in their order or count must be mirrored in
        // DeserializeBin.
        bw.Write((int)Possibility);
        bw.Write((int)MinQuantity);
        bw.Write((int)MaxQuantity);
        bw.Write((int)GoodQuality);
    }

    #endregion
    #region Serialize version Safe methods

    /// <summary>
    /// Сохранение объекта(вложенные объекты так же будут сохранены) в указанный файл.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
        // Writes the tagged form from SerializeBinVersionSafe; DeserializeFromBinFileVersionSafe
        // reads it back.
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    /// <summary>
    /// Сохранение объекта(вложенные объекты так же будут сохранены) в указанный файл.
    /// В сжатом виде.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

    /// <summary>
    /// Сериализация объекта(класса) в виде массива байтов.
    /// </summary>
    public byte[] SerializeBinVersionSafe()
    {
        // Same fresh-writer rule as SerializeBin: nested objects are written once per buffer, not
        // across separate calls.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);

            return bw.ToArray();
        }
    }

    /// <summary>
    /// Сериализация объекта(класса) в виде массива байтов.
    /// Массив будет сжат.
    /// </summary>
    public byte[] SerializeBinVersionSafeZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);

            return Utils.CompressData(bw.ToArray());
        }
    }

    /// <summary>
    /// Сериализация объекта при помощи GBufferWriter.
    /// </summary>
    /// <param name="bw">Буффер для записи.</param>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
        // The class name is followed by the number of field blocks; DeserializeBinVersionSafe
        // loops exactly that many times, so this 9 must equal the number of blocks written below.
        bw.Write((string)"clLoot");
        bw.Write((int)9);
        // Each block begins with two tag strings, a hash from a numeric pair and a hash from the
        // field and type names; the reader looks up the first in ReadField and falls back to the
        // second.
        bw.Write(Utils.GetHash(5315061910047862500L, 1405742100731796767L));
bw.Write(Utils.GetHash("Item", "clItemType"));
{
    // A placeholder int goes where the block's end offset will be; once the value is written, the
    // writer seeks back and overwrites it with the position just past the value.
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
if (Item == null) bw.Write((int)-1);
        else
        if (Item.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write((long)Item.Static_ObjectID);
        }
        else
        {
            int hashCode = Item.HashID;
            bw.Write((int)hashCode);
            if(!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                // Nested objects are written here in their version-safe form, matching the
                // DeserializeBinVersionSafe call in the ReadField delegate.
                Item.SerializeBinVersionSafe(bw);
            }
        }
    // index_end is the position after the value; storing it lets a reader with no delegate for
    // this field set Position straight to the next block.
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    // Returning to index_end is required, or the next block would overwrite this field's value.
    bw.Position = index_end;
}
        // Same block layout as Item: two tags, an end-offset placeholder, the reference value,
        // then the patched offset.
        bw.Write(Utils.GetHash(1437825502525489455L, 6719989662309351103L));
bw.Write(Utils.GetHash("ItemGroup", "clItemGroup"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
if (ItemGroup == null) bw.Write((int)-1);
        else
        if (ItemGroup.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write((long)ItemGroup.Static_ObjectID);
        }
        else
        {
            int hashCode = ItemGroup.HashID;
            bw.Write((int)hashCode);
            if(!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                ItemGroup.SerializeBinVersionSafe(bw);
            }
        }
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        // Scalar blocks follow the same layout; only the value write differs.
        bw.Write(Utils.GetHash(5315061920855195950L, 3L));
bw.Write(Utils.GetHash("StableDrop", "bool"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
bw.Write((bool)StableDrop);
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        bw.Write(Utils.GetHash(5333076322247792848L, 3L));
bw.Write(Utils.GetHash("UseSkill", "bool"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
bw.Write((bool)UseSkill);
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        bw.Write(Utils.GetHash(4608362156004969039L, 8611596524963923615L));
bw.Write(Utils.GetHash("MaxRarity", "clRarity"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
if (MaxRarity == null) bw.Write((int)-1);
        else
        if (MaxRarity.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write((long)MaxRarity.Static_ObjectID);
        }
        else
        {
            int hashCode = MaxRarity.HashID;
            bw.Write((int)hashCode);
            if(!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                MaxRarity.SerializeBinVersionSafe(bw);
            }
        }
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        bw.Write(Utils.GetHash(3423550066623912111L, 1L));
bw.Write(Utils.GetHash("Possibility", "int"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
bw.Write((int)Possibility);
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        bw.Write(Utils.GetHash(6774228201027169087L, 1L));
bw.Write(Utils.GetHash("MinQuantity", "int"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
bw.Write((int)MinQuantity);
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        bw.Write(Utils.GetHash(1135721456202446554L, 1L));
bw.Write(Utils.GetHash("MaxQuantity", "int"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
bw.Write((int)MaxQuantity);
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
        bw.Write(Utils.GetHash(559260715561949540L, 1L));
bw.Write(Utils.GetHash("GoodQuality", "int"));
{
    var index_begin = bw.Position;
    bw.Write((int)index_begin);
bw.Write((int)GoodQuality);
    var index_end = bw.Position;
    bw.Position = index_begin;
    bw.Write((int)index_end);
    bw.Position = index_end;
}
    }
    #endregion
    #region Deserialize binary methods

    /// <summary>
    /// Десериализация объекта из указанного файла.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void DeserializeFromBinFile(string fileName)
    {
        // A missing file is silently ignored and leaves the object as it was.
        if (File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }

    /// <summary>
    /// Десериализация объекта из указанного файла.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void DeserializeFromBinFileZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            // Decompresses before parsing, matching SerializeToBinFileZip.
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

    /// <summary>
    /// Десериализация объекта(класса) из массива байт.
    /// </summary>
    /// <param name="data">Массив байтов.</param>
    public void DeserializeBin(byte[] data)
    {
        using (GBufferReader bw = new GBufferReader(data, 0))
        {
            // Skips the class name that SerializeBin writes first.
            bw.ReadString();
            DeserializeBin(bw);
        }
    }
        
    /// <summary>
    /// Десериализация объекта(класса) из массива байт.
    /// Принимается сжатый массив байтов.
    /// </summary>
    /// <param name="data">Массив байтов.</param>
    public void DeserializeBinZip(byte[] data)
    {
        byte[] uncompress = Utils.DecompressData(data);
        using (GBufferReader bw = new GBufferReader(uncompress, 0))
        {
            bw.ReadString();
            DeserializeBin(bw);
        }
    }

    /// <summary>
    /// Десериализация объекта при помощи GBufferReader.
    /// </summary>
    /// <param name="br">Буфер чтения.</param>
    public void DeserializeBin(GBufferReader br)
    {
        // The sequence of reads must mirror SerializeBin exactly.
        int hashCode;
        hashCode = br.ReadInt32();
        if (hashCode == -1) this.Item = null;
        else
        if(hashCode == -2)
        {
            // A -2 marker is followed by a static id; an unknown or zero id yields null without
            // logging, and reading continues with the next field.
            var id = br.ReadInt64();
            if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                this.Item = (clItemType)ClassCreator.StaticObjects[id];
            else
                this.Item = null;
        }
        else
        if (br.ContainReadObject(hashCode))
            this.Item = (clItemType)br.GetReadObject(hashCode);
        else
        {
            // A hash not seen before is followed by the class name and the nested body; the object
            // is created from that name.
            this.Item = ClassCreator.Create(br.ReadString()) as clItemType;
            if (this.Item != null)
            {
                // Registered before its body is read, so a repeated hash inside the body resolves
                // to this same instance.
                br.AddToReadObject(hashCode, this.Item);
                this.Item.DeserializeBin(br);
            }
        }
        hashCode = br.ReadInt32();
        if (hashCode == -1) this.ItemGroup = null;
        else
        if(hashCode == -2)
        {
            var id = br.ReadInt64();
            if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                this.ItemGroup = (clItemGroup)ClassCreator.StaticObjects[id];
            else
                this.ItemGroup = null;
        }
        else
        if (br.ContainReadObject(hashCode))
            this.ItemGroup = (clItemGroup)br.GetReadObject(hashCode);
        else
        {
            this.ItemGroup = ClassCreator.Create(br.ReadString()) as clItemGroup;
            if (this.ItemGroup != null)
            {
                br.AddToReadObject(hashCode, this.ItemGroup);
                this.ItemGroup.DeserializeBin(br);
            }
        }
        // Scalars are read at exactly the positions SerializeBin wrote them, with no markers to
        // recover from a shift.
        this.StableDrop = br.ReadBool();
        this.UseSkill = br.ReadBool();
        hashCode = br.ReadInt32();
        if (hashCode == -1) this.MaxRarity = null;
        else
        if(hashCode == -2)
        {
            var id = br.ReadInt64();
            if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                this.MaxRarity = (clRarity)ClassCreator.StaticObjects[id];
            else
                this.MaxRarity = null;
        }
        else
        if (br.ContainReadObject(hashCode))
            this.MaxRarity = (clRarity)br.GetReadObject(hashCode);
        else
        {
            this.MaxRarity = ClassCreator.Create(br.ReadString()) as clRarity;
            if (this.MaxRarity != null)
            {
                br.AddToReadObject(hashCode, this.MaxRarity);
                this.MaxRarity.DeserializeBin(br);
            }
        }
        this.Possibility = br.ReadInt32();
        this.MinQuantity = br.ReadInt32();
        this.MaxQuantity = br.ReadInt32();
        this.GoodQuality = br.ReadInt32();
    }

    /// <summary>
    /// Десериализация объекта(класса) из массива байт.
    /// </summary>
    /// <param name="data">Массив байтов.</param>
    public static clLoot DeserializeObject(byte[] data)
    {
        // Builds a new instance from bytes produced by SerializeBin, after skipping the leading
        // class name.
        using (GBufferReader br = new GBufferReader(data, 0))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }
        
    /// <summary>
    /// Десериализация объекта при помощи GBufferReader.
    /// </summary>
    /// <param name="br">Буфер чтения.</param>
    public static clLoot DeserializeObject(GBufferReader br)
    {
        // Starting from new clLoot() gives a fresh HashID and raises OnObjectCreated before the
        // fields are filled in.
        var result = new clLoot();
        result.DeserializeBin(br);
        return result;
    }
    #endregion
    #region Deserialize version safe methods
    /// <summary>
    /// Десериализация объекта при помощи GBufferReader.
    /// </summary>
    /// <param name="br">Буфер чтения.</param>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
        // Expects the reader to be positioned after the class name, as the byte[] overload
        // arranges; the field count comes first, then that many tagged blocks.
        bool result = true;
        try
        {
            var count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception e)
        {
            // Any exception stops reading, is logged through Error.AddError and makes the result
            // false; fields already read keep their new values and the rest keep their old ones.
            result = false;
            Error.AddError(e.Message, "");
        }

        return result;
    }

    /// <summary>
    /// Десериализация поля объекта.
    /// </summary>
    /// <param name="br">Буфер чтения.</param>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        // Block header as written by SerializeBinVersionSafe: the id tag, the name tag, then the
        // end offset of the block.
        var hash = br.ReadString();
        var name = br.ReadString();
        var nextfield = br.ReadInt32();
        // Lookup order is the id tag, then the name tag, then skipping by the stored offset. The
        // offset is used only in the last case, so every known reader must consume its value
        // exactly.
        if (ReadField.ContainsKey(hash))
            ReadField[hash](br, this);
        else
        {
            // This message is logged even when the name-tag lookup then succeeds.
            Error.AddError("DeserializeBinVersionSafe: HashID clLoot." + name + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(name))
                ReadField[name](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clLoot." + name + " not found. Goto next field.", "");
                // An unknown field is skipped whole by jumping to its stored offset, so the blocks
                // after it still load.
                br.Position = nextfield;
            }
        }
    }

    /// <summary>
    /// Десериализация объекта из указанного файла.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

    /// <summary>
    /// Десериализация объекта из указанного файла.
    /// </summary>
    /// <param name="fileName">Имя файла.</param>
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }

    /// <summary>
    /// Десериализация объекта(класса) из массива байт.
    /// </summary>
    /// <param name="data">Массив байтов.</param>
    public void DeserializeBinVersionSafe(byte[] data)
    {
        // The success flag from the GBufferReader overload is not passed on by this wrapper;
        // failures show only through Error.AddError.
        using (GBufferReader bw = new GBufferReader(data, 0))
        {
            bw.ReadString();
            DeserializeBinVersionSafe(bw);
        }
    }
        
    /// <summary>
    /// Десериализация объекта(класса) из массива байт.
    /// Принимается сжатый массив байтов.
    /// </summary>
    /// <param name="data">Массив байтов.</param>
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
        byte[] uncompress = Utils.DecompressData(data);
        using (GBufferReader bw = new GBufferReader(uncompress, 0))
        {
            bw.ReadString();
            DeserializeBinVersionSafe(bw);
        }
    }

    /// <summary>
    /// Десериализация объекта(класса) из массива байт.
    /// </summary>
    /// <param name="data">Массив байтов.</param>
    public static clLoot DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data, 0))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
        
    /// <summary>
    /// Десериализация объекта при помощи GBufferReader.
    /// </summary>
    /// <param name="br">Буфер чтения.</param>
    public static clLoot DeserializeObjectVersionSafe(GBufferReader br)
    {
        // Fields missing from the stream keep the constructor defaults, such as MinQuantity 1 and
        // GoodQuality 100.
        var result = new clLoot();
        result.DeserializeBinVersionSafe(br);
        return result;
    }
    #endregion
    #region Serialize / Deserialize CSV

        /// <summary>
        /// Adds to the progress total the number of records Save will write for this object: one
        /// for the opening record, one for the closing record, plus one per field Save emits. Each
        /// condition mirrors Save, so a change to one needs the same change in the other.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Item != null)
            {
                // A static reference counts as one record; a nested object seen for the first time
                // is counted recursively, and a repeat counts as one hash-reference record.
                // pc.ObjSet keeps a shared object from being counted twice.
                if(Item.clItemType_ObjectID != 0)
            {
                pc.IncMax(1);
            }else
                {
                    if (!pc.ObjSet.Contains(Item.GetHashCode()))
                    {
                        pc.ObjSet.Add(Item.GetHashCode());
                        Item.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            };
            if (ItemGroup != null)
            {
                if(ItemGroup.clItemGroup_ObjectID != 0)
            {
                pc.IncMax(1);
            }else
                {
                    if (!pc.ObjSet.Contains(ItemGroup.GetHashCode()))
                    {
                        pc.ObjSet.Add(ItemGroup.GetHashCode());
                        ItemGroup.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            };
            // False and zero fields are not written by Save, so they are not counted either.
            if (StableDrop)
                pc.IncMax(1);
            if (UseSkill)
                pc.IncMax(1);
            if (MaxRarity != null)
            {
                if(MaxRarity.clRarity_ObjectID != 0)
            {
                pc.IncMax(1);
            }else
                {
                    if (!pc.ObjSet.Contains(MaxRarity.GetHashCode()))
                    {
                        pc.ObjSet.Add(MaxRarity.GetHashCode());
                        MaxRarity.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            };
            if (Possibility != 0)
                pc.IncMax(1);
            if (MinQuantity != 0)
                pc.IncMax(1);
            if (MaxQuantity != 0)
                pc.IncMax(1);
            if (GoodQuality != 0)
                pc.IncMax(1);
            pc.MaxValue++;
        }

        /// <summary>
        /// Computes the progress total before writing so the ProgressCalc has its maximum in place;
        /// the output is built in memory and written to the file in one step.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            byte[] resData = null;

            using(FileStringSaver fs = new FileStringSaver(prg))
            {
                // Writes this object as the root record, with the class identifier string as its
                // field id and the unsigned form of HashID as its hash.
                Save(fs, "clLoot", "7642E4A590E88E28", ((uint)GetHashCode()).ToString());
                resData = (byte[])fs.ToArray();
            }

            File.WriteAllBytes(fileName, resData);
        }

        /// <summary>
        /// Сериализация в виде csv формата(запись идет построчно с символами переноса строки).
        /// <param name="fileName">Имя файла, в который будет занесен результат сериализации.</param>
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            // Here the saver is built with the file name instead of the bytes being copied out
            // afterwards.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clLoot", "7642E4A590E88E28", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Сериализация объекта(класса) в формат CSV.
        /// </summary>
        /// <param name="fs">Поток записи.</param>
        /// <param name="objName">Имя объекта(класса).</param>
        /// <param name="objID">Строковый идентификатор объекта(класса), обычно создается по слⁿеду. Пример в классе: 7642E4A590E88E28</param>
        /// <param name="objHash">Строковый идентификатор объекта в формате UInt32</param>
        /// <param name="key">Значение ключа объекта, может отсутствовать.</param>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes an opening record without class information. Each object is an
            // 'O' record, then its fields as 'P' records or nested 'O' blocks, then an 'E' record
            // carrying the same field id.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7642E4A590E88E28", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (Item != null)
            {
                // A static object is written as a single 'P' record with its StaticID; Load
                // resolves it through ClassCreator.StaticObjects.
                if (Item.clItemType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Item", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "49C2E4A5939CAEE4", StaticID = Item.clItemType_ObjectID.ToString() });
                }
                else
                {
                    // The hash goes into fs.ObjSet before the nested Save, so the first occurrence
                    // writes a full nested block and later ones write only a 'P' record whose hash
                    // Load looks up in its object table.
                    if (!fs.ObjSet.Contains(Item.GetHashCode()))
                    {
                        fs.ObjSet.Add(Item.GetHashCode());
                        Item.Save(fs, "Item", "49C2E4A5939CAEE4", ((uint)Item.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Item", Hash = ((uint)Item.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "49C2E4A5939CAEE4" });
                }
            }
            if (ItemGroup != null)
            {
                if (ItemGroup.clItemGroup_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "ItemGroup", ClassID = "5D4232FE6C3EFEBF", FieldType = "Class", FieldID = "13F42EAD3707812F", StaticID = ItemGroup.clItemGroup_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(ItemGroup.GetHashCode()))
                    {
                        fs.ObjSet.Add(ItemGroup.GetHashCode());
                        ItemGroup.Save(fs, "ItemGroup", "13F42EAD3707812F", ((uint)ItemGroup.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "ItemGroup", Hash = ((uint)ItemGroup.GetHashCode()).ToString(), ClassID = "5D4232FE6C3EFEBF", FieldType = "Class", FieldID = "13F42EAD3707812F" });
                }
            }
            // Bools are written only when true and ints only when nonzero. Load leaves unwritten
            // fields untouched, so saving MinQuantity 0 and loading into a new clLoot gives
            // MinQuantity 1.
            if (StableDrop)
                fs.Write(new FSItem('P') { Name = "StableDrop", FieldType = "Bool", FieldID = "49C2E4A817C7812E", Value = StableDrop.ToString() });
            if (UseSkill)
                fs.Write(new FSItem('P') { Name = "UseSkill", FieldType = "Bool", FieldID = "4A02E4A8C3A058D0", Value = UseSkill.ToString() });
            if (MaxRarity != null)
            {
                if (MaxRarity.clRarity_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "MaxRarity", ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "3FF430F6F9078A4F", StaticID = MaxRarity.clRarity_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(MaxRarity.GetHashCode()))
                    {
                        fs.ObjSet.Add(MaxRarity.GetHashCode());
                        MaxRarity.Save(fs, "MaxRarity", "3FF430F6F9078A4F", ((uint)MaxRarity.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "MaxRarity", Hash = ((uint)MaxRarity.GetHashCode()).ToString(), ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "3FF430F6F9078A4F" });
                }
            }
            if (Possibility != 0)
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "2F82E4A597E218AF", Value = Possibility.ToString() });
            if (MinQuantity != 0)
                fs.Write(new FSItem('P') { Name = "MinQuantity", FieldType = "Int", FieldID = "5E02E4A84DA86B3F", Value = MinQuantity.ToString() });
            if (MaxQuantity != 0)
                fs.Write(new FSItem('P') { Name = "MaxQuantity", FieldType = "Int", FieldID = "0FC2E4A5A8BC76DA", Value = MaxQuantity.ToString() });
            if (GoodQuality != 0)
                fs.Write(new FSItem('P') { Name = "GoodQuality", FieldType = "Int", FieldID = "07C2E4A85FE69964", Value = GoodQuality.ToString() });

            // The closing record ends this object; Load returns when it meets an 'E' record.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        

        public void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged.
            if (File.Exists(fileName))
            {
                byte[] fc = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(fc, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Загрузка объекта(класса) из формата CSV.
        /// <param name="fileName">Имя файла, в котором лежит сериализованный объект в формате CSV.</param>
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    // The loader is built from the file name; the same missing-file rule as Load
                    // applies.
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads records until end of file or the first 'E' record, which closes this object;
        /// nested objects consume their own closing records inside their Load calls. Records with
        /// an unrecognised FieldID are passed over.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsO = sr.Read();
                if (fsO.Mode == 'E')
                    return;
                switch (fsO.FieldID)
                {
                    case "49C2E4A5939CAEE4":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Class" && fsO.ClassID == "138232FE1FEE1D1F")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "49C2E4A5939CAEE4")
                                        break;

                                // Resolution order: a nonzero StaticID found in
                                // ClassCreator.StaticObjects, then a nonzero hash already in
                                // sr.Objects, then, only for an opening record, a new object
                                // loaded from the nested block.
                                var id = 0L;
                                var hash = 0U;
                                clItemType readData = null;

                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out id);
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                    readData = (clItemType)ClassCreator.StaticObjects[id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        UInt32.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        readData = (clItemType)sr.Objects[hash];
                                    else
                                    {
                                        // A 'P' record that resolves neither way leaves readData
                                        // null, so the field becomes null. A new object is
                                        // registered under its hash before Load, so later hash
                                        // references in the stream reach it.
                                        if (fsItem.Mode != 'P')
                                        {
                                            readData = new clItemType();
                                            if (hash != 0)
                                                sr.Objects[hash] = readData;
                                            readData.Load(sr);
                                        }
                                    }
                                }

                                Item = readData;
                            }
                            else
                            {
                                // When the record's type or class id does not match, records are
                                // discarded until the 'E' record carrying this field id or the end
                                // of the file.
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "49C2E4A5939CAEE4"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "49C2E4A5939CAEE4");
                                }
                            }
                        }
                        break;
                    case "13F42EAD3707812F":
                        {
                            FSItem fsItem = fsO;
                            // Same resolution order as Item, typed to clItemGroup.
                            if (fsO.FieldType == "Class" && fsO.ClassID == "5D4232FE6C3EFEBF")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "13F42EAD3707812F")
                                        break;

                                var id = 0L;
                                var hash = 0U;
                                clItemGroup readData = null;

                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out id);
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                    readData = (clItemGroup)ClassCreator.StaticObjects[id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        UInt32.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        readData = (clItemGroup)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            readData = new clItemGroup();
                                            if (hash != 0)
                                                sr.Objects[hash] = readData;
                                            readData.Load(sr);
                                        }
                                    }
                                }

                                ItemGroup = readData;
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "13F42EAD3707812F"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "13F42EAD3707812F");
                                }
                            }
                        }
                        break;
                    case "49C2E4A817C7812E":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Bool")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "49C2E4A817C7812E")
                                        break;

                                // AsBool converts the record's value; the record is consumed here
                                // and the loop moves on.
                                StableDrop = fsItem.AsBool();
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "49C2E4A817C7812E"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "49C2E4A817C7812E");
                                }
                            }
                        }
                        break;
                    case "4A02E4A8C3A058D0":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Bool")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "4A02E4A8C3A058D0")
                                        break;

                                UseSkill = fsItem.AsBool();
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4A02E4A8C3A058D0"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "4A02E4A8C3A058D0");
                                }
                            }
                        }
                        break;
                    case "3FF430F6F9078A4F":
                        {
                            FSItem fsItem = fsO;
                            // Same resolution order as Item, typed to clRarity.
                            if (fsO.FieldType == "Class" && fsO.ClassID == "77828969CB76869F")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "3FF430F6F9078A4F")
                                        break;

                                var id = 0L;
                                var hash = 0U;
                                clRarity readData = null;

                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out id);
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                    readData = (clRarity)ClassCreator.StaticObjects[id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        UInt32.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        readData = (clRarity)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            readData = new clRarity();
                                            if (hash != 0)
                                                sr.Objects[hash] = readData;
                                            readData.Load(sr);
                                        }
                                    }
                                }

                                MaxRarity = readData;
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "3FF430F6F9078A4F"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "3FF430F6F9078A4F");
                                }
                            }
                        }
                        break;
                    case "2F82E4A597E218AF":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Int")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "2F82E4A597E218AF")
                                        break;

                                // Int fields take the record value through AsInt; a record with
                                // another FieldType is skipped as for the reference fields.
                                Possibility = fsItem.AsInt();
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "2F82E4A597E218AF"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "2F82E4A597E218AF");
                                }
                            }
                        }
                        break;
                    case "5E02E4A84DA86B3F":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Int")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "5E02E4A84DA86B3F")
                                        break;

                                MinQuantity = fsItem.AsInt();
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5E02E4A84DA86B3F"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "5E02E4A84DA86B3F");
                                }
                            }
                        }
                        break;
                    case "0FC2E4A5A8BC76DA":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Int")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "0FC2E4A5A8BC76DA")
                                        break;

                                MaxQuantity = fsItem.AsInt();
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "0FC2E4A5A8BC76DA"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "0FC2E4A5A8BC76DA");
                                }
                            }
                        }
                        break;
                    case "07C2E4A85FE69964":
                        {
                            FSItem fsItem = fsO;
                            if (fsO.FieldType == "Int")
                            {
                                if (fsItem.Mode == 'E')
                                    if (fsItem.FieldID == "07C2E4A85FE69964")
                                        break;

                                GoodQuality = fsItem.AsInt();
                            }
                            else
                            {
                                if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "07C2E4A85FE69964"))
                                {
                                    do
                                    {
                                        fsItem = sr.Read();
                                        if (sr.EndFile)
                                            break;
                                    }
                                    while (fsItem.Mode != 'E' || fsItem.FieldID != "07C2E4A85FE69964");
                                }
                            }
                        }
                        break;
                }
            }
        }
        #endregion
        #region Serialize / Deserialize mod

        /// <summary>
        /// Parses the mod text, takes its 'clLoot' object and applies it only if it has at least
        /// one field; RootObject.Free runs in the finally block whether or not applying succeeds.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clLoot");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches only the fields named in the mod data; absent ones keep their values. A
        /// reference with ValueID is looked up in ClassCreator.AllStaticObjects, and a zero or
        /// unknown id leaves the field unchanged.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            var hash = 0;
            var objid = 0L;
            ReadItem list = null;
            if (sr.Exists("Item"))
            {
                // A null nested entry leaves Item as it is.
                list = sr.ReadObject("Item");
                if (list != null)
                {
                    if (list.Exists("ValueID"))
                    {
                        objid = list.ReadInt64("ValueID");
                        if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid))
                            Item = (clItemType)ClassCreator.AllStaticObjects[objid];
                    }
                    else
                    {
                            // When no ValueID is present, the existing nested object is updated in
                            // place. This requires the field to be non-null already.
                            Item.LoadMod(list);
                    }
                }
            }
            if (sr.Exists("ItemGroup"))
            {
                list = sr.ReadObject("ItemGroup");
                if (list != null)
                {
                    if (list.Exists("ValueID"))
                    {
                        objid = list.ReadInt64("ValueID");
                        if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid))
                            ItemGroup = (clItemGroup)ClassCreator.AllStaticObjects[objid];
                    }
                    else
                    {
                            ItemGroup.LoadMod(list);
                    }
                }
            }
            // Scalar fields are overwritten only when named in the mod data.
            if (sr.Exists("StableDrop"))
            {
                StableDrop = sr.ReadBoolean("StableDrop");
            }
            if (sr.Exists("UseSkill"))
            {
                UseSkill = sr.ReadBoolean("UseSkill");
            }
            if (sr.Exists("MaxRarity"))
            {
                list = sr.ReadObject("MaxRarity");
                if (list != null)
                {
                    if (list.Exists("ValueID"))
                    {
                        objid = list.ReadInt64("ValueID");
                        if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid))
                            MaxRarity = (clRarity)ClassCreator.AllStaticObjects[objid];
                    }
                    else
                    {
                            MaxRarity.LoadMod(list);
                    }
                }
            }
            if (sr.Exists("Possibility"))
            {
                Possibility = sr.ReadInt32("Possibility");
            }
            if (sr.Exists("MinQuantity"))
            {
                MinQuantity = sr.ReadInt32("MinQuantity");
            }
            if (sr.Exists("MaxQuantity"))
            {
                MaxQuantity = sr.ReadInt32("MaxQuantity");
            }
            if (sr.Exists("GoodQuality"))
            {
                GoodQuality = sr.ReadInt32("GoodQuality");
            }
        }
        #endregion
        #region Init mod
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but hands the object to InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clLoot");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// Resolves only the reference fields given by ValueID through
        /// ClassCreator.AllStaticObjects; scalar fields and nested updates in the data are ignored,
        /// unlike in LoadMod.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

            var hash = 0;
            var objid = 0L;
            ReadItem list = null;
            if (sr.Exists("Item"))
            {
                list = sr.ReadObject("Item");
                if (list != null)
                {
                    if (list.Exists("ValueID"))
                    {
                        objid = list.ReadInt64("ValueID");
                        if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid))
                        {
                            Item = (clItemType)ClassCreator.AllStaticObjects[objid];
                        }
                    }
                }
            }
            if (sr.Exists("ItemGroup"))
            {
                list = sr.ReadObject("ItemGroup");
                if (list != null)
                {
                    if (list.Exists("ValueID"))
                    {
                        objid = list.ReadInt64("ValueID");
                        if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid))
                        {
                            ItemGroup = (clItemGroup)ClassCreator.AllStaticObjects[objid];
                        }
                    }
                }
            }
            if (sr.Exists("MaxRarity"))
            {
                list = sr.ReadObject("MaxRarity");
                if (list != null)
                {
                    if (list.Exists("ValueID"))
                    {
                        objid = list.ReadInt64("ValueID");
                        if (objid != 0 && ClassCreator.AllStaticObjects.ContainsKey(objid))
                        {
                            MaxRarity = (clRarity)ClassCreator.AllStaticObjects[objid];
                        }
                    }
                }
            }
        }
        #endregion
        #region Serialize / Deserialize XML

        /// <summary>
        /// An empty tag name falls back to 'clLoot'; a new writer per call means its ObjSet starts
        /// empty.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clLoot";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clLoot";
if(sw == null) sw = new GStringWriter();
sw.WriteObject(tag_name);
// Deserialize compares this ClassID and skips reading the fields when it differs.
sw.WriteField("ClassID", 8521624844690296360L);
if (Item != null)
        {
        // A static object is written only as its ObjectID; Deserialize resolves it through
        // ClassCreator.StaticObjects.
        if(Item.clItemType_ObjectID != 0)
        {
            sw.WriteField("Item.ObjectID", Item.clItemType_ObjectID);
        }else
        {
                // The hash is written every time, while the nested body follows only the first
                // time this writer's ObjSet sees that hash, so Deserialize can map later
                // occurrences to the object it has already built.
                sw.WriteField("Item.Hash", Item.GetHashCode());
                if (!sw.ObjSet.Contains(Item.GetHashCode()))
                {
                    Item.Serialize(sw, "Item");
                    sw.ObjSet.Add(Item.GetHashCode());
                }
        }
};
if (ItemGroup != null)
        {
        if(ItemGroup.clItemGroup_ObjectID != 0)
        {
            sw.WriteField("ItemGroup.ObjectID", ItemGroup.clItemGroup_ObjectID);
        }else
        {
                sw.WriteField("ItemGroup.Hash", ItemGroup.GetHashCode());
                if (!sw.ObjSet.Contains(ItemGroup.GetHashCode()))
                {
                    ItemGroup.Serialize(sw, "ItemGroup");
                    sw.ObjSet.Add(ItemGroup.GetHashCode());
                }
        }
};
// Scalar fields are always written here, unlike Save, which omits false and zero values.
sw.WriteField("StableDrop", StableDrop, false);
sw.WriteField("UseSkill", UseSkill, false);
if (MaxRarity != null)
        {
        if(MaxRarity.clRarity_ObjectID != 0)
        {
            sw.WriteField("MaxRarity.ObjectID", MaxRarity.clRarity_ObjectID);
        }else
        {
                sw.WriteField("MaxRarity.Hash", MaxRarity.GetHashCode());
                if (!sw.ObjSet.Contains(MaxRarity.GetHashCode()))
                {
                    MaxRarity.Serialize(sw, "MaxRarity");
                    sw.ObjSet.Add(MaxRarity.GetHashCode());
                }
        }
};
sw.WriteField("Possibility", Possibility);
sw.WriteField("MinQuantity", MinQuantity);
sw.WriteField("MaxQuantity", MaxQuantity);
sw.WriteField("GoodQuality", GoodQuality);
sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Десериализация объекта(класса) из строки.
        /// </summary>
        /// <param name="data">Строка с данными.</param>
        public static clLoot Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the text has no root or no fields under the tag. With a different
            // ClassID it returns a new default clLoot whose fields were never read, for example
            // with MinQuantity 1 and GoodQuality 100.
            if (tag_name == "") tag_name = "clLoot";
            using ( GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clLoot newObj = new clLoot();
                            var classID = ri.ReadInt64("ClassID");
                            if (classID == 8521624844690296360L)
                                newObj.Deserialize(ri, isStatic);
                            return newObj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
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
        /// Десериализация объекта при помощи ReadItem.
        /// </summary>
        /// <param name="sr">Элемент чтения.</param>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
		// References are cleared first, so a field absent from the data ends up null instead of
		// keeping an older value.
		this.Item = null;this.ItemGroup = null;this.MaxRarity = null;
            if (sr != null)
            {
                var hash = 0;
                var objid = 0L;
    // StaticObjectID is honoured only when isStatic is true; a nonzero id not yet in
    // ClassCreator.AllStaticObjects registers this instance, and an id already present keeps its
    // earlier owner.
    if (sr.Exists("StaticObjectID") && isStatic)
    {
        this.clLoot_ObjectID = sr.ReadInt64("StaticObjectID");
        if (this.clLoot_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLoot_ObjectID))
             ClassCreator.AllStaticObjects[this.clLoot_ObjectID] = this;
    }
                // Resolution order: ObjectID through ClassCreator.StaticObjects, then a hash
                // already in sr.StringReader.Objects, then a new object built from the nested
                // element and registered under its hash once it has been read.
                if (sr.Exists("Item.ObjectID"))
                {
                    objid = sr.ReadInt64("Item.ObjectID");
                    if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid))
                        this.Item = (clItemType)ClassCreator.StaticObjects[objid];
                }
                else
                    if (sr.Exists("Item") || sr.Exists("Item.Hash"))
                    {
                        hash = sr.ReadInt32("Item.Hash");
                        if (hash != 0 && sr.StringReader.Exists(hash))
                        {
                            this.Item = (clItemType)sr.StringReader.Objects[hash];
                        }
                        else
                        {
                            this.Item = new clItemType();
                            ReadItem ri = sr.ReadObject("Item");
                            this.Item.Deserialize(ri, isStatic);
                            // A zero hash skips registration, so later references cannot reuse
                            // this object.
                            if (hash != 0)
                                sr.StringReader.Objects[hash] = this.Item;
                        }
                    }
                if (sr.Exists("ItemGroup.ObjectID"))
                {
                    objid = sr.ReadInt64("ItemGroup.ObjectID");
                    if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid))
                        this.ItemGroup = (clItemGroup)ClassCreator.StaticObjects[objid];
                }
                else
                    if (sr.Exists("ItemGroup") || sr.Exists("ItemGroup.Hash"))
                    {
                        hash = sr.ReadInt32("ItemGroup.Hash");
                        if (hash != 0 && sr.StringReader.Exists(hash))
                        {
                            this.ItemGroup = (clItemGroup)sr.StringReader.Objects[hash];
                        }
                        else
                        {
                            this.ItemGroup = new clItemGroup();
                            ReadItem ri = sr.ReadObject("ItemGroup");
                            this.ItemGroup.Deserialize(ri, isStatic);
                            if (hash != 0)
                                sr.StringReader.Objects[hash] = this.ItemGroup;
                        }
                    }
                // Scalars are read by name, so their order in the data does not matter, unlike in
                // DeserializeBin.
                this.StableDrop = sr.ReadBoolean("StableDrop");
                this.UseSkill = sr.ReadBoolean("UseSkill");
                if (sr.Exists("MaxRarity.ObjectID"))
                {
                    objid = sr.ReadInt64("MaxRarity.ObjectID");
                    if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid))
                        this.MaxRarity = (clRarity)ClassCreator.StaticObjects[objid];
                }
                else
                    if (sr.Exists("MaxRarity") || sr.Exists("MaxRarity.Hash"))
                    {
                        hash = sr.ReadInt32("MaxRarity.Hash");
                        if (hash != 0 && sr.StringReader.Exists(hash))
                        {
                            this.MaxRarity = (clRarity)sr.StringReader.Objects[hash];
                        }
                        else
                        {
                            this.MaxRarity = new clRarity();
                            ReadItem ri = sr.ReadObject("MaxRarity");
                            this.MaxRarity.Deserialize(ri, isStatic);
                            if (hash != 0)
                                sr.StringReader.Objects[hash] = this.MaxRarity;
                        }
                    }
                this.Possibility = sr.ReadInt32("Possibility");
                this.MinQuantity = sr.ReadInt32("MinQuantity");
                this.MaxQuantity = sr.ReadInt32("MaxQuantity");
                this.GoodQuality = sr.ReadInt32("GoodQuality");
            }
        }


        #endregion
    #endregion
}
}
