using System;
using System.Collections.Generic;

namespace RalmeVia.Logging
{
    public static class LoggingConfig
    {
        static LoggingConfig()
        {
            LogChacma = new List<LogType> { LogType.Exception };
        }

        public static List<LogType> LogChacma { get; set; }
    }
}
