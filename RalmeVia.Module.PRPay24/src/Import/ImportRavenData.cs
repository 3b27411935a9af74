/*
 * Bundles RavenJArray collections for employees, payrolls and contractors with a company holder
 * that the constructor creates up front; the arrays start null.
 */
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay24.Import
{
    public class ImportRavenData
    {
        public ImportRavenData()
        {
            Companies = new ExistingRavenCompanies();
        }
        public ExistingRavenCompanies Companies { get; set; }
        public RavenJArray Employees { get; set; }
        public RavenJArray Payrolls { get; set; }
        public RavenJArray Contractors { get; set; }

    }
}
