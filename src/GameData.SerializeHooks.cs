using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;

        /// <summary>
        /// Field readers of the version-safe binary form, filled by the static constructor.
        /// </summary>
        private static Dictionary<string, DReadGameDataField> ReadField;

        /// <summary>
        /// The last three link steps of InitValues. They set nothing: the fields that InitValues0
        /// to 13 do not link come with GameData.dat itself.
        /// </summary>
        public static void InitValues14()
        {
        }

        public static void InitValues15()
        {
        }

        public static void InitValues16()
        {
        }
    }
}
