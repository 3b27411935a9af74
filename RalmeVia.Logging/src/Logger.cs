/*
 * Turns log calls into SignalR broadcasts, console lines and Windows event log entries. Each
 * public method packs its arguments into a dictionary and calls Log. Log may read the request
 * body, formats the text according to the log kind, and passes it to LogToHub. LogToHub broadcasts
 * through the LogHub context, adds a timestamped General copy that also goes to the console, then
 * queues an event-log write. Console and event-log writes run on background tasks, so they can
 * finish after the caller returns and out of order with each other.
 */
using Formo;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Nancy;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeVia.Logging
{
    public class Logger : ILogger
    {
        private readonly IComputerIdentifier _computerIdentifier;
        private readonly IHubContext _hubContext;

        public Logger(IComputerIdentifier computerIdentifier)
        {
            _computerIdentifier = computerIdentifier;
            // The hub context is resolved once, so every message from this instance goes through
            // the same LogHub connection manager.
            _hubContext = GlobalHost.ConnectionManager.GetHubContext<LogHub>();
        }

        private void Log(NancyContext context, Exception exp, LogType logType, IDictionary userCustomData, HubType type = HubType.General)
        {
            // A new Formo Configuration is built on every call, so LogRequest is looked up each
            // time and is false when the setting is absent.
            dynamic settings = new Configuration();
            dynamic saveRequest = settings.LogRequest(false);

            var body = string.Empty;

            // The body is read only when a context and body exist and LogRequest is on. Otherwise
            // body stays empty.
            if (context != null && context.Request.Body != null && saveRequest)
            {
                // The stream is rewound because earlier pipeline stages may have read it.
                // Disposing the StreamReader also disposes the request body stream.
                context.Request.Body.Seek(0, System.IO.SeekOrigin.Begin);
                using(var sr = new StreamReader(context.Request.Body))
                {
                    body = sr.ReadToEnd();
                }
            }

            switch (logType)
            {
                case LogType.Exception:
                    // With LogRequest on, the body goes on its own line. Otherwise string.Format
                    // ignores the seventh argument. exp must be non-null. A null context yields
                    // empty method and path.
                    var formattedMessage = string.Format(saveRequest ? "[{0}] {1} {2} {3} {4} {5}\n{6}" : "[{0}] {1} {2} {3} {4} {5}",
                        Thread.CurrentThread.ManagedThreadId.ToString().JustifyLeft(6),
                        context != null ? context.Request.Method : string.Empty,
                        context != null ? context.Request.Url.Path : string.Empty,
                        exp.Message, exp.Source, exp.StackTrace,
                        body);
                    // Both Exception overloads leave type at General, so only LogToHub's
                    // timestamped copy is broadcast.
                    LogToHub(logType, new HubMessage() { Message = formattedMessage, Type = type });
                    break;
                case LogType.ElapsedTime:
                    // This branch needs both "ElapsedTime" and "Message" keys, which ElapsedTime
                    // supplies. It outputs the thread id, the milliseconds, then the message, plus
                    // the body when LogRequest is on.
                    var hubMessage = new HubMessage()
                    {
                        Message = string.Format(saveRequest ? "[{0}] {1} {2}\n{3}" : "[{0}] {1} {2}",
                        Thread.CurrentThread.ManagedThreadId.ToString().JustifyLeft(6),
                        userCustomData["ElapsedTime"].ToString().JustifyLeft(6),
                        userCustomData["Message"],
                        body)
                    };
                    hubMessage.Type = type;

                    LogToHub(logType, hubMessage);
                    break;
                // This branch handles Info, Debug, Warning and Request. A null "Message" value
                // makes ToString throw here, so nothing is broadcast and the exception reaches the
                // caller.
                default:
                    var message = new HubMessage()
                    {
                        Message = userCustomData["Message"].ToString(),
                        Type = type
                    };
                    // Only the HubType Info overload stores Parameters. A params call with no
                    // extra arguments stores an empty array, not null.
                    if (userCustomData.Contains("Parameters") && userCustomData["Parameters"] != null)
                    {
                        message.Parameters = (string[])userCustomData["Parameters"];
                    }
                    LogToHub(logType, message);
                    break;
            }
        }

        public void Exception(NancyContext context, Exception exp)
        {
            Log(context, exp, LogType.Exception, null);
        }

        public void Exception(Exception exp)
        {
            Log(null, exp, LogType.Exception, null);
        }

        public void Debug(string message)
        {
            Log(null, null, LogType.Debug, new Dictionary<string, object>() { { "Message", message } });
        }

        public void Info(string message)
        {
            Log(null, null, LogType.Info, new Dictionary<string, object>() { { "Message", message } });
        }

        public void Info(string message, HubType type, params string[] parameters)
        {
            // The type chosen here makes LogToHub send this message twice: once as-is and once as
            // the General copy.
            Log(null, null, LogType.Info, new Dictionary<string, object>() { { "Message", message }, { "Parameters", parameters } }, type);
        }

        public void Warning(string message)
        {
            Log(null, null, LogType.Warning, new Dictionary<string, object>() { { "Message", message } });
        }

        /// <summary>
        /// This overload is not declared on ILogger, so callers reach it only through the Logger
        /// type.
        /// </summary>
        public void Warning(string message, HubType type)
        {
            Log(null, null, LogType.Warning, new Dictionary<string, object>() { { "Message", message } }, type);
        }

        public void ElapsedTime(NancyContext context, string message, long elapsedTime)
        {
            Log(context, null, LogType.ElapsedTime, new Dictionary<string, object>() { { "Message", message }, { "ElapsedTime", elapsedTime } });
        }

        public void Request(string message)
        {
            Log(null, null, LogType.Request, new Dictionary<string, object>() { { "Message", message } });
        }

        /// <summary>
        /// A non-General message is first sent unchanged. Every call then sends a General copy
        /// formatted as "MM/dd/yyyy hh:mm:ss.fff tt [Info] text", using local time and the LogType
        /// name.
        /// </summary>
        private void LogToHub(LogType logType, HubMessage message)
        {
            var messages = new List<HubMessage>();
            try
            {
                if (message.Type != HubType.General)
                {
                    messages.Add(message);
                }

                messages.Add(new HubMessage()
                {
                    Message = string.Format("{0} [{1}] {2}", DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"), Enum.GetName(typeof(LogType), logType), message.Message),
                    Type = HubType.General
                });

                foreach (var msg in messages)
                {
                    _hubContext.Clients.All.addMessage(msg);

                    // Only the General copy reaches the console, so each call prints one line.
                    if (msg.Type == HubType.General)
                    {
                        LogConsole(msg.Message);
                    }                    
                }
            }
            catch { }
            
            // The event log receives the original text, without the timestamp prefix.
            LogEventLog(message.Message, logType);
        }

        private void LogEventLog(string message, LogType logType)
        {
            // This runs on a background task, so a failure here, such as from EventLog.WriteEntry,
            // is never raised to the caller.
            Task.Factory.StartNew(() =>
            {
                var eventSource = GetEventSource();
                if (eventSource == null)
                {
                    return;
                }

                // Only Exception, Info and Warning entries reach the event log.
                if (logType == LogType.Debug || logType == LogType.ElapsedTime || logType == LogType.Request || logType == LogType.Response)
                {
                    return;
                }

                var eventLogType = EventLogEntryType.Information;
                switch (logType)
                {
                    case LogType.Exception:
                        eventLogType = EventLogEntryType.Error;
                        break;
                    case LogType.Info:
                        eventLogType = EventLogEntryType.Information;
                        break;
                    case LogType.Warning:
                        eventLogType = EventLogEntryType.Warning;
                        break;
                }

                EventLog.WriteEntry(eventSource, message, eventLogType);               
            });
        }

        /// <summary>
        /// This is fire-and-forget, so lines from concurrent calls may appear in a different order
        /// than the calls were made.
        /// </summary>
        private static void LogConsole(string message)
        {
            Task.Factory.StartNew(() =>
            {
                Console.WriteLine(message);
            });
        }

        /// <summary>
        /// Takes the first entry-assembly type whose direct base class is ServiceBase and reads its
        /// static EventSource property; GetValue gets a null target. Returns null when there is no
        /// such type or property, which skips the event log. This reflection repeats on every
        /// write.
        /// </summary>
        private static string GetEventSource()
        {
            var serviceBaseType = Assembly.GetEntryAssembly().GetTypes().FirstOrDefault(t => t.BaseType != null && t.BaseType == typeof(System.ServiceProcess.ServiceBase));
            if (serviceBaseType == null)
            {
                return null;
            }

            var property = serviceBaseType.GetProperty("EventSource");
            if (property == null)
            {
                return null;
            }

            return (string)property.GetValue(null, null);
        }
    }
}
