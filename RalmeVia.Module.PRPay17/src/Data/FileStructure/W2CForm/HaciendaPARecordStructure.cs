/*
 * Describes a 550-character fixed-width employer record for FileHelpers, the same length as the E3
 * record. It holds the PA tag, employer identity, a postal and a physical address block, two
 * operation dates and a contact email. An amended indicator, eleven 13-wide amounts, a 9-wide form
 * count, one more amount, an establishment number and a blank tail follow. Declaration order is
 * column order (2 + 9 + 57 + … + 4 + 24 = 550), so changing any width moves every later column and
 * the line length.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class HaciendaPARecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "PA";

        [FieldFixedLength(9)]
        public string EmployerEin;

        [FieldFixedLength(57)]
        public string EmployerName;

        [FieldFixedLength(40)]
        public string EmployerPostalAddressLine1;
        
        [FieldFixedLength(40)]
        public string EmployerPostalAddressLine2;
        
        [FieldFixedLength(20)]
        public string EmployerPostalCity;

        [FieldFixedLength(2)]
        public string EmployerPostalState;

        [FieldFixedLength(5)]
        public string EmployerPostalZip;

        [FieldFixedLength(4)]
        public string EmployerPostalZipExt;

        [FieldFixedLength(10)]
        public string Phone;

        /// <summary>
        /// Uses FileHelpers' date converter with the pattern MMddyyyy, so the month, day and
        /// four-digit year fill the 8 columns exactly.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "MMddyyyy")]
        public DateTime? BeginOperationsDate;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "MMddyyyy")]
        public DateTime? CeaseOperationsDate;

        /// <summary>
        /// The physical address block repeats the postal block's widths (40, 40, 20, 2, 5, 4),
        /// occupying columns 261 to 371 after the two dates.
        /// </summary>
        [FieldFixedLength(40)]
        public string EmployerPhysicalAddressLine1;

        [FieldFixedLength(40)]
        public string EmployerPhysicalAddressLine2;

        [FieldFixedLength(20)]
        public string EmployerPhysicalCity;

        [FieldFixedLength(2)]
        public string EmployerPhysicalState;

        [FieldFixedLength(5)]
        public string EmployerPhysicalZip;

        [FieldFixedLength(4)]
        public string EmployerPhysicalZipExt;

        [FieldFixedLength(40)]
        public string ContactEmail;

        [FieldFixedLength(1)]
        public string Amended499R3Indicator;

        /// <summary>
        /// Each amount takes 13 columns with no separate sign field, unlike the 1 + 11 pairs of the
        /// E3 record; the converter gets the same 13.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Wages499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Commissions499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Allowances499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Tips499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Total499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Reimbursement499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]        
        public decimal Withholding499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Retirement499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal Coda499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal ExemptSalaries499R3;

        /// <summary>
        /// Declared as a decimal so it passes through the amount converter like its neighbours; its
        /// value stays 0 unless set.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]        
        public decimal Zeroes1;

        /// <summary>
        /// The form count is an int sent through IntegerFixedLengthConverter, which is given the
        /// same 9-character width as the field.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]        
        public int TotalW2FormsIn499R3;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 13)]
        public decimal SavingProgram499R3;

        [FieldFixedLength(4)]
        public string EstablishmentNumber;

        /// <summary>
        /// Blank tail that pads columns 527 to 550.
        /// </summary>
        [FieldFixedLength(24)]
        public string ZBlanks;
    }
}
