using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace LogicEngine
{
  /// <summary>
  /// A cell of the hex map in axial coordinates: q is the column, r the row, and the third cube
  /// coordinate is -q-r. X and Y are the same two values under the names the map code also uses.
  /// Equality and hashing use both coordinates.
  /// </summary>
  public struct HexCoord : IEquatable<HexCoord>
  {
    public static readonly HexCoord origin = new HexCoord(0, 0);

    public int q;
    public int r;

    public int X { get { return q; } set { q = value; } }
    public int Y { get { return r; } set { r = value; } }

    public HexCoord(int x, int y)
    {
      q = x;
      r = y;
    }

    #region Hex math

    /// <summary>
    /// The six axial steps, in the order the ring walk of HexUtils.GetRing relies on: starting
    /// radius steps along direction 4 and walking directions 0 to 5 goes once around the ring.
    /// </summary>
    private static readonly HexCoord[] directions =
    {
      new HexCoord(1, 0), new HexCoord(1, -1), new HexCoord(0, -1),
      new HexCoord(-1, 0), new HexCoord(-1, 1), new HexCoord(0, 1)
    };

    private static readonly ConcurrentDictionary<HexCoord, HexCoord[]> neighboursCache = new ConcurrentDictionary<HexCoord, HexCoord[]>();

    /// <summary>
    /// The step of a direction; any integer is taken modulo 6, so corner k of a cell, formed by
    /// neighbours k and k+1, wraps from 5 to 0.
    /// </summary>
    public static HexCoord NeighborVector(int direction)
    {
      return directions[((direction % 6) + 6) % 6];
    }

    public HexCoord Neighbor(int direction)
    {
      return this + NeighborVector(direction);
    }

    public HexCoord[] Neighbors()
    {
      HexCoord[] res = new HexCoord[6];
      for (int i = 0; i < 6; i++)
        res[i] = Neighbor(i);
      return res;
    }

    /// <summary>
    /// Same cells as Neighbors, built once per coordinate and shared afterwards, so callers must
    /// not change the array.
    /// </summary>
    public HexCoord[] CachedNeighbours()
    {
      return neighboursCache.GetOrAdd(this, c => c.Neighbors());
    }

    public HexCoord Scale(int k)
    {
      return new HexCoord(q * k, r * k);
    }

    /// <summary>
    /// Number of steps between two cells: the largest difference of the three cube coordinates.
    /// </summary>
    public static int Distance(HexCoord a, HexCoord b)
    {
      int dq = a.q - b.q;
      int dr = a.r - b.r;
      return (Math.Abs(dq) + Math.Abs(dr) + Math.Abs(dq + dr)) / 2;
    }

    #endregion Hex math

    #region Operators

    public static HexCoord operator +(HexCoord a, HexCoord b)
    {
      return new HexCoord(a.q + b.q, a.r + b.r);
    }

    public static bool operator !=(HexCoord a, HexCoord b)
    {
      return a.q != b.q || a.r != b.r;
    }

    public static bool operator ==(HexCoord a, HexCoord b)
    {
      return a.q == b.q && a.r == b.r;
    }

    public bool Equals(HexCoord other)
    {
      return this == other;
    }

    public override bool Equals(Object obj)
    {
      return obj is HexCoord && Equals((HexCoord)obj);
    }

    /// <summary>
    /// q is multiplied by 397 before the XOR so that swapped pairs hash apart.
    /// </summary>
    public override int GetHashCode()
    {
      return q * 397 ^ r;
    }

    #endregion Operators

    public void Clear()
    {
      q = 0;
      r = 0;
    }

    #region Serialize

    private delegate void DReadHexCoordField(GBufferReader br, ref HexCoord obj);
    /// <summary>
    /// Each field is registered under its hash ID and under its name-and-type hash.
    /// </summary>
    private static Dictionary<string, DReadHexCoordField> ReadField = new Dictionary<string, DReadHexCoordField>
    {
      [Utils.GetHash(4894991120552840181, 1)] = (GBufferReader br, ref HexCoord obj) => obj.q = br.ReadInt32()
      ,[Utils.GetHash("q", "int")] = (GBufferReader br, ref HexCoord obj) => obj.q = br.ReadInt32()
      ,[Utils.GetHash(203116275408759085, 1)] = (GBufferReader br, ref HexCoord obj) => obj.r = br.ReadInt32()
      ,[Utils.GetHash("r", "int")] = (GBufferReader br, ref HexCoord obj) => obj.r = br.ReadInt32()
    };

    /// <summary>
    /// Plain layout: q then r as two Int32 values, with no header.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      bw.Write(q);
      bw.Write(r);
    }

    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // Field count first; the reader loops exactly this many times.
      bw.Write(2);

      // Each field: hash ID, name hash, an int slot patched with the field's end position, value.
      bw.Write(Utils.GetHash(4894991120552840181, 1));
      bw.Write(Utils.GetHash("q", "int"));
      int IndexForLength = bw.Position;
      bw.Write(IndexForLength);
      bw.Write(q);
      int pos = bw.Position;
      bw.Position = IndexForLength;
      bw.Write(pos);
      bw.Position = pos;

      bw.Write(Utils.GetHash(203116275408759085, 1));
      bw.Write(Utils.GetHash("r", "int"));
      IndexForLength = bw.Position;
      bw.Write(IndexForLength);
      bw.Write(r);
      pos = bw.Position;
      bw.Position = IndexForLength;
      bw.Write(pos);
      bw.Position = pos;
    }

    /// <summary>
    /// Mirrors SerializeBin field for field.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
      q = br.ReadInt32();
      r = br.ReadInt32();
    }

    public static HexCoord DeserializeObject(GBufferReader br)
    {
      HexCoord res = new HexCoord();
      res.DeserializeBin(br);
      return res;
    }

    /// <summary>
    /// Returns false and logs the message on a read failure; fields read before it stay assigned.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool res = true;
      try
      {
        int Kol = br.ReadInt32();
        for (int i = 0; i < Kol; i++)
          DeserializeFieldVersionSafe(br);
      }
      catch (Exception e)
      {
        res = false;
        Error.AddError(e.Message);
      }
      return res;
    }

    /// <summary>
    /// Looks the field up by hash ID, then by name hash; an unknown field is skipped to its stored
    /// end position.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hash = br.ReadString();
      string ClassName = br.ReadString();
      int pos = br.ReadInt32();
      if (ReadField.ContainsKey(hash))
        ReadField[hash](br, ref this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID HexCoord." + ClassName + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(ClassName))
          ReadField[ClassName](br, ref this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName HexCoord." + ClassName + " not found. Goto next field.");
          br.Position = pos;
        }
      }
    }

    public static HexCoord DeserializeObjectVersionSafe(GBufferReader br)
    {
      HexCoord res = new HexCoord();
      res.DeserializeBinVersionSafe(br);
      return res;
    }

    #endregion Serialize

    #region SaveLoad

    /// <summary>
    /// One step for the header, one per nonzero coordinate and one for the end item, as Save
    /// writes them.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      if (q != 0)
        pc.IncMax(1);
      if (r != 0)
        pc.IncMax(1);
      pc.MaxValue++;
    }

    /// <summary>
    /// Zero coordinates are not written; Load keeps the value the struct already holds for them.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2F1AC62CF80774C8", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

      if (q != 0) fs.Write(new FSItem('P') { Name = "q", FieldType = "Int", FieldID = "58D9C3EB7CA24CBB", Value = q.ToString() });
      if (r != 0) fs.Write(new FSItem('P') { Name = "r", FieldType = "Int", FieldID = "698F66BB4178D3B4", Value = r.ToString() });

      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// Reads the items after the object's header, up to and including its end item.
    /// </summary>
    public HexCoord(FileStringLoader sr)
    {
      this = new HexCoord();
      Load(sr);
    }

    /// <summary>
    /// Only the field IDs of q and r are acted on; a known ID of another type is skipped to its
    /// own end item, any other item is passed over.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem fs = sr.Read();
        if (fs.Mode == 'E') return;
        switch (fs.FieldID)
        {
          case "58D9C3EB7CA24CBB":
            if (fs.FieldType == "Int")
              q = fs.AsInt();
            else
              SkipField(sr, fs, "58D9C3EB7CA24CBB");
            break;
          case "698F66BB4178D3B4":
            if (fs.FieldType == "Int")
              r = fs.AsInt();
            else
              SkipField(sr, fs, "698F66BB4178D3B4");
            break;
        }
      }
    }

    private static void SkipField(FileStringLoader sr, FSItem fsf, string fieldID)
    {
      while ((fsf.Mode != 'E' || fsf.FieldID != fieldID) && !sr.EndFile)
        fsf = sr.Read();
    }

    /// <summary>
    /// Only the coordinates present in the mod data are changed.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null) return;
      if (sr.Exists("q"))
        q = sr.ReadInt32("q");
      if (sr.Exists("r"))
        r = sr.ReadInt32("r");
    }

    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "HexCoord";
      if (sw == null) sw = new GStringWriter();

      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 3394243165619188936);
      sw.WriteField("q", q);
      sw.WriteField("r", r);
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// A null reader gives (0,0); missing fields read as 0. isStatic has no effect on a value.
    /// </summary>
    public HexCoord(ReadItem sr, bool isStatic = false)
    {
      q = 0;
      r = 0;
      if (sr != null)
      {
        q = sr.ReadInt32("q");
        r = sr.ReadInt32("r");
      }
    }

    #endregion SaveLoad
  }
}
