/*
 * Report row in the 7A layout: shared header fields, loan identifiers and joint borrower details
 * as strings, and decimal amounts for interest, refunds, taxes, principal balance and fees.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7A_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        #region Fields from I480_7A Report
        public string I480_7ALoanAccountNumber { get; set; }
        /// <summary>
        /// A string, so the term is carried as entered and no arithmetic is done on it here.
        /// </summary>
        public string I480_7ALoanTerm { get; set; }
        public string I480_7AJointBorrowerSSN { get; set; }
        public string I480_7AJointBorrowerName { get; set; }
        public decimal I480_7AAmountInterestPaidByBorrower { get; set; }
        public decimal I480_7AAmountRefundInterest { get; set; }
        public decimal I480_7AAmountPropertyTaxes { get; set; }
        public decimal I480_7AAmountPrincipalBalance { get; set; }
        public decimal I480_7AAmountLoanOriginationFeesPaid { get; set; }
        public decimal I480_7AAmountLoanDiscountFeesPaid { get; set; }
        /// <summary>
        /// Unlike the decimal fee amounts just above, the two ...PaidOrFinanced fields are strings,
        /// so they hold text rather than numbers despite the word Amount in their names.
        /// </summary>
        public string I480_7AAmountLoanOriginationFeesPaidOrFinanced { get; set; }
        public string I480_7AAmountLoanDiscountFeesPaidOrFinanced { get; set; }

        #endregion
    }
}
