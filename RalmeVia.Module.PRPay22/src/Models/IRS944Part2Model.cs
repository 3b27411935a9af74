/*
 * Part 2 monthly amounts of a 944 return as decimals, one per month plus Total, which is stored as
 * given rather than summed here.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944Part2Model
    {
        /// <summary>
        /// These are two separate flags; nothing here keeps them exclusive, so both can be true or
        /// both false at once.
        /// </summary>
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

        public bool ForceRecalc { get; set; }
    }
}
