/*
 * Describes a 1024-character closing record: the RCF tag, a 9-wide count of RCW records sent
 * through IntegerFixedLengthConverter and a 1012-wide blank filler (3 + 9 + 1012 = 1024).
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class IRSRCFRecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCF";

        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]        
        public int NumberOfRCWRecords;

        [FieldFixedLength(1012)]
        public string ZBlanks2;
    }
}
