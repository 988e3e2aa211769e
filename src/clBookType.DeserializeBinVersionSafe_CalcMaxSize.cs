/*
 * Loads a clBookType from a binary stream and estimates how many progress units saving it will
 * take. Version-safe loading reads a field count, then one record per field: a hash name, a field
 * name and the position where the next record starts. Each record goes to a ReadField handler,
 * found by hash name first and then by field name; if neither matches, the reader jumps to the
 * next record. The byte-array and file entry points skip one leading string before the fields, and
 * the Zip variants decompress first. Save and SaveStr call CalcMaxSize when given a ProgressCalc,
 * then write through a FileStringSaver.
 */
using System;
using System.IO;

namespace LogicEngine
{
    public partial class clBookType : clItemType, ISerializeBin
    {
        #region Methods

        /// <summary>
        /// Builds a new instance and fills it through DeserializeBin, not the version-safe path, so
        /// the reader must already be at data in the layout DeserializeBin expects.
        /// </summary>
        static public clBookType DeserializeObject(GBufferReader br)
        {
            clBookType res = new clBookType();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Never throws. Any exception raised while reading fields, such as running past the end of
        /// the data, is logged through Error.AddError and the method returns false. Fields read
        /// before the failure keep their new values; later fields keep whatever they held. A count
        /// of zero or less reads nothing and returns true.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception E)
            {
                res = false;
                Error.AddError(E.Message, "");
            }
            return res;
        }
        /// <summary>
        /// Each record is a hash name, a field name and an int giving the reader position after the
        /// record. A matching handler reads the value from br into this object. Only the skip
        /// branch uses NextPos, so a handler must consume exactly its field's bytes or the next
        /// record will be misread.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string HashName = br.ReadString();
            string FieldName = br.ReadString();
            int NextPos = br.ReadInt32();

            // The hash name takes priority; the field name is a fallback that lets a record still
            // load by name when its hash is not in ReadField.
            if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clBookType." + FieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(FieldName)) ReadField[FieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clBookType." + FieldName + " not found. Goto next field.", "");
                    // Assigning NextPos to Position treats it as an absolute offset in the buffer.
                    // This skips an unknown field's value without knowing its type, so later
                    // fields still load.
                    br.Position = NextPos;
                }
            }
        }

        /// <summary>
        /// A missing file does nothing and logs nothing. Exceptions from reading or decompressing
        /// the file are not caught here; only field-level exceptions are caught, inside the reader
        /// overload.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                    byte[] data = Utils.DecompressData(File.ReadAllBytes(fileName));
                    DeserializeBinVersionSafe(data);
                
            }
        }
        /// <summary>
        /// Same as the Zip variant but without decompression. A missing file is silently ignored,
        /// and the success flag from field reading is not passed back to the caller.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));

            }
        }
        /// <summary>
        /// The leading string is read and thrown away without being checked. Skipping it is
        /// required: otherwise the field count would be read from the string's bytes.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
                using (GBufferReader reader = new GBufferReader(data, 0))
                {
                    reader.ReadString();
                    DeserializeBinVersionSafe(reader);
                }
            
        }
        /// <summary>
        /// Decompresses the whole payload into memory first, then reads it with the same layout as
        /// the plain byte-array overload: one skipped string, then the field records.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
                byte[] unzData = Utils.DecompressData(data);
                
                using (GBufferReader reader = new GBufferReader(unzData, 0))
                {
                    reader.ReadString();
                    DeserializeBinVersionSafe(reader);
                }
            
        }

        /// <summary>
        /// Skips the leading string, then reads the fields into a new instance. The reader is
        /// disposed when this returns.
        /// </summary>
        static public clBookType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the new instance even when field reading failed. Failures show up only in the
        /// Error log, since the bool result is dropped.
        /// </summary>
        static public clBookType DeserializeObjectVersionSafe(GBufferReader br)
        {
            clBookType res = new clBookType();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        /// <summary>
        /// Adds to pc.MaxValue without resetting it, and leaves pc.ObjSet as it is, so a reused
        /// ProgressCalc keeps earlier totals and seen hash codes. The book adds one unit at the
        /// start and one at the end. A reference with a nonzero ObjectID adds one unit and is not
        /// followed. A list adds two units before its items and one after. A scalar adds one unit
        /// only when it is nonzero. Example: a book with only Price = 5 and a Groups list holding a
        /// null and an item with a nonzero ObjectID gives 1 + (2 + 1 + 1 + 1) + 1 + 1 = 7.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Knowledge != null)
            {
                if (Knowledge.clKnowledgeType_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    // Objects without an ObjectID are followed only the first time their hash code
                    // is seen in ObjSet. A repeat counts as one unit instead of recursing again,
                    // which stops shared objects from being counted twice and stops loops in
                    // cyclic references.
                    if (!pc.ObjSet.Contains(Knowledge.GetHashCode()))
                    {
                        // The set holds hash codes rather than references, so any two objects with
                        // the same GetHashCode value count as already seen.
                        pc.ObjSet.Add(Knowledge.GetHashCode());
                        Knowledge.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            // Rarity, Legal, Slot, Skill, Craft and NeedCraft follow the same single-reference
            // rule as Knowledge: one unit if the reference has an ObjectID, otherwise recurse the
            // first time its hash code is seen and add one unit on repeats.
            if (Rarity != null)
            {
                if (Rarity.clRarity_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    if (!pc.ObjSet.Contains(Rarity.GetHashCode()))
                    {
                        pc.ObjSet.Add(Rarity.GetHashCode());
                        Rarity.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            // An empty list still adds three units, from the two before the loop and the one after
            // it. A null entry counts one unit and is not followed.
            if (Groups != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Groups.Count; i++)
                    if (Groups[i] != null)
                    {
                        if (Groups[i].clItemGroup_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(Groups[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Groups[i].GetHashCode());
                                Groups[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (Legal != null)
            {
                if (Legal.clItemLegal_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    if (!pc.ObjSet.Contains(Legal.GetHashCode()))
                    {
                        pc.ObjSet.Add(Legal.GetHashCode());
                        Legal.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (IngredientRarity != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < IngredientRarity.Count; i++)
                    if (IngredientRarity[i] != null)
                    {
                        if (IngredientRarity[i].clRarity_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(IngredientRarity[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(IngredientRarity[i].GetHashCode());
                                IngredientRarity[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (Slot != null)
            {
                if (Slot.clEquipmentSlot_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    if (!pc.ObjSet.Contains(Slot.GetHashCode()))
                    {
                        pc.ObjSet.Add(Slot.GetHashCode());
                        Slot.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (StableIngredientProps != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < StableIngredientProps.Count; i++)
                    if (StableIngredientProps[i] != null)
                    {
                        if (StableIngredientProps[i].clIngredientPropertyType_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(StableIngredientProps[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(StableIngredientProps[i].GetHashCode());
                                StableIngredientProps[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            // Scalar fields add a unit only when they differ from zero, so a book whose numeric
            // fields are all default adds nothing for them.
            if (StorageSpace != 0) { pc.IncMax(); }
            if (Price != 0) { pc.IncMax(); }
            if (Durability != 0) { pc.IncMax(); }
            if (SpoilChance != 0) { pc.IncMax(); }
            if (EnergyCost != 0) { pc.IncMax(); }
            if (Biomes != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Biomes.Count; i++)
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Biomes[i].GetHashCode());
                                Biomes[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (Locations != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Locations.Count; i++)
                    if (Locations[i] != null)
                    {
                        if (Locations[i].clLocationType_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(Locations[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Locations[i].GetHashCode());
                                Locations[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (BiomeGen != 0) { pc.IncMax(); }
            if (LocationGen != 0) { pc.IncMax(); }
            if (FaceParts != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < FaceParts.Count; i++)
                    if (FaceParts[i] != null)
                    {
                        if (FaceParts[i].clFacePart_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(FaceParts[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(FaceParts[i].GetHashCode());
                                FaceParts[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (EffectParam1 != 0) { pc.IncMax(); }
            if (EffectParam2 != 0) { pc.IncMax(); }
            if (EffectParam3 != 0) { pc.IncMax(); }
            // ID is counted like the other scalars, and only when nonzero.
            if (ID != 0) { pc.IncMax(); }
            if (AbItems != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < AbItems.Count; i++)
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (Autor_TagID != 0) { pc.IncMax(); }
            if (Name_TagID != 0) { pc.IncMax(); }
            if (Skill != null)
            {
                if (Skill.clSkillType_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    if (!pc.ObjSet.Contains(Skill.GetHashCode()))
                    {
                        pc.ObjSet.Add(Skill.GetHashCode());
                        Skill.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (Craft != null)
            {
                if (Craft.clCraftType_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    if (!pc.ObjSet.Contains(Craft.GetHashCode()))
                    {
                        pc.ObjSet.Add(Craft.GetHashCode());
                        Craft.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (KnowledgeList != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < KnowledgeList.Count; i++)
                    if (KnowledgeList[i] != null)
                    {
                        if (KnowledgeList[i].clKnowledgeType_ObjectID != 0) { pc.IncMax(); }
                        else
                        {
                            if (!pc.ObjSet.Contains(KnowledgeList[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(KnowledgeList[i].GetHashCode());
                                KnowledgeList[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax();
                        }
                    }
                    else pc.IncMax();
                pc.IncMax();
            }
            if (NeedCraft != null)
            {
                if (NeedCraft.clCraftType_ObjectID != 0) { pc.IncMax(); }
                else
                {
                    if (!pc.ObjSet.Contains(NeedCraft.GetHashCode()))
                    {
                        pc.ObjSet.Add(NeedCraft.GetHashCode());
                        NeedCraft.CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
            }
            if (Level != 0) { pc.IncMax(); }
            // The boolean adds a unit only when true.
            if (IsFiction) { pc.IncMax(); }
            // Closing unit that pairs with the increment at the start of the method, so every book
            // adds at least two units.
            pc.MaxValue++;
        }

        /// <summary>
        /// Passing no ProgressCalc skips size counting; the saver still receives the null. The
        /// whole output is built in memory and written with one WriteAllBytes call after the saver
        /// is disposed, so the file is not touched if writing to the saver throws.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] res = null;
            using (FileStringSaver fss = new FileStringSaver(prg))
            {
                // Casting the hash code to uint gives a non-negative decimal string. For example,
                // a hash code of -1 is written as "4294967295".
                Save(fss, "clBookType", "09B2833B86E6AC5B", ((uint)GetHashCode()).ToString(), "");
                res = fss.ToArray();
            }
            File.WriteAllBytes(fileName, res);
        }
        /// <summary>
        /// Unlike Save, the saver is built with the file name and writes to the file itself; no
        /// byte array is built here. The same counting step runs first when prg is given.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver fss = new FileStringSaver(fileName, prg))
            {
                Save(fss, "clBookType", "09B2833B86E6AC5B", ((uint)GetHashCode()).ToString(), "");
            }

        }

        #endregion
    }
}
