/*
 * Contract exposing a settable integer Possibility value on implementing objects.
 */
namespace LogicEngine
{
    public interface inRandomSelect
    {
        int Possibility { get; set; }
    }
}
