
/*
 * Declares clQuest's nested helpers: a delegate type taking a GBufferReader and a clQuest, and a
 * struct pairing a resource with an amount.
 */
namespace LogicEngine
{
    //------------------------------------------------------------------
    //  Class clQuest
    //------------------------------------------------------------------
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        private delegate void DReadclQuestField(GBufferReader br, clQuest obj);

        private struct ResourceChoice
        {
            public clResource resource;
            /// <summary>
            /// Stored beside the resource it pairs with, in the same struct value.
            /// </summary>
            public int inventoryAmount;
        }
    }
}
