/*
 * Holds the shared header fields of an I480 payment report row, with a nullable PayDate. Unlike
 * the Payment_I480_* classes, it declares no interface and adds AlternateId.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class PaymentI480ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string AlternateId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }
    }
}
