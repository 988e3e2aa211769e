/*
 * Holds one record of eight values (an int, a bool, two clCharacter references and one each of
 * clCondition, clLogText and two clItemType) and converts it to and from five formats. The formats
 * are a positional binary stream, a keyed binary stream that can skip unknown fields, a
 * FileStringSaver item stream, GStringWriter tagged text, and partial mod overlays. In every
 * format a reference is written as nothing or a null marker, as the id of a registered static
 * object resolved through ClassCreator, or as a nested record keyed by a hash. An object shared by
 * several fields is therefore written once, and later mentions point back to it. The static
 * constructor fills the field-reader table that the keyed binary reader dispatches through.
 */
namespace LogicEngine
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Linq;
	public class clHospitalLog :ISerializeBin
	{
		public static clHospitalLog.OnChange Modified;
		/// <summary>
		/// Raised by the parameterless constructor with the new instance, so DeserializeObject and
		/// DeserializeObjectVersionSafe raise it too; the copy constructor does not raise it.
		/// </summary>
		public static Action<clHospitalLog> OnObjectCreated;
		/// <summary>
		/// Static id of this record; 0 means it is not a static object. Only Deserialize with
		/// isStatic set assigns it, and Static_ObjectID exposes it.
		/// </summary>
		public long clHospitalLog_ObjectID = 0;
		/// <summary>
		/// Field readers for the keyed binary form, shared by all instances. Each reader is stored
		/// under two keys, the field's id hash and its name-and-type hash, so a field can be found
		/// by either.
		/// </summary>
		private static Dictionary<string, DReadclHospitalLogField> ReadField = new Dictionary<string, DReadclHospitalLogField>();
		/// <summary>
		/// Runs once before the class is first used and registers one reader per field. The keys
		/// passed here must match the two strings SerializeBinVersionSafe writes before each field.
		/// </summary>
		static clHospitalLog()
		{
			// Time is a plain 32-bit value read directly from the field's payload.
			AddReadField(Utils.GetHash(6287641851810079736, 1), Utils.GetHash("Time", "int"), (br, obj) => // Field Time Hash
			{
				obj.Time = br.ReadInt32();
			});
			// Reads a reference field, starting with an int32 marker. -1 means null, -2 means an
			// int64 static id follows, and any other value is an object index into the reader's
			// table of already-read objects. A static id of 0, or one not in
			// ClassCreator.StaticObjects, yields null.
			AddReadField(Utils.GetHash(3117107749557953842, 8503402090408999174), Utils.GetHash("Patient", "clCharacter"), (br, obj) => // Field Patient Hash
			{
				int Patient_Index = 0;
				Patient_Index = br.ReadInt32();
				if (Patient_Index == -1) obj.Patient = null;
				else if (Patient_Index == -2)
				{
					long staticObject_id = br.ReadInt64();
					if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) obj.Patient = (clCharacter)ClassCreator.StaticObjects[staticObject_id];
					else obj.Patient = null;
				}
				else
					if (br.ContainReadObject(Patient_Index)) obj.Patient = (clCharacter)br.GetReadObject(Patient_Index);
				else
				{
					// On first sight of this index the payload carries a class name and
					// ClassCreator builds that class. The as-cast leaves Patient null when the
					// name builds nothing or builds something that is not a clCharacter, and in
					// that case no body is read here.
					obj.Patient =ClassCreator.Create(br.ReadString()) as clCharacter;
					if (obj.Patient != null)
					{
						// Registered before its body is read, so any later or nested marker with
						// the same index, including one that leads back here, resolves to this
						// same instance instead of building another.
						br.AddToReadObject(Patient_Index, obj.Patient);
						obj.Patient.DeserializeBinVersionSafe(br);
					}
				}
			});
			// InBad is a single bool read directly.
			AddReadField(Utils.GetHash(523035026171162771, 3), Utils.GetHash("InBad", "bool"), (br, obj) => // Field InBad Hash
			{
				obj.InBad = br.ReadBool();
			});
			// Same marker scheme as Patient, with the result cast to clCondition.
			AddReadField(Utils.GetHash(2252416682205439892, 7836954027538511610), Utils.GetHash("Illness", "clCondition"), (br, obj) => // Field Illness Hash
			{
				int Illness_Index = 0;
				Illness_Index = br.ReadInt32();
				if (Illness_Index == -1) obj.Illness = null;
				else if (Illness_Index == -2)
				{
					long staticObject_id = br.ReadInt64();
					if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) obj.Illness = (clCondition)ClassCreator.StaticObjects[staticObject_id];
					else obj.Illness = null;
				}
				else
					if (br.ContainReadObject(Illness_Index)) obj.Illness = (clCondition)br.GetReadObject(Illness_Index);
				else
				{
					obj.Illness =ClassCreator.Create(br.ReadString()) as clCondition;
					if (obj.Illness != null)
					{
						br.AddToReadObject(Illness_Index, obj.Illness);
						obj.Illness.DeserializeBinVersionSafe(br);
					}
				}
			});
			// Same marker scheme, with the result cast to clLogText.
			AddReadField(Utils.GetHash(2828877554231077364, 8199850047908134552), Utils.GetHash("Action", "clLogText"), (br, obj) => // Field Action Hash
			{
				int Action_Index = 0;
				Action_Index = br.ReadInt32();
				if (Action_Index == -1) obj.Action = null;
				else if (Action_Index == -2)
				{
					long staticObject_id = br.ReadInt64();
					if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) obj.Action = (clLogText)ClassCreator.StaticObjects[staticObject_id];
					else obj.Action = null;
				}
				else
					if (br.ContainReadObject(Action_Index)) obj.Action = (clLogText)br.GetReadObject(Action_Index);
				else
				{
					obj.Action =ClassCreator.Create(br.ReadString()) as clLogText;
					if (obj.Action != null)
					{
						br.AddToReadObject(Action_Index, obj.Action);
						obj.Action.DeserializeBinVersionSafe(br);
					}
				}
			});
			// Same marker scheme as Patient. Both fields hold clCharacter, so only their
			// registered keys tell them apart.
			AddReadField(Utils.GetHash(5999412013267480115, 8503402090408999174), Utils.GetHash("Doctor", "clCharacter"), (br, obj) => // Field Doctor Hash
			{
				int Doctor_Index = 0;
				Doctor_Index = br.ReadInt32();
				if (Doctor_Index == -1) obj.Doctor = null;
				else if (Doctor_Index == -2)
				{
					long staticObject_id = br.ReadInt64();
					if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) obj.Doctor = (clCharacter)ClassCreator.StaticObjects[staticObject_id];
					else obj.Doctor = null;
				}
				else
					if (br.ContainReadObject(Doctor_Index)) obj.Doctor = (clCharacter)br.GetReadObject(Doctor_Index);
				else
				{
					obj.Doctor =ClassCreator.Create(br.ReadString()) as clCharacter;
					if (obj.Doctor != null)
					{
						br.AddToReadObject(Doctor_Index, obj.Doctor);
						obj.Doctor.DeserializeBinVersionSafe(br);
					}
				}
			});
			// UsedItem and NeedItem both hold clItemType and use the same marker scheme; their
			// keys keep them apart.
			AddReadField(Utils.GetHash(1964187100069032441, 1405742100731796767), Utils.GetHash("UsedItem", "clItemType"), (br, obj) => // Field UsedItem Hash
			{
				int UsedItem_Index = 0;
				UsedItem_Index = br.ReadInt32();
				if (UsedItem_Index == -1) obj.UsedItem = null;
				else if (UsedItem_Index == -2)
				{
					long staticObject_id = br.ReadInt64();
					if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) obj.UsedItem = (clItemType)ClassCreator.StaticObjects[staticObject_id];
					else obj.UsedItem = null;
				}
				else
					if (br.ContainReadObject(UsedItem_Index)) obj.UsedItem = (clItemType)br.GetReadObject(UsedItem_Index);
				else
				{
					obj.UsedItem =ClassCreator.Create(br.ReadString()) as clItemType;
					if (obj.UsedItem != null)
					{
						br.AddToReadObject(UsedItem_Index, obj.UsedItem);
						obj.UsedItem.DeserializeBinVersionSafe(br);
					}
				}
			});
			AddReadField(Utils.GetHash(6575873294455862361, 1405742100731796767), Utils.GetHash("NeedItem", "clItemType"), (br, obj) => // Field NeedItem Hash
			{
				int NeedItem_Index = 0;
				NeedItem_Index = br.ReadInt32();
				if (NeedItem_Index == -1) obj.NeedItem = null;
				else if (NeedItem_Index == -2)
				{
					long staticObject_id = br.ReadInt64();
					if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) obj.NeedItem = (clItemType)ClassCreator.StaticObjects[staticObject_id];
					else obj.NeedItem = null;
				}
				else
					if (br.ContainReadObject(NeedItem_Index)) obj.NeedItem = (clItemType)br.GetReadObject(NeedItem_Index);
				else
				{
					obj.NeedItem =ClassCreator.Create(br.ReadString()) as clItemType;
					if (obj.NeedItem != null)
					{
						br.AddToReadObject(NeedItem_Index, obj.NeedItem);
						obj.NeedItem.DeserializeBinVersionSafe(br);
					}
				}
			});
		}
		/// <summary>
		/// Indexer assignment overwrites rather than throwing, so registering a key twice keeps the
		/// last reader.
		/// </summary>
		private static void AddReadField(string hashID, string hashName, DReadclHospitalLogField read)
		{
			ReadField[hashID] = read;
			ReadField[hashName] = read;
		}
		/// <summary>
		/// Free-form name; no serializer in this class reads or writes it.
		/// </summary>
		public string EditorObjectName { get; set; }
		/// <summary>
		/// Read-only view of the static id. The writers in this class read the same property on
		/// referenced objects to choose between writing an id and writing a nested body.
		/// </summary>
		public long Static_ObjectID
		{
			get
			{
				return this.clHospitalLog_ObjectID;
			}
		}
		/// <summary>
		/// Identity hash taken from HashID, not from field values, so two records with equal fields
		/// still hash differently. The dedupe sets in CalcMaxSize, Save and Serialize rely on this.
		/// </summary>
		public override int GetHashCode() { return HashID; }
		/// <summary>
		/// Assigns a fresh ClassCreator.NewHash on first read while the value is still 0. The
		/// parameterless constructor sets it already, but the copy constructor does not, so a copy
		/// gets its hash here, lazily.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		private int hashID = 0;
		public clHospitalLog PrototypeObject = null;
		public int Time = 0;
		public clCharacter Patient = null;
		public bool InBad = false;
		public clCondition Illness = null;
		public clLogText Action = null;
		public clCharacter Doctor = null;
		public clItemType UsedItem = null;
		public clItemType NeedItem = null;
		/// <summary>
		/// Takes a new hash and then raises OnObjectCreated; handlers see an object whose fields
		/// are still at their defaults.
		/// </summary>
		public clHospitalLog()
		{
			this.hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		/// <summary>
		/// Adds nothing here; it is virtual so a subclass can supply its fields.
		/// </summary>
		public virtual void GetFieldList(System.Collections.Generic.List<System.Object> list, bool goInDeep = false)
		{
		}
		public virtual void GetAbilityFieldList(System.Collections.Generic.List<System.Object> list, bool goInDeep = false)
		{
		}
		~clHospitalLog()
		{
		}
		/// <summary>
		/// Shallow copy: the eight values are copied and the references are shared, not cloned. The
		/// static id, the hash and EditorObjectName are left as they are, and a null source changes
		/// nothing.
		/// </summary>
		public void CopyFrom(clHospitalLog obj)
		{
			if (obj == null) return;
			this.Time = obj.Time;
			this.Patient = obj.Patient;
			this.InBad = obj.InBad;
			this.Illness = obj.Illness;
			this.Action = obj.Action;
			this.Doctor = obj.Doctor;
			this.UsedItem = obj.UsedItem;
			this.NeedItem = obj.NeedItem;
		}
		/// <summary>
		/// Deep copy for owned references. A referenced object whose Static_ObjectID is a key in
		/// ClassCreator.StaticObjects is shared; any other is cloned through its own copy
		/// constructor. If Patient and Doctor point at one non-static character, the copy gets two
		/// separate clones of it.
		/// </summary>
		public clHospitalLog(clHospitalLog obj)
		{
			if (obj == null) return;
			this.Time = obj.Time;
			if (obj.Patient != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Patient.Static_ObjectID))
				{
					this.Patient = obj.Patient;
				}
				else
				{
					this.Patient = new clCharacter(obj.Patient);
				}
			}
			else this.Patient = null;
			this.InBad = obj.InBad;
			if (obj.Illness != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Illness.Static_ObjectID))
				{
					this.Illness = obj.Illness;
				}
				else
				{
					this.Illness = new clCondition(obj.Illness);
				}
			}
			else this.Illness = null;
			if (obj.Action != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Action.Static_ObjectID))
				{
					this.Action = obj.Action;
				}
				else
				{
					this.Action = new clLogText(obj.Action);
				}
			}
			else this.Action = null;
			if (obj.Doctor != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Doctor.Static_ObjectID))
				{
					this.Doctor = obj.Doctor;
				}
				else
				{
					this.Doctor = new clCharacter(obj.Doctor);
				}
			}
			else this.Doctor = null;
			if (obj.UsedItem != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.UsedItem.Static_ObjectID))
				{
					this.UsedItem = obj.UsedItem;
				}
				else
				{
					this.UsedItem = new clItemType(obj.UsedItem);
				}
			}
			else this.UsedItem = null;
			if (obj.NeedItem != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.NeedItem.Static_ObjectID))
				{
					this.NeedItem = obj.NeedItem;
				}
				else
				{
					this.NeedItem = new clItemType(obj.NeedItem);
				}
			}
			else this.NeedItem = null;
		}
		/// <summary>
		/// Resets Time and InBad and calls Clear on each referenced object in place instead of
		/// dropping the reference, so objects shared with other owners are cleared too. Every
		/// reference field is dereferenced, so all six must be set.
		/// </summary>
		public void Clear()
		{
			this.Time = 0;
			this.Patient.Clear();
			this.InBad = false;
			this.Illness.Clear();
			this.Action.Clear();
			this.Doctor.Clear();
			this.UsedItem.Clear();
			this.NeedItem.Clear();
		}
		/// <summary>
		/// Deep copy that follows the copy constructor's rules for static and owned references.
		/// </summary>
		public clHospitalLog Clone()
		{
			return new clHospitalLog(this);
		}
		/// <summary>
		/// Writes the positional binary form, replacing any existing file.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		/// <summary>
		/// Same bytes compressed by Utils.CompressData; DeserializeFromBinFileZip reads them back.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// A fresh writer per call means its saved-object set starts empty, so each shared nested
		/// object is written in full once per call.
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
		/// Positional layout: the class name, Time as int32, then an int32 marker for each
		/// reference. The marker is -1 for null, or -2 plus an int64 id for an object with a
		/// nonzero Static_ObjectID. Otherwise it is the object's HashID, followed by that object's
		/// own record only on its first appearance in this writer. The order Time, Patient, InBad,
		/// Illness, Action, Doctor, UsedItem, NeedItem must match DeserializeBin exactly, since
		/// nothing marks field boundaries.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// The leading name lets the reader of a nested record build the right class;
			// DeserializeBin(byte[]) reads and discards it for the root.
			bw.Write("clHospitalLog");
			bw.Write(this.Time);
			if (Patient == null) bw.Write(-1);
			else if (Patient.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Patient.Static_ObjectID);
			}
			else
			{
				// Example: a Patient whose HashID is 123 appears as 123 followed by its record. If
				// Doctor is the same object, Doctor appears as 123 alone, and the reader maps both
				// fields to one instance.
				int Patient_Index = this.Patient.HashID;
				bw.Write(Patient_Index);
				if (!bw.ContainSavedObject(Patient_Index))
				{
					// Marked as saved before recursing, so a reference that leads back to this
					// object from inside its own record writes only the index.
					bw.AddToSaveObject(Patient_Index);
					Patient.SerializeBin(bw);
				}
			}
			bw.Write(this.InBad);
			if (Illness == null) bw.Write(-1);
			else if (Illness.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Illness.Static_ObjectID);
			}
			else
			{
				int Illness_Index = this.Illness.HashID;
				bw.Write(Illness_Index);
				if (!bw.ContainSavedObject(Illness_Index))
				{
					bw.AddToSaveObject(Illness_Index);
					Illness.SerializeBin(bw);
				}
			}
			if (Action == null) bw.Write(-1);
			else if (Action.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Action.Static_ObjectID);
			}
			else
			{
				int Action_Index = this.Action.HashID;
				bw.Write(Action_Index);
				if (!bw.ContainSavedObject(Action_Index))
				{
					bw.AddToSaveObject(Action_Index);
					Action.SerializeBin(bw);
				}
			}
			if (Doctor == null) bw.Write(-1);
			else if (Doctor.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Doctor.Static_ObjectID);
			}
			else
			{
				int Doctor_Index = this.Doctor.HashID;
				bw.Write(Doctor_Index);
				if (!bw.ContainSavedObject(Doctor_Index))
				{
					bw.AddToSaveObject(Doctor_Index);
					Doctor.SerializeBin(bw);
				}
			}
			if (UsedItem == null) bw.Write(-1);
			else if (UsedItem.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(UsedItem.Static_ObjectID);
			}
			else
			{
				int UsedItem_Index = this.UsedItem.HashID;
				bw.Write(UsedItem_Index);
				if (!bw.ContainSavedObject(UsedItem_Index))
				{
					bw.AddToSaveObject(UsedItem_Index);
					UsedItem.SerializeBin(bw);
				}
			}
			if (NeedItem == null) bw.Write(-1);
			else if (NeedItem.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(NeedItem.Static_ObjectID);
			}
			else
			{
				int NeedItem_Index = this.NeedItem.HashID;
				bw.Write(NeedItem_Index);
				if (!bw.ContainSavedObject(NeedItem_Index))
				{
					bw.AddToSaveObject(NeedItem_Index);
					NeedItem.SerializeBin(bw);
				}
			}
		}
		/// <summary>
		/// Keyed binary form written to a file, with or without compression in the next method.
		/// </summary>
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
		/// Keyed layout: the class name, a field count, then for each field two key strings, an
		/// int32 end offset and the value encoded as in SerializeBin. The reader uses the keys to
		/// find a field reader and the end offset to skip fields it does not know. Fields can
		/// therefore be added, removed or reordered between writer and reader.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clHospitalLog");
			// Must equal the number of field blocks below, because the reader loops exactly this
			// many times.
			bw.Write(8);
			{
				// The id key comes first, then the name-and-type key; the static constructor
				// registers both strings in ReadField.
				bw.Write(Utils.GetHash(6287641851810079736, 1)); //  Field hash
				bw.Write(Utils.GetHash("Time", "int")); // Field hash and type
				// Reserves an int32 at the current offset, writes the value, then seeks back and
				// overwrites the reservation with the offset just past the value. Example with
				// 4-byte ints: the reservation sits at offset 40 and Time fills 44 to 47, so 48 is
				// stored at 40 and writing resumes at 48.
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				bw.Write(this.Time);
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(3117107749557953842, 8503402090408999174)); //  Field hash
				bw.Write(Utils.GetHash("Patient", "clCharacter")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				if (Patient == null) bw.Write(-1);
				else if (Patient.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Patient.Static_ObjectID);
				}
				else
				{
					int Patient_Index = this.Patient.HashID;
					bw.Write(Patient_Index);
					if (!bw.ContainSavedObject(Patient_Index))
					{
						bw.AddToSaveObject(Patient_Index);
						// The nested object is also written in its keyed form, so whoever reads
						// this field must call DeserializeBinVersionSafe on it, as the registered
						// reader does.
						Patient.SerializeBinVersionSafe(bw);
					}
				}
				// The end offset covers the whole nested record, so skipping this field also skips
				// Patient's body.
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(523035026171162771, 3)); //  Field hash
				bw.Write(Utils.GetHash("InBad", "bool")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				bw.Write(this.InBad);
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(2252416682205439892, 7836954027538511610)); //  Field hash
				bw.Write(Utils.GetHash("Illness", "clCondition")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				if (Illness == null) bw.Write(-1);
				else if (Illness.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Illness.Static_ObjectID);
				}
				else
				{
					int Illness_Index = this.Illness.HashID;
					bw.Write(Illness_Index);
					if (!bw.ContainSavedObject(Illness_Index))
					{
						bw.AddToSaveObject(Illness_Index);
						Illness.SerializeBinVersionSafe(bw);
					}
				}
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(2828877554231077364, 8199850047908134552)); //  Field hash
				bw.Write(Utils.GetHash("Action", "clLogText")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				if (Action == null) bw.Write(-1);
				else if (Action.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Action.Static_ObjectID);
				}
				else
				{
					int Action_Index = this.Action.HashID;
					bw.Write(Action_Index);
					if (!bw.ContainSavedObject(Action_Index))
					{
						bw.AddToSaveObject(Action_Index);
						Action.SerializeBinVersionSafe(bw);
					}
				}
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(5999412013267480115, 8503402090408999174)); //  Field hash
				bw.Write(Utils.GetHash("Doctor", "clCharacter")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				if (Doctor == null) bw.Write(-1);
				else if (Doctor.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Doctor.Static_ObjectID);
				}
				else
				{
					int Doctor_Index = this.Doctor.HashID;
					bw.Write(Doctor_Index);
					if (!bw.ContainSavedObject(Doctor_Index))
					{
						bw.AddToSaveObject(Doctor_Index);
						Doctor.SerializeBinVersionSafe(bw);
					}
				}
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(1964187100069032441, 1405742100731796767)); //  Field hash
				bw.Write(Utils.GetHash("UsedItem", "clItemType")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				if (UsedItem == null) bw.Write(-1);
				else if (UsedItem.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(UsedItem.Static_ObjectID);
				}
				else
				{
					int UsedItem_Index = this.UsedItem.HashID;
					bw.Write(UsedItem_Index);
					if (!bw.ContainSavedObject(UsedItem_Index))
					{
						bw.AddToSaveObject(UsedItem_Index);
						UsedItem.SerializeBinVersionSafe(bw);
					}
				}
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
			{
				bw.Write(Utils.GetHash(6575873294455862361, 1405742100731796767)); //  Field hash
				bw.Write(Utils.GetHash("NeedItem", "clItemType")); // Field hash and type
				int tempPosition = bw.Position;
				bw.Write(tempPosition);
				if (NeedItem == null) bw.Write(-1);
				else if (NeedItem.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(NeedItem.Static_ObjectID);
				}
				else
				{
					int NeedItem_Index = this.NeedItem.HashID;
					bw.Write(NeedItem_Index);
					if (!bw.ContainSavedObject(NeedItem_Index))
					{
						bw.AddToSaveObject(NeedItem_Index);
						NeedItem.SerializeBinVersionSafe(bw);
					}
				}
				int currentPosition = bw.Position;
				bw.Position = tempPosition;
				bw.Write(currentPosition);
				bw.Position = currentPosition;
			}
		}
		/// <summary>
		/// Does nothing when the file is missing, leaving the current values in place.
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
		/// Discards the leading class name and then reads in place; every field is assigned, so no
		/// earlier value survives.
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
			byte[] temp = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(temp, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Expects the class name already consumed and reads in the order SerializeBin writes. A
		/// marker of -1, or an unknown static id, sets the field to null. A first-seen index
		/// builds, registers and then reads a nested object, while a repeated index reuses the
		/// instance registered earlier in this reader.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int classIndex = 0;
			this.Time = br.ReadInt32();
			classIndex = br.ReadInt32();
			if (classIndex == -1) Patient = null;
			else if (classIndex == -2)
			{
				long staticObject_id = br.ReadInt64();
				if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) Patient = (clCharacter)ClassCreator.StaticObjects[staticObject_id];
				else Patient = null;
			}
			else
				if (br.ContainReadObject(classIndex)) Patient = (clCharacter)br.GetReadObject(classIndex);
			else
			{
				// As in the field readers, a class name that does not build a clCharacter leaves
				// Patient null and its body unread.
				Patient = ClassCreator.Create(br.ReadString()) as clCharacter;
				if (Patient != null)
				{
					// Registered before the nested read, so a back-reference inside it resolves to
					// this instance.
					br.AddToReadObject(classIndex, Patient);
					Patient.DeserializeBin(br);
				}
			}
			this.InBad = br.ReadBool();
			classIndex = br.ReadInt32();
			if (classIndex == -1) Illness = null;
			else if (classIndex == -2)
			{
				long staticObject_id = br.ReadInt64();
				if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) Illness = (clCondition)ClassCreator.StaticObjects[staticObject_id];
				else Illness = null;
			}
			else
				if (br.ContainReadObject(classIndex)) Illness = (clCondition)br.GetReadObject(classIndex);
			else
			{
				Illness = ClassCreator.Create(br.ReadString()) as clCondition;
				if (Illness != null)
				{
					br.AddToReadObject(classIndex, Illness);
					Illness.DeserializeBin(br);
				}
			}
			classIndex = br.ReadInt32();
			if (classIndex == -1) Action = null;
			else if (classIndex == -2)
			{
				long staticObject_id = br.ReadInt64();
				if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) Action = (clLogText)ClassCreator.StaticObjects[staticObject_id];
				else Action = null;
			}
			else
				if (br.ContainReadObject(classIndex)) Action = (clLogText)br.GetReadObject(classIndex);
			else
			{
				Action = ClassCreator.Create(br.ReadString()) as clLogText;
				if (Action != null)
				{
					br.AddToReadObject(classIndex, Action);
					Action.DeserializeBin(br);
				}
			}
			classIndex = br.ReadInt32();
			if (classIndex == -1) Doctor = null;
			else if (classIndex == -2)
			{
				long staticObject_id = br.ReadInt64();
				if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) Doctor = (clCharacter)ClassCreator.StaticObjects[staticObject_id];
				else Doctor = null;
			}
			else
				if (br.ContainReadObject(classIndex)) Doctor = (clCharacter)br.GetReadObject(classIndex);
			else
			{
				Doctor = ClassCreator.Create(br.ReadString()) as clCharacter;
				if (Doctor != null)
				{
					br.AddToReadObject(classIndex, Doctor);
					Doctor.DeserializeBin(br);
				}
			}
			classIndex = br.ReadInt32();
			if (classIndex == -1) UsedItem = null;
			else if (classIndex == -2)
			{
				long staticObject_id = br.ReadInt64();
				if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) UsedItem = (clItemType)ClassCreator.StaticObjects[staticObject_id];
				else UsedItem = null;
			}
			else
				if (br.ContainReadObject(classIndex)) UsedItem = (clItemType)br.GetReadObject(classIndex);
			else
			{
				UsedItem = ClassCreator.Create(br.ReadString()) as clItemType;
				if (UsedItem != null)
				{
					br.AddToReadObject(classIndex, UsedItem);
					UsedItem.DeserializeBin(br);
				}
			}
			classIndex = br.ReadInt32();
			if (classIndex == -1) NeedItem = null;
			else if (classIndex == -2)
			{
				long staticObject_id = br.ReadInt64();
				if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) NeedItem = (clItemType)ClassCreator.StaticObjects[staticObject_id];
				else NeedItem = null;
			}
			else
				if (br.ContainReadObject(classIndex)) NeedItem = (clItemType)br.GetReadObject(classIndex);
			else
			{
				NeedItem = ClassCreator.Create(br.ReadString()) as clItemType;
				if (NeedItem != null)
				{
					br.AddToReadObject(classIndex, NeedItem);
					NeedItem.DeserializeBin(br);
				}
			}
		}
		/// <summary>
		/// The byte array must start with the class name, which is skipped. A new instance is
		/// built, so OnObjectCreated fires before any field is read.
		/// </summary>
		public static clHospitalLog DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clHospitalLog DeserializeObject(GBufferReader br)
		{
			clHospitalLog temp = new clHospitalLog();
			temp.DeserializeBin(br);
			return temp;
		}
		/// <summary>
		/// Returns nothing, so the success flag from the reader overload is dropped; a failure
		/// shows only through Error.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Reads the field count, then that many fields. Any exception ends the loop, is reported
		/// through Error.AddError and makes the result false. Fields read before the failure keep
		/// their new values, and fields not reached keep their old ones.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int len = br.ReadInt32();
				for (int i = 0; i < len; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}
		/// <summary>
		/// Reads the id key, the name-and-type key and the end offset. It tries the id key first,
		/// then the name-and-type key, and jumps to the end offset if neither is registered. A
		/// found reader must consume exactly the field's bytes, because the end offset is used only
		/// on the skip path.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string HashName = br.ReadString();
			string HashType = br.ReadString();
			int NextPosition = br.ReadInt32();
			if (ReadField.ContainsKey(HashName))
				ReadField[HashName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clHospitalLog." + HashType + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(HashType))
					ReadField[HashType](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clHospitalLog." + HashType + " not found. Goto next field.");
					// Example: a field with end offset 120 that no reader knows is skipped by
					// moving to 120, and the next field's keys are read from there.
					br.Position = NextPosition;
				}
			}
		}
		/// <summary>
		/// Decompresses the whole file first; the decompressed bytes must start with the class
		/// name.
		/// </summary>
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
		/// Decompresses first; the decompressed bytes must start with the class name, which is
		/// discarded.
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] temp = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(temp, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Skips the leading class name and fills a new instance, so OnObjectCreated fires first.
		/// </summary>
		public static clHospitalLog DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clHospitalLog DeserializeObjectVersionSafe(GBufferReader br)
		{
			clHospitalLog temp = new clHospitalLog();
			temp.DeserializeBinVersionSafe(br);
			return temp;
		}
		/// <summary>
		/// Signature shared by every entry in ReadField; obj is the instance being filled.
		/// </summary>
		private delegate void DReadclHospitalLogField(GBufferReader br, clHospitalLog obj);
		/// <summary>
		/// Adds to the progress total the number of items Save will write. MaxValue is raised once
		/// at the start and once at the end. IncMax(1) is called per non-default scalar, per static
		/// reference and per repeated reference, while a first-seen nested object adds its own
		/// count recursively. Example: Time 5, InBad false, Patient static and the rest null give
		/// two MaxValue increments and two IncMax(1) calls.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Time != 0) pc.IncMax(1);
			if (Patient != null)
			{
				if (Patient.clCharacter_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// Keys match the ones Save puts in its own ObjSet, so an object counted here
					// in full is counted once, just as Save writes it in full once.
					if (!pc.ObjSet.Contains(Patient.GetHashCode()))
					{
						pc.ObjSet.Add(Patient.GetHashCode());
						Patient.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (InBad != false) pc.IncMax(1);
			if (Illness != null)
			{
				if (Illness.clCondition_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Illness.GetHashCode()))
					{
						pc.ObjSet.Add(Illness.GetHashCode());
						Illness.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Action != null)
			{
				if (Action.clLogText_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Action.GetHashCode()))
					{
						pc.ObjSet.Add(Action.GetHashCode());
						Action.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Doctor != null)
			{
				if (Doctor.clCharacter_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Doctor.GetHashCode()))
					{
						pc.ObjSet.Add(Doctor.GetHashCode());
						Doctor.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (UsedItem != null)
			{
				if (UsedItem.clItemType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(UsedItem.GetHashCode()))
					{
						pc.ObjSet.Add(UsedItem.GetHashCode());
						UsedItem.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (NeedItem != null)
			{
				if (NeedItem.clItemType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(NeedItem.GetHashCode()))
					{
						pc.ObjSet.Add(NeedItem.GetHashCode());
						NeedItem.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// Builds the whole item stream in memory through FileStringSaver and writes it in one
		/// call. When a progress object is passed, its total is computed first so the saver can
		/// report against it.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] bytes = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root gets this class's class id as its field id and its hash cast to
				// unsigned; the cast turns a negative hash into a large positive decimal string.
				Save(fs, "clHospitalLog", "2F4230E8AE04E19F", ((uint)this.GetHashCode()).ToString());
				bytes = fs.ToArray();
			}
			File.WriteAllBytes(fileName, bytes);
		}
		/// <summary>
		/// Writes the same items as Save, but the saver is opened on the file name and writes there
		/// itself.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clHospitalLog", "2F4230E8AE04E19F", ((uint)this.GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an 'O' open item, then 'P' items only for values that differ from their defaults,
		/// nested 'O'…'E' blocks for first-seen owned references, and a closing 'E'. An empty objID
		/// writes the open item without class and field ids. Load leaves omitted fields unchanged,
		/// so a 0 Time or false InBad comes back only on a fresh object.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2F4230E8AE04E19F", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			{
				if (this.Time != 0)
				{
					fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "574230F36C04E3F8", Value = this.Time.ToString() });
				}
			}
			{
				if (Patient != null)
				{
					// A static reference becomes a 'P' item carrying StaticID, which Load resolves
					// through ClassCreator.StaticObjects.
					if (Patient.clCharacter_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "Patient", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "2B4230FBAB04E532", StaticID = Patient.clCharacter_ObjectID.ToString() });
					}
					else
					{
						// First sight in this saver writes the whole character as a nested block
						// under this field's id. Later sights write a 'P' item holding only the
						// unsigned hash, which Load resolves through its object table.
						if (!fs.ObjSet.Contains(Patient.GetHashCode()))
						{
							fs.ObjSet.Add(Patient.GetHashCode());
							Patient.Save(fs, "Patient", "2B4230FBAB04E532", ((uint)this.Patient.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Patient", Hash = ((uint)Patient.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "2B4230FBAB04E532" });
					}
				}
			}
			{
				if (this.InBad != false)
				{
					fs.Write(new FSItem('P') { Name = "InBad", FieldType = "Bool", FieldID = "07423195CC04F093", Value = this.InBad.ToString() });
				}
			}
			{
				if (Illness != null)
				{
					if (Illness.clCondition_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "Illness", ClassID = "6CC2742A847FF6FA", FieldType = "Class", FieldID = "1F423109E504E794", StaticID = Illness.clCondition_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(Illness.GetHashCode()))
						{
							fs.ObjSet.Add(Illness.GetHashCode());
							Illness.Save(fs, "Illness", "1F423109E504E794", ((uint)this.Illness.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Illness", Hash = ((uint)Illness.GetHashCode()).ToString(), ClassID = "6CC2742A847FF6FA", FieldType = "Class", FieldID = "1F423109E504E794" });
					}
				}
			}
			{
				if (Action != null)
				{
					if (Action.clLogText_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "Action", ClassID = "71CBB82C8508BE98", FieldType = "Class", FieldID = "27423125C504E9F4", StaticID = Action.clLogText_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(Action.GetHashCode()))
						{
							fs.ObjSet.Add(Action.GetHashCode());
							Action.Save(fs, "Action", "27423125C504E9F4", ((uint)this.Action.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Action", Hash = ((uint)Action.GetHashCode()).ToString(), ClassID = "71CBB82C8508BE98", FieldType = "Class", FieldID = "27423125C504E9F4" });
					}
				}
			}
			{
				if (Doctor != null)
				{
					if (Doctor.clCharacter_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "Doctor", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "534231709804EE33", StaticID = Doctor.clCharacter_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(Doctor.GetHashCode()))
						{
							fs.ObjSet.Add(Doctor.GetHashCode());
							Doctor.Save(fs, "Doctor", "534231709804EE33", ((uint)this.Doctor.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Doctor", Hash = ((uint)Doctor.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "534231709804EE33" });
					}
				}
			}
			{
				if (UsedItem != null)
				{
					if (UsedItem.clItemType_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "UsedItem", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "1B4231C2C404F1F9", StaticID = UsedItem.clItemType_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(UsedItem.GetHashCode()))
						{
							fs.ObjSet.Add(UsedItem.GetHashCode());
							UsedItem.Save(fs, "UsedItem", "1B4231C2C404F1F9", ((uint)this.UsedItem.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "UsedItem", Hash = ((uint)UsedItem.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "1B4231C2C404F1F9" });
					}
				}
			}
			{
				if (NeedItem != null)
				{
					if (NeedItem.clItemType_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "NeedItem", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "5B4231EBBC04F459", StaticID = NeedItem.clItemType_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(NeedItem.GetHashCode()))
						{
							fs.ObjSet.Add(NeedItem.GetHashCode());
							NeedItem.Save(fs, "NeedItem", "5B4231EBBC04F459", ((uint)this.NeedItem.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "NeedItem", Hash = ((uint)NeedItem.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "5B4231EBBC04F459" });
					}
				}
			}
			// Carries the field id so a parent's loader can match the end of this block.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// A missing file leaves the object unchanged; otherwise the bytes are read whole and
		/// parsed from memory.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Same parsing as Load, but the loader is opened on the file name instead of on bytes read
		/// in advance.
		/// </summary>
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
		/// Consumes items until an 'E' item or the end of input, matching each item on FieldID and
		/// passing over items with no matching case. The loop stops at the first 'E' it reads, so
		/// each nested Load must consume its inner blocks completely for this one to stop at its
		/// own end.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var fsItem = sr.Read();
				if (fsItem.Mode == 'E') return;
				switch (fsItem.FieldID)
				{
					case "574230F36C04E3F8": // Time
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Int")
								{
									// An 'E' item for this field is an end marker, not a value,
									// and is ignored.
									if (temp.Mode == 'E' && temp.FieldID == "574230F36C04E3F8")
									{
									}
									else
									{
										this.Time = temp.AsInt();
									}
								}
								else
								{
									// On a type mismatch it reads ahead until the end marker with
									// this field's id, or the end of input, discarding whatever
									// block was written under this field.
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "574230F36C04E3F8"))
										while ((temp.Mode != 'E' || temp.FieldID != "574230F36C04E3F8") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "2B4230FBAB04E532": // Patient
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Class" && fsItem.ClassID == "76022725F5247906")
								{
									if (temp.Mode == 'E' && temp.FieldID == "2B4230FBAB04E532")
									{
									}
									else
									{
										// Resolves the reference in three steps. First, a nonzero
										// StaticID found in ClassCreator.StaticObjects. Else, a
										// nonzero hash already in the loader's object table. Else,
										// only for an item that opens a block, a new character
										// loaded from the following items. A 'P' item whose static
										// id and hash both fail to resolve sets Patient to null.
										long staticObject_id = 0;
										uint objectHashID = 0;
										clCharacter ltemp = null;
										// TryParse leaves 0 on bad text, which then counts as no
										// static id.
										if (!String.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0") long.TryParse(temp.StaticID, out staticObject_id);
										if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) ltemp = (clCharacter)ClassCreator.StaticObjects[staticObject_id];
										else
										{
											if (!String.IsNullOrEmpty(temp.Hash) && temp.Hash != "0") uint.TryParse(temp.Hash, out objectHashID);
											if (objectHashID != 0 && sr.Exists(objectHashID)) ltemp = (clCharacter)sr.Objects[objectHashID];
											else
											{
												if (temp.Mode != 'P')
												{
													ltemp = new clCharacter();
													// Registered before its items are loaded, so a
													// back-reference by hash inside the block resolves
													// to this same instance.
													if (objectHashID != 0) sr.Objects[objectHashID] = ltemp;
													ltemp.Load(sr);
												}
											}
										}
										// Assigned even when null, so an unresolvable reference
										// clears the previous value.
										this.Patient = ltemp;
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "2B4230FBAB04E532"))
										while ((temp.Mode != 'E' || temp.FieldID != "2B4230FBAB04E532") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "07423195CC04F093": // InBad
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Bool")
								{
									if (temp.Mode == 'E' && temp.FieldID == "07423195CC04F093")
									{
									}
									else
									{
										this.InBad = temp.AsBool();
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "07423195CC04F093"))
										while ((temp.Mode != 'E' || temp.FieldID != "07423195CC04F093") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "1F423109E504E794": // Illness
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Class" && fsItem.ClassID == "6CC2742A847FF6FA")
								{
									if (temp.Mode == 'E' && temp.FieldID == "1F423109E504E794")
									{
									}
									else
									{
										long staticObject_id = 0;
										uint objectHashID = 0;
										clCondition ltemp = null;
										if (!String.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0") long.TryParse(temp.StaticID, out staticObject_id);
										if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) ltemp = (clCondition)ClassCreator.StaticObjects[staticObject_id];
										else
										{
											if (!String.IsNullOrEmpty(temp.Hash) && temp.Hash != "0") uint.TryParse(temp.Hash, out objectHashID);
											if (objectHashID != 0 && sr.Exists(objectHashID)) ltemp = (clCondition)sr.Objects[objectHashID];
											else
											{
												if (temp.Mode != 'P')
												{
													ltemp = new clCondition();
													if (objectHashID != 0) sr.Objects[objectHashID] = ltemp;
													ltemp.Load(sr);
												}
											}
										}
										this.Illness = ltemp;
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "1F423109E504E794"))
										while ((temp.Mode != 'E' || temp.FieldID != "1F423109E504E794") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "27423125C504E9F4": // Action
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Class" && fsItem.ClassID == "71CBB82C8508BE98")
								{
									if (temp.Mode == 'E' && temp.FieldID == "27423125C504E9F4")
									{
									}
									else
									{
										long staticObject_id = 0;
										uint objectHashID = 0;
										clLogText ltemp = null;
										if (!String.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0") long.TryParse(temp.StaticID, out staticObject_id);
										if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) ltemp = (clLogText)ClassCreator.StaticObjects[staticObject_id];
										else
										{
											if (!String.IsNullOrEmpty(temp.Hash) && temp.Hash != "0") uint.TryParse(temp.Hash, out objectHashID);
											if (objectHashID != 0 && sr.Exists(objectHashID)) ltemp = (clLogText)sr.Objects[objectHashID];
											else
											{
												if (temp.Mode != 'P')
												{
													ltemp = new clLogText();
													if (objectHashID != 0) sr.Objects[objectHashID] = ltemp;
													ltemp.Load(sr);
												}
											}
										}
										this.Action = ltemp;
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "27423125C504E9F4"))
										while ((temp.Mode != 'E' || temp.FieldID != "27423125C504E9F4") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "534231709804EE33": // Doctor
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Class" && fsItem.ClassID == "76022725F5247906")
								{
									if (temp.Mode == 'E' && temp.FieldID == "534231709804EE33")
									{
									}
									else
									{
										long staticObject_id = 0;
										uint objectHashID = 0;
										clCharacter ltemp = null;
										if (!String.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0") long.TryParse(temp.StaticID, out staticObject_id);
										if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) ltemp = (clCharacter)ClassCreator.StaticObjects[staticObject_id];
										else
										{
											if (!String.IsNullOrEmpty(temp.Hash) && temp.Hash != "0") uint.TryParse(temp.Hash, out objectHashID);
											if (objectHashID != 0 && sr.Exists(objectHashID)) ltemp = (clCharacter)sr.Objects[objectHashID];
											else
											{
												if (temp.Mode != 'P')
												{
													ltemp = new clCharacter();
													if (objectHashID != 0) sr.Objects[objectHashID] = ltemp;
													ltemp.Load(sr);
												}
											}
										}
										this.Doctor = ltemp;
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "534231709804EE33"))
										while ((temp.Mode != 'E' || temp.FieldID != "534231709804EE33") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "1B4231C2C404F1F9": // UsedItem
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Class" && fsItem.ClassID == "138232FE1FEE1D1F")
								{
									if (temp.Mode == 'E' && temp.FieldID == "1B4231C2C404F1F9")
									{
									}
									else
									{
										long staticObject_id = 0;
										uint objectHashID = 0;
										clItemType ltemp = null;
										if (!String.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0") long.TryParse(temp.StaticID, out staticObject_id);
										if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) ltemp = (clItemType)ClassCreator.StaticObjects[staticObject_id];
										else
										{
											if (!String.IsNullOrEmpty(temp.Hash) && temp.Hash != "0") uint.TryParse(temp.Hash, out objectHashID);
											if (objectHashID != 0 && sr.Exists(objectHashID)) ltemp = (clItemType)sr.Objects[objectHashID];
											else
											{
												if (temp.Mode != 'P')
												{
													ltemp = new clItemType();
													if (objectHashID != 0) sr.Objects[objectHashID] = ltemp;
													ltemp.Load(sr);
												}
											}
										}
										this.UsedItem = ltemp;
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "1B4231C2C404F1F9"))
										while ((temp.Mode != 'E' || temp.FieldID != "1B4231C2C404F1F9") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
					case "5B4231EBBC04F459": // NeedItem
						{
							{
								FSItem temp = fsItem;
								if (fsItem.FieldType == "Class" && fsItem.ClassID == "138232FE1FEE1D1F")
								{
									if (temp.Mode == 'E' && temp.FieldID == "5B4231EBBC04F459")
									{
									}
									else
									{
										long staticObject_id = 0;
										uint objectHashID = 0;
										clItemType ltemp = null;
										if (!String.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0") long.TryParse(temp.StaticID, out staticObject_id);
										if (staticObject_id != 0 && ClassCreator.StaticObjects.ContainsKey(staticObject_id)) ltemp = (clItemType)ClassCreator.StaticObjects[staticObject_id];
										else
										{
											if (!String.IsNullOrEmpty(temp.Hash) && temp.Hash != "0") uint.TryParse(temp.Hash, out objectHashID);
											if (objectHashID != 0 && sr.Exists(objectHashID)) ltemp = (clItemType)sr.Objects[objectHashID];
											else
											{
												if (temp.Mode != 'P')
												{
													ltemp = new clItemType();
													if (objectHashID != 0) sr.Objects[objectHashID] = ltemp;
													ltemp.Load(sr);
												}
											}
										}
										this.NeedItem = ltemp;
									}
								}
								else
								{
									if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "5B4231EBBC04F459"))
										while ((temp.Mode != 'E' || temp.FieldID != "5B4231EBBC04F459") && !sr.EndFile)
											temp = sr.Read();
								}
							}
							break;
						}
				}
			}
		}
		/// <summary>
		/// Parses the mod text and applies the object tagged clHospitalLog under the root only when
		/// it has fields. The finally block frees the parsed tree whether or not applying succeeds.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem source = sr.RootObject.ReadObject("clHospitalLog");
					try
					{
						if (source != null && source.Fields != null && source.Fields.Count > 0)
						{
							LoadMod(source);
						}
					}
					catch (System.Exception e)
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
		/// Applies a partial overlay in which only keys that are present change anything. For a
		/// reference, a ValueID switches the field to that object from
		/// ClassCreator.AllStaticObjects and leaves it as it is when the id is 0 or unknown.
		/// Without ValueID the overlay edits the already-referenced object in place, so that field
		/// must already be set.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int staticHash;
			long objectID;
			ReadItem tempReadItem;
			if (sr.Exists("Time"))
			{
				this.Time = sr.ReadInt32("Time");
			}
			if (sr.Exists("Patient"))
			{
				tempReadItem = sr.ReadObject("Patient");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Patient = (clCharacter)ClassCreator.AllStaticObjects[objectID];
					}
					else
					{
						Patient.LoadMod(tempReadItem);
					}
				}
			}
			if (sr.Exists("InBad"))
			{
				this.InBad = sr.ReadBoolean("InBad");
			}
			if (sr.Exists("Illness"))
			{
				tempReadItem = sr.ReadObject("Illness");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Illness = (clCondition)ClassCreator.AllStaticObjects[objectID];
					}
					else
					{
						Illness.LoadMod(tempReadItem);
					}
				}
			}
			if (sr.Exists("Action"))
			{
				tempReadItem = sr.ReadObject("Action");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Action = (clLogText)ClassCreator.AllStaticObjects[objectID];
					}
					else
					{
						Action.LoadMod(tempReadItem);
					}
				}
			}
			if (sr.Exists("Doctor"))
			{
				tempReadItem = sr.ReadObject("Doctor");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Doctor = (clCharacter)ClassCreator.AllStaticObjects[objectID];
					}
					else
					{
						Doctor.LoadMod(tempReadItem);
					}
				}
			}
			if (sr.Exists("UsedItem"))
			{
				tempReadItem = sr.ReadObject("UsedItem");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) UsedItem = (clItemType)ClassCreator.AllStaticObjects[objectID];
					}
					else
					{
						UsedItem.LoadMod(tempReadItem);
					}
				}
			}
			if (sr.Exists("NeedItem"))
			{
				tempReadItem = sr.ReadObject("NeedItem");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) NeedItem = (clItemType)ClassCreator.AllStaticObjects[objectID];
					}
					else
					{
						NeedItem.LoadMod(tempReadItem);
					}
				}
			}
		}
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but applies InitMod to the tagged object.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem source = sr.RootObject.ReadObject("clHospitalLog");
					try
					{
						if (source != null && source.Fields != null && source.Fields.Count > 0)
						{
							InitMod(source);
						}
					}
					catch (System.Exception e)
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
		/// Only re-points references by ValueID. Time, InBad and in-place edits of nested objects
		/// are ignored here, unlike in LoadMod.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int staticHash;
			long objectID;
			ReadItem tempReadItem;
			if (sr.Exists("Patient"))
			{
				tempReadItem = sr.ReadObject("Patient");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Patient = (clCharacter)ClassCreator.AllStaticObjects[objectID];
					}
				}
			}
			if (sr.Exists("Illness"))
			{
				tempReadItem = sr.ReadObject("Illness");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Illness = (clCondition)ClassCreator.AllStaticObjects[objectID];
					}
				}
			}
			if (sr.Exists("Action"))
			{
				tempReadItem = sr.ReadObject("Action");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Action = (clLogText)ClassCreator.AllStaticObjects[objectID];
					}
				}
			}
			if (sr.Exists("Doctor"))
			{
				tempReadItem = sr.ReadObject("Doctor");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Doctor = (clCharacter)ClassCreator.AllStaticObjects[objectID];
					}
				}
			}
			if (sr.Exists("UsedItem"))
			{
				tempReadItem = sr.ReadObject("UsedItem");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) UsedItem = (clItemType)ClassCreator.AllStaticObjects[objectID];
					}
				}
			}
			if (sr.Exists("NeedItem"))
			{
				tempReadItem = sr.ReadObject("NeedItem");
				if (tempReadItem != null)
				{
					if (tempReadItem.Exists("ValueID"))
					{
						objectID = tempReadItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) NeedItem = (clItemType)ClassCreator.AllStaticObjects[objectID];
					}
				}
			}
		}
		/// <summary>
		/// An empty tag falls back to the class name before the writer overload runs.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clHospitalLog";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a tagged object: a fixed ClassID number that Deserialize checks, then Time and
		/// InBad always, unlike Save, which omits defaults. Each reference becomes either an
		/// ObjectID field, or a Hash field plus, on first sight in this writer, a nested object
		/// tagged with the field name. Null references write nothing.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clHospitalLog";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3405338044155617695);
			sw.WriteField("Time", this.Time);
			{ // Field Patient
				if (Patient != null)
				{
					if (Patient.clCharacter_ObjectID != 0)
					{
						sw.WriteField("Patient.ObjectID", Patient.clCharacter_ObjectID);
					}
					else
					{
						// The hash is written before the nested object so a reader can look it up.
						// The nested object is tagged Patient, the name Deserialize reads it by.
						sw.WriteField("Patient.Hash", Patient.GetHashCode());
						if (!sw.ObjSet.Contains(Patient.GetHashCode()))
						{
							Patient.Serialize(sw, "Patient");
							// Added after the nested write, so the dedupe applies to later fields
							// and later objects that pass through this writer.
							sw.ObjSet.Add(Patient.GetHashCode());
						}
					}
				}
			}
			sw.WriteField("InBad", this.InBad);
			{ // Field Illness
				if (Illness != null)
				{
					if (Illness.clCondition_ObjectID != 0)
					{
						sw.WriteField("Illness.ObjectID", Illness.clCondition_ObjectID);
					}
					else
					{
						sw.WriteField("Illness.Hash", Illness.GetHashCode());
						if (!sw.ObjSet.Contains(Illness.GetHashCode()))
						{
							Illness.Serialize(sw, "Illness");
							sw.ObjSet.Add(Illness.GetHashCode());
						}
					}
				}
			}
			{ // Field Action
				if (Action != null)
				{
					if (Action.clLogText_ObjectID != 0)
					{
						sw.WriteField("Action.ObjectID", Action.clLogText_ObjectID);
					}
					else
					{
						sw.WriteField("Action.Hash", Action.GetHashCode());
						if (!sw.ObjSet.Contains(Action.GetHashCode()))
						{
							Action.Serialize(sw, "Action");
							sw.ObjSet.Add(Action.GetHashCode());
						}
					}
				}
			}
			{ // Field Doctor
				if (Doctor != null)
				{
					if (Doctor.clCharacter_ObjectID != 0)
					{
						sw.WriteField("Doctor.ObjectID", Doctor.clCharacter_ObjectID);
					}
					else
					{
						sw.WriteField("Doctor.Hash", Doctor.GetHashCode());
						if (!sw.ObjSet.Contains(Doctor.GetHashCode()))
						{
							Doctor.Serialize(sw, "Doctor");
							sw.ObjSet.Add(Doctor.GetHashCode());
						}
					}
				}
			}
			{ // Field UsedItem
				if (UsedItem != null)
				{
					if (UsedItem.clItemType_ObjectID != 0)
					{
						sw.WriteField("UsedItem.ObjectID", UsedItem.clItemType_ObjectID);
					}
					else
					{
						sw.WriteField("UsedItem.Hash", UsedItem.GetHashCode());
						if (!sw.ObjSet.Contains(UsedItem.GetHashCode()))
						{
							UsedItem.Serialize(sw, "UsedItem");
							sw.ObjSet.Add(UsedItem.GetHashCode());
						}
					}
				}
			}
			{ // Field NeedItem
				if (NeedItem != null)
				{
					if (NeedItem.clItemType_ObjectID != 0)
					{
						sw.WriteField("NeedItem.ObjectID", NeedItem.clItemType_ObjectID);
					}
					else
					{
						sw.WriteField("NeedItem.Hash", NeedItem.GetHashCode());
						if (!sw.ObjSet.Contains(NeedItem.GetHashCode()))
						{
							NeedItem.Serialize(sw, "NeedItem");
							sw.ObjSet.Add(NeedItem.GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the tag is found but its
		/// ClassID differs, a new default object is returned without any field being read.
		/// </summary>
		public static clHospitalLog Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clHospitalLog";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem source = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (source != null && source.Fields != null && source.Fields.Count > 0)
						{
							clHospitalLog result = new clHospitalLog();
							// Compared against the same constant that Serialize writes as ClassID.
							long t = source.ReadInt64("ClassID");
							if (t == 3405338044155617695) result.Deserialize(source, isStatic);
							return result;
						}
					}
					catch (System.Exception e)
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
		/// Clears all six references first, so any reference absent from sr ends up null. An
		/// ObjectID field resolves through ClassCreator.StaticObjects and leaves null when unknown.
		/// Otherwise a Hash already in the string reader's table is reused, and any other case
		/// builds a new object from the nested item and records it under the hash.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Patient = null;
			this.Illness = null;
			this.Action = null;
			this.Doctor = null;
			this.UsedItem = null;
			this.NeedItem = null;
			if (sr != null)
			{
				int staticHash;
				long objectID;
				// The record takes the id only when isStatic is set and StaticObjectID is present.
				// It joins AllStaticObjects only if no other object holds that id yet, so the
				// first object registered keeps it.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clHospitalLog_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clHospitalLog_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clHospitalLog_ObjectID)) ClassCreator.AllStaticObjects[clHospitalLog_ObjectID] = this;
				}
				this.Time = sr.ReadInt32("Time");
				if (sr.Exists("Patient.ObjectID"))
				{
					var v = sr.ReadInt64("Patient.ObjectID");
					if (v != 0 && ClassCreator.StaticObjects.ContainsKey(v)) this.Patient = (clCharacter)ClassCreator.StaticObjects[v];
				}
				else if (sr.Exists("Patient") || sr.Exists("Patient.Hash"))
				{
					// Example: a Patient.Hash of 77 that this reader has already recorded, say
					// from an earlier Doctor field, reuses that instance. A Hash of 0 always
					// builds a new object and records nothing.
					staticHash = sr.ReadInt32("Patient.Hash");
					if (staticHash != 0 && sr.StringReader.Exists(staticHash))
					{
						this.Patient = (clCharacter)sr.StringReader.Objects[staticHash];
					}
					else
					{
						this.Patient = new clCharacter();
						ReadItem srv = sr.ReadObject("Patient");
						this.Patient.Deserialize(srv, isStatic);
						// Recorded only after the nested object's own fields are read, so a
						// reference to it from inside its own item is not yet resolvable through
						// the table.
						if (staticHash != 0) sr.StringReader.Objects[staticHash] = this.Patient;
					}
				}
				this.InBad = sr.ReadBoolean("InBad");
				if (sr.Exists("Illness.ObjectID"))
				{
					var v = sr.ReadInt64("Illness.ObjectID");
					if (v != 0 && ClassCreator.StaticObjects.ContainsKey(v)) this.Illness = (clCondition)ClassCreator.StaticObjects[v];
				}
				else if (sr.Exists("Illness") || sr.Exists("Illness.Hash"))
				{
					staticHash = sr.ReadInt32("Illness.Hash");
					if (staticHash != 0 && sr.StringReader.Exists(staticHash))
					{
						this.Illness = (clCondition)sr.StringReader.Objects[staticHash];
					}
					else
					{
						this.Illness = new clCondition();
						ReadItem srv = sr.ReadObject("Illness");
						this.Illness.Deserialize(srv, isStatic);
						if (staticHash != 0) sr.StringReader.Objects[staticHash] = this.Illness;
					}
				}
				if (sr.Exists("Action.ObjectID"))
				{
					var v = sr.ReadInt64("Action.ObjectID");
					if (v != 0 && ClassCreator.StaticObjects.ContainsKey(v)) this.Action = (clLogText)ClassCreator.StaticObjects[v];
				}
				else if (sr.Exists("Action") || sr.Exists("Action.Hash"))
				{
					staticHash = sr.ReadInt32("Action.Hash");
					if (staticHash != 0 && sr.StringReader.Exists(staticHash))
					{
						this.Action = (clLogText)sr.StringReader.Objects[staticHash];
					}
					else
					{
						this.Action = new clLogText();
						ReadItem srv = sr.ReadObject("Action");
						this.Action.Deserialize(srv, isStatic);
						if (staticHash != 0) sr.StringReader.Objects[staticHash] = this.Action;
					}
				}
				if (sr.Exists("Doctor.ObjectID"))
				{
					var v = sr.ReadInt64("Doctor.ObjectID");
					if (v != 0 && ClassCreator.StaticObjects.ContainsKey(v)) this.Doctor = (clCharacter)ClassCreator.StaticObjects[v];
				}
				else if (sr.Exists("Doctor") || sr.Exists("Doctor.Hash"))
				{
					staticHash = sr.ReadInt32("Doctor.Hash");
					if (staticHash != 0 && sr.StringReader.Exists(staticHash))
					{
						this.Doctor = (clCharacter)sr.StringReader.Objects[staticHash];
					}
					else
					{
						this.Doctor = new clCharacter();
						ReadItem srv = sr.ReadObject("Doctor");
						this.Doctor.Deserialize(srv, isStatic);
						if (staticHash != 0) sr.StringReader.Objects[staticHash] = this.Doctor;
					}
				}
				if (sr.Exists("UsedItem.ObjectID"))
				{
					var v = sr.ReadInt64("UsedItem.ObjectID");
					if (v != 0 && ClassCreator.StaticObjects.ContainsKey(v)) this.UsedItem = (clItemType)ClassCreator.StaticObjects[v];
				}
				else if (sr.Exists("UsedItem") || sr.Exists("UsedItem.Hash"))
				{
					staticHash = sr.ReadInt32("UsedItem.Hash");
					if (staticHash != 0 && sr.StringReader.Exists(staticHash))
					{
						this.UsedItem = (clItemType)sr.StringReader.Objects[staticHash];
					}
					else
					{
						this.UsedItem = new clItemType();
						ReadItem srv = sr.ReadObject("UsedItem");
						this.UsedItem.Deserialize(srv, isStatic);
						if (staticHash != 0) sr.StringReader.Objects[staticHash] = this.UsedItem;
					}
				}
				if (sr.Exists("NeedItem.ObjectID"))
				{
					var v = sr.ReadInt64("NeedItem.ObjectID");
					if (v != 0 && ClassCreator.StaticObjects.ContainsKey(v)) this.NeedItem = (clItemType)ClassCreator.StaticObjects[v];
				}
				else if (sr.Exists("NeedItem") || sr.Exists("NeedItem.Hash"))
				{
					staticHash = sr.ReadInt32("NeedItem.Hash");
					if (staticHash != 0 && sr.StringReader.Exists(staticHash))
					{
						this.NeedItem = (clItemType)sr.StringReader.Objects[staticHash];
					}
					else
					{
						this.NeedItem = new clItemType();
						ReadItem srv = sr.ReadObject("NeedItem");
						this.NeedItem.Deserialize(srv, isStatic);
						if (staticHash != 0) sr.StringReader.Objects[staticHash] = this.NeedItem;
					}
				}
			}
		}
		/// <summary>
		/// Signature of the Modified event; the handler receives the changed record.
		/// </summary>
		public delegate void OnChange(clHospitalLog item);
	}
}
