/*
 * Copies Hour, Health and Damage between instances: CopyFrom overwrites an existing object, the
 * copy constructor builds a new one, Clone wraps it, and Clear zeroes all three.
 */
namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        public void CopyFrom(clHealthItem obj)
        {
            if (obj == null) return;

            Hour = obj.Hour;
            Health = obj.Health;
            Damage = obj.Damage;
        }

        /// <summary>
        /// This does not chain to the parameterless constructor, so OnObjectCreated is not raised
        /// and HashID is assigned lazily on first read; a null source leaves all three fields zero.
        /// </summary>
        public clHealthItem(clHealthItem obj)
        {
            if (obj == null) return;

            Hour = obj.Hour;
            Health = obj.Health;
            Damage = obj.Damage;
        }

        public void Clear()
        {
            this.Hour = 0;
            Health = 0;
            Damage = 0;
        }

        public clHealthItem Clone()
        {
            return new clHealthItem(this);
        }


    }
}
