/*
 * Holds a dweller record, an ID plus a list of ability items, a creature reference, a population
 * count, a reputation reference and a change counter, and moves it through several storage
 * formats. A plain binary form writes the fields in a fixed order with no keys. A version-safe
 * binary form puts two lookup keys and an end offset before each field, so a reader can find the
 * field through the static ReadField table or skip it. A tagged item stream (Save/Load) and a text
 * tree (Serialize/Deserialize, LoadMod, InitMod) key fields by ID or name. Every format encodes a
 * reference the same way: null, a registered static object written as its ID, or an object written
 * once per stream and named by a hash wherever it appears again.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
	/// <summary>
	/// Extends BaseObject, whose ID and AbItems fields this class reads and writes along with its
	/// own four fields. The static constructor fills ReadField before any version-safe read runs.
	/// </summary>
	public class clDweller : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Each field gets two keys that point to the same reader delegate. One key is built from
		/// the field's name and type text, the other from a fixed pair of numbers. These are the
		/// same two keys SerializeBinVersionSafe writes before each field, and
		/// DeserializeFieldVersionSafe tries them in that order.
		/// </summary>
		static clDweller()
		{
			ReadField = new Dictionary<string, DReadclDwellerField>();
			//somment clDweller.ID clDweller->long<br/>
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clDweller obj) =>
			{
				// The ID reader consumes only the value. DeserializeFieldVersionSafe has already
				// read the keys and the end offset.
				obj.ID = br.ReadInt64();
			};
			//somment clDweller.AbItems clDweller->List<clAbilityItem><br/>
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br, clDweller obj) =>
			{
				// Reads the layout SerializeBinVersionSafe writes for AbItems: a count of -1 means
				// the list is null; otherwise one tag follows for each element.
				int hash = 0;
				int count = 0;

				count = br.ReadInt32();
				if (count == -1)
					obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();

					for (int i = 0; i < count; i++)
					{
						// Element tags: -1 is a null element, -2 is followed by a long static ID,
						// and any other value is a per-stream hash. That hash names an object
						// either already read, or whose class name and body follow here.
						hash = br.ReadInt32();
						if (hash == -1)
							obj.AbItems.Add(null);
						else if (hash == -2)
						{
							long staticID = br.ReadInt64();
							// A static ID of zero, or one not in ClassCreator.StaticObjects, adds
							// a null element instead of throwing, so the list keeps the written
							// count.
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
							else
								obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(hash))
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
						else
						{
							// ClassCreator.Create picks the type from the class name that starts
							// the nested body. If the result is not a clAbilityItem, the cast
							// gives null, no body is read, and the null is still added.
							clAbilityItem objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (objAbItems != null)
							{
								// The new object is registered under its hash before its own
								// fields are read. A later reference to the same hash, inside its
								// body or further on, then returns this instance instead of
								// reading it again.
								br.AddToReadObject(hash, objAbItems);
								// The nested body was written by the version-safe writer, so it
								// must be read by the version-safe reader too.
								objAbItems.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(objAbItems);
						}
					}
				}
			};
			//somment clDweller.Creature clDweller->CreatureType<br/>
			ReadField[Utils.GetHash("Creature", "CreatureType")] = ReadField[Utils.GetHash(6035637877340465859L, 1315760028363062114L)] = (GBufferReader br, clDweller obj) =>
			{
				// Same tag rules as a list element: -1 null, -2 static ID, a known hash reuses the
				// object already read, an unknown hash is followed by class name and body.
				int hash = 0;

				hash = br.ReadInt32();
				if (hash == -1)
					obj.Creature = null;
				else if (hash == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Creature = (CreatureType)ClassCreator.StaticObjects[staticID];
					else
						obj.Creature = null;
				}
				else if (br.ContainReadObject(hash))
					obj.Creature = (CreatureType)br.GetReadObject(hash);
				else
				{
					obj.Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
					if (obj.Creature != null)
					{
						br.AddToReadObject(hash, obj.Creature);
						obj.Creature.DeserializeBinVersionSafe(br);
					}
				}
			};
			//somment clDweller.Population clDweller->int<br/>
			ReadField[Utils.GetHash("Population", "int")] = ReadField[Utils.GetHash(7008415397177510856L, 1L)] = (GBufferReader br, clDweller obj) =>
			{
				// Plain int reader; a missing Population field leaves the current value unchanged.
				obj.Population = br.ReadInt32();
			};
			//somment clDweller.Reputation clDweller->clReputation<br/>
			ReadField[Utils.GetHash("Reputation", "clReputation")] = ReadField[Utils.GetHash(1333879866463264020L, 7440656319584883010L)] = (GBufferReader br, clDweller obj) =>
			{
				// Same resolution as Creature, for the Reputation reference.
				int hash = 0;

				hash = br.ReadInt32();
				if (hash == -1)
					obj.Reputation = null;
				else if (hash == -2)
				{
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Reputation = (clReputation)ClassCreator.StaticObjects[staticID];
					else
						obj.Reputation = null;
				}
				else if (br.ContainReadObject(hash))
					obj.Reputation = (clReputation)br.GetReadObject(hash);
				else
				{
					obj.Reputation = ClassCreator.Create(br.ReadString()) as clReputation;
					if (obj.Reputation != null)
					{
						br.AddToReadObject(hash, obj.Reputation);
						obj.Reputation.DeserializeBinVersionSafe(br);
					}
				}
			};
			//somment clDweller.ReputationChanges clDweller->int<br/>
			ReadField[Utils.GetHash("ReputationChanges", "int")] = ReadField[Utils.GetHash(1874311822023548474L, 1L)] = (GBufferReader br, clDweller obj) =>
			{
				// Last of the six field readers. Their count matches the 6 written by
				// SerializeBinVersionSafe.
				obj.ReputationChanges = br.ReadInt32();
			};
		}
		/// <summary>
		/// Non-zero when this instance is a registered static object, set by Deserialize when
		/// isStatic is true. Static_ObjectID returns it, and a writer holding a reference to such
		/// an object then writes only this ID.
		/// </summary>
		public long clDweller_ObjectID;
		public override long Static_ObjectID
		{
			get { return clDweller_ObjectID; }
		}
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Only the parameterless constructor calls this hook, so every deserialize path that
		/// starts with new clDweller() triggers it before any field is filled. The copy constructor
		/// does not call it.
		/// </summary>
		public static Action<clDweller> OnObjectCreated = null;
		
		//somment clDweller.Creature LogicEngine.CreatureType
		public CreatureType Creature = null;
		//somment clDweller.Population System.Int32
		public int Population = 0;
		//somment clDweller.Reputation LogicEngine.clReputation
		public clReputation Reputation = null;
		//somment clDweller.ReputationChanges System.Int32
		public int ReputationChanges = 0;
		
		public clDweller()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		/// <summary>
		/// Falls back to a fixed placeholder text when no creature is set.
		/// </summary>
		public override string ToString()
		{
			return Creature != null ? Creature.ToString() : "*No creature found*";
		}
		/// <summary>
		/// Uses only the first loot entry's Item. Returns null when the creature's loot table is
		/// empty.
		/// </summary>
		public clResource CreateResource()
		{
			if (Creature.LootTable.Count > 0)
			{
				clLoot loot = Creature.LootTable[0];
				return new clResource() { Item = loot.Item };
			}
			else
				return null;
		}
		/// <summary>
		/// Always passes false to the base, then adds Creature and, only when goInDeep is true,
		/// descends into it. Reputation and the ability items are not added here.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
			
			if (Creature != null)
			{
				list.Add(Creature);
				if (goInDeep)
					Creature.GetFieldList(list, goInDeep);
			}
		}
		/// <summary>
		/// Unlike GetFieldList, passes goInDeep through to the base.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
			
			if (Creature != null)
			{
				list.Add(Creature);
				if (goInDeep)
					Creature.GetAbilityFieldList(list, goInDeep);
			}
		}
		~clDweller()
		{
		}
		/// <summary>
		/// Shallow copy: the ID is copied as well, and the list and the referenced objects are
		/// shared with the source rather than duplicated. A null source leaves this object
		/// unchanged.
		/// </summary>
		public void CopyFrom(clDweller obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			AbItems = obj.AbItems;
			Creature = obj.Creature;
			Population = obj.Population;
			Reputation = obj.Reputation;
			ReputationChanges = obj.ReputationChanges;
		}
		/// <summary>
		/// Deep copy under a new ID from Uin.NewUIN. Registered static objects stay shared and
		/// other objects are copied through their own copy constructors. For example, a source with
		/// one registered ability item and one unregistered one gives a new list holding the same
		/// registered instance plus a fresh copy of the other.
		/// </summary>
		public clDweller(clDweller obj)
		{
			if (obj == null) return;
			
			ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				AbItems = new List <clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// Static_ObjectID being a key in StaticObjects decides whether an item is
						// shared or copied. An unregistered item's ID is normally 0, which is not
						// a key, so it is copied.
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
			
			if (obj.Creature != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Creature.Static_ObjectID))
				{
					Creature = obj.Creature;
				}
				else
				{
					Creature = new CreatureType(obj.Creature);
				}
			}
			else
				Creature = null;
			
			Population = obj.Population;
			
			if (obj.Reputation != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Reputation.Static_ObjectID))
				{
					Reputation = obj.Reputation;
				}
				else
				{
					Reputation = new clReputation(obj.Reputation);
				}
			}
			else
				Reputation = null;
			
			ReputationChanges = obj.ReputationChanges;
		}
		/// <summary>
		/// Calls Clear on the referenced Creature and Reputation rather than dropping the
		/// references. Any other holder of those instances, such as objects sharing a static
		/// creature, sees the cleared state.
		/// </summary>
		public override void Clear()
		{
			Creature.Clear();
			Population = 0;
			Reputation.Clear();
			ReputationChanges = 0;
			base.Clear();
		}
		/// <summary>
		/// Returns a deep copy with a new ID; see the copy constructor.
		/// </summary>
		public clDweller Clone()
		{
			return new clDweller(this);
		}
		//somment clDweller.SerializeToBin System.byte[]
		public override void SerializeToBinFile(string fileName)
		{
			// Writes the plain binary form; DeserializeFromBinFile reads it back.
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			// Same bytes compressed by Utils.CompressData; the matching reader is
			// DeserializeFromBinFileZip.
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		//somment clDweller.SerializeToBin System.byte[]
		public override byte[] SerializeBin()
		{
			// The writer is disposed only after ToArray has copied out its contents.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		//somment clDweller.SerializeToBin System.byte[]
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		//somment clDweller.SerializeToBin System.byte[]
		public override void SerializeBin(GBufferWriter bw)
		{
			// The class name comes first. The byte[] readers skip it with ReadString, and a parent
			// reader passes it to ClassCreator.Create. The fields then follow in the fixed order
			// ID, AbItems, Creature, Population, Reputation, ReputationChanges, with no keys, so
			// DeserializeBin(GBufferReader) must read them in exactly this order.
			bw.Write("clDweller");
			//somment clDweller.ID 
			bw.Write(ID);
			//somment clDweller.AbItems 
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				// The list is written as a count followed by one tag per element; a null list
				// writes -1 in place of the count.
				bw.Write(AbItems.Count);
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] == null)
						bw.Write(-1);
					else if (AbItems[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						//switch for clAbilityItem AbItems[k];
						bw.Write(AbItems[k].Static_ObjectID);
					}
					else
					{
						// HashID names the object within this writer. ContainSavedObject reports
						// whether its body has already been written. For example, if the same item
						// sits at indexes 0 and 2, index 0 writes the hash plus the body and index
						// 2 writes only the hash, which the reader resolves through
						// ContainReadObject.
						int hash = AbItems[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							// The hash is recorded before the body is written, so a path from the
							// nested body back to the same object writes only the hash instead of
							// recursing again.
							bw.AddToSaveObject(hash);
							//switch for clAbilityItem AbItems[k];
							AbItems[k].SerializeBin(bw);
						}
					}
				}
			}
			//somment clDweller.Creature 
			if (Creature == null)
				bw.Write(-1);
			else if (Creature.Static_ObjectID != 0)
			{
				bw.Write(-2);
				//switch for CreatureType Creature;
				bw.Write(Creature.Static_ObjectID);
			}
			else
			{
				// Same three-way encoding as list elements: -1 for null, -2 plus static ID, or a
				// hash with the body on first use only.
				int hash = Creature.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					//switch for CreatureType Creature;
					Creature.SerializeBin(bw);
				}
			}
			//somment clDweller.Population 
			bw.Write(Population);
			//somment clDweller.Reputation 
			if (Reputation == null)
				bw.Write(-1);
			else if (Reputation.Static_ObjectID != 0)
			{
				bw.Write(-2);
				//switch for clReputation Reputation;
				bw.Write(Reputation.Static_ObjectID);
			}
			else
			{
				// Same encoding as Creature; the written order of these blocks must stay in step
				// with DeserializeBin.
				int hash = Reputation.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					//switch for clReputation Reputation;
					Reputation.SerializeBin(bw);
				}
			}
			//somment clDweller.ReputationChanges 
			bw.Write(ReputationChanges);
		}

		//somment clDweller.SerializeToBin System.byte[]
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			// Writes the keyed, skippable form; DeserializeFromBinFileVersionSafe reads it back.
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			// The version-safe bytes compressed; DeserializeFromBinFileVersionSafeZip reads them
			// back.
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		//somment clDweller.SerializeToBinVersionSafe System.byte[]
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		//somment clDweller.SerializeToBinVersionSafe System.byte[]
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		//somment clDweller.SerializeToBinVersionSafe System.byte[]
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// After the class name and a field count, each field is written as a block: numeric
			// key, name key, a placeholder position, the value, and then a patch that puts the
			// block's end offset into the placeholder.
			bw.Write("clDweller");
			// Must equal the number of field blocks written below. DeserializeBinVersionSafe reads
			// exactly this many blocks, so adding or removing a field means changing this number.
			bw.Write(6);
			// This key and the next must produce the same strings used for the matching entry in
			// ReadField, or the reader falls back or skips the field.
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			int pos1 = bw.Position;
			bw.Write(pos1);
			bw.Write(ID);
			// Seeks back to pos1, writes the end offset pos2 there, and returns to pos2 so the
			// next block is appended. For example, a placeholder at position 40 and a value ending
			// at 52 leave 52 in the placeholder, and writing resumes at 52. A reader that does not
			// know the field seeks straight to 52.
			int pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
			// The AbItems block uses the same tags as the plain form, but nested items are written
			// with SerializeBinVersionSafe so that they are skippable too.
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			pos1 = bw.Position;
			bw.Write(pos1);
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] == null)
						bw.Write(-1);
					else if (AbItems[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						//switch for clAbilityItem AbItems[k];
						bw.Write(AbItems[k].Static_ObjectID);
					}
					else
					{
						// Duplicate objects are handled through ContainSavedObject, as in
						// SerializeBin.
						int hash = AbItems[k].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							//switch for clAbilityItem AbItems[k];
							AbItems[k].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// The end offset of the AbItems block covers every nested item body written inside it.
			pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
			// Same block framing around the Creature reference.
			bw.Write(Utils.GetHash(6035637877340465859L, 1315760028363062114L));
			bw.Write(Utils.GetHash("Creature", "CreatureType"));
			pos1 = bw.Position;
			bw.Write(pos1);
			if (Creature == null)
				bw.Write(-1);
			else if (Creature.Static_ObjectID != 0)
			{
				bw.Write(-2);
				//switch for CreatureType Creature;
				bw.Write(Creature.Static_ObjectID);
			}
			else
			{
				// A nested Creature body is also written in version-safe form, matching the
				// reader's DeserializeBinVersionSafe call.
				int hash = Creature.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					//switch for CreatureType Creature;
					Creature.SerializeBinVersionSafe(bw);
				}
			}
			pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
			// Scalar fields use the same framing, so even an int can be skipped by a reader that
			// lacks it.
			bw.Write(Utils.GetHash(7008415397177510856L, 1L));
			bw.Write(Utils.GetHash("Population", "int"));
			pos1 = bw.Position;
			bw.Write(pos1);
			bw.Write(Population);
			pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
			// Same block framing around the Reputation reference.
			bw.Write(Utils.GetHash(1333879866463264020L, 7440656319584883010L));
			bw.Write(Utils.GetHash("Reputation", "clReputation"));
			pos1 = bw.Position;
			bw.Write(pos1);
			if (Reputation == null)
				bw.Write(-1);
			else if (Reputation.Static_ObjectID != 0)
			{
				bw.Write(-2);
				//switch for clReputation Reputation;
				bw.Write(Reputation.Static_ObjectID);
			}
			else
			{
				// A nested Reputation body is also written in version-safe form, matching the
				// reader.
				int hash = Reputation.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					//switch for clReputation Reputation;
					Reputation.SerializeBinVersionSafe(bw);
				}
			}
			pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
			// The last block. Its patch leaves the writer positioned at the end of the data, ready
			// for whatever a parent writes next.
			bw.Write(Utils.GetHash(1874311822023548474L, 1L));
			bw.Write(Utils.GetHash("ReputationChanges", "int"));
			pos1 = bw.Position;
			bw.Write(pos1);
			bw.Write(ReputationChanges);
			pos2 = bw.Position;
			bw.Position = pos1;
			bw.Write(pos2);
			bw.Position = pos2;
		}
		/// <summary>
		/// A missing file is ignored and the object keeps its current values.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			// A missing file is ignored; otherwise the bytes are decompressed before the plain
			// read.
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the leading class name so that DeserializeBin(GBufferReader) starts at the
				// ID.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			// The data must be compressed plain binary; it is decompressed before the class name
			// is skipped.
			byte[] uncompressedData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(uncompressedData, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		//somment clDweller.DeserializeFromBin System.byte[]
		public override void DeserializeBin(GBufferReader br)
		{
			// Expects the class name to be consumed already, by the byte[] overloads or by a
			// parent that read it for ClassCreator.Create. Reads the fields in the order
			// SerializeBin writes them.
			int hash = 0;
			int count = 0;

			ID = br.ReadInt64();
			
			count = br.ReadInt32();
			if (count == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();

				for (int i = 0; i < count; i++)
				{
					// Same tag rules as in the version-safe reader: -1 null, -2 static ID, a known
					// hash, or a new hash followed by class name and body.
					hash = br.ReadInt32();
					if (hash == -1)
						AbItems.Add(null);
					else if (hash == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(hash))
						AbItems.Add((clAbilityItem)br.GetReadObject(hash));
					else
					{
						clAbilityItem objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (objAbItems != null)
						{
							// Registered before its fields are read, so references back to it
							// resolve to this instance.
							br.AddToReadObject(hash, objAbItems);
							// Nested bodies here are plain binary, so they must be read with
							// DeserializeBin and not the version-safe reader.
							objAbItems.DeserializeBin(br);
						}
						AbItems.Add(objAbItems);
					}
				}
			}
			hash = br.ReadInt32();
			if (hash == -1)
				Creature = null;
			else if (hash == -2)
			{
				long staticID = br.ReadInt64();
				if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					Creature = (CreatureType)ClassCreator.StaticObjects[staticID];
				else
					Creature = null;
			}
			else if (br.ContainReadObject(hash))
				Creature = (CreatureType)br.GetReadObject(hash);
			else
			{
				// An unknown class name, or one whose type is not CreatureType, leaves Creature
				// null and reads no body.
				Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
				if (Creature != null)
				{
					br.AddToReadObject(hash, Creature);
					Creature.DeserializeBin(br);
				}
			}
			
			Population = br.ReadInt32();
			
			hash = br.ReadInt32();
			if (hash == -1)
				Reputation = null;
			else if (hash == -2)
			{
				long staticID = br.ReadInt64();
				if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					Reputation = (clReputation)ClassCreator.StaticObjects[staticID];
				else
					Reputation = null;
			}
			else if (br.ContainReadObject(hash))
				Reputation = (clReputation)br.GetReadObject(hash);
			else
			{
				// Same rules as Creature, applied to Reputation.
				Reputation = ClassCreator.Create(br.ReadString()) as clReputation;
				if (Reputation != null)
				{
					br.AddToReadObject(hash, Reputation);
					Reputation.DeserializeBin(br);
				}
			}
			
			ReputationChanges = br.ReadInt32();
		}
		//somment clDweller.DeserializeObject System.byte[]
		public static clDweller DeserializeObject(byte[] data)
		{
			// Skips the class name and builds a new object from the remaining plain binary data.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clDweller.DeserializeObject(br);
			}
		}
		//somment clDweller.DeserializeObject System.byte[]
		public static clDweller DeserializeObject(GBufferReader br)
		{
			// The constructor runs OnObjectCreated before any field is filled.
			clDweller obj = new clDweller();
			obj.DeserializeBin(br);
			return obj;
		}
		
		//somment clDweller.DeserializeFromBinVersionSafe System.byte[]
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Returns false and logs the exception message through Error.AddError when any field
			// read throws. Fields read before the failure keep their new values.
			bool result = true;
			try {
				// The field count written by SerializeBinVersionSafe; exactly that many blocks are
				// read.
				int cnt = br.ReadInt32();
				
				for (int i = 0; i < cnt; i++)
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
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Each block starts with the two keys and the end offset patched in by the writer.
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int next_position = br.ReadInt32();
			
			// Looks up the first key, then the name key, and otherwise seeks to next_position. For
			// example, a stream with a field this class no longer has misses both lookups, logs
			// two errors, and continues at the offset that ends that block.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
			else
			{
				// The error is logged even when the name key then finds a reader.
				Error.AddError("DeserializeBinVersionSafe: HashID clDweller."+hashName+" not found. Try load by hashName..." ,"");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clDweller."+hashName+" not found. Goto next field." ,"");
					// Only a field that cannot be read is skipped. A matched reader leaves the
					// position at the end of its own value.
					br.Position = next_position;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				// The decompressed bytes go to the byte[] overload, which also skips the class
				// name.
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				// A missing file is ignored and the object keeps its current values.
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			// Skips the class name, then reads the field count and the field blocks.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			// The data must be compressed version-safe binary; it is decompressed before the class
			// name is skipped.
			byte[] uncompressedData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(uncompressedData, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Signature shared by every field reader: read one value from br and store it on obj.
		/// </summary>
		private delegate void DReadclDwellerField(GBufferReader br, clDweller obj);
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Each field appears
		/// under two keys that map to the same delegate.
		/// </summary>
		private static Dictionary<string, clDweller.DReadclDwellerField> ReadField;
		
		//somment clDweller.DeserializeObjectVersionSafe System.byte[]
		public static clDweller DeserializeObjectVersionSafe(byte[] data)
		{
			// Skips the class name, then reads version-safe data into a new object.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clDweller.DeserializeObjectVersionSafe(br);
			}
		}
		//somment clDweller.DeserializeObjectVersionSafe System.byte[]
		public static clDweller DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Any failure is only logged by DeserializeBinVersionSafe, so the returned object may
			// be only partly filled.
			clDweller obj = new clDweller();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
	
		//somment clDweller.CalculateProgressMaximum System.void
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Adds to pc the number of items Save will write, so that progress can be shown
			// against a total. The count is one for the opening item and one for the closing item,
			// one per non-zero scalar, the list's open, count and close items, one per element or
			// reference written as an ID, hash or null, and a nested object's own total the first
			// time it is seen.
			pc.MaxValue++;
			//somment clDweller.ID 
			if (ID != 0)
				pc.IncMax(1);
			//somment clDweller.AbItems 
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] != null)
					{
						// A registered item costs one item, because Save writes it as a single
						// item carrying its static ID.
						if (AbItems[k].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							// pc.ObjSet holds the hash codes already counted, in step with Save's
							// fs.ObjSet check, so a shared object is counted in full only once.
							if (!pc.ObjSet.Contains(AbItems[k].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[k].GetHashCode());
								//switch for clAbilityItem AbItems[k];
								AbItems[k].CalcMaxSize(pc);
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
			//somment clDweller.Creature 
			if (Creature != null)
			{
				// A creature with a static object ID is written as one reference item, so it costs
				// one step.
				if (Creature.CreatureType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// An unregistered creature is counted in full the first time it is seen; a
					// repeat costs one step for the hash-only item.
					if (!pc.ObjSet.Contains(Creature.GetHashCode()))
					{
						pc.ObjSet.Add(Creature.GetHashCode());
						//switch for CreatureType Creature;
						Creature.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			//somment clDweller.Population 
			if (Population != 0)
				pc.IncMax(1);
			//somment clDweller.Reputation 
			if (Reputation != null)
			{
				// Reputation follows the same counting rule as Creature.
				if (Reputation.clReputation_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Reputation.GetHashCode()))
					{
						pc.ObjSet.Add(Reputation.GetHashCode());
						//switch for clReputation Reputation;
						Reputation.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			//somment clDweller.ReputationChanges 
			if (ReputationChanges != 0)
				pc.IncMax(1);
			// Counts the closing item that Save writes last.
			pc.MaxValue++;
		}

		/// <summary>
		/// When prg is given, its maximum is raised first. The items are then built in memory and
		/// written to the file once the saver is disposed.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] arr = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root is named after the class and carries a fixed class ID and the
				// instance's hash code as an unsigned number.
				Save(fs, "clDweller", "01C2E4ABD4C2A413", ((uint)GetHashCode()).ToString(), "");
				arr = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, arr);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			// Unlike Save, hands the file name to the saver itself instead of collecting the bytes
			// first.
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clDweller", "01C2E4ABD4C2A413", ((uint)GetHashCode()).ToString(), "");
			}
		}
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A non-empty objID means this object fills a typed field or is the root, so the
			// opening 'O' item also carries class and field IDs. List elements pass an empty objID
			// and write only name, key and hash.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "01C2E4ABD4C2A413", FieldID = objID, KeyValue = key, Hash = objHash});
			} else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			//somment clDweller.ID 
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			//somment clDweller.AbItems 
			if (AbItems != null)
			{
				// A list is written as an 'O' item, a Count item, one item or nested object per
				// element, and a closing 'E' item with the list's field ID. Load reads them in
				// that order.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] != null)
					{
						if (AbItems[k].clAbilityItem_ObjectID != 0)
						{
							//switch for clAbilityItem AbItems[k];
							fs.Write(new FSItem('P') { Name = "AbItems[" + k + "]", StaticID = AbItems[k].clAbilityItem_ObjectID.ToString()});
						}
						else
						{
							// The first occurrence writes a nested object, and later occurrences
							// write a 'P' item with only the hash. Load resolves those through
							// sr.Objects.
							if (!fs.ObjSet.Contains(AbItems[k].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[k].GetHashCode());
								//switch for clAbilityItem AbItems[k];
								AbItems[k].Save(fs, "AbItems[" + k + "]", "", ((uint)AbItems[k].GetHashCode()).ToString(), "");
							}
							else
							{
								//switch for clAbilityItem AbItems[k];
								fs.Write(new FSItem('P') { Name = "AbItems[" + k + "]", Hash = ((uint)AbItems[k].GetHashCode()).ToString()});
							}
						}
					}
					else
						//switch for clAbilityItem AbItems[k];
						fs.Write(new FSItem('P') { Name = "AbItems[" + k + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			//somment clDweller.Creature 
			if (Creature != null)
			{
				// A creature with a static object ID is written as a single 'P' item carrying that
				// ID, and Load looks it up in StaticObjects.
				if (Creature.CreatureType_ObjectID != 0)
				{
					//switch for CreatureType Creature;
					fs.Write(new FSItem('P') { Name = "Creature", ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "53C2E4ABD7C56AC3", StaticID = Creature.CreatureType_ObjectID.ToString()});
				}
				else
				{
					// An unregistered creature is written in full once; later references carry
					// only its hash.
					if (!fs.ObjSet.Contains(Creature.GetHashCode()))
					{
						fs.ObjSet.Add(Creature.GetHashCode());
						//switch for CreatureType Creature;
						Creature.Save(fs, "Creature", "53C2E4ABD7C56AC3", ((uint)Creature.GetHashCode()).ToString(), "");
					}
					else
					{
						//switch for CreatureType Creature;
						fs.Write(new FSItem('P') { Name = "Creature", Hash = ((uint)Creature.GetHashCode()).ToString(), ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "53C2E4ABD7C56AC3"});
					}
				}
			}
			//somment clDweller.Population 
			if (Population != 0)
				fs.Write(new FSItem('P') { Name = "Population", FieldType = "Int", FieldID = "6142E4ABEB24CBC8", Value = Population.ToString()});
			//somment clDweller.Reputation 
			if (Reputation != null)
			{
				// Reputation follows the same rules as Creature.
				if (Reputation.clReputation_ObjectID != 0)
				{
					//switch for clReputation Reputation;
					fs.Write(new FSItem('P') { Name = "Reputation", ClassID = "67428580189F5142", FieldType = "Class", FieldID = "1282E4ABDD969D14", StaticID = Reputation.clReputation_ObjectID.ToString()});
				}
				else
				{
					if (!fs.ObjSet.Contains(Reputation.GetHashCode()))
					{
						fs.ObjSet.Add(Reputation.GetHashCode());
						//switch for clReputation Reputation;
						Reputation.Save(fs, "Reputation", "1282E4ABDD969D14", ((uint)Reputation.GetHashCode()).ToString(), "");
					}
					else
					{
						//switch for clReputation Reputation;
						fs.Write(new FSItem('P') { Name = "Reputation", Hash = ((uint)Reputation.GetHashCode()).ToString(), ClassID = "67428580189F5142", FieldType = "Class", FieldID = "1282E4ABDD969D14"});
					}
				}
			}
			//somment clDweller.ReputationChanges 
			if (ReputationChanges != 0)
				fs.Write(new FSItem('P') { Name = "ReputationChanges", FieldType = "Int", FieldID = "1A02E4ABEE075E3A", Value = ReputationChanges.ToString()});
			// Closes this object. Load stops at the first 'E' item it reads, so nested objects
			// must consume their own closing items.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file is ignored and the object keeps its current values.
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg))
				{
					Load(sr);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}
		public override void Load(FileStringLoader sr)
		{
			// Reads items until an 'E' item or the end of the data and dispatches on FieldID, so
			// fields may come in any order. Items with other field IDs match no case and are
			// passed over. Fields with no item keep their current values, which matches Save
			// leaving out zero scalars.
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
				case "31826FA7165422C5": //somment clDweller.ID System.int64
					{
						FSItem cItem = item;
						//somment clDweller.ID 
						if (item.FieldType == "Long")
						{
							// This check is only true for an 'E' item, which cannot reach here
							// because the loop returns on any 'E' first.
							if (cItem.Mode == 'E' ? cItem.FieldID == "31826FA7165422C5" : false)
								continue;
							//somment clDweller.ID 
							ID = cItem.AsLong();
						}
						else if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "31826FA7165422C5"))
						{
							// When the stored type does not match, items are discarded until an
							// 'E' item with this field's ID appears or the data ends.
							do
							{
								cItem = sr.Read();
							} while ((cItem.Mode != 'E' || cItem.FieldID != "31826FA7165422C5") && !sr.EndFile);
						}
					}
					break;
				case "1759FEC925AAF072": //somment clDweller.AbItems List<clAbilityItem>
					{
						FSItem cItem = item;
						//somment clDweller.AbItems 
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
						{
							// The item after the list's opening item is the Count item written by
							// Save.
							cItem = sr.Read();
							int count;
							// A Count that does not parse leaves count at 0, which gives an empty
							// list.
							int.TryParse(cItem.Value, out count);
							//switch for clAbilityItem AbItems;
							AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
							for (int i = 0; i < count; i++)
							{
								cItem = sr.Read();
								// An early closing item ends the list; the remaining slots stay
								// null.
								if (cItem.Mode == 'E' ? cItem.FieldID == "1759FEC925AAF072" : false)
								{
									break;
								}
								long staticID = 0;
								uint objHash = 0;
								//switch for clAbilityItem AbItems[i];
								clAbilityItem objAbItems = null;
								// A static ID that parses and is registered wins over any hash.
								if (!string.IsNullOrEmpty(cItem.StaticID) && cItem.StaticID != "0") long.TryParse(cItem.StaticID, out staticID);
								if (staticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticID))
								{
									//switch for clAbilityItem AbItems[i];
									objAbItems = (clAbilityItem)LogicEngine.ClassCreator.StaticObjects[staticID];
								}
								else
								{
									if (!string.IsNullOrEmpty(cItem.Hash) && cItem.Hash != "0") uint.TryParse(cItem.Hash, out objHash);
									//switch for clAbilityItem AbItems[i];
									if (objHash != 0 && sr.Exists(objHash)) objAbItems = (clAbilityItem)sr.Objects[objHash];
									else
									{
										// Only an 'O' item has a nested body after it. A 'P' item
										// whose hash is not yet known leaves the slot null.
										if (cItem.Mode != 'P')
										{
											//switch for clAbilityItem AbItems[i];
											objAbItems = new clAbilityItem();
											// Registered under its hash before Load, so references
											// inside its own body resolve to it.
											if (objHash != 0) sr.Objects[objHash] = objAbItems;
											objAbItems.Load(sr);
										}
									}
								}
								//switch for clAbilityItem AbItems;
								AbItems[i] = objAbItems;
							}
						}
						// The element loop reads only count items, so this reads on to the list's
						// own 'E' item. For example, with count 2, the item after both elements is
						// that 'E', and reading it leaves the outer loop at the next field. If the
						// loop already stopped on that 'E', nothing more is read.
						if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "1759FEC925AAF072"))
						{
							do
							{
								cItem = sr.Read();
							} while ((cItem.Mode != 'E' || cItem.FieldID != "1759FEC925AAF072") && !sr.EndFile);
						}
					}
					break;
				case "53C2E4ABD7C56AC3": //somment clDweller.Creature LogicEngine.CreatureType
					//switch for CreatureType Creature;
					{
						FSItem cItem = item;
						//somment clDweller.Creature 
						if (item.FieldType == "Class" && item.ClassID == "124284C64C3CFB62")
						{
							//switch for CreatureType Creature;
							if (cItem.Mode == 'E' ? cItem.FieldID == "53C2E4ABD7C56AC3" : false)
								continue;
							// Resolution order: a registered static ID, then a hash already
							// loaded, then a nested object when the item is an 'O'. Otherwise
							// Creature becomes null.
							long staticID = 0;
							uint objHash = 0;
							//switch for CreatureType Creature;
							CreatureType obj = null;
							if (!string.IsNullOrEmpty(cItem.StaticID) && cItem.StaticID != "0") long.TryParse(cItem.StaticID, out staticID);
							if (staticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								//switch for CreatureType Creature;
								obj = (CreatureType)LogicEngine.ClassCreator.StaticObjects[staticID];
							}
							else
							{
								if (!string.IsNullOrEmpty(cItem.Hash) && cItem.Hash != "0") uint.TryParse(cItem.Hash, out objHash);
								//switch for CreatureType Creature;
								if (objHash != 0 && sr.Exists(objHash)) obj = (CreatureType)sr.Objects[objHash];
								else
								{
									if (cItem.Mode != 'P')
									{
										//switch for CreatureType Creature;
										obj = new CreatureType();
										// Recorded in sr.Objects before loading, so later
										// hash-only items for the same creature reuse this
										// instance.
										if (objHash != 0) sr.Objects[objHash] = obj;
										obj.Load(sr);
									}
								}
							}
							//switch for CreatureType Creature;
							Creature = obj;
						}
						else if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "53C2E4ABD7C56AC3"))
						{
							do
							{
								cItem = sr.Read();
							} while ((cItem.Mode != 'E' || cItem.FieldID != "53C2E4ABD7C56AC3") && !sr.EndFile);
						}
					}
					break;
				case "6142E4ABEB24CBC8": //somment clDweller.Population System.int32
					{
						FSItem cItem = item;
						//somment clDweller.Population 
						if (item.FieldType == "Int")
						{
							// A Population of zero is never written by Save, so a missing item
							// leaves the current value in place.
							if (cItem.Mode == 'E' ? cItem.FieldID == "6142E4ABEB24CBC8" : false)
								continue;
							//somment clDweller.Population 
							Population = cItem.AsInt();
						}
						else if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "6142E4ABEB24CBC8"))
						{
							do
							{
								cItem = sr.Read();
							} while ((cItem.Mode != 'E' || cItem.FieldID != "6142E4ABEB24CBC8") && !sr.EndFile);
						}
					}
					break;
				case "1282E4ABDD969D14": //somment clDweller.Reputation LogicEngine.clReputation
					//switch for clReputation Reputation;
					{
						FSItem cItem = item;
						//somment clDweller.Reputation 
						if (item.FieldType == "Class" && item.ClassID == "67428580189F5142")
						{
							//switch for clReputation Reputation;
							if (cItem.Mode == 'E' ? cItem.FieldID == "1282E4ABDD969D14" : false)
								continue;
							// Same resolution order as Creature, for Reputation.
							long staticID = 0;
							uint objHash = 0;
							//switch for clReputation Reputation;
							clReputation obj = null;
							if (!string.IsNullOrEmpty(cItem.StaticID) && cItem.StaticID != "0") long.TryParse(cItem.StaticID, out staticID);
							if (staticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								//switch for clReputation Reputation;
								obj = (clReputation)LogicEngine.ClassCreator.StaticObjects[staticID];
							}
							else
							{
								if (!string.IsNullOrEmpty(cItem.Hash) && cItem.Hash != "0") uint.TryParse(cItem.Hash, out objHash);
								//switch for clReputation Reputation;
								if (objHash != 0 && sr.Exists(objHash)) obj = (clReputation)sr.Objects[objHash];
								else
								{
									if (cItem.Mode != 'P')
									{
										//switch for clReputation Reputation;
										obj = new clReputation();
										// Recorded in sr.Objects before loading, so later
										// hash-only items for the same reputation reuse this
										// instance.
										if (objHash != 0) sr.Objects[objHash] = obj;
										obj.Load(sr);
									}
								}
							}
							//switch for clReputation Reputation;
							Reputation = obj;
						}
						else if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "1282E4ABDD969D14"))
						{
							do
							{
								cItem = sr.Read();
							} while ((cItem.Mode != 'E' || cItem.FieldID != "1282E4ABDD969D14") && !sr.EndFile);
						}
					}
					break;
				case "1A02E4ABEE075E3A": //somment clDweller.ReputationChanges System.int32
					{
						FSItem cItem = item;
						//somment clDweller.ReputationChanges 
						if (item.FieldType == "Int")
						{
							// Same type check and skip rule as the other int field, Population.
							if (cItem.Mode == 'E' ? cItem.FieldID == "1A02E4ABEE075E3A" : false)
								continue;
							//somment clDweller.ReputationChanges 
							ReputationChanges = cItem.AsInt();
						}
						else if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "1A02E4ABEE075E3A"))
						{
							do
							{
								cItem = sr.Read();
							} while ((cItem.Mode != 'E' || cItem.FieldID != "1A02E4ABEE075E3A") && !sr.EndFile);
						}
					}
					break;
				}
			}
		}
		public override void LoadMod(string data)
		{
			// Parses the text, finds the "clDweller" tag, and applies it only when the tag has
			// fields. RootObject is freed in the finally block whether or not LoadMod throws.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					//somment clDweller.ClassID 
					ReadItem tag = sr.RootObject.ReadObject("clDweller");
					try
					{
						if ((tag != null) && (tag.Fields != null) && (tag.Fields.Count > 0))
						{
							LoadMod(tag);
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
		public override void LoadMod(ReadItem sr)
		{
			// Applies a partial overlay: only keys present in sr change this object. A null sr
			// changes nothing.
			if (sr == null) return;
			long staticID = 0;
			ReadItem tagObj;
			//somment clDweller.ID 
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			//somment clDweller.AbItems 
			tagObj = sr.ReadObject("AbItems");
			if (tagObj != null)
			{
				// Each entry under AbItems is matched to an existing element by its
				// StaticObjectID. Entries with no ID or a zero ID are passed over.
				foreach (KeyValuePair<string, ReadItem> item in tagObj.Fields)
				{
					long initID = 0;
					if (item.Value.Exists("StaticObjectID")) initID = item.Value.ReadInt64("StaticObjectID");
					if (initID != 0)
					{
						clAbilityItem obj = null;
						// Assumes AbItems is non-null.
						foreach (clAbilityItem s in AbItems)
						{
							if (s != null && s.Static_ObjectID == initID)
							{
								obj = s;
								break;
							}
						}
						if (obj != null)
						{
							//switch for clAbilityItem AbItems;
							obj.LoadMod(item.Value);
						}
						else
						{
							// An ID with no matching element creates a new item from the entry,
							// appends it, and registers it under that ID in both StaticObjects and
							// AllStaticObjects. Later references by that ID then resolve to it.
							if (sr.Exists("AbItems"))
							{
								obj = new clAbilityItem();
								//switch for clAbilityItem AbItems;
								obj.LoadMod(item.Value);
								AbItems.Add(obj);
								if (item.Value.Exists("StaticObjectID"))
								{
									obj.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			//somment clDweller.Creature 
			if (sr.Exists("Creature"))
			{
				tagObj = sr.ReadObject("Creature");
				if (tagObj != null)
				{
					// ValueID replaces the reference with a registered static object. An unknown
					// ID leaves the current Creature. Without ValueID, the existing Creature is
					// modified in place from its own tag.
					if (tagObj.Exists("ValueID"))
					{
						staticID = tagObj.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Creature = (LogicEngine.CreatureType)ClassCreator.AllStaticObjects[staticID];
					}
					else
					{
						//switch for LogicEngine.CreatureType Creature;
						Creature.LoadMod(tagObj);
					}
				}
			}
			//somment clDweller.Population 
			if (sr.Exists("Population"))
			{
				// Scalars change only when their key is present.
				Population = sr.ReadInt32("Population");
			}
			//somment clDweller.Reputation 
			if (sr.Exists("Reputation"))
			{
				// Same ValueID and in-place rules as Creature above.
				tagObj = sr.ReadObject("Reputation");
				if (tagObj != null)
				{
					if (tagObj.Exists("ValueID"))
					{
						staticID = tagObj.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Reputation = (clReputation)ClassCreator.AllStaticObjects[staticID];
					}
					else
					{
						Reputation.LoadMod(tagObj);
					}
				}
			}
			//somment clDweller.ReputationChanges 
			if (sr.Exists("ReputationChanges"))
			{
				ReputationChanges = sr.ReadInt32("ReputationChanges");
			}
		}
		public override void InitMod(string data)
		{
			// Same parse, lookup and cleanup steps as LoadMod(string), but the tag is passed to
			// InitMod.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					//somment clDweller.ClassID 
					ReadItem tag = sr.RootObject.ReadObject("clDweller");
					try
					{
						if ((tag != null) && (tag.Fields != null) && (tag.Fields.Count > 0))
						{
							InitMod(tag);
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
		public override void InitMod(ReadItem sr)
		{
			// Unlike LoadMod, changes no scalars and creates no new elements. Matching ability
			// items get their own InitMod, and Creature and Reputation are only repointed through
			// ValueID.
			if (sr == null) return;
			long staticID = 0;
			ReadItem tagObj;
			//somment clDweller.AbItems 
			tagObj = sr.ReadObject("AbItems");
			if (tagObj != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in tagObj.Fields)
				{
					long initID = 0;
					if (item.Value.Exists("StaticObjectID")) initID = item.Value.ReadInt64("StaticObjectID");
					if (initID != 0)
					{
						clAbilityItem obj = null;
						// Elements are matched on Static_ObjectID; an entry with no matching
						// element is passed over.
						foreach (clAbilityItem s in AbItems)
						{
							if (s != null && s.Static_ObjectID == initID)
							{
								obj = s;
								break;
							}
						}
						if (obj != null)
						{
							//switch for clAbilityItem AbItems;
							obj.InitMod(item.Value);
						}
					}
				}
			}
			//somment clDweller.Creature 
			if (sr.Exists("Creature"))
			{
				tagObj = sr.ReadObject("Creature");
				if (tagObj != null)
				{
					if (tagObj.Exists("ValueID"))
					{
						staticID = tagObj.ReadInt64("ValueID");
						// A ValueID that is zero or not in AllStaticObjects leaves the current
						// Creature in place.
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Creature = (LogicEngine.CreatureType)ClassCreator.AllStaticObjects[staticID];
					}
				}
			}
			//somment clDweller.Reputation 
			if (sr.Exists("Reputation"))
			{
				tagObj = sr.ReadObject("Reputation");
				if (tagObj != null)
				{
					if (tagObj.Exists("ValueID"))
					{
						staticID = tagObj.ReadInt64("ValueID");
						// A ValueID that is zero or not in AllStaticObjects leaves the current
						// Reputation in place.
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Reputation = (clReputation)ClassCreator.AllStaticObjects[staticID];
					}
				}
			}
		}
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to the class name, the same default Deserialize uses.
			if (tag_name == "") tag_name = "clDweller";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clDweller";
			if (sw == null) sw = new GStringWriter();
		
			sw.WriteObject(tag_name);
			// Deserialize compares this constant with the stored ClassID and fills the object only
			// when they match.
			sw.WriteField("ClassID", 126915166179861523);
			//somment clDweller.ID 
			sw.WriteField("ID", ID);
			//somment clDweller.AbItems 
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] != null)
					{
						if (AbItems[k].clAbilityItem_ObjectID != 0)
						{
							// A registered item is written as an ObjectID field. A null element
							// writes nothing, so Deserialize leaves that slot null in the list it
							// sizes from Count.
							sw.WriteField("AbItems["+k+"].ObjectID", AbItems[k].clAbilityItem_ObjectID);
						}
						else
						{
							// The hash code is always written; the nested object follows only the
							// first time. Later elements with the same hash write only the Hash
							// field, which Deserialize resolves through StringReader.Objects.
							sw.WriteField("AbItems["+k+"].Hash", AbItems[k].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[k].GetHashCode()))
							{
								//switch for clAbilityItem AbItems[k];
								AbItems[k].Serialize(sw, "AbItems["+k+"]");
								sw.ObjSet.Add(AbItems[k].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			//somment clDweller.Creature 
			if (Creature != null)
			{
				if (Creature.CreatureType_ObjectID != 0)
				{
					sw.WriteField("Creature.ObjectID", Creature.CreatureType_ObjectID);
				}
				else
				{
					// Same hash and first-time rule as list elements, for the Creature reference.
					sw.WriteField("Creature.Hash", Creature.GetHashCode());
					if (!sw.ObjSet.Contains(Creature.GetHashCode()))
					{
						//switch for CreatureType Creature;
						Creature.Serialize(sw, "Creature");
						sw.ObjSet.Add(Creature.GetHashCode());
					}
				}
			}
			//somment clDweller.Population 
			sw.WriteField("Population", Population);
			//somment clDweller.Reputation 
			if (Reputation != null)
			{
				if (Reputation.clReputation_ObjectID != 0)
				{
					sw.WriteField("Reputation.ObjectID", Reputation.clReputation_ObjectID);
				}
				else
				{
					// Same hash and first-time rule as list elements, for the Reputation
					// reference.
					sw.WriteField("Reputation.Hash", Reputation.GetHashCode());
					if (!sw.ObjSet.Contains(Reputation.GetHashCode()))
					{
						//switch for clReputation Reputation;
						Reputation.Serialize(sw, "Reputation");
						sw.ObjSet.Add(Reputation.GetHashCode());
					}
				}
			}
			//somment clDweller.ReputationChanges 
			sw.WriteField("ReputationChanges", ReputationChanges);
			// The closing tag must carry the same name as the opening one.
			sw.WriteEndObject(tag_name);
		}
		public static clDweller Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when the tag is missing or empty. When the stored ClassID differs, it
			// returns a new object with only default values.
			if (tag_name == "") tag_name = "clDweller";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					//somment clDweller.ClassID 
					ReadItem tag = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((tag != null) && (tag.Fields != null) && (tag.Fields.Count > 0))
						{
							clDweller obj = new clDweller();
							long ClassID = tag.ReadInt64("ClassID");
							if (ClassID == 126915166179861523) obj.Deserialize(tag, isStatic);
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
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// References are reset first, so anything the data does not mention ends up null.
			// AbItems ends up an empty list rather than null.
			AbItems = new List<clAbilityItem>();
			Creature = null;
			Reputation = null;
			if (sr != null)
			{
				int hash = 0;
				long staticID = 0;
				ReadItem findObj = null;
				//somment clDweller.ID 
				if ((sr.Exists("StaticObjectID") & isStatic))
				{
					clDweller_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clDweller_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clDweller_ObjectID)) ClassCreator.AllStaticObjects[clDweller_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				//somment clDweller.AbItems 
				findObj = sr.ReadObject("AbItems");
				if (findObj != null)
				{
					// The list is sized from Count and filled with nulls. A slot whose ObjectID is
					// not registered, or that has no key, stays null.
					int count = findObj.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for (int i = 0; i < count; i++)
					{
						if (findObj.Exists("AbItems["+i+"].ObjectID"))
						{
							staticID = findObj.ReadInt64("AbItems["+i+"].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								//switch for clAbilityItem AbItems[i];
								AbItems[i] = (clAbilityItem)LogicEngine.ClassCreator.StaticObjects[staticID];
							}
						}
						else if ((findObj.Exists("AbItems["+i+"]")) || (findObj.Exists("AbItems["+i+"].Hash")))
						{
							// A hash already seen reuses that object. Otherwise a new item is
							// built from the nested tag and, when the hash is non-zero, recorded
							// so that later elements can share it.
							hash = findObj.ReadInt32("AbItems["+i+"].Hash");
							if (hash != 0 && findObj.StringReader.Exists(hash))
							{
								//switch for clAbilityItem AbItems[i];
								AbItems[i] = (clAbilityItem)findObj.StringReader.Objects[hash];
							}
							else
							{
								//switch for clAbilityItem AbItems[i];
								AbItems[i] = new clAbilityItem();
								//switch for clAbilityItem AbItems[i];
								ReadItem tagA = findObj.ReadObject("AbItems["+i+"]");
								//switch for clAbilityItem AbItems[i];
								AbItems[i].Deserialize(tagA, isStatic);
								if (hash != 0) findObj.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}
				//somment clDweller.Creature 
				if (sr.Exists("Creature.ObjectID"))
				{
					// An unregistered or zero ObjectID leaves Creature null after the reset above.
					staticID = sr.ReadInt64("Creature.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Creature = (LogicEngine.CreatureType)ClassCreator.StaticObjects[staticID];
				}
				else if ((sr.Exists("Creature")) || (sr.Exists("Creature.Hash")))
				{
					//switch for CreatureType Creature;
					hash = sr.ReadInt32("Creature.Hash");
					//switch for CreatureType Creature;
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						//switch for CreatureType Creature;
						Creature = (LogicEngine.CreatureType)sr.StringReader.Objects[hash];
					}
					else
					{
						//switch for CreatureType Creature;
						Creature = new LogicEngine.CreatureType();
						//switch for CreatureType Creature;
						ReadItem tagA = sr.ReadObject("Creature");
						//switch for CreatureType Creature;
						Creature.Deserialize(tagA, isStatic);
						//switch for CreatureType Creature;
						if (hash != 0) sr.StringReader.Objects[hash] = Creature;
					}
				}
				//somment clDweller.Population 
				Population = sr.ReadInt32("Population");
				//somment clDweller.Reputation 
				if (sr.Exists("Reputation.ObjectID"))
				{
					// Reputation follows the same ObjectID, hash and nested-tag rules as Creature.
					staticID = sr.ReadInt64("Reputation.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Reputation = (clReputation)ClassCreator.StaticObjects[staticID];
				}
				else if ((sr.Exists("Reputation")) || (sr.Exists("Reputation.Hash")))
				{
					//switch for clReputation Reputation;
					hash = sr.ReadInt32("Reputation.Hash");
					//switch for clReputation Reputation;
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						//switch for clReputation Reputation;
						Reputation = (LogicEngine.clReputation)sr.StringReader.Objects[hash];
					}
					else
					{
						//switch for clReputation Reputation;
						Reputation = new LogicEngine.clReputation();
						//switch for clReputation Reputation;
						ReadItem tagA = sr.ReadObject("Reputation");
						//switch for clReputation Reputation;
						Reputation.Deserialize(tagA, isStatic);
						//switch for clReputation Reputation;
						if (hash != 0) sr.StringReader.Objects[hash] = Reputation;
					}
				}
				//somment clDweller.ReputationChanges 
				ReputationChanges = sr.ReadInt32("ReputationChanges");
			}
		}
	}
}
