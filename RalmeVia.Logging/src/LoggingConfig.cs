/*
 * A process-wide, replaceable list of log kinds, initially containing only Exception.
 */
using System;
using System.Collections.Generic;

namespace RalmeVia.Logging
{
    public static class LoggingConfig
    {
        static LoggingConfig()
        {
            LoggedTypes = new List<LogType> { LogType.Exception };
        }

        public static List<LogType> LoggedTypes { get; set; }
    }
}
