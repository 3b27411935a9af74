/*
 * Builds a RavenDB map-reduce index that totals the amounts paid on I480_7F informative payments.
 * The map keeps only payments of that informative type and flattens each one's seven amount lines
 * and total into a row. The reduce merges rows that share company, contractor and pay date by
 * summing every amount. RavenDB may reduce its own output again, so both stages yield the Result
 * shape.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Reducers {
    public class Payment_4807FYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4807FYearSumationReducer.Result> {
        /// <summary>
        /// This is the row shape for both the map and the reduce output, so its property names must
        /// match the anonymous projections below.
        /// </summary>
        public class Result {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            public DateTime PayDate { get; set; }
            public InformativeType InformativeTypeId { get; set; }
            public decimal Line1 { get; set; }
            public decimal Line2 { get; set; }
            public decimal Line3 { get; set; }
            public decimal Line4 { get; set; }
            public decimal Line5 { get; set; }
            public decimal Line6 { get; set; }
            public decimal Line7 { get; set; }
            public decimal Total { get; set; }
        }

        public Payment_4807FYearSumationReducer() {
            // The casts rely on the where clause, since only payments whose InformativeTypeId is
            // I480_7F reach them.
            Map = payments => 
                from p in payments
                where p.InformativeTypeId == InformativeType.I480_7F 
                select new { 
                    p.CompanyId, 
                    p.ContractorId, 
                    p.PayDate, 
                    p.InformativeTypeId, 
                    Line1 = ((I480_7F)p.Informative).AmountPaid.Line1,
                    Line2 = ((I480_7F)p.Informative).AmountPaid.Line2,
                    Line3 = ((I480_7F)p.Informative).AmountPaid.Line3,
                    Line4 = ((I480_7F)p.Informative).AmountPaid.Line4,
                    Line5 = ((I480_7F)p.Informative).AmountPaid.Line5,
                    Line6 = ((I480_7F)p.Informative).AmountPaid.Line6,
                    Line7 = ((I480_7F)p.Informative).AmountPaid.Line7,
                    Total = ((I480_7F)p.Informative).AmountPaid.Total
                };

            // PayDate is part of the grouping key, so rows with different exact dates stay
            // separate. For example, two payments to one contractor on the same date, with Line1
            // of 100 and 50, become one row with Line1 of 150.
            Reduce = results =>
                from r in results
                group r by new { r.CompanyId, r.ContractorId, r.PayDate } 
                into g
                select new {
                    g.Key.CompanyId,
                    g.Key.ContractorId,
                    PayDate = g.Select(x => x.PayDate).Last(),
                    InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                    Line1 = g.Sum(a => a.Line1),
                    Line2 = g.Sum(a => a.Line2),
                    Line3 = g.Sum(a => a.Line3),
                    Line4 = g.Sum(a => a.Line4),
                    Line5 = g.Sum(a => a.Line5),
                    Line6 = g.Sum(a => a.Line6),
                    Line7 = g.Sum(a => a.Line7),
                    Total = g.Sum(a => a.Total)
                };
        }
    }
}
