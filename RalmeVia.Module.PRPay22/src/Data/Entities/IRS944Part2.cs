/*
 * Plain holder for twelve monthly amounts and a Total. Nothing here sums the months into Total or
 * keeps IsLessThan2500 and Is2500OrMore mutually exclusive, so callers must keep both consistent.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS944Part2
    {
        public bool IsLessThan2500 { get; set; }

        public bool Is2500OrMore { get; set; }

        public decimal January { get; set; }

        public decimal February { get; set; }

        public decimal March { get; set; }

        public decimal April { get; set; }

        public decimal May { get; set; }

        public decimal June { get; set; }

        public decimal July { get; set; }

        public decimal August { get; set; }

        public decimal September { get; set; }

        public decimal October { get; set; }

        public decimal November { get; set; }

        public decimal December { get; set; }

        public decimal Total { get; set; }
    }
}
