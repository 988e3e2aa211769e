/*
 * Exposes static hook delegates for serialization stages, a private string-keyed lookup of
 * DReadCONSTField, and a setter for the event skip chance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace LogicEngine
{
    public static partial class CONST
    {      
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;
                
        private static Dictionary<string, DReadCONSTField> ReadField;

        public static void ChangeEventSkipChance(int Value)
        {
            // Stores the value as given, without any range check.
            EVENT_SKIP_CHANCE = Value;
        }
    } // class END
} // namespace END
