/*
 * Holds the values for a W3 PDF: payer kind, a third-party sick flag, a W2 count, employer
 * identity and address, contact details, wage and tax totals as strings, an e-file confirmation
 * number and a print-date flag. It has no logic, so all amounts and counts are set from outside.
 */
namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class W3Pdf
    {
        public bool ForceWatermark { get; set; }
        public string KindOfPayer { get; set; }
        public bool ThirdPartySickIndicator { get; set; }
        /// <summary>
        /// The only numeric field; it stays 0 when left unset and is not counted from any W2 list
        /// here.
        /// </summary>
        public int NumberOfW2 { get; set; }
        public string EmployerEIN { get; set; }
        public string EmployerName { get; set; }
        public string EmployerAddress1 { get; set; }
        public string EmployerAddress2 { get; set; }
        public string EmployerCityStateZip { get; set; }
        /// <summary>
        /// A second EIN string kept beside EmployerEIN; the class puts no rule on either.
        /// </summary>
        public string EmployerOtherEin { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactFax { get; set; }
        public string ContactEmail { get; set; }
        public string ContactTitle { get; set; }
        /// <summary>
        /// Wage and tax amounts are strings in the form they were assigned.
        /// </summary>
        public string Wages { get; set; }
        public string Commissions { get; set; }
        public string Allowances { get; set; }
        public string Tips { get; set; }
        /// <summary>
        /// Not computed here from wages, commissions, allowances and tips, so whoever fills it
        /// keeps it consistent.
        /// </summary>
        public string Total { get; set; }
        public string Reimbursement { get; set; }
        public string Withholding { get; set; }
        public string Retirement { get; set; }
        public string Coda { get; set; }
        public string SocialSecurityWages { get; set; }
        public string SSWithholding { get; set; }
        public string MedicareWages { get; set; }
        public string MCWithheld { get; set; }
        public string SocialSecurityTips { get; set; }
        public string UncollectedSSTips { get; set; }
        public string UncollectedMCTips { get; set; }
        public string EFileConfirmationNumber { get; set; }
        /// <summary>
        /// A flag for printing the system date, separate from ForceWatermark.
        /// </summary>
        public bool PrintSystemDate { get; set; }
    }
}
