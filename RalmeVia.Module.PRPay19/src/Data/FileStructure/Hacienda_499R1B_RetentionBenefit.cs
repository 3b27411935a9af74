/*
 * Describes one fixed-width line of 106 characters, cut in declaration order into columns of 9,
 * 75, 11 and 11 characters, each kept as a string.
 */
namespace RalmeVia.Module.PRPay19.Data.FileStructure {

    /// <summary>
    /// Structure definition for Hacienda report 499 R1B
    /// </summary>
    [FileHelpers.FixedLengthRecord]
    public class Hacienda_499R1B_RetentionBenefit {

        [FileHelpers.FieldFixedLength(9)]
        public string  Ssn;

        [FileHelpers.FieldFixedLength(75)]
        public string Name;

        [FileHelpers.FieldFixedLength(11)]
        public string IrmaWages;

        [FileHelpers.FieldFixedLength(11)]
        public string MariaWages;
        
    }
}
