/*
 * Holds one quest-type record and converts it to and from several stored forms. The plain binary
 * pair writes fields in a fixed order with no markers. The version-safe pair puts two hash keys
 * and a patched end offset in front of each field, so reading goes through the static ReadField
 * table and can skip fields it does not know. Save and Load use a tagged item stream keyed by hex
 * field ids, LoadMod and InitMod patch the live object, and Serialize and Deserialize use a
 * named-field text form. A referenced object is stored either as a static id or, once per writer,
 * in full and afterwards by hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace LogicEngine
{
	/// <summary>
	/// Extends BaseObject and overrides its serialization hooks with real bodies. The mapping
	/// overloads of LoadMod and InitMod are not overridden here, but BaseObject forwards them to
	/// the single-argument overrides below, so a caller that passes a mapping dictionary gets the
	/// same patching and the dictionary itself is ignored.
	/// </summary>
	public class clQuestType: BaseObject, ISerializeBin
	{
		/**
			\~english <summary>Event on a class object creation</summary>
			\~russian <summary>Событие создания объекта класса</summary>
		*/
		public static Action<clQuestType> OnObjectCreated;
		
		/// <summary>
		/// Static identity of this record. A nonzero value marks it as a shared static object, and
		/// Static_ObjectID returns it. Writers of other objects that refer to a static record store
		/// only this id, and readers look it up again in ClassCreator's tables. Deserialize sets it
		/// from the StaticObjectID key, but only when called with isStatic set; CopyFrom and the
		/// copy constructor leave it at 0.
		/// </summary>
		public long clQuestType_ObjectID = 0;
		
		/// <summary>
		/// Shows the resolved name text from NamePart. Because NamePart is looked up on every call,
		/// the result can change if TagValues or the OnGetTag_NamePart hook changes, even when the
		/// object itself does not. A null result from NamePart gives the fixed placeholder text
		/// instead.
		/// </summary>
		public override string ToString()
		{
			if (this.NamePart != null)
				return this.NamePart;
			else
				return "*No quest type name*";
		}
		/// <summary>
		/// Backed by its own auto-property, so a name set here is stored on this object and not in
		/// any base-class storage; it starts as null.
		/// </summary>
		public override string EditorObjectName { get; set; }
		
		/**
			\~english <summary>Reference to overrided property</summary>
			\~russian <summary>Ссылка на перегруженное свойство</summary>
		*/
		public override long Static_ObjectID
		{
			// Exposes clQuestType_ObjectID through the BaseObject abstraction, so code that only
			// holds a BaseObject, such as the writers of an owning record, can test any object for
			// static identity without knowing its concrete type.
			get
			{
				return clQuestType_ObjectID;
			}
		}
		
		/// <summary>
		/// Signature of one field reader in the version-safe format. It receives the reader
		/// positioned just after the field's header and end offset, consumes the field's value, and
		/// stores it on the target object passed as the second argument.
		/// </summary>
		private delegate void DReadclQuestTypeField(GBufferReader br, clQuestType obj);
		
		/**
			\~english <summary>Dictionary objects for read field of the object</summary>
			\~russian <summary>Словарь для чтения полей объекта</summary>
		*/
		static Dictionary<string, DReadclQuestTypeField> ReadField = new Dictionary<string, DReadclQuestTypeField>();
		
		/// <summary>
		/// Fills ReadField once for the whole type, before first use. Each reader is registered
		/// under two keys: a hash of two numbers and a hash of the field's name and type text.
		/// These are the same two strings SerializeBinVersionSafe writes in front of each field, so
		/// DeserializeFieldVersionSafe can find a reader by either one. The order of entries here
		/// does not matter, because lookup is by key. A field that the writer produces but that has
		/// no entry here is skipped by its end offset rather than read.
		/// </summary>
		static clQuestType()
		{
			// The chained assignment stores one anonymous delegate under both keys, so the two
			// lookups always reach identical code. Adding a field needs both keys registered, or a
			// reader that only finds the other key still works but logs an error first.
			ReadField[Utils.GetHash("ID", "long")] = 
			ReadField[Utils.GetHash(3567536618255688389, 8)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				obj.ID = br.ReadInt64();
			};
			
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = 
			ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// Reads the list in the layout SerializeBinVersionSafe writes: a count, then one
				// tag per element followed by whatever data that tag needs. classHashID is reused
				// for each element's tag.
				int classHashID = 0;
				int count = 0;
				count = br.ReadInt32();
				// A count of -1 restores a null list. This is different from an empty list, which
				// is written with count 0 and comes back as a new list with no elements.
				if (count == -1)
					obj.AbItems = null;
				else
				{
					// A new list always replaces the old one, so elements held before this read
					// are dropped from the object even if the new data repeats them.
					obj.AbItems = new List<clAbilityItem>();
					for (int i = 0; i < count; i++)
					{
						// Element tag: -1 means a null element, -2 means a static object id
						// follows, and any other value is a per-stream object hash. For example,
						// tags -1, -2, 55 give a null slot, a static lookup, and an object keyed
						// by 55.
						classHashID = br.ReadInt32();
						if (classHashID == -1)
							obj.AbItems.Add(null);
						else if (classHashID == -2)
						{
							long list_obj_id = br.ReadInt64();
							// A static id of 0, or one that is not a key in
							// ClassCreator.StaticObjects, becomes a null element rather than an
							// error. The element is still added, so the list keeps the length
							// written in the count.
							if (list_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(list_obj_id))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[list_obj_id]);
							else
								obj.AbItems.Add(null);
						}
						else if(br.ContainReadObject(classHashID))
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(classHashID));
						else
						{
							// First time this hash appears in the stream. A type name string comes
							// next and ClassCreator.Create turns it into an instance; the as-cast
							// yields null when the created object is not a clAbilityItem. The null
							// result is still added to the list, so the length stays as written.
							clAbilityItem objAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (objAbItems != null)
							{
								// The instance is registered under its hash before its own fields
								// are read. A reference back to the same hash inside those fields,
								// or a later element with the same hash, then resolves to this
								// instance instead of building a second one.
								br.AddToReadObject(classHashID, objAbItems);
								// Nested elements are read in version-safe mode as well, so each
								// carries its own field count and end offsets. Its bool result is
								// not checked here; a failure inside it is only reported through
								// Error by the nested call.
								objAbItems.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(objAbItems);
						}
					}
				} //else
			};
			
			ReadField[Utils.GetHash("NamePart", "long")] = 
			ReadField[Utils.GetHash(1820163243920858584, 8)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// Only the tag id is stored. NamePart turns it into text on each access, so no
				// text is carried in the data.
				obj.NamePart_TagID = br.ReadInt64();
			};
			
			ReadField[Utils.GetHash("TaskFlag", "bool")] = 
			ReadField[Utils.GetHash(7742592155176353730, 3)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				obj.TaskFlag = br.ReadBool();
			};
			
			ReadField[Utils.GetHash("Skill", "clSkillType")] = 
			ReadField[Utils.GetHash(1978036012097852162, 2468577795889826115)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// Single reference, same encoding as each list element: -1 for null, -2 plus a
				// static id, a hash already read in this stream that reuses that instance, or a
				// new hash followed by a type name and nested version-safe data.
				int classHashID = 0;
				classHashID = br.ReadInt32();
				if (classHashID == -1)
					obj.Skill = null;
				else if (classHashID == -2)
				{
					long skill_obj_id = br.ReadInt64();
					// An unknown or zero static id sets Skill to null, so after loading a missing
					// static object shows up as an absent reference and not as an exception.
					if (skill_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(skill_obj_id))
						obj.Skill = (clSkillType)ClassCreator.StaticObjects[skill_obj_id];
					else
						obj.Skill = null;
				}
				else if(br.ContainReadObject(classHashID))
					obj.Skill = (clSkillType)br.GetReadObject(classHashID);
				else
				{
					obj.Skill = ClassCreator.Create(br.ReadString()) as clSkillType;
					if (obj.Skill != null)
					{
						// Registered before the nested read so that any reference back to this
						// hash found inside the Skill's own fields points at this same instance.
						br.AddToReadObject(classHashID, obj.Skill);
						obj.Skill.DeserializeBinVersionSafe(br);
					}
				}
			};
			
			ReadField[Utils.GetHash("Craft", "clCraftType")] = 
			ReadField[Utils.GetHash(9183797834796240290, 3099227842523268287)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// Craft reference; decoded with the same four cases as Skill, and the result
				// always replaces the current Craft, null included.
				int classHashID = 0;
				classHashID = br.ReadInt32();
				if (classHashID == -1)
					obj.Craft = null;
				else if (classHashID == -2)
				{
					long craft_obj_id = br.ReadInt64();
					if (craft_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(craft_obj_id))
						obj.Craft = (clCraftType)ClassCreator.StaticObjects[craft_obj_id];
					else
						obj.Craft = null;
				}
				else if(br.ContainReadObject(classHashID))
					obj.Craft = (clCraftType)br.GetReadObject(classHashID);
				else
				{
					obj.Craft = ClassCreator.Create(br.ReadString()) as clCraftType;
					if (obj.Craft != null)
					{
						br.AddToReadObject(classHashID, obj.Craft);
						obj.Craft.DeserializeBinVersionSafe(br);
					}
				}
			};
			
			ReadField[Utils.GetHash("RoomType", "clRoomType")] = 
			ReadField[Utils.GetHash(8605039616976007304, 1658143127153695044)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// RoomType reference; same four cases. A -2 tag reads an eight-byte id from the
				// stream even when that id is not found in ClassCreator.StaticObjects, so the
				// stream stays aligned in that case.
				int classHashID = 0;
				classHashID = br.ReadInt32();
				if (classHashID == -1)
					obj.RoomType = null;
				else if (classHashID == -2)
				{
					long roomType_obj_id = br.ReadInt64();
					if (roomType_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(roomType_obj_id))
						obj.RoomType = (clRoomType)ClassCreator.StaticObjects[roomType_obj_id];
					else
						obj.RoomType = null;
				}
				else if(br.ContainReadObject(classHashID))
					obj.RoomType = (clRoomType)br.GetReadObject(classHashID);
				else
				{
					obj.RoomType = ClassCreator.Create(br.ReadString()) as clRoomType;
					if (obj.RoomType != null)
					{
						br.AddToReadObject(classHashID, obj.RoomType);
						obj.RoomType.DeserializeBinVersionSafe(br);
					}
				}
			};
			
			ReadField[Utils.GetHash("EventType", "clEventType")] = 
			ReadField[Utils.GetHash(8866881669819740565, 469252501828504808)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// EventType reference; same four cases. A type name that ClassCreator.Create
				// cannot turn into a clEventType leaves EventType null and does not call the
				// nested reader.
				int classHashID = 0;
				classHashID = br.ReadInt32();
				if (classHashID == -1)
					obj.EventType = null;
				else if (classHashID == -2)
				{
					long eventType_obj_id = br.ReadInt64();
					if (eventType_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(eventType_obj_id))
						obj.EventType = (clEventType)ClassCreator.StaticObjects[eventType_obj_id];
					else
						obj.EventType = null;
				}
				else if(br.ContainReadObject(classHashID))
					obj.EventType = (clEventType)br.GetReadObject(classHashID);
				else
				{
					obj.EventType = ClassCreator.Create(br.ReadString()) as clEventType;
					if (obj.EventType != null)
					{
						br.AddToReadObject(classHashID, obj.EventType);
						obj.EventType.DeserializeBinVersionSafe(br);
					}
				}
			};
			
			ReadField[Utils.GetHash("LogIcon", "clLogIcon")] = 
			ReadField[Utils.GetHash(3404848239257189812, 1022586306784329065)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// LogIcon reference; same four cases, with the already-read instance looked up
				// through br.GetReadObject when the hash was met earlier in this stream.
				int classHashID = 0;
				classHashID = br.ReadInt32();
				if (classHashID == -1)
					obj.LogIcon = null;
				else if (classHashID == -2)
				{
					long logIcon_obj_id = br.ReadInt64();
					if (logIcon_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(logIcon_obj_id))
						obj.LogIcon = (clLogIcon)ClassCreator.StaticObjects[logIcon_obj_id];
					else
						obj.LogIcon = null;
				}
				else if(br.ContainReadObject(classHashID))
					obj.LogIcon = (clLogIcon)br.GetReadObject(classHashID);
				else
				{
					obj.LogIcon = ClassCreator.Create(br.ReadString()) as clLogIcon;
					if (obj.LogIcon != null)
					{
						br.AddToReadObject(classHashID, obj.LogIcon);
						obj.LogIcon.DeserializeBinVersionSafe(br);
					}
				}
			};
			
			ReadField[Utils.GetHash("SkillCheck", "clSkillCheckType")] = 
			ReadField[Utils.GetHash(6143132817347340181, 4610217280742529655)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// SkillCheck reference; same four cases, and the last object-valued field in the
				// written order.
				int classHashID = 0;
				classHashID = br.ReadInt32();
				if (classHashID == -1)
					obj.SkillCheck = null;
				else if (classHashID == -2)
				{
					long skillCheck_obj_id = br.ReadInt64();
					if (skillCheck_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(skillCheck_obj_id))
						obj.SkillCheck = (clSkillCheckType)ClassCreator.StaticObjects[skillCheck_obj_id];
					else
						obj.SkillCheck = null;
				}
				else if(br.ContainReadObject(classHashID))
					obj.SkillCheck = (clSkillCheckType)br.GetReadObject(classHashID);
				else
				{
					obj.SkillCheck = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
					if (obj.SkillCheck != null)
					{
						br.AddToReadObject(classHashID, obj.SkillCheck);
						obj.SkillCheck.DeserializeBinVersionSafe(br);
					}
				}
			};
			
			ReadField[Utils.GetHash("StaminaPerHour", "int")] = 
			ReadField[Utils.GetHash(7184716477763763037, 1)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// Plain value read straight into the field. The defaults of 25 and 2 stay in place
				// only when the data has no such field at all.
				obj.StaminaPerHour = br.ReadInt32();
			};
			
			ReadField[Utils.GetHash("HungerPerHour", "int")] = 
			ReadField[Utils.GetHash(2833320299272069998, 1)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				obj.HungerPerHour = br.ReadInt32();
			};
			
			ReadField[Utils.GetHash("GivesPracticeExp", "bool")] = 
			ReadField[Utils.GetHash(6582480826561554787, 3)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				// The two bool flags are read with ReadBool, matching the bool overload the writer
				// used for them.
				obj.GivesPracticeExp = br.ReadBool();
			};
			
			ReadField[Utils.GetHash("GivesTheoryExp", "bool")] = 
			ReadField[Utils.GetHash(6006027999429094149, 3)] = 
			delegate(GBufferReader br, clQuestType obj)
			{
				obj.GivesTheoryExp = br.ReadBool();
			};
		}
		
		/// <summary>
		/// Read-only text, worked out on every access from NamePart_TagID through
		/// TagValues.GetValue. When OnGetTag_NamePart is set, it receives this object and the
		/// looked-up text, and its return value is used instead. No text is cached, so a change to
		/// the tag id shows up at the next read.
		/// </summary>
		public string NamePart { 
			get
			{
				if (OnGetTag_NamePart == null)
					return TagValues.GetValue(NamePart_TagID);
				else
					return OnGetTag_NamePart(this, TagValues.GetValue(NamePart_TagID));
			} 
		}
		
		/// <summary>
		/// Optional hook for each instance. Null means the looked-up tag text is returned
		/// unchanged. None of the serializers in this class write it, so it must be set again after
		/// loading or cloning.
		/// </summary>
		public DOnGetTagValue<clQuestType> OnGetTag_NamePart = null;
		
		/// <summary>
		/// The tag id that every format stores. The name text is never written, and after loading
		/// it is looked up again from this id.
		/// </summary>
		public long NamePart_TagID = 1820163243920858584;
		
		public bool TaskFlag = false;
		
		
		/// <summary>
		/// Reference that may be a shared static object (nonzero type-specific object id) or a
		/// private instance. The serializers store the two cases differently: static ones by id,
		/// private ones in full the first time and by hash afterwards. The five fields below are
		/// handled the same way.
		/// </summary>
		public clSkillType Skill = null;
		
		public clCraftType Craft = null;
		
		public clRoomType RoomType = null;
		
		public clEventType EventType = null;
		
		public clLogIcon LogIcon = null;
		
		public clSkillCheckType SkillCheck = null;
		
		/// <summary>
		/// The defaults of 25 and 2 apply to a freshly built object. The plain binary reader and
		/// Deserialize overwrite them. The version-safe reader, Load and LoadMod leave them in
		/// place when the input has no value for the field.
		/// </summary>
		public int StaminaPerHour = 25;
		
		public int HungerPerHour = 2;
		
		public bool GivesPracticeExp = false;
		
		
		public bool GivesTheoryExp = false;
		
		/**
			\~english <summary>Create an object</summary>
			\~russian <summary>Создать объект</summary>
		*/
		public clQuestType() 
		{
			// Raises the static OnObjectCreated hook for each object built through this
			// parameterless constructor, including those made by DeserializeObject,
			// DeserializeObjectVersionSafe and the static Deserialize. It fires before any field
			// is loaded, so a handler sees only the default values. The copy constructor does not
			// call this one and does not raise the hook.
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		
		/// <summary>
		/// Forwards with goInDeep forced to false. BaseObject only adds this object, so the list
		/// gains exactly one entry and none of the referenced objects.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		
		/// <summary>
		/// Forwards the caller's goInDeep unchanged. Since the base only adds this object, the
		/// result here is also a single entry.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		
		~clQuestType()
		{
		}
		
		/**
			\~english <summary>Copy field to field from source object</summary>
			\~russian <summary>Скопировать поля из исходного объекта</summary>
		*/
		public void CopyFrom(clQuestType obj)
		{
			// A null source leaves this object unchanged.
			if (obj == null)
				return;
			// Shallow copy. The AbItems list itself and every referenced object become shared with
			// the source, so adding to the list through either object shows in both.
			// NamePart_TagID and clQuestType_ObjectID are not copied.
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
			this.TaskFlag = obj.TaskFlag;
			this.Skill = obj.Skill;
			this.Craft = obj.Craft;
			this.RoomType = obj.RoomType;
			this.EventType = obj.EventType;
			this.LogIcon = obj.LogIcon;
			this.SkillCheck = obj.SkillCheck;
			this.StaminaPerHour = obj.StaminaPerHour;
			this.HungerPerHour = obj.HungerPerHour;
			this.GivesPracticeExp = obj.GivesPracticeExp;
			this.GivesTheoryExp = obj.GivesTheoryExp;
		}
		
		/**
			\~english <summary>Clone object</summary>
			\~russian <summary>Скопировать объект</summary>
		*/
		public clQuestType(clQuestType obj)
		{
			// A null source returns an object with the field defaults and no new ID. The
			// OnObjectCreated hook is not raised in either case.
			if (obj == null)
				return;
			
			// The clone gets a fresh ID from Uin.NewUIN, not the source's ID. clQuestType_ObjectID
			// stays 0, so the clone is never a static object.
			this.ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				// A new list is built, so adding or removing elements in the clone does not change
				// the source's list.
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// An element whose Static_ObjectID is a key in ClassCreator.StaticObjects
						// is shared by reference. Any other element is deep-copied through
						// clAbilityItem's copy constructor. Null elements are kept as null, so the
						// indexes of the clone match the source one for one.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							this.AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}else
						this.AbItems.Add(null);
				}
			}else
				this.AbItems = null;
			this.NamePart_TagID = obj.NamePart_TagID;
			this.TaskFlag = obj.TaskFlag;
			// Whether or not the referenced Skill is registered as static, the clone ends up
			// holding the same instance as the source. The same is true for Craft, RoomType,
			// EventType, LogIcon and SkillCheck below, so editing one of them through the clone
			// also changes it for the source.
			if (obj.Skill != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Skill.Static_ObjectID))
				{
					this.Skill = obj.Skill;
				}
				else
				{
					this.Skill = obj.Skill;
				}
			}else
				this.Skill = null;
			if (obj.Craft != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Craft.Static_ObjectID))
				{
					this.Craft = obj.Craft;
				}
				else
				{
					this.Craft = obj.Craft;
				}
			}else
				this.Craft = null;
			if (obj.RoomType != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.RoomType.Static_ObjectID))
				{
					this.RoomType = obj.RoomType;
				}
				else
				{
					this.RoomType = obj.RoomType;
				}
			}else
				this.RoomType = null;
			if (obj.EventType != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.EventType.Static_ObjectID))
				{
					this.EventType = obj.EventType;
				}
				else
				{
					this.EventType = obj.EventType;
				}
			}else
				this.EventType = null;
			if (obj.LogIcon != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.LogIcon.Static_ObjectID))
				{
					this.LogIcon = obj.LogIcon;
				}
				else
				{
					this.LogIcon = obj.LogIcon;
				}
			}else
				this.LogIcon = null;
			if (obj.SkillCheck != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.SkillCheck.Static_ObjectID))
				{
					this.SkillCheck = obj.SkillCheck;
				}
				else
				{
					this.SkillCheck = obj.SkillCheck;
				}
			}else
				this.SkillCheck = null;
			this.StaminaPerHour = obj.StaminaPerHour;
			this.HungerPerHour = obj.HungerPerHour;
			this.GivesPracticeExp = obj.GivesPracticeExp;
			this.GivesTheoryExp = obj.GivesTheoryExp;
		}
		/// <summary>
		/// Drops the links to the referenced objects rather than clearing them, as these may be
		/// shared static objects. AbItems, ID and the name tag are left untouched.
		/// </summary>
		public override void Clear()
		{
			// Flags become false and references null, so the object describes no linked records
			// afterwards.
			this.TaskFlag = false;
			this.Skill = null;
			this.Craft = null;
			this.RoomType = null;
			this.EventType = null;
			this.LogIcon = null;
			this.SkillCheck = null;
			// Set to zero, not to the constructor defaults of 25 and 2. Save writes nothing for
			// zero values, so a cleared object saves without these fields.
			this.StaminaPerHour = 0;
			this.HungerPerHour = 0;
			this.GivesPracticeExp = false;
			this.GivesTheoryExp = false;
			// Kept so that the chain of Clear calls stays intact; BaseObject's own version has an
			// empty body.
			base.Clear();
		}
		
		/**
			\~english <summary>Clone object</summary>
			\~russian <summary>Копировать объект</summary>
		*/
		public clQuestType Clone()
		{
			// Goes through the copy constructor: a new ID, a new AbItems list with non-static
			// elements deep-copied, and shared single references.
			return new clQuestType(this);
		}

		/**
			\~english <summary>Save binary object to the file</summary>
			\~russian <summary>Записать объект в бинарный файл</summary>
		*/
		public override void SerializeToBinFile(string fileName)
		{ 
			// Writes the plain, order-dependent binary form. It is read back by
			// DeserializeFromBinFile, which expects exactly the field order SerializeBin writes.
			File.WriteAllBytes(fileName, this.SerializeBin());
		}
		
		/**
			\~english <summary>Save binary object to the compressed file</summary>
			\~russian <summary>Записать объект в бинарный файл в сжатом виде</summary>
		*/
		public override void SerializeToBinFileZip(string fileName)
		{ 
			// Compresses the whole plain binary form with Utils.CompressData;
			// DeserializeFromBinFileZip reverses it with Utils.DecompressData before reading.
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}
		
		/**
			\~english <summary>Serialize object to the byte[] data</summary>
			\~russian <summary>Сохранить бинарный класс в массив данных</summary>
		*/
		public override byte[] SerializeBin()
		{ 
			// A fresh writer for each call, so the set of saved object hashes starts empty. Each
			// private object reached from this record is therefore written in full once in this
			// buffer. The writer is disposed after ToArray returns.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		
		/**
			\~english <summary>Serialize object to the byte[] data</summary>
			\~russian <summary>Сохранить бинарный класс в массив данных</summary>
		*/
		public override byte[] SerializeBinZip()
		{ 
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		public override void SerializeBin(GBufferWriter bw)
		{ 
			// The type name leads the stream. DeserializeBin(byte[]) and DeserializeObject read it
			// and throw it away. When this record is nested inside another, its owner reads it
			// back through ClassCreator.Create(br.ReadString()) to pick the type.
			bw.Write("clQuestType");
			
			// From here the field order is the format: ID, AbItems, name tag id, TaskFlag, the six
			// references, then the four plain values. DeserializeBin(GBufferReader) reads in the
			// same order, and there are no markers to recover from a mismatch, so both methods
			// must change together.
			bw.Write(this.ID);
			// A count of -1 stands for a null list; otherwise the count comes first and one entry
			// follows for each element.
			if (this.AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					if (this.AbItems[i] == null)
						bw.Write(-1);
					else if (this.AbItems[i].Static_ObjectID != 0)
					{
						// -2 marks a static element. Only its id is written, and the reader
						// resolves it from ClassCreator.StaticObjects, so the element's fields are
						// not saved in this stream.
						bw.Write(-2);
						bw.Write(this.AbItems[i].Static_ObjectID);
					}
					else
					{
						// Otherwise the element is keyed by its HashID. The first time this writer
						// sees that hash, the full object follows it; later occurrences write only
						// the hash, which the reader maps back to the instance it already built.
						// For example, one object at indexes 0 and 2 writes hash and data, then
						// the hash alone.
						int hash = this.AbItems[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							// Marked before recursing, so a reference back to this object from
							// inside its own fields writes only the hash and does not recurse
							// again.
							bw.AddToSaveObject(hash);
							this.AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			// Only the tag id is written; the resolved name text is not stored.
			bw.Write(this.NamePart_TagID);
			
			bw.Write(this.TaskFlag);
			// Skill and the five references after it use the same encoding as list elements: -1
			// for null, -2 plus static id, or hash followed by the full object the first time.
			if (this.Skill == null)
				bw.Write(-1);
			else if (this.Skill.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Skill.Static_ObjectID);
			}
			else
			{
				int hash = this.Skill.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.Skill.SerializeBin(bw);
				}
			}
			if (this.Craft == null)
				bw.Write(-1);
			else if (this.Craft.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Craft.Static_ObjectID);
			}
			else
			{
				int hash = this.Craft.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.Craft.SerializeBin(bw);
				}
			}
			if (this.RoomType == null)
				bw.Write(-1);
			else if (this.RoomType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.RoomType.Static_ObjectID);
			}
			else
			{
				int hash = this.RoomType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.RoomType.SerializeBin(bw);
				}
			}
			if (this.EventType == null)
				bw.Write(-1);
			else if (this.EventType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.EventType.Static_ObjectID);
			}
			else
			{
				int hash = this.EventType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.EventType.SerializeBin(bw);
				}
			}
			if (this.LogIcon == null)
				bw.Write(-1);
			else if (this.LogIcon.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.LogIcon.Static_ObjectID);
			}
			else
			{
				int hash = this.LogIcon.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.LogIcon.SerializeBin(bw);
				}
			}
			if (this.SkillCheck == null)
				bw.Write(-1);
			else if (this.SkillCheck.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.SkillCheck.Static_ObjectID);
			}
			else
			{
				int hash = this.SkillCheck.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.SkillCheck.SerializeBin(bw);
				}
			}
			
			// The plain values come last, in the order DeserializeBin reads them: StaminaPerHour,
			// HungerPerHour, then the two bool flags.
			bw.Write(this.StaminaPerHour);
			
			bw.Write(this.HungerPerHour);
			
			bw.Write(this.GivesPracticeExp);
			
			bw.Write(this.GivesTheoryExp);
			
		}
		
		
		/**
			\~english <summary>Save binary object to the file with version safe mode</summary>
			\~russian <summary>Записать объект в бинарный файл с безопасным режимом версий</summary>
		*/
		public override void SerializeToBinFileVersionSafe(string fileName)
		{ 
			// Version-safe layout without compression; DeserializeFromBinFileVersionSafe reads it
			// back.
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}
		
		/**
			\~english <summary>Save binary object to the compressed file with version safe mode</summary>
			\~russian <summary>Записать объект в бинарный файл в сжатом виде с безопасным режимом версий</summary>
		*/
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{ 
			// Compresses the version-safe bytes; DeserializeFromBinFileVersionSafeZip decompresses
			// them before reading.
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}
		
		/**
			\~english <summary>Serialize object to the byte[] data with version safe mode</summary>
			\~russian <summary>Сохранить бинарный класс в массив данных с безопасным режимом версий</summary>
		*/
		public override byte[] SerializeBinVersionSafe()
		{ 
			// A fresh writer for each call, as in SerializeBin, so shared nested objects are
			// written in full once in this buffer.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		
		/**
			\~english <summary>Serialize object to the byte[] data in the compressd format with version safe mode</summary>
			\~russian <summary>Сохранить бинарный класс в массив данных в сжатом виде с безопасным режимом версий</summary>
		*/
		public override byte[] SerializeBinVersionSafeZip()
		{ 
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/**
			\~english <summary>Serialize to the writer with version safe mode</summary>
			\~russian <summary>Сохранить объект в писатель с безопасным режимом версий</summary>
		*/
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{ 
			// Type name first, as in the plain form. The byte[] overloads of the version-safe
			// readers skip it before reading the field count.
			bw.Write("clQuestType");
			
			// Holds the offset of the current field's end-offset slot while that field's value is
			// being written.
			int localPosition = 0;
			
			// Declared field count. DeserializeBinVersionSafe reads exactly this many field
			// records, so the number must match the fourteen blocks below; adding a field means
			// raising it.
			bw.Write(14);
			
			// Each field record is: the hash of two numbers, the hash of the field's name and type
			// text, a four-byte slot, then the value. ReadField has a reader under each of the two
			// hashes.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Remembers where the slot is. The slot is first filled with its own offset as a
			// placeholder and overwritten once the length of the value is known.
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.ID);
			
			// Backpatch: move to the slot, write the offset just past the value, and move back to
			// the end. A reader that does not know this field jumps straight to that offset. If
			// the slot sits at 100 and the 8-byte ID follows it, the slot ends up holding 112.
			int writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			// Restoring the position is required; without it the next field's header would be
			// written over this field's value.
			bw.Position = writePosition;
			
			// The AbItems record covers the whole list, including any nested objects written here
			// for the first time, so a reader that does not know the field skips the whole list in
			// one jump.
			bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					if (this.AbItems[i] == null)
						bw.Write(-1);
					else if (this.AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.AbItems[i].Static_ObjectID);
					}
					else
					{
						int hash = this.AbItems[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							// Nested elements use the version-safe form too, so each one carries
							// its own field count and end offsets.
							this.AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			
			// The end offset written here lies past every nested object written inside the list,
			// not just past the tags.
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			// The name tag id record; like every fixed-size field here it is preceded by both keys
			// and its own slot.
			bw.Write(Utils.GetHash(1820163243920858584, 8));
			bw.Write(Utils.GetHash("NamePart", "long"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.NamePart_TagID);
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(7742592155176353730, 3));
			bw.Write(Utils.GetHash("TaskFlag", "bool"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.TaskFlag);
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			// Reference records keep the same -1 / -2 / hash encoding inside the field block; the
			// block's end offset covers any nested object written in it.
			bw.Write(Utils.GetHash(1978036012097852162, 2468577795889826115));
			bw.Write(Utils.GetHash("Skill", "clSkillType"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.Skill == null)
				bw.Write(-1);
			else if (this.Skill.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Skill.Static_ObjectID);
			}
			else
			{
				int hash = this.Skill.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					// The nested object writes to the same writer, so its hash set is shared: an
					// object already written in an earlier field, or in the list, is only named by
					// hash here.
					this.Skill.SerializeBinVersionSafe(bw);
				}
			}
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(9183797834796240290, 3099227842523268287));
			bw.Write(Utils.GetHash("Craft", "clCraftType"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.Craft == null)
				bw.Write(-1);
			else if (this.Craft.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Craft.Static_ObjectID);
			}
			else
			{
				int hash = this.Craft.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.Craft.SerializeBinVersionSafe(bw);
				}
			}
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(8605039616976007304, 1658143127153695044));
			bw.Write(Utils.GetHash("RoomType", "clRoomType"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.RoomType == null)
				bw.Write(-1);
			else if (this.RoomType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.RoomType.Static_ObjectID);
			}
			else
			{
				int hash = this.RoomType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.RoomType.SerializeBinVersionSafe(bw);
				}
			}
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(8866881669819740565, 469252501828504808));
			bw.Write(Utils.GetHash("EventType", "clEventType"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.EventType == null)
				bw.Write(-1);
			else if (this.EventType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.EventType.Static_ObjectID);
			}
			else
			{
				int hash = this.EventType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.EventType.SerializeBinVersionSafe(bw);
				}
			}
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(3404848239257189812, 1022586306784329065));
			bw.Write(Utils.GetHash("LogIcon", "clLogIcon"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.LogIcon == null)
				bw.Write(-1);
			else if (this.LogIcon.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.LogIcon.Static_ObjectID);
			}
			else
			{
				int hash = this.LogIcon.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.LogIcon.SerializeBinVersionSafe(bw);
				}
			}
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(6143132817347340181, 4610217280742529655));
			bw.Write(Utils.GetHash("SkillCheck", "clSkillCheckType"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			if (this.SkillCheck == null)
				bw.Write(-1);
			else if (this.SkillCheck.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.SkillCheck.Static_ObjectID);
			}
			else
			{
				int hash = this.SkillCheck.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.SkillCheck.SerializeBinVersionSafe(bw);
				}
			}
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			// Plain int record; its value is the last thing written before the slot is patched.
			bw.Write(Utils.GetHash(7184716477763763037, 1));
			bw.Write(Utils.GetHash("StaminaPerHour", "int"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.StaminaPerHour);
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(2833320299272069998, 1));
			bw.Write(Utils.GetHash("HungerPerHour", "int"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.HungerPerHour);
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			bw.Write(Utils.GetHash(6582480826561554787, 3));
			bw.Write(Utils.GetHash("GivesPracticeExp", "bool"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.GivesPracticeExp);
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
			// Last record. No end marker follows; the reader stops after the declared count of
			// fourteen.
			bw.Write(Utils.GetHash(6006027999429094149, 3));
			bw.Write(Utils.GetHash("GivesTheoryExp", "bool"));
			localPosition = bw.Position;
			bw.Write(localPosition);
			bw.Write(this.GivesTheoryExp);
			
			writePosition = bw.Position;
			bw.Position = localPosition;
			bw.Write(writePosition);
			bw.Position = writePosition;
			
		}
		
		/**
			\~english <summary>Load binary object from the file</summary>
			\~russian <summary>Загрузить бинарный класс из файла</summary>
		*/
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object as it is, and no error is reported.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		
		/**
			\~english <summary>Load compressed binary object from the file</summary>
			\~russian <summary>Загрузить бинарный класс в сжатом виде из файла</summary>
		*/
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Decompresses first, because the plain reader expects the uncompressed layout.
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		/**
			\~english <summary>Load binary object from the byte[] data</summary>
			\~russian <summary>Загрузить бинарный класс из массива данных</summary>
		*/
		public override void DeserializeBin(byte[] data)
		{ 
			// The reader starts at offset 0. The leading type name is read and thrown away, so the
			// data must begin with it, as SerializeBin writes it.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/**
			\~english <summary>Load binary object from the compressed byte[] data</summary>
			\~russian <summary>Загрузить бинарный класс из массива данных в сжатом виде</summary>
		*/
		public override void DeserializeBinZip(byte[] data)
		{
			// Same as DeserializeBin(byte[]) after decompressing the data with
			// Utils.DecompressData.
			byte[] udata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(udata, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/**
			\~english <summary>Load object from the reader</summary>
			\~russian <summary>Загрузить объект из читателя</summary>
		*/
		public override void DeserializeBin(GBufferReader br)
		{
			// Scratch values reused for every tag: lenCount holds the list count, lenValue a
			// reference tag, and longValue a static id.
			int lenValue = 0;
			int lenCount = 0;
			long longValue = 0;
			
			// Reads in exactly SerializeBin's order. There are no field markers, so data written
			// with a different field order is misread from this point on.
			this.ID = br.ReadInt64();
			
			// -1 restores null. Any other count builds a new list, element by element, which
			// replaces the old list.
			lenCount = br.ReadInt32();
			if (lenCount == -1)
				this.AbItems = null;
			else
			{
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < lenCount; i++)
				{
					lenValue = br.ReadInt32();
					if (lenValue == -1)
						this.AbItems.Add(null);
					else if (lenValue == -2)
					{
						// A -2 tag is followed by an eight-byte static id. Zero or unknown ids
						// become null elements, so the list keeps the length written in the count.
						longValue = br.ReadInt64();
						if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
							this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[longValue]);
						else
							this.AbItems.Add(null);
					}
					else if(br.ContainReadObject(lenValue))
						this.AbItems.Add((clAbilityItem)br.GetReadObject(lenValue));
					else
					{
						// A new hash is followed by a type name; ClassCreator.Create builds the
						// instance, and a wrong type yields null without the nested data being
						// read.
						clAbilityItem localAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (localAbItems != null)
						{
							// Registered under its hash before its fields are read, so later tags
							// with the same hash reuse this instance.
							br.AddToReadObject(lenValue, localAbItems);
							// Nested elements are read in plain mode, matching the nested
							// SerializeBin calls made by the writer.
							localAbItems.DeserializeBin(br);
						}
						this.AbItems.Add(localAbItems);
					}
				}
			} //else
			
			// The name tag id follows the list, then TaskFlag, in the written order.
			this.NamePart_TagID = br.ReadInt64();
			
			this.TaskFlag = br.ReadBool();
			
			// Skill and the five references after it decode the same tags as the list elements,
			// each one replacing the current reference, null included.
			lenValue = br.ReadInt32();
			if (lenValue == -1)
				this.Skill = null;
			else if (lenValue == -2)
			{
				longValue = br.ReadInt64();
				if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
					this.Skill = (clSkillType)ClassCreator.StaticObjects[longValue];
				else
					this.Skill = null;
			}
			else if(br.ContainReadObject(lenValue))
				this.Skill = (clSkillType)br.GetReadObject(lenValue);
			else
			{
				this.Skill = ClassCreator.Create(br.ReadString()) as clSkillType;
				if (this.Skill != null)
				{
					br.AddToReadObject(lenValue, this.Skill);
					this.Skill.DeserializeBin(br);
				}
			}
			lenValue = br.ReadInt32();
			if (lenValue == -1)
				this.Craft = null;
			else if (lenValue == -2)
			{
				longValue = br.ReadInt64();
				if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
					this.Craft = (clCraftType)ClassCreator.StaticObjects[longValue];
				else
					this.Craft = null;
			}
			else if(br.ContainReadObject(lenValue))
				this.Craft = (clCraftType)br.GetReadObject(lenValue);
			else
			{
				this.Craft = ClassCreator.Create(br.ReadString()) as clCraftType;
				if (this.Craft != null)
				{
					br.AddToReadObject(lenValue, this.Craft);
					this.Craft.DeserializeBin(br);
				}
			}
			lenValue = br.ReadInt32();
			if (lenValue == -1)
				this.RoomType = null;
			else if (lenValue == -2)
			{
				longValue = br.ReadInt64();
				if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
					this.RoomType = (clRoomType)ClassCreator.StaticObjects[longValue];
				else
					this.RoomType = null;
			}
			else if(br.ContainReadObject(lenValue))
				this.RoomType = (clRoomType)br.GetReadObject(lenValue);
			else
			{
				this.RoomType = ClassCreator.Create(br.ReadString()) as clRoomType;
				if (this.RoomType != null)
				{
					br.AddToReadObject(lenValue, this.RoomType);
					this.RoomType.DeserializeBin(br);
				}
			}
			lenValue = br.ReadInt32();
			if (lenValue == -1)
				this.EventType = null;
			else if (lenValue == -2)
			{
				longValue = br.ReadInt64();
				if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
					this.EventType = (clEventType)ClassCreator.StaticObjects[longValue];
				else
					this.EventType = null;
			}
			else if(br.ContainReadObject(lenValue))
				this.EventType = (clEventType)br.GetReadObject(lenValue);
			else
			{
				this.EventType = ClassCreator.Create(br.ReadString()) as clEventType;
				if (this.EventType != null)
				{
					br.AddToReadObject(lenValue, this.EventType);
					this.EventType.DeserializeBin(br);
				}
			}
			lenValue = br.ReadInt32();
			if (lenValue == -1)
				this.LogIcon = null;
			else if (lenValue == -2)
			{
				longValue = br.ReadInt64();
				if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
					this.LogIcon = (clLogIcon)ClassCreator.StaticObjects[longValue];
				else
					this.LogIcon = null;
			}
			else if(br.ContainReadObject(lenValue))
				this.LogIcon = (clLogIcon)br.GetReadObject(lenValue);
			else
			{
				this.LogIcon = ClassCreator.Create(br.ReadString()) as clLogIcon;
				if (this.LogIcon != null)
				{
					br.AddToReadObject(lenValue, this.LogIcon);
					this.LogIcon.DeserializeBin(br);
				}
			}
			lenValue = br.ReadInt32();
			if (lenValue == -1)
				this.SkillCheck = null;
			else if (lenValue == -2)
			{
				longValue = br.ReadInt64();
				if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
					this.SkillCheck = (clSkillCheckType)ClassCreator.StaticObjects[longValue];
				else
					this.SkillCheck = null;
			}
			else if(br.ContainReadObject(lenValue))
				this.SkillCheck = (clSkillCheckType)br.GetReadObject(lenValue);
			else
			{
				this.SkillCheck = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
				if (this.SkillCheck != null)
				{
					br.AddToReadObject(lenValue, this.SkillCheck);
					this.SkillCheck.DeserializeBin(br);
				}
			}
			// The four plain values are read last, overwriting the constructor defaults in any
			// case.
			this.StaminaPerHour = br.ReadInt32();
			
			this.HungerPerHour = br.ReadInt32();
			
			this.GivesPracticeExp = br.ReadBool();
			
			this.GivesTheoryExp = br.ReadBool();
		}
		
		/**
			\~english <summary>Create object from the byte[] data</summary>
			\~russian <summary>Создать объект из массива данных</summary>
		*/
		public static clQuestType DeserializeObject(byte[] data)
		{
			// Skips the leading type name and builds a new instance. OnObjectCreated fires before
			// the fields are read.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		/**
			\~english <summary>Create object from the reader</summary>
			\~russian <summary>Создать объект из массива читателя</summary>
		*/
		public static clQuestType DeserializeObject(GBufferReader br)
		{
			// A new object is filled from the reader's current position, which must be just past
			// the type name.
			clQuestType res = new clQuestType();
			res.DeserializeBin(br);
			return res;
		}
		
		/**
			\~english <summary>Load object from the reader with version safe mode</summary>
			\~russian <summary>Загрузить объект из читателя с безопасным режимом версий</summary>
		*/
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{ 
			// Returns true only if every declared field record was handled without an exception.
			// On failure the message goes to Error.AddError, and fields read before the failure
			// keep their new values.
			bool res = true;
			
			try
			{
				// Count written by SerializeBinVersionSafe. Data with extra fields still loads,
				// because each unknown record is skipped by its end offset.
				int fieldCount = br.ReadInt32();
				for(int j = 0; j < fieldCount; j++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message);
			}
			return res;
		}
		
		/**
			\~english <summary>Deserialize field from the reader with version safe mode</summary>
			\~russian <summary>Загрузить поля объекта из читателя с безопасным режимом версий</summary>
		*/
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Record header: the numeric-key hash, the name-key hash, then the end offset written
			// by the backpatch step.
			string fieldHashID = br.ReadString();
			string fieldHashName = br.ReadString();
			int skipPosition = br.ReadInt32();
			// Lookup order: numeric key, then name key, then skip. After a hit the reader stays
			// wherever the field reader stopped; skipPosition is only used when neither key
			// matches.
			if (ReadField.ContainsKey(fieldHashID))
				ReadField[fieldHashID](br, this);
			else
			{
				// A missing numeric key is logged even when the name-key lookup then succeeds, so
				// Error can fill with messages on data that loads correctly.
				Error.AddError("DeserializeBinVersionSafe: HashID clQuestType." + fieldHashName +  " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldHashName))
					ReadField[fieldHashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clQuestType." + fieldHashName +  " not found. Goto next field.");
					// Jumping to the patched end offset steps over the unknown value, whatever its
					// size, and the loop goes on with the next record.
					br.Position = skipPosition;
				}
			}
		}
		
		/**
			\~english <summary>Load compressed binary object from the file with version safe mode</summary>
			\~russian <summary>Загрузить бинарный класс в сжатом виде из файла с безопасным режимом версий</summary>
		*/
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// A missing file leaves the object unchanged; otherwise the data is decompressed
				// and read in version-safe mode.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		/**
			\~english <summary>Load binary object from the file with version safe mode</summary>
			\~russian <summary>Загрузить бинарный класс из файла с безопасным режимом версий</summary>
		*/
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				// A missing file leaves the object unchanged.
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		/**
			\~english <summary>Load binary object from the data with version safe mode</summary>
			\~russian <summary>Загрузить бинарный класс из массива данных с безопасным режимом версий</summary>
		*/
		public override void DeserializeBinVersionSafe(byte[] data)
		{ 
			// Strips the leading type name. The bool result of the reader overload is dropped, so
			// failures only show through Error.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		/**
			\~english <summary>Load compressed binary object from the data with version safe mode</summary>
			\~russian <summary>Загрузить бинарный класс из массива данных в сжатом виде с безопасным режимом версий</summary>
		*/
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			// Same as DeserializeBinVersionSafe(byte[]) after decompressing the data.
			byte[] udata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(udata, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		/**
			\~english <summary>Create object from the data with version safe mode</summary>
			\~russian <summary>Создать объект из массива данных с безопасным режимом версий</summary>
		*/
		public static clQuestType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				// The type name is skipped here because
				// DeserializeObjectVersionSafe(GBufferReader) expects to start at the field count.
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		/**
			\~english <summary>Create object from the reader with version safe mode</summary>
			\~russian <summary>Создать массив объекта из читателя с безопасным режимом версий</summary>
		*/
		public static clQuestType DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Returns the new object even when reading failed part way; fields already read are
			// kept and the messages are in Error.
			clQuestType res = new clQuestType();
			res.DeserializeBinVersionSafe(br);
			return res;
		}
		
		
		/// <summary>
		/// Counts the steps a Save of this object will take for the ProgressCalc: two direct
		/// MaxValue increments for the start and end items, plus one IncMax(1) for each field Save
		/// writes. A private referenced object is counted in full only once. For a default object
		/// (ID 0, no list, nonzero NamePart id, StaminaPerHour 25, HungerPerHour 2) this gives two
		/// increments and three IncMax(1) calls.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (this.ID != 0) pc.IncMax(1);
			if (this.AbItems != null)
			{
				// Two steps for the list's start and Count items, one for each element, and one
				// for the list's end item below.
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					if (this.AbItems[i] == null)
						pc.IncMax(1);
					else if (this.AbItems[i].clAbilityItem_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						// A private element is counted in full only the first time its hash code
						// appears in pc.ObjSet. This matches Save, which writes it in full once
						// and as a hash reference afterwards.
						if (!pc.ObjSet.Contains(this.AbItems[i].GetHashCode()))
						{
							pc.ObjSet.Add(this.AbItems[i].GetHashCode());
							this.AbItems[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			if (this.NamePart_TagID != 0) pc.IncMax(1);
			if (this.TaskFlag) pc.IncMax(1);
			// Each reference follows the same rule as list elements: one step for a static or
			// repeated object, a full nested count the first time.
			if (this.Skill != null)
			{
				if (this.Skill.clSkillType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.Skill.GetHashCode()))
					{
						pc.ObjSet.Add(this.Skill.GetHashCode());
						this.Skill.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (this.Craft != null)
			{
				if (this.Craft.clCraftType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.Craft.GetHashCode()))
					{
						pc.ObjSet.Add(this.Craft.GetHashCode());
						this.Craft.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (this.RoomType != null)
			{
				if (this.RoomType.clRoomType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.RoomType.GetHashCode()))
					{
						pc.ObjSet.Add(this.RoomType.GetHashCode());
						this.RoomType.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (this.EventType != null)
			{
				if (this.EventType.clEventType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.EventType.GetHashCode()))
					{
						pc.ObjSet.Add(this.EventType.GetHashCode());
						this.EventType.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (this.LogIcon != null)
			{
				if (this.LogIcon.clLogIcon_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.LogIcon.GetHashCode()))
					{
						pc.ObjSet.Add(this.LogIcon.GetHashCode());
						this.LogIcon.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (this.SkillCheck != null)
			{
				if (this.SkillCheck.clSkillCheckType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.SkillCheck.GetHashCode()))
					{
						pc.ObjSet.Add(this.SkillCheck.GetHashCode());
						this.SkillCheck.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			// Zero and false values get no step, because Save writes nothing for them.
			if (this.StaminaPerHour != 0) pc.IncMax(1);
			if (this.HungerPerHour != 0) pc.IncMax(1);
			if (this.GivesPracticeExp) pc.IncMax(1);
			if (this.GivesTheoryExp) pc.IncMax(1);
			// Closing step for the end item Save writes.
			pc.MaxValue++;
		}
		
		/// <summary>
		/// Sizes the progress counter first if one is given, then writes the tagged item form into
		/// memory and writes the bytes in one call. A failure while building the items leaves any
		/// existing file untouched.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				this.CalcMaxSize(prg);
			byte[] res = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Top-level call: the type name is the object name, and the hash is this object's
				// hash code as an unsigned number, the same form used for nested references.
				this.Save(fs, "clQuestType", "064284D39DED6C24", ((UInt32)this.GetHashCode()).ToString());
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}
		
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				this.CalcMaxSize(prg);
			// Gives the file name to FileStringSaver instead of collecting the bytes here first.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "clQuestType", "064284D39DED6C24", ((UInt32)this.GetHashCode()).ToString());
			}
		}
		
		/// <summary>
		/// Writes one object as an 'O' start item, a 'P' item for each field, and an 'E' end item.
		/// Zero, false and null values are left out, so Load keeps whatever the target already
		/// holds for them. Each item carries a fixed hex FieldID that Load switches on.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID marks a list element, whose start item carries no class or field id,
			// only its name, key and hash.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "064284D39DED6C24", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (this.ID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
			}
			// List form: a start item with list and class ids, a Count item, one item or nested
			// object for each element, and an end item with the list's field id.
			if (this.AbItems != null)
			{
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((UInt32)this.AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });
				for (int i = 0; i < this.AbItems.Count; i++)
				{
				if (this.AbItems[i] != null)
				{
					// Static elements are written by id through StaticID. Private ones are written
					// in full once per saver, then by hash. Null elements get Value "null", which
					// Load turns back into a null slot.
					if (this.AbItems[i].clAbilityItem_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "AbItems["+i.ToString()+"]", StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode()))
						{
							fs.ObjSet.Add(this.AbItems[i].GetHashCode());
							this.AbItems[i].Save(fs, "AbItems["+i.ToString()+"]", "", ((UInt32)this.AbItems[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "AbItems["+i.ToString()+"]", Hash = ((UInt32)this.AbItems[i].GetHashCode()).ToString() });
						}
					}
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "AbItems["+i.ToString()+"]", Value = "null" });
				}
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072"});
			}
			if (this.NamePart_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "NamePart", FieldType = "Long", FieldID = "194284D3A3201DD8", Value = this.NamePart_TagID.ToString() });
			}
			if (this.TaskFlag)
			{
				fs.Write(new FSItem('P') { Name = "TaskFlag", FieldType = "Bool", FieldID = "6B73368B0A033FC2", Value = this.TaskFlag.ToString() });
			}
			// A static Skill carries only StaticID. A private one is nested under the field's id
			// the first time, and afterwards written as a 'P' item holding just its hash.
			if (this.Skill != null)
			{
				if (this.Skill.clSkillType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Skill", ClassID = "2242266D206E0943", FieldType = "Class", FieldID = "1B736545DE05D302", StaticID = this.Skill.clSkillType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(this.Skill.GetHashCode()))
					{
						fs.ObjSet.Add(this.Skill.GetHashCode());
						this.Skill.Save(fs, "Skill", "1B736545DE05D302", ((UInt32)this.Skill.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Skill", Hash = ((UInt32)this.Skill.GetHashCode()).ToString(), ClassID = "2242266D206E0943", FieldType = "Class", FieldID = "1B736545DE05D302" });
					}
				}
			}
			// Craft and the references after it use the same three forms as Skill, each with its
			// own field id and class id.
			if (this.Craft != null)
			{
				if (this.Craft.clCraftType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Craft", ClassID = "2B02AB4D679984BF", FieldType = "Class", FieldID = "7F73677910080DA2", StaticID = this.Craft.clCraftType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(this.Craft.GetHashCode()))
					{
						fs.ObjSet.Add(this.Craft.GetHashCode());
						this.Craft.Save(fs, "Craft", "7F73677910080DA2", ((UInt32)this.Craft.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Craft", Hash = ((UInt32)this.Craft.GetHashCode()).ToString(), ClassID = "2B02AB4D679984BF", FieldType = "Class", FieldID = "7F73677910080DA2" });
					}
				}
			}
			if (this.RoomType != null)
			{
				if (this.RoomType.clRoomType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "RoomType", ClassID = "1702E86390C05944", FieldType = "Class", FieldID = "776B3DF0B004B088", StaticID = this.RoomType.clRoomType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(this.RoomType.GetHashCode()))
					{
						fs.ObjSet.Add(this.RoomType.GetHashCode());
						this.RoomType.Save(fs, "RoomType", "776B3DF0B004B088", ((UInt32)this.RoomType.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "RoomType", Hash = ((UInt32)this.RoomType.GetHashCode()).ToString(), ClassID = "1702E86390C05944", FieldType = "Class", FieldID = "776B3DF0B004B088" });
					}
				}
			}
			if (this.EventType != null)
			{
				if (this.EventType.clEventType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "EventType", ClassID = "06831EAA09738CE8", FieldType = "Class", FieldID = "7B0D7DE663073195", StaticID = this.EventType.clEventType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(this.EventType.GetHashCode()))
					{
						fs.ObjSet.Add(this.EventType.GetHashCode());
						this.EventType.Save(fs, "EventType", "7B0D7DE663073195", ((UInt32)this.EventType.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "EventType", Hash = ((UInt32)this.EventType.GetHashCode()).ToString(), ClassID = "06831EAA09738CE8", FieldType = "Class", FieldID = "7B0D7DE663073195" });
					}
				}
			}
			if (this.LogIcon != null)
			{
				if (this.LogIcon.clLogIcon_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "LogIcon", ClassID = "0E30F4D4000EFD69", FieldType = "Class", FieldID = "2F40736F1709FDB4", StaticID = this.LogIcon.clLogIcon_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(this.LogIcon.GetHashCode()))
					{
						fs.ObjSet.Add(this.LogIcon.GetHashCode());
						this.LogIcon.Save(fs, "LogIcon", "2F40736F1709FDB4", ((UInt32)this.LogIcon.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "LogIcon", Hash = ((UInt32)this.LogIcon.GetHashCode()).ToString(), ClassID = "0E30F4D4000EFD69", FieldType = "Class", FieldID = "2F40736F1709FDB4" });
					}
				}
			}
			if (this.SkillCheck != null)
			{
				if (this.SkillCheck.clSkillCheckType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "SkillCheck", ClassID = "3FFAC830DC069A77", FieldType = "Class", FieldID = "5540CABFEA086795", StaticID = this.SkillCheck.clSkillCheckType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(this.SkillCheck.GetHashCode()))
					{
						fs.ObjSet.Add(this.SkillCheck.GetHashCode());
						this.SkillCheck.Save(fs, "SkillCheck", "5540CABFEA086795", ((UInt32)this.SkillCheck.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "SkillCheck", Hash = ((UInt32)this.SkillCheck.GetHashCode()).ToString(), ClassID = "3FFAC830DC069A77", FieldType = "Class", FieldID = "5540CABFEA086795" });
					}
				}
			}
			// Plain values are written only when nonzero or true, so a zero StaminaPerHour is not
			// stored at all.
			if (this.StaminaPerHour != 0)
			{
				fs.Write(new FSItem('P') { Name = "StaminaPerHour", FieldType = "Int", FieldID = "63B53D91FD013B5D", Value = this.StaminaPerHour.ToString() });
			}
			if (this.HungerPerHour != 0)
			{
				fs.Write(new FSItem('P') { Name = "HungerPerHour", FieldType = "Int", FieldID = "2751F9CCF503E36E", Value = this.HungerPerHour.ToString() });
			}
			if (this.GivesPracticeExp)
			{
				fs.Write(new FSItem('P') { Name = "GivesPracticeExp", FieldType = "Bool", FieldID = "5B59AB6FB0056963", Value = this.GivesPracticeExp.ToString() });
			}
			if (this.GivesTheoryExp)
			{
				fs.Write(new FSItem('P') { Name = "GivesTheoryExp", FieldType = "Bool", FieldID = "5359B2A4E9056B05", Value = this.GivesTheoryExp.ToString() });
			}
			// The end item closes this object for Load, which returns at the first 'E' item it
			// reads.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}
		
		/// <summary>
		/// Reads the whole file, then parses it with FileStringLoader; a missing file is ignored.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					this.Load(fs);
				}
			}
		}
		
		/// <summary>
		/// A missing file is ignored; otherwise the loader is given the file name.
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Consumes items until the end of the file or an 'E' item, which closes this object. Each
		/// item is dispatched on its FieldID. Items with unknown ids, including a root start item,
		/// are dropped. Only fields that appear are overwritten.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E')
					return;
				else
				{
					switch (item.FieldID)
					{
						case "31826FA7165422C5":
							{
								FSItem si = item;
								// On an unexpected type, items are read and thrown away until an
								// end item with this field id appears or the file ends.
								if (item.FieldType == "Long")
								{
									// The end-item test keeps a closing item that shares the field
									// id from being read as a value.
									if (si.Mode == 'E' && si.FieldID == "31826FA7165422C5") continue;
									this.ID = si.AsLong();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "31826FA7165422C5"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "31826FA7165422C5") && !sr.EndFile);
									}
								}
							}
						break;
						case "1759FEC925AAF072":
							{
								FSItem si = item;
								long list_obj_id;
								uint list_hash;
								clAbilityItem list_obj;
								// The list is loaded only when list kind, field type and element
								// class id all match what Save writes.
								if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
								{
									// The item after the list start holds the Count. An unparsable
									// count gives 0 and an empty list.
									si = sr.Read();
									int col;
									int.TryParse(si.Value, out col);
									// Pre-sized with col null slots so elements can be set by
									// index. A list that ends early leaves the remaining slots
									// null.
									this.AbItems = new List<clAbilityItem>(new clAbilityItem[col]);
									int i = 0;
									while (i < col)
									{
										si = sr.Read();
										if (si.Mode == 'E' && si.FieldID == "1759FEC925AAF072") break;
										list_obj_id = 0;
										list_hash = 0;
										list_obj = null;
										// Each element is resolved in order: a static id in
										// ClassCreator.StaticObjects, then a hash already loaded
										// by this reader, then a nested object that follows. A 'P'
										// item that matches none of these, such as the "null"
										// item, leaves the slot null.
										if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
											long.TryParse(si.StaticID, out list_obj_id);
										if (list_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(list_obj_id))
											list_obj = (clAbilityItem)ClassCreator.StaticObjects[list_obj_id];
										else
										{
											if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
											uint.TryParse(si.Hash, out list_hash);
											if (list_hash != 0 && sr.Exists(list_hash))
												list_obj = (clAbilityItem)sr.Objects[list_hash];
											else
											{
												if (si.Mode != 'P')
												{
													list_obj = new clAbilityItem();
													// Registered under its hash before loading, so later
													// references to the same hash get this instance.
													if (list_hash != 0)
														sr.Objects[list_hash] = list_obj;
													// The element's Load returns at its own end item,
													// leaving the reader on the next element.
													list_obj.Load(sr);
												}
											}
										}
										this.AbItems[i] = list_obj;
										i++;
									}
								}
								// After the loop the reader moves on to the list's end item,
								// unless it already stopped there.
								if (!(si.Mode == 'E' && si.FieldID == "1759FEC925AAF072"))
								{
									do
									{
										si = sr.Read();
									}
									while (!(si.Mode == 'E' && si.FieldID == "1759FEC925AAF072") && !sr.EndFile);
								}
							}
						break;
						case "194284D3A3201DD8":
							{
								FSItem si = item;
								if (item.FieldType == "Long")
								{
									if (si.Mode == 'E' && si.FieldID == "194284D3A3201DD8") continue;
									this.NamePart_TagID = si.AsLong();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "194284D3A3201DD8"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "194284D3A3201DD8") && !sr.EndFile);
									}
								}
							}
						break;
						case "6B73368B0A033FC2":
							{
								FSItem si = item;
								if (item.FieldType == "Bool")
								{
									if (si.Mode == 'E' && si.FieldID == "6B73368B0A033FC2") continue;
									this.TaskFlag = si.AsBool();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "6B73368B0A033FC2"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "6B73368B0A033FC2") && !sr.EndFile);
									}
								}
							}
						break;
						case "1B736545DE05D302":
							{
								FSItem si = item;
								long skill_obj_id;
								uint skill_hash;
								clSkillType Skill_obj;
								// Skill is resolved in the same three steps as list elements. The
								// reference is replaced even with null when nothing matches.
								if (item.FieldType == "Class" && item.ClassID == "2242266D206E0943")
								{
									if (si.Mode == 'E' && si.FieldID == "1B736545DE05D302") continue;
									skill_obj_id = 0;
									skill_hash = 0;
									Skill_obj = null;
									if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
										long.TryParse(si.StaticID, out skill_obj_id);
									if (skill_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(skill_obj_id))
										Skill_obj = (clSkillType)ClassCreator.StaticObjects[skill_obj_id];
									else
									{
										if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
										uint.TryParse(si.Hash, out skill_hash);
										if (skill_hash != 0 && sr.Exists(skill_hash))
											Skill_obj = (clSkillType)sr.Objects[skill_hash];
										else
										{
											if (si.Mode != 'P')
											{
												Skill_obj = new clSkillType();
												if (skill_hash != 0)
													sr.Objects[skill_hash] = Skill_obj;
												Skill_obj.Load(sr);
											}
										}
									}
									this.Skill = Skill_obj;
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "1B736545DE05D302"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "1B736545DE05D302") && !sr.EndFile);
									}
								}
							}
						break;
						case "7F73677910080DA2":
							{
								FSItem si = item;
								long craft_obj_id;
								uint craft_hash;
								clCraftType Craft_obj;
								// Same three steps as Skill; the class id check keeps an item of
								// another class from being loaded as Craft.
								if (item.FieldType == "Class" && item.ClassID == "2B02AB4D679984BF")
								{
									if (si.Mode == 'E' && si.FieldID == "7F73677910080DA2") continue;
									craft_obj_id = 0;
									craft_hash = 0;
									Craft_obj = null;
									if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
										long.TryParse(si.StaticID, out craft_obj_id);
									if (craft_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(craft_obj_id))
										Craft_obj = (clCraftType)ClassCreator.StaticObjects[craft_obj_id];
									else
									{
										if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
										uint.TryParse(si.Hash, out craft_hash);
										if (craft_hash != 0 && sr.Exists(craft_hash))
											Craft_obj = (clCraftType)sr.Objects[craft_hash];
										else
										{
											if (si.Mode != 'P')
											{
												Craft_obj = new clCraftType();
												if (craft_hash != 0)
													sr.Objects[craft_hash] = Craft_obj;
												Craft_obj.Load(sr);
											}
										}
									}
									this.Craft = Craft_obj;
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "7F73677910080DA2"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "7F73677910080DA2") && !sr.EndFile);
									}
								}
							}
						break;
						case "776B3DF0B004B088":
							{
								FSItem si = item;
								long roomType_obj_id;
								uint roomType_hash;
								clRoomType RoomType_obj;
								// Same three steps for RoomType, with its own field and class ids.
								if (item.FieldType == "Class" && item.ClassID == "1702E86390C05944")
								{
									if (si.Mode == 'E' && si.FieldID == "776B3DF0B004B088") continue;
									roomType_obj_id = 0;
									roomType_hash = 0;
									RoomType_obj = null;
									if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
										long.TryParse(si.StaticID, out roomType_obj_id);
									if (roomType_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(roomType_obj_id))
										RoomType_obj = (clRoomType)ClassCreator.StaticObjects[roomType_obj_id];
									else
									{
										if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
										uint.TryParse(si.Hash, out roomType_hash);
										if (roomType_hash != 0 && sr.Exists(roomType_hash))
											RoomType_obj = (clRoomType)sr.Objects[roomType_hash];
										else
										{
											if (si.Mode != 'P')
											{
												RoomType_obj = new clRoomType();
												if (roomType_hash != 0)
													sr.Objects[roomType_hash] = RoomType_obj;
												RoomType_obj.Load(sr);
											}
										}
									}
									this.RoomType = RoomType_obj;
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "776B3DF0B004B088"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "776B3DF0B004B088") && !sr.EndFile);
									}
								}
							}
						break;
						case "7B0D7DE663073195":
							{
								FSItem si = item;
								long eventType_obj_id;
								uint eventType_hash;
								clEventType EventType_obj;
								// Same three steps for EventType.
								if (item.FieldType == "Class" && item.ClassID == "06831EAA09738CE8")
								{
									if (si.Mode == 'E' && si.FieldID == "7B0D7DE663073195") continue;
									eventType_obj_id = 0;
									eventType_hash = 0;
									EventType_obj = null;
									if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
										long.TryParse(si.StaticID, out eventType_obj_id);
									if (eventType_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(eventType_obj_id))
										EventType_obj = (clEventType)ClassCreator.StaticObjects[eventType_obj_id];
									else
									{
										if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
										uint.TryParse(si.Hash, out eventType_hash);
										if (eventType_hash != 0 && sr.Exists(eventType_hash))
											EventType_obj = (clEventType)sr.Objects[eventType_hash];
										else
										{
											if (si.Mode != 'P')
											{
												EventType_obj = new clEventType();
												if (eventType_hash != 0)
													sr.Objects[eventType_hash] = EventType_obj;
												EventType_obj.Load(sr);
											}
										}
									}
									this.EventType = EventType_obj;
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "7B0D7DE663073195"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "7B0D7DE663073195") && !sr.EndFile);
									}
								}
							}
						break;
						case "2F40736F1709FDB4":
							{
								FSItem si = item;
								long logIcon_obj_id;
								uint logIcon_hash;
								clLogIcon LogIcon_obj;
								// Same three steps for LogIcon.
								if (item.FieldType == "Class" && item.ClassID == "0E30F4D4000EFD69")
								{
									if (si.Mode == 'E' && si.FieldID == "2F40736F1709FDB4") continue;
									logIcon_obj_id = 0;
									logIcon_hash = 0;
									LogIcon_obj = null;
									if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
										long.TryParse(si.StaticID, out logIcon_obj_id);
									if (logIcon_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(logIcon_obj_id))
										LogIcon_obj = (clLogIcon)ClassCreator.StaticObjects[logIcon_obj_id];
									else
									{
										if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
										uint.TryParse(si.Hash, out logIcon_hash);
										if (logIcon_hash != 0 && sr.Exists(logIcon_hash))
											LogIcon_obj = (clLogIcon)sr.Objects[logIcon_hash];
										else
										{
											if (si.Mode != 'P')
											{
												LogIcon_obj = new clLogIcon();
												if (logIcon_hash != 0)
													sr.Objects[logIcon_hash] = LogIcon_obj;
												LogIcon_obj.Load(sr);
											}
										}
									}
									this.LogIcon = LogIcon_obj;
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "2F40736F1709FDB4"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "2F40736F1709FDB4") && !sr.EndFile);
									}
								}
							}
						break;
						case "5540CABFEA086795":
							{
								FSItem si = item;
								long skillCheck_obj_id;
								uint skillCheck_hash;
								clSkillCheckType SkillCheck_obj;
								// Same three steps for SkillCheck; the last reference case.
								if (item.FieldType == "Class" && item.ClassID == "3FFAC830DC069A77")
								{
									if (si.Mode == 'E' && si.FieldID == "5540CABFEA086795") continue;
									skillCheck_obj_id = 0;
									skillCheck_hash = 0;
									SkillCheck_obj = null;
									if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0")
										long.TryParse(si.StaticID, out skillCheck_obj_id);
									if (skillCheck_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(skillCheck_obj_id))
										SkillCheck_obj = (clSkillCheckType)ClassCreator.StaticObjects[skillCheck_obj_id];
									else
									{
										if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0")
										uint.TryParse(si.Hash, out skillCheck_hash);
										if (skillCheck_hash != 0 && sr.Exists(skillCheck_hash))
											SkillCheck_obj = (clSkillCheckType)sr.Objects[skillCheck_hash];
										else
										{
											if (si.Mode != 'P')
											{
												SkillCheck_obj = new clSkillCheckType();
												if (skillCheck_hash != 0)
													sr.Objects[skillCheck_hash] = SkillCheck_obj;
												SkillCheck_obj.Load(sr);
											}
										}
									}
									this.SkillCheck = SkillCheck_obj;
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "5540CABFEA086795"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "5540CABFEA086795") && !sr.EndFile);
									}
								}
							}
						break;
						case "63B53D91FD013B5D":
							{
								FSItem si = item;
								if (item.FieldType == "Int")
								{
									if (si.Mode == 'E' && si.FieldID == "63B53D91FD013B5D") continue;
									// AsInt parses the item's value text into the field.
									this.StaminaPerHour = si.AsInt();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "63B53D91FD013B5D"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "63B53D91FD013B5D") && !sr.EndFile);
									}
								}
							}
						break;
						case "2751F9CCF503E36E":
							{
								FSItem si = item;
								if (item.FieldType == "Int")
								{
									if (si.Mode == 'E' && si.FieldID == "2751F9CCF503E36E") continue;
									this.HungerPerHour = si.AsInt();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "2751F9CCF503E36E"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "2751F9CCF503E36E") && !sr.EndFile);
									}
								}
							}
						break;
						case "5B59AB6FB0056963":
							{
								FSItem si = item;
								if (item.FieldType == "Bool")
								{
									if (si.Mode == 'E' && si.FieldID == "5B59AB6FB0056963") continue;
									this.GivesPracticeExp = si.AsBool();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "5B59AB6FB0056963"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "5B59AB6FB0056963") && !sr.EndFile);
									}
								}
							}
						break;
						case "5359B2A4E9056B05":
							{
								FSItem si = item;
								if (item.FieldType == "Bool")
								{
									if (si.Mode == 'E' && si.FieldID == "5359B2A4E9056B05") continue;
									this.GivesTheoryExp = si.AsBool();
								}
								else
								{
									if (!(si.Mode == 'E' && si.FieldID == "5359B2A4E9056B05"))
									{
										do
											si = sr.Read();
										while (!(si.Mode == 'E' && si.FieldID == "5359B2A4E9056B05") && !sr.EndFile);
									}
								}
							}
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Parses the text with GStringReader and patches this object from the node named
		/// clQuestType under the root. An absent or empty node changes nothing.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem readItem = sr.RootObject.ReadObject("clQuestType");
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							this.LoadMod(readItem);
						}
					}
					catch (Exception e)
					{
						// The finally block below runs whether or not this rethrow happens, so the
						// parsed tree is always freed.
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
		/// Patches only the keys present in the node; absent keys keep their current values. A
		/// reference can be switched to another static object by its ValueID, looked up in
		/// ClassCreator.AllStaticObjects.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long refObjectID;
			ReadItem subItem = null;
			ReadItem subSubItem = null;
			
			if (sr.Exists("ID"))
			{
				this.ID = sr.ReadInt64("ID");
			}
			// Each AbItems sub-node is matched by its StaticObjectID against the existing
			// elements. Sub-nodes without a nonzero StaticObjectID are ignored.
			subSubItem = sr.ReadObject("AbItems");
			if (subSubItem != null)
			{
				foreach (KeyValuePair<string, ReadItem> subSubItem2 in subSubItem.Fields)
				{ 
					long subSubItem2_staticObjectID = 0 ;
					if (subSubItem2.Value.Exists("StaticObjectID"))
					subSubItem2_staticObjectID = subSubItem2.Value.ReadInt64("StaticObjectID");
					if (subSubItem2_staticObjectID != 0)
					{
						clAbilityItem staticSubSubItem2 = null;
						// Requires AbItems to be non-null. Static ids are compared through
						// Static_ObjectID.
						foreach (clAbilityItem sr2 in this.AbItems)
						{
							if (sr2 != null && sr2.Static_ObjectID == subSubItem2_staticObjectID)
							{
								staticSubSubItem2 = sr2;
								break;
							}
						}
						if (staticSubSubItem2 != null)
						{
							// A matching element is patched in place, so every other holder of
							// that shared element sees the change.
							staticSubSubItem2.LoadMod(subSubItem2.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								// With no match, a new element is created, patched and appended.
								staticSubSubItem2 = new clAbilityItem();
								staticSubSubItem2.LoadMod(subSubItem2.Value);
								this.AbItems.Add(staticSubSubItem2);
								if (subSubItem2.Value.Exists("StaticObjectID"))
								{
									// The id comes from the same StaticObjectID key tested above,
									// so it is nonzero here. Registering it in both tables lets
									// later lookups by that id find this element.
									staticSubSubItem2.clAbilityItem_ObjectID = subSubItem2.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[staticSubSubItem2.clAbilityItem_ObjectID] = staticSubSubItem2;
									ClassCreator.AllStaticObjects[staticSubSubItem2.clAbilityItem_ObjectID] = staticSubSubItem2;
								}
							}
						}
					}
				}
			} //if (subSubItem != null)
			
			if (sr.Exists("NamePart"))
			{
				this.NamePart_TagID = sr.ReadInt64("NamePart");
			}
			
			if (sr.Exists("TaskFlag"))
			{
				this.TaskFlag = sr.ReadBoolean("TaskFlag");
			}
			
			if (sr.Exists("Skill"))
			{
				subItem = sr.ReadObject("Skill");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					// A ValueID of 0, or one unknown to AllStaticObjects, leaves Skill unchanged.
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.Skill = (clSkillType)ClassCreator.AllStaticObjects[refObjectID];
				}
				else
				{
					// Without a ValueID, the existing object is patched with the "Skill" sub-node.
					// A null Skill throws here.
					this.Skill.LoadMod(subItem);
				}
				}//if (subItem != null)
			}
			// Craft and the references after it follow the same ValueID-or-patch rule as Skill.
			if (sr.Exists("Craft"))
			{
				subItem = sr.ReadObject("Craft");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.Craft = (clCraftType)ClassCreator.AllStaticObjects[refObjectID];
				}
				else
				{
					this.Craft.LoadMod(subItem);
				}
				}//if (subItem != null)
			}
			if (sr.Exists("RoomType"))
			{
				subItem = sr.ReadObject("RoomType");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.RoomType = (clRoomType)ClassCreator.AllStaticObjects[refObjectID];
				}
				else
				{
					this.RoomType.LoadMod(subItem);
				}
				}//if (subItem != null)
			}
			if (sr.Exists("EventType"))
			{
				subItem = sr.ReadObject("EventType");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.EventType = (clEventType)ClassCreator.AllStaticObjects[refObjectID];
				}
				else
				{
					this.EventType.LoadMod(subItem);
				}
				}//if (subItem != null)
			}
			if (sr.Exists("LogIcon"))
			{
				subItem = sr.ReadObject("LogIcon");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.LogIcon = (clLogIcon)ClassCreator.AllStaticObjects[refObjectID];
				}
				else
				{
					this.LogIcon.LoadMod(subItem);
				}
				}//if (subItem != null)
			}
			if (sr.Exists("SkillCheck"))
			{
				subItem = sr.ReadObject("SkillCheck");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.SkillCheck = (clSkillCheckType)ClassCreator.AllStaticObjects[refObjectID];
				}
				else
				{
					this.SkillCheck.LoadMod(subItem);
				}
				}//if (subItem != null)
			}
			// Plain values are set only when their key is present.
			if (sr.Exists("StaminaPerHour"))
			{
				this.StaminaPerHour = sr.ReadInt32("StaminaPerHour");
			}
			
			if (sr.Exists("HungerPerHour"))
			{
				this.HungerPerHour = sr.ReadInt32("HungerPerHour");
			}
			
			if (sr.Exists("GivesPracticeExp"))
			{
				this.GivesPracticeExp = sr.ReadBoolean("GivesPracticeExp");
			}
			
			if (sr.Exists("GivesTheoryExp"))
			{
				this.GivesTheoryExp = sr.ReadBoolean("GivesTheoryExp");
			}
			
		}
		
		/// <summary>
		/// Same parse-and-free wrapper as LoadMod(string), but it calls InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem readItem = sr.RootObject.ReadObject("clQuestType");
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							this.InitMod(readItem);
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
		
		/// <summary>
		/// A narrower pass than LoadMod. It touches no plain values and patches, through their own
		/// InitMod, only AbItems elements that already exist with a matching Static_ObjectID. It
		/// repoints references by ValueID and ignores a reference node without one. It creates no
		/// new list elements.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long refObjectID;
			ReadItem subItem = null;
			ReadItem subSubItem = null;
			
			subSubItem = sr.ReadObject("AbItems");
			if (subSubItem != null)
			{
				foreach (KeyValuePair<string, ReadItem> subSubItem2 in subSubItem.Fields)
				{ 
					long subSubItem2_staticObjectID = 0 ;
					if (subSubItem2.Value.Exists("StaticObjectID"))
					subSubItem2_staticObjectID = subSubItem2.Value.ReadInt64("StaticObjectID");
					if (subSubItem2_staticObjectID != 0)
					{
						clAbilityItem staticSubSubItem2 = null;
						foreach (clAbilityItem sr2 in this.AbItems)
						{
							if (sr2 != null && sr2.Static_ObjectID == subSubItem2_staticObjectID)
							{
								staticSubSubItem2 = sr2;
								break;
							}
						}
						if (staticSubSubItem2 != null)
						{
							staticSubSubItem2.InitMod(subSubItem2.Value);
						}
					}
				}
			} //if (subSubItem != null)
			
			// Only a ValueID found in AllStaticObjects changes the reference; otherwise it is left
			// alone.
			if (sr.Exists("Skill"))
			{
				subItem = sr.ReadObject("Skill");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.Skill = (clSkillType)ClassCreator.AllStaticObjects[refObjectID];
				}
				}//if (subItem != null)
			}
			if (sr.Exists("Craft"))
			{
				subItem = sr.ReadObject("Craft");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.Craft = (clCraftType)ClassCreator.AllStaticObjects[refObjectID];
				}
				}//if (subItem != null)
			}
			if (sr.Exists("RoomType"))
			{
				subItem = sr.ReadObject("RoomType");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.RoomType = (clRoomType)ClassCreator.AllStaticObjects[refObjectID];
				}
				}//if (subItem != null)
			}
			if (sr.Exists("EventType"))
			{
				subItem = sr.ReadObject("EventType");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.EventType = (clEventType)ClassCreator.AllStaticObjects[refObjectID];
				}
				}//if (subItem != null)
			}
			if (sr.Exists("LogIcon"))
			{
				subItem = sr.ReadObject("LogIcon");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.LogIcon = (clLogIcon)ClassCreator.AllStaticObjects[refObjectID];
				}
				}//if (subItem != null)
			}
			if (sr.Exists("SkillCheck"))
			{
				subItem = sr.ReadObject("SkillCheck");
				if (subItem != null)
				{
				if (subItem.Exists("ValueID"))
				{
					refObjectID = subItem.ReadInt64("ValueID");
					if (refObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refObjectID))
						this.SkillCheck = (clSkillCheckType)ClassCreator.AllStaticObjects[refObjectID];
				}
				}//if (subItem != null)
			}
		}
		
		/**
			\~english <summary>Serialize object to the string with type info</summary>
			\~russian <summary>Сохранить объект в строку с информацией о типе</summary>
		*/
		public override string Serialize(string tag_name)
		{
			// An empty tag name defaults to the type name before the writer overload is called.
			if (tag_name == "")
				tag_name = "clQuestType";
			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		/**
			\~english <summary>Serialize object to the string </summary>
			\~russian <summary>Сохранить объект в строку</summary>
		*/
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clQuestType";
			if (sw == null)
				sw = new GStringWriter();
			// Opens the named object and writes a ClassID field, which the static Deserialize
			// checks before reading any fields.
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 451068957113019428L);
			// Unlike Save, plain values are written even when zero or false.
			sw.WriteField("ID", this.ID);
			// A null list is left out entirely. Deserialize then leaves AbItems as a new empty
			// list.
			if (this.AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
				if (this.AbItems[i] != null)
				{
					// Elements are written as indexed fields: AbItems[i].ObjectID for static ones,
					// AbItems[i].Hash for the rest, plus a nested object named AbItems[i] the
					// first time. Null elements write nothing and read back as null, because the
					// list is pre-sized.
					if (this.AbItems[i].clAbilityItem_ObjectID != 0)
					{
						sw.WriteField("AbItems["+i.ToString()+"]" + ".ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
					}
					else
					{
						sw.WriteField("AbItems["+i.ToString()+"]" + ".Hash", this.AbItems[i].GetHashCode());
						if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
						{
							this.AbItems[i].Serialize(sw, "AbItems["+i.ToString()+"]" );
							sw.ObjSet.Add(this.AbItems[i].GetHashCode());
						}
					}
				}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("NamePart", this.NamePart_TagID);
			sw.WriteField("TaskFlag", this.TaskFlag, false);
			// Each reference is written as Name.ObjectID when static, or as Name.Hash plus a
			// nested object the first time this writer meets that hash code.
			if (this.Skill != null)
			{
				if (this.Skill.clSkillType_ObjectID != 0)
				{
					sw.WriteField("Skill" + ".ObjectID", this.Skill.clSkillType_ObjectID);
				}
				else
				{
					sw.WriteField("Skill" + ".Hash", this.Skill.GetHashCode());
					if (!sw.ObjSet.Contains(this.Skill.GetHashCode()))
					{
						this.Skill.Serialize(sw, "Skill");
						sw.ObjSet.Add(this.Skill.GetHashCode());
					}
				}
			}
			if (this.Craft != null)
			{
				if (this.Craft.clCraftType_ObjectID != 0)
				{
					sw.WriteField("Craft" + ".ObjectID", this.Craft.clCraftType_ObjectID);
				}
				else
				{
					sw.WriteField("Craft" + ".Hash", this.Craft.GetHashCode());
					if (!sw.ObjSet.Contains(this.Craft.GetHashCode()))
					{
						this.Craft.Serialize(sw, "Craft");
						sw.ObjSet.Add(this.Craft.GetHashCode());
					}
				}
			}
			if (this.RoomType != null)
			{
				if (this.RoomType.clRoomType_ObjectID != 0)
				{
					sw.WriteField("RoomType" + ".ObjectID", this.RoomType.clRoomType_ObjectID);
				}
				else
				{
					sw.WriteField("RoomType" + ".Hash", this.RoomType.GetHashCode());
					if (!sw.ObjSet.Contains(this.RoomType.GetHashCode()))
					{
						this.RoomType.Serialize(sw, "RoomType");
						sw.ObjSet.Add(this.RoomType.GetHashCode());
					}
				}
			}
			if (this.EventType != null)
			{
				if (this.EventType.clEventType_ObjectID != 0)
				{
					sw.WriteField("EventType" + ".ObjectID", this.EventType.clEventType_ObjectID);
				}
				else
				{
					sw.WriteField("EventType" + ".Hash", this.EventType.GetHashCode());
					if (!sw.ObjSet.Contains(this.EventType.GetHashCode()))
					{
						this.EventType.Serialize(sw, "EventType");
						sw.ObjSet.Add(this.EventType.GetHashCode());
					}
				}
			}
			if (this.LogIcon != null)
			{
				if (this.LogIcon.clLogIcon_ObjectID != 0)
				{
					sw.WriteField("LogIcon" + ".ObjectID", this.LogIcon.clLogIcon_ObjectID);
				}
				else
				{
					sw.WriteField("LogIcon" + ".Hash", this.LogIcon.GetHashCode());
					if (!sw.ObjSet.Contains(this.LogIcon.GetHashCode()))
					{
						this.LogIcon.Serialize(sw, "LogIcon");
						sw.ObjSet.Add(this.LogIcon.GetHashCode());
					}
				}
			}
			if (this.SkillCheck != null)
			{
				if (this.SkillCheck.clSkillCheckType_ObjectID != 0)
				{
					sw.WriteField("SkillCheck" + ".ObjectID", this.SkillCheck.clSkillCheckType_ObjectID);
				}
				else
				{
					sw.WriteField("SkillCheck" + ".Hash", this.SkillCheck.GetHashCode());
					if (!sw.ObjSet.Contains(this.SkillCheck.GetHashCode()))
					{
						this.SkillCheck.Serialize(sw, "SkillCheck");
						sw.ObjSet.Add(this.SkillCheck.GetHashCode());
					}
				}
			}
			sw.WriteField("StaminaPerHour", this.StaminaPerHour);
			sw.WriteField("HungerPerHour", this.HungerPerHour);
			sw.WriteField("GivesPracticeExp", this.GivesPracticeExp, false);
			sw.WriteField("GivesTheoryExp", this.GivesTheoryExp, false);
			// Closes the object opened at the start, under the same tag name.
			sw.WriteEndObject(tag_name);
		}
		
		/**
			\~english <summary>Create an object from the string with type info</summary>
			\~russian <summary>Создать объект из строки с информацией о типе</summary>
		*/
		public static clQuestType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when the text has no root, or when the root has no non-empty node named
			// tag_name. A node whose ClassID differs from this type's value still yields a new
			// default object, not null.
			if (tag_name == "")
				tag_name = "clQuestType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem readItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							clQuestType result = new clQuestType();
							// Fields are read only when ClassID equals the value Serialize writes.
							long serial = readItem.ReadInt64("ClassID");
							if (serial == 451068957113019428)
								result.Deserialize(readItem, isStatic);
							return result;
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
		
		/**
			\~english <summary>Create an object from the string</summary>
			\~russian <summary>Создать объект из строки</summary>
		*/
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Resets the list to empty and the references to null first. Anything missing from the
			// node therefore stays empty instead of keeping earlier contents. A null node stops
			// after this reset.
			this.AbItems = new List<clAbilityItem>();
			this.Skill = null;
			this.Craft = null;
			this.RoomType = null;
			this.EventType = null;
			this.LogIcon = null;
			this.SkillCheck = null;
			if (sr != null)
			{
				int tempHashID;
				int count;
				long id;
				ReadItem subItem = null;
				// Registers this object as static only when the caller passes isStatic. An id
				// already present in AllStaticObjects keeps its first owner.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					this.clQuestType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.clQuestType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clQuestType_ObjectID))
						ClassCreator.AllStaticObjects[this.clQuestType_ObjectID] = this;
				}
				this.ID = sr.ReadInt64("ID");
				subItem = sr.ReadObject("AbItems");
				if (subItem != null)
				{
					count = subItem.ReadInt32("Count");
					// Pre-sized with count null slots; each slot is filled by index, so an element
					// that has neither form stays null.
					this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for(int i = 0; i < count; i++)
					{
					// A static element is resolved through ClassCreator.StaticObjects; an unknown
					// id leaves the slot null.
					if (subItem.Exists("AbItems[" + i.ToString() + "].ObjectID"))
					{
						id = subItem.ReadInt64("AbItems[" + i.ToString() + "].ObjectID");
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[id];
					}
					else if (subItem.Exists("AbItems[" + i.ToString() + "]") || subItem.Exists("AbItems[" + i.ToString() + "].Hash"))
					{
						// A hash this string reader has already seen reuses that instance.
						// Otherwise a new element is read from the nested node and stored under
						// its hash for later references.
						tempHashID = subItem.ReadInt32("AbItems[" + i.ToString() + "].Hash");
						if (tempHashID != 0 && subItem.StringReader.Exists(tempHashID))
						{
							this.AbItems[i] = (clAbilityItem)subItem.StringReader.Objects[tempHashID];
						}
						else
						{
						this.AbItems[i] = new clAbilityItem();
						ReadItem subSubItem = subItem.ReadObject("AbItems[" + i.ToString() + "]");
						
						this.AbItems[i].Deserialize(subSubItem, isStatic);
						if (tempHashID != 0)
							subItem.StringReader.Objects[tempHashID] = this.AbItems[i];
						}
					}
					}
				}
				this.NamePart_TagID = sr.ReadInt64("NamePart");
				this.TaskFlag = sr.ReadBoolean("TaskFlag");
				// Skill and the five references after it take the same three forms: ObjectID, a
				// known Hash, or a nested node.
				if (sr.Exists("Skill.ObjectID"))
				{
					id = sr.ReadInt64("Skill" + ".ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.Skill = (clSkillType)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("Skill") || sr.Exists("Skill" + ".Hash"))
				{
					tempHashID = sr.ReadInt32("Skill" + ".Hash");
					if (tempHashID != 0 && sr.StringReader.Exists(tempHashID))
					{
						this.Skill = (clSkillType)sr.StringReader.Objects[tempHashID];
					}
					else
					{
					this.Skill = new clSkillType();
					ReadItem skillItem = sr.ReadObject("Skill");
					
					// isStatic is passed down, so nested objects can also register themselves as
					// static.
					this.Skill.Deserialize(skillItem, isStatic);
					if (tempHashID != 0)
						sr.StringReader.Objects[tempHashID] = this.Skill;
					}
				}
				if (sr.Exists("Craft.ObjectID"))
				{
					id = sr.ReadInt64("Craft" + ".ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.Craft = (clCraftType)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("Craft") || sr.Exists("Craft" + ".Hash"))
				{
					tempHashID = sr.ReadInt32("Craft" + ".Hash");
					if (tempHashID != 0 && sr.StringReader.Exists(tempHashID))
					{
						this.Craft = (clCraftType)sr.StringReader.Objects[tempHashID];
					}
					else
					{
					this.Craft = new clCraftType();
					ReadItem craftItem = sr.ReadObject("Craft");
					
					this.Craft.Deserialize(craftItem, isStatic);
					if (tempHashID != 0)
						sr.StringReader.Objects[tempHashID] = this.Craft;
					}
				}
				if (sr.Exists("RoomType.ObjectID"))
				{
					id = sr.ReadInt64("RoomType" + ".ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.RoomType = (clRoomType)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("RoomType") || sr.Exists("RoomType" + ".Hash"))
				{
					tempHashID = sr.ReadInt32("RoomType" + ".Hash");
					if (tempHashID != 0 && sr.StringReader.Exists(tempHashID))
					{
						this.RoomType = (clRoomType)sr.StringReader.Objects[tempHashID];
					}
					else
					{
					this.RoomType = new clRoomType();
					ReadItem roomTypeItem = sr.ReadObject("RoomType");
					
					this.RoomType.Deserialize(roomTypeItem, isStatic);
					if (tempHashID != 0)
						sr.StringReader.Objects[tempHashID] = this.RoomType;
					}
				}
				if (sr.Exists("EventType.ObjectID"))
				{
					id = sr.ReadInt64("EventType" + ".ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.EventType = (clEventType)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("EventType") || sr.Exists("EventType" + ".Hash"))
				{
					tempHashID = sr.ReadInt32("EventType" + ".Hash");
					if (tempHashID != 0 && sr.StringReader.Exists(tempHashID))
					{
						this.EventType = (clEventType)sr.StringReader.Objects[tempHashID];
					}
					else
					{
					this.EventType = new clEventType();
					ReadItem eventTypeItem = sr.ReadObject("EventType");
					
					this.EventType.Deserialize(eventTypeItem, isStatic);
					if (tempHashID != 0)
						sr.StringReader.Objects[tempHashID] = this.EventType;
					}
				}
				if (sr.Exists("LogIcon.ObjectID"))
				{
					id = sr.ReadInt64("LogIcon" + ".ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.LogIcon = (clLogIcon)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("LogIcon") || sr.Exists("LogIcon" + ".Hash"))
				{
					tempHashID = sr.ReadInt32("LogIcon" + ".Hash");
					if (tempHashID != 0 && sr.StringReader.Exists(tempHashID))
					{
						this.LogIcon = (clLogIcon)sr.StringReader.Objects[tempHashID];
					}
					else
					{
					this.LogIcon = new clLogIcon();
					ReadItem logIconItem = sr.ReadObject("LogIcon");
					
					this.LogIcon.Deserialize(logIconItem, isStatic);
					if (tempHashID != 0)
						sr.StringReader.Objects[tempHashID] = this.LogIcon;
					}
				}
				if (sr.Exists("SkillCheck.ObjectID"))
				{
					id = sr.ReadInt64("SkillCheck" + ".ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.SkillCheck = (clSkillCheckType)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("SkillCheck") || sr.Exists("SkillCheck" + ".Hash"))
				{
					tempHashID = sr.ReadInt32("SkillCheck" + ".Hash");
					if (tempHashID != 0 && sr.StringReader.Exists(tempHashID))
					{
						this.SkillCheck = (clSkillCheckType)sr.StringReader.Objects[tempHashID];
					}
					else
					{
					this.SkillCheck = new clSkillCheckType();
					ReadItem skillCheckItem = sr.ReadObject("SkillCheck");
					
					this.SkillCheck.Deserialize(skillCheckItem, isStatic);
					if (tempHashID != 0)
						sr.StringReader.Objects[tempHashID] = this.SkillCheck;
					}
				}
				// Plain values are read unconditionally, replacing the constructor defaults.
				this.StaminaPerHour = sr.ReadInt32("StaminaPerHour");
				this.HungerPerHour = sr.ReadInt32("HungerPerHour");
				this.GivesPracticeExp = sr.ReadBoolean("GivesPracticeExp");
				this.GivesTheoryExp = sr.ReadBoolean("GivesTheoryExp");
			}
		}
	}
}
