/*
 * Print options for informative forms: preview flag, confirmation number, form, result file id,
 * report and address-page flag.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class InformativesPrintModel
    {
        public bool Preview { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public string Form { get; set; }

        public string ResultFileId { get; set; }

        public string Report { get; set; }

        public bool HasAddressPage { get; set; }
    }
}
