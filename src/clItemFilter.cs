/*
 * Holds weight and price bounds plus a list of item groups, and moves that state in and out of
 * four formats. The first is a fixed-order binary stream; the second is a version-safe binary
 * stream whose fields carry two hash keys and a back-patched end position. The third is a record
 * stream of 'O', 'P' and 'E' items through FileStringSaver and FileStringLoader; the fourth is a
 * named-field text form through GStringWriter and GStringReader, with LoadMod and InitMod
 * overlays. In every format an item group is written as null, as a static object ID resolved
 * through ClassCreator.StaticObjects, or as a per-stream hash, so a group referenced twice is
 * written once and shared again on read. Each reader must be paired with its own writer; the
 * byte-array and file entry points consume a leading class-name string before handing the reader
 * on.
 */
namespace LogicEngine
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Threading;
	using System.Reflection.Emit;
	using System.Runtime.Serialization.Formatters.Binary;


	public class clItemFilter : ISerializeBin
	{
		/// <summary>
		/// Static hook shared by all instances. Only the parameterless constructor raises it, so
		/// instances built by the copy constructor or by Clone never reach subscribers.
		/// </summary>
		public static Action<clItemFilter> OnObjectCreated = null;

		public clItemFilter PrototypeObject = null;
		#region Public variables

		/// <summary>
		/// Save, SaveStr and CalcMaxSize skip scalar bounds that equal zero, so a zero bound is
		/// absent from the record format and Load leaves the target field unchanged. Serialize
		/// always writes all four bounds.
		/// </summary>
		public float	MinWeight	= 0;
		public float	MaxWeight	= 0;
		public int	MinPrice	= 0;
		public int	MaxPrice	= 0;
		/// <summary>
		/// May be null. Every writer keeps null apart from empty: the binary forms write a count of
		/// -1, and Save and Serialize omit the list block.
		/// </summary>
		public List<clItemGroup>	ItemGroup	= new List<clItemGroup>();
		/// <summary>
		/// Static object ID. Among the shown methods only Deserialize sets it, when isStatic is
		/// true; Static_ObjectID returns it. None of the writers in this class store it.
		/// </summary>
		public long clItemFilter_ObjectID;
		#endregion // Public variables

		public string EditorObjectName { get; set; }

		public long Static_ObjectID
		{
			get { return clItemFilter_ObjectID; }
		}

		#region Logic functions
		public List<clItem> Filter(List<clItem> Items)
		{
			return null;
		}

		#endregion // Logic functions
		/// <summary>
		/// Maps a field key string to a reader that consumes that field's bytes. The static
		/// constructor fills it once, and DeserializeFieldVersionSafe looks fields up in it.
		/// </summary>
		private static Dictionary<string, DReadclItemFilterField> ReadField = new Dictionary<string, DReadclItemFilterField>();
		private delegate void DReadclItemFilterField(GBufferReader br, clItemFilter obj);
		static clItemFilter()
		{
			// The chained assignment registers the same delegate under both keys that
			// SerializeBinVersionSafe writes, the numeric-argument hash and the name/type hash, so
			// either key finds the reader.
			ReadField[Utils.GetHash("MinWeight", "float")] = ReadField[Utils.GetHash(5689318553946807456, 10)] = (br, obj) => { obj.MinWeight = br.ReadFloat(); };
			ReadField[Utils.GetHash("MaxWeight", "float")] = ReadField[Utils.GetHash(4896685047480442312, 10)] = (br, obj) => { obj.MaxWeight = br.ReadFloat(); };
			ReadField[Utils.GetHash("MinPrice", "int")] = ReadField[Utils.GetHash(7202528084812750576, 1)] = (br, obj) => { obj.MinPrice = br.ReadInt32(); };
			ReadField[Utils.GetHash("MaxPrice", "int")] = ReadField[Utils.GetHash(2230554258565619736, 1)] = (br, obj) => { obj.MaxPrice = br.ReadInt32(); };
			// Mirrors the ItemGroup block of SerializeBinVersionSafe. A count of -1 means a null
			// list; otherwise each element starts with a tag: -1 for null, -2 for a static ID, and
			// any other value for a per-stream object hash.
			ReadField[Utils.GetHash("ItemGroup", "List<clItemGroup>")] = ReadField[Utils.GetHash(501172070978806220, 6719989662309351103)] = (br, obj) =>
			{
				Int32 ot = 0;
				Int32 cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1) obj.ItemGroup = null;
				else
				{
					obj.ItemGroup = new List<LogicEngine.clItemGroup>();
					for (int tmp = 0; tmp < cnt; tmp++)
					{
						ot = br.ReadInt32();
						if (ot == -1) // null
							obj.ItemGroup.Add(null);
						else if (ot == -2) // StaticObject
						{
							Int64 id = br.ReadInt64();
							// A zero or unregistered static ID adds a null element instead of
							// failing, so the list keeps the length that was written.
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.ItemGroup.Add((LogicEngine.clItemGroup)ClassCreator.StaticObjects[id]);
							else
								obj.ItemGroup.Add(null);
						}
						else
						{
							// A hash already seen by this reader returns the instance built
							// earlier, which restores sharing between list slots.
							if (br.ContainReadObject(ot)) // If contain object
								obj.ItemGroup.Add((LogicEngine.clItemGroup)br.GetReadObject(ot));
							else
							{
								// The first time a hash occurs, a class name follows it, and
								// ClassCreator builds the instance from that name. The instance is
								// registered under the hash before its own data is read, so later
								// tags with the same hash in the stream resolve to it.
								var t = ClassCreator.Create(br.ReadString()) as LogicEngine.clItemGroup;
								if (t != null)
								{
									br.AddToReadObject(ot, t);
									// Nested groups are read version-safe here because
									// SerializeBinVersionSafe writes them with the version-safe
									// writer.
									t.DeserializeBinVersionSafe(br);
								}
								obj.ItemGroup.Add(t);
							}
						}
					}
				}
			};
		}

		/// <summary>
		/// Field initializers have already run, so subscribers to OnObjectCreated see zero bounds
		/// and an empty ItemGroup list. When DeserializeObject calls this constructor, the handler
		/// fires before any data is loaded.
		/// </summary>
		public clItemFilter()
		{
			this.hashID = ClassCreator.NewHash;
			if (clItemFilter.OnObjectCreated != null) clItemFilter.OnObjectCreated(this);
		}
		#region Fields geters

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}
		~clItemFilter()
		{
		}
		#endregion //Fields geters

		#region CopyTo
		/// <summary>
		/// Makes a shallow copy: ItemGroup ends up as the same list instance as in obj, so a later
		/// Clear on either object empties both. A null obj changes nothing.
		/// </summary>
		public void CopyFrom(clItemFilter obj)
		{
			if (obj == null) return;
			MinWeight = obj.MinWeight;
			MaxWeight = obj.MaxWeight;
			MinPrice = obj.MinPrice;
			MaxPrice = obj.MaxPrice;
			ItemGroup = obj.ItemGroup;
		}

		/// <summary>
		/// Makes a deep copy of the list. Groups registered in ClassCreator.StaticObjects are
		/// shared by reference, and the rest are copied through the clItemGroup copy constructor. A
		/// null obj leaves the initializer defaults. The object ID, EditorObjectName and
		/// PrototypeObject are not copied, and hashID stays 0 until HashID first assigns it.
		/// </summary>
		public clItemFilter(clItemFilter obj) // Constructor
		{
			if (obj == null) return;
			MinWeight = obj.MinWeight;
			MaxWeight = obj.MaxWeight;
			MinPrice = obj.MinPrice;
			MaxPrice = obj.MaxPrice;
			if (obj.ItemGroup != null)
			{
				ItemGroup = new List<LogicEngine.clItemGroup>();
				for (int tmp = 0; tmp < obj.ItemGroup.Count; tmp++)
				{
					if (obj.ItemGroup[tmp] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.ItemGroup[tmp].Static_ObjectID))
						{
							ItemGroup.Add(obj.ItemGroup[tmp]);
						}
						else
						{
							ItemGroup.Add(new LogicEngine.clItemGroup(obj.ItemGroup[tmp]));
						}
					}
					else
						ItemGroup.Add(null);
				}
			}
			else
				ItemGroup = null;
		}

		/// <summary>
		/// Empties the existing list in place rather than replacing it. A null list stays null, and
		/// the static object ID is kept.
		/// </summary>
		public void Clear()
		{
			MinWeight = 0;
			MaxWeight = 0;
			MinPrice = 0;
			MaxPrice = 0;
			if (ItemGroup != null)
			{
				ItemGroup.Clear();
			}
		}

		/// <summary>
		/// Inherits the copy constructor's rules: static groups are shared and other groups are
		/// duplicated.
		/// </summary>
		public clItemFilter Clone()
		{
			return new LogicEngine.clItemFilter(this);
		}
		#endregion //CopyTo

		#region SerializeToBin
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Each call uses a fresh GBufferWriter, so the set of saved objects starts empty and every
		/// non-static group is written in full once per call.
		/// </summary>
		public byte[] SerializeBin()
		{
			byte[] result = null;
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				result = bw.ToArray();
			}
			return result;
		}

		public byte[] SerializeBinZip()
		{
			byte[] result = null;
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				result = Utils.CompressData(bw.ToArray());
			}
			return result;
		}

		/// <summary>
		/// Writes the class name, then MinWeight, MaxWeight, MinPrice and MaxPrice with no field
		/// names, then the list. For example, a list [A, A, null] where A is non-static with hash 7
		/// is written as 3, 7, A's data, 7, -1. DeserializeBin depends on exactly this order.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clItemFilter");
			bw.Write(MinWeight);
			bw.Write(MaxWeight);
			bw.Write(MinPrice);
			bw.Write(MaxPrice);
			if (ItemGroup == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write(ItemGroup.Count);
				for (int tmp = 0; tmp < ItemGroup.Count; tmp++)
				{
					if (ItemGroup[tmp] == null)
						bw.Write((Int32)(-1));
					else if (ItemGroup[tmp].Static_ObjectID != 0)
					{
						bw.Write((Int32)(-2));
						bw.Write(ItemGroup[tmp].Static_ObjectID);
					}
					else
					{
						Int32 h = ItemGroup[tmp].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h)) // Если еще не записан
						{
							bw.AddToSaveObject(h);
							ItemGroup[tmp].SerializeBin(bw);
						}
					}
				}
			}
		}
		#endregion // SerializeToBin

		/// <summary>
		/// Per-stream identity used by the binary writers. Any nonzero value written here is kept;
		/// a zero is replaced on the first read of HashID.
		/// </summary>
		Int32 hashID = 0;
		public Int32 HashID
		{
			get
			{
				if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		#region SerializeToBinVersionSafe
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
			byte[] result = null;
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				result = bw.ToArray();
			}
			return result;
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			byte[] result = null;
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				result = Utils.CompressData(bw.ToArray());
			}
			return result;
		}

		/// <summary>
		/// For each field this writes two key strings, a position slot, and the value, then seeks
		/// back to store the end position in the slot. That end position lets a reader that doesn't
		/// know the keys skip the field.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clItemFilter");
			// Must equal the number of field blocks below, because DeserializeBinVersionSafe reads
			// exactly this many. Adding a field means raising this count and registering the field
			// in ReadField.
			bw.Write((Int32)(5));
			#region MinWeight
			bw.Write(Utils.GetHash(5689318553946807456, 10));
			bw.Write(Utils.GetHash("MinWeight", "float"));
			var tmp_pos = bw.Position; bw.Write(tmp_pos);
			bw.Write(MinWeight);
			var tmp_l = bw.Position; bw.Position = tmp_pos; bw.Write(tmp_l); bw.Position = tmp_l;
			#endregion // MinWeight

			#region MaxWeight
			bw.Write(Utils.GetHash(4896685047480442312, 10));
			bw.Write(Utils.GetHash("MaxWeight", "float"));
			tmp_pos = bw.Position; bw.Write(tmp_pos);
			bw.Write(MaxWeight);
			tmp_l = bw.Position; bw.Position = tmp_pos; bw.Write(tmp_l); bw.Position = tmp_l;
			#endregion // MaxWeight

			#region MinPrice
			bw.Write(Utils.GetHash(7202528084812750576, 1));
			bw.Write(Utils.GetHash("MinPrice", "int"));
			tmp_pos = bw.Position; bw.Write(tmp_pos);
			bw.Write(MinPrice);
			tmp_l = bw.Position; bw.Position = tmp_pos; bw.Write(tmp_l); bw.Position = tmp_l;
			#endregion // MinPrice

			#region MaxPrice
			bw.Write(Utils.GetHash(2230554258565619736, 1));
			bw.Write(Utils.GetHash("MaxPrice", "int"));
			tmp_pos = bw.Position; bw.Write(tmp_pos);
			bw.Write(MaxPrice);
			tmp_l = bw.Position; bw.Position = tmp_pos; bw.Write(tmp_l); bw.Position = tmp_l;
			#endregion // MaxPrice

			#region ItemGroup
			// Same element tags as SerializeBin. Nested groups use the version-safe writer here,
			// which the ReadField reader expects.
			bw.Write(Utils.GetHash(501172070978806220, 6719989662309351103));
			bw.Write(Utils.GetHash("ItemGroup", "List<clItemGroup>"));
			tmp_pos = bw.Position; bw.Write(tmp_pos);
			if (ItemGroup == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write(ItemGroup.Count);
				for (int tmp = 0; tmp < ItemGroup.Count; tmp++)
				{
					if (ItemGroup[tmp] == null)
						bw.Write((Int32)(-1));
					else if (ItemGroup[tmp].Static_ObjectID != 0)
					{
						bw.Write((Int32)(-2));
						bw.Write(ItemGroup[tmp].Static_ObjectID);
					}
					else
					{
						Int32 h = ItemGroup[tmp].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h)) // Если еще не записан
						{
							bw.AddToSaveObject(h);
							ItemGroup[tmp].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// The end position is taken after all nested groups are written, so skipping this
			// field also skips their data.
			tmp_l = bw.Position; bw.Position = tmp_pos; bw.Write(tmp_l); bw.Position = tmp_l;
			#endregion // ItemGroup
		}
		#endregion // SerializeToBinVersionSafe

		#region DeserializeFromBin
		/// <summary>
		/// A missing file does nothing, and the current field values stay.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				DeserializeBin(data);
			}
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = Utils.DecompressData(File.ReadAllBytes(fileName));
				DeserializeBin(data);
			}
		}

		/// <summary>
		/// Discards the leading class name without checking it.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			var bdata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(bdata))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads fields purely by position, in SerializeBin's order; renaming has no effect, but
		/// reordering or inserting a field breaks old data. Nested groups are read with the
		/// non-version-safe reader, matching SerializeBin.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			Int32 ot = 0;
			Int32 cnt = 0;
			MinWeight = br.ReadFloat(); //MinWeight
			MaxWeight = br.ReadFloat(); //MaxWeight
			MinPrice = br.ReadInt32(); //MinPrice
			MaxPrice = br.ReadInt32(); //MaxPrice
			cnt = br.ReadInt32();
			if (cnt == -1) ItemGroup = null;
			else
			{
				ItemGroup = new List<LogicEngine.clItemGroup>();
				for (int tmp = 0; tmp < cnt; tmp++)
				{
					ot = br.ReadInt32();
					if (ot == -1) // null
						ItemGroup.Add(null);
					else if (ot == -2) // StaticObject
					{
						Int64 id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							ItemGroup.Add((LogicEngine.clItemGroup)ClassCreator.StaticObjects[id]);
						else
							ItemGroup.Add(null);
					}
					else
					{
						if (br.ContainReadObject(ot)) // If contain object
							ItemGroup.Add((LogicEngine.clItemGroup)br.GetReadObject(ot));
						else
						{
							var t = ClassCreator.Create(br.ReadString()) as LogicEngine.clItemGroup;
							if (t != null)
							{
								br.AddToReadObject(ot, t);
								t.DeserializeBin(br);
							}
							ItemGroup.Add(t);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the object through the parameterless constructor, so OnObjectCreated fires for
		/// it.
		/// </summary>
		static public clItemFilter DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		static public clItemFilter DeserializeObject(GBufferReader br)
		{
			var obj = new clItemFilter();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Expects the class name to be consumed already. It reads the field count and then one
		/// field per step. Any exception is logged through Error and returns false, but fields read
		/// before the failure stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				Int32 fields = br.ReadInt32();
				for (int tmp = 0; tmp < fields; tmp++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Tries the numeric-hash key first, then the name/type key. If neither is registered, it
		/// jumps to the stored end position. When a reader matches, the stored position is not
		/// used, so that reader must consume exactly the bytes of its field.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldHName = br.ReadString();
			string fieldName = br.ReadString();
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(fieldHName)) // If data field HASH-ID is exists
				ReadField[fieldHName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clItemFilter." + fieldName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(fieldName)) // If data field HASH-NAME is exists
					ReadField[fieldName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clItemFilter." + fieldName + " not found. Goto next field.", "");
					br.Position = pos; // Goto next field
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = Utils.DecompressData(File.ReadAllBytes(fileName));
				// The success flag from DeserializeBinVersionSafe is dropped here and in the other
				// wrappers, so callers can't tell a partial load apart.
				DeserializeBinVersionSafe(data);
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				DeserializeBinVersionSafe(data);
			}
		}

		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			var bdata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(bdata))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		static public clItemFilter DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns the object even when loading failed part way.
		/// </summary>
		static public clItemFilter DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new clItemFilter();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion // DeserializeFromBin

		// ---------------------------------------------------------------
		// Save Load Sructure
		// ---------------------------------------------------------------
		#region CalcMaxSize
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Sizes the progress bar to match the records Save writes. That is one each for the
			// object header and end, one per nonzero bound, two for the list header and Count, one
			// per static, repeated or null element, recursion for each first-seen group, and one
			// for the list end. For example, MinPrice 5 with list [static S, null] gives
			// 1+1+2+1+1+1+1 = 8.
			pc.MaxValue += 1;
			if (MinWeight != 0) pc.IncMax(1); // Float
			if (MaxWeight != 0) pc.IncMax(1); // Float
			if (MinPrice != 0) pc.IncMax(1); // Int
			if (MaxPrice != 0) pc.IncMax(1); // Int
			if (ItemGroup != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ItemGroup.Count; i++)
				{
					if (ItemGroup[i] != null)
					{
						if (ItemGroup[i].clItemGroup_ObjectID != 0) // если объект статический
							pc.IncMax(1);
						else
						{
							// Uses the same GetHashCode keys that Save puts in fs.ObjSet, so a
							// group counted here in full is the one Save writes in full.
							if (!pc.ObjSet.Contains(ItemGroup[i].GetHashCode()))
							{
								pc.ObjSet.Add(ItemGroup[i].GetHashCode());
								ItemGroup[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			pc.MaxValue += 1;
		}
		#endregion CalcMaxSize

		#region Save
		/// <summary>
		/// When prg is given, it is sized before writing. Records are built in memory and then
		/// written to the file in one step.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clItemFilter", "2AF484FF9E09D832", ((UInt32)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		/// <summary>
		/// Passes the file name to FileStringSaver instead of writing bytes here.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clItemFilter", "2AF484FF9E09D832", ((UInt32)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an 'O' header, with ClassID and FieldID only when objID is non-empty, then a 'P'
		/// record for each nonzero bound and the optional list block, and closes with an 'E'
		/// record. Load matches records by FieldID, so those IDs must stay as they are.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "2AF484FF9E09D832",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});
			}
			else
			{
				fs.Write(new FSItem('O') // begin clItemFilter
				{
					Name = objName,
					KeyValue = key,
					Hash = objHash
				});
			}
			#region MinWeight
			if (MinWeight != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "MinWeight",
					FieldType = "Float",
					FieldID = "4EF48514DE09DCA0",
					Value = MinWeight.ToString()
				});
			}
			#endregion //MinWeight
			#region MaxWeight
			if (MaxWeight != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "MaxWeight",
					FieldType = "Float",
					FieldID = "43F4851B6009DDC8",
					Value = MaxWeight.ToString()
				});
			}
			#endregion //MaxWeight
			#region MinPrice
			if (MinPrice != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "MinPrice",
					FieldType = "Int",
					FieldID = "63F48521EC09DEF0",
					Value = MinPrice.ToString()
				});
			}
			#endregion //MinPrice
			#region MaxPrice
			if (MaxPrice != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "MaxPrice",
					FieldType = "Int",
					FieldID = "1EF48547BA09E018",
					Value = MaxPrice.ToString()
				});
			}
			#endregion //MaxPrice
			#region ItemGroup
			// Inside the list block, each element becomes one of four records: a StaticID record,
			// a nested Save for the first occurrence, a Hash-only record for a repeat, or Value
			// "null".
			if (ItemGroup != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "ItemGroup",
					FieldID = "06F48557DE09E1CC",
					ListType = "List",
					FieldType = "Class",
					ClassID = "5D4232FE6C3EFEBF",
					Hash = ((UInt32)ItemGroup.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = ItemGroup.Count.ToString()
				});
				for (int tmp = 0; tmp < ItemGroup.Count; tmp++)
				{
					if (ItemGroup[tmp] != null)
					{
						if (ItemGroup[tmp].clItemGroup_ObjectID != 0) // если объект статический
						{
							fs.Write(new FSItem('P')
							{
								Name = "ItemGroup[" + tmp + "]",
								StaticID = ItemGroup[tmp].clItemGroup_ObjectID.ToString()
							});
						}
						else
						{
							// The Hash is the unsigned form of GetHashCode, the same form Load
							// parses with UInt32.TryParse and uses to look up sr.Objects.
							if (!fs.ObjSet.Contains(ItemGroup[tmp].GetHashCode()))
							{
								fs.ObjSet.Add(ItemGroup[tmp].GetHashCode());
								ItemGroup[tmp].Save(fs, "ItemGroup[" + tmp + "]", "", ((UInt32)ItemGroup[tmp].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P')
								{
									Name = "ItemGroup[" + tmp + "]",
									Hash = ((UInt32)ItemGroup[tmp].GetHashCode()).ToString()
								});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "ItemGroup[" + tmp + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E') { Name = "ItemGroup", FieldID = "06F48557DE09E1CC" });
			}
			#endregion //ItemGroup
			fs.Write(new FSItem('E') // end clItemFilter
			{
				Name = objName,
				FieldID = objID
			});
		}
		#endregion // Save

		#region Load
		/// <summary>
		/// A missing file does nothing. The loader is disposed after a single top-level Load.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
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

		/// <summary>
		/// Reads records until an 'E' record or the end of the stream, and dispatches on FieldID.
		/// The top-level header written by Save carries the class ID as its FieldID and matches no
		/// case, so it is skipped. Records with unknown IDs are ignored as well.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fso = sr.Read();
				if (fso.Mode == 'E')
				{
					return;
				}
				switch (fso.FieldID)
				{
					#region MinWeight = "4EF48514DE09DCA0" : Float
					// An 'E' record has already returned above, so when FieldType is Float the
					// value is always assigned. With another FieldType, the value is not applied
					// and the reader scans forward to an 'E' record that carries this field's ID.
					case "4EF48514DE09DCA0":
						{
							var data = fso;
							if (fso.FieldType == "Float")
							{
								if (data.Mode == 'E' && (data.Mode == 'E' && data.FieldID != "4EF48514DE09DCA0"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "4EF48514DE09DCA0") && !sr.EndFile);
								}
								else
									MinWeight = data.AsFloat();
							}
							else
							{
								if (data.Mode != 'E' || (data.Mode == 'E' && data.FieldID != "4EF48514DE09DCA0"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "4EF48514DE09DCA0") && !sr.EndFile);
								}
							}
							break;
						}
					#endregion // MinWeight = "4EF48514DE09DCA0" : Float
					#region MaxWeight = "43F4851B6009DDC8" : Float
					case "43F4851B6009DDC8":
						{
							var data = fso;
							if (fso.FieldType == "Float")
							{
								if (data.Mode == 'E' && (data.Mode == 'E' && data.FieldID != "43F4851B6009DDC8"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "43F4851B6009DDC8") && !sr.EndFile);
								}
								else
									MaxWeight = data.AsFloat();
							}
							else
							{
								if (data.Mode != 'E' || (data.Mode == 'E' && data.FieldID != "43F4851B6009DDC8"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "43F4851B6009DDC8") && !sr.EndFile);
								}
							}
							break;
						}
					#endregion // MaxWeight = "43F4851B6009DDC8" : Float
					#region MinPrice = "63F48521EC09DEF0" : Int
					case "63F48521EC09DEF0":
						{
							var data = fso;
							if (fso.FieldType == "Int")
							{
								if (data.Mode == 'E' && (data.Mode == 'E' && data.FieldID != "63F48521EC09DEF0"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "63F48521EC09DEF0") && !sr.EndFile);
								}
								else
									MinPrice = data.AsInt();
							}
							else
							{
								if (data.Mode != 'E' || (data.Mode == 'E' && data.FieldID != "63F48521EC09DEF0"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "63F48521EC09DEF0") && !sr.EndFile);
								}
							}
							break;
						}
					#endregion // MinPrice = "63F48521EC09DEF0" : Int
					#region MaxPrice = "1EF48547BA09E018" : Int
					case "1EF48547BA09E018":
						{
							var data = fso;
							if (fso.FieldType == "Int")
							{
								if (data.Mode == 'E' && (data.Mode == 'E' && data.FieldID != "1EF48547BA09E018"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "1EF48547BA09E018") && !sr.EndFile);
								}
								else
									MaxPrice = data.AsInt();
							}
							else
							{
								if (data.Mode != 'E' || (data.Mode == 'E' && data.FieldID != "1EF48547BA09E018"))
								{
									do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "1EF48547BA09E018") && !sr.EndFile);
								}
							}
							break;
						}
					#endregion // MaxPrice = "1EF48547BA09E018" : Int
					#region ItemGroup = "06F48557DE09E1CC" : System.Collections.Generic.List`1[LogicEngine.clItemGroup]
					// The next record is Count, and the list is pre-sized with that many null
					// slots; for example, "3" gives [null, null, null] before filling. A Count
					// that fails to parse gives 0 slots.
					case "06F48557DE09E1CC":
						{
							var data = fso;
							if (fso.ListType == "List" && fso.FieldType == "Class" && fso.ClassID == "5D4232FE6C3EFEBF")
							{
								data = sr.Read();
								Int32 lCount; Int32.TryParse(data.Value, out lCount); ItemGroup = new List<clItemGroup>(new clItemGroup[lCount]);
								for (int i = 0; i < lCount; i++)
								{
									data = sr.Read();
									if (data.Mode == 'E' && data.FieldID == "06F48557DE09E1CC") break;
									// load
									long st = 0;
									UInt32 ht = 0;
									clItemGroup t = null;
									// Each element is resolved in order: a registered StaticID
									// first, then a Hash already loaded in this stream, then a
									// nested non-'P' record that creates a new group. An
									// unregistered static ID or Value "null" leaves the slot null.
									if (!string.IsNullOrEmpty(data.StaticID) && data.StaticID != "0") long.TryParse(data.StaticID, out st);

									if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st))
										t = (clItemGroup)ClassCreator.StaticObjects[st];
									else
									{
										if (!string.IsNullOrEmpty(data.Hash) && data.Hash != "0") UInt32.TryParse(data.Hash, out ht);

										if (ht != 0 && sr.Exists(ht)) t = (clItemGroup)sr.Objects[ht];
										else
										{
											if (data.Mode != 'P')
											{
												t = new clItemGroup();
												// The new group is registered before its Load, so
												// later elements with the same hash share it.
												if (ht != 0) sr.Objects[ht] = t;
												t.Load(sr);
											}
										}

									}
									ItemGroup[i] = t;
								}
							}
							// Unless the loop stopped on the list's own 'E' record, the reader
							// scans forward to it, so the next loop step starts after the list.
							if (data.Mode != 'E' || data.Mode == 'E' && data.FieldID != "06F48557DE09E1CC")
							{
								do data = sr.Read(); while ((data.Mode != 'E' || data.FieldID != "06F48557DE09E1CC") && !sr.EndFile);
							}
							break;
						}
						#endregion // ItemGroup = "06F48557DE09E1CC" : System.Collections.Generic.List`1[LogicEngine.clItemGroup]
				}
			}
		}
		#endregion // Load

		#region Modification
		#region LoadMod
		/// <summary>
		/// Applies the overlay only when a "clItemFilter" object with at least one field exists.
		/// The finally block frees the parsed root whether or not LoadMod throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var myObj = sr.RootObject.ReadObject("clItemFilter");
					try
					{
						if (myObj != null && myObj.Fields != null && myObj.Fields.Count > 0)
						{
							LoadMod(myObj);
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
		/// Changes only the bounds that are present. An ItemGroup entry is used only if it has a
		/// nonzero StaticObjectID: a group with a matching Static_ObjectID gets that entry's
		/// LoadMod, and otherwise a new group is appended. Entries without an ID are ignored.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int hash = 0;
			long sid = 0;
			ReadItem t = null;
			#region MinWeight
			if (sr.Exists("MinWeight"))
			{
				MinWeight = sr.ReadSingle("MinWeight");
			}
			#endregion // MinWeight
			#region MaxWeight
			if (sr.Exists("MaxWeight"))
			{
				MaxWeight = sr.ReadSingle("MaxWeight");
			}
			#endregion // MaxWeight
			#region MinPrice
			if (sr.Exists("MinPrice"))
			{
				MinPrice = sr.ReadInt32("MinPrice");
			}
			#endregion // MinPrice
			#region MaxPrice
			if (sr.Exists("MaxPrice"))
			{
				MaxPrice = sr.ReadInt32("MaxPrice");
			}
			#endregion // MaxPrice
			#region ItemGroup
			var fl = sr.ReadObject("ItemGroup");
			if (fl != null)
			{
				foreach (var it in fl.Fields)
				{
					long lsid = 0;
					if (it.Value.Exists("StaticObjectID")) lsid = it.Value.ReadInt64("StaticObjectID");
					if (lsid != 0)
					{
						clItemGroup li = null;
						foreach (var i in ItemGroup)
						{
							if (i != null && i.Static_ObjectID == lsid) { li = i; break; }
						}

						if (li != null)
						{
							li.LoadMod(it.Value);
						}
						else
						{
							if (sr.Exists("ItemGroup"))
							{
								li = new clItemGroup();
								li.LoadMod(it.Value);
								ItemGroup.Add(li);
								if (it.Value.Exists("StaticObjectID"))
								{
									// Registers the new group in both static tables, so later
									// lookups by this ID, such as the binary readers' -2 path,
									// return it.
									li.clItemGroup_ObjectID = it.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[li.clItemGroup_ObjectID] = li;
									ClassCreator.AllStaticObjects[li.clItemGroup_ObjectID] = li;
								}
							}
						}
					}
				}
			}
			#endregion // ItemGroup
		}
		#endregion // LoadMod

		#region InitMod
		/// <summary>
		/// Uses the same parse-and-free wrapper as LoadMod(string).
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var myObj = sr.RootObject.ReadObject("clItemFilter");
					try
					{
						if (myObj != null && myObj.Fields != null && myObj.Fields.Count > 0)
						{
							InitMod(myObj);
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
		/// Leaves the bounds alone and never adds groups. Only existing groups whose
		/// Static_ObjectID matches an entry receive that entry's InitMod.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int hash = 0;
			long sid = 0;
			ReadItem t = null;
			#region ItemGroup
			var fl = sr.ReadObject("ItemGroup");
			if (fl != null)
			{
				foreach (var it in fl.Fields)
				{
					long lsid = 0;
					if (it.Value.Exists("StaticObjectID")) lsid = it.Value.ReadInt64("StaticObjectID");
					if (lsid != 0)
					{
						clItemGroup li = null;
						foreach (var i in ItemGroup)
						{
							if (i != null && i.Static_ObjectID == lsid) { li = i; break; }
						}

						if (li != null)
						{
							li.InitMod(it.Value);
						}
					}
				}
			}
			#endregion // ItemGroup
		}
		#endregion // InitMod
		#endregion // Modification

		#region Serialize
		/// <summary>
		/// An empty tag falls back to the class name, as Deserialize does.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clItemFilter";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the ClassID field that Deserialize checks, then all four bounds even when zero,
		/// then an ItemGroup object with Count and per-index keys.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clItemFilter";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			#region Field Type and Version
			sw.WriteField("ClassID", 3095245077313345586 /*2AF484FF9E09D832*/);
			#endregion // Field Type and Version
			#region Write fields			
			#region MinWeight
			sw.WriteField("MinWeight", this.MinWeight);
			#endregion // MinWeight
			#region MaxWeight
			sw.WriteField("MaxWeight", this.MaxWeight);
			#endregion // MaxWeight
			#region MinPrice
			sw.WriteField("MinPrice", this.MinPrice);
			#endregion // MinPrice
			#region MaxPrice
			sw.WriteField("MaxPrice", this.MaxPrice);
			#endregion // MaxPrice
			#region List ItemGroup
			if (this.ItemGroup != null)
			{
				// clItemGroup
				sw.WriteObject("ItemGroup");
				sw.WriteField("Count", ItemGroup.Count);
				for (int i = 0; i < ItemGroup.Count; i++)
				{
					// A null element writes no key but still counts in Count, so Deserialize
					// leaves that slot null.
					if (this.ItemGroup[i] == null) continue;
					if (this.ItemGroup[i].clItemGroup_ObjectID != 0) // если объект статический
					{
						sw.WriteField("ItemGroup[" + i + "].ObjectID", this.ItemGroup[i].clItemGroup_ObjectID);
					}
					else
					{
						// The hash is written on every occurrence; the nested object is written
						// only for the first occurrence in sw.ObjSet.
						sw.WriteField("ItemGroup[" + i + "].Hash", this.ItemGroup[i].GetHashCode());
						if (!sw.ObjSet.Contains(this.ItemGroup[i].GetHashCode()))
						{
							this.ItemGroup[i].Serialize(sw, "ItemGroup[" + i + "]");
							sw.ObjSet.Add(this.ItemGroup[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("ItemGroup");
			}
			#endregion // List ItemGroup
			#endregion // Write fields			
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when no root or no non-empty object exists. When the ClassID doesn't match,
		/// it returns a new object with default values instead of null.
		/// </summary>
		public static clItemFilter Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clItemFilter";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var myObj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (myObj != null && myObj.Fields != null && myObj.Fields.Count > 0)
						{
							var newObj = new clItemFilter();
							long ot = myObj.ReadInt64("ClassID");
							if (ot == 3095245077313345586 /*2AF484FF9E09D832*/)
								newObj.Deserialize(myObj, isStatic);
							return newObj;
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
		/// Replaces ItemGroup with a new empty list first, so even a null sr leaves an empty list.
		/// With isStatic, the first object to claim an ID in AllStaticObjects keeps it.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			ItemGroup = new List<clItemGroup>();
			if (sr == null) return;
			int hash = 0;
			long sid = 0;
			ReadItem t = null;
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				clItemFilter_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clItemFilter_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItemFilter_ObjectID))
					ClassCreator.AllStaticObjects[clItemFilter_ObjectID] = this;
			}
			MinWeight = sr.ReadSingle("MinWeight");
			MaxWeight = sr.ReadSingle("MaxWeight");
			MinPrice = sr.ReadInt32("MinPrice");
			MaxPrice = sr.ReadInt32("MaxPrice");
			t = sr.ReadObject("ItemGroup");
			if (t != null)
			{
				// A Count of 0 or less keeps the empty list. Otherwise slots are filled by index;
				// for example, Count 2 with only "ItemGroup[1].ObjectID" present gives [null, that
				// static group].
				int c = t.ReadInt32("Count"); if (c > 0) ItemGroup = new List<clItemGroup>(new clItemGroup[c]);
				for (int i = 0; i < c; i++)
				{
					if (t.Exists("ItemGroup[" + i + "].ObjectID"))
					{
						sid = t.ReadInt64("ItemGroup[" + i + "].ObjectID");
						if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
							ItemGroup[i] = (clItemGroup)ClassCreator.StaticObjects[sid];
					}
					else if (t.Exists("ItemGroup[" + i + "]") || t.Exists("ItemGroup[" + i + "].Hash"))
					{
						// A known hash reuses the instance held by the shared StringReader. An
						// unknown hash builds a new group from the nested object and registers it
						// only after that group has been deserialized.
						hash = t.ReadInt32("ItemGroup[" + i + "].Hash");
						if (hash != 0 && t.StringReader.Exists(hash))
						{
							ItemGroup[i] = (clItemGroup)t.StringReader.Objects[hash];
						}
						else
						{
							ItemGroup[i] = new clItemGroup();
							var ti = t.ReadObject("ItemGroup[" + i + "]");
							ItemGroup[i].Deserialize(ti, isStatic);
							if (hash != 0) t.StringReader.Objects[hash] = ItemGroup[i];
						}
					}
				}
			}
		}
		#endregion // Serialize
	}
}
