/*
 * Holds an integer X/Y coordinate as a value type with value-based equality, and reads and writes
 * it in several separate formats. These are a '#'-separated string, a raw binary pair, a tagged
 * binary layout that can skip unknown fields, a stream of FSItem records for Save/Load with
 * progress counting, and a tagged text form for Serialize/Deserialize and mod overlays. Each
 * writer has its own matching reader, the Zip variants compress or decompress with Utils around
 * the same bytes, and the formats cannot be read by one another's readers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;

namespace LogicEngine
{
  public struct stCoordinate : IEquatable<stCoordinate> // Описывает координату на поле
  {
    static public Action<stCoordinate> OnObjectCreated;

    public int X;
    public int Y;

    #region Serialize

    /// <summary>
    /// Takes the struct by ref so each lambda writes straight into the caller's instance rather
    /// than into a copy.
    /// </summary>
    private delegate void DReadstCoordinateField(GBufferReader br, ref stCoordinate obj);
    /// <summary>
    /// Each field is registered under two keys, an id hash and a name/type hash, because
    /// SerializeBinVersionSafe writes both strings per field and the reader tries one and then the
    /// other.
    /// </summary>
    private static Dictionary<string, DReadstCoordinateField> ReadField = new Dictionary<string, DReadstCoordinateField>
     {
          [Utils.GetHash(7530831263051912172, 1)] = (GBufferReader br, ref stCoordinate obj) => obj.X = br.ReadInt32()
         ,[Utils.GetHash("X", "int")] = (GBufferReader br, ref stCoordinate obj) => obj.X = br.ReadInt32()
         ,[Utils.GetHash(3603692388003976693, 1)] = (GBufferReader br, ref stCoordinate obj) => obj.Y = br.ReadInt32()
         ,[Utils.GetHash("Y", "int")] = (GBufferReader br, ref stCoordinate obj) => obj.Y = br.ReadInt32()
     };

    /// <summary>
    /// Gives "3:4" for (3,4); this form is for display only and is not what the string constructor
    /// parses.
    /// </summary>
    public override string ToString()
    {
      return X + ":" + Y;
    }

    /// <summary>
    /// Gives "3#4#" for (3,4), the form that the string constructor below reads back.
    /// </summary>
    public string SerializeStruct()
    {
      string res = "";
      res += X.ToString() + "#";
      res += Y.ToString() + "#";
      return res;
    }

    public stCoordinate(string s)
    {
      this.X = 0;
      this.Y = 0;
      // RemoveEmptyEntries drops empty pieces, so "#5#" yields only "5", which goes to X, leaving
      // Y at 0; a null s throws on Split.
      string[] res = s.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
      // int.TryParse sets its out value to 0 on failure, so "a#5#" gives X=0, Y=5.
      if (res.Length > 0 && !string.IsNullOrEmpty(res[0]))
        int.TryParse(res[0], out this.X);
      if (res.Length > 1 && !string.IsNullOrEmpty(res[1]))
        int.TryParse(res[1], out this.Y);
    }

    #endregion Serialize

    #region Operators


    /// <summary>
    /// Конструктор
    /// </summary>
    public stCoordinate(int _x, int _y)
    {
      X = _x;
      Y = _y;
    }

    public static bool operator !=(stCoordinate uin1, stCoordinate uin2)
    {
      return uin1.X != uin2.X || uin1.Y != uin2.Y;
    }

    public static bool operator ==(stCoordinate uin1, stCoordinate uin2)
    {
      return uin1.X == uin2.X && uin1.Y == uin2.Y;
    }

    /// <summary>
    /// Routes IEquatable through operator ==, so both compare X and Y and nothing else.
    /// </summary>
    public bool Equals(stCoordinate other)
    {
      return this == other;
    }

    public override bool Equals(Object obj)
    {
      if (obj == null)
        return false;
      // A boxed stCoordinate is unboxed and compared by value; any other type gives false.
      return obj is stCoordinate && Equals((stCoordinate)obj);
    }

    public override int GetHashCode()
    {
      // Multiplication binds tighter than ^, so this is (X*397)^Y; for (1,2) it gives 397^2 = 399,
      // and equal coordinates always give equal hashes, matching ==.
      return X * 397 ^ Y;
    }

    #endregion Operators

    /// <summary>
    /// As a struct method this writes into whichever storage it is called on, so calling it on a
    /// copy leaves the original unchanged.
    /// </summary>
    public void CopyFrom(stCoordinate obj)
    {
      this.X = obj.X;
      this.Y = obj.Y;
    }
    /// <summary>
    /// Конструктор для копии объектов
    /// </summary>
    public stCoordinate(stCoordinate obj)
    {
      this.X = obj.X;
      this.Y = obj.Y;
    }

    public void Clear()
    {
      this.X = (int)0;
      this.Y = (int)0;
    }

    public stCoordinate Clone()
    {
      return new stCoordinate(this);
    }

    #region Serialize

    public void SerializeToBinFile(string fileName)
    {
      byte[] data = SerializeBin();
      File.WriteAllBytes(fileName, data);
    }

    public void SerializeToBinFileZip(string fileName)
    {
      byte[] data = SerializeBin();
      byte[] data2 = Utils.CompressData(data);
      File.WriteAllBytes(fileName, data2);
    }

    /// <summary>
    /// The raw layout is X then Y with no header, read back only by DeserializeBin in the same
    /// order.
    /// </summary>
    public byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }

    public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    public void SerializeBin(GBufferWriter bw)
    {
      bw.Write(X);
      bw.Write(Y);
    }

    public void SerializeToBinFileVersionSafe(string fileName)
    {
      byte[] data = SerializeBinVersionSafe();
      File.WriteAllBytes(fileName, data);
    }

    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      byte[] data = SerializeBinVersionSafe();
      byte[] data2 = Utils.CompressData(data);
      File.WriteAllBytes(fileName, data2);
    }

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
    /// Layout is a field count (2) followed by one record per field: two key strings, a position
    /// slot, then the value.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write(2);
      // The id key for X is written here, ahead of the marker comment, and the name/type key
      // follows.
      bw.Write(Utils.GetHash(7530831263051912172, 1));

      // Start serialize field X
      bw.Write(Utils.GetHash("X", "int"));
      // Reserves a slot for the end offset of this field, which is not known until the value is
      // written.
      int IndexForLength = bw.Position;
      bw.Write(IndexForLength);
      bw.Write(X);
      // Back-patches the slot with the offset just past the value, then returns to the end, so a
      // reader that does not know the field can jump straight to pos.
      int pos = bw.Position;
      bw.Position = IndexForLength;
      bw.Write(pos);
      bw.Position = pos;

      // Start serialize field Y
      bw.Write(Utils.GetHash(3603692388003976693, 1));
      bw.Write(Utils.GetHash("Y", "int"));
      IndexForLength = bw.Position;
      bw.Write(IndexForLength);
      bw.Write(Y);
      pos = bw.Position;
      bw.Position = IndexForLength;
      bw.Write(pos);
      bw.Position = pos;

    }

    /// <summary>
    /// A missing file is ignored and the instance keeps its current values.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
      if (File.Exists(fileName))
      {
        byte[] data = File.ReadAllBytes(fileName);
        DeserializeBin(data);
      }
    }

    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        byte[] data = File.ReadAllBytes(fileName);
        byte[] data2 = Utils.DecompressData(data);
        DeserializeBin(data2);
      }
    }

    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBin(br);
      }
    }

    public void DeserializeBinZip(byte[] data)
    {
      byte[] data2 = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(data2, 0))
      {
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Expects the raw layout from SerializeBin; versioned data fed here would be misread.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
      X = br.ReadInt32();
      Y = br.ReadInt32();
    }

    public static stCoordinate DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        return DeserializeObject(br);
      }
    }

    public static stCoordinate DeserializeObject(GBufferReader br)
    {
      stCoordinate res = new stCoordinate();
      res.DeserializeBin(br);
      return res;
    }

    /// <summary>
    /// Returns false if any read throws, and logs the message; fields already read before the
    /// failure stay assigned.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool res = true;
      int Kol;
      try
      {
        Kol = br.ReadInt32(); // Счетчик полей в бинарном виде
        // Each pass consumes exactly one field record, so the count must match the records that
        // follow.
        for (int i = 0; i < Kol; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        res = false;
        Error.AddError(e.Message);
      }
      return res;
    }

    /// <summary>
    /// Reads the id key, the name/type key and the end offset, in the same order
    /// SerializeBinVersionSafe wrote them.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hash = br.ReadString();
      string ClassName = br.ReadString();
      int pos = br.ReadInt32();
      // Passing ref this lets the lambda assign X or Y on this instance.
      if (ReadField.ContainsKey(hash))
        ReadField[hash](br, ref this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID stCoordinate." + ClassName + " not found. Try load by hashName...");
        // The name/type key is tried next, since ReadField holds both kinds of key.
        if (ReadField.ContainsKey(ClassName))
          ReadField[ClassName](br, ref this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName stCoordinate." + ClassName + " not found. Goto next field.");
          // Neither key is known, so the stored end offset skips the value and keeps the reader
          // aligned for the next record.
          br.Position = pos;
        }
      }
    }

    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        byte[] data = File.ReadAllBytes(fileName);
        byte[] data2 = Utils.DecompressData(data);
        DeserializeBinVersionSafe(data2);
      }
    }

    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
      {
        byte[] data = File.ReadAllBytes(fileName);
        DeserializeBinVersionSafe(data);
      }
    }

    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBinVersionSafe(br);
      }
    }

    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] data2 = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(data2, 0))
      {
        DeserializeBinVersionSafe(br);
      }
    }

    public static stCoordinate DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Starts from a zeroed struct, so a field absent from the data ends up 0.
    /// </summary>
    public static stCoordinate DeserializeObjectVersionSafe(GBufferReader br)
    {
      stCoordinate res = new stCoordinate();
      res.DeserializeBinVersionSafe(br);
      return res;
    }


    #endregion Serialize

    #region Calc

    /// <summary>
    /// Mirrors Save: one step for the opening item, one per non-zero field, and one for the closing
    /// item; (0,5) counts 3.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      if (X != 0)
        pc.IncMax(1);
      if (Y != 0)
        pc.IncMax(1);
      pc.MaxValue++;
    }

    #endregion Calc

    #region SaveLoad

    public void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      byte[] data = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // objHash is the hash code as an unsigned string, so (0,-1), whose hash is -1, becomes
        // "4294967295".
        Save(fs, "stCoordinate", "3D02E32230DBA39E", ((uint)GetHashCode()).ToString(), "");
        data = fs.ToArray();
      }
      File.WriteAllBytes(fileName, data);
    }

    /// <summary>
    /// Hands the file name to FileStringSaver instead of collecting the bytes and writing them
    /// here.
    /// </summary>
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "stCoordinate", "3D02E32230DBA39E", ((uint)GetHashCode()).ToString(), "");
      }
    }

    /// <summary>
    /// Writes an opening 'O' item, a 'P' item for each non-zero field, and a closing 'E' item; zero
    /// fields are left out, and Load then leaves them untouched.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // Start serialize stCoordinate
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3D02E32230DBA39E", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

      // Start serialize field X
      if (X != 0) fs.Write(new FSItem('P') { Name = "X", FieldType = "Int", FieldID = "6882E322399D93EC", Value = X.ToString() });

      // Start serialize field Y
      if (Y != 0) fs.Write(new FSItem('P') { Name = "Y", FieldType = "Int", FieldID = "3202E3223AC195F5", Value = Y.ToString() });

      // End serialize stCoordinate
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    public void Load(string fileName, ProgressCalc prg = null)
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
    /// The assignment to this zeroes both fields first, so a field missing from the stream comes
    /// out as 0.
    /// </summary>
    public stCoordinate(FileStringLoader sr)
    {
      this = new stCoordinate();
      Load(sr);
    }

    /// <summary>
    /// Reads items until the first 'E' item or the end of the stream; fields with no matching item
    /// keep their current value.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem fs = sr.Read();
        if (fs.Mode == 'E') return;
        // Items are matched by FieldID only, so the opening 'O' item and unknown fields fall
        // through and are skipped.
        switch (fs.FieldID)
        {
          case "6882E322399D93EC":
            {
              // Поле стандартное поле типа Int - читаем
              FSItem fsf = fs;
              if (fs.FieldType == "Int")
              {
                if (!(fsf.Mode == 'E' && fsf.FieldID == "6882E322399D93EC"))
                  X = fsf.AsInt();
              }
              else
              {
                // A matching item whose type is not Int is skipped together with everything up to
                // its own closing 'E' item or the end of the stream.
                if (fsf.Mode != 'E' || (fsf.Mode == 'E' && fsf.FieldID != "6882E322399D93EC"))
                  do
                  {
                    fsf = sr.Read();
                  } while ((fsf.Mode != 'E' || fsf.FieldID != "6882E322399D93EC") && !sr.EndFile);
              }
              break;
            }
          case "3202E3223AC195F5":
            {
              // Поле стандартное поле типа Int - читаем
              FSItem fsf = fs;
              if (fs.FieldType == "Int")
              {
                if (!(fsf.Mode == 'E' && fsf.FieldID == "3202E3223AC195F5"))
                  Y = fsf.AsInt();
              }
              else
              {
                if (fsf.Mode != 'E' || (fsf.Mode == 'E' && fsf.FieldID != "3202E3223AC195F5"))
                  do
                  {
                    fsf = sr.Read();
                  } while ((fsf.Mode != 'E' || fsf.FieldID != "3202E3223AC195F5") && !sr.EndFile);
              }
              break;
            }
        }
      }
    }

    /// <summary>
    /// Загрузить модификацию в объект.
    /// </summary>
    /// <param name="data">Данные модификации</param>
    public void LoadMod(string data)
    {
      // The object is looked up under the fixed tag "stCoordinate", and the root is freed in
      // finally whether the overlay succeeds or throws.
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem item = sr.RootObject.ReadObject("stCoordinate");
          try
          {
            if (item != null && item.Fields != null && item.Fields.Count > 0)
            {
              LoadMod(item);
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
    /// Overlays only the fields present in the item, so values not named in the mod data stay as
    /// they are.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null) return;

      if (sr.Exists("X"))
      {
        this.X = sr.ReadInt32("X");
      }

      if (sr.Exists("Y"))
      {
        this.Y = sr.ReadInt32("Y");
      }

    }

    public void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem item = sr.RootObject.ReadObject("stCoordinate");
          try
          {
            if (item != null && item.Fields != null && item.Fields.Count > 0)
            {
              InitMod(item);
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
    /// Has no fields to set; after the null check it returns with no change.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null) return;

    }

    public string Serialize(string tag_name)
    {
      if (tag_name == "") tag_name = "stCoordinate";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    /// <summary>
    /// Writes ClassID first so that Deserialize can check the object type before reading X and Y.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "stCoordinate";
      if (sw == null) sw = new GStringWriter();

      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 4396325922255119262);
      sw.WriteField("X", X);
      sw.WriteField("Y", Y);
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns a zeroed coordinate when there is no root, the tag is missing, the item has no
    /// fields or ClassID differs.
    /// </summary>
    public static stCoordinate Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "stCoordinate";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem item = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (item != null && item.Fields != null && item.Fields.Count > 0)
            {
              long ClassID = item.ReadInt64("ClassID");
              if (ClassID == 4396325922255119262)
                return new stCoordinate(item, isStatic);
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
      return new stCoordinate();
    }

    /// <summary>
    /// Reads both fields unconditionally, unlike LoadMod, and a null item gives (0,0).
    /// </summary>
    public stCoordinate(ReadItem sr, bool isStatic = false)
    {
      if (sr != null)
      {
        this.X = sr.ReadInt32("X");
        this.Y = sr.ReadInt32("Y");
      }
      else
      {
        this.X = 0;
        this.Y = 0;
      }
    }

    #endregion

  }
}
