namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class AddressPdf
    {
        public string EFileConfirmationNumber { get; set; }

        /// <summary>
        /// Should not have watermark -> false
        /// </summary>
        public bool ForceWatermark { get; set; }
        /// <summary>
        /// The address is held as two lines plus a combined city, state and zip line, not as
        /// separate parts.
        /// </summary>
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string CityStateZip { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        /// <summary>
        /// FullName is kept apart from the name parts and is not built from them here.
        /// </summary>
        public string FullName { get; set; }

        public string LastName { get; set; }

        public string Location { get; set; }

        public string SocialSecurity { get; set; }
    }
}
