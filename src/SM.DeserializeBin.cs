/*
 * Restores the static game state from a GBufferReader in the fixed field order SerializeBin
 * writes, between the two deserialize hooks. Four generic helpers read object references, lists,
 * arrays and long-keyed dictionaries. All of them share the reader's table of objects already
 * read, so one HashID met twice, even across fields, yields one instance.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public static partial class SM
    {
        /// <summary>
        /// Reads what SerializeBin writes, in the same field order. Each object reference is -1
        /// for null, -2 and a static ID, or a HashID; a HashID seen before in this reader gives the
        /// object already read, else the class name and the object's SerializeBin body follow.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            // Each read starts where the previous one stopped, so inserting, removing or
            // reordering a line here without the same change in SerializeBin shifts every later
            // field.
            Game = ReadBinObject<Game>(br);
            bActive = br.ReadBool();
            Characters = ReadBinList<clList<clCharacter>, clCharacter>(br);
            Dead = ReadBinList<clList<clCharacter>, clCharacter>(br);
            // If Mage's HashID already appeared in Characters, this gives that same instance
            // rather than a copy.
            Mage = ReadBinObject<clCharacter>(br);
            Quests = ReadBinList<clList<clQuest>, clQuest>(br);
            OldQuests = ReadBinList<List<clQuest>, clQuest>(br);
            Items = ReadBinList<clList<clItem>, clItem>(br);
            Rituals = ReadBinList<clList<clRitual>, clRitual>(br);
            Time = br.ReadInt32();
            Map = ReadBinObject<clMap>(br);
            StudentSchedule = ReadBinArray<clTaskType>(br);
            MageSchedule = ReadBinArray<clTask>(br);
            QuestSchedule = ReadBinArray<clTaskType>(br);
            DefaultSchedule = ReadBinArray<clTaskType>(br);
            Idlers = ReadBinList<clList<clCharacter>, clCharacter>(br);
            Knowledge = ReadBinDictionary<clKnowledge>(br);
            DangerKnowledge = ReadBinDictionary<clEventList>(br);
            Ingredients = ReadBinDictionary<clIngredientList>(br);
            CallDeposit = br.ReadInt32();
            CallToday = br.ReadInt32();
            CallsAccepted = br.ReadInt32();
            CallLocations = ReadBinList<List<clRollObj>, clRollObj>(br);
            GameLog = ReadBinObject<clGameLog>(br);
            Mode = br.ReadInt32();
            HospitalLog = ReadBinList<clList<clHospitalLog>, clHospitalLog>(br);
            BookKnowledge = ReadBinDictionary<clKnowledgeList>(br);
            Settings = ReadBinObject<clGameSettings>(br);
            Spire = ReadBinObject<clSpire>(br);
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Example: a leading 7 not yet seen reads a class name, creates the object, registers it
        /// under 7 and fills it; a later 7 returns that object without reading further bytes.
        /// </summary>
        static T ReadBinObject<T>(GBufferReader br) where T : class, ISerializeBin
        {
            int num = br.ReadInt32();
            if (num == -1) return null;
            if (num == -2)
            {
                long id = br.ReadInt64();
                // A static ID of 0, or one absent from ClassCreator.StaticObjects, gives null; a
                // found object of another type also gives null through the as cast.
                return id != 0 && ClassCreator.StaticObjects.ContainsKey(id) ? ClassCreator.StaticObjects[id] as T : null;
            }
            if (br.ContainReadObject(num)) return br.GetReadObject(num) as T;
            T obj = ClassCreator.Create(br.ReadString()) as T;
            if (obj != null)
            {
                // Registered before its body is read, so a reference back to it inside the body
                // resolves to this instance.
                br.AddToReadObject(num, obj);
                obj.DeserializeBin(br);
            }
            return obj;
        }

        static L ReadBinList<L, T>(GBufferReader br) where L : List<T>, new() where T : class, ISerializeBin
        {
            // A count of -1 means a null list and 0 an empty one; otherwise exactly count
            // references follow, each of which may itself be null.
            int count = br.ReadInt32();
            if (count == -1) return null;
            var list = new L();
            for (int i = 0; i < count; i++) list.Add(ReadBinObject<T>(br));
            return list;
        }

        static T[] ReadBinArray<T>(GBufferReader br) where T : class, ISerializeBin
        {
            int count = br.ReadInt32();
            if (count == -1) return null;
            var array = new T[count];
            // Elements keep their written positions, including null ones.
            for (int i = 0; i < count; i++) array[i] = ReadBinObject<T>(br);
            return array;
        }

        static Dictionary<long, T> ReadBinDictionary<T>(GBufferReader br) where T : class, ISerializeBin
        {
            int count = br.ReadInt32();
            if (count == -1) return null;
            var dictionary = new Dictionary<long, T>();
            for (int i = 0; i < count; i++)
            {
                // Each entry is an Int64 key followed by a reference; a repeated key keeps the
                // last value read.
                long key = br.ReadInt64();
                dictionary[key] = ReadBinObject<T>(br);
            }
            return dictionary;
        }
    }
}
