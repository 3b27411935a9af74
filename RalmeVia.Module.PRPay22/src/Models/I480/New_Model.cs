/*
 * Holds an editable record with three parts and a creation time, together with the income lines of
 * its first part.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6B1EditModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }

        // Part 1
        public I480_6B1Part1Model Part1 { get; set; }

        // Part 2
        public I480_6B1Part2Model Part2 { get; set; }

        // Part 3
        public I480_6B1Part3Model Part3 { get; set; }
        /// <summary>
        /// DateTime is a value type, so if this property is never set it holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Has no constructor, so every TypeOfIncomeModel line, including Total, is null on a new
    /// instance, unlike I480_30Part1Model. Nothing here sums the lines into Total.
    /// </summary>
    public class I480_6B1Part1Model
    {
        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncomeModel PaymentsJudicial { get; set; }
        public TypeOfIncomeModel DividendsWithhold15 { get; set; }
        public TypeOfIncomeModel DividendsSubjectPreferentialRateSpecialAct { get; set; }
        public TypeOfIncomeModel CompensationPaidSport { get; set; }
        public TypeOfIncomeModel InterestSection04 { get; set; }
        public TypeOfIncomeModel InterestSection05B { get; set; }
        public TypeOfIncomeModel DividendsIndustrial { get; set; }
        public TypeOfIncomeModel DividendsAct142017 { get; set; }
        public TypeOfIncomeModel OtherPayments { get; set; }
        public TypeOfIncomeModel Total { get; set; }
    }
}
