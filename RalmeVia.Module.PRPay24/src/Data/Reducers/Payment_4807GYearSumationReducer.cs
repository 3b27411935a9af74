/*
 * Builds a RavenDB map-reduce index over Payment documents of informative type I480_7G. The map
 * flattens each matching payment's I480_7G details into one flat entry, and the reduce merges
 * entries for the same company, contractor and pay date. In each merged entry the amount lines are
 * summed, and the other lines come from the group's last entry. Queries read the merged entries as
 * Result.
 */
using System.Linq;
using Raven.Client.Indexes;
using System;
using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Module.PRPay24.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay24.Data.Reducers
{
    public class Payment_4807GYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4807GYearSumationReducer.Result>
    {
        public Payment_4807GYearSumationReducer ()
        {
            // The where clause passes only payments typed I480_7G, the same type every Informative
            // cast below reads, and Line4 to Line6 and Total come from its AmountPaid part.
            Map = payments => from p in payments
            where p.InformativeTypeId == InformativeType.I480_7G
            select new
            {
                p.CompanyId,
                p.ContractorId,
                p.PayDate,
                p.InformativeTypeId,
                ((I480_7G)p.Informative).Line1,
                ((I480_7G)p.Informative).Line2,
                ((I480_7G)p.Informative).Line2Other,
                ((I480_7G)p.Informative).Line3,
                Line4 = ((I480_7G)p.Informative).AmountPaid.Line4,
                Line5 = ((I480_7G)p.Informative).AmountPaid.Line5,
                Line6 = ((I480_7G)p.Informative).AmountPaid.Line6,
                Line7 = ((I480_7G)p.Informative).Line7,
                Line8 = ((I480_7G)p.Informative).Line8,
                Total = ((I480_7G)p.Informative).AmountPaid.Total
            };

            // RavenDB can feed reduce output back into reduce, so the output shape matches the map
            // entry. Only entries with an identical PayDate merge: two payments on one date with
            // Line4 of 100 and 50 give 150, while a payment on another date stays a separate
            // entry.
            Reduce = results => from r in results
            group r by new
            {
                r.CompanyId,
                r.ContractorId,
                r.PayDate
            } into g
            select new
            {
                g.Key.CompanyId,
                g.Key.ContractorId,
                PayDate = g.Select (x => x.PayDate).Last(),
                InformativeTypeId = g.Select (x => x.InformativeTypeId).Last(),
                Line1 = g.Select (x => x.Line1).Last(),
                Line2 = g.Select (x => x.Line2).Last(),
                Line2Other = g.Select (x => x.Line2Other).Last(),
                Line3 = g.Select (x => x.Line3).Last(),
                Line4 = g.Sum (a => a.Line4),
                Line5 = g.Sum (a => a.Line5),
                Line6 = g.Sum (a => a.Line6),
                Line7 = g.Select (x => x.Line7).Last(),
                Line8 = g.Select (x => x.Line8).Last(),
                Total = g.Sum (a => a.Total)
            };
        }

        /// <summary>
        /// Each property name and type must match a field produced by the map and reduce, because
        /// RavenDB binds index entries to this class by name.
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
            public bool Line8 { get; set; }
            public decimal Total { get; set; }
        }
    }
}
