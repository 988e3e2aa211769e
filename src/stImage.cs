using System;

namespace LogicEngine
{
  /// <summary>
  /// An image slot of a face part (preview and pictures). The picture itself belongs to the
  /// client; the engine keeps no image data, so every form writes only the empty object.
  /// </summary>
  public struct stImage
  {
    public void Clear()
    {
    }

    #region Serialize

    public void SerializeBin(GBufferWriter bw)
    {
    }

    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // Field count; the reader loops this many times.
      bw.Write(0);
    }

    public void DeserializeBin(GBufferReader br)
    {
    }

    public static stImage DeserializeObject(GBufferReader br)
    {
      stImage res = new stImage();
      res.DeserializeBin(br);
      return res;
    }

    /// <summary>
    /// Fields of a newer writer are skipped to their stored end position. A read failure is logged
    /// and returns false.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool res = true;
      try
      {
        int Kol = br.ReadInt32();
        for (int i = 0; i < Kol; i++)
        {
          br.ReadString();
          string name = br.ReadString();
          int pos = br.ReadInt32();
          Error.AddError("DeserializeBinVersionSafe: HashName stImage." + name + " not found. Goto next field.");
          br.Position = pos;
        }
      }
      catch (Exception e)
      {
        res = false;
        Error.AddError(e.Message);
      }
      return res;
    }

    public static stImage DeserializeObjectVersionSafe(GBufferReader br)
    {
      stImage res = new stImage();
      res.DeserializeBinVersionSafe(br);
      return res;
    }

    #endregion Serialize

    #region SaveLoad

    /// <summary>
    /// The header and the end item that Save writes.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      pc.MaxValue++;
    }

    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "16432BFF6F8BC9B4", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// Reads the items after the object's header up to and including its end item.
    /// </summary>
    public stImage(FileStringLoader sr)
    {
      this = new stImage();
      Load(sr);
    }

    public void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem fs = sr.Read();
        if (fs.Mode == 'E') return;
      }
    }

    public void LoadMod(ReadItem sr)
    {
    }

    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "stImage";
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 1604174268362115508);
      sw.WriteEndObject(tag_name);
    }

    public stImage(ReadItem sr, bool isStatic = false)
    {
      this = new stImage();
    }

    #endregion SaveLoad
  }
}
