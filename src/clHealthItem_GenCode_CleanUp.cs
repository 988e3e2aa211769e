/*
 * Declares an empty finalizer for the class; it performs no cleanup.
 */
namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
		~clHealthItem()
        {
            ;
        }
    }
}
