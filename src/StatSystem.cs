/*
 * Holds a list of integer stat parameters and reads and writes it in several formats. Values are
 * looked up and set by ParameterType over that list. There are four persistence paths: a compact
 * binary form; a binary form with per-field headers, so unknown fields can be skipped; a line-item
 * text form driven by FileStringSaver/FileStringLoader with progress counting; and a tag-based
 * text form, also used for mod overlays. In each, a ParameterInt with a static ID is stored as a
 * reference to it. Any other ParameterInt is stored in full once and then by hash, so shared
 * instances come back as one object through the reader's cache or ClassCreator's static tables.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Collections.Generic;

namespace LogicEngine
{
    public class StatSystem : ISerializeBin
    {
        /// <summary>
        /// Raised with each instance built by the parameterless constructor, which includes objects
        /// made by DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize. The
        /// copy constructor, and so Clone, never raise it.
        /// </summary>
        public static Action<StatSystem> OnObjectCreated;

        /// <summary>
        /// Within this class it is set only by Deserialize(ReadItem, true) when the text data
        /// carries a StaticObjectID; 0 means the object was not registered as static.
        /// </summary>
        public long StatSystem_ObjectID = 0;
        /// <summary>
        /// Maps the key strings found in version-safe binary data to the reader for that field. The
        /// static constructor stores the same delegate under two keys: the field's stored hash and
        /// the hash of its name and type.
        /// </summary>
        static Dictionary<string, DReadStatSystemField> ReadField = new Dictionary<string, DReadStatSystemField>();

        /// <summary>
        /// Backing value for HashID; 0 means no ID has been assigned yet.
        /// </summary>
        int hashID;
        /// <summary>
        /// Hash identity comes from the assigned ID, not from the field contents, so it stays the
        /// same while Parameters changes. Save writes this value as the object's hash.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // The parameterless constructor assigns an ID already, so this lazy path is
                // reached by objects from the copy constructor or Clone, which leave hashID at 0.
                // Interlocked.Exchange makes the store an atomic write.
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }


        /// <summary>
        /// Returns the Value of the first entry whose Type matches. A missing parameter and a
        /// stored 0 both give 0, so callers cannot tell them apart.
        /// </summary>
        public int GetStatValue(ParameterType parameter)
        {
            // Проходим по параметрам
            foreach (var p in Parameters)
            {
                if (p.Type == parameter)
                {
                    return p.Value; // Возвращаем значение
                }
            }

            return 0; // Значение не найдено
        }

        /// <summary>
        /// Unlike GetStatValue it does not stop at the first match: every entry with that Type gets
        /// the value, and nothing is added when none matches. Entries taken from
        /// ClassCreator.StaticObjects are shared instances, so the change shows in every list that
        /// holds them.
        /// </summary>
        public void SetStatValue(ParameterType parameter, int value)
        {
            // Проходим по параметрам
            foreach (var p in Parameters)
            {
                if (p.Type == parameter)
                {
                    p.Value = value; // Устанавливаем значение
                }
            }
        }

        public StatSystem PrototypeObject = null;

        /// <summary>
        /// Elements may be null or shared: they can be static entries from
        /// ClassCreator.StaticObjects, or the same instance held twice. The serializers keep that
        /// sharing by writing later occurrences as references.
        /// </summary>
        public List<ParameterInt> Parameters = new List<ParameterInt>();

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Read-only view of StatSystem_ObjectID.
        /// </summary>
        public long Static_ObjectID
        {
            get
            {
                return StatSystem_ObjectID;
            }
        }

        /// <summary>
        /// Draws a fresh hash ID before notifying OnObjectCreated, so a subscriber already sees a
        /// valid HashID.
        /// </summary>
        public StatSystem()
        {
            hashID = ClassCreator.NewHash;

            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }




        /// <summary>
        /// Adds nothing in this class; being virtual, only overrides decide what gets collected.
        /// </summary>
        public virtual void GetFieldList(List<object> list,bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~StatSystem()
        {


        }



        //Copyable:
        public void CopyFrom(StatSystem obj)
        {
            // A null source leaves this object unchanged.
            if (obj == null)
                return;

            // Assigns the list reference, not a copy, so afterwards both objects hold the same
            // List. Clear, SetStatValue or Add on one shows in the other; use the copy constructor
            // or Clone for an independent list.
            this.Parameters = obj.Parameters;
        }

        /// <summary>
        /// Copies the list only: StatSystem_ObjectID, EditorObjectName and PrototypeObject stay at
        /// their defaults, and hashID stays 0 until HashID is first read.
        /// </summary>
        public StatSystem(StatSystem obj)
        {
            // With a null source, the empty list from the field initializer is kept.
            if (obj == null)
                return;

            if (obj.Parameters != null)
            {
                Parameters = new List<ParameterInt>();

                for (int i1 = 0; i1 <obj.Parameters.Count; i1++)
                {
                    if (obj.Parameters[i1] != null)
                    {
                        // Entries registered as static objects are shared by reference, so they
                        // stay the single registered instance; all others are deep-copied through
                        // ParameterInt's copy constructor. Example: [static A, local B, null]
                        // becomes [A, copy of B, null].
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Parameters[i1].Static_ObjectID))
                            this.Parameters.Add(obj.Parameters[i1]);
                        else
                            this.Parameters.Add(new ParameterInt(obj.Parameters[i1]));

                    }
                    else
                        this.Parameters.Add(null);
                }
            }
            else
            {
                // A null source list gives a null list here, not an empty one.
                this.Parameters = null;

            }


        }

        public void Clear()
        {
            if (this.Parameters != null)
            {
                // Empties the list in place, so a list shared through CopyFrom is emptied for both
                // objects; a null list stays null.
                this.Parameters.Clear();

            }

        }

        public StatSystem Clone()
        {
            // Goes through the copy constructor, so OnObjectCreated is not raised and the clone
            // gets its own hash ID on first use.
            return new StatSystem(this);
        }


        // Функция сериализации для дальнейшей десериализации этим же классом. Версия без сохранения версий полей. Данные не сжимаются. 

        public void SerializeToBinFile(string fileName)
        {
            // The file gets the raw bytes from SerializeBin(), class name included, which is the
            // form DeserializeFromBinFile parses.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            // Compressed with Utils.CompressData; DeserializeFromBinFileZip decompresses before
            // parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin()
        {

            // A fresh writer per call starts with an empty saved-object set, so each non-static
            // ParameterInt is written in full at its first occurrence in this buffer.
            using (GBufferWriter bw = new GBufferWriter())
            {
                //этот метод имеет смысл для корневого объекта. В нем записывается имя класса для того чтоб можно было потом создать корневой объект.
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {

            using (GBufferWriter bw = new GBufferWriter())
            {
                //этот метод имеет смысл для корневого объекта. В нем записывается имя класса для того чтоб можно было потом создать корневой объект.
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }



        /// <summary>
        /// Layout: the class name, then the element count or -1 for a null list, then one entry per
        /// element.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("StatSystem");


            if (Parameters == null)
                bw.Write(-1);
            else
            {
                bw.Write(Parameters.Count);

                for (int i = 0; i < (Parameters.Count); i++)
                {
                    if (Parameters[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // A nonzero Static_ObjectID marks a registered shared object: only -2 and
                        // the 64-bit ID are stored, and the reader looks it up again in
                        // ClassCreator.StaticObjects.
                        bool isStatic = Parameters[i].Static_ObjectID != 0;
                        if (isStatic)
                        {
                            bw.Write(-2);
                            bw.Write(Parameters[i].Static_ObjectID);
                        }
                        else
                        {

                            // Other objects are keyed by HashID. The first time a hash is met in
                            // this writer, the object's data follows it; a later element with the
                            // same hash writes the hash alone. Example: [B, B] gives hash(B), B's
                            // data, hash(B).
                            int hashObject = Parameters[i].HashID;

                            bw.Write(hashObject);
                            if (!bw.ContainSavedObject(hashObject))
                            {
                                // Registering before writing the data means a reference back to
                                // this object, met while its data is being written, is stored as a
                                // bare hash instead of being written again.
                                bw.AddToSaveObject(hashObject);
                                Parameters[i].SerializeBin(bw);
                            }
                        }

                    }

                }
            }

        }
        // Функция сериализации при изменении формата данных (сохранение версии формата) 
        // для дальнейшей десериализации этим же классом. Данные не сжимаются. 

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            // Same as SerializeToBinFile, but in the field-header layout that
            // DeserializeFromBinFileVersionSafe reads.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        //Same as public byte[] SerializeBin(), but write version of fields for safe deserialize if changed
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);

                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);

                return Utils.CompressData(bw.ToArray());
            }
        }



        /// <summary>
        /// Layout: class name, field count 1, then for Parameters a key string, a name-and-type
        /// hash string, an int end offset, and the list. The list uses the SerializeBin encoding,
        /// except that nested objects use their version-safe form.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("StatSystem");
            // Field count; DeserializeBinVersionSafe reads this many field headers.
            bw.Write(1);

            // Primary key looked up in ReadField.
            bw.Write(Utils.GetHash(5412196217638060816L, 5123965535469926525L));

            // Fallback key, tried when the primary key is not in ReadField.
            bw.Write(Utils.GetHash("Parameters", "List<ParameterInt>"));

            // Reserves an int at the current position and remembers where, because the field's end
            // offset is only known after the list is written.
            int placeSize = bw.Position;
            bw.Write(placeSize);

            if (Parameters == null)
                bw.Write(-1);
            else
            {
                bw.Write(Parameters.Count);

                for (int i = 0; i < (Parameters.Count); i++)
                {
                    if (Parameters[i] == null)
                        bw.Write(-1);
                    else
                    {
                        bool isStatic = Parameters[i].Static_ObjectID != 0;
                        if (isStatic)
                        {
                            bw.Write(-2);
                            bw.Write(Parameters[i].Static_ObjectID);
                        }
                        else
                        {

                            int hashObject = Parameters[i].HashID;

                            bw.Write(hashObject);
                            if (!bw.ContainSavedObject(hashObject))
                            {
                                bw.AddToSaveObject(hashObject);
                                Parameters[i].SerializeBinVersionSafe(bw);
                            }
                        }

                    }

                }
            }

            // Patches the reserved int with the end offset, then returns to the end of the buffer.
            // Example: a placeholder at 40 and a list ending at 120 leave 120 stored at 40, so a
            // reader that does not know the field sets Position to 120 and continues with the next
            // one.
            int placeOld = bw.Position;
            bw.Position = placeSize;
            bw.Write(placeOld);
            bw.Position = placeOld;
        }

        // Функция десериализации для данных, сериализованных этим же классом. Версия без сохранения версий полей. Данные не сжимаются. 

        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and the object keeps its current contents.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name that SerializeBin writes first.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            // Decompresses first; the rest matches DeserializeBin(byte[]).
            data = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        //deserialize all from one byte array structure, otherwise raise undefined behaviour:
        public void DeserializeBin(GBufferReader br)
        {
            // Reads the list written by SerializeBin(GBufferWriter) without its leading class
            // name, so the caller has to consume that string first. Markers per element: -1 is
            // null, -2 is followed by a static object ID, any other value is an object hash that
            // is either already read or followed by a class name and the object's data.
            int fieldType = 0;
            int arraySize = 0;

            arraySize = br.ReadInt32();
            if (arraySize == -1)
                this.Parameters = null;
            else
            {
                // Replaces any existing list, even when the stored count is 0.
                Parameters = new List<ParameterInt>();

                for (int i = 0; i < (arraySize); i++)
                {
                    fieldType = br.ReadInt32();
                    if (fieldType == -1)
                        Parameters.Add(null);
                    else if (fieldType == -2)
                    {
                        long Types_ObjectID = br.ReadInt64();
                        // An ID of 0, or one not registered in ClassCreator.StaticObjects, yields
                        // a null entry rather than an exception.
                        if (Types_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Types_ObjectID))
                            Parameters.Add((ParameterInt)ClassCreator.StaticObjects[Types_ObjectID]);
                        else
                            Parameters.Add(null);
                    }
                    else if (br.ContainReadObject(fieldType))
                        Parameters.Add((ParameterInt)br.GetReadObject(fieldType));
                    else
                    {
                        // ClassCreator.Create builds the object from the stored class name; the as
                        // cast gives null when the result is not a ParameterInt.
                        ParameterInt newParameters = ClassCreator.Create(br.ReadString()) as ParameterInt;
                        if (newParameters != null)
                        {
                            // Registering the new object under its hash before reading its data
                            // lets later entries with the same hash resolve to this same instance.
                            br.AddToReadObject(fieldType, newParameters);

                            newParameters.DeserializeBin(br);

                        }
                        Parameters.Add(newParameters);
                    }
                }
            }

        }
        //static deserialize interface:
        public static StatSystem DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the top-level class name before building the object.
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static StatSystem DeserializeObject(GBufferReader br)
        {
            // Built with the parameterless constructor, so OnObjectCreated fires before any data
            // is read.
            var newObj = new StatSystem();
            newObj.DeserializeBin(br);
            return newObj;
        }
        // Функция десериализации для данных, сериализованных этим же классом. 
        // Версия с сохранением версий полей (безопасная десериализация).  
        // Данные не сжимаются. 

        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns false if any read throws; the message goes to Error.AddError, and fields
            // read before the failure keep their new values.
            bool retVal = true;
            try
            {
                // Field count written by SerializeBinVersionSafe; the class name before it must
                // already have been consumed.
                int fields = br.ReadInt32();
                for (int i = 0; i < fields; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                Error.AddError(ex.Message);
            }
            return retVal;
        }

        //найти и добавить в таблицу Action<GBufferReader, StatSystem> для чтения любого параметра
        // Found and add to table Action <GBufferReader, StatSystem> for reading any parameter
        private delegate void DReadStatSystemField(GBufferReader br, StatSystem obj);


        /// <summary>
        /// Static field initializers run before this body, so ReadField already exists when it is
        /// filled here.
        /// </summary>
        static StatSystem()
        {
            // Both keys written by SerializeBinVersionSafe map to this one delegate, so the field
            // is found by either. It handles the markers as DeserializeBin(GBufferReader) does,
            // but fills the obj argument and reads nested objects with DeserializeBinVersionSafe,
            // matching how they were written.
            ReadField[Utils.GetHash("Parameters", "List<ParameterInt>")] = ReadField[Utils.GetHash(5412196217638060816, 5123965535469926525)] = delegate (GBufferReader br, StatSystem obj)
            {
                int fieldType = 0;
                int arraySize = 0;

                arraySize = br.ReadInt32();
                if (arraySize == -1)
                    obj.Parameters = null;
                else
                {
                    obj.Parameters = new List<ParameterInt>();

                    for (int i = 0; i < (arraySize); i++)
                    {
                        fieldType = br.ReadInt32();
                        if (fieldType == -1)
                            obj.Parameters.Add(null);
                        else if (fieldType == -2)
                        {
                            long Parameters_ObjectID = br.ReadInt64();
                            if (Parameters_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Parameters_ObjectID))
                                obj.Parameters.Add((ParameterInt)ClassCreator.StaticObjects[Parameters_ObjectID]);
                            else
                                obj.Parameters.Add(null);
                        }
                        else if (br.ContainReadObject(fieldType))
                            obj.Parameters.Add((ParameterInt)br.GetReadObject(fieldType));
                        else
                        {
                            ParameterInt newParameters = ClassCreator.Create(br.ReadString()) as ParameterInt;
                            if (newParameters != null)
                            {
                                // Registered before its data is read, so repeated hashes in the
                                // list resolve to this instance.
                                br.AddToReadObject(fieldType, newParameters);

                                newParameters.DeserializeBinVersionSafe(br);

                            }
                            obj.Parameters.Add(newParameters);
                        }
                    }
                }

            };
        }

        /// <summary>
        /// Reads one field header and dispatches it. The primary key is tried first, then the
        /// name-and-type hash; if neither is known, the reader jumps to the stored end offset, so
        /// the following fields still line up.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldName = br.ReadString();
            string fieldHash = br.ReadString();
            // Offset of the end of this field's data in the same buffer, patched in by
            // SerializeBinVersionSafe.
            int nextPosition = br.ReadInt32();
            if (ReadField.ContainsKey(fieldName))
                ReadField[fieldName](br, this);
            else
            {
                // Only logs; the second lookup follows.
                Error.AddError("DeserializeBinVersionSafe: HashID StatSystem." + fieldHash + " not found. Try load by hashName...");

                if (ReadField.ContainsKey(fieldHash))
                    ReadField[fieldHash](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName StatSystem." + fieldHash + " not found. Goto next field.");
                    // Skips the unknown field's payload.
                    br.Position = nextPosition;
                }
            }
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses, then reads through DeserializeBinVersionSafe(byte[]), which skips
                // the class name.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name written by SerializeBinVersionSafe(GBufferWriter).
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            data = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static StatSystem DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static StatSystem DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The parameterless constructor fires OnObjectCreated. The bool from
            // DeserializeBinVersionSafe is not passed on, so after a failed read the object is
            // only partly filled and the failure shows only in Error.
            var newObj = new StatSystem();
            newObj.DeserializeBinVersionSafe(br);
            return newObj;
        }
////////////////////////////////// Своя реализация текстовой сериализации-десериализации ////////////////////////////////

        public void CalcMaxSize(ProgressCalc pc)
        {
        // Counts the same items Save writes, so the progress total matches. That is one for the
        // object header, two for the list header and Count, one per element written as a single
        // line, a recursive count per first occurrence, one for the list end and one for the
        // object end. Example: [static A, null] counts 1+2+1+1+1+1 = 7, the seven items Save
        // writes.
        pc.MaxValue++;
        if (Parameters != null)
        {
        pc.IncMax(1);
        pc.IncMax(1);

        for (int i1 = 0; i1 < Parameters.Count; i1++)
        {
            if (Parameters[i1] != null)
            {
                if (Parameters[i1].ParameterInt_ObjectID!=0)
                    pc.IncMax(1);
                else
                {
                    // pc.ObjSet tracks first occurrences the way fs.ObjSet does in Save, so a
                    // repeated object adds one item, matching its hash-only line.
                    if (!pc.ObjSet.Contains(Parameters[i1].GetHashCode()))
                    {
                        pc.ObjSet.Add(Parameters[i1].GetHashCode());
                        Parameters[i1].CalcMaxSize(pc);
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

        public void Save(string fileName, ProgressCalc prg = null)
        {
            // Counting runs before writing, so the progress maximum is known before the saver
            // starts reporting.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] saveData = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object's hash is written as the unsigned decimal of GetHashCode, so an ID of
                // -1 appears as 4294967295; hash texts are parsed back with uint.TryParse.
                Save(fs, "StatSystem", "771BFB5A500775C0", ((uint)GetHashCode()).ToString());
                saveData = fs.ToArray();
            }
            // Builds the text in memory and writes the file in one step; SaveStr instead hands the
            // file name to FileStringSaver.
            File.WriteAllBytes(fileName, saveData);
        }
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "StatSystem", "771BFB5A500775C0", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' header, the Parameters section and a closing 'E' item. With a nonempty
        /// objID the header also carries the class and field IDs; with an empty one it carries only
        /// name, key and hash.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "771BFB5A500775C0", FieldID = objID , KeyValue = key , Hash = objHash});
            else
                fs.Write(new FSItem('O') { Name = objName , KeyValue = key , Hash = objHash});

            // A null list writes no section at all, so Load then keeps whatever list the object
            // already has.
            if (Parameters != null)
            {
                fs.Write(new FSItem('O') { Name = "Parameters", FieldID = "4B1BFBC8EF078310", ListType = "List", FieldType = "Class", ClassID = "471BFB81AF07787D", Hash = ((uint)Parameters.GetHashCode()).ToString() });

                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int",Value = Parameters.Count.ToString()});
                for (int i1 = 0; i1 < Parameters.Count; i1++)
                {
                    if (Parameters[i1] != null)
                    {
                        // An element with a nonzero ParameterInt_ObjectID is written as a one-line
                        // pointer carrying the static ID and no data.
                        if (Parameters[i1].ParameterInt_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Parameters["+i1+"]", StaticID = Parameters[i1].ParameterInt_ObjectID.ToString() });
                        else
                        {
                            // The set holds the GetHashCode values (the HashIDs) of objects already
                            // written, so a repeated object is saved only as a hash reference.
                            if (!fs.ObjSet.Contains(Parameters[i1].GetHashCode()))
                            {
                                fs.ObjSet.Add(Parameters[i1].GetHashCode());
                                Parameters[i1].Save(fs, "Parameters["+i1+"]", "", ((uint)Parameters[i1].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Parameters["+i1+"]", Hash = ((uint)Parameters[i1].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // On load, this pointer resolves to no object, so the slot stays null.
                        fs.Write(new FSItem('P') { Name = "Parameters["+i1+"]", Value = "null"});
                    }
                }

                fs.Write(new FSItem('E') { Name = "Parameters", FieldID = "4B1BFBC8EF078310" });
            }

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        public void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged. This overload reads the whole file into
            // memory; LoadStr lets FileStringLoader open the file by name.
            if (File.Exists(fileName))
            {
                byte[] saveData = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(saveData, prg))
                {
                    Load(fs);
                }
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until the 'E' that closes this object or the end of input. An item whose
        /// FieldID the switch does not match is consumed and ignored, and a missing Parameters
        /// section leaves the list as it was.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsi = sr.Read();
                if (fsi.Mode == 'E')
                    return; //end of object

                switch (fsi.FieldID)
                {
                    // Only a section whose list and class types match is parsed; otherwise the
                    // skip loop below consumes it up to its end marker.
                    case "4B1BFBC8EF078310": fsi = fsi; if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "471BFB81AF07787D")
                        {
                            //Parameters
                            fsi = sr.Read();
                            int Parameters_size = 0;
                            // An unparseable Count leaves the size at 0, giving an empty list.
                            int.TryParse(fsi.Value, out Parameters_size);

                            // Pre-sizing with nulls means any slot never filled stays null,
                            // whether the list ended early or an item resolved to nothing.
                            Parameters = new List<ParameterInt>(new ParameterInt[Parameters_size]);
                            for (int i = 0; i < Parameters_size; i++)
                            {
                                fsi = sr.Read();
                                // An early list end stops filling; fsi is then that end item, so
                                // the skip loop below is not entered.
                                if (fsi.Mode == 'E' && fsi.FieldID == "4B1BFBC8EF078310")
                                    break;

                                long StaticID = 0;
                                uint Hash = 0;

                                ParameterInt TempParameters = null;

                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                                    long.TryParse(fsi.StaticID, out StaticID);
                                
                                // Resolution order: a registered static ID wins, then an already
                                // loaded object with the same hash, and only then is a new object
                                // read.
                                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                {
                                    TempParameters = (ParameterInt)ClassCreator.StaticObjects[StaticID];

                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                                        uint.TryParse(fsi.Hash, out Hash);
                                    if (Hash != 0 && sr.Exists(Hash))
                                        TempParameters = (ParameterInt)sr.Objects[Hash];
                                    else
                                    {
                                        // Only a full object item carries data. A 'P' item whose
                                        // static ID and hash both fail to resolve leaves the slot
                                        // null.
                                        if (fsi.Mode != 'P')//' P' - pointer only
                                        {
                                            TempParameters = new ParameterInt();
                                            // Registering before TempParameters.Load lets later
                                            // pointers with the same hash, including any inside
                                            // its own data, get this instance.
                                            if (Hash != 0)
                                                sr.Objects[Hash] = TempParameters;
                                            TempParameters.Load(sr);
                                        }
                                    }
                                }
                                Parameters[i] = TempParameters;
                            }
                        }
                        // After the element loop fsi is the last element item, not the list's end
                        // marker. So this loop reads on until the 'E' with the Parameters FieldID,
                        // leaving the reader just after the section.
                        if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "4B1BFBC8EF078310"))
                        {
                            //пропускаем параметры, на случай если мы вошли не до конца считав поля...))
                            //чревато подвисанием программы в случае изменения файла сохранения!!!!
                            do
                                fsi = sr.Read(); //skip some fields
                            while ((fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "4B1BFBC8EF078310")) && !sr.EndFile);
                        }
                        break;

                }
            }
        }
        public void LoadMod(string data)
        {
            // Parses the mod text and applies the StatSystem object only when it has fields. The
            // parsed root is freed whether or not applying throws.
            using (GStringReader gr = new GStringReader(data))
            {
                if (gr.RootObject != null)
                {
                    ReadItem sr = gr.RootObject.ReadObject("StatSystem");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                    }
                    catch (Exception err) { throw err; }
                    finally { gr.RootObject.Free(); }
                }
            }
        }

        //Used for load mods
        public void LoadMod(ReadItem sr)
        {
            // Merges mod data by static ID. Each Parameters entry with a nonzero StaticObjectID
            // updates the element with the same Static_ObjectID; if there is none, the entry
            // becomes a new ParameterInt, appended and registered in both ClassCreator static
            // tables. Entries without a StaticObjectID are ignored.
            if (sr == null)
                return;

            var mList_Parameters = sr.ReadObject("Parameters");
            if (mList_Parameters != null)
            {
                foreach (KeyValuePair<string, ReadItem> fkv in mList_Parameters.Fields)
                {

                    long StaticObjectID = 0;
                    if (fkv.Value.Exists("StaticObjectID"))
                        StaticObjectID = fkv.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        ParameterInt mItem_Parameters = null;
                        // Linear search; only the first element with the matching ID is updated.
                        foreach (ParameterInt item in Parameters)
                        {
                            if (item != null && item.Static_ObjectID == StaticObjectID)
                            {
                                mItem_Parameters = item;
                                break;
                            }
                        }
                        if (mItem_Parameters != null)
                        {
                            mItem_Parameters.LoadMod(fkv.Value);
                        }
                        else
                        {
                            //create new static object:
                            if (sr.Exists("Parameters"))
                            {
                                mItem_Parameters = new ParameterInt();
                                mItem_Parameters.LoadMod(fkv.Value);
                                this.Parameters.Add(mItem_Parameters);
                                if (fkv.Value.Exists("StaticObjectID"))
                                {
                                    // Registration overwrites any object already stored under that
                                    // ID in both tables.
                                    mItem_Parameters.ParameterInt_ObjectID = fkv.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[mItem_Parameters.ParameterInt_ObjectID] = mItem_Parameters;
                                    ClassCreator.AllStaticObjects[mItem_Parameters.ParameterInt_ObjectID] = mItem_Parameters;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void InitMod(string data)
        {
            using (GStringReader gr = new GStringReader(data))
            {
                if (gr.RootObject != null)
                {
                    ReadItem sr = gr.RootObject.ReadObject("StatSystem");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            InitMod(sr);
                        }
                    }
                    catch (Exception err) { throw err; }
                    finally { gr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Matches entries the way LoadMod(ReadItem) does, but only existing elements are updated,
        /// through InitMod; unmatched IDs are skipped and nothing is added.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            ReadItem mList_Parameters = sr.ReadObject("Parameters");
            if (mList_Parameters != null)
            {
                foreach (KeyValuePair<string, ReadItem> fkv in mList_Parameters.Fields)
                {

                    long StaticObjectID = 0;
                    if (fkv.Value.Exists("StaticObjectID"))
                        StaticObjectID = fkv.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        ParameterInt mItem_Parameters = null;
                        foreach (ParameterInt item in this.Parameters)
                        {
                            if (item != null && item.Static_ObjectID == StaticObjectID)
                            {
                                mItem_Parameters = item;
                                break;
                            }
                        }
                        if (mItem_Parameters != null)
                        {
                            mItem_Parameters.InitMod(fkv.Value);
                        }
                    }
                }
            }
        }

        public string Serialize(string tag_name)
        {
        // An empty tag falls back to StatSystem, the same default Deserialize uses when looking
        // the tag up.
        if (tag_name == "")
            tag_name = "StatSystem";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw,tag_name);
            return sw.ToString();
        }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
        if (tag_name == "")
            tag_name = "StatSystem";
        if (sw == null)
            sw = new GStringWriter();


        sw.WriteObject(tag_name);

        // Deserialize fills the object only when this ClassID is read back unchanged.
        sw.WriteField("ClassID", 0x771BFB5A500775C0);
        if (Parameters != null)
        {
        sw.WriteObject("Parameters");
        sw.WriteField("Count", Parameters.Count);
        for (int i1 = 0; i1 < Parameters.Count; i1++)
        {
            if (Parameters[i1] != null)
            {
                // A static element gets only an ObjectID field, resolved on read through
                // ClassCreator.StaticObjects.
                if (Parameters[i1].ParameterInt_ObjectID!=0)
                    sw.WriteField("Parameters["+i1+"].ObjectID",Parameters[i1].ParameterInt_ObjectID);
                else
                {
                    // Every non-static element gets a Hash field, but its nested object is written
                    // only at its first occurrence in this writer; later duplicates resolve
                    // through the reader's cache. Null elements write nothing, and Deserialize
                    // leaves those pre-sized slots null.
                    sw.WriteField("Parameters["+i1+"].Hash",Parameters[i1].GetHashCode());
                    if (!sw.ObjSet.Contains(Parameters[i1].GetHashCode()))
                    {
                        Parameters[i1].Serialize(sw,"Parameters["+i1+"]");
                        sw.ObjSet.Add(Parameters[i1].GetHashCode());
                    }
                }
            }
        }

        sw.WriteEndObject("Parameters");
        }


        sw.WriteEndObject(tag_name);

        }

        public static StatSystem Deserialize(string data, string tag_name, bool isStatic=false)
        {
        // Returns null when the text has no root or the tag is missing or has no fields. If the
        // ClassID differs, an empty StatSystem is returned without reading any fields. The parsed
        // root is freed in every case.
        if (tag_name == "")
            tag_name = "StatSystem";
        using (GStringReader gr = new GStringReader(data))
        {
            if (gr.RootObject != null)
            {
                ReadItem sr = gr.RootObject.ReadObject(tag_name);
                try
                {
                    if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                    {
                        //create new object of class which serialize object 
                        StatSystem mObj = new StatSystem();

                        ulong mClassID = (ulong)sr.ReadInt64("ClassID");
                        if (mClassID == 0x771BFB5A500775C0)
                            mObj.Deserialize(sr, isStatic);

                        return mObj;
                    }
                }
                catch (Exception err) { throw err; }
                finally { gr.RootObject.Free(); }
            }
        }
        return null;
        }

        public void Deserialize(ReadItem sr, bool isStatic=false)
        {
        // Always starts from a fresh empty list, so a null sr yields an empty list rather than the
        // previous contents.
        this.Parameters = new List<ParameterInt>();
        if (sr != null)
        {
        int Fhash = 0;
        long objectID = 0;
        // The stored ID is taken only when isStatic is set. The object is added to
        // AllStaticObjects unless that ID is already there, so the first object registered under
        // an ID keeps the slot.
        if ((sr.Exists("StaticObjectID") && isStatic) )
        {
        StatSystem_ObjectID = sr.ReadInt64("StaticObjectID");
        if (StatSystem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StatSystem_ObjectID))
            ClassCreator.AllStaticObjects[StatSystem_ObjectID] = this;
        }

        ReadItem mList_Parameters = sr.ReadObject("Parameters");
        if (mList_Parameters != null)
        {
            int mList_Parameters_Count = mList_Parameters.ReadInt32("Count");
            // Pre-sized with nulls, so an unregistered static ID, or an index with no fields,
            // leaves that slot null.
            this.Parameters = new List<ParameterInt>(new ParameterInt[mList_Parameters_Count]);
            for (int i = 0; i < mList_Parameters_Count; i++)
            {
                if (mList_Parameters.Exists("Parameters[" + i + "].ObjectID"))
                {
                    //static object
                    objectID = mList_Parameters.ReadInt64("Parameters["+i+"].ObjectID");
                    if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) 
                        Parameters[i] = (ParameterInt)ClassCreator.StaticObjects[objectID];
                }
                else
                {
                    //load link or object data
                    if (mList_Parameters.Exists("Parameters[" + i + "]") || mList_Parameters.Exists("Parameters[" + i + "].Hash"))
                    {
                        Fhash = mList_Parameters.ReadInt32("Parameters["+i+"].Hash");
                        // A hash already in the reader's cache gives the shared instance.
                        // Otherwise a new object is read from the nested item for that index and
                        // cached under the hash, unless the hash is 0.
                        if (Fhash != 0 && mList_Parameters.StringReader.Exists(Fhash))
                        {
                            //load from cache
                            Parameters[i] = (ParameterInt)mList_Parameters.StringReader.Objects[Fhash];
                        }
                        else
                        {
                            //create new non-static ParameterInt object:
                            Parameters[i] = new ParameterInt();
                            ReadItem mItem_Parameters = mList_Parameters.ReadObject("Parameters["+i+"]");
                            Parameters[i].Deserialize(mItem_Parameters, isStatic);
                            // The new object is cached only after its own fields are read.
                            if(Fhash!=0)
                                mList_Parameters.StringReader.Objects[Fhash] = Parameters[i];
                        }
                    }
                }
            }
        }
        }
        }

    }
}
