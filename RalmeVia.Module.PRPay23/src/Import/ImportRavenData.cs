/*
 * Groups Raven JSON arrays of employees, payrolls and contractors with a companies holder that the
 * constructor creates; the three arrays stay null until assigned.
 */
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay23.Import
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
