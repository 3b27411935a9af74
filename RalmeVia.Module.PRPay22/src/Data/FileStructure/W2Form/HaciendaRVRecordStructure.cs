/*
 * Lays out the 512-column line tagged "RV" for a FileHelpers engine, with columns assigned in
 * declaration order. A 10-column phone number, a 5-column access code and 15 blank columns come
 * first. Seven 15-column amounts follow at columns 33-137; they reuse names that the RS record
 * gives 11 columns. A 375-column blank tail fills out the line.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class HaciendaRVRecordStructure
	{
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RV";

		[FieldFixedLength(10)]
		public string EmployerPhoneNumber;

		[FieldFixedLength(5)]
		public string AccessCode;

		[FieldFixedLength(15)]
		public string ZBlanks1;

		/// <summary>
		/// Begins at column 33, after 2 + 10 + 5 + 15 columns.
		/// </summary>
		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal Reimbursements;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal CODAPlans;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal ExemptSalaries;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal UncollectedSSTaxOnTips;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal UncollectedMCTaxOnTips;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal CharitableContributions;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal SavingsProgram;

		/// <summary>
		/// The blank tail covers columns 138-512.
		/// </summary>
		[FieldFixedLength(375)]
		public string ZBlanks2;
	}
}
