/*
 * Flat row of contractor identity, serial, confirmation, document type and exempt code strings,
 * plus two booleans.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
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

        /// <summary>
        /// The two Created... flags are independent booleans; nothing here stops both from being
        /// true or both from being false.
        /// </summary>
        public bool CreatedWithAllowLessThan500Option { get; set; }
        
        public bool CreatedWithAllowMoreThan500Option { get; set; }

    }
}
