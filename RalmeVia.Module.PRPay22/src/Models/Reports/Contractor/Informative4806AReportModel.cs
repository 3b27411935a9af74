/*
 * Holds one row for the 4806A informative report: text that identifies the payee and the document,
 * then one decimal amount for each income category. It is data only, with no methods.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Informative4806AReportModel
    {
        public string Id { get; set; }
        public string OriginalSerialNumber { get; set; }      
        public string Name { get; set; }
        public string SocialSecurity { get; set; }
        public string DocumentType { get; set; }
        public string SerialNumber { get; set; }
        public string ConfirmationNumber { get; set; }
        /// <summary>
        /// The decimal amounts default to 0, so a category that is never assigned shows as zero
        /// rather than blank.
        /// </summary>
        public decimal Rents { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal OtherInterests { get; set; }
        public decimal Dividends { get; set; }
        public decimal CapitalGainDistributions { get; set; }
        public decimal DebtDischarge { get; set; }
        public decimal Royalties { get; set; }
        public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions { get; set; }
        public decimal ProfessionalAssociationsFees { get; set; }
        public decimal HomeownersAssociationsFeesPaid { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal GrossProceeds { get; set; }
    }
}
