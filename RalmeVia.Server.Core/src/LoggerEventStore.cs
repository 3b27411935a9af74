/*
 * Acts as the simplyCQRS bus's event store but only logs to the injected logger. Each registration
 * and each bus event becomes one Info line, and event inputs and outputs are ignored.
 */
using System;
using simplyCQRS;
using RalmeVia.Logging;

namespace RalmeVia.Server.Core
{
    public class LoggerEventStore : IEventStore
    {
        private readonly ILogger _logger;

        public LoggerEventStore(ILogger logger)
        {
            _logger = logger;
        }

        public void Registration(string registrationType, Type type, Type resultType, Type handlerType)
        {
            // resultType may be null, which leaves an empty slot in the line.
            _logger.Info($"Bus registration: {registrationType} {type.Name} {(resultType != null ? resultType.Name : string.Empty)} {handlerType.Name}");
        }

        public void Event(string eventName, object input, object output)
        {
            _logger.Info($"Bus event: {eventName}");
        }
    }
}
