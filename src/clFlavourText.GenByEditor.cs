/*
 * Holds one flavour-text record, which points at a text tag and carries filters (flavour types,
 * gender, mage gender, minimum and maximum stats, perks, conditions, priority and origin group),
 * and moves it between memory and several storage forms. The compact binary form writes fields in
 * a fixed order, using -1 for null and -2 plus an id for a registered static object. The
 * version-safe binary form tags each field with two hashes and a back-patched end offset, so a
 * static table of reader delegates can load each field by hash or by name, or skip it. The
 * item-stream form (Save/Load) and the editor text form (Serialize/Deserialize) key fields by
 * identifier strings or names, and LoadMod/InitMod patch an existing object from mod text. Each
 * writer writes a non-static referenced object in full only the first time its hash is seen and
 * writes only the hash after that, while the matching reader maps hashes to instances so that
 * shared objects stay shared.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// BaseObject - data-object
    /// </summary>
    public partial class clFlavourText : BaseObject, ISerializeBin
    {
        /// <summary>
        /// event on object create
        /// </summary>
        public static Action<clFlavourText> OnObjectCreated;

        /// <summary>
        /// ID
        /// </summary>
        public long clFlavourText_ObjectID = 0;

        #region ===== Fields =====
        /// <summary>
        /// property in/out ToString. 
        /// </summary>
        public override string ToString()
        {
			// Returns the resolved tag text, so any OnGetTag_Text hook also applies here. The
			// placeholder is used only when the lookup, or the hook, returns null.
			return (Text != null) ? Text : "*No flavour text*";
        }

        /// <summary>
        /// static clFlavourText. EditorObjectName
        /// </summary>
		public override string EditorObjectName { get; set; }

        /// <summary>
        /// static clFlavourText. ObjectID
        /// </summary>
        public override long Static_ObjectID { get { return this.clFlavourText_ObjectID; } }

        /// <summary>
        /// get Text
        /// </summary>
        public string Text
        {
            get
            {
                // Text is not stored; each read looks Text_TagID up in TagValues. With no hook the
                // looked-up value is returned as it is. With a hook set, the hook receives this
                // object and the looked-up value, and its return value replaces the text, so a
                // hook can rewrite or substitute the text for each object.
                if (this.OnGetTag_Text == null) return TagValues.GetValue(this.Text_TagID);
                else return this.OnGetTag_Text(this, TagValues.GetValue(this.Text_TagID));
            }
        }

        /// <summary>
        /// set Text. OnGetTag_Text
        /// </summary>
        public DOnGetTagValue<clFlavourText> OnGetTag_Text = null;

        /// <summary>
        /// Text. TagID
        /// </summary>
        public long Text_TagID = 7116524911986772997L;
        /// <summary>
        /// Types
        /// </summary>
        public List<eFlavourType> Types = new List<eFlavourType>();
        /// <summary>
        /// Gender
        /// </summary>
		public clGender Gender = Dictionary.Gender_Obj.Any;
        /// <summary>
        /// MinStats
        /// </summary>
        public clStat MinStats = new clStat();
        /// <summary>
        /// MaxStats
        /// </summary>
        public clStat MaxStats = new clStat();
        /// <summary>
        /// Perks
        /// </summary>
        public List<clPerkType> Perks = new List<clPerkType>();
        /// <summary>
        /// Conditions
        /// </summary>
        public List<clConditionType> Conditions = new List<clConditionType>();
        /// <summary>
        /// Priority
        /// </summary>
        public int Priority = 100;
        /// <summary>
        /// MageGender
        /// </summary>
		public clGender MageGender = Dictionary.Gender_Obj.Any;
        /// <summary>
        /// NeedOriginGroup
        /// </summary>
        public eOriginGroup NeedOriginGroup = eOriginGroup.None;

        #endregion ===== Fields =====

        /// <summary>
        /// constructor
        /// </summary>
		public clFlavourText()
		{
			// OnObjectCreated is a static delegate shared by every instance, so one subscriber
			// sees each object built through this parameterless constructor, including those made
			// by DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize. The
			// copy constructor does not chain to this one, so copies and clones do not raise it.
			// The hook runs after the field initializers, so it sees the default Gender, the fresh
			// stats objects and a Priority of 100.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

        /// <summary>
        /// override GetParamList for object (constructor).
        /// </summary>
        /// <param name="list"></param>
        /// <param name="goInDeep"></param>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Only the list is passed to the base, so the goInDeep argument received here is not
			// passed on. This class adds no entries of its own.
			base.GetFieldList(list);
		}

        /// <summary>
        /// override GetParamList for Ability (constructor).
        /// </summary>
        /// <param name="list"></param>
        /// <param name="goInDeep"></param>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, this passes goInDeep through to the base unchanged and adds
            // nothing of its own.
            base.GetAbilityFieldList(list, goInDeep);
        }

        /// <summary>
        /// destructor
        /// </summary>
		~clFlavourText()
		{
		}

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="obj"></param>
		public void CopyFrom(clFlavourText obj)
		{
			// A null source leaves this object untouched.
			if (obj == null) return;

			// Makes a shallow copy: ID, AbItems, the lists and the stats become the same
			// references the source holds. This object therefore takes the source's identity, and
			// adding to or clearing Types, Perks or Conditions on either object changes both.
			// Text_TagID, OnGetTag_Text and clFlavourText_ObjectID are not assigned, so they keep
			// this object's own values.
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
			this.Types = obj.Types;
			this.Gender = obj.Gender;
			// MinStats and MaxStats are shared as well. Clear calls Clear on these objects instead
			// of replacing them, so clearing either object empties the stats of both.
			this.MinStats = obj.MinStats;
			this.MaxStats = obj.MaxStats;
			this.Perks = obj.Perks;
			this.Conditions = obj.Conditions;
			this.Priority = obj.Priority;
			this.MageGender = obj.MageGender;
			this.NeedOriginGroup = obj.NeedOriginGroup;
		}

        /// <summary>
        /// constructor with copy
        /// </summary>
        /// <param name="obj"></param>
		public clFlavourText(clFlavourText obj)
		{
			// With a null source the body returns before any copying, leaving every field at its
			// initializer default.
			if (obj == null) return;

			// A copy gets a fresh ID from Uin.NewUIN instead of the source's. Its
			// clFlavourText_ObjectID stays 0, so the serializers, which test Static_ObjectID != 0,
			// treat the copy as a non-static object.
			this.ID = Uin.NewUIN;
			// AbItems is rebuilt as a new list of the same length, with null entries kept at their
			// positions. A null source list stays null.
			if (obj.AbItems != null) {
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++) {
					if (obj.AbItems[i] != null)
                    {
                        // An item registered in ClassCreator.StaticObjects is shared by reference,
                        // because there is one canonical instance per static id. Any other item is
                        // cloned through the clAbilityItem copy constructor, so edits to the
                        // copy's items do not reach the source.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
					else this.AbItems.Add(null);
				}
			} else this.AbItems = null;
			// Only the tag id is copied, and the text is resolved from TagValues at read time.
			// OnGetTag_Text is not copied, so a copy returns the unhooked text until a hook is set
			// on it.
			this.Text_TagID = obj.Text_TagID;
			// eFlavourType values are copied one by one into a new list, which gives the copy its
			// own list that can be edited on its own.
			if (obj.Types != null) {
				this.Types = new List<eFlavourType>();
				for (int i = 0; i < obj.Types.Count; i++) {
					this.Types.Add(obj.Types[i]);
				}
			} else this.Types = null;
			// Both branches assign the same reference, so a non-null Gender is shared with the
			// source whether or not it is registered as a static object. Only a null Gender stays
			// null.
			if (obj.Gender != null)
            {
				if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID)) { this.Gender = obj.Gender; }
				else { this.Gender = obj.Gender; }
            }
			else this.Gender = null;
			// A static stats object is shared. Any other is cloned with the clStat copy
			// constructor, so the copy's bounds can be changed without touching the source.
			if (obj.MinStats != null)
            {
				if (ClassCreator.StaticObjects.ContainsKey(obj.MinStats.Static_ObjectID)) { this.MinStats = obj.MinStats; }
				else { this.MinStats = new clStat(obj.MinStats); }
            }
			else this.MinStats = null;
			// Follows the same rule as MinStats: share the object when it is registered as static,
			// clone it otherwise, and keep null as null.
			if (obj.MaxStats != null)
            {
				if (ClassCreator.StaticObjects.ContainsKey(obj.MaxStats.Static_ObjectID)) { this.MaxStats = obj.MaxStats; }
				else { this.MaxStats = new clStat(obj.MaxStats); }
            }
			else this.MaxStats = null;
			// The Perks list itself is new, but each non-null perk is added by reference in both
			// branches. The perk objects are therefore shared with the source, and only list
			// membership is separate.
			if (obj.Perks != null) {
				this.Perks = new List<clPerkType>();
				for (int i = 0; i < obj.Perks.Count; i++) {
					if (obj.Perks[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Perks[i].Static_ObjectID))
                        {
                            this.Perks.Add(obj.Perks[i]);
                        }
                        else
                        {
                            this.Perks.Add(obj.Perks[i]);
                        }
                    }
					else this.Perks.Add(null);
				}
			} else this.Perks = null;
			// Works like Perks: a new list holding the same condition objects as the source, with
			// null entries kept at their positions.
			if (obj.Conditions != null) {
				this.Conditions = new List<clConditionType>();
				for (int i = 0; i < obj.Conditions.Count; i++) {
					if (obj.Conditions[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Conditions[i].Static_ObjectID))
                        {
                            this.Conditions.Add(obj.Conditions[i]);
                        }
                        else
                        {
                            this.Conditions.Add(obj.Conditions[i]);
                        }
                    }
					else this.Conditions.Add(null);
				}
			} else this.Conditions = null;
			// Priority and NeedOriginGroup are plain values and are copied directly.
			this.Priority = obj.Priority;
			// As with Gender, both branches share the same reference, so a copy's MageGender is
			// the source's object.
			if (obj.MageGender != null)
            {
				if (ClassCreator.StaticObjects.ContainsKey(obj.MageGender.Static_ObjectID)) { this.MageGender = obj.MageGender; }
				else { this.MageGender = obj.MageGender; }
            }
			else this.MageGender = null;
			this.NeedOriginGroup = obj.NeedOriginGroup;
		}

        /// <summary>
        /// Clear
        /// </summary>
		public override void Clear()
		{
			// Lists are emptied in place, not replaced. Any other object holding the same list,
			// for example after CopyFrom, sees it emptied too. Null lists are left null.
			if (this.Types != null)
            {
				this.Types.Clear();
            }
			// The gender objects are shared, such as the default Any, so only the references are
			// dropped. MinStats and MaxStats must be non-null here or this throws.
			this.Gender = null;
			this.MinStats.Clear();
			this.MaxStats.Clear();
			if (this.Perks != null)
            {
				this.Perks.Clear();
            }
			if (this.Conditions != null)
            {
				this.Conditions.Clear();
            }
			// Priority goes to 0, not to the initializer value of 100, and NeedOriginGroup returns
			// to None. A cleared object is therefore not the same as a newly built one.
			this.Priority = 0;
			this.MageGender = null;
			this.NeedOriginGroup = eOriginGroup.None;
			// The base class clears its own state last, after every field of this class has been
			// reset.
			base.Clear();
		}

        /// <summary>
        /// Clone
        /// </summary>
		public clFlavourText Clone() { return new clFlavourText(this); }

        #region ===== Serialize/Deserialize (ISerializeBin) =====
        /// <summary>
        /// Serialize To Bin File
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the compact fixed-order binary form to the file in one call, replacing any
            // existing file. It must be read back through the matching DeserializeFromBinFile,
            // because the layout carries no field tags.
            File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// Serialize To Bin File Zip
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Writes the same bytes as SerializeBin after passing them through Utils.CompressData.
            // DeserializeFromBinFileZip, which decompresses first, is the matching reader.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// Serialize Bin
        /// </summary>
        public override byte[] SerializeBin()
        {
            // A fresh writer per call means its saved-object set starts empty, so each shared
            // non-static object reachable from this one is written in full at its first reference
            // in this buffer.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                // ToArray is taken inside the using block, before the writer is disposed.
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Serialize Bin Zip
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                // Compresses the complete buffer, so the result must go through
                // Utils.DecompressData before it can be parsed, as DeserializeBinZip does.
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize Bin
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // ClassID  
            bw.Write("clFlavourText");

            // After the class name, fields follow in a fixed order with no names or sizes.
            // DeserializeBin must read them in exactly this order and with the same types. Adding,
            // removing or reordering a field here without the same change there shifts every field
            // that follows.
            bw.Write(this.ID);
            // A list is written as -1 when it is null, otherwise as its count followed by one
            // entry per element. An empty list (count 0) and a null list therefore stay distinct
            // after a round trip.
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    // Each element entry takes one of three forms, the same ones used for single
                    // object fields: -1 for a null element, -2 and the static id for a static
                    // object, or the object's HashID.
                    if (this.AbItems[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                        if (this.AbItems[i].Static_ObjectID != 0)
                        {
                            // A static object is stored only by its id. The reader looks the id up
                            // in ClassCreator.StaticObjects, so the object must be registered
                            // there at load time or the element comes back null.
                            bw.Write(-2);
                            bw.Write(this.AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            // A non-static object is written as its HashID, and its body follows
                            // only the first time that hash appears in this writer. The hash is
                            // recorded before the body is written, so a later reference becomes
                            // just the hash. For example, if two perks are the same object, the
                            // first entry is its hash followed by its body and the second entry is
                            // the hash alone.
                            int hh = this.AbItems[i].HashID;
                            bw.Write(hh);
                            if (!bw.ContainSavedObject(hh))
                            {
                                bw.AddToSaveObject(hh);
                                this.AbItems[i].SerializeBin(bw);
                            }
                        }
                }
            }
            // The text is stored as its tag id only; the resolved string is never written.
            bw.Write(this.Text_TagID);
            if (this.Types == null) bw.Write(-1);
            else
            {
                bw.Write(this.Types.Count);
                for (int i = 0; i < this.Types.Count; i++)
                {
					// Enum values are written as their int values, so renumbering eFlavourType
					// members changes what stored data means.
					bw.Write((int)this.Types[i]);
				}
            }
            // Single object fields use the same scheme as list elements but have no count: -1, or
            // -2 plus the static id, or the hash with the body on first sight.
            if (this.Gender == null)
            {
                bw.Write(-1);
            }
            else
                if (this.Gender.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(this.Gender.Static_ObjectID);
                }
                else
                {
                    int hh = this.Gender.HashID;
                    bw.Write(hh);
                    if (!bw.ContainSavedObject(hh))
                    {
                        bw.AddToSaveObject(hh);
                        this.Gender.SerializeBin(bw);
                    }
                }
            // MinStats and MaxStats are written separately. If both point at one non-static
            // object, the second is stored as the hash only, and the reader restores them as one
            // shared instance.
            if (this.MinStats == null)
            {
                bw.Write(-1);
            }
            else
                if (this.MinStats.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(this.MinStats.Static_ObjectID);
                }
                else
                {
                    int hh = this.MinStats.HashID;
                    bw.Write(hh);
                    if (!bw.ContainSavedObject(hh))
                    {
                        bw.AddToSaveObject(hh);
                        this.MinStats.SerializeBin(bw);
                    }
                }
            if (this.MaxStats == null)
            {
                bw.Write(-1);
            }
            else
                if (this.MaxStats.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(this.MaxStats.Static_ObjectID);
                }
                else
                {
                    int hh = this.MaxStats.HashID;
                    bw.Write(hh);
                    if (!bw.ContainSavedObject(hh))
                    {
                        bw.AddToSaveObject(hh);
                        this.MaxStats.SerializeBin(bw);
                    }
                }
            // Perks and Conditions use the same list scheme as AbItems.
            if (this.Perks == null) bw.Write(-1);
            else
            {
                bw.Write(this.Perks.Count);
                for (int i = 0; i < this.Perks.Count; i++)
                {
                    if (this.Perks[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                        if (this.Perks[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(this.Perks[i].Static_ObjectID);
                        }
                        else
                        {
                            int hh = this.Perks[i].HashID;
                            bw.Write(hh);
                            if (!bw.ContainSavedObject(hh))
                            {
                                bw.AddToSaveObject(hh);
                                this.Perks[i].SerializeBin(bw);
                            }
                        }
                }
            }
            if (this.Conditions == null) bw.Write(-1);
            else
            {
                bw.Write(this.Conditions.Count);
                for (int i = 0; i < this.Conditions.Count; i++)
                {
                    if (this.Conditions[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                        if (this.Conditions[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(this.Conditions[i].Static_ObjectID);
                        }
                        else
                        {
                            int hh = this.Conditions[i].HashID;
                            bw.Write(hh);
                            if (!bw.ContainSavedObject(hh))
                            {
                                bw.AddToSaveObject(hh);
                                this.Conditions[i].SerializeBin(bw);
                            }
                        }
                }
            }
            // Priority is always written as an int, including 0 and the default 100. Save, by
            // contrast, omits a zero Priority.
            bw.Write(this.Priority);
            if (this.MageGender == null)
            {
                bw.Write(-1);
            }
            else
                if (this.MageGender.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(this.MageGender.Static_ObjectID);
                }
                else
                {
                    int hh = this.MageGender.HashID;
                    bw.Write(hh);
                    if (!bw.ContainSavedObject(hh))
                    {
                        bw.AddToSaveObject(hh);
                        this.MageGender.SerializeBin(bw);
                    }
                }
            // NeedOriginGroup is the last field and is written as its int value; DeserializeBin
            // ends by reading the same int.
            bw.Write((int)this.NeedOriginGroup);
        }


        /// <summary>
        /// Serialize To Bin File Version Safe
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the tagged version-safe form. A reader can load it even when it has no
            // handler for some stored fields, because such fields are skipped by their end offset.
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        /// <summary>
        /// Serialize To Bin File Version Safe Zip
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // The same bytes as SerializeBinVersionSafe, compressed; they must be decompressed
            // before the field loop can parse them.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Serialize BinVersionSafe
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            // Uses a fresh writer, so shared-object tracking starts empty for this output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Serialize BinVersionSafeZip
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            // Compresses only after the whole version-safe output, with every back-patched offset,
            // is complete.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize BinVersionSafe
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // ClassID  
            bw.Write("clFlavourText");
            // Field count
            bw.Write(12);
            // Field hash
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            // Field name hash
            bw.Write(Utils.GetHash("ID", "long"));
            // Each field record is the field hash, the field name hash, an int placeholder, and
            // then the value. The placeholder's position is kept so it can be overwritten once the
            // end of the value is known.
            int pPos = bw.Position; bw.Write(pPos);
            bw.Write(this.ID);
            // Back-patches the placeholder with the position just past the field's data, then
            // returns to that end. For example, if the placeholder is written at position 100 and
            // the ID data ends at 112, then 112 is written at 100 and writing resumes at 112. A
            // reader with no handler for this field sets its position to 112 and goes on to the
            // next record.
            int eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            // Field name hash
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            // The list data between the placeholder and its patch uses the same -1, count and
            // element markers as SerializeBin. The stored end therefore covers the count and every
            // nested object body written inside the list.
            pPos = bw.Position; bw.Write(pPos);
        if (this.AbItems == null) bw.Write(-1);
        else
        {
            bw.Write(this.AbItems.Count);
            for (int i = 0; i < this.AbItems.Count; i++)
            {
                if (this.AbItems[i] == null)
                {
                    bw.Write(-1);
                }
                else
                    if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hh = this.AbItems[i].HashID;
                        bw.Write(hh);
                        if (!bw.ContainSavedObject(hh))
                        {
                            bw.AddToSaveObject(hh);
                            // Nested objects are written in their own version-safe form. The
                            // reader delegates for this field read a class name and then call
                            // DeserializeBinVersionSafe on the created object, so the nested
                            // output must begin with those.
                            this.AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
        }
            // The patch is written after the whole list, so a skip jumps over all nested bodies as
            // well.
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(7116524911986772997L, 8L));
            // Field name hash
            bw.Write(Utils.GetHash("Text", "long"));
            // Text is stored under the name "Text" with type "long", while the member is
            // Text_TagID. The name hash must keep using "Text" to match the reader registered in
            // the static constructor.
            pPos = bw.Position; bw.Write(pPos);
            bw.Write(this.Text_TagID);
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(6287862580603387519L, 7638942467779205883L));
            // Field name hash
            bw.Write(Utils.GetHash("Types", "List<eFlavourType>"));
            pPos = bw.Position; bw.Write(pPos);
        if (this.Types == null) bw.Write(-1);
        else
        {
            bw.Write(this.Types.Count);
            for (int i = 0; i < this.Types.Count; i++)
            {
                bw.Write((int)this.Types[i]);
				}
        }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(3909961977780396047L, 8179155949651958877L));
            // Field name hash
            bw.Write(Utils.GetHash("Gender", "clGender"));
            // The name hash pairs the field name with a type name. Changing the type string here
            // gives a different name hash, which the name fallback in the reader would then fail
            // to find.
            pPos = bw.Position; bw.Write(pPos);
        if (this.Gender == null)
        {
            bw.Write(-1);
        }
        else
            if (this.Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Gender.Static_ObjectID);
            }
            else
            {
                int hh = this.Gender.HashID;
                bw.Write(hh);
                if (!bw.ContainSavedObject(hh))
                {
                    bw.AddToSaveObject(hh);
                    this.Gender.SerializeBinVersionSafe(bw);
                }
            }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(5080897881109102509L, 8503402085071805518L));
            // Field name hash
            bw.Write(Utils.GetHash("MinStats", "clStat"));
            pPos = bw.Position; bw.Write(pPos);
        if (this.MinStats == null)
        {
            bw.Write(-1);
        }
        else
            if (this.MinStats.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.MinStats.Static_ObjectID);
            }
            else
            {
                int hh = this.MinStats.HashID;
                bw.Write(hh);
                if (!bw.ContainSavedObject(hh))
                {
                    bw.AddToSaveObject(hh);
                    this.MinStats.SerializeBinVersionSafe(bw);
                }
            }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(4324293144197909775L, 8503402085071805518L));
            // Field name hash
            bw.Write(Utils.GetHash("MaxStats", "clStat"));
            pPos = bw.Position; bw.Write(pPos);
        if (this.MaxStats == null)
        {
            bw.Write(-1);
        }
        else
            if (this.MaxStats.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.MaxStats.Static_ObjectID);
            }
            else
            {
                int hh = this.MaxStats.HashID;
                bw.Write(hh);
                if (!bw.ContainSavedObject(hh))
                {
                    bw.AddToSaveObject(hh);
                    this.MaxStats.SerializeBinVersionSafe(bw);
                }
            }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(2198594120325951109L, 4504205602346438174L));
            // Field name hash
            bw.Write(Utils.GetHash("Perks", "List<clPerkType>"));
            pPos = bw.Position; bw.Write(pPos);
        if (this.Perks == null) bw.Write(-1);
        else
        {
            bw.Write(this.Perks.Count);
            for (int i = 0; i < this.Perks.Count; i++)
            {
                if (this.Perks[i] == null)
                {
                    bw.Write(-1);
                }
                else
                    if (this.Perks[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.Perks[i].Static_ObjectID);
                    }
                    else
                    {
                        int hh = this.Perks[i].HashID;
                        bw.Write(hh);
                        if (!bw.ContainSavedObject(hh))
                        {
                            bw.AddToSaveObject(hh);
                            this.Perks[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
        }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(6449992168808566314L, 4990679061932117451L));
            // Field name hash
            bw.Write(Utils.GetHash("Conditions", "List<clConditionType>"));
            pPos = bw.Position; bw.Write(pPos);
        if (this.Conditions == null) bw.Write(-1);
        else
        {
            bw.Write(this.Conditions.Count);
            for (int i = 0; i < this.Conditions.Count; i++)
            {
                if (this.Conditions[i] == null)
                {
                    bw.Write(-1);
                }
                else
                    if (this.Conditions[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.Conditions[i].Static_ObjectID);
                    }
                    else
                    {
                        int hh = this.Conditions[i].HashID;
                        bw.Write(hh);
                        if (!bw.ContainSavedObject(hh))
                        {
                            bw.AddToSaveObject(hh);
                            this.Conditions[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
        }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(4432379536037817421L, 1L));
            // Field name hash
            bw.Write(Utils.GetHash("Priority", "int"));
            pPos = bw.Position; bw.Write(pPos);
            bw.Write(this.Priority);
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(163050107257547746L, 8179155949651958877L));
            // Field name hash
            bw.Write(Utils.GetHash("MageGender", "clGender"));
            pPos = bw.Position; bw.Write(pPos);
        if (this.MageGender == null)
        {
            bw.Write(-1);
        }
        else
            if (this.MageGender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.MageGender.Static_ObjectID);
            }
            else
            {
                int hh = this.MageGender.HashID;
                bw.Write(hh);
                if (!bw.ContainSavedObject(hh))
                {
                    bw.AddToSaveObject(hh);
                    this.MageGender.SerializeBinVersionSafe(bw);
                }
            }
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
            // Field hash
            bw.Write(Utils.GetHash(5783542442372568287L, 7908994332529993666L));
            // Field name hash
            bw.Write(Utils.GetHash("NeedOriginGroup", "eOriginGroup"));
            // NeedOriginGroup is the last record. Its end position is also the end of this
            // object's data, which is where an enclosing reader continues.
            pPos = bw.Position; bw.Write(pPos);
            bw.Write((int)this.NeedOriginGroup);
            eofPos = bw.Position; bw.Position = pPos; bw.Write(eofPos); bw.Position = eofPos;
        }

        /// <summary>
        /// Deserialize From Bin File
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored without an error and the object is left unchanged. A
            // present file is read in full and passed to DeserializeBin(byte[]).
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Deserialize From Bin File Zip
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the whole file before parsing; this pairs with
                // SerializeToBinFileZip.
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// DeserializeBin
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Reads and discards the leading class name the writer put first, without
                // comparing it to this class.
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// DeserializeBinZip
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            // Decompresses into a new array first, then reads it exactly as DeserializeBin(byte[])
            // does.
            byte[] dd = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dd))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// DeserializeBin
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
			// hh and count are reused for every field below, and each is reassigned before it is
			// used.
			int hh = 0;
			int count = 0;
            // Reads mirror SerializeBin in the same order: ID, AbItems, Text_TagID, Types, Gender,
            // MinStats, MaxStats, Perks, Conditions, Priority, MageGender and NeedOriginGroup.
            this.ID = br.ReadInt64();
            count = br.ReadInt32();
            // A count of -1 restores null. Any other count builds a new list, so the previous list
            // object is replaced rather than refilled.
            if (count == -1) this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    hh = br.ReadInt32();
                    // Each element is read as follows: -1 gives null; -2 is followed by a static
                    // id; a hash already read by this reader gives the same shared instance; any
                    // other hash is followed by a class name and the object's body.
                    if (hh == -1) this.AbItems.Add(null);
                    else if (hh == -2)
                    {
                        long obj_id = br.ReadInt64();
                        // The static id is always consumed. An id of 0, or one not in
                        // ClassCreator.StaticObjects, yields a null element, so static objects
                        // must be registered before loading.
                        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
                        else this.AbItems.Add(null);
                    }
                    else  if (br.ContainReadObject(hh)) this.AbItems.Add((clAbilityItem)br.GetReadObject(hh));
                    else
                    {
                        // ClassCreator.Create builds an object from the stored class name. The as
                        // cast yields null if the result is not a clAbilityItem, and that null is
                        // then added to the list.
                        clAbilityItem crObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (crObj != null)
                        {
                            // The new object is registered under its hash before its body is read.
                            // References back to it from inside its own body, or from later
                            // fields, then resolve to this same instance.
                            br.AddToReadObject(hh, crObj);
                            crObj.DeserializeBin(br);
                        }
                        this.AbItems.Add(crObj);
                    }
                }
            }
            this.Text_TagID = br.ReadInt64();
            count = br.ReadInt32();
            if (count == -1) this.Types = null;
            else
            {
                this.Types = new List<eFlavourType>();
                for (int i = 0; i < count; i++)
                {
					// Stored ints are cast straight to eFlavourType, so a number with no named
					// member is kept as that raw value.
					this.Types.Add((eFlavourType)br.ReadInt32());
				}
            }
            // Gender uses the single-object form of the same markers. A -2 with an unknown id
            // leaves Gender null rather than the default Any.
            hh = br.ReadInt32();
            if (hh == -1) this.Gender = null;
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.Gender = (clGender)ClassCreator.StaticObjects[obj_id];
                else this.Gender = null;
            }
            else  if (br.ContainReadObject(hh)) this.Gender = (clGender)br.GetReadObject(hh);
            else
            {
                // A new gender object is created only when this hash has not been read before;
                // otherwise the earlier instance is reused.
                this.Gender = ClassCreator.Create(br.ReadString()) as clGender;
                if (this.Gender != null)
                {
                    br.AddToReadObject(hh, this.Gender);
                    this.Gender.DeserializeBin(br);
                }
            }
            // MinStats and MaxStats are replaced by the stored objects rather than filled in
            // place. A reference held elsewhere to the old stats object no longer matches this
            // object's stats.
            hh = br.ReadInt32();
            if (hh == -1) this.MinStats = null;
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.MinStats = (clStat)ClassCreator.StaticObjects[obj_id];
                else this.MinStats = null;
            }
            else  if (br.ContainReadObject(hh)) this.MinStats = (clStat)br.GetReadObject(hh);
            else
            {
                this.MinStats = ClassCreator.Create(br.ReadString()) as clStat;
                if (this.MinStats != null)
                {
                    br.AddToReadObject(hh, this.MinStats);
                    this.MinStats.DeserializeBin(br);
                }
            }
            hh = br.ReadInt32();
            if (hh == -1) this.MaxStats = null;
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.MaxStats = (clStat)ClassCreator.StaticObjects[obj_id];
                else this.MaxStats = null;
            }
            else  if (br.ContainReadObject(hh)) this.MaxStats = (clStat)br.GetReadObject(hh);
            else
            {
                this.MaxStats = ClassCreator.Create(br.ReadString()) as clStat;
                if (this.MaxStats != null)
                {
                    br.AddToReadObject(hh, this.MaxStats);
                    this.MaxStats.DeserializeBin(br);
                }
            }
            // Perks and Conditions are read with the same element loop as AbItems.
            count = br.ReadInt32();
            if (count == -1) this.Perks = null;
            else
            {
                this.Perks = new List<clPerkType>();
                for (int i = 0; i < count; i++)
                {
                    hh = br.ReadInt32();
                    if (hh == -1) this.Perks.Add(null);
                    else if (hh == -2)
                    {
                        long obj_id = br.ReadInt64();
                        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.Perks.Add((clPerkType)ClassCreator.StaticObjects[obj_id]);
                        else this.Perks.Add(null);
                    }
                    else  if (br.ContainReadObject(hh)) this.Perks.Add((clPerkType)br.GetReadObject(hh));
                    else
                    {
                        clPerkType crObj = ClassCreator.Create(br.ReadString()) as clPerkType;
                        if (crObj != null)
                        {
                            br.AddToReadObject(hh, crObj);
                            crObj.DeserializeBin(br);
                        }
                        this.Perks.Add(crObj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) this.Conditions = null;
            else
            {
                this.Conditions = new List<clConditionType>();
                for (int i = 0; i < count; i++)
                {
                    hh = br.ReadInt32();
                    if (hh == -1) this.Conditions.Add(null);
                    else if (hh == -2)
                    {
                        long obj_id = br.ReadInt64();
                        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.Conditions.Add((clConditionType)ClassCreator.StaticObjects[obj_id]);
                        else this.Conditions.Add(null);
                    }
                    else  if (br.ContainReadObject(hh)) this.Conditions.Add((clConditionType)br.GetReadObject(hh));
                    else
                    {
                        clConditionType crObj = ClassCreator.Create(br.ReadString()) as clConditionType;
                        if (crObj != null)
                        {
                            br.AddToReadObject(hh, crObj);
                            crObj.DeserializeBin(br);
                        }
                        this.Conditions.Add(crObj);
                    }
                }
            }
            this.Priority = br.ReadInt32();
            hh = br.ReadInt32();
            if (hh == -1) this.MageGender = null;
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) this.MageGender = (clGender)ClassCreator.StaticObjects[obj_id];
                else this.MageGender = null;
            }
            else  if (br.ContainReadObject(hh)) this.MageGender = (clGender)br.GetReadObject(hh);
            else
            {
                this.MageGender = ClassCreator.Create(br.ReadString()) as clGender;
                if (this.MageGender != null)
                {
                    br.AddToReadObject(hh, this.MageGender);
                    this.MageGender.DeserializeBin(br);
                }
            }
            // Cast without a range check, like the Types values.
            this.NeedOriginGroup = (eOriginGroup)br.ReadInt32();
        }

        /// <summary>
        /// DeserializeObject
        /// </summary>
        public static clFlavourText DeserializeObject(byte[] data)
        {
            // Skips the class name and returns a newly constructed object filled from the rest.
            // OnObjectCreated fires during construction, before any field has been read.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return clFlavourText.DeserializeObject(br);
            }
        }

        /// <summary>
        /// DeserializeObject
        /// </summary>
        public static clFlavourText DeserializeObject(GBufferReader br)
        {
            clFlavourText obj = new clFlavourText();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// The signature of the per-field readers: each reads one field's value from the reader's
        /// current position into the given object.
        /// </summary>
        private delegate void DReadclFlavourTextField(GBufferReader br, clFlavourText obj);
        /// <summary>
        /// Maps a field hash or a field name hash, held as strings from Utils.GetHash, to the
        /// reader for that field. It is filled once in the static constructor and shared by all
        /// instances.
        /// </summary>
        static Dictionary<string, DReadclFlavourTextField> ReadField = new Dictionary<string, DReadclFlavourTextField>();

        /// <summary>
        /// Register field readers by field hash and by field name hash
        /// </summary>
        static clFlavourText()
        {
            // Each reader is registered under two keys, the field hash and the name-plus-type
            // hash, so DeserializeFieldVersionSafe can find it by either one. Entries are assigned
            // through the indexer, so a key produced twice keeps the later reader.
            DReadclFlavourTextField reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		obj.ID = br.ReadInt64();
    };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = reader;
            ReadField[Utils.GetHash("ID", "long")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		// Uses the same marker scheme as DeserializeBin, but nested objects are read with
		// DeserializeBinVersionSafe, matching how SerializeBinVersionSafe wrote them.
		int hh = 0; int count = 0;count = br.ReadInt32();
    if (count == -1) obj.AbItems = null;
    else
    {
        obj.AbItems = new List<clAbilityItem>();
        for (int i = 0; i < count; i++)
        {
            hh = br.ReadInt32();
            if (hh == -1) obj.AbItems.Add(null);
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
                else obj.AbItems.Add(null);
            }
            else  if (br.ContainReadObject(hh)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hh));
            else
            {
                clAbilityItem crObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                if (crObj != null)
                {
                    br.AddToReadObject(hh, crObj);
                    // The bool returned by the nested version-safe read is not used; the object is
                    // added to the list whatever it reports.
                    crObj.DeserializeBinVersionSafe(br);
                }
                obj.AbItems.Add(crObj);
            }
        }
    }
    };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = reader;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		obj.Text_TagID = br.ReadInt64();
    };
            // Registered under the stored name "Text", matching the writer.
            ReadField[Utils.GetHash(7116524911986772997L, 8L)] = reader;
            ReadField[Utils.GetHash("Text", "long")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int count = 0;count = br.ReadInt32();
    if (count == -1) obj.Types = null;
    else
    {
        obj.Types = new List<eFlavourType>();
        for (int i = 0; i < count; i++)
        {
			obj.Types.Add((eFlavourType)br.ReadInt32());
		}
    }
    };
            ReadField[Utils.GetHash(6287862580603387519L, 7638942467779205883L)] = reader;
            ReadField[Utils.GetHash("Types", "List<eFlavourType>")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int hh = 0;hh = br.ReadInt32();
    if (hh == -1) obj.Gender = null;
    else if (hh == -2)
    {
        long obj_id = br.ReadInt64();
        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.Gender = (clGender)ClassCreator.StaticObjects[obj_id];
        else obj.Gender = null;
    }
    else  if (br.ContainReadObject(hh)) obj.Gender = (clGender)br.GetReadObject(hh);
    else
    {
        obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
        if (obj.Gender != null)
        {
            br.AddToReadObject(hh, obj.Gender);
            obj.Gender.DeserializeBinVersionSafe(br);
        }
    }
    };
            ReadField[Utils.GetHash(3909961977780396047L, 8179155949651958877L)] = reader;
            ReadField[Utils.GetHash("Gender", "clGender")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int hh = 0;hh = br.ReadInt32();
    if (hh == -1) obj.MinStats = null;
    else if (hh == -2)
    {
        long obj_id = br.ReadInt64();
        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.MinStats = (clStat)ClassCreator.StaticObjects[obj_id];
        else obj.MinStats = null;
    }
    else  if (br.ContainReadObject(hh)) obj.MinStats = (clStat)br.GetReadObject(hh);
    else
    {
        obj.MinStats = ClassCreator.Create(br.ReadString()) as clStat;
        if (obj.MinStats != null)
        {
            br.AddToReadObject(hh, obj.MinStats);
            obj.MinStats.DeserializeBinVersionSafe(br);
        }
    }
    };
            ReadField[Utils.GetHash(5080897881109102509L, 8503402085071805518L)] = reader;
            ReadField[Utils.GetHash("MinStats", "clStat")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int hh = 0;hh = br.ReadInt32();
    if (hh == -1) obj.MaxStats = null;
    else if (hh == -2)
    {
        long obj_id = br.ReadInt64();
        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.MaxStats = (clStat)ClassCreator.StaticObjects[obj_id];
        else obj.MaxStats = null;
    }
    else  if (br.ContainReadObject(hh)) obj.MaxStats = (clStat)br.GetReadObject(hh);
    else
    {
        obj.MaxStats = ClassCreator.Create(br.ReadString()) as clStat;
        if (obj.MaxStats != null)
        {
            br.AddToReadObject(hh, obj.MaxStats);
            obj.MaxStats.DeserializeBinVersionSafe(br);
        }
    }
    };
            ReadField[Utils.GetHash(4324293144197909775L, 8503402085071805518L)] = reader;
            ReadField[Utils.GetHash("MaxStats", "clStat")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int hh = 0; int count = 0;count = br.ReadInt32();
    if (count == -1) obj.Perks = null;
    else
    {
        obj.Perks = new List<clPerkType>();
        for (int i = 0; i < count; i++)
        {
            hh = br.ReadInt32();
            if (hh == -1) obj.Perks.Add(null);
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.Perks.Add((clPerkType)ClassCreator.StaticObjects[obj_id]);
                else obj.Perks.Add(null);
            }
            else  if (br.ContainReadObject(hh)) obj.Perks.Add((clPerkType)br.GetReadObject(hh));
            else
            {
                clPerkType crObj = ClassCreator.Create(br.ReadString()) as clPerkType;
                if (crObj != null)
                {
                    br.AddToReadObject(hh, crObj);
                    crObj.DeserializeBinVersionSafe(br);
                }
                obj.Perks.Add(crObj);
            }
        }
    }
    };
            ReadField[Utils.GetHash(2198594120325951109L, 4504205602346438174L)] = reader;
            ReadField[Utils.GetHash("Perks", "List<clPerkType>")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int hh = 0; int count = 0;count = br.ReadInt32();
    if (count == -1) obj.Conditions = null;
    else
    {
        obj.Conditions = new List<clConditionType>();
        for (int i = 0; i < count; i++)
        {
            hh = br.ReadInt32();
            if (hh == -1) obj.Conditions.Add(null);
            else if (hh == -2)
            {
                long obj_id = br.ReadInt64();
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.Conditions.Add((clConditionType)ClassCreator.StaticObjects[obj_id]);
                else obj.Conditions.Add(null);
            }
            else  if (br.ContainReadObject(hh)) obj.Conditions.Add((clConditionType)br.GetReadObject(hh));
            else
            {
                clConditionType crObj = ClassCreator.Create(br.ReadString()) as clConditionType;
                if (crObj != null)
                {
                    br.AddToReadObject(hh, crObj);
                    crObj.DeserializeBinVersionSafe(br);
                }
                obj.Conditions.Add(crObj);
            }
        }
    }
    };
            ReadField[Utils.GetHash(6449992168808566314L, 4990679061932117451L)] = reader;
            ReadField[Utils.GetHash("Conditions", "List<clConditionType>")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		obj.Priority = br.ReadInt32();
    };
            ReadField[Utils.GetHash(4432379536037817421L, 1L)] = reader;
            ReadField[Utils.GetHash("Priority", "int")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		int hh = 0;hh = br.ReadInt32();
    if (hh == -1) obj.MageGender = null;
    else if (hh == -2)
    {
        long obj_id = br.ReadInt64();
        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj.MageGender = (clGender)ClassCreator.StaticObjects[obj_id];
        else obj.MageGender = null;
    }
    else  if (br.ContainReadObject(hh)) obj.MageGender = (clGender)br.GetReadObject(hh);
    else
    {
        obj.MageGender = ClassCreator.Create(br.ReadString()) as clGender;
        if (obj.MageGender != null)
        {
            br.AddToReadObject(hh, obj.MageGender);
            obj.MageGender.DeserializeBinVersionSafe(br);
        }
    }
    };
            ReadField[Utils.GetHash(163050107257547746L, 8179155949651958877L)] = reader;
            ReadField[Utils.GetHash("MageGender", "clGender")] = reader;

            reader = (GBufferReader br, clFlavourText obj) => {
		obj.NeedOriginGroup = (eOriginGroup)br.ReadInt32();
    };
            // NeedOriginGroup is the last reader. Twelve fields are written, so the dictionary
            // holds twenty-four entries when all keys differ.
            ReadField[Utils.GetHash(5783542442372568287L, 7908994332529993666L)] = reader;
            ReadField[Utils.GetHash("NeedOriginGroup", "eOriginGroup")] = reader;
        }

        /// <summary>
        /// DeserializeBinVersionSafe
        /// </summary>
        /// <returns>true - no errors, false - has error(s)</returns>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns true unless an exception escapes a field read. The first exception stops the
            // loop and is logged through Error.AddError with its message. Fields read before it
            // stay as they were set.
            bool retValue = true;
            try
            {
                // The field count comes from the data, not from this class, so records stored in a
                // different order or number are still read one at a time.
                int fcount = br.ReadInt32();
                for (int f = 0; f < fcount; f++)
                {
                    // Each record is handled on its own. The delegate for a field decides how much
                    // to read, and records with no delegate are skipped by their offset.
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                retValue = false;
                Error.AddError(ex.Message, "");
            }
            return retValue;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The two hashes are read as strings, matching how the Utils.GetHash results were
            // written. They are followed by the end offset the writer back-patched.
            string cHash = br.ReadString();
            string name = br.ReadString();
            int poffs = br.ReadInt32();

            if (ReadField.ContainsKey(cHash)) ReadField[cHash](br, this);
            else
            {
                // A miss on the field hash is logged even when the name fallback below succeeds,
                // so the error log can show entries for fields that still loaded.
                Error.AddError("DeserializeBinVersionSafe: HashID clFlavourText." + name + " not found. Try load by hashName...", "");
                // The fallback uses the name-plus-type hash, so a field is still found when only
                // its field hash differs between the data and this reader.
                if (ReadField.ContainsKey(name)) ReadField[name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clFlavourText." + name + " not found. Goto next field.", "");
                    // With neither key known, the reader jumps to the stored end offset, skipping
                    // the field's value and any nested bodies inside it.
                    br.Position = poffs;
                }
            }
        }

        /// <summary>
        /// DeserializeFromBinFile
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the whole file, then reads it through
                // DeserializeBinVersionSafe(byte[]). The success flag from the field loop is not
                // passed back to the caller.
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// DeserializeFromBinFileVersionSafe
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                // A missing file is ignored; a present file is read whole and parsed by the
                // version-safe loop.
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// DeserializeBinVersionSafe
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Discards the class name, then runs the field loop, which starts by reading the
                // field count.
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// DeserializeBinVersionSafeZip
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses into a new array, then parses it as DeserializeBinVersionSafe(byte[])
            // does.
            byte[] dd = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dd))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// DeserializeObjectVersionSafe
        /// </summary>
        public static clFlavourText DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                // Skips the class name and delegates to the reader-based overload, which builds
                // the object.
                return clFlavourText.DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// DeserializeObjectVersionSafe
        /// </summary>
        public static clFlavourText DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Builds a new object and fills it. Errors are logged, and the partly filled object is
            // still returned.
            clFlavourText obj = new clFlavourText();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        #endregion ===== Serialize/Deserialize (ISerializeBin) =====

        #region ===== Calc Bin Size =====

        /// <summary>
        /// CalcMaxSize
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // ClassType + EncodeMethodVersion
            pc.MaxValue++;

            // Each count here matches one item that Save writes, so the total equals the number of
            // items Save emits for this object. A scalar counts 1 only when it is nonzero, because
            // Save omits zero IDs, tag ids, priorities and origin groups.
            if (ID != 0) pc.IncMax(1); //ID
            if (AbItems != null)
            {
                // A list counts 1 here for its begin item and 1 for its Count item, then one per
                // element inside the loop, then 1 for its end item after the loop.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        // A static element is saved as a single reference item, so it counts 1.
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // A non-static element counts its own full size the first time its
                            // hash is seen and 1 for the hash-only reference after that, matching
                            // Save's rule of full object first and reference afterwards. The hash
                            // is added before recursing, so an object met again inside its own
                            // subtree counts as 1.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                this.AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Text_TagID != 0) pc.IncMax(1); //Text
            if (Types != null)
            {
                // For example, a Types list of three values counts 2 + 3 + 1 = 6: the begin item,
                // the Count item, three value items and the end item.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < this.Types.Count; i++)
                {
                    pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            // Single object fields count no begin or end item here. A nested object's CalcMaxSize
            // adds those itself, and a reference counts 1.
            if (Gender != null)
            {
                if (this.Gender.clGender_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        pc.ObjSet.Add(Gender.GetHashCode());
                        this.Gender.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            } //Gender
            if (MinStats != null)
            {
                if (this.MinStats.clStat_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(MinStats.GetHashCode()))
                    {
                        pc.ObjSet.Add(MinStats.GetHashCode());
                        this.MinStats.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            } //MinStats
            if (MaxStats != null)
            {
                if (this.MaxStats.clStat_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(MaxStats.GetHashCode()))
                    {
                        pc.ObjSet.Add(MaxStats.GetHashCode());
                        this.MaxStats.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            } //MaxStats
            if (Perks != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < this.Perks.Count; i++)
                {
                    if (this.Perks[i] != null)
                    {
                        if (this.Perks[i].clPerkType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Perks[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Perks[i].GetHashCode());
                                this.Perks[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Conditions != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < this.Conditions.Count; i++)
                {
                    if (this.Conditions[i] != null)
                    {
                        if (this.Conditions[i].clConditionType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Conditions[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Conditions[i].GetHashCode());
                                this.Conditions[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Priority != 0) pc.IncMax(1); //Priority
            if (MageGender != null)
            {
                if (this.MageGender.clGender_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(MageGender.GetHashCode()))
                    {
                        pc.ObjSet.Add(MageGender.GetHashCode());
                        this.MageGender.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            } //MageGender
            // Counted only when it is not 0, which is when Save writes nothing for it.
            if ((int)NeedOriginGroup != 0) pc.IncMax(1); //NeedOriginGroup

            // This closing increment pairs with the one at the start and counts this object's end
            // item. For example, an object whose only nonzero field is Priority, with ID and
            // Text_TagID at 0 and every list and reference null, totals 3.
            pc.MaxValue++;
        }

        #endregion

        #region ===== Save =====

        /// <summary>
        /// Save in file
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Calc Progress
            if (prg != null) this.CalcMaxSize(prg);

            // The whole output is built in memory by FileStringSaver and written in one call. An
            // exception while building therefore happens before the file is touched.
            byte[] dat = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Starts the top-level record with the class name, the class identifier string as
                // objID, and this object's hash code as an unsigned decimal string. The top level
                // is therefore written with the full begin item.
                this.Save(fs, "clFlavourText", "6942F9B3C19F5185", ((uint)this.GetHashCode()).ToString(), "");
                dat = fs.ToArray();
            }

            File.WriteAllBytes(fileName, dat);
        }

        /// <summary>
        /// SaveSTR
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Calc Progress
            if (prg != null) this.CalcMaxSize(prg);

            // Unlike Save, this passes the file name to FileStringSaver instead of collecting the
            // result with ToArray and writing it here.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clFlavourText", "6942F9B3C19F5185", ((uint)this.GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Save object for child
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Writes a flat stream of items: 'O' opens an object or list, 'P' carries one value or
            // reference, and 'E' closes the matching 'O'. Load reads the same stream and
            // dispatches by FieldID, so each field's FieldID string must match between Save and
            // Load.
            FSItem fsi;
            // Object begin
            if (objID != "")
            {
                // A non-empty objID gives the begin item its full type data: FieldType, ClassID
                // and FieldID. List elements are saved with an empty objID and get a shorter begin
                // item holding only the name, key and hash.
                fsi = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6942F9B3C19F5185", FieldID = objID, KeyValue = key, Hash = objHash }; fs.Write(fsi);
            }
            else
            {
                fsi = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }; fs.Write(fsi);
            }

            //long ID
            if (ID != 0)
            {
                // Zero scalars are omitted. When an item is absent, Load does not touch the field,
                // so it keeps whatever value the loading object already has.
                fsi = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() }; fs.Write(fsi);
            }
            //List<clAbilityItem> AbItems
            if (AbItems != null)
            {
                // The list begin item carries the element ClassID, which Load compares before
                // reading the elements. A mismatch makes Load skip the whole list.
                fsi = new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)this.AbItems.GetHashCode()).ToString() }; fs.Write(fsi);
                // The Count item comes right after the begin item; Load reads it to pre-size the
                // list before reading the elements.
                fsi = new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() }; fs.Write(fsi);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Each element is written as a static id reference, as a full nested
                        // object on first sight, or as a hash-only reference. The index goes into
                        // the item name, as in AbItems[i].
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fsi = new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() }; fs.Write(fsi);
                        }
                        else
                        {
                            // The hash is recorded before the nested Save, so the element's own
                            // subtree and later fields refer to it by hash instead of writing it
                            // again.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                this.AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                // A hash-only 'P' item. Load resolves it from its object map,
                                // because the full object appeared earlier in the same stream.
                                fsi = new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() }; fs.Write(fsi);
                            }
                        }
                    }
                    else
                    {
                        // A null element is written as a 'P' item whose value is null. Load leaves
                        // that slot null, because a 'P' item with no known static id or hash
                        // creates nothing.
                        fsi = new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" }; fs.Write(fsi);
                    }
                }
                fsi = new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" }; fs.Write(fsi);
            }
            //long Text_TagID
            if (Text_TagID != 0)
            {
                // Stored under the name Text, with the tag id as the value.
                fsi = new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "62C2F9B3D6308C05", Value = Text_TagID.ToString() }; fs.Write(fsi);
            }
            //List<eFlavourType> Types
            if (Types != null)
            {
                // Enum lists carry FieldType Enum and the enum's ClassID, and each value is
                // written by name through ToString, so Load parses names back. Renaming an
                // eFlavourType member stops saved values with the old name from loading as that
                // member.
                fsi = new FSItem('O') { Name = "Types", FieldID = "5742F9B3D955FE7F", ListType = "List", FieldType = "Enum", ClassID = "6A02F9B39BA01AFB", Hash = ((uint)this.Types.GetHashCode()).ToString() }; fs.Write(fsi);
                fsi = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Types.Count.ToString() }; fs.Write(fsi);
                for (int i = 0; i < Types.Count; i++)
                {
                    fsi = new FSItem('P') { Name = "Types[" + i + "]", Value = Types[i].ToString() }; fs.Write(fsi);
                }
                fsi = new FSItem('E') { Name = "Types", FieldID = "5742F9B3D955FE7F" }; fs.Write(fsi);
            }
            //clGender Gender
            if (Gender != null)
            {
                // A static gender is saved as a 'P' item with a StaticID. A non-static one is
                // saved in full under this field's FieldID on first sight, or as a hash-only 'P'
                // item after that.
                if (this.Gender.clGender_ObjectID != 0)
                {
                    fsi = new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "3642F9B3F2E2600F", StaticID = Gender.clGender_ObjectID.ToString() }; fs.Write(fsi);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        fs.ObjSet.Add(Gender.GetHashCode());
                        this.Gender.Save(fs, "Gender", "3642F9B3F2E2600F", ((uint)this.Gender.GetHashCode()).ToString());
                    }
                    else
                    {
                        // The hash-only item repeats the ClassID and FieldType because Load checks
                        // them before it resolves the hash.
                        fsi = new FSItem('P') { Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "3642F9B3F2E2600F" }; fs.Write(fsi);
                    }
                }
            }
            //clStat MinStats
            if (MinStats != null)
            {
                // Follows the same three forms as Gender, with the stats class identifier.
                if (this.MinStats.clStat_ObjectID != 0)
                {
                    fsi = new FSItem('P') { Name = "MinStats", ClassID = "76022724B7055C4E", FieldType = "Class", FieldID = "4682F9B3FF8AFFAD", StaticID = MinStats.clStat_ObjectID.ToString() }; fs.Write(fsi);
                }
                else
                {
                    if (!fs.ObjSet.Contains(MinStats.GetHashCode()))
                    {
                        fs.ObjSet.Add(MinStats.GetHashCode());
                        this.MinStats.Save(fs, "MinStats", "4682F9B3FF8AFFAD", ((uint)this.MinStats.GetHashCode()).ToString());
                    }
                    else
                    {
                        fsi = new FSItem('P') { Name = "MinStats", Hash = ((uint)MinStats.GetHashCode()).ToString(), ClassID = "76022724B7055C4E", FieldType = "Class", FieldID = "4682F9B3FF8AFFAD" }; fs.Write(fsi);
                    }
                }
            }
            //clStat MaxStats
            if (MaxStats != null)
            {
                if (this.MaxStats.clStat_ObjectID != 0)
                {
                    fsi = new FSItem('P') { Name = "MaxStats", ClassID = "76022724B7055C4E", FieldType = "Class", FieldID = "3C02F9B41C92CD0F", StaticID = MaxStats.clStat_ObjectID.ToString() }; fs.Write(fsi);
                }
                else
                {
                    if (!fs.ObjSet.Contains(MaxStats.GetHashCode()))
                    {
                        fs.ObjSet.Add(MaxStats.GetHashCode());
                        this.MaxStats.Save(fs, "MaxStats", "3C02F9B41C92CD0F", ((uint)this.MaxStats.GetHashCode()).ToString());
                    }
                    else
                    {
                        fsi = new FSItem('P') { Name = "MaxStats", Hash = ((uint)MaxStats.GetHashCode()).ToString(), ClassID = "76022724B7055C4E", FieldType = "Class", FieldID = "3C02F9B41C92CD0F" }; fs.Write(fsi);
                    }
                }
            }
            //List<clPerkType> Perks
            if (Perks != null)
            {
                fsi = new FSItem('O') { Name = "Perks", FieldID = "1E82F9B42B4A6E85", ListType = "List", FieldType = "Class", ClassID = "3E8227218B2F0E1E", Hash = ((uint)this.Perks.GetHashCode()).ToString() }; fs.Write(fsi);
                fsi = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Perks.Count.ToString() }; fs.Write(fsi);
                for (int i = 0; i < Perks.Count; i++)
                {
                    if (Perks[i] != null)
                    {
                        if (Perks[i].clPerkType_ObjectID != 0)
                        {
                            fsi = new FSItem('P') { Name = "Perks[" + i + "]", StaticID = Perks[i].clPerkType_ObjectID.ToString() }; fs.Write(fsi);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Perks[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Perks[i].GetHashCode());
                                this.Perks[i].Save(fs, "Perks[" + i + "]", "", ((uint)this.Perks[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fsi = new FSItem('P') { Name = "Perks[" + i + "]", Hash = ((uint)Perks[i].GetHashCode()).ToString() }; fs.Write(fsi);
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P') { Name = "Perks[" + i + "]", Value = "null" }; fs.Write(fsi);
                    }
                }
                fsi = new FSItem('E') { Name = "Perks", FieldID = "1E82F9B42B4A6E85" }; fs.Write(fsi);
            }
            //List<clConditionType> Conditions
            if (Conditions != null)
            {
                fsi = new FSItem('O') { Name = "Conditions", FieldID = "5982F9B439E2CE2A", ListType = "List", FieldType = "Class", ClassID = "4542742A42718DCB", Hash = ((uint)this.Conditions.GetHashCode()).ToString() }; fs.Write(fsi);
                fsi = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Conditions.Count.ToString() }; fs.Write(fsi);
                for (int i = 0; i < Conditions.Count; i++)
                {
                    if (Conditions[i] != null)
                    {
                        if (Conditions[i].clConditionType_ObjectID != 0)
                        {
                            fsi = new FSItem('P') { Name = "Conditions[" + i + "]", StaticID = Conditions[i].clConditionType_ObjectID.ToString() }; fs.Write(fsi);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Conditions[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Conditions[i].GetHashCode());
                                this.Conditions[i].Save(fs, "Conditions[" + i + "]", "", ((uint)this.Conditions[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fsi = new FSItem('P') { Name = "Conditions[" + i + "]", Hash = ((uint)Conditions[i].GetHashCode()).ToString() }; fs.Write(fsi);
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P') { Name = "Conditions[" + i + "]", Value = "null" }; fs.Write(fsi);
                    }
                }
                fsi = new FSItem('E') { Name = "Conditions", FieldID = "5982F9B439E2CE2A" }; fs.Write(fsi);
            }
            //int Priority
            if (Priority != 0)
            {
                // Only a nonzero Priority is written. Saving an object with Priority 0 and loading
                // it into a newly built object therefore gives 100, the initializer value.
                fsi = new FSItem('P') { Name = "Priority", FieldType = "Int", FieldID = "3D82F9B44B3EAC4D", Value = Priority.ToString() }; fs.Write(fsi);
            }
            //clGender MageGender
            if (MageGender != null)
            {
                if (this.MageGender.clGender_ObjectID != 0)
                {
                    fsi = new FSItem('P') { Name = "MageGender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "024345356BACEBE2", StaticID = MageGender.clGender_ObjectID.ToString() }; fs.Write(fsi);
                }
                else
                {
                    if (!fs.ObjSet.Contains(MageGender.GetHashCode()))
                    {
                        fs.ObjSet.Add(MageGender.GetHashCode());
                        this.MageGender.Save(fs, "MageGender", "024345356BACEBE2", ((uint)this.MageGender.GetHashCode()).ToString());
                    }
                    else
                    {
                        fsi = new FSItem('P') { Name = "MageGender", Hash = ((uint)MageGender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "024345356BACEBE2" }; fs.Write(fsi);
                    }
                }
            }
            //eOriginGroup NeedOriginGroup
            if ((int)NeedOriginGroup != 0)
            {
                // The enum is written by name and is omitted when its int value is 0.
                fsi = new FSItem('P') { Name = "NeedOriginGroup", FieldID = "50434535750314DF", FieldType = "Enum", ClassID = "6DC26471190727C2", Value = NeedOriginGroup.ToString() }; fs.Write(fsi);
            }

            // Object end
            fsi = new FSItem('E') { Name = objName, FieldID = objID }; fs.Write(fsi);
        }
        #endregion

        #region ===== Load =====

        /// <summary>
        /// Load from file
        /// </summary>
        /// <param name="fileName"></param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file is ignored; otherwise the whole file is read into memory and parsed
            // from bytes.
            if (File.Exists(fileName))
            {
                byte[] dat = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(dat, prg))
                {
                    this.Load(fs);
                }
            }
        }

        /// <summary>
        /// Load from file
        /// </summary>
        /// <param name="fileName"></param>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // Parses from the file name instead of reading the bytes here.
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    this.Load(fs);
                }
            }
        }

        /// <summary>
        /// Load from StreamReader
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            // Object begin
            while (!sr.EndFile)
            {
                // Reads items until this object's end item or the end of input. In a top-level
                // load, the object's own begin item carries an identifier that matches no case and
                // is passed over; in a nested load, the caller has already consumed it.
                FSItem fsi = sr.Read();
                // An 'E' item at this level ends this object, because nested objects and lists
                // consume their own end items.
                if (fsi.Mode == 'E') return; // Object end
                // Fields are matched by FieldID, not by name or position. Fields may therefore
                // arrive in any order, and items whose FieldID matches no case are passed over one
                // at a time.
                switch (fsi.FieldID)
                {
                    case "31826FA7165422C5": // ---------- ID  ----------
                        {
                            FSItem f = fsi;
                            // A declared type other than Long means the stored field does not fit.
                            // It is skipped by reading forward to the end item with this FieldID,
                            // and ID keeps its current value.
                            if (fsi.FieldType != "Long")
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "31826FA7165422C5")) 
                                    while ((f.Mode != 'E' || f.FieldID != "31826FA7165422C5") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            // An end item for this field carries no value, so nothing is assigned.
                            if (f.Mode == 'E' && f.FieldID == "31826FA7165422C5") 
								continue;
                            this.ID = f.AsLong();
                        }
                        break;
                    case "1759FEC925AAF072": // ---------- AbItems  ----------
                        {
                            FSItem f = fsi;
                            // The list is read only if the begin item declares a List of Class
                            // with the ability item ClassID; otherwise every item up to this
                            // list's end item is skipped.
                            if (!(fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "3B59FE6DC544EA69"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "1759FEC925AAF072")) 
                                    while ((f.Mode != 'E' || f.FieldID != "1759FEC925AAF072") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            // The item after the begin item is the Count. An unparsable value
                            // gives 0 and an empty list.
                            f = sr.Read();
                            int cnt = 0; int.TryParse(f.Value, out cnt);
                            // Pre-filled with cnt nulls so each element can be assigned by index;
                            // slots that are not reached stay null.
                            this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                f = sr.Read();
                                // Reaching the list's end item early stops the loop with the
                                // remaining slots null. It also leaves f on the end item, so the
                                // skip below reads nothing more.
                                if (f.Mode == 'E' && f.FieldID == "1759FEC925AAF072") break;
                                long stat_id = 0;
                                uint hashid = 0;
                                clAbilityItem fld = null; //null
                                // A nonzero StaticID is resolved from ClassCreator.StaticObjects.
                                // An id that is not registered falls back to the hash.
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clAbilityItem)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    // The hash is parsed as a uint, matching the (uint) cast Save
                                    // uses.
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    // A hash already in the loader's object map resolves to that
                                    // same instance, so shared elements stay shared after loading.
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clAbilityItem)sr.Objects[hashid];
                                    else
                                    {
                                        // Only an 'O' item starts a nested object. A 'P' item that
                                        // did not resolve, such as a saved null, leaves the slot
                                        // null.
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clAbilityItem();
                                            // Registering the object before its Load lets
                                            // references to this hash inside the nested object
                                            // resolve to it.
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            // The nested Load reads up to and including the
                                            // element's own end item.
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                this.AbItems[i] = fld;
                            }
                            // After the elements, items are skipped up to this list's end item, so
                            // a stream holding more elements than Count does not spill into the
                            // following fields.
                            if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "1759FEC925AAF072")) 
                                while ((f.Mode != 'E' || f.FieldID != "1759FEC925AAF072") && !sr.EndFile) 
                                    f = sr.Read();
                        }
                        break;
                    case "62C2F9B3D6308C05": // ---------- Text_TagID  ----------
                        {
                            FSItem f = fsi;
                            if (fsi.FieldType != "Long")
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "62C2F9B3D6308C05")) 
                                    while ((f.Mode != 'E' || f.FieldID != "62C2F9B3D6308C05") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "62C2F9B3D6308C05") 
								continue;
                            this.Text_TagID = f.AsLong();
                        }
                        break;
                    case "5742F9B3D955FE7F": // ---------- Types  ----------
                        {
                            FSItem f = fsi;
                            if (!(fsi.ListType == "List" && fsi.FieldType == "Enum" && fsi.ClassID == "6A02F9B39BA01AFB"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "5742F9B3D955FE7F")) 
                                    while ((f.Mode != 'E' || f.FieldID != "5742F9B3D955FE7F") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            f = sr.Read();
                            int cnt = 0; int.TryParse(f.Value, out cnt);
                            this.Types = new List<eFlavourType>(new eFlavourType[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                f = sr.Read();
                                if (f.Mode == 'E' && f.FieldID == "5742F9B3D955FE7F") break;
								// CuriositySnake is the fallback for an empty value. A name that
								// fails to parse also ends up as the enum's zero value, because
								// Enum.TryParse sets its out argument to the default on failure.
								eFlavourType fld = eFlavourType.CuriositySnake; //0
								if (!string.IsNullOrEmpty(f.Value)) Enum.TryParse<eFlavourType>(f.Value, out fld);
                                this.Types[i] = fld;
                            }
                            if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "5742F9B3D955FE7F")) 
                                while ((f.Mode != 'E' || f.FieldID != "5742F9B3D955FE7F") && !sr.EndFile) 
                                    f = sr.Read();
                        }
                        break;
                    case "3642F9B3F2E2600F": // ---------- Gender  ----------
                        {
                            FSItem f = fsi;
                            // Single object fields check FieldType and ClassID only, not ListType.
                            if (!(fsi.FieldType == "Class" && fsi.ClassID == "718233004D871C5D"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "3642F9B3F2E2600F")) 
                                    while ((f.Mode != 'E' || f.FieldID != "3642F9B3F2E2600F") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "3642F9B3F2E2600F") 
								continue;
                            {
                                long stat_id = 0;
                                uint hashid = 0;
                                clGender fld = null; //null
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clGender)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clGender)sr.Objects[hashid];
                                    else
                                    {
                                        // Unlike list elements, an unresolved 'P' item here
                                        // assigns null to Gender, replacing the default Any.
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clGender();
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                this.Gender = fld;
                            }
                        }
                        break;
                    case "4682F9B3FF8AFFAD": // ---------- MinStats  ----------
                        {
                            FSItem f = fsi;
                            if (!(fsi.FieldType == "Class" && fsi.ClassID == "76022724B7055C4E"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "4682F9B3FF8AFFAD")) 
                                    while ((f.Mode != 'E' || f.FieldID != "4682F9B3FF8AFFAD") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "4682F9B3FF8AFFAD") 
								continue;
                            {
                                long stat_id = 0;
                                uint hashid = 0;
                                clStat fld = null; //null
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clStat)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clStat)sr.Objects[hashid];
                                    else
                                    {
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clStat();
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                // The loaded stats object replaces the current one. When the
                                // stream has no MinStats item at all, the existing object is kept.
                                this.MinStats = fld;
                            }
                        }
                        break;
                    case "3C02F9B41C92CD0F": // ---------- MaxStats  ----------
                        {
                            FSItem f = fsi;
                            if (!(fsi.FieldType == "Class" && fsi.ClassID == "76022724B7055C4E"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "3C02F9B41C92CD0F")) 
                                    while ((f.Mode != 'E' || f.FieldID != "3C02F9B41C92CD0F") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "3C02F9B41C92CD0F") 
								continue;
                            {
                                long stat_id = 0;
                                uint hashid = 0;
                                clStat fld = null; //null
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clStat)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clStat)sr.Objects[hashid];
                                    else
                                    {
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clStat();
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                this.MaxStats = fld;
                            }
                        }
                        break;
                    case "1E82F9B42B4A6E85": // ---------- Perks  ----------
                        {
                            FSItem f = fsi;
                            if (!(fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "3E8227218B2F0E1E"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "1E82F9B42B4A6E85")) 
                                    while ((f.Mode != 'E' || f.FieldID != "1E82F9B42B4A6E85") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            f = sr.Read();
                            int cnt = 0; int.TryParse(f.Value, out cnt);
                            this.Perks = new List<clPerkType>(new clPerkType[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                f = sr.Read();
                                if (f.Mode == 'E' && f.FieldID == "1E82F9B42B4A6E85") break;
                                long stat_id = 0;
                                uint hashid = 0;
                                clPerkType fld = null; //null
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clPerkType)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clPerkType)sr.Objects[hashid];
                                    else
                                    {
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clPerkType();
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                this.Perks[i] = fld;
                            }
                            if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "1E82F9B42B4A6E85")) 
                                while ((f.Mode != 'E' || f.FieldID != "1E82F9B42B4A6E85") && !sr.EndFile) 
                                    f = sr.Read();
                        }
                        break;
                    case "5982F9B439E2CE2A": // ---------- Conditions  ----------
                        {
                            FSItem f = fsi;
                            if (!(fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "4542742A42718DCB"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "5982F9B439E2CE2A")) 
                                    while ((f.Mode != 'E' || f.FieldID != "5982F9B439E2CE2A") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            f = sr.Read();
                            int cnt = 0; int.TryParse(f.Value, out cnt);
                            this.Conditions = new List<clConditionType>(new clConditionType[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                f = sr.Read();
                                if (f.Mode == 'E' && f.FieldID == "5982F9B439E2CE2A") break;
                                long stat_id = 0;
                                uint hashid = 0;
                                clConditionType fld = null; //null
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clConditionType)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clConditionType)sr.Objects[hashid];
                                    else
                                    {
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clConditionType();
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                this.Conditions[i] = fld;
                            }
                            if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "5982F9B439E2CE2A")) 
                                while ((f.Mode != 'E' || f.FieldID != "5982F9B439E2CE2A") && !sr.EndFile) 
                                    f = sr.Read();
                        }
                        break;
                    case "3D82F9B44B3EAC4D": // ---------- Priority  ----------
                        {
                            FSItem f = fsi;
                            // Priority must be declared as Int, and its value is taken with AsInt.
                            if (fsi.FieldType != "Int")
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "3D82F9B44B3EAC4D")) 
                                    while ((f.Mode != 'E' || f.FieldID != "3D82F9B44B3EAC4D") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "3D82F9B44B3EAC4D") 
								continue;
                            this.Priority = f.AsInt();
                        }
                        break;
                    case "024345356BACEBE2": // ---------- MageGender  ----------
                        {
                            FSItem f = fsi;
                            if (!(fsi.FieldType == "Class" && fsi.ClassID == "718233004D871C5D"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "024345356BACEBE2")) 
                                    while ((f.Mode != 'E' || f.FieldID != "024345356BACEBE2") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "024345356BACEBE2") 
								continue;
                            {
                                long stat_id = 0;
                                uint hashid = 0;
                                clGender fld = null; //null
                                if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0") long.TryParse(f.StaticID, out stat_id);
                                if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) fld = (clGender)ClassCreator.StaticObjects[stat_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0") uint.TryParse(f.Hash, out hashid);
                                    if (hashid != 0 && sr.Exists(hashid)) fld = (clGender)sr.Objects[hashid];
                                    else
                                    {
                                        if (f.Mode != 'P')
                                        {
                                            fld = new clGender();
                                            if (hashid != 0) sr.Objects[hashid] = fld;
                                            fld.Load(sr);
                                        }
                                    }
                                }
                                this.MageGender = fld;
                            }
                        }
                        break;
                    case "50434535750314DF": // ---------- NeedOriginGroup  ----------
                        {
                            FSItem f = fsi;
                            // NeedOriginGroup needs the Enum type and the origin group ClassID.
                            // Its value is parsed by name, with None used for an empty value and
                            // the zero value after a failed parse.
                            if (!(fsi.FieldType == "Enum" && fsi.ClassID == "6DC26471190727C2"))
                            {
                                if (f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "50434535750314DF")) 
                                    while ((f.Mode != 'E' || f.FieldID != "50434535750314DF") && !sr.EndFile) 
                                        f = sr.Read();
                                continue;
                            }
                            if (f.Mode == 'E' && f.FieldID == "50434535750314DF") 
								continue;
							eOriginGroup fld = eOriginGroup.None; //0
							if (!string.IsNullOrEmpty(f.Value)) Enum.TryParse<eOriginGroup>(f.Value, out fld);
                            this.NeedOriginGroup = fld;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Load from Mod file
        /// </summary>
        /// <param name="data">data</param>
        public override void LoadMod(string data)
        {
            // Reads mod text, takes the clFlavourText object under the root, and patches this
            // object with it; a missing or empty object changes nothing.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
					ReadItem ri = null;
                    ri = sr.RootObject.ReadObject("clFlavourText");
                    try
                    {
                        // Only an object that has at least one field is applied.
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            this.LoadMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The root is freed in every case, whether patching finished or an
                        // exception is being rethrown.
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Load from Mod tag
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Patches rather than replaces: a field changes only when its key is present, so mod
            // data needs to list only what it alters.
            if (sr == null) return;
            int cnt = 0;
            long objId = 0;
            ReadItem sri = null;
            ReadItem tri = null;
            int n;
            string s = "";
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            // Each AbItems entry in the mod is matched by StaticObjectID against existing items,
            // and entries without a nonzero StaticObjectID are ignored. AbItems is enumerated
            // directly, so it must be non-null when the mod has this list.
            tri = sr.ReadObject("AbItems");
            if (tri != null)
            {
                foreach (KeyValuePair<string, ReadItem> ffri in tri.Fields)
                {
                    objId = 0;
                    if (ffri.Value.Exists("StaticObjectID")) objId = ffri.Value.ReadInt64("StaticObjectID");
                    if (objId != 0)
                    {
                        clAbilityItem obj = null;
                        // A linear search for the first existing item with the same static id.
                        // With n items and m mod entries, this takes up to n times m comparisons.
                        foreach (clAbilityItem o in this.AbItems) { if (o != null && o.Static_ObjectID == objId) { obj = o; break; } }
                        if (obj != null)
                        {
                            // A match is patched in place, so every holder of that shared static
                            // item sees the change.
                            obj.LoadMod(ffri.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                // With no match, a new item is built from the mod entry, appended,
                                // and registered under its static id in both
                                // ClassCreator.StaticObjects and AllStaticObjects. Any object
                                // already registered under that id is replaced, so later lookups
                                // by that id find the new item.
                                obj = new clAbilityItem();
                                obj.LoadMod(ffri.Value);
                                this.AbItems.Add(obj);
                                if (ffri.Value.Exists("StaticObjectID"))
                                {
                                    obj.clAbilityItem_ObjectID = ffri.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }
            }
            // The key is Text, and its value is the tag id, not the string.
            if (sr.Exists("Text"))
            {
                this.Text_TagID = sr.ReadInt64("Text");
            }
            if (sr.Exists("Gender"))
            {
                sri = sr.ReadObject("Gender");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        // ValueID selects a replacement from AllStaticObjects. An id of 0, or an
                        // unknown id, leaves the current gender unchanged.
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.Gender = (clGender)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        // Without ValueID the current gender object is patched in place.
                        this.Gender.LoadMod(sri);
                    }
                }
            }
            if (sr.Exists("MinStats"))
            {
                sri = sr.ReadObject("MinStats");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.MinStats = (clStat)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        // Without ValueID the stats are patched in place. These objects can be
                        // shared, for example after CopyFrom, so the patch reaches every holder.
                        this.MinStats.LoadMod(sri);
                    }
                }
            }
            if (sr.Exists("MaxStats"))
            {
                sri = sr.ReadObject("MaxStats");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.MaxStats = (clStat)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        this.MaxStats.LoadMod(sri);
                    }
                }
            }
            // Perks follow the AbItems rule: patch the match by static id, or append and register
            // a new perk.
            tri = sr.ReadObject("Perks");
            if (tri != null)
            {
                foreach (KeyValuePair<string, ReadItem> ffri in tri.Fields)
                {
                    objId = 0;
                    if (ffri.Value.Exists("StaticObjectID")) objId = ffri.Value.ReadInt64("StaticObjectID");
                    if (objId != 0)
                    {
                        clPerkType obj = null;
                        foreach (clPerkType o in this.Perks) { if (o != null && o.Static_ObjectID == objId) { obj = o; break; } }
                        if (obj != null)
                        {
                            obj.LoadMod(ffri.Value);
                        }
                        else
                        {
                            if (sr.Exists("Perks"))
                            {
                                obj = new clPerkType();
                                obj.LoadMod(ffri.Value);
                                this.Perks.Add(obj);
                                if (ffri.Value.Exists("StaticObjectID"))
                                {
                                    obj.clPerkType_ObjectID = ffri.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clPerkType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clPerkType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }
            }
            // Conditions follow the same patch-or-append rule by static id.
            tri = sr.ReadObject("Conditions");
            if (tri != null)
            {
                foreach (KeyValuePair<string, ReadItem> ffri in tri.Fields)
                {
                    objId = 0;
                    if (ffri.Value.Exists("StaticObjectID")) objId = ffri.Value.ReadInt64("StaticObjectID");
                    if (objId != 0)
                    {
                        clConditionType obj = null;
                        foreach (clConditionType o in this.Conditions) { if (o != null && o.Static_ObjectID == objId) { obj = o; break; } }
                        if (obj != null)
                        {
                            obj.LoadMod(ffri.Value);
                        }
                        else
                        {
                            if (sr.Exists("Conditions"))
                            {
                                obj = new clConditionType();
                                obj.LoadMod(ffri.Value);
                                this.Conditions.Add(obj);
                                if (ffri.Value.Exists("StaticObjectID"))
                                {
                                    obj.clConditionType_ObjectID = ffri.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clConditionType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clConditionType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Priority"))
            {
                this.Priority = sr.ReadInt32("Priority");
            }
            if (sr.Exists("MageGender"))
            {
                sri = sr.ReadObject("MageGender");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.MageGender = (clGender)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        // With no ValueID, MageGender is patched in place, as Gender is.
                        this.MageGender.LoadMod(sri);
                    }
                }
            }
            if (sr.Exists("NeedOriginGroup"))
            {
                eOriginGroup o = eOriginGroup.None;
                s = sr.ReadString("NeedOriginGroup");
                // A missing value sets None, and a value that fails to parse sets the enum's zero
                // value, so a present key always overwrites the field.
                if (!string.IsNullOrEmpty(s)) Enum.TryParse<eOriginGroup>(s, out o);
                this.NeedOriginGroup = o;
            }
        }

        #endregion ===== Load =====

        #region ===== Load Static Init =====
        /// <summary>
        /// Init not serialized fields in static objects from Mod file
        /// </summary>
        /// <param name="data"></param>
        public override void InitMod(string data)
        {
            // Uses the same parsing and root cleanup as LoadMod, but applies InitMod instead.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
					ReadItem ri = null;
                    ri = sr.RootObject.ReadObject("clFlavourText");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            this.InitMod(ri);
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
        /// Init not serialized fields in static objects from Mod tag
        /// </summary>
        /// <param name="sr"></param>
        public override void InitMod(ReadItem sr)
        {
            // Only re-links references and passes data on to existing static list entries. Scalars
            // are not read, no list entries are created, and objects without a ValueID are not
            // patched.
            if (sr == null) return;
            int cnt = 0;
            long objId = 0;
            ReadItem sri = null;
            ReadItem tri = null;
            int n;
            string s = "";
            tri = sr.ReadObject("AbItems");
            if (tri != null)
            {
                foreach (KeyValuePair<string, ReadItem> ffri in tri.Fields)
                {
                    objId = 0;
                    if (ffri.Value.Exists("StaticObjectID")) objId = ffri.Value.ReadInt64("StaticObjectID");
                    if (objId != 0)
                    {
                        clAbilityItem obj = null;
                        // Matching is by static id as in LoadMod; unmatched entries are ignored
                        // here.
                        foreach (clAbilityItem o in this.AbItems) { if (o != null && o.Static_ObjectID == objId) { obj = o; break; } }
                        if (obj != null)
                        {
                            obj.InitMod(ffri.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Gender"))
            {
                sri = sr.ReadObject("Gender");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        // Gender, the stats and MageGender are replaced only through ValueID
                        // lookups in AllStaticObjects.
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.Gender = (clGender)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            if (sr.Exists("MinStats"))
            {
                sri = sr.ReadObject("MinStats");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.MinStats = (clStat)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            if (sr.Exists("MaxStats"))
            {
                sri = sr.ReadObject("MaxStats");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.MaxStats = (clStat)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            tri = sr.ReadObject("Perks");
            if (tri != null)
            {
                foreach (KeyValuePair<string, ReadItem> ffri in tri.Fields)
                {
                    objId = 0;
                    if (ffri.Value.Exists("StaticObjectID")) objId = ffri.Value.ReadInt64("StaticObjectID");
                    if (objId != 0)
                    {
                        clPerkType obj = null;
                        foreach (clPerkType o in this.Perks) { if (o != null && o.Static_ObjectID == objId) { obj = o; break; } }
                        if (obj != null)
                        {
                            obj.InitMod(ffri.Value);
                        }
                    }
                }
            }
            tri = sr.ReadObject("Conditions");
            if (tri != null)
            {
                foreach (KeyValuePair<string, ReadItem> ffri in tri.Fields)
                {
                    objId = 0;
                    if (ffri.Value.Exists("StaticObjectID")) objId = ffri.Value.ReadInt64("StaticObjectID");
                    if (objId != 0)
                    {
                        clConditionType obj = null;
                        foreach (clConditionType o in this.Conditions) { if (o != null && o.Static_ObjectID == objId) { obj = o; break; } }
                        if (obj != null)
                        {
                            obj.InitMod(ffri.Value);
                        }
                    }
                }
            }
            if (sr.Exists("MageGender"))
            {
                sri = sr.ReadObject("MageGender");
                if (sri != null)
                {
                    if (sri.Exists("ValueID")) 
                    { 
                        objId = sri.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId)) this.MageGender = (clGender)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
        }
        #endregion ===== Load Static Init =====

        #region ===== EditorSerialize =====
        /// <summary>
        /// Serialize to xml tag
        /// </summary>
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name. The output is built in a fresh
            // writer, so its set of written hashes starts empty.
            if (tag_name == "") tag_name = "clFlavourText";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Serialize to xml GStringWriter
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clFlavourText";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The ClassID literal lets the static Deserialize confirm that the data belongs to
            // this class before reading any field.
            sw.WriteField("ClassID", 7584899272888242565L);
            // ID, Text and Priority are always written, even when they are zero.
            sw.WriteField("ID", this.ID); //long
            if (this.AbItems != null)
            {
                sw.WriteObject("AbItems"); // List<clAbilityItem>
                sw.WriteField("Count", this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        // A static element is referenced by ObjectID. Any other element gets a
                        // Hash field and, the first time that hash is seen, the full nested object
                        // under the element name. Null elements write nothing, and the reader
                        // leaves that index null.
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbItems[" + i + "].Hash", this.AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                this.AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                // The hash is recorded only after the nested object has been
                                // written.
                                sw.ObjSet.Add(this.AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            sw.WriteField("Text", this.Text_TagID); //long
            if (this.Types != null)
            {
                sw.WriteObject("Types"); // List<eFlavourType>
                sw.WriteField("Count", this.Types.Count);
                for (int i = 0; i < this.Types.Count; i++)
                {
                    // Enum values are written by name.
                    sw.WriteField("Types[" + i + "]", this.Types[i].ToString());

                }
                sw.WriteEndObject("Types");
            }
            if (this.Gender != null)
            {
                if (this.Gender.clGender_ObjectID != 0)
                {
                    sw.WriteField("Gender.ObjectID", this.Gender.clGender_ObjectID);
                }
                else
                {
                    // The Hash field always comes before the body, so the reader can register or
                    // reuse the object by it.
                    sw.WriteField("Gender.Hash", this.Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Gender.GetHashCode()))
                    {
                        this.Gender.Serialize(sw, "Gender");
                        sw.ObjSet.Add(this.Gender.GetHashCode());
                    }
                }
            } // clGender
            if (this.MinStats != null)
            {
                if (this.MinStats.clStat_ObjectID != 0)
                {
                    sw.WriteField("MinStats.ObjectID", this.MinStats.clStat_ObjectID);
                }
                else
                {
                    sw.WriteField("MinStats.Hash", this.MinStats.GetHashCode());
                    if (!sw.ObjSet.Contains(this.MinStats.GetHashCode()))
                    {
                        this.MinStats.Serialize(sw, "MinStats");
                        sw.ObjSet.Add(this.MinStats.GetHashCode());
                    }
                }
            } // clStat
            if (this.MaxStats != null)
            {
                if (this.MaxStats.clStat_ObjectID != 0)
                {
                    sw.WriteField("MaxStats.ObjectID", this.MaxStats.clStat_ObjectID);
                }
                else
                {
                    sw.WriteField("MaxStats.Hash", this.MaxStats.GetHashCode());
                    if (!sw.ObjSet.Contains(this.MaxStats.GetHashCode()))
                    {
                        this.MaxStats.Serialize(sw, "MaxStats");
                        sw.ObjSet.Add(this.MaxStats.GetHashCode());
                    }
                }
            } // clStat
            if (this.Perks != null)
            {
                sw.WriteObject("Perks"); // List<clPerkType>
                sw.WriteField("Count", this.Perks.Count);
                for (int i = 0; i < this.Perks.Count; i++)
                {
                    if (this.Perks[i] != null)
                    {
                        if (this.Perks[i].clPerkType_ObjectID != 0)
                        {
                            sw.WriteField("Perks[" + i + "].ObjectID", this.Perks[i].clPerkType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Perks[" + i + "].Hash", this.Perks[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.Perks[i].GetHashCode()))
                            {
                                this.Perks[i].Serialize(sw, "Perks[" + i + "]");
                                sw.ObjSet.Add(this.Perks[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Perks");
            }
            if (this.Conditions != null)
            {
                sw.WriteObject("Conditions"); // List<clConditionType>
                sw.WriteField("Count", this.Conditions.Count);
                for (int i = 0; i < this.Conditions.Count; i++)
                {
                    if (this.Conditions[i] != null)
                    {
                        if (this.Conditions[i].clConditionType_ObjectID != 0)
                        {
                            sw.WriteField("Conditions[" + i + "].ObjectID", this.Conditions[i].clConditionType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Conditions[" + i + "].Hash", this.Conditions[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.Conditions[i].GetHashCode()))
                            {
                                this.Conditions[i].Serialize(sw, "Conditions[" + i + "]");
                                sw.ObjSet.Add(this.Conditions[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Conditions");
            }
            sw.WriteField("Priority", this.Priority); //int
            if (this.MageGender != null)
            {
                if (this.MageGender.clGender_ObjectID != 0)
                {
                    sw.WriteField("MageGender.ObjectID", this.MageGender.clGender_ObjectID);
                }
                else
                {
                    sw.WriteField("MageGender.Hash", this.MageGender.GetHashCode());
                    if (!sw.ObjSet.Contains(this.MageGender.GetHashCode()))
                    {
                        this.MageGender.Serialize(sw, "MageGender");
                        sw.ObjSet.Add(this.MageGender.GetHashCode());
                    }
                }
            } // clGender
            // NeedOriginGroup is omitted when it is zero; the reader then sets None.
            if ((int)this.NeedOriginGroup != 0) sw.WriteField("NeedOriginGroup", this.NeedOriginGroup.ToString()); // eOriginGroup
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Deserialize object from xml data
        /// </summary>
        public static clFlavourText Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clFlavourText";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
					ReadItem ri = null;
                    ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // A missing tag, or one without fields, returns null after the root is
                        // freed; otherwise a new object is returned.
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clFlavourText obj = new clFlavourText();
                            long classID = (long)ri.ReadInt64("ClassID");
                            // If ClassID differs from this class's literal, the new object is
                            // returned with its constructor defaults and no field is read.
                            if (classID == 7584899272888242565) obj.Deserialize(ri, isStatic);
                            return obj;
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
            // Null is also returned when the text has no root object.
            return null;
        }

        /// <summary>
        /// Deserialize object from xml ReadItem
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Resets lists to empty, genders to null and stats to fresh objects before reading.
            // Any field missing from the data therefore ends up empty or null instead of keeping
            // its previous value, and this reset happens even when sr is null.
            this.AbItems = new List<clAbilityItem>();
            this.Types = new List<eFlavourType>();
            this.Gender = null;
            this.MinStats = new clStat();
            this.MaxStats = new clStat();
            this.Perks = new List<clPerkType>();
            this.Conditions = new List<clConditionType>();
            this.MageGender = null;
            if (sr == null) return;
            int cHash = 0;
            int cnt = 0;
            long objId = 0;
            ReadItem tri = null;
            int n;
            string s = "";
            // With isStatic set, the stored StaticObjectID becomes this object's static id, and
            // the object is registered in AllStaticObjects unless that id is already taken, in
            // which case the earlier object stays registered. The nested Deserialize calls receive
            // the same flag.
            if (sr.Exists("StaticObjectID") && isStatic) { this.clFlavourText_ObjectID = sr.ReadInt64("StaticObjectID"); if (this.clFlavourText_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clFlavourText_ObjectID)) ClassCreator.AllStaticObjects[this.clFlavourText_ObjectID] = this; }
            this.ID = sr.ReadInt64("ID"); //long
            tri = sr.ReadObject("AbItems");
            if (tri != null)
            {
                // Count sizes the list with nulls, and elements are then filled by index.
                cnt = tri.ReadInt32("Count");
                this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                for (int i = 0; i < cnt; i++)
                {
                    // ObjectID entries resolve only through ClassCreator.StaticObjects; an
                    // unregistered id leaves the slot null.
                    if (tri.Exists("AbItems[" + i + "].ObjectID"))
                    {
                        objId = tri.ReadInt64("AbItems[" + i + "].ObjectID");
                        if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                            this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objId];
                    }
                    else if (tri.Exists("AbItems[" + i + "]") || tri.Exists("AbItems[" + i + "].Hash"))
                    {
                        // The hash identifies a shared object within this read. A hash already
                        // mapped in the StringReader reuses that instance; otherwise a new item is
                        // built from the nested object of the same name.
                        cHash = tri.ReadInt32("AbItems[" + i + "].Hash");
                        if (cHash != 0 && tri.StringReader.Exists(cHash))
                        {
                            this.AbItems[i] = (clAbilityItem)tri.StringReader.Objects[cHash];
                        }
                        else
                        {
                            this.AbItems[i] = new clAbilityItem();
                            ReadItem ri = tri.ReadObject("AbItems[" + i + "]");
                            this.AbItems[i].Deserialize(ri, isStatic);
                            // The new object is mapped under its hash only after its own fields
                            // are read. Later elements and fields with the same hash then get this
                            // instance.
                            if (cHash != 0)
                                tri.StringReader.Objects[cHash] = this.AbItems[i];
                        }
                    }
                }
            }
            // Text and ID are read without checking whether they exist.
            this.Text_TagID = sr.ReadInt64("Text"); //long
            tri = sr.ReadObject("Types");
            if (tri != null)
            {
                cnt = tri.ReadInt32("Count");
                this.Types = new List<eFlavourType>(new eFlavourType[cnt]);
                for (int i = 0; i < cnt; i++)
                {
					// Values are parsed by name; an empty value keeps CuriositySnake.
					eFlavourType fld = eFlavourType.CuriositySnake; //0
					s = tri.ReadString("Types[" + i + "]");
					if (!string.IsNullOrEmpty(s)) Enum.TryParse<eFlavourType>(s, out fld);
					this.Types[i] = fld;
                }
            }
            // Gender stays null from the reset above when neither form is present; the default Any
            // is not restored.
            if (sr.Exists("Gender.ObjectID"))
            {
                objId = sr.ReadInt64("Gender.ObjectID");
                if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                    this.Gender = (clGender)ClassCreator.StaticObjects[objId];
            }
            else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
            {
                cHash = sr.ReadInt32("Gender.Hash");
                if (cHash != 0 && sr.StringReader.Exists(cHash))
                {
                    this.Gender = (clGender)sr.StringReader.Objects[cHash];
                }
                else
                {
                    this.Gender = new clGender();
                    ReadItem ri = sr.ReadObject("Gender");
                    this.Gender.Deserialize(ri, isStatic);
                    if (cHash != 0)
                        sr.StringReader.Objects[cHash] = this.Gender;
                }
            }
            // MinStats keeps the fresh object from the reset when the data has no MinStats entry.
            if (sr.Exists("MinStats.ObjectID"))
            {
                objId = sr.ReadInt64("MinStats.ObjectID");
                if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                    this.MinStats = (clStat)ClassCreator.StaticObjects[objId];
            }
            else if (sr.Exists("MinStats") || sr.Exists("MinStats.Hash"))
            {
                cHash = sr.ReadInt32("MinStats.Hash");
                if (cHash != 0 && sr.StringReader.Exists(cHash))
                {
                    this.MinStats = (clStat)sr.StringReader.Objects[cHash];
                }
                else
                {
                    this.MinStats = new clStat();
                    ReadItem ri = sr.ReadObject("MinStats");
                    this.MinStats.Deserialize(ri, isStatic);
                    if (cHash != 0)
                        sr.StringReader.Objects[cHash] = this.MinStats;
                }
            }
            if (sr.Exists("MaxStats.ObjectID"))
            {
                objId = sr.ReadInt64("MaxStats.ObjectID");
                if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                    this.MaxStats = (clStat)ClassCreator.StaticObjects[objId];
            }
            else if (sr.Exists("MaxStats") || sr.Exists("MaxStats.Hash"))
            {
                cHash = sr.ReadInt32("MaxStats.Hash");
                if (cHash != 0 && sr.StringReader.Exists(cHash))
                {
                    this.MaxStats = (clStat)sr.StringReader.Objects[cHash];
                }
                else
                {
                    this.MaxStats = new clStat();
                    ReadItem ri = sr.ReadObject("MaxStats");
                    this.MaxStats.Deserialize(ri, isStatic);
                    if (cHash != 0)
                        sr.StringReader.Objects[cHash] = this.MaxStats;
                }
            }
            tri = sr.ReadObject("Perks");
            if (tri != null)
            {
                cnt = tri.ReadInt32("Count");
                this.Perks = new List<clPerkType>(new clPerkType[cnt]);
                for (int i = 0; i < cnt; i++)
                {
                    if (tri.Exists("Perks[" + i + "].ObjectID"))
                    {
                        objId = tri.ReadInt64("Perks[" + i + "].ObjectID");
                        if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                            this.Perks[i] = (clPerkType)ClassCreator.StaticObjects[objId];
                    }
                    else if (tri.Exists("Perks[" + i + "]") || tri.Exists("Perks[" + i + "].Hash"))
                    {
                        cHash = tri.ReadInt32("Perks[" + i + "].Hash");
                        if (cHash != 0 && tri.StringReader.Exists(cHash))
                        {
                            this.Perks[i] = (clPerkType)tri.StringReader.Objects[cHash];
                        }
                        else
                        {
                            this.Perks[i] = new clPerkType();
                            ReadItem ri = tri.ReadObject("Perks[" + i + "]");
                            this.Perks[i].Deserialize(ri, isStatic);
                            if (cHash != 0)
                                tri.StringReader.Objects[cHash] = this.Perks[i];
                        }
                    }
                }
            }
            tri = sr.ReadObject("Conditions");
            if (tri != null)
            {
                cnt = tri.ReadInt32("Count");
                this.Conditions = new List<clConditionType>(new clConditionType[cnt]);
                for (int i = 0; i < cnt; i++)
                {
                    if (tri.Exists("Conditions[" + i + "].ObjectID"))
                    {
                        objId = tri.ReadInt64("Conditions[" + i + "].ObjectID");
                        if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                            this.Conditions[i] = (clConditionType)ClassCreator.StaticObjects[objId];
                    }
                    else if (tri.Exists("Conditions[" + i + "]") || tri.Exists("Conditions[" + i + "].Hash"))
                    {
                        cHash = tri.ReadInt32("Conditions[" + i + "].Hash");
                        if (cHash != 0 && tri.StringReader.Exists(cHash))
                        {
                            this.Conditions[i] = (clConditionType)tri.StringReader.Objects[cHash];
                        }
                        else
                        {
                            this.Conditions[i] = new clConditionType();
                            ReadItem ri = tri.ReadObject("Conditions[" + i + "]");
                            this.Conditions[i].Deserialize(ri, isStatic);
                            if (cHash != 0)
                                tri.StringReader.Objects[cHash] = this.Conditions[i];
                        }
                    }
                }
            }
            // Priority is read without an existence check, unlike the ObjectID and Hash forms
            // above.
            this.Priority = sr.ReadInt32("Priority"); //int
            if (sr.Exists("MageGender.ObjectID"))
            {
                objId = sr.ReadInt64("MageGender.ObjectID");
                if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                    this.MageGender = (clGender)ClassCreator.StaticObjects[objId];
            }
            else if (sr.Exists("MageGender") || sr.Exists("MageGender.Hash"))
            {
                cHash = sr.ReadInt32("MageGender.Hash");
                if (cHash != 0 && sr.StringReader.Exists(cHash))
                {
                    this.MageGender = (clGender)sr.StringReader.Objects[cHash];
                }
                else
                {
                    this.MageGender = new clGender();
                    ReadItem ri = sr.ReadObject("MageGender");
                    this.MageGender.Deserialize(ri, isStatic);
                    if (cHash != 0)
                        sr.StringReader.Objects[cHash] = this.MageGender;
                }
            }
			// A missing or empty NeedOriginGroup gives None.
			eOriginGroup needGroup = eOriginGroup.None; //0
			s = sr.ReadString("NeedOriginGroup");
			if (!string.IsNullOrEmpty(s)) Enum.TryParse<eOriginGroup>(s, out needGroup);
            this.NeedOriginGroup = needGroup;
        }
        #endregion
    }
}
