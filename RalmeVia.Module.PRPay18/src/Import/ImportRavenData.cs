/*
 * Plain holders for imported Raven JSON arrays of companies, employees, payrolls and contractors;
 * company data sits beside an Existings list.
 */
using System.Collections.Generic;
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay18.Import
{
    public class ExistingRavenCompanies
    {
        public ExistingRavenCompanies()
        {
            Existings = new List<ImportValidateCompany>();
        }

        public List<ImportValidateCompany> Existings { get; set; }

        public RavenJArray Data { get; set; }
    }

    public class ImportRavenData
    {
        public ImportRavenData()
        {
            // The constructors create Companies and its Existings list, so both can be used at
            // once, but every RavenJArray property, Companies.Data included, stays null until
            // assigned.
            Companies = new ExistingRavenCompanies();
        }

        public ExistingRavenCompanies Companies { get; set; }

        public RavenJArray Employees { get; set; }

        public RavenJArray Payrolls { get; set; }

        public RavenJArray Contractors { get; set; }
    }
}
