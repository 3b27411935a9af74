/*
 * Builds a RavenDB map-reduce index that totals 480.7G informative payments per company,
 * contractor and pay date. The map step keeps only payments whose informative type is I480_7G and
 * flattens their informative fields into one entry each. The reduce step then merges entries that
 * share a key: it sums the amount lines and Total, and takes the other fields from the last entry
 * in the group.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Payment_4807GYearSumationReducer: AbstractIndexCreationTask<Payment, Payment_4807GYearSumationReducer.Result>
    {
        /// <summary>
        /// Shape of each index entry, used when querying the index; its property names must match
        /// the members of the map and reduce projections.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            public DateTime PayDate { get; set; }
            public InformativeType InformativeTypeId { get; set; }
            public bool Line1 { get; set; }
            public string Line2 { get; set; }
            public string Line2Other { get; set; }
            public bool Line3 { get; set; }
            public decimal Line4 { get; set; }
            public decimal Line5 { get; set; }
            public decimal Line6 { get; set; }
            public string Line7 { get; set; }
            public decimal Total { get; set; }
        }

        public Payment_4807GYearSumationReducer()
        {
            // The casts to I480_7G depend on the where clause, which admits only payments of that
            // informative type.
            Map = payments =>
                  from p in payments
                  where p.InformativeTypeId == InformativeType.I480_7G
                  select new
                  {
                      p.CompanyId,
                      p.ContractorId,
                      p.PayDate,
                      p.InformativeTypeId,
                      Line1 = ((Entities.PaymentTypes.I480_7G)p.Informative).Line1,
                      Line2 = ((Entities.PaymentTypes.I480_7G)p.Informative).Line2,
                      Line2Other = ((Entities.PaymentTypes.I480_7G)p.Informative).Line2Other,
                      Line3 = ((Entities.PaymentTypes.I480_7G)p.Informative).Line3,
                      Line4 = ((Entities.PaymentTypes.I480_7G)p.Informative).AmountPaid.Line4,
                      Line5 = ((Entities.PaymentTypes.I480_7G)p.Informative).AmountPaid.Line5,
                      Line6 = ((Entities.PaymentTypes.I480_7G)p.Informative).AmountPaid.Line6,
                      Line7 = ((Entities.PaymentTypes.I480_7G)p.Informative).Line7,
                      Total = ((Entities.PaymentTypes.I480_7G)p.Informative).AmountPaid.Total
                  };

            // Entries are grouped by company, contractor and exact PayDate value. For example, two
            // payments with the same key and Line4 values of 100 and 50 reduce to one entry with
            // Line4 = 150.
            Reduce = results =>
                     from r in results
                     group r by new
                     {
                         r.CompanyId,
                         r.ContractorId,
                         r.PayDate
                     }
                     into g
                     select new
                     {
                         g.Key.CompanyId,
                         g.Key.ContractorId,
                         PayDate = g.Select(x => x.PayDate).Last(),
                         InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                         Line1 = g.Select(x => x.Line1).Last(),
                         Line2 = g.Select(x => x.Line2).Last(),
                         Line2Other = g.Select(x => x.Line2Other).Last(),
                         Line3 = g.Select(x => x.Line3).Last(),
                         Line4 = g.Sum(a => a.Line4),
                         Line5 = g.Sum(a => a.Line5),
                         Line6 = g.Sum(a => a.Line6),
                         Line7 = g.Select(x => x.Line7).Last(),
                         Total = g.Sum(a => a.Total)
                     };
        }
    }
}
