/*
 * Groups data loaded from the document store for an import: existing companies, plus employees,
 * payrolls and contractors as raw JSON arrays.
 */
using Raven.Abstractions.Linq;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using Raven.Json.Linq;
using BrataLorServer.Models.Document;
using BrataLorServer.Models.Repository;
using RalmeVia.Data;
using RalmeVia.Data.RavenDB;
using RalmeVia.Module.PRPay20.Data;
using RalmeVia.Module.PRPay20.Document;
using RalmeVia.Module.PRPay20.Rvn;
using RalmeVia.Module.PRPay20.Utilities;
using RalmeVia.Module.PRPay20.ViewModels;
using RalmeVia.Utils.ACL;
using RalmeVia.Utils.File;
using RalmeVia.Utils.Repository;

namespace RalmeVia.Module.PRPay20.Import
{
    public class ImportRavenData
    {
        /// <summary>
        /// Only Companies is created here; the three arrays stay null until assigned.
        /// </summary>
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
