/*
 * Rebuilds a clScriptData from a keyed ReadItem tree. Every reference field is cleared first. Then
 * each field is resolved in a fixed order of preference: an ObjectID looked up in
 * ClassCreator.StaticObjects, then a hash looked up in the reader's shared StringReader cache, and
 * otherwise a fresh instance deserialized from a nested ReadItem and cached under its hash. List
 * fields read a Count and then resolve each indexed entry the same way, and plain numeric and flag
 * values are read last. Because the hash cache lives on StringReader, objects built earlier in the
 * same read are reused by identity, not duplicated.
 */
namespace LogicEngine {

public partial class clScriptData: ISerializeBin {
	/// <summary>
	/// Passing a null sr leaves the object in its reset state: references null, three lists empty,
	/// and the scalar fields keep whatever values they already had. isStatic is passed unchanged
	/// into every nested Deserialize call.
	/// </summary>
	public void Deserialize(ReadItem sr, bool isStatic = false) {
		// Clearing first means a reused instance never keeps a reference from an earlier read; any
		// field whose keys are absent in sr stays null.
		this.Parent = null;
		this.Ability = null;
		this.AbilityItem = null;
		this.AbilityMod = null;
		this.History = null;
		this.Quest = null;
		this.Item = null;
		this.CharacterMain = null;
		this.CharacterSecond = null;
		this.Spell = null;
		this.SpellData = null;
		this.Object = null;
		this.Target = null;
		// Targets, Inventory and ScriptCommands reset to empty lists, while History resets to
		// null, so after a read without a "History" object History is null but the other three are
		// empty.
		this.Targets = new System.Collections.Generic.List<BaseObject>();
		this.Caster = null;
		this.Inventory = new System.Collections.Generic.List<clItem>();
		this.Location = null;
		this.ScriptCommands = new System.Collections.Generic.List<eScriptCommands>();
		if(sr!=null) {
			// These locals are shared by every block below; each branch assigns _id or _hash
			// before reading it, so values left over from a previous field are never used.
			int _hash = 0;
			long _id = 0;
			ReadItem _item = null;
			int _count;
			string s="";
			// Registration happens only when isStatic is true and the key exists. An id of 0 is
			// skipped, and an id already present is not overwritten, so the first object
			// registered under an id keeps that slot.
			if(sr.Exists("StaticObjectID") && isStatic) {
				this.clScriptData_ObjectID = sr.ReadInt64("StaticObjectID");
				if (this.clScriptData_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clScriptData_ObjectID))
					ClassCreator.AllStaticObjects[this.clScriptData_ObjectID] = this;
			}
			// An ObjectID key takes precedence over everything else. If the id is 0 or not found
			// in StaticObjects, Parent stays null and the hash branch is not tried, e.g.
			// "Parent.ObjectID" = 42 with no entry 42 gives a null Parent.
			if(sr.Exists("Parent.ObjectID")) {
				_id = sr.ReadInt64("Parent.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Parent = (BaseObject) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Parent") || sr.Exists("Parent.Hash")) {
				// This branch runs when either "Parent" or "Parent.Hash" exists. A hash of 0 means
				// the object is always built fresh and never cached.
				_hash = sr.ReadInt32("Parent.Hash");
				// A cache hit returns the instance already built earlier in this read, so two
				// fields written with the same hash end up pointing at one object.
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Parent = (BaseObject) sr.StringReader.Objects[_hash];
				} else {
					this.Parent = new BaseObject();
					// The nested item is read from the "Parent" key. The new object is cached only
					// after its own Deserialize returns, so the entry is visible to later fields,
					// not to reads nested inside it.
					ReadItem __item = sr.ReadObject("Parent");
					this.Parent.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Parent;
				}
			}
			// Same three-way resolution as Parent. The cast throws InvalidCastException if the
			// static registry or cache holds a different type under that key.
			if(sr.Exists("Ability.ObjectID")) {
				_id = sr.ReadInt64("Ability.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Ability = (clAbility) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Ability") || sr.Exists("Ability.Hash")) {
				_hash = sr.ReadInt32("Ability.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Ability = (clAbility) sr.StringReader.Objects[_hash];
				} else {
					this.Ability = new clAbility();
					ReadItem __item = sr.ReadObject("Ability");
					this.Ability.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Ability;
				}
			}
			if(sr.Exists("AbilityItem.ObjectID")) {
				_id = sr.ReadInt64("AbilityItem.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.AbilityItem = (clAbilityItem) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("AbilityItem") || sr.Exists("AbilityItem.Hash")) {
				_hash = sr.ReadInt32("AbilityItem.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.AbilityItem = (clAbilityItem) sr.StringReader.Objects[_hash];
				} else {
					this.AbilityItem = new clAbilityItem();
					ReadItem __item = sr.ReadObject("AbilityItem");
					this.AbilityItem.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.AbilityItem;
				}
			}
			if(sr.Exists("AbilityMod.ObjectID")) {
				_id = sr.ReadInt64("AbilityMod.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.AbilityMod = (clAbilityMod) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("AbilityMod") || sr.Exists("AbilityMod.Hash")) {
				_hash = sr.ReadInt32("AbilityMod.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.AbilityMod = (clAbilityMod) sr.StringReader.Objects[_hash];
				} else {
					this.AbilityMod = new clAbilityMod();
					ReadItem __item = sr.ReadObject("AbilityMod");
					this.AbilityMod.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.AbilityMod;
				}
			}
			// When ReadObject returns null, History keeps the null set by the reset.
			_item = sr.ReadObject("History");
			if(_item!=null) {
				// The list is pre-filled with Count nulls so entries can be assigned by index.
				// Entries with neither key, or with an unresolved ObjectID, stay null, e.g. Count
				// 3 with only "History[1]" present gives [null, obj, null]. A negative Count
				// throws OverflowException when the array is allocated.
				_count = _item.ReadInt32("Count");
				this.History = new System.Collections.Generic.List<BaseObject>(new BaseObject[_count]);
				for(int i=0;i<_count;i++) {
					// Keys are built from the index, e.g. "History[2].ObjectID". Entries are
					// looked up on _item, and the hash cache used is _item's StringReader.
					if(_item.Exists("History[" + i + "].ObjectID")) {
						_id = _item.ReadInt64("History[" + i + "].ObjectID");
						if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.History[i] = (BaseObject) ClassCreator.StaticObjects[_id];
					} else if(_item.Exists("History[" + i + "]") || _item.Exists("History[" + i + "].Hash")) {
						_hash = _item.ReadInt32("History[" + i + "].Hash");
						if(_hash!=0 && _item.StringReader.Exists(_hash)) {
							this.History[i] = (BaseObject) _item.StringReader.Objects[_hash];
						} else {
							this.History[i] = new BaseObject();
							ReadItem __item = _item.ReadObject("History[" + i + "]");
							this.History[i].Deserialize(__item, isStatic);
							if(_hash!=0) _item.StringReader.Objects[_hash] = this.History[i];
						}
					}
				}
			}
			// Quest, Item, both characters, Spell, SpellData, Object and Target all follow the
			// same ObjectID, then hash, then build order, each casting to its own type.
			if(sr.Exists("Quest.ObjectID")) {
				_id = sr.ReadInt64("Quest.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Quest = (clQuest) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Quest") || sr.Exists("Quest.Hash")) {
				_hash = sr.ReadInt32("Quest.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Quest = (clQuest) sr.StringReader.Objects[_hash];
				} else {
					this.Quest = new clQuest();
					ReadItem __item = sr.ReadObject("Quest");
					this.Quest.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Quest;
				}
			}
			if(sr.Exists("Item.ObjectID")) {
				_id = sr.ReadInt64("Item.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Item = (clItem) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Item") || sr.Exists("Item.Hash")) {
				_hash = sr.ReadInt32("Item.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Item = (clItem) sr.StringReader.Objects[_hash];
				} else {
					this.Item = new clItem();
					ReadItem __item = sr.ReadObject("Item");
					this.Item.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Item;
				}
			}
			// CharacterMain and CharacterSecond share the type clCharacter. If both carry the same
			// hash, they resolve to the same instance.
			if(sr.Exists("CharacterMain.ObjectID")) {
				_id = sr.ReadInt64("CharacterMain.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.CharacterMain = (clCharacter) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("CharacterMain") || sr.Exists("CharacterMain.Hash")) {
				_hash = sr.ReadInt32("CharacterMain.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.CharacterMain = (clCharacter) sr.StringReader.Objects[_hash];
				} else {
					this.CharacterMain = new clCharacter();
					ReadItem __item = sr.ReadObject("CharacterMain");
					this.CharacterMain.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.CharacterMain;
				}
			}
			if(sr.Exists("CharacterSecond.ObjectID")) {
				_id = sr.ReadInt64("CharacterSecond.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.CharacterSecond = (clCharacter) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("CharacterSecond") || sr.Exists("CharacterSecond.Hash")) {
				_hash = sr.ReadInt32("CharacterSecond.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.CharacterSecond = (clCharacter) sr.StringReader.Objects[_hash];
				} else {
					this.CharacterSecond = new clCharacter();
					ReadItem __item = sr.ReadObject("CharacterSecond");
					this.CharacterSecond.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.CharacterSecond;
				}
			}
			if(sr.Exists("Spell.ObjectID")) {
				_id = sr.ReadInt64("Spell.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Spell = (clSpell) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Spell") || sr.Exists("Spell.Hash")) {
				_hash = sr.ReadInt32("Spell.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Spell = (clSpell) sr.StringReader.Objects[_hash];
				} else {
					this.Spell = new clSpell();
					ReadItem __item = sr.ReadObject("Spell");
					this.Spell.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Spell;
				}
			}
			if(sr.Exists("SpellData.ObjectID")) {
				_id = sr.ReadInt64("SpellData.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.SpellData = (clSpellData) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("SpellData") || sr.Exists("SpellData.Hash")) {
				_hash = sr.ReadInt32("SpellData.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.SpellData = (clSpellData) sr.StringReader.Objects[_hash];
				} else {
					this.SpellData = new clSpellData();
					ReadItem __item = sr.ReadObject("SpellData");
					this.SpellData.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.SpellData;
				}
			}
			if(sr.Exists("Object.ObjectID")) {
				_id = sr.ReadInt64("Object.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Object = (BaseObject) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Object") || sr.Exists("Object.Hash")) {
				_hash = sr.ReadInt32("Object.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Object = (BaseObject) sr.StringReader.Objects[_hash];
				} else {
					this.Object = new BaseObject();
					ReadItem __item = sr.ReadObject("Object");
					this.Object.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Object;
				}
			}
			// Target is the single-object field; the list read below fills Targets independently,
			// so the same object may appear in both when their hashes or ids match.
			if(sr.Exists("Target.ObjectID")) {
				_id = sr.ReadInt64("Target.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Target = (BaseObject) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Target") || sr.Exists("Target.Hash")) {
				_hash = sr.ReadInt32("Target.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Target = (BaseObject) sr.StringReader.Objects[_hash];
				} else {
					this.Target = new BaseObject();
					ReadItem __item = sr.ReadObject("Target");
					this.Target.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Target;
				}
			}
			// Same indexed pattern as History, but an absent "Targets" object leaves the empty
			// list from the reset instead of null.
			_item = sr.ReadObject("Targets");
			if(_item!=null) {
				_count = _item.ReadInt32("Count");
				this.Targets = new System.Collections.Generic.List<BaseObject>(new BaseObject[_count]);
				for(int i=0;i<_count;i++) {
					if(_item.Exists("Targets[" + i + "].ObjectID")) {
						_id = _item.ReadInt64("Targets[" + i + "].ObjectID");
						if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Targets[i] = (BaseObject) ClassCreator.StaticObjects[_id];
					} else if(_item.Exists("Targets[" + i + "]") || _item.Exists("Targets[" + i + "].Hash")) {
						_hash = _item.ReadInt32("Targets[" + i + "].Hash");
						if(_hash!=0 && _item.StringReader.Exists(_hash)) {
							this.Targets[i] = (BaseObject) _item.StringReader.Objects[_hash];
						} else {
							this.Targets[i] = new BaseObject();
							ReadItem __item = _item.ReadObject("Targets[" + i + "]");
							this.Targets[i].Deserialize(__item, isStatic);
							if(_hash!=0) _item.StringReader.Objects[_hash] = this.Targets[i];
						}
					}
				}
			}
			if(sr.Exists("Caster.ObjectID")) {
				_id = sr.ReadInt64("Caster.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Caster = (BaseObject) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Caster") || sr.Exists("Caster.Hash")) {
				_hash = sr.ReadInt32("Caster.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Caster = (BaseObject) sr.StringReader.Objects[_hash];
				} else {
					this.Caster = new BaseObject();
					ReadItem __item = sr.ReadObject("Caster");
					this.Caster.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Caster;
				}
			}
			// Inventory entries are cast to clItem, so a cached or static object of another type
			// under a matching key throws here.
			_item = sr.ReadObject("Inventory");
			if(_item!=null) {
				_count = _item.ReadInt32("Count");
				this.Inventory = new System.Collections.Generic.List<clItem>(new clItem[_count]);
				for(int i=0;i<_count;i++) {
					if(_item.Exists("Inventory[" + i + "].ObjectID")) {
						_id = _item.ReadInt64("Inventory[" + i + "].ObjectID");
						if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Inventory[i] = (clItem) ClassCreator.StaticObjects[_id];
					} else if(_item.Exists("Inventory[" + i + "]") || _item.Exists("Inventory[" + i + "].Hash")) {
						_hash = _item.ReadInt32("Inventory[" + i + "].Hash");
						if(_hash!=0 && _item.StringReader.Exists(_hash)) {
							this.Inventory[i] = (clItem) _item.StringReader.Objects[_hash];
						} else {
							this.Inventory[i] = new clItem();
							ReadItem __item = _item.ReadObject("Inventory[" + i + "]");
							this.Inventory[i].Deserialize(__item, isStatic);
							if(_hash!=0) _item.StringReader.Objects[_hash] = this.Inventory[i];
						}
					}
				}
			}
			// Location is the last reference field read before the command list and scalars.
			if(sr.Exists("Location.ObjectID")) {
				_id = sr.ReadInt64("Location.ObjectID");
				if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id)) this.Location = (clLocation) ClassCreator.StaticObjects[_id];
			} else if(sr.Exists("Location") || sr.Exists("Location.Hash")) {
				_hash = sr.ReadInt32("Location.Hash");
				if(_hash!=0 && sr.StringReader.Exists(_hash)) {
					this.Location = (clLocation) sr.StringReader.Objects[_hash];
				} else {
					this.Location = new clLocation();
					ReadItem __item = sr.ReadObject("Location");
					this.Location.Deserialize(__item, isStatic);
					if(_hash!=0) sr.StringReader.Objects[_hash] = this.Location;
				}
			}
			// Commands are stored as enum names, one string per index, not as nested objects.
			_item = sr.ReadObject("ScriptCommands");
			if(_item!=null) {
				_count = _item.ReadInt32("Count");
				this.ScriptCommands = new System.Collections.Generic.List<eScriptCommands>(new eScriptCommands[_count]);
				for(int i=0;i<_count;i++) {
					// Each slot starts as StopScripts, so a null or empty string yields
					// StopScripts. A non-empty string that fails to parse yields the enum's zero
					// value instead, because TryParse always writes its out argument. Parsing is
					// case-sensitive and also accepts numeric text such as "3".
					eScriptCommands _item_ScriptCommands_ = eScriptCommands.StopScripts;	
					s = _item.ReadString("ScriptCommands[" + i + "]");
					if(!string.IsNullOrEmpty(s)) System.Enum.TryParse<eScriptCommands>(s, out _item_ScriptCommands_);
					this.ScriptCommands[i] = _item_ScriptCommands_;
				}
			}
			// The scalars are read unconditionally, unlike the references, so their value for a
			// missing key depends on what ReadInt32 and ReadBoolean return.
			this.Value = sr.ReadInt32("Value");
			this.Bonus = sr.ReadInt32("Bonus");
			this.Percent = sr.ReadInt32("Percent");
			this.DangerLevel = sr.ReadInt32("DangerLevel");
			this.Flag = sr.ReadBoolean("Flag");
			this.BlockActionFlag = sr.ReadBoolean("BlockActionFlag");
		}
	}
	/// <summary>
	/// The delegate type describes a per-field reader that takes a GBufferReader and the
	/// clScriptData to fill.
	/// </summary>
	private delegate void DReadclScriptDataField(GBufferReader br, clScriptData obj);
}

}
