using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
    /// <summary>
    /// Final RV record: the 2-character identifier followed by 510 blanks, 512 characters in all to
    /// match the other records.
    /// </summary>
    [FixedLengthRecord]
    public class IRSRVRecordStructure
    {
        /// <summary>
        /// Record Type 2 bytes - Descripcion: Identifies this as 'RV' (Supplemental) record
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RV";

        /// <summary>
        /// Blanks 510 - Descripcion: Spaces
        /// </summary>
        [FieldFixedLength(510)]
        public string ZBlanks;
    }
}
