/*
 * Holds a list of ImportValidateCompany entries, created empty so callers can add at once, beside
 * a RavenJArray that starts null.
 */
using System.Collections.Generic;

using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay24.Import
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
}
