/*
 * Holds the context passed through a script run and converts it to and from several storage forms.
 * The context is references to the current ability, quest, item, character, caster, target and
 * spell, the History and Inventory lists, a command list, four integers and two flags. A compact
 * '#' string carries only the scalars. SerializeBin and DeserializeBin use a fixed-order binary
 * stream, and the VersionSafe pair wraps each field in lookup keys and a back-patched end offset
 * so readers can match fields through ReadField or skip them. Save/Load stream typed items through
 * FileStringSaver and FileStringLoader, while Serialize, the ReadItem constructor, LoadMod and
 * InitMod work on a named GStringWriter/GStringReader tree. Every path shares objects registered
 * in ClassCreator by ID, and each writer or reader tracks objects already seen so a shared
 * reference is stored once and rebuilt as one instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
#pragma warning disable

namespace LogicEngine {
#region "stScriptData"
/// <summary>
/// Being a struct, plain assignment or passing by value copies only the field references, so two
/// copies point at the same objects and lists. Changing a referenced object through one copy is
/// visible through the other. Clone goes through the copy constructor and duplicates every object
/// that is not registered as static.
/// </summary>
public struct stScriptData {

    public static System.Action<stScriptData> OnObjectCreated = null;

    /// <summary>
    /// Lookup table for the version-safe reader, keyed by the hash strings that
    /// SerializeBinVersionSafe writes ahead of each field. Every field is stored under two keys:
    /// the hash of "Name:Type" and the hash of the name and type passed separately.
    /// DeserializeFieldVersionSafe can therefore fall back to the second key when the first is not
    /// found.
    /// </summary>
    private static Dictionary<string, DReadstScriptDataField> ReadField;

    public clAbility Ability;
    public clAbilityItem AbilityItem;
    public clAbilityMod AbilityMod;
    /// <summary>
    /// May contain null entries; every serializer keeps them so list positions survive a round
    /// trip, except Serialize, which omits nulls and relies on the reader leaving those slots null.
    /// </summary>
    public List<BaseObject> History;
    public clQuest Quest;
    public clItem Item;
    public clCharacter CharacterMain;
    public BaseObject Caster;
    public clSpell Spell;
    public clSpellData SpellData;
    public BaseObject Target;
    /// <summary>
    /// Same null-entry handling as History; elements are clItem instances and are matched by
    /// Static_ObjectID in LoadMod and InitMod.
    /// </summary>
    public List<clItem> Inventory;
    /// <summary>
    /// Not written by SerializeBin, SerializeBinVersionSafe, Save or Serialize, and not read by
    /// their counterparts; only LoadMod assigns it, and the copy constructor and CopyFrom share the
    /// same instance.
    /// </summary>
    public ILoggable GameLog;
    /// <summary>
    /// Written as integer values in the binary formats and as enum names in the text formats, so
    /// renaming an enum member changes text files and renumbering it changes binary files.
    /// </summary>
    public List<eScriptCommands> ScriptCommands;
    /// <summary>
    /// Value, Bonus, Percent, DangerLevel, Flag and BlockActionFlag are the only fields carried by
    /// SerializeStruct. Save writes them only when nonzero or true.
    /// </summary>
    public int Value;
    public int Bonus;
    public int Percent;
    public int DangerLevel;
    public bool Flag;
    public bool BlockActionFlag;

    /// <summary>
    /// Registers one reader per serialized field, 19 in all, matching the count written at the
    /// start of SerializeBinVersionSafe. The key strings here must match the ones hashed there
    /// character for character, or the field lookup falls back or skips. GameLog has no entry
    /// because it is never written.
    /// </summary>
    static stScriptData() {
        ReadField = new Dictionary<string, DReadstScriptDataField>();
        // Reference and list readers take a versionSafe flag, so these calls bind to the
        // DReadstScriptDataRefField overload, which fixes that flag to true. The scalar readers
        // further down have two parameters and bind to the plain overload.
        AddReadField("Ability:clAbility", "Ability", "clAbility", ReadAbility);
        AddReadField("AbilityItem:clAbilityItem", "AbilityItem", "clAbilityItem", ReadAbilityItem);
        AddReadField("AbilityMod:clAbilityMod", "AbilityMod", "clAbilityMod", ReadAbilityMod);
        AddReadField("History:List<BaseObject>", "History", "List<BaseObject>", ReadHistory);
        AddReadField("Quest:clQuest", "Quest", "clQuest", ReadQuest);
        AddReadField("Item:clItem", "Item", "clItem", ReadItemField);
        AddReadField("CharacterMain:clCharacter", "CharacterMain", "clCharacter", ReadCharacterMain);
        AddReadField("Caster:BaseObject", "Caster", "BaseObject", ReadCaster);
        AddReadField("Spell:clSpell", "Spell", "clSpell", ReadSpell);
        AddReadField("SpellData:clSpellData", "SpellData", "clSpellData", ReadSpellData);
        AddReadField("Target:BaseObject", "Target", "BaseObject", ReadTarget);
        AddReadField("Inventory:List<clItem>", "Inventory", "List<clItem>", ReadInventory);
        AddReadField("ScriptCommands:List<eScriptCommands>", "ScriptCommands", "List<eScriptCommands>", ReadScriptCommands);
        AddReadField("Value:int", "Value", "int", ReadValue);
        AddReadField("Bonus:int", "Bonus", "int", ReadBonus);
        AddReadField("Percent:int", "Percent", "int", ReadPercent);
        AddReadField("DangerLevel:int", "DangerLevel", "int", ReadDangerLevel);
        AddReadField("Flag:bool", "Flag", "bool", ReadFlag);
        AddReadField("BlockActionFlag:bool", "BlockActionFlag", "bool", ReadBlockActionFlag);
    }

    /// <summary>
    /// Uses the dictionary indexer, so registering a key twice replaces the earlier reader rather
    /// than throwing. Two fields whose keys hash to the same string would leave only the last one
    /// reachable under that key.
    /// </summary>
    private static void AddReadField(string elementKey, string fieldName, string fieldType, DReadstScriptDataField reader) {
        ReadField[Utils.GetHash(elementKey)] = reader;
        ReadField[Utils.GetHash(fieldName, fieldType)] = reader;
    }

    /// <summary>
    /// Wraps a three-argument reader in a lambda that always passes true, because entries in
    /// ReadField are only invoked from the version-safe path. Nested objects found there must also
    /// be read with their version-safe layout.
    /// </summary>
    private static void AddReadField(string elementKey, string fieldName, string fieldType, DReadstScriptDataRefField reader) {
        AddReadField(elementKey, fieldName, fieldType, (GBufferReader br, ref stScriptData obj) => reader(br, ref obj, true));
    }

    /// <summary>
    /// Joins only the six scalar fields, each followed by '#'. For example, Value 5, Bonus 0,
    /// Percent 10, DangerLevel 2, Flag true and BlockActionFlag false give "5#0#10#2#True#False#".
    /// All references, lists and GameLog are dropped, so the string constructor can only restore
    /// the scalars.
    /// </summary>
    public string SerializeStruct() {
        string result = "";
        result = result + Value.ToString() + "#";
        result = result + Bonus.ToString() + "#";
        result = result + Percent.ToString() + "#";
        result = result + DangerLevel.ToString() + "#";
        result = result + Flag.ToString() + "#";
        result = result + BlockActionFlag.ToString() + "#";
        return result;
    }

    /// <summary>
    /// Parses the output of SerializeStruct into a fresh struct with every reference and list set
    /// to null. A struct constructor must assign every field before it returns, which is why each
    /// one is set explicitly before parsing begins.
    /// </summary>
    public stScriptData(string s) {
        Ability = null;
        AbilityItem = null;
        AbilityMod = null;
        History = null;
        Quest = null;
        Item = null;
        CharacterMain = null;
        Caster = null;
        Spell = null;
        SpellData = null;
        Target = null;
        Inventory = null;
        GameLog = null;
        ScriptCommands = null;
        Value = 0;
        Bonus = 0;
        Percent = 0;
        DangerLevel = 0;
        Flag = false;
        BlockActionFlag = false;
        // RemoveEmptyEntries drops empty segments, so later values shift left. For example,
        // "5##10#" yields parts "5" and "10", which sets Value to 5 and Bonus to 10. An empty
        // string gives no parts and leaves all scalars at zero and false.
        string[] parts = s.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        // TryParse writes the type's default into its out argument on failure, so a malformed
        // segment leaves that field at 0 or false rather than throwing.
        if (parts.Length > 0) int.TryParse(parts[0], out Value);
        if (parts.Length > 1) int.TryParse(parts[1], out Bonus);
        if (parts.Length > 2) int.TryParse(parts[2], out Percent);
        if (parts.Length > 3) int.TryParse(parts[3], out DangerLevel);
        // bool.TryParse ignores case and surrounding whitespace, so "True", "true" and " false "
        // are accepted; "1" and "0" are not and give false.
        if (parts.Length > 4) bool.TryParse(parts[4], out Flag);
        if (parts.Length > 5) bool.TryParse(parts[5], out BlockActionFlag);
    }

    /// <summary>
    /// Stores every argument as given without copying, so the struct and the caller share the same
    /// objects and lists afterwards.
    /// </summary>
    public stScriptData(clAbility _ability, clAbilityItem _abilityitem, clAbilityMod _abilitymod, List<BaseObject> _history, clQuest _quest, clItem _item, clCharacter _charactermain, BaseObject _caster, clSpell _spell, clSpellData _spelldata, BaseObject _target, List<clItem> _inventory, ILoggable _gamelog, List<eScriptCommands> _scriptcommands, int _value, int _bonus, int _percent, int _dangerlevel, bool _flag, bool _blockactionflag) {
        Ability = _ability;
        AbilityItem = _abilityitem;
        AbilityMod = _abilitymod;
        History = _history;
        Quest = _quest;
        Item = _item;
        CharacterMain = _charactermain;
        Caster = _caster;
        Spell = _spell;
        SpellData = _spelldata;
        Target = _target;
        Inventory = _inventory;
        GameLog = _gamelog;
        ScriptCommands = _scriptcommands;
        Value = _value;
        Bonus = _bonus;
        Percent = _percent;
        DangerLevel = _dangerlevel;
        Flag = _flag;
        BlockActionFlag = _blockactionflag;
    }

    /// <summary>
    /// Shallow copy of all twenty fields, including GameLog and the list instances. Adding to
    /// History through one struct is seen through the other, because both hold the same List.
    /// </summary>
    public void CopyFrom(stScriptData obj) {
        Ability = obj.Ability;
        AbilityItem = obj.AbilityItem;
        AbilityMod = obj.AbilityMod;
        History = obj.History;
        Quest = obj.Quest;
        Item = obj.Item;
        CharacterMain = obj.CharacterMain;
        Caster = obj.Caster;
        Spell = obj.Spell;
        SpellData = obj.SpellData;
        Target = obj.Target;
        Inventory = obj.Inventory;
        GameLog = obj.GameLog;
        ScriptCommands = obj.ScriptCommands;
        Value = obj.Value;
        Bonus = obj.Bonus;
        Percent = obj.Percent;
        DangerLevel = obj.DangerLevel;
        Flag = obj.Flag;
        BlockActionFlag = obj.BlockActionFlag;
    }

    /// <summary>
    /// Builds an independent copy from another struct. A referenced object is shared only when its
    /// Static_ObjectID is a key in ClassCreator.StaticObjects, keeping registered objects
    /// single-instance. Every other object is duplicated through its type's copy constructor, whose
    /// depth is decided by that constructor.
    /// </summary>
    public stScriptData(stScriptData obj) {
        if (obj.Ability != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Ability.Static_ObjectID)) Ability = obj.Ability;
            else Ability = new clAbility(obj.Ability);
        } else Ability = null;
        if (obj.AbilityItem != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityItem.Static_ObjectID)) AbilityItem = obj.AbilityItem;
            else AbilityItem = new clAbilityItem(obj.AbilityItem);
        } else AbilityItem = null;
        if (obj.AbilityMod != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityMod.Static_ObjectID)) AbilityMod = obj.AbilityMod;
            else AbilityMod = new clAbilityMod(obj.AbilityMod);
        } else AbilityMod = null;
        // A new list is built even when the source list is empty, so the copy never shares a list
        // instance with the source. Null entries are preserved at their positions.
        if (obj.History != null) {
            History = new List<BaseObject>();
            for (int i = 0; i < obj.History.Count; i++) {
                // Each element gets the same share-or-copy decision as a single reference, so a
                // list mixing registered and unregistered objects comes out mixed in the same way.
                if (obj.History[i] == null) History.Add(null);
                else if (ClassCreator.StaticObjects.ContainsKey(obj.History[i].Static_ObjectID)) History.Add(obj.History[i]);
                else History.Add(new BaseObject(obj.History[i]));
            }
        } else History = null;
        // Quest, Item, CharacterMain, Caster, Spell, SpellData and Target follow the same rule as
        // Ability: null stays null, registered objects are shared and others are copy-constructed.
        if (obj.Quest != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Quest.Static_ObjectID)) Quest = obj.Quest;
            else Quest = new clQuest(obj.Quest);
        } else Quest = null;
        if (obj.Item != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID)) Item = obj.Item;
            else Item = new clItem(obj.Item);
        } else Item = null;
        if (obj.CharacterMain != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.CharacterMain.Static_ObjectID)) CharacterMain = obj.CharacterMain;
            else CharacterMain = new clCharacter(obj.CharacterMain);
        } else CharacterMain = null;
        if (obj.Caster != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Caster.Static_ObjectID)) Caster = obj.Caster;
            else Caster = new BaseObject(obj.Caster);
        } else Caster = null;
        if (obj.Spell != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Spell.Static_ObjectID)) Spell = obj.Spell;
            else Spell = new clSpell(obj.Spell);
        } else Spell = null;
        if (obj.SpellData != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.SpellData.Static_ObjectID)) SpellData = obj.SpellData;
            else SpellData = new clSpellData(obj.SpellData);
        } else SpellData = null;
        if (obj.Target != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Target.Static_ObjectID)) Target = obj.Target;
            else Target = new BaseObject(obj.Target);
        } else Target = null;
        // Inventory gets the same treatment as History: a fresh list with null entries kept and
        // each element shared or copied by registration.
        if (obj.Inventory != null) {
            Inventory = new List<clItem>();
            for (int i = 0; i < obj.Inventory.Count; i++) {
                if (obj.Inventory[i] == null) Inventory.Add(null);
                else if (ClassCreator.StaticObjects.ContainsKey(obj.Inventory[i].Static_ObjectID)) Inventory.Add(obj.Inventory[i]);
                else Inventory.Add(new clItem(obj.Inventory[i]));
            }
        } else Inventory = null;
        // The log object is always shared, never copied.
        GameLog = obj.GameLog;
        // eScriptCommands is an enum, so copying the elements into a new list gives a fully
        // independent command list.
        if (obj.ScriptCommands != null) {
            ScriptCommands = new List<eScriptCommands>();
            for (int i = 0; i < obj.ScriptCommands.Count; i++) {
                ScriptCommands.Add(obj.ScriptCommands[i]);
            }
        } else ScriptCommands = null;
        Value = obj.Value;
        Bonus = obj.Bonus;
        Percent = obj.Percent;
        DangerLevel = obj.DangerLevel;
        Flag = obj.Flag;
        BlockActionFlag = obj.BlockActionFlag;
    }

    /// <summary>
    /// Resets the scalars and empties the lists but keeps every reference. It calls Clear on each
    /// referenced object instead, so any other holder of the same object, including a copy made by
    /// CopyFrom, sees that object cleared as well. GameLog is left untouched.
    /// </summary>
    public void Clear() {
        if (Ability != null) Ability.Clear();
        if (AbilityItem != null) AbilityItem.Clear();
        if (AbilityMod != null) AbilityMod.Clear();
        // The list itself is kept, only its contents removed; the objects that were in it are not
        // cleared.
        if (History != null) {
            History.Clear();
        }
        if (Quest != null) Quest.Clear();
        if (Item != null) Item.Clear();
        if (CharacterMain != null) CharacterMain.Clear();
        if (Caster != null) Caster.Clear();
        if (Spell != null) Spell.Clear();
        if (SpellData != null) SpellData.Clear();
        if (Target != null) Target.Clear();
        if (Inventory != null) {
            Inventory.Clear();
        }
        if (ScriptCommands != null) {
            ScriptCommands.Clear();
        }
        Value = 0;
        Bonus = 0;
        Percent = 0;
        DangerLevel = 0;
        Flag = false;
        BlockActionFlag = false;
    }

    /// <summary>
    /// Goes through the copy constructor, so registered static objects stay shared and everything
    /// else is duplicated.
    /// </summary>
    public stScriptData Clone() {
        return new stScriptData(this);
    }

    /// <summary>
    /// File.WriteAllBytes creates or overwrites the file, so an existing file at that path is
    /// replaced.
    /// </summary>
    public void SerializeToBinFile(string fileName) {
        File.WriteAllBytes(fileName, SerializeBin());
    }

    /// <summary>
    /// The compressed form must be read back with DeserializeFromBinFileZip or DeserializeBinZip,
    /// which decompress before parsing.
    /// </summary>
    public void SerializeToBinFileZip(string fileName) {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// A new writer per call starts with an empty set of saved hashes, so every non-static object
    /// reachable from this struct is written in full exactly once in the returned bytes.
    /// </summary>
    public byte[] SerializeBin() {
        using (GBufferWriter bw = new GBufferWriter()) {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }

    /// <summary>
    /// Builds the same uncompressed layout as SerializeBin and only then compresses it.
    /// </summary>
    public byte[] SerializeBinZip() {
        using (GBufferWriter bw = new GBufferWriter()) {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }

    /// <summary>
    /// Writes the fields in a fixed order that DeserializeBin reads back position by position, with
    /// no field keys. Each reference is written as -1 for null, -2 plus a static ID, or the
    /// object's HashID. The nested body follows the HashID only the first time that hash is written
    /// through this writer. Later occurrences are back-references, so shared objects come back as
    /// one instance. Reordering or inserting a field here without the same change in DeserializeBin
    /// shifts every later read.
    /// </summary>
    public void SerializeBin(GBufferWriter bw) {
        if (Ability == null) bw.Write(-1);
        else if (Ability.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Ability.Static_ObjectID);
        } else {
            int fieldHashCode = Ability.HashID;
            bw.Write(fieldHashCode);
            // The hash is marked saved before the body is written, so a reference back to this
            // object from inside its own body becomes a plain hash instead of recursing forever.
            // On the read side, an unseen hash is followed by ReadString for a class name before
            // the body, so the bytes emitted here must begin with that name.
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                Ability.SerializeBin(bw);
            }
        }
        if (AbilityItem == null) bw.Write(-1);
        else if (AbilityItem.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(AbilityItem.Static_ObjectID);
        } else {
            int fieldHashCode = AbilityItem.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                AbilityItem.SerializeBin(bw);
            }
        }
        if (AbilityMod == null) bw.Write(-1);
        else if (AbilityMod.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(AbilityMod.Static_ObjectID);
        } else {
            int fieldHashCode = AbilityMod.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                AbilityMod.SerializeBin(bw);
            }
        }
        // A null list is written as -1 in place of the count, so it comes back as null; an empty
        // list writes 0 and comes back as an empty list.
        if (History == null) bw.Write(-1);
        else {
            bw.Write(History.Count);
            for (int v = 0; v < History.Count; v++) {
                // Each element uses the same three-way encoding as a single reference, so null
                // entries keep their positions.
                if (History[v] == null) bw.Write(-1);
                else if (History[v].Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(History[v].Static_ObjectID);
                } else {
                    int fieldHashCode = History[v].HashID;
                    bw.Write(fieldHashCode);
                    if (!bw.ContainSavedObject(fieldHashCode)) {
                        bw.AddToSaveObject(fieldHashCode);
                        History[v].SerializeBin(bw);
                    }
                }
            }
        }
        if (Quest == null) bw.Write(-1);
        else if (Quest.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Quest.Static_ObjectID);
        } else {
            int fieldHashCode = Quest.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                Quest.SerializeBin(bw);
            }
        }
        if (Item == null) bw.Write(-1);
        else if (Item.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Item.Static_ObjectID);
        } else {
            int fieldHashCode = Item.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                Item.SerializeBin(bw);
            }
        }
        if (CharacterMain == null) bw.Write(-1);
        else if (CharacterMain.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(CharacterMain.Static_ObjectID);
        } else {
            int fieldHashCode = CharacterMain.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                CharacterMain.SerializeBin(bw);
            }
        }
        if (Caster == null) bw.Write(-1);
        else if (Caster.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Caster.Static_ObjectID);
        } else {
            int fieldHashCode = Caster.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                Caster.SerializeBin(bw);
            }
        }
        if (Spell == null) bw.Write(-1);
        else if (Spell.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Spell.Static_ObjectID);
        } else {
            int fieldHashCode = Spell.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                Spell.SerializeBin(bw);
            }
        }
        if (SpellData == null) bw.Write(-1);
        else if (SpellData.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(SpellData.Static_ObjectID);
        } else {
            int fieldHashCode = SpellData.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                SpellData.SerializeBin(bw);
            }
        }
        if (Target == null) bw.Write(-1);
        else if (Target.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Target.Static_ObjectID);
        } else {
            int fieldHashCode = Target.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                Target.SerializeBin(bw);
            }
        }
        if (Inventory == null) bw.Write(-1);
        else {
            bw.Write(Inventory.Count);
            for (int v = 0; v < Inventory.Count; v++) {
                if (Inventory[v] == null) bw.Write(-1);
                else if (Inventory[v].Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(Inventory[v].Static_ObjectID);
                } else {
                    int fieldHashCode = Inventory[v].HashID;
                    bw.Write(fieldHashCode);
                    if (!bw.ContainSavedObject(fieldHashCode)) {
                        bw.AddToSaveObject(fieldHashCode);
                        Inventory[v].SerializeBin(bw);
                    }
                }
            }
        }
        // Commands are written as their integer values, one 32-bit value per entry after the
        // count.
        if (ScriptCommands == null) bw.Write(-1);
        else {
            bw.Write(ScriptCommands.Count);
            for (int v = 0; v < ScriptCommands.Count; v++) {
                bw.Write((int)ScriptCommands[v]);
            }
        }
        // The scalars have no markers; DeserializeBin reads four integers and two booleans in
        // exactly this order.
        bw.Write(Value);
        bw.Write(Bonus);
        bw.Write(Percent);
        bw.Write(DangerLevel);
        bw.Write(Flag);
        bw.Write(BlockActionFlag);
    }

    /// <summary>
    /// Writes the version-safe layout, which a reader can process even when fields were added,
    /// removed or reordered since the data was written.
    /// </summary>
    public void SerializeToBinFileVersionSafe(string fileName) {
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    public void SerializeToBinFileVersionSafeZip(string fileName) {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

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
    /// Writes a field count followed by one block per field: the hash of "Name:Type", the hash of
    /// name and type, a 32-bit end offset and the value in the same encoding SerializeBin uses.
    /// Nested objects are written with their own version-safe method so their fields can be skipped
    /// too. When adding a field, the count, the static constructor's registration and a new block
    /// must all change together.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw) {
        //Fields count
        bw.Write(19);
        //Readed by ElementID
        bw.Write(Utils.GetHash("Ability:clAbility"));
        bw.Write(Utils.GetHash("Ability", "clAbility"));
        // curPosition marks where the placeholder goes; its value is written only to reserve four
        // bytes that are overwritten once the field's length is known.
        int curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Ability == null) bw.Write(-1);
        else if (Ability.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Ability.Static_ObjectID);
        } else {
            int fieldHashCode = Ability.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                Ability.SerializeBinVersionSafe(bw);
            }
        }
        // Back-patches the placeholder with the position just after this field, then returns to
        // the end so the next block appends. For example, with the placeholder at 40 and the value
        // ending at 52, the bytes at 40 become 52. A reader that does not recognise the field
        // jumps straight to 52.
        int newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("AbilityItem:clAbilityItem"));
        bw.Write(Utils.GetHash("AbilityItem", "clAbilityItem"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (AbilityItem == null) bw.Write(-1);
        else if (AbilityItem.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(AbilityItem.Static_ObjectID);
        } else {
            int fieldHashCode = AbilityItem.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                AbilityItem.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("AbilityMod:clAbilityMod"));
        bw.Write(Utils.GetHash("AbilityMod", "clAbilityMod"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (AbilityMod == null) bw.Write(-1);
        else if (AbilityMod.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(AbilityMod.Static_ObjectID);
        } else {
            int fieldHashCode = AbilityMod.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                AbilityMod.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("History:List<BaseObject>"));
        bw.Write(Utils.GetHash("History", "List<BaseObject>"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        // Lists keep the SerializeBin element encoding inside the block; only the outer field gets
        // keys and an end offset, so individual elements cannot be skipped.
        if (History == null) bw.Write(-1);
        else {
            bw.Write(History.Count);
            for (int v = 0; v < History.Count; v++) {
                if (History[v] == null) bw.Write(-1);
                else if (History[v].Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(History[v].Static_ObjectID);
                } else {
                    int fieldHashCode = History[v].HashID;
                    bw.Write(fieldHashCode);
                    if (!bw.ContainSavedObject(fieldHashCode)) {
                        bw.AddToSaveObject(fieldHashCode);
                        //Inline refClass To Class
                        History[v].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Quest:clQuest"));
        bw.Write(Utils.GetHash("Quest", "clQuest"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Quest == null) bw.Write(-1);
        else if (Quest.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Quest.Static_ObjectID);
        } else {
            int fieldHashCode = Quest.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                Quest.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Item:clItem"));
        bw.Write(Utils.GetHash("Item", "clItem"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Item == null) bw.Write(-1);
        else if (Item.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Item.Static_ObjectID);
        } else {
            int fieldHashCode = Item.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                Item.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("CharacterMain:clCharacter"));
        bw.Write(Utils.GetHash("CharacterMain", "clCharacter"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (CharacterMain == null) bw.Write(-1);
        else if (CharacterMain.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(CharacterMain.Static_ObjectID);
        } else {
            int fieldHashCode = CharacterMain.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                CharacterMain.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Caster:BaseObject"));
        bw.Write(Utils.GetHash("Caster", "BaseObject"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Caster == null) bw.Write(-1);
        else if (Caster.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Caster.Static_ObjectID);
        } else {
            int fieldHashCode = Caster.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                Caster.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Spell:clSpell"));
        bw.Write(Utils.GetHash("Spell", "clSpell"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Spell == null) bw.Write(-1);
        else if (Spell.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Spell.Static_ObjectID);
        } else {
            int fieldHashCode = Spell.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                Spell.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("SpellData:clSpellData"));
        bw.Write(Utils.GetHash("SpellData", "clSpellData"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (SpellData == null) bw.Write(-1);
        else if (SpellData.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(SpellData.Static_ObjectID);
        } else {
            int fieldHashCode = SpellData.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                SpellData.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Target:BaseObject"));
        bw.Write(Utils.GetHash("Target", "BaseObject"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Target == null) bw.Write(-1);
        else if (Target.Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Target.Static_ObjectID);
        } else {
            int fieldHashCode = Target.HashID;
            bw.Write(fieldHashCode);
            if (!bw.ContainSavedObject(fieldHashCode)) {
                bw.AddToSaveObject(fieldHashCode);
                //Inline refClass To Class
                Target.SerializeBinVersionSafe(bw);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Inventory:List<clItem>"));
        bw.Write(Utils.GetHash("Inventory", "List<clItem>"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (Inventory == null) bw.Write(-1);
        else {
            bw.Write(Inventory.Count);
            for (int v = 0; v < Inventory.Count; v++) {
                if (Inventory[v] == null) bw.Write(-1);
                else if (Inventory[v].Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(Inventory[v].Static_ObjectID);
                } else {
                    int fieldHashCode = Inventory[v].HashID;
                    bw.Write(fieldHashCode);
                    if (!bw.ContainSavedObject(fieldHashCode)) {
                        bw.AddToSaveObject(fieldHashCode);
                        //Inline refClass To Class
                        Inventory[v].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("ScriptCommands:List<eScriptCommands>"));
        bw.Write(Utils.GetHash("ScriptCommands", "List<eScriptCommands>"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        if (ScriptCommands == null) bw.Write(-1);
        else {
            bw.Write(ScriptCommands.Count);
            for (int v = 0; v < ScriptCommands.Count; v++) {
                bw.Write((int)ScriptCommands[v]);
            }
        }
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Value:int"));
        bw.Write(Utils.GetHash("Value", "int"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        // Scalar blocks hold just the raw value, so the reader registered for the field must read
        // exactly as many bytes as are written here.
        bw.Write(Value);
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Bonus:int"));
        bw.Write(Utils.GetHash("Bonus", "int"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        bw.Write(Bonus);
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Percent:int"));
        bw.Write(Utils.GetHash("Percent", "int"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        bw.Write(Percent);
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("DangerLevel:int"));
        bw.Write(Utils.GetHash("DangerLevel", "int"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        bw.Write(DangerLevel);
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("Flag:bool"));
        bw.Write(Utils.GetHash("Flag", "bool"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        bw.Write(Flag);
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
        //Readed by ElementID
        bw.Write(Utils.GetHash("BlockActionFlag:bool"));
        bw.Write(Utils.GetHash("BlockActionFlag", "bool"));
        curPosition = bw.Position;
        bw.Write(curPosition); //Reserve position
        bw.Write(BlockActionFlag);
        newPosition = bw.Position;
        bw.Position = curPosition;
        bw.Write(newPosition); //Write Host.position to readable pos;
        bw.Position = newPosition;
    }

    /// <summary>
    /// A missing file is ignored silently and the struct keeps its current values.
    /// </summary>
    public void DeserializeFromBinFile(string fileName) {
        if (File.Exists(fileName)) {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }

    public void DeserializeFromBinFileZip(string fileName) {
        if (File.Exists(fileName)) {
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

    /// <summary>
    /// A new reader per call starts with an empty table of read objects, so hashes resolve only to
    /// objects read earlier from this same buffer.
    /// </summary>
    public void DeserializeBin(byte[] data) {
        using (GBufferReader br = new GBufferReader(data)) {
            DeserializeBin(br);
        }
    }

    /// <summary>
    /// Expects data produced by SerializeBinZip; it decompresses first and then reads the plain
    /// SerializeBin layout.
    /// </summary>
    public void DeserializeBinZip(byte[] data) {
        byte[] newData = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(newData)) {
            DeserializeBin(br);
        }
    }

    /// <summary>
    /// Reads the fields in the order SerializeBin writes them, passing versionSafe false so nested
    /// bodies use their plain layout. Because the readers take the struct by ref, the instance this
    /// is called on is updated in place. GameLog is not part of the stream and keeps whatever value
    /// it had.
    /// </summary>
    public void DeserializeBin(GBufferReader br) {
        ReadAbility(br, ref this, false);
        ReadAbilityItem(br, ref this, false);
        ReadAbilityMod(br, ref this, false);
        ReadHistory(br, ref this, false);
        ReadQuest(br, ref this, false);
        ReadItemField(br, ref this, false);
        ReadCharacterMain(br, ref this, false);
        ReadCaster(br, ref this, false);
        ReadSpell(br, ref this, false);
        ReadSpellData(br, ref this, false);
        ReadTarget(br, ref this, false);
        ReadInventory(br, ref this, false);
        ReadScriptCommands(br, ref this);
        ReadValue(br, ref this);
        ReadBonus(br, ref this);
        ReadPercent(br, ref this);
        ReadDangerLevel(br, ref this);
        ReadFlag(br, ref this);
        ReadBlockActionFlag(br, ref this);
    }

    public static stScriptData DeserializeObject(byte[] data) {
        using (GBufferReader br = new GBufferReader(data)) {
            return DeserializeObject(br);
        }
    }

    /// <summary>
    /// Starts from default, with all references and lists null and scalars zero, and returns the
    /// filled copy.
    /// </summary>
    public static stScriptData DeserializeObject(GBufferReader br) {
        stScriptData result = new stScriptData();
        result.DeserializeBin(br);
        return result;
    }

    /// <summary>
    /// Reads the field count and then that many field blocks. Any exception stops reading, is
    /// recorded through Error.AddError and makes the method return false. Fields read before the
    /// failure keep their new values, so a false result can leave the struct partly updated.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br) {
        bool result = true;
        try {
            int fieldsCount = br.ReadInt32();
            for (int i = 0; i < fieldsCount; i++) {
                DeserializeFieldVersionSafe(br);
            }
        } catch (Exception e) {
            result = false;
            Error.AddError(e.Message, "");
        }
        return result;
    }

    /// <summary>
    /// Reads a field's two key strings and its end offset, then runs the matching reader from
    /// ReadField. The element key is tried first, then the name-and-type key, and a failed lookup
    /// is logged before the next step. If neither key matches, the reader seeks to the end offset
    /// so the next field block starts in the right place. When a reader is found the offset is not
    /// used, so that reader must consume exactly the bytes the writer produced.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br) {
        string hashID = br.ReadString();
        string hashName = br.ReadString();
        int nextPosition = br.ReadInt32();
        if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, ref this);
        else {
            Error.AddError("DeserializeBinVersionSafe: HashID stScriptData." + hashName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, ref this);
            else {
                Error.AddError("DeserializeBinVersionSafe: HashName stScriptData." + hashName + " not found. Goto next field.", "");
                br.Position = nextPosition;
            }
        }
    }

    /// <summary>
    /// Reads a file written by SerializeToBinFileVersionSafeZip; a missing file leaves the struct
    /// unchanged.
    /// </summary>
    public void DeserializeFromBinFileVersionSafeZip(string fileName) {
        if (File.Exists(fileName)) {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

    public void DeserializeFromBinFileVersionSafe(string fileName) {
        if (File.Exists(fileName)) {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }

    /// <summary>
    /// The boolean result of the reader overload is discarded, so a failure here is visible only
    /// through the entries added by Error.AddError.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data) {
        using (GBufferReader br = new GBufferReader(data)) {
            DeserializeBinVersionSafe(br);
        }
    }

    /// <summary>
    /// Decompresses and then reads the version-safe layout; as with the plain byte overload, the
    /// success flag is dropped.
    /// </summary>
    public void DeserializeBinVersionSafeZip(byte[] data) {
        byte[] newData = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(newData)) {
            DeserializeBinVersionSafe(br);
        }
    }

    public static stScriptData DeserializeObjectVersionSafe(byte[] data) {
        using (GBufferReader br = new GBufferReader(data)) {
            return DeserializeObjectVersionSafe(br);
        }
    }

    /// <summary>
    /// Returns the struct even if reading failed, holding whatever fields were read before the
    /// error and defaults for the rest.
    /// </summary>
    public static stScriptData DeserializeObjectVersionSafe(GBufferReader br) {
        stScriptData result = new stScriptData();
        result.DeserializeBinVersionSafe(br);
        return result;
    }

    /// <summary>
    /// Estimates how many items Save will write so a ProgressCalc can size its range before saving.
    /// It adds one for the opening item and one for the closing item. Each reference adds one when
    /// it is static or already counted, and recurses into the object when it is seen for the first
    /// time. pc.ObjSet is keyed by GetHashCode, mirroring Save's own dedupe. For example, with
    /// every reference null, Value 3 and Flag true, it adds 4, matching Save's opening, Value, Flag
    /// and closing items.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc) {
        pc.MaxValue++;
        if (Ability != null) {
            if (Ability.clAbility_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(Ability.GetHashCode())) {
                pc.ObjSet.Add(Ability.GetHashCode());
                Ability.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (AbilityItem != null) {
            if (AbilityItem.clAbilityItem_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(AbilityItem.GetHashCode())) {
                pc.ObjSet.Add(AbilityItem.GetHashCode());
                AbilityItem.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (AbilityMod != null) {
            if (AbilityMod.clAbilityMod_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(AbilityMod.GetHashCode())) {
                pc.ObjSet.Add(AbilityMod.GetHashCode());
                AbilityMod.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        // Two for the list header and its Count item, one per element that is null, static or
        // already counted, recursion for each new element, and one for the closing item, as
        // WriteListHeader and WriteEndItem produce.
        if (History != null) {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < History.Count; i++) {
                if (History[i] == null) pc.IncMax(1);
                else if (History[i].BaseObject_ObjectID != 0) pc.IncMax(1);
                else if (!pc.ObjSet.Contains(History[i].GetHashCode())) {
                    pc.ObjSet.Add(History[i].GetHashCode());
                    History[i].CalcMaxSize(pc);
                } else pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        if (Quest != null) {
            if (Quest.clQuest_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(Quest.GetHashCode())) {
                pc.ObjSet.Add(Quest.GetHashCode());
                Quest.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (Item != null) {
            if (Item.clItem_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(Item.GetHashCode())) {
                pc.ObjSet.Add(Item.GetHashCode());
                Item.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (CharacterMain != null) {
            if (CharacterMain.clCharacter_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(CharacterMain.GetHashCode())) {
                pc.ObjSet.Add(CharacterMain.GetHashCode());
                CharacterMain.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (Caster != null) {
            if (Caster.BaseObject_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(Caster.GetHashCode())) {
                pc.ObjSet.Add(Caster.GetHashCode());
                Caster.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (Spell != null) {
            if (Spell.clSpell_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(Spell.GetHashCode())) {
                pc.ObjSet.Add(Spell.GetHashCode());
                Spell.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (SpellData != null) {
            if (SpellData.clSpellData_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(SpellData.GetHashCode())) {
                pc.ObjSet.Add(SpellData.GetHashCode());
                SpellData.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (Target != null) {
            if (Target.BaseObject_ObjectID != 0) pc.IncMax(1);
            else if (!pc.ObjSet.Contains(Target.GetHashCode())) {
                pc.ObjSet.Add(Target.GetHashCode());
                Target.CalcMaxSize(pc);
            } else pc.IncMax(1);
        }
        if (Inventory != null) {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < Inventory.Count; i++) {
                if (Inventory[i] == null) pc.IncMax(1);
                else if (Inventory[i].clItem_ObjectID != 0) pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Inventory[i].GetHashCode())) {
                    pc.ObjSet.Add(Inventory[i].GetHashCode());
                    Inventory[i].CalcMaxSize(pc);
                } else pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        if (ScriptCommands != null) {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < ScriptCommands.Count; i++) {
                pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        // Scalars are counted only when nonzero or true, because Save skips the default values.
        if (Value != 0) pc.IncMax(1);
        if (Bonus != 0) pc.IncMax(1);
        if (Percent != 0) pc.IncMax(1);
        if (DangerLevel != 0) pc.IncMax(1);
        if (Flag) pc.IncMax(1);
        if (BlockActionFlag) pc.IncMax(1);
        pc.MaxValue++;
    }

    /// <summary>
    /// Builds the whole item stream in memory and writes the file in one call, so nothing is
    /// written if saving throws. The progress range is computed only when a ProgressCalc is
    /// supplied. The root item carries the type's class ID string and the struct's own hash code
    /// rendered as an unsigned number.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null) {
        if (prg != null) CalcMaxSize(prg);
        byte[] data = null;
        using (FileStringSaver saver = new FileStringSaver(prg)) {
            Save(saver, "stScriptData", "4FFC01E7FF05BE20", ((uint)this.GetHashCode()).ToString(), "");
            data = saver.ToArray();
        }
        File.WriteAllBytes(fileName, data);
    }

    /// <summary>
    /// Same stream as Save, but the file name goes to the FileStringSaver itself instead of
    /// collecting the bytes here.
    /// </summary>
    public void SaveStr(string fileName, ProgressCalc prg = null) {
        if (prg != null) CalcMaxSize(prg);
        using (FileStringSaver saver = new FileStringSaver(fileName, prg)) {
            Save(saver, "stScriptData", "4FFC01E7FF05BE20", ((uint)this.GetHashCode()).ToString(), "");
        }
    }

    /// <summary>
    /// Writes an opening 'O' item, one item or item group per non-default field, and a closing 'E'
    /// item named objName with objID as its FieldID. Load stops at the first 'E' at its own level
    /// and matches fields by the FieldID strings used here, so the two lists of ID strings must
    /// stay in step. Scalars at their default are omitted, and Load leaves absent fields untouched.
    /// For example, loading a saved Value of 0 into a struct whose Value is 7 keeps 7.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
        FSItem item;
        // With an empty objID only name, key and hash are written, so the opening item has no
        // class information and the closing item has an empty FieldID.
        if (objID != "") {
            item = new FSItem('O');
            item.Name = objName;
            item.FieldType = "Class";
            item.ClassID = "4FFC01E7FF05BE20";
            item.FieldID = objID;
            item.KeyValue = key;
            item.Hash = objHash;
            fs.Write(item);
        } else {
            item = new FSItem('O');
            item.Name = objName;
            item.KeyValue = key;
            item.Hash = objHash;
            fs.Write(item);
        }
        if (Ability != null) {
            // Each reference becomes a static-ID item, a full nested save the first time its hash
            // is seen, or a hash-only item pointing back to that earlier save. The hash goes into
            // fs.ObjSet before recursing, so cycles end in hash references.
            if (Ability.clAbility_ObjectID != 0) WriteStaticRef(fs, "Ability", "5B031EB0CA8C6532", "07FC01FF0005C0F0", Ability.clAbility_ObjectID);
            else if (!fs.ObjSet.Contains(Ability.GetHashCode())) {
                fs.ObjSet.Add(Ability.GetHashCode());
                Ability.Save(fs, "Ability", "07FC01FF0005C0F0", ((uint)Ability.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "Ability", "5B031EB0CA8C6532", "07FC01FF0005C0F0", Ability.GetHashCode());
        }
        if (AbilityItem != null) {
            if (AbilityItem.clAbilityItem_ObjectID != 0) WriteStaticRef(fs, "AbilityItem", "3B59FE6DC544EA69", "1BFC02064D05C25F", AbilityItem.clAbilityItem_ObjectID);
            else if (!fs.ObjSet.Contains(AbilityItem.GetHashCode())) {
                fs.ObjSet.Add(AbilityItem.GetHashCode());
                AbilityItem.Save(fs, "AbilityItem", "1BFC02064D05C25F", ((uint)AbilityItem.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "AbilityItem", "3B59FE6DC544EA69", "1BFC02064D05C25F", AbilityItem.GetHashCode());
        }
        if (AbilityMod != null) {
            if (AbilityMod.clAbilityMod_ObjectID != 0) WriteStaticRef(fs, "AbilityMod", "63888B7DE80609E9", "3FFC02168C05C3CC", AbilityMod.clAbilityMod_ObjectID);
            else if (!fs.ObjSet.Contains(AbilityMod.GetHashCode())) {
                fs.ObjSet.Add(AbilityMod.GetHashCode());
                AbilityMod.Save(fs, "AbilityMod", "3FFC02168C05C3CC", ((uint)AbilityMod.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "AbilityMod", "63888B7DE80609E9", "3FFC02168C05C3CC", AbilityMod.GetHashCode());
        }
        if (History != null) {
            // The list header is followed by a Count item; Load reads that item right after the
            // header to size the list before reading elements.
            WriteListHeader(fs, "History", "2BFC02249605C539", "Class", "2D8241F64EB42F67", History.GetHashCode(), History.Count);
            for (int i = 0; i < History.Count; i++) {
                // Elements are named by index but Load reads them purely in order, so the names
                // serve only as labels in the output.
                string elementName = "History[" + i + "]";
                if (History[i] == null) {
                    // A null element is still written, as a 'P' item with value "null", so later
                    // elements keep their index on load.
                    item = new FSItem('P');
                    item.Name = elementName;
                    item.Value = "null";
                    fs.Write(item);
                } else if (History[i].BaseObject_ObjectID != 0) {
                    item = new FSItem('P');
                    item.Name = elementName;
                    item.StaticID = History[i].BaseObject_ObjectID.ToString();
                    fs.Write(item);
                } else if (!fs.ObjSet.Contains(History[i].GetHashCode())) {
                    fs.ObjSet.Add(History[i].GetHashCode());
                    // Elements are saved with an empty objID, so their opening item carries no
                    // class information.
                    History[i].Save(fs, elementName, "", ((uint)History[i].GetHashCode()).ToString(), "");
                } else {
                    item = new FSItem('P');
                    item.Name = elementName;
                    item.Hash = ((uint)History[i].GetHashCode()).ToString();
                    fs.Write(item);
                }
            }
            WriteEndItem(fs, "History", "2BFC02249605C539");
        }
        if (Quest != null) {
            if (Quest.clQuest_ObjectID != 0) WriteStaticRef(fs, "Quest", "38022CB4D9D41B38", "6BFC0233E505C6AE", Quest.clQuest_ObjectID);
            else if (!fs.ObjSet.Contains(Quest.GetHashCode())) {
                fs.ObjSet.Add(Quest.GetHashCode());
                Quest.Save(fs, "Quest", "6BFC0233E505C6AE", ((uint)Quest.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "Quest", "38022CB4D9D41B38", "6BFC0233E505C6AE", Quest.GetHashCode());
        }
        if (Item != null) {
            if (Item.clItem_ObjectID != 0) WriteStaticRef(fs, "Item", "5A8232FE469AC6D7", "0BFC023B8105C81B", Item.clItem_ObjectID);
            else if (!fs.ObjSet.Contains(Item.GetHashCode())) {
                fs.ObjSet.Add(Item.GetHashCode());
                Item.Save(fs, "Item", "0BFC023B8105C81B", ((uint)Item.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "Item", "5A8232FE469AC6D7", "0BFC023B8105C81B", Item.GetHashCode());
        }
        if (CharacterMain != null) {
            if (CharacterMain.clCharacter_ObjectID != 0) WriteStaticRef(fs, "CharacterMain", "76022725F5247906", "03FC02479B05C988", CharacterMain.clCharacter_ObjectID);
            else if (!fs.ObjSet.Contains(CharacterMain.GetHashCode())) {
                fs.ObjSet.Add(CharacterMain.GetHashCode());
                CharacterMain.Save(fs, "CharacterMain", "03FC02479B05C988", ((uint)CharacterMain.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "CharacterMain", "76022725F5247906", "03FC02479B05C988", CharacterMain.GetHashCode());
        }
        if (Caster != null) {
            if (Caster.BaseObject_ObjectID != 0) WriteStaticRef(fs, "Caster", "2D8241F64EB42F67", "0FFC027D3805CDCF", Caster.BaseObject_ObjectID);
            else if (!fs.ObjSet.Contains(Caster.GetHashCode())) {
                fs.ObjSet.Add(Caster.GetHashCode());
                Caster.Save(fs, "Caster", "0FFC027D3805CDCF", ((uint)Caster.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "Caster", "2D8241F64EB42F67", "0FFC027D3805CDCF", Caster.GetHashCode());
        }
        if (Spell != null) {
            if (Spell.clSpell_ObjectID != 0) WriteStaticRef(fs, "Spell", "1B0304A806C0925D", "47FC025F2105CAF5", Spell.clSpell_ObjectID);
            else if (!fs.ObjSet.Contains(Spell.GetHashCode())) {
                fs.ObjSet.Add(Spell.GetHashCode());
                Spell.Save(fs, "Spell", "47FC025F2105CAF5", ((uint)Spell.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "Spell", "1B0304A806C0925D", "47FC025F2105CAF5", Spell.GetHashCode());
        }
        if (SpellData != null) {
            if (SpellData.clSpellData_ObjectID != 0) WriteStaticRef(fs, "SpellData", "2B01CA082701E106", "7FFC0904BB082A86", SpellData.clSpellData_ObjectID);
            else if (!fs.ObjSet.Contains(SpellData.GetHashCode())) {
                fs.ObjSet.Add(SpellData.GetHashCode());
                SpellData.Save(fs, "SpellData", "7FFC0904BB082A86", ((uint)SpellData.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "SpellData", "2B01CA082701E106", "7FFC0904BB082A86", SpellData.GetHashCode());
        }
        if (Target != null) {
            if (Target.BaseObject_ObjectID != 0) WriteStaticRef(fs, "Target", "2D8241F64EB42F67", "67FC026B3805CC62", Target.BaseObject_ObjectID);
            else if (!fs.ObjSet.Contains(Target.GetHashCode())) {
                fs.ObjSet.Add(Target.GetHashCode());
                Target.Save(fs, "Target", "67FC026B3805CC62", ((uint)Target.GetHashCode()).ToString(), "");
            } else WriteHashRef(fs, "Target", "2D8241F64EB42F67", "67FC026B3805CC62", Target.GetHashCode());
        }
        if (Inventory != null) {
            WriteListHeader(fs, "Inventory", "2FFC02907405D11F", "Class", "5A8232FE469AC6D7", Inventory.GetHashCode(), Inventory.Count);
            for (int i = 0; i < Inventory.Count; i++) {
                string elementName = "Inventory[" + i + "]";
                if (Inventory[i] == null) {
                    item = new FSItem('P');
                    item.Name = elementName;
                    item.Value = "null";
                    fs.Write(item);
                } else if (Inventory[i].clItem_ObjectID != 0) {
                    item = new FSItem('P');
                    item.Name = elementName;
                    item.StaticID = Inventory[i].clItem_ObjectID.ToString();
                    fs.Write(item);
                } else if (!fs.ObjSet.Contains(Inventory[i].GetHashCode())) {
                    fs.ObjSet.Add(Inventory[i].GetHashCode());
                    Inventory[i].Save(fs, elementName, "", ((uint)Inventory[i].GetHashCode()).ToString(), "");
                } else {
                    item = new FSItem('P');
                    item.Name = elementName;
                    item.Hash = ((uint)Inventory[i].GetHashCode()).ToString();
                    fs.Write(item);
                }
            }
            WriteEndItem(fs, "Inventory", "2FFC02907405D11F");
        }
        if (ScriptCommands != null) {
            WriteListHeader(fs, "ScriptCommands", "2BFC02A9A705D4CC", "None", "27C3243A52BCA865", ScriptCommands.GetHashCode(), ScriptCommands.Count);
            for (int i = 0; i < ScriptCommands.Count; i++) {
                item = new FSItem('P');
                item.Name = "ScriptCommands[" + i + "]";
                item.Value = ScriptCommands[i].ToString();
                fs.Write(item);
            }
            WriteEndItem(fs, "ScriptCommands", "2BFC02A9A705D4CC");
        }
        // Only nonzero integers and true flags are written; see the note on Load leaving absent
        // fields unchanged.
        if (Value != 0) WriteValueItem(fs, "Value", "Int", "57FC02C93E05D583", Value.ToString());
        if (Bonus != 0) WriteValueItem(fs, "Bonus", "Int", "17FC02D5A805D5B6", Bonus.ToString());
        if (Percent != 0) WriteValueItem(fs, "Percent", "Int", "27FC02DAB905D5E9", Percent.ToString());
        if (DangerLevel != 0) WriteValueItem(fs, "DangerLevel", "Int", "4FFC02DE6305D61C", DangerLevel.ToString());
        if (Flag) WriteValueItem(fs, "Flag", "Bool", "0FFC02E38505D64F", Flag.ToString());
        if (BlockActionFlag) WriteValueItem(fs, "BlockActionFlag", "Bool", "4FFC02E88C05D6AE", BlockActionFlag.ToString());
        // Closes this object; the FieldID must be objID so a parent's SkipField can find the end
        // of the nested block.
        WriteEndItem(fs, objName, objID);
    }

    /// <summary>
    /// A 'P' item with a static ID and no hash; FindLoadedObject tries the static ID first, so this
    /// resolves only if the ID is registered in ClassCreator.StaticObjects when loading.
    /// </summary>
    private static void WriteStaticRef(FileStringSaver fs, string name, string classID, string fieldID, long staticID) {
        FSItem item = new FSItem('P');
        item.Name = name;
        item.ClassID = classID;
        item.FieldType = "Class";
        item.FieldID = fieldID;
        item.StaticID = staticID.ToString();
        fs.Write(item);
    }

    /// <summary>
    /// The hash is written as an unsigned decimal string, so a negative hash code such as -1
    /// appears as 4294967295; FindLoadedObject parses it back with uint.TryParse.
    /// </summary>
    private static void WriteHashRef(FileStringSaver fs, string name, string classID, string fieldID, int hashCode) {
        FSItem item = new FSItem('P');
        item.Name = name;
        item.Hash = ((uint)hashCode).ToString();
        item.ClassID = classID;
        item.FieldType = "Class";
        item.FieldID = fieldID;
        fs.Write(item);
    }

    /// <summary>
    /// Writes the list's opening item followed by a separate Count item. CalcMaxSize counts these
    /// as two items, and Load expects the Count item immediately after the header.
    /// </summary>
    private static void WriteListHeader(FileStringSaver fs, string name, string fieldID, string fieldType, string classID, int hashCode, int count) {
        FSItem item = new FSItem('O');
        item.Name = name;
        item.FieldID = fieldID;
        item.ListType = "List";
        item.FieldType = fieldType;
        item.ClassID = classID;
        item.Hash = ((uint)hashCode).ToString();
        fs.Write(item);
        item = new FSItem('P');
        item.Name = "Count";
        item.FieldType = "Int";
        item.Value = count.ToString();
        fs.Write(item);
    }

    /// <summary>
    /// Used only for scalars; the value string is parsed back with AsInt or AsBool on load.
    /// </summary>
    private static void WriteValueItem(FileStringSaver fs, string name, string fieldType, string fieldID, string value) {
        FSItem item = new FSItem('P');
        item.Name = name;
        item.FieldType = fieldType;
        item.FieldID = fieldID;
        item.Value = value;
        fs.Write(item);
    }

    /// <summary>
    /// An 'E' item both ends a Load loop and serves as the target SkipField searches for by
    /// FieldID.
    /// </summary>
    private static void WriteEndItem(FileStringSaver fs, string name, string fieldID) {
        FSItem item = new FSItem('E');
        item.Name = name;
        item.FieldID = fieldID;
        fs.Write(item);
    }

    /// <summary>
    /// A missing file is ignored and the struct keeps its current values.
    /// </summary>
    public void Load(string fileName, ProgressCalc prg = null) {
        if (File.Exists(fileName)) {
            byte[] data = File.ReadAllBytes(fileName);
            using (FileStringLoader loader = new FileStringLoader(data, prg)) {
                Load(loader);
            }
        }
    }

    public void LoadStr(string fileName, ProgressCalc prg = null) {
        if (File.Exists(fileName)) {
            using (FileStringLoader loader = new FileStringLoader(fileName, prg)) {
                Load(loader);
            }
        }
    }

    /// <summary>
    /// Clears every field to null, zero or false first, because a struct constructor must assign
    /// all fields before calling an instance method. Fields absent from the stream therefore stay
    /// at those defaults.
    /// </summary>
    public stScriptData(FileStringLoader sr) {
        this = default(stScriptData);
        Load(sr);
    }

    /// <summary>
    /// Reads items until the closing 'E' item or the end of input and dispatches on FieldID. Single
    /// references require FieldType "Class" and the expected ClassID. Lists also require ListType
    /// "List". Scalars require a matching FieldType. When a check fails, SkipField consumes items
    /// up to the field's own end item. Items with an unrecognised FieldID are ignored.
    /// </summary>
    public void Load(FileStringLoader sr) {
        while (!sr.EndFile) {
            FSItem item = sr.Read();
            if (item.Mode == 'E') return;
            object found;
            uint hash;
            switch (item.FieldID) {
            case "07FC01FF0005C0F0":
                if (item.FieldType == "Class" && item.ClassID == "5B031EB0CA8C6532") {
                    clAbility value = null;
                    // A reference that resolves through a static ID or an already-loaded hash is
                    // reused. Otherwise only an 'O' item, which opens a nested block, is loaded as
                    // a new object; an unresolved 'P' item leaves the field null.
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clAbility)found;
                    else if (item.Mode != 'P') {
                        value = new clAbility();
                        // The new object is registered under its hash before its body is loaded,
                        // so references back to it from inside its own body resolve to this
                        // instance.
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    Ability = value;
                } else SkipField(sr, item, "07FC01FF0005C0F0");
                break;
            case "1BFC02064D05C25F":
                if (item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69") {
                    clAbilityItem value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clAbilityItem)found;
                    else if (item.Mode != 'P') {
                        value = new clAbilityItem();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    AbilityItem = value;
                } else SkipField(sr, item, "1BFC02064D05C25F");
                break;
            case "3FFC02168C05C3CC":
                if (item.FieldType == "Class" && item.ClassID == "63888B7DE80609E9") {
                    clAbilityMod value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clAbilityMod)found;
                    else if (item.Mode != 'P') {
                        value = new clAbilityMod();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    AbilityMod = value;
                } else SkipField(sr, item, "3FFC02168C05C3CC");
                break;
            case "2BFC02249605C539":
                if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2D8241F64EB42F67") {
                    // The item after the list header is the Count item; a count that fails to
                    // parse becomes 0 and yields an empty list. A negative count makes the array
                    // allocation throw.
                    item = sr.Read();
                    int count;
                    int.TryParse(item.Value, out count);
                    // The list is pre-filled with count nulls so elements can be stored by index,
                    // and slots not reached stay null.
                    History = new List<BaseObject>(new BaseObject[count]);
                    for (int i = 0; i < count; i++) {
                        item = sr.Read();
                        // Stops early if the list's end item arrives before count elements, which
                        // happens when fewer elements were written than the Count item claims.
                        if (item.Mode == 'E' && item.FieldID == "2BFC02249605C539") break;
                        BaseObject element = null;
                        if (FindLoadedObject(sr, item, out found, out hash)) element = (BaseObject)found;
                        else if (item.Mode != 'P') {
                            element = new BaseObject();
                            if (hash != 0) sr.Objects[hash] = element;
                            element.Load(sr);
                        }
                        History[i] = element;
                    }
                }
                // Consumes the rest of the list up to its end item. If the loop already stopped on
                // that end item, or the list was skipped by the check above, SkipField returns or
                // skips accordingly.
                SkipField(sr, item, "2BFC02249605C539");
                break;
            case "6BFC0233E505C6AE":
                if (item.FieldType == "Class" && item.ClassID == "38022CB4D9D41B38") {
                    clQuest value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clQuest)found;
                    else if (item.Mode != 'P') {
                        value = new clQuest();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    Quest = value;
                } else SkipField(sr, item, "6BFC0233E505C6AE");
                break;
            case "0BFC023B8105C81B":
                if (item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7") {
                    clItem value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clItem)found;
                    else if (item.Mode != 'P') {
                        value = new clItem();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    Item = value;
                } else SkipField(sr, item, "0BFC023B8105C81B");
                break;
            case "03FC02479B05C988":
                if (item.FieldType == "Class" && item.ClassID == "76022725F5247906") {
                    clCharacter value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clCharacter)found;
                    else if (item.Mode != 'P') {
                        value = new clCharacter();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    CharacterMain = value;
                } else SkipField(sr, item, "03FC02479B05C988");
                break;
            case "0FFC027D3805CDCF":
                if (item.FieldType == "Class" && item.ClassID == "2D8241F64EB42F67") {
                    BaseObject value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (BaseObject)found;
                    else if (item.Mode != 'P') {
                        value = new BaseObject();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    Caster = value;
                } else SkipField(sr, item, "0FFC027D3805CDCF");
                break;
            case "47FC025F2105CAF5":
                if (item.FieldType == "Class" && item.ClassID == "1B0304A806C0925D") {
                    clSpell value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clSpell)found;
                    else if (item.Mode != 'P') {
                        value = new clSpell();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    Spell = value;
                } else SkipField(sr, item, "47FC025F2105CAF5");
                break;
            case "7FFC0904BB082A86":
                if (item.FieldType == "Class" && item.ClassID == "2B01CA082701E106") {
                    clSpellData value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (clSpellData)found;
                    else if (item.Mode != 'P') {
                        value = new clSpellData();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    SpellData = value;
                } else SkipField(sr, item, "7FFC0904BB082A86");
                break;
            case "67FC026B3805CC62":
                if (item.FieldType == "Class" && item.ClassID == "2D8241F64EB42F67") {
                    BaseObject value = null;
                    if (FindLoadedObject(sr, item, out found, out hash)) value = (BaseObject)found;
                    else if (item.Mode != 'P') {
                        value = new BaseObject();
                        if (hash != 0) sr.Objects[hash] = value;
                        value.Load(sr);
                    }
                    Target = value;
                } else SkipField(sr, item, "67FC026B3805CC62");
                break;
            case "2FFC02907405D11F":
                if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7") {
                    item = sr.Read();
                    int count;
                    int.TryParse(item.Value, out count);
                    Inventory = new List<clItem>(new clItem[count]);
                    for (int i = 0; i < count; i++) {
                        item = sr.Read();
                        if (item.Mode == 'E' && item.FieldID == "2FFC02907405D11F") break;
                        clItem element = null;
                        if (FindLoadedObject(sr, item, out found, out hash)) element = (clItem)found;
                        else if (item.Mode != 'P') {
                            element = new clItem();
                            if (hash != 0) sr.Objects[hash] = element;
                            element.Load(sr);
                        }
                        Inventory[i] = element;
                    }
                }
                SkipField(sr, item, "2FFC02907405D11F");
                break;
            case "2BFC02A9A705D4CC":
                if (item.ListType == "List" && item.FieldType == "Enum" && item.ClassID == "27C3243A52BCA865") {
                    item = sr.Read();
                    int count;
                    int.TryParse(item.Value, out count);
                    ScriptCommands = new List<eScriptCommands>(new eScriptCommands[count]);
                    for (int i = 0; i < count; i++) {
                        item = sr.Read();
                        if (item.Mode == 'E' && item.FieldID == "2BFC02A9A705D4CC") break;
                        // StopScripts is kept only when the value is null or empty; if TryParse
                        // runs and fails, it sets command to the enum's zero value. Numeric
                        // strings are also accepted by Enum.TryParse.
                        eScriptCommands command = eScriptCommands.StopScripts;
                        if (!string.IsNullOrEmpty(item.Value)) Enum.TryParse<eScriptCommands>(item.Value, out command);
                        ScriptCommands[i] = command;
                    }
                }
                SkipField(sr, item, "2BFC02A9A705D4CC");
                break;
            case "57FC02C93E05D583":
                // AsInt and AsBool convert the item's value string; the scalar cases read no
                // further items.
                if (item.FieldType == "Int") Value = item.AsInt();
                else SkipField(sr, item, "57FC02C93E05D583");
                break;
            case "17FC02D5A805D5B6":
                if (item.FieldType == "Int") Bonus = item.AsInt();
                else SkipField(sr, item, "17FC02D5A805D5B6");
                break;
            case "27FC02DAB905D5E9":
                if (item.FieldType == "Int") Percent = item.AsInt();
                else SkipField(sr, item, "27FC02DAB905D5E9");
                break;
            case "4FFC02DE6305D61C":
                if (item.FieldType == "Int") DangerLevel = item.AsInt();
                else SkipField(sr, item, "4FFC02DE6305D61C");
                break;
            case "0FFC02E38505D64F":
                if (item.FieldType == "Bool") Flag = item.AsBool();
                else SkipField(sr, item, "0FFC02E38505D64F");
                break;
            case "4FFC02E88C05D6AE":
                if (item.FieldType == "Bool") BlockActionFlag = item.AsBool();
                else SkipField(sr, item, "4FFC02E88C05D6AE");
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// Resolves an item to an already-available object. A nonzero StaticID found in
    /// ClassCreator.StaticObjects is tried first, then a nonzero hash already present in the
    /// loader's object table. The hash out value is set from the item even when nothing is found,
    /// so the caller can register a newly created object under it. Empty, "0" or unparsable values
    /// count as absent, since TryParse leaves 0 on failure.
    /// </summary>
    private static bool FindLoadedObject(FileStringLoader sr, FSItem item, out object found, out uint hash) {
        long staticID = 0;
        hash = 0;
        found = null;
        if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
            found = ClassCreator.StaticObjects[staticID];
            return true;
        }
        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
        if (hash != 0 && sr.Exists(hash)) {
            found = sr.Objects[hash];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns at once when the given item is already this field's end item. Otherwise it reads
    /// forward until an 'E' item with the same FieldID or the end of input, discarding everything
    /// in between.
    /// </summary>
    private static void SkipField(FileStringLoader sr, FSItem item, string fieldID) {
        if (item.Mode == 'E' && item.FieldID == fieldID) return;
        do {
            item = sr.Read();
        } while ((item.Mode != 'E' || item.FieldID != fieldID) && !sr.EndFile);
    }

    /// <summary>
    /// Applies only when the text holds a non-empty "stScriptData" object. The parsed tree is freed
    /// in the finally block even if applying the changes throws.
    /// </summary>
    public void LoadMod(string data) {
        using (GStringReader reader = new GStringReader(data)) {
            if (reader.RootObject != null) {
                ReadItem root = reader.RootObject.ReadObject("stScriptData");
                try {
                    if (root != null && root.Fields != null && root.Fields.Count > 0) {
                        LoadMod(root);
                    }
                } finally {
                    reader.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Overlays changes onto the current state instead of rebuilding it, so only keys present in sr
    /// change anything. A reference with a nonzero ValueID found in ClassCreator.AllStaticObjects
    /// is rebound to that object; an unknown ID leaves the current reference as it is.
    /// </summary>
    public void LoadMod(ReadItem sr) {
        if (sr == null) return;
        long staticID = 0;
        ReadItem item = null;
        ReadItem list = null;
        if (sr.Exists("Ability")) {
            item = sr.ReadObject("Ability");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Ability = (clAbility)ClassCreator.AllStaticObjects[staticID];
                } else if (Ability != null) Ability.LoadMod(item);
            }
        }
        // Same ValueID rule as Ability.
        if (sr.Exists("AbilityItem")) {
            item = sr.ReadObject("AbilityItem");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[staticID];
                } else AbilityItem.LoadMod(sr);
            }
        }
        if (sr.Exists("AbilityMod")) {
            item = sr.ReadObject("AbilityMod");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) AbilityMod = (clAbilityMod)ClassCreator.AllStaticObjects[staticID];
                } else AbilityMod.LoadMod(sr);
            }
        }
        // Matches each child by its StaticObjectID against the Static_ObjectID of existing
        // elements and patches the first match in place. Children without a nonzero StaticObjectID
        // are ignored.
        list = sr.ReadObject("History");
        if (list != null) {
            foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
                long objectID = 0;
                if (field.Value.Exists("StaticObjectID")) objectID = field.Value.ReadInt64("StaticObjectID");
                if (objectID != 0) {
                    BaseObject target = null;
                    foreach (BaseObject element in History) {
                        if (element != null && element.Static_ObjectID == objectID) {
                            target = element;
                            break;
                        }
                    }
                    if (target != null) target.LoadMod(field.Value);
                    else if (sr.Exists("History")) {
                        // When no element matches, a new object is built from the child, appended
                        // and registered under that ID in both static registries. Any object
                        // previously registered with the same ID is replaced there.
                        target = new BaseObject();
                        target.LoadMod(field.Value);
                        History.Add(target);
                        if (field.Value.Exists("StaticObjectID")) {
                            target.BaseObject_ObjectID = field.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[target.BaseObject_ObjectID] = target;
                            ClassCreator.AllStaticObjects[target.BaseObject_ObjectID] = target;
                        }
                    }
                }
            }
        }
        if (sr.Exists("Quest")) {
            item = sr.ReadObject("Quest");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Quest = (clQuest)ClassCreator.AllStaticObjects[staticID];
                } else Quest.LoadMod(sr);
            }
        }
        if (sr.Exists("Item")) {
            item = sr.ReadObject("Item");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Item = (clItem)ClassCreator.AllStaticObjects[staticID];
                } else Item.LoadMod(sr);
            }
        }
        if (sr.Exists("CharacterMain")) {
            item = sr.ReadObject("CharacterMain");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) CharacterMain = (clCharacter)ClassCreator.AllStaticObjects[staticID];
                } else CharacterMain.LoadMod(sr);
            }
        }
        if (sr.Exists("Caster")) {
            item = sr.ReadObject("Caster");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Caster = (BaseObject)ClassCreator.AllStaticObjects[staticID];
                } else Caster.LoadMod(sr);
            }
        }
        if (sr.Exists("Spell")) {
            item = sr.ReadObject("Spell");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Spell = (clSpell)ClassCreator.AllStaticObjects[staticID];
                } else Spell.LoadMod(sr);
            }
        }
        if (sr.Exists("SpellData")) {
            item = sr.ReadObject("SpellData");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) SpellData = (clSpellData)ClassCreator.AllStaticObjects[staticID];
                } else SpellData.LoadMod(sr);
            }
        }
        if (sr.Exists("Target")) {
            item = sr.ReadObject("Target");
            if (item != null) {
                if (item.Exists("ValueID")) {
                    staticID = item.ReadInt64("ValueID");
                    if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Target = (BaseObject)ClassCreator.AllStaticObjects[staticID];
                } else Target.LoadMod(sr);
            }
        }
        // Same matching and append-and-register rules as History, applied to clItem elements.
        list = sr.ReadObject("Inventory");
        if (list != null) {
            foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
                long objectID = 0;
                if (field.Value.Exists("StaticObjectID")) objectID = field.Value.ReadInt64("StaticObjectID");
                if (objectID != 0) {
                    clItem target = null;
                    foreach (clItem element in Inventory) {
                        if (element != null && element.Static_ObjectID == objectID) {
                            target = element;
                            break;
                        }
                    }
                    if (target != null) target.LoadMod(field.Value);
                    else if (sr.Exists("Inventory")) {
                        target = new clItem();
                        target.LoadMod(field.Value);
                        Inventory.Add(target);
                        if (field.Value.Exists("StaticObjectID")) {
                            target.clItem_ObjectID = field.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[target.clItem_ObjectID] = target;
                            ClassCreator.AllStaticObjects[target.clItem_ObjectID] = target;
                        }
                    }
                }
            }
        }
        // Creates the log object by class name through ClassCreator.CreateStr. The cast to
        // ILoggable throws if a non-null result does not implement it.
        if (sr.Exists("GameLog")) {
            string className = sr.ReadString("ClassName_GameLog");
            GameLog = (ILoggable)ClassCreator.CreateStr(className, sr.ReadObject("GameLog"));
        }
        // Scalars change only when their key is present; missing keys keep current values.
        if (sr.Exists("Value")) {
            Value = sr.ReadInt32("Value");
        }
        if (sr.Exists("Bonus")) {
            Bonus = sr.ReadInt32("Bonus");
        }
        if (sr.Exists("Percent")) {
            Percent = sr.ReadInt32("Percent");
        }
        if (sr.Exists("DangerLevel")) {
            DangerLevel = sr.ReadInt32("DangerLevel");
        }
        if (sr.Exists("Flag")) {
            Flag = sr.ReadBoolean("Flag");
        }
        if (sr.Exists("BlockActionFlag")) {
            BlockActionFlag = sr.ReadBoolean("BlockActionFlag");
        }
    }

    /// <summary>
    /// Same parsing and freeing as LoadMod(string), dispatching to InitMod instead.
    /// </summary>
    public void InitMod(string data) {
        using (GStringReader reader = new GStringReader(data)) {
            if (reader.RootObject != null) {
                ReadItem root = reader.RootObject.ReadObject("stScriptData");
                try {
                    if (root != null && root.Fields != null && root.Fields.Count > 0) {
                        InitMod(root);
                    }
                } finally {
                    reader.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Narrower than LoadMod: it only rebinds single references by ValueID and forwards InitMod to
    /// existing list elements matched by StaticObjectID. It never creates elements, never patches
    /// single objects in place, and never touches GameLog or the scalars.
    /// </summary>
    public void InitMod(ReadItem sr) {
        if (sr == null) return;
        long staticID = 0;
        ReadItem item = null;
        ReadItem list = null;
        if (sr.Exists("Ability")) {
            item = sr.ReadObject("Ability");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Ability = (clAbility)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("AbilityItem")) {
            item = sr.ReadObject("AbilityItem");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("AbilityMod")) {
            item = sr.ReadObject("AbilityMod");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) AbilityMod = (clAbilityMod)ClassCreator.AllStaticObjects[staticID];
            }
        }
        list = sr.ReadObject("History");
        if (list != null) {
            foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
                long objectID = 0;
                if (field.Value.Exists("StaticObjectID")) objectID = field.Value.ReadInt64("StaticObjectID");
                if (objectID != 0) {
                    BaseObject target = null;
                    // Elements with no matching Static_ObjectID are skipped; unlike LoadMod, no
                    // new element is added.
                    foreach (BaseObject element in History) {
                        if (element != null && element.Static_ObjectID == objectID) {
                            target = element;
                            break;
                        }
                    }
                    if (target != null) target.InitMod(field.Value);
                }
            }
        }
        if (sr.Exists("Quest")) {
            item = sr.ReadObject("Quest");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Quest = (clQuest)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("Item")) {
            item = sr.ReadObject("Item");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Item = (clItem)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("CharacterMain")) {
            item = sr.ReadObject("CharacterMain");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) CharacterMain = (clCharacter)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("Caster")) {
            item = sr.ReadObject("Caster");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Caster = (BaseObject)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("Spell")) {
            item = sr.ReadObject("Spell");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Spell = (clSpell)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("SpellData")) {
            item = sr.ReadObject("SpellData");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) SpellData = (clSpellData)ClassCreator.AllStaticObjects[staticID];
            }
        }
        if (sr.Exists("Target")) {
            item = sr.ReadObject("Target");
            if (item != null && item.Exists("ValueID")) {
                staticID = item.ReadInt64("ValueID");
                if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Target = (BaseObject)ClassCreator.AllStaticObjects[staticID];
            }
        }
        list = sr.ReadObject("Inventory");
        if (list != null) {
            foreach (KeyValuePair<string, ReadItem> field in list.Fields) {
                long objectID = 0;
                if (field.Value.Exists("StaticObjectID")) objectID = field.Value.ReadInt64("StaticObjectID");
                if (objectID != 0) {
                    clItem target = null;
                    foreach (clItem element in Inventory) {
                        if (element != null && element.Static_ObjectID == objectID) {
                            target = element;
                            break;
                        }
                    }
                    if (target != null) target.InitMod(field.Value);
                }
            }
        }
    }

    /// <summary>
    /// A new writer per call means shared objects are deduplicated only within the returned string.
    /// </summary>
    public string Serialize(string tag_name) {
        if (tag_name == "") tag_name = "stScriptData";
        using (GStringWriter sw = new GStringWriter()) {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }

    /// <summary>
    /// Writes a named object whose ClassID field is the numeric constant Deserialize checks before
    /// reading. Static references become "Name.ObjectID". Others become "Name.Hash" plus a nested
    /// object under the field name the first time that hash is seen by this writer. Unlike Save,
    /// every scalar is written even at its default.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name) {
        if (tag_name == "") tag_name = "stScriptData";
        // A null writer is replaced by a local one, whose output is not returned to the caller.
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 5763483719055031840L);
        if (Ability != null) {
            if (Ability.clAbility_ObjectID != 0) sw.WriteField("Ability.ObjectID", Ability.clAbility_ObjectID);
            else {
                sw.WriteField("Ability.Hash", Ability.GetHashCode());
                if (!sw.ObjSet.Contains(Ability.GetHashCode())) {
                    Ability.Serialize(sw, "Ability");
                    sw.ObjSet.Add(Ability.GetHashCode());
                }
            }
        }
        if (AbilityItem != null) {
            if (AbilityItem.clAbilityItem_ObjectID != 0) sw.WriteField("AbilityItem.ObjectID", AbilityItem.clAbilityItem_ObjectID);
            else {
                sw.WriteField("AbilityItem.Hash", AbilityItem.GetHashCode());
                if (!sw.ObjSet.Contains(AbilityItem.GetHashCode())) {
                    AbilityItem.Serialize(sw, "AbilityItem");
                    sw.ObjSet.Add(AbilityItem.GetHashCode());
                }
            }
        }
        if (AbilityMod != null) {
            if (AbilityMod.clAbilityMod_ObjectID != 0) sw.WriteField("AbilityMod.ObjectID", AbilityMod.clAbilityMod_ObjectID);
            else {
                sw.WriteField("AbilityMod.Hash", AbilityMod.GetHashCode());
                if (!sw.ObjSet.Contains(AbilityMod.GetHashCode())) {
                    AbilityMod.Serialize(sw, "AbilityMod");
                    sw.ObjSet.Add(AbilityMod.GetHashCode());
                }
            }
        }
        // Writes a Count entry and then per-index entries; null elements are skipped entirely, and
        // the reader leaves their pre-filled slots null.
        if (History != null) {
            sw.WriteObject("History");
            sw.WriteField("Count", History.Count);
            for (int i = 0; i < History.Count; i++) {
                if (History[i] == null) continue;
                if (History[i].BaseObject_ObjectID != 0) sw.WriteField("History[" + i + "].ObjectID", History[i].BaseObject_ObjectID);
                else {
                    sw.WriteField("History[" + i + "].Hash", History[i].GetHashCode());
                    if (!sw.ObjSet.Contains(History[i].GetHashCode())) {
                        History[i].Serialize(sw, "History[" + i + "]");
                        sw.ObjSet.Add(History[i].GetHashCode());
                    }
                }
            }
            sw.WriteEndObject("History");
        }
        if (Quest != null) {
            if (Quest.clQuest_ObjectID != 0) sw.WriteField("Quest.ObjectID", Quest.clQuest_ObjectID);
            else {
                sw.WriteField("Quest.Hash", Quest.GetHashCode());
                if (!sw.ObjSet.Contains(Quest.GetHashCode())) {
                    Quest.Serialize(sw, "Quest");
                    sw.ObjSet.Add(Quest.GetHashCode());
                }
            }
        }
        if (Item != null) {
            if (Item.clItem_ObjectID != 0) sw.WriteField("Item.ObjectID", Item.clItem_ObjectID);
            else {
                sw.WriteField("Item.Hash", Item.GetHashCode());
                if (!sw.ObjSet.Contains(Item.GetHashCode())) {
                    Item.Serialize(sw, "Item");
                    sw.ObjSet.Add(Item.GetHashCode());
                }
            }
        }
        if (CharacterMain != null) {
            if (CharacterMain.clCharacter_ObjectID != 0) sw.WriteField("CharacterMain.ObjectID", CharacterMain.clCharacter_ObjectID);
            else {
                sw.WriteField("CharacterMain.Hash", CharacterMain.GetHashCode());
                if (!sw.ObjSet.Contains(CharacterMain.GetHashCode())) {
                    CharacterMain.Serialize(sw, "CharacterMain");
                    sw.ObjSet.Add(CharacterMain.GetHashCode());
                }
            }
        }
        if (Caster != null) {
            if (Caster.BaseObject_ObjectID != 0) sw.WriteField("Caster.ObjectID", Caster.BaseObject_ObjectID);
            else {
                sw.WriteField("Caster.Hash", Caster.GetHashCode());
                if (!sw.ObjSet.Contains(Caster.GetHashCode())) {
                    Caster.Serialize(sw, "Caster");
                    sw.ObjSet.Add(Caster.GetHashCode());
                }
            }
        }
        if (Spell != null) {
            if (Spell.clSpell_ObjectID != 0) sw.WriteField("Spell.ObjectID", Spell.clSpell_ObjectID);
            else {
                sw.WriteField("Spell.Hash", Spell.GetHashCode());
                if (!sw.ObjSet.Contains(Spell.GetHashCode())) {
                    Spell.Serialize(sw, "Spell");
                    sw.ObjSet.Add(Spell.GetHashCode());
                }
            }
        }
        if (SpellData != null) {
            if (SpellData.clSpellData_ObjectID != 0) sw.WriteField("SpellData.ObjectID", SpellData.clSpellData_ObjectID);
            else {
                sw.WriteField("SpellData.Hash", SpellData.GetHashCode());
                if (!sw.ObjSet.Contains(SpellData.GetHashCode())) {
                    SpellData.Serialize(sw, "SpellData");
                    sw.ObjSet.Add(SpellData.GetHashCode());
                }
            }
        }
        if (Target != null) {
            if (Target.BaseObject_ObjectID != 0) sw.WriteField("Target.ObjectID", Target.BaseObject_ObjectID);
            else {
                sw.WriteField("Target.Hash", Target.GetHashCode());
                if (!sw.ObjSet.Contains(Target.GetHashCode())) {
                    Target.Serialize(sw, "Target");
                    sw.ObjSet.Add(Target.GetHashCode());
                }
            }
        }
        if (Inventory != null) {
            sw.WriteObject("Inventory");
            sw.WriteField("Count", Inventory.Count);
            for (int i = 0; i < Inventory.Count; i++) {
                if (Inventory[i] == null) continue;
                if (Inventory[i].clItem_ObjectID != 0) sw.WriteField("Inventory[" + i + "].ObjectID", Inventory[i].clItem_ObjectID);
                else {
                    sw.WriteField("Inventory[" + i + "].Hash", Inventory[i].GetHashCode());
                    if (!sw.ObjSet.Contains(Inventory[i].GetHashCode())) {
                        Inventory[i].Serialize(sw, "Inventory[" + i + "]");
                        sw.ObjSet.Add(Inventory[i].GetHashCode());
                    }
                }
            }
            sw.WriteEndObject("Inventory");
        }
        if (ScriptCommands != null) {
            sw.WriteObject("ScriptCommands");
            sw.WriteField("Count", ScriptCommands.Count);
            for (int i = 0; i < ScriptCommands.Count; i++) {
                // Commands are stored by enum name, so the text form survives renumbering but not
                // renaming.
                sw.WriteField("ScriptCommands[" + i + "]", ScriptCommands[i].ToString());
            }
            sw.WriteEndObject("ScriptCommands");
        }
        sw.WriteField("Value", Value);
        sw.WriteField("Bonus", Bonus);
        sw.WriteField("Percent", Percent);
        sw.WriteField("DangerLevel", DangerLevel);
        sw.WriteField("Flag", Flag, false);
        sw.WriteField("BlockActionFlag", BlockActionFlag, false);
        sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns a filled struct only when the named object exists, has fields and carries the
    /// expected ClassID; otherwise it returns default, with every reference and list null. The
    /// return expression runs before the finally block, so the tree is still intact while the
    /// constructor reads it.
    /// </summary>
    public static stScriptData Deserialize(string data, string tag_name, bool isStatic = false) {
        if (tag_name == "") tag_name = "stScriptData";
        using (GStringReader reader = new GStringReader(data)) {
            if (reader.RootObject != null) {
                ReadItem root = reader.RootObject.ReadObject(tag_name);
                try {
                    if (root != null && root.Fields != null && root.Fields.Count > 0) {
                        long classID = root.ReadInt64("ClassID");
                        if (classID == 5763483719055031840L) return new stScriptData(root, false);
                    }
                } finally {
                    reader.RootObject.Free();
                }
            }
        }
        return default(stScriptData);
    }

    /// <summary>
    /// Builds the struct from a parsed tree. With a non-null sr the lists start empty rather than
    /// null, so a missing list key yields an empty list; with a null sr every list is null and
    /// every scalar is zero or false. Scalars are read unconditionally, so absent keys take
    /// whatever ReadInt32 or ReadBoolean return for them.
    /// </summary>
    public stScriptData(ReadItem sr, bool isStatic = false) {
        Ability = null;
        AbilityItem = null;
        AbilityMod = null;
        History = new List<BaseObject>();
        Quest = null;
        Item = null;
        CharacterMain = null;
        Caster = null;
        Spell = null;
        SpellData = null;
        Target = null;
        Inventory = new List<clItem>();
        GameLog = null;
        ScriptCommands = new List<eScriptCommands>();
        if (sr != null) {
            int hash = 0;
            long staticID = 0;
            ReadItem list = null;
            int count;
            string text = "";
            // An ObjectID entry takes priority. It resolves only through
            // ClassCreator.StaticObjects, and an unknown ID leaves the field null instead of
            // falling back to the hash.
            if (sr.Exists("Ability.ObjectID")) {
                staticID = sr.ReadInt64("Ability.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Ability = (clAbility)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("Ability") || sr.Exists("Ability.Hash")) {
                hash = sr.ReadInt32("Ability.Hash");
                // A hash already present in the reader's object table is reused, so two fields
                // saved as the same object come back as one instance.
                if (hash != 0 && sr.StringReader.Exists(hash)) Ability = (clAbility)sr.StringReader.Objects[hash];
                else {
                    Ability = new clAbility();
                    Ability.Deserialize(sr.ReadObject("Ability"), isStatic);
                    // The new object is registered under its hash only after its subtree has been
                    // deserialized.
                    if (hash != 0) sr.StringReader.Objects[hash] = Ability;
                }
            }
            if (sr.Exists("AbilityItem.ObjectID")) {
                staticID = sr.ReadInt64("AbilityItem.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("AbilityItem") || sr.Exists("AbilityItem.Hash")) {
                hash = sr.ReadInt32("AbilityItem.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) AbilityItem = (clAbilityItem)sr.StringReader.Objects[hash];
                else {
                    AbilityItem = new clAbilityItem();
                    AbilityItem.Deserialize(sr.ReadObject("AbilityItem"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = AbilityItem;
                }
            }
            if (sr.Exists("AbilityMod.ObjectID")) {
                staticID = sr.ReadInt64("AbilityMod.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("AbilityMod") || sr.Exists("AbilityMod.Hash")) {
                hash = sr.ReadInt32("AbilityMod.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) AbilityMod = (clAbilityMod)sr.StringReader.Objects[hash];
                else {
                    AbilityMod = new clAbilityMod();
                    AbilityMod.Deserialize(sr.ReadObject("AbilityMod"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = AbilityMod;
                }
            }
            list = sr.ReadObject("History");
            if (list != null) {
                // The list is pre-filled to Count with nulls, so indices that have no ObjectID,
                // Hash or subtree entry stay null. A negative Count makes the array allocation
                // throw.
                count = list.ReadInt32("Count");
                History = new List<BaseObject>(new BaseObject[count]);
                for (int i = 0; i < count; i++) {
                    string elementName = "History[" + i + "]";
                    if (list.Exists(elementName + ".ObjectID")) {
                        staticID = list.ReadInt64(elementName + ".ObjectID");
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) History[i] = (BaseObject)ClassCreator.StaticObjects[staticID];
                    } else if (list.Exists(elementName) || list.Exists(elementName + ".Hash")) {
                        hash = list.ReadInt32(elementName + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash)) History[i] = (BaseObject)list.StringReader.Objects[hash];
                        else {
                            History[i] = new BaseObject();
                            History[i].Deserialize(list.ReadObject(elementName), isStatic);
                            if (hash != 0) list.StringReader.Objects[hash] = History[i];
                        }
                    }
                }
            }
            if (sr.Exists("Quest.ObjectID")) {
                staticID = sr.ReadInt64("Quest.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Quest = (clQuest)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("Quest") || sr.Exists("Quest.Hash")) {
                hash = sr.ReadInt32("Quest.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) Quest = (clQuest)sr.StringReader.Objects[hash];
                else {
                    Quest = new clQuest();
                    Quest.Deserialize(sr.ReadObject("Quest"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = Quest;
                }
            }
            if (sr.Exists("Item.ObjectID")) {
                staticID = sr.ReadInt64("Item.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Item = (clItem)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("Item") || sr.Exists("Item.Hash")) {
                hash = sr.ReadInt32("Item.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) Item = (clItem)sr.StringReader.Objects[hash];
                else {
                    Item = new clItem();
                    Item.Deserialize(sr.ReadObject("Item"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = Item;
                }
            }
            if (sr.Exists("CharacterMain.ObjectID")) {
                staticID = sr.ReadInt64("CharacterMain.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) CharacterMain = (clCharacter)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("CharacterMain") || sr.Exists("CharacterMain.Hash")) {
                hash = sr.ReadInt32("CharacterMain.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) CharacterMain = (clCharacter)sr.StringReader.Objects[hash];
                else {
                    CharacterMain = new clCharacter();
                    CharacterMain.Deserialize(sr.ReadObject("CharacterMain"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = CharacterMain;
                }
            }
            if (sr.Exists("Caster.ObjectID")) {
                staticID = sr.ReadInt64("Caster.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Caster = (BaseObject)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("Caster") || sr.Exists("Caster.Hash")) {
                hash = sr.ReadInt32("Caster.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) Caster = (BaseObject)sr.StringReader.Objects[hash];
                else {
                    Caster = new BaseObject();
                    Caster.Deserialize(sr.ReadObject("Caster"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = Caster;
                }
            }
            if (sr.Exists("Spell.ObjectID")) {
                staticID = sr.ReadInt64("Spell.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Spell = (clSpell)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("Spell") || sr.Exists("Spell.Hash")) {
                hash = sr.ReadInt32("Spell.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) Spell = (clSpell)sr.StringReader.Objects[hash];
                else {
                    Spell = new clSpell();
                    Spell.Deserialize(sr.ReadObject("Spell"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = Spell;
                }
            }
            if (sr.Exists("SpellData.ObjectID")) {
                staticID = sr.ReadInt64("SpellData.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) SpellData = (clSpellData)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("SpellData") || sr.Exists("SpellData.Hash")) {
                hash = sr.ReadInt32("SpellData.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) SpellData = (clSpellData)sr.StringReader.Objects[hash];
                else {
                    SpellData = new clSpellData();
                    SpellData.Deserialize(sr.ReadObject("SpellData"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = SpellData;
                }
            }
            if (sr.Exists("Target.ObjectID")) {
                staticID = sr.ReadInt64("Target.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Target = (BaseObject)ClassCreator.StaticObjects[staticID];
            } else if (sr.Exists("Target") || sr.Exists("Target.Hash")) {
                hash = sr.ReadInt32("Target.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash)) Target = (BaseObject)sr.StringReader.Objects[hash];
                else {
                    Target = new BaseObject();
                    Target.Deserialize(sr.ReadObject("Target"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = Target;
                }
            }
            list = sr.ReadObject("Inventory");
            if (list != null) {
                count = list.ReadInt32("Count");
                Inventory = new List<clItem>(new clItem[count]);
                for (int i = 0; i < count; i++) {
                    string elementName = "Inventory[" + i + "]";
                    if (list.Exists(elementName + ".ObjectID")) {
                        staticID = list.ReadInt64(elementName + ".ObjectID");
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Inventory[i] = (clItem)ClassCreator.StaticObjects[staticID];
                    } else if (list.Exists(elementName) || list.Exists(elementName + ".Hash")) {
                        hash = list.ReadInt32(elementName + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash)) Inventory[i] = (clItem)list.StringReader.Objects[hash];
                        else {
                            Inventory[i] = new clItem();
                            Inventory[i].Deserialize(list.ReadObject(elementName), isStatic);
                            if (hash != 0) list.StringReader.Objects[hash] = Inventory[i];
                        }
                    }
                }
            }
            list = sr.ReadObject("ScriptCommands");
            if (list != null) {
                count = list.ReadInt32("Count");
                ScriptCommands = new List<eScriptCommands>(new eScriptCommands[count]);
                for (int i = 0; i < count; i++) {
                    eScriptCommands command = eScriptCommands.StopScripts;
                    text = list.ReadString("ScriptCommands[" + i + "]");
                    // StopScripts remains only for missing or empty text; a failed TryParse sets
                    // the enum's zero value.
                    if (!string.IsNullOrEmpty(text)) Enum.TryParse<eScriptCommands>(text, out command);
                    ScriptCommands[i] = command;
                }
            }
            Value = sr.ReadInt32("Value");
            Bonus = sr.ReadInt32("Bonus");
            Percent = sr.ReadInt32("Percent");
            DangerLevel = sr.ReadInt32("DangerLevel");
            Flag = sr.ReadBoolean("Flag");
            BlockActionFlag = sr.ReadBoolean("BlockActionFlag");
        } else {
            History = null;
            Inventory = null;
            ScriptCommands = null;
            Value = 0;
            Bonus = 0;
            Percent = 0;
            DangerLevel = 0;
            Flag = false;
            BlockActionFlag = false;
        }
    }

    /// <summary>
    /// Reads one reference using the encoding written by SerializeBin: -1 for null, -2 with a
    /// static ID, or a hash. An unknown hash is followed by a class name and a body, version-safe
    /// when versionSafe is set. A static ID that is not registered gives null.
    /// </summary>
    private static void ReadAbility(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.Ability = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Ability = (clAbility)ClassCreator.StaticObjects[static_id];
            else obj.Ability = null;
        } else if (br.ContainReadObject(readType)) obj.Ability = (clAbility)br.GetReadObject(readType);
        else {
            // ClassCreator.Create builds the object from the class name stored after the hash. The
            // 'as' cast yields null if the result is not a clAbility, in which case no body is
            // read.
            obj.Ability = ClassCreator.Create(br.ReadString()) as clAbility;
            if (obj.Ability != null) {
                // Registered before its body is read, so references back to this object from
                // inside the body resolve to it.
                br.AddToReadObject(readType, obj.Ability);
                if (versionSafe) obj.Ability.DeserializeBinVersionSafe(br);
                else obj.Ability.DeserializeBin(br);
            }
        }
    }

    private static void ReadAbilityItem(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.AbilityItem = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[static_id];
            else obj.AbilityItem = null;
        } else if (br.ContainReadObject(readType)) obj.AbilityItem = (clAbilityItem)br.GetReadObject(readType);
        else {
            obj.AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (obj.AbilityItem != null) {
                br.AddToReadObject(readType, obj.AbilityItem);
                if (versionSafe) obj.AbilityItem.DeserializeBinVersionSafe(br);
                else obj.AbilityItem.DeserializeBin(br);
            }
        }
    }

    private static void ReadAbilityMod(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.AbilityMod = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[static_id];
            else obj.AbilityMod = null;
        } else if (br.ContainReadObject(readType)) obj.AbilityMod = (clAbilityMod)br.GetReadObject(readType);
        else {
            obj.AbilityMod = ClassCreator.Create(br.ReadString()) as clAbilityMod;
            if (obj.AbilityMod != null) {
                br.AddToReadObject(readType, obj.AbilityMod);
                if (versionSafe) obj.AbilityMod.DeserializeBinVersionSafe(br);
                else obj.AbilityMod.DeserializeBin(br);
            }
        }
    }

    /// <summary>
    /// A count of -1 restores null; any other count reads that many elements, each encoded like a
    /// single reference. An unknown static ID or a failed create adds null, so indices line up with
    /// the written list.
    /// </summary>
    private static void ReadHistory(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        int countList = 0;
        countList = br.ReadInt32();
        if (countList == -1) obj.History = null;
        else {
            obj.History = new List<BaseObject>();
            for (int i = 0; i < countList; ++i) {
                readType = br.ReadInt32();
                if (readType == -1) obj.History.Add(null);
                else if (readType == -2) {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.History.Add((BaseObject)ClassCreator.StaticObjects[static_id]);
                    else obj.History.Add(null);
                } else if (br.ContainReadObject(readType)) obj.History.Add((BaseObject)br.GetReadObject(readType));
                else {
                    // The class name is read from the stream, so an element can be any type
                    // ClassCreator creates; the 'as' cast gives null if it is not a BaseObject.
                    BaseObject tempClass = ClassCreator.Create(br.ReadString()) as BaseObject;
                    if (tempClass != null) {
                        br.AddToReadObject(readType, tempClass);
                        if (versionSafe) tempClass.DeserializeBinVersionSafe(br);
                        else tempClass.DeserializeBin(br);
                    }
                    obj.History.Add(tempClass);
                }
            }
        }
    }

    private static void ReadQuest(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.Quest = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Quest = (clQuest)ClassCreator.StaticObjects[static_id];
            else obj.Quest = null;
        } else if (br.ContainReadObject(readType)) obj.Quest = (clQuest)br.GetReadObject(readType);
        else {
            obj.Quest = ClassCreator.Create(br.ReadString()) as clQuest;
            if (obj.Quest != null) {
                br.AddToReadObject(readType, obj.Quest);
                if (versionSafe) obj.Quest.DeserializeBinVersionSafe(br);
                else obj.Quest.DeserializeBin(br);
            }
        }
    }

    private static void ReadItemField(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.Item = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Item = (clItem)ClassCreator.StaticObjects[static_id];
            else obj.Item = null;
        } else if (br.ContainReadObject(readType)) obj.Item = (clItem)br.GetReadObject(readType);
        else {
            obj.Item = ClassCreator.Create(br.ReadString()) as clItem;
            if (obj.Item != null) {
                br.AddToReadObject(readType, obj.Item);
                if (versionSafe) obj.Item.DeserializeBinVersionSafe(br);
                else obj.Item.DeserializeBin(br);
            }
        }
    }

    private static void ReadCharacterMain(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.CharacterMain = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.CharacterMain = (clCharacter)ClassCreator.StaticObjects[static_id];
            else obj.CharacterMain = null;
        } else if (br.ContainReadObject(readType)) obj.CharacterMain = (clCharacter)br.GetReadObject(readType);
        else {
            obj.CharacterMain = ClassCreator.Create(br.ReadString()) as clCharacter;
            if (obj.CharacterMain != null) {
                br.AddToReadObject(readType, obj.CharacterMain);
                if (versionSafe) obj.CharacterMain.DeserializeBinVersionSafe(br);
                else obj.CharacterMain.DeserializeBin(br);
            }
        }
    }

    private static void ReadCaster(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.Caster = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Caster = (BaseObject)ClassCreator.StaticObjects[static_id];
            else obj.Caster = null;
        } else if (br.ContainReadObject(readType)) obj.Caster = (BaseObject)br.GetReadObject(readType);
        else {
            obj.Caster = ClassCreator.Create(br.ReadString()) as BaseObject;
            if (obj.Caster != null) {
                br.AddToReadObject(readType, obj.Caster);
                if (versionSafe) obj.Caster.DeserializeBinVersionSafe(br);
                else obj.Caster.DeserializeBin(br);
            }
        }
    }

    private static void ReadSpell(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.Spell = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Spell = (clSpell)ClassCreator.StaticObjects[static_id];
            else obj.Spell = null;
        } else if (br.ContainReadObject(readType)) obj.Spell = (clSpell)br.GetReadObject(readType);
        else {
            obj.Spell = ClassCreator.Create(br.ReadString()) as clSpell;
            if (obj.Spell != null) {
                br.AddToReadObject(readType, obj.Spell);
                if (versionSafe) obj.Spell.DeserializeBinVersionSafe(br);
                else obj.Spell.DeserializeBin(br);
            }
        }
    }

    private static void ReadSpellData(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.SpellData = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.SpellData = (clSpellData)ClassCreator.StaticObjects[static_id];
            else obj.SpellData = null;
        } else if (br.ContainReadObject(readType)) obj.SpellData = (clSpellData)br.GetReadObject(readType);
        else {
            obj.SpellData = ClassCreator.Create(br.ReadString()) as clSpellData;
            if (obj.SpellData != null) {
                br.AddToReadObject(readType, obj.SpellData);
                if (versionSafe) obj.SpellData.DeserializeBinVersionSafe(br);
                else obj.SpellData.DeserializeBin(br);
            }
        }
    }

    private static void ReadTarget(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        readType = br.ReadInt32();
        if (readType == -1) obj.Target = null;
        else if (readType == -2) {
            long static_id = br.ReadInt64();
            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Target = (BaseObject)ClassCreator.StaticObjects[static_id];
            else obj.Target = null;
        } else if (br.ContainReadObject(readType)) obj.Target = (BaseObject)br.GetReadObject(readType);
        else {
            obj.Target = ClassCreator.Create(br.ReadString()) as BaseObject;
            if (obj.Target != null) {
                br.AddToReadObject(readType, obj.Target);
                if (versionSafe) obj.Target.DeserializeBinVersionSafe(br);
                else obj.Target.DeserializeBin(br);
            }
        }
    }

    /// <summary>
    /// Same rules as ReadHistory, with clItem elements.
    /// </summary>
    private static void ReadInventory(GBufferReader br, ref stScriptData obj, bool versionSafe) {
        int readType = 0;
        int countList = 0;
        countList = br.ReadInt32();
        if (countList == -1) obj.Inventory = null;
        else {
            obj.Inventory = new List<clItem>();
            for (int i = 0; i < countList; ++i) {
                readType = br.ReadInt32();
                if (readType == -1) obj.Inventory.Add(null);
                else if (readType == -2) {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Inventory.Add((clItem)ClassCreator.StaticObjects[static_id]);
                    else obj.Inventory.Add(null);
                } else if (br.ContainReadObject(readType)) obj.Inventory.Add((clItem)br.GetReadObject(readType));
                else {
                    clItem tempClass = ClassCreator.Create(br.ReadString()) as clItem;
                    if (tempClass != null) {
                        br.AddToReadObject(readType, tempClass);
                        if (versionSafe) tempClass.DeserializeBinVersionSafe(br);
                        else tempClass.DeserializeBin(br);
                    }
                    obj.Inventory.Add(tempClass);
                }
            }
        }
    }

    /// <summary>
    /// Each integer is cast straight to the enum; C# performs no range check, so values with no
    /// named member are kept as they are.
    /// </summary>
    private static void ReadScriptCommands(GBufferReader br, ref stScriptData obj) {
        int countList = 0;
        countList = br.ReadInt32();
        if (countList == -1) obj.ScriptCommands = null;
        else {
            obj.ScriptCommands = new List<eScriptCommands>();
            for (int i = 0; i < countList; ++i) {
                obj.ScriptCommands.Add((eScriptCommands)br.ReadInt32());
            }
        }
    }

    /// <summary>
    /// The scalar readers take exactly the bytes the writers emit, four for an int and the writer's
    /// bool width, which the version-safe path relies on when it does not seek to the end offset.
    /// </summary>
    private static void ReadValue(GBufferReader br, ref stScriptData obj) {
        obj.Value = br.ReadInt32();
    }

    private static void ReadBonus(GBufferReader br, ref stScriptData obj) {
        obj.Bonus = br.ReadInt32();
    }

    private static void ReadPercent(GBufferReader br, ref stScriptData obj) {
        obj.Percent = br.ReadInt32();
    }

    private static void ReadDangerLevel(GBufferReader br, ref stScriptData obj) {
        obj.DangerLevel = br.ReadInt32();
    }

    private static void ReadFlag(GBufferReader br, ref stScriptData obj) {
        obj.Flag = br.ReadBool();
    }

    private static void ReadBlockActionFlag(GBufferReader br, ref stScriptData obj) {
        obj.BlockActionFlag = br.ReadBool();
    }

    /// <summary>
    /// The struct is passed by ref so readers modify the caller's instance; without ref they would
    /// fill a temporary copy and lose the result.
    /// </summary>
    private delegate void DReadstScriptDataField(GBufferReader br, ref stScriptData obj);
    /// <summary>
    /// Signature of the reference and list readers; AddReadField adapts it to the two-argument form
    /// by fixing versionSafe to true.
    /// </summary>
    private delegate void DReadstScriptDataRefField(GBufferReader br, ref stScriptData obj, bool versionSafe);
}
#endregion

}
