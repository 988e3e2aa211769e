/*
 * Holds a list of clIngredientPropertyType elements and converts it to and from a compact binary
 * stream, a field-tagged binary stream that can skip unknown fields, an item-based text file with
 * progress counting, and a keyed text form that LoadMod and InitMod use to patch elements by
 * static ID. Elements with a static ID are written as that ID and resolved through
 * ClassCreator.StaticObjects on reading. Others are tracked by hash: the first occurrence carries
 * the body and later ones only the hash, so shared elements return as one instance. Those hash
 * sets live on the writer or reader object.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Threading;

using LogicEngine;

namespace LogicEngine
{
	public class clIngredientList : ISerializeBin
	{
		/// <summary>
		/// Static hook called with each instance made by the parameterless constructor, including
		/// those made by DeserializeObject and the static Deserialize; the copy constructor does
		/// not call it.
		/// </summary>
		public static Action<clIngredientList> OnObjectCreated = null;
		public clIngredientList PrototypeObject = null;
		/// <summary>
		/// Nonzero only after Deserialize runs with isStatic and a StaticObjectID field, which also
		/// registers this instance in ClassCreator.AllStaticObjects under the value.
		/// </summary>
		public long clIngredientList_ObjectID = 0;
		public long Static_ObjectID
		{
			get
			{
				return clIngredientList_ObjectID;
			}
		}

		/// <summary>
		/// Zero means not yet assigned. The parameterless constructor fills it at once, but the
		/// copy constructor leaves it zero, so HashID assigns it lazily on first read.
		/// </summary>
		private int hashID = 0;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				if (hashID == 0)
				{
					// Stores a fresh ClassCreator.NewHash; Save later uses this value as the root
					// item's hash string.
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}

		public string EditorObjectName { get; set; }

		/// <summary>
		/// Elements may be null and the list itself may be null. Each writer keeps a null list
		/// distinct: the binary forms write -1, and the text forms omit the Ingredients section.
		/// </summary>
		public List<clIngredientPropertyType> Ingredients = new List<clIngredientPropertyType>();

		public clIngredientList()
		{
			hashID = ClassCreator.NewHash;
			// Runs after hashID is set, so a handler already sees a valid HashID.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// Adds nothing here; it is virtual so subclasses can contribute entries.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}

		#region CopyTo&Clone
		~clIngredientList()
		{
		}

		/// <summary>
		/// Shallow: takes the same List instance as obj, so later adds or removals through either
		/// object show in both. A null obj leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clIngredientList obj)
		{
			if (obj == null) return;
			Ingredients = obj.Ingredients;
		}

		/// <summary>
		/// Deep-copies the list but not every element. An element whose Static_ObjectID is a key in
		/// ClassCreator.StaticObjects is shared by reference, any other is cloned through its copy
		/// constructor, and null slots stay null, so indexes match the source. A null source list
		/// gives a null list. This constructor does not chain to the parameterless one.
		/// </summary>
		public clIngredientList(clIngredientList obj)
		{
			// A null obj returns with the field initializer's empty list.
			if (obj == null) return;
			if (obj.Ingredients != null)
			{
				Ingredients = new List<clIngredientPropertyType>();
				for (int i1 = 0; i1 < obj.Ingredients.Count; i1++)
				{
					if (obj.Ingredients[i1] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Ingredients[i1].Static_ObjectID))
						{
							Ingredients.Add(obj.Ingredients[i1]);
						}
						else
						{
							Ingredients.Add(new clIngredientPropertyType(obj.Ingredients[i1]));
						}
					}
					else Ingredients.Add(null);
				}
			}
			else Ingredients = null;
		}

		/// <summary>
		/// Empties the existing list in place, so a list shared through CopyFrom is emptied for
		/// both owners; a null list stays null.
		/// </summary>
		public void Clear()
		{
			if (Ingredients != null)
			{
				Ingredients.Clear();
			}
		}

		public clIngredientList Clone()
		{
			return new clIngredientList(this);
		}
		#endregion CopyTo&Clone

		#region Save&Load BinClass
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}

		/// <summary>
		/// Same bytes as SerializeToBinFile passed through Utils.CompressData;
		/// DeserializeFromBinFileZip reads them back.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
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
		/// Compact layout: the class-name string, then an int count (-1 for a null list), then per
		/// element -1 for null, -2 followed by a long static ID, or the element's HashID. Only the
		/// first occurrence of a hash in this writer is followed by the element's body. For
		/// example, an element at indexes 0 and 3 is written in full at 0 and as its hash alone at
		/// 3. No field names are written, so DeserializeBin must read in the same order.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// write classname
			bw.Write("clIngredientList");
			// write object body
			if (Ingredients == null) bw.Write(-1);
			else
			{
				bw.Write(Ingredients.Count);
				for (int i1 = 0; i1 < Ingredients.Count; i1++)
				{
					if (Ingredients[i1] == null) bw.Write(-1);
					else
					if (Ingredients[i1].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Ingredients[i1].Static_ObjectID);
					}
					else
					{
						int hash1 = Ingredients[i1].HashID;
						bw.Write(hash1);
						// The writer's saved-object set is shared by every nested SerializeBin
						// call on this writer, which keeps repeated references from being written
						// twice.
						if (!bw.ContainSavedObject(hash1))
						{
							// Marked before recursing, so a reference back to this element from
							// inside its own body is written as a hash only.
							bw.AddToSaveObject(hash1);
							Ingredients[i1].SerializeBin(bw);
						}
					}
				}
			}
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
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

		/// <summary>
		/// Field-tagged layout: the class name, a field-record count, then for Ingredients two key
		/// strings from Utils.GetHash, an int placeholder, and the same element encoding as
		/// SerializeBin with nested elements in their version-safe form. At the end the placeholder
		/// is patched with the end position.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// write classname
			bw.Write("clIngredientList");
			// write object body
			// Write Version
			bw.Write(1);
			// Write ClassID
			bw.Write(Utils.GetHash(3693807495182712263L, 991488818885751127L));
			// The reader looks up the first key in ReadField and falls back to this second one;
			// both keys map to the same reader delegate.
			bw.Write(Utils.GetHash("Ingredients", "List<clIngredientPropertyType>"));
			// pos1 is where the placeholder int lands. It is overwritten below with the field's
			// end offset, so a reader that does not know the field can jump past it.
			int pos1 = bw.Position;
			bw.Write(pos1);
			if (Ingredients == null) bw.Write(-1);
			else
			{
				bw.Write(Ingredients.Count);
				for (int i1 = 0; i1 < Ingredients.Count; i1++)
				{
					if (Ingredients[i1] == null) bw.Write(-1);
					else
					if (Ingredients[i1].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Ingredients[i1].Static_ObjectID);
					}
					else
					{
						int hash1 = Ingredients[i1].HashID;
						bw.Write(hash1);
						if (!bw.ContainSavedObject(hash1))
						{
							bw.AddToSaveObject(hash1);
							Ingredients[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Back-patch: if the placeholder sits at offset 40 and the body ends at 120, offset 40
			// gets 120, and a reader skipping this field sets its position to 120. Restoring
			// Position afterwards makes later writes append after the body.
			int nowPos = bw.Position;
			bw.Position = pos1;
			bw.Write(nowPos);
			bw.Position = nowPos;
		}

		/// <summary>
		/// A missing file is ignored and leaves the object unchanged.
		/// </summary>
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

		/// <summary>
		/// Skips the leading class-name string without checking it, then reads the body in the
		/// compact layout.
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
			var unpackedData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(unpackedData))
            {
				br.ReadString();
				DeserializeBin(br);
			}
        }

		/// <summary>
		/// Reverses SerializeBin's body. A count of -1 gives a null list; otherwise a new list
		/// replaces the old contents.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int objHash1 = 0;
			int count1 = 0;
			count1 = br.ReadInt32();
			if (count1 == -1) Ingredients = null;
			else
			{
				Ingredients = new List<clIngredientPropertyType>();
				for (int i1 = 0; i1 < count1; i1++)
				{
					objHash1 = br.ReadInt32();
					if (objHash1 == -1) Ingredients.Add(null);
					else
					if (objHash1 == -2)
					{
						long id1 = br.ReadInt64();
						// An unknown or zero static ID yields a null slot instead of an error,
						// which keeps later indexes aligned.
						if (id1 != 0 && ClassCreator.StaticObjects.ContainsKey(id1)) Ingredients.Add((clIngredientPropertyType)ClassCreator.StaticObjects[id1]);
						else Ingredients.Add(null);
					}
					else
					if (br.ContainReadObject(objHash1)) Ingredients.Add((clIngredientPropertyType)br.GetReadObject(objHash1));
					else
					{
						// First occurrence of a hash: the element's class-name string picks the
						// type through ClassCreator.Create, and a result that is not a
						// clIngredientPropertyType becomes null.
						clIngredientPropertyType obj1 = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
                                            if (obj1 != null)
                                            {
						    // Registered before its body is read, so references to the same hash
						    // inside that body or later in the stream return this instance.
						    br.AddToReadObject(objHash1, obj1);
						    obj1.DeserializeBin(br);
                                            }
						Ingredients.Add(obj1);
					}
				}
			}
		}

		/// <summary>
		/// Expects the class-name string first, as produced by SerializeBin().
		/// </summary>
		public static clIngredientList DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Reads only the body; the caller must already have consumed the class-name string.
		/// </summary>
		public static clIngredientList DeserializeObject(GBufferReader br)
		{
			clIngredientList obj = new clIngredientList();
			obj.DeserializeBin(br);
			return obj;
		}

		private delegate void DReadclIngredientListField(GBufferReader br, clIngredientList obj);
		/// <summary>
		/// Maps field keys to reader delegates for the version-safe format. The static constructor
		/// fills it once.
		/// </summary>
		private static Dictionary<string, DReadclIngredientListField> ReadField = new Dictionary<string, DReadclIngredientListField>();
		static clIngredientList()
		{
			// One delegate is registered under both key strings that SerializeBinVersionSafe
			// writes. It decodes the same element encoding as DeserializeBin, but reads nested
			// elements with DeserializeBinVersionSafe because the writer wrote them in that form.
			ReadField[Utils.GetHash("Ingredients", "List<clIngredientPropertyType>")] = ReadField[Utils.GetHash(3693807495182712263L, 991488818885751127L)] = delegate(GBufferReader br, clIngredientList obj)
			{
				int objHash2 = 0;
				int count2 = 0;
				count2 = br.ReadInt32();
				if (count2 == -1) obj.Ingredients = null;
				else
				{
					obj.Ingredients = new List<clIngredientPropertyType>();
					for (int i2 = 0; i2 < count2; i2++)
					{
						objHash2 = br.ReadInt32();
						if (objHash2 == -1) obj.Ingredients.Add(null);
						else
						if (objHash2 == -2)
						{
							long id2 = br.ReadInt64();
							if (id2 != 0 && ClassCreator.StaticObjects.ContainsKey(id2)) obj.Ingredients.Add((clIngredientPropertyType)ClassCreator.StaticObjects[id2]);
							else obj.Ingredients.Add(null);
						}
						else
						if (br.ContainReadObject(objHash2)) obj.Ingredients.Add((clIngredientPropertyType)br.GetReadObject(objHash2));
						else
						{
							clIngredientPropertyType obj2 = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
                                                if (obj2 != null)
                                                {
							    br.AddToReadObject(objHash2, obj2);
							    obj2.DeserializeBinVersionSafe(br);
                                                }
							obj.Ingredients.Add(obj2);
						}
					}
				}
			};
		}

		/// <summary>
		/// Reads the field-record count and dispatches each record. Any exception stops reading, is
		/// recorded through Error.AddError, and makes the result false; fields already read keep
		/// their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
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
		/// <summary>
		/// Each record is a key, a fallback key, an end offset, then the body. When neither key is
		/// known, the reader jumps to the stored end offset, which keeps the stream aligned for the
		/// next record.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString();
			string name = br.ReadString();
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clIngredientList." + name + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(name)) ReadField[name](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clIngredientList." + name + " not found. Goto next field.");
					// The offset is absolute, as written by the back-patch in
					// SerializeBinVersionSafe.
					br.Position = pos;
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
			var unpackedData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(unpackedData))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clIngredientList DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// The bool result is discarded here; a failed read shows only through Error.AddError and
		/// leaves a partly filled object.
		/// </summary>
		public static clIngredientList DeserializeObjectVersionSafe(GBufferReader br)
		{
			clIngredientList obj = new clIngredientList();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}


		#endregion Save&Load BinClass

		#region Save&Load Text file
		/// <summary>
		/// Adds to pc's maximum the number of items Save will write, following the same branches.
		/// Example: two static elements give 1 (object) + 1 (list) + 1 (Count) + 2 + 1 (list end) +
		/// 1 (object end) = 7, the seven items Save writes.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Ingredients != null)
			{
				pc.IncMax(1);
				pc.IncMax(1); // Count >>
				for (int i1 = 0; i1 < Ingredients.Count; i1++)
				{
					if (Ingredients[i1] != null)
					{
						if (Ingredients[i1].clIngredientPropertyType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							// pc.ObjSet mirrors Save's dedupe: the first occurrence counts its
							// whole subtree, and a repeat counts as one reference item.
							if (!pc.ObjSet.Contains(Ingredients[i1].GetHashCode()))
							{
								pc.ObjSet.Add(Ingredients[i1].GetHashCode());
								Ingredients[i1].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1); // Count <<
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Counts first when prg is given, then builds the whole text in memory and writes the file
		/// in one call. SaveStr instead passes the file name to FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clIngredientList", "69430A5895CC6044", ((uint)GetHashCode()).ToString());
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clIngredientList", "69430A5895CC6044", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' start item, the Ingredients section and a matching 'E' item. A non-empty
		/// objID adds the type header; elements are saved with an empty objID and get only name,
		/// key and hash. Each slot becomes a static-ID item, a full nested object the first time
		/// its hash enters fs.ObjSet, a hash-only 'P' item after that, or a 'P' item with value
		/// "null".
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "69430A5895CC6044", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Ingredients != null)
			{
				fs.Write(new FSItem('O') { Name = "Ingredients", FieldID = "33430A58A30A7DC7", ListType = "List", FieldType = "Class", ClassID = "0DC279D3E074F157", Hash = ((uint)Ingredients.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Ingredients.Count.ToString() });
				for (int i1 = 0; i1 < Ingredients.Count; i1++)
				{
					if (Ingredients[i1] != null)
					{
						if (Ingredients[i1].clIngredientPropertyType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Ingredients["+i1.ToString()+"]", StaticID = Ingredients[i1].clIngredientPropertyType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Ingredients[i1].GetHashCode()))
							{
								// Added before the nested Save, so a reference back to this
								// element from within its body becomes a hash-only item.
								fs.ObjSet.Add(Ingredients[i1].GetHashCode());
								Ingredients[i1].Save(fs, "Ingredients["+i1.ToString()+"]", "", ((uint)Ingredients[i1].GetHashCode()).ToString(), "");
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Ingredients["+i1.ToString()+"]", Hash = ((uint)Ingredients[i1].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Ingredients["+i1.ToString()+"]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "Ingredients", FieldID = "33430A58A30A7DC7" });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// A missing file leaves the object unchanged; otherwise the whole file is read into memory
		/// before parsing.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg))
				{
					Load(sr);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Consumes items until the first 'E' at this level, which for Save's output is this
		/// object's end item; the Ingredients case consumes its own end item. Items with other
		/// FieldIDs, such as the root start item, fall through the switch and are ignored.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "33430A58A30A7DC7":
					{
						// A header whose list, field or class type differs skips straight to the
						// section's end item below and leaves Ingredients as it was.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "0DC279D3E074F157")
						{
							item = sr.Read(); int countIngredients = 0;
							// Pre-sized with nulls so slots can be filled by index; a Count that
							// does not parse gives 0 and an empty list.
							int.TryParse(item.Value, out countIngredients); Ingredients = new List<clIngredientPropertyType>(new clIngredientPropertyType[countIngredients]);
							for (int i1 = 0; i1 < countIngredients; i1++)
							{
								item = sr.Read();
								// An early end item means fewer entries than Count, and the
								// remaining slots stay null.
								if (item.Mode == 'E' && item.FieldID == "33430A58A30A7DC7") break;
								long staticID = 0;
								uint hash = 0;
								clIngredientPropertyType obj1 = null;
								// A slot is resolved by static ID from ClassCreator.StaticObjects,
								// then by an object already loaded under the same hash, then as a
								// new element loaded from the following items. A 'P' item that
								// matches neither, such as the "null" value item, leaves the slot
								// null.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj1 = (clIngredientPropertyType)ClassCreator.StaticObjects[staticID];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) obj1 = (clIngredientPropertyType)sr.Objects[hash];
									else
									{
										if (item.Mode != 'P')
										{
											obj1 = new clIngredientPropertyType();
											// Registered before obj1.Load, so later hash-only
											// items resolve to this instance.
											if (hash != 0) sr.Objects[hash] = obj1;
											obj1.Load(sr);
										}
									}
								}
								Ingredients[i1] = obj1;
							}
						}
						// Unless the loop already stopped on the section's end item, reads forward
						// to it so the outer loop resumes after the Ingredients section.
						if (!(item.Mode == 'E' && item.FieldID == "33430A58A30A7DC7")) do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "33430A58A30A7DC7") && !sr.EndFile);
					} break;
				}
			}
		}
		#endregion Save&Load Text file

		#region Save&Load Mod Text file
		/// <summary>
		/// Parses mod text, finds the top-level clIngredientList object and applies it only when it
		/// has fields. The parsed tree is freed in finally whether or not applying throws, and
		/// exceptions still reach the caller.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
			if (sr.RootObject != null)
			{
				var clIngredientList_Data = sr.RootObject.ReadObject("clIngredientList");
				try
				{
					if (clIngredientList_Data != null && clIngredientList_Data.Fields != null && clIngredientList_Data.Fields.Count > 0)
					{
						LoadMod(clIngredientList_Data);
					}
				}
				catch (Exception exp)
				{
					throw exp;
				}
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
		}

		/// <summary>
		/// Patches elements matched by static ID; entries under Ingredients without a nonzero
		/// StaticObjectID are ignored. A matching element is updated in place. Otherwise a new
		/// element is built from the entry, appended, and stored under that ID in
		/// ClassCreator.StaticObjects and AllStaticObjects, replacing any object already there.
		/// Ingredients must be non-null because the search iterates it.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem IngredientsData = null;
			IngredientsData = sr.ReadObject("Ingredients");
			if (IngredientsData != null)
			{
				foreach (var IngredientsValue in IngredientsData.Fields)
				{
					long IngredientsStaticID = 0;
					if (IngredientsValue.Value.Exists("StaticObjectID")) IngredientsStaticID = IngredientsValue.Value.ReadInt64("StaticObjectID");
					if (IngredientsStaticID != 0)
					{
						clIngredientPropertyType IngredientsObj = null;
						// Linear search; if several elements share the ID, the first one wins.
						foreach(var IngredientsSubValue in Ingredients)
						{
							if (IngredientsSubValue != null && IngredientsSubValue.Static_ObjectID == IngredientsStaticID) 
							{
								IngredientsObj = IngredientsSubValue;
								break;
							}
						}
						if (IngredientsObj != null)
						{
							IngredientsObj.LoadMod(IngredientsValue.Value);
						}
						else
						{
							if (sr.Exists("Ingredients"))
							{
								IngredientsObj = new clIngredientPropertyType();
								IngredientsObj.LoadMod(IngredientsValue.Value);
								Ingredients.Add(IngredientsObj);
								if (IngredientsValue.Value.Exists("StaticObjectID")) 
								{
									IngredientsObj.clIngredientPropertyType_ObjectID = IngredientsValue.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[IngredientsObj.clIngredientPropertyType_ObjectID] = IngredientsObj;
									ClassCreator.AllStaticObjects[IngredientsObj.clIngredientPropertyType_ObjectID] = IngredientsObj;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but dispatches to InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
			if (sr.RootObject != null)
			{
				var clIngredientList_Data = sr.RootObject.ReadObject("clIngredientList");
				try
				{
					if (clIngredientList_Data != null && clIngredientList_Data.Fields != null && clIngredientList_Data.Fields.Count > 0)
					{
						InitMod(clIngredientList_Data);
					}
				}
				catch (Exception exp)
				{
					throw exp;
				}
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
		}

		/// <summary>
		/// Like LoadMod, but only updates elements already in the list. Entries whose static ID
		/// matches nothing are skipped, and no element is added or registered.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem IngredientsData = null;
			IngredientsData = sr.ReadObject("Ingredients");
			if (IngredientsData != null)
			{
				foreach (var IngredientsValue in IngredientsData.Fields)
				{
					long IngredientsStaticID = 0;
					if (IngredientsValue.Value.Exists("StaticObjectID")) IngredientsStaticID = IngredientsValue.Value.ReadInt64("StaticObjectID");
					if (IngredientsStaticID != 0)
					{
						clIngredientPropertyType IngredientsObj = null;
						foreach(var IngredientsSubValue in Ingredients)
						{
							if (IngredientsSubValue != null && IngredientsSubValue.Static_ObjectID == IngredientsStaticID) 
							{
								IngredientsObj = IngredientsSubValue;
								break;
							}
						}
						if (IngredientsObj != null)
						{
							IngredientsObj.InitMod(IngredientsValue.Value);
						}
					}
				}
			}
		}
		#endregion Save&Load Mod Text file

		#region Save&Load Text Code file
		/// <summary>
		/// An empty tag_name falls back to "clIngredientList"; returns the text of a fresh writer.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clIngredientList";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the tag object, a fixed ClassID that the static Deserialize checks, and an
		/// Ingredients object with Count and per-index fields. A static element gets an
		/// "Ingredients[i].ObjectID" field. Any other element gets an "Ingredients[i].Hash" field,
		/// plus a nested "Ingredients[i]" object the first time its hash is missing from sw.ObjSet.
		/// Null slots write nothing and stay null when read back into the pre-sized list.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clIngredientList";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 7584917573008646212);
			if (Ingredients != null)
			{
				sw.WriteObject("Ingredients");
				sw.WriteField("Count", Ingredients.Count);
				for (int i1 = 0; i1 < Ingredients.Count; i1++)
				{
					if (Ingredients[i1] != null)
					{
						if (Ingredients[i1].clIngredientPropertyType_ObjectID != 0)
						{
							sw.WriteField("Ingredients["+i1.ToString()+"].ObjectID", Ingredients[i1].clIngredientPropertyType_ObjectID);
						}
						else
						{
							sw.WriteField("Ingredients["+i1.ToString()+"].Hash", Ingredients[i1].GetHashCode());
							if (!sw.ObjSet.Contains(Ingredients[i1].GetHashCode()))
							{
								Ingredients[i1].Serialize(sw, "Ingredients["+i1.ToString()+"]");
								sw.ObjSet.Add(Ingredients[i1].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Ingredients");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root object or the tag object has no fields. A ClassID
		/// other than the one Serialize writes returns a new object with its initial empty list.
		/// isStatic is passed down so static IDs get registered.
		/// </summary>
		public static clIngredientList Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clIngredientList";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var clIngredientList_Data = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (clIngredientList_Data != null && clIngredientList_Data.Fields != null && clIngredientList_Data.Fields.Count > 0)
						{
							var obj = new clIngredientList();
							long classID = clIngredientList_Data.ReadInt64("ClassID");
							if (classID == 7584917573008646212) obj.Deserialize(clIngredientList_Data, isStatic);
							return obj;
						}
					}
					catch (Exception exp)
					{
						throw exp;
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
		/// Starts from a new empty list, so a null sr yields an empty list rather than keeping old
		/// contents.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Ingredients = new List<clIngredientPropertyType>();
			if (sr != null)
			{
				long id1 = 0; int hashRes1 = 0;
				ReadItem IngredientsData = null;
				// With isStatic, adopts the stored ID and registers this instance in
				// ClassCreator.AllStaticObjects only if no object holds that ID yet, so the first
				// registration wins.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clIngredientList_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clIngredientList_ObjectID != 0 && (!ClassCreator.AllStaticObjects.ContainsKey(clIngredientList_ObjectID)))
						ClassCreator.AllStaticObjects[clIngredientList_ObjectID] = this;
				}
				IngredientsData = sr.ReadObject("Ingredients");
				if (IngredientsData != null)
				{
					int countIngredients = IngredientsData.ReadInt32("Count");
					// Slots are filled by index. A slot with no entry, or with an unknown static
					// ID, stays null.
					Ingredients = new List<clIngredientPropertyType>(new clIngredientPropertyType[countIngredients]);
					for (int i1 = 0; i1 < countIngredients; i1++)
					{
						if (IngredientsData.Exists("Ingredients["+i1.ToString()+"].ObjectID"))
						{
							id1 = IngredientsData.ReadInt64("Ingredients["+i1.ToString()+"].ObjectID");
							if (id1 != 0 && ClassCreator.StaticObjects.ContainsKey(id1)) Ingredients[i1] = (clIngredientPropertyType)ClassCreator.StaticObjects[id1];
						}
						else
						if (IngredientsData.Exists("Ingredients["+i1.ToString()+"]") || 
							IngredientsData.Exists("Ingredients["+i1.ToString()+"].Hash"))
						{
							hashRes1 = IngredientsData.ReadInt32("Ingredients["+i1.ToString()+"].Hash");
							// A hash seen earlier on this reader reuses that instance, because
							// only the first occurrence carries the nested object. For example, an
							// element written at slots 0 and 2 has its body under Ingredients[0],
							// and slot 2 resolves to the same instance through the hash stored
							// after slot 0 was read.
							if (hashRes1 != 0 && IngredientsData.StringReader.Exists(hashRes1)) { Ingredients[i1] = (clIngredientPropertyType)IngredientsData.StringReader.Objects[hashRes1]; }
							else
							{
								Ingredients[i1] = new clIngredientPropertyType();
								ReadItem subItem1 = IngredientsData.ReadObject("Ingredients["+i1.ToString()+"]");
								Ingredients[i1].Deserialize(subItem1, isStatic);
								if (hashRes1 != 0) IngredientsData.StringReader.Objects[hashRes1] = Ingredients[i1];
							}
						}
					}
				}
			}
		}

		#endregion Save&Load Text Code file
	}
}
