/*
 * Query message carrying a list of EIN strings, plus a flag asking that the answer wait until
 * index data is non-stale.
 */
using System.Collections.Generic;
using simplyCQRS.Query;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanyAllFromEINQuery : IQuery
    {
        public List<string> EINs { get; set; }
        public bool WaitForNonStaleResults { get; set; }
    }
}
