/*
 * Contract for a mod with parameterless Start and Stop entry points.
 */
namespace LogicEngine
{
    public interface IMod
    {
        void Start();
        void Stop();
    }
}
