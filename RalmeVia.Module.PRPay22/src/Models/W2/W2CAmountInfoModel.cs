/*
 * One W-2c amount as original value, corrected value and difference, all kept as text.
 */
namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2CAmountInfoModel
    {
        public string OriginalAmount { get; set; }

        public string CorrectAmount { get; set; }

        public string Difference { get; set; }
    }
}
