/*
 * Kinds of log entry; Logger picks the event-log severity from them.
 */
using System;

namespace RalmeVia.Logging
{
    public enum LogType
    {
        Exception,
        Info,
        Debug,
        Warning,
        ElapsedTime,
        Request,
        Response
    }
}
