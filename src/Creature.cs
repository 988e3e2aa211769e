/*
 * Creature holds an identifier, a list of ability items, a creature type and a party, and moves
 * them through several persistence paths: a fixed-order binary stream, a version-tolerant binary
 * stream of tagged field records with end offsets, a line-item text format through FileStringSaver
 * and FileStringLoader, a keyed string format through GStringWriter and GStringReader, and
 * in-place mod patching. The serialized formats write a referenced object either as a static id,
 * resolved on reading through ClassCreator's registries, or as a hash whose body is written only
 * the first time the writer meets it. Readers keep a map from hash to the instance already built,
 * so an object shared between fields comes back as one instance. The static ReadField table lets
 * the version-tolerant reader find each field by its tag.
 */
namespace LogicEngine
{
	public class Creature : BaseObject, IPartyMember, IHaveEvents, ISerializeBin
	{
		/// <summary>
		/// Invoked only by the parameterless constructor, so objects built by the copy constructor
		/// or Clone do not raise it.
		/// </summary>
		public static System.Action<Creature> OnObjectCreated = null;
		/// <summary>
		/// Static identity reported by Static_ObjectID; only Deserialize sets it, and only when
		/// called with isStatic true and a StaticObjectID entry present.
		/// </summary>
		public long Creature_ObjectID = 0;

		/// <summary>
		/// Maps a field tag to the reader for that field's payload. Each field is registered under
		/// both strings that SerializeBinVersionSafe writes before the field, so
		/// DeserializeFieldVersionSafe can match on either one.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadCreatureField> ReadField;

		/// <summary>
		/// Reads one field's payload from the current reader position into the given object,
		/// leaving the reader just past that payload.
		/// </summary>
		private delegate void DReadCreatureField(GBufferReader br, Creature obj);

		/// <summary>
		/// Runs once, before the first use of the type, so the table is complete before any
		/// version-tolerant read.
		/// </summary>
		static Creature()
		{
			ReadField = new System.Collections.Generic.Dictionary<string, DReadCreatureField>();

			// The ID payload is a single Int64, matching what SerializeBinVersionSafe writes for
			// this field.
			DReadCreatureField readID = (br, obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(3567536618255688389, 8)] = readID;
			ReadField[Utils.GetHash("ID", "long")] = readID;

			// The list payload starts with an Int32 count, where -1 stands for a null list. Each
			// element is then an Int32 tag read with the same rules as DeserializeBin, except that
			// nested objects are read with DeserializeBinVersionSafe.
			DReadCreatureField readAbItems = (br, obj) =>
			{
				int readType = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) obj.AbItems = null;
				else
				{
					obj.AbItems = new System.Collections.Generic.List<clAbilityItem>();
					for (int i1 = 0; i1 < count; i1++)
					{
						// Tag -1 is a null element and -2 is followed by an Int64 static id. Any
						// other value is an object hash: if this reader has already built that
						// object it is reused, otherwise a class name string and the object's body
						// follow.
						readType = br.ReadInt32();
						if (readType == -1) obj.AbItems.Add(null);
						else if (readType == -2)
						{
							var tmpAnsiID = br.ReadInt64();
							// A zero id, or an id not in StaticObjects, becomes a null element
							// rather than an error, and the loop goes on to the next element.
							if ((tmpAnsiID != 0) && ClassCreator.StaticObjects.ContainsKey(tmpAnsiID))
							{
								obj.AbItems.Add((clAbilityItem)(ClassCreator.StaticObjects[tmpAnsiID]));
							}
							else
							{
								obj.AbItems.Add(null);
							}
						}
						else if (br.ContainReadObject(readType)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(readType));
						else
						{
							// ClassCreator.Create builds an instance from the class name; if the
							// result is not a clAbilityItem, a null is added in that slot.
							clAbilityItem createField = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (createField != null)
							{
								// The object is registered under its hash before its body is read,
								// so references to the same hash inside the body get this
								// instance. For example, if elements 0 and 2 both carry hash 17,
								// element 0 creates and reads the object and element 2 finds 17
								// already registered and adds the same instance.
								br.AddToReadObject(readType, createField);
								createField.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(createField);
						}
					}
				}
			};
			ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = readAbItems;
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

			// Reads the single Type reference with the same tag scheme as a list element: -1 null,
			// -2 static id, a known hash reused, or a new object built from its class name.
			DReadCreatureField readType1 = (br, obj) =>
			{
				int readType = 0;
				readType = br.ReadInt32();
				if (readType == -1) obj.Type = null;
				else if (readType == -2)
				{
					var tmpAnsiID = br.ReadInt64();
					if ((tmpAnsiID != 0) && ClassCreator.StaticObjects.ContainsKey(tmpAnsiID))
					{
						obj.Type = (CreatureType)(ClassCreator.StaticObjects[tmpAnsiID]);
					}
					else
					{
						obj.Type = null;
					}
				}
				else if (br.ContainReadObject(readType)) obj.Type = (CreatureType)br.GetReadObject(readType);
				else
				{
					obj.Type = ClassCreator.Create(br.ReadString()) as CreatureType;
					if (obj.Type != null)
					{
						br.AddToReadObject(readType, obj.Type);
						obj.Type.DeserializeBinVersionSafe(br);
					}
				}
			};
			// Both tags for the Type field point to the same reader, as with ID and AbItems.
			ReadField[Utils.GetHash(2242012416274079896, 1315760028363062114)] = readType1;
			ReadField[Utils.GetHash("Type", "CreatureType")] = readType1;

			// Same single-reference scheme as the Type reader, applied to the party field.
			DReadCreatureField readParty = (br, obj) =>
			{
				int readType = 0;
				readType = br.ReadInt32();
				if (readType == -1) obj.s_Party = null;
				else if (readType == -2)
				{
					var tmpAnsiID = br.ReadInt64();
					if ((tmpAnsiID != 0) && ClassCreator.StaticObjects.ContainsKey(tmpAnsiID))
					{
						obj.s_Party = (Party)(ClassCreator.StaticObjects[tmpAnsiID]);
					}
					else
					{
						obj.s_Party = null;
					}
				}
				else if (br.ContainReadObject(readType)) obj.s_Party = (Party)br.GetReadObject(readType);
				else
				{
					obj.s_Party = ClassCreator.Create(br.ReadString()) as Party;
					if (obj.s_Party != null)
					{
						br.AddToReadObject(readType, obj.s_Party);
						obj.s_Party.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash(6853696622107739596, 3106272860860454435)] = readParty;
			ReadField[Utils.GetHash("s_Party", "Party")] = readParty;
		}

		/// <summary>
		/// Reads and writes s_Party directly, so setting Party changes what every serializer writes
		/// for the s_Party field.
		/// </summary>
		public Party Party 
		{ 
			get { return s_Party; }
			set { s_Party = value; }
		}

		public CreatureType Type = null;

		/// <summary>
		/// Taken from Type.Speed on every read, not stored on the creature.
		/// </summary>
		public int MovePoints
		{
			get
			{ 
				return Type.Speed;
			}
		}

		/// <summary>
		/// Returns a new one-element list holding Type.Event on each call.
		/// </summary>
		public System.Collections.Generic.List<EventType> GetEvents()
		{
			return new System.Collections.Generic.List<EventType>{ Type.Event};
		}

		public EventType GetEvent()
		{
			return Type.Event;
		}

		public override string EditorObjectName
		{
			get;
			set;
		}

		/// <summary>
		/// Containing objects check this value when they serialize a reference to a creature; a
		/// nonzero value makes them write only the id.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return Creature_ObjectID; }
		}

		public Party s_Party = null;
		/// <summary>
		/// The creation hook runs before any deserializer fills the fields, so a handler sees
		/// default values.
		/// </summary>
		public Creature()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
			// Always passes false for goInDeep to the base, whatever the caller asked for.
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
			// Unlike GetFieldList, this one forwards the caller's goInDeep unchanged.
			base.GetAbilityFieldList(list, goInDeep);
		}


		~Creature()
		{

		}

		/// <summary>
		/// Shallow copy: ID and the three references are copied as they are, so both creatures
		/// share the same AbItems list and later additions to one show in the other. A null source
		/// leaves this object unchanged.
		/// </summary>
		public void CopyFrom(Creature obj)
		{
			if (obj == null) return;

			ID = obj.ID;

			AbItems = obj.AbItems;
			Type = obj.Type;
			s_Party = obj.s_Party;
		}

		/// <summary>
		/// Deep copy with a fresh ID from Uin.NewUIN. References found in
		/// ClassCreator.StaticObjects under their Static_ObjectID are shared, and any other object
		/// is cloned through its own copy constructor. A null source leaves every field at its
		/// default.
		/// </summary>
		public Creature(Creature obj)
		{
			if (obj == null) return;

			ID = Uin.NewUIN;

			if (obj.AbItems != null)
			{
				AbItems = new System.Collections.Generic.List<clAbilityItem>();
				
				for(int i1 = 0; i1 < obj.AbItems.Count; i1++)
				{
					// Null elements are kept at their positions, so the copy has the same count
					// and ordering as the source.
					if (obj.AbItems[i1] != null)
					{
					        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i1].Static_ObjectID))
					        {
						        AbItems.Add(obj.AbItems[i1]);
					        }
					        else
					        {
						        AbItems.Add(new clAbilityItem(obj.AbItems[i1]));
					        }
					}
					else AbItems.Add(null);
				}
				
			}	
			else AbItems = null;

			if (obj.Type != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
				{
					Type = obj.Type;
				}
				else
				{
					Type = new CreatureType(obj.Type);
				}
			}	
			else Type = null;

			if (obj.s_Party != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.s_Party.Static_ObjectID))
				{
					s_Party = obj.s_Party;
				}
				else
				{
					s_Party = new Party(obj.s_Party);
				}
			}	
			else s_Party = null;

		}

		public override void Clear()
		{
			// Calls Clear on the referenced type and party objects themselves rather than dropping
			// the references, then clears the base state.
			Type.Clear();
			s_Party.Clear();
			base.Clear();
		}
		
		public Creature Clone()
		{
			// Goes through the copy constructor, so the clone gets a new ID and shares only
			// registered static objects.
			return new Creature(this);
		}
		

		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public override void SerializeToBinFileZip(string fileName)
		{
			// The compressed file is read back by DeserializeFromBinFileZip, which decompresses
			// before parsing.
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		public override byte[] SerializeBin()
		{
			// The returned bytes begin with the class name written by SerializeBin(GBufferWriter);
			// DeserializeBin(byte[]) skips that string before reading fields.
			byte[] data = null;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				data = bw.ToArray();
			}
			return data;
		}

		public override byte[] SerializeBinZip()
		{
			byte[] data = null;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				data = bw.ToArray();
				data = Utils.CompressData(data);
			}
			return data;
		}

		/// <summary>
		/// Fixed-order format: class name, ID, the AbItems count or -1, then one tag per element,
		/// the Type reference and the party reference. There are no field tags, so DeserializeBin
		/// must read in exactly this order, and adding a field means changing both methods
		/// together.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			int hash = 0;
			bw.Write("Creature");
			
			bw.Write(ID);

			if (AbItems != null)
			{
				bw.Write(AbItems.Count);
				for(int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
					{
					    // A registered static object is written as -2 followed by its id, and its
					    // body is not written.
					    if (AbItems[i1].Static_ObjectID != 0)
					    {
					        bw.Write(-2);
					        bw.Write(AbItems[i1].Static_ObjectID);
					    }
					    else
					    {
					        // A non-static object is written as its HashID. Its body follows only
					        // if this writer has not yet saved that hash, and the hash is marked
					        // before recursing, so a cycle back to this object writes just the
					        // hash.
					        hash = AbItems[i1].HashID;
					        bw.Write(hash);
					        if (!bw.ContainSavedObject(hash))
					        {
					            bw.AddToSaveObject(hash);
					            AbItems[i1].SerializeBin(bw);
					        };
					     }
					 }
					 else bw.Write(-1);
				 }
			 }
			 else bw.Write(-1);
			// The Type and party references use the same three encodings as list elements: -1 for
			// null, -2 plus a static id, or a hash with an optional body.
			if (Type != null)
			{
			    if (Type.Static_ObjectID != 0)
			    {
			        bw.Write(-2);
			        bw.Write(Type.Static_ObjectID);
			    }
			    else
			    {
			        hash = Type.HashID;
			        bw.Write(hash);
			        if (!bw.ContainSavedObject(hash))
			        {
			            bw.AddToSaveObject(hash);
			            Type.SerializeBin(bw);
			        };
			     }
			 }
			 else bw.Write(-1);
			if (s_Party != null)
			{
			    if (s_Party.Static_ObjectID != 0)
			    {
			        bw.Write(-2);
			        bw.Write(s_Party.Static_ObjectID);
			    }
			    else
			    {
			        hash = s_Party.HashID;
			        bw.Write(hash);
			        if (!bw.ContainSavedObject(hash))
			        {
			            bw.AddToSaveObject(hash);
			            s_Party.SerializeBin(bw);
			        };
			     }
			 }
			 else bw.Write(-1);
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			byte[] data = null;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				data = bw.ToArray();
			}
			return data;
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			byte[] data = null;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				data = bw.ToArray();
				data = Utils.CompressData(data);
			}
			return data;
		}

		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The Int32 written after the class name is read back by DeserializeBinVersionSafe as
			// the number of field records. Four records follow (ID, AbItems, Type, s_Party), so
			// adding a field means raising this number and registering a reader in ReadField.
			int hash = 0;
			// WRITE CLASS NAME
			bw.Write("Creature");
			// WRITE VERSION
			bw.Write(4);
			// Each record starts with two tag strings that match the keys registered in ReadField
			// for this field, followed by an Int32 holding the record's end position.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// WRITE SEEK POSITION
			var sdvig = bw.Position;
			// The current position is written as a placeholder and then overwritten with the end
			// position once the payload is known. For example, if the placeholder sits at 40 and
			// the payload ends at 52, 52 is written at 40 and writing continues at 52.
			bw.Write(sdvig);
			// WRITE DATA
			bw.Write(ID);
			// WRITE CURRENT POSITION
			int endpos = bw.Position;
			// GO TO SEEK POSITION
			bw.Position = sdvig;
			// WRITE "SDVIG" TO SEEK POSITION
			bw.Write(endpos);
			// RETURN TO CURRENT POSITION
			bw.Position = endpos;
			// The AbItems record holds the same payload as in SerializeBin, except that nested
			// objects are written with SerializeBinVersionSafe so they can be read field by field
			// as well.
			bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			// WRITE SEEK POSITION
			sdvig = bw.Position;
			bw.Write(sdvig);
			// WRITE DATA
			if (AbItems != null)
			{
			    bw.Write(AbItems.Count);
			    for(int i1 = 0; i1 < AbItems.Count; i1++)
			    {
			        if (AbItems[i1] != null)
			        {
			            if (AbItems[i1].Static_ObjectID != 0)
			            {
			                bw.Write(-2);
			                bw.Write(AbItems[i1].Static_ObjectID);
			            }
			            else
			            {
			                hash = AbItems[i1].HashID;
			                bw.Write(hash);
			                if (!bw.ContainSavedObject(hash))
			                {
			                    bw.AddToSaveObject(hash);
			                    AbItems[i1].SerializeBinVersionSafe(bw);
			                };
			             }
			         }
			         else bw.Write(-1);
			     }
			 }
			 else bw.Write(-1);
			// WRITE CURRENT POSITION
			endpos = bw.Position;
			// GO TO SEEK POSITION
			bw.Position = sdvig;
			// WRITE "SDVIG" TO SEEK POSITION
			bw.Write(endpos);
			// RETURN TO CURRENT POSITION
			bw.Position = endpos;
			// The Type record follows the same placeholder and back-patch steps as the records
			// above it.
			bw.Write(Utils.GetHash(2242012416274079896, 1315760028363062114));
			bw.Write(Utils.GetHash("Type", "CreatureType"));
			// WRITE SEEK POSITION
			sdvig = bw.Position;
			bw.Write(sdvig);
			// WRITE DATA
			if (Type != null)
			{
			    if (Type.Static_ObjectID != 0)
			    {
			        bw.Write(-2);
			        bw.Write(Type.Static_ObjectID);
			    }
			    else
			    {
			        hash = Type.HashID;
			        bw.Write(hash);
			        if (!bw.ContainSavedObject(hash))
			        {
			            bw.AddToSaveObject(hash);
			            Type.SerializeBinVersionSafe(bw);
			        };
			     }
			 }
			 else bw.Write(-1);
			// WRITE CURRENT POSITION
			endpos = bw.Position;
			// GO TO SEEK POSITION
			bw.Position = sdvig;
			// WRITE "SDVIG" TO SEEK POSITION
			bw.Write(endpos);
			// RETURN TO CURRENT POSITION
			bw.Position = endpos;
			// The party record is the last of the four counted in the header.
			bw.Write(Utils.GetHash(6853696622107739596, 3106272860860454435));
			bw.Write(Utils.GetHash("s_Party", "Party"));
			// WRITE SEEK POSITION
			sdvig = bw.Position;
			bw.Write(sdvig);
			// WRITE DATA
			if (s_Party != null)
			{
			    if (s_Party.Static_ObjectID != 0)
			    {
			        bw.Write(-2);
			        bw.Write(s_Party.Static_ObjectID);
			    }
			    else
			    {
			        hash = s_Party.HashID;
			        bw.Write(hash);
			        if (!bw.ContainSavedObject(hash))
			        {
			            bw.AddToSaveObject(hash);
			            s_Party.SerializeBinVersionSafe(bw);
			        };
			     }
			 }
			 else bw.Write(-1);
			// WRITE CURRENT POSITION
			endpos = bw.Position;
			// GO TO SEEK POSITION
			bw.Position = sdvig;
			// WRITE "SDVIG" TO SEEK POSITION
			bw.Write(endpos);
			// RETURN TO CURRENT POSITION
			bw.Position = endpos;
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file returns without error and leaves the object unchanged.
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data)
		{
			// The first string in the buffer is the class name written by SerializeBin; it is read
			// and discarded before the fields.
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			byte[] newdata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(newdata))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Mirrors SerializeBin field by field. It replaces every field, including a new AbItems
		/// list, and expects the class name to have been read already, either by the byte-array
		/// overload or by the reader of a containing object.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int readType = 0;
			int count = 0;
			ID = br.ReadInt64();
			count = br.ReadInt32();
			if (count == -1) AbItems = null;
			else
			{
				AbItems = new System.Collections.Generic.List<clAbilityItem>();
				for (int i1 = 0; i1 < count; i1++)
				{
					readType = br.ReadInt32();
					if (readType == -1) AbItems.Add(null);
					else if (readType == -2)
					{
						var tmpAnsiID = br.ReadInt64();
						if ((tmpAnsiID != 0) && ClassCreator.StaticObjects.ContainsKey(tmpAnsiID))
						{
							AbItems.Add((clAbilityItem)(ClassCreator.StaticObjects[tmpAnsiID]));
						}
						else
						{
							AbItems.Add(null);
						}
					} 
					else if (br.ContainReadObject(readType)) AbItems.Add((clAbilityItem)br.GetReadObject(readType));
					else
					{
						// Class names that ClassCreator cannot build into a clAbilityItem leave a
						// null element.
						clAbilityItem createField = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (createField != null)
						{
							// Registration comes before reading the body so that shared and cyclic
							// references inside the body resolve to this instance.
							br.AddToReadObject(readType, createField);
							createField.DeserializeBin(br);
						}
						AbItems.Add(createField);
					}
				}
			}
			// The Type reference follows the list and uses the same tag scheme.
			readType = br.ReadInt32();
			if (readType == -1) Type = null;
			else if (readType == -2)
			{
				var tmpAnsiID = br.ReadInt64();
				if ((tmpAnsiID != 0) && ClassCreator.StaticObjects.ContainsKey(tmpAnsiID))
				{
					Type = (CreatureType)(ClassCreator.StaticObjects[tmpAnsiID]);
				}
				else
				{
					Type = null;
				}
			} 
			else if (br.ContainReadObject(readType)) Type = (CreatureType)br.GetReadObject(readType);
			else
			{
				Type = ClassCreator.Create(br.ReadString()) as CreatureType;
				if (Type != null)
				{
					br.AddToReadObject(readType, Type);
					Type.DeserializeBin(br);
				}
			}
			// The party reference comes last, matching the order SerializeBin writes.
			readType = br.ReadInt32();
			if (readType == -1) s_Party = null;
			else if (readType == -2)
			{
				var tmpAnsiID = br.ReadInt64();
				if ((tmpAnsiID != 0) && ClassCreator.StaticObjects.ContainsKey(tmpAnsiID))
				{
					s_Party = (Party)(ClassCreator.StaticObjects[tmpAnsiID]);
				}
				else
				{
					s_Party = null;
				}
			} 
			else if (br.ContainReadObject(readType)) s_Party = (Party)br.GetReadObject(readType);
			else
			{
				s_Party = ClassCreator.Create(br.ReadString()) as Party;
				if (s_Party != null)
				{
					br.AddToReadObject(readType, s_Party);
					s_Party.DeserializeBin(br);
				}
			}
		}

		/// <summary>
		/// Skips the class name, then builds and fills a new creature.
		/// </summary>
		public static Creature DeserializeObject(byte[] data)
		{
			Creature obj = null;
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				obj = DeserializeObject(br);
			}
			return obj;
		}

		public static Creature DeserializeObject(GBufferReader br)
		{
			// The new instance raises OnObjectCreated before its fields are read.
			Creature obj = new Creature();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the record count and then each record. Any exception is logged through
		/// Error.AddError and turns the result false; records read before the failure keep their
		/// values. The class name must already have been consumed.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool isOk = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i1 = 0; i1 < fieldCount; i1++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception e)
			{
				isOk = false;
				Error.AddError(e.Message, "");
			}
			return isOk;
		}

		/// <summary>
		/// A record is a first tag, a second tag, an Int32 end offset, and then the payload. The
		/// first tag is tried in ReadField, then the second; if neither is known, the reader jumps
		/// to the end offset, which skips a field this class no longer has. When a reader is found,
		/// the offset is not used, so that reader must consume exactly its payload.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldHashID = br.ReadString();
			string fieldName = br.ReadString();
			int fieldOffset = br.ReadInt32();
			if (ReadField.ContainsKey(fieldHashID)) ReadField[fieldHashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Creature." + fieldName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Creature." + fieldName + " not found. Goto next field.", "");
					br.Position = fieldOffset;
				}
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				// Decompresses the file contents and then parses them as version-tolerant bytes.
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			// Skips the class name string before handing the reader to the record loop.
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] newdata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(newdata))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// The result of the record loop is dropped, so a partly read object is still returned.
		/// </summary>
		public static Creature DeserializeObjectVersionSafe(byte[] data)
		{
			Creature obj = null;
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				obj = DeserializeObjectVersionSafe(br);
			}
			return obj;
		}

		public static Creature DeserializeObjectVersionSafe(GBufferReader br)
		{
			Creature obj = new Creature();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		
		/// <summary>
		/// Sizes the progress total for Save by counting one unit per item Save will write: the
		/// opening and closing items, ID when nonzero, the list's open, count and end items, one
		/// per element or shared reference, and the nested objects' own counts. It uses the same
		/// ObjectID tests and ObjSet deduplication as Save, so both must change together.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
					{
					    if (AbItems[i1].clAbilityItem_ObjectID != 0)
					    {
					        pc.IncMax(1);
					    }
					    else
					    {
					        // An object counted once is not recounted; a second reference to it
					        // adds one unit, matching the single hash item Save writes for it.
					        if (!pc.ObjSet.Contains(AbItems[i1].GetHashCode()))
					        {
					            pc.ObjSet.Add(AbItems[i1].GetHashCode());
					            AbItems[i1].CalcMaxSize(pc);
					        }
					        else pc.IncMax(1);
					    }
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Type != null)
			{
			    if (Type.CreatureType_ObjectID != 0)
			    {
			        pc.IncMax(1);
			    }
			    else
			    {
			        if (!pc.ObjSet.Contains(Type.GetHashCode()))
			        {
			            pc.ObjSet.Add(Type.GetHashCode());
			            Type.CalcMaxSize(pc);
			        }
			        else pc.IncMax(1);
			    }
			}
			if (s_Party != null)
			{
			    if (s_Party.Party_ObjectID != 0)
			    {
			        pc.IncMax(1);
			    }
			    else
			    {
			        if (!pc.ObjSet.Contains(s_Party.GetHashCode()))
			        {
			            pc.ObjSet.Add(s_Party.GetHashCode());
			            s_Party.CalcMaxSize(pc);
			        }
			        else pc.IncMax(1);
			    }
			}
			pc.MaxValue++;
		}
		
		/// <summary>
		/// When a progress tracker is given, its total is computed before writing. The whole text
		/// is built in memory and written to the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The text format identifies objects by their uint GetHashCode, which is the HashID.
				Save(fs, "Creature", "331D38BD0806C306", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}
		
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// Unlike Save, this hands the file name to FileStringSaver and writes the text
			// straight to it.
			using (FileStringSaver sw = new FileStringSaver(fileName, prg))
			{
				Save(sw, "Creature", "331D38BD0806C306", ((uint)GetHashCode()).ToString());
			}
		}
		
		/// <summary>
		/// Writes an 'O' item opening this object, with field and class ids when objID is
		/// non-empty, then one 'P' item or nested block per field, and an 'E' item with objID. Load
		/// matches fields by the FieldID strings written here, so those literals must stay
		/// identical in both methods.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			if (objID != "") fs.Write(new FSItem('O'){Name = objName, FieldType="Class", ClassID="331D38BD0806C306", FieldID=objID, KeyValue = key, Hash = objHash});
			else fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			// A zero ID is not written, and Load then leaves the existing ID as it is.
			if (ID != 0) fs.Write(new FSItem('P'){Name = "ID", FieldType="Long", FieldID="31826FA7165422C5", Value = ID.ToString()});
			if (AbItems != null)
			{
				// The list block's hash comes from the list object itself, while each element's
				// hash comes from the element.
				fs.Write(new FSItem('O'){Name = "AbItems", FieldID="1759FEC925AAF072", ListType="List", FieldType="Class", ClassID="3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType="Int", Value = AbItems.Count.ToString()});
				for (int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
					{
					    // Static items are written by id only; other items are written in full on
					    // first sight and as a hash item afterwards, using fs.ObjSet, which is
					    // updated before recursing.
					    if (AbItems[i1].clAbilityItem_ObjectID != 0)
					    {
					        fs.Write(new FSItem('P'){Name="AbItems[" + i1 + "]", StaticID = AbItems[i1].clAbilityItem_ObjectID.ToString()});
					    }
					    else
					    {
					        if (!fs.ObjSet.Contains(AbItems[i1].GetHashCode()))
					        {
					            fs.ObjSet.Add(AbItems[i1].GetHashCode());
					            AbItems[i1].Save(fs, "AbItems[" + i1 + "]", "", ((uint)AbItems[i1].GetHashCode()).ToString());
					        }
					        else fs.Write(new FSItem('P'){Name="AbItems[" + i1 + "]", Hash = ((uint)AbItems[i1].GetHashCode()).ToString()});
					    }
					}
					else fs.Write(new FSItem('P'){Name="AbItems[" + i1 + "]", Value = "null"});
				}
				fs.Write(new FSItem('E'){Name = "AbItems", FieldID="1759FEC925AAF072"});
			}
			if (Type != null)
			{
			    if (Type.CreatureType_ObjectID != 0)
			    {
			        fs.Write(new FSItem('P'){Name = "Type", ClassID="124284C64C3CFB62", FieldType="Class", FieldID="1F1D3A69F6082098", StaticID = Type.CreatureType_ObjectID.ToString()});
			    }
			    else
			    {
			        if (!fs.ObjSet.Contains(Type.GetHashCode()))
			        {
			            fs.ObjSet.Add(Type.GetHashCode());
			            // A first-seen Type is written as a nested block that carries its field
			            // id, so Load can dispatch to it.
			            Type.Save(fs, "Type", "1F1D3A69F6082098",  ((uint)Type.GetHashCode()).ToString());
			        }
			        else fs.Write(new FSItem('P'){Name = "Type"
			, Hash = ((uint)Type.GetHashCode()).ToString(), ClassID="124284C64C3CFB62", FieldType="Class", FieldID="1F1D3A69F6082098"});
			    }
			}
			if (s_Party != null)
			{
			    if (s_Party.Party_ObjectID != 0)
			    {
			        fs.Write(new FSItem('P'){Name = "s_Party", ClassID="2B1BB2B58F061623", FieldType="Class", FieldID="5F1D38C3EF06C5CC", StaticID = s_Party.Party_ObjectID.ToString()});
			    }
			    else
			    {
			        if (!fs.ObjSet.Contains(s_Party.GetHashCode()))
			        {
			            fs.ObjSet.Add(s_Party.GetHashCode());
			            // Same first-sight rule as Type, using the party's own field and class
			            // ids.
			            s_Party.Save(fs, "s_Party", "5F1D38C3EF06C5CC",  ((uint)s_Party.GetHashCode()).ToString());
			        }
			        else fs.Write(new FSItem('P'){Name = "s_Party"
			, Hash = ((uint)s_Party.GetHashCode()).ToString(), ClassID="2B1BB2B58F061623", FieldType="Class", FieldID="5F1D38C3EF06C5CC"});
			    }
			}
			fs.Write(new FSItem('E'){Name="" + objName + "", FieldID = objID});
		}
		
		/// <summary>
		/// A missing file returns quietly; otherwise the whole file is read and parsed from memory.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				
				using(var fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}
		
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Reads items until an 'E' item or the end of the file and dispatches on FieldID. Nested
		/// blocks are consumed by their own handlers, so the first 'E' this loop sees is the one
		/// that closes this object. Items with unknown field ids are ignored.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!(sr.EndFile))
			{
				FSItem fi = sr.Read();
				if (fi.Mode == 'E') return;
				switch (fi.FieldID)
				{
					case "31826FA7165422C5":
						if (fi.FieldType == "Long")
						{
							// On a type mismatch the loader reads forward until an 'E' item
							// carrying this field id or the end of the file.
							ID = fi.AsLong();
						} 
						else
						{
							FSItem fiT2=fi;
							if (!(((fiT2.Mode=='E')&&(fiT2.FieldID=="31826FA7165422C5"))))
							{
								do
								{
									fiT2=sr.Read();
								}while(!(((((fiT2.Mode=='E')&&(fiT2.FieldID=="31826FA7165422C5"))||(sr.EndFile))))) ;
							}
						}
						break;
					case "1759FEC925AAF072":
						var fiAbItems = fi;
						if ((fi.ListType == "List") && (fi.FieldType == "Class") && fi.ClassID == "3B59FE6DC544EA69")
						{
							// The item after the list header is the Count item. The list is
							// pre-filled with that many nulls, and a count that fails to parse
							// gives zero and an empty list.
							fiAbItems = sr.Read();
							int countAbItems;
							int.TryParse(fiAbItems.Value, out countAbItems);
							AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[countAbItems]);
							for (int i1 = 0; i1<countAbItems; i1++)
							{
								fiAbItems = sr.Read();
								// An 'E' item for the list ends the loop early, leaving the
								// remaining slots null.
								if ((fiAbItems.Mode == 'E')&&(fiAbItems.FieldID == "1759FEC925AAF072")) break;
								long listTypeID1 = 0;
								uint listTypeHashID1 = 0;
								clAbilityItem listTypeRead1 = null;
								// Each element is resolved in order: a nonzero StaticID found in
								// StaticObjects; otherwise a nonzero Hash already loaded by this
								// loader; otherwise, only for an 'O' item, a new clAbilityItem
								// that loads its own block. An unresolved 'P' item leaves null.
								if (!string.IsNullOrEmpty(fiAbItems.StaticID) && (fiAbItems.StaticID != "0"))
								    if(!long.TryParse(fiAbItems.StaticID, out listTypeID1)) {;}
								if ((listTypeID1!=0) && ClassCreator.StaticObjects.ContainsKey(listTypeID1))
								{
									listTypeRead1 = (clAbilityItem)(ClassCreator.StaticObjects[listTypeID1]);
								}
								else
								{
								    if (!string.IsNullOrEmpty(fiAbItems.Hash) && (fiAbItems.Hash != "0"))
								        if(!uint.TryParse(fiAbItems.Hash, out listTypeHashID1)) {;}
									if ((listTypeHashID1!=0) && (sr.Exists(listTypeHashID1)))
									{
									    listTypeRead1 = (clAbilityItem)sr.Objects[listTypeHashID1];
									}
									else
									{
									    if (fiAbItems.Mode!='P')
									    {
									        listTypeRead1 = new clAbilityItem();
									        // Registering under the hash before Load lets later
									        // hash items, and references inside the element's own
									        // block, get this instance.
									        if (listTypeHashID1!=0) sr.Objects[listTypeHashID1] = listTypeRead1;
									        listTypeRead1.Load(sr);
									    }
									}
								}
								AbItems[i1] = listTypeRead1;
							}
						}
						// Consumes up to the list's closing item. For example, with two elements
						// the last item read is the second element, so the loader reads on to the
						// 'E' item that Save writes after the list.
						FSItem fiT6=fiAbItems;
						if (!(((fiT6.Mode=='E')&&(fiT6.FieldID=="1759FEC925AAF072"))))
						{
							do
							{
								fiT6=sr.Read();
							}while(!(((((fiT6.Mode=='E')&&(fiT6.FieldID=="1759FEC925AAF072"))||(sr.EndFile))))) ;
						}
						break;
					case "1F1D3A69F6082098":
						var fiType = fi;
						// Type is accepted only when the item is a class with the expected class
						// id; anything else is skipped to the end of the field.
						if ((fi.FieldType == "Class") && fi.ClassID == "124284C64C3CFB62")
						{
							if ((fiType.Mode == 'E')&&(fiType.FieldID == "1F1D3A69F6082098"))
							{
								continue;
							}
							long varTypeID1 = 0;
							uint varTypeHashID1 = 0;
							CreatureType varTypeRead1 = null;
							// Same resolution order as list elements: static id first, then a
							// known hash, then a new CreatureType loaded from a nested 'O' block.
							if (!string.IsNullOrEmpty(fiType.StaticID) && (fiType.StaticID != "0"))
							    if(!long.TryParse(fiType.StaticID, out varTypeID1)) {;}
							if ((varTypeID1!=0) && ClassCreator.StaticObjects.ContainsKey(varTypeID1))
							{
								varTypeRead1 = (CreatureType)(ClassCreator.StaticObjects[varTypeID1]);
							}
							else
							{
							    if (!string.IsNullOrEmpty(fiType.Hash) && (fiType.Hash != "0"))
							        if(!uint.TryParse(fiType.Hash, out varTypeHashID1)) {;}
								if ((varTypeHashID1!=0) && (sr.Exists(varTypeHashID1)))
								{
								    varTypeRead1 = (CreatureType)sr.Objects[varTypeHashID1];
								}
								else
								{
								    if (fiType.Mode!='P')
								    {
								        varTypeRead1 = new CreatureType();
								        if (varTypeHashID1!=0) sr.Objects[varTypeHashID1] = varTypeRead1;
								        varTypeRead1.Load(sr);
								    }
								}
							}
							Type = varTypeRead1;
						}
						else
						{
							FSItem fiT4=fiType;
							if (!(((fiT4.Mode=='E')&&(fiT4.FieldID=="1F1D3A69F6082098"))))
							{
								do
								{
									fiT4=sr.Read();
								}while(!(((((fiT4.Mode=='E')&&(fiT4.FieldID=="1F1D3A69F6082098"))||(sr.EndFile))))) ;
							}
						}
						break;
					case "5F1D38C3EF06C5CC":
						var fiParty = fi;
						// The party is resolved with the same rules as Type, against the party's
						// own class id.
						if ((fi.FieldType == "Class") && fi.ClassID == "2B1BB2B58F061623")
						{
							if ((fiParty.Mode == 'E')&&(fiParty.FieldID == "5F1D38C3EF06C5CC"))
							{
								continue;
							}
							long varPartyID1 = 0;
							uint varPartyHashID1 = 0;
							Party varPartyRead1 = null;
							if (!string.IsNullOrEmpty(fiParty.StaticID) && (fiParty.StaticID != "0"))
							    if(!long.TryParse(fiParty.StaticID, out varPartyID1)) {;}
							if ((varPartyID1!=0) && ClassCreator.StaticObjects.ContainsKey(varPartyID1))
							{
								varPartyRead1 = (Party)(ClassCreator.StaticObjects[varPartyID1]);
							}
							else
							{
							    if (!string.IsNullOrEmpty(fiParty.Hash) && (fiParty.Hash != "0"))
							        if(!uint.TryParse(fiParty.Hash, out varPartyHashID1)) {;}
								if ((varPartyHashID1!=0) && (sr.Exists(varPartyHashID1)))
								{
								    varPartyRead1 = (Party)sr.Objects[varPartyHashID1];
								}
								else
								{
								    if (fiParty.Mode!='P')
								    {
								        varPartyRead1 = new Party();
								        if (varPartyHashID1!=0) sr.Objects[varPartyHashID1] = varPartyRead1;
								        varPartyRead1.Load(sr);
								    }
								}
							}
							s_Party = varPartyRead1;
						}
						else
						{
							FSItem fiT5=fiParty;
							if (!(((fiT5.Mode=='E')&&(fiT5.FieldID=="5F1D38C3EF06C5CC"))))
							{
								do
								{
									fiT5=sr.Read();
								}while(!(((((fiT5.Mode=='E')&&(fiT5.FieldID=="5F1D38C3EF06C5CC"))||(sr.EndFile))))) ;
							}
						}
						break;
					default:
						break;
					}
				}
		}
		
		/// <summary>
		/// Parses the text, finds the "Creature" object, and patches this instance only if that
		/// object has fields. The parsed root is freed in the finally block even when patching
		/// throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader gs = new GStringReader(data))
			{
				if (gs.RootObject != null)
				{
					ReadItem xRoot = gs.RootObject.ReadObject("Creature");
					try
					{
						if (xRoot != null) if (xRoot.Fields != null) if (xRoot.Fields.Count > 0)
						    {
						        LoadMod(xRoot);
						    }
					}
					catch(System.Exception ex)
					{
						throw ex;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Patches only what the mod names: ID if present, ability items matched by StaticObjectID,
		/// and Type and party either replaced by a ValueID lookup in AllStaticObjects or patched in
		/// place. An unknown or zero ValueID leaves the current reference.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int listCount = 0;
			long staticClassID = 0;
			ReadItem staticClassLink = null;
			ReadItem readList = null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			readList = sr.ReadObject("AbItems");
			if (readList != null)
			{
				foreach(var item in readList.Fields)
				{
					long Static_ObjectID = 0;
					if (item.Value.Exists("StaticObjectID")) Static_ObjectID = item.Value.ReadInt64("StaticObjectID");
					// Mod entries with no StaticObjectID, or with zero, are ignored.
					if (Static_ObjectID != 0)
					{
						clAbilityItem readObject = null;
						// This throws if AbItems is null, and only elements
						// matching by Static_ObjectID are patched. New items are appended only
						// when the mod has an AbItems entry, and are then registered as static
						// objects under the id they carry.
						foreach(clAbilityItem tmpObj in AbItems)
						{
							if (tmpObj != null && tmpObj.Static_ObjectID == Static_ObjectID)
							{
								readObject = tmpObj;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								readObject = new clAbilityItem();
								readObject.LoadMod(item.Value);
								AbItems.Add(readObject);
								if (item.Value.Exists("StaticObjectID"))
								{
									readObject.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
									// Both registries are written, replacing any object already
									// stored under that id.
									ClassCreator.StaticObjects[readObject.clAbilityItem_ObjectID] = readObject;
									ClassCreator.AllStaticObjects[readObject.clAbilityItem_ObjectID] = readObject;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Type"))
			{
				staticClassLink = sr.ReadObject("Type");
				if (staticClassLink != null)
				{
					if (staticClassLink.Exists("ValueID"))
					{
						staticClassID = staticClassLink.ReadInt64("ValueID");
						if ((staticClassID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticClassID)) Type = (CreatureType)(ClassCreator.AllStaticObjects[staticClassID]);
					}
					else
					{
						// If the link has no ValueID, staticClassLink is applied to the existing
						// Type; a null Type throws here.
						Type.LoadMod(staticClassLink);
					}
				}
			}
			if (sr.Exists("s_Party"))
			{
				staticClassLink = sr.ReadObject("s_Party");
				if (staticClassLink != null)
				{
					if (staticClassLink.Exists("ValueID"))
					{
						staticClassID = staticClassLink.ReadInt64("ValueID");
						if ((staticClassID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticClassID)) s_Party = (Party)(ClassCreator.AllStaticObjects[staticClassID]);
					}
					else
					{
						s_Party.LoadMod(staticClassLink);
					}
				}
			}
		}
		
		/// <summary>
		/// Same parsing and freeing as LoadMod(string), but the patch goes through InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader gs = new GStringReader(data))
			{
				if (gs.RootObject != null)
				{
					ReadItem xRoot = gs.RootObject.ReadObject("Creature");
					try
					{
						if (xRoot != null) if (xRoot.Fields != null) if (xRoot.Fields.Count > 0)
						    {
						        InitMod(xRoot);
						    }
					}
					catch(System.Exception ex)
					{
						throw ex;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// A narrower pass than LoadMod: ID is never read, matching ability items are updated
		/// through their own InitMod with nothing appended, and Type and party are only replaced by
		/// ValueID lookups, never patched in place.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int listCount = 0;
			long staticClassID = 0;
			ReadItem staticClassLink = null;
			ReadItem readList = null;
			readList = sr.ReadObject("AbItems");
			if (readList != null)
			{
				foreach(var item in readList.Fields)
				{
					long Static_ObjectID = 0;
					if (item.Value.Exists("StaticObjectID")) Static_ObjectID = item.Value.ReadInt64("StaticObjectID");
					if (Static_ObjectID != 0)
					{
						clAbilityItem readObject = null;
						foreach(clAbilityItem tmpObj in AbItems)
						{
							if (tmpObj != null && tmpObj.Static_ObjectID == Static_ObjectID)
							{
								readObject = tmpObj;
								break;
							}
						}
						if (readObject != null)
						{
							readObject.InitMod(item.Value);
						}
					}
				}
			}
			if (sr.Exists("Type"))
			{
				staticClassLink = sr.ReadObject("Type");
				if (staticClassLink != null)
				{
					if (staticClassLink.Exists("ValueID"))
					{
						staticClassID = staticClassLink.ReadInt64("ValueID");
						if ((staticClassID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticClassID)) Type = (CreatureType)(ClassCreator.AllStaticObjects[staticClassID]);
					}
				}
			}
			if (sr.Exists("s_Party"))
			{
				staticClassLink = sr.ReadObject("s_Party");
				if (staticClassLink != null)
				{
					if (staticClassLink.Exists("ValueID"))
					{
						staticClassID = staticClassLink.ReadInt64("ValueID");
						if ((staticClassID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticClassID)) s_Party = (Party)(ClassCreator.AllStaticObjects[staticClassID]);
					}
				}
			}
		}
		
		public override System.String Serialize(string tag_name)
		{
			// An empty tag name defaults to the class name.
			if (tag_name == "") tag_name = "Creature";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Writes this object under tag_name, starting with the ClassID field that Deserialize
		/// checks. References are written as an ObjectID field for static objects, or as a Hash
		/// field followed by an inline object only on first sight, tracked in sw.ObjSet. Null list
		/// elements write nothing, and Deserialize leaves those slots null because it pre-sizes the
		/// list.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "Creature";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize reads the fields only when this value matches the one it expects.
			sw.WriteField("ClassID", 3683162454793569030);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for(int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
					{
					    if (AbItems[i1].clAbilityItem_ObjectID != 0)
					    {
					        sw.WriteField("AbItems[" + i1 + "].ObjectID", AbItems[i1].clAbilityItem_ObjectID);
					    }
					    else
					    {
					        // The hash written here is GetHashCode, read back with ReadInt32 as
					        // the key into the reader's object map.
					        sw.WriteField("AbItems[" + i1 + "].Hash", AbItems[i1].GetHashCode());
					        if (!sw.ObjSet.Contains(AbItems[i1].GetHashCode()))
					        {
					            AbItems[i1].Serialize(sw, "AbItems[" + i1 + "]");
					            sw.ObjSet.Add(AbItems[i1].GetHashCode());
					        }
					    }
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (Type != null)
			{
			    if (Type.CreatureType_ObjectID != 0)
			    {
			        sw.WriteField("Type.ObjectID", Type.CreatureType_ObjectID);
			    }
			    else
			    {
			        sw.WriteField("Type.Hash", Type.GetHashCode());
			        if (!sw.ObjSet.Contains(Type.GetHashCode()))
			        {
			            Type.Serialize(sw, "Type");
			            sw.ObjSet.Add(Type.GetHashCode());
			        }
			    }
			}
			if (s_Party != null)
			{
			    if (s_Party.Party_ObjectID != 0)
			    {
			        sw.WriteField("s_Party.ObjectID", s_Party.Party_ObjectID);
			    }
			    else
			    {
			        sw.WriteField("s_Party.Hash", s_Party.GetHashCode());
			        if (!sw.ObjSet.Contains(s_Party.GetHashCode()))
			        {
			            s_Party.Serialize(sw, "s_Party");
			            sw.ObjSet.Add(s_Party.GetHashCode());
			        }
			    }
			}
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null when there is no root, the tag is missing or it has no fields. When ClassID
		/// does not match, it returns a creature with default fields instead. The root is freed in
		/// the finally block either way.
		/// </summary>
		public static Creature Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "Creature";
			using(GStringReader gs = new GStringReader(data))
			{
				if (gs.RootObject != null)
				{
					ReadItem xRoot = gs.RootObject.ReadObject(tag_name);
					try
					{
						if (xRoot != null) if (xRoot.Fields != null) if (xRoot.Fields.Count > 0)
						    {
						        Creature result1 = new Creature();
						        long c1 = xRoot.ReadInt64("ClassID");
						        if (c1 == 3683162454793569030)
						        result1.Deserialize(xRoot, isStatic);
						        return result1;
						    }
					}
					catch(System.Exception ex)
					{
						throw ex;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Resets AbItems to an empty list and both references to null first, so fields missing
		/// from the input end up empty, and a null ReadItem leaves exactly that state.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new System.Collections.Generic.List<clAbilityItem>();
			Type = null;
			s_Party = null;
			if (sr != null)
			{
				int listHashID = 0;
				long staticClassID = 0;
				ReadItem readList = null;
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					// With isStatic, this creature is registered in AllStaticObjects under its id
					// unless another object already holds that id.
					Creature_ObjectID = sr.ReadInt64("StaticObjectID");
					if ((Creature_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(Creature_ObjectID)) ClassCreator.AllStaticObjects[Creature_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				readList = sr.ReadObject("AbItems");
				if (readList != null)
				{
					int count = readList.ReadInt32("Count");
					AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[count]);
					for(int i1 = 0; i1 < count; i1++)
					{
						// An ObjectID entry is resolved only through StaticObjects, and an unknown
						// id leaves the slot null.
						if (readList.Exists("AbItems[" + i1 + "].ObjectID"))
						{
							staticClassID = readList.ReadInt64("AbItems[" + i1 + "].ObjectID");
							if ((staticClassID != 0) && ClassCreator.StaticObjects.ContainsKey(staticClassID)) AbItems[i1] = (clAbilityItem)(ClassCreator.StaticObjects[staticClassID]);
						}
						else 
						if (readList.Exists("AbItems[" + i1 + "]") || readList.Exists("AbItems[" + i1 + "].Hash"))
						{
							// Otherwise the hash is looked up among objects this reader has
							// already built. For example, if slots 0 and 1 share hash H, slot 0
							// builds the object from its inline block and registers H, and slot 1
							// then finds H and gets the same instance.
							listHashID = readList.ReadInt32("AbItems[" + i1 + "].Hash");
							if ((listHashID != 0) && (readList.StringReader.Exists(listHashID)))
							{
								AbItems[i1] = (clAbilityItem)(readList.StringReader.Objects[listHashID]);
							}
							else
							{
								AbItems[i1] = new clAbilityItem();
								var listItem = readList.ReadObject("AbItems[" + i1 + "]");
								AbItems[i1].Deserialize(listItem, isStatic);
								if (listHashID != 0) readList.StringReader.Objects[listHashID] = AbItems[i1];
							}
						}
					}
				}
				// Type uses the same order as list elements: an ObjectID lookup, then a known
				// hash, then a new object built from the inline block.
				if (sr.Exists("Type.ObjectID"))
				{
					staticClassID = sr.ReadInt64("Type.ObjectID");
					if ((staticClassID != 0) && ClassCreator.StaticObjects.ContainsKey(staticClassID)) Type = (CreatureType)(ClassCreator.StaticObjects[staticClassID]);
				}
				else 
				if (sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
					listHashID = sr.ReadInt32("Type.Hash");
					if ((listHashID != 0) && (sr.StringReader.Exists(listHashID)))
					{
						Type = (CreatureType)(sr.StringReader.Objects[listHashID]);
					}
					else
					{
						Type = new CreatureType();
						var listItem = sr.ReadObject("Type");
						Type.Deserialize(listItem, isStatic);
						if (listHashID != 0) sr.StringReader.Objects[listHashID] = Type;
					}
				}
				// The party is resolved with the same ObjectID, hash and inline-block order as
				// Type.
				if (sr.Exists("s_Party.ObjectID"))
				{
					staticClassID = sr.ReadInt64("s_Party.ObjectID");
					if ((staticClassID != 0) && ClassCreator.StaticObjects.ContainsKey(staticClassID)) s_Party = (Party)(ClassCreator.StaticObjects[staticClassID]);
				}
				else 
				if (sr.Exists("s_Party") || sr.Exists("s_Party.Hash"))
				{
					listHashID = sr.ReadInt32("s_Party.Hash");
					if ((listHashID != 0) && (sr.StringReader.Exists(listHashID)))
					{
						s_Party = (Party)(sr.StringReader.Objects[listHashID]);
					}
					else
					{
						s_Party = new Party();
						var listItem = sr.ReadObject("s_Party");
						s_Party.Deserialize(listItem, isStatic);
						if (listHashID != 0) sr.StringReader.Objects[listHashID] = s_Party;
					}
				}
			}
		}
	}
}
