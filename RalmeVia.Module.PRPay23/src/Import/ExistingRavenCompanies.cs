/*
 * Pairs a list of ImportValidateCompany entries, created empty and ready to append to, with raw
 * RavenJArray data that stays null until assigned.
 */
using System.Collections.Generic;
using Raven.Json.Linq;
using RalmeVia.Module.PRPay23.Data;

namespace RalmeVia.Module.PRPay23.Import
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
