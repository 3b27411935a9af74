/*
 * Groups Raven JSON arrays of companies, employees, payrolls and contractors for an import, and
 * pairs the company array with a list of ImportValidateCompany entries.
 */
using System.Collections.Generic;
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay16.Import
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
        public ExistingRavenCompanies Companies { get; set; }
        public RavenJArray Employees { get; set; }
        public RavenJArray Payrolls { get; set; }
        public RavenJArray Contractors { get; set; }

        public ImportRavenData()
        {
            // Only the company holder is created here, so the employee, payroll and contractor
            // arrays stay null until assigned.
            Companies = new ExistingRavenCompanies();
        }
    }
}
