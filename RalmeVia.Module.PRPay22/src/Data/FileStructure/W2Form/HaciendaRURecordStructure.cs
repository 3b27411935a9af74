/*
 * Lays out the 512-column line tagged "RU" for a FileHelpers engine, with columns assigned in
 * declaration order. After the RO count, a zeroed 15-column field and the tip-tax amount, 315
 * filler columns (90 zeroed, then 15 + 210 blank) lead to seven 15-column amounts, Wages through
 * RetirementFund, at columns 355-459.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class HaciendaRURecordStructure
    {
        [FieldFixedLength(2)]
		public string RecordIdentifier = "RU";

		/// <summary>
		/// Columns 3-9, passed through the integer converter rather than the decimal one used for
		/// the amounts.
		/// </summary>
		[FieldFixedLength(7)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 7)]
		public int NumberOfRORecords;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public int Zeroes1;
		
		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal UncollectedEmployeeTaxOnTips;

		[FieldFixedLength(90)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 90)]
		public int Zeroes2;

		[FieldFixedLength(15)]
		public string ZBlanks1;

		[FieldFixedLength(210)]
		public string ZBlanks2;
		
		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal Wages;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal Commissions;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal Allowances;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal Tips;

		/// <summary>
		/// Nothing in this class adds Wages, Commissions, Allowances and Tips together; Total holds
		/// whatever the caller assigns.
		/// </summary>
		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal Total;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal PRTaxWithheld;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal RetirementFund;

		/// <summary>
		/// Zeroes4 and ZBlanks3 finish the line, since 459 + 30 + 23 = 512.
		/// </summary>
		[FieldFixedLength(30)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 30)]
		public int Zeroes4;

		[FieldFixedLength(23)]
		public string ZBlanks3;
	}
}
