namespace LogicEngine
{
    /// <summary>
    /// Marks an object that carries stats.
    /// </summary>
    public interface IHaveStats
    {
    }
}
