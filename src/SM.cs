/*
 * Keeps game-wide state in public static fields of one partial class, so any code can read or
 * replace it without an instance. It also declares four Action hooks named for the steps before
 * and after serialization and deserialization, and a private string-keyed dictionary of
 * DReadSMField entries.
 */
using LogicEngine;
using System;
using System.Collections.Generic;

namespace LogicEngine
{
public static partial class SM
{
    /// <summary>
    /// Each hook is null until something assigns it, so invoking it directly with nothing attached
    /// throws a NullReferenceException.
    /// </summary>
    public static Action OnBeforeSerialize;
    public static Action OnAfterSerialize;
    public static Action OnBeforeDeserialize;
    public static Action OnAfterDeserialize;
    /// <summary>
    /// Only this field has an initializer; every other static here stays null, false or zero until
    /// assigned.
    /// </summary>
    static Dictionary<String, DReadSMField> ReadField = new Dictionary<String, DReadSMField>();
    public static Game Game;
    public static bool bActive;
    public static clList<clCharacter> Characters;
    public static clList<clCharacter> Dead;
    public static clCharacter Mage;
    public static clList<clQuest> Quests;
    public static List<clQuest> OldQuests;
    public static clList<clItem> Items;
    public static clList<clRitual> Rituals;
    public static int Time;
    public static clMap Map;
    /// <summary>
    /// The schedules are arrays, so their length is fixed once created; MageSchedule holds clTask
    /// entries while the other three hold clTaskType.
    /// </summary>
    public static clTaskType[] StudentSchedule;
    public static clTask[] MageSchedule;
    public static clTaskType[] QuestSchedule;
    public static clTaskType[] DefaultSchedule;
    public static clList<clCharacter> Idlers;

    public static Dictionary<long, clKnowledge> Knowledge;
    public static Dictionary<long, clEventList> DangerKnowledge;
    public static Dictionary<long, clIngredientList> Ingredients;
    public static int CallDeposit;
    public static int CallToday;
    public static int CallsAccepted;
    public static List<clRollObj> CallLocations;
    public static clGameLog GameLog;
    public static int Mode;
    public static clList<clHospitalLog> HospitalLog;
    public static Dictionary<long, clKnowledgeList> BookKnowledge;
    public static clGameSettings Settings;
    public static clSpire Spire;
}
}
