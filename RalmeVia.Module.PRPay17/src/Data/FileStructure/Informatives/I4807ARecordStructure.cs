/*
 * Lays out a 2500-character fixed-width FileHelpers record with a recipient, a borrower and an
 * optional joint borrower. It also holds loan amounts with one-character flags, loan identifiers,
 * split names and correction fields. Declaration order sets column positions, and the module's
 * converters format the numeric columns at the width given in each attribute. The layout matches
 * I4806DRecordStructure at the start and end but differs in between.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// The widths total 2500, the same line length as the 4806D and 4807B layouts.
    /// </summary>
    [FixedLengthRecord]
    public class I4807ARecordStructure
    {
        [FieldFixedLength(1)] public string ZBlanks1;
        [FieldFixedLength(9)] [FieldConverter(typeof(IntegerFixedLengthConverter), 9)] public long ControlNumber;
        /// <summary>
        /// An int followed by a string of the same one-column width. The joint borrower code can
        /// therefore be left as text while the borrower code must be a single digit.
        /// </summary>
        [FieldFixedLength(1)] public int TypeIdBorrower;
        [FieldFixedLength(1)] public string TypeIdJointBorrower;
        [FieldFixedLength(1)] public string DocumentType;
        [FieldFixedLength(2)] public string ZBlanks3;
        [FieldFixedLength(4)] public string TaxYear;
        [FieldFixedLength(8)] public string ZBlanks4;
        [FieldFixedLength(2)] public string ZBlanks5;
        /// <summary>
        /// The recipient block takes columns 30-162, the same span as the withholding agent in
        /// 4806D.
        /// </summary>
        [FieldFixedLength(9)] public string RecipientEin;
        [FieldFixedLength(30)] public string RecipientName;
        [FieldFixedLength(35)] public string RecipientPostalAddressLine1;
        [FieldFixedLength(35)] public string RecipientPostalAddressLine2;
        [FieldFixedLength(13)] public string RecipientPostalCity;
        [FieldFixedLength(2)] public string RecipientPostalState;
        [FieldFixedLength(5)] public string RecipientPostalZip;
        [FieldFixedLength(4)] public string RecipientPostalZipExt;
        [FieldFixedLength(2)] public string ZBlanks6;
        /// <summary>
        /// The borrower block runs 165-297. The joint borrower SSN and name follow directly at
        /// 298-336 with no gap.
        /// </summary>
        [FieldFixedLength(9)] public string BorrowerSSN;
        [FieldFixedLength(30)] public string BorrowerName;
        [FieldFixedLength(35)] public string BorrowerPostalAddressLine1;
        [FieldFixedLength(35)] public string BorrowerPostalAddressLine2;
        [FieldFixedLength(13)] public string BorrowerPostalCity;
        [FieldFixedLength(2)] public string BorrowerPostalState;
        [FieldFixedLength(5)] public string BorrowerPostalZip;
        [FieldFixedLength(4)] public string BorrowerPostalZipExt;
        [FieldFixedLength(9)] public string JointBorrowerSSN;
        [FieldFixedLength(30)] public string JointBorrowerName;
        [FieldFixedLength(1)] public string ZBlanks7;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal InterestPaidByBorrower;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal LoanOriginationFeesPaid;
        /// <summary>
        /// The one-character flag sits right after its 12-column amount, so the fee amount and flag
        /// occupy 350-362 together. The discount pair follows at 363-375.
        /// </summary>
        [FieldFixedLength(1)] public string LoanOriginationFeesPaidOrFinanced;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal LoanDiscountFeesPaid;
        [FieldFixedLength(1)] public string LoanDiscountFeesPaidOrFinanced;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal RefundInterest;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal PropertyTaxes;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal PrincipalBalance;
        [FieldFixedLength(1)] public string ZBlanks8;
        /// <summary>
        /// Columns 413-437, followed by the three-character LoanTerm at 438-440.
        /// </summary>
        [FieldFixedLength(25)] public string LoanAccountNumber;
        [FieldFixedLength(3)] public string LoanTerm;
        /// <summary>
        /// Covers 441-759, so the borrower name parts start at 760.
        /// </summary>
        [FieldFixedLength(319)] public string ZBlanks9;
        [FieldFixedLength(15)] public string BorrowerFirstName;
        [FieldFixedLength(15)] public string BorrowerMiddleName;
        [FieldFixedLength(20)] public string BorrowerLastName;
        [FieldFixedLength(20)] public string BorrowerSecondLastName;
        /// <summary>
        /// The joint borrower name parts take 830-899, right after the borrower's 760-829.
        /// </summary>
        [FieldFixedLength(15)] public string JointBorrowerFirstName;
        [FieldFixedLength(15)] public string JointBorrowerMiddleName;
        [FieldFixedLength(20)] public string JointBorrowerLastName;
        [FieldFixedLength(20)] public string JointBorrowerSecondLastName;
        /// <summary>
        /// Covers 900-2443, so the correction fields again start at 2444.
        /// </summary>
        [FieldFixedLength(1544)] public string ZBlanks10;
        [FieldFixedLength(9)] [FieldConverter(typeof(IntegerFixedLengthConverter), 9)] public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)] public string ReasonForChange;
        /// <summary>
        /// Unlike the matching filler in the other two layouts, this one uses the decimal
        /// converter. It stays 0 unless assigned.
        /// </summary>
        [FieldFixedLength(6)] [FieldConverter(typeof(DecimalFixedLengthConverter), 6)] public decimal ZerosFiller1;
        /// <summary>
        /// Column 2499 holds "6" by default, and column 2500 holds the record type.
        /// </summary>
        [FieldFixedLength(1)] public string FormType = "6";
        [FieldFixedLength(1)] public string RecordType = "1";
    }
}
