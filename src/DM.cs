/*
 * Static helpers for random numbers, weighted picks, shuffles, packed coordinate keys and the DM
 * serialization entry points. Every random helper draws from the one shared rnd field, so calling
 * Randomize with a seed string makes all later draws repeat for that seed. RollAbility and
 * ChooseHighest turn weighted items into clRollObj lists and pass them to Roll. Serialization
 * comes in binary, version-safe binary, tag-file and older string forms. Each form writes or reads
 * only DM's own block and raises the On*Serialize and On*Deserialize hooks around that work.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine {
  public static class DM {
    /// <summary>
    /// Shared generator for every random helper below; Randomize replaces it, so any other
    /// reference to the old instance would stop seeing reseeds.
    /// </summary>
    static Random rnd = new Random(Environment.TickCount);
    public static string SourcePath {
      get {
        // Gives the directory of the running executable with a trailing backslash. When the text
        // contains "file:\", the first six characters, the length of that prefix, are cut off.
        string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
        if (path.IndexOf("file:\\") > -1) path = path.Substring(6);
        return path;
      }
    }

    public static int FloorToInt(this float value) {
      return (int)Math.Floor(value);
    }

    public static int CeilToInt(this float value) {
      return (int)Math.Ceiling(value);
    }

    /// <summary>
    /// An empty seed reseeds from the tick count and returns 0. Otherwise the character codes are
    /// summed into three buckets by position mod 3 and mixed into one seed. For "abcd" the buckets
    /// are 197, 98 and 99, giving 197 + 9800 + 99*10000 = 999997. The same string always yields the
    /// same later sequence.
    /// </summary>
    public static int Randomize(string seed) {
      int eventSeed = 0;
      if (seed == "") {
        rnd = new Random(Environment.TickCount);
      } else {
        int[] seedArray = new int[3];
        for (int i = 0; i < seed.Length; i++) {
          seedArray[i % 3] += (int)seed[i];
        }
        eventSeed = seedArray[0] + seedArray[1] * 100 + seedArray[2] % 100 * 10000;
        rnd = new Random(eventSeed);
      }
      return eventSeed;
    }

    /// <summary>
    /// Both ends are inclusive, which is why max + 1 goes to Next: Random(2,5) returns 2..5. A
    /// negative min is raised to 0, and any max of 0 or below returns 0 without drawing.
    /// </summary>
    public static int Random(int min, int max) {
      if (min < 0) min = 0;
      return (max > 0) ? rnd.Next(min, max + 1) : 0;
    }

    /// <summary>
    /// RandomOut returns 0..max-1 and RandomIn returns 0..max. Each returns 0 without touching the
    /// generator when max is out of its range.
    /// </summary>
    public static int RandomOut(int max) { return (max > 0) ? rnd.Next(max) : 0; }
    public static int RandomIn(int max) { return (max >= 0) ? rnd.Next(max + 1) : 0; } //(max+1) in second parameter, because range in Random.Next is 0..second param-1

    /// <summary>
    /// compare is multiplied by 10 until it exceeds 1, and iMul records the scale. For compare
    /// 0.05, iMul becomes 100, so the result is 0.00..max-0.01 in hundredths.
    /// </summary>
    public static float RandomFloatOut(int max, float compare) {
      int iMul = 1;
      while (compare <= 1) {
        iMul *= 10;
        compare *= 10;
      }
      return ((float)rnd.Next(max * iMul)) / (float)iMul;
    }

    /// <summary>
    /// Each item owns a band of width Possibility on 0..sum-1. For weights 2, 3, 5 the sum is 10:
    /// draws 0-1 give index 0, 2-4 give 1, and 5-9 give 2. If no draw lands in a band, as when the
    /// weights sum to 0, the last index (Count-1) is returned.
    /// </summary>
    public static int RandomSelect(List<inRandomSelect> lst) {
      int len = lst.Count - 1;
      int full = 0;
      for (int i = 0; i < lst.Count; i++) full += lst[i].Possibility;
      full = RandomOut(full);
      int current = 0;
      for (int i = 0; i < lst.Count; i++) {
        current += lst[i].Possibility;
        if (full < current)
          return i;
      }
      return len;
    }

    /// <summary>
    /// x is stored in the upper 16 bits and y in the lower 16, each first truncated to short. For
    /// x=3, y=5 the key is 0x00030005, and GetXByKey/GetYByKey recover 3 and 5 by shifting and
    /// masking.
    /// </summary>
    public static int GetKeyByXY(int x, int y) { return ((short)x << 16) | (short)y; }
    public static short GetXByKey(int key) { return (short)(key >> 16); }
    public static short GetYByKey(int key) { return (short)(key & 0xFFFF); }

    public static int GetMin(int a, int b) { return (a < b ? a : b); }
    public static int GetMax(int a, int b) { return (a > b ? a : b); }

    /// <summary>
    /// Random selection from items from list or null. Using RollObj.Possibility for calculations
    /// </summary>
    public static object Roll(List<clRollObj> RollList, bool Exclude = false) {
      // Entries with Possibility 0 or below are removed from the caller's list itself, walking
      // backwards so RemoveAt leaves unvisited indices unchanged. An empty or all-zero list leaves
      // Total 0, the loop below finds nothing, and null is returned.
      int Total = 0;
      int Current;
      for (int i = RollList.Count - 1; i >= 0; i--)
        if (RollList[i].Possibility > 0)
          Total += RollList[i].Possibility;
        else
          RollList.RemoveAt(i);
      Current = RandomOut(Total);
      Total = 0;
      for (int i = 0; i < RollList.Count; i++) {
        if (RollList[i].Possibility > 0)
          Total += RollList[i].Possibility;
        // The first entry whose running total passes the draw wins. With weights 1 and 3 and draw
        // 2, the totals are 1 and then 4, so the second entry is picked. Exclude removes the
        // winner so repeated calls do not pick it again.
        if (Total > Current) {
          object res = RollList[i].Object;
          if (Exclude) RollList.Remove(RollList[i]);
          return res;
        }
      }
      return null;
    }

    public static clAbilityMod RollAbility(List<clAbilityMod> Abilities, int IdlePercent = 0, int MaxAbilities = 0) {
      // A single ability is returned before IdlePercent or its Priority is looked at. Abilities
      // with Priority 0 or below are left out of the roll.
      if (Abilities == null || Abilities.Count == 0) return null;
      if (Abilities.Count == 1) return Abilities[0];
      if (IdlePercent == 100) return null;

      List<clRollObj> iRollList = new List<clRollObj>();
      // AbilMax adds up the priorities of every positive ability, including ones the MaxAbilities
      // cut below drops, so the idle weight is scaled to the full set.
      int AbilMax = 0;
      foreach (clAbilityMod Ability in Abilities) {
        if (Ability.Priority <= 0) continue;
        iRollList.Add(new clRollObj { Object = Ability, Possibility = Ability.Priority });
        AbilMax += Ability.Priority;
      }

      if (MaxAbilities > 0) {
        // Shuffling first means abilities with equal priority reach the stable OrderByDescending
        // in random order, so ties at the cut-off are broken randomly.
        Shuffle(iRollList);
        var tAbilitiesCount = (MaxAbilities < iRollList.Count ? MaxAbilities : iRollList.Count);
        iRollList = iRollList.OrderByDescending(x=>x.Possibility).Take(tAbilitiesCount).ToList();
      }

      // The idle weight is chosen so that idle is IdlePercent of the new total. For AbilMax 30 and
      // IdlePercent 25: 30*25/75 = 10, and 10 of 40 is 25%. With IdlePercent 0 the weight is 0,
      // Roll drops the null entry, and an ability is always picked when any has positive priority.
      int idleWeight = CeilToInt(AbilMax * IdlePercent / (100f - IdlePercent));
      iRollList.Add(new clRollObj { Object = null, Possibility = idleWeight });
      return (clAbilityMod)Roll(iRollList, false); // Exclude=false потому что здесь нет абилки соответствующей результату броска, чтобы исключить
    }

    /// <summary>
    /// Forward Fisher-Yates: each position i takes an element from i..Count-1. Lists of 0 or 1 item
    /// are left unchanged.
    /// </summary>
    public static void Shuffle<T>(List<T> objList) {
      int Last = objList.Count;
      for (int min = Last - 1, i = 0; i < min; i++) {
        int swapI = Random(i, Last - 1);
        T tmp = objList[i];
        objList[i] = objList[swapI];
        objList[swapI] = tmp;
      }
    }

    /// <summary>
    /// Same as Shuffle but starts at index 1, so the element at index 0 keeps its place.
    /// </summary>
    public static void ShuffleWithLeader<T>(List<T> objList) {
      int Last = objList.Count;
      for (int min = Last - 1, i = 1; i < min; i++) {
        int swapI = Random(i, Last - 1);
        T tmp = objList[i];
        objList[i] = objList[swapI];
        objList[swapI] = tmp;
      }
    }

    /// <summary>
    /// Random selection from list or null. Doesn't modify original list
    /// </summary>
    public static T GetRandom<T>(List<T> objList) where T : class {
      if (objList.Count > 0) {
        return objList[RandomOut(objList.Count)];
      } else
        return default(T);
    }


    /// <summary>
    /// Бросок среди MaxAbilities случайных событий с наибольшей вероятностью.
    /// Остальные отсеиваются и больше не участвуют, смирившись со своей участью.
    /// </summary>
    public static object ChooseHighest(List<clRollObj> Abilities, int MaxAbilities) {
      List<clRollObj> LogicList = new List<clRollObj>();
      // This shuffles the caller's list in place, so random tie-breaking among equal weights
      // changes the caller's order too. A MaxAbilities of 0 or below leaves LogicList empty, and
      // Roll then returns null.
      Shuffle(Abilities);
      LogicList = Abilities.OrderByDescending(x=>x.Possibility).Take(MaxAbilities).ToList();
      return Roll(LogicList, false);
    }


    /// <summary>
    /// Returns the first entry in list order that is a T, or null when none is.
    /// </summary>
    public static T FindInHistory<T>(List<BaseObject> History) where T : BaseObject {
      T found = default(T);
      foreach (BaseObject entry in History) {
        found = entry as T;
        if (found != null) break;
      }
      return found;
    }
    #region FiltrAbility
    // ищем (игнорим и костыляем только абилки входящие в заданный подключ)
    public static List<clAbilityMod> FindAbilities(List<clAbilityMod> allAbilities, IAbility ability) {
      return allAbilities.FindAll(x => x.HasAbility(ability));
    }
    //фильтруем
    public static List<clAbilityMod> FilterAbilities(List<clAbilityMod> allAbilities, IAbility ability, clScriptData Data = null) {
      return FilterAbilities(FindAbilities(allAbilities, ability), Data);
    }

    /// <summary>
    /// Фильтруем объекты вызовом PriorityMod для клонов "сложных" абилок.
    /// Готовим данные для простых.
    /// Формируем LogicList для последующего броска зара.
    /// </summary>
    public static List<clAbilityMod> FilterAbilities(List<clAbilityMod> AbilityList, clScriptData Data = null) {
      List<clAbilityMod> LogicList = new List<clAbilityMod>();
      foreach (clAbilityMod Item in AbilityList) {

        // For each ability: data is refreshed when Data is given, then gathered for that item, and
        // the item is kept only when PriorityMod returns true. The input order is preserved.
        if (Data != null) Item.AbilityData.UpdateData(Data);
        //собственно поправки выполняем в PriorityMod
        Item.AbilityData.CollectDataForAbility(Item);
        if (Item.PriorityMod()) LogicList.Add(Item);
      }
      return LogicList;
    }
    #endregion
    #region Ninja Tools
    private delegate void DReadDMField(GBufferReader br);
    /// <summary>
    /// Maps a field's hash string to the routine that reads it; DeserializeFieldVersionSafe looks
    /// up both the hashId and the hashName here.
    /// </summary>
    static Dictionary<string, DReadDMField> ReadField = new Dictionary<string, DReadDMField>();
    #endregion

    /// <summary>
    /// Hooks raised around each serialize and deserialize path. Each is checked for null, so an
    /// unset hook is skipped.
    /// </summary>
    public static Action OnBeforeSerialize;
    public static Action OnAfterSerialize;
    public static Action OnBeforeDeserialize;
    public static Action OnAfterDeserialize;

    public static void InitValues() { }
#region Binary
    public static void SerializeToBinFile(string fileName) {
      File.WriteAllBytes(fileName, SerializeBin());
    }
    public static byte[] SerializeBin() {
      using (GBufferWriter bw = new GBufferWriter()) {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }
    public static void SerializeBin(GBufferWriter bw) {
      // Both hooks fire back to back and no bytes are written, so SerializeBin produces an empty
      // buffer.
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      if (OnAfterSerialize != null) OnAfterSerialize();
    }
    public static void SerializeToBinFileVersionSafe(string fileName) {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public static byte[] SerializeBinVersionSafe() {
      using (GBufferWriter bw = new GBufferWriter()) {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    public static void SerializeBinVersionSafe(GBufferWriter bw) {
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      // This 0 sits where DeserializeBinVersionSafe reads its Int32 field count, so a buffer from
      // this writer holds no fields.
      bw.Write(0);
      if (OnAfterSerialize != null) OnAfterSerialize();
    }

    public static void DeserializeFromBinFile(string fileName) {
      if (File.Exists(fileName))
        DeserializeBin(File.ReadAllBytes(fileName));
    }
    public static void DeserializeBin(byte[] data) { using (GBufferReader br= new GBufferReader(data, 0)) { DeserializeBin(br); } }
    public static void DeserializeBin(GBufferReader br) {
      // Both hooks fire back to back and nothing is read from br.
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    /// <summary>
    /// Самые поздние сохранения свойства объекта записываеются первыми.
    /// При загрузке считываются с нуля и у ранее записанных свойств перезаписываются значения
    /// </summary>
    public static void DeserializeBinVersionSafe(GBufferReader br) {
      int fieldCount = br.ReadInt32();
      for (int i = 0; i < fieldCount; i++) {
        DeserializeFieldVersionSafe(br);
      }
    }
    /// <summary>
    /// Each field record is hashId, hashName, then an Int32 position, and both hooks fire once per
    /// field rather than once per load. A matched reader must leave br past its own data, because
    /// position is used only when neither key matches.
    /// </summary>
    private static void DeserializeFieldVersionSafe(GBufferReader br) {
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      string hashId = br.ReadString();
      string hashName = br.ReadString();
      int position = br.ReadInt32();
      // Lookup tries hashId first and then hashName. When neither is found, the reader jumps to
      // the stored position so the next field can still be read.
      if (ReadField.ContainsKey(hashId)) ReadField[hashId](br);
      else {
        // This error is logged whenever hashId misses, even if the hashName lookup then succeeds.
        Error.AddError("DeserializeBinVersionSafe: HashID DM."+hashName+" not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(hashName)) ReadField[hashName](br);
        else {
          Error.AddError("DeserializeBinVersionSafe: HashName DM."+hashName+" not found. Goto next field.", "");
          br.Position = position;
        }
      }
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    public static void DeserializeFromBinFileVersionSafe(string fileName) {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }
    public static void DeserializeBinVersionSafe(byte[] data) { using (GBufferReader br= new GBufferReader(data, 0)) { DeserializeBinVersionSafe(br); } }
    #endregion

    private static void CalcMaxSize(ProgressCalc pc) {
      // Raises the progress maximum by two; Save(FileStringSaver) below writes two items, an 'O'
      // opening and an 'E' closing.
      pc.MaxValue++;
      pc.MaxValue++;
    }

    /// <summary>
    /// Здесь создаем объекты для ручного создания и заполнения объекта.
    /// Это позволяет отдельно на этапе Serialize создавать читабельный контент (дерево объектов), а на этапе Save этот контент сохранять в файл.
    /// В Deserialize аналогично разделяем: сперва создание объектов согласно тегам, а потом явно их заполняем на этапе Load.
    /// После Load разработчик может производить подстройку подзагрузившегося контекнта.
    /// Например проставлять реальные ссылки вместо ID.
    /// </summary>
    public static void Save(string fileName, ProgressCalc prg = null) {
      if (prg != null) CalcMaxSize(prg);
      // The tag content is built in memory and written to disk only after the saver is disposed.
      // SaveStr instead hands the file name to the saver.
      byte[] data = null;
      using (FileStringSaver fs = new FileStringSaver(prg)) {
        Save(fs, "DM", "25C241F5E4342C5C", "");
        data = fs.ToArray();
      }
      File.WriteAllBytes(fileName, data);
    }
#region Text
    public static void SaveStr(string fileName, ProgressCalc prg = null) {
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
        Save(fs, "DM", "25C241F5E4342C5C", "");
      }
    }
    public static void Save(FileStringSaver fs, string objName, string objID, string key = "") {
      // The 'O' item opens DM's block and carries its class ID "25C241F5E4342C5C". The 'E' item
      // with the same name closes it; Load stops reading when it sees that item.
      fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "25C241F5E4342C5C", KeyValue = key });
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
  
    /// <summary>
    /// Эта реализация считывает данные из файла-тега в соответствии с СОХРАНЯЕМЫМИ ЗНАЧЕНИЯМИ
    /// </summary>
    public static void Load(string fileName, ProgressCalc prg = null) {
      if (File.Exists(fileName)) {
        byte[] data = File.ReadAllBytes(fileName);
        using (FileStringLoader sr = new FileStringLoader(data, prg)) {
          Load(sr);
        }
      }
    }
    public static void LoadStr(string fileName, ProgressCalc prg = null) {
      if (File.Exists(fileName)) {
        using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
          Load(sr);
        }
      }
    }
    /// <summary>
    /// Эта реализация считывает данные из файла-тега в соответствии с СОХРАНЯЕМЫМИ ЗНАЧЕНИЯМИ
    /// </summary>
    public static void Load(FileStringLoader sr) {//DM==25C241F5E4342C5C//DM
      // Items are consumed up to and including the first one with Mode 'E'. If the file ends
      // first, the loop just stops.
      while (!sr.EndFile) {
        if (sr.Read().Mode == 'E') return;
      }
    }

    /// <summary>
    /// Тостарый способ. Плохая читабельность.
    /// </summary>
    public static string Serialize() {
      // OnBeforeSerialize fires only here, while OnAfterSerialize fires inside Serialize(sw,
      // tag_name). Calling the two-argument form directly raises only the after hook.
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      using (GStringWriter sw = new GStringWriter()) {
        Serialize(sw, "DM");
        return sw.ToString();
      }
    }
    /// <summary>
    /// Этот метод SerializeTag, а также методы вызывающие WriteBlockAttribute и ReadBlockAttribute, разработчику не нужны.
    /// Всюду должны быть и будут работать методы без параметров - Save, Serialize, Edit, Deserialize, Free, Load.
    /// 
    /// Эта реализация просто НАПОЛНЯЕТ данными для дальнейшего экспорта в файл
    /// 
    /// !!!!!!!!!! Только для статических объектов. Наследникам DM запрещено его писать 
    /// </summary>
    public static void Serialize(GStringWriter sw, string tag_name) {
      // An empty tag name falls back to "DM". The object is opened and closed at once, with no
      // fields written.
      if (tag_name == "") tag_name = "DM";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteEndObject(tag_name);
      if (OnAfterSerialize != null) OnAfterSerialize();
    }

    /// <summary>
    /// Тостарый способ. Плохая читабельность.
    /// </summary>
    public static void Deserialize(string data) {
      using (GStringReader reader = new GStringReader(data)) {
        if (reader.RootObject != null) {
          ReadItem objItem = reader.RootObject.ReadObject("DM");
          try {
            // Only a "DM" object with at least one field is passed on. The root is freed in
            // finally even when deserializing throws.
            if (objItem != null && objItem.Fields != null && objItem.Fields.Count > 0) {
              Deserialize(objItem, true);
            }
          } catch (Exception ex) {
            throw ex;
          } finally {
            reader.RootObject.Free();
          }
        }
      }
    }
    public static void Deserialize(ReadItem sr, bool isStatic = true) {
      // The before hook fires even for a null item, but the after hook fires only when sr is not
      // null.
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      if (sr == null) return;
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }
    public static void LoadMod(string fileName) {
      if (!File.Exists(fileName)) return;
      string data = File.ReadAllText(fileName);

      using (GStringReader reader = new GStringReader(data)) {
        if (reader.RootObject != null) {
          ReadItem objItem = reader.RootObject.ReadObject("DM");
          try {
            if (objItem != null && objItem.Fields != null && objItem.Fields.Count > 0) {
              LoadMod(objItem);
            }
          } catch (Exception ex) {
            throw ex;
          } finally {
            reader.RootObject.Free();
          }
        }
      }
      // After the "DM" block is handled, TagValues loads the same file and InitMod reads and
      // parses it a second time.
      TagValues.LoadMod(fileName);
      InitMod(fileName);
    }
    public static void LoadMod(ReadItem sr) {
      if (sr == null) {
        return;
      }
    }
    public static void InitMod(string fileName) {
      if (!File.Exists(fileName)) return;
      string data = File.ReadAllText(fileName);

      using (GStringReader reader = new GStringReader(data)) {
        if (reader.RootObject != null) {
          ReadItem objItem = reader.RootObject.ReadObject("DM");
          try {
            if (objItem != null && objItem.Fields != null && objItem.Fields.Count > 0) {
              InitMod(objItem);
            }
          } catch (Exception ex) {
            throw ex;
          } finally {
            reader.RootObject.Free();
          }
        }
      }
    }
    public static void InitMod(ReadItem sr) {
      if (sr == null) {
        return;
      }
    }
  #endregion
  }
}
