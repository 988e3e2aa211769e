/*
 * Contract for a party member: a settable Party reference and read-only move points.
 */
namespace LogicEngine
{
    public interface IPartyMember
    {
        Party Party { get; set; }
        int MovePoints { get; }
    }
}
