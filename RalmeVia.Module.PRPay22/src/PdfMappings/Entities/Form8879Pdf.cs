using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// What the e-file signature authorization (Form 8879) mapping fills: the company, which
    /// return it authorizes (the annual 940, the quarterly 941 or both), its period, its amounts
    /// and the signature.
    /// </summary>
    public class Form8879Pdf
    {
        public string Year { get; set; }
        public int Quarter { get; set; }
        public string CompanyName { get; set; }
        public string Ein { get; set; }
        public bool Is940Form { get; set; }
        public bool Is941Form { get; set; }
        public Form8879SignatureInfo SignatureInfo { get; set; }
        public decimal Line1B { get; set; }
        public decimal Line1C { get; set; }
        public decimal Line2B { get; set; }
        public decimal Line2C { get; set; }

        // The 940 covers the calendar year: January 1 to December 31.
        public string Get940FromField() => new DateTime(int.Parse(Year), 1, 1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        public string Get940ToField() => new DateTime(int.Parse(Year), 12, 31).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        // The 941 covers its quarter: from the first day of its first month to the last day of its third.
        public string Get941FromField() => new DateTime(int.Parse(Year), Quarter * 3 - 2, 1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        public string Get941ToField() => new DateTime(int.Parse(Year), Quarter * 3, 1).AddMonths(1).AddDays(-1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
    }
}
