/*
 * Writes log messages to Trace listeners, using the severity name as the category.
 */
using System.Diagnostics;

namespace Norvomex.Common.Log
{
    public enum LOGSEVERITY
    {
        INFO
    }

    public static class Logger
    {
        public static void Log(string message, LOGSEVERITY severity)
        {
            Trace.WriteLine(message, severity.ToString());
        }
    }
}
