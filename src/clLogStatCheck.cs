/*
 * Holds one stat-check record: a stat type, a check type, several levels, a chance value, a
 * boolean result, and two lists of referenced objects (AbItems and StatImpact). The record can be
 * copied shallowly or deeply, cleared, and persisted in four formats: a positional binary stream,
 * a version-safe binary stream of tagged, skippable field blocks read back through the static
 * ReadField table, a flat item stream (Save/Load), and a tagged text tree (Serialize/Deserialize,
 * with LoadMod/InitMod as overlays). Every format writes a child registered as a static object as
 * an ID only. Other children are written in full once per writer or saver, and later occurrences
 * point back by a hash so shared references are restored as one instance. Each format visits the
 * fields in the same order: ID, AbItems, StatType, StatCheck, StatLevel, StatImpact, MaxStatLevel,
 * StatCheckLevel, Chance, Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
	
namespace LogicEngine {
	public partial class clLogStatCheck: BaseObject, ISerializeBin {
		/// <summary>
		/// Reads the data of one field from the reader and stores it into obj. Each entry in
		/// ReadField has this shape, and each one must consume exactly the bytes that the matching
		/// block in SerializeBinVersionSafe writes.
		/// </summary>
		delegate void DReadclLogStatCheckField( GBufferReader br, clLogStatCheck obj );
	
		/// <summary>
		/// Maps a field key string produced by Utils.GetHash to that field's reader. It is static
		/// and filled once by the static constructor, so all instances share it. Every field is
		/// registered under two keys, one hashed from a number pair and one from the name and type
		/// strings. DeserializeFieldVersionSafe tries the first and falls back to the second, so
		/// either key alone is enough to find the field.
		/// </summary>
		static Dictionary<string, DReadclLogStatCheckField> ReadField = new Dictionary<string, DReadclLogStatCheckField>();
		/// <summary>
		/// Hook invoked by the parameterless constructor with each new instance; null means no
		/// hook. The copy constructor does not invoke it.
		/// </summary>
		public static Action<clLogStatCheck> OnObjectCreated = null;
		/// <summary>
		/// Within this class, this is set only by Deserialize when isStatic is true and the entry
		/// carries StaticObjectID. Static_ObjectID exposes it, and code holding a clLogStatCheck
		/// can use that to write an ID instead of the contents.
		/// </summary>
		public long clLogStatCheck_ObjectID;
		/// <summary>
		/// Prefers StatCheck's text and uses StatType's only when StatCheck is null. The Result
		/// flag is appended, giving text such as "&lt;check&gt;: True".
		/// </summary>
		public override string ToString()  {
			return (StatCheck==null ? StatType.ToString() : StatCheck.ToString()) + ": " + Result.ToString();
		}
		
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// The binary writers in this file test a child's Static_ObjectID: any nonzero value makes
		/// them write only that ID, and readers resolve it through ClassCreator.StaticObjects.
		/// </summary>
		public override long Static_ObjectID { get { return clLogStatCheck_ObjectID; } }
		/// <summary>
		/// Registers one reader for each of the ten fields that SerializeBinVersionSafe writes. The
		/// decoding in each reader mirrors the matching write block, so adding or reordering a
		/// field means changing both places.
		/// </summary>
		static clLogStatCheck() {
			// ID is a fixed-width long with no tag.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => {
				obj.ID = br.ReadInt64();
			};
			// List encoding: the count is -1 for a null list. Each element then starts with a tag:
			// -1 is a null element, and -2 is followed by a long static ID. A tag the reader has
			// already seen is a back-reference. Any other tag is followed by a class name and that
			// object's own version-safe data.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) => { 
				int vtid = 0;
				int vcnt = 0;
				vcnt = br.ReadInt32();
				if (vcnt == -1) obj.AbItems = null;
				else {
					obj.AbItems = new List<clAbilityItem>();
					for (int i=0; i<vcnt; i++) {
						vtid = br.ReadInt32();
						if (vtid == -1) obj.AbItems.Add(null); 
						else if (vtid == -2) {
							// A static ID of zero, or one not registered in
							// ClassCreator.StaticObjects at load time, yields a null element
							// rather than an error.
							long l = br.ReadInt64();
							if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[l]); 
							else obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject( vtid )) obj.AbItems.Add( (clAbilityItem) br.GetReadObject( vtid ) );
						else {
							// The class name written by the child's serializer picks the type to
							// create. If Create fails or the result is not a clAbilityItem, vobj
							// is null and that element's data is not read here.
							clAbilityItem vobj = ClassCreator.Create( br.ReadString() ) as clAbilityItem;
							if (vobj!=null) {
								// The tag is registered before the child reads its own data, so a
								// reference back to this same tag nested inside the child resolves
								// to this instance instead of creating another.
								br.AddToReadObject( vtid, vobj );
								vobj.DeserializeBinVersionSafe( br );
							}
							// The element is appended even when creation failed, so the list keeps
							// its written count.
							obj.AbItems.Add( vobj ); 
						}
					}
				}
			};
			// Same tag scheme as a list element, applied to a single reference: -1 null, -2 plus a
			// static ID, a seen tag as a back-reference, or a class name plus data.
			ReadField[Utils.GetHash("StatType", "clStatType")] = ReadField[Utils.GetHash(8355672406669045066L, 8377300507587016620L)] = (br, obj) => { 
				int vtid = 0;
				vtid = br.ReadInt32();
				if (vtid == -1) obj.StatType = null; 
				else if (vtid == -2) {
					long l = br.ReadInt64();
					if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) obj.StatType = (clStatType)ClassCreator.StaticObjects[l]; 
					else obj.StatType = null;
				}
				else if (br.ContainReadObject( vtid )) obj.StatType = ( clStatType ) br.GetReadObject( vtid );
				else {
					obj.StatType = ClassCreator.Create( br.ReadString() ) as clStatType;
					if (obj.StatType!=null) {
						// Registered before the nested read so a cyclic reference to this tag
						// finds the object.
						br.AddToReadObject( vtid, obj.StatType );
						obj.StatType.DeserializeBinVersionSafe( br );
					}
				}
			};
			// Same single-reference scheme as StatType, cast to clStatCheckType.
			ReadField[Utils.GetHash("StatCheck", "clStatCheckType")] = ReadField[Utils.GetHash(1442644374629778581L, 3169070041551778486L)] = (br, obj) => { 
				int vtid = 0;
				vtid = br.ReadInt32();
				if (vtid == -1) obj.StatCheck = null; 
				else if (vtid == -2) {
					long l = br.ReadInt64();
					if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) obj.StatCheck = (clStatCheckType)ClassCreator.StaticObjects[l]; 
					else obj.StatCheck = null;
				}
				else if (br.ContainReadObject( vtid )) obj.StatCheck = ( clStatCheckType ) br.GetReadObject( vtid );
				else {
					obj.StatCheck = ClassCreator.Create( br.ReadString() ) as clStatCheckType;
					if (obj.StatCheck!=null) {
						br.AddToReadObject( vtid, obj.StatCheck );
						// The nested object is read with its version-safe reader because the
						// writer used SerializeBinVersionSafe for it.
						obj.StatCheck.DeserializeBinVersionSafe( br );
					}
				}
			};
			// Scalar readers like this one read a fixed-width value, matching the bw.Write calls
			// for StatLevel, MaxStatLevel, StatCheckLevel, Chance and Result.
			ReadField[Utils.GetHash("StatLevel", "int")] = ReadField[Utils.GetHash(6626290231413485514L, 1L)] = (br, obj) => {
				obj.StatLevel = br.ReadInt32();
			};
			// Same list scheme as AbItems, with elements cast to clLogObject.
			ReadField[Utils.GetHash("StatImpact", "List<clLogObject>")] = ReadField[Utils.GetHash(6702850421045987285L, 4596933931114407275L)] = (br, obj) => { 
				int vtid = 0;
				int vcnt = 0;
				vcnt = br.ReadInt32();
				if (vcnt == -1) obj.StatImpact = null;
				else {
					obj.StatImpact = new List<clLogObject>();
					for (int i=0; i<vcnt; i++) {
						vtid = br.ReadInt32();
						if (vtid == -1) obj.StatImpact.Add(null); 
						else if (vtid == -2) {
							long l = br.ReadInt64();
							// An unknown or zero static ID keeps a null slot, so indexes still
							// line up with the written positions.
							if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) obj.StatImpact.Add((clLogObject)ClassCreator.StaticObjects[l]); 
							else obj.StatImpact.Add(null);
						}
						else if (br.ContainReadObject( vtid )) obj.StatImpact.Add( (clLogObject) br.GetReadObject( vtid ) );
						else {
							clLogObject vobj = ClassCreator.Create( br.ReadString() ) as clLogObject;
							if (vobj!=null) {
								br.AddToReadObject( vtid, vobj );
								// Registered before reading, for the same reason as in the AbItems
								// reader.
								vobj.DeserializeBinVersionSafe( br );
							}
							obj.StatImpact.Add( vobj ); 
						}
					}
				}
			};
			// Plain int; no range is enforced on load.
			ReadField[Utils.GetHash("MaxStatLevel", "int")] = ReadField[Utils.GetHash(2014687639806421242L, 1L)] = (br, obj) => {
				obj.MaxStatLevel = br.ReadInt32();
			};
			ReadField[Utils.GetHash("StatCheckLevel", "int")] = ReadField[Utils.GetHash(8355672516022939924L, 1L)] = (br, obj) => {
				obj.StatCheckLevel = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(4032216924599005790L, 1L)] = (br, obj) => {
				obj.Chance = br.ReadInt32();
			};
			// Result is the only boolean field, read with ReadBool to match the writer's bool
			// overload.
			ReadField[Utils.GetHash("Result", "bool")] = ReadField[Utils.GetHash(2014604307525710760L, 3L)] = (br, obj) => {
				obj.Result = br.ReadBool();
			};
		}
	
	
		/// <summary>
		/// Starts null. Deserialize also resets it to null, and Clear clears the referenced object
		/// in place rather than dropping it.
		/// </summary>
		public clStatType StatType = null;
		/// <summary>
		/// Starts null. It takes precedence over StatType in ToString.
		/// </summary>
		public clStatCheckType StatCheck = null;
		public int StatLevel = 0;
		/// <summary>
		/// Unlike the single references, this starts as an empty list, so a fresh instance
		/// serializes a count of 0 rather than -1.
		/// </summary>
		public List<clLogObject> StatImpact = new List<clLogObject>();
		public int MaxStatLevel = 0;
		public int StatCheckLevel = 0;
		/// <summary>
		/// Stored and persisted as a plain int; nothing in this class reads or limits its value.
		/// </summary>
		public int Chance = 0;
		/// <summary>
		/// The only bool field; Save and CalcMaxSize treat false as the default and skip it.
		/// </summary>
		public bool Result = false;
	
	
	
		/// <summary>
		/// Runs the creation hook before any fields are loaded. The DeserializeObject helpers build
		/// through this constructor, so the hook always sees an unfilled object.
		/// </summary>
		public clLogStatCheck() {
			if (OnObjectCreated != null)
				OnObjectCreated( this );
		}
		/// <summary>
		/// Forwards to the base with goInDeep fixed to false, whatever the caller passed.
		/// </summary>
		public override void GetFieldList( List<object> list, bool goInDeep = false )
		{
			base.GetFieldList(list, false);
		}
		/// <summary>
		/// Forwards goInDeep unchanged, unlike GetFieldList.
		/// </summary>
		public override void GetAbilityFieldList( List<object> list, bool goInDeep = false )
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		 ~clLogStatCheck() {
		}
	
		/// <summary>
		/// Shallow copy: the lists and referenced objects become shared with obj, so changing a
		/// list through either object shows in both. ID is copied too, so both objects carry the
		/// same ID. A null argument leaves this object unchanged. clLogStatCheck_ObjectID is not
		/// copied.
		/// </summary>
		public void CopyFrom(clLogStatCheck obj)
		{
			if (obj==null) return;
			ID = obj.ID;
			AbItems = obj.AbItems;
			StatType = obj.StatType;
			StatCheck = obj.StatCheck;
			StatLevel = obj.StatLevel;
			StatImpact = obj.StatImpact;
			MaxStatLevel = obj.MaxStatLevel;
			StatCheckLevel = obj.StatCheckLevel;
			Chance = obj.Chance;
			Result = obj.Result;
		}

		/// <summary>
		/// Deep copy with a fresh ID from Uin.NewUIN. Children registered in
		/// ClassCreator.StaticObjects are shared, and other children are cloned through their own
		/// copy constructors. Null lists and null elements are kept as null. With a null argument
		/// the constructor returns at once, leaving the field initializers and not assigning ID.
		/// </summary>
		public clLogStatCheck(clLogStatCheck obj) {
			if (obj==null) return;
			ID = Uin.NewUIN;
			if (obj.AbItems!=null) {
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++) {
					if (obj.AbItems[i] != null) {
						// The lookup uses the child's Static_ObjectID. Any child not registered
						// under that ID is treated as owned and cloned, so edits to the copy do
						// not reach the source.
						if (ClassCreator.StaticObjects.ContainsKey( obj.AbItems[i].Static_ObjectID ))  {
							AbItems.Add( obj.AbItems[i] );
						} else {
							AbItems.Add( new clAbilityItem( obj.AbItems[i] ) );
						}
					} else AbItems.Add( null );
				}
			} else AbItems = null;
			
			// A single reference follows the same rule as list elements: it is shared if
			// registered, cloned otherwise, and null stays null.
			if (obj.StatType!=null) {
				if (ClassCreator.StaticObjects.ContainsKey( obj.StatType.Static_ObjectID ))  {
					StatType = obj.StatType;
				} else {
					StatType = new clStatType( obj.StatType );
				}
			} else StatType = null;
			
			if (obj.StatCheck!=null) {
				if (ClassCreator.StaticObjects.ContainsKey( obj.StatCheck.Static_ObjectID ))  {
					StatCheck = obj.StatCheck;
				} else {
					StatCheck = new clStatCheckType( obj.StatCheck );
				}
			} else StatCheck = null;
			// Value fields copy directly; the list below is rebuilt element by element, not
			// shared.
			StatLevel = obj.StatLevel;
			if (obj.StatImpact!=null) {
				StatImpact = new List<clLogObject>();
				for (int i = 0; i < obj.StatImpact.Count; i++) {
					if (obj.StatImpact[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey( obj.StatImpact[i].Static_ObjectID ))  {
							StatImpact.Add( obj.StatImpact[i] );
						} else {
							StatImpact.Add( new clLogObject( obj.StatImpact[i] ) );
						}
					} else StatImpact.Add( null );
				}
			} else StatImpact = null;
			MaxStatLevel = obj.MaxStatLevel;
			StatCheckLevel = obj.StatCheckLevel;
			Chance = obj.Chance;
			Result = obj.Result;
		}
	
		/// <summary>
		/// StatType and StatCheck are cleared in place, not set to null. If they are shared (static
		/// objects, or references handed out by CopyFrom), every other holder sees them emptied.
		/// StatImpact is emptied, but its elements are not cleared themselves. AbItems and ID are
		/// not touched in this method before base.Clear runs.
		/// </summary>
		public override void Clear()  {
			if (StatType!=null) StatType.Clear();
			if (StatCheck!=null) StatCheck.Clear();
			StatLevel = 0;
			if (StatImpact!=null) {
				StatImpact.Clear();
			}
			MaxStatLevel = 0;
			StatCheckLevel = 0;
			Chance = 0;
			Result = false;
			base.Clear();
		}
	
		/// <summary>
		/// Deep copy with a new ID; see the copy constructor for which children are shared.
		/// </summary>
		public clLogStatCheck Clone()  { return new clLogStatCheck( this ); }
	
	#region Serialize BIN
		/// <summary>
		/// Writes the positional form to the file; the zip variant compresses the same bytes first.
		/// </summary>
		public override void SerializeToBinFile( string fileName ) { File.WriteAllBytes( fileName, SerializeBin() ); }
		public override void SerializeToBinFileZip( string fileName ) { File.WriteAllBytes( fileName, Utils.CompressData( SerializeBin() ) ); }
		/// <summary>
		/// The returned bytes start with the class name. DeserializeBin(byte[]) reads and discards
		/// that name before reading the fields.
		/// </summary>
		public override byte[] SerializeBin() { using( GBufferWriter bw = new GBufferWriter() ) { SerializeBin( bw ); return bw.ToArray(); } }
		public override byte[] SerializeBinZip() { using( GBufferWriter bw = new GBufferWriter() ) { SerializeBin( bw ); return Utils.CompressData( bw.ToArray() ); } }
	
		/// <summary>
		/// Positional format: there are no field keys or sizes, so DeserializeBin must read exactly
		/// these values in this order, and any field change breaks older data. Child references use
		/// the same tags as the version-safe format, but the children themselves are written
		/// positionally.
		/// </summary>
		public override void SerializeBin( GBufferWriter bw ) { 
			// A parent's reader consumes this name through ClassCreator.Create(br.ReadString()) to
			// pick the type, and a root reader skips it.
			bw.Write( "clLogStatCheck" );
			bw.Write( ID );
			// -1 marks a null list, distinct from a count of 0 for an empty one.
			if (AbItems == null) bw.Write( (int)-1 );
			else {
				bw.Write( (int) AbItems.Count );
				for( int i = 0; i < AbItems.Count; i++ ) {
					if (AbItems[i] == null) bw.Write( (int)-1 );
					else if (AbItems[i].Static_ObjectID != 0)  {
						bw.Write( (int)-2 );
						bw.Write(AbItems[i].Static_ObjectID);
					} else {
						// HashID serves as the identity tag. Only its first occurrence in this
						// writer is followed by the object's data; later ones write the tag alone,
						// and the reader maps them to the same instance.
						int vtid = AbItems[i].HashID;
						bw.Write( vtid );
						if (!bw.ContainSavedObject( vtid )) {
							// The tag is marked as saved before the child is written, so a cycle
							// back to this child writes only the tag and recursion stops.
							bw.AddToSaveObject(vtid);
							AbItems[ i ].SerializeBin( bw );
						}
					}
				}
			}
			// Same tag scheme for a single reference: -1, -2 plus ID, or a tag followed by data on
			// first use.
			if (StatType == null) bw.Write( (int)-1 );
			else if (StatType.Static_ObjectID != 0)  {
				bw.Write( (int)-2 );
				bw.Write(StatType.Static_ObjectID);
			} else {
				int vtid = StatType.HashID;
				bw.Write( vtid );
				if (!bw.ContainSavedObject( vtid )) {
					bw.AddToSaveObject(vtid);
					StatType.SerializeBin( bw );
				}
			}
			if (StatCheck == null) bw.Write( (int)-1 );
			else if (StatCheck.Static_ObjectID != 0)  {
				bw.Write( (int)-2 );
				bw.Write(StatCheck.Static_ObjectID);
			} else {
				int vtid = StatCheck.HashID;
				bw.Write( vtid );
				if (!bw.ContainSavedObject( vtid )) {
					bw.AddToSaveObject(vtid);
					StatCheck.SerializeBin( bw );
				}
			}
			// Scalars are written raw, with no marker for default values.
			bw.Write(StatLevel);
			if (StatImpact == null) bw.Write( (int)-1 );
			else {
				bw.Write( (int) StatImpact.Count );
				for( int i = 0; i < StatImpact.Count; i++ ) {
					if (StatImpact[i] == null) bw.Write( (int)-1 );
					else if (StatImpact[i].Static_ObjectID != 0)  {
						bw.Write( (int)-2 );
						bw.Write(StatImpact[i].Static_ObjectID);
					} else {
						int vtid = StatImpact[i].HashID;
						bw.Write( vtid );
						if (!bw.ContainSavedObject( vtid )) {
							bw.AddToSaveObject(vtid);
							StatImpact[ i ].SerializeBin( bw );
						}
					}
				}
			}
			// These last four values end the record, and DeserializeBin reads them in this same
			// order.
			bw.Write(MaxStatLevel);
			bw.Write(StatCheckLevel);
			bw.Write(Chance);
			bw.Write(Result);
		}
	
	
		/// <summary>
		/// File, byte-array and zip wrappers around the version-safe writer; all of them start the
		/// output with the class name.
		/// </summary>
		public override void SerializeToBinFileVersionSafe( string fileName ) { File.WriteAllBytes( fileName, SerializeBinVersionSafe() ); }
		public override void SerializeToBinFileVersionSafeZip( string fileName ) { File.WriteAllBytes( fileName, Utils.CompressData( SerializeBinVersionSafe() ) ); }
		public override byte[] SerializeBinVersionSafe() { using( GBufferWriter bw = new GBufferWriter() ) { SerializeBinVersionSafe( bw ); return bw.ToArray(); } }
		public override byte[] SerializeBinVersionSafeZip() { using( GBufferWriter bw = new GBufferWriter() ) { SerializeBinVersionSafe( bw ); return Utils.CompressData( bw.ToArray() ); } }
	
		/// <summary>
		/// Version-safe format: class name, the field count, then one block per field holding a
		/// hash key string, a name key string, an int slot, and the data. Once the data is written,
		/// the slot is back-filled with the absolute end position of the block, not its length. A
		/// reader that does not know the field can jump there. For example, if the slot sits at
		/// offset 40 and the data ends at 57, the value 57 is written at 40.
		/// </summary>
		public override void SerializeBinVersionSafe( GBufferWriter bw ) { 
			int vpos = 0; int vsize = 0;
			bw.Write( "clLogStatCheck" );
			// The count must equal the number of blocks written below (ten), because
			// DeserializeBinVersionSafe calls DeserializeFieldVersionSafe exactly that many times.
			bw.Write( 10 );
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 3567536618255688389L, 8L ) ); //[field ID]
			bw.Write( Utils.GetHash( "ID", "long" ) ); //[field name]
			// Reserves the int slot; vpos remembers where it is so it can be patched once the data
			// length is known.
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			bw.Write(ID);
			// Seeks back to the slot, writes the current end offset, then returns to the end so
			// the next block follows this one.
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 1682656075673432178L, 4276729068579514985L ) ); //[field ID]
			bw.Write( Utils.GetHash( "AbItems", "List<clAbilityItem>" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			if (AbItems == null) bw.Write( (int)-1 );
			else {
				bw.Write( (int) AbItems.Count );
				for( int i = 0; i < AbItems.Count; i++ ) {
					if (AbItems[i] == null) bw.Write( (int)-1 );
					else if (AbItems[i].Static_ObjectID != 0)  {
						bw.Write( (int)-2 );
						bw.Write(AbItems[i].Static_ObjectID);
					} else {
						int vtid = AbItems[i].HashID;
						bw.Write( vtid );
						if (!bw.ContainSavedObject( vtid )) {
							bw.AddToSaveObject(vtid);
							// Children are written in their own version-safe form, because the
							// reader calls DeserializeBinVersionSafe on them.
							AbItems[ i ].SerializeBinVersionSafe( bw );
						}
					}
				}
			}
			// The block end is stored after all elements, including any nested objects written
			// inline, so skipping this field skips them too.
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 8355672406669045066L, 8377300507587016620L ) ); //[field ID]
			bw.Write( Utils.GetHash( "StatType", "clStatType" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			if (StatType == null) bw.Write( (int)-1 );
			else if (StatType.Static_ObjectID != 0)  {
				bw.Write( (int)-2 );
				bw.Write(StatType.Static_ObjectID);
			} else {
				int vtid = StatType.HashID;
				bw.Write( vtid );
				if (!bw.ContainSavedObject( vtid )) {
					bw.AddToSaveObject(vtid);
					// A nested object's fields sit inside this block, so its end position also
					// covers the nested data.
					StatType.SerializeBinVersionSafe( bw );
				}
			}
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 1442644374629778581L, 3169070041551778486L ) ); //[field ID]
			bw.Write( Utils.GetHash( "StatCheck", "clStatCheckType" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			if (StatCheck == null) bw.Write( (int)-1 );
			else if (StatCheck.Static_ObjectID != 0)  {
				bw.Write( (int)-2 );
				bw.Write(StatCheck.Static_ObjectID);
			} else {
				int vtid = StatCheck.HashID;
				bw.Write( vtid );
				if (!bw.ContainSavedObject( vtid )) {
					bw.AddToSaveObject(vtid);
					StatCheck.SerializeBinVersionSafe( bw );
				}
			}
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 6626290231413485514L, 1L ) ); //[field ID]
			bw.Write( Utils.GetHash( "StatLevel", "int" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			// A four-byte int; the reader for this key must read exactly that.
			bw.Write(StatLevel);
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 6702850421045987285L, 4596933931114407275L ) ); //[field ID]
			bw.Write( Utils.GetHash( "StatImpact", "List<clLogObject>" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			// Same list encoding as AbItems, with elements written through
			// SerializeBinVersionSafe.
			if (StatImpact == null) bw.Write( (int)-1 );
			else {
				bw.Write( (int) StatImpact.Count );
				for( int i = 0; i < StatImpact.Count; i++ ) {
					if (StatImpact[i] == null) bw.Write( (int)-1 );
					else if (StatImpact[i].Static_ObjectID != 0)  {
						bw.Write( (int)-2 );
						bw.Write(StatImpact[i].Static_ObjectID);
					} else {
						int vtid = StatImpact[i].HashID;
						bw.Write( vtid );
						if (!bw.ContainSavedObject( vtid )) {
							bw.AddToSaveObject(vtid);
							StatImpact[ i ].SerializeBinVersionSafe( bw );
						}
					}
				}
			}
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 2014687639806421242L, 1L ) ); //[field ID]
			bw.Write( Utils.GetHash( "MaxStatLevel", "int" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			bw.Write(MaxStatLevel);
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 8355672516022939924L, 1L ) ); //[field ID]
			bw.Write( Utils.GetHash( "StatCheckLevel", "int" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			bw.Write(StatCheckLevel);
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 4032216924599005790L, 1L ) ); //[field ID]
			bw.Write( Utils.GetHash( "Chance", "int" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			bw.Write(Chance);
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
	// [field ID][field name][field size][field data]
			bw.Write( Utils.GetHash( 2014604307525710760L, 3L ) ); //[field ID]
			bw.Write( Utils.GetHash( "Result", "bool" ) ); //[field name]
			vpos = bw.Position; bw.Write( vpos ); //[field size][field data]
			// Last block. There is no terminator, so the reader relies on the count written at the
			// start.
			bw.Write(Result);
			vsize = bw.Position; bw.Position = vpos; bw.Write( vsize ); bw.Position = vsize; //store [field size]
		}
	
	
		/// <summary>
		/// A missing file is silently ignored and the object keeps its current values.
		/// </summary>
		public override void DeserializeFromBinFile( string fileName ) { if( File.Exists( fileName ) ) { DeserializeBin( File.ReadAllBytes( fileName ) ); } }
		public override void DeserializeFromBinFileZip( string fileName ) { if( File.Exists( fileName ) ) { DeserializeBin( Utils.DecompressData( File.ReadAllBytes( fileName ) ) ); } }
		/// <summary>
		/// Skips the leading class name without checking it, then reads the fields positionally.
		/// </summary>
		public override void DeserializeBin( byte[] data ) { using( GBufferReader br = new GBufferReader( data, 0 ) ) { br.ReadString(); DeserializeBin( br ); } }
		public override void DeserializeBinZip( byte[] data ) { byte[] bData = Utils.DecompressData( data ); using( GBufferReader br = new GBufferReader( bData, 0 ) ) { br.ReadString(); DeserializeBin( br ); } }
		/// <summary>
		/// Reads in exactly SerializeBin's order. The class name must already have been consumed,
		/// either by the byte-array overload or by a parent's ClassCreator.Create call.
		/// </summary>
		public override void DeserializeBin( GBufferReader br ) {
			int vtid = 0; int vcnt = 0;
			ID = br.ReadInt64();
			vcnt = br.ReadInt32();
			// -1 restores a null list; any other count rebuilds a new list and replaces the old
			// one.
			if( vcnt == -1 ) AbItems = null; 
			else { 
				AbItems = new List<clAbilityItem>(); 
				for( int i=0; i < vcnt; i++ ) { 
					vtid = br.ReadInt32(); 
					if( vtid == -1 ) AbItems.Add( null ); 
					else if (vtid == -2) {
						long l = br.ReadInt64();
						// An unregistered static ID gives a null element rather than an exception.
						if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[l]); 
						else AbItems.Add(null);
					}
					else if( br.ContainReadObject( vtid ) ) AbItems.Add( (clAbilityItem) br.GetReadObject( vtid ) ); 
					else { 
						clAbilityItem vobj = ClassCreator.Create( br.ReadString() ) as clAbilityItem; 
						// Registered before DeserializeBin so nested back-references to this tag
						// resolve; the element is appended even if creation failed.
						if ( vobj != null ) { br.AddToReadObject( vtid, vobj ); vobj.DeserializeBin( br ); } AbItems.Add( vobj ); 
					} 
				} 
			}
			// Same single-reference decoding as the list elements.
			vtid = br.ReadInt32();
			if (vtid == -1) StatType = null; 
			else if (vtid == -2) {
				long l = br.ReadInt64();
				if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) StatType = (clStatType)ClassCreator.StaticObjects[l]; 
				else StatType = null;
			}
			else if (br.ContainReadObject( vtid )) StatType = ( clStatType ) br.GetReadObject( vtid );
			else {
				StatType = ClassCreator.Create( br.ReadString() ) as clStatType;
				if (StatType != null) {
					br.AddToReadObject( vtid, StatType );
					StatType.DeserializeBin( br );
				}
			}
			vtid = br.ReadInt32();
			if (vtid == -1) StatCheck = null; 
			else if (vtid == -2) {
				long l = br.ReadInt64();
				if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) StatCheck = (clStatCheckType)ClassCreator.StaticObjects[l]; 
				else StatCheck = null;
			}
			else if (br.ContainReadObject( vtid )) StatCheck = ( clStatCheckType ) br.GetReadObject( vtid );
			else {
				StatCheck = ClassCreator.Create( br.ReadString() ) as clStatCheckType;
				if (StatCheck != null) {
					br.AddToReadObject( vtid, StatCheck );
					StatCheck.DeserializeBin( br );
				}
			}
			// StatLevel comes between StatCheck and StatImpact because SerializeBin writes it
			// there.
			StatLevel = br.ReadInt32();
			vcnt = br.ReadInt32();
			if( vcnt == -1 ) StatImpact = null; 
			else { 
				StatImpact = new List<clLogObject>(); 
				for( int i=0; i < vcnt; i++ ) { 
					vtid = br.ReadInt32(); 
					if( vtid == -1 ) StatImpact.Add( null ); 
					else if (vtid == -2) {
						long l = br.ReadInt64();
						if (l != 0 && ClassCreator.StaticObjects.ContainsKey(l)) StatImpact.Add((clLogObject)ClassCreator.StaticObjects[l]); 
						else StatImpact.Add(null);
					}
					else if( br.ContainReadObject( vtid ) ) StatImpact.Add( (clLogObject) br.GetReadObject( vtid ) ); 
					else { 
						clLogObject vobj = ClassCreator.Create( br.ReadString() ) as clLogObject; 
						if ( vobj != null ) { br.AddToReadObject( vtid, vobj ); vobj.DeserializeBin( br ); } StatImpact.Add( vobj ); 
					} 
				} 
			}
			// Trailing scalars read in write order.
			MaxStatLevel = br.ReadInt32();
			StatCheckLevel = br.ReadInt32();
			Chance = br.ReadInt32();
			Result = br.ReadBool();
		}
		/// <summary>
		/// Skips the class name, then builds a new instance (which fires OnObjectCreated) and fills
		/// it positionally.
		/// </summary>
		public static clLogStatCheck DeserializeObject( byte[] data ) { using( GBufferReader br = new GBufferReader( data, 0 ) ) { br.ReadString(); return DeserializeObject( br ); } }
		public static clLogStatCheck DeserializeObject( GBufferReader br ) { clLogStatCheck vobj = new clLogStatCheck(); vobj.DeserializeBin( br ); return vobj; }
	
		/// <summary>
		/// Reads the field count, then that many field blocks. Any exception stops the loop, is
		/// logged through Error.AddError, and makes the result false. Fields read before the
		/// failure keep their new values and the rest keep their old ones. The class name must
		/// already be consumed.
		/// </summary>
		public override bool DeserializeBinVersionSafe( GBufferReader br ) { 
			bool vres = true;
			try {
				int vcnt = br.ReadInt32();
				for( int i = 0; i < vcnt; i++ ) { 
					DeserializeFieldVersionSafe( br ); 
				} 
			} catch (Exception e) {
				vres = false;
				Error.AddError(e.Message, "");
			}
			return vres;
		}
		/// <summary>
		/// Reads the two key strings and the block end position. The reader is looked up first by
		/// the hash key, then by the name key. When neither is known, the position jumps to the
		/// block end so the next block can still be read. When a reader is found, the end position
		/// is not used, so that reader must consume the block exactly.
		/// </summary>
		private void DeserializeFieldVersionSafe( GBufferReader br ) {
			string hashID = br.ReadString(); //HashID
			string hashName = br.ReadString(); //HashName
			int bgn_pos = br.ReadInt32();
			if( ReadField.ContainsKey( hashID ) ) ReadField[hashID]( br, this );
			else {
				// Logged even when the fallback lookup by name then succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID clLogStatCheck."+hashName+" not found. Try load by hashName...", "");
				if( ReadField.ContainsKey( hashName ) ) ReadField[hashName]( br, this );
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName clLogStatCheck."+hashName+" not found. Goto next field.", "");
					// Skips the unknown field's data without interpreting it.
					br.Position = bgn_pos;
				}
			}
		}
	
		/// <summary>
		/// Decompresses, then goes through the byte-array overload, which skips the class name.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip( string fileName ) { if( File.Exists( fileName ) ) { DeserializeBinVersionSafe( Utils.DecompressData( File.ReadAllBytes( fileName ) ) ); } }
		public override void DeserializeFromBinFileVersionSafe( string fileName ) { if( File.Exists( fileName ) ) { DeserializeBinVersionSafe( File.ReadAllBytes( fileName ) ); } }
		public override void DeserializeBinVersionSafe( byte[] data ) { using( GBufferReader br = new GBufferReader( data, 0 ) ) { br.ReadString(); DeserializeBinVersionSafe( br ); } }
		public override void DeserializeBinVersionSafeZip( byte[] data ) { 
			byte[] bData = Utils.DecompressData( data ); using( GBufferReader br = new GBufferReader( bData, 0 ) ) { br.ReadString(); DeserializeBinVersionSafe( br ); } 
		}
		/// <summary>
		/// Skips the class name, builds a new instance (firing the hook), and fills it with the
		/// version-safe reader; a failed read still returns the partly filled object.
		/// </summary>
		public static clLogStatCheck DeserializeObjectVersionSafe( byte[] data ) { using( GBufferReader br = new GBufferReader( data, 0 ) ) { br.ReadString(); return DeserializeObjectVersionSafe( br ); } }
		public static clLogStatCheck DeserializeObjectVersionSafe( GBufferReader br ) { clLogStatCheck vobj = new clLogStatCheck(); vobj.DeserializeBinVersionSafe( br ); return vobj; }
	#endregion
	
	
		/// <summary>
		/// Counts ahead the items Save will write, so a progress display has a maximum. Each
		/// MaxValue++ or IncMax(1) matches one item. For example, with ID nonzero, AbItems null,
		/// StatImpact empty, Result true and everything else at default, the count is 1 (open) + 1
		/// (ID) + 3 (StatImpact open, Count, close) + 1 (Result) + 1 (close) = 7, the same seven
		/// items Save writes.
		/// </summary>
		public override void CalcMaxSize( ProgressCalc pc ) {
			//prefix
			pc.MaxValue++;
			//ID
			if( ID != 0 ) pc.IncMax( 1 );
			//AbItems
			if (AbItems != null) {
				// One for the list's opening item and one for its Count item.
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i = 0; i < AbItems.Count; i++ ) {
					if (AbItems[i] != null) {
						// The same test Save uses: a child with a nonzero type-specific object ID
						// is written as a single StaticID item.
						if (AbItems[i].clAbilityItem_ObjectID != 0) 
						{
							pc.IncMax( 1 );
						} else {
							// A nested object is counted in full only the first time its hash code
							// is seen in pc.ObjSet; repeats count one reference item, as Save
							// writes them.
							if( !pc.ObjSet.Contains( AbItems[i].GetHashCode() ) ) { 
								pc.ObjSet.Add( AbItems[i].GetHashCode() );
								AbItems[i].CalcMaxSize( pc );
							} else pc.IncMax( 1 );
						}
					} else pc.IncMax( 1 );
				}
				// The list's closing item.
				pc.IncMax(1);
			}
			//StatType
			if (StatType != null) {
				if (StatType.clStatType_ObjectID != 0) 
				{
					pc.IncMax( 1 );
				} else {
					if( !pc.ObjSet.Contains( StatType.GetHashCode() ) ) { 
						pc.ObjSet.Add( StatType.GetHashCode() );
						StatType.CalcMaxSize( pc );
					} else pc.IncMax( 1 );
				}
			}
			//StatCheck
			if (StatCheck != null) {
				if (StatCheck.clStatCheckType_ObjectID != 0) 
				{
					pc.IncMax( 1 );
				} else {
					if( !pc.ObjSet.Contains( StatCheck.GetHashCode() ) ) { 
						pc.ObjSet.Add( StatCheck.GetHashCode() );
						StatCheck.CalcMaxSize( pc );
					} else pc.IncMax( 1 );
				}
			}
			//StatLevel
			if( StatLevel != 0 ) pc.IncMax( 1 );
			//StatImpact
			if (StatImpact != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i = 0; i < StatImpact.Count; i++ ) {
					if (StatImpact[i] != null) {
						if (StatImpact[i].clLogObject_ObjectID != 0) 
						{
							pc.IncMax( 1 );
						} else {
							if( !pc.ObjSet.Contains( StatImpact[i].GetHashCode() ) ) { 
								pc.ObjSet.Add( StatImpact[i].GetHashCode() );
								StatImpact[i].CalcMaxSize( pc );
							} else pc.IncMax( 1 );
						}
					} else pc.IncMax( 1 );
				}
				pc.IncMax(1);
			}
			//MaxStatLevel
			if( MaxStatLevel != 0 ) pc.IncMax( 1 );
			//StatCheckLevel
			if( StatCheckLevel != 0 ) pc.IncMax( 1 );
			//Chance
			if( Chance != 0 ) pc.IncMax( 1 );
			//Result
			if( Result ) pc.IncMax( 1 );
			//postfix
			pc.MaxValue++;
		}
	
		/// <summary>
		/// If a progress tracker is given, its maximum is computed first. Items are then built in
		/// memory and written to the file in one call. The root is tagged with the fixed class ID
		/// string and this object's hash code.
		/// </summary>
		public override void Save( string fileName, ProgressCalc prg = null ) {
			if( prg != null )
				CalcMaxSize( prg );
	
			byte[] bData = null;
			using( FileStringSaver fs = new FileStringSaver(prg) ) {
				// The class ID is passed as objID, so the opening item carries it as FieldID;
				// Load's switch has no case for it and passes over it.
				Save( fs, "clLogStatCheck", "5FF54FBB7E0AAAE6", "" + (uint)GetHashCode(), "" );
				bData = fs.ToArray();
			}
			File.WriteAllBytes( fileName, bData );
		}
	
		/// <summary>
		/// Same as Save, but the FileStringSaver built with the file name writes to the file itself
		/// and is disposed at the end of the using block.
		/// </summary>
		public override void SaveStr( string fileName, ProgressCalc prg = null ) {
			if( prg != null )
				CalcMaxSize( prg );
	
			using( FileStringSaver fs = new FileStringSaver( fileName, prg ) ) {
				Save( fs, "clLogStatCheck", "5FF54FBB7E0AAAE6", "" + (uint)GetHashCode(), "" );
			}
		}
	
		/// <summary>
		/// Flat item stream: an opening 'O' item, one item per non-default field, then an 'E' item
		/// carrying objID. Zero ints, false, and null references are omitted, and Load leaves
		/// omitted fields unchanged. Loading into a fresh object therefore gives defaults, while
		/// loading into a used object keeps its old values for those fields.
		/// </summary>
		public override void Save( FileStringSaver fs, string objName, string objID, string objHash, string key = "" ) { 
			// With an objID, the opening item also carries FieldType, ClassID and FieldID, which a
			// parent's Load checks to route it to the right field. List elements are saved with an
			// empty objID and get the short form.
			if( objID != "" ) fs.Write( new FSItem( 'O' ) { Name = objName, FieldType = "Class", ClassID = "5FF54FBB7E0AAAE6", FieldID = objID, KeyValue = key, Hash = objHash } );
			else fs.Write( new FSItem( 'O' ) { Name = objName, KeyValue = key, Hash = objHash } );
			//ID 
			if( ID != 0 ) fs.Write( new FSItem( 'P' ) { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() } );
			//AbItems
			if (AbItems!=null) {
				// A list is written as an 'O' item with list markers, a Count item, one item per
				// element, and an 'E' item carrying the same FieldID; Load relies on that closing
				// item to resync.
				fs.Write(new FSItem( 'O' ) { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List",
						FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = "" + (uint)AbItems.GetHashCode() } );
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int",
						Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++) {
					if (AbItems[i] != null) {
						if( AbItems[i].clAbilityItem_ObjectID != 0 ) 
						{
							// Static elements become a 'P' item holding only StaticID.
							fs.Write(new FSItem( 'P' ) { Name = "AbItems[" + i + "]", StaticID = "" + AbItems[i].clAbilityItem_ObjectID });
						} else {
							// Hash codes mark which objects are already written; an object is
							// saved in full once and later written as a 'P' item holding only its
							// hash.
							if( !fs.ObjSet.Contains( AbItems[i].GetHashCode() ) ) { 
								fs.ObjSet.Add( AbItems[i].GetHashCode() );
								AbItems[i].Save( fs, "AbItems[" + i + "]", "", "" + (uint)AbItems[i].GetHashCode(), "" );
							} else fs.Write(new FSItem( 'P' ) { Name = "AbItems[" + i + "]", Hash = "" + (uint)AbItems[i].GetHashCode() });
						}
					} else fs.Write(new FSItem( 'P' ) { Name = "AbItems[" + i + "]", Value = "" + "null" });
				}
				fs.Write( new FSItem( 'E' ) { Name = "AbItems", FieldID = "1759FEC925AAF072" } );
			}
			//StatType
			if (StatType != null) {
				if( StatType.clStatType_ObjectID != 0 ) 
				{
					// A static reference is written as a 'P' item; a full object is written as
					// nested 'O' ... 'E' items, and the Mode of the first item tells Load which
					// one follows.
					fs.Write( new FSItem( 'P' ) { Name = "StatType", ClassID = "7442266D436C77AC", FieldType = "Class", FieldID = "73F54FC89B0AAD4A", StaticID = "" + StatType.clStatType_ObjectID } );
				} else {
					if( !fs.ObjSet.Contains( StatType.GetHashCode() ) ) { 
						fs.ObjSet.Add( StatType.GetHashCode() );
						StatType.Save( fs, "StatType", "73F54FC89B0AAD4A", "" + (uint)StatType.GetHashCode(), "" );
					} else fs.Write( new FSItem( 'P' ) { Name = "StatType", Hash = "" + (uint)StatType.GetHashCode(), ClassID = "7442266D436C77AC", FieldType = "Class", FieldID = "73F54FC89B0AAD4A" } );
				}
			}
			//StatCheck
			if (StatCheck != null) {
				if( StatCheck.clStatCheckType_ObjectID != 0 ) 
				{
					fs.Write( new FSItem( 'P' ) { Name = "StatCheck", ClassID = "2BFACC698F06B2B6", FieldType = "Class", FieldID = "14054D6A4F060495", StaticID = "" + StatCheck.clStatCheckType_ObjectID } );
				} else {
					if( !fs.ObjSet.Contains( StatCheck.GetHashCode() ) ) { 
						fs.ObjSet.Add( StatCheck.GetHashCode() );
						StatCheck.Save( fs, "StatCheck", "14054D6A4F060495", "" + (uint)StatCheck.GetHashCode(), "" );
					} else fs.Write( new FSItem( 'P' ) { Name = "StatCheck", Hash = "" + (uint)StatCheck.GetHashCode(), ClassID = "2BFACC698F06B2B6", FieldType = "Class", FieldID = "14054D6A4F060495" } );
				}
			}
			//StatLevel
			if( StatLevel != 0 ) fs.Write( new FSItem( 'P' ) { Name = "StatLevel", FieldType = "Int", FieldID = "5BF54FDB9E0AAFCA", Value = StatLevel.ToString() } );
			//StatImpact
			if (StatImpact!=null) {
				fs.Write(new FSItem( 'O' ) { Name = "StatImpact", FieldID = "5D054EF1D90607D5", ListType = "List",
						FieldType = "Class", ClassID = "3FCB970E0403A56B", Hash = "" + (uint)StatImpact.GetHashCode() } );
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int",
						Value = StatImpact.Count.ToString() });
				for (int i = 0; i < StatImpact.Count; i++) {
					if (StatImpact[i] != null) {
						if( StatImpact[i].clLogObject_ObjectID != 0 ) 
						{
							fs.Write(new FSItem( 'P' ) { Name = "StatImpact[" + i + "]", StaticID = "" + StatImpact[i].clLogObject_ObjectID });
						} else {
							if( !fs.ObjSet.Contains( StatImpact[i].GetHashCode() ) ) { 
								fs.ObjSet.Add( StatImpact[i].GetHashCode() );
								StatImpact[i].Save( fs, "StatImpact[" + i + "]", "", "" + (uint)StatImpact[i].GetHashCode(), "" );
							} else fs.Write(new FSItem( 'P' ) { Name = "StatImpact[" + i + "]", Hash = "" + (uint)StatImpact[i].GetHashCode() });
						}
					} else fs.Write(new FSItem( 'P' ) { Name = "StatImpact[" + i + "]", Value = "" + "null" });
				}
				fs.Write( new FSItem( 'E' ) { Name = "StatImpact", FieldID = "5D054EF1D90607D5" } );
			}
			//MaxStatLevel
			if( MaxStatLevel != 0 ) fs.Write( new FSItem( 'P' ) { Name = "MaxStatLevel", FieldType = "Int", FieldID = "1BF59BBBF00828FA", Value = MaxStatLevel.ToString() } );
			//StatCheckLevel
			if( StatCheckLevel != 0 ) fs.Write( new FSItem( 'P' ) { Name = "StatCheckLevel", FieldType = "Int", FieldID = "73F54FE2110AB114", Value = StatCheckLevel.ToString() } );
			//Chance
			if( Chance != 0 ) fs.Write( new FSItem( 'P' ) { Name = "Chance", FieldType = "Int", FieldID = "37F54FEDE80AB25E", Value = Chance.ToString() } );
			//Result
			if( Result ) fs.Write( new FSItem( 'P' ) { Name = "Result", FieldType = "Bool", FieldID = "1BF54FF1A10AB3A8", Value = Result.ToString() } );
			// The closing item; a parent's Load returns to its own loop only after the child's
			// Load consumes this 'E'.
			fs.Write( new FSItem( 'E' ) { Name = objName, FieldID = objID } );
		}
	
	
		/// <summary>
		/// Reads the whole file and parses it item by item; a missing file does nothing.
		/// </summary>
		public override void Load( string fileName, ProgressCalc prg = null ) { 
			if( File.Exists( fileName ) ) {
				byte[] bData = File.ReadAllBytes( fileName );
				using( FileStringLoader fs = new FileStringLoader( bData, prg ) ) {
					Load( fs );
				}
			}
		}
	
		public override void LoadStr( string fileName, ProgressCalc prg = null ) { 
			if( File.Exists( fileName ) ) {
				using( FileStringLoader fs = new FileStringLoader( fileName, prg ) ) {
					Load( fs );
				}
			}
		}
	
		/// <summary>
		/// Reads items until an 'E' item, which ends this object, or the end of file, and
		/// dispatches each item by FieldID. Items with other FieldIDs match no case and are passed
		/// over.
		/// </summary>
		public override void Load( FileStringLoader sr) {
			while( !sr.EndFile ) { 
				FSItem curItem = sr.Read();
				if( curItem.Mode == 'E' ) return;
				switch( curItem.FieldID ) {
				// Each case follows the same rule: if FieldType matches, the value is applied;
				// otherwise items are read ahead until the 'E' item carrying this case's FieldID,
				// or the end of file.
				case "31826FA7165422C5":// ID - PostfixID
					{
						FSItem l0fsI = curItem;
						if( curItem.FieldType == "Long" ) {
							// An 'E' item with this FieldID carries no value, so the field keeps
							// its current value.
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "31826FA7165422C5" )
								continue; // default value
							ID = l0fsI.AsLong();
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "31826FA7165422C5" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "31826FA7165422C5" ) && !sr.EndFile ); }
						}
					}
					break;
				case "1759FEC925AAF072":// AbItems - PostfixID
					{
						FSItem l0fsI = curItem;
						// Reads the Count item and preallocates that many null slots; a Count that
						// fails to parse gives 0 and an empty list. Each element is resolved in
						// order: by StaticID from ClassCreator.StaticObjects, else by Hash from
						// objects already loaded, else as a new object if the item opens one. A
						// 'P' item that resolves to nothing leaves its slot null.
						if( curItem.ListType == "List" && curItem.FieldType == "Class" && curItem.ClassID == "3B59FE6DC544EA69" ) {
							l0fsI = sr.Read();
							int vct;
							int.TryParse( l0fsI.Value, out vct );
							AbItems = new List<clAbilityItem>( new clAbilityItem[vct] );
							for( int j = 0; j < vct; j++ ) {
								l0fsI = sr.Read();
								// An early end item stops the loop and leaves the remaining slots
								// null.
								if( l0fsI.Mode == 'E' && l0fsI.FieldID == "1759FEC925AAF072" ) break; // value is end of parent
								long ol = 0; uint ou = 0; clAbilityItem obj = null;
								if( !string.IsNullOrEmpty( l0fsI.StaticID ) && l0fsI.StaticID != "0" ) long.TryParse( l0fsI.StaticID, out ol );
								if( ol != 0 && ClassCreator.StaticObjects.ContainsKey( ol ) ) obj = (clAbilityItem) ClassCreator.StaticObjects[ ol ];
								else {
									if( !string.IsNullOrEmpty( l0fsI.Hash ) && l0fsI.Hash != "0" ) uint.TryParse( l0fsI.Hash, out ou );
									if( ou != 0 && sr.Exists( ou ) ) obj = (clAbilityItem) sr.Objects[ ou ];
									else {
										if( l0fsI.Mode != 'P' ) {
											obj = new clAbilityItem();
											// The new object is registered under its hash before
											// loading, so later items that reference the same
											// hash, including ones nested inside it, get this
											// instance.
											if( ou != 0 ) sr.Objects[ ou ] = obj;
											obj.Load( sr );
										}
									}
								}
								AbItems[ j ] = obj;
							}
						}
						// After the loop, reads through to the list's own end item. For a
						// two-element list the items are open, Count, element 0, element 1 and
						// close, so this reads the close; a nested element's items were already
						// consumed by its own Load.
						if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "1759FEC925AAF072" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "1759FEC925AAF072" ) && !sr.EndFile ); }
					}
					break;
				case "73F54FC89B0AAD4A":// StatType - PostfixID
					{
						FSItem l0fsI = curItem;
						// A matching item is either a 'P' item referencing a static object or
						// hash, or an 'O' item followed by the object's own items, which obj.Load
						// consumes through its 'E'.
						if( curItem.FieldType == "Class" && curItem.ClassID == "7442266D436C77AC" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "73F54FC89B0AAD4A" )
								continue; // default value
							long ol = 0; uint ou = 0; clStatType obj = null;
							if( !string.IsNullOrEmpty( l0fsI.StaticID ) && l0fsI.StaticID != "0" ) long.TryParse( l0fsI.StaticID, out ol );
							if( ol != 0 && ClassCreator.StaticObjects.ContainsKey( ol ) ) obj = (clStatType) ClassCreator.StaticObjects[ ol ];
							else {
								if( !string.IsNullOrEmpty( l0fsI.Hash ) && l0fsI.Hash != "0" ) uint.TryParse( l0fsI.Hash, out ou );
								if( ou != 0 && sr.Exists( ou ) ) obj = (clStatType) sr.Objects[ ou ];
								else {
									if( l0fsI.Mode != 'P' ) {
										obj = new clStatType();
										if( ou != 0 ) sr.Objects[ ou ] = obj;
										obj.Load( sr );
									}
								}
							}
							// An unresolved 'P' reference sets StatType to null rather than
							// keeping the old value.
							StatType = (clStatType) obj;
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "73F54FC89B0AAD4A" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "73F54FC89B0AAD4A" ) && !sr.EndFile ); }
						}
					}
					break;
				case "14054D6A4F060495":// StatCheck - PostfixID
					{
						FSItem l0fsI = curItem;
						// Same resolution as StatType, with this field's own FieldID and ClassID.
						if( curItem.FieldType == "Class" && curItem.ClassID == "2BFACC698F06B2B6" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "14054D6A4F060495" )
								continue; // default value
							long ol = 0; uint ou = 0; clStatCheckType obj = null;
							if( !string.IsNullOrEmpty( l0fsI.StaticID ) && l0fsI.StaticID != "0" ) long.TryParse( l0fsI.StaticID, out ol );
							if( ol != 0 && ClassCreator.StaticObjects.ContainsKey( ol ) ) obj = (clStatCheckType) ClassCreator.StaticObjects[ ol ];
							else {
								if( !string.IsNullOrEmpty( l0fsI.Hash ) && l0fsI.Hash != "0" ) uint.TryParse( l0fsI.Hash, out ou );
								if( ou != 0 && sr.Exists( ou ) ) obj = (clStatCheckType) sr.Objects[ ou ];
								else {
									if( l0fsI.Mode != 'P' ) {
										obj = new clStatCheckType();
										if( ou != 0 ) sr.Objects[ ou ] = obj;
										obj.Load( sr );
									}
								}
							}
							StatCheck = (clStatCheckType) obj;
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "14054D6A4F060495" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "14054D6A4F060495" ) && !sr.EndFile ); }
						}
					}
					break;
				case "5BF54FDB9E0AAFCA":// StatLevel - PostfixID
					{
						FSItem l0fsI = curItem;
						// Int fields are applied through AsInt when FieldType is "Int".
						if( curItem.FieldType == "Int" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "5BF54FDB9E0AAFCA" )
								continue; // default value
							StatLevel = l0fsI.AsInt();
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "5BF54FDB9E0AAFCA" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "5BF54FDB9E0AAFCA" ) && !sr.EndFile ); }
						}
					}
					break;
				case "5D054EF1D90607D5":// StatImpact - PostfixID
					{
						FSItem l0fsI = curItem;
						// Same list handling as AbItems, with elements of type clLogObject.
						if( curItem.ListType == "List" && curItem.FieldType == "Class" && curItem.ClassID == "3FCB970E0403A56B" ) {
							l0fsI = sr.Read();
							int vct;
							int.TryParse( l0fsI.Value, out vct );
							StatImpact = new List<clLogObject>( new clLogObject[vct] );
							for( int j = 0; j < vct; j++ ) {
								l0fsI = sr.Read();
								if( l0fsI.Mode == 'E' && l0fsI.FieldID == "5D054EF1D90607D5" ) break; // value is end of parent
								long ol = 0; uint ou = 0; clLogObject obj = null;
								if( !string.IsNullOrEmpty( l0fsI.StaticID ) && l0fsI.StaticID != "0" ) long.TryParse( l0fsI.StaticID, out ol );
								if( ol != 0 && ClassCreator.StaticObjects.ContainsKey( ol ) ) obj = (clLogObject) ClassCreator.StaticObjects[ ol ];
								else {
									if( !string.IsNullOrEmpty( l0fsI.Hash ) && l0fsI.Hash != "0" ) uint.TryParse( l0fsI.Hash, out ou );
									if( ou != 0 && sr.Exists( ou ) ) obj = (clLogObject) sr.Objects[ ou ];
									else {
										if( l0fsI.Mode != 'P' ) {
											obj = new clLogObject();
											if( ou != 0 ) sr.Objects[ ou ] = obj;
											obj.Load( sr );
										}
									}
								}
								StatImpact[ j ] = obj;
							}
						}
						// Resyncs to the end item of StatImpact, as for AbItems.
						if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "5D054EF1D90607D5" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "5D054EF1D90607D5" ) && !sr.EndFile ); }
					}
					break;
				case "1BF59BBBF00828FA":// MaxStatLevel - PostfixID
					{
						FSItem l0fsI = curItem;
						if( curItem.FieldType == "Int" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "1BF59BBBF00828FA" )
								continue; // default value
							MaxStatLevel = l0fsI.AsInt();
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "1BF59BBBF00828FA" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "1BF59BBBF00828FA" ) && !sr.EndFile ); }
						}
					}
					break;
				case "73F54FE2110AB114":// StatCheckLevel - PostfixID
					{
						FSItem l0fsI = curItem;
						if( curItem.FieldType == "Int" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "73F54FE2110AB114" )
								continue; // default value
							StatCheckLevel = l0fsI.AsInt();
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "73F54FE2110AB114" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "73F54FE2110AB114" ) && !sr.EndFile ); }
						}
					}
					break;
				case "37F54FEDE80AB25E":// Chance - PostfixID
					{
						FSItem l0fsI = curItem;
						if( curItem.FieldType == "Int" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "37F54FEDE80AB25E" )
								continue; // default value
							Chance = l0fsI.AsInt();
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "37F54FEDE80AB25E" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "37F54FEDE80AB25E" ) && !sr.EndFile ); }
						}
					}
					break;
				case "1BF54FF1A10AB3A8":// Result - PostfixID
					{
						FSItem l0fsI = curItem;
						if( curItem.FieldType == "Bool" ) {
							if( l0fsI.Mode == 'E' && l0fsI.FieldID == "1BF54FF1A10AB3A8" )
								continue; // default value
							// Bool field applied through AsBool.
							Result = l0fsI.AsBool();
						} else {
							if( l0fsI.Mode != 'E' || l0fsI.Mode == 'E' && l0fsI.FieldID != "1BF54FF1A10AB3A8" ) { do { l0fsI = sr.Read(); } while( ( l0fsI.Mode != 'E' || l0fsI.FieldID != "1BF54FF1A10AB3A8" ) && !sr.EndFile ); }
						}
					}
					break;
				}
			}
		}
	
		/// <summary>
		/// Parses the text, finds the "clLogStatCheck" entry and applies it as an overlay when it
		/// has fields. The parsed root is freed in the finally block whether or not applying
		/// succeeds.
		/// </summary>
		public override void LoadMod( string data ) { 
			using( GStringReader sw = new GStringReader( data ) ) {
				if( sw.RootObject != null ) {
					ReadItem l0it = sw.RootObject.ReadObject( "clLogStatCheck" );
					try {
						if( l0it != null && l0it.Fields != null && l0it.Fields.Count > 0 ) {
							try { LoadMod( l0it );
							} catch (Exception e) {
								throw e;
							}
						}
					} 
					finally {
						sw.RootObject.Free();
					}
				}
			}
		}
	
		/// <summary>
		/// Overlay: only entries present change this object. A list entry with a nonzero
		/// StaticObjectID updates the existing element with that Static_ObjectID, or is appended as
		/// a new object registered under that ID. Entries without an ID are ignored. For StatType
		/// and StatCheck, a ValueID switches the reference to a registered static object; without
		/// one, the entry is applied to the object currently held.
		/// </summary>
		public override void LoadMod( ReadItem sr ) { 
			if( sr == null ) return;
			int vhash = 0; long vid = 0; 
			ReadItem itemLink = null; ReadItem item;
			if( sr.Exists( "ID" ) ) 
			{
				ID = sr.ReadInt64( "ID" ); 
			}
	
			item = sr.ReadObject("AbItems");
			if (item != null) { 
				foreach (KeyValuePair<string, ReadItem> pair in item.Fields) { 
					long StaticObjectID = 0;
					if (pair.Value.Exists("StaticObjectID")) StaticObjectID = pair.Value.ReadInt64("StaticObjectID");
					if (StaticObjectID != 0) {
						clAbilityItem obj = null;
						// A linear search over the current list for the element whose
						// Static_ObjectID equals the entry's ID; the first match wins.
						foreach (clAbilityItem aObj in AbItems) { if (aObj != null && aObj.Static_ObjectID == StaticObjectID) { obj = aObj; break; } }
						if (obj != null) {
							obj.LoadMod(pair.Value);
						} else {
							if( sr.Exists( "AbItems"  ) ) //add new object
							{
								// A new element gets the entry's values, is appended, and is
								// entered into both ClassCreator.StaticObjects and
								// AllStaticObjects under the entry's ID, so later overlays and
								// loads can find it.
								obj = new clAbilityItem();
								obj.LoadMod(pair.Value);
								AbItems.Add( obj );
								if (pair.Value.Exists("StaticObjectID")) { 
									obj.clAbilityItem_ObjectID = pair.Value.ReadInt64( "StaticObjectID" ); 
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("StatType")) 
			{
				itemLink = sr.ReadObject("StatType");
				if (itemLink != null) { 
					if (itemLink.Exists("ValueID")) {
						vid = itemLink.ReadInt64("ValueID");
						// An unknown or zero ValueID leaves the current reference unchanged.
						if (vid != 0 && ClassCreator.AllStaticObjects.ContainsKey(vid)) StatType = (clStatType)ClassCreator.AllStaticObjects[vid];
					} else { 
						StatType.LoadMod(itemLink);
					}
				}
			}
			if (sr.Exists("StatCheck")) 
			{
				itemLink = sr.ReadObject("StatCheck");
				if (itemLink != null) { 
					if (itemLink.Exists("ValueID")) {
						vid = itemLink.ReadInt64("ValueID");
						if (vid != 0 && ClassCreator.AllStaticObjects.ContainsKey(vid)) StatCheck = (clStatCheckType)ClassCreator.AllStaticObjects[vid];
					} else { 
						StatCheck.LoadMod(itemLink);
					}
				}
			}
			// Scalars change only when the entry has them.
			if( sr.Exists( "StatLevel" ) ) 
			{
				StatLevel = sr.ReadInt32( "StatLevel" ); 
			}
	
			item = sr.ReadObject("StatImpact");
			if (item != null) { 
				foreach (KeyValuePair<string, ReadItem> pair in item.Fields) { 
					long StaticObjectID = 0;
					if (pair.Value.Exists("StaticObjectID")) StaticObjectID = pair.Value.ReadInt64("StaticObjectID");
					if (StaticObjectID != 0) {
						clLogObject obj = null;
						// Same matching by Static_ObjectID as for AbItems.
						foreach (clLogObject aObj in StatImpact) { if (aObj != null && aObj.Static_ObjectID == StaticObjectID) { obj = aObj; break; } }
						if (obj != null) {
							obj.LoadMod(pair.Value);
						} else {
							if( sr.Exists( "StatImpact"  ) ) //add new object
							{
								obj = new clLogObject();
								obj.LoadMod(pair.Value);
								StatImpact.Add( obj );
								if (pair.Value.Exists("StaticObjectID")) { 
									obj.clLogObject_ObjectID = pair.Value.ReadInt64( "StaticObjectID" ); 
									ClassCreator.StaticObjects[obj.clLogObject_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clLogObject_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			if( sr.Exists( "MaxStatLevel" ) ) 
			{
				MaxStatLevel = sr.ReadInt32( "MaxStatLevel" ); 
			}
			if( sr.Exists( "StatCheckLevel" ) ) 
			{
				StatCheckLevel = sr.ReadInt32( "StatCheckLevel" ); 
			}
			if( sr.Exists( "Chance" ) ) 
			{
				Chance = sr.ReadInt32( "Chance" ); 
			}
			if( sr.Exists( "Result" ) ) 
			{
				Result = sr.ReadBoolean( "Result" ); 
			}
		} 
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but passes the entry to InitMod.
		/// </summary>
		public override void InitMod( string data ) { 
			using( GStringReader sw = new GStringReader( data ) ) {
				if( sw.RootObject != null ) {
					ReadItem l0it = sw.RootObject.ReadObject( "clLogStatCheck" );
					try {
						if( l0it != null && l0it.Fields != null && l0it.Fields.Count > 0 ) {
							try { InitMod( l0it );
							} catch (Exception e) {
								throw e;
							}
						}
					} 
					finally {
						sw.RootObject.Free();
					}
				}
			}
		}
	
		/// <summary>
		/// A narrower pass than LoadMod: existing list elements matched by StaticObjectID get
		/// InitMod, and ValueID entries switch StatType or StatCheck to registered objects.
		/// Scalars, new list elements, and nested overlays without a ValueID are not applied here.
		/// </summary>
		public override void InitMod( ReadItem sr ) { 
			if( sr == null ) return;
			int vhash = 0; long vid = 0; 
			ReadItem itemLink = null; ReadItem item;
			item = sr.ReadObject("AbItems");
			if (item != null) { 
				foreach (KeyValuePair<string, ReadItem> pair in item.Fields) { 
					long StaticObjectID = 0;
					if (pair.Value.Exists("StaticObjectID")) StaticObjectID = pair.Value.ReadInt64("StaticObjectID");
					if (StaticObjectID != 0) {
						clAbilityItem obj = null;
						foreach (clAbilityItem aObj in AbItems) { if (aObj != null && aObj.Static_ObjectID == StaticObjectID) { obj = aObj; break; } }
						if (obj != null) {
							obj.InitMod(pair.Value);
						}
					}
				}
			}
			if (sr.Exists("StatType")) 
			{
				itemLink = sr.ReadObject("StatType");
				if (itemLink != null) { 
					if (itemLink.Exists("ValueID")) {
						vid = itemLink.ReadInt64("ValueID");
						// This looks in AllStaticObjects, the table Deserialize fills when
						// isStatic is true, rather than in StaticObjects.
						if (vid != 0 && ClassCreator.AllStaticObjects.ContainsKey(vid)) StatType = (clStatType)ClassCreator.AllStaticObjects[vid];
					}
				}
			}
			if (sr.Exists("StatCheck")) 
			{
				itemLink = sr.ReadObject("StatCheck");
				if (itemLink != null) { 
					if (itemLink.Exists("ValueID")) {
						vid = itemLink.ReadInt64("ValueID");
						if (vid != 0 && ClassCreator.AllStaticObjects.ContainsKey(vid)) StatCheck = (clStatCheckType)ClassCreator.AllStaticObjects[vid];
					}
				}
			}
			item = sr.ReadObject("StatImpact");
			if (item != null) { 
				foreach (KeyValuePair<string, ReadItem> pair in item.Fields) { 
					long StaticObjectID = 0;
					if (pair.Value.Exists("StaticObjectID")) StaticObjectID = pair.Value.ReadInt64("StaticObjectID");
					if (StaticObjectID != 0) {
						clLogObject obj = null;
						foreach (clLogObject aObj in StatImpact) { if (aObj != null && aObj.Static_ObjectID == StaticObjectID) { obj = aObj; break; } }
						if (obj != null) {
							obj.InitMod(pair.Value);
						}
					}
				}
			}
		}
	
		/// <summary>
		/// An empty tag falls back to the class name; returns the text of the tagged tree.
		/// </summary>
		public override string Serialize( string tag_name )
		{
			if (tag_name == "") tag_name = "clLogStatCheck";
			using( GStringWriter sw = new GStringWriter() )
			{
				Serialize( sw, tag_name );
				return sw.ToString();
			}
		}
	
		/// <summary>
		/// Text tree form: opens a tagged object, writes the fixed class number that Deserialize
		/// checks, and then every field. Scalars are written even at default, unlike Save. A child
		/// is written as an ObjectID field when static; otherwise it gets a Hash field, plus the
		/// nested object the first time its hash is seen in sw.ObjSet.
		/// </summary>
		public override void Serialize( GStringWriter sw, string tag_name ) {
			if (tag_name == "") tag_name = "clLogStatCheck";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject( tag_name );
				// Deserialize fills the object only when this number is read back unchanged.
				sw.WriteField( "ClassID", 6914520469589371622L);
			sw.WriteField( "ID", ID);
			if (AbItems!=null) {
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				// A null element writes no field at all; Count still includes it, so Deserialize
				// leaves that preallocated slot null.
				for (int j = 0; j < AbItems.Count; j++) {
					if (AbItems[j] != null) {
						if (AbItems[j].clAbilityItem_ObjectID != 0) 
						{
							sw.WriteField("AbItems["+j+"].ObjectID", AbItems[j].clAbilityItem_ObjectID);
						} else {
							// The Hash field is written before the nested object. A reader that
							// finds the hash already loaded reuses that instance and never looks
							// for a nested entry.
							sw.WriteField("AbItems["+j+"].Hash", AbItems[j].GetHashCode());
							if( !sw.ObjSet.Contains( AbItems[j].GetHashCode() ) ) 
							{ 
								AbItems[j].Serialize( sw, "AbItems[" + j + "]" ); 
								sw.ObjSet.Add( AbItems[j].GetHashCode() );
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (StatType != null) {
				if (StatType.clStatType_ObjectID != 0) 
				{
					sw.WriteField("StatType.ObjectID", StatType.clStatType_ObjectID);
				} else {
					sw.WriteField("StatType.Hash", StatType.GetHashCode());
					if( !sw.ObjSet.Contains( StatType.GetHashCode() ) ) 
					{ 
						StatType.Serialize( sw, "StatType" ); 
						sw.ObjSet.Add( StatType.GetHashCode() );
					}
				}
			}
			if (StatCheck != null) {
				if (StatCheck.clStatCheckType_ObjectID != 0) 
				{
					sw.WriteField("StatCheck.ObjectID", StatCheck.clStatCheckType_ObjectID);
				} else {
					sw.WriteField("StatCheck.Hash", StatCheck.GetHashCode());
					if( !sw.ObjSet.Contains( StatCheck.GetHashCode() ) ) 
					{ 
						StatCheck.Serialize( sw, "StatCheck" ); 
						sw.ObjSet.Add( StatCheck.GetHashCode() );
					}
				}
			}
			// Scalars are always written, so Deserialize can read them without checking whether
			// they exist.
			sw.WriteField( "StatLevel", StatLevel);
			if (StatImpact!=null) {
				sw.WriteObject("StatImpact");
				sw.WriteField("Count", StatImpact.Count);
				for (int j = 0; j < StatImpact.Count; j++) {
					if (StatImpact[j] != null) {
						if (StatImpact[j].clLogObject_ObjectID != 0) 
						{
							sw.WriteField("StatImpact["+j+"].ObjectID", StatImpact[j].clLogObject_ObjectID);
						} else {
							sw.WriteField("StatImpact["+j+"].Hash", StatImpact[j].GetHashCode());
							if( !sw.ObjSet.Contains( StatImpact[j].GetHashCode() ) ) 
							{ 
								StatImpact[j].Serialize( sw, "StatImpact[" + j + "]" ); 
								sw.ObjSet.Add( StatImpact[j].GetHashCode() );
							}
						}
					}
				}
				sw.WriteEndObject("StatImpact");
			}
			sw.WriteField( "MaxStatLevel", MaxStatLevel);
			sw.WriteField( "StatCheckLevel", StatCheckLevel);
			sw.WriteField( "Chance", Chance);
			sw.WriteField( "Result", Result, false);
			sw.WriteEndObject( tag_name );
		}
	
		/// <summary>
		/// Returns null when there is no root, the tag is missing, or the entry is empty. When the
		/// class number does not match, it returns a new object left at its defaults. The parsed
		/// root is freed in every case.
		/// </summary>
		public static clLogStatCheck Deserialize( string data, string tag_name, bool isStatic = false  ) {
			if (tag_name == "") tag_name = "clLogStatCheck";
			using( GStringReader sw = new GStringReader( data ) ) {
				if (sw.RootObject != null) {
					ReadItem xml_struct = sw.RootObject.ReadObject(tag_name);
					try {
						if( xml_struct != null && xml_struct.Fields != null && xml_struct.Fields.Count > 0 ) {
							clLogStatCheck obj = new clLogStatCheck();
							long cl_id = xml_struct.ReadInt64("ClassID");
							if( cl_id == 6914520469589371622L )
								obj.Deserialize( xml_struct, isStatic );
							return obj;
						}
					} 
					catch (Exception e) {
						throw e;
					}
					finally {
						sw.RootObject.Free();
					}
				}
			}
			return null;
		}
	
		/// <summary>
		/// Resets the lists to empty and the single references to null before reading, even when sr
		/// is null, so leftovers never survive. With isStatic, a StaticObjectID entry sets this
		/// object's static ID, and the object is registered in AllStaticObjects only if that ID is
		/// not already there, so the first registration wins.
		/// </summary>
		public override void Deserialize( ReadItem sr, bool isStatic = false  ) {
			//default values
			AbItems = new List<clAbilityItem>();
			StatType = null;
			StatCheck = null;
			StatImpact = new List<clLogObject>();
			if (sr!=null) {
				//values
				int vhash = 0; long vid = 0; 
				ReadItem item;
				if( sr.Exists( "StaticObjectID" ) && isStatic ) {
					clLogStatCheck_ObjectID = sr.ReadInt64( "StaticObjectID" );
					if( clLogStatCheck_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey( clLogStatCheck_ObjectID ) ) ClassCreator.AllStaticObjects[ clLogStatCheck_ObjectID ] = this;
				}
				ID = sr.ReadInt64("ID");
				item = sr.ReadObject("AbItems");
				if (item != null) { int vcount = item.ReadInt32("Count"); 
					// Preallocates Count null slots. An element with an ObjectID is taken from
					// ClassCreator.StaticObjects, and an unknown ID leaves its slot null.
					// Otherwise the Hash picks an object already read, or a new one is built from
					// the nested entry.
					AbItems = new List<clAbilityItem>( new clAbilityItem[vcount] );
					for( int i = 0; i < vcount; i++ ) {
						if (item.Exists("AbItems["+i+"].ObjectID")) {
							vid = item.ReadInt64("AbItems["+i+"].ObjectID");
							if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[vid];
						}
						else if ( item.Exists( "AbItems[" + i + "]" ) || item.Exists( "AbItems[" + i + "].Hash" ) ) { 
							vhash = item.ReadInt32( "AbItems[" + i + "].Hash" );
							if( vhash != 0 && item.StringReader.Exists( vhash ) ) {
								AbItems[ i ] = (clAbilityItem) item.StringReader.Objects[ vhash ];
							} else { 	
								AbItems[ i ] = new clAbilityItem(); 	
								ReadItem itemfield = item.ReadObject( "AbItems[" + i + "]" );
								AbItems[ i ].Deserialize( itemfield, isStatic );
								// The new element is registered under its hash after it is filled,
								// so later entries with the same hash reuse it.
								if( vhash != 0 ) item.StringReader.Objects[ vhash ] = AbItems[ i ];
							}
						}
					} 
				}
				// Same resolution for a single reference: ObjectID first, then Hash, then a nested
				// entry.
				if (sr.Exists("StatType.ObjectID")) {
					vid = sr.ReadInt64("StatType.ObjectID");
					if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) StatType = (clStatType)ClassCreator.StaticObjects[vid];
				}
				else if ( sr.Exists( "StatType" ) || sr.Exists( "StatType.Hash" ) ) { 
					vhash = sr.ReadInt32( "StatType.Hash" );
					if( vhash != 0 && sr.StringReader.Exists( vhash ) ) {
						StatType = (clStatType) sr.StringReader.Objects[ vhash ];
					} else { 	
						StatType = new clStatType(); 	
						ReadItem itemfield = sr.ReadObject( "StatType" );
						StatType.Deserialize( itemfield, isStatic );
						// Registered after it is filled, so a later StatType.Hash or element hash
						// equal to this one reuses the instance.
						if( vhash != 0 ) sr.StringReader.Objects[ vhash ] = StatType;
					}
				}
				if (sr.Exists("StatCheck.ObjectID")) {
					vid = sr.ReadInt64("StatCheck.ObjectID");
					if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) StatCheck = (clStatCheckType)ClassCreator.StaticObjects[vid];
				}
				else if ( sr.Exists( "StatCheck" ) || sr.Exists( "StatCheck.Hash" ) ) { 
					vhash = sr.ReadInt32( "StatCheck.Hash" );
					if( vhash != 0 && sr.StringReader.Exists( vhash ) ) {
						StatCheck = (clStatCheckType) sr.StringReader.Objects[ vhash ];
					} else { 	
						StatCheck = new clStatCheckType(); 	
						ReadItem itemfield = sr.ReadObject( "StatCheck" );
						StatCheck.Deserialize( itemfield, isStatic );
						if( vhash != 0 ) sr.StringReader.Objects[ vhash ] = StatCheck;
					}
				}
				// Read unconditionally, because Serialize always writes it.
				StatLevel = sr.ReadInt32("StatLevel");
				item = sr.ReadObject("StatImpact");
				if (item != null) { int vcount = item.ReadInt32("Count"); 
					// Same slot-by-slot resolution as AbItems, with elements of type clLogObject.
					StatImpact = new List<clLogObject>( new clLogObject[vcount] );
					for( int i = 0; i < vcount; i++ ) {
						if (item.Exists("StatImpact["+i+"].ObjectID")) {
							vid = item.ReadInt64("StatImpact["+i+"].ObjectID");
							if (vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) StatImpact[i] = (clLogObject)ClassCreator.StaticObjects[vid];
						}
						else if ( item.Exists( "StatImpact[" + i + "]" ) || item.Exists( "StatImpact[" + i + "].Hash" ) ) { 
							vhash = item.ReadInt32( "StatImpact[" + i + "].Hash" );
							if( vhash != 0 && item.StringReader.Exists( vhash ) ) {
								StatImpact[ i ] = (clLogObject) item.StringReader.Objects[ vhash ];
							} else { 	
								StatImpact[ i ] = new clLogObject(); 	
								ReadItem itemfield = item.ReadObject( "StatImpact[" + i + "]" );
								StatImpact[ i ].Deserialize( itemfield, isStatic );
								if( vhash != 0 ) item.StringReader.Objects[ vhash ] = StatImpact[ i ];
							}
						}
					} 
				}
				// The trailing scalars come last, in the order Serialize writes them.
				MaxStatLevel = sr.ReadInt32("MaxStatLevel");
				StatCheckLevel = sr.ReadInt32("StatCheckLevel");
				Chance = sr.ReadInt32("Chance");
				Result = sr.ReadBoolean("Result");
			}
		}
	}
}
