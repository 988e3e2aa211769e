/*
 * Writes the whole static game-data collection into a FileStringSaver as a flat sequence of FSItem
 * records: an opening 'O' record for the root object, one nested block per list or reference
 * field, then a closing 'E' record. Save sets the order, calling SaveList for each list field and
 * SaveReference for the two single-object fields. Each call gets a fixed field ID, a class ID, a
 * selector for the element's static ID and a callback that writes the element through its own
 * Save. Both helpers pick among the same cases: a nonzero static ID is written as an ID reference.
 * An object whose hash code is not yet in the saver's ObjSet is written in full and its hash is
 * recorded. One already recorded is written as a hash-only reference. Because ObjSet lives on the
 * saver, call order decides which field carries an object's full record and which only point to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// Contains All of the Game Data.
    /// </summary>
    public static partial class GameData
    {
        /// <summary>
        /// Serializes every game-data field under one root object named objName with field ID
        /// objID; key is copied into the root record's KeyValue and defaults to empty. Records are
        /// written strictly in call order, so a reader has to walk them in this same sequence.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            // Opening record of the root block; the matching 'E' record at the end repeats the
            // same Name and FieldID so the block can be closed.
            FSItem item = new FSItem('O');
            item.Name = objName;
            item.FieldID = objID;
            item.ListType = "None";
            item.FieldType = "Static";
            item.ClassID = "70C226738F768244";
            item.KeyValue = key;
            // The root header has to be written before any field so that every list and reference
            // block that follows nests inside it.
            fs.Write(item);

            // Each list call passes the list, its field name, its field ID, the element class ID,
            // the element's static-ID selector and a callback. For elements with no static ID,
            // that callback has the element write itself under its indexed entry name, with an
            // empty field ID and its hash string.
            SaveList(fs, StatParameters, "StatParameters", "0F1BBBE33A062169", "771BBB68C0061EC5", x => x.ParameterType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestTypes, "QuestTypes", "5E82859F4C2F5ECA", "064284D39DED6C24", x => x.clQuestType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            // QuestDanger and QuestSuccess share one class ID and the same clQuestPredict_ObjectID
            // selector. QuestCaution and QuestPathfinding share another pair, as do BodyParts and
            // BodyDamage, so list elements are told apart by field ID, not class ID.
            SaveList(fs, QuestDanger, "QuestDanger", "6E4285A02EBD658A", "410284BAD6B09A34", x => x.clQuestPredict_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestSuccess, "QuestSuccess", "2A8285A0A3C67995", "410284BAD6B09A34", x => x.clQuestPredict_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestCaution, "QuestCaution", "76C285A2408A148F", "1E4284A70AFD03DC", x => x.clQuestRules_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestPathfinding, "QuestPathfinding", "558285A2CC3647AD", "1E4284A70AFD03DC", x => x.clQuestRules_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestStates, "QuestStates", "60C2AC29A2AAF60F", "4E02AC29599B51BC", x => x.clQuestState_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, FlavourTexts, "FlavourTexts", "0E42FA81E57B5B54", "6942F9B3C19F5185", x => x.clFlavourText_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestEvents, "QuestEvents", "2C83268FF4B0DD2A", "74C3268FB2F9307F", x => x.clQuestEventType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, QuestDecisions, "QuestDecisions", "070312A9990EE47F", "7BFD5EB241062D01", x => x.clDecision_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LogObjectTypes, "LogObjectTypes", "4BCBB419B803C59B", "37CB971AA803A673", x => x.clLogObjectType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LogEventTypes, "LogEventTypes", "35CBB6C4A708B31E", "59CB97279803A77D", x => x.clLogEventType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LogTexts, "LogTexts", "4BCBB8E62D08C651", "71CBB82C8508BE98", x => x.clLogText_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LogBlockTypes, "LogBlockTypes", "76048A7F8003B0ED", "4B04751C7103AEFE", x => x.clLogBlockType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LogActions, "LogActions", "2B9BA268490659F9", "4F9BA246C6065752", x => x.clLogAction_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LogIcons, "LogIcons", "4D30F5015F0F0449", "0E30F4D4000EFD69", x => x.clLogIcon_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));

            // Single-object fields go through SaveReference. Unlike list entries, their save
            // callback passes the field's own name and field ID, because the object is written as
            // the field itself rather than as an indexed entry.
            SaveReference(fs, StartStats, "StartStats", "6B1C0567B50AE228", "771BFB5A500775C0", x => x.StatSystem_ObjectID, (x, h) => x.Save(fs, "StartStats", "6B1C0567B50AE228", h, ""));
            SaveReference(fs, CharacterPrototype, "CharacterPrototype", "24425E39CA5C0F06", "76022725F5247906", x => x.clCharacter_ObjectID, (x, h) => x.Save(fs, "CharacterPrototype", "24425E39CA5C0F06", h, ""));

            // Lists written after StartStats and CharacterPrototype only get hash references to
            // any object those two already wrote in full, because they share the saver's ObjSet.
            SaveList(fs, Stats, "Stats", "64C22673ACCACD8F", "7442266D436C77AC", x => x.clStatType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Skills, "Skills", "46C22674080B53BF", "2242266D206E0943", x => x.clSkillType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, SkillChecks, "SkillChecks", "43FACA3FB706A7F7", "3FFAC830DC069A77", x => x.clSkillCheckType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Perks, "Perks", "588227E58128FD08", "3E8227218B2F0E1E", x => x.clPerkType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Origins, "Origins", "5182647540CA71A7", "42826470C4FB91DA", x => x.clOrigin_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Crafts, "Crafts", "35C2AB4E59863642", "2B02AB4D679984BF", x => x.clCraftType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, ConditionGroups, "ConditionGroups", "4402742ADF92E5D8", "2102742AC2190555", x => x.clConditionGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Conditions, "Conditions", "6E4279BB353850BC", "4542742A42718DCB", x => x.clConditionType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, CharacterNames, "CharacterNames", "3842B0B0219FA0CF", "71C2330079E4C626", x => x.clCharacterName_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, CharacterEvents, "CharacterEvents", "77C2FE78755A12D8", "6CC2FE77F12D81E8", x => x.clCharacterEventType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, MoodConditions, "MoodConditions", "038324FB0CB3F8FC", "21C324FABBDBE70F", x => x.clMoodCondition_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, FaceGroups, "FaceGroups", "5C4329A787342161", "358329A76949EB57", x => x.clFaceGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, FaceParts, "FaceParts", "6EC329A7A76457A8", "6A0329A75AA866AE", x => x.clFacePart_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, FaceSubgroups, "FaceSubgroups", "01833FD3FE06E2FA", "1F433FD3EF955C35", x => x.clFaceSubgroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, RelationConditions, "RelationConditions", "B167A41BA302023B", "E167A1380B01FE0B", x => x.clRelationCondition_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Reactions, "Reactions", "7F50FB6CBC15D57E", "6650FAFD920B671C", x => x.clReactionStates_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, StatChecks, "StatChecks", "0FFACDAC7606CA43", "2BFACC698F06B2B6", x => x.clStatCheckType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, BodyParts, "BodyParts", "5E4B4A69480916A8", "47FC2B18B206187E", x => x.clWoundTable_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, ConditionEvolve, "ConditionEvolve", "544B6FD1CE05F10C", "7F4B6F8EEB05E6C0", x => x.clConditionEvolve_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, BodyDamage, "BodyDamage", "1F867DA87716B8FD", "47FC2B18B206187E", x => x.clWoundTable_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, SkillGroups, "SkillGroups", "0F8BAD2579058205", "258BAC9858057CCF", x => x.clSkillGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, ItemGroups, "ItemGroups", "43C24E8482BF59B2", "5D4232FE6C3EFEBF", x => x.clItemGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Items, "Items", "27424E8414923584", "138232FE1FEE1D1F", x => x.clItemType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, ItemLegal, "ItemLegal", "3F4288A29312515F", "658288A25013C4F5", x => x.clItemLegal_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, IngredientProperty, "IngredientProperty", "1E4289683955185A", "0DC279D3E074F157", x => x.clIngredientPropertyType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Recipe, "Recipe", "21428969275BCBAE", "49C279D3AE5BDDC2", x => x.clRecipe_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, ItemState, "ItemState", "1EC2898A516804E9", "7182898A2580A7CA", x => x.clItemState_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Books, "Books", "25B2C6B8A049C28A", "09B2833B86E6AC5B", x => x.clBookType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, StartingEquipment, "StartingEquipment", "7BB6987F69044A68", "7642E4A590E88E28", x => x.clLoot_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, EquipmentSlots, "EquipmentSlots", "7A60DE3D69041C86", "7660DDE67E0417DD", x => x.clEquipmentSlot_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Loot, "Loot", "32F4341531079A38", "5AF433C867048CA9", x => x.clLootTable_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Biomes, "Biomes", "0A02866585145DEB", "6E8284C56B024469", x => x.clBiomeType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LocationTypes, "LocationTypes", "63025A2CF5B0406B", "698232FE4B383F9F", x => x.clLocationType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Reputation, "Reputation", "11C289679DBC4E92", "67428580189F5142", x => x.clReputation_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Creatures, "Creatures", "04428664B6CC1525", "124284C64C3CFB62", x => x.CreatureType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, MapNames, "MapNames", "6D02B63F6168F546", "4002B63F263FDC9D", x => x.clMapName_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, LocationGroups, "LocationGroups", "1DC9397A8C089B2D", "0FC938FB4C08938F", x => x.clLocationGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, CreatureGroups, "CreatureGroups", "56071DFD6E03B7A0", "57071D550203B048", x => x.clCreatureGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, EnemyGroups, "EnemyGroups", "1B5789EDE006D48D", "4B5789372A041324", x => x.clEnemyGroup_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, MapEvents, "MapEvents", "771D6F4595059161", "271D6EB2FA0579C4", x => x.EventType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Rooms, "Rooms", "14C2E86442B44134", "1702E86390C05944", x => x.clRoomType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Tasks, "Tasks", "4242EEAD664487D4", "0F42EEAD4DACF3C2", x => x.clTaskType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Activities, "Activities", "375CB2072C04C908", "3E5C8FFCC2045872", x => x.clActivity_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Abilities, "Abilities", "22C32060E247DA62", "5B031EB0CA8C6532", x => x.clAbility_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Events, "Events", "5F431EB30000CAAB", "06831EAA09738CE8", x => x.clEventType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Parameters, "Parameters", "0ABFAABB84047A95", "07BFAA99AB047826", x => x.clParameterType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Spells, "Spells", "290304A84D494D23", "1B0304A806C0925D", x => x.clSpell_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Knowledge, "Knowledge", "128229805A901C96", "484229801F4C5319", x => x.clKnowledgeType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, Colors, "Colors", "364329AE761BE8CC", "42C329AD35C00617", x => x.clColor_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, ColorTypes, "ColorTypes", "60032B539B2C9E9B", "00832B52BF0C241B", x => x.clColorType_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));
            SaveList(fs, GameEnds, "GameEnds", "397C7AA2215FADE4", "517C7A102836AAA3", x => x.clGameEnd_ObjectID, (x, n, h) => x.Save(fs, n, "", h, ""));

            // Closing record of the root block; it carries only Name and FieldID, matching the
            // opening 'O' record.
            item = new FSItem('E');
            item.Name = objName;
            item.FieldID = objID;
            fs.Write(item);
        }

        /// <summary>
        /// Writes one list field as an 'O' header, a 'P' Count record, one record or nested block
        /// per entry, and an 'E' footer. staticID returns zero for objects that have no static ID.
        /// save writes a full object, given the entry, its entry name and its hash string.
        /// </summary>
        private static void SaveList<T>(FileStringSaver fs, IList<T> list, string name, string fieldID, string classID, Func<T, long> staticID, Action<T, string, string> save)
        {
            // A null list writes nothing at all, not even the header or footer, so the field is
            // simply absent from the output.
            if (list == null)
                return;

            FSItem item = new FSItem('O');
            item.Name = name;
            item.FieldID = fieldID;
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = classID;
            // The list's own hash code is cast to uint before formatting, so a negative value such
            // as -1 is written as "4294967295" rather than with a minus sign.
            item.Hash = ((uint)list.GetHashCode()).ToString();
            fs.Write(item);

            // The count goes before the entries, so a reader knows how many entry records follow
            // before the 'E' footer.
            item = new FSItem('P');
            item.Name = "Count";
            item.FieldType = "Int";
            item.Value = list.Count.ToString();
            fs.Write(item);

            // Entries are written in index order, and each one produces exactly one record or
            // nested block, so the output position matches the list index.
            for (int i = 0; i < list.Count; i++)
            {
                T entry = list[i];
                // Builds the entry name from the field name and index; for example, entry 2 of the
                // list named "Items" becomes "Items[2]".
                string entryName = string.Concat(name, "[", i, "]");
                // A null entry still takes its slot as a 'P' record whose Value is the literal
                // text "null". Without it, later entries would no longer match the written Count.
                if (entry == null)
                {
                    item = new FSItem('P');
                    item.Name = entryName;
                    item.Value = "null";
                    fs.Write(item);
                }
                else if (staticID(entry) != 0L)
                {
                    // An entry with a nonzero static ID is written only as that ID, and its
                    // contents are not written here.
                    item = new FSItem('P');
                    item.Name = entryName;
                    item.StaticID = staticID(entry).ToString();
                    fs.Write(item);
                }
                else if (!fs.ObjSet.Contains(entry.GetHashCode()))
                {
                    // The hash is added before save runs, so if the object's own Save reaches the
                    // same object again it will find it in ObjSet and write a hash reference
                    // instead of writing it a second time.
                    fs.ObjSet.Add(entry.GetHashCode());
                    // The full object is written by the callback under the entry name, tagged with
                    // its uint hash string so later hash-only references can point back to it.
                    save(entry, entryName, ((uint)entry.GetHashCode()).ToString());
                }
                else
                {
                    // The object was already written in full earlier through this saver, so only
                    // its uint hash is recorded as a reference.
                    item = new FSItem('P');
                    item.Name = entryName;
                    item.Hash = ((uint)entry.GetHashCode()).ToString();
                    fs.Write(item);
                }
            }

            // Footer closing the list block; it repeats the header's Name and FieldID.
            item = new FSItem('E');
            item.Name = name;
            item.FieldID = fieldID;
            fs.Write(item);
        }

        /// <summary>
        /// Writes one single-object field using the same three-way choice as list entries, but with
        /// no header, footer or count. When value is not null, it writes either one 'P' record or
        /// the object's own block.
        /// </summary>
        private static void SaveReference<T>(FileStringSaver fs, T value, string name, string fieldID, string classID, Func<T, long> staticID, Action<T, string> save)
        {
            // A null value writes no record, so the field does not appear in the output.
            if (value == null)
                return;

            FSItem item;
            // Static-ID references here also carry ClassID, FieldType and FieldID, because with no
            // enclosing list header they are the only place that names the field.
            if (staticID(value) != 0L)
            {
                item = new FSItem('P');
                item.Name = name;
                item.ClassID = classID;
                item.FieldType = "Class";
                item.FieldID = fieldID;
                item.StaticID = staticID(value).ToString();
                fs.Write(item);
            }
            else if (!fs.ObjSet.Contains(value.GetHashCode()))
            {
                // Adding the hash before calling save keeps any path inside the object's own Save
                // that leads back to this object from writing it again.
                fs.ObjSet.Add(value.GetHashCode());
                // The callback gets only the hash string; the field name and field ID come from
                // the lambda that Save passes in.
                save(value, ((uint)value.GetHashCode()).ToString());
            }
            else
            {
                // Hash-only reference to an object already written through this saver, again
                // carrying the field's ClassID, FieldType and FieldID.
                item = new FSItem('P');
                item.Name = name;
                item.Hash = ((uint)value.GetHashCode()).ToString();
                item.ClassID = classID;
                item.FieldType = "Class";
                item.FieldID = fieldID;
                fs.Write(item);
            }
        }
    }
}
