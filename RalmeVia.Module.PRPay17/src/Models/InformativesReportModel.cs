/*
 * Row for one informative document in a report: contractor identity and location, serial and
 * e-file confirmation numbers, document type, exempt code, and two flags recording options used
 * when it was created.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class InformativesReportModel
    {
        public string Id { get; set; }

        public string ContractorSocialSecurity { get; set; }

        public string ContractorName { get; set; }

        public string ContractorNumber { get; set; }

        public string ContractorLocation { get; set; }

        public string SerialNumber { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public string DocumentType { get; set; }

        public string ExemptCode { get; set; }

        public bool CreatedWithAllowLessThan500Option { get; set; } 

        public bool CreatedWithAllowMoreThan1500Option { get; set; }
    }
}
