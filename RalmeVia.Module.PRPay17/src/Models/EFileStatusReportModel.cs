/*
 * Flat row for an e-file status report: form, period, status and notes, followed by the company's
 * name, EIN, two-line address and phone, all as strings.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class EFileStatusReportModel
    {
        public string Form { get; set; }

        public string Period { get; set; }

        public string Status { get; set; }

        public string Notes { get; set; }

        public string CompanyName { get; set; }

        public string EIN { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        public string Phone { get; set; }
    }
}
