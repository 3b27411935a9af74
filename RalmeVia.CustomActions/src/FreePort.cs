/*
 * Picks a TCP port number above a floor by collecting the local ports of active TCP listeners and
 * connections, then stepping upward until it reaches a number not among them.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace RalmeVia.CustomActions
{
    public static class FreePort
    {
        public static int Get(int moreThan)
        {
            var freePortNumber = 0;

            var usedPorts = new List<int>();
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            foreach (var ipEndPoint in ipGlobalProperties.GetActiveTcpListeners())
            {
                usedPorts.Add(ipEndPoint.Port);
            }

            foreach (var tcpConnectionInformation in ipGlobalProperties.GetActiveTcpConnections())
            {
                usedPorts.Add(tcpConnectionInformation.LocalEndPoint.Port);
            }

            // The floor is at least 8000, and the result is always strictly above it. With
            // moreThan 5000 the first candidate is 8001, with moreThan 9000 it is 9001, and each
            // used number is skipped.
            moreThan = Math.Max(8000, moreThan);

            var isFound = false;
            while (!isFound)
            {
                freePortNumber = ++moreThan;
                isFound = !usedPorts.Contains(freePortNumber);
            }
            return freePortNumber;
        }
    }
}
