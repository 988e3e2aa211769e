/*
 * Defines a Location subtype that adds a creature, an integer Population and a base event, and
 * carries it through five persistence paths: a fixed-order binary stream, a keyed binary stream
 * whose fields can be matched by either of two keys or skipped, an item stream written by
 * FileStringSaver and read by FileStringLoader, a named-field text form built with GStringWriter
 * and GStringReader, and mod patches applied from ReadItem trees. In each writer an object-valued
 * field is stored as a ClassCreator registry id, as a back-reference to an object already written
 * in the same run, or as a full nested body, so objects shared within one save come back shared.
 * The readers look objects up in ClassCreator.StaticObjects or AllStaticObjects and in a
 * per-reader table filled as bodies are read. Each reader must see the shape its own writer
 * produced: SerializeBin with DeserializeBin, SerializeBinVersionSafe with the ReadField table,
 * Save with Load, and Serialize with Deserialize.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace LogicEngine
{
	/// <summary>
	/// Location subtype whose Type, Coord, Level, Visibility, ID and AbItems fields are declared
	/// outside this class; it adds Creature, Population and BaseEvent, and every writer and reader
	/// below handles all nine in one order: Type, Coord, Level, Visibility, ID, AbItems, Creature,
	/// Population, BaseEvent.
	/// </summary>
	public class Dwelling : Location, IHaveEvents, ISerializeBin
	{
		/// <summary>
		/// Invoked by the parameterless constructor with the new instance before any field is
		/// loaded, so handlers see default values; the static DeserializeObject,
		/// DeserializeObjectVersionSafe and Deserialize helpers trigger it because they build
		/// through that constructor, while the copy constructor does not.
		/// </summary>
		public static System.Action<Dwelling> OnObjectCreated;
		/// <summary>
		/// Registry id of this Dwelling when it is a shared static object; zero means none. Only
		/// Deserialize sets it, and only when isStatic is true; Static_ObjectID exposes it, and the
		/// binary writers in this file test that property on nested objects to choose -2 plus the
		/// id over a full body.
		/// </summary>
		public long Dwelling_ObjectID = 0;
		/// <summary>
		/// Reads one field's payload from the reader's current position into the given Dwelling,
		/// and must consume exactly the bytes SerializeBinVersionSafe wrote for that field.
		/// </summary>
		private delegate void DReadDwellingField(GBufferReader br, Dwelling obj);
		/// <summary>
		/// Field readers for the keyed binary format. Each entry here is keyed by Utils.GetHash of
		/// two long constants, the first key SerializeBinVersionSafe writes before a field; the
		/// static constructor adds a second key per field, built from the field and type names,
		/// pointing at the same delegate. DeserializeFieldVersionSafe tries the first key, then the
		/// second, so a field still loads if only one of them matches.
		/// </summary>
		private static Dictionary<string, Dwelling.DReadDwellingField> ReadField = 
			new Dictionary<string, Dwelling.DReadDwellingField>()
			{

				{  Utils.GetHash (6277298425549916490L, 7602695188719878047L), 
					(GBufferReader br, Dwelling obj) => 
						{ 
							// Reference marker: -1 means null, -2 means a registry id follows, and
							// any other value is the writer's HashID for the object, which is
							// followed by a class name and body only the first time that code
							// appears in the stream.
							int objCode = 0;
							objCode = br.ReadInt32 (); 
							if (objCode == -1)
								obj.Type = null;
							else
							if (objCode == -2) //module static object
							{
								// The id is read even when it is unknown, so the stream stays
								// aligned; a zero or unregistered id leaves Type null.
								long static_id = br.ReadInt64();
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
									obj.Type = (clLocationType)ClassCreator.StaticObjects[static_id];
								else
									obj.Type = null;
							}
							else
							if (br.ContainReadObject (objCode)) 
								obj.Type = (clLocationType)br.GetReadObject (objCode); 
							else 
							{
								// The class name read here is the first item the nested
								// SerializeBinVersionSafe wrote, so it both picks the class to
								// build and is consumed before the body.
								obj.Type = ClassCreator.Create (br.ReadString ()) as clLocationType; 
								if (obj.Type != null) 
								{ 
									// Registered before its body is read, so a reference back to
									// the same code from inside that body resolves to this
									// instance instead of building a second one.
									br.AddToReadObject (objCode, obj.Type); 
									obj.Type.DeserializeBinVersionSafe(br); 
								}
							}
						}
				},

				{  Utils.GetHash (2530248133536439027L, 3394243165619188936L), 
					(GBufferReader br, Dwelling obj) => 
						{ 

							// Coord has no null marker; its payload is whatever HexCoord's keyed
							// writer produced and is always present.
							obj.Coord = HexCoord.DeserializeObjectVersionSafe (br);
						}
				},

				{  Utils.GetHash (1089151617942783956L, 1L), 
					(GBufferReader br, Dwelling obj) => 
						{ 

							obj.Level = br.ReadInt32 ();
						}
				},

				{  Utils.GetHash (7718453645108727883L, 4882531350087627612L), 
					(GBufferReader br, Dwelling obj) => 
						{ 

							// The enum travels as its underlying int, so renaming members leaves
							// stored values readable while renumbering them changes what they load
							// as.
							obj.Visibility = (eVisibility)br.ReadInt32 ();
						}
				},

				{  Utils.GetHash (3567536618255688389L, 8L), 
					(GBufferReader br, Dwelling obj) => 
						{ 

							// ID travels as an eight-byte long.
							obj.ID = br.ReadInt64 ();
						}
				},

				{  Utils.GetHash (1682656075673432178L, 4276729068579514985L), 
					(GBufferReader br, Dwelling obj) => 
						{ 
							int objCode = 0;
							int count = 0;
							// A count of -1 marks a null list, distinct from 0 for an empty one.
							// Example: a list of a registered item with id 7, a null and a new
							// item with code 42 arrives as 3, then -2 and 7, then -1, then 42
							// followed by a class name and body.
							count = br.ReadInt32(); 
							if (count == -1) 
								obj.AbItems = null; 
							else 
							{ 
								// A new list replaces whatever AbItems held, so stored entries are
								// never merged into an existing list.
								obj.AbItems = new List<clAbilityItem>(); 
								for (int i = 0; i < count; i++) 
								{
									objCode = br.ReadInt32(); 
									if (objCode == -1)
										obj.AbItems.Add((clAbilityItem)null); 
									else
									if (objCode == -2) //module static object
									{
										long static_id = br.ReadInt64();
										if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
											obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
										else
											obj.AbItems.Add((clAbilityItem)null);
									}
									else
									if (br.ContainReadObject (objCode)) 
										obj.AbItems.Add((clAbilityItem)br.GetReadObject (objCode)); 
									else 
									{ 
										// An element is appended even when the class name yields
										// no clAbilityItem, so list indexes line up with the
										// stored count.
										clAbilityItem temp = ClassCreator.Create (br.ReadString ()) as clAbilityItem; 
										if (temp != null) 
										{ 
											br.AddToReadObject (objCode, temp); 
											temp.DeserializeBinVersionSafe(br); 
										} 
										obj.AbItems.Add (temp); 
									}
								} 
							} 
						}
				},

				{  Utils.GetHash (4259685632450068664L, 1315760028363062114L), 
					(GBufferReader br, Dwelling obj) => 
						{ 
							// Same reference scheme as Type, here for the CreatureType field.
							int objCode = 0;
							objCode = br.ReadInt32 (); 
							if (objCode == -1)
								obj.Creature = null;
							else
							if (objCode == -2) //module static object
							{
								long static_id = br.ReadInt64();
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
									obj.Creature = (CreatureType)ClassCreator.StaticObjects[static_id];
								else
									obj.Creature = null;
							}
							else
							if (br.ContainReadObject (objCode)) 
								obj.Creature = (CreatureType)br.GetReadObject (objCode); 
							else 
							{
								obj.Creature = ClassCreator.Create (br.ReadString ()) as CreatureType; 
								if (obj.Creature != null) 
								{ 
									br.AddToReadObject (objCode, obj.Creature); 
									obj.Creature.DeserializeBinVersionSafe(br); 
								}
							}
						}
				},

				{  Utils.GetHash (7430231337221067974L, 1L), 
					(GBufferReader br, Dwelling obj) => 
						{ 

							// Population is a plain int with no marker.
							obj.Population = br.ReadInt32 ();
						}
				},

				{  Utils.GetHash (5424845460022373641L, 2818530656781695428L), 
					(GBufferReader br, Dwelling obj) => 
						{ 
							// Same reference scheme as Type, here for the EventType field.
							int objCode = 0;
							objCode = br.ReadInt32 (); 
							if (objCode == -1)
								obj.BaseEvent = null;
							else
							if (objCode == -2) //module static object
							{
								long static_id = br.ReadInt64();
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
									obj.BaseEvent = (EventType)ClassCreator.StaticObjects[static_id];
								else
									obj.BaseEvent = null;
							}
							else
							if (br.ContainReadObject (objCode)) 
								obj.BaseEvent = (EventType)br.GetReadObject (objCode); 
							else 
							{
								obj.BaseEvent = ClassCreator.Create (br.ReadString ()) as EventType; 
								if (obj.BaseEvent != null) 
								{ 
									br.AddToReadObject (objCode, obj.BaseEvent); 
									obj.BaseEvent.DeserializeBinVersionSafe(br); 
								}
							}
						}
				}

			};

		/// <summary>
		/// Runs after the dictionary initializer and adds, for each of the nine fields, a
		/// name-and-type key pointing to the same delegate as its two-long key; the two keys match
		/// the pair SerializeBinVersionSafe writes before each field.
		/// </summary>
		static Dwelling()
		{
			ReadField[Utils.GetHash ("Type", "clLocationType")] = ReadField[Utils.GetHash (6277298425549916490L, 7602695188719878047L)];
			ReadField[Utils.GetHash ("Coord", "HexCoord")] = ReadField[Utils.GetHash (2530248133536439027L, 3394243165619188936L)];
			ReadField[Utils.GetHash ("Level", "int")] = ReadField[Utils.GetHash (1089151617942783956L, 1L)];
			ReadField[Utils.GetHash ("Visibility", "eVisibility")] = ReadField[Utils.GetHash (7718453645108727883L, 4882531350087627612L)];
			ReadField[Utils.GetHash ("ID", "long")] = ReadField[Utils.GetHash (3567536618255688389L, 8L)];
			ReadField[Utils.GetHash ("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash (1682656075673432178L, 4276729068579514985L)];
			ReadField[Utils.GetHash ("Creature", "CreatureType")] = ReadField[Utils.GetHash (4259685632450068664L, 1315760028363062114L)];
			ReadField[Utils.GetHash ("Population", "int")] = ReadField[Utils.GetHash (7430231337221067974L, 1L)];
			ReadField[Utils.GetHash ("BaseEvent", "EventType")] = ReadField[Utils.GetHash (5424845460022373641L, 2818530656781695428L)];
		}

		/// <summary>
		/// Always returns a one-element list, which holds null when BaseEvent is null, rather than
		/// an empty list.
		/// </summary>
		public List<EventType> GetEvents() 
		{ 
			return new List<EventType>(){BaseEvent}; 
		}
		public EventType GetEvent() { return BaseEvent; }
		/// <summary>
		/// May point to a shared registry object rather than one owned by this Dwelling; the copy
		/// constructor shares registered instances and copies the others.
		/// </summary>
		public CreatureType Creature = null;
		/// <summary>
		/// Zero is the default and is left out of Save output and of the CalcMaxSize count.
		/// </summary>
		public int Population = 0;
		/// <summary>
		/// Also returned by GetEvent and GetEvents; like Creature it may be a registered shared
		/// object.
		/// </summary>
		public EventType BaseEvent = null;
		public override string EditorObjectName {
			get;
			set;
		}
		/// <summary>
		/// Nonzero only for Dwellings loaded through Deserialize with isStatic set.
		/// </summary>
		public override long Static_ObjectID 
		{
			get { return Dwelling_ObjectID; }
		}
		public Dwelling()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);

		}
		/// <summary>
		/// Passes false for goInDeep whatever the caller asked, while GetAbilityFieldList forwards
		/// the caller's value.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false) {
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
		}

		~Dwelling()
		{
		}

		/// <summary>
		/// Shallow copy: every field, the AbItems list included, ends up referring to the same
		/// objects as the source, so later changes to that list show in both. A null source is
		/// ignored; Dwelling_ObjectID and EditorObjectName are not copied.
		/// </summary>
		public void CopyFrom(Dwelling obj)
		{
			if (obj == null)
				return;

			Type = obj.Type;
			Coord = obj.Coord;
			Level = obj.Level;
			Visibility = obj.Visibility;
			ID = obj.ID;
			AbItems = obj.AbItems;
			Creature = obj.Creature;
			Population = obj.Population;
			BaseEvent = obj.BaseEvent;
		}

		/// <summary>
		/// Deep copy that keeps registry objects shared: a value whose Static_ObjectID is a key in
		/// ClassCreator.StaticObjects is reused, and any other is copied through its own copy
		/// constructor. Example: AbItems of [registered X, null, unregistered Y] becomes a new list
		/// [X itself, null, a new clAbilityItem built from Y]. A null source leaves every field at
		/// its default.
		/// </summary>
		public Dwelling(Dwelling obj)
		{
			if (obj == null)
				return;

			if (obj.Type != null)
			{
			if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
			{
				Type = obj.Type;
			}
			else
			{
				Type = new clLocationType(obj.Type);
			}
			}
			else Type = null;
			Coord = obj.Coord;
			Level = obj.Level;
			Visibility = obj.Visibility;
			// The copy gets a fresh ID from Uin.NewUIN rather than the source's, so the two stay
			// distinguishable.
			ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
					if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
					{
						AbItems.Add(obj.AbItems[i]);
					}
					else
					{
						AbItems.Add(new clAbilityItem(obj.AbItems[i]));
					}
					}
					else AbItems.Add(null);
				}
			}
			else AbItems = null;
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
			else Creature = null;
			Population = obj.Population;
			if (obj.BaseEvent != null)
			{
			if (ClassCreator.StaticObjects.ContainsKey(obj.BaseEvent.Static_ObjectID))
			{
				BaseEvent = obj.BaseEvent;
			}
			else
			{
				BaseEvent = new EventType(obj.BaseEvent);
			}
			}
			else BaseEvent = null;
		}

		/// <summary>
		/// Clears the Creature and BaseEvent objects themselves before resetting Population, so
		/// both must be non-null here, and any other holder of the same instances sees them cleared
		/// too; base.Clear resets the inherited fields last.
		/// </summary>
		public override void Clear()
		{
			Creature.Clear();
			Population = 0;
			BaseEvent.Clear();
			base.Clear();
		}

		/// <summary>
		/// Same result as the copy constructor, with its fresh ID and its sharing of registered
		/// objects.
		/// </summary>
		public Dwelling Clone()
		{
			return new Dwelling(this);
		}

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// The file holds the SerializeBin bytes passed through Utils.CompressData;
		/// DeserializeFromBinFileZip reverses it.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			byte[] data = SerializeBin();
			byte[] cdata = Utils.CompressData(data);
			File.WriteAllBytes(fileName, cdata);
		}

		/// <summary>
		/// One writer serves the whole call, so its record of saved objects covers the full object
		/// graph and each shared object is written once.
		/// </summary>
		public override byte[] SerializeBin()
		{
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
		/// Fixed-order form: the class name, then the nine fields with no keys or lengths. Objects
		/// use the same -1, -2 plus id, or HashID marker the readers expect, and a body follows
		/// only the first time this writer sees that HashID. A nested body starts with its own
		/// class name, which DeserializeBin reads to pick the class; that is why
		/// DeserializeBin(byte[]) reads and discards this top-level name before calling
		/// DeserializeBin(GBufferReader).
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write ("Dwelling");
		if (Type == null) bw.Write (-1);
		else if (Type.Static_ObjectID != 0) { bw.Write (-2); bw.Write (Type.Static_ObjectID); }
		else
		{
			// Recorded before the body is written, so a reference back to the same object inside
			// that body is written as the code alone.
			int type_hash = Type.HashID;
			bw.Write (type_hash);
			 if (!bw.ContainSavedObject (type_hash))
			 {
				bw.AddToSaveObject (type_hash);
			Type.SerializeBin(bw);
			 }
		}
			// Coord is written without a null marker.
			Coord.SerializeBin(bw);
			bw.Write (Level);
			bw.Write ((int)Visibility);
			bw.Write (ID);
			// -1 for a null list, else the count and one marker per element, matching the list
			// reader in DeserializeBin.
			if (AbItems == null) bw.Write (-1); 
			else
			{
				bw.Write (AbItems.Count); 
				for (int i = 0; i < AbItems.Count; i++) 
					if (AbItems[i] == null) bw.Write (-1); 
						else
				if (AbItems[i].Static_ObjectID != 0) { bw.Write (-2); bw.Write (AbItems[i].Static_ObjectID); }
				else
				{
					int AbItems_i_hash = AbItems[i].HashID;
					bw.Write (AbItems_i_hash);
					 if (!bw.ContainSavedObject (AbItems_i_hash))
					 {
						bw.AddToSaveObject (AbItems_i_hash);
					AbItems[i].SerializeBin(bw);
					 }
				}
			}
		// Same marker scheme as Type.
		if (Creature == null) bw.Write (-1);
		else if (Creature.Static_ObjectID != 0) { bw.Write (-2); bw.Write (Creature.Static_ObjectID); }
		else
		{
			int Creature_hash = Creature.HashID;
			bw.Write (Creature_hash);
			 if (!bw.ContainSavedObject (Creature_hash))
			 {
				bw.AddToSaveObject (Creature_hash);
			Creature.SerializeBin(bw);
			 }
		}
			bw.Write (Population);
		// Same marker scheme as Type; BaseEvent is the last field, so nothing follows it in this
		// object's bytes.
		if (BaseEvent == null) bw.Write (-1);
		else if (BaseEvent.Static_ObjectID != 0) { bw.Write (-2); bw.Write (BaseEvent.Static_ObjectID); }
		else
		{
			int BaseEvent_hash = BaseEvent.HashID;
			bw.Write (BaseEvent_hash);
			 if (!bw.ContainSavedObject (BaseEvent_hash))
			 {
				bw.AddToSaveObject (BaseEvent_hash);
			BaseEvent.SerializeBin(bw);
			 }
		}

		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{	
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			byte[] data = SerializeBinVersionSafe();
			byte[] cdata = Utils.CompressData(data);
			File.WriteAllBytes(fileName, cdata);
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
		/// Keyed form: the class name, a field count of 9, then one block per field holding its
		/// two-long key, its name-and-type key, a four-byte end position and the payload. The count
		/// must equal the number of blocks, since DeserializeBinVersionSafe reads exactly that
		/// many.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write ("Dwelling");
			// Must change together with adding or removing a field block below.
			bw.Write (9);
			 bw.Write (Utils.GetHash (6277298425549916490L, 7602695188719878047L)); //Type
			 bw.Write (Utils.GetHash ("Type", "clLocationType"));
			 // Placeholder for the end position: it is written now, then after the payload the
			 // writer seeks back, overwrites it with the position just past the payload, and
			 // returns there. Example: a placeholder at 100 and a four-byte Level payload give an
			 // end of 108, stored at 100.
			 int Type_pos1 = bw.Position;
			 bw.Write (Type_pos1);
		if (Type == null) bw.Write (-1);
		else if (Type.Static_ObjectID != 0) { bw.Write (-2); bw.Write (Type.Static_ObjectID); }
		else
		{
			int type_hash = Type.HashID;
			bw.Write (type_hash);
			 if (!bw.ContainSavedObject (type_hash))
			 {
				bw.AddToSaveObject (type_hash);
			// Nested objects use their own keyed writer, so each carries its own name and field
			// count.
			Type.SerializeBinVersionSafe(bw);
			 }
		}
			 // The reader jumps to this stored value to skip the block when neither key is known.
			 int Type_pos2 = bw.Position;
			 bw.Position = Type_pos1;
			 bw.Write(Type_pos2);
			 bw.Position = Type_pos2;
			 bw.Write (Utils.GetHash (2530248133536439027L, 3394243165619188936L)); //Coord
			 bw.Write (Utils.GetHash ("Coord", "HexCoord"));
			 int Coord_pos1 = bw.Position;
			 bw.Write (Coord_pos1);
			// Coord again has no null marker inside its block.
			Coord.SerializeBinVersionSafe(bw);
			 int Coord_pos2 = bw.Position;
			 bw.Position = Coord_pos1;
			 bw.Write(Coord_pos2);
			 bw.Position = Coord_pos2;
			 bw.Write (Utils.GetHash (1089151617942783956L, 1L)); //Level
			 bw.Write (Utils.GetHash ("Level", "int"));
			 int Level_pos1 = bw.Position;
			 bw.Write (Level_pos1);
			bw.Write (Level);
			 int Level_pos2 = bw.Position;
			 bw.Position = Level_pos1;
			 bw.Write(Level_pos2);
			 bw.Position = Level_pos2;
			 bw.Write (Utils.GetHash (7718453645108727883L, 4882531350087627612L)); //Visibility
			 bw.Write (Utils.GetHash ("Visibility", "eVisibility"));
			 int Visibility_pos1 = bw.Position;
			 bw.Write (Visibility_pos1);
			bw.Write ((int)Visibility);
			 int Visibility_pos2 = bw.Position;
			 bw.Position = Visibility_pos1;
			 bw.Write(Visibility_pos2);
			 bw.Position = Visibility_pos2;
			 bw.Write (Utils.GetHash (3567536618255688389L, 8L)); //ID
			 bw.Write (Utils.GetHash ("ID", "long"));
			 int ID_pos1 = bw.Position;
			 bw.Write (ID_pos1);
			bw.Write (ID);
			 int ID_pos2 = bw.Position;
			 bw.Position = ID_pos1;
			 bw.Write(ID_pos2);
			 bw.Position = ID_pos2;
			 bw.Write (Utils.GetHash (1682656075673432178L, 4276729068579514985L)); //AbItems
			 bw.Write (Utils.GetHash ("AbItems", "List<clAbilityItem>"));
			 int AbItems_pos1 = bw.Position;
			 bw.Write (AbItems_pos1);
			// The list payload has the same layout as in SerializeBin, with nested bodies written
			// by the keyed writer.
			if (AbItems == null) bw.Write (-1); 
			else
			{
				bw.Write (AbItems.Count); 
				for (int i = 0; i < AbItems.Count; i++) 
					if (AbItems[i] == null) bw.Write (-1); 
						else
				if (AbItems[i].Static_ObjectID != 0) { bw.Write (-2); bw.Write (AbItems[i].Static_ObjectID); }
				else
				{
					int AbItems_i_hash = AbItems[i].HashID;
					bw.Write (AbItems_i_hash);
					 if (!bw.ContainSavedObject (AbItems_i_hash))
					 {
						bw.AddToSaveObject (AbItems_i_hash);
					AbItems[i].SerializeBinVersionSafe(bw);
					 }
				}
			}
			 int AbItems_pos2 = bw.Position;
			 bw.Position = AbItems_pos1;
			 bw.Write(AbItems_pos2);
			 bw.Position = AbItems_pos2;
			 // Creature block, same marker scheme as Type.
			 bw.Write (Utils.GetHash (4259685632450068664L, 1315760028363062114L)); //Creature
			 bw.Write (Utils.GetHash ("Creature", "CreatureType"));
			 int Creature_pos1 = bw.Position;
			 bw.Write (Creature_pos1);
		if (Creature == null) bw.Write (-1);
		else if (Creature.Static_ObjectID != 0) { bw.Write (-2); bw.Write (Creature.Static_ObjectID); }
		else
		{
			int Creature_hash = Creature.HashID;
			bw.Write (Creature_hash);
			 if (!bw.ContainSavedObject (Creature_hash))
			 {
				bw.AddToSaveObject (Creature_hash);
			Creature.SerializeBinVersionSafe(bw);
			 }
		}
			 int Creature_pos2 = bw.Position;
			 bw.Position = Creature_pos1;
			 bw.Write(Creature_pos2);
			 bw.Position = Creature_pos2;
			 // Population block, a plain int payload.
			 bw.Write (Utils.GetHash (7430231337221067974L, 1L)); //Population
			 bw.Write (Utils.GetHash ("Population", "int"));
			 int Population_pos1 = bw.Position;
			 bw.Write (Population_pos1);
			bw.Write (Population);
			 int Population_pos2 = bw.Position;
			 bw.Position = Population_pos1;
			 bw.Write(Population_pos2);
			 bw.Position = Population_pos2;
			 // Last block; after its end position is patched the writer sits at the end of this
			 // object's bytes.
			 bw.Write (Utils.GetHash (5424845460022373641L, 2818530656781695428L)); //BaseEvent
			 bw.Write (Utils.GetHash ("BaseEvent", "EventType"));
			 int BaseEvent_pos1 = bw.Position;
			 bw.Write (BaseEvent_pos1);
		if (BaseEvent == null) bw.Write (-1);
		else if (BaseEvent.Static_ObjectID != 0) { bw.Write (-2); bw.Write (BaseEvent.Static_ObjectID); }
		else
		{
			int BaseEvent_hash = BaseEvent.HashID;
			bw.Write (BaseEvent_hash);
			 if (!bw.ContainSavedObject (BaseEvent_hash))
			 {
				bw.AddToSaveObject (BaseEvent_hash);
			BaseEvent.SerializeBinVersionSafe(bw);
			 }
		}
			 int BaseEvent_pos2 = bw.Position;
			 bw.Position = BaseEvent_pos1;
			 bw.Write(BaseEvent_pos2);
			 bw.Position = BaseEvent_pos2;

		}

		/// <summary>
		/// A missing file is skipped silently and leaves the object unchanged.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName)) 
			{
				byte[] data = File.ReadAllBytes(fileName);
				DeserializeBin(data);
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName)) 
			{
				byte[] data = File.ReadAllBytes(fileName);
				byte[] ddata = Utils.DecompressData(data);
				DeserializeBin(ddata);
			}
		}

		/// <summary>
		/// Skips the leading class name, which DeserializeBin(GBufferReader) expects to be already
		/// consumed.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0)) 
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			byte[] ddata = Utils.DecompressData(data);
			using(GBufferReader br = new GBufferReader(ddata, 0)) 
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Fixed-order binary reader with no field tags. The order must match
		/// SerializeBin(GBufferWriter) exactly.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			// One objCode serves every reference field in turn. Reads consume exactly what
			// SerializeBin wrote, in the same order, so a field added to only one side shifts
			// every later read.
			int objCode = 0;
			int count = 0;
			objCode = br.ReadInt32 (); 
			if (objCode == -1)
				Type = null;
			else
			if (objCode == -2) //module static object
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					Type = (clLocationType)ClassCreator.StaticObjects[static_id];
				else
					Type = null;
			}
			else
			if (br.ContainReadObject (objCode)) 
				Type = (clLocationType)br.GetReadObject (objCode); 
			else 
			{
				// As in SerializeBin, the class name here is the first item of the nested body and
				// selects the class; the object is registered under its code before its body is
				// read.
				Type = ClassCreator.Create (br.ReadString ()) as clLocationType; 
				if (Type != null) 
				{ 
					br.AddToReadObject (objCode, Type); 
					Type.DeserializeBin(br); 
				}
			}
			// Fixed-order Coord reader, paired with Coord.SerializeBin.
			Coord = HexCoord.DeserializeObject (br);
			Level = br.ReadInt32 ();
			Visibility = (eVisibility)br.ReadInt32 ();
			ID = br.ReadInt64 ();
			// -1 gives a null list; any other count builds a new list of that many entries.
			count = br.ReadInt32(); 
			if (count == -1) 
				AbItems = null; 
			else 
			{ 
				AbItems = new List<clAbilityItem>(); 
				for (int i = 0; i < count; i++) 
				{
					objCode = br.ReadInt32(); 
					if (objCode == -1)
						AbItems.Add((clAbilityItem)null); 
					else
					if (objCode == -2) //module static object
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else
							AbItems.Add((clAbilityItem)null);
					}
					else
					if (br.ContainReadObject (objCode)) 
						AbItems.Add((clAbilityItem)br.GetReadObject (objCode)); 
					else 
					{ 
						// Appended even when no clAbilityItem could be built, so positions match
						// the written count.
						clAbilityItem temp = ClassCreator.Create (br.ReadString ()) as clAbilityItem; 
						if (temp != null) 
						{ 
							br.AddToReadObject (objCode, temp); 
							temp.DeserializeBin(br); 
						} 
						AbItems.Add (temp); 
					}
				} 
			} 
			// Same reference scheme for Creature, which sits after the list and before Population.
			objCode = br.ReadInt32 (); 
			if (objCode == -1)
				Creature = null;
			else
			if (objCode == -2) //module static object
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					Creature = (CreatureType)ClassCreator.StaticObjects[static_id];
				else
					Creature = null;
			}
			else
			if (br.ContainReadObject (objCode)) 
				Creature = (CreatureType)br.GetReadObject (objCode); 
			else 
			{
				Creature = ClassCreator.Create (br.ReadString ()) as CreatureType; 
				if (Creature != null) 
				{ 
					br.AddToReadObject (objCode, Creature); 
					Creature.DeserializeBin(br); 
				}
			}
			Population = br.ReadInt32 ();
			// BaseEvent is the last item; anything after it belongs to the caller.
			objCode = br.ReadInt32 (); 
			if (objCode == -1)
				BaseEvent = null;
			else
			if (objCode == -2) //module static object
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					BaseEvent = (EventType)ClassCreator.StaticObjects[static_id];
				else
					BaseEvent = null;
			}
			else
			if (br.ContainReadObject (objCode)) 
				BaseEvent = (EventType)br.GetReadObject (objCode); 
			else 
			{
				BaseEvent = ClassCreator.Create (br.ReadString ()) as EventType; 
				if (BaseEvent != null) 
				{ 
					br.AddToReadObject (objCode, BaseEvent); 
					BaseEvent.DeserializeBin(br); 
				}
			}

		}

		/// <summary>
		/// Reads and discards the leading class name, then builds a new Dwelling from the rest.
		/// </summary>
		public static Dwelling DeserializeObject(byte[] data)
		{ 
			using(GBufferReader br = new GBufferReader(data, 0)) 
			{
				br.ReadString();
				return DeserializeObject(br); 
			}
		}

		/// <summary>
		/// Builds through the parameterless constructor, so OnObjectCreated fires before any field
		/// is loaded.
		/// </summary>
		public static Dwelling DeserializeObject(GBufferReader br)
		{ 
			Dwelling obj = new Dwelling(); 
			obj.DeserializeBin(br); 
			return obj;
		}

		/// <summary>
		/// Reads the field count written by SerializeBinVersionSafe and then that many field
		/// blocks. Any exception stops the loop, its message goes to Error.AddError and false is
		/// returned; fields loaded before the failure keep their new values and the rest keep their
		/// old ones.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool version_ok = true;
			try
			{
				int loop_to = br.ReadInt32();
				for (int loop = 0; loop < loop_to; loop++)
				{
					DeserializeFieldVersionSafe(br);
				}
			} 
			catch (Exception e)
			{
				version_ok = false;
				Error.AddError(e.Message);
			}
			return version_ok;
		}

		/// <summary>
		/// Reads one block's header: the two-long key, the name-and-type key and the end position.
		/// ReadField is tried with the first key, then the second; when neither is known the reader
		/// jumps to the end position, skipping the payload. After a successful read the position is
		/// not reset, so each ReadField delegate must consume its payload exactly. Example: a block
		/// for a field this class no longer has matches neither key and is skipped by jumping to
		/// its stored end.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string type_name = br.ReadString ();
			string field_name = br.ReadString ();
			int position = br.ReadInt32();
			
				if (ReadField.ContainsKey (type_name)) 
				{
					ReadField [type_name] (br, this); 
				}
				else
				{
					// Logged whenever the first key misses, even if the second then loads the
					// field.
					Error.AddError("DeserializeBinVersionSafe: HashID Dwelling." + field_name + " not found. Try load by hashName...");
					if (ReadField.ContainsKey (field_name)) 
					{
						ReadField [field_name] (br, this); 
					}
					else
					{
						Error.AddError("DeserializeBinVersionSafe: HashName Dwelling." + field_name + " not found. Goto next field.");
						br.Position = position;
					}
				}
		}

		/// <summary>
		/// A missing file is skipped silently; otherwise the bytes are decompressed and read in the
		/// keyed form.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName)) 
			{
				byte[] data = File.ReadAllBytes(fileName);
				byte[] ddata = Utils.DecompressData(data);
				DeserializeBinVersionSafe(ddata);
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) 
			{
				byte[] data = File.ReadAllBytes(fileName);
				DeserializeBinVersionSafe(data);
			}
		}

		/// <summary>
		/// Skips the leading class name before the keyed reader takes the field count.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0)) 
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] ddata = Utils.DecompressData(data);
			using(GBufferReader br = new GBufferReader(ddata, 0)) 
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}


		/// <summary>
		/// Keyed counterpart of DeserializeObject; a failed read still returns the partly loaded
		/// object, with the error logged.
		/// </summary>
		public static Dwelling DeserializeObjectVersionSafe(byte[] data)
		{ 
			using(GBufferReader br = new GBufferReader(data, 0)) 
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br); 
			}
		}

		public static Dwelling DeserializeObjectVersionSafe(GBufferReader br)
		{ 
			Dwelling obj = new Dwelling(); 
			obj.DeserializeBinVersionSafe(br); 
			return obj;
		}


		/// <summary>
		/// Sizes the progress counter that Save and SaveStr pass to FileStringSaver. pc.MaxValue is
		/// raised once at the start and once at the end; IncMax(1) is called for each nonzero
		/// scalar, each registry reference, each repeat of an object already counted, and the
		/// list's fixed items. A first-seen nested object is recorded in pc.ObjSet by GetHashCode
		/// and counts itself. Example: Level 3, ID 5 and all else default or null give two MaxValue
		/// increments, two IncMax(1) calls and whatever Coord adds.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Type != null) 
			{ 
				// Tests clLocationType_ObjectID rather than Static_ObjectID, the same check Save
				// uses.
				if (Type.clLocationType_ObjectID != 0) 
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
					else pc.IncMax (1); 
				} 
			} 
			Coord.CalcMaxSize(pc);
			if (Level != 0) pc.IncMax(1); // int
			if (Visibility != 0) pc.IncMax(1); // eVisibility
			if (ID != 0) pc.IncMax(1); // long
			// Three fixed units, matching Save's list opening item, its Count item and its closing
			// item, plus one or more per entry.
			if (AbItems != null) 
			{
				pc.IncMax(1);
				pc.IncMax(1); // BeginList
				for (int listLoop = 0; listLoop < AbItems.Count; listLoop++) 
					if (AbItems[listLoop] == null) 
						pc.IncMax(1); 
				else 
				if (AbItems[listLoop].clAbilityItem_ObjectID != 0) 
				{ 
					pc.IncMax(1); 
				} 
				else 
				{ 
					if (!pc.ObjSet.Contains(AbItems[listLoop].GetHashCode())) 
					{ 
						pc.ObjSet.Add(AbItems[listLoop].GetHashCode()); 
						AbItems[listLoop].CalcMaxSize(pc); 
					} 
					else pc.IncMax (1); 
				} 
				pc.IncMax(1); // EndList
			}
			if (Creature != null) 
			{ 
				if (Creature.CreatureType_ObjectID != 0) 
				{ 
					pc.IncMax(1); 
				} 
				else 
				{ 
					if (!pc.ObjSet.Contains(Creature.GetHashCode())) 
					{ 
						pc.ObjSet.Add(Creature.GetHashCode()); 
						Creature.CalcMaxSize(pc); 
					} 
					else pc.IncMax (1); 
				} 
			} 
			if (Population != 0) pc.IncMax(1); // int
			if (BaseEvent != null) 
			{ 
				if (BaseEvent.EventType_ObjectID != 0) 
				{ 
					pc.IncMax(1); 
				} 
				else 
				{ 
					if (!pc.ObjSet.Contains(BaseEvent.GetHashCode())) 
					{ 
						pc.ObjSet.Add(BaseEvent.GetHashCode()); 
						BaseEvent.CalcMaxSize(pc); 
					} 
					else pc.IncMax (1); 
				} 
			} 
			pc.MaxValue++;
		}


		/// <summary>
		/// Computes the progress total first when a ProgressCalc is given, writes the whole object
		/// into an in-memory FileStringSaver, then writes those bytes to the file in one call. The
		/// root is named Dwelling, its id is the class id string, and its hash is GetHashCode as an
		/// unsigned decimal.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				this.Save(fs, "Dwelling", "271D713BFF057C2D", ((uint)this.GetHashCode()).ToString(), "");
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		/// <summary>
		/// Same content as Save, but the FileStringSaver built with a file name writes the file
		/// itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "Dwelling", "271D713BFF057C2D", ((uint)this.GetHashCode()).ToString(), "");
			}
		}

			// FileStringSaver
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "271D713BFF057C2D", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			if (Type != null) 
			{ 
				if (Type.clLocationType_ObjectID != 0) 
				{ 
					fs.Write(new FSItem('P'){Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = Type.clLocationType_ObjectID.ToString()});
				} 
				else 
				{
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "571D71A8D405894A", ((uint)Type.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P'){Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A"});
				}
			} 
			// Coord is always written, as a nested object keyed by its own GetHashCode, without
			// the ObjSet check.
			Coord.Save(fs, "Coord", "231D3F458908DAF3", ((uint)Coord.GetHashCode()).ToString());
			if (Level != 0) fs.Write(new FSItem('P'){Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = Level.ToString()});
			if (Visibility != 0) fs.Write(new FSItem('P'){Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString()});
			if (ID != 0) fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			if (AbItems != null) 
			{
				// List layout: an 'O' item with ListType "List", a Count item, one item per entry
				// named AbItems[i], and a closing 'E' item; null entries become a 'P' item with
				// Value "null".
				fs.Write(new FSItem('O'){Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				// Load reads this item right after the list header to size the list.
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()}); 
				for (int i = 0; i < AbItems.Count; i++) 
					{
						if (AbItems[i] != null) 
						{ 
							if (AbItems[i].clAbilityItem_ObjectID != 0) 
							{ 
								// Registry entries carry only their StaticID; Load finds them in
								// ClassCreator.StaticObjects.
								fs.Write(new FSItem('P'){Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
							} 
							else 
							{
								if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
								{
									fs.ObjSet.Add(AbItems[i].GetHashCode());
									// Passed an empty objID, so the entry's header carries no
									// field or class id; Load for the list reads entries by
									// position and does not need them.
									AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
								}
								else fs.Write(new FSItem('P'){Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
							}
						} 
						else
							fs.Write(new FSItem('P'){Name = "AbItems[" + i + "]", Value = "null"}); // null
					}
				fs.Write(new FSItem('E'){Name = "AbItems", FieldID = "1759FEC925AAF072"}); // End
			}
			if (Creature != null) 
			{ 
				if (Creature.CreatureType_ObjectID != 0) 
				{ 
					fs.Write(new FSItem('P'){Name = "Creature", ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "3B1D7183910580B8", StaticID = Creature.CreatureType_ObjectID.ToString()});
				} 
				else 
				{
					if (!fs.ObjSet.Contains(Creature.GetHashCode()))
					{
						fs.ObjSet.Add(Creature.GetHashCode());
						Creature.Save(fs, "Creature", "3B1D7183910580B8", ((uint)Creature.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P'){Name = "Creature", Hash = ((uint)Creature.GetHashCode()).ToString(), ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "3B1D7183910580B8"});
				}
			} 
			if (Population != 0) fs.Write(new FSItem('P'){Name = "Population", FieldType = "Int", FieldID = "671D7C08BE0994C6", Value = Population.ToString()});
			if (BaseEvent != null) 
			{ 
				if (BaseEvent.EventType_ObjectID != 0) 
				{ 
					fs.Write(new FSItem('P'){Name = "BaseEvent", ClassID = "271D6EB2FA0579C4", FieldType = "Class", FieldID = "4B48EC342E062D09", StaticID = BaseEvent.EventType_ObjectID.ToString()});
				} 
				else 
				{
					if (!fs.ObjSet.Contains(BaseEvent.GetHashCode()))
					{
						fs.ObjSet.Add(BaseEvent.GetHashCode());
						BaseEvent.Save(fs, "BaseEvent", "4B48EC342E062D09", ((uint)BaseEvent.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P'){Name = "BaseEvent", Hash = ((uint)BaseEvent.GetHashCode()).ToString(), ClassID = "271D6EB2FA0579C4", FieldType = "Class", FieldID = "4B48EC342E062D09"});
				}
			} 
			// Closes this object; Load returns when it reads an 'E' item.
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID}); // End

		}

		/// <summary>
		/// A missing file is skipped silently; otherwise the file's bytes feed an in-memory loader.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{		
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				
				using(FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{		
			if (File.Exists(fileName))
			{
				using(FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}


			// FileStringLoader
		public override void Load(FileStringLoader sr)
		{
			// Reads items until an 'E' item or end of input and dispatches on FieldID; items with
			// other FieldIDs fall through the switch and are dropped. For a known id whose
			// FieldType or ClassID does not match, the case reads forward until an 'E' item
			// bearing that FieldID or end of input.
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "571D71A8D405894A": { 
						// Type
						FSItem tempItem = item;
 						// Resolution order: a StaticID found in ClassCreator.StaticObjects, then a
 						// Hash already in sr.Objects, then, for a non-'P' item only, a new
 						// clLocationType that reads its own items. A 'P' item that matches neither
 						// sets Type to null.
 						if (item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "571D71A8D405894A") continue;
							long type_static_id = 0;
							uint type_hash = 0;
							clLocationType type_temp = null;
							// A StaticID that is empty, "0" or unparsable leaves the id at 0,
							// which sends resolution on to the hash.
							if (!string.IsNullOrEmpty(tempItem.StaticID) && tempItem.StaticID != "0") long.TryParse(tempItem.StaticID, out type_static_id);
							if (type_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(type_static_id)) type_temp = (clLocationType)ClassCreator.StaticObjects[type_static_id];
							else
							{
								if (!string.IsNullOrEmpty(tempItem.Hash) && tempItem.Hash != "0") uint.TryParse(tempItem.Hash, out type_hash);
								if (type_hash != 0 && sr.Exists(type_hash)) type_temp = (clLocationType)sr.Objects[type_hash];
								else
									if (tempItem.Mode != 'P') // P - only object value
									{
										type_temp = new clLocationType();
										// Registered under its hash before loading, so a reference
										// back to it from inside its own items resolves to this
										// instance.
										if (type_hash != 0) 
											sr.Objects[type_hash] = type_temp;
										type_temp.Load(sr);
									}
							}
							this.Type = type_temp;
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "571D71A8D405894A"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "571D71A8D405894A") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}
					} break;
					case "231D3F458908DAF3": { 
						// Coord
						FSItem tempItem = item;
 						if (item.FieldType == "Class" && item.ClassID == "2F1AC62CF80774C8")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "231D3F458908DAF3") continue;
							// HexCoord's constructor reads its own nested items from the loader.
							this.Coord = new HexCoord(sr);
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "231D3F458908DAF3"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "231D3F458908DAF3") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}
					} break;
					case "0F1D71A03E0587D4": { 
						// Level
						FSItem tempItem = item;
						if (item.FieldType == "Int")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "0F1D71A03E0587D4") continue;
							// AsInt converts the item's Value text.
							this.Level = tempItem.AsInt();
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "0F1D71A03E0587D4"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "0F1D71A03E0587D4") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}												
					} break;
					case "6B1D74B23406504B": { 
						// Visibility
						FSItem tempItem = item;
						if (item.FieldType == "Enum" && item.ClassID == "43C23C64E6AE735C")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "6B1D74B23406504B") continue;
							// An empty Value leaves Hidden; a Value that Enum.TryParse rejects
							// leaves the enum's zero value, which TryParse assigns on failure.
							eVisibility enum_temp = eVisibility.Hidden;
							if (!string.IsNullOrEmpty(tempItem.Value)) Enum.TryParse<eVisibility>(tempItem.Value, out enum_temp);
							this.Visibility = enum_temp;
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "6B1D74B23406504B"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "6B1D74B23406504B") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}												
					} break;
					case "31826FA7165422C5": { 
						// ID
						FSItem tempItem = item;
						if (item.FieldType == "Long")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "31826FA7165422C5") continue;
							this.ID = tempItem.AsLong();
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "31826FA7165422C5"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "31826FA7165422C5") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}
					} break;
					case "1759FEC925AAF072": { 
						// AbItems
						FSItem tempItem = item;
 						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
						{
							// Reads the Count item next; a Count that does not parse gives 0 and
							// an empty list.
							tempItem = sr.Read();
							int count_temp;
							int.TryParse(tempItem.Value, out count_temp);
							// Pre-filled with nulls, so entries not reached because the closing
							// item arrived early stay null. Example: Count 3 with only two entries
							// before the closing item leaves index 2 null.
							this.AbItems = new List<clAbilityItem>(new clAbilityItem[count_temp]);
							for(int item_no = 0; item_no < count_temp; item_no++)
							{
								tempItem = sr.Read();
								if (tempItem.Mode == 'E' && tempItem.FieldID == "1759FEC925AAF072") break; // End
								long AbItems_i_static_id = 0;
								uint AbItems_i_hash = 0;
								clAbilityItem AbItems_i_temp = null;
								if (!string.IsNullOrEmpty(tempItem.StaticID) && tempItem.StaticID != "0") long.TryParse(tempItem.StaticID, out AbItems_i_static_id);
								if (AbItems_i_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(AbItems_i_static_id)) AbItems_i_temp = (clAbilityItem)ClassCreator.StaticObjects[AbItems_i_static_id];
								else
								{
									if (!string.IsNullOrEmpty(tempItem.Hash) && tempItem.Hash != "0") uint.TryParse(tempItem.Hash, out AbItems_i_hash);
									if (AbItems_i_hash != 0 && sr.Exists(AbItems_i_hash)) AbItems_i_temp = (clAbilityItem)sr.Objects[AbItems_i_hash];
									else
										if (tempItem.Mode != 'P') // P - only object value
										{
											AbItems_i_temp = new clAbilityItem();
											if (AbItems_i_hash != 0) 
												sr.Objects[AbItems_i_hash] = AbItems_i_temp;
											AbItems_i_temp.Load(sr);
										}
								}
								this.AbItems[item_no] = AbItems_i_temp;
							}
						}
						// Runs for the list case too: after the entries it reads forward to the
						// list's own closing item, unless the loop already stopped on it.
						if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "1759FEC925AAF072"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "1759FEC925AAF072") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}
					} break;
					case "3B1D7183910580B8": { 
						// Creature
						FSItem tempItem = item;
 						if (item.FieldType == "Class" && item.ClassID == "124284C64C3CFB62")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "3B1D7183910580B8") continue;
							long Creature_static_id = 0;
							uint Creature_hash = 0;
							CreatureType Creature_temp = null;
							// Same resolution order as Type, for CreatureType.
							if (!string.IsNullOrEmpty(tempItem.StaticID) && tempItem.StaticID != "0") long.TryParse(tempItem.StaticID, out Creature_static_id);
							if (Creature_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(Creature_static_id)) Creature_temp = (CreatureType)ClassCreator.StaticObjects[Creature_static_id];
							else
							{
								if (!string.IsNullOrEmpty(tempItem.Hash) && tempItem.Hash != "0") uint.TryParse(tempItem.Hash, out Creature_hash);
								if (Creature_hash != 0 && sr.Exists(Creature_hash)) Creature_temp = (CreatureType)sr.Objects[Creature_hash];
								else
									if (tempItem.Mode != 'P') // P - only object value
									{
										Creature_temp = new CreatureType();
										if (Creature_hash != 0) 
											sr.Objects[Creature_hash] = Creature_temp;
										Creature_temp.Load(sr);
									}
							}
							this.Creature = Creature_temp;
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "3B1D7183910580B8"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "3B1D7183910580B8") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}
					} break;
					case "671D7C08BE0994C6": { 
						// Population
						FSItem tempItem = item;
						if (item.FieldType == "Int")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "671D7C08BE0994C6") continue;
							this.Population = tempItem.AsInt();
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "671D7C08BE0994C6"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "671D7C08BE0994C6") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}												
					} break;
					case "4B48EC342E062D09": { 
						// BaseEvent
						FSItem tempItem = item;
 						if (item.FieldType == "Class" && item.ClassID == "271D6EB2FA0579C4")
						{
							if (tempItem.Mode == 'E' && tempItem.FieldID == "4B48EC342E062D09") continue;
							long BaseEvent_static_id = 0;
							uint BaseEvent_hash = 0;
							EventType BaseEvent_temp = null;
							// Same resolution order as Type, for EventType.
							if (!string.IsNullOrEmpty(tempItem.StaticID) && tempItem.StaticID != "0") long.TryParse(tempItem.StaticID, out BaseEvent_static_id);
							if (BaseEvent_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(BaseEvent_static_id)) BaseEvent_temp = (EventType)ClassCreator.StaticObjects[BaseEvent_static_id];
							else
							{
								if (!string.IsNullOrEmpty(tempItem.Hash) && tempItem.Hash != "0") uint.TryParse(tempItem.Hash, out BaseEvent_hash);
								if (BaseEvent_hash != 0 && sr.Exists(BaseEvent_hash)) BaseEvent_temp = (EventType)sr.Objects[BaseEvent_hash];
								else
									if (tempItem.Mode != 'P') // P - only object value
									{
										BaseEvent_temp = new EventType();
										if (BaseEvent_hash != 0) 
											sr.Objects[BaseEvent_hash] = BaseEvent_temp;
										BaseEvent_temp.Load(sr);
									}
							}
							this.BaseEvent = BaseEvent_temp;
						}
						else
							if (tempItem.Mode != 'E' || (tempItem.Mode == 'E' && tempItem.FieldID != "4B48EC342E062D09"))
							while ((tempItem.Mode != 'E' || tempItem.FieldID != "4B48EC342E062D09") && !sr.EndFile)
							{
								tempItem = sr.Read();
							}
					} break;
				}
			}
			
		}

		/// <summary>
		/// Parses the text, applies LoadMod to the root's Dwelling object when it has fields, and
		/// frees the root object in every case, including when LoadMod throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null) 
				{ 
					ReadItem ri = sr.RootObject.ReadObject("Dwelling"); 
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{ 
							LoadMod(ri); 
						} 
					}
					catch(Exception err)
					{ 
						throw err; 
					} 
					finally
					{ 
						sr.RootObject.Free(); 
					} 
				}
			}
		}

		/// <summary>
		/// Mod override: only keys that are present change anything. Object fields given with a
		/// ValueID are swapped for the registered object from ClassCreator.AllStaticObjects.
		/// Without a ValueID, the existing object is updated in place from its own entry.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
 			// Beyond the summary: a ValueID that is zero or unregistered leaves the field
 			// unchanged; without a ValueID the existing Type, Creature or BaseEvent must be
 			// non-null because LoadMod is called on it; a present but empty Visibility sets
 			// Hidden.
 			if (sr == null) return;
			long temp_id = 0; // temp long
			ReadItem item = null; // temp ObjectItem
			ReadItem riList = null; // temp ListItem
			string temp_s = ""; // for Enum


			if (sr.Exists("Type"))
			{
				item = sr.ReadObject("Type");
				if (item != null)
				{
				if (item.Exists("ValueID")) 
				{
					temp_id = item.ReadInt64("ValueID");
					if (temp_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(temp_id)) Type = (clLocationType)ClassCreator.AllStaticObjects[temp_id];
				}
				else
				{
					this.Type.LoadMod(item);
				}
				}
			}
			if (sr.Exists("Coord"))
			{
					this.Coord.LoadMod(sr.ReadObject("Coord"));
			}
			if (sr.Exists("Level"))
			{
				Level = sr.ReadInt32("Level");
			}
			if (sr.Exists("Visibility"))
			{
				eVisibility enum_temp = eVisibility.Hidden;
				temp_s = sr.ReadString("Visibility");
				if (!string.IsNullOrEmpty(temp_s)) Enum.TryParse<eVisibility>(temp_s, out enum_temp);
				Visibility = enum_temp;
			}
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			// List entries are matched to existing AbItems by StaticObjectID; entries without one,
			// or with zero, are ignored, and AbItems must be non-null. Example: entries with ids 7
			// and 9 against a list holding an item with Static_ObjectID 7 patch that item in place
			// and append a new item for 9.
			riList = sr.ReadObject("AbItems");
			if (riList != null)
			{
				foreach (var kv in riList.Fields)
				{
					long static_id = 0;
					if (kv.Value.Exists ("StaticObjectID"))
						static_id = kv.Value.ReadInt64 ("StaticObjectID");
					if (static_id != 0) 
					{
						clAbilityItem item_i = null;
						foreach (var my_item in AbItems) { if (my_item != null && my_item.Static_ObjectID == static_id) { item_i = my_item; break; } }
						if (item_i != null)
						{
							item_i.LoadMod(kv.Value);
						}
						else
						{
							if (sr.Exists ("AbItems")) 
							{
								item_i = new clAbilityItem();
								item_i.LoadMod(kv.Value);
								this.AbItems.Add (item_i);
								// The new item is stored under its id in both
								// ClassCreator.StaticObjects and ClassCreator.AllStaticObjects,
								// replacing any object already stored there.
								if (kv.Value.Exists ("StaticObjectID")) 
								{ 
									item_i.clAbilityItem_ObjectID = kv.Value.ReadInt64 ("StaticObjectID"); 
									ClassCreator.StaticObjects[item_i.clAbilityItem_ObjectID] = item_i; 
									ClassCreator.AllStaticObjects[item_i.clAbilityItem_ObjectID] = item_i; 
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Creature"))
			{
				item = sr.ReadObject("Creature");
				if (item != null)
				{
				if (item.Exists("ValueID")) 
				{
					temp_id = item.ReadInt64("ValueID");
					if (temp_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(temp_id)) Creature = (CreatureType)ClassCreator.AllStaticObjects[temp_id];
				}
				else
				{
					this.Creature.LoadMod(item);
				}
				}
			}
			if (sr.Exists("Population"))
			{
				Population = sr.ReadInt32("Population");
			}
			if (sr.Exists("BaseEvent"))
			{
				item = sr.ReadObject("BaseEvent");
				if (item != null)
				{
				if (item.Exists("ValueID")) 
				{
					temp_id = item.ReadInt64("ValueID");
					if (temp_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(temp_id)) BaseEvent = (EventType)ClassCreator.AllStaticObjects[temp_id];
				}
				else
				{
					this.BaseEvent.LoadMod(item);
				}
				}
			}

		}



		/// <summary>
		/// Same wrapper as LoadMod(string), calling InitMod instead.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null) 
				{ 
					ReadItem ri = sr.RootObject.ReadObject("Dwelling"); 
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{ 
							InitMod(ri); 
						} 
					}
					catch(Exception err)
					{ 
						throw err; 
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
 			// Narrower than LoadMod: only Type, Creature and BaseEvent can be swapped, and only
 			// for a ValueID registered in ClassCreator.AllStaticObjects, while AbItems entries
 			// matching an existing item's StaticObjectID get InitMod. Scalars, Coord and unmatched
 			// entries are ignored and nothing is added.
 			if (sr == null) return;
			long temp_id = 0; // temp long
			ReadItem item = null; // temp ObjectItem
			ReadItem riList = null; // temp ListItem


			if (sr.Exists("Type"))
			{
				item = sr.ReadObject("Type");
				if (item != null)
				{
				if (item.Exists("ValueID")) 
				{
					temp_id = item.ReadInt64("ValueID");
					if (temp_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(temp_id)) Type = (clLocationType)ClassCreator.AllStaticObjects[temp_id];
				}
				}
			}
			riList = sr.ReadObject("AbItems");
			if (riList != null)
			{
				foreach (var kv in riList.Fields)
				{
					long static_id = 0;
					if (kv.Value.Exists ("StaticObjectID"))
						static_id = kv.Value.ReadInt64 ("StaticObjectID");
					if (static_id != 0) 
					{
						clAbilityItem item_i = null;
						foreach (var my_item in AbItems) { if (my_item != null && my_item.Static_ObjectID == static_id) { item_i = my_item; break; } }
						if (item_i != null)
						{
							item_i.InitMod(kv.Value);
						}
					}
				}
			}
			if (sr.Exists("Creature"))
			{
				item = sr.ReadObject("Creature");
				if (item != null)
				{
				if (item.Exists("ValueID")) 
				{
					temp_id = item.ReadInt64("ValueID");
					if (temp_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(temp_id)) Creature = (CreatureType)ClassCreator.AllStaticObjects[temp_id];
				}
				}
			}
			if (sr.Exists("BaseEvent"))
			{
				item = sr.ReadObject("BaseEvent");
				if (item != null)
				{
				if (item.Exists("ValueID")) 
				{
					temp_id = item.ReadInt64("ValueID");
					if (temp_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(temp_id)) BaseEvent = (EventType)ClassCreator.AllStaticObjects[temp_id];
				}
				}
			}

		}


		public override string Serialize(string tag_name) // tag_name = "Dwelling"
		{
			// An empty tag name falls back to Dwelling.
			if (tag_name == "") tag_name = "Dwelling";
			using(GStringWriter sw = new GStringWriter()) 
			{ 
				Serialize(sw, tag_name); 
				return sw.ToString(); 
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name) // tag_name = "Dwelling"
		{
			if (tag_name == "") tag_name = "Dwelling";
			if (sw == null) sw = new GStringWriter();
			
			// Writes a named object with ClassID first, which Deserialize(string, ...) checks.
			// Object fields are written as X.ObjectID for registry objects, or as X.Hash plus, the
			// first time sw.ObjSet sees that hash, a nested object named X. Level, ID and
			// Population are always written; Visibility only when nonzero, and a missing
			// Visibility reads back as Hidden. Null list entries write nothing and read back as
			// null since the reader pre-sizes the list.
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 2818533444299357229); // Dwelling

			if (Type != null) 
			{ 
				if (Type.clLocationType_ObjectID != 0) 
				{ 
					sw.WriteField("Type.ObjectID", Type.clLocationType_ObjectID); 
				} 
				else 
				{ 
					sw.WriteField("Type.Hash", Type.GetHashCode()); 
					if (!sw.ObjSet.Contains(Type.GetHashCode()))
					{ 
						Type.Serialize(sw, "Type");
						// Added only after the nested body has been written.
						sw.ObjSet.Add(Type.GetHashCode());
					} 
				} 
			} 

			Coord.Serialize(sw, "Coord");

			sw.WriteField("Level", Level);

			if (Visibility != 0) sw.WriteField("Visibility", Visibility.ToString()); // eVisibility

			sw.WriteField("ID", ID);

			if (AbItems != null) 
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for(int listLoop = 0; listLoop < AbItems.Count; listLoop++)
				{
					if (AbItems[listLoop] != null) 
					{ 
						if (AbItems[listLoop].clAbilityItem_ObjectID != 0) 
						{ 
							sw.WriteField("AbItems[" + listLoop + "].ObjectID", AbItems[listLoop].clAbilityItem_ObjectID); 
						} 
						else 
						{ 
							sw.WriteField("AbItems[" + listLoop + "].Hash", AbItems[listLoop].GetHashCode()); 
							if (!sw.ObjSet.Contains(AbItems[listLoop].GetHashCode()))
							{ 
								AbItems[listLoop].Serialize(sw, "AbItems[" + listLoop + "]"); 
								sw.ObjSet.Add(AbItems[listLoop].GetHashCode());
							} 
						} 
					} 
				}
				sw.WriteEndObject("AbItems");
			}

			if (Creature != null) 
			{ 
				if (Creature.CreatureType_ObjectID != 0) 
				{ 
					sw.WriteField("Creature.ObjectID", Creature.CreatureType_ObjectID); 
				} 
				else 
				{ 
					sw.WriteField("Creature.Hash", Creature.GetHashCode()); 
					if (!sw.ObjSet.Contains(Creature.GetHashCode()))
					{ 
						Creature.Serialize(sw, "Creature");
						sw.ObjSet.Add(Creature.GetHashCode());
					} 
				} 
			} 

			sw.WriteField("Population", Population);

			if (BaseEvent != null) 
			{ 
				if (BaseEvent.EventType_ObjectID != 0) 
				{ 
					sw.WriteField("BaseEvent.ObjectID", BaseEvent.EventType_ObjectID); 
				} 
				else 
				{ 
					sw.WriteField("BaseEvent.Hash", BaseEvent.GetHashCode()); 
					if (!sw.ObjSet.Contains(BaseEvent.GetHashCode()))
					{ 
						BaseEvent.Serialize(sw, "BaseEvent");
						sw.ObjSet.Add(BaseEvent.GetHashCode());
					} 
				} 
			} 
			sw.WriteEndObject(tag_name);
		}

		public static Dwelling Deserialize(string data, string tag_name, bool isStatic = false) // tag_name = "Dwelling"
		{
			// Returns null when the text has no root or no non-empty object under the tag. A
			// matching object with a different ClassID still returns a new Dwelling, left with
			// default fields. The root object is freed in every case.
			if (tag_name == "") tag_name = "Dwelling";
			using(GStringReader sr = new GStringReader(data))
			{ 
				if (sr.RootObject != null) 
				{ 
					ReadItem item = sr.RootObject.ReadObject(tag_name); 
					try
					{ 
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							Dwelling obj = new Dwelling();
							long classID = item.ReadInt64("ClassID");
							if (classID == 2818533444299357229) obj.Deserialize(item, isStatic);
							return obj;
						}
					}
					catch (Exception err)
					{
						throw err;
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
			// Resets Type, Creature and BaseEvent to null, Coord to a new HexCoord and AbItems to
			// an empty list first, so object fields missing from the input end up empty rather
			// than keeping old values; a null sr stops there.
			this.Type = null;
			this.Coord = new HexCoord();
			this.AbItems = new List<clAbilityItem>();
			this.Creature = null;
			this.BaseEvent = null;
			if (sr != null) 
			{
				int temp_hash = 0; // temp int
				long temp_id = 0; // temp long
				ReadItem item = null; // temp ObjectItem
				ReadItem riList = null; // temp ListItem
				int count; // AbItems count
				string temp_s = ""; // for Enum

				// StaticObjectID
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					// With isStatic set, the id is kept and this object goes into
					// ClassCreator.AllStaticObjects unless that id is already present, so the
					// first object loaded under an id stays registered.
					this.Dwelling_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.Dwelling_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.Dwelling_ObjectID)) ClassCreator.AllStaticObjects[this.Dwelling_ObjectID] = this; // Add to all objects
				}

				if (sr.Exists("Type.ObjectID")) // static Type
				{
					// Registry references resolve only through ClassCreator.StaticObjects; an
					// unknown id leaves Type null.
					temp_id = sr.ReadInt64("Type.ObjectID");
					if (temp_id != 0 && ClassCreator.StaticObjects.ContainsKey(temp_id)) Type = (clLocationType)ClassCreator.StaticObjects[temp_id];
				}
				else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
				// Reuses an object already read under this hash; otherwise builds one from the
				// nested Type object and records it under the hash after reading it.
				temp_hash = sr.ReadInt32("Type.Hash");
				if (temp_hash != 0 && sr.StringReader.Exists(temp_hash)) 
				{
					Type = (clLocationType)sr.StringReader.Objects[temp_hash];
				}
				else 
				{
					Type = new clLocationType();
					item = sr.ReadObject("Type");
					Type.Deserialize(item, isStatic);
					if (temp_hash != 0) sr.StringReader.Objects[temp_hash] = Type; 
				}
				}

				if (sr.Exists("Coord")) 
				{
					this.Coord = new HexCoord(sr.ReadObject("Coord"));
				}

				Level = sr.ReadInt32("Level");

				eVisibility enum_temp = eVisibility.Hidden;
				temp_s = sr.ReadString("Visibility");
				if (!string.IsNullOrEmpty(temp_s)) Enum.TryParse<eVisibility>(temp_s, out enum_temp);
				Visibility = enum_temp;

				ID = sr.ReadInt64("ID");

				riList = sr.ReadObject("AbItems");
				if (riList != null)
				{
					count = riList.ReadInt32("Count");
					// Pre-sized with nulls, so an index with neither an ObjectID nor a Hash field
					// stays null.
					this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for(int listLoop = 0; listLoop < count; listLoop++)
					{
						if (riList.Exists("AbItems[" + listLoop + "].ObjectID")) 
						{
							temp_id = riList.ReadInt64("AbItems[" + listLoop + "].ObjectID");
							if (temp_id != 0 && ClassCreator.StaticObjects.ContainsKey(temp_id)) this.AbItems[listLoop] = (clAbilityItem)ClassCreator.StaticObjects[temp_id];
						}
						else if (riList.Exists("AbItems[" + listLoop + "]") || riList.Exists("AbItems[" + listLoop + "].Hash"))
						{
							temp_hash = riList.ReadInt32("AbItems[" + listLoop + "].Hash");
							if (temp_hash != 0 && riList.StringReader.Exists(temp_hash)) 
							{
								this.AbItems[listLoop] = (clAbilityItem)riList.StringReader.Objects[temp_hash];
							}
							else 
							{
								this.AbItems[listLoop] = new clAbilityItem();
								item = riList.ReadObject("AbItems[" + listLoop + "]");
								this.AbItems[listLoop].Deserialize(item, isStatic);
								if (temp_hash != 0) riList.StringReader.Objects[temp_hash] = this.AbItems[listLoop];
							}
						}
					}
				}

				// Same three-way resolution as Type: registry id, known hash, or a nested object
				// read in place.
				if (sr.Exists("Creature.ObjectID")) // static Creature
				{
					temp_id = sr.ReadInt64("Creature.ObjectID");
					if (temp_id != 0 && ClassCreator.StaticObjects.ContainsKey(temp_id)) this.Creature = (CreatureType)ClassCreator.StaticObjects[temp_id];
				}
				else if (sr.Exists("Creature") || sr.Exists("Creature.Hash"))
				{
				temp_hash = sr.ReadInt32("Creature.Hash");
				if (temp_hash != 0 && sr.StringReader.Exists(temp_hash)) 
				{
					this.Creature = (CreatureType)sr.StringReader.Objects[temp_hash];
				}
				else 
				{
					this.Creature = new CreatureType();
					item = sr.ReadObject("Creature");
					this.Creature.Deserialize(item, isStatic);
					if (temp_hash != 0) sr.StringReader.Objects[temp_hash] = this.Creature; 
				}
				}

				Population = sr.ReadInt32("Population");

				// Same three-way resolution as Type, for the last field.
				if (sr.Exists("BaseEvent.ObjectID")) // static BaseEvent
				{
					temp_id = sr.ReadInt64("BaseEvent.ObjectID");
					if (temp_id != 0 && ClassCreator.StaticObjects.ContainsKey(temp_id)) this.BaseEvent = (EventType)ClassCreator.StaticObjects[temp_id];
				}
				else if (sr.Exists("BaseEvent") || sr.Exists("BaseEvent.Hash"))
				{
				temp_hash = sr.ReadInt32("BaseEvent.Hash");
				if (temp_hash != 0 && sr.StringReader.Exists(temp_hash)) 
				{
					this.BaseEvent = (EventType)sr.StringReader.Objects[temp_hash];
				}
				else 
				{
					this.BaseEvent = new EventType();
					item = sr.ReadObject("BaseEvent");
					this.BaseEvent.Deserialize(item, isStatic);
					if (temp_hash != 0) sr.StringReader.Objects[temp_hash] = this.BaseEvent; 
				}
				}


			}
		}

	} // Dwelling
} // LogicEngine
