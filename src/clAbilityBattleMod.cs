/*
 * Ties an ability mod to a battle target or a list of targets, along with four integer powers, and
 * moves that state through four separate persistence formats. The first is a positional binary
 * form, and the second is a version-tolerant binary form with per-field keys and skip offsets. The
 * third is an item stream read back by Load, and the fourth is a tagged text form with LoadMod and
 * InitMod overlays. Each format writes a referenced object as null, as a static id resolved
 * through ClassCreator's registries, or as a per-instance hash, so a shared object's body is
 * emitted once. Each reader must be paired with its own writer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
	public class clAbilityBattleMod : ISerializeBin
	{
		/// <summary>
		/// Raised only at the end of the parameterless constructor, so subscribers see default
		/// field values. The copy constructor does not raise it. DeserializeObject and
		/// DeserializeObjectVersionSafe raise it before any data is read into the new object.
		/// </summary>
		public static Action<clAbilityBattleMod> OnObjectCreated;

		#region EditorForPlugin
		public string EditorObjectName { get; set; }

		/// <summary>
		/// Set to a nonzero value only by Deserialize when isStatic is true and a StaticObjectID
		/// field is present. None of this class's own writers emit it.
		/// </summary>
		public long clAbilityBattleMod_ObjectID;
		public long Static_ObjectID { get { return clAbilityBattleMod_ObjectID; } }

		/// <summary>
		/// Needs AbilityMod, its AbilityItem and Target all non-null to build the "hits" text. A
		/// mod that carries only a Targets list falls back to the fixed placeholder message.
		/// </summary>
		public override string ToString() {
			if (AbilityMod != null && AbilityMod.AbilityItem != null && Target != null)
				return AbilityMod.AbilityItem + " hits " + Target;
			else
				return "*Not enough data in Ability Battle Mod";
		}

		/// <summary>
		/// Builds a new mod for a single target and wraps it in a clRollObj, with priority stored
		/// as the roll object's Possibility. The Targets list keeps its default empty value.
		/// </summary>
		public static clRollObj Create(clAbilityMod ability, clBattleUnit target, int priority) {
			var ability_mod = new clAbilityBattleMod() {
				AbilityMod = ability,
				Target = target
			};
			return new clRollObj() {
				Object = ability_mod,
				Possibility = priority
			};
		}
		#endregion EditorOnly
		#region EditorOnly
		/// <summary>
		/// Signature of a per-field reader. Each reader consumes exactly the bytes that
		/// SerializeBinVersionSafe wrote for one field value and assigns that value onto obj.
		/// </summary>
		private delegate void DReadclAbilityBattleModField(GBufferReader br, clAbilityBattleMod obj);
		/// <summary>
		/// Shared by all instances and filled once by the static constructor.
		/// DeserializeFieldVersionSafe dispatches on it by field key.
		/// </summary>
		static Dictionary <string, DReadclAbilityBattleModField> ReadField;
		/// <summary>
		/// Registers the same reader twice for every field. The first key is built from the pair of
		/// longs, and SerializeBinVersionSafe writes it first in the field header. The second key
		/// is built from the field name and type name, and it is written second.
		/// DeserializeFieldVersionSafe tries the first key and falls back to the second, so a field
		/// can still be read when only one of the two keys matches.
		/// </summary>
		static clAbilityBattleMod()
		{
			ReadField = new Dictionary <string, DReadclAbilityBattleModField>();
			Dictionary <string, DReadclAbilityBattleModField> d = ReadField; string k = Utils.GetHash("AbilityMod", "clAbilityMod");
			DReadclAbilityBattleModField f;
			ReadField[Utils.GetHash(5142239628707903124L, 7172135779467397609L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				int readHash = 0;
				readHash = br.ReadInt32();
				// Reference tag. -1 means null. -2 is followed by an Int64 static id, and a zero
				// or unregistered id yields null. A hash this reader has already seen reuses that
				// instance. Any other value is followed by a class name and the object's
				// version-safe body.
				if (readHash == -1)
					obj.AbilityMod = null;
				else
				if (readHash == -2)
				{
					long index = br.ReadInt64();
					if (index != 0 && ClassCreator.StaticObjects.ContainsKey(index))
						obj.AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[index];
					else
						obj.AbilityMod = null;
				}
				else if (br.ContainReadObject(readHash))
					obj.AbilityMod = (clAbilityMod)br.GetReadObject(readHash);
				else
				{
					obj.AbilityMod = ClassCreator.Create(br.ReadString()) as clAbilityMod;
					if (obj.AbilityMod != null)
					{
						// The object is registered under its hash before its body is read. A
						// reference back to it from inside that body therefore resolves to this
						// same instance instead of creating another one.
						br.AddToReadObject(readHash, obj.AbilityMod);
						obj.AbilityMod.DeserializeBinVersionSafe(br);
					}
				}
			};
			d[k] = f;
			Dictionary <string, DReadclAbilityBattleModField> targetDict = ReadField; string targetKey = Utils.GetHash("Target", "clBattleUnit");
			ReadField[Utils.GetHash(6511322560054961488L, 5645148237959795006L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				int readHash = 0;
				readHash = br.ReadInt32();
				if (readHash == -1)
					obj.Target = null;
				else
				if (readHash == -2)
				{
					long index = br.ReadInt64();
					if (index != 0 && ClassCreator.StaticObjects.ContainsKey(index))
						obj.Target = (clBattleUnit)ClassCreator.StaticObjects[index];
					else
						obj.Target = null;
				}
				else if (br.ContainReadObject(readHash))
					obj.Target = (clBattleUnit)br.GetReadObject(readHash);
				else
				{
					obj.Target = ClassCreator.Create(br.ReadString()) as clBattleUnit;
					if (obj.Target != null)
					{
						br.AddToReadObject(readHash, obj.Target);
						obj.Target.DeserializeBinVersionSafe(br);
					}
				}
			};
			targetDict[targetKey] = f;
			Dictionary <string, DReadclAbilityBattleModField> targetsDict = ReadField; string targetsKey = Utils.GetHash("Targets", "List<clBattleUnit>");
			ReadField[Utils.GetHash(1553299523651374526L, 5645148237959795006L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				int readLen = 0, readHash = 0;
				// The list is encoded as -1 for a null list, or as a count followed by one
				// reference tag per element. For example, a list holding a static unit with id 5
				// and then a null reads as 2, -2, 5, -1. Null elements are kept as null slots, so
				// the count and positions survive.
				readLen = br.ReadInt32();
				if (readLen == -1)
					obj.Targets = null;
				else
				{
					obj.Targets = new List<clBattleUnit>();
					for (int i = 0; (i < readLen); i++)
					{
						readHash = br.ReadInt32();
						if (readHash == -1)
							obj.Targets.Add((clBattleUnit)null);
						else
						if (readHash == -2)
						{
							long index = br.ReadInt64();
							if (index != 0 && ClassCreator.StaticObjects.ContainsKey(index))
								obj.Targets.Add((clBattleUnit)ClassCreator.StaticObjects[index]);
							else
								obj.Targets.Add((clBattleUnit)null);
						}
						else if (br.ContainReadObject(readHash))
							obj.Targets.Add((clBattleUnit)br.GetReadObject(readHash));
						else
						{
							// Elements whose class name ClassCreator cannot create as a
							// clBattleUnit are still added, as null, so later indices do not
							// shift.
							clBattleUnit fld_elem = ClassCreator.Create(br.ReadString()) as clBattleUnit;
							if (fld_elem != null)
							{
								br.AddToReadObject(readHash, fld_elem);
								fld_elem.DeserializeBinVersionSafe(br);
							}
							obj.Targets.Add(fld_elem);
						}
					}
				}
			};
			targetsDict[targetsKey] = f;
			Dictionary <string, DReadclAbilityBattleModField> visibleDict = ReadField; string visibleKey = Utils.GetHash("VisiblePower", "int");
			// Integer fields carry no tag, only the raw Int32 that SerializeBinVersionSafe wrote.
			ReadField[Utils.GetHash(9179296651792384916L, 1L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				obj.VisiblePower = br.ReadInt32();
			};
			visibleDict[visibleKey] = f;
			Dictionary <string, DReadclAbilityBattleModField> realDict = ReadField; string realKey = Utils.GetHash("RealPower", "int");
			ReadField[Utils.GetHash(1397080588833556148L, 1L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				obj.RealPower = br.ReadInt32();
			};
			realDict[realKey] = f;
			Dictionary <string, DReadclAbilityBattleModField> acidDict = ReadField; string acidKey = Utils.GetHash("AcidPower", "int");
			ReadField[Utils.GetHash(6097419518303645933L, 1L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				obj.AcidPower = br.ReadInt32();
			};
			acidDict[acidKey] = f;
			Dictionary <string, DReadclAbilityBattleModField> absorbDict = ReadField; string absorbKey = Utils.GetHash("AbsorbPower", "int");
			ReadField[Utils.GetHash(2206309583868506693L, 1L)] = f = (GBufferReader br, clAbilityBattleMod obj) =>
			{
				obj.AbsorbPower = br.ReadInt32();
			};
			absorbDict[absorbKey] = f;
		}
		/// <summary>
		/// Zero means no identity has been assigned yet. Objects built by the parameterless
		/// constructor get one at once. Objects built by the copy constructor get one the first
		/// time HashID is read.
		/// </summary>
		int hashID = 0;
		/// <summary>
		/// Overridden so that every seen-set, in the binary writers, Save, CalcMaxSize and
		/// Serialize, keys objects by their HashID rather than by content.
		/// </summary>
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
		    get
		    {
		        // Once assigned, the value must not change. Writers record it the first time an
		        // object is emitted and match every later reference against it.
		        if (hashID == 0)
		            Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
		        return hashID;
		    }
		}
		#endregion EditorOnly
		/// <summary>
		/// Not written by any serializer in this class, and not copied by CopyFrom or by the copy
		/// constructor.
		/// </summary>
		public clAbilityBattleMod PrototypeObject = null;
		public clAbilityMod AbilityMod = null;
		public clBattleUnit Target = null;
		/// <summary>
		/// Starts as an empty list, but Clear, the deserializers, and the copy paths can all leave
		/// it null. Code that walks it must check for null.
		/// </summary>
		public List <clBattleUnit> Targets = new List <clBattleUnit>();
		public int VisiblePower = 0;
		public int RealPower = 0;
		public int AcidPower = 0;
		public int AbsorbPower = 0;
		/// <summary>
		/// The hash is assigned before OnObjectCreated runs, so subscribers can already use
		/// GetHashCode on the new object.
		/// </summary>
		public clAbilityBattleMod() {
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		public virtual void GetFieldList(List <object> list, bool goInDeep = false) {}
		public virtual void GetAbilityFieldList(List <object> list, bool goInDeep = false) {}
		~clAbilityBattleMod() { }

		/// <summary>
		/// Shallow copy. References are shared, and the Targets list itself is shared, so adding to
		/// one object's list changes the other's. A null source leaves this object untouched.
		/// </summary>
		public void CopyFrom(clAbilityBattleMod obj)
		{
			if (obj == null)
				return;
			AbilityMod = obj.AbilityMod;
			Target = obj.Target;
			Targets = obj.Targets;
			VisiblePower = obj.VisiblePower;
			RealPower = obj.RealPower;
			AcidPower = obj.AcidPower;
			AbsorbPower = obj.AbsorbPower;
		}

		/// <summary>
		/// Does not chain to the parameterless constructor. hashID stays zero until first read, and
		/// OnObjectCreated is not raised. A null source leaves every field at its initializer
		/// value.
		/// </summary>
		public clAbilityBattleMod(clAbilityBattleMod obj)
		{
			if (obj == null)
				return;
			if (obj.AbilityMod != null)
			{
				// Objects registered in ClassCreator.StaticObjects are shared by reference. Any
				// other object is duplicated through its own copy constructor, so the clone owns
				// private copies of non-static parts.
				if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityMod.Static_ObjectID))
					AbilityMod = obj.AbilityMod;
				else
				{
					AbilityMod = new clAbilityMod(obj.AbilityMod);
				}
			}
			else
				AbilityMod = null;
			if (obj.Target != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Target.Static_ObjectID))
					Target = obj.Target;
				else
				{
					Target = new clBattleUnit(obj.Target);
				}
			}
			else
				Target = null;
			if (obj.Targets != null)
			{
				// Builds a fresh list with the same length and order. Null entries stay null, and
				// static units are shared just as in the single-target case.
				Targets = new List <clBattleUnit>();
				for (var i = 0; (i < obj.Targets.Count); i++)
				{
					if (obj.Targets[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Targets[i].Static_ObjectID))
							Targets.Add(obj.Targets[i]);
						else
						{
							Targets.Add(new clBattleUnit(obj.Targets[i]));
						}
					}
					else
						Targets.Add((clBattleUnit)null);
				}
			}
			else
				Targets = null;
			VisiblePower = obj.VisiblePower;
			RealPower = obj.RealPower;
			AcidPower = obj.AcidPower;
			AbsorbPower = obj.AbsorbPower;
		}
		/// <summary>
		/// Calls Clear on the referenced AbilityMod and Target objects themselves, and the
		/// references stay assigned. Any other holder of those objects sees them cleared too.
		/// Targets ends up null, not empty.
		/// </summary>
		public void Clear()
		{
			if (AbilityMod != null)
				AbilityMod.Clear();
			if (Target != null)
				Target.Clear();
			if (Targets != null)
			{
				Targets.Clear();
				Targets = null;
			}
			VisiblePower = (int)(0);
			RealPower = (int)(0);
			AcidPower = (int)(0);
			AbsorbPower = (int)(0);
		}
		/// <summary>
		/// Deep clone with the sharing rules of the copy constructor, so static objects remain
		/// shared.
		/// </summary>
		public clAbilityBattleMod Clone()
		{
			return new clAbilityBattleMod(this);
		}
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The writer lives only for this call. Its seen-set therefore covers this one object
		/// graph, and each non-static object's body appears once in the returned bytes.
		/// </summary>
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
		/// Positional format: the class name, then AbilityMod, Target, Targets and the four ints,
		/// with no field keys or lengths. DeserializeBin reads in exactly this order, so adding,
		/// removing or reordering a step here must be mirrored there, or existing data will
		/// misread.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clAbilityBattleMod");
			if (AbilityMod == null)
				bw.Write(-1);
			else
			if (AbilityMod.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(AbilityMod.Static_ObjectID);
			}
			else
			{
				// The hash is always written. The body follows only on the first occurrence in
				// this writer, and the hash is recorded before the body is written. A reference
				// back to this object from inside its own body then writes just the hash.
				int hashCode = AbilityMod.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					AbilityMod.SerializeBin(bw);
				}
			}
			if (Target == null)
				bw.Write(-1);
			else
			if (Target.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Target.Static_ObjectID);
			}
			else
			{
				int hashCode = Target.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					Target.SerializeBin(bw);
				}
			}
			if (Targets == null)
				bw.Write(-1);
			else
			{
				// Count first, then one reference tag per element. A null list writes -1 where the
				// count would go.
				bw.Write(Targets.Count);
				for (var i = 0; (i < Targets.Count); i++)
				{
					if (Targets[i] == null)
						bw.Write(-1);
					else
					if (Targets[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Targets[i].Static_ObjectID);
					}
					else
					{
						int hashCode = Targets[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Targets[i].SerializeBin(bw);
						}
					}
				}
			}
			// The four powers are written last, as plain ints in a fixed order.
			bw.Write(VisiblePower);
			bw.Write(RealPower);
			bw.Write(AcidPower);
			bw.Write(AbsorbPower);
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
		/// <summary>
		/// Version-tolerant layout: the class name, then a field count, then one block per field.
		/// Each block holds a long-pair key, a name/type key, an end offset, and the field value.
		/// Unknown fields can be skipped by their end offset, and fields missing from the data keep
		/// their current values.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clAbilityBattleMod");
			// Must equal the number of field blocks written below, which is seven.
			// DeserializeBinVersionSafe reads exactly this many blocks.
			bw.Write(7);
			bw.Write(Utils.GetHash(5142239628707903124L, 7172135779467397609L));
			bw.Write(Utils.GetHash("AbilityMod", "clAbilityMod"));
			// Writes a placeholder and later overwrites it with the position just after the
			// field's value. For example, if the placeholder sits at offset 40 and the value ends
			// at 48, then 48 is written at offset 40. Nested bodies fall inside the block, so the
			// offset skips them as well.
			int hashPos = bw.Position;
			bw.Write((int)hashPos);
			int hashEnd;
			if (AbilityMod == null)
				bw.Write(-1);
			else
			if (AbilityMod.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(AbilityMod.Static_ObjectID);
			}
			else
			{
				int hashCode = AbilityMod.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					// Nested objects use their own version-safe layout, which matches the
					// DeserializeBinVersionSafe call made by the ReadField reader.
					AbilityMod.SerializeBinVersionSafe(bw);
				}
			}
			hashEnd = bw.Position;
			// The writer moves back to patch the placeholder and then returns to the block's end.
			// If the final position assignment were skipped, the next field would overwrite this
			// one.
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
			bw.Write(Utils.GetHash(6511322560054961488L, 5645148237959795006L));
			bw.Write(Utils.GetHash("Target", "clBattleUnit"));
			hashPos = bw.Position;
			bw.Write((int)hashPos);
			if (Target == null)
				bw.Write(-1);
			else
			if (Target.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Target.Static_ObjectID);
			}
			else
			{
				int hashCode = Target.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					Target.SerializeBinVersionSafe(bw);
				}
			}
			hashEnd = bw.Position;
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
			bw.Write(Utils.GetHash(1553299523651374526L, 5645148237959795006L));
			bw.Write(Utils.GetHash("Targets", "List<clBattleUnit>"));
			hashPos = bw.Position;
			bw.Write((int)hashPos);
			if (Targets == null)
				bw.Write(-1);
			else
			{
				bw.Write(Targets.Count);
				for (var i = 0; (i < Targets.Count); i++)
				{
					if (Targets[i] == null)
						bw.Write(-1);
					else
					if (Targets[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Targets[i].Static_ObjectID);
					}
					else
					{
						int hashCode = Targets[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Targets[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			hashEnd = bw.Position;
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
			bw.Write(Utils.GetHash(9179296651792384916L, 1L));
			bw.Write(Utils.GetHash("VisiblePower", "int"));
			hashPos = bw.Position;
			bw.Write((int)hashPos);
			bw.Write(VisiblePower);
			hashEnd = bw.Position;
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
			bw.Write(Utils.GetHash(1397080588833556148L, 1L));
			bw.Write(Utils.GetHash("RealPower", "int"));
			hashPos = bw.Position;
			bw.Write((int)hashPos);
			bw.Write(RealPower);
			hashEnd = bw.Position;
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
			bw.Write(Utils.GetHash(6097419518303645933L, 1L));
			bw.Write(Utils.GetHash("AcidPower", "int"));
			hashPos = bw.Position;
			bw.Write((int)hashPos);
			bw.Write(AcidPower);
			hashEnd = bw.Position;
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
			bw.Write(Utils.GetHash(2206309583868506693L, 1L));
			bw.Write(Utils.GetHash("AbsorbPower", "int"));
			hashPos = bw.Position;
			bw.Write((int)hashPos);
			bw.Write(AbsorbPower);
			hashEnd = bw.Position;
			bw.Position = hashPos;
			bw.Write((int) hashEnd);
			bw.Position = hashEnd;
		}
		#region SerializeBinDeserialize
		/// <summary>
		/// Does nothing when the file does not exist, so the object keeps its current state and the
		/// caller gets no error.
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
		/// Discards the leading class name that SerializeBin writes. Nested objects do not come
		/// through here: their class name is consumed by ClassCreator.Create in the parent's
		/// reader.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			byte[] decompr = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(decompr, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads in exactly the order SerializeBin writes, with the same reference tags as the
		/// ReadField readers. It calls the nested objects' DeserializeBin, not their version-safe
		/// reader.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int readLen = 0, readHash = 0;
			readHash = br.ReadInt32();
			if (readHash == -1)
				AbilityMod = null;
			else
			if (readHash == -2)
			{
				long index = br.ReadInt64();
				if (index != 0 && ClassCreator.StaticObjects.ContainsKey(index))
					AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[index];
				else
					AbilityMod = null;
			}
			else if (br.ContainReadObject(readHash))
				AbilityMod = (clAbilityMod)br.GetReadObject(readHash);
			else
			{
				AbilityMod = ClassCreator.Create(br.ReadString()) as clAbilityMod;
				if (AbilityMod != null)
				{
					br.AddToReadObject(readHash, AbilityMod);
					// The object is registered before its body is read, so references back to it
					// inside that body resolve to this instance.
					AbilityMod.DeserializeBin(br);
				}
			}
			readHash = br.ReadInt32();
			if (readHash == -1)
				Target = null;
			else
			if (readHash == -2)
			{
				long index = br.ReadInt64();
				if (index != 0 && ClassCreator.StaticObjects.ContainsKey(index))
					Target = (clBattleUnit)ClassCreator.StaticObjects[index];
				else
					Target = null;
			}
			else if (br.ContainReadObject(readHash))
				Target = (clBattleUnit)br.GetReadObject(readHash);
			else
			{
				Target = ClassCreator.Create(br.ReadString()) as clBattleUnit;
				if (Target != null)
				{
					br.AddToReadObject(readHash, Target);
					Target.DeserializeBin(br);
				}
			}
			readLen = br.ReadInt32();
			if (readLen == -1)
				Targets = null;
			else
			{
				// A fresh list replaces the old one. Its count comes from the stream, and null
				// slots are kept.
				Targets = new List <clBattleUnit>();
				for (int i = 0; (i < readLen); i++)
				{
					readHash = br.ReadInt32();
					if (readHash == -1)
						Targets.Add((clBattleUnit)null);
					else
					if (readHash == -2)
					{
						long index = br.ReadInt64();
						if (index != 0 && ClassCreator.StaticObjects.ContainsKey(index))
							Targets.Add((clBattleUnit)ClassCreator.StaticObjects[index]);
						else
							Targets.Add((clBattleUnit)null);
					}
					else if (br.ContainReadObject(readHash))
						Targets.Add((clBattleUnit)br.GetReadObject(readHash));
					else
					{
						clBattleUnit fld_elem = ClassCreator.Create(br.ReadString()) as clBattleUnit;
						if (fld_elem != null)
						{
							br.AddToReadObject(readHash, fld_elem);
							fld_elem.DeserializeBin(br);
						}
						Targets.Add(fld_elem);
					}
				}
			}
			VisiblePower = br.ReadInt32();
			RealPower = br.ReadInt32();
			AcidPower = br.ReadInt32();
			AbsorbPower = br.ReadInt32();
		}
		/// <summary>
		/// The constructor runs first, so OnObjectCreated fires on a default object before the
		/// bytes are applied.
		/// </summary>
		public static clAbilityBattleMod DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clAbilityBattleMod DeserializeObject(GBufferReader br)
		{
			clAbilityBattleMod obj = new clAbilityBattleMod();
			obj.DeserializeBin(br);
			return obj;
		}
		#endregion SerializeBinDeserialize
		#region SerializeBinVersionSafeDeserialize
		/// <summary>
		/// Expects the class name to have been consumed already. Fields are applied one by one, and
		/// an exception stops the loop, is reported through Error.AddError, and makes the call
		/// return false. Fields read before the failure stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ret = true;
			try
			{
				int len = br.ReadInt32(), i;
				for (i = 0; (i < len); i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				ret = false;
				Error.AddError(ex.Message, "");
			}
			return ret;
		}
		/// <summary>
		/// Reads the field header, then dispatches through ReadField by the first key and falls
		/// back to the second. If neither key is known, it jumps to the stored end offset, so one
		/// unknown field costs only a logged message.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fHash = br.ReadString();
			string fName = br.ReadString();
			int nextPos = br.ReadInt32();
			if (ReadField.ContainsKey(fHash))
				ReadField[fHash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clAbilityBattleMod." + fName+" not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(fName))
					ReadField[fName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clAbilityBattleMod." + fName + " not found. Goto next field.", "");
					br.Position = nextPos;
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
		/// The class name written by SerializeBinVersionSafe is skipped here before the field
		/// blocks are read.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] decompr = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(decompr, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clAbilityBattleMod DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// As with DeserializeObject, a default object is created first. A read failure is reported
		/// through Error, and the partly filled object is still returned.
		/// </summary>
		public static clAbilityBattleMod DeserializeObjectVersionSafe(GBufferReader br)
		{
			clAbilityBattleMod obj = new clAbilityBattleMod();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion SerializeBinVersionSafeDeserialize
		#region SaveLoadFile
		/// <summary>
		/// Adds to the progress maximum the number of items Save will write for this object. That
		/// is one for the open item, one per reference, static id or repeated hash, three extra for
		/// a list (open, count and end), one per nonzero power, and one for the end item.
		/// Non-static objects seen for the first time recurse.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			int i;
			pc.MaxValue++;
			if (AbilityMod != null)
			{
				if (AbilityMod.clAbilityMod_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
				{
					// Uses the progress calculator's own seen-set, so an object reached through
					// several fields is counted in full only once, just as Save writes its body
					// only once.
					if (!pc.ObjSet.Contains(AbilityMod.GetHashCode()))
					{
						pc.ObjSet.Add(AbilityMod.GetHashCode());
						AbilityMod.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Target != null)
			{
				if (Target.clBattleUnit_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Target.GetHashCode()))
					{
						pc.ObjSet.Add(Target.GetHashCode());
						Target.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Targets != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (i = 0; i<Targets.Count; i++)
				{
					if (Targets[i] != null)
					{
						if (Targets[i].clBattleUnit_ObjectID!=0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Targets[i].GetHashCode()))
							{
								pc.ObjSet.Add(Targets[i].GetHashCode());
								Targets[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			// Zero powers add nothing because Save omits them, which keeps the maximum equal to
			// the number of items written.
			if (VisiblePower != 0) pc.IncMax(1);
			if (RealPower != 0) pc.IncMax(1);
			if (AcidPower != 0) pc.IncMax(1);
			if (AbsorbPower != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// Computes the progress total only when a progress object is given, then builds the whole
		/// stream in memory before writing the file.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] str = null;
			using (FileStringSaver strw = new FileStringSaver(prg))
			{
				// The root is written with the fixed class id as its field id and the unsigned
				// form of its hash. Load does not check these header values against anything.
				Save(strw, "clAbilityBattleMod", "6A5CDD222F102364", ((uint)GetHashCode()).ToString(), "");
				str = strw.ToArray();
			}
			File.WriteAllBytes(fileName, str);
		}
		/// <summary>
		/// Same stream as Save, but FileStringSaver is given the file name directly and handles the
		/// file output itself.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver strw = new FileStringSaver(fileName, prg))
			{
				Save(strw, "clAbilityBattleMod", "6A5CDD222F102364", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Emits an open item, one item or nested block per non-default field, and a matching end
		/// item carrying objID. When objID is empty, the open item carries only the name, key and
		/// hash.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			int i;
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6A5CDD222F102364", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (AbilityMod != null)
			{
				if (AbilityMod.clAbilityMod_ObjectID != 0)
				{
					// A static object is written as a single property item holding its id, and its
					// body is never saved. Load resolves the id through
					// ClassCreator.StaticObjects.
					fs.Write(new FSItem('P') { Name = "AbilityMod", ClassID = "63888B7DE80609E9", FieldType = "Class", FieldID = "475CE7B293123694", StaticID = AbilityMod.clAbilityMod_ObjectID.ToString() });
				} else
				{
					// The hash is marked as seen before the nested Save, so a later or inner
					// reference writes a hash-only property item and Load reuses the instance it
					// has already built.
					if (!fs.ObjSet.Contains(AbilityMod.GetHashCode()))
					{
						fs.ObjSet.Add(AbilityMod.GetHashCode());
						AbilityMod.Save(fs, "AbilityMod", "475CE7B293123694", ((uint)AbilityMod.GetHashCode()).ToString(), "");
					} else
						fs.Write(new FSItem('P') { Name = "AbilityMod", Hash = ((uint)AbilityMod.GetHashCode()).ToString(), ClassID = "63888B7DE80609E9", FieldType = "Class", FieldID = "475CE7B293123694" });
				}
			}
			if (Target != null)
			{
				if (Target.clBattleUnit_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Target", ClassID = "4E579869C404113E", FieldType = "Class", FieldID = "5A5CDD5EB2102550", StaticID = Target.clBattleUnit_ObjectID.ToString() });
				} else
				{
					if (!fs.ObjSet.Contains(Target.GetHashCode()))
					{
						fs.ObjSet.Add(Target.GetHashCode());
						Target.Save(fs, "Target", "5A5CDD5EB2102550", ((uint)Target.GetHashCode()).ToString(), "");
					} else
						fs.Write(new FSItem('P') { Name = "Target", Hash = ((uint)Target.GetHashCode()).ToString(), ClassID = "4E579869C404113E", FieldType = "Class", FieldID = "5A5CDD5EB2102550" });
				}
			}
			if (Targets != null)
			{
				// List block: an open item, a Count item, one item or nested block per element,
				// and an end item with the list's field id. Null elements are written as a
				// property with Value "null", so positions survive.
				fs.Write(new FSItem('O') { Name = "Targets", FieldID = "158E6DAFE1060DBE", ListType = "List", FieldType = "Class", ClassID = "4E579869C404113E", Hash = ((uint)Targets.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Targets.Count.ToString() });
				for (i = 0; (i < Targets.Count); i++)
				{
					if (Targets[i] != null)
					{
						if (Targets[i].clBattleUnit_ObjectID!=0)
						{
							fs.Write(new FSItem('P') { Name = "Targets[" + i + "]", StaticID = Targets[i].clBattleUnit_ObjectID.ToString() });
						} else
						{
							if (!fs.ObjSet.Contains(Targets[i].GetHashCode()))
							{
								fs.ObjSet.Add(Targets[i].GetHashCode());
								Targets[i].Save(fs, "Targets[" + i + "]", "", ((uint)Targets[i].GetHashCode()).ToString(), "");
							} else
								fs.Write(new FSItem('P') { Name = "Targets[" + i + "]", Hash = ((uint)Targets[i].GetHashCode()).ToString() });
						}
					} else fs.Write(new FSItem('P') { Name = "Targets[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Targets", FieldID = "158E6DAFE1060DBE" });
			}
			// A zero power writes no item. Load assigns a power only when its item is present, so
			// after loading, the field holds whatever it had before, which is zero on a fresh
			// object.
			if (VisiblePower != 0)
			{
				fs.Write(new FSItem('P') { Name = "VisiblePower", FieldType = "Int", FieldID = "7F6369ABBA048394", Value = VisiblePower.ToString() });
			}
			if (RealPower != 0)
			{
				fs.Write(new FSItem('P') { Name = "RealPower", FieldType = "Int", FieldID = "13636D64BC0486B4", Value = RealPower.ToString() });
			}
			if (AcidPower != 0)
			{
				fs.Write(new FSItem('P') { Name = "AcidPower", FieldType = "Int", FieldID = "549E62BF1305B0ED", Value = AcidPower.ToString() });
			}
			if (AbsorbPower != 0)
			{
				fs.Write(new FSItem('P') { Name = "AbsorbPower", FieldType = "Int", FieldID = "1E9E62E08305B245", Value = AbsorbPower.ToString() });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// Reads the whole file into memory first, while LoadStr hands the file name to the loader.
		/// Both do nothing when the file is missing.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] stru8 = File.ReadAllBytes(fileName);
				using (FileStringLoader strr = new FileStringLoader(stru8, prg))
				{
					Load(strr);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader strr = new FileStringLoader(fileName, prg))
				{
					Load(strr);
				}
			}
		}
		/// <summary>
		/// Reads items until this object's end item or the end of the stream, dispatching by
		/// FieldID. Items with an unknown FieldID are passed over one by one. A nested Load call
		/// consumes its own block up to its end item before this loop continues.
		/// </summary>
		public void Load(FileStringLoader sr) {
			int i;
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E')
					return;
				switch (item.FieldID)
				{
				case "475CE7B293123694":
					FSItem f8 = item;
					// The type is checked before the field is used. A mismatched class id sends
					// the item to the skip branch instead of a wrong cast.
					if (item.FieldType == "Class" && item.ClassID == "63888B7DE80609E9")
					{
						if (f8.Mode == 'E' && f8.FieldID == "475CE7B293123694")
							continue;
						long fl7 = 0;
						uint fh7 = 0;
						clAbilityMod fldAbility = null;
						// Resolution order: a nonzero static id found in StaticObjects, then a
						// hash already known to this loader, then a new object built from a nested
						// block.
						if (!string.IsNullOrEmpty(f8.StaticID) && f8.StaticID != "0")
							long.TryParse(f8.StaticID, out fl7);
						if (fl7 != 0 && ClassCreator.StaticObjects.ContainsKey(fl7))
							fldAbility = (clAbilityMod)ClassCreator.StaticObjects[fl7];
						else
						{
							if (!string.IsNullOrEmpty(f8.Hash) && f8.Hash != "0")
								uint.TryParse(f8.Hash, out fh7);
							if (fh7 != 0 && sr.Exists(fh7))
								fldAbility = (clAbilityMod)sr.Objects[fh7];
							else
							{
								// Only an open item carries a nested block. A property item that
								// resolves to nothing, such as an unknown hash, leaves the field
								// null.
								if (f8.Mode != 'P')
								{
									fldAbility = new clAbilityMod();
									// Registered under its hash before loading, so hash-only
									// references inside the nested block resolve to this instance.
									if (fh7 != 0)
										sr.Objects[fh7] = fldAbility;
									fldAbility.Load(sr);
								}
							}
						}
						AbilityMod = fldAbility;
					}
					else
					{
						// The skip branch reads forward until the end item with this field's id,
						// discarding everything in between, including nested blocks.
						if (f8.Mode != 'E' || f8.Mode == 'E' && f8.FieldID != "475CE7B293123694")
						{
							do
							{
								f8 = sr.Read();
							} while ((f8.Mode != 'E' || f8.FieldID != "475CE7B293123694") && !sr.EndFile);
						}
					}
					break;
				case "5A5CDD5EB2102550":
					FSItem f7 = item;
					if (item.FieldType == "Class" && item.ClassID == "4E579869C404113E")
					{
						if (f7.Mode == 'E' && f7.FieldID == "5A5CDD5EB2102550")
							continue;
						long fl6 = 0;
						uint fh6 = 0;
						clBattleUnit fldTarget = null;
						if (!string.IsNullOrEmpty(f7.StaticID) && f7.StaticID != "0")
							long.TryParse(f7.StaticID, out fl6);
						if (fl6 != 0 && ClassCreator.StaticObjects.ContainsKey(fl6))
							fldTarget = (clBattleUnit)ClassCreator.StaticObjects[fl6];
						else
						{
							if (!string.IsNullOrEmpty(f7.Hash) && f7.Hash != "0")
								uint.TryParse(f7.Hash, out fh6);
							if (fh6 != 0 && sr.Exists(fh6))
								fldTarget = (clBattleUnit)sr.Objects[fh6];
							else
							{
								if (f7.Mode != 'P')
								{
									fldTarget = new clBattleUnit();
									if (fh6 != 0)
										sr.Objects[fh6] = fldTarget;
									fldTarget.Load(sr);
								}
							}
						}
						Target = fldTarget;
					}
					else
					{
						if (f7.Mode != 'E' || f7.Mode == 'E' && f7.FieldID != "5A5CDD5EB2102550")
						{
							do
							{
								f7 = sr.Read();
							} while ((f7.Mode != 'E' || f7.FieldID != "5A5CDD5EB2102550") && !sr.EndFile);
						}
					}
					break;
				case "158E6DAFE1060DBE":
					var f6 = item;
					if (f6.ListType == "List" && f6.FieldType == "Class" && f6.ClassID == "4E579869C404113E")
					{
						// The item after the list's open item is its Count. If the value cannot be
						// parsed, the count is 0 and an empty list is created.
						f6 = sr.Read();
						int.TryParse(f6.Value, out var targetsCount);
						// Preallocated with nulls, so elements written as "null", or ones that
						// cannot be resolved, stay null at their index. For example, a count of 3
						// with a null middle element gives a unit, null, a unit.
						Targets = new List<clBattleUnit>(new clBattleUnit[targetsCount]);
						for (i = 0; i<targetsCount; i++)
						{
							f6 = sr.Read();
							if (f6.Mode == 'E' && f6.FieldID == "158E6DAFE1060DBE")
								break;
							long flElem = 0;
							uint fhElem = 0;
							clBattleUnit fldElem = null;
							if (!string.IsNullOrEmpty(f6.StaticID) && f6.StaticID != "0")
								long.TryParse(f6.StaticID, out flElem);
							if (flElem != 0 && ClassCreator.StaticObjects.ContainsKey(flElem))
								fldElem = (clBattleUnit)ClassCreator.StaticObjects[flElem];
							else
							{
								if (!string.IsNullOrEmpty(f6.Hash) && f6.Hash != "0")
									uint.TryParse(f6.Hash, out fhElem);
								if (fhElem != 0 && sr.Exists(fhElem))
									fldElem = (clBattleUnit)sr.Objects[fhElem];
								else
								{
									if (f6.Mode != 'P')
									{
										fldElem = new clBattleUnit();
										if (fhElem != 0)
											sr.Objects[fhElem] = fldElem;
										fldElem.Load(sr);
									}
								}
							}
							Targets[i] = fldElem;
						}
					}
					// After the last element, the current item is still an element rather than the
					// list's end item. This loop consumes everything up to and including that end
					// item, so the outer loop resumes at the next field.
					if (f6.Mode != 'E' || f6.Mode == 'E' && f6.FieldID != "158E6DAFE1060DBE")
					{
						do
						{
							f6 = sr.Read();
						} while ((f6.Mode != 'E' || f6.FieldID != "158E6DAFE1060DBE") && !sr.EndFile);
					}
					break;
				case "7F6369ABBA048394":
					FSItem f5 = item;
					if (item.FieldType == "Int")
					{
						if (f5.Mode == 'E' && f5.FieldID == "7F6369ABBA048394")
							continue;
						// AsInt converts the item's value. The field is changed only when the
						// item's type is Int.
						VisiblePower = f5.AsInt();
					}
					else
					{
						if (f5.Mode != 'E' || f5.Mode == 'E' && f5.FieldID != "7F6369ABBA048394")
						{
							do
							{
								f5 = sr.Read();
							} while ((f5.Mode != 'E' || f5.FieldID != "7F6369ABBA048394") && !sr.EndFile);
						}
					}
					break;
				case "13636D64BC0486B4":
					FSItem f4 = item;
					if (item.FieldType == "Int")
					{
						if (f4.Mode == 'E' && f4.FieldID == "13636D64BC0486B4")
							continue;
						RealPower = f4.AsInt();
					}
					else
					{
						if (f4.Mode != 'E' || f4.Mode == 'E' && f4.FieldID != "13636D64BC0486B4")
						{
							do
							{
								f4 = sr.Read();
							} while ((f4.Mode != 'E' || f4.FieldID != "13636D64BC0486B4") && !sr.EndFile);
						}
					}
					break;
				case "549E62BF1305B0ED":
					FSItem f3 = item;
					if (item.FieldType == "Int")
					{
						if (f3.Mode == 'E' && f3.FieldID == "549E62BF1305B0ED")
							continue;
						AcidPower = f3.AsInt();
					}
					else
					{
						if (f3.Mode != 'E' || f3.Mode == 'E' && f3.FieldID != "549E62BF1305B0ED")
						{
							do
							{
								f3 = sr.Read();
							} while ((f3.Mode != 'E' || f3.FieldID != "549E62BF1305B0ED") && !sr.EndFile);
						}
					}
					break;
				case "1E9E62E08305B245":
					FSItem f2 = item;
					if (item.FieldType == "Int")
					{
						if (f2.Mode == 'E' && f2.FieldID == "1E9E62E08305B245")
							continue;
						AbsorbPower = f2.AsInt();
					}
					else
					{
						if (f2.Mode != 'E' || f2.Mode == 'E' && f2.FieldID != "1E9E62E08305B245")
						{
							do
							{
								f2 = sr.Read();
							} while ((f2.Mode != 'E' || f2.FieldID != "1E9E62E08305B245") && !sr.EndFile);
						}
					}
					break;
				}
			}
		}
		/// <summary>
		/// Parses text and applies it as an overlay onto this existing object. It looks only for a
		/// root child named after this class, and only when that child has fields. The parsed tree
		/// is freed even if applying throws.
		/// </summary>
		public void LoadMod(string data) {
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem objReadItem = sr.RootObject.ReadObject("clAbilityBattleMod");
					try
					{
						if ((objReadItem != null) && ( objReadItem.Fields != null) && (objReadItem.Fields.Count > 0))
						{
							LoadMod(objReadItem);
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
		/// Overlay semantics: only the keys present change anything. A ValueID swaps a reference to
		/// an object registered in ClassCreator.AllStaticObjects. Without one, the nested data is
		/// applied to the currently referenced object in place, so that reference must already be
		/// set.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if (sr == null)
				return;
			int hash = 0;
			long id = 0;
			ReadItem el = null;
			ReadItem items = null;
			if (sr.Exists("AbilityMod"))
			{
				el = sr.ReadObject("AbilityMod");
				if (el != null)
				{
					if (el.Exists("ValueID"))
					{
						id = el.ReadInt64("ValueID");
						// An id that is zero or not registered leaves the current reference
						// unchanged rather than clearing it.
						if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							AbilityMod = (clAbilityMod)ClassCreator.AllStaticObjects[id];
					}
					else
					{
						AbilityMod.LoadMod(el);
					}
				}
			}
			if (sr.Exists("Target"))
			{
				el = sr.ReadObject("Target");
				if (el != null)
				{
					if (el.Exists("ValueID"))
					{
						id = el.ReadInt64("ValueID");
						if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							Target = (clBattleUnit)ClassCreator.AllStaticObjects[id];
					}
					else
					{
						Target.LoadMod(el);
					}
				}
			}
			// List entries are matched to existing targets by StaticObjectID. A match is updated
			// in place, and an entry without a nonzero StaticObjectID is ignored.
			items = sr.ReadObject("Targets");
			if (items != null)
			{
				foreach (var element in items.Fields)
				{
					long staticID = 0;
					if (element.Value.Exists("StaticObjectID"))
						staticID = element.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clBattleUnit item = null;
						foreach (var el2 in Targets)
						{
							if (el2 != null && el2.Static_ObjectID == staticID)
							{
								item = el2;
								break;
							}
						}
						if (item != null)
						{
							item.LoadMod(element.Value);
						}
						else
						{
							if (sr.Exists("Targets"))
							{
								// An unmatched id creates a new unit, applies the entry to it,
								// appends it, and registers it under that id in both StaticObjects
								// and AllStaticObjects. Later references by that id then resolve
								// to it.
								item = new clBattleUnit();
								item.LoadMod(element.Value);
								Targets.Add(item);
								if (element.Value.Exists("StaticObjectID"))
								{
									item.clBattleUnit_ObjectID = element.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[item.clBattleUnit_ObjectID] = item;
									ClassCreator.AllStaticObjects[item.clBattleUnit_ObjectID] = item;
								}
							}
						}
					}
				}
			}
			// Powers change only when their key is present, so a partial overlay keeps the other
			// values.
			if (sr.Exists("VisiblePower"))
			{
				VisiblePower = sr.ReadInt32("VisiblePower");
			}
			if (sr.Exists("RealPower"))
			{
				RealPower = sr.ReadInt32("RealPower");
			}
			if (sr.Exists("AcidPower"))
			{
				AcidPower = sr.ReadInt32("AcidPower");
			}
			if (sr.Exists("AbsorbPower"))
			{
				AbsorbPower = sr.ReadInt32("AbsorbPower");
			}
		}

		/// <summary>
		/// Same wrapper as the string LoadMod: it parses the text, applies the root child named
		/// after this class, and frees the tree afterwards.
		/// </summary>
		public void InitMod(string data) {
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem objReadItem = sr.RootObject.ReadObject("clAbilityBattleMod");
					try
					{
						if ((objReadItem != null) && ( objReadItem.Fields != null) && (objReadItem.Fields.Count > 0))
						{
							InitMod(objReadItem);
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
		/// A narrower pass than LoadMod. It swaps AbilityMod and Target only by ValueID, runs
		/// InitMod on existing targets matched by StaticObjectID, and never creates targets or
		/// touches the powers.
		/// </summary>
		public void InitMod(ReadItem sr) {
			if (sr == null)
				return;
			int hash = 0;
			long id = 0;
			ReadItem el = null;
			ReadItem items = null;
			if (sr.Exists("AbilityMod"))
			{
				el = sr.ReadObject("AbilityMod");
				if (el != null)
				{
					if (el.Exists("ValueID"))
					{
						id = el.ReadInt64("ValueID");
						if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							AbilityMod = (clAbilityMod)ClassCreator.AllStaticObjects[id];
					}
				}
			}
			if (sr.Exists("Target"))
			{
				el = sr.ReadObject("Target");
				if (el != null)
				{
					if (el.Exists("ValueID"))
					{
						id = el.ReadInt64("ValueID");
						if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							Target = (clBattleUnit)ClassCreator.AllStaticObjects[id];
					}
				}
			}
			items = sr.ReadObject("Targets");
			if (items != null)
			{
				foreach (var element in items.Fields)
				{
					long staticID = 0;
					if (element.Value.Exists("StaticObjectID"))
						staticID = element.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clBattleUnit item = null;
						foreach (var el2 in Targets)
						{
							if (el2 != null && el2.Static_ObjectID == staticID)
							{
								item = el2;
								break;
							}
						}
						if (item != null)
						{
							item.InitMod(element.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag name falls back to the class name. Deserialize applies the same default, so
		/// both sides agree on the root tag.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clAbilityBattleMod";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a tagged object: the fixed ClassID, then each reference as ObjectID or Hash, with
		/// a nested object written once per writer, then the list, then all four powers, including
		/// zeros.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{	
			if (tag_name == "") tag_name = "clAbilityBattleMod";
			if (sw == null)
				sw = new GStringWriter();
			
			sw.WriteObject(tag_name);
				sw.WriteField("ClassID", 7664243804765954916L);
				if (AbilityMod != null)
				{
					if (AbilityMod.clAbilityMod_ObjectID != 0)
					{
						sw.WriteField("AbilityMod.ObjectID", AbilityMod.clAbilityMod_ObjectID);
					} else
					{
						// The hash is written on every reference, but the nested body only on
						// first sight. Deserialize reuses an object once its hash is known.
						sw.WriteField("AbilityMod.Hash", AbilityMod.GetHashCode());
						if (!sw.ObjSet.Contains(AbilityMod.GetHashCode()))
						{
							AbilityMod.Serialize(sw, "AbilityMod");
							sw.ObjSet.Add(AbilityMod.GetHashCode());
						}
					}
				}
				if (Target != null)
				{
					if (Target.clBattleUnit_ObjectID != 0)
					{
						sw.WriteField("Target.ObjectID", Target.clBattleUnit_ObjectID);
					} else
					{
						sw.WriteField("Target.Hash", Target.GetHashCode());
						if (!sw.ObjSet.Contains(Target.GetHashCode()))
						{
							Target.Serialize(sw, "Target");
							sw.ObjSet.Add(Target.GetHashCode());
						}
					}
				}
				// Count includes null elements, but a null element writes no field. On reading,
				// its preallocated slot simply stays null.
				if (Targets != null)
				{
					sw.WriteObject("Targets");
					sw.WriteField("Count", Targets.Count);
					for (int i = 0; (i < Targets.Count); i++)
					{
						if (Targets[i] != null)
						{
							if (Targets[i].clBattleUnit_ObjectID!=0)
							{
								sw.WriteField("Targets[" + i + "].ObjectID", Targets[i].clBattleUnit_ObjectID);
							} else
							{
								sw.WriteField("Targets[" + i + "].Hash", Targets[i].GetHashCode());
								if (!sw.ObjSet.Contains(Targets[i].GetHashCode()))
								{
									Targets[i].Serialize(sw, "Targets[" + i + "]");
									sw.ObjSet.Add(Targets[i].GetHashCode());
								}
							}
						}
					}
					sw.WriteEndObject("Targets");
				}
				// Unlike Save, zero powers are written here, so Deserialize always finds these
				// keys.
				sw.WriteField("VisiblePower", VisiblePower);
				sw.WriteField("RealPower", RealPower);
				sw.WriteField("AcidPower", AcidPower);
				sw.WriteField("AbsorbPower", AbsorbPower);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tagged object is missing or has no fields. If ClassID differs from
		/// the constant written by Serialize, a default object is returned with nothing applied.
		/// The parsed tree is freed in every case.
		/// </summary>
		public static clAbilityBattleMod Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clAbilityBattleMod";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem objReadItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((objReadItem != null) && ( objReadItem.Fields != null) && (objReadItem.Fields.Count > 0))
						{
							clAbilityBattleMod retObj = new clAbilityBattleMod();
						
							long clID = objReadItem.ReadInt64("ClassID");
							if (clID == 7664243804765954916)
								retObj.Deserialize(objReadItem, isStatic);
							return retObj;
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
		/// Drops AbilityMod, Target and Targets first, so references absent from the data end up
		/// null rather than keeping old values.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbilityMod = null;
			Target = null;
			Targets = null;
			if (sr != null)
			{
				int hash = 0;
				long id = 0;
				ReadItem el = null;
				ReadItem items = null;
				// With isStatic set, the object takes the stored id and registers itself in
				// AllStaticObjects, but only if no other object already holds that id.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clAbilityBattleMod_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clAbilityBattleMod_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clAbilityBattleMod_ObjectID))
						ClassCreator.AllStaticObjects[clAbilityBattleMod_ObjectID] = this;
				}
				int itemsCount = 0; int i;
				// ObjectID is resolved through StaticObjects, not AllStaticObjects. An id missing
				// from StaticObjects leaves the reference null.
				if (sr.Exists("AbilityMod.ObjectID"))
				{
					id = sr.ReadInt64("AbilityMod.ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("AbilityMod") || sr.Exists("AbilityMod.Hash"))
				{
					// A hash this reader already knows reuses that instance. Otherwise a new
					// object is deserialized from the nested tag and registered under its hash
					// afterwards.
					hash = sr.ReadInt32("AbilityMod.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						AbilityMod = (clAbilityMod)sr.StringReader.Objects[hash];
					}
					else
					{
						AbilityMod = new clAbilityMod();

						el = sr.ReadObject("AbilityMod");
						AbilityMod.Deserialize(el, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = AbilityMod;
					}
				}
				if (sr.Exists("Target.ObjectID"))
				{
					id = sr.ReadInt64("Target.ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						Target = (clBattleUnit)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("Target") || sr.Exists("Target.Hash"))
				{
					hash = sr.ReadInt32("Target.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Target = (clBattleUnit)sr.StringReader.Objects[hash];
					}
					else
					{
						Target = new clBattleUnit();

						el = sr.ReadObject("Target");
						Target.Deserialize(el, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Target;
					}
				}

				items = sr.ReadObject("Targets");
				if (items != null)
				{
					itemsCount = items.ReadInt32("Count");
					// Preallocated to Count, with nulls in every slot. For example, if Count is 3
					// and there is no entry for index 1, slot 1 stays null.
					Targets = new List <clBattleUnit>(new clBattleUnit[itemsCount]);
					for (i = 0; (i < itemsCount); i++)
					{
						if (items.Exists("Targets[" + i + "].ObjectID"))
						{
							id = items.ReadInt64("Targets[" + i + "].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								Targets[i] = (clBattleUnit)ClassCreator.StaticObjects[id];
						}
						else if (items.Exists("Targets[" + i + "]") || items.Exists("Targets[" + i + "].Hash"))
						{
							hash = items.ReadInt32("Targets[" + i + "].Hash");
							if (hash != 0 && items.StringReader.Exists(hash))
							{
								Targets[i] = (clBattleUnit)items.StringReader.Objects[hash];
							}
							else
							{
								Targets[i] = new clBattleUnit();

								el = items.ReadObject("Targets[" + i + "]");
								Targets[i].Deserialize(el, isStatic);
								if (hash != 0)
									items.StringReader.Objects[hash] = Targets[i];
							}
						}
					}
				}

				// The powers are read unconditionally. Serialize always writes them.
				VisiblePower = sr.ReadInt32("VisiblePower");
				RealPower = sr.ReadInt32("RealPower");
				AcidPower = sr.ReadInt32("AcidPower");
				AbsorbPower = sr.ReadInt32("AbsorbPower");
			}
		}

		#endregion SaveLoadFile
	}
}
