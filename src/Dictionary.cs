/*
 * Holds the static Rarity and Gender lists and moves them in and out of four formats. The first is
 * a plain binary stream. The second is a version-safe binary stream of headed, end-offset-tagged
 * blocks. The third is a stream of open, property and end items written by FileStringSaver and
 * read by FileStringLoader. The fourth is a tagged string tree read and written through
 * GStringReader and GStringWriter. Every format handles Rarity before Gender. Each non-null
 * element is stored as a static-object id resolved through ClassCreator.StaticObjects, or as a
 * per-writer id whose body is written only on first sight, so shared elements read back as one
 * instance. The static constructor fills ReadField, which the version-safe reader uses to dispatch
 * each block.
 */
#pragma warning disable 1648
#pragma warning disable 109
#pragma warning disable 1591

using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

namespace LogicEngine
{
public static partial class Dictionary
{
    ///<summary>
    /// Список объектов
    ///</summary>
    public static List<clRarity> Rarity { get; private set; }
    ///<summary>
    /// Список объектов
    ///</summary>
    public static List<clGender> Gender { get; private set; }
    //-----------------------------------------------------------
    #region Read_Hash
    private delegate void DReadDictionaryField(GBufferReader br);
    /// <summary>
    /// Maps a block key read from a version-safe stream to the reader for that field. The static
    /// constructor stores each reader under two keys, so a block is found by either its
    /// numeric-seed hash or its name-and-type hash.
    /// </summary>
    private static Dictionary<String, DReadDictionaryField> ReadField = new Dictionary<String, DReadDictionaryField>();
    #endregion

    
    /// <summary>
    /// Registers the version-safe readers before any member of the class is used. Each reader
    /// replaces its whole list, and it reads nested elements with DeserializeBinVersionSafe, so
    /// their bodies must be in that same block format.
    /// </summary>
    static Dictionary()
    {
        DReadDictionaryField RF;
        // Stores the Rarity reader under the hash built from two numbers. RF keeps the same
        // delegate so it can be registered again under the name-and-type hash.
        ReadField[Utils.GetHash(1441865918671748418, 8611596524963923615)] = RF = (br) =>
        {  // Rarity
            int clsInd=0;
            int count=0;
            count = br.ReadInt32();
            // -1 is the null-list marker written by both binary serializers. Any other value is
            // taken as the element count, so 0 yields an empty, non-null list.
            if(count==-1)
                Rarity=null;
            else
            {
                Rarity=new List<clRarity>();
                for(int i=0;i<count;i++)
                {
                    // Per-element tag: -1 means null, -2 means a 64-bit static-object id follows,
                    // and any other value is the writer's HashID for that object.
                    clsInd=br.ReadInt32();
                    if(clsInd==-1)
                        Rarity.Add(null);
                    else if(clsInd==-2)
                    {
                        long val_sID=br.ReadInt64();
                        // An id of 0, or one missing from ClassCreator.StaticObjects, gives a null
                        // element rather than an exception.
                        if(val_sID!=0 && ClassCreator.StaticObjects.ContainsKey(val_sID))
                            Rarity.Add((clRarity)ClassCreator.StaticObjects[val_sID]);
                        else
                            Rarity.Add(null);
                    }
                    else
                    if(br.ContainReadObject(clsInd))
                        Rarity.Add((clRarity)br.GetReadObject(clsInd));
                    else
                    {
                        // First sight of this HashID: a type name is read from the stream and
                        // passed to ClassCreator.Create. The as cast yields null when the created
                        // object is not a clRarity, and that null is still added, keeping the
                        // element count in step.
                        clRarity obj=ClassCreator.Create(br.ReadString()) as clRarity;
                        if(obj!=null)
                        {
                            // Registered before its body is read, so a reference back to the same
                            // HashID inside that body resolves to this instance instead of
                            // building a second one.
                            br.AddToReadObject(clsInd, obj);
                            obj.DeserializeBinVersionSafe(br);
                        }
                        Rarity.Add(obj);
                    }
                }
            }
        };
        // Second key for the same delegate, used by DeserializeFieldVersionSafe when the first key
        // is not in the map.
        ReadField[Utils.GetHash("Rarity", "List<clRarity>")] = RF;
        // Gender reader, the same format and steps as the Rarity one but building clGender
        // elements.
        ReadField[Utils.GetHash(5026691461754556269, 8179155949651958877)] = RF = (br) =>
        {  // Gender
            int clsInd=0;
            int count=0;
            count = br.ReadInt32();
            if(count==-1)
                Gender=null;
            else
            {
                Gender=new List<clGender>();
                for(int i=0;i<count;i++)
                {
                    clsInd=br.ReadInt32();
                    if(clsInd==-1)
                        Gender.Add(null);
                    else if(clsInd==-2)
                    {
                        long val_sID=br.ReadInt64();
                        // Static ids resolve against the same registry that Rarity uses, so the
                        // cast to clGender relies on the id belonging to a clGender.
                        if(val_sID!=0 && ClassCreator.StaticObjects.ContainsKey(val_sID))
                            Gender.Add((clGender)ClassCreator.StaticObjects[val_sID]);
                        else
                            Gender.Add(null);
                    }
                    else
                    if(br.ContainReadObject(clsInd))
                        Gender.Add((clGender)br.GetReadObject(clsInd));
                    else
                    {
                        clGender obj=ClassCreator.Create(br.ReadString()) as clGender;
                        if(obj!=null)
                        {
                            br.AddToReadObject(clsInd, obj);
                            obj.DeserializeBinVersionSafe(br);
                        }
                        Gender.Add(obj);
                    }
                }
            }
        };
        // Name-and-type key for the Gender reader.
        ReadField[Utils.GetHash("Gender", "List<clGender>")] = RF;
    }
    //-----------------------------------------------------------
    /// <summary>
    /// путь для чтения файлов
    /// </summary>
    public static string SourcePath
    {
        get 
        {
            // Directory of the running executable's main module with a trailing backslash, for
            // example a module at X\app.exe gives X\. The value is recomputed on every read.
            string res=Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)+"\\";
            // When the text contains "file:\", the first six characters, the length of that
            // prefix, are dropped.
            if(res.IndexOf("file:\\")>-1)
                res=res.Substring(6);
            return res;
        }
    }
    
    ///<summary>
    /// Обьект Basic
    ///</summary>
    public static class Rarity_Obj
    {
        /// <summary>
        /// Named shortcuts to fixed positions 0 to 5. Both getter and setter index the live list,
        /// so Rarity must be non-null and hold at least six entries. Setting one replaces that list
        /// slot.
        /// </summary>
        public static clRarity Basic { get { return Rarity[0]; } set { Rarity[0]=value; } }
        public static clRarity Common { get { return Rarity[1]; } set { Rarity[1]=value; } }
        public static clRarity Uncommon { get { return Rarity[2]; } set { Rarity[2]=value; } }
        public static clRarity Rare { get { return Rarity[3]; } set { Rarity[3]=value; } }
        public static clRarity VeryRare { get { return Rarity[4]; } set { Rarity[4]=value; } }
        ///<summary>
        /// Уникальный
        ///</summary>
        public static clRarity Unique { get { return Rarity[5]; } set { Rarity[5]=value; } }
    }
    ///<summary>
    /// Обьект Any
    ///</summary>
    public static class Gender_Obj
    {
        /// <summary>
        /// Positions 0 to 2 of the live Gender list, so Gender must be non-null and hold at least
        /// three entries.
        /// </summary>
        public static clGender Any { get { return Gender[0]; } set { Gender[0]=value; } }
        public static clGender Male { get { return Gender[1]; } set { Gender[1]=value; } }
        public static clGender Female { get { return Gender[2]; } set { Gender[2]=value; } }
    }
    
    ///<summary>
    /// Сохранение словаря в бинарный файл
    ///</summary>
    public static void SerializeToBinFile(string fileName)
    {
        // Writes the plain binary form, which has no block headers. The file can be read back only
        // by DeserializeBin with the same field order.
        System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }

    ///<summary>
    /// Сериализация словаря в массив байтов
    ///</summary>
    public static byte[] SerializeBin()
    {
        // The writer's contents are taken with ToArray before the using block disposes it.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }

    /// <summary>
    /// Optional hooks, each checked for null before it is invoked. The binary and string-tree paths
    /// fire them; Save, SaveStr, Load and LoadStr fire none.
    /// </summary>
    public static Action OnBeforeSerialize;
    public static Action OnAfterSerialize;
    public static Action OnBeforeDeserialize;
    public static Action OnAfterDeserialize;
    ///<summary>
    /// Сериализация словаря в сериализаторе
    ///</summary>
    public static void SerializeBin(GBufferWriter bw)
    {
        if(OnBeforeSerialize!=null)
            OnBeforeSerialize();
                // j holds the HashID of the element being written and is reused by both list
                // loops.
                int j=0;
      // Rarity
        if(Rarity==null)
            bw.Write(-1);
        else
        {
            // Layout per list: the count, or -1 for a null list, then one entry per element in
            // index order. DeserializeBin reads Gender straight after Rarity with no separator.
            bw.Write(Rarity.Count);
            for(int i=0; i<Rarity.Count; i++)
            {
                // Element encoding: -1 for null. A non-zero Static_ObjectID is written as -2
                // followed by the 64-bit id. Otherwise the int HashID is written, followed by the
                // object's own body only the first time this writer sees that HashID.
                if(Rarity[i]==null)
                    bw.Write(-1);
                else if(Rarity[i].Static_ObjectID!=0)
                {
                    bw.Write(-2);
                    bw.Write(Rarity[i].Static_ObjectID);
                }
                else
                {
                    j=Rarity[i].HashID;
                    bw.Write(j);
                    // The id is marked as saved before the body is written, so a nested reference
                    // back to the same object writes only the id. Example: a list holding one
                    // object at indexes 0 and 3 writes its body after index 0 and only its HashID
                    // at index 3.
                    if(!bw.ContainSavedObject(j))
                    {
                        bw.AddToSaveObject(j);
                        Rarity[i].SerializeBin(bw);
                    }
                }
            }
        }
      // Gender
        if(Gender==null)
            bw.Write(-1);
        else
        {
            // Same encoding for Gender, sharing the writer's saved-object set with Rarity, so an
            // object seen in Rarity would be written here only as its id.
            bw.Write(Gender.Count);
            for(int i=0; i<Gender.Count; i++)
            {
                if(Gender[i]==null)
                    bw.Write(-1);
                else if(Gender[i].Static_ObjectID!=0)
                {
                    bw.Write(-2);
                    bw.Write(Gender[i].Static_ObjectID);
                }
                else
                {
                    j=Gender[i].HashID;
                    bw.Write(j);
                    if(!bw.ContainSavedObject(j))
                    {
                        bw.AddToSaveObject(j);
                        Gender[i].SerializeBin(bw);
                    }
                }
            }
        }
        if(OnAfterSerialize!=null)
            OnAfterSerialize();
    }

    ///<summary>
    /// Сохранение словаря в файл с проверками на совместимость
    ///</summary>
    public static void SerializeToBinFileVersionSafe(string fileName)
    {
        // Writes the block-headed form, which DeserializeFromBinFileVersionSafe reads.
        System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    ///<summary>
    /// Сериализация словаря в массив байтов с проверками на совместимость
    ///</summary>
    public static byte[] SerializeBinVersionSafe()
    {
        using (GBufferWriter bw=new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }

    ///<summary>
    /// Сериализация словаря в сериализаторе с проверками на совместимость
    ///</summary>
    public static void SerializeBinVersionSafe(GBufferWriter bw)
    {
        if(OnBeforeSerialize!=null)
            OnBeforeSerialize();
        // Number of blocks that follow. DeserializeBinVersionSafe reads it and dispatches that
        // many blocks, so it must equal the blocks written below.
        bw.Write(2);
        // Block header: the numeric-seed hash, then the name-and-type hash, then an int slot for
        // the block's end offset. These match the two ReadField keys and the skip target that
        // DeserializeFieldVersionSafe reads.
        bw.Write(Utils.GetHash(1441865918671748418, 8611596524963923615));  // Rarity
        bw.Write(Utils.GetHash("Rarity", "List<clRarity>"));
        // The slot first holds its own offset as a placeholder and is rewritten once the block's
        // end is known.
        int position=bw.Position;
        bw.Write(position);
                int j=0;
      // Rarity
        if(Rarity==null)
            bw.Write(-1);
        else
        {
            bw.Write(Rarity.Count);
            for(int i=0; i<Rarity.Count; i++)
            {
                if(Rarity[i]==null)
                    bw.Write(-1);
                else if(Rarity[i].Static_ObjectID!=0)
                {
                    bw.Write(-2);
                    bw.Write(Rarity[i].Static_ObjectID);
                }
                else
                {
                    j=Rarity[i].HashID;
                    bw.Write(j);
                    if(!bw.ContainSavedObject(j))
                    {
                        bw.AddToSaveObject(j);
                        // Nested elements are written in their version-safe form because the
                        // ReadField readers call DeserializeBinVersionSafe on them.
                        Rarity[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        // Back-patching: seek to the slot, store the absolute end offset, then return to the end.
        // Example: a slot at offset 40 and a block ending at 120 stores 120 at offset 40. A reader
        // that finds neither key sets its position to 120.
        int endPos=bw.Position;
        bw.Position=position;
        bw.Write(endPos);
        bw.Position=endPos;
        bw.Write(Utils.GetHash(5026691461754556269, 8179155949651958877));  // Gender
        bw.Write(Utils.GetHash("Gender", "List<clGender>"));
        // The Gender block repeats the same header, body and back-patch steps.
        position=bw.Position;
        bw.Write(position);
      // Gender
        if(Gender==null)
            bw.Write(-1);
        else
        {
            bw.Write(Gender.Count);
            for(int i=0; i<Gender.Count; i++)
            {
                if(Gender[i]==null)
                    bw.Write(-1);
                else if(Gender[i].Static_ObjectID!=0)
                {
                    bw.Write(-2);
                    bw.Write(Gender[i].Static_ObjectID);
                }
                else
                {
                    j=Gender[i].HashID;
                    bw.Write(j);
                    if(!bw.ContainSavedObject(j))
                    {
                        bw.AddToSaveObject(j);
                        Gender[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        endPos=bw.Position;
        bw.Position=position;
        bw.Write(endPos);
        bw.Position=endPos;
    if(OnAfterSerialize!=null)
        OnAfterSerialize();
    }

    ///<summary>
    /// Десереализация словаря из файла
    ///</summary>
    public static void DeserializeFromBinFile(string fileName)
    {
        // A missing file leaves both lists unchanged and raises nothing.
        if(System.IO.File.Exists(fileName))
        {
            DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }
    }

    ///<summary>
    /// Десереализация словаря из массива байтов
    ///</summary>
    public static void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            DeserializeBin(br);
        }
    }

    ///<summary>
    /// Десереализация словаря из сериализатора
    ///</summary>
    public static void DeserializeBin(GBufferReader br)
    {
            // Reads the headerless layout of SerializeBin: Rarity then Gender. The two methods
            // must agree on field order and encoding.
            if(OnBeforeDeserialize!=null)
                OnBeforeDeserialize();
            int clsInd = 0;
            int count = 0;
      // Rarity
        count = br.ReadInt32();
        if(count == -1)
            Rarity = null;
        else
        {
            Rarity = new List<clRarity>();
            for(int i = 0; i < count; i++)
            {
                clsInd = br.ReadInt32();
                if(clsInd == -1)
                    Rarity.Add(null);
                else if(clsInd == -2)
                {
                    long val_sID = br.ReadInt64();
                    if(val_sID != 0 && ClassCreator.StaticObjects.ContainsKey(val_sID))
                        Rarity.Add((clRarity)ClassCreator.StaticObjects[val_sID]);
                    else
                        Rarity.Add(null);
                }
                else
                if(br.ContainReadObject(clsInd))
                    Rarity.Add((clRarity)br.GetReadObject(clsInd));
                else
                {
                    // Unlike the ReadField readers, this path reads the element body with the
                    // plain DeserializeBin.
                    clRarity obj = ClassCreator.Create(br.ReadString()) as clRarity;
                    if(obj != null)
                    {
                        br.AddToReadObject(clsInd, obj);
                        obj.DeserializeBin(br);
                    }
                    Rarity.Add(obj);
                }
            }
        }
      // Gender
        count = br.ReadInt32();
        if(count == -1)
            Gender = null;
        else
        {
            Gender = new List<clGender>();
            for(int i = 0; i < count; i++)
            {
                clsInd = br.ReadInt32();
                if(clsInd == -1)
                    Gender.Add(null);
                else if(clsInd == -2)
                {
                    long val_sID = br.ReadInt64();
                    if(val_sID != 0 && ClassCreator.StaticObjects.ContainsKey(val_sID))
                        Gender.Add((clGender)ClassCreator.StaticObjects[val_sID]);
                    else
                        Gender.Add(null);
                }
                else
                if(br.ContainReadObject(clsInd))
                    Gender.Add((clGender)br.GetReadObject(clsInd));
                else
                {
                    // Gender elements use the same tags, registry lookups and first-sight creation
                    // as Rarity above.
                    clGender obj = ClassCreator.Create(br.ReadString()) as clGender;
                    if(obj != null)
                    {
                        br.AddToReadObject(clsInd, obj);
                        obj.DeserializeBin(br);
                    }
                    Gender.Add(obj);
                }
            }
        }
            if(OnAfterDeserialize!=null)
                OnAfterDeserialize();
    }

    ///<summary>
    /// Десереализация словаря из сериализатора с проверками на совместимость
    ///</summary>
    public static void DeserializeBinVersionSafe(GBufferReader br)
    {
        // Block count written first by SerializeBinVersionSafe. Each iteration consumes one header
        // and one block body.
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            DeserializeFieldVersionSafe(br);
        }
    }

    ///<summary>
    /// Десереализация блока с проверкой имен и размеров, для обеспечения совместимости
    ///</summary>
    private static void DeserializeFieldVersionSafe(GBufferReader br)
    {
            // The deserialize hooks fire around each block, so a two-block stream fires each of
            // them twice.
            if(OnBeforeDeserialize!=null)
                OnBeforeDeserialize();
        // Header read in the order it was written: the numeric-seed hash, the name-and-type hash,
        // then the absolute offset where the block ends.
        string hash = br.ReadString();
        string name = br.ReadString();
        int size = br.ReadInt32();
        // Lookup tries the first key, then the second. A block matching neither is logged through
        // Error.AddError and skipped by moving to its end offset, so later blocks still load.
        if(ReadField.ContainsKey(hash))
            ReadField[hash](br);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID Dictionary."+name+" not found. Try load by hashName...");
            if(ReadField.ContainsKey(name))
                ReadField[name](br);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName Dictionary."+name+" not found. Goto next field.");
                br.Position = size;
            }
        }
            if(OnAfterDeserialize!=null)
                OnAfterDeserialize();
    }

    ///<summary>
    /// Десереализация словаря из файла  с проверкой имен и размеров, для обеспечения совместимости
    ///</summary>
    public static void DeserializeFromBinFileVersionSafe(string fileName)
    {
        // A missing file leaves both lists unchanged and raises nothing.
        if(System.IO.File.Exists(fileName))
        {
            DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }
    }

    ///<summary>
    /// Десереализация словаря из массива байтов
    ///</summary>
    public static void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            DeserializeBinVersionSafe(br);
        }
    }

    ///<summary>
    /// Расчет размера словаря для отображения загрузки
    /// <param name="pc">собственно счетчик в который идет набивка</param>
    ///</summary>
    private static void CalcMaxSize(ProgressCalc pc)
    {
        // Totals the steps that Save will write, so a progress display has a maximum. It counts
        // one for the outer open item. Each non-null list adds two for its open item and count,
        // and one per null, static or already-seen element. Each first-seen element adds its own
        // count, and the list adds one for its end item. The final increment is the outer end
        // item.
        pc.MaxValue++;
        if(Rarity!=null)
        {
            pc.IncMax(1);
            pc.IncMax(1);
            for(int i=0;i<Rarity.Count;i++)
            {
                if(Rarity[i]!=null)
                {
                    if(Rarity[i].clRarity_ObjectID!=0)
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        // pc.ObjSet tracks GetHashCode values already counted, matching the check
                        // Save makes against fs.ObjSet. A shared element is counted in full once
                        // and as one step afterwards.
                        if(!pc.ObjSet.Contains(Rarity[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Rarity[i].GetHashCode());
                            Rarity[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
                else
                    pc.IncMax(1);
            }
            // Example: six distinct non-static Rarity elements and a null Gender give 1 + 2 + the
            // six element totals + 1 + 1.
            pc.IncMax(1);
        }
        if(Gender!=null)
        {
            pc.IncMax(1);
            pc.IncMax(1);
            for(int i=0;i<Gender.Count;i++)
            {
                if(Gender[i]!=null)
                {
                    if(Gender[i].clGender_ObjectID!=0)
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        if(!pc.ObjSet.Contains(Gender[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Gender[i].GetHashCode());
                            Gender[i].CalcMaxSize(pc);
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
        pc.MaxValue++;
    }

    ///<summary>
    /// Сохранения словаря в бинарный файл
    ///<param name="fileName">имя файла</param>
    ///<param name="prg">объект отображения загрузки</param>
    ///</summary>
    public static void Save(string fileName, ProgressCalc prg=null)
    {
        // The total is computed only when a progress object is given.
        if(prg!=null)
            CalcMaxSize(prg);
        byte[] bytes=null;
        // The saver collects output in memory here. The bytes are taken before disposal and
        // written to the file afterwards.
        using(var fs=new FileStringSaver(prg))
        {
            // Writes the whole dictionary as one top-level object named Dictionary.
            Dictionary.Save(fs, "Dictionary", "33826F970C38023D");
            bytes=fs.ToArray();
        }
        System.IO.File.WriteAllBytes(fileName, bytes);
    }

    ///<summary>
    /// Сохранения словаря в строковый файл
    ///<param name="fileName">имя файла</param>
    ///<param name="prg">объект отображения загрузки</param>
    ///</summary>
    public static void SaveStr(string fileName, ProgressCalc prg=null)
    {
        if(prg!=null)
            CalcMaxSize(prg);
        // Here the saver is built with the file name itself, so this method writes no bytes of its
        // own.
        using(var fs=new FileStringSaver(fileName, prg))
        {
            Dictionary.Save(fs, "Dictionary", "33826F970C38023D");
        }
    }

    ///<summary>
    /// Сохранения словаря в поток
    ///<param name="fs">объект записи</param>
    ///<param name="objName">имя объекта</param>
    ///<param name="objID">идентификатор объекта</param>
    ///</summary>
    public static void Save(FileStringSaver fs, string objName, string objID, string key="")
    {
            // Item modes: O opens an object or list, P is a single property, E closes the block
            // with the same name and field id. Load relies on each list's E item to find where the
            // list ends.
            fs.Write(new FSItem('O'){Name=objName,FieldID=objID, ListType="None",FieldType="Static", ClassID="33826F970C38023D", KeyValue=key});
        if(Rarity!=null)
        {
            // A null list writes no block at all, so Load leaves that list as it was. Hash values
            // are GetHashCode cast to uint, so -1 becomes 4294967295, and Load parses them as
            // uint.
            fs.Write(new FSItem('O'){Name="Rarity",FieldID="14028969E82BFD42", ListType="List",FieldType="Class", ClassID="77828969CB76869F", Hash=((uint)Rarity.GetHashCode()).ToString()});
            fs.Write(new FSItem('P'){Name="Count",FieldType="Int", Value=Rarity.Count.ToString()});
            for(int i=0; i<Rarity.Count; i++)
            {
                if(Rarity[i]!=null)
                {
                    // Elements with a non-zero static id are written only as a StaticID reference,
                    // which Load resolves through ClassCreator.StaticObjects.
                    if(Rarity[i].clRarity_ObjectID!=0)
                    {
                        fs.Write(new FSItem('P'){Name="Rarity["+i.ToString()+"]", StaticID=Rarity[i].clRarity_ObjectID.ToString()});
                    }
                    else
                    {
                        // First sight of an element writes its full object with its hash as key.
                        // Later sightings write only a P item carrying that hash, which Load
                        // resolves from the loader's object table.
                        if(!fs.ObjSet.Contains(Rarity[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Rarity[i].GetHashCode());
                            Rarity[i].Save(fs, "Rarity["+i.ToString()+"]", "", ((uint)Rarity[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P'){Name="Rarity["+i.ToString()+"]", Hash=((uint)Rarity[i].GetHashCode()).ToString()});
                        }
                    }
                }
                else
                {
                    // Null elements are a P item with Value null and no ids, which Load turns back
                    // into a null slot.
                    fs.Write(new FSItem('P'){Name="Rarity["+i.ToString()+"]", Value=@"null"});
                }
            }
            fs.Write(new FSItem('E'){Name="Rarity",FieldID="14028969E82BFD42"});
        }
        if(Gender!=null)
        {
            // Gender uses the same open, count, element and end items, sharing fs.ObjSet with
            // Rarity.
            fs.Write(new FSItem('O'){Name="Gender",FieldID="45C265407D5E8F6D", ListType="List",FieldType="Class", ClassID="718233004D871C5D", Hash=((uint)Gender.GetHashCode()).ToString()});
            fs.Write(new FSItem('P'){Name="Count",FieldType="Int", Value=Gender.Count.ToString()});
            for(int i=0; i<Gender.Count; i++)
            {
                if(Gender[i]!=null)
                {
                    if(Gender[i].clGender_ObjectID!=0)
                    {
                        fs.Write(new FSItem('P'){Name="Gender["+i.ToString()+"]", StaticID=Gender[i].clGender_ObjectID.ToString()});
                    }
                    else
                    {
                        if(!fs.ObjSet.Contains(Gender[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Gender[i].GetHashCode());
                            Gender[i].Save(fs, "Gender["+i.ToString()+"]", "", ((uint)Gender[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P'){Name="Gender["+i.ToString()+"]", Hash=((uint)Gender[i].GetHashCode()).ToString()});
                        }
                    }
                }
                else
                {
                    fs.Write(new FSItem('P'){Name="Gender["+i.ToString()+"]", Value=@"null"});
                }
            }
            fs.Write(new FSItem('E'){Name="Gender",FieldID="45C265407D5E8F6D"});
        }
        // Closes the top-level object; its E item is what stops Load's outer loop.
        fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
    }

    ///<summary>
    /// Загрузки словаря из бинарного файла
    ///<param name="fileName">имя файла</param>
    ///<param name="prg">объект отображения загрузки</param>
    ///</summary>
    public static void Load(string fileName, ProgressCalc prg=null)
    {
        // A missing file leaves both lists unchanged.
        if(System.IO.File.Exists(fileName))
        {
            byte[] data=System.IO.File.ReadAllBytes(fileName);
            using (FileStringLoader fs=new FileStringLoader(data, prg))
            {
                Load(fs);
            }
        }
    }

    ///<summary>
    /// Загрузки словаря из строкового файла
    ///<param name="fileName">имя файла</param>
    ///<param name="prg">объект отображения загрузки</param>
    ///</summary>
    public static void LoadStr(string fileName, ProgressCalc prg=null)
    {
        if(System.IO.File.Exists(fileName))
        {
            using (FileStringLoader fs=new FileStringLoader(fileName, prg))
            {
                Load(fs);
            }
        }
    }

    ///<summary>
    /// Загрузки словаря из потока
    ///<param name="sr">объект чтения</param>
    ///</summary>
    public static void Load(FileStringLoader sr)
    {
        // Reads items until the stream ends or an E item arrives. That E closes the object that
        // called Load, and nested objects read through an element's own Load return at their own
        // end item.
        while (!sr.EndFile)
        {
            var item = sr.Read();
            if (item.Mode == 'E') break;  // если блок был закончен уже (встретили его конец), то выходим
            // Dispatch is by FieldID. Items with any other id, including the outer open item, are
            // ignored one at a time.
            switch(item.FieldID)
            {
                case "14028969E82BFD42":  // Rarity
                        var item14028969E82BFD42=item;
                        // The block is read only when the list kind, field type and element class
                        // id all match. Otherwise the skip loop below discards it up to its end
                        // item.
                        if(item.ListType=="List" && item.FieldType=="Class" && item.ClassID=="77828969CB76869F")  // Rarity
                        {
                            item14028969E82BFD42 = sr.Read();  //count
                            int count2;
                            // An unparsable count leaves count2 at 0, giving an empty list. The
                            // list is pre-filled with nulls so elements can be stored by index.
                            int.TryParse(item14028969E82BFD42.Value, out count2);
                            Rarity = new List<clRarity>(new clRarity[count2]);
                            for (int i = 0; i < count2; i++)
                            {
                                item14028969E82BFD42 = sr.Read();  //array item                  
                                // An early end item stops reading and leaves the remaining slots
                                // null.
                                if(item14028969E82BFD42.Mode=='E' && item14028969E82BFD42.FieldID=="14028969E82BFD42")  // Rarity
                                    break;
                                long staticID=0;
                                uint hashID=0;
                                clRarity tmpObject=null;
                                // Resolution order: first a non-zero StaticID found in
                                // ClassCreator.StaticObjects, then a non-zero hash already in the
                                // loader's table. Failing both, a non-P item starts a new object
                                // loaded from the following items. A P item that resolves neither
                                // way leaves the slot null.
                                if(!string.IsNullOrEmpty(item14028969E82BFD42.StaticID) && item14028969E82BFD42.StaticID!="0")
                                    long.TryParse(item14028969E82BFD42.StaticID, out staticID);
                                if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    tmpObject=(clRarity)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if(!string.IsNullOrEmpty(item14028969E82BFD42.Hash) && item14028969E82BFD42.Hash!="0")
                                        uint.TryParse(item14028969E82BFD42.Hash, out hashID);
                                    if(hashID!=0 && sr.Exists(hashID))
                                        tmpObject=(clRarity)sr.Objects[hashID];
                                    else
                                    {
                                        if(item14028969E82BFD42.Mode!='P')
                                        {
                                            tmpObject=new clRarity();
                                            // The new object is registered under its hash before
                                            // Load reads its body, so a later or nested reference
                                            // to that hash gets this instance.
                                            if(hashID!=0)
                                                sr.Objects[hashID]=tmpObject;
                                            tmpObject.Load(sr);
                                        }
                                    }
                                }
                                // Any non-zero StaticID is recorded in ClassCreator.StaticObjects
                                // with the resolved object, even when it was found there already.
                                if(staticID!=0)
                                    ClassCreator.StaticObjects[staticID]=tmpObject;
                                Rarity[i] = tmpObject;
                            }
                        }
                        // Unless the last item read is this list's own end item, items are read
                        // until it appears or the stream ends. After a normal read this consumes
                        // the list's E item; for a mismatched block it skips the whole block.
                        if((item14028969E82BFD42.Mode!='E') || (item14028969E82BFD42.Mode=='E' && item14028969E82BFD42.FieldID!="14028969E82BFD42"))  // Rarity
                        {
                            do
                            {
                                item14028969E82BFD42 = sr.Read();
                            }
                            while (((item14028969E82BFD42.Mode != 'E') || (item14028969E82BFD42.Mode == 'E' && item14028969E82BFD42.FieldID != "14028969E82BFD42")) && !sr.EndFile)  // Rarity
                                ;
                        }
                    break;
                case "45C265407D5E8F6D":  // Gender
                        var item45C265407D5E8F6D=item;
                        // Gender is read with the same steps as Rarity, against its own field and
                        // class ids.
                        if(item.ListType=="List" && item.FieldType=="Class" && item.ClassID=="718233004D871C5D")  // Gender
                        {
                            item45C265407D5E8F6D = sr.Read();  //count
                            int count2;
                            int.TryParse(item45C265407D5E8F6D.Value, out count2);
                            Gender = new List<clGender>(new clGender[count2]);
                            for (int i = 0; i < count2; i++)
                            {
                                item45C265407D5E8F6D = sr.Read();  //array item                  
                                if(item45C265407D5E8F6D.Mode=='E' && item45C265407D5E8F6D.FieldID=="45C265407D5E8F6D")  // Gender
                                    break;
                                long staticID=0;
                                uint hashID=0;
                                clGender tmpObject=null;
                                if(!string.IsNullOrEmpty(item45C265407D5E8F6D.StaticID) && item45C265407D5E8F6D.StaticID!="0")
                                    long.TryParse(item45C265407D5E8F6D.StaticID, out staticID);
                                if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    tmpObject=(clGender)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if(!string.IsNullOrEmpty(item45C265407D5E8F6D.Hash) && item45C265407D5E8F6D.Hash!="0")
                                        uint.TryParse(item45C265407D5E8F6D.Hash, out hashID);
                                    if(hashID!=0 && sr.Exists(hashID))
                                        tmpObject=(clGender)sr.Objects[hashID];
                                    else
                                    {
                                        if(item45C265407D5E8F6D.Mode!='P')
                                        {
                                            tmpObject=new clGender();
                                            if(hashID!=0)
                                                sr.Objects[hashID]=tmpObject;
                                            tmpObject.Load(sr);
                                        }
                                    }
                                }
                                if(staticID!=0)
                                    ClassCreator.StaticObjects[staticID]=tmpObject;
                                Gender[i] = tmpObject;
                            }
                        }
                        if((item45C265407D5E8F6D.Mode!='E') || (item45C265407D5E8F6D.Mode=='E' && item45C265407D5E8F6D.FieldID!="45C265407D5E8F6D"))  // Gender
                        {
                            do
                            {
                                item45C265407D5E8F6D = sr.Read();
                            }
                            while (((item45C265407D5E8F6D.Mode != 'E') || (item45C265407D5E8F6D.Mode == 'E' && item45C265407D5E8F6D.FieldID != "45C265407D5E8F6D")) && !sr.EndFile)  // Gender
                                ;
                        }
                    break;
                default:
                    break;
            }
        }
    }
    
    ///<summary>
    /// Сериализация словаря в строку
    /// <returns>сохраняемая строка</returns>
    ///</summary>
    public static string Serialize()
    {
        // Only this overload fires OnBeforeSerialize. The overload below fires OnAfterSerialize,
        // so calling that one directly fires the after hook alone.
        if(OnBeforeSerialize!=null)
            OnBeforeSerialize();
        using(var sw=new GStringWriter())
        {
            Serialize(sw, "Dictionary");
            return sw.ToString();
        }
    }
    ///<summary>
    /// Сохранения словаря в строку
    ///<param name="sw">объект записи строки</param>
    ///<param name="tag_name">имя класса</param>
    ///</summary>
    public static void Serialize(GStringWriter sw, string tag_name)
    {
        // An empty tag falls back to Dictionary, the name Deserialize(string) looks for under the
        // root object.
        if(tag_name=="")
            tag_name="Dictionary";
        if(sw==null)
            sw=new GStringWriter();
        sw.WriteObject(tag_name);
        if(Rarity!=null)
        {
            sw.WriteObject("Rarity");
            sw.WriteField("Count", Rarity.Count);
            for(int i=0; i<Rarity.Count; i++)
            {
                // Null elements write nothing, so the reader's pre-sized slot stays null.
                if(Rarity[i]!=null)
                {
                    // Static elements store only an ObjectID field. Others store a Hash field with
                    // the signed GetHashCode and, on first sight, a nested object named after the
                    // slot, for example Rarity[2].
                    if(Rarity[i].clRarity_ObjectID!=0)
                    {
                        sw.WriteField("Rarity["+i.ToString()+"].ObjectID", Rarity[i].clRarity_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Rarity["+i.ToString()+"].Hash", Rarity[i].GetHashCode());
                        if(!sw.ObjSet.Contains(Rarity[i].GetHashCode()))
                        {
                            Rarity[i].Serialize(sw, "Rarity["+i.ToString()+"]");
                            sw.ObjSet.Add(Rarity[i].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("Rarity");
        }
        if(Gender!=null)
        {
            // Gender uses the same Count, ObjectID, Hash and nested-object fields, sharing
            // sw.ObjSet with Rarity.
            sw.WriteObject("Gender");
            sw.WriteField("Count", Gender.Count);
            for(int i=0; i<Gender.Count; i++)
            {
                if(Gender[i]!=null)
                {
                    if(Gender[i].clGender_ObjectID!=0)
                    {
                        sw.WriteField("Gender["+i.ToString()+"].ObjectID", Gender[i].clGender_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Gender["+i.ToString()+"].Hash", Gender[i].GetHashCode());
                        if(!sw.ObjSet.Contains(Gender[i].GetHashCode()))
                        {
                            Gender[i].Serialize(sw, "Gender["+i.ToString()+"]");
                            sw.ObjSet.Add(Gender[i].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("Gender");
        }
        sw.WriteEndObject(tag_name);
    if(OnAfterSerialize!=null)
        OnAfterSerialize();
    }
    ///<summary>
    /// Загрузка словаря из строки
    /// <param name="data">строка десериализации</param>
    ///</summary>
    public static void Deserialize(string data)
    {
        using(var sr=new GStringReader(data))
        {
            // Nothing is read when the text has no root, or the Dictionary object is missing or
            // has no fields. RootObject.Free runs in the finally block whether or not reading
            // throws, and exceptions reach the caller.
            if(sr.RootObject!=null)
            {
                var rd=sr.RootObject.ReadObject("Dictionary");
                try
                {
                    if(rd!=null && rd.Fields!=null && rd.Fields.Count>0)
                    {
                        Deserialize(rd);
                    }
                }
                catch(Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    sr.RootObject.Free();
                }
            }
        }
    }
    ///<summary>
    /// Загрузка словаря из строки
    /// <param name="sr">объект чтения строки</param>
    /// <param name="isStatic">значение static при десериализации</param>
    ///</summary>
    public static void Deserialize(ReadItem sr, bool isStatic=true)
    {
        // OnBeforeDeserialize fires even for a null item, while OnAfterDeserialize fires only when
        // reading completes.
        if(OnBeforeDeserialize!=null)
            OnBeforeDeserialize();
        if(sr==null)
            return;
        int hash=0;
        long oID=0;
        ReadItem f=null;
        // A missing Rarity or Gender object leaves that list unchanged. A present one replaces it
        // with a list of Count null slots filled by index.
        f=sr.ReadObject("Rarity");
        int count;
        if(f!=null)
        {
            count=f.ReadInt32("Count");
            Rarity = new List<clRarity>(new clRarity[count]);
            for(int i=0; i<count; i++)
            {
                // Slot resolution: first an ObjectID found in ClassCreator.StaticObjects, then an
                // object already in the reader's table under the slot's Hash, then a new object
                // read from the nested slot object. A slot with none of these keys, or an ObjectID
                // not in the registry, stays null.
                if(f.Exists("Rarity["+i.ToString()+"].ObjectID"))
                {
                    oID=f.ReadInt64("Rarity["+i.ToString()+"].ObjectID");
                    if(oID!=0 && ClassCreator.StaticObjects.ContainsKey(oID))
                        Rarity[i]=(clRarity)ClassCreator.StaticObjects[oID];
                }
                else if(f.Exists("Rarity["+i.ToString()+"]") || f.Exists("Rarity["+i.ToString()+"].Hash"))
                {
                    hash=f.ReadInt32("Rarity["+i.ToString()+"].Hash");
                    if(hash!=0 && f.StringReader.Exists(hash))
                    {
                        Rarity[i]=(clRarity)f.StringReader.Objects[hash];
                    }
                    else
                    {
                        Rarity[i] = new clRarity();
                        ReadItem ri=f.ReadObject("Rarity["+i.ToString()+"]");
                        Rarity[i].Deserialize(ri, isStatic);
                        // Registering under the hash lets later slots that carry only the same
                        // Hash share this instance.
                        if(hash!=0)
                            f.StringReader.Objects[hash]=Rarity[i];
                        // A nested StaticObjectID makes the object a static one: its id is set and
                        // it is stored in both ClassCreator registries, so ObjectID references
                        // read later resolve to it.
                        if(ri.Exists("StaticObjectID"))
                        {
                            Rarity[i].clRarity_ObjectID=ri.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Rarity[i].clRarity_ObjectID]=Rarity[i];
                            ClassCreator.AllStaticObjects[Rarity[i].clRarity_ObjectID]=Rarity[i];
                        }
                    }
                }
            }
        }
        // Gender is read with the same slot rules as Rarity.
        f=sr.ReadObject("Gender");
        if(f!=null)
        {
            count=f.ReadInt32("Count");
            Gender = new List<clGender>(new clGender[count]);
            for(int i=0; i<count; i++)
            {
                if(f.Exists("Gender["+i.ToString()+"].ObjectID"))
                {
                    oID=f.ReadInt64("Gender["+i.ToString()+"].ObjectID");
                    if(oID!=0 && ClassCreator.StaticObjects.ContainsKey(oID))
                        Gender[i]=(clGender)ClassCreator.StaticObjects[oID];
                }
                else if(f.Exists("Gender["+i.ToString()+"]") || f.Exists("Gender["+i.ToString()+"].Hash"))
                {
                    hash=f.ReadInt32("Gender["+i.ToString()+"].Hash");
                    if(hash!=0 && f.StringReader.Exists(hash))
                    {
                        Gender[i]=(clGender)f.StringReader.Objects[hash];
                    }
                    else
                    {
                        Gender[i] = new clGender();
                        ReadItem ri=f.ReadObject("Gender["+i.ToString()+"]");
                        Gender[i].Deserialize(ri, isStatic);
                        if(hash!=0)
                            f.StringReader.Objects[hash]=Gender[i];
                        if(ri.Exists("StaticObjectID"))
                        {
                            Gender[i].clGender_ObjectID=ri.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Gender[i].clGender_ObjectID]=Gender[i];
                            ClassCreator.AllStaticObjects[Gender[i].clGender_ObjectID]=Gender[i];
                        }
                    }
                }
            }
        }
        if(OnAfterDeserialize!=null)
            OnAfterDeserialize();
    }

	///<summary>
	/// Загрузка словарной статьи из файла
	/// <param name="fileName">имя файла</param>
	///</summary>
    public static void LoadMod(string fileName)
    {
        // A missing file does nothing. Otherwise the file's Dictionary object is passed to
        // LoadMod. Tag values are then loaded from the same file, and InitMod opens and parses the
        // file again.
        if(!System.IO.File.Exists(fileName))
            return;
        var data=System.IO.File.ReadAllText(fileName);
        using(var sr=new GStringReader(data))
        {
            if(sr.RootObject!=null)
            {
                var rd=sr.RootObject.ReadObject("Dictionary");
                try
                {
                    if(rd!=null && rd.Fields!=null && rd.Fields.Count>0)
                    {
                        LoadMod(rd);
                    }
                }
                catch(Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    sr.RootObject.Free();
                }
            }
        }
        TagValues.LoadMod(fileName);
        InitMod(fileName);
    }

	///<summary>
	/// Загрузка словарной статьи из сериализатора
	/// <param name="sr">объект чтения строки</param>
	///</summary>
    public static void LoadMod(ReadItem sr)
    {
        // Only the null check runs in this class; neither list is changed.
        if(sr==null)
            return;
    }
	///<summary>
	/// Загрузка словарной статьи из файла
	/// <param name="fileName">имя файла</param>
	///</summary>
    public static void InitMod(string fileName)
    {
        // Same parsing and cleanup steps as LoadMod, passing the Dictionary object to
        // InitMod(ReadItem).
        if(!System.IO.File.Exists(fileName))
            return;
        var data=System.IO.File.ReadAllText(fileName);
        using(var sr=new GStringReader(data))
        {
            if(sr.RootObject!=null)
            {
                var rd=sr.RootObject.ReadObject("Dictionary");
                try
                {
                    if(rd!=null && rd.Fields!=null && rd.Fields.Count>0)
                    {
                        InitMod(rd);
                    }
                }
                catch(Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    sr.RootObject.Free();
                }
            }
        }
    }

	///<summary>
	/// Инициализация словарной статьи из сериализатора
	/// <param name="sr">объект чтения строки</param>
	///</summary>
    public static void InitMod(ReadItem sr)
    {
        if(sr==null)
            return;
    }
}

}
