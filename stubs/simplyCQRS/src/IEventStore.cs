// Stand-in for simplyCQRS (no registry serves it): told of each handler registered and each message handled.
using System;

namespace simplyCQRS
{
    public interface IEventStore
    {
        /// <summary>
        /// registrationType is "Command", "Query" or "Saga"; resultType is null for commands and
        /// sagas that return nothing.
        /// </summary>
        void Registration(string registrationType, Type type, Type resultType, Type handlerType);

        void Event(string eventName, object input, object output);
    }
}
