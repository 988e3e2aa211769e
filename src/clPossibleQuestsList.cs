/*
 * Holds a dictionary from clQuestType keys to clPossibleQuests values and moves it to and from two
 * binary layouts built on GBufferWriter and GBufferReader. The plain layout writes the class name,
 * then the entry count, then each key and value as a reference. The version-tolerant layout adds a
 * field header and an end offset so a reader can skip fields it does not recognise. Shared objects
 * are written once per buffer: the writer tracks HashIDs it has already saved, and the reader
 * keeps a table of objects it has already built, so a repeated reference resolves to the same
 * instance. The static constructor fills ReadField, the lookup the version-tolerant reader uses to
 * find a field's reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public partial class clPossibleQuestsList:ISerializeBin
	{
		/// <summary>
		/// Invoked from the parameterless constructor for each new instance; the copy constructor
		/// does not raise it.
		/// </summary>
		public static Action<clPossibleQuestsList> OnObjectCreated;

		public long clPossibleQuestsList_ObjectID;
		public string EditorObjectName{ get; set; }
		
		public long Static_ObjectID
		{
			get { return clPossibleQuestsList_ObjectID; }
		}
		/// <summary>
		/// Zero until assigned; the parameterless constructor sets it at once, while copies made by
		/// the copy constructor get one lazily through HashID.
		/// </summary>
		private int hashID;

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}


		public clPossibleQuestsList PrototypeObject = null;
		/// <summary>
		/// Quests may be null, after Clear or after reading a count of -1; both binary writers
		/// write null as a count of -1, and both binary readers turn -1 back into null.
		/// </summary>
		public Dictionary<clQuestType,clPossibleQuests> Quests = new Dictionary<clQuestType,clPossibleQuests>();

		public clPossibleQuestsList()
		{
			hashID = ClassCreator.NewHash;

			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Builds a copy with a new dictionary. Keys are reused as they are, values registered in
		/// ClassCreator.StaticObjects under their static ID are shared, other values are copied
		/// through the clPossibleQuests copy constructor, and entries with a null value are
		/// dropped. A null source leaves the empty dictionary from the field initializer, and a
		/// source with null Quests gives null Quests.
		/// </summary>
		public clPossibleQuestsList(clPossibleQuestsList obj)
		{
			if (obj == null)
				return;
			if (obj.Quests != null)
			{
				Quests = new Dictionary<clQuestType,clPossibleQuests>();
				foreach (KeyValuePair<clQuestType,clPossibleQuests> kvp1 in obj.Quests)
				{
					if (kvp1.Value != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(kvp1.Value.Static_ObjectID))
						{
							Quests.Add(kvp1.Key, kvp1.Value);
						}
						else
						{
							Quests.Add(kvp1.Key, new clPossibleQuests(kvp1.Value));
						}
					}
				}
			}
			else 
				Quests = null;
		}

		public override int GetHashCode() { return HashID; }
		/// <summary>
		/// Returns the stored hash, first assigning a new ClassCreator.NewHash if it is still zero;
		/// GetHashCode and the binary writers use this value as the object's identity within one
		/// buffer.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		~clPossibleQuestsList()
		{
		}

		/// <summary>
		/// Assigns the source's dictionary itself, so afterwards both objects refer to one
		/// dictionary and a change made through either is seen by both; a null source changes
		/// nothing.
		/// </summary>
		public void CopyFrom(clPossibleQuestsList obj)
		{
			if (obj == null)
			{
			return ;
			}
			this.Quests = obj.Quests;
		}


		/// <summary>
		/// Leaves Quests null rather than empty, so a later SerializeBin writes a count of -1 and
		/// DeserializeBin restores null.
		/// </summary>
		public void Clear()
		{
			if (Quests != null)
			{
				Quests.Clear();
				Quests = null;
			}
		}

		public clPossibleQuestsList Clone()
		{
			return new clPossibleQuestsList(this);
		}

		/// <summary>
		/// Writes the same bytes as SerializeBin; the Zip variant first compresses them with
		/// Utils.CompressData, and DeserializeFromBinFileZip is its matching reader.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData( SerializeBin()));
		}
		
		/// <summary>
		/// Puts the class name ahead of the body; the byte[] readers below skip that name with
		/// ReadString before they read the body.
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
		/// Each key and value is written as -1 for null, as -2 followed by a long static ID when it
		/// has one, or as its HashID. After a HashID, the object's body follows only the first time
		/// this writer meets that ID, so a shared object is written once. Example: one entry whose
		/// key has static ID 7 and whose value is null gives the class name, count 1, -2, 7L, -1.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clPossibleQuestsList");
			if (Quests == null)
				bw.Write((int) -1);
			else
			{
				bw.Write(Quests.Count);
				foreach (KeyValuePair<clQuestType,clPossibleQuests> kvp1 in Quests)
				{
				if (kvp1.Key == null)
					bw.Write((int) -1);
				else if (kvp1.Key.Static_ObjectID != 0)
				{
					bw.Write((int) -2);
					bw.Write((long) kvp1.Key.Static_ObjectID);
				}
				else
				{
					int idKvp1Key = kvp1.Key.HashID;
					bw.Write((int) idKvp1Key);
					if (!bw.ContainSavedObject(idKvp1Key))
					{
						// The ID is marked before the body is written, so a reference back to this
						// object from inside its own body is written as the bare ID instead of
						// recursing.
						bw.AddToSaveObject(idKvp1Key);
					kvp1.Key.SerializeBin(bw);
					}
				}
				if (kvp1.Value == null)
					bw.Write((int) -1);
				else if (kvp1.Value.Static_ObjectID != 0)
				{
					bw.Write((int) -2);
					bw.Write((long) kvp1.Value.Static_ObjectID);
				}
				else
				{
					int idKvp1Value = kvp1.Value.HashID;
					bw.Write((int) idKvp1Value);
					if (!bw.ContainSavedObject(idKvp1Value))
					{
						bw.AddToSaveObject(idKvp1Value);
					kvp1.Value.SerializeBin(bw);
					}
				}
				}
			}
		}


		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData( SerializeBinVersionSafe()));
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
				return Utils.CompressData( bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the class name, a version number of 1, two hashes identifying the Quests field,
		/// and a placeholder for the end position, then the same entry encoding as SerializeBin,
		/// using the nested objects' version-tolerant writers.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clPossibleQuestsList");
			bw.Write( 1 );//version


			bw.Write(Utils.GetHash( 3114648456166494823 /*clPossibleQuestsList*/, 2105838631737433438 /*Quests*/));
			bw.Write(Utils.GetHash("Quests", "Dictionary<clQuestType,clPossibleQuests>"));


			// Writes the current position as a placeholder; once the entries are written, the last
			// line seeks back, overwrites it with the end position and returns to the end, so a
			// reader can jump past this field.
			int rpp = bw.Position;
			bw.Write(rpp);

			if (Quests == null)
				bw.Write((int) -1);
			else
			{
				bw.Write(Quests.Count);
				foreach (KeyValuePair<clQuestType,clPossibleQuests> kvp1 in Quests)
				{
				if (kvp1.Key == null)
					bw.Write((int) -1);
				else if (kvp1.Key.Static_ObjectID != 0)
				{
					bw.Write((int) -2);
					bw.Write((long) kvp1.Key.Static_ObjectID);
				}
				else
				{
					int idKvp1Key = kvp1.Key.HashID;
					bw.Write((int) idKvp1Key);
					if (!bw.ContainSavedObject(idKvp1Key))
					{
						bw.AddToSaveObject(idKvp1Key);
					kvp1.Key.SerializeBinVersionSafe(bw);
					}
				}
				if (kvp1.Value == null)
					bw.Write((int) -1);
				else if (kvp1.Value.Static_ObjectID != 0)
				{
					bw.Write((int) -2);
					bw.Write((long) kvp1.Value.Static_ObjectID);
				}
				else
				{
					int idKvp1Value = kvp1.Value.HashID;
					bw.Write((int) idKvp1Value);
					if (!bw.ContainSavedObject(idKvp1Value))
					{
						bw.AddToSaveObject(idKvp1Value);
					kvp1.Value.SerializeBinVersionSafe(bw);
					}
				}
				}

			}

			int kpp = bw.Position; bw.Position = rpp; bw.Write(kpp); bw.Position = kpp;
		}
		
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and leaves the object unchanged.
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Skips the leading class name, so the body read next must start with the entry count.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data))
			{
				bw.ReadString();
				DeserializeBin(bw);
			}
		}
		
		public void DeserializeBinZip(byte[] data)
		{
			byte[] data2 = Utils.DecompressData(data);
			using (GBufferReader bw = new GBufferReader(data2))
			{
				bw.ReadString();
				DeserializeBin(bw);
			}
		}

		/// <summary>
		/// Reads the entry count first.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int id = 0;
			int len = 0;
			if ((len = br.ReadInt32()) == -1)
Quests = null;			
			else
			{	
				Quests = new Dictionary<clQuestType,clPossibleQuests>();
				for (int i = 0; i < len; i++)
				{

					// A key id of -1 gives null. An id of -2 is followed by a static ID looked up
					// in ClassCreator.StaticObjects, giving null if that ID is zero or absent. An
					// id already in the reader's table gives that same instance. Any other id is
					// followed by a class name used to create the object, which is registered
					// under the id before its body is read, so references back to it inside the
					// body resolve.
					id = br.ReadInt32(); clQuestType idQuestsKey; if (id == -1) idQuestsKey = null; else if (id == -2) { long sid = br.ReadInt64(); if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) idQuestsKey = (clQuestType)ClassCreator.StaticObjects[sid]; else idQuestsKey = null; } else if (br.ContainReadObject(id)) idQuestsKey = (clQuestType)br.GetReadObject(id); else { idQuestsKey = ClassCreator.Create(br.ReadString()) as clQuestType; if (idQuestsKey != null) { br.AddToReadObject(id, idQuestsKey); idQuestsKey.DeserializeBin(br); } }
					// Values are decoded the same way as keys.
					id = br.ReadInt32(); clPossibleQuests idQuestsValue; if (id == -1) idQuestsValue = null; else if (id == -2) { long sid = br.ReadInt64(); if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) idQuestsValue = (clPossibleQuests)ClassCreator.StaticObjects[sid]; else idQuestsValue = null; } else if (br.ContainReadObject(id)) idQuestsValue = (clPossibleQuests)br.GetReadObject(id); else { idQuestsValue = ClassCreator.Create(br.ReadString()) as clPossibleQuests; if (idQuestsValue != null) { br.AddToReadObject(id, idQuestsValue); idQuestsValue.DeserializeBin(br); } }
					// Entries whose key could not be resolved are dropped, while a null value is
					// kept; when a key repeats, the last value read wins.
					if (idQuestsKey != null)
					Quests[idQuestsKey] = idQuestsValue;
					
				}
			}
		}

		public static clPossibleQuestsList DeserializeObject(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data))
			{
				bw.ReadString();
				return DeserializeObject(bw);
			}
		}
		
		/// <summary>
		/// Creates the instance through the parameterless constructor, so it gets a HashID and
		/// raises OnObjectCreated before its fields are read.
		/// </summary>
		public static clPossibleQuestsList DeserializeObject(GBufferReader br)
		{
			clPossibleQuestsList obj = new clPossibleQuestsList();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads a field count and decodes that many fields. Any exception is logged through
		/// Error.AddError and reported as a false result instead of being thrown, and fields read
		/// before the failure stay in place.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool Result= true;
			try
			{
				int lenD = br.ReadInt32();
				for (int i = 0; i < lenD; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				Result= false;
				Error.AddError(ex.Message);
			}
			return Result;
		}

		private delegate void DReadclPossibleQuestsListField(GBufferReader br, clPossibleQuestsList obj);
		/// <summary>
		/// Maps a field key to its reader; the static constructor fills it once and stores the same
		/// reader under both keys that the writer emits for Quests.
		/// </summary>
		private static Dictionary<string, DReadclPossibleQuestsListField> ReadField = new Dictionary<string, DReadclPossibleQuestsListField>();

		/// <summary>
		/// Reads the field's two identifying values and its end position, then tries the first
		/// value as a ReadField key and the second as a fallback. If neither matches, both attempts
		/// are logged and the reader jumps to the end position, which skips the field's data.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string idName = br.ReadString();
			string idType = br.ReadString();

			int npp = br.ReadInt32();
			if (ReadField.ContainsKey(idName))
				ReadField[idName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clPossibleQuestsList." + idType + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(idType))
					ReadField[idType](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clPossibleQuestsList." + idType + " not found. Goto next field.");
					br.Position = npp;
				}
			}
		}
		
		
		/// <summary>
		/// Decompresses the file bytes before handing them to the byte[] reader, which skips the
		/// class name.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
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
			byte[] data2 = Utils.DecompressData(data);
			using (GBufferReader bw = new GBufferReader(data2))
			{
				bw.ReadString();
				DeserializeBinVersionSafe(bw);
			}
		}
		
		public static clPossibleQuestsList DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static clPossibleQuestsList DeserializeObjectVersionSafe(GBufferReader br)
		{
			clPossibleQuestsList obj = new clPossibleQuestsList();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Registers the Quests reader. Its body matches DeserializeBin but calls the nested
		/// objects' version-tolerant readers, so data written by SerializeBinVersionSafe is read
		/// back with the matching layout.
		/// </summary>
		static clPossibleQuestsList()
		{
			ReadField[Utils.GetHash("Quests", "Dictionary<clQuestType,clPossibleQuests>")] = ReadField[Utils.GetHash(3114648456166494823 /*clPossibleQuestsList*/, 2105838631737433438 /*Quests*/)] = (GBufferReader br, clPossibleQuestsList obj) => {
				int id = 0;
				int len = 0;
				if ((len = br.ReadInt32()) == -1)
					obj.Quests = null;
				else {
					obj.Quests = new Dictionary<clQuestType,clPossibleQuests>();
					for (int i = 0; i < len; i++)
					{
						id = br.ReadInt32(); clQuestType idQuestsKey; if (id == -1) idQuestsKey = null; else if (id == -2) { long sid = br.ReadInt64(); if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) idQuestsKey = (clQuestType)ClassCreator.StaticObjects[sid]; else idQuestsKey = null; } else if (br.ContainReadObject(id)) idQuestsKey = (clQuestType)br.GetReadObject(id); else { idQuestsKey = ClassCreator.Create(br.ReadString()) as clQuestType; if (idQuestsKey != null) { br.AddToReadObject(id, idQuestsKey); idQuestsKey.DeserializeBinVersionSafe(br); } }
						id = br.ReadInt32(); clPossibleQuests idQuestsValue; if (id == -1) idQuestsValue = null; else if (id == -2) { long sid = br.ReadInt64(); if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) idQuestsValue = (clPossibleQuests)ClassCreator.StaticObjects[sid]; else idQuestsValue = null; } else if (br.ContainReadObject(id)) idQuestsValue = (clPossibleQuests)br.GetReadObject(id); else { idQuestsValue = ClassCreator.Create(br.ReadString()) as clPossibleQuests; if (idQuestsValue != null) { br.AddToReadObject(id, idQuestsValue); idQuestsValue.DeserializeBinVersionSafe(br); } }
						if (idQuestsKey != null)
						obj.Quests[idQuestsKey] = idQuestsValue;
					}
				}
			};
		}
	
    }
}
