/*
 * Pairs a line's original and corrected value on an amendment. T must be a value type, and no
 * member computes Difference or TaxCorrection.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS941XCorrectedField<T> where T : struct
    {
        public T CorrectedAmount { get; set; }
        public T OriginalAmount { get; set; }
        public T Difference { get; set; }
        public decimal SelectedPercentage { get; set; }
        public T TaxCorrection { get; set; }
    }
}
