using Raven.Client;
using Raven.Client.Document;

namespace RalmeVia.Utils.Extensions
{
    public static class SessionExtensions
    {
        /// <summary>
        /// The tax year of the database the session works on, read from the last two digits of
        /// its name: "PRPay22" gives 2022.
        /// </summary>
        public static int DatabaseYear(this IDocumentSession session)
        {
            var database = ((DocumentStore)session.Advanced.DocumentStore).DefaultDatabase;
            return 2000 + int.Parse(database.Substring(database.Length - 2));
        }
    }
}
