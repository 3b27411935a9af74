/*
 * Text counterpart of MonthlyTaxLiabilityModel with the same thirteen property names held as
 * strings. Nothing here converts or formats the values, and unset months are null rather than
 * zero.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class MonthlyTaxLiabilityResultModel
    {
        public string January { get; set; }
        public string February { get; set; }
        public string March { get; set; }
        public string April { get; set; }
        public string May { get; set; }
        public string June { get; set; }
        public string July { get; set; }
        public string August { get; set; }
        public string September { get; set; }
        public string October { get; set; }
        public string November { get; set; }
        public string December { get; set; }
        public string Total { get; set; }
    }
}
