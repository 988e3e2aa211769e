/*
 * Contract exposing a read-only long ClassID to implementing classes.
 */
namespace LogicEngine
{
    public interface IProxyClass
    {
        long ClassID { get; }
    }
}
