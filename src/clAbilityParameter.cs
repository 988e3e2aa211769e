/*
 * Holds an integer Value paired with a reference to a clParameterType, and moves that pair through
 * four storage forms: a compact binary stream, a "version safe" binary stream, a
 * FileStringSaver/FileStringLoader item stream, and a GStringWriter/GStringReader text form with
 * mod loading. Each writer stores the reference in one of three shapes: absent, a static object ID
 * resolved through ClassCreator's static tables, or an inline object keyed by its hash. A type
 * shared by several parents is written in full once and referenced by hash after that, using the
 * writer's or reader's set of already-handled objects. Readers consume exactly what the matching
 * writer produced, so the byte-array entry points skip the leading class-name string before
 * reading fields.
 */
#define generics
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace LogicEngine {
	public class clAbilityParameter : ISerializeBin {
		#region common fields
		/// <summary>
		/// Raised only by the parameterless constructor, so instances made by the copy constructor
		/// or Clone are not reported.
		/// </summary>
		public static Action<clAbilityParameter> OnObjectCreated;
		/// <summary>
		/// Nonzero marks this instance as a static object. It is set only by Deserialize when
		/// isStatic is true and a StaticObjectID field is present.
		/// </summary>
		public long clAbilityParameter_ObjectID = 0;		
		#endregion
		#region interface
		/// <summary>
		/// Zero means "not yet assigned". The copy constructor leaves it at zero, and HashID fills
		/// it in on first read.
		/// </summary>
		int hashID = 0;
		// Watch Out!! ToString for properties windows
		public override string ToString() {
			return ( ( ParameterType != null ) ? ParameterType.ToString() : "No type name" ) + " - " + Value;
		}
		public string EditorObjectName { get; set; }

		public long Static_ObjectID { get { return clAbilityParameter_ObjectID; } }
		#endregion

		#region normal fields
		public clAbilityParameter PrototypeObject = null;
		/// <summary>
		/// Hash identity is per instance, not per value: two parameters with equal Value and the
		/// same type still hash differently, and the ObjSet checks in Save, Serialize and
		/// CalcMaxSize rely on this.
		/// </summary>
		public override int GetHashCode() { return HashID; }
		public int HashID { 
			get {
				// Assigns a hash lazily from ClassCreator.NewHash when none is set yet, which is
				// the case for objects built by the copy constructor.
				if( hashID == 0 )
					Interlocked.Exchange( ref hashID, LogicEngine.ClassCreator.NewHash );
				return hashID;
			}
		}
		public int Value = 0;
		public clParameterType ParameterType = null;
		#endregion

		#region constructor
		/// <summary>
		/// Draws a fresh hash at once, then notifies any OnObjectCreated subscriber with the new
		/// instance.
		/// </summary>
		public clAbilityParameter() {
			hashID = LogicEngine.ClassCreator.NewHash;

			if ( OnObjectCreated != null )
				OnObjectCreated( this );
		}
		
		public virtual void GetFieldList( List<object> list, bool goInDeep = false ) {
		}
		
		public virtual void GetAbilityFieldList( List<object> list, bool goInDeep = false ) {
		}
		
		~clAbilityParameter() {
		}
		#endregion

		#region copy functions
		/// <summary>
		/// Shares the source's ParameterType reference rather than copying that object. A null
		/// source leaves this instance unchanged.
		/// </summary>
		public void CopyFrom( clAbilityParameter obj ) {
			if( obj == null ) return;

			Value = obj.Value;
			ParameterType = obj.ParameterType;
		}
		
		/// <summary>
		/// Copies Value and ends up sharing the source's ParameterType reference, or null. It
		/// assigns no hash here and raises no OnObjectCreated.
		/// </summary>
		public clAbilityParameter( clAbilityParameter obj ) {
			if ( obj == null ) return;

			Value = obj.Value;
			if ( obj.ParameterType != null ) {
				if ( ClassCreator.StaticObjects.ContainsKey( obj.ParameterType.Static_ObjectID ) ) {
					ParameterType = obj.ParameterType;
				} else {
						ParameterType = obj.ParameterType;
				}
			} else ParameterType = null;
		}
		
		public void Clear() {
			Value = 0;
			ParameterType.Clear();
		}
		
		/// <summary>
		/// Shallow copy: the clone gets its own Value but points at the same ParameterType
		/// instance.
		/// </summary>
		public clAbilityParameter Clone() {
			return new clAbilityParameter( this );
		}
		#endregion
		#region baseSerializer
		#region save in bin file
		public void SerializeToBinFile( string fileName ) {
			File.WriteAllBytes( fileName, SerializeBin() );
		}
		
		public void SerializeToBinFileZip( string fileName ) {
			File.WriteAllBytes( fileName, Utils.CompressData( SerializeBin() ) );
		}
		
		#endregion
		#region save to memory
		/// <summary>
		/// Each call uses a new writer, so its saved-object set starts empty and every non-static
		/// type is written in full once.
		/// </summary>
		public byte[] SerializeBin() {
			using( GBufferWriter bw = new GBufferWriter() ) {
				SerializeBin( bw );
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip() {
			using( GBufferWriter bw = new GBufferWriter() ) {
				SerializeBin( bw );
				return Utils.CompressData( bw.ToArray() );
			}
		}
		#endregion

		#region serialization
		/// <summary>
		/// Layout: class-name string, Int32 Value, then an Int32 marker. -1 means null. -2 is
		/// followed by the Int64 static ID. Any other value is the type's HashID, followed by the
		/// type's own body only on that hash's first appearance in this writer. Example: two
		/// parameters sharing one non-static type, written through one writer, produce hash plus
		/// body, then the hash alone.
		/// </summary>
		public void SerializeBin( GBufferWriter bw ) {
			// header
			bw.Write( (string)"clAbilityParameter" );

			// fields
			bw.Write( Value );
			
			if ( ParameterType == null ) bw.Write( -1 ); else
			if ( ParameterType.Static_ObjectID != 0 ) {
				bw.Write( -2 );
				bw.Write( ParameterType.Static_ObjectID );
			} else {

				int fieldHashId = ParameterType.HashID;
				bw.Write( fieldHashId );
				// Recording the hash before writing the body means a later reference to the same
				// type in this stream writes only the hash.
				if ( !bw.ContainSavedObject( fieldHashId ) ) {
					bw.AddToSaveObject( fieldHashId );
					ParameterType.SerializeBin( bw );
				}
			}
		}

		#endregion
		#region save in bin file with version safe

		public void SerializeToBinFileVersionSafe( string fileName ) {
			File.WriteAllBytes( fileName, SerializeBinVersionSafe() );
		}
		
		public void SerializeToBinFileVersionSafeZip( string fileName ) {
			File.WriteAllBytes( fileName, Utils.CompressData( SerializeBinVersionSafe() ) );
		}
		
		#endregion
		#region save to memory with version safe
		public byte[] SerializeBinVersionSafe() {
			using( GBufferWriter bw = new GBufferWriter() ) {
				SerializeBinVersionSafe( bw );
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip() {
			using( GBufferWriter bw = new GBufferWriter() ) {
				SerializeBinVersionSafe( bw );
				return Utils.CompressData( bw.ToArray() );
			}
		}

		#endregion
		#region serialization with version safe

		/// <summary>
		/// Layout: class-name string, field count 2, then for each field a name hash, a type hash,
		/// an Int32 slot and the payload. The slot is backpatched with the stream position just
		/// past the payload, so a reader that does not know the field can jump over it.
		/// </summary>
		public void SerializeBinVersionSafe( GBufferWriter bw ) {
			// header
			bw.Write( (string)"clAbilityParameter" );

			// field count
			bw.Write( 2 );
			
			// field nane
			bw.Write( Utils.GetHash( 5458268583329298156L, 1L ) );
			
			// field type
			bw.Write( Utils.GetHash( "Value", "int" ) );
			
			// field value
			int indexPosValue = bw.Position;
			// Reserves the slot with a placeholder. Once the payload is written, the slot is
			// overwritten with the end position: if the slot starts at p and ints take four bytes,
			// it ends up holding p + 8.
			bw.Write( indexPosValue );
			bw.Write( Value );
			int currPos = bw.Position;
			bw.Position = indexPosValue;
			bw.Write( currPos );
			// Returns to the end so the next field is appended after this payload instead of
			// overwriting it.
			bw.Position = currPos;
			
			// field nane
			bw.Write( Utils.GetHash( 5097980726486530058L, 558352455793145894L ) );
			
			// field type
			bw.Write( Utils.GetHash( "ParameterType", "clParameterType" ) );
			
			// field value
			indexPosValue = bw.Position;
			bw.Write( indexPosValue );
			if ( ParameterType == null ) bw.Write( -1 ); else
			if ( ParameterType.Static_ObjectID != 0 ) {
				bw.Write( -2 );
				bw.Write( ParameterType.Static_ObjectID );
			} else {

				int fieldHashId = ParameterType.HashID;
				bw.Write( fieldHashId );
				if ( !bw.ContainSavedObject( fieldHashId ) ) {
					bw.AddToSaveObject( fieldHashId );
					// The nested type is also written in the version-safe form, so its fields can
					// likewise be skipped when unknown.
					ParameterType.SerializeBinVersionSafe( bw );
				}
			}
			currPos = bw.Position;
			bw.Position = indexPosValue;
			bw.Write( currPos );
			bw.Position = currPos;
		}
		#endregion
		#endregion

		#region deserializer

		#region deserialization
		#region load from bin file
		/// <summary>
		/// A missing file is silently ignored and the current field values stay as they are.
		/// </summary>
		public void DeserializeFromBinFile( string fileName ) {
			
			if ( File.Exists( fileName ) ) {
				DeserializeBin( File.ReadAllBytes( fileName ) );
			}
		}
		
		public void DeserializeFromBinFileZip( string fileName ) {
			
			if ( File.Exists( fileName ) ) {
				DeserializeBin( Utils.DecompressData(File.ReadAllBytes( fileName ) ) );
			}
		}
		#endregion

		#region load from memory
		public void DeserializeBin( byte[] data ) {
			using( GBufferReader br = new GBufferReader( data, 0 ) ) {
				// Skips the class-name header, which DeserializeBin(GBufferReader) does not read
				// itself.
				br.ReadString();
				DeserializeBin( br );
			} 
		}
		
		public void DeserializeBinZip( byte[] data ) {
			byte[] decompressData = Utils.DecompressData( data );
			using( GBufferReader br = new GBufferReader( decompressData, 0 ) ) {
				br.ReadString();
				DeserializeBin( br );
			} 
		}
		
		/// <summary>
		/// Reads the fields in the order SerializeBin writes them and decodes the same -1 / -2 /
		/// hash marker for ParameterType.
		/// </summary>
		public void DeserializeBin( GBufferReader br ) {
			int type = 0;
			Value = br.ReadInt32();
			type = br.ReadInt32();
			if ( type == -1 ) ParameterType = null; else
			if ( type == -2 ) {
				long objID = br.ReadInt64();
				// A zero or unregistered static ID gives a null ParameterType rather than an
				// error.
				if ( objID != 0 && ClassCreator.StaticObjects.ContainsKey( objID ) )
					ParameterType = (clParameterType)ClassCreator.StaticObjects[ objID ];
				else
					ParameterType = null;
			} else 
			if ( br.ContainReadObject( type ) ) ParameterType = (clParameterType)br.GetReadObject( type ); else { 
				// The string read here is the class name written before the nested body, and
				// ClassCreator uses it to build the instance. A result that is not a
				// clParameterType leaves ParameterType null.
				ParameterType = ClassCreator.Create( br.ReadString() ) as clParameterType;
				if( ParameterType != null ) {
					// The instance is registered under its hash before its body is read, so any
					// reference to the same hash met inside that body resolves to this instance.
					br.AddToReadObject( type, ParameterType );
					ParameterType.DeserializeBin( br ); 
				}
			}
		}
		#endregion

		public static clAbilityParameter DeserializeObject( byte[] data ) {
			using( GBufferReader br = new GBufferReader( data, 0 ) ) {
				br.ReadString();
				return DeserializeObject( br );
			} 
		}

		/// <summary>
		/// Uses the parameterless constructor, so OnObjectCreated fires for every object built this
		/// way.
		/// </summary>
		public static clAbilityParameter DeserializeObject( GBufferReader br ) {
			clAbilityParameter obj = new clAbilityParameter();
			obj.DeserializeBin( br ); 
			return obj;
		}
		
		#endregion

		#region deserialization with version safe
		#region load from memory
		/// <summary>
		/// Returns false and logs the exception message through Error.AddError on any failure.
		/// Fields read before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe( GBufferReader br ) {
						
			bool isSuccess = true;
			
			try {
				
				
				int fieldCount = br.ReadInt32();
				for( int i = 0; i < fieldCount; i++ ) {
					
					DeserializeFieldVersionSafe( br );
				
				}                  
			} catch ( Exception e ) {
				isSuccess = false;
				Error.AddError(e.Message);
			}    
			return isSuccess;
		}

		/// <summary>
		/// Signature shared by all per-field readers in ReadField.
		/// </summary>
		private delegate void DReadclAbilityParameterField( GBufferReader br, clAbilityParameter obj );
		
		/// <summary>
		/// Maps field hash strings to readers. Each field is registered under both its numeric-pair
		/// hash and its name/type hash, so a lookup by either key reaches the same reader.
		/// </summary>
		static Dictionary<string, DReadclAbilityParameterField> ReadField = new Dictionary<string, DReadclAbilityParameterField>();

		/// <summary>
		/// Fills ReadField before the class is first used, so DeserializeFieldVersionSafe can rely
		/// on the table.
		/// </summary>
		static clAbilityParameter() {
			ReadField[ Utils.GetHash( "Value", "int" ) ] =
			ReadField[ Utils.GetHash( 5458268583329298156L, 1L ) ] =
				( br, obj ) => {
					obj.Value = br.ReadInt32();
				};
			ReadField[ Utils.GetHash( "ParameterType", "clParameterType" ) ] =
			ReadField[ Utils.GetHash( 5097980726486530058L, 558352455793145894L ) ] =
				( br, obj ) => {
					int type = 0;
					type = br.ReadInt32();
					if ( type == -1 ) obj.ParameterType = null; else
					if ( type == -2 ) {
						long objID = br.ReadInt64();
						if ( objID != 0 && ClassCreator.StaticObjects.ContainsKey( objID ) )
							obj.ParameterType = (clParameterType)ClassCreator.StaticObjects[ objID ];
						else
							obj.ParameterType = null;
					} else 
					if ( br.ContainReadObject( type ) ) obj.ParameterType = (clParameterType)br.GetReadObject( type ); else { 
						obj.ParameterType = ClassCreator.Create( br.ReadString() ) as clParameterType;
						if( obj.ParameterType != null ) {
							br.AddToReadObject( type, obj.ParameterType );
							obj.ParameterType.DeserializeBinVersionSafe( br ); 
						}
					}
				};
		}

		/// <summary>
		/// Reads the name hash, type hash and end offset in the order SerializeBinVersionSafe
		/// writes them. It tries the first key, then the second, and logs an error on each miss.
		/// </summary>
		private void DeserializeFieldVersionSafe( GBufferReader br ) {
			string fieldName = br.ReadString();
			string fieldHashName = br.ReadString();
            int fieldPositionInStream = br.ReadInt32();
			if ( ReadField.ContainsKey( fieldName ) ) ReadField[ fieldName ]( br, this ); else {
				Error.AddError( "DeserializeBinVersionSafe: HashID clAbilityParameter." + fieldHashName + " not found. Try load by hashName...");
				if ( ReadField.ContainsKey( fieldHashName ) ) ReadField[ fieldHashName ]( br, this ); else {
					Error.AddError( "DeserializeBinVersionSafe: HashName clAbilityParameter." + fieldHashName + " not found. Goto next field.");
					// Jumps to the backpatched end offset, which skips the unknown payload so the
					// next field begins at the right place.
					br.Position = fieldPositionInStream;
				}
			}
		}
		
		#endregion
		#region load from bin file with version safe
		
		/// <summary>
		/// A missing file is ignored. The bool result of the version-safe read is not passed on.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip( string fileName ) {
			
			if ( File.Exists( fileName ) ) {
				DeserializeBinVersionSafe( Utils.DecompressData(File.ReadAllBytes( fileName ) ) );
			}
		}
		public void DeserializeFromBinFileVersionSafe( string fileName ) {
			
			if ( File.Exists( fileName ) ) {
				DeserializeBinVersionSafe( File.ReadAllBytes( fileName ) );
			}
		}
		#endregion

		#region load from memory with version safe
		/// <summary>
		/// Skips the class-name header before the field count, which
		/// DeserializeBinVersionSafe(GBufferReader) expects to read first.
		/// </summary>
		public void DeserializeBinVersionSafe( byte[] data ) {
			using( GBufferReader br = new GBufferReader( data, 0 ) ) {
				br.ReadString();
				DeserializeBinVersionSafe( br );
			} 
		}
		
		public void DeserializeBinVersionSafeZip( byte[] data ) {
			byte[] decompressData = Utils.DecompressData( data );
			using( GBufferReader br = new GBufferReader( decompressData, 0 ) ) {
				br.ReadString();
				DeserializeBinVersionSafe( br );
			} 
		}



		public static clAbilityParameter DeserializeObjectVersionSafe( byte[] data ) {
			using( GBufferReader br = new GBufferReader( data, 0 ) ) {
				br.ReadString();
				return DeserializeObjectVersionSafe( br );
			} 
		}

		/// <summary>
		/// The success flag is discarded, so an object whose read stopped partway is still
		/// returned.
		/// </summary>
		public static clAbilityParameter DeserializeObjectVersionSafe( GBufferReader br ) {
			clAbilityParameter obj = new clAbilityParameter();
			obj.DeserializeBinVersionSafe( br ); 
			return obj;
		}
		
		#endregion
		#endregion
		#endregion
		#region TextSerializer

		#region calc max size for save
		#region save

		/// <summary>
		/// Counts the items that the text Save will write, so a progress display has a maximum. It
		/// adds one for the opening item, one for a nonzero Value, one for a static or repeated
		/// reference (or recurses on a type's first appearance), and one for the end item. Example:
		/// Value 5 with a static type gives 4.
		/// </summary>
		public void CalcMaxSize( ProgressCalc pc ) {
			pc.MaxValue++;
			
			if ( Value != 0 )
			pc.IncMax( 1 );

			if ( ParameterType != null) {

				if ( ParameterType.clParameterType_ObjectID != 0 ) {
					pc.IncMax( 1 );
				} else {
					// Uses pc.ObjSet in the same way Save uses fs.ObjSet, so a shared type is
					// counted in full once, as it is written.
					if ( !pc.ObjSet.Contains( ParameterType.GetHashCode() )  ) {
						pc.ObjSet.Add( ParameterType.GetHashCode() );
						ParameterType.CalcMaxSize( pc );
					} else
					pc.IncMax( 1 );
				}
			}
			pc.MaxValue++;
		}
		#endregion
		#region save

		/// <summary>
		/// Builds the whole text in memory, then writes it in one step. SaveStr instead hands the
		/// file name to the FileStringSaver.
		/// </summary>
		public void Save( string fileName, ProgressCalc prg = null ) {
			if( prg != null ) CalcMaxSize( prg );
			byte[] res = null;
			using ( FileStringSaver fs = new FileStringSaver( prg ) ) {
				Save( fs, "clAbilityParameter", "0EBFAA46E70474CB", ( (uint)GetHashCode() ).ToString(), "" );
				res = fs.ToArray();
			}
			System.IO.File.WriteAllBytes( fileName, res );
		}

		public void SaveStr( string fileName, ProgressCalc prg = null ) {
			if( prg != null ) CalcMaxSize( prg );
			using ( FileStringSaver fs = new FileStringSaver( fileName, prg ) ) {
				Save( fs, "clAbilityParameter", "0EBFAA46E70474CB", ( (uint)GetHashCode() ).ToString(), "" );
			}
		}

		/// <summary>
		/// Emits an 'O' item, optional 'P' items, nested objects, then an 'E' item. A zero Value
		/// and a null ParameterType are left out, so Load leaves those fields as they are.
		/// </summary>
		public void Save( FileStringSaver fs, string objName, string objID, string objHash, string key = "" ) {
			if ( objID != "" )
				fs.Write( new FSItem( 'O' ) { Name = objName, FieldType = "Class", ClassID = "0EBFAA46E70474CB", FieldID = objID, KeyValue = key, Hash = objHash } );
			else
				fs.Write( new FSItem( 'O' ) { Name = objName, KeyValue = key, Hash = objHash } );

			if ( Value != 0 )
			fs.Write( new FSItem( 'P' ) { Name = "Value", FieldType = "Int", FieldID = "4BBFAA5B7E0476EC", Value = Value.ToString() } );
			

			if ( ParameterType != null) {

				if ( ParameterType.clParameterType_ObjectID != 0 ) {
					fs.Write( new FSItem( 'P' ) { Name = "ParameterType", ClassID = "07BFAA99AB047826", FieldType = "Class", FieldID = "46BFAA75E204780A", StaticID = ParameterType.clParameterType_ObjectID.ToString() } );
				} else {
					// On a type's first appearance it is saved inline as a nested 'O'...'E' block
					// with its hash. Later appearances write a 'P' item carrying only the hash.
					if ( !fs.ObjSet.Contains( ParameterType.GetHashCode() )  ) {
						fs.ObjSet.Add( ParameterType.GetHashCode() );
						ParameterType.Save( fs, "ParameterType", "46BFAA75E204780A" , ( (uint)ParameterType.GetHashCode() ).ToString(), "");
					} else
					fs.Write( new FSItem( 'P' ) { Name = "ParameterType", Hash = ( (uint)ParameterType.GetHashCode() ).ToString(), ClassID = "07BFAA99AB047826", FieldType = "Class", FieldID = "46BFAA75E204780A" } );
				}
			}

			fs.Write( new FSItem( 'E' ) { Name = objName, FieldID = objID } );
		}
		#endregion
		#endregion
		#region load from file

		#region load
		/// <summary>
		/// A missing file is ignored. The whole file is read into memory before parsing.
		/// </summary>
		public void Load( string fileName, ProgressCalc prg = null ) {
			if( System.IO.File.Exists( fileName ) ) {
				byte[] fileBuffer = System.IO.File.ReadAllBytes( fileName );
				using ( FileStringLoader fs = new FileStringLoader( fileBuffer, prg ) ) {
					Load( fs );
				}
				return;
			}
		}

		public void LoadStr( string fileName, ProgressCalc prg = null ) {
			if( System.IO.File.Exists( fileName ) ) {
				using ( FileStringLoader fs = new FileStringLoader( fileName, prg ) ) {
					Load( fs );
				}
				return;
			}
		}
		
		/// <summary>
		/// Reads items until an 'E' item or the end of the stream and dispatches on FieldID. The
		/// opening 'O' item carries this object's own FieldID, which matches no case, so it is
		/// passed over, as is any other unlisted FieldID.
		/// </summary>
		public void Load( FileStringLoader sr ) {
			while(  !sr.EndFile ) {
				FSItem fsv = sr.Read();
				if( fsv.Mode == 'E' ) return;
				switch( fsv.FieldID ) {

				case "4BBFAA5B7E0476EC": //Value:Int
					FSItem item = fsv;
					// When the recorded type is not "Int", the loop skips forward to the 'E' item
					// with this FieldID, or to the end of the stream, and discards that block.
					if ( fsv.FieldType == "Int" ) {
						if ( item.Mode == 'E' )
							if ( item.FieldID == "4BBFAA5B7E0476EC" )
						continue;
						Value = item.AsInt();
					} else
					if ( item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "4BBFAA5B7E0476EC" ) { 
						do {
							item = sr.Read();
						} while( ( item.Mode != 'E' || item.FieldID != "4BBFAA5B7E0476EC" ) && !sr.EndFile );
					}
				break;
				case "46BFAA75E204780A": //ParameterType:Class
					
					FSItem item_2 = fsv;
					if ( fsv.FieldType == "Class" && fsv.ClassID == "07BFAA99AB047826" ) {

						if ( item_2.Mode == 'E' )
							if ( item_2.FieldID == "46BFAA75E204780A" )
						continue;
						long id = 0;
						uint hash = 0;
						clParameterType obj = null;
						// Resolution order: static ID found in StaticObjects, then a hash already
						// seen by this loader, then, only for an inline 'O' item, a new instance.
						// A 'P' back reference whose hash has not been seen leaves ParameterType
						// null.
						if ( !string.IsNullOrEmpty( item_2.StaticID ) && item_2.StaticID != "0" )
							long.TryParse( item_2.StaticID, out id );
						if ( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
							obj = (clParameterType)ClassCreator.StaticObjects[ id ];
						else {
							if ( !string.IsNullOrEmpty( item_2.Hash ) && item_2.Hash != "0" )
								uint.TryParse( item_2.Hash, out hash );
							if ( hash != 0 && sr.Exists( hash ) )
								obj = (clParameterType)sr.Objects[ hash ]; else 
							{
								if ( item_2.Mode != 'P' ) {
									obj = new clParameterType();
									// Registered before its body loads, so a reference to the same
									// hash met inside that body resolves to this instance.
									if( hash != 0 ) sr.Objects[ hash ] = obj;
									obj.Load( sr );
								}
							}
						}
						ParameterType = obj;
					} else
					if ( item_2.Mode != 'E' || item_2.Mode == 'E' && item_2.FieldID != "46BFAA75E204780A" ) { 
						do {
							item_2 = sr.Read();
						} while( ( item_2.Mode != 'E' || item_2.FieldID != "46BFAA75E204780A" ) && !sr.EndFile );
					}
				break;
				}
			}
		}
		#endregion

		#endregion

		#region load from string mod
		#region load
		/// <summary>
		/// Applies mod data only when the root has a "clAbilityParameter" object with at least one
		/// field. The parsed root is freed in every case.
		/// </summary>
		public void LoadMod( string data) {
			
			using( GStringReader sr = new GStringReader( data ) ) {
				if ( sr.RootObject != null ) {
					ReadItem rootSRItem = sr.RootObject.ReadObject( "clAbilityParameter" );
					try {

						if ( rootSRItem != null &&
							rootSRItem.Fields != null &&
							rootSRItem.Fields.Count > 0 ) {
							LoadMod( rootSRItem );
						}
					} catch ( Exception err ) {
						throw err;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
		}
			
		/// <summary>
		/// Changes only the fields present in the data. A nested ValueID rebinds ParameterType to
		/// the matching entry in AllStaticObjects, and an unknown or zero ID keeps the current one.
		/// Without ValueID, the current ParameterType instance loads mod data in place.
		/// </summary>
		public void LoadMod( ReadItem sr ) {
			if ( sr == null ) return;
			int _int = 0;
			long hash = 0;
			ReadItem valueObject = null;
			if ( sr.Exists( "Value" ) ) {
				Value = sr.ReadInt32("Value");
			}
			if ( sr.Exists( "ParameterType" ) ) {
				valueObject = sr.ReadObject( "ParameterType" );
				if ( valueObject != null ) {
					if ( valueObject.Exists( "ValueID" ) ) {
						hash = valueObject.ReadInt64( "ValueID" );
						if ( hash != 0 && ClassCreator.AllStaticObjects.ContainsKey( hash ) )
							ParameterType = (clParameterType)ClassCreator.AllStaticObjects[ hash ];
					} else {
						ParameterType.LoadMod( sr );
					}
				}
			}

		}
		#endregion
		#region init
		public void InitMod( string data) {
			
			using( GStringReader sr = new GStringReader( data ) ) {
				if ( sr.RootObject != null ) {
					ReadItem rootSRItem = sr.RootObject.ReadObject( "clAbilityParameter" );
					try {

						if ( rootSRItem != null &&
							rootSRItem.Fields != null &&
							rootSRItem.Fields.Count > 0 ) {
							InitMod( rootSRItem );
						}
					} catch ( Exception err ) {
						throw err;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
		}
			
		/// <summary>
		/// Like LoadMod but ignores Value. It only rebinds ParameterType when a ValueID names an
		/// object in AllStaticObjects.
		/// </summary>
		public void InitMod( ReadItem sr ) {
			if ( sr == null ) return;
			int _int = 0;
			long hash = 0;
			ReadItem valueObject = null;
			if ( sr.Exists( "ParameterType" ) ) {
				valueObject = sr.ReadObject( "ParameterType" );
				if ( valueObject != null ) {
					if ( valueObject.Exists( "ValueID" ) ) {
						hash = valueObject.ReadInt64( "ValueID" );
						if ( hash != 0 && ClassCreator.AllStaticObjects.ContainsKey( hash ) )
							ParameterType = (clParameterType)ClassCreator.AllStaticObjects[ hash ];
					}
				}
			}

		}
		#endregion
		#endregion

		#region serializer
		#region serialize
		/// <summary>
		/// An empty tag defaults to the class name.
		/// </summary>
		public string Serialize( string tag_name ) {
			if( tag_name == "" ) tag_name = "clAbilityParameter";
			using ( GStringWriter sw = new GStringWriter( ) ) {
				Serialize( sw, tag_name );
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Writes the ClassID that Deserialize checks, always writes Value (even zero), and writes
		/// ParameterType as an ObjectID when static. Otherwise it writes a Hash every time, plus
		/// the nested object only the first time this writer sees it.
		/// </summary>
		public void Serialize( GStringWriter sw , string tag_name ) {
			if( tag_name == "" ) tag_name = "clAbilityParameter";
			if( sw == null ) sw = new GStringWriter();
			sw.WriteObject( tag_name );
			sw.WriteField( "ClassID" , 1062755258582987979);

			sw.WriteField( "Value", Value );
			
			if ( ParameterType != null ) {
			
				if ( ParameterType.clParameterType_ObjectID != 0 ) {
					sw.WriteField( "ParameterType.ObjectID" , ParameterType.clParameterType_ObjectID );
				} else {
					sw.WriteField( "ParameterType.Hash" , ParameterType.GetHashCode() );
					if ( !sw.ObjSet.Contains( ParameterType.GetHashCode() ) ) {
						ParameterType.Serialize( sw, "ParameterType" );
						sw.ObjSet.Add( ParameterType.GetHashCode() );
					}
				}
			}

			sw.WriteEndObject( tag_name );
		}
		#endregion

		#region deserialize
		/// <summary>
		/// Returns null when there is no root or the tag holds no fields. On a ClassID mismatch it
		/// still returns a new object, with Value 0 and ParameterType null.
		/// </summary>
		public static clAbilityParameter Deserialize( string data, string tag_name, bool isStatic = false ) {
			if( tag_name == "" ) tag_name = "clAbilityParameter";
			using( GStringReader sr = new GStringReader( data ) ) {
				if ( sr.RootObject != null ) {
					ReadItem rootSRItem = sr.RootObject.ReadObject( tag_name );
					try {

						if ( rootSRItem != null &&
							rootSRItem.Fields != null &&
							rootSRItem.Fields.Count > 0 ) {
							clAbilityParameter newobj = new clAbilityParameter();
							long classId = rootSRItem.ReadInt64( "ClassID" );
							if( classId == 1062755258582987979 ) newobj.Deserialize( rootSRItem, isStatic );
							return newobj;
						}
					} catch ( Exception err ) {
						throw err;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
			
		/// <summary>
		/// ParameterType is cleared first, so data without any reference leaves it null rather than
		/// keeping an earlier value.
		/// </summary>
		public void Deserialize( ReadItem sr, bool isStatic = false ) {
			ParameterType = null;

			if( sr != null ) {
				int _int = 0;
				long const_hash = 0;
				
				if ( sr.Exists( "StaticObjectID" ) && isStatic ) {
					clAbilityParameter_ObjectID = sr.ReadInt64( "StaticObjectID" );
				// Registers this object only when the ID is nonzero and not yet taken, so the
				// first object registered under an ID keeps it.
				if ( clAbilityParameter_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey( clAbilityParameter_ObjectID ) )
					ClassCreator.AllStaticObjects[ clAbilityParameter_ObjectID ] = this;
				}

				

				Value = sr.ReadInt32("Value");

				// Static references are looked up in StaticObjects. An ID missing there leaves
				// ParameterType null.
				if ( sr.Exists( "ParameterType.ObjectID" ) ) {
					const_hash = sr.ReadInt64( "ParameterType.ObjectID");
					if ( const_hash != 0 && ClassCreator.StaticObjects.ContainsKey( const_hash ) )
						ParameterType = (clParameterType)ClassCreator.StaticObjects[ const_hash ];
				} else if ( sr.Exists( "ParameterType" ) || sr.Exists( "ParameterType.Hash" ) ) { 
					// A hash already known to the string reader reuses that instance. Otherwise a
					// new type is read from the nested "ParameterType" object and, only after its
					// body is read, registered under the nonzero hash.
					_int = sr.ReadInt32("ParameterType.Hash");
					if ( _int != 0 && sr.StringReader.Exists( _int ) ) {
						ParameterType = (clParameterType)sr.StringReader.Objects[ _int ];
					} else {
						ParameterType = new clParameterType();
						ReadItem valueObject_2 = sr.ReadObject( "ParameterType" );
						ParameterType.Deserialize( valueObject_2, isStatic );
						if ( _int != 0 )
							sr.StringReader.Objects[ _int ] = ParameterType;
					}
				}


				

			}
		}
		#endregion
		#endregion
		#endregion
	}
}
