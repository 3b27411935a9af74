/*
 * Logging contract implemented by Logger. It covers exceptions with or without a Nancy request,
 * Debug, Info, Warning and Request messages, a HubType-targeted Info variant, and request timings.
 */
using Nancy;
using System;

namespace RalmeVia.Logging
{
    public interface ILogger
    {
        void Exception(NancyContext context, Exception exp);
        void Exception(Exception exp);
        void Debug(string message);

        void Info(string message);
        void Info(string message, HubType type, params string[] parameters);
        void Warning(string message);
        void ElapsedTime(NancyContext context, string message, long elapsedTime);
        void Request(string message);
    }
}
