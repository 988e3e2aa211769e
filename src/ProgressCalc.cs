using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Progress of a save or load. CalcMaxSize counts the records a save will write into MaxValue
    /// before writing starts, and the saver or loader that is given this object adds one to Value
    /// per record. ObjSet holds the hash codes of the objects already counted.
    /// </summary>
    public class ProgressCalc
    {
        public int MaxValue;
        public int Value;
        public HashSet<int> ObjSet = new HashSet<int>();

        public void IncMax()
        {
            MaxValue++;
        }

        public void IncMax(int count)
        {
            MaxValue += count;
        }
    }
}
