/*
 * Holds one hour's Health and Damage values as a plain record, with an editor name, a static
 * object ID filled by string deserialization, and a short text summary; the class is spread over
 * several partial files.
 */
using System;

namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        public clHealthItem PrototypeObject = null;
        public int Hour = 0;
        public int Health = 0;
        public int Damage = 0;
        public static Action<clHealthItem> OnObjectCreated;
        public clHealthItem(int hour, int value, int damage)
        {
            Hour = hour;
            Health = value;
            Damage = damage;
        }

        public string EditorObjectName { get; set; }
        public long clHealthItem_ObjectID;
        public long Static_ObjectID { get { return clHealthItem_ObjectID; }  }
        public override string ToString()
        {
            // For Hour 3, Health 50, Damage 7 this returns "3 : 50 — 7".
            return this.Hour + " : " + Health + " — " + Damage;
        }
    }
}
