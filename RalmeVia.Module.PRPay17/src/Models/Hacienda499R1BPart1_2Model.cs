/*
 * Holds parts 1 and 2 of the 499R1B return. These are the amendment flag, language, employee
 * count, and the wage, tip and withholding totals. They also cover the three-month grid of
 * liability, tax paid and difference, and the closing balance or overpayment. Apart from the count
 * and the flags, every amount is a string, so parsing and formatting belong to the code that fills
 * or reads this model.
 */
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Hacienda499R1BPart1_2Model
    {
        public bool Amended { get; set; }

        public Language Language { get; set; }

        public string Year { get; set; }

        public int NumberOfEmployeesInThePaidPeriod { get; set; }

        public string TotalWagesAndCompensationSubjectToWithholding { get; set; }

        public string TotalTipsSubjectToWithholding { get; set;  }

        public string TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc { get; set; }

        public string CreditForExcessIncomeTaxWithheldInPreviousQuarters { get; set; }

        public string AdjustedTotalIncomeTaxWithheld { get; set; }

        public string TotalDepositForTheQuarter { get; set; }

        public string LiabilityForMonth { get; set; }

        public string TaxPaid { get; set; }

        public string Difference { get; set; }

        /// <summary>
        /// Each month has liability, tax paid and difference entries, with a total for each row;
        /// this model neither computes these values nor checks them against each other.
        /// </summary>
        public string FirstMonthLiability { get; set; }

        public string SecondMonthLiability { get; set; }

        public string ThirdMonthLiability { get; set; }

        public string TotalLiability { get; set; }

        public string FirstMonthTaxPaid { get; set; }

        public string SecondMonthTaxPaid { get; set; }

        public string ThirdMonthTaxPaid { get; set; }

        public string TotalTaxPaid { get; set; }

        public string FirstMonthDifference { get; set; }

        public string SecondMonthDifference { get; set; }

        public string ThirdMonthDifference { get; set; }

        public string TotalDifference { get; set; }

        public string BalanceDue { get; set; }

        public string Overpayment { get; set; }

        public string ApplyToNextReturnOrReimburse { get; set; }

        public bool ForceRecalc { get; set; }
    }
}
