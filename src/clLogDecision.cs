/*
 * Holds one logged decision: a list of chosen options, an index Choice into that list, a
 * referenced clDecision and a list of integers, and ToString returns the chosen option's log text.
 * The same fields pass through four formats: positional binary, tagged binary with per-field keys
 * and end positions, a FileStringSaver item stream keyed by field IDs, and a GStringWriter text
 * tree. LoadMod and InitMod merge mod data into an existing object. In each format a nested object
 * with a nonzero static ID is stored as a reference into ClassCreator's registries, and any other
 * nested object is written in full once per writer and referred to by identity after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
	/// <summary>
	/// Nested objects that carry a static ID are shared instances taken from ClassCreator's
	/// registries, so serializers and the copy constructor pass them by reference instead of
	/// copying them.
	/// </summary>
	public class clLogDecision : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Hook raised by the parameterless constructor, which means it also fires for every object
		/// built by DeserializeObject and DeserializeObjectVersionSafe. The copy constructor does
		/// not raise it.
		/// </summary>
		public static Action<clLogDecision> OnObjectCreated;
		/// <summary>
		/// Static identity of this instance. Zero means the instance is not static. A nonzero value
		/// is set only by Deserialize when isStatic is true, and Static_ObjectID reports it to
		/// parent objects so that they store a reference instead of a copy.
		/// </summary>
		public long clLogDecision_ObjectID;
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Each field is
		/// registered under two keys, and DeserializeFieldVersionSafe looks up the first key read
		/// from the stream and then falls back to the second.
		/// </summary>
		private static Dictionary<string, DReadclLogDecisionField> ReadField;

		private delegate void DReadclLogDecisionField(GBufferReader br, clLogDecision obj);

		/// <summary>
		/// ToString indexes this list with Choice, so Choice is expected to be a valid position in
		/// it.
		/// </summary>
		public List<clChosenOption> Options = new List<clChosenOption>();
		public clDecision Decision = null;
		/// <summary>
		/// Plain integers, so every format copies them by value and never shares them.
		/// </summary>
		public List<int> EvenChoices = new List<int>();
		public Int32 Choice = 0;

		/// <summary>
		/// Requires Options to hold a non-null element at index Choice. For example, Choice 2 needs
		/// at least three options, so an empty list or a negative Choice throws.
		/// </summary>
		public override string ToString()
		{
			return Options[Choice].Option.LogText.ToString();
		}

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Parent objects check this for nonzero when they serialize, and write only the ID instead
		/// of the object body.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return clLogDecision_ObjectID; }
		}

		/// <summary>
		/// Each lambda reads only the payload that SerializeBinVersionSafe writes for its field.
		/// DeserializeFieldVersionSafe has already consumed the two keys and the end position in
		/// front of it.
		/// </summary>
		static clLogDecision()
		{
			ReadField = new Dictionary<string, DReadclLogDecisionField>();
			// The chained assignment stores the same lambda under both keys, so a stream written
			// with either key form finds this reader.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			// List encoding: a count of -1 means a null list. For each element, -1 is a null
			// entry, -2 is followed by an Int64 static ID, and any other value is an object ID. A
			// known object ID reuses the instance already read; an unknown one is followed by a
			// class name and the object body.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) =>
			{
				Int32 objId = 0;
				Int32 ln = br.ReadInt32();
				if (ln == -1)
					obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for (int i = 0; i < ln; i++)
					{
						objId = br.ReadInt32();
						if (objId == -1)
							obj.AbItems.Add(null);
						else if (objId == -2)
						{
							Int64 stID = br.ReadInt64();
							// A static ID of 0, or one missing from the registry, adds a null
							// entry, so the list still keeps its length and positions.
							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[stID]);
							else
								obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(objId))
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(objId));
						else
						{
							// The class name read from the stream decides which type is created.
							// The as-cast yields null if the name produces anything other than a
							// clAbilityItem.
							clAbilityItem objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (objAbItems != null)
							{
								// The object is registered before its body is read, so a reference
								// inside the body back to the same ID resolves to this instance
								// instead of creating a second one.
								br.AddToReadObject(objId, objAbItems);
								objAbItems.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(objAbItems);
						}
					}
				}
			};
			// Same encoding as AbItems, applied to clChosenOption elements.
			ReadField[Utils.GetHash("Options", "List<clChosenOption>")] = ReadField[Utils.GetHash(8070061264682479411L, 3386423654593744144L)] = (br, obj) =>
			{
				Int32 objId = 0;
				Int32 ln = br.ReadInt32();
				if (ln == -1)
					obj.Options = null;
				else
				{
					obj.Options = new List<clChosenOption>();
					for (int i = 0; i < ln; i++)
					{
						objId = br.ReadInt32();
						if (objId == -1)
							obj.Options.Add(null);
						else if (objId == -2)
						{
							Int64 stID = br.ReadInt64();
							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
								obj.Options.Add((clChosenOption)ClassCreator.StaticObjects[stID]);
							else
								obj.Options.Add(null);
						}
						else if (br.ContainReadObject(objId))
							obj.Options.Add((clChosenOption)br.GetReadObject(objId));
						else
						{
							clChosenOption objOptions = ClassCreator.Create(br.ReadString()) as clChosenOption;
							if (objOptions != null)
							{
								br.AddToReadObject(objId, objOptions);
								objOptions.DeserializeBinVersionSafe(br);
							}
							obj.Options.Add(objOptions);
						}
					}
				}
			};
			// A single reference uses the list element encoding without a count: -1 null, -2 plus
			// a static ID, a known ID, or an unknown ID followed by a class name and body.
			ReadField[Utils.GetHash("Decision", "clDecision")] = ReadField[Utils.GetHash(6628909550236463551L, 8934401355461045505L)] = (br, obj) =>
			{
				Int32 objId = br.ReadInt32();
				if (objId == -1)
					obj.Decision = null;
				else if (objId == -2)
				{
					Int64 stID = br.ReadInt64();
					if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
						obj.Decision = (clDecision)ClassCreator.StaticObjects[stID];
					else
						obj.Decision = null;
				}
				else if (br.ContainReadObject(objId))
					obj.Decision = (clDecision)br.GetReadObject(objId);
				else
				{
					obj.Decision = ClassCreator.Create(br.ReadString()) as clDecision;
					if (obj.Decision != null)
					{
						// Registered before its body is deserialized, for the same reason as the
						// list elements.
						br.AddToReadObject(objId, obj.Decision);
						obj.Decision.DeserializeBinVersionSafe(br);
					}
				}
			};
			// A count followed by raw Int32 values, with -1 meaning a null list. For example, 3,
			// 4, 0, 7 reads as [4, 0, 7].
			ReadField[Utils.GetHash("EvenChoices", "List<int>")] = ReadField[Utils.GetHash(287841390208611395L, 1L)] = (br, obj) =>
			{
				Int32 ln = br.ReadInt32();
				if (ln == -1)
					obj.EvenChoices = null;
				else
				{
					obj.EvenChoices = new List<int>();
					for (int i = 0; i < ln; i++)
					{
						obj.EvenChoices.Add(br.ReadInt32());
					}
				}
			};
			// Choice is a raw Int32 with no marker.
			ReadField[Utils.GetHash("Choice", "int")] = ReadField[Utils.GetHash(1456411848273768586L, 1L)] = (br, obj) =>
			{
				obj.Choice = br.ReadInt32();
			};
		}

		/// <summary>
		/// Field initializers have already run at this point, so Options and EvenChoices start as
		/// empty lists, Decision starts as null and Choice starts as 0.
		/// </summary>
		public clLogDecision()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Forwards false whatever goInDeep holds, while GetAbilityFieldList below forwards the
		/// caller's value.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~clLogDecision()
		{
		}

		// Copy from other object
		public void CopyFrom(clLogDecision obj)
		{
			if (obj == null)
				return;
			ID = obj.ID;
			AbItems = obj.AbItems;
			Options = obj.Options;
			Decision = obj.Decision;
			EvenChoices = obj.EvenChoices;
			Choice = obj.Choice;
		}

		// Copy constructor
		public clLogDecision(clLogDecision obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
					if (obj.AbItems[i] != null)
					{
						// Elements whose static ID is a key in ClassCreator.StaticObjects are
						// shared. All other elements are cloned through their own copy
						// constructors, and null entries stay at the same positions.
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
			else
				AbItems = null;
			if (obj.Options != null)
			{
				Options = new List<clChosenOption>();
				for (int i = 0; i < obj.Options.Count; i++)
					if (obj.Options[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Options[i].Static_ObjectID))
						{
							Options.Add(obj.Options[i]);
						}
						else
						{
							Options.Add(new clChosenOption(obj.Options[i]));
						}
					}
					else
						Options.Add(null);
			}
			else
				Options = null;
			// Decision follows the same rule: a registered static decision is shared, and any
			// other decision is deep-copied.
			if (obj.Decision != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Decision.Static_ObjectID))
				{
					Decision = obj.Decision;
				}
				else
				{
					Decision = new clDecision(obj.Decision);
				}
			}
			else
				Decision = null;
			// The integers are copied one by one, so the new list is independent of the source
			// list.
			if (obj.EvenChoices != null)
			{
				EvenChoices = new List<int>();
				for (int i = 0; i < obj.EvenChoices.Count; i++)
				{
					EvenChoices.Add(obj.EvenChoices[i]);
				}
			}
			else
				EvenChoices = null;
			Choice = obj.Choice;
		}

		/// <summary>
		/// Lists are emptied in place, not replaced. Any object that shares them through CopyFrom
		/// is emptied too. Decision is cleared rather than detached, so every holder of that same
		/// clDecision sees it cleared.
		/// </summary>
		public override void Clear()
		{
			if (Options != null)
			{
				Options.Clear();
			}
			if (Decision != null)
			{
				Decision.Clear();
			}
			if (EvenChoices != null)
			{
				EvenChoices.Clear();
			}
			Choice = 0;
			base.Clear();
		}

		/// <summary>
		/// Delegates to the copy constructor, so the clone gets a new ID and shares only registered
		/// static elements.
		/// </summary>
		public clLogDecision Clone()
		{
			return new clLogDecision(this);
		}

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Same bytes as SerializeToBinFile, passed through Utils.CompressData. Read them back with
		/// DeserializeFromBinFileZip.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			// The buffer starts with the class name tag, which the byte[] deserializers skip
			// before they read fields.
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
		/// Writes the class name and then ID, AbItems, Options, Decision, EvenChoices and Choice in
		/// that fixed order. DeserializeBin(GBufferReader) reads them back by position alone, so
		/// any change to this order has to be repeated there.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clLogDecision");

			bw.Write(ID);
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write(-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						// HashID identifies an object within one writer. If the same option sits
						// at index 0 and index 2, index 0 writes the ID and the body and index 2
						// writes only the ID. The reader resolves both to one instance.
						Int32 objId = AbItems[i].HashID;
						bw.Write(objId);
						if (!bw.ContainSavedObject(objId))
						{
							// The object is marked as saved before recursing, so a cycle back to
							// it writes only its ID and the recursion ends.
							bw.AddToSaveObject(objId);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Options == null)
				bw.Write(-1);
			else
			{
				bw.Write(Options.Count);
				for (int i = 0; i < Options.Count; i++)
				{
					if (Options[i] == null)
						bw.Write(-1);
					else if (Options[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Options[i].Static_ObjectID);
					}
					else
					{
						Int32 objId = Options[i].HashID;
						bw.Write(objId);
						if (!bw.ContainSavedObject(objId))
						{
							bw.AddToSaveObject(objId);
							Options[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Decision == null)
				bw.Write(-1);
			else if (Decision.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Decision.Static_ObjectID);
			}
			else
			{
				Int32 objId = Decision.HashID;
				bw.Write(objId);
				if (!bw.ContainSavedObject(objId))
				{
					bw.AddToSaveObject(objId);
					Decision.SerializeBin(bw);
				}
			}
			if (EvenChoices == null)
				bw.Write(-1);
			else
			{
				bw.Write(EvenChoices.Count);
				for (int i = 0; i < EvenChoices.Count; i++)
				{
					bw.Write(EvenChoices[i]);
				}
			}
			// Choice is the last value, so the reader has to consume every earlier field before it
			// reads this one.
			bw.Write(Choice);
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
		/// Layout: the class name, the field count 6, then one block for each of ID, AbItems,
		/// Options, Decision, EvenChoices and Choice. Each block holds two key strings, a position
		/// slot and the payload. The count has to equal the number of blocks written, because the
		/// reader loops exactly that many times.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clLogDecision");
			bw.Write(6);

			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// The current position is written as a placeholder. After the payload, the writer
			// seeks back, overwrites the slot with the end position ms2 and returns to ms2, so the
			// next block is appended. Readers use that end position to skip fields they don't
			// know.
			var ms1 = bw.Position;
			bw.Write(ms1);
			bw.Write(ID);
			var ms2 = bw.Position;
			bw.Position = ms1;
			bw.Write(ms2);
			bw.Position = ms2;

			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			ms1 = bw.Position;
			bw.Write(ms1);
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write(-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						Int32 objId = AbItems[i].HashID;
						bw.Write(objId);
						if (!bw.ContainSavedObject(objId))
						{
							bw.AddToSaveObject(objId);
							// Nested objects use their own version-safe format, which begins with
							// their class name and field count.
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			ms2 = bw.Position;
			bw.Position = ms1;
			bw.Write(ms2);
			bw.Position = ms2;

			bw.Write(Utils.GetHash(8070061264682479411L, 3386423654593744144L));
			bw.Write(Utils.GetHash("Options", "List<clChosenOption>"));
			ms1 = bw.Position;
			bw.Write(ms1);
			if (Options == null)
				bw.Write(-1);
			else
			{
				bw.Write(Options.Count);
				for (int i = 0; i < Options.Count; i++)
				{
					if (Options[i] == null)
						bw.Write(-1);
					else if (Options[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Options[i].Static_ObjectID);
					}
					else
					{
						Int32 objId = Options[i].HashID;
						bw.Write(objId);
						if (!bw.ContainSavedObject(objId))
						{
							bw.AddToSaveObject(objId);
							Options[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			ms2 = bw.Position;
			bw.Position = ms1;
			bw.Write(ms2);
			bw.Position = ms2;

			bw.Write(Utils.GetHash(6628909550236463551L, 8934401355461045505L));
			bw.Write(Utils.GetHash("Decision", "clDecision"));
			ms1 = bw.Position;
			bw.Write(ms1);
			if (Decision == null)
				bw.Write(-1);
			else if (Decision.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Decision.Static_ObjectID);
			}
			else
			{
				Int32 objId = Decision.HashID;
				bw.Write(objId);
				if (!bw.ContainSavedObject(objId))
				{
					bw.AddToSaveObject(objId);
					Decision.SerializeBinVersionSafe(bw);
				}
			}
			ms2 = bw.Position;
			bw.Position = ms1;
			bw.Write(ms2);
			bw.Position = ms2;

			bw.Write(Utils.GetHash(287841390208611395L, 1L));
			bw.Write(Utils.GetHash("EvenChoices", "List<int>"));
			ms1 = bw.Position;
			bw.Write(ms1);
			if (EvenChoices == null)
				bw.Write(-1);
			else
			{
				bw.Write(EvenChoices.Count);
				for (int i = 0; i < EvenChoices.Count; i++)
				{
					bw.Write(EvenChoices[i]);
				}
			}
			ms2 = bw.Position;
			bw.Position = ms1;
			bw.Write(ms2);
			bw.Position = ms2;

			bw.Write(Utils.GetHash(1456411848273768586L, 1L));
			bw.Write(Utils.GetHash("Choice", "int"));
			ms1 = bw.Position;
			bw.Write(ms1);
			bw.Write(Choice);
			ms2 = bw.Position;
			bw.Position = ms1;
			bw.Write(ms2);
			bw.Position = ms2;
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				// A missing file is ignored and the object keeps its current values.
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
				// Skips the class name tag without checking it against this class.
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			byte[] buffer = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buffer, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Expects the class name to be consumed already. Values are read in exactly the order
		/// SerializeBin writes them, so one wrong read shifts every later field.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			Int32 objId = 0;
			Int32 ln = 0;

			ID = br.ReadInt64();
			ln = br.ReadInt32();
			if (ln == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < ln; i++)
				{
					objId = br.ReadInt32();
					if (objId == -1)
						AbItems.Add(null);
					else if (objId == -2)
					{
						Int64 stID = br.ReadInt64();
						if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[stID]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(objId))
						AbItems.Add((clAbilityItem)br.GetReadObject(objId));
					else
					{
						clAbilityItem objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (objAbItems != null)
						{
							br.AddToReadObject(objId, objAbItems);
							// Nested objects here are read with the positional format, matching
							// SerializeBin, which writes them with SerializeBin.
							objAbItems.DeserializeBin(br);
						}
						AbItems.Add(objAbItems);
					}
				}
			}
			ln = br.ReadInt32();
			if (ln == -1)
				Options = null;
			else
			{
				Options = new List<clChosenOption>();
				for (int i = 0; i < ln; i++)
				{
					objId = br.ReadInt32();
					if (objId == -1)
						Options.Add(null);
					else if (objId == -2)
					{
						Int64 stID = br.ReadInt64();
						if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							Options.Add((clChosenOption)ClassCreator.StaticObjects[stID]);
						else
							Options.Add(null);
					}
					else if (br.ContainReadObject(objId))
						Options.Add((clChosenOption)br.GetReadObject(objId));
					else
					{
						clChosenOption objOptions = ClassCreator.Create(br.ReadString()) as clChosenOption;
						if (objOptions != null)
						{
							br.AddToReadObject(objId, objOptions);
							objOptions.DeserializeBin(br);
						}
						Options.Add(objOptions);
					}
				}
			}
			objId = br.ReadInt32();
			if (objId == -1)
				Decision = null;
			else if (objId == -2)
			{
				Int64 stID = br.ReadInt64();
				if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
					Decision = (clDecision)ClassCreator.StaticObjects[stID];
				else
					Decision = null;
			}
			else if (br.ContainReadObject(objId))
				Decision = (clDecision)br.GetReadObject(objId);
			else
			{
				Decision = ClassCreator.Create(br.ReadString()) as clDecision;
				if (Decision != null)
				{
					br.AddToReadObject(objId, Decision);
					Decision.DeserializeBin(br);
				}
			}
			ln = br.ReadInt32();
			if (ln == -1)
				EvenChoices = null;
			else
			{
				EvenChoices = new List<int>();
				for (int i = 0; i < ln; i++)
				{
					EvenChoices.Add(br.ReadInt32());
				}
			}
			Choice = br.ReadInt32();
		}

		public static clLogDecision DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// The new object is created with the parameterless constructor, so OnObjectCreated fires
		/// before any field is read.
		/// </summary>
		public static clLogDecision DeserializeObject(GBufferReader br)
		{
			clLogDecision result = new clLogDecision();
			result.DeserializeBin(br);
			return result;
		}

		/// <summary>
		/// Reads a field count and then that many field blocks; the class name has already been
		/// consumed by the caller. An exception stops the loop, is logged through Error.AddError
		/// and makes the method return false. Fields read before the failure keep their new values,
		/// and later fields keep their old ones.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				Int32 cnt = br.ReadInt32();
				for (int i = 0; i < cnt; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads the first key, the second key and the end position. The lambda found for a key
		/// consumes exactly the payload. If neither key is registered, the position jumps to the
		/// stored end, so a field written by another layout is skipped and the next block starts in
		/// alignment. The second key is also the text placed in the log messages.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string mHash = br.ReadString();
			string mName = br.ReadString();
			Int32 mPos = br.ReadInt32();
			if (ReadField.ContainsKey(mHash))
				ReadField[mHash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clLogDecision." + mName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(mName))
					ReadField[mName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clLogDecision." + mName + " not found. Goto next field.", "");
					br.Position = mPos;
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
		/// The bool result is dropped here, so a failed read is visible only through the Error log.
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
			byte[] buffer = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buffer, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clLogDecision DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns the object even when reading failed part way, with the fields read so far filled
		/// in.
		/// </summary>
		public static clLogDecision DeserializeObjectVersionSafe(GBufferReader br)
		{
			clLogDecision result = new clLogDecision();
			result.DeserializeBinVersionSafe(br);
			return result;
		}

		/// <summary>
		/// Counts the items Save will write so that a progress bar's maximum matches the work. With
		/// AbItems, Decision and EvenChoices null, a nonzero ID, Choice 0 and two static options,
		/// the count is 1 opener + 1 ID + (2 + 2 + 1) for Options + 1 closer = 8, which equals the
		/// items Save emits.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0)
				pc.IncMax(1);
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
							// Deduplicates with the same GetHashCode key that Save uses, so an
							// object repeated in the graph is counted in full once and as one item
							// after that.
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
			if (Options != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Options.Count; i++)
				{
					if (Options[i] != null)
					{
						if (Options[i].clChosenOption_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Options[i].GetHashCode()))
							{
								pc.ObjSet.Add(Options[i].GetHashCode());
								Options[i].CalcMaxSize(pc);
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
			if (Decision != null)
			{
				if (Decision.clDecision_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Decision.GetHashCode()))
					{
						pc.ObjSet.Add(Decision.GetHashCode());
						Decision.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			// Opener, Count, one item for each value and the closing item. An empty list still
			// adds 3.
			if (EvenChoices != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < EvenChoices.Count; i++)
				{
					pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Choice != 0)
				pc.IncMax(1);
			pc.MaxValue++;
		}

		//------------------------------------- StringSaver ---------------------------------------

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// CalcMaxSize runs only when a progress object is given. The whole stream is built in
			// memory and then written to the file in one call.
			if (prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clLogDecision", "6FFE9DB02C09E802", ((uint)GetHashCode()).ToString(), "");
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// Unlike Save, this streams the items straight to fileName through the FileStringSaver
			// constructed with it.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clLogDecision", "6FFE9DB02C09E802", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Emits an item stream: 'O' opens an object or list, 'P' is a property or reference, and
		/// 'E' closes. Nested list elements pass an empty objID, so their opener carries only the
		/// name and hash. ID and Choice are skipped when they are 0, and Load then leaves those
		/// fields at whatever value the target already holds.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "6FFE9DB02C09E802",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});
			else
				fs.Write(new FSItem('O')
				{
					Name = objName,
					KeyValue = key,
					Hash = objHash
				});
			if (ID != 0)
				fs.Write(new FSItem('P')
				{
					Name = "ID",
					FieldType = "Long",
					FieldID = "31826FA7165422C5",
					Value = ID.ToString()
				});
			if (AbItems != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072",
					ListType = "List",
					FieldType = "Class",
					ClassID = "3B59FE6DC544EA69",
					Hash = ((uint)AbItems.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = "" + AbItems.Count
				});
				for (int i = 0; i < AbItems.Count; i++)
					if (AbItems[i] != null)
					{
						// A static element becomes a single 'P' item holding its StaticID, which
						// Load resolves from ClassCreator.StaticObjects.
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "AbItems[" + i + "]",
								StaticID = "" + AbItems[i].clAbilityItem_ObjectID
							});
						}
						else
						{
							// The first occurrence writes the full object. Later ones write only
							// its hash so the loader can look it up in sr.Objects.
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P')
								{
									Name = "AbItems[" + i + "]",
									Hash = ((uint)AbItems[i].GetHashCode()).ToString()
								});
						}
					}
					else
						fs.Write(new FSItem('P')
						{
							Name = "AbItems[" + i + "]",
							Value = "null"
						});
				fs.Write(new FSItem('E')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072"
				});
			}
			if (Options != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "Options",
					FieldID = "6FFE9DF69509EF33",
					ListType = "List",
					FieldType = "Class",
					ClassID = "2EFEFE5F2F0A4D10",
					Hash = ((uint)Options.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = "" + Options.Count
				});
				// Elements follow the same static, first-occurrence and repeated-hash rules as
				// AbItems.
				for (int i = 0; i < Options.Count; i++)
					if (Options[i] != null)
					{
						if (Options[i].clChosenOption_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "Options[" + i + "]",
								StaticID = "" + Options[i].clChosenOption_ObjectID
							});
						}
						else
						{
							if (!fs.ObjSet.Contains(Options[i].GetHashCode()))
							{
								fs.ObjSet.Add(Options[i].GetHashCode());
								Options[i].Save(fs, "Options[" + i + "]", "", ((uint)Options[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P')
								{
									Name = "Options[" + i + "]",
									Hash = ((uint)Options[i].GetHashCode()).ToString()
								});
						}
					}
					else
						fs.Write(new FSItem('P')
						{
							Name = "Options[" + i + "]",
							Value = "null"
						});
				fs.Write(new FSItem('E')
				{
					Name = "Options",
					FieldID = "6FFE9DF69509EF33"
				});
			}
			if (Decision != null)
			{
				if (Decision.clDecision_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "Decision",
						ClassID = "7BFD5EB241062D01",
						FieldType = "Class",
						FieldID = "5BFE9E1D4E09F1BF",
						StaticID = "" + Decision.clDecision_ObjectID
					});
				}
				else
				{
					// On first sight the whole decision is saved under this FieldID. On later
					// sights a 'P' item is written that carries the same ClassID and FieldType, so
					// Load's type check passes and it resolves the hash through sr.Objects.
					if (!fs.ObjSet.Contains(Decision.GetHashCode()))
					{
						fs.ObjSet.Add(Decision.GetHashCode());
						Decision.Save(fs, "Decision", "5BFE9E1D4E09F1BF", ((uint)Decision.GetHashCode()).ToString(), "");
					}
					else
						fs.Write(new FSItem('P')
						{
							Name = "Decision",
							Hash = ((uint)Decision.GetHashCode()).ToString(),
							ClassID = "7BFD5EB241062D01",
							FieldType = "Class",
							FieldID = "5BFE9E1D4E09F1BF"
						});
				}
			}
			// Written whenever the list exists, so an empty list still emits an opener, a Count of
			// 0 and a closer.
			if (EvenChoices != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "EvenChoices",
					FieldID = "03FE9E382709F443",
					ListType = "List",
					FieldType = "Int",
					Hash = ((uint)EvenChoices.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = "" + EvenChoices.Count
				});
				for (int i = 0; i < EvenChoices.Count; i++)
					fs.Write(new FSItem('P')
					{
						Name = "EvenChoices[" + i + "]",
						Value = "" + EvenChoices[i]
					});
				fs.Write(new FSItem('E')
				{
					Name = "EvenChoices",
					FieldID = "03FE9E382709F443"
				});
			}
			if (Choice != 0)
				fs.Write(new FSItem('P')
				{
					Name = "Choice",
					FieldType = "Int",
					FieldID = "143636DC0F07308A",
					Value = Choice.ToString()
				});
			// Closes this object. Load returns as soon as it reads an 'E' item at its own level.
			fs.Write(new FSItem('E')
			{
				Name = objName,
				FieldID = objID
			});
		}

		//--------------------------- Load from FileStringLoader --------------------------

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file is ignored. The buffer is read whole and parsed from memory.
			if (File.Exists(fileName))
			{
				byte[] buffer = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(buffer, prg))
					Load(sr);
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
					Load(sr);
			}
		}

		/// <summary>
		/// Reads items until an 'E' or the end of the input, dispatching on FieldID. A nested Load
		/// consumes items up to and including its own closing 'E', which leaves this loop at the
		/// next sibling item.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				if (fsi.Mode == 'E')
					return;
				switch (fsi.FieldID)
				{
					case "31826FA7165422C5":
						{
							// The value is applied only when the item's type matches. Otherwise
							// items are read and discarded up to the closing item that carries
							// this FieldID.
							if (fsi.FieldType == "Long")
							{
								if (!(fsi.Mode == 'E' && fsi.FieldID == "31826FA7165422C5"))
									ID = fsi.AsLong();
							}
							else
							{
								// Not load yet, read first between FSI_Prop
								if (fsi.Mode != 'E' || fsi.FieldID != "31826FA7165422C5")
								{
									do
									{
										fsi = sr.Read();
									} while ((fsi.Mode != 'E' || fsi.FieldID != "31826FA7165422C5") && !sr.EndFile);
								}
							}
							break;
						}
					case "1759FEC925AAF072":
						{
							// The item after the list opener is Count. A failed parse leaves cnt
							// at 0. The list is pre-sized with nulls, and each loop pass reads one
							// element item.
							if (fsi.ListType == "List" &&
								fsi.FieldType == "Class" &&
								fsi.ClassID == "3B59FE6DC544EA69")
							{
								int cnt = 0;
								fsi = sr.Read();
								int.TryParse(fsi.Value, out cnt);
								AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
								for (int i = 0; i < cnt; i++)
								{
									fsi = sr.Read();
									if (fsi.Mode == 'E' && fsi.FieldID == "1759FEC925AAF072")
										break;
									long stObjId = 0;
									uint hashObjId = 0;
									clAbilityItem obj = null;
									// An element is resolved in this order: a registered static
									// ID, then a hash already loaded in sr.Objects, then a new
									// object whose body follows.
									if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
										long.TryParse(fsi.StaticID, out stObjId);

									if (stObjId != 0 && ClassCreator.StaticObjects.ContainsKey(stObjId))
										obj = (clAbilityItem)ClassCreator.StaticObjects[stObjId];
									else
									{
										if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
											uint.TryParse(fsi.Hash, out hashObjId);
										if (hashObjId != 0 && sr.Exists(hashObjId))
											obj = (clAbilityItem)sr.Objects[hashObjId];
										else
										{
											// Only an opening item has a body to load. A 'P' item
											// that neither lookup resolved leaves the element
											// null.
											if (fsi.Mode != 'P')
											{
												obj = new clAbilityItem();
												// The new object is registered under its hash before
												// loading, so later hash-only references, including
												// ones inside its own body, resolve to it.
												if (hashObjId != 0)
													sr.Objects[hashObjId] = obj;
												obj.Load(sr);
											}
										}
									}
									AbItems[i] = obj;
								}
							}
							// Not load yet, read first between FSI_Prop
							if (fsi.Mode != 'E' || fsi.FieldID != "1759FEC925AAF072")
							{
								do
								{
									fsi = sr.Read();
								} while ((fsi.Mode != 'E' || fsi.FieldID != "1759FEC925AAF072") && !sr.EndFile);
							}
							break;
						}
					case "6FFE9DF69509EF33":
						{
							if (fsi.ListType == "List" &&
								fsi.FieldType == "Class" &&
								fsi.ClassID == "2EFEFE5F2F0A4D10")
							{
								int cnt = 0;
								fsi = sr.Read();
								int.TryParse(fsi.Value, out cnt);
								Options = new List<clChosenOption>(new clChosenOption[cnt]);
								for (int i = 0; i < cnt; i++)
								{
									fsi = sr.Read();
									if (fsi.Mode == 'E' && fsi.FieldID == "6FFE9DF69509EF33")
										break;
									long stObjId = 0;
									uint hashObjId = 0;
									clChosenOption obj = null;
									if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
										long.TryParse(fsi.StaticID, out stObjId);

									if (stObjId != 0 && ClassCreator.StaticObjects.ContainsKey(stObjId))
										obj = (clChosenOption)ClassCreator.StaticObjects[stObjId];
									else
									{
										if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
											uint.TryParse(fsi.Hash, out hashObjId);
										if (hashObjId != 0 && sr.Exists(hashObjId))
											obj = (clChosenOption)sr.Objects[hashObjId];
										else
										{
											if (fsi.Mode != 'P')
											{
												obj = new clChosenOption();
												if (hashObjId != 0)
													sr.Objects[hashObjId] = obj;
												obj.Load(sr);
											}
										}
									}
									Options[i] = obj;
								}
							}
							// Not load yet, read first between FSI_Prop
							if (fsi.Mode != 'E' || fsi.FieldID != "6FFE9DF69509EF33")
							{
								do
								{
									fsi = sr.Read();
								} while ((fsi.Mode != 'E' || fsi.FieldID != "6FFE9DF69509EF33") && !sr.EndFile);
							}
							break;
						}
					case "5BFE9E1D4E09F1BF":
						{
							if (fsi.FieldType == "Class" &&
								fsi.ClassID == "7BFD5EB241062D01")
							{
								// A nested Load consumes the decision's closing item itself, so no
								// skip loop follows this branch.
								if (!(fsi.Mode == 'E' && fsi.FieldID == "5BFE9E1D4E09F1BF"))
								{
									long stObjId = 0;
									uint hashObjId = 0;
									clDecision obj = null;
									if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
										long.TryParse(fsi.StaticID, out stObjId);

									if (stObjId != 0 && ClassCreator.StaticObjects.ContainsKey(stObjId))
										obj = (clDecision)ClassCreator.StaticObjects[stObjId];
									else
									{
										if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
											uint.TryParse(fsi.Hash, out hashObjId);
										if (hashObjId != 0 && sr.Exists(hashObjId))
											obj = (clDecision)sr.Objects[hashObjId];
										else
										{
											if (fsi.Mode != 'P')
											{
												obj = new clDecision();
												if (hashObjId != 0)
													sr.Objects[hashObjId] = obj;
												obj.Load(sr);
											}
										}
									}
									Decision = obj;
								}
							}
							else
							{
								// Not load yet, read first between FSI_Prop
								if (fsi.Mode != 'E' || fsi.FieldID != "5BFE9E1D4E09F1BF")
								{
									do
									{
										fsi = sr.Read();
									} while ((fsi.Mode != 'E' || fsi.FieldID != "5BFE9E1D4E09F1BF") && !sr.EndFile);
								}
							}
							break;
						}
					// Same sequence as the object lists (Count, values, closer), with each value
					// read through AsInt.
					case "03FE9E382709F443":
						{
							if (fsi.ListType == "List" &&
								fsi.FieldType == "Int")
							{
								int cnt = 0;
								fsi = sr.Read();
								int.TryParse(fsi.Value, out cnt);
								EvenChoices = new List<int>(new int[cnt]);
								for (int i = 0; i < cnt; i++)
								{
									fsi = sr.Read();
									if (fsi.Mode == 'E' && fsi.FieldID == "03FE9E382709F443")
										break;
									EvenChoices[i] = fsi.AsInt();
								}
							}
							// Not load yet, read first between FSI_Prop
							if (fsi.Mode != 'E' || fsi.FieldID != "03FE9E382709F443")
							{
								do
								{
									fsi = sr.Read();
								} while ((fsi.Mode != 'E' || fsi.FieldID != "03FE9E382709F443") && !sr.EndFile);
							}
							break;
						}
					case "143636DC0F07308A":
						{
							if (fsi.FieldType == "Int")
							{
								if (!(fsi.Mode == 'E' && fsi.FieldID == "143636DC0F07308A"))
									Choice = fsi.AsInt();
							}
							else
							{
								// Not load yet, read first between FSI_Prop
								if (fsi.Mode != 'E' || fsi.FieldID != "143636DC0F07308A")
								{
									do
									{
										fsi = sr.Read();
									} while ((fsi.Mode != 'E' || fsi.FieldID != "143636DC0F07308A") && !sr.EndFile);
								}
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Applies the "clLogDecision" block only when it has fields. The root is freed in the
		/// finally block whether the merge succeeds or throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sm = sr.RootObject.ReadObject("clLogDecision");
					try
					{
						if (sm != null && sm.Fields != null && sm.Fields.Count > 0)
						{
							LoadMod(sm);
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
		/// Merges mod data into the existing object. Entries are matched by StaticObjectID, and
		/// entries without one are ignored. AbItems and Options must be non-null whenever the mod
		/// lists them.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			Int64 lVal;
			ReadItem srb;
			// ID changes only when the mod names it. EvenChoices is never touched by a merge.
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			// Each mod entry is matched by StaticObjectID against the current elements. If the
			// current list holds static item 5 and the mod lists 5 and 7, item 5 is updated in
			// place, and a new item 7 is appended and registered under 7 in both static
			// registries.
			srb = sr.ReadObject("AbItems");
			if (srb != null)
				foreach (var sr_ in srb.Fields)
				{
					Int64 soID = 0;
					if (sr_.Value.Exists("StaticObjectID"))
						soID = sr_.Value.ReadInt64("StaticObjectID");
					if (soID != 0)
					{
						clAbilityItem obj = null;
						foreach (clAbilityItem item in AbItems)
							if (item != null && item.Static_ObjectID == soID)
							{
								obj = item;
								break;
							}
						if (obj != null)
							obj.LoadMod(sr_.Value);
						else
							if (sr.Exists("AbItems"))
							{
								obj = new clAbilityItem();
								obj.LoadMod(sr_.Value);
								AbItems.Add(obj);
								if (sr_.Value.Exists("StaticObjectID"))
								{
									obj.clAbilityItem_ObjectID = sr_.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
					}
				}
			srb = sr.ReadObject("Options");
			if (srb != null)
				foreach (var sr_ in srb.Fields)
				{
					Int64 soID = 0;
					if (sr_.Value.Exists("StaticObjectID"))
						soID = sr_.Value.ReadInt64("StaticObjectID");
					if (soID != 0)
					{
						clChosenOption obj = null;
						foreach (clChosenOption item in Options)
							if (item != null && item.Static_ObjectID == soID)
							{
								obj = item;
								break;
							}
						if (obj != null)
							obj.LoadMod(sr_.Value);
						else
							if (sr.Exists("Options"))
							{
								obj = new clChosenOption();
								obj.LoadMod(sr_.Value);
								Options.Add(obj);
								if (sr_.Value.Exists("StaticObjectID"))
								{
									obj.clChosenOption_ObjectID = sr_.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clChosenOption_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clChosenOption_ObjectID] = obj;
								}
							}
					}
				}
			if (sr.Exists("Decision"))
			{
				srb = sr.ReadObject("Decision");
				if (srb != null)
				{
					// ValueID swaps the reference for a registered static decision taken from
					// AllStaticObjects. A ValueID of 0 or an unknown ValueID leaves the current
					// Decision as it is.
					if (srb.Exists("ValueID"))
					{
						lVal = srb.ReadInt64("ValueID");
						if (lVal != 0 && ClassCreator.AllStaticObjects.ContainsKey(lVal))
							Decision = (clDecision)ClassCreator.AllStaticObjects[lVal];
					}
					else
					{
						// Passes the Decision block srb to Decision.LoadMod. It throws if
						// Decision is null.
						Decision.LoadMod(srb);
					}
				}
			}
			// Choice is replaced only when present, and it is not checked against the length of
			// Options.
			if (sr.Exists("Choice"))
			{
				Choice = sr.ReadInt32("Choice");
			}
		}

		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sm = sr.RootObject.ReadObject("clLogDecision");
					try
					{
						if (sm != null && sm.Fields != null && sm.Fields.Count > 0)
						{
							InitMod(sm);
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
		/// A narrower merge than LoadMod: only elements that already match are updated, through
		/// their InitMod. Nothing is appended or registered, ID and Choice stay as they are, and a
		/// Decision block without ValueID is ignored.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			Int64 lVal;
			ReadItem srb;
			srb = sr.ReadObject("AbItems");
			if (srb != null)
				foreach (var sr_ in srb.Fields)
				{
					Int64 soID = 0;
					if (sr_.Value.Exists("StaticObjectID"))
						soID = sr_.Value.ReadInt64("StaticObjectID");
					if (soID != 0)
					{
						clAbilityItem obj = null;
						foreach (clAbilityItem item in AbItems)
							if (item != null && item.Static_ObjectID == soID)
							{
								obj = item;
								break;
							}
						if (obj != null)
							obj.InitMod(sr_.Value);
					}
				}
			srb = sr.ReadObject("Options");
			if (srb != null)
				foreach (var sr_ in srb.Fields)
				{
					Int64 soID = 0;
					if (sr_.Value.Exists("StaticObjectID"))
						soID = sr_.Value.ReadInt64("StaticObjectID");
					if (soID != 0)
					{
						clChosenOption obj = null;
						foreach (clChosenOption item in Options)
							if (item != null && item.Static_ObjectID == soID)
							{
								obj = item;
								break;
							}
						if (obj != null)
							obj.InitMod(sr_.Value);
					}
				}
			if (sr.Exists("Decision"))
			{
				srb = sr.ReadObject("Decision");
				if (srb != null)
				{
					if (srb.Exists("ValueID"))
					{
						lVal = srb.ReadInt64("ValueID");
						if (lVal != 0 && ClassCreator.AllStaticObjects.ContainsKey(lVal))
							Decision = (clDecision)ClassCreator.AllStaticObjects[lVal];
					}
				}
			}
		}

		public override string Serialize(string tag_name)
		{
			// An empty tag name defaults to the class name, both here and in the GStringWriter
			// overload.
			if (tag_name == "") tag_name = "clLogDecision";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the ClassID field first, which the static Deserialize checks. ID and Choice are
		/// always written, and each list only when it is non-null. A null element writes no key at
		/// all, so on reading that index stays null in the pre-sized list.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clLogDecision";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8070060962273159170L);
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
							// The hash is written for every occurrence, and the body only for the
							// first one with that GetHashCode in this writer. A repeated element
							// therefore appears as a bare Hash key.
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
			if (Options != null)
			{
				sw.WriteObject("Options");
				sw.WriteField("Count", Options.Count);
				for (int i = 0; i < Options.Count; i++)
				{
					if (Options[i] != null)
					{
						if (Options[i].clChosenOption_ObjectID != 0)
						{
							sw.WriteField("Options[" + i + "].ObjectID", Options[i].clChosenOption_ObjectID);
						}
						else
						{
							sw.WriteField("Options[" + i + "].Hash", Options[i].GetHashCode());
							if (!sw.ObjSet.Contains(Options[i].GetHashCode()))
							{
								Options[i].Serialize(sw, "Options[" + i + "]");
								sw.ObjSet.Add(Options[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Options");
			}
			if (Decision != null)
			{
				if (Decision.clDecision_ObjectID != 0)
				{
					sw.WriteField("Decision.ObjectID", Decision.clDecision_ObjectID);
				}
				else
				{
					sw.WriteField("Decision.Hash", Decision.GetHashCode());
					if (!sw.ObjSet.Contains(Decision.GetHashCode()))
					{
						Decision.Serialize(sw, "Decision");
						sw.ObjSet.Add(Decision.GetHashCode());
					}
				}
			}
			if (EvenChoices != null)
			{
				sw.WriteObject("EvenChoices");
				sw.WriteField("Count", EvenChoices.Count);
				for (int i = 0; i < EvenChoices.Count; i++)
					sw.WriteField("EvenChoices[" + i + "]", EvenChoices[i]);
				sw.WriteEndObject("EvenChoices");
			}
			sw.WriteField("Choice", Choice);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the tag block is missing or empty. When the
		/// ClassID differs from the expected constant, it returns a blank object rather than null.
		/// </summary>
		public static clLogDecision Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clLogDecision";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sm = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (sm != null && sm.Fields != null && sm.Fields.Count > 0)
						{
							clLogDecision result = new clLogDecision();
							long i = sm.ReadInt64("ClassID");
							if (i == 8070060962273159170)
								result.Deserialize(sm, isStatic);
							return result;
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
		/// Resets the lists to empty and Decision to null before reading, so fields absent from sr
		/// end up empty instead of keeping old values. With a null sr only this reset happens.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.AbItems = new List<clAbilityItem>();
			this.Options = new List<clChosenOption>();
			this.Decision = null;
			this.EvenChoices = new List<int>();
			if (sr != null)
			{
				Int32 objId = 0;
				Int32 l = 0;
				Int64 lVal = 0;

				// The static ID is recorded only when isStatic is true. It is added to
				// AllStaticObjects only if that key is still free, so the first object registered
				// under an ID keeps it.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clLogDecision_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clLogDecision_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogDecision_ObjectID))
						ClassCreator.AllStaticObjects[clLogDecision_ObjectID] = this;
				}

				ID = sr.ReadInt64("ID");
				{
					ReadItem srb = sr.ReadObject("AbItems");
					if (srb != null)
					{
						l = srb.ReadInt32("Count");
						AbItems = new List<clAbilityItem>(new clAbilityItem[l]);
						for (int i = 0; i < l; i++)
						{
							// An ObjectID entry resolves through StaticObjects only, and an
							// unknown ID leaves a null slot. Otherwise a hash already seen in
							// StringReader.Objects reuses that instance. If the same option is at
							// index 0 and index 2, index 0 builds it and index 2 finds it by hash.
							if (srb.Exists("AbItems[" + i + "].ObjectID"))
							{
								lVal = srb.ReadInt64("AbItems[" + i + "].ObjectID");
								if (lVal != 0 && ClassCreator.StaticObjects.ContainsKey(lVal))
									AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[lVal];
							}
							else if (srb.Exists("AbItems[" + i + "]") || srb.Exists("AbItems[" + i + "].Hash"))
							{
								objId = srb.ReadInt32("AbItems[" + i + "].Hash");
								if (objId != 0 && srb.StringReader.Exists(objId))
								{
									AbItems[i] = (clAbilityItem)srb.StringReader.Objects[objId];
								}
								else
								{
									AbItems[i] = new clAbilityItem();
									ReadItem src = srb.ReadObject("AbItems[" + i + "]");
									AbItems[i].Deserialize(src, isStatic);
									// The new element is registered under its hash only after its
									// block has been read, and a hash of 0 is not registered.
									if (objId != 0)
										srb.StringReader.Objects[objId] = AbItems[i];
								}
							}
						}
					}
				}
				{
					ReadItem srb = sr.ReadObject("Options");
					if (srb != null)
					{
						l = srb.ReadInt32("Count");
						Options = new List<clChosenOption>(new clChosenOption[l]);
						for (int i = 0; i < l; i++)
						{
							if (srb.Exists("Options[" + i + "].ObjectID"))
							{
								lVal = srb.ReadInt64("Options[" + i + "].ObjectID");
								if (lVal != 0 && ClassCreator.StaticObjects.ContainsKey(lVal))
									Options[i] = (clChosenOption)ClassCreator.StaticObjects[lVal];
							}
							else if (srb.Exists("Options[" + i + "]") || srb.Exists("Options[" + i + "].Hash"))
							{
								objId = srb.ReadInt32("Options[" + i + "].Hash");
								if (objId != 0 && srb.StringReader.Exists(objId))
								{
									Options[i] = (clChosenOption)srb.StringReader.Objects[objId];
								}
								else
								{
									Options[i] = new clChosenOption();
									ReadItem src = srb.ReadObject("Options[" + i + "]");
									Options[i].Deserialize(src, isStatic);
									if (objId != 0)
										srb.StringReader.Objects[objId] = Options[i];
								}
							}
						}
					}
				}
				// Decision follows the same order as the list elements: the static ObjectID first,
				// then a known hash, then a new object built from the "Decision" block.
				if (sr.Exists("Decision.ObjectID"))
				{
					lVal = sr.ReadInt64("Decision.ObjectID");
					if (lVal != 0 && ClassCreator.StaticObjects.ContainsKey(lVal))
						Decision = (clDecision)ClassCreator.StaticObjects[lVal];
				}
				else if (sr.Exists("Decision") || sr.Exists("Decision.Hash"))
				{
					objId = sr.ReadInt32("Decision.Hash");
					if (objId != 0 && sr.StringReader.Exists(objId))
					{
						Decision = (clDecision)sr.StringReader.Objects[objId];
					}
					else
					{
						Decision = new clDecision();
						ReadItem src = sr.ReadObject("Decision");
						Decision.Deserialize(src, isStatic);
						if (objId != 0)
							sr.StringReader.Objects[objId] = Decision;
					}
				}
				{
					ReadItem srb = sr.ReadObject("EvenChoices");
					if (srb != null)
					{
						// The list is pre-sized from Count, and each value is read by its indexed
						// key.
						l = srb.ReadInt32("Count");
						EvenChoices = new List<int>(new int[l]);
						for (int i = 0; i < l; i++)
						{
							EvenChoices[i] = srb.ReadInt32("EvenChoices[" + i + "]");
						}
					}
				}
				Choice = sr.ReadInt32("Choice");
			}
		}
	}
}
