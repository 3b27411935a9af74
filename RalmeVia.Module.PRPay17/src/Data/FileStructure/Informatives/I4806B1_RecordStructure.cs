/*
 * Maps one fixed-width text line of 2500 characters onto public fields, so the FileHelpers engine
 * can read a line into this class or write an instance out as a line. The engine takes the fields
 * in declaration order and gives each the exact width in its FieldFixedLength attribute, so a
 * field's column is the sum of the widths before it. Text fields pass through as strings. Numeric
 * fields go through the project's IntegerFixedLengthConverter or DecimalFixedLengthConverter,
 * which are built with the field width and, for amounts, an extra true flag. Fields named ZBlanks
 * or ZerosFiller fill padding columns, and the last two fields carry defaults set at construction.
 */
using System;
using System.Linq;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// FixedLengthRecord makes FileHelpers slice each line by width alone, with no delimiters. The
    /// widths below add up to 2500 characters, so reordering, inserting or resizing any field
    /// shifts every later column and changes the line length.
    /// </summary>
    [FixedLengthRecord()]
    public class I4806B1_RecordStructure
    {
        /// <summary>
        /// Column 1, one character of padding, so that ControlNumber starts at column 2.
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// Columns 2 to 10. The converter is built with width 9, matching FieldFixedLength, so the
        /// two numbers must change together. This field is an Int64, while the amount fields below
        /// are decimal.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public Int64 ControlNumber;

        /// <summary>
        /// Columns 11 and 12, padding before DocumentType at column 13.
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks2;

        /// <summary>
        /// Column 13, kept as a one-character string, so any value is written exactly as assigned
        /// and is not checked against the two codes.
        /// </summary>
        [FieldFixedLength(1)]
        public string DocumentType;//Return=2 , Correction=1

        /// <summary>
        /// Column 14, one character of padding.
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks3;

        /// <summary>
        /// Column 15, a second single padding character kept as its own field, which ends just
        /// before TaxYear at column 16.
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks4;

        /// <summary>
        /// Columns 16 to 19. The year is held as a four-character string rather than a number, so
        /// no converter is involved and the text goes out as assigned.
        /// </summary>
        [FieldFixedLength(4)]
        public string TaxYear;

        /// <summary>
        /// Columns 20 to 25, six characters of padding before the agent's details begin.
        /// </summary>
        [FieldFixedLength(6)]
        public string ZBlanks5;

        /// <summary>
        /// Columns 26 to 45. The trailing note lists kinds of business, but the field is free text
        /// of width 20.
        /// </summary>
        [FieldFixedLength(20)]
        public string WithholdingAgentBusinessType;//Sole proprietor/ Partnership / LLC / Corporation

        /// <summary>
        /// Columns 46 to 54, nine characters of text. A value written with a separator would be ten
        /// characters long and would not fit this width.
        /// </summary>
        [FieldFixedLength(9)]
        public string WithholdingAgentEin; //EIN - Employer Identification Number

        /// <summary>
        /// Columns 55 to 84.
        /// </summary>
        [FieldFixedLength(30)]
        public string WithholdingAgentBusinessName;

        /// <summary>
        /// Columns 85 to 114, a separate 30-character field from the business name above.
        /// </summary>
        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        /// <summary>
        /// Columns 115 to 124, ten characters of text with no converter, so the digits go out as
        /// typed.
        /// </summary>
        [FieldFixedLength(10)]
        public string WithholdingAgentPhone;        

        #region  Withholding Agent's POSTAL ADDRESS

            [FieldFixedLength(35)]
            public string WithholdingAgentPostalAddressLine1;

            /// <summary>
            /// Columns 160 to 194.
            /// </summary>
            [FieldFixedLength(35)]
            public string WithholdingAgentPostalAddressLine2;

            /// <summary>
            /// Columns 195 to 207. A city name longer than 13 characters does not fit this slot.
            /// </summary>
            [FieldFixedLength(13)]
            public string WithholdingAgentPostalCity;

            /// <summary>
            /// Columns 208 and 209.
            /// </summary>
            [FieldFixedLength(2)]
            public string WithholdingAgentPostalState;

            /// <summary>
            /// Columns 210 to 214, stored as text, so leading zeros are written as assigned.
            /// </summary>
            [FieldFixedLength(5)]
            public string WithholdingAgentPostalZip;

            /// <summary>
            /// Columns 215 to 218.
            /// </summary>
            [FieldFixedLength(4)]
            public string WithholdingAgentPostalZipExt;

            /// <summary>
            /// Columns 219 and 220, padding that closes the postal block, so the physical block
            /// starts at column 221.
            /// </summary>
            [FieldFixedLength(2)]
            public string ZBlanks6;

        #endregion

        #region  Withholding Agent's PHYSICAL ADDRESS

            [FieldFixedLength(35)]
            public string WithholdingAgentPhysicalAddressLine1;

            /// <summary>
            /// Columns 256 to 290.
            /// </summary>
            [FieldFixedLength(35)]
            public string WithholdingAgentPhysicalAddressLine2;

            /// <summary>
            /// Columns 291 to 303.
            /// </summary>
            [FieldFixedLength(13)]
            public string WithholdingAgentPhysicalCity;

            /// <summary>
            /// Columns 304 and 305.
            /// </summary>
            [FieldFixedLength(2)]
            public string WithholdingAgentPhysicalState;

            /// <summary>
            /// Columns 306 to 310.
            /// </summary>
            [FieldFixedLength(5)]
            public string WithholdingAgentPhysicalZip;

            /// <summary>
            /// Columns 311 to 314.
            /// </summary>
            [FieldFixedLength(4)]
            public string WithholdingAgentPhysicalZipExt;

            /// <summary>
            /// Column 315, a single character.
            /// </summary>
            [FieldFixedLength(1)]
            public string WithholdingAgentChangeOfAddress; // If this is an Amended return, enter X if the Withholding Agent’s physical address is different from the address shown on the government's master file 

            /// <summary>
            /// Columns 316 to 365, the last text field before the amounts begin at column 366.
            /// </summary>
            [FieldFixedLength(50)]
            public string WithholdingAgentEmail;         

        #endregion

        #region Dollar Amounts

            /// <summary>
            /// Most amounts come in groups of seven 12-character fields, 84 columns per group. Each
            /// group is in this order: amount paid, tax withheld, credit from previous year, tax
            /// withheld after adjustment, tax deposited, deposited in excess, balance due. This
            /// first group spans columns 366 to 449. Each field uses DecimalFixedLengthConverter
            /// built with width 12 and the flag true, and that converter decides how the decimal is
            /// laid out in the 12 characters.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndAmountPaid;

            /// <summary>
            /// Columns 378 to 389, found as 366 + 12.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndTaxWithheld;

            /// <summary>
            /// Columns 390 to 401.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndCreditFromPreviousYear;

            /// <summary>
            /// Columns 402 to 413.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndTaxWithheldAfterAdjusment;

            /// <summary>
            /// Columns 414 to 425.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndTaxDeposited;

            /// <summary>
            /// Columns 426 to 437.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndTaxDepositedInExcess;

            /// <summary>
            /// Columns 438 to 449, ending the first group.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByIndBalanceDue;

            /// <summary>
            /// The second seven-field group spans columns 450 to 533, starting at 366 + 84.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SvcRendByCorpAndPartnBalanceDue;

            /// <summary>
            /// The third seven-field group spans columns 534 to 617. It is the last group before
            /// the wide filler.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal JudicialOrExtIndemBalanceDue;

            /// <summary>
            /// Columns 618 to 785, 168 characters, the width of fourteen 12-character amount
            /// fields. It is declared as a decimal but goes through the integer converter at width
            /// 168, while the later zero fillers use the same converter at widths 9 and 6.
            /// </summary>
            [FieldFixedLength(168)]
            [FieldConverter(typeof(IntegerFixedLengthConverter), 168)]
            public decimal ZerosFiller0;

            /// <summary>
            /// The seven-field pattern resumes here at columns 786 to 869, right after the
            /// 168-character filler.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04AmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04TaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04CreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04TaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04TaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04TaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_04BalanceDue;

            /// <summary>
            /// Columns 870 to 953, in the same seven-field order.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsSubjectTo15PrcBalanceDue;

            /// <summary>
            /// Columns 954 to 1037.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsFromIndustrialDevIncBalanceDue;

            /// <summary>
            /// Columns 1038 to 1121.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal InterestUnderSection1023_05bBalanceDue;

            /// <summary>
            /// Columns 1122 to 1205.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal SportsTeamsBalanceDue;

            /// <summary>
            /// Columns 1206 to 1289. This is the last group in this run of six seven-field groups.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal OtherPaymentsBalanceDue;

            /// <summary>
            /// Three totals fill columns 1290 to 1325: amount paid, tax withheld and tax deposited,
            /// with no credit, adjustment, excess or balance columns. Nothing in this class adds up
            /// the groups above, so the code that fills the record must set these values itself.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalAmountPaid;

            /// <summary>
            /// Columns 1302 to 1313.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalTaxWithheld;

            /// <summary>
            /// Columns 1314 to 1325.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalTaxDeposited;

            /// <summary>
            /// The monthly block holds twelve months of four 12-character fields, 48 fields in 576
            /// columns from 1326 to 1901. Each month is in this order: amount paid, tax withheld,
            /// tax deposited, difference. January spans columns 1326 to 1373. Nothing here derives
            /// Difference from the other three values.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJanuaryAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJanuaryTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJanuaryTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJanuaryDifference;

            /// <summary>
            /// February starts at 1326 + 48 = 1374 and ends at 1421.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldFebruaryAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldFebruaryTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldFebruaryTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldFebruaryDifference;

            /// <summary>
            /// March spans columns 1422 to 1469.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMarchAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMarchTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMarchTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMarchDifference;

            /// <summary>
            /// April spans columns 1470 to 1517.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAprilAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAprilTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAprilTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAprilDifference;

            /// <summary>
            /// May spans columns 1518 to 1565.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMayAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMayTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMayTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldMayDifference;

            /// <summary>
            /// June spans columns 1566 to 1613.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJuneAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJuneTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJuneTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJuneDifference;

            /// <summary>
            /// July spans columns 1614 to 1661.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJulyAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJulyTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJulyTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldJulyDifference;

            /// <summary>
            /// August spans columns 1662 to 1709.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAugustAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAugustTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAugustTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldAugustDifference;

            /// <summary>
            /// September spans columns 1710 to 1757.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldSeptemberAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldSeptemberTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldSeptemberTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldSeptemberDifference;

            /// <summary>
            /// October spans columns 1758 to 1805.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldOctoberAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldOctoberTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldOctoberTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldOctoberDifference;

            /// <summary>
            /// November spans columns 1806 to 1853.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldNovemberAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldNovemberTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldNovemberTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldNovemberDifference;

            /// <summary>
            /// December starts at 1326 + 11 × 48 = 1854 and ends at 1901.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldDecemberAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldDecemberTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldDecemberTaxDeposited;

            /// <summary>
            /// Columns 1890 to 1901, the last column of the monthly block.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DepositsAndTaxWithheldDecemberDifference;

            /// <summary>
            /// A second set of totals in columns 1902 to 1937. These fields are separate from
            /// TotalAmountPaid and its siblings above, and each set is filled on its own.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalsAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalsTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalsTaxDeposited;

            /// <summary>
            /// Columns 1938 to 1949, twelve columns held as a string with no converter, in a slot
            /// the same width as an amount.
            /// </summary>
            [FieldFixedLength(12)]
            public string ZBlanks8;

            /// <summary>
            /// Columns 1950 to 1961.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalsAmountToBePaid;

            /// <summary>
            /// Columns 1962 to 1973.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal TotalsAmountToBeCredited;

            /// <summary>
            /// Columns 1974 to 1985, a single amount outside any seven-field group.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsCreditForTaxOrDeemedDividends;

            /// <summary>
            /// Another seven-field group in the usual order, spanning columns 1986 to 2069.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActAmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActTaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActCreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActTaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActTaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActTaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsPreferentialRateSpecialActBalanceDue;

            /// <summary>
            /// Columns 2070 to 2081, a single amount.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal IndividualExpenses;

            /// <summary>
            /// Columns 2082 to 2093, a single amount.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal CorporationExpenses;

            /// <summary>
            /// The last seven-field group spans columns 2094 to 2177.
            /// </summary>
            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017AmountPaid;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017TaxWithheld;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017CreditFromPreviousYear;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017TaxWithheldAfterAdjusment;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017TaxDeposited;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017TaxDepositedInExcess;

            [FieldFixedLength(12)]
            [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
            public decimal DividendsAct142017BalanceDue;

            /// <summary>
            /// Columns 2178 to 2443, 266 characters of padding that close the amount region.
            /// </summary>
            [FieldFixedLength(266)]
            public string ZBlanks9;

        #endregion

        /// <summary>
        /// Columns 2444 to 2452, an Int64 through the integer converter at width 9, the same setup
        /// as ControlNumber.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public Int64 ZerosFiller1;

        /// <summary>
        /// Columns 2453 to 2492. Text longer than 40 characters does not fit this slot.
        /// </summary>
        [FieldFixedLength(40)]
        public string ReasonForChange; //Name of the reason for the change in information on the return.

        /// <summary>
        /// Columns 2493 to 2498, a decimal through the integer converter at width 6.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller2;

        /// <summary>
        /// Column 2499. The initializer runs whenever an instance is constructed, so a record built
        /// in code writes "8" unless the field is reassigned. Reading a line replaces the default
        /// with the parsed character.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "8";

        /// <summary>
        /// Column 2500, the last character of the line. Its default "1" is set the same way as
        /// FormType's and is likewise replaced on read.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
