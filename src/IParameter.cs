namespace LogicEngine
{
    /// <summary>
    /// Marks a parameter value object.
    /// </summary>
    public interface IParameter
    {
    }
}
