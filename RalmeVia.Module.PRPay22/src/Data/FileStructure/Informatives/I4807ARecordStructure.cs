/*
 * Lays out a 2500-character fixed-length line for FileHelpers describing one loan. It holds a
 * recipient with EIN and address, a borrower and a joint borrower, and six 12-character amounts
 * with two paid-or-financed flags. Loan account and term, split names for both borrowers and the
 * property address follow, then the same tail fields as I4806SPRecordStructure. Fields map to
 * positions strictly in declaration order, and numeric fields pass through the converters with
 * their own widths.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Every width here adds to 2500; the fillers ZBlanks9 (319) and ZBlanks10 (1368) take up the
    /// gaps, so growing a field means shrinking one of them.
    /// </summary>
    [FixedLengthRecord]
    public class I4807ARecordStructure
    {
        [FieldFixedLength(1)] public string ZBlanks1;
        
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;
        
        /// <summary>
        /// Position 11 as an int with no converter, one digit wide; the joint borrower's type at 12
        /// is a string, so its content is not parsed as a number.
        /// </summary>
        [FieldFixedLength(1)] public int TypeIdBorrower;
        
        [FieldFixedLength(1)] public string TypeIdJointBorrower;
        /// <summary>
        /// Defaults to "6" at position 13, the same place the form code has in
        /// I4806SP2_RecordStructure.
        /// </summary>
        [FieldFixedLength(1)] public string FormType = "6";
        [FieldFixedLength(1)] public string DocumentType;
        [FieldFixedLength(2)] public string ZBlanks3;
        [FieldFixedLength(4)] public string TaxYear;
        /// <summary>
        /// ZBlanks4 and ZBlanks5 are adjacent fillers together covering 21-29.
        /// </summary>
        [FieldFixedLength(8)] public string ZBlanks4;
        [FieldFixedLength(1)] public string ZBlanks5;
        [FieldFixedLength(1)] public string PayerIdType;
        /// <summary>
        /// Recipient block 31-163 occupies the same positions as the payer block of
        /// I4806SPRecordStructure.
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
        /// Borrower SSN starts at 166 like the payee SSN of I4806SPRecordStructure, but there is no
        /// account number here, so the name and address sit 20 positions earlier (175-298); the
        /// joint borrower's SSN and name follow at 299-337.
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

        /// <summary>
        /// Amounts start at 339, each 12 wide; the one-character flags at 363 and 376 each follow
        /// the amount whose name they share.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestPaidByBorrower;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal LoanOriginationFeesPaid;

        [FieldFixedLength(1)] public string LoanOriginationFeesPaidOrFinanced;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal LoanDiscountFeesPaid;

        [FieldFixedLength(1)] public string LoanDiscountFeesPaidOrFinanced;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RefundInterest;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PropertyTaxes;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PrincipalBalance;

        [FieldFixedLength(1)] public string ZBlanks8;
        /// <summary>
        /// Account number and term occupy 414-441; LoanTerm is three characters of text.
        /// </summary>
        [FieldFixedLength(25)] public string LoanAccountNumber;
        [FieldFixedLength(3)] public string LoanTerm;
        [FieldFixedLength(319)] public string ZBlanks9;
        /// <summary>
        /// Split names 761-900: the borrower at the same offsets as the payee name of
        /// I4806SPRecordStructure, the joint borrower right after.
        /// </summary>
        [FieldFixedLength(15)] public string BorrowerFirstName;
        [FieldFixedLength(15)] public string BorrowerMiddleName;
        [FieldFixedLength(20)] public string BorrowerLastName;
        [FieldFixedLength(20)] public string BorrowerSecondLastName;
        [FieldFixedLength(15)] public string JointBorrowerFirstName;
        [FieldFixedLength(15)] public string JointBorrowerMiddleName;
        [FieldFixedLength(20)] public string JointBorrowerLastName;
        [FieldFixedLength(20)] public string JointBorrowerSecondLastName;
        /// <summary>
        /// Property address 901-994, then 1368 characters of filler up to 2362.
        /// </summary>
        [FieldFixedLength(35)] public string PropertyAddress1;
        [FieldFixedLength(35)] public string PropertyAddress2;
        [FieldFixedLength(13)] public string PropertyCity;
        [FieldFixedLength(2)] public string PropertyState;
        [FieldFixedLength(5)] public string PropertyZip;
        [FieldFixedLength(4)] public string PropertyZipCodeExtension;
        [FieldFixedLength(1368)] public string ZBlanks10;
        [FieldFixedLength(1)] public string PayeeIdTypeOriginal;
        [FieldFixedLength(11)] public string PayeeIdOriginal;
        [FieldFixedLength(50)] public string RecipientEmail;
        [FieldFixedLength(20)] public string RecipientPhoneNumber;

        /// <summary>
        /// From 2363 to 2500 the layout is identical to I4806SPRecordStructure: original id,
        /// contact, this control number at 2445-2453, reason, six-character zero block and
        /// RecordType.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)] public string ReasonForChange;

        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller1;

        /// <summary>
        /// Default "1" occupies the final position, 2500.
        /// </summary>
        [FieldFixedLength(1)] public string RecordType = "1";
    }
}
