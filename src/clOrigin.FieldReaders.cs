/*
 * Fills the table clOrigin uses to read its fields back from a binary stream. Each entry maps a
 * hash of a field's name and declared type text to a lambda that reads one value from the reader
 * br and stores it on the target object. Plain numbers and booleans are read directly, and enums
 * are read as an Int32 and cast. Lists are a count followed by their elements. Object references
 * use one tag scheme: -1 means null, -2 means a lookup by id in ClassCreator.StaticObjects, a tag
 * the reader already holds means that instance is reused, and any other tag is followed by a type
 * name and a body. New objects are registered with br before their body is read, which is what
 * allows later references in the same stream to find them.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clOrigin : BaseObject, ISerializeBin
    {

        /// <summary>
        /// Runs once, before clOrigin is first used, so the table is complete before any read needs
        /// it. Entries are assigned through the indexer, so if two GetHash calls produced the same
        /// key the last lambda would win instead of an exception being thrown; each call here uses
        /// a different field name.
        /// </summary>
        static clOrigin()
        {
            // Keys are the strings returned by Utils.GetHash, so a reader is found only when both
            // the field name and the type text match the hash being looked up. For example, the
            // key for ("Stats", "List<clStat>") is unrelated to the key for ("MinStats",
            // "List<clStat>").
            ReadField = new Dictionary<string, DReadclOriginField>(); 
            // ID is a raw Int64 with no tag in front, unlike the object-valued fields further
            // down.
            ReadField[ Utils.GetHash("ID","long") ] = (( br, obj) =>
            {
                obj.ID = br.ReadInt64();
            } );
            // Every object list uses this layout. An Int32 count comes first, where -1 makes the
            // list itself null. Each element then has its own Int32 tag. A count of 0 gives an
            // empty list, not null, and any other negative count, such as -3, also gives an empty
            // list because the loop condition fails at once.
            ReadField[ Utils.GetHash("AbItems","List<clAbilityItem>") ] = (( br, obj) =>
            {
                // cls is overwritten by each element's tag before it is read, so its starting
                // value of 0 is never used.
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.AbItems = null;
                else
                {
                    // A new list is built on every read, so whatever AbItems held before is
                    // replaced, not merged with.
                    obj.AbItems = new List<clAbilityItem>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        // The tags decide how much is read for each element. For example, with a
                        // count of 2 the stream could hold -1, then -2 followed by an Int64 id.
                        // The first element is added as null and the second is looked up in
                        // StaticObjects. No type name is read for either one.
                        cls = br.ReadInt32();
                        // Tag -1 still adds an entry, so null slots keep their position and the
                        // list always ends up with exactly count entries.
                        if( cls == -1 )
                            obj.AbItems.Add( (clAbilityItem)null);
                        else
                        if( cls == -2 )
                        {
                            // For tag -2 only an id is stored in the stream and the object itself
                            // comes from ClassCreator.StaticObjects. An id of 0, or one with no
                            // entry there, becomes a null element instead of an error.
                            long id = br.ReadInt64();
                            // This is a direct cast, so an object stored under this id with an
                            // incompatible type throws InvalidCastException. The Create path below
                            // uses as instead and yields null for a wrong type.
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.AbItems.Add( (clAbilityItem)ClassCreator.StaticObjects[id]);
                            else
                                obj.AbItems.Add( (clAbilityItem)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.AbItems.Add( (clAbilityItem)br.GetReadObject( cls ));
                        else
                        {
                            // Any other tag is a number the reader tracks for objects in this
                            // stream. If br already holds an object for it, that instance is added
                            // again. Otherwise a type name string is read and ClassCreator.Create
                            // builds the instance; as turns a result of another type, or a null
                            // result, into null.
                            clAbilityItem item = ClassCreator.Create( br.ReadString()) as clAbilityItem;
                            if( item != null )
                            {
                                // The new item is registered before DeserializeBinVersionSafe
                                // runs. This lets a reference carrying the same tag inside the
                                // item's own body resolve to this partly filled instance instead
                                // of reading another type name and building a second copy.
                                br.AddToReadObject( cls, item );
                                // The item reads its own fields from the same br, so when this
                                // call returns the stream position is where the next element's tag
                                // starts.
                                item.DeserializeBinVersionSafe( br );
                            }
                            // A null item is still added, so the entry count stays equal to count.
                            // In that case neither registration nor the body read has happened.
                            obj.AbItems.Add( item );
                        }
                    }
                }
            } );
            // The key says "Name" with type long, but the value lands in Name_TagID. Keys follow
            // the name and type text given to GetHash, not the member that receives the value.
            ReadField[ Utils.GetHash("Name","long") ] = (( br, obj) =>
            {
                obj.Name_TagID = br.ReadInt64();
            } );
            // Stored into FemaleName_TagID, with the key built from "FemaleName" and "long".
            ReadField[ Utils.GetHash("FemaleName","long") ] = (( br, obj) =>
            {
                obj.FemaleName_TagID = br.ReadInt64();
            } );
            // Stored into Text_TagID, with the key built from "Text" and "long".
            ReadField[ Utils.GetHash("Text","long") ] = (( br, obj) =>
            {
                obj.Text_TagID = br.ReadInt64();
            } );
            // Stored into FemaleText_TagID, with the key built from "FemaleText" and "long".
            ReadField[ Utils.GetHash("FemaleText","long") ] = (( br, obj) =>
            {
                obj.FemaleText_TagID = br.ReadInt64();
            } );
            // Enums are stored as Int32 and cast back without a range check. A number with no
            // named eOriginTime member is still kept as the raw value.
            ReadField[ Utils.GetHash("Time","eOriginTime") ] = (( br, obj) =>
            {
                obj.Time = (eOriginTime)br.ReadInt32();
            } );
            // A plain Int32 with no tag and no bounds check; a negative value is stored unchanged.
            ReadField[ Utils.GetHash("Possibility","int") ] = (( br, obj) =>
            {
                obj.Possibility = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("FemalePossChange","int") ] = (( br, obj) =>
            {
                obj.FemalePossChange = br.ReadInt32();
            } );
            // A single reference field uses the same tag scheme as a list element, but has no
            // count and no list. -1 sets null, -2 reads an id, a known tag reuses an instance, and
            // anything else reads a type name and a body.
            ReadField[ Utils.GetHash("Gender","clGender") ] = (( br, obj) =>
            {
                int cls = 0;
                cls = br.ReadInt32();
                if( cls == -1 )
                    obj.Gender = null;
                else
                if( cls == -2 )
                {
                    // An id of 0 always gives null, even if StaticObjects held an entry under 0,
                    // because the && stops before ContainsKey and the indexer are reached.
                    long id = br.ReadInt64();
                    if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                        obj.Gender = (clGender)ClassCreator.StaticObjects[id];
                    else
                        obj.Gender = null;
                }
                else
                if( br.ContainReadObject( cls ) )
                    obj.Gender = (clGender)br.GetReadObject( cls );
                else
                {
                    // The created object is assigned to obj.Gender before its body is read, so
                    // while DeserializeBinVersionSafe runs, obj.Gender already points at the
                    // partly filled instance.
                    obj.Gender = ClassCreator.Create( br.ReadString()) as clGender;
                    // When Create returns null or as rejects the result, Gender stays null and
                    // neither registration nor the body read happens.
                    if( obj.Gender != null )
                    {
                        br.AddToReadObject( cls, obj.Gender );
                        obj.Gender.DeserializeBinVersionSafe( br );
                    }
                }
            } );
            // OriginNeeds holds other clOrigin objects. Reading one element can therefore call
            // DeserializeBinVersionSafe on a nested clOrigin, so loading one origin may load
            // others in full from the same stream.
            ReadField[ Utils.GetHash("OriginNeeds","List<clOrigin>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.OriginNeeds = null;
                else
                {
                    obj.OriginNeeds = new List<clOrigin>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.OriginNeeds.Add( (clOrigin)null);
                        else
                        if( cls == -2 )
                        {
                            // StaticObjects is one store shared by every element kind in this
                            // file. The id alone selects the object, and the cast alone decides
                            // whether it fits this list.
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.OriginNeeds.Add( (clOrigin)ClassCreator.StaticObjects[id]);
                            else
                                obj.OriginNeeds.Add( (clOrigin)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.OriginNeeds.Add( (clOrigin)br.GetReadObject( cls ));
                        else
                        {
                            // The type name must name clOrigin or a class derived from it.
                            // Anything else passes through as to a null entry.
                            clOrigin item = ClassCreator.Create( br.ReadString()) as clOrigin;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.OriginNeeds.Add( item );
                        }
                    }
                }
            } );
            // OriginRestrict is read the same way as OriginNeeds but into its own list. Both read
            // tags through the same br, so an origin already registered while reading OriginNeeds
            // can come back here as that same instance.
            ReadField[ Utils.GetHash("OriginRestrict","List<clOrigin>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.OriginRestrict = null;
                else
                {
                    obj.OriginRestrict = new List<clOrigin>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        // The tag values -1 and -2 are reserved before the reader is asked
                        // anything. Only tags outside those two reach ContainReadObject.
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.OriginRestrict.Add( (clOrigin)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.OriginRestrict.Add( (clOrigin)ClassCreator.StaticObjects[id]);
                            else
                                obj.OriginRestrict.Add( (clOrigin)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.OriginRestrict.Add( (clOrigin)br.GetReadObject( cls ));
                        else
                        {
                            clOrigin item = ClassCreator.Create( br.ReadString()) as clOrigin;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.OriginRestrict.Add( item );
                        }
                    }
                }
            } );
            // Stats has its own key, separate from MinStats and MaxStats below, so each of the
            // three clStat lists is filled only from its own entry in the stream.
            ReadField[ Utils.GetHash("Stats","List<clStat>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Stats = null;
                else
                {
                    obj.Stats = new List<clStat>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.Stats.Add( (clStat)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.Stats.Add( (clStat)ClassCreator.StaticObjects[id]);
                            else
                                obj.Stats.Add( (clStat)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.Stats.Add( (clStat)br.GetReadObject( cls ));
                        else
                        {
                            // The type-name string is present only on this path. The bytes an
                            // element takes therefore depend on whether its tag was seen earlier
                            // in the stream.
                            clStat item = ClassCreator.Create( br.ReadString()) as clStat;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.Stats.Add( item );
                        }
                    }
                }
            } );
            // Count and chance values like this are plain Int32 with no tag. Any value, including
            // a negative one, is stored unchanged.
            ReadField[ Utils.GetHash("StatRolls","int") ] = (( br, obj) =>
            {
                obj.StatRolls = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("StatChance","int") ] = (( br, obj) =>
            {
                obj.StatChance = br.ReadInt32();
            } );
            // A clPerk list in the same tagged layout. Null elements written to the stream stay as
            // null entries, so code that walks Perks after loading must allow for them.
            ReadField[ Utils.GetHash("Perks","List<clPerk>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Perks = null;
                else
                {
                    obj.Perks = new List<clPerk>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.Perks.Add( (clPerk)null);
                        else
                        if( cls == -2 )
                        {
                            // As in every list here, id 0 and unknown ids both become null
                            // entries. After loading there is no way to tell which of the two
                            // cases happened.
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.Perks.Add( (clPerk)ClassCreator.StaticObjects[id]);
                            else
                                obj.Perks.Add( (clPerk)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.Perks.Add( (clPerk)br.GetReadObject( cls ));
                        else
                        {
                            clPerk item = ClassCreator.Create( br.ReadString()) as clPerk;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.Perks.Add( item );
                        }
                    }
                }
            } );
            // Read as a single Int32; nothing ties it to the number of entries in Perks.
            ReadField[ Utils.GetHash("PerkRolls","int") ] = (( br, obj) =>
            {
                obj.PerkRolls = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("PerkChance","int") ] = (( br, obj) =>
            {
                obj.PerkChance = br.ReadInt32();
            } );
            // Skills follows the same layout. A list that was null when written comes back null,
            // not empty, because the -1 count is checked before any list is built.
            ReadField[ Utils.GetHash("Skills","List<clSkill>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Skills = null;
                else
                {
                    obj.Skills = new List<clSkill>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.Skills.Add( (clSkill)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.Skills.Add( (clSkill)ClassCreator.StaticObjects[id]);
                            else
                                obj.Skills.Add( (clSkill)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.Skills.Add( (clSkill)br.GetReadObject( cls ));
                        else
                        {
                            // ClassCreator.Create receives the type name exactly as read. Whether
                            // an unknown name gives null or fails inside Create is decided there,
                            // and only a null result is handled here.
                            clSkill item = ClassCreator.Create( br.ReadString()) as clSkill;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.Skills.Add( item );
                        }
                    }
                }
            } );
            ReadField[ Utils.GetHash("SkillRolls","int") ] = (( br, obj) =>
            {
                obj.SkillRolls = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("SkillChance","int") ] = (( br, obj) =>
            {
                obj.SkillChance = br.ReadInt32();
            } );
            // Crafts elements first met under a tag in another field of the same stream are not
            // read again here. The reader returns the earlier instance, so one clCraft can appear
            // in several lists.
            ReadField[ Utils.GetHash("Crafts","List<clCraft>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Crafts = null;
                else
                {
                    obj.Crafts = new List<clCraft>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.Crafts.Add( (clCraft)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.Crafts.Add( (clCraft)ClassCreator.StaticObjects[id]);
                            else
                                obj.Crafts.Add( (clCraft)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.Crafts.Add( (clCraft)br.GetReadObject( cls ));
                        else
                        {
                            // Create must yield a clCraft or a subclass for the item to be kept;
                            // otherwise a null entry is added without reading a body.
                            clCraft item = ClassCreator.Create( br.ReadString()) as clCraft;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.Crafts.Add( item );
                        }
                    }
                }
            } );
            ReadField[ Utils.GetHash("CraftRolls","int") ] = (( br, obj) =>
            {
                obj.CraftRolls = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("CraftChance","int") ] = (( br, obj) =>
            {
                obj.CraftChance = br.ReadInt32();
            } );
            // A count of -1 and a count of 0 are kept apart. A null AllowedLocations list and one
            // written with no entries stay distinguishable after loading.
            ReadField[ Utils.GetHash("AllowedLocations","List<clLocationType>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.AllowedLocations = null;
                else
                {
                    obj.AllowedLocations = new List<clLocationType>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.AllowedLocations.Add( (clLocationType)null);
                        else
                        if( cls == -2 )
                        {
                            // Ids are Int64 while tags are Int32. The extra Int64 is read only
                            // after a -2 tag.
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.AllowedLocations.Add( (clLocationType)ClassCreator.StaticObjects[id]);
                            else
                                obj.AllowedLocations.Add( (clLocationType)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.AllowedLocations.Add( (clLocationType)br.GetReadObject( cls ));
                        else
                        {
                            clLocationType item = ClassCreator.Create( br.ReadString()) as clLocationType;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.AllowedLocations.Add( item );
                        }
                    }
                }
            } );
            // NeedSublocation and NewLocation both hold a clLocationType. If the stream gives them
            // the same static id, or the same tag, both fields end up referring to one object.
            ReadField[ Utils.GetHash("NeedSublocation","clLocationType") ] = (( br, obj) =>
            {
                int cls = 0;
                cls = br.ReadInt32();
                if( cls == -1 )
                    obj.NeedSublocation = null;
                else
                if( cls == -2 )
                {
                    // As with every -2 tag here, an id of 0 or an id absent from StaticObjects
                    // leaves the field null.
                    long id = br.ReadInt64();
                    if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                        obj.NeedSublocation = (clLocationType)ClassCreator.StaticObjects[id];
                    else
                        obj.NeedSublocation = null;
                }
                else
                if( br.ContainReadObject( cls ) )
                    obj.NeedSublocation = (clLocationType)br.GetReadObject( cls );
                else
                {
                    // Assigned before registration and body read, matching the order used for
                    // Gender.
                    obj.NeedSublocation = ClassCreator.Create( br.ReadString()) as clLocationType;
                    if( obj.NeedSublocation != null )
                    {
                        br.AddToReadObject( cls, obj.NeedSublocation );
                        obj.NeedSublocation.DeserializeBinVersionSafe( br );
                    }
                }
            } );
            // NeedBiome is a single clBiomeType reference read with the shared tag scheme.
            ReadField[ Utils.GetHash("NeedBiome","clBiomeType") ] = (( br, obj) =>
            {
                int cls = 0;
                cls = br.ReadInt32();
                if( cls == -1 )
                    obj.NeedBiome = null;
                else
                if( cls == -2 )
                {
                    // The static lookup falls back to null without any signal, so after loading a
                    // null NeedBiome may come from a -1 tag, an id of 0, or an id not present in
                    // StaticObjects.
                    long id = br.ReadInt64();
                    if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                        obj.NeedBiome = (clBiomeType)ClassCreator.StaticObjects[id];
                    else
                        obj.NeedBiome = null;
                }
                else
                if( br.ContainReadObject( cls ) )
                    obj.NeedBiome = (clBiomeType)br.GetReadObject( cls );
                else
                {
                    // as yields null when the created object is not a clBiomeType, and then no
                    // body is read for this field.
                    obj.NeedBiome = ClassCreator.Create( br.ReadString()) as clBiomeType;
                    if( obj.NeedBiome != null )
                    {
                        br.AddToReadObject( cls, obj.NeedBiome );
                        obj.NeedBiome.DeserializeBinVersionSafe( br );
                    }
                }
            } );
            // NewLocation uses the same steps as NeedSublocation.
            ReadField[ Utils.GetHash("NewLocation","clLocationType") ] = (( br, obj) =>
            {
                int cls = 0;
                cls = br.ReadInt32();
                if( cls == -1 )
                    obj.NewLocation = null;
                else
                if( cls == -2 )
                {
                    long id = br.ReadInt64();
                    if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                        obj.NewLocation = (clLocationType)ClassCreator.StaticObjects[id];
                    else
                        obj.NewLocation = null;
                }
                else
                if( br.ContainReadObject( cls ) )
                    obj.NewLocation = (clLocationType)br.GetReadObject( cls );
                else
                {
                    // Create must produce a clLocationType or a subclass for as to keep it;
                    // otherwise NewLocation stays null and its body is not read.
                    obj.NewLocation = ClassCreator.Create( br.ReadString()) as clLocationType;
                    if( obj.NewLocation != null )
                    {
                        br.AddToReadObject( cls, obj.NewLocation );
                        obj.NewLocation.DeserializeBinVersionSafe( br );
                    }
                }
            } );
            // Cast from Int32 to eVisibility without a range check, as with Time.
            ReadField[ Utils.GetHash("TalentState","eVisibility") ] = (( br, obj) =>
            {
                obj.TalentState = (eVisibility)br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("TalentRevealed","bool") ] = (( br, obj) =>
            {
                // Booleans carry no tag; br.ReadBool decides how many bytes this takes.
                obj.TalentRevealed = br.ReadBool();
            } );
            ReadField[ Utils.GetHash("Proceed","bool") ] = (( br, obj) =>
            {
                obj.Proceed = br.ReadBool();
            } );
            // FaceParts holds clFacePartProbability objects in the tagged list layout. The same
            // element may appear more than once if the stream repeats a tag.
            ReadField[ Utils.GetHash("FaceParts","List<clFacePartProbability>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.FaceParts = null;
                else
                {
                    obj.FaceParts = new List<clFacePartProbability>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.FaceParts.Add( (clFacePartProbability)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.FaceParts.Add( (clFacePartProbability)ClassCreator.StaticObjects[id]);
                            else
                                obj.FaceParts.Add( (clFacePartProbability)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.FaceParts.Add( (clFacePartProbability)br.GetReadObject( cls ));
                        else
                        {
                            clFacePartProbability item = ClassCreator.Create( br.ReadString()) as clFacePartProbability;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.FaceParts.Add( item );
                        }
                    }
                }
            } );
            // Enum lists have no per-element tags. After the count, each element is one Int32, so
            // a count of 3 consumes exactly three more Int32 values. A count of -1 again gives a
            // null list.
            ReadField[ Utils.GetHash("Groups","List<eOriginGroup>") ] = (( br, obj) =>
            {
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Groups = null;
                else
                {
                    obj.Groups = new List<eOriginGroup>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        // Each value is cast without a range check, so unknown numbers are kept as
                        // raw eOriginGroup values.
                        obj.Groups.Add( (eOriginGroup)br.ReadInt32() );
                    }
                }
            } );
            // RestrictedGroups uses the same untagged layout. Duplicate values in the stream are
            // kept, because they are appended to a List and not collected into a set.
            ReadField[ Utils.GetHash("RestrictedGroups","List<eOriginGroup>") ] = (( br, obj) =>
            {
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.RestrictedGroups = null;
                else
                {
                    obj.RestrictedGroups = new List<eOriginGroup>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        obj.RestrictedGroups.Add( (eOriginGroup)br.ReadInt32() );
                    }
                }
            } );
            // NeedGroups is read independently of Groups and RestrictedGroups. Nothing here checks
            // for overlap between the three.
            ReadField[ Utils.GetHash("NeedGroups","List<eOriginGroup>") ] = (( br, obj) =>
            {
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.NeedGroups = null;
                else
                {
                    obj.NeedGroups = new List<eOriginGroup>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        obj.NeedGroups.Add( (eOriginGroup)br.ReadInt32() );
                    }
                }
            } );
            // ItemRolls is a plain Int32 read with no relation to the count of Items.
            ReadField[ Utils.GetHash("ItemRolls","int") ] = (( br, obj) =>
            {
                obj.ItemRolls = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("ItemChance","int") ] = (( br, obj) =>
            {
                obj.ItemChance = br.ReadInt32();
            } );
            // Items holds clLoot objects in the tagged list layout, keyed by "Items" and
            // "List<clLoot>".
            ReadField[ Utils.GetHash("Items","List<clLoot>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Items = null;
                else
                {
                    obj.Items = new List<clLoot>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.Items.Add( (clLoot)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.Items.Add( (clLoot)ClassCreator.StaticObjects[id]);
                            else
                                obj.Items.Add( (clLoot)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.Items.Add( (clLoot)br.GetReadObject( cls ));
                        else
                        {
                            // A null clLoot entry is added when Create gives something else,
                            // keeping Items at exactly count entries.
                            clLoot item = ClassCreator.Create( br.ReadString()) as clLoot;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.Items.Add( item );
                        }
                    }
                }
            } );
            // MoodChange is a signed Int32 stored as read.
            ReadField[ Utils.GetHash("MoodChange","int") ] = (( br, obj) =>
            {
                obj.MoodChange = br.ReadInt32();
            } );
            // Conditions is read into a new list each time. A stream that omits this field leaves
            // whatever Conditions held before, because only this lambda assigns it here.
            ReadField[ Utils.GetHash("Conditions","List<clCondition>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.Conditions = null;
                else
                {
                    obj.Conditions = new List<clCondition>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.Conditions.Add( (clCondition)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.Conditions.Add( (clCondition)ClassCreator.StaticObjects[id]);
                            else
                                obj.Conditions.Add( (clCondition)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.Conditions.Add( (clCondition)br.GetReadObject( cls ));
                        else
                        {
                            // Registration and body read for the condition happen in the same
                            // order as in the other lists: register, then read.
                            clCondition item = ClassCreator.Create( br.ReadString()) as clCondition;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.Conditions.Add( item );
                        }
                    }
                }
            } );
            ReadField[ Utils.GetHash("ConditionRolls","int") ] = (( br, obj) =>
            {
                obj.ConditionRolls = br.ReadInt32();
            } );
            ReadField[ Utils.GetHash("ConditionChance","int") ] = (( br, obj) =>
            {
                obj.ConditionChance = br.ReadInt32();
            } );
            // MinStats and MaxStats are separate lists of clStat. A static id shared with Stats
            // gives the very same object in each list, so a change made through one list shows up
            // everywhere that object is referenced.
            ReadField[ Utils.GetHash("MinStats","List<clStat>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.MinStats = null;
                else
                {
                    obj.MinStats = new List<clStat>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.MinStats.Add( (clStat)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.MinStats.Add( (clStat)ClassCreator.StaticObjects[id]);
                            else
                                obj.MinStats.Add( (clStat)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.MinStats.Add( (clStat)br.GetReadObject( cls ));
                        else
                        {
                            clStat item = ClassCreator.Create( br.ReadString()) as clStat;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.MinStats.Add( item );
                        }
                    }
                }
            } );
            // MaxStats is the final entry. Adding a field means adding a key whose GetHash name
            // and type text match the hash being looked up; otherwise that field has no reader in
            // this table.
            ReadField[ Utils.GetHash("MaxStats","List<clStat>") ] = (( br, obj) =>
            {
                int cls = 0;
                int count = 0;
                count = br.ReadInt32();
                if( count == -1 )
                    obj.MaxStats = null;
                else
                {
                    obj.MaxStats = new List<clStat>();
                    for( int i = 0 ; i < count ; i++ )
                    {
                        cls = br.ReadInt32();
                        if( cls == -1 )
                            obj.MaxStats.Add( (clStat)null);
                        else
                        if( cls == -2 )
                        {
                            long id = br.ReadInt64();
                            if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
                                obj.MaxStats.Add( (clStat)ClassCreator.StaticObjects[id]);
                            else
                                obj.MaxStats.Add( (clStat)null);
                        }
                        else
                        if( br.ContainReadObject( cls ) )
                            obj.MaxStats.Add( (clStat)br.GetReadObject( cls ));
                        else
                        {
                            // The cast, registration and body-read steps match MinStats, so
                            // MaxStats may share instances with it through tags or static ids.
                            clStat item = ClassCreator.Create( br.ReadString()) as clStat;
                            if( item != null )
                            {
                                br.AddToReadObject( cls, item );
                                item.DeserializeBinVersionSafe( br );
                            }
                            obj.MaxStats.Add( item );
                        }
                    }
                }
            } );
        }
    }
}
