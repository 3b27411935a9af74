/*
 * Describes one fixed-width line of 2500 characters that FileHelpers reads or writes in field
 * declaration order, with each field exactly as wide as its FieldFixedLength. The first 162
 * columns hold the control number, year and withholding-agent data, and the last 139 columns run
 * from 2362 onward; both stretches match I4806DRecordStructure width for width. Between them come
 * the payee details, a merchant and account block, a fee and a transaction count, and two runs of
 * thirteen 15-character amounts. Money goes through DecimalFixedLengthConverter, counts and
 * control numbers through IntegerFixedLengthConverter, and the trailing initializers preset the
 * form and record type for writing.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Column positions come only from the running sum of widths, so changing any width or the
    /// field order shifts everything after it. For example, PayeeSSN begins at column 165 because
    /// the fields above it add up to 164.
    /// </summary>
    [FixedLengthRecord()]
    public class I4806GRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// This one-character int has no converter, so it uses FileHelpers' default integer parsing
        /// and can hold a single digit only.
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

        /// <summary>
        /// PayerIdType through WithholdingAgentPostalZipExt span columns 29 to 162, in the same
        /// widths and order as I4806DRecordStructure.
        /// </summary>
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
        public string ZBlanks5;

        [FieldFixedLength(9)]
        public string PayeeSSN;

        /// <summary>
        /// PayeeName and the four split name fields follow each other directly, at columns 174 to
        /// 273. In I4806DRecordStructure, by contrast, the split names come after the amount block.
        /// </summary>
        [FieldFixedLength(30)]
        public string PayeeName;

        [FieldFixedLength(15)]
        public string PayeeFirstName;

        [FieldFixedLength(15)]
        public string PayeeMiddleName;

        [FieldFixedLength(20)]
        public string PayeeLastName;

        [FieldFixedLength(20)]
        public string PayeeSecondLastName;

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

        /// <summary>
        /// PayeeEmail takes columns 368 to 417. The merchant code, the business flag and the
        /// 20-character receiver account, all text, follow it up to column 442.
        /// </summary>
        [FieldFixedLength(50)]
        public string PayeeEmail;

        [FieldFixedLength(4)]
        public string MerchantCategoryCode;

        [FieldFixedLength(1)]
        public string BusinessAccount;

        [FieldFixedLength(20)]
        public string ReceiverAccountNumber;

        /// <summary>
        /// The fee is the first 15-column amount, at columns 443 to 457, and its converter is given
        /// 15 to match.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PaymentsProcessingFee;

        /// <summary>
        /// The transaction count is an int stored across ten columns, 458 to 467, through
        /// IntegerFixedLengthConverter.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public int NumberOfPaymentTransactions;

        /// <summary>
        /// The twelve monthly card amounts plus CreditOrDebitCardsTotal take 13 × 15 = 195 columns,
        /// 468 to 662. The class only stores the total and does not add it up from the monthly
        /// fields.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsJanuary;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsFebruary;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsMarch;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsApril;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsMay;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsJune;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsJuly;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsAugust;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsSeptember;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsOctober;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsNovember;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsDecember;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal CreditOrDebitCardsTotal;

        /// <summary>
        /// The other-transactions block has the same shape as the card block and takes another 195
        /// columns, 663 to 857, with its own stored total.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsJanuary;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsFebruary;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsMarch;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsApril;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsMay;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsJune;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsJuly;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsAugust;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsSeptember;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsOctober;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsNovember;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsDecember;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal OtherTransactionsTotal;

        /// <summary>
        /// The 1504-character blank run fills columns 858 to 2361, which lines the trailing fields
        /// up with the columns used in I4806DRecordStructure.
        /// </summary>
        [FieldFixedLength(1504)]
        public string ZBlanks6;

        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        [FieldFixedLength(11)]
        public string PayeeIdOriginal;

        /// <summary>
        /// PayerEmail and PayerPhoneNumber are text fields at columns 2374 to 2443, directly after
        /// the original payee id.
        /// </summary>
        [FieldFixedLength(50)]
        public string PayerEmail;

        [FieldFixedLength(20)]
        public string PayerPhoneNumber;

        /// <summary>
        /// This uses the same nine-column integer conversion as ControlNumber at the start of the
        /// line, at columns 2444 to 2452.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// IntegerFixedLengthConverter formats ZerosFiller4 into six columns, 2493 to 2498, right
        /// after the 40-character ReasonForChange.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller4;

        /// <summary>
        /// The last two columns, 2499 and 2500, carry the form and record type. The initializers
        /// set them on new objects, and reading a line replaces them with the file's own
        /// characters.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "G";

        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
