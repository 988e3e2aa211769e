/*
 * Defines a value type that pairs a clItem reference with a quantity and a slot index, and offers
 * several persistence formats for it. The formats are a '#'-separated string holding only the two
 * integers, a compact binary stream, a field-tagged binary stream that can skip fields it does not
 * know, a record format written through FileStringSaver and read through FileStringLoader, a
 * tagged string format built on GStringWriter and GStringReader, and partial "mod" updates taken
 * from ReadItem trees. The binary, record and tagged string formats store Item as absent, as a
 * static object ID resolved through ClassCreator's tables, or as a per-run object hash. With a
 * hash, the item's full data is written only the first time that item is met. Each writer and its
 * reader keep a set or map of objects already handled, so a clItem referenced several times is
 * written in full once and reads back as one instance.
 */
namespace LogicEngine {

    public struct stCraftStock {
        public static System.Action<stCraftStock> OnObjectCreated;
        /// <summary>
        /// Shared by reference after CopyFrom, while the copy constructor duplicates any item that
        /// is not registered as static.
        /// </summary>
        public clItem Item;
        /// <summary>
        /// The record format writes this only when it is nonzero, and the record loader leaves it
        /// untouched when no record for it appears.
        /// </summary>
        public int Quantity;
        public int SlotIndex;

        /// <summary>
        /// The struct is passed by ref so that each field reader writes into the caller's struct
        /// and not into a copy.
        /// </summary>
        delegate void DReadstCraftStockField(GBufferReader br, ref stCraftStock obj);

        /// <summary>
        /// Maps key strings to per-field readers for DeserializeFieldVersionSafe. Each field is
        /// registered under two keys, so a block can be matched by either of the strings the writer
        /// puts in its header.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DReadstCraftStockField> ReadField;

        
        /// <summary>
        /// Builds ReadField once for the type. Each delegate is stored under both the numeric-hash
        /// key and the name/type key that SerializeBinVersionSafe writes.
        /// </summary>
        static stCraftStock() {
            ReadField =
                new System.Collections.Generic.Dictionary<string, DReadstCraftStockField>();
            DReadstCraftStockField func;
            //--------- Item ------------
            ReadField[Utils.GetHash("Item", "clItem")] =
                ReadField[Utils.GetHash(3531678682950602731, 6521831278073530071)] = func =
            delegate (GBufferReader br, ref stCraftStock obj) {
                // Uses the same reference encoding as DeserializeBin: -1 means null, -2 is
                // followed by a long static ID, and any other value is an object hash. The only
                // difference is that a newly created item is read with DeserializeBinVersionSafe.
                int hashObj = 0; 		    hashObj = br.ReadInt32();
                    if (hashObj == -1) obj.Item = null;
                    else if (hashObj == -2) {
                        // A static ID of 0, or one missing from ClassCreator.StaticObjects, gives
                        // a null Item and does not throw.
                        long staticObj = br.ReadInt64();
                        if (staticObj != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj))
                            obj.Item = (clItem)ClassCreator.StaticObjects[staticObj];
                        else obj.Item = null;
                    }
                    else if (br.ContainReadObject(hashObj))
                        obj.Item = (clItem)br.GetReadObject(hashObj);
                    else {
                        // The string read here names the type for ClassCreator.Create. If the
                        // result is not a clItem, the cast yields null and no item body is read.
                        obj.Item = ClassCreator.Create(br.ReadString()) as clItem;
                        if (obj.Item != null) {
                            // The item is registered under its hash before its body is read, so
                            // references back to the same hash inside that body resolve to this
                            // instance.
                            br.AddToReadObject(hashObj, obj.Item);
                            obj.Item.DeserializeBinVersionSafe(br);
                        }
                    }
            };
            //--------- Quantity ------------
            ReadField[Utils.GetHash("Quantity", "int")] =
                ReadField[Utils.GetHash(3993026706272246644, 1)] = func =
            delegate (GBufferReader br, ref stCraftStock obj) {
                // Each int field reader consumes exactly one Int32. The block's end position has
                // already been read by DeserializeFieldVersionSafe.
                obj.Quantity = br.ReadInt32();
            };
            //--------- SlotIndex ------------
            ReadField[Utils.GetHash("SlotIndex", "int")] =
                ReadField[Utils.GetHash(4610968707890967728, 1)] = func =
            delegate (GBufferReader br, ref stCraftStock obj) {
                obj.SlotIndex = br.ReadInt32();
            };
        }
        /// <summary>
        /// сериализация cтруктуры stCraftStock в строку
        /// </summary>
        public string SerializeStruct() {
            // Only the two integers are encoded and Item is left out. For example, Quantity 5 and
            // SlotIndex 2 give "5#2#".
            string s = "";
            s += Quantity.ToString() + "#";
            s += SlotIndex.ToString() + "#";
            return s;
        }
        /// <summary>
        ///  десериализация cтруктуры stCraftStock из строки
        /// </summary>
        public stCraftStock(string s) {
            // A struct constructor must assign every field before the loop can write through out
            // parameters. Item stays null because the string carries no item.
            this.Item = null;
            this.Quantity = 0;
            this.SlotIndex = 0;
            string[] strArr = s.Split(new char[]{'#'}, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (string value in strArr) {
                if (string.IsNullOrEmpty(value))
                    continue;
                // The position of an entry picks the field: the first is Quantity, the second
                // SlotIndex, and later entries are counted but ignored. An entry that does not
                // parse sets the field to 0, because TryParse writes 0 on failure, so "7#x#" gives
                // Quantity 7 and SlotIndex 0.
                if (index == 0)
                    int.TryParse(value, out Quantity);
                else if (index == 1)
                    int.TryParse(value, out SlotIndex);
                index++;
            }
        }
        /// <summary>
        ///  создать класс/структуру
        /// </summary>
        public stCraftStock(clItem _item, int _quantity, int _slotindex) {
            Item = _item;
            Quantity = _quantity;
            SlotIndex = _slotindex;
        }
        /// <summary>
        ///  скопировать данные из указанной структуры
        /// </summary>
        /// <param name="obj">структура-источник</param>
        public void CopyFrom(stCraftStock obj) {
            // Shallow copy: both structs then point at the same clItem, so changes made through
            // either Item are seen by both.
            Item = obj.Item;
            Quantity = obj.Quantity;
            SlotIndex = obj.SlotIndex;
        }
        /// <summary>
        /// конструктор копирования
        /// </summary>
        public stCraftStock(stCraftStock obj) {
            // Items registered in ClassCreator.StaticObjects under their Static_ObjectID are kept
            // by reference. Any other non-null item is duplicated through clItem's copy
            // constructor.
            if (obj.Item != null && ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
                Item = obj.Item;
            else if (obj.Item != null)
                this.Item = new clItem(obj.Item);
            else this.Item = null;
            Quantity = obj.Quantity;
            SlotIndex = obj.SlotIndex;
        }

        public void Clear() {
            // Clears the referenced clItem in place instead of dropping the reference, so every
            // struct sharing that item sees it cleared.
            if (Item != null)
                Item.Clear();
            Quantity = 0;
            SlotIndex = 0;
        }
        /// <summary>
        ///  создать копию stCraftStock
        /// </summary>
        public stCraftStock Clone() {
            // Goes through the copy constructor, so static items stay shared and all other items
            // are duplicated.
            return new stCraftStock(this);
        }
        /// <summary>
        /// сериализация класса/структуры
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public void SerializeToBinFile(string fileName) {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName) {
            // The data is compressed with Utils.CompressData, so it has to be read back with
            // DeserializeFromBinFileZip and not with the plain loader.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// сериализация класса/структуры в бинарный массив
        /// </summary>
        public byte[] SerializeBin() {
            // Each call makes a fresh writer whose saved-object set starts empty, so the item is
            // written in full in the returned array.
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// сериализация класса/структуры в бинарный поток
        /// </summary>
        /// <param name="bw">бинарный поток</param>
        public void SerializeBin(GBufferWriter bw) {     
            // Item encoding: -1 for null, -2 followed by the long static ID for static items, or
            // else the item's HashID.
            if(Item == null) bw.Write((int)-1);
            else if (Item.Static_ObjectID != 0) {
                bw.Write((int)-2);
                bw.Write((long)Item.Static_ObjectID);
            }
            else {
                int hashObj = Item.HashID;
                bw.Write((int)hashObj);
                // The item's body follows its hash only the first time that hash is written
                // through this writer; later references write the hash alone.
                if (!bw.ContainSavedObject(hashObj)) {
                    bw.AddToSaveObject(hashObj);
                    Item.SerializeBin(bw);
                }
            }
            // The integers come after the whole item body. DeserializeBin reads them in this same
            // order, so the order of these writes must match it.
            bw.Write((int)Quantity);
            bw.Write((int)SlotIndex);
        }
        /// <summary> 
        /// сериализация класса/структуры в двоичный файл с устойчивостью к будущим изменениям класса
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public void SerializeToBinFileVersionSafe(string fileName) {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName) {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// сериализация класса/структуры в бинарный массив с устойчивостью к будущим изменениям класса
        /// </summary>
        public byte[] SerializeBinVersionSafe() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// сериализация класса/структуры в бинарный поток с устойчивостью к будущим изменениям класса
        /// </summary>
        /// <param name="bw">бинарный поток</param>
        public void SerializeBinVersionSafe(GBufferWriter bw) {
                // Writes a field count, then three blocks, each made of a key string, a name key
                // string, an Int32 slot and the field's value. DeserializeBinVersionSafe reads the
                // count and then one block per pass.
                bw.Write((int)3);
                // These key strings must equal the keys registered in the static constructor;
                // otherwise the reader falls back to the second key and then skips the block.
                bw.Write(Utils.GetHash(3531678682950602731, 6521831278073530071));
                bw.Write(Utils.GetHash("Item", "clItem"));
                // сохранить позицию записи BlockSize
                int oldPos = bw.Position;
                    bw.Write(oldPos); // Запись BlockSize (заполнить до конца процедуры)
                    if(Item == null) bw.Write((int)-1);
                    else if (Item.Static_ObjectID != 0) {
                        bw.Write((int)-2);
                        bw.Write((long)Item.Static_ObjectID);
                    }
                    else {
                        int hashObj1 = Item.HashID;
                        bw.Write((int)hashObj1);
                        if (!bw.ContainSavedObject(hashObj1)) {
                            bw.AddToSaveObject(hashObj1);
                            // The nested item uses its field-tagged form, which matches the
                            // ReadField Item reader that calls DeserializeBinVersionSafe.
                            Item.SerializeBinVersionSafe(bw);
                        }
                    }
                    // записать реальный BlockSize
                    int pos1 = bw.Position;
                    bw.Position = oldPos;
                bw.Write(pos1);
                bw.Position = pos1;
                // Quantity and SlotIndex repeat the same header, slot and back-patch pattern, each
                // holding a single Int32.
                bw.Write(Utils.GetHash(3993026706272246644, 1));
                bw.Write(Utils.GetHash("Quantity", "int"));
                // сохранить позицию записи BlockSize
                oldPos = bw.Position;
                    bw.Write(oldPos); // Запись BlockSize (заполнить до конца процедуры)
                    bw.Write((int)Quantity);
                    // записать реальный BlockSize
                    int pos2 = bw.Position;
                    bw.Position = oldPos;
                bw.Write(pos2);
                bw.Position = pos2;
                bw.Write(Utils.GetHash(4610968707890967728, 1));
                bw.Write(Utils.GetHash("SlotIndex", "int"));
                // сохранить позицию записи BlockSize
                oldPos = bw.Position;
                    bw.Write(oldPos); // Запись BlockSize (заполнить до конца процедуры)
                    bw.Write((int)SlotIndex);
                    // записать реальный BlockSize
                    int pos3 = bw.Position;
                    bw.Position = oldPos;
                bw.Write(pos3);
                bw.Position = pos3;
        }
        /// <summary>
        /// десериализация класса/структуры из двоичного файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public void DeserializeFromBinFile(string fileName) {
            // If the file is absent nothing happens and the struct keeps its current values; the
            // Zip and version-safe file loaders behave the same way.
            if (System.IO.File.Exists(fileName)) {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName) {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// десериализация класса/структуры из двоичного массива
        /// </summary>
        public void DeserializeBin(byte[] data) {
            // Each fresh reader starts with an empty set of read objects, so a hash seen for the
            // first time is expected to be followed by its type name and body.
            using (GBufferReader br = new GBufferReader(data, 0))
                DeserializeBin(br);
        }
        public void DeserializeBinZip(byte[] data) {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
                DeserializeBin(br);
        }
        /// <summary>
        /// десериализация класса/структуры из буфера
        /// </summary>
        /// <param name="br">буфер</param>
        public void DeserializeBin(GBufferReader br) {
            // Reads back exactly what SerializeBin writes: the Item reference encoding, then
            // Quantity, then SlotIndex.
            int hashObj = 0;
            
                hashObj = br.ReadInt32();
                if (hashObj == -1) Item = null;
                else if (hashObj == -2) {
                    long staticObj = br.ReadInt64();
                    if (staticObj != 0 && ClassCreator.StaticObjects.ContainsKey(staticObj))
                        Item = (clItem)ClassCreator.StaticObjects[staticObj];
                    else Item = null;
                }
                else if (br.ContainReadObject(hashObj))
                    Item = (clItem)br.GetReadObject(hashObj);
                else {
                    Item = ClassCreator.Create(br.ReadString()) as clItem;
                    if (Item != null) {
                        // The item is registered before its body is read, so a reference to the
                        // same hash inside that body returns this instance.
                        br.AddToReadObject(hashObj, Item);
                        Item.DeserializeBin(br);
                    }
                }
            // The integers are read only after any item body has been consumed, which keeps the
            // reader aligned with the writer's order.
            Quantity = br.ReadInt32();
            SlotIndex = br.ReadInt32();
        }
        /// <summary>
        /// десериализация класса/структуры из бинарного массива
        /// </summary>
        public static stCraftStock DeserializeObject(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// десериализация класса/структуры из бинарного потока
        /// </summary>
        public static stCraftStock DeserializeObject(GBufferReader br) {
            // Starts from the default struct, with Item null and both integers 0, before reading.
            stCraftStock ret = new stCraftStock();
            ret.DeserializeBin(br);
            return ret;
        }
        /// <summary>
        /// десериализация класса/структуры из бинарного потока с устойчивостью к будущим изменениям класса
        /// </summary>
        /// <param name="br">бинарный считыватель</param>
        public bool DeserializeBinVersionSafe(GBufferReader br) {
            // Returns false when reading throws. The exception is logged through Error.AddError
            // instead of being rethrown, and fields read before the failure keep their new values.
            bool rc = true;
            try {
                // The count comes from the stream and is not fixed at three, so streams holding
                // more or fewer field blocks are still walked block by block.
                int cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++) {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (System.Exception ex) {
                rc = false;
                Error.AddError(ex.Message, "");
            }
            return rc;
        }
        void DeserializeFieldVersionSafe(GBufferReader br)  {
            // The block header holds two key strings and the absolute position where this field's
            // data ends.
            string hashName = br.ReadString();
            string name = br.ReadString();
            int blockSize = br.ReadInt32();
            // The first key is tried, then the second, each logged on a miss; a block matching
            // neither key is skipped.
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, ref this);
            else {
                Error.AddError("DeserializeBinVersionSafe: HashID stCraftStock." + name + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(name))
                    ReadField[name](br, ref this);
                else {
                    Error.AddError("DeserializeBinVersionSafe: HashName stCraftStock." + name + " not found. Goto next field.", "");
                    // blockSize holds an absolute end position, not a length, so assigning it to
                    // Position jumps straight past the unknown field's data.
                    br.Position = blockSize;
                }


            }
        	
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName) {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// десериализация класса/структуры из двоичного массива с устойчивостью к будущим изменениям класса
        /// </summary>
        /// <param name="data">данные</param>
        public void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                // The bool result is dropped here, so through this overload and the file loaders a
                // failure shows only in the Error log.
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data) {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0)) {
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// десериализация класса/структуры из бинарного массива с устойчивостью к будущим изменениям класса
        /// </summary>
        public static stCraftStock DeserializeObjectVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// десериализация класса/структуры из бинарного потока с устойчивостью к будущим изменениям класса
        /// </summary>
        public static stCraftStock DeserializeObjectVersionSafe(GBufferReader br) {
            // Starts from the default struct, so fields missing from the stream stay null or 0.
            stCraftStock ret = new stCraftStock();
            ret.DeserializeBinVersionSafe(br);
            return ret;
        }
        
        //-------------- Save/Load TSV --------------------

        public void CalcMaxSize(LogicEngine.ProgressCalc pc) {
            // Counts the records Save will emit so a progress display knows its total: one step
            // for the opening record, one for each nonzero integer and one for the closing record.
            // An item seen for the first time adds its own count, while a static or repeated item
            // adds one step.
            pc.MaxValue++;
            if (Item != null) {
                if (Item.clItem_ObjectID != 0)  
                    pc.IncMax(1);
                else {
                    // Items are keyed by GetHashCode in pc.ObjSet, as Save does in fs.ObjSet, so
                    // an item shared several times is expanded only once.
                    if (!pc.ObjSet.Contains(Item.GetHashCode())) {
                        pc.ObjSet.Add(Item.GetHashCode());
                        Item.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            if (Quantity != 0) pc.IncMax(1);
            if (SlotIndex != 0) pc.IncMax(1);
            pc.MaxValue++;
        }

        public void Save(string fileName, LogicEngine.ProgressCalc prg = null) {
            // The progress total has to be known before any record is written, so CalcMaxSize runs
            // first.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null; 
            // The whole content is built in memory and then written to the file in one call,
            // whereas SaveStr hands the file name straight to FileStringSaver.
            using (LogicEngine.FileStringSaver sw = new LogicEngine.FileStringSaver(prg)) { 
                // The hash is GetHashCode cast to uint, so it is written as non-negative decimal
                // text.
                Save(sw, "stCraftStock", "43030B0CE09D7CF4", ((uint)this.GetHashCode()).ToString(), "" );
                data = sw.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }
        public void SaveStr(string fileName, LogicEngine.ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            using (LogicEngine.FileStringSaver sw = new LogicEngine.FileStringSaver(fileName, prg)) {
                Save(sw, "stCraftStock", "43030B0CE09D7CF4", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        public void Save(LogicEngine.FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
            // When objID is empty, the opening record carries only the name, key and hash, without
            // class or field IDs.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "43030B0CE09D7CF4", FieldID = objID, KeyValue = key, Hash = objHash }); else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Item != null) {
                // A static item becomes a single 'P' record carrying its ID. A new item is
                // expanded through Item.Save, and an item already written becomes a 'P' record
                // carrying its hash.
                if (Item.clItem_ObjectID != 0) {
                    fs.Write(new FSItem('P') { Name = "Item", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "31030B0CEE170FEB", StaticID = Item.clItem_ObjectID.ToString() });
                }
                else {
                    // The hash is added before Item.Save runs, so any reference back to this item
                    // from inside it takes the 'P' branch and is not expanded again.
                    if (!fs.ObjSet.Contains(Item.GetHashCode())) {
                        fs.ObjSet.Add(Item.GetHashCode());
                        Item.Save(fs, "Item", "31030B0CEE170FEB", ((uint)Item.GetHashCode()).ToString(), "");
                    }
                    else fs.Write(new FSItem('P') { Name = "Item", Hash = ((uint)Item.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "31030B0CEE170FEB" });
                }
            }
            // Zero values are left out. Because Load does not reset absent fields, loading a saved
            // Quantity of 0 into a struct holding 4 leaves it at 4.
            if (Quantity != 0) fs.Write(new FSItem('P') { Name = "Quantity", FieldType = "Int", FieldID = "376A14A226015B74", Value = Quantity.ToString() });
            if (SlotIndex != 0) fs.Write(new FSItem('P') { Name = "SlotIndex", FieldType = "Int", FieldID = "3FFD739C204874B0", Value = SlotIndex.ToString() });
            // The closing 'E' record is what makes Load return, and for a nested item it is what
            // ends that item's own Load.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public void Load(string fileName, LogicEngine.ProgressCalc prg = null) {
            if (System.IO.File.Exists(fileName)) {
                byte[] data = System.IO.File.ReadAllBytes(fileName);
                using (LogicEngine.FileStringLoader sr = new LogicEngine.FileStringLoader(data, prg)) {
                    Load(sr);
                }   
            }
        }
        public void LoadStr(string fileName, LogicEngine.ProgressCalc prg = null) {
            if (System.IO.File.Exists(fileName)) {
                using (LogicEngine.FileStringLoader sr = new LogicEngine.FileStringLoader(fileName, prg)) {
                    Load(sr);
                }   
            } 
        }
        public stCraftStock(LogicEngine.FileStringLoader sr) {
            // The struct must be fully assigned before an instance method such as Load can be
            // called from its constructor.
            this = default(stCraftStock);
            Load(sr);
        }
        public void Load(LogicEngine.FileStringLoader sr) {
            // Reads records until the first 'E' record or the end of the data. Records whose
            // FieldID matches no case are read and dropped.
            while (!sr.EndFile) {
                FSItem t = sr.Read();
                if (t.Mode == 'E') return;
                switch (t.FieldID) {
                    case "31030B0CEE170FEB":
                        FSItem Item = t;
                        // The item is read only if the record declares a class field of the
                        // expected class ID; otherwise the matching records are skipped below.
                        bool IsItem_class = Item.FieldType == "Class" && Item.ClassID == "5A8232FE469AC6D7";
                        if (IsItem_class) {
                    if (Item.Mode == 'E' && Item.FieldID == "31030B0CEE170FEB") { break; }
                    long staticIDItem = 0; 
                    uint refIDItem = 0; 
                    clItem vItem = null;
                    // A StaticID that is empty, "0" or unparsable leaves staticIDItem at 0, and
                    // the hash lookup is tried next.
                    if (!string.IsNullOrEmpty(Item.StaticID) && Item.StaticID != "0") long.TryParse(Item.StaticID, out staticIDItem);
                    if (staticIDItem != 0 && ClassCreator.StaticObjects.ContainsKey(staticIDItem)) vItem = (clItem)ClassCreator.StaticObjects[staticIDItem];
                    else {
                if (!string.IsNullOrEmpty(Item.Hash) && Item.Hash != "0") uint.TryParse(Item.Hash, out refIDItem);
                                if (refIDItem != 0 && sr.Exists(refIDItem)) vItem = (clItem)sr.Objects[refIDItem];
                                else if (Item.Mode != 'P') {
                                    vItem = new clItem();
                                    if (refIDItem != 0) sr.Objects[refIDItem] = vItem;
                                    vItem.Load(sr);
                                }
                    }
                    this.Item = vItem; 
                    }
                    else {
                        // When the type does not match, records are read and discarded until an
                        // 'E' record with this field's ID appears or the data ends.
                        if (Item.Mode != 'E' || (Item.Mode == 'E' && Item.FieldID != "31030B0CEE170FEB")) 
                            do {
                                Item = sr.Read();
                            }
                            while ((Item.Mode != 'E' || Item.FieldID != "31030B0CEE170FEB") && !sr.EndFile);
                    }
                            break;
                //------------- Quantity  ------------------
                    case "376A14A226015B74":
                        FSItem Quantity = t;
                        // The field is read only when FieldType is "Int"; an 'E' record for this
                        // same field ends the case without changing the value.
                        bool IsQuantity_int = Quantity.FieldType == "Int"; if (IsQuantity_int && Quantity.Mode == 'E' && Quantity.FieldID == "376A14A226015B74") break;
                        if (IsQuantity_int) {
                        this.Quantity = Quantity.AsInt();
                    }
                    else {
                        if (Quantity.Mode != 'E' || (Quantity.Mode == 'E' && Quantity.FieldID != "376A14A226015B74")) 
                            do {
                                Quantity = sr.Read();
                            }
                            while ((Quantity.Mode != 'E' || Quantity.FieldID != "376A14A226015B74") && !sr.EndFile);
                    }
                            break;
                //------------- SlotIndex  ------------------
                    case "3FFD739C204874B0":
                        FSItem SlotIndex = t;
                        bool IsSlotIndex_int = SlotIndex.FieldType == "Int"; if (IsSlotIndex_int && SlotIndex.Mode == 'E' && SlotIndex.FieldID == "3FFD739C204874B0") break;
                        if (IsSlotIndex_int) {
                        this.SlotIndex = SlotIndex.AsInt();
                    }
                    else {
                        if (SlotIndex.Mode != 'E' || (SlotIndex.Mode == 'E' && SlotIndex.FieldID != "3FFD739C204874B0")) 
                            do {
                                SlotIndex = sr.Read();
                            }
                            while ((SlotIndex.Mode != 'E' || SlotIndex.FieldID != "3FFD739C204874B0") && !sr.EndFile);
                    }
                            break;
                }
            }
        }

        /// <summary>
        /// Looks for a root object named "stCraftStock" and applies it only if it has at least one
        /// field. The root is freed in the finally block whether or not applying it throws.
        /// </summary>
        public void LoadMod(string data) {
            using (GStringReader rdr = new GStringReader(data))
                if (rdr.RootObject != null) {
                    ReadItem obj = rdr.RootObject.ReadObject("stCraftStock");
                    try {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {
                            LoadMod(obj);
                        }
                    }
                    catch (System.Exception ex) {
                        throw ex;
                    }
                        finally {
                        rdr.RootObject.Free();
                    }
                }
        }
        /// <summary>
        /// Partial update: only the fields present in sr change, and absent ones keep their current
        /// values.
        /// </summary>
        public void LoadMod(ReadItem sr) {
            if (sr == null) return;
            int hash = 0; long staticID = 0;
			ReadItem newDataItem = null;
            // десериализация поля Item
            if (sr.Exists("Item")) {
				newDataItem = sr.ReadObject("Item");
				if (newDataItem != null) { 
					// With a ValueID, the item is looked up in ClassCreator.AllStaticObjects; an
					// ID of 0 or an unknown ID leaves Item unchanged.
					if (newDataItem.Exists("ValueID")) {
						staticID = newDataItem.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) 
							Item = (clItem)ClassCreator.AllStaticObjects[staticID];
					}
					else {
						// Without ValueID newDataItem is passed to the existing Item, and Item must
						// be non-null here.
						Item.LoadMod(newDataItem); 
					}
				}
            }
            // Each integer is overwritten only when its key exists, so a mod can change one value
            // without touching the other.
            if (sr.Exists("Quantity")) {
                Quantity = sr.ReadInt32("Quantity");
            }
            if (sr.Exists("SlotIndex")) {
                SlotIndex = sr.ReadInt32("SlotIndex");
            }
        }


        /// <summary>
        /// Uses the same parse, check and free steps as LoadMod(string), but applies InitMod.
        /// </summary>
        public void InitMod(string data) {
            using (GStringReader rdr = new GStringReader(data))
                if (rdr.RootObject != null) {
                    ReadItem obj = rdr.RootObject.ReadObject("stCraftStock");
                    try {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {
                            InitMod(obj);
                        }
                    }
                    catch (System.Exception ex) {
                        throw ex;
                    }
                    finally {
                        rdr.RootObject.Free();
                    }
                }
        }
        /// <summary>
        /// Only Item's static reference is applied; Quantity, SlotIndex and nested item data in sr
        /// are ignored here.
        /// </summary>
        public void InitMod(ReadItem sr) {
            if (sr == null) 
                return;
            int hash = 0; long staticID = 0;
			ReadItem newDataItem = null;
            // десериализация поля Item
            if (sr.Exists("Item")) {
				newDataItem = sr.ReadObject("Item");
				if (newDataItem != null) { 
					if (newDataItem.Exists("ValueID")) {
						staticID = newDataItem.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) 
							Item = (clItem)ClassCreator.AllStaticObjects[staticID];
					}
				}
            }
        }

        //-------------- Serialize Deserialize --------------------
        public string Serialize(string tag_name) {
            // An empty tag falls back to the type name, which is also the name Deserialize looks
            // for by default.
            if(tag_name == "")  tag_name = "stCraftStock";
            using (GStringWriter sw = new GStringWriter()) {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        public void Serialize(GStringWriter sw, string tag_name) {
            if(tag_name == "")  tag_name = "stCraftStock";
            
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this ClassID with its own constant and returns the default
            // struct when they differ.
            sw.WriteField("ClassID", 4828715375407234292);
            if (Item != null) {
                // A static item is written as its ObjectID. Any other item is written as its hash,
                // followed by a nested "Item" object the first time that hash appears on this
                // writer.
                if (Item.clItem_ObjectID != 0) {
                    sw.WriteField("Item.ObjectID", Item.clItem_ObjectID);
                } else { 
                    sw.WriteField("Item.Hash", Item.GetHashCode()); 
                    // The hash joins sw.ObjSet only after Item.Serialize returns.
                    if (!sw.ObjSet.Contains(Item.GetHashCode())) { 
                        Item.Serialize(sw, "Item");
                        sw.ObjSet.Add(Item.GetHashCode());
                    }
                } 
            }
            // Unlike the record format, both integers are always written, including zeros.
            sw.WriteField("Quantity", Quantity);
            sw.WriteField("SlotIndex", SlotIndex);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns the default struct when the root, the tagged object or its fields are missing,
        /// or when ClassID differs. Exceptions propagate after the root is freed.
        /// </summary>
        public static stCraftStock Deserialize(string data, string tag_name, bool isStatic = false) {
            if(tag_name == "")  tag_name = "stCraftStock";
            using (GStringReader rdr = new GStringReader(data))
                if (rdr.RootObject != null) {
                    ReadItem obj = rdr.RootObject.ReadObject(tag_name); 
                    try {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {
                            long cid = obj.ReadInt64("ClassID");
                            if (cid == 4828715375407234292)
                                return (new stCraftStock(obj, false));
                        }
                    }
                    catch (System.Exception ex) {
                        throw ex;
                    }
                        finally {
                        rdr.RootObject.Free();
                    }
                }
        	return default(stCraftStock);
        }
                
        /// <summary>
        /// Reads the layout written by Serialize: Item by ObjectID or by hash with an optional
        /// nested object, then the two integers.
        /// </summary>
        public stCraftStock(ReadItem sr, bool isStatic = false) {
            this.Item = null;
            if (sr != null) {
            int hash = 0; long staticID = 0;
            // десериализация поля Item
            if (sr.Exists("Item.ObjectID")) {
                            staticID = sr.ReadInt64("Item.ObjectID");
                            if (staticID != 0 &&  ClassCreator.StaticObjects.ContainsKey(staticID))
                                Item = (clItem)ClassCreator.StaticObjects[staticID];
                        }
                        else if (sr.Exists("Item") || sr.Exists("Item.Hash")) { 
                                hash = sr.ReadInt32("Item.Hash"); 
                                // A hash already registered on the shared StringReader resolves to
                                // that same instance, so repeated references share one item.
                                if (hash != 0 && sr.StringReader.Exists(hash)) {
                                    Item = (clItem)sr.StringReader.Objects[hash];
                                } 
                                else {
                                    // A new item is filled from the nested "Item" object and
                                    // registered under its hash only after it is deserialized.
                                    Item = new clItem();
                                    ReadItem sr1 = sr.ReadObject("Item");
                                    Item.Deserialize(sr1, isStatic);
                                    if (hash != 0) sr.StringReader.Objects[hash] = Item;
                                }
                        }
                        Quantity = sr.ReadInt32("Quantity");
                        SlotIndex = sr.ReadInt32("SlotIndex");
            } else {
                // With no ReadItem, the struct is all zero and Item is null.
                Quantity = 0;
                SlotIndex = 0;
            }
        }

    }

}
