using System.Globalization;

namespace LogicEngine
{
    /// <summary>
    /// One record of the tagged save format. Mode 'O' opens an object or list, 'P' holds one
    /// property and 'E' closes the object or list whose FieldID it repeats. All fields are text;
    /// the As* methods parse Value and the KeyAs* methods parse KeyValue with invariant culture.
    /// </summary>
    public class FSItem
    {
        public char Mode;
        public string Name;
        public string FieldType;
        public string FieldID;
        public string ClassID;
        public string ListType;
        public string KeyValue;
        public string Hash;
        public string StaticID;
        public string Value;
        /// <summary>
        /// Scratch count that readers parse a list's Count record into. It is not saved.
        /// </summary>
        public int ListCount;

        public FSItem(char mode)
        {
            Mode = mode;
        }

        // Text that does not parse gives the type's default value.
        public int AsInt() { return ParseInt(Value); }
        public long AsLong() { return ParseLong(Value); }
        public string AsString() { return Value; }

        public bool AsBool()
        {
            bool ret;
            bool.TryParse(Value, out ret);
            return ret;
        }

        /// <summary>
        /// Writers format floats with ToString(), so text that is not invariant is tried again with
        /// the current culture.
        /// </summary>
        public float AsFloat()
        {
            float ret;
            if (!float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
                float.TryParse(Value, NumberStyles.Float, CultureInfo.CurrentCulture, out ret);
            return ret;
        }

        public int KeyAsInt() { return ParseInt(KeyValue); }
        public long KeyAsLong() { return ParseLong(KeyValue); }
        public string KeyAsString() { return KeyValue; }

        static int ParseInt(string s)
        {
            int ret;
            int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret);
            return ret;
        }

        static long ParseLong(string s)
        {
            long ret;
            long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret);
            return ret;
        }
    }
}
