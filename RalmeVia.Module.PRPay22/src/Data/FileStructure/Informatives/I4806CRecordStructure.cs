/*
 * Defines a second 2500-character fixed-width FileHelpers record that uses the same positional
 * rules as I4806BRecordStructure: fields are laid out in declaration order, and each numeric field
 * goes through a converter given its own width. The first 318 characters, which cover the control
 * number, tax year, withholding agent and payee identity and addresses, have the same layout as
 * that record. The last 139 characters do too, and the split payee name again starts at offset
 * 759. The middle section differs: it holds other paired paid and withheld amounts, a payee ID,
 * two percentage fields and several standalone amounts, with blank and zero fillers between them.
 * FormType defaults to "5" here instead of "3".
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// No delimiters are written, so any change to a field's width or order moves every field after
    /// it and breaks the 2500-character total and the offsets shared with the other record.
    /// </summary>
    [FixedLengthRecord]
    public class I4806CRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// The converter argument equals the FieldFixedLength value, as it does on every converted
        /// field below; keep the two numbers in step.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// This int has no converter, so FileHelpers' default int conversion reads and writes the
        /// single character.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;

        [FieldFixedLength(1)]
        public string ZBlanks2;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(2)]
        public string ZBlanks3;

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(9)]
        public string ZBlanks4;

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

        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt;

        [FieldFixedLength(2)]
        public string ZBlanks6;

        [FieldFixedLength(9)]
        public string PayeeSSN;

        [FieldFixedLength(20)]
        public string BankAccountNo;

        [FieldFixedLength(30)]
        public string PayeeName;

        [FieldFixedLength(35)]
        public string PayeePostalAddressLine1;

        [FieldFixedLength(35)]
        public string PayeePostalAddressLine2;

        [FieldFixedLength(13)]
        public string PayeePostalCity;

        [FieldFixedLength(2)]
        public string PayeePostalState;

        [FieldFixedLength(5)]
        public string PayeePostalZip;

        [FieldFixedLength(4)]
        public string PayeePostalZipExt;

        [FieldFixedLength(1)]
        public string ZBlanks7;

        /// <summary>
        /// The amount pairs start directly after ZBlanks7 at offset 318: the 12-character paid
        /// amount takes 318 to 329 and its 10-character withheld amount takes 330 to 339.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal SalariesWagesCompensations;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldSalariesWagesCompensations;

        /// <summary>
        /// This zero filler is 22 characters wide, exactly one amount pair, and it uses the decimal
        /// converter; because it is never assigned here, it carries the default zero.
        /// </summary>
        [FieldFixedLength(22)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 22)]
        public decimal ZerosFiller1;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal SaleOfProperty;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldSaleOfProperty;

        [FieldFixedLength(22)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 22)]
        public decimal ZerosFiller2;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal Royalties;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldRoyalties;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal Interest;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldInterest;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal Rents;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldRents;

        /// <summary>
        /// This gap is also 22 characters, but it is a string rather than a decimal, so the
        /// library's string handling writes it instead of a converter.
        /// </summary>
        [FieldFixedLength(22)]
        public string ZBlanks8;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal PublicShows;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldPublicShows;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal Others;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldOthers;

        /// <summary>
        /// PayeeId is a 12-character string placed between amount pairs at offsets 538 to 549.
        /// </summary>
        [FieldFixedLength(12)]
        public string PayeeId;

        /// <summary>
        /// This 88-character blank moves the offset from 550 to 638, where the next group of amount
        /// pairs begins.
        /// </summary>
        [FieldFixedLength(88)]
        public string ZBlanks9;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal RoyaltiesGreater10Pct;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldRoyaltiesGreater10Pct;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal CompensationPaidByIntlAsscFedSportTeam;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldCompensationPaidByIntlAsscFedSportTeam;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal Dividends10;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividends10;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal Dividends15;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividends15;

        /// <summary>
        /// This 33-character blank brings the offset from 726 to 759, the same start position the
        /// name parts have in I4806BRecordStructure.
        /// </summary>
        [FieldFixedLength(33)]
        public string ZBlanks10;

        [FieldFixedLength(15)]
        public string PayeeFirstName;

        [FieldFixedLength(15)]
        public string PayeeMiddleName;

        [FieldFixedLength(20)]
        public string PayeeLastName;

        [FieldFixedLength(20)]
        public string PayeeSecondLastName;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal ServicesRenderedIndependentContractors;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldServicesRenderedIndependentContractors;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal DividendsUnderSpecialAct;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsUnderSpecialAct;

        /// <summary>
        /// Two 3-character percentages, held as decimals, are written with the integer converter;
        /// DividendsPercent takes offsets 873 to 875 and RoyaltiesPercent takes 876 to 878.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 3)]
        public decimal DividendsPercent;

        [FieldFixedLength(3)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 3)]
        public decimal RoyaltiesPercent;

        /// <summary>
        /// Unlike the paired withheld amounts, which are 10 wide, this withheld amount is 12
        /// characters and stands alone, as does the payment amount after it; together they fill
        /// offsets 879 to 902.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal WithheldProfesionalAndAdvisorAct48;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal PaymentsForServicesRenderedOutsideOfPuertoRico;

        [FieldFixedLength(1)]
        public string ZBlanks11;

        /// <summary>
        /// PayeeIsAlien is a single-character string at offset 904, between a one-character blank
        /// and the 12-character amount at 905 to 916.
        /// </summary>
        [FieldFixedLength(1)]
        public string PayeeIsAlien;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal OtherPaymentsNotSubjectWithholding;

        /// <summary>
        /// This 1444-character blank moves the offset from 917 to 2361, where the trailing block
        /// shared with I4806BRecordStructure begins.
        /// </summary>
        [FieldFixedLength(1444)]
        public string ZBlanks12;

        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        [FieldFixedLength(11)]
        public string PayeeIdOriginal;
        [FieldFixedLength(50)]
        public string PayerEmail;

        [FieldFixedLength(20)]
        public string PayerPhoneNumber;

        /// <summary>
        /// This uses the same 9-character integer conversion as ControlNumber, at offsets 2443 to
        /// 2451, matching the other record.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// This 6-character zero filler uses the decimal converter, whereas the filler at the same
        /// offset 2492 in I4806BRecordStructure uses the integer converter.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller3;

        /// <summary>
        /// The initializers make every new instance end with "5" and then "1" at offsets 2498 and
        /// 2499 unless a caller overwrites them.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "5";

        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
