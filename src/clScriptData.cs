/*
 * Holds the context a script runs with: the acting characters, ability data, item, spell, targets,
 * inventory, location, log and numeric results. The CollectDataFor methods each fill a different
 * subset for an ability, an item use, a spell cast or a battle step. CollectHistoryData then fills
 * remaining gaps from a history list, and UpdateData and CopyFrom merge or overwrite from another
 * instance. A static constructor builds the ReadField table once, mapping two keys per field to a
 * lambda that decodes that field from a binary reader, with object references coded as null, a
 * static ID, an index already read, or a new typed object. Each instance gets a hash from
 * ClassCreator.NewHash at construction, and GetHashCode returns it.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
public partial class clScriptData : ISerializeBin
{
    /// <summary>
    /// Static hook the constructor raises with each new instance after field initializers have run,
    /// so a subscriber sees defaults such as Percent 100 and DangerLevel -1; with no handler
    /// attached the constructor skips the call.
    /// </summary>
    public static System.Action<clScriptData> OnObjectCreated;
    /// <summary>
    /// Copy all values(only not null) from newData into the object. (empty list assign null as well).
    /// Specifically designed to 'update' not 'copy' values from the newData.
    /// </summary>
    /// <param name="newData">New data</param>
    public void UpdateData(clScriptData newData)
    {
        // A null source is a no-op, so callers may pass optional data without a check; History,
        // ScriptCommands, Flag and BlockActionFlag are never merged by this method whatever
        // newData holds.
        if (newData == null) return;

        // The reference is taken, not cloned, so the merged object and newData point at the same
        // Parent afterwards, and the same holds for every reference below.
        if (newData.Parent != null) Parent = newData.Parent;
        if (newData.Ability != null) Ability = newData.Ability;
        if (newData.AbilityItem != null) AbilityItem = newData.AbilityItem;
        if (newData.AbilityMod != null) AbilityMod = newData.AbilityMod;
        if (newData.Quest != null) Quest = newData.Quest;
        if (newData.Item != null) Item = newData.Item;
        if (newData.CharacterMain != null) CharacterMain = newData.CharacterMain;
        if (newData.CharacterSecond != null) CharacterSecond = newData.CharacterSecond;
        if (newData.Spell != null) Spell = newData.Spell;
        if (newData.SpellData != null) SpellData = newData.SpellData;
        if (newData.Object != null) Object = newData.Object;
        if (newData.Target != null) Target = newData.Target;
        // A list counts as absent when null or empty, and a non-empty one is assigned by
        // reference, so later edits to newData.Targets show up here as well. Example:
        // newData.Targets with 0 entries leaves the current Targets untouched.
        if (newData.Targets != null && newData.Targets.Count != 0) Targets = newData.Targets;
        if (newData.Caster != null) Caster = newData.Caster;
        // Same rule as Targets: an empty inventory in newData never clears the current one.
        if (newData.Inventory != null && newData.Inventory.Count != 0) Inventory = newData.Inventory;
        if (newData.Location != null) Location = newData.Location;
        if (newData.GameLog != null) GameLog = newData.GameLog;

        // Numbers use their field initializer values as not-set markers: 0 for Value and Bonus,
        // 100 for Percent, -1 for DangerLevel. Example: current Percent 50 and newData.Percent 100
        // leaves Percent at 50, while newData.Percent 80 sets it to 80.
        if (newData.Value != 0) Value = newData.Value;
        if (newData.Bonus != 0) Bonus = newData.Bonus;
        if (newData.Percent != 100) Percent = newData.Percent;
        // DangerLevel 0 is a real value and is copied; only -1 is skipped.
        if (newData.DangerLevel != -1) DangerLevel = newData.DangerLevel;
    }

    /// <summary>
    /// Script called with an ability.
    /// </summary>
    /// <param name="abilityMod">Modification to the Ability</param>
    public void CollectDataForAbility(clAbilityMod abilityMod)
    {
        // The fallback reads CharacterMain as it stands at call time, so a caller that wants a
        // different caster, such as CollectDataForBattle, must set Caster first; when both are
        // null Caster stays null.
        if (Caster == null) // no caster when the ability is owned by a quest
        {
            Caster = this.CharacterMain;
        }
        this.AbilityMod = abilityMod;
        // abilityMod and its AbilityItem must be non-null here, since both are dereferenced before
        // any check, in this method and in CollectDataFromAbilityItem.
        CollectDataFromAbilityItem(abilityMod.AbilityItem);
        // An existing Quest is kept; only a missing one is taken from the main character.
        if (CharacterMain != null && Quest == null)
        {
            Quest = CharacterMain.Quest;
        }
        // The quest wins over the character as log target; when neither is set, GameLog keeps
        // whatever it held before. Example: CharacterMain set, its Quest null, and no Quest here
        // gives GameLog = CharacterMain.
        if (Quest != null) GameLog = Quest;
        else if(CharacterMain != null)GameLog = CharacterMain;
    }

    /// <summary>
    /// Every assignment overwrites, unlike UpdateData: an omitted gameLog clears GameLog to null,
    /// and the inventory list is stored by reference, so items added to it later by the caller
    /// appear here too. The character fills both CharacterMain and Caster.
    /// </summary>
    public void CollectDataForUse(clItem item, clCharacter caster, BaseObject target, List<clItem> inventory, ILoggable gameLog = null)
    {
        CharacterMain = caster;
        Caster = caster;
        Target = target;
        Item = item;

        GameLog = gameLog;
        Inventory = inventory;
    }

    /// <summary>
    /// Same shape as CollectDataForUse but for a spell; Item, Inventory and the ability fields keep
    /// their earlier values, and GameLog is overwritten even when null.
    /// </summary>
    public void CollectDataForCast(clCharacter caster, BaseObject target, clSpell spell, ILoggable gameLog = null)
    {
        CharacterMain = caster;
        Caster = caster;
        this.Target = target;
        Spell = spell;

        GameLog = gameLog;
    }

    #region _____scripts
    /// <summary>
    /// Differs from CollectDataForAbility: Quest is replaced by the character's quest whenever
    /// CharacterMain is set, even if a Quest was already present, and Caster and GameLog are left
    /// as they are. abilityMod must not be null.
    /// </summary>
    public void CollectDataForScripts(clAbilityMod abilityMod)
    {
        this.AbilityMod = abilityMod;
        if (CharacterMain != null) Quest = CharacterMain.Quest;

        CollectDataFromAbilityItem(abilityMod.AbilityItem);
    }
    #endregion
    /// <summary>
    /// We need to pull data from history.  (just in case we are missing something).
    /// </summary>
    /// <param name="history">History </param>
    public void CollectHistoryData(List<BaseObject> history)
    {
        // An empty list leaves every field as it is; the list itself must not be null because
        // Count is read first.
        if (history.Count > 0)
        {
            // Parent is always overwritten with the first history entry, while each lookup below
            // fills a field only when it is still null.
            Parent = history[0];
            if (Quest == null) Quest = DM.FindInHistory<clQuest>(history);
            if (Spell == null) Spell = DM.FindInHistory<clSpell>(history);
            // Item is resolved before the inventory step, so an item found in history also
            // triggers the inventory lookup below.
            if (Item == null) Item = DM.FindInHistory<clItem>(history);
            if(CharacterMain == null)CharacterMain = DM.FindInHistory<clCharacter>(history);
            // Whenever an item is present, Inventory is replaced by the FindInventory result even
            // if it was already filled, and that result can be null when the first entry is
            // neither a quest nor a character.
            if (Item != null)
            {
                this.Inventory = FindInventory(history);
            }
            if (Location == null)
            {
                this.Location = DM.FindInHistory<clLocation>(history);
            }
        }

    }

    #region ___________Battle
    /// <summary>
    /// Stores the ability item and its ability, then calls SetParams on the item; abItem must be
    /// non-null because its Ability is read before SetParams runs.
    /// </summary>
    public void CollectDataFromAbilityItem(clAbilityItem abItem)
    {
        AbilityItem = abItem;
        Ability = abItem.Ability;
        abItem.SetParams();
    }

    public void CollectDataForBattle(clBattleUnit unit, clAbilityMod abilityMod, clBattle battle)
    {
        // The as-cast leaves CharacterMain null when the unit's Unit is not a clCharacter, and
        // then CollectDataForAbility finds no character quest and no character log.
        CharacterMain = unit.Unit as clCharacter;
        // Caster is set to the battle unit before CollectDataForAbility so that method's fallback
        // Caster = CharacterMain is skipped.
        Caster = unit;
        Target = unit.BattleAction.Target;
        CollectDataForAbility(abilityMod);
        // Must follow CollectDataForAbility, which is where AbilityItem and its SetParams call are
        // set up; the action's RealPower is then written into the item's parameters.
        AbilityItem.SetParamValue(GameData.Parameters_Obj.RealPower, unit.BattleAction.RealPower);
        // Set last so the battle log replaces the quest or character log chosen inside
        // CollectDataForAbility.
        GameLog = battle.BattleLog;
    }
    #endregion


    /// <summary>
    /// Chooses the item list that belongs to the first history entry. Example: a history of 2
    /// entries returns SM.Items without looking at them; with 3 or more, a clQuest at index 0 gives
    /// its Items, a clCharacter there gives its Items, and anything else gives null.
    /// </summary>
    private List<clItem> FindInventory(List<BaseObject> history)
    {
        if (history.Count < 3) return SM.Items;

        var quest = history[0] as clQuest;
        if (quest != null)
            return quest.Items;
        var char1 = history[0] as clCharacter;
        if (char1 != null)
            return char1.Items;
        return null;
    }

    public string EditorObjectName { get; set; }

    #region ISerializeBin

    public long clScriptData_ObjectID;
    /// <summary>
    /// Read-only view of the public clScriptData_ObjectID field, which is 0 until something assigns
    /// it.
    /// </summary>
    public long Static_ObjectID
    {
        get { return clScriptData_ObjectID; }
    }

    public clScriptData PrototypeObject = null;
    /// <summary>
    /// One table of field readers shared by every instance; the static initializer creates the
    /// dictionary before the static constructor body runs, so the constructor can add to it.
    /// </summary>
    static Dictionary<string, DReadclScriptDataField> ReadField =
        new Dictionary<string, DReadclScriptDataField>();
    // fields
    /// <summary>
    /// For Has ability - on the player and enemy (parent will be null in one case), everything else - a Quest (or an climate for a game level)
    /// </summary>
    public BaseObject Parent = null;
    /// <summary>
    /// Current ability
    /// </summary>
    public clAbility Ability = null;
    /// <summary>
    /// Contains current parameters for an item/ability.
    /// </summary>
    public clAbilityItem AbilityItem = null;
    /// <summary>
    /// Contains a modification for an Ability
    /// </summary>
    public clAbilityMod AbilityMod = null;
    /// <summary>
    /// History of an Item
    /// </summary>
    public List<BaseObject> History = new List<BaseObject>();
    /// <summary>
    /// Optional parameter for location
    /// </summary>
    public clQuest Quest = null;
    /// <summary>
    /// Optional parameter for location
    /// </summary>
    public clItem Item = null;
    /// <summary>
    /// optional, simply quest.Character  - for the main character
    /// </summary>
    public clCharacter CharacterMain = null;
    /// <summary>
    /// Asynched enemy 
    /// </summary>
    public clCharacter CharacterSecond = null;
    /// <summary>
    /// Set by CollectDataForCast, and filled from history by CollectHistoryData only while still
    /// null.
    /// </summary>
    public clSpell Spell = null;
    public clSpellData SpellData = null;
    /// <summary>
    /// Main object in play.  For example quest is a effect in the script + will form a message.
    /// </summary>
    public BaseObject Object = null;
    /// <summary>
    /// Target for Cast spell
    /// </summary>
    public BaseObject Target = null;
    /// <summary>
    /// Targets for Cast spell
    /// </summary>
    public List<BaseObject> Targets = new List<BaseObject>();
    /// <summary>
    /// Casting target, 
    /// </summary>
    public BaseObject Caster = null;
    /// <summary>
    /// Inventory list for a script
    /// </summary>
    public List<clItem> Inventory = new List<clItem>();
    /// <summary>
    /// Character is on this location
    /// </summary>
    public clLocation Location = null;
    //scripting data
    /// <summary>
    /// Logger to store information about any action - for example quest can 
    /// add describe = xxxxx to the main log, or Ability can add  "Abaddon hit you for 999" 
    /// </summary>
    public ILoggable GameLog;
    /// <summary>
    /// Read from the binary form as one Int32 per command; CopyFrom shares this list by reference,
    /// and UpdateData leaves it alone.
    /// </summary>
    public List<eScriptCommands> ScriptCommands = new List<eScriptCommands>();
    /// <summary>
    /// value sent from cs code 
    /// </summary>
    public int Value = 0;
    /// <summary>
    /// Merged by UpdateData only when nonzero; CopyFrom copies it unconditionally.
    /// </summary>
    public int Bonus = 0;
    /// <summary>
    /// Script returns a value in a percent - lucky(5)  (was,  0 was excluded)
    /// </summary>
    public int Percent = 100;
    /// <summary>
    /// Return-value from xxx_IfDangerous functions, script can return a value to indicate status of world save spell.
    /// </summary>
    public int DangerLevel = -1;
    /// <summary>
    /// Flag set by scripts
    /// </summary>
    public bool Flag = false;
    /// <summary>
    /// Used to block some actions during Use. Used to start the hand to hand combat in ChangeMale.
    /// </summary>
    public bool BlockActionFlag = false;
    /// <summary>
    /// Zero means not yet assigned to the HashID getter.
    /// </summary>
    int hashID = 0;

    /// <summary>
    /// The hash comes from ClassCreator.NewHash, not from field values, so two instances with equal
    /// contents still hash differently and editing fields never changes an instance's hash.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    public int HashID
    {
        get
        {
            // The constructor already assigns a hash, so this branch runs only when that value was
            // 0; Interlocked.Exchange makes the write itself atomic.
            if (hashID == 0)
                System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
            return hashID;
        }
    }

    /// <summary>
    /// Runs once before the type is first used and fills ReadField with one reader per serialized
    /// field. Every block follows the same pattern: build a readable key, create the reader, store
    /// it under a second key, then under the readable one.
    /// </summary>
    static clScriptData()
    {
        // fields:
       {
            // Key built from the field name and type name text; the same reader is stored under
            // this key and the one on the next assignment, so a lookup by either form finds it.
            string HashFieldName = Utils.GetHash("Parent", "BaseObject");
            DReadclScriptDataField act;
            // Reference coding: an Int32 index of -1 means null; -2 means an Int64 ID into
            // ClassCreator.StaticObjects follows; an index the reader has already seen reuses that
            // object; any other index is followed by a type name string for ClassCreator.Create
            // and then the object's own data.
            ReadField[Utils.GetHash(4522492165801645917L, 3279256004817334119L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Parent = null;
                else if (NextObjectIndex == -2)
                {
                    // An ID of 0, or one absent from StaticObjects, yields null instead of an
                    // exception.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Parent = (BaseObject)ClassCreator.StaticObjects[id];
                    else obj.Parent = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Parent = (BaseObject)br.GetReadObject(NextObjectIndex);
                else
                {
                    // The new object is registered under its index before its body is read, so a
                    // reference back to the same index inside that body resolves to this instance
                    // instead of building a second copy; when Create returns null, no body is
                    // read.
                    obj.Parent = ClassCreator.Create(br.ReadString()) as BaseObject; if (obj.Parent != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Parent); obj.Parent.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Ability", "clAbility");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(5189030195842482792L, 6558119227042850098L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Ability = null;
                else if (NextObjectIndex == -2)
                {
                    // Same four-way coding as Parent; the explicit cast to clAbility throws
                    // InvalidCastException if the static object has another type, whereas the
                    // Create path yields null through as.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Ability = (clAbility)ClassCreator.StaticObjects[id];
                    else obj.Ability = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Ability = (clAbility)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Ability = ClassCreator.Create(br.ReadString()) as clAbility; if (obj.Ability != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Ability); obj.Ability.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("AbilityItem", "clAbilityItem");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(7489624168540813671L, 4276729068579514985L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.AbilityItem = null;
                else if (NextObjectIndex == -2)
                {
                    // Static-ID lookup for AbilityItem, with null for an unknown or zero ID.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[id];
                    else obj.AbilityItem = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.AbilityItem = (clAbilityItem)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem; if (obj.AbilityItem != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.AbilityItem); obj.AbilityItem.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("AbilityMod", "clAbilityMod");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(8266990538604446171L, 7172135779467397609L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.AbilityMod = null;
                else if (NextObjectIndex == -2)
                {
                    // Same static-ID rule, with the result cast to clAbilityMod.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[id];
                    else obj.AbilityMod = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.AbilityMod = (clAbilityMod)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.AbilityMod = ClassCreator.Create(br.ReadString()) as clAbilityMod; if (obj.AbilityMod != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.AbilityMod); obj.AbilityMod.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("History", "List<BaseObject>");
            DReadclScriptDataField act;
            // List coding: an Int32 count of -1 leaves History null; otherwise each of Count
            // entries uses the same four-way reference coding as a single field. Example: count 2
            // followed by index -1 and then index -2 with ID 0 gives a list of two nulls.
            ReadField[Utils.GetHash(7201770434898198817L, 3279256004817334119L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                int Count = 0;
                Count = br.ReadInt32();                              // read Count of objects
                if (Count == -1) obj.History = null;                   // was null
                else
                {
                    // The list is replaced, not appended to, so the default empty list from the
                    // field initializer is dropped.
                    obj.History = new List<BaseObject>();                        // read List<>
                    for (int j = 0; j < Count; j++)
                    {
                        NextObjectIndex = br.ReadInt32();     // read object index
                        if (NextObjectIndex == -1) obj.History.Add(null);
                        else if (NextObjectIndex == -2)
                        {
                            long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj.History.Add((BaseObject)ClassCreator.StaticObjects[id]);
                            else obj.History.Add(null);
                        }
                        else if (br.ContainReadObject(NextObjectIndex)) obj.History.Add((BaseObject)br.GetReadObject(NextObjectIndex));
                        else
                        {
                            // When Create returns null, the entry is still added as null, so the
                            // list length always equals the stored count.
                            var item = ClassCreator.Create(br.ReadString()) as BaseObject; if (item != null)
                            {
                                { br.AddToReadObject(NextObjectIndex, item); item.DeserializeBinVersionSafe(br); }
                            }
                            obj.History.Add(item);
                        }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Quest", "clQuest");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(4018089007242909878L, 4035837371337677624L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Quest = null;
                else if (NextObjectIndex == -2)
                {
                    // Quest follows the Parent pattern, cast to clQuest.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Quest = (clQuest)ClassCreator.StaticObjects[id];
                    else obj.Quest = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Quest = (clQuest)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Quest = ClassCreator.Create(br.ReadString()) as clQuest; if (obj.Quest != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Quest); obj.Quest.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Item", "clItem");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(3675847389280500525L, 6521831278073530071L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Item = null;
                else if (NextObjectIndex == -2)
                {
                    // Item follows the same pattern; a shared index lets Item and Inventory
                    // entries end up as one object.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Item = (clItem)ClassCreator.StaticObjects[id];
                    else obj.Item = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Item = (clItem)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Item = ClassCreator.Create(br.ReadString()) as clItem; if (obj.Item != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Item); obj.Item.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("CharacterMain", "clCharacter");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(6684219986749039555L, 8503402090408999174L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.CharacterMain = null;
                else if (NextObjectIndex == -2)
                {
                    // CharacterMain follows the Parent pattern, cast to clCharacter.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.CharacterMain = (clCharacter)ClassCreator.StaticObjects[id];
                    else obj.CharacterMain = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.CharacterMain = (clCharacter)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.CharacterMain = ClassCreator.Create(br.ReadString()) as clCharacter; if (obj.CharacterMain != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.CharacterMain); obj.CharacterMain.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("CharacterSecond", "clCharacter");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(1676217201192458963L, 8503402090408999174L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.CharacterSecond = null;
                else if (NextObjectIndex == -2)
                {
                    // CharacterSecond is coded exactly like CharacterMain and can resolve to the
                    // same object through a shared index.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.CharacterSecond = (clCharacter)ClassCreator.StaticObjects[id];
                    else obj.CharacterSecond = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.CharacterSecond = (clCharacter)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.CharacterSecond = ClassCreator.Create(br.ReadString()) as clCharacter; if (obj.CharacterSecond != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.CharacterSecond); obj.CharacterSecond.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Spell", "clSpell");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(4228499163358513766L, 1946404583668486749L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Spell = null;
                else if (NextObjectIndex == -2)
                {
                    // Spell follows the Parent pattern, cast to clSpell.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Spell = (clSpell)ClassCreator.StaticObjects[id];
                    else obj.Spell = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Spell = (clSpell)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Spell = ClassCreator.Create(br.ReadString()) as clSpell; if (obj.Spell != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Spell); obj.Spell.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("SpellData", "clSpellData");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(6495647686781298242L, 3098980154970595590L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.SpellData = null;
                else if (NextObjectIndex == -2)
                {
                    // SpellData follows the Parent pattern, cast to clSpellData.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.SpellData = (clSpellData)ClassCreator.StaticObjects[id];
                    else obj.SpellData = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.SpellData = (clSpellData)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.SpellData = ClassCreator.Create(br.ReadString()) as clSpellData; if (obj.SpellData != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.SpellData); obj.SpellData.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Object", "BaseObject");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(1496079338303709840L, 3279256004817334119L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Object = null;
                else if (NextObjectIndex == -2)
                {
                    // Object follows the Parent pattern as a BaseObject.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Object = (BaseObject)ClassCreator.StaticObjects[id];
                    else obj.Object = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Object = (BaseObject)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Object = ClassCreator.Create(br.ReadString()) as BaseObject; if (obj.Object != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Object); obj.Object.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Target", "BaseObject");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(6582964874090492888L, 3279256004817334119L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Target = null;
                else if (NextObjectIndex == -2)
                {
                    // Target follows the Parent pattern as a BaseObject.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Target = (BaseObject)ClassCreator.StaticObjects[id];
                    else obj.Target = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Target = (BaseObject)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Target = ClassCreator.Create(br.ReadString()) as BaseObject; if (obj.Target != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Target); obj.Target.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Targets", "List<BaseObject>");
            DReadclScriptDataField act;
            // Targets uses the list coding shown for History, with a count of -1 meaning a null
            // list.
            ReadField[Utils.GetHash(5934478069971860914L, 3279256004817334119L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                int Count = 0;
                Count = br.ReadInt32();                              // read Count of objects
                if (Count == -1) obj.Targets = null;                   // was null
                else
                {
                    obj.Targets = new List<BaseObject>();                        // read List<>
                    for (int j = 0; j < Count; j++)
                    {
                        NextObjectIndex = br.ReadInt32();     // read object index
                        if (NextObjectIndex == -1) obj.Targets.Add(null);
                        else if (NextObjectIndex == -2)
                        {
                            // A zero or unknown static ID adds a null entry, keeping positions
                            // aligned with the stored list.
                            long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj.Targets.Add((BaseObject)ClassCreator.StaticObjects[id]);
                            else obj.Targets.Add(null);
                        }
                        else if (br.ContainReadObject(NextObjectIndex)) obj.Targets.Add((BaseObject)br.GetReadObject(NextObjectIndex));
                        else
                        {
                            var item = ClassCreator.Create(br.ReadString()) as BaseObject; if (item != null)
                            {
                                { br.AddToReadObject(NextObjectIndex, item); item.DeserializeBinVersionSafe(br); }
                            }
                            obj.Targets.Add(item);
                        }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Caster", "BaseObject");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(4591039720465150598L, 3279256004817334119L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Caster = null;
                else if (NextObjectIndex == -2)
                {
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Caster = (BaseObject)ClassCreator.StaticObjects[id];
                    else obj.Caster = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Caster = (BaseObject)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Caster = ClassCreator.Create(br.ReadString()) as BaseObject; if (obj.Caster != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Caster); obj.Caster.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Inventory", "List<clItem>");
            DReadclScriptDataField act;
            // Inventory uses the list coding, with each entry cast to clItem.
            ReadField[Utils.GetHash(7185735825857484102L, 6521831278073530071L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                int Count = 0;
                Count = br.ReadInt32();                              // read Count of objects
                if (Count == -1) obj.Inventory = null;                   // was null
                else
                {
                    obj.Inventory = new List<clItem>();                        // read List<>
                    for (int j = 0; j < Count; j++)
                    {
                        NextObjectIndex = br.ReadInt32();     // read object index
                        if (NextObjectIndex == -1) obj.Inventory.Add(null);
                        else if (NextObjectIndex == -2)
                        {
                            // Entries found by static ID are cast to clItem, so a stored object of
                            // another type throws here.
                            long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj.Inventory.Add((clItem)ClassCreator.StaticObjects[id]);
                            else obj.Inventory.Add(null);
                        }
                        else if (br.ContainReadObject(NextObjectIndex)) obj.Inventory.Add((clItem)br.GetReadObject(NextObjectIndex));
                        else
                        {
                            var item = ClassCreator.Create(br.ReadString()) as clItem; if (item != null)
                            {
                                { br.AddToReadObject(NextObjectIndex, item); item.DeserializeBinVersionSafe(br); }
                            }
                            obj.Inventory.Add(item);
                        }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Location", "clLocation");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(5731909633594259254L, 8233199136616433080L)] = act = (br, obj) =>
            {
                int NextObjectIndex = 0;
                NextObjectIndex = br.ReadInt32();     // read object index
                if (NextObjectIndex == -1) obj.Location = null;
                else if (NextObjectIndex == -2)
                {
                    // Location follows the Parent pattern, cast to clLocation.
                    long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Location = (clLocation)ClassCreator.StaticObjects[id];
                    else obj.Location = null;
                }
                else if (br.ContainReadObject(NextObjectIndex)) obj.Location = (clLocation)br.GetReadObject(NextObjectIndex);
                else
                {
                    obj.Location = ClassCreator.Create(br.ReadString()) as clLocation; if (obj.Location != null)
                    {
                        { br.AddToReadObject(NextObjectIndex, obj.Location); obj.Location.DeserializeBinVersionSafe(br); }
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("ScriptCommands", "List<eScriptCommands>");
            DReadclScriptDataField act;
            // A count of -1 gives a null list; otherwise each Int32 is cast to eScriptCommands
            // with no range check, so a number with no named member still becomes an enum value.
            ReadField[Utils.GetHash(595359410120436562L, 2865173620852566117L)] = act = (br, obj) =>
            {
                int Count = 0;
                Count = br.ReadInt32();                              // read Count of eScriptCommands
                if (Count == -1) obj.ScriptCommands = null;                   // was null
                else
                {
                    obj.ScriptCommands = new List<eScriptCommands>();                         // read List<eScriptCommands>
                    for (int j = 0; j < Count; j++)
                    {
                        obj.ScriptCommands.Add((eScriptCommands)br.ReadInt32());
                    }
                }
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Value", "int");
            DReadclScriptDataField act;
            // Plain integers carry no null marker: four bytes go straight into the field, so a
            // stored Percent of 100 comes back as 100.
            ReadField[Utils.GetHash(2468880102828317911L, 1L)] = act = (br, obj) =>
            {
                obj.Value = br.ReadInt32();
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Bonus", "int");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(3621801607469871530L, 1L)] = act = (br, obj) =>
            {
                obj.Bonus = br.ReadInt32();
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Percent", "int");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(6513502854383600183L, 1L)] = act = (br, obj) =>
            {
                obj.Percent = br.ReadInt32();
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("DangerLevel", "int");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(8602695895383387435L, 1L)] = act = (br, obj) =>
            {
                obj.DangerLevel = br.ReadInt32();
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("Flag", "bool");
            DReadclScriptDataField act;
            // Booleans are read with ReadBool and likewise have no null marker.
            ReadField[Utils.GetHash(5383667207685769879L, 3L)] = act = (br, obj) =>
            {
                obj.Flag = br.ReadBool();
            };
            ReadField[HashFieldName] = act;
        }
       {
            string HashFieldName = Utils.GetHash("BlockActionFlag", "bool");
            DReadclScriptDataField act;
            ReadField[Utils.GetHash(4855703422353649857L, 3L)] = act = (br, obj) =>
            {
                obj.BlockActionFlag = br.ReadBool();
            };
            ReadField[HashFieldName] = act;
        }
        // -----------------------------------------------------------------------------------
    }
    /// <summary>
    /// Field initializers have run by the time this body starts, so the hash is assigned and
    /// OnObjectCreated receives an instance holding its default values.
    /// </summary>
    public clScriptData()    // constructor
    {
        hashID = ClassCreator.NewHash;
        if (OnObjectCreated != null) OnObjectCreated(this);
    }

    /// <summary>
    /// The base version leaves the list unchanged.
    /// </summary>
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }

    /// <summary>
    /// The base version leaves the list unchanged as well.
    /// </summary>
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }
    #endregion
    ~clScriptData()
    {
    }
    /// <summary>
    /// Full overwrite, unlike UpdateData: nulls, marker values, History, ScriptCommands, Flag and
    /// BlockActionFlag are all copied, and hashID is not, so the copy keeps its own hash. The four
    /// lists are shared by reference, so adding to Targets on one object changes the other.
    /// </summary>
    public void CopyFrom(clScriptData obj)
    {
        // A null source leaves every field as it was.
        if(obj == null)return;
        Parent = obj.Parent;
        Ability = obj.Ability;
        AbilityItem = obj.AbilityItem;
        AbilityMod = obj.AbilityMod;
        History = obj.History;
        Quest = obj.Quest;
        Item = obj.Item;
        CharacterMain = obj.CharacterMain;
        CharacterSecond = obj.CharacterSecond;
        Spell = obj.Spell;
        SpellData = obj.SpellData;
        Object = obj.Object;
        Target = obj.Target;
        Targets = obj.Targets;
        Caster = obj.Caster;
        Inventory = obj.Inventory;
        Location = obj.Location;
        GameLog = obj.GameLog;
        ScriptCommands = obj.ScriptCommands;
        Value = obj.Value;
        Bonus = obj.Bonus;
        Percent = obj.Percent;
        DangerLevel = obj.DangerLevel;
        Flag = obj.Flag;
        BlockActionFlag = obj.BlockActionFlag;
        
    }
}
}
