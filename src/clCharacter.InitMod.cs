/*
 * Applies a mod record to a character that already exists. Each list-valued member (AbItems,
 * Comments, Conditions, HealthHistory, History, ItemEffects, Items, KnownSpells, Origin, Perks,
 * Relations, Skills, Spells, Stats) is handled the same way: every child record is matched by
 * StaticObjectID against the entries already in that list, and the matching entry gets the record
 * through its own InitMod. Each single-reference member (Activity, Dress, Face, Gender,
 * HomeLocation, Quest, StatusLog, TravelLocation, TrueName, EffectSystem, ConditionSystem) is
 * replaced by the object that ClassCreator.AllStaticObjects holds under the record's ValueID. The
 * string Serialize overload wraps the stream-based overload.
 */
using System.Diagnostics;

namespace LogicEngine
{
    // =================================================
    //  Character
    // =================================================

    public partial class clCharacter : BaseObject , ISerializeBin , ILoggable
    {
        /// <summary>
        /// Merges rather than rebuilds. Members whose key is absent from sr keep their current
        /// values, and list records that match no existing entry are dropped, so a mod can change
        /// existing children but cannot add or remove them. Sections are read by name in a fixed
        /// order, so the order of keys inside sr does not affect which members are touched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // A null record leaves the character unchanged.
            if (sr == null) return;
            int allFields, oneField;
            long static_ID;
            ReadItem sr_obj;
            ReadItem sr_var;
            string vtag;
            // List sections are read straight away with no Exists check; when ReadObject gives
            // null the whole section is skipped by the test below.
            sr_var = sr.ReadObject("AbItems");
            if (sr_var != null)
            {
                // Each field of the section is one child record; only its StaticObjectID is used
                // for matching, and the field's key name plays no part.
                foreach (var LStr in sr_var.Fields)
                {
                    // Reset for every record because static_ID is shared by all sections; without
                    // it, a record lacking StaticObjectID would reuse the previous record's ID and
                    // update the wrong entry.
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    // An ID of zero, whether stored or defaulted, counts as no ID and the record
                    // is ignored.
                    if (static_ID != 0)
                    {
                        clAbilityItem FoundObj = null;
                        // Linear search where the first match wins and null entries are passed
                        // over. Example: a record with StaticObjectID 42 against the list [null,
                        // A(7), B(42), C(42)] updates only B, and C keeps its old values.
                        foreach ( var LInst in AbItems)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        // When no entry matches, the record is discarded without creating a new
                        // object.
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }

            // Single references check Exists before reading, unlike the list sections.
            if (sr.Exists("Activity"))
            {
                sr_obj = sr.ReadObject("Activity");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // The reference changes only when the ID is nonzero and present in the
                        // global table. Otherwise Activity keeps its current value, so a mod
                        // cannot set it to null this way. The cast is explicit, so an object of
                        // another type under that ID throws InvalidCastException and stops the
                        // rest of InitMod.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) Activity = (clTaskType)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            // Same matching pattern as AbItems, applied to the Comments list; records are matched
            // only against Comments, never against other lists.
            sr_var = sr.ReadObject("Comments");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    // Reset again here, since the last value from the previous section would
                    // otherwise carry over.
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clFlavourText FoundObj = null;
                        foreach ( var LInst in Comments)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Conditions entries are matched by StaticObjectID and updated in place; an ID that
            // exists only in the global table but not in this list has no effect here.
            sr_var = sr.ReadObject("Conditions");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clCondition FoundObj = null;
                        foreach ( var LInst in Conditions)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }

            // Dress is resolved from the global static-object table, not from the character's
            // Items list, so it need not be one of the carried items.
            if (sr.Exists("Dress"))
            {
                sr_obj = sr.ReadObject("Dress");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // A ValueID pointing to a non-item object throws on the cast; an unknown
                        // or zero ID leaves Dress unchanged.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) Dress = (clItem)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            if (sr.Exists("Face"))
            {
                sr_obj = sr.ReadObject("Face");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // Face follows the same rule: nonzero, known ID replaces it; anything else
                        // keeps the current Face.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) Face = (clFace)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            if (sr.Exists("Gender"))
            {
                sr_obj = sr.ReadObject("Gender");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // Gender is replaced by the shared static object itself, so every
                        // character set to the same ID refers to one instance.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) Gender = (clGender)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            // HealthHistory records update existing entries only; history entries cannot be
            // appended through a mod.
            sr_var = sr.ReadObject("HealthHistory");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clHealthItem FoundObj = null;
                        foreach ( var LInst in HealthHistory)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // History records are matched only against History, even though HealthHistory uses the
            // same StaticObjectID scheme.
            sr_var = sr.ReadObject("History");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clCharacterHistory FoundObj = null;
                        foreach ( var LInst in History)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }

            if (sr.Exists("HomeLocation"))
            {
                sr_obj = sr.ReadObject("HomeLocation");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // HomeLocation and TravelLocation both resolve from the same table, so one
                        // ValueID can point both at the same location object.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) HomeLocation = (clLocation)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }
            // ItemEffects entries are updated through their own InitMod, which receives the full
            // child record.
            sr_var = sr.ReadObject("ItemEffects");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clItemEffect FoundObj = null;
                        foreach ( var LInst in ItemEffects)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Items in the list are matched independently of Dress; updating an item here does not
            // change which object Dress refers to.
            sr_var = sr.ReadObject("Items");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clItem FoundObj = null;
                        foreach ( var LInst in Items)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // KnownSpells holds clSpell entries and Spells holds clSpellData entries; each section
            // is searched only in its own list, so a record must sit under the right key to find
            // its target.
            sr_var = sr.ReadObject("KnownSpells");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clSpell FoundObj = null;
                        foreach ( var LInst in KnownSpells)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Origin is iterated as a list here, and each record is matched against its entries
            // like the other lists.
            sr_var = sr.ReadObject("Origin");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clOrigin FoundObj = null;
                        foreach ( var LInst in Origin)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Perks records with zero or missing StaticObjectID are skipped, as in every list
            // section.
            sr_var = sr.ReadObject("Perks");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clPerk FoundObj = null;
                        foreach ( var LInst in Perks)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }

            if (sr.Exists("Quest"))
            {
                sr_obj = sr.ReadObject("Quest");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // Quest is replaced only by an object found in the global table; a missing
                        // ValueID key leaves it untouched.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) Quest = (clQuest)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }
            // Relations entries are updated in place by their own InitMod when a StaticObjectID
            // match is found.
            sr_var = sr.ReadObject("Relations");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clRelation FoundObj = null;
                        foreach ( var LInst in Relations)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Skills follow the first-match rule, so duplicate IDs in the list leave later
            // duplicates unmodded.
            sr_var = sr.ReadObject("Skills");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clSkill FoundObj = null;
                        foreach ( var LInst in Skills)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Spells records go only to clSpellData entries in Spells.
            sr_var = sr.ReadObject("Spells");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clSpellData FoundObj = null;
                        foreach ( var LInst in Spells)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }
            // Stats entries are updated by StaticObjectID; stats absent from the record keep their
            // values.
            sr_var = sr.ReadObject("Stats");
            if (sr_var != null)
            {
                foreach (var LStr in sr_var.Fields)
                {
                    static_ID = 0;
                    if (LStr.Value.Exists("StaticObjectID"))  static_ID = LStr.Value.ReadInt64("StaticObjectID");
                    if (static_ID != 0)
                    {
                        clStat FoundObj = null;
                        foreach ( var LInst in Stats)
                        {
                            if ( LInst != null && LInst.Static_ObjectID == static_ID)
                            {
                                FoundObj = LInst;
                                break;
                            }
                        }
                        if ( FoundObj != null)
                        {
                            FoundObj.InitMod(LStr.Value);
                        }
                    }
                }
            }

            if (sr.Exists("StatusLog"))
            {
                sr_obj = sr.ReadObject("StatusLog");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // StatusLog is swapped for the shared object under ValueID, so any state
                        // held in the previous log object is no longer reachable through this
                        // character.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) StatusLog = (clStatusLog)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            if (sr.Exists("TravelLocation"))
            {
                sr_obj = sr.ReadObject("TravelLocation");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // TravelLocation uses the same lookup and cast rule as HomeLocation.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) TravelLocation = (clLocation)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            if (sr.Exists("TrueName"))
            {
                sr_obj = sr.ReadObject("TrueName");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // TrueName is replaced by a shared static clCharacterName rather than
                        // being modded in place.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) TrueName = (clCharacterName)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }

            if (sr.Exists("EffectSystem"))
            {
                sr_obj = sr.ReadObject("EffectSystem");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // EffectSystem and ConditionSystem are processed last, after all lists and
                        // other references have been updated.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) EffectSystem = (clEffectSystem)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }
            if (sr.Exists("ConditionSystem"))
            {
                sr_obj = sr.ReadObject("ConditionSystem");
                if (sr_obj != null)
                {
                    if (sr_obj.Exists("ValueID"))
                    {
                        static_ID = sr_obj.ReadInt64("ValueID");
                        // An object of another type under this ID throws on the cast here as well.
                        if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID)) ConditionSystem = (clConditionSystem)(ClassCreator.AllStaticObjects[static_ID]);
                    }
                }
            }
          }
        /// <summary>
        /// Produces the serialized text as a string by delegating to the writer-based overload.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            // An empty tag falls back to the class name. A null tag is not equal to "" and is
            // passed on unchanged.
            if (tag_name == "") tag_name = "clCharacter";
            // The writer is disposed when the block exits, after ToString has already captured the
            // text.
            using (GStringWriter tmp_stream = new GStringWriter())
            {
                // The overload taking the writer does all the actual output, so the string
                // returned holds exactly what that overload writes under tag_name.
                this.Serialize(tmp_stream, tag_name);
                return tmp_stream.ToString();
            }
        }
	}
}
