/*
 * SignalR hub whose Send rebroadcasts a string to every connected client's addMessage handler.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace RalmeVia.Logging
{
    public class LogHub : Hub
    {
        public void Send(string message)
        {            
            Clients.All.addMessage(message);            
        }
    }
}
