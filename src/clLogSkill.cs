/*
 * Records how far a skill's theory and practice levels and experience moved from a captured
 * starting point, and carries that record through several persistence formats. A constructor takes
 * a clSkill's numbers as the base values. AddChange then turns the skill's current values into
 * gains, or folds another record's gains into this one, and IsModified reports whether any gain is
 * nonzero. The rest of the class writes and reads the same set of fields in four forms: a compact
 * binary stream, a tagged binary stream that tolerates added or removed fields, a FileStringSaver
 * item stream and a GStringWriter tree; it also applies mod patches. All four writers emit a
 * static child as its ID and any other child in full once, with later references by hash.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Obj, Value, LogID, Gender, NotStackable, ID, EventBlocks and AbItems are used here but come
    /// from the base type. The eight counters declared here pair a Base snapshot with a Gain delta,
    /// for theory and for practice, each split into level and experience.
    /// </summary>
    public class clLogSkill : clLogObjectLinked, ISerializeBin
    {
        /// <summary>
        /// Raised only by the parameterless constructor, so records made by the clSkill constructor
        /// or the copying constructor do not trigger it. DeserializeObject,
        /// DeserializeObjectVersionSafe and Deserialize(string, ...) do trigger it, because each
        /// starts from the parameterless constructor before filling any field.
        /// </summary>
        public static Action<clLogSkill> OnObjectCreated;
        
        /// <summary>
        /// Theory level and experience. The Base values are the snapshot taken by the clSkill
        /// constructor. The Gain values are deltas against them, overwritten by AddChange(clSkill)
        /// or accumulated by AddChange(clLogSkill).
        /// </summary>
        public int TheoryLevelBase = 0;
        public int TheoryLevelGain = 0;
        public int TheoryExpBase = 0;
        public int TheoryExpGain = 0;
        
        /// <summary>
        /// Practice counterparts of the theory fields, under the same base-plus-gain rule. For
        /// example, PracticeLevelBase 4 with PracticeLevelGain 2 means the skill stood at practice
        /// level 6 when the gain was last computed.
        /// </summary>
        public int PracticeLevelBase = 0;
        public int PracticeLevelGain = 0;
        public int PracticeExpBase = 0;
        public int PracticeExpGain = 0;

        /// <summary>
        /// Takes the skill's current numbers as the base and stores its SkillType in Obj. Every
        /// Gain stays at zero, so IsModified starts out false. This constructor does not raise
        /// OnObjectCreated.
        /// </summary>
        public clLogSkill(clSkill skill)
        {
            Obj = skill.SkillType;
            TheoryLevelBase = skill.Theory;
            TheoryExpBase = skill.TheoryExp;
            PracticeLevelBase = skill.Practice;
            PracticeExpBase = skill.PracticeExp;
        }

        /// <summary>
        /// Shows only the gains, never the bases. For example, a theory level gain of 1 with 40
        /// experience and no practice change prints "Theory Gain: 1 (40) Practice Gain: 0 (0)".
        /// </summary>
        public override string ToString()
        {
            return "Theory Gain: " + TheoryLevelGain + " (" + TheoryExpGain + 
                ") Practice Gain: " + PracticeLevelGain + " (" + PracticeExpGain + ")";
        }

        /// <summary>
        /// True as soon as any of the four gains differs from zero, whether positive or negative.
        /// The base values play no part, so a freshly constructed or cleared record reports false.
        /// </summary>
        public override bool IsModified()
        {
            return PracticeExpGain != 0 || PracticeLevelGain != 0 || TheoryExpGain != 0 || TheoryLevelGain != 0;
        }
        
        /// <summary>
        /// Overwrites the gains with current minus base rather than adding to them, so repeating
        /// the call with the same skill gives the same result. Example: TheoryLevelBase 3 and
        /// Skill.Theory 5 give TheoryLevelGain 2; a later call with Theory 4 resets it to 1. A
        /// current value below the base yields a negative gain.
        /// </summary>
        public void AddChange(clSkill Skill)
        {
            TheoryLevelGain = Skill.Theory - TheoryLevelBase;
            TheoryExpGain = Skill.TheoryExp - TheoryExpBase;
            PracticeLevelGain = Skill.Practice - PracticeLevelBase;
            PracticeExpGain = Skill.PracticeExp - PracticeExpBase;
        }

        /// <summary>
        /// Adds another record's gains onto this one and leaves this record's bases alone, merging
        /// two logged changes into one. Example: theory level gains of 2 and 3 combine to 5. The
        /// other record is only read, and its bases are ignored.
        /// </summary>
        public void AddChange(clLogSkill Skill)
        {
            TheoryLevelGain += Skill.TheoryLevelGain;
            TheoryExpGain += Skill.TheoryExpGain;
            PracticeLevelGain += Skill.PracticeLevelGain;
            PracticeExpGain += Skill.PracticeExpGain;
        }  

        #region "EditorOnly"
        /// <summary>
        /// No code in this class reads or writes this property. None of the serializers here
        /// include it, so it is lost on every save and load round trip.
        /// </summary>
        public override string EditorObjectName { get; set; }

        #endregion

        #region "Static_Value Object_code"
        /// <summary>
        /// Static identity of this record. Deserialize sets it when loading with isStatic and a
        /// StaticObjectID key present, and Static_ObjectID exposes it. Zero means not static, which
        /// is how this class's writers treat the same property on child objects.
        /// </summary>
        public long clLogSkill_ObjectID;

        public override long Static_ObjectID
        {
            get { return clLogSkill_ObjectID; }
        }

        /// <summary>
        /// Raises OnObjectCreated for each instance built this way, when a handler is attached; the
        /// other two constructors do not.
        /// </summary>
        public clLogSkill()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        #endregion

        /// <summary>
        /// Passes a literal false to the base, so the goInDeep argument has no effect at this
        /// level. Nothing of this class's own is added to the list.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);

        }

        /// <summary>
        /// Forwards goInDeep unchanged and adds nothing of its own.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clLogSkill()
        {
        }

        /// <summary>
        /// Copies every field from obj, including ID, and does nothing when obj is null. The
        /// EventBlocks and AbItems list references are assigned, not rebuilt, so adding to or
        /// removing from a list through either object shows in both. Contrast the copying
        /// constructor, which builds new lists and draws a fresh ID.
        /// </summary>
        public void CopyFrom(clLogSkill obj)
        {
            if (obj == null) return;

             EventBlocks = obj.EventBlocks;
               Obj = obj.Obj;
               Value = obj.Value;
               LogID = obj.LogID;
               Gender = obj.Gender;
               NotStackable = obj.NotStackable;
               ID = obj.ID;
               AbItems = obj.AbItems;
               TheoryLevelBase = obj.TheoryLevelBase;
               TheoryLevelGain = obj.TheoryLevelGain;
               TheoryExpBase = obj.TheoryExpBase;
               TheoryExpGain = obj.TheoryExpGain;
               PracticeLevelBase = obj.PracticeLevelBase;
               PracticeLevelGain = obj.PracticeLevelGain;
               PracticeExpBase = obj.PracticeExpBase;
               PracticeExpGain = obj.PracticeExpGain;
        }

        #region "Constructor"

    /// <summary>
    /// Copying constructor used by Clone. It builds new lists but keeps the same element objects
    /// for EventBlocks. AbItems entries whose Static_ObjectID is a key in
    /// ClassCreator.StaticObjects are shared; other items are duplicated through the clAbilityItem
    /// copying constructor. Null entries stay null at their index, so list positions match the
    /// source. A null obj leaves every field at its default.
    /// </summary>
    public clLogSkill(clLogSkill obj)
    {
        if (obj == null) return;
                    if (obj.EventBlocks != null)
            {
                EventBlocks = new List<clLogBlock>();
                for (int i = 0; i < obj.EventBlocks.Count; i++)
                {
                    if (obj.EventBlocks[i] != null)
                    {
                         EventBlocks.Add(obj.EventBlocks[i]);


                    }
                    else
                        EventBlocks.Add(default(clLogBlock));
                }
            }
            else
                EventBlocks = null;
                                if (obj.Obj != null)
                {
                    Obj = obj.Obj;
                }
                else
                    Obj = null;
                            Value = obj.Value;
    
                            LogID = obj.LogID;
    
                                if (obj.Gender != null)
                {
                    Gender = obj.Gender;
                }
                else
                    Gender = null;
                            NotStackable = obj.NotStackable;
            // ID is drawn from Uin.NewUIN rather than copied, so the clone carries its own ID
            // instead of the source's.
            ID = Uin.NewUIN;
            
                    if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                         // Registered static items are shared because they represent one global
                         // instance; duplicating them would detach the copy from that registry
                         // entry.
                         if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Non-static items get their own copy, so later edits to the clone's
                            // items do not reach the source's items.
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }

                    }
                    else
                        AbItems.Add(default(clAbilityItem));
                }
            }
            else
                AbItems = null;
                            TheoryLevelBase = obj.TheoryLevelBase;
    
                            TheoryLevelGain = obj.TheoryLevelGain;
    
                            TheoryExpBase = obj.TheoryExpBase;
    
                            TheoryExpGain = obj.TheoryExpGain;
    
                            PracticeLevelBase = obj.PracticeLevelBase;
    
                            PracticeLevelGain = obj.PracticeLevelGain;
    
                            PracticeExpBase = obj.PracticeExpBase;
    
                            PracticeExpGain = obj.PracticeExpGain;
    }
        #endregion

        /// <summary>
        /// Zeroes the eight counters of this class, then lets the base clear its own members. After
        /// this call IsModified returns false.
        /// </summary>
        public override void Clear()
        {
            TheoryLevelBase = 0;
            TheoryLevelGain = 0;
            TheoryExpBase = 0;
            TheoryExpGain = 0;
            PracticeLevelBase = 0;
            PracticeLevelGain = 0;
            PracticeExpBase = 0;
            PracticeExpGain = 0;
base.Clear();
        }

        /// <summary>
        /// Returns a new record built through the copying constructor, so it has a new ID and its
        /// own lists. See that constructor for which children are shared and which are duplicated.
        /// </summary>
        public clLogSkill Clone()
        {
            return new clLogSkill(this);
        }

        #region "Serialize/Deserialize Bin"
        /// <summary>
        /// Writes the compact binary form straight to fileName, replacing any existing file of that
        /// name.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Writes the same bytes as SerializeBin after passing them through Utils.CompressData.
        /// DeserializeFromBinFileZip reverses this.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Produces the compact binary form: the class name, then the fields in the fixed order
        /// that DeserializeBin(GBufferReader) expects. The writer, and with it its set of already
        /// saved hashes, exists only for this call, so back-references never span two calls.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compressed variant of SerializeBin; read it back with DeserializeBinZip.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the class name, then EventBlocks, Obj, Value, LogID, Gender, NotStackable, ID,
        /// AbItems and the eight counters with no field tags, so the reader must follow exactly
        /// this order. Each object reference is -1 for null, or -2 followed by a 64-bit static ID.
        /// Otherwise it is the object's HashID, followed by the object's own serialization only the
        /// first time this writer meets that hash.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clLogSkill");


            // A null list is written as -1. Any other list writes its count, then one reference
            // per element. An empty list writes 0 and nothing more, which keeps it distinct from
            // null when read back.
            if (EventBlocks == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(EventBlocks.Count);
                for (int i = 0; i < EventBlocks.Count; i++)
                {
                    if (EventBlocks[i] == null)
                    {
                        // A null element still takes a slot, so indices after it keep their
                        // positions on reading.
                        bw.Write(-1);
                    }
else
                    if (EventBlocks[i].Static_ObjectID != 0)
                    {
                        // A static object is stored by ID only. The reader looks the ID up in
                        // ClassCreator.StaticObjects and stores null when it is not registered
                        // there.
                        bw.Write(-2);
                        bw.Write(EventBlocks[i].Static_ObjectID);
                    }
                    else
                    {
                        // First occurrence of a non-static object: the hash is written and the
                        // object follows in full. A later occurrence in the same stream writes
                        // only the hash, so shared or cyclic references come back as one instance.
                        // Example: if AbItems holds the same item twice, the second entry is only
                        // its HashID.
                        int HashIDItem = EventBlocks[i].HashID;
                        bw.Write(HashIDItem);
                        if (!bw.ContainSavedObject(HashIDItem))
                        {

                            // The hash is recorded before recursing, so if the child leads back to
                            // itself the inner occurrence is written as a reference instead of
                            // recursing again.
                            bw.AddToSaveObject(HashIDItem);
                            EventBlocks[i].SerializeBin(bw);
                        }
                    }

                }
            }
            
            // Obj uses the same three-way reference encoding as the list elements.
            if (Obj == null)
            {
                bw.Write(-1);
            }
else
                if (Obj.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Obj.Static_ObjectID);
            }
            else
            {
                int HashID = Obj.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {

                    bw.AddToSaveObject(HashID);
                    Obj.SerializeBin(bw);
                }
            }
            // Value is read back with ReadInt32 and LogID with ReadInt64, so their declared types
            // must stay int and long for the byte layout to line up.
            bw.Write(Value);

            bw.Write(LogID);

            // Gender follows Obj's encoding; a Gender shared with another part of the stream is
            // written in full only once.
            if (Gender == null)
            {
                bw.Write(-1);
            }
else
                if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                int HashID = Gender.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {

                    bw.AddToSaveObject(HashID);
                    Gender.SerializeBin(bw);
                }
            }
            // NotStackable and ID sit between Gender and AbItems. This format has no field
            // markers, so moving or removing either shifts every later read.
            bw.Write(NotStackable);

            bw.Write(ID);


            // AbItems uses the same list encoding as EventBlocks.
            if (AbItems == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                    {
                        bw.Write(-1);
                    }
else
                    if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashIDItem = AbItems[i].HashID;
                        bw.Write(HashIDItem);
                        if (!bw.ContainSavedObject(HashIDItem))
                        {

                            bw.AddToSaveObject(HashIDItem);
                            AbItems[i].SerializeBin(bw);
                        }
                    }

                }
            }
            
            // The eight counters close the record, theory first, each base followed by its gain,
            // matching the reading order in DeserializeBin.
            bw.Write(TheoryLevelBase);

            bw.Write(TheoryLevelGain);

            bw.Write(TheoryExpBase);

            bw.Write(TheoryExpGain);

            bw.Write(PracticeLevelBase);

            bw.Write(PracticeLevelGain);

            bw.Write(PracticeExpBase);

            bw.Write(PracticeExpGain);

        }

        /// <summary>
        /// Writes the tagged, version-tolerant form to fileName, replacing any existing file.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Compressed variant; DeserializeFromBinFileVersionSafeZip reads it back.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Returns the tagged form as bytes, starting with the class name that the byte-array
        /// readers skip.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
  
        /// <summary>
        /// Tagged form passed through Utils.CompressData; DeserializeBinVersionSafeZip decompresses
        /// it before reading.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }


        /// <summary>
        /// Writes the class name and the field count, then each field as a tagged block: two hash
        /// strings from Utils.GetHash, an int slot holding the position just past the block, and
        /// the payload. DeserializeFieldVersionSafe routes each block by its tags and uses the end
        /// position to skip blocks it does not recognise. Fields can therefore be added, removed or
        /// reordered between versions without misaligning the stream.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clLogSkill"); //write class ID
            // Must equal the number of tagged blocks below, sixteen, because the reader runs its
            // loop exactly this many times. Adding or removing a field block means changing this
            // number too.
            bw.Write((int)(16));

            
            // Primary key for the block, computed from the constant pair that the static
            // constructor also registers for this field. Both places must use the same pair, or
            // the reader falls back to the name key and logs an error.
            bw.Write(Utils.GetHash(3392796192731368895L, 5893970538333971557L));
            // Second tag, built from the field name and type text. The reader tries it only when
            // the primary key is not registered.
            bw.Write(Utils.GetHash("EventBlocks", "List<clLogBlock>"));
            // oldpos marks the length slot of the current block and copos the end of its payload.
            // Both are reused for every block.
            int oldpos;
            int copos;
            oldpos = bw.Position; // save position count
            // Placeholder only: the value written here is overwritten once the payload's end is
            // known.
            bw.Write(oldpos);
    
            if (EventBlocks == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(EventBlocks.Count);
                for (int i = 0; i < EventBlocks.Count; i++)
                {
                    if (EventBlocks[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if (EventBlocks[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(EventBlocks[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashIDItem = EventBlocks[i].HashID;
                        bw.Write(HashIDItem);
                        if (!bw.ContainSavedObject(HashIDItem))
                        {
                            bw.AddToSaveObject(HashIDItem);
                            // Nested blocks use their own tagged form, so each carries a class
                            // name, a field count and tagged fields of its own.
                            EventBlocks[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // Back-patch: remember where the payload ended, seek back to the slot, write that end
            // position into it, then return to the end so the next block follows. Example: a slot
            // at offset 200 with a payload ending at 260 leaves 260 in the slot, and a reader that
            // cannot interpret the field jumps straight to 260.
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // Obj block: same layout as the EventBlocks block, with a single reference as payload.
            bw.Write(Utils.GetHash(4179900740334237546L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Obj", "BaseObject"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            if (Obj == null)
            {
                bw.Write(-1);
            }
            else
            if (Obj.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Obj.Static_ObjectID);
            }
            else
            {
                int HashID = Obj.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    // Recorded in the writer's saved set before the call, so a cycle through Obj
                    // ends in a hash reference.
                    Obj.SerializeBinVersionSafe(bw);
                }
            }

            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // Scalar blocks hold only the bare value between the slot and the back-patch.
            bw.Write(Utils.GetHash(8488077274640534975L, 1L));
            bw.Write(Utils.GetHash("Value", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(Value); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(5124422106784058935L, 8L));
            bw.Write(Utils.GetHash("LogID", "long"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(LogID); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // Gender block, encoded like Obj.
            bw.Write(Utils.GetHash(5667409354924776462L, 8179155949651958877L));
            bw.Write(Utils.GetHash("Gender", "clGender"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            if (Gender == null)
            {
                bw.Write(-1);
            }
            else
            if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                int HashID = Gender.HashID;
                bw.Write(HashID);
                if (!bw.ContainSavedObject(HashID))
                {
                    bw.AddToSaveObject(HashID);
                    Gender.SerializeBinVersionSafe(bw);
                }
            }

            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // NotStackable block; its handler reads it back with ReadBool.
            bw.Write(Utils.GetHash(3244391230360408675L, 3L));
            bw.Write(Utils.GetHash("NotStackable", "bool"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(NotStackable); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // ID block: the record's own ID goes out as a long.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(ID); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // AbItems block; it is written like EventBlocks, and each element is nested in its own
            // tagged form.
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            if (AbItems == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashIDItem = AbItems[i].HashID;
                        bw.Write(HashIDItem);
                        if (!bw.ContainSavedObject(HashIDItem))
                        {
                            bw.AddToSaveObject(HashIDItem);
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            // The eight counter blocks follow one pattern, and each is read back by an int handler
            // in ReadField registered under the same two keys.
            bw.Write(Utils.GetHash(6202658185888030717L, 1L));
            bw.Write(Utils.GetHash("TheoryLevelBase", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(TheoryLevelBase); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(3392805375874772761L, 1L));
            bw.Write(Utils.GetHash("TheoryLevelGain", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(TheoryLevelGain); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(4257496577545678897L, 1L));
            bw.Write(Utils.GetHash("TheoryExpBase", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(TheoryExpBase); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(8580558883159171599L, 1L));
            bw.Write(Utils.GetHash("TheoryExpGain", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(TheoryExpGain); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(3896815337785943205L, 1L));
            bw.Write(Utils.GetHash("PracticeLevelBase", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(PracticeLevelBase); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(1303135227862659401L, 1L));
            bw.Write(Utils.GetHash("PracticeLevelGain", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(PracticeLevelGain); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(7932040640719119809L, 1L));
            bw.Write(Utils.GetHash("PracticeExpBase", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(PracticeExpBase); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
                
            bw.Write(Utils.GetHash(5626590878963151457L, 1L));
            bw.Write(Utils.GetHash("PracticeExpGain", "int"));
            oldpos = bw.Position; // save position count
            bw.Write(oldpos);
    
            bw.Write(PracticeExpGain); 
            copos = bw.Position;
            bw.Position = oldpos;
            bw.Write(copos);
            bw.Position = copos;
            }

        /// <summary>
        /// Does nothing when the file is missing: no error is reported and every field keeps its
        /// current value.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Expects a file written by SerializeToBinFileZip and decompresses it before reading; a
        /// missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        

        /// <summary>
        /// The class-name string written by SerializeBin(GBufferWriter) is skipped before the
        /// fields are read.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Decompresses with Utils.DecompressData, then reads like DeserializeBin(byte[]), skipping
        /// the class name first.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] udata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(udata, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the fields in exactly the order SerializeBin(GBufferWriter) writes them. Each
        /// reference decodes as null (-1), a static lookup (-2 plus an ID), a back-reference to an
        /// object already read under that hash, or a new object whose class name comes next. The
        /// caller must already have consumed this record's own class name.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int code;
            int Count;
          
            // -1 restores a null list. Any other count builds a fresh list that replaces the
            // current one, so earlier entries are dropped, and 0 gives an empty list.
            Count = br.ReadInt32(); //Count reserved
            if (Count == -1) EventBlocks = null;
            else
            {
               EventBlocks = new List<clLogBlock> ();
               for(int i=0; i<Count; i++)
               {
                    code = br.ReadInt32();
                    if (code == -1) EventBlocks.Add(null);
                    else
                    if (code == -2)
                    {
                        // An ID of 0, or one missing from ClassCreator.StaticObjects, adds a null
                        // entry so the list length still equals the written count.
                        long ObjIDfi = br.ReadInt64();
                        if ((ObjIDfi != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjIDfi)))
                            EventBlocks.Add((clLogBlock)ClassCreator.StaticObjects[ObjIDfi]);
                        else
                            EventBlocks.Add(null);

                    }
                    else
                    if (br.ContainReadObject(code))
                    {
                        // Back-reference: the instance created earlier in this read is reused, so
                        // children that were shared before saving are still shared after loading.
                        EventBlocks.Add((clLogBlock)br.GetReadObject(code));
                    }
                   else
                   {
                       // New object: the class name selects the concrete type through
                       // ClassCreator.Create. The object is registered under its hash before its
                       // fields are read, so nested references back to it resolve to this same
                       // instance.
                       var obj = ClassCreator.Create(br.ReadString()) as clLogBlock;

                       if (obj != null)
                       {
                           br.AddToReadObject(code, obj);
                           obj.DeserializeBin(br);
                       }

                        EventBlocks.Add(obj);

                   }
               }
            }
                          // Obj is decoded with the same four cases as a list element.
                          code = br.ReadInt32();
              if (code == -1) Obj = null;
              else
              if (code == -2)
              {
                  long ObjID = br.ReadInt64();
                  if ((ObjID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjID)))
                      Obj = (BaseObject)ClassCreator.StaticObjects[ObjID];
                  else
                      Obj = null;
              }
              else
              if (br.ContainReadObject(code))
              {
                  Obj = (BaseObject)br.GetReadObject(code);
              }
              else
              {
                  Obj = ClassCreator.Create(br.ReadString()) as BaseObject;

                  if (Obj != null)
                  {
                      br.AddToReadObject(code, Obj);
                      Obj.DeserializeBin(br);
                  }
              }
                          // Value and LogID are bare int and long reads with no tag, matching the
                          // writer.
                          Value = br.ReadInt32();
            
                          LogID = br.ReadInt64();
            
                          // Gender uses the same reference decoding as Obj.
                          code = br.ReadInt32();
              if (code == -1) Gender = null;
              else
              if (code == -2)
              {
                  long ObjID = br.ReadInt64();
                  if ((ObjID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjID)))
                      Gender = (clGender)ClassCreator.StaticObjects[ObjID];
                  else
                      Gender = null;
              }
              else
              if (br.ContainReadObject(code))
              {
                  Gender = (clGender)br.GetReadObject(code);
              }
              else
              {
                  Gender = ClassCreator.Create(br.ReadString()) as clGender;

                  if (Gender != null)
                  {
                      br.AddToReadObject(code, Gender);
                      Gender.DeserializeBin(br);
                  }
              }
                          // NotStackable and ID come next, in the writer's order.
                          NotStackable = br.ReadBool();
            
                          ID = br.ReadInt64();
            
          
            // AbItems is read like EventBlocks, with clAbilityItem elements.
            Count = br.ReadInt32(); //Count reserved
            if (Count == -1) AbItems = null;
            else
            {
               AbItems = new List<clAbilityItem> ();
               for(int i=0; i<Count; i++)
               {
                    code = br.ReadInt32();
                    if (code == -1) AbItems.Add(null);
                    else
                    if (code == -2)
                    {
                        long ObjIDfi = br.ReadInt64();
                        if ((ObjIDfi != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjIDfi)))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjIDfi]);
                        else
                            AbItems.Add(null);

                    }
                    else
                    if (br.ContainReadObject(code))
                    {
                        AbItems.Add((clAbilityItem)br.GetReadObject(code));
                    }
                   else
                   {
                       var obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;

                       if (obj != null)
                       {
                           br.AddToReadObject(code, obj);
                           obj.DeserializeBin(br);
                       }

                        AbItems.Add(obj);

                   }
               }
            }
                          // The eight counters end the record in writing order.
                          TheoryLevelBase = br.ReadInt32();
            
                          TheoryLevelGain = br.ReadInt32();
            
                          TheoryExpBase = br.ReadInt32();
            
                          TheoryExpGain = br.ReadInt32();
            
                          PracticeLevelBase = br.ReadInt32();
            
                          PracticeLevelGain = br.ReadInt32();
            
                          PracticeExpBase = br.ReadInt32();
            
                          PracticeExpGain = br.ReadInt32();
                        }

        /// <summary>
        /// Reads a byte array produced by SerializeBin into a new record, skipping the class name
        /// first. The record is built with the parameterless constructor, so OnObjectCreated fires
        /// before any field is filled.
        /// </summary>
        public static clLogSkill DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// The reader must be positioned just past the class name.
        /// </summary>
        public static clLogSkill DeserializeObject(GBufferReader br)
        {
            clLogSkill obj = new clLogSkill();
            obj.DeserializeBin(br);
            return obj;
        }


        /// <summary>
        /// Reads the field count, then that many tagged blocks, in whatever order they appear. Any
        /// exception stops reading, is logged through Error.AddError with its message, and makes
        /// the method return false. Fields read before the failure keep their new values; the rest
        /// keep their old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool IsCompleted = true;
            try
            {
                // A stream from a different version may carry a different count. That still reads
                // correctly, because each block identifies itself and records where it ends.
                int cnt = br.ReadInt32();

                for (int i = 0; i < cnt; i++)
                { 
                    DeserializeFieldVersionSafe(br);         
                }
            }
            catch (Exception ex)
            {
                IsCompleted = false;
                Error.AddError(ex.Message, "");
            }
            return IsCompleted;

        }

        /// <summary>
        /// Handler for one field: reads the payload from br and stores it on obj.
        /// </summary>
        delegate void DReadclLogSkillField(GBufferReader br, clLogSkill obj);

        /// <summary>
        /// Maps tag strings to field readers. Each field is registered twice, under its
        /// name-and-type hash and under its constant-pair hash, so DeserializeFieldVersionSafe can
        /// match either tag. The map is static and filled once by the static constructor, then
        /// shared by all instances.
        /// </summary>
        static Dictionary<string, DReadclLogSkillField> ReadField = new Dictionary<string, DReadclLogSkillField>();
        /// <summary>
        /// Each entry's two keys must match the two tags that SerializeBinVersionSafe writes for
        /// that field; otherwise blocks of that field cannot be routed and are skipped.
        /// </summary>
        static clLogSkill()
        {
         
                // List reader: same null, static, back-reference and new-object decoding as
                // DeserializeBin. New elements are filled through DeserializeBinVersionSafe,
                // matching how the writer nested them.
                ReadField[Utils.GetHash("EventBlocks", "List<clLogBlock>")] = ReadField[Utils.GetHash(3392796192731368895L, 5893970538333971557L)] = (br, obj) => {

           int code;

          int Count; 
// -1 means the list was null; any other count rebuilds the list from scratch.
Count = br.ReadInt32();
                    if (Count == -1) obj.EventBlocks = null;
                    else
                    {
                        obj.EventBlocks = new List<clLogBlock>();

                        for (int i = 0; i < Count; i++)
                        {
                            code = br.ReadInt32();

                            if (code == -1) obj.EventBlocks.Add(null);
                             else
                    if (code == -2)
                    {
                        long ObjIDfi = br.ReadInt64();
                        // An ID of 0 or an unregistered ID adds a null entry, keeping positions
                        // aligned with the writer's list.
                        if ((ObjIDfi != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjIDfi)))
                            obj.EventBlocks.Add((clLogBlock)ClassCreator.StaticObjects[ObjIDfi]);
                        else
                            obj.EventBlocks.Add(null);

                    }

                            else if (br.ContainReadObject(code))
                            {
                                obj.EventBlocks.Add((clLogBlock)br.GetReadObject(code));
                            }
                            else
                            {
                                // The element's class name precedes its data; ClassCreator.Create
                                // picks the type, and null is added when the cast fails.
                                var obj1 = ClassCreator.Create(br.ReadString()) as clLogBlock;

                                if (obj1 != null)
                                {
                            // Registration comes before reading so that references back to this
                            // element inside its own data resolve to it.
                            br.AddToReadObject(code, obj1);
                            obj1.DeserializeBinVersionSafe(br);
                }

                obj.EventBlocks.Add(obj1);
                            }
                        }
                    }
                };

                // Obj reader: decodes one reference, and a new object is filled through its tagged
                // form.
                ReadField[Utils.GetHash("Obj", "BaseObject")] = ReadField[Utils.GetHash(4179900740334237546L, 3279256004817334119L)] = (br, obj) => {

           int code;

          
          code = br.ReadInt32();
              if (code == -1) obj.Obj = null;
              else
              if (code == -2)
              {
                  long ObjID = br.ReadInt64();
                  if ((ObjID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjID)))
                      obj.Obj = (BaseObject)ClassCreator.StaticObjects[ObjID];
                  else
                      obj.Obj = null;
              }
              else
              if (br.ContainReadObject(code))
              {
                  obj.Obj = (BaseObject)br.GetReadObject(code);
              }
              else
              {
                  obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;

                  if (obj.Obj != null)
                  {
                      br.AddToReadObject(code, obj.Obj);
                      obj.Obj.DeserializeBinVersionSafe(br);
                  }
              }
                };

                // When a handler is found, the block's end position is not consulted, so each
                // handler must consume exactly the bytes the writer produced for its field.
                ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(8488077274640534975L, 1L)] = (br, obj) => {
            obj.Value =br.ReadInt32();
                };

                ReadField[Utils.GetHash("LogID", "long")] = ReadField[Utils.GetHash(5124422106784058935L, 8L)] = (br, obj) => {
            obj.LogID =br.ReadInt64();
                };

                // Gender reader, identical in shape to the Obj reader but cast to clGender.
                ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(5667409354924776462L, 8179155949651958877L)] = (br, obj) => {

           int code;

          
          code = br.ReadInt32();
              if (code == -1) obj.Gender = null;
              else
              if (code == -2)
              {
                  long ObjID = br.ReadInt64();
                  if ((ObjID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjID)))
                      obj.Gender = (clGender)ClassCreator.StaticObjects[ObjID];
                  else
                      obj.Gender = null;
              }
              else
              if (br.ContainReadObject(code))
              {
                  obj.Gender = (clGender)br.GetReadObject(code);
              }
              else
              {
                  obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;

                  if (obj.Gender != null)
                  {
                      br.AddToReadObject(code, obj.Gender);
                      obj.Gender.DeserializeBinVersionSafe(br);
                  }
              }
                };

                // Bool and long handlers mirror the writer's NotStackable and ID types.
                ReadField[Utils.GetHash("NotStackable", "bool")] = ReadField[Utils.GetHash(3244391230360408675L, 3L)] = (br, obj) => {
            obj.NotStackable =br.ReadBool();
                };

                ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => {
            obj.ID =br.ReadInt64();
                };

                // AbItems reader, the same shape as the EventBlocks reader with clAbilityItem
                // elements.
                ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) => {

           int code;

          int Count; 
Count = br.ReadInt32();
                    if (Count == -1) obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();

                        for (int i = 0; i < Count; i++)
                        {
                            code = br.ReadInt32();

                            if (code == -1) obj.AbItems.Add(null);
                             else
                    if (code == -2)
                    {
                        long ObjIDfi = br.ReadInt64();
                        if ((ObjIDfi != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjIDfi)))
                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjIDfi]);
                        else
                            obj.AbItems.Add(null);

                    }

                            else if (br.ContainReadObject(code))
                            {
                                obj.AbItems.Add((clAbilityItem)br.GetReadObject(code));
                            }
                            else
                            {
                                var obj1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;

                                if (obj1 != null)
                                {
                            br.AddToReadObject(code, obj1);
                            obj1.DeserializeBinVersionSafe(br);
                }

                obj.AbItems.Add(obj1);
                            }
                        }
                    }
                };

                // Counter handlers: each reads one int and assigns the matching field directly.
                ReadField[Utils.GetHash("TheoryLevelBase", "int")] = ReadField[Utils.GetHash(6202658185888030717L, 1L)] = (br, obj) => {
            obj.TheoryLevelBase =br.ReadInt32();
                };

                ReadField[Utils.GetHash("TheoryLevelGain", "int")] = ReadField[Utils.GetHash(3392805375874772761L, 1L)] = (br, obj) => {
            obj.TheoryLevelGain =br.ReadInt32();
                };

                ReadField[Utils.GetHash("TheoryExpBase", "int")] = ReadField[Utils.GetHash(4257496577545678897L, 1L)] = (br, obj) => {
            obj.TheoryExpBase =br.ReadInt32();
                };

                ReadField[Utils.GetHash("TheoryExpGain", "int")] = ReadField[Utils.GetHash(8580558883159171599L, 1L)] = (br, obj) => {
            obj.TheoryExpGain =br.ReadInt32();
                };

                ReadField[Utils.GetHash("PracticeLevelBase", "int")] = ReadField[Utils.GetHash(3896815337785943205L, 1L)] = (br, obj) => {
            obj.PracticeLevelBase =br.ReadInt32();
                };

                ReadField[Utils.GetHash("PracticeLevelGain", "int")] = ReadField[Utils.GetHash(1303135227862659401L, 1L)] = (br, obj) => {
            obj.PracticeLevelGain =br.ReadInt32();
                };

                ReadField[Utils.GetHash("PracticeExpBase", "int")] = ReadField[Utils.GetHash(7932040640719119809L, 1L)] = (br, obj) => {
            obj.PracticeExpBase =br.ReadInt32();
                };

                ReadField[Utils.GetHash("PracticeExpGain", "int")] = ReadField[Utils.GetHash(5626590878963151457L, 1L)] = (br, obj) => {
            obj.PracticeExpGain =br.ReadInt32();
                };
        }

        #endregion

        #region "Serialize/Deserialize old v1 version"
        /// <summary>
        /// Reads one block header (primary tag, name tag, end position) and dispatches on it. The
        /// primary tag is tried first; failing that, an error is logged and the name tag is tried.
        /// If neither is registered, a second error is logged and the reader seeks to the end
        /// position, leaving the payload unread. Example: a block written for a field this class no
        /// longer has is skipped whole, and reading continues at the next block.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string FieldHashID = br.ReadString();
            string FieldHashName = br.ReadString();
            // Holds the end of the block, because the writer overwrote this slot with the end
            // position.
            int OldPosition = br.ReadInt32();

            if (ReadField.ContainsKey(FieldHashID))
            {
                ReadField[FieldHashID](br, this);
            }
            else
            {
                // A missing primary tag is logged even when the name tag then succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID clLogSkill." + FieldHashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(FieldHashName))
                {
                    ReadField[FieldHashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLogSkill." + FieldHashName + " not found. Goto next field.", "");
                    // Seeking here lands on the next block's header.
                    br.Position = OldPosition;
                }
            }
        }


        /// <summary>
        /// A missing file is ignored; otherwise the file is decompressed and read in the tagged
        /// form.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// A missing file is ignored, leaving all fields unchanged.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        /// <summary>
        /// Skips the class name, then reads. The success flag from the reader overload is dropped,
        /// so failures show only through Error.AddError.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        
        /// <summary>
        /// Decompresses first, then reads like DeserializeBinVersionSafe(byte[]).
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] udata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(udata, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        
        /// <summary>
        /// Builds a new record from bytes written by SerializeBinVersionSafe. A failed read is only
        /// logged, and the partly filled record is still returned.
        /// </summary>
        public static clLogSkill DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        
        /// <summary>
        /// The reader must be positioned just past the class name; the success flag is dropped.
        /// </summary>
        public static clLogSkill DeserializeObjectVersionSafe(GBufferReader br)
        {
            clLogSkill obj = new clLogSkill();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion

        /// <summary>
        /// Adds to pc's maximum the number of progress steps a Save of this record is expected to
        /// take. That is one step for each bracket of the record, one per non-default scalar, three
        /// per non-null list plus one per null, static or already seen element, and a recursive
        /// count for each child met for the first time. pc.ObjSet keeps a child reached twice from
        /// being counted twice.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // This and the final increment bracket the record, matching the header and end items
            // that Save writes.
            pc.MaxValue++; //TypeName
            {
                // A null list adds nothing, because Save writes nothing for it.
                if (EventBlocks != null)
                {
                    pc.IncMax(1); //Position
                    pc.IncMax(1); //Size
                    for (int i = 0; i < EventBlocks.Count; i++)
                {
                    if (EventBlocks[i] != null)
                    {
                        // Static elements cost one step, matching Save's single StaticID item.
                        if (EventBlocks[i].clLogBlock_ObjectID != 0)
                        {
                            pc.IncMax(1); // Static counter
                        }
                        else
                        {
                            // Children are deduplicated by GetHashCode, the same key Save uses
                            // with fs.ObjSet, so the estimate follows Save's choice between
                            // writing a child in full and writing a hash reference.
                            if (!pc.ObjSet.Contains(EventBlocks[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(EventBlocks[i].GetHashCode());
                                EventBlocks[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }
                    pc.IncMax(1); //Size
                }
             
            }
            {
                // A null Obj adds nothing, matching Save's omission of it.
                if (Obj != null)
                {
                    if (Obj.BaseObject_ObjectID != 0)
                    {
                        pc.IncMax(1); // Static counter
                    }
                    else
                    {
                        if (!pc.ObjSet.Contains(Obj.GetHashCode()))
                        {
                            pc.ObjSet.Add(Obj.GetHashCode());
                            Obj.CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
             
            }
            {
                // Scalars count only when nonzero or true, because Save omits default values.
                if (Value != 0)
                    pc.IncMax(1);
             
            }
            {
                if (LogID != 0)
                    pc.IncMax(1);
             
            }
            {
                if (Gender != null)
                {
                    if (Gender.clGender_ObjectID != 0)
                    {
                        pc.IncMax(1); // Static counter
                    }
                    else
                    {
                        if (!pc.ObjSet.Contains(Gender.GetHashCode()))
                        {
                            pc.ObjSet.Add(Gender.GetHashCode());
                            Gender.CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
             
            }
            {
                if (NotStackable)
                    pc.IncMax(1);
             
            }
            {
                if (ID != 0)
                    pc.IncMax(1);
             
            }
            {
                // AbItems is counted the same way as EventBlocks.
                if (AbItems != null)
                {
                    pc.IncMax(1); //Position
                    pc.IncMax(1); //Size
                    for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1); // Static counter
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }
                    pc.IncMax(1); //Size
                }
             
            }
            {
                // Each counter adds a step only when it is nonzero, mirroring Save's checks.
                if (TheoryLevelBase != 0)
                    pc.IncMax(1);
             
            }
            {
                if (TheoryLevelGain != 0)
                    pc.IncMax(1);
             
            }
            {
                if (TheoryExpBase != 0)
                    pc.IncMax(1);
             
            }
            {
                if (TheoryExpGain != 0)
                    pc.IncMax(1);
             
            }
            {
                if (PracticeLevelBase != 0)
                    pc.IncMax(1);
             
            }
            {
                if (PracticeLevelGain != 0)
                    pc.IncMax(1);
             
            }
            {
                if (PracticeExpBase != 0)
                    pc.IncMax(1);
             
            }
            {
                if (PracticeExpGain != 0)
                    pc.IncMax(1);
             
            }
            pc.MaxValue++; //Method Name
        }


        /// <summary>
        /// Builds the FileStringSaver form in memory, then writes it to fileName in one step. When
        /// prg is given, CalcMaxSize first sets its maximum, so progress can be reported against it
        /// while the saver, which receives the same prg, writes.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {

            if (prg != null) CalcMaxSize(prg);           
            byte[] buf = null;
            using(FileStringSaver sw = new FileStringSaver(prg))
            {
                // The top-level call passes a nonempty objID, so a full class header is written.
                // Casting to uint keeps the hash text free of a minus sign.
                Save(sw, "clLogSkill", "1E143F2E5E046351", ((uint)GetHashCode()).ToString(), "");
                buf = sw.ToArray();
            }
            File.WriteAllBytes(fileName, buf);
        }

        /// <summary>
        /// Same output as Save(string), except that the saver is opened on fileName and writes to
        /// it directly instead of returning a buffer.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {

            if (prg != null) CalcMaxSize(prg);
        
            using (FileStringSaver sw = new FileStringSaver(fileName, prg))
            {
                Save(sw, "clLogSkill", "1E143F2E5E046351", ((uint)GetHashCode()).ToString(), "");
            }
            
        }
        

        
        /// <summary>
        /// An empty objID writes a header with the ClassID alone; list elements are written this
        /// way. A nonempty objID writes a full class header.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
        {
            // Items are tagged by mode: 'O' opens an object or list, 'P' carries one property, and
            // 'E' closes what the matching 'O' opened, repeating its FieldID.
            FSItem fi;
            // save start class
              if (objID != "")
              {
                  // Full header for a field-level object, carrying the type marker, the class ID
                  // and the object's ID; this is the form that Load's field cases receive for Obj
                  // and Gender.
                  fi = new FSItem('O') { 
                  Name = objName,
                  FieldType = "Class",
                  ClassID = "1E143F2E5E046351",
                  FieldID = objID,
                  KeyValue = key,
                  Hash = objHash,
                  };
                  fs.Write(fi);
              }
              else
              {
                  // Short header with no FieldID, used for list elements; the element's position
                  // in the list takes the place of a field identity.
                  fi = new FSItem('O') { 
                  Name = objName,
                  ClassID = "1E143F2E5E046351",
                  KeyValue = key,
                  Hash = objHash,
                  };
                  fs.Write(fi);
              }
                                    //Save member variables
                      
               if (EventBlocks != null)
               {
                   //save list start         
                   fi = new FSItem('O') { 
                   Name = "EventBlocks",
                   FieldID = "2F15A229570D0DBF",
                   ListType="List",
                   FieldType="Class",
                   ClassID="51CB96FA1E03A465",
                   Hash=((uint)EventBlocks.GetHashCode()).ToString(),
                   };
                   // The list header carries the element ClassID that Load checks before reading
                   // elements; if it differs, Load skips the whole list.
                   fs.Write(fi);

                   fi = new FSItem('P') { 
                   Name="Count",
                   FieldType="Int",
                   Value = EventBlocks.Count.ToString()
                   };
                   // The count comes before the elements so Load can presize the list. Load parses
                   // it with int.TryParse, which yields 0 for text it cannot parse.
                   fs.Write(fi);
               
                   for (int i = 0; i < EventBlocks.Count; i++)
                   {
                if (EventBlocks[i] != null)
                {
                    // Element encoding: a nonzero clLogBlock_ObjectID is written as a bare
                    // StaticID. A first-seen object is saved in full under its indexed name with
                    // an empty objID, and a repeat becomes a hash reference. A null element is
                    // written with Value "null", which Load leaves as a null entry.
                    if (EventBlocks[i].clLogBlock_ObjectID != 0)
                    {
                          fi = new FSItem('P')
                              {
                                  Name = "EventBlocks" + "[" + i + "]",
                                  StaticID = EventBlocks[i].clLogBlock_ObjectID.ToString()
                              };
                              fs.Write(fi);
                    }
                    else
                    {
                        // fs.ObjSet spans the whole save, so an element also referenced elsewhere
                        // in the file is written in full only the first time it is met.
                        if (!fs.ObjSet.Contains(EventBlocks[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(EventBlocks[i].GetHashCode());
                            EventBlocks[i].Save(fs, "EventBlocks" + "[" + i + "]", "", ((uint)EventBlocks[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {    
                            fi = new FSItem('P')
                            {
                                 Name = "EventBlocks" + "[" + i + "]",
                                  Hash = ((uint)EventBlocks[i].GetHashCode()).ToString()
                              };
                              fs.Write(fi);
                        }
                    }
                }
                else
                {
                      fi = new FSItem('P')
                          {
                              Name = "EventBlocks" + "[" + i + "]",
                              Value = "null"
                          };
                          fs.Write(fi);
                }
                   }
                   // Closing item for the list; Load's skip loop searches for exactly this
                   // combination of mode 'E' and FieldID.
                   fi = new FSItem('E') { 
                   Name = "EventBlocks",
                   FieldID = "2F15A229570D0DBF"};
                   fs.Write(fi);
               }
               
                            
               // Obj chooses the short form by Static_ObjectID, while Gender and list elements use
               // their class-specific ObjectID fields.
               if (Obj != null)
               {
                   //save class     
                if (Obj.Static_ObjectID != 0)
                {
                      fi = new FSItem('P')
                          {
                              Name = "Obj",
                              ClassID = "2D8241F64EB42F67",
                              FieldType = "Class",
                              FieldID = "3A01FD93C803B76A",
                              StaticID = Obj.Static_ObjectID.ToString()
                          };
                          fs.Write(fi);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Obj.GetHashCode()))
                    {
                        fs.ObjSet.Add(Obj.GetHashCode());
                        // Obj gets its field ID as objID, and so a full header that Load's Obj
                        // case matches.
                        Obj.Save(fs, "Obj",
                                        "3A01FD93C803B76A", ((uint)Obj.GetHashCode()).ToString());
                    }
                    else
                    {
                            // Repeat of an already written Obj: hash plus type data, which Load
                            // resolves through sr.Objects.
                            fi = new FSItem('P')
                            {
                                Name = "Obj",
                                Hash = ((uint)Obj.GetHashCode()).ToString(),
                             ClassID = "2D8241F64EB42F67",
                             FieldType = "Class",
                             FieldID = "3A01FD93C803B76A"
                            };
                            fs.Write(fi);
                    }
                }
                   
                           
               }
                
               // Default scalars are omitted. On load a missing item leaves the field at whatever
               // it held before, so a zero written here reads back as the previous value.
               if (Value != 0)
               {
                   fi = new FSItem('P') { 
                   Name="Value",
                   FieldType="Int",
                   FieldID="75CBB54F3D03CDBF",
                   Value=Value.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (LogID != 0)
               {
                   fi = new FSItem('P') { 
                   Name="LogID",
                   FieldType="Long",
                   FieldID="471D9AC17A05CE37",
                   Value=LogID.ToString()
                   };
                   fs.Write(fi);
               }
                            
               // Gender follows the same three forms as Obj: StaticID, full object or hash
               // reference.
               if (Gender != null)
               {
                   //save class     
                if (Gender.clGender_ObjectID != 0)
                {
                      fi = new FSItem('P')
                          {
                              Name = "Gender",
                              ClassID = "718233004D871C5D",
                              FieldType = "Class",
                              FieldID = "4EA6AEC7F5045C0E",
                              StaticID = Gender.clGender_ObjectID.ToString()
                          };
                          fs.Write(fi);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        fs.ObjSet.Add(Gender.GetHashCode());
                        Gender.Save(fs, "Gender",
                                        "4EA6AEC7F5045C0E", ((uint)Gender.GetHashCode()).ToString());
                    }
                    else
                    {
                            fi = new FSItem('P')
                            {
                                Name = "Gender",
                                Hash = ((uint)Gender.GetHashCode()).ToString(),
                             ClassID = "718233004D871C5D",
                             FieldType = "Class",
                             FieldID = "4EA6AEC7F5045C0E"
                            };
                            fs.Write(fi);
                    }
                }
                   
                           
               }
                
               // Written only when true, using bool's text form, which Load converts back with
               // AsBool.
               if (NotStackable)
               {
                   fi = new FSItem('P') { 
                   Name="NotStackable",
                   FieldType="Bool",
                   FieldID="2D0664A26E065263",
                   Value=NotStackable.ToString()
                   };
                   fs.Write(fi);
               }
                
               // ID is written only when nonzero, so a record with ID 0 keeps its previous ID when
               // loaded into an existing instance.
               if (ID != 0)
               {
                   fi = new FSItem('P') { 
                   Name="ID",
                   FieldType="Long",
                   FieldID="31826FA7165422C5",
                   Value=ID.ToString()
                   };
                   fs.Write(fi);
               }
                            
               // AbItems uses the same list layout as EventBlocks, with its own FieldID and
               // element ClassID.
               if (AbItems != null)
               {
                   //save list start         
                   fi = new FSItem('O') { 
                   Name = "AbItems",
                   FieldID = "1759FEC925AAF072",
                   ListType="List",
                   FieldType="Class",
                   ClassID="3B59FE6DC544EA69",
                   Hash=((uint)AbItems.GetHashCode()).ToString(),
                   };
                   fs.Write(fi);

                   fi = new FSItem('P') { 
                   Name="Count",
                   FieldType="Int",
                   Value = AbItems.Count.ToString()
                   };
                   fs.Write(fi);
               
                   for (int i = 0; i < AbItems.Count; i++)
                   {
                if (AbItems[i] != null)
                {
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                          fi = new FSItem('P')
                              {
                                  Name = "AbItems" + "[" + i + "]",
                                  StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()
                              };
                              fs.Write(fi);
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].Save(fs, "AbItems" + "[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {    
                            fi = new FSItem('P')
                            {
                                 Name = "AbItems" + "[" + i + "]",
                                  Hash = ((uint)AbItems[i].GetHashCode()).ToString()
                              };
                              fs.Write(fi);
                        }
                    }
                }
                else
                {
                      fi = new FSItem('P')
                          {
                              Name = "AbItems" + "[" + i + "]",
                              Value = "null"
                          };
                          fs.Write(fi);
                }
                   }
                   fi = new FSItem('E') { 
                   Name = "AbItems",
                   FieldID = "1759FEC925AAF072"};
                   fs.Write(fi);
               }
                
               // Each counter is written only when nonzero, under its own FieldID, which Load's
               // switch matches.
               if (TheoryLevelBase != 0)
               {
                   fi = new FSItem('P') { 
                   Name="TheoryLevelBase",
                   FieldType="Int",
                   FieldID="561444C1C9065FFD",
                   Value=TheoryLevelBase.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (TheoryLevelGain != 0)
               {
                   fi = new FSItem('P') { 
                   Name="TheoryLevelGain",
                   FieldType="Int",
                   FieldID="2F15AA83750D2F19",
                   Value=TheoryLevelGain.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (TheoryExpBase != 0)
               {
                   fi = new FSItem('P') { 
                   Name="TheoryExpBase",
                   FieldType="Int",
                   FieldID="3B15AA94810D3031",
                   Value=TheoryExpBase.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (TheoryExpGain != 0)
               {
                   fi = new FSItem('P') { 
                   Name="TheoryExpGain",
                   FieldType="Int",
                   FieldID="771444D7AD06620F",
                   Value=TheoryExpGain.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (PracticeLevelBase != 0)
               {
                   fi = new FSItem('P') { 
                   Name="PracticeLevelBase",
                   FieldType="Int",
                   FieldID="361444E74C0664A5",
                   Value=PracticeLevelBase.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (PracticeLevelGain != 0)
               {
                   fi = new FSItem('P') { 
                   Name="PracticeLevelGain",
                   FieldType="Int",
                   FieldID="1215AA95DF0D3149",
                   Value=PracticeLevelGain.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (PracticeExpBase != 0)
               {
                   fi = new FSItem('P') { 
                   Name="PracticeExpBase",
                   FieldType="Int",
                   FieldID="6E1444EFDE0665C1",
                   Value=PracticeExpBase.ToString()
                   };
                   fs.Write(fi);
               }
                
               if (PracticeExpGain != 0)
               {
                   fi = new FSItem('P') { 
                   Name="PracticeExpGain",
                   FieldType="Int",
                   FieldID="4E15AA97ED0D3261",
                   Value=PracticeExpGain.ToString()
                   };
                   fs.Write(fi);
               }
                           
            //save end class
            fi = new FSItem('E') { 
                Name = objName,
                FieldID =  objID };
            // The end item repeats objName and objID. A nested Load returns at the first 'E' item
            // it reads, which is this one for the nested object.
            fs.Write(fi);
        }

        #region "Old Versions"
        /// <summary>
        /// Reads the whole file into memory and parses it with FileStringLoader; a missing file
        /// leaves the record unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] buf = File.ReadAllBytes(fileName);


                using (FileStringLoader sr = new FileStringLoader(buf, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Same as Load(string), but FileStringLoader opens the file itself.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
           
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Consumes items until the first 'E' item, which closes this object, or until the file
        /// ends, assigning fields by FieldID. Items with unknown FieldIDs, including this object's
        /// own opening header, fall through the switch and are ignored. Fields that are absent keep
        /// their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
             while (!sr.EndFile)
            {              
                FSItem fi = sr.Read();

                //end object or structure
                if (fi.Mode == 'E')
                    return; // current structure end load 
                
                switch (fi.FieldID)
                {
                    //EventBlocks
                    case "2F15A229570D0DBF": {

                       
                        // fi2 ends up as the last item read for this list. The check after the
                        // loop uses it to decide whether the list's closing 'E' still has to be
                        // consumed.
                        FSItem fi2 = fi;
                        if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "51CB96FA1E03A465")
                        {                            
                            fi2 = sr.Read(); // read Item Count
                            
                            int.TryParse(fi2.Value, out int intValue);
                            // Presized with nulls so each index can be assigned and so null or
                            // absent elements stay null. Example: Count 3 with the second element
                            // written as Value "null" gives [a, null, c].
                            EventBlocks = new List<clLogBlock>(new clLogBlock[intValue]);
                            
                            // for cycle 
                            for (int j = 0; j < intValue; j++) {                            
                            // An early 'E' for this list ends the loop, and the remaining slots
                            // stay null.
                            fi2 = sr.Read(); //new field or EndSection

                            // exit from cycle
                              if (fi2.Mode == 'E' && fi2.FieldID == "2F15A229570D0DBF")
                            {
                                break;
                            }
                            long TmpStatic_ObjectID = 0;
                            uint oHash2 = 0;
                            clLogBlock obj = null;

                                // Resolution order: a StaticID registered in
                                // ClassCreator.StaticObjects, then a hash already held in
                                // sr.Objects, then a new object when the item opens one. A 'P'
                                // item matching neither leaves the slot null.
                                if (!string.IsNullOrEmpty(fi2.StaticID) && fi2.StaticID != "0")
                                    long.TryParse(fi2.StaticID, out TmpStatic_ObjectID);

                                if ((TmpStatic_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(TmpStatic_ObjectID)))
                                    obj = (clLogBlock)ClassCreator.StaticObjects[TmpStatic_ObjectID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fi2.Hash) && fi2.Hash != "0")
                                        uint.TryParse(fi2.Hash, out oHash2);
                                    if ((oHash2 != 0) && sr.Exists(oHash2))
                                        obj = (clLogBlock)sr.Objects[oHash2];
                                    else
                                    {
                                        if (fi2.Mode != 'P')
                                        {                                    
                                            obj = new clLogBlock();
                                            // Registered before Load, so later references to the
                                            // same hash within the nested data receive this
                                            // instance.
                                            if (oHash2 != 0)
                                                sr.Objects[oHash2] = obj;
                                            obj.Load(sr); //next save obj if "O" then add object
                                        }
                                    }
                                }
                          
                           EventBlocks[j] = obj; 
                            } // end for
                        } // end if fEventBlocks

                        //check End section fi2
                        
                         // filed not used then skip all object
                            if (fi2.Mode != 'E' ||
                                (fi2.Mode == 'E' && fi2.FieldID != "2F15A229570D0DBF") )
                            {
                                // After a full loop, fi2 is the last element's item rather than
                                // the list's end, so items are read until the matching 'E'.
                                // Example: with Count 0, fi2 is still the Count item and this loop
                                // reads the closing item directly.
                                do
                                {
                                    fi2 = sr.Read();
                                } while (!(fi2.Mode == 'E' && fi2.FieldID == "2F15A229570D0DBF") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        
                    continue;
                        
                    }
                    // Obj
                    case "3A01FD93C803B76A": {

                       
                        // Obj accepts only an item typed Class with the expected ClassID; anything
                        // else is skipped up to its matching end item.
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Class" && fi.ClassID == "2D8241F64EB42F67")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "3A01FD93C803B76A")
                                continue;

                            long TmpStatic_ObjectID = 0;
                            uint oHash2 = 0;
                            BaseObject obj = null;

                                if (!string.IsNullOrEmpty(fi2.StaticID) && fi2.StaticID != "0")
                                    long.TryParse(fi2.StaticID, out TmpStatic_ObjectID);

                                // Static references take precedence; a hash is consulted only when
                                // the static ID is absent or unregistered.
                                if ((TmpStatic_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(TmpStatic_ObjectID)))
                                    obj = (BaseObject)ClassCreator.StaticObjects[TmpStatic_ObjectID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fi2.Hash) && fi2.Hash != "0")
                                        uint.TryParse(fi2.Hash, out oHash2);
                                    if ((oHash2 != 0) && sr.Exists(oHash2))
                                        obj = (BaseObject)sr.Objects[oHash2];
                                    else
                                    {
                                        if (fi2.Mode != 'P')
                                        {                                    
                                            // A full Obj item creates a new BaseObject, which is
                                            // registered under its hash when it has one and then
                                            // loads its own fields.
                                            obj = new BaseObject();
                                            if (oHash2 != 0)
                                                sr.Objects[oHash2] = obj;
                                            obj.Load(sr); //next save obj if "O" then add object
                                        }
                                    }
                                }
                          
                           Obj = obj; 
                        } // end if fClassObjA
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "3A01FD93C803B76A") )
                            {
                                // Skips by reading until an 'E' item carrying this field's
                                // FieldID, or until the file ends.
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "3A01FD93C803B76A") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // Value
                    case "75CBB54F3D03CDBF": {

                       
                        FSItem fi2 = fi;
                        // Value is taken only from an item typed Int; AsInt converts the item's
                        // text.
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "75CBB54F3D03CDBF")
                                continue;
                            Value = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "75CBB54F3D03CDBF") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "75CBB54F3D03CDBF") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // LogID
                    case "471D9AC17A05CE37": {

                       
                        FSItem fi2 = fi;
                        // LogID is taken only from an item typed Long.
                        if (fi.FieldType == "Long")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "471D9AC17A05CE37")
                                continue;
                            LogID = fi2.AsLong(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "471D9AC17A05CE37") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "471D9AC17A05CE37") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // Gender
                    case "4EA6AEC7F5045C0E": {

                       
                        FSItem fi2 = fi;
                        // Gender accepts only a Class item with the expected ClassID and is
                        // resolved like Obj, creating a clGender when a full object follows.
                        if (fi.FieldType == "Class" && fi.ClassID == "718233004D871C5D")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "4EA6AEC7F5045C0E")
                                continue;

                            long TmpStatic_ObjectID = 0;
                            uint oHash2 = 0;
                            clGender obj = null;

                                if (!string.IsNullOrEmpty(fi2.StaticID) && fi2.StaticID != "0")
                                    long.TryParse(fi2.StaticID, out TmpStatic_ObjectID);

                                if ((TmpStatic_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(TmpStatic_ObjectID)))
                                    obj = (clGender)ClassCreator.StaticObjects[TmpStatic_ObjectID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fi2.Hash) && fi2.Hash != "0")
                                        uint.TryParse(fi2.Hash, out oHash2);
                                    if ((oHash2 != 0) && sr.Exists(oHash2))
                                        obj = (clGender)sr.Objects[oHash2];
                                    else
                                    {
                                        if (fi2.Mode != 'P')
                                        {                                    
                                            obj = new clGender();
                                            if (oHash2 != 0)
                                                sr.Objects[oHash2] = obj;
                                            obj.Load(sr); //next save obj if "O" then add object
                                        }
                                    }
                                }
                          
                           Gender = obj; 
                        } // end if fClassd
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "4EA6AEC7F5045C0E") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "4EA6AEC7F5045C0E") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // NotStackable
                    case "2D0664A26E065263": {

                       
                        FSItem fi2 = fi;
                        // NotStackable is taken only from an item typed Bool.
                        if (fi.FieldType == "Bool")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "2D0664A26E065263")
                                continue;
                            NotStackable = fi2.AsBool(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "2D0664A26E065263") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "2D0664A26E065263") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // ID
                    case "31826FA7165422C5": {

                       
                        FSItem fi2 = fi;
                        // ID is taken only from an item typed Long, and overwrites the record's
                        // current ID.
                        if (fi.FieldType == "Long")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "31826FA7165422C5")
                                continue;
                            ID = fi2.AsLong(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "31826FA7165422C5") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "31826FA7165422C5") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    //AbItems
                    case "1759FEC925AAF072": {

                       
                        FSItem fi2 = fi;
                        // Same list logic as EventBlocks, with clAbilityItem elements and this
                        // field's own FieldID and ClassID.
                        if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "3B59FE6DC544EA69")
                        {                            
                            fi2 = sr.Read(); // read Item Count
                            
                            int.TryParse(fi2.Value, out int intValue);
                            AbItems = new List<clAbilityItem>(new clAbilityItem[intValue]);
                            
                            // for cycle 
                            for (int j = 0; j < intValue; j++) {                            
                            fi2 = sr.Read(); //new field or EndSection

                            // exit from cycle
                              if (fi2.Mode == 'E' && fi2.FieldID == "1759FEC925AAF072")
                            {
                                break;
                            }
                            long TmpStatic_ObjectID = 0;
                            uint oHash2 = 0;
                            clAbilityItem obj = null;

                                if (!string.IsNullOrEmpty(fi2.StaticID) && fi2.StaticID != "0")
                                    long.TryParse(fi2.StaticID, out TmpStatic_ObjectID);

                                if ((TmpStatic_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(TmpStatic_ObjectID)))
                                    obj = (clAbilityItem)ClassCreator.StaticObjects[TmpStatic_ObjectID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fi2.Hash) && fi2.Hash != "0")
                                        uint.TryParse(fi2.Hash, out oHash2);
                                    if ((oHash2 != 0) && sr.Exists(oHash2))
                                        obj = (clAbilityItem)sr.Objects[oHash2];
                                    else
                                    {
                                        if (fi2.Mode != 'P')
                                        {                                    
                                            obj = new clAbilityItem();
                                            if (oHash2 != 0)
                                                sr.Objects[oHash2] = obj;
                                            obj.Load(sr); //next save obj if "O" then add object
                                        }
                                    }
                                }
                          
                           AbItems[j] = obj; 
                            } // end for
                        } // end if fAbItems

                        //check End section fi2
                        
                         // filed not used then skip all object
                            if (fi2.Mode != 'E' ||
                                (fi2.Mode == 'E' && fi2.FieldID != "1759FEC925AAF072") )
                            {
                                do
                                {
                                    fi2 = sr.Read();
                                } while (!(fi2.Mode == 'E' && fi2.FieldID == "1759FEC925AAF072") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        
                    continue;
                        
                    }
                    // TheoryLevelBase
                    case "561444C1C9065FFD": {

                       
                        FSItem fi2 = fi;
                        // Each counter case accepts only an Int item and otherwise skips to that
                        // field's end item.
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "561444C1C9065FFD")
                                continue;
                            TheoryLevelBase = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "561444C1C9065FFD") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "561444C1C9065FFD") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // TheoryLevelGain
                    case "2F15AA83750D2F19": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "2F15AA83750D2F19")
                                continue;
                            TheoryLevelGain = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "2F15AA83750D2F19") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "2F15AA83750D2F19") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // TheoryExpBase
                    case "3B15AA94810D3031": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "3B15AA94810D3031")
                                continue;
                            TheoryExpBase = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "3B15AA94810D3031") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "3B15AA94810D3031") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // TheoryExpGain
                    case "771444D7AD06620F": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "771444D7AD06620F")
                                continue;
                            TheoryExpGain = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "771444D7AD06620F") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "771444D7AD06620F") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // PracticeLevelBase
                    case "361444E74C0664A5": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "361444E74C0664A5")
                                continue;
                            PracticeLevelBase = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "361444E74C0664A5") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "361444E74C0664A5") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // PracticeLevelGain
                    case "1215AA95DF0D3149": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "1215AA95DF0D3149")
                                continue;
                            PracticeLevelGain = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "1215AA95DF0D3149") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "1215AA95DF0D3149") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // PracticeExpBase
                    case "6E1444EFDE0665C1": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "6E1444EFDE0665C1")
                                continue;
                            PracticeExpBase = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "6E1444EFDE0665C1") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "6E1444EFDE0665C1") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                    // PracticeExpGain
                    case "4E15AA97ED0D3261": {

                       
                        FSItem fi2 = fi;
                        if (fi.FieldType == "Int")
                        {                            
                            if (fi2.Mode == 'E' && fi2.FieldID == "4E15AA97ED0D3261")
                                continue;
                            PracticeExpGain = fi2.AsInt(); 
                        }
                        else
                        {
                         // filed not used then skip all object
                            if (fi.Mode != 'E' ||
                                (fi.Mode == 'E' && fi.FieldID != "4E15AA97ED0D3261") )
                            {
                                do
                                {
                                    fi = sr.Read();
                                } while (!(fi.Mode == 'E' && fi.FieldID == "4E15AA97ED0D3261") && !sr.EndFile);
                                // end skip all Class object for filed and add 
                            }
                        }
                        
                    continue;
                        
                    }
                } // end switch
            }// end while
 
        }

        /// <summary>
        /// Applies a mod given as text: parses it, finds the clLogSkill object under the root and
        /// patches this record through LoadMod(ReadItem), but only if that object has at least one
        /// field. The parsed tree is freed in the finally block whether or not patching throws, and
        /// exceptions are rethrown to the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
                using (GStringReader sr = new GStringReader(data))
                {
                    if (sr.RootObject != null)
                    {
                        ReadItem el = sr.RootObject.ReadObject("clLogSkill");
                        try
                        {
                            if (el != null)
                            {
                                if (el.Fields != null && el.Fields.Count > 0)
                                {
                                    LoadMod(el);
                                }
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
        /// Patches this record in place from a parsed mod, and only keys present in sr change
        /// anything. List entries are matched by StaticObjectID: existing static children are
        /// patched, and unmatched ones are created, appended and registered as static objects. Obj
        /// and Gender either switch to a static object named by ValueID or are patched in place.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
                    
                if (sr == null) return;
                                                    {
int Count = 0;
long oID = 0;
ReadItem el = null, obEl = null;
obEl = sr.ReadObject("EventBlocks");
                 if (obEl != null)
                 {
                 // Each child of the EventBlocks element describes one entry. Entries without a
                 // nonzero StaticObjectID are ignored, because there is nothing to match them
                 // against.
                 foreach (var eldev in obEl.Fields)
                 {
                                      long Static_ID1 = 0;
                 if (eldev.Value.Exists("StaticObjectID")) Static_ID1 = eldev.Value.ReadInt64("StaticObjectID");
                      if (Static_ID1 != 0)
                      {
                          clLogBlock obj = null;
                          
                          // Linear search for the first entry with the same static ID, passing
                          // over nulls; EventBlocks must be non-null here.
                          foreach (clLogBlock dobj in EventBlocks)
                          {
                              if (dobj != null && dobj.Static_ObjectID == Static_ID1)
                              {
                                  obj = dobj;
                                  break;
                              }
                          }
                          if (obj != null)
                          {
                              obj.LoadMod(eldev.Value);
                          }
                          else
                          {
                              // A new entry is added only when the mod has an EventBlocks key; the
                              // new block is filled from the mod entry before it is appended.
                              if (sr.Exists("EventBlocks"))
                              {
                                 
                                 obj = new clLogBlock();
                                 obj.LoadMod(eldev.Value);
                                  
                                EventBlocks.Add(obj);
                                  
                                if (eldev.Value.Exists("StaticObjectID"))
                                  {
                                      // The new block takes the mod's static ID and is stored in
                                      // both StaticObjects and AllStaticObjects, replacing any
                                      // object already held under that ID, so later lookups by
                                      // that ID find it.
                                      obj.clLogBlock_ObjectID = eldev.Value.ReadInt64("StaticObjectID");
                                      ClassCreator.StaticObjects[obj.clLogBlock_ObjectID] = obj;
                                      ClassCreator.AllStaticObjects[obj.clLogBlock_ObjectID] = obj;
                                  }
                              }
                          }
                      }
                 }
                 }

                 if (sr.Exists("Obj"))
                 {
                     {
                     el = sr.ReadObject("Obj");

                     if (el != null)
                     {
                         // ValueID rebinds Obj to a static object; an ID of 0, or one missing from
                         // AllStaticObjects, leaves Obj unchanged. Without ValueID, the current
                         // Obj is patched in place, which requires Obj to be non-null.
                         if (el.Exists("ValueID"))
                         {
                             oID = el.ReadInt64("ValueID");
                             if (oID != 0 && ClassCreator.AllStaticObjects.ContainsKey(oID))
                                 Obj = (BaseObject)ClassCreator.AllStaticObjects[oID];
                         }
                         else
                         {
                            Obj.LoadMod(el);
                         }
                     }

                     } 
                  
                 }
                             // Scalars are overwritten only when their key is present in the mod.
                             if (sr.Exists("Value"))
                 {
                     Value = sr.ReadInt32("Value");
                 }
                             if (sr.Exists("LogID"))
                 {
                     LogID = sr.ReadInt64("LogID");
                 }
                 if (sr.Exists("Gender"))
                 {
                     {
                     el = sr.ReadObject("Gender");

                     if (el != null)
                     {
                         // Gender follows the Obj rule: rebind by ValueID, or patch the current
                         // Gender in place, which must then be non-null.
                         if (el.Exists("ValueID"))
                         {
                             oID = el.ReadInt64("ValueID");
                             if (oID != 0 && ClassCreator.AllStaticObjects.ContainsKey(oID))
                                 Gender = (clGender)ClassCreator.AllStaticObjects[oID];
                         }
                         else
                         {
                            Gender.LoadMod(el);
                         }
                     }

                     } 
                  
                 }
                             if (sr.Exists("NotStackable"))
                 {
                     NotStackable = sr.ReadBoolean("NotStackable");
                 }
                             if (sr.Exists("ID"))
                 {
                     ID = sr.ReadInt64("ID");
                 }
                 // AbItems is patched like EventBlocks, with new items registered as static
                 // clAbilityItem objects.
                 obEl = sr.ReadObject("AbItems");
                 if (obEl != null)
                 {
                 foreach (var eldev in obEl.Fields)
                 {
                                      long Static_ID1 = 0;
                 if (eldev.Value.Exists("StaticObjectID")) Static_ID1 = eldev.Value.ReadInt64("StaticObjectID");
                      if (Static_ID1 != 0)
                      {
                          clAbilityItem obj = null;
                          
                          foreach (clAbilityItem dobj in AbItems)
                          {
                              if (dobj != null && dobj.Static_ObjectID == Static_ID1)
                              {
                                  obj = dobj;
                                  break;
                              }
                          }
                          if (obj != null)
                          {
                              obj.LoadMod(eldev.Value);
                          }
                          else
                          {
                              if (sr.Exists("AbItems"))
                              {
                                 
                                 obj = new clAbilityItem();
                                 obj.LoadMod(eldev.Value);
                                  
                                AbItems.Add(obj);
                                  
                                if (eldev.Value.Exists("StaticObjectID"))
                                  {
                                      obj.clAbilityItem_ObjectID = eldev.Value.ReadInt64("StaticObjectID");
                                      ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                      ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                  }
                              }
                          }
                      }
                 }
                 }

                             // Each counter is overwritten only when the mod names it.
                             if (sr.Exists("TheoryLevelBase"))
                 {
                     TheoryLevelBase = sr.ReadInt32("TheoryLevelBase");
                 }
                             if (sr.Exists("TheoryLevelGain"))
                 {
                     TheoryLevelGain = sr.ReadInt32("TheoryLevelGain");
                 }
                             if (sr.Exists("TheoryExpBase"))
                 {
                     TheoryExpBase = sr.ReadInt32("TheoryExpBase");
                 }
                             if (sr.Exists("TheoryExpGain"))
                 {
                     TheoryExpGain = sr.ReadInt32("TheoryExpGain");
                 }
                             if (sr.Exists("PracticeLevelBase"))
                 {
                     PracticeLevelBase = sr.ReadInt32("PracticeLevelBase");
                 }
                             if (sr.Exists("PracticeLevelGain"))
                 {
                     PracticeLevelGain = sr.ReadInt32("PracticeLevelGain");
                 }
                             if (sr.Exists("PracticeExpBase"))
                 {
                     PracticeExpBase = sr.ReadInt32("PracticeExpBase");
                 }
                             if (sr.Exists("PracticeExpGain"))
                 {
                     PracticeExpGain = sr.ReadInt32("PracticeExpGain");
                 }
                             }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but it hands the object to
        /// InitMod(ReadItem).
        /// </summary>
        public override void InitMod(string data)
        {
                using (GStringReader sr = new GStringReader(data))
                {
                    if (sr.RootObject != null)
                    {
                        ReadItem el = sr.RootObject.ReadObject("clLogSkill");
                        try
                        {
                            if (el != null)
                            {
                                if (el.Fields != null && el.Fields.Count > 0)
                                {
                                    InitMod(el);
                                }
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
        /// A narrower pass than LoadMod. It patches list entries that already exist with matching
        /// static IDs and rebinds Obj and Gender through ValueID. It creates no entries, does not
        /// patch Obj or Gender in place, and leaves every scalar, counters included, unchanged.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
                    
                if (sr == null) return;
                                                    {
int Count = 0;
long oID = 0;
ReadItem el = null, obEl = null;
obEl = sr.ReadObject("EventBlocks");
                 if (obEl != null)
                 {
                 foreach (var eldev in obEl.Fields)
                 {
                                      long Static_ID1 = 0;
                 if (eldev.Value.Exists("StaticObjectID")) Static_ID1 = eldev.Value.ReadInt64("StaticObjectID");
                      if (Static_ID1 != 0)
                      {
                          clLogBlock obj = null;
                          
                          // Unmatched static IDs are ignored here, whereas LoadMod would append a
                          // new entry.
                          foreach (clLogBlock dobj in EventBlocks)
                          {
                              if (dobj != null && dobj.Static_ObjectID == Static_ID1)
                              {
                                  obj = dobj;
                                  break;
                              }
                          }
                          if (obj != null)
                          {
                              obj.InitMod(eldev.Value);
                          }
                      }
                 }
                 }

                 if (sr.Exists("Obj"))
                 {
                     {
                     el = sr.ReadObject("Obj");

                     if (el != null)
                     {
                         // Without ValueID nothing happens to Obj, unlike LoadMod, which would
                         // patch it.
                         if (el.Exists("ValueID"))
                         {
                             oID = el.ReadInt64("ValueID");
                             if (oID != 0 && ClassCreator.AllStaticObjects.ContainsKey(oID))
                                 Obj = (BaseObject)ClassCreator.AllStaticObjects[oID];
                         }
                     }

                     } 
                  
                 }
                 if (sr.Exists("Gender"))
                 {
                     {
                     el = sr.ReadObject("Gender");

                     if (el != null)
                     {
                         if (el.Exists("ValueID"))
                         {
                             oID = el.ReadInt64("ValueID");
                             if (oID != 0 && ClassCreator.AllStaticObjects.ContainsKey(oID))
                                 Gender = (clGender)ClassCreator.AllStaticObjects[oID];
                         }
                     }

                     } 
                  
                 }
                 obEl = sr.ReadObject("AbItems");
                 if (obEl != null)
                 {
                 foreach (var eldev in obEl.Fields)
                 {
                                      long Static_ID1 = 0;
                 if (eldev.Value.Exists("StaticObjectID")) Static_ID1 = eldev.Value.ReadInt64("StaticObjectID");
                      if (Static_ID1 != 0)
                      {
                          clAbilityItem obj = null;
                          
                          // Same matching rule as for EventBlocks; the first entry with an equal
                          // Static_ObjectID receives the patch.
                          foreach (clAbilityItem dobj in AbItems)
                          {
                              if (dobj != null && dobj.Static_ObjectID == Static_ID1)
                              {
                                  obj = dobj;
                                  break;
                              }
                          }
                          if (obj != null)
                          {
                              obj.InitMod(eldev.Value);
                          }
                      }
                 }
                 }

                                               }
        }

        /// <summary>
        /// Returns the GStringWriter text form; an empty tag_name becomes clLogSkill.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clLogSkill";
            using (GStringWriter xml = new GStringWriter())
            {
                Serialize(xml, tag_name);
                return xml.ToString();
            }
        }
        
        /// <summary>
        /// Writes this record as a tagged object: first ClassID 0, which Deserialize(string, ...)
        /// requires before filling, then each field by name. Unlike Save, scalars are written even
        /// when zero. A null Obj, Gender or list is left out, and children are keyed by indexed
        /// names such as EventBlocks[2].
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clLogSkill";
            if (sw == null) sw = new GStringWriter();
            
            // save start class
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0);

            //Save member variables
                if (EventBlocks != null)
              {
                //save list Object start
                sw.WriteObject("EventBlocks");
                //save list Object       
                sw.WriteField("Count", EventBlocks.Count);
                
                for (int i = 0; i < EventBlocks.Count; i++)
                {
                 if (EventBlocks[i] != null)
                 {
                   // A static element writes only its ID under EventBlocks[i].ObjectID. Others
                   // write EventBlocks[i].Hash and, the first time that hash appears, the element
                   // itself as a nested object named EventBlocks[i].
                   if (EventBlocks[i].clLogBlock_ObjectID != 0)
                   {
                       sw.WriteField("EventBlocks" + "[" + i + "]" + ".ObjectID", EventBlocks[i].clLogBlock_ObjectID);
                   }
                   else
                   {
                        sw.WriteField("EventBlocks" + "[" + i + "]" + ".Hash", EventBlocks[i].GetHashCode());
                        if (!sw.ObjSet.Contains(EventBlocks[i].GetHashCode()))
                        {
                            EventBlocks[i].Serialize(sw, "EventBlocks" + "[" + i + "]");
                            sw.ObjSet.Add(EventBlocks[i].GetHashCode());
                        }
                    }
                }
            }
                // The list object is closed only when it was opened, since the whole block sits
                // inside the null check.
                sw.WriteEndObject("EventBlocks");                     
              }            
              if (Obj != null)
              {
                   //save class     
                 if (Obj.Static_ObjectID != 0)
                 {
                    // Static Obj is written as an ID only; Deserialize resolves it through
                    // ClassCreator.StaticObjects.
                    sw.WriteField("Obj.ObjectID", Obj.Static_ObjectID);
                 }
                 else
                 {
                     // The hash is written even when the object was already emitted, so a reader
                     // can find the shared instance by it.
                     sw.WriteField("Obj.Hash", Obj.GetHashCode());
                    if (!sw.ObjSet.Contains(Obj.GetHashCode()))
                    {
                        Obj.Serialize(sw, "Obj");
                        sw.ObjSet.Add(Obj.GetHashCode());
                    }
                 }
                          
              }
              sw.WriteField("Value", Value);
              sw.WriteField("LogID", LogID);          
              if (Gender != null)
              {
                   //save class     
                 if (Gender.clGender_ObjectID != 0)
                 {
                    // Gender uses its class-specific ObjectID to decide on the short form.
                    sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID);
                 }
                 else
                 {
                     sw.WriteField("Gender.Hash", Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        Gender.Serialize(sw, "Gender");
                        sw.ObjSet.Add(Gender.GetHashCode());
                    }
                 }
                          
              }
              sw.WriteField("NotStackable", NotStackable, false);              sw.WriteField("ID", ID);          
                if (AbItems != null)
              {
                //save list Object start
                sw.WriteObject("AbItems");
                //save list Object       
                sw.WriteField("Count", AbItems.Count);
                
                for (int i = 0; i < AbItems.Count; i++)
                {
                 if (AbItems[i] != null)
                 {
                   if (AbItems[i].clAbilityItem_ObjectID != 0)
                   {
                       // AbItems elements follow the same ObjectID-or-Hash scheme as EventBlocks.
                       sw.WriteField("AbItems" + "[" + i + "]" + ".ObjectID", AbItems[i].clAbilityItem_ObjectID);
                   }
                   else
                   {
                        sw.WriteField("AbItems" + "[" + i + "]" + ".Hash", AbItems[i].GetHashCode());
                        if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            AbItems[i].Serialize(sw, "AbItems" + "[" + i + "]");
                            sw.ObjSet.Add(AbItems[i].GetHashCode());
                        }
                    }
                }
            }
                sw.WriteEndObject("AbItems");                     
              }            sw.WriteField("TheoryLevelBase", TheoryLevelBase);          sw.WriteField("TheoryLevelGain", TheoryLevelGain);          sw.WriteField("TheoryExpBase", TheoryExpBase);          sw.WriteField("TheoryExpGain", TheoryExpGain);          sw.WriteField("PracticeLevelBase", PracticeLevelBase);          sw.WriteField("PracticeLevelGain", PracticeLevelGain);          sw.WriteField("PracticeExpBase", PracticeExpBase);          sw.WriteField("PracticeExpGain", PracticeExpGain);     
            
            //save end class
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses data, finds tag_name (clLogSkill when empty) and builds a new record from it.
        /// Returns null when there is no root, no such object, or an object with no fields. Fields
        /// are filled only when ClassID reads 0, as Serialize writes it; otherwise the new,
        /// unfilled record is still returned.
        /// </summary>
        public static clLogSkill Deserialize(string data, string tag_name, bool isStatic=false) 
        {
            if (tag_name == "") tag_name = "clLogSkill";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem el = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (el != null)
                        {
                            if (el.Fields != null && el.Fields.Count > 0)
                            {
                                clLogSkill obj = new clLogSkill();

                                long clsid = el.ReadInt64("ClassID");
                                if (clsid == 0)
                                    // fill fields
                                    obj.Deserialize(el, isStatic);
                                return obj;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The parsed tree is freed even when deserialization throws.
                        sr.RootObject.Free();
                    }
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Replaces the record's links with what sr describes. Lists start empty and Obj and Gender
        /// null, so missing keys give empty lists and null references rather than old data. With
        /// isStatic set, the record's StaticObjectID is stored and added to AllStaticObjects unless
        /// that ID is already taken, so the first object registered keeps it.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic=false)
        {
            EventBlocks = new List<clLogBlock>();
            
            Obj = null;        Gender = null; 
            AbItems = new List<clAbilityItem>();        
            if (sr != null)
            {
                int oHash = 0;
                long oID = 0;
                ReadItem el;                                  
                // for static object set ID check with Static_ObjectID
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clLogSkill_ObjectID = sr.ReadInt64("StaticObjectID");
                      if ((clLogSkill_ObjectID != 0) &&(!ClassCreator.AllStaticObjects.ContainsKey(clLogSkill_ObjectID)))
                           ClassCreator.AllStaticObjects[clLogSkill_ObjectID] = this;
                }
                
                el = sr.ReadObject("EventBlocks");
                if (el != null)
                {
                   int Count = el.ReadInt32("Count");
                   // Presized with nulls, so an entry that cannot be resolved stays null at its
                   // index.
                   EventBlocks = new List<clLogBlock>(new clLogBlock[Count]);
                   for (int i = 0; i < Count; i++)
                   {
                    if (el.Exists("EventBlocks" + "[" + i + "]" + ".ObjectID"))
                    {
                        oID = el.ReadInt64("EventBlocks" + "[" + i + "]" + ".ObjectID");
                        // A static ID of 0, or one not registered, leaves the entry null.
                        if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
                         EventBlocks[i] = (clLogBlock)ClassCreator.StaticObjects[oID];
                    }
                    else
                      if (el.Exists("EventBlocks" + "[" + i + "]" ) || el.Exists("EventBlocks" + "[" + i + "]" + ".Hash"))
                      {    
                          // A hash already in the reader's object table gives the shared instance.
                          // Otherwise a new block is read from the nested object and stored under
                          // its hash afterwards, for later references.
                          oHash = el.ReadInt32("EventBlocks" + "[" + i + "]" + ".Hash");
                          if ((oHash != 0)  && (el.StringReader.Exists(oHash)))
                          {
                              EventBlocks[i] = (clLogBlock)el.StringReader.Objects[oHash];
                          }
                          else
                          {
                              EventBlocks[i] = new clLogBlock();
                              ReadItem el_item = el.ReadObject("EventBlocks" + "[" + i + "]");
                              EventBlocks[i].Deserialize(el_item, isStatic);
                              if (oHash != 0)
                                  el.StringReader.Objects[oHash] = EventBlocks[i];
                          }
                      }
                   } // end for
                } // end if
                           
                // Obj resolves the same way as list entries: by static ID first, then by hash or
                // nested object.
                if (sr.Exists("Obj.ObjectID"))
                {
                    oID = sr.ReadInt64("Obj.ObjectID");
                    if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
                        Obj = (BaseObject)ClassCreator.StaticObjects[oID];
                }
                else
                if (sr.Exists("Obj") || sr.Exists("Obj.Hash") )
                {
                    oHash = sr.ReadInt32("Obj.Hash");
                    if ((oHash != 0)  && (sr.StringReader.Exists(oHash)))
                    {
                        Obj = (BaseObject)sr.StringReader.Objects[oHash];
                    }
                    else
                    {
                        Obj = new BaseObject();
                        ReadItem el_item = sr.ReadObject("Obj");
                        Obj.Deserialize(el_item, isStatic);
                        if (oHash != 0)
                            sr.StringReader.Objects[oHash] = Obj;
                    }
                }
                            // Value and LogID are read whether or not sr contains them.
                            Value = sr.ReadInt32("Value");
                            LogID = sr.ReadInt64("LogID");
                            
                // Gender is resolved like Obj, creating a clGender when no shared instance exists.
                if (sr.Exists("Gender.ObjectID"))
                {
                    oID = sr.ReadInt64("Gender.ObjectID");
                    if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
                        Gender = (clGender)ClassCreator.StaticObjects[oID];
                }
                else
                if (sr.Exists("Gender") || sr.Exists("Gender.Hash") )
                {
                    oHash = sr.ReadInt32("Gender.Hash");
                    if ((oHash != 0)  && (sr.StringReader.Exists(oHash)))
                    {
                        Gender = (clGender)sr.StringReader.Objects[oHash];
                    }
                    else
                    {
                        Gender = new clGender();
                        ReadItem el_item = sr.ReadObject("Gender");
                        Gender.Deserialize(el_item, isStatic);
                        if (oHash != 0)
                            sr.StringReader.Objects[oHash] = Gender;
                    }
                }
                            NotStackable = sr.ReadBoolean("NotStackable");            ID = sr.ReadInt64("ID");
                // AbItems is read like EventBlocks, with clAbilityItem entries.
                el = sr.ReadObject("AbItems");
                if (el != null)
                {
                   int Count = el.ReadInt32("Count");
                   AbItems = new List<clAbilityItem>(new clAbilityItem[Count]);
                   for (int i = 0; i < Count; i++)
                   {
                    if (el.Exists("AbItems" + "[" + i + "]" + ".ObjectID"))
                    {
                        oID = el.ReadInt64("AbItems" + "[" + i + "]" + ".ObjectID");
                        if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
                         AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[oID];
                    }
                    else
                      if (el.Exists("AbItems" + "[" + i + "]" ) || el.Exists("AbItems" + "[" + i + "]" + ".Hash"))
                      {    
                          oHash = el.ReadInt32("AbItems" + "[" + i + "]" + ".Hash");
                          if ((oHash != 0)  && (el.StringReader.Exists(oHash)))
                          {
                              AbItems[i] = (clAbilityItem)el.StringReader.Objects[oHash];
                          }
                          else
                          {
                              AbItems[i] = new clAbilityItem();
                              ReadItem el_item = el.ReadObject("AbItems" + "[" + i + "]");
                              AbItems[i].Deserialize(el_item, isStatic);
                              if (oHash != 0)
                                  el.StringReader.Objects[oHash] = AbItems[i];
                          }
                      }
                   } // end for
                } // end if
                           // The eight counters are read unconditionally, in the same order
                           // Serialize writes them.
                           TheoryLevelBase = sr.ReadInt32("TheoryLevelBase");            TheoryLevelGain = sr.ReadInt32("TheoryLevelGain");            TheoryExpBase = sr.ReadInt32("TheoryExpBase");            TheoryExpGain = sr.ReadInt32("TheoryExpGain");            PracticeLevelBase = sr.ReadInt32("PracticeLevelBase");            PracticeLevelGain = sr.ReadInt32("PracticeLevelGain");            PracticeExpBase = sr.ReadInt32("PracticeExpBase");            PracticeExpGain = sr.ReadInt32("PracticeExpGain");                            
            }
        }
        #endregion
    }
}
