/*
 * Gives each instance an integer identity from ClassCreator.NewHash, which also serves as its hash
 * code; the parameterless constructor sets it at once, and the getter fills it when still zero.
 */
using System.Threading;

namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        private int hashID;
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public clHealthItem()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
    }
}
