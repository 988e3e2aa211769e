/*
 * Gives an effect object (an ID, a list of clAbilityItem references, one BaseObject reference and
 * an integer Duration) several ways to be stored and restored. These are a positional binary
 * stream, a tagged version-safe binary stream, line items through
 * FileStringSaver/FileStringLoader, an object text through GStringWriter/GStringReader, and mod
 * patches (LoadMod/InitMod) that update an existing instance. The binary, line-item and
 * object-text formats encode a reference alike: a null marker or nothing, a static id for objects
 * kept in ClassCreator's static registries, or a per-stream hash so an object met twice is written
 * once and read back as one shared instance. Each writer and its reader must walk fields in the
 * same order, except the version-safe pair, which finds fields by key. Byte-array and file entry
 * points only wrap the stream methods, optionally adding Utils compression.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class clEffect : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Static hook called with each instance made by the parameterless constructor, including
		/// those created by the static deserializers and loaders; the copy constructor doesn't call
		/// it.
		/// </summary>
		public static Action<clEffect> OnObjectCreated;
		/// <summary>
		/// Static id returned by Static_ObjectID and set by Deserialize when reading with isStatic;
		/// the serializers here treat a referenced object with a nonzero static id as static and
		/// write only that id.
		/// </summary>
		public long clEffect_ObjectID;
		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID { get { return clEffect_ObjectID; } }
//Property declare
		public BaseObject Object = null;
		public int Duration = 0;
		/// <summary>
		/// Version-safe field reader; each one must consume exactly the bytes the matching block of
		/// SerializeBinVersionSafe wrote, because DeserializeFieldVersionSafe seeks to the stored
		/// end offset only for unknown fields.
		/// </summary>
		private delegate void DReadclEffectField(GBufferReader br, clEffect obj);
		private static Dictionary<string, DReadclEffectField> ReadField;
		/// <summary>
		/// Registers each field reader twice, under a key built by Utils.GetHash from two numbers
		/// and under one built from the field's name and type strings; the writer emits both keys
		/// so loading can fall back to the name-based one.
		/// </summary>
		static clEffect()
		{
			ReadField = new Dictionary<string, DReadclEffectField>();
			DReadclEffectField read;
			read = (GBufferReader br, clEffect obj) => {
	obj.ID = br.ReadInt64();
};
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = read;
			ReadField[Utils.GetHash("ID", "long")] = read;
			read = (GBufferReader br, clEffect obj) => {
	// Mirrors the AbItems block of SerializeBinVersionSafe: a count of -1 means a null list, then
	// each element is -1 for null, -2 followed by a static id, or a stream hash.
	int ot; 
	int cnt = 0;
	cnt = br.ReadInt32();
	if (cnt == -1) 
		obj.AbItems = null;
	else
	{
		obj.AbItems = new List<clAbilityItem>();
		for (int i = 0; i < cnt; i++)
		{
			ot = br.ReadInt32();
			if (ot == -1)
				obj.AbItems.Add(null);
			else
			if (ot == -2)
			{//static
				// A static id of 0 or an unregistered one still adds a null element, so indexes
				// stay aligned with the written list.
				long vi = br.ReadInt64();
				if (vi != 0 && ClassCreator.StaticObjects.ContainsKey(vi))
					obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vi]); else
					obj.AbItems.Add(null);
			} else
			if (br.ContainReadObject(ot))
				obj.AbItems.Add((clAbilityItem)br.GetReadObject(ot)); else
			{
				// First occurrence of this hash: the nested writer put its class name first, which
				// picks the type to create; a name that doesn't yield a clAbilityItem adds null
				// without reading that element's fields.
				clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
				if (newObj != null)
				{
					// Registered before its fields are read so a back reference to it inside its
					// own data resolves to this same instance.
					br.AddToReadObject(ot, newObj);
					newObj.DeserializeBinVersionSafe(br);
				}
				obj.AbItems.Add(newObj);
			}
		}
	}
};
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = read;
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = read;
			// Same reference encoding as one list element, applied to the single Object field.
			read = (GBufferReader br, clEffect obj) => {
	int ot; 
	ot = br.ReadInt32();
	if (ot == -1)
		obj.Object = null;  else
	if (ot == -2)
	{//static
		long vi = br.ReadInt64();
		if (vi != 0 && ClassCreator.StaticObjects.ContainsKey(vi))
			obj.Object = (BaseObject)ClassCreator.StaticObjects[vi]; else
			obj.Object = null;
	} else
	if (br.ContainReadObject(ot))
		obj.Object = (BaseObject)br.GetReadObject(ot); else
	{
		obj.Object = ClassCreator.Create(br.ReadString()) as BaseObject;
		if (obj.Object != null)
		{
			br.AddToReadObject(ot, obj.Object);
			obj.Object.DeserializeBinVersionSafe(br);
		}
	}
};
			ReadField[Utils.GetHash(2054785928236998302L, 3279256004817334119L)] = read;
			ReadField[Utils.GetHash("Object", "BaseObject")] = read;
			read = (GBufferReader br, clEffect obj) => {
	obj.Duration = br.ReadInt32();
};
			ReadField[Utils.GetHash(5081208235034781870L, 1L)] = read;
			ReadField[Utils.GetHash("Duration", "int")] = read;
		}
		/// <summary>
		/// Raises OnObjectCreated after the base constructor has run.
		/// </summary>
		public clEffect() : base()
		{
			if (OnObjectCreated != null)
				 OnObjectCreated(this); 
		}
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clEffect()
		{}
		/// <summary>
		/// Shallow copy: the references and the AbItems list itself are shared with obj, so later
		/// edits to the list show through both objects; a null obj leaves this unchanged.
		/// </summary>
		public void CopyFrom(clEffect obj)
		{
			if (obj == null)
				return;
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
			this.Object = obj.Object;
			this.Duration = obj.Duration;
		}
		/// <summary>
		/// Deep-copy constructor: takes a fresh ID from Uin.NewUIN instead of obj's, copies the
		/// list element by element and the Object reference; a null obj leaves every field at its
		/// default.
		/// </summary>
		public clEffect(clEffect obj)
		{
			if (obj == null)
				return;
			this.ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] == null)
						this.AbItems.Add(null);
					else
					{
						// Items whose Static_ObjectID is a key of ClassCreator.StaticObjects are
						// shared so the copy keeps pointing at the registry instance; the rest are
						// copied.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							this.AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
				}
			}
			else
				this.AbItems = null;
			if (obj.Object != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Object.Static_ObjectID))
				{
					this.Object = obj.Object;
				}
				else
				{
					this.Object = new BaseObject(obj.Object);
				}
			}
			this.Duration = obj.Duration;
		}
		/// <summary>
		/// Clears the referenced Object's contents through the reference instead of dropping it,
		/// resets Duration, then defers to base.Clear; AbItems isn't touched here.
		/// </summary>
		public override void Clear()
		{
			if (this.Object != null)
				this.Object.Clear();
			this.Duration = 0;
			base.Clear();
		}
		public clEffect Clone()
		{
			// Deep copy through the copy constructor, so the clone has a new ID.
			return new clEffect(this);
		}
		public override void SerializeToBinFile(string fileName)
		{
			// File.WriteAllBytes replaces any existing file.
			File.WriteAllBytes(fileName, this.SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The writer is disposed only after its bytes have been copied out with ToArray.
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
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Positional layout: class name, ID, AbItems, Object, Duration. DeserializeBin reads the
		/// same order after the name has been consumed, so adding, removing or reordering a field
		/// here changes the format for both sides.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			int ot;
			bw.Write("clEffect");

			bw.Write(this.ID);
			// Example: a list [null, static item id 42, item A, item A] writes count 4, then -1;
			// -2 and 42; A's HashID followed by A's full data; A's HashID alone, since the writer
			// already holds it.
			if (this.AbItems == null)
				bw.Write(-1); else
			{
				bw.Write(this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write(-1); else
					if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						ot = AbItems[i].HashID;
						bw.Write(ot);
						// AddToSaveObject runs before recursing, so a cycle that leads back to
						// this item writes only its hash.
						if (!bw.ContainSavedObject(ot))
						{
							bw.AddToSaveObject(ot);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.Object == null)
				bw.Write(-1); else
			if (Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Object.Static_ObjectID);
			}
			else
			{
				ot = Object.HashID;
				bw.Write(ot);
				if (!bw.ContainSavedObject(ot))
				{
					bw.AddToSaveObject(ot);
					Object.SerializeBin(bw);
				}
			}
			bw.Write(this.Duration);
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
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Tagged layout: the class name, a field count, then per field the number-based key, the
		/// name-based key, an int slot and the value; the slot is patched to the offset just past
		/// the value so a reader can jump over fields it doesn't know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int ot;
			bw.Write("clEffect");
			// Must equal the number of field blocks written below, since DeserializeBinVersionSafe
			// loops exactly this many times.
			bw.Write(4);//var count
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// Example: the slot sits at offset p and the value ends at q; the writer seeks back to
			// p, writes q over the placeholder and returns to q for the next field.
			int tempPos = bw.Position;
			bw.Write(tempPos);
			bw.Write(ID);
			int next = bw.Position;
			bw.Position = tempPos;
			bw.Write(next);
			bw.Position = next;
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			tempPos = bw.Position;
			bw.Write(tempPos);
			// Same element encoding as SerializeBin, but nested items use their version-safe form,
			// which the AbItems reader in the static constructor reads with
			// DeserializeBinVersionSafe.
			if (this.AbItems == null)
				bw.Write(-1); else
			{
				bw.Write(this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write(-1); else
					if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						ot = AbItems[i].HashID;
						bw.Write(ot);
						if (!bw.ContainSavedObject(ot))
						{
							bw.AddToSaveObject(ot);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			next = bw.Position;
			bw.Position = tempPos;
			bw.Write(next);
			bw.Position = next;
			bw.Write(Utils.GetHash(2054785928236998302L, 3279256004817334119L));
			bw.Write(Utils.GetHash("Object", "BaseObject"));
			tempPos = bw.Position;
			bw.Write(tempPos);
			if (this.Object == null)
				bw.Write(-1); else
			if (Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Object.Static_ObjectID);
			}
			else
			{
				ot = Object.HashID;
				bw.Write(ot);
				if (!bw.ContainSavedObject(ot))
				{
					bw.AddToSaveObject(ot);
					Object.SerializeBinVersionSafe(bw);
				}
			}
			next = bw.Position;
			bw.Position = tempPos;
			bw.Write(next);
			bw.Position = next;
			bw.Write(Utils.GetHash(5081208235034781870L, 1L));
			bw.Write(Utils.GetHash("Duration", "int"));
			tempPos = bw.Position;
			bw.Write(tempPos);
			bw.Write(this.Duration);
			next = bw.Position;
			bw.Position = tempPos;
			bw.Write(next);
			bw.Position = next;
		}
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored silently and the object keeps its current values.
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
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name string without checking it.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			byte[] dbuf = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(dbuf, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Expects the reader just past the class name and reads fields in SerializeBin's order.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int ot = 0; int cnt = 0;
			this.ID = br.ReadInt64();
			cnt = br.ReadInt32();
			if (cnt == -1) 
				this.AbItems = null;
			else
			{
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < cnt; i++)
				{
					ot = br.ReadInt32();
					if (ot == -1)
						this.AbItems.Add(null);
					else
					if (ot == -2)
					{
						long vi = br.ReadInt64();
						if (vi != 0 && ClassCreator.StaticObjects.ContainsKey(vi))
							this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vi]);
						else
							this.AbItems.Add(null);
					} else
					if (br.ContainReadObject(ot))
						this.AbItems.Add((clAbilityItem)br.GetReadObject(ot)); else
					{
						clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (newObj != null)
						{
							br.AddToReadObject(ot, newObj);
							// Nested items are read with the positional DeserializeBin, matching
							// SerializeBin.
							newObj.DeserializeBin(br);
						}
						this.AbItems.Add(newObj);
					}
				}
			}
			ot = br.ReadInt32();
			if (ot == -1)
				this.Object = null;  else
			if (ot == -2)
			{
				long vi = br.ReadInt64();
				if (vi != 0 && ClassCreator.StaticObjects.ContainsKey(vi))
					this.Object = (BaseObject)ClassCreator.StaticObjects[vi];
				else
					this.Object = null;
			} else
			if (br.ContainReadObject(ot))
				this.Object = (BaseObject)br.GetReadObject(ot); else
			{
				this.Object = ClassCreator.Create(br.ReadString()) as BaseObject;
				if (this.Object != null)
				{
					br.AddToReadObject(ot, this.Object);
					this.Object.DeserializeBin(br);
				}
			}
			this.Duration = br.ReadInt32();
		}
		public static clEffect DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clEffect.DeserializeObject(br);
			}
		}
		public static clEffect DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor fires OnObjectCreated before any field is read.
			clEffect obj = new clEffect();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the field count, then that many field blocks in whatever order they appear, so
		/// fields missing from the data keep their current values. Any exception stops reading, is
		/// logged through Error.AddError and yields false; fields read before it stay set.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool rv = true;
			try
			{
				int fieldsCount = br.ReadInt32();
				for (int i = 0; i < fieldsCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception ex)
			{
				rv = false;
				Error.AddError(ex.Message);
			}
			return rv;
		}
		/// <summary>
		/// Tries the number-based key, then the name-based key; when both fail it logs and seeks to
		/// nextField. A known field leaves the reader wherever its reader stopped, with no check
		/// against nextField.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string idField = br.ReadString();
			string idName = br.ReadString();
			int nextField = br.ReadInt32();
			if (ReadField.ContainsKey(idField))
				ReadField[idField](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clEffect."+idName+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(idName))
					ReadField[idName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clEffect."+idName+" not found. Goto next field.");
					br.Position = nextField;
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
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] dbuf = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(dbuf, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clEffect DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clEffect.DeserializeObjectVersionSafe(br);
			}
		}
		public static clEffect DeserializeObjectVersionSafe(GBufferReader br)
		{
			clEffect obj = new clEffect();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Adds to pc's maximum one unit per item Save writes, mirroring its branches: the open and
		/// end items, each nonzero scalar, the list's open, count and end items and one per element
		/// or reference; an object not yet in pc.ObjSet is counted by recursing into it instead.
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
							pc.IncMax(1);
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
			if (Object != null)
			{
				if (Object.BaseObject_ObjectID != 0)
					pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Object.GetHashCode()))
					{
						pc.ObjSet.Add(Object.GetHashCode());
						Object.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Duration != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// Computes the progress maximum only when prg is given, builds all line items in memory
		/// and writes the file once at the end.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clEffect", "568410DF8A0999A0", ((UInt32)GetHashCode()).ToString());
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}
		/// <summary>
		/// Same content, but the saver receives the file name and writes to it itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clEffect", "568410DF8A0999A0", ((UInt32)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Emits an open item 'O', property items 'P', nested blocks and a closing 'E' carrying
		/// objName and objID. A zero ID or Duration is omitted, so Load then leaves that field
		/// unchanged; an empty objID writes a bare open item, as used for list elements.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "568410DF8A0999A0", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			if (AbItems != null)
			{
				// List block: open item, a Count item, one item or nested block per element, then
				// an end item with the list's field id.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((UInt32)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						else
						{
							// fs.ObjSet holds the hash codes of instances already written in this
							// save; a repeat writes only a Hash item, which Load resolves through
							// sr.Objects.
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems["+i+"]", "", ((UInt32)AbItems[i].GetHashCode()).ToString());
							}
							else
								fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Hash = ((UInt32)AbItems[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Object != null)
			{
				if (Object.Static_ObjectID != 0)
					fs.Write(new FSItem('P') { Name = "Object", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "1C8410EA3E099E9E", StaticID = Object.Static_ObjectID.ToString() });
				else
				{
					if (!fs.ObjSet.Contains(Object.GetHashCode()))
					{
						fs.ObjSet.Add(Object.GetHashCode());
						Object.Save(fs, "Object", "1C8410EA3E099E9E", ((UInt32)Object.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Object", Hash = ((UInt32)Object.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "1C8410EA3E099E9E" });
				}
			}
			if (Duration != 0) fs.Write(new FSItem('P') { Name = "Duration", FieldType = "Int", FieldID = "468413F7E709A8AE", Value = Duration.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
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
		/// Reads items until the 'E' that closes this object, dispatching on FieldID; an item whose
		/// FieldID matches no case is passed over on its own.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem buf = sr.Read();
				if (buf.Mode == 'E') return;
				switch (buf.FieldID)
				{
					case "31826FA7165422C5":
					{
						var t = buf;
						// When the stored type differs, reading skips forward to an end item
						// carrying this field id.
						if (t.FieldType == "Long")
						{
							if (!(t.Mode == 'E' && t.FieldID == "31826FA7165422C5"))
								ID = t.AsLong();
						}
						else if (t.Mode != 'E' || t.FieldID != "31826FA7165422C5")
						{
							do { t = sr.Read(); } while ((t.Mode != 'E' || t.FieldID != "31826FA7165422C5") && (!sr.EndFile));
						}
						break;
					}
					case "1759FEC925AAF072":
					{
						var t = buf;
						if (t.ListType == "List" && t.FieldType == "Class" && t.ClassID == "3B59FE6DC544EA69")
						{
							// The item after the list's open item is its Count; an unparsable
							// count gives 0 and an empty list.
							t = sr.Read();
							int n2;
							int.TryParse(t.Value, out n2);
							// Pre-sized with nulls so each index is assigned directly; slots never
							// filled stay null.
							AbItems = new List<clAbilityItem>(new clAbilityItem[n2]);
							for(int i = 0; i < n2; i++)
							{
								t = sr.Read();
								// An early end item stops the loop and the remaining slots stay
								// null.
								if (t.Mode == 'E' && t.FieldID == "1759FEC925AAF072") break;
								long sid = 0;
								UInt32 hash = 0;
								clAbilityItem obj = null;
								// Resolution order: a registered static id, then a hash already
								// loaded from this file, then an inline nested object ('O') loaded
								// in place; a 'P' that resolves to nothing leaves null.
								if (!string.IsNullOrEmpty((t.StaticID)) && t.StaticID != "0") long.TryParse(t.StaticID, out sid);
								if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) obj = (clAbilityItem)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty((t.Hash))  && t.Hash != "0") UInt32.TryParse(t.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) obj = (clAbilityItem)sr.Objects[hash];
									else
									{
										if (t.Mode != 'P')
										{
											obj = new clAbilityItem();
											// Registered under its hash before Load so later items
											// using the same hash, including ones nested inside
											// it, get this instance.
											if (hash != 0) sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
								}
								AbItems[i] = obj;
							}
						}
						// After the loop, or on a class mismatch, skips to the list's end item so
						// the next read starts after the list.
						if (t.Mode != 'E' || t.FieldID != "1759FEC925AAF072")
						{
							do { t = sr.Read(); } while ((t.Mode != 'E' || t.FieldID != "1759FEC925AAF072") && (!sr.EndFile));
						}
						break;
					}
					case "1C8410EA3E099E9E":
					{
						var t = buf;
						// Same resolution as a list element; a Hash item written by Save carries
						// this ClassID and FieldType, so it passes this check too.
						if (t.FieldType == "Class" && t.ClassID == "2D8241F64EB42F67")
						{
							if (!(t.Mode == 'E' && t.FieldID == "1C8410EA3E099E9E"))
							{
								long sid = 0;
								UInt32 hash = 0;
								BaseObject obj = null;
								if (!string.IsNullOrEmpty((t.StaticID)) && t.StaticID != "0") long.TryParse(t.StaticID, out sid);
								if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) obj = (BaseObject)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty((t.Hash))  && t.Hash != "0") UInt32.TryParse(t.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) obj = (BaseObject)sr.Objects[hash];
									else
									{
										if (t.Mode != 'P')
										{
											obj = new BaseObject();
											if (hash != 0) sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
								}
								Object = obj;
							}
						}
						else if (t.Mode != 'E' || t.FieldID != "1C8410EA3E099E9E")
						{
							do { t = sr.Read(); } while ((t.Mode != 'E' || t.FieldID != "1C8410EA3E099E9E") && (!sr.EndFile));
						}
						break;
					}
					case "468413F7E709A8AE":
					{
						var t = buf;
						if (t.FieldType == "Int")
						{
							if (!(t.Mode == 'E' && t.FieldID == "468413F7E709A8AE"))
								Duration = t.AsInt();
						}
						else if (t.Mode != 'E' || t.FieldID != "468413F7E709A8AE")
						{
							do { t = sr.Read(); } while ((t.Mode != 'E' || t.FieldID != "468413F7E709A8AE") && (!sr.EndFile));
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Parses the mod text, applies the "clEffect" object only when it has fields, and frees
		/// the root whether or not applying threw.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{   
					ReadItem obj = sr.RootObject.ReadObject("clEffect");
					try {
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							LoadMod(obj);
						}
					}
					catch (Exception ex) {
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
		/// Patches this instance in place: ID and Duration only when present, list entries matched
		/// to current items by StaticObjectID, and Object either repointed to a static object or
		/// patched. List entries without a nonzero StaticObjectID are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int ot = 0;
			long sid = 0;
			ReadItem objNew = null;
			ReadItem objArr = null;
			if (sr.Exists("ID"))
			{
					ID = sr.ReadInt64("ID");
			}
			objArr = sr.ReadObject("AbItems");
			if (objArr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objArr.Fields)
				{
					sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid = pair.Value.ReadInt64("StaticObjectID");
					if (sid != 0) {
						clAbilityItem objOld = null;
						// Linear search; the first current item with that static id is the one
						// patched.
						foreach(var ov in AbItems) {
							if (ov != null && ov.Static_ObjectID == sid) 
							{
								objOld = ov;
								break;
							}
						}
						if (objOld != null)
						{
							objOld.LoadMod(pair.Value);
						}
						else
						{
							// An unmatched static id adds a new item, applies the entry to it and
							// registers it under that id in both ClassCreator.StaticObjects and
							// ClassCreator.AllStaticObjects.
							if (sr.Exists("AbItems")) {
								objOld = new clAbilityItem();
								objOld.LoadMod(pair.Value);
								AbItems.Add(objOld);
								if (pair.Value.Exists("StaticObjectID"))
							   {
								   objOld.clAbilityItem_ObjectID = pair.Value.ReadInt64("StaticObjectID");
								   ClassCreator.StaticObjects[objOld.clAbilityItem_ObjectID] = objOld;
								  ClassCreator.AllStaticObjects[objOld.clAbilityItem_ObjectID] = objOld;
								}
							}
						}
						
					}
				}
			}
			if (sr.Exists("Object"))
			{
				objNew = sr.ReadObject("Object");
				if (objNew != null)
				{
					// ValueID names a static object to point at; an id of 0 or one not in
					// AllStaticObjects leaves Object as it was.
					if (objNew.Exists("ValueID")) {
						sid = objNew.ReadInt64("ValueID");
						if (sid != 0 && ClassCreator.AllStaticObjects.ContainsKey(sid)) Object = (BaseObject)ClassCreator.AllStaticObjects[sid];
					} else {
						// Without ValueID the entry patches the current Object's own fields.
						Object.LoadMod(objNew);
					}
				}
			}
			if (sr.Exists("Duration"))
			{
					Duration = sr.ReadInt32("Duration");
			}
		}
		/// <summary>
		/// Same parsing wrapper as LoadMod(string), routed to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{   
					ReadItem obj = sr.RootObject.ReadObject("clEffect");
					try {
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							InitMod(obj);
						}
					}
					catch (Exception ex) {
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
		/// Narrower than LoadMod: only patches list items that already exist with a matching static
		/// id and repoints Object by ValueID; ID, Duration, new items and the fields of Object
		/// itself are left alone.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int ot = 0;
			long sid = 0;
			ReadItem objNew = null;
			ReadItem objArr = null;
			objArr = sr.ReadObject("AbItems");
			if (objArr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objArr.Fields)
				{
					sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid = pair.Value.ReadInt64("StaticObjectID");
					if (sid != 0) {
						clAbilityItem objOld = null;
						foreach(var ov in AbItems) {
							if (ov != null && ov.Static_ObjectID == sid) 
							{
								objOld = ov;
								break;
							}
						}
						if (objOld != null)
						{
							objOld.InitMod(pair.Value);
						}
					}
				}
			}
			if (sr.Exists("Object"))
			{
				objNew = sr.ReadObject("Object");
				if (objNew != null)
				{
					if (objNew.Exists("ValueID")) {
						sid = objNew.ReadInt64("ValueID");
						if (sid != 0 && ClassCreator.AllStaticObjects.ContainsKey(sid)) Object = (BaseObject)ClassCreator.AllStaticObjects[sid];
					} 
				}
			}
		}
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clEffect";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a named block: a ClassID constant that Deserialize checks, ID, the list, Object
		/// and Duration. Static references write an ObjectID field; others write a Hash field and,
		/// the first time that hash enters sw.ObjSet, a nested block named like the field.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clEffect";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 6234126336467245472);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int i=0; i < AbItems.Count; i++)
				{
					// Null elements write nothing; Deserialize pre-sizes the list from Count, so
					// those slots come back null.
					if (AbItems[i] != null) 
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
							sw.WriteField("AbItems["+i+"].ObjectID", AbItems[i].clAbilityItem_ObjectID); else
						{
							// Example: an instance at index 2 writes "AbItems[2].Hash" and a block
							// "AbItems[2]"; the same instance at a later index writes only its
							// Hash field.
							sw.WriteField("AbItems["+i+"].Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, "AbItems["+i+"]"); 
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (Object != null)
			{
				if (Object.Static_ObjectID != 0)
					sw.WriteField("Object.ObjectID", Object.Static_ObjectID); else
				{
					sw.WriteField("Object.Hash", Object.GetHashCode());
				if (!sw.ObjSet.Contains(Object.GetHashCode()))
				{
					Object.Serialize(sw, "Object"); 
					sw.ObjSet.Add(Object.GetHashCode());
				}
				}
			}
			// Written even when zero, unlike in Save.
			sw.WriteField("Duration", Duration);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root or the tagged object is missing or empty; a
		/// ClassID other than this class's constant returns a fresh object holding only constructor
		/// defaults.
		/// </summary>
		public static clEffect Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clEffect";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{ 
					ReadItem obj = sr.RootObject.ReadObject(tag_name);
					try {
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							clEffect newObj = new clEffect();
							long cid = obj.ReadInt64("ClassID");
							if (cid == 6234126336467245472) newObj.Deserialize(obj, isStatic);
							return newObj;
						}
					}
					catch (Exception ex) {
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
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Resets the list to empty and Object to null first, so references absent from the
			// text end up empty instead of keeping old values; ID and Duration are read without an
			// existence check.
			this.AbItems = new List<clAbilityItem>();
			this.Object = null;
			if (sr != null)
			{
				int ot = 0;
				long sid = 0; 
				ReadItem obj = null;
				// With isStatic and a StaticObjectID present, records the id and registers this
				// instance in AllStaticObjects unless that id is already taken.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clEffect_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clEffect_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clEffect_ObjectID)) ClassCreator.AllStaticObjects[clEffect_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				obj = sr.ReadObject("AbItems");
				if (obj != null) 
				{
					int cnt = obj.ReadInt32("Count");
					this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
					for (int i=0; i < cnt; i++)
					{
						// Per slot: an ObjectID looked up in ClassCreator.StaticObjects (an
						// unregistered one stays null), else a hash already read from this text,
						// else a new clAbilityItem filled from its nested block and registered
						// under its hash only afterwards.
						if (obj.Exists("AbItems["+i+"].ObjectID"))
						{
							sid = obj.ReadInt64("AbItems["+i+"].ObjectID");
							if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[sid];
						}
						else
						if (obj.Exists("AbItems["+i+"]") || obj.Exists("AbItems["+i+"].Hash"))
						{
							ot = obj.ReadInt32("AbItems["+i+"].Hash");
							if (ot != 0 && obj.StringReader.Exists(ot)) 
							{
								AbItems[i] = (clAbilityItem)obj.StringReader.Objects[ot];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem obj1 = obj.ReadObject("AbItems["+i+"]");
								AbItems[i].Deserialize(obj1, isStatic);
								if (ot != 0) obj.StringReader.Objects[ot] = AbItems[i];
							}
						}
					}
				}
				// Same resolution as a list element, applied to Object.
				if (sr.Exists("Object.ObjectID")) {
					sid = sr.ReadInt64("Object.ObjectID");
					if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) this.Object = (BaseObject)ClassCreator.StaticObjects[sid];
				} else 
				if (sr.Exists("Object")  || sr.Exists("Object.Hash")) {
					ot = sr.ReadInt32("Object.Hash");
					if (ot != 0 && sr.StringReader.Exists(ot)) 
					{
						Object = (BaseObject)sr.StringReader.Objects[ot];
					} else
					{
						Object = new BaseObject();
						ReadItem obj1 = sr.ReadObject("Object");
						Object.Deserialize(obj1, isStatic);
						if (ot != 0) sr.StringReader.Objects[ot] = Object;
					}
				}
				this.Duration = (int)sr.ReadInt32("Duration");
			}
		}
	}
}
