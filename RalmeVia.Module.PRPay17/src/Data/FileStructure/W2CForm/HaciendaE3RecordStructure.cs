/*
 * Describes one fixed-width amounts record of 550 characters for the FileHelpers engine: the
 * RecordIdentifier tag, a 12-wide filler, seventeen sign-and-amount pairs, a second 12-wide
 * filler, four more pairs and a 272-wide blank tail. FileHelpers lays the fields out in
 * declaration order, so the line width is the sum of the FieldFixedLength values (2 + 12 + 17×12 +
 * 12 + 4×12 + 272 = 550). Moving, adding or resizing any field shifts every column after it. The
 * amounts go through DecimalFixedLengthConverter, which is handed the same width as its field.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class HaciendaE3RecordStructure
    {
        /// <summary>
        /// Initialised to the record tag, so every new instance puts it in the first two columns
        /// without the caller setting it.
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "E3";
        
        /// <summary>
        /// Declared as a decimal so the filler goes through the same converter as the amounts; its
        /// value stays 0 unless a caller sets it.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Zeroes1;

        /// <summary>
        /// Each amount is a one-character sign field followed by an 11-character amount, 12 columns
        /// per pair. The sign is a plain string with no converter, so the caller supplies the
        /// character and FileHelpers only pads it to one column.
        /// </summary>
        [FieldFixedLength(1)]
        public string WagesSubjectToPRTaxSign;
        /// <summary>
        /// The converter argument repeats the FieldFixedLength width; keep the two equal when
        /// resizing a field.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal WagesSubjectToPRTax;

        [FieldFixedLength(1)]
        public string CommissionsSubjectToPRTaxSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CommissionsSubjectToPRTax;

        [FieldFixedLength(1)]
        public string AllowancesSubjectToPRTaxSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal AllowancesSubjectToPRTax;

        [FieldFixedLength(1)]
        public string TipsSubjectToPRTaxSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TipsSubjectToPRTax;

        [FieldFixedLength(1)]
        public string TotalSubjectToPRTaxSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TotalSubjectToPRTax;

        [FieldFixedLength(1)]
        public string ReimbursementSubjectToPRTaxSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ReimbursementSubjectToPRTax;

        [FieldFixedLength(1)]
        public string PRTaxWithheldSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal PRTaxWithheld;

        [FieldFixedLength(1)]
        public string RetirementSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal RetirementFundContributions;

        [FieldFixedLength(1)]
        public string CodaPlansSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CodaPlans;

        [FieldFixedLength(1)]
        public string ExemptSalariesSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ExemptSalaries;

        [FieldFixedLength(1)]
        public string SocialSecurityWagesSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityWages;

        [FieldFixedLength(1)]
        public string SSTaxWithheldSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SSTaxWithheld;

        [FieldFixedLength(1)]
        public string MedicareWagesSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal MedicareWages;

        [FieldFixedLength(1)]
        public string MXTaxWithheldSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]        
        public decimal MCTaxWithheld;

        [FieldFixedLength(1)]
        public string SocialSecurityTipsSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityTips;

        [FieldFixedLength(1)]
        public string UncollectedSSTaxOnTipsSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedSSTaxOnTips;

        [FieldFixedLength(1)]
        public string UncollectedMCTaxOnTipsSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedMCTaxOnTips;

        /// <summary>
        /// Second 12-wide filler, occupying columns 219 to 230 between the seventeen pairs before
        /// it and the four after it.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Zeroes2;

        [FieldFixedLength(1)]
        public string HealthPlanSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal HealthPlan;

        [FieldFixedLength(1)]
        public string CharitableContributionsSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CharitableContributions;

        [FieldFixedLength(1)]
        public string SavingsProgramSign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SavingProgram;

        [FieldFixedLength(1)]
        public string ExemptSalariesASign;
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ExemptSalariesA;

        /// <summary>
        /// Blank tail that pads the record from column 279 to 550, so the amounts end at column
        /// 278.
        /// </summary>
        [FieldFixedLength(272)]
        public string ZBlanks1;
    }
}
