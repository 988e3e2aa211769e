/*
 * Rebuilds a clCharacter from a serialized ReadItem tree by first resetting every reference field
 * and then filling each one back from named keys. Nested objects are resolved in one of three
 * ways, checked in this order: a static object looked up by ObjectID in
 * ClassCreator.StaticObjects, an object already read under the same hash in the reader's
 * StringReader.Objects cache, or a new instance deserialized in place. The isStatic flag is passed
 * down to every nested Deserialize call, and Init runs last whether or not a reader was supplied.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Overrides the base Deserialize; a null sr still resets all fields and calls Init, so the
        /// call doubles as a way to clear a character. Keys missing from sr leave the reset value
        /// in place: null for Activity, Dress, Face, Gender, HomeLocation, Quest, TravelLocation
        /// and TrueName; an empty collection for lists and dictionaries; a fresh instance for
        /// StatusLog, EffectSystem and ConditionSystem. The body repeats two patterns, one for
        /// single object fields and one for collections, so a change to one block usually has to be
        /// repeated in the others.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Every reference field is reset before reading so that nothing from an earlier state
            // of this instance survives a reused Deserialize call. A collection whose key is
            // absent therefore comes back empty, not holding stale entries.
            AbItems = new List<clAbilityItem>();
            Activity = null;
            Books = new Dictionary<long, int>();
            Comments = new List<clFlavourText>();
            Conditions = new clList<clCondition>();
            Crafts = new Dictionary<long, clCraft>();
            Dress = null;
            Equipment = new Dictionary<long, clItem>();
            Face = null;
            Gender = null;
            HealthHistory = new clList<clHealthItem>();
            History = new List<clCharacterHistory>();
            HomeLocation = null;
            ItemEffects = new List<clItemEffect>();
            Items = new List<clItem>();
            KnownSpells = new List<clSpell>();
            Origin = new List<clOrigin>();
            Perks = new List<clPerk>();
            Quest = null;
            Relations = new List<clRelation>();
            Skills = new List<clSkill>();
            Spells = new List<clSpellData>();
            Stats = new List<clStat>();
            // Unlike Activity or Dress, these three are set to new, non-null instances here. They
            // stay non-null unless a key below replaces them, so code after Init can use them
            // without a null check even when the stream does not mention them.
            StatusLog = new clStatusLog();
            TravelLocation = null;
            TrueName = null;
            EffectSystem = new clEffectSystem();
            ConditionSystem = new clConditionSystem();
            
            // All reading sits inside this check, so a null reader only does the reset above and
            // the Init call at the end.
            if (sr != null)
            {
                // Scratch variables shared by every block below. Each block assigns skey or hkey
                // before testing it, so no value carries over from one field to the next. objsr
                // holds the sub-reader of the collection being read.
                int hkey = 0;
                long skey = 0;
                ReadItem objsr = null;
                int ArrSize = 0;
                string svar="";
                // Static registration happens only when the caller passes isStatic and the stream
                // carries a StaticObjectID key. Ordinary (non-static) loads never add this
                // instance to AllStaticObjects, even if the key is present.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clCharacter_ObjectID = sr.ReadInt64("StaticObjectID");
                    // A zero ID is never registered. An ID that is already present keeps its
                    // existing object, so the first character registered under a given ID wins and
                    // later ones are not recorded there.
                    if (clCharacter_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCharacter_ObjectID))
                        ClassCreator.AllStaticObjects[clCharacter_ObjectID] = this;
                }
                // Plain values such as ID are read directly by key, with no Exists check, so their
                // behaviour on a missing key is whatever ReadItem.ReadInt32/ReadInt64 does.
                ID = sr.ReadInt64("ID");
                // Collection pattern: ReadObject returns a sub-reader for the collection, and a
                // null result means the key is absent. In that case AbItems stays as the empty
                // list from the reset.
                objsr = sr.ReadObject("AbItems");
                if (objsr!=null)
                {
                    // Count sets how many slots are read. Element keys are built as "AbItems[0]",
                    // "AbItems[1]" and so on, up to Count minus one. A negative Count makes the
                    // array allocation on the next line throw.
                    ArrSize = objsr.ReadInt32("Count");
                    // The list is created from a null-filled array so that indexed assignment
                    // works. With Count 3, the list starts as [null, null, null], and any element
                    // with neither an ObjectID nor a body/Hash key stays null.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        // An ObjectID key takes priority over any Hash or body key for the same
                        // element. Once it is present, the hash cache and inline data for that
                        // slot are never consulted.
                        if (objsr.Exists("AbItems[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("AbItems[" + idx + "].ObjectID");
                            // A zero ObjectID, or one missing from StaticObjects, leaves the slot
                            // null rather than creating a new object. The direct cast throws if
                            // the stored static object is not a clAbilityItem.
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                AbItems[idx] = (clAbilityItem)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("AbItems[" + idx + "]") || objsr.Exists("AbItems[" + idx + "].Hash"))
                        {
                            // This branch runs when either the element body or its Hash key
                            // exists. The hash acts as an identity key: elements that were
                            // serialized as the same object share one hash, so they can be rebuilt
                            // as one shared instance.
                            hkey = objsr.ReadInt32("AbItems[" + idx + "].Hash");
                            // A zero hash is never looked up or cached. Such an element is always
                            // deserialized as a new, independent object, even if identical data
                            // appears elsewhere.
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                // A cache hit reuses the instance that was already built. For
                                // example, if AbItems[0] and AbItems[2] both carry hash 57, slot 2
                                // receives the same object as slot 0 and its inline data is not
                                // read again.
                                AbItems[idx] = (clAbilityItem)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 // Cache miss: a fresh instance is filled from the element's own
                                 // sub-reader. If only the Hash key exists and there is no body,
                                 // ReadObject may return null, and the result then depends on how
                                 // clAbilityItem.Deserialize treats a null reader.
                                 AbItems[idx] = new clAbilityItem();

                                 ReadItem sritem = objsr.ReadObject("AbItems[" + idx + "]");
                                 // isStatic is passed down so that static registration applies
                                 // through the whole nested object graph, not only to this
                                 // character.
                                 AbItems[idx].Deserialize(sritem, isStatic);
                                 // The instance is cached only after its own Deserialize returns.
                                 // While its fields are being read, a nested reference carrying
                                 // the same hash does not yet find it in the cache.
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = AbItems[idx];
                            }
                        }
                    }
                }
                // Single-object pattern. It has the same three-way resolution as collection
                // elements (ObjectID, then the hash cache, then inline data), but it reads from sr
                // itself rather than from a sub-reader.
                if (sr.Exists("Activity.ObjectID"))
                {
                    skey = sr.ReadInt64("Activity.ObjectID");
                    // If the ObjectID is zero or unknown, Activity keeps the null from the reset,
                    // even though the key was present.
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        Activity = (clTaskType)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("Activity") || sr.Exists("Activity.Hash"))
                {
                    // Same hash handling as in the lists: a nonzero hash that is already in
                    // sr.StringReader reuses that object, while a zero hash always produces a new,
                    // uncached clTaskType.
                    hkey = sr.ReadInt32("Activity.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        Activity = (clTaskType)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        Activity = new clTaskType();

                        ReadItem sritem = sr.ReadObject("Activity");
                        Activity.Deserialize(sritem, isStatic);
                        // As in the list blocks, the object is cached after it has been fully
                        // deserialized, not before.
                        if (hkey != 0) sr.StringReader.Objects[hkey] = Activity;
                    }
                }
                // Books is a plain long-to-int map that stores values, not object references, so
                // it needs neither the ObjectID nor the hash handling. Without the key it stays
                // empty.
                objsr = sr.ReadObject("Books");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    // The capacity is only a sizing hint; the dictionary's contents come solely
                    // from the loop.
                    Books = new Dictionary<long, int>(ArrSize);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        // The indexer assignment means a duplicate key overwrites instead of
                        // throwing. If entries 0 and 1 both have Key 12, with Values 3 and 5,
                        // Books ends with the single pair 12 → 5 and Books.Count is smaller than
                        // Count.
                        Books[objsr.ReadInt64("Books["+idx+"].Key")] = objsr.ReadInt32("Books["+idx+"].Value");
                    }
                }
                ChatInterval = sr.ReadInt32("ChatInterval");
                // Comments follows the same per-element ObjectID / Hash / inline resolution as
                // AbItems, with clFlavourText elements.
                objsr = sr.ReadObject("Comments");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Comments = new List<clFlavourText>(new clFlavourText[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Comments[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Comments[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Comments[idx] = (clFlavourText)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Comments[" + idx + "]") || objsr.Exists("Comments[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Comments[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Comments[idx] = (clFlavourText)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Comments[idx] = new clFlavourText();

                                 ReadItem sritem = objsr.ReadObject("Comments[" + idx + "]");
                                 Comments[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Comments[idx];
                            }
                        }
                    }
                }
                objsr = sr.ReadObject("Conditions");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    // Conditions and HealthHistory use the project's clList type, not List. They
                    // are still pre-filled with nulls and written by index, so clList must accept
                    // a sized array and support indexed assignment.
                    Conditions = new clList<clCondition>(new clCondition[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Conditions[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Conditions[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Conditions[idx] = (clCondition)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Conditions[" + idx + "]") || objsr.Exists("Conditions[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Conditions[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Conditions[idx] = (clCondition)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Conditions[idx] = new clCondition();

                                 ReadItem sritem = objsr.ReadObject("Conditions[" + idx + "]");
                                 Conditions[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Conditions[idx];
                            }
                        }
                    }
                }
                // Crafts combines the dictionary form with object resolution. Each entry's value
                // is resolved like a list element, while its long key is read separately from
                // "Crafts[i].Key".
                objsr = sr.ReadObject("Crafts");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Crafts = new Dictionary<long, clCraft>(ArrSize);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        // value starts as null for each entry. If an entry has no usable ObjectID
                        // and no body or Hash key, the key is still added below, mapped to null.
                        clCraft value = null;
                        if (objsr.Exists("Crafts[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Crafts[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                value = (clCraft)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Crafts[" + idx + "]") || objsr.Exists("Crafts[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Crafts[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                                value = (clCraft)objsr.StringReader.Objects[hkey];
                            else
                            {
                                // Unlike the list blocks, the new clCraft is placed in the hash
                                // cache before its own Deserialize runs. The cache therefore
                                // already holds this instance while its fields are being read, and
                                // a later lookup of the same hash finds it even if that
                                // deserialization throws partway.
                                value = new clCraft();
                                if (hkey != 0) objsr.StringReader.Objects[hkey] = value;
                                value.Deserialize(objsr.ReadObject("Crafts[" + idx + "]"), isStatic);
                            }
                        }
                        // The key is read after the value has been resolved, and the assignment
                        // overwrites on duplicates. Two entries with the same Key leave only the
                        // later value, which may be null.
                        Crafts[objsr.ReadInt64("Crafts[" + idx + "].Key")] = value;
                    }
                }
                // Dress uses the single-object pattern with a clItem, the same type as the
                // Equipment values and Items elements. Reuse through a hash happens only within
                // whichever StringReader cache each lookup goes through.
                if (sr.Exists("Dress.ObjectID"))
                {
                    skey = sr.ReadInt64("Dress.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        Dress = (clItem)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("Dress") || sr.Exists("Dress.Hash"))
                {
                    hkey = sr.ReadInt32("Dress.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        Dress = (clItem)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        Dress = new clItem();

                        ReadItem sritem = sr.ReadObject("Dress");
                        Dress.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = Dress;
                    }
                }
                Energy = sr.ReadInt32("Energy");
                // Equipment uses the same dictionary-of-objects scheme as Crafts, including
                // caching the new clItem under its hash before its Deserialize call.
                objsr = sr.ReadObject("Equipment");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Equipment = new Dictionary<long, clItem>(ArrSize);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        clItem value = null;
                        if (objsr.Exists("Equipment[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Equipment[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                value = (clItem)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Equipment[" + idx + "]") || objsr.Exists("Equipment[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Equipment[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                                value = (clItem)objsr.StringReader.Objects[hkey];
                            else
                            {
                                value = new clItem();
                                if (hkey != 0) objsr.StringReader.Objects[hkey] = value;
                                value.Deserialize(objsr.ReadObject("Equipment[" + idx + "]"), isStatic);
                            }
                        }
                        // Null values and key overwrites behave as in Crafts: an unresolved entry
                        // still creates a key mapped to null.
                        Equipment[objsr.ReadInt64("Equipment[" + idx + "].Key")] = value;
                    }
                }
                // Face and Gender below both use the single-object pattern. A present but
                // unresolved ObjectID leaves them at the null set by the reset.
                if (sr.Exists("Face.ObjectID"))
                {
                    skey = sr.ReadInt64("Face.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        Face = (clFace)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("Face") || sr.Exists("Face.Hash"))
                {
                    hkey = sr.ReadInt32("Face.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        Face = (clFace)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        Face = new clFace();

                        ReadItem sritem = sr.ReadObject("Face");
                        Face.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = Face;
                    }
                }
                if (sr.Exists("Gender.ObjectID"))
                {
                    skey = sr.ReadInt64("Gender.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        Gender = (clGender)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
                {
                    hkey = sr.ReadInt32("Gender.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        Gender = (clGender)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        Gender = new clGender();

                        ReadItem sritem = sr.ReadObject("Gender");
                        Gender.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = Gender;
                    }
                }
                HasRoom = sr.ReadBoolean("HasRoom");
                // The healing status is stored as the enum's name string. It starts as None, so a
                // missing or empty string leaves None.
                eHealingStatus tvar_HealingStatus = eHealingStatus.None;
                svar = sr.ReadString("HealingStatus");
                // Generic Enum.TryParse without ignoreCase is case-sensitive, and its return value
                // is ignored. When parsing fails, the out variable is set to the enum's zero
                // value, which replaces the None preset, and a numeric string such as "7" parses
                // even if no member has that value.
                if (!string.IsNullOrEmpty(svar)) Enum.TryParse<eHealingStatus>(svar, out tvar_HealingStatus);
                HealingStatus = tvar_HealingStatus;
                // HealthHistory is another clList, read with the same per-element resolution as
                // Conditions.
                objsr = sr.ReadObject("HealthHistory");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    HealthHistory = new clList<clHealthItem>(new clHealthItem[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("HealthHistory[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("HealthHistory[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                HealthHistory[idx] = (clHealthItem)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("HealthHistory[" + idx + "]") || objsr.Exists("HealthHistory[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("HealthHistory[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                HealthHistory[idx] = (clHealthItem)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 HealthHistory[idx] = new clHealthItem();

                                 ReadItem sritem = objsr.ReadObject("HealthHistory[" + idx + "]");
                                 HealthHistory[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = HealthHistory[idx];
                            }
                        }
                    }
                }
                // History elements are clCharacterHistory objects, resolved per slot like AbItems.
                // Unresolved slots stay null.
                objsr = sr.ReadObject("History");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    History = new List<clCharacterHistory>(new clCharacterHistory[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("History[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("History[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                History[idx] = (clCharacterHistory)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("History[" + idx + "]") || objsr.Exists("History[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("History[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                History[idx] = (clCharacterHistory)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 History[idx] = new clCharacterHistory();

                                 ReadItem sritem = objsr.ReadObject("History[" + idx + "]");
                                 History[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = History[idx];
                            }
                        }
                    }
                }
                // HomeLocation and TravelLocation are both clLocation. Two characters, or both
                // fields, end up sharing one location object only when resolution returns the same
                // static or cached instance.
                if (sr.Exists("HomeLocation.ObjectID"))
                {
                    skey = sr.ReadInt64("HomeLocation.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        HomeLocation = (clLocation)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("HomeLocation") || sr.Exists("HomeLocation.Hash"))
                {
                    hkey = sr.ReadInt32("HomeLocation.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        HomeLocation = (clLocation)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        HomeLocation = new clLocation();

                        ReadItem sritem = sr.ReadObject("HomeLocation");
                        HomeLocation.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = HomeLocation;
                    }
                }
                // HP and Hunger, like the other plain ints, are read directly with no range check,
                // so any stored value is accepted as is.
                HP = sr.ReadInt32("HP");
                Hunger = sr.ReadInt32("Hunger");
                objsr = sr.ReadObject("ItemEffects");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    ItemEffects = new List<clItemEffect>(new clItemEffect[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("ItemEffects[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("ItemEffects[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                ItemEffects[idx] = (clItemEffect)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("ItemEffects[" + idx + "]") || objsr.Exists("ItemEffects[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("ItemEffects[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                ItemEffects[idx] = (clItemEffect)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 ItemEffects[idx] = new clItemEffect();

                                 ReadItem sritem = objsr.ReadObject("ItemEffects[" + idx + "]");
                                 ItemEffects[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = ItemEffects[idx];
                            }
                        }
                    }
                }
                // Items uses the standard list pattern. Only the Crafts, Equipment and Quest
                // blocks cache a new object before deserializing it; this one caches after.
                objsr = sr.ReadObject("Items");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Items = new List<clItem>(new clItem[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Items[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Items[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Items[idx] = (clItem)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Items[" + idx + "]") || objsr.Exists("Items[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Items[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Items[idx] = (clItem)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Items[idx] = new clItem();

                                 ReadItem sritem = objsr.ReadObject("Items[" + idx + "]");
                                 Items[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Items[idx];
                            }
                        }
                    }
                }
                // KnownSpells holds clSpell objects and is separate from Spells below, which holds
                // clSpellData. The two lists are read independently and nothing here links their
                // entries.
                objsr = sr.ReadObject("KnownSpells");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    KnownSpells = new List<clSpell>(new clSpell[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("KnownSpells[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("KnownSpells[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                KnownSpells[idx] = (clSpell)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("KnownSpells[" + idx + "]") || objsr.Exists("KnownSpells[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("KnownSpells[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                KnownSpells[idx] = (clSpell)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 KnownSpells[idx] = new clSpell();

                                 ReadItem sritem = objsr.ReadObject("KnownSpells[" + idx + "]");
                                 KnownSpells[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = KnownSpells[idx];
                            }
                        }
                    }
                }
                // MaxEnergy is read independently of Energy, so nothing in this method keeps
                // Energy within MaxEnergy.
                MaxEnergy = sr.ReadInt32("MaxEnergy");
                // Name and NickName are plain strings, separate from the TrueName object read near
                // the end.
                Name = sr.ReadString("Name");
                NickName = sr.ReadString("NickName");
                // Origin is a list even though the name is singular; each entry is resolved like
                // any other list element.
                objsr = sr.ReadObject("Origin");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Origin = new List<clOrigin>(new clOrigin[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Origin[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Origin[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Origin[idx] = (clOrigin)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Origin[" + idx + "]") || objsr.Exists("Origin[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Origin[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Origin[idx] = (clOrigin)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Origin[idx] = new clOrigin();

                                 ReadItem sritem = objsr.ReadObject("Origin[" + idx + "]");
                                 Origin[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Origin[idx];
                            }
                        }
                    }
                }
                // Perks follows the standard list resolution with clPerk elements.
                objsr = sr.ReadObject("Perks");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Perks = new List<clPerk>(new clPerk[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Perks[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Perks[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Perks[idx] = (clPerk)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Perks[" + idx + "]") || objsr.Exists("Perks[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Perks[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Perks[idx] = (clPerk)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Perks[idx] = new clPerk();

                                 ReadItem sritem = objsr.ReadObject("Perks[" + idx + "]");
                                 Perks[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Perks[idx];
                            }
                        }
                    }
                }
                // Quest uses the single-object pattern, but with the Crafts ordering in the
                // new-object branch.
                if (sr.Exists("Quest.ObjectID"))
                {
                    skey = sr.ReadInt64("Quest.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        Quest = (clQuest)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("Quest") || sr.Exists("Quest.Hash"))
                {
                    hkey = sr.ReadInt32("Quest.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        Quest = (clQuest)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        Quest = new clQuest();

                        ReadItem sritem = sr.ReadObject("Quest");
                        // The new clQuest is registered under its hash before its Deserialize
                        // call. A nested reference carrying the same hash that is read during that
                        // call can therefore resolve to this very instance instead of creating a
                        // second one.
                        if (hkey != 0) sr.StringReader.Objects[hkey] = Quest;
                        Quest.Deserialize(sritem, isStatic);
                    }
                }
                // Relations are rebuilt like the other lists. Each clRelation slot gets a static
                // object, a cached object or a new instance, and slots with no usable key stay
                // null.
                objsr = sr.ReadObject("Relations");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Relations = new List<clRelation>(new clRelation[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Relations[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Relations[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Relations[idx] = (clRelation)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Relations[" + idx + "]") || objsr.Exists("Relations[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Relations[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Relations[idx] = (clRelation)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Relations[idx] = new clRelation();

                                 ReadItem sritem = objsr.ReadObject("Relations[" + idx + "]");
                                 Relations[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Relations[idx];
                            }
                        }
                    }
                }
                // Skills uses the standard list resolution with clSkill elements.
                objsr = sr.ReadObject("Skills");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Skills = new List<clSkill>(new clSkill[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Skills[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Skills[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Skills[idx] = (clSkill)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Skills[" + idx + "]") || objsr.Exists("Skills[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Skills[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Skills[idx] = (clSkill)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Skills[idx] = new clSkill();

                                 ReadItem sritem = objsr.ReadObject("Skills[" + idx + "]");
                                 Skills[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Skills[idx];
                            }
                        }
                    }
                }
                // SleepTime and SleepWish are plain ints read by key, with no link between them
                // enforced here.
                SleepTime = sr.ReadInt32("SleepTime");
                SleepWish = sr.ReadInt32("SleepWish");
                // Spells holds clSpellData entries, a different element type from KnownSpells, so
                // the two lists never share cached instances unless one object is cast to both
                // types.
                objsr = sr.ReadObject("Spells");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Spells = new List<clSpellData>(new clSpellData[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Spells[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Spells[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Spells[idx] = (clSpellData)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Spells[" + idx + "]") || objsr.Exists("Spells[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Spells[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Spells[idx] = (clSpellData)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Spells[idx] = new clSpellData();

                                 ReadItem sritem = objsr.ReadObject("Spells[" + idx + "]");
                                 Spells[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Spells[idx];
                            }
                        }
                    }
                }
                // Stamina is read by key next to Energy and MaxEnergy, with no cross-check against
                // them.
                Stamina = sr.ReadInt32("Stamina");
                // Stats uses the standard list resolution with clStat elements.
                objsr = sr.ReadObject("Stats");
                if (objsr!=null)
                {
                    ArrSize = objsr.ReadInt32("Count");
                    Stats = new List<clStat>(new clStat[ArrSize]);
                    for (int idx = 0; idx < ArrSize; idx++)
                    {
                        if (objsr.Exists("Stats[" + idx + "].ObjectID"))
                        {
                            skey = objsr.ReadInt64("Stats[" + idx + "].ObjectID");
                            if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                                Stats[idx] = (clStat)ClassCreator.StaticObjects[skey];
                        }
                        else if (objsr.Exists("Stats[" + idx + "]") || objsr.Exists("Stats[" + idx + "].Hash"))
                        {
                            hkey = objsr.ReadInt32("Stats[" + idx + "].Hash");
                            if (hkey != 0 && objsr.StringReader.Exists(hkey))
                            {
                                Stats[idx] = (clStat)objsr.StringReader.Objects[hkey];
                            }
                            else
                            {
                            
                                 Stats[idx] = new clStat();

                                 ReadItem sritem = objsr.ReadObject("Stats[" + idx + "]");
                                 Stats[idx].Deserialize(sritem, isStatic);
                                 if (hkey != 0) objsr.StringReader.Objects[hkey] = Stats[idx];
                            }
                        }
                    }
                }
                // StatusLog was reset to a new clStatusLog, not null. An unknown or zero ObjectID
                // here therefore leaves that empty log in place, rather than null as it would for
                // Activity or Dress.
                if (sr.Exists("StatusLog.ObjectID"))
                {
                    skey = sr.ReadInt64("StatusLog.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        StatusLog = (clStatusLog)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("StatusLog") || sr.Exists("StatusLog.Hash"))
                {
                    hkey = sr.ReadInt32("StatusLog.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        StatusLog = (clStatusLog)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        // Cache miss: the reset's empty log is replaced by a second new instance
                        // filled from the StatusLog sub-reader.
                        StatusLog = new clStatusLog();

                        ReadItem sritem = sr.ReadObject("StatusLog");
                        StatusLog.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = StatusLog;
                    }
                }
                // TravelLocation resolves exactly like HomeLocation. When both carry the same
                // nonzero hash in the same cache, they come back as one shared clLocation.
                if (sr.Exists("TravelLocation.ObjectID"))
                {
                    skey = sr.ReadInt64("TravelLocation.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        TravelLocation = (clLocation)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("TravelLocation") || sr.Exists("TravelLocation.Hash"))
                {
                    hkey = sr.ReadInt32("TravelLocation.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        TravelLocation = (clLocation)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        TravelLocation = new clLocation();

                        ReadItem sritem = sr.ReadObject("TravelLocation");
                        TravelLocation.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = TravelLocation;
                    }
                }
                // TrueName is a clCharacterName object resolved with the single-object pattern,
                // unlike the plain Name and NickName strings.
                if (sr.Exists("TrueName.ObjectID"))
                {
                    skey = sr.ReadInt64("TrueName.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        TrueName = (clCharacterName)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("TrueName") || sr.Exists("TrueName.Hash"))
                {
                    hkey = sr.ReadInt32("TrueName.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        TrueName = (clCharacterName)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        TrueName = new clCharacterName();

                        ReadItem sritem = sr.ReadObject("TrueName");
                        TrueName.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = TrueName;
                    }
                }
                // EffectSystem, like StatusLog and ConditionSystem, keeps the fresh instance from
                // the reset when its key is absent or its ObjectID cannot be resolved.
                if (sr.Exists("EffectSystem.ObjectID"))
                {
                    skey = sr.ReadInt64("EffectSystem.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        EffectSystem = (clEffectSystem)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("EffectSystem") || sr.Exists("EffectSystem.Hash"))
                {
                    hkey = sr.ReadInt32("EffectSystem.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        EffectSystem = (clEffectSystem)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        EffectSystem = new clEffectSystem();

                        ReadItem sritem = sr.ReadObject("EffectSystem");
                        EffectSystem.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = EffectSystem;
                    }
                }
                // ConditionSystem is read last, after Conditions, so anything Init does with both
                // sees their final deserialized values.
                if (sr.Exists("ConditionSystem.ObjectID"))
                {
                    skey = sr.ReadInt64("ConditionSystem.ObjectID");
                    if (skey != 0 && ClassCreator.StaticObjects.ContainsKey(skey))
                        ConditionSystem = (clConditionSystem)ClassCreator.StaticObjects[skey];
                }
                else if (sr.Exists("ConditionSystem") || sr.Exists("ConditionSystem.Hash"))
                {
                    hkey = sr.ReadInt32("ConditionSystem.Hash");
                    if (hkey != 0 && sr.StringReader.Exists(hkey))
                    {
                        ConditionSystem = (clConditionSystem)sr.StringReader.Objects[hkey];
                    }
                    else
                    {
                            
                        
                        ConditionSystem = new clConditionSystem();

                        ReadItem sritem = sr.ReadObject("ConditionSystem");
                        ConditionSystem.Deserialize(sritem, isStatic);
                        if (hkey != 0) sr.StringReader.Objects[hkey] = ConditionSystem;
                    }
                }
            }
            // Init runs after every field has been filled, or reset only when sr is null. Any
            // setup it performs can therefore rely on the collections being non-null, though
            // individual list slots or dictionary values may still be null.
            Init();
        }
        
    }
}
