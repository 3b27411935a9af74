using Raven.Client.Indexes;
using System;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class Payroll_Search : AbstractIndexCreationTask<Payroll, Payroll_Search.Result>
    {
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
    }
}
