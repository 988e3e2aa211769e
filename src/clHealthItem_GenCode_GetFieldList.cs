/*
 * Provides virtual hooks for collecting field and ability-field objects; this class adds nothing
 * to the list.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
          
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {

        }
    }
}
