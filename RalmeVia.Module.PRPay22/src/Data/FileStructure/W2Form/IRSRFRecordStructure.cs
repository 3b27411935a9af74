/*
 * Lays out the 512-column line tagged "RF": 5 blank columns, a nine-column RW count read by the
 * integer converter, and 496 blank columns.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class IRSRFRecordStructure
	{
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RF";

		[FieldFixedLength(5)]
		public string ZBlanks1;

		/// <summary>
		/// Columns 8-16; the RT record gives a count of the same name seven columns.
		/// </summary>
		[FieldFixedLength(9)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 9)] 
		public int NumberOfRWRecords;

		[FieldFixedLength(496)]
		public string ZBlanks2;
	}
}
