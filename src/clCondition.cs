/*
 * Holds one condition of the logic engine: a node with an optional parent condition, child
 * conditions, ability items, a condition type and eight scalar settings. It moves that node
 * through five storage forms: a compact binary stream, a version-safe binary stream of
 * self-describing field blocks, an item-per-field save file, a text form, and mod patches applied
 * onto an existing object. Every writer treats references the same way. An object with a non-zero
 * static id is written as that id and looked up in ClassCreator's static tables on reading. Any
 * other object is written in full once and afterwards only by a hash, which the matching reader
 * maps back to the first instance, so shared and cyclic links survive a round trip. Each reader
 * must be paired with its own writer; the byte[] and file entry points skip the leading class name
 * the writers emit, while the GBufferReader overloads expect it already consumed.
 */
using System.Collections.Generic;
using System;

namespace LogicEngine
{   
    /// <summary>
    /// Joins the engine's object model through BaseObject and binary serialization through
    /// ISerializeBin; most members below override base members, so callers holding the base or
    /// interface type reach the layouts defined here.
    /// </summary>
    public class clCondition : BaseObject , ISerializeBin
    {
        /// <summary>
        /// Static callback invoked by the parameterless constructor with the new object. Being
        /// static, one handler sees conditions created anywhere. The copy constructor does not
        /// chain to the parameterless one, so copies made by it or by Clone are not reported.
        /// </summary>
        public static Action<clCondition> OnObjectCreated;
        /// <summary>
        /// Static id of this condition. Non-zero marks it as a shared object held in ClassCreator's
        /// tables, which every serializer writes as a bare id instead of a body. It is set by
        /// Deserialize when isStatic is true, and by a parent's LoadMod when that adds a new child.
        /// </summary>
        public long clCondition_ObjectID;
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Exposes clCondition_ObjectID through the base property that the binary writers and the
        /// copy constructor test; 0 means the object is written or copied in full.
        /// </summary>
        public override long Static_ObjectID { get { return clCondition_ObjectID;} } 
        public override string ToString()
        {
            // Falls back to a marker text when no type is set, so a condition without a type can
            // still be printed.
            return "Condition: " + ((ConditionType != null) ? ConditionType.ToString() : "*Condition Type null*");
        }
        
        /// <summary>
        /// Link to the enclosing condition. Together with ChildCond it can form a cycle, where a
        /// child's ParentCond points back. The hash-based back-references carry such cycles: the
        /// binary and item-file writers mark an object as written before writing its body, and
        /// their readers register a new object before reading its body.
        /// </summary>
        public clCondition ParentCond = null;
        /// <summary>
        /// Starts as an empty list. The binary formats tell a null list (count -1) from an empty
        /// one (count 0), while Deserialize from text always leaves a list, empty when the key is
        /// absent.
        /// </summary>
        public List<clCondition> ChildCond = new List<clCondition>();
        /// <summary>
        /// Shared type description. GetFieldList reports it, and Clear clears the referenced type
        /// object itself rather than only dropping the link.
        /// </summary>
        public clConditionType ConditionType = null;
        /// <summary>
        /// The scalars appear in this same order in every writer and reader: Power,
        /// TreatmentPoints, Visibility, StartingTime, TimeLeft, TreatmentTime, Possibility,
        /// StableDrop. The compact binary reader has no field tags, so for it the order is part of
        /// the layout and must change on both sides together.
        /// </summary>
        public int Power = 0;
        public int TreatmentPoints = 0;
        /// <summary>
        /// Stored as its integer value in the binary formats and as its member name in the text and
        /// item-file forms. The latter two writers omit it when its value is 0, and their readers
        /// keep eVisibility.Hidden when the text they get is empty.
        /// </summary>
        public eVisibility Visibility;
        public int StartingTime = 0;
        public int TimeLeft = 0;
        public int TreatmentTime = 0;
        public int Possibility = 0;
        public bool StableDrop = false;
        
        /// <summary>
        /// Field readers for the version-safe format, keyed by the strings Utils.GetHash produces.
        /// Each field is registered twice, under its id-based hash and under its name-and-type
        /// hash, both pointing to the same reader, so DeserializeFieldVersionSafe can fall back to
        /// the second key. Reference and list readers decode the same markers as DeserializeBin (-1
        /// null, -2 then a static id, otherwise a hash) but recurse through
        /// DeserializeBinVersionSafe. A new field needs entries here, a block in
        /// SerializeBinVersionSafe and a raised field count.
        /// </summary>
        static Dictionary<string, DReadclConditionField> ReadField = new Dictionary<string, DReadclConditionField>
        {
            { Utils.GetHash((long)3567536618255688389, 8), (GBufferReader br, clCondition obj) => { obj.ID = br.ReadInt64(); } },
            { Utils.GetHash("ID", "long"), (GBufferReader br, clCondition obj) => { obj.ID = br.ReadInt64(); } },
            { Utils.GetHash((long)1682656075673432178, (long)4276729068579514985), (GBufferReader br, clCondition obj) => { int ot1 = 0; int ot2 = 0; ot2 = br.ReadInt32(); if (ot2 != -1) { obj.AbItems = new List<clAbilityItem>(); for (int i = 0; i < ot2; i++) { ot1 = br.ReadInt32(); if (ot1 == -1) obj.AbItems.Add(null); else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]); else obj.AbItems.Add(null); } else { if (br.ContainReadObject(ot1)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(ot1)); else { clAbilityItem bic_varname = ClassCreator.Create(br.ReadString()) as clAbilityItem; if (bic_varname != null) { br.AddToReadObject(ot1, bic_varname); bic_varname.DeserializeBinVersionSafe(br); } obj.AbItems.Add(bic_varname); } } } } else obj.AbItems = null; } },
            { Utils.GetHash("AbItems", "List<clAbilityItem>"), (GBufferReader br, clCondition obj) => { int ot1 = 0; int ot2 = 0; ot2 = br.ReadInt32(); if (ot2 != -1) { obj.AbItems = new List<clAbilityItem>(); for (int i = 0; i < ot2; i++) { ot1 = br.ReadInt32(); if (ot1 == -1) obj.AbItems.Add(null); else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]); else obj.AbItems.Add(null); } else { if (br.ContainReadObject(ot1)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(ot1)); else { clAbilityItem bic_varname = ClassCreator.Create(br.ReadString()) as clAbilityItem; if (bic_varname != null) { br.AddToReadObject(ot1, bic_varname); bic_varname.DeserializeBinVersionSafe(br); } obj.AbItems.Add(bic_varname); } } } } else obj.AbItems = null; } },
            { Utils.GetHash((long)483724081481673615, 7836954027538511610), (GBufferReader br, clCondition obj) => { int ot1 = 0; ot1 = br.ReadInt32(); if (ot1 == -1) obj.ParentCond = null; else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.ParentCond = (clCondition)ClassCreator.StaticObjects[id]; else obj.ParentCond = null; } else { if (br.ContainReadObject(ot1)) obj.ParentCond = (clCondition)br.GetReadObject(ot1); else { obj.ParentCond = ClassCreator.Create(br.ReadString()) as clCondition; if (obj.ParentCond != null) { br.AddToReadObject(ot1, obj.ParentCond); obj.ParentCond.DeserializeBinVersionSafe(br); } } } } },
            { Utils.GetHash("ParentCond", "clCondition"), (GBufferReader br, clCondition obj) => { int ot1 = 0; ot1 = br.ReadInt32(); if (ot1 == -1) obj.ParentCond = null; else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.ParentCond = (clCondition)ClassCreator.StaticObjects[id]; else obj.ParentCond = null; } else { if (br.ContainReadObject(ot1)) obj.ParentCond = (clCondition)br.GetReadObject(ot1); else { obj.ParentCond = ClassCreator.Create(br.ReadString()) as clCondition; if (obj.ParentCond != null) { br.AddToReadObject(ot1, obj.ParentCond); obj.ParentCond.DeserializeBinVersionSafe(br); } } } } },
            { Utils.GetHash((long)325755258541188393, 7836954027538511610), (GBufferReader br, clCondition obj) => { int ot1 = 0; int ot2 = 0; ot2 = br.ReadInt32(); if (ot2 != -1) { obj.ChildCond = new List<clCondition>(); for (int i = 0; i < ot2; i++) { ot1 = br.ReadInt32(); if (ot1 == -1) obj.ChildCond.Add(null); else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.ChildCond.Add((clCondition)ClassCreator.StaticObjects[id]); else obj.ChildCond.Add(null); } else { if (br.ContainReadObject(ot1)) obj.ChildCond.Add((clCondition)br.GetReadObject(ot1)); else { clCondition bic_varname = ClassCreator.Create(br.ReadString()) as clCondition; if (bic_varname != null) { br.AddToReadObject(ot1, bic_varname); bic_varname.DeserializeBinVersionSafe(br); } obj.ChildCond.Add(bic_varname); } } } } else obj.ChildCond = null; } },
            { Utils.GetHash("ChildCond", "List<clCondition>"), (GBufferReader br, clCondition obj) => { int ot1 = 0; int ot2 = 0; ot2 = br.ReadInt32(); if (ot2 != -1) { obj.ChildCond = new List<clCondition>(); for (int i = 0; i < ot2; i++) { ot1 = br.ReadInt32(); if (ot1 == -1) obj.ChildCond.Add(null); else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.ChildCond.Add((clCondition)ClassCreator.StaticObjects[id]); else obj.ChildCond.Add(null); } else { if (br.ContainReadObject(ot1)) obj.ChildCond.Add((clCondition)br.GetReadObject(ot1)); else { clCondition bic_varname = ClassCreator.Create(br.ReadString()) as clCondition; if (bic_varname != null) { br.AddToReadObject(ot1, bic_varname); bic_varname.DeserializeBinVersionSafe(br); } obj.ChildCond.Add(bic_varname); } } } } else obj.ChildCond = null; } },
            { Utils.GetHash((long)3819743160028808354, (long)4990679061932117451), (GBufferReader br, clCondition obj) => { int ot1 = 0; ot1 = br.ReadInt32(); if (ot1 == -1) obj.ConditionType = null; else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.ConditionType = (clConditionType)ClassCreator.StaticObjects[id]; else obj.ConditionType = null; } else { if (br.ContainReadObject(ot1)) obj.ConditionType = (clConditionType)br.GetReadObject(ot1); else { obj.ConditionType = ClassCreator.Create(br.ReadString()) as clConditionType; if (obj.ConditionType != null) { br.AddToReadObject(ot1, obj.ConditionType); obj.ConditionType.DeserializeBinVersionSafe(br); } } } } },
            { Utils.GetHash("ConditionType", "clConditionType"), (GBufferReader br, clCondition obj) => { int ot1 = 0; ot1 = br.ReadInt32(); if (ot1 == -1) obj.ConditionType = null; else if (ot1 == -2) { long id = br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.ConditionType = (clConditionType)ClassCreator.StaticObjects[id]; else obj.ConditionType = null; } else { if (br.ContainReadObject(ot1)) obj.ConditionType = (clConditionType)br.GetReadObject(ot1); else { obj.ConditionType = ClassCreator.Create(br.ReadString()) as clConditionType; if (obj.ConditionType != null) { br.AddToReadObject(ot1, obj.ConditionType); obj.ConditionType.DeserializeBinVersionSafe(br); } } } } },
            { Utils.GetHash((long)7710853238259798400, 1), (GBufferReader br, clCondition obj) => { obj.Power = br.ReadInt32(); } },
            { Utils.GetHash("Power", "int"), (GBufferReader br, clCondition obj) => { obj.Power = br.ReadInt32(); } },
            { Utils.GetHash((long)6673800072930909329, 1), (GBufferReader br, clCondition obj) => { obj.TreatmentPoints = br.ReadInt32(); } },
            { Utils.GetHash("TreatmentPoints", "int"), (GBufferReader br, clCondition obj) => { obj.TreatmentPoints = br.ReadInt32(); } },
            { Utils.GetHash((long)4053930340862569599, (long)4882531350087627612), (GBufferReader br, clCondition obj) => { obj.Visibility = (eVisibility)br.ReadInt32(); } },
            { Utils.GetHash("Visibility", "eVisibility"), (GBufferReader br, clCondition obj) => { obj.Visibility = (eVisibility)br.ReadInt32(); } },
            { Utils.GetHash((long)7401574348316857826, 1), (GBufferReader br, clCondition obj) => { obj.StartingTime = br.ReadInt32(); } },
            { Utils.GetHash("StartingTime", "int"), (GBufferReader br, clCondition obj) => { obj.StartingTime = br.ReadInt32(); } },
            { Utils.GetHash((long)2883188001946746117, 1), (GBufferReader br, clCondition obj) => { obj.TimeLeft = br.ReadInt32(); } },
            { Utils.GetHash("TimeLeft", "int"), (GBufferReader br, clCondition obj) => { obj.TimeLeft = br.ReadInt32(); } },
            { Utils.GetHash((long)6248331064323107395, 1), (GBufferReader br, clCondition obj) => { obj.TreatmentTime = br.ReadInt32(); } },
            { Utils.GetHash("TreatmentTime", "int"), (GBufferReader br, clCondition obj) => { obj.TreatmentTime = br.ReadInt32(); } },
            { Utils.GetHash((long)3275030188934014382, 1), (GBufferReader br, clCondition obj) => { obj.Possibility = br.ReadInt32(); } },
            { Utils.GetHash("Possibility", "int"), (GBufferReader br, clCondition obj) => { obj.Possibility = br.ReadInt32(); } },
            { Utils.GetHash((long)6013218881881810548, 3), (GBufferReader br, clCondition obj) => { obj.StableDrop = br.ReadBool(); } },
            { Utils.GetHash("StableDrop", "bool"), (GBufferReader br, clCondition obj) => { obj.StableDrop = br.ReadBool(); } },  
        };

        /// <summary>
        /// Used by Load, Deserialize, LoadMod and the static DeserializeObject methods whenever
        /// they build a condition with new; its only work is raising OnObjectCreated.
        /// </summary>
        public clCondition()
        {
            // The handler runs before any field is read, so it sees a blank condition: ChildCond
            // is an empty list, while ParentCond and ConditionType are null.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        
        /// <summary>
        /// Appends the base class's entries, then the condition type; with goInDeep the type also
        /// appends its own fields right after itself. Parent, children and items are not walked
        /// here, and base.GetFieldList is called without goInDeep.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);

            if (ConditionType != null)
            {
                list.Add(ConditionType);
                if (goInDeep) ConditionType.GetFieldList(list, goInDeep);
            }
        }
        
        /// <summary>
        /// Contributes nothing of its own: the ability list comes entirely from the base
        /// implementation, with goInDeep passed through.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        
        ~clCondition()
        {
            
        }

        /// <summary>
        /// Overwrites this object with obj's values by sharing, not duplicating. AbItems,
        /// ParentCond, ChildCond and ConditionType become the same list and object references, so
        /// adding to a list through either condition shows in both. ID is copied as well, so both
        /// carry the same ID; the copy constructor and Clone give a separate graph with a fresh ID
        /// instead. A null obj leaves this unchanged.
        /// </summary>
        public void CopyFrom(clCondition obj)
        {
            if (obj == null) return;
            
            ID = obj.ID;
            AbItems = obj.AbItems;
            ParentCond = obj.ParentCond;
            ChildCond = obj.ChildCond;
            ConditionType = obj.ConditionType;
            Power = obj.Power;
            TreatmentPoints = obj.TreatmentPoints;      
            Visibility = obj.Visibility;
            StartingTime = obj.StartingTime;
            TimeLeft = obj.TimeLeft;
            TreatmentTime = obj.TreatmentTime;
            Possibility = obj.Possibility;
            StableDrop = obj.StableDrop;
        }
        
        /// <summary>
        /// Builds a copy with a new ID from Uin.NewUIN. Ability items and child conditions found in
        /// ClassCreator.StaticObjects are shared by reference, others are copied through their own
        /// copy constructors, and null entries stay null. The parent follows the same rule. A null
        /// obj returns the object as the field initialisers left it.
        /// </summary>
        public clCondition(clCondition obj)
        {
            if (obj == null) return;
            
            ID = Uin.NewUIN;
            if (obj.AbItems != null) 
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {                        
                        // Items found in the static table stay the same instance; every other item
                        // gets its own copy, so edits to the copy's non-static items do not reach
                        // the source.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else AbItems.Add(null);
                }
            }
            else AbItems = null;
            
            // A non-static parent is copied through this same constructor, so its own parent,
            // children and items are copied by these rules as well.
            if (obj.ParentCond != null) 
            {                        
                if (ClassCreator.StaticObjects.ContainsKey(obj.ParentCond.Static_ObjectID))
                {
                    ParentCond = obj.ParentCond;
                }
                else
                {
                    ParentCond = new clCondition(obj.ParentCond);
                }
            }
            else ParentCond = null;
            
            if (obj.ChildCond != null) 
            {
                // A new list is built even when the source list is empty, so the copy never shares
                // the source's list object.
                ChildCond = new List<clCondition>();
                for (int i = 0; i < obj.ChildCond.Count; i++)
                {
                    if (obj.ChildCond[i] != null)
                    {                        
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ChildCond[i].Static_ObjectID))
                        {
                            ChildCond.Add(obj.ChildCond[i]);
                        }
                        else
                        {
                            ChildCond.Add(new clCondition(obj.ChildCond[i]));
                        }
                    }
                    else ChildCond.Add(null);
                }
            }
            else ChildCond = null;
            
            // Both branches keep the same ConditionType instance, so the type is shared with the
            // source whether or not it is registered as static.
            if (obj.ConditionType != null) 
            {                        
                if (ClassCreator.StaticObjects.ContainsKey(obj.ConditionType.Static_ObjectID))
                {
                    ConditionType = obj.ConditionType;
                }
                else
                {
                    ConditionType = obj.ConditionType;
                }
            }
            else ConditionType = null;
            // Scalars and the enum are value types and are copied directly.
            Power = obj.Power;
            TreatmentPoints = obj.TreatmentPoints;      
            Visibility = obj.Visibility;
            StartingTime = obj.StartingTime;
            TimeLeft = obj.TimeLeft;
            TreatmentTime = obj.TreatmentTime;
            Possibility = obj.Possibility;
            StableDrop = obj.StableDrop;
        }
        
        /// <summary>
        /// Resets this condition to defaults. Clear is called on the referenced parent and
        /// condition type, which resets those objects for every condition that refers to them. The
        /// child list is only emptied, and the children themselves keep their state. Visibility
        /// returns to eVisibility.Hidden and base.Clear runs last for the inherited state.
        /// </summary>
        public override void Clear()
        {
            if (ParentCond != null) ParentCond.Clear();
            if (ChildCond != null) 
            {
                ChildCond.Clear();
            }
            if (ConditionType != null) ConditionType.Clear();
            Power = 0;
            TreatmentPoints = 0;
            Visibility = eVisibility.Hidden;
            StartingTime = 0;
            TimeLeft = 0;
            TreatmentTime = 0;
            Possibility = 0;
            StableDrop = false;
            base.Clear();
        }
        
        public clCondition Clone()
        {
            // Deep copy through the copy constructor: a new ID, static references shared,
            // everything else duplicated.
            return new clCondition(this);
        }
        
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the compact layout from SerializeBin, creating or replacing the file;
            // DeserializeFromBinFile reads it back.
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        
        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeToBinFile, passed through Utils.CompressData first;
            // DeserializeFromBinFileZip decompresses before parsing.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        
        public override byte[] SerializeBin()
        {
            // Each call uses its own writer, so objects written by earlier calls are not treated
            // as already saved, and every non-static reference is written in full at its first
            // occurrence.
            using (GBufferWriter bw = new GBufferWriter())
            {   SerializeBin(bw); 
                return bw.ToArray();
            }
        }
        
        public override byte[] SerializeBinZip()
        {
            // The whole compact stream is compressed in one step after writing; DeserializeBinZip
            // reverses it.
            using (GBufferWriter bw = new GBufferWriter())
            {   SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        
        
        /// <summary>
        /// Writes the compact layout with no field tags: class name, ID, AbItems, ParentCond,
        /// ChildCond, ConditionType, then the eight scalars. Each reference is an int marker: -1
        /// for null, -2 followed by the long static id, or the object's HashID followed, the first
        /// time the writer meets that hash, by the object's whole stream. DeserializeBin reads this
        /// exact sequence, so any change here must be made there as well.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {

            // The class name leads so a reader can decide which type to create.
            // DeserializeBin(GBufferReader) expects it already consumed, and the nested readers
            // hand it to ClassCreator.Create.
            bw.Write("clCondition");
            
            bw.Write(ID);
            // Lists write their count, or -1 for null, so null and empty lists come back distinct.
            // Example: a list holding a static item with id 7 and then a null is written as 2,
            // then -2 and 7 as a long, then -1.
            if (AbItems != null) 
            {   
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A non-zero static id stands for the whole item; continue skips the hash
                        // path, so no body is written.
                        if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                            continue;
                        }
                        
                        int bibh_temp_var_4893 = AbItems[i].HashID;
                        bw.Write(bibh_temp_var_4893);
                        
                        // The hash is recorded before the body is written, so a reference back to
                        // this item from inside its own body writes only the hash and the
                        // recursion ends.
                        if (!bw.ContainSavedObject(bibh_temp_var_4893)) 
                        {
                            bw.AddToSaveObject(bibh_temp_var_4893);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                    else bw.Write(-1);
                }                
            }
            else bw.Write(-1);
            
            // Single references use the same markers as list entries, without a count.
            if (ParentCond != null) 
            {                        
                if (ParentCond.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(ParentCond.Static_ObjectID);
                }
                else
                {
                    int bibh_temp_var_7614 = ParentCond.HashID;
                    bw.Write(bibh_temp_var_7614);
                    
                    if (!bw.ContainSavedObject(bibh_temp_var_7614)) 
                    {
                        bw.AddToSaveObject(bibh_temp_var_7614);
                        ParentCond.SerializeBin(bw);
                    }
                }
            }
            else bw.Write(-1);
            
            // Same scheme as AbItems, with conditions as entries; each child's stream contains its
            // own ParentCond, ChildCond and type by the same rules.
            if (ChildCond != null) 
            {   
                bw.Write(ChildCond.Count);
                for (int i = 0; i < ChildCond.Count; i++)
                {
                    if (ChildCond[i] != null)
                    {
                        if (ChildCond[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(ChildCond[i].Static_ObjectID);
                            continue;
                        }
                        
                        int bibh_temp_var_7183 = ChildCond[i].HashID;
                        bw.Write(bibh_temp_var_7183);
                        
                        if (!bw.ContainSavedObject(bibh_temp_var_7183)) 
                        {
                            bw.AddToSaveObject(bibh_temp_var_7183);
                            ChildCond[i].SerializeBin(bw);
                        }
                    }
                    else bw.Write(-1);
                }                
            }
            else bw.Write(-1);
            
            if (ConditionType != null) 
            {                        
                if (ConditionType.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(ConditionType.Static_ObjectID);
                }
                else
                {
                    int bibh_temp_var_136 = ConditionType.HashID;
                    bw.Write(bibh_temp_var_136);
                    
                    if (!bw.ContainSavedObject(bibh_temp_var_136)) 
                    {
                        bw.AddToSaveObject(bibh_temp_var_136);
                        ConditionType.SerializeBin(bw);
                    }
                }
            }
            else bw.Write(-1);
            // The scalars follow without markers: seven ints, with Visibility as its integer
            // value, and the bool last.
            bw.Write(Power);
            bw.Write(TreatmentPoints);
            bw.Write((int)Visibility);
            bw.Write(StartingTime);
            bw.Write(TimeLeft);
            bw.Write(TreatmentTime);
            bw.Write(Possibility);
            bw.Write(StableDrop);       
        }
        
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the version-safe layout to the file, creating or replacing it;
            // DeserializeFromBinFileVersionSafe reads it back.
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compressed variant, matched by DeserializeFromBinFileVersionSafeZip.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        
        public override byte[] SerializeBinVersionSafe()
        {
            // Fresh writer per call, as in SerializeBin, so duplicate tracking starts anew.
            using (GBufferWriter bw = new GBufferWriter())
            {   SerializeBinVersionSafe(bw); 
                return bw.ToArray();
            }
        }
        
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {   SerializeBinVersionSafe(bw); 
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the version-safe layout: class name, field count, then one block per field. Each
        /// block is the id-based hash string, the name-and-type hash string, a 4-byte slot and the
        /// value. The slot is first written with its own position and later overwritten with the
        /// writer's position after the value, so it holds the absolute end offset of the block.
        /// DeserializeFieldVersionSafe jumps there when it cannot match a field, which lets a
        /// reader skip fields it doesn't know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clCondition");
            // Must equal the number of blocks written below, thirteen. The reader loops exactly
            // this many times, so a mismatch shifts every following read.
            bw.Write(13); // Count of field parameters
                          
            bw.Write(Utils.GetHash((long)3567536618255688389, 8));                      
            bw.Write(Utils.GetHash("ID", "long"));                            
            // Example: if the slot is written at position 100, the 8-byte ID follows at 104 and
            // ends at 112, so 112 is written back at 100 and the writer returns to 112 for the
            // next block.
            int spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(ID);
            int spsp_e = bw.Position;
            // Seek back, patch the slot and restore the position; without the final step the next
            // block would overwrite this one.
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)1682656075673432178, (long)4276729068579514985));                      
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p); // Write 4 byte - field size
            // Nested items are written in their own version-safe layout, each with its own class
            // name and field count, all inside this block's end offset.
            if (AbItems != null) 
            {   
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                            continue;
                        }
                        
                        int bibh_temp_var_5176 = AbItems[i].HashID; // Static or Instance unit for AbItems - hash
                        bw.Write(bibh_temp_var_5176);
                        
                        if (!bw.ContainSavedObject(bibh_temp_var_5176))
                        {
                            bw.AddToSaveObject(bibh_temp_var_5176);
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                    else bw.Write(-1);
                }                
            }
            else bw.Write(-1);
            // The end offset covers the whole list including nested bodies, so a reader that
            // doesn't know this field skips it as one block.
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)483724081481673615, 7836954027538511610));                      
            bw.Write(Utils.GetHash("ParentCond", "clCondition"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            // Single reference in a block of its own; the markers match the list entries.
            if (ParentCond != null) 
            {                        
                if (ParentCond.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(ParentCond.Static_ObjectID);
                }
                else
                {
                    int bibh_temp_var_1504 = ParentCond.HashID; // Static or Instance unit for ParentCond - hash
                    bw.Write(bibh_temp_var_1504);
                    
                    if (!bw.ContainSavedObject(bibh_temp_var_1504))
                    {
                        bw.AddToSaveObject(bibh_temp_var_1504);
                        ParentCond.SerializeBinVersionSafe(bw);
                    }
                }
            }
            else bw.Write(-1);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)325755258541188393, 7836954027538511610));                      
            bw.Write(Utils.GetHash("ChildCond", "List<clCondition>"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p); // Write 4 byte - field size
            if (ChildCond != null) 
            {   
                bw.Write(ChildCond.Count);
                for (int i = 0; i < ChildCond.Count; i++)
                {
                    if (ChildCond[i] != null)
                    {
                        if (ChildCond[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(ChildCond[i].Static_ObjectID);
                            continue;
                        }
                        
                        int bibh_temp_var_9201 = ChildCond[i].HashID; // Static or Instance unit for ChildCond - hash
                        bw.Write(bibh_temp_var_9201);
                        
                        if (!bw.ContainSavedObject(bibh_temp_var_9201))
                        {
                            bw.AddToSaveObject(bibh_temp_var_9201);
                            ChildCond[i].SerializeBinVersionSafe(bw);
                        }
                    }
                    else bw.Write(-1);
                }                
            }
            else bw.Write(-1);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)3819743160028808354, (long)4990679061932117451));                      
            bw.Write(Utils.GetHash("ConditionType", "clConditionType"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            if (ConditionType != null) 
            {                        
                if (ConditionType.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(ConditionType.Static_ObjectID);
                }
                else
                {
                    int bibh_temp_var_6678 = ConditionType.HashID; // Static or Instance unit for ConditionType - hash
                    bw.Write(bibh_temp_var_6678);
                    
                    if (!bw.ContainSavedObject(bibh_temp_var_6678))
                    {
                        bw.AddToSaveObject(bibh_temp_var_6678);
                        ConditionType.SerializeBinVersionSafe(bw);
                    }
                }
            }
            else bw.Write(-1);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            // Scalar blocks are the hash pair, the slot and the value; for an int the patched slot
            // ends up 8 past its own position, 4 for the slot and 4 for the value.
            bw.Write(Utils.GetHash((long)7710853238259798400, 1));                      
            bw.Write(Utils.GetHash("Power", "int"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(Power);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)6673800072930909329, 1));                      
            bw.Write(Utils.GetHash("TreatmentPoints", "int"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(TreatmentPoints);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)4053930340862569599, (long)4882531350087627612));                      
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            // Visibility is stored as its integer value, so renaming enum members leaves this
            // format readable, while renumbering them changes what is read back.
            bw.Write((int)Visibility);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)7401574348316857826, 1));                      
            bw.Write(Utils.GetHash("StartingTime", "int"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(StartingTime);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)2883188001946746117, 1));                      
            bw.Write(Utils.GetHash("TimeLeft", "int"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(TimeLeft);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)6248331064323107395, 1));                      
            bw.Write(Utils.GetHash("TreatmentTime", "int"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(TreatmentTime);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)3275030188934014382, 1));                      
            bw.Write(Utils.GetHash("Possibility", "int"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            bw.Write(Possibility);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
            
            bw.Write(Utils.GetHash((long)6013218881881810548, 3));                      
            bw.Write(Utils.GetHash("StableDrop", "bool"));                            
            spsp_p = bw.Position;         
            bw.Write(spsp_p);
            // The bool is the last block. No terminator follows, because the reader counts blocks
            // by the field count.
            bw.Write(StableDrop);
            spsp_e = bw.Position;
            bw.Position = spsp_p;
            bw.Write(spsp_e);
            bw.Position = spsp_e;
        }
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged and reports nothing.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        
        public override void DeserializeFromBinFileZip(string fileName)
        {
            // Zip counterpart, for files from SerializeToBinFileZip.
            if (System.IO.File.Exists(fileName))
            {   
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }        
        
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Discards the leading class name without comparing it to this class, then reads
                // the fields into this object.
                br.ReadString();
                DeserializeBin(br);
            }
        }
        
        public override void DeserializeBinZip(byte[] data)
        {
            // Decompresses the whole buffer first, then parses it like DeserializeBin(byte[]).
            byte[] zipBin = Utils.DecompressData(data);            
            using (GBufferReader br = new GBufferReader(zipBin))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        
        /// <summary>
        /// Reads the compact layout in the order SerializeBin wrote it, starting after the class
        /// name. Markers decode as follows: -1 is null; -2 is followed by a long static id looked
        /// up in ClassCreator.StaticObjects, where 0 or an unknown id gives null; any other value
        /// is a hash already seen by this reader and reused as the same instance, or else a class
        /// name and body for a new object. With no field tags, the reader must stay byte-for-byte
        /// in step with the writer.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int t1 = 0; int t2 = 0;
                                
            ID = br.ReadInt64();
            t2 = br.ReadInt32();
            // A count of -1 restores a null list; a count of 0 gives an empty list.
            if (t2 != -1)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < t2; i++)
                {
                    t1 = br.ReadInt32();
                    if (t1 == -1) AbItems.Add(null);
                    else if (t1 == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                        else AbItems.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(t1)) AbItems.Add((clAbilityItem)br.GetReadObject(t1));
                        else
                        {
                            // The class name stored by the writer decides the created type; when
                            // ClassCreator.Create yields no clAbilityItem, null is stored in the
                            // slot.
                            clAbilityItem bic_varname = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (bic_varname != null)
                            {
                                // Registering before reading the body lets references inside the
                                // body with the same hash resolve to this instance, which is how
                                // cycles come back as cycles.
                                br.AddToReadObject(t1, bic_varname);
                                bic_varname.DeserializeBin(br);
                            }
                            AbItems.Add(bic_varname);
                        }
                    }                    
                }     
            }
            else AbItems = null;
            
            // Single reference, decoded with the same markers as a list entry.
            t1 = br.ReadInt32();
            if (t1 == -1) ParentCond = null;
            else if (t1 == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) ParentCond = (clCondition)ClassCreator.StaticObjects[id];
                else ParentCond = null;
            }
            else
            {
                if (br.ContainReadObject(t1)) ParentCond = (clCondition)br.GetReadObject(t1);
                else
                {
                    ParentCond = ClassCreator.Create(br.ReadString()) as clCondition;
                    if (ParentCond != null)
                    {
                        br.AddToReadObject(t1, ParentCond);
                        ParentCond.DeserializeBin(br);
                    }
                }                
            }     
                                
            // Child list, decoded like AbItems but creating conditions.
            t2 = br.ReadInt32();
            if (t2 != -1)
            {
                ChildCond = new List<clCondition>();
                for (int i = 0; i < t2; i++)
                {
                    t1 = br.ReadInt32();
                    if (t1 == -1) ChildCond.Add(null);
                    else if (t1 == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) ChildCond.Add((clCondition)ClassCreator.StaticObjects[id]);
                        else ChildCond.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(t1)) ChildCond.Add((clCondition)br.GetReadObject(t1));
                        else
                        {
                            clCondition bic_varname = ClassCreator.Create(br.ReadString()) as clCondition;
                            if (bic_varname != null)
                            {
                                br.AddToReadObject(t1, bic_varname);
                                bic_varname.DeserializeBin(br);
                            }
                            ChildCond.Add(bic_varname);
                        }
                    }                    
                }     
            }
            else ChildCond = null;
            
            // Condition type reference, decoded like ParentCond.
            t1 = br.ReadInt32();
            if (t1 == -1) ConditionType = null;
            else if (t1 == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) ConditionType = (clConditionType)ClassCreator.StaticObjects[id];
                else ConditionType = null;
            }
            else
            {
                if (br.ContainReadObject(t1)) ConditionType = (clConditionType)br.GetReadObject(t1);
                else
                {
                    ConditionType = ClassCreator.Create(br.ReadString()) as clConditionType;
                    if (ConditionType != null)
                    {
                        br.AddToReadObject(t1, ConditionType);
                        ConditionType.DeserializeBin(br);
                    }
                }                
            }  
            // Scalars in writer order. Visibility is cast from its stored integer without a range
            // check, so a number outside the enum's members is kept as it is.
            Power = br.ReadInt32();
            TreatmentPoints = br.ReadInt32();
            Visibility = (eVisibility)br.ReadInt32();
            StartingTime = br.ReadInt32();
            TimeLeft = br.ReadInt32();
            TreatmentTime = br.ReadInt32();
            Possibility = br.ReadInt32();
            StableDrop = br.ReadBool();  
        }

        /// <summary>
        /// Reads a compact-layout body, after the class name, into a new condition.
        /// </summary>
        public static clCondition DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }            
        }
        
        public static clCondition DeserializeObject(GBufferReader br)
        {
            // Expects the reader just after the class name; built with the parameterless
            // constructor, the condition is reported to OnObjectCreated before any field is read.
            clCondition obj = new clCondition();
            obj.DeserializeBin(br);            
            return obj;
        }
        
        // Version Safe
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads the field count and then that many field blocks, starting after the class
            // name. Any exception ends the loop: its message goes to Error.AddError and false is
            // returned. Fields read before the failure keep their new values, and the rest keep
            // their old ones.
            bool result = true;
            try
            {
                int FieldCount = br.ReadInt32();
                // Fields are applied in stream order, not declaration order, so a stream from
                // another version may list them in any order or leave some out.
                for (int i = 0; i < FieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);                
            }
            
            return result;
        }
        
        /// <summary>
        /// Signature of the ReadField entries: each reads one field's value from br into obj.
        /// </summary>
        delegate void DReadclConditionField(GBufferReader br, clCondition obj);
        
        /// <summary>
        /// Reads one field block: the id-based hash, the name-and-type hash and the end offset. It
        /// looks the first hash up in ReadField and falls back to the second; a miss on the first
        /// key is logged even when the second matches.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string HashID = br.ReadString();
            string HashName = br.ReadString();            
            // Holds the absolute end position written by SerializeBinVersionSafe rather than a
            // length, which is why it can be assigned to br.Position as it is.
            int FieldSize = br.ReadInt32();
            
            if (ReadField.ContainsKey(HashID))
            {                
                // A matched reader consumes the value itself, and the end offset is not used
                // afterwards, so the reader for a hash must consume exactly the bytes the writer
                // produced for it.
                ReadField[HashID](br, this);
            }
            else
            {                
                Error.AddError("DeserializeBinVersionSafe: HashID clCondition." + HashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(HashName))
                {                    
                    ReadField[HashName](br, this);
                }
                else
                {
                   Error.AddError("DeserializeBinVersionSafe: HashName clCondition." + HashName + " not found. Goto next field.");
                   // Jumps past the unknown value to its recorded end so the next block starts in
                   // place. Example: with an end offset of 112, reading resumes at 112 whatever
                   // the value held.
                   br.Position = FieldSize;
                }
            }
        }
        
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {   
                // Decompresses and hands the bytes to the byte[] overload, which skips the class
                // name; a missing file leaves the object unchanged.
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        } 
        
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Discards the class name, then reads the field blocks. The bool result is
                // dropped, so failures show only through Error.AddError.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }        
        
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses first, then parses like DeserializeBinVersionSafe(byte[]).
            byte[] zipBin = Utils.DecompressData(data);            
            using (GBufferReader br = new GBufferReader(zipBin))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }        
        
        /// <summary>
        /// Reads a version-safe body, after the class name, into a new condition; read
        /// errors are logged and the partly filled object is still returned.
        /// </summary>
        public static clCondition DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name and delegates to the stream overload.
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }            
        }
        
        public static clCondition DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Built with the parameterless constructor, so OnObjectCreated sees the object before
            // any field is read.
            clCondition obj = new clCondition();
            obj.DeserializeBinVersionSafe(br);            
            return obj;
        }        
      
        // Deep recursive calculation the size of the save memory
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts one progress unit per item Save writes for this object: one here for the
            // opening item and one at the end for the closing item, and one per non-zero scalar. A
            // list adds two for its opening and Count items, one per static, repeated or null
            // entry, and one for its end item. Objects reached for the first time add their own
            // counts by recursion, just as Save writes their blocks.
            pc.MaxValue++;
            if (ID != 0) pc.IncMax();
            
            if (AbItems != null) 
            {
                pc.IncMax();
                pc.IncMax();
                                
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null) 
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax();
                            continue;
                        }
                        
                        // pc.ObjSet uses the same GetHashCode keys as fs.ObjSet in Save, so an
                        // object referenced twice is counted in full once and as a single unit
                        // afterwards, matching what Save writes.
                        if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            
            // A single reference has no list wrapper, so it adds no opening or closing units of
            // its own.
            if (ParentCond != null) 
            {
                if (ParentCond.clCondition_ObjectID != 0)
                {
                    pc.IncMax();
                    
                }
                else
                {
                    if (!pc.ObjSet.Contains(ParentCond.GetHashCode()))
                    {
                        pc.ObjSet.Add(ParentCond.GetHashCode());
                        ParentCond.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            
            if (ChildCond != null) 
            {
                pc.IncMax();
                pc.IncMax();
                                
                for (int i = 0; i < ChildCond.Count; i++)
                {
                    if (ChildCond[i] != null) 
                    {
                        if (ChildCond[i].clCondition_ObjectID != 0)
                        {
                            pc.IncMax();
                            continue;
                        }
                        
                        if (!pc.ObjSet.Contains(ChildCond[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(ChildCond[i].GetHashCode());
                            ChildCond[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            
            if (ConditionType != null) 
            {
                if (ConditionType.clConditionType_ObjectID != 0)
                {
                    pc.IncMax();
                    
                }
                else
                {
                    if (!pc.ObjSet.Contains(ConditionType.GetHashCode()))
                    {
                        pc.ObjSet.Add(ConditionType.GetHashCode());
                        ConditionType.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            // Zero scalars and a false StableDrop add nothing because Save omits them.
            if (Power != 0) pc.IncMax();
            if (TreatmentPoints != 0) pc.IncMax();
            if (Visibility != 0) pc.IncMax();
            if (StartingTime != 0) pc.IncMax();
            if (TimeLeft != 0) pc.IncMax();
            if (TreatmentTime != 0) pc.IncMax();
            if (Possibility != 0) pc.IncMax();
            if (StableDrop) pc.IncMax();
            pc.MaxValue++;
        }

        // Save in old fatFormat
        public override void Save(string fileName, ProgressCalc prg = null)
        {            
            // Counts the expected items into prg before writing; the content is built in memory by
            // FileStringSaver and written to the file in one call.
            if (prg != null) CalcMaxSize(prg);
            
            byte[] buf = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Opens the root block with the class id and this object's hash. The cast to uint
                // keeps a negative hash code from producing a minus sign, matching the
                // uint.TryParse calls in Load.
                Save(fs, "clCondition", "6CC2742A847FF6FA", ((uint)GetHashCode()).ToString());            
                buf = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, buf);
        }
        // Save as text file
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {            
            if (prg != null) CalcMaxSize(prg);
            
            // Same content as Save, but the FileStringSaver is given the file name and handles the
            // writing itself.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clCondition", "6CC2742A847FF6FA", ((uint)GetHashCode()).ToString());
            }
        }
        // Deep recursive save field
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A block is an 'O' item, its field items, then an 'E' item with the same name and
            // field id. When objID is empty, as for list entries, the opening item carries no
            // field or class id and the closing 'E' has an empty field id.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6CC2742A847FF6FA", FieldID = objID, KeyValue = key, Hash = objHash});
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
                        
            // ID and the scalars below are written only when non-zero or true. Load resets
            // nothing, so loading into a used object keeps its earlier values for fields that were
            // saved as zero.
            if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
                           
            if (AbItems != null) 
            {   
                // The list block opens with its own 'O' item and a Count item. Load uses the count
                // to pre-size the list and then reads one entry item, or one nested block, per
                // index.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
                
                for (int i = 0; i < AbItems.Count; i++)
                {                     
                    if (AbItems[i] != null) 
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static entries carry only StaticID, which Load looks up in
                            // ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
                        }
                        else
                        {
                            // The first reference to an object writes its body; later references
                            // write only its hash, which Load resolves through sr.Objects.
                            // GetHashCode, the HashID, is the identity key.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());                                
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
                            }
                        }
                    }
                    else
                    {
                        // A null entry is an explicit 'P' item with Value null; with no StaticID
                        // and no hash, Load leaves that pre-sized slot null.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null"});
                    }
                }
                // Closes the list. Load reads up to this 'E' inside the list case, so it never
                // reaches the outer Load loop.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }     
                        
            if (ParentCond != null) 
            {
                // A registered parent becomes a single 'P' item with StaticID; its class id and
                // field type are included so Load's type check accepts it.
                if (ParentCond.clCondition_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "ParentCond", ClassID="6CC2742A847FF6FA", FieldType = "Class", FieldID = "06B6887D3E046B8F", StaticID = ParentCond.clCondition_ObjectID.ToString()});                    
                }
                else
                {
                    if (!fs.ObjSet.Contains(ParentCond.GetHashCode()))
                    {
                        fs.ObjSet.Add(ParentCond.GetHashCode());
                        // A first-time parent is written as a full nested block whose opening item
                        // carries the ParentCond field id, which is how Load's case for that id
                        // receives the block.
                        ParentCond.Save(fs, "ParentCond", "06B6887D3E046B8F", ((uint)ParentCond.GetHashCode()).ToString());                        
                    }
                    else
                    {
                        // Later references to the same parent are a 'P' item with the hash only,
                        // resolved by Load through sr.Objects.
                        fs.Write(new FSItem('P') { Name = "ParentCond", Hash = ((uint)ParentCond.GetHashCode()).ToString(), ClassID="6CC2742A847FF6FA", FieldType = "Class", FieldID = "06B6887D3E046B8F"});
                    }
                }
            }            
            if (ChildCond != null) 
            {   
                // Same layout as the AbItems list, with the condition class id on the opening
                // item.
                fs.Write(new FSItem('O') { Name = "ChildCond", FieldID = "048550AE85102529", ListType = "List", FieldType = "Class", ClassID = "6CC2742A847FF6FA", Hash = ((uint)ChildCond.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ChildCond.Count.ToString()});
                
                for (int i = 0; i < ChildCond.Count; i++)
                {                     
                    if (ChildCond[i] != null) 
                    {
                        if (ChildCond[i].clCondition_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "ChildCond[" + i + "]", StaticID = ChildCond[i].clCondition_ObjectID.ToString()});
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(ChildCond[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(ChildCond[i].GetHashCode());
                                ChildCond[i].Save(fs, "ChildCond[" + i + "]", "", ((uint)ChildCond[i].GetHashCode()).ToString());                                
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "ChildCond[" + i + "]", Hash = ((uint)ChildCond[i].GetHashCode()).ToString()});
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "ChildCond[" + i + "]", Value = "null"});
                    }
                }
                fs.Write(new FSItem('E') { Name = "ChildCond", FieldID = "048550AE85102529" });
            }     
                        
            if (ConditionType != null) 
            {
                if (ConditionType.clConditionType_ObjectID != 0)
                {
                    // Condition type reference, written like ParentCond but with the type's class
                    // and field ids.
                    fs.Write(new FSItem('P') { Name = "ConditionType", ClassID="4542742A42718DCB", FieldType = "Class", FieldID = "3502742A8ABEC4A2", StaticID = ConditionType.clConditionType_ObjectID.ToString()});                    
                }
                else
                {
                    if (!fs.ObjSet.Contains(ConditionType.GetHashCode()))
                    {
                        fs.ObjSet.Add(ConditionType.GetHashCode());
                        ConditionType.Save(fs, "ConditionType", "3502742A8ABEC4A2", ((uint)ConditionType.GetHashCode()).ToString());                        
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "ConditionType", Hash = ((uint)ConditionType.GetHashCode()).ToString(), ClassID="4542742A42718DCB", FieldType = "Class", FieldID = "3502742A8ABEC4A2"});
                    }
                }
            }
            if (Power != 0) fs.Write(new FSItem('P') { Name = "Power", FieldType = "Int", FieldID = "6B02742A95A55180", Value = Power.ToString()});
            if (TreatmentPoints != 0) fs.Write(new FSItem('P') { Name = "TreatmentPoints", FieldType = "Int", FieldID = "5C9E19CE9905DC91", Value = TreatmentPoints.ToString()});
            // Visibility is stored by member name with the enum's class id; Load parses the name
            // back.
            if (Visibility != 0) fs.Write(new FSItem('P') { Name = "Visibility", FieldID="3842742A974AAC7F", FieldType = "Enum", ClassID="43C23C64E6AE735C", Value = Visibility.ToString()});
            if (StartingTime != 0) fs.Write(new FSItem('P') { Name = "StartingTime", FieldType = "Int", FieldID = "66B7ACA79211D5E2", Value = StartingTime.ToString()});
            if (TimeLeft != 0) fs.Write(new FSItem('P') { Name = "TimeLeft", FieldType = "Int", FieldID = "2803243644B43D05", Value = TimeLeft.ToString()});
            if (TreatmentTime != 0) fs.Write(new FSItem('P') { Name = "TreatmentTime", FieldType = "Int", FieldID = "56B687FF78046A43", Value = TreatmentTime.ToString()});
            if (Possibility != 0) fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "2D733E9AE017A5AE", Value = Possibility.ToString()});
            if (StableDrop) fs.Write(new FSItem('P') { Name = "StableDrop", FieldType = "Bool", FieldID = "53733EB6B33CA674", Value = StableDrop.ToString()});            
            // Ends this object's block. Load stops at the first 'E' it reads itself, which is this
            // one, because nested ends are consumed inside the field cases.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        
        public override void Load(string fileName, ProgressCalc prg = null)
        {            
            // Loads a file built by Save; a missing file leaves the object unchanged, and fields
            // absent from the file keep their current values.
            if (System.IO.File.Exists(fileName))
            {
                byte[] buf = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                {   Load(fs);
                }
            }
        }        
        
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {            
            // Counterpart of SaveStr: the loader is given the file name and reads it itself.
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {   Load(fs);
                }
            }
        }
        
        public override void Load(FileStringLoader sr)
        {
            // Reads items until this object's 'E' item or the end of the data, dispatching on
            // FieldID. Each case checks the stored field type, and the class id for references,
            // before using the value; on a mismatch it reads and drops items up to an 'E' with the
            // same field id. Items whose FieldID matches no case are passed over.
            while(!sr.EndFile)
            {
                FSItem item = sr.Read();
                 // The first 'E' seen at this level belongs to this object, since list and
                 // nested-object ends are read inside their cases.
                 if (item.Mode == 'E') break;
                                
                switch(item.FieldID)
                {
                    case "31826FA7165422C5":
                    {
                        FSItem subItem = item;
                        if (item.FieldType == "Long")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "31826FA7165422C5") continue;
                            // ID is parsed by AsLong from the item's value.
                            ID = subItem.AsLong();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "31826FA7165422C5"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "31826FA7165422C5") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "1759FEC925AAF072":
                    {
                        FSItem subItem = item;
                        // The list opening item must carry List, Class and the ability item's
                        // class id; otherwise the whole block is skipped.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                        {
                            subItem = sr.Read();
                            // A missing or unparsable count becomes 0 and gives an empty list.
                            int bic_varname; int.TryParse(subItem.Value, out bic_varname);
                            // Pre-filled with nulls so entries are set by index and unreadable
                            // entries stay null. Example: Count 3 with a static entry, a null
                            // entry and a nested block gives the static object, null and a newly
                            // loaded item.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[bic_varname]);
                            for (int i = 0; i < bic_varname; i++)
                            {
                                subItem = sr.Read();
                                // An early 'E' for the list ends the loop when fewer entries than
                                // the count were stored; the remaining slots stay null.
                                if (subItem.Mode == 'E' && subItem.FieldID == "1759FEC925AAF072") break;
                                long sfsl_id = 0; uint sfsl_hash = 0;
                                clAbilityItem sfsl_obj = null;
                                // An empty StaticID or "0" leaves the id at 0, so the static
                                // lookup is skipped and the hash is tried.
                                if (!String.IsNullOrEmpty(subItem.StaticID) && subItem.StaticID != "0")
                                long.TryParse(subItem.StaticID, out sfsl_id);

                                if (sfsl_id != 0 && ClassCreator.StaticObjects.ContainsKey(sfsl_id)) sfsl_obj = (clAbilityItem)ClassCreator.StaticObjects[sfsl_id];
                                else
                                {
                                    if (!String.IsNullOrEmpty(subItem.Hash) && subItem.Hash != "0")
                                    uint.TryParse(subItem.Hash, out sfsl_hash);
                                    // A known hash means the object was already loaded from this
                                    // file, so the entry shares that instance.
                                    if (sfsl_hash != 0 && sr.Exists(sfsl_hash)) sfsl_obj = (clAbilityItem)sr.Objects[sfsl_hash];
                                    else
                                    {
                                        // Only an 'O' item introduces a body; a 'P' item with an
                                        // unknown hash or a null value leaves the slot null.
                                        if (subItem.Mode != 'P')
                                        {
                                            sfsl_obj = new clAbilityItem();
                                            // Registered under its hash before Load reads the
                                            // body, so a reference back to it from inside resolves
                                            // to this same instance.
                                            if (sfsl_hash != 0) sr.Objects[sfsl_hash] = sfsl_obj;
                                            sfsl_obj.Load(sr);
                                        }
                                    }
                                }
                                AbItems[i] = sfsl_obj;
                            }
                        }
                        
                        // After a full loop, subItem is the last entry, or the Count item for an
                        // empty list, and items are read through the list's 'E'. After an early
                        // break, subItem already is that 'E' and nothing more is read.
                        if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "1759FEC925AAF072"))                            
                        {
                            do
                            {
                                subItem = sr.Read();
                            }
                            while((subItem.Mode != 'E' || subItem.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                        break;
                    }
                    case "06B6887D3E046B8F":
                    {
                        FSItem subItem = item;
                        // The item itself is the reference: a 'P' with StaticID or hash, or the
                        // 'O' that opens a nested block. Resolution follows list entries: static
                        // id, then known hash, then a new condition loaded from the block.
                        if (item.FieldType == "Class" && item.ClassID == "6CC2742A847FF6FA")
                        {
                        
                            if (subItem.Mode == 'E' && subItem.FieldID == "06B6887D3E046B8F") continue;
                            long sfso_id = 0; uint sfso_hash = 0;
                            clCondition sfso_obj = null;
                            if (!String.IsNullOrEmpty(subItem.StaticID) && subItem.StaticID != "0")
                            long.TryParse(subItem.StaticID, out sfso_id);
                            
                            if (sfso_id != 0 && ClassCreator.StaticObjects.ContainsKey(sfso_id)) sfso_obj = (clCondition)ClassCreator.StaticObjects[sfso_id];
                            else
                            {
                                if (!String.IsNullOrEmpty(subItem.Hash) && subItem.Hash != "0")
                                uint.TryParse(subItem.Hash, out sfso_hash);
                                if (sfso_hash != 0 && sr.Exists(sfso_hash)) sfso_obj = (clCondition)sr.Objects[sfso_hash];
                                else
                                {
                                    if (subItem.Mode != 'P')
                                    {
                                        // Created with new and filled by Load, so it is reported
                                        // to OnObjectCreated and its fields come only from the
                                        // block.
                                        sfso_obj = new clCondition();
                                        if (sfso_hash != 0) sr.Objects[sfso_hash] = sfso_obj;
                                        sfso_obj.Load(sr);
                                    }
                                }
                            }
                            ParentCond = sfso_obj;
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "06B6887D3E046B8F"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "06B6887D3E046B8F") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "048550AE85102529":
                    {
                        FSItem subItem = item;
                        // Same steps as the AbItems case, creating conditions instead of ability
                        // items.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6CC2742A847FF6FA")
                        {
                            subItem = sr.Read();
                            int bic_varname; int.TryParse(subItem.Value, out bic_varname);
                            ChildCond = new List<clCondition>(new clCondition[bic_varname]);
                            for (int i = 0; i < bic_varname; i++)
                            {
                                subItem = sr.Read();
                                if (subItem.Mode == 'E' && subItem.FieldID == "048550AE85102529") break;
                                long sfsl_id = 0; uint sfsl_hash = 0;
                                clCondition sfsl_obj = null;
                                if (!String.IsNullOrEmpty(subItem.StaticID) && subItem.StaticID != "0")
                                long.TryParse(subItem.StaticID, out sfsl_id);

                                if (sfsl_id != 0 && ClassCreator.StaticObjects.ContainsKey(sfsl_id)) sfsl_obj = (clCondition)ClassCreator.StaticObjects[sfsl_id];
                                else
                                {
                                    if (!String.IsNullOrEmpty(subItem.Hash) && subItem.Hash != "0")
                                    uint.TryParse(subItem.Hash, out sfsl_hash);
                                    if (sfsl_hash != 0 && sr.Exists(sfsl_hash)) sfsl_obj = (clCondition)sr.Objects[sfsl_hash];
                                    else
                                    {
                                        if (subItem.Mode != 'P')
                                        {
                                            sfsl_obj = new clCondition();
                                            if (sfsl_hash != 0) sr.Objects[sfsl_hash] = sfsl_obj;
                                            sfsl_obj.Load(sr);
                                        }
                                    }
                                }
                                ChildCond[i] = sfsl_obj;
                            }
                        }
                        
                        if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "048550AE85102529"))                            
                        {
                            do
                            {
                                subItem = sr.Read();
                            }
                            while((subItem.Mode != 'E' || subItem.FieldID != "048550AE85102529") && !sr.EndFile);
                        }
                        break;
                    }
                    case "3502742A8ABEC4A2":
                    {
                        FSItem subItem = item;
                        // Same steps as ParentCond, resolving to a clConditionType.
                        if (item.FieldType == "Class" && item.ClassID == "4542742A42718DCB")
                        {
                        
                            if (subItem.Mode == 'E' && subItem.FieldID == "3502742A8ABEC4A2") continue;
                            long sfso_id = 0; uint sfso_hash = 0;
                            clConditionType sfso_obj = null;
                            if (!String.IsNullOrEmpty(subItem.StaticID) && subItem.StaticID != "0")
                            long.TryParse(subItem.StaticID, out sfso_id);
                            
                            if (sfso_id != 0 && ClassCreator.StaticObjects.ContainsKey(sfso_id)) sfso_obj = (clConditionType)ClassCreator.StaticObjects[sfso_id];
                            else
                            {
                                if (!String.IsNullOrEmpty(subItem.Hash) && subItem.Hash != "0")
                                uint.TryParse(subItem.Hash, out sfso_hash);
                                if (sfso_hash != 0 && sr.Exists(sfso_hash)) sfso_obj = (clConditionType)sr.Objects[sfso_hash];
                                else
                                {
                                    if (subItem.Mode != 'P')
                                    {
                                        sfso_obj = new clConditionType();
                                        if (sfso_hash != 0) sr.Objects[sfso_hash] = sfso_obj;
                                        sfso_obj.Load(sr);
                                    }
                                }
                            }
                            ConditionType = sfso_obj;
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "3502742A8ABEC4A2"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "3502742A8ABEC4A2") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "6B02742A95A55180":
                    {
                        FSItem subItem = item;
                        // Int fields are parsed by AsInt from the item value; a field stored with
                        // another type is skipped.
                        if (item.FieldType == "Int")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "6B02742A95A55180") continue;
                            Power = subItem.AsInt();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "6B02742A95A55180"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "6B02742A95A55180") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "5C9E19CE9905DC91":
                    {
                        FSItem subItem = item;
                        if (item.FieldType == "Int")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "5C9E19CE9905DC91") continue;
                            TreatmentPoints = subItem.AsInt();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "5C9E19CE9905DC91"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "5C9E19CE9905DC91") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "3842742A974AAC7F":
                    {
                        FSItem subItem = item;
                        // The enum's class id must match as well as the field type.
                        if (item.FieldType == "Enum" && item.ClassID == "43C23C64E6AE735C")
                        {
                        
                            if (subItem.Mode == 'E' && subItem.FieldID == "3842742A974AAC7F") continue;
                            eVisibility bic_varname = eVisibility.Hidden;
                            // Empty text keeps Hidden; text that Enum.TryParse cannot parse leaves
                            // the enum's zero value.
                            if (!String.IsNullOrEmpty(subItem.Value)) Enum.TryParse<eVisibility>(subItem.Value, out bic_varname);
                            Visibility = bic_varname;
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "3842742A974AAC7F"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "3842742A974AAC7F") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "66B7ACA79211D5E2":
                    {
                        FSItem subItem = item;
                        if (item.FieldType == "Int")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "66B7ACA79211D5E2") continue;
                            StartingTime = subItem.AsInt();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "66B7ACA79211D5E2"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "66B7ACA79211D5E2") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "2803243644B43D05":
                    {
                        FSItem subItem = item;
                        if (item.FieldType == "Int")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "2803243644B43D05") continue;
                            TimeLeft = subItem.AsInt();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "2803243644B43D05"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "2803243644B43D05") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "56B687FF78046A43":
                    {
                        FSItem subItem = item;
                        if (item.FieldType == "Int")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "56B687FF78046A43") continue;
                            TreatmentTime = subItem.AsInt();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "56B687FF78046A43"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "56B687FF78046A43") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "2D733E9AE017A5AE":
                    {
                        FSItem subItem = item;
                        if (item.FieldType == "Int")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "2D733E9AE017A5AE") continue;
                            Possibility = subItem.AsInt();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "2D733E9AE017A5AE"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "2D733E9AE017A5AE") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "53733EB6B33CA674":
                    {
                        FSItem subItem = item;
                        // Bool fields are parsed by AsBool; Save writes this item only when the
                        // value is true.
                        if (item.FieldType == "Bool")
                        {
                            if (subItem.Mode == 'E' && subItem.FieldID == "53733EB6B33CA674") continue;
                            StableDrop = subItem.AsBool();
                        }
                        else
                        {
                            if (subItem.Mode != 'E' || (subItem.Mode == 'E' && subItem.FieldID != "53733EB6B33CA674"))                            
                            {
                                do
                                {
                                    subItem = sr.Read();
                                }
                                while((subItem.Mode != 'E' || subItem.FieldID != "53733EB6B33CA674") && !sr.EndFile);
                            }
                        }
                        break;
                    }                    
                }
            }
        }
        
        public override void LoadMod(string data)
        {
            // Parses mod text and applies the object named clCondition under its root onto this
            // condition; a missing or field-less object changes nothing. The root is freed in
            // finally whether applying succeeds or throws, and any exception goes on to the
            // caller.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem subItem = sr.RootObject.ReadObject("clCondition");
                    try
                    {
                        if (subItem != null && subItem.Fields != null && subItem.Fields.Count > 0)
                        {
                            LoadMod(subItem);                            
                        }
                    }
                    catch(Exception ex)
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
        
        public override void LoadMod(ReadItem sr)
        {
            // Applies a patch: only keys present in sr change this object. ID and scalars are
            // overwritten, references are re-pointed through ValueID, and list entries are matched
            // to existing items by their static id.
            if (sr == null) return;
            
            int t1 = 0; long id = 0; 
            ReadItem ti = null; ReadItem tl = null; string sv = "";
                        
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
             
            // Entries without a non-zero StaticObjectID are ignored. A matching existing item is
            // patched in place. Otherwise a new item is built from the entry, appended, and
            // registered in both static tables under that id, replacing any object already stored
            // there.
            tl = sr.ReadObject("AbItems");
            if (tl != null)
            {    
                foreach(var item in tl.Fields)
                {
                    long bic_varname = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        bic_varname = item.Value.ReadInt64("StaticObjectID");
                    
                    if (bic_varname != 0)
                    {
                        clAbilityItem tsfligo = null;
                        // If the list holds several items with the same static id, the first one
                        // found is patched.
                        foreach (var obj in AbItems)
                        {
                            if (obj != null && obj.Static_ObjectID == bic_varname)
                            {
                                tsfligo = obj;
                                break;
                            }
                        }
                        
                        if (tsfligo != null)
                        {
                            tsfligo.LoadMod(item.Value);
                        }
                        else
                        {
                            if(sr.Exists("AbItems"))
                            {
                                tsfligo = new clAbilityItem();
                                tsfligo.LoadMod(item.Value);
                                AbItems.Add(tsfligo);
                                
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    tsfligo.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[tsfligo.clAbilityItem_ObjectID] = tsfligo;
                                    ClassCreator.AllStaticObjects[tsfligo.clAbilityItem_ObjectID] = tsfligo;
                                }           
                            }      
                        }                        
                    }
                }   
            }     
            
            if (sr.Exists("ParentCond"))
            {
                ti = sr.ReadObject("ParentCond");
                if (ti != null)
                {
                    // ValueID re-points the parent to an object from AllStaticObjects; an id of 0
                    // or an unknown id leaves the current parent in place.
                    if (ti.Exists("ValueID"))
                    {
                        id = ti.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) ParentCond = (clCondition)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {                        
                        ParentCond.LoadMod( sr);  
                    }   
                }
            }
            
            // Same matching as AbItems; a new child gets clCondition_ObjectID set and is
            // registered in both tables.
            tl = sr.ReadObject("ChildCond");
            if (tl != null)
            {    
                foreach(var item in tl.Fields)
                {
                    long bic_varname = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        bic_varname = item.Value.ReadInt64("StaticObjectID");
                    
                    if (bic_varname != 0)
                    {
                        clCondition tsfligo = null;
                        foreach (var obj in ChildCond)
                        {
                            if (obj != null && obj.Static_ObjectID == bic_varname)
                            {
                                tsfligo = obj;
                                break;
                            }
                        }
                        
                        if (tsfligo != null)
                        {
                            tsfligo.LoadMod(item.Value);
                        }
                        else
                        {
                            if(sr.Exists("ChildCond"))
                            {
                                tsfligo = new clCondition();
                                tsfligo.LoadMod(item.Value);
                                ChildCond.Add(tsfligo);
                                
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    tsfligo.clCondition_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[tsfligo.clCondition_ObjectID] = tsfligo;
                                    ClassCreator.AllStaticObjects[tsfligo.clCondition_ObjectID] = tsfligo;
                                }           
                            }      
                        }                        
                    }
                }   
            }     
            
            if (sr.Exists("ConditionType"))
            {
                ti = sr.ReadObject("ConditionType");
                if (ti != null)
                {
                    // ValueID re-points the condition type the same way as the parent.
                    if (ti.Exists("ValueID"))
                    {
                        id = ti.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) ConditionType = (clConditionType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {                        
                        ConditionType.LoadMod( sr);  
                    }   
                }
            }
            
            if (sr.Exists("Power"))
            {
                Power = sr.ReadInt32("Power");
            }
            if (sr.Exists("TreatmentPoints"))
            {
                TreatmentPoints = sr.ReadInt32("TreatmentPoints");
            }
            
            if (sr.Exists("Visibility"))
            {
                eVisibility bic_varname = eVisibility.Hidden;
                sv = sr.ReadString("Visibility");
                // Parsed by name: empty text sets Hidden, and a name that does not parse sets the
                // enum's zero value.
                if (!String.IsNullOrEmpty(sv)) Enum.TryParse<eVisibility>(sv, out bic_varname);
                Visibility = bic_varname;
            }
            if (sr.Exists("StartingTime"))
            {
                StartingTime = sr.ReadInt32("StartingTime");
            }
            if (sr.Exists("TimeLeft"))
            {
                TimeLeft = sr.ReadInt32("TimeLeft");
            }
            if (sr.Exists("TreatmentTime"))
            {
                TreatmentTime = sr.ReadInt32("TreatmentTime");
            }
            if (sr.Exists("Possibility"))
            {
                Possibility = sr.ReadInt32("Possibility");
            }
            if (sr.Exists("StableDrop"))
            {
                StableDrop = sr.ReadBoolean("StableDrop");
            }            
        }
        
        public override void InitMod(string data)
        {
            // Same parsing and cleanup as LoadMod(string), but applies InitMod.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem subItem = sr.RootObject.ReadObject("clCondition");
                    try
                    {
                        if (subItem != null && subItem.Fields != null && subItem.Fields.Count > 0)
                        {
                            InitMod(subItem);                            
                        }
                    }
                    catch(Exception ex)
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

        public override void InitMod(ReadItem sr)
        {
            // A narrower pass than LoadMod. It only re-points ParentCond and ConditionType through
            // ValueID and forwards InitMod to existing list items matched by static id. It creates
            // no items, registers nothing, and leaves ID and the scalars untouched.
            if (sr == null) return;
            
            int t1 = 0; long id = 0; 
            ReadItem ti = null; ReadItem tl = null; string sv = "";
            
         
            tl = sr.ReadObject("AbItems");
            if (tl != null)
            {    
                foreach(var item in tl.Fields)
                {
                    long bic_varname = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        bic_varname = item.Value.ReadInt64("StaticObjectID");
                    
                    if (bic_varname != 0)
                    {
                        clAbilityItem tsfligo = null;
                        foreach (var obj in AbItems)
                        {
                            if (obj != null && obj.Static_ObjectID == bic_varname)
                            {
                                tsfligo = obj;
                                break;
                            }
                        }
                        
                        if (tsfligo != null)
                        {
                            tsfligo.InitMod(item.Value);
                        }
                    }
                }   
            }     
            
            if (sr.Exists("ParentCond"))
            {
                ti = sr.ReadObject("ParentCond");
                if (ti != null)
                {
                    if (ti.Exists("ValueID"))
                    {
                        id = ti.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) ParentCond = (clCondition)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            
            tl = sr.ReadObject("ChildCond");
            if (tl != null)
            {    
                foreach(var item in tl.Fields)
                {
                    long bic_varname = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        bic_varname = item.Value.ReadInt64("StaticObjectID");
                    
                    if (bic_varname != 0)
                    {
                        clCondition tsfligo = null;
                        foreach (var obj in ChildCond)
                        {
                            if (obj != null && obj.Static_ObjectID == bic_varname)
                            {
                                tsfligo = obj;
                                break;
                            }
                        }
                        
                        if (tsfligo != null)
                        {
                            tsfligo.InitMod(item.Value);
                        }
                    }
                }   
            }     
            
            if (sr.Exists("ConditionType"))
            {
                ti = sr.ReadObject("ConditionType");
                if (ti != null)
                {
                    if (ti.Exists("ValueID"))
                    {
                        id = ti.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) ConditionType = (clConditionType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
        }
        
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to clCondition. Each call gets its own GStringWriter,
            // so references written by other calls are not treated as known.
            if (tag_name == "") tag_name = "clCondition";
            using (GStringWriter sw = new GStringWriter())
            {                
                Serialize(sw, tag_name);                                  
                return sw.ToString();
            }            
        }
        
        public override  void Serialize(GStringWriter sw, string tag_name)
        {            
            // Writes the tagged object, a ClassID field checked by Deserialize(string, ...), the
            // ID, the references and the scalars. Static references become X.ObjectID; other
            // references become X.Hash, plus a nested object named X on their first occurrence in
            // sw.ObjSet.
            if (tag_name == "") tag_name = "clCondition";
            if (sw == null) sw = new GStringWriter();
            
            sw.WriteObject(tag_name);
            // Deserialize(string, ...) compares this number with the same constant and fills the
            // object only on a match.
            sw.WriteField("ClassID", 7836954027538511610);
            
            sw.WriteField("ID", ID);
            if (AbItems != null) 
            {   
                sw.WriteObject("AbItems"); // class List<clAbilityItem>
                
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Null entries write nothing; Deserialize finds neither key for that index and
                    // leaves the slot null in its pre-sized list.
                    if (AbItems[i] != null) 
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);                            
                        }
                        else
                        {
                            // The hash is written for every non-static entry, and the body
                            // AbItems[i] only on first occurrence; an ability item is marked in
                            // ObjSet after its body is written.
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems"); // class List<clAbilityItem>
            }     
            
            if (ParentCond != null) 
            {                        
                if (ParentCond.clCondition_ObjectID != 0)
                {
                    sw.WriteField("ParentCond.ObjectID", ParentCond.clCondition_ObjectID);                    
                }
                else
                {
                    sw.WriteField("ParentCond.Hash", ParentCond.GetHashCode());                                
                    // A symptom's parent lists the symptom among its ChildCond, so the entry is
                    // added before the body: the link back then writes the hash alone.
                    if (!sw.ObjSet.Contains(ParentCond.GetHashCode()))
                    {
                        sw.ObjSet.Add(ParentCond.GetHashCode());
                        ParentCond.Serialize(sw, "ParentCond");
                    }
                }
            }
            if (ChildCond != null) 
            {   
                sw.WriteObject("ChildCond"); // class List<clCondition>
                
                sw.WriteField("Count", ChildCond.Count);
                for (int i = 0; i < ChildCond.Count; i++)
                {
                    if (ChildCond[i] != null) 
                    {
                        if (ChildCond[i].clCondition_ObjectID != 0)
                        {
                            sw.WriteField("ChildCond[" + i + "].ObjectID", ChildCond[i].clCondition_ObjectID);                            
                        }
                        else
                        {
                            // The hash is always written; the child is marked in ObjSet before its
                            // body, as the parent is above.
                            sw.WriteField("ChildCond[" + i + "].Hash", ChildCond[i].GetHashCode());
                            if (!sw.ObjSet.Contains(ChildCond[i].GetHashCode()))
                            {
                                sw.ObjSet.Add(ChildCond[i].GetHashCode());
                                ChildCond[i].Serialize(sw, "ChildCond[" + i + "]");
                            }
                        }
                    }
                }
                sw.WriteEndObject("ChildCond"); // class List<clCondition>
            }     
            
            if (ConditionType != null) 
            {                        
                if (ConditionType.clConditionType_ObjectID != 0)
                {
                    sw.WriteField("ConditionType.ObjectID", ConditionType.clConditionType_ObjectID);                    
                }
                else
                {
                    // The condition type is marked in ObjSet after its body, as ability items are.
                    sw.WriteField("ConditionType.Hash", ConditionType.GetHashCode());                                
                    if (!sw.ObjSet.Contains(ConditionType.GetHashCode()))
                    {
                        ConditionType.Serialize(sw, "ConditionType");
                        sw.ObjSet.Add(ConditionType.GetHashCode());
                    }
                }
            }
            // Scalars are always written, zeros included, except Visibility, which is left out at
            // 0; Deserialize keeps Hidden when the text it reads is empty.
            sw.WriteField("Power", Power);
            sw.WriteField("TreatmentPoints", TreatmentPoints);
            if (Visibility != 0) sw.WriteField("Visibility", Visibility.ToString());
            sw.WriteField("StartingTime", StartingTime);
            sw.WriteField("TimeLeft", TimeLeft);
            sw.WriteField("TreatmentTime", TreatmentTime);
            sw.WriteField("Possibility", Possibility);
            sw.WriteField("StableDrop", StableDrop, false);            
            sw.WriteEndObject(tag_name);
        }
        
        public static clCondition Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Reads the object named tag_name, or clCondition when empty. Returns null when the
            // text has no root or the object has no fields. Returns a new, unfilled condition when
            // its ClassID differs from this class's constant, and otherwise returns it filled. The
            // root is freed in finally in every case.
            if (tag_name == "") tag_name = "clCondition";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem subItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (subItem != null && subItem.Fields != null && subItem.Fields.Count > 0)
                        {
                            clCondition obj = new clCondition();
                            long bic_varname = subItem.ReadInt64("ClassID");
                            if (bic_varname == 7836954027538511610) obj.Deserialize(subItem, isStatic);
                            return obj;
                        }
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }    
                    finally
                    {                        
                        sr.RootObject.Free();
                    }                    
                }
            }
            return null;
        }
        
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Reference fields are reset first, so lists end up empty rather than null when their
            // keys are missing, and a null sr leaves just this reset.
            AbItems = new List<clAbilityItem>();
            ParentCond = null;
            ChildCond = new List<clCondition>();
            ConditionType = null;
            
            if (sr != null)
            {                
                int t1 = 0; int t2 = 0; long id = 0; 
                ReadItem tl = null; string sv = "";
                
                // With isStatic, a StaticObjectID marks this object as static; nested objects are
                // read with the same flag.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clCondition_ObjectID = sr.ReadInt64("StaticObjectID");
                    // First registration wins: an id already in AllStaticObjects keeps its earlier
                    // object.
                    if (clCondition_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCondition_ObjectID)) ClassCreator.AllStaticObjects[clCondition_ObjectID] = this;
                    
                }
                ID = sr.ReadInt64("ID");
                tl = sr.ReadObject("AbItems");
                if (tl != null)
                {
    
                    t2 = tl.ReadInt32("Count"); 
                    
                    // Pre-sized with nulls so entries are set by index and missing ones stay null.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[t2]);
                    
                    for(int i = 0; i < t2; i++)
                    {
                        // Keys are per index: AbItems[i].ObjectID for a static item, otherwise
                        // AbItems[i].Hash with an optional nested AbItems[i] body. An unknown
                        // static id leaves the slot null.
                        if (tl.Exists("AbItems[" + i + "].ObjectID"))
                        {                                                   
                            id = tl.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[id];
                        }
                        else if (tl.Exists("AbItems[" + i + "]") || tl.Exists("AbItems[" + i + "].Hash"))
                        {
                            // A non-zero hash already in tl.StringReader.Objects gives the shared
                            // instance. Otherwise a new item is read from the nested object and
                            // stored under the hash once its body is read; hash 0 always gives a
                            // fresh, unregistered item.
                            t1 = tl.ReadInt32("AbItems[" + i + "].Hash");
                            if (t1 != 0 && tl.StringReader.Exists(t1)) 
                            {
                                AbItems[i] = (clAbilityItem)tl.StringReader.Objects[t1];
                            }
                            else
                            {                                
                                AbItems[i] = new clAbilityItem();
                                ReadItem subItem = tl.ReadObject("AbItems[" + i + "]");                                
                                AbItems[i].Deserialize(subItem, isStatic);
                                if (t1 != 0) tl.StringReader.Objects[t1] = AbItems[i];
                            }     
                        }                                        
                    }                    
                }                
                
                // The parent follows the same order as list entries: static id first, then hash,
                // then a nested body.
                if (sr.Exists("ParentCond.ObjectID"))
                {                                                   
                    id = sr.ReadInt64("ParentCond.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) ParentCond = (clCondition)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("ParentCond") || sr.Exists("ParentCond.Hash"))
                {
                    t1 = sr.ReadInt32("ParentCond.Hash");
                    if (t1 != 0 && sr.StringReader.Exists(t1)) 
                    {
                        ParentCond = (clCondition)sr.StringReader.Objects[t1];
                    }
                    else
                    {                                             
                        ParentCond = new clCondition();
                        ReadItem subItem = sr.ReadObject("ParentCond"); 
                        ParentCond.Deserialize(subItem, isStatic);
                        if (t1 != 0) sr.StringReader.Objects[t1] = ParentCond;
                    }         
                }
                // Child conditions are read like AbItems, using the ChildCond[i] keys.
                tl = sr.ReadObject("ChildCond");
                if (tl != null)
                {
    
                    t2 = tl.ReadInt32("Count"); 
                    
                    ChildCond = new List<clCondition>(new clCondition[t2]);
                    
                    for(int i = 0; i < t2; i++)
                    {
                        if (tl.Exists("ChildCond[" + i + "].ObjectID"))
                        {                                                   
                            id = tl.ReadInt64("ChildCond[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) ChildCond[i] = (clCondition)ClassCreator.StaticObjects[id];
                        }
                        else if (tl.Exists("ChildCond[" + i + "]") || tl.Exists("ChildCond[" + i + "].Hash"))
                        {
                            t1 = tl.ReadInt32("ChildCond[" + i + "].Hash");
                            if (t1 != 0 && tl.StringReader.Exists(t1)) 
                            {
                                ChildCond[i] = (clCondition)tl.StringReader.Objects[t1];
                            }
                            else
                            {                                
                                ChildCond[i] = new clCondition();
                                ReadItem subItem = tl.ReadObject("ChildCond[" + i + "]");                                
                                ChildCond[i].Deserialize(subItem, isStatic);
                                if (t1 != 0) tl.StringReader.Objects[t1] = ChildCond[i];
                            }     
                        }                                        
                    }                    
                }                
                
                // The condition type follows the same order as the parent.
                if (sr.Exists("ConditionType.ObjectID"))
                {                                                   
                    id = sr.ReadInt64("ConditionType.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) ConditionType = (clConditionType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("ConditionType") || sr.Exists("ConditionType.Hash"))
                {
                    t1 = sr.ReadInt32("ConditionType.Hash");
                    if (t1 != 0 && sr.StringReader.Exists(t1)) 
                    {
                        ConditionType = (clConditionType)sr.StringReader.Objects[t1];
                    }
                    else
                    {                                             
                        ConditionType = new clConditionType();
                        ReadItem subItem = sr.ReadObject("ConditionType"); 
                        ConditionType.Deserialize(subItem, isStatic);
                        if (t1 != 0) sr.StringReader.Objects[t1] = ConditionType;
                    }         
                }
                Power = sr.ReadInt32("Power");
                TreatmentPoints = sr.ReadInt32("TreatmentPoints");
                // Hidden is the default when the Visibility text is empty; text that does not
                // parse gives the enum's zero value.
                eVisibility bic_varname = eVisibility.Hidden;
                sv = sr.ReadString("Visibility");
                if (!String.IsNullOrEmpty(sv)) Enum.TryParse<eVisibility>(sv, out bic_varname);
                Visibility = bic_varname;
                StartingTime = sr.ReadInt32("StartingTime");
                TimeLeft = sr.ReadInt32("TimeLeft");
                TreatmentTime = sr.ReadInt32("TreatmentTime");
                Possibility = sr.ReadInt32("Possibility");
                StableDrop = sr.ReadBoolean("StableDrop");
            }
        }
    }    
}
