/*
 * Lays out a 550-character fixed-length line that FileHelpers maps in declaration order: a
 * two-character identifier, twenty-two 11-character amounts, a three-character code and blank
 * filler. Each amount is a decimal passed through the decimal fixed-length converter with 11 as
 * its argument, matching the field width. An amount left unassigned stays at the decimal default
 * of zero and goes through the converter like any other value.
 */
using FileHelpers;
using RalmeVia.Module.PRPay15.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay15.Data.FileStructure.W2CForm
{
    [FixedLengthRecord]
    public class HaciendaE1RecordStructure
    {
        /// <summary>
        /// Set to "E1" for records built in code; reading a line replaces it with the line's first
        /// two characters.
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "E1";

        /// <summary>
        /// Amounts fill positions 3 to 244, counting from 1. This one spans 3 to 13 and each later
        /// amount starts 11 further on, so PRTaxWithheld, the eighth, starts at 80.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal Zeroes1;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal WagesSubjectToPRTax;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CommissionsSubjectToPRTax;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal AllowancesSubjectToPRTax;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TipsSubjectToPRTax;

        /// <summary>
        /// Nothing here sums the other amounts into this field; whatever is assigned is what gets
        /// written.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TotalSubjectToPRTax;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ReimbursementSubjectToPRTax;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal PRTaxWithheld;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal RetirementFundContributions;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CodaPlans;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ExemptSalaries;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityWages;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SSTaxWithheld;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal MedicareWages;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal MCTaxWithheld;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityTips;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedSSTaxOnTips;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedMCTaxOnTips;

        /// <summary>
        /// Positions 201 to 211. Because this filler is a decimal rather than a string, it goes
        /// through the converter like the real amounts.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal Zeroes2;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal HealthPlan;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CharitableContributions;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SavingProgram;

        [FieldFixedLength(3)]
        public string ExemptSalaryCode;

        /// <summary>
        /// 303 blanks from position 248 complete the 550 characters; ExemptSalaryCode sits just
        /// before them at 245 to 247.
        /// </summary>
        [FieldFixedLength(303)]
        public string ZBlanks1;

    }
}
