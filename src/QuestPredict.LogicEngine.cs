/*
 * Holds a record with an ID, a list of clAbilityItem entries, two tag IDs that are turned into
 * strings through TagValues, and a MinValue/MaxValue integer pair, and moves that record through
 * several persistence formats. The formats are binary (plain and version-safe, each optionally
 * compressed), line-item ASCII through FileStringSaver/FileStringLoader, tagged text through
 * GStringWriter/GStringReader, and partial "mod" merges. All of them share one rule for list
 * entries. An item with a nonzero static ID is stored as that ID and found again in
 * ClassCreator.StaticObjects on load. A non-static item is stored once and later referenced by a
 * hash, and a null entry stays null. Each reader must follow its own writer's field order or field
 * keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace LogicEngine
{
public class clQuestPredict : BaseObject, ISerializeBin
{
		/// <summary>
		/// Raised only by the parameterless constructor. The copy constructor does not chain to it,
		/// so clones do not raise it.
		/// </summary>
		public static Action<clQuestPredict> OnObjectCreated;

		/// <summary>
		/// Set only by Deserialize when isStatic is true; Static_ObjectID returns it.
		/// </summary>
		public long clQuestPredict_ObjectID;
		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return clQuestPredict_ObjectID; }
		}

		~clQuestPredict()
		{
		}

		public clQuestPredict()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// goInDeep is not passed on; the base always receives false.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}





		/// <summary>
		/// Optional hook. When set, Name passes the raw tag text through it and returns its result;
		/// when null, the raw TagValues text is returned.
		/// </summary>
		public DOnGetTagValue<clQuestPredict> OnGetTag_Name = null;
		/// <summary>
		/// Tag key looked up in TagValues on every read of Name. The serializers store this key,
		/// never the resolved string.
		/// </summary>
		public long Name_TagID = 6485892351487040269;
		public string Name
		{
			get { return (OnGetTag_Name == null)? TagValues.GetValue(Name_TagID) : OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); }
		}

		public DOnGetTagValue<clQuestPredict> OnGetTag_Text = null;
		public long Text_TagID = 505112046387446366;
		public string Text
		{
			get { return (OnGetTag_Text == null)? TagValues.GetValue(Text_TagID) : OnGetTag_Text(this, TagValues.GetValue(Text_TagID)); }
		}

		public int MinValue = 0;
		public int MaxValue = 0;

		/// <summary>
		/// Shallow copy. ID is kept equal to the source, and AbItems becomes the same list
		/// instance, so entries added or removed later show in both objects. Name_TagID and
		/// Text_TagID are left unchanged.
		/// </summary>
		public void CopyFrom(clQuestPredict obj)
		{
			if (obj == null)
				return;

			ID = obj.ID;

			AbItems = obj.AbItems;



			MinValue = obj.MinValue;
			MaxValue = obj.MaxValue;
		}
		
		/// <summary>
		/// Copy with a fresh ID from Uin.NewUIN. Items registered in ClassCreator.StaticObjects are
		/// shared by reference, which matches how every loader here resolves static IDs to the
		/// registered instance. Other items are copied with the clAbilityItem copy constructor.
		/// Null slots stay null, so indices line up with the source.
		/// </summary>
		public clQuestPredict(clQuestPredict obj)
		{
			if (obj == null)
				return;

			ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for(int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else
						AbItems.Add(null);
				}
			}
			else
				AbItems = null;

			Name_TagID = obj.Name_TagID;
			Text_TagID = obj.Text_TagID;
			MinValue = obj.MinValue;
			MaxValue = obj.MaxValue;
		}

		/// <summary>
		/// Resets only the two ints here; base.Clear handles the inherited state.
		/// </summary>
		public override void Clear()
		{
			MinValue = 0;
			MaxValue = 0;

			base.Clear();
		}

		public clQuestPredict Clone()
		{
			return new clQuestPredict(this);
		}

		#region save/load binary

		#region version 1

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Binary v1 layout: a class-name string, then ID, the AbItems block, Name_TagID,
		/// Text_TagID, MinValue and MaxValue in a fixed order with no field markers, so
		/// DeserializeBin must read in exactly this order.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}



		public override void SerializeBin(GBufferWriter bw)
		{
			// DeserializeBin(byte[]) and DeserializeObject(byte[]) skip this string before reading
			// fields. DeserializeBin(GBufferReader) expects it to be consumed already.
			bw.Write("clQuestPredict");

			bw.Write(ID);//1
			// -1 in place of the count marks a null list, which the reader restores as null rather
			// than as an empty list.
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);//2
				// Each entry is written as one of three forms: -1 for null; -2 followed by the
				// static ID; or the item's HashID, followed by its full body only the first time
				// that hash is written to this writer. Example: entries [null, static item 7, item
				// with HashID 42, the same item again] produce 4, -1, -2, 7, 42, body, 42.
				for(int i0 = 0; i0 < AbItems.Count; i0++)
				{
					if (AbItems[i0] == null)
						bw.Write(-1);
					else
					{
						if (AbItems[i0].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(AbItems[i0].Static_ObjectID);
						}
						else
						{
							int h = AbItems[i0].HashID;
							bw.Write(h);
							if (!bw.ContainSavedObject(h))
							{
								// The hash is registered before the body is written. A reference
								// back to this same item from inside its own body is therefore
								// written as just the hash instead of recursing.
								bw.AddToSaveObject(h);
								AbItems[i0].SerializeBin(bw);
							}
						}
					}
				}
			}
			bw.Write(Name_TagID);//3
			bw.Write(Text_TagID);//4
			bw.Write(MinValue);//5
			bw.Write(MaxValue);//6
		}
		#endregion version 1
		
		#region version 2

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
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Each field is written as a record: field-hash string, name-hash string, an int slot,
		/// then the value. The slot is written first as a placeholder and then overwritten with the
		/// position just after the value, so a reader that does not know the field can jump
		/// straight past it. Example: a slot at 100 and a value ending at 112 leave 112 in the
		/// slot.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clQuestPredict");

			// Must equal the number of field records written below, because the reader loops
			// exactly this many times.
			bw.Write(6);//field count

			bw.Write(Utils.GetHash((Int64)3567536618255688389, 8));//field hash
			bw.Write(Utils.GetHash("ID", "long"));//field name hash
			int p0 = bw.Position;
			bw.Write(p0);
			bw.Write(ID);
			// Back-patches the slot at p0 with the end position p1, then returns to p1 so the next
			// field follows the value.
			int p1 = bw.Position;
			bw.Position = p0;
			bw.Write(p1);
			bw.Position = p1;


			bw.Write(Utils.GetHash((Int64)1682656075673432178, 4276729068579514985));//field hash
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));//field name hash
			p0 = bw.Position;
			bw.Write(p0);
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);//2
				for(int i0 = 0; i0 < AbItems.Count; i0++)
				{
					if (AbItems[i0] == null)
						bw.Write(-1);
					else
					{
						if (AbItems[i0].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(AbItems[i0].Static_ObjectID);
						}
						else
						{
							int h = AbItems[i0].HashID;
							bw.Write(h);
							if (!bw.ContainSavedObject(h))
							{
								bw.AddToSaveObject(h);
								// Nested items also use the version-safe writer, so their bodies
								// carry their own field records and end slots.
								AbItems[i0].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			p1 = bw.Position;
			bw.Position = p0;
			bw.Write(p1);
			bw.Position = p1;

			bw.Write(Utils.GetHash((Int64)6485892351487040269, 8));//field hash
			bw.Write(Utils.GetHash("Name", "long"));//field name hash
			p0 = bw.Position;
			bw.Write(p0);
			bw.Write(Name_TagID);
			p1 = bw.Position;
			bw.Position = p0;
			bw.Write(p1);
			bw.Position = p1;


			bw.Write(Utils.GetHash((Int64)505112046387446366, 8));//field hash
			bw.Write(Utils.GetHash("Text", "long"));//field name hash
			p0 = bw.Position;
			bw.Write(p0);
			bw.Write(Text_TagID);
			p1 = bw.Position;
			bw.Position = p0;
			bw.Write(p1);
			bw.Position = p1;


			bw.Write(Utils.GetHash((Int64)1838177538911183408, 1));//field hash
			bw.Write(Utils.GetHash("MinValue", "int"));//field name hash
			p0 = bw.Position;
			bw.Write(p0);
			bw.Write(MinValue);
			p1 = bw.Position;
			bw.Position = p0;
			bw.Write(p1);
			bw.Position = p1;


			bw.Write(Utils.GetHash((Int64)2901027051022359963, 1));//field hash
			bw.Write(Utils.GetHash("MaxValue", "int"));//field name hash
			p0 = bw.Position;
			bw.Write(p0);
			bw.Write(MaxValue);
			p1 = bw.Position;
			bw.Position = p0;
			bw.Write(p1);
			bw.Position = p1;
		}
		#endregion version 2

		#endregion save/load binary

		#region deserialize_bin

		#region version 1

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
		/// Skips the leading class-name string, then reads the fields in v1 order.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			byte[] data2 = Utils.DecompressData(data);
			using (var br = new GBufferReader(data2, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Mirror of SerializeBin(GBufferWriter). Any change to the write order must be made here
		/// too, or every later value is read from the wrong offset.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int h = 0;
			int cnt = 0;
			ID = br.ReadInt64();//1
			cnt = br.ReadInt32();//2
			if (cnt == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for(int i0 = 0; i0 < cnt; i0++)
				{
					h = br.ReadInt32();
					if (h == -1)
						AbItems.Add(null);
					else if (h == -2)
					{
						// A static ID that is zero or not registered gives a null entry rather
						// than an error, so the list keeps its length.
						long sid = br.ReadInt64();
						if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[sid]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(h))
					{
						AbItems.Add((clAbilityItem)br.GetReadObject(h));
					}
					else
					{
						// A list entry that was neither null, static nor already read carries its
						// own body, written by the nested item.SerializeBin call, which starts
						// with a class-name string that ClassCreator.Create uses here.
						var newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (newObj != null)
						{
							// The new item is registered under its hash before its body is read.
							// Later entries with the same hash, and references inside its own
							// body, then resolve to this instance.
							br.AddToReadObject(h, newObj);
							newObj.DeserializeBin(br);
						}
						AbItems.Add(newObj);
					}
				}
			}
			Name_TagID = br.ReadInt64();//3
			Text_TagID = br.ReadInt64();//4
			MinValue = br.ReadInt32();//5
			MaxValue = br.ReadInt32();//6
		}



		public static clQuestPredict DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clQuestPredict.DeserializeObject(br);
			}
		}

		/// <summary>
		/// Uses the parameterless constructor, so OnObjectCreated fires before any field is read.
		/// </summary>
		public static clQuestPredict DeserializeObject(GBufferReader br)
		{
			clQuestPredict newObj = new clQuestPredict();
			newObj.DeserializeBin(br);
			return newObj;
		}
		#endregion version 1

		#region version 2
		/// <summary>
		/// Expects the class-name string to be consumed already. Reads the field count, then one
		/// field record per iteration. Any exception stops reading, is logged through
		/// Error.AddError with its message, and makes the result false. Fields assigned before the
		/// failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ok = true;
			try
			{
				int n = br.ReadInt32();
				for(int i = 0; i < n; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception exc)
			{
				ok = false;
				Error.AddError(exc.Message);
			}
			return ok;
		}

		private delegate void DReadclQuestPredictField(GBufferReader br, clQuestPredict obj);
		/// <summary>
		/// Each field has two keys, a field hash and a name hash, both mapped to the same reader,
		/// so a record can be matched by either. Each reader consumes exactly the value written for
		/// that field, which leaves the position at the end of the record.
		/// </summary>
		private static Dictionary<string, DReadclQuestPredictField> ReadField = new Dictionary<string, DReadclQuestPredictField>
		{
			{ Utils.GetHash((Int64)3567536618255688389, 8), (br, obj) =>
				{
					obj.ID = br.ReadInt64();
				}},
			{ Utils.GetHash("ID", "long"), (br, obj) =>
				{
					obj.ID = br.ReadInt64();
				}},
			{ Utils.GetHash((Int64)1682656075673432178, 4276729068579514985), (br, obj) =>
				{
					int cnt = 0;
					cnt = br.ReadInt32();
					if (cnt == -1)
						obj.AbItems = null;
					else
					{
						obj.AbItems = new List<clAbilityItem>();
						for(int i0 = 0; i0 < cnt; i0++)
						{
							int h = 0;
							h = br.ReadInt32();
							if (h == -1)
								obj.AbItems.Add(null);
							else if (h == -2)
							{
								long sid = br.ReadInt64();
								if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
									obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[sid]);
								else
									obj.AbItems.Add(null);
							}
							else if (br.ContainReadObject(h))
							{
								obj.AbItems.Add((clAbilityItem)br.GetReadObject(h));
							}
							else
							{
								var newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								if (newObj != null)
								{
									br.AddToReadObject(h, newObj);
									newObj.DeserializeBinVersionSafe(br);
								}
								obj.AbItems.Add(newObj);
							}
						}
					}
				}},
			{ Utils.GetHash("AbItems", "List<clAbilityItem>"), (br, obj) =>
				{
					int h = 0;
					int cnt = 0;
					cnt = br.ReadInt32();
					if (cnt == -1)
						obj.AbItems = null;
					else
					{
						obj.AbItems = new List<clAbilityItem>();
						for(int i0 = 0; i0 < cnt; i0++)
						{
							h = br.ReadInt32();
							if (h == -1)
								obj.AbItems.Add(null);
							else if (h == -2)
							{
								long sid = br.ReadInt64();
								if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
									obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[sid]);
								else
									obj.AbItems.Add(null);
							}
							else if (br.ContainReadObject(h))
							{
								obj.AbItems.Add((clAbilityItem)br.GetReadObject(h));
							}
							else
							{
								var newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								if (newObj != null)
								{
									br.AddToReadObject(h, newObj);
									newObj.DeserializeBinVersionSafe(br);
								}
								obj.AbItems.Add(newObj);
							}
						}
					}
				}},
			{ Utils.GetHash((Int64)6485892351487040269, 8), (br, obj) =>
				{
					obj.Name_TagID = br.ReadInt64();
				}},
			{ Utils.GetHash("Name", "long"), (br, obj) =>
				{
					obj.Name_TagID = br.ReadInt64();
				}},
			{ Utils.GetHash((Int64)505112046387446366, 8), (br, obj) =>
				{
					obj.Text_TagID = br.ReadInt64();
				}},
			{ Utils.GetHash("Text", "long"), (br, obj) =>
				{
					obj.Text_TagID = br.ReadInt64();
				}},
			{ Utils.GetHash((Int64)1838177538911183408, 1), (br, obj) =>
				{
					obj.MinValue = br.ReadInt32();
				}},
			{ Utils.GetHash("MinValue", "int"), (br, obj) =>
				{
					obj.MinValue = br.ReadInt32();
				}},
			{ Utils.GetHash((Int64)2901027051022359963, 1), (br, obj) =>
				{
					obj.MaxValue = br.ReadInt32();
				}},
			{ Utils.GetHash("MaxValue", "int"), (br, obj) =>
				{
					obj.MaxValue = br.ReadInt32();
				}},
		};
		
		/// <summary>
		/// The size slot holds the absolute end position written by the back-patch, not a length,
		/// which is why an unknown field is skipped by assigning that value to Position. Lookup
		/// tries the field hash first, logs a miss, then tries the name hash before skipping.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			String fHashID = br.ReadString();
			String fHashName = br.ReadString();
			int size = br.ReadInt32();
			if (ReadField.ContainsKey(fHashID))
				ReadField[fHashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clQuestPredict." + fHashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fHashName))
					ReadField[fHashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clQuestPredict." + fHashName + " not found. Goto next field.");
					// A skipped field keeps its current value on this object.
					br.Position = size;//пропустили
				}
			}
		}
		
		/// <summary>
		/// Does nothing when the file is missing, leaving the object unchanged.
		/// </summary>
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
		/// Strips the class-name string written by SerializeBinVersionSafe(GBufferWriter) before
		/// the field count. The bool result of the inner call is discarded here.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data2 = Utils.DecompressData(data);
			using (var br = new GBufferReader(data2, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}



		public static clQuestPredict DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clQuestPredict.DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// A failure is reported only through Error. The returned object is still non-null and may
		/// be only partly filled.
		/// </summary>
		public static clQuestPredict DeserializeObjectVersionSafe(GBufferReader br)
		{
			clQuestPredict newObj = new clQuestPredict();
			newObj.DeserializeBinVersionSafe(br);
			return newObj;
		}
		#endregion version 2
		#endregion deserialize_bin

		#region calc_max_size
		/// <summary>
		/// Counts progress steps to match what Save writes. It adds one for the opening item and
		/// one per nonzero scalar. For a non-null list it adds one for the list's opening item, one
		/// for Count, and one per static, null or repeated entry. A first-seen entry adds its own
		/// nested count, and one more step covers the list's closing item. The final increment
		/// covers this object's closing item.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i0 = 0; i0 < AbItems.Count; i0++)
				{
					if (AbItems[i0] != null)
					{
						if (AbItems[i0].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							// Uses GetHashCode, matching the ObjSet check in Save, rather than the
							// HashID used by the binary writers.
							if (!pc.ObjSet.Contains(AbItems[i0].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i0].GetHashCode());
								AbItems[i0].CalcMaxSize(pc);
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
			if (Text_TagID != 0) pc.IncMax(1);
			if (MinValue != 0) pc.IncMax(1);
			if (MaxValue != 0) pc.IncMax(1);
			pc.MaxValue++;
		}

		#endregion calc_max_size

		#region save/load ascii

		/// <summary>
		/// Computes progress totals first when a tracker is given, builds the whole text in memory,
		/// then writes the bytes. SaveStr instead hands the file name to FileStringSaver.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			byte[] _data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The hash argument is this instance's GetHashCode written as an unsigned decimal
				// string.
				Save(fs, "clQuestPredict", "410284BAD6B09A34", ((uint)GetHashCode()).ToString());
				_data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, _data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clQuestPredict", "410284BAD6B09A34", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' opening item, a 'P' item per nonzero scalar, the AbItems block, and an 'E'
		/// closing item. Zero-valued scalars are left out, so Load keeps whatever value the object
		/// already holds for them. A nested call passes an empty objID, which drops the class and
		/// field IDs from the opening item.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "410284BAD6B09A34", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			if (AbItems != null)
			{
				 // The list block opens with an 'O' item, then a Count item, then one item per
				 // slot. It ends with an 'E' item carrying the same FieldID, which Load uses to
				 // find the end of the list.
				 fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for(int i0 = 0; i0 < AbItems.Count; i0++)
				{
					if (AbItems[i0] != null)
					{
						// A static item is written as its StaticID only. A first-seen non-static
						// item is written in full under its slot name, and later repeats are
						// written as a 'P' item holding just the hash, which Load resolves through
						// sr.Objects.
						if (AbItems[i0].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", StaticID = AbItems[i0].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(AbItems[i0].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i0].GetHashCode());
								AbItems[i0].Save(fs, "AbItems[" + i0 + "]", "", ((uint)AbItems[i0].GetHashCode()).ToString());
							}
							else
								fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", Hash = ((uint)AbItems[i0].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "AbItems[" + i0 + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "5A0284BADDCEDB0D", Value = Name_TagID.ToString() });
			if (Text_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "070284BAE0B1C25E", Value = Text_TagID.ToString() });
			if (MinValue != 0)
				fs.Write(new FSItem('P') { Name = "MinValue", FieldType = "Int", FieldID = "198284BB88E72230", Value = MinValue.ToString() });
			if (MaxValue != 0)
				fs.Write(new FSItem('P') { Name = "MaxValue", FieldType = "Int", FieldID = "284284BB8BFC9D9B", Value = MaxValue.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		#endregion save/load ascii

		#region load(ascii)

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] _data = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(_data, prg))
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
		/// Reads items until the first 'E' item, which closes this object. Items whose FieldID
		/// matches no case, including this object's own opening item, are ignored.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E')
					return;
				switch (item.FieldID)
				{
					case "31826FA7165422C5"://ID
						{
							// The value is taken only when the stored type matches. Otherwise
							// items are consumed until an 'E' item with this FieldID or the end of
							// the file.
							if (item.FieldType == "Long" && !(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
							{
								ID = item.AsLong();
							}
							else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "31826FA7165422C5"))
							{
								do
								{
									item = sr.Read();
								}
								while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile);
							}
						}
						break;
					case "1759FEC925AAF072"://AbItems
						{
							FSItem NewItem = item;
							if (item.ListType == "List" && (item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69"))
							{
								NewItem = sr.Read();//read count
								int count = 0; int.TryParse(NewItem.Value, out count);
								// The list is pre-filled with count nulls so each slot can be
								// assigned by index. Slots never reached, because the list's end
								// item came early, stay null.
								AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
								for(int i0 = 0; i0 < count; i0++)
								{
									NewItem = sr.Read();
									if (NewItem.Mode == 'E' && NewItem.FieldID == "1759FEC925AAF072")
										break;
									long staticId = 0;
									uint staticItemHash = 0;
									clAbilityItem staticItem = null;
									if (!string.IsNullOrEmpty(NewItem.StaticID) && NewItem.StaticID != "0")
										long.TryParse(NewItem.StaticID, out staticId);
									// Resolution order is a registered static ID, then an already
									// loaded object with the same hash, then a nested 'O' block
									// loaded into a new item. A 'P' item that matches none of
									// these, such as one whose Value is "null", leaves the slot
									// null.
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										staticItem = (clAbilityItem)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(NewItem.Hash) && NewItem.Hash != "0")
											uint.TryParse(NewItem.Hash, out staticItemHash);
										if (staticItemHash != 0 && sr.Exists(staticItemHash))
											staticItem = (clAbilityItem)sr.Objects[staticItemHash];
										else
										{
											if (NewItem.Mode != 'P')
											{
												staticItem = new clAbilityItem();
												// Registered before Load so that later repeats of
												// the same hash resolve to this instance.
												if (staticItemHash != 0)
													sr.Objects[staticItemHash] = staticItem;
												staticItem.Load(sr);
											}
										}
									}
									AbItems[i0] = staticItem;
								}
							}
							// After a full loop, NewItem is the last entry rather than the list's
							// 'E' item, so this reads forward to consume that item. With a count
							// of 0 it skips from the Count item to the end of the list.
							if (NewItem.Mode != 'E' || (NewItem.Mode == 'E' && NewItem.FieldID != "1759FEC925AAF072"))
							{
								do
								{
									NewItem = sr.Read();
								}
								while ((NewItem.Mode != 'E' || NewItem.FieldID != "1759FEC925AAF072") && !sr.EndFile);
							}
						}
						break;
					case "5A0284BADDCEDB0D"://Name
						{
							if (item.FieldType == "Long" && !(item.Mode == 'E' && item.FieldID == "5A0284BADDCEDB0D"))
							{
								Name_TagID = item.AsLong();
							}
							else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5A0284BADDCEDB0D"))
							{
								do
								{
									item = sr.Read();
								}
								while ((item.Mode != 'E' || item.FieldID != "5A0284BADDCEDB0D") && !sr.EndFile);
							}
						}
						break;
					case "070284BAE0B1C25E"://Text
						{
							if (item.FieldType == "Long" && !(item.Mode == 'E' && item.FieldID == "070284BAE0B1C25E"))
							{
								Text_TagID = item.AsLong();
							}
							else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "070284BAE0B1C25E"))
							{
								do
								{
									item = sr.Read();
								}
								while ((item.Mode != 'E' || item.FieldID != "070284BAE0B1C25E") && !sr.EndFile);
							}
						}
						break;
					case "198284BB88E72230"://MinValue
						{
							if (item.FieldType == "Int" && !(item.Mode == 'E' && item.FieldID == "198284BB88E72230"))
							{
								MinValue = item.AsInt();
							}
							else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "198284BB88E72230"))
							{
								do
								{
									item = sr.Read();
								}
								while ((item.Mode != 'E' || item.FieldID != "198284BB88E72230") && !sr.EndFile);
							}
						}
						break;
					case "284284BB8BFC9D9B"://MaxValue
						{
							if (item.FieldType == "Int" && !(item.Mode == 'E' && item.FieldID == "284284BB8BFC9D9B"))
							{
								MaxValue = item.AsInt();
							}
							else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "284284BB8BFC9D9B"))
							{
								do
								{
									item = sr.Read();
								}
								while ((item.Mode != 'E' || item.FieldID != "284284BB8BFC9D9B") && !sr.EndFile);
							}
						}
						break;
					default: break;
				}
			}
		}
		#endregion load(ascii)

		#region mod

		/// <summary>
		/// Finds the "clQuestPredict" object in the text and merges it into this instance. Nothing
		/// happens if that object is missing or has no fields. The root is freed in every case, and
		/// exceptions are rethrown.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (var fs = new GStringReader(data))
			{
				if (fs.RootObject != null)
				{
					var si = fs.RootObject.ReadObject("clQuestPredict");
					try
					{
						if (si != null && si.Fields != null && si.Fields.Count > 0)
						{
							LoadMod(si);
						}
					}
					catch(Exception exc)
					{
						throw exc;
					}
					finally
					{
						fs.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Merges rather than replaces: each scalar is overwritten only when present in the data.
		/// AbItems entries are matched by StaticObjectID against the current list, and a matched
		/// item gets its own LoadMod. An unmatched entry is created, appended and registered in
		/// both static tables when sr reports AbItems as existing. Entries with no StaticObjectID,
		/// or a zero one, are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long StaticID = 0;
			ReadItem lst = null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			lst = sr.ReadObject("AbItems");
			if (lst != null)
			{
				foreach(var item in lst.Fields)
				{
					StaticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						StaticID = item.Value.ReadInt64("StaticObjectID");
					if (StaticID != 0)
					{
						clAbilityItem objStatic = null;
						// This loop assumes AbItems is not null.
						foreach(var find in AbItems)
						{
							if (find != null && find.Static_ObjectID == StaticID)
							{
								objStatic = find;
								break;
							}
						}
						if (objStatic != null)
						{
							objStatic.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								objStatic = new clAbilityItem();
								objStatic.LoadMod(item.Value);
								AbItems.Add(objStatic);
								if (item.Value.Exists("StaticObjectID"))
								{
									// Replaces any entry already registered under this ID in
									// StaticObjects and AllStaticObjects with the new item.
									objStatic.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[objStatic.clAbilityItem_ObjectID] = objStatic;
									ClassCreator.AllStaticObjects[objStatic.clAbilityItem_ObjectID] = objStatic;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Text"))
			{
				Text_TagID = sr.ReadInt64("Text");
			}
			if (sr.Exists("MinValue"))
			{
				MinValue = sr.ReadInt32("MinValue");
			}
			if (sr.Exists("MaxValue"))
			{
				MaxValue = sr.ReadInt32("MaxValue");
			}
		}

		public override void InitMod(string data)
		{
			using (var fs = new GStringReader(data))
			{
				if (fs.RootObject != null)
				{
					var si = fs.RootObject.ReadObject("clQuestPredict");
					try
					{
						if (si != null && si.Fields != null && si.Fields.Count > 0)
						{
							InitMod(si);
						}
					}
					catch(Exception exc)
					{
						throw exc;
					}
					finally
					{
						fs.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only reaches into existing AbItems entries matched by StaticObjectID and calls their
		/// InitMod. Unmatched entries, entries without a static ID, and this object's own scalars
		/// are left untouched.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long StaticID = 0;
			ReadItem lst = null;
			lst = sr.ReadObject("AbItems");
			if (lst != null)
			{
				foreach(var item in lst.Fields)
				{
					StaticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						StaticID = item.Value.ReadInt64("StaticObjectID");
					if (StaticID != 0)
					{
						clAbilityItem objStatic = null;
						foreach(var find in AbItems)
						{
							if (find != null && find.Static_ObjectID == StaticID)
							{
								objStatic = find;
								break;
							}
						}
						if (objStatic != null)
						{
							objStatic.InitMod(item.Value);
						}
					}
				}
			}
		}

		#endregion

		#region GLoadObj

		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clQuestPredict";
			using (var ms = new GStringWriter())
			{
				Serialize(ms, tag_name);
				return ms.ToString();
			}
		}

		/// <summary>
		/// Unlike Save, this writes every scalar even when it is zero. A null sw is replaced with a
		/// new writer.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clQuestPredict";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string, ...) compares against this class ID and returns the object
			// unfilled when the ID differs.
			sw.WriteField("ClassID", 4684452500419418676);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				// A null slot writes no field at all, and Deserialize leaves that index null
				// because Count still reserves it. A non-static item writes its Hash field every
				// time, but its body only the first time that hash appears in sw.ObjSet.
				for(int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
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
			sw.WriteField("Text", Text_TagID);
			sw.WriteField("MinValue", MinValue);
			sw.WriteField("MaxValue", MaxValue);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root object, the tag is missing, or the tag has no fields.
		/// When ClassID does not match, returns a default-constructed object without reading any
		/// fields.
		/// </summary>
		public static clQuestPredict Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clQuestPredict";
			using (var fs = new GStringReader(data))
			{
				if (fs.RootObject != null)
				{
					var si = fs.RootObject.ReadObject(tag_name);
					try
					{
						if (si != null && si.Fields != null && si.Fields.Count > 0)
						{
							clQuestPredict retObj = new clQuestPredict();
							long classID = si.ReadInt64("ClassID");
							if (classID == 4684452500419418676)
								retObj.Deserialize(si, isStatic);
							return retObj;
						}
					}
					catch(Exception exc)
					{
						throw exc;
					}
					finally
					{
						fs.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// AbItems is reset to an empty list first, so a null sr leaves an empty list rather than
		/// the previous one. With isStatic set, the object registers itself in AllStaticObjects
		/// under its StaticObjectID only if no object is registered there yet.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			if (sr != null)
			{
				int h = 0;
				long StaticID = 0;
				ReadItem lst = null;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clQuestPredict_ObjectID = sr.ReadInt64("StaticObjectID");
					if(clQuestPredict_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clQuestPredict_ObjectID))
						ClassCreator.AllStaticObjects[clQuestPredict_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				lst = sr.ReadObject("AbItems");
				if (lst != null)
				{
					int abitemsCount = lst.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[abitemsCount]);
					for(int i = 0; i < abitemsCount; i++)
					{
						// A static reference that is zero or not registered leaves the slot null.
						if (lst.Exists("AbItems[" + i + "].ObjectID"))
						{
							StaticID = lst.ReadInt64("AbItems[" + i + "].ObjectID");
							if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
						}
						else if (lst.Exists("AbItems[" + i + "]") || lst.Exists("AbItems[" + i + "].Hash"))
						{
							// The hash marks a repeated item. If the shared StringReader already
							// knows an object with that hash, that object is reused. Otherwise the
							// nested object is read and then registered under the hash, so later
							// slots reuse it.
							h = lst.ReadInt32("AbItems[" + i + "].Hash");
							if (h != 0 && lst.StringReader.Exists(h))
							{
								AbItems[i] = (clAbilityItem)lst.StringReader.Objects[h];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem forsi0 = lst.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(forsi0, isStatic);
								if (h != 0)
									lst.StringReader.Objects[h] = AbItems[i];
							}
						}
					}
				}
				Name_TagID = sr.ReadInt64("Name");
				Text_TagID = sr.ReadInt64("Text");
				MinValue = sr.ReadInt32("MinValue");
				MaxValue = sr.ReadInt32("MaxValue");
			}
		}
		#endregion GLoadObj
};
}//namespace LogicEngine
