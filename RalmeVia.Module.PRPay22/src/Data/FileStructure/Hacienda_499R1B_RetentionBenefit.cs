/*
 * Fixed-width record of four text fields of 9, 75, 11 and 11 characters, so each line spans 106
 * characters; all values stay strings.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure
{
    [FixedLengthRecord]
    public class Hacienda_499R1B_RetentionBenefit
    {
        [FieldFixedLength(9)]
        public string Ssn;

        [FieldFixedLength(75)]
        public string Name;

        [FieldFixedLength(11)] 
        public string IrmaWages;

        [FieldFixedLength(11)]
        public string MariaWages;
    }
}
