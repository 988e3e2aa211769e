using System;

namespace LogicEngine
{
    /// <summary>
    /// Sink for the errors and notes that catch blocks and checks report. Each entry is one line
    /// on the standard error stream. A failing write is dropped, so a report never throws.
    /// </summary>
    public static class Error
    {
        public static void AddError(string message)
        {
            Write("Error: " + message);
        }

        /// <summary>
        /// The details, when given, follow the message on the same line.
        /// </summary>
        public static void AddError(string message, string details)
        {
            Write("Error: " + message + (string.IsNullOrEmpty(details) ? "" : " " + details));
        }

        public static void AddError(Exception e)
        {
            Write("Error: " + e);
        }

        public static void AddLog(string message)
        {
            Write(message);
        }

        private static void Write(string line)
        {
            try { Console.Error.WriteLine(line); }
            catch { }
        }
    }
}
