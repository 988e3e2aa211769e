/*
 * Holds one item reference and one ability reference, and moves them through several persistence
 * formats: a compact binary stream, a version-tolerant binary stream of keyed fields with end
 * offsets, a record-based text format built on FileStringSaver and FileStringLoader, and a tagged
 * text format built on GStringWriter and GStringReader, plus mod patching from tagged text. Every
 * format stores a reference as absent, as a static object id resolved through ClassCreator's
 * tables, or as a hash whose object body is written only the first time a given writer meets it.
 * Later occurrences of that hash are resolved from the reader's object table. The compact binary
 * reader has to consume the two fields in the order the writer emits them, Item first.
 */
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;

	/// <summary>
	/// As a value type, copying this struct copies the two references, so copies share the same
	/// item and ability objects unless the copy constructor is used.
	/// </summary>
	public struct stEquipment
	{
		public static Action<stEquipment> OnObjectCreated;

		/// <summary>
		/// Takes the struct by ref so a field reader assigns into the caller's instance instead of
		/// into a discarded copy.
		/// </summary>
		private delegate void DReadstEquipmentField(GBufferReader br, ref stEquipment obj);

		/// <summary>
		/// Maps a field key read from a version-safe stream to the reader for that field. It is
		/// filled once by the static constructor.
		/// </summary>
		private static Dictionary<string, DReadstEquipmentField> ReadField;

		#region FIELDS

		public clItem Item;
		public clAbilityItem Ability;

		#endregion

		static stEquipment()
		{
			ReadField = new Dictionary<string, DReadstEquipmentField>();
			// Each reader is stored under two keys, the field's hash id and its name hash, so
			// DeserializeFieldVersionSafe can fall back to the second key when the first is not
			// found.
			ReadField[Utils.GetHash(5422544442719318268L, 6521831278073530071L)] = ReadField[Utils.GetHash("Item", "clItem")] = delegate(GBufferReader br, ref stEquipment obj)
			{
				int hh = 0;
				hh = br.ReadInt32();
				// The leading Int32 is either a state marker (Null or StaticObject) or the hash of
				// a non-static object.
				if (hh == (int)GObjectState.Null) obj.Item = null;
				else
				if (hh == (int)GObjectState.StaticObject)
				{
					long static_id = br.ReadInt64();
					// A zero id or an id missing from StaticObjects leaves the field null rather
					// than throwing.
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Item = (clItem)ClassCreator.StaticObjects[static_id];
					else obj.Item = null;
				}
				else
				if (br.ContainReadObject(hh)) obj.Item = (clItem)br.GetReadObject(hh);
				else
				{
					// First sight of this hash: the stream next holds a class name for
					// ClassCreator.Create. A name that does not produce a clItem leaves the field
					// null.
					obj.Item = ClassCreator.Create(br.ReadString()) as clItem;
					if (obj.Item != null)
					{
						// The object is registered under its hash before its body is read, so any
						// reference to the same hash inside that body resolves to this instance.
						br.AddToReadObject(hh, obj.Item);
						obj.Item.DeserializeBinVersionSafe(br);
					}
				}
			};
			// Same protocol as the Item reader, applied to clAbilityItem.
			ReadField[Utils.GetHash(8304869317389693520L, 4276729068579514985L)] = ReadField[Utils.GetHash("Ability", "clAbilityItem")] = delegate(GBufferReader br, ref stEquipment obj)
			{
				int hh = 0;
				hh = br.ReadInt32();
				if (hh == (int)GObjectState.Null) obj.Ability = null;
				else
				if (hh == (int)GObjectState.StaticObject)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Ability = (clAbilityItem)ClassCreator.StaticObjects[static_id];
					else obj.Ability = null;
				}
				else
				if (br.ContainReadObject(hh)) obj.Ability = (clAbilityItem)br.GetReadObject(hh);
				else
				{
					obj.Ability = ClassCreator.Create(br.ReadString()) as clAbilityItem;
					if (obj.Ability != null)
					{
						br.AddToReadObject(hh, obj.Ability);
						obj.Ability.DeserializeBinVersionSafe(br);
					}
				}
			};
		}

		public string SerializeStruct()
		{
			return "";
		}

		public stEquipment(string s)
		{
			this.Item = null;
			this.Ability = null;

			string[] fields = s.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);

			foreach (var field in fields)
			{
			}
		}
		
		public stEquipment(clItem _item, clAbilityItem _ability)
		{
			this.Item = _item;
			this.Ability = _ability;
		}

		public void CopyFrom(stEquipment obj)
		{
			this.Item = obj.Item;
			this.Ability = obj.Ability;
		}

		/// <summary>
		/// Static objects, meaning those whose Static_ObjectID is a key in StaticObjects, are
		/// shared by reference. Any other object is duplicated through its own copy constructor, so
		/// the clone does not alias it.
		/// </summary>
		public stEquipment(stEquipment obj)
		{
			if (obj.Item != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID)) 
				{
					Item = obj.Item;
				}
				else
				{
					Item = new clItem(obj.Item);
				}
			}
			else this.Item = null;
			if (obj.Ability != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Ability.Static_ObjectID)) 
				{
					Ability = obj.Ability;
				}
				else
				{
					Ability = new clAbilityItem(obj.Ability);
				}
			}
			else this.Ability = null;
		}
		
		/// <summary>
		/// Requires both fields to be non-null. It clears the referenced objects themselves, not
		/// this struct's references.
		/// </summary>
		public void Clear()
		{
			Item.Clear();
			Ability.Clear();
		}

		#region PUBLIC

		public stEquipment Clone()
		{
			return new stEquipment(this);
		}

		#region SERIALIZE

		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// For each field it writes an Int32 Null marker, or a StaticObject marker followed by the
		/// Int64 id, or the object's HashID. In the last case the body follows only if this writer
		/// has not saved that hash yet.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			if (Item == null) bw.Write((Int32)GObjectState.Null);
			else
			if (Item.Static_ObjectID != 0)
			{
				bw.Write((Int32)GObjectState.StaticObject);
				bw.Write(Item.Static_ObjectID);
			}
			else
			{
				// Example: two stEquipment values written through one writer that share a
				// non-static clItem. The first writes the hash and the body, and the second writes
				// only the 4-byte hash, which DeserializeBin resolves through GetReadObject.
				int oh = Item.HashID;
				bw.Write(oh);
				if (!bw.ContainSavedObject(oh))
				{
					bw.AddToSaveObject(oh);
					Item.SerializeBin(bw);
				}
			}
			if (Ability == null) bw.Write((Int32)GObjectState.Null);
			else
			if (Ability.Static_ObjectID != 0)
			{
				bw.Write((Int32)GObjectState.StaticObject);
				bw.Write(Ability.Static_ObjectID);
			}
			else
			{
				int oh = Ability.HashID;
				bw.Write(oh);
				if (!bw.ContainSavedObject(oh))
				{
					bw.AddToSaveObject(oh);
					Ability.SerializeBin(bw);
				}
			}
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
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The field count lets DeserializeBinVersionSafe loop over however many fields the
			// stream holds.
			bw.Write(2); // field count

			// .Item
			bw.Write(Utils.GetHash(5422544442719318268L, 6521831278073530071L)); // hashid
			bw.Write(Utils.GetHash("Item", "clItem")); // namehash

			// A placeholder is written at the current position and later overwritten with the
			// absolute end position of this field's data, not with its length.
			int spos = bw.Position, epos = 0;
			bw.Write(spos); //size
			
			{ //.Item
				if (Item == null) bw.Write((Int32)GObjectState.Null);
				else
				if (Item.Static_ObjectID != 0)
				{
					bw.Write((Int32)GObjectState.StaticObject);
					bw.Write(Item.Static_ObjectID);
				}
				else
				{
					int oh = Item.HashID;
					bw.Write(oh);
					if (!bw.ContainSavedObject(oh))
					{
						bw.AddToSaveObject(oh);
						// Nested objects are also written in version-safe form, so a reader can
						// skip their unknown fields too.
						Item.SerializeBinVersionSafe(bw);
					}
				}
			}
			// Back-patch: jump to the placeholder, write the end position, then return to the end.
			// Example: the placeholder sits at 20 and the field data ends at 33, so 33 is stored
			// at 20 and writing continues at 33.
			epos = bw.Position;
			bw.Position = spos;
			bw.Write(epos);
			bw.Position = epos;
			// .EndItem

			// .Ability
			bw.Write(Utils.GetHash(8304869317389693520L, 4276729068579514985L)); // hashid
			bw.Write(Utils.GetHash("Ability", "clAbilityItem")); // namehash

			spos = bw.Position;
			bw.Write(spos); //size
			{ //.Ability
				if (Ability == null) bw.Write((Int32)GObjectState.Null);
				else
				if (Ability.Static_ObjectID != 0)
				{
					bw.Write((Int32)GObjectState.StaticObject);
					bw.Write(Ability.Static_ObjectID);
				}
				else
				{
					int oh = Ability.HashID;
					bw.Write(oh);
					if (!bw.ContainSavedObject(oh))
					{
						bw.AddToSaveObject(oh);
						Ability.SerializeBinVersionSafe(bw);
					}
				}
			}
			epos = bw.Position;
			bw.Position = spos;
			bw.Write(epos);
			bw.Position = epos;
			// .EndAbility
		}

		#endregion

		#region DESERIALIZE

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
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			var destr = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(destr, 0))
			{
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Mirrors SerializeBin field by field. If ClassCreator.Create yields null for a first-seen
		/// hash, the field stays null.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			// Item
			{
				int oh = 0;
				oh = br.ReadInt32();
				if (oh == (int)GObjectState.Null) Item = null;
				else
				if (oh == (int)GObjectState.StaticObject)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) Item = (clItem)ClassCreator.StaticObjects[static_id];
					else Item = null;
				}
				else
				if (br.ContainReadObject(oh)) Item = (clItem)br.GetReadObject(oh);
				else
				{
					Item = ClassCreator.Create(br.ReadString()) as clItem;
					if (Item != null)
					{
						br.AddToReadObject(oh, Item);
						Item.DeserializeBin(br);
					}
				}
			}

			// Ability
			{
				int oh = 0;
				oh = br.ReadInt32();
				if (oh == (int)GObjectState.Null) Ability = null;
				else
				if (oh == (int)GObjectState.StaticObject)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) Ability = (clAbilityItem)ClassCreator.StaticObjects[static_id];
					else Ability = null;
				}
				else
				if (br.ContainReadObject(oh)) Ability = (clAbilityItem)br.GetReadObject(oh);
				else
				{
					Ability = ClassCreator.Create(br.ReadString()) as clAbilityItem;
					if (Ability != null)
					{
						br.AddToReadObject(oh, Ability);
						Ability.DeserializeBin(br);
					}
				}
			}
		}

		public static stEquipment DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Starts from default values, so Item and Ability are null until the stream sets them.
		/// </summary>
		public static stEquipment DeserializeObject(GBufferReader br)
		{
			stEquipment obj = new stEquipment();
			obj.DeserializeBin(br);
			return obj;
		}

		#endregion

		#region DESERIALIZEVERSIONSAFE

		/// <summary>
		/// Reads the field count and then that many fields. Any exception is logged through
		/// Error.AddError and reported as false, while fields already assigned keep their new
		/// values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				int field_count = br.ReadInt32();
				for (int i = 0; i < field_count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message);
			}
			return res;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashid = br.ReadString();
			string namehash = br.ReadString();
			// This is the absolute end position that SerializeBinVersionSafe back-patched, and it
			// is used only to skip a field that has no known reader.
			int size = br.ReadInt32();
			if (ReadField.ContainsKey(hashid)) ReadField[hashid](br, ref this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID stEquipment." + namehash + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(namehash)) ReadField[namehash](br, ref this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName stEquipment." + namehash + " not found. Goto next field.");
					// Jumps past the unknown field's data. With the example above, the reader
					// moves to position 33 and the next field's hash id follows there.
					br.Position = size;
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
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

		/// <summary>
		/// The success flag from the reader overload is discarded here.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			var destr = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(destr, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static stEquipment DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static stEquipment DeserializeObjectVersionSafe(GBufferReader br)
		{
			stEquipment obj = new stEquipment();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion

		#region NEW_IN_VERSION_3

		/// <summary>
		/// Adds the number of records Save will emit to the progress maximum: one for the opening
		/// record, one for each static or already-seen reference, the nested object's own count for
		/// a first-seen object, and one for the closing record.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Item != null)
			{
				if (Item.clItem_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// Objects are deduplicated by GetHashCode, which is their HashID.
					if (!pc.ObjSet.Contains(Item.GetHashCode()))
					{
						pc.ObjSet.Add(Item.GetHashCode());
						Item.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Ability != null)
			{
				if (Ability.clAbilityItem_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Ability.GetHashCode()))
					{
						pc.ObjSet.Add(Ability.GetHashCode());
						Ability.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}

			pc.MaxValue++;
		}

		/// <summary>
		/// Runs CalcMaxSize first so the progress range is known before FileStringSaver starts
		/// reporting.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) this.CalcMaxSize(prg);
			byte[] buf = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "stEquipment", "0740BF6AC00DB0CE", ((uint)this.GetHashCode()).ToString());
				buf = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buf);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) this.CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) 
			{
				Save(fs, "stEquipment", "0740BF6AC00DB0CE", ((uint)this.GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Emits an 'O' record that opens this object, then one record or nested block per non-null
		/// field, then an 'E' record that closes it. A null field writes nothing, so Load leaves
		/// that field unchanged.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0740BF6AC00DB0CE", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Item != null)
			{
				if (Item.clItem_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Item", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "4B40BF70D70DB0FC", StaticID = Item.clItem_ObjectID.ToString() });
				}
				else
				{
					// The first time a hash appears, the full nested object is written. Later
					// occurrences become a 'P' record that carries only the hash.
					if (!fs.ObjSet.Contains(Item.GetHashCode()))
					{
						fs.ObjSet.Add(Item.GetHashCode());
						Item.Save(fs, "Item", "4B40BF70D70DB0FC", ((uint)Item.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') { Name = "Item", Hash = ((uint)Item.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "4B40BF70D70DB0FC" });
				}
			}
			if (Ability != null)
			{
				if (Ability.clAbilityItem_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Ability", ClassID = "3B59FE6DC544EA69", FieldType = "Class", FieldID = "7340D2A4A10DB250", StaticID = Ability.clAbilityItem_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Ability.GetHashCode()))
					{
						fs.ObjSet.Add(Ability.GetHashCode());
						Ability.Save(fs, "Ability", "7340D2A4A10DB250", ((uint)Ability.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') { Name = "Ability", Hash = ((uint)Ability.GetHashCode()).ToString(), ClassID = "3B59FE6DC544EA69", FieldType = "Class", FieldID = "7340D2A4A10DB250" });
				}
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] buf = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(buf, prg)) 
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

		public stEquipment(FileStringLoader sr)
		{
			// A struct constructor must assign every field before it calls an instance method, so
			// the struct is reset to default before Load.
			this = default(stEquipment);
			Load(sr);
		}

		/// <summary>
		/// Reads records until the 'E' record that closes this object or until the end of the file.
		/// Records whose FieldID matches neither case are skipped one at a time.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "4B40BF70D70DB0FC": //Item
						{
							FSItem tmpItem = item;
							if (tmpItem.FieldType == "Class" && tmpItem.ClassID == "5A8232FE469AC6D7")
							{
								if (tmpItem.Mode == 'E' && tmpItem.FieldID == "4B40BF70D70DB0FC") continue;
								long static_id = 0;
								uint hash = 0;
								clItem objValue = null;
								// The static id takes priority. A missing, "0" or unparsable
								// StaticID leaves static_id at 0, and the hash path is used
								// instead.
								if (!string.IsNullOrEmpty(tmpItem.StaticID) && tmpItem.StaticID != "0") long.TryParse(tmpItem.StaticID, out static_id);
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) objValue = (clItem)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(tmpItem.Hash) && tmpItem.Hash != "0") uint.TryParse(tmpItem.Hash, out hash);
									// A hash already present in sr.Objects reuses the object
									// loaded earlier, so shared references stay shared after
									// loading.
									if (hash != 0 && sr.Exists(hash)) objValue = (clItem)sr.Objects[hash];
									else
									{
										// Only an 'O' record carries a nested body to load. A 'P'
										// record whose hash is unknown leaves objValue null, so
										// the field becomes null.
										if (tmpItem.Mode != 'P')
										{
											objValue = new clItem();
											// Registered before Load so that references to this
											// hash inside the nested body resolve to the same
											// instance.
											if (hash != 0) sr.Objects[hash] = objValue;
											objValue.Load(sr);
										}
									}
								}
								Item = objValue;
								continue;
							}
						}
						// When the record does not match the expected class, its records are
						// skipped up to the 'E' record carrying this field's id.
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4B40BF70D70DB0FC"))
						{
							do
							{
								item = sr.Read(); // Item.Value
							}
							while ((item.Mode != 'E' || item.FieldID != "4B40BF70D70DB0FC") && !sr.EndFile);
						}
						break;
					case "7340D2A4A10DB250": //Ability
						{
							FSItem tmpItem = item;
							if (tmpItem.FieldType == "Class" && tmpItem.ClassID == "3B59FE6DC544EA69")
							{
								if (tmpItem.Mode == 'E' && tmpItem.FieldID == "7340D2A4A10DB250") continue;
								long static_id = 0;
								uint hash = 0;
								clAbilityItem objValue = null;
								if (!string.IsNullOrEmpty(tmpItem.StaticID) && tmpItem.StaticID != "0") long.TryParse(tmpItem.StaticID, out static_id);
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) objValue = (clAbilityItem)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(tmpItem.Hash) && tmpItem.Hash != "0") uint.TryParse(tmpItem.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) objValue = (clAbilityItem)sr.Objects[hash];
									else
									{
										if (tmpItem.Mode != 'P')
										{
											objValue = new clAbilityItem();
											if (hash != 0) sr.Objects[hash] = objValue;
											objValue.Load(sr);
										}
									}
								}
								Ability = objValue;
								continue;
							}
						}
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7340D2A4A10DB250"))
						{
							do
							{
								item = sr.Read(); // Ability.Value
							}
							while ((item.Mode != 'E' || item.FieldID != "7340D2A4A10DB250") && !sr.EndFile);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Looks for an "stEquipment" node and applies it only when that node has fields. The root
		/// is freed whether or not applying succeeds.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader file = new GStringReader(data))
			{
				if (file.RootObject != null)
				{
					ReadItem tmpObj = file.RootObject.ReadObject("stEquipment");
					try
					{
						if (tmpObj != null && tmpObj.Fields != null && tmpObj.Fields.Count > 0)
						{
							LoadMod(tmpObj);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						file.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches the current values in place, and a key that is absent leaves its field
		/// untouched. A "ValueID" replaces the field with an object from AllStaticObjects, and an
		/// unknown id keeps the old value. Without "ValueID", the existing object is patched and
		/// must be non-null.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int tmpInt = 0;
			long static_id = 0;
			ReadItem ltmpObj = null;
			if (sr.Exists("Item"))
			{
				ltmpObj = sr.ReadObject("Item");
				if (ltmpObj != null)
				{
					if (ltmpObj.Exists("ValueID"))
					{
						static_id = ltmpObj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id)) Item = (clItem)ClassCreator.AllStaticObjects[static_id];
					}
					else
					{
						// ltmpObj is passed, so the nested object reads from its own node.
						Item.LoadMod(ltmpObj);
					}
				}
			}
			if (sr.Exists("Ability"))
			{
				ltmpObj = sr.ReadObject("Ability");
				if (ltmpObj != null)
				{
					if (ltmpObj.Exists("ValueID"))
					{
						static_id = ltmpObj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id)) Ability = (clAbilityItem)ClassCreator.AllStaticObjects[static_id];
					}
					else
					{
						Ability.LoadMod(ltmpObj);
					}
				}
			}
		}

		public void InitMod(string data)
		{
			using (GStringReader file = new GStringReader(data))
			{
				if (file.RootObject != null)
				{
					ReadItem tmpObj = file.RootObject.ReadObject("stEquipment");
					try
					{
						if (tmpObj != null && tmpObj.Fields != null && tmpObj.Fields.Count > 0)
						{
							InitMod(tmpObj);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						file.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Unlike LoadMod, this only rebinds fields to static objects named by "ValueID" and never
		/// patches nested objects.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int tmpInt = 0;
			long static_id = 0;
			ReadItem ltmpObj = null;
			if (sr.Exists("Item"))
			{
				ltmpObj = sr.ReadObject("Item");
				if (ltmpObj != null)
				{
					if (ltmpObj.Exists("ValueID"))
					{
						static_id = ltmpObj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id)) Item = (clItem)ClassCreator.AllStaticObjects[static_id];
					}
				}
			}
			if (sr.Exists("Ability"))
			{
				ltmpObj = sr.ReadObject("Ability");
				if (ltmpObj != null)
				{
					if (ltmpObj.Exists("ValueID"))
					{
						static_id = ltmpObj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id)) Ability = (clAbilityItem)ClassCreator.AllStaticObjects[static_id];
					}
				}
			}
		}
		#endregion
		
		#region NEW_IN_VERSION_6

		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "stEquipment";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the fields between WriteObject and WriteEndObject tags. The ClassID written here
		/// is the value Deserialize checks before it builds the struct.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "stEquipment";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x0740BF6AC00DB0CE);
			if (Item != null)
			{
				if (Item.clItem_ObjectID != 0)
				{
					sw.WriteField("Item.ObjectID", Item.clItem_ObjectID);
				}
				else
				{
					// The hash is always written. The body follows only if this writer's ObjSet
					// has not seen the hash yet, so a second occurrence is a hash-only reference.
					sw.WriteField("Item.Hash", Item.GetHashCode());
					if (!sw.ObjSet.Contains(Item.GetHashCode()))
					{
						Item.Serialize(sw, "Item");
						sw.ObjSet.Add(Item.GetHashCode());
					}
				}
			}
			if (Ability != null)
			{
				if (Ability.clAbilityItem_ObjectID != 0)
				{
					sw.WriteField("Ability.ObjectID", Ability.clAbilityItem_ObjectID);
				}
				else
				{
					sw.WriteField("Ability.Hash", Ability.GetHashCode());
					if (!sw.ObjSet.Contains(Ability.GetHashCode()))
					{
						Ability.Serialize(sw, "Ability");
						sw.ObjSet.Add(Ability.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns default, with both fields null, when the tag is missing or empty or when the
		/// stored ClassID does not match.
		/// </summary>
		public static stEquipment Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "stEquipment";
			using (GStringReader file = new GStringReader(data))
			{
				if (file.RootObject != null)
				{
					ReadItem tmpObj = file.RootObject.ReadObject(tag_name);
					try
					{
						if (tmpObj != null && tmpObj.Fields != null && tmpObj.Fields.Count > 0)
						{
							long ClassID = tmpObj.ReadInt64("ClassID");
							if (ClassID == 0x0740BF6AC00DB0CE)
								return new stEquipment(tmpObj, false);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						file.RootObject.Free();
					}
				}
			}
			return default(stEquipment);
		}

		/// <summary>
		/// A reference is read as "X.ObjectID" through StaticObjects, or as "X.Hash" reusing an
		/// object the StringReader already holds, or otherwise by deserializing a new object from
		/// the nested "X" node.
		/// </summary>
		public stEquipment(ReadItem sr, bool isStatic = false)
		{
			this.Item = null;
			this.Ability = null;
			if (sr != null)
			{
				int tmpInt = 0;
				long StaticID = 0;

				if (sr.Exists("Item.ObjectID"))
				{
					StaticID = sr.ReadInt64("Item.ObjectID");
					if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) Item = (clItem)ClassCreator.StaticObjects[StaticID];
				}
				else
				if (sr.Exists("Item") || sr.Exists("Item.Hash"))
				{
					// If only the "Item" node exists, the hash read here is presumably 0, and the
					// object is then built from the node but not registered for reuse.
					tmpInt = sr.ReadInt32("Item.Hash");
					if (tmpInt != 0 && sr.StringReader.Exists(tmpInt))
					{
						Item = (clItem)sr.StringReader.Objects[tmpInt];
					}
					else
					{
						Item = new clItem();
						ReadItem tmpObj = sr.ReadObject("Item");
						Item.Deserialize(tmpObj, isStatic);
						// The object is registered after its body is deserialized, so a reference
						// to the same hash inside that body is not resolved to this instance.
						if (tmpInt != 0) sr.StringReader.Objects[tmpInt] = Item;
					}
				}
				if (sr.Exists("Ability.ObjectID"))
				{
					StaticID = sr.ReadInt64("Ability.ObjectID");
					if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) Ability = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
				}
				else
				if (sr.Exists("Ability") || sr.Exists("Ability.Hash"))
				{
					tmpInt = sr.ReadInt32("Ability.Hash");
					if (tmpInt != 0 && sr.StringReader.Exists(tmpInt))
					{
						Ability = (clAbilityItem)sr.StringReader.Objects[tmpInt];
					}
					else
					{
						Ability = new clAbilityItem();
						ReadItem tmpObj = sr.ReadObject("Ability");
						Ability.Deserialize(tmpObj, isStatic);
						if (tmpInt != 0) sr.StringReader.Objects[tmpInt] = Ability;
					}
				}
			}
			else
			{
				Item.Clear();
				Ability.Clear();
			}
		}
		#endregion

		#endregion
	}
}
