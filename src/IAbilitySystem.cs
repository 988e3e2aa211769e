/*
 * Contract for a type that adds an ability, taking no arguments.
 */
namespace LogicEngine
{
    public interface IAbilitySystem
    {
        void AddAbility();
    }
}
