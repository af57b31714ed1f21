/*
 * Logs an exception as an error trace: its message, a newline, then the given stack trace.
 */
namespace ReflectionStudio.Core.Events
{
    using System;
    using System.Diagnostics;

    public static class Tracer
    {
        public static void Error(string stackTrace, Exception exception)
        {
            Trace.TraceError("{0}{1}{2}", exception.Message, Environment.NewLine, stackTrace);
        }
    }
}
