/*
 * Applies mod data to a character: a text payload is parsed into a tree of ReadItem nodes, the
 * clCharacter node is picked out, and the ReadItem overload of LoadMod walks that node key by key,
 * changing only what the mod names. Plain values are overwritten. Single references are either
 * swapped for an object looked up by id in ClassCreator.AllStaticObjects or modded in place. Owned
 * lists are merged by StaticObjectID, and unmatched entries are created, appended and registered
 * in ClassCreator.StaticObjects and AllStaticObjects. Keys run in a fixed order and lookups read
 * the shared registries as they stand at that moment, so an earlier key cannot see an object
 * registered by a later list. InitMod uses the same text path but hands the node to the InitMod
 * overload.
 */
using System;

namespace LogicEngine
{
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Entry point for a textual mod. The payload is applied only when the parsed root holds a
        /// clCharacter node with at least one field. A missing root, a missing node or an empty
        /// node makes the call do nothing.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader stream = new GStringReader(data))
            {
                if (stream.RootObject != null)
                {
                    // The node is found by the class name, so a payload whose root holds other
                    // keys but no clCharacter entry leaves the object unchanged.
                    ReadItem sr = stream.RootObject.ReadObject("clCharacter");
                    try
                    {
                        // The Fields count check stops an empty clCharacter node from reaching the
                        // field-by-field merge, even though that merge would also find no keys in
                        // it.
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                    }
                    catch (Exception Ex)
                    {
                        throw Ex;
                    }
                    finally
                    {
                        // Runs whether LoadMod returns normally or throws, so the root is freed on
                        // both paths. It runs before the using block disposes the reader.
                        stream.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Merges one clCharacter node into this object. Each key is optional and is tested before
        /// it is read. A node holding only HP and Name sets those two members and leaves every
        /// other member as it was. Nothing in this method removes list elements or clears
        /// references. Keys are handled in a fixed order, and that order decides what the registry
        /// lookups can see.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // A null node is ignored, so a caller can pass the result of ReadObject straight in
            // without checking it.
            if (sr == null) return;

			// Scratch variables shared by the blocks below. Each block assigns them before it
			// reads them, so no value carries over from one key to the next.
			long refvalue;
			ReadItem refitem;
			ReadItem reflist;
			string tag;
            
            // ID
            if (sr.Exists("ID"))
            {
                // The character's own ID is overwritten only when the mod names it. It is read as
                // a 64-bit integer.
                ID = sr.ReadInt64("ID");
            }
            
            // AbItems
            reflist = sr.ReadObject("AbItems");
            // List merge, used in the same form for every collection below. Each child of the list
            // node is matched to an existing element by StaticObjectID. Example: the existing
            // AbItems have ids 5 and 7, and the mod has entries 7 and 9. Element 7 is modded in
            // place, a new item is built from entry 9, appended and registered, and element 5
            // stays as it is.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    // 0 serves as the no-id marker, so an explicit StaticObjectID of 0 is treated
                    // like a missing one. Such an entry is skipped entirely and is neither modded
                    // nor created.
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clAbilityItem reffile1 = null;
                        // Linear search over the current list, stepping over null slots. New
                        // elements are appended to this same list, so a second mod entry with an
                        // id created earlier in this loop finds that new element and mods it again
                        // instead of adding a duplicate.
                        foreach (clAbilityItem reffile2 in AbItems)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            // An existing element is modded with just its own entry node. Its
                            // identity and position in the list are kept, so other objects that
                            // hold a reference to it see the change.
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                // The new element is filled from the mod entry before it is added
                                // to the list or registered. During its own LoadMod it can
                                // therefore not be found in AbItems or in either registry.
                                reffile1 = new clAbilityItem();
                                reffile1.LoadMod(refitem3.Value);
                                AbItems.Add(reffile1);
                                // refid1 is nonzero only when this key exists, so this branch runs
                                // for every element created here. The id is read from the entry a
                                // second time.
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    // The new element's type-specific id is set to the mod's
                                    // StaticObjectID, and the element is stored under that id in
                                    // both registries. The indexer replaces any object already
                                    // registered under the same id, so the object loaded last for
                                    // an id is the one later ValueID lookups return.
                                    reffile1.clAbilityItem_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clAbilityItem_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clAbilityItem_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Activity
            if (sr.Exists("Activity"))
            {
                // Single-reference handling, used in the same form for each reference key below.
                // With a ValueID, the field is pointed at the object registered under that id.
                // Example: if ValueID 42 is registered as a clTaskType, Activity becomes that
                // object. If 42 is unregistered, or the id is 0, Activity keeps its old value
                // rather than being cleared.
                refitem = sr.ReadObject("Activity");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        // The hard cast means that an object of another type registered under this
                        // id raises InvalidCastException instead of being skipped.
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) Activity = (clTaskType)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        // With no ValueID the existing Activity object is modded in place, so the
                        // reference itself is kept. It is handed the Activity sub-object.
                        Activity.LoadMod(refitem);
                    }
                }
            }
            
            // ChatInterval
            if (sr.Exists("ChatInterval"))
            {
                // Plain value keys overwrite the member only when present. A missing key never
                // resets the member to a default.
                ChatInterval = sr.ReadInt32("ChatInterval");
            }
            
            // Comments
            reflist = sr.ReadObject("Comments");
            // Comments entries are merged by StaticObjectID in the same way as AbItems. An entry
            // with no match becomes a new clFlavourText, which is appended and registered under
            // that id.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clFlavourText reffile1 = null;
                        // Matching looks only inside Comments. An id that belongs to an element of
                        // another list does not count as a match here, and a new element is
                        // created.
                        foreach (clFlavourText reffile2 in Comments)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Comments"))
                            {
                                reffile1 = new clFlavourText();
                                reffile1.LoadMod(refitem3.Value);
                                Comments.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clFlavourText_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clFlavourText_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clFlavourText_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Conditions
            reflist = sr.ReadObject("Conditions");
            // Conditions merge the same way. A new clCondition is registered in both registries as
            // soon as it is created, so ValueID lookups that run after this point can resolve it,
            // such as ConditionSystem at the end of the method.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clCondition reffile1 = null;
                        foreach (clCondition reffile2 in Conditions)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Conditions"))
                            {
                                reffile1 = new clCondition();
                                reffile1.LoadMod(refitem3.Value);
                                Conditions.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clCondition_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clCondition_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clCondition_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Dress
            if (sr.Exists("Dress"))
            {
                // Dress is resolved before the Items list below is merged. A ValueID naming an
                // item that this same mod only adds under Items is not registered yet at this
                // point and leaves Dress unchanged, unless that id was registered before the call.
                refitem = sr.ReadObject("Dress");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        // A Dress ValueID has to name an object registered as a clItem. Any other
                        // registered type makes the cast throw.
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) Dress = (clItem)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        // The in-place branch needs Dress to be non-null. If it is null, calling
                        // LoadMod on it throws NullReferenceException. The same holds for every
                        // reference modded in place below.
                        Dress.LoadMod(refitem);
                    }
                }
            }
            
            // Energy
            if (sr.Exists("Energy"))
            {
                // Energy is stored as read, without being checked against MaxEnergy. MaxEnergy is
                // read later in this method, so the two values are independent here.
                Energy = sr.ReadInt32("Energy");
            }
            
            // Face
            if (sr.Exists("Face"))
            {
                refitem = sr.ReadObject("Face");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        // Face follows the same rules: a nonzero, registered ValueID swaps the
                        // reference, and a node without ValueID mods the current face.
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) Face = (clFace)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        Face.LoadMod(refitem);
                    }
                }
            }
            
            // Gender
            if (sr.Exists("Gender"))
            {
                refitem = sr.ReadObject("Gender");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        // A Gender ValueID must resolve to a clGender, and an unknown id keeps the
                        // current gender.
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) Gender = (clGender)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        Gender.LoadMod(refitem);
                    }
                }
            }
            
            // HasRoom
            if (sr.Exists("HasRoom"))
            {
                // HasRoom is overwritten only when the key is present, so a mod that leaves it out
                // cannot turn it off.
                HasRoom = sr.ReadBoolean("HasRoom");
            }
            
            // HealingStatus: ENUM
			
            if (sr.Exists("HealingStatus"))
            {
                // Starting value for the parse. An empty or missing tag string leaves the result
                // at None.
                eHealingStatus refitem3 = eHealingStatus.None;
                tag = sr.ReadString("HealingStatus");
                // The return value of Enum.TryParse is ignored. This overload matches names
                // case-sensitively and also accepts numeric text. When parsing fails, the out
                // value becomes the enum's default, zero value.
                if (!string.IsNullOrEmpty(tag)) Enum.TryParse(tag, out refitem3);
                // The assignment happens whenever the key exists, so a present key always replaces
                // the old status, even when its text is empty or cannot be parsed.
                HealingStatus = refitem3;
            }
            
            // HealthHistory
            reflist = sr.ReadObject("HealthHistory");
            // HealthHistory and History are merged separately, and a match in one list never
            // reaches into the other. Both lists write into the same two shared registries, so
            // equal ids across lists overwrite each other's registry slot.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clHealthItem reffile1 = null;
                        // Only elements already in HealthHistory, or ones appended earlier in this
                        // loop, can be matched.
                        foreach (clHealthItem reffile2 in HealthHistory)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("HealthHistory"))
                            {
                                reffile1 = new clHealthItem();
                                reffile1.LoadMod(refitem3.Value);
                                HealthHistory.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clHealthItem_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clHealthItem_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clHealthItem_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // History
            reflist = sr.ReadObject("History");
            // History entries become clCharacterHistory objects when unmatched. As in the other
            // lists, an existing entry keeps its place and is updated in place.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clCharacterHistory reffile1 = null;
                        foreach (clCharacterHistory reffile2 in History)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("History"))
                            {
                                reffile1 = new clCharacterHistory();
                                reffile1.LoadMod(refitem3.Value);
                                History.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clCharacterHistory_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clCharacterHistory_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clCharacterHistory_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // HomeLocation
            if (sr.Exists("HomeLocation"))
            {
                // HomeLocation and TravelLocation both resolve to clLocation. A mod may point both
                // at the same registered location, after which an in-place mod of one also changes
                // what the other refers to.
                refitem = sr.ReadObject("HomeLocation");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) HomeLocation = (clLocation)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        // The in-place branch passes the HomeLocation sub-object to the
                        // location's LoadMod.
                        HomeLocation.LoadMod(refitem);
                    }
                }
            }
            
            // HP
            if (sr.Exists("HP"))
            {
                // HP is written as read, with no check against any maximum in this method.
                HP = sr.ReadInt32("HP");
            }
            
            // Hunger
            if (sr.Exists("Hunger"))
            {
                // Hunger, like the other integer members, is read with ReadInt32.
                Hunger = sr.ReadInt32("Hunger");
            }
            
            // ItemEffects
            reflist = sr.ReadObject("ItemEffects");
            // ItemEffects entries become clItemEffect objects when unmatched. These are registered
            // under their own ids, separate from the Items list.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clItemEffect reffile1 = null;
                        foreach (clItemEffect reffile2 in ItemEffects)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("ItemEffects"))
                            {
                                reffile1 = new clItemEffect();
                                reffile1.LoadMod(refitem3.Value);
                                ItemEffects.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clItemEffect_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clItemEffect_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clItemEffect_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Items
            reflist = sr.ReadObject("Items");
            // Items are merged after Dress was resolved, so the order affects what a Dress ValueID
            // can see (see the Dress block). Item entries created here become visible to every
            // reference key resolved after this point.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clItem reffile1 = null;
                        // An existing item is matched by id only, so a mod entry cannot move an
                        // item to a different position in the list.
                        foreach (clItem reffile2 in Items)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Items"))
                            {
                                reffile1 = new clItem();
                                reffile1.LoadMod(refitem3.Value);
                                Items.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clItem_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clItem_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clItem_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // KnownSpells
            reflist = sr.ReadObject("KnownSpells");
            // KnownSpells holds clSpell elements, while Spells further down holds clSpellData. The
            // two lists are merged independently even when their ids look related.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clSpell reffile1 = null;
                        foreach (clSpell reffile2 in KnownSpells)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("KnownSpells"))
                            {
                                reffile1 = new clSpell();
                                reffile1.LoadMod(refitem3.Value);
                                KnownSpells.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clSpell_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clSpell_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clSpell_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // MaxEnergy
            if (sr.Exists("MaxEnergy"))
            {
                // MaxEnergy is written after Energy, and neither value is adjusted to fit the
                // other.
                MaxEnergy = sr.ReadInt32("MaxEnergy");
            }
            
            // Name: STRING
            
            if (sr.Exists("Name"))
            {
                // Name and NickName take ReadString's result as it is, without the empty-string
                // check used for HealingStatus.
                Name = sr.ReadString("Name");
            }
            
            // NickName: STRING
            
            if (sr.Exists("NickName"))
            {
                NickName = sr.ReadString("NickName");
            }
            
            // Origin
            reflist = sr.ReadObject("Origin");
            // Origin is a list and is merged by StaticObjectID like the other collections.
            // Unmatched entries become clOrigin objects.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clOrigin reffile1 = null;
                        foreach (clOrigin reffile2 in Origin)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Origin"))
                            {
                                reffile1 = new clOrigin();
                                reffile1.LoadMod(refitem3.Value);
                                Origin.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clOrigin_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clOrigin_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clOrigin_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Perks
            reflist = sr.ReadObject("Perks");
            // Perks are merged the same way. An existing perk with a matching id is updated, and
            // other perks are left in place.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clPerk reffile1 = null;
                        foreach (clPerk reffile2 in Perks)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Perks"))
                            {
                                reffile1 = new clPerk();
                                reffile1.LoadMod(refitem3.Value);
                                Perks.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clPerk_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clPerk_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clPerk_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Quest
            if (sr.Exists("Quest"))
            {
                // Quest is swapped only for a nonzero registered ValueID. A Quest node without
                // ValueID mods the current quest and requires it to be non-null.
                refitem = sr.ReadObject("Quest");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) Quest = (clQuest)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        Quest.LoadMod(refitem);
                    }
                }
            }
            
            // Relations
            reflist = sr.ReadObject("Relations");
            // Relations entries are matched by StaticObjectID. Unmatched entries are created as
            // clRelation, appended and registered.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clRelation reffile1 = null;
                        foreach (clRelation reffile2 in Relations)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Relations"))
                            {
                                reffile1 = new clRelation();
                                reffile1.LoadMod(refitem3.Value);
                                Relations.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clRelation_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clRelation_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clRelation_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Skills
            reflist = sr.ReadObject("Skills");
            // Skills are merged after Relations and before Stats. Because of that order, a new
            // skill is already registered when the later reference keys are looked up.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clSkill reffile1 = null;
                        foreach (clSkill reffile2 in Skills)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Skills"))
                            {
                                reffile1 = new clSkill();
                                reffile1.LoadMod(refitem3.Value);
                                Skills.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clSkill_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clSkill_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clSkill_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // SleepTime
            if (sr.Exists("SleepTime"))
            {
                // SleepTime and SleepWish are separate integer keys, and each is applied only when
                // present.
                SleepTime = sr.ReadInt32("SleepTime");
            }
            
            // SleepWish
            if (sr.Exists("SleepWish"))
            {
                SleepWish = sr.ReadInt32("SleepWish");
            }
            
            // Spells
            reflist = sr.ReadObject("Spells");
            // Spells merges clSpellData elements. An id matched in KnownSpells has no effect here,
            // and this list is searched on its own.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clSpellData reffile1 = null;
                        foreach (clSpellData reffile2 in Spells)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Spells"))
                            {
                                reffile1 = new clSpellData();
                                reffile1.LoadMod(refitem3.Value);
                                Spells.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clSpellData_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clSpellData_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clSpellData_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // Stamina
            if (sr.Exists("Stamina"))
            {
                // Stamina is overwritten only when present, with no bounds applied in this method.
                Stamina = sr.ReadInt32("Stamina");
            }
            
            // Stats
            reflist = sr.ReadObject("Stats");
            // Stats entries are matched and created like the other lists. This is the last list in
            // the method, so every list element this call registers already exists when the
            // remaining reference keys run.
            if (reflist != null)
            {
                foreach (var refitem3 in reflist.Fields)
                {
                    long refid1 = 0;
                    if (refitem3.Value.Exists("StaticObjectID")) refid1 = refitem3.Value.ReadInt64("StaticObjectID");
                    if (refid1 != 0)
                    {
                        clStat reffile1 = null;
                        foreach (clStat reffile2 in Stats)
                        {
                            if (reffile2 != null && reffile2.Static_ObjectID == refid1)
                            {
                                reffile1 = reffile2;
                                break;
                            }
                        }
                        if (reffile1 != null)
                        {
                            reffile1.LoadMod(refitem3.Value);
                        }
                        else
                        {
                            if (sr.Exists("Stats"))
                            {
                                reffile1 = new clStat();
                                reffile1.LoadMod(refitem3.Value);
                                Stats.Add(reffile1);
                                if (refitem3.Value.Exists("StaticObjectID"))
                                {
                                    reffile1.clStat_ObjectID = refitem3.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[reffile1.clStat_ObjectID] = reffile1;
                                    ClassCreator.AllStaticObjects[reffile1.clStat_ObjectID] = reffile1;
                                }
                            }
                        }
                    }
                }
            }
            
            // StatusLog
            if (sr.Exists("StatusLog"))
            {
                // StatusLog is swapped for a registered clStatusLog by ValueID, or modded in place
                // when its node has no ValueID.
                refitem = sr.ReadObject("StatusLog");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) StatusLog = (clStatusLog)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        StatusLog.LoadMod(refitem);
                    }
                }
            }
            
            // TravelLocation
            if (sr.Exists("TravelLocation"))
            {
                // TravelLocation is handled after every list, so a ValueID naming a location
                // registered by any of them in this call can resolve.
                refitem = sr.ReadObject("TravelLocation");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) TravelLocation = (clLocation)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        TravelLocation.LoadMod(refitem);
                    }
                }
            }
            
            // TrueName
            if (sr.Exists("TrueName"))
            {
                // TrueName must resolve to a clCharacterName when a ValueID is given. A zero or
                // unknown id keeps the current name object.
                refitem = sr.ReadObject("TrueName");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) TrueName = (clCharacterName)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        TrueName.LoadMod(refitem);
                    }
                }
            }
            
            // EffectSystem
            if (sr.Exists("EffectSystem"))
            {
                // EffectSystem and ConditionSystem come last. Their ValueID lookups see the
                // registries after every list in this call has been merged.
                refitem = sr.ReadObject("EffectSystem");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) EffectSystem = (clEffectSystem)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        EffectSystem.LoadMod(refitem);
                    }
                }
            }
            
            // ConditionSystem
            if (sr.Exists("ConditionSystem"))
            {
                // A ConditionSystem node without ValueID mods the current system in place.
                // Conditions added to the Conditions list earlier in this call are not passed to
                // it here.
                refitem = sr.ReadObject("ConditionSystem");
                if (refitem != null)
                {
                    if (refitem.Exists("ValueID"))
                    {
                        refvalue = refitem.ReadInt64("ValueID");
                        if (refvalue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refvalue)) ConditionSystem = (clConditionSystem)ClassCreator.AllStaticObjects[refvalue];
                    }
                    else
                    {
                        ConditionSystem.LoadMod(refitem);
                    }
                }
            }
        }

        /// <summary>
        /// Same parsing, node selection and cleanup as LoadMod(string), but the clCharacter node is
        /// handed to the InitMod overload. An absent or empty node does nothing.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader stream = new GStringReader(data))
            {
                if (stream.RootObject != null)
                {
                    ReadItem sr = stream.RootObject.ReadObject("clCharacter");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            InitMod(sr);
                        }
                    }
                    catch (Exception Ex)
                    {
                        throw Ex;
                    }
                    finally
                    {
                        // Freed on every path, as in LoadMod(string), and before the reader is
                        // disposed.
                        stream.RootObject.Free();
                    }
                }
            }
        }
    }
}
