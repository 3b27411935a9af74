/*
 * Holds the amounts of parts 1 and 2 of a Hacienda499R1B return; the numbered summaries tie
 * properties to form lines. Monthly liability, tax paid and difference each come as first, second
 * and third month values plus a total, next to the single LiabilityForMonth, TaxPaid and
 * Difference. No member computes or checks anything. Totals, differences, BalanceDue and
 * Overpayment agree only as far as the code that sets them keeps them in step.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class Hacienda499R1BPart1_2
    {
        /// <summary>
        /// Amended and Language are plain settings stored beside the amounts; Language is an enum
        /// from the module's Enums namespace.
        /// </summary>
        public bool Amended { get; set; }
        public Language Language { get; set; }
        /// <summary>
        /// 2
        /// </summary>
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        /// <summary>
        /// 3
        /// </summary>
        public decimal TotalExemptWages { get; set; }
        /// <summary>
        /// 4
        /// </summary>
        public decimal TotalWagesAndCompensationSubjectToWithholding { get; set; }
        /// <summary>
        /// 5
        /// </summary>
        public decimal TotalTipsSubjectToWithholding { get; set; }
        /// <summary>
        /// 6
        /// </summary>
        public decimal TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc { get; set; }
        /// <summary>
        /// These three have no line-number summary. They sit between the withholding total and the
        /// monthly liability lines.
        /// </summary>
        public decimal CreditForExcessIncomeTaxWithheldInPreviousQuarters { get; set; }
        public decimal AdjustedTotalIncomeTaxWithheld { get; set; }
        public decimal TotalDepositForTheQuarter { get; set; }
        /// <summary>
        /// 7
        /// </summary>
        public decimal LiabilityForMonth { get; set; }
        /// <summary>
        /// 8
        /// </summary>
        public decimal TaxPaid { get; set; }
        /// <summary>
        /// 9
        /// </summary>
        public decimal Difference { get; set; }
        /// <summary>
        /// 10
        /// </summary>
        public decimal FirstMonthLiability { get; set; }
        /// <summary>
        /// 11
        /// </summary>
        public decimal SecondMonthLiability { get; set; }
        /// <summary>
        /// 12
        /// </summary>
        public decimal ThirdMonthLiability { get; set; }
        /// <summary>
        ///  is the total of lines 10 to 12 if the return has only one return
        ///  14
        /// </summary>
        public decimal TotalLiability { get; set; }
        /// <summary>
        /// Tax-paid triple that parallels the liability triple 10 to 12, with TotalTaxPaid as its
        /// total field.
        /// </summary>
        public decimal FirstMonthTaxPaid { get; set; }
        public decimal SecondMonthTaxPaid { get; set; }
        public decimal ThirdMonthTaxPaid { get; set; }
        public decimal TotalTaxPaid { get; set; }
        /// <summary>
        /// Difference triple of the same shape; no member subtracts tax paid from liability.
        /// </summary>
        public decimal FirstMonthDifference { get; set; }
        public decimal SecondMonthDifference { get; set; }
        public decimal ThirdMonthDifference { get; set; }
        public decimal TotalDifference { get; set; }
        /// <summary>
        /// As far as this class goes, BalanceDue and Overpayment can both be nonzero at once.
        /// </summary>
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }
        /// <summary>
        /// Free string, so any text is accepted.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
    }
}
