/*
 * Indexes payrolls by company, employee, pay date and lock state for searching and sorting. It
 * also lifts two nested amounts and a transaction id to top-level fields. Result mirrors the
 * mapped fields for typed queries. Result also declares IsInactive and LastModified, which the map
 * does not emit.
 */
using Raven.Client.Indexes;
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class Payroll_Search : AbstractIndexCreationTask<Payroll, Payroll_Search.Result>
    {
        /// <summary>
        /// Typed shape for queries on this index. Field names must match the map's output names for
        /// filters to bind.
        /// </summary>
        public class Result
        {
            public string Id { get; set; }
            public string CompanyId { get; set; }
            public string EmployeeId { get; set; }
            public DateTime PayDate { get; set; }
            public int PayDateYear { get; set; }
            public bool IsLocked { get; set; }
            public bool IsInactive { get; set; }
            public string ReferenceNo { get; set; }
            public int Deductions_TotalWeeks { get; set; }
            public decimal Informational_Law324 { get; set; }
            public DateTime LastModified { get; set; }
            public string TuChequeraTransactionId { get; set; }
        }

        public Payroll_Search()
        {
            // The fields the queries filter and sort payrolls on; the amounts under their
            // flattened names.
            Map = payrolls => from p in payrolls
                              select new
                              {
                                  p.CompanyId,
                                  p.EmployeeId,
                                  p.PayDate,
                                  PayDateYear = p.PayDate.Year,
                                  p.IsLocked,
                                  p.ReferenceNo,
                                  Deductions_TotalWeeks = p.Deductions.TotalWeeks,
                                  Informational_Law324 = p.Informational.Law324,
                                  p.TuChequeraTransactionId
                              };
        }
    }
}
