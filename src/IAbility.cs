namespace LogicEngine
{
    /// <summary>
    /// Marks what an ability check can ask for: an ability or an event type. The lookups compare
    /// these by reference.
    /// </summary>
    public interface IAbility
    {
    }
}
