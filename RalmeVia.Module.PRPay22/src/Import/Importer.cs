/*
 * Finds which EINs already belong to stored companies and defines the containers an import fills.
 * ValidateCompanies splits the EINs into chunks, queries the bus once per chunk, and copies each
 * match's EIN and name into one ExistingCompanies result. ImportData pairs that result with DBF
 * readers for company details, employees, payrolls and contractors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBFReader = RalmeVia.Utils.Dbase.DbfReader;
using Raven.Client;
using System.Web;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Import
{
    public class Importer
    {
        protected IDocumentSession Session { get; set; }
        public Importer(IDocumentSession session)
        {
            // Raises RavenDB's per-session request cap so a long import does not hit the default
            // limit and throw.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;    
            Session = session;
        }

        public ExistingCompanies ValidateCompanies(List<string> eins)
        {
            //ok do this in groups of 100
            ExistingCompanies ec = new ExistingCompanies();
            var lists = eins.Split(100);
            foreach (var list in lists)
            {
                // Requesting non-stale results makes the query wait for an up-to-date index, so
                // recently saved companies are not missed.
                var companies = Bus.Query<List<Data.Entities.Company>>(new CQRS.Queries.CompanyAllFromEINQuery()
                {
                    EINs = list, WaitForNonStaleResults = true
                });
                // Only EIN and name are kept. Matches from every chunk accumulate in the same
                // list, and EINs with no stored company add nothing.
                ec.Existings.AddRange(companies.Select(x =>
                {
                    return new ImportValidateCompany()
                    {
                        EIN = x.EIN,
                        Name = x.Name
                    };
                }));
            }

            return ec;
        }
    }

    public class ImportValidateCompany
    {
        public string Name { get; set; }
        public string EIN { get; set; }
    }

    public class ImportData
    {
        public ImportData()
        {
            Companies = new ExistingCompanies();
        }
        public ExistingCompanies Companies { get; set; }

        public DBFReader CompanyDetails { get; set; }
        public DBFReader Employees { get; set; }
        public DBFReader Payrolls { get; set; }
        public DBFReader Contractors { get; set; }
    }

    public class PayrollData
    {
        public string Ein { get; set; }
        public DateTime PayDate { get; set; }
        public string SSN { get; set; }
    }
}
