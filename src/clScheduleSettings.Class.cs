using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LogicEngine;


namespace LogicEngine
{
    public partial class clScheduleSettings : ISerializeBin
	{
		/// <summary>
		/// Raised from the parameterless constructor between BeforeCreated and AfterCreated, so
		/// handlers see the object with its field defaults.
		/// </summary>
		public static Action<clScheduleSettings> OnObjectCreated;
		public long clScheduleSettings_ObjectID;
		private static Dictionary<string, DReadclScheduleSettingsField> ReadField;
							
		partial void BeforeCreated();
		partial void AfterCreated();
		
		public string EditorObjectName {get; set;}
		public long Static_ObjectID
		{
			get { return clScheduleSettings_ObjectID; }
		}
		
		private int hashID = 0;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get {
				// A hash is assigned on first read when none is set yet, for example on objects
				// made by the copy constructor.
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		
		static clScheduleSettings()
		{
			ReadField = new Dictionary<string, DReadclScheduleSettingsField>();
			// Each field reader is registered under both its hash ID and its hash name, so
			// version-safe data still loads when only one of the two matches. Both keys must point
			// to a reader of the same type as the writer in SerializeBinVersionSafe.
			ReadField[Utils.GetHash(5008826485421490779L, 1L)] = ReadField[Utils.GetHash("SleepTime", "int")] =
				(br, obj) => { obj.SleepTime = br.ReadInt32() ;};
			ReadField[Utils.GetHash(2630925882309092472L, 1L)] = ReadField[Utils.GetHash("WakeTime", "int")] =
				(br, obj) => { obj.WakeTime = br.ReadInt32() ;};
			ReadField[Utils.GetHash(3711789792909497402L, 1L)] = ReadField[Utils.GetHash("BreakfastTime", "int")] =
				(br, obj) => { obj.BreakfastTime = br.ReadInt32() ;};
			ReadField[Utils.GetHash(5945575208120344357L, 1L)] = ReadField[Utils.GetHash("LunchTime", "int")] =
				(br, obj) => { obj.LunchTime = br.ReadInt32() ;};
			ReadField[Utils.GetHash(5297056861804642484L, 1L)] = ReadField[Utils.GetHash("DinnerTime", "int")] =
				(br, obj) => { obj.DinnerTime = br.ReadInt32() ;};
		}

		/// <summary>
		/// Nothing in this file reads or writes this field. Clear, CopyFrom and the serializers all
		/// leave it unchanged.
		/// </summary>
		public clScheduleSettings PrototypeObject = null;
		public System.Int32 SleepTime = 22;
		public System.Int32 WakeTime = 6;
		public System.Int32 BreakfastTime = 7;
		public System.Int32 LunchTime = 14;
		public System.Int32 DinnerTime = 21;

		partial void AfterDeserialized();
		partial void BeforeDestructor();
		
		public clScheduleSettings()
		{
			hashID = ClassCreator.NewHash;
			
			BeforeCreated();
			if (OnObjectCreated != null)
				OnObjectCreated(this);
			AfterCreated();
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~clScheduleSettings()
		{
			BeforeDestructor();
		}

		partial void CopyFromBefore(clScheduleSettings obj);
		partial void CopyFromAfter(clScheduleSettings obj);
		public void CopyFrom(clScheduleSettings obj)
		{
			if (obj == null)
				return;
			CopyFromBefore(obj);
			this.SleepTime = obj.SleepTime;
			this.WakeTime = obj.WakeTime;
			this.BreakfastTime = obj.BreakfastTime;
			this.LunchTime = obj.LunchTime;
			this.DinnerTime = obj.DinnerTime;
			CopyFromAfter(obj);
		}
		/// <summary>
		/// This constructor does not chain to the parameterless one. It leaves hashID at 0, so
		/// HashID assigns it lazily on first use, and it does not raise OnObjectCreated. A null
		/// source leaves the field defaults in place.
		/// </summary>
		public clScheduleSettings(clScheduleSettings obj)
		{
			if (obj == null)
				return;
			CopyFromBefore(obj);
			this.SleepTime = obj.SleepTime;
			this.WakeTime = obj.WakeTime;
			this.BreakfastTime = obj.BreakfastTime;
			this.LunchTime = obj.LunchTime;
			this.DinnerTime = obj.DinnerTime;
			CopyFromAfter(obj);
		}

		partial void ClearBefore();
		partial void ClearAfter();
		public void Clear()
		{
			ClearBefore();
			
			// Clear sets every hour to 0, not to the field defaults. Zero fields are then left out
			// of Save and CalcMaxSize.
			this.SleepTime = (System.Int32)0;
			this.WakeTime = (System.Int32)0;
			this.BreakfastTime = (System.Int32)0;
			this.LunchTime = (System.Int32)0;
			this.DinnerTime = (System.Int32)0;
			ClearAfter();
		}
		public clScheduleSettings Clone() { return new clScheduleSettings(this);}


		partial void SerializeBinBefore(GBufferWriter bw);
		partial void SerializeBinAfter(GBufferWriter bw);
		
		/// <summary>
		/// Serialize to binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		/// <summary>
		/// Serialize to compressed binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		
		/// <summary>
		/// Serialize to binary data.
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Serialize to compressed binary data.
		/// </summary>
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Serialize to binary data.
		/// </summary>
		/// <param name="bw">Class of serialization</param>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clScheduleSettings");
			SerializeBinBefore(bw);
			
			bw.Write(SleepTime);
			bw.Write(WakeTime);
			bw.Write(BreakfastTime);
			bw.Write(LunchTime);
			bw.Write(DinnerTime);
			
			SerializeBinAfter(bw);
		}
		
		/// <summary>
		/// Serialize all fields to binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		/// <summary>
		/// Serialize all fields to compressed binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		
		/// <summary>
		/// Serialize all fields to binary data.
		/// </summary>
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Serialize all fields to compressed binary data.
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Serialize all fields to binary data.
		/// </summary>
		/// <param name="bw">Class of serialization</param>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Object type ID.
			bw.Write("clScheduleSettings");
			SerializeBinBefore(bw);
			// Fields count.
			bw.Write((int)5);
			
			// Write HashID.
			bw.Write(Utils.GetHash(5008826485421490779L, 1L));
			// Write HashName.
			bw.Write(Utils.GetHash("SleepTime", "int"));
			// The end-position slot is written first as a placeholder and patched once the value
			// is written. The stored number is an absolute buffer position, not a length, so the
			// reader can jump straight past a field it does not recognise.
			int pos1 = bw.Position;
			// Reserve place for the end position used by the skip function.
			bw.Write(pos1);
			bw.Write(SleepTime);
			int pos2 = bw.Position;
			// Write end position of field for the skip function.
			bw.Position = pos1;
			bw.Write(pos2);
			// Set cursor to current position.
			bw.Position = pos2;
			
			// Write HashID.
			bw.Write(Utils.GetHash(2630925882309092472L, 1L));
			// Write HashName.
			bw.Write(Utils.GetHash("WakeTime", "int"));
			pos1 = bw.Position;
			// Reserve place for the end position used by the skip function.
			bw.Write(pos1);
			bw.Write(WakeTime);
			pos2 = bw.Position;
			// Write end position of field for the skip function.
			bw.Position = pos1;
			bw.Write(pos2);
			// Set cursor to current position.
			bw.Position = pos2;
			
			// Write HashID.
			bw.Write(Utils.GetHash(3711789792909497402L, 1L));
			// Write HashName.
			bw.Write(Utils.GetHash("BreakfastTime", "int"));
			pos1 = bw.Position;
			// Reserve place for the end position used by the skip function.
			bw.Write(pos1);
			bw.Write(BreakfastTime);
			pos2 = bw.Position;
			// Write end position of field for the skip function.
			bw.Position = pos1;
			bw.Write(pos2);
			// Set cursor to current position.
			bw.Position = pos2;
			
			// Write HashID.
			bw.Write(Utils.GetHash(5945575208120344357L, 1L));
			// Write HashName.
			bw.Write(Utils.GetHash("LunchTime", "int"));
			pos1 = bw.Position;
			// Reserve place for the end position used by the skip function.
			bw.Write(pos1);
			bw.Write(LunchTime);
			pos2 = bw.Position;
			// Write end position of field for the skip function.
			bw.Position = pos1;
			bw.Write(pos2);
			// Set cursor to current position.
			bw.Position = pos2;
			
			// Write HashID.
			bw.Write(Utils.GetHash(5297056861804642484L, 1L));
			// Write HashName.
			bw.Write(Utils.GetHash("DinnerTime", "int"));
			pos1 = bw.Position;
			// Reserve place for the end position used by the skip function.
			bw.Write(pos1);
			bw.Write(DinnerTime);
			pos2 = bw.Position;
			// Write end position of field for the skip function.
			bw.Position = pos1;
			bw.Write(pos2);
			// Set cursor to current position.
			bw.Position = pos2;
			
			SerializeBinAfter(bw);
		}
		
		/// <summary>
		/// Deserialize from binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Deserialize from compressed binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Deserialize from binary data.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Deserialize from compressed binary data.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Deserialize from binary data.
		/// </summary>
		/// <param name="br">Class of deserialization.</param>
		public void DeserializeBin(GBufferReader br)
		{
			// Reads the five values as raw Int32s in the exact order SerializeBin writes them,
			// with no names or markers. Adding or reordering a field on either side breaks
			// existing plain binary data.
			ClearBefore();
			SleepTime = br.ReadInt32();
			WakeTime = br.ReadInt32();
			BreakfastTime = br.ReadInt32();
			LunchTime = br.ReadInt32();
			DinnerTime = br.ReadInt32();
			ClearAfter();
		}
		/// <summary>
		/// Deserialize object from binary data.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public static clScheduleSettings DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Deserialize object from binary data.
		/// </summary>
		/// <param name="br">Class of deserialization.</param>
		public static clScheduleSettings DeserializeObject(GBufferReader br)
		{
			clScheduleSettings obj = new clScheduleSettings();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Deserialize all fields from binary data.
		/// </summary>
		/// <param name="br">Class of deserialization.</param>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				// The field count comes from the data, not from this class, so data written with
				// more or fewer fields still loads. Fields missing from the data keep their
				// current values.
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}
		private delegate void DReadclScheduleSettingsField(GBufferReader br, clScheduleSettings obj);
		/// <summary>
		/// Read one field from binary data.
		/// </summary>
		/// <param name="br">Class of deserialization.</param>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string fieldName = br.ReadString();
			// The field's end position must be read before the value, whatever happens next. If
			// neither the hash ID nor the hash name is known, the reader jumps to this position so
			// the rest of the fields stay aligned.
			int posEndOfField = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID].Invoke(br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clScheduleSettings." + fieldName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldName))
					ReadField[fieldName].Invoke(br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clScheduleSettings." + fieldName + " not found. Goto next field.");
					br.Position = posEndOfField;
				}
			}
		}
		
		/// <summary>
		/// Deserialize from compressed binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Deserialize from binary file.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Deserialize from binary data.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Deserialize from compressed binary data.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Deserialize object from binary data.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public static clScheduleSettings DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Deserialize object from binary data.
		/// </summary>
		/// <param name="br">Class of deserialization.</param>
		public static clScheduleSettings DeserializeObjectVersionSafe(GBufferReader br)
		{
			clScheduleSettings obj = new clScheduleSettings();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Calculate the progress maximum for saving.
		/// </summary>
		/// <param name="pc">Class for progress visualisation.</param>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counts one step for the opening 'O' item, one for each non-zero field, and one for
			// the closing 'E' item, matching what Save writes. With the default values the maximum
			// grows by 7.
			pc.MaxValue++;
			
			if (SleepTime != 0) // != default
				pc.IncMax(1);
			if (WakeTime != 0) // != default
				pc.IncMax(1);
			if (BreakfastTime != 0) // != default
				pc.IncMax(1);
			if (LunchTime != 0) // != default
				pc.IncMax(1);
			if (DinnerTime != 0) // != default
				pc.IncMax(1);
			

			pc.MaxValue++;
		}
		
		partial void SaveBefore(FileStringSaver fs, string key = "");
		partial void SaveAfter(FileStringSaver fs, string key = "");
		
		/// <summary>
		/// Save object to file.
		/// </summary>
		/// <param name="fileName">File path</param>
		/// <param name="prg">Progress of save visualisation.</param>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] bytes = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Both file-save paths must pass the same class ID, which also appears in the 'O'
				// item written by Save.
				Save(fs, "clScheduleSettings", "1102ED2681BD6345", ((uint)this.GetHashCode()).ToString());
				bytes = fs.ToArray();
			}
			File.WriteAllBytes(fileName, bytes);
		}

		/// <summary>
		/// Save object to file as plain text.
		/// </summary>
		/// <param name="fileName">File path</param>
		/// <param name="prg">Progress of save visualisation.</param>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clScheduleSettings", "1102ED2681BD6345", ((uint)this.GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Save object to saver.
		/// </summary>
		/// <param name="fs">Saver</param>
		/// <param name="objName">Tag (key) name of class</param>
		/// <param name="objID">Field ID of object.</param>
		/// <param name="objHash">Object hash.</param>
		/// <param name="key">Key value.</param>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			SaveBefore(fs, key);
			if (objID != "")
				fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "1102ED2681BD6345", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
			
			// A zero value is not written, so on Load that field keeps whatever the target object
			// already holds. For example, after Clear, Save writes no 'P' items, and Load into a
			// new object gives 22, 6, 7, 14, 21 instead of zeros.
			if (SleepTime != 0)
				fs.Write(new FSItem('P') {Name = "SleepTime", FieldType = "Int", FieldID = "4582ED268D1DC25B", Value = SleepTime.ToString()});
			if (WakeTime != 0)
				fs.Write(new FSItem('P') {Name = "WakeTime", FieldType = "Int", FieldID = "2482ED26956A2478", Value = WakeTime.ToString()});
			if (BreakfastTime != 0)
				fs.Write(new FSItem('P') {Name = "BreakfastTime", FieldType = "Int", FieldID = "3382ED26974A943A", Value = BreakfastTime.ToString()});
			if (LunchTime != 0)
				fs.Write(new FSItem('P') {Name = "LunchTime", FieldType = "Int", FieldID = "5282ED269961DF25", Value = LunchTime.ToString()});
			if (DinnerTime != 0)
				fs.Write(new FSItem('P') {Name = "DinnerTime", FieldType = "Int", FieldID = "4982ED269AE940B4", Value = DinnerTime.ToString()});
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
			SaveAfter(fs, key);
		}
		
		// Load functions
		
		/// <summary>
		/// Load object from file.
		/// </summary>
		/// <param name="fileName">File path</param>
		/// <param name="prg">Progress of load visualisation.</param>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] bytes = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(bytes, prg))
				{
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Load object from plain text file.
		/// </summary>
		/// <param name="fileName">File path</param>
		/// <param name="prg">Progress of load visualisation.</param>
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
		
		partial void LoadBefore(FileStringLoader sr);
		partial void LoadAfter(FileStringLoader sr);
		
		/// <summary>
		/// Load object from loader.
		/// </summary>
		/// <param name="sr">Loader</param>
		public void Load(FileStringLoader sr)
		{
			while (!(sr.EndFile))
			{
				FSItem fsi = sr.Read();
				// Loading stops at the first 'E' item, which closes this object. Items that come
				// after it in the stream are left for the caller.
				if (fsi.Mode == 'E')
				{
					return;
				}

				switch (fsi.FieldID)
				{
					case "4582ED268D1DC25B":
						// If a field's stored type is not Int, its items are skipped up to the 'E'
						// item with the same field ID, or to the end of the file. The field keeps
						// its current value.
						if (fsi.FieldType != "Int")
						{
							if (fsi.Mode != 'E' || fsi.Mode == 'E' && fsi.FieldID != "4582ED268D1DC25B")
								do
									fsi = sr.Read();
								while (!((fsi.Mode == 'E' && fsi.FieldID == "4582ED268D1DC25B") || sr.EndFile));
							continue;
						}

						this.SleepTime = (System.Int32)fsi.AsInt();

						continue;
					case "2482ED26956A2478":
						if (fsi.FieldType != "Int")
						{
							if (fsi.Mode != 'E' || fsi.Mode == 'E' && fsi.FieldID != "2482ED26956A2478")
								do
									fsi = sr.Read();
								while (!((fsi.Mode == 'E' && fsi.FieldID == "2482ED26956A2478") || sr.EndFile));
							continue;
						}

						this.WakeTime = (System.Int32)fsi.AsInt();

						continue;
					case "3382ED26974A943A":
						if (fsi.FieldType != "Int")
						{
							if (fsi.Mode != 'E' || fsi.Mode == 'E' && fsi.FieldID != "3382ED26974A943A")
								do
									fsi = sr.Read();
								while (!((fsi.Mode == 'E' && fsi.FieldID == "3382ED26974A943A") || sr.EndFile));
							continue;
						}

						this.BreakfastTime = (System.Int32)fsi.AsInt();

						continue;
					case "5282ED269961DF25":
						if (fsi.FieldType != "Int")
						{
							if (fsi.Mode != 'E' || fsi.Mode == 'E' && fsi.FieldID != "5282ED269961DF25")
								do
									fsi = sr.Read();
								while (!((fsi.Mode == 'E' && fsi.FieldID == "5282ED269961DF25") || sr.EndFile));
							continue;
						}

						this.LunchTime = (System.Int32)fsi.AsInt();

						continue;
					case "4982ED269AE940B4":
						if (fsi.FieldType != "Int")
						{
							if (fsi.Mode != 'E' || fsi.Mode == 'E' && fsi.FieldID != "4982ED269AE940B4")
								do
									fsi = sr.Read();
								while (!((fsi.Mode == 'E' && fsi.FieldID == "4982ED269AE940B4") || sr.EndFile));
							continue;
						}

						this.DinnerTime = (System.Int32)fsi.AsInt();

						continue;
				}
			}
		}
		
		/// <summary>
		/// Load object from text data.
		/// </summary>
		/// <param name="data">Text data.</param>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clScheduleSettings");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							LoadMod(ri);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		
		partial void LoadModBefore(ReadItem sr);
		partial void LoadModAfter(ReadItem sr);
		
		/// <summary>
		/// Load object from tag.
		/// </summary>
		/// <param name="sr">Tag link</param>
		public void LoadMod(ReadItem sr)
		{
			LoadModBefore(sr);
			if (sr == null)
			{
				return;
			}
			#region READ FIELDS
			// Only fields present in the mod data are overwritten. Absent fields keep their
			// current values.
			if (sr.Exists("SleepTime"))
			{
				this.SleepTime = sr.ReadInt32("SleepTime");
			}
			
			if (sr.Exists("WakeTime"))
			{
				this.WakeTime = sr.ReadInt32("WakeTime");
			}
			
			if (sr.Exists("BreakfastTime"))
			{
				this.BreakfastTime = sr.ReadInt32("BreakfastTime");
			}
			
			if (sr.Exists("LunchTime"))
			{
				this.LunchTime = sr.ReadInt32("LunchTime");
			}
			
			if (sr.Exists("DinnerTime"))
			{
				this.DinnerTime = sr.ReadInt32("DinnerTime");
			}
			
			#endregion READ FIELDS
			LoadModAfter(sr);
		}

		partial void InitModBefore(ReadItem sr);
		partial void InitModAfter(ReadItem sr);
		/// <summary>
		/// Initialisation object from text data.
		/// </summary>
		/// <param name="data">Text data.</param>
		public void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clScheduleSettings");

				try
				{
					if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
					{
						InitMod(ri);
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally
				{
					sr.RootObject.Free();
				}

				}
			}
		}

        /// <summary>
        /// Initialisation object from tag.
        /// </summary>
        /// <param name="sr">Tag link</param>
        public void InitMod(ReadItem sr)
		{
			InitModBefore(sr);
			if (sr != null)
			{
			}
			InitModAfter(sr);
		}
		
		partial void SerializeBefore(GStringWriter sw, string tag_name);
		partial void SerializeAfter(GStringWriter sw, string tag_name);

		/// <summary>
		/// Serialize object to string.
		/// </summary>
		/// <param name="tag_name">Tag (key) name of class</param>
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clScheduleSettings";
			using (GStringWriter sw = new GStringWriter())
			{
					Serialize(sw, tag_name);
					return sw.ToString();
			}
		}

		/// <summary>
		/// Serialize object to GStringWriter.
		/// </summary>
		/// <param name="tag_name">Tag (key) name of class</param>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clScheduleSettings";
			if (sw == null)
				sw = new GStringWriter();
			SerializeBefore(sw, tag_name);
			sw.WriteObject(tag_name);
			// Deserialize checks this ClassID before reading any fields, so it must stay equal to
			// the constant used there.
			sw.WriteField("ClassID", 1225802798239408965L);
					sw.WriteField("SleepTime", SleepTime);//Write Int
					sw.WriteField("WakeTime", WakeTime);//Write Int
					sw.WriteField("BreakfastTime", BreakfastTime);//Write Int
					sw.WriteField("LunchTime", LunchTime);//Write Int
					sw.WriteField("DinnerTime", DinnerTime);//Write Int
			sw.WriteEndObject(tag_name);
			SerializeAfter(sw, tag_name);
		}
		
		public static clScheduleSettings Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clScheduleSettings";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem tag = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
						{
							clScheduleSettings obj = new clScheduleSettings();
							Int64 classID = tag.ReadInt64("ClassID");
							// If the ClassID does not match, the result is a new object with
							// default values, not null. Null is returned only when the tag is
							// missing or has no fields.
							if (classID == 1225802798239408965)
								obj.Deserialize(tag, isStatic);
							return obj;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		
		partial void DeserializeBefore(ReadItem sr, bool isStatic = false);
		partial void DeserializeAfter(ReadItem sr, bool isStatic = false);
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			DeserializeBefore(sr, isStatic);
			if (sr != null)
			{
				// The single '&' evaluates both operands. The static object ID is only taken when
				// isStatic is true. An ID is registered only if it is non-zero and not already
				// present, so the first object registered under an ID keeps that slot.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clScheduleSettings_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clScheduleSettings_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clScheduleSettings_ObjectID))	
						ClassCreator.AllStaticObjects[clScheduleSettings_ObjectID] = this;
				}
					// Unlike LoadMod, this reads every field without checking that it exists.
					SleepTime = sr.ReadInt32("SleepTime");
					WakeTime = sr.ReadInt32("WakeTime");
					BreakfastTime = sr.ReadInt32("BreakfastTime");
					LunchTime = sr.ReadInt32("LunchTime");
					DinnerTime = sr.ReadInt32("DinnerTime");
			}
			DeserializeAfter(sr, isStatic);
		}
    }
}
