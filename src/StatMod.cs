/*
 * Declares the ModOperator enum of arithmetic, percentage and assignment operators, and delegate
 * types for game callbacks: characters, end of game, party events, quests, rooms, spells,
 * progress, tag lookups, group checks and asynchronous task steps.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public enum ModOperator
    {
        Plus, Minus,
        Multiply, Divide,
        Percent,
        Set
    }

    public delegate void dCharacter(clCharacter Character);
    public delegate void dEndGame(clGameEnd Finale);
    public delegate void dEventLogic(Party Party);
    /// <summary>
    /// Group check shape: people, a stat type and value, flags for returning failures and logging,
    /// and abilities; returns a character list.
    /// </summary>
    public delegate List<clCharacter> dGroupStatCheck(List<clCharacter> People, clStatType StatType, int Value, bool bGetFails, bool bWriteLog, IAbility Abilities);
    public delegate List<clCharacter> DGroupSkillCheck(List<clCharacter> People, clSkillType SkillType, int Value, bool bGetFails, bool bWriteLog, IAbility Abilities);
    public delegate void dInt(int Value);
    public delegate void dNoParams();
    public delegate void dQuest(clQuest Quest);
    public delegate eEventResult dQuestEvent(clQuest Quest, clQuestEventType Event, clLocation Location);
    public delegate void dRoom(clRoomType RoomType, int Power);
    public delegate void dSpell(clCharacter Caster, clSpell Spell, object Target);
    /// <summary>
    /// dTask and DTask share one signature but are distinct types, so a method converts to either,
    /// yet an instance of one cannot be assigned to the other.
    /// </summary>
    public delegate System.Threading.Tasks.Task<clTask> dTask(clTask Task);
    public delegate System.Threading.Tasks.Task<clTask> DTask(clTask task);
    public delegate void DscAbility(clScriptData Data);
    /// <summary>
    /// Generic over the object type; returns the string for the given tag.
    /// </summary>
    public delegate string DOnGetTagValue<T>(T obj, string tag);
    public delegate void DOnProgress(int value, int maxValue);

}
