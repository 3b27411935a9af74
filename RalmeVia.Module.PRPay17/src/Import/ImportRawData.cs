/*
 * Groups imported RavenJArray data for companies, employees, payrolls and contractors; companies
 * also carry a list of ImportValidateCompany entries.
 */
using System.Collections.Generic;
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay17.Import
{
    public class ExistingRavenCompanies
    {
        public ExistingRavenCompanies()
        {
            // Starts empty so callers can add at once; Data stays null until assigned.
            Existings = new List<ImportValidateCompany>();
        }
        public List<ImportValidateCompany> Existings { get; set; }
        public RavenJArray Data { get; set; }
    }
    
    public class ImportRavenData
    {
        public ExistingRavenCompanies Companies { get; set; }
        public RavenJArray Employees { get; set; }
        public RavenJArray Payrolls { get; set; }
        public RavenJArray Contractors { get; set; }

        public ImportRavenData()
        {
            // The three arrays stay null until assigned.
            Companies = new ExistingRavenCompanies();
        }
    }
}
