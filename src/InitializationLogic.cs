/*
 * Prepares the loaded game state, and offers binary, text-record and JSON save and load entry
 * points for a class that declares no data fields. Init first prunes null or broken entries from
 * the shared SM state. It then lets each character rebuild its cache, and finally repairs a few
 * inconsistencies; the later steps dereference values that only the pruning guarantees are
 * present. Each save path writes an empty object: a zero field count, an opening and closing
 * record pair, or an empty tagged object. The before and after events fire around these steps.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace LogicEngine
{
	public static class InitializationLogic
	{
    #region DATA
		#region JSON
		#endregion
		#region BIN
		private delegate void DReadInitializationLogicField(GBufferReader br);
		/// <summary>
		/// Maps a field's hash ID or name to its reader. DeserializeFieldVersionSafe tries the ID
		/// first, then the name, and skips the field when neither key is present.
		/// </summary>
		private static Dictionary<string, DReadInitializationLogicField> ReadField = new Dictionary<string, DReadInitializationLogicField>();
		#endregion
		#region EVENT 
		/// <summary>
		/// Every invocation checks for null first, so leaving these hooks unset is allowed.
		/// </summary>
		public static Action OnBeforeSerialize;
		public static Action OnAfterSerialize;
		public static Action OnBeforeDeserialize;
		public static Action OnAfterDeserialize;
		#endregion
		#endregion
    #region Init
		/// <summary>
		/// Order matters here. CleanNull must run first because FixErrors reads quest.QuestType and
		/// item.ItemType.Book without null checks. CacheParents then sees only pruned perk lists.
		/// </summary>
		public static void Init()
		{
			CleanNull();
			
			CacheParents();
			
			FixErrors();
		}
		
		private static void CleanNull()
		{		
			// Walks backwards so that RemoveAt only shifts entries already visited. In a forward
			// loop, removing index 3 of 5 would move the old index 4 into slot 3, and that entry
			// would be skipped.
			for (int i = SM.Items.Count - 1; i >= 0; i--)
			{
				clItem Item = SM.Items[i];
				if(Item.ItemType == null)
				{					
					SM.Items.RemoveAt(i);
				}
			}
			
			foreach (clCharacter character in SM.Characters) 
			{
				for (int i = character.Perks.Count - 1; i >= 0; i--) 
				{
					// The null test comes first, so IsBroken is never called on a null perk.
					if(character.Perks[i] == null || character.Perks[i].IsBroken())
					{						
						character.Perks.RemoveAt(i);
					}
				}
			}
			
			for (int i = SM.Map.Locations.Count - 1; i >= 0; i--) 
			{
				clLocation location = SM.Map.Locations[i];
				if(location == null || location.IsBroken())
				{					
					SM.Map.Locations.RemoveAt(i);
				}
				else
				{
					for (int j = location.Loot.Count - 1; j >= 0; j--) 
					{
						clItem Item = location.Loot[j];
						if(Item.ItemType == null)
						{							
							location.Loot.RemoveAt(j);
						}
					}
					for (int j = location.InnerLocations.Count - 1; j >= 0; j--) 
					{
						clLocation inner = location.InnerLocations[j];
						if(inner == null || inner.IsBroken())
						{							
							location.InnerLocations.RemoveAt(j);
						}
						else
						{
							for (int jj = inner.Loot.Count - 1; jj >= 0; jj--) 
							{
								clItem Item = inner.Loot[jj];
								if(Item.ItemType == null)
								{
									inner.Loot.RemoveAt(jj);
								}
							}
						}						
					}
				}
			}
			
			for (int i = SM.Quests.Count - 1; i >= 0; i--) 
			{
				if(SM.Quests[i] == null || SM.Quests[i].IsBroken())
				{					
					SM.Quests.RemoveAt(i);
				}				
			}
			
			// Keys are gathered first and removed afterwards, so BookKnowledge is not changed
			// while it is being enumerated. An entry is removed as soon as its Knowledge holds a
			// single null element.
			List<long> removeKeys = new List<long>();
			foreach (var knowledge in SM.BookKnowledge) 
			{
				if(knowledge.Value.Knowledge.Contains(null))
				{					
					removeKeys.Add(knowledge.Key);	
				}				
			}
			for (int i = removeKeys.Count - 1; i >= 0; i--) 
			{
				SM.BookKnowledge.Remove(removeKeys[i]);
			}
		}
		
		/// <summary>
		/// Runs after CleanNull, so each character's Cache works on perk lists with no null or
		/// broken entries.
		/// </summary>
		private static void CacheParents()
		{
			foreach (var character in SM.Characters)
			{
				character.Cache();
			}
		}
		
		/// <summary>
		/// ReadBook quests lose their item list. A book item that is marked as in use is logged
		/// through Error.AddLog, with its user and type, and then has InUse reset to null.
		/// </summary>
		private static void FixErrors()
		{
			foreach (var quest in SM.Quests) 
			{
				if(quest.QuestType == GameData.QuestTypes_Obj.ReadBook)
				{					
					quest.Items.Clear();
				}
			}
			
			foreach (clItem item in SM.Items) 
			{
				if(item.ItemType.Book != null)
				{		
					if(item.InUse != null)
					{
						Error.AddLog(item.InUse + " uses " + item.ItemType);
						item.InUse = null;
					}
				}
			}
		}
		#endregion
    #region IO
    public static string SourcePath
    {
			get 
			{
				// Builds the directory of the running executable with a trailing backslash. When
				// the text contains file:\ the first six characters, the length of that prefix,
				// are cut, so file:\C:\Game\ becomes C:\Game\.
				string path = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\";
				if (path.IndexOf("file:\\")>-1)
				    path=path.Substring(6);
				return path;
			}
		}
		public static void InitValues()
		{
		}
		#region BIN		
		public static void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public static byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public static void SerializeBin(GBufferWriter bw)
		{			
			if(OnBeforeSerialize != null)
				OnBeforeSerialize();
			if(OnAfterSerialize != null)
				OnAfterSerialize();
		}
		
		public static void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public static byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Writes a single Int32 field count of zero, which DeserializeBinVersionSafe reads back as
		/// the number of fields to process, so a round trip reads no fields.
		/// </summary>
		public static void SerializeBinVersionSafe(GBufferWriter bw)
		{
			if(OnBeforeSerialize != null)
				OnBeforeSerialize();
			bw.Write(0);//Fields Count
			
			if(OnAfterSerialize != null)
				OnAfterSerialize();
		}
		
		/// <summary>
		/// A missing file is ignored without error, and the current state is left unchanged.
		/// </summary>
		public static void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public static void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		public static void DeserializeBin(GBufferReader br)
		{
			if(OnBeforeDeserialize != null)
				OnBeforeDeserialize();
			if(OnAfterDeserialize != null)
				OnAfterDeserialize();
		}
		
		/// <summary>
		/// Reads the Int32 count, then one field record per count. With the zero count that
		/// SerializeBinVersionSafe writes, nothing else is read and no events fire.
		/// </summary>
		public static void DeserializeBinVersionSafe(GBufferReader br)
		{
			int fieldsCount = br.ReadInt32();
			for(int i = 0; i < fieldsCount; i++)
			{
				DeserializeFieldVersionSafe(br);
			}
		}
		/// <summary>
		/// Each field record is two strings, the hash ID and the readable name, then an Int32 used
		/// as the stream position to jump to when no reader matches. The deserialize events fire
		/// once per field, not once per load.
		/// </summary>
		private static void DeserializeFieldVersionSafe(GBufferReader br)
		{
		
			if(OnBeforeDeserialize != null)
				OnBeforeDeserialize();
			
			
			string HashID = br.ReadString();
			string HashName = br.ReadString();
			
			int version = br.ReadInt32();
			if(ReadField.ContainsKey(HashID))
				ReadField[HashID](br);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID InitializationLogic." + HashName + " not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(HashName))
					ReadField[HashName](br);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName InitializationLogic." + HashName + " not found. Goto next field.", "");
					// Jumping to the stored position skips the unknown field's data, so the next
					// record is read from there.
					br.Position = version;
				}
			}			
			if(OnAfterDeserialize != null)
				OnAfterDeserialize();
		}
		public static void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public static void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		#endregion
		#region FS
		/// <summary>
		/// Adds two to the progress maximum, the same count as the records Save writes.
		/// </summary>
		private static void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			pc.MaxValue += 1;
		}
		/// <summary>
		/// Builds the whole record stream in memory and writes the file only after the saver is
		/// disposed, whereas SaveStr hands the file name to the saver itself.
		/// </summary>
		public static void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) 
			{
				Save(fs, "InitializationLogic", "53EABB554F0587B2");
				
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		
		public static void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) 
			{
				Save(fs, "InitializationLogic", "53EABB554F0587B2");
			}
		}
		/// <summary>
		/// Writes an opening 'O' record that carries the class ID and the static, non-list field
		/// type. It then writes the matching 'E' record with the same name and field ID; nothing
		/// comes between them.
		/// </summary>
		public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
		{
			fs.Write(new FSItem('O'){ Name = objName, FieldID=objID, ListType="None", FieldType="Static", ClassID="53EABB554F0587B2", KeyValue=key });
			
			fs.Write(new FSItem('E'){ Name = objName, FieldID=objID});
		}
		
		public static void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg)) 
				{
					Load(sr);
				}
			}
		}
		
		public static void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg)) 
				{
					Load(sr);
				}
			}
		}
		/// <summary>
		/// Consumes records up to the first 'E' record or the end of the input and discards them
		/// all, which matches the empty body that Save writes.
		/// </summary>
		public static void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem fs = sr.Read();
				if(fs.Mode == 'E')
					return;
			}
		}
		#endregion
		#region JSON		
		/// <summary>
		/// Only this overload fires OnBeforeSerialize; calling Serialize with a writer directly
		/// fires only OnAfterSerialize.
		/// </summary>
		public static string Serialize()
		{
			if(OnBeforeSerialize != null)
				OnBeforeSerialize();
			
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, "InitializationLogic");
				
				return sw.ToString();
			}
		}
		public static void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "")
				tag_name = "InitializationLogic";
			if(sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			
			
			sw.WriteEndObject(tag_name);
			
			if(OnAfterSerialize != null)
				OnAfterSerialize();
		}
				
		/// <summary>
		/// Deserialize(ReadItem) runs only when the InitializationLogic object exists and has at
		/// least one field. The finally block frees the root object whether or not reading throws.
		/// </summary>
		public static void Deserialize(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem root = sr.RootObject.ReadObject("InitializationLogic");
					try
					{
						if (root != null && root.Fields != null && root.Fields.Count > 0)
						{
							Deserialize(root, true);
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
		/// OnBeforeDeserialize fires even for a null item, but OnAfterDeserialize fires only when
		/// the item is present.
		/// </summary>
		public static void Deserialize(ReadItem sr, bool isStatic = true)
		{
			if(OnBeforeDeserialize != null)
				OnBeforeDeserialize();
			
			if(sr == null)
				return;
				
			if(OnAfterDeserialize != null)
				OnAfterDeserialize();
		}
		
		
		#region LogicEngineMod
		
		/// <summary>
		/// Once the file exists and parsing does not throw, the same file goes on to
		/// TagValues.LoadMod and then InitMod. This happens even when the InitializationLogic
		/// object is absent or empty, and InitMod reads and parses the file a second time.
		/// </summary>
		public static void LoadMod(string fileName)
		{
			if(!File.Exists(fileName))
				return;
			
			string data = File.ReadAllText(fileName);
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem root = sr.RootObject.ReadObject("InitializationLogic");
					try
					{
						if (root != null && root.Fields != null && root.Fields.Count > 0)
						{
							LoadMod(root);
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
			
			TagValues.LoadMod(fileName);
			
			InitMod(fileName);
		}
		public static void LoadMod(ReadItem sr)
		{
			if(sr == null)
				return;
		}
		
		public static void InitMod(string fileName)
		{
			if(!File.Exists(fileName))
				return;
			
			string data = File.ReadAllText(fileName);
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem root = sr.RootObject.ReadObject("InitializationLogic");
					try
					{
						if (root != null && root.Fields != null && root.Fields.Count > 0)
						{
							InitMod(root);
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
		public static void InitMod(ReadItem sr)
		{
			if(sr == null)
				return;
		}
		
		#endregion
		#endregion
    #endregion
  }
}
