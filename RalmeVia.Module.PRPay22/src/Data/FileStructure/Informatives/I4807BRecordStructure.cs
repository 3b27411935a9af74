/*
 * Defines one fixed-width record for FileHelpers to read or write. Each public field becomes a
 * column whose width is its FieldFixedLength, and the columns follow declaration order with no
 * separators, so the widths here add up to 2500 characters per record. Money fields and the
 * control numbers go through the module's fixed-length converters, each given the same width as
 * its column. Other strings and the two int fields use FileHelpers' own conversion. The ZBlanks
 * fields carry no data in this class; they only hold later columns at their offsets.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Declaration order is the column order. Inserting, removing or resizing any field shifts
    /// every later column, so the widths must still total 2500 after any change.
    /// </summary>
    [FixedLengthRecord]
    public class I4807BRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// The converter argument 9 matches the column width, so the two numbers must be changed
        /// together.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// New instances start with "7" in column 11, after ZBlanks1 and the nine columns of
        /// ControlNumber, unless a caller overwrites it.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "7";

        /// <summary>
        /// A plain int in a one-character column with no converter, so only the values 0 to 9 fit;
        /// the same holds for TypeIdContributor.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdBeneficiary;

        [FieldFixedLength(1)]
        public int TypeIdContributor;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(2)]
        public string ZBlanks2;

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip;

        [FieldFixedLength(1)]
        public string ZBlanks4;

        [FieldFixedLength(9)]
        public string BeneficiarySSN;

        [FieldFixedLength(4)]
        public string BeneficiaryBirthYear;

        [FieldFixedLength(2)]
        public string BeneficiaryBirthMonth;

        [FieldFixedLength(2)]
        public string BeneficiaryBirthDay;

        [FieldFixedLength(30)]
        public string BeneficiaryName;

        [FieldFixedLength(35)]
        public string BeneficiaryPostalAddressLine1;

        [FieldFixedLength(35)]
        public string BeneficiaryPostalAddressLine2;

        [FieldFixedLength(13)]
        public string BeneficiaryPostalCity;

        [FieldFixedLength(2)]
        public string BeneficiaryPostalState;

        [FieldFixedLength(5)]
        public string BeneficiaryPostalZip;

        [FieldFixedLength(20)]
        public string BeneficiaryBankAccountNo;

        [FieldFixedLength(1)]
        public string ZBlanks5;

        [FieldFixedLength(9)]
        public string ContributorSSN;

        [FieldFixedLength(10)]
        public string ContributorRelationship;

        [FieldFixedLength(30)]
        public string ContributorName;

        [FieldFixedLength(35)]
        public string ContributorPostalAddressLine1;

        [FieldFixedLength(35)]
        public string ContributorPostalAddressLine2;

        [FieldFixedLength(13)]
        public string ContributorPostalCity;

        [FieldFixedLength(2)]
        public string ContributorPostalState;

        [FieldFixedLength(5)]
        public string ContributorPostalZip;

        /// <summary>
        /// This starts fourteen seven-character money columns at columns 449 to 546. Each is
        /// converted with width 7 and no third argument, unlike the twelve-wide withholding amounts
        /// of the 4807C1 layout.
        /// </summary>
        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal TotalBalanceOfAccount;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal ContributionsDuringTaxableYear;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal RolloverContributions;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal RolloverWithdrawals;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal RefundExcessContributions;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal TaxWithheldInterest;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal TaxWithheldDistributions;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal Contributions;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal TaxableInterest;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal ExemptInterest;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal IncomeSourcesInPR;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal IncomeSourcesOutPR;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal Total;

        [FieldFixedLength(7), FieldConverter(typeof(DecimalFixedLengthConverter), 7)]
        public decimal Prepaid;

        /// <summary>
        /// This spacer covers columns 547 to 760, so the split name fields start at column 761.
        /// </summary>
        [FieldFixedLength(214)]
        public string ZBlanks8;

        [FieldFixedLength(15)]
        public string BeneficiaryFirstName;

        [FieldFixedLength(15)]
        public string BeneficiaryMiddleName;

        [FieldFixedLength(20)]
        public string BeneficiaryLastName;

        [FieldFixedLength(20)]
        public string BeneficiarySecondLastName;

        [FieldFixedLength(15)]
        public string ContributorFirstName;

        [FieldFixedLength(15)]
        public string ContributorMiddleName;

        [FieldFixedLength(20)]
        public string ContributorLastName;

        [FieldFixedLength(20)]
        public string ContributorSecondLastName;

        [FieldFixedLength(1)]
        public string TypeOfFinancial;

        /// <summary>
        /// The largest spacer spans columns 902 to 2362. Resizing a field above it without changing
        /// this width by the opposite amount moves RecordType off column 2363.
        /// </summary>
        [FieldFixedLength(1461)]
        public string ZBlanks9;

        /// <summary>
        /// New instances start with "1", written at column 2363.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";

        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        [FieldFixedLength(11)]
        public string PayeeIdOriginal;

        [FieldFixedLength(50)]
        public string WithholdingEmail;

        [FieldFixedLength(20)]
        public string WithholdingPhoneNumber;

        /// <summary>
        /// This uses the same nine-wide integer conversion as ControlNumber at the start of the
        /// record.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        /// <summary>
        /// ReasonForChange (columns 2455–2494) and ZerosFiller1 (2495–2500) sit at the same final
        /// columns as in the 4807C1 layout, so both record types share a 46-character tail.
        /// </summary>
        [FieldFixedLength(40)]
        public string ReasonForChange;

        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;
    }
}
