/*
 * Flat report row for an I480_7A payment. Company, contractor and pay date columns come first,
 * followed by loan details and amounts, with the I480_7A fields prefixed so every value sits at
 * one level. The Amount columns match I480_7AAmountViewModel property names but hold decimals
 * instead of strings. Its two paid-or-financed values are plain strings here, not
 * LoanPaidDirectlyByBorrower enums.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Payment_I480_7A_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        public string I480_7ALoanAccountNumber { get; set; }
        public string I480_7ALoanTerm { get; set; }
        public string I480_7AJointBorrowerSSN { get; set; }
        public string I480_7AJointBorrowerName { get; set; }

        public decimal I480_7AAmountInterestPaidByBorrower { get; set; }
        public decimal I480_7AAmountRefundInterest { get; set; }
        public decimal I480_7AAmountPropertyTaxes { get; set; }
        public decimal I480_7AAmountPrincipalBalance { get; set; }
        public decimal I480_7AAmountLoanOriginationFeesPaid { get; set; }
        public decimal I480_7AAmountLoanDiscountFeesPaid { get; set; }
        public string I480_7AAmountLoanOriginationFeesPaidOrFinanced { get; set; }
        public string I480_7AAmountLoanDiscountFeesPaidOrFinanced { get; set; }
    }
}
