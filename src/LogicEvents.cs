/*
 * Collects global game notifications as static delegate properties, each paired with a Do method.
 * A Do method invokes its delegate only when one is assigned, so raising an event with no
 * subscriber does nothing. Handlers run synchronously on the raising thread, in the order they
 * were combined.
 */
namespace LogicEngine
{
    public static partial class LogicEvents
    {
        #region Events
        /// <summary>
        /// Unlike the properties below, these are public fields with no Do method beside them, so
        /// code invoking them must check for null itself.
        /// </summary>
        public static DTask MageNeedTask;
        public static dTask NeedTask;

        /// <summary>
        /// Because these are properties, += combines handlers through get and set, while = replaces
        /// all of them.
        /// </summary>
        public static dCharacter CharacterArrived { get; set; }
        public static void DoCharacterArrived(clCharacter Character)
        {
            if (CharacterArrived != null)
                CharacterArrived(Character);
        }

        public static dQuest QuestComplete { get; set; }
        public static void DoQuestComplete(clQuest Quest)
        {
            if (QuestComplete != null)
                QuestComplete(Quest);
        }

        public static dInt TimeChanged { get; set; }
        public static void DoTimeChanged(int Value)
        {
            if (TimeChanged != null)
                TimeChanged(Value);
        }

        public static dQuest QuestStarted { get; set; }
        public static void DoQuestStarted(clQuest Quest)
        {
            if (QuestStarted != null)
                QuestStarted(Quest);
        }

        public static dQuest QuestPositionChanged { get; set; }
        public static void DoQuestPositionChanged(clQuest Quest)
        {
            if (QuestPositionChanged != null)
                QuestPositionChanged(Quest);
        }

        public static dEndGame GameFinished { get; set; }
        public static void DoGameFinished(clGameEnd Finale)
        {
            if (GameFinished != null)
                GameFinished(Finale);
        }

        public static dQuest QuestReport { get; set; }
        public static void DoQuestReport(clQuest Quest)
        {
            if (QuestReport != null)
                QuestReport(Quest);
        }

        public static dCharacter NoFood { get; set; }
        public static void DoNoFood(clCharacter Character)
        {
            if (NoFood != null)
                NoFood(Character);
        }

        public static dRoom RoomChanged { get; set; }
        /// <summary>
        /// Passes two values to handlers, the room type and its power.
        /// </summary>
        public static void DoRoomChanged(clRoomType RoomType, int Power)
        {
            if (RoomChanged != null)
                RoomChanged(RoomType, Power);
        }

        public static dSpell CastSpell { get; set; }
        /// <summary>
        /// Target is passed as object, so handlers must cast it to whatever the spell aims at.
        /// </summary>
        public static void DoCastSpell(clCharacter Caster, clSpell Spell, object Target)
        {
            if (CastSpell != null)
                CastSpell(Caster, Spell, Target);
        }

        public static dInt HourEnd { get; set; }
        public static void DoHourEnd(int Value)
        {
            if (HourEnd != null)
                HourEnd(Value);
        }

        public static dInt MageCurseHealthDamage { get; set; }
        public static void DoMageCurseHealthDamage(int Value)
        {
            if (MageCurseHealthDamage != null)
                MageCurseHealthDamage(Value);
        }
        #endregion
    }
}
