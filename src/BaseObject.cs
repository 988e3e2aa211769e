/*
 * Collects the ability items reachable from an object and runs them as scripts. FillDictionary
 * walks this object's AbItems, then recurses into every BaseObject that GetFieldList or
 * GetAbilityFieldList reports, creating or re-initialising a clAbilityMod for each item and owner
 * pair in one of two cached lists, allAbilities or allScripts. The Update methods clear every
 * Updated flag, refill, and then drop entries whose flag is still false. GetAbilityList and
 * GetRunScriptsList hand the refreshed list to DM.FilterAbilities, and RunScripts runs the
 * selected mods in order. The static constructor builds the ReadField table used by versioned
 * binary loading.
 */
using System.Linq;
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class BaseObject
    {
        /// <summary>
        /// Invoked with the new instance by the parameterless constructor only; the copy
        /// constructor does not chain to it, so copies do not raise it.
        /// </summary>
        public static System.Action<BaseObject> OnObjectCreated;
        /// <summary>
        /// Backing value of Static_ObjectID; Deserialize sets it from "StaticObjectID" only when
        /// isStatic is true.
        /// </summary>
        public long BaseObject_ObjectID;
        /// <summary>
        /// Null until ResetAbilities first runs. It persists between calls so that FillDictionary
        /// can reuse existing mods instead of recreating them.
        /// </summary>
        private List<clAbilityMod> allAbilities = null;
        private List<clAbilityMod> allScripts = null;
        /// <summary>
        /// Scratch list refilled on each FillDictionary call. Every child object recurses with its
        /// own fieldList, so a parent's list is not overwritten while it is still being iterated.
        /// </summary>
        private List<object> fieldList = new List<object>(100);

        public BaseObject PrototypeObject = null;
        /// <summary>
        /// Each instance gets a fresh value from Uin.NewUIN here; the copy constructor also draws a
        /// new one, while CopyFrom copies the source's value.
        /// </summary>
        public long ID = Uin.NewUIN;
        public virtual string EditorObjectName { get; set; }
        public List<clAbilityItem> AbItems = new List<clAbilityItem>();
        /// <summary>
        /// Maps a field key string to a delegate that reads that field into an object. Every field
        /// is registered under two keys, a hash-pair key and a name/type key, which match the two
        /// strings DeserializeFieldVersionSafe tries in turn.
        /// </summary>
        private static Dictionary<string, DReadBaseObjectField> ReadField = new Dictionary<string, DReadBaseObjectField>();
        static BaseObject()
        {
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => obj.ID = br.ReadInt64();
            ReadField[Utils.GetHash("ID", "long")] = (br, obj) => obj.ID = br.ReadInt64();



            // Reads the AbItems field. Format: int count, where -1 means a null list. Each element
            // is an int tag: -1 gives null; -2 is followed by a long static ID looked up in
            // ClassCreator.StaticObjects; a tag already seen by this reader reuses that object;
            // any other tag is followed by a class name and the item body. Example: count 2, tags
            // -1 and then -2 with ID 0 gives [null, null].
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) =>
            {
                int t;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        t = br.ReadInt32();
                        if (t == -1) obj.AbItems.Add(null);
                        else if (t == -2)
                        {
                            long extID = br.ReadInt64();
                            // An ID of 0, or one that is not registered, still adds a null entry,
                            // so element positions stay aligned with the written list.
                            if (extID!=0 && ClassCreator.StaticObjects.ContainsKey(extID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[extID]);
                            else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(t))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(t));
                        else
                        {
                            // The item stays null when the name does not create a clAbilityItem.
                            // Its body is then not read, and the reader is left at the start of
                            // that body.
                            clAbilityItem first = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (first != null)
                            {
                                // Registered before its body is read, so a reference back to the
                                // same tag from inside that body resolves to this object.
                                br.AddToReadObject(t, first);
                                first.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(first);
                        }
                    }
                }
            };


            // Same reader under the name/type key, so data still loads if the hash-pair key is not
            // found.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = (br, obj) =>
            {
                int t;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1) obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        t = br.ReadInt32();
                        if (t == -1) obj.AbItems.Add(null);
                        else if (t == -2)
                        {
                            long extID = br.ReadInt64();
                            if (extID!=0 && ClassCreator.StaticObjects.ContainsKey(extID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[extID]);
                            else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(t))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(t));
                        else
                        {
                            clAbilityItem first = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (first != null)
                            {
                                br.AddToReadObject(t, first);
                                first.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(first);
                        }
                    }
                }
            };


        }


        public void RunScripts(IAbility Ability, clScriptData Data)
        {
            RunScripts(GetRunScriptsList(Ability), Data);
        }

        public void RunScripts(List<IAbility> Abilities, clScriptData Data)
        {
            RunScripts(GetRunScriptsList(Abilities.ToArray()), Data);
        }

        /// <summary>
        /// Each mod receives Data before MakeAction. The loop returns as soon as
        /// Data.ScriptCommands holds StopScripts, so a mod can prevent all later mods in the list
        /// from running.
        /// </summary>
        public void RunScripts(List<clAbilityMod> ModdedAbilities, clScriptData Data)
        {
            foreach (clAbilityMod Ability in ModdedAbilities)
            {
                Ability.AbilityData.UpdateData(Data);
                Ability.MakeAction();
                if (Data.ScriptCommands.Contains(eScriptCommands.StopScripts))
                    return;
            }
        }

        /// <summary>
        /// History is the chain of objects from the root down to this one. Returning when this
        /// object is already on the chain stops cycles. Popping on exit lets the same object be
        /// visited again through a different path.
        /// </summary>
        private void FillDictionary(bool FillScript, List<clAbilityMod> AbilityList, List<BaseObject> History = null)
        { //заполняет список способностей и спеллов
            if (History == null)
                History = new List<BaseObject>();
            if (History.Contains(this)) return;
            History.Add(this);
            foreach (clAbilityItem ai in this.AbItems)
            {
                if (ai == null) continue;
                clAbility a = ai.Ability;
                if (a == null)
                {
                    Error.AddLog("Null ability in " + this);
                    continue;
                }
                // A mod is reused only if it belongs to the same item and its Owner is this
                // object, which is the last entry in History at this point.
                clAbilityMod found = AbilityList.Find(x => x.AbilityItem == ai && x.Owner == History[History.Count - 1]);
                if (found == null)
                {
                    found = new clAbilityMod(ai, History);
                    AbilityList.Add(found);
                }
                else
                    found.InitAbilityMod(ai, History);
            }
            // Cleared first because the list is reused across calls on the same object.
            fieldList.Clear();
            // FillScript chooses which virtual field list to walk. Both lists are empty in
            // BaseObject itself, so without an override only this object's own AbItems are
            // gathered.
            if (FillScript) GetFieldList(this.fieldList); else GetAbilityFieldList(this.fieldList);
            for (int i = 0; i < fieldList.Count; i++)
            {
                // Only BaseObject entries are descended into; any other values in the list are
                // ignored.
                if (fieldList[i] != null && fieldList[i] is BaseObject)
                {
                    BaseObject o = fieldList[i] as BaseObject;
                    if (o != null)
                        o.FillDictionary(FillScript, AbilityList, History);

                }
            }
            // Removes this object, restoring History to the state the caller passed in.
            History.RemoveAt(History.Count - 1);
        }

        /// <summary>
        /// Game items are included only when Data, Data.CharacterMain and CharacterMain.IsInTower()
        /// are all non-null or true; a null Data always excludes them.
        /// </summary>
        public List<clAbilityMod> GetAbilityList(IAbility Ability, clScriptData Data = null)
        {
            bool gameIncluded = false;
            if(Data != null)
            {
                gameIncluded = Data.CharacterMain != null && Data.CharacterMain.IsInTower();
            }
            return GetAbilityList(Ability, gameIncluded, Data);
        }

        public List<clAbilityMod> GetAbilityList(IAbility Ability, bool GameIncluded, clScriptData Data = null)
        {
            // Each call fully rebuilds allAbilities. UpdateGameDictionary then adds on top of the
            // pruned result.
            UpdateDictionary(true);
                if (GameIncluded) UpdateGameDictionary();
            return DM.FilterAbilities(allAbilities, Ability, Data);
        }

        public List<clAbilityMod> GetAbilityList(List<IAbility> Abilities, clScriptData Data = null)
        {
            bool gameIncluded = false;
            if (Data != null)
            {
                gameIncluded = Data.CharacterMain != null && Data.CharacterMain.IsInTower();
            }
            return GetAbilityList(Abilities, gameIncluded, Data);
        }

        /// <summary>
        /// The result concatenates the per-ability results in the order given. Null abilities are
        /// skipped.
        /// </summary>
        public List<clAbilityMod> GetAbilityList(List<IAbility> Abilities, bool GameIncluded, clScriptData Data = null)
        {
            UpdateDictionary(true);
            if (GameIncluded) UpdateGameDictionary();
            List<clAbilityMod> res = new List<clAbilityMod>();
            foreach (IAbility ability in Abilities)
                if (ability != null)
                    res.AddRange(DM.FilterAbilities(allAbilities, ability, Data));
            return res;
        }

        /// <summary>
        /// Keeps existing entries but clears their Updated flags. This lets FillDictionary reuse
        /// them and lets the following RemoveAll tell which ones were reached again.
        /// </summary>
        public void ResetAbilities()
        {
            if (allAbilities == null) {
                allAbilities = new List<clAbilityMod>(100);
            }
            foreach(var a in allAbilities)
            {
                if(a != null)
                {
                    a.Updated = false;
                }
            }
        }

        public void UpdateDictionary(bool forcedUpdate = false)
        {
            if(forcedUpdate)
            {
                ResetAbilities();
                FillDictionary(false, allAbilities);
                // Removes every mod whose Updated flag is still false after the walk.
                allAbilities.RemoveAll(x => (!x.Updated));
            }
        }

        public void ResetScripts()
        {
            if (allScripts == null) {
                allScripts = new List<clAbilityMod>(100);
            }
            foreach (var a in allScripts)
            {
                a.Updated = false;
            }
        }

        public void UpdateScriptDictionary(bool forcedUpdate = false)
        {
            if (forcedUpdate)
            {
                ResetScripts();
                FillDictionary(true, allScripts);
                allScripts.RemoveAll(x => (!x.Updated));
            }
        }

        /// <summary>
        /// Walks each BaseObject in SM.Items into this object's allAbilities. This only adds or
        /// re-initialises entries and prunes nothing, which is why GetAbilityList calls it after
        /// UpdateDictionary(true).
        /// </summary>
        public void UpdateGameDictionary()
        {
            List<object> PlayerList = new List<object>();
            foreach (var I in SM.Items) PlayerList.Add(I);
            for(int i = 0; i < PlayerList.Count; i++)
                if (PlayerList[i] != null && PlayerList[i] is BaseObject)
                {
                    BaseObject o = PlayerList[i] as BaseObject;
                    o.FillDictionary(false, allAbilities);
                }
        }

        /// <summary>
        /// An empty argument list returns an empty result without rebuilding allScripts. Null
        /// entries are skipped, and DM.FilterAbilities is called here without script data.
        /// </summary>
        public List<clAbilityMod> GetRunScriptsList(params IAbility[] Abilities)
        {
            List<clAbilityMod> res = new List<clAbilityMod>();
            if (Abilities.Length == 0) return res;
            UpdateScriptDictionary(true);
            for(int i = 0; i < Abilities.Length; i++)
            {
                if (Abilities[i] != null)
                {
                    res.AddRange(DM.FilterAbilities(allScripts, Abilities[i]));
                }
            }
            return res;
        }

        /// <summary>
        /// Default hook that returns true; subclasses can override it.
        /// </summary>
        public virtual bool Action(clScriptData ScriptData)
        {
            return true;
        }

        public virtual bool Check(clScriptData ScriptData)
        {
            return true;
        }

        public bool HasAbility(IAbility Ability)
        {
            return GetAbility(Ability) != null;
        }

        /// <summary>
        /// Returns the first item whose ability is the same reference as the one given, or, for an
        /// event, whose ability lists that event in its EventTypes. Items with a null ability are
        /// logged and skipped.
        /// </summary>
        public clAbilityItem GetAbility(IAbility Ability)
        {
            foreach (clAbilityItem ai in this.AbItems)
            {
                if (ai == null) continue;
                clAbility a = ai.Ability;
                if (a == null)
                {
                    Error.AddLog("Null ability in " + this);
                    continue;
                }

                if (a == Ability || (Ability is clEventType && a.EventTypes.Contains((clEventType)Ability))) return ai;
            }
            return null;
        }

        /// <summary>
        /// For items, the serializers check this value. A non-zero value makes them write only the
        /// ID as a static reference instead of the item's body.
        /// </summary>
        public virtual long Static_ObjectID
        {
            get {
                return BaseObject_ObjectID;
            }
        }


        /// <summary>
        /// The text saves name each object by its hash code, so it is the HashID, unique per object.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Assigned lazily when it is still 0, which covers objects built by the copy constructor
        /// because that constructor never sets hashID. Interlocked.Exchange makes the write atomic.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);

                return hashID;
            }
        }

        private int hashID = 0;

        /// <summary>
        /// Signature of the ReadField entries: read one field from br into obj.
        /// </summary>
        private delegate void DReadBaseObjectField(GBufferReader br, BaseObject obj);

    }
}
