/*
 * Defines a RavenDB map-reduce index that groups payments by company, contractor, informative type
 * and pay-date year, gathering each group's payments into one array. The Map and Reduce outputs
 * share the shape of Result.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class PaymentsByContractorReducer : AbstractIndexCreationTask<Payment, PaymentsByContractorReducer.Result>
    {
        public PaymentsByContractorReducer()
        {
            // Each payment becomes a one-element Payments array so that map output looks like
            // reduce output. A PayDate in 2021 gives Year "2021".
            Map = payments => payments.Select(p => new { ContractorId = p.ContractorId, CompanyId = p.CompanyId, Year = p.PayDate.Year.ToString(), InformativeType = p.InformativeTypeId, Payments = new[] { p } });
            // SelectMany concatenates the groups' arrays, so running Reduce again over reduced
            // entries still merges correctly.
            Reduce = results => results.GroupBy(r => new { r.CompanyId, r.ContractorId, r.InformativeType, r.Year })
                .Select(g => new
                {
                    ContractorId = g.Key.ContractorId,
                    CompanyId = g.Key.CompanyId,
                    Year = g.Key.Year,
                    InformativeType = g.Key.InformativeType,
                    Payments = g.SelectMany(x => x.Payments)
                });
        }
        /// <summary>
        /// Property names must match the anonymous-object fields emitted above.
        /// </summary>
        public class Result
        {
            public string ContractorId { get; set; }

            public string CompanyId { get; set; }

            public string Year { get; set; }

            public InformativeType InformativeType { get; set; }

            public Payment[] Payments { get; set; }
        }
    }
}
