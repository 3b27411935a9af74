/*
 * Maps one payroll line of comma-separated text to a record that the FileHelpers engine reads and
 * writes. Each field becomes one column in declaration order, so reordering, adding or removing a
 * field shifts every column after it. The record has 51 columns, so a complete line holds 50
 * commas. Fields marked as quoted accept values with or without surrounding quotes when read, and
 * are enclosed in quotes when written. Filler1 and Filler2 are the only fields without that
 * handling. Amounts go through a shared decimal converter, the date through a fixed pattern, and
 * the hire flag through a boolean converter.
 */
using System;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PayrollTextExportStructure
    {
        /// <summary>
        /// The date column is eight digits with no separators, year then month then day, and is
        /// parsed with that exact pattern, so a value in another layout is rejected by the
        /// converter rather than guessed.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead), FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime PayDate;
        /// <summary>
        /// SSN stays text, so leading zeros and any dashes pass through unchanged.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string SSN;
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EmployerId;
        /// <summary>
        /// Every amount column from here on, apart from the fillers, the hire flag and the
        /// reference number, goes through DecimalOrZeroConverter, so how blank or malformed amounts
        /// are handled depends on that converter alone.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomDeduction1;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomDeduction2;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomDeduction3;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomDeduction4;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomDeduction5;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomIncome1;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomIncome2;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomIncome3;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomIncome4;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomIncome5;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomNonTaxable1;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomNonTaxable2;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomNonTaxable3;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomNonTaxable4;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CustomNonTaxable5;
        /// <summary>
        /// The totals are stored as read from the file; nothing in this record computes them or
        /// checks them against the custom columns above.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal TotalTaxableIncome;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal TotalNonTaxableIncome;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal TotalIncome;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal TotalDeductions;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal NetIncome;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Wages;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Commissions;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Allowances;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Tips;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal N401Income;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherRetirement;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Cafeteria;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Reimbursement;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CODA401K;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Withholding;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal FICA;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal SocialSecurity;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Medicare;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Disability;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Chauffeur;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal TotalWeeks;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherDeductions;
        /// <summary>
        /// With no quote handling, this column is taken as raw text between commas, so quote marks
        /// in it stay part of the value and a comma inside it would split it into two columns.
        /// </summary>
        public string Filler1;  // 40 blank spaces, probably not used by anyone, but if missing at the end parser throws exception and can't process file
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Law324;
        public string Filler2;  // 20 blank spaces, probably not used by anyone, but if missing at the end parser throws exception and can't process file
        /// <summary>
        /// HireAct is the only boolean column; which text counts as true is decided by
        /// BooleanConverter.
        /// </summary>
        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool HireAct;
        /// <summary>
        /// ReferenceNo is free text kept as a string, so it is neither validated nor reformatted
        /// here.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ReferenceNo;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal HealthPlan;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CharityContribution;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal SavingProgram;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal MedicarePlus;
        [FieldConverter(typeof(DecimalOrZeroConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal ExemptSalary;
        /// <summary>
        /// Being last, this column takes whatever follows the fiftieth comma, so trailing spaces
        /// land here instead of in ExemptSalary; a line that stops after ExemptSalary with no final
        /// comma has one column too few for this record.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler3;  // empty sapces in the end for some reason..
    }
}
