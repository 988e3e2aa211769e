/*
 * Holds one selectable option (the abilities that raise it in Archetypes and lower it in
 * Antitypes, a consent value, an optional skill check, a log text and flags) with the logic that
 * scores it and the code that stores it. FindSpecialists fills Specialists with each group
 * member's chance, and CountOption then sums script powers and takes its Chance from the best
 * Specialists entry, so FindSpecialists must run first for options with a skill check. Storage
 * uses fixed-order binary, tagged binary read through the static ReadField table, FSItem records
 * and GStringWriter text, and LoadMod and InitMod patch an option in place. Referenced objects are
 * stored as a static id, or under a per-stream hash that is written only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine {
    /// <summary>
    /// Every reference field (both ability lists, SkillCheckType and LogText) is written in each
    /// format in one of three ways: a null marker, the target's static object id, or a per-stream
    /// hash followed by the body the first time that hash is met. Shared and repeated objects
    /// therefore keep their identity when read back.
    /// </summary>
    public class clOption :ISerializeBin{

        /// <summary>
        /// Raised with the new instance at the end of the parameterless constructor, after field
        /// initializers have run, so a handler sees default values. The copy constructor used by
        /// Clone does not raise it. DeserializeObject and Deserialize raise it before any field is
        /// read, because they construct through the parameterless constructor.
        /// </summary>
        public static Action<clOption> OnObjectCreated;
        /// <summary>
        /// Static id of this option. Only the text Deserialize sets it, and only with isStatic.
        /// None of the serializers in this class write it.
        /// </summary>
        public long clOption_ObjectID;
        /// <summary>
        /// Reader table for the tagged binary format, shared by all instances and filled once by
        /// the static constructor. Each field's reader is stored under two keys: the key written
        /// first in each field record, and a key built from the field's name and type.
        /// DeserializeFieldVersionSafe can therefore fall back from one key to the other.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DReadclOptionField> ReadField = new System.Collections.Generic.Dictionary<string, DReadclOptionField>();
        /// <summary>
        /// Stored as its int value in both binary formats and as its name in the text formats,
        /// where the Leader value is not written at all.
        /// </summary>
        public eOptionConsent Consent;
        /// <summary>
        /// Scratch results of the last FindSpecialists call, with one entry per group member, read
        /// by GetHighestPriorityAbility. Not serialized, not copied by CopyFrom or the copy
        /// constructor, and not emptied by Clear.
        /// </summary>
        public List<clAbilityMod> Specialists = new List<clAbilityMod>();
        public clOption PrototypeObject = null;
        /// <summary>
        /// Identity hash used by GetHashCode and as the per-stream object key. The parameterless
        /// constructor assigns it; the copy constructor leaves it at 0, so HashID assigns one on
        /// first read.
        /// </summary>
        private int hashID;
        /// <summary>
        /// Hashing by HashID instead of by field values makes two options with equal contents
        /// distinct keys. The ObjSet sets in the savers and writers rely on this to store each
        /// instance once.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Interlocked.Exchange makes the store atomic. The value comes from ClassCreator.NewHash,
        /// the same source the constructor uses.
        /// </summary>
        public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
        /// <summary>
        /// Falls back to a fixed text when there is no LogText; otherwise it uses LogText's own
        /// text.
        /// </summary>
        public override string ToString()
        {
            return LogText != null ? LogText.ToString() : "No option description";
        }
        /// <summary>
        /// Rebuilds Specialists for a group: one clAbilityMod per member, in group order, whose
        /// AbilityData carries the member and whose Chance is the member's skill chance. Without a
        /// SkillCheckType every member gets 100. With AddDifficulty set, Difficulty raises the
        /// checked level: SkillLevel 3 with Difficulty 2 asks GetSkillChance for level 5, and
        /// without the flag for level 3. An empty group leaves Specialists empty, so
        /// GetHighestChance later returns 0 for a skill-check option.
        /// </summary>
        public void FindSpecialists(List<clCharacter> Group, int Difficulty = 0) {

            // Clearing first keeps entries from an earlier group from competing with the current
            // group in GetHighestPriorityAbility.
            Specialists.Clear();

            foreach (clCharacter member in Group) {

                // 100 is kept when the option has no skill check; GetHighestChance ignores
                // Specialists in that case anyway.
                int resultchance = 100;

                if (this.SkillCheckType != null) {
                    resultchance = member.GetSkillChance(this.SkillCheckType.SkillType, this.SkillLevel + (AddDifficulty ? Difficulty : 0));
                }

                // Each entry's Chance feeds GetHighestPriorityAbility, which only considers
                // entries whose Safe flag is true; this initializer does not set Safe.
                this.Specialists.Add(new clAbilityMod() { AbilityData = new clScriptData() { CharacterMain = member }, Chance = resultchance });

            }

        }
        /// <summary>
        /// Контор хода
        /// </summary>
        public clChosenOption CountOption(clCharacter Character) {


            // The result carries this option and the character. PositivePerks, NegativePerks and
            // BonusPriority are filled from the two lists below, and Chance is set last.
            clChosenOption chosenobj = new clChosenOption();

            chosenobj.Character = Character;
            chosenobj.Option = this;

            // Character.GetRunScriptsList decides which Archetypes apply to this character. Each
            // returned item adds its AbilityItem.Power to BonusPriority, and items owned by a
            // clPerkType also list that perk as positive. Cast throws on a null list, so
            // Archetypes and Antitypes must be non-null here, even though the readers can set them
            // to null.
            var resultA = Character.GetRunScriptsList( Archetypes.Cast<IAbility>().ToArray());

            foreach (var item in resultA)
            {
                clPerkType clPerkType = item.Owner as clPerkType;
                if (clPerkType != null)
                {
                    chosenobj.PositivePerks.Add(clPerkType);
                }
                // Power counts for every returned item, whether or not a perk owns it.
                chosenobj.BonusPriority += item.AbilityItem.Power;
            }

            // Antitypes mirror Archetypes but subtract. For example, archetype powers 3 and 2 with
            // one antitype of power 4 change BonusPriority by +3 +2 -4 = +1.
            var resultD = Character.GetRunScriptsList(Antitypes.Cast<IAbility>().ToArray());

            foreach (var item in resultD)
            {
                clPerkType clPerkType = item.Owner as clPerkType;
                if (clPerkType != null)
                {
                    chosenobj.NegativePerks.Add(clPerkType);
                }
                chosenobj.BonusPriority -= item.AbilityItem.Power;
            }

            // Chance comes from Specialists as the last FindSpecialists call left them. Calling
            // this before FindSpecialists, or after running it for another group, gives a stale or
            // zero chance.
            chosenobj.Chance = GetHighestChance();

            return chosenobj;
        }
        /// <summary>
        ///  Возвращает Аюилку с накрутками.
        /// </summary>
        private clAbilityMod GetHighestPriorityAbility() {

            // When entries tie, OrderByDescending keeps their original order, so the earliest
            // group member wins: chances 40, 70 and 70, all with Safe set, return the first 70. No
            // entries, or none with Safe set, give null.
            if (Specialists.Count > 0)
            {
                // Filtering happens before ordering, so a higher chance on an entry without Safe
                // never wins.
                var result = Specialists.FindAll(x => x.Safe).OrderByDescending(x => x.Chance).ToList();

                return result.Count > 0 ? result[0] : null;
            }
            else return null;
        }

        /// <summary>
        /// Возвращает шанс выполнения действия с накрутками.
        /// </summary>
        private int GetHighestChance() {

            // With a skill check, the chance of the best specialist with Safe set is used. Without
            // one, a battle option returns DangerRisk (Battle true with DangerRisk 35 gives 35)
            // and any other option returns 100.
            if (this.SkillCheckType != null)
            {
                clAbilityMod maxability = this.GetHighestPriorityAbility();
                // No usable specialist yields 0, not the 100 that an option without a skill check
                // gives.
                return maxability != null ? maxability.Chance : 0;
            }
            else
            {
                return Battle ? DangerRisk : 100;
            }
        }
        /// <summary>
        /// Runs the scripts of both lists for the character, Archetypes first, each with its own
        /// fresh clScriptData. Nothing is returned, so only the side effects of
        /// Character.RunScripts matter. As in CountOption, both lists must be non-null.
        /// </summary>
        public void OpenPerks(clCharacter Character) {

            clScriptData scriptdata = new clScriptData();

            Character.RunScripts(Archetypes.Cast<IAbility>().ToList(), scriptdata);

            clScriptData scriptdata2 = new clScriptData();

            Character.RunScripts(Antitypes.Cast<IAbility>().ToList(), scriptdata2);
        }
        /// <summary>
        /// Kept only in memory: no serializer, CopyFrom or the copy constructor carries it.
        /// </summary>
        public string EditorObjectName { get; set; }
        /// <summary>
        /// This class reads the same member from the abilities, skill check and log text it
        /// references; a nonzero value there means an id is written instead of the body.
        /// </summary>
        public long Static_ObjectID
        {
            get
            {
                return clOption_ObjectID ;
            }
        }
        /// <summary>
        /// Runs once before the class is first used and registers one reader per serialized field
        /// in ReadField. Each block computes the name-and-type key into fieldHash, stores the
        /// reader under the key that SerializeBinVersionSafe writes first, then aliases the same
        /// delegate under fieldHash. Both keys must stay identical to what SerializeBinVersionSafe
        /// writes, or fields fall through to the skip path.
        /// </summary>
        static clOption() {
            string fieldHash = "";
            {
                string fName = "Archetypes";
                fieldHash = Utils.GetHash(fName, "List<clAbility>");
                // Reads a list. A count of -1 means a null list; otherwise each element starts
                // with an int tag. Tag -1 is a null element, and -2 is followed by a long static
                // id resolved through ClassCreator.StaticObjects, where 0 or an unknown id gives
                // null. Any other tag is the writer's per-stream object hash.
                ReadField[Utils.GetHash(4899561423233345997L, 6558119227042850098L)] = (br, obj) =>
                {
                    int _tag = 0;
                    int _cnt = 0;
                    _cnt = br.ReadInt32();
                    if (_cnt == -1)
                        obj.Archetypes = null;
                    else
                    {
                        obj.Archetypes = new List<clAbility>();
                        for (int _i = 0; _i < _cnt; _i++)
                        {
                            _tag = br.ReadInt32();
                            if (_tag == -1)
                                obj.Archetypes.Add(null);
                            else if (_tag == -2)
                            {
                                long tmpStaticObjID2 = br.ReadInt64();
                                // Id 0 is treated as no object without a lookup, matching the
                                // writers, which use -2 only for nonzero ids.
                                if (tmpStaticObjID2 != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID2))
                                    obj.Archetypes.Add((clAbility)ClassCreator.StaticObjects[tmpStaticObjID2]);
                                else
                                    obj.Archetypes.Add(null);
                            }
                            else
                            {
                                // A tag already seen by this reader returns the same instance, so
                                // two references written to one object come back as one shared
                                // object.
                                if (br.ContainReadObject(_tag))
                                    obj.Archetypes.Add((clAbility)br.GetReadObject(_tag));
                                else
                                {
                                    // A first-seen tag is followed by the type name and then the
                                    // object's own tagged record. ClassCreator.Create builds the
                                    // object by that name, and a result that is not a clAbility is
                                    // added as null.
                                    clAbility o = ClassCreator.Create(br.ReadString()) as clAbility;
                                    if (o != null)
                                    {
                                        // Registering before the body is read lets references back
                                        // to this object from inside its own data resolve to it,
                                        // rather than start another read.
                                        br.AddToReadObject(_tag, o);
                                        o.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Archetypes.Add(o);
                                }
                            }
                        }
                    }
                };
                // The same delegate under the name-and-type key, used when the first key in a
                // record does not match.
                ReadField[fieldHash] = ReadField[Utils.GetHash(4899561423233345997L, 6558119227042850098L)];
            }
            {
                string fName = "Antitypes";
                fieldHash = Utils.GetHash(fName, "List<clAbility>");
                // The same list reader as for Archetypes, filling Antitypes.
                ReadField[Utils.GetHash(7999264060944071894L, 6558119227042850098L)] = (br, obj) =>
                {
                    int _tag = 0;
                    int _cnt = 0;
                    _cnt = br.ReadInt32();
                    if (_cnt == -1)
                        obj.Antitypes = null;
                    else
                    {
                        obj.Antitypes = new List<clAbility>();
                        for (int _i = 0; _i < _cnt; _i++)
                        {
                            _tag = br.ReadInt32();
                            if (_tag == -1)
                                obj.Antitypes.Add(null);
                            else if (_tag == -2)
                            {
                                long tmpStaticObjID2 = br.ReadInt64();
                                if (tmpStaticObjID2 != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID2))
                                    obj.Antitypes.Add((clAbility)ClassCreator.StaticObjects[tmpStaticObjID2]);
                                else
                                    obj.Antitypes.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(_tag))
                                    obj.Antitypes.Add((clAbility)br.GetReadObject(_tag));
                                else
                                {
                                    clAbility o = ClassCreator.Create(br.ReadString()) as clAbility;
                                    if (o != null)
                                    {
                                        br.AddToReadObject(_tag, o);
                                        o.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Antitypes.Add(o);
                                }
                            }
                        }
                    }
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(7999264060944071894L, 6558119227042850098L)];
            }
            {
                string fName = "Consent";
                fieldHash = Utils.GetHash(fName, "eOptionConsent");
                ReadField[Utils.GetHash(3170264153391259562L, 1729093984661949484L)] = (br, obj) =>
                {
                    // The int is cast without a range check, so a value outside the enum's members
                    // is kept as an undefined eOptionConsent.
                    obj.Consent = (eOptionConsent)br.ReadInt32();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(3170264153391259562L, 1729093984661949484L)];
            }
            {
                string fName = "SkillCheckType";
                fieldHash = Utils.GetHash(fName, "clSkillCheckType");
                // Single-reference version of the list element reader: -1 means null, -2 a static
                // id, and any other tag a per-stream hash that is read once and then shared.
                ReadField[Utils.GetHash(8646194072392134088L, 4610217280742529655L)] = (br, obj) =>
                {
                    int _tag = 0;
                    _tag = br.ReadInt32();
                    if (_tag == -1)
                        obj.SkillCheckType = null;
                    else if (_tag == -2)
                    {
                        long tmpStaticObjID2 = br.ReadInt64();
                        if (tmpStaticObjID2 != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID2))
                            obj.SkillCheckType = (clSkillCheckType)ClassCreator.StaticObjects[tmpStaticObjID2];
                        else
                            obj.SkillCheckType = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(_tag))
                            obj.SkillCheckType = (clSkillCheckType)br.GetReadObject(_tag);
                        else
                        {
                            obj.SkillCheckType = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
                            if (obj.SkillCheckType != null)
                            {
                                br.AddToReadObject(_tag, obj.SkillCheckType);
                                obj.SkillCheckType.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(8646194072392134088L, 4610217280742529655L)];
            }
            {
                string fName = "SkillLevel";
                fieldHash = Utils.GetHash(fName, "int");
                ReadField[Utils.GetHash(2299178101881847098L, 1L)] = (br, obj) =>
                {
                    // Scalar fields read their value directly; they do not need the record's end
                    // position, which DeserializeFieldVersionSafe has already consumed.
                    obj.SkillLevel = br.ReadInt32();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(2299178101881847098L, 1L)];
            }
            {
                string fName = "AddDifficulty";
                fieldHash = Utils.GetHash(fName, "bool");
                ReadField[Utils.GetHash(7490232280242735605L, 3L)] = (br, obj) =>
                {
                    obj.AddDifficulty = br.ReadBool();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(7490232280242735605L, 3L)];
            }
            {
                string fName = "LogText";
                fieldHash = Utils.GetHash(fName, "clLogText");
                ReadField[Utils.GetHash(5121710636551954138L, 8199850047908134552L)] = (br, obj) =>
                {
                    int _tag = 0;
                    _tag = br.ReadInt32();
                    if (_tag == -1)
                        obj.LogText = null;
                    else if (_tag == -2)
                    {
                        long tmpStaticObjID2 = br.ReadInt64();
                        if (tmpStaticObjID2 != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID2))
                            obj.LogText = (clLogText)ClassCreator.StaticObjects[tmpStaticObjID2];
                        else
                            obj.LogText = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(_tag))
                            obj.LogText = (clLogText)br.GetReadObject(_tag);
                        else
                        {
                            obj.LogText = ClassCreator.Create(br.ReadString()) as clLogText;
                            if (obj.LogText != null)
                            {
                                br.AddToReadObject(_tag, obj.LogText);
                                obj.LogText.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(5121710636551954138L, 8199850047908134552L)];
            }
            {
                string fName = "Default";
                fieldHash = Utils.GetHash(fName, "bool");
                ReadField[Utils.GetHash(1146258066824905395L, 3L)] = (br, obj) =>
                {
                    obj.Default = br.ReadBool();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(1146258066824905395L, 3L)];
            }
            {
                string fName = "Preferred";
                fieldHash = Utils.GetHash(fName, "bool");
                ReadField[Utils.GetHash(4028561181009920027L, 3L)] = (br, obj) =>
                {
                    obj.Preferred = br.ReadBool();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(4028561181009920027L, 3L)];
            }
            {
                string fName = "DangerRisk";
                fieldHash = Utils.GetHash(fName, "int");
                ReadField[Utils.GetHash(2255064993467032617L, 1L)] = (br, obj) =>
                {
                    obj.DangerRisk = br.ReadInt32();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(2255064993467032617L, 1L)];
            }
            {
                string fName = "SpellSafety";
                fieldHash = Utils.GetHash(fName, "int");
                ReadField[Utils.GetHash(1722745682689187298L, 1L)] = (br, obj) =>
                {
                    obj.SpellSafety = br.ReadInt32();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(1722745682689187298L, 1L)];
            }
            {
                string fName = "Battle";
                fieldHash = Utils.GetHash(fName, "bool");
                ReadField[Utils.GetHash(4915941733101878042L, 3L)] = (br, obj) =>
                {
                    obj.Battle = br.ReadBool();
                };
                ReadField[fieldHash] = ReadField[Utils.GetHash(4915941733101878042L, 3L)];
            }
        }
        /// <summary>
        /// Abilities whose scripts raise BonusPriority in CountOption. The list starts empty;
        /// deserialization can replace it with null when the stream holds a count of -1.
        /// </summary>
        public List<clAbility> Archetypes = new List <clAbility>();
        /// <summary>
        /// Abilities whose scripts lower BonusPriority in CountOption; the same null rule as
        /// Archetypes applies.
        /// </summary>
        public List<clAbility> Antitypes = new List <clAbility>();
        /// <summary>
        /// Takes the target object as a parameter because the table is static and shared by all
        /// instances.
        /// </summary>
        private delegate void DReadclOptionField(GBufferReader br, clOption obj);
        /// <summary>
        /// When null, FindSpecialists gives every member 100, and GetHighestChance uses Battle and
        /// DangerRisk instead of specialists.
        /// </summary>
        public clSkillCheckType SkillCheckType = null;
        /// <summary>
        /// Base level passed to GetSkillChance; AddDifficulty decides whether FindSpecialists adds
        /// its Difficulty on top.
        /// </summary>
        public int SkillLevel = 0;
        public bool AddDifficulty = false;
        public clLogText LogText = null;
        public bool Default = false;
        public bool Preferred = false;
        /// <summary>
        /// Returned as the chance by GetHighestChance for a battle option without a skill check.
        /// </summary>
        public int DangerRisk = 0;
        /// <summary>
        /// A new option starts at 3, while Clear sets 0. Save omits the field when it is 0.
        /// </summary>
        public int SpellSafety = 3;
        public bool Battle = false;
        /// <summary>
        /// Gets a fresh identity hash before OnObjectCreated runs, so a handler can already use
        /// GetHashCode.
        /// </summary>
        public clOption() {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
        }
        ~clOption()
        {
        }
        /// <summary>
        /// Shallow copy of the serialized fields. The lists themselves are shared, so adding to or
        /// clearing this Archetypes also changes obj's list, and referenced objects are shared too.
        /// A null obj leaves this unchanged. The static id, Specialists, EditorObjectName and
        /// identity hash are not copied.
        /// </summary>
        public void CopyFrom(clOption obj)
        {
            if (obj == null)
                return;
            Archetypes = obj.Archetypes;
            Antitypes = obj.Antitypes;
            Consent = obj.Consent;
            SkillCheckType = obj.SkillCheckType;
            SkillLevel = obj.SkillLevel;
            AddDifficulty = obj.AddDifficulty;
            LogText = obj.LogText;
            Default = obj.Default;
            Preferred = obj.Preferred;
            DangerRisk = obj.DangerRisk;
            SpellSafety = obj.SpellSafety;
            Battle = obj.Battle;
        }

        /// <summary>
        /// Copies into new list instances holding the same element references, so list changes stay
        /// separate but element objects are shared. Every non-null element is added as is, whether
        /// or not its id is in ClassCreator.StaticObjects. A null source list stays null, and a
        /// null obj gives an option with field defaults. This constructor neither assigns an
        /// identity hash nor raises OnObjectCreated.
        /// </summary>
        public clOption(clOption obj)
        {
            if (obj == null)
                return;
            if (obj.Archetypes != null)
            {
                Archetypes = new List<clAbility>();
                for (int i = 0; i < obj.Archetypes.Count; i++)
                {
                    if (obj.Archetypes[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Archetypes[i].Static_ObjectID))
                        {
                            Archetypes.Add(obj.Archetypes[i]);
                        }
                        else
                        {
                            Archetypes.Add(obj.Archetypes[i]);
                        }
                    }
                    else
                        Archetypes.Add(null);
                }
            }
            else
                Archetypes = null;
            if (obj.Antitypes != null)
            {
                Antitypes = new List<clAbility>();
                for (int i = 0; i < obj.Antitypes.Count; i++)
                {
                    if (obj.Antitypes[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Antitypes[i].Static_ObjectID))
                        {
                            Antitypes.Add(obj.Antitypes[i]);
                        }
                        else
                        {
                            Antitypes.Add(obj.Antitypes[i]);
                        }
                    }
                    else
                        Antitypes.Add(null);
                }
            }
            else
                Antitypes = null;
            Consent = obj.Consent;
            // After the copy, SkillCheckType and LogText are shared references in both branches.
            if (obj.SkillCheckType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.SkillCheckType.Static_ObjectID))
                {
                    SkillCheckType = obj.SkillCheckType;
                }
                else
                {
                    SkillCheckType = obj.SkillCheckType;
                }
            }
            else
                SkillCheckType = null;
            SkillLevel = obj.SkillLevel;
            AddDifficulty = obj.AddDifficulty;
            if (obj.LogText != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.LogText.Static_ObjectID))
                {
                    LogText = obj.LogText;
                }
                else
                {
                    LogText = obj.LogText;
                }
            }
            else
                LogText = null;
            Default = obj.Default;
            Preferred = obj.Preferred;
            DangerRisk = obj.DangerRisk;
            SpellSafety = obj.SpellSafety;
            Battle = obj.Battle;
        }

        /// <summary>
        /// Resets the serialized fields in place. Lists are emptied rather than replaced, so a list
        /// shared through CopyFrom is emptied for its other owner too. SkillCheckType and LogText
        /// stay referenced and are cleared through their own Clear, which changes those objects for
        /// anyone else holding them. Consent goes to Leader and the numbers to 0, including
        /// SpellSafety.
        /// </summary>
        public void Clear()
        {
            if (Archetypes != null)
            {
              Archetypes.Clear();
            }
            if (Antitypes != null)
            {
                Antitypes.Clear();
            }
            Consent = eOptionConsent.Leader;
            if (SkillCheckType != null)
                SkillCheckType.Clear();
            SkillLevel = 0;
            AddDifficulty = false;
            if (LogText != null)
                LogText.Clear();
            Default = false;
            Preferred = false;
            DangerRisk = 0;
            SpellSafety = 0;
            Battle = false;
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone has its own lists but shares element
        /// objects, and gets its identity hash on first use.
        /// </summary>
        public clOption Clone()
        {
            return (new clOption(this));
        }

        /// <summary>
        /// Overwrites the file with the fixed-order binary form. SerializeToBinFileZip stores the
        /// same bytes passed through Utils.CompressData, which DeserializeFromBinFileZip
        /// decompresses when reading.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()) );
        }
        /// <summary>
        /// A new writer per call means its saved-object set starts empty, so every non-static child
        /// is written in full once per call.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray() );
            }
        }

        /// <summary>
        /// Writes the class name, then every field in one fixed order with no names or sizes.
        /// DeserializeBin reads positionally in the same order, so adding, removing or reordering a
        /// field here breaks reading existing data unless DeserializeBin changes the same way.
        /// Callers of DeserializeBin(GBufferReader) must already have read the leading name, as the
        /// byte[] overloads do.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clOption");

            if (Archetypes == null)
                bw.Write(-1);
            else
            {
                bw.Write(Archetypes.Count);
                for (int _i = 0; _i < Archetypes.Count; _i++)
                {
                    // Reference encoding shared by every child: -1 for null, or -2 followed by a
                    // long static id when the child has one. Otherwise the child's int HashID is
                    // written, followed by the child's full body only the first time this writer
                    // meets that hash.
                    if (Archetypes[_i] == null)
                        bw.Write(-1);
                    else if (Archetypes[_i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Archetypes[_i].Static_ObjectID);
                    }
                    else
                    {
                        int hashObj = Archetypes[_i].HashID;
                        bw.Write(hashObj);
                        // The hash is recorded before the child is written, so if the child leads
                        // back to itself, the inner reference is written as a hash only.
                        if (!bw.ContainSavedObject(hashObj))
                        {
                            bw.AddToSaveObject(hashObj);
                            Archetypes[_i].SerializeBin(bw);
                        }
                    }
                }
            }

            if (Antitypes == null)
                bw.Write(-1);
            else
            {
                bw.Write(Antitypes.Count);
                for (int _i = 0; _i < Antitypes.Count; _i++)
                {
                    if (Antitypes[_i] == null)
                        bw.Write(-1);
                    else if (Antitypes[_i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Antitypes[_i].Static_ObjectID);
                    }
                    else
                    {
                        int hashObj = Antitypes[_i].HashID;
                        bw.Write(hashObj);
                        if (!bw.ContainSavedObject(hashObj))
                        {
                            bw.AddToSaveObject(hashObj);
                            Antitypes[_i].SerializeBin(bw);
                        }
                    }
                }
            }

            // Stored as the enum's int value, so renumbering the eOptionConsent members changes
            // what stored data means.
            bw.Write((int)Consent);

            if (SkillCheckType == null)
                bw.Write( -1);
            else if (SkillCheckType.Static_ObjectID != 0)
            {
                bw.Write( -2);
                bw.Write( SkillCheckType.Static_ObjectID);
            }
            else
            {
                // SkillCheckType and LogText use the same three-way reference encoding as list
                // elements.
                int hashObj = SkillCheckType.HashID;
                bw.Write(hashObj);
                if (!bw.ContainSavedObject(hashObj))
                {
                    bw.AddToSaveObject(hashObj);
                    SkillCheckType.SerializeBin(bw);
                }
            }

            // SkillLevel and AddDifficulty sit between the two single references, and
            // DeserializeBin must read them at the same point.
            bw.Write(SkillLevel);
            bw.Write(AddDifficulty);

            if (LogText == null)
                bw.Write( -1);
            else if (LogText.Static_ObjectID != 0)
            {
                bw.Write( -2);
                bw.Write( LogText.Static_ObjectID);
            }
            else
            {
                int hashObj = LogText.HashID;
                bw.Write(hashObj);
                if (!bw.ContainSavedObject(hashObj))
                {
                    bw.AddToSaveObject(hashObj);
                    LogText.SerializeBin(bw);
                }
            }

            bw.Write(Default);
            bw.Write(Preferred);
            bw.Write(DangerRisk);
            bw.Write(SpellSafety);
            bw.Write(Battle);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Tagged form: the class name, a field count, then one record per field holding a key
        /// string, a name-and-type key string, an int end position and the value. A reader can
        /// match fields by key and use the end position to jump over fields it does not know.
        /// countField must equal the number of field records written below, twelve, because
        /// DeserializeBinVersionSafe reads exactly that many.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clOption");
            int countField = 12;
            bw.Write(countField);

            bw.Write( Utils.GetHash(4899561423233345997L, 6558119227042850098L)); //Hash Field
            bw.Write( Utils.GetHash("Archetypes","List<clAbility>")); //Hash Type Field
            // The slot is first filled with its own position as a placeholder and patched once the
            // value is written. If the slot sits at 100 and the value ends at 140, 140 is written
            // at 100 and writing resumes at 140.
            int posSize = bw.Position;
            bw.Write(posSize);

            if (Archetypes == null)
                bw.Write(-1);
            else
            {
                bw.Write(Archetypes.Count);
                for (int _i = 0; _i < Archetypes.Count; _i++)
                {
                    if (Archetypes[_i] == null)
                        bw.Write(-1);
                    else if (Archetypes[_i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Archetypes[_i].Static_ObjectID);
                    }
                    else
                    {
                        int hashObj = Archetypes[_i].HashID;
                        bw.Write(hashObj);
                        if (!bw.ContainSavedObject(hashObj))
                        {
                            bw.AddToSaveObject(hashObj);
                            // Children are written in the tagged form too, matching the readers in
                            // the static constructor, which call DeserializeBinVersionSafe on new
                            // children.
                            Archetypes[_i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Back-patch: remember where the field ended, return to the slot, write that end
            // position there, then move back to the end before the next field.
            int newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(7999264060944071894L, 6558119227042850098L)); //Hash Field
            bw.Write( Utils.GetHash("Antitypes","List<clAbility>")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);

            if (Antitypes == null)
                bw.Write(-1);
            else
            {
                bw.Write(Antitypes.Count);
                for (int _i = 0; _i < Antitypes.Count; _i++)
                {
                    if (Antitypes[_i] == null)
                        bw.Write(-1);
                    else if (Antitypes[_i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Antitypes[_i].Static_ObjectID);
                    }
                    else
                    {
                        int hashObj = Antitypes[_i].HashID;
                        bw.Write(hashObj);
                        if (!bw.ContainSavedObject(hashObj))
                        {
                            bw.AddToSaveObject(hashObj);
                            Antitypes[_i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(3170264153391259562L, 1729093984661949484L)); //Hash Field
            bw.Write( Utils.GetHash("Consent","eOptionConsent")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write((int)Consent);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(8646194072392134088L, 4610217280742529655L)); //Hash Field
            bw.Write( Utils.GetHash("SkillCheckType","clSkillCheckType")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);

            if (SkillCheckType == null)
                bw.Write(-1);
            else if (SkillCheckType.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(SkillCheckType.Static_ObjectID);
            }
            else
            {
                int hashObj = SkillCheckType.HashID;
                bw.Write(hashObj);
                if (!bw.ContainSavedObject(hashObj))
                {
                    bw.AddToSaveObject(hashObj);
                    SkillCheckType.SerializeBinVersionSafe(bw);
                }
            }
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(2299178101881847098L, 1L)); //Hash Field
            bw.Write( Utils.GetHash("SkillLevel","int")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(SkillLevel);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(7490232280242735605L, 3L)); //Hash Field
            bw.Write( Utils.GetHash("AddDifficulty","bool")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(AddDifficulty);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(5121710636551954138L, 8199850047908134552L)); //Hash Field
            bw.Write( Utils.GetHash("LogText","clLogText")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);

            if (LogText == null)
                bw.Write(-1);
            else if (LogText.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(LogText.Static_ObjectID);
            }
            else
            {
                int hashObj = LogText.HashID;
                bw.Write(hashObj);
                if (!bw.ContainSavedObject(hashObj))
                {
                    bw.AddToSaveObject(hashObj);
                    LogText.SerializeBinVersionSafe(bw);
                }
            }
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(1146258066824905395L, 3L)); //Hash Field
            bw.Write( Utils.GetHash("Default","bool")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(Default);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(4028561181009920027L, 3L)); //Hash Field
            bw.Write( Utils.GetHash("Preferred","bool")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(Preferred);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(2255064993467032617L, 1L)); //Hash Field
            bw.Write( Utils.GetHash("DangerRisk","int")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(DangerRisk);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(1722745682689187298L, 1L)); //Hash Field
            bw.Write( Utils.GetHash("SpellSafety","int")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(SpellSafety);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;

            bw.Write( Utils.GetHash(4915941733101878042L, 3L)); //Hash Field
            bw.Write( Utils.GetHash("Battle","bool")); //Hash Type Field
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(Battle);
            newPosSize = bw.Position;
            bw.Position = posSize;
            bw.Write(newPosSize);
            bw.Position = newPosSize;
        }

        /// <summary>
        /// Does nothing when the file is missing, leaving current values untouched and reporting
        /// nothing.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading class name without comparing it to clOption, then reads the fields
        /// positionally.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public void DeserializeBinZip(byte[] data)
        {
            byte[] ar = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ar, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to be just past the class name, and mirrors SerializeBin step by
        /// step. Nested children are also read with DeserializeBin, and each first-seen tag is
        /// followed by a type name that ClassCreator.Create uses to build the instance.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int _tag = 0;
            int _cnt = 0;
            _cnt = br.ReadInt32();
            if (_cnt == -1)
                Archetypes = null;
            else
            {
                Archetypes = new List<clAbility>();
                for (int _i = 0; _i < _cnt; _i++)
                {
                    _tag = br.ReadInt32();
                    if (_tag == -1)
                        Archetypes.Add(null);
                    else if (_tag == -2)
                    {
                        long tmpStaticObjID = br.ReadInt64();
                        if (tmpStaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID))
                            Archetypes.Add((clAbility)ClassCreator.StaticObjects[tmpStaticObjID]);
                        else
                            Archetypes.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(_tag))
                            Archetypes.Add((clAbility)br.GetReadObject(_tag));
                        else
                        {
                            // Registered before its body is read, as in the tagged readers, so a
                            // reference back to it inside its own data resolves to this instance.
                            clAbility o = ClassCreator.Create(br.ReadString()) as clAbility;
                            if (o != null)
                            {
                                br.AddToReadObject(_tag, o);
                                o.DeserializeBin(br);
                            }
                            Archetypes.Add(o);
                        }
                    }
                }
            }
            _cnt = br.ReadInt32();
            if (_cnt == -1)
                Antitypes = null;
            else
            {
                Antitypes = new List<clAbility>();
                for (int _i = 0; _i < _cnt; _i++)
                {
                    _tag = br.ReadInt32();
                    if (_tag == -1)
                        Antitypes.Add(null);
                    else if (_tag == -2)
                    {
                        long tmpStaticObjID = br.ReadInt64();
                        if (tmpStaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID))
                            Antitypes.Add((clAbility)ClassCreator.StaticObjects[tmpStaticObjID]);
                        else
                            Antitypes.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(_tag))
                            Antitypes.Add((clAbility)br.GetReadObject(_tag));
                        else
                        {
                            clAbility o = ClassCreator.Create(br.ReadString()) as clAbility;
                            if (o != null)
                            {
                                br.AddToReadObject(_tag, o);
                                o.DeserializeBin(br);
                            }
                            Antitypes.Add(o);
                        }
                    }
                }
            }
            // As in the tagged reader, the int is cast with no range check.
            this.Consent = (eOptionConsent)br.ReadInt32();
            _tag = br.ReadInt32();
            if (_tag == -1)
                SkillCheckType = null;
            else if (_tag == -2)
            {
                long tmpStaticObjID = br.ReadInt64();
                if (tmpStaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID))
                    SkillCheckType = (clSkillCheckType)ClassCreator.StaticObjects[tmpStaticObjID];
                else
                    SkillCheckType = null;
            }
            else
            {
                if (br.ContainReadObject(_tag))
                    SkillCheckType = (clSkillCheckType)br.GetReadObject(_tag);
                else
                {
                    SkillCheckType = ClassCreator.Create(br.ReadString()) as clSkillCheckType;
                    if (SkillCheckType != null)
                    {
                        br.AddToReadObject(_tag, SkillCheckType);
                        SkillCheckType.DeserializeBin(br);
                    }
                }
            }
            SkillLevel = br.ReadInt32();
            AddDifficulty = br.ReadBool();
            _tag = br.ReadInt32();
            if (_tag == -1)
                LogText = null;
            else if (_tag == -2)
            {
                long tmpStaticObjID = br.ReadInt64();
                if (tmpStaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticObjID))
                    LogText = (clLogText)ClassCreator.StaticObjects[tmpStaticObjID];
                else
                    LogText = null;
            }
            else
            {
                if (br.ContainReadObject(_tag))
                    LogText = (clLogText)br.GetReadObject(_tag);
                else
                {
                    LogText = ClassCreator.Create(br.ReadString()) as clLogText;
                    if (LogText != null)
                    {
                        br.AddToReadObject(_tag, LogText);
                        LogText.DeserializeBin(br);
                    }
                }
            }
            Default = br.ReadBool();
            Preferred = br.ReadBool();
            DangerRisk = br.ReadInt32();
            SpellSafety = br.ReadInt32();
            Battle = br.ReadBool();
        }

        /// <summary>
        /// Skips the class name and builds a fresh option through the parameterless constructor, so
        /// OnObjectCreated fires before any field is read.
        /// </summary>
        public static clOption DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clOption DeserializeObject(GBufferReader br)
        {
            clOption ret = new clOption();
            ret.DeserializeBin(br);
            return ret;
        }

        /// <summary>
        /// Expects the reader to be past the class name; reads the field count, then that many
        /// field records. Any exception stops the loop, is logged through Error.AddError and yields
        /// false. Fields read before the failure stay assigned, so a failed read can leave a
        /// half-filled object.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool _return = true;
            try
            {
                // The count comes from the stream, not from this class, so data with fewer or more
                // field records is read record by record as written.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                _return = false;
                Error.AddError(e.Message);
            }
            return _return;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The field key comes first, then the name-and-type key, then the end position patched
            // by SerializeBinVersionSafe.
            string fieldHash = br.ReadString();
            string fieldHashName = br.ReadString();
            int nextPos = br.ReadInt32();
            // A matched reader consumes the value itself and nextPos is not checked, so a reader
            // that reads more or less than its writer wrote misaligns every later field.
            if (ReadField.ContainsKey(fieldHash))
                ReadField[fieldHash](br, this);
            else
            {
                // Lookup falls back to the name-and-type key, which the static constructor
                // registers for every field, and only then skips. A field whose keys match neither
                // entry is logged and passed over by jumping to nextPos.
                Error.AddError("DeserializeBinVersionSafe: HashID clOption."+ fieldHashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldHashName))
                    ReadField[fieldHashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clOption." + fieldHashName + " not found. Goto next field.");
                    // The jump relies on the end position patched at write time.
                    br.Position = nextPos;
                }
            }
        }
        /// <summary>
        /// Decompresses the file, then the byte[] overload skips the name and reads the tagged
        /// fields. Its success flag is not passed on, so failures show only in the Error log.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// The bool from the reader overload is discarded; a caller that needs it must call
        /// DeserializeBinVersionSafe(GBufferReader) directly.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] ar = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ar, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clOption DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the new option even when reading failed part way, holding whatever fields were
        /// read.
        /// </summary>
        public static clOption DeserializeObjectVersionSafe(GBufferReader br)
        {
            clOption ret = new clOption();
            ret.DeserializeBinVersionSafe(br);
            return ret;
        }
        /// <summary>
        /// Adds one unit to the ProgressCalc maximum per record that Save writes: one for the
        /// opening record, one for the closing record, and, per field, only when Save would write
        /// it (non-default scalars, non-null references). A list of two static abilities adds 5:
        /// its header, its count, one per element and its end record. Children not yet in the
        /// calculator's object set recurse into their own CalcMaxSize, and repeats count 1.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Archetypes != null)
            {
                 pc.IncMax(1);
                 pc.IncMax(1);
                for (int _i = 0; _i < Archetypes.Count; _i++)
                {
                    // Static elements are checked with clAbility_ObjectID, the same member Save
                    // checks, so the count follows Save's choice between id record and body.
                    if(Archetypes[_i] != null)
                    {
                        if(Archetypes[_i].clAbility_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Archetypes[_i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Archetypes[_i].GetHashCode());
                                Archetypes[_i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax( 1);
                        }
                    }
                    else
                        pc.IncMax( 1);
                }
                 pc.IncMax( 1);
            }
            if (Antitypes != null)
            {
                 pc.IncMax( 1);
                 pc.IncMax( 1);
                for (int _i = 0; _i < Antitypes.Count; _i++)
                {
                    if(Antitypes[_i] != null)
                    {
                        if(Antitypes[_i].clAbility_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Antitypes[_i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Antitypes[_i].GetHashCode());
                                Antitypes[_i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax( 1);
                        }
                    }
                    else
                        pc.IncMax( 1);
                }
                 pc.IncMax( 1);
            }
            // The condition copies Save's: Leader is not written, so it is not counted.
            if (Consent != eOptionConsent.Leader)
                pc.IncMax( 1);
            if (SkillCheckType != null)
            {
                if(SkillCheckType.clSkillCheckType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(SkillCheckType.GetHashCode()))
                    {
                        pc.ObjSet.Add(SkillCheckType.GetHashCode());
                        SkillCheckType.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax( 1);
                }
            }
            if (SkillLevel != 0)
                pc.IncMax( 1);
            if (AddDifficulty)
                pc.IncMax( 1);
            if (LogText != null)
            {
                if(LogText.clLogText_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(LogText.GetHashCode()))
                    {
                        pc.ObjSet.Add(LogText.GetHashCode());
                        LogText.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax( 1);
                }
            }
            if (Default)
                pc.IncMax( 1);
            if (Preferred)
                pc.IncMax( 1);
            if (DangerRisk != 0)
                pc.IncMax( 1);
            if (SpellSafety != 0)
                pc.IncMax( 1);
            if (Battle)
                pc.IncMax( 1);
            pc.MaxValue++;
        }

        /// <summary>
        /// Counts progress first when given a ProgressCalc, builds the whole record stream in
        /// memory, then overwrites the file.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg != null)
                CalcMaxSize(prg);
            byte[] ar = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Passes the root name, a fixed class id for this type, this object's hash printed
                // as an unsigned number, and an empty key for the root.
                Save(fs, "clOption", "6BFEBD03B607E55B", ((uint)GetHashCode()).ToString(), "");
                ar = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, ar);
        }

        /// <summary>
        /// Writes the same records, but the saver is given the file name and does the writing
        /// itself; nothing is written through File here.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clOption", "6BFEBD03B607E55B", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an 'O' record opening the object, one record or nested block per field, and an
        /// 'E' record closing it. With an objID, the opening record carries the class and field
        /// ids; list elements are saved with an empty objID and get only name, key and hash.
        /// Scalars equal to their cleared value (Leader, 0, false) are not written. Load leaves a
        /// field it does not meet as it was, so loading into a used object keeps old values for
        /// those fields.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6BFEBD03B607E55B", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            if(Archetypes != null)
            {
                // List block: an 'O' header with the list and class markers that Load checks, a
                // Count record, one record or nested block per element, and an 'E' record with the
                // same field id, which Load skips forward to.
                fs.Write(new FSItem('O') { Name = "Archetypes", FieldID = "43FEBD27CB07E9CD", ListType = "List", FieldType = "Class", ClassID = "5B031EB0CA8C6532", Hash = ((uint)Archetypes.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Archetypes.Count.ToString() });

                for (int _i = 0; _i < Archetypes.Count; _i++)
                {
                    // Each element becomes one of four forms: a 'P' record with a StaticID, a
                    // nested block, a 'P' record with only a Hash, or a 'P' record with Value
                    // null, which Load leaves as a null slot.
                    if(Archetypes[_i] != null)
                    {
                        if(Archetypes[_i].clAbility_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Archetypes["+_i+"]", StaticID = Archetypes[_i].clAbility_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first meeting of a non-static element writes its whole block and
                            // records its hash in the saver's set. Later meetings in the same save
                            // write a 'P' record with only that hash, which Load resolves to the
                            // instance it built the first time.
                            if (!fs.ObjSet.Contains(Archetypes[_i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Archetypes[_i].GetHashCode());
                                // Hashes are printed as unsigned, so a negative GetHashCode such
                                // as -1 becomes 4294967295, which uint.TryParse in Load accepts.
                                Archetypes[_i].Save(fs, "Archetypes["+_i+"]", "",  ((uint)Archetypes[_i].GetHashCode()).ToString(),"");
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Archetypes["+_i+"]", Hash = ((uint)Archetypes[_i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Archetypes["+_i+"]", Value = "null" });
                }

                fs.Write(new FSItem('E') { Name = "Archetypes", FieldID = "43FEBD27CB07E9CD"  });
            }
            if(Antitypes != null)
            {
                fs.Write(new FSItem('O') { Name = "Antitypes", FieldID = "6F031848111EBCD6", ListType = "List", FieldType = "Class", ClassID = "5B031EB0CA8C6532", Hash = ((uint)Antitypes.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Antitypes.Count.ToString() });

                for (int _i = 0; _i < Antitypes.Count; _i++)
                {
                    if(Antitypes[_i] != null)
                    {
                        if(Antitypes[_i].clAbility_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Antitypes["+_i+"]", StaticID = Antitypes[_i].clAbility_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Antitypes[_i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Antitypes[_i].GetHashCode());
                                Antitypes[_i].Save(fs, "Antitypes["+_i+"]", "",  ((uint)Antitypes[_i].GetHashCode()).ToString(),"");
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Antitypes["+_i+"]", Hash = ((uint)Antitypes[_i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Antitypes["+_i+"]", Value = "null" });
                }

                fs.Write(new FSItem('E') { Name = "Antitypes", FieldID = "6F031848111EBCD6"  });
            }
            // The enum is written by name, so renaming a member breaks loading older records,
            // while renumbering does not.
            if (Consent != eOptionConsent.Leader)
                fs.Write(new FSItem('P') { Name = "Consent", FieldID = "2BFF0A73630A5FAA", FieldType = "Enum", ClassID = "17FEF9D1630A4C2C", Value = Consent.ToString() });
            if (SkillCheckType != null)
            {
                if(SkillCheckType.clSkillCheckType_ObjectID != 0)
                {
                    // A static skill check is written as one 'P' record carrying its id. A
                    // non-static one is written as a nested block through its own Save, or as a
                    // Hash-only record if it was already saved.
                    fs.Write(new FSItem('P') { Name = "SkillCheckType", ClassID = "3FFAC830DC069A77", FieldType = "Class", FieldID = "77FD73B308056DC8", StaticID = SkillCheckType.clSkillCheckType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SkillCheckType.GetHashCode()))
                    {
                        fs.ObjSet.Add(SkillCheckType.GetHashCode());
                        SkillCheckType.Save(fs, "SkillCheckType", "77FD73B308056DC8", ((uint)SkillCheckType.GetHashCode()).ToString() ,"");
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "SkillCheckType", Hash = ((uint)SkillCheckType.GetHashCode()).ToString(), ClassID = "3FFAC830DC069A77", FieldType = "Class", FieldID = "77FD73B308056DC8" });
                }
            }
            if (SkillLevel != 0)
                fs.Write(new FSItem('P') { Name = "SkillLevel", FieldType = "Int", FieldID = "1FE8524D56063D3A", Value = SkillLevel.ToString() });
            if (AddDifficulty)
                fs.Write(new FSItem('P') { Name = "AddDifficulty", FieldType = "Bool", FieldID = "67F2A692ED0849F5", Value = AddDifficulty.ToString().ToString() });
            if (LogText != null)
            {
                if(LogText.clLogText_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "LogText", ClassID = "71CBB82C8508BE98", FieldType = "Class", FieldID = "4713F8B01E04DEDA", StaticID = LogText.clLogText_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(LogText.GetHashCode()))
                    {
                        fs.ObjSet.Add(LogText.GetHashCode());
                        LogText.Save(fs, "LogText", "4713F8B01E04DEDA", ((uint)LogText.GetHashCode()).ToString() ,"");
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "LogText", Hash = ((uint)LogText.GetHashCode()).ToString(), ClassID = "71CBB82C8508BE98", FieldType = "Class", FieldID = "4713F8B01E04DEDA" });
                }
            }
            if (Default)
                fs.Write(new FSItem('P') { Name = "Default", FieldType = "Bool", FieldID = "0FE853A37E0642B3", Value = Default.ToString().ToString() });
            if (Preferred)
                fs.Write(new FSItem('P') { Name = "Preferred", FieldType = "Bool", FieldID = "37E8530CC606401B", Value = Preferred.ToString().ToString() });
            if (DangerRisk != 0)
                fs.Write(new FSItem('P') { Name = "DangerRisk", FieldType = "Int", FieldID = "1F4B99A9E9056429", Value = DangerRisk.ToString() });
            if (SpellSafety != 0)
                fs.Write(new FSItem('P') { Name = "SpellSafety", FieldType = "Int", FieldID = "17E86C122706DDE2", Value = SpellSafety.ToString() });
            if (Battle)
                fs.Write(new FSItem('P') { Name = "Battle", FieldType = "Bool", FieldID = "4438EEF5E20E3B1A", Value = Battle.ToString().ToString() });
            // The closing record carries objName and objID. A child's Load returns on the first
            // 'E' record it reads, so this record ends the child.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Does nothing when the file is missing.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] ar = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(ar, prg))
                {
                    Load(fs);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads records until an 'E' record, which ends this object, or until the end of input.
        /// Records are dispatched by FieldID; unknown ids, including the id in the root opening
        /// record written by Save, are read and ignored. When this is called on a child, the parent
        /// has already read the child's opening record, so the first 'E' seen closes the child.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsResult1 = sr.Read();
                if (fsResult1.Mode == 'E')
                    return;
                switch (fsResult1.FieldID)
                {
                    // The Archetypes header must carry the list and class markers that Save
                    // writes. The next record is the count, and the list is preallocated with that
                    // many null slots so elements can be assigned by index. A count that does not
                    // parse gives 0 and an empty list.
                    case "43FEBD27CB07E9CD":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.ListType == "List" && fsResult1.FieldType == "Class" && fsResult1.ClassID == "5B031EB0CA8C6532")
                            {
                                fsResult = sr.Read();
                                int cntList;
                                int.TryParse(fsResult.Value, out cntList);
                                Archetypes = new List<clAbility>(new clAbility[cntList]);
                                for (int i = 0; i < cntList; i++)
                                {
                                    fsResult = sr.Read();
                                    // Stops early if the list's end record appears before count
                                    // elements have been read; the remaining slots stay null.
                                    if (fsResult.Mode == 'E' && fsResult.FieldID == "43FEBD27CB07E9CD")
                                        break;
                                    long refID = 0;
                                    uint refPos = 0;
                                    clAbility refObject = null;
                                    // Resolution order: a static id through
                                    // ClassCreator.StaticObjects, then the hash of an object
                                    // already built during this load, then, for an opening record
                                    // rather than a 'P', a new clAbility. A 'P' record that
                                    // matches neither, such as a Value null record, leaves the
                                    // slot null.
                                    if (!string.IsNullOrEmpty(fsResult.StaticID) && fsResult.StaticID != "0")
                                        long.TryParse(fsResult.StaticID, out refID);
                                    if (refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
                                        refObject = (clAbility)ClassCreator.StaticObjects[refID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsResult.Hash) && fsResult.Hash != "0")
                                            uint.TryParse(fsResult.Hash, out refPos);
                                        if (refPos != 0 && sr.Exists(refPos))
                                            refObject = (clAbility)sr.Objects[refPos];
                                        else
                                        {
                                            // A 'P' record carries no body, so only an opening
                                            // record leads to a new object being read; it is
                                            // registered under its hash before its Load, so later
                                            // Hash-only records find it.
                                            if (fsResult.Mode != 'P')
                                            {
                                                refObject = new clAbility();
                                                if (refPos != 0)
                                                    sr.Objects[refPos] = refObject;
                                                refObject.Load(sr);
                                            }
                                        }
                                    }
                                    Archetypes[i] = refObject;
                                }
                            }
                            // Reads forward to this list's end record unless that record was the
                            // last one read. After a normal pass the last record read is the last
                            // element, so this consumes the list's 'E' record; when the header
                            // markers did not match, it skips the whole list.
                            if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "43FEBD27CB07E9CD")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "43FEBD27CB07E9CD") && !sr.EndFile);
                            }
                        }
                        break;
                    case "6F031848111EBCD6":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.ListType == "List" && fsResult1.FieldType == "Class" && fsResult1.ClassID == "5B031EB0CA8C6532")
                            {
                                fsResult = sr.Read();
                                int cntList;
                                int.TryParse(fsResult.Value, out cntList);
                                Antitypes = new List<clAbility>(new clAbility[cntList]);
                                for (int i = 0; i < cntList; i++)
                                {
                                    fsResult = sr.Read();
                                    if (fsResult.Mode == 'E' && fsResult.FieldID == "6F031848111EBCD6")
                                        break;
                                    long refID = 0;
                                    uint refPos = 0;
                                    clAbility refObject = null;
                                    if (!string.IsNullOrEmpty(fsResult.StaticID) && fsResult.StaticID != "0")
                                        long.TryParse(fsResult.StaticID, out refID);
                                    if (refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
                                        refObject = (clAbility)ClassCreator.StaticObjects[refID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsResult.Hash) && fsResult.Hash != "0")
                                            uint.TryParse(fsResult.Hash, out refPos);
                                        if (refPos != 0 && sr.Exists(refPos))
                                            refObject = (clAbility)sr.Objects[refPos];
                                        else
                                        {
                                            if (fsResult.Mode != 'P')
                                            {
                                                refObject = new clAbility();
                                                if (refPos != 0)
                                                    sr.Objects[refPos] = refObject;
                                                refObject.Load(sr);
                                            }
                                        }
                                    }
                                    Antitypes[i] = refObject;
                                }
                            }
                            if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "6F031848111EBCD6")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "6F031848111EBCD6") && !sr.EndFile);
                            }
                        }
                        break;
                    case "2BFF0A73630A5FAA":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Enum" && fsResult1.ClassID == "17FEF9D1630A4C2C")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "2BFF0A73630A5FAA")
                                    break;
                                // Enum.TryParse parses the name written by Save. If parsing fails,
                                // the out value becomes the enum's zero value, not Leader.
                                eOptionConsent setValLibrary = eOptionConsent.Leader;
                                if (!string.IsNullOrEmpty(fsResult.Value))
                                    Enum.TryParse<eOptionConsent>(fsResult.Value, out setValLibrary);
                                Consent = setValLibrary;
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "2BFF0A73630A5FAA")
                            {
                                // On a marker mismatch, reads forward until an end record with
                                // this field id, or until the end of input.
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "2BFF0A73630A5FAA") && !sr.EndFile);
                            }
                        }
                        break;
                    case "77FD73B308056DC8":
                        {
                            FSItem fsResult = fsResult1;
                            // The skill check reference is resolved in the same order as list
                            // elements: static id, already-loaded hash, or a nested block loaded
                            // into a new clSkillCheckType. A 'P' record matching neither sets
                            // SkillCheckType to null.
                            if (fsResult1.FieldType == "Class" && fsResult1.ClassID == "3FFAC830DC069A77")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "77FD73B308056DC8")
                                    break;
                                long refID = 0;
                                uint refPos = 0;
                                clSkillCheckType refObject = null;
                                if (!string.IsNullOrEmpty(fsResult.StaticID) && fsResult.StaticID != "0")
                                    long.TryParse(fsResult.StaticID, out refID);
                                if (refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
                                    refObject = (clSkillCheckType)ClassCreator.StaticObjects[refID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsResult.Hash) && fsResult.Hash != "0")
                                        uint.TryParse(fsResult.Hash, out refPos);
                                    if (refPos != 0 && sr.Exists(refPos))
                                        refObject = (clSkillCheckType)sr.Objects[refPos];
                                    else
                                    {
                                        if (fsResult.Mode != 'P')
                                        {
                                            // Registered before its Load, so Hash-only records
                                            // inside or after it resolve to this instance.
                                            refObject = new clSkillCheckType();
                                            if (refPos != 0)
                                                sr.Objects[refPos] = refObject;
                                            refObject.Load(sr);
                                        }
                                    }
                                }
                                this.SkillCheckType = refObject;
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "77FD73B308056DC8")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "77FD73B308056DC8") && !sr.EndFile);
                            }
                        }
                        break;
                    case "1FE8524D56063D3A":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Int")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "1FE8524D56063D3A")
                                    break;
                                SkillLevel = fsResult.AsInt();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "1FE8524D56063D3A")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "1FE8524D56063D3A") && !sr.EndFile);
                            }
                        }
                        break;
                    case "67F2A692ED0849F5":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Bool")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "67F2A692ED0849F5")
                                    break;
                                AddDifficulty = fsResult.AsBool();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "67F2A692ED0849F5")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "67F2A692ED0849F5") && !sr.EndFile);
                            }
                        }
                        break;
                    case "4713F8B01E04DEDA":
                        {
                            FSItem fsResult = fsResult1;
                            // Uses the same resolution as SkillCheckType, for LogText; an
                            // unresolved 'P' record sets LogText to null.
                            if (fsResult1.FieldType == "Class" && fsResult1.ClassID == "71CBB82C8508BE98")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "4713F8B01E04DEDA")
                                    break;
                                long refID = 0;
                                uint refPos = 0;
                                clLogText refObject = null;
                                if (!string.IsNullOrEmpty(fsResult.StaticID) && fsResult.StaticID != "0")
                                    long.TryParse(fsResult.StaticID, out refID);
                                if (refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
                                    refObject = (clLogText)ClassCreator.StaticObjects[refID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsResult.Hash) && fsResult.Hash != "0")
                                        uint.TryParse(fsResult.Hash, out refPos);
                                    if (refPos != 0 && sr.Exists(refPos))
                                        refObject = (clLogText)sr.Objects[refPos];
                                    else
                                    {
                                        if (fsResult.Mode != 'P')
                                        {
                                            refObject = new clLogText();
                                            if (refPos != 0)
                                                sr.Objects[refPos] = refObject;
                                            refObject.Load(sr);
                                        }
                                    }
                                }
                                this.LogText = refObject;
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "4713F8B01E04DEDA")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "4713F8B01E04DEDA") && !sr.EndFile);
                            }
                        }
                        break;
                    case "0FE853A37E0642B3":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Bool")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "0FE853A37E0642B3")
                                    break;
                                Default = fsResult.AsBool();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "0FE853A37E0642B3")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "0FE853A37E0642B3") && !sr.EndFile);
                            }
                        }
                        break;
                    case "37E8530CC606401B":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Bool")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "37E8530CC606401B")
                                    break;
                                Preferred = fsResult.AsBool();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "37E8530CC606401B")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "37E8530CC606401B") && !sr.EndFile);
                            }
                        }
                        break;
                    case "1F4B99A9E9056429":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Int")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "1F4B99A9E9056429")
                                    break;
                                DangerRisk = fsResult.AsInt();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "1F4B99A9E9056429")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "1F4B99A9E9056429") && !sr.EndFile);
                            }
                        }
                        break;
                    case "17E86C122706DDE2":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Int")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "17E86C122706DDE2")
                                    break;
                                SpellSafety = fsResult.AsInt();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "17E86C122706DDE2")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "17E86C122706DDE2") && !sr.EndFile);
                            }
                        }
                        break;
                    case "4438EEF5E20E3B1A":
                        {
                            FSItem fsResult = fsResult1;
                            if (fsResult1.FieldType == "Bool")
                            {
                                if (fsResult.Mode == 'E' && fsResult.FieldID == "4438EEF5E20E3B1A")
                                    break;
                                Battle = fsResult.AsBool();
                            }
                            else if (fsResult.Mode != 'E' || fsResult.Mode == 'E' && fsResult.FieldID != "4438EEF5E20E3B1A")
                            {
                                do
                                {
                                    fsResult = sr.Read();
                                } while ((fsResult.Mode != 'E' || fsResult.FieldID != "4438EEF5E20E3B1A") && !sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the text and applies the object named clOption when it has fields. The finally
        /// block frees the parsed tree even when applying throws, and the exception is rethrown.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clOption");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a patch in which only the fields present in the item change. List entries are
        /// matched by their StaticObjectID: a matching element is patched in place, while a new id
        /// adds a clAbility that is patched, appended and registered in ClassCreator.StaticObjects
        /// and AllStaticObjects under that id. Entries without a nonzero StaticObjectID are
        /// ignored, and nothing is removed. The lists must be non-null when the patch has such
        /// entries.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            int adr = 0;
            long id = 0;
            ReadItem ri = null;
            int i;
            string setVals = "";
            ReadItem ri2 = null;

            ri2 = sr.ReadObject("Archetypes");
            if (ri2 != null)
            {
                foreach (var keyValue in ri2.Fields)
                {
                    long id2 = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                        id2 = keyValue.Value.ReadInt64("StaticObjectID");
                    if (id2 != 0)
                    {
                        clAbility newObj = null;
                        // Linear search by Static_ObjectID; if the list holds duplicates, only the
                        // first match is patched.
                        foreach (clAbility item in Archetypes)
                        {
                            if (item != null && item.Static_ObjectID == id2)
                            {
                                newObj = item;
                                break;
                            }
                        }
                        if (newObj != null)
                        {
                            // Patched in place, so every other holder of this shared ability sees
                            // the change.
                            newObj.LoadMod(keyValue.Value);
                        }
                        else
                        {
                            if (sr.Exists("Archetypes"))
                            {
                                newObj = new clAbility();
                                newObj.LoadMod(keyValue.Value);
                                Archetypes.Add(newObj);
                                if (keyValue.Value.Exists("StaticObjectID"))
                                {
                                    // Registration uses the id from the patch, so later patches
                                    // and ValueID lookups find this new element. An existing entry
                                    // under the same id in either registry is replaced.
                                    newObj.clAbility_ObjectID = keyValue.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[newObj.clAbility_ObjectID] = newObj;
                                    ClassCreator.AllStaticObjects[newObj.clAbility_ObjectID] = newObj;
                                }
                            }

                        }
                    }
                }
            }
            ri2 = sr.ReadObject("Antitypes");
            if (ri2 != null)
            {
                foreach (var keyValue in ri2.Fields)
                {
                    long id2 = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                        id2 = keyValue.Value.ReadInt64("StaticObjectID");
                    if (id2 != 0)
                    {
                        clAbility newObj = null;
                        foreach (clAbility item in Antitypes)
                        {
                            if (item != null && item.Static_ObjectID == id2)
                            {
                                newObj = item;
                                break;
                            }
                        }
                        if (newObj != null)
                        {
                            newObj.LoadMod(keyValue.Value);
                        }
                        else
                        {
                            if (sr.Exists("Antitypes"))
                            {
                                newObj = new clAbility();
                                newObj.LoadMod(keyValue.Value);
                                Antitypes.Add(newObj);
                                if (keyValue.Value.Exists("StaticObjectID"))
                                {
                                    newObj.clAbility_ObjectID = keyValue.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[newObj.clAbility_ObjectID] = newObj;
                                    ClassCreator.AllStaticObjects[newObj.clAbility_ObjectID] = newObj;
                                }
                            }

                        }
                    }
                }
            }
            // An empty Consent string sets Leader; an unparseable one sets the enum's zero value.
            if (sr.Exists("Consent"))
            {
                eOptionConsent setValeOptionConsent = eOptionConsent.Leader;
                setVals = sr.ReadString("Consent");
                if (!string.IsNullOrEmpty(setVals))
                    Enum.TryParse<eOptionConsent>(setVals, out setValeOptionConsent);
                Consent = setValeOptionConsent;
            }
            if (sr.Exists("SkillCheckType"))
            {
                ri = sr.ReadObject("SkillCheckType");
                if (ri != null)
                {
                    // A ValueID swaps in another static object. An id that is 0 or unknown leaves
                    // the current value. Without a ValueID, the existing object is modded in
                    // place, so it must not be null.
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            this.SkillCheckType = (clSkillCheckType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        this.SkillCheckType.LoadMod(ri);
                    }
                }
            }
            // Scalars are overwritten only when present, so a patch can change one field and leave
            // the rest alone.
            if (sr.Exists("SkillLevel"))
            {
                SkillLevel = sr.ReadInt32("SkillLevel");
            }
            if (sr.Exists("AddDifficulty"))
            {
                AddDifficulty = sr.ReadBoolean("AddDifficulty");
            }
            // LogText follows the same ValueID rule as SkillCheckType.
            if (sr.Exists("LogText"))
            {
                ri = sr.ReadObject("LogText");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            this.LogText = (clLogText)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        this.LogText.LoadMod(ri);
                    }
                }
            }
            if (sr.Exists("Default"))
            {
                Default = sr.ReadBoolean("Default");
            }
            if (sr.Exists("Preferred"))
            {
                Preferred = sr.ReadBoolean("Preferred");
            }
            if (sr.Exists("DangerRisk"))
            {
                DangerRisk = sr.ReadInt32("DangerRisk");
            }
            if (sr.Exists("SpellSafety"))
            {
                SpellSafety = sr.ReadInt32("SpellSafety");
            }
            if (sr.Exists("Battle"))
            {
                Battle = sr.ReadBoolean("Battle");
            }
        }

        /// <summary>
        /// Uses the same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clOption");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// A narrower pass than LoadMod. List elements already present with a matching static id
        /// get InitMod, and no new elements are added. SkillCheckType and LogText can only be
        /// swapped to a registered object by a nonzero, known ValueID, and scalar fields are not
        /// touched.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

            int adr = 0;
            long id = 0;
            ReadItem ri = null;
            int i;
            string setVals = "";
            ReadItem ri2 = null;

            // Matches by static id as LoadMod does, but unmatched ids are ignored instead of
            // added.
            ri2 = sr.ReadObject("Archetypes");
            if (ri2 != null)
            {
                foreach (var keyValue in ri2.Fields)
                {
                    long id2 = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                        id2 = keyValue.Value.ReadInt64("StaticObjectID");
                    if (id2 != 0)
                    {
                        clAbility newObj = null;
                        foreach (clAbility item in Archetypes)
                        {
                            if (item != null && item.Static_ObjectID == id2)
                            {
                                newObj = item;
                                break;
                            }
                        }
                        if (newObj != null)
                        {
                            // Initialized in place, so other holders of this ability see the
                            // change.
                            newObj.InitMod(keyValue.Value);
                        }
                    }
                }
            }
            ri2 = sr.ReadObject("Antitypes");
            if (ri2 != null)
            {
                foreach (var keyValue in ri2.Fields)
                {
                    long id2 = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                        id2 = keyValue.Value.ReadInt64("StaticObjectID");
                    if (id2 != 0)
                    {
                        clAbility newObj = null;
                        foreach (clAbility item in Antitypes)
                        {
                            if (item != null && item.Static_ObjectID == id2)
                            {
                                newObj = item;
                                break;
                            }
                        }
                        if (newObj != null)
                        {
                            newObj.InitMod(keyValue.Value);
                        }
                    }
                }
            }
            if (sr.Exists("SkillCheckType"))
            {
                ri = sr.ReadObject("SkillCheckType");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        // Unlike in LoadMod, an item without a ValueID changes nothing.
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            this.SkillCheckType = (clSkillCheckType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            if (sr.Exists("LogText"))
            {
                ri = sr.ReadObject("LogText");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        id = ri.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            this.LogText = (clLogText)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to clOption. Each call uses a new writer, so its set of
        /// written objects starts empty.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clOption";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object named by tag_name with the ClassID constant that Deserialize checks,
        /// then the fields. A child with a static id is written as a .ObjectID field. Otherwise a
        /// .Hash field is always written, and the child's object only the first time this writer
        /// meets that hash. Null list elements write nothing, and Deserialize reads them back as
        /// null slots.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clOption";

            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Must match the constant that Deserialize compares; with any other value, Deserialize
            // returns an option holding only defaults.
            sw.WriteField("ClassID", 7781865029779318107L);
            if(Archetypes != null)
            {
                sw.WriteObject("Archetypes");
                sw.WriteField("Count", Archetypes.Count);
                for (int _i = 0; _i < Archetypes.Count; _i++)
                {
                    if(Archetypes[_i] != null)
                    {
                        // The static check uses clAbility_ObjectID; Deserialize resolves the
                        // written id through ClassCreator.StaticObjects.
                        if(Archetypes[_i].clAbility_ObjectID != 0)
                        {
                            sw.WriteField("Archetypes["+_i+"].ObjectID", Archetypes[_i].clAbility_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Archetypes["+_i+"].Hash", Archetypes[_i].GetHashCode());
                            if(!sw.ObjSet.Contains(Archetypes[_i].GetHashCode()))
                            {
                                Archetypes[_i].Serialize(sw, "Archetypes["+_i+"]");
                                sw.ObjSet.Add(Archetypes[_i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Archetypes");
            }
            if(Antitypes != null)
            {
                sw.WriteObject("Antitypes");
                sw.WriteField("Count", Antitypes.Count);
                for (int _i = 0; _i < Antitypes.Count; _i++)
                {
                    if(Antitypes[_i] != null)
                    {
                        if(Antitypes[_i].clAbility_ObjectID != 0)
                        {
                            sw.WriteField("Antitypes["+_i+"].ObjectID", Antitypes[_i].clAbility_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Antitypes["+_i+"].Hash", Antitypes[_i].GetHashCode());
                            if(!sw.ObjSet.Contains(Antitypes[_i].GetHashCode()))
                            {
                                Antitypes[_i].Serialize(sw, "Antitypes["+_i+"]");
                                sw.ObjSet.Add(Antitypes[_i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Antitypes");
            }
            // Consent is left out when it is Leader, and Deserialize reads a missing Consent as
            // Leader.
            if (Consent != eOptionConsent.Leader)
                sw.WriteField("Consent", Consent.ToString());
            if(SkillCheckType != null)
            {
                if(SkillCheckType.clSkillCheckType_ObjectID != 0)
                {
                    sw.WriteField("SkillCheckType.ObjectID", SkillCheckType.clSkillCheckType_ObjectID);
                }
                else
                {
                    sw.WriteField("SkillCheckType.Hash", SkillCheckType.GetHashCode());
                    if(!sw.ObjSet.Contains(SkillCheckType.GetHashCode()))
                    {
                        SkillCheckType.Serialize(sw, "SkillCheckType");
                        sw.ObjSet.Add(SkillCheckType.GetHashCode());
                    }
                }
            }
            // These scalars are always written, even at 0 or false, unlike Save, which skips
            // default values.
            sw.WriteField("SkillLevel", SkillLevel);
            sw.WriteField("AddDifficulty", AddDifficulty, false);
            if(LogText != null)
            {
                if(LogText.clLogText_ObjectID != 0)
                {
                    sw.WriteField("LogText.ObjectID", LogText.clLogText_ObjectID);
                }
                else
                {
                    sw.WriteField("LogText.Hash", LogText.GetHashCode());
                    if(!sw.ObjSet.Contains(LogText.GetHashCode()))
                    {
                        LogText.Serialize(sw, "LogText");
                        sw.ObjSet.Add(LogText.GetHashCode());
                    }
                }
            }
            sw.WriteField("Default", Default, false);
            sw.WriteField("Preferred", Preferred, false);
            sw.WriteField("DangerRisk", DangerRisk);
            sw.WriteField("SpellSafety", SpellSafety);
            sw.WriteField("Battle", Battle, false);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, no object under tag_name, or an object without
        /// fields. When the ClassID differs, the option is still returned, holding only constructor
        /// defaults. isStatic is passed down so that static ids in the data are registered.
        /// </summary>
        public static clOption Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clOption";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clOption ret = new clOption();
                            long classID = ri.ReadInt64("ClassID");
                            if (classID == 7781865029779318107L)
                                ret.Deserialize(ri, isStatic);
                            return ret;
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the lists to new empty ones and both references to null before reading, even when
        /// sr is null, so a null item gives empty lists, null references and unchanged scalars.
        /// With isStatic, a StaticObjectID in the item becomes this option's id and is registered
        /// in ClassCreator.AllStaticObjects unless that id is already present, so the first object
        /// registered under an id stays.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Archetypes = new List<clAbility>();
            Antitypes = new List<clAbility>();
            SkillCheckType = null;
            LogText = null;
            if (sr != null)
            {
                int adr = 0;
                long id = 0;
                ReadItem ri = null;
                int i;
                // The id is read only when isStatic is true; otherwise any StaticObjectID in the
                // item is ignored.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clOption_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clOption_ObjectID != 0)
                        if (!ClassCreator.AllStaticObjects.ContainsKey(clOption_ObjectID))
                            ClassCreator.AllStaticObjects[clOption_ObjectID] = this;
                }
                ri = sr.ReadObject("Archetypes");
                if (ri != null)
                {
                    i = ri.ReadInt32("Count");
                    // Preallocates Count null slots. An element with neither an ObjectID nor a
                    // hash or object entry stays null, which matches the null elements Serialize
                    // skips.
                    this.Archetypes = new List<clAbility>(new clAbility[i]);
                    for (int _i = 0; _i < i; _i++)
                    {
                        if (ri.Exists("Archetypes[" + _i + "].ObjectID"))
                        {
                            id = ri.ReadInt64("Archetypes[" + _i + "].ObjectID");
                            // ObjectID references resolve through ClassCreator.StaticObjects only;
                            // an unknown id leaves the slot null.
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Archetypes[_i] = (clAbility)ClassCreator.StaticObjects[id];
                        }
                        else if (ri.Exists("Archetypes[" + _i + "]") || ri.Exists("Archetypes[" + _i + "].Hash"))
                        {
                            // A hash already seen by this reader returns the shared instance.
                            // Otherwise a new clAbility is read from the nested object and
                            // registered under the hash afterwards, so later elements with the
                            // same hash reuse it. A hash of 0 is never registered.
                            adr = ri.ReadInt32("Archetypes[" + _i + "].Hash");
                            if (adr != 0 && ri.StringReader.Exists(adr))
                            {
                                Archetypes[_i] = (clAbility)ri.StringReader.Objects[adr];
                            }
                            else
                            {
                                Archetypes[_i] = new clAbility();
                                ReadItem xri = ri.ReadObject("Archetypes[" + _i + "]");
                                Archetypes[_i].Deserialize(xri, isStatic);
                                if (adr != 0)
                                    ri.StringReader.Objects[adr] = Archetypes[_i];
                            }
                        }
                    }
                }
                ri = sr.ReadObject("Antitypes");
                if (ri != null)
                {
                    i = ri.ReadInt32("Count");
                    this.Antitypes = new List<clAbility>(new clAbility[i]);
                    for (int _i = 0; _i < i; _i++)
                    {
                        if (ri.Exists("Antitypes[" + _i + "].ObjectID"))
                        {
                            id = ri.ReadInt64("Antitypes[" + _i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Antitypes[_i] = (clAbility)ClassCreator.StaticObjects[id];
                        }
                        else if (ri.Exists("Antitypes[" + _i + "]") || ri.Exists("Antitypes[" + _i + "].Hash"))
                        {
                            adr = ri.ReadInt32("Antitypes[" + _i + "].Hash");
                            if (adr != 0 && ri.StringReader.Exists(adr))
                            {
                                Antitypes[_i] = (clAbility)ri.StringReader.Objects[adr];
                            }
                            else
                            {
                                Antitypes[_i] = new clAbility();
                                ReadItem xri = ri.ReadObject("Antitypes[" + _i + "]");
                                Antitypes[_i].Deserialize(xri, isStatic);
                                if (adr != 0)
                                    ri.StringReader.Objects[adr] = Antitypes[_i];
                            }
                        }
                    }
                }
                eOptionConsent cConsenteOptionConsent = eOptionConsent.Leader;
                // A missing or empty Consent gives Leader, matching Serialize, which omits Leader.
                // A failed parse gives the enum's zero value.
                string ConsentString = sr.ReadString("Consent");
                if (!string.IsNullOrEmpty(ConsentString))
                    Enum.TryParse<eOptionConsent>(ConsentString, out cConsenteOptionConsent);
                this.Consent = cConsenteOptionConsent;
                if (sr.Exists("SkillCheckType.ObjectID"))
                {
                    id = sr.ReadInt64("SkillCheckType.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.SkillCheckType = (clSkillCheckType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("SkillCheckType") || sr.Exists("SkillCheckType.Hash"))
                {
                    // Follows the same hash-then-new-object rule as list elements; the new object
                    // is stored in the reader's table after it is read.
                    adr = sr.ReadInt32("SkillCheckType.Hash");
                    if (adr != 0 && sr.StringReader.Exists(adr))
                    {
                        this.SkillCheckType = (clSkillCheckType)sr.StringReader.Objects[adr];
                    }
                    else
                    {
                        this.SkillCheckType = new clSkillCheckType();
                        ReadItem xri = sr.ReadObject("SkillCheckType");
                        this.SkillCheckType.Deserialize(xri, isStatic);
                        if (adr != 0)
                            sr.StringReader.Objects[adr] = this.SkillCheckType;
                    }
                }
                // Scalars are read unconditionally because Serialize always writes them.
                this.SkillLevel = sr.ReadInt32("SkillLevel");
                this.AddDifficulty = sr.ReadBoolean("AddDifficulty");
                if (sr.Exists("LogText.ObjectID"))
                {
                    id = sr.ReadInt64("LogText.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.LogText = (clLogText)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("LogText") || sr.Exists("LogText.Hash"))
                {
                    adr = sr.ReadInt32("LogText.Hash");
                    if (adr != 0 && sr.StringReader.Exists(adr))
                    {
                        this.LogText = (clLogText)sr.StringReader.Objects[adr];
                    }
                    else
                    {
                        this.LogText = new clLogText();
                        ReadItem xri = sr.ReadObject("LogText");
                        this.LogText.Deserialize(xri, isStatic);
                        if (adr != 0)
                            sr.StringReader.Objects[adr] = this.LogText;
                    }
                }
                this.Default = sr.ReadBoolean("Default");
                this.Preferred = sr.ReadBoolean("Preferred");
                this.DangerRisk = sr.ReadInt32("DangerRisk");
                this.SpellSafety = sr.ReadInt32("SpellSafety");
                this.Battle = sr.ReadBoolean("Battle");
            }
        }

    }
}
