/*
 * Holds the values for a W3C PDF: year, employer identity and address, a W2 count, payer kind, a
 * third-party sick flag, wage and tax amounts in three variants each, contact details, an e-file
 * confirmation number and a print-date flag. Each amount comes as a separate string with suffix O,
 * C or D. The class never relates or computes them, so they must be filled consistently from
 * outside.
 */
namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class W3CPdf
    {
        public bool ForceWatermark { get; set; }
        public string Year { get; set; }
        public string EmployerName { get; set; }
        public string EmployerAddress1 { get; set; }
        public string EmployerAddress2 { get; set; }
        public string EmployerCityStateZip { get; set; }
        /// <summary>
        /// The W2 count is the only numeric field; it defaults to 0 when left unset.
        /// </summary>
        public int NumberOfW2 { get; set; }
        public string KindOfPayer { get; set; }

        /// <summary>
        /// A plain flag; nothing ties it to KindOfPayer.
        /// </summary>
        public bool ThirdPartySickIndicator { get; set; }

        public string EmployerEIN { get; set; }

        // Wage and Tax Amounts
        public string SSWagesO { get; set; }
        /// <summary>
        /// The O, C and D strings of one amount are independent, and none is computed from the
        /// others.
        /// </summary>
        public string SSWagesC { get; set; }
        public string SSWagesD { get; set; }
        public string SSWithholdingO { get; set; }
        public string SSWithholdingC { get; set; }
        public string SSWithholdingD { get; set; }

        /// <summary>
        /// The Medicare wage and withheld groups follow the same O, C and D pattern.
        /// </summary>
        public string MedicareWagesO { get; set; }
        public string MedicareWagesC { get; set; }
        public string MedicareWagesD { get; set; }
        public string MCWithheldO { get; set; }
        public string MCWithheldC { get; set; }
        public string MCWithheldD { get; set; }

        /// <summary>
        /// Tip amounts repeat the three-variant pattern as well.
        /// </summary>
        public string SocialSecurityTipsO { get; set; }
        public string SocialSecurityTipsC { get; set; }
        public string SocialSecurityTipsD { get; set; }

        public string UncollectedSSTipsO { get; set; }
        public string UncollectedSSTipsC { get; set; }
        public string UncollectedSSTipsD { get; set; }

        /// <summary>
        /// This is the last O, C and D group; all of them stay null until assigned.
        /// </summary>
        public string UncollectedMCTipsO { get; set; }
        public string UncollectedMCTipsC { get; set; }
        public string UncollectedMCTipsD { get; set; }

        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactFax { get; set; }
        public string ContactEmail { get; set; }
        public string ContactTitle { get; set; }

        public string EFileConfirmationNumber { get; set; }

        /// <summary>
        /// A flag set by the caller, separate from ForceWatermark.
        /// </summary>
        public bool PrintSystemDate { get; set; }
    }
}
