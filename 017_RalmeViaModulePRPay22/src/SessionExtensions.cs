using Raven.Client;

namespace RalmeVia.Module.PRPay22
{
    public static class SessionExtensions
    {
        /// <summary>
        /// The tax year of the database a module session reads: the module's own database, named
        /// after its suite year (PRPay22 holds 2022).
        /// </summary>
        public static int DatabaseYear(this IDocumentSession session)
        {
            return RoutesConfig.Config.SuiteYear;
        }
    }
}
