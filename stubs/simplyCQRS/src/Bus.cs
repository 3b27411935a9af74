// Stand-in for simplyCQRS (no registry serves it): the static bus that finds the handler of a
// message in the appended assemblies and builds it through the current service locator.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using simplyCQRS.Command;
using simplyCQRS.Query;
using simplyCQRS.Saga;

namespace simplyCQRS
{
    public static class Bus
    {
        private class HandlerRegistration
        {
            public Type HandlerType;
            public Type ResultType;
        }

        private static readonly ConcurrentDictionary<Type, HandlerRegistration> Handlers = new ConcurrentDictionary<Type, HandlerRegistration>();

        /// <summary>
        /// The locator of the request or task running on this thread.
        /// </summary>
        [ThreadStatic]
        private static IServiceLocator _threadLocator;

        /// <summary>
        /// The last locator set on any thread, used where the running thread has none.
        /// </summary>
        private static volatile IServiceLocator _lastLocator;

        /// <summary>
        /// Starts the bus afresh, with no handlers known. The server passes Context.Server and
        /// false; neither changes how messages are dispatched.
        /// </summary>
        public static void Initialize(Context context, bool flag)
        {
            Handlers.Clear();
        }

        public static void SetServiceLocator(IServiceLocator serviceLocator)
        {
            _threadLocator = serviceLocator;
            _lastLocator = serviceLocator;
        }

        public static void ReleaseServiceLocator()
        {
            _threadLocator = null;
        }

        /// <summary>
        /// Registers every concrete handler in the assembly under the exact type of the message
        /// it handles, and tells the event store, if the current locator gives one.
        /// </summary>
        public static void AppendAssembly(Assembly assembly)
        {
            var eventStore = GetEventStore(CurrentLocatorOrNull());

            foreach (var type in assembly.GetTypes())
            {
                if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters)
                {
                    continue;
                }

                for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    if (!baseType.IsGenericType)
                    {
                        continue;
                    }

                    var definition = baseType.GetGenericTypeDefinition();
                    string kind;
                    if (definition == typeof(CommandHandler<>))
                    {
                        kind = "Command";
                    }
                    else if (definition == typeof(QueryHandler<,>))
                    {
                        kind = "Query";
                    }
                    else if (definition == typeof(SagaHandler<>) || definition == typeof(SagaHandler<,>))
                    {
                        kind = "Saga";
                    }
                    else
                    {
                        continue;
                    }

                    var arguments = baseType.GetGenericArguments();
                    var registration = new HandlerRegistration
                    {
                        HandlerType = type,
                        ResultType = arguments.Length > 1 ? arguments[1] : null
                    };
                    Handlers[arguments[0]] = registration;

                    if (eventStore != null)
                    {
                        eventStore.Registration(kind, arguments[0], registration.ResultType, type);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// A failing command handler surfaces as a CommandExecutionException around what it threw.
        /// </summary>
        public static void Send(ICommand command)
        {
            try
            {
                Dispatch(command);
            }
            catch (Exception ex)
            {
                throw new CommandExecutionException(command, ex);
            }
        }

        public static TResult Query<TResult>(IQuery query)
        {
            return (TResult)Dispatch(query);
        }

        public static dynamic Query(IQuery query)
        {
            return Dispatch(query);
        }

        public static TResult Execute<TResult>(ISaga saga)
        {
            return (TResult)Dispatch(saga);
        }

        /// <summary>
        /// Returns the saga's result, or null for a saga that returns nothing.
        /// </summary>
        public static dynamic Execute(ISaga saga)
        {
            return Dispatch(saga);
        }

        private static object Dispatch(object message)
        {
            var messageType = message.GetType();

            HandlerRegistration registration;
            if (!Handlers.TryGetValue(messageType, out registration))
            {
                throw new InvalidOperationException(string.Format("No handler for {0} in the assemblies appended to the bus.", messageType.FullName));
            }

            var locator = CurrentLocatorOrNull();
            if (locator == null)
            {
                throw new InvalidOperationException(string.Format("No service locator is set to build the handler of {0}.", messageType.FullName));
            }

            var handler = (IMessageHandler)locator.Resolve(registration.HandlerType);
            var result = handler.Handle(message);

            var eventStore = GetEventStore(locator);
            if (eventStore != null)
            {
                eventStore.Event(messageType.Name, message, result);
            }

            return result;
        }

        private static IServiceLocator CurrentLocatorOrNull()
        {
            return _threadLocator ?? _lastLocator;
        }

        /// <summary>
        /// The event store is optional: a locator without one (or unable to build one) records
        /// nothing.
        /// </summary>
        private static IEventStore GetEventStore(IServiceLocator locator)
        {
            if (locator == null)
            {
                return null;
            }

            try
            {
                return locator.Resolve(typeof(IEventStore)) as IEventStore;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
