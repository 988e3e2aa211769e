/*
 * Holds a reference to a clWoundTable (Part) and an int Chance, and saves or loads them in four
 * formats: a plain binary stream, a version-safe binary stream with per-field hashes and skip
 * positions, an FSItem record stream (Save/Load), and a tagged string format
 * (Serialize/Deserialize, with LoadMod/InitMod for partial updates). In every format Part is
 * written by static ID when it has one. Otherwise it is written by a hash, with its body included
 * only the first time a writer meets that hash, and readers resolve later references through their
 * object tables. The byte-array and file entry points skip a leading class-name string before the
 * field readers run, so the GBufferReader overloads expect that name already consumed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace LogicEngine
{
	
	// Object ID: clBodyTarget 3210938315683789533
	public class clBodyTarget : ISerializeBin
	{
		/// <summary>
		/// Raised at the end of the parameterless constructor with the new instance; the copy
		/// constructor does not raise it.
		/// </summary>
		public static Action<clBodyTarget> OnObjectCreated = null;
		/// <summary>
		/// Non-zero marks a static shared object; only Deserialize sets it, and only when isStatic
		/// is true and the tagged data carries StaticObjectID.
		/// </summary>
		public long		clBodyTarget_ObjectID = 0;
		public string	EditorObjectName {get;set;}
		public long		Static_ObjectID { get { return clBodyTarget_ObjectID; } }
		/// <summary>
		/// Field readers for DeserializeFieldVersionSafe; each field is registered under two hash
		/// keys, a name/type hash and a numeric-pair hash, so a stream can match on either.
		/// </summary>
		static Dictionary<string, DReadclBodyTargetField> ReadField = new Dictionary<string, DReadclBodyTargetField>();
		static clBodyTarget()
		{
			// Part tag: -1 is null, -2 is followed by a long static ID (null if unknown), and any
			// other value is a stream-local object code that is reused if already read, or else
			// followed by a class name and the object body.
			ReadField[Utils.GetHash("Part", "clWoundTable")] = ReadField[Utils.GetHash(2778592819521387897L, 5187068255889922174L)] = (br, obj)=>
			{
				var tp = br.ReadInt32();
				if (tp == -1) { obj.Part = null; }
				else if (tp == -2) {
					var tt = br.ReadInt64();
					if (tt != 0 && ClassCreator.StaticObjects.ContainsKey(tt)) obj.Part = (clWoundTable)ClassCreator.StaticObjects[tt];
					else {
						obj.Part = null;
					}
				}
				else
				if (br.ContainReadObject(tp)) obj.Part = (clWoundTable)br.GetReadObject(tp);
				else {
					obj.Part = ClassCreator.Create(br.ReadString()) as clWoundTable; 
					if (obj.Part != null) {
						// Registering the new object before reading its fields lets references
						// back to the same code inside that body resolve to this instance.
						br.AddToReadObject(tp, obj.Part);
						obj.Part.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(7462336513188430024L, 1L)] = (br, obj)=>
			{
				obj.Chance = br.ReadInt32();
			};
		}
		
		/// <summary>
		/// Hash-based sets (ObjSet) and the binary writers identify instances by this value.
		/// </summary>
		public override int GetHashCode() { return HashID; }
		///<summary>Хэш объекта. Для обмена данными по сети, ID не достаточно и требуется HashID</summary>
		public int HashID
		{
			get
			{
				// The copy constructor leaves hashID at 0, so a clone gets its hash on first
				// access; Interlocked.Exchange makes that store atomic.
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		int hashID = 0;
		
		/// <summary>
		/// No method here reads or writes this field: it is not copied, cleared or serialized.
		/// </summary>
		public clBodyTarget PrototypeObject = null;
		public clWoundTable Part = null;
		public int Chance = 0;
		
		public clBodyTarget()
		{
			// A fresh hash per instance keeps distinct objects distinct in the writers'
			// saved-object sets.
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
		
		~clBodyTarget()
		{
		}
		/// <summary>
		/// Shallow copy: Part is shared rather than cloned, and a null source leaves this object
		/// unchanged; IDs, hash and PrototypeObject are not copied.
		/// </summary>
		public void CopyFrom(clBodyTarget obj)
		{
			if (obj == null) return;
			Part = obj.Part;
			Chance = obj.Chance;
		}
		/// <summary>
		/// Shares the source's Part reference and does not set hashID or raise OnObjectCreated.
		/// </summary>
		public clBodyTarget(clBodyTarget obj)
		{
			if (obj == null) return;
			if (obj.Part != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Part.Static_ObjectID))
				{
					// No Clone static object
					Part = obj.Part;
				}
				else
				{
					Part = obj.Part;
				}
			}
			else Part = null;
			Chance = obj.Chance;
		}
		public void Clear()
		{
			// Clears the referenced clWoundTable in place, so any other holder of the same Part,
			// such as a clone, sees it cleared too.
			if (Part != null) Part.Clear();
			Chance = 0;
		}
		/// <summary>
		/// The clone shares Part with this object.
		/// </summary>
		public clBodyTarget Clone()
		{
			return new clBodyTarget(this);
		}
		
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			// Data saved by the Zip variants must be read back through the matching Decompress
			// path.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		public byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Layout: class name, then the Part tag (-1 null; -2 plus long static ID; else HashID,
		/// followed by Part's own output only the first time this writer sees that code), then
		/// Chance. Two targets sharing one non-static Part in one writer: the first writes code and
		/// body, the second only the code.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clBodyTarget");
			// Object Part
			if (Part == null) bw.Write(-1); // NullRef
			else if (Part.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Part.Static_ObjectID); }
			else
			{
				var code = Part.HashID;
				bw.Write(code);
				if (!bw.ContainSavedObject(code))
				{
					// Marked as saved before its body is written, so a reference back to Part from
					// inside that body writes only the code.
					bw.AddToSaveObject(code);
					Part.SerializeBin(bw);
				}
			}
			// Field Chance
			bw.Write(Chance);
		}
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Layout: class name, field count 2, then for each field two hash strings, a skip
		/// placeholder, the value, and finally the placeholder patched with the field's end
		/// position so unknown fields can be skipped.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Object ClassName
			bw.Write("clBodyTarget");
			bw.Write(2); // Field Count
			// Field Part
			bw.Write(Utils.GetHash(2778592819521387897L, 5187068255889922174L)); // Hash
			bw.Write(Utils.GetHash("Part","clWoundTable")); // HashName
			var pos1 = bw.Position;
			bw.Write(pos1); // SkipTag
			if (Part == null) bw.Write(-1); // NullRef
			else if (Part.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Part.Static_ObjectID); }
			else
			{
				var code = Part.HashID;
				bw.Write(code);
				if (!bw.ContainSavedObject(code))
				{
					bw.AddToSaveObject(code);
					Part.SerializeBinVersionSafe(bw);
				}
			}
			// Back-patch: remember the end, seek to the placeholder, write the end there, then
			// return to the end so the next field does not overwrite this one.
			var pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
			// Field Chance
			bw.Write(Utils.GetHash(7462336513188430024L, 1L)); // Hash
			bw.Write(Utils.GetHash("Chance","int")); // HashName
			pos1 = bw.Position;
			bw.Write(pos1); // SkipTag
			bw.Write(Chance);
			pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
		}
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		public void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				// Consumes the class name SerializeBin wrote first.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			var bd = Utils.DecompressData(data);
			using (var br = new GBufferReader(bd, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Must read exactly in the order SerializeBin writes; a nested new Part has its class name
		/// read before creation.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			// Object Part
			var tp = 0;
			tp = br.ReadInt32();
			if (tp == -1) Part = null;
			else if (tp == -2) {
				var tt = br.ReadInt64();
				if (tt != 0 && ClassCreator.StaticObjects.ContainsKey(tt)) Part = (clWoundTable)ClassCreator.StaticObjects[tt];
				else {
					Part = null;
				}
			}
			else
			if (br.ContainReadObject(tp)) Part = (clWoundTable)br.GetReadObject(tp);
			else {
				Part = ClassCreator.Create(br.ReadString()) as clWoundTable; 
				if (Part != null) {
					br.AddToReadObject(tp, Part);
					Part.DeserializeBin(br);
				}
			}
			// Field Chance
			Chance = br.ReadInt32();
		}
		public static clBodyTarget DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clBodyTarget DeserializeObject(GBufferReader br)
		{
			// The new instance raises OnObjectCreated before its fields are filled.
			var res = new clBodyTarget();
			res.DeserializeBin(br);
			return res;
		}
		/// <summary>
		/// On any exception the message goes to Error and false is returned; fields read before the
		/// failure stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try {
				var cnt = br.ReadInt32();
				for (var i = 0; i < cnt; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e) {
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}
		/// <summary>
		/// Tries the first hash string as key, then the second; if neither is known both misses are
		/// logged and the reader jumps to the stored end position so later fields stay aligned.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var nmh = br.ReadString();
			var nm = br.ReadString();
			var sp = br.ReadInt32();
			
			if (ReadField.ContainsKey(nmh)) ReadField[nmh](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clBodyTarget." + nm + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(nm)) ReadField[nm](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clBodyTarget." + nm + " not found. Goto next field.");
					br.Position = sp;
				}
			}
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Missing files are ignored, and the bool result of the version-safe read is
				// discarded.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			var bd = Utils.DecompressData(data);
			using (var br = new GBufferReader(bd, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clBodyTarget DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clBodyTarget DeserializeObjectVersionSafe(GBufferReader br)
		{
			var res = new clBodyTarget();
			// Returns the instance even when reading failed, since the bool result is dropped.
			res.DeserializeBinVersionSafe(br);
			return res;
		}
		
		/// <summary>
		/// Adds one to MaxValue for the opening record and one for the end record, with IncMax(1)
		/// for each field record Save writes; it recurses into Part only the first time its hash
		/// enters ObjSet, as Save does.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			if (Part != null)
			{ // Part is clWoundTable
				if (Part.clWoundTable_ObjectID != 0) {
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Part.GetHashCode()))
					{
						pc.ObjSet.Add(Part.GetHashCode());
						Part.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Chance != 0) pc.IncMax(1); // Chance int
			pc.MaxValue += 1;
		}
		/// <summary>Сериализация объекта в бинарное строкоое представление</summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			// Progress maximum must be set before saving starts; the whole output is built in
			// memory and then written at once, while SaveStr hands the file name to the saver
			// instead.
			if (prg != null) CalcMaxSize(prg);
			byte[] buf = null;
			using (var fs = new FileStringSaver(prg)) {
				Save(fs, "clBodyTarget", "2C8F8B62C605FADD", ((uint)GetHashCode()).ToString());
				buf = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buf);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "clBodyTarget", "2C8F8B62C605FADD", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an 'O' opening record (with class and field IDs when objID is non-empty), 'P'
		/// field records and an 'E' end record. Part: static gives a 'P' with StaticID, first
		/// sighting in fs.ObjSet saves it inline, later sightings give a 'P' with only the hash. A
		/// zero Chance is omitted.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2C8F8B62C605FADD", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Part
			if (Part != null)
			{
				if (Part.clWoundTable_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Part", ClassID = "47FC2B18B206187E", FieldType = "Class", FieldID = "268F8B729F05FD79", StaticID = Part.clWoundTable_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Part.GetHashCode()))
					{
						fs.ObjSet.Add(Part.GetHashCode());
						Part.Save(fs, "Part", "268F8B729F05FD79", ((uint)Part.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') { Name = "Part", Hash = ((uint)Part.GetHashCode()).ToString(), ClassID = "47FC2B18B206187E", FieldType = "Class", FieldID = "268F8B729F05FD79" });
				}
			}
			// Chance
			if (Chance != 0) fs.Write(new FSItem('P') { Name = "Chance", FieldType = "Int", FieldID = "678F8B85870600C8", Value = Chance.ToString() });
			// Load returns on the first 'E', so each nested object must consume its own end
			// record.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				byte[] buf = File.ReadAllBytes(fileName);
				using (var sr = new FileStringLoader(buf, prg)) {
					Load(sr);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using (var sr = new FileStringLoader(fileName, prg)) {
					Load(sr);
				}
			}
		}
		/// <summary>
		/// Reads records until an 'E' or end of data; records whose FieldID matches no case, such
		/// as this object's own opening record, fall through the switch.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				var f = sr.Read();
				if (f.Mode == 'E') return;
				// Object
				switch(f.FieldID)
				{
					case "268F8B729F05FD79": {
						var readObjItem = f;
						if (f.FieldType == "Class" && f.ClassID == "47FC2B18B206187E")
						{
							if (readObjItem.Mode == 'E' && readObjItem.FieldID == "268F8B729F05FD79") break;
							long StaticID = 0;
							UInt32 HashID = 0;
							clWoundTable obj = null;
							// StaticID takes priority over Hash.
							if (!string.IsNullOrEmpty(readObjItem.StaticID) && readObjItem.StaticID != "0") long.TryParse(readObjItem.StaticID, out StaticID);
							if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) obj = (clWoundTable)ClassCreator.StaticObjects[StaticID];
							else {
								if (!string.IsNullOrEmpty(readObjItem.Hash) && readObjItem.Hash != "0") UInt32.TryParse(readObjItem.Hash, out HashID);
								if (HashID != 0 && sr.Exists(HashID)) obj = (clWoundTable)sr.Objects[HashID];
								else {
									// An inline 'O' record builds a new clWoundTable, registers
									// its hash and lets it read through its own end record; a 'P'
									// whose hash is not yet known leaves obj null, so Part becomes
									// null.
									if (readObjItem.Mode != 'P') {
										obj = new clWoundTable();
										if (HashID != 0) sr.Objects[HashID] = obj;
										obj.Load(sr);
									}
								}
							}
							Part = obj;
						}
						else
						{
							// On a type or class mismatch, skips records up to the end record
							// carrying this field's ID.
							while(!(readObjItem.Mode == 'E' && readObjItem.FieldID == "268F8B729F05FD79") && !sr.EndFile)
								readObjItem = sr.Read();
						}
						break; }
					// Field Chance
					case "678F8B85870600C8": {
						var readFieldItem = f;
						if (readFieldItem.FieldType == "Int")
						{
							if (readFieldItem.Mode == 'E' && readFieldItem.FieldID == "678F8B85870600C8") break;
							Chance = readFieldItem.AsInt();
						}
						else
						if (!(readFieldItem.Mode == 'E' && readFieldItem.FieldID == "678F8B85870600C8")) {
							// A non-Int Chance record is skipped up to its end record, leaving
							// Chance unchanged.
							while (!(readFieldItem.Mode == 'E' && readFieldItem.FieldID == "678F8B85870600C8") && !sr.EndFile)
								readFieldItem = sr.Read();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Applies a partial override from tagged text under the root "clBodyTarget"; RootObject is
		/// freed in the finally block even when reading throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var readItem = sr.RootObject.ReadObject("clBodyTarget");
					try {
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0) {
							LoadMod(readItem);
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Only fields present are changed. For Part, ValueID picks a static object (an unknown ID
		/// leaves Part as is); without ValueID the existing Part is modified in place, and nothing
		/// happens if Part is null.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			var tmp = 0;
			long tmp64 = 0;
			ReadItem readItem = null;
			// Part
			if (sr.Exists("Part")) {
				readItem = sr.ReadObject("Part");
				if (readItem != null) { // Part
					if (readItem.Exists("ValueID"))
					{
						tmp64 = readItem.ReadInt64("ValueID");
						if (tmp64 != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmp64))
							Part = (clWoundTable)ClassCreator.AllStaticObjects[tmp64];
					}
					else if (Part != null) {
						Part.LoadMod(readItem);
					}
				}
			}
			//Chance
			if (sr.Exists("Chance")) {
				Chance = sr.ReadInt32("Chance");
			}
		}
		public void InitMod(string data)
		{
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var readItem = sr.RootObject.ReadObject("clBodyTarget");
					try {
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0) {
							InitMod(readItem);
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Like LoadMod but only rebinds Part by ValueID; Chance and the contents of an existing
		/// Part are left alone.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			var tmp = 0;
			long tmp64 = 0;
			ReadItem readItem = null;
			// Part
			if (sr.Exists("Part")) {
				readItem = sr.ReadObject("Part");
				if (readItem != null) { // Part
					if (readItem.Exists("ValueID"))
					{
						tmp64 = readItem.ReadInt64("ValueID");
						if (tmp64 != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmp64))
							Part = (clWoundTable)ClassCreator.AllStaticObjects[tmp64];
					}
				}
			}
		}
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clBodyTarget";
			using (var sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// A static Part is written by ObjectID; otherwise its hash is written and its nested
		/// object follows only the first time this writer's ObjSet sees it. Chance is always
		/// written.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clBodyTarget";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3210938315683789533);
			// Part
			if (Part != null)
			{
				if (Part.clWoundTable_ObjectID != 0) {
					sw.WriteField("Part.ObjectID", Part.clWoundTable_ObjectID);
				}
				else
				{
					sw.WriteField("Part.Hash", Part.GetHashCode());
					if (!sw.ObjSet.Contains(Part.GetHashCode()))
					{
						Part.Serialize(sw, "Part");
						sw.ObjSet.Add(Part.GetHashCode());
					}
				}
			}
			sw.WriteField("Chance", Chance);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when no root or no fields are found; a ClassID mismatch returns a
		/// default-valued object.
		/// </summary>
		public static clBodyTarget Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clBodyTarget";
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var readItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							var obj = new clBodyTarget();
							var classId = readItem.ReadInt64("ClassID");
							if (classId == 3210938315683789533) obj.Deserialize(readItem, isStatic);
							return obj;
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
			return null;
		}
		
		/// <summary>
		/// Part is reset to null first, so data without a Part entry yields null. Static
		/// registration keeps whichever object claimed the ID first, and a new Part is registered
		/// under its hash only after its fields are read.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Part = null;
			if (sr != null) {
				var tmp = 0;
				long tmp64 = 0;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clBodyTarget_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clBodyTarget_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBodyTarget_ObjectID)) ClassCreator.AllStaticObjects[clBodyTarget_ObjectID] = this;
				}
				// Part
				if (sr.Exists("Part.ObjectID")) {
					tmp64 = sr.ReadInt64("Part.ObjectID");
					if (tmp64 != 0 && ClassCreator.StaticObjects.ContainsKey(tmp64))
						Part = (clWoundTable)ClassCreator.StaticObjects[tmp64];
				}
				else if (sr.Exists("Part") || sr.Exists("Part.Hash")) {
					tmp = sr.ReadInt32("Part.Hash");
					if (tmp != 0 && sr.StringReader.Exists(tmp)) {
						Part = (clWoundTable)sr.StringReader.Objects[tmp];
					}
					else {
						Part = new clWoundTable();
						var readObjItem = sr.ReadObject("Part");
						Part.Deserialize(readObjItem, isStatic);
						if (tmp != 0) sr.StringReader.Objects[tmp] = Part;
					}
				}
				// Chance
				Chance = sr.ReadInt32("Chance");
			}
		}
		
		/// <summary>
		/// Signature of the per-field readers stored in ReadField.
		/// </summary>
		private delegate void DReadclBodyTargetField(GBufferReader br, clBodyTarget obj);
	}
}
