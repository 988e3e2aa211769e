/*
 * Describes a book item: author and name are looked up from tag ids through TagValues, and the
 * book links a skill, a craft, a required craft and a list of knowledge entries to a level and a
 * fiction flag. A static constructor fills ReadField once with one reader delegate per serialized
 * field, each stored under two hash keys. Each reader pulls just its own field from a
 * GBufferReader into a given instance. A reference in the stream is read as null, as a static
 * object looked up by id, as an object already read from the same buffer, or as a new object
 * created from a type name and then deserialized. CopyFrom copies the serialized values one field
 * at a time without cloning the referenced objects or lists.
 */
namespace LogicEngine

{
    //--------------------- clbook ---------------------

    public partial class clBookType : clItemType, ISerializeBin
    {
        /// <summary>
        /// Как аннонимный тип, имя объекта тут, но так же имеет свойство ID, клон объекта не имеет ID, на клиенте полностью клиентские иденфикаторы
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Returns the public clBookType_ObjectID field, so it gives whatever value was last
        /// assigned there, or 0 on a fresh object.
        /// </summary>
        public override long Static_ObjectID { get { return clBookType_ObjectID; } }

        /// <summary>
        /// Созданные объекты ClassCreator.NewObject
        /// </summary>
        public static System.Action<clBookType> OnObjectCreated;

        /// <summary>
        /// Plain public field with no initializer; neither the readers registered below nor
        /// CopyFrom assign it, so a copied or deserialized book keeps its own value.
        /// </summary>
        public long clBookType_ObjectID; 

        // GetTag
        public DOnGetTagValue<clBookType> OnGetTag_Autor = null;
        /// <summary>
        /// Tag key for the author text. The Autor reader overwrites it from the stream, so this
        /// initial value holds only for objects that never read that field.
        /// </summary>
        public long Autor_TagID = 2572316612722736212;

       
        /// <summary>
        /// Read-only and computed on every get: no author string is stored, so changing Autor_TagID
        /// or the contents of TagValues changes what this returns.
        /// </summary>
        public string Autor
        {
            get
            {
                // With no hook set, the TagValues result is returned unchanged.
                if (OnGetTag_Autor == null)
                    return TagValues.GetValue(Autor_TagID);

                // The lookup always runs first; the hook then gets this book and the looked-up
                // value, and whatever it returns is used, so it can rewrite or replace the text
                // for each object.
                return OnGetTag_Autor(this, TagValues.GetValue(Autor_TagID));
            }
        } 

        // GetTag
        public DOnGetTagValue<clBookType> OnGetTag_Name = null;
        /// <summary>
        /// Same scheme as Autor_TagID: the Name reader replaces it during deserialization, and Name
        /// uses it as the TagValues key.
        /// </summary>
        public long Name_TagID = 6175196248188173176;

       
        /// <summary>
        /// Resolved like Autor, from Name_TagID on every get, with no cached text.
        /// </summary>
        public string Name
        {
            get
            {
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);

                // Same hook rule as Autor: OnGetTag_Name sees this book and the looked-up value
                // and decides the final text.
                return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        } 

       
        /// <summary>
        /// The Skill reader can set this to a shared static object, to an object already read from
        /// the same buffer, or to a new one, so several books may hold the same skill instance.
        /// </summary>
        public clSkillType Skill = null; 

        /// <summary>
        /// The Craft reader sets this with the same reference rules. It ends up null when the
        /// stream holds -1, a static id of 0 or one that is not registered, or a type name that
        /// does not create a clCraftType.
        /// </summary>
        public clCraftType Craft = null; 

        /// <summary>
        /// Starts as an empty list, but the KnowledgeList reader replaces it with a new list, or
        /// with null when the stored count is -1. Code that reads it after deserialization must
        /// allow for null.
        /// </summary>
        public System.Collections.Generic.List<clKnowledgeType> KnowledgeList = new System.Collections.Generic.List<clKnowledgeType>(); 

        /// <summary>
        /// Filled by its own reader with the same reference rules as Craft; both can point to the
        /// same object when the stream reuses a marker or names the same static id.
        /// </summary>
        public clCraftType NeedCraft = null; 

        /// <summary>
        /// Stays 0 until the Level reader or CopyFrom sets it. Exp is worked out from it on demand,
        /// so Exp follows any change here without a stored copy.
        /// </summary>
        public int Level = 0; 

        /// <summary>
        /// Mood reads this flag on every access: true gives 1, false gives 0.
        /// </summary>
        public bool IsFiction = false;

    // Вычисляемые Execute FalseIf

        public int Exp
        {
            get
            {
                // Recomputed on every get as ((Level-1)*3+2)*CONST.EXP_FOR_LEVEL/2 with integer
                // division. With a constant of 100, Level 1 gives 100, Level 2 gives 5*100/2 =
                // 250, and the default Level 0 gives -1*100/2 = -50.
                return GetBookExp();
            }
        }
        public int Mood
        {
            get
            {
                // Depends only on IsFiction; Level has no effect on it.
                return GetMood();
            }
        }

            /// <summary>
            /// Shared by all instances and filled once by the static constructor. Each entry takes
            /// a reader and the target book and reads the bytes of one field from the reader's
            /// current position.
            /// </summary>
            static System.Collections.Generic.Dictionary<string, DReadclBookTypeField> ReadField;

        /// <summary>
        /// Instance field initializers of this class run before the base constructor. So when the
        /// handler fires, Autor_TagID, Name_TagID and the empty KnowledgeList are already set, but
        /// no values read from a stream or copied by CopyFrom are there yet.
        /// </summary>
        public clBookType() : base()
        {

            // The static handler is checked on every construction. With no subscriber nothing
            // happens; otherwise every subscriber gets each new book.
            if (OnObjectCreated != null)
                OnObjectCreated(this);

        }

        /// <summary>
        /// Adds no entries of its own, so the list holds only what the base implementation puts in
        /// it.
        /// </summary>
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            // goInDeep is passed on to the base call.
            base.GetFieldList(list, goInDeep);
        }

        /// <summary>
        /// Same pass-through as GetFieldList: the result depends entirely on the base class.
        /// </summary>
        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }



        /// <summary>
        /// Runs once before the type is first used, so ReadField is complete before any instance is
        /// built or any reader is looked up.
        /// </summary>
        static clBookType()
        {
            // The indexer assigns rather than adds, so a later registration with an equal key
            // overwrites an earlier one instead of throwing.
            ReadField = new System.Collections.Generic.Dictionary<string, DReadclBookTypeField>();

            // Receives each new delegate as part of the chained assignments; after the constructor
            // ends, only the dictionary entries keep the delegates.
            DReadclBookTypeField reader;


            
            // The chained assignment stores one delegate under two keys: one hashed from the field
            // and type names, one from a pair of numbers, and either key finds the same reader. A
            // single reference starts with an Int32 marker. -1 means null. -2 means an Int64 id
            // into ClassCreator.StaticObjects follows. A marker already seen means an object
            // already read. Any other value is followed by a type name and then the object body.
            ReadField[Utils.GetHash("Knowledge", "clKnowledgeType")] = ReadField[Utils.GetHash(6918239668136731340L, 5206769749451363097L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                // Example: a marker of -1 leaves Knowledge null, and nothing more is read for this
                // field.
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Knowledge = null; } else if (id == -2)
                {
                    // An id of 0, or one missing from StaticObjects, gives null instead of an
                    // exception; the cast still throws if the stored object is not a
                    // clKnowledgeType.
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[objID]; else obj.Knowledge = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Knowledge = (clKnowledgeType)br.GetReadObject(id); else
                {
                    // The marker has not been seen before in this buffer: the type name read next
                    // picks the class, and the as-cast turns a name of any other type into null.
                    obj.Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;

                    // When creation gives null, no body is read and the marker is not registered.
                    if (obj.Knowledge != null)
                    {
                        // Registering before the body is read lets a nested reference with the
                        // same marker, including one back to this object, resolve to the instance
                        // being built instead of creating a second one.
                        br.AddToReadObject(id, obj.Knowledge);
                        // Reads the object's own fields from the current buffer position, so its
                        // bytes must follow the type name directly.
                        obj.Knowledge.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // Same single-reference format as Knowledge, written into Rarity.
            ReadField[Utils.GetHash("Rarity", "clRarity")] = ReadField[Utils.GetHash(3927949533628516919L, 8611596524963923615L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Rarity = null; } else if (id == -2)
                {
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Rarity = (clRarity)ClassCreator.StaticObjects[objID]; else obj.Rarity = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Rarity = (clRarity)br.GetReadObject(id); else
                {
                    obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;

                    if (obj.Rarity != null)
                    {
                        br.AddToReadObject(id, obj.Rarity);
                        obj.Rarity.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // List format: an Int32 count, with -1 for a null list, then that many element
            // entries, each in the single-reference format used by Knowledge.
            ReadField[Utils.GetHash("Groups", "List<clItemGroup>")] = ReadField[Utils.GetHash(6876495394723114435L, 6719989662309351103L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                // A count of 0 gives an empty list, not null; the local id is reused for each
                // element marker.
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.Groups = null; } else
                {
                    // A new list is made on every read, so any earlier Groups list on the object
                    // is dropped, not appended to.
                    obj.Groups = new System.Collections.Generic.List<clItemGroup>();

                    for (int i = 0; i < curSize; i++)
                    {
                        // Every branch adds exactly one entry, null ones included, so the list
                        // length always equals the stored count.
                        id = br.ReadInt32(); if (id == -1) { obj.Groups.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.Groups.Add((clItemGroup)ClassCreator.StaticObjects[objID]); else obj.Groups.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Groups.Add((clItemGroup)br.GetReadObject(id)); else
                        {
                            // A type name that does not create a clItemGroup gives null here, and
                            // that null is still added below.
                            clItemGroup newObj = ClassCreator.Create(br.ReadString()) as clItemGroup;

                            if (newObj != null)
                            {
                                // Registered before its body is read, for the same reason as in
                                // the Knowledge reader.
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            // Added only after its body has been read, so the element is complete
                            // when it enters the list.
                            obj.Groups.Add(newObj);
                        }
                    }
                }
            };
             
            // Single-reference format, written into Legal.
            ReadField[Utils.GetHash("Legal", "clItemLegal")] = ReadField[Utils.GetHash(1567965853635503108L, 7314558975512659189L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Legal = null; } else if (id == -2)
                {
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Legal = (clItemLegal)ClassCreator.StaticObjects[objID]; else obj.Legal = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Legal = (clItemLegal)br.GetReadObject(id); else
                {
                    obj.Legal = ClassCreator.Create(br.ReadString()) as clItemLegal;

                    if (obj.Legal != null)
                    {
                        br.AddToReadObject(id, obj.Legal);
                        obj.Legal.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // List format as for Groups, filled with clRarity elements. The same rarity object can
            // appear both here and in Rarity when the stream reuses a marker.
            ReadField[Utils.GetHash("IngredientRarity", "List<clRarity>")] = ReadField[Utils.GetHash(541134004433194978L, 8611596524963923615L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.IngredientRarity = null; } else
                {
                    obj.IngredientRarity = new System.Collections.Generic.List<clRarity>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.IngredientRarity.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.IngredientRarity.Add((clRarity)ClassCreator.StaticObjects[objID]); else obj.IngredientRarity.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.IngredientRarity.Add((clRarity)br.GetReadObject(id)); else
                        {
                            clRarity newObj = ClassCreator.Create(br.ReadString()) as clRarity;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.IngredientRarity.Add(newObj);
                        }
                    }
                }
            };
             
            // Single-reference format, written into Slot.
            ReadField[Utils.GetHash("Slot", "clEquipmentSlot")] = ReadField[Utils.GetHash(531669471187095830L, 8530061676266133469L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Slot = null; } else if (id == -2)
                {
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Slot = (clEquipmentSlot)ClassCreator.StaticObjects[objID]; else obj.Slot = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Slot = (clEquipmentSlot)br.GetReadObject(id); else
                {
                    obj.Slot = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;

                    if (obj.Slot != null)
                    {
                        br.AddToReadObject(id, obj.Slot);
                        obj.Slot.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // List format as for Groups, with clIngredientPropertyType elements.
            ReadField[Utils.GetHash("StableIngredientProps", "List<clIngredientPropertyType>")] = ReadField[Utils.GetHash(6810156675442324736L, 991488818885751127L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.StableIngredientProps = null; } else
                {
                    obj.StableIngredientProps = new System.Collections.Generic.List<clIngredientPropertyType>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.StableIngredientProps.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.StableIngredientProps.Add((clIngredientPropertyType)ClassCreator.StaticObjects[objID]); else obj.StableIngredientProps.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.StableIngredientProps.Add((clIngredientPropertyType)br.GetReadObject(id)); else
                        {
                            clIngredientPropertyType newObj = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.StableIngredientProps.Add(newObj);
                        }
                    }
                }
            };
             
            // Plain value fields read a fixed-size value with no marker, so they have no null
            // case; this one reads a float.
            ReadField[Utils.GetHash("StorageSpace", "float")] = ReadField[Utils.GetHash(7188447057010063437L, 10L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.StorageSpace = br.ReadFloat();
            };
             
            // Int32 value. Durability, SpoilChance and EnergyCost below are read the same way.
            ReadField[Utils.GetHash("Price", "int")] = ReadField[Utils.GetHash(180846037370885288L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.Price = br.ReadInt32();
            };
             
            ReadField[Utils.GetHash("Durability", "int")] = ReadField[Utils.GetHash(811359377067307169L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.Durability = br.ReadInt32();
            };
             
            ReadField[Utils.GetHash("SpoilChance", "int")] = ReadField[Utils.GetHash(6882214408635466246L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.SpoilChance = br.ReadInt32();
            };
             
            ReadField[Utils.GetHash("EnergyCost", "int")] = ReadField[Utils.GetHash(4279778539815389110L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.EnergyCost = br.ReadInt32();
            };
             
            // List format as for Groups, with clBiomeType elements.
            ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(6269821322869500314L, 7963073074583192681L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.Biomes = null; } else
                {
                    obj.Biomes = new System.Collections.Generic.List<clBiomeType>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.Biomes.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[objID]); else obj.Biomes.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Biomes.Add((clBiomeType)br.GetReadObject(id)); else
                        {
                            clBiomeType newObj = ClassCreator.Create(br.ReadString()) as clBiomeType;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.Biomes.Add(newObj);
                        }
                    }
                }
            };
             
            // List format as for Groups, with clLocationType elements.
            ReadField[Utils.GetHash("Locations", "List<clLocationType>")] = ReadField[Utils.GetHash(8215376362005552531L, 7602695188719878047L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.Locations = null; } else
                {
                    obj.Locations = new System.Collections.Generic.List<clLocationType>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.Locations.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.Locations.Add((clLocationType)ClassCreator.StaticObjects[objID]); else obj.Locations.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.Locations.Add((clLocationType)br.GetReadObject(id)); else
                        {
                            clLocationType newObj = ClassCreator.Create(br.ReadString()) as clLocationType;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.Locations.Add(newObj);
                        }
                    }
                }
            };
             
            // Int32 value; LocationGen below is read the same way.
            ReadField[Utils.GetHash("BiomeGen", "int")] = ReadField[Utils.GetHash(4864701669955257453L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.BiomeGen = br.ReadInt32();
            };
             
            ReadField[Utils.GetHash("LocationGen", "int")] = ReadField[Utils.GetHash(307058847418285549L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.LocationGen = br.ReadInt32();
            };
             
            // List format as for Groups, with clFacePart elements.
            ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] = ReadField[Utils.GetHash(127016907092683931L, 7638995191707756206L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.FaceParts = null; } else
                {
                    obj.FaceParts = new System.Collections.Generic.List<clFacePart>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.FaceParts.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.FaceParts.Add((clFacePart)ClassCreator.StaticObjects[objID]); else obj.FaceParts.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.FaceParts.Add((clFacePart)br.GetReadObject(id)); else
                        {
                            clFacePart newObj = ClassCreator.Create(br.ReadString()) as clFacePart;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.FaceParts.Add(newObj);
                        }
                    }
                }
            };
             
            // Three separate Int32 parameters, each stored under its own keys.
            ReadField[Utils.GetHash("EffectParam1", "int")] = ReadField[Utils.GetHash(5957454454971628709L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.EffectParam1 = br.ReadInt32();
            };
             
            ReadField[Utils.GetHash("EffectParam2", "int")] = ReadField[Utils.GetHash(2210459705224855127L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.EffectParam2 = br.ReadInt32();
            };
             
            ReadField[Utils.GetHash("EffectParam3", "int")] = ReadField[Utils.GetHash(8623585643427069943L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.EffectParam3 = br.ReadInt32();
            };
             
            // Reads the Int64 ID. GetKnowledgeList and Finished use this value as the key into
            // their dictionaries, so a different ID changes which entries they find.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.ID = br.ReadInt64();
            };
             
            // List format as for Groups, with clAbilityItem elements.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.AbItems = null; } else
                {
                    obj.AbItems = new System.Collections.Generic.List<clAbilityItem>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.AbItems.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objID]); else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(id)); else
                        {
                            clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.AbItems.Add(newObj);
                        }
                    }
                }
            };
             
            // Stores only the tag id, not the text; Autor turns it into text later through
            // TagValues.
            ReadField[Utils.GetHash("Autor", "long")] = ReadField[Utils.GetHash(2572316612722736212L, 8L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.Autor_TagID = br.ReadInt64();
            };
             
            // Same as the Autor reader, but for Name_TagID.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(6175196248188173176L, 8L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.Name_TagID = br.ReadInt64();
            };
             
            // Single-reference format, written into Skill.
            ReadField[Utils.GetHash("Skill", "clSkillType")] = ReadField[Utils.GetHash(4157530020314983936L, 2468577795889826115L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Skill = null; } else if (id == -2)
                {
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Skill = (clSkillType)ClassCreator.StaticObjects[objID]; else obj.Skill = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Skill = (clSkillType)br.GetReadObject(id); else
                {
                    obj.Skill = ClassCreator.Create(br.ReadString()) as clSkillType;

                    if (obj.Skill != null)
                    {
                        br.AddToReadObject(id, obj.Skill);
                        obj.Skill.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // Single-reference format, written into Craft.
            ReadField[Utils.GetHash("Craft", "clCraftType")] = ReadField[Utils.GetHash(9057492831832813534L, 3099227842523268287L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Craft = null; } else if (id == -2)
                {
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Craft = (clCraftType)ClassCreator.StaticObjects[objID]; else obj.Craft = null;
                }
                else if (br.ContainReadObject(id))
                    obj.Craft = (clCraftType)br.GetReadObject(id); else
                {
                    obj.Craft = ClassCreator.Create(br.ReadString()) as clCraftType;

                    if (obj.Craft != null)
                    {
                        br.AddToReadObject(id, obj.Craft);
                        obj.Craft.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // List format as for Groups. This replaces the list made by the field initializer, or
            // sets it to null when the count is -1.
            ReadField[Utils.GetHash("KnowledgeList", "List<clKnowledgeType>")] = ReadField[Utils.GetHash(6175154770579337967L, 5206769749451363097L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; int curSize = br.ReadInt32(); if (curSize == -1) { obj.KnowledgeList = null; } else
                {
                    obj.KnowledgeList = new System.Collections.Generic.List<clKnowledgeType>();

                    for (int i = 0; i < curSize; i++)
                    {
                        id = br.ReadInt32(); if (id == -1) { obj.KnowledgeList.Add(null); } else if (id == -2)
                        {
                            long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj.KnowledgeList.Add((clKnowledgeType)ClassCreator.StaticObjects[objID]); else obj.KnowledgeList.Add(null);
                        }
                        else if (br.ContainReadObject(id))
                            obj.KnowledgeList.Add((clKnowledgeType)br.GetReadObject(id)); else
                        {
                            clKnowledgeType newObj = ClassCreator.Create(br.ReadString()) as clKnowledgeType;

                            if (newObj != null)
                            {
                                br.AddToReadObject(id, newObj);
                                newObj.DeserializeBinVersionSafe(br);
                            }

                            obj.KnowledgeList.Add(newObj);
                        }
                    }
                }
            };
             
            // Single-reference format for NeedCraft; it and Craft have separate entries even
            // though both hold clCraftType.
            ReadField[Utils.GetHash("NeedCraft", "clCraftType")] = ReadField[Utils.GetHash(8913404129921580652L, 3099227842523268287L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                int id = 0; id = br.ReadInt32(); if (id == -1) { obj.NeedCraft = null; } else if (id == -2)
                {
                    long objID = br.ReadInt64(); if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.NeedCraft = (clCraftType)ClassCreator.StaticObjects[objID]; else obj.NeedCraft = null;
                }
                else if (br.ContainReadObject(id))
                    obj.NeedCraft = (clCraftType)br.GetReadObject(id); else
                {
                    obj.NeedCraft = ClassCreator.Create(br.ReadString()) as clCraftType;

                    if (obj.NeedCraft != null)
                    {
                        br.AddToReadObject(id, obj.NeedCraft);
                        obj.NeedCraft.DeserializeBinVersionSafe(br);
                    }
                }
            };
             
            // Int32 read into Level, which GetBookExp and therefore Exp use.
            ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(8913331518773768301L, 1L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.Level = br.ReadInt32();
            };
             
            // Reads a bool into IsFiction, which decides Mood.
            ReadField[Utils.GetHash("IsFiction", "bool")] = ReadField[Utils.GetHash(9201163909686907530L, 3L)] = reader = (GBufferReader br, clBookType obj) =>
            {
                obj.IsFiction = br.ReadBool();
            };

        }



        /// <summary>
        /// Копирует только сериализуемые данные
        /// </summary>
        public void CopyFrom(clBookType obj)
        {
            // A null source leaves every field of this book unchanged.
            if (obj == null) return;

            // Copies references, not contents: lists such as Groups and KnowledgeList become the
            // same instances on both books, so a change made through one shows on the other. Image
            // is copied even though it has no reader above. Autor_TagID, Name_TagID,
            // clBookType_ObjectID, EditorObjectName and the tag hooks are not copied, so the
            // target keeps its own author and name.
            this.Knowledge = obj.Knowledge; this.Rarity = obj.Rarity; this.Groups = obj.Groups; this.Legal = obj.Legal; this.IngredientRarity = obj.IngredientRarity; this.Slot = obj.Slot; this.StableIngredientProps = obj.StableIngredientProps; this.StorageSpace = obj.StorageSpace; this.Price = obj.Price; this.Durability = obj.Durability; this.SpoilChance = obj.SpoilChance; this.EnergyCost = obj.EnergyCost; this.Biomes = obj.Biomes; this.Locations = obj.Locations; this.BiomeGen = obj.BiomeGen; this.LocationGen = obj.LocationGen; this.FaceParts = obj.FaceParts; this.EffectParam1 = obj.EffectParam1; this.EffectParam2 = obj.EffectParam2; this.EffectParam3 = obj.EffectParam3; this.Image = obj.Image; this.ID = obj.ID; this.AbItems = obj.AbItems; this.Skill = obj.Skill; this.Craft = obj.Craft; this.KnowledgeList = obj.KnowledgeList; this.NeedCraft = obj.NeedCraft; this.Level = obj.Level; this.IsFiction = obj.IsFiction; ;
        }

        /// <summary>
        /// The finalizer body is empty; having a finalizer at all means the runtime queues each
        /// instance for finalization before reclaiming it.
        /// </summary>
        ~clBookType()
        {

        }
    }

    //--------------------- clbook ---------------------

}
