using System;
using System.Linq;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public static class DocumentSessionYearExtensions
    {
        /// <summary>
        /// The year of the payroll database the session points to: the Year of this computer's
        /// Application settings document.
        /// </summary>
        public static int DatabaseYear(this IDocumentSession session)
        {
            var application = session.Query<Application>().First(a => a.ComputerId == Environment.MachineName);
            return int.Parse(application.Year);
        }
    }
}
