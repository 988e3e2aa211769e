/*
 * Gives the two log actions, Success and Fail, fixed slots 0 and 1 in the shared
 * GameData.LogActions collection, so callers reach them by name instead of by number.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static class LogActions_Obj
        {
            /// <summary>
            /// Словарь с действиями.
            /// "Успешно"
            /// </summary>
            public static clLogAction Success
            {
                get { return LogActions[0]; }
                set { LogActions[0] = value; }
            }

            /// <summary>
            /// Словарь с действиями.
            /// "Неудачно"
            /// </summary>
            public static clLogAction Fail
            {
                get { return LogActions[1]; }
                // Assigning Fail replaces the object at index 1 for every reader of that slot.
                set { LogActions[1] = value; }
            }
        }
    }
}
