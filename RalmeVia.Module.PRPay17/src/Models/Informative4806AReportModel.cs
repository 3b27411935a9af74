/*
 * Flat row for one 4806A informative document: record and serial ids including the original serial
 * number, payee name and social security, document type, confirmation number, decimal amounts by
 * payment kind and an exempt code.
 */
namespace RalmeVia.Module.PRPay17.Models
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

        public decimal PaymentsIndividual { get; set; }

        public decimal PaymentsCorporation { get; set; }

        public decimal Commissions { get; set; }

        public decimal Rents { get; set; }

        /// <summary>
        /// Interest is split into two section-specific amounts and a general Interest field;
        /// nothing here adds them together.
        /// </summary>
        public decimal InterestSection04 { get; set; }

        public decimal InterestSection05B { get; set; }

        public decimal Interest { get; set; }

        public decimal Dividends { get; set; }

        public decimal CapitalGainDistributions { get; set; }

        public decimal DebtDischarge { get; set; }

        public decimal OtherPayments { get; set; }

        public decimal GrossProceeds { get; set; }

        public string ExemptCode { get; set; }
    }
}
