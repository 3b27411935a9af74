/*
 * Holds one contractor's row for the 7G variant of the I480 payment report: the shared header
 * fields plus seven numbered lines of mixed types.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7G_ReportModel: IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get;set; }
        public string InformativeTypeId { get; set; }

        public bool Line1 { get;set; }
        public string Line2 { get;set; }
        public bool Line3 { get;set; }
        public decimal Line4 { get;set; }
        public decimal Line5 { get;set; }
        public decimal Line6 { get;set; }
        public string Line7 { get;set; }


    }
}
