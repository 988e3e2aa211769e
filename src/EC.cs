namespace LogicEngine
{
    /// <summary>
    /// Component slots of an entity; each value is an index into Entity.Components, so there are
    /// EntityConst.ComponentCount of them.
    /// </summary>
    public enum EC
    {
        Slot0,
        Slot1,
        Slot2,
        Slot3,
    }
}
