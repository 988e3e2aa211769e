/*
 * Holds a reference to a clPerkType plus the integers Relations and MaxRelations, and reads and
 * writes them in four formats: compact binary, version-safe binary with self-describing field
 * records, an O/P/E record stream through FileStringSaver and FileStringLoader, and a tagged text
 * form through GStringWriter and GStringReader. LoadMod and InitMod apply partial updates from
 * text. Every format encodes Perk as a null marker, a static object ID, or a shared-object key
 * whose body is written only the first time a writer meets it. Readers use the same key to hand
 * back one instance for every repeat. The byte-array entry points strip the leading class-name
 * string before calling the reader overloads.
 */
namespace LogicEngine {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Threading;
	
	public 
	
	class clPerkRelationsMod :  ISerializeBin {
		public string EditorObjectName { get; set; }
		/// <summary>
		/// Raised only by the parameterless constructor, so instances made by the copy constructor
		/// or Clone are not announced.
		/// </summary>
		public static Action<clPerkRelationsMod> OnObjectCreated;
		public clPerkRelationsMod PrototypeObject = null;
		/// <summary>
		/// Stays zero unless Deserialize runs with isStatic and finds a StaticObjectID, in which
		/// case it is also the key under which this instance is registered in
		/// ClassCreator.AllStaticObjects.
		/// </summary>
		public long clPerkRelationsMod_ObjectID;
		public long Static_ObjectID { get { return clPerkRelationsMod_ObjectID; } }
		
		#region Fields
		public clPerkType Perk = null;
		public int Relations = 0;
		public int MaxRelations = 0;
		#endregion
		
		/// <summary>
		/// Field readers for version-safe loading, keyed by hash; filled once by the static
		/// constructor and shared by all instances.
		/// </summary>
		private static Dictionary<string, DReadclPerkRelationsModField> ReadField = new Dictionary<string, DReadclPerkRelationsModField>();
		private int hashID;
		public override int GetHashCode() { return HashID; }
		/// <summary>
		/// Serves as GetHashCode and as the shared-object key in the binary writers. The copy
		/// constructor never sets hashID, so a clone receives its value here on first access.
		/// </summary>
		public int HashID {
			get {
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		private delegate void DReadclPerkRelationsModField(GBufferReader br, clPerkRelationsMod obj);
		static clPerkRelationsMod() {
			// Each reader is stored under two keys: a hash of the field's name and type strings,
			// and a hash of two numeric constants. SerializeBinVersionSafe writes the numeric one
			// as the record's hash and the string one as its name, so DeserializeFieldVersionSafe
			// can fall back from one key to the other.
			ReadField[Utils.GetHash("Perk", "clPerkType")] = ReadField[Utils.GetHash(-3357539273744975446L, 4504205602346438174L)] = (GBufferReader br, clPerkRelationsMod obj) => {
				int tip = 0;
				tip = br.ReadInt32();
				// The tag follows the scheme used by SerializeBinVersionSafe. -1 means null; -2 is
				// followed by a static ID, and an unknown or zero ID gives null. Any other value
				// is a shared-object key, reused if this reader has seen it, otherwise followed by
				// a class name and a body.
				if (tip == -1) {
					obj.Perk = null;
				}
				else if (tip == -2) {
					long id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Perk = (clPerkType) ClassCreator.StaticObjects[id];
					else obj.Perk = null;
				}
				else if (br.ContainReadObject(tip)) {
					obj.Perk = (clPerkType) br.GetReadObject(tip);
				}
				else {
					obj.Perk = ClassCreator.Create(br.ReadString()) as clPerkType;
					if (obj.Perk != null) {
						// The new object is registered before its body is read, so a reference
						// back to it from inside the body resolves to the same instance.
						br.AddToReadObject(tip, obj.Perk);
						obj.Perk.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Relations", "int")] = ReadField[Utils.GetHash(-2204617734711281044L, 1L)] = (GBufferReader br, clPerkRelationsMod obj) => {
				obj.Relations = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxRelations", "int")] = ReadField[Utils.GetHash(-6816303718611158226L, 1L)] = (GBufferReader br, clPerkRelationsMod obj) => {
				obj.MaxRelations = br.ReadInt32();
			};
		}
		
		/// <summary>
		/// The hash is assigned eagerly here, and subscribers see the object before any fields are
		/// filled.
		/// </summary>
		public clPerkRelationsMod() {
			hashID = ClassCreator.NewHash;
			if( OnObjectCreated != null ) OnObjectCreated(this);
		}
		
		public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
		}
		~clPerkRelationsMod() {
		}
		/// <summary>
		/// Perk is copied as a reference, so both objects then share one clPerkType; a null source
		/// leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clPerkRelationsMod obj) {
			if (obj == null) return;
			Perk = obj.Perk;
			Relations = obj.Relations;
			MaxRelations = obj.MaxRelations;
		}
		
		/// <summary>
		/// Whether or not the source's Perk is registered as static, the copy points at the same
		/// Perk object as the source.
		/// </summary>
		public clPerkRelationsMod(clPerkRelationsMod obj) {
			if (obj == null) return;
			if (obj.Perk != null)				
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Perk.Static_ObjectID)) {Perk = obj.Perk;}
				else {Perk = obj.Perk;}
			}
			else Perk = null;
			Relations = obj.Relations;
			MaxRelations = obj.MaxRelations;
		}
		
		public void Clear() {
			// Clears the referenced clPerkType itself, which changes it for every other holder of
			// the same reference.
			if (Perk != null) Perk.Clear();
			Relations = 0;
			MaxRelations = 0;
		}
		
		/// <summary>
		/// Shallow in Perk: the clone and the original share the same clPerkType.
		/// </summary>
		public clPerkRelationsMod Clone() {
			return new clPerkRelationsMod(this);
		}
		
		#region ====================  Сериализаторы  ====================
		
		public void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		public byte[] SerializeBin() {
			using(var br = new GBufferWriter()) {
				SerializeBin(br);
				return br.ToArray();
			}
		}
		
		public byte[] SerializeBinZip() {
			using(var br = new GBufferWriter()) {
				SerializeBin(br);
				return Utils.CompressData(br.ToArray());
			}
		}
		
		/// <summary>
		/// Layout: class name, Perk tag, Relations, MaxRelations. The class name is written here
		/// but DeserializeBin(GBufferReader) does not read it; the byte-array overloads skip it
		/// first. For example, a null Perk with Relations 5 writes the name, then -1, 5 and the
		/// MaxRelations value.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			
			bw.Write("clPerkRelationsMod");
			if (Perk == null) bw.Write(-1);
			else if (Perk.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(Perk.Static_ObjectID);
			}
			else {
				int tip_Perk = Perk.HashID;
				bw.Write(tip_Perk);
				// The writer's saved set makes a Perk shared by several objects be written once;
				// later references emit only its HashID, which the reader resolves through its
				// read-object table.
				if (!bw.ContainSavedObject(tip_Perk)) {
					bw.AddToSaveObject(tip_Perk);
					Perk.SerializeBin(bw);
				}
			}
			bw.Write(Relations);
			bw.Write(MaxRelations);
		}
		
		public void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		public byte[] SerializeBinVersionSafe() {
			using(var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		
		public byte[] SerializeBinVersionSafeZip() {
			using(var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Layout: class name, field count, then one record per field: numeric hash, name hash,
		/// end-offset slot, value. The count 3 must equal the number of records written below.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("clPerkRelationsMod");
			bw.Write(3);
			bw.Write(Utils.GetHash(-3357539273744975446L, 4504205602346438174L));
			bw.Write(Utils.GetHash("Perk", "clPerkType"));
			// The slot first receives its own position as a placeholder. After the value is
			// written, the writer seeks back, overwrites the slot with the end position and
			// returns there, so a reader that does not know the field can jump past it.
			int pos_rPerk = bw.Position;
			{
				bw.Write(pos_rPerk);
				if (Perk == null) bw.Write(-1);
				else if (Perk.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Perk.Static_ObjectID);
				}
				else {
					int tip_Perk = Perk.HashID;
					bw.Write(tip_Perk);
					if (!bw.ContainSavedObject(tip_Perk)) {
						bw.AddToSaveObject(tip_Perk);
						Perk.SerializeBinVersionSafe(bw);
					}
				}
				int pos_Perk = bw.Position;
				bw.Position = pos_rPerk;
				bw.Write(pos_Perk);
				bw.Position = pos_Perk;
			}
			bw.Write(Utils.GetHash(-2204617734711281044L, 1L));
			bw.Write(Utils.GetHash("Relations", "int"));
			// The same position variables are reused for each later field; only their values
			// matter per record.
			pos_rPerk = bw.Position;
			{
				bw.Write(pos_rPerk);
				bw.Write(Relations);
				int pos_Perk = bw.Position;
				bw.Position = pos_rPerk;
				bw.Write(pos_Perk);
				bw.Position = pos_Perk;
			}
			bw.Write(Utils.GetHash(-6816303718611158226L, 1L));
			bw.Write(Utils.GetHash("MaxRelations", "int"));
			pos_rPerk = bw.Position;
			{
				bw.Write(pos_rPerk);
				bw.Write(MaxRelations);
				int pos_Perk = bw.Position;
				bw.Position = pos_rPerk;
				bw.Write(pos_Perk);
				bw.Position = pos_Perk;
			}
		}
		
		public void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		
		public void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		/// <summary>
		/// Skips the class name written by SerializeBin before reading the fields.
		/// </summary>
		public void DeserializeBin(byte[] data) {
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public void DeserializeBinZip(byte[] data) {
			var data2 = Utils.DecompressData(data);
			using(var br = new GBufferReader(data2, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/// <summary>
		/// Must read in exactly the order SerializeBin writes, and expects the reader to be already
		/// past this object's class name.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			int tip = 0;
			tip = br.ReadInt32();
			if (tip == -1) {
				Perk = null;
			}
			else if (tip == -2) {
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Perk = (clPerkType) ClassCreator.StaticObjects[id];
				else Perk = null;
			}
			else if (br.ContainReadObject(tip)) {
				Perk = (clPerkType) br.GetReadObject(tip);
			}
			else {
				// Here the name read is that of the nested Perk, which its own SerializeBin wrote.
				// Registering before the body resolves self-references, as in the version-safe
				// reader.
				Perk = ClassCreator.Create(br.ReadString()) as clPerkType;
				if (Perk != null) {
					br.AddToReadObject(tip, Perk);
					Perk.DeserializeBin(br);
				}
			}
			Relations = br.ReadInt32();
			MaxRelations = br.ReadInt32();
		}
		
		public static clPerkRelationsMod DeserializeObject(byte[] data) {
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		public static clPerkRelationsMod DeserializeObject(GBufferReader br) {
			var res = new clPerkRelationsMod();
			res.DeserializeBin(br);
			return res;
		}
		
		/// <summary>
		/// Reads the field count and one record per field. Any exception stops the loop, logs the
		/// message and returns false; fields read before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool Result = true;
			try {
				int len = br.ReadInt32();
				for(int i = 0; i < len; ++i) {
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e) {
				Result = false;
				Error.AddError(e.Message);
			}
			return Result;
		}
		
		/// <summary>
		/// Tries the numeric hash first, then the name hash. An error is logged whenever the first
		/// key misses, even if the second one succeeds. If neither key matches, the reader jumps to
		/// the stored end offset, skipping the unknown value.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string hash = br.ReadString();
			string name = br.ReadString();
			
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(hash)) ReadField[hash](br, this);
			else {
				Error.AddError("DeserializeBinVersionSafe: HashID clPerkRelationsMod."+ name +" not found. Try load by hashName...");
				if (ReadField.ContainsKey(name)) {
					ReadField[name](br, this);
				}
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName clPerkRelationsMod."+ name +" not found. Goto next field.");
					br.Position = pos;
				}
			}
		}
		
		public void DeserializeFromBinFileVersionSafeZip(string fileName) {		
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		public void DeserializeFromBinFileVersionSafe(string fileName) {		
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		/// <summary>
		/// Strips the class name and discards the bool result, so failures show up only in Error.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data) {
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public void DeserializeBinVersionSafeZip(byte[] data) {
			var data2 = Utils.DecompressData(data);
			using(var br = new GBufferReader(data2, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static clPerkRelationsMod DeserializeObjectVersionSafe(byte[] data) {
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static clPerkRelationsMod DeserializeObjectVersionSafe(GBufferReader br) {
			var res = new clPerkRelationsMod();
			res.DeserializeBinVersionSafe(br);
			return res;
		}
		
		#endregion
		
		#region ====================  Calc Max Size  ===========================================
		
		/// <summary>
		/// Counts the records Save will emit, under the same conditions: one each for the open and
		/// close records, one for a static or repeated Perk, a recursion for a Perk seen for the
		/// first time, and one per nonzero integer. Example: Perk null, Relations 5, MaxRelations 0
		/// gives 3.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			++pc.MaxValue;
			if (Perk != null) {
				if (Perk.clPerkType_ObjectID != 0) {
					pc.IncMax(1);
				}
				else {
					if (!pc.ObjSet.Contains(Perk.GetHashCode())) {
						pc.ObjSet.Add(Perk.GetHashCode());
						Perk.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Relations != 0) pc.IncMax(1);
			if (MaxRelations != 0) pc.IncMax(1);
			++pc.MaxValue;
		}
		#endregion
		
		#region ====================  Сохранение в файл  ========================================
		
		/// <summary>
		/// Builds the record stream in memory and writes it at once; SaveStr instead hands the file
		/// name to FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			byte[] bytes = null;
			using(var sw = new FileStringSaver(prg)) {
				Save(sw, "clPerkRelationsMod", "E1679FA21401F84A", ((uint)GetHashCode()).ToString());
				bytes = sw.ToArray();
			}
			File.WriteAllBytes(fileName, bytes);
		}
		
		public void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			using(var sw = new FileStringSaver(fileName, prg)) {
				Save(sw, "clPerkRelationsMod", "E1679FA21401F84A", ((uint)GetHashCode()).ToString());
			}
		}
		
		/// <summary>
		/// Emits an 'O' record, one record per field and an 'E' record closing objName. Zero
		/// integers are omitted, so Load leaves such fields at whatever value they already hold.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			
			if (objID != "") fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "E1679FA21401F84A", FieldID = objID, KeyValue = key, Hash = objHash});
			else fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			if (Perk != null) {
				if (Perk.clPerkType_ObjectID != 0) {
					fs.Write(new FSItem('P'){Name = "Perk", ClassID = "3E8227218B2F0E1E", FieldType = "Class", FieldID = "D1679FD1CD01F9AA", StaticID = Perk.clPerkType_ObjectID.ToString()});
				}
				else {
					// The first time a Perk is met it is saved inline as a nested object. Later
					// references become a 'P' record carrying only its hash, which Load resolves
					// through sr.Objects.
					if (!fs.ObjSet.Contains(Perk.GetHashCode())) {
						fs.ObjSet.Add(Perk.GetHashCode());
						Perk.Save(fs, "Perk", "D1679FD1CD01F9AA", ((uint)Perk.GetHashCode()).ToString()
						);
					}
					else fs.Write(new FSItem('P'){Name = "Perk", Hash = ((uint)Perk.GetHashCode()).ToString(), ClassID = "3E8227218B2F0E1E", FieldType = "Class", FieldID = "D1679FD1CD01F9AA"});
				}
			}
			if (Relations != 0) fs.Write(new FSItem('P'){Name = "Relations", FieldType = "Int", FieldID = "E1679FD9D101FA6C", Value = Relations.ToString()});
			if (MaxRelations != 0) fs.Write(new FSItem('P'){Name = "MaxRelations", FieldType = "Int", FieldID = "A1679FE1DB01FB2E", Value = MaxRelations.ToString()});
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		
		public void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				byte[] bytes = File.ReadAllBytes(fileName);
				using(FileStringLoader sr = new FileStringLoader(bytes, prg)) {
					Load(sr);
				}
			}
		}
		
		public void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using(FileStringLoader sr = new FileStringLoader(fileName, prg)) {
					Load(sr);
				}
			}
		}
		
		/// <summary>
		/// Reads records until the first 'E' reached at this level; nested objects consume their
		/// own 'E'. Records with unrecognised field IDs are read and ignored.
		/// </summary>
		public void Load(FileStringLoader sr) {
			while(!sr.EndFile) {
				var it =  sr.Read();
				if (it.Mode == 'E') return;
				switch(it.FieldID) {
					case "D1679FD1CD01F9AA": {
						FSItem fs = it;
						if (it.FieldType == "Class" && fs.ClassID == "3E8227218B2F0E1E") {
							if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "D1679FD1CD01F9AA") {
								long fs_StaticID = 0;
								uint fs_Hash = 0;
								clPerkType fs_item = null;
								
								// Resolution order: a static ID found in
								// ClassCreator.StaticObjects, then a hash already in sr.Objects,
								// then a nested object. For example, a 'P' record with StaticID
								// "0" and an unseen hash "123" leaves Perk null.
								if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0") long.TryParse(fs.StaticID, out fs_StaticID);
								
								if (fs_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(fs_StaticID)) fs_item = (clPerkType) ClassCreator.StaticObjects[fs_StaticID];
								else {
									if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0") uint.TryParse(fs.Hash, out fs_Hash);
									if (fs_Hash != 0 && sr.Exists(fs_Hash)) fs_item = (clPerkType) sr.Objects[fs_Hash];
									else {
										// Only a nested 'O' record creates a new object. It is
										// registered under its hash before loading so that later
										// references to it inside the body resolve to it.
										if (fs.Mode != 'P') {
											fs_item = new clPerkType();
											if (fs_Hash != 0) sr.Objects[fs_Hash] = fs_item;
											fs_item.Load(sr);
										}
									}
								}
								Perk = fs_item;
							}
						}
						else {
							// The type or class check failed: records are skipped until an 'E'
							// with this field ID, or the end of the file.
							if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "D1679FD1CD01F9AA") {
								do {
									fs = sr.Read();
								} while(!(fs.Mode == 'E' && fs.FieldID == "D1679FD1CD01F9AA") && !sr.EndFile);
							}
						}
						
						}
						break;
					case "E1679FD9D101FA6C": {
						FSItem fs = it;
						// Relations and MaxRelations are parsed with AsInt; a record of another
						// type is skipped the same way as a mismatched Perk.
						if (fs.FieldType == "Int") {
							if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "E1679FD9D101FA6C") {
								Relations = fs.AsInt();
							}
						}
						else {
							if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "E1679FD9D101FA6C") {
								do {
									fs = sr.Read();
								} while(!(fs.Mode == 'E' && fs.FieldID == "E1679FD9D101FA6C") && !sr.EndFile);
							}
						}
						
						}
						break;
					case "A1679FE1DB01FB2E": {
						FSItem fs = it;
						if (fs.FieldType == "Int") {
							if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "A1679FE1DB01FB2E") {
								MaxRelations = fs.AsInt();
							}
						}
						else {
							if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "A1679FE1DB01FB2E") {
								do {
									fs = sr.Read();
								} while(!(fs.Mode == 'E' && fs.FieldID == "A1679FE1DB01FB2E") && !sr.EndFile);
							}
						}
						
						}
						break;
				}
			}
		} 
		#endregion
		
		#region ====================  Загрузка мода  ====================
		
		/// <summary>
		/// Applies the clPerkRelationsMod object from the text only if it has fields. The parsed
		/// root is freed in finally whether or not loading succeeds.
		/// </summary>
		public void LoadMod(string data) {
			using(var rd = new GStringReader(data)) {
				if (rd.RootObject != null) {
					var item = rd.RootObject.ReadObject("clPerkRelationsMod");
					try {
						if (item != null)
						if (item.Fields != null && item.Fields.Count > 0) {
							LoadMod(item);
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						rd.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Partial update: only keys present in sr change a field.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if (sr == null) return;
			{int tip = 0;long classid_Perk = 0;ReadItem item_Perk = null;
			if (sr.Exists("Perk")) { 
				// Class
				item_Perk = sr.ReadObject("Perk");
				if (item_Perk != null) {
					// With ValueID, Perk is replaced by the registered static object, and an
					// unknown ID leaves Perk unchanged. Without it, the nested data is applied to
					// the current Perk object in place.
					if (item_Perk.Exists("ValueID")) {
						classid_Perk = item_Perk.ReadInt64("ValueID");
						if (classid_Perk != 0 && ClassCreator.AllStaticObjects.ContainsKey(classid_Perk)) Perk = (clPerkType) ClassCreator.AllStaticObjects[classid_Perk];
					}
					else {
						Perk.LoadMod(item_Perk);
					}
				}
			}};
			if (sr.Exists("Relations")) {
				Relations = sr.ReadInt32("Relations");
			}; 
			if (sr.Exists("MaxRelations")) {
				MaxRelations = sr.ReadInt32("MaxRelations");
			};
		}
		
		public void InitMod(string data) {
			using(var rd = new GStringReader(data)) {
				if (rd.RootObject != null) {
					var item = rd.RootObject.ReadObject("clPerkRelationsMod");
					try {
						if (item != null)
						if (item.Fields != null && item.Fields.Count > 0) {
							InitMod(item);
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						rd.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Unlike LoadMod, this only resolves Perk through ValueID; the integers and nested Perk
		/// data are ignored.
		/// </summary>
		public void InitMod(ReadItem sr) {
			if (sr == null) return;
			{int tip = 0;long classid_Perk = 0;ReadItem item_Perk = null;
			if (sr.Exists("Perk")) { 
				// Class
				item_Perk = sr.ReadObject("Perk");
				if (item_Perk != null) {
					if (item_Perk.Exists("ValueID")) {
						classid_Perk = item_Perk.ReadInt64("ValueID");
						if (classid_Perk != 0 && ClassCreator.AllStaticObjects.ContainsKey(classid_Perk)) Perk = (clPerkType) ClassCreator.AllStaticObjects[classid_Perk];
					}
				}
			}};
		}
		#endregion
		
		#region ====================  Сериализация в строку  ====================
		
		/// <summary>
		/// An empty tag_name falls back to the class name, here and in the overloads below.
		/// </summary>
		public string Serialize(string tag_name) {
			if (tag_name == "") tag_name = "clPerkRelationsMod";
			using(var sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		public void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = "clPerkRelationsMod";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize compares this ClassID constant before filling fields.
			sw.WriteField("ClassID", -2204617974105376694L);
			if (Perk != null) {
				// Class
				if (Perk.clPerkType_ObjectID != 0) {
					sw.WriteField("Perk.ObjectID", Perk.clPerkType_ObjectID);
				}
				else {
					// The hash is written before the nested object, and the nested object only on
					// its first occurrence in this writer's ObjSet, mirroring the binary
					// shared-object scheme.
					sw.WriteField("Perk.Hash", Perk.GetHashCode());
					if (!sw.ObjSet.Contains(Perk.GetHashCode())) {
						Perk.Serialize(sw, "Perk");
						sw.ObjSet.Add(Perk.GetHashCode());
					}
				}
			}
			// Unlike Save, both integers are always written, even when zero.
			sw.WriteField("Relations", Relations);
			sw.WriteField("MaxRelations", MaxRelations);
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null if there is no root object, no object under tag_name, or an object without
		/// fields. If the ClassID does not match, a new object with default fields is returned
		/// instead.
		/// </summary>
		public static clPerkRelationsMod Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "clPerkRelationsMod";
			using(var rd = new GStringReader(data)) {
				if (rd.RootObject != null) {
					var item = rd.RootObject.ReadObject(tag_name);
					try {
						if (item != null)
						if (item.Fields != null && item.Fields.Count > 0) {
							var res = new clPerkRelationsMod();
							var classid = item.ReadInt64("ClassID");
							if (classid == -2204617974105376694L)
								res.Deserialize(item, isStatic);
							return res;
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						rd.RootObject.Free();
					}
				}
			}
			return null;
		}
		
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			// Perk is reset first, so input without Perk data leaves it null rather than
			// unchanged.
			Perk = null;
			if (sr == null) return;
			// With isStatic, registers this instance under its StaticObjectID; an ID already
			// present keeps its earlier object.
			if (sr.Exists("StaticObjectID") & isStatic) {
				clPerkRelationsMod_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clPerkRelationsMod_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clPerkRelationsMod_ObjectID))
					ClassCreator.AllStaticObjects[clPerkRelationsMod_ObjectID] = this;
			}
			int tip = 0;
			long id = 0;
			// Resolution order: a static ObjectID, whose unknown ID leaves Perk null; then a hash
			// already in the reader's object table; then a new clPerkType built from the nested
			// "Perk" object and registered under its hash once loaded.
			if (sr.Exists("Perk.ObjectID")) {
				id = sr.ReadInt64("Perk.ObjectID");
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Perk = (clPerkType) ClassCreator.StaticObjects[id];
			}
			else if (sr.Exists("Perk") || sr.Exists("Perk.Hash")) {
				tip = sr.ReadInt32("Perk.Hash");
				if (tip != 0 && sr.StringReader.Exists(tip)) {
					Perk = (clPerkType) sr.StringReader.Objects[tip];
				}
				else {
					Perk = new clPerkType();
					var sd = sr.ReadObject("Perk");
					Perk.Deserialize(sd, isStatic);
					if (tip != 0) sr.StringReader.Objects[tip] = Perk;
				}
			}
			Relations = sr.ReadInt32("Relations");
			MaxRelations = sr.ReadInt32("MaxRelations");
		}
		#endregion
	}
}
