/*
 * Holds an ID, a list of ability items, a tag ID from which the display name is looked up, and an
 * integer priority, and moves that state through several persistence formats. Plain binary writes
 * the fields in a fixed order. Version-safe binary wraps each field in a block keyed by two hash
 * strings and an end position, so readers can match a field by either key or skip it. The tagged
 * text form (Save/Load) and the string form (Serialize/Deserialize) carry the same data, and
 * LoadMod/InitMod apply partial updates. In every format, list items that have a static object ID
 * are stored as references and resolved through ClassCreator.StaticObjects, and other items are
 * written once per writer, with repeats stored as hash back-references.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

namespace LogicEngine
{
	public class clLogEventType : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Static hook raised by the parameterless constructor, so it also fires for objects built
		/// by DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize; the copy
		/// constructor does not chain to that constructor and does not raise it.
		/// </summary>
		public static Action<clLogEventType> OnObjectCreated;
		/// <summary>
		/// A nonzero value marks this instance as a static object and is returned through
		/// Static_ObjectID; only the string-form Deserialize sets it, and only when isStatic is
		/// true.
		/// </summary>
		public long clLogEventType_ObjectID;
		public override string ToString()
		{
			return Name != null ? Name : "*No type name*";
		}
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID
		{
			get
			{
				return clLogEventType_ObjectID;
			}
		}
		/// <summary>
		/// The name is not stored; only Name_TagID is persisted, and each read looks the text up
		/// again in TagValues, passing it through OnGetTag_Name when that hook is set.
		/// </summary>
		public string Name
		{
			get
			{
				if (OnGetTag_Name == null)
					return TagValues.GetValue(Name_TagID);
				else
					return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
			}
		}
		/// <summary>
		/// Per-instance hook, null by default; neither CopyFrom nor the copy constructor carries it
		/// over.
		/// </summary>
		public DOnGetTagValue<clLogEventType> OnGetTag_Name = null;
		/// <summary>
		/// The initial value is the same literal the version-safe format uses as the first part of
		/// the Name field's key.
		/// </summary>
		public long Name_TagID = 3732278796263931105L;
		/// <summary>
		/// Written in every format; the text Save omits it when it is 0, and Clear resets it to 0.
		/// </summary>
		public System.Int32 Priority = 0;
		public clLogEventType()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		/// <summary>
		/// Passes false to the base whatever goInDeep is, and adds no fields of its own.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clLogEventType()
		{
		}

		/// <summary>
		/// Shallow copy: this object ends up sharing the same AbItems list instance as obj.
		/// Name_TagID and the hooks keep this object's values. A null argument leaves everything
		/// unchanged.
		/// </summary>
		public void CopyFrom(clLogEventType obj)
		{
			if (obj == null) return;
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
			this.Priority = obj.Priority;
		}
		/// <summary>
		/// Deep copy with a fresh ID from Uin.NewUIN. Null slots are kept so indexes line up with
		/// the source. A null argument returns early, leaving the field defaults, including the
		/// initial Name_TagID.
		/// </summary>
		public clLogEventType(clLogEventType obj)
		{
			if (obj == null) return;
			this.ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// Registered static items are shared rather than cloned, so every copy
						// points at the same static instance; other items are copied with the
						// clAbilityItem copy constructor.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							this.AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else this.AbItems.Add(null);
				}
			}
			else this.AbItems = null;
			this.Name_TagID = obj.Name_TagID;
			this.Priority = obj.Priority;
		}
		
		/// <summary>
		/// Only Priority is reset here; Name_TagID keeps its value, and everything else is left to
		/// the base Clear.
		/// </summary>
		public override void Clear()
		{
			this.Priority = 0;
			
			base.Clear();
		}
		
		public clLogEventType Clone()
		{
			return new clLogEventType(this);
		}
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Output starts with the class name string. The byte[] overloads of DeserializeBin skip
		/// that string, so these pairs round-trip, with or without Utils.CompressData.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Layout: class name, ID, then the item count, or -1 for a null list. Each item is -1 for
		/// null, or -2 followed by its static ID as a long, or its HashID. Then come Name_TagID and
		/// Priority. DeserializeBin reads in exactly this order, so any change must be made on both
		/// sides.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clLogEventType");
			bw.Write(ID);
			if (AbItems == null)
				bw.Write((int)-1);
			else
			{
				bw.Write((int)AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write((int)-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int objHash = AbItems[i].HashID;
						bw.Write(objHash);
						// Deduplication is per writer: only the first occurrence of a hash is
						// followed by the item's body. For example, the list [A, A] is written as
						// count 2, hash(A), A's body, hash(A), and the reader maps the second hash
						// back to the same instance. The nested body begins with the item's class
						// name string, which the reader passes to ClassCreator.Create.
						if (!bw.ContainSavedObject(objHash))
						{
							bw.AddToSaveObject(objHash);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(Name_TagID);
			bw.Write(Priority);
		}
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Writes the class name, a field count, and then one block per field. Each block holds the
		/// numeric-key hash string, the name/type hash string, an int end position and the field
		/// data.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clLogEventType");
			// The reader loops exactly this many times, so this number must match the count of
			// field blocks below. A new field also needs a reader registered in the static
			// constructor.
			bw.Write(4);
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// A placeholder is written at position P and the field data follows. When the data
			// ends at E, E is written back at P and Position returns to E. Without restoring
			// Position, the next field would overwrite this one.
			int lenpos = bw.Position;
			bw.Write(lenpos);
			bw.Write(ID);
			int endFieldPos = bw.Position;
			bw.Position = lenpos;
			bw.Write(endFieldPos);
			bw.Position = endFieldPos;
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			lenpos = bw.Position;
			bw.Write(lenpos);
			if (AbItems == null)
				bw.Write((int)-1);
			else
			{
				bw.Write((int)AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write((int)-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int objHash = AbItems[i].HashID;
						bw.Write(objHash);
						if (!bw.ContainSavedObject(objHash))
						{
							bw.AddToSaveObject(objHash);
							// Nested items use their version-safe form, which readAbItems matches
							// by calling DeserializeBinVersionSafe on them.
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endFieldPos = bw.Position;
			bw.Position = lenpos;
			bw.Write(endFieldPos);
			bw.Position = endFieldPos;
			// The Name block stores Name_TagID, not the looked-up text.
			bw.Write(Utils.GetHash(3732278796263931105L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			lenpos = bw.Position;
			bw.Write(lenpos);
			bw.Write(Name_TagID);
			endFieldPos = bw.Position;
			bw.Position = lenpos;
			bw.Write(endFieldPos);
			bw.Position = endFieldPos;
			bw.Write(Utils.GetHash(6326352262562627099L, 1L));
			bw.Write(Utils.GetHash("Priority", "int"));
			lenpos = bw.Position;
			bw.Write(lenpos);
			bw.Write(Priority);
			endFieldPos = bw.Position;
			bw.Position = lenpos;
			bw.Write(endFieldPos);
			bw.Position = endFieldPos;
		}
		/// <summary>
		/// A missing file is silently ignored and the object stays unchanged; this also holds for
		/// the other file loaders below.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// The leading class name is read and discarded without being checked.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			var buff = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buff))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Expects the class name to have been consumed already, as the byte[] overloads and the
		/// nested-item path do.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int objHash = 0;
			int coll = 0;
			ID = br.ReadInt64();
			coll = br.ReadInt32();
			if (coll == -1) AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < coll; i++)
				{
					objHash = br.ReadInt32();
					// Each list entry starts with an int marker: -1 is null and -2 is a static
					// reference. A static ID that is unknown or 0 becomes a null slot, so the list
					// still ends up with exactly coll entries.
					if (objHash == -1) AbItems.Add(null);
					else if (objHash == -2)
					{
						long staticObjectID = br.ReadInt64();
						if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(objHash))
						AbItems.Add((clAbilityItem)br.GetReadObject(objHash));
					else
					{
						// The item is registered under its hash before its body is read, so
						// back-references to it inside that body resolve to it. A null from Create
						// adds a null slot.
						var objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (objAbItems != null)
						{
							br.AddToReadObject(objHash, objAbItems);
							objAbItems.DeserializeBin(br);
						}
						AbItems.Add(objAbItems);
					}
				}
			}
			Name_TagID = br.ReadInt64();
			Priority = br.ReadInt32();
		}
		/// <summary>
		/// Skips the class name, then builds a new instance (raising OnObjectCreated) and fills it.
		/// </summary>
		public static clLogEventType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		public static clLogEventType DeserializeObject(GBufferReader br)
		{
			var res = new clLogEventType();
			res.DeserializeBin(br);
			return res;
		}
		/// <summary>
		/// Reads the field count and then that many blocks. Any exception is logged through
		/// Error.AddError and turns the result into false; fields already read before the failure
		/// keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				int fieldsCount = br.ReadInt32();
				for (int i = 0; i < fieldsCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message, "");
			}
			return res;
		}
		/// <summary>
		/// Static table shared by all instances and filled once by the static constructor. Each
		/// field's reader is stored under both of its key strings, so a block matches on either
		/// key.
		/// </summary>
		private delegate void DReadclLogEventTypeField(GBufferReader br, clLogEventType obj);
		private static Dictionary<string, DReadclLogEventTypeField> ReadField = new Dictionary<string, DReadclLogEventTypeField>();

		static clLogEventType()
		{
			DReadclLogEventTypeField readID = (GBufferReader br, clLogEventType obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
			ReadField[Utils.GetHash("ID", "long")] = readID;

			// Same list logic as DeserializeBin, except that new nested items are read with
			// DeserializeBinVersionSafe to match the version-safe writer.
			DReadclLogEventTypeField readAbItems = (GBufferReader br, clLogEventType obj) =>
			{
				int objHash = 0;
				int coll = 0;
				coll = br.ReadInt32();
				if (coll == -1) obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for (int i = 0; i < coll; i++)
					{
						objHash = br.ReadInt32();
						if (objHash == -1) obj.AbItems.Add(null);
						else if (objHash == -2)
						{
							long staticObjectID = br.ReadInt64();
							if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
							else
								obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(objHash))
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(objHash));
						else
						{
							var objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (objAbItems != null)
							{
								br.AddToReadObject(objHash, objAbItems);
								objAbItems.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(objAbItems);
						}
					}
				}
			};
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

			DReadclLogEventTypeField readName = (GBufferReader br, clLogEventType obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(3732278796263931105L, 8L)] = readName;
			ReadField[Utils.GetHash("Name", "long")] = readName;

			DReadclLogEventTypeField readPriority = (GBufferReader br, clLogEventType obj) =>
			{
				obj.Priority = br.ReadInt32();
			};
			ReadField[Utils.GetHash(6326352262562627099L, 1L)] = readPriority;
			ReadField[Utils.GetHash("Priority", "int")] = readPriority;
		}

		/// <summary>
		/// Tries the numeric-key hash first, then the name/type hash, logging the miss. If neither
		/// matches, it jumps to the stored end position. A matched reader ignores endPos and must
		/// consume exactly the field's data. For example, a block written with an unknown key is
		/// skipped by moving Position straight to its end.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int endPos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clLogEventType." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clLogEventType." + hashName + " not found. Goto next field.", "");
					br.Position = endPos;
				}
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Skips the class name and parses; the bool result of the reader overload is discarded
		/// here and in the Zip variant.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			var buff = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buff))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clLogEventType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static clLogEventType DeserializeObjectVersionSafe(GBufferReader br)
		{
			var res = new clLogEventType();
			res.DeserializeBinVersionSafe(br);
			return res;
		}
		/// <summary>
		/// Counts progress units for the text save using the same skip rules as Save: one at the
		/// start and one at the end, one for each nonzero scalar, two at the list's start and one
		/// at its end, and one per static, null or repeated item. First-seen items recurse, keyed
		/// by GetHashCode in pc.ObjSet. For example, with ID 5, AbItems null, a nonzero Name_TagID
		/// and Priority 0, there are four increments.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Name_TagID != 0) pc.IncMax(1);
			if (Priority != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// Fills the progress total first when a ProgressCalc is given, builds the text in memory,
		/// then writes it in one call. SaveStr instead hands the file name to the saver.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] buff = null; using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clLogEventType", "59CB97279803A77D", ((uint)GetHashCode()).ToString(), "");
				buff = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buff);
		}
		
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clLogEventType", "59CB97279803A77D", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Emits 'O' (open), 'P' (property) and 'E' (end) items. Nested items pass an empty objID,
		/// so they carry no class or field metadata. ID, Name_TagID and Priority are omitted when
		/// they are 0, so Load leaves those fields at whatever value the target already has.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "59CB97279803A77D", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			if (AbItems != null)
			{
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							// Static items are written as a StaticID reference only.
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							// First occurrence, keyed by GetHashCode in fs.ObjSet, writes the full
							// nested object. Repeats write a Hash-only 'P' item, and null slots
							// write Value "null".
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "33CBB7CA6E08BCE1", Value = Name_TagID.ToString() });
			if (Priority != 0) fs.Write(new FSItem('P') { Name = "Priority", FieldType = "Int", FieldID = "57CBB7DD4608BE1B", Value = Priority.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// Load reads the whole file into memory; LoadStr lets the loader open the file itself.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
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
		/// Reads items until the first 'E' item, which ends this object, or until end of file, and
		/// dispatches on FieldID. Unmatched IDs fall through the switch. A known field whose type
		/// text differs is skipped by reading ahead to the end item that carries the same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "31826FA7165422C5":
						//ID
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5")
								break;
							ID = item.AsLong();
							break;
						}
						if (item.Mode != 'E' || item.FieldID != "31826FA7165422C5")
							do
							{
								item = sr.Read();
							} while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile);
						break;

					case "1759FEC925AAF072":
						//AbItems
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
						{
							// The count comes from the next item's Value, and unparseable text
							// gives 0. The list is preallocated with count null slots and filled
							// by index; an early 'E' for this list stops the loop and leaves the
							// remaining slots null.
							item = sr.Read(); int count; int.TryParse(item.Value, out count);
							AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
							for (int i = 0; i < count; i++)
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;
								long staticID = 0; uint hash = 0; clAbilityItem obj = null;
								// Resolution order: a registered StaticID, then a hash already
								// known to the loader, then a nested 'O' object that is created,
								// registered under its hash before loading and then loaded.
								// Anything else that is a 'P' item becomes null, which covers
								// "null" entries and unresolved hashes.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clAbilityItem)ClassCreator.StaticObjects[staticID];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) obj = (clAbilityItem)sr.Objects[hash];
									else
									{
										if (item.Mode != 'P')
										{
											obj = new clAbilityItem();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
										else //null
											obj = null;
									}
								}
								AbItems[i] = obj;
							}
						}
						// After a full read, the current item is the last entry, so this loop
						// consumes the list's closing 'E'. Without it, the outer loop would see
						// that 'E' and return before reading Name and Priority.
						if (item.Mode != 'E' || item.FieldID != "1759FEC925AAF072")
							do
							{
								item = sr.Read();
							} while ((item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") && !sr.EndFile);
						break;

					case "33CBB7CA6E08BCE1":
						//Name
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "33CBB7CA6E08BCE1")
								break;
							Name_TagID = item.AsLong();
							break;
						}
						if (item.Mode != 'E' || item.FieldID != "33CBB7CA6E08BCE1")
							do
							{
								item = sr.Read();
							} while ((item.Mode != 'E' || item.FieldID != "33CBB7CA6E08BCE1") && !sr.EndFile);
						break;

					case "57CBB7DD4608BE1B":
						//Priority
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "57CBB7DD4608BE1B")
								break;
							Priority = item.AsInt();
							break;
						}
						if (item.Mode != 'E' || item.FieldID != "57CBB7DD4608BE1B")
							do
							{
								item = sr.Read();
							} while ((item.Mode != 'E' || item.FieldID != "57CBB7DD4608BE1B") && !sr.EndFile);
						break;

				}
			}
		}

		/// <summary>
		/// Applies the "clLogEventType" child of the parsed root only when it has fields, always
		/// frees the root, and rethrows failures.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (LogicEngine.GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var so = sr.RootObject.ReadObject("clLogEventType");
					try
					{
						if (so != null && so.Fields != null && so.Fields.Count > 0)
						{
							LoadMod(so);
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
		/// Partial update: only keys that are present change. An AbItems entry with a nonzero
		/// StaticObjectID either updates the existing item with the matching Static_ObjectID, or is
		/// added as a new item registered in both static maps. Entries without StaticObjectID are
		/// ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem riobject = null;
			if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }
			riobject = sr.ReadObject("AbItems");
			if (riobject != null)
			{
				foreach (KeyValuePair<string, ReadItem> fields in riobject.Fields)
				{
					long obj_ID = 0;
					if (fields.Value.Exists("StaticObjectID")) obj_ID = fields.Value.ReadInt64("StaticObjectID");
					if (obj_ID != 0)
					{
						clAbilityItem obj = null;
						// Iterating AbItems throws if the list is null.
						foreach (clAbilityItem o in AbItems)
						{
							if (o != null && o.Static_ObjectID == obj_ID)
							{
								obj = o;
								break;
							}
						}
						if (obj != null)
						{
							obj.LoadMod(fields.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								obj = new clAbilityItem();
								obj.LoadMod(fields.Value);
								AbItems.Add(obj);
								if (fields.Value.Exists("StaticObjectID"))
								{
									obj.clAbilityItem_ObjectID = fields.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Name")) { Name_TagID = sr.ReadInt64("Name"); }
			if (sr.Exists("Priority")) { Priority = sr.ReadInt32("Priority"); }
		}

		public override void InitMod(string data)
		{
			using (LogicEngine.GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var so = sr.RootObject.ReadObject("clLogEventType");
					try
					{
						if (so != null && so.Fields != null && so.Fields.Count > 0)
						{
							InitMod(so);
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
		/// Touches only existing items matched by static ID; it never adds items and leaves ID,
		/// Name_TagID and Priority alone.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem riobject = null;
			riobject = sr.ReadObject("AbItems");
			if (riobject != null)
			{
				foreach (KeyValuePair<string, ReadItem> fields in riobject.Fields)
				{
					long obj_ID = 0;
					if (fields.Value.Exists("StaticObjectID")) obj_ID = fields.Value.ReadInt64("StaticObjectID");
					if (obj_ID != 0)
					{
						clAbilityItem obj = null;
						foreach (clAbilityItem o in AbItems)
						{
							if (o != null && o.Static_ObjectID == obj_ID)
							{
								obj = o;
								break;
							}
						}
						if (obj != null)
						{
							obj.InitMod(fields.Value);
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty tag falls back to the class name.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clLogEventType";
			using (GStringWriter sw = new GStringWriter()) { Serialize(sw, tag_name); return sw.ToString(); }
		}
		/// <summary>
		/// Unlike Save, ID, Name and Priority are written even when they are 0. ClassID is always
		/// 0, which is the only value the static Deserialize accepts. Null items write nothing and
		/// read back as null slots.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clLogEventType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							// The hash is written every time, but the nested object is written
							// only the first time that hash enters sw.ObjSet.
							sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, "AbItems[" + i + "]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Priority", Priority);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root or the tag object is missing or empty. A ClassID
		/// other than 0 returns a new object with default values.
		/// </summary>
		public static clLogEventType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clLogEventType";
			using (LogicEngine.GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var so = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (so != null && so.Fields != null && so.Fields.Count > 0)
						{
							var obj = new clLogEventType();
							long clsid = so.ReadInt64("ClassID");
							if (clsid == 0) obj.Deserialize(so, isStatic);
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
		/// AbItems is reset to an empty list first, so a null sr yields an empty list rather than
		/// null. With isStatic set, this object is registered in AllStaticObjects only if that ID
		/// is not already taken, so the first registration wins.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			if (sr != null)
			{
				int staticObjectHash = 0;
				long staticObjectID = 0;
				ReadItem riobject = null;
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clLogEventType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clLogEventType_ObjectID != 0)
						if (!ClassCreator.AllStaticObjects.ContainsKey(clLogEventType_ObjectID))
							ClassCreator.AllStaticObjects[clLogEventType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				riobject = sr.ReadObject("AbItems");
				if (riobject != null)
				{
					// Slots are preallocated as null, so indexes with no entry and static IDs not
					// found in StaticObjects stay null.
					int count = riobject.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for (int i = 0; i < count; i++)
					{
						if (riobject.Exists("AbItems[" + i + "].ObjectID"))
						{
							staticObjectID = riobject.ReadInt64("AbItems[" + i + "].ObjectID");
							if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticObjectID];
						}
						else
						{
							if (riobject.Exists("AbItems[" + i + "]") || riobject.Exists("AbItems[" + i + "].Hash"))
							{
								// For example, [A, A] written by Serialize reads back as follows:
								// index 0 finds no registered hash, builds A and registers it
								// under the hash, and index 1 finds the hash and shares A.
								// Registration happens only after the nested Deserialize returns.
								staticObjectHash = riobject.ReadInt32("AbItems[" + i + "].Hash");
								if (staticObjectHash != 0 && riobject.StringReader.Exists(staticObjectHash))
								{
									AbItems[i] = (clAbilityItem)riobject.StringReader.Objects[staticObjectHash];
								}
								else
								{
									AbItems[i] = new clAbilityItem();
									var ri_ClAbilityItem = riobject.ReadObject("AbItems[" + i + "]");
									AbItems[i].Deserialize(ri_ClAbilityItem, isStatic);
									if (staticObjectHash != 0) riobject.StringReader.Objects[staticObjectHash] = AbItems[i];
								}
							}
						}
					}
				}
				// Read without an Exists check, whatever value ReadInt64 gives for a missing key
				// is assigned here.
				Name_TagID = sr.ReadInt64("Name");
				Priority = sr.ReadInt32("Priority");
			}
		}
	}
}
