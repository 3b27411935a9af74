/*
 * Twelve monthly decimal amounts and a Total for the 943 form's monthly liability section. Total
 * is an ordinary settable property, not derived from the months, so it changes only when a caller
 * assigns it.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class MonthlyTaxLiabilityModel
    {
        public Decimal January { get; set; }
        public Decimal February { get; set; }
        public Decimal March { get; set; }
        public Decimal April { get; set; }
        public Decimal May { get; set; }
        public Decimal June { get; set; }
        public Decimal July { get; set; }
        public Decimal August { get; set; }
        public Decimal September { get; set; }
        public Decimal October { get; set; }
        public Decimal November { get; set; }
        public Decimal December { get; set; }
        public Decimal Total { get; set; }
    }
}
