/*
 * Moves a HexMap through four formats: a compact binary stream with fields in fixed order, a
 * version-safe binary stream whose fields carry two hash keys and an end position, an item stream
 * for Save and Load, and a keyed text form also used for mods. Each writer first calls
 * OnBeforeSerialize to refresh s_CoordDatas and s_BiomeDatas from the runtime tables. A non-null
 * list entry goes out as a static-registry ID, or as a hash with the object's body only on its
 * first appearance. Readers map hashes back to instances, so shared entries stay shared. The full
 * readers end with OnAfterDeserialize, which rebuilds the runtime tables from the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.IO;


namespace LogicEngine {
	public partial class HexMap : ISerializeBin {
		/// <summary>
		/// Hook run by the parameterless constructor with each new instance; the copy constructor
		/// and the sized constructor do not chain to it, so they do not raise it.
		/// </summary>
		public static Action<HexMap> OnObjectCreated;
		/// <summary>
		/// Static-registry ID, exposed read-only as Static_ObjectID; in the code here it is
		/// assigned only by Deserialize when isStatic is set.
		/// </summary>
		public long HexMap_ObjectID;
		/// <summary>
		/// Version-safe field readers, each stored under two keys: an ID-based hash and a hash of
		/// the field's name and type, matching the two strings SerializeBinVersionSafe writes
		/// before each field.
		/// </summary>
		private static Dictionary<string, DReadHexMapField> ReadField;
		/// <summary>
		/// Identity hash returned by GetHashCode and used as the shared-object key by every writer;
		/// 0 means not yet assigned.
		/// </summary>
		private int hashID;

		public HexMap PrototypeObject = null;
		public int SizeX = 0;
		public int SizeY = 0;
		public List<CoordData> s_CoordDatas = new List<CoordData>();
		public List<BiomeData> s_BiomeDatas = new List<BiomeData>();
		public List<Party> PlayerParties = new List<Party>();
		public List<Party> AIParties = new List<Party>();

		public string EditorObjectName { get; set; }

		public long Static_ObjectID {
			get { return HexMap_ObjectID; }
		}

		/// <summary>
		/// Both keys of a field point to the same lambda, so a stream whose ID hash no longer
		/// matches can still be read through the name hash. Each lambda reads exactly what the
		/// matching block in SerializeBinVersionSafe writes after the position slot.
		/// </summary>
		static HexMap() {
			ReadField = new Dictionary<string, DReadHexMapField>();
			ReadField[Utils.GetHash(7141235789828372583, 1)] = ReadField[Utils.GetHash("SizeX", "int")] = (GBufferReader br, HexMap obj) => {
				obj.SizeX = br.ReadInt32();
			};
			ReadField[Utils.GetHash(3106010542796880323, 1)] = ReadField[Utils.GetHash("SizeY", "int")] = (GBufferReader br, HexMap obj) => {
				obj.SizeY = br.ReadInt32();
			};
			// List form: a count, or -1 for a null list, then one header per entry: -1 for null,
			// -2 followed by a static ID, a hash already seen in this stream (the earlier instance
			// is reused), or a new hash followed by a class name and the object's version-safe
			// body.
			ReadField[Utils.GetHash(2529550287115830107, 6853005737997025813)] = ReadField[Utils.GetHash("s_CoordDatas", "List<CoordData>")] = (GBufferReader br, HexMap obj) => {
				int hdr = 0;
				int ctn = 0;
				ctn = br.ReadInt32();
				if (ctn == -1) obj.s_CoordDatas = null; else {
					obj.s_CoordDatas = new List<CoordData>();
					for (int i = 0; i < ctn; i++) {
						hdr = br.ReadInt32();
						if (hdr == -1) obj.s_CoordDatas.Add(null); else if (hdr == -2) {
							long st = br.ReadInt64();
							// A static ID of zero, or one not in ClassCreator.StaticObjects, gives
							// a null entry; the ID is consumed either way.
							if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) obj.s_CoordDatas.Add((CoordData)ClassCreator.StaticObjects[st]); else obj.s_CoordDatas.Add(null);
						} else if (br.ContainReadObject(hdr)) obj.s_CoordDatas.Add((CoordData)br.GetReadObject(hdr)); else {
							CoordData val = ClassCreator.Create(br.ReadString()) as CoordData;
							// The object is registered under its hash before its body is read, so
							// a reference back to it from inside that body resolves to this
							// instance. If the class name does not create a CoordData, null is
							// added and nothing is registered.
							if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBinVersionSafe(br); }
							obj.s_CoordDatas.Add(val);
						}
					}
				}
			};
			// Same list form as s_CoordDatas, with BiomeData entries.
			ReadField[Utils.GetHash(8294157959584728591, 5988314591690932417)] = ReadField[Utils.GetHash("s_BiomeDatas", "List<BiomeData>")] = (GBufferReader br, HexMap obj) => {
				int hdr = 0;
				int ctn = 0;
				ctn = br.ReadInt32();
				if (ctn == -1) obj.s_BiomeDatas = null; else {
					obj.s_BiomeDatas = new List<BiomeData>();
					for (int i = 0; i < ctn; i++) {
						hdr = br.ReadInt32();
						if (hdr == -1) obj.s_BiomeDatas.Add(null); else if (hdr == -2) {
							long st = br.ReadInt64();
							if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) obj.s_BiomeDatas.Add((BiomeData)ClassCreator.StaticObjects[st]); else obj.s_BiomeDatas.Add(null);
						} else if (br.ContainReadObject(hdr)) obj.s_BiomeDatas.Add((BiomeData)br.GetReadObject(hdr)); else {
							BiomeData val = ClassCreator.Create(br.ReadString()) as BiomeData;
							if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBinVersionSafe(br); }
							obj.s_BiomeDatas.Add(val);
						}
					}
				}
			};
			// Same list form, with Party entries.
			ReadField[Utils.GetHash(1088718226902653411, 3106272860860454435)] = ReadField[Utils.GetHash("PlayerParties", "List<Party>")] = (GBufferReader br, HexMap obj) => {
				int hdr = 0;
				int ctn = 0;
				ctn = br.ReadInt32();
				if (ctn == -1) obj.PlayerParties = null; else {
					obj.PlayerParties = new List<Party>();
					for (int i = 0; i < ctn; i++) {
						hdr = br.ReadInt32();
						if (hdr == -1) obj.PlayerParties.Add(null); else if (hdr == -2) {
							long st = br.ReadInt64();
							if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) obj.PlayerParties.Add((Party)ClassCreator.StaticObjects[st]); else obj.PlayerParties.Add(null);
						} else if (br.ContainReadObject(hdr)) obj.PlayerParties.Add((Party)br.GetReadObject(hdr)); else {
							Party val = ClassCreator.Create(br.ReadString()) as Party;
							if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBinVersionSafe(br); }
							obj.PlayerParties.Add(val);
						}
					}
				}
			};
			// Same list form as PlayerParties, for the AI party list.
			ReadField[Utils.GetHash(224027299337903613, 3106272860860454435)] = ReadField[Utils.GetHash("AIParties", "List<Party>")] = (GBufferReader br, HexMap obj) => {
				int hdr = 0;
				int ctn = 0;
				ctn = br.ReadInt32();
				if (ctn == -1) obj.AIParties = null; else {
					obj.AIParties = new List<Party>();
					for (int i = 0; i < ctn; i++) {
						hdr = br.ReadInt32();
						if (hdr == -1) obj.AIParties.Add(null); else if (hdr == -2) {
							long st = br.ReadInt64();
							if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) obj.AIParties.Add((Party)ClassCreator.StaticObjects[st]); else obj.AIParties.Add(null);
						} else if (br.ContainReadObject(hdr)) obj.AIParties.Add((Party)br.GetReadObject(hdr)); else {
							Party val = ClassCreator.Create(br.ReadString()) as Party;
							if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBinVersionSafe(br); }
							obj.AIParties.Add(val);
						}
					}
				}
			};
		}

		/// <summary>
		/// Hashes by the stable HashID rather than field values, so a map keeps one hash however
		/// its contents change.
		/// </summary>
		public override int GetHashCode() { return HashID; }
		public int HashID {
			get {
				// Lazy assignment covers instances whose constructor did not set hashID, such as
				// copies; Interlocked.Exchange stores the new value atomically.
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		/// <summary>
		/// Assigns the identity hash eagerly, before handlers of OnObjectCreated see the instance;
		/// the lists start empty from their initializers.
		/// </summary>
		public HexMap() {
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
		}

		~HexMap() {
		}

		/// <summary>
		/// Shallow copy: the four lists become the same instances as obj's, so later edits through
		/// either map, including Clear, show in both. A null obj is ignored.
		/// </summary>
		public void CopyFrom(HexMap obj) {
			if (obj == null) return;
			SizeX = obj.SizeX;
			SizeY = obj.SizeY;
			s_CoordDatas = obj.s_CoordDatas;
			s_BiomeDatas = obj.s_BiomeDatas;
			PlayerParties = obj.PlayerParties;
			AIParties = obj.AIParties;
		}

		/// <summary>
		/// Copy used by Clone. Each list is rebuilt: null entries stay null, entries registered in
		/// ClassCreator.StaticObjects are shared, and others are copied through their own copy
		/// constructors. A null list in obj gives a null list here, and a null obj leaves the
		/// initial empty lists. The runtime tables are not rebuilt, and hashID stays 0 until HashID
		/// is first read.
		/// </summary>
		public HexMap(HexMap obj) {
			if (obj == null) return;
			SizeX = obj.SizeX;
			SizeY = obj.SizeY;
			// E.g. a two-entry list holding one registered CoordData and one unregistered one
			// yields a new list whose first item is the same instance and whose second is a fresh
			// copy.
			if (obj.s_CoordDatas != null) {
				s_CoordDatas = new List<CoordData>();
				for (int i = 0; i < obj.s_CoordDatas.Count; i++) {
					if (obj.s_CoordDatas[i] == null) s_CoordDatas.Add(null);
					else if (ClassCreator.StaticObjects.ContainsKey(obj.s_CoordDatas[i].Static_ObjectID)) s_CoordDatas.Add(obj.s_CoordDatas[i]);
					else s_CoordDatas.Add(new CoordData(obj.s_CoordDatas[i]));
				}
			} else s_CoordDatas = null;
			if (obj.s_BiomeDatas != null) {
				s_BiomeDatas = new List<BiomeData>();
				for (int i = 0; i < obj.s_BiomeDatas.Count; i++) {
					if (obj.s_BiomeDatas[i] == null) s_BiomeDatas.Add(null);
					else if (ClassCreator.StaticObjects.ContainsKey(obj.s_BiomeDatas[i].Static_ObjectID)) s_BiomeDatas.Add(obj.s_BiomeDatas[i]);
					else s_BiomeDatas.Add(new BiomeData(obj.s_BiomeDatas[i]));
				}
			} else s_BiomeDatas = null;
			if (obj.PlayerParties != null) {
				PlayerParties = new List<Party>();
				for (int i = 0; i < obj.PlayerParties.Count; i++) {
					if (obj.PlayerParties[i] == null) PlayerParties.Add(null);
					else if (ClassCreator.StaticObjects.ContainsKey(obj.PlayerParties[i].Static_ObjectID)) PlayerParties.Add(obj.PlayerParties[i]);
					else PlayerParties.Add(new Party(obj.PlayerParties[i]));
				}
			} else PlayerParties = null;
			if (obj.AIParties != null) {
				AIParties = new List<Party>();
				for (int i = 0; i < obj.AIParties.Count; i++) {
					if (obj.AIParties[i] == null) AIParties.Add(null);
					else if (ClassCreator.StaticObjects.ContainsKey(obj.AIParties[i].Static_ObjectID)) AIParties.Add(obj.AIParties[i]);
					else AIParties.Add(new Party(obj.AIParties[i]));
				}
			} else AIParties = null;
		}

		/// <summary>
		/// Empties the lists in place rather than replacing them, so a map sharing them through
		/// CopyFrom is emptied too; null lists stay null.
		/// </summary>
		public void Clear() {
			SizeX = 0;
			SizeY = 0;
			if (s_CoordDatas != null) s_CoordDatas.Clear();
			if (s_BiomeDatas != null) s_BiomeDatas.Clear();
			if (PlayerParties != null) PlayerParties.Clear();
			if (AIParties != null) AIParties.Clear();
		}

		/// <summary>
		/// Returns a copy made by the copy constructor, so static-registered entries are shared
		/// with this map.
		/// </summary>
		public HexMap Clone() {
			return new HexMap(this);
		}

		/// <summary>
		/// Overwrites the file with the compact form, class name included.
		/// </summary>
		public void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Compresses the whole compact buffer, class name included, before writing.
		/// </summary>
		public void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Returns the class name and compact body from an in-memory buffer; DeserializeBin(byte[])
		/// skips that leading name.
		/// </summary>
		public byte[] SerializeBin() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// The compressed bytes must be read back through DeserializeBinZip, which decompresses
		/// before skipping the name.
		/// </summary>
		public byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Compact form: the class name, SizeX, SizeY, then the four lists in fixed order with no
		/// field tags, so DeserializeBin must read fields in exactly this order. Each list is -1
		/// when null, else its count followed by one entry each.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			// Refreshes s_CoordDatas and s_BiomeDatas from the runtime tables before anything is
			// written; the party lists are written as they stand.
			OnBeforeSerialize();
			bw.Write("HexMap");
			bw.Write(SizeX);
			bw.Write(SizeY);
			if (s_CoordDatas == null) bw.Write(-1); else {
				bw.Write(s_CoordDatas.Count);
				for (int i = 0; i < s_CoordDatas.Count; i++) {
					// Entries are written as -1 for null, as -2 plus the ID for objects with a
					// static ID, or else as the HashID, followed by the full body only the first
					// time this writer sees that hash. A later reference to the same object, in
					// any list, writes just the hash.
					if (s_CoordDatas[i] == null) bw.Write(-1);
					else if (s_CoordDatas[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_CoordDatas[i].Static_ObjectID); }
					else {
						int hash = s_CoordDatas[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); s_CoordDatas[i].SerializeBin(bw); }
					}
				}
			}
			// Same entry form for BiomeData.
			if (s_BiomeDatas == null) bw.Write(-1); else {
				bw.Write(s_BiomeDatas.Count);
				for (int i = 0; i < s_BiomeDatas.Count; i++) {
					if (s_BiomeDatas[i] == null) bw.Write(-1);
					else if (s_BiomeDatas[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_BiomeDatas[i].Static_ObjectID); }
					else {
						int hash = s_BiomeDatas[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); s_BiomeDatas[i].SerializeBin(bw); }
					}
				}
			}
			// Same entry form for player parties.
			if (PlayerParties == null) bw.Write(-1); else {
				bw.Write(PlayerParties.Count);
				for (int i = 0; i < PlayerParties.Count; i++) {
					if (PlayerParties[i] == null) bw.Write(-1);
					else if (PlayerParties[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(PlayerParties[i].Static_ObjectID); }
					else {
						int hash = PlayerParties[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); PlayerParties[i].SerializeBin(bw); }
					}
				}
			}
			// Same entry form for AI parties; a Party already written in full from PlayerParties
			// appears here as its hash alone.
			if (AIParties == null) bw.Write(-1); else {
				bw.Write(AIParties.Count);
				for (int i = 0; i < AIParties.Count; i++) {
					if (AIParties[i] == null) bw.Write(-1);
					else if (AIParties[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(AIParties[i].Static_ObjectID); }
					else {
						int hash = AIParties[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); AIParties[i].SerializeBin(bw); }
					}
				}
			}
		}

		/// <summary>
		/// Overwrites the file with the version-safe form, class name included.
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// The result starts with the class name, which DeserializeBinVersionSafe(byte[]) skips.
		/// </summary>
		public byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Version-safe form: the class name, a field count of 6, then per field its ID hash, its
		/// name/type hash, an end-position slot and the value. The count must equal the number of
		/// blocks written, because DeserializeBinVersionSafe reads exactly that many.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			OnBeforeSerialize();
			bw.Write("HexMap");
			bw.Write(6);

			bw.Write(Utils.GetHash(7141235789828372583, 1));
			bw.Write(Utils.GetHash("SizeX", "int"));
			// The slot first holds start as a placeholder and is overwritten once the value is
			// written: e.g. a slot at position 100 whose value ends at 108 is rewritten to 108,
			// and the writer moves back to 108. Readers jump there to skip a field they cannot
			// match.
			int start = bw.Position;
			bw.Write(start);
			bw.Write(SizeX);
			int end = bw.Position;
			bw.Position = start;
			bw.Write(end);
			bw.Position = end;

			bw.Write(Utils.GetHash(3106010542796880323, 1));
			bw.Write(Utils.GetHash("SizeY", "int"));
			start = bw.Position;
			bw.Write(start);
			bw.Write(SizeY);
			end = bw.Position;
			bw.Position = start;
			bw.Write(end);
			bw.Position = end;

			bw.Write(Utils.GetHash(2529550287115830107, 6853005737997025813));
			bw.Write(Utils.GetHash("s_CoordDatas", "List<CoordData>"));
			start = bw.Position;
			bw.Write(start);
			// Same entry form as SerializeBin, except that nested objects are written in their
			// version-safe form.
			if (s_CoordDatas == null) bw.Write(-1); else {
				bw.Write(s_CoordDatas.Count);
				for (int i = 0; i < s_CoordDatas.Count; i++) {
					if (s_CoordDatas[i] == null) bw.Write(-1);
					else if (s_CoordDatas[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_CoordDatas[i].Static_ObjectID); }
					else {
						int hash = s_CoordDatas[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); s_CoordDatas[i].SerializeBinVersionSafe(bw); }
					}
				}
			}
			// Back-patched only after the whole list, nested bodies included, so the end position
			// skips all of it.
			end = bw.Position;
			bw.Position = start;
			bw.Write(end);
			bw.Position = end;

			// Same tagged block for s_BiomeDatas.
			bw.Write(Utils.GetHash(8294157959584728591, 5988314591690932417));
			bw.Write(Utils.GetHash("s_BiomeDatas", "List<BiomeData>"));
			start = bw.Position;
			bw.Write(start);
			if (s_BiomeDatas == null) bw.Write(-1); else {
				bw.Write(s_BiomeDatas.Count);
				for (int i = 0; i < s_BiomeDatas.Count; i++) {
					if (s_BiomeDatas[i] == null) bw.Write(-1);
					else if (s_BiomeDatas[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(s_BiomeDatas[i].Static_ObjectID); }
					else {
						int hash = s_BiomeDatas[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); s_BiomeDatas[i].SerializeBinVersionSafe(bw); }
					}
				}
			}
			end = bw.Position;
			bw.Position = start;
			bw.Write(end);
			bw.Position = end;

			// Same tagged block for PlayerParties.
			bw.Write(Utils.GetHash(1088718226902653411, 3106272860860454435));
			bw.Write(Utils.GetHash("PlayerParties", "List<Party>"));
			start = bw.Position;
			bw.Write(start);
			if (PlayerParties == null) bw.Write(-1); else {
				bw.Write(PlayerParties.Count);
				for (int i = 0; i < PlayerParties.Count; i++) {
					if (PlayerParties[i] == null) bw.Write(-1);
					else if (PlayerParties[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(PlayerParties[i].Static_ObjectID); }
					else {
						int hash = PlayerParties[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); PlayerParties[i].SerializeBinVersionSafe(bw); }
					}
				}
			}
			end = bw.Position;
			bw.Position = start;
			bw.Write(end);
			bw.Position = end;

			// Same tagged block for AIParties; its end position is the end of the whole map.
			bw.Write(Utils.GetHash(224027299337903613, 3106272860860454435));
			bw.Write(Utils.GetHash("AIParties", "List<Party>"));
			start = bw.Position;
			bw.Write(start);
			if (AIParties == null) bw.Write(-1); else {
				bw.Write(AIParties.Count);
				for (int i = 0; i < AIParties.Count; i++) {
					if (AIParties[i] == null) bw.Write(-1);
					else if (AIParties[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(AIParties[i].Static_ObjectID); }
					else {
						int hash = AIParties[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); AIParties[i].SerializeBinVersionSafe(bw); }
					}
				}
			}
			end = bw.Position;
			bw.Position = start;
			bw.Write(end);
			bw.Position = end;
		}

		/// <summary>
		/// Does nothing when the file does not exist.
		/// </summary>
		public void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Does nothing when the file does not exist; otherwise decompresses before reading.
		/// </summary>
		public void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Skips the leading class name written by SerializeBin, then reads the body.
		/// </summary>
		public void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Decompresses first; the unpacked data must start with the class name.
		/// </summary>
		public void DeserializeBinZip(byte[] data) {
			byte[] unpacked = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(unpacked, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the compact body in the order SerializeBin wrote it, using the reader's hash table
		/// for shared entries.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			int hdr = 0;
			int ctn = 0;
			SizeX = br.ReadInt32();
			SizeY = br.ReadInt32();
			ctn = br.ReadInt32();
			if (ctn == -1) s_CoordDatas = null; else {
				s_CoordDatas = new List<CoordData>();
				for (int i = 0; i < ctn; i++) {
					hdr = br.ReadInt32();
					// Header -2 resolves through ClassCreator.StaticObjects; an ID of zero or one
					// not registered gives a null entry.
					if (hdr == -1) s_CoordDatas.Add(null); else if (hdr == -2) {
						long st = br.ReadInt64();
						if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) s_CoordDatas.Add((CoordData)ClassCreator.StaticObjects[st]); else s_CoordDatas.Add(null);
					} else if (br.ContainReadObject(hdr)) s_CoordDatas.Add((CoordData)br.GetReadObject(hdr)); else {
						CoordData val = ClassCreator.Create(br.ReadString()) as CoordData;
						// Registered before its body is read, as in the version-safe readers, so
						// self-references resolve to this instance.
						if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBin(br); }
						s_CoordDatas.Add(val);
					}
				}
			}
			// Same entry reading for BiomeData.
			ctn = br.ReadInt32();
			if (ctn == -1) s_BiomeDatas = null; else {
				s_BiomeDatas = new List<BiomeData>();
				for (int i = 0; i < ctn; i++) {
					hdr = br.ReadInt32();
					if (hdr == -1) s_BiomeDatas.Add(null); else if (hdr == -2) {
						long st = br.ReadInt64();
						if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) s_BiomeDatas.Add((BiomeData)ClassCreator.StaticObjects[st]); else s_BiomeDatas.Add(null);
					} else if (br.ContainReadObject(hdr)) s_BiomeDatas.Add((BiomeData)br.GetReadObject(hdr)); else {
						BiomeData val = ClassCreator.Create(br.ReadString()) as BiomeData;
						if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBin(br); }
						s_BiomeDatas.Add(val);
					}
				}
			}
			// Same entry reading for player parties.
			ctn = br.ReadInt32();
			if (ctn == -1) PlayerParties = null; else {
				PlayerParties = new List<Party>();
				for (int i = 0; i < ctn; i++) {
					hdr = br.ReadInt32();
					if (hdr == -1) PlayerParties.Add(null); else if (hdr == -2) {
						long st = br.ReadInt64();
						if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) PlayerParties.Add((Party)ClassCreator.StaticObjects[st]); else PlayerParties.Add(null);
					} else if (br.ContainReadObject(hdr)) PlayerParties.Add((Party)br.GetReadObject(hdr)); else {
						Party val = ClassCreator.Create(br.ReadString()) as Party;
						if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBin(br); }
						PlayerParties.Add(val);
					}
				}
			}
			// Same entry reading for AI parties; a hash first read in PlayerParties resolves to
			// that same Party here.
			ctn = br.ReadInt32();
			if (ctn == -1) AIParties = null; else {
				AIParties = new List<Party>();
				for (int i = 0; i < ctn; i++) {
					hdr = br.ReadInt32();
					if (hdr == -1) AIParties.Add(null); else if (hdr == -2) {
						long st = br.ReadInt64();
						if (st != 0 && ClassCreator.StaticObjects.ContainsKey(st)) AIParties.Add((Party)ClassCreator.StaticObjects[st]); else AIParties.Add(null);
					} else if (br.ContainReadObject(hdr)) AIParties.Add((Party)br.GetReadObject(hdr)); else {
						Party val = ClassCreator.Create(br.ReadString()) as Party;
						if (val != null) { br.AddToReadObject(hdr, val); val.DeserializeBin(br); }
						AIParties.Add(val);
					}
				}
			}
			// Must come after every list is read, since it rebuilds the runtime tables from them.
			OnAfterDeserialize();
		}

		/// <summary>
		/// Skips the class name and reads into a new map.
		/// </summary>
		public static HexMap DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// The map is built by the parameterless constructor, so OnObjectCreated fires before any
		/// data is read.
		/// </summary>
		public static HexMap DeserializeObject(GBufferReader br) {
			HexMap map = new HexMap();
			map.DeserializeBin(br);
			return map;
		}

		/// <summary>
		/// Reads the field count, then that many tagged fields. Any exception stops reading, is
		/// logged through Error.AddError and gives false; fields read before it keep their new
		/// values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool result = true;
			try {
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception e) {
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one field's two hash keys and its end position. The ID hash is tried first, then
		/// the name hash; if neither has a reader, the reader jumps to the end position, so the
		/// next field starts at the right place.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string hashId = br.ReadString();
			string hashName = br.ReadString();
			int nextPosition = br.ReadInt32();
			if (ReadField.ContainsKey(hashId)) ReadField[hashId](br, this); else {
				// Logged even when the name lookup then succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID HexMap." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this); else {
					Error.AddError("DeserializeBinVersionSafe: HashName HexMap." + hashName + " not found. Goto next field.", "");
					br.Position = nextPosition;
				}
			}
			OnAfterDeserialize();
		}

		/// <summary>
		/// Does nothing when the file is missing; the decompressed bytes go to
		/// DeserializeBinVersionSafe(byte[]), which skips the class name.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Does nothing when the file is missing.
		/// </summary>
		public void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Skips the leading class name; the field count that follows is read by
		/// DeserializeBinVersionSafe(GBufferReader). The success flag is discarded here.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Decompresses, skips the class name and discards the success flag.
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data) {
			byte[] unpacked = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(unpacked, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Skips the leading class name before reading fields into a new map.
		/// </summary>
		public static HexMap DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// The returned map is never null, even when reading failed part-way; the success flag is
		/// not passed on.
		/// </summary>
		public static HexMap DeserializeObjectVersionSafe(GBufferReader br) {
			HexMap map = new HexMap();
			map.DeserializeBinVersionSafe(br);
			return map;
		}

		/// <summary>
		/// Adds to pc the number of items Save writes: one opener and one end item, one per nonzero
		/// size, and per non-null list a header, a Count item, one per entry written as null, ID or
		/// hash, and an end item, recursing into entries written in full. pc.ObjSet mirrors
		/// fs.ObjSet so a shared object counts in full once. E.g. SizeX nonzero, SizeY zero, a
		/// two-entry s_CoordDatas of static objects and other lists null give two MaxValue
		/// increments and 1 + 2 + 2 + 1 = 6 IncMax(1) calls.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
			if (SizeX != 0) pc.IncMax(1);
			if (SizeY != 0) pc.IncMax(1);
			if (s_CoordDatas != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < s_CoordDatas.Count; i++) {
					if (s_CoordDatas[i] == null || s_CoordDatas[i].CoordData_ObjectID != 0) pc.IncMax(1);
					else if (!pc.ObjSet.Contains(s_CoordDatas[i].GetHashCode())) {
						pc.ObjSet.Add(s_CoordDatas[i].GetHashCode());
						s_CoordDatas[i].CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (s_BiomeDatas != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < s_BiomeDatas.Count; i++) {
					if (s_BiomeDatas[i] == null || s_BiomeDatas[i].BiomeData_ObjectID != 0) pc.IncMax(1);
					else if (!pc.ObjSet.Contains(s_BiomeDatas[i].GetHashCode())) {
						pc.ObjSet.Add(s_BiomeDatas[i].GetHashCode());
						s_BiomeDatas[i].CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (PlayerParties != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < PlayerParties.Count; i++) {
					if (PlayerParties[i] == null || PlayerParties[i].Party_ObjectID != 0) pc.IncMax(1);
					else if (!pc.ObjSet.Contains(PlayerParties[i].GetHashCode())) {
						pc.ObjSet.Add(PlayerParties[i].GetHashCode());
						PlayerParties[i].CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (AIParties != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AIParties.Count; i++) {
					if (AIParties[i] == null || AIParties[i].Party_ObjectID != 0) pc.IncMax(1);
					else if (!pc.ObjSet.Contains(AIParties[i].GetHashCode())) {
						pc.ObjSet.Add(AIParties[i].GetHashCode());
						AIParties[i].CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Counts progress first when a tracker is given, then builds every item in memory; the
		/// file is written only after all items are built, so an exception while saving leaves an
		/// existing file as it was.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				// The hash is HashID read as unsigned, e.g. -1 becomes 4294967295.
				Save(fs, "HexMap", "771AC418A406B5DF", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Same items as Save, but the saver is constructed with the file name instead of bytes
		/// being collected here.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "HexMap", "771AC418A406B5DF", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an opener item, the fields, and an end item with the same name and objID. Nested
		/// list entries pass an empty objID, so their opener carries only name, key and hash.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			OnBeforeSerialize();
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "771AC418A406B5DF", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Sizes are written only when nonzero; a zero size produces no item, and Load then
			// leaves that field as it was.
			if (SizeX != 0) fs.Write(new FSItem('P') { Name = "SizeX", FieldType = "Int", FieldID = "631AC41D6E06B867", Value = SizeX.ToString() });
			if (SizeY != 0) fs.Write(new FSItem('P') { Name = "SizeY", FieldType = "Int", FieldID = "2B1AC421E006B9C3", Value = SizeY.ToString() });
			if (s_CoordDatas != null) {
				// List block: an opener whose FieldID, ListType, FieldType and ClassID Load
				// checks, a Count item, one item or nested object per entry, and an end item with
				// the same FieldID.
				fs.Write(new FSItem('O') { Name = "s_CoordDatas", FieldID = "231AC4958106C35B", ListType = "List", FieldType = "Class", ClassID = "5F1AC468F106C215", Hash = ((uint)s_CoordDatas.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = s_CoordDatas.Count.ToString() });
				for (int i = 0; i < s_CoordDatas.Count; i++) {
					string name = "s_CoordDatas[" + i + "]";
					// Entry forms: Value "null", a StaticID, a full nested object named after the
					// slot the first time its hash is seen in this saver, or otherwise a property
					// carrying only the hash.
					if (s_CoordDatas[i] == null) fs.Write(new FSItem('P') { Name = name, Value = "null" });
					else if (s_CoordDatas[i].CoordData_ObjectID != 0) fs.Write(new FSItem('P') { Name = name, StaticID = s_CoordDatas[i].CoordData_ObjectID.ToString() });
					else if (!fs.ObjSet.Contains(s_CoordDatas[i].GetHashCode())) {
						fs.ObjSet.Add(s_CoordDatas[i].GetHashCode());
						s_CoordDatas[i].Save(fs, name, "", ((uint)s_CoordDatas[i].GetHashCode()).ToString(), "");
					} else fs.Write(new FSItem('P') { Name = name, Hash = ((uint)s_CoordDatas[i].GetHashCode()).ToString() });
				}
				fs.Write(new FSItem('E') { Name = "s_CoordDatas", FieldID = "231AC4958106C35B" });
			}
			// Same block for s_BiomeDatas.
			if (s_BiomeDatas != null) {
				fs.Write(new FSItem('O') { Name = "s_BiomeDatas", FieldID = "731AC4B84C06C60F", ListType = "List", FieldType = "Class", ClassID = "531AC464C906C0C1", Hash = ((uint)s_BiomeDatas.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = s_BiomeDatas.Count.ToString() });
				for (int i = 0; i < s_BiomeDatas.Count; i++) {
					string name = "s_BiomeDatas[" + i + "]";
					if (s_BiomeDatas[i] == null) fs.Write(new FSItem('P') { Name = name, Value = "null" });
					else if (s_BiomeDatas[i].BiomeData_ObjectID != 0) fs.Write(new FSItem('P') { Name = name, StaticID = s_BiomeDatas[i].BiomeData_ObjectID.ToString() });
					else if (!fs.ObjSet.Contains(s_BiomeDatas[i].GetHashCode())) {
						fs.ObjSet.Add(s_BiomeDatas[i].GetHashCode());
						s_BiomeDatas[i].Save(fs, name, "", ((uint)s_BiomeDatas[i].GetHashCode()).ToString(), "");
					} else fs.Write(new FSItem('P') { Name = name, Hash = ((uint)s_BiomeDatas[i].GetHashCode()).ToString() });
				}
				fs.Write(new FSItem('E') { Name = "s_BiomeDatas", FieldID = "731AC4B84C06C60F" });
			}
			// Same block for PlayerParties.
			if (PlayerParties != null) {
				fs.Write(new FSItem('O') { Name = "PlayerParties", FieldID = "0F1BE775870699E3", ListType = "List", FieldType = "Class", ClassID = "2B1BB2B58F061623", Hash = ((uint)PlayerParties.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = PlayerParties.Count.ToString() });
				for (int i = 0; i < PlayerParties.Count; i++) {
					string name = "PlayerParties[" + i + "]";
					if (PlayerParties[i] == null) fs.Write(new FSItem('P') { Name = name, Value = "null" });
					else if (PlayerParties[i].Party_ObjectID != 0) fs.Write(new FSItem('P') { Name = name, StaticID = PlayerParties[i].Party_ObjectID.ToString() });
					else if (!fs.ObjSet.Contains(PlayerParties[i].GetHashCode())) {
						fs.ObjSet.Add(PlayerParties[i].GetHashCode());
						PlayerParties[i].Save(fs, name, "", ((uint)PlayerParties[i].GetHashCode()).ToString(), "");
					} else fs.Write(new FSItem('P') { Name = name, Hash = ((uint)PlayerParties[i].GetHashCode()).ToString() });
				}
				fs.Write(new FSItem('E') { Name = "PlayerParties", FieldID = "0F1BE775870699E3" });
			}
			// Same block for AIParties; a Party already saved from PlayerParties is written as its
			// hash alone.
			if (AIParties != null) {
				fs.Write(new FSItem('O') { Name = "AIParties", FieldID = "031BE7A44D069DFD", ListType = "List", FieldType = "Class", ClassID = "2B1BB2B58F061623", Hash = ((uint)AIParties.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AIParties.Count.ToString() });
				for (int i = 0; i < AIParties.Count; i++) {
					string name = "AIParties[" + i + "]";
					if (AIParties[i] == null) fs.Write(new FSItem('P') { Name = name, Value = "null" });
					else if (AIParties[i].Party_ObjectID != 0) fs.Write(new FSItem('P') { Name = name, StaticID = AIParties[i].Party_ObjectID.ToString() });
					else if (!fs.ObjSet.Contains(AIParties[i].GetHashCode())) {
						fs.ObjSet.Add(AIParties[i].GetHashCode());
						AIParties[i].Save(fs, name, "", ((uint)AIParties[i].GetHashCode()).ToString(), "");
					} else fs.Write(new FSItem('P') { Name = name, Hash = ((uint)AIParties[i].GetHashCode()).ToString() });
				}
				fs.Write(new FSItem('E') { Name = "AIParties", FieldID = "031BE7A44D069DFD" });
			}
			// Closes the object; Load stops at the first end item it reads outside a field block.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Does nothing when the file is missing; the loader is given the file's bytes.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg)) {
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Does nothing when the file is missing; the loader is given the file name.
		/// </summary>
		public void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Consumes items until an end item that is not inside a field block, which is this
		/// object's own end, then rebuilds the runtime tables and returns. Items whose FieldID
		/// matches no case, such as the object's own opener, are ignored. If input runs out first,
		/// the loop exits without calling OnAfterDeserialize.
		/// </summary>
		public void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') { OnAfterDeserialize(); return; }
				switch (item.FieldID) {
					case "631AC41D6E06B867":
						// A mismatched type skips forward to the end item carrying this FieldID.
						if (item.FieldType == "Int") SizeX = item.AsInt();
						else do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "631AC41D6E06B867") && !sr.EndFile);
						break;
					case "2B1AC421E006B9C3":
						if (item.FieldType == "Int") SizeY = item.AsInt();
						else do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "2B1AC421E006B9C3") && !sr.EndFile);
						break;
					case "231AC4958106C35B":
						// Reads the list only when the opener's list type, field type and class ID
						// match what Save writes; otherwise the skip below discards the block.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5F1AC468F106C215") {
							item = sr.Read();
							int count;
							// A Count that fails to parse leaves count at 0, giving an empty list.
							int.TryParse(item.Value, out count);
							// Pre-sizes the list with nulls so entries can be set by index; slots
							// not reached stay null, e.g. Count 3 with two entries before the end
							// item leaves the third null.
							s_CoordDatas = new List<CoordData>(new CoordData[count]);
							for (int i = 0; i < count; i++) {
								item = sr.Read();
								// An early end item stops the loop; the skip below then sees it
								// and reads nothing more.
								if (item.Mode == 'E' && item.FieldID == "231AC4958106C35B") break;
								long staticId = 0;
								uint hash = 0;
								CoordData val = null;
								// Entries are resolved in this order: a nonzero StaticID found in
								// ClassCreator.StaticObjects, then a hash this reader already
								// loaded, then, for a non-property item such as a nested object
								// opener, a new CoordData registered under its hash before
								// loading. A property holding "null" or an unknown hash leaves the
								// slot null.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) val = (CoordData)ClassCreator.StaticObjects[staticId]; else {
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) val = (CoordData)sr.Objects[hash];
									else if (item.Mode != 'P') {
										val = new CoordData();
										if (hash != 0) sr.Objects[hash] = val;
										val.Load(sr);
									}
								}
								s_CoordDatas[i] = val;
							}
						}
						// After a full loop the current item is the last entry, not the list's
						// end, so this reads up to and including that end item; e.g. with Count 2,
						// two entries are read and one more read consumes the end.
						if (item.Mode != 'E' || item.FieldID != "231AC4958106C35B") do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "231AC4958106C35B") && !sr.EndFile);
						break;
					// Same list reading for s_BiomeDatas.
					case "731AC4B84C06C60F":
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "531AC464C906C0C1") {
							item = sr.Read();
							int count;
							int.TryParse(item.Value, out count);
							s_BiomeDatas = new List<BiomeData>(new BiomeData[count]);
							for (int i = 0; i < count; i++) {
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "731AC4B84C06C60F") break;
								long staticId = 0;
								uint hash = 0;
								BiomeData val = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) val = (BiomeData)ClassCreator.StaticObjects[staticId]; else {
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) val = (BiomeData)sr.Objects[hash];
									else if (item.Mode != 'P') {
										val = new BiomeData();
										if (hash != 0) sr.Objects[hash] = val;
										val.Load(sr);
									}
								}
								s_BiomeDatas[i] = val;
							}
						}
						if (item.Mode != 'E' || item.FieldID != "731AC4B84C06C60F") do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "731AC4B84C06C60F") && !sr.EndFile);
						break;
					// Same list reading for PlayerParties.
					case "0F1BE775870699E3":
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2B1BB2B58F061623") {
							item = sr.Read();
							int count;
							int.TryParse(item.Value, out count);
							PlayerParties = new List<Party>(new Party[count]);
							for (int i = 0; i < count; i++) {
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "0F1BE775870699E3") break;
								long staticId = 0;
								uint hash = 0;
								Party val = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) val = (Party)ClassCreator.StaticObjects[staticId]; else {
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) val = (Party)sr.Objects[hash];
									else if (item.Mode != 'P') {
										val = new Party();
										if (hash != 0) sr.Objects[hash] = val;
										val.Load(sr);
									}
								}
								PlayerParties[i] = val;
							}
						}
						if (item.Mode != 'E' || item.FieldID != "0F1BE775870699E3") do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "0F1BE775870699E3") && !sr.EndFile);
						break;
					// Same list reading for AIParties.
					case "031BE7A44D069DFD":
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2B1BB2B58F061623") {
							item = sr.Read();
							int count;
							int.TryParse(item.Value, out count);
							AIParties = new List<Party>(new Party[count]);
							for (int i = 0; i < count; i++) {
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "031BE7A44D069DFD") break;
								long staticId = 0;
								uint hash = 0;
								Party val = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) val = (Party)ClassCreator.StaticObjects[staticId]; else {
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) val = (Party)sr.Objects[hash];
									else if (item.Mode != 'P') {
										val = new Party();
										if (hash != 0) sr.Objects[hash] = val;
										val.Load(sr);
									}
								}
								AIParties[i] = val;
							}
						}
						if (item.Mode != 'E' || item.FieldID != "031BE7A44D069DFD") do { item = sr.Read(); } while ((item.Mode != 'E' || item.FieldID != "031BE7A44D069DFD") && !sr.EndFile);
						break;
				}
			}
		}

		/// <summary>
		/// Applies only a non-empty HexMap object from the parsed text; the root is freed even when
		/// applying throws.
		/// </summary>
		public void LoadMod(string data) {
			using (GStringReader reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					ReadItem item = reader.RootObject.ReadObject("HexMap");
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0) LoadMod(item);
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches this map from a mod object. Sizes change only when present. List entries are
		/// matched by nonzero StaticObjectID against elements' Static_ObjectID, and entries without
		/// one are skipped. Matches are patched in place; unmatched ones become new objects
		/// appended and registered in both ClassCreator.StaticObjects and
		/// ClassCreator.AllStaticObjects under that ID, replacing any object already there. The
		/// runtime tables are not rebuilt from the lists here.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if (sr == null) return;
			if (sr.Exists("SizeX")) SizeX = sr.ReadInt32("SizeX");
			if (sr.Exists("SizeY")) SizeY = sr.ReadInt32("SizeY");
			ReadItem list = sr.ReadObject("s_CoordDatas");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					CoordData existing = null;
					// Throws on a null list.
					foreach (CoordData data in s_CoordDatas) {
						if (data != null && data.Static_ObjectID == staticId) { existing = data; break; }
					}
					// Matching is by ID only, so the entry's key within the mod list does not
					// matter.
					if (existing != null) existing.LoadMod(field.Value);
					else if (sr.Exists("s_CoordDatas")) {
						existing = new CoordData();
						existing.LoadMod(field.Value);
						s_CoordDatas.Add(existing);
						if (field.Value.Exists("StaticObjectID")) {
							// The ID is stored on CoordData_ObjectID, the member the item-stream
							// and text writers test.
							existing.CoordData_ObjectID = field.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[existing.CoordData_ObjectID] = existing;
							ClassCreator.AllStaticObjects[existing.CoordData_ObjectID] = existing;
						}
					}
				}
			}
			// Same matching and appending for s_BiomeDatas.
			list = sr.ReadObject("s_BiomeDatas");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					BiomeData existing = null;
					foreach (BiomeData data in s_BiomeDatas) {
						if (data != null && data.Static_ObjectID == staticId) { existing = data; break; }
					}
					if (existing != null) existing.LoadMod(field.Value);
					else if (sr.Exists("s_BiomeDatas")) {
						existing = new BiomeData();
						existing.LoadMod(field.Value);
						s_BiomeDatas.Add(existing);
						if (field.Value.Exists("StaticObjectID")) {
							existing.BiomeData_ObjectID = field.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[existing.BiomeData_ObjectID] = existing;
							ClassCreator.AllStaticObjects[existing.BiomeData_ObjectID] = existing;
						}
					}
				}
			}
			// Same matching and appending for PlayerParties.
			list = sr.ReadObject("PlayerParties");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					Party existing = null;
					foreach (Party party in PlayerParties) {
						if (party != null && party.Static_ObjectID == staticId) { existing = party; break; }
					}
					if (existing != null) existing.LoadMod(field.Value);
					else if (sr.Exists("PlayerParties")) {
						existing = new Party();
						existing.LoadMod(field.Value);
						PlayerParties.Add(existing);
						if (field.Value.Exists("StaticObjectID")) {
							existing.Party_ObjectID = field.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[existing.Party_ObjectID] = existing;
							ClassCreator.AllStaticObjects[existing.Party_ObjectID] = existing;
						}
					}
				}
			}
			// Same matching and appending for AIParties.
			list = sr.ReadObject("AIParties");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					Party existing = null;
					foreach (Party party in AIParties) {
						if (party != null && party.Static_ObjectID == staticId) { existing = party; break; }
					}
					if (existing != null) existing.LoadMod(field.Value);
					else if (sr.Exists("AIParties")) {
						existing = new Party();
						existing.LoadMod(field.Value);
						AIParties.Add(existing);
						if (field.Value.Exists("StaticObjectID")) {
							existing.Party_ObjectID = field.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[existing.Party_ObjectID] = existing;
							ClassCreator.AllStaticObjects[existing.Party_ObjectID] = existing;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), dispatching to InitMod.
		/// </summary>
		public void InitMod(string data) {
			using (GStringReader reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					ReadItem item = reader.RootObject.ReadObject("HexMap");
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0) InitMod(item);
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Visits the same ID-matched list entries as LoadMod but only calls InitMod on existing
		/// elements; it never creates entries and leaves SizeX and SizeY alone.
		/// </summary>
		public void InitMod(ReadItem sr) {
			if (sr == null) return;
			ReadItem list = sr.ReadObject("s_CoordDatas");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					CoordData existing = null;
					foreach (CoordData data in s_CoordDatas) {
						if (data != null && data.Static_ObjectID == staticId) { existing = data; break; }
					}
					if (existing != null) existing.InitMod(field.Value);
				}
			}
			list = sr.ReadObject("s_BiomeDatas");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					BiomeData existing = null;
					foreach (BiomeData data in s_BiomeDatas) {
						if (data != null && data.Static_ObjectID == staticId) { existing = data; break; }
					}
					if (existing != null) existing.InitMod(field.Value);
				}
			}
			list = sr.ReadObject("PlayerParties");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					Party existing = null;
					foreach (Party party in PlayerParties) {
						if (party != null && party.Static_ObjectID == staticId) { existing = party; break; }
					}
					if (existing != null) existing.InitMod(field.Value);
				}
			}
			list = sr.ReadObject("AIParties");
			if (list != null) {
				foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
					long staticId = 0;
					if (field.Value.Exists("StaticObjectID")) staticId = field.Value.ReadInt64("StaticObjectID");
					if (staticId == 0) continue;
					Party existing = null;
					foreach (Party party in AIParties) {
						if (party != null && party.Static_ObjectID == staticId) { existing = party; break; }
					}
					if (existing != null) existing.InitMod(field.Value);
				}
			}
		}

		/// <summary>
		/// An empty tag becomes "HexMap"; returns the writer's text.
		/// </summary>
		public string Serialize(string tag_name) {
			if (tag_name == "") tag_name = "HexMap";
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Text form: an object under tag_name with a fixed ClassID, both sizes always written, and
		/// each non-null list as an object with a Count field and per-slot keys such as
		/// "s_CoordDatas[2].Hash". Null entries produce no key; Deserialize keeps their slot null
		/// because Count preserves the length.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name) {
			OnBeforeSerialize();
			if (tag_name == "") tag_name = "HexMap";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8582387650018063839L);
			sw.WriteField("SizeX", SizeX);
			sw.WriteField("SizeY", SizeY);
			if (s_CoordDatas != null) {
				sw.WriteObject("s_CoordDatas");
				sw.WriteField("Count", s_CoordDatas.Count);
				for (int i = 0; i < s_CoordDatas.Count; i++) {
					if (s_CoordDatas[i] == null) continue;
					string name = "s_CoordDatas[" + i + "]";
					// Static entries write only their ID; others write their hash and, the first
					// time this writer sees it, their full object under the slot name.
					if (s_CoordDatas[i].CoordData_ObjectID != 0) sw.WriteField(name + ".ObjectID", s_CoordDatas[i].CoordData_ObjectID);
					else {
						sw.WriteField(name + ".Hash", s_CoordDatas[i].GetHashCode());
						if (!sw.ObjSet.Contains(s_CoordDatas[i].GetHashCode())) {
							s_CoordDatas[i].Serialize(sw, name);
							sw.ObjSet.Add(s_CoordDatas[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("s_CoordDatas");
			}
			if (s_BiomeDatas != null) {
				sw.WriteObject("s_BiomeDatas");
				sw.WriteField("Count", s_BiomeDatas.Count);
				for (int i = 0; i < s_BiomeDatas.Count; i++) {
					if (s_BiomeDatas[i] == null) continue;
					string name = "s_BiomeDatas[" + i + "]";
					if (s_BiomeDatas[i].BiomeData_ObjectID != 0) sw.WriteField(name + ".ObjectID", s_BiomeDatas[i].BiomeData_ObjectID);
					else {
						sw.WriteField(name + ".Hash", s_BiomeDatas[i].GetHashCode());
						if (!sw.ObjSet.Contains(s_BiomeDatas[i].GetHashCode())) {
							s_BiomeDatas[i].Serialize(sw, name);
							sw.ObjSet.Add(s_BiomeDatas[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("s_BiomeDatas");
			}
			if (PlayerParties != null) {
				sw.WriteObject("PlayerParties");
				sw.WriteField("Count", PlayerParties.Count);
				for (int i = 0; i < PlayerParties.Count; i++) {
					if (PlayerParties[i] == null) continue;
					string name = "PlayerParties[" + i + "]";
					if (PlayerParties[i].Party_ObjectID != 0) sw.WriteField(name + ".ObjectID", PlayerParties[i].Party_ObjectID);
					else {
						sw.WriteField(name + ".Hash", PlayerParties[i].GetHashCode());
						if (!sw.ObjSet.Contains(PlayerParties[i].GetHashCode())) {
							PlayerParties[i].Serialize(sw, name);
							sw.ObjSet.Add(PlayerParties[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("PlayerParties");
			}
			if (AIParties != null) {
				sw.WriteObject("AIParties");
				sw.WriteField("Count", AIParties.Count);
				for (int i = 0; i < AIParties.Count; i++) {
					if (AIParties[i] == null) continue;
					string name = "AIParties[" + i + "]";
					if (AIParties[i].Party_ObjectID != 0) sw.WriteField(name + ".ObjectID", AIParties[i].Party_ObjectID);
					else {
						sw.WriteField(name + ".Hash", AIParties[i].GetHashCode());
						if (!sw.ObjSet.Contains(AIParties[i].GetHashCode())) {
							AIParties[i].Serialize(sw, name);
							sw.ObjSet.Add(AIParties[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("AIParties");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root, no object under tag_name, or an empty one. An
		/// object whose ClassID differs from the constant still yields a new HexMap, left with the
		/// parameterless constructor's empty lists and no OnAfterDeserialize call.
		/// </summary>
		public static HexMap Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "HexMap";
			using (GStringReader reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					ReadItem item = reader.RootObject.ReadObject(tag_name);
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							HexMap map = new HexMap();
							long classId = item.ReadInt64("ClassID");
							if (classId == 8582387650018063839L) map.Deserialize(item, isStatic);
							return map;
						}
					} finally {
						reader.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces all four lists with empty ones first, so absent lists read back empty rather
		/// than null; a null sr therefore ends as an empty map whose runtime tables are rebuilt
		/// empty.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			s_CoordDatas = new List<CoordData>();
			s_BiomeDatas = new List<BiomeData>();
			PlayerParties = new List<Party>();
			AIParties = new List<Party>();
			if (sr != null) {
				int hash = 0;
				long staticId = 0;
				ReadItem list = null;
				int count;
				// With isStatic set, the map's own static ID is read and added to AllStaticObjects
				// unless that ID is already taken, in which case the first object keeps it.
				if (sr.Exists("StaticObjectID") & isStatic) {
					HexMap_ObjectID = sr.ReadInt64("StaticObjectID");
					if (HexMap_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(HexMap_ObjectID)) ClassCreator.AllStaticObjects[HexMap_ObjectID] = this;
				}
				SizeX = sr.ReadInt32("SizeX");
				SizeY = sr.ReadInt32("SizeY");
				list = sr.ReadObject("s_CoordDatas");
				if (list != null) {
					// Slots are pre-filled with null from Count; e.g. Count 3 with keys only for
					// slots 0 and 2 leaves slot 1 null.
					count = list.ReadInt32("Count");
					s_CoordDatas = new List<CoordData>(new CoordData[count]);
					for (int i = 0; i < count; i++) {
						string name = "s_CoordDatas[" + i + "]";
						// A static reference that is zero or not registered leaves the slot null.
						if (list.Exists(name + ".ObjectID")) {
							staticId = list.ReadInt64(name + ".ObjectID");
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) s_CoordDatas[i] = (CoordData)ClassCreator.StaticObjects[staticId];
						} else if (list.Exists(name) || list.Exists(name + ".Hash")) {
							// A hash seen earlier by the same reader reuses that object; otherwise
							// a new CoordData is read from the nested object under the slot name
							// and registered under its hash once it has been read.
							hash = list.ReadInt32(name + ".Hash");
							if (hash != 0 && list.StringReader.Exists(hash)) s_CoordDatas[i] = (CoordData)list.StringReader.Objects[hash];
							else {
								s_CoordDatas[i] = new CoordData();
								s_CoordDatas[i].Deserialize(list.ReadObject(name), isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = s_CoordDatas[i];
							}
						}
					}
				}
				// Same slot reading for s_BiomeDatas.
				list = sr.ReadObject("s_BiomeDatas");
				if (list != null) {
					count = list.ReadInt32("Count");
					s_BiomeDatas = new List<BiomeData>(new BiomeData[count]);
					for (int i = 0; i < count; i++) {
						string name = "s_BiomeDatas[" + i + "]";
						if (list.Exists(name + ".ObjectID")) {
							staticId = list.ReadInt64(name + ".ObjectID");
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) s_BiomeDatas[i] = (BiomeData)ClassCreator.StaticObjects[staticId];
						} else if (list.Exists(name) || list.Exists(name + ".Hash")) {
							hash = list.ReadInt32(name + ".Hash");
							if (hash != 0 && list.StringReader.Exists(hash)) s_BiomeDatas[i] = (BiomeData)list.StringReader.Objects[hash];
							else {
								s_BiomeDatas[i] = new BiomeData();
								s_BiomeDatas[i].Deserialize(list.ReadObject(name), isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = s_BiomeDatas[i];
							}
						}
					}
				}
				// Same slot reading for PlayerParties.
				list = sr.ReadObject("PlayerParties");
				if (list != null) {
					count = list.ReadInt32("Count");
					PlayerParties = new List<Party>(new Party[count]);
					for (int i = 0; i < count; i++) {
						string name = "PlayerParties[" + i + "]";
						if (list.Exists(name + ".ObjectID")) {
							staticId = list.ReadInt64(name + ".ObjectID");
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) PlayerParties[i] = (Party)ClassCreator.StaticObjects[staticId];
						} else if (list.Exists(name) || list.Exists(name + ".Hash")) {
							hash = list.ReadInt32(name + ".Hash");
							if (hash != 0 && list.StringReader.Exists(hash)) PlayerParties[i] = (Party)list.StringReader.Objects[hash];
							else {
								PlayerParties[i] = new Party();
								PlayerParties[i].Deserialize(list.ReadObject(name), isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = PlayerParties[i];
							}
						}
					}
				}
				// Same slot reading for AIParties.
				list = sr.ReadObject("AIParties");
				if (list != null) {
					count = list.ReadInt32("Count");
					AIParties = new List<Party>(new Party[count]);
					for (int i = 0; i < count; i++) {
						string name = "AIParties[" + i + "]";
						if (list.Exists(name + ".ObjectID")) {
							staticId = list.ReadInt64(name + ".ObjectID");
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId)) AIParties[i] = (Party)ClassCreator.StaticObjects[staticId];
						} else if (list.Exists(name) || list.Exists(name + ".Hash")) {
							hash = list.ReadInt32(name + ".Hash");
							if (hash != 0 && list.StringReader.Exists(hash)) AIParties[i] = (Party)list.StringReader.Objects[hash];
							else {
								AIParties[i] = new Party();
								AIParties[i].Deserialize(list.ReadObject(name), isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = AIParties[i];
							}
						}
					}
				}
			}
			// Runs even for a null sr, rebuilding the runtime tables from the lists.
			OnAfterDeserialize();
		}
	}
}
