namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    /// <summary>
    /// Mirrors IRS944Part3Model with the amounts as strings.
    /// </summary>
    public class IRS944Part3ResultModel
    {
        /// <summary>
        /// Numbering starts at 15 to match the lines of Part 3, and every line is null on a new
        /// instance.
        /// </summary>
        public string Line15 { get; set; }
        public string Line16 { get; set; }
        public string Line17 { get; set; }
        public string Line18 { get; set; }
        public string Line19 { get; set; }
        public string Line20 { get; set; }
        public string Line21 { get; set; }
        public string Line22 { get; set; }
        public string Line23 { get; set; }
        public string Line24 { get; set; }
        public string Line25 { get; set; }
        public string Line26 { get; set; }
    }
}
