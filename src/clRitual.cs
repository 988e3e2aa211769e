/*
 * Declares the serializable ritual as a BaseObject implementing ISerializeBin; its parameterless
 * constructor raises the static OnObjectCreated hook for each ritual built through it, and the
 * field-list overrides only defer to the base lists.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    [Serializable]
    public partial class clRitual : BaseObject, ISerializeBin
    {
        public static Action<clRitual> OnObjectCreated;

        public clRitual()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        public override void GetFieldList(List<Object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, goInDeep);
        }
        public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clRitual()
        {
        }

    }
}
