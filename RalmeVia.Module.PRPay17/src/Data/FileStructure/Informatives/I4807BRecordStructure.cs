/*
 * Lays out a 2500-character fixed-width FileHelpers record for a withholding agent, a beneficiary
 * with a birth date and bank account, and a contributor. Fourteen 7-column amounts, split names
 * for both people and the correction fields follow. Declaration order sets column positions, so a
 * width change shifts everything after it. Amounts use the module's DecimalFixedLengthConverter at
 * width 7 instead of the 12 used in the 4806D and 4807A layouts. A long blank run after the
 * amounts realigns the name block to the same column as those layouts.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// The widths total 2500: the agent block ends at 149, the beneficiary block at 307, the
    /// contributor block at 447 and the amounts at 545.
    /// </summary>
    [FixedLengthRecord]
    public class I4807BRecordStructure
    {
        [FieldFixedLength(1)] public string ZBlanks1;
        [FieldFixedLength(9)] [FieldConverter(typeof(IntegerFixedLengthConverter), 9)] public long ControlNumber;
        /// <summary>
        /// Two one-digit int codes at columns 11 and 12. Each must be a single digit to fit.
        /// </summary>
        [FieldFixedLength(1)] public int TypeIdBeneficiary;
        [FieldFixedLength(1)] public int TypeIdContributor;
        [FieldFixedLength(1)] public string DocumentType;
        [FieldFixedLength(2)] public string ZBlanks2;
        [FieldFixedLength(4)] public string TaxYear;
        /// <summary>
        /// This gap is one column, not the ten used in the other layouts, so the agent EIN starts
        /// at column 21 (21-29).
        /// </summary>
        [FieldFixedLength(1)] public string ZBlanks3;
        [FieldFixedLength(9)] public string WithholdingAgentEin;
        [FieldFixedLength(30)] public string WithholdingAgentName;
        [FieldFixedLength(35)] public string WithholdingAgentPostalAddressLine1;
        [FieldFixedLength(35)] public string WithholdingAgentPostalAddressLine2;
        [FieldFixedLength(13)] public string WithholdingAgentPostalCity;
        [FieldFixedLength(2)] public string WithholdingAgentPostalState;
        /// <summary>
        /// The agent block has no ZIP extension, so it ends at 149 after this five-column ZIP. A
        /// one-column gap follows at 150.
        /// </summary>
        [FieldFixedLength(5)] public string WithholdingAgentPostalZip;
        [FieldFixedLength(1)] public string ZBlanks4;
        /// <summary>
        /// The beneficiary SSN takes 151-159. The birth date is stored as three strings at 160-163,
        /// 164-165 and 166-167 with no separators.
        /// </summary>
        [FieldFixedLength(9)] public string BeneficiarySSN;
        [FieldFixedLength(4)] public string BeneficiaryBirthYear;
        [FieldFixedLength(2)] public string BeneficiaryBirthMonth;
        [FieldFixedLength(2)] public string BeneficiaryBirthDay;
        [FieldFixedLength(30)] public string BeneficiaryName;
        [FieldFixedLength(35)] public string BeneficiaryPostalAddressLine1;
        [FieldFixedLength(35)] public string BeneficiaryPostalAddressLine2;
        [FieldFixedLength(13)] public string BeneficiaryPostalCity;
        [FieldFixedLength(2)] public string BeneficiaryPostalState;
        [FieldFixedLength(5)] public string BeneficiaryPostalZip;
        /// <summary>
        /// The bank account comes after the beneficiary ZIP at 288-307, and a one-column gap
        /// follows at 308.
        /// </summary>
        [FieldFixedLength(20)] public string BeneficiaryBankAccountNo;
        [FieldFixedLength(1)] public string ZBlanks5;
        [FieldFixedLength(9)] public string ContributorSSN;
        /// <summary>
        /// The contributor SSN takes 309-317 and this ten-character relationship takes 318-327,
        /// ahead of the contributor name and address ending at 447.
        /// </summary>
        [FieldFixedLength(10)] public string ContributorRelationship;
        [FieldFixedLength(30)] public string ContributorName;
        [FieldFixedLength(35)] public string ContributorPostalAddressLine1;
        [FieldFixedLength(35)] public string ContributorPostalAddressLine2;
        [FieldFixedLength(13)] public string ContributorPostalCity;
        [FieldFixedLength(2)] public string ContributorPostalState;
        [FieldFixedLength(5)] public string ContributorPostalZip;
        /// <summary>
        /// Fourteen amounts of 7 columns each take 14 × 7 = 98 columns, 448-545. A value must fit
        /// in the seven characters the converter receives.
        /// </summary>
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal TotalBalanceOfAccount;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal ContributionsDuringTaxableYear;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal RolloverContributions;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal RolloverWithdrawals;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal RefundExcessContributions;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal TaxWithheldInterest;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal TaxWithheldDistributions;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal Contributions;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal TaxableInterest;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal ExemptInterest;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal IncomeSourcesInPR;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal IncomeSourcesOutPR;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal Total;
        [FieldFixedLength(7)] [FieldConverter(typeof(DecimalFixedLengthConverter), 7)] public decimal Prepaid;
        /// <summary>
        /// Covers 546-759, which puts the beneficiary name parts at 760, the same column as in the
        /// 4806D and 4807A layouts.
        /// </summary>
        [FieldFixedLength(214)] public string ZBlanks8;
        [FieldFixedLength(15)] public string BeneficiaryFirstName;
        [FieldFixedLength(15)] public string BeneficiaryMiddleName;
        [FieldFixedLength(20)] public string BeneficiaryLastName;
        [FieldFixedLength(20)] public string BeneficiarySecondLastName;
        /// <summary>
        /// The contributor name parts take 830-899, after the beneficiary's 760-829.
        /// </summary>
        [FieldFixedLength(15)] public string ContributorFirstName;
        [FieldFixedLength(15)] public string ContributorMiddleName;
        [FieldFixedLength(20)] public string ContributorLastName;
        [FieldFixedLength(20)] public string ContributorSecondLastName;
        /// <summary>
        /// Covers 900-2443, so the original control number starts at 2444.
        /// </summary>
        [FieldFixedLength(1544)] public string ZBlanks9;
        [FieldFixedLength(9)] [FieldConverter(typeof(IntegerFixedLengthConverter), 9)] public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)] public string ReasonForChange;
        /// <summary>
        /// A six-column numeric filler at 2493-2498, left at 0 unless assigned.
        /// </summary>
        [FieldFixedLength(6)] [FieldConverter(typeof(IntegerFixedLengthConverter), 6)] public decimal ZerosFiller1;
        /// <summary>
        /// Column 2499 holds "7" by default, and column 2500 holds the record type.
        /// </summary>
        [FieldFixedLength(1)] public string FormType = "7";
        [FieldFixedLength(1)] public string RecordType = "1";
    }


}
