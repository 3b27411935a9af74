/*
 * String counterpart of IRS944Part2Model with identical names, so the twelve months and Total can
 * carry formatted text while the two threshold flags and ForceRecalc stay bool.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944Part2ResultModel
    {
        public bool IsLessThan2500 { get; set; }
        public bool Is2500OrMore { get; set; }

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

        /// <summary>
        /// Held as text and not summed from the month strings here.
        /// </summary>
        public string Total { get; set; }

        public bool ForceRecalc { get; set; }
    }
}
