/*
 * Formats each entry as a level letter, tag and message, such as "I MINDA: started", on standard
 * error.
 */
using System;

namespace DORVIREN.MINDASuite.Core.Utilities
{
    /// <summary>
    /// Writes the log to standard error, one line an entry.
    /// </summary>
    public static class LogHelper
    {
        public static void Verbose(string tag, string format, params object[] args) { Write("V", tag, format, args); }
        public static void Info(string tag, string format, params object[] args) { Write("I", tag, format, args); }
        public static void Error(string tag, string format, params object[] args) { Write("E", tag, format, args); }

        private static void Write(string level, string tag, string format, object[] args)
        {
            // string.Format runs only when there are arguments, so a message with literal braces
            // and no arguments prints as it is instead of throwing a FormatException.
            Console.Error.WriteLine("{0} {1}: {2}", level, tag, args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
