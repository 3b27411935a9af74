/*
 * Maps a 550-character fixed-length line in declaration order through FileHelpers, using the same
 * fields, widths and converters as the E1 layout; only the identifier value differs. Twenty-two
 * decimal amounts of 11 characters each follow the two-character identifier, each formatted by the
 * decimal fixed-length converter, which receives 11 as its argument. A three-character code and
 * 303 blanks close the line. Any amount not assigned is zero by the decimal default.
 */
using FileHelpers;
using RalmeVia.Module.PRPay15.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay15.Data.FileStructure.W2CForm
{
    [FixedLengthRecord]
    public class HaciendaE2RecordStructure
    {
        /// <summary>
        /// New instances carry "E2"; a parsed line overwrites it with its own first two characters.
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "E2";

        /// <summary>
        /// First amount at positions 3 to 13, counting from 1. Every later amount begins 11 after
        /// the previous one, so SocialSecurityWages, the twelfth, begins at 124.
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
        /// The class does not derive this total from the other fields; it is written exactly as
        /// assigned.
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

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal Zeroes2;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal HealthPlan;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CharitableContributions;

        /// <summary>
        /// Last amount, at positions 234 to 244; the code at 245 to 247 and the filler from 248 to
        /// 550 follow it.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SavingProgram;

        [FieldFixedLength(3)]
        public string ExemptSalaryCode;

        [FieldFixedLength(303)]
        public string ZBlanks1;

    }
}
