// Stand-in for Microsoft.AspNet.SignalR 1.x (no registry serves it): hubs and hub contexts whose
// Clients.All sends an invocation to every client connected to the hub, and none when none are.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHub
    {
    }

    public interface IHubConnectionContext
    {
        dynamic All { get; }
    }
}

namespace Microsoft.AspNet.SignalR
{
    public abstract class Hub : IHub
    {
        protected Hub()
        {
            Clients = GlobalHost.Connections.GetHubContext(GetType().Name).Clients;
        }

        public IHubConnectionContext Clients { get; set; }
    }

    public interface IHubContext
    {
        IHubConnectionContext Clients { get; }
    }

    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : IHub;
    }

    public static class GlobalHost
    {
        private static readonly ConnectionManager Manager = new ConnectionManager();

        public static IConnectionManager ConnectionManager
        {
            get { return Manager; }
        }

        internal static ConnectionManager Connections
        {
            get { return Manager; }
        }
    }

    /// <summary>MapHubs takes it; nothing of it is configured.</summary>
    public class HubConfiguration
    {
    }

    /// <summary>
    /// Keeps the connections of each hub. A connection holds the invocations sent to it until its
    /// client polls them; one not polled for a minute is dropped.
    /// </summary>
    internal class ConnectionManager : IConnectionManager
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(1);
        private readonly List<Connection> _connections = new List<Connection>();

        public IHubContext GetHubContext<T>() where T : IHub
        {
            return GetHubContext(typeof(T).Name);
        }

        internal IHubContext GetHubContext(string hubName)
        {
            return new HubContext(new ClientsProxy(this, hubName));
        }

        /// <summary>The invocations waiting for the connection, which is made on its first poll.</summary>
        internal IList<Invocation> Poll(string hubName, string connectionId)
        {
            lock (_connections)
            {
                var connection = _connections.FirstOrDefault(c => c.Id == connectionId && string.Equals(c.Hub, hubName, StringComparison.OrdinalIgnoreCase));
                if (connection == null)
                {
                    connection = new Connection { Id = connectionId, Hub = hubName };
                    _connections.Add(connection);
                }

                connection.LastPoll = DateTime.UtcNow;
                var pending = connection.Pending.ToList();
                connection.Pending.Clear();
                return pending;
            }
        }

        private void Send(string hubName, string method, object[] args)
        {
            lock (_connections)
            {
                _connections.RemoveAll(c => DateTime.UtcNow - c.LastPoll > Timeout);
                foreach (var connection in _connections.Where(c => string.Equals(c.Hub, hubName, StringComparison.OrdinalIgnoreCase)))
                {
                    connection.Pending.Add(new Invocation { H = hubName, M = method, A = args });
                }
            }
        }

        private class HubContext : IHubContext
        {
            public HubContext(IHubConnectionContext clients)
            {
                Clients = clients;
            }

            public IHubConnectionContext Clients { get; private set; }
        }

        private class ClientsProxy : IHubConnectionContext
        {
            private readonly ConnectionManager _manager;
            private readonly string _hubName;

            public ClientsProxy(ConnectionManager manager, string hubName)
            {
                _manager = manager;
                _hubName = hubName;
            }

            public dynamic All
            {
                get { return new ClientMethods(_manager, _hubName); }
            }
        }

        /// <summary>Any method called on it is sent to the hub's clients.</summary>
        private class ClientMethods : DynamicObject
        {
            private readonly ConnectionManager _manager;
            private readonly string _hubName;

            public ClientMethods(ConnectionManager manager, string hubName)
            {
                _manager = manager;
                _hubName = hubName;
            }

            public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
            {
                _manager.Send(_hubName, binder.Name, args);
                result = null;
                return true;
            }
        }

        private class Connection
        {
            public string Id;
            public string Hub;
            public DateTime LastPoll;
            public readonly List<Invocation> Pending = new List<Invocation>();
        }
    }

    /// <summary>A client method call: hub, method and arguments.</summary>
    internal class Invocation
    {
        public string H { get; set; }

        public string M { get; set; }

        public object[] A { get; set; }
    }
}
