/*
 * Describes a 550-character closing record: the RF tag, a 9-wide count of E0 records sent through
 * IntegerFixedLengthConverter and 539 blank columns (2 + 9 + 539 = 550).
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class HaciendaRFCRecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RF";

        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public int NumberOfE0Records;

        [FieldFixedLength(539)]
        public string ZBlanks2;
    }
}
