namespace LogicEngine
{
    #region Enums

    public enum eOriginGroup
    {
        /// <summary>
        /// The values are explicit, so they can be stored as numbers.
        /// </summary>
        None = 0,
        UpperClass = 1,
        LowerClass = 2,
        Rebel = 3,
        Call = 4,
        Wild = 5,
        Guild = 6,
        Castle = 7,
        NoMother = 8,
        NoFather = 9,
        NoParents = 10,
        StartingDisciple = 11,
        MageOnly = 12,
        Recruit = 13
    }

    public enum eOriginTime
    {
        /// <summary>
        /// Listed in life order, from place of birth to arrival.
        /// </summary>
        Place = 0,
        Father = 1,
        Mother = 2,
        Childhood = 3,
        Boyhood = 4,
        Adult = 5,
        Arrival = 6
    }

    /// <summary>
    /// LocalBreak and GlobalBreak are separate ways of stopping, apart from Ok.
    /// </summary>
    public enum eModificatorState { Ok = 0, LocalBreak = 1, GlobalBreak = 2 }

    public enum eModificatorType
    {
        Begin = 0,
        Middle = 1,
        End = 2
    }

    public enum eWoundStrength { None, Light, Normal, Serious }

    public enum eVisibility
    {
        Hidden = 0,
        Visible = 1,
        Explored = 2,
        /// <summary>
        /// Any lies between Explored and PartiallyExplored in value, so the numbers do not run in
        /// visibility order.
        /// </summary>
        Any = 3,
        PartiallyExplored = 4
    }

    public enum eOptionConsent
    {
        Leader,
        Specialist,
        Group
    }

    #endregion

    #region states

    // - reg in lang eng


    public enum eFlavourType
    {
        CuriositySnake,
        Unhappy
    }

    public enum eScriptCommands { StopScripts, BreakProcess }

    public enum eStackMode { Replace, Evolve, Add }

    // - reg in lang rus
    public enum eHealingStatus { None = 0, ClinicHeal = 1, HomeHeal = 2, FieldHeal = 3 }

    /// <summary>
    /// The numbers are explicit, so reordering the members would not change any stored value.
    /// </summary>
    public enum eTimeSkip { QuestProgress = 0, WalkEmulation = 1, StayEmulation = 2, Camp = 3}

    public enum eBattleResult { None, DisciplesEscaped, EnemyEscaped, DisciplesWon, EnemyWon }

    public enum eMapPlacement
    {
        /// <summary>
        /// Zero means no placement, which is also the default value of the enum.
        /// </summary>
        None = 0,//Placement none
        River = 1,//Размещение реки
        Coast = 2,//Размещение побережья
        Road = 3,//Размещение дороги
        Bridge = 4//Размещение Моста
    };

    public enum eEventType// Тип события (пока только для энциклопедии...энциклопедии...)
    {
        /// <summary>
        /// No numbers are assigned, so the values follow declaration order; add new members only at
        /// the end.
        /// </summary>
        GatherCheck, TravelCheck, EnterLocation, InsideLocation, Experience, Eat, Rain, Cold, NewItem, Battle
    };

    public enum eEventResult
    {
        /// <summary>
        /// Ok is zero, so a default eEventResult means success.
        /// </summary>
        Ok = 0,
        QuestFailed = 1,
        Exit = 2
    }


    public enum eUseTime { Both = 0, Instant = 1, Long = 2 }

    // - reg in lang other

    public enum eDataKey { QuestResult, eRarity}

    /// <summary>
    /// Filters that decide when an event applies.
    /// </summary>
    public enum eEventFilter
    {
        CreatureKnowledge,
        HaveItemGroup,
        HaveInventory,
        DwellerRelationship,
        SameLocation
    }
    #endregion
}

namespace ELDALIA
{
    // -- Binary Property type
    public enum EPropType : byte
    {
        /// <summary>
        /// ptNull and ptUnknown both stand for an empty value.
        /// </summary>
        ptNull = 0,//{пустое значение}
        ptUnknown = 1,//{ещё пустое значение}
        /// <summary>
        /// The object types hold jumps, meaning references to other entries.
        /// </summary>
        ptObject = 2,//{jump}
        ptListObj = 3,// {jump, jump, jump}
        ptDictObj = 4,// {name => jump, name => jump} тоже что и список (ListOfObject)
        ptInt = 5,//{int}
        ptUInt = 6,//{UINT}
        ptULong = 7,//{ULONG}
        ptLong = 8,//{LONG}
        ptBool = 9,//{bool}
        ptFloat = 10,//{float}
        ptDouble = 11,//{double}
        ptByte = 12,//{byte}
        ptShort = 13,//{SHORT}
        ptUShort = 14,//{USHORT}
        ptUIN = 15,//кодация нужна при глубоком клонировании и сериализации
        ptString = 16,// {STRING}
        ptArray = 17,//{массив} array of LPObjInfo
        ptDate = 18,//{дата} выводимое значения даты, кодация нужна при глубоком клонировании и сериализации
        ptAction = 19,//{вызываемый метод}
        ptCode = 20,//{исполняймый код}
        ptModule = 21 //{модули кода}
    }
}
