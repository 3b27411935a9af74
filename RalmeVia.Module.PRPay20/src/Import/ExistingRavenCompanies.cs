/*
 * Holds companies already stored, found during an import, as validation entries plus a raw JSON
 * array; the list starts empty and Data starts null.
 */
using RalmeVia.Module.PRPay20.Document;
using RalmeVia.Utils.Language;
using Raven.Json.Linq;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay20.Import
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
