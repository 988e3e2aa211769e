/*
 * Reads and writes a clScriptData's state in the GStringReader/GStringWriter text format. LoadMod
 * applies a parsed mod record on top of the live object. Single references are either rebound to a
 * registered object by ValueID or patched in place. List entries are matched by static ID and then
 * patched, or appended and registered. Scalars change only when their key is present. InitMod
 * walks the same keys but only rebinds ValueID references and forwards to list elements that
 * already exist. Serialize writes each reference as an ObjectID, or as a hash plus one nested
 * record per writer, and Deserialize builds a fresh instance from a tagged record whose ClassID
 * matches; ClassCreator's registries link IDs to live objects across all of these.
 */
using System;
using System.Collections.Generic;


namespace LogicEngine
{
    public partial class clScriptData : ISerializeBin
    {
        /// <summary>
        /// Parses the text and hands the root's "clScriptData" child to LoadMod(ReadItem). Nothing
        /// is applied when there is no root, when the child is absent, or when it has no fields, so
        /// an empty record leaves the object untouched. The tag name is fixed here, whereas
        /// Deserialize takes it as a parameter, so text written by Serialize under another tag is
        /// not found by this overload.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clScriptData");
                    try
                    {
                        // The field-count check means a record such as an empty "clScriptData"
                        // object is treated the same as a missing one, and LoadMod(ReadItem) is
                        // never reached for it.
                        if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The finally block frees the parsed root on both paths, whether LoadMod
                        // finished or threw. The catch only rethrows, so the caller still sees the
                        // exception after the tree is released.
                        sr.RootObject.Free();
                    }
                }
            }
        }


        /// <summary>
        /// Applies one mod record to this object, key by key in a fixed order. Every single-object
        /// key follows the same rule. A nested entry with a ValueID that is nonzero and present in
        /// ClassCreator.AllStaticObjects rebinds the field to that registered object. A ValueID of
        /// zero, or one not in the registry, leaves the field as it was. A null record returns at
        /// once, and absent keys are simply skipped, so a mod only needs to list what it changes.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int i;
            Int64 ID;
            ReadItem item, items;
            string tmpstr;

            // Example: an entry "Parent" holding ValueID 42, where 42 is a key in
            // AllStaticObjects, makes Parent that registered object; with ValueID 0 or an unknown
            // ID, Parent keeps its current value.
            if (sr.Exists("Parent"))
            {
                item = sr.ReadObject("Parent");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        // The cast is checked by the language only, so a registered object with
                        // that ID that is not a BaseObject makes this line throw
                        // InvalidCastException and stops the rest of the record from being
                        // applied.
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Parent = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        // This branch runs when the entry is present but carries no ValueID, and
                        // it passes the nested "Parent" entry to the current Parent, if there is one.
                        if (Parent != null) Parent.LoadMod(item);
                    }
                }
            }

            // Ability uses the same rebind-or-patch rule as Parent; the registered object must be
            // a clAbility, or the cast throws.
            if (sr.Exists("Ability"))
            {
                item = sr.ReadObject("Ability");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Ability = (clAbility)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Ability != null) Ability.LoadMod(item);
                    }
                }
            }

            // AbilityItem and AbilityMod below follow the same rule, each requiring the registered
            // object to be of the field's own type.
            if (sr.Exists("AbilityItem"))
            {
                item = sr.ReadObject("AbilityItem");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (AbilityItem != null) AbilityItem.LoadMod(item);
                    }
                }
            }

            if (sr.Exists("AbilityMod"))
            {
                item = sr.ReadObject("AbilityMod");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) AbilityMod = (clAbilityMod)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (AbilityMod != null) AbilityMod.LoadMod(item);
                    }
                }
            }

            // History is merged entry by entry rather than replaced: existing elements not named
            // in the record stay in the list untouched. When ReadObject gives null the whole block
            // is skipped and the list is left as it is.
            items = sr.ReadObject("History");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> item2 in items.Fields)
                {
                    Int64 objectid = 0;
                    // Entries without a StaticObjectID, or with zero, are skipped entirely, so
                    // nothing is patched or created for them; a nonzero ID is the only way an
                    // entry reaches the list.
                    if (item2.Value.Exists("StaticObjectID")) objectid = item2.Value.ReadInt64("StaticObjectID");
                    if (objectid != 0)
                    {
                        BaseObject cel = null;
                        // A linear search compares each non-null element's Static_ObjectID with
                        // the entry's ID; the first match wins, so if two elements share an ID
                        // only the earlier one receives the patch.
                        foreach (BaseObject celitem in History)
                        {
                            if (celitem != null && celitem.Static_ObjectID == objectid)
                            {
                                cel = celitem;
                                break;
                            }
                        }

                        if (cel != null)
                        {
                            // A matching element is edited in place through its own LoadMod, so
                            // its identity and position in History stay the same.
                            cel.LoadMod(item2.Value);
                        }
                        else
                        {
                            // Unmatched entries create a new BaseObject. It is filled from the
                            // entry before being appended, then its BaseObject_ObjectID is set
                            // from the entry's StaticObjectID and it is stored under that ID in
                            // both ClassCreator.StaticObjects and AllStaticObjects, replacing any
                            // object already held there. From then on, any ValueID lookup against
                            // AllStaticObjects with that ID finds this new element.
                            if (sr.Exists("History"))
                            {
                                cel = new BaseObject();
                                cel.LoadMod(item2.Value);
                                History.Add(cel);
                                if (item2.Value.Exists("StaticObjectID"))
                                {
                                    cel.BaseObject_ObjectID = item2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[cel.BaseObject_ObjectID] = cel;
                                    ClassCreator.AllStaticObjects[cel.BaseObject_ObjectID] = cel;
                                }
                            }
                        }
                    }
                }
            }

            // Quest, Item, CharacterMain, CharacterSecond, Spell and SpellData below each repeat
            // the rebind-or-patch rule with their own field type in the cast.
            if (sr.Exists("Quest"))
            {
                item = sr.ReadObject("Quest");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Quest = (clQuest)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Quest != null) Quest.LoadMod(item);
                    }
                }
            }

            if (sr.Exists("Item"))
            {
                item = sr.ReadObject("Item");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Item = (clItem)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Item != null) Item.LoadMod(item);
                    }
                }
            }

            // CharacterMain and CharacterSecond both cast to clCharacter, so the same registered
            // character may be bound to both when their ValueIDs are equal.
            if (sr.Exists("CharacterMain"))
            {
                item = sr.ReadObject("CharacterMain");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) CharacterMain = (clCharacter)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (CharacterMain != null) CharacterMain.LoadMod(item);
                    }
                }
            }

            if (sr.Exists("CharacterSecond"))
            {
                item = sr.ReadObject("CharacterSecond");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) CharacterSecond = (clCharacter)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (CharacterSecond != null) CharacterSecond.LoadMod(item);
                    }
                }
            }

            if (sr.Exists("Spell"))
            {
                item = sr.ReadObject("Spell");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Spell = (clSpell)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Spell != null) Spell.LoadMod(item);
                    }
                }
            }

            if (sr.Exists("SpellData"))
            {
                item = sr.ReadObject("SpellData");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) SpellData = (clSpellData)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (SpellData != null) SpellData.LoadMod(item);
                    }
                }
            }

            // Object, Target and Caster are typed BaseObject, so any registered object whose type
            // derives from BaseObject passes the cast here.
            if (sr.Exists("Object"))
            {
                item = sr.ReadObject("Object");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Object = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Object != null) Object.LoadMod(item);
                    }
                }
            }

            // Order matters for IDs created in this same pass: Target is read before the Targets
            // list, so a Target ValueID naming an object first created and registered by the
            // Targets entries of the same record is not yet in AllStaticObjects and leaves Target
            // unchanged.
            if (sr.Exists("Target"))
            {
                item = sr.ReadObject("Target");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Target = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Target != null) Target.LoadMod(item);
                    }
                }
            }

            // Targets is merged exactly as History: matched by StaticObjectID and patched, or
            // created, appended and registered under both ClassCreator maps.
            items = sr.ReadObject("Targets");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> item2 in items.Fields)
                {
                    Int64 objectid = 0;
                    if (item2.Value.Exists("StaticObjectID")) objectid = item2.Value.ReadInt64("StaticObjectID");
                    if (objectid != 0)
                    {
                        BaseObject cel = null;
                        foreach (BaseObject celitem in Targets)
                        {
                            if (celitem != null && celitem.Static_ObjectID == objectid)
                            {
                                cel = celitem;
                                break;
                            }
                        }

                        if (cel != null)
                        {
                            cel.LoadMod(item2.Value);
                        }
                        else
                        {
                            if (sr.Exists("Targets"))
                            {
                                cel = new BaseObject();
                                cel.LoadMod(item2.Value);
                                // The new element is appended before its ID is set, so during its
                                // own LoadMod call it is not yet in Targets or in either registry.
                                Targets.Add(cel);
                                if (item2.Value.Exists("StaticObjectID"))
                                {
                                    cel.BaseObject_ObjectID = item2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[cel.BaseObject_ObjectID] = cel;
                                    ClassCreator.AllStaticObjects[cel.BaseObject_ObjectID] = cel;
                                }
                            }
                        }
                    }
                }
            }

            // Caster is read after Targets, so, unlike Target, it can bind by ValueID to an
            // element the Targets block above has just created and registered.
            if (sr.Exists("Caster"))
            {
                item = sr.ReadObject("Caster");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Caster = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Caster != null) Caster.LoadMod(item);
                    }
                }
            }

            // Inventory follows the History scheme but with clItem elements, so a newly created
            // entry is a clItem and is registered through clItem_ObjectID rather than
            // BaseObject_ObjectID.
            items = sr.ReadObject("Inventory");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> item2 in items.Fields)
                {
                    Int64 objectid = 0;
                    if (item2.Value.Exists("StaticObjectID")) objectid = item2.Value.ReadInt64("StaticObjectID");
                    if (objectid != 0)
                    {
                        clItem cel = null;
                        // The foreach uses clItem as its loop type, so each element is treated as
                        // a clItem when its Static_ObjectID is compared.
                        foreach (clItem celitem in Inventory)
                        {
                            if (celitem != null && celitem.Static_ObjectID == objectid)
                            {
                                cel = celitem;
                                break;
                            }
                        }

                        if (cel != null)
                        {
                            cel.LoadMod(item2.Value);
                        }
                        else
                        {
                            if (sr.Exists("Inventory"))
                            {
                                cel = new clItem();
                                cel.LoadMod(item2.Value);
                                Inventory.Add(cel);
                                if (item2.Value.Exists("StaticObjectID"))
                                {
                                    cel.clItem_ObjectID = item2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[cel.clItem_ObjectID] = cel;
                                    ClassCreator.AllStaticObjects[cel.clItem_ObjectID] = cel;
                                }
                            }
                        }
                    }
                }
            }

            // Location is the last reference key; it can bind to objects registered by any of the
            // list blocks above, provided the registered object is a clLocation.
            if (sr.Exists("Location"))
            {
                item = sr.ReadObject("Location");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Location = (clLocation)ClassCreator.AllStaticObjects[ID];
                    }
                    else
                    {
                        if (Location != null) Location.LoadMod(item);
                    }
                }
            }


            // GameLog is replaced rather than patched. The class name comes from the sibling key
            // ClassName_GameLog, ClassCreator.CreateStr builds a new object from the nested
            // GameLog record, and the result is cast to ILoggable, so a created object that does
            // not implement it makes the cast throw. Presence is tested only on "GameLog", not on
            // the class-name key.
            if (sr.Exists("GameLog"))
            {
                tmpstr = sr.ReadString("ClassName_GameLog");
                GameLog = (ILoggable)ClassCreator.CreateStr(tmpstr, sr.ReadObject("GameLog"));
            }

            // Scalars follow patch semantics: each is overwritten only when its key exists. A mod
            // containing only Bonus with the value 5 sets Bonus to 5 and leaves Value, Percent,
            // DangerLevel, Flag and BlockActionFlag as they were.
            if (sr.Exists("Value"))
            {
                Value = sr.ReadInt32("Value");
            }

            if (sr.Exists("Bonus"))
            {
                Bonus = sr.ReadInt32("Bonus");
            }

            if (sr.Exists("Percent"))
            {
                Percent = sr.ReadInt32("Percent");
            }

            if (sr.Exists("DangerLevel"))
            {
                DangerLevel = sr.ReadInt32("DangerLevel");
            }

            // The two flags are read as booleans; as with the integers, a missing key keeps the
            // current value rather than resetting it to false.
            if (sr.Exists("Flag"))
            {
                Flag = sr.ReadBoolean("Flag");
            }

            if (sr.Exists("BlockActionFlag"))
            {
                BlockActionFlag = sr.ReadBoolean("BlockActionFlag");
            }
        }


        /// <summary>
        /// Same parsing, empty-record check and cleanup as LoadMod(string), but the record goes to
        /// InitMod(ReadItem). The tag is again fixed to "clScriptData".
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clScriptData");
                    try
                    {
                        if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }


        /// <summary>
        /// A reference-only pass over the same keys as LoadMod. Single entries rebind only through
        /// a nonzero registered ValueID, and entries without one are ignored rather than forwarded.
        /// List entries only reach InitMod of elements already present; nothing is created or
        /// registered. GameLog and the scalar keys are not read. An entry whose element is created
        /// by LoadMod can therefore be reached here only when InitMod runs after that LoadMod.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int i;
            Int64 ID;
            ReadItem item, items;
            string tmpstr;

            if (sr.Exists("Parent"))
            {
                item = sr.ReadObject("Parent");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        // Identical lookup to LoadMod: zero, an unknown ID, or a missing ValueID
                        // all leave Parent unchanged, and a registered object of another type
                        // throws on the cast.
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Parent = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("Ability"))
            {
                item = sr.ReadObject("Ability");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Ability = (clAbility)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("AbilityItem"))
            {
                item = sr.ReadObject("AbilityItem");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("AbilityMod"))
            {
                item = sr.ReadObject("AbilityMod");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) AbilityMod = (clAbilityMod)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            // History entries without a nonzero StaticObjectID are skipped, and the first element
            // whose Static_ObjectID matches receives the entry.
            items = sr.ReadObject("History");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> item2 in items.Fields)
                {
                    Int64 objectid = 0;
                    if (item2.Value.Exists("StaticObjectID")) objectid = item2.Value.ReadInt64("StaticObjectID");
                    if (objectid != 0)
                    {
                        BaseObject cel = null;
                        foreach (BaseObject celitem in History)
                        {
                            if (celitem != null && celitem.Static_ObjectID == objectid)
                            {
                                cel = celitem;
                                break;
                            }
                        }

                        // Unmatched entries are dropped here: there is no branch that creates a
                        // new element, so the list's length never changes in this pass.
                        if (cel != null)
                        {
                            cel.InitMod(item2.Value);
                        }
                    }
                }
            }

            // From Quest to Location the single references repeat the Parent rule, each cast to
            // its field's type.
            if (sr.Exists("Quest"))
            {
                item = sr.ReadObject("Quest");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Quest = (clQuest)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("Item"))
            {
                item = sr.ReadObject("Item");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Item = (clItem)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("CharacterMain"))
            {
                item = sr.ReadObject("CharacterMain");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) CharacterMain = (clCharacter)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("CharacterSecond"))
            {
                item = sr.ReadObject("CharacterSecond");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) CharacterSecond = (clCharacter)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("Spell"))
            {
                item = sr.ReadObject("Spell");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Spell = (clSpell)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("SpellData"))
            {
                item = sr.ReadObject("SpellData");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) SpellData = (clSpellData)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("Object"))
            {
                item = sr.ReadObject("Object");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Object = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            if (sr.Exists("Target"))
            {
                item = sr.ReadObject("Target");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Target = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            // Targets is handled as History in this pass: match by StaticObjectID and forward to
            // InitMod, with no creation.
            items = sr.ReadObject("Targets");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> item2 in items.Fields)
                {
                    Int64 objectid = 0;
                    if (item2.Value.Exists("StaticObjectID")) objectid = item2.Value.ReadInt64("StaticObjectID");
                    if (objectid != 0)
                    {
                        BaseObject cel = null;
                        foreach (BaseObject celitem in Targets)
                        {
                            if (celitem != null && celitem.Static_ObjectID == objectid)
                            {
                                cel = celitem;
                                break;
                            }
                        }

                        if (cel != null)
                        {
                            cel.InitMod(item2.Value);
                        }
                    }
                }
            }

            if (sr.Exists("Caster"))
            {
                item = sr.ReadObject("Caster");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Caster = (BaseObject)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }

            // Inventory matches clItem elements by Static_ObjectID and forwards InitMod to the
            // match only.
            items = sr.ReadObject("Inventory");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> item2 in items.Fields)
                {
                    Int64 objectid = 0;
                    if (item2.Value.Exists("StaticObjectID")) objectid = item2.Value.ReadInt64("StaticObjectID");
                    if (objectid != 0)
                    {
                        clItem cel = null;
                        foreach (clItem celitem in Inventory)
                        {
                            if (celitem != null && celitem.Static_ObjectID == objectid)
                            {
                                cel = celitem;
                                break;
                            }
                        }

                        if (cel != null)
                        {
                            cel.InitMod(item2.Value);
                        }
                    }
                }
            }

            // Location is the last key this pass reads; nothing after it is applied.
            if (sr.Exists("Location"))
            {
                item = sr.ReadObject("Location");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if ((ID != 0) && ClassCreator.AllStaticObjects.ContainsKey(ID)) Location = (clLocation)ClassCreator.AllStaticObjects[ID];
                    }
                }
            }
        }


        /// <summary>
        /// An empty tag_name becomes "clScriptData". Each call creates its own writer, so its
        /// ObjSet starts empty and every unregistered object reachable from this one is written in
        /// full at its first reference. The text is taken with ToString inside the using block,
        /// before the writer is disposed.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clScriptData";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }


        /// <summary>
        /// Writes one tagged record for this object into sw. Null references are omitted,
        /// registered references become an ObjectID field, and unregistered ones become a Hash
        /// field plus a nested record. The writer's ObjSet is shared with every nested Serialize
        /// call, so passing the same writer to several calls means an object already nested by one
        /// call is only referenced by hash in the next.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clScriptData";
            // A freshly created writer here is local to this call; its output is not returned to
            // the caller.
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            {
                // This ClassID constant is the value Deserialize compares against before filling a
                // new instance, so the two literals must stay equal.
                sw.WriteField("ClassID", 108964530546408446);
                // The branch chosen depends on the object's own ObjectID field: nonzero writes
                // just that ID under "Parent.ObjectID" and never nests the object, zero writes the
                // hash and possibly a full nested record named "Parent".
                if (Parent != null)
                {
                    if (Parent.BaseObject_ObjectID != 0)
                    {
                        sw.WriteField("Parent.ObjectID", Parent.BaseObject_ObjectID);
                    }
                    else
                    {
                        // An unregistered object is identified by GetHashCode, which is its HashID.
                        sw.WriteField("Parent.Hash", Parent.GetHashCode());
                        // The nested record is written only the first time this hash is seen by
                        // this writer; a later reference with the same hash writes only the Hash
                        // field.
                        if (!sw.ObjSet.Contains(Parent.GetHashCode()))
                        {
                            Parent.Serialize(sw, "Parent");
                            sw.ObjSet.Add(Parent.GetHashCode());
                        }
                    }
                }
                if (Ability != null)
                {
                    if (Ability.clAbility_ObjectID != 0)
                    {
                        sw.WriteField("Ability.ObjectID", Ability.clAbility_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Ability.Hash", Ability.GetHashCode());
                        if (!sw.ObjSet.Contains(Ability.GetHashCode()))
                        {
                            Ability.Serialize(sw, "Ability");
                            sw.ObjSet.Add(Ability.GetHashCode());
                        }
                    }
                }
                if (AbilityItem != null)
                {
                    if (AbilityItem.clAbilityItem_ObjectID != 0)
                    {
                        sw.WriteField("AbilityItem.ObjectID", AbilityItem.clAbilityItem_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("AbilityItem.Hash", AbilityItem.GetHashCode());
                        if (!sw.ObjSet.Contains(AbilityItem.GetHashCode()))
                        {
                            AbilityItem.Serialize(sw, "AbilityItem");
                            sw.ObjSet.Add(AbilityItem.GetHashCode());
                        }
                    }
                }
                if (AbilityMod != null)
                {
                    if (AbilityMod.clAbilityMod_ObjectID != 0)
                    {
                        sw.WriteField("AbilityMod.ObjectID", AbilityMod.clAbilityMod_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("AbilityMod.Hash", AbilityMod.GetHashCode());
                        if (!sw.ObjSet.Contains(AbilityMod.GetHashCode()))
                        {
                            AbilityMod.Serialize(sw, "AbilityMod");
                            sw.ObjSet.Add(AbilityMod.GetHashCode());
                        }
                    }
                }
                // Lists are written as a nested object holding Count and one field per non-null
                // index. Example: a History of three with index 1 null writes Count 3 and then
                // only History[0] and History[2] fields; the null slot leaves a gap but still
                // counts.
                if (History != null)
                {
                    sw.WriteObject("History");
                    sw.WriteField("Count", History.Count);
                    for (int i = 0; i < History.Count; i++)
                    {
                        if (History[i] != null)
                        {
                            if (History[i].BaseObject_ObjectID != 0)
                            {
                                // The index is part of the field name, so entries are identified
                                // by position, such as History[0].ObjectID, rather than by their
                                // own ID.
                                sw.WriteField("History[" + i + "].ObjectID", (History[i]).BaseObject_ObjectID);
                            }
                            else
                            {
                                sw.WriteField("History[" + i + "].Hash", History[i].GetHashCode());
                                if (!sw.ObjSet.Contains(History[i].GetHashCode()))
                                {
                                    History[i].Serialize(sw, "History[" + i + "]");
                                    sw.ObjSet.Add(History[i].GetHashCode());
                                }
                            }
                        }
                    }
                    sw.WriteEndObject("History");
                }
                if (Quest != null)
                {
                    if (Quest.clQuest_ObjectID != 0)
                    {
                        sw.WriteField("Quest.ObjectID", Quest.clQuest_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Quest.Hash", Quest.GetHashCode());
                        if (!sw.ObjSet.Contains(Quest.GetHashCode()))
                        {
                            Quest.Serialize(sw, "Quest");
                            sw.ObjSet.Add(Quest.GetHashCode());
                        }
                    }
                }
                // Item and the references after it repeat the same ObjectID-or-hash choice, each
                // reading the ObjectID field of its own type, such as clItem_ObjectID here.
                if (Item != null)
                {
                    if (Item.clItem_ObjectID != 0)
                    {
                        sw.WriteField("Item.ObjectID", Item.clItem_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Item.Hash", Item.GetHashCode());
                        if (!sw.ObjSet.Contains(Item.GetHashCode()))
                        {
                            Item.Serialize(sw, "Item");
                            sw.ObjSet.Add(Item.GetHashCode());
                        }
                    }
                }
                if (CharacterMain != null)
                {
                    if (CharacterMain.clCharacter_ObjectID != 0)
                    {
                        sw.WriteField("CharacterMain.ObjectID", CharacterMain.clCharacter_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("CharacterMain.Hash", CharacterMain.GetHashCode());
                        if (!sw.ObjSet.Contains(CharacterMain.GetHashCode()))
                        {
                            CharacterMain.Serialize(sw, "CharacterMain");
                            sw.ObjSet.Add(CharacterMain.GetHashCode());
                        }
                    }
                }
                if (CharacterSecond != null)
                {
                    if (CharacterSecond.clCharacter_ObjectID != 0)
                    {
                        sw.WriteField("CharacterSecond.ObjectID", CharacterSecond.clCharacter_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("CharacterSecond.Hash", CharacterSecond.GetHashCode());
                        if (!sw.ObjSet.Contains(CharacterSecond.GetHashCode()))
                        {
                            CharacterSecond.Serialize(sw, "CharacterSecond");
                            sw.ObjSet.Add(CharacterSecond.GetHashCode());
                        }
                    }
                }
                if (Spell != null)
                {
                    if (Spell.clSpell_ObjectID != 0)
                    {
                        sw.WriteField("Spell.ObjectID", Spell.clSpell_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Spell.Hash", Spell.GetHashCode());
                        if (!sw.ObjSet.Contains(Spell.GetHashCode()))
                        {
                            Spell.Serialize(sw, "Spell");
                            sw.ObjSet.Add(Spell.GetHashCode());
                        }
                    }
                }
                if (SpellData != null)
                {
                    if (SpellData.clSpellData_ObjectID != 0)
                    {
                        sw.WriteField("SpellData.ObjectID", SpellData.clSpellData_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("SpellData.Hash", SpellData.GetHashCode());
                        if (!sw.ObjSet.Contains(SpellData.GetHashCode()))
                        {
                            SpellData.Serialize(sw, "SpellData");
                            sw.ObjSet.Add(SpellData.GetHashCode());
                        }
                    }
                }
                if (Object != null)
                {
                    if (Object.BaseObject_ObjectID != 0)
                    {
                        sw.WriteField("Object.ObjectID", Object.BaseObject_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Object.Hash", Object.GetHashCode());
                        if (!sw.ObjSet.Contains(Object.GetHashCode()))
                        {
                            Object.Serialize(sw, "Object");
                            sw.ObjSet.Add(Object.GetHashCode());
                        }
                    }
                }
                if (Target != null)
                {
                    if (Target.BaseObject_ObjectID != 0)
                    {
                        sw.WriteField("Target.ObjectID", Target.BaseObject_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Target.Hash", Target.GetHashCode());
                        if (!sw.ObjSet.Contains(Target.GetHashCode()))
                        {
                            Target.Serialize(sw, "Target");
                            sw.ObjSet.Add(Target.GetHashCode());
                        }
                    }
                }
                // Targets is written with the same Count and indexed-field layout as History,
                // using BaseObject_ObjectID to decide between ID and hash.
                if (Targets != null)
                {
                    sw.WriteObject("Targets");
                    sw.WriteField("Count", Targets.Count);
                    for (int i = 0; i < Targets.Count; i++)
                    {
                        if (Targets[i] != null)
                        {
                            if (Targets[i].BaseObject_ObjectID != 0)
                            {
                                sw.WriteField("Targets[" + i + "].ObjectID", (Targets[i]).BaseObject_ObjectID);
                            }
                            else
                            {
                                sw.WriteField("Targets[" + i + "].Hash", Targets[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Targets[i].GetHashCode()))
                                {
                                    Targets[i].Serialize(sw, "Targets[" + i + "]");
                                    sw.ObjSet.Add(Targets[i].GetHashCode());
                                }
                            }
                        }
                    }
                    sw.WriteEndObject("Targets");
                }
                if (Caster != null)
                {
                    if (Caster.BaseObject_ObjectID != 0)
                    {
                        sw.WriteField("Caster.ObjectID", Caster.BaseObject_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Caster.Hash", Caster.GetHashCode());
                        // Because ObjSet is shared, an unregistered object held by both Target and
                        // Caster is nested in full under Target, and Caster then writes only
                        // Caster.Hash for it.
                        if (!sw.ObjSet.Contains(Caster.GetHashCode()))
                        {
                            Caster.Serialize(sw, "Caster");
                            sw.ObjSet.Add(Caster.GetHashCode());
                        }
                    }
                }
                // Inventory uses the same layout, deciding by clItem_ObjectID.
                if (Inventory != null)
                {
                    sw.WriteObject("Inventory");
                    sw.WriteField("Count", Inventory.Count);
                    for (int i = 0; i < Inventory.Count; i++)
                    {
                        if (Inventory[i] != null)
                        {
                            if (Inventory[i].clItem_ObjectID != 0)
                            {
                                sw.WriteField("Inventory[" + i + "].ObjectID", (Inventory[i]).clItem_ObjectID);
                            }
                            else
                            {
                                sw.WriteField("Inventory[" + i + "].Hash", Inventory[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Inventory[i].GetHashCode()))
                                {
                                    Inventory[i].Serialize(sw, "Inventory[" + i + "]");
                                    sw.ObjSet.Add(Inventory[i].GetHashCode());
                                }
                            }
                        }
                    }
                    sw.WriteEndObject("Inventory");
                }
                if (Location != null)
                {
                    if (Location.clLocation_ObjectID != 0)
                    {
                        sw.WriteField("Location.ObjectID", Location.clLocation_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Location.Hash", Location.GetHashCode());
                        if (!sw.ObjSet.Contains(Location.GetHashCode()))
                        {
                            Location.Serialize(sw, "Location");
                            sw.ObjSet.Add(Location.GetHashCode());
                        }
                    }
                }
                // Script commands are written as text through each element's ToString, one field
                // per index under a ScriptCommands object with its Count; they are plain strings,
                // not nested records.
                if (ScriptCommands != null)
                {
                    sw.WriteObject("ScriptCommands");
                    sw.WriteField("Count", ScriptCommands.Count);
                    for (int i = 0; i < ScriptCommands.Count; i++)
                    {
                        sw.WriteField(
                            "ScriptCommands[" + i + "]",
                            ScriptCommands[i].ToString());
                    }
                    sw.WriteEndObject("ScriptCommands");
                }
                // Scalars are written unconditionally, unlike references, which are left out when
                // null, so a serialized record always carries all six of these keys.
                sw.WriteField("Value", Value);
                sw.WriteField("Bonus", Bonus);
                sw.WriteField("Percent", Percent);
                sw.WriteField("DangerLevel", DangerLevel);
                sw.WriteField("Flag", Flag, false);
                sw.WriteField("BlockActionFlag", BlockActionFlag, false);
            }
            sw.WriteEndObject(tag_name);
        }


        /// <summary>
        /// Builds a new instance from the record under tag_name, where an empty tag means
        /// "clScriptData". It returns null when the text has no root or the tagged record is
        /// missing or has no fields. The parsed root is freed in the finally block on every path,
        /// including when the instance Deserialize throws.
        /// </summary>
        public static clScriptData Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clScriptData";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                        {
                            clScriptData res = new clScriptData();
                            // ClassID is read before any other field and decides whether the
                            // record is applied at all.
                            Int64 classid = ri.ReadInt64("ClassID");
                            // A mismatched ClassID still returns an instance, one holding only
                            // constructor defaults. Example: a record carrying ClassID 0 yields a
                            // blank clScriptData, not null, so callers cannot use null to detect a
                            // wrong class.
                            if (classid == 108964530546408446) res.Deserialize(ri, isStatic);
                            return res;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }

                // Reached only when there was no root, or when the tagged record was absent or
                // empty; the finally block above has already freed the root when the record lookup
                // ran.
                return null;
            }
        }
    }
}
