/*
 * Report row in the 6B layout: shared header fields, then nine paid amounts followed by nine
 * withheld amounts. The trailing numbers pair the two halves, so AmountPaidInterestSection04 and
 * AmountWithheldInterestSection04 both carry 5. No total is stored or computed.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{

    public class Payment_I480_6B_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        /// <summary>
        /// Held as a string here, while PaymentReportModel uses an InformativeType enum for a
        /// property of the same name.
        /// </summary>
        public string InformativeTypeId { get; set; }

        #region Fields from I480_6B Report

        /// <summary>
        /// Adding a category means adding both a paid and a withheld property with the next shared
        /// number, so the two lists stay aligned.
        /// </summary>
        public decimal AmountPaidPaymentsJudicial { get; set; } //1

        public decimal AmountPaidDividendsWithhold15 { get; set; } //2

        public decimal AmountPaidDividendsSubjectPreferentialRateSpecialAct { get; set; } //3

        public decimal AmountPaidCompensationPaidSport { get; set; } //4

        public decimal AmountPaidInterestSection04 { get; set; } //5

        public decimal AmountPaidInterestSection05B { get; set; } //6

        public decimal AmountPaidDividendsIndustrial { get; set; } //7

        public decimal AmountPaidDividendsAct142017 { get; set; } //8

        public decimal AmountPaidOtherPayments { get; set; } //9

        /// <summary>
        /// Withheld amounts are independent of the paid ones; nothing here limits a withheld value
        /// to its paid counterpart.
        /// </summary>
        public decimal AmountWithheldPaymentsJudicial { get; set; } //1

        public decimal AmountWithheldDividendsWithhold15 { get; set; } //2

        public decimal AmountWithheldDividendsSubjectPreferentialRateSpecialAct { get; set; } //3

        public decimal AmountWithheldCompensationPaidSport { get; set; } //4

        public decimal AmountWithheldInterestSection04 { get; set; } //5

        public decimal AmountWithheldInterestSection05B { get; set; } //6

        public decimal AmountWithheldDividendsIndustrial { get; set; } //7

        public decimal AmountWithheldDividendsAct142017 { get; set; } //8

        public decimal AmountWithheldOtherPayments { get; set; } //9

        #endregion
    }
}
