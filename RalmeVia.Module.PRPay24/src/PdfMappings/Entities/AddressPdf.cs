/*
 * Plain data holder for one person's name, address, location and social security text, plus an
 * e-file confirmation number and a watermark flag. It has no behavior, and every property defaults
 * to null or false.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    public class AddressPdf
    {
        public string EFileConfirmationNumber { get; set; }

        public bool ForceWatermark { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string CityStateZip { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string FullName { get; set; }

        public string LastName { get; set; }

        public string Location { get; set; }

        public string SocialSecurity { get; set; }
    }
}
