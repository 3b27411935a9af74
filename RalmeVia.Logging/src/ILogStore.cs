/*
 * Contract for per-request log persistence: saving an exception with optional tags and custom
 * data, queueing pending logs, listing them, and deleting one by id.
 */
using Nancy;
using System;
using System.Collections;
using System.Collections.Generic;

namespace RalmeVia.Logging
{
    public interface ILogStore
    {
        void Save(NancyContext context, Exception exception, IList<string> tags = null, IDictionary userCustomData = null);
        void SaveForLater(NancyContext context, PendingLog pendingLog);
        List<PendingLog> Pending(NancyContext context);
        void Delete(NancyContext context, string id);
    }
}
