/*
 * Runs a decision and exposes its outcome through static state, and saves or loads the class
 * through several formats: binary, version-safe binary with a field count, item-based saver/loader
 * streams and tagged text, including mod files. MakeDecision stores a copy of the decision in a
 * static field, which GetResult and GetSpecialistResult later read, so call it first. Each
 * serializer and deserializer raises the public Before/After hooks around its work, and the
 * binary, text and stream paths write or expect an empty DecisionLogic object.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public static class DecisionLogic
	{
		/// <summary>
		/// Set only by MakeDecision; until then the result getters report false and a null
		/// specialist.
		/// </summary>
		private static clDecision currentDecision;
		private delegate void DReadDecisionLogicField(GBufferReader br);
		/// <summary>
		/// Maps a field ID or name to its reader; DeserializeFieldVersionSafe tries the ID first
		/// and then the name.
		/// </summary>
		private static Dictionary<string, DReadDecisionLogicField> ReadField = new Dictionary<string, DReadDecisionLogicField>();

		#region ВЫПОЛНИТЬ РЕШЕНИЕ
		/// <summary>
		/// выполнить решение
		/// </summary>
		/// <param name="Decision"></param>
		/// <param name="Quest"></param>
		/// <param name="Location"></param>
		public static int MakeDecision(clDecision Decision, clQuest Quest, clLocation Location, int AddDifficulty = 0)
		{
			// The decision is copied through its constructor, and the copy is the one that runs
			// and keeps the result.
			currentDecision = new clDecision(Decision);
			return currentDecision.MakeDecision(Quest, Location, AddDifficulty);
		}

		public static bool GetSpecialistResult(out clCharacter Specialist)
		{
			// The specialist is reported even when Result is false, so callers should check the
			// return value before using it.
			Specialist = (currentDecision != null ? currentDecision.ChosenSpecialist : null);
			return currentDecision != null && currentDecision.Result;
		}

		public static bool GetResult()
		{
			return currentDecision != null && currentDecision.Result;
		}
		#endregion

		public static string SourcePath
		{
			get
			{
				// Appends a backslash to the executable's folder, so callers can concatenate file
				// names directly.
				var path = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + @"\";
				// When the text "file:\" occurs, the first six characters are dropped, so
				// "file:\C:\Game\" becomes "C:\Game\".
				if (path.IndexOf(@"file:\") > -1) path = path.Substring(6);
				return path;
			}
		}

		public static void InitValues()
		{
		}

		public static void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public static byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public static void SerializeBin(GBufferWriter bw)
		{
			OnBeforeSerialize?.Invoke();
			OnAfterSerialize?.Invoke();
		}

		public static void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public static byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Writes a field count of zero, which DeserializeBinVersionSafe reads as a loop bound and
		/// then reads no fields.
		/// </summary>
		public static void SerializeBinVersionSafe(GBufferWriter bw)
		{
			OnBeforeSerialize?.Invoke();
			bw.Write(0);
			OnAfterSerialize?.Invoke();
		}



		/// <summary>
		/// A missing file is ignored with no error, leaving the current state untouched.
		/// </summary>
		public static void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public static void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}

		public static void DeserializeBin(GBufferReader br)
		{
			OnBeforeDeserialize?.Invoke();
			OnAfterDeserialize?.Invoke();
		}

		public static void DeserializeBinVersionSafe(GBufferReader br)
		{
			// Reads the Int32 count written by SerializeBinVersionSafe; zero or a negative value
			// reads nothing.
			for (var count = br.ReadInt32(); count > 0; count--)
			{
				DeserializeFieldVersionSafe(br);
			}
		}

		/// <summary>
		/// Each field record is an ID string, a name string and an Int32 length, followed by the
		/// data the matching reader consumes. The hooks fire once per field, not once per load, so
		/// a zero-count stream never raises them.
		/// </summary>
		private static void DeserializeFieldVersionSafe(GBufferReader br)
		{
			OnBeforeDeserialize?.Invoke();
			var fieldID = br.ReadString();
			var fieldName = br.ReadString();
			var Length = br.ReadInt32();
			{
				if (ReadField.ContainsKey(fieldID))
					ReadField[fieldID](br);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashID DecisionLogic." + fieldName + " not found. Try load by hashName...");
					if (ReadField.ContainsKey(fieldName))
						ReadField[fieldName](br);
					else
					{
						Error.AddError("DeserializeBinVersionSafe: HashName DecisionLogic." + fieldName + " not found. Goto next field.");
						// If neither the ID nor the name matches, this jumps the reader to the
						// recorded length and logs both misses.
						br.Position = Length;
					}
				}
			}
			OnAfterDeserialize?.Invoke();
		}

		public static void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public static void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		private static void CalcMaxSize(ProgressCalc pc)
		{
			// Adds two to the progress maximum; Save writes two items, the 'O' header and the 'E'
			// end marker.
			pc.MaxValue += 1;
			pc.MaxValue += 1;
		}

		public static void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			// The bytes are built in memory and written only after the saver is disposed, whereas
			// SaveStr hands the file name to the saver itself.
			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "DecisionLogic", "2F06B70843089837");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public static void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "DecisionLogic", "2F06B70843089837");
			}
		}

		public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
		{
			// The 'O' item opens the object with its class ID and key, and the 'E' item closes it
			// with no fields in between.
			fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "2F06B70843089837", KeyValue = key });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public static void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				using (var fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}

		public static void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		public static void Load(FileStringLoader sr)
		{
			// Consumes items until the first 'E' item or the end of the stream, so the stream is
			// left just past this object's end marker.
			while (!sr.EndFile)
			{
				if (sr.Read().Mode == 'E')
				{
					break;
				}
			}
		}

		public static string Serialize()
		{
			// OnBeforeSerialize fires only here, so calling the two-argument overload directly
			// raises just OnAfterSerialize.
			OnBeforeSerialize?.Invoke();
			using (var sw = new GStringWriter())
			{
				Serialize(sw, "DecisionLogic");
				return sw.ToString();
			}
		}

		public static void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "DecisionLogic";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteEndObject(tag_name);
			OnAfterSerialize?.Invoke();
		}

		public static void Deserialize(string data)
		{
			using (var sr = new GStringReader(data))
			{
				ReadItem root = sr.RootObject;
				if (root != null)
				{
					ReadItem sri = root.ReadObject("DecisionLogic");
					try
					{
						// An object with no fields is skipped, and the root is freed in the
						// finally block either way.
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							Deserialize(sri);
						}
					}
					catch (Exception e)
					{
					  throw e;
					}
					finally
					{
						root.Free();
					}
				}
			}
		}

		public static void Deserialize(ReadItem sr, bool isStatic = true)
		{
			OnBeforeDeserialize?.Invoke();
			// OnBeforeDeserialize still fires for a null item, but OnAfterDeserialize fires only
			// when one is present.
			if (sr == null) return;
			OnAfterDeserialize?.Invoke();
		}

		public static void LoadMod(string fileName)
		{
			if (!File.Exists(fileName)) return;
			var text = File.ReadAllText(fileName);
			using (var sr = new GStringReader(text))
			{
				ReadItem root = sr.RootObject;
				if (root != null)
				{
					ReadItem sri = root.ReadObject("DecisionLogic");
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							LoadMod(sri);
						}
					}
					catch (Exception e)
					{
					  throw e;
					}
					finally
					{
						root.Free();
					}
				}
			}
			// After this class's section is read, TagValues loads the same file, and then InitMod
			// opens and parses it again.
			TagValues.LoadMod(fileName);
	  	InitMod(fileName);
		}

		public static void LoadMod(ReadItem sr)
		{
			if (sr == null)
			{
			}
		}

		public static void InitMod(string fileName)
		{
			if (!File.Exists(fileName)) return;
			var text = File.ReadAllText(fileName);
			using (var sr = new GStringReader(text))
			{
				ReadItem root = sr.RootObject;
				if (root != null)
				{
					ReadItem sri = root.ReadObject("DecisionLogic");
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							InitMod(sri);
						}
					}
					catch (Exception e)
					{
					  throw e;
					}
					finally
					{
						root.Free();
					}
				}
			}
		}

		public static void InitMod(ReadItem sr)
		{
			if (sr == null)
			{
			}
		}

		/// <summary>
		/// Each hook fires around the operations above; an unset hook is skipped through the
		/// null-conditional call.
		/// </summary>
		public static Action OnBeforeSerialize;
		public static Action OnAfterSerialize;
  	public static Action OnBeforeDeserialize;
  	public static Action OnAfterDeserialize;
	}
}
