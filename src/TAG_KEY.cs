/*
 * Holds five static text values (HomeLocation, TraveLocation, CharacterName, AnimalName,
 * PlayerName) and moves them to and from four formats: a plain binary layout, a tagged binary
 * layout with per-field keys and end offsets, a stream of FileStringSaver/FileStringLoader items,
 * and a named-object text form read and written through GStringReader/GStringWriter. The plain
 * binary writer and reader must keep the same field order, because nothing in that layout
 * identifies a field. The tagged reader finds each field through the ReadField table filled by the
 * static constructor, and it can jump over fields it does not know. The static events wrap the
 * binary and named-text paths. The mod loaders parse a text file again and pass it on to
 * TagValues.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Diagnostics; //Process



#region Generator C# from GD V.: 7334.14888
namespace LogicEngine
{
    #pragma warning disable

  public static class TAG_KEY
  {
    /// <summary>
    /// Returns the directory of the running executable's main module with a trailing backslash.
    /// When the text contains "file:\", the first six characters are removed, which is the length
    /// of that prefix.
    /// </summary>
    public static string SourcePath {
      get {
        string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
        if (path.IndexOf("file:\\") > -1) path = path.Substring(6);
        return path;
      }
    }

    /// <summary>
    /// Reader for one field in the tagged binary layout: it consumes the value from the buffer and
    /// stores it in the matching property.
    /// </summary>
    private delegate void DReadTAG_KEYField(GBufferReader br);

    /// <summary>
    /// The static constructor fills this once with two keys per field: one hashed from the name and
    /// type text, and one from a number and 4. Both keys point to the same reader.
    /// DeserializeFieldVersionSafe tries the stored hash key first and the field name second.
    /// </summary>
    private static Dictionary<string, DReadTAG_KEYField> ReadField =
      new System.Collections.Generic.Dictionary<string, DReadTAG_KEYField>();

    /// <summary>
    /// Hooks raised around saving and loading. Serialize and both SerializeBin forms raise the
    /// before and after pair, while the tagged reader raises the deserialize pair once per field
    /// rather than once per call.
    /// </summary>
    public static Action OnBeforeSerialize;
    public static Action OnAfterSerialize;
    public static Action OnBeforeDeserialize;
    public static Action OnAfterDeserialize;

    /// <summary>
    /// Runs before any member is first used, so the lookup table is ready before any tagged read.
    /// Adding a property needs a line here, plus matching writes and reads in every format below.
    /// </summary>
    static TAG_KEY() {
        ReadField[Utils.GetHash("HomeLocation", "string")] = ReadField[Utils.GetHash(7692991698228338450, 4)] = (GBufferReader br) => { HomeLocation = br.ReadString(); };
        ReadField[Utils.GetHash("TraveLocation", "string")] = ReadField[Utils.GetHash(4882745531016767037, 4)] = (GBufferReader br) => { TraveLocation = br.ReadString(); };
        ReadField[Utils.GetHash("CharacterName", "string")] = ReadField[Utils.GetHash(7404761366205064629, 4)] = (GBufferReader br) => { CharacterName = br.ReadString(); };
        ReadField[Utils.GetHash("AnimalName", "string")] = ReadField[Utils.GetHash(3117399343043136753, 4)] = (GBufferReader br) => { AnimalName = br.ReadString(); };
        ReadField[Utils.GetHash("PlayerName", "string")] = ReadField[Utils.GetHash(3297555446779200029, 4)] = (GBufferReader br) => { PlayerName = br.ReadString(); };
    }
    public static void InitValues() {}


      /// <summary>
      /// Only this class assigns these. They are null until a load or deserialize fills them.
      /// </summary>
      public static string HomeLocation { get; private set; }
      public static string TraveLocation { get; private set; }
      public static string CharacterName { get; private set; }
      public static string AnimalName { get; private set; }
      public static string PlayerName { get; private set; }
      /// <summary>
      /// Writes the plain binary layout, replacing any existing file.
      /// </summary>
      public static void SerializeToBinFile(string fileName) {
      byte[] data = TAG_KEY.SerializeBin();
      System.IO.File.WriteAllBytes(fileName, data);
    }

    public static byte[] SerializeBin() {
      // The writer is disposed after ToArray has copied out the bytes.
      using (GBufferWriter bw = new GBufferWriter()) {
        TAG_KEY.SerializeBin(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Writes the five strings back to back with no names or sizes, so
    /// DeserializeBin(GBufferReader) must read them in exactly this order. Reordering or inserting
    /// a property here breaks every file written before the change.
    /// </summary>
    public static void SerializeBin(GBufferWriter bw) {
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      bw.Write(HomeLocation);
      bw.Write(TraveLocation);
      bw.Write(CharacterName);
      bw.Write(AnimalName);
      bw.Write(PlayerName);
      if (OnAfterSerialize != null) OnAfterSerialize();
    }

    public static void SerializeToBinFileVersionSafe(string fileName) {
      byte[] data = TAG_KEY.SerializeBinVersionSafe();
      System.IO.File.WriteAllBytes(fileName, data);
    }

    public static byte[] SerializeBinVersionSafe() {
      using (GBufferWriter bw = new GBufferWriter()) {
        TAG_KEY.SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Layout: a field count, then for each field a numeric hash, a name hash, an int slot and the
    /// value. The slot first receives its own offset as a placeholder. After the value is written,
    /// the writer seeks back, overwrites the slot with the end offset, and returns to that end.
    /// Example: if the slot sits at offset 40 and the string ends at 57, the slot holds 57, which
    /// lets a reader skip the value without knowing its type.
    /// </summary>
    public static void SerializeBinVersionSafe(GBufferWriter bw) {
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      #region Compile level constants
            // Field count that DeserializeBinVersionSafe(GBufferReader) reads to know how many
            // records follow. It must match the number of field regions below.
            bw.Write(5);
      #endregion Compile level constants
      
      #region HomeLocation
      bw.Write(Utils.GetHash(7692991698228338450, 4));
      bw.Write(Utils.GetHash("HomeLocation", "string"));
      int nmHomeLocation = bw.Position;
      bw.Write(nmHomeLocation); //sizeField
      bw.Write(HomeLocation);
      int sizeHomeLocation = bw.Position;
      bw.Position = nmHomeLocation;
      bw.Write(sizeHomeLocation);
      bw.Position = sizeHomeLocation;
      #endregion HomeLocation

      #region TraveLocation
      bw.Write(Utils.GetHash(4882745531016767037, 4));
      bw.Write(Utils.GetHash("TraveLocation", "string"));
      int nmTraveLocation = bw.Position;
      bw.Write(nmTraveLocation); //sizeField
      bw.Write(TraveLocation);
      int sizeTraveLocation = bw.Position;
      bw.Position = nmTraveLocation;
      bw.Write(sizeTraveLocation);
      bw.Position = sizeTraveLocation;
      #endregion TraveLocation

      #region CharacterName
      bw.Write(Utils.GetHash(7404761366205064629, 4));
      bw.Write(Utils.GetHash("CharacterName", "string"));
      int nmCharacterName = bw.Position;
      bw.Write(nmCharacterName); //sizeField
      bw.Write(CharacterName);
      int sizeCharacterName = bw.Position;
      bw.Position = nmCharacterName;
      bw.Write(sizeCharacterName);
      bw.Position = sizeCharacterName;
      #endregion CharacterName

      #region AnimalName
      bw.Write(Utils.GetHash(3117399343043136753, 4));
      bw.Write(Utils.GetHash("AnimalName", "string"));
      int nmAnimalName = bw.Position;
      bw.Write(nmAnimalName); //sizeField
      bw.Write(AnimalName);
      int sizeAnimalName = bw.Position;
      bw.Position = nmAnimalName;
      bw.Write(sizeAnimalName);
      bw.Position = sizeAnimalName;
      #endregion AnimalName

      #region PlayerName
      bw.Write(Utils.GetHash(3297555446779200029, 4));
      bw.Write(Utils.GetHash("PlayerName", "string"));
      int nmPlayerName = bw.Position;
      bw.Write(nmPlayerName); //sizeField
      bw.Write(PlayerName);
      int sizePlayerName = bw.Position;
      bw.Position = nmPlayerName;
      bw.Write(sizePlayerName);
      bw.Position = sizePlayerName;
      #endregion PlayerName
      
      if (OnAfterSerialize != null) OnAfterSerialize();
    }

    /// <summary>
    /// A missing file is ignored silently and leaves the current values unchanged.
    /// </summary>
    public static void DeserializeFromBinFile(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        TAG_KEY.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    }

    public static void DeserializeBin(byte[] data) {
      using (GBufferReader br = new GBufferReader(data)) {
        TAG_KEY.DeserializeBin(br);
      }
    }

    /// <summary>
    /// Counterpart of SerializeBin(GBufferWriter): reads the five strings in the same fixed order.
    /// </summary>
    public static void DeserializeBin(GBufferReader br) {
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      HomeLocation = br.ReadString();
      TraveLocation = br.ReadString();
      CharacterName = br.ReadString();
      AnimalName = br.ReadString();
      PlayerName = br.ReadString();
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    /// <summary>
    /// Reads the leading count, then one record per count. No deserialize events are raised here,
    /// only inside each record.
    /// </summary>
    public static void DeserializeBinVersionSafe(GBufferReader br) {
      int nAllField = br.ReadInt32();
      for (int i = 0; i < nAllField; i++) {
        TAG_KEY.DeserializeFieldVersionSafe(br);
      }
    }

    /// <summary>
    /// Reads the key, the name and the end offset written by SerializeBinVersionSafe, then
    /// dispatches to the matching reader. If the hash key is unknown, the name is tried as a second
    /// key. If neither key is registered, two errors are logged and the record is skipped.
    /// </summary>
    private static void DeserializeFieldVersionSafe(GBufferReader br) {
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      string hashKey = br.ReadString();
      string keyName = br.ReadString();
      int nStartField = br.ReadInt32();
      if (ReadField.ContainsKey(hashKey)) ReadField[hashKey](br);
      else {
        Error.AddError("DeserializeBinVersionSafe: HashID TAG_KEY." + keyName + " not found. Try load by hashName...");        
        if (ReadField.ContainsKey(keyName)) ReadField[keyName](br);
        else {
           Error.AddError("DeserializeBinVersionSafe: HashName TAG_KEY." + keyName + " not found. Goto next field.");
           // nStartField holds the end offset patched in by the writer, so this lands just after
           // the unknown value and the next record starts at the right place.
           br.Position = nStartField;
        }
      }
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    /// <summary>
    /// Tagged counterpart of DeserializeFromBinFile; a missing file is likewise ignored.
    /// </summary>
    public static void DeserializeFromBinFileVersionSafe(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        TAG_KEY.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    }

    public static void DeserializeBinVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data)) {
        TAG_KEY.DeserializeBinVersionSafe(br);
      }
    }


    #region Save/Load to string file        

    /// <summary>
    /// Adds to the progress maximum: one step for the opening item, one IncMax per field that
    /// compares unequal to the empty string, and one step for the closing item. This matches the
    /// items Save(FileStringSaver, ...) writes when every field holds text.
    /// </summary>
    private static void CalcMaxSize(ProgressCalc pc) {
       pc.MaxValue++;
       if (HomeLocation != "") pc.IncMax(); //String
       if (TraveLocation != "") pc.IncMax(); //String
       if (CharacterName != "") pc.IncMax(); //String
       if (AnimalName != "") pc.IncMax(); //String
       if (PlayerName != "") pc.IncMax(); //String
       pc.MaxValue++;
    }

    /// <summary>
		/// Сохранить статический класс TAG_KEY
		/// </summary>
		public static void Save(string fileName, ProgressCalc prg = null) {
      // The maximum is raised before any item is written, so the total is in place while progress
      // is reported during saving.
      if (prg != null) CalcMaxSize(prg);
      byte[] data=null;
			// Items go into an in-memory saver first; the file is written only after the saver has
			// been disposed.
			using (FileStringSaver fs = new FileStringSaver(prg)) {
        TAG_KEY.Save(fs, "TAG_KEY", "74C2FF30B4067719");
        data = fs.ToArray();
      }
			System.IO.File.WriteAllBytes(fileName, data);
		}

		/// <summary>
    /// Сохранить статический класс TAG_KEY в строковый файл
		/// </summary>
		/// <param name="fileName"></param>
    /// <param name="prg">калькулятор прогесса</param>
		public static void SaveStr(string fileName, ProgressCalc prg = null) {
      if (prg != null) CalcMaxSize(prg);
      // Here the saver is given the file name and writes to it itself.
      using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
        TAG_KEY.Save(fs, "TAG_KEY", "74C2FF30B4067719");
      }
		}

    /// <summary>
    /// Сохранить статический класс TAG_KEY
    /// </summary>
    /// <param name="fs">Поток записи</param>
    /// <param name="objName">Имя объекта (TAG_KEY)</param>
    public static void Save(FileStringSaver fs, string objName, string objID, string key = "") {
      // Stream shape: one 'O' item carrying the name, ID and static marker, then one 'P' item per
      // non-empty property, then an 'E' item with the same name and ID, where Load stops.
      fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "74C2FF30B4067719", KeyValue = key });      
          #region Save HomeLocation
          // Null or empty values are not written, so loading such a file leaves the property at
          // whatever value it held before.
          if (!string.IsNullOrEmpty(HomeLocation)) {
              fs.Write(new FSItem('P') { Name = "HomeLocation", FieldType = "String", FieldID = "6AC2FF30B8EDDF12", Value=HomeLocation.ToString() });
          }
          #endregion Save HomeLocation

          #region Save TraveLocation
          if (!string.IsNullOrEmpty(TraveLocation)) {
              fs.Write(new FSItem('P') { Name = "TraveLocation", FieldType = "String", FieldID = "43C2FF30C8E1663D", Value=TraveLocation.ToString() });
          }
          #endregion Save TraveLocation

          #region Save CharacterName
          if (!string.IsNullOrEmpty(CharacterName)) {
              fs.Write(new FSItem('P') { Name = "CharacterName", FieldType = "String", FieldID = "66C2FF3AFF3065B5", Value=CharacterName.ToString() });
          }
          #endregion Save CharacterName

          #region Save AnimalName
          if (!string.IsNullOrEmpty(AnimalName)) {
              fs.Write(new FSItem('P') { Name = "AnimalName", FieldType = "String", FieldID = "2B433A2F911F4CF1", Value=AnimalName.ToString() });
          }
          #endregion Save AnimalName

          #region Save PlayerName
          if (!string.IsNullOrEmpty(PlayerName)) {
              fs.Write(new FSItem('P') { Name = "PlayerName", FieldType = "String", FieldID = "2DC34535286DC21D", Value=PlayerName.ToString() });
          }
          #endregion Save PlayerName

      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }        
    
        
    /// <summary>
    /// Загрузить статический класс TAG_KEY
    /// </summary>
    /// <param name="fileName">Имя файла</param>
		public static void Load(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        byte[] data = System.IO.File.ReadAllBytes(fileName);
	    	// Load(FileStringLoader) consumes items until it meets an 'E' item or the data runs
	    	// out.
	    	using (FileStringLoader fs = new FileStringLoader(data, prg)) {
				  TAG_KEY.Load(fs);
	  	  }
      }
    }

    /// <summary>
    /// Загрузить статический класс TAG_KEY из строкового файла
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    public static void LoadStr(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
		  	using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
				  TAG_KEY.Load(fs);
			  }
      }
    }

    /// <summary>
    /// Загрузить статический класс TAG_KEY
    /// </summary>
    /// <param name="sr">Поток чтения</param>
    public static void Load(FileStringLoader sr) {
      // Reads items until the end of input or the first 'E' item, which ends this object. Each
      // item is matched by FieldID, not by name, so renaming a property keeps old files readable
      // as long as the ID stays the same. Unknown IDs are passed over.
      while (!sr.EndFile) {
        var item = sr.Read();
        if (item.Mode == 'E') return;

        #region Load static fields
        // When the ID matches but the type is not String, the item is treated as the start of a
        // block. Items are skipped until the 'E' item with the same FieldID or the end of input.
        switch (item.FieldID) {
          case "6AC2FF30B8EDDF12": //load HomeLocation
          if (item.FieldType == "String") {
              if (item.Mode == 'E' && item.FieldID == "6AC2FF30B8EDDF12") continue;
              HomeLocation = item.AsString();
          } else {
              while (!((item.Mode == 'E')&&(item.FieldID == "6AC2FF30B8EDDF12"))&& !sr.EndFile) item=sr.Read();
          }
          break;
          
          case "43C2FF30C8E1663D": //load TraveLocation
          if (item.FieldType == "String") {
              if (item.Mode == 'E' && item.FieldID == "43C2FF30C8E1663D") continue;
              TraveLocation = item.AsString();
          } else {
              while (!((item.Mode == 'E')&&(item.FieldID == "43C2FF30C8E1663D"))&& !sr.EndFile) item=sr.Read();
          }
          break;
          
          case "66C2FF3AFF3065B5": //load CharacterName
          if (item.FieldType == "String") {
              if (item.Mode == 'E' && item.FieldID == "66C2FF3AFF3065B5") continue;
              CharacterName = item.AsString();
          } else {
              while (!((item.Mode == 'E')&&(item.FieldID == "66C2FF3AFF3065B5"))&& !sr.EndFile) item=sr.Read();
          }
          break;
          
          case "2B433A2F911F4CF1": //load AnimalName
          if (item.FieldType == "String") {
              if (item.Mode == 'E' && item.FieldID == "2B433A2F911F4CF1") continue;
              AnimalName = item.AsString();
          } else {
              while (!((item.Mode == 'E')&&(item.FieldID == "2B433A2F911F4CF1"))&& !sr.EndFile) item=sr.Read();
          }
          break;
          
          case "2DC34535286DC21D": //load PlayerName
          if (item.FieldType == "String") {
              if (item.Mode == 'E' && item.FieldID == "2DC34535286DC21D") continue;
              PlayerName = item.AsString();
          } else {
              while (!((item.Mode == 'E')&&(item.FieldID == "2DC34535286DC21D"))&& !sr.EndFile) item=sr.Read();
          }
          break;
          
        }
        #endregion Load static fields
      }
    }

    #endregion Save/Load to string file

    /// <summary>
    /// Raises OnBeforeSerialize here, because the overload it calls raises only OnAfterSerialize.
    /// </summary>
    public static string Serialize() {
      if (OnBeforeSerialize != null) OnBeforeSerialize();      
      using (GStringWriter sw = new GStringWriter()) {
        TAG_KEY.Serialize(sw, "TAG_KEY");
        return sw.ToString();
      }
    }

    /// <param name="tag_name">Имя тэга, если не задано то соответсвует имени класса</param>
    public static void Serialize(GStringWriter sw, string tag_name)  {
      // An empty tag name falls back to the class name, and a null writer is replaced by a new
      // one.
      if (tag_name == "") tag_name = "TAG_KEY";
      GStringWriter _sw = sw;
      if (sw == null) _sw = new GStringWriter();
      // Fields are written by name, so Deserialize(ReadItem) looks each one up by name rather than
      // by position.
      _sw.WriteObject(tag_name);
          #region HomeLocation                  
          _sw.WriteField("HomeLocation", HomeLocation);
          #endregion HomeLocation
          
          #region TraveLocation                  
          _sw.WriteField("TraveLocation", TraveLocation);
          #endregion TraveLocation
          
          #region CharacterName                  
          _sw.WriteField("CharacterName", CharacterName);
          #endregion CharacterName
          
          #region AnimalName                  
          _sw.WriteField("AnimalName", AnimalName);
          #endregion AnimalName
          
          #region PlayerName                  
          _sw.WriteField("PlayerName", PlayerName);
          #endregion PlayerName
          
      _sw.WriteEndObject(tag_name);
      if (OnAfterSerialize != null) OnAfterSerialize();
    }

    /// <summary>
    /// Parses the text and looks for a TAG_KEY object under the root. It applies that object only
    /// when it has at least one field. The root is freed in finally, whether or not applying
    /// throws.
    /// </summary>
    public static void Deserialize(string data) {
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem next = sr.RootObject.ReadObject("TAG_KEY");
          try {
            if (next != null && next.Fields != null && next.Fields.Count > 0) {
              TAG_KEY.Deserialize(next);
            }
          } catch (System.Exception ex) {
            throw ex;
          } finally {
            sr.RootObject.Free();
          }
        }
      }
    }

    /// <summary>
    /// OnBeforeDeserialize fires before the null check, so a null item raises only the before
    /// event. Each property is read by its name.
    /// </summary>
    public static void Deserialize(ReadItem sr, bool isStatic = true) {
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      if (sr == null) return;
      HomeLocation = sr.ReadString("HomeLocation");
      TraveLocation = sr.ReadString("TraveLocation");
      CharacterName = sr.ReadString("CharacterName");
      AnimalName = sr.ReadString("AnimalName");
      PlayerName = sr.ReadString("PlayerName");
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    /// <summary>
    /// A missing file returns at once, before TagValues or InitMod are reached. Otherwise the file
    /// is parsed here, then TagValues.LoadMod and InitMod each read the same file again, in that
    /// order.
    /// </summary>
    public static void LoadMod(string fileName) {
      if (!System.IO.File.Exists(fileName)) return;
      string data = System.IO.File.ReadAllText(fileName);
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem next = sr.RootObject.ReadObject("TAG_KEY");
          try {
            if (next != null && next.Fields != null && next.Fields.Count > 0) {
              LoadMod(next);
            }
          } catch (System.Exception ex) {
            throw ex;
          } finally {
            sr.RootObject.Free();
          }
        }
      }
      TagValues.LoadMod(fileName);
      InitMod(fileName);
    }

    /// <summary>
    /// Returns at once on a null item; this overload changes no property.
    /// </summary>
    public static void LoadMod(ReadItem sr) {
      if (sr == null) return;
    }

    /// <summary>
    /// Uses the same parse-and-free pattern as Deserialize(string), but hands the found object to
    /// InitMod(ReadItem).
    /// </summary>
    public static void InitMod(string fileName) {
      if (!System.IO.File.Exists(fileName)) return;
      string data = System.IO.File.ReadAllText(fileName);
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem next = sr.RootObject.ReadObject("TAG_KEY");
          try {
            if (next != null && next.Fields != null && next.Fields.Count > 0) {
              InitMod(next);
            }
          } catch (System.Exception ex) {
            throw ex;
          } finally {
            sr.RootObject.Free();
          }
        }
      }
    }

    public static void InitMod(ReadItem sr) {
      if (sr == null) return;
    }
  }
    #pragma warning restore
}
#endregion Generator
