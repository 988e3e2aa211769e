/*
 * Holds the tunable parameters for map generation (size, seed, biome, border-biome, river,
 * settlement, road and resource-deposit settings) and moves them between memory and five storage
 * forms. The forms are a positional binary layout, a self-describing binary layout with per-field
 * keys and skip offsets, an item stream for FileStringSaver/FileStringLoader, a tagged text form
 * written by GStringWriter, and a partial "mod" overlay read through GStringReader. The writer and
 * reader of each form must list the same 27 values, and the positional pair must also list them in
 * the same order. The parameterless constructor fires the static OnObjectCreated hook before any
 * loader fills the fields, so the hook sees initializer values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
namespace LogicEngine {
	///<summary>Настройки создания карты</summary>
	public class clMapSettings : ISerializeBin{
	public clMapSettings PrototypeObject = null;
	/// <summary>
	/// Static hook run at the end of the parameterless constructor; the copy constructor does not
	/// call it. Because the DeserializeObject and Deserialize factories construct first and read
	/// afterwards, a subscriber sees the initializer defaults, not the loaded values.
	/// </summary>
	public static Action<clMapSettings> OnObjectCreated = null;
	/// <summary>
	/// Identifier assigned only by Deserialize(ReadItem, true) from the "StaticObjectID" field; it
	/// stays 0 for objects built any other way, and 0 also means no registration in
	/// ClassCreator.AllStaticObjects.
	/// </summary>
	public long    clMapSettings_ObjectID;
	/// <summary>
	/// Read-only view of clMapSettings_ObjectID, so callers that only need the static identifier
	/// cannot change it.
	/// </summary>
	public long Static_ObjectID {
		get {
			return clMapSettings_ObjectID;
		}
	}
	/// <summary>
	/// Backing value for HashID; 0 means "not assigned yet". The parameterless constructor fills it
	/// from ClassCreator.NewHash, while the copy constructor leaves it at 0 for HashID to fill
	/// lazily.
	/// </summary>
	private int    hashID;
	/// <summary>
	/// The hash code is an identity token drawn from ClassCreator.NewHash, not a value computed
	/// from the settings, so two instances with equal fields are not expected to share a hash code.
	/// </summary>
	public override int GetHashCode() { return HashID; }
	/// <summary>
	/// Lazily supplies a hash for instances whose hashID is still 0, such as those made by Clone or
	/// the copy constructor; once set, the same value is returned on later reads.
	/// </summary>
	public int HashID {
		get {
			// Interlocked.Exchange stores the new value atomically, so a concurrent reader never
			// sees a half-written int.
			if (hashID == 0) Interlocked.Exchange (ref hashID, ClassCreator.NewHash);
			return hashID;
		}
	}
	/// <summary>
	/// Not copied by CopyFrom or the copy constructor, not reset by Clear and not written by any of
	/// the save or serialize methods here, so it lives only in memory.
	/// </summary>
	public string  EditorObjectName {get;set;}
		/// <summary>
		/// The only reference-type setting; Clear resets it to "" rather than null, and Save skips
		/// it when null or empty.
		/// </summary>
		public string Name = "";
		/// <summary>
		/// 0 is both the initializer value and the value Clear sets, so a default Seed is omitted
		/// by Save and does not count in CalcMaxSize.
		/// </summary>
		public int Seed = 0;
		/// <summary>Ширина карты</summary>
		public int X = 1600;
		/// <summary>Высота карты</summary>
		public int Y = 900;
		/// <summary>Стартовый радиус биомов</summary>
		public int BiomeStartRadius = 20;
		/// <summary>Минимальный радиус</summary>
		public int BiomeMinRadius = 5;
		/// <summary>На сколько может меняться радиус у соседних биомов</summary>
		public int BiomeRadiusChange = 3;
		/// <summary>Минимальное число соседних биомов у одного биома</summary>
		public int BiomeMinSpread = 1;
		/// <summary>Максимальное число соседних бимов у одного биома</summary>
		public int BiomeMaxSpread = 4;
		/// <summary>Шаг сетки для поиска соседних биомов при генерации</summary>
		public float BiomeGridStep = 2.5f;
		/// <summary>Минимальный радиус биома на границе карты</summary>
		public int BorderBiomeMinRadius = 5;
		/// <summary>На сколько может меняться радиус у соседних биомов на границе карты</summary>
		public int BorderBiomeRadiusChange = 3;
		/// <summary>Минмальное число соседних биомов у биома на границе карты</summary>
		public int BorderBiomeMinSpread = 1;
		/// <summary>Максимальное число соседних биомов у биома на границе карты</summary>
		public int BorderBiomeMaxSpread = 3;
		/// <summary>Шаг сетки для поиска соседног биома на границе карты</summary>
		public float BorderBiomeGridStep = 3f;
		/// <summary>Минимальная длинна реки</summary>
		public int RiverMinLength = 15;
		/// <summary>Радиус при поиске притоков</summary>
		public int RiverSearchRadius = 4;
		/// <summary>Координаты поселения не ближе</summary>
		public int LocationBorder = 10;
		/// <summary>Минимальное число поселений</summary>
		public int LocationMinCount = 100;
		/// <summary>Максимальное число поселений</summary>
		public int LocationMaxCount = 150;
		/// <summary>Шанс создания горы внури биома (в %)</summary>
		public int InnerMountainPoss = 50;
		/// <summary>Максимум прямых путей к столице</summary>
		public int CapitalRoads = 7;
		/// <summary>Минимальное кол-во ресурса при создании месторождения на карте (в минус 8, 8 бит)</summary>
		public int ResMinDeposit = 50;
		/// <summary>Максимальное кол-во ресурса при создании месторождения на карте (в плюс 8, 8 бит)</summary>
		public int ResMaxDeposit = 220;
		/// <summary>Делитель скорости падения обилия ресурса при построении колличества клеток месторождения (0-255)</summary>
		public int ResRichnessDivider = 40;
		/// <summary>Шаг с которым идет генерация пути, чем больше тем более диагонально будет идти путь (0-255)</summary>
		public int Footwalk = 10;
		/// <summary>Шум на дороге чем меньше параметр - тем чаще изломы у дороги и тем естественней она будет выглядеть (0-255)</summary>
		public int RoadNoise = 4;

		/// <summary>
		/// Creates settings with the field initializer values shown above, a fresh HashID and a
		/// call to OnObjectCreated; every factory in this class that returns a new object goes
		/// through this constructor.
		/// </summary>
		public clMapSettings() {
			hashID = ClassCreator.NewHash;
			// Runs last in the constructor, so subscribers get a fully initialized instance with
			// defaults but before any deserializer has overwritten them.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {}

		~clMapSettings() {
		}
		
		/// <summary>
		/// Overwrites the 27 map settings of this instance with those of obj; identity data
		/// (hashID, clMapSettings_ObjectID, EditorObjectName, PrototypeObject) is left untouched,
		/// so the target keeps its own hash.
		/// </summary>
		public void CopyFrom(clMapSettings obj) {
			// A null source is ignored and leaves this instance unchanged rather than clearing it.
			if (obj == null) return;
			this.Name = obj.Name;
			this.Seed = obj.Seed;
			this.X = obj.X;
			this.Y = obj.Y;
			this.BiomeStartRadius = obj.BiomeStartRadius;
			this.BiomeMinRadius = obj.BiomeMinRadius;
			this.BiomeRadiusChange = obj.BiomeRadiusChange;
			this.BiomeMinSpread = obj.BiomeMinSpread;
			this.BiomeMaxSpread = obj.BiomeMaxSpread;
			this.BiomeGridStep = obj.BiomeGridStep;
			this.BorderBiomeMinRadius = obj.BorderBiomeMinRadius;
			this.BorderBiomeRadiusChange = obj.BorderBiomeRadiusChange;
			this.BorderBiomeMinSpread = obj.BorderBiomeMinSpread;
			this.BorderBiomeMaxSpread = obj.BorderBiomeMaxSpread;
			this.BorderBiomeGridStep = obj.BorderBiomeGridStep;
			this.RiverMinLength = obj.RiverMinLength;
			this.RiverSearchRadius = obj.RiverSearchRadius;
			this.LocationBorder = obj.LocationBorder;
			this.LocationMinCount = obj.LocationMinCount;
			this.LocationMaxCount = obj.LocationMaxCount;
			this.InnerMountainPoss = obj.InnerMountainPoss;
			this.CapitalRoads = obj.CapitalRoads;
			this.ResMinDeposit = obj.ResMinDeposit;
			this.ResMaxDeposit = obj.ResMaxDeposit;
			this.ResRichnessDivider = obj.ResRichnessDivider;
			this.Footwalk = obj.Footwalk;
			this.RoadNoise = obj.RoadNoise;
		}
		/// <summary>
		/// Copy constructor that copies the same 27 settings as CopyFrom; it does not draw a hash
		/// or fire OnObjectCreated, so hashID stays 0 until HashID is first read.
		/// </summary>
		public clMapSettings(clMapSettings obj) {
			// With a null source the new object keeps the field initializer values, for example X
			// = 1600 and Y = 900.
			if (obj == null) return;
			this.Name = obj.Name;
			this.Seed = obj.Seed;
			this.X = obj.X;
			this.Y = obj.Y;
			this.BiomeStartRadius = obj.BiomeStartRadius;
			this.BiomeMinRadius = obj.BiomeMinRadius;
			this.BiomeRadiusChange = obj.BiomeRadiusChange;
			this.BiomeMinSpread = obj.BiomeMinSpread;
			this.BiomeMaxSpread = obj.BiomeMaxSpread;
			this.BiomeGridStep = obj.BiomeGridStep;
			this.BorderBiomeMinRadius = obj.BorderBiomeMinRadius;
			this.BorderBiomeRadiusChange = obj.BorderBiomeRadiusChange;
			this.BorderBiomeMinSpread = obj.BorderBiomeMinSpread;
			this.BorderBiomeMaxSpread = obj.BorderBiomeMaxSpread;
			this.BorderBiomeGridStep = obj.BorderBiomeGridStep;
			this.RiverMinLength = obj.RiverMinLength;
			this.RiverSearchRadius = obj.RiverSearchRadius;
			this.LocationBorder = obj.LocationBorder;
			this.LocationMinCount = obj.LocationMinCount;
			this.LocationMaxCount = obj.LocationMaxCount;
			this.InnerMountainPoss = obj.InnerMountainPoss;
			this.CapitalRoads = obj.CapitalRoads;
			this.ResMinDeposit = obj.ResMinDeposit;
			this.ResMaxDeposit = obj.ResMaxDeposit;
			this.ResRichnessDivider = obj.ResRichnessDivider;
			this.Footwalk = obj.Footwalk;
			this.RoadNoise = obj.RoadNoise;
		}
		/// <summary>
		/// Sets every setting to zero (Name to ""), not back to the initializer values. After
		/// Clear, Save writes only the start and end items, because each field equals its skip
		/// value, and CalcMaxSize counts just 2.
		/// </summary>
		public void Clear() {
			this.Name = "";
			this.Seed = 0;
			this.X = 0;
			this.Y = 0;
			this.BiomeStartRadius = 0;
			this.BiomeMinRadius = 0;
			this.BiomeRadiusChange = 0;
			this.BiomeMinSpread = 0;
			this.BiomeMaxSpread = 0;
			this.BiomeGridStep = 0;
			this.BorderBiomeMinRadius = 0;
			this.BorderBiomeRadiusChange = 0;
			this.BorderBiomeMinSpread = 0;
			this.BorderBiomeMaxSpread = 0;
			this.BorderBiomeGridStep = 0;
			this.RiverMinLength = 0;
			this.RiverSearchRadius = 0;
			this.LocationBorder = 0;
			this.LocationMinCount = 0;
			this.LocationMaxCount = 0;
			this.InnerMountainPoss = 0;
			this.CapitalRoads = 0;
			this.ResMinDeposit = 0;
			this.ResMaxDeposit = 0;
			this.ResRichnessDivider = 0;
			this.Footwalk = 0;
			this.RoadNoise = 0;
		}
		
		/// <summary>
		/// Shallow copy through the copy constructor; Name is a string, so sharing it is harmless,
		/// and the clone receives its own HashID lazily.
		/// </summary>
		public clMapSettings Clone() {
			return new clMapSettings(this);
		}
		
		/// <summary>
		/// Writes the uncompressed positional layout to fileName; the bytes start with the
		/// "clMapSettings" tag and must be read back with DeserializeFromBinFile or
		/// DeserializeBin(byte[]).
		/// </summary>
		public void SerializeToBinFile(string fileName) {
			File.WriteAllBytes (fileName, SerializeBin());
		}
		/// <summary>
		/// Same layout passed through Utils.CompressData; the matching reader is
		/// DeserializeFromBinFileZip.
		/// </summary>
		public void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Returns the positional layout from SerializeBin(GBufferWriter) with no compression
		/// applied.
		/// </summary>
		public byte[] SerializeBin() {
			// The writer is disposed after ToArray has produced the result, so the returned array
			// stays usable.
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Returns the positional layout passed through Utils.CompressData.
		/// </summary>
		public byte[] SerializeBinZip() {
			// Compresses the finished buffer in one step; DeserializeBinZip reverses it with
			// Utils.DecompressData.
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Positional layout: the class-name tag, then the 27 values with no keys or lengths.
		/// DeserializeBin(GBufferReader) reads them back strictly in this order, so adding,
		/// removing, retyping or reordering a field here without the same change there shifts every
		/// later value.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			// Type tag; the byte[] readers consume it with ReadString before handing the reader to
			// DeserializeBin(GBufferReader), which does not expect it.
			bw.Write("clMapSettings");
			bw.Write(this.Name);
			bw.Write(this.Seed);
			bw.Write(this.X);
			bw.Write(this.Y);
			bw.Write(this.BiomeStartRadius);
			bw.Write(this.BiomeMinRadius);
			bw.Write(this.BiomeRadiusChange);
			bw.Write(this.BiomeMinSpread);
			bw.Write(this.BiomeMaxSpread);
			// One of two float values in the sequence; the reader must use ReadFloat at this
			// position, not ReadInt32.
			bw.Write(this.BiomeGridStep);
			bw.Write(this.BorderBiomeMinRadius);
			bw.Write(this.BorderBiomeRadiusChange);
			bw.Write(this.BorderBiomeMinSpread);
			bw.Write(this.BorderBiomeMaxSpread);
			bw.Write(this.BorderBiomeGridStep);
			bw.Write(this.RiverMinLength);
			bw.Write(this.RiverSearchRadius);
			bw.Write(this.LocationBorder);
			bw.Write(this.LocationMinCount);
			bw.Write(this.LocationMaxCount);
			bw.Write(this.InnerMountainPoss);
			bw.Write(this.CapitalRoads);
			bw.Write(this.ResMinDeposit);
			bw.Write(this.ResMaxDeposit);
			bw.Write(this.ResRichnessDivider);
			bw.Write(this.Footwalk);
			bw.Write(this.RoadNoise);
		}
		

		/// <summary>
		/// File wrapper for the self-describing layout; read it back with
		/// DeserializeFromBinFileVersionSafe.
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes (fileName, SerializeBinVersionSafe());
		}
		/// <summary>
		/// Compressed variant; its reader is DeserializeFromBinFileVersionSafeZip.
		/// </summary>
		public void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		/// <summary>
		/// Builds the version-safe layout in a fresh buffer; the result begins with the class-name
		/// tag that DeserializeBinVersionSafe(byte[]) skips.
		/// </summary>
		public byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw =new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Same bytes as SerializeBinVersionSafe, compressed with Utils.CompressData.
		/// </summary>
		public byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw =new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Self-describing layout: tag, field count, then per field a primary key string, a
		/// name-and-type key string, an end offset and the value. The keys let
		/// DeserializeFieldVersionSafe find the matching setter regardless of field order, and the
		/// end offset lets it skip a field it cannot map.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("clMapSettings");
			// Field count read by DeserializeBinVersionSafe to drive its loop; it must equal the
			// number of field blocks written below, 27 here, or the reader stops early or reads
			// past the last block.
			bw.Write(27);
			// Primary key for Name; the static constructor registers the same Utils.GetHash call
			// as a ReadField key, so both sides must change together.
			bw.Write(Utils.GetHash(6558051783611586187L, 4L));
			// Secondary key from the field name and type name, used by the reader when the primary
			// key is unknown.
			bw.Write(Utils.GetHash("Name","string"));
			// Remembers where the end-offset placeholder goes; writing the current position there
			// only reserves space of the right size for the later overwrite.
			Int32 posSizeField0 = bw.Position;
			bw.Write(posSizeField0);
			bw.Write(this.Name);
			// Position just after the value, i.e. where the next field block begins; this is the
			// number the reader jumps to when skipping.
			Int32 posSizeEndField0 = bw.Position;
			// Back-patch: seek to the placeholder, overwrite it with the end position, then return
			// to the end. Example: placeholder at offset 40 and writer at 52 after Name, so 52 is
			// stored at offset 40 and writing resumes at 52.
			bw.Position = posSizeField0;
			bw.Write(posSizeEndField0);
			// Restoring the position is required; without it the next field block would overwrite
			// the value just written.
			bw.Position = posSizeEndField0;
			// Same key, placeholder, value and back-patch pattern as for Name, repeated for each
			// remaining field in the same order as the static constructor's registrations.
			bw.Write(Utils.GetHash(7188565293775178308L, 1L));
			bw.Write(Utils.GetHash("Seed","int"));
			Int32 posSizeField1 = bw.Position;
			bw.Write(posSizeField1);
			bw.Write(this.Seed);
			Int32 posSizeEndField1 = bw.Position;
			bw.Position = posSizeField1;
			bw.Write(posSizeEndField1);
			bw.Position = posSizeEndField1;
			bw.Write(Utils.GetHash(6702166972176135607L, 1L));
			bw.Write(Utils.GetHash("X","int"));
			Int32 posSizeField2 = bw.Position;
			bw.Write(posSizeField2);
			bw.Write(this.X);
			Int32 posSizeEndField2 = bw.Position;
			bw.Position = posSizeField2;
			bw.Write(posSizeEndField2);
			bw.Position = posSizeEndField2;
			bw.Write(Utils.GetHash(2054452156757259855L, 1L));
			bw.Write(Utils.GetHash("Y","int"));
			Int32 posSizeField3 = bw.Position;
			bw.Write(posSizeField3);
			bw.Write(this.Y);
			Int32 posSizeEndField3 = bw.Position;
			bw.Position = posSizeField3;
			bw.Write(posSizeEndField3);
			bw.Position = posSizeEndField3;
			bw.Write(Utils.GetHash(6305850204527341205L, 1L));
			bw.Write(Utils.GetHash("BiomeStartRadius","int"));
			Int32 posSizeField4 = bw.Position;
			bw.Write(posSizeField4);
			bw.Write(this.BiomeStartRadius);
			Int32 posSizeEndField4 = bw.Position;
			bw.Position = posSizeField4;
			bw.Write(posSizeEndField4);
			bw.Position = posSizeEndField4;
			bw.Write(Utils.GetHash(1081674636984840123L, 1L));
			bw.Write(Utils.GetHash("BiomeMinRadius","int"));
			Int32 posSizeField5 = bw.Position;
			bw.Write(posSizeField5);
			bw.Write(this.BiomeMinRadius);
			Int32 posSizeEndField5 = bw.Position;
			bw.Position = posSizeField5;
			bw.Write(posSizeEndField5);
			bw.Position = posSizeEndField5;
			bw.Write(Utils.GetHash(5080871106166397870L, 1L));
			bw.Write(Utils.GetHash("BiomeRadiusChange","int"));
			Int32 posSizeField6 = bw.Position;
			bw.Write(posSizeField6);
			bw.Write(this.BiomeRadiusChange);
			Int32 posSizeEndField6 = bw.Position;
			bw.Position = posSizeField6;
			bw.Write(posSizeEndField6);
			bw.Position = posSizeEndField6;
			bw.Write(Utils.GetHash(5621303061499497035L, 1L));
			bw.Write(Utils.GetHash("BiomeMinSpread","int"));
			Int32 posSizeField7 = bw.Position;
			bw.Write(posSizeField7);
			bw.Write(this.BiomeMinSpread);
			Int32 posSizeEndField7 = bw.Position;
			bw.Position = posSizeField7;
			bw.Write(posSizeEndField7);
			bw.Position = posSizeEndField7;
			bw.Write(Utils.GetHash(5008813512216633622L, 1L));
			bw.Write(Utils.GetHash("BiomeMaxSpread","int"));
			Int32 posSizeField8 = bw.Position;
			bw.Write(posSizeField8);
			bw.Write(this.BiomeMaxSpread);
			Int32 posSizeEndField8 = bw.Position;
			bw.Position = posSizeField8;
			bw.Write(posSizeEndField8);
			bw.Position = posSizeEndField8;
			// Float field; its secondary key uses "float", matching the alias registered for
			// BiomeGridStep, and the value is read back with ReadFloat.
			bw.Write(Utils.GetHash(2738999344056726994L, 10L));
			bw.Write(Utils.GetHash("BiomeGridStep","float"));
			Int32 posSizeField9 = bw.Position;
			bw.Write(posSizeField9);
			bw.Write(this.BiomeGridStep);
			Int32 posSizeEndField9 = bw.Position;
			bw.Position = posSizeField9;
			bw.Write(posSizeEndField9);
			bw.Position = posSizeEndField9;
			bw.Write(Utils.GetHash(4036036066412143663L, 1L));
			bw.Write(Utils.GetHash("BorderBiomeMinRadius","int"));
			Int32 posSizeField10 = bw.Position;
			bw.Write(posSizeField10);
			bw.Write(this.BorderBiomeMinRadius);
			Int32 posSizeEndField10 = bw.Position;
			bw.Position = posSizeField10;
			bw.Write(posSizeEndField10);
			bw.Position = posSizeEndField10;
			bw.Write(Utils.GetHash(6882311031051529775L, 1L));
			bw.Write(Utils.GetHash("BorderBiomeRadiusChange","int"));
			Int32 posSizeField11 = bw.Position;
			bw.Write(posSizeField11);
			bw.Write(this.BorderBiomeRadiusChange);
			Int32 posSizeEndField11 = bw.Position;
			bw.Position = posSizeField11;
			bw.Write(posSizeEndField11);
			bw.Position = posSizeEndField11;
			bw.Write(Utils.GetHash(4540439224908093328L, 1L));
			bw.Write(Utils.GetHash("BorderBiomeMinSpread","int"));
			Int32 posSizeField12 = bw.Position;
			bw.Write(posSizeField12);
			bw.Write(this.BorderBiomeMinSpread);
			Int32 posSizeEndField12 = bw.Position;
			bw.Position = posSizeField12;
			bw.Write(posSizeEndField12);
			bw.Position = posSizeEndField12;
			bw.Write(Utils.GetHash(8539635694094203778L, 1L));
			bw.Write(Utils.GetHash("BorderBiomeMaxSpread","int"));
			Int32 posSizeField13 = bw.Position;
			bw.Write(posSizeField13);
			bw.Write(this.BorderBiomeMaxSpread);
			Int32 posSizeEndField13 = bw.Position;
			bw.Position = posSizeField13;
			bw.Write(posSizeEndField13);
			bw.Position = posSizeEndField13;
			// Second float field, with the same key and reader rules as BiomeGridStep.
			bw.Write(Utils.GetHash(5945562317716252944L, 10L));
			bw.Write(Utils.GetHash("BorderBiomeGridStep","float"));
			Int32 posSizeField14 = bw.Position;
			bw.Write(posSizeField14);
			bw.Write(this.BorderBiomeGridStep);
			Int32 posSizeEndField14 = bw.Position;
			bw.Position = posSizeField14;
			bw.Write(posSizeEndField14);
			bw.Position = posSizeEndField14;
			bw.Write(Utils.GetHash(4936755961633321176L, 1L));
			bw.Write(Utils.GetHash("RiverMinLength","int"));
			Int32 posSizeField15 = bw.Position;
			bw.Write(posSizeField15);
			bw.Write(this.RiverMinLength);
			Int32 posSizeEndField15 = bw.Position;
			bw.Position = posSizeField15;
			bw.Write(posSizeEndField15);
			bw.Position = posSizeEndField15;
			bw.Write(Utils.GetHash(5261015135086807070L, 1L));
			bw.Write(Utils.GetHash("RiverSearchRadius","int"));
			Int32 posSizeField16 = bw.Position;
			bw.Write(posSizeField16);
			bw.Write(this.RiverSearchRadius);
			Int32 posSizeEndField16 = bw.Position;
			bw.Position = posSizeField16;
			bw.Write(posSizeEndField16);
			bw.Position = posSizeEndField16;
			bw.Write(Utils.GetHash(3207373696333069779L, 1L));
			bw.Write(Utils.GetHash("LocationBorder","int"));
			Int32 posSizeField17 = bw.Position;
			bw.Write(posSizeField17);
			bw.Write(this.LocationBorder);
			Int32 posSizeEndField17 = bw.Position;
			bw.Position = posSizeField17;
			bw.Write(posSizeEndField17);
			bw.Position = posSizeEndField17;
			bw.Write(Utils.GetHash(2775028133027737660L, 1L));
			bw.Write(Utils.GetHash("LocationMinCount","int"));
			Int32 posSizeField18 = bw.Position;
			bw.Write(posSizeField18);
			bw.Write(this.LocationMinCount);
			Int32 posSizeEndField18 = bw.Position;
			bw.Position = posSizeField18;
			bw.Write(posSizeEndField18);
			bw.Position = posSizeEndField18;
			bw.Write(Utils.GetHash(5621303097597152778L, 1L));
			bw.Write(Utils.GetHash("LocationMaxCount","int"));
			Int32 posSizeField19 = bw.Position;
			bw.Write(posSizeField19);
			bw.Write(this.LocationMaxCount);
			Int32 posSizeEndField19 = bw.Position;
			bw.Position = posSizeField19;
			bw.Write(posSizeEndField19);
			bw.Position = posSizeEndField19;
			bw.Write(Utils.GetHash(5729389499446723069L, 1L));
			bw.Write(Utils.GetHash("InnerMountainPoss","int"));
			Int32 posSizeField20 = bw.Position;
			bw.Write(posSizeField20);
			bw.Write(this.InnerMountainPoss);
			Int32 posSizeEndField20 = bw.Position;
			bw.Position = posSizeField20;
			bw.Write(posSizeEndField20);
			bw.Position = posSizeEndField20;
			bw.Write(Utils.GetHash(8557652534212955527L, 1L));
			bw.Write(Utils.GetHash("CapitalRoads","int"));
			Int32 posSizeField21 = bw.Position;
			bw.Write(posSizeField21);
			bw.Write(this.CapitalRoads);
			Int32 posSizeEndField21 = bw.Position;
			bw.Position = posSizeField21;
			bw.Write(posSizeEndField21);
			bw.Position = posSizeEndField21;
			bw.Write(Utils.GetHash(7512818262326029159L, 1L));
			bw.Write(Utils.GetHash("ResMinDeposit","int"));
			Int32 posSizeField22 = bw.Position;
			bw.Write(posSizeField22);
			bw.Write(this.ResMinDeposit);
			Int32 posSizeEndField22 = bw.Position;
			bw.Position = posSizeField22;
			bw.Write(posSizeEndField22);
			bw.Position = posSizeEndField22;
			bw.Write(Utils.GetHash(2919146642458989084L, 1L));
			bw.Write(Utils.GetHash("ResMaxDeposit","int"));
			Int32 posSizeField23 = bw.Position;
			bw.Write(posSizeField23);
			bw.Write(this.ResMaxDeposit);
			Int32 posSizeEndField23 = bw.Position;
			bw.Position = posSizeField23;
			bw.Write(posSizeEndField23);
			bw.Position = posSizeEndField23;
			bw.Write(Utils.GetHash(631318031801741759L, 1L));
			bw.Write(Utils.GetHash("ResRichnessDivider","int"));
			Int32 posSizeField24 = bw.Position;
			bw.Write(posSizeField24);
			bw.Write(this.ResRichnessDivider);
			Int32 posSizeEndField24 = bw.Position;
			bw.Position = posSizeField24;
			bw.Write(posSizeEndField24);
			bw.Position = posSizeEndField24;
			bw.Write(Utils.GetHash(6305863179283050046L, 1L));
			bw.Write(Utils.GetHash("Footwalk","int"));
			Int32 posSizeField25 = bw.Position;
			bw.Write(posSizeField25);
			bw.Write(this.Footwalk);
			Int32 posSizeEndField25 = bw.Position;
			bw.Position = posSizeField25;
			bw.Write(posSizeEndField25);
			bw.Position = posSizeEndField25;
			// Last of the 27 blocks; any field appended after it needs its own block here, a
			// ReadField registration, and an increased field count.
			bw.Write(Utils.GetHash(739415105138716978L, 1L));
			bw.Write(Utils.GetHash("RoadNoise","int"));
			Int32 posSizeField26 = bw.Position;
			bw.Write(posSizeField26);
			bw.Write(this.RoadNoise);
			Int32 posSizeEndField26 = bw.Position;
			bw.Position = posSizeField26;
			bw.Write(posSizeEndField26);
			// Leaves the writer at the end of the stream so callers such as
			// SerializeBinVersionSafe() capture the whole layout.
			bw.Position = posSizeEndField26;
		}
		/// <summary>
		/// A missing file is silently ignored and the instance keeps its current values; nothing
		/// signals failure to the caller.
		/// </summary>
		public void DeserializeFromBinFile(string fileName) {
			if (File.Exists (fileName)) {
				DeserializeBin (File.ReadAllBytes (fileName));
			}
		}
		/// <summary>
		/// Decompresses the file bytes before the positional read; pairs with
		/// SerializeToBinFileZip.
		/// </summary>
		public void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)){
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Entry point for a buffer that still starts with the class-name tag, as produced by
		/// SerializeBin().
		/// </summary>
		public void DeserializeBin(byte[] data) { 
			using (GBufferReader br=new GBufferReader(data,0)) {
				// Discards the tag without checking it, so a buffer from another type is read as
				// these fields and may throw or yield wrong values.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Decompresses first, then follows the same tag-skip and positional read as
		/// DeserializeBin(byte[]).
		/// </summary>
		public void DeserializeBinZip(byte[] data) {
			var raw=Utils.DecompressData(data);
			using (GBufferReader br=new GBufferReader(raw,0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads the 27 values in exactly the order SerializeBin writes them, starting right after
		/// the tag; a short buffer surfaces as whatever exception GBufferReader throws, with
		/// earlier fields already overwritten.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			this.Name = br.ReadString();
			this.Seed = br.ReadInt32();
			this.X = br.ReadInt32();
			this.Y = br.ReadInt32();
			this.BiomeStartRadius = br.ReadInt32();
			this.BiomeMinRadius = br.ReadInt32();
			this.BiomeRadiusChange = br.ReadInt32();
			this.BiomeMinSpread = br.ReadInt32();
			this.BiomeMaxSpread = br.ReadInt32();
			// Float read at the same position where SerializeBin writes BiomeGridStep.
			this.BiomeGridStep = br.ReadFloat();
			this.BorderBiomeMinRadius = br.ReadInt32();
			this.BorderBiomeRadiusChange = br.ReadInt32();
			this.BorderBiomeMinSpread = br.ReadInt32();
			this.BorderBiomeMaxSpread = br.ReadInt32();
			this.BorderBiomeGridStep = br.ReadFloat();
			this.RiverMinLength = br.ReadInt32();
			this.RiverSearchRadius = br.ReadInt32();
			this.LocationBorder = br.ReadInt32();
			this.LocationMinCount = br.ReadInt32();
			this.LocationMaxCount = br.ReadInt32();
			this.InnerMountainPoss = br.ReadInt32();
			this.CapitalRoads = br.ReadInt32();
			this.ResMinDeposit = br.ReadInt32();
			this.ResMaxDeposit = br.ReadInt32();
			this.ResRichnessDivider = br.ReadInt32();
			this.Footwalk = br.ReadInt32();
			this.RoadNoise = br.ReadInt32();
		}
		
		/// <summary>
		/// Factory for a tagged positional buffer: skips the tag and delegates to the reader
		/// overload.
		/// </summary>
		public static clMapSettings DeserializeObject(byte[] data) {
			using (GBufferReader br=new GBufferReader(data,0)) {
				br.ReadString();
				return clMapSettings.DeserializeObject(br);
			}
		}

		/// <summary>
		/// Expects br already positioned after the tag. The object comes from the parameterless
		/// constructor, so OnObjectCreated has fired with defaults before the read.
		/// </summary>
		public static clMapSettings DeserializeObject(GBufferReader br) {
			clMapSettings obj = new clMapSettings();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Reads the field count and then one keyed field block per count. Any exception is caught,
		/// logged through Error.AddError and reported as false; fields read before the failure keep
		/// their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool ok = true;
			try {
				// Count written by SerializeBinVersionSafe; the reader must be positioned right
				// after the class-name tag.
				int numFields=br.ReadInt32();
				for (int fieldPos=0;fieldPos<numFields;fieldPos++) {
					this.DeserializeFieldVersionSafe(br);
				}
			}catch(System.Exception e){
				// On failure the return value is the only signal; the byte[] wrappers below
				// discard it.
				ok=false;
				Error.AddError(e.Message, "");
			}
			return ok;
		}
		/// <summary>
		/// Setter signature: reads one value from br at its current position and stores it into
		/// obj.
		/// </summary>
		delegate void DReadclMapSettingsField(GBufferReader br, clMapSettings obj);
		/// <summary>
		/// Static lookup from key string to setter, shared by all instances and filled once in the
		/// static constructor; for each field it holds both the primary key and the name-and-type
		/// key, both pointing to the same setter.
		/// </summary>
		static Dictionary<String,DReadclMapSettingsField> ReadField = new Dictionary<String,DReadclMapSettingsField>();
		/// <summary>
		/// Registers the setters before first use of the class, so DeserializeFieldVersionSafe can
		/// resolve keys without per-instance setup.
		/// </summary>
		static clMapSettings() {
			
			// Primary-key setter for Name; its key expression must equal the one written by
			// SerializeBinVersionSafe for Name.
			ReadField[Utils.GetHash(6558051783611586187L, 4L)/*Name*/]=(br, obj)=>{
				obj.Name = br.ReadString();
			};
			// Alias under the name-and-type key, so a block whose primary key does not match can
			// still be resolved by its second key.
			ReadField[Utils.GetHash("Name","string")]=ReadField[Utils.GetHash(6558051783611586187L, 4L)/*Name*/];
			
			ReadField[Utils.GetHash(7188565293775178308L, 1L)/*Seed*/]=(br, obj)=>{
				obj.Seed = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Seed","int")]=ReadField[Utils.GetHash(7188565293775178308L, 1L)/*Seed*/];
			
			ReadField[Utils.GetHash(6702166972176135607L, 1L)/*X*/]=(br, obj)=>{
				obj.X = br.ReadInt32();
			};
			ReadField[Utils.GetHash("X","int")]=ReadField[Utils.GetHash(6702166972176135607L, 1L)/*X*/];
			
			ReadField[Utils.GetHash(2054452156757259855L, 1L)/*Y*/]=(br, obj)=>{
				obj.Y = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Y","int")]=ReadField[Utils.GetHash(2054452156757259855L, 1L)/*Y*/];
			
			ReadField[Utils.GetHash(6305850204527341205L, 1L)/*BiomeStartRadius*/]=(br, obj)=>{
				obj.BiomeStartRadius = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BiomeStartRadius","int")]=ReadField[Utils.GetHash(6305850204527341205L, 1L)/*BiomeStartRadius*/];
			
			ReadField[Utils.GetHash(1081674636984840123L, 1L)/*BiomeMinRadius*/]=(br, obj)=>{
				obj.BiomeMinRadius = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BiomeMinRadius","int")]=ReadField[Utils.GetHash(1081674636984840123L, 1L)/*BiomeMinRadius*/];
			
			ReadField[Utils.GetHash(5080871106166397870L, 1L)/*BiomeRadiusChange*/]=(br, obj)=>{
				obj.BiomeRadiusChange = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BiomeRadiusChange","int")]=ReadField[Utils.GetHash(5080871106166397870L, 1L)/*BiomeRadiusChange*/];
			
			ReadField[Utils.GetHash(5621303061499497035L, 1L)/*BiomeMinSpread*/]=(br, obj)=>{
				obj.BiomeMinSpread = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BiomeMinSpread","int")]=ReadField[Utils.GetHash(5621303061499497035L, 1L)/*BiomeMinSpread*/];
			
			ReadField[Utils.GetHash(5008813512216633622L, 1L)/*BiomeMaxSpread*/]=(br, obj)=>{
				obj.BiomeMaxSpread = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BiomeMaxSpread","int")]=ReadField[Utils.GetHash(5008813512216633622L, 1L)/*BiomeMaxSpread*/];
			
			// Float setter; the value was written as a float, so reading it with ReadInt32 would
			// misread it.
			ReadField[Utils.GetHash(2738999344056726994L, 10L)/*BiomeGridStep*/]=(br, obj)=>{
				obj.BiomeGridStep = br.ReadFloat();
			};
			ReadField[Utils.GetHash("BiomeGridStep","float")]=ReadField[Utils.GetHash(2738999344056726994L, 10L)/*BiomeGridStep*/];
			
			ReadField[Utils.GetHash(4036036066412143663L, 1L)/*BorderBiomeMinRadius*/]=(br, obj)=>{
				obj.BorderBiomeMinRadius = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BorderBiomeMinRadius","int")]=ReadField[Utils.GetHash(4036036066412143663L, 1L)/*BorderBiomeMinRadius*/];
			
			ReadField[Utils.GetHash(6882311031051529775L, 1L)/*BorderBiomeRadiusChange*/]=(br, obj)=>{
				obj.BorderBiomeRadiusChange = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BorderBiomeRadiusChange","int")]=ReadField[Utils.GetHash(6882311031051529775L, 1L)/*BorderBiomeRadiusChange*/];
			
			ReadField[Utils.GetHash(4540439224908093328L, 1L)/*BorderBiomeMinSpread*/]=(br, obj)=>{
				obj.BorderBiomeMinSpread = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BorderBiomeMinSpread","int")]=ReadField[Utils.GetHash(4540439224908093328L, 1L)/*BorderBiomeMinSpread*/];
			
			ReadField[Utils.GetHash(8539635694094203778L, 1L)/*BorderBiomeMaxSpread*/]=(br, obj)=>{
				obj.BorderBiomeMaxSpread = br.ReadInt32();
			};
			ReadField[Utils.GetHash("BorderBiomeMaxSpread","int")]=ReadField[Utils.GetHash(8539635694094203778L, 1L)/*BorderBiomeMaxSpread*/];
			
			ReadField[Utils.GetHash(5945562317716252944L, 10L)/*BorderBiomeGridStep*/]=(br, obj)=>{
				obj.BorderBiomeGridStep = br.ReadFloat();
			};
			ReadField[Utils.GetHash("BorderBiomeGridStep","float")]=ReadField[Utils.GetHash(5945562317716252944L, 10L)/*BorderBiomeGridStep*/];
			
			ReadField[Utils.GetHash(4936755961633321176L, 1L)/*RiverMinLength*/]=(br, obj)=>{
				obj.RiverMinLength = br.ReadInt32();
			};
			ReadField[Utils.GetHash("RiverMinLength","int")]=ReadField[Utils.GetHash(4936755961633321176L, 1L)/*RiverMinLength*/];
			
			ReadField[Utils.GetHash(5261015135086807070L, 1L)/*RiverSearchRadius*/]=(br, obj)=>{
				obj.RiverSearchRadius = br.ReadInt32();
			};
			ReadField[Utils.GetHash("RiverSearchRadius","int")]=ReadField[Utils.GetHash(5261015135086807070L, 1L)/*RiverSearchRadius*/];
			
			ReadField[Utils.GetHash(3207373696333069779L, 1L)/*LocationBorder*/]=(br, obj)=>{
				obj.LocationBorder = br.ReadInt32();
			};
			ReadField[Utils.GetHash("LocationBorder","int")]=ReadField[Utils.GetHash(3207373696333069779L, 1L)/*LocationBorder*/];
			
			ReadField[Utils.GetHash(2775028133027737660L, 1L)/*LocationMinCount*/]=(br, obj)=>{
				obj.LocationMinCount = br.ReadInt32();
			};
			ReadField[Utils.GetHash("LocationMinCount","int")]=ReadField[Utils.GetHash(2775028133027737660L, 1L)/*LocationMinCount*/];
			
			ReadField[Utils.GetHash(5621303097597152778L, 1L)/*LocationMaxCount*/]=(br, obj)=>{
				obj.LocationMaxCount = br.ReadInt32();
			};
			ReadField[Utils.GetHash("LocationMaxCount","int")]=ReadField[Utils.GetHash(5621303097597152778L, 1L)/*LocationMaxCount*/];
			
			ReadField[Utils.GetHash(5729389499446723069L, 1L)/*InnerMountainPoss*/]=(br, obj)=>{
				obj.InnerMountainPoss = br.ReadInt32();
			};
			ReadField[Utils.GetHash("InnerMountainPoss","int")]=ReadField[Utils.GetHash(5729389499446723069L, 1L)/*InnerMountainPoss*/];
			
			ReadField[Utils.GetHash(8557652534212955527L, 1L)/*CapitalRoads*/]=(br, obj)=>{
				obj.CapitalRoads = br.ReadInt32();
			};
			ReadField[Utils.GetHash("CapitalRoads","int")]=ReadField[Utils.GetHash(8557652534212955527L, 1L)/*CapitalRoads*/];
			
			ReadField[Utils.GetHash(7512818262326029159L, 1L)/*ResMinDeposit*/]=(br, obj)=>{
				obj.ResMinDeposit = br.ReadInt32();
			};
			ReadField[Utils.GetHash("ResMinDeposit","int")]=ReadField[Utils.GetHash(7512818262326029159L, 1L)/*ResMinDeposit*/];
			
			ReadField[Utils.GetHash(2919146642458989084L, 1L)/*ResMaxDeposit*/]=(br, obj)=>{
				obj.ResMaxDeposit = br.ReadInt32();
			};
			ReadField[Utils.GetHash("ResMaxDeposit","int")]=ReadField[Utils.GetHash(2919146642458989084L, 1L)/*ResMaxDeposit*/];
			
			ReadField[Utils.GetHash(631318031801741759L, 1L)/*ResRichnessDivider*/]=(br, obj)=>{
				obj.ResRichnessDivider = br.ReadInt32();
			};
			ReadField[Utils.GetHash("ResRichnessDivider","int")]=ReadField[Utils.GetHash(631318031801741759L, 1L)/*ResRichnessDivider*/];
			
			ReadField[Utils.GetHash(6305863179283050046L, 1L)/*Footwalk*/]=(br, obj)=>{
				obj.Footwalk = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Footwalk","int")]=ReadField[Utils.GetHash(6305863179283050046L, 1L)/*Footwalk*/];
			
			ReadField[Utils.GetHash(739415105138716978L, 1L)/*RoadNoise*/]=(br, obj)=>{
				obj.RoadNoise = br.ReadInt32();
			};
			ReadField[Utils.GetHash("RoadNoise","int")]=ReadField[Utils.GetHash(739415105138716978L, 1L)/*RoadNoise*/];
		}
		/// <summary>
		/// Reads one field block header (primary key, secondary key, end offset) and picks a
		/// setter: first by primary key, then by secondary key. If neither matches, it jumps to the
		/// end offset so the following block is read from its true start.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br) {
			string hashFieldName = br.ReadString();
			string hashFieldType = br.ReadString();
			// End offset back-patched by SerializeBinVersionSafe; used only when no setter
			// matches, because a matched setter consumes the value itself.
			int posEndField = br.ReadInt32();
			if (ReadField.ContainsKey(hashFieldName)){
				ReadField[hashFieldName] (br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID clMapSettings."+hashFieldType+" not found. Try load by hashName...","");
				// Second-chance lookup via the name-and-type key; a match here still reads the
				// value at the current position.
				if (ReadField.ContainsKey(hashFieldType)){
					ReadField[hashFieldType] (br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName clMapSettings."+hashFieldType+" not found. Goto next field.","");
					// Skips the unknown value without interpreting it, which keeps the remaining
					// blocks aligned.
					br.Position=posEndField;
				}
			}
		}

		/// <summary>
		/// Decompresses the file and reads the version-safe layout; a missing file leaves the
		/// instance unchanged.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)){
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Uncompressed counterpart; pairs with SerializeToBinFileVersionSafe.
		/// </summary>
		public void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists (fileName)) {
				DeserializeBinVersionSafe (File.ReadAllBytes (fileName));
			}
		}
		/// <summary>
		/// Skips the class-name tag and runs the version-safe read; the success flag from the
		/// reader overload is discarded here.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data) { 
			using (GBufferReader br=new GBufferReader(data,0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Decompresses, skips the tag and runs the version-safe read; the success flag is
		/// discarded as well.
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data) {
			var raw=Utils.DecompressData(data);
			using (GBufferReader br=new GBufferReader(raw,0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Factory for a tagged version-safe buffer; skips the tag before delegating.
		/// </summary>
		public static clMapSettings DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br=new GBufferReader(data,0)) {
				br.ReadString();
				return clMapSettings.DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Returns a new object even when reading fails; fields not reached keep their initializer
		/// values, and errors are visible only through Error.AddError.
		/// </summary>
		public static clMapSettings DeserializeObjectVersionSafe(GBufferReader br) {
			clMapSettings obj = new clMapSettings();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
	/// <summary>
	/// Grows the progress maximum by the number of items Save will write: one start item, one per
	/// non-zero field, one end item. Example with defaults: Name is "" and Seed is 0, the other 25
	/// fields are non-zero, so the total added is 1 + 25 + 1 = 27.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc) {
		// Counts the 'O' start item that Save writes first.
		pc.MaxValue++;
		if (Name!="") pc.IncMax(1);
		if (Seed!=0) pc.IncMax(1);
		if (X!=0) pc.IncMax(1);
		if (Y!=0) pc.IncMax(1);
		if (BiomeStartRadius!=0) pc.IncMax(1);
		if (BiomeMinRadius!=0) pc.IncMax(1);
		if (BiomeRadiusChange!=0) pc.IncMax(1);
		if (BiomeMinSpread!=0) pc.IncMax(1);
		if (BiomeMaxSpread!=0) pc.IncMax(1);
		if (BiomeGridStep!=0f) pc.IncMax(1);
		if (BorderBiomeMinRadius!=0) pc.IncMax(1);
		if (BorderBiomeRadiusChange!=0) pc.IncMax(1);
		if (BorderBiomeMinSpread!=0) pc.IncMax(1);
		if (BorderBiomeMaxSpread!=0) pc.IncMax(1);
		if (BorderBiomeGridStep!=0f) pc.IncMax(1);
		if (RiverMinLength!=0) pc.IncMax(1);
		if (RiverSearchRadius!=0) pc.IncMax(1);
		if (LocationBorder!=0) pc.IncMax(1);
		if (LocationMinCount!=0) pc.IncMax(1);
		if (LocationMaxCount!=0) pc.IncMax(1);
		if (InnerMountainPoss!=0) pc.IncMax(1);
		if (CapitalRoads!=0) pc.IncMax(1);
		if (ResMinDeposit!=0) pc.IncMax(1);
		if (ResMaxDeposit!=0) pc.IncMax(1);
		if (ResRichnessDivider!=0) pc.IncMax(1);
		if (Footwalk!=0) pc.IncMax(1);
		if (RoadNoise!=0) pc.IncMax(1);
		// Counts the 'E' end item that Save writes last.
		pc.MaxValue++;
	}
		
			/// <summary>
			/// Builds the item stream in memory with FileStringSaver and writes it to fileName in
			/// one step. When prg is given, CalcMaxSize runs first so the progress maximum matches
			/// the number of items written.
			/// </summary>
			public void Save(string fileName, ProgressCalc prg = null) {
		if (prg != null) CalcMaxSize(prg);
		byte[] zipData = null;
		using (var fs = new FileStringSaver(prg)) {
			// Passes the fixed class identifier as objID, so the first branch of
			// Save(FileStringSaver, ...) runs, and the unsigned HashID text as the object hash.
			Save(fs, "clMapSettings", "6382E159E1E6A02B", ((uint)GetHashCode()).ToString(),"");
			zipData = fs.ToArray();
		}
		// File writing happens after the saver is disposed, so the bytes come from a finished
		// stream.
		System.IO.File.WriteAllBytes(fileName, zipData);
	}
	/// <summary>
	/// Like Save, but hands fileName to the FileStringSaver constructor and lets the saver produce
	/// the file itself.
	/// </summary>
	public void SaveStr(string fileName, ProgressCalc prg = null) {
		if (prg != null) CalcMaxSize(prg);
		using (var fs = new FileStringSaver(fileName, prg)) {
			Save(fs, "clMapSettings", "6382E159E1E6A02B", ((uint)GetHashCode()).ToString(),"");
		}
	}

		/// <summary>
		/// Writes one 'O' start item, one 'P' item per non-zero field and one 'E' end item. Load
		/// relies on this shape: it applies 'P' items by FieldID and returns at the first 'E'.
		/// objName and objID are echoed in the end item.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID,string objHash, string key = "") {
			// With a non-empty objID the start item carries the class kind, class identifier,
			// object ID, key and hash; otherwise only name, key and hash are written.
			if (objID != "") fs.Write(new FSItem('O') {    // write Start - class/struct
				Name = objName, 
				FieldType = "Class",
				ClassID= "6382E159E1E6A02B",
				FieldID = objID, 
				KeyValue = key,
				Hash=objHash
			});
			else fs.Write(new FSItem('O') { // write Start - class/struct
				Name = objName,
				KeyValue = key,
				Hash=objHash
			});
// Empty or null Name is omitted, so Load leaves the target's existing Name in place.
if (!string.IsNullOrEmpty(Name)) fs.Write(new FSItem('P') { Name="Name", FieldType="String", FieldID="5B02E159E4C9168B", Value=Name.ToString()}); //Name='Name'
// Zero-valued fields are omitted. Load therefore leaves such a field at whatever the target
// already holds; for a freshly constructed target that is the initializer, so a saved X of 0
// reloads as 1600.
if (Seed!=0) fs.Write(new FSItem('P') { Name="Seed", FieldType="Int", FieldID="63C2EA0C4C2BCA44", Value=Seed.ToString()}); //Name='Seed'
if (X!=0) fs.Write(new FSItem('P') { Name="X", FieldType="Int", FieldID="5D02E15A01E9F5B7", Value=X.ToString()}); //Name='X'
if (Y!=0) fs.Write(new FSItem('P') { Name="Y", FieldType="Int", FieldID="1C82E15A038D364F", Value=Y.ToString()}); //Name='Y'
if (BiomeStartRadius!=0) fs.Write(new FSItem('P') { Name="BiomeStartRadius", FieldType="Int", FieldID="5782E159E7AD2E95", Value=BiomeStartRadius.ToString()}); //Name='BiomeStartRadius'
if (BiomeMinRadius!=0) fs.Write(new FSItem('P') { Name="BiomeMinRadius", FieldType="Int", FieldID="0F02E159F407EFBB", Value=BiomeMinRadius.ToString()}); //Name='BiomeMinRadius'
if (BiomeRadiusChange!=0) fs.Write(new FSItem('P') { Name="BiomeRadiusChange", FieldType="Int", FieldID="4682E159F8981BAE", Value=BiomeRadiusChange.ToString()}); //Name='BiomeRadiusChange'
if (BiomeMinSpread!=0) fs.Write(new FSItem('P') { Name="BiomeMinSpread", FieldType="Int", FieldID="4E02E159FB7E4A4B", Value=BiomeMinSpread.ToString()}); //Name='BiomeMinSpread'
if (BiomeMaxSpread!=0) fs.Write(new FSItem('P') { Name="BiomeMaxSpread", FieldType="Int", FieldID="4582E159FDD96116", Value=BiomeMaxSpread.ToString()}); //Name='BiomeMaxSpread'
// Float written as text via ToString; Load reads it with AsFloat under FieldType "Float".
if (BiomeGridStep!=0f) fs.Write(new FSItem('P') { Name="BiomeGridStep", FieldType="Float", FieldID="2602E1643E8775D2", Value=BiomeGridStep.ToString()}); //Name='BiomeGridStep'
if (BorderBiomeMinRadius!=0) fs.Write(new FSItem('P') { Name="BorderBiomeMinRadius", FieldType="Int", FieldID="3802E16B2729242F", Value=BorderBiomeMinRadius.ToString()}); //Name='BorderBiomeMinRadius'
if (BorderBiomeRadiusChange!=0) fs.Write(new FSItem('P') { Name="BorderBiomeRadiusChange", FieldType="Int", FieldID="5F82E16B2F942E2F", Value=BorderBiomeRadiusChange.ToString()}); //Name='BorderBiomeRadiusChange'
if (BorderBiomeMinSpread!=0) fs.Write(new FSItem('P') { Name="BorderBiomeMinSpread", FieldType="Int", FieldID="3F02E16B34E59790", Value=BorderBiomeMinSpread.ToString()}); //Name='BorderBiomeMinSpread'
if (BorderBiomeMaxSpread!=0) fs.Write(new FSItem('P') { Name="BorderBiomeMaxSpread", FieldType="Int", FieldID="7682E16B39BB3B82", Value=BorderBiomeMaxSpread.ToString()}); //Name='BorderBiomeMaxSpread'
if (BorderBiomeGridStep!=0f) fs.Write(new FSItem('P') { Name="BorderBiomeGridStep", FieldType="Float", FieldID="5282E16D516CE910", Value=BorderBiomeGridStep.ToString()}); //Name='BorderBiomeGridStep'
if (RiverMinLength!=0) fs.Write(new FSItem('P') { Name="RiverMinLength", FieldType="Int", FieldID="4482E1641BF230D8", Value=RiverMinLength.ToString()}); //Name='RiverMinLength'
if (RiverSearchRadius!=0) fs.Write(new FSItem('P') { Name="RiverSearchRadius", FieldType="Int", FieldID="4902E1642CCD881E", Value=RiverSearchRadius.ToString()}); //Name='RiverSearchRadius'
if (LocationBorder!=0) fs.Write(new FSItem('P') { Name="LocationBorder", FieldType="Int", FieldID="2C82E16227DD3DD3", Value=LocationBorder.ToString()}); //Name='LocationBorder'
if (LocationMinCount!=0) fs.Write(new FSItem('P') { Name="LocationMinCount", FieldType="Int", FieldID="2682E1625ED5703C", Value=LocationMinCount.ToString()}); //Name='LocationMinCount'
if (LocationMaxCount!=0) fs.Write(new FSItem('P') { Name="LocationMaxCount", FieldType="Int", FieldID="4E02E1626314CE0A", Value=LocationMaxCount.ToString()}); //Name='LocationMaxCount'
if (InnerMountainPoss!=0) fs.Write(new FSItem('P') { Name="InnerMountainPoss", FieldType="Int", FieldID="4F82E164E66001FD", Value=InnerMountainPoss.ToString()}); //Name='InnerMountainPoss'
if (CapitalRoads!=0) fs.Write(new FSItem('P') { Name="CapitalRoads", FieldType="Int", FieldID="76C2E3A3B4FC0D87", Value=CapitalRoads.ToString()}); //Name='CapitalRoads'
if (ResMinDeposit!=0) fs.Write(new FSItem('P') { Name="ResMinDeposit", FieldType="Int", FieldID="6842E467AC02AB67", Value=ResMinDeposit.ToString()}); //Name='ResMinDeposit'
if (ResMaxDeposit!=0) fs.Write(new FSItem('P') { Name="ResMaxDeposit", FieldType="Int", FieldID="2882E467AF0AD21C", Value=ResMaxDeposit.ToString()}); //Name='ResMaxDeposit'
if (ResRichnessDivider!=0) fs.Write(new FSItem('P') { Name="ResRichnessDivider", FieldType="Int", FieldID="08C2E467B1D771BF", Value=ResRichnessDivider.ToString()}); //Name='ResRichnessDivider'
if (Footwalk!=0) fs.Write(new FSItem('P') { Name="Footwalk", FieldType="Int", FieldID="5782ED26D361AE3E", Value=Footwalk.ToString()}); //Name='Footwalk'
if (RoadNoise!=0) fs.Write(new FSItem('P') { Name="RoadNoise", FieldType="Int", FieldID="0A42EE1EDB59F132", Value=RoadNoise.ToString()}); //Name='RoadNoise'
			// The end marker makes Load(FileStringLoader) return, so items written after it are
			// not consumed by this object.
			fs.Write(new FSItem('E') { Name=objName, FieldID=objID}); // write End
			
		}
		/// <summary>
		/// Reads the whole file into memory and parses it with FileStringLoader; a missing file is
		/// ignored and the instance is unchanged.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg=null) {
			if (System.IO.File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
		}
	/// <summary>
	/// Lets FileStringLoader open fileName itself; otherwise identical to Load.
	/// </summary>
	public void LoadStr(string fileName, ProgressCalc prg = null) {
		if (System.IO.File.Exists(fileName))
			using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
				Load(fs);
			}
	}



		/// <summary>
		/// Consumes items until the first 'E' item or end of input, assigning fields by FieldID.
		/// Items with unrecognised IDs, including the 'O' start item, fall through the switch and
		/// are ignored. Fields absent from the stream keep their current values.
		/// </summary>
		public void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				var curItem = sr.Read();
				// An 'E' item ends this object immediately, before its FieldID is examined.
				switch (curItem.Mode) {
					case 'E':
						return;  //--- EndClassOut 
				}

				// Matches on the field's fixed FieldID, the same string Save wrote for that field,
				// not on the display name, so renaming a field does not break loading as long as
				// its FieldID stays.
				switch (curItem.FieldID) {
					case "5B02E159E4C9168B": /*Name*/
						// A value is applied only when the stored FieldType matches the expected
						// type, here "String".
						if (curItem.FieldType=="String") {
							if (curItem.Mode=='E' && curItem.FieldID=="5B02E159E4C9168B") continue;
							Name = curItem.AsString();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="5B02E159E4C9168B")
							) {
								// On a type mismatch the field is treated as a block and items are
								// read until an 'E' with this FieldID or end of input, so nested
								// items from a different shape are not taken as settings.
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="5B02E159E4C9168B") && !sr.EndFile));
							}
						}
						// Moves on to the next item; after a skip, the item just consumed is the
						// block's closing marker, not a setting.
						continue;
					case "63C2EA0C4C2BCA44": /*Seed*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="63C2EA0C4C2BCA44") continue;
							Seed = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="63C2EA0C4C2BCA44")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="63C2EA0C4C2BCA44") && !sr.EndFile));
							}
						}
						continue;
					case "5D02E15A01E9F5B7": /*X*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="5D02E15A01E9F5B7") continue;
							X = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="5D02E15A01E9F5B7")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="5D02E15A01E9F5B7") && !sr.EndFile));
							}
						}
						continue;
					case "1C82E15A038D364F": /*Y*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="1C82E15A038D364F") continue;
							Y = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="1C82E15A038D364F")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="1C82E15A038D364F") && !sr.EndFile));
							}
						}
						continue;
					case "5782E159E7AD2E95": /*BiomeStartRadius*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="5782E159E7AD2E95") continue;
							BiomeStartRadius = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="5782E159E7AD2E95")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="5782E159E7AD2E95") && !sr.EndFile));
							}
						}
						continue;
					case "0F02E159F407EFBB": /*BiomeMinRadius*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="0F02E159F407EFBB") continue;
							BiomeMinRadius = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="0F02E159F407EFBB")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="0F02E159F407EFBB") && !sr.EndFile));
							}
						}
						continue;
					case "4682E159F8981BAE": /*BiomeRadiusChange*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4682E159F8981BAE") continue;
							BiomeRadiusChange = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4682E159F8981BAE")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4682E159F8981BAE") && !sr.EndFile));
							}
						}
						continue;
					case "4E02E159FB7E4A4B": /*BiomeMinSpread*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4E02E159FB7E4A4B") continue;
							BiomeMinSpread = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4E02E159FB7E4A4B")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4E02E159FB7E4A4B") && !sr.EndFile));
							}
						}
						continue;
					case "4582E159FDD96116": /*BiomeMaxSpread*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4582E159FDD96116") continue;
							BiomeMaxSpread = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4582E159FDD96116")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4582E159FDD96116") && !sr.EndFile));
							}
						}
						continue;
					// Float field: accepted only when FieldType is "Float", then parsed with
					// AsFloat.
					case "2602E1643E8775D2": /*BiomeGridStep*/
						if (curItem.FieldType=="Float") {
							if (curItem.Mode=='E' && curItem.FieldID=="2602E1643E8775D2") continue;
							BiomeGridStep = curItem.AsFloat();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="2602E1643E8775D2")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="2602E1643E8775D2") && !sr.EndFile));
							}
						}
						continue;
					case "3802E16B2729242F": /*BorderBiomeMinRadius*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="3802E16B2729242F") continue;
							BorderBiomeMinRadius = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="3802E16B2729242F")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="3802E16B2729242F") && !sr.EndFile));
							}
						}
						continue;
					case "5F82E16B2F942E2F": /*BorderBiomeRadiusChange*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="5F82E16B2F942E2F") continue;
							BorderBiomeRadiusChange = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="5F82E16B2F942E2F")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="5F82E16B2F942E2F") && !sr.EndFile));
							}
						}
						continue;
					case "3F02E16B34E59790": /*BorderBiomeMinSpread*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="3F02E16B34E59790") continue;
							BorderBiomeMinSpread = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="3F02E16B34E59790")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="3F02E16B34E59790") && !sr.EndFile));
							}
						}
						continue;
					case "7682E16B39BB3B82": /*BorderBiomeMaxSpread*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="7682E16B39BB3B82") continue;
							BorderBiomeMaxSpread = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="7682E16B39BB3B82")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="7682E16B39BB3B82") && !sr.EndFile));
							}
						}
						continue;
					case "5282E16D516CE910": /*BorderBiomeGridStep*/
						if (curItem.FieldType=="Float") {
							if (curItem.Mode=='E' && curItem.FieldID=="5282E16D516CE910") continue;
							BorderBiomeGridStep = curItem.AsFloat();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="5282E16D516CE910")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="5282E16D516CE910") && !sr.EndFile));
							}
						}
						continue;
					case "4482E1641BF230D8": /*RiverMinLength*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4482E1641BF230D8") continue;
							RiverMinLength = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4482E1641BF230D8")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4482E1641BF230D8") && !sr.EndFile));
							}
						}
						continue;
					case "4902E1642CCD881E": /*RiverSearchRadius*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4902E1642CCD881E") continue;
							RiverSearchRadius = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4902E1642CCD881E")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4902E1642CCD881E") && !sr.EndFile));
							}
						}
						continue;
					case "2C82E16227DD3DD3": /*LocationBorder*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="2C82E16227DD3DD3") continue;
							LocationBorder = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="2C82E16227DD3DD3")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="2C82E16227DD3DD3") && !sr.EndFile));
							}
						}
						continue;
					case "2682E1625ED5703C": /*LocationMinCount*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="2682E1625ED5703C") continue;
							LocationMinCount = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="2682E1625ED5703C")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="2682E1625ED5703C") && !sr.EndFile));
							}
						}
						continue;
					case "4E02E1626314CE0A": /*LocationMaxCount*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4E02E1626314CE0A") continue;
							LocationMaxCount = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4E02E1626314CE0A")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4E02E1626314CE0A") && !sr.EndFile));
							}
						}
						continue;
					case "4F82E164E66001FD": /*InnerMountainPoss*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="4F82E164E66001FD") continue;
							InnerMountainPoss = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="4F82E164E66001FD")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="4F82E164E66001FD") && !sr.EndFile));
							}
						}
						continue;
					case "76C2E3A3B4FC0D87": /*CapitalRoads*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="76C2E3A3B4FC0D87") continue;
							CapitalRoads = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="76C2E3A3B4FC0D87")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="76C2E3A3B4FC0D87") && !sr.EndFile));
							}
						}
						continue;
					case "6842E467AC02AB67": /*ResMinDeposit*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="6842E467AC02AB67") continue;
							ResMinDeposit = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="6842E467AC02AB67")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="6842E467AC02AB67") && !sr.EndFile));
							}
						}
						continue;
					case "2882E467AF0AD21C": /*ResMaxDeposit*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="2882E467AF0AD21C") continue;
							ResMaxDeposit = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="2882E467AF0AD21C")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="2882E467AF0AD21C") && !sr.EndFile));
							}
						}
						continue;
					case "08C2E467B1D771BF": /*ResRichnessDivider*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="08C2E467B1D771BF") continue;
							ResRichnessDivider = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="08C2E467B1D771BF")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="08C2E467B1D771BF") && !sr.EndFile));
							}
						}
						continue;
					case "5782ED26D361AE3E": /*Footwalk*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="5782ED26D361AE3E") continue;
							Footwalk = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="5782ED26D361AE3E")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="5782ED26D361AE3E") && !sr.EndFile));
							}
						}
						continue;
					case "0A42EE1EDB59F132": /*RoadNoise*/
						if (curItem.FieldType=="Int") {
							if (curItem.Mode=='E' && curItem.FieldID=="0A42EE1EDB59F132") continue;
							RoadNoise = curItem.AsInt();
						} else {
							if (curItem.Mode!='E'
							|| (curItem.Mode=='E' && curItem.FieldID!="0A42EE1EDB59F132")
							) {
								do {
									curItem = sr.Read();
								} while (((curItem.Mode!='E' || curItem.FieldID!="0A42EE1EDB59F132") && !sr.EndFile));
							}
						}
						// Last recognised field; a new setting needs a matching case here and a
						// matching FSItem in Save under the same FieldID and type.
						continue;
				}
			}

		}
		/// <summary>
		/// Parses text with GStringReader, finds the "clMapSettings" object under the root and
		/// overlays its fields through LoadMod(ReadItem). A missing or field-less object changes
		/// nothing.
		/// </summary>
		public void LoadMod(string data) {
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var item = sr.RootObject.ReadObject("clMapSettings");
					try {
						// The overlay runs only when the object exists and has at least one field.
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							LoadMod(item);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						// Frees the parsed root whether or not the overlay throws; the exception
						// is rethrown to the caller.
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Partial update: only fields present in sr are overwritten and the rest keep their
		/// current values, so a mod can change a single setting such as Seed and leave the others
		/// alone.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if (sr == null) return;
			if (sr.Exists("Name")) {
				Name = sr.ReadString("Name");
			}
			if (sr.Exists("Seed")) {
				Seed = sr.ReadInt32("Seed");
			}
			if (sr.Exists("X")) {
				X = sr.ReadInt32("X");
			}
			if (sr.Exists("Y")) {
				Y = sr.ReadInt32("Y");
			}
			if (sr.Exists("BiomeStartRadius")) {
				BiomeStartRadius = sr.ReadInt32("BiomeStartRadius");
			}
			if (sr.Exists("BiomeMinRadius")) {
				BiomeMinRadius = sr.ReadInt32("BiomeMinRadius");
			}
			if (sr.Exists("BiomeRadiusChange")) {
				BiomeRadiusChange = sr.ReadInt32("BiomeRadiusChange");
			}
			if (sr.Exists("BiomeMinSpread")) {
				BiomeMinSpread = sr.ReadInt32("BiomeMinSpread");
			}
			if (sr.Exists("BiomeMaxSpread")) {
				BiomeMaxSpread = sr.ReadInt32("BiomeMaxSpread");
			}
			// Float settings are read with ReadSingle; the other int settings use ReadInt32.
			if (sr.Exists("BiomeGridStep")) {
				BiomeGridStep = sr.ReadSingle("BiomeGridStep");
			}
			if (sr.Exists("BorderBiomeMinRadius")) {
				BorderBiomeMinRadius = sr.ReadInt32("BorderBiomeMinRadius");
			}
			if (sr.Exists("BorderBiomeRadiusChange")) {
				BorderBiomeRadiusChange = sr.ReadInt32("BorderBiomeRadiusChange");
			}
			if (sr.Exists("BorderBiomeMinSpread")) {
				BorderBiomeMinSpread = sr.ReadInt32("BorderBiomeMinSpread");
			}
			if (sr.Exists("BorderBiomeMaxSpread")) {
				BorderBiomeMaxSpread = sr.ReadInt32("BorderBiomeMaxSpread");
			}
			if (sr.Exists("BorderBiomeGridStep")) {
				BorderBiomeGridStep = sr.ReadSingle("BorderBiomeGridStep");
			}
			if (sr.Exists("RiverMinLength")) {
				RiverMinLength = sr.ReadInt32("RiverMinLength");
			}
			if (sr.Exists("RiverSearchRadius")) {
				RiverSearchRadius = sr.ReadInt32("RiverSearchRadius");
			}
			if (sr.Exists("LocationBorder")) {
				LocationBorder = sr.ReadInt32("LocationBorder");
			}
			if (sr.Exists("LocationMinCount")) {
				LocationMinCount = sr.ReadInt32("LocationMinCount");
			}
			if (sr.Exists("LocationMaxCount")) {
				LocationMaxCount = sr.ReadInt32("LocationMaxCount");
			}
			if (sr.Exists("InnerMountainPoss")) {
				InnerMountainPoss = sr.ReadInt32("InnerMountainPoss");
			}
			if (sr.Exists("CapitalRoads")) {
				CapitalRoads = sr.ReadInt32("CapitalRoads");
			}
			if (sr.Exists("ResMinDeposit")) {
				ResMinDeposit = sr.ReadInt32("ResMinDeposit");
			}
			if (sr.Exists("ResMaxDeposit")) {
				ResMaxDeposit = sr.ReadInt32("ResMaxDeposit");
			}
			if (sr.Exists("ResRichnessDivider")) {
				ResRichnessDivider = sr.ReadInt32("ResRichnessDivider");
			}
			if (sr.Exists("Footwalk")) {
				Footwalk = sr.ReadInt32("Footwalk");
			}
			if (sr.Exists("RoadNoise")) {
				RoadNoise = sr.ReadInt32("RoadNoise");
			}
		}
		/// <summary>
		/// Same parsing and cleanup path as LoadMod(string), but hands the found object to
		/// InitMod(ReadItem).
		/// </summary>
		public void InitMod(string data) {
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var item = sr.RootObject.ReadObject("clMapSettings");
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							InitMod(item);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}


		public void InitMod(ReadItem sr) {
			if (sr == null) return;
		}



		/// <summary>
		/// Produces the tagged text form; an empty tag_name falls back to "clMapSettings", the tag
		/// that Deserialize and LoadMod look up by default.
		/// </summary>
		public string Serialize(string tag_name) {
			if (tag_name == "") tag_name = "clMapSettings";
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes an object block with a ClassID field followed by all 27 settings, zeros included,
		/// unlike Save, which drops zero-valued fields.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = "clMapSettings";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string, ...) compares this ClassID constant before applying fields, so
			// it must stay identical on both sides.
			sw.WriteField("ClassID", 7170541332885577771);
			sw.WriteField("Name", Name);
			sw.WriteField("Seed", Seed);
			sw.WriteField("X", X);
			sw.WriteField("Y", Y);
			sw.WriteField("BiomeStartRadius", BiomeStartRadius);
			sw.WriteField("BiomeMinRadius", BiomeMinRadius);
			sw.WriteField("BiomeRadiusChange", BiomeRadiusChange);
			sw.WriteField("BiomeMinSpread", BiomeMinSpread);
			sw.WriteField("BiomeMaxSpread", BiomeMaxSpread);
			sw.WriteField("BiomeGridStep", BiomeGridStep);
			sw.WriteField("BorderBiomeMinRadius", BorderBiomeMinRadius);
			sw.WriteField("BorderBiomeRadiusChange", BorderBiomeRadiusChange);
			sw.WriteField("BorderBiomeMinSpread", BorderBiomeMinSpread);
			sw.WriteField("BorderBiomeMaxSpread", BorderBiomeMaxSpread);
			sw.WriteField("BorderBiomeGridStep", BorderBiomeGridStep);
			sw.WriteField("RiverMinLength", RiverMinLength);
			sw.WriteField("RiverSearchRadius", RiverSearchRadius);
			sw.WriteField("LocationBorder", LocationBorder);
			sw.WriteField("LocationMinCount", LocationMinCount);
			sw.WriteField("LocationMaxCount", LocationMaxCount);
			sw.WriteField("InnerMountainPoss", InnerMountainPoss);
			sw.WriteField("CapitalRoads", CapitalRoads);
			sw.WriteField("ResMinDeposit", ResMinDeposit);
			sw.WriteField("ResMaxDeposit", ResMaxDeposit);
			sw.WriteField("ResRichnessDivider", ResRichnessDivider);
			sw.WriteField("Footwalk", Footwalk);
			sw.WriteField("RoadNoise", RoadNoise);
			// Closes the block under the same tag name it was opened with.
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Parses text, finds the object named tag_name and builds a new instance from it. It
		/// returns null when there is no root or the object is missing or empty. The exception path
		/// rethrows after freeing the parsed root.
		/// </summary>
		public static clMapSettings Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "clMapSettings";
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var item = sr.RootObject.ReadObject(tag_name);
					try {
						// The new instance is created only after the object is known to have
						// fields; construction fires OnObjectCreated.
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							var obj = new clMapSettings();
							long classID=item.ReadInt64("ClassID");
							// If ClassID does not match, the object is returned with initializer
							// values rather than null, so callers cannot tell it apart from a
							// default object by the null check alone.
							if (classID==7170541332885577771) obj.Deserialize(item, isStatic);
							return obj;
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Reads every setting unconditionally, unlike LoadMod(ReadItem), which skips absent ones.
		/// With isStatic it first adopts the stored StaticObjectID and may register this object
		/// globally.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			if (sr != null) {
				// The identifier is taken only when both the field exists and the caller asked for
				// static handling.
				if (sr.Exists("StaticObjectID") && isStatic) {
					clMapSettings_ObjectID=sr.ReadInt64("StaticObjectID");
					// A non-zero ID is registered only if no object holds it yet, so the first
					// object loaded under a given ID stays in ClassCreator.AllStaticObjects and
					// later ones keep the ID but are not registered.
					if (clMapSettings_ObjectID != 0) if (!ClassCreator.AllStaticObjects.ContainsKey(clMapSettings_ObjectID)) ClassCreator.AllStaticObjects[clMapSettings_ObjectID] = this;
				}
				// Reads fields by name, so their order in the text does not matter; every field
				// written by Serialize is read here.
				this.Name = sr.ReadString("Name");
				this.Seed = sr.ReadInt32("Seed");
				this.X = sr.ReadInt32("X");
				this.Y = sr.ReadInt32("Y");
				this.BiomeStartRadius = sr.ReadInt32("BiomeStartRadius");
				this.BiomeMinRadius = sr.ReadInt32("BiomeMinRadius");
				this.BiomeRadiusChange = sr.ReadInt32("BiomeRadiusChange");
				this.BiomeMinSpread = sr.ReadInt32("BiomeMinSpread");
				this.BiomeMaxSpread = sr.ReadInt32("BiomeMaxSpread");
				this.BiomeGridStep = sr.ReadSingle("BiomeGridStep");
				this.BorderBiomeMinRadius = sr.ReadInt32("BorderBiomeMinRadius");
				this.BorderBiomeRadiusChange = sr.ReadInt32("BorderBiomeRadiusChange");
				this.BorderBiomeMinSpread = sr.ReadInt32("BorderBiomeMinSpread");
				this.BorderBiomeMaxSpread = sr.ReadInt32("BorderBiomeMaxSpread");
				this.BorderBiomeGridStep = sr.ReadSingle("BorderBiomeGridStep");
				this.RiverMinLength = sr.ReadInt32("RiverMinLength");
				this.RiverSearchRadius = sr.ReadInt32("RiverSearchRadius");
				this.LocationBorder = sr.ReadInt32("LocationBorder");
				this.LocationMinCount = sr.ReadInt32("LocationMinCount");
				this.LocationMaxCount = sr.ReadInt32("LocationMaxCount");
				this.InnerMountainPoss = sr.ReadInt32("InnerMountainPoss");
				this.CapitalRoads = sr.ReadInt32("CapitalRoads");
				this.ResMinDeposit = sr.ReadInt32("ResMinDeposit");
				this.ResMaxDeposit = sr.ReadInt32("ResMaxDeposit");
				this.ResRichnessDivider = sr.ReadInt32("ResRichnessDivider");
				this.Footwalk = sr.ReadInt32("Footwalk");
				this.RoadNoise = sr.ReadInt32("RoadNoise");
			}
		}
	}
}
