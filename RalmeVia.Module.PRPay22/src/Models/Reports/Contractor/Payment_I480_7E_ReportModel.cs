/*
 * Holds one contractor's row for the 7E variant of the I480 payment report: the shared header
 * fields plus six numbered decimal lines.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7E_ReportModel: IPaymentI480Report
    {

        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        /// <summary>
        /// The lines have no meaning in this class beyond their order, and each defaults to 0 when
        /// unset.
        /// </summary>
        public decimal Line1 { get; set; }
        public decimal Line2 { get; set; }
        public decimal Line3 { get; set; }
        public decimal Line4 { get; set; }
        public decimal Line5 { get; set; }
        public decimal Line6 { get; set; }

    }
}
