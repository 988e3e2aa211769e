/*
 * Holds a stat type: an ID, a list of clAbilityItem entries and two tag IDs that Name and
 * Description resolve through TagValues. It converts itself to and from four forms: a compact
 * binary stream, a version-safe binary stream whose fields carry keys and end positions,
 * FileStringSaver/FileStringLoader records, and a GStringWriter/GStringReader text tree, and it
 * also applies mod patches through LoadMod and InitMod. In each form a list item is written as
 * null, as the id of a registered static object, or inline on its first occurrence and by a hash
 * or id after that. Readers register each inline item in the reader's object table so later
 * references resolve to the same instance. Every reader must consume exactly the layout its
 * matching writer produced, so each writer and reader pair has to change together.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class clStatType:BaseObject, ISerializeBin
	{
		/// <summary>
		/// Static hook run at the end of the parameterless constructor, so it sees every instance
		/// built that way, including those made by DeserializeObject and the string Deserialize,
		/// before any field is read; the copy constructor does not chain to it and never triggers
		/// it.
		/// </summary>
		public static Action<clStatType> OnObjectCreated = null;
		
		/// <summary>
		/// Non-zero only when the string Deserialize ran with isStatic and found a StaticObjectID;
		/// Static_ObjectID returns this value.
		/// </summary>
		public long clStatType_ObjectID = 0;

		/// <summary>
		/// Version-safe field readers shared by all instances and filled once by the static
		/// constructor; each reader is stored under both keys the writer emits for its field, so
		/// DeserializeFieldVersionSafe can fall back from the first key to the second.
		/// </summary>
		static Dictionary<string, DReadclStatTypeField> ReadField = new Dictionary<string, DReadclStatTypeField>();
		public override string ToString()
		{
			// Name returns whatever TagValues or the OnGetTag_Name hook yields, which may be null,
			// so a placeholder keeps ToString from returning null.
			return Name != null ? Name : "*No stat type name*";
		}
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID
		{
			get
			{ 
				return clStatType_ObjectID;
			}
		}
		static clStatType()
		{
			// Scalar readers consume exactly the value the writer stored, so the stream ends up on
			// the next field header without using the recorded end position.
			DReadclStatTypeField read = delegate(GBufferReader br, clStatType obj)
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(3567536618255688389, 8)] = read;
			ReadField[Utils.GetHash("ID", "long")] = read;
			read = delegate(GBufferReader br, clStatType obj)
			{
				// Uses the same item layout as DeserializeBin, except that inline items are read
				// with DeserializeBinVersionSafe because the version-safe writer nests them in
				// that format.
				int classID = 0;
				int count = 0;
				count = br.ReadInt32();
				// A count of -1 marks a null list, which is distinct from an empty list written
				// with count 0.
				if (count == -1)
				{
					// null
					obj.AbItems = null;
				}
				else
				{
					obj.AbItems = new List<LogicEngine.clAbilityItem>();
					for (int i = 0; i < count; i++)
					{
						classID = br.ReadInt32();
						if (classID == -1)
						{
							obj.AbItems.Add(null);
						}
						else if (classID == -2)
						{
							// A -2 marker is followed by a static id; an id that is zero or not in
							// ClassCreator.StaticObjects gives a null entry instead of failing.
							long static_id = br.ReadInt64();
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
							else
								obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(classID))
						{
							// A class id already in the reader's table means the writer inlined
							// this item earlier and repeated only its id, so the existing instance
							// is shared.
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(classID));
						}
						else
						{
							// On first occurrence the inlined object starts with its type name,
							// and ClassCreator builds the object from it; an unknown type leaves a
							// null entry.
							string classType = br.ReadString();
							clAbilityItem o = ClassCreator.Create(classType) as clAbilityItem;
							if (o != null)
							{
								// Registering the object before reading it lets references to it
								// from inside its own data resolve to this instance.
								br.AddToReadObject(classID, o);
								o.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(o);
						}
					}
				}
			};
			ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = read;
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = read;
			read = delegate(GBufferReader br, clStatType obj)
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(4792435204384413396, 8)] = read;
			ReadField[Utils.GetHash("Name", "long")] = read;
			read = delegate(GBufferReader br, clStatType obj)
			{
				obj.Description_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(3639513699822105811, 8)] = read;
			ReadField[Utils.GetHash("Description", "long")] = read;
		}

		public string Name
		{
			get
			{
				// TagValues supplies the text for the tag ID; when a hook is set, it receives this
				// object and that text, and its return value is used instead.
				if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID); else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
			}
		}
		public string Description
		{
			get
			{
				if (OnGetTag_Description == null) return TagValues.GetValue(Description_TagID); else return OnGetTag_Description(this, TagValues.GetValue(Description_TagID));
			}
		}
		
		/// <summary>
		/// Optional per-instance hooks that can rewrite the text that Name and Description return.
		/// </summary>
		public DOnGetTagValue<clStatType> OnGetTag_Name = null;
        
        public long Name_TagID = 4792435204384413396; // ("clStatType.Name");
        
		public DOnGetTagValue<clStatType> OnGetTag_Description = null;
        
        public long Description_TagID = 3639513699822105811; // ("clStatType.Description");
        
		/// <summary>
		/// Image is copied by CopyFrom but is not written or read by any serializer in this class.
		/// </summary>
		public string Image;
        public clStatType()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList (list, goInDeep);
		}
		~clStatType()
		{
		}
		public void CopyFrom(clStatType obj)
		{
			// Copies ID, Image and the AbItems reference, so afterwards both objects share one
			// list and edits made through either are visible to both.
			if (obj == null) return;
			this.ID = obj.ID ;
			this.AbItems = obj.AbItems ;
			this.Image = obj.Image ;
		}

		/// <summary>
		/// Deep copy that gets a fresh ID from Uin.NewUIN; a null source leaves every field at its
		/// initial value.
		/// </summary>
		public clStatType(clStatType obj)
		{
			if (obj == null) return;
			this.ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// Static?
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							// An item registered as a static object is shared, not duplicated, so
							// the copy still points at the single registered instance.
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							// Other items are copied one index at a time, so an item that appears
							// twice in the source becomes two separate copies.
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else AbItems.Add(null);
				}
			}
			else this.AbItems = null;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
		}
		public override void Clear()
		{
			base.Clear();
		}

		/// <summary>
		/// Goes through the copy constructor, so the result has a new ID and deep copies of its
		/// non-static items.
		/// </summary>
		public clStatType Clone()
		{
			return new clStatType(this);
		}
		/// <summary>
		/// The Zip variants below pass the same bytes through Utils.CompressData, so a file must be
		/// read back with the matching Zip or non-Zip loader.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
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
		/// Compact layout that DeserializeBin reads in the same order: class name, ID, the list
		/// count or -1 for null, one entry per item, then the Name and Description tag IDs.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clStatType");
			bw.Write(this.ID);
			if (AbItems == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					// Each entry is -1 for null, -2 followed by the static id, or the item's
					// HashID; the full item follows a HashID only the first time this writer sees
					// that id, so shared items and cycles are written once.
					if (AbItems[i] == null)
					{
						bw.Write(-1);
					}
					else if (AbItems[i].Static_ObjectID!=0) 
					{
						bw.Write(-2); // has Static_ObjectID
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int objectID = AbItems[i].HashID;
						bw.Write(objectID);
						if (!bw.ContainSavedObject(objectID))
						{
							// The id is recorded before the nested write so that a reference back
							// to this item from inside it emits only the id.
							bw.AddToSaveObject(objectID);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(this.Name_TagID);
			bw.Write(this.Description_TagID);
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
		/// Layout: class name, field count, then for each field its two keys, an int holding the
		/// position where the field ends, and the value.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clStatType");
			// The reader loops exactly this many times, so the count must equal the number of
			// fields written below.
			bw.Write(4); // Max field count
			bw.Write(Utils.GetHash(3567536618255688389, 8)); // "clStatType.ID"
			bw.Write(Utils.GetHash("ID", "long"));
			// The end position is not yet known, so a placeholder is written and patched later: if
			// pos is 100 and the value ends at 112, the writer seeks to 100, overwrites the
			// placeholder with 112 and seeks back to 112 before the next field.
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.ID);
			int end_pos = bw.Position;
			bw.Position = pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
			bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985)); // "clStatType.AbItems"
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			pos = bw.Position;
			bw.Write(pos);
			if (AbItems == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
					{
						bw.Write(-1);
					}
					else if (AbItems[i].Static_ObjectID!=0) 
					{
						bw.Write(-2); // has Static_ObjectID
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int objectID = AbItems[i].HashID;
						bw.Write(objectID);
						if (!bw.ContainSavedObject(objectID))
						{
							bw.AddToSaveObject(objectID);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			end_pos = bw.Position;
			bw.Position = pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
			bw.Write(Utils.GetHash(4792435204384413396, 8)); // "clStatType.Name"
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.Name_TagID);
			end_pos = bw.Position;
			bw.Position = pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
			bw.Write(Utils.GetHash(3639513699822105811, 8)); // "clStatType.Description"
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.Description_TagID);
			end_pos = bw.Position;
			bw.Position = pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
		}
		/// <summary>
		/// A missing file is ignored without any error, leaving the object unchanged; the other
		/// file loaders below behave the same way.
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
		/// Skips the class name string that SerializeBin writes first, because the stream overload
		/// expects it to be consumed already.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads the SerializeBin layout field by field; nothing in this layout marks field
		/// boundaries, so any difference from the writer misaligns every later read.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int classId = 0;
			int count = 0;
			this.ID = br.ReadInt64();
			count = br.ReadInt32();
			if (count == -1)
			{
				// null
				this.AbItems = null;
			}
			else
			{
				this.AbItems = new List<LogicEngine.clAbilityItem>();
				for (int i = 0; i < count; i++)
				{
					classId = br.ReadInt32();
					if (classId == -1)
					{
						this.AbItems.Add(null);
					}
					else if (classId == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else
							this.AbItems.Add(null);
					}
					else if (br.ContainReadObject(classId))
					{
						this.AbItems.Add((clAbilityItem)br.GetReadObject(classId));
					}
					else
					{
						string classType = br.ReadString();
						clAbilityItem o = ClassCreator.Create(classType) as clAbilityItem;
						if (o != null)
						{
							// Registered before it is read so that nested references to this item
							// resolve to this instance.
							br.AddToReadObject(classId, o);
							o.DeserializeBin(br);
						}
						this.AbItems.Add(o);
					}
				}
			}
			this.Name_TagID = br.ReadInt64();
			this.Description_TagID = br.ReadInt64();
		}

		public static clStatType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clStatType DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor runs OnObjectCreated before any field has been read.
			clStatType obj = new clStatType();
			obj.DeserializeBin(br);
			return obj;
		}


		/// <summary>
		/// Returns false and logs through Error.AddError if any field throws; fields read before
		/// the failure keep their new values and the rest keep their old ones.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool flag = true;
			try
			{
				int count = br.ReadInt32(); //count fields
				for (int i = 0; i < count; i++)
				{
					//idName, idtype, idStart+idSize
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				flag = false;
				Error.AddError(ex.Message, "");
			}
			return flag;
		}
		delegate void DReadclStatTypeField(GBufferReader br, clStatType obj);
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Each header holds the primary key, the fallback key and the end position recorded by
			// the writer; when neither key has a reader, that position is used to skip the value,
			// so streams with extra or renamed fields still load.
			string nameHash = br.ReadString();
			string nameStr = br.ReadString();
			int valuePos = br.ReadInt32();
			if (ReadField.ContainsKey(nameHash))
				ReadField[nameHash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clStatType." + nameStr + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(nameStr))
					ReadField[nameStr](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clStatType." + nameStr + " not found. Goto next field.", "");
					br.Position = valuePos;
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
		/// Skips the leading class name, as DeserializeBin(byte[]) does.
		/// </summary>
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
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clStatType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clStatType DeserializeObjectVersionSafe(GBufferReader br)
		{
			clStatType obj = new clStatType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Counts progress steps in the order Save writes: MaxValue rises once at the start and
		/// once at the end, and IncMax(1) is called once per non-zero scalar, for the list header,
		/// count and end, and for each null, static or repeated item. For example, non-zero ID,
		/// Name and Description with two null items gives eight IncMax(1) calls.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (this.ID != 0) pc.IncMax(1);
			if (this.AbItems != null)
			{
				pc.IncMax(1); // table
				pc.IncMax(1); // Cols count
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{ // static object
							pc.IncMax(1);
						}
						else
						{
							// Items are de-duplicated by GetHashCode in pc.ObjSet, the same key
							// Save uses in fs.ObjSet, so a shared item's nested size is counted
							// once.
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1); // end table
			}
			if (this.Name_TagID != 0) pc.IncMax(1);
			if (this.Description_TagID != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// CalcMaxSize runs first so the progress maximum is set before FileStringSaver starts
		/// reporting; Save buffers everything and writes the file at the end, while SaveStr hands
		/// the file name to FileStringSaver.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] buffer = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clStatType", "7442266D436C77AC" , ((uint)GetHashCode()).ToString(), "");
				buffer = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buffer);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clStatType", "7442266D436C77AC" , ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Writes an opening record, one record per non-zero scalar, the AbItems block, and finally
		/// the 'E' record that Load stops on; a non-empty objID adds class and field ids to the
		/// opening record.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7442266D436C77AC", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (this.ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
			
			if (this.AbItems != null)
			{
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					// Items take forms that Load recognises: a StaticID record for static items, a
					// full nested object on the first occurrence of a hash, a 'P' record with only
					// the hash after that, and a 'P' record with Value "null", which Load turns
					// back into null.
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{ // static object
							fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (this.Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "4282266D4E68D6D4", Value = Name_TagID.ToString() });
			if (this.Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "3282266D511074D3", Value = Description_TagID.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] buffer = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(buffer, prg))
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
		/// Reads records until the 'E' record that closes this object or the end of the stream;
		/// records whose FieldID matches no case are passed over.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem r = sr.Read();
				if (r.Mode == 'E') return;

				switch(r.FieldID)
				{
				case  "31826FA7165422C5" : // "clStatType.ID"
					// When the field type does not match, the value is skipped by reading up to
					// the 'E' record that carries the same FieldID.
					if(r.FieldType == "Long")
					{
						ID = r.AsLong();
					}
					else // ignore values
						do r = sr.Read();
						while((r.Mode!='E' || r.FieldID!= "31826FA7165422C5") && !sr.EndFile);
					break;
				case  "1759FEC925AAF072" : // "clStatType.AbItems"
					if( r.ListType == "List" &&
                        r.FieldType == "Class" && 
						r.ClassID == "3B59FE6DC544EA69")
					{
						// The first record inside the list is the Count written by Save; a count
						// that cannot be parsed gives 0 and an empty list.
						r = sr.Read();
						int count = 0;
						int.TryParse(r.Value, out count);
						// Pre-filled with nulls so each index can be assigned directly and entries
						// that cannot be resolved stay null.
						AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
						for (int i = 0; i < count; i++)
						{
							r = sr.Read();
							// An early end record stops the loop and leaves the remaining slots
							// null.
							if (r.Mode == 'E' && r.FieldID == "1759FEC925AAF072") // "clStatType.AbItems"
							{
								break;
							}
							else
							{
								long static_id = 0;
								uint indexValue = 0;
								clAbilityItem val = null;
								if (!String.IsNullOrEmpty(r.StaticID) && r.StaticID != "0") long.TryParse(r.StaticID, out static_id);
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								{
									val = (clAbilityItem)ClassCreator.StaticObjects[static_id];
								}
								else
								{
									// A hash already in sr.Objects refers back to an item loaded
									// earlier; otherwise a non-'P' record opens a new nested
									// object, which is registered before its Load so inner
									// references to it resolve.
									if (!String.IsNullOrEmpty(r.Hash) && r.Hash != "0") uint.TryParse(r.Hash, out indexValue);
									if (indexValue != 0 && sr.Exists(indexValue))
									{
										val = (clAbilityItem)sr.Objects[indexValue];
									}
									else
									{
										if (r.Mode != 'P')
										{
											val = new clAbilityItem();
											if (indexValue != 0) sr.Objects[indexValue] = val;
											val.Load(sr);
										}
									}
								}
								AbItems[i] = val;
							}
						}
					}
					// After the loop the list's own 'E' record has normally not been consumed yet,
					// so this reads forward to it; the same reading also skips the whole block
					// when the type checks failed.
					if( r.Mode!='E' || ( r.Mode=='E' && r.FieldID!= "1759FEC925AAF072")) // "clStatType.AbItems"
						do r = sr.Read();
						while( (r.Mode!='E' || r.FieldID!= "1759FEC925AAF072") // "clStatType.AbItems"
							 && !sr.EndFile);
					break;
				case  "4282266D4E68D6D4" : // "clStatType.Name"
					if(r.FieldType == "Long")
					{
						Name_TagID = r.AsLong();
					}
					else // ignore values
						do r = sr.Read();
						while((r.Mode!='E' || r.FieldID!= "4282266D4E68D6D4") && !sr.EndFile);
					break;
				case  "3282266D511074D3" : // "clStatType.Description"
					if(r.FieldType == "Long")
					{
						Description_TagID = r.AsLong();
					}
					else // ignore values
						do r = sr.Read();
						while((r.Mode!='E' || r.FieldID!= "3282266D511074D3") && !sr.EndFile);
					break;
				}
			}
		}
		/// <summary>
		/// Parses a patch, takes its clStatType object and applies it only when that object has
		/// fields; RootObject.Free runs in every case, including when LoadMod throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem r = sr.RootObject.ReadObject("clStatType");
					try
					{
						if (r != null && r.Fields != null && r.Fields.Count > 0)
						{
							LoadMod(r);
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
		/// <summary>
		/// Patches only what the mod names: ID, Name and Description when they are present, and in
		/// AbItems only entries that carry a non-zero StaticObjectID; entries without one are
		/// ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem oo = null;
				
			if (sr.Exists("ID")) {
				this.ID = sr.ReadInt64("ID");}
			oo = sr.ReadObject("AbItems");
			if (oo != null) {
				foreach (KeyValuePair<string, ReadItem> element in oo.Fields) {
						long static_id = 0;
						if (element.Value.Exists("StaticObjectID")) static_id = element.Value.ReadInt64("StaticObjectID");
						if (static_id != 0) {
							// static object
							clAbilityItem value = null;
							// This loop assumes AbItems is non-null when a mod names a static
							// item.
							foreach (clAbilityItem o in this.AbItems)
							{
								// A static entry is matched against the existing items by
								// Static_ObjectID and patched in place.
								if (o != null && o.Static_ObjectID == static_id)
								{
									value = o;
									break;
								}
							}
							if (value != null)
							{
								value.LoadMod(element.Value);
							}
							else {
								if (sr.Exists("AbItems")) {
								// With no match, a new item is built from the entry, appended, and
								// registered under its StaticObjectID in both
								// ClassCreator.StaticObjects and ClassCreator.AllStaticObjects.
								value = new clAbilityItem();
								value.LoadMod(element.Value);
								this.AbItems.Add(value);
								if (element.Value.Exists("StaticObjectID")) {
									value.clAbilityItem_ObjectID = element.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[value.clAbilityItem_ObjectID] = value;
									ClassCreator.AllStaticObjects[value.clAbilityItem_ObjectID] = value;}}
							}
						}
				}
			}
			if (sr.Exists("Name")) {
				this.Name_TagID = sr.ReadInt64("Name");}
			if (sr.Exists("Description")) {
				this.Description_TagID = sr.ReadInt64("Description");}
		}
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem r = sr.RootObject.ReadObject("clStatType");
					try
					{
						if (r != null && r.Fields != null && r.Fields.Count > 0)
						{
							InitMod(r);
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
		/// <summary>
		/// Matches entries the same way LoadMod does, but only updates existing static items
		/// through their InitMod; no item is added, and ID, Name and Description are left
		/// unchanged.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem oo = null;
				
			oo = sr.ReadObject("AbItems");
			if (oo != null) {
				foreach (KeyValuePair<string, ReadItem> element in oo.Fields) {
						long static_id = 0;
						if (element.Value.Exists("StaticObjectID")) static_id = element.Value.ReadInt64("StaticObjectID");
						if (static_id != 0) {
							// static object
							clAbilityItem value = null;
							foreach (clAbilityItem o in this.AbItems)
							{
								if (o != null && o.Static_ObjectID == static_id)
								{
									value = o;
									break;
								}
							}
							if (value != null)
							{
								value.InitMod(element.Value);
							}
						}
				}
			}
		}
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clStatType";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes ClassID and ID, the AbItems block when the list is non-null, and Name and
		/// Description always; Deserialize reads the same field names back.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clStatType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8377300507587016620); // clStatType
			sw.WriteField("ID", this.ID);
			if (this.AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					// A null item writes no field, and Deserialize leaves that slot null because
					// it pre-fills the list; a static item writes only its ObjectID.
					if (this.AbItems[i] != null)
					{
						if (this.AbItems[i].clAbilityItem_ObjectID != 0)
						{ // static object
							sw.WriteField("AbItems["+i+"].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{ 
							// The Hash field is written for every non-static item, but the nested
							// object is written only on the first occurrence of that hash in
							// sw.ObjSet.
							sw.WriteField("AbItems["+i+"].Hash", this.AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
							{
								this.AbItems[i].Serialize(sw, "AbItems["+i+"]");
								sw.ObjSet.Add(this.AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Name", this.Name_TagID);
			sw.WriteField("Description", this.Description_TagID);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root or no non-empty object under tag_name; when
		/// ClassID does not match, an object is still returned but with no fields read.
		/// </summary>
		public static clStatType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clStatType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem r = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (r != null && r.Fields != null && r.Fields.Count > 0)
						{
							clStatType obj = new clStatType();
							long classID = r.ReadInt64("ClassID");
							if (classID == 8377300507587016620) obj.Deserialize(r, isStatic); // clStatType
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
		/// <summary>
		/// AbItems is replaced with an empty list first, so a null sr leaves an empty list rather
		/// than the previous one.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			if (sr != null)
			{
				int objID = 0;
				long cID = 0;
                ReadItem oo = null;

				// The non-short-circuit & evaluates both operands; the static id is taken only
				// when isStatic is set, and the first object registered under an id in
				// AllStaticObjects is the one kept.
				if (sr.Exists("StaticObjectID") & isStatic) {
					this.clStatType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clStatType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clStatType_ObjectID)) ClassCreator.AllStaticObjects[clStatType_ObjectID] = this;}
				this.ID = sr.ReadInt64("ID");
				oo = sr.ReadObject("AbItems");
				if (oo != null)
				{
					int count2 = oo.ReadInt32("Count");
					this.AbItems = new List<clAbilityItem>(new clAbilityItem[count2]);
					for (int j = 0; j < count2; j++)
					{
						// A static reference resolves through ClassCreator.StaticObjects; a zero
						// or unknown id leaves the slot null.
						if (oo.Exists("AbItems["+j+"].ObjectID")) 
						{
							cID = oo.ReadInt64("AbItems["+j+"].ObjectID");
							if (cID != 0 && ClassCreator.StaticObjects.ContainsKey(cID)) this.AbItems[j] = (clAbilityItem) ClassCreator.StaticObjects[cID];
						}
						else
						{
							if (oo.Exists("AbItems["+j+"]") || oo.Exists("AbItems["+j+"].Hash"))
							{
								// A hash already in the reader's table reuses that instance;
								// otherwise the nested object is read first and then registered
								// under its hash for later references.
								objID = oo.ReadInt32("AbItems["+j+"].Hash");
								if (objID != 0 && oo.StringReader.Exists(objID))
								{
									this.AbItems[j] = (clAbilityItem) oo.StringReader.Objects[objID];
								}
								else
								{
									this.AbItems[j] = new clAbilityItem();
									ReadItem item = oo.ReadObject("AbItems["+j+"]");
									this.AbItems[j].Deserialize(item, isStatic);
									if (objID != 0) oo.StringReader.Objects[objID] = this.AbItems[j];
								}
							}
						}
					}
				}
				this.Name_TagID = sr.ReadInt64("Name");
				this.Description_TagID = sr.ReadInt64("Description");
			}
		}

	
	}
}
