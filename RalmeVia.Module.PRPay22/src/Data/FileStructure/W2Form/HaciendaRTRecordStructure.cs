/*
 * Lays out the 512-column line tagged "RT" for a FileHelpers engine, with columns assigned in
 * declaration order. It holds a count of RW lines and 15-column amounts whose names match the
 * 11-column amounts of the RW record. The Zeroes and ZBlanks fields are never set here; they
 * supply 30 + 180 + 90 converted zero columns and 113 blank ones.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class HaciendaRTRecordStructure
	{
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RT";

		/// <summary>
		/// Columns 3-9, read by the integer converter; the RF record gives a count of the same name
		/// nine columns.
		/// </summary>
		[FieldFixedLength(7)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 7)]
		public int NumberOfRWRecords;

		[FieldFixedLength(30)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 30)]
		public int Zeroes1;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal SocialSecurityWages;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal SocialSecurityTaxWithheld;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal MedicareWagesAndTips;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal MedicareTaxWithheld;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal SocialSecurityTips;

		[FieldFixedLength(180)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 180)]
		public int Zeroes2;

		[FieldFixedLength(15)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
		public decimal CostEmployerHealthCoverage;

		[FieldFixedLength(90)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 90)]
		public int Zeroes3;

		/// <summary>
		/// Fills columns 400-512, since 2 + 7 + 30 + 75 + 180 + 15 + 90 = 399 columns precede it.
		/// </summary>
		[FieldFixedLength(113)]
		public string ZBlanks1;
	}
}
