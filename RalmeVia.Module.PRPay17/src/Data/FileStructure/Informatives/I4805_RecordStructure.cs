using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// Transaction Request File Layout for 480.8 Corrected Payer Information
    /// </summary>
    [FixedLengthRecord]
    public class I4805_RecordStructure
    {
        /// <summary>
        /// FileHelpers writes fields in declaration order, so the order here fixes each column
        /// position. Inserting, removing or reordering a field, or changing any width, shifts every
        /// column after it. The widths must keep adding up to 2500.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "2";             // 1, Value = 2 (Payer Information), 1 N
        [FieldFixedLength(1)]
        public string ZBlanks1;                     // 2-2, Zero or Blank Fill, 1 AN
        /// <summary>
        /// The width is passed both to FieldFixedLength and to the converter. Keep the two numbers
        /// equal when changing either.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;                  // 3-11, Assignd by WAGE, 9 AN
        [FieldFixedLength(2)]
        public string ZBlanks2;                     // 12-13, Zero or Blank Fill, 2 AN
        [FieldFixedLength(1)]
        public string FormType;                     // 14-14, Document Type, 1 AN: [1 = 480.1, 2 = 480.7B, 3 = 480.8, 4 = 480.8G
        //    5 = 480.9, 6 = 480.D, 7 = 480.2]
        [FieldFixedLength(1)]
        public string DocumentType;                 // 15-15, Document Type, 1 AN: [8 = 480.8 (other than 4805 or 4806)]
        [FieldFixedLength(2)]
        public string ZBlanks3;                     // 16-17, Zero or Blank Fill, 2 AN
        [FieldFixedLength(4)]
        public string TaxYear;                      // 18-21, Data Option Year, YYYY format, 4 N
        [FieldFixedLength(2)]
        public string ZBlanks4;                     // 22-23, Zero or Blank Fill, 2 AN
        [FieldFixedLength(9)]
        public string WithholdingAgentEin;          // 24-32, Withholding Agent's EIN, 9 AN, Sample data: "613961792" or "ZZ-YYYYY" for non-US
        [FieldFixedLength(30)]
        public string WithholdingAgentName;         // 33-62, Withholding Agent's Name, 30 AN, Sample data: "AAA" or blank for non-US
        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1;      // 63-97, Withholding Agent's Mailing Address, 35 AN
        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2;      // 98-132, Withholding Agent's Mailing Address, 35 AN
        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity;      // 133-145, 145: Withholding Agent's Mailing Address City, 13 AN
        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState;     // 146-147, 146-147: Withholding Agent's Mailing Address State, 2 AN
        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip;       // 148-152, 148-152: Withholding Agent's Mailing Address Zip, 5 AN
        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt;    // 153-156, 153-156: Withholding Agent's Mailing Address Zip Extension, 4 AN
        [FieldFixedLength(2)]
        public string ZBlanks5;                     // 157-158, Zero or Blank Fill, 2 AN
        /// <summary>
        /// Up to this point the widths add up to 158. This 10-wide field therefore fills 159-168.
        /// </summary>
        [FieldFixedLength(10), FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public long NumberOfDocuments;              // "159-168, Number of Documents, 10 N Sample data: ""A""
        /// <summary>
        /// Amount columns follow directly after the document count, at 169-183 and then 184-198.
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal TotalAmountWithheld;         // 169-183, Total Amount Withheld, 15 N Sample data: 1234000000000000"
        [FieldFixedLength(15), FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal TotalAmountPaid;             // 184-198, Total Amounts Paid, 15 N Sample data: ""1234$.00"" => /100
        [FieldFixedLength(1)]
        public string TaxPayerType;                 // 199-199, Student Loan Account Type, 1 NA [Sample data: ""A""]
        //    N-Negative: Negative amounts not reported return recipients; 
        //    R-Residual Payment: Residual payment of less than $10.00
        [FieldFixedLength(2246)]
        public string ZBlanks6;                     // 200-2445, Zero or Blank Fill
        /// <summary>
        /// This field and the ones after it sit at the same columns, 2446-2500, in the recipient
        /// layout too.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;    // 2446-2454, Original 480s Control Number (CAWR Number) 9 AN
        [FieldFixedLength(40)]
        public string ReasonForChange;              // 2455-2494, Reason for Change
        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;                // 2495-2500, 2495 - 2500 Left Zeros Filled, 6 N

    }
}
