namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Aliases for Origins slots 0 to 11. From index 4 onward, entries come in pairs that
        /// differ only in the parent or the gender.
        /// </summary>
        public static partial class Origins_Obj
        {
            /// <summary>
            /// Происхождение "Из серых камней замка" 
            /// </summary>
            public static clOrigin Castle
            {
                // Slots 0 to 3 are the general origins, with no gendered counterparts.
                get { return Origins[0]; }
                set { Origins[0] = value; }
            }

            /// <summary>
            /// Происхождение "Выходец из маленького городка" 
            /// </summary>
            public static clOrigin Townsfolk
            {
                get { return Origins[1]; }
                set { Origins[1] = value; }
            }

            /// <summary>
            /// Происхождение "Из глуши сельской" 
            /// </summary>
            public static clOrigin Villager
            {
                get { return Origins[2]; }
                set { Origins[2] = value; }
            }

            /// <summary>
            /// Происхождение "Родители неизвестны" 
            /// </summary>
            public static clOrigin Unknown
            {
                get { return Origins[3]; }
                set { Origins[3] = value; }
            }

            /// <summary>
            /// Происхождение "Son of a Lady"
            /// </summary>
            public static clOrigin NoFather
            {
                // Slots 4 and 5 are the single-parent pair. NoFather and NoMother are the property
                // names callers use, whatever the summary text says.
                get { return Origins[4]; }
                set { Origins[4] = value; }
            }

            /// <summary>
            /// Происхождение "Son of a Lord" 
            /// </summary>
            public static clOrigin NoMother
            {
                get { return Origins[5]; }
                set { Origins[5] = value; }
            }

            /// <summary>
            /// Происхождение "Сын помещика"
            /// </summary>
            public static clOrigin Landlord
            {
                // From 6 onward the male variant is the even index and the female variant the next
                // odd one: 6 and 7, 8 and 9, 10 and 11.
                get { return Origins[6]; }
                set { Origins[6] = value; }
            }

            /// <summary>
            /// Происхождение "Дочь помещика"
            /// </summary>
            public static clOrigin LandlordFemale
            {
                get { return Origins[7]; }
                set { Origins[7] = value; }
            }

            /// <summary>
            /// Происхождение "Сын купца"
            /// </summary>
            public static clOrigin Merchant
            {
                get { return Origins[8]; }
                set { Origins[8] = value; }
            }

            /// <summary>
            /// Происхождение "Дочь купца"
            /// </summary>
            public static clOrigin MerchantFemale
            {
                get { return Origins[9]; }
                set { Origins[9] = value; }
            }

            /// <summary>
            /// Происхождение "Сын ювелира" 
            /// </summary>
            public static clOrigin Jeweler
            {
                get { return Origins[10]; }
                set { Origins[10] = value; }
            }

            /// <summary>
            /// Происхождение "Дочь ювелира"
            /// </summary>
            public static clOrigin JewelerFemale
            {
                // Index 11 is the last origin, so Origins needs at least 12 entries.
                get { return Origins[11]; }
                set { Origins[11] = value; }
            }
        }
    }
}
