using System;

namespace LogicEngine
{
    /// <summary>
    /// Sink for the engine's running notes and game-log text. Each entry is one line on the
    /// standard error stream; a failing write is dropped, so a note never throws.
    /// </summary>
    public static class Log
    {
        public static void AddLog(string message)
        {
            try { Console.Error.WriteLine(message); }
            catch { }
        }
    }
}
