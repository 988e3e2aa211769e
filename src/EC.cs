namespace LogicEngine
{
    /// <summary>
    /// Component slots of an entity; each value is an index into Entity.Components, so there are
    /// EntityConst.ComponentCount of them.
    /// </summary>
    public enum EC
    {
    }
}
