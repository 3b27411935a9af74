namespace RalmeVia.Module.PRPay22.Models.I480
{
    /// <summary>
    /// Tax withheld month by month on the 480.7B.1 (480.7B) annual reconciliation, with Total the sum of the twelve months.
    /// </summary>
    public class I480_7B17BPart3ViewModel
    {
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
